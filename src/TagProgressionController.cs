/*
 * Holds tag-mode state in one lazily created instance: settings read from a text file at
 * construction, the player's roster for the selected ladder, and the player and opponent lists for
 * the current fight. The roster is saved in a player-pref string keyed by the ladder type's name,
 * in the form checkpoint, a pipe, then comma-separated robot names. LoadTagLadder and
 * RefreshRoster read that string, and SaveRoster and SaveCheckPoint write it. Before a fight,
 * SetPlayerRobotList takes roster robots starting at rosterPtr and SetupOppontRobotInfo builds the
 * opponents. After a fight, health and carried-forward opponents are copied back from
 * TagTeamController's live robots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class TagProgressionController 
{
	 private float[,] RankToHealthCoefficients = new float[,]
	{
        { 200, 1.0f },
        { 500, 1.0f },
        { 1000, 1.0f },
        { 2000, 1.0f },
        { 3000, 1.0f }
     };
	public List<PlayerRobotInfo> m_lstOwnedRobots;
	public List<RosterRobot> m_lstRosterRobots = new List<RosterRobot>();
	public readonly int MAX_ROSTER_SIZE = 9;
	public readonly int MAX_TAG_LADDERS = 4;
	/// <summary>
	/// LoadTagLadder sets both fields from the saved checkpoint. SaveCheckPoint copies
	/// ladderProgress into currentCheckPoint and stores it.
	/// </summary>
	public int ladderProgress = 0;
	public int currentCheckPoint = 0;

	public List<PlayerRobotInfo> m_objCurrentPlayerRobotInfoList;
	public List<RobotInfo> m_objCurrentOpponentRobotInfoList;
	public List<CarryForwardRobots> carryForwardOpponents;


	public float[] robot3RandomRange; //0 and 1 are min,max for bottom most, 2 and three for middle one.
	/// <summary>
	/// LoadTagDat fills only indices 0 and 1 here, so indices 2 and 3 stay zero.
	/// </summary>
	public float[] robot2RandomRange;
	public int m_iRobotRankLC;
	public int[] replayabilityDiff;
	
	private static TagProgressionController instance = null;
    
	/// <summary>
	/// Index of the next roster robot to send into a fight. SetPlayerRobotList advances it by one
	/// for each robot it takes.
	/// </summary>
	public int rosterPtr = 0;

	public int[] noOfFights;
	public float TagMatchEndTime = 0;
	public int m_iRecommendedRatingVal;
	// Boost
	public int boostQty;
	public int[] boostDiscount = new int[4];

	public int m_iEqualizeUnlockRobotCnt;
	public int m_iEqualizeCost;
	public int[] m_arrEqualizeDisc = new int[4];

	public int m_iRefillUnlockRobotCnt;
    //map to get what the player has attempted and won	
	public Dictionary<int,int> m_dictAttemptData=new Dictionary<int, int>();
	public eTagLadderType m_eAttemptedLadder;
	/// <summary>
	/// The ladder type is stored as an int under the key "SelctedTagLadder". Its enum name is also
	/// the pref key for the roster save string, so changing this value switches which roster the
	/// load and save methods use.
	/// </summary>
	public eTagLadderType SelectedLadderType
	{
		get{return (eTagLadderType)CustomPlayerPref.GetInt ("SelctedTagLadder");}
		set
		{CustomPlayerPref.SetInt ("SelctedTagLadder", (int)value, true);}
	}


	/** 
	 * Private constructor so that no objects can be created.
	 */
	private TagProgressionController()
	{
			m_objCurrentPlayerRobotInfoList = new List<PlayerRobotInfo> ();
			m_objCurrentOpponentRobotInfoList = new List<RobotInfo> ();
			LoadTagData ();
	}
	
	/// <summary>
	/// The first access builds the object, and the constructor then reads the data file through
	/// LoadTagData.
	/// </summary>
	public static TagProgressionController Instance
     {
        get 
	    { 
		       if (instance == null) 
			   {
				   instance = new TagProgressionController();
			   }	
			   return instance; 
		}
     }
	public static void Init()
	{
		if(instance == null)
			   {
				   instance = new TagProgressionController();
			   }
	}
