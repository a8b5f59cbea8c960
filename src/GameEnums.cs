using UnityEngine;

/// <summary>
/// Settings gathered for opening a TouchScreenKeyboard.
/// </summary>
public struct KEYBOARD_INFO
{
    public TouchScreenKeyboardType type;
    public bool autoCorrect;
    public bool multiline;
    public bool secure;
    public bool alert;
    public bool hideInput;
    public int insert;
}

public enum LOADABSTATE
{
    NONE,
    CONNECTING,
    DOWNLOADING,
    COMPLETED,
    ERROR,
    CONFIRM,
    CANCEL,
    RETRY,
    VERIFYING,
    LOAD_CACHE_AD,
}


public enum Light_State
{
    Light_Glow,
    Light_On,
    Light_Off
}

/// <summary>
/// Loads a Unity object from a path for the type asked for.
/// </summary>
#if REPEAT_COPY // built from Enumeration.cs
public delegate UnityEngine.Object LoadAssetDelegate(string path, System.Type type);
#endif

/// <summary>
/// The numbers in each summary are the declared order and match the implicit values, 0 to 5;
/// reordering the members changes those values.
/// </summary>
public enum MP_MusicPlaybackState
{
    
    /// <summary>
    ///   <para>MPMusicPlaybackState.Stopped value, which is 0 (zero).</para>
    /// </summary>
    Stopped,
    /// <summary>
    ///   <para>MPMusicPlaybackState.Playing value, which is 1.</para>
    /// </summary>
    Playing,
    /// <summary>
    ///   <para>MPMusicPlaybackState.Paused value, which is 2.</para>
    /// </summary>
    Paused,
    /// <summary>
    ///   <para>MPMusicPlaybackState.Interrupted value, which is 3.</para>
    /// </summary>
    MPMInterrupted,
    /// <summary>
    ///   <para>MPMusicPlaybackState.SeekingForward value, which is 4.</para>
    /// </summary>
    SeekingForward,
    /// <summary>
    ///   <para>MPMusicPlaybackState.SeekingBackward value, which is 5.</para>
    /// </summary>
    SeekingBackward,
}

/// <summary>
/// The declared order gives the values named in each summary, 0 to 3.
/// </summary>
public enum MP_MusicRepeatMode
{
    /// <summary>
    ///   <para> MPMusicRepeatMode.Default value, which is 0 (zero).</para>
    /// </summary>
    Default,
    /// <summary>
    ///   <para> MPMusicRepeatMode.None value, which is 1.</para>
    /// </summary>
    None,
    /// <summary>
    ///   <para> MPMusicRepeatMode.One value, which is 2.</para>
    /// </summary>
    One,
    /// <summary>
    ///   <para> MPMusicRepeatMode.All value, which is 3.</para>
    /// </summary>
    All,
}

/// <summary>
/// The declared order gives the values named in each summary, 0 to 3.
/// </summary>
public enum MP_MusicShuffleMode
{

    /// <summary>
    ///   <para> MPMusicShuffleMode. Default value, which is 0 (zero).</para>
    /// </summary>
    Default,
    /// <summary>
    ///   <para> MPMusicShuffleMode. Off value, which is 1.</para>
    /// </summary>
    Off,
    /// <summary>
    ///   <para> MPMusicShuffleMode. Songs value, which is 2.</para>
    /// </summary>
    Songs,
    /// <summary>
    ///   <para> MPMusicShuffleMode. Albums value, which is 3.</para>
    /// </summary>
    Albums,
}

public enum MultiActionButtonState
{
    SP_MOVE_1_NORMAL,
	SP_MOVE_1_ACTIVE,
	RIP_OFF_1_NORMAL,
	RIP_OFF_1_ACTIVE
}
public enum MultiActionButtonType
{
    SP_MOVE_1,
	RIP_OFF_1
}
/// <summary>
/// INVALID is -1 and the real topics start at 1, so no member has the value 0 and a
/// default-initialized field holds no named topic.
/// </summary>
public enum NOTIFICATION_TYPE
{
    INVALID = -1,
    //Topic 1 : To let the user know to pickup the robot that got 20% retail discount
    ROBOT_DISCOUNT = 1,
    UPGARDE = 2,
    CUSTOM = 3,
    GRIND = 4,
    //Topic 5 : To let the user know that he needs to top up the weaker robot with the upgrades board in the inventory
    UPGRADE_SETUP_WARNING = 5,
    ROBOT_TINKER1 = 6,
    ROBOT_TINKER2 = 7,
}

