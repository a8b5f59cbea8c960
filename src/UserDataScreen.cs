/*
 * Runs the header strip shown over the game's screens: currency, steel and rank counters, level
 * bar, current robot, buff card, battery, module, offer, inventory and inbox buttons, and the
 * popups they open. On Start, GetAllHandler finds whichever UI controller objects are in the
 * scene, keeps the last one found as m_objActiveController, caches widgets under the m_LT, m_RT,
 * m_CT and m_CM anchors and wires the tap callbacks. GetValues then fills the widgets from
 * SecureData.UserData. Taps go to a controller picked either by m_objActiveController or by the
 * first non-null handle. Open popups are tracked through Globals.bIsCustomPopUpActive and that
 * controller's currentPopUpType.
 */
using UnityEngine;
using System;

// Manages the Info on the top which is present on all pages and shows popups for Battery, Facebook Gift, RPass
public class UserDataScreen : PopupMessageScreen, IScreen
{
	/// <summary>
	/// Holds the robot name, tier text and the "Flipper" tween. It is hidden in tag, live-event and
	/// PvP modes, and ShowHudSteel swaps it with the steel counter.
	/// </summary>
	Transform m_CurrentRobotObj;
	SpriteText m_objBatteryValue;
	SpriteText m_objCurrentRobotName, m_objTier, m_objLevelNumber, m_objOfferText, m_objDealTimer, m_objLevelText;
	UIProgressBar m_objLevelProgressBar;
	TweenScale currentrobotTween;
	UIButton m_objLevelButton;
    GameObject m_objLevel_tooltip;
	/// <summary>
	/// Counting widgets. The code writes CurrentNumber directly when a value must appear at once,
	/// and writes MaxNumber on refresh. GetValues compares MaxNumber with the stored balance to
	/// decide whether a change glow plays.
	/// </summary>
	NumberCounting m_objCashValue, m_objCoinsValue, m_objRankValue;
	SpriteText m_objRankText;
	UIButton m_objBackButton;
	UIButton m_objAddCashCoinButton;
	Transform m_objCashCoinIcon;
	/// <summary>
	/// Glow sprites that pulse when the gold, silver or rank value changes. The rank glow's
	/// renderer stays off until a rank change is seen.
	/// </summary>
	Transform m_SilverGlow, m_GoldGlow, m_RankGlow;
	GameObject m_objBatteryPopUp;
    Transform m_transBatterySection;
    UIButton m_objBatteryTapBtn;
    UIButton m_objOfferBtn;
	UIButton m_objGiftTapBtn, m_objGiftIconBtn;
	UIButton m_objAchTapBtn, m_objAchIconBtn;
	Transform m_tranAchBadge;
    /// <summary>
    /// Regular battery widget. GetAllHandler points its increase and decrease delegates at the
    /// charge and discharge sounds.
    /// </summary>
    UserBattery m_userBattery;
    SpriteText m_objBadgeValueTxt;
    UIButton m_objFreeBtn;

    PvPUserBattery m_PvPuserBattery;
    GameObject m_objPvPBatteryPopUp;
    UIButton m_objPvPBatteryTapBtn;
    Transform m_transPvPBatterySection;
    /// <summary>
    /// One label per element, indexed by casting 0 to 3 to eElement, both when the module popup is
    /// built and when it is refreshed.
    /// </summary>
    SpriteText[] moduleValues = new SpriteText[4];
    NumberCounting m_txtSteelVal;

    UIButton m_objModuleTapBtn;
    GameObject m_objModulePopUp;
    UIButton m_objGachaInventoryBtn, m_objGachaInventoryBtn_icon;
    Transform m_tranInventoryBadge;
    SpriteText m_objInventoryBadgeValueTxt;

    UIButton m_objCommunicationBtn, m_objCommunicationBtn_icon;
    Transform m_tranCommunicationBadge;
    SpriteText m_objCommunicationBadgeValueTxt;

    public static bool m_inboxSystemInitialized = false;


	/// <summary>
	/// Starts as NONE. GetAllHandler overwrites it for every controller it finds, so if several
	/// exist the last one checked (PVP) wins. Some methods branch on this value and others on which
	/// handle is non-null, so the two schemes can route the same kind of action to different
	/// controllers.
	/// </summary>
	eController m_objActiveController = eController.NONE;
	/// <summary>
	/// Each handle stays null unless its named GameObject was found in the scene by GetAllHandler.
	/// </summary>
	MainController m_objMainControllerHandle = null;
	InAppController m_objInAppController = null;
	ProfileScreenController m_objProfileScreenController = null;
	TagUIController m_objTagUIController = null;
	LiveEventsUIController m_objLiveEventsController = null;
    PVPUIController m_objPVPController = null;
	/// <summary>
	/// Scratch reference reused for every GameObject.Find in GetAllHandler.
	/// </summary>
	GameObject Controller;

    Transform m_transtinkerbuff;
    /// <summary>
    /// Cached by GetValues. ShowBuffInfo reads it later to build the "buff_&lt;n&gt;" text key, so
    /// the popup describes the buff shown at the last refresh.
    /// </summary>
    eBuff m_currentBuff;

    /// <summary>
    /// Static, so every instance shares the values. ShowScreen changes them only for non-zero
    /// arguments, so passing 0 keeps the previous index.
    /// </summary>
    static int m_iIndex;
    static int m_iSubIndex;

    bool m_bDisplayAddCashCoin = true;
	
    FadingBubbleMsg m_FadingBubbleMsg;
    
    /// <summary>
    /// Written by the CheckTicketCount callback and reset to 0 when the gift popup is opened.
    /// </summary>
    int ticketCount;

    /// <summary>
    /// Overlay button, hidden at setup and again at the start of every CheckForOverLay_img pass.
    /// </summary>
    UIButton m_objFS_Overlaybutton;
    Vector3 m_v3InventoryButton;
    /// <summary>
    /// Slide components that the transition methods move together. The back button's item is driven
    /// on its own, and all of them can be snapped back to their prefab positions.
    /// </summary>
    TranslateItem m_objUserDataBGTranslate;
    TranslateItem m_objBackBtnTranslate;
    TranslateItem m_objAchBtnTranslate;
    TranslateItem m_objGiftBtnTranslate;
    TranslateItem m_objSeparatorTranslate;
    TranslateItem m_objCashCoinAddBtnTranslate;
    TranslateItem m_objCashCoinBGTranslate;

    public UserDataScreen() : base() {
    }

    /// <summary>
    /// Order matters here. GetAllHandler caches m_RankGlow, m_objLevelButton, m_objFreeBtn and the
    /// counters that InitScreen and GetValues read, so running InitScreen first would dereference
    /// null fields.
    /// </summary>
    void Start() {
        base.Start();
        GetAllHandler();
        InitScreen();
        CheckTicketCount();
    }

	/// <summary>
	/// Updates the limited-time offer countdown every frame. It only runs under the menu or tag
	/// controller and only while no custom popup is open, so the timer freezes behind popups.
	/// </summary>
	void LateUpdate()
	{

		if(m_objActiveController == eController.MENU_CONTROLLER || m_objActiveController == eController.TAG_CONTROLLER) {
			if(!(Globals.bIsCustomPopUpActive))
			{
				if (ContextualOffersHandler.Instance.m_objCurrCInfo != null && ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.LIMITED_TIME && 
					ContextualOffersHandler.Instance.m_objCurrCInfo.m_eStatus == eOfferStatus.PENDING) {
					TimeSpan ts =  TimeSpan.Zero;
					// The offer end is stored as a DateTime.ToBinary long and compared against the
					// game's own clock from Globals.GetDateTime, not the device clock directly.
					ts = DateTime.FromBinary(ContextualOffersHandler.Instance.m_objCurrCInfo.m_lTime) - Globals.GetDateTime();
					// Only the seconds component is tested, and it takes the sign of the span. For
					// example, -1.5 s gives Seconds -1 and ends the offer, while 1 h 5 m 9 s left
					// gives Seconds 9 and keeps counting.
					if(ts.Seconds >= 0)
					{
						// Hours come from TotalHours, so they do not wrap at 24. For example, 26 h
						// 3 m 0 s formats as "26H:03M:00S".
						string objTime = String.Format("{0:00}H:{1:00}M:{2:00}S", (int)ts.TotalHours,(ts.Minutes),(ts.Seconds));
						m_objDealTimer.Text= objTime;
					}
					else
					{
						// On expiry the offer state is persisted first, then the button is hidden,
						// so later refreshes no longer see a pending offer.
						ContextualOffersHandler.Instance.UpdateOfferDataInPrefs();
						m_objOfferBtn.gameObject.SetActive(false);
					}
				}
			}
		}
		
	}

    void OnGUI()
    {
    }

    void OnApplicationPause(bool pause) {
    }

