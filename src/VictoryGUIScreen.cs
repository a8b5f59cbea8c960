/*
 * Drives the victory popup: it finds its buttons, cameras and scene helpers, shows or hides the
 * screen, and handles the share and next buttons. A share click checks the connection and the
 * Facebook session, logging in first when needed. It then hides both buttons and starts a
 * coroutine that renders the victory camera into a PNG and hands the bytes to the image post. A
 * popup follows, and closing it shows the next button again. The next button passes control back
 * to the victory scene handler.
 */
using System;
using System.Collections;
using UnityEngine;

public class VictoryGUIScreen : PopupMessageScreen, IScreen
{
	#region Variable

	/// <summary>
	/// Used only to play the tap sound when a share or warning popup is closed.
	/// </summary>
	private SoundManager SoundMangerHandle;

	/// <summary>
	/// Holds the PNG bytes from the last capture. It is overwritten on each capture and read by the
	/// Facebook post.
	/// </summary>
	private byte[] snapshot_bytes;

    private Transform m_transShareSnapShotBtn;

    private Transform m_transNextBtn;

    private UIButton m_objShareSnapShotBtn;

    private UIButton m_objNextBtn;

    private InitVictoryScene m_objVictorySceneHandler;

    private Camera m_camVictorySpecialCamera;

    private Camera m_camGui;

	#endregion Variable

	#region RuntimeMethods

	void Start()
	{
		base.Start();
	}

	void Update()
	{

	}
	#endregion RuntimeMethods

	#region InitMethods

    /// <summary>
    /// Looks up every reference by name on each call, so the scene must hold active objects named
    /// GUICamera, victory_spcamera, SoundManager and InitVictoryScene. GameObject.Find skips
    /// inactive ones, and a miss throws on the next member access. The share button is hidden here,
    /// so it starts hidden each time the screen is shown.
    /// </summary>
    public void GetAllHandler()
    {
        m_transShareSnapShotBtn = Utility.FindTransform(transform, "facebook_share_button");
        m_transShareSnapShotBtn.gameObject.SetActive(false);
        m_transNextBtn = Utility.FindTransform(transform, "next_button");

        m_objShareSnapShotBtn = m_transShareSnapShotBtn.GetComponent<UIButton>();
        m_objNextBtn = m_transNextBtn.GetComponent<UIButton>();

        m_camGui = GameObject.Find("GUICamera").GetComponent<Camera>();
        // Takes the first child of victory_spcamera, then the first Camera found under it.
        m_camVictorySpecialCamera = GameObject.Find("victory_spcamera").transform.GetChild(0).GetComponentInChildren<Camera>();
        SoundMangerHandle = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        m_objVictorySceneHandler = GameObject.Find("InitVictoryScene").GetComponent<InitVictoryScene>();
    }

    /// <summary>
    /// Needs GetAllHandler to have run first, because both buttons must already be resolved.
    /// </summary>
    public void InitScreen()
    {
        m_objShareSnapShotBtn.SetValueChangedDelegate(CallBackShareSnapShotButtonClicked);
        m_objNextBtn.SetValueChangedDelegate(CallBackNextButtonClicked);
    }

    #endregion InitMethods

    #region ScreenImplementation 

    /// <summary>
    /// References are fetched again and delegates set again on each show, so nothing carries over
    /// from an earlier show.
    /// </summary>
    public void ShowScreen(int index, int subIndex)
    {
        GetAllHandler();
        InitScreen();
        transform.gameObject.SetActive(true);

        if (Globals.gDisableFacebook)
        {
            m_objShareSnapShotBtn.gameObject.SetActive(false);
        }
    }

    public void HideScreen()
    {
        transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides both buttons, for example while a share is under way.
    /// </summary>
    public void UpdateScreen()
    {
        HideNextButton();
        HideSnapShotButton();
    }

    public void ShowPanel(string strPanelName)
    {

    }

    public void HidePanel()
    {

    }

    #endregion ScreenImplementation 

    #region PublicMethods

    public string GetBackScreenName()
    {
        return string.Empty;
    }

    public int GetIndex()
    {
        return -1;
    }

    public int GetSubIndex()
    {
        return -1;
    }

    #endregion PublicMethods

    #region PrivateMethods

    private void HideNextButton()
    {
        m_transNextBtn.gameObject.SetActive(false);
    }

    private void ShowNextButton()
    {
        m_transNextBtn.gameObject.SetActive(true);
    }

    private void HideSnapShotButton()
    {
        m_transShareSnapShotBtn.gameObject.SetActive(false);
    }

    private void ShowSnapShotButton()
    {
        m_transShareSnapShotBtn.gameObject.SetActive(false);
    }

    #region CALLBACK

    private void CallBackShareSnapShotButtonClicked(IUIObject obj)
    {
        // The delegate can fire for other objects, so only events whose name matches the share
        // button are acted on.
        if (obj.name == m_transShareSnapShotBtn.name)
        {
            if (Utility.CheckInternetConnection() == true)
            {
                if (MyFaceBook.Instance.IsSessionValid)
                {
                    HideNextButton();
                    HideSnapShotButton();
                    StartCoroutine("TakeVictoryScreenShot");
                }
                else
                {
                    // If login reports false, nothing runs, and the buttons stay as they were.
                    MyFaceBook.Instance.Login
                    (
                        (bool status) =>
                        {
                            if (true == status)
                            {
                                // The cash reward is granted only while the flag is 0. Setting it
                                // to 1 stops a second grant on later logins.
                                if (Globals.FacebookRewardGiven == 0)
                                {
                                    SecureData.UserData.Instance.Balance.AddCash(Globals.FacebookRewardCash);

                                    if (Globals.gRGAEnable)
                                    {
                                        RalletecMobileAnalyticsManager.getInstance().SendEvent("FB_Connect_Success", "Victory_Screen;;;;;;;;;;Source", "3", Globals.FacebookRewardCash.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
                                    }

                                    Globals.FacebookRewardGiven = 1;
                                }
                                else
                                {
                                    if (Globals.gRGAEnable)
                                    {
                                        RalletecMobileAnalyticsManager.getInstance().SendEvent("FB_Connect_Success", "Victory_Screen", string.Empty, string.Empty, string.Empty);
                                    }
                                }

                            	FBLoginAndShareImage();
                            }
                        }
                    );
                }
            }
            else
            {
                // With no connection, a warning popup is shown, and closing it runs the same
                // completion handler as a finished share.
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), VictorySnapShotCompletion);
            }
        }
    }