/// <summary>
/// None is -1 and the real types have explicit values 0 to 6.
/// </summary>
public enum NewRewardType
{
    None = -1,
    Currency = 0,
    Key = 1,
    Energy = 2,
    Robot = 3,
    Booster = 4,
    Modules = 5,
    Moves = 6
}

public enum NotifyPopUp
{
	
	NOTIFY_INPROGRESS,
	NOTIFY_OK,
	NOTIFY_YES_NO,
	NOTIFY_FB_CONNECT,
	NOTIFY_FB_SHARE,
	NOTIFY_PURCHASE_YES_NO,
	NOTIFY_BUY,
	NOTIFY_FIGHT,
	NOTIFY_OK_CANCEL,
	NOTIFY_CUSTOM_TWO_BTN,
	NOTIFT_CUSTOM_THREE_BTN,
    NOTIFY_RETRY_CANCEL,
	NOTIFY_RETRY,
}

public enum OFFER_TYPE
{
    LEGEND,
    BYOR
}

/// <summary>
/// Price fields are kept as strings, so any arithmetic on a price has to parse m_PriceInDecimal
/// first.
/// </summary>
public struct OnlineInappData
{
	public string m_Price;
	public string m_PriceInDecimal;
	public string m_InappID;
	public string currency_code;
}

/// <summary>
/// NONE is -1 so CURRENCY starts at 0 and the seven real rewards run 0 to 6.
/// </summary>
public enum eAdMoneRewardType{ 

    NONE = -1,

    CURRENCY,

    BOOST,

    ENERGYCORE,

    DAMAGE_MULTIPLIER,

    CONVERSION,

    REWARD_MULTIPLIER,
    
    MODULES ,
    
    SHARDS
}

/// <summary>
/// NONE takes 0, so the three real bundle types run 1 to 3 and COUNT is 4, one more than the real
/// entries.
/// </summary>
public enum eAssetBundleType
{	
	NONE,
    AB_MENUPREFABS,
    AB_ROBOTS1,
    AB_SCENES,
	COUNT,
};

/// <summary>
/// INVALID is -1, so DAMAGE_PLUSPLUS is 0 and the ten buffs run 0 to 9.
/// </summary>
public enum eBuff
{
	INVALID = -1,
	DAMAGE_PLUSPLUS,
	DAMAGE_PLUS,
	DEFENSE_PLUSPLUS,
	DEFENSE_PLUS,
	COINS_PLUSPLUS,
	COINS_PLUS,
	REPAIR_PLUSPLUS,
	REPAIR_PLUS,
	BOOST_PLUSPLUS,
	BOOST_PLUS
}

/// <summary>
/// COUNT follows the last entry, so it equals the number of identifiers, 2.
/// </summary>
public enum eBundleIdentifier
{
	LOADING_SCENE,
    LOADING_SCENE_GAME,

	COUNT
};

public enum eButtonConfig
{
	CONFIG_1,
	CONFIG_2,
	CONFIG_3,
	CONFIG_4,
	CONFIG_5,
	CONFIG_6
}
public enum eButtonMode
{
	NA = -1,
	FIGHT_BUTTON,
	AD_BUTTON,
}
/// <summary>
/// Values are explicit and contiguous from 0, so MAX equals 19 and counts every card type; a new
/// type needs the next number and MAX moved up past it.
/// </summary>
public enum eCardType
{
	ChampionRobot = 0, 
	PrimeRobot = 1, 
	StandardRobot = 2, 
	Decal = 3, 
	Upgrade = 4, 
	Booster = 5, 
	EnergyExpension = 6, 
	RewardDoubler = 7, 
	UnlimitedEnergy = 8, 
	TimeExpension = 9, 
	EnergyCore = 10, 
	RealGold = 11, 
	RealCoin = 12, 
	Blank = 13, 
    ExclusiveRobot = 14,
    Shards = 15,
    PvPEnergyCore = 16,
    Mod = 17,
    TransformToken = 18,
	MAX = 19 
}

