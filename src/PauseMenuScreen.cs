/*
 * Drives the in-fight pause popup. It looks up its UI pieces once at start and wires the button
 * and slider callbacks. Each time it is shown, it returns to the main pause panel and sets the
 * game state to paused. From the main panel the player can open the command list, sound, button
 * config or controller help sub-panels, and the back button returns them to the main panel. While
 * the screen is active, Update keeps recomputing whether Restart is allowed from the game mode and
 * battery levels. Sound volumes and the chosen button layout are written to player prefs and read
 * back into Globals on initialisation. Resume, restart and quit hand control back to the in-game
 * controller, or set Globals for the next scene and screen and load the "Loading" scene.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalreLia;
using ZalreLia.PushNotification;
using System.Text;
public class PauseMenuScreen : PopupMessageScreen, IScreen
{
    /// <summary>
    /// Passed as the time argument of ScrollToItem when the button config list jumps to the
    /// selected layout.
    /// </summary>
    private float SCROLL_DELAY = 0.4f;
   

    #region PUBLIC MEMBERS

    /// <summary>
    /// Tracks which panel is showing. Each option handler and ShowPauseMenu set it, and it is reset
    /// to NONE when resuming or restarting from an early tutorial step.
    /// </summary>
    public ePauseSubMenuTypes curPauseSubMenuType = ePauseSubMenuTypes.NONE;

    #endregion

    #region PRIVATE MEMBERS

    /// <summary>
    /// Found by name on the "ingame_menu" object in GetAllHandler. Hiding and showing screens,
    /// popups, controls and level reloads all go through this handle.
    /// </summary>
    InGameController m_objInGameControllerHandle = null;
    Transform m_transPauseMenu;
    Transform m_transCommandList;
    Transform m_transSound;
    Transform m_transButtonConfig;
    Transform m_transRestartLevel;
    Transform m_transMainMenu;
    Transform m_transResume;
    Transform m_transBack;
    Transform m_transGameControllerHelpSection;
    UIButton m_objBackButton;
    SpriteText m_objPopupHeader;
    UIButton m_objButtonMainMenu;
    UIButton m_objButtonRestartLevel;
    UIButton m_objButton_ButtonConfig;
    UIButton m_objButtonCommandList;
    UIButton m_objButtonSound;
    UIButton m_objButtonResume;
    UIButton m_objButtonGameControllerConfig;
    UIScrollList m_objCommandListScroll;
    UIScrollList m_objSoundScroll;
    UISlider m_objMusicbarComp;
    UISlider m_objSfxbarComp;
    UISlider m_objCrowdbarComp;
    UIScrollList m_objButtonConfigScroll;
    /// <summary>
    /// Filled in list order by LoadandCreateButtonConfigScrollList, so position i holds the radio
    /// button for the i-th non-comment data line. HighlightSelectedButtonConfig and the click
    /// handler rely on that position matching the eButtonConfig value.
    /// </summary>
    List<UIRadioBtn> m_objButtonConfigToggleOptions = new List<UIRadioBtn>();
    private Color DISABLED_TEXT_COLOR = new Color(0.25f, 0.25f, 0.25f, 0.75f);
    private Color ACTIVE_TEXT_COLOR = new Color(0.803f, 0.803f, 0.803f, 1f);

    /// <summary>
    /// Static, so both indices are shared by every instance of this screen. ShowScreen only
    /// overwrites them with non-zero arguments, and GetIndex and GetSubIndex read them back.
    /// </summary>
    static int m_iIndex = 0;
    static int m_iSubIndex = 0;
    UIButton m_objWindoWin;
    SpriteText m_objRestartText;
    SpriteText m_objQuitText;
    SpriteText m_objButton_config_text;
    /// <summary>
    /// Set by ShowScreen while the forced mode-select tutorial intro runs. When true, Restart and
    /// Quit are disabled.
    /// </summary>
    bool isFtue;
    #endregion 

    #region PRIVATE METHODS

    /// <summary>
    /// The order matters: InitScreen uses the references that GetAllHandler fetches, so the lookups
    /// must run first.
    /// </summary>
    void Start()
    {
        
        base.Start();
        GetAllHandler();
        InitScreen();    
    }

    /// <summary>
    /// Runs every frame while this object is active, so the Restart check and any battery
    /// notification work in UpdateScreen repeat each frame.
    /// </summary>
    void Update()
	{     
        UpdateScreen();

	}

    public void GetAllHandler()
    {
        // Panel transforms are searched under m_CM, and the individual option buttons are searched
        // inside the "pausemenuoptions" subtree. The slider lookups that follow depend on
        // m_transSound being found first.
        m_objInGameControllerHandle = GameObject.Find("ingame_menu").GetComponent<InGameController>();

        m_objPopupHeader = Utility.FindTransform(m_CM, "heading").GetComponent<SpriteText>();
        m_transPauseMenu = Utility.FindTransform(m_CM, "pausemenuoptions");
        m_transCommandList = Utility.FindTransform(m_CM, "command_list");
        m_transSound = Utility.FindTransform(m_CM, "sound");
        m_transButtonConfig = Utility.FindTransform(m_CM, "button_config");
        m_transBack = Utility.FindTransform(m_CM, "back_button");
        m_objBackButton = m_transBack.GetComponent<UIButton>();
        m_objWindoWin = Utility.FindTransform(m_CM, "window_in").GetComponent<UIButton>();
        m_transMainMenu = Utility.FindTransform(m_transPauseMenu, "quit_button");
        m_objButtonMainMenu = m_transMainMenu.GetComponent<UIButton>();
        m_transResume = Utility.FindTransform(m_transPauseMenu, "resume_button");
        m_objButtonResume = m_transResume.GetComponent<UIButton>();
        m_transRestartLevel = Utility.FindTransform(m_transPauseMenu, "restart_button");
        m_objButtonRestartLevel = m_transRestartLevel.GetComponent<UIButton>();
        m_objButtonCommandList = Utility.FindTransform(m_transPauseMenu, "command_list_button").GetComponent<UIButton>();
        m_objButton_ButtonConfig = Utility.FindTransform(m_transPauseMenu, "button_config_button").GetComponent<UIButton>();
        m_objButtonSound = Utility.FindTransform(m_transPauseMenu, "sound_button").GetComponent<UIButton>();
        m_objButtonGameControllerConfig = Utility.FindTransform(m_transPauseMenu, "game_controller_help_button").GetComponent<UIButton>();
        // The controller help section is found under m_CM rather than inside the pause options
        // subtree, so ShowPauseMenu hides it as a separate step.
        m_transGameControllerHelpSection = Utility.FindTransform(m_CM, "game_controller_help");
        //Sound Items
        m_objSoundScroll = Utility.FindTransform(m_transSound, "sound_scroll").GetComponent<UIScrollList>();
        m_objMusicbarComp = Utility.FindTransform(m_objSoundScroll.transform, "music_slider").GetComponent<UISlider>();
        m_objSfxbarComp = Utility.FindTransform(m_objSoundScroll.transform, "sfx_slider").GetComponent<UISlider>();
        m_objCrowdbarComp = Utility.FindTransform(m_objSoundScroll.transform, "crowd_slider").GetComponent<UISlider>();       

        m_objCommandListScroll = Utility.FindTransform(m_transCommandList, "command_list_scroll").GetComponent<UIScrollList>();
        m_objButtonConfigScroll = Utility.FindTransform(m_transButtonConfig, "button_config_scroll").GetComponent<UIScrollList>();

        // GetComponentInChildren returns the first SpriteText found on the button or its
        // descendants, which serves as each button's label.
        m_objRestartText = m_transRestartLevel.GetComponentInChildren<SpriteText>();
        m_objQuitText = m_transMainMenu.GetComponentInChildren<SpriteText>();
        m_objButton_config_text = m_objButton_ButtonConfig.GetComponentInChildren<SpriteText>();
    }
    private void GetGlobalValuesFromPrefs()
    {
        // The saved int is cast straight to eButtonConfig. The same number is later used as a list
        // position when highlighting the layout.
        Globals.gButtoConfigSelected = (eButtonConfig)CustomPlayerPref.GetInt("CurrentButtonConfig");

        //Sound Section
        float volume = CustomPlayerPref.GetFloat("crowd_volume");
        // A stored 0 counts as no saved value, so the global keeps its current value. This is why
        // the slider handlers save 0.001 instead of an exact 0.
        if (volume != 0F)
        {
            Globals.gCrowdVol = volume;
        }

        volume = CustomPlayerPref.GetFloat("sfx_volume");
        if (volume != 0F)
        {
            Globals.gSFXVol = volume;
        }

        volume = CustomPlayerPref.GetFloat("music_volume");
        if (volume != 0F)
        {
            Globals.gMusicVol = volume;
        }
    }

    #region Callback Methods
    public void InitScreen()
    {
        // Prefs are loaded before anything else, so the slider values set further down reflect the
        // saved volumes.
        GetGlobalValuesFromPrefs();

        // Each option button routes to its own handler. The scroll list delegate fires for clicks
        // on any button config item.
        m_objButtonMainMenu.SetValueChangedDelegate(CallbackQuitBtnClicked);
        m_objButtonRestartLevel.SetValueChangedDelegate(ReloadLevel);        
        m_objBackButton.SetValueChangedDelegate(BackButtonClicked);
        m_objButtonCommandList.SetValueChangedDelegate(CommandListOptionClicked);
        m_objButton_ButtonConfig.SetValueChangedDelegate(ButtonConfigOptionClicked);
        m_objButtonGameControllerConfig.SetValueChangedDelegate(GameControllerOptionClicked);
        m_objButtonSound.SetValueChangedDelegate(SoundOptionClicked);
        m_objButtonConfigScroll.SetValueChangedDelegate(ButtonConfigScrollItemClicked);
        m_objButtonResume.SetValueChangedDelegate(ResumeLevel);

        // Both scroll lists are filled once, here. The button config builder also hides its panel
        // once it is filled.
        LoadandCreateCommandListScrollList();
        LoadandCreateButtonConfigScrollList();
        //init slider delegates
        UIScrollKnob knob = null;

        // Each slider gets two callbacks. The slider delegate stores the new volume in Globals and
        // prefs. The knob delegate, set to fire on RELEASE_OFF, plays a tap sound at the slider's
        // current value as a preview.
        m_objMusicbarComp.SetValueChangedDelegate(MusicVolumeChangeEvent);
        knob = m_objMusicbarComp.GetKnob();
        knob.SetValueChangedDelegate(MusicVolumeKnobStateChanged);
        knob.whenToInvoke = POINTER_INFO.INPUT_EVENT.RELEASE_OFF;
        knob = null;

        m_objSfxbarComp.SetValueChangedDelegate(SFXVolumeChangeEvent);
        knob = m_objSfxbarComp.GetKnob();
        knob.SetValueChangedDelegate(SFXVolumeKnobStateChanged);
        knob.whenToInvoke = POINTER_INFO.INPUT_EVENT.RELEASE_OFF;
        knob = null;

        m_objCrowdbarComp.SetValueChangedDelegate(CrowdVolumeChangeEvent);
        knob = m_objCrowdbarComp.GetKnob();
        knob.SetValueChangedDelegate(CrowdVolumeKnobStateChanged);
        knob.whenToInvoke = POINTER_INFO.INPUT_EVENT.RELEASE_OFF;
        knob = null;

        // The sliders start from the globals, which hold either the saved prefs or the values the
        // globals already had.
        m_objMusicbarComp.Value = Globals.gMusicVol;
        m_objSfxbarComp.Value = Globals.gSFXVol;
        m_objCrowdbarComp.Value = Globals.gCrowdVol;

        m_transSound.gameObject.SetActive(false);

        // Restart is locked for PvP, live events and daily battles, and for fights started from
        // the equalize warning popup. UpdateScreen re-evaluates the button every frame afterwards.
        if (FightDetails.Instance.m_eGamemodePlayed == eGameModes.PVP || FightDetails.Instance.m_eGamemodePlayed == eGameModes.LIVE_EVENTS || FightDetails.Instance.m_eGamemodePlayed == eGameModes.DAILYBATTLE ||Globals.gIsEqualizeFromWarningPopup)
        {
            m_objButtonRestartLevel.controlIsEnabled = false;
        }
    }
    /// <summary>
    /// An argument of 0 leaves the matching static index unchanged. For example, ShowScreen(2) sets
    /// the index to 2 but keeps the previous sub-index.
    /// </summary>
    public void ShowScreen(int index = 0, int subIndex = 0)
    {
        if (index != 0) { m_iIndex = index; }
        if (subIndex != 0) { m_iSubIndex = subIndex; }
        this.transform.gameObject.SetActive(true);

        // Fight controls are hidden while the menu is up, so they can't receive input behind the
        // popup.
        m_objInGameControllerHandle.HideControls();

        // The special-move tapping prompt and its background are hidden only once the tapping
        // phase has started.
        if (m_objInGameControllerHandle.GameEventsScreenHandle.m_objSpecialMoveQTEhandle.SpecialMoveTappingStart == true)
        {
            m_objInGameControllerHandle.GameEventsScreenHandle.m_objSpecialMoveQTEhandle.gameObject.SetActive(false);
            m_objInGameControllerHandle.GameEventsScreenHandle.m_objSpecialMoveTappingText_bg.gameObject.SetActive(false);
        }
        // The tutorial flag is recomputed on each show, so the Restart and Quit lock applies only
        // while that tutorial state holds.
        if (Globals.BYORTutorialModeActive == true && Globals.CurrTutorialState == eTutorialStates.MODESEL_FORCE_INTRO)
            isFtue = true;
        else
            isFtue = false;
        // The screen always opens on the main pause panel, whatever sub-panel was open when it was
        // last hidden.
        ShowPauseMenu();
    }

    public void HideScreen()
    {
        transform.gameObject.SetActive(false);
    }
    #region Update screen
    public void UpdateScreen()
    {      
        // Tag mode, live events and PvP disable Restart outright. The other modes are checked
        // against the battery only when a robot is selected.
        if (Globals.isTagMode || FightAnalysisData.Instance.FightModePlayed == eGameModes.LIVE_EVENTS || FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP)
        {
            m_objButtonRestartLevel.controlIsEnabled = false;
        }
        else if (SecureData.UserData.Instance.SelectedRobot != null)
        {
            // In this branch the battery cost and level come from the PvP energy core.
            // Practice-difficulty free sparring sets the cost to 0.
            if (FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP)
            {
                int iRequiredBattery = SecureData.UserData.Instance.PvPEnergyCore.BatteryRequiredForFight(FightAnalysisData.Instance.FightModePlayed);
                if (FightAnalysisData.Instance.FightModePlayed == eGameModes.FREESPARRING)
                {
                    if (CareerScreen.eSelDifficulty == eFreeSparringDifficulty.PRACTICE)
                    {
                        iRequiredBattery = 0;
                    }
                }

                // Restart is enabled only when the battery covers the cost and the fight is
                // neither a daily battle nor an equalize fight.
                if (SecureData.UserData.Instance.PvPEnergyCore.BatteryLevel >= iRequiredBattery && FightDetails.Instance.m_eGamemodePlayed != eGameModes.DAILYBATTLE && !Globals.gIsEqualizeFromWarningPopup)
                {
                    m_objButtonRestartLevel.controlIsEnabled = true;
                }
                else
                {
                    // When Restart is refused, the notification with ID 500 is cancelled. It is
                    // rescheduled only if the robot battery is empty, with the filling time
                    // multiplied by 1000 as its delay. The ID 400 notification is always cancelled
                    // and rescheduled with the full-battery wait multiplied by 1000.
                    int BatteryPushID2 = 500;
                    RGPushNotification.CancelLocalNotification(BatteryPushID2);//incase if any battery push is present.
                    if (SecureData.UserData.Instance.RobotBattery.BatteryLevel <= 0)
                    {
                        int fillingTimeInSeconds = SecureData.UserData.Instance.RobotBattery.GetBatteryLevelFillingTime * 1000;
                        PushNotificationData mData2 = new PushNotificationData(string.Empty, true);
                        mData2.title = string.Empty;
                        mData2.message = GetValueText("Local_Push_3");
                        mData2.pnid = BatteryPushID2;
                        RGPushNotification.ScheduleLocalNotification(mData2, fillingTimeInSeconds);
                    }
                    int BatteryPushID = 400;
                    int MapWaitTimeInSeconds = SecureData.UserData.Instance.RobotBattery.GiveFullBatteryWaitSecs() * 1000;
                    PushNotificationData mData = new PushNotificationData(string.Empty, true);
                    mData.title = string.Empty;
                    mData.message = GetValueText("Local_Push_2");
                    mData.pnid = BatteryPushID;
                    RGPushNotification.CancelLocalNotification(BatteryPushID);
                    RGPushNotification.ScheduleLocalNotification(mData, MapWaitTimeInSeconds);
                    m_objButtonRestartLevel.controlIsEnabled = false;
                }
            }
            else
            {
                // These are the same rules as above, but the cost and level come from the robot
                // battery. Example: a cost of 2 with a level of 3 enables Restart, while a level
                // of 1 disables it and reschedules the notifications. A cost of 0 lets any level
                // of 0 or more pass.
                int iRequiredBattery = SecureData.UserData.Instance.RobotBattery.BatteryRequiredForFight(FightAnalysisData.Instance.FightModePlayed);
                if (FightAnalysisData.Instance.FightModePlayed == eGameModes.FREESPARRING)
                {
                    if (CareerScreen.eSelDifficulty == eFreeSparringDifficulty.PRACTICE)
                    {
                        iRequiredBattery = 0;
                    }
                }

                if (SecureData.UserData.Instance.RobotBattery.BatteryLevel >= iRequiredBattery && FightDetails.Instance.m_eGamemodePlayed != eGameModes.DAILYBATTLE && !Globals.gIsEqualizeFromWarningPopup)
                {
                    m_objButtonRestartLevel.controlIsEnabled = true;
                }
                else
                {
                    int BatteryPushID2 = 500;
                    RGPushNotification.CancelLocalNotification(BatteryPushID2);//incase if any battery push is present.
                    if (SecureData.UserData.Instance.RobotBattery.BatteryLevel <= 0)
                    {
                        int fillingTimeInSeconds = SecureData.UserData.Instance.RobotBattery.GetBatteryLevelFillingTime * 1000;
                        PushNotificationData mData2 = new PushNotificationData(string.Empty, true);
                        mData2.title = string.Empty;
                        mData2.message = GetValueText("Local_Push_3");
                        mData2.pnid = BatteryPushID2;
                        RGPushNotification.ScheduleLocalNotification(mData2, fillingTimeInSeconds);
                    }
                    int BatteryPushID = 400;
                    int MapWaitTimeInSeconds = SecureData.UserData.Instance.RobotBattery.GiveFullBatteryWaitSecs() * 1000;
                    PushNotificationData mData = new PushNotificationData(string.Empty, true);
                    mData.title = string.Empty;
                    mData.message = GetValueText("Local_Push_2");
                    mData.pnid = BatteryPushID;
                    RGPushNotification.CancelLocalNotification(BatteryPushID);
                    RGPushNotification.ScheduleLocalNotification(mData, MapWaitTimeInSeconds);
                    m_objButtonRestartLevel.controlIsEnabled = false;
                }
            }
            // Here the tutorial lock applies only inside this branch, that is, only when a robot
            // is selected and the mode is not tag, live events or PvP.
            if (isFtue)
            {
                m_objButtonRestartLevel.controlIsEnabled = false;
                m_objButtonMainMenu.controlIsEnabled = false;
            }
        }
        
    }
    #endregion Update screen
    #region
    /// <summary>
    /// ShowPanel and HidePanel have empty bodies, so calling them has no effect.
    /// </summary>
    public void ShowPanel(string strPanelName)
    {
    }

    public void HidePanel()
    {
    }
    #endregion
    #endregion Callback Methods

    /// <summary>
    /// Gets the back screen name.
    /// </summary>
    /// <returns>The back screen name.</returns>
	public string GetBackScreenName()
	{
		// Always returns an empty string.
		return "";
	}
    public int GetIndex() { return m_iIndex; }
    public int GetSubIndex() { return m_iSubIndex; }

    /// <summary>
    /// During a tutorial at notification TN_2 or earlier, the level reloads at once and skips the
    /// tappable buff popup.
    /// </summary>
    void ReloadLevel(IUIObject obj)
    {
        if (Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification <= eTutorialNotification.TN_2)
        {
            curPauseSubMenuType = ePauseSubMenuTypes.NONE;
            m_objInGameControllerHandle._ReloadLevel(false);
            return;
        }
        // When no tappable buff has been chosen (INVALID), the pause screen is hidden and the buff
        // popup is shown instead of reloading. Once a buff is set, the level reloads directly.
        if (SecureData.UserData.Instance.CurrentTappableBuff == eTappableBuff.INVALID)
        {
            SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
            m_objInGameControllerHandle.HideScreen("PauseMenuScreen");
            m_objInGameControllerHandle.ShowInGameCustomPopUp(eInGameCustomPopUp.TAPPABLE_BUFF);
        }
        else
        {
            m_objInGameControllerHandle._ReloadLevel(false);
        }
    }

    /// <summary>
    /// Picks the exit path from the mode: a confirmation popup in tag mode, and result screens for
    /// live events and PvP. Challenge fights go to the challenge screen, and everything else goes
    /// to the main menu.
    /// </summary>
    void CallbackQuitBtnClicked(IUIObject obj)
    {
        if (Globals.isTagMode)
        {
            // CallBackQuitGame handles the answer: yes continues to GotoMainMenu, and no or close
            // returns to the pause menu.
            ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, GetValueText("load_next_team_double_confirm_title"), GetValueText("load_next_team_double_confirm_description"), CallBackQuitGame);
        }
        else if (FightAnalysisData.Instance.FightModePlayed == eGameModes.LIVE_EVENTS)
        {
            GotoEventResult(obj);
        }
        else if (FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP)
        {
            GotoPVPResult(obj);
        }
        else if (FightAnalysisData.Instance.FightModePlayed == eGameModes.CHALLENGE)
        {
            GotoChallengeScreen(obj);
        }
        else
        {
            GotoMainMenu(obj);
        }
    }

    /// <summary>
    /// Unlike the other exits, this one sets no game state, loading type or buff reset. It only
    /// sets the target screen and scene, then loads "Loading".
    /// </summary>
    private void GotoChallengeScreen(IUIObject obj)
    {
         
        Globals.LastScreenInfo.CurrentScreen = "challenge_screen_new";
        Globals.NextLeveltoLoad = "Menu3Dscene";
        Application.LoadLevel("Loading");
    }

    private void GotoMainMenu(IUIObject obj)
    {
        // Clears the equalize flag and resets the player robot's upgrade-based values before
        // choosing a destination.
        Globals.gIsEqualizeFromWarningPopup = false;
        Globals.playerRobot.ResetUpgradeBasedAPS();
        if (Globals.isTagMode)
        {
            FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
            TagProgressionController.Instance.rosterPtr = 0;
            TagProgressionController.Instance.TagMatchEndTime = 0;
            // Sets ladder progress back to the current checkpoint, resets roster robot health, and
            // clears reward boxes and the tag team before returning to the tag map.
            TagProgressionController.Instance.ladderProgress = TagProgressionController.Instance.currentCheckPoint;
            TagProgressionController.Instance.ResetRosterRobotstHelth();
            RewardSystem.Instance.m_PlayerRewardBoxes.Clear();
            TagTeamController.GetInstance().Clear();
            GameStateMachine.SetState(GameState.Init);
            Globals.LastScreenInfo.Contoller = 5;
            Globals.LastScreenInfo.CurrentScreen = "TagMapScreen";
            Globals.NextLeveltoLoad = "TagTeamScene";
        }
        else if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
        {
            // used to load the entire custom robot data when we go to builder screen for editing

            MainController.m_objCustomRobotData = CustomRobotHandler.Instance.GetCustomRobotInfo(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotSlot);
            // For a custom robot, its full data is loaded into MainController and edit mode is
            // flagged before the career screen is targeted.
            MainController.bIsEditRobot = true;
            Globals.LastScreenInfo.CurrentScreen = "CareerScreen";
            Globals.NextLeveltoLoad = "Menu3Dscene";
        }
        else
        {
            Globals.LastScreenInfo.CurrentScreen = "CareerScreen";
            Globals.NextLeveltoLoad = "Menu3Dscene";
        }
        // A tinker buff whose life is over is cleared to INVALID before the scene changes.
        if (SecureData.UserData.Instance.bIsBuffLifeOver())
        {
            if (Debug.isDebugBuild)
                Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!BUFF LIFE OVER");
            SecureData.UserData.Instance.CurrentTinkerBuff = eBuff.INVALID;
        }
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        GameStateMachine.SetState(GameState.Init);



        // Tag mode uses LOADING8 for its loading screen, and every other mode here uses LOADING3.
        if (Globals.isTagMode)
            Globals.eCurrLoadingType = eLoadingType.LOADING8;
        else
            Globals.eCurrLoadingType = eLoadingType.LOADING3;

        Application.LoadLevel("Loading");

        // The analytics event is sent after the LoadLevel call, in the same method call.
        if (Globals.gRGAEnable)
        {
            SendRGAEvent("Quit");
        }
    }
    void GotoPVPResult(IUIObject obj)
    {
        // The mod for the current fight number is consumed before the result list is padded.
        ModSystem.Instance.ConsumeMod(PvPController.Instance.currentFightData.m_currFightNo);
        // Adds a 0 result for each fight not yet played. For example, with m_currFightNo 1 and a
        // mode whose int value is 3, the loop runs for i = 1 and 2 and adds two zeros.
        for (int i = PvPController.Instance.currentFightData.m_currFightNo; i < (int)PvPController.Instance.currentFightData.m_eSelectedPVPMode; i++)
        {
            PvPController.Instance.currentFightData.m_listResult.Add(0);
        }
        // CalculateResult runs after the padding, so it sees an entry for every fight in the mode.
        // The opponent is then recorded as the winner.
        PvPController.Instance.CalculateResult();


        PVPResultScreen.bIsFirstTime = true;
        FightAnalysisData.Instance.FightModePlayed = eGameModes.PVP;
        FightAnalysisData.Instance.PlayerWon = ePlayerType.OPPONENT_ROBOT;
        GameStateMachine.SetState(GameState.Init);
        
        Globals.LastScreenInfo.Contoller = 7;
        Globals.LastScreenInfo.CurrentScreen = "pvp_result_screen";
        Globals.NextLeveltoLoad = "PVPScene";

        if (SecureData.UserData.Instance.bIsBuffLifeOver())
            SecureData.UserData.Instance.CurrentTinkerBuff = eBuff.INVALID;

        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        Globals.eCurrLoadingType = eLoadingType.LOADING11;
        Application.LoadLevel("Loading");
    }

    void GotoEventResult(IUIObject obj)
    {
        EventResultScreen.bIsFirstTime = true;
        FightAnalysisData.Instance.FightModePlayed = eGameModes.LIVE_EVENTS;
        FightAnalysisData.Instance.PlayerWon = ePlayerType.OPPONENT_ROBOT;
        // Current and max health for both fighters are recorded before the remaining user health
        // is passed to the live events controller.
        FightAnalysisData.Instance.SetHealthStatus(ePlayerType.USER_ROBOT,
            m_objInGameControllerHandle.m_acPlayer.HealthSystemReference.CurrentHealth,
            m_objInGameControllerHandle.m_acOpponent.HealthSystemReference.CurrentHealth,
            m_objInGameControllerHandle.m_acPlayer.HealthSystemReference.MaxHealth,
            m_objInGameControllerHandle.m_acOpponent.HealthSystemReference.MaxHealth);

        // store the remaining health.
        LiveEventsController.Instance.AssignRemainingHealth(FightAnalysisData.Instance.m_objUserRobotAnalysisData.HealthRemaining);

        GameStateMachine.SetState(GameState.Init);
        Globals.LastScreenInfo.Contoller = 6;
        Globals.LastScreenInfo.CurrentScreen = "EventResultScreen";
        Globals.NextLeveltoLoad = "LiveEventsScene";

        if (SecureData.UserData.Instance.bIsBuffLifeOver())
            SecureData.UserData.Instance.CurrentTinkerBuff = eBuff.INVALID;

        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        Globals.eCurrLoadingType = eLoadingType.LOADING8;

        Application.LoadLevel("Loading");

        if (Globals.gRGAEnable)
        {
            SendRGAEvent("Quit");
        }
    }

    void CallBackQuitGame(IUIObject obj)
    {
        // The answer is chosen by the pressed button's name. Names other than the three listed do
        // nothing.
        switch (obj.name)
        {
            case "no_button":
            case "popup_close_btn":
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                ClosePopUpMessage();
                // The popup is closed first, and then the pause screen is reopened through the
                // in-game controller, so the player lands back on the paused menu.
                GoBackToPauseMenuScreen();
                break;

            case "yes_button":
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
                GotoMainMenu(null);
                break;
        }
    }

    void GoBackToPauseMenuScreen()
    {
        if(Debug.isDebugBuild)
            Debug.Log("GoBackToPauseMenuScreen");

        m_objInGameControllerHandle.ShowScreen("PauseMenuScreen");
    }

    void ResumeLevel(IUIObject obj)
    {
        curPauseSubMenuType = ePauseSubMenuTypes.NONE;
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objInGameControllerHandle.MusicControlHandle.Resume();
        m_objInGameControllerHandle.CrowdSFXManagerHandle.PlaySound(CrowdSoundEffect.Crowd_Intro);
        // Restores the time scale to Console.TimeScaleValue.
        Time.timeScale = Console.TimeScaleValue;

        // The first tutorial notification returns to the tutorial screen. After the countdown it
        // returns to the HUD, and before it the pause screen is simply hidden.
        if (Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
            m_objInGameControllerHandle.ShowScreen("IngameTutorialScreen");
        }
        else if (m_objInGameControllerHandle.m_bCountDownTimerOver == true)
        {
            m_objInGameControllerHandle.ShowScreen("HUD");
        }
        else
        {
            HideScreen(); 
        }

        // The state becomes Fight_With_AI on every resume path, including the tutorial one.
        GameStateMachine.SetState(GameState.Fight_With_AI);

        if (Globals.gRGAEnable == true)
        {
            SendRGAEvent("Resume");
        }
    }

    void BackButtonClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
            // ShowPauseMenu hides every sub-panel and the back button, so one handler serves all
            // sub-panels.
            ShowPauseMenu();
    }

    void CommandListOptionClicked(IUIObject obj)
    {
        curPauseSubMenuType = ePauseSubMenuTypes.COMMAND_LIST;
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objPopupHeader.Text = GetValueText("command_list_text");
        m_transPauseMenu.gameObject.SetActive(false);
        m_transBack.gameObject.SetActive(true);
        m_transCommandList.gameObject.SetActive(true);
        // Records that the command list was opened from the pause menu.
        Globals.bIsCmdBtnClickedInPauseMenu = true;
        if (Globals.gRGAEnable == true)
        {
            SendRGAEvent("Command_List");
        }
    }
	
	/// <summary>
	/// Sets the current achievement to NoOfAchievement whenever it holds any other value.
	/// </summary>
	void AchievementCallBACK()
	{
		if( Achievement.Instance.m_eCurrAchievment != eAchievement.NoOfAchievement )
		{
			Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
		}
	}

    void SoundOptionClicked(IUIObject obj)
    {
        curPauseSubMenuType = ePauseSubMenuTypes.SOUND_SETTING;
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objPopupHeader.Text = GetValueText("sound_text");
        m_transPauseMenu.gameObject.SetActive(false);
        m_transBack.gameObject.SetActive(true);
        m_transSound.gameObject.SetActive(true);
        if (Globals.gRGAEnable == true)
        {
            SendRGAEvent("Sound");
        }
    }

    void ButtonConfigOptionClicked(IUIObject obj)
    {
        curPauseSubMenuType = ePauseSubMenuTypes.BUTTON_CONFIG;
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objPopupHeader.Text = GetValueText("button_config_text");
        m_transPauseMenu.gameObject.SetActive(false);
        m_transBack.gameObject.SetActive(true);
        m_transButtonConfig.gameObject.SetActive(true);
        // Highlights the saved layout each time the panel opens, so the list reflects the current
        // global.
        HighlightSelectedButtonConfig((int)Globals.gButtoConfigSelected);
        if (Globals.gRGAEnable == true)
        {
            SendRGAEvent("Button_Config");
        }
    }

    void GameControllerOptionClicked(IUIObject obj)
    {
        // Marks the sub-menu as BUTTON_CONFIG and leaves the header text unchanged.
        curPauseSubMenuType = ePauseSubMenuTypes.BUTTON_CONFIG;
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_transPauseMenu.gameObject.SetActive(false);
        m_transGameControllerHelpSection.gameObject.SetActive(true);
        m_transBack.gameObject.SetActive(true);

    }

    /// <summary>
    /// Sets the state to GamePaused and hides every sub-panel before the main options are shown.
    /// </summary>
    private void ShowPauseMenu()
    {
        curPauseSubMenuType = ePauseSubMenuTypes.PAUSE_MENU;
        GameStateMachine.SetState(GameState.GamePaused);
        m_objPopupHeader.Text = GetValueText("game_paused_text");
        m_transBack.gameObject.SetActive(false);
        m_transPauseMenu.gameObject.SetActive(true);
        m_transButtonConfig.gameObject.SetActive(false);
        m_transGameControllerHelpSection.gameObject.SetActive(false);
        m_transSound.gameObject.SetActive(false);
        m_transCommandList.gameObject.SetActive(false);

        // With a game controller connected, the controller help button replaces the button config
        // option, so only one of the two is ever visible.
        if (BaseScreen.MyGameController.IsGameControllerConnected)
        {
            m_objButtonGameControllerConfig.gameObject.SetActive(true);
            m_objButton_ButtonConfig.gameObject.SetActive(false);
        }
        else
        {
            m_objButtonGameControllerConfig.gameObject.SetActive(false);
            m_objButton_ButtonConfig.gameObject.SetActive(true);
        }
        // Uses the same Restart rules as UpdateScreen but touches no notifications.
        if (Globals.isTagMode || FightAnalysisData.Instance.FightModePlayed == eGameModes.LIVE_EVENTS || FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP)
        {
            m_objButtonRestartLevel.controlIsEnabled = false;
        }
        else if (SecureData.UserData.Instance.SelectedRobot != null)
        {
            if (FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP)
            {
                int iRequiredBattery = SecureData.UserData.Instance.PvPEnergyCore.BatteryRequiredForFight(FightAnalysisData.Instance.FightModePlayed);
                if (FightAnalysisData.Instance.FightModePlayed == eGameModes.FREESPARRING)
                {
                    if (CareerScreen.eSelDifficulty == eFreeSparringDifficulty.PRACTICE)
                    {
                        iRequiredBattery = 0;
                    }
                }

				if (SecureData.UserData.Instance.PvPEnergyCore.BatteryLevel >= iRequiredBattery && FightDetails.Instance.m_eGamemodePlayed != eGameModes.DAILYBATTLE && !Globals.gIsEqualizeFromWarningPopup)
                {
                    m_objButtonRestartLevel.controlIsEnabled = true;
                }
                else
                {
                    m_objButtonRestartLevel.controlIsEnabled = false;                   
                }
            }
            else
            {
                int iRequiredBattery = SecureData.UserData.Instance.RobotBattery.BatteryRequiredForFight(FightAnalysisData.Instance.FightModePlayed);
                if (FightAnalysisData.Instance.FightModePlayed == eGameModes.FREESPARRING)
                {
                    if (CareerScreen.eSelDifficulty == eFreeSparringDifficulty.PRACTICE)
                    {
                        iRequiredBattery = 0;
                    }
                }

                if (SecureData.UserData.Instance.RobotBattery.BatteryLevel >= iRequiredBattery && FightDetails.Instance.m_eGamemodePlayed != eGameModes.DAILYBATTLE && !Globals.gIsEqualizeFromWarningPopup)
                {
                    m_objButtonRestartLevel.controlIsEnabled = true;
                }
                else
                {
                    m_objButtonRestartLevel.controlIsEnabled = false;
                }
            }
        }
        // Here the tutorial lock applies whether or not a robot is selected.
        if (isFtue)
        {
            m_objButtonRestartLevel.controlIsEnabled = false;
            m_objButtonMainMenu.controlIsEnabled = false;
        }
    }

   

    /// <summary>
    /// Each CommandList entry becomes one scroll item: a bold yellow title, an optional grey move
    /// name per move, and a centred row of move-icon prefabs. The vertical offsets below space
    /// these rows.
    /// </summary>
    void LoadandCreateCommandListScrollList()
    {
        float VOFFSET_PADDING = 1.6875f;
        float VOFFSET = 1.28125f;
        float VOFFSE_PADDING1 = 1.4875f;
        float VOFFSE_PADDING2 = 1.8875f;
        float HOFFSE_PADDING = 0.75f;
        // read_file_obj supplies the command entries, their moves and each move's node tokens.
        Command_List read_file_obj = new Command_List();
        
        GameObject moveImage;
        for (int i = 0; i < read_file_obj.CommandList.Count; i++)
        {
            float px = 0;
            float py = 0;
            Vector3 position = Vector3.zero;
            GameObject item_container = new GameObject(read_file_obj.CommandList[i].CommandName);
            item_container.transform.position = Vector3.zero;
            item_container.AddComponent<UIListItemContainer>();
            GameObject command_name = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/empty_label_bold_item"));
            command_name.name = read_file_obj.CommandList[i].CommandName;
            BaseScreen.ChangSpriteTextObject(command_name);
            // A command named "empty" gets blank text. Other names are used as keys for
            // GetValueText.
            if (command_name.name == "empty")
                command_name.GetComponent<SpriteText>().Text = string.Empty;
            else
                command_name.GetComponent<SpriteText>().Text = GetValueText(command_name.name);
            command_name.GetComponent<SpriteText>().SetColor(Color.yellow);
            float CharacterSize = GetFontSizeofText(command_name.name);
            // A size of 0 from GetFontSizeofText leaves the prefab's own character size.
            if (CharacterSize != 0)
            {
                command_name.GetComponent<SpriteText>().SetCharacterSize(CharacterSize);
            }
            command_name.transform.parent = item_container.transform;
            for (int j = 0; j < read_file_obj.CommandList[i].CommandMoves.Count; j++)
            {
                px = 0;
                position.x = px;
                GameObject move_name = null;
               
                if (!string.IsNullOrEmpty(read_file_obj.CommandList[i].CommandMoves[j].MoveName))
                {
                    move_name = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/empty_label_item"));
                    move_name.name = read_file_obj.CommandList[i].CommandMoves[j].MoveName;
                    move_name.GetComponent<SpriteText>().Text = GetValueText(move_name.name);
                    move_name.GetComponent<SpriteText>().SetColor(Color.grey);
                    float MoveNameFontSize = GetFontSizeofText(move_name.name);
                    if (MoveNameFontSize != 0)
                    {
                        move_name.GetComponent<SpriteText>().SetCharacterSize(MoveNameFontSize);
                    }
                    // Trace with py starting at 0 for each command: for a named first move, py is
                    // -1.28125 for the name, then -2.76875 for its icons after the padding below.
                    // A named second move then goes to -4.65625, with icons at -6.14375.
                    if(j==0)
                    {
                        py += -VOFFSET;
                    }
                    else
                        py += -VOFFSE_PADDING2;
                    position.y = py;
                    move_name.transform.position = position;
                    move_name.transform.parent = command_name.transform;
                }
                
                // A move without a name drops by 1.6875 before its icons. A named one drops by
                // 1.4875 below its name.
                if (move_name == null)
                {
                    py += -VOFFSET_PADDING;
                    position.y = py;
                }
                else
                {
                    py += -VOFFSE_PADDING1;
                    position.y = py;
                }
                GameObject move_group = new GameObject();
                move_group.transform.position = Vector3.zero;

                for (int k = 0; k < read_file_obj.CommandList[i].CommandMoves[j].GetMoveNodeList.Count; k++)
                {
                    string movement = string.Empty;

                    // The tokens "+" and "." map to the prefab names "plus" and "dot". Any other
                    // token is used as the prefab name as is.
                    switch (read_file_obj.CommandList[i].CommandMoves[j].GetMoveNodeList[k])
                    {
                        case "+":movement = "plus";
                            break;
                        case ".":movement = "dot";
                            break;
                        default : movement = read_file_obj.CommandList[i].CommandMoves[j].GetMoveNodeList[k];
                            break;
                    }
                    moveImage = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/options/command_list/" + movement));
                    moveImage.name = movement;
                    moveImage.transform.position = position;
                    // px advances by each icon's width, so the icons sit side by side starting at
                    // x = 0.
                    px += moveImage.GetComponent<UIButton>().width;
                    position.x = px;
                    moveImage.transform.parent = move_group.transform;
                 
                }
                float move_group_width = 0;
                for (int x = 0; x < move_group.transform.GetChildCount(); x++)
                {
                    move_group_width += move_group.transform.GetChild(x).GetComponent<UIButton>().width;
                }
                // Shifts the whole row left by half its total width to centre it. For example,
                // icon widths of 2, 1 and 2 give a total of 5, so the group moves to x = -2.5.
                move_group.transform.localPosition = new Vector3(-(move_group_width / 2), 0, move_group.transform.localPosition.z);
                move_group.name = "MoveNodeList";
                // The icon row is attached under its move name when there is one, and directly
                // under the command title otherwise.
                if (move_name != null)
                {
                    move_group.transform.parent = move_name.transform;
                }
                else
                {
                    move_group.transform.parent = command_name.transform;
                }
            }
            m_objCommandListScroll.AddItem(item_container);
        }
        // Positions are recomputed once after all items are added.
        m_objCommandListScroll.RepositionItems();
    }

    private void MusicVolumeChangeEvent(IUIObject obj)
    {
        if (m_objMusicbarComp == null)
        {
            return;
        }

        Globals.gMusicVol = m_objMusicbarComp.Value;

        // A volume of 0 is saved as 0.001, because GetGlobalValuesFromPrefs treats a stored 0 as
        // unset and would ignore a muted setting.
        if (Globals.gMusicVol == 0)
        {
            Globals.gMusicVol = 0.001f;
        }

        CustomPlayerPref.SetFloat("music_volume", Globals.gMusicVol, true);
    }

    private void MusicVolumeKnobStateChanged(IUIObject obj)
    {
        // Plays the slider tap at the slider's own value, so the player hears the chosen level.
        SoundMangerHandle.PlaySoundwithVolume(SoundEffect.Button_Tap_Slider, m_objMusicbarComp.Value);
    }


    private void SFXVolumeChangeEvent(IUIObject obj)
    {
        if (m_objSfxbarComp == null)
        {
            return;
        }

        Globals.gSFXVol = m_objSfxbarComp.Value;

        // As with music, a muted 0 becomes 0.001 so the saved value still loads.
        if (Globals.gSFXVol == 0)
        {
            Globals.gSFXVol = 0.001f;
        }

        CustomPlayerPref.SetFloat("sfx_volume", Globals.gSFXVol, true);
    }

    private void SFXVolumeKnobStateChanged(IUIObject obj)
    {
        SoundMangerHandle.PlaySoundwithVolume(SoundEffect.Button_Tap_Slider, m_objSfxbarComp.Value);
    }

    private void CrowdVolumeChangeEvent(IUIObject obj)
    {
        if (m_objCrowdbarComp == null)
        {
            return;
        }

        Globals.gCrowdVol = m_objCrowdbarComp.Value;

        // The same 0-to-0.001 rule keeps a muted crowd volume loadable from prefs.
        if (Globals.gCrowdVol == 0)
        {
            Globals.gCrowdVol = 0.001f;
        }

        CustomPlayerPref.SetFloat("crowd_volume", Globals.gCrowdVol, true);

    }

    private void CrowdVolumeKnobStateChanged(IUIObject obj)
    {
        SoundMangerHandle.PlaySoundwithVolume(SoundEffect.Button_Tap_Slider, m_objCrowdbarComp.Value);
    }
    
    void LoadandCreateButtonConfigScrollList()
    {
        // Reads the data asset line by line. Lines starting with "#" and empty lines are skipped.
        var datafile = AssetBundles.LoadResource("data/button_config_items") as TextAsset;
        var lines = datafile.text.Split('\n');
        int i = 1;
        foreach (var line in lines) 
        {
            // skip the commented lines (starting with #)
            if (line.StartsWith("#") == false && line != string.Empty)
            {
                // Only the first comma-separated token is used. It names the prefab under the
                // button_config folder, the container and the button.
                var tokens = line.Split(',');

                GameObject item_container = new GameObject(tokens[0]);
                item_container.transform.position = Vector3.zero;
                UIListItemContainer listContainer = item_container.AddComponent<UIListItemContainer>();
                GameObject button_option = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/options/button_config/" + tokens[0]));
                button_option.name = tokens[0];
                m_objButtonConfigToggleOptions.Add(button_option.GetComponent<UIRadioBtn>());
                // Every layout button gets radio group 3, so they act as one exclusive group.
                button_option.GetComponent<UIRadioBtn>().radioGroup = 3;
                button_option.transform.parent = item_container.transform;
                // The visible number counts only the lines that were kept. For example, a file of
                // a comment line followed by two entries labels those entries 1 and 2.
                Utility.FindTransform(button_option.transform, "config_No").GetComponent<SpriteText>().Text = i.ToString();
                m_objButtonConfigScroll.AddItem(item_container);
               
                i++;
            }
        }
        m_objButtonConfigScroll.RepositionItems();

        // The panel starts hidden, and ButtonConfigOptionClicked shows it.
        m_transButtonConfig.gameObject.SetActive(false);
    }

    void HighlightSelectedButtonConfig(int index)
    {
        // Sets the radio button at the given position on and every other one off. An index past
        // the list end leaves all of them off.
        for (int i = 0; i < m_objButtonConfigToggleOptions.Count; i++)
        {
            UIRadioBtn uiButton = m_objButtonConfigToggleOptions[i];

            if (i == index)
            {
                uiButton.Value = true;
                // Scrolls to the global's value. Both callers set that global to this same index
                // first.
                m_objButtonConfigScroll.ScrollToItem((int)Globals.gButtoConfigSelected, SCROLL_DELAY);
            }
            else
            {
                uiButton.Value = false;
            }
        }
    }

    void ButtonConfigScrollItemClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // The clicked control's parent holds the UIListItemContainer. Its Index is taken as the
        // layout, highlighted, and saved to "CurrentButtonConfig".
        UIListItemContainer listItemContainer = m_objButtonConfigScroll.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();

        if (listItemContainer != null)
        {
            Globals.gButtoConfigSelected = (eButtonConfig)listItemContainer.Index;
            HighlightSelectedButtonConfig(listItemContainer.Index);
            CustomPlayerPref.SetInt("CurrentButtonConfig", (int)Globals.gButtoConfigSelected, true);
        }
    }

    void SendRGAEvent(string PauseEvent)
    {
        // Challenge fights report through ChallengesRGA. Other modes build a semicolon-separated
        // value for the analytics manager.
        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.CHALLENGE)
        {
            ChallengesRGA.SendRGA("Challenges_Fight_Pause", PauseEvent);
        }
        else
        {
            string ladderno = string.Empty;
            string evtName = string.Empty;
            string evtvalue = string.Empty;
            StringBuilder sb = new StringBuilder();

            string userrobname;
            // A custom player robot is reported as "Custom_" plus its slot, and other robots by
            // their lowercased name. The opponent uses its lowercased display or robot name.
            if (Globals.playerRobot.IsCustomRobot)
            {
                userrobname = "Custom_" + Globals.playerRobot.CustomRobotData.CustomRobotSlot;
            }
            else
            {
                userrobname = Globals.playerRobot.RobotName.ToLower();
            }

            string oppponrobot;
            if (Globals.opponentRobot.IsCustomRobot)
            {
                oppponrobot = Globals.opponentRobot.CustomRobotData.CustomRobotDisplayName.ToLower();
            }
            else
            {
                oppponrobot = Globals.opponentRobot.RobotName.ToLower();
            }

            switch (FightAnalysisData.Instance.FightModePlayed)
            {
                case eGameModes.FREESPARRING:
                    evtName = "FS_Fight_Pause";

                    string robotandWeight = string.Empty;
                    switch (CareerScreen.eSelDifficulty)
                    {
                        case eFreeSparringDifficulty.PRACTICE:
                            // The tier shown is FightTier + 1. For example, FightTier 1 on MEDIUM
                            // with a custom robot in slot 2 resuming gives
                            // "R2_Amateur;Custom_2;<opponent>;Resume".
                            robotandWeight = "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Practice";
                            break;

                        case eFreeSparringDifficulty.EASY:
                            robotandWeight = "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Rookie";
                            break;

                        case eFreeSparringDifficulty.MEDIUM:
                            robotandWeight = "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Amateur";
                            break;

                        case eFreeSparringDifficulty.HARD:
                            robotandWeight = "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Pro";
                            break;
                    }

                    sb.Append(robotandWeight);
                    sb.Append(";");
                    sb.Append(userrobname);
                    sb.Append(";");
                    sb.Append(oppponrobot);
                    sb.Append(";");
                    sb.Append(PauseEvent);
                    evtvalue = sb.ToString();
                    break;

                case eGameModes.LADDER:
                    eTier eselectedweight = (eTier)FightAnalysisData.Instance.FightTier;
                    // The ladder number is the saved "CurrentLadderNo" value for the tier name
                    // plus 1. For example, a stored 0 reports "_Fight_1".
                    ladderno = ((int)(CustomPlayerPref.GetInt("CurrentLadderNo" + eselectedweight.ToString())) + 1).ToString();
                    evtName = "TA_Fight_Pause";
                    string ta_fight_value = "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() +
                               "_Fight_" + ladderno;

                    sb.Append(ta_fight_value);
                    sb.Append(";");
                    sb.Append(userrobname);
                    sb.Append(";");
                    sb.Append(oppponrobot);
                    sb.Append(";");
                    sb.Append(PauseEvent);
                    evtvalue = sb.ToString();
                    break;

                case eGameModes.TOURNAMENT:
                    // The fight number is the selected tournament fight plus 1.
                    ladderno = (Tournament.Instance.SelectedTournamentFight + 1).ToString();
                    evtName = "Ch_Fight_Pause";

                    string robot_fight_value = "R" + (FightAnalysisData.Instance.FightTier + 1).ToString() +
                               "_Fight_" + ladderno;
                    sb.Append(robot_fight_value);
                    sb.Append(";");
                    sb.Append(userrobname);
                    sb.Append(";");
                    sb.Append(oppponrobot);
                    sb.Append(";");
                    sb.Append(PauseEvent);
                    evtvalue = sb.ToString();
                    break;
            }
            // Modes not matched above send an empty event name and value.
            RalletecMobileAnalyticsManager.getInstance().SendEvent(evtName, evtvalue, string.Empty, string.Empty, string.Empty);
        }
    }
    #endregion PRIVATE METHODS 
}