	/// <summary>
	/// Looks up controllers by scene object name in a fixed order, then resolves every HUD widget
	/// by hierarchy path. The paths must match the prefab. If Transform.Find returns null, the next
	/// GetComponent call throws NullReferenceException and the rest of the setup is skipped.
	/// </summary>
	public void GetAllHandler()
	{
		Controller = GameObject.Find("MainUIController");
		if(Controller != null)
		{
			m_objMainControllerHandle = Controller.GetComponent<MainController>();
			m_objActiveController = eController.MENU_CONTROLLER;
		}

		Controller = GameObject.Find("InAppUIController");
		if(Controller != null)
		{
			m_objInAppController = Controller.GetComponent<InAppController>();
			m_objActiveController = eController.INAPP_CONTROLLER;
		}

		Controller = GameObject.Find("ProfileScreenController");
		if(Controller != null)
		{
			m_objProfileScreenController = Controller.GetComponent<ProfileScreenController>();
			m_objActiveController = eController.PROFILE_CONTROLLER;
		}
		
		Controller = GameObject.Find("MultiplayerController");
		
		Controller = GameObject.Find("TagUIController");
		if(Controller != null) {
			m_objTagUIController = Controller.GetComponent<TagUIController>();
			m_objActiveController = eController.TAG_CONTROLLER;
		}

		Controller = GameObject.Find("LiveEventsUIController");
		if(Controller != null) {
			m_objLiveEventsController = Controller.GetComponent<LiveEventsUIController>();
			m_objActiveController = eController.LIVE_ENVENT_CONTROLLER;
		}

        Controller = GameObject.Find("PVPUIController");
        if (Controller != null) {
            m_objPVPController = Controller.GetComponent<PVPUIController>();
            m_objActiveController = eController.PVP_CONTROLLER;
        }

        m_FadingBubbleMsg = Utility.FindTransform(m_LT, "FadingBubbleMsg").GetComponent<FadingBubbleMsg>();

        m_objBackButton = m_LT.Find("backbutton").GetComponent<UIButton>();
        m_objBackButton.AddValueChangedDelegate(BackButtonPressed);

        //Initialise Counting Numbers for Silver Gold and Rank
        m_SilverGlow = m_RT.Find("silver_glow");
        m_GoldGlow = m_RT.Find("gold_glow");
        m_RankGlow = Utility.FindTransform(m_CT, "rank_glow");

        m_transBatterySection = Utility.FindTransform(m_CT, "user_battery");
        m_objBatteryValue = m_CT.Find("ud_panel_bg/user_battery/battery_tap_btn/battery_value").GetComponent<SpriteText>();
        m_userBattery = m_CT.Find("ud_panel_bg/user_battery").GetComponent<UserBattery>();
        m_objBatteryTapBtn = m_CT.Find("ud_panel_bg/user_battery/battery_tap_btn").GetComponent<UIButton>();
        m_objBatteryTapBtn.AddValueChangedDelegate(ShowBatteryPopUponClick);

        m_txtSteelVal = m_CT.Find("ud_panel_bg/steel_bal_txt").GetComponent<NumberCounting>();
        // CurrentNumber and MaxNumber both start at the steel balance, truncated to int. The
        // counter is hidden until PvP mode or ShowHudSteel(true) shows it.
        m_txtSteelVal.CurrentNumber = (int)SecureData.UserData.Instance.Balance.Steel;
        m_txtSteelVal.MaxNumber = m_txtSteelVal.CurrentNumber;
        m_txtSteelVal.gameObject.SetActive(false);

        m_transPvPBatterySection = Utility.FindTransform(m_CT, "pvp_battery");
        m_PvPuserBattery = m_CT.Find("ud_panel_bg/pvp_battery").GetComponent<PvPUserBattery>();
        m_objPvPBatteryTapBtn = m_transPvPBatterySection.Find("battery_tap_btn").GetComponent<UIButton>();
        // Both battery tap buttons share ShowBatteryPopUponClick, which decides for itself whether
        // the PvP or the regular popup opens.
        m_objPvPBatteryTapBtn.AddValueChangedDelegate(ShowBatteryPopUponClick);

        m_objModuleTapBtn = m_CT.Find("ud_panel_bg/module_btn").GetComponent<UIButton>();
        m_objModuleTapBtn.AddValueChangedDelegate(ShowModulePopUponClick);
        objModuleTween = m_CT.Find("ud_panel_bg/module_btn/modules_glow").GetComponent<TweenAlpha>();

        m_objOfferBtn = Utility.FindTransform(m_CT, "offer_btn").GetComponent<UIButton>();
        m_objOfferText = Utility.FindTransform(m_CT, "hud_offer_text").GetComponent<SpriteText>();
        m_objDealTimer = Utility.FindTransform(m_CT, "deal_timer").GetComponent<SpriteText>();
        m_objOfferBtn.AddValueChangedDelegate(ShowOfferPopUponClick);

        m_objGiftTapBtn = m_LT.Find("gift_button").GetComponent<UIButton>();
        // The gift button is hidden at setup, but its TranslateItem is still cached and moved by
        // the slide transitions.
        m_objGiftTapBtn.gameObject.SetActive(false);
		
        m_objAchTapBtn = m_LT.Find("achievement_button").GetComponent<UIButton>();
		m_objAchTapBtn.AddValueChangedDelegate(OnTapAchievementIcon);
		m_tranAchBadge = m_objAchTapBtn.transform.Find("achievement_badge");
		m_tranAchBadge.gameObject.SetActive(false);
		m_objAchIconBtn = m_objAchTapBtn.transform.Find("achievement_icon").GetComponent<UIButton>();
        m_objBadgeValueTxt = m_tranAchBadge.Find("value_txt").GetComponent<SpriteText>();

        // The black background child is what gets toggled. The popup screen component sits on its
        // parent, which is why later code reaches it through transform.parent.
        m_objBatteryPopUp = m_CM.Find("battery_pop_up/battery_popup_blackbg").gameObject;
        m_objBatteryPopUp.SetActive(false);

        m_objPvPBatteryPopUp = m_CM.Find("pvp_battery_pop_up/battery_popup_blackbg").gameObject;
        m_objPvPBatteryPopUp.SetActive(false);

		m_CurrentRobotObj = m_CT.Find("ud_panel_bg/currentrobot") ;
		m_objCurrentRobotName = Utility.FindTransform(m_CurrentRobotObj, "robot_name_txt").GetComponent<SpriteText>();
	    m_objTier = Utility.FindTransform(m_CurrentRobotObj, "tier_txt").GetComponent<SpriteText>();
		currentrobotTween = m_CurrentRobotObj.Find("Flipper").GetComponent<TweenScale>();

        m_objLevelNumber = m_CT.Find("ud_panel_bg/level/levelnumber_txt").GetComponent<SpriteText>();
        m_objLevelProgressBar = m_CT.Find("ud_panel_bg/level/level_progress").GetComponent<UIProgressBar>();
		m_objLevelText = Utility.FindTransform(m_CT, "level_text").GetComponent<SpriteText>();
		m_objLevelButton = m_CT.Find("ud_panel_bg/level").GetComponent<UIButton>();
		
		m_objLevel_tooltip = m_CT.Find("ud_panel_bg/level/level_tooltip").gameObject;
		m_objLevel_tooltip.SetActive(false);

		m_objCashValue = m_RT.Find("cashcoin_bg/cashvalue_txt").GetComponent<NumberCounting>();
		m_objCoinsValue = m_RT.Find("cashcoin_bg/coinsvalue_txt").GetComponent<NumberCounting>();
		
		// The same "rankvalue_txt" node carries both a NumberCounting and a SpriteText. The
		// SpriteText is used to blank the rank when no robot is selected.
		m_objRankValue = Utility.FindTransform(m_CT, "rankvalue_txt").GetComponent<NumberCounting>();
		m_objRankText = Utility.FindTransform(m_CT, "rankvalue_txt").GetComponent<SpriteText>();

        // Only CurrentNumber is set here. GetValues sets MaxNumber for cash and coins on every
        // refresh.
        m_objCashValue.CurrentNumber = (int)SecureData.UserData.Instance.Balance.Cash;
        m_objCoinsValue.CurrentNumber = (int)SecureData.UserData.Instance.Balance.Coins;

	    // With no selected robot the rank counter starts at 0.
	    if(SecureData.UserData.Instance.SelectedRobot == null) 
	    {
	    	m_objRankValue.CurrentNumber = 0;
	    } 
	    else
	    {
	    	m_objRankValue.CurrentNumber = SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank;
	    }
		
		// MaxNumber matches CurrentNumber, so the first GetValues call plays the rank glow only if
		// the rank differs from this starting value.
		m_objRankValue.MaxNumber = m_objRankValue.CurrentNumber;
		
		m_objAddCashCoinButton = m_RT.Find("cashcoin_addbutton").GetComponent<UIButton>();
		m_objCashCoinIcon = m_RT.Find("cashcoin_bg");
		m_objAddCashCoinButton.AddValueChangedDelegate(AddCashCoinButtonPressed);

        m_transtinkerbuff = m_CT.Find("tinkerbuff");

        // GetComponent returns null when the component is absent, so the delegates are wired only
        // when each battery widget exists.
        if (m_userBattery != null) {
            m_userBattery.delegateBatteryLevelIncreased = BatteryLevelIncreased;
            m_userBattery.delegateBatteryLevelDecreased = BatteryLevelDecreased;
        }
        if (m_PvPuserBattery != null)
        {
            m_PvPuserBattery.delegatePvPBatteryLevelIncreased = BatteryLevelIncreased;
            m_PvPuserBattery.delegatePvPBatteryLevelDecreased = BatteryLevelDecreased;
        }

        m_objFS_Overlaybutton = m_CT.Find("ud_panel_bg/fsfight_overlay_bg").GetComponent<UIButton>();
        m_objFS_Overlaybutton.gameObject.SetActive(false);

        m_objBackBtnTranslate = m_objBackButton.transform.GetComponent<TranslateItem>();
        m_objUserDataBGTranslate = m_CT.Find("ud_panel_bg").GetComponent<TranslateItem>();
        m_objAchBtnTranslate = m_objAchTapBtn.transform.GetComponent<TranslateItem>();
        m_objGiftBtnTranslate = m_LT.Find("gift_button").GetComponent<TranslateItem>();
        m_objCashCoinAddBtnTranslate = m_objAddCashCoinButton.transform.GetComponent<TranslateItem>();
        m_objCashCoinBGTranslate = m_objCashCoinIcon.GetComponent<TranslateItem>();

        m_objGachaInventoryBtn = m_LT.Find("gacha_inventory_button").GetComponent<UIButton>();
        m_objGachaInventoryBtn_icon = m_LT.Find("gacha_inventory_button/gacha_inventory_icon").GetComponent<UIButton>();
        m_tranInventoryBadge = m_objGachaInventoryBtn.transform.Find("gacha_inventory_badge");
        m_tranInventoryBadge.gameObject.SetActive(false);
        m_objInventoryBadgeValueTxt = m_tranInventoryBadge.Find("value_txt").GetComponent<SpriteText>();
        m_objGachaInventoryBtn.SetValueChangedDelegate(GachaInventoryBtnClicked);

        m_objCommunicationBtn = m_LT.Find("communication_button").GetComponent<UIButton>();
        m_objCommunicationBtn_icon = m_LT.Find("communication_button/communication_icon").GetComponent<UIButton>();
        m_tranCommunicationBadge = m_objCommunicationBtn.transform.Find("communication_badge");
        // Captured before any tutorial move. ResetCommunicationBtnPos restores this exact
        // position, and UpdateInboxPosForTut reuses its x and y.
        m_vecOrgPosInboxBtn = m_objCommunicationBtn.transform.localPosition;
        m_tranCommunicationBadge.gameObject.SetActive(false);
        m_objCommunicationBadgeValueTxt = m_tranCommunicationBadge.Find("value_txt").GetComponent<SpriteText>();
        m_objCommunicationBtn.SetValueChangedDelegate(CommunicationBtnClicked);

        // Initialize Module Pop Up
        m_objModulePopUp = m_CM.Find("module_pop_up/module_popup_blackbg").gameObject;
        m_CM.Find("module_pop_up/module_popup_blackbg/module_popup_bg_header/module_popup_close_btn").GetComponent<UIButton>().SetValueChangedDelegate(CallBackModuleClose);
        Transform objblackbg_body = m_CM.Find("module_pop_up/module_popup_blackbg/module_popup_body");
        // Relies on eElement values 0 to 3 being the four elements. Each lower-cased name forms
        // both the "<element>_value" label path and the "byor/modules_thumbnails/<element>" asset
        // path.
        for (int i = 0; i < 4; i++) {
            moduleValues[i] = Utility.FindTransform(objblackbg_body, ((eElement)i).ToString().ToLower() + "_value").GetComponent<SpriteText>();
            Texture objModuleIcon = (Texture)AssetBundles.LoadResource("byor/modules_thumbnails/" + ((eElement)i).ToString().ToLower(), null, typeof(Texture));
            // If the thumbnail fails to load, the icon keeps its prefab texture.
            if (objModuleIcon != null) {
                // Renderer.material gives this renderer its own material instance, so the texture
                // change does not affect other objects sharing the material.
                Utility.FindTransform(objblackbg_body, ((eElement)i).ToString().ToLower()).GetComponent<Renderer>().material.SetTexture("_MainTex", objModuleIcon);
            }
        }
        m_objModulePopUp.SetActive(false);

        m_objFreeBtn = m_CT.Find("ud_panel_bg/free_btn").GetComponent<UIButton>();
	}

    /// <summary>
    /// Hides the rank glow, fills the widgets through GetValues, then records tutorial anchor
    /// positions. These take the current x and y of each anchor with z forced to -3, so later x or
    /// y moves are not reflected when FTUE_UpdatePositions applies them.
    /// </summary>
    public void InitScreen() {
        m_RankGlow.GetComponent<MeshRenderer>().enabled = false;
        GetValues();
        FTUE_CT_POS = new Vector3(m_CT.localPosition.x, m_CT.localPosition.y, -3f);
        FTUE_CM_POS = new Vector3(m_CM.localPosition.x, m_CM.localPosition.y, -3f);
        FTUE_RT_POS = new Vector3(m_RT.localPosition.x, m_RT.localPosition.y, -3f);
        FTUE_LT_POS = new Vector3(m_LT.localPosition.x, m_LT.localPosition.y, -3f);
        m_objLevelButton.SetValueChangedDelegate(CallbackLevelBtnClicked);
        m_objFreeBtn.SetValueChangedDelegate(CallbackFreeBtnClicked);
    }