public enum eCOfferType
{
	ROBOT = 0,
	PARTS,
	SINGLE
}

/// <summary>
/// Values start at 1, so the default value 0 is not a named bet.
/// </summary>
public enum eChallengeBet
{
	BET_1 = 1,
	BET_2 = 2,
	BET_3 = 3
}

public enum eCheckPointType
{
	NONE = -1,
	CHECKPOINT,
	MILESTONE
}
public enum eController
{
	NONE = -1,
	MENU_CONTROLLER = 0,
	INAPP_CONTROLLER,
	PROFILE_CONTROLLER,
	MULTIPLAYER_CONTROLLER,
	BYOR_CONTROLLER,
    TAG_CONTROLLER,
    LIVE_ENVENT_CONTROLLER,
    PVP_CONTROLLER,
}

public enum eConditionType
{
	NONE = 0,
	LEGENDS_OWNED,          
	NO_LEGENDS_OWNED,       
	BOUGHT_LEGEND,          
	EXPLORE_LEGEND,         
	EXPLORE_CHALLENGE,      
	USER_SESSION,           
	FIGHT_NO,               
	WALLET_BALANCE,   
}

public enum eCondition
{
	PRIMARY_CONDITION = 0,
	SECONDARY_CONDITION
}

public enum eConvertType
{
	PREMIUM=0,
	MODULES,
}

public enum eCostType
{
	SILVER=0,
	GOLD,
	IAP,
	BOTH
}

/// <summary>
/// INVALID_INDEX is -1 so Base lands on 0; MAX_COUNT is 8, the base slot plus seven decal slots.
/// </summary>
public enum eCustomizationDecal 
{
	INVALID_INDEX = -1,
	Base =0,
	Decal1,
	Decal2,
	Decal3,
	Decal4,
	Decal5,
	Decal6,
	Decal7,
	MAX_COUNT
};

public enum eConsumableType
{
	consumable = 0,
	nonconsumable
}

public enum eDamageLevel
{
	Level_0 = 0,
	Level_1 = 1,
	Level_2 = 2,
	Level_3 = 3
}

public enum eDealType
{
	LIMITED_TIME=0,
	ONE_TIME
}

/// <summary>
/// MAX_LENGTH follows torso, so it equals the four texture names, 4.
/// </summary>
public enum eDecalTextureName{ 
	head = 0, 
	legs = 1, 
	hands = 2, 
	torso = 3, 
	MAX_LENGTH 
};

public enum eDeliveryStatus
{
	DELIVERED = 0,
	PENDING
}

public enum ePauseSubMenuTypes 
{
	NONE = -1,
	PAUSE_MENU,
	BUTTON_CONFIG,
	COMMAND_LIST,
	SOUND_SETTING
};

public enum eDeviceFamily{ 
	Qualcomm = 0, 
	Nvidia = 1, 
	Imagination = 2, 
	Other = 3, 
	DontOverride = 4 
}


/// <summary>
/// NONE is -1 and FIRE starts at 0, so MAX equals the four real elements, 4.
/// </summary>
public enum eElement
{
    NONE = -1,
    FIRE = 0,
    DARKMATTER = 1,
    ELECTRIC = 2,
    ICE = 3,
    MAX = 4
}

public enum eEventDifficulty
{
    DIFF_0,
    DIFF_1,
    DIFF_2, 
    DIFF_3, 
    DIFF_4,
    DIFF_5
};

public enum eEventEntryCond
{
    ByorElement,
    Rating,
    Legend,
    OwnedCount
}

public enum eEventUnlockCond
{
    XP,
    ChampProgress,
    Part
}

public enum eExtraPack
{
    EXTRA_PACK1,
    EXTRA_PACK2,
    EXTRA_PACK3,
    EXTRA_PACK4
}

public enum eFaceBookError{

	LOGINFAIL = 0,
	REAUTH_FAIL,
	REST_REQ_FAIL
}

/// <summary>
/// Difficulties start at 1, so 0 is not a named difficulty.
/// </summary>
public enum eFightDifficulty{ 

