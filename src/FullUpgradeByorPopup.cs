/*
 * Lets the player pick one of three custom ability bonuses for the selected robot and then starts
 * the fight. Start caches the popup's child widgets by name and wires the fight, close and three
 * radio buttons. ShowScreen has to run after that, because it resets the radios, fills in the
 * texts and disables the fight button. Picking a radio writes the matching eRobotAbility to the
 * selected robot and enables fighting. The fight button hides the popup and spends battery outside
 * the forced tutorial step, and two seconds later Fight loads the Loading scene with the arena for
 * the current game mode.
 */
using UnityEngine;

public class FullUpgradeByorPopup : PopupMessageScreen
{
    /// <summary>
    /// Filled only when still null, by finding the "MainUIController" object; used to hide this
    /// popup, pick arena names and check for new arenas.
    /// </summary>
    MainController m_objMainControllerHandle = null;
    UIButton m_objFightButton;
    UIButton m_objCloseButton;
    UIRadioBtn m_objIncreased_hp_toggle_button;
    UIRadioBtn m_objIncreased_damage_toggle_button;
    UIRadioBtn m_objincreased_sp_damage_toggle_button;
    SpriteText m_objFightText;
    SpriteText m_objUpgradeByorHeaderText;
    SpriteText m_objUpgradeByorSubHeaderText;
    SpriteText increased_hp_msg_text;
    SpriteText increased_damage_msg_text;
    SpriteText increased_sp_damage_msg_text;

    void Start()
    {
        base.Start();
        // Handles must be fetched before InitScreen, because InitScreen registers delegates on
        // those same buttons; a missing child makes GetComponent throw here.
        GetAllHandler();
        InitScreen();
    }

    void Update()
    {
    }

    void GetAllHandler()
    {
        /// get MainControllerHandle
        if (m_objMainControllerHandle == null)
        {
            m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
        }

        /// get Action Buttons handle
        m_objCloseButton = m_CM.Find("popup_bg_header/popup_close_btn").GetComponent<UIButton>();
        // With the close button hidden, the player can only leave this popup by choosing an
        // ability and fighting.
        m_objCloseButton.gameObject.SetActive(false);


        /// get Upgrade Byor Header text handle
        m_objUpgradeByorHeaderText = m_CM.Find("popup_bg_header/popup_header_text").GetComponent<SpriteText>();
        m_objUpgradeByorSubHeaderText = Utility.FindTransform(m_CM, "popup_msg_text").GetComponent<SpriteText>();

        m_objIncreased_hp_toggle_button = Utility.FindTransform(m_CM, "increased_hp_toggle_button").GetComponent<UIRadioBtn>();
        // Each message text is a direct child of its radio button, which lets CheckBox_Clicked
        // recolor it through GetComponentInChildren.
        increased_hp_msg_text = m_objIncreased_hp_toggle_button.transform.Find("increased_hp_msg_text").GetComponent<SpriteText>();

        m_objIncreased_damage_toggle_button = Utility.FindTransform(m_CM, "increased_damage_toggle_button").GetComponent<UIRadioBtn>();
        increased_damage_msg_text = m_objIncreased_damage_toggle_button.transform.Find("increased_damage_msg_text").GetComponent<SpriteText>();

        m_objincreased_sp_damage_toggle_button = Utility.FindTransform(m_CM, "increased_sp_damage_toggle_button").GetComponent<UIRadioBtn>();
        increased_sp_damage_msg_text = m_objincreased_sp_damage_toggle_button.transform.Find("increased_sp_damage_msg_text").GetComponent<SpriteText>();

        /// get Fight Button and text handle
        m_objFightButton = Utility.FindTransform(m_CM, "fight_button").GetComponent<UIButton>();
        m_objFightText = Utility.FindTransform(m_objFightButton.transform, "fight_text").GetComponent<SpriteText>();
    }

    void InitScreen()
    {
        m_objFightButton.SetValueChangedDelegate(OnFightButtonClicked);
        m_objCloseButton.SetValueChangedDelegate(OnCloseButtonClicked);
        m_objIncreased_hp_toggle_button.SetValueChangedDelegate(CheckBox_Clicked);
        m_objIncreased_damage_toggle_button.SetValueChangedDelegate(CheckBox_Clicked);
        m_objincreased_sp_damage_toggle_button.SetValueChangedDelegate(CheckBox_Clicked);
    }

    void HideObjects()
    {
    }

    void UnHideObjects()
    {
    }

    public void CheckBox_Clicked(IUIObject obj)
    {
        // One handler serves all three radios, and the GameObject name picks the ability. A name
        // matching no case leaves the ability unchanged but still recolors the label below.
        UIRadioBtn btn = (UIRadioBtn)obj;
        switch (btn.name)
        {
            case "increased_hp_toggle_button":
                SecureData.UserData.Instance.SelectedRobot.RobotAbility = eRobotAbility.Custom_Increased_HP;
                break;
            case "increased_damage_toggle_button":
                SecureData.UserData.Instance.SelectedRobot.RobotAbility = eRobotAbility.Custom_Increased_Damage;
                break;
            case "increased_sp_damage_toggle_button":
                SecureData.UserData.Instance.SelectedRobot.RobotAbility = eRobotAbility.Custom_Increased_SP_Damage;
                break;
        }

        // A radio turned on gets a yellow label and enables the fight button that ShowScreen
        // disabled. A radio turned off gets a white label, and the fight button stays as it was.
        if (btn.Value)
        {
            btn.transform.GetComponentInChildren<SpriteText>().Color = Color.yellow;
            m_objFightButton.controlIsEnabled = true;
        }
        else
        {
            btn.transform.GetComponentInChildren<SpriteText>().Color = Color.white;
        }
    }


