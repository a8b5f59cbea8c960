/*
 * Connects the game to the RG_Async multiplayer service as a scene singleton. While enabled, it
 * subscribes handlers to the service's static success and failure events. Login works by searching
 * profiles by Facebook id or device id, then logging in, creating the account or linking Facebook;
 * afterwards it chains league, score and opponent requests whose replies fill PvPData and drive
 * the PvP UI. Each request carries a string tag that handlers compare to pick the next step, and
 * multi-step fetches advance one request per reply through shared counters. The pending-intent
 * fields verifyLoginType, verifyLinkType and bInitialLoginCheck must be set before a profile
 * search and are cleared when its reply arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Facebook.Unity;

using RG_Async;

/// <summary>
/// A MonoBehaviour so that Unity's Awake, OnEnable, OnDisable and OnDestroy tie event subscriptions
/// and notification polling to this component's lifetime; other scripts reach it through Instance.
/// </summary>
public class AsyncController : MonoBehaviour 
{
    /// <summary>
    /// Attribute keys in the player's server game data. Key_Player_Winning_Streak is written by
    /// UpdatePlayerAttributes with the serialized league data and parsed back by
    /// LoadPlayersMultiplierData, so both sides must keep using the same key;
    /// Key_Player_Completed_leagues pairs UpdatePlayerAttributes with LoadCompletedLeaguesData in
    /// the same way.
    /// </summary>
    public const string Key_Player_Winning_Streak = "PlayerWinStreak";
    public const string Key_Player_Loss_Streak = "PlayerLossStreak";
    public const string Key_Player_Score_Multiplier = "ScoreMultiplier";
    public const string Key_Player_CombatTokenMultiplier = "CombatTokenMultiplier";
    public const string Key_Player_RemLossesEnsureWinstrk = "RemLossesEnsureWinstrk";
    public const string Key_Player_Completed_leagues = "PlayerCompletedLeagues";
    /// <summary>
    /// Profile details cached as statics: FBDetails fills the FB_ fields and names from the Graph
    /// API reply, FBLogout clears them, and CreateLogin and UpdatePlayerSocialData copy only the
    /// non-empty ones into the server profile.
    /// </summary>
    public static string DisplayName = string.Empty;
    public static string FB_ID = string.Empty;
    public static string FB_Email = string.Empty;
    public static string FB_PicUrl = string.Empty;
    public static string firstName = string.Empty;   

    public static string lastName = string.Empty;     

    /// <summary>
    /// Request tags for saved-progress calls; HandleConnectionLoss and HandleServerError switch on
    /// these constants to send failures to the PvP controller's connectivity-loss handling.
    /// </summary>
    public const string TAG_RestoreProgress = "GameSync_RestoreProgress"; 
    public const string TAG_ReturningUserProgress = "GameSync_ReturningUserProgress";    

    public const string TAG_UploadProgress = "GameSync_UploadProgress";
   
    public const string TAG_TimeMisMatch = "GameSync_TimeMismatch";
    
    private bool isNewUser;

    /// <summary>
    /// Pending intent for the next profile-search reply: verifyLoginType names the identity to
    /// match when signing in, verifyLinkType marks that a social account is being linked. Both
    /// search handlers reset them to None, so each search consumes whatever was set before it was
    /// sent.
    /// </summary>
    private RG_AsyncMultiplayer.RG_Login_Type verifyLoginType;
    private RG_AsyncMultiplayer.RG_Login_Type verifyLinkType;
    /// <summary>
    /// True only while the device-id search started by OnAsyncSuccessEvent is outstanding; it keeps
    /// an empty reply to that search from being treated as a new Facebook account.
    /// </summary>
    private bool bInitialLoginCheck;

    /// <summary>
    /// Local name used by VerifyUser and by logins; CreateLogin and the login paths in
    /// OnAsyncSuccessEvent and OnSearchProfilesSuccessEvent assign it together with
    /// PvPData.Instance.UserName.
    /// </summary>
    public string userName = string.Empty; 
    
    /// <summary>
    /// loginType is the credential type used by Login calls and by the login analytics labels;
    /// socialLoginType records which social account UpdatePlayerSocialData pushes after login, and
    /// FBLogout sets it to None when it was Facebook.
    /// </summary>
    public RG_AsyncMultiplayer.RG_Login_Type loginType = RG_AsyncMultiplayer.RG_Login_Type.UserName;
    public RG_AsyncMultiplayer.RG_Login_Type socialLoginType = RG_AsyncMultiplayer.RG_Login_Type.Facebook;
    /// <summary>
    /// Both are set together when a device-id match is found while a Facebook session is active,
    /// just before logging in as that profile.
    /// </summary>
    public static bool bDelinkDeviceID =  false;
    public static bool isReturningUser = false;

    /// <summary>
    /// Profiles from the latest search that passed VerifyUser. After login, each entry whose
    /// username differs from the logged-in user is sent UpdateDeviceID with an empty id.
    /// </summary>
    private List<RG_Async.RG_Login> ValidLoginDetails;

    /// <summary>
    /// Last matching profile from the same loop; the single-match Facebook path logs in with its
    /// username.
    /// </summary>
    private RG_Async.RG_Login loginDetail;
  
    /// <summary>
    /// Raised when an interactive Facebook login succeeds in FBLogin and lowered when
    /// VerifyAccountLinked finds the profile already matches.
    /// </summary>
    public static bool bIsLogingToFB = false;    

	/// <summary>
	/// One-shot switch: while true, the start-indicator event does not open the please-wait popup,
	/// and the next stop event resets it to false instead of scheduling the hide.
	/// </summary>
	public bool dontShowCommonLoading = false ; 

	private string loginFailReason = string.Empty;
	/// <summary>
	/// True between the service's start and stop indicator events; HidePleaseWait reads it so a
	/// delayed hide does not close a popup reopened by a newer request.
	/// </summary>
	private bool bStartIndicator = false ;
    /// <summary>
    /// Set when the running-league score chain in OnGetMyGameScoreSuccessEvent has stepped through
    /// the last running league.
    /// </summary>
    public bool bIsAyncPluginReady = false;

    public const string facebookErrorMsg = "Facebook_Error";
    public const string profileNotMatchedErrorMsg = "Prfl_Not_Matched";

    private Camera m_camOther;
    private Camera m_camRobot;
    private Transform m_transUserData;
    private Transform m_transGenericPanel;
    private Transform m_transPvpLoginScreen;
    private Transform m_transPvpPleaseWaitScreen;
    private Transform m_transPvpWelcomeBackScreen;
    private Transform m_transPvpReturningUsercreen;
    /// <summary>
    /// Assigned in Awake; the most recently awakened instance is the one Instance returns.
    /// </summary>
    private static AsyncController m_objInstance = null;

    /// <summary>
    /// Shared cursor for the sequential GetMyGameScores chains. The running-league and
    /// completed-league chains both reset it to 0 and index their own lists with it, so only one
    /// chain should be in flight at a time.
    /// </summary>
    public static int iFetchedGameScoreCnt = 0;
    /// <summary>
    /// Assigned by SetPvpUIHandle; handlers that touch the screen check it for null and skip UI
    /// work until it is set.
    /// </summary>
    private PVPUIController m_objPVPController;
    /// <summary>
    /// Set when linking finds the Facebook id on other profiles and the local Facebook session is
    /// dropped.
    /// </summary>
    public static bool isFBlinked = false;
    public static AsyncController Instance
    {
        get { return m_objInstance; }
    }

    /// <summary>
    /// Registers as Instance during Awake, which runs before this object's OnEnable, so the
    /// singleton is in place by the time handlers are subscribed.
    /// </summary>
    void Awake()
    {
        m_objInstance = this;
    }

    /// <summary>
    /// The events are static and outlive this object, so subscribing here and removing in OnDisable
    /// keeps a disabled controller from receiving the handlers that UnRegisterEventHandlers
    /// detaches.
    /// </summary>
    void OnEnable() {

        RegisterEventHandlers();
    }

    void OnDisable() 
    {
        UnRegisterEventHandlers();
    }

    /// <summary>
    /// Polling is stopped only when the service exists, a login was created and the user is logged
    /// in; with no active session there is no poll to stop.
    /// </summary>
    void OnDestroy()
    {
        if (RG_AsyncMultiplayer.Instance != null && RG_AsyncMultiplayer.IsLoginCreated && RG_AsyncMultiplayer.Instance.IsUserLoggedIn)
        {
            RG_AsyncMultiplayer.Instance.StopPollingNotifications();                  
        }
    }

    /// <summary>
    /// Configures the service settings and initializes the plugin only when
    /// Utility.CheckInternetConnection reports a connection; offline, nothing runs and no
    /// OnAsyncSuccessEvent follows from this call.
    /// </summary>
    public void Init() {
        if (Utility.CheckInternetConnection())
        {
            if (RG_AsyncMultiplayer.Instance != null && RG_AsyncMultiplayer.IsLoginCreated && RG_AsyncMultiplayer.Instance.IsUserLoggedIn)
            {
                Globals.RG_AsyncConfigureSettings();
                RG_AsyncMultiplayer.Init();
            }
            else
            {
                Globals.RG_AsyncConfigureSettings();
                RG_AsyncMultiplayer.Init();
            }
        }
    }

    /// <summary>
    /// The service reports results only through these static events, so a handler must be
    /// subscribed before its request is sent or the reply is lost to this controller.
    /// </summary>
    private void RegisterEventHandlers() {

        RG_Async.RG_AsyncMultiplayer.OnNetworkFailureEvent += OnNetworkFailureEvent;
        RG_Async.RG_AsyncMultiplayer.OnNetworkSuccessEvent += OnNetworkSuccessEvent;

        RG_Async.RG_AsyncMultiplayer.OnServerErrorEvent += OnServerErrorEvent;
        RG_Async.RG_AsyncMultiplayer.OnServerUnderMaintenanceEvent += OnServerUnderMaintenanceEvent;

        RG_Async.RG_AsyncMultiplayer.OnStartIndicatorEvent += OnStartIndicatorEvent;
        RG_Async.RG_AsyncMultiplayer.OnStopIndicatorEvent += OnStopIndicatorEvent;

        RG_Async.RG_AsyncMultiplayer.OnCreateLoginSuccessEvent += OnCreateLoginSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnCreateLoginFailureEvent += OnCreateLoginFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnAsyncSuccessEvent += OnAsyncSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnAsyncFailedEvent += OnAsyncFailedEvent;

        RG_Async.RG_AsyncMultiplayer.OnLoginSuccessEvent += OnLoginSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnLoginFailureEvent += OnLoginFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnSearchProfilesSuccessEvent += OnSearchProfilesSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnSearchProfilesFailureEvent += OnSearchProfilesFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetRunningLeaguesFailureEvent += OnGetRunningLeaguesFailureEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetRunningLeaguesSuccessEvent += OnGetRunningLeaguesSuccessEvent;

        RG_Async.RG_AsyncMultiplayer.OnLeaguesStartedEvent += OnLeaguesStartedEvent;
        RG_Async.RG_AsyncMultiplayer.OnLeaguesCompletedEvent += OnLeaguesCompletedEvent;

        RG_Async.RG_AsyncMultiplayer.OnUpdateExistingLeaguesSuccessEvent += OnUpdateExistingLeaguesSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnUpdateExistingLeaguesFailureEvent += OnUpdateExistingLeaguesFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnLinkAccountSuccessEvent += OnLinkAccountSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnLinkAccountFailureEvent += OnLinkAccountFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetProfileScoresSuccessEvent += OnGetProfileScoresSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetProfileScoresFailureEvent += OnGetProfileScoresFailureEvent;          
     
        RG_Async.RG_AsyncMultiplayer.OnSendSessionSuccessEvent += OnSendSessionSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnSendSessionFailureEvent += OnSendSessionFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetNearByGameScoresSuccessEvent += OnGetNearByGameScoresSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetNearByGameScoresFailureEvent += OnGetNearByGameScoresFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetProfileSuccessEvent += OnGetProfileSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetProfileFailureEvent += OnGetProfileFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnCanProcessLeagueRewards += OnCanProcessLeagueRewards;

        RG_Async.RG_AsyncMultiplayer.OnGetMyGameScoreSuccessEvent += OnGetMyGameScoreSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetMyGameScoreFailureEvent += OnGetMyGameScoreFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetLeagueInfoSuccessEvent += OnGetLeagueInfoSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetLeagueInfoFailureEvent += OnGetLeagueInfoFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetFutureLeaguesFailureEvent += OnGetFutureLeaguesFailureEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetFutureLeaguesSuccessEvent += OnGetFutureLeaguesSuccessEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetUsersSuccessEvent += OnGetUsersSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetUsersFailureEvent += OnGetUsersFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnUpdateProfileScoresSuccessEvent += OnUpdateProfileScoresSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnUpdateProfileScoresFailureEvent += OnUpdateProfileScoresFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetUserSavedDataSuccessEvent += OnGetUserSavedDataSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetUserSavedDataFailureEvent += OnGetUserSavedDataFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnUpdatePlayerSavedDataSuccessEvent += OnUpdatePlayerSavedDataSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnUpdatePlayerSavedDataFailureEvent += OnUpdatePlayerSavedDataFailureEvent;

        RG_AsyncMultiplayer.OnLeagueStatusChangedEvent += this.OnLeagueStatusChangedEvent;
        
    }

    /// <summary>
    /// Stops notification polling first when a logged-in session exists, then detaches the handlers
    /// so callbacks stop reaching this component.
    /// </summary>
    private void UnRegisterEventHandlers() {

        if (RG_AsyncMultiplayer.Instance != null && RG_AsyncMultiplayer.IsLoginCreated && RG_AsyncMultiplayer.Instance.IsUserLoggedIn)
        {
            RG_AsyncMultiplayer.Instance.StopPollingNotifications();
        }

        RG_Async.RG_AsyncMultiplayer.OnNetworkFailureEvent -= OnNetworkFailureEvent;
        RG_Async.RG_AsyncMultiplayer.OnNetworkSuccessEvent -= OnNetworkSuccessEvent;

        RG_Async.RG_AsyncMultiplayer.OnServerErrorEvent -= OnServerErrorEvent;
        RG_Async.RG_AsyncMultiplayer.OnServerUnderMaintenanceEvent -= OnServerUnderMaintenanceEvent;

        RG_Async.RG_AsyncMultiplayer.OnCreateLoginSuccessEvent -= OnCreateLoginSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnCreateLoginFailureEvent -= OnCreateLoginFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnStartIndicatorEvent -= OnStartIndicatorEvent;
        RG_Async.RG_AsyncMultiplayer.OnStopIndicatorEvent -= OnStopIndicatorEvent;

        RG_Async.RG_AsyncMultiplayer.OnAsyncSuccessEvent -= OnAsyncSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnAsyncFailedEvent -= OnAsyncFailedEvent;

        RG_Async.RG_AsyncMultiplayer.OnLoginSuccessEvent -= OnLoginSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnLoginFailureEvent -= OnLoginFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnSearchProfilesSuccessEvent -= OnSearchProfilesSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnSearchProfilesFailureEvent -= OnSearchProfilesFailureEvent;

        
        RG_Async.RG_AsyncMultiplayer.OnGetRunningLeaguesFailureEvent -= OnGetRunningLeaguesFailureEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetRunningLeaguesSuccessEvent -= OnGetRunningLeaguesSuccessEvent;

        RG_Async.RG_AsyncMultiplayer.OnLeaguesStartedEvent -= OnLeaguesStartedEvent;
        RG_Async.RG_AsyncMultiplayer.OnLeaguesCompletedEvent -= OnLeaguesCompletedEvent;

        RG_Async.RG_AsyncMultiplayer.OnLinkAccountSuccessEvent -= OnLinkAccountSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnLinkAccountFailureEvent -= OnLinkAccountFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetProfileScoresSuccessEvent -= OnGetProfileScoresSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetProfileScoresFailureEvent -= OnGetProfileScoresFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnSendSessionSuccessEvent -= OnSendSessionSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnSendSessionFailureEvent -= OnSendSessionFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetNearByGameScoresSuccessEvent -= OnGetNearByGameScoresSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetNearByGameScoresFailureEvent -= OnGetNearByGameScoresFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetProfileSuccessEvent -= OnGetProfileSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetProfileFailureEvent -= OnGetProfileFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnCanProcessLeagueRewards -= OnCanProcessLeagueRewards;

        RG_Async.RG_AsyncMultiplayer.OnGetMyGameScoreSuccessEvent -= OnGetMyGameScoreSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetMyGameScoreFailureEvent -= OnGetMyGameScoreFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetLeagueInfoSuccessEvent -= OnGetLeagueInfoSuccessEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetLeagueInfoFailureEvent -= OnGetLeagueInfoFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetFutureLeaguesFailureEvent -= OnGetFutureLeaguesFailureEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetFutureLeaguesSuccessEvent -= OnGetFutureLeaguesSuccessEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetUsersSuccessEvent -= OnGetUsersSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetUsersFailureEvent -= OnGetUsersFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnUpdateProfileScoresSuccessEvent -= OnUpdateProfileScoresSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnUpdateProfileScoresFailureEvent -= OnUpdateProfileScoresFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnGetUserSavedDataSuccessEvent -= OnGetUserSavedDataSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnGetUserSavedDataFailureEvent -= OnGetUserSavedDataFailureEvent;

        RG_Async.RG_AsyncMultiplayer.OnUpdatePlayerSavedDataSuccessEvent -= OnUpdatePlayerSavedDataSuccessEvent;
        RG_Async.RG_AsyncMultiplayer.OnUpdatePlayerSavedDataFailureEvent -= OnUpdatePlayerSavedDataFailureEvent;

        RG_AsyncMultiplayer.OnLeagueStatusChangedEvent -= this.OnLeagueStatusChangedEvent;  

    }  

    #region User Saved Data

    /// <summary>
    /// Requests the user's saved data under TAG_RestoreProgress; the reply arrives at the
    /// saved-data events, and a network or server failure with this tag reaches the PvP
    /// controller's connectivity-loss handling.
    /// </summary>
    public void RestoreProgression()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("RestoreProgression");
        }

        RG_Async.RG_AsyncMultiplayer.Instance.GetUserSavedData(null, TAG_RestoreProgress);
    }

    /// <summary>
    /// Sends a newly built dictionary through UpdatePlayerSavedData tagged TAG_UploadProgress; the
    /// reply comes back through the saved-data update events.
    /// </summary>
    public void UploadProgressionData()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("UploadProgressionData");
        }

        Dictionary<string, string> leaderboardScores = new Dictionary<string, string>();

        RG_Async.RG_AsyncMultiplayer.Instance.UpdatePlayerSavedData(leaderboardScores, TAG_UploadProgress);
    }

    /// <summary>
    /// NextLeveltoLoad is assigned before the load call so it is already set when the Loading scene
    /// starts.
    /// </summary>
    void ReloadLevelOnSync()
    {
        Globals.NextLeveltoLoad = "Menu3Dscene";
        Application.LoadLevel("Loading");
    }
  
    /// <summary>
    /// Re-initializes each local data singleton after synced data replaces local state, then
    /// reloads the timer from preferences and re-initializes challenges. The user-data and stats
    /// Init calls run before the report below so that it reads restored values.
    /// </summary>
    public void  RestoreAfterSync()
    {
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
        // Balances, level and robot count are reported only when that integration is enabled.
        if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
        {
            RGGameOfWhalesManager.SendUserEventData("USER_WALLET_GOLD_BALANCE", SecureData.UserData.Instance.Balance.Cash);
            RGGameOfWhalesManager.SendUserEventData("USER_WALLET_SILVER_BALANCE", SecureData.UserData.Instance.Balance.Coins);
            RGGameOfWhalesManager.SendUserEventData("USER_CURRENT_LEVEL", SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel);
            RGGameOfWhalesManager.SendUserEventData("USER_OWNED_ROBOT_COUNT", StatsData.Instance.TotalRobotBought);
        }
        
    }

    #endregion

    /// <summary>
    /// Reads the Rank value of each entry in PvPData.rewConfig; a null config skips the loop.
    /// </summary>
    private void getRewardsData(List<RG_Async.RG_RewardConfig> rwdConfig)
    {
        if (PvPData.rewConfig != null)
        {
            for (int i = 0; i < PvPData.rewConfig.Count; i++)
            {
                object obj;
                PvPData.rewConfig[i].data.TryGetValue("Rank", out obj);
            }
        }
    }
  
    /// <summary>
    /// LeagueIndex indexes CurrentPlayer.leagues.RunningLeagues; an index outside the list throws
    /// ArgumentOutOfRangeException before anything is selected. The league becomes the service's
    /// current league and PvPData's CurrentLeagueId, then GetSessions is called with 10 under
    /// GET_SESSIONS.
    /// </summary>
    public void SelectLeague(int LeagueIndex) {
        RG_Async.RG_AsyncMultiplayer.Instance.SelectLeague(RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues[LeagueIndex]);
        PvPData.Instance.CurrentLeagueId =  RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues[LeagueIndex].id;
        RG_Async.RG_AsyncMultiplayer.Instance.GetSessions(10, "GET_SESSIONS");
    }

    /// <summary>
    /// Fills the current session from the current league and the finished fight, sends it, then
    /// pushes profile scores and player attributes. The send reply chains on: success fetches the
    /// player's score on the league's first leaderboard, failure reaches HandleServerError, which
    /// opens the result screen's offline popup. A null session only logs in debug builds.
    /// </summary>
    public void SendSessionData()
    {       
        if (RG_AsyncMultiplayer.Instance.CurrentSession != null)
        {
            RG_AsyncMultiplayer.Instance.CurrentSession.leagueId = RG_AsyncMultiplayer.Instance.CurrentLeague.id;
            RG_AsyncMultiplayer.Instance.CurrentSession.leagueName = RG_AsyncMultiplayer.Instance.CurrentLeague.name;

            // A fight result other than WON, LOST or DRAW leaves session.result at whatever it
            // held before.
            if (PvPController.Instance.currentFightData.eResult == ePvPResult.WON)
            {
                RG_AsyncMultiplayer.Instance.CurrentSession.result = RG_AsyncMultiplayer.RG_Result_Type.Win;
            }
            else if (PvPController.Instance.currentFightData.eResult == ePvPResult.LOST)
            {
                RG_AsyncMultiplayer.Instance.CurrentSession.result = RG_AsyncMultiplayer.RG_Result_Type.Loss;
            }
            else if (PvPController.Instance.currentFightData.eResult == ePvPResult.DRAW)
            {
                RG_AsyncMultiplayer.Instance.CurrentSession.result = RG_AsyncMultiplayer.RG_Result_Type.Tie;
            }
            // from_score carries the fight's total score whatever the result.
            RG_AsyncMultiplayer.Instance.CurrentSession.from_score = PvPController.Instance.currentFightData.totalScore;   
            RG_Async.RG_AsyncMultiplayer.Instance.SendSession(RG_AsyncMultiplayer.Instance.CurrentSession, "RESULT_SESSION_DATA");

            UpdatePlayerProfilescores();
            UpdatePlayerAttributes();
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogError("RG ASYNC : Unable to send session - Current session is NULL..........!");
            }
        }
    }

    /// <summary>
    /// Resends the stored session only; unlike SendSessionData it neither rebuilds the session
    /// fields nor updates profile scores and attributes.
    /// </summary>
    public void SendSessionData_Retry() 
    {
        if (RG_AsyncMultiplayer.Instance.CurrentSession != null)
        {
            RG_Async.RG_AsyncMultiplayer.Instance.SendSession(RG_AsyncMultiplayer.Instance.CurrentSession, "RESULT_SESSION_DATA");
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogError("RG ASYNC : Unable to send session - Current session is NULL..........!");
            }
        }
    }

    /// <summary>
    /// Calls UpdateProfileScores for the current player under UPDATE_PROFILESCORES. Its success
    /// handler requests opponents with GetUsers, so this call is also what refreshes the opponent
    /// list after a fight.
    /// </summary>
    public void UpdatePlayerProfilescores()
    {
        Dictionary<string, string> proofileScoreAttributes = new Dictionary<string, string>();
        RG_AsyncMultiplayer.Instance.UpdateProfileScores(RG_AsyncMultiplayer.Instance.CurrentPlayer.userName, proofileScoreAttributes, "UPDATE_PROFILESCORES");
        
    }

    
    /// <summary>
    /// Serializes league data and the completed-league list into game-data attributes and uploads
    /// them; LoadPlayersMultiplierData and LoadCompletedLeaguesData read the same two keys back,
    /// the second as comma-separated ids.
    /// </summary>
    public void UpdatePlayerAttributes()
    {
        RG_AsyncMultiplayer.Instance.CurrentPlayer.gameData.SetAttribute(Key_Player_Winning_Streak, PvPData.Instance.ConvertLeagueDataToStr());
        RG_AsyncMultiplayer.Instance.CurrentPlayer.gameData.SetAttribute(Key_Player_Completed_leagues, PvPData.Instance.ConvertCompletedLeagueListToStr());
        RG_AsyncMultiplayer.Instance.CurrentPlayer.gameData.UpdateAttributes();
    }

    /// <summary>
    /// Matches a searched profile against the local identity. Facebook compares FB_ID, UserName
    /// compares userName, Guest compares the device id, and None or any other type tries those
    /// three in that order, accepting the first hit. Each check needs a non-empty local value (or
    /// profile device id), so two empty ids never match. A null login returns false.
    /// </summary>
    private bool VerifyUser(RG_Async.RG_Login login, RG_AsyncMultiplayer.RG_Login_Type loginType = RG_AsyncMultiplayer.RG_Login_Type.None)
    {
        if (login != null)
        {
            switch (loginType)
            {
                default:
                case RG_AsyncMultiplayer.RG_Login_Type.None:
                    if (!string.IsNullOrEmpty(AsyncController.FB_ID) && login.FB_ID == AsyncController.FB_ID) {
                        return true;
                    }
                    else if (!string.IsNullOrEmpty(userName) && login.userName == userName)
                    {
                        return true;
                    }
                    else if (!string.IsNullOrEmpty(login.deviceID) && login.deviceID == RG_AsyncMultiplayer.DeviceID)
                    {
                        return true;
                    }
                break;

                case RG_AsyncMultiplayer.RG_Login_Type.Facebook:
                    if (!string.IsNullOrEmpty(AsyncController.FB_ID) && login.FB_ID == AsyncController.FB_ID)
                    {
                        return true;
                    }

                    break;

                case RG_AsyncMultiplayer.RG_Login_Type.UserName:                   
                    if (!string.IsNullOrEmpty(userName) && login.userName == userName)
                    {
                        return true;
                    }                   

                    break;

                case RG_AsyncMultiplayer.RG_Login_Type.Guest:
                    if (!string.IsNullOrEmpty(login.deviceID) && login.deviceID == RG_AsyncMultiplayer.DeviceID)
                    {
                        return true;
                    }
                    break;
            }
        }

        return false;
    }
    
    

    /// <summary>
    /// Replays the login-success flow for the current player with ALREADY_LOGGED_IN.
    /// OnAsyncSuccessEvent calls it by name through Invoke, so renaming it breaks that call with no
    /// compile error.
    /// </summary>
    private void LoginAgain()
    {
        OnLoginSuccessEvent(RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer, "ALREADY_LOGGED_IN");
    }

    /// <summary>
    /// Searches by this device's id under the tag device_id; with no device id nothing is sent and
    /// no search reply will come.
    /// </summary>
    public void SearchProfiles_DeviceID()
    {
        if (!string.IsNullOrEmpty(RG_AsyncMultiplayer.DeviceID)) {
            Dictionary<string, string> searchAttributes = new Dictionary<string, string>();
            searchAttributes.Add("device_id", RG_AsyncMultiplayer.DeviceID);
            RG_Async.RG_AsyncMultiplayer.Instance.SeachProfiles(searchAttributes, "device_id");
        }
    }

    /// <summary>
    /// Checks PvPData's username, builds the attribute table from whichever cached profile fields
    /// are non-empty, and asks the service to create the login. An invalid name returns before any
    /// request, so no create-login event follows; on success OnCreateLoginSuccessEvent may start a
    /// Facebook link search, and on failure the message is kept in loginFailReason.
    /// </summary>
    public void CreateLogin(System.Object obj = null)
    {
        if (IsUserNameInValid(PvPData.Instance.UserName))
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogError(">>>>>>>>>>>>>>>> Invalid Username");
            }
            return;
        }

        // Create the game data that you want to use for your game.
        RG_Async.RG_GameData gameData = new RG_Async.RG_GameData();

        // Create any additional attributes that you want to add to the player account.
        Hashtable userAttributes = new Hashtable();

        // The same name goes to the local userName, the game data and the create call, so later
        // VerifyUser checks by username match this account.
        userName = gameData.userName = PvPData.Instance.UserName;       

        if (!string.IsNullOrEmpty(PvPData.Instance.UserName))
        {
            userAttributes.Add("userName", PvPData.Instance.UserName);
        }
        if (!string.IsNullOrEmpty(firstName))
        {
            userAttributes.Add("firstName", firstName);
        }
        if (!string.IsNullOrEmpty(lastName))
        {
            userAttributes.Add("lastName", lastName);
        }

        if (!string.IsNullOrEmpty(FB_ID))
        {
            userAttributes.Add("FB_ID", FB_ID);
        }

		if (!string.IsNullOrEmpty(FB_Email))
		{
			userAttributes.Add("FB_Email", FB_Email);

            // The table is new and no email key is added before this point, so a non-empty
            // Facebook email is mirrored under email as well.
            if (!userAttributes.ContainsKey("email"))
            {
                userAttributes.Add("email", FB_Email);
            }
		}

		if (!string.IsNullOrEmpty(FB_PicUrl))
		{
			userAttributes.Add("FB_PicUrl", FB_PicUrl);
		}


        userAttributes.Add("language", "English");

        // Google id and token are passed as empty strings.
        string googleId = string.Empty;
        string googleToken = string.Empty;

        List<string> roleList = new List<string>();

        // Debug builds create the account with the Test role, release builds with Normal.
        if (Debug.isDebugBuild)
        {
            roleList.Add(RG_AsyncMultiplayer.RG_Role_Type.Test.ToString());
        }
        else
        {
            roleList.Add(RG_AsyncMultiplayer.RG_Role_Type.Normal.ToString());
        }


        if (Debug.isDebugBuild)
        {
            Debug.Log("---------------> RG_ASYNC : LOGIN - USERNAME :" + PvPData.Instance.UserName);
        }

        RG_Async.RG_AsyncMultiplayer.Instance.CreateLogin(PvPData.Instance.UserName, loginType, userAttributes, gameData, googleId, googleToken, roleList, "CREATE_LOGIN");
    }

    /// <summary>
    /// Starts notification polling with 120 as the interval argument and no tag;
    /// OnLoginSuccessEvent calls this on each login, and OnDisable and OnDestroy stop it.
    /// </summary>
    private void StartPollingNotification()
    {
        RG_Async.RG_AsyncMultiplayer.Instance.StartPollingNotifications(120, null);
    }
 
    /// <summary>
    /// Clears the cached Facebook details first, so a previous account's id cannot reach the new
    /// search. With a valid SDK session the profile is fetched at once; otherwise the SDK login
    /// runs and, only on a true status, sets bIsLogingToFB and fetches the profile. A false status
    /// sends no search, so the verify flags set by the caller stay set.
    /// </summary>
    private void FBLogin()
    {
        FBLogout();

        if (Utility.CheckInternetConnection())
        {
            // if already logged in
            if (MyFaceBook.Instance.IsSessionValid)
            {
                Debug.LogWarning("Facebook Login successful.......! FBDetails");
                FBDetails();
            }
            else
            {
                MyFaceBook.Instance.Login(delegate(bool status)
                {
                    if (status)
                    {
                        Debug.LogWarning("Facebook Login successful.......! FBDetails");
                        bIsLogingToFB = true;
                        FBDetails();
                    }
                });
            }
        }
    }

    /// <summary>
    /// Requests id, names, picture and email from the Graph API. On error nothing changes and no
    /// search is sent. Otherwise it refreshes the static cache and MyFaceBook's id and picture,
    /// then searches profiles by the Facebook id; when the flow is not a Facebook sign-in,
    /// verifyLinkType is set to Facebook first so the reply is handled as a link of the signed-in
    /// account.
    /// </summary>
    public void FBDetails()
    {
        FB.API("me?fields=id,first_name,last_name,picture,email", HttpMethod.GET, result =>
        {
            Debug.Log(" >>>> Facebook graphRequest me callback FBDetails");

            if (result.Error != null)
            {
               
                Debug.Log(" >>>> Error in getting fb profile");

                return;
            }

            socialLoginType = RG_AsyncMultiplayer.RG_Login_Type.Facebook;

            IDictionary<string, object> FBData = result.ResultDictionary; 

            FB_ID = FBData.ContainsKey("id") ? FBData["id"].ToString() : string.Empty;
            firstName = FBData.ContainsKey("first_name") ? FBData["first_name"].ToString() : string.Empty;
            lastName = FBData.ContainsKey("last_name") ? FBData["last_name"].ToString() : string.Empty;
            // The picture value is nested as picture.data.url; the as-casts yield null when a
            // level is not a Dictionary<string, object>, and indexing that null throws inside the
            // callback.
            FB_PicUrl = FBData.ContainsKey("picture") ? ((FBData["picture"] as Dictionary<string, object>)["data"] as Dictionary<string, object>)["url"].ToString() : string.Empty;
            FB_Email = FBData.ContainsKey("email") ? FBData["email"].ToString() : string.Empty;

            MyFaceBook.facebookId = FB_ID;
            MyFaceBook.facebookPicURL = FB_PicUrl;

            Debug.Log(" >>>> ################################################## MyFaceBook.facebookPicURL" + MyFaceBook.facebookPicURL);
           

            if (verifyLoginType == RG_AsyncMultiplayer.RG_Login_Type.Facebook)
            {
                Debug.Log(" >>>> ################################################## SearchProfiles_FB");
                SearchProfiles_FB();
            }
            else
            {
                verifyLinkType = RG_AsyncMultiplayer.RG_Login_Type.Facebook;
                SearchProfiles_FB();
            }
        });
    }

    /// <summary>
    /// Logs out of the SDK and wipes the cached Facebook details; socialLoginType falls to None
    /// only when it was Facebook, so any other social type is kept.
    /// </summary>
    public void FBLogout()
    {
        MyFaceBook.Instance.Logout();

        // Need to Change to none if facebook is linked to other profiles.
        if (socialLoginType == RG_AsyncMultiplayer.RG_Login_Type.Facebook)
        {
            socialLoginType = RG_AsyncMultiplayer.RG_Login_Type.None;
        }

        FB_ID = string.Empty;
        FB_Email = string.Empty;
        FB_PicUrl = string.Empty;
        firstName = string.Empty;
        lastName = string.Empty;      

    }
    
    /// <summary>
    /// Searches profiles whose fbid equals FB_ID under SEARCH_FB_PROFILE.
    /// OnSearchProfilesSuccessEvent reads the verify flags when the reply arrives, so callers set
    /// them before calling this.
    /// </summary>
    void SearchProfiles_FB()
    {

        Debug.Log(" >>>> ############################################# SearchProfiles_FB_FB_ID " + FB_ID );
        Debug.Log(" >>>> SearchProfiles_FB" + verifyLoginType  );
        Dictionary<string, string> searchAttributes = new Dictionary<string, string>();
        searchAttributes.Add("fbid", FB_ID);

        RG_Async.RG_AsyncMultiplayer.Instance.SeachProfiles(searchAttributes, "SEARCH_FB_PROFILE");

    }
   
    #region Social Sign in

    /// <summary>
    /// Facebook sign-in entry point. Without a valid session it marks a Facebook sign-in and runs
    /// FBLogin; with one, it reuses MyFaceBook's cached id and searches directly. A valid session
    /// with no cached id does nothing.
    /// </summary>
    public void OnFBLogin()
    {
        Debug.Log(" >>>> OnFBLogin");
        if (!MyFaceBook.Instance.IsSessionValid)
        {
            verifyLoginType = RG_AsyncMultiplayer.RG_Login_Type.Facebook;
            FBLogin();
        }
        else
        {
            if (!string.IsNullOrEmpty(MyFaceBook.facebookId))
            {
                FB_ID = string.Empty + MyFaceBook.facebookId;
                verifyLoginType = RG_AsyncMultiplayer.RG_Login_Type.Facebook;
                SearchProfiles_FB();
            }
        }
    }

    /// <summary>
    /// Links Facebook to the current account. With a valid session and a cached FB_ID it searches
    /// right away; otherwise it logs in first and FBDetails then searches. verifyLinkType is
    /// Facebook in both cases, so the reply goes to VerifyAccountLinked or, when no profile has the
    /// id, to LinkFBAccount.
    /// </summary>
    public void OnFBLink()
    {
        if (MyFaceBook.Instance.IsSessionValid && !string.IsNullOrEmpty(FB_ID))
        {
            verifyLinkType = RG_AsyncMultiplayer.RG_Login_Type.Facebook;
            SearchProfiles_FB();
        }
        else
        {
            verifyLinkType = RG_AsyncMultiplayer.RG_Login_Type.Facebook;
            FBLogin();
        }
    }  

    #endregion Social Sign in
       

    #region Username Settings

  
    /// <summary>
    /// True for null, empty, shorter than 3 or longer than 20 characters: "ab" fails, "abc" and a
    /// 20-character name pass, a 21-character name fails.
    /// </summary>
    public bool IsUserNameInValid(string uName)
    {
        return (string.IsNullOrEmpty(uName) || uName.Length < 3 || uName.Length > 20);
    }
  

    #endregion

    #region Social Login

    /// <summary>
    /// Passes the Facebook access token to the service only when the SDK session is valid, an id is
    /// cached and the current player is linked with that id. None, the default, and Facebook apply
    /// the same check; any other type does nothing. DateTime.MinValue is passed as the date
    /// argument.
    /// </summary>
    private void SetAccessToken(RG_AsyncMultiplayer.RG_Login_Type lType = RG_AsyncMultiplayer.RG_Login_Type.None)
    {
        if (lType == RG_AsyncMultiplayer.RG_Login_Type.None)
        {
            if (MyFaceBook.Instance.IsSessionValid && !string.IsNullOrEmpty(MyFaceBook.facebookId) && RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinkedWith(MyFaceBook.facebookId))
            {
                RG_AsyncMultiplayer.Instance.SetAccessToken(RG_AsyncMultiplayer.RG_Login_Type.Facebook, MyFaceBook.facebookId, MyFaceBook.Instance.accessToken, DateTime.MinValue, null);
            }
        }
        else if (lType == RG_AsyncMultiplayer.RG_Login_Type.Facebook)
        {
            if (MyFaceBook.Instance.IsSessionValid && !string.IsNullOrEmpty(MyFaceBook.facebookId) && RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinkedWith(MyFaceBook.facebookId))
            {
                RG_AsyncMultiplayer.Instance.SetAccessToken(RG_AsyncMultiplayer.RG_Login_Type.Facebook, MyFaceBook.facebookId, MyFaceBook.Instance.accessToken, DateTime.MinValue, null);
            }
        }      
    }

    #endregion

    #region Asyn Event Callbacks
    /// <summary>
    /// Network failures are routed by request tag; HandleConnectionLoss decides whether the PvP
    /// controller shows the offline popup or its connectivity-loss state.
    /// </summary>
    private void OnNetworkFailureEvent(int errorCode, string errorMsg, string tag)
    {
        Debug.Log(" >>>> OnNetworkFailureEvent");
        Debug.Log(" >>>> Tag: " + tag);

        HandleConnectionLoss(tag);
    }

    private void OnNetworkSuccessEvent(string tag)
    {
        Debug.Log(" >>>> OnNetworkSuccessEvent");
    }

    /// <summary>
    /// Maintenance is shown through the PvP controller whatever request hit it; without the UI
    /// handle it is only logged.
    /// </summary>
    private void OnServerUnderMaintenanceEvent(string errorMsg, string tag)
    {
        Debug.Log(" >>>> OnServerUnderMaintenanceEvent");
        Debug.Log(" >>>> Tag: " + tag);

        if (m_objPVPController != null)
        {
            m_objPVPController.OnServerUnderMaintainenceGeneric();
        }
    }

    /// <summary>
    /// Server errors follow the same tag routing as connection loss, through HandleServerError.
    /// </summary>
    private void OnServerErrorEvent(int errorCode, string errorMsg, string tag)
    {
        Debug.Log(" >>>> OnServerErrorEvent");
        Debug.Log(" >>>> Tag: " + tag);

        HandleServerError(tag);
    }

    /// <summary>
    /// A new account now exists; when a Facebook session is active, a link search starts so the
    /// Facebook id is checked against other profiles and linked if free.
    /// </summary>
    private void OnCreateLoginSuccessEvent(RG_Async.RG_Player player, string tag)
    {
        Debug.Log(" >>>> OnCreateLoginSuccessEvent");

        if (MyFaceBook.Instance.IsSessionValid)
        {
            verifyLinkType = RG_AsyncMultiplayer.RG_Login_Type.Facebook;
            SearchProfiles_FB();
        }      
        
        
    }

    /// <summary>
    /// Keeps the failure message; no retry or UI step starts here.
    /// </summary>
    private void OnCreateLoginFailureEvent(int errorCode, string errorMsg, string tag)
    {
        Debug.Log(" >>>> OnCreateLoginFailureEvent");
       

        loginFailReason = errorMsg;
    }
       
    /// <summary>
    /// Runs when the plugin reports ready. A logged-in user either gets a Facebook link search
    /// (valid session, account not linked) or sees the please-wait popup while login success
    /// replays half a second later. Otherwise, with a non-zero timeInsec, an earlier login is
    /// resumed with stored credentials, or else a profile search starts by Facebook id when a
    /// session exists or by device id. Zero timeInsec with no logged-in user does nothing.
    /// </summary>
    private void OnAsyncSuccessEvent(double timeInsec, string tag)
    {
        Debug.Log(" >>>> OnAsyncSuccessEvent");
        // Disable Background so that splash screen wont be shown
        Application.runInBackground = false;

        RG_ExternDeclarations.NativeLog("OnAsyncSuccessEvent " + timeInsec, RG_ExternDeclarations.LogType.Normal);

        if (RG_Async.RG_AsyncMultiplayer.IsLoginCreated && RG_Async.RG_AsyncMultiplayer.Instance.IsUserLoggedIn)
        {
            if (MyFaceBook.Instance.IsSessionValid && !RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinked && !RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinkedWith(AsyncController.FB_ID))
            {
                Debug.Log(" >>>>  IsUserLoggedIn :: PVP user created and logging out side.....!");
                verifyLinkType = RG_AsyncMultiplayer.RG_Login_Type.Facebook;
                SearchProfiles_FB();
            }
            else
            {
                Debug.Log(" >>>> -----------!!OnAsyncSuccessEvent...............ASYNC_PVP_LANDING_SCREEN!");
                ShowPleaseWait();
                Invoke("LoginAgain", 0.5f);             
            }
        }
        else
        {
            if (timeInsec != 0)
            {
                if (RG_Async.RG_AsyncMultiplayer.IsLoginCreated)
                {
                    Debug.Log(" >>>> LIVE EVENT : Logging user - " + RG_AsyncMultiplayer.UserName);
                    // Stored credentials from an earlier session are reused directly, with no
                    // profile search.
                    PvPData.Instance.UserName = userName = RG_AsyncMultiplayer.UserName;
                    loginType = RG_AsyncMultiplayer.LoginType;
                    RG_AsyncMultiplayer.Instance.Login(userName, loginType, "LOGIN");
                }
                else
                {                   
                    // Records whether the Facebook search started; when it did not, the device-id
                    // search below runs instead, so at most one search is sent.
                    bool bisLoginIntiated = false;                    

                    if (!bisLoginIntiated)
                    {                        
                        if (MyFaceBook.Instance.IsSessionValid)
                        {
                            Debug.Log(" >>>> -----------!!OnAsyncSuccessEvent...............myfacebook.IsSessionValid!");
                            bisLoginIntiated = true;
                            // false marks this as a social search, so an empty reply leads to
                            // account creation instead of being ignored.
                            bInitialLoginCheck = false;
                            verifyLoginType = RG_AsyncMultiplayer.RG_Login_Type.Facebook; 
                            
                            // FB_ID is empty until FBDetails runs in this session, so MyFaceBook's
                            // cached id fills it before the search.
                            if (string.IsNullOrEmpty(FB_ID))
                            {
                                FB_ID = MyFaceBook.facebookId;
                            }

                            SearchProfiles_FB();
                        }
                    }

                    // else login with device ID
                    if (!bisLoginIntiated)
                    {
                        // true so an empty device-id reply is ignored instead of creating a social
                        // account.
                        bInitialLoginCheck = true;
                        SearchProfiles_DeviceID();
                    }
                }
                 Globals.isUserDidFBLoggin = false;
            }
        }
    }

    private void OnAsyncFailedEvent(int errorCode, string errorMsg, string tag)
    {
        Debug.Log(" >>>> OnAsyncFailedEvent");
    }

    /// <summary>
    /// Runs after a real login and, tagged ALREADY_LOGGED_IN, when replayed by LoginAgain,
    /// VerifyAccountLinked and OnLinkAccountSuccessEvent. It reports the login, registers the push
    /// token, refreshes the Facebook token, links or updates Facebook data, starts polling, loads
    /// league data from game-data attributes and clears this device id from other matching
    /// profiles. Only the ALREADY_LOGGED_IN path goes on to load leagues for the UI.
    /// </summary>
    private void OnLoginSuccessEvent(RG_Async.RG_Player player, string tag)
    {
        Debug.Log(" >>>> OnLoginSuccessEvent");

        if (Globals.gRGAEnable)
        {         
          
            string strLoginType = string.Empty;
            string strUserID = string.Empty;
            string status = string.Empty;

            if (loginType == RG_AsyncMultiplayer.RG_Login_Type.UserName)
            {
                strLoginType = "Custom";
            }
            else
            {
                strLoginType = "Facebook";
            }

            strUserID = PvPData.Instance.UserName;
            status = "Success";
            
            // The analytics payload is a semicolon-separated record of screen, login type, user id
            // and status followed by empty slots, e.g. Login_Screen;Custom;name;Success;;;;;;;;.
            // Any login type other than UserName is labelled Facebook.
            RalletecMobileAnalyticsManager.getInstance().SendEvent("PVP_Login", 
                "Login_Screen;"+strLoginType+";"+strUserID+";"+status+";;;;;;;;",string.Empty,
                string.Empty,string.Empty);

        }

        Globals.IsUserLoggedIn = true;
        
        // Storing this for later use
        string accessToken = Globals.PNAccessToken;

        // The push token is registered only when a player came back and a token was already stored
        // in Globals.PNAccessToken.
        if (player != null && !string.IsNullOrEmpty(accessToken))
        {
            // Register for device
            RG_Async.RG_AsyncMultiplayer.Instance.RegisterDeviceToken(accessToken, null);
        }

        // Update Facebook Access Token and Details
        SetAccessToken();       

        // A valid Facebook session on an account not linked with FB_ID starts a link search; the
        // reply decides whether to link, and the social-data branch below is skipped on this pass.
        if (MyFaceBook.Instance.IsSessionValid && !RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinked && !RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinkedWith(FB_ID))
        {
            Debug.Log(" >>>> IsUserNotLoggedIn :: PVP user created and logging out side.....!");
            verifyLinkType = RG_AsyncMultiplayer.RG_Login_Type.Facebook;
            SearchProfiles_FB();          
        }
        else
        {
            // Otherwise the cached social details are pushed and, for Facebook, the account is
            // linked when not yet linked with FB_ID; a successful link replays this method with
            // ALREADY_LOGGED_IN.
            if (socialLoginType != RG_AsyncMultiplayer.RG_Login_Type.None)
            {
                UpdatePlayerSocialData(socialLoginType);

                if (socialLoginType == RG_AsyncMultiplayer.RG_Login_Type.Facebook)
                {
                    if (!RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinkedWith(FB_ID))
                    {
                        RG_Async.RG_AsyncMultiplayer.Instance.LinkFBAccount(FB_ID, FB_Email, FB_PicUrl, "LINK_FB_ACCOUNT");
                    }                    
                }
            }
        }

        
        StartPollingNotification();

        LoadPlayersMultiplierData();
        LoadCompletedLeaguesData();
     
        if (ValidLoginDetails != null && ValidLoginDetails.Count > 0)
        {

            foreach (RG_Async.RG_Login validlogin in ValidLoginDetails) {
             
                if (RG_AsyncMultiplayer.UserName !=  validlogin.userName)
                {
                    // Need ONLY when  there is Profile who had previously same device id 
                    RG_AsyncMultiplayer.Instance.UpdateDeviceID(string.Empty, validlogin.userName, RG_Async.RG_AsyncMultiplayer.RG_Login_Type.UserName, null);
                }                
                
            }   
        }
               

        // On a replayed login with no leagues, upcoming leagues are requested only once the
        // notification poll has run; with leagues, the running-league handler is called directly,
        // which requests upcoming leagues and then the per-league score chain.
        if (tag == "ALREADY_LOGGED_IN")
        {

            RG_Leagues lg = RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues;
            List<RG_League> lglist = RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.leagueList;

            if (lglist.Count == 0)
            {
                if (RG_AsyncMultiplayer.Instance.bNotificationPollCalledOnce)
                {
                    RG_AsyncMultiplayer.Instance.GetUpcomingLeagues_RG(5, "GET_FUTURE_LEAGUES");
                }
            }
            else
            {
                OnGetRunningLeaguesSuccessEvent(lg, lglist, string.Empty);
            }      
        }
    }

    /// <summary>
    /// Copies cached Facebook names, picture and email onto the current player when it is linked
    /// with FB_ID, and sends UpdateProfile only when at least one differs. Empty cached values
    /// neither overwrite nor count as a change, and types other than Facebook change nothing.
    /// Example: same names but a new email sets hasChanged at the email check, so the update
    /// carries both names and the Facebook fields.
    /// </summary>
    private void UpdatePlayerSocialData(  RG_AsyncMultiplayer.RG_Login_Type lType  )
    {
        Debug.Log(" >>>> UpdatePlayerSocialData: " + lType );

        if (RG_AsyncMultiplayer.Instance != null && RG_AsyncMultiplayer.Instance.CurrentPlayer != null)
        {
            RG_Async.RG_Player player = RG_AsyncMultiplayer.Instance.CurrentPlayer;
            bool hasChanged = false;

            switch (lType)
            {

                case RG_AsyncMultiplayer.RG_Login_Type.Facebook:                   
                    
                    if (player.IsFBLinkedWith(AsyncController.FB_ID))
                    {
                        if (!string.IsNullOrEmpty(firstName))
                        {
                            // hasChanged latches: once true, later fields do not recompute it.
                            if (!hasChanged)
                            {
                                hasChanged = (player.firstName != firstName);
                            }
                            player.firstName = string.Empty + firstName;

                        }

                        if (!string.IsNullOrEmpty(lastName))
                        {
                            if (!hasChanged)
                            {
                                hasChanged = (player.lastName != lastName);
                            }
                            player.lastName = string.Empty + lastName;
                        }

                        if (!string.IsNullOrEmpty(FB_PicUrl))
                        {
                            if (!hasChanged)
                            {
                                // Picture changes are detected against player.login.FB_PicUrl
                                // while the new value is written to player.picUrl.
                                hasChanged = (player.login.FB_PicUrl != FB_PicUrl);
                            }
                            player.picUrl = string.Empty + FB_PicUrl;
                        }

                        if (!string.IsNullOrEmpty(FB_Email))
                        {
                            if (!hasChanged)
                            {
                                hasChanged = (player.login.FB_Email != FB_Email);
                            }
                            player.login.FB_Email = string.Empty + FB_Email;

                            player.email = string.Empty + FB_Email;

                            
                        }
                    }
                    
                break;
            }

            if (hasChanged)
            {
                Dictionary<string, string> userAttributes = new Dictionary<string, string>();

                if (!string.IsNullOrEmpty(firstName))
                {
                    userAttributes.Add("firstName", firstName);
                }

                if (!string.IsNullOrEmpty(lastName))
                {
                    userAttributes.Add("lastName", lastName);
                }

                if (lType == RG_AsyncMultiplayer.RG_Login_Type.Facebook)
                {
                    if (!string.IsNullOrEmpty(FB_PicUrl))
                    {
                        userAttributes.Add("FB_PicUrl", FB_PicUrl);
                    }

                    if (!string.IsNullOrEmpty(FB_Email))
                    {
                        userAttributes.Add("FB_Email", FB_Email);
                    }
                }

                RG_AsyncMultiplayer.Instance.UpdateProfile(userAttributes, null);
            }
        }
    }

    /// <summary>
    /// Clears the title screen's in-progress flag so another login can be tried, reports the
    /// failure, and passes the error to HandleServerError unless the message contains E_NO_PROFILE.
    /// LOGIN is one of the tags HandleServerError takes no action for.
    /// </summary>
    private void OnLoginFailureEvent(int errorCode, string errorMsg, string tag)
    {
        TitleScreen.bLoginInprocess = false;
        Debug.Log(" >>>> OnLoginFailureEvent");

        if (Globals.gRGAEnable)
        {          
            
            string strLoginType = string.Empty;
            string strUserID = string.Empty;
            string status = string.Empty;

            if (loginType == RG_AsyncMultiplayer.RG_Login_Type.UserName)
            {
                strLoginType = "Custom";
            }
            else
            {
                strLoginType = "Facebook";
            }

            // Runs after the Custom/Facebook choice, so None ends up with an empty label.
            if (RG_AsyncMultiplayer.RG_Login_Type.None == loginType)
            {
                strLoginType = string.Empty;
            }

            if (string.IsNullOrEmpty(PvPData.Instance.UserName))
            {
                strUserID = string.Empty;
            }
            else
            {
                strUserID = PvPData.Instance.UserName;
            }           

            status = "Fail";

            RalletecMobileAnalyticsManager.getInstance().SendEvent("PVP_Login",
               "Login_Screen;"+strLoginType+";"+strUserID+";"+status+";;;;;;;;", string.Empty,
               string.Empty, string.Empty);
           
        }    

        if (!errorMsg.Contains("E_NO_PROFILE"))
        {
			HandleServerError("LOGIN");
        }
    }
       
    
    /// <summary>
    /// Interprets a profile search using the pending verify flags. With no login created, matches
    /// are collected and either handed to VerifyAccountLinked in link mode or used to log in; with
    /// a login created, link mode verifies the link and a Facebook or Google sign-in checks whether
    /// the current user is among the results. An empty reply links Facebook in link mode or, for a
    /// social sign-in that is not the device-id check, creates an account named after FB_ID.
    /// </summary>
    private void OnSearchProfilesSuccessEvent(List<RG_Async.RG_Login> loginDetails, string tag)
    {
        Debug.Log(" >>>> OnSearchProfilesSuccessEvent");

        if (loginDetails != null && loginDetails.Count > 0)
        {
            if (!RG_AsyncMultiplayer.IsLoginCreated)
            {
                // ValidLoginDetails is reused across searches and emptied first so earlier matches
                // do not carry over.
                if (ValidLoginDetails == null)
                {
                    ValidLoginDetails = new List<RG_Async.RG_Login>();
                }
                else
                {
                    ValidLoginDetails.Clear();
                }

                bool hasFound = false;

                foreach (RG_Async.RG_Login login in loginDetails)
                {
                    // hasFound is reassigned per profile, so after the loop it reflects the last
                    // profile in the list, while ValidLoginDetails holds every match.
                    hasFound = VerifyUser(login, verifyLoginType);

                    if (hasFound)
                    {
                        ValidLoginDetails.Add(login);
                        loginDetail = login;
                    }
                }           

                if (verifyLinkType != RG_AsyncMultiplayer.RG_Login_Type.None)
                {
                    Debug.Log(" >>>> OnSearchProfilesSuccessEvent + VerifyAccountLinked "+ loginDetails.Count);
                    VerifyAccountLinked(loginDetails);
                }
                else
                {
                    if (hasFound)
                    {
                        RG_ExternDeclarations.NativeLog("OnSearchProfilesSuccessEvent " + ValidLoginDetails.Count, RG_ExternDeclarations.LogType.Error);

                        if (verifyLoginType == RG_AsyncMultiplayer.RG_Login_Type.Facebook || verifyLoginType == RG_AsyncMultiplayer.RG_Login_Type.Google)
                        {
                            // Several Facebook matches: the last match's username and display name
                            // become current, and no login is sent here. A single match logs in as
                            // that profile by username after pushing the Facebook details.
                            if (ValidLoginDetails.Count > 1)
                            {
                                PvPData.Instance.UserName = userName = ValidLoginDetails[ValidLoginDetails.Count-1].userName;
                                DisplayName = PvPData.Instance.GetDisplayName(ValidLoginDetails[ValidLoginDetails.Count - 1].userName, ValidLoginDetails[ValidLoginDetails.Count - 1].name, ValidLoginDetails[ValidLoginDetails.Count - 1].Email);
                                                               
                            }
                            else
                            {
                                loginType = RG_AsyncMultiplayer.RG_Login_Type.UserName;

                                PvPData.Instance.UserName = string.Empty + loginDetail.userName;

                                UpdatePlayerSocialData(verifyLoginType);

                                RG_Async.RG_AsyncMultiplayer.Instance.Login(PvPData.Instance.UserName, loginType);
                            }
                        }
                        else // RG_AsyncMultiplayer.RG_Login_Type.UserName
                        {
                            // Device-id and other matches: the last match becomes the current
                            // username, and a login is sent only when a Facebook session is
                            // active, flagged as a returning user whose device id is to be
                            // delinked.
                            if (ValidLoginDetails.Count > 0)
                            {
                                PvPData.Instance.UserName = userName = ValidLoginDetails[ValidLoginDetails.Count - 1].userName;
                                DisplayName = PvPData.Instance.GetDisplayName(ValidLoginDetails[ValidLoginDetails.Count - 1].userName, ValidLoginDetails[ValidLoginDetails.Count - 1].name, ValidLoginDetails[ValidLoginDetails.Count - 1].Email);
                                
                                if (MyFaceBook.Instance.IsSessionValid)
                                {
                                    isReturningUser = bDelinkDeviceID = true;
                                    RG_AsyncMultiplayer.RG_Login_Type lt = RG_AsyncMultiplayer.RG_Login_Type.UserName;
                                    RG_Async.RG_AsyncMultiplayer.Instance.Login(userName, lt);
                                }
                            }
                        }
                    }
                }

            }
            else
            {
                // With a login already created, only the link check or the social membership check
                // runs; hasFound is true when the logged-in username is among the results.
                bool hasFound = false;

                Debug.Log(" >>>> ------!!!------verifyLinkType: " + verifyLinkType + "verifyLoginType: " + verifyLoginType);

                if (verifyLinkType != RG_AsyncMultiplayer.RG_Login_Type.None)
                {
                    VerifyAccountLinked(loginDetails);
                }
                else if (verifyLoginType != RG_AsyncMultiplayer.RG_Login_Type.None)
                {

                    if (verifyLoginType == RG_AsyncMultiplayer.RG_Login_Type.Facebook || verifyLoginType == RG_AsyncMultiplayer.RG_Login_Type.Google)
                    {
                        foreach (RG_Async.RG_Login login in loginDetails)
                        {
                            if (!string.IsNullOrEmpty(login.userName) && RG_Async.RG_AsyncMultiplayer.UserName == login.userName)
                            {
                                hasFound = true;
                                break;
                            }
                        }

                        CheckSocialCondition(hasFound, loginDetails.Count);
                    }
                   
                }
            }
        }
        else
        {
            Debug.Log(" >>>> No Matches Found: " + verifyLinkType);
            // No profile carries this Facebook id, so it is linked to the current account and the
            // cached details are pushed to the player.
            if( verifyLinkType != RG_AsyncMultiplayer.RG_Login_Type.None)
            {
                if (verifyLinkType == RG_AsyncMultiplayer.RG_Login_Type.Facebook)
                {
                    Debug.Log(" >>>> RG_AsyncMultiplayer.Instance.LinkFBAccount: " + FB_ID);
                    RG_Async.RG_AsyncMultiplayer.Instance.LinkFBAccount(FB_ID, FB_Email, FB_PicUrl);

                }

                UpdatePlayerSocialData(verifyLinkType);

                verifyLinkType = RG_AsyncMultiplayer.RG_Login_Type.None;


            }
            else
            {
                Debug.Log(" >>>> bInitialLoginCheck :" + bInitialLoginCheck);

                // An empty reply to the device-id check is ignored; only a social sign-in with no
                // matching profile reaches account creation.
                if (!bInitialLoginCheck)
                {
                    Debug.Log(" >>>> verifyLoginType :" + verifyLoginType);

                    if (verifyLoginType == RG_AsyncMultiplayer.RG_Login_Type.Facebook || verifyLoginType == RG_AsyncMultiplayer.RG_Login_Type.Google)
                    {

                        Debug.Log(" >>>> RG_AsyncMultiplayer.IsLoginCreated :" + RG_AsyncMultiplayer.IsLoginCreated);

                        if (!RG_AsyncMultiplayer.IsLoginCreated)
                        {
                            // The new account takes FB_ID as its username, so CreateLogin's 3–20
                            // character rule applies to that id.
                            PvPData.Instance.UserName = AsyncController.FB_ID;

                            DisplayName = PvPData.Instance.GetDisplayName(AsyncController.FB_ID, firstName, FB_Email);

                            CreateLogin();
                        }
                        else
                        {
                            CheckSocialCondition(false, 0);
                        }
                    }
                }
            }
        }

        // Cleared on every reply path, empty results included, so the next search must set the
        // flags again.
        bInitialLoginCheck = false;
        verifyLoginType = RG_AsyncMultiplayer.RG_Login_Type.None;
        verifyLinkType = RG_AsyncMultiplayer.RG_Login_Type.None;
    }


    /// <summary>
    /// Checks whether the social account being linked already belongs to the current user. A
    /// profile whose username equals PvPData's counts as a match and refreshes the social data.
    /// With no match while linking Facebook, the id sits on other profiles: the local session and
    /// cache are cleared, isFBlinked is set and login success replays without linking. Null or
    /// empty lists do nothing.
    /// </summary>
    private void VerifyAccountLinked(List<RG_Async.RG_Login> loginDetails)
    {
        
        Debug.Log(" >>>> VerifyAccountLinked: " );
        if (loginDetails != null && loginDetails.Count > 0)
        {
            if (verifyLinkType != RG_AsyncMultiplayer.RG_Login_Type.None)
            {

                if (verifyLinkType == RG_AsyncMultiplayer.RG_Login_Type.Facebook || verifyLinkType == RG_AsyncMultiplayer.RG_Login_Type.Google)
                {
                    Debug.Log(" >>>> verifyLinkType: ");
                    bool hasFound = false;

                    foreach (RG_Async.RG_Login login in loginDetails)
                    {
                        Debug.Log(" >>>> PvpFightData.Instance userName : " + PvPData.Instance.UserName + " userName : " + login.userName);
                        if (!string.IsNullOrEmpty(login.userName) && PvPData.Instance.UserName == login.userName)
                        {
                            hasFound = true;                            
                            UpdatePlayerSocialData(verifyLinkType);

                            break;
                            
                        }
                    }

                    if (hasFound) { 

                        // User already exists
                        if (bIsLogingToFB)
                        {
                             Debug.Log(" >>>> ----> Profile Matched : Syncronizing data.............!");
						     bIsLogingToFB = false;
                        }

                    }
                    else
                    {                        
						if (verifyLinkType == RG_AsyncMultiplayer.RG_Login_Type.Facebook)
						{
                            FBLogout();
                            isFBlinked = true;
                            OnLoginSuccessEvent(RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer, "ALREADY_LOGGED_IN");
						}
                    }
                }
            }
            
        }
    }

    /// <summary>
    /// Acts on a social sign-in made while already logged in. A match with the account linked to
    /// FB_ID refreshes social data, no profiles at all sends LinkFBAccount, and profiles found
    /// without the current user drops the Facebook session. It relies on verifyLoginType still
    /// holding the sign-in type, which holds because the search handler clears the flags only after
    /// calling it.
    /// </summary>
    private void CheckSocialCondition(bool bMatched, int profilesFound)
    {
        Debug.Log(" >>>> CheckSocialCondition bMatched " + bMatched.ToString() + " profilesFound "+  profilesFound);

        if (RG_AsyncMultiplayer.IsLoginCreated)
        {
            if (verifyLoginType != RG_AsyncMultiplayer.RG_Login_Type.None)
            {
                if (bMatched && profilesFound > 0)
                {
                    Debug.Log(" >>>> bMatched && profilesFound ");
                    if (verifyLoginType == RG_AsyncMultiplayer.RG_Login_Type.Facebook)
                    {
                        if (RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinkedWith(FB_ID))
                        {
                            UpdatePlayerSocialData(verifyLoginType);
                            Debug.Log(" >>>> --------------UpdatePlayerSocialData");
                        }
                    }
                }
                else if (!bMatched && profilesFound == 0)
                {
                    Debug.Log(" >>>> !--bMatched && profilesFound == 0 ");
                    // LinkFBAccount
                    if (verifyLoginType  == RG_AsyncMultiplayer.RG_Login_Type.Facebook)
                    {
                        if (RG_AsyncMultiplayer.Instance.CurrentPlayer.IsFBLinked)
                        {
                            Debug.Log(" >>>> !--bMatched &&  Auto Linking Logic  TRUE");
                            RG_Async.RG_AsyncMultiplayer.Instance.LinkFBAccount(FB_ID, FB_Email, FB_PicUrl);
                        }
                        else
                        {
                            Debug.Log(" >>>> !--bMatched &&  Auto Linking Logic  FALSE");
                            RG_Async.RG_AsyncMultiplayer.Instance.LinkFBAccount(FB_ID, FB_Email, FB_PicUrl);
                        }
                    }
                }
                else if (!bMatched && profilesFound > 0)
                {
                    Debug.Log(" >>>> !-!bMatched && profilesFound > 0 ");
                    if (verifyLoginType  == RG_AsyncMultiplayer.RG_Login_Type.Facebook)
                    {
                        // Invalid login condition for now
                        // Unlink from PVP
                        FBLogout();
                    }

                }

            }
        }
    }

    
   

    /// <summary>
    /// A failed search only clears the pending flags, so the login or link attempt ends; a retry
    /// needs a fresh search with the flags set again.
    /// </summary>
    private void OnSearchProfilesFailureEvent(int errorCode, string errorMsg, string tag)
    {
        Debug.Log(" >>>> OnSearchProfilesFailureEvent");
        bInitialLoginCheck = false;
        verifyLoginType = RG_AsyncMultiplayer.RG_Login_Type.None;
        verifyLinkType = RG_AsyncMultiplayer.RG_Login_Type.None;
    }

    /// <summary>
    /// Running leagues arrived: the rewards config is read, PvPData checks for new leagues, and
    /// GetUpcomingLeagues_RG is called with 5; the future-league reply then starts the score chain.
    /// The failure path requests upcoming leagues as well so the screen flow still continues.
    /// </summary>
    private void OnGetRunningLeaguesSuccessEvent(RG_Async.RG_Leagues leagues, List<RG_Async.RG_League> list, string tag)
    {
        Debug.Log(" >>>> OnGetRunningLeaguesSuccessEvent");
        getRewardsData(PvPData.rewConfig);
        PvPData.Instance.CheckForNewLeague();
        RG_Async.RG_AsyncMultiplayer.Instance.GetUpcomingLeagues_RG(5, "GET_FUTURE_LEAGUES");
    }

    private void OnGetRunningLeaguesFailureEvent(int error_code, string error, string tag)
    {
        Debug.Log(" >>>> OnGetRunningLeaguesFailureEvent");
        HandleServerError("GET_LEAGUES");
        RG_Async.RG_AsyncMultiplayer.Instance.GetUpcomingLeagues_RG(5, "GET_FUTURE_LEAGUES");
    }

    /// <summary>
    /// Stores the returned users on PvPController, generates opponents from them and moves the UI:
    /// from robot selection on to opponent selection, or a refresh of an open opponent selection. A
    /// null list only logs.
    /// </summary>
    private void OnGetUsersSuccessEvent(List<RG_Async.RG_User> users, string tag)
    {
        Debug.Log(" >>>> OnGetUsersSuccessEvent().....!");

		if (users != null) {
            foreach (RG_Async.RG_User user in users)
            {
                Debug.Log(" >>>> User Disp Name :" + user.name);
                Debug.Log(" >>>> User Name :" + user.userName);
                Debug.Log(" >>>> Rank :" + user.profileScores.rank);
                Debug.Log(" >>>> Level :" + user.profileScores.level);
                Debug.Log(" >>>> Geolocation (County):" + user.profileScores.country);
            }
            PvPController.Instance.Userlist = users;
            PvPController.Instance.GenrateOpponents(PvPController.Instance.Userlist);            

            if (m_objPVPController != null && m_objPVPController.sCurrentScreen == "pvp_robot_selection_screen")
            {
                m_objPVPController.ShowScreen("pvp_opponent_selection_screen");
            }
            else if (m_objPVPController != null && m_objPVPController.sCurrentScreen == "pvp_opponent_selection_screen")
            {
                m_objPVPController.m_objPVPOpponentSelectionScreen.UpdateOpponentSection();
            }
            
        }
        else
        {
            Debug.LogError(" >>>> OnGetUsersSuccessEvent users nullXXXXXXXXX");
        }
    }

    private void OnGetUsersFailureEvent(int errorCode, string errorMsg, string tag)
    {
        Debug.Log(" >>>> OnGetUsersFailureEvent");
    }

    private void OnLeaguesStartedEvent(RG_Async.RG_Leagues objLeages, List<RG_Async.RG_League> objLeageList, string tag)
    {
        Debug.Log(" >>>> OnLeaguesStartedEvent().........!");
    }

    /// <summary>
    /// Adds newly completed league ids to PvPData's bounded history, evicting the oldest at index 0
    /// once MAX_COMPLETED_LEAGUE is reached, uploads it, and when the current league is among them
    /// returns the UI to league selection after closing open popups. Example with a maximum of 3,
    /// history [a,b,c] and completed [c,d]: c is already present, d evicts a, giving [b,c,d].
    /// </summary>
    private void OnLeaguesCompletedEvent(RG_Async.RG_Leagues objLeages, List<RG_Async.RG_League> objLeageList, string tag)
    {
        Debug.Log(" >>>> OnLeaguesCompletedEvent().........!");

        // At or above the limit every new id evicts one entry, so the count stays the same; below
        // it, ids are appended until the limit and eviction starts from there.
        if (PvPData.Instance.CompletedLeagueList.Count >= PvPData.Instance.MAX_COMPLETED_LEAGUE)
        {
            foreach (RG_Async.RG_League league in objLeageList)
            {
                if (!PvPData.Instance.CompletedLeagueList.Contains(league.id))
                {
                    PvPData.Instance.CompletedLeagueList.RemoveAt(0);
                    PvPData.Instance.CompletedLeagueList.Add(league.id);

                }
            }
        }
        else
        {
            foreach (RG_Async.RG_League league in objLeageList)
            {
                if (PvPData.Instance.CompletedLeagueList.Count < PvPData.Instance.MAX_COMPLETED_LEAGUE)
                {
                    if (!PvPData.Instance.CompletedLeagueList.Contains(league.id))
                    {
                        PvPData.Instance.CompletedLeagueList.Add(league.id);

                    }
                }
                else
                {
                    if (!PvPData.Instance.CompletedLeagueList.Contains(league.id))
                    {
                        PvPData.Instance.CompletedLeagueList.RemoveAt(0);
                        PvPData.Instance.CompletedLeagueList.Add(league.id);

                    }
                }
            }
        }

        UpdatePlayerAttributes();


        if (RG_AsyncMultiplayer.Instance.CurrentLeague != null)
        {
            Debug.Log("RG_AsyncMultiplayer.Instance.CurrentLeague.id " + RG_AsyncMultiplayer.Instance.CurrentLeague.id);
            foreach (RG_Async.RG_League league in objLeageList)
            {
                if (league.id == RG_AsyncMultiplayer.Instance.CurrentLeague.id)
                {
                    if (m_objPVPController != null && m_objPVPController.sCurrentScreen != "NONE" && m_objPVPController.sCurrentScreen != "pvp_league_selection_screen")
                    {
                        if (m_objPVPController.currentPopUpType != ePopupType.NONE)
                        {
                            m_objPVPController.HideCustomPopUp(m_objPVPController.currentPopUpType);
                        }

                        if (m_objPVPController.obj_PopupMessageScreen != null)
                        {
                            m_objPVPController.obj_PopupMessageScreen.ClosePopUpMessage();
                        }

                        m_objPVPController.ShowScreen("pvp_league_selection_screen");
                    }
                    else if (m_objPVPController != null && m_objPVPController.sCurrentScreen == "NONE")
                    {
                        m_objPVPController.ShowScreen("pvp_league_selection_screen");
                    }
                }

                // Inside the loop for every completed league: a reward popup showing that league
                // on the league selection screen is closed.
                if (m_objPVPController != null && m_objPVPController.sCurrentScreen == "pvp_league_selection_screen" && Globals.bIsCustomPopUpActive && m_objPVPController.GetPvPRewardPopupPtr() != null && m_objPVPController.currentPopUpType == ePopupType.PVP_REWARD_POPUP && m_objPVPController.GetPvPRewardPopupPtr().m_League.id == league.id)
                {
                    m_objPVPController.HideCustomPopUp(m_objPVPController.currentPopUpType);
                }
            }
        }    

    }

    private void OnGetProfileScoresSuccessEvent(RG_Async.RG_ProfileScores scores, string tag)
    {
        Debug.Log(" >>>> OnGetProfileScoresSuccessEvent().........!");
    }
    private void OnGetProfileScoresFailureEvent(int error_code, string error, string tag)
    {
        Debug.Log(" >>>> OnGetProfileScoresFailureEvent().........!error :" + error);
    }

    /// <summary>
    /// Once a session is accepted, the player's score on the current league's first leaderboard is
    /// fetched under GET_MY_GAMESCORE_SCORE_SUBMIT, which replaces the cached score for that
    /// league; an open result screen also shows milestone rewards.
    /// </summary>
    private void OnSendSessionSuccessEvent(RG_Async.RG_Session session, int index, string tag)
    {
        Debug.Log(" >>>> OnSendSessionSuccessEvent().........!");

        RG_Async.RG_AsyncMultiplayer.Instance.GetMyGameScores( RG_AsyncMultiplayer.Instance.CurrentLeague.leaderboardConfigs[0].id  , "GET_MY_GAMESCORE_SCORE_SUBMIT");

		if (m_objPVPController != null && m_objPVPController.sCurrentScreen == "pvp_result_screen" && m_objPVPController.m_objPVPResultScreen != null)
		{
			m_objPVPController.m_objPVPResultScreen.ShowMileStoneReward();
		}
    }

    /// <summary>
    /// Routes to HandleServerError with the session tag, which opens the result screen's offline
    /// popup when that screen exists.
    /// </summary>
    private void OnSendSessionFailureEvent(int error_code, string error, string tag)
    {
        Debug.Log(" >>>> OnSendSessionFailureEvent().........!");
        HandleServerError("RESULT_SESSION_DATA");
    }

    private void OnUpdateExistingLeaguesSuccessEvent(Dictionary<string, string> table, string status)
    {
        Debug.Log(" >>>> OnUpdateExistingLeaguesSuccessEvent............!");
    }

    private void OnUpdateExistingLeaguesFailureEvent(int i , string str , string strq)
    {
        Debug.Log(" >>>> OnUpdateExistingLeaguesFailureEvent............!");
    }

    /// <summary>
    /// Hands the nearby scores to the reward popup, caches the player's own entry under the popup's
    /// league id, replacing any earlier one, and shows the popup. Without the UI handle or a popup
    /// the scores are dropped.
    /// </summary>
    private void OnGetNearByGameScoresSuccessEvent(RG_Async.RG_GameScores gameScores, string tag)
    {
        Debug.Log(" >>>> OnGetNearByGameScoresSuccessEvent");
        Debug.Log(" >>>> OnGetNearByGameScoresSuccessEvent().........! tag :" + tag);
        Debug.Log(" >>>> gameScores :" + gameScores);
        Debug.Log(" >>>> gameScores.global :" + gameScores.global);
                        
        if (m_objPVPController != null)
        {
            PvPLeagueRewardPopup pvpPopup = m_objPVPController.GetPvPRewardPopupPtr();
            if (pvpPopup != null)
            {
                pvpPopup.m_objGameScore = gameScores;

                if (PvPData.Instance.m_objLeagueGameScores.ContainsKey(pvpPopup.m_League.id))
                {
                    PvPData.Instance.m_objLeagueGameScores[pvpPopup.m_League.id] = gameScores.you;
                }
                else
                {
                    PvPData.Instance.m_objLeagueGameScores.Add(pvpPopup.m_League.id, gameScores.you);
                }

                m_objPVPController.ShowCustomPopUp(ePopupType.PVP_REWARD_POPUP);
            }
        }
    }

    private void OnGetNearByGameScoresFailureEvent(int error_code, string error, string tag)
    {
        Debug.Log(" >>>> OnGetNearByGameScoresFailureEvent");
    }

    private void OnGetProfileSuccessEvent(RG_Async.RG_User user, string tag)
    {
        Debug.Log(" >>>> OnGetProfileSuccessEvent");
    }

    private void OnGetProfileFailureEvent(int error_code, string error, string tag)
    {
        Debug.Log(" >>>> OnGetProfileFailureEvent");
    }   

    /// <summary>
    /// One step of a sequential fetch of completed-league details under
    /// GET_MY_INFO_COMPLEATED_LEAGUES: each success stores the league, asks PvPData for the next
    /// index from the current counter, and either requests that league or, at -1, starts the
    /// completed-league score chain at index 0. Other tags are ignored.
    /// </summary>
    private void OnGetLeagueInfoSuccessEvent(RG_Async.RG_League league, string tag)
    {
        Debug.Log(" >>>> OnGetLeagueInfoSuccessEvent " + tag);

        if (tag == "GET_MY_INFO_COMPLEATED_LEAGUES")
        {
            PvPData.Instance.CompletedLeagueInfo.Add(league);
            PvPData.Instance.FetchCompleteLeagueInfoCnt = PvPData.Instance.GetNextCompletedLeagueInfoIndex(PvPData.Instance.FetchCompleteLeagueInfoCnt);

            if (PvPData.Instance.FetchCompleteLeagueInfoCnt == -1)
            {
                if (PvPData.Instance.CompletedLeagueInfo.Count >= 1)
                {
                    iFetchedGameScoreCnt = 0;
                    RG_AsyncMultiplayer.Instance.GetMyGameScores(PvPData.Instance.CompletedLeagueInfo[iFetchedGameScoreCnt].leaderboardConfigs[0].id, "GET_MY_GAMESCORE_COMPLETED_LEAGUES");
                }
                else
                {
                    Debug.LogError("Show Compleated Leagues ............");
                }
            }
            else
            {
                RG_AsyncMultiplayer.Instance.GetLeagueInfo(PvPData.Instance.CompletedLeagueList[PvPData.Instance.FetchCompleteLeagueInfoCnt], "GET_MY_INFO_COMPLEATED_LEAGUES");
            }
        }
    }

    private void OnGetLeagueInfoFailureEvent(int error_code, string error_str, string tag)
    {
        Debug.LogError("OnGetLeagueInfoFailureEvent..................!");

        if (tag == "GET_MY_INFO_COMPLEATED_LEAGUES")
        {
            // Passes counter + 1 to GetNextCompletedLeagueInfoIndex, one further than the success
            // path, and then continues the same chain; when it has ended with at least one league
            // stored, the score chain starts.
            PvPData.Instance.FetchCompleteLeagueInfoCnt = PvPData.Instance.GetNextCompletedLeagueInfoIndex(PvPData.Instance.FetchCompleteLeagueInfoCnt + 1);

            if (PvPData.Instance.FetchCompleteLeagueInfoCnt != -1)
            {
                RG_AsyncMultiplayer.Instance.GetLeagueInfo(PvPData.Instance.CompletedLeagueList[PvPData.Instance.FetchCompleteLeagueInfoCnt], "GET_MY_INFO_COMPLEATED_LEAGUES");
            }
            else if (PvPData.Instance.CompletedLeagueInfo.Count >= 1)
            {
                iFetchedGameScoreCnt = 0;
                RG_AsyncMultiplayer.Instance.GetMyGameScores(PvPData.Instance.CompletedLeagueInfo[iFetchedGameScoreCnt].leaderboardConfigs[0].id, "GET_MY_GAMESCORE_COMPLETED_LEAGUES");
            }
        }
    }

    /// <summary>
    /// Stores upcoming leagues on PvPData, then continues to the running-league score chain or,
    /// with none running, to the last PvP screen.
    /// </summary>
    private void OnGetFutureLeaguesSuccessEvent(RG_Async.RG_Leagues leagues, List<RG_Async.RG_League> list, string tag)
    {
        Debug.Log(" >>>> OnGetFutureLeaguesSuccessEvent.................. UpComingLeagues count :" + list.Count);

        for (int i = 0; i < list.Count; i++)
        {
            Debug.Log(" >>>> League id :" + list[i].id);
            Debug.Log(" >>>> League name :" + list[i].name);
        }

        PvPData.Instance.FutureLeagues = list;

        FetchRunningLeagueScoresOrShowScreen(tag);
    }

    /// <summary>
    /// On failure the earlier FutureLeagues list is kept but pruned to entries still UpComing,
    /// walking backward so RemoveAt does not shift entries not yet visited.
    /// </summary>
    private void OnGetFutureLeaguesFailureEvent(int error_code, string error_str, string tag)
    {
        Debug.Log(" >>>> OnGetFutureLeaguesFailureEvent..................");

        for (int i = PvPData.Instance.FutureLeagues.Count - 1; i >= 0; i--)
        {
            if (PvPData.Instance.FutureLeagues[i].Status != RG_AsyncMultiplayer.RG_LeagueStatus.UpComing)
            {
                PvPData.Instance.FutureLeagues.RemoveAt(i);
            }
        }

        FetchRunningLeagueScoresOrShowScreen(tag);
    }

    /// <summary>
    /// With running leagues, starts fetching the player's score for each from index 0 on its first
    /// leaderboard; the chain ends in OnGetMyGameScoreSuccessEvent, which shows the screen. Without
    /// running leagues the screen is shown directly, but only for the GET_FUTURE_LEAGUES tag.
    /// </summary>
    private void FetchRunningLeagueScoresOrShowScreen(string tag)
    {
        if (RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues.Count > 0)
        {
            iFetchedGameScoreCnt = 0;
            RG_AsyncMultiplayer.Instance.GetMyGameScores(RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues[iFetchedGameScoreCnt].leaderboardConfigs[0].id, "GET_MY_GAMESCORE_RUNNUING_LEAGUES");
        }
        else if (tag == "GET_FUTURE_LEAGUES")
        {
            ShowLastPvPScreen();
        }
    }

    /// <summary>
    /// When no PvP screen is showing, restores the screen saved in Globals.LastScreenInfo, clearing
    /// it so it is used once, or falls back to league selection; a league selection screen is
    /// refreshed in both cases.
    /// </summary>
    private void ShowLastPvPScreen()
    {
        if (m_objPVPController != null && m_objPVPController.sCurrentScreen == "NONE")
        {
            if (Globals.LastScreenInfo.CurrentScreen != null && Globals.LastScreenInfo.CurrentScreen != "NONE")
            {
                m_objPVPController.sCurrentScreen = Globals.LastScreenInfo.CurrentScreen;
                Globals.LastScreenInfo.CurrentScreen = string.Empty;
            }
            else
            {
                m_objPVPController.sCurrentScreen = "pvp_league_selection_screen";
            }

            m_objPVPController.ShowScreen(m_objPVPController.sCurrentScreen);
        }

        if (m_objPVPController != null && m_objPVPController.sCurrentScreen == "pvp_league_selection_screen" && m_objPVPController.m_objPVPLeagueSelectionScreen != null)
        {
            m_objPVPController.m_objPVPLeagueSelectionScreen.RefreshScreen();
        }
    }

    /// <summary>
    /// Handles three score chains by tag. Running and completed chains store the score under the
    /// league at iFetchedGameScoreCnt only when none is cached, advance the cursor and request the
    /// next league's first leaderboard until the list ends. Example with three running leagues:
    /// replies arrive for 0, 1 and 2; after the third the cursor resets to 0, bIsAyncPluginReady is
    /// set and the last screen is shown. The score-submit tag replaces the current league's entry.
    /// </summary>
    private void OnGetMyGameScoreSuccessEvent(RG_Async.RG_GameScore score, string tag)
    {
        Debug.Log(" >>>> OnGetMyGameScoreSuccessEvent" + score.id);

        if (tag == "GET_MY_GAMESCORE_RUNNUING_LEAGUES")
        {
            List<RG_Async.RG_League> runningLeagues = RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues;

            if (!PvPData.Instance.m_objLeagueGameScores.ContainsKey(runningLeagues[iFetchedGameScoreCnt].id))
            {
                PvPData.Instance.m_objLeagueGameScores.Add(runningLeagues[iFetchedGameScoreCnt].id, score);
            }

            iFetchedGameScoreCnt++;

            if (iFetchedGameScoreCnt < runningLeagues.Count)
            {
                RG_AsyncMultiplayer.Instance.GetMyGameScores(runningLeagues[iFetchedGameScoreCnt].leaderboardConfigs[0].id, "GET_MY_GAMESCORE_RUNNUING_LEAGUES");
            }
            else
            {
                iFetchedGameScoreCnt = 0;
                bIsAyncPluginReady = true;
                ShowLastPvPScreen();
            }
        }
        else if (tag == "GET_MY_GAMESCORE_COMPLETED_LEAGUES")
        {
            List<RG_Async.RG_League> completedLeagues = PvPData.Instance.CompletedLeagueInfo;

            if (!PvPData.Instance.m_objLeagueGameScores.ContainsKey(completedLeagues[iFetchedGameScoreCnt].id))
            {
                PvPData.Instance.m_objLeagueGameScores.Add(completedLeagues[iFetchedGameScoreCnt].id, score);
            }

            iFetchedGameScoreCnt++;

            if (iFetchedGameScoreCnt < completedLeagues.Count)
            {
                RG_AsyncMultiplayer.Instance.GetMyGameScores(completedLeagues[iFetchedGameScoreCnt].leaderboardConfigs[0].id, "GET_MY_GAMESCORE_COMPLETED_LEAGUES");
            }
            else
            {
                iFetchedGameScoreCnt = 0;

                if (m_objPVPController != null && m_objPVPController.sCurrentScreen == "pvp_league_selection_screen" && m_objPVPController.m_objPVPLeagueSelectionScreen != null)
                {
                    m_objPVPController.m_objPVPLeagueSelectionScreen.ShowCompletedLeagues();
                }
            }
        }
        else if (tag == "GET_MY_GAMESCORE_SCORE_SUBMIT")
        {
            string currentLeagueId = RG_AsyncMultiplayer.Instance.CurrentLeague.id;

            if (!PvPData.Instance.m_objLeagueGameScores.ContainsKey(currentLeagueId))
            {
                PvPData.Instance.m_objLeagueGameScores.Add(currentLeagueId, score);
            }
            else
            {
                PvPData.Instance.m_objLeagueGameScores[currentLeagueId] = score;
            }
        }
    }

    /// <summary>
    /// Only logs; no next request is sent, so an interrupted chain stops here and does not set
    /// bIsAyncPluginReady.
    /// </summary>
    private void OnGetMyGameScoreFailureEvent(int error_code, string error_str, string tag)
    {
        Debug.LogError(" >>>> OnGetMyGameScoreFailureEvent " + iFetchedGameScoreCnt + " Show retry popup");
    }

    /// <summary>
    /// Grants end-of-league rewards to entries not yet rewarded. For a player entry that played, it
    /// caches the score, finds the rank reward box from rank and leaderboard size, pushes each item
    /// to the inbox when eligible and sends analytics; then the final day's daily reward is pushed
    /// when the league expired under a day ago, and the local league data is removed. Entries
    /// without a player entry are marked rewarded too. Attributes upload once after the loop.
    /// </summary>
    private void OnCanProcessLeagueRewards(List<RG_Async.RG_LeagueRewardData> rewardedLeagues)
    {
        Debug.Log("Here in OnCanProcessLeagueRewards.............!");
        if (rewardedLeagues != null && rewardedLeagues.Count > 0)
        {          

            foreach (RG_Async.RG_LeagueRewardData objX in rewardedLeagues)
            {
                if (!objX.bIsRewarded)
                {
                    if (objX.you != null)
                    {
                        Debug.Log("LeagueRewards " + objX.league.id + " " + objX.you.score);
                        Debug.Log("you component is not Null in leaderboard......!");
                        int deltaScore = 0;
                        if (objX.you.DidPlayed)
                        {
                            deltaScore = (int)objX.you.delta.Value;
                            long total_leaderboard_entries = objX.league.leaderboardConfigs[0].totalEntries;
                            long localRank = objX.you.rank;                            
                            
                            Debug.LogError("############################################################### total_leaderboard_entries " + total_leaderboard_entries);

                            if (!PvPData.Instance.m_objLeagueGameScores.ContainsKey(objX.league.id))
                            {
                                PvPData.Instance.m_objLeagueGameScores.Add(objX.league.id, objX.you);
                            }

                            RewardBox rankRewardItem = PvPController.Instance.GetRankRewardBoxItemByRank(localRank, total_leaderboard_entries, objX.league);
                            if (rankRewardItem != null && PvPController.Instance.IsEligibleForRankedRwd(objX.league, (int)objX.you.score))
                            {                                
                                    string rankHeadingText = GetRankRewardHeadingText(rankRewardItem);
                                    foreach (RewardItem rewardItem in rankRewardItem.m_rewardItems)
                                    {

                                        // Core rewards take the robot core name from
                                        // SmartRewardSystem, trimmed and lowercased, before they
                                        // are pushed.
                                        if (rewardItem.m_type == eRewardType.Core)
                                        {
                                            rewardItem.m_name = SmartRewardSystem.Instance.GetRobotCoreName().Trim().ToLower();
                                        }
                                
                                    Globals.PushRewardToInBox(rewardItem.m_type,rewardItem.m_name, rewardItem.m_quantity, Globals.GetRewardItemName(rewardItem), string.Format(BaseScreen.GetValueText("rank_reward_disc_text"), localRank, objX.league.name));

                                    if (Globals.gRGAEnable)
                                        {
                                        RewardDiscription rewardDisc =  rewardItem.GetRewadDiscription();
                                        Globals.SendRGA("Rank_Reward", objX.league.id, rankHeadingText, rewardItem.m_type.ToString(), rewardItem.m_name, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,rewardDisc.sourceStr,rewardDisc.rgaId,rewardDisc.qty,rewardDisc.balance);
                                        }
                                    }
                                }

                                if (Globals.gRGAEnable)
                                {
                                    string progStatus = PvPController.Instance.IsEligibleForRankedRwd(objX.league, (int)objX.you.score) ? "Lock" : "Unlock";
                                    Globals.SendRGA("Leaderboard", objX.league.id, progStatus, localRank.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                                }
                        }

                        // The flag lives on the entry itself, so a later call given the same list
                        // objects skips it.
                        objX.bIsRewarded = true;


                        Debug.LogError("OnCanProccessLeagueRewards() :: milestoneRewards :");

                        if (PvPData.Instance.LeagueData != null && PvPData.Instance.LeagueData.ContainsKey(objX.league.id))
                        {                            
                            // The daily key is the league's last day index: for a 7-day league,
                            // DailyScore key 6 is looked up, and the reward is pushed only when
                            // that day was recorded.
                            if (PvPController.Instance.GetDaysAfterLeagueExpiered(objX.league) < 1 && PvPData.Instance.LeagueData[objX.league.id].DailyScore.ContainsKey(PvPController.Instance.GetTotalLeagesDays(objX.league) - 1))
                            {
                                int dailyKey = PvPData.Instance.LeagueData[objX.league.id].DailyScore[PvPController.Instance.GetTotalLeagesDays(objX.league) - 1];
                                PvPController.Instance.PushDailyRewardToInbox(objX.league, dailyKey, PvPController.Instance.GetTotalLeagesDays(objX.league));
                            }  
                                                     

                            // Local league data is removed for every processed entry found in
                            // LeagueData, whether or not a daily reward was pushed.
                            PvPData.Instance.LeagueData.Remove(objX.league.id);
                        }                        
                    }
                    else
                    {
                        objX.bIsRewarded = true;
                        Debug.LogError("Error : you component is Null in leaderboard......!");
                    }
                }
            }

            UpdatePlayerAttributes();
        }
    }

    /// <summary>
    /// Builds the rank heading from the box id. Ids starting with Rank become "Rank n", ids ending
    /// in per become "TOPn", and others are split on - into a range, each number taken through
    /// Globals.ConvertToInt: Rank3 gives Rank 3, 10per gives TOP10, 4-10 gives 4 To 10.
    /// </summary>
    private string GetRankRewardHeadingText(RewardBox rankRewardItem)
    {
        string txt = rankRewardItem.m_boxID;

        
         if (txt.StartsWith("Rank"))
         {
             string strVal = txt.Replace("Rank", string.Empty);
             int valR = Globals.ConvertToInt(strVal);
             txt = string.Format("Rank {0}",valR) ;
         }
         else if (txt.EndsWith("per"))
         {
             string strVal = txt.Replace("per", string.Empty);
             int valR = Globals.ConvertToInt(strVal);
             txt = string.Format("TOP{0}", valR);
         }
         else
         {
             string[] rankVals = Globals.Split(txt, "-",false);
             int val1 = Globals.ConvertToInt(rankVals[0]);
             int val2 = Globals.ConvertToInt(rankVals[1]);
             txt = string.Format("{0} To {1}",val1,val2);
         }
         

        return txt;
    }

    private void OnRestoreProgression(bool isSuccess, Dictionary<string, object> data, string errorMsg, string tag)
    {
        Debug.Log(" >>>> OnRestoreProgression" + isSuccess);
    }   

    private void OnUpdatePlayerSavedData(bool isSuccess, string tag)
    {
        Debug.Log(" >>>> OnUpdatePlayerSavedData" + isSuccess);
    }  

    /// <summary>
    /// Profile scores saved: opponents are requested next with PvPData's MAX_OPPONENTS under
    /// GET_USERS, which leads to OnGetUsersSuccessEvent.
    /// </summary>
    private void OnUpdateProfileScoresSuccessEvent(RG_Async.RG_ProfileScores scores, string tag)
    {
        Debug.Log("OnUpdateProfileScoresSuccessEvent().........!");

        RG_AsyncMultiplayer.Instance.GetUsers( PvPData.Instance.MAX_OPPONENTS, null , "GET_USERS");
    }
    private void OnUpdateProfileScoresFailureEvent(int error_code, string error, string tag)
    {
        Debug.Log("OnUpdateProfileScoresFailureEvent()......... Error :" + error);
    }   

    private void OnGetUserSavedDataSuccessEvent(RG_Async.RG_User user, Dictionary<string, object> data, string tag)
    {
        Debug.Log(" >>>> OnGetUserSavedDataSuccessEvent");
    }

    private void OnGetUserSavedDataFailureEvent(int error_code, string error_str, string tag)
    {
        Debug.Log(" >>>> OnGetUserSavedDataFailureEvent");
    }

    private void OnUpdatePlayerSavedDataSuccessEvent(RG_Async.RG_User user, Dictionary<string, object> data, string tag)
    {
        Debug.Log(" >>>> OnUpdatePlayerSavedDataSuccessEvent");
    }

    private void OnUpdatePlayerSavedDataFailureEvent(int error_code, string error_str, string tag)
    {
        Debug.Log(" >>>> OnUpdatePlayerSavedDataFailureEvent");
    }

    /// <summary>
    /// A successful link replays login success with ALREADY_LOGGED_IN, which pushes social data and
    /// reloads leagues for the UI.
    /// </summary>
    private void OnLinkAccountSuccessEvent(RG_Async.RG_AsyncMultiplayer.RG_Login_Type type, string tag)
    {
        Debug.Log(" >>>> OnLinkAccountSuccessEvent().........!");
        OnLoginSuccessEvent(RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer, "ALREADY_LOGGED_IN");
    }

    private void OnLinkAccountFailureEvent(int error_code, string error, string tag)
    {
        Debug.Log(" >>>> OnLinkAccountFailureEvent().........!error :" + error);
    }

    /// <summary>
    /// isCurrLeague is true only when a Started-to-Completed change hits a league recorded in the
    /// player's existingLeagues. Any other change, or such a completion of an unrecorded league,
    /// drops that league's local data and uploads attributes; a completion of an unrecorded league
    /// also refreshes an open league selection screen.
    /// </summary>
    private void OnLeagueStatusChangedEvent(RG_League league, RG_AsyncMultiplayer.RG_LeagueStatus prevStatus, RG_AsyncMultiplayer.RG_LeagueStatus newStatus, string tag)
    {
        Debug.Log(" >>>> OnLeagueStatusChangedEvent..................");

        bool isCurrLeague = false;

         foreach (KeyValuePair<string, string> data in RG_AsyncMultiplayer.Instance.CurrentPlayer.existingLeagues)
         {
             if (data.Value == league.id && prevStatus == RG_AsyncMultiplayer.RG_LeagueStatus.Started && newStatus == RG_AsyncMultiplayer.RG_LeagueStatus.Completed)
             {
                 isCurrLeague = true;
                 break;
             }
         }
       
        if (!isCurrLeague)
        {
            if (PvPData.Instance.LeagueData != null && PvPData.Instance.LeagueData.ContainsKey(league.id))
            {
                PvPData.Instance.LeagueData.Remove(league.id);

                UpdatePlayerAttributes();
            }
        }
               
       if (!isCurrLeague && prevStatus == RG_AsyncMultiplayer.RG_LeagueStatus.Started && newStatus == RG_AsyncMultiplayer.RG_LeagueStatus.Completed && m_objPVPController != null && m_objPVPController.sCurrentScreen == "pvp_league_selection_screen" && m_objPVPController.m_objPVPLeagueSelectionScreen != null)
            {
                m_objPVPController.m_objPVPLeagueSelectionScreen.RefreshScreen();
            }
    }   

    /// <summary>
    /// Parses the string stored under Key_Player_Winning_Streak back into PvPData's league data; it
    /// reads what the first SetAttribute in UpdatePlayerAttributes writes.
    /// </summary>
    public void LoadPlayersMultiplierData()
    {
        string s = RG_AsyncMultiplayer.Instance.CurrentPlayer.gameData.GetAttribute(Key_Player_Winning_Streak);

        PvPData.Instance.ParseLeagueData(s);
    }

    /// <summary>
    /// Rebuilds the completed list from the comma-separated attribute, trimming entries and
    /// skipping duplicates, so " a, b,a" becomes [a, b]. A null or empty attribute leaves the list
    /// empty.
    /// </summary>
    private void LoadCompletedLeaguesData()
    {
       
            string s = RG_AsyncMultiplayer.Instance.CurrentPlayer.gameData.GetAttribute(Key_Player_Completed_leagues);

            PvPData.Instance.CompletedLeagueList.Clear();

            if (!string.IsNullOrEmpty(s))
            {
                string[] st = s.Split(new char[] { ',' });
                for (int i = 0; i < st.Length; i++)
                {
                    if (!PvPData.Instance.CompletedLeagueList.Contains(st[i].Trim()))
                    {
                        PvPData.Instance.CompletedLeagueList.Add(st[i].Trim());
                    }
                }
            }
    }
  
    #endregion
       
    /// <summary>
    /// Maps a failed request's tag to a UI reaction. The login, leaderboard, link, search, league,
    /// session-list, user and profile-score tags take no action; RESULT_SESSION_DATA opens the
    /// result screen's offline popup; the saved-progress tags and any unlisted tag tell the PvP
    /// controller connectivity was lost. UI calls are skipped while the handle is missing.
    /// </summary>
    public void HandleConnectionLoss(string screenTag)
	{
        Debug.Log(" >>>> Handle ConnectionLoss Tag:" + screenTag);
        switch (screenTag)
        {
            case "CREATE_LOGIN":                
                break;

            case "LOGIN":                
                break;            

            case "GET_LEADERBOARD":                
                break;

            case "LINK_FB_ACCOUNT":          
                
                break;

            case "SEARCH_FB_PROFILE":                
                break;

            case "GET_LEAGUES":
            case "GET_SESSIONS":                
                break;          

            case "GET_USERS":               
                break;

            case "RESULT_SESSION_DATA":
				if (m_objPVPController != null && m_objPVPController.m_objPVPResultScreen != null )
				{
					m_objPVPController.m_objPVPResultScreen.ShowSessionDataOffLinePopUp();
				}
                break;
              

            case "UPDATE_PROFILESCORES":
                
                break;

            case TAG_RestoreProgress:
					if( m_objPVPController!=null)
					{
						m_objPVPController.OnInternetConnectivityLoss();
					}
				
                break;

            case TAG_ReturningUserProgress:
					if( m_objPVPController!=null)
					{
						m_objPVPController.OnInternetConnectivityLoss();
					}
				
                break;

            case TAG_TimeMisMatch:
					if( m_objPVPController!=null)
					{
						m_objPVPController.OnInternetConnectivityLoss();
					}
                
                break;

            default:
                if( m_objPVPController!=null)
				{
					m_objPVPController.OnInternetConnectivityLoss();
				}
				
                break;

        }
    }

    /// <summary>
    /// Same routing as HandleConnectionLoss, applied to server errors, so both kinds of failure
    /// lead to the same popups.
    /// </summary>
    public void HandleServerError(string screenTag)
	{
        Debug.Log(" >>>> Handle ServerError Tag:" + screenTag);
        switch (screenTag)
        {
            case "CREATE_LOGIN":                
                break;

            case "LOGIN":                
                break;           

            case "GET_LEADERBOARD":
                break;

            case "LINK_FB_ACCOUNT":
               
                break;

            case "SEARCH_FB_PROFILE":
              
                break;

            case "GET_LEAGUES":
            case "GET_SESSIONS":              
                break;         

            case "GET_USERS":
                break;

            case "RESULT_SESSION_DATA":
				if (m_objPVPController != null && m_objPVPController.m_objPVPResultScreen != null )
				{
					m_objPVPController.m_objPVPResultScreen.ShowSessionDataOffLinePopUp();
				}
                break;
            

            case "UPDATE_PROFILESCORES":
                break;

            case TAG_RestoreProgress:
                     if( m_objPVPController!=null)
						{
							m_objPVPController.OnInternetConnectivityLoss();
						}
					
                break;

            case TAG_ReturningUserProgress:
                     if( m_objPVPController!=null)
						{
							m_objPVPController.OnInternetConnectivityLoss();
						}
                break;

            case TAG_TimeMisMatch:
                     if( m_objPVPController!=null)
						{
							m_objPVPController.OnInternetConnectivityLoss();
						}
			break;

            default:
                     if( m_objPVPController!=null)
						{
							m_objPVPController.OnInternetConnectivityLoss();
						}
					
                break;

        }
    }

    /// <summary>
    /// A request started: the flag is raised and, unless dontShowCommonLoading suppresses it, the
    /// please-wait popup opens.
    /// </summary>
    private void OnStartIndicatorEvent()
    {
		bStartIndicator = true ;
		if (!dontShowCommonLoading && m_objPVPController != null) {
			m_objPVPController.ShowCustomPopUp (ePopupType.PLEASE_WAIT_POPUP); 
		}  
    }

    
    /// <summary>
    /// Hiding waits half a second through a by-name Invoke of HidePleaseWait; if another request
    /// starts meanwhile, bStartIndicator is true again and the hide is skipped. When the popup was
    /// suppressed, the suppression is cleared here instead, so it covers a single request.
    /// </summary>
    private void OnStopIndicatorEvent()
    {		
		bStartIndicator = false ;
		if (!dontShowCommonLoading) {
            Invoke("HidePleaseWait", 0.5f);
		} else {
			dontShowCommonLoading = false ;
		}
    }
    public void ShowPleaseWait()
    {
        if (m_objPVPController != null)
        {
            m_objPVPController.ShowCustomPopUp(ePopupType.PLEASE_WAIT_POPUP);
        }
    }
    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the delayed hide with no compile error.
    /// </summary>
    private void HidePleaseWait()
	{
		if (!bStartIndicator && m_objPVPController != null) {
            m_objPVPController.HideCustomPopUp(ePopupType.PLEASE_WAIT_POPUP);
		}
    }

    /// <summary>
    /// Finds the PVPUIController GameObject once and caches its component; that object must exist,
    /// since GameObject.Find returns null otherwise and calling GetComponent on it throws.
    /// </summary>
    public void SetPvpUIHandle()
    {
        if (m_objPVPController == null)
        {
            m_objPVPController = GameObject.Find("PVPUIController").GetComponent<PVPUIController>();
        }
    }

}
