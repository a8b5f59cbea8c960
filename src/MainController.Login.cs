/*
 * Logs a player into the RG_AsyncMultiplayer service and brings in their Facebook profile.
 * OnFBLogin and OnFBLink first record why Facebook is being used, in verifyLoginType or
 * verifyLinkType. They then either run FBLogin, which clears the cached profile, logs in and calls
 * FBDetails, or, with a live session, go straight to SearchProfiles_FB. FBDetails copies the Graph
 * "me" profile into the static fields, then searches profiles by fbid. CreateLogin later reads
 * those same static fields, so Facebook data reaches the account only after FBDetails has filled
 * them.
 */
using RG_Async;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using ZalreLia;

using Facebook.Unity;

using RG_Login_Type = RG_Async.RG_AsyncMultiplayer.RG_Login_Type;
using RG_Role_Type = RG_Async.RG_AsyncMultiplayer.RG_Role_Type;

public sealed partial class MainController : MonoBehaviour
{
	/// <summary>
	/// Tutorial steps in order. NONE is -1, so CREATE_ROBOT is 0 and each later entry is one
	/// higher, making END_OF_THE_FTUE 15.
	/// </summary>
	public enum BYOR_TUORIAL_STATES
	{
		NONE = -1,
		CREATE_ROBOT,
		SELECT_TIER,
		WELCOME_TO_PARTS_ASSEMBLY,
		DISPLAY_HPS_INFORMATION,
		SELECT_PART,
		BUY_FIRST_PART,
		PART_PURCHASE_SUCCESS,
		GO_TO_OWNED_PARTS_SECTION,
		OWNED_SECTION_DETAILS,
		ASSEMBLE_REST_OF_THE_ROBOT,
		ASSEMBLE_COMPLETE,
		WELCOME_TO_FIGHT_MOVES_ASSEMBLY,
		SELECT_MOVE,
		SAVE_ANIMATIONS,
		SAVE_ROBOT,
		END_OF_THE_FTUE
	}

	/// <summary>
	/// Facebook profile values, filled by FBDetails, emptied by FBLogout and read by CreateLogin.
	/// Being static, they are shared across instances and outlive scene loads.
	/// </summary>
	public static string FB_ID = string.Empty;

	public static string FB_Email = string.Empty;

	public static string FB_PicUrl = string.Empty;

	public static string firstName = string.Empty;

	public static string lastName = string.Empty;

	public static eTier m_eSelectedTier = eTier.UW1;

	public static CustomRobotHPS m_objTempRobotHPS = new CustomRobotHPS();

	public static bool bIsFromSceneSwitch = false;

	public static int m_SelectedSlot = 0;

	public static bool bIsEditRobot = false;

	public static bool bHidePersonalizeSection = false;

	public static bool bIsStartPackEnabled;

