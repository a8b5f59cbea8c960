/*
 * Runs the first scene: it gathers the scene's popups, shows a loading indicator, schedules the
 * logo step and creates an object carrying SDKIntialisation. Two public static callbacks each set
 * one static flag, one for game variables and one for pricing. LoadMenuScene opens Menu3Dscene
 * only when both flags are true, so whichever callback finishes last triggers the load. Before the
 * game-variable flag is set, a one-time legal popup and then an update check can step in, and the
 * flag is set only when the check finds nothing or the user skips. The static fields and
 * m_objPopupState tie these static steps to the instance button handlers and to the back-key
 * handling in Update.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using ZalreLia;
using ZalreLia.Utilities;
using ZalreLia.PricingTool;

public class LogoVideo : BaseScreen
{
	bool m_bLogoVideoPlayed = false;
	bool m_bSkipVideo = false;
	/// <summary>
	/// Warning popup found by the name logovideopopup_message; Start hides it, and its OK button
	/// runs PlayLogoVideo again.
	/// </summary>
	GameObject m_objpopup; 
	UIButton m_objpopupOkbtn;
	SpriteText m_objpopupOkbtnText;
	SpriteText m_objPopuMsg;
	SpriteText m_objPopupHeader;

	/// <summary>
	/// Static so that the static callbacks and popup methods can reach the scene objects;
	/// GetAllHandles fills them during Start, and any static method that touches them needs that to
	/// have run first.
	/// </summary>
	private static Transform m_transMain_section;
	private static Transform m_transSub_section;
	private static UIButton eula_button;
	private static UIButton privacy_policy_button;
	private static UIButton terms_button;
	private static UIButton accept_button;
	private static UIButton back_button;
	private static TweenAlphaText back_key_text_tween;
	private static UIScrollList text_scroll;
	private static SpriteText scroll_text;
	static GameObject m_goLegal_info_popup = null;

	/// <summary>
	/// Handles for the update popup; all four of its buttons route to PopupBtnPress, and the
	/// reminder toggle routes to ReminderBtnPress.
	/// </summary>
	private static GameObject m_objforceupdatepopup;	
	private static UIStateToggleBtn m_objReminderButton;
	private static UIButton m_objForceUpdateOkBtn;
	private static UIButton m_objUpdateBtn;
	private static UIButton m_objSkipBtn;
	private static UIButton m_objExitBtn;
	Transform m_UpdateAlertPopup;

	/// <summary>
	/// Current popup step. HandleBackKey branches on it, and while it is still None (logo and
	/// loading) the back key quits the app.
	/// </summary>
	public static eUpdatePopupState m_objPopupState = eUpdatePopupState.None;
	public static eUpdatePopupState m_objPrevPopupSatate = eUpdatePopupState.None;
	/// <summary>
	/// Result of the last update check; both skip paths read NewBuildVersion from it to save the
	/// version.
	/// </summary>
	private static GameUpdateConfigData appStoreData;
	/// <summary>
	/// Copied from ShowPopup's argument. Every call in this file passes false, so the update
	/// buttons take the RGGameUpdateManager.OpenAppStore branch.
	/// </summary>
	private static bool ShowcloudForceUpdate;

	void Awake()
	{
	}
	void Start ()
	{
		// BaseScreen's Start runs first, then the handles are gathered; the static methods below
		// depend on the fields GetAllHandles fills.
		base.Start();
		Globals.gGameId = "YOUR_GAME_ID";
		GetAllHandles();
		
		m_bSkipVideo = true;
		// On iPhone X the loading1 object is squeezed to 0.98 by 0.935 of its size.
		if(Globals.IsIPhoneX)
		{
			Transform transform = GameObject.Find("loading1").transform;
			transform.localScale = new Vector3(0.98f, 0.935f, 1f);
		}
		m_objpopup.SetActive(false);
		NativeIndicator.Instance.Show();
		// Invoke finds the method by its name string, so renaming PlayLogoVideo breaks this call
		// at runtime, not at compile time.
		Invoke("PlayLogoVideo",1);
		if(Debug.isDebugBuild)
		{
			Debug.Log("Start");
		}
		// The new object is named after AddComponent has already run on it.
		GameObject SDKinitialiser = new GameObject();
		SDKIntialisation SDK = SDKinitialiser.AddComponent<SDKIntialisation>();
		SDKinitialiser.name ="SDKinitialiser";
	}

	/// <summary>
	/// Looks up each popup by its object name and then by child names. GameObject.Find returns null
	/// for a missing or inactive object, and the following .transform call then throws. Because of
	/// that, these roots must be active when the scene loads, and this method hides them itself
	/// after the lookup. All four update buttons share PopupBtnPress, which tells them apart by
	/// object name.
	/// </summary>
	void GetAllHandles()
	{
		m_UpdateAlertPopup 			= GameObject.Find("update_alert_popup").transform;
		m_objforceupdatepopup 		= Utility.FindTransform(m_UpdateAlertPopup,"force_update_popup_bg").gameObject;
		m_objReminderButton 		= Utility.FindTransform(m_objforceupdatepopup.transform,"reminder_button").GetComponent<UIStateToggleBtn>();
		// Hidden right after the lookup, so it appears only when ShowPopup turns it on.
		m_objforceupdatepopup.gameObject.SetActive(false);

		m_objForceUpdateOkBtn 		= Utility.FindTransform(m_objforceupdatepopup.transform,"force_update_ok_button").GetComponent<UIButton>();
		m_objUpdateBtn 				= Utility.FindTransform(m_objforceupdatepopup.transform,"update_button").GetComponent<UIButton>();
		m_objSkipBtn 				= Utility.FindTransform(m_objforceupdatepopup.transform,"skip_button").GetComponent<UIButton>();
		m_objExitBtn 				= Utility.FindTransform(m_objforceupdatepopup.transform,"exit_button").GetComponent<UIButton>();

		m_objForceUpdateOkBtn.SetValueChangedDelegate( PopupBtnPress );
		m_objSkipBtn.SetValueChangedDelegate( PopupBtnPress );
		m_objUpdateBtn.SetValueChangedDelegate( PopupBtnPress );
		m_objExitBtn.SetValueChangedDelegate( PopupBtnPress );
		m_objReminderButton.SetValueChangedDelegate(ReminderBtnPress);

		m_objpopup = GameObject.Find("logovideopopup_message");
		m_objpopupOkbtn = Utility.FindTransform(m_objpopup.transform,"ok_button").GetComponent<UIButton>();
		m_objpopupOkbtn.SetValueChangedDelegate(okBtnPress);
		m_objpopupOkbtnText = Utility.FindTransform(m_objpopupOkbtn.transform,"ok_button_text").GetComponent<SpriteText>();

		m_objPopuMsg = Utility.FindTransform(m_objpopup.transform,"popup_msg_text").GetComponent<SpriteText>();
		m_objPopupHeader = Utility.FindTransform(m_objpopup.transform,"popup_header_text").GetComponent<SpriteText>();

		//Adding Christmax Decoration
		Globals.EnableDisable2DChristmaxDecoration(m_objpopupOkbtn.transform);

		//Game Variable
		ChangSpriteTextObject (GameObject.Find ("loading1"));
		ChangSpriteTextObject (m_objPopuMsg.gameObject);
		ChangSpriteTextObject (m_objPopupHeader.gameObject);

		// The warning popup's header, message and button texts come from GetValueText keys, not
		// from the scene.
		m_objPopuMsg.Text = GetValueText ("ipod4_warning_text");
		m_objPopupHeader.Text = GetValueText ("warning_title");
		m_objpopupOkbtnText.Text = GetValueText ("ok_text");

		// Legal popup parts: the main section holds the three document buttons, Accept and the
		// back-key hint; the sub section holds Back and the scrolling text.
		m_goLegal_info_popup = GameObject.Find("legal_info_popup");
		m_transMain_section = Utility.FindTransform(m_goLegal_info_popup.transform, "main_section");
		m_transSub_section = Utility.FindTransform(m_goLegal_info_popup.transform, "sub_section");

		eula_button = m_transMain_section.Find("eula_button").GetComponent<UIButton>();
		privacy_policy_button = m_transMain_section.Find("privacy_policy_button").GetComponent<UIButton>();
		terms_button = m_transMain_section.Find("terms_button").GetComponent<UIButton>();
		accept_button = m_transMain_section.Find("accept_button").GetComponent<UIButton>();
		back_button = m_transSub_section.Find("back_button").GetComponent<UIButton>();
		back_key_text_tween = m_transMain_section.Find("back_key_text").GetComponent<TweenAlphaText>();
		text_scroll = m_transSub_section.Find("text_scroll").GetComponent<UIScrollList>();
		scroll_text = Utility.FindTransform(text_scroll.transform, "scroll_text").GetComponent<SpriteText>();

		eula_button.SetValueChangedDelegate(EulaButtonPress);
		privacy_policy_button.SetValueChangedDelegate(PrivacyPolicyButtonPress);
		terms_button.SetValueChangedDelegate(TermsButtonPress);
		accept_button.SetValueChangedDelegate(AcceptButtonPress);
		back_button.SetValueChangedDelegate(BackButtonPress);

		ChangSpriteTextObject(m_goLegal_info_popup);
		// Stays hidden until CallBackGameVariableInitialise calls ShowLegalPopup.
		m_goLegal_info_popup.SetActive(false);
	}
	
	/// <summary>
	/// Hides the warning popup, shows the indicator again and reruns PlayLogoVideo with no delay.
	/// </summary>
	void okBtnPress(IUIObject obj)
	{
		m_objpopup.SetActive(false);
		NativeIndicator.Instance.Show();
		Invoke("PlayLogoVideo",0);
	}
	
	void Update ()
	{
		// The back key is polled every frame; what it does depends on m_objPopupState.
		HandleBackKey();
	}
	
	void PlayLogoVideo() 
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("PlayLogoVideo");
		}
		m_bSkipVideo = true;
		if(!m_bSkipVideo)
		{
			Handheld.PlayFullScreenMovie("game_video_andriod.mp4",Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
		}
		m_bLogoVideoPlayed = true;
	}
	
	void OnApplicationPause(bool pause)
	{
		Debug.Log("OnApplicationPause");
	}

	/// <summary>
	/// Gate for leaving this scene. Example: the pricing callback arrives first, so
	/// IsPricingToolInitialise is true and IsGameVariableInitialise is false, and nothing loads.
	/// Later the update check or a skip sets the second flag and calls this again, which loads the
	/// menu. iCloudDataTimeTick is stamped on every call, even when the gate stays shut.
	/// </summary>
	static void LoadMenuScene (){

		Globals.iCloudDataTimeTick = System.DateTime.Now.Ticks;

		if(	Debug.isDebugBuild ){
			Debug.Log("-----> Loding Menu Scene :: IsGameVariableInitialise :"+IsGameVariableInitialise+" IsPricingToolInitialise:"+ IsPricingToolInitialise );
		}

		if(IsGameVariableInitialise && IsPricingToolInitialise)
		{
			Application.LoadLevel("Menu3Dscene");
		}
	}

	/// <summary>
	/// Refreshes game variable values, then shows the legal popup or goes straight to the update
	/// check. When the popup is shown, the update check waits until AcceptButtonPress runs it.
	/// </summary>
	public static void CallBackGameVariableInitialise (){

		SDKIntialisation.UpdateGameVariableValues();
		//Legal Info popup Show only once after app installation (legal_Info_Shown = 0)
		if(Globals.ENABLE_LEGAL_INFO && Globals.LegalInfoShown == 0){
			ShowLegalPopup ();
		}else{
			LogoVideo.CheackForForceUpdate ();
		}
	}

	/// <summary>
	/// No data or no version change marks the game-variable step done and tries the menu. A forced
	/// update shows a popup offering only update and exit, and the optional path shows update and
	/// skip. Ad mediation is initialised at the end on every path, after any popup has been shown.
	/// </summary>
	static void CheackForForceUpdate ()
	{
		appStoreData = RGGameUpdateManager.CheckForGameUpdate ();

		if (appStoreData != null && appStoreData.IsVersionChanged) {
			if (appStoreData.IsForceUpdateEnable) {
				m_objPopupState = eUpdatePopupState.ForceUpdateState;
				Debug.LogError ("RG_Plugins : ######## Force Update Popup : ");
				ShowPopup (false);
			} else if (appStoreData.IsVersionChanged) {
				// When the user skips with the reminder toggle at state 0, this version is saved.
				// The next check against the same NewBuildVersion then lands on None, and
				// ShowPopup goes straight on to the menu.
				if (PlayerPrefData.GetSavedGameVersion ().Equals (appStoreData.NewBuildVersion)) {
					m_objPopupState = eUpdatePopupState.None;
				} else {
					m_objPopupState = eUpdatePopupState.ForceUpdateStateOPtional;
				}
				Debug.LogError ("RG_Plugins : Version Update Popup : ");
				ShowPopup (false);
			} else {
				IsGameVariableInitialise = true;
				LogoVideo.LoadMenuScene ();
			}
		} else {
			IsGameVariableInitialise = true;
			LogoVideo.LoadMenuScene ();
		}

		Debug.Log("%%%%%%%%%%%%%%%% RGADMEDIATION INITIALIZE %%%%%%%%%%%%%%%%%%%%%");
		RGAdMediationManager.Initialize ();
	}

	/// <summary>
	/// Reads the currency values and stores the adjusted pricing list before setting the flag, so
	/// both are ready by the time LoadMenuScene can pass its gate.
	/// </summary>
	public static void CallBackPricingToolInitialise (ItemCollection items){
        ReadAdMonitizationCurrencyValues();
        Globals.virtualItems = PricingToolWrapper_RSC.GetModifiedPricingList(items);

        IsPricingToolInitialise = true;
		LoadMenuScene ();
	}

	public static void ReadAdMonitizationCurrencyValues ()
	{
		// Lines starting with # and blank lines are skipped. Every other line overwrites both
		// values, so the last one wins: "# silver,gold" then "100,5" gives Silver 100 and Gold 5.
		// A line with one field throws IndexOutOfRangeException, and a non-numeric field makes
		// Convert.ToInt32 throw FormatException.
		string fileData = Utility.GetFileData ("currency_values.txt");
		string[] list = fileData.Split ('\n');
		foreach (string str in list) {
				if (!str.StartsWith ("#") && str.Trim () != string.Empty) {
						string[] tempArray = str.Split (',');
						Globals.AdMonitization_Silver = Convert.ToInt32 (tempArray [0]);
						Globals.AdMonitization_Gold = Convert.ToInt32 (tempArray [1]);
				}
		}
	}

	/// <summary>
	/// Both start false. They are static, so the static callbacks share them and they keep their
	/// values after the scene changes.
	/// </summary>
	static bool IsGameVariableInitialise = false;
	static bool IsPricingToolInitialise = false;

	/// <summary>
	/// The child texts are looked up again on every call. The state decides which buttons show:
	/// forced keeps OK and exit, and optional keeps update, skip and the reminder. None closes the
	/// popup and carries on to the menu instead.
	/// </summary>
	static void ShowPopup (bool IcloudForceUpdate = false)
	{
		ShowcloudForceUpdate = IcloudForceUpdate;

		m_objforceupdatepopup.gameObject.SetActive (true);
		SpriteText m_objPopupDescription = Utility.FindTransform (m_objforceupdatepopup.transform, "popup_msg_text").GetComponent<SpriteText> ();
		SpriteText m_objPopupTitle = Utility.FindTransform (m_objforceupdatepopup.transform, "popup_header_text").GetComponent<SpriteText> ();
		SpriteText m_objReminderText = Utility.FindTransform (m_objforceupdatepopup.transform, "reminder_text").GetComponent<SpriteText> ();
		Transform m_objForceUpdateImg = Utility.FindTransform (m_objforceupdatepopup.transform, "force_update_img");
		Transform m_objReminderBox = Utility.FindTransform (m_objforceupdatepopup.transform, "reminder_box");
		SpriteText m_objSkipButtonText = Utility.FindTransform (m_objforceupdatepopup.transform, "skip_button_text").GetComponent<SpriteText> ();
		SpriteText m_objUpdateButtonText = Utility.FindTransform (m_objforceupdatepopup.transform, "update_button_text").GetComponent<SpriteText> ();
		SpriteText m_objForceUpdateOkBtnText = Utility.FindTransform (m_objforceupdatepopup.transform, "force_update_ok_text").GetComponent<SpriteText> ();
		SpriteText m_objExitButtonText = Utility.FindTransform (m_objforceupdatepopup.transform, "exit_text").GetComponent<SpriteText> ();

		switch (m_objPopupState) {
		case eUpdatePopupState.ForceUpdateState:
				NativeIndicator.Instance.Hide ();
				NativeIndicator.Instance.HideWifiImages();
			m_objReminderBox.gameObject.SetActive (false);
			m_objUpdateBtn.gameObject.SetActive (false);
			m_objSkipBtn.gameObject.SetActive (false);
			m_objReminderButton.gameObject.SetActive (false);
			m_objReminderText.gameObject.SetActive (false);
			m_objforceupdatepopup.gameObject.SetActive (true);
			m_objForceUpdateOkBtn.gameObject.SetActive (true);
			m_objExitBtn.gameObject.SetActive (true);
			m_objPopupTitle.Text = GetValueText ("f_up_title");
			m_objPopupDescription.Text = GetValueText ("f_up_body");
			m_objForceUpdateOkBtnText.Text = GetValueText ("f_up_update");
			// The OK label's character size is overridden only when GetFontSizeofText returns a
			// positive size for that key.
			if (GetFontSizeofText ("f_up_update") > 0.0f) {
				m_objForceUpdateOkBtnText.SetCharacterSize (GetFontSizeofText ("f_up_update"));
			}
			m_objExitButtonText.Text = GetValueText ("quit_text");
			break;
		case eUpdatePopupState.ForceUpdateStateOPtional:
				NativeIndicator.Instance.Hide ();
				NativeIndicator.Instance.HideWifiImages();
			m_objForceUpdateOkBtn.gameObject.SetActive (false);
			m_objExitBtn.gameObject.SetActive (false);
			// The toggle starts in state 1; skip saves the version only if the user has switched
			// it to state 0.
			m_objReminderButton.SetToggleState (1,true);
			m_objforceupdatepopup.gameObject.SetActive (true);
			m_objUpdateBtn.gameObject.SetActive (true);
			m_objSkipBtn.gameObject.SetActive (true);
			m_objForceUpdateImg.gameObject.SetActive (true);
			m_objPopupTitle.Text = GetValueText ("f_up_title");
			m_objPopupDescription.Text = GetValueText ("f_up_body");
			m_objReminderText.Text = GetValueText ("f_up_remember");
			m_objSkipButtonText.Text = GetValueText ("f_up_skip");
			m_objUpdateButtonText.Text = GetValueText ("f_up_update");
			break;
		// Nothing to show, so this marks the game-variable step done just as a skip does.
		case eUpdatePopupState.None:
			m_objforceupdatepopup.gameObject.SetActive (false);
			IsGameVariableInitialise = true;
			LoadMenuScene ();
			Debug.Log ("eUpdatePopupState.None");
			break;
		}
		ChangSpriteTextObject (m_objforceupdatepopup);
	}

	/// <summary>
	/// Dispatches on the pressed button's object name, so these strings must match the scene names
	/// used in GetAllHandles.
	/// </summary>
	void PopupBtnPress (IUIObject obj)
	{
		Debug.LogError ("obj .name" + ((UIButton)obj).name);
		switch (((UIButton)obj).name) {
		case "update_button":
			if (Globals.gRGAEnable) {
				RalletecMobileAnalyticsManager.getInstance ().SendEvent ("New_Update", "Update", string.Empty, string.Empty, string.Empty);
			}

			// The update path leaves the popup open, so the user comes back to it after visiting
			// the store.
			if(ShowcloudForceUpdate)
			{
				Application.OpenURL ("https://itunes.apple.com/us/app/pages/id944877545?mt=8");
			}else
			{
				RGGameUpdateManager.OpenAppStore ();
			}
			if (Debug.isDebugBuild) {
				Debug.Log ("update_button Pressed");
			}
			break;

		case "skip_button":
			Debug.LogError ("skip_button" + appStoreData);
			// The version is saved only with the toggle at state 0; either way the popup closes
			// and the menu load is tried.
			if (m_objReminderButton.GetToggleState () == 0) {
				if (appStoreData != null) {
					if (appStoreData.IsVersionChanged) {
						PlayerPrefData.SaveCurrentGameVersion (appStoreData.NewBuildVersion);
						ZalreLiaLogs.Log ("RG_GameUpdateApp Store Version Change State Saved !!");
					} else {
						ZalreLiaLogs.Log ("RG_GameUpdateApp Store Version Not Changed !!");
					}
				} else {
					ZalreLiaLogs.Log ("RG_GameUpdateApp Store Data : Null !!");
				}
			}
			m_objforceupdatepopup.gameObject.SetActive (false);
			IsGameVariableInitialise = true;
			LoadMenuScene ();
			Debug.Log ("skip_button Button Pressed");
			if (Globals.gRGAEnable) {
				RalletecMobileAnalyticsManager.getInstance ().SendEvent ("New_Update", "Skip", string.Empty, string.Empty, string.Empty);
			}
			break;

		case "force_update_ok_button":
			if (Globals.gRGAEnable) {
				RalletecMobileAnalyticsManager.getInstance ().SendEvent ("New_Update", "Ok", string.Empty, string.Empty, string.Empty);
			}

			if(ShowcloudForceUpdate)
			{
				Application.OpenURL ("https://itunes.apple.com/us/app/pages/id944877545?mt=8");
			}else{
				RGGameUpdateManager.OpenAppStore ();
			}
			if (Debug.isDebugBuild) {
				Debug.Log ("force_update_ok Button Pressed");
			}
			break;

		case "exit_button":
			if (Globals.gRGAEnable) {
				RalletecMobileAnalyticsManager.getInstance ().SendEvent ("New_Update", "Exit", string.Empty, string.Empty, string.Empty);
			}
			Application.Quit ();
			Debug.Log ("Exit Button Pressed");
			break;
		}
	}

	/// <summary>
	/// The RememberMe event is sent only when the toggle reaches state 0; every press is logged.
	/// </summary>
	void ReminderBtnPress (IUIObject obj)
	{
		if (((UIStateToggleBtn)obj).GetToggleState () == 0) {
			if (Globals.gRGAEnable) {
				RalletecMobileAnalyticsManager.getInstance ().SendEvent ("New_Update", "RememberMe", string.Empty, string.Empty, string.Empty);
			}
		}
		Debug.LogError ("########### ReminderBtnPress : " + ((UIStateToggleBtn)obj).GetToggleState ());
	}

	void HandleBackKey ()
	{
		// On Android the back button arrives as KeyCode.Escape.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (m_objPopupState == eUpdatePopupState.ForceUpdateState) {
				Debug.LogError ("############### HandleBackKey : force_update_ok Button Pressed");
				Application.Quit ();
			} else if (m_objPopupState == eUpdatePopupState.ForceUpdateStateOPtional) {
				Debug.LogError ("skip_button" + appStoreData);
				if (m_objReminderButton.GetToggleState () == 0) {
					if (appStoreData != null) {
						if (appStoreData.IsVersionChanged) {
							PlayerPrefData.SaveCurrentGameVersion (appStoreData.NewBuildVersion);
							ZalreLiaLogs.Log ("RG_GameUpdateApp Store Version Change State Saved !!");
						} else {
							ZalreLiaLogs.Log ("RG_GameUpdateApp Store Version Not Changed !!");
						}
					} else {
						ZalreLiaLogs.Log ("RG_GameUpdateApp Store Data : Null !!");
					}
				}
				m_objforceupdatepopup.gameObject.SetActive (false);
				IsGameVariableInitialise = true;
				LoadMenuScene ();
				Debug.Log ("skip_button Button Pressed");
			} else if (m_objPopupState == eUpdatePopupState.LegalInfoMain) {
				ShowBackKeyText ();
			} else if (m_objPopupState == eUpdatePopupState.LegalInfoSub) {
				BackButtonPress (null);
			} else {
				Debug.LogError ("############### HandleBackKey : Logo Vedio");
				Application.Quit ();
			}
		}
	}

	/// <summary>
	/// BackButtonPress uses this too. It resets and disables the hint tween, so the hint shows only
	/// after a back press.
	/// </summary>
	static void ShowLegalPopup (){
		m_goLegal_info_popup.SetActive(true);
		m_transMain_section.gameObject.SetActive(true);
		m_transSub_section.gameObject.SetActive(false);
		m_objPopupState = eUpdatePopupState.LegalInfoMain;

		back_key_text_tween.ResetToBeginning();
		back_key_text_tween.enabled = false;
	}

	/// <summary>
	/// Each call loads the LegalPolicySO asset and instantiates a copy of it to read the text.
	/// </summary>
	static void ShowSubSection (int section){
		m_transMain_section.gameObject.SetActive(false);
		m_transSub_section.gameObject.SetActive(true);
		m_objPopupState = eUpdatePopupState.LegalInfoSub;

		LegalPolicySO _source = (LegalPolicySO) UnityEngine.Object.Instantiate (UnityEngine.Resources.Load ("SeldeTroData/game_variable_api_files/cdn_files/legal_text/LegalPolicySO", typeof(LegalPolicySO)));
		// Section 1 picks the EULA, 2 the privacy policy, and any other value the terms.
		string _text = section == 1 ? _source.m_objEulaDesc : section == 2 ? _source.m_objPrivacyPolicyDesc : _source.m_objTermsDesc;
		// "!n" markers in the stored text become real line breaks.
		_text = _text.Replace("!n","\n");
		scroll_text.Text = _text;
		// The list is repositioned for the new text length and scrolled to the top, so each
		// document opens at its start.
		text_scroll.RepositionItems();
		text_scroll.ScrollListTo(0.0f);
	}

	void EulaButtonPress (IUIObject obj){
		if (Globals.gRGAEnable) {
			RalletecMobileAnalyticsManager.getInstance ().SendEvent ("Policy_Popup", "Eula", string.Empty, string.Empty, string.Empty);
		}
		ShowSubSection(1);
	}

	void PrivacyPolicyButtonPress (IUIObject obj){
		if (Globals.gRGAEnable) {
			RalletecMobileAnalyticsManager.getInstance ().SendEvent ("Policy_Popup", "PrivacyPolicy", string.Empty, string.Empty, string.Empty);
		}
		ShowSubSection(2);
	}

	void TermsButtonPress (IUIObject obj){
		if (Globals.gRGAEnable) {
			RalletecMobileAnalyticsManager.getInstance ().SendEvent ("Policy_Popup", "TermsAndConditions", string.Empty, string.Empty, string.Empty);
		}
		ShowSubSection(3);
	}

	void AcceptButtonPress (IUIObject obj){
		if (Globals.gRGAEnable) {
			RalletecMobileAnalyticsManager.getInstance ().SendEvent ("Policy_Popup", "Accept", string.Empty, string.Empty, string.Empty);
		}
		// Setting 1 makes the == 0 check in CallBackGameVariableInitialise skip the popup whenever
		// it sees this value.
		Globals.LegalInfoShown = 1;
		m_goLegal_info_popup.SetActive(false);
		LogoVideo.CheackForForceUpdate();
	}

	void BackButtonPress (IUIObject obj){
		// Returns to the main section, which sets the state back to LegalInfoMain.
		ShowLegalPopup();	
	}

	void ShowBackKeyText (){
		// Restarts the hint from the beginning on each back press, even if it is already playing.
		back_key_text_tween.ResetToBeginning();
		back_key_text_tween.PlayForward();		
	}
}	//clss end
