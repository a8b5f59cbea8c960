/*
 * Handles the results of the RG_Async multiplayer service for login, profile search, saved-game
 * fetch and update, and account linking, and turns each result into the next step: a popup, a
 * login or login creation, a Facebook link or a Facebook logout. Before a search, the caller sets
 * verifyLoginType, verifyLinkType and bInitialLoginCheck. OnSearchProfilesSuccessEvent reads them,
 * matches profiles through VerifyUser, VerifyAccountLinked and CheckSocialCondition, and then
 * resets them. Saved-data results are dispatched by their string tag. Failures are routed by tag
 * through HandleServerError or HandleConnectionLoss, either to handlers on the login screen or to
 * a generic retry popup that restarts through InitScreen.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using RG_Async;

//////////////Ad and IAP/////////////////
public sealed partial class MainController : MonoBehaviour
{
	#region PVP - LOGIN EVENT HANDLERS

	/// <summary>
	/// Clears the in-progress flag and the wait popup first, so every failure leaves the title
	/// screen usable. It then either reopens the login popup or hands the "LOGIN" tag to
	/// HandleServerError.
	/// </summary>
	private void OnLoginFailureEvent(int errorCode, string errorMsg, string tag)
	{
		TitleScreen.bLoginInprocess = false;
		Debug.Log(" >>>> OnLoginFailureEvent");
		HideCustomPopUp(ePopupType.PLEASE_WAIT_POPUP);

		#region THIRD PARTY ANALYTICS INTEGRATION
		// Builds a semicolon-separated analytics payload. For example, a UserName login by "abc"
		// sends "Login_Screen;Custom;abc;Fail;;;;;;;;". Every other login type reports "Facebook",
		// except None, which the second check blanks out.
		if(Globals.gRGAEnable)
		{
			string strLT = string.Empty;
			string strUN = string.Empty;
			string strPC = string.Empty;
			if (loginType == RG_AsyncMultiplayer.RG_Login_Type.UserName)
				strLT = "Custom";
			else
				strLT = "Facebook";

			if (loginType == RG_AsyncMultiplayer.RG_Login_Type.None)
				strLT = string.Empty;

			if (string.IsNullOrEmpty(PvPData.Instance.UserName))
				strUN = string.Empty;
			else
				strUN = PvPData.Instance.UserName;

			strPC = "Fail";
			
			RalletecMobileAnalyticsManager.getInstance().SendEvent("PVP_Login",
			    "Login_Screen;" 
			    + strLT + ";" + strUN + ";" + strPC + ";;;;;;;;",
			    string.Empty,
			    string.Empty,
			    string.Empty);
		}
		#endregion

		// The match is a substring test on the message text. A missing profile sends the user back
		// to login, to POSTFBLOGIN when a Facebook session is still valid and otherwise to
		// LOGINHOME.
		if (errorMsg.Contains("E_NO_PROFILE"))
		{
			obj_PVPLoginScreen.currentScreen = MyFaceBook.Instance.IsSessionValid ? PVPLoginScreens.POSTFBLOGIN : PVPLoginScreens.LOGINHOME;
			Debug.Log(" >>>> FB issue 1 :  " + obj_PVPLoginScreen.currentScreen + " : " +  MyFaceBook.Instance.IsSessionValid);
			ShowCustomPopUp(ePopupType.PVP_LOGIN_POPUP);
		}
		else
		{
			HandleServerError("LOGIN");
		}
	}

	/// <summary>
	/// The branch depends on whether any profiles came back and whether a login already exists, and
	/// it reads the verify types set before the search. No path returns early, so the resets at the
	/// end always run.
	/// </summary>
	private void OnSearchProfilesSuccessEvent(List<RG_Async.RG_Login> loginDetails, string tag)
	{
		Debug.Log(" >>>> OnSearchProfilesSuccessEvent");
		
		if (loginDetails != null && loginDetails.Count > 0)
		{	
			//Login Not Created Scenario
			if (RG_Async.RG_AsyncMultiplayer.IsLoginCreated == false)
			{
				// The list is reused across searches and cleared, so matches from an earlier
				// search cannot leak into this one.
				if (ValidLoginDetails == null)
				{
					ValidLoginDetails = new List<RG_Async.RG_Login>();
				}
				else
				{
					ValidLoginDetails.Clear();
				}
				bool bProfileMatched = false;
				foreach (RG_Async.RG_Login login in loginDetails)
				{
					// bProfileMatched is set once any entry in loginDetails matches. ValidLoginDetails and
					// loginDetail keep every match, with loginDetail set to the last one.
					if (VerifyUser(login, verifyLoginType))
					{
						bProfileMatched = true;
						ValidLoginDetails.Add(login);
						loginDetail = login;
					}
				}

				//Current profile is either Guest/FB/Username. Checking for Duplicates
				if (verifyLinkType != RG_AsyncMultiplayer.RG_Login_Type.None)
				{
					// A pending link request takes precedence over the match result. The profiles
					// are checked against the current user name instead of being logged into.
					Debug.Log(" >>>> OnSearchProfilesSuccessEvent + VerifyAccountLinked " + loginDetails.Count);
					VerifyAccountLinked(loginDetails);
				}
				else if (bProfileMatched == true)
				{
					RG_ExternDeclarations.NativeLog(
						"OnSearchProfilesSuccessEvent " + ValidLoginDetails.Count, RG_ExternDeclarations.LogType.Error);
					// For Facebook or Google with several matches, the last match is treated as
					// the most recent. Its saved data is requested with the
					// "GameSync_ReturningUserProgress" tag, which OnGetUserSavedDataSuccessEvent
					// turns into the returning-user popup. With exactly one match, the code logs
					// in directly.
					if (verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook ||
						verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Google)
					{
						if (ValidLoginDetails.Count > 1)
						{
							PvPData.Instance.UserName = userName = ValidLoginDetails[(ValidLoginDetails.Count - 1)].userName;
							DisplayName =
								PvPData.Instance.GetDisplayName(ValidLoginDetails[ValidLoginDetails.Count - 1].userName,
									ValidLoginDetails[ValidLoginDetails.Count - 1].name,
									ValidLoginDetails[ValidLoginDetails.Count - 1].Email);

							/* Retrieve data of the most recent matching profile */
							RequestReturningUserGameData(PvPData.Instance.UserName, "GameSync_ReturningUserProgress");
						}
						else
						{
							// Exactly one profile matched, so loginDetail holds it. The user is
							// marked as a returning user, the login starts, and the wait popup
							// stays up; OnLoginFailureEvent hides it on failure.
							isNewUser = false;
							bDelinkDeviceID = isReturningUser = true;
							loginType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook;
							PvPData.Instance.UserName = string.Empty +  loginDetail.userName;
							DisplayName = PvPData.Instance.GetDisplayName(loginDetail.userName, loginDetail.name, loginDetail.Email);
							UpdatePlayerSocialData(verifyLoginType);
							RG_Async.RG_AsyncMultiplayer.Instance.Login(PvPData.Instance.UserName,
								loginType, null);
							ShowCustomPopUp(ePopupType.PLEASE_WAIT_POPUP);
						}
					}
					else if(ValidLoginDetails.Count > 0) //Guest/FB/Username
					{
						// bProfileMatched being true guarantees at least one entry, so the last
						// match supplies the user name and display name.
						PvPData.Instance.UserName = userName = ValidLoginDetails[(ValidLoginDetails.Count - 1)].userName;
						DisplayName = PvPData.Instance.GetDisplayName(ValidLoginDetails[ValidLoginDetails.Count - 1].userName, 
																		ValidLoginDetails[ValidLoginDetails.Count - 1].name, 
																		ValidLoginDetails[ValidLoginDetails.Count - 1].Email);

						// Without a Facebook session, the saved progress is fetched first so the
						// user can confirm it. With a session, the code logs straight in with the
						// UserName login type.
						if(!MyFaceBook.Instance.IsSessionValid)
						{
							/* When User selects Guest option from menu/Or has manually registered with some username */
							RequestReturningUserGameData(PvPData.Instance.UserName, "GameSync_ReturningUserProgress");
						}
						else
						{
							bDelinkDeviceID = isReturningUser = true;
							loginType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.UserName;
							RG_Async.RG_AsyncMultiplayer.Instance.Login(userName,
								loginType, null);
							ShowCustomPopUp(ePopupType.PLEASE_WAIT_POPUP);
						}
					}
					else if (bInitialLoginCheck == true)
					{
						obj_PVPLoginScreen.currentScreen = MyFaceBook.Instance.IsSessionValid && !string.IsNullOrEmpty(FB_ID) ? PVPLoginScreens.POSTFBLOGIN : PVPLoginScreens.LOGINHOME;
						Debug.Log(" >>>> FB issue 2 :  " + obj_PVPLoginScreen.currentScreen + " : " +  MyFaceBook.Instance.IsSessionValid);
						ShowCustomPopUp(ePopupType.PVP_LOGIN_POPUP);
					}
				}
				else if (bInitialLoginCheck == true)
				{
					// Nothing matched and no link is pending. On the initial check the login popup
					// opens, on POSTFBLOGIN only when the session is valid and FB_ID is non-empty.
					// Any later check shows the profile-mismatch message instead.
					obj_PVPLoginScreen.currentScreen = MyFaceBook.Instance.IsSessionValid && !string.IsNullOrEmpty(FB_ID) ? PVPLoginScreens.POSTFBLOGIN : PVPLoginScreens.LOGINHOME;
					Debug.Log(" >>>> FB issue 3 :  " + obj_PVPLoginScreen.currentScreen + " : " +  MyFaceBook.Instance.IsSessionValid);
					ShowCustomPopUp(ePopupType.PVP_LOGIN_POPUP);
				}
				else
				{
					obj_PVPLoginScreen.LoginFailPopup(profileNotMatchedErrorMsg);
				}
			}
			else //Login created scenarios (Try to Link Accounts)
			{
				// With a login already in place, a Facebook or Google result counts as a match
				// only if some profile carries the current multiplayer user name. For example, 3
				// profiles with no match give CheckSocialCondition(false, 3), which takes the
				// duplicate path and logs out of Facebook.
				bool bProfileMatched = false;
				Debug.Log(" >>>> ------!!!------verifyLinkType: " + verifyLinkType + "verifyLoginType: " + verifyLoginType);
				//IF the account to link is not null, OTHERWISE SHOULD CREATE NEW LOGIN
				if (verifyLinkType != RG_AsyncMultiplayer.RG_Login_Type.None)
				{
					VerifyAccountLinked(loginDetails);
				}
				else if (verifyLoginType != RG_AsyncMultiplayer.RG_Login_Type.None)
				{
					if (verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook ||
						verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Google)
					{
						foreach (RG_Async.RG_Login login in loginDetails)
						{
							if (!string.IsNullOrEmpty(login.userName) && RG_Async.RG_AsyncMultiplayer.UserName == login.userName)
							{
								bProfileMatched = true;
								break;
							}
						}
						CheckSocialCondition(bProfileMatched, loginDetails.Count);
					}
				}
			}
		}
		else
		{
			Debug.Log(" >>>> No Matches Found: " + verifyLinkType);
			if (verifyLinkType != RG_AsyncMultiplayer.RG_Login_Type.None)
			{
				// No profile uses this Facebook ID yet, so it is linked to the current account and
				// the player's social fields are pushed. The Google branch does nothing.
				if (verifyLinkType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook)
				{
					Debug.Log(" >>>> RG_AsyncMultiplayer.Instance.LinkFBAccount: " + FB_ID);
					RG_Async.RG_AsyncMultiplayer.Instance.LinkFBAccount(FB_ID, FB_Email, FB_PicUrl, null);
				}
				else if (verifyLinkType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Google)
				{
				}
				UpdatePlayerSocialData(verifyLinkType);
				verifyLinkType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None;
			}
			else
			{
				Debug.Log(" >>>> bInitialLoginCheck :" + bInitialLoginCheck);
				// With no results and no pending link: an initial check shows the login popup; a
				// Facebook or Google verify either creates a new login named after FB_ID or, if a
				// login exists, links through CheckSocialCondition(false, 0). Any other type shows
				// the mismatch message.
				if (bInitialLoginCheck == true)
				{
					obj_PVPLoginScreen.currentScreen = MyFaceBook.Instance.IsSessionValid && !string.IsNullOrEmpty(FB_ID) ? PVPLoginScreens.POSTFBLOGIN : PVPLoginScreens.LOGINHOME;
					Debug.Log(" >>>> FB issue 4 :  " + obj_PVPLoginScreen.currentScreen + " : " +  MyFaceBook.Instance.IsSessionValid);
					ShowCustomPopUp(ePopupType.PVP_LOGIN_POPUP);
				}
				else
				{
					Debug.Log(" >>>> verifyLoginType :" + verifyLoginType);
					if (verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook ||
					    verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Google)
					{
						Debug.Log(" >>>> RG_AsyncMultiplayer.IsLoginCreated :" + RG_Async.RG_AsyncMultiplayer.IsLoginCreated);
						if (RG_Async.RG_AsyncMultiplayer.IsLoginCreated == false)
						{
							// Set following fields so that proper name
							// would be shown after FB Login
							PvPData.Instance.UserName = FB_ID;
							DisplayName = PvPData.Instance.GetDisplayName(FB_ID, MainController.firstName, MainController.FB_Email);
							obj_PVPLoginScreen.ShowFBLoginSuccess();
							CreateLogin();
						}
						else
						{
							CheckSocialCondition(false, 0);
						}
					}
					else
					{
						obj_PVPLoginScreen.LoginFailPopup(profileNotMatchedErrorMsg);
					}
				}
			}
		}
		// These resets run after CheckSocialCondition and VerifyAccountLinked have read the verify
		// types, so that order must be kept. Clearing them means a later search cannot act on a
		// stale request.
		bInitialLoginCheck = false;
		verifyLoginType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None;
		verifyLinkType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None;		
	}

	private void OnSearchProfilesFailureEvent(int errorCode, string errorMsg, string tag)
	{
		Debug.Log(" >>>> OnSearchProfilesFailureEvent");
		// A failed search only drops the pending verify state. It shows no popup, and the wait
		// popup is left as it is.
		bInitialLoginCheck = false;
		verifyLoginType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None;
		verifyLinkType = RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None;
	}

	#endregion

	#region PVP - PLAYER DATA EVENT HANDLERS
	#region SAVE
	/// <summary>
	/// Dispatches on the request tag. When data is null, nothing happens, including any popup
	/// update.
	/// </summary>
	private void OnGetUserSavedDataSuccessEvent(RG_Async.RG_User user, Dictionary<string, object> data, string tag)
	{
		Debug.Log(" >>>> OnGetUserSavedDataSuccessEvent");
		if (data != null)
		{
			// Restoring copies the server dictionary into local player prefs. Returning users then
			// see the welcome-back popup, but only if the login screen has not shown it already.
			if (tag == "GameSync_RestoreProgress")
			{
				HideCustomPopUp(currentPopUpType);
				CustomPlayerPref.LoadPlayerPrefFromDictList(data);

				if (isReturningUser)
				{
					if (!obj_PVPLoginScreen.welcomeScreenShown)
					{
						ShowCustomPopUp(ePopupType.PVP_WELCOMEBACK_POPUP);
					}
				}
			}
			else if (tag == "GameSync_ReturningUserProgress")
			{
				// Server values are copied into Globals as strings, and any empty elemental or
				// shard value becomes "0".
				Globals.CASH = (CustomPlayerPref.GetPrefKeyForGameSync_IntVal(data, "USER_CASH")).ToString();
				Globals.COINS = (CustomPlayerPref.GetPrefKeyForGameSync_IntVal(data, "USER_COIN")).ToString();
				Globals.LEVEL = (CustomPlayerPref.GetPrefKeyForGameSync_IntVal(data, "USER_LEVEL")).ToString();
				Globals.FIRE = (CustomPlayerPref.GetPrefKeyForGameSync_IntVal(data, "USER_ELEMENTAL_FIRE")).ToString();
				Globals.DARKMATTER = (CustomPlayerPref.GetPrefKeyForGameSync_IntVal(data, "USER_ELEMENTAL_DARKMATTER")).ToString();
				Globals.ELECTRIC = (CustomPlayerPref.GetPrefKeyForGameSync_IntVal(data, "USER_ELEMENTAL_ELECTRIC")).ToString();
				Globals.ICE = (CustomPlayerPref.GetPrefKeyForGameSync_IntVal(data, "USER_ELEMENTAL_ICE")).ToString();
				Globals.SHARDS = (CustomPlayerPref.GetPrefKeyForGameSync_IntVal(data, "Shards_shards")).ToString();

				Globals.FIRE = string.IsNullOrEmpty(Globals.FIRE) ? "0" : Globals.FIRE;
				Globals.DARKMATTER = string.IsNullOrEmpty(Globals.DARKMATTER) ? "0" : Globals.DARKMATTER;
				Globals.ELECTRIC = string.IsNullOrEmpty(Globals.ELECTRIC) ? "0" : Globals.ELECTRIC;
				Globals.ICE = string.IsNullOrEmpty(Globals.ICE) ? "0" : Globals.ICE;
				Globals.SHARDS = string.IsNullOrEmpty(Globals.SHARDS) ? "0" : Globals.SHARDS;

				object objLastSavedTime = CustomPlayerPref.GetPrefKeyForGameSync_StringVal(data, "Key_LAST_SAVED_TIME");
				long ltime = (Globals.ConvertToLong(objLastSavedTime.ToString()));

				// Turns Unix seconds into local time by adding the current offset between local
				// time and UTC. For example, ltime 3600 at UTC+2 (7200 s) gives 1970-01-01 03:00.
				// The offset used is today's, not the one in force when the data was saved.
				System.DateTime readableTime = new System.DateTime(1970, 1, 1);
				TimeSpan ts = System.DateTime.Now.Subtract(System.DateTime.UtcNow);
				readableTime = readableTime.AddSeconds(ltime + ts.TotalSeconds);

				string strCash = Globals.GOLD_SYMBOL + " : " + Globals.CASH;
				string strSilver = Globals.SILVER_SYMBOL + " : " + Globals.COINS;
				string strLoginTime = string.Format(BaseScreen.GetValueText("pb_sync_para_4_text"), readableTime);

				// This summary of cash, coins and last save time is built before the
				// returning-user popup is requested.
				Globals.PlayerServerGameDataString = "\n" + BaseScreen.GetValueText("pb_sync_text_1") + "\n" + BaseScreen.GetValueText("pb_sync_text_2") + "\n" + strCash + "\n" + strSilver + "\n" + strLoginTime;
				Debug.LogError (">>>>>  Globals.PlayerServerGameDataString : " + Globals.PlayerServerGameDataString);

				/* Returning user : Show welcome back popup */
				ShowCustomPopUp(ePopupType.PVP_RETURNINGUSER_POPUP);
			}
			else if (tag == "GameSync_TimeMismatch")
			{
				/*	TimeMissmatchLogic		   :
				 *	1. Server last <= local last   :	Upload local progression data
				 *	2. Local last  <  Server last  :	Show popup -> "Play from where you left off"
				 * */
				object objLastSavedTime = CustomPlayerPref.GetPrefKeyForGameSync_StringVal(data, "Key_LAST_SAVED_TIME");
				// The sync popup appears only when both timestamps are non-zero and the server's
				// is newer. For example, server 1000 and local 900 shows the popup. Server 1000
				// and local 1000, or a zero on either side, uploads the local data instead.
				long ltime = (Globals.ConvertToLong(objLastSavedTime.ToString()));
				if ((ltime != 0) && (Globals.LastTimeInSeconds != 0) && (Globals.LastTimeInSeconds < ltime))
				{
					//Time missmatch 
					Globals.bIsPBSyncPopupShown = true;
					ShowPBSyncPopup();
				}
				else
				{
					Globals.UploadProgressionData ();
				}
			}
		}
	}

	/// <summary>
	/// A failed restore still shows the welcome-back popup to returning users. A failed
	/// returning-user fetch builds a shorter summary from the local CASH and COINS, defaulting each
	/// to "0" and omitting the login time. A failed time-mismatch fetch does nothing.
	/// </summary>
	private void OnGetUserSavedDataFailureEvent(int error_code, string error_str, string tag)
	{
		Debug.Log(" >>>> OnGetUserSavedDataFailureEvent");
		if (tag == "GameSync_RestoreProgress")
		{
			if (isReturningUser)
			{
				if (!obj_PVPLoginScreen.welcomeScreenShown)
				{
					HideCustomPopUp(currentPopUpType);
					ShowCustomPopUp(ePopupType.PVP_WELCOMEBACK_POPUP);
				}
			}
		}
		else if (tag == "GameSync_ReturningUserProgress")
		{
			Globals.CASH = string.IsNullOrEmpty(Globals.CASH) ? "0" : Globals.CASH;
			Globals.COINS = string.IsNullOrEmpty(Globals.COINS) ? "0" : Globals.COINS;

			string strCash = Globals.GOLD_SYMBOL + " : " + Globals.CASH;
			string strSilver = Globals.SILVER_SYMBOL + " : " + Globals.COINS;
			Globals.PlayerServerGameDataString = "\n\n\n" + BaseScreen.GetValueText("pb_sync_text_2") + "\n" + strCash + "\n" + strSilver;

			/* Returning user : Show welcome back popup */
			ShowCustomPopUp(ePopupType.PVP_RETURNINGUSER_POPUP);
		}
	}
	#endregion

	#region UPDATE
	private void OnUpdatePlayerSavedDataSuccessEvent(RG_Async.RG_User user, Dictionary<string, object> data, string tag)
	{
		Debug.Log(" >>>> OnUpdatePlayerSavedDataSuccessEvent");
	}

	/// <summary>
	/// The update's tag selects the error path. A GameSync tag or any unknown tag ends in the retry
	/// popup.
	/// </summary>
	private void OnUpdatePlayerSavedDataFailureEvent(int error_code, string error_str, string tag)
	{
		Debug.Log(" >>>> OnUpdatePlayerSavedDataFailureEvent");
		HandleServerError(tag);
	}
	#endregion

	#region LINK FB ACCOUNT
	/// <summary>
	/// A successful link only clears the flag that marks a Facebook login in progress.
	/// </summary>
	private void OnLinkAccountSuccessEvent(RG_Async.RG_AsyncMultiplayer.RG_Login_Type type, string tag)
	{
		Debug.Log(" >>>> OnLinkAccountSuccessEvent().........!");
		if (bIsLogingToFB == true)
		{
			bIsLogingToFB = false;
		}
	}

	private void OnLinkAccountFailureEvent(int error_code, string error, string tag)
	{
		Debug.Log(" >>>> OnLinkAccountFailureEvent().........!error :" + error);
	}
	#endregion
	#endregion
	/**	UPDATE PLAYER SOCIAL DATA	**/
	private void UpdatePlayerSocialData(RG_Async.RG_AsyncMultiplayer.RG_Login_Type lType)
	{
		// Only Facebook is acted on, and only when the current player is linked to FB_ID. Each
		// non-empty local field is copied onto the player, and bUpdateRequired latches true at the
		// first difference. Any other type leaves bUpdateRequired false, so no update is sent.
		Debug.Log(" >>>> UpdatePlayerSocialData: " + lType);
		if (RG_Async.RG_AsyncMultiplayer.Instance != null && RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer != null)
		{
			bool bUpdateRequired = false;

			RG_Async.RG_Player player = RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer;

			switch (lType)
			{
				case RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook:
					if (player.IsFBLinkedWith(FB_ID))
					{
						if (!string.IsNullOrEmpty(firstName))
						{
							if (!bUpdateRequired)
								bUpdateRequired = (player.firstName != firstName);
							player.firstName = string.Empty + firstName;
						}
						if (!string.IsNullOrEmpty(lastName))
						{
							if (!bUpdateRequired)
								bUpdateRequired = (player.lastName != lastName);
							player.lastName = string.Empty + lastName;
						}

						if (!string.IsNullOrEmpty(FB_PicUrl))
						{
							if (!bUpdateRequired)
								bUpdateRequired = (player.login.FB_PicUrl != FB_PicUrl);
							player.picUrl = string.Empty + FB_PicUrl;
						}

						if (!string.IsNullOrEmpty(FB_Email))
						{
							if (!bUpdateRequired)
								bUpdateRequired = (player.login.FB_Email != FB_Email);
							player.login.FB_Email = string.Empty + FB_Email;
							player.email = string.Empty + FB_Email;
						}
						if (obj_OptionsScreen != null)
						{
							obj_OptionsScreen.UpdatefacebookScreen();
						}
					}
					break;
				default:
					break;
			}
		
			if (bUpdateRequired)
			{
				// The payload carries every non-empty field, not just the changed ones. For
				// example, a change to lastName alone still sends firstName as well.
				Dictionary<string, string> data = new Dictionary<string, string>();
				if (!string.IsNullOrEmpty(firstName))
				{
					data.Add("firstName", firstName);
				}
				if (!string.IsNullOrEmpty(lastName))
				{
					data.Add("lastName", lastName);
				}

				if (lType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook)
				{
					if (!string.IsNullOrEmpty(FB_PicUrl))
					{
						data.Add("FB_PicUrl", FB_PicUrl);
					}
					if (!string.IsNullOrEmpty(FB_Email))
					{
						data.Add("FB_Email", FB_Email);
					}
				}

				RG_Async.RG_AsyncMultiplayer.Instance.UpdateProfile(data, null);
			}
		}
	}

	/// <summary>
	/// Does nothing unless there are profiles and a Facebook or Google link is pending. A profile
	/// matching PvPData's user name refreshes the social data and ends the Facebook login. With no
	/// match, a Facebook link logs out of Facebook and bIsLogingToFB stays set.
	/// </summary>
	private void VerifyAccountLinked(List<RG_Async.RG_Login> loginDetails)
	{
		Debug.Log(" >>>> VerifyAccountLinked: ");
		if (loginDetails != null && loginDetails.Count > 0 && verifyLinkType != RG_AsyncMultiplayer.RG_Login_Type.None)
		{
			if (verifyLinkType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook ||
				verifyLinkType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Google)
			{
				Debug.Log(" >>>> verifyLinkType: ");
				bool bProfileMatched = false;
				foreach (RG_Async.RG_Login login in loginDetails)
				{
					Debug.Log(" >>>> PvpFightData.Instance userName : " + PvPData.Instance.UserName + 
						" userName : " + login.userName);
					if (!string.IsNullOrEmpty(login.userName) && PvPData.Instance.UserName == login.userName)
					{
						bProfileMatched = true;
						UpdatePlayerSocialData(verifyLinkType);
						break;
					}
				}

				if (bProfileMatched == true)
				{
					if (bIsLogingToFB == true)
					{
						Debug.Log(" >>>> ----> Profile Matched : Syncronizing data.............!");
						bIsLogingToFB = false;
					}
				}
				else
				{
					//Unlink & relogin user
					if (verifyLinkType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook)
					{
						FBLogout();
					}
					else if (verifyLinkType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Google)
					{
					}
				}
			}
		}
	}

	/** v4.4 :: Setting Verification **/
	private void CheckSocialCondition(bool bMatched, int profilesFound)
	{
		// Acts only once a login exists and a verify type is set. Matched with profiles found
		// refreshes the social data if FB_ID is linked. Nothing found links Facebook whether or
		// not the player is already linked. Profiles found with none matching reports a duplicate
		// and logs out of Facebook. A match with zero profiles hits none of these cases.
		Debug.Log(" >>>> CheckSocialCondition bMatched " + bMatched.ToString() + " profilesFound " + profilesFound);
		if (RG_Async.RG_AsyncMultiplayer.IsLoginCreated == true && verifyLoginType != RG_Async.RG_AsyncMultiplayer.RG_Login_Type.None)
		{
			if (bMatched == true && profilesFound > 0)
			{
				Debug.Log(" >>>> bMatched && profilesFound ");
				if (verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook)
				{
					if (RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinkedWith(FB_ID))
					{
						UpdatePlayerSocialData(verifyLoginType);
						Debug.Log(" >>>> --------------UpdatePlayerSocialData");
					}
				}
				else if (verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Google)
				{
				}
			}
			else if (bMatched == false && profilesFound == 0)
			{
				Debug.Log(" >>>> !--bMatched && profilesFound == 0 ");
				if (verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook)
				{
					if (RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinked)
					{
						Debug.Log(" >>>> !--bMatched &&  Auto Linking Logic  TRUE");
						RG_Async.RG_AsyncMultiplayer.Instance.LinkFBAccount(FB_ID, FB_Email, FB_PicUrl, null);
					}
					else
					{
						Debug.Log(" >>>> !--bMatched &&  Auto Linking Logic  FALSE");
						RG_Async.RG_AsyncMultiplayer.Instance.LinkFBAccount(FB_ID, FB_Email, FB_PicUrl, null);
					}
				}
				else if (verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Google)
				{
				}
			}
			else if (bMatched == false && profilesFound > 0)
			{
				Debug.Log(" >>>> !-!bMatched && profilesFound > 0 ");

				obj_PVPLoginScreen.OnFBLoginDuplicate();
				/*
				 *  v4.7 : No profile matched the current user, but some profiles
				 *  were found with the key value
				 */
				if (verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Facebook)
				{
					FBLogout();//Clear old data and Relogin
				}
				else if (verifyLoginType == RG_Async.RG_AsyncMultiplayer.RG_Login_Type.Google)
				{
				}
			}
		}
	}

	#region TITLE SCREEN EVENT HANDLERS
	/** v4.4 :: Setting Verification **/
	private void HandleConnectionLoss(string screenTag)
	{
		// Login-screen tags call that screen's offline handlers and do nothing if the screen is
		// null. GameSync tags and unknown tags fall back to the retry popup. This differs from
		// HandleServerError only in which screen handlers run and in the false flag passed to the
		// link and search error handlers.
		Debug.Log(" >>>> Handle ConnectionLoss Tag:" + screenTag);
		switch (screenTag)
		{
			case "CREATE_LOGIN":
				if (obj_PVPLoginScreen != null)
				{
					obj_PVPLoginScreen.OnCreateLoginOffline();
				}
				break;
			case "LOGIN":
				if (obj_PVPLoginScreen != null)
				{
					obj_PVPLoginScreen.OnLoginOffline();
				}
				break;
			case "LINK_FB_ACCOUNT":
				if (obj_PVPLoginScreen != null)
				{
					obj_PVPLoginScreen.OnLinkFBAccountError(false);
				}
				break;
			case "SEARCH_FB_PROFILE":
				if (obj_PVPLoginScreen != null)
				{
					obj_PVPLoginScreen.OnSearchFBProfileError(false);
				}
				break;
			case "GameSync_RestoreProgress":
			case "GameSync_ReturningUserProgress":
			case "GameSync_TimeMismatch":
				OnInternetConnectivityLoss();
				break;
			default:
				/* In sync case, if no tags match 
				 * Ex:: Returning user login popup show call 
				 * With this error mesage, we enable options screen */
				OnInternetConnectivityLoss();
				break;
		}
	}

	/** v4.4 :: Setting Verification **/
	private void HandleServerError(string screenTag)
	{
		Debug.Log(" >>>> Handle ServerError Tag:" + screenTag);
		switch (screenTag)
		{
			case "CREATE_LOGIN":
				if (obj_PVPLoginScreen != null)
				{
					obj_PVPLoginScreen.OnCreateLoginServerError();
				}
				break;
			case "LOGIN":
				if (obj_PVPLoginScreen != null)
				{
					obj_PVPLoginScreen.OnLoginServerError();
				}
				break;
			case "LINK_FB_ACCOUNT":
				if (obj_PVPLoginScreen != null)
				{
					obj_PVPLoginScreen.OnLinkFBAccountError(true);
				}
				break;
			case "SEARCH_FB_PROFILE":
				if (obj_PVPLoginScreen != null)
				{
					obj_PVPLoginScreen.OnSearchFBProfileError(true);
				}
				break;
			case "GameSync_RestoreProgress":
			case "GameSync_ReturningUserProgress":
			case "GameSync_TimeMismatch":
				OnInternetConnectivityLoss();
				break;
			default:
				/* In sync case, if no tags match 
				 * Ex:: Returning user login popup show call 
				 * With this error mesage, we enable options screen */
				OnInternetConnectivityLoss();
				break;
		}
	}
	#endregion

	#region PVP ERROR HANDLERS
	public void OnInternetConnectivityLoss()
	{
		// Hides the wait popup so the retry dialog is not covered. Both buttons close the dialog
		// and re-run InitScreen.
		Debug.LogError("OnInternetConnectivityStatusChange...");

		HideCustomPopUp(ePopupType.PLEASE_WAIT_POPUP);

		if (obj_PopupMessageScreen != null)
		{
			obj_PopupMessageScreen.ShowRetryPopUpMessage(NotifyPopUp.NOTIFY_RETRY_CANCEL,
				BaseScreen.GetValueText("pvp_no_internet_common_header"),
				BaseScreen.GetValueText("no_internet_msg"), BaseScreen.GetValueText("retry_btn_text"),
				BaseScreen.GetValueText("ok_text"),
				OnServerErrorRetry, OnServerErrorOkButton);
		}
	}

	public void OnServerErrorRetry(IUIObject obj)
	{
		Debug.Log("InternetCheker.bInternetAvailable..." +  InternetCheker.bInternetAvailable);
		// While no connection is reported, Retry is ignored and the dialog stays open. OK always
		// proceeds.
		if(InternetCheker.bInternetAvailable == false)
		{
			return;
		}
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		obj_PopupMessageScreen.ClosePopUpMessage();
		InitScreen();
	}

	public void OnServerErrorOkButton(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		obj_PopupMessageScreen.ClosePopUpMessage();
		InitScreen();
	}

	public void OnServerUnderMaintainenceGeneric()
	{
		Debug.Log("OnServerErrorGeneric");
		// The maintenance notice shares the OK handler, so dismissing it also re-runs InitScreen.
		obj_PopupMessageScreen.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"),
		BaseScreen.GetValueText("server_under_maintenece_text"), OnServerErrorOkButton);
	}
	#endregion

	private void ShowPleaseWait()
	{
		ShowCustomPopUp(ePopupType.PLEASE_WAIT_POPUP);
	}

	private void HidePleaseWait()
	{
		// The wait popup is kept while bStartIndicator is set, so this call cannot hide a start-up
		// indicator.
		if (bStartIndicator == false)
		{
			HideCustomPopUp(ePopupType.PLEASE_WAIT_POPUP);
		}
	}

	#region FINDING PLAYER OPERATIONS
	//1.USERNAME
	private bool VerifyUser(RG_Async.RG_Login login, RG_AsyncMultiplayer.RG_Login_Type loginType = RG_AsyncMultiplayer.RG_Login_Type.None)
	{
		// None and any unlisted type, such as Google, try FB_ID, then user name, then device ID,
		// and the first hit wins. Each typed case checks one key only. The local key must be
		// non-empty, so two empty values never match, and a null login returns false.
		if (login != null)
		{
			switch (loginType)
			{
				case RG_AsyncMultiplayer.RG_Login_Type.None:
				default:
					if (!string.IsNullOrEmpty(FB_ID) && login.FB_ID == FB_ID)
					{
						return true;
					}
					else if (!string.IsNullOrEmpty(userName) && login.userName == userName)
					{
						return true;
					}
					else if (!string.IsNullOrEmpty(login.deviceID) && login.deviceID == RG_Async.RG_AsyncMultiplayer.DeviceID)
					{
						return true;
					}
					break;

				case RG_AsyncMultiplayer.RG_Login_Type.Facebook:
					return ((!string.IsNullOrEmpty(FB_ID) && login.FB_ID == FB_ID));

				case RG_AsyncMultiplayer.RG_Login_Type.UserName:
					return ((!string.IsNullOrEmpty(userName) && login.userName == userName));

				case RG_AsyncMultiplayer.RG_Login_Type.Guest:
					return ((!string.IsNullOrEmpty(login.deviceID) && login.deviceID == RG_Async.RG_AsyncMultiplayer.DeviceID));
			}
		}
		return false;
	}

	//2.DEVICEID
	private void SearchProfiles_DeviceID()
	{
		// The search runs only when a device ID exists. Its results are requested under the
		// "device_id" tag.
		if (!string.IsNullOrEmpty(RG_Async.RG_AsyncMultiplayer.DeviceID))
		{
			Dictionary<string, string> search = new Dictionary<string, string>();
			search.Add("device_id", RG_Async.RG_AsyncMultiplayer.DeviceID);
			RG_AsyncMultiplayer.Instance.SeachProfiles(search, "device_id");
		}
	}
	#endregion
}
