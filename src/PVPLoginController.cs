/*
 * Runs the PvP login popup. It finds its buttons, text field and labels in the scene, connects
 * their handlers, fills the labels with localized text, and shows one of several layouts chosen by
 * currentScreen. Typed user names are filtered as they are entered and again on submit, stored in
 * PvPData, and sent through MainController.CreateLogin. Offline and server-error callbacks open
 * retry or OK popups. Retry repeats the failed request, and OK hides the popup and returns to
 * MainController.InitScreen. Start must find every handle before InitScreen wires them.
 */
using UnityEngine;
using RG_Async;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
public class PVPLoginController : PopupMessageScreen
{
	private const string pattern_alphabet_numbers_only = @"[^a-zA-Z0-9]";
	private const string pattern_allow_most = @"[\s\p{Cs}]|[.@?%&*=|]|[/\\\//]|[^\u1F600-\u1F6FF]";
	/// <summary>
	/// A negated character class: Regex.Replace removes every character that is not a letter,
	/// digit, underscore, colon, hash, exclamation mark, hyphen or plus, so "ab c$1" becomes
	/// "abc1".
	/// </summary>
	public static string pattern_alphabet_numbers_some_specials_only = @"[^a-zA-Z0-9_:#!\-+]";
	/// <summary>
	/// ValidateUserName filters with this instance field. It copies the static value when the
	/// object is constructed, so later changes to the static field do not reach existing instances.
	/// </summary>
	public string pattern = pattern_alphabet_numbers_some_specials_only;

	/// <summary>
	/// Found once in GetAllHandler. Almost every button handler dereferences it, so if
	/// "MainUIController" is missing those handlers throw a NullReferenceException.
	/// </summary>
	private MainController m_objMainControllerHandle;

	private UIButton m_objNextBtn; 
	private UIButton m_objAsyncCreateBtn;
	private UIButton m_objSkipBtn;
	private UIButton m_objFBBtn;
	private UIButton m_popup_close_btn;
	private UITextField userNameTextField;

	private SpriteText m_NextBtnText;
	private SpriteText m_LoginHeaderText;
	private SpriteText m_CreateBtnText;
	private SpriteText m_SkipBtnText;
	private SpriteText m_NameText;
	private SpriteText m_AvailableText;
	private SpriteText m_MaxCharText;
	private SpriteText m_WelcomeText;
	private SpriteText m_UserNameText;
	private SpriteText m_SuccessfulText;

	private SpriteText m_LoginFBText;
	private SpriteText m_InfoText;

	private SpriteText m_W_taglineText;
	private SpriteText m_W_WelcomeText;
	private SpriteText m_UsernameRuleText;

	private GameObject m_ObjUserNameBubble;
	private Transform m_LoginInfo;
	private Transform m_LoginInput;
	private Transform m_LoginSuccessInfo;
	private Transform m_WelcomeScreen;

	private int m_iCurrentIndex;

	private static int m_iIndex;

	private static int m_iSubIndex;

	private bool isUserFBLoggedIn;

	/// <summary>
	/// Public, so callers choose the layout before ShowScreen reads it; ShowFBLoginSuccess sets
	/// POSTFBLOGIN here.
	/// </summary>
	public PVPLoginScreens currentScreen;

	/// <summary>
	/// Reset to false by InitScreen and set to true only when ShowScreen draws the USER_WELCOME
	/// layout.
	/// </summary>
	public bool welcomeScreenShown;
	void Start()
	{
		base.Start();

		// The order matters: InitScreen dereferences every field that GetAllHandler fills.
		// HideScreen then keeps the popup inactive until ShowScreen runs.
		GetAllHandler();
		InitScreen();
		HideScreen();
	}