    /// <summary>
    /// Each optional profile value is added to the account details only when it is non-empty, so
    /// the server never receives blank keys.
    /// </summary>
    public void CreateLogin()
    {
        // A name such as "ab" (length 2) fails here: the wait popup is hidden and the fail popup
        // shows an empty message, and no request is sent.
        if(IsUserNameInValid(PvPData.Instance.UserName))
        {
            if (Debug.isDebugBuild)
                Debug.LogError(">>>>>>>>>>>>>>>> Invalid Username");
			HideCustomPopUp(ePopupType.PLEASE_WAIT_POPUP);
            obj_PVPLoginScreen.LoginFailPopup(string.Empty);
            return;
        }

        RG_GameData rg_GameData = new RG_GameData();
        Hashtable rg_AccountDetails = new Hashtable();

		// The username is kept both in the controller field and in the game data sent with the
		// login.
		userName = rg_GameData.userName = PvPData.Instance.UserName;


        if (!string.IsNullOrEmpty(PvPData.Instance.UserName))
        {
            rg_AccountDetails.Add("userName", PvPData.Instance.UserName);
        }

        if (!string.IsNullOrEmpty(firstName))
        {
            rg_AccountDetails.Add("firstName", firstName);
        }

        if (!string.IsNullOrEmpty(lastName))
        {
            rg_AccountDetails.Add("lastName", lastName);
        }

        if (!string.IsNullOrEmpty(FB_ID))
        {
            rg_AccountDetails.Add("FB_ID", FB_ID);

        }

        if (!string.IsNullOrEmpty(FB_Email))
        {
            rg_AccountDetails.Add("FB_Email", FB_Email);
            // Hashtable.Add throws on a duplicate key, so "email" is added only if absent; it
            // copies the Facebook email.
            if (!rg_AccountDetails.ContainsKey("email"))
            {
                rg_AccountDetails.Add("email", FB_Email);
            }
        }

        if (!string.IsNullOrEmpty(FB_PicUrl))
        {
            rg_AccountDetails.Add("FB_PicUrl", FB_PicUrl);
        }

        // The language is always sent as English.
        rg_AccountDetails.Add("language", "English");

        string iosDeviceId = string.Empty;
        string androidDeviceId = string.Empty;
        List<string> lstroleType = new List<string>();
        // Debug builds register the account with the Test role and other builds with Normal.
        if (Debug.isDebugBuild)
        {
            lstroleType.Add(RG_Role_Type.Test.ToString());
        }
        else
        {
            lstroleType.Add(RG_Role_Type.Normal.ToString());
        }

        if (Debug.isDebugBuild)
            Debug.Log("---------------> RG_ASYNC : LOGIN - USERNAME :" + PvPData.Instance.UserName);
		
        // The device ids are passed as the empty strings set above. The "CREATE_LOGIN" tag
        // identifies this request when its response comes back.
        RG_AsyncMultiplayer.Instance.CreateLogin(
            PvPData.Instance.UserName,
            loginType,
            rg_AccountDetails,
            rg_GameData,
            iosDeviceId,
            androidDeviceId,
            lstroleType, "CREATE_LOGIN");

    }

    /// <summary>
    /// Requests the saved currency, level, elemental, shards and last-saved-time values for a user.
    /// Numeric values use int-type sync keys and the timestamp uses a string-type key. The caller's
    /// tag is passed through so the response can be matched.
    /// </summary>
    void RequestReturningUserGameData(string strUserId, string tag)
    {
        List<string> keysToFetch = new List<string>();
        keysToFetch.Add(CustomPlayerPref.GetPrefKeyForGameSync_IntKey("USER_CASH"));
        keysToFetch.Add(CustomPlayerPref.GetPrefKeyForGameSync_IntKey("USER_COIN"));
        keysToFetch.Add(CustomPlayerPref.GetPrefKeyForGameSync_IntKey("USER_LEVEL"));
        keysToFetch.Add(CustomPlayerPref.GetPrefKeyForGameSync_IntKey("USER_ELEMENTAL_FIRE"));
        keysToFetch.Add(CustomPlayerPref.GetPrefKeyForGameSync_IntKey("USER_ELEMENTAL_DARKMATTER"));
        keysToFetch.Add(CustomPlayerPref.GetPrefKeyForGameSync_IntKey("USER_ELEMENTAL_ELECTRIC"));
        keysToFetch.Add(CustomPlayerPref.GetPrefKeyForGameSync_IntKey("USER_ELEMENTAL_ICE"));
        keysToFetch.Add(CustomPlayerPref.GetPrefKeyForGameSync_IntKey("Shards_shards"));

        keysToFetch.Add(CustomPlayerPref.GetPrefKeyForGameSync_StringKey("Key_LAST_SAVED_TIME"));

        RG_AsyncMultiplayer.Instance.GetUserSavedData(strUserId, keysToFetch, tag);
    }


	#region FACEBOOK

