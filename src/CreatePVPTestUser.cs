/*
 * Creates a batch of test bot accounts on the async multiplayer service, one after another, from a
 * semicolon-separated resource file read in Start. A GUI button initialises the service, and its
 * async-success event starts the first CreateUser. Each bot then goes through login creation, a
 * profile score update, league lookup, a one-user fetch and a session sent as a win with the bot's
 * score. The events chain these calls through the tag strings, and currentUserNo is the shared
 * cursor. Each session success advances the cursor and logs out before the next bot starts, until
 * the list is used up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using RG_Async;
public class CreatePVPTestUser : MonoBehaviour 
{
	/// <summary>
	/// Pairs a bot read from the resource file with the score written into the session sent for it.
	/// </summary>
	class userInfoWithScore 
	{
		public RG_User userObj;
		public int iScore;
	}
	
	private string FB_ID = string.Empty;
	private string FB_Email = string.Empty;
	private string FB_PicUrl = string.Empty;
	
	private string username = string.Empty;
	
	/// <summary>
	/// Index into userInfo of the bot being created; it only advances in OnSendSessionSuccessEvent,
	/// so a failed step leaves the chain on the same bot.
	/// </summary>
	private int currentUserNo;
	private bool bSyncSuccess;
	
	private bool bSandbox = true;
	
	private RobotInfo player_info;
	private RobotInfo opponent_info;

	RG_AsyncMultiplayer.RG_Login_Type loginType = RG_AsyncMultiplayer.RG_Login_Type.UserName;
	RG_AsyncMultiplayer.RG_Login_Type socialLoginType;

	List<userInfoWithScore> userInfo = new List<userInfoWithScore>();

	/// <summary>
	/// Cleared when the first league list arrives, after which a login success reuses the stored
	/// league instead of asking for the leagues again.
	/// </summary>
	bool firstTimeCall = true;

	GUISkin MetalGUISkin;

	List<RG_League> LeagueList;
	bool bIsLeagueSelected = false ;
	/// <summary>
	/// The league picked from the GUI, held in a static so later bots reuse it in
	/// OnLoginSuccessEvent without another pick.
	/// </summary>
	static RG_League league = null;
	void Start ()
	{
		// Set before Init is ever called, so the whole run talks to the sandbox or production
		// server as chosen here.
		RG_ServerLayer.IsSandbox = bSandbox;
		MetalGUISkin = (GUISkin) Resources.Load("guiskins/MetalGUISkin", typeof(GUISkin));
		
		ReadUserData();
	}
	
	#region Listener set up and remove
	/// <summary>
	/// Subscribes to the same events that OnDisable removes, so a disabled object gets no more
	/// server callbacks.
	/// </summary>
	void OnEnable() 
	{
		RG_AsyncMultiplayer.OnNetworkFailureEvent += OnNetworkFailureEvent;
		RG_AsyncMultiplayer.OnNetworkSuccessEvent += OnNetworkSuccessEvent;
		RG_AsyncMultiplayer.OnServerErrorEvent += OnServerErrorEvent;
		RG_AsyncMultiplayer.OnStartIndicatorEvent += OnStartIndicatorEvent;
		RG_AsyncMultiplayer.OnStopIndicatorEvent += OnStopIndicatorEvent;
		
		RG_AsyncMultiplayer.OnCreateLoginSuccessEvent += OnCreateLoginSuccessEvent;
		RG_AsyncMultiplayer.OnCreateLoginFailureEvent += OnCreateLoginFailureEvent;
		
		RG_AsyncMultiplayer.OnAsyncSuccessEvent += OnAsyncSuccessEvent;
		RG_AsyncMultiplayer.OnAsyncFailedEvent += OnAsyncFailedEvent;
		
		RG_AsyncMultiplayer.OnUpdateProfileScoresSuccessEvent += OnUpdateProfileScoresSuccessEvent;
		RG_AsyncMultiplayer.OnUpdateProfileScoresFailureEvent += OnUpdateProfileScoresFailureEvent;
		
		RG_AsyncMultiplayer.OnGetRunningLeaguesSuccessEvent += OnGetRunningLeaguesSuccessEvent;
		RG_AsyncMultiplayer.OnGetRunningLeaguesFailureEvent += OnGetRunningLeaguesFailureEvent;
		
		RG_AsyncMultiplayer.OnGetUsersSuccessEvent += OnGetUsersSuccessEvent;
		RG_AsyncMultiplayer.OnGetUsersFailureEvent += OnGetUsersFailureEvent;
		
		RG_AsyncMultiplayer.OnSendSessionSuccessEvent	+= OnSendSessionSuccessEvent;
		RG_AsyncMultiplayer.OnSendSessionFailureEvent   += OnSendSessionFailureEvent;

		RG_AsyncMultiplayer.OnLoginSuccessEvent += OnLoginSuccessEvent;
		RG_AsyncMultiplayer.OnLoginFailureEvent += OnLoginFailureEvent;
	}
	
	
	void OnDisable() 
	{
		RG_AsyncMultiplayer.OnNetworkFailureEvent -= OnNetworkFailureEvent;
		RG_AsyncMultiplayer.OnNetworkSuccessEvent -= OnNetworkSuccessEvent;
		RG_AsyncMultiplayer.OnServerErrorEvent -= OnServerErrorEvent;
		
		RG_AsyncMultiplayer.OnCreateLoginSuccessEvent -= OnCreateLoginSuccessEvent;
		RG_AsyncMultiplayer.OnCreateLoginFailureEvent -= OnCreateLoginFailureEvent;

		RG_AsyncMultiplayer.OnStartIndicatorEvent -= OnStartIndicatorEvent;
		RG_AsyncMultiplayer.OnStopIndicatorEvent -= OnStopIndicatorEvent;
		
		RG_AsyncMultiplayer.OnAsyncSuccessEvent -= OnAsyncSuccessEvent;
		RG_AsyncMultiplayer.OnAsyncFailedEvent -= OnAsyncFailedEvent;
		
		RG_AsyncMultiplayer.OnUpdateProfileScoresSuccessEvent -= OnUpdateProfileScoresSuccessEvent;
		RG_AsyncMultiplayer.OnUpdateProfileScoresFailureEvent -= OnUpdateProfileScoresFailureEvent;
		
		RG_AsyncMultiplayer.OnGetRunningLeaguesSuccessEvent -= OnGetRunningLeaguesSuccessEvent;
		RG_AsyncMultiplayer.OnGetRunningLeaguesFailureEvent -= OnGetRunningLeaguesFailureEvent;
		
		RG_AsyncMultiplayer.OnSendSessionSuccessEvent	-= OnSendSessionSuccessEvent;
		RG_AsyncMultiplayer.OnSendSessionFailureEvent   -= OnSendSessionFailureEvent;
		
		RG_AsyncMultiplayer.OnGetUsersSuccessEvent -= OnGetUsersSuccessEvent;
		RG_AsyncMultiplayer.OnGetUsersFailureEvent -= OnGetUsersFailureEvent;

		RG_AsyncMultiplayer.OnLoginSuccessEvent -= OnLoginSuccessEvent;
		RG_AsyncMultiplayer.OnLoginFailureEvent -= OnLoginFailureEvent;
	}
	#endregion
	#region GUI
	void OnGUI() 
	{
		Rect rect = new Rect(100f, 100f, 200, 200);
		
		// The label shows how many bots were read from the file, e.g. 5 bots on sandbox gives
		// "Create 5 Bots" over "On SANDBOX".
		string strBtnName = string.Format("Create {0} Bots\n\nOn\t{1}", userInfo.Count, bSandbox? "SANDBOX" : "PRODUCTION");
		if (GUI.Button(rect, "Create:" + strBtnName)) 
		{
			// Clicking only configures and initialises the service; the bot chain itself starts in
			// OnAsyncSuccessEvent.
			Globals.RG_AsyncConfigureSettings ();
			RG_AsyncMultiplayer.Init();
		}
		if(LeagueList != null && LeagueList.Count > 0)
        { 
			for(int i = 0; i < LeagueList.Count ; i++)
			{
				// Buttons stack 35 pixels apart in one column: index 0 sits at y 35, index 2 at y
				// 105.
				Rect lRect = new Rect (400, 35 * (i + 1),  100f, 30);
				if(GUI.Button(lRect , "" + LeagueList[i].name , MetalGUISkin.button))
				{
					league = LeagueList[i];
					RG_AsyncMultiplayer.Instance.SelectLeague(LeagueList[i]);
					RG_AsyncMultiplayer.Instance.GetUsers (1, null, tag: "GET_USERS");
					bIsLeagueSelected = true;
					// Only the first clicked league is handled in a frame.
					break;
				}
			}
			if(bIsLeagueSelected)
			{
				// Clearing the list hides the league buttons, so the users fetch is started once
				// per pick.
				LeagueList = null;
				bIsLeagueSelected = false;
			}
        }
	}
	#endregion
	#region Event listeners
	void OnNetworkFailureEvent (int errorCode, string errorMsg, string tag)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("OnNetworkFailureEvent");
		}
	}
	
	void OnNetworkSuccessEvent (string tag)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("OnNetworkSuccessEvent");
		}
	}
	
	void OnServerErrorEvent (int errorCode, string errorMsg, string tag)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("OnServerErrorEvent");
		}
	}
	
	void OnStartIndicatorEvent()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("OnStartIndicatorEvent");
		}
	}
	
	void OnStopIndicatorEvent()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("OnStopIndicatorEvent");
		}
	}
	
	void OnCreateLoginSuccessEvent (RG_Player player, string tag)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("OnCreateLoginSuccessEvent");
		}
		
		UpdatePlayerProfilescores();
	}

	void OnCreateLoginFailureEvent (int errorCode, string errorMsg, string tag)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("OnCreateLoginFailureEvent:" + errorMsg);
		}
		
		// For this error code the account is taken to exist already, so a plain username login is
		// tried; OnLoginSuccessEvent then carries the chain on.
		if(errorCode == -10004) {
			loginType = RG_AsyncMultiplayer.RG_Login_Type.UserName;
			RG_AsyncMultiplayer.Instance.Login(username, loginType, tag: "LOGIN");
		}
	}
	
	void OnAsyncSuccessEvent (double timeInsec, string tag)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("OnAsyncSuccessEvent...............!");
		}
		
		// Skips creation when a login already exists and a user is logged in, so a repeated init
		// success does not restart the chain.
		if (RG_AsyncMultiplayer.IsLoginCreated && RG_AsyncMultiplayer.Instance.IsUserLoggedIn) 
			return;

		CreateUser();
	}
	
	void OnAsyncFailedEvent (int errorCode, string errorMsg, string tag)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("OnAsyncFailedEvent...............! Error :" + errorMsg);
		}
	}
	
	void OnUpdateProfileScoresSuccessEvent(RG_ProfileScores scores, string tag)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("OnUpdateProfileScoresSuccessEvent().........!");
		}
		
		// The update started by UpdatePlayerProfilescores carries this tag and moves on to the
		// league fetch; any other tag makes it send the update again, this time with that tag.
		if(tag == "UPDATE_PROFILESCORES")
	    {
    		RG_AsyncMultiplayer.Instance.GetRunningLeagues_RG ("GET_LEAGUES");
    	}
    	else
    	{
			Debug.LogError("RS ASYNC : Updataing profile score of user : " + username);
    		UpdatePlayerProfilescores();
    	}

	}
	
	void OnUpdateProfileScoresFailureEvent(int error_code, string error, string tag)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("OnUpdateProfileScoresFailureEvent()......... Error :" + error);
		}
	}

	void OnGetRunningLeaguesSuccessEvent (RG_Leagues leagues, List<RG_League> list, string tag) 
	{
		firstTimeCall = false;
		Debug.Log ("OnGetRunningLeaguesSuccessEvent() :: list count :" + list.Count);
		// This loop variable shadows the static league field only inside the loop; the stored
		// selection is not touched here.
		foreach(RG_League league in list)
		{
			Debug.Log("League id :" + league.id);
			Debug.Log("League Name :" + league.name);
		}

		// An empty list leaves LeagueList as it was, so no league buttons appear and the chain
		// waits.
		if (list.Count > 0) 
		{
			LeagueList = list;
		}
	}
	
	void OnGetRunningLeaguesFailureEvent(int error_code, string error, string tag)
	{
		Debug.Log ("OnGetRunningLeaguesFailureEvent().........!" + error_code + " error : " + error + " tag :" + tag);
	}

	void OnGetUsersSuccessEvent(List<RG_User> users , string tag)
	{
		// The handler reads the service's UserList rather than the users argument, and takes its
		// first entry as the opponent in the current league.
		if (RG_AsyncMultiplayer.Instance.UserList != null && RG_AsyncMultiplayer.Instance.UserList.Count > 0) 
		{
			RG_User selOpponent = RG_AsyncMultiplayer.Instance.UserList[0];
			RG_League selLeague = RG_AsyncMultiplayer.Instance.CurrentLeague;
			
			RG_AsyncMultiplayer.Instance.SelectOpponent (selOpponent, null, selLeague , null);
			SendSessionData ();
		}
	}

	void OnGetUsersFailureEvent (int errorCode, string errorMsg, string tag)
	{
		Debug.Log ("Unable to Get Users.........!");
	}

	void OnSendSessionSuccessEvent(RG_Session session, int index, string tag)
	{
		Debug.Log ("OnSendSessionSuccessEvent().........!");
		Debug.Log(username + " user created.............!");
		// The cursor must advance before the check, so with 3 bots the third success makes it 3
		// and ends the run.
		currentUserNo++;

		if(currentUserNo < userInfo.Count)
		{
			Debug.LogWarning("##### " + username + " is Created........!");
			// Logging out first lets the next CreateLogin run as a fresh user.
			RG_AsyncMultiplayer.Instance.Logout ();
			CreateUser ();
		}
		else
		{
			Debug.LogWarning("############# User creation completed ####################");
		}
	}
	void OnSendSessionFailureEvent(int error_code, string error, string tag)
	{
		
	}
	#endregion
	#region Custom Methods
	void CreateTestUsers()
	{
	}
	void CreateUser()
	{
		// Clears the name before reading the next one, so the username field always matches
		// userInfo[currentUserNo].
		ResetUserInfo ();
		if (userInfo == null) 
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("Error : User info is NULL....!");
			}
			return;
		}

		// Assumes currentUserNo is within userInfo; the bound is only checked in
		// OnSendSessionSuccessEvent.
		username = userInfo [currentUserNo].userObj.userName;
		CreateLogin ();
	}

	void ResetUserInfo()
	{
		username = string.Empty;
		
		player_info = null;
		opponent_info = null;
	}
	
	public void CreateLogin(object obj = null)
	{
		// Stops at an invalid name, and no event fires to move on, so the chain halts on that bot.
		if(IsUserNameInValid(username))
		{
			Debug.LogError("Error : User name is not valid! " + username);
			return;
		}
		RG_GameData gameData = new RG_GameData();
		
		Hashtable ht = new Hashtable();
		if (!string.IsNullOrEmpty (username)) 
		{
			ht.Add ("userName", username);
		}
		
		ht.Add ("language", "English");
		
		string strEmail = string.Empty;
		string strPhone = string.Empty;
		
		List<String> roles = new List<string>();
		// Debug builds mark the account with the Test role, other builds with Normal.
		if(Debug.isDebugBuild)
			roles.Add(RG_AsyncMultiplayer.RG_Role_Type.Test.ToString());
		else
			roles.Add(RG_AsyncMultiplayer.RG_Role_Type.Normal.ToString());
		
		if (Debug.isDebugBuild) 
		{
			Debug.Log("---------------> RG_ASYNC : LOGIN - USERNAME :" + username);
		}
		
		RG_AsyncMultiplayer.Instance.CreateLogin(username, loginType, ht, gameData, strEmail, strPhone, roles, tag: "CREATE_LOGIN");
	}

	public bool IsUserNameInValid(string uName)
	{
		// A name is valid only with 3 to 20 characters: "ab" and a 21-character name are rejected,
		// "bot" is accepted.
		if(string.IsNullOrEmpty(uName) || uName.Length < 3 || uName.Length > 20)
			return true;

		return false;
	}

	public void UpdatePlayerProfilescores()
	{
		// An empty score dictionary is sent under the logged-in user's name, tagged so that its
		// success leads on to the league fetch.
		Dictionary<string, string> scoreData_inDict = new Dictionary<string, string>();

		RG_AsyncMultiplayer.Instance.UpdateProfileScores(RG_AsyncMultiplayer.UserName, scoreData_inDict, "UPDATE_PROFILESCORES");
	}
	
	public void SendSessionData ()
	{
		if(RG_AsyncMultiplayer.Instance.CurrentSession != null)
		{
			// The current session is marked as a win for this bot, and its from_score is the bot's
			// score from the file, or 0 when that field was missing.
			RG_AsyncMultiplayer.Instance.CurrentSession.result = RG_AsyncMultiplayer.RG_Result_Type.Win;
			RG_AsyncMultiplayer.Instance.CurrentSession.from_score = userInfo[currentUserNo].iScore;
			
			RG_AsyncMultiplayer.Instance.SendSession(RG_AsyncMultiplayer.Instance.CurrentSession, "RESULT_SESSION_DATA");
		}
		else {
			Debug.LogError("RG ASYNC : Unable to send session - Current session is NULL..........!");
		}
	}

	void ReadUserData()
	{
		TextAsset textAsset = Resources.Load("RG_AsyncRes/CreateBots/bots") as TextAsset;

		if(textAsset != null)
		{ 
			if(userInfo == null)
				userInfo = new List<userInfoWithScore>();

			userInfo.Clear();

			string strText = textAsset.text;
			
			if(!string.IsNullOrEmpty(strText))
			{
				// Each line is one bot; fields are split on ';' and trimmed one by one, so a
				// trailing carriage return does not reach the values.
				string[] strUsers = strText.Split("\n"[0]);

				if(strUsers != null && strUsers.Length > 0)
				{
					foreach(string user_in_row in strUsers)
					{
						if(string.IsNullOrEmpty(user_in_row)) continue;
						
						string[] parameters = user_in_row.Split(';');
						
						// Rows with fewer than 6 fields are skipped, so they do not count towards
						// the number of bots.
						if(parameters != null && parameters.Length >= 6) 
						{
							RG_User user = new RG_User();
				  			user.userName = string.Empty + parameters[0].Trim();
				  			user.firstName = string.Empty +parameters[1].Trim();
							user.lastName = string.Empty +parameters[2].Trim();
							user.picUrl = string.Empty +parameters[3].Trim();
							user.language = string.Empty +parameters[4].Trim();
							user.country = string.Empty +parameters[5].Trim();

							// Profile scores are read only from rows with at least 24 fields, from
							// index 7 up to 23; index 6 is not read. A non-numeric value makes
							// Convert throw, which ends the read.
							if(parameters.Length >= 24)
							{
								if(user.profileScores == null)
									user.profileScores = new RG_ProfileScores();
								
								user.profileScores.rank = System.Convert.ToInt32(parameters[7].Trim());
								user.profileScores.level = System.Convert.ToInt32(parameters[8].Trim());
								user.profileScores.wins = System.Convert.ToInt32(parameters[9].Trim());
								user.profileScores.losses = System.Convert.ToInt32(parameters[10].Trim());
								user.profileScores.played = System.Convert.ToInt32(parameters[11].Trim());
								
								user.profileScores.aWins = System.Convert.ToInt32(parameters[12].Trim());
								user.profileScores.aLosses = System.Convert.ToInt32(parameters[13].Trim());
								
								user.profileScores.pWins = System.Convert.ToInt32(parameters[14].Trim());
								user.profileScores.pLosses = System.Convert.ToInt32(parameters[15].Trim());
								
								user.profileScores.xp = System.Convert.ToSingle(parameters[16].Trim());
								user.profileScores.hp = System.Convert.ToSingle(parameters[17].Trim());
								user.profileScores.rp = System.Convert.ToSingle(parameters[18].Trim());
								
								user.profileScores.x1 = System.Convert.ToSingle(parameters[19].Trim());
								user.profileScores.x2 = System.Convert.ToSingle(parameters[20].Trim());
								user.profileScores.x3 = System.Convert.ToSingle(parameters[21].Trim());
								user.profileScores.x4 = System.Convert.ToSingle(parameters[22].Trim());
								user.profileScores.x5 = System.Convert.ToSingle(parameters[23].Trim());
							}
							
							// Field 30 holds a JSON object of string pairs that becomes the bot's
							// game data attributes, and only when its trimmed text is longer than
							// 3 characters.
							if(parameters.Length >= 31 && parameters[30] != null && !string.IsNullOrEmpty(parameters[30]))
							{
								string strColData = parameters[30].Trim();

								Debug.LogError("json := " + strColData);

								string parsedStr = strColData;

								if(parsedStr.Length > 3)
								{
									if(user.gameData == null) user.gameData = new RG_GameData();
									
									user.gameData.userName = user.userName;

									user.gameData.attribs = (Dictionary<string, string>) Newtonsoft.Json.JsonConvert.DeserializeObject(parsedStr, typeof(Dictionary<string, string>));
								}
							}

							userInfoWithScore tmp = new userInfoWithScore();
							// The session score comes from field 29, so shorter rows keep the
							// default score of 0.
							if(parameters.Length >= 30)
								tmp.iScore = System.Convert.ToInt32(parameters[29].Trim());
							tmp.userObj = user;
							userInfo.Add(tmp);
				    	}
					}
				}
			}
		}
	}

	void OnLoginSuccessEvent (RG_Player player, string tag)
	{
		Debug.LogError("Here in Login Succes.....!");
		// Before any league list has arrived, a login goes to the league fetch as a created login
		// does; after that it reuses the stored league and sends the session right away.
		if (firstTimeCall) 
		{
			RG_AsyncMultiplayer.Instance.GetRunningLeagues_RG(tag: "GET_LEAGUES");
		} 
		else 
		{
			RG_AsyncMultiplayer.Instance.SelectLeague(league);
			SendSession();
		}
	}

	void OnLoginFailureEvent (int error_code, string error, string tag)
	{

	}
	void SendSession()
	{

		RG_League selLeague = RG_AsyncMultiplayer.Instance.CurrentLeague;

		// Unlike the users fetch, this path names a fixed opponent string rather than a fetched
		// user, then sends the session in the stored league.
		RG_AsyncMultiplayer.Instance.SelectOpponent ("bot_opponent" ,selLeague, tag: null);
		SendSessionData ();
	}
    #endregion
}