	EASY = 1, 
	CHALLENGING = 2, 
	HARD = 3, 
	EXTREME = 4 
}

public enum eFightWarningPopUpType
{
	INVALID = -1,
	BUFF_BTN_POPUP,
	UPGRADE_BTN_POPUP,
	EQUALIZE_BTN_POPUP
}

public enum eFlipState
{
	OPEN = 0,
	CLOSING,
	CLOSED,
	OPENING
}

public enum eExclusiveRobotAbility
{
    NONE = 0,
    LAST_STAND,
    SECOND_WIND,
    ENCORE,
}

public enum eFreeCashCoins
{
	FACEBOOK_LIKE = 0,
    YOUTUBE_LIKE,
    ADCOLONY_WATCH,
    OFFER_WALL
}

public enum eFreeSparringDifficulty
{
	EASY = 0,
	MEDIUM,
	HARD,
	PRACTICE
}

public enum eGameControllerBtn
{
	A = 0,
	B,
	X,
	Y,
	LS1,
	RS1
}

public enum eGameModes{ 

	NONE = 0,
	FREESPARRING,
	TOURNAMENT,
	LADDER,
	CHALLENGE,
	DAILYBATTLE,
	FBFIGHT,
	SURPRISE_MATCH,
    TAG_MODE,
    LIVE_EVENTS,
    PVP
}

public enum eGameAnimationCategoryMode 
{
	NONE = 0,
	NORMAL_GAMEPLAY,
	TIER_VICTORY_SCENE,
	GARAGE
};

public enum eGUILayer{ 

	GUI = 0, 
	OFFGUI = 1
}


/// <summary>
/// MAX is 3, one past Gold, so it counts the gacha types.
/// </summary>
public enum eGachaType{ 

	Bronze = 0, 
	Silver = 1, 
	Gold = 2,
	MAX
}

/// <summary>
/// NoOfHallofFrame is 6, the number of entries above it.
/// </summary>
public enum eHallofFame{
	HallofFrame1,
	HallofFrame2,
	HallofFrame3,
	HallofFrame4,
	HallofFrame5,
	HallofFrame6,
	NoOfHallofFrame
}

/// <summary>
/// NONE is 0, so the tutorial screens are numbered from 1 in the order declared.
/// </summary>
public enum eIGTutorilScreen
{
	NONE = 0,
	CONTROL_NAV_TUTORIAL,
	CONTROL_LP_TUTORIAL,
	CONTROL_HP_TUTORIAL,
	CONTROL_BLOCK_TUTORIAL,
	FILL_SP_BAR_TUTORIAL,
	SP_TUTORIAL,
	MAX_DAMAGE_TUTORIAL,
	MAX_DEFENSE_TUTORIAL,
	FILL_SP3_BAR_TUTORIAL,
	SP3_TUTORIAL,
    FIGHT_END_TUTORIAL,
	RIPOFF_TUTORIAL,
}

public enum eInAppCashItems{ 

	CASH_1 = 0, 
	CASH_2, 
	CASH_3, 
	CASH_4, 
	CASH_5, 
	CASH_6 
}

public enum eInAppCoinItems{
	
	COIN_1 = 0, 
	COIN_2, 
	COIN_3, 
	COIN_4, 
	COIN_5, 
	COIN_6 
}

public enum eInAppScreen
{

	cash_selector = 0, 
	coin_selector, 
	robot_pack_selector, 
	boost_pack_selector, 
	battery_selector,
	free_coins_cash_selector,
	starterpack_selector
}

public enum eInGameCustomPopUp
{
	NONE = 0, 
	TAPPABLE_BUFF , 
	GC_HELP

}


public enum eIngameMusicType{

	NONE = -1,
	THEME_MUSIC = 0,
	INTRO_MUSIC,   
	SPECIAL_MOVE_MUSIC,
	RIPOFF_MUSIC,
	YOU_WIN_MUSIC,
	YOU_LOOSE_MUSIC,
	STRINGER_MUSIC
}

/// <summary>
/// Languages start at 1, so 0 is not a named language.
/// </summary>
public enum eLangauges{

