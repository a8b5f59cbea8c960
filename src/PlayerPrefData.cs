/*
 * Gives the game one catalogue of string keys for saved player data, plus static helpers that read
 * and write values through CustomPlayerPref (and, in one method, Unity's PlayerPrefs). Most keys
 * are fixed strings used as they stand. Per-robot values build their key from a robot name, an
 * underscore and a private suffix. List-like data is stored as one count key plus numbered entry
 * keys that run from 1 up to that count. Each save helper and its load helper must build keys the
 * same way, or the loader will not find what was saved. The class keeps no state of its own; every
 * helper goes to the store on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Derives from CustomPlayerPref, but every member is static and the helpers call CustomPlayerPref
/// by class name, so nothing here depends on an instance. The string value of each constant, not
/// its identifier, is what lands in storage: changing a value leaves data saved under the old
/// string unreachable, while renaming the identifier changes nothing stored.
/// </summary>
public class PlayerPrefData : CustomPlayerPref
{
    
    /// <summary>
    /// Private suffixes for per-robot keys, joined as robot name + "_" + suffix, so for a robot
    /// named Titan the rank key is "Titan_Rank" and the tier key "Titan_Tier".
    /// </summary>
    const string KeySuffix_Rank = "Rank";

    const string KeySuffix_Tier = "Tier";

    const string KeySuffix_DamageLevel = "DamageLevel";

    /// <summary>
    /// Total and win suffixes come in pairs for three scopes: global, local and career. The stats
    /// helpers lower-case the robot name before joining, so "Titan" and "titan" share
    /// "titan_gl_stats_total". The rank, tier and damage keys keep the name's case.
    /// </summary>
    const string KeySuffix_RobotStatsGlobal_TotalFight = "gl_stats_total";

    const string KeySuffix_RobotStatsGlobal_WinFight = "gl_stats_win";

    const string KeySuffix_RobotStatsLocal_TotalFight = "lo_stats_total";

    const string KeySuffix_RobotStatsLocal_WinFight = "lo_stats_win";

    const string KeySuffix_RobotStatsCareer_TotalFight = "ca_stats_total";

    const string KeySuffix_RobotStatsCareer_WinFight = "ca_stats_win";

    /// <summary>
    /// Rip-off success and total counters; SaveRobotStatsInfo writes these two only when its
    /// rip-off flag is true.
    /// </summary>
    const string KeySuffix_RobotStats_Ripoff_Sucess = "robotstats_ripoff_sucess";

    const string KeySuffix_RobotStats_Ripoff_Total = "robotstats_ripoff_total";

    /// <summary>
    /// Per-robot earnings counter; SaveRobotStatsInfo writes it on every call, whatever the mode or
    /// rip-off result.
    /// </summary>
    const string KeySuffix_RobotStats_TotalEarning = "robotstats_total_earning";


    #region Player Keys

    /// <summary>
    /// Public keys that other code passes straight to the store. Most hold one value each. A few
    /// act as prefixes that the helpers below join with a running index.
    /// </summary>
    public const string Key_FirstFightAfterPurchasingNewRobots = "FirstFightAfterPurchasingNewRobots";

    //New key for FTUE based on Time limit
    public const string Key_FTUE_Version = "Version_2";

    public const string Key_Data_AssetBundleVersion = "Data_AssetBundleVersion";

    public const string Key_LastVersion = "LastVersionURL";

    public const string Key_Stored_Prefs = "PrefsKeysString";
    //Laungage

    public const string Key_CURRENT_LANGAUGE = "CurrentLangauge";

    //Login
    public const string Key_PromationalDealLaunch = "PromoLaunch";

    //Button
    public const string Key_CURRENT_BUTTONCONFIG = "CurrentButtonConfig";

    //AUDIO
    public const string Key_Crowd_Volume = "crowd_volume";

    public const string Key_Music_Volume = "music_volume";

    public const string Key_Sfx_Volume = "sfx_volume";

    //Selected Robot
    public const string Key_SelectedRobotName = "SelectedRobotName";

    public const string Key_PlayerCurrentTier = "PlayerCurrentTier";

    public const string Key_USER_NAME_DEFAULT = "USER_NAME_DEFAULT";

    public const string Key_USER_COIN = "USER_COIN";

    public const string Key_USER_CASH = "USER_CASH";

    public const string Key_USER_ELEMENTAL_FIRE = "USER_ELEMENTAL_FIRE";

    public const string Key_USER_ELEMENTAL_DARKMATTER = "USER_ELEMENTAL_DARKMATTER";

    public const string Key_USER_ELEMENTAL_ELECTRIC = "USER_ELEMENTAL_ELECTRIC";

    public const string Key_USER_ELEMENTAL_ICE = "USER_ELEMENTAL_ICE";

    public const string Key_USER_STEEL = "USER_STEEL";

    public const string Key_USER_COIN_SPENT = "USER_COIN_SPENT";

    public const string Key_USER_CASH_SPENT = "USER_CASH_SPENT";

    //Battery amount in battery

    public const string Key_USER_DEFAULT_BATTERY = "USER_DEFAULT_BATTERY";

    public const string Key_USER_MAX_BATTERY_LEVEL = "USER_MAX_BATTERY_LEVEL";

    public const string Key_USER_FREE_BATTERY_RECHARGE = "USER_FREE_BATTERY_RECHARGE";

    //Global

    public const string Key_BATTERY_LAST_FILLING_TICK = "LastFillingTick";

    //PVP Battery
    public const string Key_PVP_USER_DEFAULT_BATTERY = "Key_PVP_USER_DEFAULT_BATTERY";

    public const string Key_PVP_USER_MAX_BATTERY_LEVEL = "Key_PVP_USER_MAX_BATTERY_LEVEL";

    public const string Key_PVP_BATTERY_LAST_FILLING_TICK = "PvPLastFillingTick";

    public const string Key_SHOW_OFFER_INAPP = "Show_Offer_Inapp";

    public const string Key_SHOW_FREE_ENERGY_BUBBLE_TIP = "Show_Free_Energy_Bubble";

    public const string Key_INSTANT_DELIVERY_BUBBLE_TIP = "Show_Instant_Delivery_Bubble";

    //Level
    public const string Key_USER_LEVEL = "USER_LEVEL";

    //Level XP
    public const string Key_USER_XP = "USER_XP";
    public const string Key_OVERALL_XP = "OVERALL_XP";
    public const string Key_BASE_XP = "BASE_XP";

    //Notification
    public const string Key_NotificationOfferRobotName = "NFY_OFFER_RBNAME";

    //Owned Robot
    public const string Key_OwnedRobot = "OwnedRobot";

    /// <summary>
    /// Count of robot names that LoadOwnedRobotList reads back. The names live under Key_OwnedRobot
    /// followed by the index, such as "OwnedRobot1" and "OwnedRobot2".
    /// </summary>
    public const string Key_OwnedRobotsListCount = "OwnedRobotsListCount";

    //Championship
    public const string Key_TournamentTier = "TournamentTier";

    public const string Key_TournamentUnlockedTier = "TournamentUnLockedTier";

    public const string Key_TournamentFightIndex = "TournamentFightIndex";

    public const string key_Tournament_Gamefinish = "Tournament_GameFinish";

    public const string key_IsTierRewardScreen = "TierRewardScreen";

    //FreeSparring
    public const string Key_FS_AMATEUR = "FS_AMEATURE_DIFFICULTY";

    public const string Key_FS_PRO = "FS_PRO_DIFFICULTY";


    public const string Key_CurrentFreesparringNo = "CurrentFreesparringNo";

    public const string Key_CurrentFreesparringWonNo = "CurrentFreesparringWonNo";
    //Challenge
    public const string Key_CurrentChallengeID = "CurrentChallengeId";

    public const string Key_CompletedChallengeKeys = "CompletedChallengeKeys";

    //Time Based
    public const string Key_NextChallengeTimeTick = "NextChallengeTimeTick";

    //Ladder Key
    public const string Key_CurrentLadderNo = "CurrentLadderNo";

    public const string Key_CurrentLadderCompleted = "CurrentLadderCompleted";

    public const string Key_CurrentSurprisematchNo = "Current_SPZ_MCT_No";

    public const string Key_CurrentSurprisematchCompleted = "Current_SPZ_MCT_Done";


    public const string Key_TINKER_BUFF = "TINKER_BUFF";
    public const string Key_TINKER_BUFF_LIFECYCLE = "TINKER_BUFF_CYCLE"; //tile may be misleading but just | The amount of life buff has during game
    public const string Key_CURRENT_TAPPABLE_BUFF = "CURRENT_TAPPABLE_BUFF";

    public const string Key_PLAYER_BOOST = "Player_Boost";

    public const string Key_ContinueSessionGameMode = "CONTINUE_SESSION_GAMEMODE";

    public const string Key_ContinueSessionTier = "CONTINUE_SESSION_TIER";

    public const string Key_ContinueSessionFSdifficulty = "CONTINUE_SESSION_FSDIFFICULTY";

    public const string Key_ByorTutorial_Active = "BYORTUTORIAL_ACTIVE";

    public const string Key_Tutorial_Active = "TUTORIAL_ACTIVE";

    public const string Key_Upgrade_Tutorial_Active = "UPGRADE_TUTORIAL_ACTIVE";

    public const string Key_Delay_Upgrade_FTUE = "DELAY_UPGRADE_FTUE";

    public const string Key_FirstTime_Tournament = "FIRSTTIME_TOURNAMENT";

    public const string Key_Tutorial_Notification = "TUTORIAL_NOTIFICATION";

    public const string Key_First_Battery_Exaust = "BATTERY_EXAUST";

    public const string Key_First_RipOff = "FIRST_RIPOFF";

    public const string Key_First_GC_Help = "FIRST_GC_HELP_SHOWN";

    //ProtoBuff or Network Require

    public const string Key_LastFightPlayedStatsRga = "LAST_FIGHT_PLAYED_STATS_RGA";

    public const string Key_LastChampionshipFightPlayStatsRga = "LAST_CHAMP_FIGHT_PLAYED_STATS_RGA";


    public const string Key_FirstPushRewardRecieved = "FIRST_PUSH_REWARD_RECIEVED";

    public const string Key_SecondPushRewardRecieved = "SECOND_PUSH_REWARD_RECIEVED";

    public const string Key_ThirdPushRewardRecieved = "THIRD_PUSH_REWARD_RECIEVED";


    public const string Key_ICLOUD_TIME_TICK = "ICloudTimeTick"; // USED TO STORED TIME LAST UPDATED

    public const string Key_GameVersionOnCloud = "GameVersionOnCloud";


    public const string Key_AllIntKeyLoadedInString = "AllIntKeyLoadedInString";

    //Legal
    public const string Key_LegalInfo = "LegalInfo";

    //For PvP
    public const string Key_PvP_CurrentLeagueId = "PvP_CurrentLeagueId";
    public const string Key_IsPvp_Reward_Given = "Pvp_Reward_Given";
    public const string Key_LastEventUserRank = "Last_Event_User_rank";
    public const string Key_LastEventPopUpShown = "Last_Event_PopUp_Shown";
    public const string Key_NewLeagueStarted = "New_Leagues_Started";

    public const string Key_IsLastFightWon = "IS_LAST_FIGHT_WON"; // 0 : WIN , 1 : LOSS ( Only checked for 15MC now)


    //Overall
    public const string Key_OVERALLFIGHTPLAY = "OA_FP";

    public const string Key_SPPrizeMoneyEarned = "SP_PME";

    public const string Key_SPAchievementPts = "SP_ACHIEVEMENTPTS";

    public const string Key_OVERALL_CURRENCYPLAY = "OA_CP";

    public const string Key_ACHIEVEMENT_TINKERER = "ACHI_TINKER";

    public const string Key_ACHIEVEMENT_DECAL = "ACHI_DECAL";


    //Achievement
    public const string Key_HALLOFFRAME_TOTAL_UPDATES_COUNT = "HOF_UPDATES";

    public const string Key_FACEBOOK_ID = "FacebookID";

    public const string Key_FACEBOOK_INVITE_COUNT = "FacebookInviteCount";

    public const string Key_FACEBOOK_INVITE_TIME = "FacebookInviteTime";

    public const string Key_DEFAULT_ENERGY_RECEIVED = "DefaultEnergyReceived";

    public const string Key_FACEBOOK_INVITE_MSG_POPUP_SHOWN = "FacebookInviteMgsPopupShown";

    public const string Key_HALLOFFRAME_TOTAL_DECAL_COUNT = "HOF_DECAL";

    //Facebook
    public const string Key_FACEBOOK_REWARD = "Facebook_Reward";

    //LoadingScreenTips
    public const string Key_LOADING_TIPS = "Loading_tips";

    //Google
    public const string Key_GOOGLE_PLAY_SERVICE_INITILISED = "GooglePlayServicesInitilised";

    //Christmas Tree
    public const string Key_CHRISTMAS_CALENDER_EXPIRED = "ChristmasCalenderExpired";

    //Inapp
    public const string Key_INAPP_REWARD_COIN_DOUBLER = "Reward_Coin_Doubler";

    public const string Key_INAPP_FAST_RECHARGE = "FastBatteryRecharge";

    public const string Key_CHRISTMAS_DAY = "ChristmasDay";

    //Bubble
    public const string Key_BUBBLE_TIP_FOR_KEY_SHOWN = "BubbleTipForKeyShown";

    public const string Key_MATCH_TIME_LIMIT_EXTENDER = "Time_Limit_Extender";

    public const string Key_FREE_ROBOT_TIP_SHOWN = "FreeRobotTipShown";

    //Time Based Account
    public const string Key_TIMEBASED_CHALLENGE_EXPIRED = "TimebasedChallengeExpired";

    public const string Key_TIMEBASED_ACTIVE_CHALLENGE_ID = "TimebasedActiveChallengeID";

    public const string Key_TIMEBASED_CHALLENGE_START_TIME = "TimebasedChallengeStartTime";

    public const string Key_TIMEBASED_CHALLENGE_END_TIME = "TimebasedChallengeEndTime";

    public const string Key_TIMEBASED_CHALLENGE_TIMER_ACTIVATED = "TimebasedChallengeTimerActivated"; //Boredem Timer

    public const string Key_INTRO_DEALER_POPUP = "Dealer_Intro_Popup";
    public const string Key_INTRO_UPGRADE_POPUP = "Dealer_Upgrade_Popup";
    public const string Key_INTRO_BUFF_POPUP = "Dealer_Buff_Popup";
    public const string Key_INTRO_PAINTSHOP_POPUP = "Dealer_PaintShop_Popup";
    public const string Key_INTRO_ACHIEVEMENT_POPUP = "Achievement_Intro_Popup";

    //Daily Rewards
    public const string Key_DAILY_BATTLE_REWARD_SCREEN_SHOWN = "DailyBattleRewardScreenShown";

    public const string Key_FACEBOOK_LIKE_COIN_COLLECTED = "FacebookLikeCoinCollected";

    public const string Key_YOUTUBE_LIKE_COIN_COLLECTED = "YoutubeLikeCoinCollected";

    public const string Key_TWEETER_LIKE_COIN_COLLECTED = "TweeterLikeCoinCollected";

    public const string Key_DAILY_BATTLE_CONTINOUS_COUNT = "DailyBattleContinousDayCount";

    public const string Key_DAILY_BATTLE_LAST_PLAYED_TIME = "DailyBattleLastPlayedTime";

    public const string Key_IS_PREMIUM_USER = "premium_user";

    public const string Key_TRAILER_PLAYED_COUNT = "trailer_played_count";

    public const string Key_IS_OLD_PLAYER = "old_player";

    //Gacha
    public const string Key_GACHA_INVENTORY_KEYS_STRING = "gacha_inventory_keys_string";

    public const string key_FirstTime_Inventory = "firsttime_inventory";

    //Used to control first purchase event to appsflyer based which session it is generaed in.
    //At purchase should be atleast 1 sessions after generation.(Example NY pack)
    public const string key_Generated_in_BatterySession = "Key_Generated_Battery_Session";

    //Ufp
    public const string Key_Upgarde_state = "Upgrade_State";

    public const string Key_PaintShop_Tutorial_State = "PaintShop_Tutorial_State";

    public const string Key_PaintShop_FTUE_Coins_Given = "PaintShop_FTUE_Coins_Given";

    public const string Key_Is_Coin_Reward_For_Upgrade_Given = "CoinRewardForUpgradeGiven";

    public const string Key_Is_Cash_Reward_For_Install_Given = "CashRewardForInstallGiven";

    public const string Key_Is_Buff_Reward_Given = "Key_Is_Buff_Reward_Given";

    public const string Key_Is_Inventory_Badge_Show = "Key_Is_Inventory_Badge_Show";

    //Paintshop

    public const string Key_MainColor_Property = "Key_MainColor_Property";

    public const string Key_SecondColor_Property = "Key_SecondColor_Property";

    public const string Key_ThirdColor_Property = "Key_ThirdColor_Property";

    public const string Key_Selected_Texture = "Key_Selected_Texture";

    //Byor

    public const string Key_Total_BYOR_Slots = "Key_Total_BYOR_Slotss";

    public const string Key_Tier1_Owned_Parts_Data = "Key_Tier1_Owned_Parts_Data";

    public const string Key_Tier2_Owned_Parts_Data = "Key_Tier2_Owned_Parts_Data";

    public const string Key_Tier3_Owned_Parts_Data = "Key_Tier3_Owned_Parts_Data";

    public const string Key_Tier4_Owned_Parts_Data = "Key_Tier4_Owned_Parts_Data";

    public const string Key_Owned_Anims_Data = "Key_Owned_Anims_Data";

    public const string Key_Is_FBSync_BYOR = "Key_Is_FBSync_BYOR";

    public const string Key_BYOR_Tutorial_State = "BYOR_Tutorial_State";

    //InApp OnCloud Generated

    public const string Key_Starter_Pack_Expired = "StarterPackExpired";

    public const string Key_Starter_Pack_Expire_Time = "StarterPackExpireTime";

    public const string Key_Is_Starter_Pack_Purchased = "IsStarterPackPurchased";

    public const string Key_New_Tutorial_State = "New_Tutorial_State";


    //Last Equipped Robot

    public const string Key_Last_Equipped_Custom_Robot = "Last_Equipped_Custom_Robot";

    public const string Key_Last_Equipped_Legend_Robot = "Last_Equipped_Legend_Robot";

    //==================================
    //===== New Tutorial String =======
    //=================================

    public const string Key_Is_PaintShop_Tutorial_Active = "IsPaintShopTutorialActive";

    public const string Key_Is_Moves_Tutorial_Active = "IsMovesTutorialActive";

    public const string Key_Is_Ladder_Tutorial_Active = "IsLadderTutorialActive";

    public const string Key_Is_Challenge_Tutorial_Active = "IsChallengeTutorialActive";

    public const string Key_Is_First_Upgrade_Cash_Given = "IsFirstUpgradeCashGiven";

    public const string Key_Is_Personalize_Tutorial_Active = "IsPersonalizeTutorialActive";

    public const string Key_Is_Build_FTUE_Cash_Given = "IsBuildFTUECashGiven";

    public const string Key_Is_Inbox_Tutorial_Active = "IsInboxTutorialActive";

    public const string Key_Owned_Parts_Data = "Owned_Parts_Data";

    public const string Key_Consecutive_loss_in_TOU = "Consecutive_loss_in_TOU";

    public const string Key_Consecutive_loss_in_Ladder_Region1 = "Consecutive_loss_in_Ladder_Region1";

    public const string Key_Consecutive_loss_in_Ladder_Region2 = "Consecutive_loss_in_Ladder_Region2";

    public const string Key_Consecutive_loss_in_Ladder_Region3 = "Consecutive_loss_in_Ladder_Region3";

    public const string Key_Consecutive_loss_in_Ladder_Region4 = "Consecutive_loss_in_Ladder_Region4";

    public const string Key_Free_Retry_Used = "Free_Retry_Used";

    public const string key_LastAdShowTimeInterval = "LastAdShowTimeInterval";

    public const string key_LaunchTimeInterval = "LaunchTimeInterval";

    public const string Key_REPORT_PLAYERROBOTNAME = "Report_playerRobotName";

    public const string Key_REPORT_OPPONENTROBOTNAME = "Report_opponentRobotName";

    public const string Key_REPORT_PLAYERSUCCESSFULHITS = "Report_playerSuccessfulHits";

    public const string Key_REPORT_OPPONENTSUCCESSFULHITS = "Report_opponentSuccessfulHits";

    public const string Key_REPORT_PLAYERHITSBLK = "Report_playerHitsBlocked";

    public const string Key_REPORT_OPPONENTHITSBLK = "Report_opponentHitsBlocked";

    public const string Key_REPORT_PLAYERCOMBOUNLEASHED = "Report_playerCombosUnleashed";

    public const string Key_REPORT_OPPONENTCOMBOUNLEASHED = "Report_opponentCombosUnleashed";

    public const string Key_REPORT_MATCHTIME = "Report_matchTime";

    public const string Key_LADDER_WIN_TIMEEXPANSTION = "LADDER_WIN_TIMEEXPANSTION";


    //--------------------------------------------
    //------- Stats Key Points Starts Here ------
    //--------------------------------------------



    public const string Key_Stats_Total_No_Of_Fights = "Stats_TotalNoOfFights";

    public const string Key_Stats_Total_No_Of_FightsWon = "Stats_TotalNoOfFightsWon";

    public const string Key_Stats_Total_Time_Played_in_Secs_Real = "Stats_TotalTimePlayedinSecsReal";

    public const string Key_Stats_Total_GrindCurrency_Earned = "Stats_TotalGrindCurrencyEarned";

    public const string Key_Stats_Total_GrindCurrency_Earned_Cash = "Stats_TotalGrindCurrencyEarnedCash";

    public const string Key_Stats_Total_Robot_Bought = "Stats_TotalRobotBought";

    public const string Key_Stats_Best_KnockOut_Time = "Stats_BestKnockOutTime";

    public const string Key_Stats_Perfect_KnockOut = "Stats_PerfectKnockOut";

    public const string Key_Stats_Total_RipOffs = "Stats_TotalRipOffs";

    public const string Key_Stats_Total_Championship_Belts = "Stats_TotalChampionshipBelts";

    public const string Key_Stats_Total_No_Of_SuccessiveFightsWon = "Stats_SuccessiveFightsWon";

    public const string Key_Stats_TotalNoOfFightsWonWithBuff = "Stats_FightsWon_Buff";

    public const string Key_Stats_Total_No_Of_FightsWonInMP = "Stats_TotalNoOfFightsWonInMP";

    public const string Key_Stats_Total_No_Of_FightsPlayedInMP = "Stats_TotalNoOfFightsPlayedInMP";

    public const string Key_Stats_Total_No_Of_FBSHARE_RESULTSCREEN = "fshare_rs";

    public const string Key_Stats_Total_No_Of_FBSHARE_ENERGYCORE = "fshare_ec";

    public const string Key_Stats_Total_No_Of_FBSHARE_ESNAP = "fshare_snap";


    //different strings for dynamic offers, so as to show only them at the first launch of the game after launch.

    public const string key_RosterOffer2Bought = "RosterOffer2Bought";

    public const string key_PointerOffer1Index = "PointerOffer1Index";

    /// <summary>
    /// Prefix for received-ticket entries. SaveTicketinRecievedList appends the index, so the
    /// second entry is stored under "TicketRecieved2".
    /// </summary>
    public const string key_ticketRecievedList = "TicketRecieved";

    /// <summary>
    /// How many received-ticket entries LoadTicketList reads. DeleteTicketinRecievedList sets it to
    /// 0 without touching the entries themselves.
    /// </summary>
    public const string key_ticketRecievedList_count = "TicketRecievedCount";

    public const string key_RosterHandAnimState = "RosterHandAnimState";

    public const string key_GachaSystemData = "GachaSystemData";

    public const string key_DailyRewardsMilestonesData = "DailyRewardsMilestonesData";

    public const string key_WhatsNewVersion = "WhatsNewVersion";

    public const string key_GameCloudVersion = "GameCloudVersion";

    public const string key_WhatsNewImageInGachaScreen = "WhatsNewImageInGachaScreen";

    public const string key_DecalDataRemoved = "DecalDataRemoved";

    public const string key_PreviousVersion = "PreviousVersion";

    public const string Key_LAST_SAVED_TIME = "Key_LAST_SAVED_TIME";

    /// <summary>
    /// Despite the KeySuffix prefix in its name, this string is used whole as a key by
    /// SaveCurrentGameVersion and GetSavedGameVersion and is never joined to a robot name.
    /// </summary>
    public const string KeySuffix_NormalUpdate_Version_Key = "Key_LAST_SAVED_GAME_VERSION";// Key to save the Normal(Not cloud) update version

    /// <summary>
    /// Prefix for free-robot ticket entries, giving keys such as "FreeRobotTicket3". The matching
    /// count is key_FreeRobotTicketCount.
    /// </summary>
    public const string key_FreeRobotTicketList = "FreeRobotTicket";

    public const string key_FreeRobotTicketCount = "FreeRobotTicketCount";

    public const string key_TotalSumSpent = "TotalSumSpend";

    public const string key_MaxSumSpent = "MaxSumSpend";

    public const string key_LaunchDate = "LaunchDate";

    public const string key_UserSessions = "UserSessions";


    //Dynamic sell key

    public const string key_COfferTimer = "COfferTimer";

    public const string key_COfferPackData = "COfferPackData";

    public const string key_SilverBonusOfferData = "SilverBonusOfferKey";

    public const string key_OfferProgressTier = "OfferProgressTier";

    /// <summary>
    /// Kept private, so code outside this class reaches the value only through
    /// MultiplayerFightsWon.
    /// </summary>
    private const string MULTIPLAYER_FIGHTS_WON_KEY = "mp_fights_won";
    /// <summary>
    /// Static property over the stored multiplayer win count. Each get and each set goes to the
    /// store, so MultiplayerFightsWon++ does one read followed by one write.
    /// </summary>
    public static int MultiplayerFightsWon
    {
        get { return CustomPlayerPref.GetInt(MULTIPLAYER_FIGHTS_WON_KEY); }
        set { CustomPlayerPref.SetInt(MULTIPLAYER_FIGHTS_WON_KEY, value, true); }
    }

    public const string key_ElementalPartsUnlocked = "ElementalPartsUnlocked";


    #endregion

     #region Tag

    public const string key_IsTagUnlocked = "IsTagUnlocked";

    public const string key_IsTAGMapInfoShown = "IsTAGMapInfoShown";

    public const string key_TagLadder0OppRobotAPS = "TagLadder0OppRobotAPS";

    public const string key_TagLadder1OppRobotAPS = "TagLadder1OppRobotAPS";

    public const string key_TagLadder2OppRobotAPS = "TagLadder2OppRobotAPS";

    public const string key_TagLadder3OppRobotAPS = "TagLadder3OppRobotAPS";

#endregion

    #region Player Pots

    public const string Key_PlayerActivePotion = "PlayerActivePotion";

    public const string Key_PlayerActivePotionTimer = "PlayerActivePotionTimer";

    #endregion

    #region Mods

    public const string Key_MODSlot0 = "MODSlot0";

    public const string Key_MODSlot1 = "MODSlot1";

    public const string Key_MODSlot2 = "MODSlot2";

    /// <summary>
    /// Key_ModSuffix and Key_RobotCoresSuffix are fragments, not whole keys. Their leading '-' and
    /// '_' separate them from whatever text they are appended to.
    /// </summary>
    public const string Key_ModSuffix = "-Info";

    public const string Key_SelModsData = "SelModsData";

    public const string Key_MODRefreshTimer = "MODRefreshTimer";

    public const string Key_RobotCoresSuffix = "_cores";

    public const string Key_MODRerollCost = "MODRerollCost";

    #endregion

    public const string Key_TitleOfferTime = "TitleOfferTime";

    public const string Key_DailyObjectiveData = "DailyObjectiveData";

    public const string Key_TimeSinceLastLoginTicks = "TimeSinceLastLoginTicks";

    public const string Key_TagFightWon = "TagFightWon";

    public const string Key_lastFileUpdatedTime = "lastFileUpdatedTime";

    public const string Key_TagReplayablityUnlocked = "TagReplayablityUnlocked";

    public const string Key_FBLoginStatusSave = "userdidFBLogin";

    public const string Key_WalletOfferTriggeredSession = "WalletOfferTriggeredSession";



    /// <summary>
    /// The key is the name exactly as given plus "_Rank". Unlike the stats keys it is not
    /// lower-cased, so any reader must pass the same casing.
    /// </summary>
    public static void SaveRobotRank(string strRobotName, int iRank)
    {
        CustomPlayerPref.SetInt(strRobotName + "_" + KeySuffix_Rank, iRank, true);
    }

    /// <summary>
    /// Stores the tier as a plain int under name + "_Tier". The int is written as passed, with no
    /// range check.
    /// </summary>
    public static void SaveRobotTier(string strRobotName, int eRobotTier)
    {
        CustomPlayerPref.SetInt(strRobotName + "_" + KeySuffix_Tier, eRobotTier, true);
    }

    /// <summary>
    /// Reads through Unity's PlayerPrefs directly rather than through CustomPlayerPref.
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a robot with no stored value loads as the
    /// eDamageLevel member whose value is 0. The key keeps the name's case, e.g.
    /// "Titan_DamageLevel".
    /// </summary>
    public static eDamageLevel LoadPlayerDamageLevel(string strRobotName)
    {
        return (eDamageLevel)PlayerPrefs.GetInt(strRobotName + "_" + KeySuffix_DamageLevel);
    }

    /// <summary>
    /// Stores the three values as ints, with the enums as their underlying numbers.
    /// LoadContinueSession casts them back, so reordering or renumbering eGameModes or
    /// eFreeSparringDifficulty changes what already saved numbers mean.
    /// </summary>
    public static void SaveContinueSession(int tier, eGameModes gamemode, eFreeSparringDifficulty fsDifficulty)
    {
        CustomPlayerPref.SetInt(Key_ContinueSessionTier, tier, true);
        CustomPlayerPref.SetInt(Key_ContinueSessionGameMode, (int)gamemode, true);
        CustomPlayerPref.SetInt(Key_ContinueSessionFSdifficulty, (int)fsDifficulty, true);
    }

    /// <summary>
    /// Overwrites all three ContinueSession static fields from the store on each call. It does not
    /// check whether SaveContinueSession ever ran.
    /// </summary>
    public static void LoadContinueSession()
    {

        ContinueSession.tier = CustomPlayerPref.GetInt(Key_ContinueSessionTier);
        ContinueSession.gameMode = (eGameModes)CustomPlayerPref.GetInt(Key_ContinueSessionGameMode);
        ContinueSession.fsdifficulty = (eFreeSparringDifficulty)CustomPlayerPref.GetInt(Key_ContinueSessionFSdifficulty);

    }

    /// <summary>
    /// Writes the new count first, then the name under Key_OwnedRobot + iCount. The caller passes
    /// the list's new length. Adding a third robot passes 3, which sets the count to 3 and writes
    /// "OwnedRobot3". A count lower than before makes the loader stop early, leaving higher entries
    /// stored but unread. Duplicate names are not checked.
    /// </summary>
    public static void SavetOwnedRobotsList(string strRobotName, int iCount)
    {
        CustomPlayerPref.SetInt(Key_OwnedRobotsListCount, iCount, true);
        CustomPlayerPref.SetString(Key_OwnedRobot + iCount, strRobotName, true);
    }

    public static List<string> LoadOwnedRobotList()
    {
        List<string> ownedRobotList = new List<string>();

        int iCount = CustomPlayerPref.GetInt(Key_OwnedRobotsListCount);

        // Runs from 1 to the count inclusive, matching the 1-based indexes the save helper writes.
        // A count of 0 gives an empty list.
        for (int i = 1; i <= iCount; i++)
        {
            string strtemp = CustomPlayerPref.GetString(Key_OwnedRobot + i);
            ownedRobotList.Add(strtemp);
        }

        return ownedRobotList;
    }

    /// <summary>
    /// Builds each key from the lower-cased name plus a suffix and fills a new RobotStats group by
    /// group. In each pair, iCount holds the value read from the total-fight key and totalCount the
    /// value read from the win-fight key. For "Titan", the global pair comes from
    /// "titan_gl_stats_total" and "titan_gl_stats_win".
    /// </summary>
    public static RobotStats LoadRobotStatsInfo(string strRobotName)
    {
        int iCount = 0;
        int totalCount = 0;
        RobotStats robotStats = new RobotStats();

        //Global
        iCount = CustomPlayerPref.GetInt(strRobotName.ToLower() + "_" + KeySuffix_RobotStatsGlobal_TotalFight);
        totalCount = CustomPlayerPref.GetInt(strRobotName.ToLower() + "_" + KeySuffix_RobotStatsGlobal_WinFight);
        // The first argument is the total-fight count and the second the win count, despite the
        // local variable names.
        robotStats.setGlobalFightsData(iCount, totalCount);

        //Local
        iCount = 0;
        totalCount = 0;
        iCount = CustomPlayerPref.GetInt(strRobotName.ToLower() + "_" + KeySuffix_RobotStatsLocal_TotalFight);
        totalCount = CustomPlayerPref.GetInt(strRobotName.ToLower() + "_" + KeySuffix_RobotStatsLocal_WinFight);
        // Local counts use the same total-then-win order; they are read here but
        // SaveRobotStatsInfo does not write them.
        robotStats.setLocalFightsData(iCount, totalCount);

        //Career
        iCount = 0;
        totalCount = 0;
        iCount = CustomPlayerPref.GetInt(strRobotName.ToLower() + "_" + KeySuffix_RobotStatsCareer_TotalFight);
        totalCount = CustomPlayerPref.GetInt(strRobotName.ToLower() + "_" + KeySuffix_RobotStatsCareer_WinFight);
        // Career counts are the only fight pair that SaveRobotStatsInfo writes back.
        robotStats.setCareerFightsData(iCount, totalCount);

        int iCountRipOffTotal = CustomPlayerPref.GetInt(strRobotName.ToLower() + "_" + KeySuffix_RobotStats_Ripoff_Total);
        int iCountRipOffSucess = CustomPlayerPref.GetInt(strRobotName.ToLower() + "_" + KeySuffix_RobotStats_Ripoff_Sucess);
        // Argument order here is total first, then success, the reverse of the order the two
        // values were read in the line above.
        robotStats.setRipOffFightsData(iCountRipOffTotal, iCountRipOffSucess);

        int totalEarning = CustomPlayerPref.GetInt(strRobotName.ToLower() + "_" + KeySuffix_RobotStats_TotalEarning);
        robotStats.setTotalEarning(totalEarning);

        return robotStats;
    }

    /// <summary>
    /// Persists the career total and win counts, the rip-off counts when the flag is set, and total
    /// earnings, all under lower-cased name keys. The global and local fight counts are not written
    /// by this method.
    /// </summary>
    public static void SaveRobotStatsInfo(string m_strRobotName, RobotStats robotStats, eGameModes eMode, bool bIsRipOffSucessFul)
    {

        CustomPlayerPref.SetInt(m_strRobotName.ToLower() + "_" + KeySuffix_RobotStatsCareer_TotalFight, robotStats.getCareerTotalNoOfFights, true);
        CustomPlayerPref.SetInt(m_strRobotName.ToLower() + "_" + KeySuffix_RobotStatsCareer_WinFight, robotStats.getCareerWinFights, true);

        // When the flag is false, the stored rip-off counts keep their earlier values even if
        // robotStats holds newer ones.
        if (bIsRipOffSucessFul)
        {
            CustomPlayerPref.SetInt(m_strRobotName.ToLower() + "_" + KeySuffix_RobotStats_Ripoff_Total, robotStats.getRipOffTotalCount, true);
            CustomPlayerPref.SetInt(m_strRobotName.ToLower() + "_" + KeySuffix_RobotStats_Ripoff_Sucess, robotStats.getRipOffSucessCount, true);
        }

        CustomPlayerPref.SetInt(m_strRobotName.ToLower() + "_" + KeySuffix_RobotStats_TotalEarning, robotStats.getTotalEarning, true);
    }

    // For Achievement Script
    public static void SaveAchievementData(eAchievement eAchievementNo)
    {
        // The key is the enum member's name, so renaming an eAchievement member detaches any
        // completion flag already saved under the old name.
        string strAchievement = eAchievementNo.ToString();
        CustomPlayerPref.SetInt(strAchievement, 1, true);
    }

    public static bool LoadAchievementData(eAchievement eAchievementNo)
    {
        // Convert.ToBoolean on an int is true for any nonzero value. The save helper writes 1, so
        // a completed achievement reads true.
        bool bIsAchievementCompleted = Convert.ToBoolean(CustomPlayerPref.GetInt(eAchievementNo.ToString()));
        return bIsAchievementCompleted;
    }

    public static void SetAchRewardColleted(eAchievement eAchievementNo)
    {
        // Appends fixed text to the enum name, so the reward flag is a separate key from the
        // completion flag. An achievement can be completed while its reward is still uncollected.
        string strAchievement = eAchievementNo.ToString() + "RewardColledted";
        CustomPlayerPref.SetInt(strAchievement, 1, true);
    }

    // For Achievement Script
    public static bool IsAchRewardColleted(eAchievement eAchievementNo)
    {
        string strAchievement = eAchievementNo.ToString() + "RewardColledted";
        // Same nonzero-is-true rule as LoadAchievementData, applied to the reward key.
        bool bIsAchievementCompleted = Convert.ToBoolean(CustomPlayerPref.GetInt(strAchievement));
        return bIsAchievementCompleted;
    }

    public static void SaveCurrentGameVersion(string version)
    {
        // The version string is stored as given; GetSavedGameVersion reads it back from the same
        // key.
        CustomPlayerPref.SetString(KeySuffix_NormalUpdate_Version_Key, version, true);
    }

    public static string GetSavedGameVersion()
    {
        return CustomPlayerPref.GetString(KeySuffix_NormalUpdate_Version_Key);
    }

    /// <summary>
    /// Same count-then-entry scheme as SavetOwnedRobotsList: iCount is the new list length and also
    /// the 1-based index of the entry being written.
    /// </summary>
    public static void SaveTicketinRecievedList(string urlpath, int iCount)
    {
        CustomPlayerPref.SetInt(key_ticketRecievedList_count, iCount, true);
        CustomPlayerPref.SetString(key_ticketRecievedList + iCount, urlpath, true);
    }

    public static List<string> LoadTicketList()
    {
        List<string> ticketLst = new List<string>();

        int itemCount = CustomPlayerPref.GetInt(key_ticketRecievedList_count);

        // Reads entries 1 through the stored count, so a count of 0 yields an empty list.
        for (int i = 1; i <= itemCount; i++)
        {
            ticketLst.Add(CustomPlayerPref.GetString(key_ticketRecievedList + i));
        }

        return ticketLst;
    }

    /// <summary>
    /// Only the count is reset. The old "TicketRecieved1", "TicketRecieved2" strings stay stored
    /// but are no longer read, and the next save with iCount 1 overwrites the first of them.
    /// </summary>
    public static void DeleteTicketinRecievedList()
    {
        CustomPlayerPref.SetInt(key_ticketRecievedList_count, 0, true);
    }

    /// <summary>
    /// Same count-then-entry scheme as the received-ticket list, but under the free-robot ticket
    /// keys.
    /// </summary>
    public static void SaveFreeRobotTicket(string ticket, int iCount)
    {
        CustomPlayerPref.SetInt(key_FreeRobotTicketCount, iCount, true);
        CustomPlayerPref.SetString(key_FreeRobotTicketList + iCount, ticket, true);
    }

    public static List<string> LoadFreeRobotTicketList()
    {
        List<string> ticketLst = new List<string>();

        int itemCount = CustomPlayerPref.GetInt(key_FreeRobotTicketCount);

        for (int i = 1; i <= itemCount; i++)
        {
            ticketLst.Add(CustomPlayerPref.GetString(key_FreeRobotTicketList + i));
        }

        return ticketLst;
    }

    /// <summary>
    /// Removes the first count tickets by shifting the rest down. With 5 stored and count 2,
    /// entries 3, 4 and 5 are copied to 1, 2 and 3, and the count becomes 3. Entries 4 and 5 stay
    /// stored but sit past the new count, so they are no longer read.
    /// </summary>
    public static void DeleteFreeRobotTicket(int count)
    {
        int itemCount = CustomPlayerPref.GetInt(key_FreeRobotTicketCount);

        // Copies from low to high index. Each target index i - count is below i, and later sources
        // are above i, so no entry is overwritten before it has been read.
        for (int i = (count + 1); i <= itemCount; i++)
        {
            string ticket = CustomPlayerPref.GetString(key_FreeRobotTicketList + i);
            CustomPlayerPref.SetString(key_FreeRobotTicketList + (i - count), ticket, true);
        }

        // If count is larger than the stored count, the loop never runs and this goes negative.
        // With 5 stored and count 7 it gives -2, which the clamp below turns into 0.
        int newCount = (itemCount - count);

        if (newCount < 0)
        {
            newCount = 0;
        }

        // Writing the reduced count is what actually drops the removed tickets from
        // LoadFreeRobotTicketList.
        CustomPlayerPref.SetInt(key_FreeRobotTicketCount, newCount, true);
    }
}
