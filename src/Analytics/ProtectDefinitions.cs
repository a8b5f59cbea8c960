/// <summary>
/// Declares the shared value types for the game and its platform bindings. Global enums cover
/// popups, robots, potions, tutorials, PvP, stores and input, and namespaced enums, interfaces and
/// delegates cover analytics, tweening and the Google Play Games and Google Play Services APIs. No
/// type holds state or logic, and several interface methods return nothing and deliver their
/// results through callback parameters. Many enums use implicit sequential values, so inserting or
/// reordering a member renumbers every later member. Several enums reserve -1 for a NONE or INVALID
/// sentinel, and several end with a MAX-style member one past the highest real value.
/// </summary>
public  enum ePopupType
{
    /// <summary>
    /// NONE sits at -1, so GENERIC is 0 and an unset ePopupType reads as GENERIC, not NONE.
    /// </summary>
    NONE = -1,

    GENERIC,
    LEVEL_UP_REWARD,
    TAPPABLE_BUFF,
    BATTERY,
    FREE_COIN,
    HOF_ACHIEVED,
    STARTER_PACK_PROMO,
    SURPRISE_MODE,
    TIER_REWARD,
    DIALY_BATTLE_REWARD,
    FACEBOOK_GIFT,
    FULL_UPGRADE_POPUP,
    VIP_LOGIN_POPUP,
    FREE_ROBOTDETAIL_POPUP,
    FIGHT_WARNING_POPPUP,
    CMINI_STORE_POPUP,
    GACHA_HELP_POPUP,
    WHATS_NEW,
    DOWNLOAD_CONTENT,
    RECORD_ROBOT_VO_POPUP,
    EDIT_ROBOT_SELECTION_POPUP,
    BYOR_SLOT_SELECTION_POPUP,
    BYORSTARTERPACK_POPUP,
    COMMUNICATION_POPUP,
    FULL_UPGRADE_BYOR_POPUP,
    FULL_UPGRADE_ACHIEVED_BYOR_POPUP,
    FULL_UPGRADE_LEGEND_POPUP,
    FULL_UPGRADE_ACHIEVED_LEGEND_POPUP,
    ADMONETIZATION_WATCH_VIDEO_POPUP,
    ADMONETIZATION_REWARD_POPUP,
    CONTEXTUAL_OFFER_POPUP,
    TAG_MODE_UNLOCK_POPUP,
    TAG_REWARDS_POPUP,
    TAG_OFFER_POPUP,
    TAG_QUEST_POPUP,
    TAG_HELP_POPUP,
    TAG_REPLAYABILITY_UNLOCKED_POPUP,
    MODULE,
    ELEMENT_CONVERSION_POPUP,
    ELEMENT_INFO_POPUP,
    SHORT_OF_MODULES_POPUP,
    RPS_COMPARISON_POPUP,
    INSTANT_CONVERSION_POPUP,
    REWARDBOX_POPUP,
    EVENT_REWARD_POPUP,
    TAG_ELEMENT_INFO_POPUP,
    PVPLOGIN_FAIL_POPUP,
    ROBOT_HEAL_POPUP,
    EXCLUSIVE_ROBOT_ABILITY_POPUP,
    MOD_STORE_POPUP,
    POTIONS_STORE_POPUP,
    PLEASE_WAIT_POPUP,
    PVP_LOGIN_POPUP,
    PVP_WELCOMEBACK_POPUP,
    PVP_RETURNINGUSER_POPUP,
    PB_SYNC_POPUP,
    COMPARE_DATA_POPUP,
    PVP_REWARD_POPUP,
    ROBOT_OFFER_POPUP,
    TAG_EQUALIZE_POPUP,
    TAG_PAID_HEALTH_POPUP,
    TAG_EQUIP_BOOST_POPUP,
    TAG_MIX_BOOST_POPUP,
    TITLE_OFFER_POPUP,
    DAILY_CHALLENGE_POPUP,
    DAILY_CHALLENGE_REWRADS_POPUP,
    ROBOT_DUPLICATION_POPUP,
    /// <summary>
    /// New popup kinds added after NEWS_FEED leave existing values unchanged, while inserting one
    /// earlier shifts every member below it.
    /// </summary>
    NEWS_FEED,
} 
/// <summary>
/// POTENCY_1 to POTENCY_3 hold 0 to 2, one less than the digit in each name.
/// </summary>
public  enum ePotency
{
    POTENCY_1,
    POTENCY_2,
    POTENCY_3,
} 
public  enum ePotion
{