	public void GetAllHandler()
	{
		// The controller lookup runs only while the handle is still null, so repeated calls reuse
		// it; the child lookups below run on every call.
		if (m_objMainControllerHandle == null)
		{
			GameObject uiRootObj = null;
			uiRootObj = GameObject.Find("MainUIController");
			if (uiRootObj)
			{
				m_objMainControllerHandle = (MainController)uiRootObj.GetComponent(typeof(MainController));
			}
			else
			{
				
				if (Debug.isDebugBuild)
					Debug.Log("Can't Find Object");
			}
			uiRootObj = null;
		}

		// Transform.Find returns null when no child has the name, so any renamed object in the
		// hierarchy makes the chained calls below throw.
		m_LoginInfo = Utility.FindTransform (m_CM, "Login").transform;
		m_LoginInput = m_LoginInfo.Find ("login_input_part").transform;

		m_LoginSuccessInfo = m_LoginInfo.Find ("login_success").transform;
		m_WelcomeScreen = Utility.FindTransform (m_CM, "welcome_screen_bg").transform;
		m_objNextBtn = Utility.FindTransform(m_RB, "w_next_button").GetComponent<UIButton>();
		// The create and skip buttons hang under login_input_part, so their visibility follows
		// that container's visibility.
		m_objAsyncCreateBtn = m_LoginInput.Find("async_create_button").GetComponent<UIButton>();

		m_objSkipBtn = m_LoginInput.Find("skip_button").GetComponent<UIButton>();
		m_SkipBtnText = m_objSkipBtn.transform.Find("skip_text").GetComponent<SpriteText>();
		
		m_objFBBtn = Utility.FindTransform(m_CM, "fb_button").GetComponent<UIButton>();

		m_popup_close_btn = Utility.FindTransform(m_CM, "popup_close_btn").GetComponent<UIButton>();
		userNameTextField = Utility.FindTransform (m_CM, "username_text_field").GetComponent<UITextField> ();
		
		m_NextBtnText = m_objNextBtn.transform.Find("w_next_text").GetComponent<SpriteText>();
		m_LoginHeaderText = m_LoginInput.Find("login_header").GetComponent<SpriteText>();
		m_CreateBtnText = m_objAsyncCreateBtn.transform.Find("create_text").GetComponent<SpriteText>();
		m_NameText = userNameTextField.transform.Find("name_text").GetComponent<SpriteText>();
		
		m_AvailableText = m_LoginInput.Find("available_char_text").GetComponent<SpriteText>();
		m_MaxCharText = m_LoginInput.Find("max_char_text").GetComponent<SpriteText>();
		
		m_WelcomeText = m_LoginSuccessInfo.Find("welcome_text").GetComponent<SpriteText>();
		m_UserNameText = m_LoginSuccessInfo.Find("user_name_text").GetComponent<SpriteText>();
		m_SuccessfulText = m_LoginSuccessInfo.Find("successful_text").GetComponent<SpriteText>();
		
		m_LoginFBText = Utility.FindTransform (m_CM, "login_fb_text").GetComponent<SpriteText>();
		m_InfoText = Utility.FindTransform (m_CM, "info_text").GetComponent<SpriteText>();
		
		m_W_taglineText = m_WelcomeScreen.Find("w_tagline_text").GetComponent<SpriteText>();
		m_W_WelcomeText = m_WelcomeScreen.Find("Welcome_user_text").GetComponent<SpriteText>();
		
		m_UsernameRuleText = Utility.FindTransform (m_CM, "user_name_rule_text").GetComponent<SpriteText>();
		
		m_ObjUserNameBubble = Utility.FindTransform (m_CM, "user_name_bubble").gameObject;
	}

	public void InitScreen()
	{
		// Each button gets exactly one handler, and the labels below are read from the same
		// objects.
		m_objNextBtn.SetValueChangedDelegate (new EZValueChangedDelegate (OnNextButton));
		m_objAsyncCreateBtn.SetValueChangedDelegate (new EZValueChangedDelegate (OnCreateUserNameButton));
		m_objSkipBtn.SetValueChangedDelegate (new EZValueChangedDelegate (OnSkipButtonPressed));
		m_objFBBtn.SetValueChangedDelegate (new EZValueChangedDelegate (OnFBLoginButton));


		// The validation delegate returns the filtered text, which replaces what was typed, so
		// rejected characters disappear as they are entered.
		userNameTextField.SetValidationDelegate (ValidationUserNameDelegate);
		// Focusing the field clears the warning bubble that ValidateUserName may have turned on.
		userNameTextField.SetFocusDelegate (FocusUserNameDelegate);

		m_popup_close_btn.SetValueChangedDelegate (new EZValueChangedDelegate (CloseBtnClicked));

		SetText ();
		ChangSpriteTextObject ();

		HideUserNameBubble ();
		welcomeScreenShown = false;
	}

