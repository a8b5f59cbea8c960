/*
 * Builds and sends analytics events describing the fight that just ended. SendRGA gathers the
 * fight name, both robots' names, buffs and ranks, and splits the action string into result and
 * phase. It joins them with semicolons and passes the string to the analytics manager. The helpers
 * read shared state from FightAnalysisData, SecureData.UserData and Globals, so a fight must have
 * been played and both robots set.
 */
using System;
using UnityEngine;

public class WINSCREEN_RGA {
    public const string SILVER="1";
    public const string GOLD="3";
    public const string SEPARATOR=";";
    public const string CH_WINSCREEN_REMATCH="Ch_Fight_Rematch_Popup";
    public const string TA_WINSCREEN_REMATCH="TA_Fight_Rematch_Popup";
    public const string FS_WINSCREEN_REMATCH="FS_Fight_Rematch_Popup";
    public const string CHALL_WINSCREEN_REMATCH="CHALLENGES_Fight_Rematch_Popup";
	public static void SendRGA(string aEventName, string aAction)
	{
		// Nothing is gathered or sent when the global analytics flag is off.
		if(!Globals.gRGAEnable)return;
		
		string eventName=aEventName;
		
		string fightName=GetFightName();
		string playerRobotName = GetPlayerRobotNameForRGA();
		string oppoRobotName = GetOppoRobotName();
		string playerBuff = PlayerBuff();
		string opponentBuff = OpponentBuff();
		string playerLevel=	Globals.playerRobot.MyAPS.Rank.ToString();
		string opponentLevel =	Globals.opponentRobot.MyAPS.Rank.ToString();
		
		// Only elements 0 and 1 of the split are read, so aAction needs at least one ':'; "A:B"
		// gives result "A" and phase "B".
		string[] sbflineType=Globals.Split(aAction, ':', false);
		string win_loose_draw = sbflineType[0] ;
		string overTime_battlePhase =  sbflineType[1] ;
		
		string CurrentLeagueName = string.Empty;
		string CurrentSeason = string.Empty;
		string CurrentSubSeason = string.Empty;
		string opponentType =  string.Empty;
		string effertData = string.Empty;
		
		// Field order is fixed and every value, including the last, is followed by ';', so the
		// receiver can split by position; the remaining three values go as separate arguments.
		string values=fightName+";"+playerRobotName+";"+oppoRobotName+";"+playerBuff+";"+opponentBuff+";"+playerLevel+";"+opponentLevel+";"+win_loose_draw+";"+overTime_battlePhase+";"+CurrentLeagueName+";"+CurrentSeason+";";
		RalletecMobileAnalyticsManager.getInstance().SendEvent(eventName,values,CurrentSubSeason,opponentType,effertData);
	}
	
	/// <summary>
	/// Gives "NoBuff" with no player buff; otherwise the buff name plus "_C" if the user's current
	/// tappable buff is INVALID, or plus "_NC" if one is still set.
	/// </summary>
	public static string PlayerBuffStatus()
	{
		if(FightAnalysisData.Instance.PlayerBuff!=eTappableBuff.INVALID && SecureData.UserData.Instance.CurrentTappableBuff == eTappableBuff.INVALID)
			return FightAnalysisData.Instance.PlayerBuff+"_C";
		else if(FightAnalysisData.Instance.PlayerBuff==eTappableBuff.INVALID)
			return "NoBuff";
		else
			return FightAnalysisData.Instance.PlayerBuff+"_NC";
		
	}
	
		public static string PlayerBuff()
	{
		if(FightAnalysisData.Instance.PlayerBuff!=eTappableBuff.INVALID)
			return FightAnalysisData.Instance.PlayerBuff.ToString();
		else
			return "NoBuff";
	}
	
	public static string OpponentBuff()
	{
		if(FightAnalysisData.Instance.OpponentBuff != eTappableBuff.INVALID)
			return FightAnalysisData.Instance.OpponentBuff.ToString();
		else
			return "NoBuff";
	}
	
	/// <summary>
	/// Custom robots are reported by slot, so slot 2 gives "Custom_2"; stock robots are reported by
	/// lower-cased name.
	/// </summary>
	public static string GetPlayerRobotNameForRGA()
	{
		if(SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
		{
			return "Custom_" + SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotSlot;
		}
		else
		{
			return SecureData.UserData.Instance.SelectedRobot.RobotName.ToLower();
		}
	}
	
	public static string GetOppoRobotName()
	{
		return Globals.opponentRobot.RobotName.ToLower();
	}
	
	/// <summary>
	/// Returns an empty string for any mode not listed below; FightTier is zero-based, so tier 0 is
	/// written "R1".
	/// </summary>
	public static string GetFightName()
	{
		string fightName=string.Empty;
		
		switch(FightAnalysisData.Instance.FightModePlayed)
		{
			case eGameModes.FREESPARRING:
			string sparringDifficulty=string.Empty;
			// With tier 0 and HARD, the name is "R1_Pro"; a difficulty outside these four cases
			// leaves the suffix empty, giving "R1_".
			switch (CareerScreen.eSelDifficulty) 
			{
				case eFreeSparringDifficulty.PRACTICE: sparringDifficulty = "Practice"; break;
				case eFreeSparringDifficulty.EASY: sparringDifficulty = "Rookie" ; break;
				case eFreeSparringDifficulty.MEDIUM: sparringDifficulty = "Amateur" ; break;
				case eFreeSparringDifficulty.HARD: sparringDifficulty = "Pro" ; break;
			}
			
			string tier="R"+(FightAnalysisData.Instance.FightTier + 1).ToString();
			fightName=tier+"_"+sparringDifficulty;
			
			break;
			
			case eGameModes.LADDER:
			string tierString="R"+(FightAnalysisData.Instance.FightTier + 1).ToString();
			string ladderNo=string.Empty;
			// When PlayerWon differs from its enum default, the stored ladder number is reported
			// plus one: stored 2 under "CurrentLadderNoR1" gives "R1_Fight_3", otherwise
			// "R1_Fight_2".
			if(FightAnalysisData.Instance.PlayerWon!=default(ePlayerType))
				ladderNo=(CustomPlayerPref.GetInt("CurrentLadderNo" + tierString)+1).ToString();
			else
				ladderNo=CustomPlayerPref.GetInt("CurrentLadderNo" + tierString).ToString();
			
			fightName=tierString+"_Fight_"+ladderNo;
			break;
			
			case eGameModes.TOURNAMENT:
			string fightNo=FightAnalysisData.Instance.TournamentFightNo.ToString();
			string tournamentTypeType="R"+(FightAnalysisData.Instance.FightTier + 1).ToString();
			fightName=tournamentTypeType+"_Fight_"+fightNo;
			break;
			
			case eGameModes.CHALLENGE:
			// Finds the selected category and challenge from ChStaticData's selection, then joins
			// the challenge key with m_CHFtSelected.
			ChCategory selectedChCategory = ChallengesInfo.Instance.GetChCategories()[ ChStaticData.m_CHCatSelected ] ;
			ChChallenge selectedChallenge = selectedChCategory.GetChallenge( ChStaticData.m_CHSelectedChKey );
			fightName=selectedChallenge.m_Key+"_"+ChStaticData.m_CHFtSelected;
			break;
		}
		
		return fightName;
	}
}