	//##################################################################################
	// Begin: Facebook Gift code
	void OkConfirm(IUIObject obj)
    {
		// Plays the tap sound and closes the shared popup message.
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
    }

    /// <summary>
    /// Only marks the menu controller's current popup type. When no menu controller exists it does
    /// nothing.
    /// </summary>
    public void ShowInactiveFriendsGiftPopup()
    {
        if (m_objMainControllerHandle != null)
        {
            m_objMainControllerHandle.currentPopUpType = ePopupType.FACEBOOK_GIFT;
        }
    }

    /// <summary>
    /// Shown at most once per stored preference. After the first call the
    /// "FacebookInviteMgsPopupShown" value is 1, so later calls do nothing even with no menu
    /// controller.
    /// </summary>
    public void ShowFreeRobotPassSendPopup()
    {
        if (CustomPlayerPref.GetInt("FacebookInviteMgsPopupShown") != 1 )
        {
            if (m_objMainControllerHandle != null)
            {
		        m_objMainControllerHandle.currentPopUpType = ePopupType.FACEBOOK_GIFT;
            }

            CustomPlayerPref.SetInt("FacebookInviteMgsPopupShown", 1, true);

		}
    }

    
	//##################################################################################
	
	 
	void ReloadAfterRestore(IUIObject obj)
	{
		// Reloads every data singleton in a fixed order, pushes the new balances straight into the
		// counters, then rebuilds navigation. It dereferences m_objMainControllerHandle without a
		// null check, so it must only run where the menu controller exists.
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		
		ClosePopUpMessage();

        Leaderboard.Instance.Init();
        Achievement.Instance.Init();
        Statistics.Instance.Init();
        SecureData.UserData.Instance.Init();
        UserLevel.Instance.Init();
        Tournament.Instance.Init();
        StatsData.Instance.Init();
        GachaInventoryData.Instance.InitGachaList();
		CustomRealTimer.LoadTimeFromPref();
        
        // Setting CurrentNumber directly shows the restored balances at once instead of counting
        // from the old ones. UpdateScreen then aligns MaxNumber.
        m_objCashValue.CurrentNumber = (int)SecureData.UserData.Instance.Balance.Cash;
        m_objCoinsValue.CurrentNumber = (int)SecureData.UserData.Instance.Balance.Coins;
        UpdateScreen();

        // Drops the displayed robot model and clears the reference so it is not reused after the
        // data reload.
        if (m_objMainControllerHandle.m_transUserSelectedRobot != null)
        {
            Destroy(m_objMainControllerHandle.m_transUserSelectedRobot.gameObject);
            m_objMainControllerHandle.m_transUserSelectedRobot = null;
        }
        
        if (Globals.LastScreenInfo.CurrentScreen != null)
        {
            // A restore that happened on "upgrade_internal_parts_new" returns to "title_screen"
            // instead of reopening that screen.
            if (Globals.LastScreenInfo.CurrentScreen == "upgrade_internal_parts_new")
            {
                Globals.LastScreenInfo.CurrentScreen = "title_screen";
            }
            m_objMainControllerHandle.ShowScreen(Globals.LastScreenInfo.CurrentScreen, true);
        }
        else
        {
			// With no last screen recorded, the invite preference is set, tutorial screen init is
			// cleared and the main controller's Start runs again from scratch.
			CustomPlayerPref.SetInt("FacebookInviteMgsPopupShown", 1, true);

            Globals.TutorialScreenInfo.bTutorialScreenInitilise = false;
            m_objMainControllerHandle.Start();
        }

        // When the external wallet tracking is enabled, the restored gold, silver, level and robot
        // count are reported so it matches the reloaded data.
        if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
        {
            RGGameOfWhalesManager.SendUserEventData("USER_WALLET_GOLD_BALANCE", SecureData.UserData.Instance.Balance.Cash);
            RGGameOfWhalesManager.SendUserEventData("USER_WALLET_SILVER_BALANCE", SecureData.UserData.Instance.Balance.Coins);
            RGGameOfWhalesManager.SendUserEventData("USER_CURRENT_LEVEL", SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel);
            RGGameOfWhalesManager.SendUserEventData("USER_OWNED_ROBOT_COUNT", StatsData.Instance.TotalRobotBought);
        }
    }
	