	public void SetText()
	{  
		m_LoginHeaderText.Text = GetValueText ("enterusername_text");
		m_CreateBtnText.Text = GetValueText ("createbtn_text");
		m_LoginFBText.Text = GetValueText ("sign_in_facebook_txt");
		m_InfoText.Text = GetValueText ("loginInfo_text");
		m_NextBtnText.Text = GetValueText ("next_text");
		m_W_WelcomeText.Text = GetValueText ("welcome_text");
		m_W_taglineText.Text = GetValueText ("usernamecreated_text");

		// Each rule string is trimmed before the join, so the label shows exactly two lines with
		// no stray spacing.
		m_UsernameRuleText.Text = GetValueText ("user_name_rule1_text").Trim() + System.Environment.NewLine + GetValueText ("user_name_rule2_text").Trim();
	}


	/// <summary>
	/// Closes the login popup first. It then goes straight into the PvP scene when the player came
	/// from mode selection, and otherwise rebuilds the main screen.
	/// </summary>
	void OnNextButton (IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		m_objMainControllerHandle.HideCustomPopUp (ePopupType.PVP_LOGIN_POPUP);

		if (m_objMainControllerHandle.CurrentScreenName != null)
		{
			
			if (m_objMainControllerHandle.CurrentScreenName == ScreenList.mode_selection_screen)
			{
				m_objMainControllerHandle.obj_ModeSelectionscreenNew.GotoPVPScene();
			}
			else
			{
				m_objMainControllerHandle.InitScreen();
			}
		}
		else
		{
			m_objMainControllerHandle.InitScreen ();
		}
	}

	/// <summary>
	/// obj is not read, which lets HandleBackKey call this with null. The analytics event is sent
	/// only when Globals.gRGAEnable is set.
	/// </summary>
	void OnSkipButtonPressed (IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		if (Globals.gRGAEnable) 
		{
			RalletecMobileAnalyticsManager.getInstance().SendEvent ("PVP_Login", "Skip", string.Empty, string.Empty, string.Empty);
		}
		m_objMainControllerHandle.HideCustomPopUp (ePopupType.PVP_LOGIN_POPUP);
		
		m_objMainControllerHandle.InitScreen();
	}

	void CloseBtnClicked (IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		m_objMainControllerHandle.HideCustomPopUp (ePopupType.PVP_LOGIN_POPUP);
		
		m_objMainControllerHandle.InitScreen();
	}
	//--------------------------------------
	void OnCreateUserNameButton(IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		if(string.IsNullOrEmpty(userNameTextField.Text))
		{
			LoginFailPopup();
		}
		else
		{
			HideUserNameBubble();
			if(Debug.isDebugBuild)
			{
				Debug.Log ("USER NAME !!!!!!!!!!----------------------"+userNameTextField.Text);
			}
			m_objMainControllerHandle.ShowCustomPopUp(ePopupType.PLEASE_WAIT_POPUP);

			// Filtering again can turn the bubble back on right after it was hidden above. For
			// example, a field holding "bob$" is saved as "bob" and the bubble shows.
			userNameTextField.Text = this.ValidateUserName(userNameTextField.Text);
			PvPData.Instance.UserName = userNameTextField.Text;


			m_objMainControllerHandle.CreateLogin();
			
		}
	}

