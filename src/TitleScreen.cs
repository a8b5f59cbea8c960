/*
 * Wires the title screen's buttons to the MainController found on "MainUIController" and sends
 * their taps on to it. GetAllHandler binds each eTitleScreenButtons value from FACEBOOK through
 * CHALLENGE_MENU to ButtonClicked by its lower-cased name plus "_button". It also binds the store,
 * free-coins and news-feed buttons. ButtonClicked turns the tapped object's name back into the
 * enum value, so object names and enum names must match. ShowScreen keeps non-zero indices in
 * static fields, binds the handlers if Start has not yet done so, and refreshes the banner and
 * free-coins visibility. Popup callbacks close the message, and the exit one quits on
 * "yes_button".
 */
using UnityEngine;

/// <summary>
/// The main-menu hub: one button per eTitleScreenButtons (named "&lt;button&gt;_button" under CM),
/// the store and free-coins buttons, the news feed banner and the exit confirmation.
/// </summary>
public class TitleScreen : PopupMessageScreen, IScreen
{
	/// <summary>
	/// Cleared when FaceBookCallBack reports an error.
	/// </summary>
	public static bool bLoginInprocess = false;

	/// <summary>
	/// Static, so the last non-zero index passed to ShowScreen is kept across instances; a zero
	/// argument leaves it as it was.
	/// </summary>
	static int m_iIndex;
	static int m_iSubIndex;

	MainController m_objMainControllerHandle;
	Transform m_transNewsFeedBanner;
	Transform m_transFreeCoinsBtn;

