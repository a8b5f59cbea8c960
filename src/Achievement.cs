/*
 * Keeps the game's achievement state and decides when each achievement unlocks. The lazily created
 * singleton loads static rows from the achievement data file and the sequence file, then overlays
 * the saved achieved and collected flags, so that load order is required. Each Submit method reads
 * a live statistic or flag, stores the chosen member in m_eCurrAchievment, reports it to
 * GameCenter and passes it to UnlockLocalAchievement. That method marks the entry, saves it, fires
 * the caller's callback and posts the feed and analytics events. CalculateAchProgress refreshes
 * current_progress for entries not yet achieved so a screen can show how far each one has come.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;


public class Achievement {

	/// <summary>
	/// Backing field for Instance; it stays null until the first read of Instance.
	/// </summary>
	public static Achievement instance;
	/// <summary>
	/// Holds the callback passed to the most recent UnlockLocalAchievement call that actually
	/// unlocked something; it is invoked straight away in that call.
	/// </summary>
	AchievementCallBack AchievementAchived;
	/// <summary>
	/// Key is the 0-based position of each non-comment row in the sequence file, and the value is
	/// that row's members in file order.
	/// </summary>
	public Dictionary<int,List<eAchievement>> m_dAchievementSequence = new Dictionary<int, List<eAchievement>>();
	/// <summary>
	/// One entry per member named in the data file; Init fills it, and most methods here index it
	/// directly, so a missing member throws KeyNotFoundException.
	/// </summary>
	public Dictionary<eAchievement, AchivementData> m_dAchievementData = new Dictionary<eAchievement, AchivementData>();
	/// <summary>
	/// Set by each Submit method just before unlocking. It starts at NoOfAchievement, which
	/// UnlockLocalAchievement treats as "no achievement" and ignores.
	/// </summary>
	public eAchievement m_eCurrAchievment =eAchievement.NoOfAchievement;
    public delegate void AchievementCallBack();
	/// <summary>
	/// The constructor is private, so Instance is the only way to get an object, and the files are
	/// read on first access.
	/// </summary>
	private Achievement()
	{
		Init();
	}
	/// <summary>
	/// Creates the single object on first read; every later read returns that same object.
	/// </summary>
	public static Achievement Instance 
	{
		get{
			if(instance == null)
			{
				instance = new Achievement();
			}
			return instance;
		}
	}
	/// <summary>
	/// Clears both dictionaries first so that calling Init again reloads from the files instead of
	/// hitting duplicate-key errors on Add. The data must load before the saved flags, because
	/// LoadAchDataFormPrefs writes into entries that LoadAchData creates.
	/// </summary>
	public void Init()
	{
		m_dAchievementSequence.Clear();
		m_dAchievementData.Clear();
		LoadAchData();
		LoadAchSequence();
		LoadAchDataFormPrefs();
	}
	
	
	/// <summary>
	/// Each row that is not blank and does not start with '#' must read
	/// name,max_progress,reward,reward_type. A name that is not an eAchievement member makes
	/// Enum.Parse throw, a non-numeric count makes Convert.ToInt32 throw, fewer than four fields
	/// throws IndexOutOfRangeException, and a repeated name makes Dictionary.Add throw.
	/// </summary>
	void LoadAchData(){

		string data = Utility.GetFileData("profile_screen/achievement_data.txt");
		
		var array = Globals.Split(data, '\n');
		foreach(var row in array){
			// The blank check uses Trim, so rows that hold only spaces or a carriage return are
			// skipped too.
			if(!row.StartsWith("#") && row.Trim() != System.String.Empty)
			{
				AchivementData objData = new AchivementData();
				string[] arrayData = row.Split(',');
				// Only the first field is parsed without an explicit Trim; the numeric and type
				// fields are trimmed before use.
				eAchievement eAch = (eAchievement)System.Enum.Parse(typeof(eAchievement),arrayData[0]);
				
				// The int returned here is later stored into an ObscuredInt through its implicit
				// conversion.
				objData.max_progress = System.Convert.ToInt32(arrayData[1].Trim());
				objData.reward = System.Convert.ToInt32(arrayData[2].Trim());
				objData.reward_type = arrayData[3].Trim();
				
				m_dAchievementData.Add(eAch,objData);
			}
		}
		
	}
	/// <summary>
	/// Reads the sequence text from the resource loader rather than through Utility.GetFileData. It
	/// throws NullReferenceException if the resource is missing or is not a TextAsset.
	/// </summary>
	void LoadAchSequence()
	{
		var txt = AssetBundles.LoadResource("data/profile_screen/achievement_sequence", null, typeof(TextAsset)) as TextAsset;
		
		string[] rows = txt.ToString().Split('\n');
		// Incremented only for rows that are kept, so keys stay consecutive even when comment or
		// blank rows fall between them.
		int key =0;
		
		foreach (var row in rows){
			if(!row.StartsWith("#") && row.Trim() != System.String.Empty)
			{
				
				// Each token must be an exact eAchievement name. An empty token, such as one left
				// by a trailing ';', makes Enum.Parse throw.
				var sequence =  row.Split(';');
				List<eAchievement> lstSequence = new List<eAchievement>();
				foreach( string s in sequence){
					eAchievement eAch = (eAchievement)System.Enum.Parse(typeof(eAchievement),s);
					lstSequence.Add(eAch);
				}
				
				m_dAchievementSequence.Add(key,lstSequence);
				key++;
				
				
			}
		}
	}
	
	/// <summary>
	/// Walks every integer from 0 up to NoOfAchievement - 1 and casts it to a member. This relies
	/// on the enum's values running contiguously from 0 and on the data file listing every one of
	/// them; otherwise the dictionary lookup throws.
	/// </summary>
	void LoadAchDataFormPrefs()
	{
		
		
		for(int i=0;i<(int)eAchievement.NoOfAchievement;i++)
		{
			eAchievement eAchType = (eAchievement)i;
			
			m_dAchievementData[eAchType].isAchieved = PlayerPrefData.LoadAchievementData(eAchType);
			m_dAchievementData[eAchType].reward_collected = PlayerPrefData.IsAchRewardColleted(eAchType);
			
		}
		
		
	}

	/// <summary>
	/// Returns the in-memory flag, which reflects both saved data and any changes made by
	/// UnlockLocalAchievement or CalculateAchProgress since Init.
	/// </summary>
	public bool isAchieved(eAchievement eAchNo)
	{
		return m_dAchievementData[eAchNo].isAchieved;
	}
	
	/// <summary>
	/// Counts flags over the same 0..NoOfAchievement-1 range that LoadAchDataFormPrefs covers.
	/// UnlockLocalAchievement calls it after setting the new flag, so the count it posts already
	/// includes the new achievement.
	/// </summary>
	public int NoOfAchievemntUnlocked()
	{
		int count = 0;
		for(int i=0;i<(int)eAchievement.NoOfAchievement;i++)
		{
			if(m_dAchievementData[(eAchievement)i].isAchieved)
				count++;
		}
		return count;
	}
	
	/// <summary>
	/// Counts entries that are achieved but whose reward_collected flag is still false; an entry
	/// that is not achieved is never counted, whatever its reward flag.
	/// </summary>
	public int NoOfUncollectedReward()
	{
		int count = 0;
		for(int i=0;i<(int)eAchievement.NoOfAchievement;i++)
		{
			eAchievement ach = (eAchievement)i;
			if(m_dAchievementData[ach].isAchieved && !m_dAchievementData[ach].reward_collected)
				count++;
		}
		return count;
	}
	/// <summary>
	/// The else-if chain unlocks at most one tier per call, highest first. A tier is picked when
	/// the win count equals its threshold exactly, or when the count is above it and that tier is
	/// still locked. For example, with 1200 wins and Achievement4 locked, only Achievement4
	/// unlocks; on the next call Achievement4 is done, so 1200 &gt; 500 with Achievement3 locked
	/// picks Achievement3. Catching up therefore takes one call per missed tier.
	/// </summary>
	public void SubmitDefeatOpponentsAchievements(AchievementCallBack currAction)
	{
		int iFightsWonCount = StatsData.Instance.TotalNoOfFightsWon;
		
		if(iFightsWonCount==1000 || (iFightsWonCount>1000 && !(Achievement.Instance.m_dAchievementData[eAchievement.Achievement4].isAchieved)))
		{
			m_eCurrAchievment = eAchievement.Achievement4;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
		else if(iFightsWonCount==500 || (iFightsWonCount>500 && !(Achievement.Instance.m_dAchievementData[eAchievement.Achievement3].isAchieved)))
		{
			m_eCurrAchievment = eAchievement.Achievement3;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
		else if(iFightsWonCount==100 || (iFightsWonCount>100 && !(Achievement.Instance.m_dAchievementData[eAchievement.Achievement2].isAchieved)))
		{
			m_eCurrAchievment = eAchievement.Achievement2;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		else if(iFightsWonCount==25 || (iFightsWonCount>25 && !(Achievement.Instance.m_dAchievementData[eAchievement.Achievement1].isAchieved)))
		{
			m_eCurrAchievment = eAchievement.Achievement1;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		else
		{

		}
	}


	/// <summary>
	/// Checks every tier the name lookup reports. Each completed tier that equals one of the four
	/// listed eTier values maps to one of Achievement5 to Achievement8; a completed tier that
	/// matches none of them unlocks nothing.
	/// </summary>
	public void SubmitLadderAchievements(AchievementCallBack currAction)
	{
		for(int iTier=0;iTier<RobotsNameInfoInAllTiers.Instance.GetTierCount();iTier++)
		{
			// Completion is asked per tier index, so the result depends on Ladder's own saved
			// state and not on anything stored here.
			bool isLadderComplete = Ladder.IsLadderCompleted(iTier);
			if(isLadderComplete)
			{
				if (iTier == (int)eTier.UW1) 
				{
					m_eCurrAchievment = eAchievement.Achievement5;
					GameCenter.UnlockAchievement(m_eCurrAchievment);
					UnlockLocalAchievement(m_eCurrAchievment,currAction);
				}
				if (iTier == (int)eTier.UW2) 
				{
					m_eCurrAchievment = eAchievement.Achievement6;
					GameCenter.UnlockAchievement(m_eCurrAchievment);
					UnlockLocalAchievement(m_eCurrAchievment,currAction);
				}
				if (iTier == (int)eTier.WRB1) 
				{
					m_eCurrAchievment = eAchievement.Achievement7;
					GameCenter.UnlockAchievement(m_eCurrAchievment);
					UnlockLocalAchievement(m_eCurrAchievment,currAction);
				}
				if (iTier == (int)eTier.WRB2) 
				{
					m_eCurrAchievment = eAchievement.Achievement8;
					GameCenter.UnlockAchievement(m_eCurrAchievment);
					UnlockLocalAchievement(m_eCurrAchievment,currAction);
				}
			
			}
		}
	}

	/// <summary>
	/// The thresholds are in seconds: 7200 is 2 hours, 7200*2.5 is 18000 (5 hours), 7200*10 is
	/// 72000 (20 hours) and 7200*50 is 360000 (100 hours). The ifs are independent, so 20000
	/// seconds unlocks Achievement38 and Achievement39 in one call. Members that are already
	/// unlocked pass through UnlockLocalAchievement without effect.
	/// </summary>
	public void SubmitPlayerTimeAchievements(AchievementCallBack currAction)
	{
		float TotalPlayingTimeInSeconds = CustomRealTimer.getCustomRealTime();
		if(TotalPlayingTimeInSeconds>=7200)
		{
			m_eCurrAchievment = eAchievement.Achievement38;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
		if(TotalPlayingTimeInSeconds>=(7200*2.5f))
		{
			m_eCurrAchievment = eAchievement.Achievement39;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
		if(TotalPlayingTimeInSeconds>=(7200*10))
		{
			m_eCurrAchievment = eAchievement.Achievement40;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
		if(TotalPlayingTimeInSeconds>=(7200*50))
		{
			m_eCurrAchievment = eAchievement.Achievement41;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
	}
	
	/// <summary>
	/// Independent thresholds at levels 5, 20 and 50. A level of 25, for example, unlocks
	/// Achievement33 and Achievement34 in the same call.
	/// </summary>
	public void SubmitPlayerLevelsAchievements(AchievementCallBack currAction)
	{
		int iUserLevel = SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel;
		
		if(iUserLevel>=5)
		{
			m_eCurrAchievment = eAchievement.Achievement33;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
		if(iUserLevel>=20)
		{
			m_eCurrAchievment = eAchievement.Achievement34;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
		if(iUserLevel>=50)
		{
			m_eCurrAchievment = eAchievement.Achievement35;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}	
	}
	
	/// <summary>
	/// Compares the lifetime total of earned coins against 25000 and 500000; both can fire in one
	/// call.
	/// </summary>
	public void SubmitPlayerCoinsAchievements(AchievementCallBack currAction)
	{
		int iTotalCoinsEarned = StatsData.Instance.TotalGrindCurrencyEarnedCoin;
		
		if(iTotalCoinsEarned>=25000)
		{
			m_eCurrAchievment = eAchievement.Achievement26;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
		if(iTotalCoinsEarned>=500000)
		{
			m_eCurrAchievment = eAchievement.Achievement27;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	
	/// <summary>
	/// Uses the amount of cash spent, not a balance, for the 50 and 250 thresholds.
	/// </summary>
	public void SubmitPlayerCashAchievements(AchievementCallBack currAction)
	{
		int iTotalCashEarned = SecureData.UserData.Instance.Balance.CashSpent;
		
		if(iTotalCashEarned>=50)
		{
			m_eCurrAchievment = eAchievement.Achievement24;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
		if(iTotalCashEarned>=250)
		{
			m_eCurrAchievment = eAchievement.Achievement25;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	
	/// <summary>
	/// Only tiers strictly below CurrentProgressedTier are considered. With a value of 2, iTier
	/// runs over 0 and 1, and each of those that equals one of the four eTier values unlocks its
	/// achievement. A value of 0 unlocks nothing.
	/// </summary>
	public void SubmitPlayerChampionAchievements(AchievementCallBack currAction)
	{
        Debug.LogError(">>>>>>>>>>>>>>> Tournament.Instance.CurrentProgressedTier : " + Tournament.Instance.CurrentProgressedTier);
		for(int iTier=0;iTier<Tournament.Instance.CurrentProgressedTier;iTier++)
		{
			if(iTier == (int)eTier.UW1)
			{
				m_eCurrAchievment = eAchievement.Achievement20;
				GameCenter.UnlockAchievement(m_eCurrAchievment);
				UnlockLocalAchievement(m_eCurrAchievment,currAction);
			}
			
			if(iTier == (int)eTier.UW2)
			{
				m_eCurrAchievment = eAchievement.Achievement19;
				GameCenter.UnlockAchievement(m_eCurrAchievment);
				UnlockLocalAchievement(m_eCurrAchievment,currAction);
			}
			
			if(iTier == (int)eTier.WRB1)
			{
				m_eCurrAchievment = eAchievement.Achievement18;
				GameCenter.UnlockAchievement(m_eCurrAchievment);
				UnlockLocalAchievement(m_eCurrAchievment,currAction);
			}
			
			if(iTier == (int)eTier.WRB2)
			{
				m_eCurrAchievment = eAchievement.Achievement17;
				GameCenter.UnlockAchievement(m_eCurrAchievment);
				UnlockLocalAchievement(m_eCurrAchievment,currAction);
			}
		}
	}

	void playerTierAchivement(AchievementCallBack currAction, int robot_tier)
	{
	}
	void playerTierAchivement(AchievementCallBack currAction)
	{
	}
	public void UnlockTierBasedRobotBoughtAchievemnent(AchievementCallBack currAction)
	{
	}
	
	/// <summary>
	/// Both overloads call their matching playerTierAchivement first and then the owned-robot
	/// check, always in that order, with the same callback.
	/// </summary>
	public void SubmitPlayerTierAchievements( AchievementCallBack currAction, int robot_tier)
	{

		playerTierAchivement(currAction, robot_tier);
		
		SubmitAchievementsAfterPlayerAchievements(currAction);
	}
	public void SubmitPlayerTierAchievements( AchievementCallBack currAction)
	{
		playerTierAchivement(currAction);
		
		SubmitAchievementsAfterPlayerAchievements(currAction);
	}
	/// <summary>
	/// Runs only when more than three robots are owned. Each owned robot is rebuilt from its stored
	/// name to find its tier, and it is compared with that tier's boss name. Both sides are
	/// lower-cased, so the match ignores case. Tiers other than the four listed cases fall through
	/// the switch and set no flag.
	/// </summary>
	public void SubmitAchievementsAfterPlayerAchievements(AchievementCallBack currAction)
	{
		
		
		if(COwnedRobotsInfo.Instance.GetOwnedRobotsList().Count>3)
		{
			bool isBronzeRobotBought = false;
			bool isSilverRobotBought = false;
			bool isGoldRobotBought = false;
			bool isPlatinumRobotBought = false;
			
			bool isBronzeBossRobotBought = false;
			bool isSilverBossRobotBought = false;
			bool isGoldBossRobotBought = false;
			bool isPlatinumBossRobotBought = false;
			
			foreach(KeyValuePair<string,COwnedRobot> kvRobot in COwnedRobotsInfo.Instance.GetOwnedRobotsList() )
			{
				PlayerRobotInfo CurrentRobotInfo = new PlayerRobotInfo(kvRobot.Value.m_sRobotName);
				string TierBossName = RobotsNameInfoInAllTiers.Instance.GetBossName(CurrentRobotInfo.MyTier).ToLower() ;
				switch(CurrentRobotInfo.MyTier)
				{
				case (int)eTier.UW1:
					isBronzeRobotBought = true;
					if(CurrentRobotInfo.RobotName.ToLower().Equals(TierBossName))
					{
						isBronzeBossRobotBought = true;
					}
					break;
				case (int)eTier.UW2:
					isSilverRobotBought = true;
					if(CurrentRobotInfo.RobotName.ToLower().Equals(TierBossName))
					{
						isSilverBossRobotBought = true;
					}
					break;
				case (int)eTier.WRB1:
					isGoldRobotBought = true;
					if(CurrentRobotInfo.RobotName.ToLower().Equals(TierBossName))
					{
						isGoldBossRobotBought = true;
					}
					break;
				case (int)eTier.WRB2:
					isPlatinumRobotBought = true;
					if(CurrentRobotInfo.RobotName.ToLower().Equals(TierBossName))
					{
						isPlatinumBossRobotBought = true;
					}
					break;
				}
			}
			

		}
	}
	
	/// <summary>
	/// Unlocks only when the stored ACHI_TINKER value is exactly 1; any other value, including
	/// whatever GetInt returns for a missing key, does nothing.
	/// </summary>
	public void SubmitPlayerTinkerAchievements(AchievementCallBack currAction)
	{
		if(CustomPlayerPref.GetInt("ACHI_TINKER")==1)
		{
			m_eCurrAchievment = eAchievement.Achievement21;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}

	public void SubmitPlayerCustomizationDecalAchievements(AchievementCallBack currAction)
	{
	}
	
	
	/// <summary>
	/// Unlike most Submit methods, each branch checks the in-memory flag before calling GameCenter,
	/// so unlocked tiers are not reported again. The ifs are independent and run from highest to
	/// lowest; a streak of 12 unlocks Achievement30, Achievement29 and Achievement28 in that order.
	/// </summary>
	public void SubmitPlayerFightinRowAchievements(AchievementCallBack currAction)
	{
		int iMoveStreak = StatsData.Instance.TotalNoOfSuccessiveFightsWon;
		
		if(iMoveStreak>=50 && !Achievement.Instance.m_dAchievementData[eAchievement.Achievement31].isAchieved)
		{
			m_eCurrAchievment = eAchievement.Achievement31;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		if(iMoveStreak>=10 && !Achievement.Instance.m_dAchievementData[eAchievement.Achievement30].isAchieved)
		{
			m_eCurrAchievment = eAchievement.Achievement30;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		if(iMoveStreak>=6 && !Achievement.Instance.m_dAchievementData[eAchievement.Achievement29].isAchieved)
		{
			m_eCurrAchievment = eAchievement.Achievement29;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		if(iMoveStreak>=3 && !Achievement.Instance.m_dAchievementData[eAchievement.Achievement28].isAchieved)
		{
			m_eCurrAchievment = eAchievement.Achievement28;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	
	/// <summary>
	/// Thresholds of 25 and 100 wins with a buff; at 100 or more, both branches run in the same
	/// call.
	/// </summary>
	public void SubmitPlayerFightsWonUsingBuffAchievements(AchievementCallBack currAction)
	{
		int iFightsWonUsingBuff = StatsData.Instance.TotalNoOfFightsWonWithBuff;
		
		if(iFightsWonUsingBuff>=25)
		{
			if(Debug.isDebugBuild)
				Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ACHIMENT 22");

			m_eCurrAchievment = eAchievement.Achievement22;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
		if(iFightsWonUsingBuff>=100)
		{
			if(Debug.isDebugBuild)
				Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ACHIMENT 23");
        
			m_eCurrAchievment = eAchievement.Achievement23;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	
	/// <summary>
	/// The else-if gives the high-power press priority, so at most one of Achievement37 and
	/// Achievement36 unlocks per call, even if both flags are set.
	/// </summary>
	public void SubmitPlayerMovesAchievements(AchievementCallBack currAction)
	{
		//Submit High Power Successive Button Press Achievements
		if(FightAnalysisData.Instance.IsHPSuccessiveButtonPress)
		{
			if(Debug.isDebugBuild)
				Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ACHIMENT 37");

			m_eCurrAchievment = eAchievement.Achievement37;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		//Submit Low Power Successive Button Press Achievements
		else if(FightAnalysisData.Instance.IsLPSuccessiveButtonPress)
		{
			if(Debug.isDebugBuild)
				Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ACHIMENT 36");

			m_eCurrAchievment = eAchievement.Achievement36;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	
	/// <summary>
	/// Unconditional: the caller must already have decided the robot is fully upgraded, because
	/// nothing is checked here.
	/// </summary>
	public void SubmitPlayerFullyUpgradeRobotAchiments(AchievementCallBack currAction)
	{
		if(Debug.isDebugBuild)
			Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ACHIMENT 9");

		m_eCurrAchievment = eAchievement.Achievement9;
		GameCenter.UnlockAchievement(m_eCurrAchievment);
		UnlockLocalAchievement(m_eCurrAchievment,currAction);		
	}
	
	
	
	/// <summary>
	/// Does nothing for NoOfAchievement or for an entry that is already achieved, so the same
	/// achievement can be submitted many times and its side effects happen only once. currAction
	/// must be non-null when an unlock happens, because it is invoked directly.
	/// </summary>
	public void UnlockLocalAchievement(eAchievement eCurrAchim,AchievementCallBack currAction)
	{

		if(eCurrAchim!=eAchievement.NoOfAchievement && !m_dAchievementData[eCurrAchim].isAchieved)
		{
			
			// Builds the log label from the member whose value is one more than eCurrAchim; it is
			// used only in the debug log line.
			string sAchName =((eAchievement)((int)eCurrAchim+1)).ToString();

			if(Debug.isDebugBuild)
				Debug.Log("New Achievement = " + eCurrAchim.ToString() + 
			                   " Achivement Name "+ BaseScreen.GetValueText(sAchName));
			
			// The flag is set before the save and the callback, so the callback, the stats update
			// and the unlocked count posted to the feed all see this achievement as achieved.
			m_dAchievementData[eCurrAchim].isAchieved = true;	
			// Only the achieved flag is saved here; reward_collected is left unchanged.
			PlayerPrefData.SaveAchievementData(eCurrAchim);
			AchievementAchived = currAction;
			AchievementAchived();

			// Runs after the callback, so any state the callback changes is already in place when
			// the stats are updated.
			StatsData.Instance.UpdateTotalChampionshipBelts();
			
			//Post NewsFeed..
            FBFeedsEventHandler.Instance.PostNewsFeed_UNLOCK_ACHIEVEMENT(eCurrAchim,NoOfAchievemntUnlocked());
			

			//Post On FB Wall...
            FBFeedsEventHandler.Instance.FBWallPosting_UnlockAchievement(eCurrAchim);
			
			// Analytics is sent only when the global flag is on; the event's label is the enum
			// member's name.
			if(Globals.gRGAEnable)
			{
				string tmpAchType = eCurrAchim.ToString();
				RalletecMobileAnalyticsManager.getInstance().SendEvent("AchievementUnlock",tmpAchType,string.Empty,string.Empty,string.Empty);
			}

		}
		
		else
		{

		}
	}

	/// <summary>
	/// Unlocks Achievement0 only once every tournament fight is complete; Submit_TheEmperor uses
	/// the same condition for Achievement75.
	/// </summary>
	public void SubmitRealSteelChampion(AchievementCallBack currAction)
	{
		if(Tournament.Instance.IsAllTournamentFightComplete)
		{

			if(Debug.isDebugBuild)
					Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ACHIMENT 0");


			m_eCurrAchievment = eAchievement.Achievement0;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	
	/// <summary>
	/// Unconditional; the caller decides when the rating counts.
	/// </summary>
	public void SubmitRateUs(AchievementCallBack currAction)
	{
		m_eCurrAchievment = eAchievement.Achievement32;
		GameCenter.UnlockAchievement(m_eCurrAchievment);
		UnlockLocalAchievement(m_eCurrAchievment,currAction);
	}

	//Achievement 58 : Weld done
	public void Submit_WeldDone(AchievementCallBack currAction)
	{
		// Unconditional, like the other single-step Submit_ methods below that do no check.
		Debug.LogError("Achievement58 : Submit_WeldDone");
		m_eCurrAchievment = eAchievement.Achievement58;
		GameCenter.UnlockAchievement(m_eCurrAchievment);
		UnlockLocalAchievement(m_eCurrAchievment,currAction);
	}
	//Achievement 59 : First Blood
	//Achievement 60 : Back for seconds
	//Achievement 61 : The charm
	public void Submit_PlayerFirstThreeFightAchievements(AchievementCallBack currAction)
	{
		// Acts only in tournament mode at tier 0. The fight index selects exactly one of the
		// three: 1 gives Achievement59, 2 gives Achievement60 and 3 gives Achievement61. Any other
		// index, or any later tier, unlocks nothing.
		int iCurrProgressedTier = Tournament.Instance.CurrentProgressedTier;
		int iCurrFightWon = Tournament.Instance.PlayerProgressionFightIndex;

		Debug.LogError("currTier : " + iCurrProgressedTier + " : currFightWin : " + iCurrFightWon);
		if(FightDetails.Instance.m_eGamemodePlayed == eGameModes.TOURNAMENT)
		{
			if(iCurrProgressedTier == 0)
			{
				if(iCurrFightWon == 1)
				{
					Debug.LogError("Achievement59 : Submit_FirstBlood");
					m_eCurrAchievment = eAchievement.Achievement59;
					GameCenter.UnlockAchievement(m_eCurrAchievment);
					UnlockLocalAchievement(m_eCurrAchievment,currAction);
				}
				if(iCurrFightWon == 2)
				{
					Debug.LogError("Achievement60 : Submit_BackForSeconds");
					m_eCurrAchievment = eAchievement.Achievement60;
					GameCenter.UnlockAchievement(m_eCurrAchievment);
					UnlockLocalAchievement(m_eCurrAchievment,currAction);
				}
				if(iCurrFightWon == 3)
				{
					Debug.LogError("Achievement61 : Submit_TheCharm");
					m_eCurrAchievment = eAchievement.Achievement61;
					GameCenter.UnlockAchievement(m_eCurrAchievment);
					UnlockLocalAchievement(m_eCurrAchievment,currAction);
				}
			}
		}
	}
	//Achievement 59 : First Blood
	public void Submit_FirstBlood(AchievementCallBack currAction)
	{
		// Unlocks Achievement59 directly, without the mode, tier or fight-index checks that
		// Submit_PlayerFirstThreeFightAchievements applies.
		Debug.LogError("Achievement59 : Submit_FirstBlood");
		m_eCurrAchievment = eAchievement.Achievement59;
		GameCenter.UnlockAchievement(m_eCurrAchievment);
		UnlockLocalAchievement(m_eCurrAchievment,currAction);
	}
	//Achievement 60 : Back for seconds
	public void Submit_BackForSeconds(AchievementCallBack currAction)
	{
		Debug.LogError("Achievement60 : Submit_BackForSeconds");
		m_eCurrAchievment = eAchievement.Achievement60;
		GameCenter.UnlockAchievement(m_eCurrAchievment);
		UnlockLocalAchievement(m_eCurrAchievment,currAction);
	}
	//Achievement 61 : The charm
	public void Submit_TheCharm(AchievementCallBack currAction)
	{
		Debug.LogError("Achievement61 : Submit_TheCharm");
		m_eCurrAchievment = eAchievement.Achievement61;
		GameCenter.UnlockAchievement(m_eCurrAchievment);
		UnlockLocalAchievement(m_eCurrAchievment,currAction);
	}

	//Achievement 62 : A Thirst for knowledge
	public void Submit_ThirstForKnowledge(AchievementCallBack currAction)
	{
		// Depends on a global flag that other code sets when a command button is clicked in the
		// pause menu; nothing here resets that flag.
		Debug.LogError("################# Globals.bIsCmdBtnClickedInPauseMenu : " + Globals.bIsCmdBtnClickedInPauseMenu);
		if(Globals.bIsCmdBtnClickedInPauseMenu)
		{
			Debug.LogError("Achievement62 : Submit_ThirstForKnowledge");
			m_eCurrAchievment = eAchievement.Achievement62;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	//Achievement 63 : On the 1 of the tiger
	public void Submit_iOfTheTiger(AchievementCallBack currAction)
	{
		Debug.LogError("Achievement63 : Submit_iOfTheTiger");

		m_eCurrAchievment = eAchievement.Achievement63;
		GameCenter.UnlockAchievement(m_eCurrAchievment);
		UnlockLocalAchievement(m_eCurrAchievment,currAction);
	}
	//Achievement 64 : A Perfect Ten
	public void Submit_APerfectTen(AchievementCallBack currAction)
	{
		// 600 seconds of the same timer used by SubmitPlayerTimeAchievements is 10 minutes of
		// play.
		float TotalPlayingTimeInSeconds = CustomRealTimer.getCustomRealTime();
		if(TotalPlayingTimeInSeconds>=600)
		{
			m_eCurrAchievment = eAchievement.Achievement64;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	//Achievement 65 : Special Treatment
	public void Submit_SpecialTreatment(AchievementCallBack currAction)
	{
		// Asks the fight analysis whether the user's side, not the opponent's, performed the move.
		bool bIsSP1Performed = FightAnalysisData.Instance.IsSPPerformed((int)eReplayUser.USER);

		if(bIsSP1Performed)
		{
			Debug.LogError("###################### SP1 Performed by the User Robot.");
			Debug.LogError("Achievement65 : Submit_SpecialTreatment");

			m_eCurrAchievment = eAchievement.Achievement65;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	//Achievement 66 : Bronze age
	public void Submit_BronzeAge(AchievementCallBack currAction)
	{
		Debug.LogError("Achievement66 : Submit_BronzeAge");
		m_eCurrAchievment = eAchievement.Achievement66;
		GameCenter.UnlockAchievement(m_eCurrAchievment);
		UnlockLocalAchievement(m_eCurrAchievment,currAction);
	}
	//Achievement 67 : Cool and Collected
	public void Submit_CoolAndCollected(AchievementCallBack currAction)
	{
		Debug.LogError("Achievement67 : Submit_CoolAndCollected");
		m_eCurrAchievment = eAchievement.Achievement67;
		GameCenter.UnlockAchievement(m_eCurrAchievment);
		UnlockLocalAchievement(m_eCurrAchievment,currAction);
	}
	//Achievement 68 : Any Questions
	public void Submit_AnyQuestions(AchievementCallBack currAction)
	{
		// All three must hold: the last fight was in ladder mode, the user's robot won, and the
		// ladder fight number is at least 5. The win comparison casts both enums to int, so it
		// relies on their numeric values matching.
		int iWinFightCountInLadder = FightAnalysisData.Instance.LadderFightNo;
		Debug.LogError("############## iWinFightCountInLadder : " + iWinFightCountInLadder);
		if(FightAnalysisData.Instance.FightModePlayed == eGameModes.LADDER && (int)FightAnalysisData.Instance.PlayerWon == (int)ePlayerType.USER_ROBOT &&
		   iWinFightCountInLadder >= 5)
		{
			Debug.LogError("Achievement68 : Submit_AnyQuestions");
			m_eCurrAchievment = eAchievement.Achievement68;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	//Achievement 69 : Veteran
	public void Submit_Veteran(AchievementCallBack currAction)
	{
		// Uses the lifetime win total; 4 or more unlocks Achievement69. CalculateAchProgress also
		// marks it in memory at the same threshold.
		int iTotalWinCount = StatsData.Instance.TotalNoOfFightsWon;
		Debug.LogError("############### iTotalWinCount : " + iTotalWinCount);
		if(iTotalWinCount >= 4)
		{
			Debug.LogError("Achievement69 : Submit_Veteran");
			m_eCurrAchievment = eAchievement.Achievement69;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	//Achievement 70 : Energetic
	public void Submit_Energetic(AchievementCallBack currAction)
	{
		Debug.LogError("Achievement70 : Submit_Energetic");
		m_eCurrAchievment = eAchievement.Achievement70;
		GameCenter.UnlockAchievement(m_eCurrAchievment);
		UnlockLocalAchievement(m_eCurrAchievment,currAction);
	}
	//Achievement 71 : Bronze medal
	public void Submit_BronzeMedal(AchievementCallBack currAction)
	{
		Debug.LogError("Achievement71 : Submit_BronzeMedal");
		m_eCurrAchievment = eAchievement.Achievement71;
		GameCenter.UnlockAchievement(m_eCurrAchievment);
		UnlockLocalAchievement(m_eCurrAchievment,currAction);
	}
	//Achievement 72 : Boost-strapped
	public void Submit_BoostStrapped(AchievementCallBack currAction)
	{
		Debug.LogError("################## IsBuffEquiped : " + Globals.bIsBoostUsed);
		if(Globals.bIsBoostUsed)
		{
			Debug.LogError("Achievement72 : Submit_BoostStrapped");
			m_eCurrAchievment = eAchievement.Achievement72;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	//Achievement 73 : Well built
	public void Submit_WellBuilt(AchievementCallBack currAction)
	{
		Debug.LogError("Achievement73 : Submit_WellBuilt");
		m_eCurrAchievment = eAchievement.Achievement73;
		GameCenter.UnlockAchievement(m_eCurrAchievment);
		UnlockLocalAchievement(m_eCurrAchievment,currAction);
	}
	//Achievement 74 : League of Champions
	public void Submit_LeagueofChampions(AchievementCallBack currAction)
	{
		Debug.LogError("Achievement74 : Submit_LeagueofChampions");
		m_eCurrAchievment = eAchievement.Achievement74;
		GameCenter.UnlockAchievement(m_eCurrAchievment);
		UnlockLocalAchievement(m_eCurrAchievment,currAction);
	}
	//Achievement 75 : The emperor
	public void Submit_TheEmperor(AchievementCallBack currAction)
	{
		Debug.LogError("Achievement75 : Submit_TheEmperor");
		if(Tournament.Instance.IsAllTournamentFightComplete)
		{
			m_eCurrAchievment = eAchievement.Achievement75;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	//Achievement 76 : Nothing can hold you down
	public void Submit_NothingCanHoldYouDown(AchievementCallBack currAction)
	{
		// Unlocks only when the progressed tier is exactly 4; the fight index is read only for the
		// log.
		Debug.LogError("Achievement76 : Submit_NothingCanHoldYouDown");
		int iCurrProgressedTier = Tournament.Instance.CurrentProgressedTier;
		int iCurrFightWon = Tournament.Instance.PlayerProgressionFightIndex;
		
		Debug.LogError("currTier : " + iCurrProgressedTier + " : currFightWin : " + iCurrFightWon);
		if(iCurrProgressedTier == 4)
		{
			m_eCurrAchievment = eAchievement.Achievement76;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	//Achievement 77 : Transform Master
	public void Submit_TransformMaster(AchievementCallBack currAction)
	{
		Debug.LogError("Achievement77 : Submit_TransformMaster");
		m_eCurrAchievment = eAchievement.Achievement77;
		GameCenter.UnlockAchievement(m_eCurrAchievment);
		UnlockLocalAchievement(m_eCurrAchievment,currAction);
	}
	//Achievement 78 : Solo Finisher
	public void Submit_SoloFinisher(AchievementCallBack currAction)
	{
		// Unlocks only while the global swap flag is false, meaning the player did not swap
		// robots.
		Debug.LogError("------------- Globals.bIsPlayerSwappedRobot : " + Globals.bIsPlayerSwappedRobot);
		if(!Globals.bIsPlayerSwappedRobot)
		{
			Debug.LogError("Achievement78 : Submit_SoloFinisher");
			m_eCurrAchievment = eAchievement.Achievement78;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	//Achievement 79 : First Step
	public void Submit_FirstStep(AchievementCallBack currAction)
	{
		Debug.LogError("Achievement79 : Submit_FirstStep");
		m_eCurrAchievment = eAchievement.Achievement79;
		GameCenter.UnlockAchievement(m_eCurrAchievment);
		UnlockLocalAchievement(m_eCurrAchievment,currAction);
	}



	//Achievement 80
	public void Submit_BuildRosterOfSixRobotsAchievement(AchievementCallBack currAction)
	{
		// Counts the robots currently in the roster list. Six or more unlocks Achievement80, and
		// the nine-robot check below uses the same list.
		if(TagProgressionController.Instance.m_lstRosterRobots.Count >= 6)
		{
			Debug.LogError("Achievement80");
			m_eCurrAchievment = eAchievement.Achievement80;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
	}
	//Achievement 81
	public void Submit_BuildRosterOfNineRobotsAchievement(AchievementCallBack currAction)
	{
		if(TagProgressionController.Instance.m_lstRosterRobots.Count >= 9)
		{
			Debug.LogError("Achievement81");
			m_eCurrAchievment = eAchievement.Achievement81;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	//Achievement 82
	public void Submit_BronzeDragoAnyPartCollectedThroughtReward(AchievementCallBack currAction)
	{
		// Each of the five part methods below reads its own global ownership flag and unlocks one
		// achievement, Achievement82 to Achievement86.
		if(Globals.bIsBronzeDragoPartOwned)
		{
			Debug.LogError("Achievement82 : Submit_BronzeDragoAnyPartCollectedThroughtReward");
			m_eCurrAchievment = eAchievement.Achievement82;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	//Achievement 83
	public void Submit_SilverDragoAnyPartCollectedThroughtReward(AchievementCallBack currAction)
	{
		if(Globals.bIsSilverDragoPartOwned)
		{
			Debug.LogError("Achievement83 : Submit_SilverDragoAnyPartCollectedThroughtReward");
			m_eCurrAchievment = eAchievement.Achievement83;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	//Achievement 84
	public void Submit_GoldDragoAnyPartCollectedThroughtReward(AchievementCallBack currAction)
	{
		if(Globals.bIsGoldDragoPartOwned)
		{
			Debug.LogError("Achievement84 : Submit_GoldDragoAnyPartCollectedThroughtReward");
			m_eCurrAchievment = eAchievement.Achievement84;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	//Achievement 85
	public void Submit_PlatinumDragoAnyPartCollectedThroughtReward(AchievementCallBack currAction)
	{
		if(Globals.bIsPlatinumDragoPartOwned)
		{
			Debug.LogError("Achievement85 : Submit_PlatinumDragoAnyPartCollectedThroughtReward");
			m_eCurrAchievment = eAchievement.Achievement85;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	//Achievement 86
	public void Submit_ElementalDragoAnyPartCollectedThroughtReward(AchievementCallBack currAction)
	{
		if(Globals.bIsElementalDragoPartOwned)
		{
			Debug.LogError("Achievement86 : Submit_ElementalDragoAnyPartCollectedThroughtReward");
			m_eCurrAchievment = eAchievement.Achievement86;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	//Achievement 87, 88, 89, 90
	public void Submit_WinFightProgressiveAchievement(AchievementCallBack currAction)
	{
		// Every call first adds one to the saved TagFightWon counter, so the caller must call it
		// once for each tag fight won. Because the counter rises by one each time and the matches
		// are exact, each of 20, 40, 60 and 100 is hit only once. Counts past 100 unlock nothing
		// further.
		Debug.LogError("Achievement : Submit_WinFightProgressiveAchievement");
		CustomPlayerPref.SetInt("TagFightWon", CustomPlayerPref.GetInt("TagFightWon") + 1,true);
		int iWinCount;
		iWinCount = CustomPlayerPref.GetInt("TagFightWon");
		Debug.LogError("fightWon Count : " + iWinCount);
		if(iWinCount == 20)
		{
			Debug.LogError("Achievement87");
			m_eCurrAchievment = eAchievement.Achievement87;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		else if(iWinCount == 40)
		{
			Debug.LogError("Achievement88");
			m_eCurrAchievment = eAchievement.Achievement88;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		else if(iWinCount == 60)
		{
			Debug.LogError("Achievement89");
			m_eCurrAchievment = eAchievement.Achievement89;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		else if(iWinCount == 100)
		{
			Debug.LogError("Achievement90");
			m_eCurrAchievment = eAchievement.Achievement90;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
	}
	
	
	
	

	public void SubmitNoOfFightWonInMP(AchievementCallBack currAction)
	{
	}
	
	/// <summary>
	/// Independent thresholds of 1, 20, 50 and 100 shares from the result screen; 60 shares unlocks
	/// Achievement46, 47 and 48 in one call.
	/// </summary>
	public void SubmitNoOfFBClickOnResultScreen(AchievementCallBack currAction)
	{
		int iFBClickOnResultScreen = StatsData.Instance.TotalNoOfFbShareResultScreen;
		
		if(iFBClickOnResultScreen>=1)
		{
			if(Debug.isDebugBuild)
				Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ACHIMENT 46 FB SHARE 1 complited");
			
			m_eCurrAchievment = eAchievement.Achievement46;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
		if(iFBClickOnResultScreen>=20)
		{
			if(Debug.isDebugBuild)
				Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ACHIMENT 47 FB SHARE 20 complited");

			m_eCurrAchievment = eAchievement.Achievement47;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
		if(iFBClickOnResultScreen>=50)
		{
			if(Debug.isDebugBuild)
				Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ACHIMENT 48 FB SHARE 50 complited");
			
			m_eCurrAchievment = eAchievement.Achievement48;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
		if(iFBClickOnResultScreen>=100)
		{
			if(Debug.isDebugBuild)
				Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ACHIMENT 49 FB SHARE 100 complited");

			m_eCurrAchievment = eAchievement.Achievement49;
			GameCenter.UnlockAchievement(m_eCurrAchievment);
			UnlockLocalAchievement(m_eCurrAchievment,currAction);
		}
		
	}
	
	public void SubmitNoOfFBClickOnSnapShot(AchievementCallBack currAction)
	{
	}
	
	public void SubmitNoOfFBClickOnEnergyCore(AchievementCallBack currAction)
	{
	}

	
	
	/// <summary>
	/// Copies live statistics into current_progress only for entries still locked, so an achieved
	/// entry keeps the last value it was given. The tutorial and Veteran sections below can also
	/// set isAchieved and reward_collected directly. Those writes change only the in-memory
	/// entries: none goes through UnlockLocalAchievement, so no callback, save or GameCenter report
	/// happens here.
	/// </summary>
	public void CalculateAchProgress()
	{
		if(!isAchieved(eAchievement.Achievement0))
		{
			m_dAchievementData[eAchievement.Achievement0].current_progress = Tournament.Instance.CurrentProgressedTier;
		}
		
		int iFightsWonCount = StatsData.Instance.TotalNoOfFightsWon;
		if(!isAchieved(eAchievement.Achievement1))
		{
			m_dAchievementData[eAchievement.Achievement1].current_progress = iFightsWonCount;
		}
		
		if(!isAchieved(eAchievement.Achievement2))
		{
			m_dAchievementData[eAchievement.Achievement2].current_progress = iFightsWonCount;
		}
		
		if(!isAchieved(eAchievement.Achievement3))
		{
			m_dAchievementData[eAchievement.Achievement3].current_progress = iFightsWonCount;
		}
		if(!isAchieved(eAchievement.Achievement4))
		{
			m_dAchievementData[eAchievement.Achievement4].current_progress = iFightsWonCount;
		}
		
		if(!isAchieved(eAchievement.Achievement5))
		{
			// Ladder progress is read from a saved key formed from the tier's enum name, such as
			// "CurrentLadderNo" followed by UW1.
			int currentFightWonCountInLedder = CustomPlayerPref.GetInt("CurrentLadderNo"+eTier.UW1.ToString());
			m_dAchievementData[eAchievement.Achievement5].current_progress = currentFightWonCountInLedder;
		}
		
		if(!isAchieved(eAchievement.Achievement6))
		{
			int currentFightWonCountInLedder = CustomPlayerPref.GetInt("CurrentLadderNo"+eTier.UW2.ToString());
			m_dAchievementData[eAchievement.Achievement6].current_progress = currentFightWonCountInLedder;
		}
		
		if(!isAchieved(eAchievement.Achievement7))
		{
			int currentFightWonCountInLedder = CustomPlayerPref.GetInt("CurrentLadderNo"+eTier.WRB1.ToString());
			m_dAchievementData[eAchievement.Achievement7].current_progress = currentFightWonCountInLedder;
		}
		
		if(!isAchieved(eAchievement.Achievement8))
		{
			int currentFightWonCountInLedder = CustomPlayerPref.GetInt("CurrentLadderNo"+eTier.WRB2.ToString());
			m_dAchievementData[eAchievement.Achievement8].current_progress = currentFightWonCountInLedder;
		}
		if(!isAchieved(eAchievement.Achievement9))
		{
			// Progress for Achievement9 comes from the currently selected robot only, so it
			// changes when the player selects a different robot.
			int iMaxUpgradeCount = SecureData.UserData.Instance.SelectedRobot.GetUpgradeCount();
			m_dAchievementData[eAchievement.Achievement9].current_progress = iMaxUpgradeCount;
		}
		
		int iFightsWonCountTotal = StatsData.Instance.TotalNoOfFightsWonWithBuff;
		if(!isAchieved(eAchievement.Achievement22))
		{
			m_dAchievementData[eAchievement.Achievement22].current_progress = iFightsWonCountTotal;
		}
		
		if(!isAchieved(eAchievement.Achievement23))
		{
			m_dAchievementData[eAchievement.Achievement23].current_progress = iFightsWonCountTotal;
		}
		
		int iCashSpent = SecureData.UserData.Instance.Balance.CashSpent;
		if(!isAchieved(eAchievement.Achievement24))
		{
			m_dAchievementData[eAchievement.Achievement24].current_progress = iCashSpent;
		}
		
		if(!isAchieved(eAchievement.Achievement25))
		{
			m_dAchievementData[eAchievement.Achievement25].current_progress = iCashSpent;
		}
		
		int iTotalCoinsEarned = StatsData.Instance.TotalGrindCurrencyEarnedCoin;
		if(!isAchieved(eAchievement.Achievement26))
		{
			m_dAchievementData[eAchievement.Achievement26].current_progress = iTotalCoinsEarned;
		}
		
		if(!isAchieved(eAchievement.Achievement27))
		{
			m_dAchievementData[eAchievement.Achievement27].current_progress = iTotalCoinsEarned;
		}
		
		int iMoveStreak = StatsData.Instance.TotalNoOfSuccessiveFightsWon;
		if(!isAchieved(eAchievement.Achievement28))
		{
			m_dAchievementData[eAchievement.Achievement28].current_progress = iMoveStreak;
		}
		if(!isAchieved(eAchievement.Achievement29))
		{
			m_dAchievementData[eAchievement.Achievement29].current_progress = iMoveStreak;
		}
		if(!isAchieved(eAchievement.Achievement30))
		{
			m_dAchievementData[eAchievement.Achievement30].current_progress = iMoveStreak;
		}
		if(!isAchieved(eAchievement.Achievement31))
		{
			m_dAchievementData[eAchievement.Achievement31].current_progress = iMoveStreak;
		}
		
		int iUserLevel = SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel;
		if(!isAchieved(eAchievement.Achievement33))
		{
			m_dAchievementData[eAchievement.Achievement33].current_progress = iUserLevel;
		}
		
		if(!isAchieved(eAchievement.Achievement34))
		{
			m_dAchievementData[eAchievement.Achievement34].current_progress = iUserLevel;
		}
		
		if(!isAchieved(eAchievement.Achievement35))
		{
			m_dAchievementData[eAchievement.Achievement35].current_progress = iUserLevel;
		}
		
		float TotalPlayingTimeInSeconds = CustomRealTimer.getCustomRealTime();
		// The seconds are turned into a TimeSpan, and only its Hours component feeds the play-time
		// progress. Under one hour of play, this gives 0.
		System.TimeSpan span = System.TimeSpan.FromSeconds(TotalPlayingTimeInSeconds);
		int iPlayingHour = 0;
		
		if(span.Hours > 0)
			iPlayingHour = span.Hours;
		
		if(!isAchieved(eAchievement.Achievement38))
		{
			m_dAchievementData[eAchievement.Achievement38].current_progress = iPlayingHour;
		}
		
		if(!isAchieved(eAchievement.Achievement39))
		{
			m_dAchievementData[eAchievement.Achievement39].current_progress = iPlayingHour;
		}
		
		if(!isAchieved(eAchievement.Achievement40))
		{
			m_dAchievementData[eAchievement.Achievement40].current_progress = iPlayingHour;
		}
		
		if(!isAchieved(eAchievement.Achievement41))
		{
			m_dAchievementData[eAchievement.Achievement41].current_progress = iPlayingHour;
		}
		
		int iMPFightsWonCount = StatsData.Instance.TotalNoOfFightsWonInMP;
		
		int iFBClickOnResultScreen = StatsData.Instance.TotalNoOfFbShareResultScreen;
		
		if(!isAchieved(eAchievement.Achievement46))
		{
			m_dAchievementData[eAchievement.Achievement46].current_progress = iFBClickOnResultScreen;
		}
		
		if(!isAchieved(eAchievement.Achievement47))
		{
			m_dAchievementData[eAchievement.Achievement47].current_progress = iFBClickOnResultScreen;
		}
		
		if(!isAchieved(eAchievement.Achievement48))
		{
			m_dAchievementData[eAchievement.Achievement48].current_progress = iFBClickOnResultScreen;
		}
		
		if(!isAchieved(eAchievement.Achievement49))
		{
			m_dAchievementData[eAchievement.Achievement49].current_progress = iFBClickOnResultScreen;
		}

		//Tutorial Achievements
		int iCurrProgressedTier = Tournament.Instance.CurrentProgressedTier;
		// Tier 0 with fight index 0 to 3 keeps the three tutorial entries live; anything later
		// marks them all done.
		int iCurrFightWon = Tournament.Instance.PlayerProgressionFightIndex;				
		Debug.LogError("######################### currTier : " + iCurrProgressedTier + " currFightWin : " + iCurrFightWon);

		//Achievement 59 : First Blood
		//Achievement 60 : Back for seconds
		//Achievement 61 : The charm
		if(iCurrProgressedTier > 0 || iCurrFightWon > 3)
		{
			// Sets the collected flag as well, so these three never show up in
			// NoOfUncollectedReward once the player is past the tutorial.
			m_dAchievementData[eAchievement.Achievement59].isAchieved = true;
			m_dAchievementData[eAchievement.Achievement59].reward_collected = true;
			
			m_dAchievementData[eAchievement.Achievement60].isAchieved = true;
			m_dAchievementData[eAchievement.Achievement60].reward_collected = true;
			
			m_dAchievementData[eAchievement.Achievement61].isAchieved = true;
			m_dAchievementData[eAchievement.Achievement61].reward_collected = true;
		}
		else
		{
			// Progress is written before the flags below, so a newly completed entry keeps the
			// current fight index as its final progress. For example, at index 2 all three locked
			// entries get progress 2, then Achievement60 and Achievement59 are marked achieved and
			// Achievement61 stays locked.
			if(!isAchieved(eAchievement.Achievement59))
			{
				Debug.LogError("######################### currFightWin : " + iCurrFightWon + " : " + isAchieved(eAchievement.Achievement59));
				m_dAchievementData[eAchievement.Achievement59].current_progress = iCurrFightWon;
			}
			if(!isAchieved(eAchievement.Achievement60))
			{
				Debug.LogError("######################### currFightWin : " + iCurrFightWon + " : " + isAchieved(eAchievement.Achievement60));
				m_dAchievementData[eAchievement.Achievement60].current_progress = iCurrFightWon;
			}
			if(!isAchieved(eAchievement.Achievement61))
			{
				Debug.LogError("######################### currFightWin : " + iCurrFightWon + " : " + isAchieved(eAchievement.Achievement61));
				m_dAchievementData[eAchievement.Achievement61].current_progress = iCurrFightWon;
			}

			// Each fight index marks its own entry and every lower one, because the cases cascade
			// downward: 3 covers 61, 60 and 59, 2 covers 60 and 59, and 1 covers 59 only.
			if(iCurrFightWon == 3)
			{
				if(!isAchieved(eAchievement.Achievement61))
				{
					m_dAchievementData[eAchievement.Achievement61].isAchieved = true;
					m_dAchievementData[eAchievement.Achievement61].reward_collected = true;
				}
				if(!isAchieved(eAchievement.Achievement60))
				{
					m_dAchievementData[eAchievement.Achievement60].isAchieved = true;
					m_dAchievementData[eAchievement.Achievement60].reward_collected = true;
				}
				if(!isAchieved(eAchievement.Achievement59))
				{
					m_dAchievementData[eAchievement.Achievement59].isAchieved = true;
					m_dAchievementData[eAchievement.Achievement59].reward_collected = true;
				}
			}
			else if(iCurrFightWon == 2)
			{
				if(!isAchieved(eAchievement.Achievement60))
				{
					m_dAchievementData[eAchievement.Achievement60].isAchieved = true;
					m_dAchievementData[eAchievement.Achievement60].reward_collected = true;
				}
				if(!isAchieved(eAchievement.Achievement59))
				{
					m_dAchievementData[eAchievement.Achievement59].isAchieved = true;
					m_dAchievementData[eAchievement.Achievement59].reward_collected = true;
				}
			}
			else if(iCurrFightWon == 1 )
			{
				if(!isAchieved(eAchievement.Achievement59))
				{
					m_dAchievementData[eAchievement.Achievement59].isAchieved = true;
					m_dAchievementData[eAchievement.Achievement59].reward_collected = true;
				}
			}
		}

		//Achievement 69 : Veteran
		int iTotalWinCount = StatsData.Instance.TotalNoOfFightsWon;
		// Uses the same threshold of 4 as Submit_Veteran, but also sets reward_collected and skips
		// the callback.
		Debug.LogError("######################### iTotalWinCount : " + iTotalWinCount);
		if(iTotalWinCount >= 4)
		{
			if(!isAchieved(eAchievement.Achievement69))
			{
				m_dAchievementData[eAchievement.Achievement69].isAchieved = true;
				m_dAchievementData[eAchievement.Achievement69].reward_collected = true;
			}
		}
		
		//Achievement 80, 81
		int iBuildRosterOfRobotsCount = TagProgressionController.Instance.m_lstRosterRobots.Count;
		// Both roster entries share one count, so with 7 robots Achievement80 shows 7 of its
		// maximum and Achievement81 also shows 7.
		if(!isAchieved(eAchievement.Achievement80))
		{
			m_dAchievementData[eAchievement.Achievement80].current_progress = iBuildRosterOfRobotsCount;
		}
		if(!isAchieved(eAchievement.Achievement81))
		{
			m_dAchievementData[eAchievement.Achievement81].current_progress = iBuildRosterOfRobotsCount;
		}
		//Achievement 87, 88, 89, 90
		int iTAGFightWonCount = CustomPlayerPref.GetInt("TagFightWon");
		Debug.LogError("TAG Fight Won Count : " + iTAGFightWonCount);
		if(!isAchieved(eAchievement.Achievement87))
		{
			m_dAchievementData[eAchievement.Achievement87].current_progress = iTAGFightWonCount;
		}
		if(!isAchieved(eAchievement.Achievement88))
		{
			m_dAchievementData[eAchievement.Achievement88].current_progress = iTAGFightWonCount;
		}
		if(!isAchieved(eAchievement.Achievement89))
		{
			m_dAchievementData[eAchievement.Achievement89].current_progress = iTAGFightWonCount;
		}
		if(!isAchieved(eAchievement.Achievement90))
		{
			m_dAchievementData[eAchievement.Achievement90].current_progress = iTAGFightWonCount;
		}


	}

	/// <summary>
	/// Per-achievement record: max_progress, reward and reward_type come from the data file, the
	/// two flags come from saved prefs, and current_progress is filled in only by
	/// CalculateAchProgress.
	/// </summary>
	public class AchivementData
	{
		/// <summary>
		/// True once the achievement is unlocked; UnlockLocalAchievement saves it and
		/// CalculateAchProgress may also set it.
		/// </summary>
		public bool isAchieved;
		/// <summary>
		/// Stays 0 until CalculateAchProgress runs, and freezes once the entry is achieved.
		/// </summary>
		public int current_progress;
		public int max_progress;
		/// <summary>
		/// Stored as an ObscuredInt from the anti-cheat library, so the plain value does not sit
		/// directly in memory; it converts to and from int implicitly.
		/// </summary>
		public ObscuredInt reward;
		public string reward_type;

		/// <summary>
		/// Loaded from prefs in Init. This file sets it only in CalculateAchProgress's tutorial and
		/// Veteran shortcuts, never in UnlockLocalAchievement.
		/// </summary>
		public bool reward_collected;
		
	}
	
}