    NONE = -1,
    POTION_DAMAGE,
    POTION_HEALTH,
    POTION_SP,
    POTION_SUPER,
    /// <summary>
    /// MAX is 4, the count of potion kinds from POTION_DAMAGE 0 to POTION_SUPER 3, and NONE at -1
    /// lies outside that range.
    /// </summary>
    MAX,
} 
public  enum eProfileScreens
{
    ACHIEVMENT,
    STATISTICS,
    HALL_OF_FRAME,
} 
public  enum ePvPDifficulty
{
    EASY,
    MEDIUM,
    HARD,
    INSANE,
} 
public  enum ePvPResult
{
    NONE,
    WON,
    LOST,
    DRAW,
} 
public  enum eRegion
{
    /// <summary>
    /// US is 0, so an unset eRegion reads as US rather than NONE.
    /// </summary>
    US,
    NONE,
} 
public  enum eResponse
{
    /// <summary>
    /// Any integer other than 0 or -1 cast to eResponse matches neither name.
    /// </summary>
    SUCESS = 0,
    FAIL = -1,
} 
public  enum eRewardType
{
    Legend,
    Parts,
    Boost,
    Currency,
    Energycore,
    Modules,
    Moves,
    Shards,
    PvPEnergycore,
    Steel,
    Mod,
    Core,
    Box,
    
    
} 
public  enum eRipOff
{
    
	/// <summary>
	/// Head is pinned at 0, so the five limbs run from 0 to 4.
	/// </summary>
	Head = 0,
	LeftHand,
	RightHand,
	LeftLeg,
	RightLeg
} 
public  enum eRipOffLevel
{
    VeryLow,
    Low,
    Medium,
    High,
    VeryHigh
} 
public  enum eRobotAbility
{
    