	English	=	1,
	Spanish	=	2,
	Italian	=	3,
	French	=	4,
	German	=	5,
	Portuguese	=	6,
	Chinese		=	7,
	Japanese	=	8,
	Koriean		=	9,
	Russian		=	10
}

/// <summary>
/// The names skip numbers while the values do not: LEADERBOARD3 is 1 and LEADERBOARD4 is 2, so the
/// number in a name is not its value. MAX_LEADERBOARD is 3.
/// </summary>
public enum eLeaderBoard {

	LEADERBOARD0 = 0, LEADERBOARD3, LEADERBOARD4, MAX_LEADERBOARD
}

/// <summary>
/// NONE is -1 so BRONZE is 0 and MAX equals the five real leagues, 5.
/// </summary>
public enum eLeague{ 

	NONE = -1,
	BRONZE = 0, 
	SILVER, 
	GOLD, 
	PLATINUM,
	ELEMENTAL,
	MAX 
}

/// <summary>
/// Values are explicit and contiguous from 0 to 4.
/// </summary>
public enum eLevelUpAnimStates{ 

	STATE_1 = 0, 
	STATE_2=1, 
	STATE_3=2, 
	STATE_4=3, 
	STATE_5=4 
}

public enum eLoadingType{

	NONE = -1,
	LOADING1, 
	LOADING2, 
	LOADING3, 
	LOADING4, 
	LOADING5, 
	LOADING6, 
	LOADING7, 
	LOADING8, 
	LOADING9, 
	LOADING10, 
	LOADING11 
}

public enum eMaterialIndex
{
	U0 = 0,
	U1,
	U2
}

public enum eMenu3DCameraState{ 

	NULL = 0, 
	SWIPE_CONTROLLED, 
	FREE_ROTATION, 
	SPECIAL_CAMERA,
	PINCH_CONTROLLED
}


/// <summary>
/// NONE is -1 so that MAX equals the number of real mods, 6, and counts from zero with no gap.
/// </summary>
public enum eMods
{
    NONE = -1,
    INCREASE_LP_DMG = 0,
    REDUCE_OPP_HEALTH,
    FINAL_BREATH,
    CRIT_DMG_TO_HEALTH,
    INCREASE_LP_HP_DMG,
    PERFECT_BLOCK,
    MAX
}

/// <summary>
/// Values are explicit from 0 to 7 and follow the order of the mode selection tutorial, with
/// INVALID at 0.
/// </summary>
public enum eMODESEL_TUTORIALSTATES
{
	INVALID = 0,
	MODESEL_FIRST_ENTRY = 1,
	MODESEL_RAIDEN_INTRO = 2,
	MODESEL_FRESPARRING_INTRO = 3,
	PREFIGHTSEL_FIGHTBTN = 4,
	MODESEL_TOURNAMENT_INTRO = 5,
	MODESEL_TOURNAMENTINTRO_COMPLETE = 6,
	MODESEL_ALLMODES_UNLOCK = 7,
};

public enum eMusicType{

	NONE = -1,
	THEME_MUSIC = 0,   
	ROBOT_THEME_MUSIC
}

public enum eModeUnlockType
{
    TAG_LOCK,
    PVP_LOCK,
    TAG_PVP_UNLOCK
}

public enum eMarketTier{ 

	TIER_1= 0,
	TIER_2= 1,
	TIER_3= 2,
	ROW= 3
}

public enum eModCurrency
{
    STEEL = 0,
    GOLD
}

public enum eNonConsumableItems {

	FAST_RECHARGE = 0,    
	COIN_DOUBLER,      
	TIME_EXTENDER_1,  
	TIME_EXTENDER_2

}
public enum eOfferStatus
{
	NOT_STARTED = 0,
	PENDING,
	OVER
}

public enum ePlayerType{ 

	NONE = -1,
	USER_ROBOT = 0, 
	OPPONENT_ROBOT = 1 
}

public enum ePlacement{

	CHALLENGE_SELECTION = 0,
	CHALLENGE_PREFIGHT,
	CHALLENGE_RESULT,
	CHAMPIONSHIP_PREFIGHT,
	CHAMPIONSHIP_RESULT,
	TIMEATTACK_PREFIGHT,
	TIMEATTACK_RESULT,
	UPGRADE_LEGEND,
	UPGRADE_BYOR,
    MAIN_MENU,
	LEGEND,
    MAP,
    IAP_SECTION

}

