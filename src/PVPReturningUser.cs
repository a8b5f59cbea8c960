/*
 * Runs the popup shown to a returning multiplayer player, who can load the existing profile,
 * create a new one or skip. Start caches the MainController and the button and text components
 * under m_CM, then wires the three button callbacks. ShowScreen refills the texts on each showing.
 * Every button plays a tap sound and hides this popup through the controller; each one then
 * differs in the flags it sets and the screen it opens next. GetAllHandler must run before
 * InitScreen and ShowScreen, because both use the fields it fills.
 */
using UnityEngine;

public class PVPReturningUser : PopupMessageScreen
{
    private MainController m_objMainControllerHandle;

    private static int m_iIndex = 0;
    private static int m_iSubIndex = 0;
    private int m_iCurrentIndex;
    private UIButton m_objLoadProfileBtn;
    private UIButton m_objCreateNewBtn;
    private UIButton m_objSkipBtn;
    private SpriteText m_SkipBtnText;
    private SpriteText m_LoadProfileBtnText;
    private SpriteText m_CreateNewBtnText;

    private SpriteText m_Welcomeback_HeaderText;
    private SpriteText m_CreateNewProfileText;
    private SpriteText m_LoadProfileText;
    private SpriteText m_CreateProfileText;
    private SpriteText m_LoadProfileInfoText;
    private SpriteText m_CreateProfileInfoText;
    private SpriteText m_ProfileInfoText;
    private SpriteText m_GameDataText;
    private SpriteText m_game_sync_note_text;

    private Transform popupBG;
    private Transform popupBGHeader;

    // Use this for initialization
    void Start()
    {
        base.Start();
        // The order matters: InitScreen attaches callbacks to the buttons that GetAllHandler looks
        // up.
        GetAllHandler();
        InitScreen();
    }

    void OnEnable()
    {
    }

    public void GetAllHandler()
    {
        // The controller is looked up only while the field is null. If "MainUIController" is
        // missing, an error is logged, the field stays null and a later call tries again.
        if (m_objMainControllerHandle == null)
        {
            GameObject Temp = null;
            Temp = GameObject.Find("MainUIController");
            if (Temp)
            {
                m_objMainControllerHandle = Temp.GetComponent<MainController>();
            }
            else
            {
                Debug.LogError("Can't Find Object");
            }

            Temp = null;
        }

        // The buttons are found by name anywhere under m_CM. Each label is looked up with
        // transform.Find as a direct child of its button.
        m_objLoadProfileBtn = Utility.FindTransform(m_CM, "loadprofile_button").GetComponent<UIButton>();
        m_objSkipBtn = Utility.FindTransform(m_CM, "skip_button").GetComponent<UIButton>();
        m_objCreateNewBtn = Utility.FindTransform(m_CM, "newprofile_button").GetComponent<UIButton>();
        m_SkipBtnText = m_objSkipBtn.transform.Find("skip_text").GetComponent<SpriteText>();
        m_LoadProfileBtnText = (m_objLoadProfileBtn.transform.Find("loadprofile_button_text")).GetComponent<SpriteText>();
        m_CreateNewBtnText = (m_objCreateNewBtn.transform.Find("newprofile_button_text")).GetComponent<SpriteText>();

        popupBG = Utility.FindTransform(m_CM, "popup_bg").transform;
        popupBGHeader = Utility.FindTransform(m_CM, "popup_bg_header").transform;

        m_Welcomeback_HeaderText = (popupBGHeader.transform.Find("welcome_header_text")).GetComponent<SpriteText>();
        m_CreateNewProfileText = popupBG.transform.Find("createnewprofile_text").GetComponent<SpriteText>();
        m_LoadProfileText = popupBG.transform.Find("loadprofile_text").GetComponent<SpriteText>();
        m_CreateProfileText = popupBG.transform.Find("createprofile_text").GetComponent<SpriteText>();
        m_LoadProfileInfoText = popupBG.transform.Find("loadprofileinfo_text").GetComponent<SpriteText>();
        // Both info texts start hidden, and nothing in this class turns them back on.
        m_LoadProfileInfoText.gameObject.SetActive(false);
        m_CreateProfileInfoText = popupBG.transform.Find("createnewprofileinfo_text").GetComponent<SpriteText>();
        m_CreateProfileInfoText.gameObject.SetActive(false);
        m_GameDataText = popupBG.transform.Find("gamedata_text").GetComponent<SpriteText>();
        m_game_sync_note_text = popupBG.transform.Find("game_sync_note_text").GetComponent<SpriteText>();
        m_ProfileInfoText = popupBG.transform.Find("profileinfo_text").GetComponent<SpriteText>();
    }

