using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Playblazer;
using Playblazer.Events;
using UnityEngine;




namespace RG_Async
{
    /// <summary>
    /// The main class for the Async multiplayer plugin.
    /// </summary>
    public partial class RG_AsyncMultiplayer : MonoBehaviour
    {
        #region RG_AM_EventRegister
        private void UnRegisterEventHandlers()
        {
            // Unregister event handlers for Network Realted Requests
            PBManager.OnNetworkError -= OnNetworkError;
            PBManager.OnServerError -= OnServerError;

            // Unregister event handlers for PB Request failures
            PBManager.OnProfileLockedError -= OnProfileLockedError;
            PBManager.OnServerMaintenanceError -= OnServerMaintenanceError;

            // Unregister event handlers for Timer Related Requests
            Playblazer.Events.Timer.OnCurrentTimeRequestSuccess -= OnCurrentTimeRequestSuccessEvent;
            Playblazer.Events.Timer.OnCurrentTimeRequestFailed -= OnCurrentTimeRequestFailedEvent;

            // Unregister event handlers for User Profile Related Requests
            UserProfile.OnProfileCreated -= OnProfileCreatedEvent;
            UserProfile.OnProfileCreationFailed -= OnProfileCreationFailedEvent;
            UserProfile.OnLoginSucceeded -= OnLoginSucceededEvent;
            UserProfile.OnLoginFailed -= OnLoginFailedEvent;
            UserProfile.OnProfileRetrieved -= OnProfileRetrievedEvent;
            UserProfile.OnProfileRetrievalFailed -= OnProfileRetrievalFailedEvent;
            UserProfile.OnProfileUpdated -= OnProfileUpdatedEvent;

            UserProfile.OnProfileUpdateFailed -= OnProfileUpdateFailedEvent;
            UserProfile.OnProfileSearchCompleted -= OnProfileSearchCompletedEvent;
            UserProfile.OnProfileSearchFailed -= OnProfileSearchFailedEvent;

            UserProfile.OnHistoryRetrieved -= OnHistoryRetrievedEvent;
            UserProfile.OnHistoryRequestFailed -= OnHistoryRequestFailedEvent;

            // Unregister event handlers for Scores Related Requests
            Scores.OnProfileScoresUpdated -= OnProfileScoresUpdatedEvent;
            Scores.OnProfileScoreUpdateFailed -= OnProfileScoreUpdateFailedEvent;
            Scores.OnProfileScoresRetrieved -= OnProfileScoresRetrievedEvent;
            Scores.OnProfileScoresRetrievalFailed -= OnProfileScoresRetrievalFailedEvent;

            // Unregister event handlers for Wallet Related Requests
            Wallet.OnWalletUpdated -= OnWalletUpdatedEvent;
            Wallet.OnWalletUpdateFailed -= OnWalletUpdateFailedEvent;

            Wallet.OnWalletCreditSuccess -= OnWalletCreditSuccessEvent;
            Wallet.OnWalletCreditFailed -= OnWalletCreditFailedEvent;

            Wallet.OnWalletDebitSuccess -= OnWalletDebitSuccessEvent;
            Wallet.OnWalletDebitFailed -= OnWalletDebitFailedEvent;

            // Unregister event handlers for Notifications Related Requests
            Notifications.OnDeviceRegistrationSucceeded -= OnDeviceRegistrationSucceededEvent;
            Notifications.OnDeviceRegistrationFailed -= OnDeviceRegistrationFailedEvent;

            Notifications.OnDeviceUnregistrationSucceeded -= OnDeviceUnregistrationSucceededEvent;
            Notifications.OnDeviceUnregistrationFailed -= OnDeviceUnregistrationFailedEvent;

            Notifications.OnNotificationMsgsReceived -= OnNotificationMsgsReceivedEvent;
            Notifications.OnNotificationReqFailed -= OnNotificationReqFailedEvent;

            Notifications.OnPostNotificationSuccess -= OnPostNotificationSuccess;
            Notifications.OnPostNotificationFailed -= OnPostNotificationFailed;

            // Unregister event handlers for Leaderboards Related Requests
            Leaderboards.OnGlobalLBRetrieved -= OnGlobalLBRetrievedEvent;
            Leaderboards.OnGlobalLBFailed -= OnGlobalLBFailedEvent;

            Leaderboards.OnUserLBRetrieved -= OnUserLBRetrievedEvent;
            Leaderboards.OnUserLBFailed -= OnUserLBFailedEvent;

            Leaderboards.OnUserLBEntryRetrieved -= OnUserLBEntryRetrievedEvent;
            Leaderboards.OnUserLBEntryFailed -= OnUserLBEntryFailedEvent;

            Leaderboards.OnUserLBNearbyEntriesRetrieved -= OnUserLBNearbyEntriesRetrieved;
            Leaderboards.OnUserLBNearbyEntriesFailed -= OnUserLBNearbyEntriesFailed;

            // Unregister event handlers for Social Networking Related Requests
            Playblazer.Events.Social.OnTokenUpdateSuccess -= OnTokenUpdateSuccessEvent;
            Playblazer.Events.Social.OnTokenUpdateFailed -= OnTokenUpdateFailedEvent;

            Playblazer.Events.Social.OnFriendListRetrieved -= OnFriendListRetrievedEvent;
            Playblazer.Events.Social.OnFriendListRetrievalFailed -= OnFriendListRetrievalFailedEvent;

            Playblazer.Events.Social.OnFriendRequestsSent -= OnFriendRequestSentEvent;
            Playblazer.Events.Social.OnFriendRequestSendFailed -= OnFriendRequestSendFailedEvent;

            Playblazer.Events.Social.OnFriendRequestsRetrieved -= OnFriendRequestsRetrievedEvent;
            Playblazer.Events.Social.OnFriendRequestRetrievalFailed -= OnFriendRequestRetrievalFailedEvent;

            Playblazer.Events.Social.OnFriendRequestReplied -= OnFriendRequestRepliedEvent;
            Playblazer.Events.Social.OnFriendRequestReplyFailed -= OnFriendRequestReplyFailedEvent;

            // Unregister event handlers for Gift Related Requests
            Gifts.OnNewGiftRequestSuccess -= OnGiftRequestSentEvent;
            Gifts.OnNewGiftRequestFailed -= OnGiftRequestSendFailedEvent;

            Gifts.OnListGiftsSuccess -= OnGiftRequestsRetrievedEvent;
            Gifts.OnListGiftsFailed -= OnGiftRequestRetrievalFailedEvent;

            Gifts.OnGiftReplySuccess -= OnGiftRequestRepliedEvent;
            Gifts.OnGiftReplyFailed -= OnGiftRequestReplyFailedEvent;

            // Unregister event handlers for Session Related Requests
            Sessions.OnNewCompletedSessionSent -= OnNewCompletedSessionSentEvent;
            Sessions.OnNewCompletedSessionFailed -= OnNewCompletedSessionFailedEvent;

            // Unregister Event Handlers for PlayerLobby Related Requests
            Lobby.OnRandomOppnsFound -= OnRandomOppnsFoundEvent;
            Lobby.OnRandomOppnSearchFailed -= OnRandomOppnSearchFailedEvent;

            Leagues.OnRunningLeaguesRetrieved -= OnRunningLeaguesRetrievedEvent;
            Leagues.OnRunningLeaguesRequestFailed -= OnRunningLeaguesRequestFailedEvent;

            Leagues.OnFutureLeaguesRetrieved -= OnFutureLeaguesRetrievedEvent;
            Leagues.OnFutureLeaguesRequestFailed -= OnFutureLeaguesRequestFailed;

            Leagues.OnLeagueDetailsRetrieved -= OnLeagueInfoRetrievedEvent;
            Leagues.OnLeagueDetailsRetrievalFailed -= OnLeagueInfoRequestFailedEvent;

            // Unregister event handlers for App State Related Requests
            Storage.OnStateRetrieved -= OnStateRetrievedEvent;
            Storage.OnStateRetrievalFailed -= OnStateRetrievalFailedEvent;

            Storage.OnStateUpdated -= OnStateUpdatedEvent;
            Storage.OnStateUpdateFailed -= OnStateUpdateFailedEvent;
        }
        #endregion

