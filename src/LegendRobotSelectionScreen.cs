/*
 * Drives a legend robot picker: it lists the robots of one selected stage in a scroll list,
 * previews the chosen robot as a 3D model, shows its ranks, and shows either an owned label or
 * buy/upgrade prices in gold, silver or shards. ShowScreen labels the stage buttons and calls
 * UpdateScreen, which decides which robot to preview, builds the list and fills the detail panel
 * through UpdateRobotDetailsOnScreen. Robot taps, stage taps and purchases all re-enter that
 * detail method. The selected robot name and stage are static, so they survive hiding and
 * reshowing, and every buy handler acts on them. The preview model lives in
 * MainController.m_objCustomRobot and is destroyed and rebuilt whenever the previewed robot
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class LegendRobotSelectionScreen : PopupMessageScreen, IScreen
{
	#region PRIVATE VARIABLES	
	/// <summary>
	/// Static, so all instances share it; ShowScreen overwrites it only with a non-zero argument,
	/// so a zero keeps the previous value.
	/// </summary>
	private static int m_iIndex;
	private static int m_iSubIndex;
	UIScrollList m_objLegendRobotsScroll = null;	
	MainController m_objMainControllerHandle = null;

    SpriteText m_txtRobotName = null;
    SpriteText m_txtRobotRank = null;
    /// <summary>
    /// Shows the rank after an upgrade; it is visible only when an owned robot is viewed at a stage
    /// above its current one.
    /// </summary>
    UIButton projectedRank = null;
    Transform m_transRobotInfoBg = null;
    SpriteText m_txtSelRobotName = null;
    SpriteText m_txtSelRobotStage = null;
    SpriteText m_txtSelRobotRank = null;
    SpriteText m_txtSelRobotMaxRank = null;
    UIStateToggleBtn m_leagueBg = null;
    SpriteText m_txt_stageText = null;
    Transform m_robot_img = null;
    SpriteText m_txtOwned = null;
    UIButton m_btnSilverBuy = null;
    UIButton m_btnGoldBuy = null;
    UIButton m_btnShardsBuy = null;
    SpriteText upgrade_equip_text = null;
    
    UIButton m_btnAnnouncement = null;
    UIStateToggleBtn m_btnInfo = null;

    Transform m_transAbilitySection = null;
    UIButton m_btnAbilitySel = null;
    SpriteText m_txtLSUnlock = null;
    SpriteText m_txtSWUnlock = null;
    SpriteText m_txtEncoreUnlock = null;

    UIRadioBtn m_btnLSState = null;
    UIRadioBtn m_btnSWState = null;
    UIRadioBtn m_btnEncoreState = null;

    Transform m_transPricingSection = null;
    Transform m_transeLeagueTypeSection = null;
    /// <summary>
    /// Five stage radio buttons whose array index equals the eLeague value they select; every loop
    /// over them assumes exactly five.
    /// </summary>
    UIRadioBtn[] m_arrLeagueBtn = new UIRadioBtn[5];

    /// <summary>
    /// Appended to a robot name to form that robot's persisted explore-count key, e.g. robot "abc"
    /// uses key "abcExploredCount".
    /// </summary>
    public static string robotExploredSuffix = "ExploredCount";

    /// <summary>
    /// Static and initially the zero value of eLeague, so the first display uses the first stage
    /// until a stage button changes it; the list, the detail panel and all purchase handlers read
    /// it.
    /// </summary>
    static eLeague m_eSelectedLeague;
	#endregion

	#region PROPERTIES
    /// <summary>
    /// Name of the robot being previewed; empty until UpdateScreen or a list tap sets it, and the
    /// buy handlers charge for and equip whatever robot it names.
    /// </summary>
    static string m_sSelectedRobotName;
    /// <summary>
    /// Persisted name of the last legend robot bought here; UpdateScreen falls back to it when a
    /// custom robot is equipped and no preview model exists yet.
    /// </summary>
    public static string LastEquippedLegendRobot
    {
        get
        {
            return CustomPlayerPref.GetString("Last_Equipped_Legend_Robot");
        }
        set
        {
            CustomPlayerPref.SetString("Last_Equipped_Legend_Robot", value, true);
        }
    }
    /// <summary>
    /// Stored as an int, so any stored value other than 1 reads as false; UpdateScreen sets it once
    /// it has shown its one-time popup.
    /// </summary>
    bool bIsLiveEventsFTUEOver
    {
        get
        {
            return (CustomPlayerPref.GetInt("bIsLiveEventsFTUEOver") == 1);
        }
        set
        {
            CustomPlayerPref.SetInt("bIsLiveEventsFTUEOver", value ? 1 : 0, true);
        }
    }

	#endregion

	
	#region MONODEVELOP CALLBACK METHODS
	/// <summary>
	/// Order matters: base setup first, then caching UI references, then wiring delegates, because
	/// InitScreen dereferences the buttons that GetAllHandler finds.
	/// </summary>
	void Start()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
	}
	#endregion
	
	#region PUBLIC FUNCTIONS

	/*
	 * This function will get the all handle
	 */ 
	public void GetAllHandler()
	{
		// Caches every UI component the other methods write to, none of which null-check them, so
		// this must run before InitScreen, ShowScreen or any callback. The controller lookup
		// happens only once; the rest repeat on every call.
		if(m_objMainControllerHandle == null)
		{
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
		}

		m_objLegendRobotsScroll = m_CB.Find("legend_robots_scroll").GetComponent<UIScrollList>();

        m_txtRobotName = Utility.FindTransform(m_LT, "robot_name").GetComponent<SpriteText>();
        m_txtRobotRank = Utility.FindTransform(m_LT, "robot_rank").GetComponent<SpriteText>();
        projectedRank = Utility.FindTransform(m_LT, "incremented_arrow").GetComponent<UIButton>();

        m_transRobotInfoBg = Utility.FindTransform(m_RM, "robot_info_bg");
        m_txtSelRobotName = Utility.FindTransform(m_transRobotInfoBg, "robot_name").GetComponent<SpriteText>();
        m_txtSelRobotStage = Utility.FindTransform(m_transRobotInfoBg, "robot_stage").GetComponent<SpriteText>();
        m_txtSelRobotRank = Utility.FindTransform(m_transRobotInfoBg, "robot_rank").GetComponent<SpriteText>();
        m_txtSelRobotMaxRank = Utility.FindTransform(m_transRobotInfoBg, "robot_max_rank").GetComponent<SpriteText>();
        m_leagueBg = Utility.FindTransform(m_transRobotInfoBg, "leagueBg").GetComponent<UIStateToggleBtn>();
        m_robot_img = Utility.FindTransform(m_transRobotInfoBg, "robot_img");
        m_txt_stageText = Utility.FindTransform(m_transRobotInfoBg, "stageText").GetComponent<SpriteText>();
        m_txtOwned = Utility.FindTransform(m_transRobotInfoBg, "owned_robot_text").GetComponent<SpriteText>();

        m_transAbilitySection = Utility.FindTransform(m_LT, "ability_section");
        m_btnAbilitySel = Utility.FindTransform(m_transAbilitySection, "ability_selection").GetComponent<UIButton>();
        m_txtLSUnlock = m_transAbilitySection.Find("last_stand_btn/ls_unlock_text").GetComponent<SpriteText>();
        m_txtSWUnlock = m_transAbilitySection.Find("second_wind_btn/sw_unlock_text").GetComponent<SpriteText>();
        m_txtEncoreUnlock = m_transAbilitySection.Find("encore_btn/encore_unlock_text").GetComponent<SpriteText>();
        m_btnLSState = m_transAbilitySection.Find("last_stand_btn/achieved_state").GetComponent<UIRadioBtn>();
        m_btnSWState = m_transAbilitySection.Find("second_wind_btn/achieved_state").GetComponent<UIRadioBtn>();
        m_btnEncoreState = m_transAbilitySection.Find("encore_btn/achieved_state").GetComponent<UIRadioBtn>();

        m_transPricingSection = Utility.FindTransform(m_transRobotInfoBg, "pricing_section");
        m_btnSilverBuy = Utility.FindTransform(m_transPricingSection, "silver_button").GetComponent<UIButton>();
        m_btnGoldBuy = Utility.FindTransform(m_transPricingSection, "gold_button").GetComponent<UIButton>();
        m_btnShardsBuy = Utility.FindTransform(m_transPricingSection, "shards_button").GetComponent<UIButton>();
        upgrade_equip_text = Utility.FindTransform(m_transPricingSection, "upgrade_equip_text").GetComponent<SpriteText>();

        m_btnInfo = Utility.FindTransform(m_RB, "Info_button").GetComponent<UIStateToggleBtn>();
        // This panel-wide button shares CallbackInfoBtnClicked with the info toggle; the handler
        // tells it apart by its object name and treats it as a close.
        UIButton infoSecBtn = Utility.FindTransform(m_CB, "info_section").GetComponent<UIButton>();
        infoSecBtn.SetValueChangedDelegate(CallbackInfoBtnClicked);
        m_btnAnnouncement = Utility.FindTransform(m_RT, "announcement_tag").GetComponent<UIButton>();
        m_btnAnnouncement.SetValueChangedDelegate(CallbackAnnouncementTagClicked);

        
        // Buttons are named "stage_btn_0" to "stage_btn_4"; CallbackLeagueTypeSelected parses the
        // trailing number back into the stage, so the names must keep that suffix.
        m_transeLeagueTypeSection = m_CB.Find("stage_section");
        for (int i=0;i<5;i++)
        {
            m_arrLeagueBtn[i] = m_transeLeagueTypeSection.Find("stage_btn_" + i).GetComponent<UIRadioBtn>();
        }
	}

	/*
	 * This function will initiall screen
	 */
	public void InitScreen()
	{
        // Wires the purchase, info, ability and stage buttons to their handlers; the fields are
        // null until GetAllHandler has run.
        m_btnSilverBuy.SetValueChangedDelegate(CallbackSilverBtnClicked);
        m_btnGoldBuy.SetValueChangedDelegate(CallbackGoldBtnClicked);
        m_btnShardsBuy.SetValueChangedDelegate(CallbackShardsBtnClicked);
        m_btnInfo.SetValueChangedDelegate(CallbackInfoBtnClicked);
        m_btnAbilitySel.SetValueChangedDelegate(CallbackAbilitySelected);
        
        for (int i = 0; i < 5; i++)
        {
            m_arrLeagueBtn[i].SetValueChangedDelegate(CallbackLeagueTypeSelected);
        }
	}

    /// <summary>
    /// Each frame, freezes the camera orbit and swipe while any popup is up or the info panel is
    /// open (toggle state 0), and resumes them otherwise. The enabled checks make the stop or start
    /// happen once per transition, not every frame.
    /// </summary>
    void Update()
    {
        if (PopupMessageScreen.m_bIsPopUpActive || (m_btnInfo != null && m_btnInfo.GetToggleState() == 0))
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
    }
	/*
	 * This Function will use to show screen
	 */
	public void ShowScreen(int index, int subIndex)
	{
		// Zero means no change, so a caller can reshow the screen without erasing the stored index
		// or sub-index.
		if (index != 0)
		{
			m_iIndex = index;
		}
		if (subIndex != 0)
		{
			m_iSubIndex = subIndex;
		}

		transform.gameObject.SetActive (true);

        // Labels are 1-based: button 0 reads the stage text followed by " 1", button 4 by " 5".
        string stageTxt = GetValueText("stage_text");
        for (int i = 0; i < 5; i++)
        {
            m_arrLeagueBtn[i].transform.Find("stage_" + i + "_btn_text").GetComponent<SpriteText>().Text = stageTxt + " " + (i + 1);
        }

        UpdateScreen();
        // The announcement tag shows only while the store reports a running offer.
        m_btnAnnouncement.gameObject.SetActive(CohortedInfoHandler.Instance.IsAnyOfferRunningInStore());
    }
	
	/*
	 * This Function will use to hide screen
	 */ 
	public void HideScreen()
	{
		transform.gameObject.SetActive (false);
	}

	/*
	 * This Function will update screeen
	 */
	public void UpdateScreen()
	{
        // Marks the button of the stored stage as chosen and stops at the match; a stored value
        // outside 0 to 4 touches no button.
        for (int i = 0; i < 5; i++)
        {
            if (i == (int)m_eSelectedLeague)
            {
                m_arrLeagueBtn[i].Value = true;
                break;
            }
        }
        // One-time intro: runs only when bIsLiveEventsFTUEOver is false and the unlock pref equals
        // 1. The flag is set first so it never repeats, and the preset robot name makes the branch
        // below preview that robot.
        if (!bIsLiveEventsFTUEOver && CustomPlayerPref.GetInt("bIsLEUnlocked") == 1)
        {
            bIsLiveEventsFTUEOver = true;
            m_sSelectedRobotName = "beast";
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("beast_ftue_text"), delegate (IUIObject callback)
            {
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ClosePopUpMessage();
            });
        }
        
        // Chooses the robot to preview; the first match wins: a fixed replacement when the
        // equipped robot has one particular name, then the remembered selection, then the equipped
        // legend robot, then (custom robot equipped and no model yet) the last bought legend or a
        // default. With a custom robot equipped and a model already present, no branch runs and
        // the model stays.
        bool isCorloRepalced = Globals.Equals(SecureData.UserData.Instance.SelectedRobot.RobotName, "quarterback");
        if (isCorloRepalced)
        {

            m_sSelectedRobotName = "noisyboy";
            // The model is rebuilt only when it is missing or its transform name differs from the
            // wanted robot, so reopening on the same robot keeps the existing model.
            if (MainController.m_objCustomRobot == null)
            {                
                MainController.m_objCustomRobot = new CustomRobot(m_sSelectedRobotName, Globals.BYORCubemapName, false, eElement.NONE, string.Empty);
            }
            else if (MainController.m_objCustomRobot != null && MainController.m_objCustomRobot.GetRobotTransform().name != m_sSelectedRobotName)
            {                
                MainController.m_objCustomRobot.DestroyRobot();
                MainController.m_objCustomRobot = new CustomRobot(m_sSelectedRobotName, Globals.BYORCubemapName, false, eElement.NONE, string.Empty);
            }
            UpdateRobotDetailsOnScreen(MainController.m_objCustomRobot.GetRobotTransform().name);
        }
        else if (!string.IsNullOrEmpty(m_sSelectedRobotName))
        {            
            if (MainController.m_objCustomRobot == null)
            {
                MainController.m_objCustomRobot = new CustomRobot(m_sSelectedRobotName, Globals.BYORCubemapName, false, eElement.NONE, string.Empty);
            }
            else if (MainController.m_objCustomRobot != null && MainController.m_objCustomRobot.GetRobotTransform().name != m_sSelectedRobotName)
            {
                MainController.m_objCustomRobot.DestroyRobot();
                MainController.m_objCustomRobot = new CustomRobot(m_sSelectedRobotName, Globals.BYORCubemapName, false, eElement.NONE, string.Empty);
            }
            UpdateRobotDetailsOnScreen(MainController.m_objCustomRobot.GetRobotTransform().name);
        }
        else if (!SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
        {
            // An existing model is kept even if it shows another robot; the selection then adopts
            // the model's name, so later buy handlers act on the robot actually shown.
            if (MainController.m_objCustomRobot == null)
            {
                MainController.m_objCustomRobot = new CustomRobot(SecureData.UserData.Instance.SelectedRobot.RobotName, Globals.BYORCubemapName, false, eElement.NONE, string.Empty);
            }            
            UpdateRobotDetailsOnScreen(MainController.m_objCustomRobot.GetRobotTransform().name);
            m_sSelectedRobotName = MainController.m_objCustomRobot.GetRobotTransform().name;
        }
        else if (MainController.m_objCustomRobot == null)
        {
            if (!string.IsNullOrEmpty(LastEquippedLegendRobot))
            {
                // if custom robot was equiped i.e, the player was set after exploring a legend in BYOR
                SecureData.UserData.Instance.PlayerRobotName = LastEquippedLegendRobot;
                // The player robot name is switched to the last bought legend and the main UI
                // refreshed before that robot's model is built.
                m_objMainControllerHandle.UpdateUserDataOnScreen();
                MainController.m_objCustomRobot = new CustomRobot(LastEquippedLegendRobot, Globals.BYORCubemapName, false, eElement.NONE, string.Empty);
            }
            else
            {
                MainController.m_objCustomRobot = new CustomRobot("noisyboy", Globals.BYORCubemapName, false, eElement.NONE, string.Empty);
            }
            UpdateRobotDetailsOnScreen(MainController.m_objCustomRobot.GetRobotTransform().name);
            m_sSelectedRobotName = MainController.m_objCustomRobot.GetRobotTransform().name;
        }

        // The camera is set up only when found disabled, aimed at a point 1.25 units above the
        // preview model.
        if (!m_objMainControllerHandle.m_objCamController.enabled)
        {
            m_objMainControllerHandle.m_objCamController.enabled = true;
            m_objMainControllerHandle.m_objCamController.InitCameraController(MainController.m_objCustomRobot.GetRobotTransform().position + Vector3.up * 1.25f, -1.5f, -2f, 1.5f, 1.5f, 0f);
        }

        // The list is built after the preview choice because it highlights the entry whose name
        // matches m_sSelectedRobotName.
        CreateLegendRobotsScrollList();
        SetInfoSection(false);
        // The info button, shown by the details pass above, is hidden here and set to state 1,
        // which Update treats as closed.
        m_btnInfo.gameObject.SetActive(false);
        m_btnInfo.SetToggleState(1, true);
        BaseScreen.ChangSpriteTextObject(gameObject);
    }
	
	/*
	 * This Function will use to show panel 
	 */ 
	public void ShowPanel(string strPanelName)
	{}
	
	/*
	 * This Function will use to hide panel 
	 */ 
	public void HidePanel()
	{}
	
	/*
	 * This function will return the screen name, which will call when 
	 * back button press
	 */ 
	public string GetBackScreenName()
	{
		// Returns a fixed name; the actual back navigation is done in HandleBackKey.
		return "NONE";
	}
	
	/*
	 * This function will return current screen Index
	 */ 
	public int GetIndex()
	{
		return m_iIndex;
	}

	/*
	 * This function will return current subcreen Index
	 */ 
	public int GetSubIndex()
	{
		return m_iSubIndex;
	}
	#endregion

	#region PRIVATE FUNCTIONS

	/// <summary>
	/// Rebuilds the list from scratch for the current stage, one prefab entry per robot, and
	/// selects and scrolls to the entry of the previewed robot if it is in this stage.
	/// </summary>
	void CreateLegendRobotsScrollList()
	{
        if (m_objLegendRobotsScroll != null)
        {
            m_objLegendRobotsScroll.ClearList(true);
        }

        List<CRobot> robotsList = CRobotsInfo.Instance.GetRobotsList(m_eSelectedLeague);



        int idx = 0;

        UIRadioBtn selectedBtn = null;
        for (int i = 0; i < robotsList.Count; i++)
        {
            bool isOwned = COwnedRobotsInfo.Instance.IsRobotOwned(robotsList[i].m_sRobotName);
            // Each entry is named after its robot; that name is the key
            // CallbackLegendRobotSelected and UpdateLegendLeagueScrollList read back.
            GameObject robotObj = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/byor/legend_robo_container", null, typeof(GameObject)));
            robotObj.name = robotsList[i].m_sRobotName;

            UIRadioBtn robotContBtn = Utility.FindTransform(robotObj.transform, "container_bg").GetComponent<UIRadioBtn>();
            robotContBtn.SetValueChangedDelegate(CallbackLegendRobotSelected);
            // Grouping uses an explicit group number instead of the parent, so all entries share
            // one radio group.
            robotContBtn.useParentForGrouping = false;
            robotContBtn.radioGroup = 7;

            Transform robotImgTrans = Utility.FindTransform(robotObj.transform, "robot_img");
            string texBundlePath = "byor/legend_thumbnails/" + robotsList[i].m_sRobotName;
            Texture spriteTex = (Texture)AssetBundles.LoadResource(texBundlePath, null, typeof(Texture));

            // Without a thumbnail the prefab's own texture stays.
            if (spriteTex != null)
            {
                robotImgTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", spriteTex);
            }

            // The background state is picked by the upper-cased stage enum name, so toggle state
            // names must match those enum names.
            Utility.FindTransform(robotObj.transform, "bg").GetComponent<UIStateToggleBtn>().SetToggleState(m_eSelectedLeague.ToString().ToUpper());
            
            SpriteText robotRankTxt = Utility.FindTransform(robotObj.transform, "rank").GetComponent<SpriteText>();
            // Rank comes from the upgrade entry keyed by the lower-cased Base stage name; a robot
            // without that key makes the dictionary indexer throw.
            robotRankTxt.Text = "*" + robotsList[i].m_dictUpgrades[eUpgradeStage.Base.ToString().ToLower()].m_objStageAps.Rank;

            Transform equipTagTrans = Utility.FindTransform(robotObj.transform, "equip_tag");            
            if (!isOwned)
            {
                Utility.HideTransform(equipTagTrans, -50f);
            }

            Transform offerInfo = Utility.FindTransform(robotObj.transform, "info_badge");
            // The offer badge appears only on robots not yet owned that are flagged hot,
            // discounted or new.
            if (!isOwned && (robotsList[i].m_objCost.IsHotSelling || robotsList[i].m_objCost.IsOnDiscount || robotsList[i].m_objCost.IsNewItem))
            {
                Utility.UnhideTransform(offerInfo, -1f);
            }
            else
            {
                Utility.HideTransform(offerInfo, -50f);
            }

            if (m_sSelectedRobotName == robotsList[i].m_sRobotName)
            {                
                selectedBtn = robotContBtn;
                idx = i;
            }
            BaseScreen.ChangSpriteTextObject(robotObj);
            m_objLegendRobotsScroll.AddItem(robotObj);
        }
        // The delegate is removed around the assignment so this selection does not run
        // CallbackLegendRobotSelected, which would rebuild the model and count another explore.
        if (selectedBtn != null)
        {
            selectedBtn.RemoveValueChangedDelegate(CallbackLegendRobotSelected);
            selectedBtn.Value = true;
            selectedBtn.SetValueChangedDelegate(CallbackLegendRobotSelected);
            m_objLegendRobotsScroll.ScrollToItem(idx, 0);
        }
	}

    /// <summary>
    /// On a stage change, updates the existing entries instead of rebuilding them: each background
    /// takes the new stage's state and each rank shows that robot's Base rank in the new stage,
    /// looked up by entry name. Equip tags and offer badges are left as they were.
    /// </summary>
    void UpdateLegendLeagueScrollList()
    {
        if (m_objLegendRobotsScroll == null)
        {
            return;
        }
        for (int i = 0; i < m_objLegendRobotsScroll.Count; i++)
        {
            IUIListObject legendRobotCont = m_objLegendRobotsScroll.GetItem(i);
            legendRobotCont.transform.Find("container_bg/bg").GetComponent<UIStateToggleBtn>().SetToggleState(m_eSelectedLeague.ToString().ToUpper());
            CRobot robotInfo = CRobotsInfo.Instance.GetRobotInfo(legendRobotCont.name, m_eSelectedLeague);
            legendRobotCont.transform.Find("container_bg/robot_rank/rank").GetComponent<SpriteText>().Text = "*" + robotInfo.m_dictUpgrades[eUpgradeStage.Base.ToString().ToLower()].m_objStageAps.Rank;
        }
    }

	/// <summary>
	/// Swaps the preview to the tapped robot and refreshes the panel, using the entry's container
	/// name as the robot name.
	/// </summary>
	void CallbackLegendRobotSelected(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        if (obj != null)
        {
            UIRadioBtn objRadioBtn = (UIRadioBtn)obj;
            // Only a button turning on acts; the matching turn-off events of other entries are
            // ignored.
            if (objRadioBtn.Value)
            {
               string robotName = obj.Container.name;
                // The swap, the selection update and the panel refresh happen only when a model
                // exists; otherwise only the analytics event is sent.
                if (MainController.m_objCustomRobot != null)
                {
                    MainController.m_objCustomRobot.DestroyRobot();
                    MainController.m_objCustomRobot = new CustomRobot(robotName, Globals.BYORCubemapName, false, eElement.NONE, string.Empty);
                    m_sSelectedRobotName = robotName;
                    UpdateRobotDetailsOnScreen(robotName);
                }
                if (Globals.gRGAEnable)
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Robot_Explore", robotName, string.Empty, string.Empty, string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Fills the detail panel for one robot at the selected stage. Owned robots show their current
    /// rank and either an owned label or upgrade prices; others show purchase prices and count an
    /// explore. The ability section is refreshed at the end either way.
    /// </summary>
    void UpdateRobotDetailsOnScreen(string robotName)
    {
        Debug.Log("UpdateRobotDetailsOnScreen : robotName>" + robotName + " m_eSelectedLeague>" + m_eSelectedLeague);
        CRobot robotInfo = CRobotsInfo.Instance.GetRobotInfo(robotName, m_eSelectedLeague);
        APS unLockedAps = CRobotsInfo.Instance.GetRobotAPS(robotName, m_eSelectedLeague, eUpgradeStage.Base);
        string texBundlePath = "byor/legend_thumbnails/" + robotName;
        Texture spriteTex = (Texture)AssetBundles.LoadResource(texBundlePath, null, typeof(Texture));
        if (spriteTex != null)
        {
            Utility.FindTransform(m_transRobotInfoBg, "robot_img").GetComponent<Renderer>().material.SetTexture("_MainTex", spriteTex);
        }

        m_leagueBg.SetToggleState(m_eSelectedLeague.ToString().ToUpper());
        // The stage label is 1-based: stage index 2 shows the stage text followed by " 3".
        m_txt_stageText.Text = GetValueText("stage_text") + " " + ((int)m_eSelectedLeague + 1);

        if (COwnedRobotsInfo.Instance.IsRobotOwned(robotName))
        {
            COwnedRobot ownedRobot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(robotName);

            m_transRobotInfoBg.gameObject.SetActive(true);
            m_btnInfo.gameObject.SetActive(true);
            m_txtRobotName.Text = robotName.ToUpper();

            m_txtSelRobotName.Text = robotName.ToUpper();
            m_txtSelRobotStage.Text = ownedRobot.m_iUpgradeStage.ToString();
            m_txtSelRobotRank.Text = "*" + unLockedAps.Rank;
            // The max label always reads the rank of the ELEMENTAL stage at Stage7, whatever stage
            // is selected.
            m_txtSelRobotMaxRank.Text = GetValueText("max_text") + " : " + CRobotsInfo.Instance.GetRobotAPS(robotName, eLeague.ELEMENTAL, eUpgradeStage.Stage7).Rank;

            // Compares enum order: at or below the robot's current stage it counts as owned and
            // prices are hidden. Example: current stage 2, selected 1 shows owned; selected 3
            // shows upgrade prices.
            if (m_eSelectedLeague <= ownedRobot.m_eCurrLeague)
            {
                m_transPricingSection.gameObject.SetActive(false);

                m_txtOwned.Text = GetValueText("owned_text");
                m_txtRobotRank.Text = "*" + ownedRobot.m_objCurrAPS.Rank;
                projectedRank.gameObject.SetActive(false);
            }
            else
            {
                m_transPricingSection.gameObject.SetActive(true);
                upgrade_equip_text.Text = GetValueText("purchase_upgrade_text");

                m_txtRobotRank.Text = "*" + ownedRobot.m_objCurrAPS.Rank;
                projectedRank.gameObject.SetActive(true);
                projectedRank.Text = "" + unLockedAps.Rank;

                m_txtOwned.Text = "";

                // Upgrade cost runs from the robot's current upgrade stage and stage to Base of
                // the selected stage; the gold and silver handlers recompute this same call when
                // charging.
                GameCurrency leagueCost = CRobotsInfo.Instance.GetLeagueUpgradeCost(robotName, (eUpgradeStage)ownedRobot.m_iUpgradeStage, ownedRobot.m_eCurrLeague, eUpgradeStage.Base, m_eSelectedLeague);
                // Exclusive robots are sold only for shards, shown as the gold part of the cost
                // converted to shards.
                if (Globals.IsExclusiveRobot(robotName))
                {
                    m_btnSilverBuy.gameObject.SetActive(false);
                    m_btnGoldBuy.gameObject.SetActive(false);
                    m_btnShardsBuy.gameObject.SetActive(true);
                    m_btnShardsBuy.Text = Globals.SHARDS_SYMBOL + Globals.GetShardsValueFromGold(leagueCost.Cash).ToString();
                }
                else
                {
                    m_btnSilverBuy.gameObject.SetActive(true);
                    m_btnGoldBuy.gameObject.SetActive(true);
                    m_btnShardsBuy.gameObject.SetActive(false);
                    m_btnSilverBuy.Text = "£" + leagueCost.Coins.ToString();
                    m_btnGoldBuy.Text = "$" + leagueCost.Cash.ToString();
                }
            }
        }
        else
        {
            m_transRobotInfoBg.gameObject.SetActive(true);
            m_btnInfo.gameObject.SetActive(true);


            projectedRank.gameObject.SetActive(false);

            m_txtRobotName.Text = robotName.ToUpper();
            m_txtRobotRank.Text = "*" + unLockedAps.Rank;

            m_txtSelRobotName.Text = robotName.ToUpper();
            m_txtSelRobotStage.Text = "0";
            m_txtSelRobotRank.Text = "*" + unLockedAps.Rank;
            m_txtSelRobotMaxRank.Text = GetValueText("max_text") + " : " + CRobotsInfo.Instance.GetRobotAPS(robotName, eLeague.ELEMENTAL, eUpgradeStage.Stage7).Rank;

            m_transPricingSection.gameObject.SetActive(true);
            upgrade_equip_text.Text = GetValueText("purchase_equip_text");

            // Any positive shard price hides the silver and gold buttons, so such a robot is
            // offered for shards only.
            if (robotInfo.m_objCost.Shards > 0)
            {
                m_btnSilverBuy.gameObject.SetActive(false);
                m_btnGoldBuy.gameObject.SetActive(false);
                m_btnShardsBuy.gameObject.SetActive(true);
                m_btnShardsBuy.Text = Globals.SHARDS_SYMBOL + robotInfo.m_objCost.Shards.ToString();
            }
            else
            {
                m_btnSilverBuy.gameObject.SetActive(true);
                m_btnGoldBuy.gameObject.SetActive(true);
                m_btnShardsBuy.gameObject.SetActive(false);
                m_btnSilverBuy.Text = "£" + robotInfo.m_objCost.Coins.ToString();
                m_btnGoldBuy.Text = "$" + robotInfo.m_objCost.Cash.ToString();
            }

            m_txtOwned.Text = "";

            // Runs on every display of an unowned robot, including list taps, stage changes,
            // screen updates and post-purchase refreshes, so each one raises the count.
            UpdateExploredCount(robotName);
        }
        UpdateAbilitySection(robotName);
    }

    /// <summary>
    /// Returns 0 when the robot has no stored key yet.
    /// </summary>
    public static int GetExploredCount(string sRobotName)
    {
        if (CustomPlayerPref.HasKey(sRobotName + robotExploredSuffix))
        {
            return CustomPlayerPref.GetInt(sRobotName + robotExploredSuffix);
        }
        else
        {
            return 0;
        }
    }

    public void UpdateExploredCount(string sRobotName)
    {        
        // Example: a first explore of "abc" reads 0 and stores 1, the next stores 2. Afterwards an
        // explore-triggered offer popup opens if one is available.
        CustomPlayerPref.SetInt(sRobotName + robotExploredSuffix, GetExploredCount(sRobotName) + 1, true);
        if (Debug.isDebugBuild)
            Debug.Log("Robot Explore Count : " + sRobotName + " -> " + GetExploredCount(sRobotName));
        if (ContextualOffersHandler.Instance.IsOfferAvailable(ePlacement.LEGEND, eConditionType.EXPLORE_LEGEND) != null)
        {
            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
        }
    }


    /// <summary>
    /// Handles both the info toggle and the panel-wide info_section button. The section button
    /// always closes the panel and resets the toggle to state 1; the toggle opens the panel in
    /// state 0 and closes it otherwise, but only while the main controller reports this screen as
    /// current.
    /// </summary>
    void CallbackInfoBtnClicked(IUIObject obj)
    {
        if (obj.name == "info_section")
        {
            SetInfoSection(false);
            m_btnInfo.SetToggleState(1, true);
            return;
        }

        if (m_objMainControllerHandle.CurrentScreenName == "LegendRobotSelectionScreen")
        {
            UIStateToggleBtn toggleBtn = (UIStateToggleBtn)obj;
            if (toggleBtn.GetToggleState() == 0)
            {
                if (Debug.isDebugBuild)
                    Debug.Log("##################### Info_Button_Tapped :" + m_objMainControllerHandle.CurrentScreenName);

                if (Globals.gRGAEnable)
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Info_Button_Tapped", m_objMainControllerHandle.CurrentScreenName, string.Empty, string.Empty, string.Empty);

                }
                SetInfoSection(true);
            }
            else
            {
                SetInfoSection(false);
            }
        }
    }

    /// <summary>
    /// Shows or hides both info_section halves together, found under two different anchors, so they
    /// never disagree.
    /// </summary>
    void SetInfoSection(bool val)
    {
        Transform infoSecLeft = m_CB.Find("info_section");
        Transform infoSecRight = m_RM.Find("info_section");
        infoSecLeft.gameObject.SetActive(val);
        infoSecRight.gameObject.SetActive(val);
        
    }

	/// <summary>
	/// Buys or upgrades the selected robot with gold: the cost is the upgrade cost's gold part when
	/// owned, else the robot's gold price at the selected stage.
	/// </summary>
	void CallbackGoldBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        string robotName = m_sSelectedRobotName;
        int cost = -1;
        if (COwnedRobotsInfo.Instance.IsRobotOwned(robotName))
        {
            COwnedRobot ownedRobot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(robotName);
            GameCurrency leagueCost = CRobotsInfo.Instance.GetLeagueUpgradeCost(robotName, (eUpgradeStage)ownedRobot.m_iUpgradeStage, ownedRobot.m_eCurrLeague, eUpgradeStage.Base, m_eSelectedLeague);
            cost = leagueCost.Cash;
        }
        else
        {
            CRobot robotInfo = CRobotsInfo.Instance.GetRobotInfo(robotName, m_eSelectedLeague);
            cost = robotInfo.m_objCost.Cash;
        }

        // An exact balance passes, leaving zero.
        if (SecureData.UserData.Instance.Balance.Cash >= cost)
        {
            SecureData.UserData.Instance.Balance.SubtractCash(cost);
            if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
            {
                Dictionary<string, long> balData = new Dictionary<string, long>();
                balData.Add("LEGEND_ROBOT", -1);
                balData.Add("GOLD_COINS_SINK", -cost);
                RGGameOfWhalesManager.Converting("LEGEND_ROBOT", balData);
            }
            // An owned robot is upgraded to stage 0 of the selected stage; a new one joins the
            // owned list at that stage. Either way it is equipped and stored as the last bought
            // legend.
            if (COwnedRobotsInfo.Instance.IsRobotOwned(robotName))
            {
                COwnedRobotsInfo.Instance.UpgradeRobotToStage(robotName, 0, m_eSelectedLeague);
                SecureData.UserData.Instance.PlayerRobotName = robotName;
                LastEquippedLegendRobot = robotName;
            }
            else
            {
                COwnedRobotsInfo.Instance.AddRobotInOwnedList(robotName, m_eSelectedLeague);
                SecureData.UserData.Instance.PlayerRobotName = robotName;
                LastEquippedLegendRobot = robotName;
            }
            m_objMainControllerHandle.UpdateUserDataOnScreen();
            // Dismissing the success popup runs CallBackPurchaseSuccess, which rebuilds the list
            // and the panel to show ownership.
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchasesuccess_text"), null, CallBackPurchaseSuccess);
            if (Globals.gRGAEnable)
            {
                // The progress label is 1-based, e.g. tier 0 and fight index 4 give "R1_Fight_4".
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Legend",
                    "Robot_Buy;R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex + ";" + robotName + ";;;;;;;;Sink",
                    "3",
                    cost.ToString(),
                    SecureData.UserData.Instance.Balance.Cash.ToString());
            }
        }
        else
        {
            // On a shortfall nothing is spent and the ministore or a store prompt is offered.
            ShowInsufficientPopup(cost, eStoreType.CASH, robotName);
        }
    }

    /// <summary>
    /// Same flow as the gold handler using silver coins, with its own tracking keys.
    /// </summary>
    void CallbackSilverBtnClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        string robotName = m_sSelectedRobotName;
        int cost = -1;
        if (COwnedRobotsInfo.Instance.IsRobotOwned(robotName))
        {
            COwnedRobot ownedRobot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(robotName);
            GameCurrency leagueCost = CRobotsInfo.Instance.GetLeagueUpgradeCost(robotName, (eUpgradeStage)ownedRobot.m_iUpgradeStage, ownedRobot.m_eCurrLeague, eUpgradeStage.Base, m_eSelectedLeague);
            cost = leagueCost.Coins;
        }
        else
        {
            CRobot robotInfo = CRobotsInfo.Instance.GetRobotInfo(robotName, m_eSelectedLeague);
            cost = robotInfo.m_objCost.Coins;
        }

        if (SecureData.UserData.Instance.Balance.Coins >= cost)
        {
            SecureData.UserData.Instance.Balance.SubtractCoins(cost);
            if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
            {
                Dictionary<string, long> balData = new Dictionary<string, long>();
                balData.Add("LEGEND_ROBOT_PURCHASE", -1);
                balData.Add("SILVER_COINS_SINK", -cost);
                RGGameOfWhalesManager.Converting("LEGEND_ROBOT_PURCHASE", balData);
            }
            if (COwnedRobotsInfo.Instance.IsRobotOwned(robotName))
            {
                COwnedRobotsInfo.Instance.UpgradeRobotToStage(robotName, 0, m_eSelectedLeague);
                SecureData.UserData.Instance.PlayerRobotName = robotName;
                LastEquippedLegendRobot = robotName;
            }
            else
            {
                COwnedRobotsInfo.Instance.AddRobotInOwnedList(robotName, m_eSelectedLeague);
                SecureData.UserData.Instance.PlayerRobotName = robotName;
                LastEquippedLegendRobot = robotName;
            }
            m_objMainControllerHandle.UpdateUserDataOnScreen();
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchasesuccess_text"), null, CallBackPurchaseSuccess);

            if (Globals.gRGAEnable)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Legend",
                    "Robot_Buy;R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex + ";" + robotName + ";;;;;;;;Sink",
                    "1",
                    cost.ToString(),
                    SecureData.UserData.Instance.Balance.Coins.ToString());
            }
        }
        else
        {
            ShowInsufficientPopup(cost, eStoreType.COIN, robotName);
        }
    }

    /// <summary>
    /// Shards flow: an owned robot pays the upgrade cost's silver part converted to shards, a new
    /// robot pays its shard price.
    /// </summary>
    void CallbackShardsBtnClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        int cost = -1;
        if (COwnedRobotsInfo.Instance.IsRobotOwned(m_sSelectedRobotName))
        {
            COwnedRobot ownedRobot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(m_sSelectedRobotName);
            GameCurrency leagueCost = CRobotsInfo.Instance.GetLeagueUpgradeCost(m_sSelectedRobotName, (eUpgradeStage)ownedRobot.m_iUpgradeStage, ownedRobot.m_eCurrLeague, eUpgradeStage.Base, m_eSelectedLeague);
            cost = Globals.GetShardsValueFromSilver(leagueCost.Coins);
        }
        else
        {
            CRobot robotInfo = CRobotsInfo.Instance.GetRobotInfo(m_sSelectedRobotName, m_eSelectedLeague);
            cost = robotInfo.m_objCost.Shards;
        }

        GachaCard shardCard = GachaInventoryData.Instance.GetGachaCardInfo(eCardType.Shards);
        // A missing shard card counts as insufficient; this path shows only a message, with no
        // store route.
        if (shardCard != null && shardCard.Qty >= cost)
        {
            // Shards are deducted from the card and then persisted through UpdatePref.
            shardCard.Qty -= cost;
            GachaInventoryData.Instance.UpdatePref(shardCard);
            if (COwnedRobotsInfo.Instance.IsRobotOwned(m_sSelectedRobotName))
            {
                COwnedRobotsInfo.Instance.UpgradeRobotToStage(m_sSelectedRobotName, 0, m_eSelectedLeague);
                SecureData.UserData.Instance.PlayerRobotName = m_sSelectedRobotName;
                LastEquippedLegendRobot = m_sSelectedRobotName;
            }
            else
            {
                COwnedRobotsInfo.Instance.AddRobotInOwnedList(m_sSelectedRobotName, m_eSelectedLeague);
                SecureData.UserData.Instance.PlayerRobotName = m_sSelectedRobotName;
                LastEquippedLegendRobot = m_sSelectedRobotName;
            }
            m_objMainControllerHandle.UpdateUserDataOnScreen();
            // Abilities are refreshed now, before the success popup, so abilities unlocked by the
            // new stage show at once.
            UpdateAbilitySection(m_sSelectedRobotName);
            if (Globals.gRGAEnable)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Legend",
                    "Robot_Buy;R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex + ";" + m_sSelectedRobotName + ";;;;;;;;Sink",
                    "10", 
                    cost.ToString(),
                    SecureData.UserData.Instance.Balance.Shards.ToString());
            }
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchasesuccess_text"), null, CallBackPurchaseSuccess);
        }
        else
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("insufficient_carboncore_text"), null, delegate (IUIObject callback)
            {
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ClosePopUpMessage();
            });
        }
    }

    /// <summary>
    /// Offers more currency for a failed purchase. Shortfall example: cost 500 with 320 gold gives
    /// 180; COIN uses the silver balance instead. The ministore opens when it can serve that
    /// amount, otherwise a yes/no prompt leads to GetMoreCoins or GetMoreCash.
    /// </summary>
    void ShowInsufficientPopup(int cost, eStoreType aType, string aItem)
    {
        int required = cost - (int)SecureData.UserData.Instance.Balance.Cash;
        if (aType == eStoreType.COIN)
        {
            required = cost - SecureData.UserData.Instance.Balance.Coins;
        }

        if (CMinistoreInfo.Instance.CanShowMinistore(aType, required))
        {
            m_objMainControllerHandle.SetMinistoreData(aType, required, "LegendRobotSelectionScreen", aItem);
            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
        }
        else
        {
            if (aType == eStoreType.COIN)
            {
                ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("insufficientcoins_text"), null, GetMoreCoins);
            }
            else
            {
                ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("insufficientcash_text"), null, GetMoreCash);
            }
        }
    }
	
	/// <summary>
	/// After a purchase, the list is rebuilt so equip tags and badges reflect ownership, the panel
	/// redrawn, and a bought-legend offer popup shown if available.
	/// </summary>
	void CallBackPurchaseSuccess(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		ClosePopUpMessage();
		
		CreateLegendRobotsScrollList();

        UpdateRobotDetailsOnScreen(m_sSelectedRobotName);

        if (ContextualOffersHandler.Instance.IsOfferAvailable(ePlacement.LEGEND, eConditionType.BOUGHT_LEGEND) != null)
        {
            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
        }
    }

    /// <summary>
    /// Same refresh as after a purchase, without popups; for an unowned robot the panel refresh
    /// also counts an explore.
    /// </summary>
    public void RefreshScreenElements()
    {
        CreateLegendRobotsScrollList();

        UpdateRobotDetailsOnScreen(m_sSelectedRobotName);
    }

	/// <summary>
	/// Yes closes the prompt and opens the store on the cash selector; no just closes it. Any other
	/// button name leaves the popup open.
	/// </summary>
	void GetMoreCash(IUIObject obj)
	{
		switch(obj.name)
		{
		case "yes_button":
			
			SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
			if (Globals.gRGAEnable)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup",
																m_objMainControllerHandle.CurrentScreenName.ToString() + ";Premium;Yes",
																string.Empty,
																string.Empty,
																string.Empty);
			}		
			ClosePopUpMessage();
			Globals.gInAppScreen = eInAppScreen.cash_selector;
			// Opening Inapp
			m_objMainControllerHandle.OpenStore();
			
			break;
			
		case "no_button":
			
			SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
			if (Globals.gRGAEnable)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup",
																m_objMainControllerHandle.CurrentScreenName.ToString() + ";Premium;No",
																string.Empty,
																string.Empty,
																string.Empty);
			}
			ClosePopUpMessage();
			
			break;
		}
	}
	
	/// <summary>
	/// Same as GetMoreCash, but opens the store on the coin selector.
	/// </summary>
	void GetMoreCoins(IUIObject obj)
	{
		switch(obj.name)
		{
		case "yes_button":
			
			SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
			if (Globals.gRGAEnable)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup",
																m_objMainControllerHandle.CurrentScreenName.ToString() + ";Grind;Yes",
																string.Empty,
																string.Empty,
																string.Empty);
			}
			ClosePopUpMessage();
			Globals.gInAppScreen = eInAppScreen.coin_selector;
			// Opening Inapp
			m_objMainControllerHandle.OpenStore();
			
			break;
			
		case "no_button":
			
			SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
			if (Globals.gRGAEnable)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup",
																m_objMainControllerHandle.CurrentScreenName.ToString() + ";Grind;No",
																string.Empty,
																string.Empty,
																string.Empty);
			}
			ClosePopUpMessage();
			
			break;
		}
	}

	/// <summary>
	/// Back first closes an open info panel. Otherwise, if the previewed robot differs from the
	/// equipped one, it asks before leaving; else it returns to the recorded source screen, then
	/// the screen stack, then the owned-robot screen.
	/// </summary>
	public void HandleBackKey()
	{
        if (m_btnInfo != null && m_btnInfo.GetToggleState() == 0)
        {
            m_btnInfo.SetToggleState(1, true);
        }
        else
        {
            string robotName = MainController.m_objCustomRobot.GetRobotTransform().name;
            // Case-insensitive comparison; on a mismatch navigation waits for the answer in
            // CallbackEquipRobotPopup.
            if (robotName.ToLower() != SecureData.UserData.Instance.SelectedRobot.RobotName.ToLower())
            {
                ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("previously_equiped_warning"), null, CallbackEquipRobotPopup);
            }
            else if (!string.IsNullOrEmpty(Globals.LastScreenInfo.NameNavigateFromScreen))
            {
                m_objMainControllerHandle.ShowScreen(Globals.LastScreenInfo.NameNavigateFromScreen, true);
            }
            else
            {
                if (Globals.IsPushPopScreenListEmpty())
                {
                    m_objMainControllerHandle.ShowScreen("new_owned_robot_screen", true);
                }
                else
                {
                    // A popped entry is restored by loading the loading scene with its previous
                    // screen, controller and next scene, after clearing the played fight mode.
                    Globals.ScreenBackInfo objScreenBackInfo = Globals.PopScreen();
                    if (objScreenBackInfo != null)
                    {
                        FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
                        Globals.eCurrLoadingType = eLoadingType.LOADING6;

                        Globals.LastScreenInfo.CurrentScreen = objScreenBackInfo.m_PreviousScreen;
                        Globals.LastScreenInfo.Contoller = objScreenBackInfo.m_PrevContoller;
                        Globals.NextLeveltoLoad = objScreenBackInfo.m_NextSceneToLoad;
                        Application.LoadLevel("Loading");
                    }
                    else
                    {
                        m_objMainControllerHandle.ShowScreen("new_owned_robot_screen", true);
                    }

                }
            }
        }
	}

	/// <summary>
	/// Yes discards the preview, rebuilds the equipped robot (custom from its saved data, legend by
	/// name), resumes the camera and navigates back through the screen stack; no closes the popup
	/// and stays here.
	/// </summary>
	private void CallbackEquipRobotPopup(IUIObject obj)
	{
		switch (obj.name)
		{
		case "yes_button":
            SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);

            ClosePopUpMessage();
            MainController.m_objCustomRobot.DestroyRobot();
            // Both references are cleared first so a legend rebuild leaves no stale custom robot
            // data.
            MainController.m_objCustomRobot = null;
            MainController.m_objCustomRobotData = null;

            /*
             * For custom robot
             */
            if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
            {
                MainController.m_objCustomRobot = new CustomRobot(SecureData.UserData.Instance.SelectedRobot.CustomRobotData, Globals.BYORCubemapName, false, false, true, true);
                MainController.m_objCustomRobotData = CustomRobotHandler.Instance.GetCustomRobotInfo(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotSlot);
                MainController.bIsEditRobot = false;
                SecureData.UserData.Instance.PlayerRobotName = MainController.m_objCustomRobotData.CustomRobotName;
            }
            /*
             * For Legend robot
             */
            else
            {
                MainController.m_objCustomRobot = new CustomRobot(SecureData.UserData.Instance.SelectedRobot.RobotName, Globals.BYORCubemapName, false, eElement.NONE, string.Empty); 
            }

            // Restarts the swipe and camera in case they were stopped while the popup was up.
            if (!m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)
            {
                m_objMainControllerHandle.m_objCamController.StartSwipeController();
                m_objMainControllerHandle.m_objCamController.ContinueCameraController();
            }

            // Same stack navigation as HandleBackKey, but without checking the recorded source
            // screen name.
            if (Globals.IsPushPopScreenListEmpty())
            {
                m_objMainControllerHandle.ShowScreen("new_owned_robot_screen", true);
            }
            else
            {
                Globals.ScreenBackInfo objScreenBackInfo = Globals.PopScreen();
                if (objScreenBackInfo != null)
                {
                    FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
                    Globals.eCurrLoadingType = eLoadingType.LOADING6;

                    Globals.LastScreenInfo.CurrentScreen = objScreenBackInfo.m_PreviousScreen;
                    Globals.LastScreenInfo.Contoller = objScreenBackInfo.m_PrevContoller;
                    Globals.NextLeveltoLoad = objScreenBackInfo.m_NextSceneToLoad;
                    Application.LoadLevel("Loading");
                }
                else
                {
                    m_objMainControllerHandle.ShowScreen("new_owned_robot_screen", true);
                }
            }

            break;
		
		case "no_button":
			
			SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
			ClosePopUpMessage();
			break;
		}
	}


    /// <summary>
    /// The announcement tag opens the store on the cash selector.
    /// </summary>
    void CallbackAnnouncementTagClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);

        Globals.gInAppScreen = eInAppScreen.cash_selector;
        m_objMainControllerHandle.OpenStore();

    }


   /// <summary>
   /// Switches the stage: button "stage_btn_3" gives the text after the last underscore, "3", which
   /// becomes stage 3; the list ranks and the panel are then refreshed for the current robot.
   /// </summary>
   void CallbackLeagueTypeSelected(IUIObject obj)
    {
        UIRadioBtn selectedBtn = (UIRadioBtn)obj;
        Debug.Log("selected>>" + obj.name);
        if (selectedBtn.Value)
        {
            int idx = Globals.ConvertToInt(obj.name.Substring(obj.name.LastIndexOf("_") + 1));
            // Reselecting the current stage does nothing, which avoids a redundant refresh and an
            // extra explore count.
            if ((int)m_eSelectedLeague != idx)
            {
                m_eSelectedLeague = (eLeague)idx;
                Debug.Log("m_eSelectedLeague>>" + m_eSelectedLeague);
                UpdateLegendLeagueScrollList();
                UpdateRobotDetailsOnScreen(m_sSelectedRobotName);
            }

        }

    }
    
    /// <summary>
    /// For exclusive robots, each of three abilities shows as achieved when the robot is owned and
    /// its current stage is at or above that ability's unlock stage; otherwise the text shows the
    /// 1-based unlock stage, e.g. unlock index 2 inserts " 3". Other robots hide the section.
    /// </summary>
    public void UpdateAbilitySection(string sRobotName)
    {
        if (Globals.IsExclusiveRobot(sRobotName))
        {
            m_transAbilitySection.gameObject.SetActive(true);

            eLeague ulStage = CRobotsInfo.Instance.GetAbilityUnlockStage(sRobotName, eExclusiveRobotAbility.LAST_STAND);
            m_btnLSState.Value = (COwnedRobotsInfo.Instance.IsRobotOwned(sRobotName) && COwnedRobotsInfo.Instance.GetOwnedRobotInfo(sRobotName).m_eCurrLeague >= ulStage);
            m_txtLSUnlock.Text = m_btnLSState.Value ? string.Empty : string.Format(GetValueText("unlock_ability_text"), " " + ((int)ulStage + 1));

            ulStage = CRobotsInfo.Instance.GetAbilityUnlockStage(sRobotName, eExclusiveRobotAbility.SECOND_WIND);
            m_btnSWState.Value = (COwnedRobotsInfo.Instance.IsRobotOwned(sRobotName) && COwnedRobotsInfo.Instance.GetOwnedRobotInfo(sRobotName).m_eCurrLeague >= ulStage);
            m_txtSWUnlock.Text = m_btnSWState.Value ? string.Empty : string.Format(GetValueText("unlock_ability_text"), " " + ((int)ulStage + 1));

            ulStage = CRobotsInfo.Instance.GetAbilityUnlockStage(sRobotName, eExclusiveRobotAbility.ENCORE);
            m_btnEncoreState.Value = (COwnedRobotsInfo.Instance.IsRobotOwned(sRobotName) && COwnedRobotsInfo.Instance.GetOwnedRobotInfo(sRobotName).m_eCurrLeague >= ulStage);
            m_txtEncoreUnlock.Text = m_btnEncoreState.Value ? string.Empty : string.Format(GetValueText("unlock_ability_text"), " " + ((int)ulStage + 1));
        }
        else
        {
            m_transAbilitySection.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The robot name is handed over through a static field on the popup class before the popup
    /// opens.
    /// </summary>
    void CallbackAbilitySelected(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        
        ExclusiveRobotAbilityPopup.m_sSelRobotName = m_sSelectedRobotName;
        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.EXCLUSIVE_ROBOT_ABILITY_POPUP);
    }
    #endregion
}
