/*
 * Keeps a local player model and session state in step with the Playblazer backend.
 * InitializePlayer copies a server user record onto the cached player, and saves the login
 * identity again when it changed. Logout stops polling and releases the same state.
 * CheckForLeagueRewards matches the player's stored league ids against loaded leagues: completed
 * leagues with a played score are queued for reward, and missing scores or leagues are requested
 * by tag. Unity callbacks make the first instance a persistent singleton, advance a local clock,
 * resync server time after pauses or at intervals, and subscribe this instance's handlers to the
 * static SDK events while enabled.
 */
#define ENABLE_PLAYBLAZER_LOGS
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using Playblazer;
using Playblazer.Events;
using Newtonsoft.Json;
using ZalreLia;
using Facebook.Unity;

namespace RG_Async
{
    public partial class RG_AsyncMultiplayer : MonoBehaviour
    {
        #region rate_limitise_alternative
        /// <summary>
        /// Merges a server user into the cached player rather than replacing it, so any field the
        /// record leaves out keeps its earlier value. Attributes are applied first, then scores,
        /// wallet and picture. Roles and the bot flag are read after that, and the player is
        /// initialized and its picture loaded last. Saving happens only when the persisted identity
        /// differs.
        /// </summary>
        private void InitializePlayer(PBUser user)
        {
            // Compared with the nullable is_bot below, so bIsBot becomes true only when the server
            // sends true, and stays unchanged when the field is absent.
            bool kIsBot = true;

            RG_ExternDeclarations.NativeLog(log_prefix + "InitializePlayer player " + player, RG_ExternDeclarations.LogType.Normal);

            // The player is created lazily, so a second call (a profile refresh, for example)
            // updates the same object in place.
            if (player == null)
                player = new RG_Player();
            this.currentPlayerUser = user;
            // Whole seconds of the local clock as text, for example 1234.9 becomes "1234". The
            // same string is stamped onto the profile scores below.
            RG_AsyncMultiplayer.Instance.playerLoggedInOn = Math.Floor(currentTimeInSeconds).ToString();

            // With no attributes, login data and the derived display name are left as they were.
            if (user.attribs != null && user.attribs.Count > 0)
            {
                if (player.gameData == null)
                    player.gameData = new RG_GameData();

                // Keys matching none of the names below, and without the gameData_ prefix, are
                // ignored.
                foreach (string key in user.attribs.Keys)
                {
                    // Convert.ToBoolean accepts "True" or "False" in any case. Any other text
                    // throws, which ends the method before the remaining steps.
                    if (key == "locked") player.bIsLocked = Convert.ToBoolean(user.attribs["locked"]);
                    // Concatenating with "" turns a null value into an empty string instead of
                    // storing null.
                    if (key == "first_name") player.firstName = "" + user.attribs["first_name"];
                    if (key == "last_name") player.lastName = "" + user.attribs["last_name"];
                    if (key == "email") player.email = "" + user.attribs["email"];
                    if (key == "username") player.userName = "" + user.attribs["username"];
                    // String values are parsed with the current culture's number format.
                    if (key == "latitude") player.latitude = Convert.ToSingle(user.attribs["latitude"]);
                    if (key == "longitude") player.longitude = Convert.ToSingle(user.attribs["longitude"]);
                    if (key == "customData") player.customData = "" + user.attribs["customData"];
                    if (key == "extras") player.extras = "" + user.attribs["extras"];
                    if (key == "roles") player.roles = "" + user.attribs["roles"];
                    if (key == "country") player.country = "" + user.attribs["country"];
                    if (key == "language") player.language = "" + user.attribs["language"];
                    if (key == "picture_url") player.picUrl = "" + user.attribs["picture_url"];
                    if (key == "existingLeagues")
                    {
                        // The attribute holds a JSON object of string pairs that replaces the
                        // whole dictionary. Its values may carry a "|||" marker, which the league
                        // checks strip before comparing ids.
                        player.existingLeagues = JsonConvert.DeserializeObject<Dictionary<string, string>>(user.attribs["existingLeagues"]);
                    }
                    if (key.StartsWith("gameData_"))
                    {
                        if (player.gameData == null)
                            player.gameData = new RG_GameData();

                        // Removes every occurrence of the prefix, for example "gameData_level"
                        // sets attribute "level".
                        player.gameData.SetAttribute(key.Replace("gameData_", string.Empty), user.attribs[key]);
                    }
                }

                // The login record is built once from the user and refreshed in place on later
                // calls.
                if (player.login == null)
                    player.login = RG_Login.Create(user);
                else
                    player.login.CopyFrom(user);

                // Computed after the loop so that it sees every name and email attribute of this
                // record.
                player.name = GetName(player.userName, player.firstName, player.lastName, player.email);
            }

            if (user.profile_scores != null)
            {
                if (player.profileScores == null)
                    player.profileScores = RG_ProfileScores.Create(user);
                else
                    player.profileScores.CopyFrom(user);

                // Scores take the login timestamp set at the start of this method.
                player.profileScores.loggedInOn = RG_AsyncMultiplayer.Instance.playerLoggedInOn;
            }

            if (user.wallet != null)
            {
                // Create is given the whole user, while CopyFrom is given only its wallet.
                if (player.wallet == null)
                    player.wallet = RG_Wallet.Create(user);
                else
                    player.wallet.CopyFrom(user.wallet);
            }

            // Runs after the attribute loop, so a non-empty top-level picture_url overrides the
            // picture_url attribute.
            if (!string.IsNullOrEmpty(user.picture_url))
                player.picUrl = "" + user.picture_url;

            if (user.picture != null)
                player.SetPic(user.picture);

            // A substring test on the roles text: roles "Guest,Player" make the player a guest.
            // Empty roles leave the previous flag unchanged.
            if (!string.IsNullOrEmpty(player.roles))
                player.bIsGuest = player.roles.Contains(RG_Role_Type.Guest.ToString());

            if (user.is_bot != null)
                player.bIsBot = (user.is_bot == kIsBot);

            // Called only after every field above is filled in.
            player.Initialize();
            player.LoadPicture(false);

            // Persists only when the stored identity is missing or stale, for example on a first
            // login or when the server username differs from the saved one. A login type of None
            // is promoted to UserName before saving.
            if (!IsLoginCreated || string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(name) || loginType == RG_Login_Type.None || userName != player.userName || name != player.name)
            {
                userName = "" + player.userName;
                name = "" + player.name;
                if (loginType == RG_Login_Type.None)
                    loginType = RG_Login_Type.UserName;
                Save();
            }
        }

