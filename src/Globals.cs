/*
 * Holds the game's shared static state and helpers: feature switches, symbol glyphs, prices that
 * virtualItems can override, and flags persisted through CustomPlayerPref. The helpers cover
 * case-insensitive string parsing and a back stack of ScreenBackInfo entries. They build custom
 * robots from a text file whose rules ImplementPartsRandomRule and ImplementAnimsRandomRule
 * resolve in place, apply remote and local push rewards, and produce reward texts and asset paths.
 * They also format analytics events, upload and download progression and rebuild state after a
 * sync, and time ads from stored tick values. Nested classes hold the last-screen and tutorial
 * data.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using ZalreLia.PricingTool;

public partial class Globals
{
	public const short COMBO_TIME              = 3;

	public const float 			gBASE_FACTOR					= 0.2f;
	public const int			gBASE_XP						= 1000;

	public const int			TOTAL_TIERS						= 5;
	public const int			MAXL_UPGRADE_COUNT				= 210;

	public static eRobotRegions gRobotRegion;

	/// <summary>
	/// Remote item catalog, null until assigned elsewhere; the price and quantity getters below
	/// keep their built-in defaults while it is null or lacks the requested item.
	/// </summary>
	public static ItemCollection virtualItems;

	/// <summary>
	/// Most of these ints back the same-named pref properties further down, and those getters
	/// overwrite them from CustomPlayerPref on every read, so a field only mirrors the last value
	/// read or written.
	/// </summary>
	public static int			m_iFacebookRewardGiven;
	public static int			m_iShowOfferInApp;
	public static int			m_iShowFreeEnergyBubbleTip;
	public static int			m_iFreeBatteryRechargeGiven;
	public static int			m_iFacebookLikeCoinGiven;
	public static int			m_iTweeterLikeCoinGiven;
	public static int			m_iYoutubeLikeCoinGiven;
	public static int			m_iFreeRobotTipBubbleShown;
	public static int			m_iDailyBattleRewardScreenShown;
	public static int			m_iShowInstantDeliveryBubbleTip;
	public static int			m_iLoadingTipsCnt;
	public static int			m_GooglePlayServiceInitialised;
	public static int			m_IsChristmasCalenderExpired;
	public static int			m_KeyTipBubbleShown;
	public static string		gGameId;
	public static int			m_bIsInventoryButtonBadgeShow;
	/// <summary>
	/// Raw JSON text that ProcessRewardData deserializes; it must hold a REWARD object for a reward
	/// to apply.
	/// </summary>
	public static string		rewardDataPayload;
	/// <summary>
	/// Text split on '|' by ProcessLocalPushRewardData; an empty or null value makes that method
	/// return false at once.
	/// </summary>
	public static string		localPushPayload;

	public static bool bHalloweenFestivalFlag = false;
	public static bool bIsChristmaxFestivalFlag = false;

	public static bool isTagMode								= false;

	public static bool bIsLocalPushNotifiRewardActive = false;

	public static bool bIsForceGameUpdateEnable = false;

	public static bool			bHandleBlockCondition	= true;
	public static bool 			bIsAssetBundlesDownloaded	= false;
	public static bool bIsSwipeEnable = false;
	public static CharacterState currSpecialMoveState = CharacterState.None;
	//No. of times player pressed special move
	public static int 			m_swipeCount				= 0;

	// QUALITY SETTINGS
	public static int			m_iQualityLevel					= 1;
	public static bool			m_bPlayAnimation				= false;

	public static string 		BYORCubemapName					= "byor_arena";

	public static bool 			IsIPhoneX						= false;
	public static float 		fIPhoneXOffsetX					= (1.65f);
	public static float 		fIPhoneXOffsetY					= (1f);
	public static float 		fIPhoneXScaleFactor				= (0.915f);

	/// <summary>
	/// Slot count TOTAL_BYOR_SLOTS reports while no slot count has been stored yet.
	/// </summary>
	public static int			FREE_BYOR_SLOTS					= 4;

	//SECURITY_MONITIZATION
	public static int 			AdMonitization_Gold				= 2;
	public static int 			AdMonitization_Silver			= 1500;

	public static bool			IsBillingAvailable				= true;
	public static bool			bIsCustomPopUpActive			= false;
	public static bool			bIsLocalNotiPopUpActive			= false;
	public static bool			bIsTimeBasedChallengedPopUpActive = false;

	// American and European flags
	public static Color			col_firstStrip					= new Color(0.039f, 0.29f, 0.58f, 0.39f);
	public static Color			col_secondStrip					= new Color(0.000f, 0.18f, 0.34f, 0.39f);

	//Async
	private static eMarketTier	m_eUserMarketTier				= eMarketTier.ROW;
	private static string		m_sDeviceCountry				= string.Empty;
	private static eUserType	m_eUserType						= eUserType.NPU;	//Non Paying User

	public static string[]		arrMovieRobots					= new string[] { "Ambush", "Atom", "Metro", "Midas", "Noisyboy", "Sixshooter", "Twincities", "Zeus" };
	private static bool			m_bTutorialModeActive			= false;
	public static string		AssetBundleDMText1				= string.Empty;
	public static string		AssetBundleDMText2				= string.Empty;
	public static string		localTimeBasedChallengePayload	= string.Empty;
	public static bool			SHOW_CAREER_REWARDS				= true;
	public static int			SP_2_UPGRADE_COUNT				= 42;
	public static int			SP_3_UPGRADE_COUNT				= 84;
	public static int			FULL_UPGRADE_BRONZE_DISCOUNT	= 10;
	public static int			FULL_UPGRADE_SILVER_DISCOUNT	= 10;
	public static int			FULL_UPGRADE_GOLD_DISCOUNT		= 10;
	public static int			FULL_UPGRADE_PLATINUM_DISCOUNT	= 10;

	/// <summary>
	/// The buff, upgrade and equalize rank windows share their edge values 3 and 9, so a rank
	/// exactly at an edge falls inside two windows when checked inclusively.
	/// </summary>
	public static int			BUFF_POPUP_MIN_RANK						= -9;
	public static int			BUFF_POPUP_MAX_RANK						=  3;
	public static int			UPGRADE_POPUP_MIN_RANK						=  3;
	public static int			UPGRADE_POPUP_MAX_RANK						=  9;
	public static int			EQUALIZE_POPUP_MIN_RANK					=  9;
	public static int			TIME_ZONE_CAT_END_TIME_IN_HOURS			=  2;
	public static int			FULL_PARTS_PURCHASE_COIN_COST	= 60000;

	/// <summary>
	/// Single-character glyph strings; GetElementSymbol, GetLeagueSymbol and GetSymbol return these
	/// fields, so changing a character here changes every label built from them.
	/// </summary>
	public static string RANK_SYMBOL						= '*'.ToString();
	public static string SILVER_SYMBOL					= '£'.ToString();
	public static string GOLD_SYMBOL						= '$'.ToString();
	public static string BR_SYMBOL						= '¤'.ToString();
	public static string SL_SYMBOL						= '¥'.ToString();
	public static string GL_SYMBOL						= '§'.ToString();
	public static string PL_SYMBOL						= '¶'.ToString();
	public static string EL_FIRE_SYMBOL					= 'º'.ToString();
	public static string EL_ICE_SYMBOL					= '¼'.ToString();
	public static string EL_ELECTRIC_SYMBOL				= '½'.ToString();
	public static string EL_DARKMATTER_SYMBOL			= '¾'.ToString();
	public static string SHARDS_SYMBOL					= '¹'.ToString();
	public static string STEEL_SYMBOL					= '·'.ToString();

	// Colors
	public static Color equipedContColor = new Color(0.61f, 0.9f, 0.51f, 0.85f);
	public static Color tagEquipedColor = new Color(0.21f, 0.42f, 0.14f, 0.65f);
	public static Color tagDiscColor = new Color(0.81f, 0.11f, 0f, 0.65f);
	public static Color tagHotSellColor = new Color(1f, 0.24f, 0.01f, 0.65f);
	public static Color tagNewSellColor = new Color(1f, 0.37f, 0f, 0.65f);

	//USER
	public static string			gUSER_NAME_DEFAULT						= "Player1";
	public static int				gUSER_COIN								= 0;
	public static int				gUSER_CASH								= 0;
	public static int				gUSER_ELEMENTAL_FIRE					= 0;
	public static int				gUSER_ELEMENTAL_DARKMATTER				= 0;
	public static int				gUSER_ELEMENTAL_ELECTRIC				= 0;
	public static int				gUSER_ELEMENTAL_ICE						= 0;
	public static int				gUSER_STEEL								= 0;

	//Misc
	public static bool				bShowPendingAnimation					= false;
	public static int				gDealerRobotindex						= 0;
	public static int				MAX_PLAYERS_IN_EACH_TEAM				= 3;
	public static int				gMAX_LADDERFIGHT						= 16;
	public static int				gMAX_SurprisematchFIGHT					= 1;
	public static eInAppScreen		gInAppScreen							= eInAppScreen.coin_selector;
	public static eButtonConfig		gButtoConfigSelected					= eButtonConfig.CONFIG_1;
	public static bool				gShowVersusScreen						= false;

	public static bool				gIsGameBalancingBuild					= false;
	public static bool				gIsLDBuild								= false;
	public static bool				gIsLDAssetBundles						= false;

	public static bool				bIsPlayVideoAvaiable					= false;

	//Multiplayer Stuffs
	public static string			MP_PlayerName							= string.Empty;
	public static string			MP_OpponentName							= string.Empty;
	/// <summary>
	/// Pool for GetRandomArenaName, which picks any entry with equal chance because Random.Range's
	/// int upper bound is exclusive.
	/// </summary>
	public static string[]			arenaNames								= new string[] { "abandon_factory", "airplane_hanger", "arena_jungle", "crashpalace", "cruise_deck", "panaromic_center", "power_station", "roof_top", "san_leandro", "utility_tunnel" };
	public static bool				bIsConsoleCheatEnabled					= false;

	//Restore purchase button disabling
	public static bool				bRestorePressed							= false;
	public static int				iRestoreCount							= 0;
	/// <summary>
	/// Set to true by OnGameVariablePluginInitialize once the balancing file arrives.
	/// </summary>
	public static bool				hasGameBalancingFileUpdated				= false;

	//Server Settings
	public static string			MP_OpponentFacebookPIC_URL				= string.Empty;
	public static bool				bFreeSectionMainMenu					= true;
	public static bool				bShowStarterPackPopUp					= false;

	//Boost
	public static bool				bIsBoostUsed							= false;

	//Cmd Button
	public static bool				bIsCmdBtnClickedInPauseMenu				= false;

	//Personalise Button
	public static bool				bIsPlayerSwappedRobot					= false;

	public static bool				bIsBronzeDragoPartOwned					= false;
	public static bool				bIsSilverDragoPartOwned					= false;
	public static bool				bIsGoldDragoPartOwned					= false;
	public static bool				bIsPlatinumDragoPartOwned				= false;
	public static bool				bIsElementalDragoPartOwned				= false;

	//Push Notifications
	private static bool				m_bIsFirstPushRewardRecieved			= false;
	private static bool				m_bIsSecondPushRewardRecieved			= false;

	private static bool				m_bIsThirdPushRewardRecieved			= false;
	#region GIFT
	public static int				UNLOCK_ELEMENTAL_PART_TIER				= 2;
	public static int				UNLOCK_ELEMENTAL_PART_FIGHT				= 0;

	//GIFT
	public static int				LE_UNLOCK_TIER							= 0;
	public static int				LE_UNLOCK_FIGHT_NO						= 4;
	public static int				TAG_UNLOCK_TIER							= 1;
	public static int				TAG_UNLOCK_FIGHT						= 0;
	#endregion

	//Cloud
	public static bool				iCloudBtnPressed						= false;
	public static bool				iCloudInitialised						= false;
	public static bool				iCloudFailPopUpShown					= false;

	//TimeBasedChallenges
	public static bool				IsTimeBasedCategoryActive				= false;

	public static bool				ENABLE_LEGAL_INFO						= true;

	//PB Login Event
	public static bool				IsPBSandboxOn							= false;
	public static bool				isDebugLogOn							= false;

	//TagReplaybility
	public static eTagReplaybilityDifficulty eSelTagDifficulty = eTagReplaybilityDifficulty.NONE;

	public static bool bIsPaidHealthPopUpActive = false;

	//AP
	public static bool				bShowNFPopup = true;

	//GiftPurchase
	public static int				m_iAddTimeInterval						= 0;
	public static int				TimeinMinutes							= 0;

	public static string			m_sLastLoginTime						= string.Empty;
	/// <summary>
	/// Buffs used in the current fight; SendBuffRGA reports at most the first three and then clears
	/// the whole list.
	/// </summary>
	public static List<eTappableBuff> listUsedBuffs						= new List<eTappableBuff>();
	public static bool				IsUserLoggedIn							= false;
	public static bool				IsPvPBtnClicked							= false;
	public static bool				bIsLoginPopupShown						= false;
	public static bool				bIsPBSyncPopupShown						= false;
	public static string			PlayerServerGameDataString				= string.Empty;
	public static string			PNAccessToken							= string.Empty;
	public static string			CASH									= string.Empty;
	public static string			COINS									= string.Empty;
	public static string			LEVEL									= string.Empty;
	public static string			FIRE									= string.Empty;
	public static string			DARKMATTER								= string.Empty;
	public static string			ELECTRIC								= string.Empty;
	public static string			ICE										= string.Empty;
	public static string			SHARDS									= string.Empty;
	/// <summary>
	/// Loaded by Init from the Key_LAST_SAVED_TIME pref string, and zero when that text does not
	/// parse.
	/// </summary>
	public static long				LastTimeInSeconds						= 0;
    
	#region Tag Mode
	public static int				iTagReplayabilityUnlockedFightNo		= 2;

	public static int				IsTagModeUnlocked
	{
		get
		{
			return CustomPlayerPref.GetInt("IsTagUnlocked");
		}
		set
		{
			CustomPlayerPref.SetInt("IsTagUnlocked", value, true);
		}
	}

	/// <summary>
	/// Reads true only while the TagReplayablityUnlocked key is absent; any assignment creates the
	/// key, after which this reads false.
	/// </summary>
	public static bool IsTagReplayabilityUnlocked
	{
		get
		{
			return !CustomPlayerPref.HasKey("TagReplayablityUnlocked");
		}

		set
		{
			CustomPlayerPref.SetInt("TagReplayablityUnlocked", 1, true);
		}
	}

	public static int				IsTAGMapInfoShown
	{
		get
		{
			return CustomPlayerPref.GetInt("IsTAGMapInfoShown");
		}
		set
		{
			CustomPlayerPref.SetInt("IsTAGMapInfoShown", value, true);
		}
	}

	public static int				TagFightID_RGA
	{
		get
		{
			return CustomPlayerPref.GetInt("TagFightID_RGA");
		}
		set
		{
			CustomPlayerPref.SetInt("TagFightID_RGA", value, true);
		}
	}
	#endregion
	
	#region InApp Code
	/// <summary>
	/// Any assignment stores 1, so the premium flag can be set but never cleared through this
	/// property.
	/// </summary>
	public static bool gIsPremiumUser
	{
		get
		{
			return System.Convert.ToBoolean(CustomPlayerPref.GetInt("premium_user"));
		}
		set
		{
			CustomPlayerPref.SetInt("premium_user", 1, true);
		}
	}
	
	/// <summary>
	/// In memory only, unlike the pref-backed properties around it, so it restarts at ROW with
	/// every launch until something assigns it.
	/// </summary>
	public static eMarketTier UserMarketTier
	{
		get
		{
			return m_eUserMarketTier;
		}
		set
		{
			m_eUserMarketTier = value;
		}
	}
	
	public static string DeviceCountry
	{
		get
		{
			return m_sDeviceCountry;
		}
		
		set
		{
			m_sDeviceCountry = value;
		}
	}
	
	public static eUserType UserType
	{
		get
		{
			return m_eUserType;
		}
		
		set
		{
			m_eUserType = value;
		}
	}
	
	/// <summary>
	/// Read-only; nothing in this class writes TotalSumSpend or MaxSumSpend.
	/// </summary>
	public static int UserSpentMoney
	{
		get
		{
			return CustomPlayerPref.GetInt("TotalSumSpend");
		}
	}
	
	public static int UserMaxIAP
	{
		get
		{
			return CustomPlayerPref.GetInt("MaxSumSpend");
		}
	}
	
	public static int UserSessions
	{
		get
		{
			return CustomPlayerPref.GetInt("UserSessions");
		}
		set
		{
			CustomPlayerPref.SetInt("UserSessions", value, true);
		}
	}
	#endregion

	/// <summary>
	/// Turns an event type into a placement name. For match_end a loss is checked in order: tier-0
	/// tournament fights 4 and 5 first, then three consecutive losses, then a generic loss. A win
	/// gives fight_end, and any other aType is used unchanged. The result only reaches a
	/// debug-build log line.
	/// </summary>
	public static void CallPlacement(string aType)
	{
		string sPlacement = string.Empty;
		if (Equals(aType, "match_end"))
		{
			if (!RewardStats.Instance.WinFight)
			{
				if (FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT && FightAnalysisData.Instance.FightTier == 0)
				{
					if (FightAnalysisData.Instance.TournamentFightNo == 4)
					{
						sPlacement = "fight_lost_tier_1_fight_4";
					}
					else if (FightAnalysisData.Instance.TournamentFightNo == 5)
					{
						sPlacement = "fight_lost_tier_1_fight_5";
					}
				}
				// Tested only when no tournament placement matched, and the loss counter is reset
				// to 0 only on this path; a fourth or fifth tier-0 fight lost leaves the counter
				// as it was.
				if (string.IsNullOrEmpty(sPlacement) && SecureData.UserData.Instance.ConsecutiveFightLost == 3)
				{
					sPlacement = "consecutive_3_fight_lost";
					SecureData.UserData.Instance.ConsecutiveFightLost = 0;
				}
				if (string.IsNullOrEmpty(sPlacement))
				{
					sPlacement = "lost_fight";
				}
			}
			else
			{
				sPlacement = "fight_end";
			}
		}
		else
		{
			sPlacement = aType;
		}
		if (Debug.isDebugBuild)
		{
			Debug.Log("----------------------------------------------------------------------------------------------------------------PH event:" + sPlacement);
		}
	}

	/// <summary>
	/// Splits on one character and trims each piece, keeping empty pieces: splitting "a, b,,c" on a
	/// comma gives a, b, an empty string and c. With aLowerCase the whole input is lowered first.
	/// </summary>
	public static string[] Split(string s, char c, bool aLowerCase = false)
	{
		if (aLowerCase)
		{
			s = s.ToLower();
		}
		string[] sParts = s.Split(new char[] { c });
		for (int i = 0; i < sParts.Length; i++)
		{
			sParts[i] = sParts[i].Trim();
		}
		return sParts;
	}

	/// <summary>
	/// Same as the char overload but with a whole-string separator; StringSplitOptions.None keeps
	/// empty entries, so piece positions stay fixed.
	/// </summary>
	public static string[] Split(string s, string c, bool aLowerCase = false)
	{
		if (aLowerCase)
		{
			s = s.ToLower();
		}
		string[] sSeparators = new string[] { c };
		string[] sParts = s.Split(sSeparators, StringSplitOptions.None);
		for (int i = 0; i < sParts.Length; i++)
		{
			sParts[i] = sParts[i].Trim();
		}
		return sParts;
	}

	/// <summary>
	/// These four helpers trim and lower both sides before comparing, so a null argument throws
	/// NullReferenceException. Inside Globals, a call with two strings binds to this family rather
	/// than to object.Equals.
	/// </summary>
	public static bool Contains(string s1, string s2)
	{
		return s1.Trim().ToLower().Contains(s2.Trim().ToLower());
	}

	/// <summary>
	/// For example, Equals(" Random ", "random") is true, and the custom robot rule parsing depends
	/// on this to accept any casing in the data file.
	/// </summary>
	public static bool Equals(string s1, string s2)
	{
		return s1.Trim().ToLower().Equals(s2.Trim().ToLower());
	}

	public static bool StartsWith(string s1, string s2)
	{
		return s1.Trim().ToLower().StartsWith(s2.Trim().ToLower());
	}

	public static bool EndsWith(string s1, string s2)
	{
		return s1.Trim().ToLower().EndsWith(s2.Trim().ToLower());
	}

	/// <summary>
	/// A parse failure is logged and yields 0, so a malformed or null field reads as zero instead
	/// of throwing; the float, long and double versions below follow the same pattern.
	/// </summary>
	public static int ConvertToInt(string s)
	{
		int iValue = 0;
		try
		{
			iValue = int.Parse(s);
		}
		catch (Exception e)
		{
			Debug.LogError("Value is not integer. Error: " + e.Message + ". Value : " + s);
		}
		return iValue;
	}

	/// <summary>
	/// float.Parse without a culture argument uses the current culture's decimal separator.
	/// </summary>
	public static float ConvertToFloat(string s)
	{
		float fValue = 0f;
		try
		{
			fValue = float.Parse(s);
		}
		catch (Exception e)
		{
			Debug.LogError("Value integer/float. Error:" + e.Message + ". Value : " + s);
		}
		return fValue;
	}

	public static long ConvertToLong(string s)
	{
		long lValue = 0;
		try
		{
			lValue = long.Parse(s);
		}
		catch (Exception e)
		{
			Debug.LogError("Value long. Error:" + e.Message + ". Value : " + s);
		}
		return lValue;
	}

	public static double ConvertToDouble(string s)
	{
		double dValue = 0d;
		try
		{
			dValue = double.Parse(s);
		}
		catch (Exception e)
		{
			Debug.LogError("Value double. Error:" + e.Message + ". Value : " + s);
		}
		return dValue;
	}

	/// <summary>
	/// SetAdTime, GetCurrentAdTime, GetTotalMinutesFromGameLaunch and the last-login helpers read
	/// the clock through this method instead of through DateTime.Now.
	/// </summary>
	public static DateTime GetDateTime()
	{
		return UnbiasedTime.Instance.Now();
	}

	public static DateTime GetDateTime_NoPlugin()
	{
		return DateTime.Now;
	}

	/// <summary>
	/// m_ScreenBackInfo is used as a stack: the entry added last is the one PopScreen removes and
	/// GetScreenBackInfo reads.
	/// </summary>
	public static void PushScreen(string curScreen, string prevScreen, object obj, string nextSceneToLoad, int curContoller, int prevContoller)
	{
		ScreenBackInfo objInfo = new ScreenBackInfo(curScreen, prevScreen, obj, nextSceneToLoad, curContoller, prevContoller);
		m_ScreenBackInfo.Add(objInfo);
	}

	public static bool IsPushPopScreenListEmpty()
	{
		if (m_ScreenBackInfo.Count == 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns a new ScreenBackInfo with the top entry's values and removes the top; null when the
	/// stack is empty. The copy shares the same m_object reference as the removed entry.
	/// </summary>
	public static ScreenBackInfo PopScreen()
	{
		if (m_ScreenBackInfo.Count > 0)
		{
			ScreenBackInfo objLast = m_ScreenBackInfo[m_ScreenBackInfo.Count - 1];
			ScreenBackInfo objCopy = new ScreenBackInfo(objLast.m_CurrentScreen, objLast.m_PreviousScreen, objLast.m_object, objLast.m_NextSceneToLoad, objLast.m_CurContoller, objLast.m_PrevContoller);
			m_ScreenBackInfo.RemoveAt(m_ScreenBackInfo.Count - 1);
			return objCopy;
		}
		return null;
	}

	/// <summary>
	/// Peek: builds the same copy as PopScreen but leaves the stack unchanged; null when empty.
	/// </summary>
	public static ScreenBackInfo GetScreenBackInfo()
	{
		if (m_ScreenBackInfo.Count > 0)
		{
			ScreenBackInfo objLast = m_ScreenBackInfo[m_ScreenBackInfo.Count - 1];
			ScreenBackInfo objCopy = new ScreenBackInfo(objLast.m_CurrentScreen, objLast.m_PreviousScreen, objLast.m_object, objLast.m_NextSceneToLoad, objLast.m_CurContoller, objLast.m_PrevContoller);
			return objCopy;
		}
		return null;
	}
	
	// ################################ S H O R T C U T S   M E T H O D S ##################################################
	public static int GetGoldValue(int iSilver)
	{
		// Float division by 666, truncated by the int cast: 1332 gives 2, and 1000 gives 1 because
		// 1.5 is cut down.
		int iGold = (int)(iSilver / 666.0f);
		return iGold;
	}

	public static int GetSilverValue(int iGold)
	{
		// Inverse of GetGoldValue, but a round trip loses the remainder: 1000 becomes 1 and then
		// 666.
		int iSilver = iGold * 666;
		return iSilver;
	}
	
	public static int GetShardsValueFromSilver(int iSilver)
	{
		// Converts to whole gold first, so the remainder is dropped before the factor of 5: 1332
		// gives 2 and then 10 shards, while 1331 gives 1 and then 5.
		int iShards = GetShardsValueFromGold(GetGoldValue(iSilver));
		return iShards;
	}

	public static int GetShardsValueFromGold(int iGold)
	{
		int iShards = iGold * 5;
		return iShards;
	}

	/// <summary>
	/// NONE or any element not listed gives an empty string, so callers get no symbol rather than
	/// an error.
	/// </summary>
	public static string GetElementSymbol(eElement eElement)
	{
		switch (eElement)
		{
		case eElement.FIRE:
			return EL_FIRE_SYMBOL;
		case eElement.DARKMATTER:
			return EL_DARKMATTER_SYMBOL;
		case eElement.ELECTRIC:
			return EL_ELECTRIC_SYMBOL;
		case eElement.ICE:
			return EL_ICE_SYMBOL;
		default:
			return string.Empty;
		}
	}

	public static string GetElementCurrencySymbol(eElement eElement)
	{
		switch (eElement)
		{
		case eElement.FIRE:
			// These are literal glyphs, not the EL_*_SYMBOL fields, so this map and
			// GetElementSymbol return different characters for the same element.
			return '¬'.ToString();
		case eElement.DARKMATTER:
			return '³'.ToString();
		case eElement.ELECTRIC:
			return '²'.ToString();
		case eElement.ICE:
			return '±'.ToString();
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Fixed string ids for the four elements; any other value gives an empty string.
	/// </summary>
	public static string GetElementRGAId(eElement eElement)
	{
		switch (eElement)
		{
		case eElement.FIRE:
			return "4";
		case eElement.DARKMATTER:
			return "5";
		case eElement.ELECTRIC:
			return "6";
		case eElement.ICE:
			return "7";
		default:
			return string.Empty;
		}
	}

	public static string GetCategoryText(eRobotCategory eCat)
	{
		switch (eCat)
		{
		case eRobotCategory.CAT_1:
			return "C1";
		case eRobotCategory.CAT_2:
			return "C2";
		case eRobotCategory.CAT_3:
			return "C3";
		case eRobotCategory.CAT_4:
			return "C4";
		default:
			return string.Empty;
		}
	}

	public static string GetLeagueSymbol(eLeague eLeague)
	{
		switch (eLeague)
		{
		case eLeague.BRONZE:
			return BR_SYMBOL;
		case eLeague.SILVER:
			return SL_SYMBOL;
		case eLeague.GOLD:
			return GL_SYMBOL;
		case eLeague.PLATINUM:
			return PL_SYMBOL;
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// An ELEMENTAL league with element NONE falls through to GetLeagueSymbol, which has no
	/// ELEMENTAL case and returns an empty string.
	/// </summary>
	public static string GetSymbol(eLeague eLeague, eElement eElement = eElement.NONE)
	{
		if (eLeague == eLeague.ELEMENTAL && eElement != eElement.NONE)
		{
			return GetElementSymbol(eElement);
		}
		else
		{
			return GetLeagueSymbol(eLeague);
		}
	}

	/// <summary>
	/// Splits the rank into fixed shares of 29, 31 and 40 percent, then scales each share
	/// differently. For rank 10: attack 10*29/100*25 = 72.5, defence 10*31/100*2 = 6.2, health
	/// 10*40/100/4 = 1.0. Because iRank is a float, no step truncates.
	/// </summary>
	public static APS GetAPSFromRank(float iRank)
	{
		int iAttPart = 29;
		int iDefPart = 31;
		int iHealPart = 40;

		float attackpts = (iRank * iAttPart / 100) * 25;
		float defencepts = (iRank * iDefPart / 100) * 2;
		float healthpts = (iRank * iHealPart / 100) / 4;

		APS aps = new APS(attackpts, defencepts, healthpts);

		return aps;
	}

	/// <summary>
	/// Compares the total challenge count with the number whose rewards are all won. Each category
	/// first drops inactive time-based challenges and adds active ones, so calling this changes the
	/// category contents as a side effect. With no challenges at all, 0 equals 0 and the result is
	/// true.
	/// </summary>
	public static bool IsChallengeModeCompleted()
	{
		int iTotalWon = 0;
		int iTotalChallenges = 0;
		List<ChCategory> listCategories = ChallengesInfo.Instance.GetChCategories();
		for (int i = 0; i < listCategories.Count; i++)
		{
			listCategories[i].RemoveUnactiveTimeBasedChallenge();
			listCategories[i].AddActiveTimeBasedChallenge();
			List<ChChallenge> listChallenges = listCategories[i].GetAllChallenges();
			int iWon = 0;
			iTotalChallenges += listChallenges.Count;
			for (int j = 0; j < listChallenges.Count; j++)
			{
				if (ChPrefs.HasPlayerWonAllRewardsFor(listChallenges[j].m_Key))
				{
					iWon++;
				}
			}
			iTotalWon += iWon;
		}
		if (iTotalWon == iTotalChallenges)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True in tier 0 once the fight index is above 2, and in tiers 1 and 2 at any fight index;
	/// false from tier 3 on.
	/// </summary>
	public static bool bIsAdMonetizationActive
	{
		get
		{
			bool bActive = false;
			if ((Tournament.Instance.CurrentProgressedTier == 0 && Tournament.Instance.PlayerProgressionFightIndex > 2) || (Tournament.Instance.CurrentProgressedTier > 0 && Tournament.Instance.CurrentProgressedTier < 3))
			{
				bActive = true;
			}
			return bActive;
		}
	}

	/// <summary>
	/// Price2 of FB_LOGIN_REWARD overrides the default 5 only when positive.
	/// </summary>
	public static int FacebookRewardCash
	{
		get
		{
			Item item;
			int val = 5;
			if (virtualItems != null)
			{
				item = virtualItems.GetItem("FB_LOGIN_REWARD");
				if (item != null && (int)item.Price2 > 0)
				{
					val = (int)item.Price2;
				}
			}
			return val;
		}
	}

	/// <summary>
	/// The three starter pack quantities read Price1, Price2 and Price3 of the same STARTERPACK
	/// item, each keeping its own default when the price is zero or below.
	/// </summary>
	public static int StarterPackRealCoinsQty
	{
		get
		{
			Item item;
			int val = 20000;
			if (virtualItems != null)
			{
				item = virtualItems.GetItem("STARTERPACK");
				if (item != null && (int)item.Price1 > 0)
				{
					val = (int)item.Price1;
				}
			}
			return val;
		}
	}

	public static int StarterPackGoldCoinsQty
	{
		get
		{
			Item item;
			int val = 20;
			if (virtualItems != null)
			{
				item = virtualItems.GetItem("STARTERPACK");
				if (item != null && (int)item.Price2 > 0)
				{
					val = (int)item.Price2;
				}
			}
			return val;
		}
	}

	public static int StarterPackBatteryQty
	{
		get
		{
			Item item;
			int val = 7;
			if (virtualItems != null)
			{
				item = virtualItems.GetItem("STARTERPACK");
				if (item != null && (int)item.Price3 > 0)
				{
					val = (int)item.Price3;
				}
			}
			return val;
		}
	}

	/// <summary>
	/// Each int property from here on reads CustomPlayerPref on get and writes through on set,
	/// refreshing its m_ field either way; the pref value is the one that counts.
	/// </summary>
	public static int FreeRobotTipBubbleShown
	{
		get
		{
			m_iFreeRobotTipBubbleShown = CustomPlayerPref.GetInt("FreeRobotTipShown");
			return m_iFreeRobotTipBubbleShown;
		}
		set
		{
			m_iFreeRobotTipBubbleShown = value;
			CustomPlayerPref.SetInt("FreeRobotTipShown", m_iFreeRobotTipBubbleShown, true);
		}
	}

	public static int FacebookRewardGiven
	{
		get
		{
			m_iFacebookRewardGiven = CustomPlayerPref.GetInt("Facebook_Reward");
			return m_iFacebookRewardGiven;
		}
		set
		{
			m_iFacebookRewardGiven = value;
			CustomPlayerPref.SetInt("Facebook_Reward", m_iFacebookRewardGiven, true);
		}
	}

	public static int FacebookLikeCoinGiven
	{
		get
		{
			m_iFacebookLikeCoinGiven = CustomPlayerPref.GetInt("FacebookLikeCoinCollected");
			return m_iFacebookLikeCoinGiven;
		}
		set
		{
			m_iFacebookLikeCoinGiven = value;
			CustomPlayerPref.SetInt("FacebookLikeCoinCollected", m_iFacebookLikeCoinGiven, true);
		}
	}

	public static int YoutubeLikeCoinGiven
	{
		get
		{
			m_iYoutubeLikeCoinGiven = CustomPlayerPref.GetInt("YoutubeLikeCoinCollected");
			return m_iYoutubeLikeCoinGiven;
		}
		set
		{
			m_iYoutubeLikeCoinGiven = value;
			CustomPlayerPref.SetInt("YoutubeLikeCoinCollected", m_iYoutubeLikeCoinGiven, true);
		}
	}

	public static int TweeterLikeCoinGiven
	{
		get
		{
			m_iTweeterLikeCoinGiven = CustomPlayerPref.GetInt("TweeterLikeCoinCollected");
			return m_iTweeterLikeCoinGiven;
		}
		set
		{
			m_iTweeterLikeCoinGiven = value;
			CustomPlayerPref.SetInt("TweeterLikeCoinCollected", m_iTweeterLikeCoinGiven, true);
		}
	}

	public static int DailyBattleRewardScreenShown
	{
		get
		{
			m_iDailyBattleRewardScreenShown = CustomPlayerPref.GetInt("DailyBattleRewardScreenShown");
			return m_iDailyBattleRewardScreenShown;
		}
		set
		{
			m_iDailyBattleRewardScreenShown = value;
			CustomPlayerPref.SetInt("DailyBattleRewardScreenShown", m_iDailyBattleRewardScreenShown, true);
		}
	}

	public static int FreeBatteryRechargeGiven
	{
		get
		{
			m_iFreeBatteryRechargeGiven = CustomPlayerPref.GetInt("USER_FREE_BATTERY_RECHARGE");
			return m_iFreeBatteryRechargeGiven;
		}
		set
		{
			m_iFreeBatteryRechargeGiven = value;
			CustomPlayerPref.SetInt("USER_FREE_BATTERY_RECHARGE", m_iFreeBatteryRechargeGiven, true);
		}
	}

	public static int ShowOfferInApp
	{
		get
		{
			m_iShowOfferInApp = CustomPlayerPref.GetInt("Show_Offer_Inapp");
			return m_iShowOfferInApp;
		}
		set
		{
			m_iShowOfferInApp = value;
			CustomPlayerPref.SetInt("Show_Offer_Inapp", m_iShowOfferInApp, true);
		}
	}

	public static int ShowFreeEnergyBubbleTip
	{
		get
		{
			m_iShowFreeEnergyBubbleTip = CustomPlayerPref.GetInt("Show_Free_Energy_Bubble");
			return m_iShowFreeEnergyBubbleTip;
		}
		set
		{
			m_iShowFreeEnergyBubbleTip = value;
			CustomPlayerPref.SetInt("Show_Free_Energy_Bubble", m_iShowFreeEnergyBubbleTip, true);
		}
	}

	public static int LoadingTipsCnt
	{
		get
		{
			m_iLoadingTipsCnt = CustomPlayerPref.GetInt("Loading_tips");
			return m_iLoadingTipsCnt;
		}
		set
		{
			m_iLoadingTipsCnt = value;
			CustomPlayerPref.SetInt("Loading_tips", m_iLoadingTipsCnt, true);
		}
	}

	public static int GooglePlayServiceInitialised
	{
		get
		{
			m_GooglePlayServiceInitialised = CustomPlayerPref.GetInt("GooglePlayServicesInitilised");
			return m_GooglePlayServiceInitialised;
		}
		set
		{
			m_GooglePlayServiceInitialised = value;
			CustomPlayerPref.SetInt("GooglePlayServicesInitilised", m_GooglePlayServiceInitialised, true);
		}
	}

	public static int IsChristmasCalenderExpired
	{
		get
		{
			m_IsChristmasCalenderExpired = CustomPlayerPref.GetInt("ChristmasCalenderExpired");
			return m_IsChristmasCalenderExpired;
		}
		set
		{
			m_IsChristmasCalenderExpired = value;
			CustomPlayerPref.SetInt("ChristmasCalenderExpired", m_IsChristmasCalenderExpired, true);
		}
	}

	public static int KeyTipBubbleShown
	{
		get
		{
			m_KeyTipBubbleShown = CustomPlayerPref.GetInt("BubbleTipForKeyShown");
			return m_KeyTipBubbleShown;
		}
		set
		{
			m_KeyTipBubbleShown = value;
			CustomPlayerPref.SetInt("BubbleTipForKeyShown", m_KeyTipBubbleShown, true);
		}
	}

	/// <summary>
	/// Walks every UIButton under Parent, inactive ones too because of the true argument, and
	/// toggles the ones tagged SNOW_DECORATION on or off with the festival flag.
	/// </summary>
	public static void EnableDisable2DChristmaxDecoration(Transform Parent)
	{
		if (bIsChristmaxFestivalFlag)
		{
			foreach (UIButton btn in Parent.GetComponentsInChildren<UIButton>(true))
			{
				if (btn.gameObject.tag == "SNOW_DECORATION")
				{
					btn.gameObject.SetActive(true);
					BoxCollider collider = btn.gameObject.GetComponent<BoxCollider>();
					// When decorations are enabled, each one's BoxCollider is shrunk to zero size,
					// so it is visible but its collider has no extent.
					collider.size = Vector3.zero;
				}
			}
		}
		else
		{
			foreach (UIButton btn in Parent.GetComponentsInChildren<UIButton>(true))
			{
				if (btn.gameObject.tag == "SNOW_DECORATION")
				{
					btn.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Stored as 0 or 1; any non-zero stored value reads as true.
	/// </summary>
	public static bool bIsInventoryButtonBadgeShow
	{
		get
		{
			m_bIsInventoryButtonBadgeShow = CustomPlayerPref.GetInt("Key_Is_Inventory_Badge_Show");
			return m_bIsInventoryButtonBadgeShow == 0 ? false : true;
		}
		set
		{
			m_bIsInventoryButtonBadgeShow = value ? 1 : 0;
			CustomPlayerPref.SetInt("Key_Is_Inventory_Badge_Show", m_bIsInventoryButtonBadgeShow, true);
		}
	}

	/// <summary>
	/// Slot cap read from the Discount text of the LD or HD item, chosen by gIsLDBuild; a missing
	/// catalog or item, or a parsed value of zero or below, keeps 10. The result is therefore
	/// always at least 1.
	/// </summary>
	public static int MAX_BYOR_SLOTS
	{
		get
		{
			Item item;
			int val = 10;
			if (virtualItems != null)
			{
				if (gIsLDBuild)
				{
					item = virtualItems.GetItem("MAX_BYOR_MAINFRAMES_LD");
					if (item != null)
					{
						int iSlots = int.Parse(item.Discount.Trim());
						if (iSlots > 0)
						{
							val = iSlots;
						}
					}
				}
				else
				{
					item = virtualItems.GetItem("MAX_BYOR_MAINFRAMES_HD");
					if (item != null)
					{
						int iSlots = int.Parse(item.Discount.Trim());
						if (iSlots > 0)
						{
							val = iSlots;
						}
					}
				}
			}
			return val;
		}
	}

	/// <summary>
	/// Count of unlocked slots; it reads FREE_BYOR_SLOTS until a value has been stored.
	/// </summary>
	public static int TOTAL_BYOR_SLOTS
	{
		get
		{
			if (CustomPlayerPref.HasKey("Key_Total_BYOR_Slotss"))
			{
				return CustomPlayerPref.GetInt("Key_Total_BYOR_Slotss");
			}
			return FREE_BYOR_SLOTS;
		}
		set
		{
			// The stored value is capped at MAX_BYOR_SLOTS: with a cap of 10, assigning 12 stores
			// 10. There is no lower bound, so 0 or a negative value is stored as given.
			if (value <= MAX_BYOR_SLOTS)
			{
				CustomPlayerPref.SetInt("Key_Total_BYOR_Slotss", value, true);
			}
			else
			{
				CustomPlayerPref.SetInt("Key_Total_BYOR_Slotss", MAX_BYOR_SLOTS, true);
			}
		}
	}

	/// <summary>
	/// A missing key reads as false; the value is stored as 0 or 1.
	/// </summary>
	public static bool IsFBSyncBYOR
	{
		get
		{
			int iValue = 0;
			if (CustomPlayerPref.HasKey("Key_Is_FBSync_BYOR"))
			{
				iValue = CustomPlayerPref.GetInt("Key_Is_FBSync_BYOR");
			}
			return System.Convert.ToBoolean(iValue);
		}
		set
		{
			int iValue = System.Convert.ToInt32(value);
			CustomPlayerPref.SetInt("Key_Is_FBSync_BYOR", iValue, true);
		}
	}

	/// <summary>
	/// Checks slots 0 to MAX_BYOR_SLOTS-1, the cap rather than the unlocked TOTAL_BYOR_SLOTS, and
	/// stops at the first empty slot. Since the cap is at least 1, the loop always checks at least
	/// one slot.
	/// </summary>
	public static bool AllBYORSlotsUsed()
	{
		bool bAllUsed = true;
		for (int i = 0; i < MAX_BYOR_SLOTS; i++)
		{
			if (!CustomRobotHandler.Instance.IsBYORRobotExistInSlot(i))
			{
				bAllUsed = false;
				break;
			}
		}
		return bAllUsed;
	}

	/// <summary>
	/// Counts only unlocked slots, 0 to TOTAL_BYOR_SLOTS-1, that hold a robot of the given tier;
	/// empty slots are skipped before their info is read.
	/// </summary>
	public static int NoOfCustomRobotsOwned(eTier tier)
	{
		int iCount = 0;
		for (int i = 0; i < TOTAL_BYOR_SLOTS; i++)
		{
			if (CustomRobotHandler.Instance.IsBYORRobotExistInSlot(i) && CustomRobotHandler.Instance.GetCustomRobotInfo(i).CustomRobotTier == tier)
			{
				iCount++;
			}
		}
		return iCount;
	}

	public static int GetNoOfCustomRobotsOwnedCountForStats()
	{
		int iCount = 0;
		for (int i = 0; i < TOTAL_BYOR_SLOTS; i++)
		{
			if (CustomRobotHandler.Instance.IsBYORRobotExistInSlot(i))
			{
				iCount++;
			}
		}
		return iCount;
	}

	/// <summary>
	/// Replaces the single character at aIdx with val, which may be of any length; "hello" at index
	/// 1 with "a" gives "hallo". Index 0 and the last index have their own branches, but they
	/// produce the same result as the general case.
	/// </summary>
	public static string ReplaceTextAt(string aStr, int aIdx, string val)
	{
		if (aIdx == 0)
		{
			return val + aStr.Substring(1);
		}
		if (aIdx + 1 == aStr.Length)
		{
			return aStr.Substring(0, aStr.Length - 1) + val;
		}
		return aStr.Substring(0, aIdx) + val + aStr.Substring(aIdx + 1);
	}

	/// <summary>
	/// Price of the next slot. The catalog item named after the current slot count, such as
	/// BYOR_SLOT_4_PRICE with 4 slots, fills the first two GameCurrency values from Price1 and
	/// Price2 with no positive check. Otherwise the price grows with the count at 5000 and 2 per
	/// slot, so 4 slots give 20000 and 8.
	/// </summary>
	public static GameCurrency BYORSlotPrice
	{
		get
		{
			GameCurrency price;
			int iCashPerSlot = 2;
			int iCoinsPerSlot = 5000;
			if (virtualItems != null)
			{
				Item item = virtualItems.GetItem("BYOR_SLOT_" + TOTAL_BYOR_SLOTS + "_PRICE");
				if (item != null)
				{
					price = new GameCurrency((int)item.Price1, (int)item.Price2, 0);
					return price;
				}
				price = new GameCurrency(iCoinsPerSlot * TOTAL_BYOR_SLOTS, iCashPerSlot * TOTAL_BYOR_SLOTS, 0);
				return price;
			}
			price = new GameCurrency(iCoinsPerSlot * TOTAL_BYOR_SLOTS, iCashPerSlot * TOTAL_BYOR_SLOTS, 0);
			return price;
		}
	}

	/// <summary>
	/// Builds a robot from the first line of game_modes/customrobot.txt that starts with CR_type,
	/// ignoring case, blank lines and lines starting with #. Columns: 1 tier, 2 display name, 3
	/// base stats as a-d-h, 4 to 9 six part rules, 10 to 20 eleven animation rules, 21 texture, 22
	/// to 24 three colours as PACK-index or random. The robot's tier comes from column 1, while the
	/// tier argument only goes to the part rules. A matching line is expected.
	/// </summary>
	public static RobotInfo GenerateCustomRobot(int tier, string CR_type, eLeague league = eLeague.NONE)
	{
		string[] sRobotData = new string[0];
		CustomRobotData objCRData = null;
		objCRData = new CustomRobotData();
		string sFileData = Utility.GetFileData("game_modes/customrobot.txt");
		string[] sLines = Split(sFileData, '\n', false);
		foreach (string sLine in sLines)
		{
			if (string.IsNullOrEmpty(sLine) || sLine.StartsWith("#"))
			{
				continue;
			}
			if (!StartsWith(sLine, CR_type))
			{
				continue;
			}
			sRobotData = Split(sLine, ',', false);
			// Slot number one past the cap, outside the range 0 to MAX_BYOR_SLOTS-1 that the slot
			// loops in this class visit.
			objCRData.CustomRobotSlot = MAX_BYOR_SLOTS + 1;
			objCRData.CustomRobotTier = (eTier)ConvertToInt(sRobotData[1]);
			objCRData.CustomRobotDisplayName = sRobotData[2];
			for (int i = 0; i < 6; i++)
			{
				objCRData.CustomRobotPartInfo[i] = sRobotData[4 + i];
			}
			// Both rule methods rewrite their arrays in place, so the part rules are resolved
			// here, before the animation columns are even copied in.
			ImplementPartsRandomRule(tier, objCRData, league);
			for (int i = 0; i < 11; i++)
			{
				objCRData.CustomRobotAnimInfo[i] = sRobotData[10 + i];
			}
			ImplementAnimsRandomRule(objCRData.CustomRobotAnimInfo);
			break;
		}
		RobotInfo objRobotInfo = new RobotInfo(objCRData.CustomRobotName);
		objRobotInfo.CustomRobotData = objCRData;
		// The texture column is either random or an eTextureType name in any casing, upper-cased
		// before Enum.Parse.
		if (Equals("random", sRobotData[21]))
		{
			// Random.Range's int max is exclusive, so a random texture is value 0 or 1.
			objRobotInfo.GetRobotColorPackInfo().SelectedTexture = (eTextureType)UnityEngine.Random.Range(0, 2);
		}
		else
		{
			objRobotInfo.GetRobotColorPackInfo().SelectedTexture = (eTextureType)Enum.Parse(typeof(eTextureType), sRobotData[21].ToUpper());
		}
		SelectedColorInfo objColor = objRobotInfo.GetRobotColorPackInfo().GetMainColorProperties();
		// Each colour is either random, which picks a pack and an index of 0 or 1, or PACK-index;
		// a value such as NAME-2 gives pack NAME, upper-cased for parsing, and index 2. The second
		// and third colours below follow the same rule.
		if (Equals("random", sRobotData[22]))
		{
			objColor.ColorPackId = GenerateColorPackID();
			objColor.ColorIndex = UnityEngine.Random.Range(0, 2);
		}
		else
		{
			string[] sColor = Split(sRobotData[22], '-', false);
			objColor.ColorPackId = (COLOR_PACK_ID)Enum.Parse(typeof(COLOR_PACK_ID), sColor[0].ToUpper());
			objColor.ColorIndex = ConvertToInt(sColor[1]);
		}
		objColor = objRobotInfo.GetRobotColorPackInfo().GetSecondColorProperties();
		if (Equals("random", sRobotData[23]))
		{
			objColor.ColorPackId = GenerateColorPackID();
			objColor.ColorIndex = UnityEngine.Random.Range(0, 2);
		}
		else
		{
			string[] sColor = Split(sRobotData[23], '-', false);
			objColor.ColorPackId = (COLOR_PACK_ID)Enum.Parse(typeof(COLOR_PACK_ID), sColor[0].ToUpper());
			objColor.ColorIndex = ConvertToInt(sColor[1]);
		}
		objColor = objRobotInfo.GetRobotColorPackInfo().GetThirdColorProperties();
		if (Equals("random", sRobotData[24]))
		{
			objColor.ColorPackId = GenerateColorPackID();
			objColor.ColorIndex = UnityEngine.Random.Range(0, 2);
		}
		else
		{
			string[] sColor = Split(sRobotData[24], '-', false);
			objColor.ColorPackId = (COLOR_PACK_ID)Enum.Parse(typeof(COLOR_PACK_ID), sColor[0].ToUpper());
			objColor.ColorIndex = ConvertToInt(sColor[1]);
		}
		// Base stats are three floats joined by '-'; ConvertToFloat turns an unparsable value into
		// 0 rather than failing.
		string[] sAps = Split(sRobotData[3], '-', false);
		APS baseAps = new APS(ConvertToFloat(sAps[0]), ConvertToFloat(sAps[1]), ConvertToFloat(sAps[2]));
		objRobotInfo.SetBaseAps(baseAps);
		return objRobotInfo;
	}

	/// <summary>
	/// Even chance between two id ranges, 0 to 13 and 100 to 128, because Random.Range's int upper
	/// bound is exclusive.
	/// </summary>
	public static COLOR_PACK_ID GenerateColorPackID()
	{
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			return (COLOR_PACK_ID)UnityEngine.Random.Range(0, 14);
		}
		return (COLOR_PACK_ID)UnityEngine.Random.Range(100, 129);
	}

	public static bool IsMovieRobot(string sRobotName)
	{
		return false;
	}

	/// <summary>
	/// Candidate names are the m_sRobotName of each bronze head part, minus those IsMovieRobot
	/// accepts.
	/// </summary>
	public static List<string> FilterRobotNames(int aT)
	{
		List<CPart> listParts = CRobotsInfo.Instance.GetPartsInfoList(eBodyPartType.HEAD, eLeague.BRONZE);
		List<string> listNames = new List<string>();
		foreach (CPart part in listParts)
		{
			if (!IsMovieRobot(part.m_sRobotName))
			{
				listNames.Add(part.m_sRobotName);
			}
		}
		return listNames;
	}

	/// <summary>
	/// Resolves each part rule, shaped name-league, in place. Name: random picks a lowercase name
	/// from FilterRobotNames, copy takes the selected robot's part or, for a stock robot, its name,
	/// and any other text is kept as written. League: random, Elemental, copy or an eLeague name,
	/// each handled below.
	/// </summary>
	public static void ImplementPartsRandomRule(int aT, CustomRobotData objCRData, eLeague league = eLeague.NONE)
	{
		List<string> listNames = FilterRobotNames(aT);
		string[] sPartInfo = objCRData.CustomRobotPartInfo;
		eElement eRandomElement = eElement.NONE;
		for (int i = 0; i < sPartInfo.Length; i++)
		{
			// Every rule needs a '-' so that sRule[1] exists.
			string[] sRule = Split(sPartInfo[i], '-', false);
			if (Equals("random", sRule[0]))
			{
				// The whole name list can be picked, because Range's int upper bound is exclusive.
				objCRData.CustomRobotPartInfo[i] = listNames[UnityEngine.Random.Range(0, listNames.Count)].ToLower();
			}
			else if (Equals("copy", sRule[0]))
			{
				// copy reads the robot currently selected in SecureData, so the result depends on
				// the player's selection at the moment this runs.
				if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
				{
					objCRData.CustomRobotPartInfo[i] = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i].ToLower();
				}
				else
				{
					objCRData.CustomRobotPartInfo[i] = SecureData.UserData.Instance.SelectedRobot.RobotName.ToLower();
				}
			}
			else
			{
				objCRData.CustomRobotPartInfo[i] = sRule[0];
			}

			if (Equals("random", sRule[1]))
			{
				if (league != eLeague.NONE)
				{
					objCRData.CustomRobotPartLeague[i] = (int)league;
				}
				else
				{
					// An explicit league argument wins over chance; otherwise Range(0, 3) stores
					// 0, 1 or 2 as the league value.
					objCRData.CustomRobotPartLeague[i] = UnityEngine.Random.Range(0, 3);
				}
			}
			else if (Contains(sRule[1], "Elemental"))
			{
				// Elemental parts store league value 4 plus an element from the text after '_': no
				// suffix stores 0, random draws an element, and any other text is parsed as an
				// eElement name.
				objCRData.CustomRobotPartLeague[i] = 4;
				string[] sElement = Split(sRule[1], '_', false);
				if (sElement.Length == 1)
				{
					objCRData.CustomRobotPartElement[i] = 0;
				}
				else if (Equals("random", sElement[1]))
				{
					if (eRandomElement == eElement.NONE)
					{
						// eRandomElement starts at NONE and is drawn only once, so every
						// Elemental_random part of one robot shares an element; with parts 2 and 5
						// both random, both get the same element.
						eRandomElement = (eElement)UnityEngine.Random.Range(0, 4);
					}
					objCRData.CustomRobotPartElement[i] = (int)eRandomElement;
				}
				else
				{
					objCRData.CustomRobotPartElement[i] = (int)(eElement)Enum.Parse(typeof(eElement), sElement[1].ToUpper());
				}
			}
			else if (Equals("copy", sRule[1]))
			{
				if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
				{
					objCRData.CustomRobotPartLeague[i] = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i];
				}
				else
				{
					// For a stock robot, the current league of its owned-robot record is copied.
					objCRData.CustomRobotPartLeague[i] = (int)COwnedRobotsInfo.Instance.GetOwnedRobotInfo(SecureData.UserData.Instance.SelectedRobot.RobotName.ToLower()).m_eCurrLeague;
				}
			}
			else
			{
				// Any other text must be an eLeague name; it is upper-cased before parsing.
				objCRData.CustomRobotPartLeague[i] = (int)(eLeague)Enum.Parse(typeof(eLeague), sRule[1].ToUpper());
			}
		}
	}

	/// <summary>
	/// Resolves the animation rules in place: random picks a robot offering that animation, copy
	/// mirrors the selected robot, and other text stays as written.
	/// </summary>
	public static void ImplementAnimsRandomRule(string[] objAnimInfo)
	{
		for (int i = 0; i < objAnimInfo.Length; i++)
		{
			if (Equals("random", objAnimInfo[i]))
			{
				// The slot index doubles as the animation type, so slot order must follow
				// eCustomRobotAnimTypes.
				List<string> listRobots = RobotAnims.Instance.GetRobotListForAnim((eCustomRobotAnimTypes)i);
				objAnimInfo[i] = listRobots[UnityEngine.Random.Range(0, listRobots.Count)].ToLower();
			}
			else if (Equals("copy", objAnimInfo[i]))
			{
				if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
				{
					objAnimInfo[i] = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotAnimInfo[i].ToLower();
				}
				else
				{
					// Copying from a stock robot also fills slots 6 to 9 with the robot listed in
					// unique_heavy_moves.txt, or with an empty string if it is not listed. When
					// this happens below index 6, any random or copy rule still waiting in those
					// slots is replaced before the loop reaches it.
					objAnimInfo[i] = SecureData.UserData.Instance.SelectedRobot.RobotName;
					string sHeavyMoves = HeavyMovesAreOf(SecureData.UserData.Instance.SelectedRobot.RobotName);
					objAnimInfo[6] = sHeavyMoves;
					objAnimInfo[7] = sHeavyMoves;
					objAnimInfo[8] = sHeavyMoves;
					objAnimInfo[9] = sHeavyMoves;
				}
			}
		}
	}

	/// <summary>
	/// Turns noOfParts parts into elemental parts of elementType at the first positions of
	/// Utility.GenerateRandomIntArray(6), each with a random robot part from cat. League value 4 is
	/// the same elemental marker ImplementPartsRandomRule writes. The object is changed in place,
	/// not reassigned.
	/// </summary>
	public static void GenerateElementalParts(ref CustomRobotData objCRData, eElement elementType, int noOfParts, eRobotCategory cat)
	{
		List<int> listIndexes = Utility.GenerateRandomIntArray(6);
		for (int i = 0; i < noOfParts; i++)
		{
			objCRData.CustomRobotPartInfo[listIndexes[i]] = CRobotsInfo.Instance.GetRandomRobotPartFromCategory(cat).robot_name;
			objCRData.CustomRobotPartLeague[listIndexes[i]] = 4;
			objCRData.CustomRobotPartElement[listIndexes[i]] = (int)elementType;
		}
	}

	/// <summary>
	/// Returns an element related to the robot's elemental part through RPSsystem: ADV gives the
	/// previous element, DISADV the next, N_SAME the same one, and N_OPP two steps back. Stock
	/// robots, custom robots without an elemental part and unknown conditions give NONE.
	/// </summary>
	public static eElement GetConditionalElement(RobotInfo roboInfo, eRpsElementCond cond)
	{
		if (!roboInfo.IsCustomRobot)
		{
			return eElement.NONE;
		}
		eElement ePartElement = roboInfo.CustomRobotData.IsAnyPartElement();
		if (ePartElement == eElement.NONE)
		{
			return eElement.NONE;
		}
		switch (cond)
		{
		case eRpsElementCond.ADV:
			return RPSsystem.Instance.GetPrevElement(ePartElement);
		case eRpsElementCond.DISADV:
			return RPSsystem.Instance.GetNextElement(ePartElement);
		case eRpsElementCond.N_SAME:
			return ePartElement;
		case eRpsElementCond.N_OPP:
			return RPSsystem.Instance.GetPrevElement(RPSsystem.Instance.GetPrevElement(ePartElement));
		default:
			return eElement.NONE;
		}
	}

	/// <summary>
	/// Reads the file on every call and returns column 1 of the first line whose column 0 matches
	/// robot, ignoring case and spaces; lines starting with # are skipped, and no match gives an
	/// empty string.
	/// </summary>
	private static string HeavyMovesAreOf(string robot)
	{
		string sFileData = Utility.GetFileData("config/animation/unique_heavy_moves.txt");
		string[] sLines = Split(sFileData, '\n', false);
		foreach (string sLine in sLines)
		{
			if (sLine.StartsWith("#"))
			{
				continue;
			}
			string[] sValues = Split(sLine, ',', false);
			if (Equals(sValues[0], robot))
			{
				return sValues[1];
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Stores 0 or 1 under BYORTUTORIAL_ACTIVE; unlike the inverted tutorial flags below, it can be
	/// cleared again.
	/// </summary>
	public static bool BYORTutorialModeActive
	{
		get
		{
			m_bTutorialModeActive = System.Convert.ToBoolean(CustomPlayerPref.GetInt("BYORTUTORIAL_ACTIVE"));
			return m_bTutorialModeActive;
		}
		set
		{
			m_bTutorialModeActive = value;
			CustomPlayerPref.SetInt("BYORTUTORIAL_ACTIVE", System.Convert.ToInt32(m_bTutorialModeActive), true);
		}
	}

	/// <summary>
	/// Inverted flag: the key records that the tutorial is done, so a stored 0 reads as active. Any
	/// assignment stores 1, so setting this to true still ends the tutorial. The moves, ladder,
	/// challenge and personalize flags below work the same way.
	/// </summary>
	public static bool bIsPaintShopTutorialActive
	{
		get
		{
			return !System.Convert.ToBoolean(CustomPlayerPref.GetInt("IsPaintShopTutorialActive"));
		}
		set
		{
			CustomPlayerPref.SetInt("IsPaintShopTutorialActive", 1, true);
		}
	}

	public static bool bIsMovesTutorialActive
	{
		get
		{
			return !System.Convert.ToBoolean(CustomPlayerPref.GetInt("IsMovesTutorialActive"));
		}
		set
		{
			CustomPlayerPref.SetInt("IsMovesTutorialActive", 1, true);
		}
	}

	public static bool bIsLadderBadgeActive
	{
		get
		{
			return !System.Convert.ToBoolean(CustomPlayerPref.GetInt("IsLadderTutorialActive"));
		}
		set
		{
			CustomPlayerPref.SetInt("IsLadderTutorialActive", 1, true);
		}
	}

	public static bool bIsChallengeBadgeActive
	{
		get
		{
			return !System.Convert.ToBoolean(CustomPlayerPref.GetInt("IsChallengeTutorialActive"));
		}
		set
		{
			CustomPlayerPref.SetInt("IsChallengeTutorialActive", 1, true);
		}
	}

	/// <summary>
	/// Empty when the key is missing; this text is embedded in the local push reward analytics
	/// event.
	/// </summary>
	public static string LastFightPlayedStats
	{
		get
		{
			if (CustomPlayerPref.HasKey("LAST_FIGHT_PLAYED_STATS_RGA"))
			{
				return CustomPlayerPref.GetString("LAST_FIGHT_PLAYED_STATS_RGA");
			}
			return string.Empty;
		}
		set
		{
			CustomPlayerPref.SetString("LAST_FIGHT_PLAYED_STATS_RGA", value, true);
		}
	}

	public static string LastChampionshipFightPlayedStats
	{
		get
		{
			if (CustomPlayerPref.HasKey("LAST_CHAMP_FIGHT_PLAYED_STATS_RGA"))
			{
				return CustomPlayerPref.GetString("LAST_CHAMP_FIGHT_PLAYED_STATS_RGA");
			}
			return string.Empty;
		}
		set
		{
			CustomPlayerPref.SetString("LAST_CHAMP_FIGHT_PLAYED_STATS_RGA", value, true);
		}
	}

	/// <summary>
	/// The three push reward flags store 0 or 1 and can be set back to false, unlike the inverted
	/// tutorial flags.
	/// </summary>
	public static bool IsFirstPushRewardRecieved
	{
		get
		{
			m_bIsFirstPushRewardRecieved = System.Convert.ToBoolean(CustomPlayerPref.GetInt("FIRST_PUSH_REWARD_RECIEVED"));
			return m_bIsFirstPushRewardRecieved;
		}
		set
		{
			m_bIsFirstPushRewardRecieved = value;
			CustomPlayerPref.SetInt("FIRST_PUSH_REWARD_RECIEVED", System.Convert.ToInt32(m_bIsFirstPushRewardRecieved), true);
		}
	}

	public static bool IsSecondPushRewardRecieved
	{
		get
		{
			m_bIsSecondPushRewardRecieved = System.Convert.ToBoolean(CustomPlayerPref.GetInt("SECOND_PUSH_REWARD_RECIEVED"));
			return m_bIsSecondPushRewardRecieved;
		}
		set
		{
			m_bIsSecondPushRewardRecieved = value;
			CustomPlayerPref.SetInt("SECOND_PUSH_REWARD_RECIEVED", System.Convert.ToInt32(m_bIsSecondPushRewardRecieved), true);
		}
	}

	public static bool IsThirdPushRewardRecieved
	{
		get
		{
			m_bIsThirdPushRewardRecieved = System.Convert.ToBoolean(CustomPlayerPref.GetInt("THIRD_PUSH_REWARD_RECIEVED"));
			return m_bIsThirdPushRewardRecieved;
		}
		set
		{
			m_bIsThirdPushRewardRecieved = value;
			CustomPlayerPref.SetInt("THIRD_PUSH_REWARD_RECIEVED", System.Convert.ToInt32(m_bIsThirdPushRewardRecieved), true);
		}
	}

	public static bool bIsPersonalizeTutorialActive
	{
		get
		{
			return !System.Convert.ToBoolean(CustomPlayerPref.GetInt("IsPersonalizeTutorialActive"));
		}
		set
		{
			CustomPlayerPref.SetInt("IsPersonalizeTutorialActive", 1, true);
		}
	}

	public static string LastEquippedCustomRobot
	{
		get
		{
			return CustomPlayerPref.GetString("Last_Equipped_Custom_Robot");
		}
		set
		{
			CustomPlayerPref.SetString("Last_Equipped_Custom_Robot", value, true);
		}
	}

	/// <summary>
	/// Not inverted, unlike the other tutorial flags; the setter stores 0 or 1 through
	/// Convert.ToInt16.
	/// </summary>
	public static bool bIsInboxTutorialActive
	{
		get
		{
			return System.Convert.ToBoolean(CustomPlayerPref.GetInt("IsInboxTutorialActive"));
		}
		set
		{
			int iValue = System.Convert.ToInt16(value);
			CustomPlayerPref.SetInt("IsInboxTutorialActive", iValue, true);
		}
	}

	/// <summary>
	/// Ends the first-time flow: the state becomes NONE, which also sets the NONE marker key, and
	/// every tutorial flag is written. The inverted flags store 1 whatever value is given, so
	/// assigning false still marks them complete.
	/// </summary>
	public static void DISABLEDFTUE()
	{
		CurrTutorialState = eTutorialStates.NONE;
		BYORTutorialModeActive = false;
		bIsPaintShopTutorialActive = false;
		bIsMovesTutorialActive = false;
		bIsLadderBadgeActive = false;
		bIsChallengeBadgeActive = false;
		bIsPersonalizeTutorialActive = false;
	}

	/// <summary>
	/// Ads are off only while the BYOR tutorial is active.
	/// </summary>
	public static bool EnableAds
	{
		get
		{
			if (BYORTutorialModeActive)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Applies the reward in rewardDataPayload. It returns false only when the payload or its
	/// REWARD object is missing; an unknown rwd still returns true without granting anything. Cash,
	/// coins and steel are added for any quantity, while elemental currency and shards need a
	/// quantity above 0. Analytics go out for every type except steel, and only while gRGAEnable is
	/// set.
	/// </summary>
	public static bool ProcessRewardData()
	{
		// The as cast yields null for any payload that is not a JSON object, and that leads to the
		// false return at the end.
		Dictionary<string, object> dictPayload = ZalreLia.Utilities.Json.Deserialize(rewardDataPayload) as Dictionary<string, object>;
		if (dictPayload != null && dictPayload.ContainsKey("REWARD"))
		{
			Dictionary<string, object> dictReward = dictPayload["REWARD"] as Dictionary<string, object>;
			if (dictReward != null)
			{
				string sReward = null;
				string sQty = null;
				if (Debug.isDebugBuild)
				{
					Debug.Log("rwd = " + sReward + "qty = " + sQty);
				}
				if (dictReward.ContainsKey("rwd"))
				{
					sReward = dictReward["rwd"].ToString();
				}
				if (dictReward.ContainsKey("qty"))
				{
					sQty = dictReward["qty"].ToString();
				}
				// A missing or empty qty counts as 0.
				int iQty = (sQty == null || sQty.Length < 1) ? 0 : Convert.ToInt32(sQty);
				if (sReward == "cash")
				{
					// When the resource tracker is enabled, the grant is reported before the
					// balance changes, with the mode key set to -1 and the source key set to the
					// granted amount.
					if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
					{
						Dictionary<string, long> dictResources = new Dictionary<string, long>();
						dictResources.Add("MODE_REWARD_GOLD_COINS", -1L);
						dictResources.Add("GOLD_COINS_SOURCE", (long)iQty);
						RGGameOfWhalesManager.Converting("GAME_MODE", dictResources);
					}
					SecureData.UserData.Instance.Balance.AddCash(iQty);
					if (gRGAEnable)
					{
						RalletecMobileAnalyticsManager.getInstance().SendEvent("Push_Notification", "currency;" + iQty.ToString() + ";;;;;;;;;Source", "3", iQty.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
					}
				}
				else if (sReward == "coins")
				{
					if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
					{
						Dictionary<string, long> dictResources = new Dictionary<string, long>();
						dictResources.Add("MODE_REWARD_SILVER_COINS", -1L);
						dictResources.Add("SILVER_COINS_SOURCE", (long)iQty);
						RGGameOfWhalesManager.Converting("GAME_MODE", dictResources);
					}
					SecureData.UserData.Instance.Balance.AddCoins(iQty);
					if (gRGAEnable)
					{
						RalletecMobileAnalyticsManager.getInstance().SendEvent("Push_Notification", "currency;" + iQty.ToString() + ";;;;;;;;;Source", "1", iQty.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
					}
				}
				else if (sReward == "fire" || sReward == "darkmatter" || sReward == "electric" || sReward == "ice")
				{
					// rwd is one of four lowercase element names, upper-cased to match the enum,
					// so fire parses as FIRE.
					eElement eRewardElement = (eElement)Enum.Parse(typeof(eElement), sReward.Trim().ToUpper());
					if (iQty > 0)
					{
						SecureData.UserData.Instance.Balance.AddElementalCurrency(eRewardElement, iQty);
					}
					if (gRGAEnable)
					{
						RalletecMobileAnalyticsManager.getInstance().SendEvent("Push_Notification", "currency;" + iQty.ToString() + ";;;;;;;;;Source", "1", iQty.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
					}
				}
				else if (sReward == "shards")
				{
					// Shards arrive as a gacha card in the inventory rather than as a balance
					// change.
					if (iQty > 0)
					{
						GachaCard objCard = new GachaCard();
						objCard.CardType = eCardType.Shards;
						objCard.Item = "shards";
						objCard.SubItem = string.Empty;
						objCard.Qty = iQty;
						GachaInventoryData.Instance.AddGachaCard(objCard);
					}
					if (gRGAEnable)
					{
						RalletecMobileAnalyticsManager.getInstance().SendEvent("Push_Notification", "shards;" + iQty.ToString() + ";;;;;;;;;Source", "1", iQty.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
					}
				}
				else if (sReward == "steel")
				{
					// Steel sends no analytics event, unlike the other reward types.
					SecureData.UserData.Instance.Balance.AddSteel(iQty);
				}
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Applies the reward in localPushPayload, a '|' separated record. Field 1 is the type, 2 the
	/// item, 3 the part name, 4 the league and 5 the quantity, or the element for elemental parts.
	/// Coin and cash rewards need a positive amount; Energy, Part and Booster with at least three
	/// fields always count as rewarded. It returns true only when something was granted, and
	/// analytics are sent only then.
	/// </summary>
	public static bool ProcessLocalPushRewardData()
	{
		bool bRewarded = false;
		if (!string.IsNullOrEmpty(localPushPayload))
		{
			// For example, x|Currency|coins|||500 splits into six fields and grants 500 coins from
			// field 5.
			string[] sData = localPushPayload.Split(new char[] { '|' });
			switch (sData[1])
			{
			case "Currency":
				if (sData[2] == "coins")
				{
					int iCoins = Convert.ToInt32(sData[5]);
					if (iCoins > 0)
					{
						if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
						{
							Dictionary<string, long> dictResources = new Dictionary<string, long>();
							dictResources.Add("LOCAL_PUSH_REWARD_SILVER_COINS", -1L);
							dictResources.Add("SILVER_COINS_SOURCE", (long)iCoins);
							RGGameOfWhalesManager.Converting("LOCAL_PUSH_REWARD", dictResources);
						}
						SecureData.UserData.Instance.Balance.AddCoins(iCoins);
						bRewarded = true;
					}
				}
				else if (sData[2] == "cash")
				{
					int iCash = Convert.ToInt32(sData[5]);
					if (iCash > 0)
					{
						if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
						{
							Dictionary<string, long> dictResources = new Dictionary<string, long>();
							dictResources.Add("LOCAL_PUSH_REWARD_GOLD_COINS", -1L);
							dictResources.Add("GOLD_COINS_SOURCE", (long)iCash);
							RGGameOfWhalesManager.Converting("LOCAL_PUSH_REWARD", dictResources);
						}
						SecureData.UserData.Instance.Balance.AddCash(iCash);
						bRewarded = true;
					}
				}
				break;
			// The energy card takes its item from field 2 and its quantity from field 5, with no
			// positive check.
			case "Energy":
				GachaCard objEnergyCard = new GachaCard();
				objEnergyCard.CardType = eCardType.EnergyCore;
				objEnergyCard.Item = sData[2].ToString();
				objEnergyCard.SubItem = string.Empty;
				objEnergyCard.Qty = Convert.ToInt32(sData[5]);
				GachaInventoryData.Instance.AddGachaCard(objEnergyCard);
				bRewarded = true;
				break;
			case "Booster":
				if (sData.Length < 3)
				{
					break;
				}
				GachaCard objBoosterCard = new GachaCard();
				objBoosterCard.CardType = eCardType.Booster;
				objBoosterCard.Item = sData[2].ToString();
				objBoosterCard.SubItem = string.Empty;
				objBoosterCard.Qty = Convert.ToInt32(sData[5]);
				GachaInventoryData.Instance.AddGachaCard(objBoosterCard);
				bRewarded = true;
				break;
			case "Part":
				string sPartName = sData[3].ToLower();
				// The part type is upper-cased before parsing, but the league field must match the
				// eLeague name's casing exactly. The part name is lowercased, and owned parts are
				// saved right after the add.
				eBodyPartType ePartType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), sData[2].ToUpper());
				eLeague ePartLeague = (eLeague)Enum.Parse(typeof(eLeague), sData[4]);
				if (ePartLeague == eLeague.ELEMENTAL)
				{
					// For elemental parts, field 5 holds an element name rather than a quantity.
					eElement ePartElement = (eElement)Enum.Parse(typeof(eElement), sData[5]);
					COwnedPartsInfo.Instance.AddPartInOwnedList(sPartName, ePartType, ePartLeague, ePartElement);
				}
				else
				{
					COwnedPartsInfo.Instance.AddPartInOwnedList(sPartName, ePartType, ePartLeague, eElement.NONE);
				}
				COwnedPartsInfo.Instance.SaveDataToPrefs();
				bRewarded = true;
				break;
			}
			if (bRewarded && gRGAEnable)
			{
				string sType = sData[1];
				string sItem = sData[2];
				string sQty = sData[5];
				string sSubItem = sData[3];
				string sLeague = sData[4];
				string sAccBal = string.Empty;
				string sCurrName = string.Empty;
				string sCurrValue = string.Empty;
				string sSource = string.Empty;
				// Balance, currency id and source are filled only for cash and coin items; other
				// rewards send these fields empty.
				if (sItem == "cash")
				{
					sAccBal = SecureData.UserData.Instance.Balance.Cash.ToString();
					sCurrName = "3";
					sCurrValue = sData[5];
					sSource = "Source";
				}
				else if (sItem == "coins")
				{
					sAccBal = SecureData.UserData.Instance.Balance.Coins.ToString();
					sCurrName = "1";
					sCurrValue = sData[5];
					sSource = "Source";
				}
				// The event text joins the raw payload, both last-fight stats strings and the
				// parsed fields with ';', leaving one empty field before the source.
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Push_Note_Reward_Claim", "Local;" + localPushPayload + ";" + LastChampionshipFightPlayedStats + ";" + LastFightPlayedStats + ";" + sType + ";" + sItem + ";" + sQty + ";" + sSubItem + ";" + sLeague + ";;" + sSource, sCurrName, sCurrValue, sAccBal);
			}
			return bRewarded;
		}
		return false;
	}

	public static bool IsItOldPlayer()
	{
		return false;
	}

	/// <summary>
	/// Localized label for the part type through BaseScreen.GetValueText; any type not listed gives
	/// an empty string.
	/// </summary>
	public static string GetPartLocalization(eBodyPartType eSelPartType)
	{
		string sText = string.Empty;
		switch (eSelPartType)
		{
		case eBodyPartType.HEAD:
			sText = BaseScreen.GetValueText("head_btn_text");
			break;
		case eBodyPartType.TORSO:
			sText = BaseScreen.GetValueText("torso_btn_text");
			break;
		case eBodyPartType.L_HANDS:
			sText = BaseScreen.GetValueText("left_hand_text");
			break;
		case eBodyPartType.R_HANDS:
			sText = BaseScreen.GetValueText("right_hand_text");
			break;
		case eBodyPartType.L_LEGS:
			sText = BaseScreen.GetValueText("left_leg_text");
			break;
		case eBodyPartType.R_LEGS:
			sText = BaseScreen.GetValueText("right_leg_text");
			break;
		}
		return sText;
	}

	/// <summary>
	/// Formats the ability text from PrimaryValue, rounding up with CeilToInt. SteelBulwark 0.25
	/// shows 25, Reconstruction 2.5 shows 10, and SwiftStrikes 1.25 shows 25 (125 minus 100).
	/// Invincible uses a fixed English string, and unlisted abilities give empty text.
	/// </summary>
	public static string GetLegendAbilityText(eRobotAbility ability, RobotAbilityValues val)
	{
		string sText = string.Empty;
		switch (ability)
		{
		case eRobotAbility.CorrosiveFists:
			sText = string.Format(BaseScreen.GetValueText("full_upgrade_achieved_legend_subtitle2_text"), val.PrimaryValue);
			break;
		case eRobotAbility.PowerDrain:
			sText = string.Format(BaseScreen.GetValueText("full_upgrade_achieved_legend_subtitle3_text"), val.PrimaryValue);
			break;
		case eRobotAbility.ShowStopper:
			sText = BaseScreen.GetValueText("full_upgrade_achieved_legend_subtitle4_text");
			break;
		case eRobotAbility.SteelBulwark:
			sText = string.Format(BaseScreen.GetValueText("full_upgrade_achieved_legend_subtitle5_text"), Mathf.CeilToInt(val.PrimaryValue * 100f));
			break;
		case eRobotAbility.Reconstruction:
			sText = string.Format(BaseScreen.GetValueText("full_upgrade_achieved_legend_subtitle_text"), Mathf.CeilToInt(val.PrimaryValue * 4f));
			break;
		case eRobotAbility.SwiftStrikes:
			sText = string.Format(BaseScreen.GetValueText("full_upgrade_achieved_legend_subtitle6_text"), Mathf.CeilToInt(val.PrimaryValue * 100f) - 100);
			break;
		case eRobotAbility.Invincible:
			sText = "Invincible Ability Unlocked !!";
			break;
		}
		return sText;
	}

	/// <summary>
	/// Fills the localized description, keyed by the lowercased mod name plus _desc, from
	/// ModSystem's '|' separated values for that potency. Each mod takes its own fields:
	/// FINAL_BREATH needs three, and CRIT_DMG_TO_HEALTH uses only the second. Other mods give an
	/// empty string.
	/// </summary>
	public static string GeModDescText(eMods eMod, ePotency ePotency)
	{
		string[] sValues = ModSystem.Instance.GetModValues(eMod, ePotency).Split(new char[] { '|' });
		switch (eMod)
		{
		case eMods.INCREASE_LP_DMG:
			return string.Format(BaseScreen.GetValueText(eMod.ToString().ToLower() + "_desc"), sValues[0], sValues[1]);
		case eMods.REDUCE_OPP_HEALTH:
			return string.Format(BaseScreen.GetValueText(eMod.ToString().ToLower() + "_desc"), sValues[0], sValues[1]);
		case eMods.FINAL_BREATH:
			return string.Format(BaseScreen.GetValueText(eMod.ToString().ToLower() + "_desc"), sValues[0], sValues[1], sValues[2]);
		case eMods.CRIT_DMG_TO_HEALTH:
			return string.Format(BaseScreen.GetValueText(eMod.ToString().ToLower() + "_desc"), sValues[1]);
		case eMods.INCREASE_LP_HP_DMG:
			return string.Format(BaseScreen.GetValueText(eMod.ToString().ToLower() + "_desc"), sValues[0]);
		case eMods.PERFECT_BLOCK:
			return string.Format(BaseScreen.GetValueText(eMod.ToString().ToLower() + "_desc"), sValues[0]);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Creates and saves a player robot in slotID with tier UW1 and zero HPS. Each of the six parts
	/// comes from the same position in the four arrays, which need at least six entries. Owned
	/// parts, owned animations and the robot are then saved in that order.
	/// </summary>
	public static void CreateNewByorRobot(int slotID, string[] custom_robot_part_info, int[] custom_robot_part_league, int[] custom_robot_part_element, int[] custom_robot_part_index, string displayName = "PlayerBot")
	{
		CustomRobotData objCRData = new CustomRobotData();
		objCRData.CustomRobotHPS = new APS(0f, 0f, 0f);
		objCRData.CustomRobotSlot = slotID;
		objCRData.CustomRobotTier = eTier.UW1;
		objCRData.CustomRobotDisplayName = displayName;
		for (int i = 0; i < 6; i++)
		{
			objCRData.CustomRobotPartInfo[i] = custom_robot_part_info[i];
			objCRData.CustomRobotPartIndex[i] = custom_robot_part_index[i];
			objCRData.CustomRobotPartLeague[i] = custom_robot_part_league[i];
			objCRData.CustomRobotPartElement[i] = custom_robot_part_element[i];
			// Position i is equipped as body part (eBodyPartType)i, so the arrays must follow the
			// body part enum's order.
			COwnedPartsInfo.Instance.EquipPart(custom_robot_part_info[i], (eBodyPartType)i, custom_robot_part_index[i], slotID);
		}
		for (int i = 0; i < 11; i++)
		{
			// Slots 2, 3 and 5 never get a random animation. Any other empty slot gets one, which
			// is also added to the owned animations and equipped.
			if (string.IsNullOrEmpty(objCRData.CustomRobotAnimInfo[i]) && i != 2 && i != 3 && i != 5)
			{
				string sAnim = RobotAnims.Instance.GetRandomAnim((eCustomRobotAnimTypes)i);
				objCRData.CustomRobotAnimInfo[i] = sAnim;
				OwnedAnims.Instance.AddAnimInOwnedList((eCustomRobotAnimTypes)i, sAnim, 1);
				OwnedAnims.Instance.EquipAnim((eCustomRobotAnimTypes)i, sAnim);
			}
			// Slots 2 and 3 copy slot 1, which the ascending loop has already filled by this
			// point.
			if (i == 2 || i == 3)
			{
				objCRData.CustomRobotAnimInfo[i] = objCRData.CustomRobotAnimInfo[1];
			}
			// Any slot still empty, such as slot 5 when nothing set it, falls back to bluebot.
			if (string.IsNullOrEmpty(objCRData.CustomRobotAnimInfo[i]))
			{
				objCRData.CustomRobotAnimInfo[i] = "bluebot";
			}
		}
		COwnedPartsInfo.Instance.SaveDataToPrefs();
		OwnedAnims.Instance.SaveAnimDataToPrefs();
		CustomRobotHandler.Instance.SaveCustomRobot(objCRData);
	}

	/// <summary>
	/// Adds one booster card of the given quantity; a buff not listed leaves Item unset.
	/// </summary>
	public static void PutBuffToInventory(eTappableBuff buff, int qty = 1)
	{
		GachaCard objCard = new GachaCard();
		objCard.CardType = eCardType.Booster;
		objCard.SubItem = string.Empty;
		objCard.Qty = qty;
		switch (buff)
		{
		case eTappableBuff.DOUBLE_DAMAGE:
			objCard.Item = "doubledamage";
			break;
		case eTappableBuff.FULL_BATTLEGUAGE:
			objCard.Item = "fullbattlegauge";
			break;
		case eTappableBuff.FULL_DEFENSE:
			objCard.Item = "fulldefense";
			break;
		case eTappableBuff.FULL_HEALTH:
			objCard.Item = "fullhealth";
			break;
		}
		GachaInventoryData.Instance.AddGachaCard(objCard);
	}

	public static string GetRandomArenaName()
	{
		return arenaNames[UnityEngine.Random.Range(0, arenaNames.Length)];
	}

	/// <summary>
	/// Joins the sub-event and ten parameters with ';' into one string of eleven fields, so empty
	/// parameters still hold their position; Boost_Used with buffs a and b becomes Boost_Used;a;b;;
	/// followed by the rest.
	/// </summary>
	public static void SendRGA(string sEventName, string sSubEventName, string sParam1, string sParam2, string sParam3, string sParam4, string sParam5, string sParam6, string sParam7, string sParam8, string sParam9, string sParam10, string sCurrName, string sCurrValue, string sAccBal)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(sSubEventName);
		sb.Append(";");
		sb.Append(sParam1);
		sb.Append(";");
		sb.Append(sParam2);
		sb.Append(";");
		sb.Append(sParam3);
		sb.Append(";");
		sb.Append(sParam4);
		sb.Append(";");
		sb.Append(sParam5);
		sb.Append(";");
		sb.Append(sParam6);
		sb.Append(";");
		sb.Append(sParam7);
		sb.Append(";");
		sb.Append(sParam8);
		sb.Append(";");
		sb.Append(sParam9);
		sb.Append(";");
		sb.Append(sParam10);
		RalletecMobileAnalyticsManager.getInstance().SendEvent(sEventName, sb.ToString(), sCurrName, sCurrValue, sAccBal);
	}

	// Components
	public class ScreenBackInfo
	{
		/// <summary>
		/// One back-stack entry: current and previous screen names, an attached object, the scene
		/// to load next and two controller numbers.
		/// </summary>
		public ScreenBackInfo(string curScreen, string prevScreen, object obj, string nextSceneToLoad, int curContoller, int prevContoller)
		{
			m_CurrentScreen = curScreen;
			m_PreviousScreen = prevScreen;
			m_object = obj;
			m_NextSceneToLoad = nextSceneToLoad;
			m_CurContoller = curContoller;
			m_PrevContoller = prevContoller;
		}

		public string	m_CurrentScreen = null;
		public string	m_PreviousScreen = null;
		public object	m_object = null;
		public string	m_NextSceneToLoad = string.Empty;
		public int		m_CurContoller = 0;
		public int		m_PrevContoller = 0;
	}

	public static class LastScreenInfo
	{
		/// <summary>
		/// Plain static holders with pass-through properties; nothing in LastScreenInfo is
		/// persisted.
		/// </summary>
		private static string m_ScreenNameNavigateFrom = string.Empty;
		private static string m_CurrentScreen = null;
		private static int m_iIndex = 0;
		private static int m_iSubIndex = 0;
		private static int m_Contoller = 0;

		public static string CurrentScreen
		{
			get { return m_CurrentScreen; }
			set { m_CurrentScreen = value; }
		}

		public static string NameNavigateFromScreen
		{
			get { return m_ScreenNameNavigateFrom; }
			set { m_ScreenNameNavigateFrom = value; }
		}

		public static int Index
		{
			get { return m_iIndex; }
			set { m_iIndex = value; }
		}

		public static int SubIndex
		{
			get { return m_iSubIndex; }
			set { m_iSubIndex = value; }
		}

		public static int Contoller
		{
			get { return m_Contoller; }
			set { m_Contoller = value; }
		}
	}

	public static class TutorialScreenInfo
	{
		/// <summary>
		/// Mixes in-memory values, such as the bubble counters and the shown-screen array that
		/// reset with the process, with pref-backed properties that read and write CustomPlayerPref
		/// on every access.
		/// </summary>
		public static bool m_bTutorialPopUpActive;
		public static int m_bIsLastFightWon;

		private static eTutorialNotification m_TutorialNotification = eTutorialNotification.TN_1;
		private static bool m_bTutorialModeActive = false;
		private static bool m_bIsFirstTimeTournament = false;
		/// <summary>
		/// One flag per tutorial screen, indexes 0 to 10.
		/// </summary>
		public static bool[] m_bTutorialScreenShown = new bool[11];
		public static bool bTutorialScreenInitilise = false;
		public static int UPGRADE_REWARD_FOR_INSTANT_DELEVERY = 1;
		public static int UPGRADE_REWARD_FOR_UPGRADE_PART = 1000;
		public static int BUFF_REWARD = 2;
		private static int m_iBubble3a = 0;
		private static int m_iBubble3b = 0;
		private static int m_iBubble4a = 0;
		private static int m_iBubble5a = 0;
		private static int m_iBubble5b = 0;
		private static int m_iBubble5c = 0;
		private static int m_iBubble6a = 0;
		private static int m_iBubble6b = 0;
		private static int m_iBubble7a = 0;
		private static int m_iBubble7b = 0;
		private static int m_iBubble9a = 0;
		private static bool m_bIsUpgradeFTUEActive = false;
		private static bool m_bDelayUpgradeFTUEByOneMatch = false;

		public static int iBubble3a
		{
			get { return m_iBubble3a; }
			set { m_iBubble3a = value; }
		}

		public static int iBubble3b
		{
			get { return m_iBubble3b; }
			set { m_iBubble3b = value; }
		}

		public static int iBubble4a
		{
			get { return m_iBubble4a; }
			set { m_iBubble4a = value; }
		}

		public static int iBubble5a
		{
			get { return m_iBubble5a; }
			set { m_iBubble5a = value; }
		}

		public static int iBubble5b
		{
			get { return m_iBubble5b; }
			set { m_iBubble5b = value; }
		}

		public static int iBubble5c
		{
			get { return m_iBubble5c; }
			set { m_iBubble5c = value; }
		}

		public static int iBubble6a
		{
			get { return m_iBubble6a; }
			set { m_iBubble6a = value; }
		}

		public static int iBubble6b
		{
			get { return m_iBubble6b; }
			set { m_iBubble6b = value; }
		}

		public static int iBubble7a
		{
			get { return m_iBubble7a; }
			set { m_iBubble7a = value; }
		}

		public static int iBubble7b
		{
			get { return m_iBubble7b; }
			set { m_iBubble7b = value; }
		}

		public static int iBubble9a
		{
			get { return m_iBubble9a; }
			set { m_iBubble9a = value; }
		}

		/// <summary>
		/// Stored as an int under IS_LAST_FIGHT_WON, not converted to a bool.
		/// </summary>
		public static int IsLastFightWon
		{
			get
			{
				m_bIsLastFightWon = CustomPlayerPref.GetInt("IS_LAST_FIGHT_WON");
				return m_bIsLastFightWon;
			}
			set
			{
				m_bIsLastFightWon = value;
				CustomPlayerPref.SetInt("IS_LAST_FIGHT_WON", m_bIsLastFightWon, true);
			}
		}

		public static bool bIsUpgradeFTUEActive
		{
			get
			{
				m_bIsUpgradeFTUEActive = System.Convert.ToBoolean(CustomPlayerPref.GetInt("UPGRADE_TUTORIAL_ACTIVE"));
				return m_bIsUpgradeFTUEActive;
			}
			set
			{
				m_bIsUpgradeFTUEActive = value;
				CustomPlayerPref.SetInt("UPGRADE_TUTORIAL_ACTIVE", System.Convert.ToInt32(m_bIsUpgradeFTUEActive), true);
			}
		}

		public static bool bDelayUpgradeFTUEByOneMatch
		{
			get
			{
				m_bDelayUpgradeFTUEByOneMatch = System.Convert.ToBoolean(CustomPlayerPref.GetInt("DELAY_UPGRADE_FTUE"));
				return m_bDelayUpgradeFTUEByOneMatch;
			}
			set
			{
				m_bDelayUpgradeFTUEByOneMatch = value;
				CustomPlayerPref.SetInt("DELAY_UPGRADE_FTUE", System.Convert.ToInt32(m_bDelayUpgradeFTUEByOneMatch), true);
			}
		}

		public static bool TutorialModeActive
		{
			get
			{
				m_bTutorialModeActive = System.Convert.ToBoolean(CustomPlayerPref.GetInt("TUTORIAL_ACTIVE"));
				return m_bTutorialModeActive;
			}
			set
			{
				m_bTutorialModeActive = value;
				CustomPlayerPref.SetInt("TUTORIAL_ACTIVE", System.Convert.ToInt32(m_bTutorialModeActive), true);
			}
		}

		public static bool IsFirstTimeTournamentActive
		{
			get
			{
				m_bIsFirstTimeTournament = System.Convert.ToBoolean(CustomPlayerPref.GetInt("FIRSTTIME_TOURNAMENT"));
				return m_bIsFirstTimeTournament;
			}
			set
			{
				m_bIsFirstTimeTournament = value;
				CustomPlayerPref.SetInt("FIRSTTIME_TOURNAMENT", System.Convert.ToInt32(m_bIsFirstTimeTournament), true);
			}
		}

		public static eTutorialNotification TutorialNotification
		{
			get
			{
				// Stored as the enum's int value; the TN_1 initializer is replaced on the first
				// read.
				m_TutorialNotification = (eTutorialNotification)CustomPlayerPref.GetInt("TUTORIAL_NOTIFICATION");
				return m_TutorialNotification;
			}
			set
			{
				m_TutorialNotification = value;
				int iValue = (int)m_TutorialNotification;
				CustomPlayerPref.SetInt("TUTORIAL_NOTIFICATION", iValue, true);
			}
		}

		public static bool IsCoinRewardForUpgradeGiven
		{
			get
			{
				bool bVal = System.Convert.ToBoolean(CustomPlayerPref.GetInt("CoinRewardForUpgradeGiven"));
				return bVal;
			}
			set
			{
				CustomPlayerPref.SetInt("CoinRewardForUpgradeGiven", System.Convert.ToInt32(value), true);
			}
		}

		public static bool IsCashRewardForInstallGiven
		{
			get
			{
				bool bVal = System.Convert.ToBoolean(CustomPlayerPref.GetInt("CashRewardForInstallGiven"));
				return bVal;
			}
			set
			{
				CustomPlayerPref.SetInt("CashRewardForInstallGiven", System.Convert.ToInt32(value), true);
			}
		}

		public static bool IsBuffRewarGiven
		{
			get
			{
				bool bVal = System.Convert.ToBoolean(CustomPlayerPref.GetInt("Key_Is_Buff_Reward_Given"));
				return bVal;
			}
			set
			{
				CustomPlayerPref.SetInt("Key_Is_Buff_Reward_Given", System.Convert.ToInt32(value), true);
			}
		}
	}

	#region RobotData
	/// <summary>
	/// Back stack behind PushScreen, PopScreen and GetScreenBackInfo; the last element is the top.
	/// </summary>
	public static List<ScreenBackInfo> m_ScreenBackInfo = new List<ScreenBackInfo>();
	public static RobotInfo		playerRobot;
	public static RobotInfo		opponentRobot;
	#endregion

	public static string		ArenaName								= string.Empty;
	public static bool			Equalized								= false;
	public static eRipOffLevel	aiRipOffLevel							= eRipOffLevel.Low;

	public static string		Testing_PlayerRobotName					= "noisyboy";
	public static string		Testing_OpponentRobotName				= "noisyboy";

	public static eCustomizationDecal Testing_playerDecal				= eCustomizationDecal.Base;
	public static eCustomizationDecal Testing_oppDecal					= eCustomizationDecal.Base;

	public static float			robotStartHealth						= 999.99f;

	public static PlayerSide	playerSide								= PlayerSide.Left;

	//Volume
	public static float			gMusicVol								= 0.5f;
	public static float			gSFXVol									= 0.75f;
	public static float			gCrowdVol								= 0.5f;

	public static float			gUpdateLoadingTipTime					= 3.0f;

	public static float			MaxAngleAllowed							= 40;
  public static int           iSetBannerID                            = -1;

	public static eLoadingType	eCurrLoadingType						= eLoadingType.NONE;
	/// <summary>
	/// Scene ReloadLevelOnSync sets to Menu3Dscene before it loads the Loading scene.
	/// </summary>
	public static string		NextLeveltoLoad							= "Menu3Dscene";
	public static string		inappToBuyFromMenu						= string.Empty;
	public static bool			silentInAppRequest						= false;
	
	//Game Launch Battery Recharge
	public static bool			gGameLunch								= true;

	//Back from Battery Popup
	public static bool			gFromBatteryPopup						= false;

    // ################################ R G A   D A T A ##################################################

    public static Dictionary<string, string> gRGAScreenEvent = new Dictionary<string, string>()
    {
        { "title_screen"                    , "Main_Menu"},
        { "myrobot_new"                     , "Robot_storage"},
        { "upgrade_internal_parts_new"      , "Upgrade"},
        { "customization"                   , "Paintshop"},
        { "tier_selection_screen_new"       , "Fight_Modes"},
        { "rewardscreen_update"             , "Fight Result"}

    };

    // ################################ B U I L D   P R E F E R E N C E S   D A T A ##################################################

	//New Game Balancing File
	public static bool			gIsRewardRestartPress = false;
	public static bool			gIsBuffFromWarningPopup = false;
	public static bool			gIsEqualizeFromWarningPopup = false;

	public static bool			gDisableEvents							= false;
	public static bool			gDisableFacebook						= false;
	public static bool			gPlayhavenEnable						= false;
	public static bool			gChartboostEnable						= true;
	public static bool			gFlurryEnable							= true;
	/// <summary>
	/// When false, ProcessRewardData and ProcessLocalPushRewardData skip their analytics events;
	/// grants still apply.
	/// </summary>
	public static bool			gRGAEnable								= true;
	public static bool			gAdColonyEnable							= true;
	public static bool			gAppLovinEnable							= true;
	public static bool			gSupersonicEnable						= true;
	public static bool			gHelpshiftEnable						= false;
	public static bool			gRateUsEnable							= true;
	public static bool			gMobileCoreEnable						= false;
	public static bool			gStickeezEnable							= false;
	public static bool			gNewsFeedEnable							= false;
	public static bool			gFuseboxxEnable							= false;
    public static bool			gGooglePlayGameServicesEnable			= true;

	public static string		CurrentDirectPurchesingId				= string.Empty;

	public static void OnGameVariablePluginInitialize()
	{
		hasGameBalancingFileUpdated = true;
		Debug.LogError("Game balancing file Downloaded");
	}

    /// <summary>
    /// Display name for one animation slot. Intro, rip-off and win put the upper-cased robot name
    /// before a header text, and special moves use the robot's localized special name. Heavy moves
    /// take their number from the enum's int value minus 5. Any other type gives an empty string.
    /// </summary>
    public static string GetMoveName(string robotName,eCustomRobotAnimTypes eAnimType)
    {
		string moveName = string.Empty;
		switch (eAnimType)
		{
			case eCustomRobotAnimTypes.INTRO: moveName = robotName.ToUpper() + " " + BaseScreen.GetValueText("intro_btn_txt"); break;
			
			case eCustomRobotAnimTypes.RIPOFF: moveName = robotName.ToUpper() + " " + BaseScreen.GetValueText(eAnimType.ToString().ToLower() + "_header_txt"); break;
			
			case eCustomRobotAnimTypes.WIN: moveName = robotName.ToUpper() + " " + BaseScreen.GetValueText(eAnimType.ToString().ToLower() + "_header_txt"); break;
			
			case eCustomRobotAnimTypes.SPECIAL_MOVE_1:
			case eCustomRobotAnimTypes.SPECIAL_MOVE_2:
			case eCustomRobotAnimTypes.SPECIAL_MOVE_3:  moveName = BaseScreen.GetValueText(robotName.ToLower() + "_special_name_text") + " " + BaseScreen.GetValueText("special_header_txt"); break;


			case eCustomRobotAnimTypes.HEAVY_MOVE_1:
			case eCustomRobotAnimTypes.HEAVY_MOVE_2:
			case eCustomRobotAnimTypes.HEAVY_MOVE_3:
			case eCustomRobotAnimTypes.HEAVY_MOVE_4:
			case eCustomRobotAnimTypes.HEAVY_MOVE_5:
                
				// An int value of 6 gives number 1 and the lookup key robotname_h1_move,
				// lowercased.
				int iHeavyMoveNo = (int)eAnimType - 5;
				string sHeavyMove = (robotName.ToLower() + "_h"+iHeavyMoveNo+"_move").ToLower();
				moveName = BaseScreen.GetValueText(sHeavyMove).ToUpper()  + " " + BaseScreen.GetValueText("heavy_move_text") + " " + iHeavyMoveNo;
				break;

            
		}
        return moveName;
    }

    /// <summary>
    /// Analytics fight label: R plus tier+1, then the fight number for tournament and ladder, so
    /// tier 0 fight 3 gives R1_Fight_3. Other modes append the free sparring difficulty instead.
    /// </summary>
    public static string GetFightDetailsForRGA()
    {
        string sFight = string.Empty;
        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT)
        {
            sFight = "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Fight_" + FightAnalysisData.Instance.TournamentFightNo;
        }
        else if (FightAnalysisData.Instance.FightModePlayed == eGameModes.LADDER)
        {
            sFight = "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Fight_" + FightAnalysisData.Instance.LadderFightNo;
        }
        else
        {
            // A difficulty not listed leaves the label as an empty string.
            switch (CareerScreen.eSelDifficulty)
            {
                case eFreeSparringDifficulty.PRACTICE:
                    sFight = "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Practice";
                    break;

                case eFreeSparringDifficulty.EASY:
                    sFight = "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Rookie";
                    break;

                case eFreeSparringDifficulty.MEDIUM:
                    sFight = "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Amateur";
                    break;

                case eFreeSparringDifficulty.HARD:
                    sFight = "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Pro";
                    break;
            }
        }
        return sFight;
    }
    /// <summary>
    /// Case-sensitive substring tests; metro is checked first, so a name containing both words
    /// gives metro.
    /// </summary>
    public static string GetAnimName(string robotName)
    {
        if (robotName.Contains("metro"))
        {
            return "metro";
        }
        else if (robotName.Contains("beast"))
        {
            return "beast";
        }
        return "robot";
    }
    
    /// <summary>
    /// Metro and beast names count as different bones, while IsExclusiveRobot checks beast alone.
    /// </summary>
    public static bool IsDifferentBones(string robotName)
    {
        if (robotName.Contains("metro") || robotName.Contains("beast"))
        {
            return true;
        }
        return false;
    }
    public static	bool IsExclusiveRobot(string robotName)
    {
        if (robotName.Contains("beast"))
        {
            return true;
        }
        return false;
    }
   
    
    /// <summary>
    /// Queues an inbox reward whose data is JSON built by hand, for example
    /// {"REWARD":{"cardtype":"Currency","qty":"5","item":"coins"}}; qty is written as a quoted
    /// string.
    /// </summary>
    public static void PushRewardToInBox(eRewardType rewardType,string item,int qty,string rwdName,string rwdDiscription)
    { 
        ZalreLia.InboxSystem.Reward objReward = new ZalreLia.InboxSystem.Reward();
        objReward.rewardName = rwdName;
        objReward.description = rwdDiscription;
        StringBuilder sb = new StringBuilder();
        sb.Append("{\"REWARD\":{\"cardtype\":\"").Append(rewardType.ToString()).Append("\",\"qty\":\"").Append(qty).Append("\",\"item\":\"").Append(item).Append("\"}").Append("}");
        objReward.rewardData = sb.ToString();
        ZalreLia.InboxSystem.InboxSystem.PushLocalRewardData(objReward);
    }
    /// <summary>
    /// Two-line tooltip, header then description, chosen by reward type. Names are '-' separated:
    /// parts are name-TYPE-LEAGUE with a fourth element field for elemental parts, legends are
    /// name-LEAGUE, and moves are robot-ANIMTYPE. A currency or boost name matching none of its
    /// tests keeps the text Empty.
    /// </summary>
    public static string GetTooltipText(RewardItem objItem)
    {
        string sMsg = "Empty";
        switch (objItem.m_type)
        {
           
            case eRewardType.Currency:
            if (Contains(objItem.m_name, "coin"))
            {
                sMsg = BaseScreen.GetValueText("tooltip15_hdr_silver") + "\n" + BaseScreen.GetValueText("tooltip15_desc_silver");
            }
            else if (Contains(objItem.m_name, "cash"))
            {
                sMsg = BaseScreen.GetValueText("tooltip16_hdr_gold") + "\n" + BaseScreen.GetValueText("tooltip16_desc_gold");
            }
            break;
           
            case eRewardType.Energycore:
            sMsg = BaseScreen.GetValueText("tooltip14_hdr_ecore") + "\n" + BaseScreen.GetValueText("tooltip14_desc_ecore");
            break;
           
            case eRewardType.Boost:
            if (Contains(objItem.m_name, "fullhealth"))
            {
                sMsg = BaseScreen.GetValueText("tooltip7_hdr_boostfh") + "\n" + BaseScreen.GetValueText("tooltip7_desc_boostfh");
            }
            else if (Contains(objItem.m_name, "fullbattlegauge"))
            {
                sMsg = BaseScreen.GetValueText("tooltip8_hdr_boostfbg") + "\n" + BaseScreen.GetValueText("tooltip8_desc_boostfbg");
            }
            else if (Contains(objItem.m_name, "doubledamage"))
            {
                sMsg = BaseScreen.GetValueText("tooltip6_hdr_boostdd") + "\n" + string.Format(BaseScreen.GetValueText("tooltip6_desc_boostdd"), TappableBuffsData.Instance.GetTappableBuffData(eTappableBuff.DOUBLE_DAMAGE).BuffActiveDuration);
            }
            else if (Contains(objItem.m_name, "fulldefense"))
            {
                sMsg = BaseScreen.GetValueText("tooltip9_hdr_boostfd") + "\n" + string.Format(BaseScreen.GetValueText("tooltip9_desc_boostfd"), TappableBuffsData.Instance.GetTappableBuffData(eTappableBuff.FULL_DEFENSE).BuffActiveDuration);
            }
            break;
           
            case eRewardType.Parts:
            // For example x-HEAD-GOLD gives name X, the localized head label and the localized
            // gold label.
            string[] sParts = objItem.m_name.Split(new char[] { '-' });
            string sPartName = sParts[0].ToUpper();
            string sPartType;
            string sPartLeague;
            eBodyPartType ePartType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), sParts[1].ToUpper());


			switch (ePartType)
			{
			
				case eBodyPartType.HEAD: sPartType = BaseScreen.GetValueText("HEAD").ToUpper(); break;
				
				case eBodyPartType.L_HANDS: sPartType = BaseScreen.GetValueText("L_HANDS").ToUpper(); break;
				
				case eBodyPartType.L_LEGS: sPartType =  BaseScreen.GetValueText("L_LEGS").ToUpper(); break;
		
				case eBodyPartType.R_HANDS: sPartType = BaseScreen.GetValueText("R_HANDS").ToUpper(); break;
				
				case eBodyPartType.R_LEGS: sPartType = BaseScreen.GetValueText("R_LEGS").ToUpper(); break;
				
				case eBodyPartType.TORSO: sPartType = BaseScreen.GetValueText("TORSO").ToUpper(); break;
                default: sPartType = "Empty"; break;
			}
            eLeague ePartLeague = (eLeague)Enum.Parse(typeof(eLeague), sParts[2].ToUpper());
            switch (ePartLeague)
            {
                case eLeague.BRONZE: sPartLeague = BaseScreen.GetValueText("bronze_text").ToUpper(); break;
                case eLeague.GOLD: sPartLeague = BaseScreen.GetValueText("gold_text").ToUpper(); break;
                case eLeague.PLATINUM: sPartLeague = BaseScreen.GetValueText("platinum_text").ToUpper(); break;
                case eLeague.SILVER: sPartLeague = BaseScreen.GetValueText("silver_text").ToUpper();break;
                case eLeague.ELEMENTAL:
                eElement eElement = (eElement)Enum.Parse(typeof(eElement), sParts[3].ToUpper());
                switch (eElement)
                {
                    case eElement.FIRE:  sPartLeague = BaseScreen.GetValueText("fire_text").ToUpper();break;
                    case eElement.DARKMATTER: sPartLeague = BaseScreen.GetValueText("darkmatter_text").ToUpper();break;
                    case eElement.ELECTRIC: sPartLeague = BaseScreen.GetValueText("electric_text").ToUpper();break;
                    case eElement.ICE: sPartLeague = BaseScreen.GetValueText("ice_text").ToUpper();break;
                    default: sPartLeague = "Empty"; break;
                }
                break;
                default: sPartLeague = "Empty"; break;
            }
            sMsg = BaseScreen.GetValueText("tooltip18_hdr_byor") + "\n" + sPartName + " " + sPartType + " " + sPartLeague;
            break;
           
            case eRewardType.Legend:
            string[] sLeg = objItem.m_name.Split(new char[] { '-' });
            string sLegName = sLeg[0].ToUpper();
            string sLegLeague;
            eLeague eLegLeague = (eLeague)Enum.Parse(typeof(eLeague), sLeg[1].ToUpper());
            // The stage shown is the league's int value plus one, so league value 0 shows stage 1.
            sLegLeague = BaseScreen.GetValueText("stage_text") + " " + ((int)eLegLeague + 1);
            sMsg = BaseScreen.GetValueText("tooltip19_hdr_legend") + "\n" + sLegName + " " + sLegLeague;
            break;
           
            case eRewardType.Modules:
            // Modules are named by an element, upper-cased before parsing; the header depends on
            // the element, and the description shows the module name twice.
            eElement eMod = (eElement)Enum.Parse(typeof(eElement), objItem.m_name.Trim().ToUpper());
            string sModName = BaseScreen.GetValueText(eMod.ToString().ToLower() + "_text");
            string sModDescription = "Empty";
            switch (eMod)
            {
                case eElement.FIRE:
                sModDescription = BaseScreen.GetValueText("tooltip2_hdr_firemod");break;
                case eElement.ICE:
                sModDescription = BaseScreen.GetValueText("tooltip3_hdr_icemod");break;
                case eElement.ELECTRIC:
                sModDescription = BaseScreen.GetValueText("tooltip4_hdr_elecmod");break;
                case eElement.DARKMATTER:
                sModDescription = BaseScreen.GetValueText("tooltip5_hdr_dmmod");break;
            }
            sMsg = sModDescription + "\n" + string.Format(BaseScreen.GetValueText("tooltip2_desc_mods"),sModName,sModName);
            break;
           
            case eRewardType.Moves:
            sMsg = "MOVE\n";
            string[] sMove = objItem.m_name.Split(new char[] { '-' });
            string sMoveName = sMove[0].ToLower();
            eCustomRobotAnimTypes eMoveAnimType = (eCustomRobotAnimTypes)Enum.Parse(typeof(eCustomRobotAnimTypes), sMove[1].ToUpper());
            sMsg += GetMoveName(sMoveName, eMoveAnimType);break;
           
            case eRewardType.Shards:
            sMsg = BaseScreen.GetValueText("tooltip11_hdr_ccore") + "\n" + BaseScreen.GetValueText("tooltip11_desc_ccore");
            break;
           
            case eRewardType.PvPEnergycore:
            sMsg = BaseScreen.GetValueText("tooltip1_hdr_pvpecore") + "\n" + BaseScreen.GetValueText("tooltip1_desc_pvpecore") ;
            break;
           
            case eRewardType.Steel:
            sMsg = BaseScreen.GetValueText("tooltip10_hdr_steel") + "\n" + BaseScreen.GetValueText("tooltip10_desc_steel") ;
            break;
           
            case eRewardType.Mod:
            // Mod names are two ints joined by '_', the mod and then the potency, for example 2_1,
            // cast straight to eMods and ePotency.
            string[] sModInfo = objItem.m_name.Split(new char[] { '_' });
            eMods eModElement = (eMods)ConvertToInt(sModInfo[0]);
            ePotency ePotencyType = (ePotency)ConvertToInt(sModInfo[1]);
            sMsg = "MOD\n" + BaseScreen.GetValueText(eModElement.ToString().ToLower() + "_header") + " " + BaseScreen.GetValueText(ePotencyType.ToString().ToLower() + "_text");
            break;
           
            case eRewardType.Core:
            sMsg = BaseScreen.GetValueText("tooltip12_hdr_rcore") + "\n" + BaseScreen.GetValueText("tooltip12_desc_rcore") ;
            break;
           
            default: sMsg = "Empty"; break;
        }

        return sMsg;
    }
    /// <summary>
    /// Counterpart of GetTooltipText that returns only the display name, using the same name
    /// formats.
    /// </summary>
    public static string GetRewardItemName(RewardItem _item)
    {
        switch (_item.m_type)
        {
            case eRewardType.Currency:
                if (Contains(_item.m_name, "coin"))
                {
                    return BaseScreen.GetValueText("silver_coins_text").ToUpper();
                }
                else if (Contains(_item.m_name, "cash"))
                {
                    return BaseScreen.GetValueText("gold_coins_text").ToUpper();
                }
                break;
            case eRewardType.Energycore: return BaseScreen.GetValueText("energy_core_txt").ToUpper();
            case eRewardType.Boost:
                if (Contains(_item.m_name, "fullhealth"))
                {
                    return BaseScreen.GetValueText("boost_fh").ToUpper();
                }
                else if (Contains(_item.m_name, "fullbattlegauge"))
                {
                    return BaseScreen.GetValueText("boost_fb").ToUpper();
                }
                else if (Contains(_item.m_name, "doubledamage"))
                {
                    return BaseScreen.GetValueText("boost_dd").ToUpper();
                }
                else if (Contains(_item.m_name, "fulldefense"))
                {
                    return BaseScreen.GetValueText("boost_fd").ToUpper();
                }
                break;
            case eRewardType.Parts:
                string[] sParts = _item.m_name.Split(new char[] { '-' });
                string sPartName = sParts[0].ToUpper();
                string sPartType;
                string sPartLeague;
                eBodyPartType ePartType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), sParts[1].ToUpper());
				switch (ePartType)
				{
				
					case eBodyPartType.HEAD: sPartType = BaseScreen.GetValueText("HEAD").ToUpper(); break;
					
					case eBodyPartType.L_HANDS: sPartType = BaseScreen.GetValueText("L_HANDS").ToUpper(); break;
					
					case eBodyPartType.L_LEGS: sPartType =  BaseScreen.GetValueText("L_LEGS").ToUpper(); break;
			
					case eBodyPartType.R_HANDS: sPartType = BaseScreen.GetValueText("R_HANDS").ToUpper(); break;
					
					case eBodyPartType.R_LEGS: sPartType = BaseScreen.GetValueText("R_LEGS").ToUpper(); break;
					
					case eBodyPartType.TORSO: sPartType = BaseScreen.GetValueText("TORSO").ToUpper(); break;
                    default: sPartType = "Empty"; break;
				}
                eLeague ePartLeague = (eLeague)Enum.Parse(typeof(eLeague), sParts[2].ToUpper());
                switch (ePartLeague)
                {
                    case eLeague.BRONZE: sPartLeague = BaseScreen.GetValueText("bronze_text").ToUpper(); break;
                    case eLeague.GOLD: sPartLeague = BaseScreen.GetValueText("gold_text").ToUpper(); break;
                    case eLeague.PLATINUM: sPartLeague = BaseScreen.GetValueText("platinum_text").ToUpper(); break;
                    case eLeague.SILVER: sPartLeague = BaseScreen.GetValueText("silver_text").ToUpper(); break;
                    case eLeague.ELEMENTAL:  
                        eElement eElement = (eElement)Enum.Parse(typeof(eElement), sParts[3].ToUpper());
                        switch (eElement)
                        {
                            case eElement.FIRE: sPartLeague = BaseScreen.GetValueText("fire_text").ToUpper();break;
                            case eElement.DARKMATTER: sPartLeague = BaseScreen.GetValueText("darkmatter_text").ToUpper();break;
                            case eElement.ELECTRIC: sPartLeague = BaseScreen.GetValueText("electric_text").ToUpper();break;
                            case eElement.ICE: sPartLeague = BaseScreen.GetValueText("ice_text").ToUpper();break;
                            default: sPartLeague = "Empty"; break;
                        }
                        break;
                    default: sPartLeague = "Empty"; break;
                }
               
                return sPartName + " " + sPartType + "\n" + sPartLeague;
            case eRewardType.Legend:
                string[] sLeg = _item.m_name.Split(new char[] { '-' });
                string sLegName = sLeg[0].ToUpper();
                string sLegLeague;
                eLeague eLegLeague = (eLeague)Enum.Parse(typeof(eLeague), sLeg[1].ToUpper()); 
                sLegLeague = BaseScreen.GetValueText("stage_text") + " " + ((int)eLegLeague + 1);
                return sLegName + " " + sLegLeague;
            case eRewardType.Modules:
                return BaseScreen.GetValueText(((eElement)Enum.Parse(typeof(eElement),_item.m_name.Trim().ToUpper())).ToString().ToLower()+"_text");
            case eRewardType.Moves:
                string[] sMove = _item.m_name.Split(new char[] { '-' });
                string sMoveName = sMove[0].ToLower();
                eCustomRobotAnimTypes eMoveAnimType = (eCustomRobotAnimTypes)Enum.Parse(typeof(eCustomRobotAnimTypes), sMove[1].ToUpper());
                return GetMoveName(sMoveName, eMoveAnimType);
            case eRewardType.Shards: return BaseScreen.GetValueText("shards_text");
            case eRewardType.PvPEnergycore: return BaseScreen.GetValueText("pvp_energy_core_txt").ToUpper();
            case eRewardType.Steel: return BaseScreen.GetValueText("steel_txt").ToUpper();
            case eRewardType.Mod:
                string[] sModInfo = _item.m_name.Split(new char[] { '_' });
                eMods eModElement = (eMods)ConvertToInt(sModInfo[0]);
                ePotency ePotencyType = (ePotency)ConvertToInt(sModInfo[1]);
                return  BaseScreen.GetValueText(eModElement.ToString().ToLower()+"_header") + " " + BaseScreen.GetValueText(ePotencyType.ToString().ToLower()+"_text");
            case eRewardType.Core: 
            // An empty name or the plain word core gives the generic robot cores label; any other
            // name is shown upper-cased before the cores text.
            if(string.IsNullOrEmpty(_item.m_name.Trim()) || Equals(_item.m_name.Trim(),"core"))
                {
                    return BaseScreen.GetValueText("robot_text") + " " + BaseScreen.GetValueText("cores_text");
                }
                else
                {
                    string sType = _item.m_name;
                    return sType.ToUpper() + " " + BaseScreen.GetValueText("cores_text");
                }
            default: return "Empty";
        }
        // Reached only when a Currency or Boost name matches none of its tests.
        return "Empty";
    }
    
    /// <summary>
    /// Resources path for the reward icon; types not handled here return null.
    /// </summary>
    public static string GetRewardImagePath(RewardItem _item)
    {
        switch (_item.m_type)
        {
            case eRewardType.Parts:
                string[] sParts = _item.m_name.Split(new char[] { '-' });
                string sName = sParts[0];
                eBodyPartType ePartType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), sParts[1].ToUpper());
                eLeague eLeague = (eLeague)Enum.Parse(typeof(eLeague), sParts[2].ToUpper());
                if (eLeague == eLeague.ELEMENTAL)
                {
                    // Elemental parts use the fixed prefix 3, while other parts use their league's
                    // int value as the prefix.
                    return "byor/thumbnails/3" + "_" + sName + "_" + ePartType.ToString().ToLower();
                }
                else
                {
					return ("byor/thumbnails/" + ((int)eLeague) + "_" + sName + "_" + ePartType.ToString().ToLower());
                }
            case eRewardType.Boost:
                return "menuprefabs/gacha_system/images/buff_" + (_item.m_name).ToLower();
            case eRewardType.Currency:
                // Any currency name without coin, cash included, maps to the gold image.
                if (Contains(_item.m_name, "coin"))
                {
                    return "menuprefabs/gacha_system/images/coin";
                }
                else
                {
                    return "menuprefabs/gacha_system/images/gold";
                }
            case eRewardType.Energycore: return "menuprefabs/gacha_system/images/" + _item.m_name.ToLower();
            case eRewardType.Legend:
                string[] sLeg = _item.m_name.Split(new char[] { '-'});
                string sLegName = sLeg[0].ToLower();
                return "byor/legend_thumbnails/" + sLegName;
            case eRewardType.Modules:
                 eElement eElementType = (eElement)Enum.Parse(typeof(eElement), _item.m_name.Trim().ToUpper());
                return "byor/modules_thumbnails/" + (eElementType).ToString().ToLower();
            case eRewardType.Moves:
                return "menuprefabs/gacha_system/images/move_icon";
            case eRewardType.Shards: return "menuprefabs/gacha_system/images/" + _item.m_name.ToLower();
            case eRewardType.PvPEnergycore: return "menuprefabs/gacha_system/images/pvp_energycore";
            case eRewardType.Steel: return "menuprefabs/gacha_system/images/steel";
            case eRewardType.Mod:
                string[] sMod = _item.m_name.Split(new char[] { '_' });
                eMods eModeType = (eMods)ConvertToInt(sMod[0]);
                ePotency ePotencyType = (ePotency)ConvertToInt(sMod[1]);
                return "byor/mod_potion_thumbnails/mods/" + eModeType.ToString().ToLower() + "_" + ePotencyType.ToString().ToLower();
            case eRewardType.Core:
                if (string.IsNullOrEmpty(_item.m_name.Trim()) || Equals(_item.m_name.Trim(), "core"))
                {
                    return "byor/Crafting/question_mark";
                }
                else
                {
                    string sType = _item.m_name;
                    return "byor/Crafting/" + sType.ToLower() + "_core";
                }
            default: break;
        }
        return null;
    }
    /// <summary>
    /// Background thumbnail: elemental parts use their element field, other parts their league
    /// field, legends their league field, and any other reward the platinum background.
    /// </summary>
    public static string GetRewardBgPath(RewardItem _item)
    {
        switch (_item.m_type)
        {
            case eRewardType.Parts:
                string sParentAbility = string.Empty;
                string[] sParts = _item.m_name.Split(new char[] { '-' });
                string sLeague = sParts[2];
                eLeague eLeague = eLeague.ELEMENTAL;
                // This local is set to ELEMENTAL only for the comparison, which goes through
                // Globals.Equals and so ignores case.
                if (Equals(sLeague,eLeague.ToString()))
                {
                    sParentAbility = "byor/all_part_bg_thumbnail/" + sParts[3].ToString().ToLower() + "_thumbnail";
                }
                else
                {
                    sParentAbility = "byor/all_part_bg_thumbnail/" + sParts[2].ToString().ToLower() + "_thumbnail";
                }
                return sParentAbility;

            case eRewardType.Legend:
                string sLegendAbility = string.Empty;
                string[] sLeg = _item.m_name.Split(new char[] { '-' });
                sLegendAbility = "byor/all_part_bg_thumbnail/" + sLeg[1].ToString().ToLower() + "_thumbnail";
                return sLegendAbility;
            default:
                string sReward = string.Empty;
                sReward = "byor/all_part_bg_thumbnail/platinum_thumbnail";
                return sReward;
        }
    }

    /// <summary>
    /// Whole hours since the ticks in m_sLastLoginTime: days times 24 plus the hours component,
    /// with minutes dropped, so 1 day 5 hours 50 minutes gives 29. An empty field gives 0. This
    /// reads the field, not the stored pref that ReadSRSLastLoginTime returns.
    /// </summary>
    public static int GetSRSLastLoginTime()
    {
        string sMin = m_sLastLoginTime;
        int iTimeInHours = 0;
        if (string.IsNullOrEmpty(sMin)) return iTimeInHours=0;
        long lMin = Convert.ToInt64(sMin);
        DateTime dtFromPrevGameLaunch = new DateTime(lMin);
        DateTime dtCurrDateTime = new DateTime(Globals.GetDateTime().Ticks);
        TimeSpan tDuration = dtCurrDateTime - dtFromPrevGameLaunch;
        if (tDuration.Days > 0)
        {
            iTimeInHours = tDuration.Days * 24;
        }
        iTimeInHours += tDuration.Hours;
        return iTimeInHours;
    }

    /// <summary>
    /// Stores the current tick count as text under TimeSinceLastLoginTicks.
    /// </summary>
    public static void SaveSRSLastLoginTime()
    {
        string sDateTimeTicks = Globals.GetDateTime().Ticks.ToString();
        CustomPlayerPref.SetString("TimeSinceLastLoginTicks", sDateTimeTicks, true);
    }

    public static string ReadSRSLastLoginTime()
    {
        return CustomPlayerPref.GetString("TimeSinceLastLoginTicks");
    }
    /// <summary>
    /// Sends up to three used buffs, with the fight data in the fourth parameter, then clears the
    /// list, so any buffs after the third are dropped unreported. An empty list sends nothing.
    /// </summary>
    public static void SendBuffRGA(string sFightData)
    {
        if(listUsedBuffs.Count>0)
        {
            string[] sBuffUsedArr = new string[3];
            for (int i = 0; i < sBuffUsedArr.Length;i++)
            {
                if(listUsedBuffs.Count>i)
                {
                    sBuffUsedArr[i] = listUsedBuffs[i].ToString();
                }
                else
                {
                    sBuffUsedArr[i] = string.Empty;
                }
            }
            Globals.SendRGA("Boost", "Boost_Used", sBuffUsedArr[0], sBuffUsedArr[1], sBuffUsedArr[2], sFightData, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,string.Empty, string.Empty, string.Empty);
            listUsedBuffs.Clear();
        }
    }

	public static bool isUserDidFBLoggin
	{
		get
		{
			return System.Convert.ToBoolean(CustomPlayerPref.GetInt("userdidFBLogin"));
		}
		set
		{
			CustomPlayerPref.SetInt("userdidFBLogin", System.Convert.ToInt32(value), true);
		}
	}

	/// <summary>
	/// Fills the async server layer with the device id, game id and build version, then its service
	/// settings. Sandbox mode follows IsPBSandboxOn, and the auto time sync period is 5 minutes
	/// given as 300 seconds.
	/// </summary>
	public static void RG_AsyncConfigureSettings()
	{
		#region Configure Settings

		RG_Async.RG_ServerLayer.RG_DeviceID = ZalreLia.Utilities.DeviceInfoManager.GetDeviceUniqueIdentifier();
		RG_Async.RG_ServerLayer.RG_GameID = ZalreLia.PluginsManager.gameId;
		RG_Async.RG_ServerLayer.RG_Version = Utility.GetAPKVersion();
        ZalreLia.Utilities.ZalreLiaLogs.LogError("RG_ServerLayer.RG_DeviceID : " + RG_Async.RG_ServerLayer.RG_DeviceID);
        ZalreLia.Utilities.ZalreLiaLogs.LogError("RG_ServerLayer.RG_GameID : " + RG_Async.RG_ServerLayer.RG_GameID);
        ZalreLia.Utilities.ZalreLiaLogs.LogError("RG_ServerLayer.RG_Version : " + RG_Async.RG_ServerLayer.RG_Version);
		RG_Async.RG_ServerLayer.AppId = "YOUR_APP_ID";
		RG_Async.RG_ServerLayer.SecretKey = "YOUR_SECRET_KEY";
		
		RG_Async.RG_ServerLayer.RunningLeaguesUrl_RG_Sandbox = "http://staging.leagues.example/api/fetchRunningLeague";
		RG_Async.RG_ServerLayer.RunningLeaguesUrl_RG_Live = "http://live.leagues.example/api/fetchRunningLeague";
		RG_Async.RG_ServerLayer.GlobalLeaderboardId = "YOUR_LEADERBOARD_ID";

		RG_Async.RG_ServerLayer.IsUsingRunningLeagues_RG = true;
		RG_Async.RG_ServerLayer.IsSandbox = Globals.IsPBSandboxOn;
		RG_Async.RG_ServerLayer.IsAutoSyncTime = true;
		RG_Async.RG_ServerLayer.AutoSyncDuration = 5 /* Minutes */ * 60;
		RG_Async.RG_ServerLayer.IsChatEnabled = false;
        RG_Async.RG_ServerLayer.IsGiftingEnabled = false;
		RG_Async.RG_ServerLayer.DisplayNameSetting = RG_Async.RG_ServerLayer.DisplayName.FirstName;

		#endregion
	}

	#region GAME SYNC

	/// <summary>
	/// Does nothing unless internet is available, the async instance exists and a login has been
	/// created; the same three checks guard the upload below.
	/// </summary>
	public static void DownloadProgression()
	{
		if (InternetCheker.bInternetAvailable &&
			RG_Async.RG_AsyncMultiplayer.Instance != null &&
			RG_Async.RG_AsyncMultiplayer.IsLoginCreated)
		{
			if(Debug.isDebugBuild)
			Debug.Log("DownloadProgression");

			RG_Async.RG_AsyncMultiplayer.Instance.GetUserSavedData(null, "GameSync_RestoreProgress");
		}
	}

	public static void UploadProgressionData()
	{
		if (InternetCheker.bInternetAvailable &&
			RG_Async.RG_AsyncMultiplayer.Instance != null &&
			RG_Async.RG_AsyncMultiplayer.IsLoginCreated)
		{
			if(Debug.isDebugBuild)
			Debug.Log("UploadProgressionData");

			// Uploads the complete CustomPlayerPref key and value dictionary, not a subset.
			Dictionary<string, string> CustomPref = CustomPlayerPref.GetPlayerPrefDictList();
			RG_Async.RG_AsyncMultiplayer.Instance.UpdatePlayerSavedData(CustomPref, "GameSync_UploadProgress");
		}
	}

	/// <summary>
	/// Rebuild after a sync: destroys the menu's custom robot instance and clears its data, forgets
	/// the current screen, re-initializes owned parts and robots, re-inits the saved-data
	/// singletons, and finally loads the Loading scene with Menu3Dscene as the next level.
	/// </summary>
	public static void ReloadMainMenu()
	{
		if (MainController.m_objCustomRobot != null)
		{
			MainController.m_objCustomRobot.DestroyRobot();
			MainController.m_objCustomRobot = null;
		}
		MainController.m_objCustomRobotData = null;
		Globals.LastScreenInfo.CurrentScreen =null ;
		COwnedPartsInfo.Instance.ReInit();
		COwnedRobotsInfo.Instance.ReInit();
		RestoreAfterSync();
		ReloadLevelOnSync();
	}

	private static void ReloadLevelOnSync()
	{
		Globals.NextLeveltoLoad = "Menu3Dscene";
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Re-inits each singleton in turn, then Globals.Init reloads LastTimeInSeconds. With the
	/// tracker enabled, the new balances, level and owned robot count are reported afterwards.
	/// </summary>
	private static void RestoreAfterSync()
	{
		Leaderboard.Instance.Init();
		Achievement.Instance.Init();
		Statistics.Instance.Init();
		SecureData.UserData.Instance.Init();
		UserLevel.Instance.Init();
		Tournament.Instance.Init();
		StatsData.Instance.Init();
		GachaInventoryData.Instance.InitGachaList();
		CustomRealTimer.LoadTimeFromPref();
		ChallengesInfo.Instance.ReInit();

		Init();

		if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
		{
			RGGameOfWhalesManager.SendUserEventData("USER_WALLET_GOLD_BALANCE", SecureData.UserData.Instance.Balance.Cash);
			RGGameOfWhalesManager.SendUserEventData("USER_WALLET_SILVER_BALANCE", SecureData.UserData.Instance.Balance.Coins);
			RGGameOfWhalesManager.SendUserEventData("USER_CURRENT_LEVEL", SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel);
			RGGameOfWhalesManager.SendUserEventData("USER_OWNED_ROBOT_COUNT", StatsData.Instance.TotalRobotBought);
		}
	}

	#endregion

	/// <summary>
	/// Missing or unparsable Key_LAST_SAVED_TIME text becomes 0 through ConvertToLong, which logs
	/// the failure.
	/// </summary>
	public static void Init()
	{
		LastTimeInSeconds = Globals.ConvertToLong(CustomPlayerPref.GetString("Key_LAST_SAVED_TIME"));
	}
	
	/// <summary>
	/// Writes the current ticks only when nothing is stored, so the first value stays until
	/// ResetLastAdTime replaces it.
	/// </summary>
	public static void SetAdTime()
	{
		string sAdTime = CustomPlayerPref.GetString("LastAdShowTimeInterval");
		
		if(sAdTime == string.Empty)
		{
			string Date = GetDateTime().Ticks.ToString();
			CustomPlayerPref.SetString("LastAdShowTimeInterval", Date, true);
		}
	}

	/// <summary>
	/// Whole minutes since the stored ad time, truncated by the int cast, so 90.7 minutes gives 90;
	/// the key is expected to hold a tick string.
	/// </summary>
	public static int GetCurrentAdTime()
	{
		string sAdTime = CustomPlayerPref.GetString("LastAdShowTimeInterval");
		long lAdTime = Convert.ToInt64(sAdTime);
		DateTime dAdTime = new DateTime(lAdTime);
		DateTime dtCurrTime = GetDateTime();
		TimeSpan timespan = dtCurrTime - dAdTime;
		Debug.LogError("Time 1: "+timespan.Minutes);
		Debug.LogError("Time 2: "+timespan.TotalMinutes);
		return (int)timespan.TotalMinutes;
	}
	
	
	/// <summary>
	/// True once both m_iAddTimeInterval minutes since the last ad and TimeinMinutes since launch
	/// have passed; both default to 0.
	/// </summary>
	public static bool CanShowAdTimeIntervalOver()
	{
		int iDuration = GetCurrentAdTime();
		Debug.LogError("######################################### TimeInteval : " + iDuration.ToString()); 
		if(iDuration >= m_iAddTimeInterval && CanStartShowingAd())
		{
			return true;
		}
		return false;
		
	}
	
	public static void ResetLastAdTime()
	{	
		CustomPlayerPref.SetString("LastAdShowTimeInterval", DateTime.Now.Ticks.ToString(), true);
	}

	/// <summary>
	/// Minutes since the ticks stored under LaunchTimeInterval, which nothing in this class writes.
	/// </summary>
	public static float GetTotalMinutesFromGameLaunch()
	{
		string sAdTime = CustomPlayerPref.GetString("LaunchTimeInterval");
		long lAdTime = Convert.ToInt64(sAdTime);
		DateTime dAdTime = new DateTime(lAdTime);
		DateTime dtCurrTime = GetDateTime();
		TimeSpan timespan = dtCurrTime - dAdTime;
	
		Debug.LogError("######################################### duration : "+timespan.Minutes.ToString());
		return (float)timespan.TotalMinutes;
	}

	/// <summary>
	/// Returns true once the fractional minutes since launch reach TimeinMinutes.
	/// </summary>
	public static bool CanStartShowingAd()
	{
		float iDuration = GetTotalMinutesFromGameLaunch();
		Debug.LogError("######################################### TimeInteval : " + iDuration.ToString()); 
		if(iDuration >= TimeinMinutes)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Plain data holder for a duplicate robot: its name, current and next league and rank,
	/// purchase type, element, element quantity and coin quantity.
	/// </summary>
	public class DuplicateRobotInfo
	{
		public string m_sRobotName = string.Empty;
		public eLeague m_eNextLeague = eLeague.NONE;
		public int m_iNextRank = 0;
		public eLeague m_eCurrentLeague = eLeague.NONE;
		public int m_iCurrentRank = 0;
		public eRobotPurchaseType m_ePurchaseType=eRobotPurchaseType.NONE;
		public eElement m_eElementType = eElement.NONE;
		public int m_iElementQuantity = 0;
		public int m_iCoinsQty = 0;
	}

	public static DuplicateRobotInfo objDuplicateRoboInfo = null;
	
	public static int iDuplicaterRobots = 0;
	public static bool bIsRobotDuplicated = false;
    public static bool m_bIsGowOfferBatchPressed = false;
}
