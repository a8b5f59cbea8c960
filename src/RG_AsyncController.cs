/*
 * Keeps one controller that links the game's menus to the RG_Async multiplayer service. Static
 * Init creates the single instance, and its constructor subscribes private handlers to the static
 * RG_AsyncMultiplayer events. Public methods (CreateLogin, LoginWith, LogOut) send requests. The
 * matching success and failure handlers then show popups, switch RG_AsyncMenu screens or send
 * follow-up requests. A device-ID profile search, started after the async service reports success,
 * ties these together. Fields such as username, loginType, verifyLoginType, verifyLinkType and
 * ValidLoginDetails carry state between a request and the handler that reads its result.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using RG_Async;


public class RG_AsyncController
{

	/// <summary>
	/// Guards RegisterEvents and UnRegisterEvents. A second subscription would add each handler
	/// twice, so every event would run it twice.
	/// </summary>
	private bool bEventsRegistered;
	/// <summary>
	/// The single controller. It stays null until Init is called, so Instance returns null before
	/// that.
	/// </summary>
	private static RG_AsyncController instance = null;
	/// <summary>
	/// Tells OnSearchProfilesSuccessEvent how to read a search result. It is passed to VerifyUser
	/// and picks the Facebook or Google paths. Every search result or failure resets it to None.
	/// </summary>
	private RG_Async.RG_AsyncMultiplayer.RG_Login_Type verifyLoginType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None;
	/// <summary>
	/// When set, a search result is read as a check that a social account is linked, not as a
	/// login. Every search result or failure resets it to None.
	/// </summary>
	private RG_Async.RG_AsyncMultiplayer.RG_Login_Type verifyLinkType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None;
	/// <summary>
	/// When not None, OnLoginSuccessEvent and the token-success handlers pass it to
	/// UpdatePlayerSocialData.
	/// </summary>
	private RG_Async.RG_AsyncMultiplayer.RG_Login_Type socialLoginType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None;
	/// <summary>
	/// The login type sent with every Login or CreateLogin call. Every path shown sets it to
	/// UserName, and LogOut restores that default.
	/// </summary>
	private RG_Async.RG_AsyncMultiplayer.RG_Login_Type loginType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.UserName;
	/// <summary>
	/// The name that CreateLogin and Login send and that VerifyUser compares against.
	/// ValidateUserName, LoginWith and the async and search handlers overwrite it.
	/// </summary>
	public string username = string.Empty;
	/// <summary>
	/// Set only when the first device-ID search starts after async success. While set, a search
	/// that finds no match leads to the login screen instead of a "Profile Not Matched!" popup.
	/// </summary>
	private bool bInitialLoginCheck;
	private string GP_ID = string.Empty;
	private string GP_UserName = string.Empty;
	private string GP_Email = string.Empty;
	private string GP_PicUrl = string.Empty;
	private Texture2D GP_Pic;
	private string Email = string.Empty;
	private string firstName = string.Empty;
	private string lastName = string.Empty;
	private string sex = string.Empty;
	private string country = string.Empty;
	private string city = string.Empty;
	private string state = string.Empty;
	/// <summary>
	/// Filled by OnGeoLocationSuccess. CreateLogin treats zero as "no location" and sends both
	/// coordinates only when both are non-zero.
	/// </summary>
	private float latitude;
	private float longitude;
	/// <summary>
	/// Every profile from the last device-ID search that VerifyUser accepted. OnLoginSuccessEvent
	/// reads it after login, and LogOut clears it and sets it to null.
	/// </summary>
	public List<RG_Login> ValidLoginDetails;
	/// <summary>
	/// The last profile that matched in a search, or the profile passed to LoginWith.
	/// </summary>
	private RG_Login loginDetail;

	/// <summary>
	/// Creates the instance only on the first call. Later calls keep the existing one, so the
	/// events are never subscribed twice through Init.
	/// </summary>
	public static void Init()
	{
		if (instance == null) {
			instance = new RG_AsyncController();
		}
	}

	public static RG_AsyncController Instance {
		get { return instance; }
	}

	/// <summary>
	/// Subscribes to the events before anything else. A callback that arrives after construction
	/// then has a handler.
	/// </summary>
	public RG_AsyncController()
	{
		RegisterEvents();
		Initialize();
	}

	/// <summary>
	/// Removes the handlers when the object is finalized. UnRegisterEvents returns at once if
	/// nothing is subscribed.
	/// </summary>
	~RG_AsyncController()
	{
		UnRegisterEvents(); 
	}

	#region EventListners 
	/// <summary>
	/// Subscribes one private handler to each RG_AsyncMultiplayer static event. Both wallet events
	/// go to the OnUpdateWallet handlers.
	/// </summary>
	private void RegisterEvents()
	{
		if(bEventsRegistered)
			return;
		
		bEventsRegistered = true;
		RG_AsyncMultiplayer.OnNetworkFailureEvent += OnNetworkFailureEvent;
		RG_AsyncMultiplayer.OnNetworkSuccessEvent += OnNetworkSuccessEvent;
		RG_AsyncMultiplayer.OnServerErrorEvent +=  OnServerErrorEvent;
		RG_AsyncMultiplayer.OnUserLockedEvent += OnUserLockedEvent;
		RG_AsyncMultiplayer.OnStartIndicatorEvent += OnStartIndicatorEvent;
		RG_AsyncMultiplayer.OnStopIndicatorEvent += OnStopIndicatorEvent;
		RG_AsyncMultiplayer.OnAsyncSuccessEvent += OnAsyncSuccessEvent;
		RG_AsyncMultiplayer.OnAsyncFailedEvent += OnAsyncFailedEvent;
		RG_AsyncMultiplayer.OnCreateLoginSuccessEvent += OnCreateLoginSuccessEvent;
		RG_AsyncMultiplayer.OnCreateLoginFailureEvent += OnCreateLoginFailureEvent;
		RG_AsyncMultiplayer.OnLoginSuccessEvent += OnLoginSuccessEvent;
		RG_AsyncMultiplayer.OnLoginFailureEvent += OnLoginFailureEvent;
		RG_AsyncMultiplayer.OnSearchProfilesSuccessEvent += OnSearchProfilesSuccessEvent;
		RG_AsyncMultiplayer.OnSearchProfilesFailureEvent += OnSearchProfilesFailureEvent;
		RG_AsyncMultiplayer.OnGetWalletSuccessEvent += OnUpdateWalletSuccessEvent;
		RG_AsyncMultiplayer.OnGetWalletFailureEvent += OnUpdateWalletFailureEvent;
		RG_AsyncMultiplayer.OnGetGameScoresSuccessEvent += OnGetGameScoresSuccessEvent;
		RG_AsyncMultiplayer.OnGetGameScoresFailureEvent += OnGetGameScoresFailureEvent;
		RG_AsyncMultiplayer.OnLinkAccountSuccessEvent += OnLinkAccountSuccessEvent;
		RG_AsyncMultiplayer.OnLinkAccountFailureEvent += OnLinkAccountFailureEvent;
		RG_AsyncMultiplayer.OnGetUsersSuccessEvent += OnGetUsersSuccessEvent;
		RG_AsyncMultiplayer.OnGetUsersFailureEvent += OnGetUsersFailureEvent;
		RG_AsyncMultiplayer.OnGetSessionsSuccessEvent +=  OnGetSessionsSuccessEvent;
		RG_AsyncMultiplayer.OnGetSessionsFailureEvent +=  OnGetSessionsFailureEvent;
		RG_AsyncMultiplayer.OnSendSessionSuccessEvent += OnSendSessionSuccessEvent;
		RG_AsyncMultiplayer.OnSendSessionFailureEvent += OnSendSessionFailureEvent;
		RG_AsyncMultiplayer.OnOpponentSelectedSuccessEvent += OnOpponentSelectedSuccessEvent;
		RG_AsyncMultiplayer.OnOpponentSelectedFailureEvent += OnOpponentSelectedFailureEvent;
		RG_AsyncMultiplayer.OnSetFacebookTokenSuccessEvent += OnSetFacebookTokenSuccessEvent;
		RG_AsyncMultiplayer.OnSetFacebookTokenFailureEvent += OnSetFacebookTokenFailureEvent;
		RG_AsyncMultiplayer.OnSetGooglePlusTokenSuccessEvent += OnSetGooglePlusTokenSuccessEvent;
		RG_AsyncMultiplayer.OnSetGooglePlusTokenFailureEvent += OnSetGooglePlusTokenFailureEvent;
	}

	/// <summary>
	/// Mirrors RegisterEvents. Each -= must name the same handler that was added, or the old
	/// subscription stays.
	/// </summary>
	private void UnRegisterEvents()
	{
		if(!bEventsRegistered)
			return;
		
		bEventsRegistered = false;
		RG_AsyncMultiplayer.OnNetworkFailureEvent -= OnNetworkFailureEvent;
		RG_AsyncMultiplayer.OnNetworkSuccessEvent -= OnNetworkSuccessEvent;
		RG_AsyncMultiplayer.OnServerErrorEvent -=  OnServerErrorEvent;
		RG_AsyncMultiplayer.OnUserLockedEvent -= OnUserLockedEvent;
		RG_AsyncMultiplayer.OnStartIndicatorEvent -= OnStartIndicatorEvent;
		RG_AsyncMultiplayer.OnStopIndicatorEvent -= OnStopIndicatorEvent;
		RG_AsyncMultiplayer.OnAsyncSuccessEvent -= OnAsyncSuccessEvent;
		RG_AsyncMultiplayer.OnAsyncFailedEvent -= OnAsyncFailedEvent;
		RG_AsyncMultiplayer.OnCreateLoginSuccessEvent -= OnCreateLoginSuccessEvent;
		RG_AsyncMultiplayer.OnCreateLoginFailureEvent -= OnCreateLoginFailureEvent;
		RG_AsyncMultiplayer.OnLoginSuccessEvent -= OnLoginSuccessEvent;
		RG_AsyncMultiplayer.OnLoginFailureEvent -= OnLoginFailureEvent;
		RG_AsyncMultiplayer.OnSearchProfilesSuccessEvent -= OnSearchProfilesSuccessEvent;
		RG_AsyncMultiplayer.OnSearchProfilesFailureEvent -= OnSearchProfilesFailureEvent;
		RG_AsyncMultiplayer.OnGetWalletSuccessEvent -= OnUpdateWalletSuccessEvent;
		RG_AsyncMultiplayer.OnGetWalletFailureEvent -= OnUpdateWalletFailureEvent;
		RG_AsyncMultiplayer.OnGetGameScoresSuccessEvent -= OnGetGameScoresSuccessEvent;
		RG_AsyncMultiplayer.OnGetGameScoresFailureEvent -= OnGetGameScoresFailureEvent;
		RG_AsyncMultiplayer.OnLinkAccountSuccessEvent -= OnLinkAccountSuccessEvent;
		RG_AsyncMultiplayer.OnLinkAccountFailureEvent -= OnLinkAccountFailureEvent;
		RG_AsyncMultiplayer.OnGetUsersSuccessEvent -= OnGetUsersSuccessEvent;
		RG_AsyncMultiplayer.OnGetUsersFailureEvent -= OnGetUsersFailureEvent;
		RG_AsyncMultiplayer.OnGetSessionsSuccessEvent -=  OnGetSessionsSuccessEvent;
		RG_AsyncMultiplayer.OnGetSessionsFailureEvent -=  OnGetSessionsFailureEvent;
		RG_AsyncMultiplayer.OnSendSessionSuccessEvent -= OnSendSessionSuccessEvent;
		RG_AsyncMultiplayer.OnSendSessionFailureEvent -= OnSendSessionFailureEvent;
		RG_AsyncMultiplayer.OnOpponentSelectedSuccessEvent -= OnOpponentSelectedSuccessEvent;
		RG_AsyncMultiplayer.OnOpponentSelectedFailureEvent -= OnOpponentSelectedFailureEvent;
		RG_AsyncMultiplayer.OnSetFacebookTokenSuccessEvent -= OnSetFacebookTokenSuccessEvent;
		RG_AsyncMultiplayer.OnSetFacebookTokenFailureEvent -= OnSetFacebookTokenFailureEvent;
		RG_AsyncMultiplayer.OnSetGooglePlusTokenSuccessEvent -= OnSetGooglePlusTokenSuccessEvent;
		RG_AsyncMultiplayer.OnSetGooglePlusTokenFailureEvent -= OnSetGooglePlusTokenFailureEvent;
	}

	/// <summary>
	/// On Android, goes through UnityPlayer, the current activity and its PackageManager to read
	/// the versionName of a fixed package name. On any other platform it returns null.
	/// </summary>
	public static string BuildVersion {
        get {
            string str = null;

            if (Application.platform == RuntimePlatform.Android) {
                // Each Java proxy sits in a using block, so its reference is disposed when the
                // block ends.
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                    using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
                        using (AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager")) {
                            using (AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", "com.seldetro.async", 0)) {
                                str = packageInfo.Get<string>("versionName");
                                RG_ExternDeclarations.NativeLog("versionStr : " + str, RG_ExternDeclarations.LogType.Normal);
                            }
                        }
                    }
                }
            }
           
            return str;
        }
    }

	#endregion

	#region AsyncController Methods
	private void Initialize()
	{
	}

	/// <summary>
	/// Strips every character the pattern matches from uName and stores the result in the username
	/// field. The method returns that result too, so calling it has a side effect. Among the
	/// matches are whitespace, surrogate code units, '/', '.', '@' and backslashes. Null or empty
	/// input sets username to empty.
	/// </summary>
	public string ValidateUserName(string uName)
	{
		if(!string.IsNullOrEmpty(uName))
			username = Regex.Replace(uName, @"[\s\p{Cs}]|[/.@]|[/\\\//]|[^\u1F600-\u1F6FF]", string.Empty);
		else
			username = string.Empty;

		return username;
	}

	/// <summary>
	/// Returns true when the name is unusable: null, empty, shorter than 3 or longer than 20
	/// characters. For example, "ab" (2) and a 21-character name are rejected, and "abc" and a
	/// 20-character name pass.
	/// </summary>
	public bool IsUserNameInValid(string uName)
	{
		return (string.IsNullOrEmpty(uName) || uName.Length < 3 || uName.Length > 20);
	}

	/// <summary>
	/// Checks the username field, not the argument. An invalid name shows an alert and returns
	/// without contacting the server.
	/// </summary>
	public void CreateLogin(object obj = null)
	{
		if(IsUserNameInValid(username))
		{
			RG_AsyncMenu.Instance.ConfigurePopup("Invalid UserName !!", "Alert");
			return;
		}

		RG_GameData gameData = new RG_GameData();
		Hashtable userData = new Hashtable();

		// Each optional profile field goes into userData only when it is non-empty. The username
		// is always placed on gameData.
		gameData.userName = username;
		if(!string.IsNullOrEmpty(username))
			userData.Add("userName",username);
		if(!string.IsNullOrEmpty(firstName))
			userData.Add("firstName",firstName);
		if(!string.IsNullOrEmpty(lastName))
			userData.Add("lastName",lastName);
		if(!string.IsNullOrEmpty(Email))
			userData.Add("Email",Email);
		// Both coordinates must be non-zero. For example, latitude 0 with longitude 10 sends
		// neither of them.
		if(this.latitude != 0f && this.longitude != 0f)
		{
			userData.Add("latitude",latitude);
			userData.Add("longitude",longitude);
		}
		userData.Add("language","English");
		string avatarURL = string.Empty;
		string appVersion = string.Empty;
		List<string> roles = new List<string>();
		// A development build registers the user with the Test role, and any other build uses
		// Normal.
		if(Debug.isDebugBuild)
			roles.Add(RG_AsyncMultiplayer.RG_Role_Type.Test.ToString());
		else
			roles.Add(RG_AsyncMultiplayer.RG_Role_Type.Normal.ToString());
		
		RG_AsyncMultiplayer.Instance.CreateLogin(username,loginType,userData,gameData,avatarURL,appVersion,roles);
	}

	public void UpdatePlayerSocialData(RG_AsyncMultiplayer.RG_Login_Type lType)
	{
	}

	/// <summary>
	/// Accepts either a plain user name string or an RG_Login. Both log in with the UserName login
	/// type. Any other type, or null, does nothing.
	/// </summary>
	public void LoginWith(object user)
	{
		if(user != null)
		{
			if(user.GetType() == typeof(string))
			{
				username = (string)user;
				loginType = RG_AsyncMultiplayer.RG_Login_Type.UserName;
				RG_AsyncMultiplayer.Instance.Login(username,loginType);
			}
			else if(user.GetType() == typeof(RG_Login))
			{
				loginDetail = (RG_Login)user;
				// Concatenating with the empty string turns a null userName into "" instead of
				// null.
				username = string.Empty + loginDetail.userName;
				loginType = RG_AsyncMultiplayer.RG_Login_Type.UserName;
				RG_AsyncMultiplayer.Instance.Login(username,loginType);
			}
		}
	}

	public void TryFBLogin(object obj = null)
	{
	}

	public void TryLinkFBAccount(object obj = null)
	{
	}

	public void TryGPLogin(object obj = null)
	{
		RG_AsyncMenu.Instance.ConfigurePopup("Google+ Not Enabled!","Google+ Error");
	}

	public void TryLinkGPAccount(object obj = null)
	{
		RG_AsyncMenu.Instance.ConfigurePopup("Google+ Not Enabled!","Google+ Error");
	}

	/// <summary>
	/// Starts a profile search keyed on the device ID, and only when one is known. The result comes
	/// back through OnSearchProfilesSuccessEvent or OnSearchProfilesFailureEvent.
	/// </summary>
	private void SearchProfiles_DeviceID()
	{
		if(!string.IsNullOrEmpty(RG_AsyncMultiplayer.DeviceID))
		{
			Dictionary<string, string> searchData = new Dictionary<string, string>();
			searchData.Add("deviceid",RG_AsyncMultiplayer.DeviceID);
			RG_AsyncMultiplayer.Instance.SeachProfiles(searchData,null);
		}
	}

	/// <summary>
	/// Returns true when the profile belongs to this user. UserName compares the stored username,
	/// Guest compares the device ID, and any other type (None, Facebook, Google and so on) accepts
	/// either one. A null login, or an empty username or device ID on the side being compared,
	/// gives false.
	/// </summary>
	private bool VerifyUser(RG_Login login,RG_AsyncMultiplayer.RG_Login_Type loginType = RG_AsyncMultiplayer.RG_Login_Type.None)
	{
		if(login != null)
		{
			switch(loginType)
			{
			case RG_Async.RG_AsyncMultiplayer.RG_Login_Type.UserName:
				if(!string.IsNullOrEmpty(username) && login.userName == username)
					return true;
				break;
				
			case RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Guest:
				if(!string.IsNullOrEmpty(login.deviceID) && login.deviceID == RG_AsyncMultiplayer.DeviceID)
					return true;
				break;
				
			default:
				if(!string.IsNullOrEmpty(username) && login.userName == username)
					return true;
				if(!string.IsNullOrEmpty(login.deviceID) && login.deviceID == RG_AsyncMultiplayer.DeviceID)
					return true;
				break;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Shows the "already linked with another profile" alert only when three things hold: a login
	/// exists, a social verification is in progress, and profiles came back without the current
	/// user among them. For example, bMatched false with 2 profiles shows the alert, and 0 profiles
	/// shows nothing.
	/// </summary>
	private void CheckSocialCondition(bool bMatched,int profilesFound)
	{
		Debug.Log("CheckSocialCondition bMatched " + bMatched + " profilesFound " + profilesFound);
		if(RG_AsyncMultiplayer.IsLoginCreated && verifyLoginType != RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None)
		{
			if(!bMatched && profilesFound > 0)
			{
				RG_AsyncMenu.Instance.ConfigurePopup((verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook) ? "Facebook Account Already Linked With Some Other Proflie!\nUse a different Facebook Account." : "Google+ Account Already Linked With Other Proflie!\nUse a different Google+ Account.","Alert");
			}
		}
	}

	/// <summary>
	/// Used when linking Facebook or Google. If the current user's name is among the returned
	/// profiles, the account is already on this user. Otherwise it belongs to another profile.
	/// Either way an alert is shown, and other link types do nothing.
	/// </summary>
	private void VerifyAccountLinked(List<RG_Login> loginDetails)
	{
		if(loginDetails != null && loginDetails.Count > 0 && verifyLinkType != RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None)
		{
			if(verifyLinkType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook || verifyLinkType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Google)
			{
				bool bMatched = false;
				foreach(RG_Login item in loginDetails)
				{
					if(!string.IsNullOrEmpty(item.userName) && RG_AsyncMultiplayer.UserName == item.userName) 
					{
						bMatched = true;
						UpdatePlayerSocialData(verifyLinkType);
						break;
					}
				}
				if(bMatched)
				{
					RG_AsyncMenu.Instance.ConfigurePopup((verifyLinkType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook) ? "Facebook Account Already Linked!" : "Google+ Account Already Linked!","Alert");
				}
				else
				{
					RG_AsyncMenu.Instance.ConfigurePopup((verifyLinkType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook) ? "Facebook Account Already Linked With Some Proflie!\nUse a different Facebook Account." : "Google+ Account Already Linked With Other Proflie!\nUse a different Google+ Account.","Alert");
				}
			}
		}
	}

	public void StartPollingNotification()
	{
		// Starts polling with an interval argument of 120. It is called after each successful
		// login.
		RG_AsyncMultiplayer.Instance.StartPollingNotifications(120);
	}

	public void SetAccessToken(RG_AsyncMultiplayer.RG_Login_Type lType = RG_AsyncMultiplayer.RG_Login_Type.None)
	{
		if(lType == RG_AsyncMultiplayer.RG_Login_Type.None)
			return;
	}

	/// <summary>
	/// Logs out of the service if it exists, then returns the controller's login and profile fields
	/// to their defaults. This keeps the next login or search from reading state left over from the
	/// last user.
	/// </summary>
	public void LogOut()
	{
		if(RG_AsyncMultiplayer.Instance != null)
		{
			RG_AsyncMultiplayer.Instance.Logout();
		}
		verifyLoginType = RG_AsyncMultiplayer.RG_Login_Type.None;
		verifyLinkType = RG_AsyncMultiplayer.RG_Login_Type.None;
		socialLoginType = RG_AsyncMultiplayer.RG_Login_Type.None;
		username = string.Empty;
		loginType = RG_AsyncMultiplayer.RG_Login_Type.UserName;
		loginDetail = null;
		Email = string.Empty;
		firstName = string.Empty;
		lastName = string.Empty;
		sex = string.Empty;
		country = string.Empty;
		city = string.Empty;
		state = string.Empty;
		latitude = 0f;
		longitude = 0f;
		if(ValidLoginDetails != null)
		{
			ValidLoginDetails.Clear();
			// Set to null rather than left empty. OnSearchProfilesSuccessEvent recreates the list,
			// and OnLoginSuccessEvent skips it while it is null.
			ValidLoginDetails = null;
		}
	}
	#endregion

	#region AsyncController EventListners
	private void OnCurrentTimeSuccessEvent(System.DateTime time, string tag)
	{
		RG_ExternDeclarations.NativeLog("Current Time := " + time,RG_ExternDeclarations.LogType.Normal);
		RG_AsyncMenu.Instance.ShowScreen(RG_AsyncMenu.eMenuScreens.LoginScreen);
	}

	private void OnCurrentTimeFailureEvent(int errorCode, string errorMsg, string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg, "Alert");
	}

	private void OnGeoLocationSuccess(LocationInfo locationData, string tag)
	{
		latitude = locationData.latitude;
		longitude = locationData.longitude;
		RG_ExternDeclarations.NativeLog("latitude := " + latitude,RG_ExternDeclarations.LogType.Normal);
		RG_ExternDeclarations.NativeLog("longitude := " + longitude, RG_ExternDeclarations.LogType.Normal);
	}

	private void OnGeoLocationFailure(string errorMsg, string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg, "Alert");
	}

	/// <summary>
	/// Always shows the error. It returns to the profile screen only if a logged-in player exists
	/// and the menu is not on the main menu or in game.
	/// </summary>
	private void OnNetworkFailureEvent(int errorCode,string errorMsg,string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg,"Alert");
		if(RG_AsyncMultiplayer.IsLoginCreated && RG_AsyncMultiplayer.Instance.CurrentPlayer != null && 
			RG_AsyncMenu.Instance.currentScreen != RG_AsyncMenu.eMenuScreens.MainMenuScreen &&
			RG_AsyncMenu.Instance.currentScreen != RG_AsyncMenu.eMenuScreens.IngameScreen)
		{
			RG_AsyncMenu.Instance.ShowScreen(RG_AsyncMenu.eMenuScreens.ProfileScreen);
		}
	}

	private void OnNetworkSuccessEvent(string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup("Network Available!", "Alert");
	}

	private void OnServerErrorEvent(int errorCode,string errorMsg,string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg,"Alert");
	}

	private void OnUserLockedEvent(string errorMsg,string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg,"Alert");
	}

	private void OnStartIndicatorEvent()
	{
		RG_AsyncMenu.Instance.bShowIndicator = true;
	}

	private void OnStopIndicatorEvent()
	{
		RG_AsyncMenu.Instance.bShowIndicator = false;
	}

	/// <summary>
	/// Runs when the async service reports success. If a login exists and the user is logged in, it
	/// only shows the profile screen. Otherwise a non-zero time starts one of two things: a
	/// re-login with the stored name and type, or the first device-ID search. A zero time starts
	/// neither. Every path except the early return then starts the auto network check with 10.
	/// </summary>
	private void OnAsyncSuccessEvent(double timeInsec,string tag)
	{
		RG_ExternDeclarations.NativeLog("OnAsyncSuccessEvent " + timeInsec,RG_ExternDeclarations.LogType.Normal);
		
		if(RG_AsyncMultiplayer.IsLoginCreated && RG_AsyncMultiplayer.Instance.IsUserLoggedIn)
		{
			RG_AsyncMenu.Instance.ShowScreen(RG_AsyncMenu.eMenuScreens.ProfileScreen);
			return;
		}

		if(timeInsec != 0)
		{
			if(RG_AsyncMultiplayer.IsLoginCreated)
			{
				RG_ExternDeclarations.NativeLog("IsLoginCreated",RG_ExternDeclarations.LogType.Normal);
				// Copies the stored name and type back into the controller. Later handlers such as
				// VerifyUser then see the same values that were used to log in.
				username = RG_AsyncMultiplayer.UserName;
				loginType = RG_AsyncMultiplayer.LoginType;
				RG_AsyncMultiplayer.Instance.Login(username,loginType,"LOGIN");
			}
			else
			{
				// Must be set before the search starts, because the search result handler reads
				// it.
				bInitialLoginCheck = true;
				SearchProfiles_DeviceID();
			}
		}
		RG_AsyncMultiplayer.Instance.StartAutoNetworkCheck(10);
	}

	private void OnAsyncFailedEvent(int errorCode, string errorMsg,string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg,"Alert");
	}

	private void OnCreateLoginSuccessEvent(RG_Player player,string tag)
	{
		RG_AsyncMenu.Instance.bShowWelcomeMessage = false;
		RG_ExternDeclarations.NativeLog("OnCreateLoginSuccessEvent", RG_ExternDeclarations.LogType.Error);
	}

	private void OnCreateLoginFailureEvent(int errorCode, string errorMsg, string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg,"Alert");
	}

	/// <summary>
	/// After login, registers the push token if one exists, then asks for sessions, leagues and
	/// pending friend requests, and starts notification polling.
	/// </summary>
	private void OnLoginSuccessEvent(RG_Player player,string tag)
	{
		RG_ExternDeclarations.NativeLog("OnLoginSuccessEvent", RG_ExternDeclarations.LogType.Error);
		string pnToken = Globals.PNAccessToken;
		if(player != null && !string.IsNullOrEmpty(pnToken))
		{
			RG_AsyncMultiplayer.Instance.RegisterDeviceToken(pnToken);
		}
		SetAccessToken(RG_AsyncMultiplayer.RG_Login_Type.None);

		if(socialLoginType != RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None)
		{
			UpdatePlayerSocialData(socialLoginType);
		}

		RG_AsyncMenu.Instance.ShowScreen(RG_AsyncMenu.eMenuScreens.ProfileScreen);
		RG_AsyncMultiplayer.Instance.GetSessions(10,"GET_SESSIONS");
		RG_AsyncMultiplayer.Instance.GetRunningLeagues_RG("GET_LEAGUES");
		RG_AsyncMultiplayer.Instance.GetPendingFriendRequests(null);
		StartPollingNotification();

		// For every other profile the last device search matched, calls UpdateDeviceID with an
		// empty device ID and that profile's user name. The profile that is now logged in is
		// skipped.
		if(ValidLoginDetails != null && ValidLoginDetails.Count > 0)
		{
			foreach (var item in ValidLoginDetails)
			{
				if(RG_AsyncMultiplayer.UserName != item.userName)
					RG_AsyncMultiplayer.Instance.UpdateDeviceID(string.Empty,item.userName,RG_AsyncMultiplayer.RG_Login_Type.UserName);
			}
		}

	}

	private void OnLoginFailureEvent(int errorCode, string errorMsg, string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg,"Alert");
	}

	/// <summary>
	/// Reads a profile-search result according to the state set before the search: whether a login
	/// exists, verifyLinkType, verifyLoginType and bInitialLoginCheck. It ends by clearing all
	/// three flags, so each result is read only once.
	/// </summary>
	private void OnSearchProfilesSuccessEvent(List<RG_Login> loginDetails,string tag)
	{
		if(loginDetails != null && loginDetails.Count > 0)
		{
			Debug.Log("OnSearchProfilesSuccessEvent " + loginDetails.Count);
			// No login yet, so the result is read as a choice of which profile to log in as.
			if(!RG_AsyncMultiplayer.IsLoginCreated)
			{
				// Rebuilt for every search, so the list holds only this result's matches.
				if(ValidLoginDetails == null)
					ValidLoginDetails = new List<RG_Login>();
				else
					ValidLoginDetails.Clear();

				bool isMatched = false;
				// isMatched is true when any profile in the list matches, while ValidLoginDetails
				// and loginDetail hold every match and the last match.
				foreach(RG_Login logDetail in loginDetails)
				{
					if(VerifyUser(logDetail,verifyLoginType))
					{
						isMatched = true;
						ValidLoginDetails.Add(logDetail);
						loginDetail = logDetail;
					}
				}
				// A pending link check takes priority over the matching done above.
				if(verifyLinkType != RG_AsyncMultiplayer.RG_Login_Type.None)
					VerifyAccountLinked(loginDetails);
				else if(isMatched)
				{
					RG_AsyncMenu.Instance.bShowWelcomeMessage = true;
					RG_ExternDeclarations.NativeLog("OnSearchProfilesSuccessEvent " + ValidLoginDetails.Count, RG_ExternDeclarations.LogType.Error);
					
					// For Facebook or Google, a single match logs in with that profile at once,
					// and more than one match goes to the profile picker. For example, 1 match
					// logs in with loginDetail.userName.
					if (verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook || verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Google)
					{
						if(ValidLoginDetails.Count > 1)
						{
							RG_AsyncMenu.Instance.ShowScreen(RG_AsyncMenu.eMenuScreens.SelectProfileScreen);
						}
						else
						{
							loginType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.UserName;
							username = string.Empty + loginDetail.userName;
							UpdatePlayerSocialData(verifyLoginType);
							RG_AsyncMultiplayer.Instance.Login(username,loginType);
						}
					}
					else
					{
						// For other verification types, any match goes to the profile picker.
						if(ValidLoginDetails.Count > 0)
						{
							RG_AsyncMenu.Instance.ShowScreen(RG_AsyncMenu.eMenuScreens.SelectProfileScreen);
						}
						else if(bInitialLoginCheck)
						{
							RG_AsyncMenu.Instance.ShowScreen(RG_AsyncMenu.eMenuScreens.LoginScreen);
						}
					}
				}
				else if(bInitialLoginCheck)
				{
					RG_AsyncMenu.Instance.ShowScreen(RG_AsyncMenu.eMenuScreens.LoginScreen);
				}
				else
				{
					RG_AsyncMenu.Instance.ConfigurePopup("Profile Not Matched!","Alert");
				}
			}
			else
			{
				// A login already exists, so the result is only used to check whether a social
				// account is linked.
				bool bMatched = false;
				if(verifyLinkType != RG_AsyncMultiplayer.RG_Login_Type.None)
					VerifyAccountLinked(loginDetails);
				else if(verifyLoginType != RG_AsyncMultiplayer.RG_Login_Type.None)
				{
					if(verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook || verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Google)
					{
						foreach(RG_Login item in loginDetails)
						{
							if(!string.IsNullOrEmpty(item.userName) && RG_AsyncMultiplayer.UserName == item.userName) 
							{
								bMatched = true;
								UpdatePlayerSocialData(verifyLoginType);
								break;
							}
						}
						CheckSocialCondition(bMatched,loginDetails.Count);
					}
				}
			}
		}
		else
		{
			// No profiles came back. A pending link applies the social data because no other
			// profile holds the account, and then clears the link state.
			if(verifyLinkType != RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None)
			{
				UpdatePlayerSocialData(verifyLinkType);
				verifyLinkType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None;
			}
			else if(bInitialLoginCheck)
			{
				RG_AsyncMenu.Instance.ShowScreen(RG_AsyncMenu.eMenuScreens.LoginScreen);
			}
			else if(verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook || verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Google)
			{
				// A Facebook or Google user with no login and no matching profile is sent to pick
				// a new user name.
				if(!RG_AsyncMultiplayer.IsLoginCreated)
				{
					RG_AsyncMenu.Instance.ConfigurePopup("New User!\nNeed to create a Unique User Name.","Alert");
					RG_AsyncMenu.Instance.ShowScreen(RG_AsyncMenu.eMenuScreens.CreateUserNameScreen);
				}
				else
				{
					// Passing 0 profiles means CheckSocialCondition shows no alert.
					CheckSocialCondition(false,0);
				}
			}
			else
			{
				RG_AsyncMenu.Instance.ConfigurePopup("Profile Not Matched!","Alert");
			}
		}
		// Clearing these flags here keeps the next search from being read against this request's
		// flags.
		bInitialLoginCheck = false;
		verifyLoginType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None;
		verifyLinkType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None;
	}

	/// <summary>
	/// A failed search clears the same flags as a successful one, so a later search starts clean.
	/// </summary>
	private void OnSearchProfilesFailureEvent(int errorCode, string errorMsg, string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg,"Alert");
		bInitialLoginCheck = false;
		verifyLoginType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None;
		verifyLinkType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None;
	}

	private void OnUpdateWalletSuccessEvent(RG_Wallet wallet, string tag)
	{
		if(wallet != null)
		{
			RG_ExternDeclarations.NativeLog(wallet.ToJson(), RG_ExternDeclarations.LogType.Normal);
		}
	}

	private void OnUpdateWalletFailureEvent(int errorCode,string errorMsg, string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg,"Alert");
	}

	private void OnGetGameScoresSuccessEvent(RG_GameScores gameScores, string tag)
	{
	}

	private void OnGetGameScoresFailureEvent(int errorCode, string errorMsg, string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg,"Alert");
	}

	/// <summary>
	/// Shows the success popup, naming the linked type, only while a current player exists.
	/// </summary>
	private void OnLinkAccountSuccessEvent(RG_Async.RG_AsyncMultiplayer.RG_Login_Type linkType, string tag)
	{
		RG_Player player = RG_AsyncMultiplayer.Instance.CurrentPlayer;
		if(player != null)
		{
			SetAccessToken(linkType);
			RG_AsyncMenu.Instance.ConfigurePopup(string.Format("{0} linked successfully!", linkType.ToString()),"Account Linked");
		}
	}

	private void OnLinkAccountFailureEvent(int errorCode, string errorMsg, string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg,"Alert");
	}

	private void OnGetUsersSuccessEvent(List<RG_User> users, string tag)
	{
	}

	private void OnGetUsersFailureEvent(int errorCode, string errorMsg, string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg,"Alert");
		RG_AsyncMenu.Instance.ShowScreen(RG_AsyncMenu.eMenuScreens.MatchMakingScreen);
	}

	/// <summary>
	/// Clears the recent-session list on the received sessions object, and does nothing when it is
	/// null.
	/// </summary>
	private void OnGetSessionsSuccessEvent(RG_Sessions sessions, List<RG_Session> recentSessions, string tag)
	{
		if(sessions != null)
		{
			sessions.ClearRecentSessionList();
		}
	}

	private void OnGetSessionsFailureEvent(int errorCode, string errorMsg, string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg, "Alert");
	}

	private void OnSendSessionSuccessEvent(RG_Session session, int index, string tag)
	{
		RG_AsyncMenu.Instance.ShowScreen(RG_AsyncMenu.eMenuScreens.ProfileScreen);
	}

	/// <summary>
	/// Switches to the profile screen first, so the error popup is shown over that screen.
	/// </summary>
	private void OnSendSessionFailureEvent(int errorCode, string errorMsg, string tag)
	{
		RG_AsyncMenu.Instance.ShowScreen(RG_AsyncMenu.eMenuScreens.ProfileScreen);
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg,"Alert");
	}

	private void OnOpponentSelectedSuccessEvent(RG_Session session, RG_User opponent, string tag)
	{
		RG_ExternDeclarations.NativeLog("OnOpponentSelectedSuccessEvent", RG_ExternDeclarations.LogType.Normal);
		RG_AsyncMenu.Instance.ShowScreen(RG_AsyncMenu.eMenuScreens.VsScreen);
	}

	private void OnOpponentSelectedFailureEvent(int errorCode, string errorMsg, string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg,"Alert");
	}

	private void OnSetFacebookTokenSuccessEvent(string tag)
	{
		Debug.LogError("OnSetFacebookTokenSuccessEvent");
		UpdatePlayerSocialData(socialLoginType);
	}

	private void OnSetFacebookTokenFailureEvent(int errorCode, string errorMsg, string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg,"Alert");
	}

	private void OnSetGooglePlusTokenSuccessEvent(string tag)
	{
		UpdatePlayerSocialData(socialLoginType);
	}

	private void OnSetGooglePlusTokenFailureEvent(int errorCode, string errorMsg, string tag)
	{
		RG_AsyncMenu.Instance.ConfigurePopup(errorMsg,"Alert");
	}

	#endregion
}