	/// <summary>
	/// Chooses the action by the pressed button's GameObject name. The yes branch repeats the
	/// create flow without the empty-name check, and any other name plays only the tap sound.
	/// </summary>
	void CallBackYesNo(IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		switch(obj.name)
		{
		case "no_button":

			SoundMangerHandle.PlaySound (SoundEffect.Button_Tap_Negative);
			ClosePopUpMessage();
			break;
		case "yes_button":

			SoundMangerHandle.PlaySound (SoundEffect.Button_Tap_Positive);
			ClosePopUpMessage();

			HideUserNameBubble();
			if(Debug.isDebugBuild)
			{
			Debug.Log ("USER NAME !!!!!!!!!!----------------------"+userNameTextField.Text);
			}
			m_objMainControllerHandle.ShowCustomPopUp(ePopupType.PLEASE_WAIT_POPUP);
			userNameTextField.Text = this.ValidateUserName(userNameTextField.Text);
			PvPData.Instance.UserName = userNameTextField.Text;


			m_objMainControllerHandle.CreateLogin();

			break;
		}

	}

	void FocusUserNameDelegate (UITextField field)
	{
		HideUserNameBubble();
	}
	

	/// <summary>
	/// Used by the text field on each edit. insertionPoint is passed through untouched.
	/// </summary>
	string ValidationUserNameDelegate (UITextField field, string text, ref int insertionPoint)
	{
		string _text = ValidateUserName (text);
		
		if (Debug.isDebugBuild)
		{
			Debug.Log ("ValidName(\"" + _text + "\")");
		}
		return _text;
	}


	/// <summary>
	/// Null or empty input returns string.Empty without running the regex. The bubble is turned on
	/// only when characters were removed, for example "a b" becomes "ab". This method never hides
	/// the bubble; that is left to HideUserNameBubble.
	/// </summary>
	public string ValidateUserName(string uName)
	{
		string _NewUserName = string.IsNullOrEmpty(uName)? string.Empty : Regex.Replace(uName,pattern, string.Empty);

		if(!string.IsNullOrEmpty(uName) && !uName.Equals(_NewUserName))
		{
			m_ObjUserNameBubble.SetActive (true);
		}
		return (_NewUserName);


	}

	void HideUserNameBubble(){
		m_ObjUserNameBubble.SetActive (false);
	}

	bool ValidateUserName_MustAlphaOrNumeric(string uName)
	{

		return Regex.IsMatch(userNameTextField.Text, @"\A(?=[^0-9]*[0-9])|(?=[^A-Za-z]*[A-Za-z])\w+\Z", RegexOptions.IgnorePatternWhitespace );
	}


	bool ValidateUserName_MustAlphaNumeric(string uName)
	{
		return Regex.IsMatch(userNameTextField.Text, @"\A(?=[^0-9]*[0-9])(?=[^A-Za-z]*[A-Za-z])\w+\Z", RegexOptions.IgnorePatternWhitespace );
	}


	bool ValidateUserName_MustStartwithAlphaNumeric(string uName)
	{
		return Regex.IsMatch(userNameTextField.Text, @"^[A-Za-z0-9]");
	}


	/// <summary>
	/// Checks connectivity synchronously through Utility. When offline it opens the single-button
	/// offline popup instead of starting the Facebook login.
	/// </summary>
	void OnFBLoginButton(IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		if (Utility.CheckInternetConnection())
		{
			m_objMainControllerHandle.OnFBLogin();

		}
		else
		{
			OnFBLoginOffline();
		}
	}

	IEnumerator checkInternetConnection(Action<bool> action){
		WWW www = new WWW("http://google.com");
		yield return www;
		if (www.error != null) {
			action (false);
		} else {
			action (true);
		}
	}


