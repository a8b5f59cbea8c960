/*
 * Builds and runs the tag-mode menu: on Start it instantiates every screen and popup prefab under
 * this object, caches each one's component, and hides them all before showing the first screen.
 * Full screens are switched by name through ShowScreen, which keeps one current IScreen and hides
 * the previous one. Overlay popups are switched by ePopupType through ShowCustomPopUp and
 * HideCustomPopUp, which keep a one-deep stack in currentPopUpType and previousPopUpType plus the
 * global Globals.bIsCustomPopUpActive flag. Each frame the Escape key is routed to the top-most
 * visible layer: level-up popup, message popup, custom popup, local-push popup, then screen back
 * navigation. Currency-spent events and reward push payloads feed XP, level-up, achievement
 * banners and reward popups, and leaving the mode or opening the store or profile goes through the
 * Loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The order of work matters: GetAllScreenHandler must fill every screen and popup field before
/// HideALLScreen or ShowScreen touch them. InitScreen must then set m_objCurrentScreen before
/// BackButtonPress can run.
/// </summary>
public class TagUIController : MonoBehaviour
{
    /// <summary>
    /// Screen currently shown through ShowScreen; it is null until the first ShowScreen call, and
    /// ShowScreen hides it before the next one is shown.
    /// </summary>
    private IScreen m_objCurrentScreen;
    /// <summary>
    /// Camera found on the "ArenaCamera" object; ActivateArenaCam and ActivateOtherCam toggle it
    /// against m_camOther, and both stay untouched unless both cameras were found.
    /// </summary>
    private Camera m_camRobot;
    private Camera m_camOther;
    /// <summary>
    /// Root transforms of the prefab instances made in GetAllScreenHandler; each one is paired with
    /// the component field that follows, taken from the same instance with GetComponent.
    /// </summary>
    private Transform m_transUserData;
    private Transform m_transTagLadderSelScreen;
    private Transform m_transGenericPanel;
    private Transform m_transTappableBuffPopUpScreen;
    private Transform m_transGachaInventoryScreen;
    private Transform m_transTagMapScreen;
    private Transform m_transLoadingScreen;
    private Transform m_transTagPrefightScreen;
    private Transform m_transTagRosterScreen;
    private Transform m_transTagResultScreen;
    private Transform m_transTagRewardsPopup;
    private Transform m_transAchievementPopUp;
    private Transform m_transTagOfferPopup;
    private Transform m_transTagQuestPopup;
    private Transform m_transTagHelpPopup;
    private Transform m_transCMinistorePopUp;
    private Transform m_transContextualOfferPoup;
    private Transform m_transRobotDuplicationPoup;
    private Transform m_transLocalPushNotiPopUp;
    private Transform m_transReplayabilityUnlockedPopup;
    private Transform m_transTagElementPopup;
    private Transform m_transTagEqualizePopup;
    private Transform m_transTagPaidHeathPopup;
    private Transform m_transTagEquipBoostPopup;
    private Transform m_transTagMixBoostPopup;
    private Transform m_transAdMonetizationRewardPopup;
    private Transform m_transWatchVideoPopup;
    private Transform m_transFreeCoinsPopup;
    private Transform m_transLevelUpScreen;
    private UserDataScreen m_objUserDataScreen;
    private TagLadderSelectionScreen m_objTagLadderScreen;
    private GenericPanelScreen m_objGenericPanel;
    private TappableBuffPopUpScreen m_objTappableBuffPopUpScreen;
    private GachaInventoryScreen m_objGachaInventoryScreen;
    private TagMapScreen m_objTagMapScreen;
    public TagPrefightScreen m_objTagPrefightScreen;
    public TagRosterScreen m_objTagRosterScreen;
    private TagResultScreen m_objTagResultScreen;
    private AchievementPopUp obj_AchievementPopUp;
    private ContextualMinistorePopupScreen m_objCMinistorePopUpScreen;
    private ContextualOfferPoup m_objContextualOfferPoup;
    private RobotDuplicationPopUp m_objRobotDuplicationPoup;
    private LocalPushRewardPopUp obj_LocalPushRewardPopUp;
    private TagReplayabilityUnlockedPopup m_objTagReplayUnlockedPopup;
    private TagEqualizePopup m_objTagEqualizePoup;
    private TagEquipBoostPopup m_objTagEquipBoostPopup;
    private TagMixBoostPopup m_objTagMixBoostPopup;
    private FreeCoinPopup obj_FreeCoinPopup;
    private LevelUpPopUpScreen obj_LevelUpPopUpScreen;
    
    public TagRewardsPopup m_objTagRewardsPopup;
    public TagOfferPopup m_objTagOfferPopup;
    public TagQuestPopup m_objTagQuestPopup;
    public TagHelpPopUp m_objTagHelpPopup;
    public TagElementPopUp obj_TagElementPopUp;
    public TagPaidHeathPopup m_objTagPaidHealthPopup;
    public WatchVideoPopup obj_WatchVideoPopup;
    public AdMonetizationRewardPopup obj_AdMonetizationRewardPopup;
    
    private MusicController MusicControlHandle;
    private SoundManager SoundMangerHandle;

    /// <summary>
    /// Name of the screen last passed to ShowScreen; BackButtonPress and HideCustomPopUp branch on
    /// it, so it must match one of the case labels in ShowScreen.
    /// </summary>
    public string sCurrentScreen = "TagLadderSelectionScreen";
    /// <summary>
    /// Set to the old sCurrentScreen each time ShowScreen runs, so it holds only one step of
    /// history.
    /// </summary>
    public string sPrevScreen = "tier_selection_screen_new";
    /// <summary>
    /// Type of the topmost custom popup; NONE means no custom popup is tracked. HandleBackKey uses
    /// it to pick how Escape closes the popup.
    /// </summary>
    public ePopupType currentPopUpType = ePopupType.NONE;
    /// <summary>
    /// Single saved level under currentPopUpType: showing a popup moves the current type here, and
    /// hiding one restores it. Only one level is kept, so a third popup shown on top of two drops
    /// the oldest.
    /// </summary>
    public ePopupType previousPopUpType = ePopupType.NONE;
    /// <summary>
    /// Filled in InitScreen from the "inapp_purchase" object after the in-app framework object
    /// exists or has been created.
    /// </summary>
    public InappPurchase m_InappPurchase;
    /// <summary>
    /// Public field that this class never assigns; HideCustomPopUp uses it when the rewards popup
    /// closes.
    /// </summary>
    public PanCameraController m_objPanCamController;
    // Use this for initialization
    void Start()
    {
        // Resets the time scale because Invoke delays count in scaled time. A leftover timeScale
        // of 0 would keep the delayed reward check from firing.
        Time.timeScale = 1.0f;
        // Instantiates and caches every screen first, because the invoked HideALLScreen and
        // InitScreen dereference those fields without null checks.
        GetAllScreenHandler();
        LoadCameraHandles();
        // Scheduled through Invoke rather than called directly, so these run after Start has
        // returned.
        Invoke("HideALLScreen", 0.0f);
        Invoke("InitScreen", 0.0f);
        // Checks for a local push reward half a second after start, after the screens have been
        // set up and hidden.
        Invoke("CheckForRewardLocalPushNotification", 0.5f);
        NativeIndicator.Instance.Hide();
        // Frees assets that nothing references any more, such as leftovers from the previously
        // loaded scene.
        Resources.UnloadUnusedAssets();
    }
    void GetAllScreenHandler()
    {
        //popup screen
        GameObject _goChild = null;

        // This instance is named but not stored in a field, so HideALLScreen and the popup routing
        // never touch it directly.
        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/popup_message_screen"));
        // Setting Transform.parent keeps the world position. Instances that need to sit at the
        // parent's origin reset localPosition right after this.
        _goChild.transform.parent = transform;
        _goChild.name = "popup_message_screen";

        // The userdata bar gets no localPosition reset, so it keeps the world position it was
        // instantiated at.
        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/userdata"));
        _goChild.transform.parent = transform;
        _goChild.name = "userdata";
        m_transUserData = _goChild.transform;
        m_objUserDataScreen = m_transUserData.GetComponent<UserDataScreen>();

        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/genericbg_panel"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = Vector3.zero;
        _goChild.name = "genericbg_panel";
        m_transGenericPanel = _goChild.transform;
        m_objGenericPanel = m_transGenericPanel.GetComponent<GenericPanelScreen>();

        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/tappableBuffPopUpScreen"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = Vector3.zero;
        _goChild.name = "tappableBuffPopUpScreen";
        m_transTappableBuffPopUpScreen = _goChild.transform;
        m_objTappableBuffPopUpScreen = m_transTappableBuffPopUpScreen.GetComponent<TappableBuffPopUpScreen>();

        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/gacha_inventory_screen"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = Vector3.zero;
        _goChild.name = "gacha_inventory_screen";
        m_transGachaInventoryScreen = _goChild.transform;
        m_objGachaInventoryScreen = m_transGachaInventoryScreen.GetComponent<GachaInventoryScreen>();

        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/TagLadderSelectionScreen"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = Vector3.zero;
        _goChild.name = "TagLadderSelectionScreen";
        m_transTagLadderSelScreen = _goChild.transform;
        m_objTagLadderScreen = m_transTagLadderSelScreen.GetComponent<TagLadderSelectionScreen>();

        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/TagMapScreen"));

        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = Vector3.zero;
        _goChild.name = "TagMapScreen";
        m_transTagMapScreen = _goChild.transform;
        m_objTagMapScreen = m_transTagMapScreen.GetComponent<TagMapScreen>();

        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/TagPrefightScreen"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = Vector3.zero;
        _goChild.name = "TagPrefightScreen";
        m_transTagPrefightScreen = _goChild.transform;
        m_objTagPrefightScreen = m_transTagPrefightScreen.GetComponent<TagPrefightScreen>();

        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/TagRosterScreen"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = Vector3.zero;
        _goChild.name = "TagRosterScreen";
        m_transTagRosterScreen = _goChild.transform;
        m_objTagRosterScreen = m_transTagRosterScreen.GetComponent<TagRosterScreen>();

        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/TagResultScreen"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = Vector3.zero;
        _goChild.name = "TagResultScreen";
        m_transTagResultScreen = _goChild.transform;
        m_objTagResultScreen = m_transTagResultScreen.GetComponent<TagResultScreen>();

        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/TagTeam/TagRewardsPopup"));
        _goChild.transform.parent = transform;
        // Popup prefabs are placed at local z 3.25, while full screens and the remaining popups
        // sit at the parent's origin.
        _goChild.transform.localPosition = new Vector3(0, 0, 3.25f);
        _goChild.name = "TagRewardsPopup";
        m_transTagRewardsPopup = _goChild.transform;
        m_objTagRewardsPopup = m_transTagRewardsPopup.GetComponent<TagRewardsPopup>();

        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/AchievementPopUp"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = Vector3.zero;
        _goChild.name = "AchievementPopUp";
        m_transAchievementPopUp = _goChild.transform;
        obj_AchievementPopUp = m_transAchievementPopUp.GetComponent<AchievementPopUp>();

        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/TagTeam/TagOfferPopup"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = new Vector3(0, 0, 3.25f);
        _goChild.name = "TagOfferPopup";
        m_transTagOfferPopup = _goChild.transform;
        m_objTagOfferPopup = m_transTagOfferPopup.GetComponent<TagOfferPopup>();

        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/TagTeam/TagQuestPopup"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = new Vector3(0, 0, 3.25f);
        _goChild.name = "TagQuestPopup";
        m_transTagQuestPopup = _goChild.transform;
        m_objTagQuestPopup = m_transTagQuestPopup.GetComponent<TagQuestPopup>();

        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/TagTeam/tag_help_popup"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = new Vector3(0, 0, 3.25f);
        _goChild.name = "tag_help_popup";
        m_transTagHelpPopup = _goChild.transform;
        m_objTagHelpPopup = m_transTagHelpPopup.GetComponent<TagHelpPopUp>();

        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/TagTeam/tag_paid_health_layout_popup"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = new Vector3(0, 0, 3.25f);
        _goChild.name = "tag_paid_health_layout_popup";
        m_transTagPaidHeathPopup = _goChild.transform;
        m_objTagPaidHealthPopup = m_transTagPaidHeathPopup.GetComponent<TagPaidHeathPopup>();

        // WatchVideoPopup
        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/WatchVideoPopup"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = new Vector3(0, 0, 3.25f);
        _goChild.name = "WatchVideoPopup";
        m_transWatchVideoPopup = _goChild.transform;
        obj_WatchVideoPopup = m_transWatchVideoPopup.GetComponent<WatchVideoPopup>();

        //AdMonetizationRewardPopup
        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/AdMonetizationRewardPopup"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = new Vector3(0, 0, 3.25f);
        _goChild.name = "AdMonetizationRewardPopup";
        m_transAdMonetizationRewardPopup = _goChild.transform;
        obj_AdMonetizationRewardPopup = m_transAdMonetizationRewardPopup.GetComponent<AdMonetizationRewardPopup>();

        //TagMiniStorePopUp
        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ContextualMinistorePopupScreen"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = Vector3.zero;
        _goChild.name = "ContextualMinistorePopupScreen";
        m_transCMinistorePopUp = _goChild.transform;
        m_objCMinistorePopUpScreen = m_transCMinistorePopUp.GetComponent<ContextualMinistorePopupScreen>();

        //ContextualOfferPoup
        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ContextualOfferPoup"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = new Vector3(0, 0, 3.25f);
        _goChild.name = "ContextualOfferPoup";
        m_transContextualOfferPoup = _goChild.transform;
        m_objContextualOfferPoup = m_transContextualOfferPoup.GetComponent<ContextualOfferPoup>();

        //RobotDuplicationPopUp
        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/RobotDuplicationPopUp"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = new Vector3(0, 0, 3.25f);
        _goChild.name = "RobotDuplicationPopUp";
        m_transRobotDuplicationPoup = _goChild.transform;
        m_objRobotDuplicationPoup = m_transRobotDuplicationPoup.GetComponent<RobotDuplicationPopUp>();

        //LocalPushRewardPopUp
        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/LocalPushRewardPopUp"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = new Vector3(0, 0, 3.25f);
        _goChild.name = "LocalPushRewardPopUp";
        m_transLocalPushNotiPopUp = _goChild.transform;
        obj_LocalPushRewardPopUp = m_transLocalPushNotiPopUp.GetComponent<LocalPushRewardPopUp>();

        //TagReplayabilityUnlockedPopup
        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/TagReplayabilityUnlockedPopup"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = new Vector3(0, 0, 3.25f);
        _goChild.name = "TagReplayabilityUnlockedPopup";
        m_transReplayabilityUnlockedPopup = _goChild.transform;
        m_objTagReplayUnlockedPopup = m_transReplayabilityUnlockedPopup.GetComponent<TagReplayabilityUnlockedPopup>();

        //TagElementPopup
        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/TagElementPopup"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = new Vector3(0, 0, 3.25f);
        _goChild.name = "TagElementPopup";
        m_transTagElementPopup = _goChild.transform;
        obj_TagElementPopUp = m_transTagElementPopup.GetComponent<TagElementPopUp>();

        //TagEqualizePopup
        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/TagEqualizePopup"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = new Vector3(0, 0, 3.25f);
        _goChild.name = "TagEqualizePopup";
        m_transTagEqualizePopup = _goChild.transform;
        m_objTagEqualizePoup = m_transTagEqualizePopup.GetComponent<TagEqualizePopup>();

        //TagEquipBoostPopup
        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/TagEquipBoostPopup"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = new Vector3(0, 0, 3.25f);
        _goChild.name = "TagEquipBoostPopup";
        m_transTagEquipBoostPopup = _goChild.transform;
        m_objTagEquipBoostPopup = m_transTagEquipBoostPopup.GetComponent<TagEquipBoostPopup>();

        //TagMixBoostPopup
        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/TagMixBoostPopup"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = new Vector3(0, 0, 3.25f);
        _goChild.name = "TagMixBoostPopup";
        m_transTagMixBoostPopup = _goChild.transform;
        m_objTagMixBoostPopup = m_transTagMixBoostPopup.GetComponent<TagMixBoostPopup>();


        //FreeCoinPopup
        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/free_coins_popup"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = Vector3.zero;
        _goChild.name = "free_coins_popup";
        m_transFreeCoinsPopup = _goChild.transform;
        obj_FreeCoinPopup = m_transFreeCoinsPopup.GetComponent<FreeCoinPopup>();

        // LevelUpScreen
        _goChild = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/level_up_popup_screen"));
        _goChild.transform.parent = transform;
        _goChild.transform.localPosition = Vector3.zero;
        _goChild.name = "level_up_popup_screen";
        m_transLevelUpScreen = _goChild.transform;
        obj_LevelUpPopUpScreen = m_transLevelUpScreen.GetComponent<LevelUpPopUpScreen>();

        // The music and sound handles are looked up by object name only if not already set. A
        // missing object leaves the handle null.
        if (MusicControlHandle == null)
        {
            GameObject _goMusic = GameObject.Find("MusicController");
            if (_goMusic != null)
            {
                MusicControlHandle = _goMusic.GetComponent<MusicController>();
            }
        }
        if (SoundMangerHandle == null)
        {
            GameObject _goSound = GameObject.Find("SoundManager");
            if (_goSound != null)
            {
                SoundMangerHandle = _goSound.GetComponent<SoundManager>();
            }
        }
    }

    void LoadCameraHandles()
    {
        // The arena camera is switched on here, and the camera named "other_camera" is switched
        // off, so the menu starts on the arena view.
        GameObject _camGO = GameObject.Find("ArenaCamera");
        if (_camGO != null)
        {
            m_camRobot = _camGO.GetComponent<Camera>();
            m_camRobot.enabled = true;
        }
        _camGO = GameObject.Find("other_camera");
        if (_camGO != null)
        {
            m_camOther = _camGO.GetComponent<Camera>();
            m_camOther.enabled = false;
        }
    }
    //This API is being used to initialize screen of tag ladder selection
    void InitScreen()
    {
        // Theme music starts before any screen is shown. This needs the "MusicController" object
        // to have been found in GetAllScreenHandler.
        MusicControlHandle.Play(eMusicType.THEME_MUSIC);

        // A screen name left in Globals.LastScreenInfo reopens that screen. The stored name is
        // cleared after it is read, but ShowScreen then writes the new name back into it.
        if (Globals.LastScreenInfo.CurrentScreen != null)
        {
            sCurrentScreen = Globals.LastScreenInfo.CurrentScreen;
            Globals.LastScreenInfo.CurrentScreen = string.Empty;
        }
        else
        {
            // With no stored name, the tag ladder selection screen is the entry screen.
            sCurrentScreen = "TagLadderSelectionScreen";
        }
        ShowScreen(sCurrentScreen);
        //=========connect to in app billing service=============
        bool Init = false;
        GameObject _go = null;
        // Reuses an existing "inapp_framework" object, or creates one from Resources. Init records
        // whether it was created here, so InitAndroid runs only on a freshly created framework.
        _go = GameObject.Find("inapp_framework");
        if (_go == null)
        {
            Init = true;
            _go = (GameObject)Instantiate(Resources.Load("sdk_prefabs/inapp_framework", typeof(GameObject)));
        }
        // Find throws no exception itself, but GetComponent on a null result would. The
        // "inapp_purchase" object must exist once the framework object is in the scene.
        m_InappPurchase = GameObject.Find("inapp_purchase").GetComponent<InappPurchase>();

        // The pending in-app item name is cleared only when an internet connection is reported.
        if (Utility.CheckInternetConnection())
        {
            Globals.inappToBuyFromMenu = string.Empty;
            if (Globals.IsBillingAvailable)
            {
            }
        }

        if (Init)
        {
            m_InappPurchase.InitAndroid();
        }
        // Renamed so the next InitScreen finds it by the exact name. Instantiate would otherwise
        // leave a "(Clone)" suffix and a second framework would be created.
        _go.name = "inapp_framework";
        //=========connect to in app billing service=============
    }

    //This API is being used to show any specific screen when called
    public void ShowScreen(string strScreenName)
    {
        // The current name becomes the previous one even when strScreenName equals the current
        // screen, so showing the same screen twice makes sPrevScreen equal sCurrentScreen.
        sPrevScreen = sCurrentScreen;
        sCurrentScreen = strScreenName;
        // The outgoing screen is hidden before the new one is chosen. For a name with no case
        // below, the old screen is hidden but m_objCurrentScreen still points at it, and nothing
        // new is shown.
        if (m_objCurrentScreen != null)
        {
            m_objCurrentScreen.HideScreen();
        }

        // The name is persisted globally so InitScreen can reopen this screen when the scene is
        // loaded again.
        Globals.LastScreenInfo.CurrentScreen = strScreenName;
        // Every screen switch returns to the arena camera and shows the generic background panel.
        ActivateArenaCam();
        m_objGenericPanel.ShowScreen(0, 0);
        switch (strScreenName)
        {
            // The ladder, map, prefight and roster screens share one setup for the user data bar:
            // gacha inventory, achievement and store buttons on, and the back button shown.
            case "TagLadderSelectionScreen":
                {
                    m_objUserDataScreen.ActivateGachaInventoryBtn();
                    m_objUserDataScreen.ActiveAchievementButton();
                    m_objUserDataScreen.SetStoreButton(true);
                    m_objUserDataScreen.ShowScreen(0, 0);
                    m_objTagLadderScreen.ShowScreen(0, 0);
                    m_objUserDataScreen.ShowBackButton();
                    m_objCurrentScreen = m_objTagLadderScreen;
                }
                break;
            case "TagMapScreen":
                {
                    m_objUserDataScreen.ActivateGachaInventoryBtn();
                    m_objUserDataScreen.ActiveAchievementButton();
                    m_objUserDataScreen.SetStoreButton(true);
                    m_objUserDataScreen.ShowScreen(0, 0);
                    m_objTagMapScreen.ShowScreen(0, 0);
                    m_objUserDataScreen.ShowBackButton();
                    m_objCurrentScreen = m_objTagMapScreen;
                }
                break;
            case "TagPrefightScreen":
                {
                    m_objUserDataScreen.ActivateGachaInventoryBtn();
                    m_objUserDataScreen.ActiveAchievementButton();
                    m_objUserDataScreen.SetStoreButton(true);
                    m_objUserDataScreen.ShowScreen(0, 0);
                    m_objTagPrefightScreen.ShowScreen(0, 0);
                    m_objUserDataScreen.ShowBackButton();
                    m_objCurrentScreen = m_objTagPrefightScreen;
                }
                break;
            case "TagRosterScreen":
                {
                    m_objUserDataScreen.ActivateGachaInventoryBtn();
                    m_objUserDataScreen.ActiveAchievementButton();
                    m_objUserDataScreen.SetStoreButton(true);
                    m_objUserDataScreen.ShowScreen(0, 0);
                    m_objTagRosterScreen.ShowScreen(0, 0);
                    m_objUserDataScreen.ShowBackButton();
                    m_objCurrentScreen = m_objTagRosterScreen;
                }
                break;
            case "TagResultScreen":
                {
                    m_objUserDataScreen.ActivateGachaInventoryBtn();
                    m_objUserDataScreen.ActiveAchievementButton();
                    m_objUserDataScreen.SetStoreButton(true);
                    m_objUserDataScreen.ShowScreen(0, 0);
                    m_objTagResultScreen.ShowScreen(0, 0);
                    // The result screen is the one tag screen that hides the back button. The
                    // bar's other buttons stay enabled.
                    m_objUserDataScreen.HideBackButton();
                    m_objCurrentScreen = m_objTagResultScreen;
                }
                break;
            // The gacha inventory screen turns off its own entry button together with the
            // achievement and store buttons, so those buttons cannot be reached from within it.
            // The back button stays visible.
            case "gacha_inventory_screen":
                {
                    m_objUserDataScreen.ShowScreen(0, 0);
                    m_objUserDataScreen.DisableGachaInventoryBtn();
                    m_objUserDataScreen.DeactivateAchievementButton();
                    m_objUserDataScreen.SetStoreButton(false);
                    m_objGachaInventoryScreen.ShowScreen(0, 0);
                    m_objUserDataScreen.ShowBackButton();
                    m_objCurrentScreen = m_objGachaInventoryScreen;
                }
                break;
        }
    }

    //This API is being used to hide all screens being used in tag ladder selection screen
    void HideALLScreen()
    {
        // Hides every cached screen and popup, including ones InitScreen will show right after.
        // The untracked popup_message_screen instance is not included.
        m_objUserDataScreen.HideScreen();
        m_objTagLadderScreen.HideScreen();
        m_objGenericPanel.HideScreen();
        m_objTappableBuffPopUpScreen.HideScreen();
        m_objGachaInventoryScreen.HideScreen();
        m_objTagMapScreen.HideScreen();
        m_objTagPrefightScreen.HideScreen();
        m_objTagRosterScreen.HideScreen();
        m_objTagResultScreen.HideScreen();
        m_objTagRewardsPopup.HideScreen();
        obj_AchievementPopUp.HideScreen();
        m_objTagOfferPopup.HideScreen();
        m_objTagQuestPopup.HideScreen();
        m_objTagHelpPopup.HideScreen();
        m_objTagPaidHealthPopup.HideScreen();
        m_objCMinistorePopUpScreen.HideScreen();
        m_objContextualOfferPoup.HideScreen();
        m_objRobotDuplicationPoup.HideScreen();
        obj_LocalPushRewardPopUp.HideScreen();
        m_objTagReplayUnlockedPopup.HideScreen();
        obj_TagElementPopUp.HideScreen();
        m_objTagEqualizePoup.HideScreen();
        m_objTagEquipBoostPopup.HideScreen();
        m_objTagMixBoostPopup.HideScreen();
        obj_WatchVideoPopup.HideScreen();
        obj_AdMonetizationRewardPopup.HideScreen();
        obj_FreeCoinPopup.HideScreen();
        obj_LevelUpPopUpScreen.HideScreen();
    }

    //This API is being used to activate MenuScene Arena camera
    void ActivateArenaCam()
    {
        // Both cameras must have been found. If either lookup failed, the other camera is left in
        // whatever state LoadCameraHandles set.
        if ((m_camRobot == null) || (m_camOther == null))
        {
            return;
        }
        m_camRobot.enabled = true;
        m_camOther.enabled = false;
    }

    //This API is being used to activate MenuScene other camera
    void ActivateOtherCam()
    {
        if ((m_camRobot == null) || (m_camOther == null))
        {
            return;
        }
        m_camOther.enabled = true;
        m_camRobot.enabled = false;
    }
    // Update is called once per frame
    void Update()
    {
        // Holding Space wipes every saved preference and all game data on every frame it is held,
        // and this happens only in debug builds.
        if (Debug.isDebugBuild && Input.GetKey(KeyCode.Space))
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Deleting Prefs");
            }
            PlayerPrefs.DeleteAll();
            CustomPlayerPref.DeleteAllGameData();
        }
        // Escape is checked every frame, after the debug reset above.
        HandleBackKey();
    }

    public void BackButtonPress()
    {
        // Asks the visible screen where Back leads. The text "NONE" means it has no in-menu
        // parent, which sends the code to the per-screen handling below. This requires a screen to
        // have been shown, because m_objCurrentScreen is dereferenced without a check.
        string sBackScreenName = m_objCurrentScreen.GetBackScreenName();
        if (sBackScreenName != "NONE")
        {
            ShowScreen(sBackScreenName);
        }
        else
        {
            switch (sCurrentScreen)
            {
                case "TagLadderSelectionScreen":
                    {
                        // Leaving tag mode from its entry screen destroys any custom robot, clears
                        // the tag and fight mode flags, and stores "mode_selection_screen" as the
                        // screen to return to. It then uploads progression and goes through the
                        // Loading scene to "Menu3Dscene".
                        if (MainController.m_objCustomRobot != null)
                        {
                            MainController.m_objCustomRobot.DestroyRobot();
                            MainController.m_objCustomRobot = null;
                        }
                        Globals.isTagMode = false;
                        FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
                        Globals.eCurrLoadingType = eLoadingType.LOADING6;
                        Globals.LastScreenInfo.CurrentScreen = "mode_selection_screen";
                        Globals.LastScreenInfo.Contoller = 0;
                        Globals.UploadProgressionData();
                        Globals.NextLeveltoLoad = "Menu3Dscene";
                        Application.LoadLevel("Loading");
                        break;
                    }
                case "TagMapScreen":
                    {
                        (m_objCurrentScreen as TagMapScreen).HandleBackKey();
                        break;
                    }
                case "TagRosterScreen":
                    {
                        (m_objCurrentScreen as TagRosterScreen).HandleBackKey();
                        break;
                    }
                case "TagPrefightScreen":
                    {
                        (m_objCurrentScreen as TagPrefightScreen).HandleBackKey();
                        break;
                    }
            }
        }
    }

    void HandleBackKey()
    {
        // Acts once per key release, and closes only the top-most layer. For example, with both a
        // level-up popup and a custom popup open, the first release hides only the level-up popup
        // and the second closes the custom popup.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // A global input block swallows the key before any layer is checked.
            if (UIManager.instance.blockInput)
                return;
              
            if (obj_LevelUpPopUpScreen != null && obj_LevelUpPopUpScreen.gameObject.activeSelf)
            {
                // if level up popup is visible; hide it first
                HideLevelUpPopup();
            }
            else if (PopupMessageScreen.m_bIsPopUpActive)
            {
                PopupMessageScreen.ClosePopUpOnBackKeyPress();
            }
            else if (Globals.bIsCustomPopUpActive)
            {
                // Some popup types close through their own button handlers, with null in place of
                // the clicked object, so Escape runs the same code as tapping that button. Any
                // other type is closed directly through HideCustomPopUp.
                if (currentPopUpType == ePopupType.TAG_EQUALIZE_POPUP)
                {
                    m_objTagEqualizePoup.HandleBackKey();
                }
                else if (currentPopUpType == ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP)// Handle watch video backKey handle separate.
                {
                    obj_WatchVideoPopup.CallbackNoThanksBtnClicked(null);
                }
                else if (currentPopUpType == ePopupType.ADMONETIZATION_REWARD_POPUP)// Handle AdmonetizationReward backKey handle separate.
                {
                    obj_AdMonetizationRewardPopup.CallbackContinueBtnClicked(null);
                }
                else if (currentPopUpType == ePopupType.TAG_PAID_HEALTH_POPUP)// Handle PaidHealthPopup backKey handle separate.
                {
                    m_objTagPaidHealthPopup.OnCloseButtonClicked(null);
                }
                else if(currentPopUpType == ePopupType.FREE_COIN) // FreeCoin backkey handle
                {
                    // FREE_COIN has no case in HideCustomPopUp, so Escape closes it only through
                    // the popup's own close method.
                    obj_FreeCoinPopup.CloseFreeCoinScreen(null);
                }
                else
                {
                    HideCustomPopUp(currentPopUpType);
                }
            }
            else if (Globals.bIsLocalNotiPopUpActive)
            {
                // Only this popup's view is hidden here; Globals.bIsLocalNotiPopUpActive is not
                // changed in this method.
                obj_LocalPushRewardPopUp.HideScreen();  // close localpush on backkey.
            }
            else
            {
                BackButtonPress();
            }
        }
    }

    public void OpenStore()
    {
        // Controller 5 is stored before leaving, and the loading style depends on tier progress.
        // For example, CurrentProgressedTier 3 gives LOADING3 and tier 2 gives LOADING9.
        Globals.LastScreenInfo.Contoller = 5;
        if (Tournament.Instance.CurrentProgressedTier > 2)
        {
            Globals.eCurrLoadingType = eLoadingType.LOADING3; // All Inapp scenes transition make use of LOADING3.
        }
        else
        {
            Globals.eCurrLoadingType = eLoadingType.LOADING9;
        }

        // The store scene is opened indirectly: NextLeveltoLoad names the target and the "Loading"
        // scene is loaded first.
        Globals.NextLeveltoLoad = "InappScene";
        Application.LoadLevel("Loading");
    }

    public void ShowProfileScreen()
    {
        // Same transition as OpenStore, including the tier-based choice of loading style, but the
        // target is "ProfileScene".
        Globals.LastScreenInfo.Contoller = 5;
        if (Tournament.Instance.CurrentProgressedTier > 2)
        {
            Globals.eCurrLoadingType = eLoadingType.LOADING3; // All Inapp scenes transition make use of LOADING3.
        }
        else
        {
            Globals.eCurrLoadingType = eLoadingType.LOADING9;
        }
        Globals.NextLeveltoLoad = "ProfileScene";
        Application.LoadLevel("Loading");
    }

    public void UpdateUserDataOnScreen()
    {
        // Null-checked because this can be reached before GetAllScreenHandler has cached the user
        // data screen.
        if (m_objUserDataScreen != null)
        {
            m_objUserDataScreen.UpdateScreen();
        }
    }

    public UserDataScreen UserDataScreenObject
    {
        get { return m_objUserDataScreen; }
    }

    /// Updates the XP.
    public void UpdateXp(UserLevel.eXPCategory categoryEvent, int qty = 0)
    {
        // UserLevel.UpdateXP returns true when the XP gain raised the level. Only then are the
        // level-up display, the level achievements and the leaderboard update triggered. The bar
        // is refreshed in every case, so plain XP gains also show up.
        if (UserLevel.Instance.UpdateXP(categoryEvent, qty))
        {
            m_objUserDataScreen.ShowLevelIncreased();
            Achievement.Instance.SubmitPlayerLevelsAchievements(AchievementCallBACK);
            Leaderboard.Instance.UpdateLeaderboard_PlayerLevel(UserLevel.Instance.CurrentLevel);    // leaderboard call again on level up.
        }
        UpdateUserDataOnScreen();
    }

    /// Save user data and show popup.
    private void AchievementCallBACK()
    {
        // NoOfAchievement is the "nothing pending" value. The pending achievement is shown once
        // and then reset, so a later callback does not replay the same banner.
        if (Achievement.Instance.m_eCurrAchievment != eAchievement.NoOfAchievement)
        {
            RunAnimation(Achievement.Instance.m_eCurrAchievment);
            // Reset m_eCurrAchievment in case some other popup is overlapping this one.
            Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
        }
    }

    public void ShowLevelUpPopup()
    {
        obj_LevelUpPopUpScreen.ShowScreen();
    }
    
    public void HideLevelUpPopup()
    {
        obj_LevelUpPopUpScreen.HideScreen();
    }
    
    public void ShowCustomPopUp(ePopupType type)
    {
        // The global flag is set and the type recorded for every type, even RECORD_ROBOT_VO_POPUP
        // and unlisted types that show nothing. HandleBackKey will then route Escape to
        // HideCustomPopUp for them.
        Globals.bIsCustomPopUpActive = true;
        // Pushes the old type down one level. For example, showing A then B leaves current B and
        // previous A. Showing C next leaves current C and previous B, and A is no longer tracked.
        previousPopUpType = currentPopUpType;
        currentPopUpType = type;
        switch (type)
        {
            case ePopupType.RECORD_ROBOT_VO_POPUP:
                {
                }
                break;
            case ePopupType.TAG_REWARDS_POPUP:
                {
                    m_objTagRewardsPopup.ShowScreen();
                }
                break;
            case ePopupType.TAG_OFFER_POPUP:
                {
                    m_objTagOfferPopup.ShowScreen();
                }
                break;
            case ePopupType.TAG_QUEST_POPUP:
                {
                    m_objTagQuestPopup.ShowScreen();
                }
                break;
            case ePopupType.TAG_HELP_POPUP:
                {
                    m_objTagHelpPopup.ShowScreen();
                }
                break;
            case ePopupType.TAG_PAID_HEALTH_POPUP:
                {
                    m_objTagPaidHealthPopup.ShowScreen();
                }
                break;
            case ePopupType.TAG_ELEMENT_INFO_POPUP:
                {
                    obj_TagElementPopUp.ShowScreen();
                }
                break;
            case ePopupType.TAPPABLE_BUFF:
                {
                    m_objTappableBuffPopUpScreen.ShowScreen();
                }
                break;
            case ePopupType.CMINI_STORE_POPUP:
                {
                    // The ministore is opened through ShowPopUp rather than ShowScreen. It shows
                    // with whatever data SetMinistoreData last put on it.
                    m_objCMinistorePopUpScreen.ShowPopUp();
                }
                break;
            case ePopupType.CONTEXTUAL_OFFER_POPUP:
                {
                    m_objContextualOfferPoup.ShowScreen();
                }
                break;
            case ePopupType.ROBOT_DUPLICATION_POPUP:
                {
                    m_objRobotDuplicationPoup.ShowScreen();
                }
                break;
            case ePopupType.TAG_REPLAYABILITY_UNLOCKED_POPUP:
                {
                    m_objTagReplayUnlockedPopup.ShowScreen();
                }
                break;
            case ePopupType.TAG_EQUALIZE_POPUP:
                {
                    m_objTagEqualizePoup.ShowScreen();
                }
                break;
            case ePopupType.TAG_EQUIP_BOOST_POPUP:
                {
                    m_objTagEquipBoostPopup.ShowScreen();
                }
                break;
            case ePopupType.TAG_MIX_BOOST_POPUP:
                {
                    m_objTagMixBoostPopup.ShowScreen();
                }
                break;
            case ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP:
                {
                    obj_WatchVideoPopup.ShowScreen();
                }
                break;
            case ePopupType.ADMONETIZATION_REWARD_POPUP:
                {
                    obj_AdMonetizationRewardPopup.ShowScreen();
                }
                break;
            case ePopupType.FREE_COIN:
                {
                    // FREE_COIN is shown with ShowScreen(0, 0), while the other popups here use
                    // the parameterless ShowScreen.
                    obj_FreeCoinPopup.ShowScreen(0, 0);
                }
                break;
            default:
                {
                }
                break;
        }
    }

    public void HideCustomPopUp(ePopupType type)
    {
        // The tracking state is popped before the view is hidden, and the type being hidden is not
        // compared with currentPopUpType. For example, after showing A then B, hiding B makes A
        // current again and leaves the active flag set; hiding A next clears the flag and sets
        // NONE.
        if (previousPopUpType != ePopupType.NONE)
        {
            currentPopUpType = previousPopUpType;
            previousPopUpType = ePopupType.NONE;
        }
        else if(currentPopUpType == type)
        {
            Globals.bIsCustomPopUpActive = false;
            currentPopUpType = ePopupType.NONE;
        }

        switch (type)
        {
            case ePopupType.RECORD_ROBOT_VO_POPUP:
                {
                }
                break;
            case ePopupType.TAPPABLE_BUFF:
                {
                    // Closing the buff popup while on the prefight screen refreshes that screen's
                    // buff section first, so any buff change made in the popup appears there.
                    if (sCurrentScreen == "TagPrefightScreen")
                    {
                        m_objTagPrefightScreen.UpdatePlayerBuffSection();
                    }
                    m_objTappableBuffPopUpScreen.HideScreen();
                }
                break;
            case ePopupType.TAG_OFFER_POPUP:
                {
                    m_objTagOfferPopup.HideScreen();
                }
                break;
            case ePopupType.TAG_QUEST_POPUP:
                {
                    m_objTagQuestPopup.HideScreen();
                }
                break;
            case ePopupType.TAG_HELP_POPUP:
                {
                    m_objTagHelpPopup.HideScreen();
                }
                break;
            case ePopupType.TAG_PAID_HEALTH_POPUP:
                {
                    m_objTagPaidHealthPopup.HideScreen();
                }
                break;
            case ePopupType.TAG_ELEMENT_INFO_POPUP:
                {
                    obj_TagElementPopUp.HideScreen();
                }
                break;
            case ePopupType.TAG_REWARDS_POPUP:
                {
                    m_objTagRewardsPopup.HideScreen();
                    // Closing the rewards popup re-enables camera swiping, which requires
                    // m_objPanCamController to have been assigned.
                    m_objPanCamController.IsSwipeControllerEnabled = true;
                }
                break;
            case ePopupType.CMINI_STORE_POPUP:
                {
                    m_objCMinistorePopUpScreen.HideScreen();
                }
                break;
            case ePopupType.CONTEXTUAL_OFFER_POPUP:
                {
                    m_objContextualOfferPoup.HideScreen();
                }
                break;
            case ePopupType.ROBOT_DUPLICATION_POPUP:
                {
                    m_objRobotDuplicationPoup.HideScreen();
                }
                break;
            case ePopupType.TAG_REPLAYABILITY_UNLOCKED_POPUP:
                {
                    m_objTagReplayUnlockedPopup.HideScreen();
                }
                break;
            // MODULE closes a popup owned by the user data screen. It has no matching case in
            // ShowCustomPopUp, so it is tracked there only through the flag and type.
            case ePopupType.MODULE:
                {
                    m_objUserDataScreen.HideModulePopUp();
                }
                break;
            case ePopupType.TAG_EQUALIZE_POPUP:
                {
                    m_objTagEqualizePoup.HideScreen();
                }
                break;
            case ePopupType.TAG_EQUIP_BOOST_POPUP:
                {
                    m_objTagEquipBoostPopup.HideScreen();
                }
                break;
            case ePopupType.TAG_MIX_BOOST_POPUP:
                {
                    m_objTagMixBoostPopup.HideScreen();
                }
                break;
            case ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP:
                {
                    obj_WatchVideoPopup.HideScreen();
                }
                break;
            case ePopupType.ADMONETIZATION_REWARD_POPUP:
                {
                    obj_AdMonetizationRewardPopup.HideScreen();
                }
                break;
            default:
                {
                }
                break;
        }
    }

    public void RunAnimation(eAchievement eCurrentAchievement)
    {
        // The banner popup is shown with the index and sub-index of the last screen before the
        // achievement banner animation runs.
        obj_AchievementPopUp.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
        obj_AchievementPopUp.RunBannerAnim(eCurrentAchievement);
    }

    public void RunAnimation(string message)
    {
        // Same banner flow as the achievement overload, but with free text.
        // CheckForRewardPushNotification uses it for its reward message.
        obj_AchievementPopUp.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
        obj_AchievementPopUp.RunBannerAnim(message);
    }

    public void SetTappableBoostSlot(int index)
    {
        // Stores which boost slot the buff popup acts on; it is meant to be set before the popup
        // is shown.
        m_objTappableBuffPopUpScreen.SetBuffIndex(index);
    }

    public void SetTagRosterScreenPtr(TagRosterScreen ptr)
    {
        // The offer and quest popups both receive the same roster screen reference.
        m_objTagOfferPopup.m_objTagRosterScreen = ptr;
        m_objTagQuestPopup.m_objTagRosterScreen = ptr;
    }

    public void SetTagHelpPopupPtr(TagLadderSelectionScreen ptr)
    {
        m_objTagHelpPopup.m_objTagLadderSelectionScreen = ptr;
    }

    public void SetTagPaidHealthPopupPtr(TagPrefightScreen ptr)
    {
        m_objTagPaidHealthPopup.m_objTagPrefightScreen = ptr;
    }

    public void SetRewardPopUpType(int type, bool milestoneHeader = false)
    {
        // The type and the milestone header setting are written straight onto the shared rewards
        // popup instance and stay there until the next call.
        m_objTagRewardsPopup.m_popupType = type;
        m_objTagRewardsPopup.m_ShowMilestoneHeaderPopType0 = milestoneHeader;
    }

    public TagRewardsPopup GetTagRewardsPopupPtr()
    {
        return m_objTagRewardsPopup;
    }

    public void SetMinistoreData(eStoreType aType, int aInsuffcientBy, string aScreen, string aItem = "")
    {
        // Writes the currency type, shortfall amount, source screen and optional item name onto
        // the ministore popup. They persist on that instance until the next call. aItem defaults
        // to an empty name.
        m_objCMinistorePopUpScreen.eCurrencyType = aType;
        m_objCMinistorePopUpScreen.iInsufficientBy = aInsuffcientBy;
        m_objCMinistorePopUpScreen.m_sSourceScreen = aScreen;
        m_objCMinistorePopUpScreen.m_sItemName = aItem;
    }

    public void ShowLocalPushRewardPopUp(string text)
    {
        // The payload text is handed over before the popup is shown, so the popup has its reward
        // string when it opens.
        obj_LocalPushRewardPopUp.SetPayloadRewardStr(text);
        obj_LocalPushRewardPopUp.ShowScreen(Globals.LastScreenInfo.Index, Globals.LastScreenInfo.SubIndex);
    }

    void CheckForRewardPushNotification()
    {
        // Runs only after a resume, through OnApplicationPause. The payload is processed once and
        // cleared whether or not processing succeeded, so a failed payload is not retried. The
        // banner and bar refresh happen only on success.
        if (!String.IsNullOrEmpty(Globals.rewardDataPayload))
        {
            bool result = Globals.ProcessRewardData();
            Globals.rewardDataPayload = null;
            if (result)
            {
                UpdateUserDataOnScreen();
                RunAnimation("You got Reward.");
            }
        }
    }

    public void CheckForRewardLocalPushNotification()
    {
        if (!String.IsNullOrEmpty(Globals.localPushPayload))
        {
            // The first '|'-separated field selects which push-reward flag to set. For example, a
            // payload beginning "2|" sets IsSecondPushRewardRecieved. A first field other than
            // "1", "2" or "3" sets no flag but still shows the popup on success.
            var strArr = Globals.localPushPayload.Split('|');
            // The full payload is copied before the global is cleared, because the popup is given
            // the whole string after it has been set to null.
            var str = Globals.localPushPayload;
            bool result = Globals.ProcessLocalPushRewardData();
            if (result)
            {
                switch (strArr[0])
                {
                    case "1":
                        Globals.IsFirstPushRewardRecieved = true;
                        break;
                    case "2":
                        Globals.IsSecondPushRewardRecieved = true;
                        break;
                    case "3":
                        Globals.IsThirdPushRewardRecieved = true;
                        break;
                }
            }
            // Cleared whatever the result, so the same payload is never handled twice by the
            // start-up and resume checks.
            Globals.localPushPayload = null;
            if (result)
            {
                UpdateUserDataOnScreen();
                ShowLocalPushRewardPopUp(str);
            }
        }
    }

    // calls CheckForRewardPushNotification when the device is out of pause.

    void OnApplicationPause(bool pause)
    {
        // A false pause flag means the app has resumed. Both reward checks are delayed a quarter
        // second instead of running inside the pause callback.
        if (!pause)
        {
            Invoke("CheckForRewardPushNotification", 0.25f);
            Invoke("CheckForRewardLocalPushNotification", 0.25f);
        }
    }

    #region ObserverPattern
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the pairs balanced. The handlers
        // do not run while this component is disabled, and re-enabling does not add them twice.
        SecureData.UserData.PlayerGameCurrency.OnCashSpent += OnCashSpent;
        SecureData.UserData.PlayerGameCurrency.OnCoinSpent += OnCoinSpent;
    }

    void OnDisable()
    {
        SecureData.UserData.PlayerGameCurrency.OnCashSpent -= OnCashSpent;
        SecureData.UserData.PlayerGameCurrency.OnCoinSpent -= OnCoinSpent;
    }

    void OnCashSpent(int count)
    {
        // Cash spending is counted as GOLD_SPENT XP using the spent amount. It can trigger the
        // full level-up path in UpdateXp.
        UpdateXp(UserLevel.eXPCategory.GOLD_SPENT, count);
    }

    void OnCoinSpent(int count)
    {
        // Coin spending is counted as SILVER_SPENT XP in the same way.
        UpdateXp(UserLevel.eXPCategory.SILVER_SPENT, count);
    }
    #endregion

    public void SetLostFightInfo(TagFightInfo objFightInfo)
    {
        // Passes the lost fight's details to the mix-boost popup, which keeps them on its
        // instance.
        m_objTagMixBoostPopup.SetFightInfo(objFightInfo);
    }
}
