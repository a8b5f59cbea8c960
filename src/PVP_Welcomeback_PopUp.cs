/*
 * Shows a one-button greeting popup for a returning user and, on the button press, either enters
 * the PvP scene or reloads the main menu. Start finds the main controller and the button,
 * background and header objects, then wires the button to OnWelcomeButton. ShowScreen fills in the
 * localized header with the player's display name. Pressing the button or the back key clears the
 * returning-user flag and hides the popup; on the PvP path all cached game-data singletons are
 * reinitialized before the scene change.
 */
using System;

public class PVP_Welcomeback_PopUp : PopupMessageScreen
{
    //	Handler for All panels
    private MainController m_objMainControllerHandle;
    //	Screen indices
    private static int m_iIndex;
    private static int m_iSubIndex;
    private int m_iCurrentIndex = 0;
    private UIButton m_objWelcomeBtn;
    private SpriteText m_objWelcomeBtnText;
    private SpriteText m_objWelcomeHeaderText;
    private UnityEngine.Transform m_objPopUpBG;

    // Use this for initialization
    void Start()
    {
        base.Start();
        GetAllHandler();
        InitScreen();
    }

    public void GetAllHandler()
    {
        // The controller is looked up only while the handle is unset; if the object is missing, an
        // error is logged and the handle stays null.
        if (m_objMainControllerHandle == null)
        {
            UnityEngine.GameObject theController = null;
            theController = UnityEngine.GameObject.Find("MainUIController");
            if (theController)
            {
                m_objMainControllerHandle = theController.GetComponent<MainController>();
            }
            else
            {
                UnityEngine.Debug.LogError("Can't Find Object");
            }
            theController = null;
        }

        m_objWelcomeBtn = Utility.FindTransform(m_CM, "welome_button").GetComponent<UIButton>();
        m_objWelcomeBtnText = m_objWelcomeBtn.transform.Find("welcome_button_text").GetComponent<SpriteText>();
        m_objPopUpBG = Utility.FindTransform(m_CM, "popup_bg").transform;
        m_objWelcomeHeaderText = m_objPopUpBG.transform.Find("welcomeback_text").GetComponent<SpriteText>();
    }

    public void InitScreen()
    {
        m_objWelcomeBtn.SetValueChangedDelegate(OnWelcomeButton);
    }

    #region BUTTON_HANDLERS
    private void OnWelcomeButton(IUIObject obj)
    {
        // Cleared before branching, so the returning-user state is consumed whichever exit is
        // taken.
        m_objMainControllerHandle.isReturningUser = false;
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.PVP_WELCOMEBACK_POPUP);
        // True restores all game data and goes to the PvP scene; false reloads the main menu
        // without the restore here.
        if (Globals.IsPvPBtnClicked)
        {
            RestoreAllGameData();
            m_objMainControllerHandle.obj_ModeSelectionscreenNew.GotoPVPScene();
        }
        else
        {
            Globals.ReloadMainMenu();
        }
    }
    #endregion
    /// <summary>
    /// Destroys any custom robot, clears the last-screen record, then reinitializes owned parts,
    /// robots, leaderboard, achievements, statistics, user data, level, tournament, stats, gacha
    /// list, timer and challenges, ending with Globals.Init.
    /// </summary>
    private void RestoreAllGameData()
    {
        if (MainController.m_objCustomRobot != null)
        {
            MainController.m_objCustomRobot.DestroyRobot();
            MainController.m_objCustomRobot = null;
        }
        MainController.m_objCustomRobotData = null;
        Globals.LastScreenInfo.CurrentScreen = null;
        COwnedPartsInfo.Instance.ReInit();
        COwnedRobotsInfo.Instance.ReInit();
        Leaderboard.Instance.Init();
        Achievement.Instance.Init();
        Statistics.Instance.Init();
        SecureData.UserData.Instance.Init();
        UserLevel.Instance.Init();
        Tournament.Instance.Init();
        StatsData.Instance.Init();
        GachaInventoryData.Instance.InitGachaList();
        CustomRealTimer.LoadTimeFromPref();
        ChallengesInfo.Instance.ReInit();
        Globals.Init();
        // Runs after the Init calls, so the reported balances, level and robot count come from the
        // freshly reloaded data.
        if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
        {
            RGGameOfWhalesManager.SendUserEventData("USER_WALLET_GOLD_BALANCE", SecureData.UserData.Instance.Balance.Cash);
            RGGameOfWhalesManager.SendUserEventData("USER_WALLET_SILVER_BALANCE", SecureData.UserData.Instance.Balance.Coins);
            RGGameOfWhalesManager.SendUserEventData("USER_CURRENT_LEVEL", SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel);
            RGGameOfWhalesManager.SendUserEventData("USER_OWNED_ROBOT_COUNT", StatsData.Instance.TotalRobotBought);
        }
    }
    /// <summary>
    /// Hides the popup as a side effect and returns "NONE" as the back-screen name.
    /// </summary>
    public string GetBackScreenName()
    {
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.PVP_WELCOMEBACK_POPUP);
        return "NONE";
    }

    public void HideScreen()
    {
        this.gameObject.SetActive(false);
    }

    public void ShowScreen()
    {
        this.gameObject.SetActive(true);
        ChangSpriteTextObject(this.gameObject);
        // The display name is wrapped in color tags: yellow before it, switching back to white
        // after it.
        m_objWelcomeHeaderText.Text = string.Format(GetValueText("welcomeback_text") + " ' [#FFFF00]" + m_objMainControllerHandle.DisplayName + "[#FFFFFF] ' ");
        m_objWelcomeBtnText.Text = GetValueText("ok_text");
    }

    public void HandleBackKey()
    {
        // The back key behaves like pressing the button, passing null because OnWelcomeButton does
        // not read its argument.
        this.OnWelcomeButton(null);
    }
}