	/// <summary>
	/// mesg must match a case exactly. Any other value, including the empty default, falls through
	/// to the invalid-username text. Every branch closes through OkConfirm.
	/// </summary>
	public void LoginFailPopup(string mesg = "")
	{
		externDeclarations.NativeLog (" >>>>> LoginFailPopup Message : " + mesg + " : "+ RG_AsyncMultiplayer.IsLoginCreated +  RG_AsyncMultiplayer.Instance.IsUserLoggedIn);
		Debug.Log (" >>>> LoginFailPopup Message : " + mesg);
		switch (mesg) {
		case "E_PROFILE_EXISTS":
			{
				if (Debug.isDebugBuild)
					Debug.LogError("__________mesg: E_PROFILE_EXISTS");
				ShowPopUpMessage (NotifyPopUp.NOTIFY_OK,string.Empty,GetValueText("usernameexist_text"),OkConfirm);
			}
			break;

		case "Prfl_Not_Matched":
			if (Debug.isDebugBuild)
				Debug.LogError("__________mesg: Prfl_Not_Matched");
			ShowPopUpMessage (NotifyPopUp.NOTIFY_OK, string.Empty,GetValueText("profile_not_matching_text"), OkConfirm);
			break;

		case "Facebook_Error":
			if (Debug.isDebugBuild)
				Debug.LogError("__________mesg: Facebook_Error");
			ShowPopUpMessage (NotifyPopUp.NOTIFY_OK, string.Empty,GetValueText("fb_error_text"), OkConfirm);
			break;
		default:
			if (Debug.isDebugBuild)
				Debug.LogError("__________mesg: invalidusername_text");
			ShowPopUpMessage (NotifyPopUp.NOTIFY_OK,string.Empty, GetValueText("invalidusername_text"),OkConfirm);
			break;
		}
	}

	/// <summary>
	/// Picks the post-Facebook layout before asking MainController to show the login popup.
	/// </summary>
	public void ShowFBLoginSuccess()
	{
		currentScreen = PVPLoginScreens.POSTFBLOGIN;
		externDeclarations.NativeLog (" >>>>> FB issue 5 :  " + currentScreen);
		Debug.Log (" >>>> FB issue 5 :  " + currentScreen);
		m_objMainControllerHandle.ShowCustomPopUp(ePopupType.PVP_LOGIN_POPUP);
	}

	/// <summary>
	/// Hides the custom popup only while it is the login-fail popup. It stays on mode selection if
	/// that is the current screen, and otherwise rebuilds the main screen.
	/// </summary>
	void OkConfirm(IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		ClosePopUpMessage ();
		if (m_objMainControllerHandle.currentPopUpType == ePopupType.PVPLOGIN_FAIL_POPUP) {
			m_objMainControllerHandle.HideCustomPopUp(m_objMainControllerHandle.currentPopUpType);
		}
		if (m_objMainControllerHandle.CurrentScreenName != null && m_objMainControllerHandle.CurrentScreenName == ScreenList.mode_selection_screen) {
			return;
		} else
			m_objMainControllerHandle.InitScreen ();
	}
	
	
	/// <summary>
	/// The close button is hidden and skip is shown on every call, before the switch. The layouts
	/// below override only some elements, so this gives each call the same starting point.
	/// </summary>
	public void ShowScreen()
	{
		transform.gameObject.SetActive(true);
		m_popup_close_btn.gameObject.SetActive (false);
		m_objSkipBtn.gameObject.SetActive (true);
		ChangSpriteTextObject (gameObject);
		switch (currentScreen)
		{
		// NONE deactivates the object that was just activated above. CheckIsNewUserByFBLogin still
		// runs afterwards.
		case PVPLoginScreens.NONE:
			transform.gameObject.SetActive(false);
			break;

		// LOGINFAIL only reveals the create button and leaves every other element as a previous
		// call set it.
		case PVPLoginScreens.LOGINFAIL:
			m_objAsyncCreateBtn.transform.gameObject.SetActive(true);
			break;
		case PVPLoginScreens.LOGINHOME:
			m_LoginInfo.gameObject.SetActive (true);
			m_LoginSuccessInfo.gameObject.SetActive (false);
			m_WelcomeScreen.gameObject.SetActive (false);
			
			m_AvailableText.transform.gameObject.SetActive (false);
			m_objNextBtn.transform.gameObject.SetActive (false);

			// When the PvP button opened this popup, close replaces skip.
			if (Globals.IsPvPBtnClicked) {
				m_popup_close_btn.gameObject.SetActive (true);
				m_objSkipBtn.gameObject.SetActive (false);
			}
			break;
			
		case PVPLoginScreens.POSTFBLOGIN:
			m_LoginInfo.gameObject.SetActive (true);
			m_LoginSuccessInfo.gameObject.SetActive (false);
			m_WelcomeScreen.gameObject.SetActive (false);
			
			m_AvailableText.transform.gameObject.SetActive (false);
			
			m_objNextBtn.transform.gameObject.SetActive (false);
			// Hides the whole parent of the Facebook button, along with the info text, because the
			// Facebook step is already done in this layout.
			m_objFBBtn.transform.parent.gameObject.SetActive (false);
			m_InfoText.transform.gameObject.SetActive (false);

			if (Globals.IsPvPBtnClicked) {
				m_popup_close_btn.gameObject.SetActive (true);
				m_objSkipBtn.gameObject.SetActive (false);
			}
			break;
		case PVPLoginScreens.RETURNING_USER:
			break;
		case PVPLoginScreens.USER_WELCOME:
			welcomeScreenShown = true;

			m_LoginInfo.gameObject.SetActive (false);
			m_WelcomeScreen.gameObject.SetActive (true);
			m_objNextBtn.transform.gameObject.SetActive (true);
			// The bracketed hex codes color the greeting and the quoted display name differently.
			// The name comes from the current player's user name, name and email through
			// PvPData.GetDisplayName.
			m_W_WelcomeText.Text = "[#049DC2]" + GetValueText ("welcome_text") + " [#FEB900]" + "\"" + PvPData.Instance.GetDisplayName(RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.userName, RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.name, RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.email) +"\"";
			break;
		}

		CheckIsNewUserByFBLogin ();
	}

