/*
 * Acts as the scene's central controller. It holds references to many UI screen transforms and
 * their screen components, cameras and helper objects, login state for the async multiplayer
 * plugin, and static custom-robot data. Awake reads remote item flags, spawns festival
 * decorations, loads fonts and then calls InstaintiateAndGetAllHandles. Start resets global game
 * state and looks up scene objects by name. It then defers data setup, screen hiding and the first
 * screen through Invoke so that they run after Start returns. Push-notification reward checks are
 * scheduled with a short delay both at startup and on every resume from pause.
 */
using RG_Async;
using ZalreLia.PricingTool;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public sealed partial class MainController : MonoBehaviour
{
    /// <summary>
    /// Realtime stamps taken at the first and last statements of Start, so their difference covers
    /// only Start itself and none of the work it defers with Invoke.
    /// </summary>
    private float m_mainCStartTime;
    private float m_mainCEndTime;

    private IScreen m_objCurrentScreen;

    //Camera Information
    private Camera m_camOther;
    private Camera m_camRobot;

    //Transform Handling
    private Transform m_transRobotDealer;
    private Transform m_transDealerCustomization;
    private Transform m_transUserData;
    private Transform m_transMyRobot;
    private Transform m_transUpgradeInternalPartsNew;

    //All UI Screens
    private Transform m_transGarageScreen;
    private Transform m_transTitleScreen;
    private Transform m_transRegionScreen;
    private Transform m_transCustomizationScreen;
    private Transform m_transTierScreen;
    private Transform m_transOptionsScreen;
    private Transform m_transLoadingScreen;
    private Transform m_transRewardScreen;
    private Transform m_transTutorialScreen;
    private Transform m_transScrollPanelScreen;
    private Transform m_transTierSelectionScreenNew;
    private Transform m_transModeSelectionScreenNew;
    private Transform m_transCareerScreen;
    private Transform m_transAchievementPopUp;
    private Transform m_transDailyChallengeRewardPopUp;
    private Transform m_transDailyChallenge_ResultRewardPopUp;       
    private Transform m_transLocalPushNotiPopUp;
    private Transform m_transTimeBasedChallengePopUp;
    private Transform m_transLevelUpScreen;
    private Transform m_transGameCenterScreen;
    private Transform m_transSurpriseModePopUp;
    private Transform m_transStarterpackPopUp;
    private Transform m_transHOFPopUp;
    private Transform m_transGenericPanel;
    private Transform m_transTappableBuffPopUpScreen;

    private Transform m_transFreeCoinsPopup;

    private Transform m_transDailyBattleRewardScreen;
    private Transform m_transTierRewardPopupScreen;

    private Transform m_transFightWarningPopUp;
    private Transform m_transRewardBoxPopup;
    private Transform m_transCMinistorePopUp;
    private Transform m_transChristmasBonusScreen;

    private Transform m_transGachaSystemScreen;
    private Transform m_transGachaRobotSellScreen;
    private Transform m_transGachaInventoryScreen;
    private Transform m_transDailyRewardScreen;
    private Transform m_transCalendarScreen;
    private Transform m_transPaintShopScreen;
    private Transform m_transNewOwnedRobotScreen;

    private Transform m_transPartsSelScreen;
    private Transform m_transTierSelectionScreen;
    private Transform m_transAnimsSelScreen;
    private Transform m_transEditSlotSelScreen;
    private Transform m_transOwnedRobotsScreen;
    private Transform m_transGenricPanelBg;
    private Transform m_transBYORShowCaseScreen;
    private Transform m_transAssembleRobotsScreen;
    private Transform m_transLegendRobotSelScreen;

    private Transform m_transByorPprefightScreen;
    private Transform m_transNewPartsSelScreen;
    private Transform m_transCraftingScreen;
    private Transform m_transRecordRobotVOScreen;
    private Transform m_transByorStarterpackPopUp;
    private Transform m_transAdMonetizationRewardPopup;
    private Transform m_transWatchVideoPopup;
    private Transform m_transContextualOfferPoup;
    private Transform m_transTagModeUnlockPopup;

    //byor new ele scr
    private Transform m_transElementConvPopup;
    private Transform m_transElementInfoPoup;
    private Transform m_transShortOfModulesInfoPoup;
    private Transform m_transRPSComparisonPopup;
    private Transform m_transInstantConversionPopup;

    private Transform m_transExclusiveRobotAbilityPopup;
    private Transform m_transNarrativeScreen;
    private Transform m_transTitleOfferPopup;
    private Transform m_transDailyChallengePopUp;
    private Transform m_transRobotDuplicationPoup;

    private Transform m_transPvpLoginScreen;
    private Transform m_transPvpPleaseWaitScreen;
    private Transform m_transPvpWelcomeBackScreen;
    private Transform m_transPvpReturningUsercreen;
    private Transform m_transNewsFeedScreen;
    private Transform m_transInboxScreen;

    private Transform m_transPBSyncPopup;
    private Transform m_transDataComapareMessagePopup;
    private Transform m_transCommunicationPopup;

    private Transform m_transFullUpgradeBYORPopup;
    private Transform m_transFullUpgradeAchievedBYORPopup;
    private Transform m_transFullUpgradeLEGENDPopup;
    private Transform m_transFullUpgradeAchievedLEGENDPopup;

    public Transform m_transUserSelectedRobot;
    public Transform m_transDealerSelectedRobot;

    public RobotConfig m_objDealerRobotConfig;
    public RobotInfo m_objDealerRobotselected;

    public UIButton m_objScrollPanel_UpArrow;
    public UIButton m_objScrollPanel_DownArrow;

    public InappPurchase m_InappPurchase;
    public Leaderboardmanager m_objLeaderboardmanager;
    public FadeInOutCompleteObject obj_FadeSystem;
    public MoveObject obj_MoveSystem;
    public ScaleObject obj_ScaleSystem;
    public RotateObject obj_RotateSystem;

    //All UI Screens
    private UserDataScreen obj_UserDataScreen;
    public NewUpgradeScreen obj_NewUpgradeScreen;
    private TitleScreen obj_TitleScreen;
    private OptionsScreen obj_OptionsScreen;
    public NewRewardscreen obj_Rewardscreen;
    private NewOwnedRobotScreen obj_NewOwnedRobotScreen;
    public NewModeSelectionScreen obj_ModeSelectionscreenNew;
    private CareerScreen obj_CareerScreen;
    private AchievementPopUp obj_AchievementPopUp;
    private DailychallengePopUp obj_DailyChallengePopUp;
    public DailyChallenge_RewardsPopUp obj_DailyChallenge_RewardsPopUp;
    private LocalPushRewardPopUp obj_LocalPushRewardPopUp;
    public TimeBasedChallengePopup obj_TimeBasedChallengePopup;
    private LevelUpPopUpScreen obj_LevelUpPopUpScreen;
    private GameCenterScreen obj_GameCenterScreen;
    private GenericPanelScreen obj_GenericPanel;
    private TappableBuffPopUpScreen obj_TappableBuffPopUpScreen;

    private FreeCoinPopup obj_FreeCoinPopup;

    private TierRewardPopup obj_TierRewardPopUp;
    

    private FightWarningPopupScreen obj_FightWarningPopUpScreen;
    private RewardBoxPopup obj_RewardBoxPopup;
    private ContextualMinistorePopupScreen obj_CMinistorePopUpScreen;

    private GachaInventoryScreen obj_GachaInventoryScreen;
    public DailyRewardScreen obj_DailyRewardScreen;
    public CalendarScreen obj_CalendarScreen;
    public PaintShopScreen obj_PaintShopScreen;

    private RobotTierSelectionScreen m_objTierSelectionScreen;
    public AnimationsSelectionScreen m_objAnimsSelScreen;
    private GenericPanelScreen m_objGenricPanelBg;
    private BYORShowCaseScreen m_objBYORShowCaseScreen;

    public LegendRobotSelectionScreen obj_LegendRobotSelScreen;


    public ByorPrefightScreen obj_ByorPrefightScreen;
    private NewPartsSelectionScreen m_objNewPartsSelScreen;
    private CraftingScreen m_objCraftingScreen;
    private RecordRobotVOScreen m_objRecordRobotVOScreen;
    private ByorStarterPackPopUp obj_ByorStarterpackPopUp;
    public WatchVideoPopup obj_WatchVideoPopup;
    public AdMonetizationRewardPopup obj_AdMonetizationRewardPopup;
    public ContextualOfferPoup obj_ContextualOfferPoup;
    public TagModeUnlockPopUp obj_TagModeUnlockPopup;

    //byor new ele scr
    private ElementConversionPopup obj_ElementConversionPopup;
    private ElementInfoPopup obj_ElementInfoPopup;
    private InsufficientModulesPopup obj_ShortOfModulesInfoPopup;
    private RPSComparisonPopup obj_RPSComparisonPopup;
    private InstantConversionPopup obj_InstantConversionPopup;

    private ExclusiveRobotAbilityPopup obj_ExclusiveRobotAbilityPopup;
    private TitleOfferPoup obj_TitleOfferPopup;
    public DailyChallengeMilestonePopup obj_DailyChallengeMilestonePopup;
    public RobotDuplicationPopUp obj_RobotDuplicationPopup;

    public PVPLoginController obj_PVPLoginScreen;
    public PVP_PleaseWait_Screen obj_PVPPleaseWaitScreen;
    public PVP_Welcomeback_PopUp obj_PVPWelcomebackPopup;
    public PVPReturningUser obj_PVPReturningUserScreen;
    public NewsFeedScreen obj_NewsFeedScreen;
    public InBoxScreen obj_InboxScreen;

    private PBSyncPopup obj_PBSyncPopup;
    public CommunicationPopup obj_CommunicationPopup;

    public FullUpgradeByorPopup obj_FullUpgradeBYORPopup;
    public FullUpgradeAchievedByorPopup obj_FullUpgradeAchievedBYORPopup;
    public FullUpgradeLegendPopup obj_FullUpgradeLEGENDPopup;
    public FullUpgradeAchievedLegendPopup obj_FullUpgradeAchievedLEGENDPopup;

    /// <summary>
    /// Login state for the RG_Async plugin; loginType starts as UserName until another login type
    /// is chosen.
    /// </summary>
    public string userName = string.Empty;
    public string DisplayName = string.Empty;
    public RG_Async.RG_AsyncMultiplayer.RG_Login_Type loginType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.UserName;
    public PopupMessageScreen obj_PopupMessageScreen;

    public RG_Async.RG_AsyncMultiplayer.RG_Login_Type socialLoginType;

    private bool isNewUser;
    private RG_Async.RG_AsyncMultiplayer.RG_Login_Type verifyLoginType;
    private RG_Async.RG_AsyncMultiplayer.RG_Login_Type verifyLinkType;
    private bool bInitialLoginCheck;
    public bool bDelinkDeviceID; 
    private string loginFailReason = string.Empty;
    public bool isReturningUser = false;
    private List<RG_Async.RG_Login> ValidLoginDetails;
    private RG_Async.RG_Login loginDetail;
    public bool bIsLogingToFB;
    public bool dontShowCommonLoading;
    private bool bStartIndicator;
    /// <summary>
    /// Public constants so other classes can compare plugin or login error strings against one
    /// shared value.
    /// </summary>
    public const string facebookErrorMsg = "Facebook_Error";
    public const string profileNotMatchedErrorMsg = "Prfl_Not_Matched";

    /// <summary>
    /// Both names start at the sentinel "NONE" rather than null or empty; initAsyncPlugin treats
    /// the same "NONE" marker on Globals.LastScreenInfo.CurrentScreen as "no screen yet".
    /// </summary>
    private string m_strCurrentScreenName = "NONE";
    private string m_strPreviousScreenName = "NONE";

    public ePopupType currentPopUpType = ePopupType.NONE;
    public ePopupType previousPopUpType = ePopupType.NONE;

    private MusicController MusicControlHandle;
    private SoundManager SoundMangerHandle;

    /// <summary>
    /// Static, so these robot values are shared by every MainController and outlive any single
    /// instance, for example across a scene reload.
    /// </summary>
    public static CustomRobot m_objCustomRobot;
    public static CustomRobotData m_objCustomRobotData;
    public static CustomRobotData m_objTempCustomRobotData;
    public static APS CurrentBYORHPS;

    private TakeSnapShot m_objSnapShotCam;
    private TakeIconSnapShot m_objIconSnapShotCam;
    public DealerCameraController m_objCamController;

    public SingleMicrophoneCapture microphoneCapture;
    public AudioClip tempVOClip;
    public bool bIsVORecorded = false;   

    public PostProcessing m_objPostProcessing = null;

    private Transform m_transChallengeModeSelection;
    private Transform m_transChallengesScreen;
    private Transform m_transFightsScreen;
    private Transform m_transChRewardScreen;

    private ChallengesModeSelection obj_ChallengeModeSelection;
    public ChallengesScreen obj_ChallengesScreen;
    public Challenge_FightsScreen obj_ChFightsScreen;
    private Challenge_RewardScreen obj_ChRewardScreen;

    public string CurrentScreenName
    {
        get { return m_strCurrentScreenName; }
    }

    public string PreviousScreenName
    {
        get { return m_strPreviousScreenName; }
    }

    public UserDataScreen UserDataScreenObject
    {
        get { return obj_UserDataScreen; }
    }

    /// <summary>
    /// Persists the BYOR tutorial progress as an int under the key "BYOR_Tutorial_State" and casts
    /// it back to the enum on read, so the enum's numeric values must stay stable between builds.
    /// </summary>
    public static BYOR_TUORIAL_STATES eBYORTutorialState
    {
        get { return (BYOR_TUORIAL_STATES)(CustomPlayerPref.GetInt("BYOR_Tutorial_State")); }
        set { CustomPlayerPref.SetInt("BYOR_Tutorial_State", (int)value, true); }
    }

    /// <summary>
    /// Both RunAnimation overloads show the achievement popup at Globals.LastScreenInfo's index and
    /// sub-index first and only then start the banner animation on it; they differ only in whether
    /// the banner gets an enum or a free text.
    /// </summary>
    public void RunAnimation(eAchievement eCurrentAchievement)
    {
        obj_AchievementPopUp.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
        obj_AchievementPopUp.RunBannerAnim(eCurrentAchievement);
    }

    public void RunAnimation(string message)
    {
        obj_AchievementPopUp.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
        obj_AchievementPopUp.RunBannerAnim(message);
    }

    public void Run_DC_Score_Animation()
    {
        // Logs a marker at error level on every call, so it shows up even where normal logs are
        // filtered out.
        Debug.LogError("########################### : Run_DC_Score_Animation ");
        obj_DailyChallengePopUp.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
        obj_DailyChallengePopUp.RunBannerAnim();
    }

    public void ShowLocalPushRewardPopUp(string text)
    {
        // The payload text is set before ShowScreen so the popup already holds the reward text
        // when it appears.
        obj_LocalPushRewardPopUp.SetPayloadRewardStr(text);
        obj_LocalPushRewardPopUp.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
    }

    public void ShowTimeBasedChallengePopUp(string text)
    {
        // Shows the popup over the last recorded screen; the text argument is not passed on to the
        // popup here.
        obj_TimeBasedChallengePopup.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
    }

    /// <summary>
    /// Unity runs Awake before Start, so the flags read here, such as Globals.gNewsFeedEnable, are
    /// already set when Start and its deferred screen setup run.
    /// </summary>
    void Awake()
    {
        IsNewsFeedEnable();
        InitHalloweenFestivalFlag();
        InitChristmaxFestivalFlag();
        InitHandleBlockConditionFlag();
        BaseScreen.LoadResourcesforFont(false, false);
        InstaintiateAndGetAllHandles();
    }

    /// <summary>
    /// Initialises the async multiplayer plugin only when the internet is available. With no
    /// connection it calls OnInternetConnectivityLoss instead.
    /// </summary>
    public void initAsyncPlugin()
    {
        if (InternetCheker.bInternetAvailable)
        {
            Debug.Log(">>>> Before PB Initialization.............");

            // If the plugin already exists with a logged-in user, it is reinitialised only when no
            // screen has been recorded yet, for example when launching from splash. Otherwise it
            // is always configured and initialised.
            if (RG_AsyncMultiplayer.Instance != null && RG_AsyncMultiplayer.IsLoginCreated && RG_AsyncMultiplayer.Instance.IsUserLoggedIn)
            {
                //We need to reinitialize PB if we are receiving any deeplink push in splash.
                if (string.IsNullOrEmpty(Globals.LastScreenInfo.CurrentScreen) || Globals.LastScreenInfo.CurrentScreen == "NONE")
                {
                    // Settings are configured before each Init call, in both branches, so Init
                    // always sees the current configuration.
                    Globals.RG_AsyncConfigureSettings();
                    RG_AsyncMultiplayer.Init();
                }
            }
            else
            {
                Globals.RG_AsyncConfigureSettings();
                RG_AsyncMultiplayer.Init();
            }
            Debug.Log(">>>> After PB Initialization.............");
        }
        else
        {
            OnInternetConnectivityLoss();
        }
    }

    /// <summary>
    /// Scans every loaded Texture, including assets that are not in the scene, and unloads those
    /// whose name exactly equals one of the listed names. List&lt;string&gt;.Contains uses ordinal,
    /// case-sensitive equality, so "heathaze" would not match "HeatHaze".
    /// </summary>
    void CheckForExtraTexture()
    {
        {
            Texture[] allObjects = Resources.FindObjectsOfTypeAll(typeof(Texture)) as Texture[];

            List<string> extraTextures = new List<string>();
            extraTextures.Add("ingame_controls");
            extraTextures.Add("ingameeffect");
            extraTextures.Add("ingame_tutorial");
            extraTextures.Add("qte");
            extraTextures.Add("bigeffect");
            extraTextures.Add("HeatHaze");
            extraTextures.Add("HeatHazeMask");
            extraTextures.Add("byor_profilemenu");
            extraTextures.Add("inapp");

            for (int i = 0; i < allObjects.Length; i++)
            {
                // Entries can be null or destroyed, so they are skipped before their name is read.
                if (allObjects[i] != null)
                {
                    if (extraTextures.Contains(allObjects[i].name))
                    {
                        if (Debug.isDebugBuild)
                        {
                            Debug.Log("----------->  Removing unused Texture : " + allObjects[i].name);
                        }
                        // Frees the texture's memory without destroying objects that still
                        // reference it.
                        Resources.UnloadAsset(allObjects[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reuses the IsOnSale field of the "HANDLE_BLOCK_CONDITION" catalog item as an on/off switch.
    /// If the catalog or the item is missing, Globals.bHandleBlockCondition keeps whatever value it
    /// already had.
    /// </summary>
    void InitHandleBlockConditionFlag()
    {
        Item item = null;
        if (Globals.virtualItems != null)
        {
            item = Globals.virtualItems.GetItem("HANDLE_BLOCK_CONDITION");
        }

        if (item != null) Globals.bHandleBlockCondition = item.IsOnSale;
    }

    /// <summary>
    /// Builds the decoration path from the loaded scene name. A scene named "Arena" loads
    /// "arena_decoration/Arena_halloween" and instantiates it at the world origin. A null result,
    /// meaning no decoration for that scene, is skipped.
    /// </summary>
    void InitHalloweenFestivalFlag()
    {
        if (Globals.bHalloweenFestivalFlag)
        {
            GameObject loadObj = (GameObject)AssetBundles.LoadResource("arena_decoration/" + Application.loadedLevelName + "_halloween", null);
            if (loadObj != null)
            {
                Instantiate(loadObj, Vector3.zero, Quaternion.identity);
            }
        }
    }

    void InitChristmaxFestivalFlag()
    {
        if (Globals.bIsChristmaxFestivalFlag)
        {
            GameObject loadObj = (GameObject)AssetBundles.LoadResource("arena_decoration/" + Application.loadedLevelName + "_christmas", null);
            // Uses UnityEngine.Object's implicit bool conversion, which is false for null and also
            // for a destroyed object.
            if (loadObj)
            {
                Instantiate(loadObj, Vector3.zero, Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// Reads the IsOnDiscount field of the "NEWSFEED" catalog item as the news-feed switch. The
    /// global flag is left unchanged when the catalog or the item is absent.
    /// </summary>
    void IsNewsFeedEnable()
    {
        Item item = null;
        if (Globals.virtualItems != null)
        {
            item = Globals.virtualItems.GetItem("NEWSFEED");
        }

        if (item != null) Globals.gNewsFeedEnable = item.IsOnDiscount;

        if (Debug.isDebugBuild)
        {
            Debug.Log("############################ Globals.gNewsFeedEnable == " + Globals.gNewsFeedEnable);
        }
    }

    // Use this for initialization
    public void Start()
    {
        m_mainCStartTime = UnityEngine.Time.realtimeSinceStartup;

        Shader.SetGlobalFloat("fPlaneLocY", 0.0f);

        // Time.timeScale is forced to 1 so that a paused or scaled time left over from earlier
        // does not carry into this scene.
        Globals.bFreeSectionMainMenu = true;
        Time.timeScale = 1.0f;

        // With no selected robot, the notification is first set to TN_1 for any saved value below
        // 2, covering 0, 1 and negatives. The last three lines then overwrite that, so this branch
        // always ends with the tutorial inactive at TN_9 and the upgrade FTUE off.
        if (SecureData.UserData.Instance.SelectedRobot == null)
        {
            Globals.TutorialScreenInfo.TutorialModeActive = true;
            int tutorialNotify = (int)(Globals.TutorialScreenInfo.TutorialNotification);
            if (tutorialNotify <= 0)
            {
                Globals.TutorialScreenInfo.TutorialNotification = eTutorialNotification.TN_1;
            }
            else if (tutorialNotify < 2)
            {
                Globals.TutorialScreenInfo.TutorialNotification = eTutorialNotification.TN_1;
            }

            Globals.TutorialScreenInfo.TutorialModeActive = false;
            Globals.TutorialScreenInfo.TutorialNotification = eTutorialNotification.TN_9;
            Globals.TutorialScreenInfo.bIsUpgradeFTUEActive = false;
        }

        //Activate all flags in one go if saved values are no greater values.
        if (!Globals.TutorialScreenInfo.bTutorialScreenInitilise)
        {
            // The migration runs only if neither store has the "Version_2" key. The key is then
            // written to both PlayerPrefs and CustomPlayerPref, so CheckExistingUsers runs at most
            // once per install.
            if (!PlayerPrefs.HasKey("Version_2") && !CustomPlayerPref.HasKey("Version_2"))
            {
                CheckExistingUsers();
                PlayerPrefs.SetInt("Version_2", 1);
                CustomPlayerPref.SetInt("Version_2", 1, true);
            }

            // Marks the first 11 tutorial screens as shown up to the saved step. For example, a
            // notification value of 3 sets indices 0 to 2 true and 3 to 10 false.
            // m_bTutorialScreenShown must therefore have at least 11 entries. The loop is skipped
            // after the no-robot branch above, because that branch clears TutorialModeActive.
            if (Globals.TutorialScreenInfo.TutorialModeActive)
            {
                for (int i = 0; i < 11; i++)
                {
                    //Activated all upto save point
                    if (i < (int)Globals.TutorialScreenInfo.TutorialNotification)
                    {
                        Globals.TutorialScreenInfo.m_bTutorialScreenShown[i] = true;
                    }
                    else
                    {
                        Globals.TutorialScreenInfo.m_bTutorialScreenShown[i] = false;
                    }
                }
            }
        }

        // Premium users never keep Chartboost enabled, whatever the global flag held before.
        if (Globals.gChartboostEnable && Globals.gIsPremiumUser)
        {
            Globals.gChartboostEnable = false;
        }

        GameObject _objTemp;

        // Handles are looked up by GameObject name only when not already set, and a missing object
        // simply leaves the handle null.
        if (MusicControlHandle == null)
        {
            _objTemp = GameObject.Find("MusicController");
            if (_objTemp != null)
            {
                MusicControlHandle = _objTemp.GetComponent<MusicController>();
            }
        }

        if (SoundMangerHandle == null)
        {
            _objTemp = GameObject.Find("SoundManager");
            if (_objTemp != null)
            {
                SoundMangerHandle = _objTemp.GetComponent<SoundManager>();
            }
        }

        // These lookups have no null check, so scenes using this controller must contain objects
        // named "RobotSnapshotCamera" and "RobotIconSnapshotCamera", or Start throws a
        // NullReferenceException here.
        if (m_objSnapShotCam == null)
            m_objSnapShotCam = GameObject.Find("RobotSnapshotCamera").GetComponent<TakeSnapShot>();

        if (m_objIconSnapShotCam == null)
            m_objIconSnapShotCam = GameObject.Find("RobotIconSnapshotCamera").GetComponent<TakeIconSnapShot>();

        // The dealer camera controller is found but disabled at startup. If "ArenaCamera" exists,
        // it must carry a DealerCameraController, because its enabled flag is set without a check.
        _objTemp = GameObject.Find("ArenaCamera");
        if (_objTemp != null)
        {
            m_objCamController = _objTemp.GetComponent<DealerCameraController>();
            m_objCamController.enabled = false;
        }

        //To keep track of the microphone for VO recording
        //NOTE: Do not destroy this object since object will be referred in various places
        microphoneCapture = GameObject.Find("microphoneCapture").GetComponent<SingleMicrophoneCapture>();

        // Camera handles are loaded synchronously, before the deferred calls below run.
        LoadCameraHandles();
        // A zero-delay Invoke still defers the call until after Start returns, so data setup,
        // hiding all screens and showing the first screen run on a later frame rather than inside
        // Start.
        Invoke("InitializeData", 0.0f);
        Invoke("HideALLScreen", 0.0f);
        Invoke("InitScreen", 0.0f);

        // Global shader keywords switch all shaders using them to the no-outline variant.
        Shader.DisableKeyword("WITH_OUTLINE");
        Shader.EnableKeyword("NO_OUTLINE");

        // Pending push data is requested first. The reward checks are then delayed 0.5 seconds so
        // that they run after the zero-delay setup calls above.
        ZalreLia.PushNotification.RGPushNotification.GetPendingPushData();
        Invoke("CheckForRewardPushNotification", 0.5f);
        Invoke("CheckForRewardLocalPushNotification", 0.5f);

        // Starts unloading assets that nothing references, including any freed by earlier scene
        // changes.
        Resources.UnloadUnusedAssets();
        m_mainCEndTime = UnityEngine.Time.realtimeSinceStartup;
        // Requests current timer details from the server timer.
        ServerTimer.Instance.GetCurrentTimerDetails();
    }

    /// <summary>
    /// Runs deferred from Start: initialises the robot parts data, then hides the native loading
    /// indicator.
    /// </summary>
    private void InitializeData()
    {
        RobotParts.Instance.Init();
        NativeIndicator.Instance.Hide();
    }

    /// <summary>
    /// Sends one "Stats" analytics event whose field is a semicolon-separated list: play time,
    /// belts, cash, coins, robots bought, multiplayer fights, user level, and wins_losses. It also
    /// clears Globals.gGameLunch first.
    /// </summary>
    private void SendRGAEventsOnLaunch()
    {
        Globals.gGameLunch = false;
        System.Text.StringBuilder strField1 = new System.Text.StringBuilder();
        float timetSpend = CustomRealTimer.getCustomRealTime();
        // The time is formatted from TimeSpan's Hours, Minutes and Seconds with a minimum of two
        // digits each. For example, 3725 seconds gives "01:02:05". Hours wraps at 24 and whole
        // days are dropped, so 90000 seconds also gives "01:00:00".
        TimeSpan tS = TimeSpan.FromSeconds(timetSpend);
        string timeSplit = tS.Hours.ToString("#00") + ":" + tS.Minutes.ToString("#00") + ":" + tS.Seconds.ToString("#00");
        strField1.Append(timeSplit);

        strField1.Append(";");

        strField1.Append(StatsData.Instance.TotalChampionshipBelts.ToString());

        strField1.Append(";");

        strField1.Append(SecureData.UserData.Instance.Balance.Cash.ToString());
        strField1.Append(";");

        strField1.Append(SecureData.UserData.Instance.Balance.Coins.ToString());
        strField1.Append(";");

        strField1.Append(StatsData.Instance.TotalRobotBought.ToString());
        strField1.Append(";");

        strField1.Append(StatsData.Instance.TotalNoOfFightsPlayedInMP.ToString());
        strField1.Append(";");

        strField1.Append(SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel.ToString());
        strField1.Append(";");

        // The last field is wins, an underscore, then losses derived as total fights minus wins.
        // For example, 10 wins out of 14 fights gives "10_4".
        string strTemp = StatsData.Instance.TotalNoOfFightsWon.ToString()
            + "_" +
            (StatsData.Instance.TotalNoOfFights
                - StatsData.Instance.TotalNoOfFightsWon).ToString();
        strField1.Append(strTemp);

        RalletecMobileAnalyticsManager.getInstance().SendEvent("Stats", strField1.ToString(),
            string.Empty, string.Empty, string.Empty);

    }

    /// <summary>
    /// pause is false when the app resumes. The reward checks then run 0.25 seconds later, a
    /// shorter delay than the 0.5 seconds used in Start.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            Invoke("CheckForRewardPushNotification", 0.25f);
            Invoke("CheckForRewardLocalPushNotification", 0.25f);
        }
    }

    private void OnApplicationQuit()
    {
    }
}