public enum ePackType {

	MULTIPLE_ROBOTS=0,
	FULL_UPGRADE,
	SINGLE_ROBOT,
	FULL_UPGRADE_GOLD,
	EXTRA_BONUS_IAP,
    TRANSFORM,
    MULTIPLE_PARTS
}

public enum ePopupState
{
	None = 0,
	ErrorState,
	ExitState,
	ForceUpdateState,
	ForceUpdateStateOPtional
}

public enum ePROMO_MODE
{
	DEAL_MODE = 1, 
	WAIT_MODE = 2 
}

/// <summary>
/// Each value equals the robots per side, so ONE_VS_ONE is 1 and THREE_VS_THREE is 3.
/// </summary>
public enum ePVPMode
{
    ONE_VS_ONE = 1,
    TWO_VS_TWO = 2,
    THREE_VS_THREE = 3
}

/// <summary>
/// MAX is 1, the number of multipliers before it.
/// </summary>
public enum ePVPMultiplier
{
    PLAYER_WIN_STREAK = 0,
    MAX
}	public enum PLATFORM{	
	PLATFORM_NONE = 0,
	PLATFORM_EDITOR,
	PLATFORM_ANDROID,
	PLATFORM_IOS,
	PLATFORM_AMAZON
}

public enum POINTER_STATE
{
	NORMAL = 0,
	ACTIVE
};

public enum PVPLoginScreens
{
    NONE=0,
    LOGINHOME,
    USER_WELCOME,
    POSTFBLOGIN,
    LOGINFAIL,
    RETURNING_USER
}

/// <summary>
/// Maps a path string to another path string.
/// </summary>
#if REPEAT_COPY // built from Enumeration.cs
public delegate string PathFromGUIDDelegate(string path);
#endif

/// <summary>
/// Sides start at 1, so the default value 0 is neither Left nor Right.
/// </summary>
public enum PlayerSide 
{
	Left = 1,
	Right = 2
};
struct RewardBonusData
{
    public int m_iOffenceBonus;
    public int m_iDefenceBonus;
    public int m_iPerfectBonus;
    public int m_iHealthBonus;
    public int m_iSpecialMoveBonus;
    public int m_RipOffBonus;
    public int m_iTimeBonus;


	
}

public enum RewardType
{
	CASH_REWARD = 0,
	COIN_REWARD
}

public enum RobotHitReachType
{
	Short = 0,
	Medium = 1,
	Long = 2
};

public enum RobotType
{
	NONE = -1,
	PLAYER = 0,
	OPPONENT = 1,
}

public enum RootMotionComputationMode
{
	ZTranslation,
	XZTranslation,
	TranslationAndRotation
}

public enum SA_EditorNotificationType {
	Message,
	Achievement,
	Leaderboards,
	Error,
}

/// <summary>
/// Values are explicit and mostly run in an unbroken sequence from 0 to 101, so they can be used as
/// indexes; NoSound is -1 and sits outside any such index range, so check for it before indexing.
/// </summary>
public enum SoundEffect {
	NoSound         				=	-1,
	
	Player_Walk_left_foot			=	0,
	Player_Walk_right_foot			=	1,
	Opponent_Walk_left_foot			=	2,
	Opponent_Walk_right_foot		=	3,
		
	Tiny_Attack						=	4,
	Small_Attack					=	5,
	Medium_Attack					=	6,
	Heavy_Attack					=	7,
	Super_Heavy_Attack				=	8,
	Extreme_Attack					=	9,
	Block							=	10,
	
	Charge							=	11,
	
	Fall_Impact_Dirt_Surface		=	12,
	Fall_Impact_Metal				=	13,
	Fall_Imapact_Chain				=	14,
	
	Player_Left_Hand_Movement		=	15,
	Player_Right_Hand_Movement		=	16,		
	
	Opponent_Left_Hand_Movement		=	17,
	Opponent_Right_Hand_Movement	=	18,
	