	/// <summary>
	/// When the stored name equals MainController.FB_ID, the field is locked to that value.
	/// maxLength is set to 0, the limit label is hidden and the collider is disabled so the field
	/// cannot be tapped. Otherwise the limit is 12 and the label's format string receives "12".
	/// </summary>
	void CheckIsNewUserByFBLogin(){

		if (!string.IsNullOrEmpty (PvPData.Instance.UserName) && PvPData.Instance.UserName == MainController.FB_ID) {
			userNameTextField.maxLength = 0;
			m_MaxCharText.gameObject.SetActive(false);
			userNameTextField.Text = PvPData.Instance.UserName;
			userNameTextField.GetComponent<Collider>().enabled = false;
		} else {
			userNameTextField.maxLength = 12; 
			m_MaxCharText.Text = string.Format(GetValueText ("maxchar_text"), userNameTextField.maxLength.ToString ());
		}
	}


	/// <summary>
	/// The device back key behaves exactly like Skip.
	/// </summary>
	public void HandleBackKey()
	{
		OnSkipButtonPressed (null);
	}
	
	
	/// <summary>
	/// The message is closed before the switch, so any button name dismisses it. Only "yes_button"
	/// reloads the main menu.
	/// </summary>
	void CallBackHomeBtn(IUIObject obj)
	{
		ClosePopUpMessage ();
		switch(obj.name)
		{
		case "yes_button":

			SoundMangerHandle.PlaySound (SoundEffect.Button_Tap_Positive);
			Globals.ReloadMainMenu();
			break;
		case "no_button":

			SoundMangerHandle.PlaySound (SoundEffect.Button_Tap_Negative);
			break;
		}
	}