    None = -1,
    CorrosiveFists,
    PowerDrain,
    ShowStopper,
    SteelBulwark,
    Reconstruction,
    SwiftStrikes,
    Custom_Increased_HP,
    Custom_Increased_Damage,
    Custom_Increased_SP_Damage,
    Invincible,
    /// <summary>
    /// MaxAbilities is 10, the count of abilities from CorrosiveFists 0 through Invincible 9, and
    /// None at -1 stays outside.
    /// </summary>
    MaxAbilities
} 
public  enum eRobotBehavior
{
	AGG = 0x0,
	DEF = 0x1,
	AGGDEF = 0x2,
	DEFAGG = 0x3
} 
public  enum eRobotBodyColorOptions
{
    MAIN_COLOR = 0x0,
    SECOND_COLOR = 0x1,
    THIRD_COLOR = 0x2,
    /// <summary>
    /// MAX is 3, the number of colour slots numbered 0 to 2.
    /// </summary>
    MAX = 0x3
} 
public  enum eRobotCategory
{
    NONE = -1,
    CAT_1,
    CAT_2,
    CAT_3,
    CAT_4,
    /// <summary>
    /// MAX is 4, the count of CAT_1 to CAT_4 at values 0 to 3.
    /// </summary>
    MAX,
} 
public  enum eRobotInternalParts
{
    INVALID = -1,
    MainFrame = 0,
	PowerCore,
	MotherBoard,
	Hydraulics,
	Coolent,
	/// <summary>
	/// MAX_PARTS is 5, counting MainFrame 0 through Coolent 4, and INVALID at -1 stays outside.
	/// </summary>
	MAX_PARTS,
} 
public  enum eRobotMaterialType
{
    SKIN = 0x0,
    DAMAGE = 0x1
} 
public  enum eRobotPack
{
    ROBOT_PACK1 = 0x0,
    ROBOT_PACK2 = 0x1,
    ROBOT_PACK3 = 0x2
} 
public  enum eRobotPurchaseType
{
    NONE = -1,
    GOLD,
    IAP,
    CANCEL,
} 
public  enum eRobotRegions
{
    /// <summary>
    /// UW1 to WRB2 take 0 to 3 here and in eTier, but 4 is FREE here and WRB3 there, so a cast
    /// between the two enums matches names only up to WRB2.
    /// </summary>
    INVAILD = -1,
    UW1,
    UW2,
    WRB1,
    WRB2,
    FREE
} 
public  enum eRobotStage
{
    /// <summary>
    /// Each stage's value equals the digit in its name, 0 to 7.
    /// </summary>
    STAGE_0 = 0x0,
    STAGE_1 = 0x1,
    STAGE_2 = 0x2,
    STAGE_3 = 0x3,
    STAGE_4 = 0x4,
    STAGE_5 = 0x5,
    STAGE_6 = 0x6,
    STAGE_7 = 0x7
} 
public  enum eRpsElementCond
{
    NONE = -1,
    ADV,
    DISADV,
    N_SAME,
    N_OPP,
    FIRE,
    DARKMATTER,
    ELECTRIC,
    ICE,
    /// <summary>
    /// MAX is 8, one past ICE at 7, and NONE at -1 stays outside.
    /// </summary>
    MAX,
} 
public  enum eSP_LEVEL
{
    LEVEL_1,
    LEVEL_2,
    LEVEL_3,
} 
public  enum eSaleTagType
{
    EQUIPPED,
    OWNED,
    DISCOUNT,
    HOT_SELLING,
    NEW_SELLING,
    /// <summary>
    /// NONE is last, at 5, so an unset eSaleTagType reads as EQUIPPED.
    /// </summary>
    NONE,
} 
public  enum eScoringCnd
{
    COMPLETE_DAILY_OBJECTIVE,
    CHALLENGE_MODE_BONUS,
    BYOR,
    PER_SILVER_PART,
    PER_GOLD_PART,
    PER_PLATINUM_PART,
    PER_ELEMENTAL_PART,
    LEGEND,
    STAGE_2_LEGEND,
    STAGE_3_LEGEND,
    STAGE_4_LEGEND,
    STAGE_5_LEGEND,
} 
/// <summary>
/// It has no access modifier, so it is internal to its assembly. MAX_COUNT is 3.
/// </summary>
enum eScreenNames
{
    GUICamera,
    MainMenu,
    UIManager,
    MAX_COUNT
} 
public  enum eSettingOptions
{
    COMMAND_LIST,
    BUTTON_CONFIG,
    SOUND,
    LANGUAGE,
    ABOUT,
    SHARE,
    ICLOUD,
    INAPP_RESTORE,
    GAME_CONTROLLER_HELP,
} 
public  enum eSnapshotPos
{
    /// <summary>
    /// NONE takes 0 and each stance its own digit, so MAX at 5 is the length of an array indexed
    /// directly by value, including the NONE slot.
    /// </summary>
    NONE = 0x0,
    STANCE_1 = 0x1,
    STANCE_2 = 0x2,
    STANCE_3 = 0x3,
    STANCE_4 = 0x4,
    MAX = 0x5
} 
public  enum eSnapshotType
{
    PORTRAIT,
    ICON,
} 
public  enum eSpCameraState
{
	None = 0,
	Intro = 1,
	Win = 2,
	SpecialMove1 = 3,
	SpecialMove2 = 4,
	SpecialMove3 = 5,
	RipOff = 6
} 
public  enum eStarterPackPopUpType
{
    ATOM_PACK,
    ROBOT_PACK, 
}
public  enum eStaterPackItemType
{
    /// <summary>
    /// PART is 0 and the rest follow implicitly, ending at LEGENDROBOT 7.
    /// </summary>
    PART = 0,
    ANIMATION,
    CASH,
    COINS,
    BOOST,
    ENERGY,
    SLOT,
    LEGENDROBOT,
}
public  enum eStatistics
{
    Statistics1,
    Statistics2,
    Statistics3,
    Statistics4,
    Statistics5,
    Statistics6,
    Statistics7,
    Statistics8,
    Statistics9,
    Statistics10,
    /// <summary>
    /// NoOfStatistics is 10, the count of Statistics1 to Statistics10 at 0 to 9.
    /// </summary>
    NoOfStatistics
}
public  enum eStoreType
{
    /// <summary>
    /// Values start at 1, so default(eStoreType) is 0, which has no name.
    /// </summary>
    COIN = 1,
    CASH = 2,
} 
public  enum eSwipeState
{
	NO_INPUT = 0,
	START_SWIPE,
	IN_SWIPE,
	END_SWIPE,
	TAP,
	PINCH_START,
	PINCH_CONTINUE,
	PINCH_ZOOM_OUT,
	PINCH_ZOOM_IN,
	PINCH_END
} 
public  enum eTagLadderType
{
    TAG_LADDER_0,
    TAG_LADDER_1,
    TAG_LADDER_2,
    TAG_LADDER_3,
} 
public  enum eTagReplaybilityDifficulty
{
    NONE = -1,
    EASY,
    MEDIUM,
    HARD,
} 
public  enum eTappableBuff
{
    INVALID = -1,
    FULL_HEALTH,
    FULL_BATTLEGUAGE,
    DOUBLE_DAMAGE,
    FULL_DEFENSE,
    /// <summary>
    /// MAX is 4, one past FULL_DEFENSE at 3.
    /// </summary>
    MAX,
} 
public  enum eTextureType
{
    METALLIC = 0,
    GLOSSY,
    MATTE,
    NO_PAINT,
    /// <summary>
    /// MAX is 4, counting METALLIC 0 through NO_PAINT 3.
    /// </summary>
    MAX,
} 
public  enum eTicketType
{
    /// <summary>
    /// undefined is 0, so an unset ticket type reads as undefined.
    /// </summary>
    undefined = 0,
    battery,
    uw2ticket,
    wrb1ticket,
    wrb2ticket,
    fightPass,
    freerobot,
} 
public  enum eTier
{
    UW1,
    UW2,
    WRB1,
    WRB2,
    WRB3,
    MULTIPLAYER_LOCAL,
} 
public  enum eTitleScreenButtons
{
    NONE = -1,
    FACEBOOK,
    GAMECENTER,
    ACHIEVEMENT,
    SETTINGS,
    STATS,
    CAREER,
    MULTIPLAYER,
    CHALLENGE_MENU,
} 
public  enum eTutorialNotification
{
    TN_1 = 0x0,
    TN_2 = 0x1,
    TN_3 = 0x2,
    TN_4 = 0x3,
    TN_5 = 0x4,
    TN_6 = 0x5,
    TN_7 = 0x6,
    TN_8 = 0x7,
    TN_9 = 0x8,
    TN_10 = 0x9,
    TN_11 = 0xA,
    /// <summary>
    /// TN_MAX is 0xB, which is 11, the count of TN_1 to TN_11 at 0x0 to 0xA.
    /// </summary>
    TN_MAX = 0xB
} 
public  enum eTutorialStates
{
    /// <summary>
    /// NONE is -1, and the states number from 0 in declaration order, so a state declared later
    /// always compares greater.
    /// </summary>
    NONE = -1,
    TITLE_GAME_INTRODUCTION,
    PARTSEL_INTRODUCTION,
    PARTSEL_GET_STARTED,
    PARTSEL_SELECT_HEAD,
    PARTSEL_APPLY_ONE_OF_HEAD,
    PARTSEL_SELECT_TORSO,
    PARTSEL_APPLY_ONE_OF_TORSO,
    PARTSEL_CUSTOMIZATION_COMPLETE,
    MODESEL_FORCE_INTRO,
    PARTSEL_PERSONALIZE_ROBOT,
    MODESEL_TOURNAMENT_INTRO,
    MODESEL_TOURNAMENTINTRO_COMPLETE,
    UPGRADE_INTRO,
    UPGRADE_RANK_INFO,
    UPGRADE_CRITICAL,
    UPGRADE_CRITICAL_FREE_CASH,
    UPGRADE_SKIP_WAIT_TIME,
    UPGRADE_SPECIAL_MOVE_INFO,
    UPGRADE_MAP_PROGRESSION,
    UPGRADE_FTUE_END,
    MODESEL_ALLMODES_UNLOCK,
    NEWOWN_CREATE_ROBOT,
    NEWOWN_FIRST_FIGHT,
    NEWOWN_EDIT_ROBOT,
    NEWOWN_PERSONALIZE_NAV,
    NEWOWN_NAVIGATE_MAP,
    NEWOWN_UPGRADE_ROBOT,
    NEWOWN_INFO_INTRO,
    NEWOWN_INFO_END,
    NEWOWN_FIRST_CHAMP_FIGHT,
    NEWOWN_MAP_COMPLETED,
    NEWOWN_FIRST_LOSS_RESELECT_ROBOT,
    NEWOWN_L1S1,
    NEWOWN_L3S3,
}