	RipOff_One_shot					=	19,
	RipOff_Short_Circuit			=	20,
	
	Dash_Fwd_Bwd_Force				=	21,
	Move_Fwd_Bwd					=	22,
	
	Upgrade_Chip					=	23,
	Upgrade_Parts					=	24,
	
	Activate_Robot					=	25,	
	Win_Statistics_Panel			=	26,	
	Win_Statistics_Panel_Negative	=	27,	
	
	Battery_Charge					=	28,
	Battery_Discharge				=	29,
	
	Coins_Reduced					=	30,
	Cash_Reduced					=	31,

	Pulse							=	32,
	Button_Tap						=	33,
	Button_Tap_Positive				=	34,
	Button_Tap_Negative				=	35,
	
	Achievement_unlocked			=	36,
	Pop_up							=	37,
	Menu_Scroll						=	38,
	
	Robot_Intro_VO					=	39,
	Robot_Win_VO					=	40,
	Robot_Intro_sfx					=	41,
	Robot_Win_sfx					=	42,
	
	Short_Transition				=	43,
	Long_Transition					=	44,
	Short_Bang						=	45,
	Long_Bang						=	46,
	
	Countdown_1						=	47,
	Countdown_2						=	48,
	Countdown_3						=	49,
	Countdown_Fight					=	50,
	
	Maximum_Damage_VO				=	51,
	Maximum_Defense_VO 				=	52,
	Minimum_Damage_VO				=	53,
	Minimum_Defense_VO 				=	54,
	
	Upgrade_Part_Selection			=	55,
	
	Tournament_Intro				=	56,
	
	
	Robot_Taunt						=	57,
	
	Sweep							=	58,
	
	Mode_Selection_Transition		=	59,
	
	Fight_button					=	60,
	
	SP_Move_Activate				=	61,
	SP_Move_Start					=	62,
	
	SP_Move_Missed					=	63,
	SP2_Move_Activate				=	64,
	SP3_Move_Activate				=	65,
    Button_Tap_Slider               =   66,

    Camera_Click                    =    67,

	You_Win_VO						= 	68,
    You_Lose_VO						= 	69,

    Timeout							=   70,

    Dream_fight_transition  = 71  ,

    Buff_Button_Tap					= 	72,
    Player_Buff_sfx					= 	73,
    Opponent_Buff_sfx				= 	74,

    Card_Flip_sfx							= 	75,
    Menu_Transition							= 	76,

    Right_Card_Pick							= 	77,
    Wrong_Card_Pick							= 	78,
    Robot_Upgrade_sfx                      	= 	79,

    Player_Taunt_Sfx                        =   80,

    Opponent_Taunt_Sfx                      =   81,

    /*---- BYOR sfx --------*/
    BYOR_part_selection                     =   82,
    BYOR_owned_part_selection       =   83,
	BYOR_Robot_created    =84,
	BYOR_Counter			=85,
	BYOR_Daily_Reward_Appear= 86,
	BYOR_Daily_Reward_Disappear= 87,
	BYOR_Daily_Reward_Transition= 88 ,
	BYOR_Fight_Reward_Appear= 89,
	BYOR_Fight_Reward_Glow  = 90,
	BYOR_Fight_Coin_Transition=91,
	BYOR_Fight_Robot_Stats		=92,
	BYOR_Slam_Effect			=93,
	BYOR_VS_sfx					=94,
    Get_In_sfx					=95,
 
    /// <summary>
    /// These six names and their order match eMods from INCREASE_LP_DMG to PERFECT_BLOCK, offset by
    /// 96, so a mod's sound is its eMods value plus 96 (PERFECT_BLOCK: 5 + 96 = 101) as long as
    /// both lists keep the same order.
    /// </summary>
    INCREASE_LP_DMG    = 96,
    REDUCE_OPP_HEALTH    = 97,
    FINAL_BREATH    = 98,
    CRIT_DMG_TO_HEALTH    = 99,
    INCREASE_LP_HP_DMG    = 100,
    PERFECT_BLOCK = 101
 
};

/// <summary>
/// Parts are numbered from 1, so 0 names no part.
/// </summary>
public enum SparkingPart{
    LeftHand = 1,
    RightHand = 2,