        #region RG_AM_EventScriptingCallbacks
        /// The scripting callback will be fired for network errors.
        private void OnNetworkError(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnNetworkError " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);

            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);

            if (OnNetworkFailureEvent != null)
            {
                OnNetworkFailureEvent(exception.err_code, exception.err_str, tag);
            }
        } // End of OnNetworkError(PBException exception, string tag).

        /// The scripting callback will be fired for internal server errors.
        private void OnServerError(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnServerError " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);

            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);

            if (OnServerErrorEvent != null)
            {
                OnServerErrorEvent(exception.err_code, exception.err_str, tag);
            }
        } // End of OnServerError(PBException exception, string tag).

        /// The scripting callback will be fired for events on locked user profile.
        private void OnProfileLockedError(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnProfileLockedError " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);

            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);

            if (OnUserLockedEvent != null)
            {
                OnUserLockedEvent(exception.err_msg, tag);
            }
        } // End of OnProfileLockedError(PBException exception, string tag).

        /// The scripting callback will be fired for events when the server is under maintenance.
        private void OnServerMaintenanceError(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnServerMaintenanceError " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);

            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);

            if (OnServerUnderMaintenanceEvent != null)
            {
                OnServerUnderMaintenanceEvent(exception.err_msg, tag);
            }
        } // End of OnServerMaintenanceError(PBException exception, string tag).

        /// The scripting callback will be fired when current time request is successful.
        private void OnCurrentTimeRequestSuccessEvent(long timeStamp, DateTime dateTime, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnCurrentTimeRequestSuccessEvent " + timeStamp + " " +
                                            dateTime + " tag " + tag, RG_ExternDeclarations.LogType.Normal);

            bool bIsInitializing = (currentTimeInSeconds == 0) ? true : false;

            currentDateTime = dateTime;
            currentTimeInSeconds = timeStamp;
            prevDeltaTime = Time.unscaledTime;
            prevSyncTimeInSeconds = Time.unscaledTime;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

            if(currentTimeInSeconds == 0)
            {
                System.DateTime currTime = new System.DateTime (1970, 1, 1, 0, 0, 0, 0);
                currentTimeInSeconds = System.Math.Floor((currentDateTime - currTime).TotalSeconds);
            }

            RG_ExternDeclarations.NativeLog(log_prefix + "currentDateTime " + currentDateTime, RG_ExternDeclarations.LogType.Normal);
            RG_ExternDeclarations.NativeLog(log_prefix + "currentTimeInSeconds " + currentTimeInSeconds, RG_ExternDeclarations.LogType.Normal);

            OnSuccess(dateTime, tag, false);

            if (OnCurrentTimeSuccessEvent != null)
            {
                OnCurrentTimeSuccessEvent(currentDateTime, tag);
            }

            if(bIsInitializing)
            {
                if (OnAsyncSuccessEvent != null)
                {
                    OnAsyncSuccessEvent(currentTimeInSeconds, tag);
                }
            }
            else
            {
                if (isPlayerValid && player.leagues != null && player.leagues.count > 0)
                {
                    foreach(RG_League league in player.leagues.leagueList)
                    {
                        league.RefreshTimeRemaining();
                    }
                }
            }
        } // End of OnCurrentTimeRequestSuccessEvent(long timeStamp, DateTime dateTime, string tag).

        /// The scripting callback will be fired when current time request fails.
        private void OnCurrentTimeRequestFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnCurrentTimeRequestFailedEvent " + exception.Message +
                                           " tag " + tag, RG_ExternDeclarations.LogType.Normal);

            bool bIsInitializing = (currentTimeInSeconds == 0) ? true : false;

            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);

            if (OnCurrentTimeFailureEvent != null)
            {
                OnCurrentTimeFailureEvent(exception.err_code, exception.err_str, tag);
            }

            if (bIsInitializing)
            {
                if (OnAsyncFailedEvent != null)
                {
                    OnAsyncFailedEvent(exception.err_code, exception.err_str, tag);
                }
            }
        } // End of OnCurrentTimeRequestFailedEvent(PBException exception, string tag).

        /// The scripting callback will be fired when profile creation is successfully completed.
        private void OnProfileCreatedEvent(PBUser user, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnProfileCreatedEvent  tag " + tag, RG_ExternDeclarations.LogType.Normal);
            
            bNotificationPollCalledOnce = false;

            if (user != null)
            {
                bIsNewUser = true;
                InitializePlayer(user);
            }

            OnSuccess(user, tag, false);

            if (isPlayerValid)
            {
#if GOOGLE_ANALYTICS || FB_ANALYTICS || FLURRY_ANALYTICS
                if (Globals.gRGAEnable)
                {
                    ZalreLia.ZalreLiaManager.SendAnalyticsEvent("LOGIN_CREATED", CurrentPlayer.userName + ";" + CurrentPlayer.name + ";" + CurrentPlayer.login.FB_ID);
                }
#endif

                if (OnCreateLoginSuccessEvent != null)
                {
                    OnCreateLoginSuccessEvent(CurrentPlayer, tag);
                }

                if(player.wallet != null)
                {
                    // As the user sign up, it needs to added the coins as 0.0 by default after sign up.. this needs to updated to the server as well
                    player.wallet.AddNewCurrency("currency_1", 0f);
                    player.wallet.AddNewCurrency("currency_2", 0f);
                    player.wallet.AddNewCurrency("currency_3", 0f);
                    player.wallet.AddNewCurrency("currency_4", 0f);

                    Instance.CreditWallet(player.userName, player.wallet.currencies, null);
                }

                if(player.profileScores != null)
                {
                    Dictionary<string, string> scoresProfile = new Dictionary<string, string>();

                    scoresProfile.Add("rank", "0");
                    scoresProfile.Add("x1", "0.0");
                    scoresProfile.Add("x2", "0.0");
                    scoresProfile.Add("x3", "0.0");
                    scoresProfile.Add("x4", "0.0");
                    scoresProfile.Add("x5", "0.0");

                    Instance.UpdateProfileScores(UserName, scoresProfile, null);
                }

                // As the profile is created and reterived, it directly needs to login 
                Login(player.userName, RG_Login_Type.UserName, tag);
            }
        } // End of OnProfileCreatedEvent(PBUser user, string tag).

        /// The scripting callback will be fired when profile creation fails.
        private void OnProfileCreationFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnProfileCreationFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);

            bNotificationPollCalledOnce = false;

            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);

            if (OnCreateLoginFailureEvent != null)
            {
                OnCreateLoginFailureEvent(exception.err_code, exception.err_str, tag);
            }
        } // End of OnProfileCreationFailedEvent(PBException exception, string tag).

        /// The scripting callback will be fired when login is successfully completed.
        private void OnLoginSucceededEvent(PBUser user, string tag)
        {
            bNotificationPollCalledOnce = false;

            RG_ExternDeclarations.NativeLog(log_prefix + "OnLoginSucceededEvent  tag " + tag, RG_ExternDeclarations.LogType.Normal);

            if (user != null)
            {
                if (player == null || currentPlayerUser == null || bIsNewUser == true)
                {
                    InitializePlayer(user);

                    if (player.latitude != 0f && player.longitude != 0f)
                    {
                        latitude = player.latitude;
                        longitude = player.longitude;

                        if (player.profileScores != null)
                        {
                            player.profileScores.latitude = player.latitude;
                            player.profileScores.longitude = player.longitude;
                        }

                        PlayerPrefs.SetFloat("RG_AM_Latitude", latitude);
                        PlayerPrefs.SetFloat("RG_AM_Longitude", longitude);
                    }
                }

                bIsLoggedIn = true;
            }

            OnSuccess(user, tag, false);

            if(isPlayerValid)
            {
#if GOOGLE_ANALYTICS || FB_ANALYTICS || FLURRY_ANALYTICS
                if (Globals.gRGAEnable)
                {
                    ZalreLia.ZalreLiaManager.SendAnalyticsEvent("LOGIN_SUCCESSFULL", CurrentPlayer.userName + ";" + CurrentPlayer.name + ";" + CurrentPlayer.login.FB_ID);
                }
#endif

                if (OnLoginSuccessEvent != null)
                {
                    OnLoginSuccessEvent(player, tag);
                }

                if (player.login != null)
                {
                    Dictionary<string, string> loginProfile = new Dictionary<string, string>();

                    if (string.IsNullOrEmpty(player.login.deviceID) || player.login.deviceID != DeviceID)
                    {
                        loginProfile.Add("device_id", DeviceID);
                    }

                    if (string.IsNullOrEmpty(player.login.device) || player.login.device != Device)
                    {
                        loginProfile.Add("device", Device);
                    }

                    if (string.IsNullOrEmpty(player.login.rg_game_id) || player.login.rg_game_id != RG_ServerLayer.RG_GameID)
                    {
                        loginProfile.Add("rg_game_id", RG_ServerLayer.RG_GameID);
                    }

                    if (string.IsNullOrEmpty(player.login.rg_device_id) || player.login.rg_device_id != RG_ServerLayer.RG_DeviceID)
                    {
                        loginProfile.Add("rg_device_id", RG_ServerLayer.RG_DeviceID);
                    }

                    if (string.IsNullOrEmpty(player.login.rg_version) || player.login.rg_version != RG_ServerLayer.RG_Version)
                    {
                        loginProfile.Add("rg_version", RG_ServerLayer.RG_Version);
                    }

                    player.login.deviceID = "" + DeviceID;
                    player.login.device = "" + Device;
                    player.login.rg_game_id = "" + RG_ServerLayer.RG_GameID;
                    player.login.rg_device_id = "" + RG_ServerLayer.RG_DeviceID;
                    player.login.rg_version = "" + RG_ServerLayer.RG_Version;

                    if(loginProfile != null && loginProfile.Count > 0)
                    {
                        UpdateProfile(loginProfile, null);
                    }
                }
            }
        } // End of OnLoginSucceededEvent(PBUser user, string tag).

        /// The scripting callback will be fired when login fails.
        private void OnLoginFailedEvent(PBException exception, string tag)
        {
            bNotificationPollCalledOnce = false;

            RG_ExternDeclarations.NativeLog(log_prefix + "OnLoginFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);

            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);

            if (OnLoginFailureEvent != null)
            {
                OnLoginFailureEvent(exception.err_code, exception.err_str, tag);
            }
        } // End of OnLoginFailedEvent(PBException exception, string tag).

        /// The scripting callback will be fired when Async user profile is successfully retrieved.
        private void OnProfileRetrievedEvent(PBUser user, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnProfileRetrievedEvent tag " + tag, RG_ExternDeclarations.LogType.Normal);

            RG_User retrievedUser = null;

            if (user != null)
            {
                if (player == null || currentPlayerUser == null ||
                    bIsNewUser == true && (string.IsNullOrEmpty(userName) || userName == user.attribs["username"]))
                {
                    InitializePlayer(user);
                    retrievedUser = player.CreateUser();
                }
                else if (player != null && !string.IsNullOrEmpty(player.userName) && player.userName == user.attribs["username"])
                {
                    // For Logging in another user from the inbox.
                    InitializePlayer(user);
                    retrievedUser = player.CreateUser();
                }
                else
                {
                    retrievedUser = RG_User.Create(user);
                    currentOpponentUser = user;

                    if (bTakeRevenge && retrievedUser != null && !string.IsNullOrEmpty(retrievedUser.userName))
                    {
                        RG_League selectedLeague = null;

                        if(revengeSession != null && !string.IsNullOrEmpty(revengeSession.leagueId))
                        {
                            selectedLeague = Instance.CurrentPlayer.leagues.GetLeague(revengeSession.leagueId);
                        }
                        
                        SelectOpponent(retrievedUser, revengeSession, selectedLeague, tag);
                    }
                }
            }

            OnSuccess(user, tag, false);

            if(isPlayerValid && OnGetProfileSuccessEvent != null)
            {
                OnGetProfileSuccessEvent(retrievedUser, tag);
            }

            bTakeRevenge = false;
        } // End of OnProfileRetrievedEvent(PBUser user, string tag).

        /// The scripting callback will be fired when profile retrieval fails.
        private void OnProfileRetrievalFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnProfileRetrievalFailedEvent " + exception.Message +
                                           " tag " + tag, RG_ExternDeclarations.LogType.Normal);

            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);

            if (OnGetProfileFailureEvent != null)
            {
                OnGetProfileFailureEvent(exception.err_code, exception.err_str, tag);
            }

            if(bTakeRevenge && OnOpponentSelectedFailureEvent != null)
            {
                OnOpponentSelectedFailureEvent(exception.err_code, exception.err_str, tag);
            }

            bTakeRevenge = false;
        } // End of OnProfileRetrievalFailedEvent(PBException exception, string tag).

        /// The scripting callback will be fired when user profile is successfully updated.
        private void OnProfileUpdatedEvent(PBUser user, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnProfileUpdatedEvent tag " + tag, RG_ExternDeclarations.LogType.Normal);

            if (player != null && !string.IsNullOrEmpty(player.userName) && currentPlayerUser != null)
            {
                if (player.userName == user.attribs["username"] || bUpdateUserName == true)
                {
                    InitializePlayer(user);
                }
            }

            OnSuccess(user, tag, false);

            bool bPlayerValid = isPlayerValid;

            if (bPlayerValid && OnUpdateProfileSuccessEvent != null)
            {
                OnUpdateProfileSuccessEvent(player, tag);
            }

            if (bUpdateGameData)
            {
                if (bPlayerValid && OnUpdateGameDataSuccessEvent != null)
                {
                    OnUpdateGameDataSuccessEvent(player.gameData, tag);
                }

                bUpdateGameData = false;
            }

            if (bLinkFB || bLinkGP)
            {
#if UNITY_ANDROID
                if (bPlayerValid && OnLinkAccountSuccessEvent != null)
                {
                    OnLinkAccountSuccessEvent((bLinkFB == true) ? RG_Login_Type.Facebook : RG_Login_Type.Google, tag);
                }
#endif

#if UNITY_IOS || UNITY_TVOS
                if (bPlayerValid && OnLinkAccountSuccessEvent != null)
                {
                    OnLinkAccountSuccessEvent((bLinkFB == true) ? RG_Login_Type.FB : RG_Login_Type.GameCenter, tag);
                }
#endif

                bLinkFB = false;
                bLinkGP = false;
            }

            if (bDeLinkSocialAccount)
            {
                if (bPlayerValid && OnDeLinkSocialAccountSuccessEvent != null)
                {
                    OnDeLinkSocialAccountSuccessEvent(tag);
                }

                bDeLinkSocialAccount = false;
            }

            if (bUpdateDeviceID)
            {
                if (OnUpdateDeviceIDSuccessEvent != null)
                {
                    OnUpdateDeviceIDSuccessEvent(tag);
                }

                bUpdateDeviceID = false;
            }

            if(bUpdateExistingLeagues)
            {
                if(bPlayerValid)
                {
                    if(OnUpdateExistingLeaguesSuccessEvent != null)
                    {
                        OnUpdateExistingLeaguesSuccessEvent(player.existingLeagues, tag);
                    }

                    if(rewardedLeagues != null && rewardedLeagues.Count > 0)
                    {
                        for(int i = rewardedLeagues.Count -1; i >= 0; i--)
                        {
                            if(rewardedLeagues[i].bIsRewarded == true)
                            {
                                rewardedLeagues[i].Clear();
                                rewardedLeagues.Remove(rewardedLeagues[i]);
                            }
                        }
                    }

                    if (RG_ServerLayer.IsUsingRunningLeagues_RG && instance.isPlayerValid)
                    {
                        List<RG_League> leagues = instance.player.leagues.RunningLeagues;
                        if( leagues == null || leagues.Count == 0 || (player.existingLeagues == null || player.existingLeagues.Count == 0))
                        {
                            instance.GetRunningLeagues_RG(null);
                        }
                    }
                }

                bUpdateExistingLeagues = false;
            }

            if(bUpdateUserName && bPlayerValid)
            {
                string[] tagsList = new string[] { "|||" };
                string[] tags = tag.Split(tagsList, System.StringSplitOptions.None);

                if (OnUpdateUserNameSuccessEvent != null)
                {
                    OnUpdateUserNameSuccessEvent(player.userName, tags[0]);
                }

                bUpdateUserName = false;
            }
        } // End of OnProfileUpdatedEvent(PBUser user, string tag).

        /// The scripting callback will be fired when user profile update fails.
        private void OnProfileUpdateFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnProfileUpdateFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);

            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);

            if (OnUpdateProfileFailureEvent != null)
            {
                OnUpdateProfileFailureEvent(exception.err_code, exception.err_str, tag);
            }

            if (bUpdateGameData)
            {
                if (OnUpdateGameDataFailureEvent != null)
                {
                    OnUpdateGameDataFailureEvent(exception.err_code, exception.err_str, tag);
                }

                bUpdateGameData = false;
            }

            if (bLinkFB || bLinkGP)
            {
                if (OnLinkAccountFailureEvent != null)
                {
                    OnLinkAccountFailureEvent(exception.err_code, exception.err_str, tag);
                }

                bLinkFB = false;
                bLinkGP = false;
            }

            if (bDeLinkSocialAccount)
            {
                if (OnDeLinkSocialAccountFailureEvent != null)
                {
                    OnDeLinkSocialAccountFailureEvent(exception.err_code, exception.err_str, tag);
                }

                bDeLinkSocialAccount = false;
            }

            if (bUpdateDeviceID)
            {
                if (OnUpdateDeviceIDFailureEvent != null)
                {
                    OnUpdateDeviceIDFailureEvent(exception.err_code, exception.err_str, tag);
                }

                bUpdateDeviceID = false;
            }

            if(bUpdateExistingLeagues)
            {
                if(OnUpdateExistingLeaguesFailureEvent != null)
                {
                    OnUpdateExistingLeaguesFailureEvent(exception.err_code, exception.err_str, tag);
                }

                bUpdateExistingLeagues = false;
            }

            if(bUpdateUserName)
            {
                string[] tagsList = new string[] { "|||" };
                string[] Tags = tag.Split(tagsList, System.StringSplitOptions.None);

                tag = Tags[0];

                if(OnUpdateUserNameFailureEvent != null)
                {
                    OnUpdateUserNameFailureEvent(exception.err_code, exception.err_str, tag);
                }

                bUpdateUserName = false;
            }
        } // End of OnProfileUpdateFailedEvent(PBException exception, string tag).

        #endregion
    }//End of RG_AsyncMultiplayer class.

} // End of RG_Async namespace.