        /// <summary>
        /// Returns the manager to its pre-login state. Notification polling flags are reset and
        /// polling stopped before the player and cached collections are released. Then every
        /// session, league and request flag is cleared, so the next login starts from a blank
        /// state.
        /// </summary>
        public void Logout()
        {
            bNotificationPollCalledOnce = false;
            bPollNotificationsActive = false;
            bPollInProgress = false;

            StopPollingNotifications();

            Clear();
            
            if (savedData != null)
            {
                // Each collection is emptied and then dropped, so later code that creates it
                // lazily gets a fresh one.
                savedData.Clear();
                savedData = null;
            }

            if (player != null)
            {
                player.Clear();
                player = null;
            }
            
            bDisableIndicatorEvent = false;
            // Update advances the local clock only while prevDeltaTime is positive, so -1 halts
            // that advance until it is set again.
            prevDeltaTime = -1f;
            currentTimeInSeconds = 0f;
            prevSyncTimeInSeconds = 0f;
            userName = null;
            name = null;
            loginType = RG_Login_Type.None;
            bIsNewUser = false;
            bIsLoggedIn = false;
            bTakeRevenge = false;

            if (profileData != null)
            {
                profileData.Clear();
                profileData = null;
            }

            if (matchMakingUsers != null)
            {
                matchMakingUsers.Clear();
                matchMakingUsers = null;
            }

            if (gameScores != null)
                gameScores = null;

            if (gameScore != null)
                gameScore = null;

            if (leaguesInfo != null)
            {
                // Each league is cleared individually before the list itself is dropped.
                foreach (RG_League lg in leaguesInfo)
                    lg.Clear();
                leaguesInfo.Clear();
                leaguesInfo = null;
            }

            if (rewardedLeagues != null)
            {
                foreach (RG_LeagueRewardData lg in rewardedLeagues)
                    lg.Clear();
                rewardedLeagues.Clear();
                rewardedLeagues = null;
            }

            if (checkingLeagues != null)
            {
                checkingLeagues.Clear();
                checkingLeagues = null;
            }

            if (unKnownLeagues != null)
            {
                unKnownLeagues.Clear();
                unKnownLeagues = null;
            }
            
            currentPlayerUser = null;
            currentOpponentUser = null;
            player = null;
            opponent = null;
            currentSession = null;
            currentLeague = null;
            revengeSession = null;

            if (testUserLogin != null)
            {
                testUserLogin.Clear();
                testUserLogin = null;
            }

            // Clears the static request state shared through RG_WWWRequest, which is not owned by
            // this instance.
            RG_WWWRequest.Clear();

            bPollInProgress = false;
            bUpdateGameData = false;
            bUpdateUserName = false;
            bLinkFB = false;
            bLinkGP = false;
            bDeLinkSocialAccount = false;
            bUpdateDeviceID = false;
            bUpdateExistingLeagues = false;
            bCheckOnceForRunningLeagues = false;
            pauseTime = 0f;
            bApplicationPaused = false;
        }