	public void HideScreen()
	{
		transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns the previous screen only when it was mode selection or the title screen, and null
	/// for any other screen.
	/// </summary>
	public string GetBackScreenName()
	{
			if(m_objMainControllerHandle.PreviousScreenName == ScreenList.mode_selection_screen)
			{
				return ScreenList.mode_selection_screen;

			}
			else if(m_objMainControllerHandle.PreviousScreenName == ScreenList.title_screen)
			{
				return ScreenList.title_screen;
			}
			else
			{
				return null;
			}
	}

	/// <summary>
	/// Unlike the server-error variant, this also hides the please-wait screen. Retry replays
	/// OnCreateUserNameButton with the field's current text, and OK returns to InitScreen.
	/// </summary>
	public void OnCreateLoginOffline()
	{
		m_objMainControllerHandle.obj_PVPPleaseWaitScreen.HideScreen ();
		ShowRetryPopUpMessage (NotifyPopUp.NOTIFY_RETRY_CANCEL, GetValueText ("pvp_no_internet_common_header"), GetValueText ("pvp_no_internet_common_msg"), GetValueText("retry_btn_text"), GetValueText("ok_text"), OnCreateLoginRetry, OnCreateLoginOkButton);
	}

	public void OnCreateLoginServerError()
	{
		ShowRetryPopUpMessage (NotifyPopUp.NOTIFY_RETRY_CANCEL, GetValueText ("pvp_no_internet_common_header"), GetValueText ("pvp_no_internet_common_msg"), GetValueText("retry_btn_text"), GetValueText("ok_text"), OnCreateLoginRetry, OnCreateLoginOkButton);
	}

	/// <summary>
	/// Retry repeats the login with RG_AsyncMultiplayer's stored UserName and LoginType under the
	/// "LOGIN" tag.
	/// </summary>
	public void OnLoginOffline()
	{
		ShowRetryPopUpMessage (NotifyPopUp.NOTIFY_RETRY_CANCEL, GetValueText ("pvp_no_internet_common_header"), GetValueText ("pvp_no_internet_common_msg"), GetValueText("retry_btn_text"), GetValueText("ok_text"), OnLoginRetry, OnLoginOkButton);
	}

	public void OnLoginServerError()
	{
		ShowRetryPopUpMessage (NotifyPopUp.NOTIFY_RETRY_CANCEL, GetValueText ("pvp_no_internet_common_header"), GetValueText ("pvp_no_internet_common_msg"), GetValueText("retry_btn_text"), GetValueText("ok_text"), OnLoginRetry, OnLoginOkButton);
	}

	/// <summary>
	/// The custom popup is hidden before the create flow runs again, and that flow shows the wait
	/// popup once more.
	/// </summary>
	public void OnCreateLoginRetry(IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		ClosePopUpMessage ();
		m_objMainControllerHandle.HideCustomPopUp (m_objMainControllerHandle.currentPopUpType);

		OnCreateUserNameButton (null);
	}

	public void OnCreateLoginOkButton(IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		ClosePopUpMessage ();
		m_objMainControllerHandle.HideCustomPopUp (m_objMainControllerHandle.currentPopUpType);
		m_objMainControllerHandle.InitScreen ();
	}

	public void OnLoginRetry(IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		ClosePopUpMessage ();
		m_objMainControllerHandle.HideCustomPopUp (m_objMainControllerHandle.currentPopUpType);
		RG_AsyncMultiplayer.Instance.Login (RG_AsyncMultiplayer.UserName, RG_AsyncMultiplayer.LoginType, "LOGIN");
	}

	public void OnLoginOkButton(IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		ClosePopUpMessage ();
		m_objMainControllerHandle.HideCustomPopUp (m_objMainControllerHandle.currentPopUpType);
		m_objMainControllerHandle.InitScreen ();
	}

	/// <summary>
	/// A NOTIFY_RETRY popup whose only button is labeled OK. It leads to OnFBLoginFailOk, which
	/// returns to InitScreen.
	/// </summary>
	public void OnFBLoginOffline()
	{
		ShowRetryPopUpMessage (NotifyPopUp.NOTIFY_RETRY, GetValueText ("pvp_no_internet_common_header"), GetValueText ("pvp_no_internet_common_msg"), GetValueText("ok_text"), OnFBLoginFailOk);
	}

	public void OnFBLoginFailOk(IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		ClosePopUpMessage ();
		m_objMainControllerHandle.HideCustomPopUp (m_objMainControllerHandle.currentPopUpType);
		m_objMainControllerHandle.InitScreen ();
	}
	
	/// <summary>
	/// Retry reapplies the configuration settings before calling RG_AsyncMultiplayer.Init, so the
	/// new connection starts from fresh settings.
	/// </summary>
	public void OnStartingPVPMode()
	{
		ShowRetryPopUpMessage (NotifyPopUp.NOTIFY_RETRY_CANCEL, GetValueText ("pvp_no_internet_common_header"), GetValueText ("pvp_no_internet_common_msg"), GetValueText("retry_btn_text"), GetValueText("ok_text"), OnAutoLoginRetry, OnAutoLoginOkButton);
	}
	
	public void OnAutoLoginRetry(IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		ClosePopUpMessage ();
		m_objMainControllerHandle.HideCustomPopUp (m_objMainControllerHandle.currentPopUpType);
		Globals.RG_AsyncConfigureSettings ();
		RG_AsyncMultiplayer.Init ();
	}
	
	public void OnAutoLoginOkButton(IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		ClosePopUpMessage ();
		m_objMainControllerHandle.HideCustomPopUp (m_objMainControllerHandle.currentPopUpType);
		m_objMainControllerHandle.InitScreen ();
	}

	/// <summary>
	/// Reports that a Facebook profile was found, using the same OK handler as the offline Facebook
	/// popup.
	/// </summary>
	public void OnFBLoginDuplicate()
	{
		ShowRetryPopUpMessage (NotifyPopUp.NOTIFY_OK, GetValueText ("fb_profile_found_hdr"), GetValueText ("fb_profile_found_mesg_text"), GetValueText("ok_text"), OnFBLoginFailOk);
	}
	
	public void OnLinkFBAccountError(bool bIsServerError)
	{
		Debug.LogError ("OnLinkFBAccountError");
		ShowRetryPopUpMessage (NotifyPopUp.NOTIFY_RETRY_CANCEL, GetValueText ("pvp_no_internet_common_header"), (bIsServerError == true)? GetValueText ("pvp_no_internet_common_msg"):GetValueText ("pvp_no_internet_common_msg"), GetValueText("retry_btn_text"), GetValueText("ok_text"), OnLinkFBAccountRetry, OnLinkFBAccountOkButton);
	}
	
	/// <summary>
	/// Relinks only when the current player is not already linked with AsyncController.FB_ID. If
	/// the link already exists, Retry just closes the message.
	/// </summary>
	public void OnLinkFBAccountRetry(IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		ClosePopUpMessage ();
		if (!RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinkedWith(AsyncController.FB_ID))
		{
			
			RG_AsyncMultiplayer.Instance.LinkFBAccount(AsyncController.FB_ID, AsyncController.FB_Email, AsyncController.FB_PicUrl, "LINK_FB_ACCOUNT");
		}
		
	}
	
	/// <summary>
	/// Closes only the message. The current screen and popup stay as they are, with no InitScreen.
	/// </summary>
	public void OnLinkFBAccountOkButton(IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		ClosePopUpMessage ();
	}
	
	public void OnSearchFBProfileError(bool bIsServerError)
	{
		Debug.LogError ("OnLinkFBAccountError");
		ShowRetryPopUpMessage (NotifyPopUp.NOTIFY_RETRY_CANCEL, GetValueText ("pvp_no_internet_common_header"), (bIsServerError == true)? GetValueText ("pvp_no_internet_common_msg"):GetValueText ("pvp_no_internet_common_msg"), GetValueText("retry_btn_text"), GetValueText("ok_text"), OnSearchFBProfileRetry, OnSearchFBProfileOkButton);
	}
	
	/// <summary>
	/// Builds a single "fbid" search parameter. With an empty FB_ID no search is sent and the
	/// message just closes.
	/// </summary>
	public void OnSearchFBProfileRetry(IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		ClosePopUpMessage ();
		if (!string.IsNullOrEmpty(AsyncController.FB_ID))
		{
			Dictionary<string, string> fbParams = new Dictionary<string, string>();
			fbParams.Add("fbid", AsyncController.FB_ID);
			RG_AsyncMultiplayer.Instance.SeachProfiles(fbParams, "SEARCH_FB_PROFILE");
		}
	}
	
	/// <summary>
	/// Like the link-account OK button, this closes only the message and leaves the screen
	/// unchanged.
	/// </summary>
	public void OnSearchFBProfileOkButton(IUIObject obj)
	{
		SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		ClosePopUpMessage ();
	}
}