/// <summary>
/// The next Instance or Init call builds a new object, which reads the data file again.
/// </summary>
public static void ClearInstance()
{
instance = null;
}

	~TagProgressionController(){if(instance==this)instance=null;}
	#region Parse SquadBattle Data
	/// <summary>
	/// Each data line is chosen by its zero-based position in the file, and blank and '#' lines are
	/// counted too. Inserting or removing any line therefore shifts every value after it. For
	/// example, the second physical line (index 1) supplies the fight counts for all ladders.
	/// </summary>
	void LoadTagData()
	{
		noOfFights = new int[MAX_TAG_LADDERS];
		string data = Utility.GetFileData("game_modes/tag_variables.txt");		
		string[] strLines = Globals.Split(data,'\n');
		int lineIndex = -1;
		foreach(string aLine in strLines)
		{
			lineIndex++;
			// lineIndex has already been incremented at this point, so a skipped line still uses
			// up its position.
			if(string.IsNullOrEmpty(aLine) || aLine.StartsWith("#"))
				continue;	
			string[] strSplitValues = Globals.Split(aLine,',');	
			switch(lineIndex)
			{
			case 27:
				break;
			case 28:
				break;
				
			case 1:
				for(int i=0;i<MAX_TAG_LADDERS;i++)
					noOfFights[i] = Convert.ToInt32(strSplitValues[i]);
				break;

			case 4:
				boostQty = Convert.ToInt32(strSplitValues[0]);
				for(int i=0; i<boostDiscount.Length; i++)
				{
					boostDiscount[i] = Convert.ToInt32(strSplitValues[i+1]);
				}
				break;	
			case 7:
				for(int i=0;i<RankToHealthCoefficients.GetLength(0);i++)
				{
					RankToHealthCoefficients[i,0] = Convert.ToInt32(strSplitValues[i]);
				}
				break;	
			case 8:
				for(int i=0;i<RankToHealthCoefficients.GetLength(0);i++)
				{
					RankToHealthCoefficients[i,1] = Globals.ConvertToFloat(strSplitValues[i]);
				}

			break;
			case 12:
				string[] str = strSplitValues[1].Split(new char[] {'-'});
				robot3RandomRange = new float[4];
				robot3RandomRange[0] = Globals.ConvertToFloat(str[0]);
				robot3RandomRange[1] = Globals.ConvertToFloat(str[1]);
				str = strSplitValues[2].Split(new char[] {'-'});
				robot3RandomRange[2] = Globals.ConvertToFloat(str[0]);
				robot3RandomRange[3] = Globals.ConvertToFloat(str[1]);
			break;	
			case 13:
				string[] str1 = strSplitValues[1].Split(new char[] {'-'});
				robot2RandomRange = new float[4];
				robot2RandomRange[0] = Globals.ConvertToFloat(str1[0]);
				robot2RandomRange[1] = Globals.ConvertToFloat(str1[1]);
				 break;
			case 16:
				m_iRecommendedRatingVal = System.Convert.ToInt32(strSplitValues[0]);
				
			break;
			case 19:
			m_iRobotRankLC=System.Convert.ToInt32(strSplitValues[0]);
			break;
			case 22:
				replayabilityDiff=new int[3];
				replayabilityDiff[0]=System.Convert.ToInt32(strSplitValues[0]);
				replayabilityDiff[1]=System.Convert.ToInt32(strSplitValues[1]);
				replayabilityDiff[2]=System.Convert.ToInt32(strSplitValues[2]);
			break;
			case 26:
				m_iEqualizeUnlockRobotCnt = Globals.ConvertToInt(strSplitValues[0]);
				m_iEqualizeCost = Globals.ConvertToInt(strSplitValues[1]);
				for(int i=0; i<m_arrEqualizeDisc.Length; i++)
				{
					m_arrEqualizeDisc[i] = Globals.ConvertToInt(strSplitValues[i+2]);
				}
				break;
			case 29:
				m_iRefillUnlockRobotCnt = Globals.ConvertToInt(strSplitValues[0]);
			break;

			}
	   }
		
	}
	#endregion
	#region SETUP_PLAYER_DATA
	/// <summary>
	/// The list is rebuilt from scratch on each call: owned robots first, then the custom robot in
	/// each occupied BYOR slot. Calling it again therefore does not duplicate entries.
	/// </summary>
	public void LoadOwnedRobotData()
	{
		if(m_lstOwnedRobots == null)
		{
			m_lstOwnedRobots = new List<PlayerRobotInfo>();
		}
		m_lstOwnedRobots.Clear();
		
		Dictionary<string,COwnedRobot> dOwnedRobots = COwnedRobotsInfo.Instance.GetOwnedRobotsList();
		foreach(var pair in dOwnedRobots)
		{
			m_lstOwnedRobots.Add(new PlayerRobotInfo(pair.Value.m_sRobotName));
		}

		for(int i=0;i<Globals.MAX_BYOR_SLOTS;i++)
		{
			if(CustomRobotHandler.Instance.IsBYORRobotExistInSlot(i))
			{
				CustomRobotData objCRData;
				objCRData =  CustomRobotHandler.Instance.GetCustomRobotInfo(i);
				string robotName = objCRData.CustomRobotName;
				m_lstOwnedRobots.Add(new PlayerRobotInfo(robotName));
			}
		}

	}

	/// <summary>
	/// Adds at most three robots, from rosterPtr onward, and moves rosterPtr past each one.
	/// Example: with a roster of 5 and rosterPtr 3, indices 3 and 4 are added and rosterPtr becomes
	/// 5. The next call then leaves the list empty.
	/// </summary>
	public void SetPlayerRobotList()
	{
		m_objCurrentPlayerRobotInfoList.Clear();
		int tempCounter = rosterPtr;
		int maxLoops = 0;
		while(tempCounter < m_lstRosterRobots.Count)
		{
			m_objCurrentPlayerRobotInfoList.Add(m_lstRosterRobots[tempCounter].r_playerRobotInfo);
			rosterPtr++;
			if(maxLoops == 2)
				break;
			tempCounter++;
			maxLoops++;
		}
	}
	/// <summary>
	/// The field is replaced by the returned list, which is null when fightInfo lists no opponents.
	/// </summary>
	public void SetupOppontRobotInfo(TagFightInfo fightInfo)
	{
		m_objCurrentOpponentRobotInfoList.Clear();
		m_objCurrentOpponentRobotInfoList = GetTagOpponentRobots(fightInfo);
	}

	/// <summary>
	/// Takes the first noOfParts entries of the list from Utility.GenerateRandomIntArray(6) as part
	/// slot indexes. Each chosen slot gets a random part of the given category, GOLD league and the
	/// given element. noOfParts must not exceed the length of that list.
	/// </summary>
	private void GenerateElementalParts(ref CustomRobotData objCRData,eElement elementType,int noOfParts,eRobotCategory cat)
	{
		List<int> selectedPartsList = Utility.GenerateRandomIntArray(6);
		for(int tmp=0;tmp<noOfParts;tmp++)
		{
			objCRData.CustomRobotPartInfo[selectedPartsList[tmp]] = CRobotsInfo.Instance.GetRandomRobotPartFromCategory(cat).robot_name;
			objCRData.CustomRobotPartLeague[selectedPartsList[tmp]] = (int)eLeague.GOLD;
			objCRData.CustomRobotPartElement[selectedPartsList[tmp]] = (int)elementType;
		}
	}
	private List<RobotInfo> GetTagOpponentRobots(TagFightInfo fightInfo)
	{
		List<RobotInfo> robotInfos = new List<RobotInfo>();
		for(int i=0; i<fightInfo.m_lstOppRobots.Count; i++)
		{
			RobotInfo objRI;
			// Names starting with "CR" are built as custom robots. Elemental parts are added only
			// when an element condition is set, the part count is positive and a category is
			// given. Any other name loads a standard robot by name.
			if(Globals.StartsWith(fightInfo.m_lstOppRobots[i].m_sRobotName,"CR"))
			{
				objRI = Globals.GenerateCustomRobot(0,fightInfo.m_lstOppRobots[i].m_sRobotName,eLeague.NONE);

				if(fightInfo.m_lstOppRobots[i].m_eElementCond != eRpsElementCond.NONE && fightInfo.m_lstOppRobots[i].m_iNoOfElementParts > 0 && fightInfo.m_lstOppRobots[i].m_eElementPartCat != eRobotCategory.NONE)
				{
					GenerateElementalParts(ref objRI.CustomRobotData,fightInfo.m_lstOppRobots[i].m_RobotElement,fightInfo.m_lstOppRobots[i].m_iNoOfElementParts,fightInfo.m_lstOppRobots[i].m_eElementPartCat);
				}
			}
			else
			{
			 	objRI = new RobotInfo(fightInfo.m_lstOppRobots[i].m_sRobotName);
			}
			objRI.SetBaseAps(fightInfo.m_lstOppRobots[i].m_objAPS);
			objRI.eSpLevel = fightInfo.m_lstOppRobots[i].m_eSPLevel;
			objRI.RobotAbility = fightInfo.m_lstOppRobots[i].m_eAbility;
			objRI.m_RobotAbilityValues.LoadValues(fightInfo.m_lstOppRobots[i].m_sAbilityVal,fightInfo.m_lstOppRobots[i].m_eAbility);			
			objRI.m_objRobotInfo.m_eBehavior = fightInfo.m_lstOppRobots[i].eRobotBehaviour; 
			// The initial and after tag AI types both start as the same value from the fight info.
			objRI.m_tagTypeInitial = fightInfo.m_lstOppRobots[i].m_eTagAiType;
			objRI.m_tagTypeAfter = fightInfo.m_lstOppRobots[i].m_eTagAiType;
			robotInfos.Add(objRI);
		}
		// Returns null rather than an empty list when there are no opponents.
		return robotInfos.Count==0?null:robotInfos;
	}

	/// <summary>
	/// For each index in opponentSequenceArr, records that opponent's info. When TagTeamController
	/// still holds a robot at that index, it also records the robot's current health and battle
	/// gauge; otherwise both stay 0. The opponent list is then rebuilt in sequence order. Example:
	/// sequence {2,0} over three opponents leaves [opp2, opp0] and drops opp1.
	/// </summary>
	public void SetCarryForwardOpponent()
	{
         if(carryForwardOpponents != null)
		 {
		     carryForwardOpponents.Clear();
			 carryForwardOpponents = null;			    
		 }
		 carryForwardOpponents = new List<CarryForwardRobots>();
         List<RobotData> robots = TagTeamController.GetInstance().GetOpponentList();
		 for(int i=0; i < TagTeamController.GetInstance().opponentSequenceArr.Length; i++)
		 {
			 CarryForwardRobots temp = new CarryForwardRobots();
			 temp.cf_robotInfo = m_objCurrentOpponentRobotInfoList[TagTeamController.GetInstance().opponentSequenceArr[i]];
                if(robots[TagTeamController.GetInstance().opponentSequenceArr[i]]!=null)
                 {
					temp.health = robots[TagTeamController.GetInstance().opponentSequenceArr[i]].m_acRobot.HealthSystemReference.CurrentHealth;
					temp.battleGaugePoints = robots[TagTeamController.GetInstance().opponentSequenceArr[i]].m_acRobot.BattleMeter.BattleGaugePoints;
                }

			 carryForwardOpponents.Add(temp);
		 }
		 m_objCurrentOpponentRobotInfoList.Clear();
		 for(int i=0; i < TagTeamController.GetInstance().opponentSequenceArr.Length; i++)
             m_objCurrentOpponentRobotInfoList.Add(carryForwardOpponents[i].cf_robotInfo);
	}

	/// <summary>
	/// Also resets the opponent sequence and the carry-forward flag on TagTeamController, so the
	/// next match starts without carried opponents.
	/// </summary>
	public void ClearCarryForwardOpponent()
	{
		if(carryForwardOpponents != null)
		     {
		         carryForwardOpponents.Clear();
			     carryForwardOpponents = null;			    
		     }
			 TagTeamController.GetInstance().opponentSequenceArr = null;
             TagTeamController.isCarryForwardMatch = false;
	}

	/// <summary>
	/// Robots are matched by name, and the first live robot with the same name wins. A roster robot
	/// with no match keeps its previous health.
	/// </summary>
	public void AssignHelthToRosterRobots()
	{
		List<RobotData> robots = TagTeamController.GetInstance().GetPlayerList();
		for(int i=0; i<m_lstRosterRobots.Count;i++)
		{
			for(int j=0;j<robots.Count;j++)
			{
				if(m_lstRosterRobots[i].r_playerRobotInfo.RobotName ==  robots[j].m_objRobotInfo.RobotName)
				{
					m_lstRosterRobots[i].health = robots[j].m_acRobot.HealthSystemReference.CurrentHealth;
					break;
				}
			}
		}
	}

	public void ResetRosterRobotstHelth()
	{
		for(int i=0; i<m_lstRosterRobots.Count;i++)
		{
           m_lstRosterRobots[i].health = m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor;
		}
	}
	
	#endregion

	/// <summary>
	/// A roster counts as created once a pref key named after the ladder type exists, even if the
	/// saved roster is empty.
	/// </summary>
	public bool IsRosterCreated(eTagLadderType type)
	{
		return CustomPlayerPref.HasKey(type.ToString());		
	}

	

	public List<PlayerRobotInfo> GetRobotListFromRoster()
	{
		List<PlayerRobotInfo> _robotRoster = new List<PlayerRobotInfo>();
		foreach(var item in m_lstRosterRobots)
			_robotRoster.Add(item.r_playerRobotInfo);
		
		return _robotRoster;
	}

	/// <summary>
	/// Example: the saved string "3|RobotA,RobotB" sets the checkpoint and progress to 3 and builds
	/// two roster robots at full armor. Blank names are skipped. A save string without a pipe would
	/// make ladderSplit[1] fail.
	/// </summary>
	public void LoadTagLadder()
	{
		m_lstRosterRobots.Clear();
		string myTagLadder = CustomPlayerPref.GetString(SelectedLadderType.ToString());
		if(string.IsNullOrEmpty(myTagLadder))
		{
			ladderProgress = 0;
			currentCheckPoint = 0;
		}
		else
		{
			string[] ladderSplit = Globals.Split(myTagLadder,'|',false);
			currentCheckPoint = Convert.ToInt32(ladderSplit[0]);
			ladderProgress = currentCheckPoint;
			string[] robotNames = Globals.Split(ladderSplit[1],',',false);
			for(int i=0; i<robotNames.Length; i++)
			{
				if(string.IsNullOrEmpty(robotNames[i].Trim()))
					continue;
				RosterRobot rosterRobot = new RosterRobot();
				rosterRobot.r_playerRobotInfo = new PlayerRobotInfo(robotNames[i]);
				rosterRobot.health = rosterRobot.r_playerRobotInfo.MyAPS.Armor;
				m_lstRosterRobots.Add(rosterRobot);
			}
		}
		TagLadderInfo.Instance.LoadLadder(SelectedLadderType);
	}

	/// <summary>
	/// Unlike LoadTagLadder, this leaves the checkpoint and progress alone when save data exists.
	/// For TAG_LADDER_3 it keeps only custom robots whose IsAnyPartElement result isn't NONE.
	/// Robots filtered out are dropped from the in-memory roster, and a later SaveRoster writes the
	/// filtered list.
	/// </summary>
	public void RefreshRoster()
	{
		m_lstRosterRobots.Clear();
		string myTagLadder = CustomPlayerPref.GetString(SelectedLadderType.ToString());
		if(string.IsNullOrEmpty(myTagLadder))
		{
			ladderProgress = 0;
		}
		else
		{
			string[] ladderSplit = Globals.Split(myTagLadder,'|',false);
			string[] robotNames = Globals.Split(ladderSplit[1],',',false);
			for(int i=0; i<robotNames.Length; i++)
			{
				if(string.IsNullOrEmpty(robotNames[i].Trim()))
					continue;
				PlayerRobotInfo robotInfo = new PlayerRobotInfo(robotNames[i]);
				if(SelectedLadderType == eTagLadderType.TAG_LADDER_3)
				{
					if(robotInfo.IsCustomRobot && robotInfo.CustomRobotData.IsAnyPartElement() != eElement.NONE)
					{
						RosterRobot rosterRobot = new RosterRobot();
						rosterRobot.r_playerRobotInfo = robotInfo;
						rosterRobot.health = rosterRobot.r_playerRobotInfo.MyAPS.Armor;
						m_lstRosterRobots.Add(rosterRobot);
					}
				}
				else
				{
					RosterRobot rosterRobot = new RosterRobot();
					rosterRobot.r_playerRobotInfo = robotInfo;
					rosterRobot.health = rosterRobot.r_playerRobotInfo.MyAPS.Armor;
					m_lstRosterRobots.Add(rosterRobot);
				}
			}
		}
	}

	/// <summary>
	/// The checkpoint is read back from storage rather than taken from ladderProgress, so saving
	/// the roster never moves the checkpoint. Example: with stored "2|X" and roster RobotA, RobotB,
	/// this writes "2|RobotA,RobotB".
	/// </summary>
	public void SaveRoster()
	{
		string robotNames = string.Empty;
		for(int i=0; i<m_lstRosterRobots.Count; i++)
		{
			robotNames += m_lstRosterRobots[i].r_playerRobotInfo.RobotName + (i == m_lstRosterRobots.Count - 1 ? string.Empty : ",");
		}
		string str = CustomPlayerPref.GetString(SelectedLadderType.ToString());
		if(string.IsNullOrEmpty(str))
		{
			currentCheckPoint = 0;
		}
		else
		{
			string[] strSplit = Globals.Split(str,'|',false);
			currentCheckPoint = Convert.ToInt32(strSplit[0]);
		}
		string saveData = currentCheckPoint + "|" + robotNames;
		CustomPlayerPref.SetString(SelectedLadderType.ToString(),saveData,true);
	}

	/// <summary>
	/// A save string containing a pipe must already exist. Only the checkpoint part is replaced,
	/// and the stored robot names are written back unchanged.
	/// </summary>
	public void SaveCheckPoint()
	{
		currentCheckPoint = ladderProgress;
		string str = CustomPlayerPref.GetString(SelectedLadderType.ToString());
		string[] strSplit = Globals.Split(str,'|',false);	
		string saveData = currentCheckPoint + "|" + strSplit[1];
		CustomPlayerPref.SetString(SelectedLadderType.ToString(),saveData,true);
	}
	

	/// <summary>
	/// Returns 0 when the ladder has no save data.
	/// </summary>
	public int GetLadderCheckPoint(eTagLadderType type)
	{
		if(CustomPlayerPref.HasKey(type.ToString()))
		{
			string str = CustomPlayerPref.GetString(type.ToString());
			string[] strSplit = Globals.Split(str,'|',false);
			return Convert.ToInt32(strSplit[0]);
		}
		return 0;
	}
	
	public List<RosterRobot> GetNextTeam()
	{
		return null;
	}
	/// <summary>
	/// Runs once per frame. A robot below full armor regains armor/100 × coefficient × deltaTime,
	/// clamped to armor. Example: with coefficient 1.0 it regains 1% of armor per second, so a
	/// robot goes from empty to full in 100 seconds.
	/// </summary>
	public void UpdatedRosterRobotHealth()
	{
		for(int i=0;i<m_lstRosterRobots.Count;i++)
		{
			if(m_lstRosterRobots[i].health < m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor)
			{
				m_lstRosterRobots[i].health += m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor / 100.0f * GetHealthRegenCoefficient(m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank) * Time.deltaTime;
				if(m_lstRosterRobots[i].health >= m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor)
				{
					m_lstRosterRobots[i].health = m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor;
				}
			}
		}
	}

	/// <summary>
	/// Example with the default bounds: rank 700 is not below 200 or 500 but is below 1000, so the
	/// third row's coefficient is used. A rank of 3000 or more falls back to the last row.
	/// </summary>
	private float GetHealthRegenCoefficient(int Rank)
	{
		for(int i=0;i<RankToHealthCoefficients.GetLength(0);i++)
		{
			if(Rank < RankToHealthCoefficients[i,0])
			{
				return RankToHealthCoefficients[i,1];
			}
		}
		return RankToHealthCoefficients[RankToHealthCoefficients.GetLength(0)-1,1];
	}
	public RosterRobot GetRosterRobot(string name)
	{
		for(int i=0;i<m_lstRosterRobots.Count;i++)
		{
			if(m_lstRosterRobots[i].r_playerRobotInfo.RobotName == name)
			{
				return m_lstRosterRobots[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Both indexes must be valid for the list. The new order is saved at once through SaveRoster.
	/// </summary>
	public void SwapRosterRobots(int index1, int index2)
	{
		if(m_lstRosterRobots != null)
		{
			RosterRobot temp = m_lstRosterRobots[index1];
			m_lstRosterRobots[index1] = m_lstRosterRobots[index2];
			m_lstRosterRobots[index2] = temp;
			SaveRoster();
		}
	}

}
/// <summary>
/// An opponent kept between fights, together with the health and battle gauge read when
/// SetCarryForwardOpponent ran.
/// </summary>
public class CarryForwardRobots
 {
	public RobotInfo cf_robotInfo; 
	public float health;
	public float battleGaugePoints;
 }
/// <summary>
/// A roster entry whose health starts at armor and is updated by AssignHelthToRosterRobots and by
/// per-frame regen.
/// </summary>
public class RosterRobot
{
	public PlayerRobotInfo r_playerRobotInfo;
	public float health;
}