        /// <summary>
        /// Set-like add: returns true only for a non-empty id that was not already listed. The list
        /// is created on first use and lives until logout.
        /// </summary>
        private bool AddUnKnownLeagues(string leagueId)
        {
            bool bAdded = false;
            if (!string.IsNullOrEmpty(leagueId))
            {
                if (unKnownLeagues == null)
                    unKnownLeagues = new List<string>();

                if (unKnownLeagues.Count == 0)
                    unKnownLeagues.Clear();

                bAdded = !unKnownLeagues.Contains(leagueId);
                if (bAdded)
                    unKnownLeagues.Add(leagueId);
            }
            return bAdded;
        }

        /// <summary>
        /// Set-like add of a leaderboard id. A true result lets the caller send one score request
        /// per leaderboard for the rest of the session.
        /// </summary>
        private bool AddCheckingLeague(string lbId)
        {
            bool bAdded = false;
            if (!string.IsNullOrEmpty(lbId))
            {
                if (checkingLeagues == null)
                    checkingLeagues = new List<string>();

                if (checkingLeagues.Count == 0)
                    checkingLeagues.Clear();

                bAdded = !checkingLeagues.Contains(lbId);
                if (bAdded)
                    checkingLeagues.Add(lbId);
            }
            return bAdded;
        }