	/// <summary>
	/// Logging out first empties the static profile fields, so a new login never reuses an earlier
	/// account's details. With no connection it shows the Facebook error popup and stops.
	/// </summary>
	void FBLogin()
	{
		FBLogout();

		if (Utility.CheckInternetConnection())
		{

			if (MyFaceBook.Instance.IsSessionValid)
            {
                Debug.Log(" >>>>> Facebook Login successful.......! FBDetails 1");
				FBDetails();
			}
			else
			{
				MyFaceBook.Instance.Login((bool status) =>
				{
					Debug.Log(" >>>>> Facebook Login status : " + status);
					if (status)
					{
                        Debug.Log(" >>>>> Facebook Login successful.......! FBDetails 2");

						// This flag is set only on the fresh-login path, not when an existing
						// session goes straight to FBDetails.
						bIsLogingToFB = true;

						FBDetails();

						if (obj_OptionsScreen != null)
						{
							obj_OptionsScreen.UpdatefacebookScreen();
						}

					}
					else
					{
						Debug.Log(" >>>>> Facebook Login Fail.......! FBDetails 3");

						obj_PVPLoginScreen.LoginFailPopup(facebookErrorMsg);
					}
				});
			}

		}
		else
		{
			Debug.Log(" >>>>> Facebook Login Fail.......Error ==>  Facebook_Error");
			obj_PVPLoginScreen.LoginFailPopup(facebookErrorMsg);
		}
	}

	public void FBDetails()
	{
		// On an error it shows the fail popup and returns, so no profile search is made. Missing
		// top-level fields become empty strings.
		FB.API("me?fields=id,first_name,last_name,picture,email", Facebook.Unity.HttpMethod.GET, result =>
		{

            Debug.Log(" >>>> Facebook graphRequest me callback FBDetails");

            if (result.Error != null)
			{
				Debug.Log(" >>>> Error in getting fb profile");
				obj_PVPLoginScreen.LoginFailPopup(string.Empty);
				return;
			}

			socialLoginType = RG_Login_Type.Facebook;

            IDictionary<string, object> results = result.ResultDictionary;

			FB_ID = (results.ContainsKey("id")) ? results["id"].ToString() : string.Empty;
			firstName = (results.ContainsKey("first_name")) ? results["first_name"].ToString() : string.Empty;
			lastName = (results.ContainsKey("last_name")) ? results["last_name"].ToString() : string.Empty;
			// The picture URL is read from the nested picture, then data, then url dictionaries.
			FB_PicUrl = (results.ContainsKey("picture")) ? ((results["picture"] as Dictionary<string, object>)["data"] as Dictionary<string, object>)["url"].ToString() : string.Empty;
            FB_Email = (results.ContainsKey("email")) ? results["email"].ToString() : string.Empty;

			MyFaceBook.facebookId = FB_ID;

			MyFaceBook.facebookPicURL = FB_PicUrl;


			Debug.Log(" >>>> ################################################## MyFaceBook.facebookPicURL" + MyFaceBook.facebookPicURL);

			// Both branches run the same search. The else branch first records Facebook as
			// verifyLinkType.
			if (verifyLoginType == RG_Login_Type.Facebook)
			{
				Debug.Log(" >>>> ################################################## SearchProfiles_FB");

				SearchProfiles_FB();

			}
			else
			{
				verifyLinkType = RG_Login_Type.Facebook;

				SearchProfiles_FB();
			}

		});
	}

	public void FBLogout()
	{
		Debug.Log(" >>>> FB Logout ");

		MyFaceBook.Instance.Logout();

		// Only a Facebook login type is reset to None; other login types are left as they are.
		if (socialLoginType == RG_Login_Type.Facebook)
        {
			socialLoginType = RG_Login_Type.None;
        }

		FB_ID = string.Empty;
		FB_Email = string.Empty;
		FB_PicUrl = string.Empty;
		firstName = string.Empty;
		lastName = string.Empty;

	}

