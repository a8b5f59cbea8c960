/*
 * Holds PvP league state and rules in a single shared controller. On creation it reads a global
 * text table of difficulty rows, part-grade rank bounds, score clamps and AI percentages.
 * LoadLeaguePrams then fills in per-league score, cost, steel and milestone values from the
 * league's custom config. GenrateOpponents shuffles opponent users into three slots, picks a
 * difficulty for each slot from the win streak, and builds one AI robot per fight in each slot.
 * CalculateResult then turns the per-fight results in currentFightData into a win, loss or draw
 * and a total score, using the opponents in the slot named by selectedOppSlot. The remaining
 * methods look up leagues by status, count league days, and turn config strings into daily, rank
 * and milestone reward boxes.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using RG_Async;

/// <summary>
/// Callers reach the one controller through Instance. The constructor is private and loads the
/// global table, so the table is read again each time a new instance is built after ClearInstance.
/// </summary>
public class PvPController 
{

	#region Variables

	/// <summary>
	/// Shared fight state: opponent generation and result calculation both read and write the
	/// selected mode, the player's robots, the per-fight results and the computed scores here.
	/// </summary>
	public PvPFightData currentFightData = new PvPFightData();
	
	/// <summary>
	/// Keyed by a win-streak limit from the global table, and each value holds 12 difficulty names.
	/// GenrateDifficulties takes the first entry, in enumeration order, whose key is at least the
	/// streak.
	/// </summary>
	Dictionary<int,string[]> difficultyData = new Dictionary<int, string[]>();
	public PvPLeague selectedLeague;
	
	/// <summary>
	/// Four rank upper bounds, one per league grade, used by GetByorPartsGrade.
	/// </summary>
	int[] byorPartGrade= new int[4];
	/// <summary>
	/// Two rank upper bounds, used by GetLegendPartsGrade to choose a legend robot category.
	/// </summary>
	int[] legendPartGrade = new int[2];

	public List<PlayerRobotInfo> m_lstOwnedRobots = null;

	/// <summary>
	/// One PVPDifficulty per difficulty value 0 to 3, indexed as pvpDifficulty[(int)difficulty] and
	/// built at the end of LoadPvPData.
	/// </summary>
	public PVPDifficulty[] pvpDifficulty = new PVPDifficulty[4];
	/// <summary>
	/// The difficulty chosen for each of the three opponent slots; each GenrateDifficulties call
	/// replaces it.
	/// </summary>
	public ePvPDifficulty[] difficultyArray;
	
	/// <summary>
	/// Opponent users per slot, filled by RandomizeOpponent with one user per fight of the selected
	/// mode.
	/// </summary>
	public List<RG_User>[] sortedUser = new List<RG_User>[3];
	/// <summary>
	/// AI robots per slot, one per fight, built in GenrateOpponents. CalculateFightScore reads only
	/// the slot named by selectedOppSlot.
	/// </summary>
	public List<RobotInfo>[] oppSlots = new List<RobotInfo>[3];
	public List<RG_User> Userlist;
	public int selectedOppSlot = 0;

	/// <summary>
	/// Extra score percentage per AI behavior, indexed by the behavior value's integer in
	/// CalculateFightScore.
	/// </summary>
	public int[] aiBehaviorPercent = new int[4];
	/// <summary>
	/// Extra score percentage per mod potency, indexed by the potency value's integer.
	/// </summary>
	public int[] aiPotencyPercent = new int[3];

	/// <summary>
	/// Clamp bounds, in percent, for the rank difference used in CalculateFightScore.
	/// </summary>
	public int scoreMin;
	public int scoreMax;
	/// <summary>
	/// GetMultiplier adds this once per win-streak step to a base of 1 and caps the result at
	/// multiplierCap.
	/// </summary>
	float scorePointsMultiplier;
	float multiplierCap;
	int baseScore;
	public float easeFactor;
	public int perfectionPoints;
	public int energyConsumption;

	public int findOppCost;
	public string findOppCostType;
	public int findNewOppCost;
	public string findNewOppCostType;




	public int leagueCutOffTime = 300; //seconds

	public float[] adSteelMul = new float[3];

	/// <summary>
	/// Steel rewards with one row per fight and four columns by difficulty, filled from config by
	/// LoadSteelArray.
	/// </summary>
	int[,] fightWinSteel;
	int[,] fightLoseSteel;

	/// <summary>
	/// Milestone rewards of the current league, keyed by point threshold. The milestone lookups
	/// walk it in enumeration order and take the first threshold not yet reached.
	/// </summary>
	Dictionary<int,RewardBox> milestoneRewards;

	public RewardBox mileStoneReward;

	public bool isMileStoneAchived;

	public float[] findNewOppGoldEaseFactor = new float[] {4f, 8f};
	public float[] findNewOppAdEaseFactor = new float[] {3f ,6f};
	public int fightCount_1V1;
	public int findNewOppGoldCount;
	public int findNewOppAdCount;

	#endregion

	#region SingletonPattern
	public static PvPController Instance
	{
		get {
			if (instance == null)
			{
				instance = new PvPController();
			
			}
			return instance;
		}
	}

	private PvPController()
	{		
		LoadPvPData();
	}	
	/// <summary>
	/// Forces creation, and with it the table load, before first use. Does nothing if an instance
	/// already exists.
	/// </summary>
	public static void Init()
	{			
		if (instance == null)
			instance = new PvPController();
	}
	
	/// <summary>
	/// Drops the shared instance. The next Instance or Init call builds a fresh one and reloads the
	/// table, and all fight and league state held here is lost.
	/// </summary>
	public static void ClearInstance()
	{	
		instance=null;
	}
	
	static PvPController instance;
	
	/// <summary>
	/// A finalizer runs only after the object is already unreachable, so it clears the static field
	/// only if that field still refers to this object, never a newer controller.
	/// </summary>
	~PvPController()
	{		
		System.Threading.Interlocked.CompareExchange(ref instance, null, this);
	}
	
	#endregion

	#region Pvpdata Succ
	/// <summary>
	/// Reads the global table line by line. Blank lines and lines starting with # are skipped, but
	/// lineNo still counts them.
	/// </summary>
	void LoadPvPData()
	{
		string fileData = Utility.GetFileData("pvp_league/PvP_Global.txt");
		string[] lines = Globals.Split(fileData, '\n', false);
		int lineNo = -1;

		foreach(string line in lines)
		{
			lineNo++;
			if(string.IsNullOrEmpty(line) || line.StartsWith("#"))
				continue;

			string[] values = Globals.Split(line, ',', false);
			// Each case matches a fixed physical line position in the file, not a count of data
			// lines. Moving a line in the file changes which field it fills.
			switch(lineNo)
			{
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			{
				// Column 0 is the win-streak key and the next 12 columns are copied as difficulty
				// names. A row with fewer than 13 columns makes Array.Copy throw, and a repeated
				// key makes Add throw.
				string[] diff = new string[12];
				Array.Copy(values, 1, diff, 0, 12);
				difficultyData.Add(Globals.ConvertToInt(values[0]), diff);
			}
				break;
			case 12:
				for(int i=0;i<byorPartGrade.Length;i++)
				{
					byorPartGrade[i] = Globals.ConvertToInt(values[i]);
				}
				break;
			case 16:
				for(int i=0;i<legendPartGrade.Length;i++)
				{
					legendPartGrade[i] = Globals.ConvertToInt(values[i]);
				}
				break;
			case 20:
				scoreMin = Globals.ConvertToInt(values[0]);
				scoreMax = Globals.ConvertToInt(values[1]);
				break;
			case 23:
				// Columns are reordered: column 3 goes to index 0, column 0 to index 1, column 2
				// to index 2 and column 1 to index 3. Each index is the one CalculateFightScore
				// looks up by behavior value.
				aiBehaviorPercent[0] = Globals.ConvertToInt(values[3]);
				aiBehaviorPercent[1] = Globals.ConvertToInt(values[0]);
				aiBehaviorPercent[2] = Globals.ConvertToInt(values[2]);
				aiBehaviorPercent[3] = Globals.ConvertToInt(values[1]);
				break;
			case 26:
				for(int i=0;i<aiPotencyPercent.Length;i++)
				{
					aiPotencyPercent[i] = Globals.ConvertToInt(values[i]);
				}
				break;
			case 30:
				for(int i=0;i<adSteelMul.Length;i++)
				{
					// Each value is trimmed before parsing, which strips spaces or a trailing
					// carriage return left by splitting on newline.
					adSteelMul[i] = Globals.ConvertToFloat(values[i].Trim());
				}
				break;
			}
		}

		for(int i=0;i<4;i++)
		{
			pvpDifficulty[i] = new PVPDifficulty((ePvPDifficulty)i);
		}
	}

	/// <summary>
	/// Fills sortedUser and oppSlots for the current league, using the league's saved win streak or
	/// 0 if it has none. OppList needs at least three times the mode's fight count of users, and
	/// selectedRobots needs one robot per fight.
	/// </summary>
	public void GenrateOpponents( List<RG_User> OppList)
	{
		int WinSteak = PvPData.Instance.LeagueData.ContainsKey(RG_AsyncMultiplayer.Instance.CurrentLeague.id) ? PvPData.Instance.LeagueData[RG_AsyncMultiplayer.Instance.CurrentLeague.id].WinSteak : 0;
		RandomizeOpponent(OppList);
		GenrateDifficulties(WinSteak);
		// Marks which difficulties have already run their mod and legend checks. A difficulty
		// shared by several slots is checked once, so all those slots see the same outcome.
		int[] diff = new int[4];
		for(int i=0;i<difficultyArray.Length;i++)
		{
			if(diff[(int)difficultyArray[i]] == 0)
			{
				pvpDifficulty[(int)difficultyArray[i]].CheckForMod();
				pvpDifficulty[(int)difficultyArray[i]].CheckForLegend();
				diff[(int)difficultyArray[i]] = 1;
			}
		}

		for(int i=0;i<oppSlots.Length;i++)
		{
			eMods[] modList = null;
			bool[] isLengendAIArray = null;
			if(oppSlots[i] == null)
				oppSlots[i] = new List<RobotInfo>();
			oppSlots[i].Clear();

			// modList and isLengendAIArray are indexed per fight below, so when present each needs
			// at least one entry per fight.
			if(pvpDifficulty[(int)difficultyArray[i]].isModFight)
			{
				modList = pvpDifficulty[(int)difficultyArray[i]].GetOpponnetsMod();
			}
			
			if(pvpDifficulty[(int)difficultyArray[i]].isLegendFight)
			{
				isLengendAIArray = pvpDifficulty[(int)difficultyArray[i]].GetLegendAIArray ();
			}

			// The mode's integer value is the fight count. A mode worth 3 gives three robots per
			// slot, each matched to the player's robot at the same position.
			for(int j=0;j<(int)currentFightData.m_eSelectedPVPMode;j++)
			{
				RobotInfo propOpp = GetPvPOpponentRobot(currentFightData.selectedRobots[j],WinSteak,
				                                        pvpDifficulty[(int)difficultyArray[i]], modList==null?eMods.NONE:modList[j], isLengendAIArray==null?false:isLengendAIArray[j]);
				oppSlots[i].Add(propOpp);
			}

		}
	}

	/// <summary>
	/// Deals a random index list over OppList out slot by slot. With n fights, slot i takes list
	/// positions i*n to i*n+n-1, so with n = 3 slot 2 reads list[6..8] and nine users are needed.
	/// </summary>
	public void RandomizeOpponent( List<RG_User> OppList)
	{
		List<int> list = Utility.GenerateRandomIntArray(OppList.Count);
		for (int i=0;i<sortedUser.Length;i++)
		{
			if(sortedUser[i] == null)
				sortedUser[i] = new List<RG_User>();
			sortedUser[i].Clear();
			for (int j=0;j<(int)currentFightData.m_eSelectedPVPMode;j++)
			{
				sortedUser[i].Add(OppList[list[i*(int) currentFightData.m_eSelectedPVPMode +j]]);
			}
		}

	}

	/// <summary>
	/// Picks the difficulty row for the streak, then one difficulty per slot from that row, and
	/// stores the result in difficultyArray as well as returning it.
	/// </summary>
	public ePvPDifficulty[] GenrateDifficulties(int winSteak)
	{
		if (difficultyArray != null) {
			difficultyArray = null;
		}
		
		difficultyArray = new ePvPDifficulty[3];
		string[] diff = null;

		foreach(KeyValuePair<int,string[]> entry in difficultyData)
		{
			if (winSteak <= entry.Key)
			{
				diff = entry.Value;
				break;
			}
		}

		// A streak above every key falls back to the last entry.
		if(diff == null)
			diff = difficultyData.Last().Value;

		int j=0;
		int i=0;

		// Each slot draws from its own group of four columns, and Random.Range with int arguments
		// excludes the upper bound. So slot 0 picks index 0 to 3, slot 1 picks 4 to 7 and slot 2
		// picks 8 to 11. Enum.Parse throws on a name that is not an ePvPDifficulty member.
		while(j<difficultyArray.Length)
		{
			int index = UnityEngine.Random.Range(i, i+4);
			difficultyArray[j] = (ePvPDifficulty)Enum.Parse(typeof(ePvPDifficulty), diff[index]);
			j++;
			i += 4;
		}

		return difficultyArray;
	}

	

	/// <summary>
	/// Builds one AI opponent for a player robot. The difficulty sets the opponent's rank from the
	/// player's rank and whether a potion is active. That rank then picks the opponent's part grade
	/// or legend category.
	/// </summary>
	public RobotInfo GetPvPOpponentRobot(RobotInfo playerRobot, int winSteak, PVPDifficulty diff, eMods modType , bool isLegend)
	{
	
		RobotInfo opp = null;
		
		APS oppAPS = Globals.GetAPSFromRank(diff.GetOpponetRank(playerRobot.MyAPS.Rank,!(currentFightData.m_eActivePotionType == ePotion.NONE)));
		
		// A custom player robot with any elemental part never gets a legend opponent and always
		// takes the custom branch.
		bool isCustomPlayer = playerRobot.IsCustomRobot && (playerRobot.CustomRobotData.IsAnyPartElement() != eElement.NONE);

		if(isLegend && ! isCustomPlayer)
		{
			eRobotCategory robotCat = GetLegendPartsGrade(oppAPS.Rank);  
			CRobot randomRobot = CRobotsInfo.Instance.GetRandomRobotFromCategory(robotCat, eLeague.BRONZE);
			opp = new RobotInfo(randomRobot.m_sRobotName);
		}
		else
		{
			eLeague league = GetByorPartsGrade(oppAPS.Rank);
			opp = Globals.GenerateCustomRobot(0, "CR21", league); 
			Debug.Log("OPP league "+league);
			
			// The player's element is passed only for custom robots; other robots pass NONE.
			bool canProduceCounter = diff.IsAiElemental(playerRobot.MyAPS.Rank, playerRobot.IsCustomRobot ? playerRobot.CustomRobotData.IsAnyPartElement() : eElement.NONE);
			
			if(canProduceCounter)
			{
				int partsCountforCounter = diff.GetAIElemetalPartNo(playerRobot.MyAPS.Rank, playerRobot.CustomRobotData.IsAnyPartElement());

				eRobotCategory categoryforCounter = diff.GetAIPartCategory();
				
				eRpsElementCond counterType = diff.GetRPSCondition();

				// Elemental parts are added only when the difficulty asks for some parts, an RPS
				// condition is set, and that condition yields an element for this player robot.
				if(partsCountforCounter >0 && counterType != eRpsElementCond.NONE)
				{								
					eElement  robotElementType = Globals.GetConditionalElement(playerRobot, counterType);
					
					if(robotElementType != eElement.NONE)
					{
						Debug.Log("AI elemental "+robotElementType +" No of Parts "+partsCountforCounter+" Cat "+categoryforCounter);
						
						Globals.GenerateElementalParts(ref opp.CustomRobotData, robotElementType, partsCountforCounter, categoryforCounter);
					}
				}
			}
			
			// Logs each of the six body part slots of the generated robot.
			for(int i=0;i<6;i++)
			{
				Debug.Log("AI Part "+(eBodyPartType)(i)+" "+opp.CustomRobotData.CustomRobotPartInfo[(i)]);
			}
		}
		

		opp.m_objRobotInfo.m_eBehavior = diff.GetAIbehavior(winSteak);
		Debug.Log("AIbehavior "+opp.m_objRobotInfo.m_eBehavior);
		
		opp.SetBaseAps(oppAPS);
		opp.eSpLevel = diff.GetAiSpLevel();
		
		// Clears ability and tappable buff for both legend and custom opponents.
		opp.RobotAbility = eRobotAbility.None;
		opp.m_RobotAbilityValues.LoadValues(string.Empty, eRobotAbility.None);
		opp.tappableBuff = eTappableBuff.INVALID;
		// This is a global setting, so it affects every reader of Globals.aiRipOffLevel, not just
		// this robot.
		Globals.aiRipOffLevel = eRipOffLevel.High;
		// Only modded fights get mod values, with a potency that also depends on the active
		// potion. CalculateFightScore adds a potency bonus only when these values are set.
		if(modType != eMods.NONE)
		{
			opp.m_objModValues = new PVPModValues(modType, diff.GetAiPotency(!(currentFightData.m_eActivePotionType == ePotion.NONE)));
			Debug.Log("OPP Potency "+ opp.m_objModValues.m_ePotency);
		}	
		
		Debug.Log("OPP MOD "+ modType);
		return opp;
	}
	#endregion

	#region CustomData
	/// <summary>
	/// Loads per-league settings from the custom config and clears the previous fight results. The
	/// mode in currentFightData must already be set, because LoadSteelArray sizes its rows from it.
	/// </summary>
	public void LoadLeaguePrams(List<RG_CustomConfig> customData)
	{
		currentFightData.m_listResult.Clear();
		scorePointsMultiplier = Globals.ConvertToFloat(GetCustomConfig(customData,"ScoreMultiplier"));
		multiplierCap = Globals.ConvertToFloat(GetCustomConfig(customData,"MultiplierCap"));
		baseScore = Globals.ConvertToInt(GetCustomConfig(customData,"BaseScore"));
		perfectionPoints = Globals.ConvertToInt(GetCustomConfig(customData,"PerfectionPoints"));
		energyConsumption = Globals.ConvertToInt(GetCustomConfig(customData,"EnergyCore"));
		
		// Cost values take the form type|amount: the currency type, then the amount.
		string[] findOppStr = GetCustomConfig(customData,"FindOppCost").Split(new char[]{'|'});
		
		findOppCostType = findOppStr[0].Trim();
		findOppCost = Globals.ConvertToInt(findOppStr[1]);
		
		string[] findNewOppStr = GetCustomConfig(customData,"FindNewOppCost").Split(new char[]{'|'});
		
		findNewOppCostType = findNewOppStr[0].Trim();
		findNewOppCost = Globals.ConvertToInt(findNewOppStr[1]);

		fightWinSteel = LoadSteelArray(customData, "FightWinSteel");
		fightLoseSteel = LoadSteelArray(customData, "FightLoseSteel");

		if(milestoneRewards != null)
			milestoneRewards.Clear();

		milestoneRewards = ParseMileStoenRewards(customData);

	}

	/// <summary>
	/// Reads a key from the first config entry only. Returns null for a null or empty list.
	/// </summary>
	public string GetCustomConfig(List<RG_CustomConfig> customDataObj, string key) {			
		if( customDataObj == null || customDataObj.Count == 0) { 
			return null;		
		}			
		object customData;			
		customDataObj[0].data.TryGetValue( key , out customData);			
		return customData.ToString();		
	}

	/// <summary>
	/// Parses rows split by '|' and columns split by ';', with one row per fight of the current
	/// mode and four columns per row. For a two-fight mode, "10;20;30;40|5;10;15;20" gives [1,2] =
	/// 15. Rows beyond the fight count are ignored.
	/// </summary>
	int[,] LoadSteelArray(List<RG_CustomConfig> customData, string key)
	{
		string[] str = GetCustomConfig(customData,key).Split(new char[]{'|'});
		int[,] dataArray = new int[(int)currentFightData.m_eSelectedPVPMode,4];
		
		for(int i=0;i<(int)currentFightData.m_eSelectedPVPMode;i++)
		{
			string[] diff = str[i].Split(new char[]{';'});
			for(int j=0;j<4;j++)
			{
				dataArray[i,j] = Globals.ConvertToInt(diff[j]);
			}
		}
		return dataArray;
	}



	/// <summary>
	/// fightNo picks a row and diff a column of the LoadSteelArray tables. A fight number at or
	/// above the mode's fight count is out of range.
	/// </summary>
	public int GetFightSteel(ePvPDifficulty diff, int fightNo, bool isWon)
	{
		int steel = 0;
		if(isWon)
		{
			steel = fightWinSteel[fightNo, (int)diff];
		}
		else
		{
			steel = fightLoseSteel[fightNo, (int)diff];
		}
		return steel;
	}
	#endregion

	#region League Image
	public Texture2D GetLeagueImage(string imageName)
	{
		string path = "PvpImages/"+imageName;
		Texture2D imagee = (Texture2D)AssetBundles.LoadResource(path,null,typeof(Texture2D));
		return imagee;
	}

	#endregion

	#region PvP League
	/// <summary>
	/// Searches running, then upcoming, then completed leagues, and returns the status stored on
	/// the first match. A null list is skipped, and None is returned if no list holds the id.
	/// </summary>
	public RG_AsyncMultiplayer.RG_LeagueStatus GetLeagueStatus(string leagueId)
	{
		if(RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues != null)
		{
			for (int i = 0; i < RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues.Count; i++) 
			{
				if(RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues[i].id == leagueId)
				{
					return RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues[i].Status;
				}
			}
		}
		
		if(PvPData.Instance.FutureLeagues != null)
		{
			for (int i = 0; i < PvPData.Instance.FutureLeagues.Count; i++) 
			{
				if(PvPData.Instance.FutureLeagues[i].id == leagueId)
				{
					return PvPData.Instance.FutureLeagues[i].Status;
				}
			}
		}
		
		if(PvPData.Instance.CompletedLeagueInfo != null)
		{
			for (int i = 0; i < PvPData.Instance.CompletedLeagueInfo.Count; i++) 
			{
				if(PvPData.Instance.CompletedLeagueInfo[i].id == leagueId)
				{
					return PvPData.Instance.CompletedLeagueInfo[i].Status;
				}
			}
		}
		return RG_AsyncMultiplayer.RG_LeagueStatus.None;
	}

	/// <summary>
	/// Searches only the list its status names, so it pairs with GetLeagueStatus. Any other status,
	/// or an id not found, returns null.
	/// </summary>
	public RG_League GetLeague(RG_AsyncMultiplayer.RG_LeagueStatus leagueStatus, string leagueId)
	{
		switch (leagueStatus) 
		{
		case RG_AsyncMultiplayer.RG_LeagueStatus.Started:
		{
			if(RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues != null)
			{
				for (int i = 0; i < RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues.Count; i++) 
				{
					if(RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues[i].id == leagueId)
					{
						return RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues[i];
					}
				}
			}
		}
			break;
		case RG_AsyncMultiplayer.RG_LeagueStatus.UpComing:
		{
			if(PvPData.Instance.FutureLeagues != null)
			{
				for (int i = 0; i < PvPData.Instance.FutureLeagues.Count; i++) 
				{
					if(PvPData.Instance.FutureLeagues[i].id == leagueId)
					{
						return PvPData.Instance.FutureLeagues[i];
					}
				}
			}
		}
			break;
		case RG_AsyncMultiplayer.RG_LeagueStatus.Completed:
		{
			if(PvPData.Instance.CompletedLeagueInfo != null)
			{
				for (int i = 0; i < PvPData.Instance.CompletedLeagueInfo.Count; i++) 
				{
					if(PvPData.Instance.CompletedLeagueInfo[i].id == leagueId)
					{
						return PvPData.Instance.CompletedLeagueInfo[i];
					}
				}
			}
		}
			break;
		}
		return null;
	}

	#endregion


	#region Player TotalRank
	/// <summary>
	/// Rebuilds the owned list from the owned-robots store plus every custom slot whose robot
	/// creation is complete, then sorts it with the highest rank first.
	/// </summary>
	public void LoadOwnedRobotData()
	{
		if(m_lstOwnedRobots == null)
			m_lstOwnedRobots = new List<PlayerRobotInfo>();

		m_lstOwnedRobots.Clear();
		Dictionary<string, COwnedRobot> dicOwnedRobots = COwnedRobotsInfo.Instance.GetOwnedRobotsList();

		foreach (var item in dicOwnedRobots)
		{
			string strRobotName = item.Value.m_sRobotName;

			m_lstOwnedRobots.Add(new PlayerRobotInfo(strRobotName));
		}

		for(int i=0;i<Globals.MAX_BYOR_SLOTS;i++)
		{
			if(CustomRobotHandler.Instance.IsBYORRobotExistInSlot(i))
			{
				CustomRobotData customData = CustomRobotHandler.Instance.GetCustomRobotInfo(i);
				
				if(customData.IsRobotCreationComplete())
				{
					string robotName  = customData.CustomRobotName;
					m_lstOwnedRobots.Add(new PlayerRobotInfo(robotName));
				}
			}
		}
		SortOwnedRobotByRank();
	}

	public void SortOwnedRobotByRank()
	{
		m_lstOwnedRobots = m_lstOwnedRobots.OrderByDescending(PlayerRobotInfo => PlayerRobotInfo.MyAPS.Rank).ToList();
	}

	/// <summary>
	/// Sums the selected robots' ranks into currentFightData and returns the sum, which is 0 when
	/// no robots are selected.
	/// </summary>
	public int UpdatePlayerTotalRank()
	{
		currentFightData.playerTotalRank = 0;
		for(int i=0; i < currentFightData.selectedRobots.Count; i++)
		{
			currentFightData.playerTotalRank += currentFightData.selectedRobots[i].MyAPS.Rank;
		}
		
		return currentFightData.playerTotalRank;
	}
	#endregion


	#region Fight calculation
	/// <summary>
	/// Sums m_listResult into the win count, scores each fight, then sets the total. The final step
	/// needs eResult and m_listScore already set, which fixes the order here.
	/// </summary>
	public void CalculateResult()
	{
		float totalWins = 0;

		for(int i=0; i< currentFightData.m_listResult.Count; i++)
		{
			totalWins += currentFightData.m_listResult[i];
		}
		
		// Half the fight count is the tie point. In a 3-fight mode 2 wins is WON and 1 is LOST; in
		// a 2-fight mode 1 win is a DRAW.
		float tiedWins = ((int)currentFightData.m_eSelectedPVPMode/2.0f);
		currentFightData.eResult = totalWins > tiedWins ? ePvPResult.WON : (totalWins < tiedWins ? ePvPResult.LOST : ePvPResult.DRAW);
		currentFightData.m_listScore.Clear();

		for(int i=0; i< (int)currentFightData.m_eSelectedPVPMode; i++)
		{
			// Only fights marked 1 earn a fight score. A fight with no result yet, or any other
			// value, scores 0.
			if(currentFightData.m_listResult.Count > i && currentFightData.m_listResult[i] == 1)
			{
				currentFightData.m_listScore.Add((int)CalculateFightScore(i));
			}
			else
			{
				currentFightData.m_listScore.Add(0);
			}
		}
		
		currentFightData.totalScore = CalculateFinalScore(totalWins);
	}

	/// <summary>
	/// Fills m_listScore as if every fight were won against the selected slot, and leaves the
	/// result and total untouched.
	/// </summary>
	public void PredictFightScore()
	{
		currentFightData.m_listScore.Clear();
		
		for(int i=0; i< (int)currentFightData.m_eSelectedPVPMode; i++)
		{
			currentFightData.m_listScore.Add((int)CalculateFightScore(i));
		}

	}

	/// <summary>
	/// Score grows with the percent by which the opponent outranks the player robot, clamped to
	/// scoreMin..scoreMax, then gains behavior and potency bonuses. For example, base 100, opponent
	/// rank 120 and player rank 100 give a 20% difference and a score of 120; a 10% behavior bonus
	/// adds 12 for 132.
	/// </summary>
	float CalculateFightScore(int fightNo)
	{
		float score = 0;
		float difficulty = ((((oppSlots[selectedOppSlot])[fightNo].MyAPS.Rank)-(currentFightData.selectedRobots[fightNo].MyAPS.Rank))*100.0f)/
			currentFightData.selectedRobots[fightNo].MyAPS.Rank;

		difficulty = Mathf.Clamp(difficulty, scoreMin, scoreMax);
		score = baseScore + (baseScore * difficulty)/100;
		
		float aiBehaviorScore = (score *((int)aiBehaviorPercent[(int)(oppSlots[selectedOppSlot])[fightNo].m_objRobotInfo.m_eBehavior]))/100.0f;
		float modScore = 0;
		if((oppSlots[selectedOppSlot][fightNo]).m_objModValues != null)
		{
			modScore = (score * aiPotencyPercent[(int)(oppSlots[selectedOppSlot])[fightNo].m_objModValues.m_ePotency])/100.0f;
		}
		score = score + aiBehaviorScore + modScore;
		return score;
	}

	/// <summary>
	/// A loss scores 0. Otherwise fight scores are summed, scaled by GetMultiplier, raised by
	/// perfectionPoints on a perfect win, and truncated to int. Scores 100 and 150 with multiplier
	/// 1.2 give 300.
	/// </summary>
	int CalculateFinalScore(float totalWins)
	{
		float score = 0;
		if(currentFightData.eResult == ePvPResult.LOST)
			return 0;
		
		for(int i=0; i< (int)currentFightData.m_eSelectedPVPMode; i++)
		{
			score += currentFightData.m_listScore[i];
		}
		
		score = score * GetMultiplier();

		currentFightData.isPerfectWin = IsPerfectWin(totalWins);
		
		if(currentFightData.isPerfectWin)
		{
			score += (perfectionPoints);
		}
		
		return (int) score;
	}

	/// <summary>
	/// Returns 1 plus streak times scorePointsMultiplier, clamped between 1 and multiplierCap:
	/// streak 4 at 0.1 with cap 1.5 gives 1.4, and streak 8 gives 1.5. It indexes LeagueData
	/// directly, so the current league must have an entry.
	/// </summary>
	public float GetMultiplier()
	{
		return Mathf.Clamp((1+(PvPData.Instance.LeagueData[RG_AsyncMultiplayer.Instance.CurrentLeague.id].WinSteak * scorePointsMultiplier)), 1, multiplierCap);
	}

	public int GetWinSteak()
	{
		return PvPData.Instance.LeagueData.ContainsKey(RG_AsyncMultiplayer.Instance.CurrentLeague.id) ? PvPData.Instance.LeagueData[RG_AsyncMultiplayer.Instance.CurrentLeague.id].WinSteak : 0;
	}

	/// <summary>
	/// Returns 0 when LeagueData lacks the current league; otherwise reads the score from
	/// m_objLeagueGameScores under the same id.
	/// </summary>
	public int GetScore()
	{
		return PvPData.Instance.LeagueData.ContainsKey(RG_AsyncMultiplayer.Instance.CurrentLeague.id) ? (int)PvPData.Instance.m_objLeagueGameScores[RG_AsyncMultiplayer.Instance.CurrentLeague.id].score : 0;
		
	}

	/// <summary>
	/// A one-fight mode never counts as perfect; other modes need every fight won.
	/// </summary>
	bool IsPerfectWin(float totalWins)
	{
		if(currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE)
			return false;
		return ((int)totalWins == (int)currentFightData.m_eSelectedPVPMode);
	}



	#endregion

	#region LeagueDailyReward
	/// <summary>
	/// Zero-based day of a started league, counted in whole days since the start timestamp, so 30
	/// hours in is day 1. Other statuses return -1.
	/// </summary>
	public int GetCurrentDay(RG_League league)
	{
		if(league.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Started)
		{
			double timeDiff = RG_AsyncMultiplayer.Instance.TimeInSeconds - league.startTimeStamp;
			return TimeSpan.FromSeconds(timeDiff).Days;
		}
		return -1;
	}


	/// <summary>
	/// Time until the next daily reset, measured from the start's time of day and never past the
	/// league end. At 30 hours in, 18 hours remain; if only 5 hours of league remain, 5 hours is
	/// returned. Leagues not started return zero.
	/// </summary>
	public TimeSpan GetDayRemainingTimeSpan(RG_League league)
	{
		if(league.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Started)
		{
			double timeDiff = RG_AsyncMultiplayer.Instance.TimeInSeconds - league.startTimeStamp;

			TimeSpan timeLeft = TimeSpan.FromSeconds(timeDiff);

			TimeSpan timeForDailyReset = TimeSpan.FromDays(1) - new TimeSpan (timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);

			TimeSpan leagueTimeLeft = TimeSpan.FromSeconds(league.timeRemaining);

			return timeForDailyReset<leagueTimeLeft?timeForDailyReset : leagueTimeLeft;
		}
		return TimeSpan.Zero;
	}



	/// <summary>
	/// Whole days past the end timestamp, truncated toward zero, so less than a day on either side
	/// gives 0.
	/// </summary>
	public int GetDaysAfterLeagueExpiered(RG_League league)
	{
		TimeSpan timeSpan = TimeSpan.FromSeconds(RG_AsyncMultiplayer.Instance.TimeInSeconds - league.endTimeStamp);
		return timeSpan.Days;
	}

	/// <summary>
	/// A partial day counts as a full day only if it holds at least one whole hour: 7 days 3 hours
	/// gives 8, but 7 days 30 minutes gives 7.
	/// </summary>
	public int GetTotalLeagesDays(RG_League league)
	{
		int addego_towastetheextratimespan = 0;
		TimeSpan timeSpan = TimeSpan.FromSeconds(league.endTimeStamp - league.startTimeStamp);
		
		Debug.Log("total league Time :" + string.Format ("{0:D2}D : {1:D2}H : {2:D2}M : {3:D2}S", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds));
		if(timeSpan.Hours > 0) addego_towastetheextratimespan = 1;
		return timeSpan.Days + addego_towastetheextratimespan;
		
	}

	/// <summary>
	/// From day 1 on, pays the previous day's reward if that day's score reaches the lowest
	/// threshold. The stored score is then replaced by -(|index|+1), so index 2 becomes -3, and the
	/// check fails on later calls.
	/// </summary>
	public void CheckForPreviousDayReward(RG_League league, bool updateAtrributes = true)
	{
		int currentDay = Instance.GetCurrentDay(league);
		if(currentDay>0)
		{
			int yesterdayScore = PvPData.Instance.LeagueData[league.id].DailyScore.ContainsKey( currentDay ) ? PvPData.Instance.LeagueData[league.id].DailyScore[ currentDay ] : 0;
			Dictionary<int, RewardBox> rewards = GetDailyRewads(league);
			int firstRewardPoints = rewards.First().Key;
			if(PvPData.Instance.LeagueData[league.id].DailyScore.ContainsKey( currentDay-1) 
			   && PvPData.Instance.LeagueData[league.id].DailyScore[currentDay-1]>= firstRewardPoints )
			{
				int rewardIndex = PushDailyRewardToInbox(league, PvPData.Instance.LeagueData[league.id].DailyScore[currentDay-1], currentDay);
				PvPData.Instance.LeagueData[league.id].DailyScore[currentDay-1] = -(Mathf.Abs(rewardIndex)+1);
				if(updateAtrributes)
				{
					AsyncController.Instance.UpdatePlayerAttributes();
				}
				
			}
		}
	}

	/// <summary>
	/// Picks the highest threshold the score reaches and sends every item of its box to the inbox.
	/// With thresholds 100, 300, 600, a score of 450 gives index 1 and a score of 50 gives -1 with
	/// nothing sent. Core items are renamed from SmartRewardSystem first.
	/// </summary>
	public int PushDailyRewardToInbox(RG_League league, int score, int rwdDay)
	{
		int index = -1;
		Dictionary<int, RewardBox> forRewardList = GetDailyRewads(league);
		RewardBox reward = null;
		int targetScore = 0;
		
		List<int> dailyRewards = forRewardList.Keys.ToList();


		if(score < dailyRewards[0])
		{
			Debug.Log("Low score no rewards to push");
			return -1;
		}

		for(int i = 0;i<dailyRewards.Count;i++)
		{
			if(i == dailyRewards.Count - 1 || score < dailyRewards[i+1])
			{
				targetScore = dailyRewards[i];
				index = i;
				break;
			}
		}
		if(reward==null && forRewardList.ContainsKey(targetScore))
		{
			reward = forRewardList[targetScore];	
			Debug.Log("Daily reward : "+reward.m_boxID);
		}
		
		if(reward!=null)
		{
			foreach(RewardItem r in reward.m_rewardItems)
			{
				if(r.m_type == eRewardType.Core)
				{
					r.m_name = SmartRewardSystem.Instance.GetRobotCoreName().Trim().ToLower();
				}
				Globals.PushRewardToInBox(r.m_type, r.m_name, r.m_quantity, Globals.GetRewardItemName(r),string.Format(BaseScreen.GetValueText("daily_reward_disc_text"),league.name));
				// An analytics event is sent per item only when Globals.gRGAEnable is set.
				if(Globals.gRGAEnable)
				{
					RewardDiscription rgaDataObj = r.GetRewadDiscription();
					Globals.SendRGA("PVP_Daily_Reward", league.id, targetScore.ToString(), r.m_type.ToString(), r.m_name, rwdDay.ToString(),
					                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, rgaDataObj.sourceStr, rgaDataObj.rgaId,rgaDataObj.qty,rgaDataObj.balance);
				}
			}
		}
		return index;
	}

	/// <summary>
	/// DPRrange is a '|' list of thresholds, and DPRreward1, DPRreward2 and so on hold the boxes in
	/// the same order. Each box id is its threshold text, and a repeated threshold makes Add throw.
	/// </summary>
	public Dictionary<int, RewardBox> GetDailyRewads(RG_League league)
	{
		
		Dictionary<int, RewardBox> DailyRewards = new Dictionary<int, RewardBox>();
		string[] str = GetCustomConfig( league.customConfigs, "DPRrange").Split( new  char[]{'|'} );
		for(int i=0; i < str.Length; i++)
		{
			RewardBox box = GetRewardBox(GetCustomConfig(league.customConfigs, "DPRreward"+(i+1)));
			box.m_boxID = str[i];
			DailyRewards.Add(Globals.ConvertToInt(str[i]), box);
		}
		return DailyRewards;
	}
	
	/// <summary>
	/// Items are separated by '|', each with three ';' fields: two strings for RewardItem, then an
	/// integer quantity. Convert.ToInt32 throws on a non-numeric quantity.
	/// </summary>
	public RewardBox GetRewardBox(string str)
	{
		RewardBox box = new RewardBox ();
		box.m_boxID = string.Empty;
		box.m_boxType = string.Empty;
		box.m_rewardItems = new List<RewardItem>();
		
		string[] reward = str.Split (new char[]{'|'});
		
		for(int i=0;i<reward.Length;i++)
		{
			string[] item = reward[i].Split(new char[]{';'});
			box.m_rewardItems.Add(new RewardItem(item[0].ToString().Trim(),item[1].ToString().Trim(), System.Convert.ToInt32(item[2].ToString().Trim())));
		}

		return box;
	}

	/// <summary>
	/// A rank within the top entries gets the box with id "Rank" plus the rank, and Single throws
	/// unless exactly one box matches. A lower rank uses its percentile: rank 30 of 200 is 15%,
	/// matched to the first "perN" box with N at least 15 or a "low-high" range holding it. A rank
	/// of 0 or below, or no match, returns null.
	/// </summary>
	public RewardBox GetRankRewardBoxItemByRank(long forRank, long totalEntries, RG_League forLeauge)
	{
		RewardBox boxItem = null;
		if(forRank > 0)
		{
			Dictionary<int, RewardBox> allReward = ParseRankRewards(forLeauge.rewardConfigs);
			int topEntriesInSpecialRewardIndex = GetMaxTopEntriesInLeaderboard(allReward, forLeauge);
			if(forRank <= topEntriesInSpecialRewardIndex)
			{
				 boxItem = allReward.Single(x=> x.Value.m_boxID == "Rank"+forRank ).Value;
			}
			else
			{
				double percenatge = ((forRank * 100)/(double)totalEntries);
				for(int i=0;i < allReward.Count; i++)
				{
					// ParseRankRewards keys run from 0 to Count-1, so indexing by i reaches every
					// box in order.
					string tempString = allReward[i].m_boxID;
					if(tempString.Contains("per"))
					{
						string output = tempString.Replace("per", string.Empty);
						int newper = Globals.ConvertToInt(output);
						if(percenatge <= newper)
						{
							boxItem =allReward[i];
							break;
						}
					}
					else
					{
						string[] seg = Globals.Split(tempString, '-', false);
						if(seg != null && seg.Length >= 2)
						{
							int low = Globals.ConvertToInt(seg[0]);
							int high = Globals.ConvertToInt(seg[1]);
							if(percenatge > low && percenatge <= high)
							{
								boxItem = allReward[i];
								break;
							}
						}
					}
					
				}
			}
			
		}
		return boxItem;
	}
	
	/// <summary>
	/// Counts the boxes whose id starts with "Rank", which is the number of top ranks with their
	/// own reward. Parses the league config when no table is passed.
	/// </summary>
	public int GetMaxTopEntriesInLeaderboard(Dictionary<int, RewardBox> rankRewardList, RG_League league)
	{
		if(rankRewardList == null)
		{
			rankRewardList = ParseRankRewards(league.rewardConfigs);
		}
		int index = rankRewardList.Count( x => x.Value.m_boxID.StartsWith("Rank") );
		return index;
	}

	/// <summary>
	/// The first config entry's Rank value is a ',' list whose length sets how many top boxes are
	/// read from RankRewards1, RankRewards2 and so on. Each later entry adds one box, with its Rank
	/// text as id. Keys run 0, 1, 2 in this order.
	/// </summary>
	public Dictionary<int, RewardBox> ParseRankRewards( List<RG_RewardConfig> rewardDataObj)
	{
		Dictionary<int, RewardBox> Rewards = new Dictionary<int, RewardBox>();
		int index = 0;
		for(int j=0; j < rewardDataObj.Count; j++)
		{
			string rank = GetRewardConfig(rewardDataObj, j, "Rank");
			if(j==0)
			{
				string[] toppers = rank.Split(new char[]{','});
				for(int i=0; i < toppers.Length; i++)
				{
					string rewardName = GetRewardConfig(rewardDataObj, j, "RankRewards"+(i+1));
					Debug.Log("Top x>> "+i+" "+rewardName);
					RewardBox rewards = GetRewardBox(rewardName);
					rewards.m_boxID = "Rank"+(i+1);
					Rewards.Add(index, rewards);
					index++;
				}
			}
			else
			{
				string rewardName = GetRewardConfig(rewardDataObj, j, "RankRewards");
				Debug.Log("X % >> "+rank +" "+rewardName);
				RewardBox rewards = GetRewardBox(rewardName);
				rewards.m_boxID = rank.Trim();
				Rewards.Add(index, rewards);
				index++;
			}
		}
		return Rewards;
	}

	/// <summary>
	/// Reads a key from the config entry at the given index. Returns null for a null or empty list.
	/// </summary>
	private string GetRewardConfig( List<RG_RewardConfig> customDataObj, int index, string key) {			
		if( customDataObj == null || customDataObj.Count == 0) { 
			return null;		
		}			
		object customData;			
		customDataObj[index].data.TryGetValue( key , out customData);			
		return customData.ToString();		
	}
	#endregion

	/// <summary>
	/// Returns the first grade whose bound the rank does not exceed, as the eLeague with that
	/// index. Bounds 10, 20, 30, 40 with rank 25 give index 2; above every bound gives PLATINUM.
	/// </summary>
	public eLeague GetByorPartsGrade(int rank)
	{
		for(int i=0; i < byorPartGrade.Length; i++)
		{
			if(rank <= byorPartGrade[i])
			{
				return (eLeague)i;
			}
		}
		
		return eLeague.PLATINUM;
	}
	

	
	/// <summary>
	/// The first bound the rank fits maps to category index 2 or 3 through i + 2; a rank above both
	/// bounds gives CAT_4.
	/// </summary>
	public eRobotCategory GetLegendPartsGrade(int rank)
	{
		for(int i=0; i < legendPartGrade.Length; i++)
		{
			if(rank <= legendPartGrade[i])
			{
				return (eRobotCategory)(i + 2);
			}
		}
		
		return eRobotCategory.CAT_4;
	}
	
	#region Miles tone
	/// <summary>
	/// MilestonePoints is a '|' list of thresholds, and Milestone1Rewards, Milestone2Rewards and so
	/// on hold each threshold's items in GetRewardBox's ';' format. Keys are the thresholds as
	/// integers, so a repeated threshold makes Add throw.
	/// </summary>
	public Dictionary<int, RewardBox> ParseMileStoenRewards( List<RG_CustomConfig> customDataObj)
	{		
		Dictionary<int, RewardBox> Rewards = new Dictionary<int, RewardBox>();
		
		string[] mileStones = GetCustomConfig(customDataObj,"MilestonePoints").Trim().Split(new char[]{'|'});
		for(int j=0; j < mileStones.Length; j++)
		{
			string mileStoneName = "Milestone"+(j+1)+"Rewards";
			
			string[] rewardDataObj = GetCustomConfig(customDataObj,mileStoneName).Trim().Split(new char[]{'|'});
			RewardBox rewards = new RewardBox ();
			
			rewards.m_boxID = mileStones[j].Trim();
			rewards.m_boxType = null;
			rewards.m_rewardItems = new List<RewardItem>();
			for(int i=0;i<rewardDataObj.Length;i++)
			{
				string[] item = rewardDataObj[i].Split(new char[]{';'});
				rewards.m_rewardItems.Add(new RewardItem(item[0].ToString().Trim(),item[1].ToString().Trim(), System.Convert.ToInt32(item[2].ToString().Trim())));;
			}
			
			Rewards.Add(Globals.ConvertToInt(rewards.m_boxID), rewards);
			
		}
		
		return Rewards;
	}
	
	/// <summary>
	/// Stores the first milestone crossed between the two point totals, and whether one was
	/// crossed.
	/// </summary>
	public void UpdateMilestone(int previousMSpts, int newMSpts)
	{
		
		isMileStoneAchived = false;
		mileStoneReward = null;
		
		mileStoneReward =  CheckForMileStoneRewad(previousMSpts, newMSpts);
		isMileStoneAchived = mileStoneReward!=null;
		
	}

	/// <summary>
	/// A milestone is crossed when the old total is below its threshold and the new total reaches
	/// it, so 90 to 120 crosses 100. When several are crossed at once, only the first in
	/// enumeration order is returned.
	/// </summary>
	private RewardBox CheckForMileStoneRewad(int previousMSpts, int newMSpts)
	{
		foreach(KeyValuePair<int,RewardBox> rewards in milestoneRewards)
		{
			if(previousMSpts < rewards.Key && newMSpts >= rewards.Key)
			{
				return rewards.Value;
			}
			
		}
		return null;
	}
	
	/// <summary>
	/// One-based position of the first milestone the league score has not reached: thresholds 100,
	/// 300 with score 150 give 2. Returns -1 once every milestone is reached.
	/// </summary>
	public int GetCurrentMileStoneNumber()
	{
		int index = 0;
		
		foreach(KeyValuePair<int,RewardBox> rewards in milestoneRewards)
		{
			index++;

			if(GetScore() < rewards.Key)
			{
				return index;
			}
		}
		return -1;
	}

	/// <summary>
	/// Threshold of the next unreached milestone, or -1 when none is left.
	/// </summary>
	public int GetCurrentAchivableMileStonePoints()
	{
		foreach (KeyValuePair<int, RewardBox> rewards in milestoneRewards)
		{						
			if(GetScore() < rewards.Key)
			{
				return rewards.Key;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Reward box of the next unreached milestone, or null when none is left.
	/// </summary>
	public RewardBox GetCurrentAchivableMileStoneReward()
	{
		foreach (KeyValuePair<int, RewardBox> rewards in milestoneRewards)
		{
			
			if(GetScore() < rewards.Key)
			{
				return rewards.Value;
			}
		}
		return null;
	}

	/// <summary>
	/// Eligible when the number of milestones reached is at least RewardEligibility. Reaching all
	/// of them returns -1 from GetCompleatedMileStoneNumber, which is also treated as eligible.
	/// </summary>
	public bool IsEligibleForRankedRwd(RG_League league, int score)
	{
		int milestoneCount = Globals.ConvertToInt(GetCustomConfig(league.customConfigs,"RewardEligibility"));
		int completedMileStones = GetCompleatedMileStoneNumber(league, score);    
		if(completedMileStones == -1) return true;
		return completedMileStones >= milestoneCount;
	}

	/// <summary>
	/// Counts the milestones reached using this league's own config rather than milestoneRewards.
	/// Thresholds 100, 300, 600 with score 350 give 2, and -1 is returned when all are reached.
	/// </summary>
	public int GetCompleatedMileStoneNumber(RG_League league, int score)
	{
		Dictionary<int, RewardBox> mileStoneRewadrs = ParseMileStoenRewards(league.customConfigs);
		int index = 0;
		foreach(KeyValuePair<int,RewardBox> rewards in mileStoneRewadrs)
		{			
			if(score<rewards.Key)
			{
				return index;
			}
			index++;
		}
		return -1;
	}
	#endregion

}