public  enum eUpdatePopupState
{
    None,
    ForceUpdateState,
    ForceUpdateStateOPtional,
    LegalInfoMain,
    LegalInfoSub
}
public  enum eUserType
{
    NPU,
    MINNOW,
    DOLPHIN,
    WHALE,
    /// <summary>
    /// MAX is 4, one past WHALE at 3.
    /// </summary>
    MAX,
} 
/// <summary>
/// It is internal, and NONE is last at 6, so its default is ROBOT_INTRO.
/// </summary>
enum eVersus
{
    ROBOT_INTRO,
    ROBOT_INTRO1,
    VS_LOGO_ZOOM_OUT,
    ALL_SMALL_ZOOM_IN,
    ALL_SMALL_ZOOM_OUT,
    LOAD_LEVEL,
    NONE
} 
public  enum eVictory
{
    /// <summary>
    /// MIDAS is 0, so an unset eVictory reads as MIDAS rather than NONE.
    /// </summary>
    MIDAS,
    NONE,
} 
public  enum eRalletecLeaderboardItemType
{
    PrizeMoneyEarned,
    PlayerLevel,
    RobotsOwned,
    TimePlayed,
    AchievementPts,
    UpgradesInstalled,
    LocalMultiplayerFightsWon,
    OnlineMultiplayerFightsWon
}
public  enum eZoneId
{
    NONE = -1,
    PREFIGHT,
    POSTFIGHT,
}
public enum iAdGravity
{
    TOP,
    BOTTOM,
}
namespace Analytics
{
    public enum EventRecordStatus
    {
        Failed,
        Recorded,
        UniqueCountExceeded,
        ParamsCountExceeded,
        LogCountExceeded,
        LoggingDelayed
    } 
    public enum LogLevel
    {
        None,
        CriticalOnly,
        Debug,
        All,
    } 
    public enum UserGender
    {
        None,
        Male,
        Female,
    }
}
namespace AnimationOrTween
{
    public enum Direction
    {
        /// <summary>
        /// The sign of each value gives the direction, with -1 for Reverse, 1 for Forward and 0 for
        /// Toggle.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    } 
    public enum DisableCondition
    {
        /// <summary>
        /// These numbers mirror Direction, with -1 paired with Reverse and 1 with Forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    } 
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
    }
}
namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus(); 
    }
    /// <summary>
    /// R must implement Result, so onResult always receives a value that exposes getStatus.
    /// </summary>
    public interface ResultCallback<R>  where R : Result 
    {
        void onResult(R arg_Result_1); 
    } 
} 
namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {
        /// <summary>
        /// The stats come back wrapped in a PendingResult rather than as a direct return value.
        /// </summary>
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2); 
    }
    /// <summary>
    /// It extends Result, so it carries getStatus as well as getPlayerStats.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        PlayerStats getPlayerStats();
    } 
} 
namespace GooglePlayGames
{
    /// <summary>
    /// It is internal, so only the same assembly can implement or call it.
    /// </summary>
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(GooglePlayGames.BasicApi.PlayGamesClientConfiguration clientConfig); 
        TokenClient CreateTokenClient(bool reset); 
        /// <summary>
        /// It returns nothing, and the status code and stats arrive together through the callback.
        /// </summary>
        void GetPlayerStats(System.IntPtr apiClientPtr, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback); 
        void SetGravityForPopups(System.IntPtr apiClient, GooglePlayGames.BasicApi.Gravity gravity); 
    } 
    /// <summary>
    /// The outcome is reported as a bool through the callback, not as a return value.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
} 
namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly,
    }
    /// <summary>
    /// The values are Android gravity bits, for example TOP 0x30 (48) and LEFT 0x3. Without a Flags
    /// attribute, OR-ed combinations are valid values that have no name.
    /// </summary>
    public enum Gravity
    {
        TOP = 0x00000030,
        BOTTOM = 0x00000050,
        LEFT = 0x00000003,
        RIGHT = 0x00000005,
        CENTER_HORIZONTAL = 0x00000001,
    }
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
    /// <summary>
    /// It starts at 1, so default(LeaderboardCollection) is 0, which has no name, and the same
    /// holds for the next two enums.
    /// </summary>
    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2
    } 
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }
    public enum VideoCaptureMode
    {
        Unknown = -1,
        File = 0,
        Stream = 1,
    } 
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// No member is 0, so the default value matches none of the names.
        /// </summary>
        Unknown = -1,
        Shown = 1,
        Started = 2,
        Stopped = 3,
        Dismissed = 4,
    } 
    public enum VideoQualityLevel
    {
        Unknown = -1,
        SD = 0,
        HD = 1,
        XHD = 2,
        FullHD = 3,
    }
} 
namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility
    {
        /// <summary>
        /// Values start at 1, so the default 0 is unnamed.
        /// </summary>
        Hidden = 1,
        Revealed = 2,
    } 
    public interface IEventsClient
    {
        void FetchAllEvents(DataSource source, System.Action<ResponseStatus, System.Collections.Generic.List<IEvent>> callback); 
        void FetchEvent(DataSource source, string eventId, System.Action<ResponseStatus, IEvent> callback); 
        /// <summary>
        /// stepsToIncrement is a uint, so a negative increment cannot be passed.
        /// </summary>
        void IncrementEvent(string eventId, uint stepsToIncrement); 
    } 
} 
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
} 
namespace GooglePlayGames.BasicApi.Nearby
{
    public interface IDiscoveryListener
    {
        void OnEndpointFound(EndpointDetails discoveredEndpoint); 
        void OnEndpointLost(string lostEndpointId); 
    } 
    public interface IMessageListener
    {
        /// <summary>
        /// isReliableMessage tells the listener which delivery mode carried the bytes.
        /// </summary>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage); 
        void OnRemoteEndpointDisconnected(string remoteEndpointId); 
    } 
    public enum InitializationStatus
    {
        Success,
        VersionUpdateRequired,
        InternalError,
    }
} 
namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// The resolver receives both conflicting versions, each as a metadata object paired with its
    /// byte data.
    /// </summary>
    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);
} 