	/// <summary>
	/// Searches by fbid only, using whatever FB_ID holds at the time, including an empty string.
	/// </summary>
	void SearchProfiles_FB()
	{
		Debug.Log(" >>>> SearchProfiles_FB_FB_ID " + FB_ID.ToString());
		Debug.Log(" >>>> SearchProfiles_FB" + verifyLoginType);

		Dictionary<string, string> facebookDetails = new Dictionary<string, string>();

		facebookDetails.Add("fbid", FB_ID);

        RG_AsyncMultiplayer.Instance.SeachProfiles(facebookDetails, "SEARCH_FB_PROFILE");
	}

	/// <summary>
	/// Three cases: with no session, it runs a full login. With a session and a cached
	/// MyFaceBook.facebookId, it copies that id into FB_ID and searches. With a session but no id,
	/// it shows the fail popup.
	/// </summary>
	public void OnFBLogin()
	{
		Debug.Log(" >>>> OnFBLogin");

		if (!MyFaceBook.Instance.IsSessionValid)
		{
            Debug.Log(" >>>> OnFBLogin 1 ");
			verifyLoginType = RG_Login_Type.Facebook;
			FBLogin();
		}
		else
		{
			if (!string.IsNullOrEmpty(MyFaceBook.facebookId))
			{
                Debug.Log(" >>>> OnFBLogin 2 ");
				FB_ID = string.Empty + MyFaceBook.facebookId;

				verifyLoginType = RG_Login_Type.Facebook;
                SearchProfiles_FB();
			}
			else
			{
                Debug.Log(" >>>> OnFBLogin 3 ");
				obj_PVPLoginScreen.LoginFailPopup(string.Empty);
				return;
			}
		}
	}

	public void OnFBLink()
	{
		// Login is skipped only when a session exists and FB_ID is already filled. Both branches
		// mark the link type.
		if (MyFaceBook.Instance.IsSessionValid && !string.IsNullOrEmpty(FB_ID))
		{
			verifyLinkType = RG_Login_Type.Facebook;

			SearchProfiles_FB();
		}
		else
		{
			verifyLinkType = RG_Login_Type.Facebook;

			FBLogin();
		}
	}

	#endregion

	/// <summary>
	/// Returns true when the name is invalid: null, empty, or outside 3 to 20 characters. "abc" and
	/// a 20-character name both pass.
	/// </summary>
	public bool IsUserNameInValid(string uName)
	{
		if (string.IsNullOrEmpty(uName) || uName.Length < 3 || uName.Length > 20)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// The Facebook token is handed over only when the session is valid, an id is known and the
	/// current player is linked to that id. The expiry is passed as DateTime.MinValue.
	/// </summary>
	void SetAccessToken(RG_Login_Type lType = RG_Login_Type.None)
	{
		if (lType == RG_Login_Type.None)
		{
			if (MyFaceBook.Instance.IsSessionValid && !string.IsNullOrEmpty(MyFaceBook.facebookId) && RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinkedWith(MyFaceBook.facebookId))
			{
				RG_AsyncMultiplayer.Instance.SetAccessToken(RG_Login_Type.Facebook, MyFaceBook.facebookId, MyFaceBook.Instance.accessToken, System.DateTime.MinValue, null);
			}
		}
        else if (lType == RG_Login_Type.Facebook)
        {
            if (MyFaceBook.Instance.IsSessionValid && !string.IsNullOrEmpty(MyFaceBook.facebookId) && RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinkedWith(MyFaceBook.facebookId))
            {
                RG_AsyncMultiplayer.Instance.SetAccessToken(RG_Login_Type.Facebook, MyFaceBook.facebookId, MyFaceBook.Instance.accessToken, System.DateTime.MinValue, null);
            }
		}
	}

	public void GetAddTimeInterval()
	{
		// The remote string variable is converted with Globals.ConvertToInt and stored globally.
		string ADD_INTERVAL = PluginsManager.GetVariableValue("ADD_TIME_INTERVAL_FOR_INTERSTETIAL_AD");
		Globals.m_iAddTimeInterval = Globals.ConvertToInt(ADD_INTERVAL);
		Debug.Log("############################################### Globals.m_iAddTimeInterval : " + Globals.m_iAddTimeInterval);
	}


}