	void Start ()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
	}

	public void GetAllHandler()
	{
		// The handle doubles as a done flag: ShowScreen calls this on every show, and the Find
		// look-ups and delegate binding run only the first time.
		if (m_objMainControllerHandle != null)
		{
			return;
		}
		m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
		// The buttons sit under m_CM when it is set, else directly under this object.
		Transform transRoot = m_CM != null ? m_CM : transform;
		// Every enum value from FACEBOOK to CHALLENGE_MENU needs a child with the matching name,
		// e.g. CAREER → "career_button". A missing child makes Find return null and the
		// GetComponent call throw.
		for (eTitleScreenButtons eBtn = eTitleScreenButtons.FACEBOOK; eBtn <= eTitleScreenButtons.CHALLENGE_MENU; eBtn++)
		{
			transRoot.Find(eBtn.ToString().ToLower() + "_button").GetComponent<UIButton>().SetValueChangedDelegate(ButtonClicked);
		}
		transRoot.Find("store_button").GetComponent<UIButton>().SetValueChangedDelegate(StoreClicked);
		m_transFreeCoinsBtn = transRoot.Find("free_coins_button");
		m_transFreeCoinsBtn.GetComponent<UIButton>().SetValueChangedDelegate(FreeCoinsClicked);
		m_transNewsFeedBanner = transRoot.Find("news_feed_banner");
		m_transNewsFeedBanner.GetComponent<UIButton>().SetValueChangedDelegate(NewsFeedClicked);
	}

	public void InitScreen()
	{
	}

	void ButtonClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		// Reverses the naming used in GetAllHandler: "career_button" → "CAREER". Enum.Parse throws
		// if the result is not an enum name.
		string sName = obj.transform.name.Replace("_button", string.Empty).ToUpper();
		eTitleScreenButtons eBtn = (eTitleScreenButtons)System.Enum.Parse(typeof(eTitleScreenButtons), sName);
		// The controller hears of every tap first; the branches below only add steps for
		// particular buttons.
		m_objMainControllerHandle.TitleScreenButtonClicked(eBtn);
		if (eBtn == eTitleScreenButtons.FACEBOOK)
		{
			m_objMainControllerHandle.OnFBLogin();
		}
		else if (eBtn == eTitleScreenButtons.ACHIEVEMENT)
		{
			ProfileScreen.m_CurrentProfileScreen = eProfileScreens.ACHIEVMENT;
		}
		else if (eBtn == eTitleScreenButtons.STATS)
		{
			ProfileScreen.m_CurrentProfileScreen = eProfileScreens.STATISTICS;
			m_objMainControllerHandle.ShowProfileScreen();
		}
		else if (eBtn == eTitleScreenButtons.MULTIPLAYER)
		{
			// As the mode selection's PvP strip: open from tier 1, else its lock popup.
			if (Tournament.Instance.CurrentProgressedTier > 0)
			{
				m_objMainControllerHandle.obj_ModeSelectionscreenNew.GotoPVPScene();
			}
			else
			{
				TagModeUnlockPopUp.m_ePopupType = eModeUnlockType.PVP_LOCK;
				m_objMainControllerHandle.ShowCustomPopUp(ePopupType.TAG_MODE_UNLOCK_POPUP);
			}
		}
		// Only CAREER goes on to the robot check below.
		if (eBtn != eTitleScreenButtons.CAREER)
		{
			return;
		}
		// The controller only hides the title; a player without a robot builds the first one.
		if (SecureData.UserData.Instance.SelectedRobot != null)
		{
			m_objMainControllerHandle.ShowScreen("new_owned_robot_screen");
			return;
		}
		Globals.BYORTutorialModeActive = true;
		// A player who has begun building resumes at the step reached.
		if (Globals.CurrTutorialState < eTutorialStates.PARTSEL_INTRODUCTION)
		{
			// Only ever raises the state. A player below PARTSEL_INTRODUCTION is moved up to it,
			// and one already past it keeps the later step.
			Globals.CurrTutorialState = eTutorialStates.PARTSEL_INTRODUCTION;
		}
		// The first robot is built at tier UW1 as a new build, not an edit of an existing robot.
		MainController.m_eSelectedTier = eTier.UW1;
		MainController.bIsEditRobot = false;
		m_objMainControllerHandle.ShowScreen("NewPartsSelectionScreen");
	}

	void StoreClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		m_objMainControllerHandle.OpenStore();
	}

	void FreeCoinsClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		m_objMainControllerHandle.ShowCustomPopUp(ePopupType.FREE_COIN);
	}

	void NewsFeedClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		m_objMainControllerHandle.ShowCustomPopUp(ePopupType.NEWS_FEED);
	}

	public void ShowScreen(int index = 0, int subIndex = 0)
	{
		// Zero means "keep the stored value", so ShowScreen() with its defaults re-shows at the
		// last index. These arguments can never set an index back to 0.
		if (index != 0)
		{
			m_iIndex = index;
		}
		if (subIndex != 0)
		{
			m_iSubIndex = subIndex;
		}
		transform.gameObject.SetActive(true);
		// Needed here because ShowScreen may run before Start, and the refresh below uses the
		// controller and the button transforms.
		GetAllHandler();
		// The banner shows only when the feature flag is on and the controller counts at least one
		// new item; either false hides it.
		SetNewsFeedBanner(Globals.gNewsFeedEnable && m_objMainControllerHandle.NewNFCount() > 0);
		CheckAndHideFreeCoinsButton();
	}

	public void HideScreen()
	{
		transform.gameObject.SetActive(false);
	}

	public void SetNewsFeedBanner(bool bShow)
	{
		if (m_transNewsFeedBanner != null)
		{
			m_transNewsFeedBanner.gameObject.SetActive(bShow);
		}
	}

	/// <summary>
	/// The free-coins button shows only while the store has free coin or cash offers.
	/// </summary>
	public void CheckAndHideFreeCoinsButton()
	{
		if (m_transFreeCoinsBtn != null)
		{
			m_transFreeCoinsBtn.gameObject.SetActive(SecureData.InAppData.Instance.m_FreeCoinsCashData.Count > 0);
		}
	}

	public void FaceBookCallBack(eFaceBookError errorType, string error)
	{
		bLoginInprocess = false;
		// LOGINFAIL → "fb_login_fail", REAUTH_FAIL → "fb_reauth_fail", and any other error type →
		// "fb_request_fail". The key is turned into display text by GetValueText.
		string sKey = errorType == eFaceBookError.LOGINFAIL ? "fb_login_fail" : (errorType == eFaceBookError.REAUTH_FAIL ? "fb_reauth_fail" : "fb_request_fail");
		ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText(sKey), null, CallBackClosePopUp);
	}

	/// <summary>
	/// Back on the title screen asks before quitting the game.
	/// </summary>
	public void ShowExitConfirmation()
	{
		ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("exit_game_text"), null, CallBackExit);
	}

	/// <summary>
	/// During the upgrade tutorial back is refused with a message instead.
	/// </summary>
	public void ShowExitConfirmation1()
	{
		ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("tutorial_back_text"), null, CallBackClosePopUp);
	}

	void CallBackExit(IUIObject obj)
	{
		ClosePopUpMessage();
		// Popup buttons are told apart by object name; any button other than "yes_button" only
		// closes the popup.
		if (obj.name == "yes_button")
		{
			Application.Quit();
		}
	}

	void CallBackClosePopUp(IUIObject obj)
	{
		ClosePopUpMessage();
	}

	public void UpdateScreen()
	{
	}

	public void ShowPanel(string strPanelName)
	{
	}

	public void HidePanel()
	{
	}

	public string GetBackScreenName()
	{
		return "NONE";
	}

	public int GetIndex()
	{
		return m_iIndex;
	}

	public int GetSubIndex()
	{
		return m_iSubIndex;
	}
}