	/// <summary>
	/// Has three outcomes. With no internet it shows an OK warning. With internet but no valid
	/// session it asks to connect, and the answer goes to CallBackOkCancel. With both, it marks the
	/// gift popup on the first non-null controller, in the order main, in-app, profile, and logs
	/// the source screen. The tapped object is not used, which is why FacebookConnect can pass
	/// null.
	/// </summary>
	public void ShowFacebookGiftPopUp(IUIObject obj){
        // Internet connection check
        if (Utility.CheckInternetConnection()) {
            if (MyFaceBook.Instance.IsSessionValid) {
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ticketCount = 0;
                if (m_objMainControllerHandle != null) {
                    m_objMainControllerHandle.currentPopUpType = ePopupType.FACEBOOK_GIFT;
                }
                else if (m_objInAppController != null) {
                    m_objInAppController.currentPopUpType = ePopupType.FACEBOOK_GIFT;
                }
                else if (m_objProfileScreenController != null)
                {
                    m_objProfileScreenController.currentPopUpType = ePopupType.FACEBOOK_GIFT;
                }

                if (Globals.gRGAEnable)
                {
                    if (m_objMainControllerHandle != null )
                    {
                        // Screen names are translated through Globals.gRGAScreenEvent when a
                        // mapping exists. Otherwise the raw name is sent. The same pattern recurs
                        // in the other analytics calls below.
                        if (Globals.gRGAScreenEvent.ContainsKey(m_objMainControllerHandle.CurrentScreenName))
                        {
                            RalletecMobileAnalyticsManager.getInstance().SendEvent(Globals.gRGAScreenEvent[m_objMainControllerHandle.CurrentScreenName], "Inbox", string.Empty, string.Empty, string.Empty);
                        }
                        else
                        {
                            RalletecMobileAnalyticsManager.getInstance().SendEvent(m_objMainControllerHandle.CurrentScreenName, "Inbox", string.Empty, string.Empty, string.Empty);
                        }
                    }
                    else if (m_objInAppController != null)
                    {
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", "Inbox", string.Empty, string.Empty, string.Empty);
                    }
                    else if (m_objProfileScreenController)
                    {
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Achievements", "Inbox", string.Empty, string.Empty, string.Empty);
                    }
                }
            }
            else {
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK_CANCEL, string.Empty, BaseScreen.GetValueText("connect_to_facebook"), null, new EZValueChangedDelegate(CallBackOkCancel));
            }
        }
        else {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("no_internet_msg"), null, new EZValueChangedDelegate(CallBackOK));
        }
	}

	/// <summary>
	/// Routes on the pressed button's GameObject name. "yes_button" starts the login, "no_button"
	/// and "ok_button" close the popup, and any other name only plays the sound.
	/// </summary>
	void CallBackOkCancel(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        switch (obj.name)
        {
            case "yes_button":
                FacebookConnect();
                break;
            case "no_button":
            ClosePopUpMessage();
                break;
            case "ok_button":
                ClosePopUpMessage();
                break;
        }
	}
	
	/// <summary>
	/// Returns at once, without closing the popup, when a session is already valid. Otherwise it
	/// closes the prompt and logs in. A failed login (status false) does nothing further.
	/// </summary>
	public void FacebookConnect()
	{
        if (Utility.CheckInternetConnection()) {
            if (MyFaceBook.Instance.IsSessionValid) {
                return;
            }
            ClosePopUpMessage();
            MyFaceBook.Instance.Login(new System.Action<bool>((bool status) => {
                if (status) {
                    // The cash reward is guarded by Globals.FacebookRewardGiven, so it is granted
                    // once. The flag is set after the cash is added and logged.
                    if (Globals.FacebookRewardGiven == 0) {
                        SecureData.UserData.Instance.Balance.AddCash(Globals.FacebookRewardCash);
                        if (Globals.gRGAEnable)
                        {
                            RalletecMobileAnalyticsManager.getInstance().SendEvent("FB_Connect_Success" , "User_Data_Screen;;;;;;;;;;Source", "3", Globals.FacebookRewardCash.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());	
                        }
                        
                        Globals.FacebookRewardGiven = 1;
                        UpdateScreen();
                        // Reopens the gift flow. The session is now valid, so
                        // ShowFacebookGiftPopUp goes straight to the gift branch rather than
                        // prompting again.
                        ShowFacebookGiftPopUp(null);
                    } else {
                        if (Globals.gRGAEnable)
                        {
                            RalletecMobileAnalyticsManager.getInstance().SendEvent("FB_Connect_Success" , "User_Data_Screen", string.Empty, string.Empty, string.Empty);	
                        }
                    }
                }
            }));
        }
        else {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("no_internet_msg"), new EZValueChangedDelegate(CallBackNOInternet));
        }
	}

    /// <summary>
    /// Plays the tap sound and closes the no-internet popup.
    /// </summary>
    void CallBackNOInternet(IUIObject obj)
    {
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
    }
	
	//##################################################################################
	// End: Facebook Gift code
	//##################################################################################
	
	//##################################################################################
	
	void ShowOfferPopUponClick(IUIObject obj)
	{
        // Repeats LateUpdate's pending limited-time test, so a button tapped after expiry in the
        // same frame does nothing. The button is hidden before the popup opens. Under the in-app,
        // profile or NONE controllers it is hidden without any popup being shown.
        if (ContextualOffersHandler.Instance.m_objCurrCInfo != null && ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.LIMITED_TIME
                    && ContextualOffersHandler.Instance.m_objCurrCInfo.m_eStatus == eOfferStatus.PENDING)
        {
        	m_objOfferBtn.gameObject.SetActive(false);
			 
	        if (m_objActiveController == eController.MENU_CONTROLLER) {
		        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
			}
	         else if (m_objActiveController == eController.TAG_CONTROLLER) {
		        m_objTagUIController.ShowCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
			}
	         else if (m_objActiveController == eController.LIVE_ENVENT_CONTROLLER) {
		        m_objLiveEventsController.ShowCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
			}
            else if (m_objActiveController == eController.PVP_CONTROLLER)
            {
                m_objPVPController.ShowCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
            }
        }
	}
	
	/// <summary>
	/// Opens the PvP popup only when the last fight mode was PvP and the PvP controller is active.
	/// Otherwise it opens the regular popup. The popup type then goes to the first non-null handle
	/// of main, in-app, profile and PvP. Tag and live-event handles are not in that chain.
	/// </summary>
	void ShowBatteryPopUponClick(IUIObject obj)
	{
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Pop_up);

        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP && m_objActiveController == eController.PVP_CONTROLLER)
        {
            m_objPvPBatteryPopUp.SetActive(true);
            // init runs after SetActive(true), so the popup object is already active when it sets
            // itself up.
            m_objPvPBatteryPopUp.transform.parent.GetComponent<PvPBatteryPopUpScreen>().init();
        }
        else
        {
            m_objBatteryPopUp.SetActive(true);
            m_objBatteryPopUp.transform.parent.GetComponent<BatteryPopUpScreen>().init();
        }

		Globals.bIsCustomPopUpActive = true;
		
		if (m_objMainControllerHandle != null) {
			m_objMainControllerHandle.currentPopUpType = ePopupType.BATTERY;
			// On the title screen the main controller's banner is switched off while the battery
			// popup covers it.
			if(m_objMainControllerHandle.CurrentScreenName == "title_screen") {
				m_objMainControllerHandle.SetNFBanner(false);
			}
		}
		else if (m_objInAppController != null) {
			m_objInAppController.currentPopUpType = ePopupType.BATTERY;
		}
		else if (m_objProfileScreenController != null) {
			m_objProfileScreenController.currentPopUpType = ePopupType.BATTERY;
		}
        else if (m_objPVPController != null) {
            m_objPVPController.currentPopUpType = ePopupType.BATTERY;
        }

        if (Globals.gRGAEnable && m_objMainControllerHandle != null)
        {
            if (Globals.gRGAScreenEvent.ContainsKey(m_objMainControllerHandle.CurrentScreenName))
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Energy_Core", Globals.gRGAScreenEvent[m_objMainControllerHandle.CurrentScreenName], string.Empty, string.Empty, string.Empty);
            }
            else
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Energy_Core", m_objMainControllerHandle.CurrentScreenName, string.Empty, string.Empty, string.Empty);
            }
        }
	}
	
	/// <summary>
	/// Always opens the regular battery popup and sets the global popup flag. Unlike the tap path,
	/// it leaves every controller's currentPopUpType unchanged.
	/// </summary>
	public void ShowBatteryPopUp()
	{
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Pop_up);
        m_objBatteryPopUp.SetActive(true);
        m_objBatteryPopUp.transform.parent.GetComponent<BatteryPopUpScreen>().init();
		Globals.bIsCustomPopUpActive = true;
		
		if (m_objMainControllerHandle != null && m_objMainControllerHandle.CurrentScreenName == "title_screen") {
			m_objMainControllerHandle.SetNFBanner(false);
		}
	}
	
	/// <summary>
	/// Hides both battery popups and resets the main and PvP popup types independently (not
	/// else-if). CloseBatteryPopUp(null) is always sent to the regular popup's screen component.
	/// </summary>
	public void HideBatteryPopUp()
	{
        m_objPvPBatteryPopUp.SetActive(false);
		m_objBatteryPopUp.SetActive(false);
		Globals.bIsCustomPopUpActive = false;
        m_objBatteryPopUp.transform.parent.GetComponent<BatteryPopUpScreen>().CloseBatteryPopUp(null);
        if (m_objMainControllerHandle != null)
        {
		    m_objMainControllerHandle.currentPopUpType = ePopupType.NONE;
        }
        if (m_objPVPController != null)
        {
            m_objPVPController.currentPopUpType = ePopupType.NONE;
        }
	}

    /// <summary>
    /// Opens the PvP battery popup regardless of the active controller or the last fight mode.
    /// </summary>
    public void ShowEnergyBatteryPopUp()
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Pop_up);
        m_objPvPBatteryPopUp.SetActive(true);
        m_objPvPBatteryPopUp.transform.parent.GetComponent<PvPBatteryPopUpScreen>().init();
        Globals.bIsCustomPopUpActive = true;

        if (m_objMainControllerHandle != null && m_objMainControllerHandle.CurrentScreenName == "title_screen")
        {
            m_objMainControllerHandle.SetNFBanner(false);
        }
    }

    /// <summary>
    /// Mirror of HideBatteryPopUp for the PvP popup. The close call goes to the PvP screen
    /// component, and both the main and PvP popup types return to NONE.
    /// </summary>
    public void HideEnergyBatteryPopUp()
    {
        m_objPvPBatteryPopUp.SetActive(false);
        m_objPvPBatteryPopUp.SetActive(false);
        Globals.bIsCustomPopUpActive = false;
        m_objPvPBatteryPopUp.transform.parent.GetComponent<PvPBatteryPopUpScreen>().CloseBatteryPopUp(null);
        if (m_objMainControllerHandle != null)
        {
            m_objMainControllerHandle.currentPopUpType = ePopupType.NONE;
        }
        if (m_objPVPController != null)
        {
            m_objPVPController.currentPopUpType = ePopupType.NONE;
        }
    }

    /// <summary>
    /// The four element values are re-read from the balance on every opening, so the popup never
    /// shows stale counts. The popup type goes to the first non-null handle in the order main,
    /// in-app, profile, tag, live-event, PvP. The analytics source is always "Main_Menu".
    /// </summary>
    void ShowModulePopUponClick(IUIObject obj)
    {
        Debug.Log("ShowModulePopUponClick............");
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Modules", "Main_Menu", string.Empty, string.Empty, string.Empty);	
        }
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Pop_up);
        m_objModulePopUp.SetActive(true);
        Globals.bIsCustomPopUpActive = true;
        for (int i = 0; i < 4; i++)
        {
            moduleValues[i].Text = SecureData.UserData.Instance.Balance.GetElementalCurrency((eElement)i).ToString();
        }

        if (m_objMainControllerHandle != null)
        {
            m_objMainControllerHandle.currentPopUpType = ePopupType.MODULE;
        } else if (m_objInAppController != null)
        {
            m_objInAppController.currentPopUpType = ePopupType.MODULE;
        } else if (m_objProfileScreenController != null)
        {
            m_objProfileScreenController.currentPopUpType = ePopupType.MODULE;
        }
        else if (m_objTagUIController != null)
        {
            m_objTagUIController.currentPopUpType = ePopupType.MODULE;
        }
        else if (m_objLiveEventsController != null)
        {
            m_objLiveEventsController.currentPopUpType = ePopupType.MODULE;
        }
        else if (m_objPVPController != null)
        {
            m_objPVPController.currentPopUpType = ePopupType.MODULE;
        }
    }

    /// <summary>
    /// Close-button callback wired in GetAllHandler; it simply defers to HideModulePopUp.
    /// </summary>
    public void CallBackModuleClose(IUIObject obj)
    {
        HideModulePopUp();
    }

    /// <summary>
    /// Uses the same handle order as ShowModulePopUponClick, so the controller whose type was set
    /// to MODULE is the one reset to NONE, as long as the handles have not changed in between.
    /// </summary>
    public void HideModulePopUp()
    {
        m_objModulePopUp.SetActive(false);
        Globals.bIsCustomPopUpActive = false;

        if (m_objMainControllerHandle != null)
        {
            m_objMainControllerHandle.currentPopUpType = ePopupType.NONE;
        }
        else if (m_objInAppController != null)
        {
            m_objInAppController.currentPopUpType = ePopupType.NONE;
        }
        else if (m_objProfileScreenController != null)
        {
            m_objProfileScreenController.currentPopUpType = ePopupType.NONE;
        }
        else if (m_objTagUIController != null)
        {
            m_objTagUIController.currentPopUpType = ePopupType.NONE;
        }
        else if (m_objLiveEventsController != null)
        {
            m_objLiveEventsController.currentPopUpType = ePopupType.NONE;
        }
        else if (m_objPVPController != null)
        {
            m_objPVPController.currentPopUpType = ePopupType.NONE;
        }
    }
	
	/// <summary>
	/// Clears the global flag but resets only the main controller's popup type. A gift type set on
	/// the in-app or profile controller is left as it is.
	/// </summary>
	public void HideFacebookGiftPopUp()
	{
		Globals.bIsCustomPopUpActive = false;
     
		if (m_objMainControllerHandle != null) {
			m_objMainControllerHandle.currentPopUpType = ePopupType.NONE;
		}
		
	}
    
	/// <summary>
	/// Arguments of 0 keep the stored static indices. Tutorial anchor positions are applied before
	/// the object is activated. The badges are refreshed, UpdateScreen runs (which already applies
	/// CheckForOverLay_img), and CheckForOverLay_img runs again last so its visibility rules are
	/// the final state.
	/// </summary>
	public void ShowScreen(int index = 0, int subIndex = 0)
	{
		if(index != 0)
			m_iIndex = index;

		if(subIndex != 0)
			m_iSubIndex = subIndex;
		
		UpdateScreenHeading();
        if (Globals.TutorialScreenInfo.TutorialModeActive)
        {
            FTUE_UpdatePositions();
        }
		transform.gameObject.SetActive(true);
        EnableALLUserDateElements();
        CheckAchievementCount();
        UpdateInventoryBadge();
		UpdateScreen();
        ChangSpriteTextObject(this.gameObject);
        CheckForOverLay_img();
	}






    #region TUT
    /// <summary>
    /// Anchor positions with z set to -3, taken in InitScreen and applied by FTUE_UpdatePositions
    /// while tutorial mode is active.
    /// </summary>
    Vector3 FTUE_CT_POS;
    Vector3 FTUE_CM_POS;
    Vector3 FTUE_LT_POS;
    Vector3 FTUE_RT_POS;

    #region Trigger Tutorial
    void FTUE_UpdatePositions()
    {
        m_CT.localPosition = FTUE_CT_POS;
        m_CM.localPosition = FTUE_CM_POS;
        m_LT.localPosition = FTUE_LT_POS;
        m_RT.localPosition = FTUE_RT_POS;
    }
    #endregion
	/// <summary>
	/// First resets a baseline: overlay hidden, robot info shown, steel hidden, level tooltip
	/// closed and PvP battery off. It then applies the tutorial rules or the per-controller rules.
	/// Under the profile controller outside the tutorial, only the inbox activation runs, and that
	/// returns early for profile.
	/// </summary>
	private void CheckForOverLay_img()
    {
        m_objFS_Overlaybutton.gameObject.SetActive(false);
        m_CurrentRobotObj.gameObject.SetActive(true);
        m_txtSteelVal.gameObject.SetActive(false);

		m_objLevel_tooltip.SetActive(false);
		
        DisablePvPBatteryTapButton();
        if (Globals.BYORTutorialModeActive)
        {
            // && binds tighter than ||, so the range test is grouped first. The range uses enum
            // order, so every state declared from NEWOWN_L1S1 through NEWOWN_L3S3 counts, plus the
            // three named states.
            if (Globals.CurrTutorialState >= eTutorialStates.NEWOWN_L1S1 &&
                    Globals.CurrTutorialState <= eTutorialStates.NEWOWN_L3S3
                    || Globals.CurrTutorialState == eTutorialStates.NEWOWN_CREATE_ROBOT ||
                   Globals.CurrTutorialState == eTutorialStates.NEWOWN_FIRST_FIGHT ||
                   Globals.CurrTutorialState == eTutorialStates.NEWOWN_EDIT_ROBOT)
            {
                DisableUserData();
				DisableInboxBtn();
            }
            else if (Globals.bIsInUpgradeTutorial && Globals.CurrTutorialState != eTutorialStates.UPGRADE_MAP_PROGRESSION)
            {
                DisableUserData();
				DisableInboxBtn();
            }
            else if (m_objActiveController == eController.MENU_CONTROLLER)
            {
                // EnableUserData turns the PvP battery tap on, but the DisablePvPBatteryTapButton
                // call after this chain turns it off again. During the BYOR tutorial it therefore
                // always ends hidden.
                EnableUserData();
				ActivateInboxBtn();
            }
            else
            {
				// Under a non-menu controller during the tutorial, controls are disabled but the
				// back button is re-enabled so the player can still leave the screen.
				DisableUserData();
   				ShowBackButton();
				DisableInboxBtn();
            }
			DisablePvPBatteryTapButton();
        }
        else
        {
            // The inbox is activated first, so the branches below only need to disable it again
            // where a mode forbids it.
            ActivateInboxBtn();
            if (m_objActiveController == eController.MENU_CONTROLLER)
            {
                ActivateGachaInventoryBtn();
                // Tag mode on the menu controller takes away the inventory, the inbox and the
                // battery tap, even though inventory was just activated.
                if(Globals.isTagMode)
                {
                    DisableGachaInventoryBtn();
                    DisableInboxBtn();
                    DisableBatteryTapButton();
                }
                DisablePvPBatteryTapButton();
            }
            else if (m_objActiveController == eController.TAG_CONTROLLER ||
                m_objActiveController == eController.LIVE_ENVENT_CONTROLLER)
            {
                DisablePvPBatteryTapButton();
                DisableInboxBtn();
                DisableBatteryTapButton();
                m_CurrentRobotObj.gameObject.SetActive(false);
            }
            else if (m_objActiveController == eController.INAPP_CONTROLLER)
            {
                DisablePvPBatteryTapButton();
                DisableInboxBtn();
            }
            else if (m_objActiveController == eController.PVP_CONTROLLER)
            {
                DisableBatteryTapButton();
                EnablePvPBatteryTapButton();
                ActivateInboxBtn();
                m_CurrentRobotObj.gameObject.SetActive(false);
                m_txtSteelVal.gameObject.SetActive(true);
            }
        }
    }
	
    #endregion
    
    /// <summary>
    /// Stop trigger to get battery it Remove when will fix otherthen pvp.
    /// </summary>
    public void DisableUserData()
    {
        // Disables the HUD's interactive controls. The achievement and inventory buttons are
        // deactivated, disabled and reactivated in that order, so they end visible but with input
        // off. The inbox is not touched here; callers pair this with DisableInboxBtn.
        if(Debug.isDebugBuild) Debug.Log("DisableUserData....");
        m_objBackButton.controlIsEnabled = false;
        m_objAddCashCoinButton.controlIsEnabled = false;
        m_objAchTapBtn.gameObject.SetActive(false);
        m_objAchTapBtn.controlIsEnabled = false;
        m_tranAchBadge.gameObject.SetActive(false);
        m_objAchTapBtn.gameObject.SetActive(true);


        m_objGachaInventoryBtn.gameObject.SetActive(false);
        m_objGachaInventoryBtn.controlIsEnabled = false;
        m_objGachaInventoryBtn.gameObject.SetActive(true);

        m_objBatteryTapBtn.controlIsEnabled = false;
        m_objModuleTapBtn.controlIsEnabled = false;

        m_objPvPBatteryTapBtn.controlIsEnabled = false;
        m_objPvPBatteryTapBtn.gameObject.SetActive(false);

        m_objFreeBtn.controlIsEnabled = false;
    }

     /// <summary>
     /// Turns the controls back on and makes the PvP battery tap visible again. The achievement
     /// badge shows when any reward is uncollected, but its number is only written by
     /// CheckAchievementCount. ActivateGachaInventoryBtn may return early on the inventory or inbox
     /// screen, leaving that button disabled.
     /// </summary>
     public void EnableUserData()
    {
        m_objBackButton.controlIsEnabled = true;
        m_objAddCashCoinButton.controlIsEnabled = true;
        m_objAchTapBtn.controlIsEnabled = true;

        ActivateGachaInventoryBtn();
        m_objBatteryTapBtn.controlIsEnabled = true;

        m_objPvPBatteryTapBtn.controlIsEnabled = true;
        m_objPvPBatteryTapBtn.gameObject.SetActive(true);

        m_objModuleTapBtn.controlIsEnabled = true;
        int iNoOfRewardToShare = Achievement.Instance.NoOfUncollectedReward();
        if (iNoOfRewardToShare > 0)
        {
            m_tranAchBadge.gameObject.SetActive(true);
	         }
        else
        {
            m_tranAchBadge.gameObject.SetActive(false);
        }

        m_objFreeBtn.controlIsEnabled = true;
    }

    /// <summary>
    /// Runs only with a valid session and internet. A ticket type is chosen only when the selected
    /// tier differs from the unlocked one: 1 gives uw2ticket, 2 gives wrb1ticket, 3 gives
    /// wrb2ticket, and anything else stays undefined.
    /// </summary>
    public void CheckTicketCount()
    {
        // Load ticket count from FB when player logs in to game
        if (MyFaceBook.Instance.IsSessionValid && Utility.CheckInternetConnection())
        {
            eTicketType eTicketTypeSelected = eTicketType.undefined;
            if (Tournament.Instance.SelectedTier != Tournament.Instance.UnLockedTier)
            {
                switch (Tournament.Instance.SelectedTier)
                {
                    case 1:
                        eTicketTypeSelected = eTicketType.uw2ticket;
                        break;
                    case 2:
                        eTicketTypeSelected = eTicketType.wrb1ticket;
                        break;
                    case 3:
                        eTicketTypeSelected = eTicketType.wrb2ticket;
                        break;
                }
            }

			// The count arrives asynchronously. If "DefaultEnergyReceived" is still 0 one is
			// added, so a reply of 2 is stored as 3.
			MyFaceBook.Instance.GetTicketCount(eTicketTypeSelected, new System.Action<int>( (int count) => {
                ticketCount = count;
                if (CustomPlayerPref.GetInt("DefaultEnergyReceived") == 0)
                {
                    ticketCount++;
                }
                UpdateTicketBadge(0);
                
            }));
        }
    }

	void CheckAchievementCount()
	{		
		// Runs only while the achievement button accepts input. When DisableUserData has turned it
		// off, the badge keeps the hidden state it set.
		if (m_objAchTapBtn.controlIsEnabled == true)
        {
			
			int iNoOfRewardToShare = Achievement.Instance.NoOfUncollectedReward();
	         // For example, 3 uncollected rewards shows the badge with "3". Zero hides it and
	         // clears the text.
	         if (iNoOfRewardToShare > 0)
	         {
	      		   m_tranAchBadge.gameObject.SetActive(true);
	                m_objBadgeValueTxt.Text = iNoOfRewardToShare.ToString();
	         }
	         else
	         {
		        m_tranAchBadge.gameObject.SetActive(false);
                m_objBadgeValueTxt.Text = string.Empty;
	         }
        }
	}


    #region UPDATE SCREEN FUNCTIONS +++++++++++++++++++++++++++++++++++++++++++++++
    //============================================================================
    public void ShowHudSteel(bool val)
    {
        // true shows the steel counter in place of the robot info, and false swaps them back.
        m_CurrentRobotObj.gameObject.SetActive(!val);
        m_txtSteelVal.gameObject.SetActive(val);
    }

    /// <summary>
    /// Evaluated only while the inventory button accepts input. The badge needs all three
    /// conditions: no tutorial, the global badge flag set (GachaInventoryBtnClicked clears it) and
    /// a total quantity above zero.
    /// </summary>
    void UpdateInventoryBadge()
    {
        if (m_objGachaInventoryBtn.controlIsEnabled == true)
        {
            int iCount = GetInventoryBadgeCount();
            if (!Globals.TutorialScreenInfo.TutorialModeActive && Globals.bIsInventoryButtonBadgeShow && iCount > 0)
            {
                m_tranInventoryBadge.gameObject.SetActive(true);
            }
            else
            {
                m_tranInventoryBadge.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sums each item's Qty, truncated to int, re-fetching the list on each pass. An empty list
    /// gives 0, and quantities 2 and 5 give 7.
    /// </summary>
    public static int GetInventoryBadgeCount()
    {
        int iCount = 0;
        for (int i = 0; i < GachaInventoryData.Instance.GetGachaInventoryDataList().Count; i++) {
            iCount = iCount + (int)GachaInventoryData.Instance.GetGachaInventoryDataList()[i].Qty;
	}
        return iCount;
    }

    public void UpdateTicketBadge(int ticketAccepted)
    {
        
    }

    /// <summary>
    /// Only deactivates the HUD object; no state is reset, so ShowScreen restores it as it was.
    /// </summary>
    public void HideScreen()
    {
        transform.gameObject.SetActive(false);
    }

	/// <summary>
	/// Same rank and name refresh as the first part of GetValues, plus the fully-upgraded
	/// achievement once the selected robot has at least 210 upgrades. For example, MaxNumber 12 and
	/// rank 15 tints the glow green, pulses it on the menu controller and stores 15.
	/// </summary>
	public void UpdateUserDataRank()
    {
        // Starts with the player's robot name and is overwritten by the selected robot's display
        // name when one exists.
        m_objCurrentRobotName.Text = SecureData.UserData.Instance.PlayerRobotName.ToUpper();
        if (SecureData.UserData.Instance.SelectedRobot != null)
        {
			Color objMainTextColor = new Color(0.02f, 0.78f, 0.98f, 1.0f);

            int iNewVal = SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank;

            if (m_objRankValue.MaxNumber != SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank)
            {
	            if(m_objRankValue.MaxNumber < SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank)
                {
		            m_RankGlow.GetComponent<UIButton>().SetColor(Color.green);
                } else
		{
		            m_RankGlow.GetComponent<UIButton>().SetColor(Color.red);
                }
	            m_RankGlow.GetComponent<MeshRenderer>().enabled = true;
	            // The fade sequence needs the menu controller's fade system. Under other
	            // controllers the glow is only coloured and shown, not faded.
	            if (m_objActiveController == eController.MENU_CONTROLLER) {
		            // The five calls alternate BeTransparent and BeOpaque on the glow, with the
		            // last argument rising through 0, 0, 1, 1.5 and 2.
		            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_RankGlow, 0.0f, 0.0f);
		            m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_RankGlow, 0.5f, 0.0f);
		            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_RankGlow, 0.5f, 1.0f);
		            m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_RankGlow, 0.3f, 1.5f);
		            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_RankGlow, 0.3f, 2.0f);
	            }
			}
			m_objRankValue.MaxNumber = SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank;

            m_objTier.Text = Globals.RANK_SYMBOL;
            m_objCurrentRobotName.Text = SecureData.UserData.Instance.SelectedRobot.RobotDisplayName.ToUpper();

            if (SecureData.UserData.Instance.SelectedRobot.GetUpgradeCount() >= 210)
            {
                Achievement.Instance.SubmitPlayerFullyUpgradeRobotAchiments(AchievementCallBACK);
            }
        }
        else
        {
            // With no selected robot, the tier and rank text are blanked. The name keeps
            // PlayerRobotName from the first line.
            m_objTier.Text = string.Empty;
            m_objRankText.Text = string.Empty;
        }
    }

    public void UpdateSteelData()
    {
        // Updates only the steel counter's MaxNumber; nothing else on the HUD is refreshed.
        m_txtSteelVal.MaxNumber = (int)SecureData.UserData.Instance.Balance.Steel;
    }

    /// <summary>
    /// Re-reads all values, re-shows the add-currency button, reapplies visibility and badges, then
    /// decides the offer button. It is only shown for the menu or tag controller with a running,
    /// pending limited-time offer; inside that branch the SetActive argument is always true.
    /// </summary>
    public void UpdateScreen()
    {
	    GetValues();
		
		ShowAddCashCoinButton();
		CheckForOverLay_img();
        UpdateInventoryBadge();

		if(m_objActiveController == eController.MENU_CONTROLLER || m_objActiveController == eController.TAG_CONTROLLER) {
			if(ContextualOffersHandler.Instance.m_bIsAnyOfferRunning && ContextualOffersHandler.Instance.m_objCurrCInfo != null 
				&& ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.LIMITED_TIME
				&& ContextualOffersHandler.Instance.m_objCurrCInfo.m_eStatus == eOfferStatus.PENDING)
			{
				m_objOfferBtn.gameObject.SetActive(ContextualOffersHandler.Instance.m_bIsAnyOfferRunning);
			}
			else
			{
				m_objOfferBtn.gameObject.SetActive(false);
			}
		}
		else
		{
			m_objOfferBtn.gameObject.SetActive(false);
		}
    }


    public void ShowPanel(string strPanelName)
    {
    }

    public void HidePanel()
    {
    }

    /// <summary>
    /// Part of the IScreen contract. The HUD reports "NONE" because it has no back target of its
    /// own.
    /// </summary>
    public string GetBackScreenName()
    {
        return "NONE";
    }

    /// <summary>
    /// Returns the static index kept by ShowScreen.
    /// </summary>
    public int GetIndex()
    {
        return m_iIndex;
    }

    /// <summary>
    /// Returns the static sub-index kept by ShowScreen.
    /// </summary>
    public int GetSubIndex()
    {
        return m_iSubIndex;
    }
	
	public void UpdateCurrencies() 
	{
        // Alias used by callers that only need the currencies refreshed. It still runs the full
        // GetValues pass, buff card and achievement checks included.
        GetValues();
	}
	
	// Set the user data
	void GetValues() {
        // Central refresh. It is called by InitScreen, UpdateScreen and UpdateCurrencies, and each
        // call also re-creates the buff card and schedules the achievement checks.
        m_objCurrentRobotName.Text = SecureData.UserData.Instance.PlayerRobotName.ToUpper();
        if (SecureData.UserData.Instance.SelectedRobot != null) {
			
			Color objMainTextColor = new Color(0.02f, 0.78f, 0.98f, 1.0f);
			
            int iNewVal = SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank;
            
            if (m_objRankValue.MaxNumber != SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank) {
	            if(m_objRankValue.MaxNumber < SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank){
		            m_RankGlow.GetComponent<UIButton>().SetColor(Color.green);
				}else
		{
		            m_RankGlow.GetComponent<UIButton>().SetColor(Color.red);
				}
	            m_RankGlow.GetComponent<MeshRenderer>().enabled = true;
	            if (m_objActiveController == eController.MENU_CONTROLLER) {
		            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_RankGlow, 0.0f, 0.0f);
		            m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_RankGlow, 0.5f, 0.0f);
		            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_RankGlow, 0.5f, 1.0f);
		            m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_RankGlow, 0.3f, 1.5f);
		            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_RankGlow, 0.3f, 2.0f);
	            }
			}
			m_objRankValue.MaxNumber = SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank;
			
            m_objTier.Text = Globals.RANK_SYMBOL;
            m_objCurrentRobotName.Text = SecureData.UserData.Instance.SelectedRobot.RobotDisplayName.ToUpper();
        }
        else {
            m_objTier.Text = string.Empty;
            m_objRankText.Text = string.Empty;
        }
        m_objLevelNumber.Text = Convert.ToString(SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel);
        // Float division, so 150 of 600 XP gives 0.25. A NextTargetedXP of 0 yields Infinity or
        // NaN rather than an exception.
        m_objLevelProgressBar.Value = (float)SecureData.UserData.Instance.CurrentUserLevel.CurrentXp / (float)SecureData.UserData.Instance.CurrentUserLevel.NextTargetedXP;
		if (m_objActiveController == eController.MENU_CONTROLLER) {
			// Glows on any change, up or down, unlike rank. For example, MaxNumber 500 with cash
			// 650 pulses the gold glow; the assignment below then stores 650, so the next refresh
			// stays quiet.
			if (m_objCashValue.MaxNumber != (int)SecureData.UserData.Instance.Balance.Cash) {
				if(m_GoldGlow != null && m_objMainControllerHandle != null && m_objMainControllerHandle.obj_FadeSystem != null) {
					m_GoldGlow.gameObject.SetActive(true);
					m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_GoldGlow, 0.0f, 0.0f);
					m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_GoldGlow, 0.5f, 0.0f);
					m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_GoldGlow, 0.5f, 1.0f);
					m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_GoldGlow, 0.3f, 1.5f);
					m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_GoldGlow, 0.3f, 2.0f);
				}
			}
	        if (m_objCoinsValue.MaxNumber != (int)SecureData.UserData.Instance.Balance.Coins) {
	            if(m_SilverGlow != null && m_objMainControllerHandle != null && m_objMainControllerHandle.obj_FadeSystem != null) {

	            	m_SilverGlow.gameObject.SetActive(true);
					m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_SilverGlow, 0.0f, 0.0f);
					m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_SilverGlow, 0.5f, 0.0f);
					m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_SilverGlow, 0.5f, 1.0f);
					m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_SilverGlow, 0.3f, 1.5f);
					m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_SilverGlow, 0.3f, 2.0f);
				}
	        }
		}
        if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
        {
            RGGameOfWhalesManager.SendUserEventData("USER_WALLET_GOLD_BALANCE", SecureData.UserData.Instance.Balance.Cash);
            RGGameOfWhalesManager.SendUserEventData("USER_WALLET_SILVER_BALANCE", SecureData.UserData.Instance.Balance.Coins);
            RGGameOfWhalesManager.SendUserEventData("USER_CURRENT_LEVEL", SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel);
            RGGameOfWhalesManager.SendUserEventData("USER_OWNED_ROBOT_COUNT", StatsData.Instance.TotalRobotBought);
        }
		// These assignments must stay after the comparisons above. Moving them earlier would make
		// the values always match and no glow would ever play.
		m_objCashValue.MaxNumber = (int)SecureData.UserData.Instance.Balance.Cash;
        m_objCoinsValue.MaxNumber = (int)SecureData.UserData.Instance.Balance.Coins;
        // Display steel
        m_txtSteelVal.MaxNumber = (int)SecureData.UserData.Instance.Balance.Steel;

        // Invoke finds the method by its string name after 0.3 s, so renaming UpdateAchievements
        // without changing this string means the checks no longer run.
        this.Invoke("UpdateAchievements", 0.3f);

        m_currentBuff = SecureData.UserData.Instance.CurrentTinkerBuff;
        // Removes only the first child. DestroyImmediate takes it out at once, so the card added
        // below becomes child 0 for the next refresh.
        if (m_transtinkerbuff.GetChildCount() > 0)
        {
            GameObject temp2 = m_transtinkerbuff.GetChild(0).gameObject;
            DestroyImmediate(temp2);
        }
        
        // INVALID or lower means no buff, so the slot stays empty after the old card is removed.
        if (m_currentBuff <= eBuff.INVALID)
        {
            
        }
        else
        {

            // Loads the card by number, so buff 3 loads "tinker/buff_card3", and parents it at the
            // slot origin.
            GameObject temp = (GameObject)Instantiate(AssetBundles.LoadResource("tinker/buff_card" + (int)m_currentBuff, null, typeof(GameObject)));
            temp.transform.parent = m_transtinkerbuff;
            temp.transform.localPosition = Vector3.zero;
            // The two-argument Vector3 constructor leaves z at 0, so the card is scaled to half
            // size in x and y and flat in z.
            temp.transform.localScale = new Vector3(0.5f, 0.5f);
            temp.GetComponent<UIButton>().SetValueChangedDelegate(ShowBuffInfo);

            // The glow is one-shot. The flag is cleared right after the GlowingButton is added, so
            // later refreshes build a card without it.
            if (SecureData.UserData.Instance.UserBuffToGlow)
            {
                temp.AddComponent<GlowingButton>();
                temp.GetComponent<GlowingButton>().EnableDeltaTime = false;
                temp.GetComponent<GlowingButton>().SetEnable(true, 1f);
                SecureData.UserData.Instance.UserBuffToGlow = false;
            }
        }
        
        CheckAchievementCount();		
        UpdateInventoryBadge();
    }

    /// <summary>
    /// Runs 0.3 s after GetValues. Each submission reports back through AchievementCallBACK.
    /// </summary>
    void UpdateAchievements()
    {
        Achievement.Instance.SubmitPlayerCoinsAchievements(AchievementCallBACK);
        Achievement.Instance.SubmitPlayerCashAchievements(AchievementCallBACK);
        Achievement.Instance.SubmitPlayerTierAchievements(AchievementCallBACK);
    }

	void AchievementCallBACK(){
			// Achievement.Instance.m_eCurrAchievment holds the pending achievement, and
			// NoOfAchievement marks that none is pending. The animation plays on the active
			// controller, and the marker is reset so a repeated callback does not replay it. Under
			// the NONE controller the pending value is left untouched.
			if (Debug.isDebugBuild) Debug.Log("!!!!!!!!!!!AchievementCallBACK" +Achievement.Instance.m_eCurrAchievment);
		
			if(Achievement.Instance.m_eCurrAchievment != eAchievement.NoOfAchievement)
			{
				if (m_objActiveController == eController.MENU_CONTROLLER)
				{
					m_objMainControllerHandle.RunAnimation(Achievement.Instance.m_eCurrAchievment);
					Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
				}
				else if(m_objActiveController == eController.INAPP_CONTROLLER)
				{
					m_objInAppController.RunAnimation(Achievement.Instance.m_eCurrAchievment);
					Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
				}
				else if(m_objActiveController == eController.PROFILE_CONTROLLER)
				{
					m_objProfileScreenController.RunAnimation(Achievement.Instance.m_eCurrAchievment);
					Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
				}
				else if(m_objActiveController == eController.TAG_CONTROLLER)
				{
					m_objTagUIController.RunAnimation(Achievement.Instance.m_eCurrAchievment);
					Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
				}
				else if(m_objActiveController == eController.LIVE_ENVENT_CONTROLLER)
				{
					m_objLiveEventsController.RunAnimation(Achievement.Instance.m_eCurrAchievment);
					Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
				}
                else if (m_objActiveController == eController.PVP_CONTROLLER)
                {
                    m_objPVPController.RunAnimation(Achievement.Instance.m_eCurrAchievment);
                    Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
                }
			}
	}

    public void UpdateScreenHeading()
    {
    }

    public void UpdateContextualOfferAnim()
    {
        // Only hides the offer button; no animation is started here.
        m_objOfferBtn.gameObject.SetActive(false);
    }
    
    public void HideCurrentRobotInfo()
    {
        // Hidden only until the next CheckForOverLay_img pass, which shows the robot info again
        // outside tag, live-event and PvP modes.
        m_CurrentRobotObj.gameObject.SetActive(false);
    }

    public void DisableUserDataElements(bool bBackButton, bool bScreenTitle, bool bBattery, bool bCurrentRobot, bool bRobotTierRank, bool bLevel, bool bBuffDisplay, bool bAddCashCoinsDisplay)
    {
        // Every flag is ignored; the whole HUD object is deactivated.
        gameObject.SetActive(false);
    }

    void EnableALLUserDateElements()
    {
        // Reactivates the whole HUD. Individual element states come from the later passes in
        // ShowScreen.
        gameObject.SetActive(true);
       
    }
	
	void ShowBuffInfo(IUIObject obj)
    {
		// Text key "buff_<n>" comes from m_currentBuff as of the last GetValues, not from a fresh
		// read of the user data.
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("buff_" + (int)m_currentBuff), null, new EZValueChangedDelegate(CallBackBuffOK));
    }

    void CallBackBuffOK(IUIObject obj)
    {
		// Plays the tap sound and closes the buff description popup.
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
    }

    void CallBackOK(IUIObject obj)
    {
		// Plays the tap sound and closes the warning popup opened by the gift flow.
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
    }
    #endregion
    #region BUTTON EVENT FUNCTIONS ++++++++++++++++++++++++++++++++++++++++++++++++
    //==========================================================================
    private void BackButtonPressed(IUIObject Obj)
    {
        // An open communication popup on the menu controller is closed first, then the back press
        // goes to the first non-null handle of main, profile, tag, live-event, PvP. The final
        // fallback calls the in-app handle without a null check, so at least one controller must
        // exist.
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        if (Globals.bIsCustomPopUpActive && m_objMainControllerHandle != null && m_objMainControllerHandle.currentPopUpType == ePopupType.COMMUNICATION_POPUP)
        {
            m_objMainControllerHandle.HideCustomPopUp(ePopupType.COMMUNICATION_POPUP);
        }
        if (m_objMainControllerHandle != null)
        {
            m_objMainControllerHandle.BackButtonPress();
        }
        else if (m_objProfileScreenController != null)
        {
            m_objProfileScreenController.BackButtonPress();
        }
        else if (m_objTagUIController != null)
        {
            m_objTagUIController.BackButtonPress();
        }
        else if (m_objLiveEventsController != null)
        {
            m_objLiveEventsController.BackButtonPress();
        }
        else if (m_objPVPController != null)
        {
            m_objPVPController.BackButtonPress();
        }
        else
        {
            m_objInAppController.BackButtonPress();
        }
    }
	
	private void OnTapAchievementIcon(IUIObject obj)
	{
		// Unlike the back button, this opens the profile on every controller handle that exists,
		// not just the first. The screen-name flags are checked after ShowProfileScreen has been
		// called.
		if (m_objMainControllerHandle != null) {		
            m_objMainControllerHandle.ShowProfileScreen();
            if (m_objMainControllerHandle.CurrentScreenName == "gacha_inventory_screen") // Inbox Mailbox
            {
                GachaInventoryScreen.isFromInappOrProfile = true;
            }
            else if (m_objMainControllerHandle.CurrentScreenName == "inboxscreen") // Inbox Mailbox
            {
                InBoxScreen.isFromInappOrProfile = true;
            }
        }

        if (m_objTagUIController != null) {
            m_objTagUIController.ShowProfileScreen();
        }

        if (m_objLiveEventsController != null) {
            m_objLiveEventsController.ShowProfileScreen();
        }
        if (m_objPVPController != null)
        {
            m_objPVPController.ShowProfileScreen();
            // Inbox Mailbox
            if (m_objPVPController.sCurrentScreen == "inboxscreen")
            {
                InBoxScreen.isFromInappOrProfile = true;
            }
        }

        if (m_objInAppController != null) {
            m_objInAppController.ShowProfileScreen();
        }

        if (Globals.gRGAEnable && m_objMainControllerHandle != null)
        {
            if (Globals.gRGAScreenEvent.ContainsKey(m_objMainControllerHandle.CurrentScreenName))
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Achievement", Globals.gRGAScreenEvent[m_objMainControllerHandle.CurrentScreenName], string.Empty, string.Empty, string.Empty);
            }
            else
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Achievement", m_objMainControllerHandle.CurrentScreenName, string.Empty, string.Empty, string.Empty);
            }
        }
	}
	
	public void AddCashCoinButtonPressed(IUIObject Obj)
	{		
		// Marks tutorial bubble 7b as done when the tap comes during notification TN_7.
		if(Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_7)
        {
            Globals.TutorialScreenInfo.iBubble7b = 1;
        }
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // Set before any OpenStore call, so the store can read it when it opens on the cash
        // selector.
        Globals.gInAppScreen = eInAppScreen.cash_selector;
		if (m_objMainControllerHandle != null)
        {
            m_objMainControllerHandle.OpenStore();
            if (m_objMainControllerHandle.CurrentScreenName == "gacha_inventory_screen") // Inbox Mailbox
            {
                GachaInventoryScreen.isFromInappOrProfile = true;
            }
            else if (m_objMainControllerHandle.CurrentScreenName == "inboxscreen") // Inbox Mailbox
            {
                InBoxScreen.isFromInappOrProfile = true;
            }
        }
		
        // Every non-null handle among profile, tag, live-event and PvP also gets OpenStore. The
        // in-app handle is never called here.
        if (m_objProfileScreenController != null)
        {
            m_objProfileScreenController.OpenStore();
        }
        if (m_objTagUIController != null)
        {
            m_objTagUIController.OpenStore();
        }
        
		if (m_objLiveEventsController != null) {
            m_objLiveEventsController.OpenStore();
        }
        if (m_objPVPController != null) {
            m_objPVPController.OpenStore();
        }

		if (Globals.gRGAEnable && m_objMainControllerHandle != null)
        {
            if (Globals.gRGAScreenEvent.ContainsKey(m_objMainControllerHandle.CurrentScreenName))
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", Globals.gRGAScreenEvent[m_objMainControllerHandle.CurrentScreenName], string.Empty, string.Empty, string.Empty);
            }
            else
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", m_objMainControllerHandle.CurrentScreenName, string.Empty, string.Empty, string.Empty);
            }
        }
	}

    public void HideBackButton()
    {
        if(Debug.isDebugBuild) Debug.Log("HideBackButton....");
        // Only disables input. The button stays visible.
        m_objBackButton.controlIsEnabled = false;
    }

    public void ShowBackButton()
    {
        // Re-enables input on the back button; it does not change its visibility or position.
        m_objBackButton.controlIsEnabled = true;
    }

    public void HideAddCashCoinButton()
    {
        // Hides the add-currency button, but ShowAddCashCoinButton runs inside every UpdateScreen
        // and shows it again.
        m_bDisplayAddCashCoin = false;
        m_objAddCashCoinButton.gameObject.SetActive(m_bDisplayAddCashCoin);
    }

    public void DisableAddCashCoinButton()
    {
        // Keeps the button visible with input off. ShowAddCashCoinButton re-enables input only
        // when a menu controller exists.
        m_bDisplayAddCashCoin = true;
        m_objAddCashCoinButton.gameObject.SetActive(m_bDisplayAddCashCoin);
        m_objAddCashCoinButton.controlIsEnabled = false;
    }

    public void SetStoreButton(bool val)
    {
        // Sets input on the add-currency button directly; visibility is left as it is.
        m_objAddCashCoinButton.controlIsEnabled = val;
    }

    public void DisableBatteryTapButton()
    {
        // Only input is changed; the battery tap stays visible.
        m_objBatteryTapBtn.controlIsEnabled = false;
    }

    public void EnableBatteryTapButton()
    {
        // Restores input only; a tap object hidden by EnablePvPBatteryTapButton stays hidden.
        m_objBatteryTapBtn.controlIsEnabled = true;
    }

    public void DisablePvPBatteryTapButton()
    {
        // Hides the PvP section and its button and disables input. The regular battery tap
        // object's active state is left as it is.
        m_transPvPBatterySection.gameObject.SetActive(false);
        m_objPvPBatteryTapBtn.gameObject.SetActive(false);
        m_objPvPBatteryTapBtn.controlIsEnabled = false;
    }

    public void EnablePvPBatteryTapButton()
    {
        // Deactivates the regular battery tap object while showing the PvP one, so only one
        // battery button is visible.
        m_transPvPBatterySection.gameObject.SetActive(true);
        m_objBatteryTapBtn.gameObject.SetActive(false);
        m_objPvPBatteryTapBtn.gameObject.SetActive(true);
        m_objPvPBatteryTapBtn.controlIsEnabled = true;
    }

    public void DisableModuleTapButton()
    {
        // Input only; the module button stays visible and its glow tween is unaffected.
        m_objModuleTapBtn.controlIsEnabled = false;
    }

    public void EnableModuleTapButton()
    {
        // Restores input on the module button.
        m_objModuleTapBtn.controlIsEnabled = true;
    }

    public void DisableFreeButton()
    {
        // Input only; the free button stays visible.
        m_objFreeBtn.controlIsEnabled = false;
    }

    public void EnableFreeButton()
    {
        // Restores input on the free button.
        m_objFreeBtn.controlIsEnabled = true;
    }

    public void ShowAddCashCoinButton()
    {
        // Input is restored only under a menu controller; on other screens the button becomes
        // visible but keeps its current input state.
        if (m_objMainControllerHandle != null)
        {
            m_objAddCashCoinButton.controlIsEnabled = true;
        }
        m_bDisplayAddCashCoin = true;
        m_objAddCashCoinButton.gameObject.SetActive(m_bDisplayAddCashCoin);
    }

    public void ShowLevelIncreased()
    {
        // Routes the level-up popup by m_objActiveController. Under the profile or NONE controller
        // nothing is shown.
        if (m_objActiveController == eController.MENU_CONTROLLER)
        {
            m_objMainControllerHandle.ShowLevelUpPopup();
        }
        else if (m_objActiveController == eController.TAG_CONTROLLER)
        {
            m_objTagUIController.ShowLevelUpPopup();
        }
        else if (m_objActiveController == eController.LIVE_ENVENT_CONTROLLER)
        {
            m_objLiveEventsController.ShowLevelUpPopup();
        }
        else if (m_objActiveController == eController.PVP_CONTROLLER)
        {
            m_objPVPController.ShowLevelUpPopup();
        }
        else if (m_objActiveController == eController.INAPP_CONTROLLER)
        {
            m_objInAppController.ShowLevelUpPopup();
        }
    }

    void BatteryLevelDecreased()
    {
        // Called through the battery widgets' decrease delegates wired in GetAllHandler.
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Battery_Discharge);
    }

    void BatteryLevelIncreased()
    {
        // Called through the battery widgets' increase delegates wired in GetAllHandler.
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Battery_Charge);
    }
    #endregion
    #region FACEBOOK FUNCTIONS ++++++++++++++++++++++++++++++++++++++++++++++++++++

    public void ActivateGiftButton()
    {
    }

    public void DeactivateGiftButton()
    {
    }
    #endregion

    #region ACHIEVEMENT FUNCTIONS +++++++++++++++++++++++++++++++++++++++++++++++++

    public void ActiveAchievementButton()
    {
        // Enables both the tap area and its icon. The badge shows when any reward is uncollected,
        // but its count text is left to CheckAchievementCount.
        m_objAchTapBtn.controlIsEnabled = true;
        m_objAchIconBtn.controlIsEnabled = true;
		
		int iNoOfRewardToShare = Achievement.Instance.NoOfUncollectedReward();
        if (iNoOfRewardToShare > 0)
        {
			m_tranAchBadge.gameObject.SetActive(true);
	         }
        else
        {
            m_tranAchBadge.gameObject.SetActive(false);
        }
    }

    public void DeactivateAchievementButton()
    {
        // Disables both parts and hides the badge regardless of the reward count.
        m_objAchTapBtn.controlIsEnabled = false;
        m_objAchIconBtn.controlIsEnabled = false;
	      	     
        m_tranAchBadge.gameObject.SetActive(false);
    }
    #endregion
    #region BATTERY METHODS ++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public void UpdateBatteryImage()
    {
        // Forwards to the regular battery widget whatever controller is active.
        m_userBattery.UpdateBatteryImage();
    }
    
    public void PlaybatteryGlowAnim(int color)
    {
        // Forwards the glow request to the regular battery widget; the int is passed through
        // unchanged.
        m_userBattery.PlaybatteryGlowAnim(color);
    }

    public void PvPUpdateBatteryImage()
    {
        // Refreshes the PvP battery image whatever controller is active.
        m_PvPuserBattery.UpdateBatteryImage();
    }

    public void PvPPlaybatteryGlowAnim(int color)
    {
        // The PvP glow plays only when the PvP controller is active; image updates above are not
        // gated.
        if (m_objActiveController == eController.PVP_CONTROLLER)
        {
            m_PvPuserBattery.PlaybatteryGlowAnim(color);
        }
    }

    #endregion
    #region TRANSLATE THINGS ++++++++++++++++++++++++++++++++++++++++++++++++++++++
    //==========================================================================
    public void InvokeUserDataBGOUTTransition()
    {
        // Slides out the panel, the currency background, the add button, and the achievement and
        // gift buttons together. The back button has its own pair of methods.
        m_objUserDataBGTranslate.InvokeFwdTransition();
        m_objCashCoinBGTranslate.InvokeFwdTransition();
        m_objCashCoinAddBtnTranslate.InvokeFwdTransition();
        m_objAchBtnTranslate.InvokeFwdTransition();
        m_objGiftBtnTranslate.InvokeFwdTransition();
    }

    public void InvokeUserDataBGINTransition()
    {
        // Reverse of the OUT transition, using the same five items.
        m_objUserDataBGTranslate.InvokeBkTransition();
        m_objCashCoinBGTranslate.InvokeBkTransition();
        m_objCashCoinAddBtnTranslate.InvokeBkTransition();
        m_objAchBtnTranslate.InvokeBkTransition();
        m_objGiftBtnTranslate.InvokeBkTransition();
    }

    public void InvokeBackBtnOUTTransition()
    {
        // Slides the back button forward on its own.
        m_objBackBtnTranslate.InvokeFwdTransition();
    }

    public void InvokeBackBtnINTransition()
    {
        // Slides the back button back on its own.
        m_objBackBtnTranslate.InvokeBkTransition();
    }

    public void ResetAllUserDataElementsToPrefabPositions()
    {
        // Covers the back button as well as the five panel items, so a full reset does not need a
        // separate call.
        m_objUserDataBGTranslate.ResetToPrefabPosition();
        m_objCashCoinBGTranslate.ResetToPrefabPosition();
        m_objCashCoinAddBtnTranslate.ResetToPrefabPosition();
        m_objAchBtnTranslate.ResetToPrefabPosition();
        m_objGiftBtnTranslate.ResetToPrefabPosition();
        m_objBackBtnTranslate.ResetToPrefabPosition();
    }
    #endregion

    private void CommunicationBtnClicked(IUIObject obj)
    {
        // A pending inbox tutorial is cleared first, and the button returns to its captured
        // position. HideInboxTutorial is called on the main handle without a null check.
        if (NewOwnedRobotScreen.bInboxFTUEShown)
        {
            NewOwnedRobotScreen.bInboxFTUEShown = false;
            m_objMainControllerHandle.HideInboxTutorial();

            // Reset com button position if its min Button.
            ResetCommunicationBtnPos();
        }

        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Communication", "Main_Menu", string.Empty, string.Empty, string.Empty);	
        } 

        // On the menu controller a second tap while the communication popup is open closes it
        // through OnTapScreen(null). Under PvP it opens the inbox screen, and under other
        // controllers only the analytics event is sent.
        if (m_objActiveController == eController.MENU_CONTROLLER)
        {
            if (Globals.bIsCustomPopUpActive && m_objMainControllerHandle.currentPopUpType == ePopupType.COMMUNICATION_POPUP)
            {
                m_objMainControllerHandle.obj_CommunicationPopup.OnTapScreen(null);
            }
            else
            {
                m_objMainControllerHandle.ShowCustomPopUp(ePopupType.COMMUNICATION_POPUP);
            }
        }
        else if (m_objActiveController == eController.PVP_CONTROLLER)
        {
            m_objPVPController.ShowScreen("inboxscreen");
        }
    }

    public void DisableInboxBtn()
    {
        // Disables both the button and its icon and hides the badge, whatever the inbox count.
        m_objCommunicationBtn.controlIsEnabled = false;
        m_objCommunicationBtn_icon.controlIsEnabled = false;
        m_tranCommunicationBadge.gameObject.SetActive(false);
    }

    public void ActivateInboxBtn()
    {
        // Stays off on the inventory or inbox screen of the main controller, and on the PvP inbox
        // screen, which is checked only when no main handle exists. It also stays off under the
        // profile controller.
        if (m_objMainControllerHandle != null)
        {
            if (m_objMainControllerHandle.CurrentScreenName == "gacha_inventory_screen" || m_objMainControllerHandle.CurrentScreenName == "inboxscreen") // Inbox Mailbox
            {
                return;
            }
        }
        else if (m_objPVPController != null)
        {
            if (m_objPVPController.sCurrentScreen == "inboxscreen") // Inbox Mailbox
            {
                return;
            }
        }

        if (m_objActiveController == eController.PROFILE_CONTROLLER)
        {
            return;
        }
        m_objCommunicationBtn.controlIsEnabled = true;
        m_objCommunicationBtn_icon.controlIsEnabled = true;
        UpdateCommunicationBadge();
    }

    public void UpdateCommunicationBadge()
    {
        // Badge logic exists only for the menu controller. While the communication popup is open
        // or the inbox screen is showing, the badge is left as it was.
        if (m_objActiveController == eController.MENU_CONTROLLER)
        {
            if (!(Globals.bIsCustomPopUpActive && m_objMainControllerHandle.currentPopUpType == ePopupType.COMMUNICATION_POPUP))
            {
                if (m_objMainControllerHandle.CurrentScreenName != "inboxscreen")
                {
                    // Shows "!" rather than a number. For example, inbox 0 plus 2 new
                    // notifications gives 2, so the badge appears.
                    int iBadgeCount = InBoxScreen.inboxCount + m_objMainControllerHandle.NewNFCount();
                    if (iBadgeCount > 0)
                    {
                        m_tranCommunicationBadge.gameObject.SetActive(true);
                        m_objCommunicationBadgeValueTxt.Text = "!";
                    }
                    else
                    {
                        m_objCommunicationBadgeValueTxt.Text = string.Empty;
                        m_tranCommunicationBadge.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    Vector3 m_vecOrgPosInboxBtn;
    public void UpdateInboxPosForTut()
    {
        // Keeps the original x and y and moves the button to z -3.5 for the tutorial.
        m_objCommunicationBtn.transform.localPosition = new Vector3(m_vecOrgPosInboxBtn.x, m_vecOrgPosInboxBtn.y, -3.5f);
    }

    public void ResetCommunicationBtnPos()
    {
        // Restores the position captured in GetAllHandler, undoing UpdateInboxPosForTut.
        m_objCommunicationBtn.transform.localPosition = m_vecOrgPosInboxBtn;
    }

    private void GachaInventoryBtnClicked(IUIObject obj)
    {
        // Clears the badge flag and disables the button before navigating.
        // ActivateGachaInventoryBtn refuses to re-enable it while the inventory screen is current.
        // Under the in-app or profile controller the button is disabled but no screen opens.
        Globals.bIsInventoryButtonBadgeShow = false;
        DisableGachaInventoryBtn();
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);        
        if (m_objActiveController == eController.MENU_CONTROLLER)
        {
            m_objMainControllerHandle.ShowScreen("gacha_inventory_screen", true);
            
        }
        else if (m_objActiveController == eController.LIVE_ENVENT_CONTROLLER)
        {
            m_objLiveEventsController.ShowScreen("gacha_inventory_screen");
        }
        else if (m_objActiveController == eController.PVP_CONTROLLER)
        {
            m_objPVPController.ShowScreen("gacha_inventory_screen");
        }
        else if (m_objActiveController == eController.TAG_CONTROLLER)
        {
            m_objTagUIController.ShowScreen("gacha_inventory_screen");
        }

        if (Globals.gRGAEnable && m_objMainControllerHandle != null)
        {
            // The source screen for analytics is the main controller's previous screen, converted
            // with ToString.
            string strPrevScreenName = m_objMainControllerHandle.PreviousScreenName.ToString();
            if (Globals.gRGAScreenEvent.ContainsKey(strPrevScreenName))
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Inventory", Globals.gRGAScreenEvent[strPrevScreenName], string.Empty, string.Empty, string.Empty);
            }
            else
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Inventory", strPrevScreenName, string.Empty, string.Empty, string.Empty);
            }
        }
    }

    public void DisableGachaInventoryBtn()
    {
        // Disables both parts and hides the badge.
        m_objGachaInventoryBtn.controlIsEnabled = false;
        m_objGachaInventoryBtn_icon.controlIsEnabled = false;
        m_tranInventoryBadge.gameObject.SetActive(false);
    }

    public void ActivateGachaInventoryBtn()
    {
        // Skips re-enabling on the inventory or inbox screen, as ActivateInboxBtn does, then
        // recomputes the badge through UpdateInventoryBadge.
        if (m_objMainControllerHandle != null)
        {
            if (m_objMainControllerHandle.CurrentScreenName == "gacha_inventory_screen" || m_objMainControllerHandle.CurrentScreenName == "inboxscreen")
            {
                return;
            }
        }
        else if (m_objPVPController != null)
        {
            if (m_objPVPController.sCurrentScreen == "inboxscreen")
            {
                return;
            }
        }

        m_objGachaInventoryBtn.controlIsEnabled = true;
        m_objGachaInventoryBtn_icon.controlIsEnabled = true;
        UpdateInventoryBadge();
    }

    public void ShowInventoryMessage(string str)
    {
        // Shows the text through the fading bubble found under the left anchor.
        m_FadingBubbleMsg.ShowMsg(str);
    }

    public void RestoreAfterSync()
    {
        // Same reload sequence as ReloadAfterRestore, but without sound, counter updates,
        // UpdateScreen or navigation. Callers must refresh the HUD themselves.
        ClosePopUpMessage();
        Leaderboard.Instance.Init();
        Achievement.Instance.Init();
        Statistics.Instance.Init();
        SecureData.UserData.Instance.Init();
        UserLevel.Instance.Init();
        Tournament.Instance.Init();
        StatsData.Instance.Init();
        GachaInventoryData.Instance.InitGachaList();
        CustomRealTimer.LoadTimeFromPref();
        
        if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
        {
            RGGameOfWhalesManager.SendUserEventData("USER_WALLET_GOLD_BALANCE", SecureData.UserData.Instance.Balance.Cash);
            RGGameOfWhalesManager.SendUserEventData("USER_WALLET_SILVER_BALANCE", SecureData.UserData.Instance.Balance.Coins);
            RGGameOfWhalesManager.SendUserEventData("USER_CURRENT_LEVEL", SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel);
            RGGameOfWhalesManager.SendUserEventData("USER_OWNED_ROBOT_COUNT", StatsData.Instance.TotalRobotBought);
        }
    }

    public void PlayModuleAnimation()
    {
        // Resetting first makes every call restart the module glow from the beginning instead of
        // continuing a running tween.
        objModuleTween.ResetToBeginning();
        objModuleTween.PlayForward();
    }
    /// <summary>
    /// Assigned in GetAllHandler from the module button's "modules_glow" child.
    /// </summary>
    TweenAlpha objModuleTween;

    #region UserLevel Animation
    private void CallbackLevelBtnClicked(IUIObject obj)
    {
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // Toggles the tooltip. The text is filled only when it opens, for example "150 / 600".
        m_objLevel_tooltip.SetActive(!m_objLevel_tooltip.activeSelf);
        if (m_objLevel_tooltip.activeSelf)
        {
            m_objLevel_tooltip.transform.Find("bubble_msg").GetComponent<SpriteText>().Text = (SecureData.UserData.Instance.CurrentUserLevel.CurrentXp) + " / " + (SecureData.UserData.Instance.CurrentUserLevel.NextTargetedXP);
        }
    }
    
    public void RepeatAnimation()
    {
        // Restarts the robot flip from the beginning and closes the level tooltip if it is open.
        currentrobotTween.ResetToBeginning();
        currentrobotTween.PlayForward();

        if (m_objLevel_tooltip.activeSelf)
		{
		    m_objLevel_tooltip.SetActive(false);
		}
    }
    #endregion

	private void CallbackFreeBtnClicked(IUIObject obj)
	{
		// Routes the free-coin popup by m_objActiveController. Under the in-app, profile or NONE
		// controller the tap only plays the sound.
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		
		if (m_objActiveController == eController.MENU_CONTROLLER) {
            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.FREE_COIN);
        } else if (m_objActiveController == eController.TAG_CONTROLLER) {
			m_objTagUIController.ShowCustomPopUp(ePopupType.FREE_COIN);
        } else if (m_objActiveController == eController.LIVE_ENVENT_CONTROLLER) {
            m_objLiveEventsController.ShowCustomPopUp(ePopupType.FREE_COIN);
        } else if (m_objActiveController == eController.PVP_CONTROLLER) {
            m_objPVPController.ShowCustomPopUp(ePopupType.FREE_COIN);
        }
		
	}
}