    public void OnFightButtonClicked(IUIObject obj)
    {
        // The tap sound plays, the popup hides, then the fight sound plays. The preview robot in
        // MainController is destroyed and cleared right away, while the scene load waits in Fight.
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.FULL_UPGRADE_BYOR_POPUP);
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Fight_button);

        int powerRequired = SecureData.UserData.Instance.RobotBattery.BatteryRequiredForFight(FightAnalysisData.Instance.FightModePlayed);
        FightFunctionality();

        // Destroy robot
        if (MainController.m_objCustomRobot != null)
        {
            MainController.m_objCustomRobot.DestroyRobot();
            MainController.m_objCustomRobot = null;
        }
        Globals.m_bPlayAnimation = true;
    }

    public void FightFunctionality()
    {
        int powerRequired = SecureData.UserData.Instance.RobotBattery.BatteryRequiredForFight(FightAnalysisData.Instance.FightModePlayed);
        // Battery cost depends on FightModePlayed. In the MODESEL_FORCE_INTRO tutorial state no
        // battery is spent and input is not blocked; otherwise input is blocked for the wait
        // before the scene load.
        if (Globals.CurrTutorialState != eTutorialStates.MODESEL_FORCE_INTRO)
        {
            SecureData.UserData.Instance.RobotBattery.ConsumeBatteryLevelByValue(powerRequired,true);
            UIManager.instance.blockInput = true;
        }

        // Invoke finds Fight by its string name after 2 seconds, so renaming Fight would stop the
        // scene load without any compile error.
        Invoke("Fight", 2f);
    }

    public void Fight()
    {
        Globals.m_bPlayAnimation = true;
        Globals.playerRobot = SecureData.UserData.Instance.SelectedRobot;
        Globals.UploadProgressionData();

        // Free sparring and ladder get the arena from MainController and skip the versus screen.
        // Tournament asks Tournament for the arena with -1, -1 and shows the versus screen. Any
        // other mode loads no scene.
        switch (FightAnalysisData.Instance.FightModePlayed)
        {
            case eGameModes.FREESPARRING:
            case eGameModes.LADDER:
                Globals.eCurrLoadingType = eLoadingType.LOADING2;
                Globals.NextLeveltoLoad = m_objMainControllerHandle.GetArenaName(FightAnalysisData.Instance.FightModePlayed);
                m_objMainControllerHandle.CheckForNewArena();
                Globals.gShowVersusScreen = false;
                Application.LoadLevel("Loading");
                break;
            case eGameModes.TOURNAMENT:
                {
                    Globals.NextLeveltoLoad = Tournament.Instance.GetCurrentFightArenaName(-1, -1);
                    m_objMainControllerHandle.CheckForNewArena();
                    Globals.gShowVersusScreen = true;
                    Globals.eCurrLoadingType = eLoadingType.LOADING2;
                    Application.LoadLevel("Loading");
                }
                break;
        }
    }

    public void OnCloseButtonClicked(IUIObject obj)
    {
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.FULL_UPGRADE_BYOR_POPUP);
    }

    public void ShowScreen()
    {
        this.transform.gameObject.SetActive(true);
        UpdateScreen();
        // UpdateScreen has just cleared every radio, so a fight can't start until the player
        // selects an ability again.
        m_objFightButton.controlIsEnabled = false;
    }

    public void UpdateScreen()
    {
        // The robot's upgrade bonus league is the index into each of the three per-league
        // multiplier arrays below.
        eLeague robotLeague = SecureData.UserData.Instance.SelectedRobot.m_UpgradeBonusLeague;
        
        m_objIncreased_hp_toggle_button.Value = false;
        m_objIncreased_damage_toggle_button.Value = false;
        m_objincreased_sp_damage_toggle_button.Value = false;
        
        
        m_objFightText.Text = BaseScreen.GetValueText("fight_text");
        m_objUpgradeByorHeaderText.Text = BaseScreen.GetValueText("full_upgrade_byor_title_text");
        
        m_objUpgradeByorSubHeaderText.Text = BaseScreen.GetValueText("full_upgrade_byor_subtitle_text");
        
        //increasedHP = 100x - 100
        int increasedHP = Mathf.CeilToInt(CustomRobotAbilityValues.Instance.m_IncreasedHP[(int)robotLeague] * 100f);
        increasedHP = increasedHP - 100;

        int increasedDamage = Mathf.CeilToInt(CustomRobotAbilityValues.Instance.m_IncreasedDamage[(int)robotLeague] * 100f);
        increasedDamage = increasedDamage - 100;

        int increasedSPDamage = Mathf.CeilToInt(CustomRobotAbilityValues.Instance.m_IncreasedSPDamage[(int)robotLeague] * 100f);
        increasedSPDamage = increasedSPDamage - 100;


        // Each format string receives the whole-number percent as argument {0}.
        increased_hp_msg_text.Text = string.Format(BaseScreen.GetValueText("full_upgrade_byor_increased_hp_msg_text"), increasedHP);
        increased_damage_msg_text.Text = string.Format(BaseScreen.GetValueText("full_upgrade_byor_increased_damage_msg_text"), increasedDamage);
        increased_sp_damage_msg_text.Text = string.Format(BaseScreen.GetValueText("full_upgrade_byor_increased_sp_damage_msg_text"), increasedSPDamage);
        
        BaseScreen.ChangSpriteTextObject(this.transform.gameObject);
    }

    public void HideScreen()
    {
        this.transform.gameObject.SetActive(false);
    }
}
