/*
 * Drives the owned-robot menu screen. It binds button callbacks to scene objects it finds by name,
 * builds a scroll list of owned legend and custom robots, keeps a 3D preview robot in
 * MainController's static fields, and steps the first-time tutorial through its states. ShowScreen
 * runs each time the screen opens: it refreshes the preview robot and camera, schedules the list
 * build 0.3 s later, sets the labels, starter-pack offer, tutorial visibility and info buttons,
 * and may show a time-based challenge popup. Update runs every frame to pause camera swiping while
 * a popup is open and to redraw the starter-pack countdown. GetAllHandler, called from Start, must
 * run before anything else, because every UI field stays null until it assigns them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZalreLia.Utilities;

/// <summary>
/// Screen object for the robot menu. Popup helpers such as ShowPopUpMessage and ClosePopUpMessage,
/// and localized text through GetValueText, come from the base class; this class adds the
/// owned-robot list, the tutorial flow and the starter-pack offer.
/// </summary>
public class NewOwnedRobotScreen : PopupMessageScreen, IScreen
{
	/// <summary>
	/// Opens upgrade_internal_parts_new. ShowTutorial hides it and its background line in most
	/// tutorial states.
	/// </summary>
	UIButton m_UpgradeButton;	//Upgrade Button
	UIButton m_EditRobotButton;
	Transform m_transCraftingSection;
	UIButton m_btnCrafting;
	/// <summary>
	/// Shown instead of the normal crafting flow while the progressed tier is 0 or below. It shares
	/// CallbackCraftingBtnClicked with m_btnCrafting, which tells the two apart by GameObject name.
	/// </summary>
	UIButton m_btnCraftingLock;
	UIButton m_UpgradeButtonLine;
	UIButton m_EditRobotButtonLine;
	UIButton m_RecordEditNameButton;
	UIButton m_LegendRobotButton;
	UIButton m_CustomRobotButton;
	UIButton m_MapButton;
	UIButton m_PhotoShare;

	SpriteText m_UpgradeButtonText;
	SpriteText m_EditRobotButtonText;
	SpriteText m_LegendRobotButtonText;
	SpriteText m_CustomRobotButtonText;


	/// <summary>
	/// Holds one container per owned robot, then empty placeholders up to six items. Owned robots
	/// are added first, so list item i matches m_OwnedRobotList[i].
	/// </summary>
	UIScrollList m_ScrollList;

	SpriteText m_RobotName;
	SpriteText m_RobotRank;

	Transform m_RobotInfo;

	/// <summary>
	/// Static and never assigned in this class, so GetIndex and GetSubIndex always return 0. They
	/// are also passed to the time-based challenge popup's ShowScreen.
	/// </summary>
	static int m_iIndex = 0;
	static int m_iSubIndex = 0;

	UIButton m_TutOverlay;
	Transform m_transNarrator;
	SpriteText m_TutorialText;
	SpriteText m_ContinueText;
	/// <summary>
	/// Bouncing tutorial arrows. ShowTutorial switches all of them off, then turns on only the one
	/// the current state needs.
	/// </summary>
	Transform m_newown_create_robot_arrow;
	Transform m_newown_nav_map_arrow;
	Transform m_newown_edit_robot_arrow;
	Transform m_newown_upgrade_robot_arrow;
	
	/// <summary>
	/// "new" badge on the record-name button. It stays visible while the personalize tutorial flag
	/// is set, and pressing the button clears both.
	/// </summary>
	Transform m_PeronalisationBadge;

    //Info UI
    Transform m_transInfoArrow;

    //Announcement
    UIButton m_btnAnnouncement;

    //StarterPackDeals
    UIButton m_ObjStarterPackDeals;
    SpriteText m_ObjDeal_header_text;
    SpriteText m_ObjDeal_timer_text;
    SpriteText m_ObjDeal_LimitedTimeText;
    SpriteText m_ObjDeal_Discount_text;
    Transform m_ObjStarterpackGlow;

    UIButton m_btnInfo_on;
    UIButton m_btnInfo_off;

    UIButton m_btnBroadcast;
    GameObject m_objLive;
    SpriteText m_txtBroadcastState;

    /// <summary>
    /// Maps each owned robot's list key to a tier value. Legend robots use their robot name and
    /// custom robots use "customrobot_&lt;slot&gt;". Dictionary.Add throws if two robots produce
    /// the same key.
    /// </summary>
    Dictionary<string, int> m_OwnedRobotDictionary = new Dictionary<string, int>();
    /// <summary>
    /// Dictionary keys copied in enumeration order; the scroll list is built from this list and
    /// selectedIndex indexes into it.
    /// </summary>
    List<string> m_OwnedRobotList = new List<string>();
    /// <summary>
    /// Index of the highlighted scroll item, or -1 for none. CreateRobotOwnedScrollList sets it
    /// when it meets the equipped robot, and RobotRadioBtnClicked resets it to -1 after lowering
    /// that item.
    /// </summary>
    int selectedIndex = -1;

    const float fReplayKitInternetCheckInterval = 5f;

    bool bCheckBroadcastStatus = false;

    /// <summary>
    /// Found once by name in GetAllHandler and reused for screen changes, popups, the camera and
    /// the move and fade tweens.
    /// </summary>
    MainController m_objMainControllerHandle;

    Transform m_transInboxTutorial;
    /// <summary>
    /// True while the inbox tutorial overlay is open; set in ShowTutorial and cleared when the
    /// overlay is tapped.
    /// </summary>
    public static bool bInboxFTUEShown = false;

    /// <summary>
    /// Container and slot of a custom robot whose snapshots were missing, kept so UpdateRobotIcon
    /// can apply the new icon once it runs by Invoke 0.3 s later.
    /// </summary>
    Transform transSelRobot;
    int iSlotId;

    void Start()
    {
        // The base setup runs first; all lookups and delegate bindings then happen once for the
        // lifetime of this object.
        base.Start();
        GetAllHandler();
    }


    void Update()
    {
        // While a standard or custom popup is up, camera swiping and camera control are stopped so
        // drags on the popup don't rotate the view. They restart on the first frame after the
        // popup closes. The IsSwipeControllerEnabled check keeps each start or stop call to a
        // single frame.
        if (PopupMessageScreen.m_bIsPopUpActive || Globals.bIsCustomPopUpActive)
        {
            if (m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)
            {
                m_objMainControllerHandle.m_objCamController.StopCameraController();
                m_objMainControllerHandle.m_objCamController.StopSwipeController();
            }
        }
        else
        {
            if (!m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)
            {
                m_objMainControllerHandle.m_objCamController.StartSwipeController();
                m_objMainControllerHandle.m_objCamController.ContinueCameraController();
            }
        }

        #region Starter Pack related code

        // The countdown only updates while the offer for the current progressed tier is not
        // expired.
        if (StarterPackData.Instance.IsStarterPackExpired((eTier)(Tournament.Instance.CurrentProgressedTier)) == false)
        {
            TimeSpan ONGOING_OFFERTIME = StarterPackData.Instance.UpdateStarterPackTimer();
            // Time has run out. Refreshing the details hides the offer or keeps it, depending on
            // what IsStarterPackExpired now returns. While that still returns false and the
            // remaining time stays at zero or below, this branch runs again on every frame.
            if (ONGOING_OFFERTIME.Ticks <= 0)
            {
                UpdateStarterPackDetails();

                // load the offer details to make it ready
                SecureData.InAppData.Instance.LoadStarterPackData();

            }
            else
            {
                // Builds a DD:HH:MM:SS label, adding a leading zero to each part below 10. For
                // example, 1 day, 2 h, 3 min and 4 s gives "01:02:03:04", and 12 days, 0 h, 30 min
                // and 5 s gives "12:00:30:05". Days of 100 or more print with three digits.
                System.Text.StringBuilder builder = new System.Text.StringBuilder();

                if (ONGOING_OFFERTIME.Days < 10)
                {
                    builder.Append("0");
                    builder.Append(ONGOING_OFFERTIME.Days.ToString());
                }
                else
                {
                    builder.Append(ONGOING_OFFERTIME.Days.ToString());
                }
                builder.Append(":");
                if (ONGOING_OFFERTIME.Hours < 10)
                {
                    builder.Append("0");
                    builder.Append(ONGOING_OFFERTIME.Hours.ToString());
                }
                else
                {
                    builder.Append(ONGOING_OFFERTIME.Hours.ToString());
                }
                builder.Append(":");
                if (ONGOING_OFFERTIME.Minutes < 10)
                {
                    builder.Append("0");
                    builder.Append(ONGOING_OFFERTIME.Minutes.ToString());
                }
                else
                {
                    builder.Append(ONGOING_OFFERTIME.Minutes.ToString());
                }
                builder.Append(":");
                if (ONGOING_OFFERTIME.Seconds < 10)
                {
                    builder.Append("0");
                    builder.Append(ONGOING_OFFERTIME.Seconds.ToString());
                }
                else
                {
                    builder.Append(ONGOING_OFFERTIME.Seconds.ToString());
                }

                m_ObjDeal_timer_text.Text = builder.ToString();
            }
        }
        #endregion
    }
    public void GetAllHandler()
    {
        // Looked up only when not cached; it must exist in the scene under the name
        // MainUIController, or GetComponent is called on null.
        if (m_objMainControllerHandle == null)
        {
            m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
        }

        // Each lookup searches under an inherited parent transform by child name. Renaming an
        // object in the prefab makes the chained GetComponent fail here.
        m_UpgradeButton = Utility.FindTransform(m_LM, "Upgrade_btn").GetComponent<UIButton>();
        m_EditRobotButton = Utility.FindTransform(m_LM, "Edit_Robot_btn").GetComponent<UIButton>();
        m_RecordEditNameButton = Utility.FindTransform(m_LM, "Record_Name_btn").GetComponent<UIButton>();
        m_PhotoShare = Utility.FindTransform(m_LM, "Photo_share_btn").GetComponent<UIButton>();
        // Photo sharing starts hidden, and ShowTutorial keeps it hidden on every refresh.
        m_PhotoShare.gameObject.SetActive(false);

        m_LegendRobotButton = Utility.FindTransform(m_CB, "Legend_Robot_btn").GetComponent<UIButton>();
        m_CustomRobotButton = Utility.FindTransform(m_CB, "Custom_btn").GetComponent<UIButton>();
        m_MapButton = Utility.FindTransform(m_RM, "Map_btn").GetComponent<UIButton>();
        m_UpgradeButtonLine = Utility.FindTransform(m_LM, "UpgradeBtnbg").GetComponent<UIButton>();
        m_EditRobotButtonLine = Utility.FindTransform(m_LM, "EditRobotBtnbg").GetComponent<UIButton>();
        // Transform.Find matches only direct children or explicit paths, so crafting_section must
        // sit directly under m_LM, and both crafting buttons directly under it.
        m_transCraftingSection = m_LM.Find("crafting_section");
        m_btnCrafting = m_transCraftingSection.Find("crafting_btn").GetComponent<UIButton>();
        m_btnCraftingLock = m_transCraftingSection.Find("crafting_lock").GetComponent<UIButton>();

        m_UpgradeButtonText = Utility.FindTransform(m_UpgradeButton.transform, "upgrade_btn_txt").GetComponent<SpriteText>();
        m_EditRobotButtonText = Utility.FindTransform(m_EditRobotButton.transform, "Edit_Robot_btn_txt").GetComponent<SpriteText>();
        m_LegendRobotButtonText = Utility.FindTransform(m_LegendRobotButton.transform, "Legend_Robot_btn_txt").GetComponent<SpriteText>();
        // This label is searched under m_CB rather than under the custom button, unlike the other
        // button labels.
        m_CustomRobotButtonText = Utility.FindTransform(m_CB, "Custom_btn_txt").GetComponent<SpriteText>();

        m_RobotInfo = Utility.FindTransform(m_LM, "RobotInfo");
        m_RobotName = Utility.FindTransform(m_RobotInfo, "robot_name_txt").GetComponent<SpriteText>();
        m_RobotRank = Utility.FindTransform(m_RobotInfo, "robot_rank_txt").GetComponent<SpriteText>();

        m_UpgradeButton.SetValueChangedDelegate(OnUpgradeBtnPressed);
        m_EditRobotButton.SetValueChangedDelegate(OnEditRobotBtnPressed);
        m_RecordEditNameButton.SetValueChangedDelegate(OnRecordEditNameBtnPressed);
        m_PhotoShare.SetValueChangedDelegate(OnPhotoShareBtnPressed);
        m_LegendRobotButton.SetValueChangedDelegate(OnLegendRobotBtnPressed);
        m_CustomRobotButton.SetValueChangedDelegate(OnCustomRobotBtnPressed);
        m_MapButton.SetValueChangedDelegate(OnMapBtnPressed);
        // Both crafting buttons share one callback, which checks the sender's name to choose
        // between opening the screen and showing the locked message.
        m_btnCrafting.SetValueChangedDelegate(CallbackCraftingBtnClicked);
        m_btnCraftingLock.SetValueChangedDelegate(CallbackCraftingBtnClicked);

        m_ScrollList = Utility.FindTransform(m_CB, "Scrollist").GetComponent<UIScrollList>();

        // Full-screen tutorial overlay. ShowTutorial enables it in narrated states, and its taps
        // go to OverlayButtonClicked.
        m_TutOverlay = Utility.FindTransform(m_CM, "overlay_bg").GetComponent<UIButton>();
        m_transNarrator = Utility.FindTransform(m_CB, "narrator_bg");
        m_TutorialText = Utility.FindTransform(m_transNarrator, "tut_narrator_text").GetComponent<SpriteText>();
        m_ContinueText = Utility.FindTransform(m_transNarrator, "tap_to_cont_text").GetComponent<SpriteText>();
        // Arrows are children of the buttons they point at, so they move and hide with those
        // buttons.
        m_newown_create_robot_arrow = Utility.FindTransform(m_CustomRobotButton.transform, "newown_create_robot_arrow");
        m_newown_nav_map_arrow = Utility.FindTransform(m_MapButton.transform, "newown_nav_map_arrow");
        m_newown_edit_robot_arrow = Utility.FindTransform(m_EditRobotButton.transform, "newown_edit_robot_arrow");
        m_newown_upgrade_robot_arrow = Utility.FindTransform(m_UpgradeButton.transform, "newown_upgrade_robot_arrow");

        m_transInfoArrow = Utility.FindTransform(m_RB, "info_arrow");

        m_PeronalisationBadge = Utility.FindTransform(m_RecordEditNameButton.transform, "new_badge");

        //StarterPackDeals
        m_ObjStarterPackDeals = Utility.FindTransform(m_RT, "StarterPackdeals").GetComponent<UIButton>();
        m_ObjDeal_header_text = Utility.FindTransform(m_ObjStarterPackDeals.transform, "deal_header_text").GetComponent<SpriteText>();
        m_ObjDeal_timer_text = Utility.FindTransform(m_ObjStarterPackDeals.transform, "dealtime_text").GetComponent<SpriteText>();
        m_ObjDeal_LimitedTimeText = Utility.FindTransform(m_ObjStarterPackDeals.transform, "LimitedTime").GetComponent<SpriteText>();
        m_ObjDeal_Discount_text = Utility.FindTransform(m_ObjStarterPackDeals.transform, "discount_txt").GetComponent<SpriteText>();
        m_ObjStarterpackGlow = Utility.FindTransform(m_ObjStarterPackDeals.transform, "starterpack_glow");
        // The glow starts hidden; the animate coroutine repositions and tweens it.
        m_ObjStarterpackGlow.gameObject.SetActive(false);
        m_ObjStarterPackDeals.SetValueChangedDelegate(OnTapStarterPackDeal);

        m_TutOverlay.SetValueChangedDelegate(OverlayButtonClicked);

        // GameObject.Find returns only active objects, so inbox_tutorial must be active in the
        // scene when this runs. It is hidden right away and shown later by ShowTutorial.
        m_transInboxTutorial = GameObject.Find("inbox_tutorial").transform;
        m_transInboxTutorial.gameObject.SetActive(false);

        m_btnInfo_on = Utility.FindTransform(m_RB, "Info_button_on").GetComponent<UIButton>();
        m_btnInfo_on.SetValueChangedDelegate(CallbackInfoBtnClicked);

        m_btnInfo_off = Utility.FindTransform(m_RB, "Info_button_off").GetComponent<UIButton>();
        m_btnInfo_off.SetValueChangedDelegate(CallbackInfoBtnClicked);

        // Tapping the dimmed info panel closes it through CallbackOverlayBGClicked. The button
        // isn't kept in a field because nothing else uses it.
        UIButton btnInfo_overlay = Utility.FindTransform(m_CM, "info_section").GetComponent<UIButton>();
        btnInfo_overlay.SetValueChangedDelegate(CallbackOverlayBGClicked);

        m_btnAnnouncement = Utility.FindTransform(m_RT, "announcement_tag").GetComponent<UIButton>();
        m_btnAnnouncement.SetValueChangedDelegate(CallbackAnnouncementTagClicked);

        m_btnBroadcast = Utility.FindTransform(m_LM, "broadcast_btn").GetComponent<UIButton>();
        m_objLive = Utility.FindTransform(m_LM, "live_icon").gameObject;
        m_txtBroadcastState = Utility.FindTransform(m_LM, "broadcast_state").GetComponent<SpriteText>();
    }

    /// <summary>
    /// In the NEWOWN_INFO_END step the panel must stay open, so a background tap is ignored and the
    /// player has to use the info button, which advances the tutorial.
    /// </summary>
    void CallbackOverlayBGClicked(IUIObject obj)
    {
        if (Globals.CurrTutorialState == eTutorialStates.NEWOWN_INFO_END)
        {
            return;
        }
        SetInfoSection(false);
    }

    /// <summary>
    /// Handles both info buttons. Info_button_on closes the panel. The other opens it, but only
    /// while the main controller reports this screen as current, which HandleBackKey and tutorial
    /// callers rely on. Tutorial advancement below runs no matter which branch ran.
    /// </summary>
    void CallbackInfoBtnClicked(IUIObject obj)
    {
        if (obj.name == "Info_button_on")
        {
            SetInfoSection(false);
        }
        else if (m_objMainControllerHandle.CurrentScreenName == "new_owned_robot_screen")
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("##################### Info_Button_Tapped :" + m_objMainControllerHandle.CurrentScreenName);
            }
            if (Globals.gRGAEnable)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Info_Button_Tapped", m_objMainControllerHandle.CurrentScreenName, string.Empty, string.Empty, string.Empty);
            }
            SetInfoSection(true);
        }


        // Two taps move the tutorial forward: opening the panel in NEWOWN_INFO_INTRO goes to
        // NEWOWN_INFO_END, and the next tap goes to NEWOWN_FIRST_CHAMP_FIGHT. ShowTutorial redraws
        // the screen for the new state.
        if (Globals.BYORTutorialModeActive)
        {
            if (Globals.CurrTutorialState == eTutorialStates.NEWOWN_INFO_INTRO)
            {
                Globals.CurrTutorialState = eTutorialStates.NEWOWN_INFO_END;
                ShowTutorial();
                if (Globals.gRGAEnable)
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("FTUE", "Tap_Information_Enter", string.Empty, string.Empty, string.Empty);
                }
            }
            else if (Globals.CurrTutorialState == eTutorialStates.NEWOWN_INFO_END)
            {
                Globals.CurrTutorialState = eTutorialStates.NEWOWN_FIRST_CHAMP_FIGHT;
                ShowTutorial();
                if (Globals.gRGAEnable)
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("FTUE", "Tap_Information_Exit", string.Empty, string.Empty, string.Empty);
                }
            }
        }
    }
    /// <summary>
    /// Opens (true) or closes (false) the info panel. The on and off buttons are always set to
    /// opposite states, and the panel is toggled under both m_CB and m_CM. Both info_section
    /// children are looked up on every call, so they must exist.
    /// </summary>
    void SetInfoSection(bool val)
    {
        m_btnInfo_off.gameObject.SetActive(!val);
        m_btnInfo_on.gameObject.SetActive(val);
        Transform transInfoSection_SubScreen = m_CB.Find("info_section");
        Transform transInfoSection_MainScreen = m_CM.Find("info_section");
        transInfoSection_SubScreen.gameObject.SetActive(val);
        transInfoSection_MainScreen.gameObject.SetActive(val);
    }

    /// <summary>
    /// An unfinished custom robot can't be upgraded and gets the Robot_incomplete message. Finished
    /// custom robots and legend robots open the upgrade screen, with a different analytics label
    /// for each.
    /// </summary>
    public void OnUpgradeBtnPressed(IUIObject obj)
    {
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Robot_Menu", "Upgrade", string.Empty, string.Empty, string.Empty);
        }
        if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
        {
            if (!(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsRobotCreationComplete()))
            {
                // The incomplete message's button goes to HandleIncompleteRobotPopup, which closes
                // only for ok_button.
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("Robot_incomplete"), new EZValueChangedDelegate(HandleIncompleteRobotPopup));
            }
            else
            {
                m_objMainControllerHandle.ShowScreen("upgrade_internal_parts_new", true);

                if (Globals.gRGAEnable)
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Robot_Menu", "Switch_Custom", string.Empty, string.Empty, string.Empty);
                }
            }
        }
        else
        {
            m_objMainControllerHandle.ShowScreen("upgrade_internal_parts_new", true);
            if (Globals.gRGAEnable)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Robot_Menu", "Switch_Legends", string.Empty, string.Empty, string.Empty);
            }
        }
    }

    /// <summary>
    /// Custom robots open the parts selection screen with the selected robot's data. Legend robots
    /// open the paint shop with edit mode off.
    /// </summary>
    public void OnEditRobotBtnPressed(IUIObject obj)
    {
        if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
        {
            // Edit mode follows the creation state: a finished robot is edited, while an
            // unfinished one goes back into the building flow with its existing data.
            MainController.bIsEditRobot = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsRobotCreationComplete();
            MainController.m_objCustomRobotData = SecureData.UserData.Instance.SelectedRobot.CustomRobotData;
            m_objMainControllerHandle.ShowScreen("NewPartsSelectionScreen", true);
            if (Globals.gRGAEnable)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Robot_Menu", "Edit", string.Empty, string.Empty, string.Empty);
            }
        }
        else
        {
            MainController.bIsEditRobot = false;
            m_objMainControllerHandle.ShowScreen("paint_shop_screen", true);
        }
    }

    public void OnRecordEditNameBtnPressed(IUIObject obj)
    {
        // Opening the record popup also ends the personalize hint, so the badge won't return on
        // the next ShowTutorial.
        Globals.bIsPersonalizeTutorialActive = false;
        m_PeronalisationBadge.gameObject.SetActive(false);
        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.RECORD_ROBOT_VO_POPUP);
    }

    /// <summary>
    /// Clears the custom preview before moving to legend selection, so that screen starts without a
    /// leftover custom model.
    /// </summary>
    public void OnLegendRobotBtnPressed(IUIObject obj)
    {
        // The name of the custom robot being edited is remembered only while edit mode is on and a
        // preview exists, before the preview is destroyed.
        if (MainController.bIsEditRobot && MainController.m_objCustomRobot != null)
        {
            Globals.LastEquippedCustomRobot = MainController.m_objCustomRobot.GetRobotTransform().name;
        }

        if (MainController.m_objCustomRobot != null)
        {
            MainController.m_objCustomRobot.DestroyRobot();
            MainController.m_objCustomRobot = null;
        }
        

        MainController.bIsEditRobot = false;
        m_objMainControllerHandle.ShowScreen("LegendRobotSelectionScreen", true);
    }

    /// <summary>
    /// GiveBYOREmptySlot returns -1 when every custom slot is taken. In that case only a warning
    /// popup is shown. The analytics event is sent in both cases.
    /// </summary>
    public void OnCustomRobotBtnPressed(IUIObject obj)
    {
        int iSlot=CustomRobotHandler.Instance.GiveBYOREmptySlot();
        if (iSlot != -1)
        {
            CreateNewByorSlot(iSlot);
        }
        else
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), "ALL SLOT ARE OCCUPIED", null, CallBackSlotFull);
        }

        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Robot_Menu", "New_Mainframe", string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Closes the slot-full warning after the tap sound.
    /// </summary>
    void CallBackSlotFull(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
    }

    /// <summary>
    /// Starts a blank custom robot in the given slot: it drops any current preview, resets edit
    /// mode, seeds new data with the slot, the selected tier and the default display name
    /// "PlayerBot", then opens parts selection.
    /// </summary>
    void CreateNewByorSlot(int slot)
    {

        if (MainController.m_objCustomRobot != null)
        {
            MainController.m_objCustomRobot.DestroyRobot();
        }
        MainController.m_objCustomRobot = null;
        MainController.m_objCustomRobotData = null;
        MainController.bIsEditRobot = false;

        MainController.bHidePersonalizeSection = true;
        // The new data object replaces the one cleared above, so parts selection always gets fresh
        // data rather than the previously selected robot's data.
        MainController.m_objCustomRobotData = new CustomRobotData();
        MainController.m_objCustomRobotData.CustomRobotHPS = new APS(0, 0, 0);
        MainController.m_objCustomRobotData.CustomRobotSlot = slot;
        MainController.m_objCustomRobotData.CustomRobotTier = MainController.m_eSelectedTier;
        MainController.m_objCustomRobotData.CustomRobotDisplayName = "PlayerBot";

        MainController.m_objCustomRobot = new CustomRobot(Globals.BYORCubemapName);

        // Requires CustomRobotAnimInfo to have at least 11 entries. Empty names get "bluebot".
        // Entries 2 and 3 are then overwritten with entry 1, which is already filled in because
        // index 1 is handled first. For example, if entry 1 is "bluebot", entries 2 and 3 also
        // become "bluebot" whatever they held.
        for (int i = 0; i < 11; i++)
        {
            string strAnimName = MainController.m_objCustomRobotData.CustomRobotAnimInfo[i];
			//For parts whose animation name is not defined (string is empty) the bluebot animation is assigned.
            if(string.IsNullOrEmpty(strAnimName) == true)
            {
                MainController.m_objCustomRobotData.CustomRobotAnimInfo[i] = "bluebot";
            }

            if (i == 2)
            {
                MainController.m_objCustomRobotData.CustomRobotAnimInfo[2] = MainController.m_objCustomRobotData.CustomRobotAnimInfo[1];
            }
            if (i == 3)
            {
                MainController.m_objCustomRobotData.CustomRobotAnimInfo[3] = MainController.m_objCustomRobotData.CustomRobotAnimInfo[1];
            }
        }

        m_objMainControllerHandle.ShowScreen("NewPartsSelectionScreen", true);        
    }

    /// <summary>
    /// Leaves for mode selection unless the selected custom robot is unfinished. Along the way it
    /// moves the tutorial on from the states where the map is the next step.
    /// </summary>
    public void OnMapBtnPressed(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Robot_Menu", "Map", string.Empty, string.Empty, string.Empty);
        }
        // Same incomplete-robot guard as the upgrade button, so an unfinished custom robot can't
        // enter a fight.
        if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot && !SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsRobotCreationComplete())
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("Robot_incomplete"), new EZValueChangedDelegate(HandleIncompleteRobotPopup));
        }
        else
        {
            // Transitions: NEWOWN_FIRST_FIGHT goes to MODESEL_FORCE_INTRO,
            // NEWOWN_FIRST_CHAMP_FIGHT goes to NEWOWN_NAVIGATE_MAP, and UPGRADE_FTUE_END goes to
            // MODESEL_ALLMODES_UNLOCK. Other states pass through unchanged.
            if (Globals.BYORTutorialModeActive)
            {
                if (Globals.CurrTutorialState == eTutorialStates.NEWOWN_FIRST_FIGHT) //fist fight done
                {
                    Globals.CurrTutorialState = eTutorialStates.MODESEL_FORCE_INTRO;
                    if (Globals.gRGAEnable)
                    {
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("FTUE", "Tap_BYOR_Map", string.Empty, string.Empty, string.Empty);
                    }
                }
                else if (Globals.CurrTutorialState == eTutorialStates.NEWOWN_FIRST_CHAMP_FIGHT) //first champ fight done
                {
                    Globals.CurrTutorialState = eTutorialStates.NEWOWN_NAVIGATE_MAP;
                    if (Globals.gRGAEnable)
                    {
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("FTUE", "FTUE_1_Complete", string.Empty, string.Empty, string.Empty);
                    }
                }
                else if (Globals.CurrTutorialState == eTutorialStates.UPGRADE_FTUE_END)
                {
                    Globals.CurrTutorialState = eTutorialStates.MODESEL_ALLMODES_UNLOCK;
                }
            }

            // Makes sure swiping is running before the switch, in case a popup had stopped it.
            if (!m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)
            {
                m_objMainControllerHandle.m_objCamController.StartSwipeController();
                m_objMainControllerHandle.m_objCamController.ContinueCameraController();
            }
            
            // Clearing the origin means the back key on this screen will fall back to title_screen
            // after returning from mode selection.
            Globals.LastScreenInfo.NameNavigateFromScreen = string.Empty;
            m_objMainControllerHandle.ShowScreen("mode_selection_screen", true);
        }
    }

    /// <summary>
    /// Only ok_button closes the popup; any other sender name is ignored.
    /// </summary>
    public void HandleIncompleteRobotPopup(IUIObject obj)
    {
        switch (obj.name)
        {
            case "ok_button":
                ClosePopUpMessage();
                break;
        }
    }

    public void OnPhotoShareBtnPressed(IUIObject obj)
    {
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Robot_Menu", "FB_Share", string.Empty, string.Empty, string.Empty);
        }
        m_objMainControllerHandle.ShowScreen("BYORShowCaseScreen", true);
    }

    /// <summary>
    /// Left empty; ShowScreen and UpdateScreen do the setup each time the screen opens.
    /// </summary>
    public void InitScreen()
    {
    }

    public void OnTapStarterPackDeal(IUIObject obj)
    {
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Robot_Menu", "Starterpack", string.Empty, string.Empty, string.Empty);
        }
        // StopCoroutine with a string stops only coroutines started by that same name, so the text
        // must match the animate method.
        StopCoroutine("animate");
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.BYORSTARTERPACK_POPUP);
    }

    /// <summary>
    /// Shows the offer tile with a localized upper-case header, a limited-time label and a
    /// discount. Languages other than English also get a font size set for the header key.
    /// </summary>
    void ShowStarterPackDeal()
    {
        m_ObjStarterPackDeals.gameObject.SetActive(true);
        m_ObjDeal_header_text.Text = GetValueText("starter_pack2_text").ToUpper();
        if (m_eSelectedLanguage != eLangauges.English)
            SetTextFontSize( m_ObjDeal_header_text, "starter_pack2_text" ); 
        // Falls back to the localized sale text when no pricing catalog is loaded or it has no
        // entry for this tier.
        string discount = GetValueText("sale_text");
        if (Globals.virtualItems != null)
        {
            // The catalog key joins the progressed tier into the name, so tier 2 looks up
            // "REGION2_STARTERPACK".
            ZalreLia.PricingTool.Item item = (ZalreLia.PricingTool.Item)Globals.virtualItems.GetItem("REGION" + Tournament.Instance.CurrentProgressedTier + "_" + "STARTERPACK");
            if (item != null)
            {
                discount = item.Discount;
            }
        }
        

        m_ObjDeal_LimitedTimeText.Text = GetValueText("limited_time_text");
        m_ObjDeal_Discount_text.Text = discount;
    }

    /// <summary>
    /// Loops forever until stopped. It places the glow at a fixed start, then on each pass makes it
    /// opaque, tweens it along x with 4.8, waits 1.2 s, fades it, waits 0.5 s, and calls
    /// MoveObjectX with -4.8 and 0 before the next pass.
    /// </summary>
    IEnumerator animate()
    {
        // Any running tween on the glow is removed first, so the fixed position set next isn't
        // overridden.
        m_objMainControllerHandle.obj_MoveSystem.Remove(m_ObjStarterpackGlow, false);
        m_ObjStarterpackGlow.localPosition = new Vector3(-0.8f, 1.42f, -0.9f);
        while (true)
        {
            m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_ObjStarterpackGlow, 0, 0);
            m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(m_ObjStarterpackGlow, 4.8f, 1.5f, 0);
            yield return new WaitForSeconds(1.2f);
            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_ObjStarterpackGlow, 0.2f, 0);
            yield return new WaitForSeconds(0.5f);
            m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(m_ObjStarterpackGlow, -4.8f, 0, 0);
        }
    }

    void HideStartePackDeal()
    {
        m_ObjStarterPackDeals.gameObject.SetActive(false);
    }

    /// <summary>
    /// Picks between the starter-pack tile and the announcement tag; at most one of them is visible
    /// after this call. The pack is offered only when it hasn't expired for the progressed tier and
    /// the tutorial is not running.
    /// </summary>
    public void UpdateStarterPackDetails()
    {
        if (!StarterPackData.Instance.IsStarterPackExpired((eTier)Tournament.Instance.CurrentProgressedTier) && Globals.BYORTutorialModeActive == false)
        {
            Debug.LogError("################ Globals.bShowStarterPackPopUp : " + Globals.bShowStarterPackPopUp);
            // The popup opens automatically only once per raised flag; clearing it stops repeats
            // on later refreshes, including the ones Update triggers.
            if (Globals.bShowStarterPackPopUp)
            {
                m_objMainControllerHandle.ShowCustomPopUp(ePopupType.BYORSTARTERPACK_POPUP);
                Globals.bShowStarterPackPopUp = false;
            }

            // The announcement tag is hidden while the starter pack tile takes its place.
            m_btnAnnouncement.gameObject.SetActive(false);

            ShowStarterPackDeal();
        }
        else
        {
            HideStartePackDeal();
            // Without the pack, the tag appears only if some store offer is running.
            m_btnAnnouncement.gameObject.SetActive(CohortedInfoHandler.Instance.IsAnyOfferRunningInStore());
        }
    }

    /// <summary>
    /// Entry point each time the screen opens. The order matters: the preview and camera are set up
    /// first, the list build is deferred, then labels, robot info, the offer and tutorial
    /// visibility are applied, and only then does the challenge popup check run, so ShowTutorial's
    /// layout is already in place.
    /// </summary>
    public void ShowScreen(int index, int subIndex)
    {
        transform.gameObject.SetActive(true);

        UpdateScreen();

        // Invoke calls the method by name 0.3 s later, so renaming CreateRobotOwnedScrollList
        // breaks this silently. selectedIndex is only set once that call has run.
        Invoke("CreateRobotOwnedScrollList", 0.3f);

        m_UpgradeButtonText.Text = GetValueText("upgrade_text");    //Upgrade
        m_EditRobotButtonText.Text = GetValueText("edit_robot_text");    //Edit_Robot
        m_LegendRobotButtonText.Text = GetValueText("legendLabel");    //LEGEND
        m_CustomRobotButtonText.Text = GetValueText("new_label");    //CUSTOM


        UpdateRobotInfo();

        UpdateStarterPackDetails();

        ShowTutorial();

        // AchievementCallBACK plays the unlock animation if this submission produced one.
        Achievement.Instance.Submit_ThirstForKnowledge(AchievementCallBACK);

        // During the tutorial, the info-on button is forced visible unless the NEWOWN_INFO_END
        // preference is stored as 1. Outside the tutorial it is hidden here, overriding what
        // ShowTutorial set.
        if (Globals.BYORTutorialModeActive)
        {
            if (CustomPlayerPref.HasKey(eTutorialStates.NEWOWN_INFO_END.ToString()) == false || ((CustomPlayerPref.HasKey(eTutorialStates.NEWOWN_INFO_END.ToString())) && CustomPlayerPref.GetInt(eTutorialStates.NEWOWN_INFO_END.ToString()) != 1))
            {
                m_btnInfo_on.gameObject.SetActive(true);
            }            
        }
        else
        {
            m_btnInfo_on.gameObject.SetActive(false);
        }
        
        // Old users with pending module rewards get those first, and the challenge check is
        // skipped on that visit.
        if (Globals.RewardOldUserModules == 1 && !Globals.BYORTutorialModeActive)
        {
            m_objMainControllerHandle.OldUserModuleReward();
        }
        else
        {
            // A non-empty challenge id with timer status 1 opens the challenge popup once, if no
            // other popup is showing. The true argument marks an unfinished custom robot. Status 2
            // is then stored so it won't open again.
            string str = TimeBasedChallenges.Instance.ProcessTimeBasedChallenges();
            if (!string.IsNullOrEmpty(str))
            {
                int iIndex = TimeBasedChallenges.Instance.GetChallengeIndex(str);
                if (iIndex != -1 && !Globals.bIsCustomPopUpActive && !Globals.bIsLocalNotiPopUpActive)
                {
                    if (TimeBasedChallenges.Instance.IsChallengeTimerActivatedStatus(iIndex) == 1)
                    {
                        if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot && !SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsRobotCreationComplete())
                        {
                            m_objMainControllerHandle.obj_TimeBasedChallengePopup.SetChallengeID(str,true);
                        }
                        else
	                    {
                            m_objMainControllerHandle.obj_TimeBasedChallengePopup.SetChallengeID(str);
	                    }
                        m_objMainControllerHandle.obj_TimeBasedChallengePopup.ShowScreen(m_iIndex, m_iSubIndex);
                        TimeBasedChallenges.Instance.SetChallengeTimerActivated(iIndex, 2); //Set not activated
                    }
                }
                // The local notification payload is cleared whenever a challenge id came back,
                // whether or not the popup was shown.
                Globals.localTimeBasedChallengePayload = string.Empty; //Reset local payload
            }
            else if (!string.IsNullOrEmpty(Globals.localTimeBasedChallengePayload) && !Globals.bIsCustomPopUpActive && !Globals.bIsLocalNotiPopUpActive)
            {
                Globals.localTimeBasedChallengePayload = string.Empty;
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("challenge_expired_1_text"),
                        null, CallBackChallengeOver);
            }
        }

        // Broadcasting stays hidden on every open, after all other visibility changes.
        m_btnBroadcast.gameObject.SetActive(false);
    }

    void CallBackChallengeOver(IUIObject obj)
    {
        ClosePopUpMessage();
    }

    /// <summary>
    /// eAchievement.NoOfAchievement marks "nothing pending". The pending value is reset after the
    /// animation so the same achievement doesn't animate again.
    /// </summary>
    void AchievementCallBACK()
    {
        if (Achievement.Instance.m_eCurrAchievment != eAchievement.NoOfAchievement)
        {
            m_objMainControllerHandle.RunAnimation(Achievement.Instance.m_eCurrAchievment);
            Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
        }
    }
    public void HideScreen()
    {
        transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the preview robot only when none exists, so returning from a screen that kept the
    /// preview reuses it. Custom robots load from their saved data in edit mode, and legend robots
    /// load by name.
    /// </summary>
    public void UpdateScreen()
    {
        if (SecureData.UserData.Instance.SelectedRobot != null && MainController.m_objCustomRobot==null)
        {
            if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
            {
                MainController.bIsEditRobot = true;
                MainController.m_objCustomRobot = new CustomRobot(SecureData.UserData.Instance.SelectedRobot.CustomRobotData, Globals.BYORCubemapName, false, false, true, true);
                MainController.m_objCustomRobotData = SecureData.UserData.Instance.SelectedRobot.CustomRobotData;
            }
            else
            {
                MainController.m_objCustomRobot = new CustomRobot(SecureData.UserData.Instance.SelectedRobot.RobotName,Globals.BYORCubemapName, false, eElement.NONE, string.Empty);
            }
        }

        // The camera is set up once, aimed 1.25 units above the preview robot's position; it stays
        // untouched while already enabled or when there is no preview.
        if (m_objMainControllerHandle.m_objCamController.enabled == false && MainController.m_objCustomRobot != null)
        {
            m_objMainControllerHandle.m_objCamController.enabled = true;
            m_objMainControllerHandle.m_objCamController.InitCameraController((MainController.m_objCustomRobot.GetRobotTransform().position + Vector3.up * 1.25f), -1.5f, -2.0f, 1.5f, 1.5f, 0f);
        }
        // Every refresh starts with the info panel closed, and the sprite texts of the whole
        // screen are passed to ChangSpriteTextObject.
        SetInfoSection(false);
        ChangSpriteTextObject(gameObject);
    }

    public void ShowPanel(string strPanelName)
    {
    }

    public void HidePanel()
    {
    }

    /// <summary>
    /// Returns the screen this one was entered from, or title_screen when no origin was recorded.
    /// </summary>
    public string GetBackScreenName()
    {
        if (!string.IsNullOrEmpty(Globals.LastScreenInfo.NameNavigateFromScreen))
        {
            return Globals.LastScreenInfo.NameNavigateFromScreen;
        }
        return "title_screen";
    }

    public int GetIndex()
    {
        return m_iIndex;
    }

    public int GetSubIndex()
    {
        return m_iSubIndex;
    }

    /// <summary>
    /// Rebuilds the list from scratch: legend robots come from the owned-robots registry and custom
    /// robots from each occupied slot up to MAX_BYOR_SLOTS. One container is made per robot and the
    /// equipped robot is raised and highlighted.
    /// </summary>
    void CreateRobotOwnedScrollList()
    {
        // All three collections are cleared so reopening the screen doesn't duplicate items or
        // keys.
        m_OwnedRobotDictionary.Clear();
        m_OwnedRobotList.Clear();
        m_ScrollList.ClearList(true);

        //add all premium robot to dictionary
        foreach (KeyValuePair<string, COwnedRobot> pair in COwnedRobotsInfo.Instance.GetOwnedRobotsList())
        {
            // The league enum is stored as an int to match the tier value stored for custom
            // robots.
            m_OwnedRobotDictionary.Add(pair.Value.m_sRobotName, (int)(pair.Value.m_eCurrLeague));
        }

        //add all custom robot to dictionary
        for (int i = 0; i < Globals.MAX_BYOR_SLOTS; i++)
        {
            if (CustomRobotHandler.Instance.IsBYORRobotExistInSlot(i))
            {
                CustomRobotData objData = CustomRobotHandler.Instance.GetCustomRobotInfo(i);
                // The key carries the slot number after the underscore; slot 3 becomes
                // "customrobot_3". Two slots with the same CustomRobotSlot would make Add throw.
                string robotName = "customrobot_" + (objData.CustomRobotSlot);
                int iEquation = (int)objData.CustomRobotTier;
                m_OwnedRobotDictionary.Add(robotName, iEquation);
            }

        }

        //add all robot to List
        foreach (KeyValuePair<string, int> pair in m_OwnedRobotDictionary)
        {
            m_OwnedRobotList.Add(pair.Key);
        }


        for (int i = 0; i < m_OwnedRobotList.Count; i++)
        {
            // Each container is named "Container_" plus its key, for example
            // "Container_customrobot_3". RobotRadioBtnClicked later splits this name on '_' to
            // find the robot.
            GameObject lObj = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/byor/owned_robot/OwnedRobotContainer", null, typeof(GameObject)));
            lObj.name = "Container_" + m_OwnedRobotList[i];
            Utility.HideTransform(lObj.transform.Find("Selector_Img"), -50f);
           
            UIRadioBtn robotButton = lObj.transform.Find("Robot_Bg").GetComponent<UIRadioBtn>();
            robotButton.SetValueChangedDelegate(RobotRadioBtnClicked);
            Transform robotImage = lObj.transform.Find("Robot_Bg/Robot_Icon");

            Texture robotIconImage;

            Transform refreshButton = lObj.transform.Find("refresh_btn");
            // The refresh button starts hidden and is shown only for custom robots missing a
            // snapshot.
            Utility.HideTransform(refreshButton, -50f);

            if (m_OwnedRobotList[i].Contains("customrobot_"))
            {
                // "customrobot_3" splits into "customrobot" and "3", so element 1 is the slot.
                // Convert.ToInt32 throws if that part isn't a number.
                string[] strSplitArr = m_OwnedRobotList[i].Split(new char[] { '_' });
                //-------1 is for index-------
                int iSlot = Convert.ToInt32(strSplitArr[1]);
                robotIconImage = Utility.GetRobotSnapshot(iSlot, eSnapshotType.ICON);

                // The icon or portrait snapshot is missing, so the refresh button is shown;
                // selecting the robot saves it and fills in the icon.
                if(!Utility.IsRobotSnapshotExists(iSlot, eSnapshotType.ICON) || !Utility.IsRobotSnapshotExists(iSlot, eSnapshotType.PORTRAIT))
                {
                    Utility.UnhideTransform(refreshButton, -1.75f);
                }

                // A custom robot counts as equipped when the selected robot is custom and uses the
                // same slot.
                if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot && SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotSlot == iSlot)
                {
                    selectedIndex = i;
                }
            }
            else
            {
                // Legend icons load from a path built from the robot name, such as
                // "byor/legend_icons/<name>_thumbnail". If the load returns null, the prefab's own
                // texture stays.
                string sRobotIconPath = ("byor/legend_icons/" + m_OwnedRobotList[i] + "_thumbnail");
                robotIconImage = (Texture)AssetBundles.LoadResource(sRobotIconPath, null, typeof(Texture));

                if (SecureData.UserData.Instance.SelectedRobot.RobotName == m_OwnedRobotList[i])
                {
                    selectedIndex = i;
                }
            }

            if (robotIconImage != null)
            {
                robotImage.GetComponent<Renderer>().material.SetTexture("_MainTex", robotIconImage);
            }
           
            m_ScrollList.AddItem(lObj);
        }
        
        // Pads the list to at least six items with empty containers; four owned robots add two
        // placeholders, and six or more add none.
        if (m_OwnedRobotList.Count < 6)
        {
            for (int i = 0; i < 6 - m_OwnedRobotList.Count; i++)
            {
                GameObject lObj = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/byor/owned_robot/EmptyOwnedRobotContainer", null, typeof(GameObject)));
                m_ScrollList.AddItem(lObj);
            }
        }

        // Scrolls the equipped robot into view and lifts it to y 0.3 with its selector shown, the
        // same raised state a tap produces.
        if (selectedIndex != -1)
        {
            m_ScrollList.ScrollToItem(selectedIndex, 0.2f);
            // Items are repositioned before the y offset is written, so the offset applied next
            // stays in place.
            m_ScrollList.RepositionItems();
            Transform transformToselect=m_ScrollList.GetItem(selectedIndex).transform;
            transformToselect.localPosition = new Vector3(transformToselect.localPosition.x, 0.3f, transformToselect.localPosition.z);
            Utility.UnhideTransform(transformToselect.Find("Selector_Img"), -1f);
        }
    }


    /// <summary>
    /// The previously highlighted item is always lowered first. If the tapped button is now on, its
    /// container is raised and the matching robot is equipped and rebuilt as the preview. If it is
    /// off, the container is lowered. In both cases the list scrolls to the tapped item and the
    /// labels refresh.
    /// </summary>
    void RobotRadioBtnClicked(IUIObject obj)
    {
        if (selectedIndex != -1)
        {
            Transform preSelectedObj = m_ScrollList.GetItem(selectedIndex).transform;
            preSelectedObj.localPosition = new Vector3(preSelectedObj.localPosition.x, 0f, preSelectedObj.localPosition.z);
            Utility.HideTransform(preSelectedObj.Find("Selector_Img"), -50f);
            selectedIndex = -1;
        }

        UIRadioBtn radioButton = (UIRadioBtn)(obj);
        Transform parent = radioButton.transform.parent;
        if (radioButton.Value)
        {
            // Splits the container name on '_': "Container_customrobot_3" gives three parts with
            // the slot at index 2, and "Container_<name>" gives the legend name at index 1.
            string[] strSplitArr = parent.name.Split(new char[] { '_' });

            parent.localPosition = new Vector3(parent.localPosition.x, 0.3f, parent.localPosition.z);
            Utility.UnhideTransform(parent.transform.Find("Selector_Img"), -1f);

            if (parent.name.Contains("custom"))
            {
                // The custom robot's data becomes the working data and its name is stored as the
                // player's robot and as the last equipped custom robot.
                int iSlot = Convert.ToInt32(strSplitArr[2]);
                MainController.m_objCustomRobotData = CustomRobotHandler.Instance.GetCustomRobotInfo(iSlot);
                SecureData.UserData.Instance.PlayerRobotName = MainController.m_objCustomRobotData.CustomRobotName;
                Globals.LastEquippedCustomRobot = MainController.m_objCustomRobotData.CustomRobotName;

                // Snapshots are missing, so the robot is saved through the main controller and the
                // icon is applied 0.3 s later through Invoke by name, using the container and slot
                // kept in the two fields.
                if(!Utility.IsRobotSnapshotExists(iSlot, eSnapshotType.ICON) || !Utility.IsRobotSnapshotExists(iSlot, eSnapshotType.PORTRAIT))
                {
                    transSelRobot = parent;
                    iSlotId = iSlot;
                    m_objMainControllerHandle.SaveBYOR();
                    Invoke("UpdateRobotIcon", 0.3f);
                }
                else
                {
                    // The preview robot is rebuilt here when the snapshots exist. In the other
                    // branch SaveBYOR rebuilds it.
                    MainController.m_objCustomRobot.DestroyRobot();
                    MainController.m_objCustomRobot = new CustomRobot(MainController.m_objCustomRobotData, Globals.BYORCubemapName, false, false, true, true);
                }

                if (Globals.gRGAEnable)
                {
                    // Builds the event label from the 1-based tier, the fight index and the slot;
                    // tier 0, fight 3 and slot 1 give
                    // "Robot_Equipped;R1_Fight_3;Custom_1;;;;;;;;Sink".
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Custom_Robot",
                       "Robot_Equipped;R" + (Tournament.Instance.CurrentProgressedTier + 1) +
                       "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex + ";Custom_" + MainController.m_objCustomRobotData.CustomRobotSlot +
                       ";;;;;;;;Sink", string.Empty, string.Empty, string.Empty);
                }

            }
            else
            {
                // Legend robots are equipped by name: the preview is rebuilt and the name is
                // stored for legend selection.
                SecureData.UserData.Instance.PlayerRobotName = strSplitArr[1];
                MainController.m_objCustomRobot.DestroyRobot();
                MainController.m_objCustomRobot = new CustomRobot(strSplitArr[1], Globals.BYORCubemapName, false, eElement.NONE, string.Empty);
                LegendRobotSelectionScreen.LastEquippedLegendRobot = strSplitArr[1];
                if (Globals.gRGAEnable)
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Legend",
                        "Robot_Equipped;R" + (Tournament.Instance.CurrentProgressedTier + 1) +
                        "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex + ";" + strSplitArr[1] +
                        ";;;;;;;;Sink", string.Empty, string.Empty, string.Empty);
                }
            }
        }
        else
        {
            // The delegate also fires when a button turns off, and that item goes back to y 0 with
            // its selector hidden.
            radioButton.transform.parent.localPosition = new Vector3(parent.localPosition.x, 0f, parent.localPosition.z);
            Utility.HideTransform(parent.transform.Find("Selector_Img"), -50f);
        }

        
        // Scrolls to the container that holds the tapped button, found as its parent's
        // UIListItemContainer.
        m_ScrollList.ScrollToItem(obj.transform.parent.GetComponent<UIListItemContainer>(), 0.2f);
        
        UpdateRobotInfo();
    }

    /// <summary>
    /// Runs through Invoke after SaveBYOR. The snapshot icon is applied and the refresh button
    /// hidden only when GetRobotSnapshot returns a texture; otherwise the button stays visible.
    /// </summary>
    void UpdateRobotIcon()
    {
        if (transSelRobot != null)
        {
            Transform robotImage = transSelRobot.Find("Robot_Bg/Robot_Icon");

            Texture robotIconImage = Utility.GetRobotSnapshot(iSlotId, eSnapshotType.ICON);

            if (robotIconImage != null)
            {
                robotImage.GetComponent<Renderer>().material.SetTexture("_MainTex", robotIconImage);
                Utility.HideTransform(transSelRobot.Find("refresh_btn"), -50f);
            }
        }        
    }
    
    /// <summary>
    /// Shows the selected robot's name in upper case and its rank with a leading "*", so rank 5
    /// shows as "*5". Custom robots use their display name and show the record-name button, and
    /// legend robots use their robot name and hide it. Nothing changes when no robot is selected.
    /// </summary>
    public void UpdateRobotInfo()
    {
        if (SecureData.UserData.Instance.SelectedRobot != null)
        {
            if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
            {
                m_RecordEditNameButton.gameObject.SetActive(true);
                m_RobotName.Text = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotDisplayName.ToUpper();
                m_RobotRank.Text = "*" + SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank;
            }
            else
            {
                m_RecordEditNameButton.gameObject.SetActive(false);
                m_RobotName.Text = SecureData.UserData.Instance.SelectedRobot.RobotName.ToUpper();
                m_RobotRank.Text = "*" + SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank;
            }
            m_objMainControllerHandle.UserDataScreenObject.UpdateUserDataRank();
        }
    }

    /// <summary>
    /// Resets every tutorial-controlled element to its default visibility, then applies the
    /// overrides for the current tutorial state. It ends with the personalize badge and the
    /// one-time inbox tutorial. Callers re-run it after each state change.
    /// </summary>
    void ShowTutorial()
    {

        m_TutOverlay.gameObject.SetActive(false);
        m_transNarrator.gameObject.SetActive(false);
        m_transInfoArrow.gameObject.SetActive(false);

        m_btnBroadcast.gameObject.SetActive(false);

        // Crafting is hidden during the tutorial. Outside it, the lock button covers crafting
        // while the progressed tier is 0 or below.
        if (!Globals.BYORTutorialModeActive)
        {
            m_transCraftingSection.gameObject.SetActive(true);
            m_btnCraftingLock.gameObject.SetActive(Tournament.Instance.CurrentProgressedTier <= 0);
        }
        else
        {
            m_transCraftingSection.gameObject.SetActive(false);            
        }

        // Upgrade is available outside the tutorial, for states from NEWOWN_MAP_COMPLETED through
        // NEWOWN_FIRST_LOSS_RESELECT_ROBOT, and in NEWOWN_UPGRADE_ROBOT. This uses the enum's
        // numeric order, so reordering eTutorialStates changes which states qualify.
        if (!Globals.BYORTutorialModeActive ||
            (Globals.CurrTutorialState >= eTutorialStates.NEWOWN_MAP_COMPLETED && Globals.CurrTutorialState <= eTutorialStates.NEWOWN_FIRST_LOSS_RESELECT_ROBOT) ||
             Globals.CurrTutorialState == eTutorialStates.NEWOWN_UPGRADE_ROBOT)
        {
            m_UpgradeButton.gameObject.SetActive(true);
            m_UpgradeButtonLine.gameObject.SetActive(true);
        }
        else
        {
            m_UpgradeButton.gameObject.SetActive(false);
            m_UpgradeButtonLine.gameObject.SetActive(false);
        }

        // Recording a name applies only to custom robots.
        m_RecordEditNameButton.gameObject.SetActive(SecureData.UserData.Instance.SelectedRobot.IsCustomRobot);

        m_EditRobotButton.gameObject.SetActive(true);
        m_EditRobotButtonLine.gameObject.SetActive(true);
        m_PhotoShare.gameObject.SetActive(false);

        m_newown_create_robot_arrow.gameObject.SetActive(false);
        m_newown_nav_map_arrow.gameObject.SetActive(false);
        m_newown_edit_robot_arrow.gameObject.SetActive(false);
        m_newown_upgrade_robot_arrow.gameObject.SetActive(false);

        // Both buttons are set back to their default position here; later tutorial cases move the
        // map button again.
        Utility.HideTransform(m_MapButton.transform, 0);
        Utility.HideTransform(m_EditRobotButton.transform, 0);

        m_objMainControllerHandle.UserDataScreenObject.ShowAddCashCoinButton();

        // The info buttons appear once the info step has been stored at least once, or whenever
        // the tutorial is off; otherwise they are hidden.
        if (CustomPlayerPref.HasKey(eTutorialStates.NEWOWN_INFO_END.ToString())
            || !Globals.BYORTutorialModeActive)
        {
            m_btnInfo_on.gameObject.SetActive(true);
            Utility.UnhideTransform(m_btnInfo_on.transform, -3.5f);
            m_btnInfo_off.gameObject.SetActive(true);
            Utility.UnhideTransform(m_btnInfo_off.transform, -3.5f);
        }
        else
        {
            m_btnInfo_on.gameObject.SetActive(false);
            Utility.UnhideTransform(m_btnInfo_on.transform, 0);
            m_btnInfo_off.gameObject.SetActive(false);
            Utility.UnhideTransform(m_btnInfo_off.transform, 0);
        }

        // Some cases rewrite the current state: NEWOWN_CREATE_ROBOT becomes NEWOWN_FIRST_FIGHT,
        // and the edit and personalize states become NEWOWN_INFO_INTRO. Re-entering the screen
        // therefore lands on the step this screen can show.
        switch (Globals.CurrTutorialState)
        {
            // The first fight step leaves only the map button reachable, with a looping arrow and
            // the newown_nav_map narration; other actions and the add-currency button are
            // disabled.
            case eTutorialStates.NEWOWN_CREATE_ROBOT:
            case eTutorialStates.NEWOWN_FIRST_FIGHT:
                {
                    Globals.CurrTutorialState = eTutorialStates.NEWOWN_FIRST_FIGHT;
                    m_TutOverlay.gameObject.SetActive(true);
                    m_transNarrator.gameObject.SetActive(true);
                    m_ContinueText.gameObject.SetActive(false);

                    m_UpgradeButton.gameObject.SetActive(false);
                    m_UpgradeButtonLine.gameObject.SetActive(false);
                    m_RecordEditNameButton.gameObject.SetActive(false);
                    m_EditRobotButton.gameObject.SetActive(false);
                    m_EditRobotButtonLine.gameObject.SetActive(false);
                    m_PhotoShare.gameObject.SetActive(false);

                    Utility.HideTransform(m_MapButton.transform, -3.5f);

                    m_newown_nav_map_arrow.gameObject.SetActive(true);
                    m_objMainControllerHandle.obj_MoveSystem.LoopX(m_newown_nav_map_arrow, 0.15f, 0.13f, 0);
                    m_TutorialText.Text = GetValueText("newown_nav_map");

                    m_objMainControllerHandle.UserDataScreenObject.DisableAddCashCoinButton();
                }
                break;
            // The info intro step hides the menu actions, closes the panel and points a looping
            // arrow at the info-off button with the matching narration.
            case eTutorialStates.NEWOWN_EDIT_ROBOT:
            case eTutorialStates.NEWOWN_PERSONALIZE_NAV:
            case eTutorialStates.NEWOWN_INFO_INTRO:
                {
                    Globals.CurrTutorialState = eTutorialStates.NEWOWN_INFO_INTRO;

                    m_TutOverlay.gameObject.SetActive(true);
                    m_transNarrator.gameObject.SetActive(true);
                    m_ContinueText.gameObject.SetActive(false);

                    m_UpgradeButton.gameObject.SetActive(false);
                    m_UpgradeButtonLine.gameObject.SetActive(false);
                    m_RecordEditNameButton.gameObject.SetActive(false);
                    m_EditRobotButton.gameObject.SetActive(false);
                    m_EditRobotButtonLine.gameObject.SetActive(false);
                    m_PhotoShare.gameObject.SetActive(false);

                    SetInfoSection(false);
                    Utility.UnhideTransform(m_btnInfo_off.transform, -3.5f);

                    m_TutorialText.Text = GetValueText(eTutorialStates.NEWOWN_INFO_INTRO.ToString().ToLower());

                    m_transInfoArrow.gameObject.SetActive(true);
                    m_objMainControllerHandle.obj_MoveSystem.LoopY(m_transInfoArrow, -0.75f, 0.275f, 0f);
                    m_objMainControllerHandle.UserDataScreenObject.DisableAddCashCoinButton();
                }
                break;
            // The info end step opens the panel and moves the arrow to a fixed point. The old loop
            // is removed before the position is set, so the new LoopY starts from there.
            case eTutorialStates.NEWOWN_INFO_END:
                {
                    m_ContinueText.gameObject.SetActive(false);            
                    m_UpgradeButton.gameObject.SetActive(false);
                    m_UpgradeButtonLine.gameObject.SetActive(false);
                    m_RecordEditNameButton.gameObject.SetActive(false);
                    m_EditRobotButton.gameObject.SetActive(false);
                    m_EditRobotButtonLine.gameObject.SetActive(false);
                    m_PhotoShare.gameObject.SetActive(false);

                    m_btnInfo_off.gameObject.SetActive(false);
                    Utility.UnhideTransform(m_btnInfo_on.transform, -3.5f);
                    SetInfoSection(true);

                    m_objMainControllerHandle.obj_MoveSystem.Remove(m_transInfoArrow, false);
                    m_transInfoArrow.localPosition = new Vector3(-0.85f, 3.5f, -3f);
                    m_transInfoArrow.gameObject.SetActive(true);
                    m_objMainControllerHandle.obj_MoveSystem.LoopY(m_transInfoArrow, -0.75f, 0.275f, 0f);
                    m_objMainControllerHandle.UserDataScreenObject.DisableAddCashCoinButton();
                }
                break;
            // The first champion fight step again points the player to the map, with its own
            // narration, and shows the info buttons at the default position.
            case eTutorialStates.NEWOWN_FIRST_CHAMP_FIGHT:
                {
                    m_TutOverlay.gameObject.SetActive(true);
                    m_transNarrator.gameObject.SetActive(true);
                    m_ContinueText.gameObject.SetActive(false);

                    m_UpgradeButton.gameObject.SetActive(false);
                    m_UpgradeButtonLine.gameObject.SetActive(false);
                    m_RecordEditNameButton.gameObject.SetActive(false);
                    m_EditRobotButton.gameObject.SetActive(false);
                    m_EditRobotButtonLine.gameObject.SetActive(false);
                    m_PhotoShare.gameObject.SetActive(false);

                    Utility.HideTransform(m_MapButton.transform, -3.5f);

                    Utility.UnhideTransform(m_btnInfo_on.transform, 0);
                    Utility.UnhideTransform(m_btnInfo_off.transform, 0);

                    m_newown_nav_map_arrow.gameObject.SetActive(true);
                    m_objMainControllerHandle.obj_MoveSystem.LoopX(m_newown_nav_map_arrow, 0.15f, 0.13f, 0);
                    m_TutorialText.Text = GetValueText("newown_first_champ_fight");

                    m_objMainControllerHandle.UserDataScreenObject.DisableAddCashCoinButton();
                }
                break;
            // These states need no overrides, so the defaults set above stay.
            case eTutorialStates.NEWOWN_NAVIGATE_MAP:
            case eTutorialStates.NEWOWN_UPGRADE_ROBOT:
                {
                    break;
                }
        }

        // The inbox tutorial is queued only while the IsInboxTutorialActive preference is absent,
        // and during the tutorial only once UPGRADE_FTUE_END or MODESEL_ALLMODES_UNLOCK is
        // reached.
        if (CustomPlayerPref.HasKey("IsInboxTutorialActive") == false)
        {
            if (!Globals.BYORTutorialModeActive ||
                (Globals.BYORTutorialModeActive && (Globals.CurrTutorialState == eTutorialStates.UPGRADE_FTUE_END || Globals.CurrTutorialState == eTutorialStates.MODESEL_ALLMODES_UNLOCK)))
            {
                Globals.bIsInboxTutorialActive = true;
            }
        }


        // The badge is shown only for a custom robot once the tutorial has reached
        // NEWOWN_PERSONALIZE_NAV or later, and only while the personalize flag is set.
        if (Globals.bIsPersonalizeTutorialActive && Globals.CurrTutorialState >= eTutorialStates.NEWOWN_PERSONALIZE_NAV && SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
        {
            m_PeronalisationBadge.gameObject.SetActive(true);
        }
        else
        {
            m_PeronalisationBadge.gameObject.SetActive(false);
        }

        // The flag is cleared as the overlay opens, so it shows once per activation. The inbox is
        // then enabled and repositioned for the tutorial, and the user data display refreshes.
        if (Globals.bIsInboxTutorialActive)
        {
                Globals.bIsInboxTutorialActive = false;
                m_transInboxTutorial.gameObject.SetActive(true);
                bInboxFTUEShown = true;


                UIButton bgButton = m_transInboxTutorial.Find("bg").GetComponent<UIButton>();
                bgButton.SetValueChangedDelegate(CallbackTaptoCont);

                SpriteText text = bgButton.transform.Find("tut_bg/tut_text").GetComponent<SpriteText>();
                text.Text = GetValueText("inbox_tut_text");

                SpriteText cont_text = Utility.FindTransform(m_transInboxTutorial, "cont_text").GetComponent<SpriteText>();
                cont_text.Text = GetValueText("tap_to_continue");

                m_objMainControllerHandle.EnableInbox();
                m_objMainControllerHandle.UpdateInboxPosForTut();

                m_objMainControllerHandle.UpdateUserDataOnScreen();
        }
    }

    /// <summary>
    /// Dismissing the inbox tutorial hides the overlay and clears the shared flag.
    /// </summary>
    void CallbackTaptoCont(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_transInboxTutorial.gameObject.SetActive(false);
        bInboxFTUEShown = false;
    }

    public void HideInboxTutorial()
    {
        m_transInboxTutorial.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only NEWOWN_CREATE_ROBOT reacts to overlay taps, moving on to the first fight step; taps in
    /// other states do nothing.
    /// </summary>
    void OverlayButtonClicked(IUIObject obj)
    {
        switch (Globals.CurrTutorialState)
        {
            case eTutorialStates.NEWOWN_CREATE_ROBOT:
                {
                    Globals.CurrTutorialState = eTutorialStates.NEWOWN_FIRST_FIGHT;
                    ShowTutorial();
                }
                break;
        }

    }
    /// <summary>
    /// In pinned app mode no exit prompt is shown, so the back key can't quit from there.
    /// </summary>
    public void ShowExitConfirmation()
    {
        if (AndroidNativeManager.IsAppInPinnedMode())
        {
            return;
        }
        ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, GetValueText("exit_confirmation_title"), GetValueText("exit_confirmation_txt"), null,
            new EZValueChangedDelegate(CallbackExitConfirmation));
    }

    /// <summary>
    /// yes_button quits the application. no_button and the popup's close button only dismiss the
    /// popup.
    /// </summary>
    public void CallbackExitConfirmation(IUIObject obj)
    {
        switch (obj.name)
        {
            case "yes_button":
                {
                    Application.Quit();
                }
                break;
            case "no_button":
            case "popup_close_btn":
                {
                    ClosePopUpMessage();
                }
                break;
        }
    }

    /// <summary>
    /// If the info panel is open, back closes it through the same path as tapping the info-on
    /// button, which can also advance the tutorial. Otherwise it goes to the recorded origin screen
    /// or title_screen.
    /// </summary>
    public void HandleBackKey()
    {
        #region new implementation for info screen
        if (m_btnInfo_on != null && m_btnInfo_on.isActiveAndEnabled) //info is showing, retrun back to new owned robot screen
        {
            CallbackInfoBtnClicked(m_btnInfo_on);
        }
        else
        {
            m_objMainControllerHandle.ShowScreen(GetBackScreenName(), true);
        }
        #endregion
        
    }

    /// <summary>
    /// Opens the store on the cash selector page.
    /// </summary>
    void CallbackAnnouncementTagClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
        Globals.gInAppScreen = eInAppScreen.cash_selector;
        m_objMainControllerHandle.OpenStore();
    }
    public void CallbackCraftingBtnClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // Globals.Equals is object's static Equals, which for two strings compares their contents,
        // so the sender is matched to the crafting button by name.
        if (Globals.Equals(obj.name, m_btnCrafting.name))
        {
            m_objMainControllerHandle.ShowScreen("CraftingScreen", true);
        }
        else
        {
            // The lock button shows a locked message whose tap handler plays a sound and closes
            // the popup.
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("craft_lock_header_text"), BaseScreen.GetValueText("craft_lock_text"), callback =>
            {
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ClosePopUpMessage();
            });
        }
    }
}