        /// <summary>
        /// Queues one reward entry per league and score id pair, and only when that score was
        /// actually played. Returns true only when an entry is added, and false for null input, a
        /// duplicate or an unplayed score.
        /// </summary>
        private bool AddRewardedLeagues(RG_League league, RG_GameScore gameScore)
        {
            if (league != null && gameScore != null)
            {
                if (rewardedLeagues == null)
                    rewardedLeagues = new List<RG_LeagueRewardData>();

                if (rewardedLeagues.Count == 0)
                    rewardedLeagues.Clear();

                bool contains = false;
                foreach (RG_LeagueRewardData _lrd in rewardedLeagues)
                {
                    // Duplicates are matched on the league id and the id of the score stored in
                    // the entry.
                    if (_lrd.league.id == league.id && _lrd.you.id == gameScore.id)
                    {
                        contains = true;
                        break;
                    }
                }

                // add only if not exist..
                if (!contains)                
                {                    
                    if (gameScore.DidPlayed)
                    {
                        RG_LeagueRewardData lrd = new RG_LeagueRewardData(league, gameScore);
                        rewardedLeagues.Add(lrd);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Works in three passes: it drops entries already marked rewarded, scans completed leagues
        /// that appear among the player's stored leagues, then marks the queued leagues over and
        /// hands the list to listeners. Leagues without a known played score trigger a tagged score
        /// request instead, and responses can call back in with bSkipUnknownLeaguesCheck set. The
        /// player must be non-null, because its leagues are read when no list is passed.
        /// </summary>
        void CheckForLeagueRewards(List<RG_League> leagueList = null, bool bSkipUnknownLeaguesCheck = false)
        {
            if (rewardedLeagues != null && rewardedLeagues.Count > 0)
            {
                // Walks backward so that removing an entry does not shift entries not yet visited.
                for (int _rwdLeagueIdx = rewardedLeagues.Count - 1; _rwdLeagueIdx >= 0; _rwdLeagueIdx--)
                {
                    if (rewardedLeagues[_rwdLeagueIdx].bIsRewarded == true)
                    {
                        rewardedLeagues[_rwdLeagueIdx].Clear();
                        rewardedLeagues.Remove(rewardedLeagues[_rwdLeagueIdx]);
                    }
                }
            }

            if (leagueList == null)
                leagueList = player.leagues.leagueList;
            if (leagueList != null && leagueList.Count > 0)
            {
                if (player.existingLeagues != null && player.existingLeagues.Count > 0)
                {
                    foreach (RG_League lg in leagueList)
                    {
                        foreach (string key in player.existingLeagues.Keys)
                        {
                            // Strips the marker from the stored value, for example "L7|||" becomes
                            // "L7", before comparing it with loaded league ids.
                            string _lgId = player.existingLeagues[key].Replace("|||", string.Empty);
                            if (lg.id == _lgId && lg.leaderboardConfigs != null && lg.leaderboardConfigs.Count > 0)
                            {
                                foreach (RG_LeaderboardConfig lbConfig in lg.leaderboardConfigs)
                                {
                                    // Only leagues with status Completed are considered for
                                    // rewards.
                                    if (lg != null && lg.Status == RG_LeagueStatus.Completed)
                                    {
                                        if (lbConfig.you != null && lbConfig.you.DidPlayed)
                                        {
                                            // A played score known locally is queued directly,
                                            // with no server request.
                                            AddRewardedLeagues(lg, lbConfig.you);
                                        }
                                        else
                                        {
                                            // The tag joins rewardsTag, the league id and the
                                            // leaderboard id with semicolons. For league L7 and
                                            // board B2 it is rewardsTag + ";L7;B2", which lets the
                                            // response be traced back to this reward check.
                                            if (AddCheckingLeague(lbConfig.id))
                                                RG_AsyncMultiplayer.Instance.GetMyGameScores(lbConfig.id, string.Format("{0};{1};{2}", rewardsTag, _lgId, lbConfig.id));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Every queued entry, including those added in earlier calls and not yet rewarded, is
            // reported again on each call.
            if (rewardedLeagues != null && rewardedLeagues.Count > 0)
            {
                List<string> _lbIds = new List<string>();
                foreach (RG_LeagueRewardData _lrd in rewardedLeagues)
                {
                    _lbIds.Add(_lrd.league.id);
                }
                // The ids passed here are league ids, collected from the queued entries.
                RG_AsyncMultiplayer.Instance.SetLeaguesOver(_lbIds);
                _lbIds.Clear();
                _lbIds = null;
                // Listeners get the live list. Entries they flag bIsRewarded are removed at the
                // start of the next call.
                if (OnCanProcessLeagueRewards != null)
                    OnCanProcessLeagueRewards(rewardedLeagues);
            }

            if (!bSkipUnknownLeaguesCheck)
                CheckUnknownLeagues();
        }

        /// <summary>
        /// Each stored league id missing from the player's loaded leagues is added to
        /// unKnownLeagues, and every listed id is all of them when no leagues are loaded. League
        /// details are then requested for the whole list. The list is not pruned here, so ids added
        /// in earlier calls are requested again.
        /// </summary>
        void CheckUnknownLeagues()
        {
            if (player.existingLeagues != null && player.existingLeagues.Count > 0)
            {
                foreach (string key in player.existingLeagues.Keys)
                {
                    string _lgId = player.existingLeagues[key].Replace("|||", string.Empty);
                    if (player.leagues.count > 0)
                    {
                        // Ends true only if a matching league breaks the loop, because each
                        // iteration overwrites the flag.
                        bool lgFound = true;
                        foreach (RG_League lg in player.leagues.leagueList)
                        {
                            lgFound = (lg.id == _lgId);
                            if (lgFound == true)
                                break;
                        }
                        if (!lgFound)
                            AddUnKnownLeagues(_lgId);
                    }
                    else
                    {
                        AddUnKnownLeagues(_lgId);
                    }
                }

                if (unKnownLeagues != null && unKnownLeagues.Count > 0)
                {
                    foreach (string lgId in unKnownLeagues)
                        RG_AsyncMultiplayer.Instance.GetLeagueInfo(lgId, string.Format("{0};{1};{2}", rewardsTag, lgId, string.Empty));
                }
            }
        }

        private void OnEnable()
        {
            // Handlers are attached whenever the component is enabled, even on a duplicate that
            // Start later destroys. Destroying a component runs OnDisable, which detaches them
            // again.
            RegisterEventHandlers();
        }
        private void OnDisable()
        {
            UnRegisterEventHandlers();
        }

        // Use this for initialization
        private void Start()
        {
            // The first instance becomes the static singleton and survives scene loads. Any later
            // instance removes only this component, not its GameObject.
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(this);

                // Server setup comes first. Saved data is loaded and the current time requested
                // with a null tag only when the server layer is enabled.
                RG_ServerLayer.Init();
                if (RG_ServerLayer.IsEnabled)
                {
                    RG_WWWRequest.SetMonobehaviourRef(this);
                    Load();
                    GetCurrentTime(null);
                }
                else if(OnAsyncFailedEvent != null)
                {
                    // When the server layer is disabled, listeners receive code -1 and
                    // "ASYNC_DISABLED" instead, and no data is loaded.
                    OnAsyncFailedEvent(-1, "ASYNC_DISABLED", string.Empty);
                }
            }
            else
            {
                Destroy(this);
            }
        }

        // Update is called once per frame
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                if (OnPvPServerMaintenanceEvent != null)
                    OnPvPServerMaintenanceEvent();
            }

            // The local clock moves in steps larger than 0.3 seconds. prevDeltaTime moves only
            // when a step is taken, so shorter frames add up rather than being lost: at 16 ms per
            // frame, about 19 frames give 0.304 seconds, which is added at once. Player timers
            // receive the same step.
            if (RG_ServerLayer.IsEnabled)
            {
                double diff, _time;
                _time = Time.unscaledTime;

                if (this.prevDeltaTime > 0)
                {
                    diff = (_time - this.prevDeltaTime);
                    if (diff > 0.3f)
                    {
                        currentTimeInSeconds += diff;
                        prevDeltaTime = _time;
                        currentDateTime = currentDateTime.AddSeconds(diff);
                        if (player != null)
                            player.Update(diff);
                    }

                    // With auto-sync on, a "sync" time request is sent once the unscaled time has
                    // moved more than AutoSyncDuration away from the last sync. The absolute value
                    // means the reset to 0 at logout still triggers a sync.
                    if (RG_ServerLayer.IsAutoSyncTime && Math.Abs(_time - prevSyncTimeInSeconds) > RG_ServerLayer.AutoSyncDuration)
                    {
                        prevSyncTimeInSeconds = _time;
                        GetCurrentTime("sync");
                    }
                }

                // Network status is sampled at most once per interval seconds. The event fires
                // only when availability changes.
                if (interval > 0 && _time - prevTime > interval)
                {
                    prevTime = _time;
                    bool _bAvailable = IsNetworkAvailable;
                    if (_bAvailable != bNetworkStatus)
                    {
                        bNetworkStatus = _bAvailable;
                        OnNetworkEvent(_bAvailable, null);
                    }
                }
            }
        }

        /// <summary>
        /// Pause and focus callbacks both route here, and the bApplicationPaused comparison makes a
        /// repeated state a no-op. It acts only while the server layer is enabled and a user is
        /// logged in. After resuming, the server time is refetched with tag "pause" if at least 10
        /// seconds passed, for example paused at 100 and resumed at 115.
        /// </summary>
        void HandleApplicationPause(bool bPause)
        {
            if (RG_ServerLayer.IsEnabled && RG_AsyncMultiplayer.Instance != null && RG_AsyncMultiplayer.Instance.IsUserLoggedIn && bApplicationPaused != bPause)
            {
                bApplicationPaused = bPause;

                if (bPause)
                {
                    pauseTime = Time.unscaledTime;
                }
                else
                {
                    double _currTime, diff;
                    _currTime = Time.unscaledTime;
                    diff = Math.Abs(_currTime - pauseTime);

                    if (diff >= 10)
                        RG_AsyncMultiplayer.Instance.GetCurrentTime("pause");
                }
            }
        }
        void OnApplicationPause(bool bPause)
        {
            HandleApplicationPause(bPause);
        }
        void OnApplicationFocus(bool focusStatus)
        {
            // Losing focus is treated as a pause and regaining it as a resume.
            HandleApplicationPause(!focusStatus);
        }

        /// <summary>
        /// Maps a connectivity change onto the public events. Failure carries code -10, a fixed
        /// message and the caller's tag, and success carries only the tag.
        /// </summary>
        private static void OnNetworkEvent(bool bAvailable, string tag)
        {
            if (!bAvailable)
            {
                if (OnNetworkFailureEvent != null)
                    OnNetworkFailureEvent(-10, "No network connection available.", tag);
            }
            else
            {
                if (OnNetworkSuccessEvent != null)
                    OnNetworkSuccessEvent(tag);
            }
        }

        #region Rate_Limit_Alternative
        void OnDestroy()
        {
            // Drops the player reference when the object is destroyed.
            if (player != null)
                player = null;
        }

        void OnApplicationQuit()
        {
            if (player != null)
                player = null;
        }

        /// <summary>
        /// Only Android and iOS are evaluated, so on any other platform this returns false. On iOS
        /// the two reachable states together equal "not NotReachable". Reading the property has
        /// side effects: it logs, and with a positive interval it updates bNetworkStatus and raises
        /// the change event itself.
        /// </summary>
        private bool IsNetworkAvailable
        {
            get
            {
                bool _bAvailable  = false;
                Debug.Log("################### IsNetworkAvailable : " + Application.platform);
                if (Application.platform == RuntimePlatform.Android)
                {
                    _bAvailable = (Application.internetReachability != NetworkReachability.NotReachable);
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    _bAvailable = (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork);
                }

                if (interval > 0 && _bAvailable != bNetworkStatus)
                {
                    bNetworkStatus = _bAvailable;
                    OnNetworkEvent(bNetworkStatus, null);
                }

                return _bAvailable;
            }
        }

        /// <summary>
        /// Gate to call before an API request. With a network, it counts the call (RequestCount
        /// unless bIgnoreRequestCount is set, and apiCount always) and returns true. Without a
        /// network, it raises the failure event with the caller's tag and returns false so the
        /// request can be skipped.
        /// </summary>
        private bool InitialCheck(string tag, bool bIgnoreRequestCount = false)
        {
            bool _bAvailable = IsNetworkAvailable;
            if (_bAvailable)
            {
                if (!bIgnoreRequestCount)
                    RequestCount++;
                apiCount++;
                RG_ExternDeclarations.NativeLog(log_prefix + "apiCount := " + apiCount, RG_ExternDeclarations.LogType.Normal);
            }
            else
            {
                OnNetworkEvent(false, tag);
            }

            return _bAvailable;
        }
        #endregion rate_limitise_alternative

        /// <summary>
        /// Subscribes this instance's handlers to the static Playblazer events, mostly pairing each
        /// success event with its failure event. Because the events are static, they outlive this
        /// object unless the handlers are removed again.
        /// </summary>
        private void RegisterEventHandlers()
        {
            // These SDK-wide error events report transport, server, profile-lock and maintenance
            // failures for any request.
            PBManager.OnNetworkError += new Action<PBException, string>(OnNetworkError);
            PBManager.OnServerError += new Action<PBException, string>(OnServerError);
            PBManager.OnProfileLockedError += new Action<PBException, string>(OnProfileLockedError);
            PBManager.OnServerMaintenanceError += new Action<PBException, string>(OnServerMaintenanceError);

            Playblazer.Events.Timer.OnCurrentTimeRequestSuccess += new Action<long, DateTime, string>(OnCurrentTimeRequestSuccessEvent);
            Playblazer.Events.Timer.OnCurrentTimeRequestFailed += new Action<PBException, string>(OnCurrentTimeRequestFailedEvent);

            UserProfile.OnProfileCreated += new Action<PBUser, string>(OnProfileCreatedEvent);
            UserProfile.OnProfileCreationFailed += new Action<PBException, string>(OnProfileCreationFailedEvent);
            UserProfile.OnLoginSucceeded += new Action<PBUser, string>(OnLoginSucceededEvent);
            UserProfile.OnLoginFailed += new Action<PBException, string>(OnLoginFailedEvent);
            UserProfile.OnProfileRetrieved += new Action<PBUser, string>(OnProfileRetrievedEvent);
            UserProfile.OnProfileRetrievalFailed += new Action<PBException, string>(OnProfileRetrievalFailedEvent);
            UserProfile.OnProfileUpdated += new Action<PBUser, string>(OnProfileUpdatedEvent);
            UserProfile.OnProfileUpdateFailed += new Action<PBException, string>(OnProfileUpdateFailedEvent);
            UserProfile.OnProfileSearchCompleted += new Action<List<PBUser>, string>(OnProfileSearchCompletedEvent);
            UserProfile.OnProfileSearchFailed += new Action<PBException, string>(OnProfileSearchFailedEvent);
            UserProfile.OnHistoryRetrieved += new Action<PBUser, List<PBHistoryRecord>, long, string>(OnHistoryRetrievedEvent);
            UserProfile.OnHistoryRequestFailed += new Action<PBException, string>(OnHistoryRequestFailedEvent);

            Scores.OnProfileScoresUpdated += new Action<PBUser, PBProfileScores, string>(OnProfileScoresUpdatedEvent);
            Scores.OnProfileScoreUpdateFailed += new Action<PBException, string>(OnProfileScoreUpdateFailedEvent);
            Scores.OnProfileScoresRetrieved += new Action<PBUser, PBProfileScores, string>(OnProfileScoresRetrievedEvent);
            Scores.OnProfileScoresRetrievalFailed += new Action<PBException, string>(OnProfileScoresRetrievalFailedEvent);

            Wallet.OnWalletUpdated += new Action<PBWallet, string>(OnWalletUpdatedEvent);
            Wallet.OnWalletUpdateFailed += new Action<PBException, string>(OnWalletUpdateFailedEvent);
            Wallet.OnWalletCreditSuccess += new Action<PBWallet, string>(OnWalletCreditSuccessEvent);
            Wallet.OnWalletCreditFailed += new Action<PBException, string>(OnWalletCreditFailedEvent);
            Wallet.OnWalletDebitSuccess += new Action<PBWallet, string>(OnWalletDebitSuccessEvent);
            Wallet.OnWalletDebitFailed += new Action<PBException, string>(OnWalletDebitFailedEvent);

            Notifications.OnDeviceRegistrationSucceeded += new Action<string>(OnDeviceRegistrationSucceededEvent);
            Notifications.OnDeviceRegistrationFailed += new Action<PBException, string>(OnDeviceRegistrationFailedEvent);
            Notifications.OnDeviceUnregistrationSucceeded += new Action<string>(OnDeviceUnregistrationSucceededEvent);
            Notifications.OnDeviceUnregistrationFailed += new Action<PBException, string>(OnDeviceUnregistrationFailedEvent);
            Notifications.OnNotificationMsgsReceived += new Action<List<PBNotificationMessage>, string>(OnNotificationMsgsReceivedEvent);
            Notifications.OnNotificationReqFailed += new Action<PBException, string>(OnNotificationReqFailedEvent);
            Notifications.OnPostNotificationSuccess += new Action<string>(OnPostNotificationSuccess);
            Notifications.OnPostNotificationFailed += new Action<PBException, string>(OnPostNotificationFailed);

            Leaderboards.OnGlobalLBRetrieved += new Action<PBLeaderboard, string>(OnGlobalLBRetrievedEvent);
            Leaderboards.OnGlobalLBFailed += new Action<PBException, string>(OnGlobalLBFailedEvent);
            Leaderboards.OnUserLBRetrieved += new Action<LBEntry, PBLeaderboard, PBLeaderboard, string>(OnUserLBRetrievedEvent);
            Leaderboards.OnUserLBFailed += new Action<PBException, string>(OnUserLBFailedEvent);
            Leaderboards.OnUserLBEntryRetrieved += new Action<LBEntry, long, string, string>(OnUserLBEntryRetrievedEvent);
            Leaderboards.OnUserLBEntryFailed += new Action<PBException, string>(OnUserLBEntryFailedEvent);
            Leaderboards.OnUserLBNearbyEntriesRetrieved += new Action<LBEntry, PBLeaderboard, PBLeaderboard, string>(OnUserLBNearbyEntriesRetrieved);
            Leaderboards.OnUserLBNearbyEntriesFailed += new Action<PBException, string>(OnUserLBNearbyEntriesFailed);

            Playblazer.Events.Social.OnTokenUpdateSuccess += new Action<string>(OnTokenUpdateSuccessEvent);
            Playblazer.Events.Social.OnTokenUpdateFailed += new Action<PBException, string>(OnTokenUpdateFailedEvent);
            Playblazer.Events.Social.OnFriendListRetrieved += new Action<List<PBFriend>, string>(OnFriendListRetrievedEvent);
            Playblazer.Events.Social.OnFriendListRetrievalFailed += new Action<PBException, string>(OnFriendListRetrievalFailedEvent);
            Playblazer.Events.Social.OnFriendRequestsSent += new Action<long, string>(OnFriendRequestSentEvent);
            Playblazer.Events.Social.OnFriendRequestSendFailed += new Action<PBException, string>(OnFriendRequestSendFailedEvent);
            Playblazer.Events.Social.OnFriendRequestsRetrieved += new Action<List<PBFriendRequest>, string>(OnFriendRequestsRetrievedEvent);
            Playblazer.Events.Social.OnFriendRequestRetrievalFailed += new Action<PBException, string>(OnFriendRequestRetrievalFailedEvent);
            Playblazer.Events.Social.OnFriendRequestReplied += new Action<string>(OnFriendRequestRepliedEvent);
            Playblazer.Events.Social.OnFriendRequestReplyFailed += new Action<PBException, string>(OnFriendRequestReplyFailedEvent);

            Gifts.OnNewGiftRequestSuccess += new Action<PBGiftRequest, string>(OnGiftRequestSentEvent);
            Gifts.OnNewGiftRequestFailed += new Action<PBException, string>(OnGiftRequestSendFailedEvent);
            Gifts.OnListGiftsSuccess += new Action<List<PBGiftRequest>, string>(OnGiftRequestsRetrievedEvent);
            Gifts.OnListGiftsFailed += new Action<PBException, string>(OnGiftRequestRetrievalFailedEvent);
            Gifts.OnGiftReplySuccess += new Action<PBGiftRequest, bool, IList<PBGiftItem>, string>(OnGiftRequestRepliedEvent);
            Gifts.OnGiftReplyFailed += new Action<PBException, string>(OnGiftRequestReplyFailedEvent);

            // This event uses the SDK's own five-argument delegate type, not System.Action.
            Sessions.OnNewCompletedSessionSent += new Sessions.Action<PBSession, PBUser, SessionResult, bool, string>(OnNewCompletedSessionSentEvent);
            Sessions.OnNewCompletedSessionFailed += new Action<PBException, string>(OnNewCompletedSessionFailedEvent);

            Lobby.OnRandomOppnsFound += new Action<List<PBUser>, string>(OnRandomOppnsFoundEvent);
            Lobby.OnRandomOppnSearchFailed += new Action<PBException, string>(OnRandomOppnSearchFailedEvent);

            Leagues.OnRunningLeaguesRetrieved += new Action<List<PBLeague>, string>(OnRunningLeaguesRetrievedEvent);
            Leagues.OnRunningLeaguesRequestFailed += new Action<PBException, string>(OnRunningLeaguesRequestFailedEvent);
            Leagues.OnFutureLeaguesRetrieved += new Action<List<PBLeague>, string>(OnFutureLeaguesRetrievedEvent);
            Leagues.OnFutureLeaguesRequestFailed += new Action<PBException, string>(OnFutureLeaguesRequestFailed);
            Leagues.OnLeagueDetailsRetrieved += new Action<PBLeague, string>(OnLeagueInfoRetrievedEvent);
            Leagues.OnLeagueDetailsRetrievalFailed += new Action<PBException, string>(OnLeagueInfoRequestFailedEvent);

            Storage.OnStateRetrieved += new Action<PBUser, string, PBAppState, string>(OnStateRetrievedEvent);
            Storage.OnStateRetrievalFailed += new Action<PBException, string>(OnStateRetrievalFailedEvent);
            Storage.OnStateUpdated += new Action<PBUser, string, PBAppState, string>(OnStateUpdatedEvent);
            Storage.OnStateUpdateFailed += new Action<PBException, string>(OnStateUpdateFailedEvent);
        }
        #endregion rate_limitise_alternative
    }
}