    private void SetText()
    {
        m_Welcomeback_HeaderText.Text = GetValueText("welcomebackheader_text");
        m_CreateNewProfileText.Text = GetValueText("createnewprofile_text");
        m_LoadProfileText.Text = GetValueText("loadprofile_text");
        m_CreateProfileText.Text = GetValueText("createprofile_text");

        // The profile info and the load button both show the controller's DisplayName rather than
        // a localized string, so the button names the profile it will load.
        m_ProfileInfoText.Text = m_objMainControllerHandle.DisplayName;
        m_CreateNewBtnText.Text = GetValueText("createnewbtn_text");
        m_LoadProfileBtnText.Text = m_objMainControllerHandle.DisplayName;
        m_SkipBtnText.Text = GetValueText("skip_text");
        // The game data line comes straight from a global string and is not localized.
        m_GameDataText.Text = Globals.PlayerServerGameDataString;
        m_game_sync_note_text.Text = GetValueText("pb_sync_text_4");
    }

    /// <summary>
    /// Inits the screen.
    /// </summary>
    public void InitScreen()
    {
        // Each button fires its handler through a value-changed delegate.
        m_objLoadProfileBtn.SetValueChangedDelegate(OnLoadProfileButton);
        m_objCreateNewBtn.SetValueChangedDelegate(OnCreateNewButton);
        m_objSkipBtn.SetValueChangedDelegate(OnSkipButtonClicked);
    }

    private void OnSkipButtonClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // Skip closes the popup and then re-initialises the main controller's screen.
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.PVP_RETURNINGUSER_POPUP);
        m_objMainControllerHandle.InitScreen();
    }

    void OnLoadProfileButton(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // This chained assignment sets both controller flags to true.
        m_objMainControllerHandle.bDelinkDeviceID = m_objMainControllerHandle.isReturningUser = true;

        RG_Async.RG_AsyncMultiplayer.RG_Login_Type loginType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.UserName;
        // The login uses the controller's stored userName, with the username login type and null
        // as the third argument.
        RG_Async.RG_AsyncMultiplayer.Instance.Login(m_objMainControllerHandle.userName, loginType, null);
        // The popup is hidden straight after Login is called, without waiting for any result.
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.PVP_RETURNINGUSER_POPUP);
    }

    private void OnCreateNewButton(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // The login screen is set to LOGINHOME before the login popup is shown, so it opens on
        // that page.
        m_objMainControllerHandle.obj_PVPLoginScreen.currentScreen = PVPLoginScreens.LOGINHOME;
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.PVP_RETURNINGUSER_POPUP);
        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.PVP_LOGIN_POPUP);
        // The device-delink flag is set here too, but isReturningUser is left unchanged, unlike
        // the load path.
        m_objMainControllerHandle.bDelinkDeviceID = true;
    }

    /// <summary>
    /// Shows the screen.
    /// </summary>
    public void ShowScreen()
    {
        transform.gameObject.SetActive(true);
        BaseScreen.ChangSpriteTextObject(gameObject);
        // The texts are refreshed on every showing, so a DisplayName that changed since the last
        // showing appears.
        SetText();

        // Skip is hidden only when multiplayer was opened directly, so the player must load or
        // create a profile.
        m_objSkipBtn.gameObject.SetActive(!Globals.IsPvPBtnClicked);
    }

    /// <summary>
    /// Hides the screen.
    /// </summary>
    public void HideScreen()
    {
        transform.gameObject.SetActive(false);
    }

    public string GetBackScreenName()
    {
        // Only two previous screens are passed back. For example, "title_screen" returns
        // "title_screen", while any other name, such as "shop_screen", returns null.
        if (m_objMainControllerHandle.PreviousScreenName == "mode_selection_screen")
            return "mode_selection_screen";
        else if (m_objMainControllerHandle.PreviousScreenName == "title_screen")
            return "title_screen";
        else
            return null;
    }

    public void HandleBackKey()
    {
        // The back key acts the same as Skip, and null is fine here because the skip handler never
        // reads its argument.
        OnSkipButtonClicked(null);
    }

    void CallBackHomeBtn(IUIObject obj)
    {
        // The popup message is closed first. The sound then depends on the pressed object's name,
        // and any name other than the two below plays nothing.
        ClosePopUpMessage();

        switch (obj.name)
        {
            case "yes_button":
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
                break;
            case "no_button":
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                break;
        }
    }
}