    private void ShareVictoryScreenShotOnFB()
    {
        // Passes null as the second argument and an empty error callback. The summary popup below
        // opens right after the call, without waiting for any result.
        MyFaceBook.Instance.FacebookImagePosting
        (
            snapshot_bytes,
            null,
            (string error) =>
            {
            }
        );

        string attackerName = string.Empty;
        string defenderName = string.Empty;

        // Custom robots show their custom display name, and other robots show their plain robot
        // name. The same rule is applied to the opponent.
        if (Globals.playerRobot.IsCustomRobot == true)
        {
            attackerName = Globals.playerRobot.CustomRobotData.CustomRobotDisplayName;
        }
        else
        {
            attackerName = Globals.playerRobot.RobotName;
        }

        if (Globals.opponentRobot.IsCustomRobot == true)
        {
            defenderName = Globals.opponentRobot.CustomRobotData.CustomRobotDisplayName;
        }
        else
        {
            defenderName = Globals.opponentRobot.RobotName;
        }

        // FightTier is zero-based and the text keys start at 1, so tier 0 gives
        // "region_name_text_1".
        string tierNameKey = "region_name_text_" + (FightAnalysisData.Instance.FightTier + 1);

		ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Format(GetValueText("victory_snapshot_title"), GetValueText(tierNameKey)), string.Format(GetValueText("victory_snapshot_complete_txt"), GetValueText(tierNameKey), defenderName.ToUpper(), attackerName.ToUpper()), VictorySnapShotCompletion);
    }

    private void CallBackNextButtonClicked(IUIObject obj)
    {
        // Ignores value changes from any object other than the next button.
        if (obj.name == m_transNextBtn.name)
        {
            m_objVictorySceneHandler.GotoRewardScreenFromVictoryScene();
        }
    }
    #endregion CALLBACK

    #region Coroutines

    private IEnumerator TakeVictoryScreenShot()
    {
        // The GUI camera is switched off before the capture and switched back on in both branches
        // below.
        m_camGui.enabled = false;

        yield return new WaitForEndOfFrame();

        // If the victory camera is disabled, no picture is taken, and only the next button comes
        // back.
        if (true == m_camVictorySpecialCamera.enabled)
        {
            // A texture the size of the screen is read from a temporary target of the same size.
            // On a 1280x720 screen both are 1280x720, and the rect copies the whole frame.
            Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false, false);
            RenderTexture rt = RenderTexture.GetTemporary(Screen.width, Screen.height, 24);

            // ReadPixels reads from RenderTexture.active, so rt must be active when the pixels are
            // read. The camera renders into rt, then its target is cleared so it draws to the
            // screen again.
            RenderTexture.active = rt;
            m_camVictorySpecialCamera.targetTexture = rt;
            m_camVictorySpecialCamera.hdr = false;
            m_camVictorySpecialCamera.Render();
            m_camVictorySpecialCamera.targetTexture = null;

            screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            RenderTexture.active = null;
            // The temporary texture goes back to the pool, and the CPU texture is destroyed once
            // encoded, so each capture frees what it allocated.
            RenderTexture.ReleaseTemporary(rt);
            snapshot_bytes = screenShot.EncodeToPNG();
            Destroy(screenShot);
            m_camGui.enabled = true;

            ShareVictoryScreenShotOnFB();

            yield return new WaitForSeconds(0.25f);
        }
        else
        {
            m_camGui.enabled = true;
            ShowNextButton();
        }
    }

    #endregion Coroutines

    #region MISC

    private void FBLoginAndShareImage()
    {
        HideNextButton();
        HideSnapShotButton();
        StartCoroutine("TakeVictoryScreenShot");
    }

    /// <summary>
    /// Close callback for both the no-internet warning and the share summary. It sends the FB_Share
    /// event when analytics are on, plays the tap sound, shows the next button and closes the
    /// popup.
    /// </summary>
    private void VictorySnapShotCompletion(IUIObject obj)
    {
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("FB_Share", "Victory_Screen", string.Empty, string.Empty, string.Empty);
        }

        if (Debug.isDebugBuild)
        {
            Debug.Log("Victory Snap Posting Completed");
        }

        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ShowNextButton();

        ClosePopUpMessage();
    }
	#endregion MISC

	#endregion PrivateMethods
}