    LeftFoot = 3,
    RightFoot = 4,

    Head		= 5,
}


/// <summary>
/// Reactants are numbered from 1, so 0 names no reactant.
/// </summary>
public enum SparkingPartReactant
{
    Head = 1,
    Neck = 2,
    MiddleBody = 3,

    LeftKnee = 4,
    RightKnee = 5,

    LeftHand = 6,
    RightHand = 7,

    LeftFoot = 8,
    RightFoot = 9
}

/// <summary>
/// Null is 0, so a default-initialized part ID is Null.
/// </summary>
public enum RobotPartID 
{
    Null = 0,
    Torso = 1,
    Neck = 2,
    L_Arm = 3,
    R_Arm = 4,
    L_Leg = 5,
    R_Leg = 6,
}

public enum eArenaSpCameraState
{
    None,
    Intro,
}

/// <summary>
/// MAX follows L_LEGS, so it equals the six body parts, 6.
/// </summary>
public enum eBodyPartType
{
	HEAD = 0,
	TORSO,
	R_HANDS,
	L_HANDS,
	R_LEGS,
	L_LEGS,
	MAX
}

/// <summary>
/// MAX is 11, one past WIN, and counts every animation slot from INTRO at 0.
/// </summary>
#if REPEAT_COPY // built from CustomRobot.cs
public enum eCustomRobotAnimTypes
{
	INTRO=0,
	SPECIAL_MOVE_1,
	SPECIAL_MOVE_2,
	SPECIAL_MOVE_3,
	RIPOFF,
	HEAVY_MOVE_1,
	HEAVY_MOVE_2,
	HEAVY_MOVE_3,
	HEAVY_MOVE_4,
	HEAVY_MOVE_5,
	WIN,
	MAX
};
#endif

/// <summary>
/// MAX is 3, the number of categories before it.
/// </summary>
public enum eCustomRobotAnimCategory
{
	BASIC = 0,
	HEAVY,
	SPECIAL,
	MAX
};

public enum eBuffTapState{ 

	BUFF_TAPPABLE=0,
	BUFF_TAPPED,
	BUFF_DISABLED
}

/// <summary>
/// Members run from 0 to 90 in order, so NoOfAchievement equals 91 and can size an array indexed by
/// any achievement; a new entry must go before it to keep that count right.
/// </summary>
public enum eAchievement{
Achievement0 =0,
Achievement1,
Achievement2,
Achievement3,
Achievement4,
Achievement5,
Achievement6,
Achievement7,
Achievement8,
Achievement9,
Achievement10,
Achievement11,
Achievement12,
Achievement13,
Achievement14,
Achievement15,
Achievement16,
Achievement17,
Achievement18,
Achievement19,
Achievement20,
Achievement21,
Achievement22,
Achievement23,
Achievement24,
Achievement25,
Achievement26,
Achievement27,
Achievement28,
Achievement29,
Achievement30,
Achievement31,
Achievement32,
Achievement33,
Achievement34,
Achievement35,
Achievement36,
Achievement37,
Achievement38,
Achievement39,
Achievement40,
Achievement41,
Achievement42,
Achievement43,
Achievement44,
Achievement45,
Achievement46,
Achievement47,
Achievement48,
Achievement49,
Achievement50,
Achievement51,
Achievement52,
Achievement53,
Achievement54,
Achievement55,
Achievement56,
Achievement57,
Achievement58,
Achievement59,
Achievement60,
Achievement61,
Achievement62,
Achievement63,
Achievement64,
Achievement65,
Achievement66,
Achievement67,
Achievement68,
Achievement69,
Achievement70,
Achievement71,
Achievement72,
Achievement73,
Achievement74,
Achievement75,
Achievement76,
Achievement77,
Achievement78,
Achievement79,
Achievement80,
Achievement81,
Achievement82,
Achievement83,
Achievement84,
Achievement85,
Achievement86,
Achievement87,
Achievement88,
Achievement89,
Achievement90,
NoOfAchievement
}
public enum TitleOfferType
{
	LEGEND,
	BYOR,
	PART,
	IAP_PACK
}
public enum TranslationState
{
	START,
	FWD,
	END,
	BK
};
