/*
 * Holds the shared client state and the static callback hooks for an asynchronous multiplayer
 * service. `Init` puts one instance of this component on a new GameObject, and `Instance` hands it
 * out afterwards. Each operation reports through a success and failure pair of static `Action`
 * fields, and also through the generic `OnSuccess`/`OnFaliure` pair. Those generic handlers lower
 * a shared request counter, and its setter raises the start or stop indicator events. Login
 * details are cached in static fields and persisted through PlayerPrefs. A coroutine asks the
 * Google token-info endpoint for an access token's remaining lifetime and parses `expires_in` from
 * the JSON reply.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using UnityEngine;
using UnityEngine.SceneManagement;

using Playblazer;


using ZalreLia;
using ZalreLia.Utilities;

namespace RG_Async
{
    public partial class RG_AsyncMultiplayer : MonoBehaviour
	{		

		/// <summary>
		/// Shared singleton reference read by `Init` and `Instance`; while it is null, `Init`
		/// builds a fresh GameObject that carries this component.
		/// </summary>
		static RG_AsyncMultiplayer instance;	
		/// <summary>
		/// Put in front of every native log line written here, so the messages can be filtered.
		/// </summary>
		public static readonly string log_prefix = "RG_Async:: ";

		/// <summary>
		/// Failure hooks use an int and two strings; where one is raised here (token expiry) these
		/// are the error code, the error string and the request tag.
		/// </summary>
		public static System.Action<int, string, string> OnNetworkFailureEvent;
		public static System.Action<string> OnNetworkSuccessEvent;
		public static System.Action OnPvPServerMaintenanceEvent;

		public static System.Action<int, string, string> OnServerErrorEvent;
		public static System.Action<string, string> OnUserLockedEvent;
		public static System.Action<string, string> OnServerUnderMaintenanceEvent;

		/// <summary>
		/// Raised by the `RequestCount` setter as the outstanding-request count rises to one or
		/// falls to zero, unless `bDisableIndicatorEvent` is set.
		/// </summary>
		public static System.Action  OnStartIndicatorEvent;
		public static System.Action  OnStopIndicatorEvent;
		/// <summary>
		/// Generic hooks raised by `OnSuccess` and `OnFaliure` for every tag, as well as any
		/// operation-specific event.
		/// </summary>
		public static System.Action<object, string> OnSuccessEvent;
		public static System.Action<object, string> OnFailureEvent;
		/// <summary>
		/// `Init` raises this with the cached server time in seconds and a null tag when it is
		/// called again after the time is known.
		/// </summary>
		public static System.Action<double, string> OnAsyncSuccessEvent;
		public static System.Action<int, string, string> OnAsyncFailedEvent;
		public static System.Action<System.DateTime, string> OnCurrentTimeSuccessEvent;
		public static System.Action<int, string, string> OnCurrentTimeFailureEvent;
		public static System.Action<RG_Player, string> OnCreateLoginSuccessEvent;
		public static System.Action<int, string, string> OnCreateLoginFailureEvent;
		public static System.Action<RG_Player, string> OnLoginSuccessEvent;
		public static System.Action<int, string, string> OnLoginFailureEvent;
		public static System.Action<RG_Player, string> OnUpdateProfileSuccessEvent;
		public static System.Action<int, string, string> OnUpdateProfileFailureEvent;
		public static System.Action<RG_GameData, string> OnUpdateGameDataSuccessEvent;
		public static System.Action<int, string, string> OnUpdateGameDataFailureEvent;
		public static System.Action<Dictionary<string, string>, string> OnUpdateExistingLeaguesSuccessEvent;
		public static System.Action<int, string, string> OnUpdateExistingLeaguesFailureEvent;
		public static System.Action<RG_ProfileScores, string> OnUpdateProfileScoresSuccessEvent;
		public static System.Action<int, string, string> OnUpdateProfileScoresFailureEvent;
		public static System.Action<RG_ProfileScores, string> OnGetProfileScoresSuccessEvent;
		public static System.Action<int, string, string> OnGetProfileScoresFailureEvent;
		
		public static System.Action<string> OnRegisterDeviceTokenSuccessEvent;
		public static System.Action<int, string, string> OnRegisterDeviceTokenFailureEvent;
		public static System.Action<string> OnUnRegisterDeviceTokenSuccessEvent;
		public static System.Action<int, string, string> OnUnRegisterDeviceTokenFailureEvent;
		
		public static System.Action<RG_Wallet, string> OnGetWalletSuccessEvent;
		public static System.Action<int, string, string> OnGetWalletFailureEvent;
		public static System.Action<RG_Wallet, string> OnCreditWalletSuccessEvent;
		public static System.Action<int, string, string> OnCreditWalletFailureEvent;
		public static System.Action<RG_Wallet, string> OnDebitWalletSuccessEvent;
		public static System.Action<int, string, string> OnDebitWalletFailureEvent;
		
		public static System.Action<RG_User, string> OnGetProfileSuccessEvent;
		public static System.Action<int, string, string> OnGetProfileFailureEvent;
		public static System.Action<RG_Sessions, List<RG_Session>, string> OnGetSessionsSuccessEvent;
		public static System.Action<int, string, string> OnGetSessionsFailureEvent;
		public static System.Action<RG_Leagues, List<RG_League>, string> OnGetRunningLeaguesSuccessEvent;
		public static System.Action<int, string, string> OnGetRunningLeaguesFailureEvent;
		public static System.Action<RG_Leagues, List<RG_League>, string> OnGetFutureLeaguesSuccessEvent;
		public static System.Action<int, string, string> OnGetFutureLeaguesFailureEvent;
		public static System.Action<RG_League, string> OnGetLeagueInfoSuccessEvent;
		public static System.Action<int, string, string> OnGetLeagueInfoFailureEvent;
		
		public static System.Action<RG_Rewards, string> OnGetRewardsSuccessEvent;
		public static System.Action<int, string, string> OnGetRewardsFailureEvent;
		public static System.Action<RG_Reward, string> OnGiveRewardSuccessEvent;
		public static System.Action<int, string, string> OnGiveRewardFailureEvent;
		public static System.Action<RG_Reward, string> OnClaimRewardSuccessEvent;
		public static System.Action<int, string, string> OnClaimRewardFailureEvent;

		public static System.Action<List<int>, List<int>, List<int>, string> OnGetMessagesSuccessEvent;
		public static System.Action<int, string, string> OnGetMessagesFailureEvent;
		
		public static System.Action<RG_Session, int, string> OnSendSessionSuccessEvent;
		public static System.Action<int, string, string> OnSendSessionFailureEvent;
		public static System.Action<RG_League, int, string> OnGetLeagueSuccessEvent;
		public static System.Action<int, string, string> OnLeagueFailureEvent;
		public static System.Action<string> OnSendMessageSuccessEvent;
		public static System.Action<int, string, string> OnSendMessageFailureEvent;
		
		public static System.Action<List<RG_User>, string> OnGetUsersSuccessEvent;
		public static System.Action<int, string, string> OnGetUsersFailureEvent;

		public static System.Action<RG_GameScores, string> OnGetGameScoresSuccessEvent;
		public static System.Action<int, string, string> OnGetGameScoresFailureEvent;
		public static System.Action<RG_GameScores, string> OnGetNearByGameScoresSuccessEvent;
		public static System.Action<int, string, string> OnGetNearByGameScoresFailureEvent;
		public static System.Action<RG_GameScore, string> OnGetMyGameScoreSuccessEvent;
		public static System.Action<int, string, string> OnGetMyGameScoreFailureEvent;

		public static System.Action<List<RG_Login>, string> OnSearchProfilesSuccessEvent;
		public static System.Action<int, string, string> OnSearchProfilesFailureEvent;

		public static System.Action<RG_Login_Type, string> OnLinkAccountSuccessEvent;
		public static System.Action<int, string, string> OnLinkAccountFailureEvent;
		public static System.Action<string> OnDeLinkSocialAccountSuccessEvent;
		public static System.Action<int, string, string> OnDeLinkSocialAccountFailureEvent;

		public static System.Action<string> OnUpdateDeviceIDSuccessEvent;
		public static System.Action<int, string, string> OnUpdateDeviceIDFailureEvent;

		public static System.Action<string, string> OnUpdateUserNameSuccessEvent;
		public static System.Action<int, string, string> OnUpdateUserNameFailureEvent;

		public static System.Action<string> OnSetFacebookTokenSuccessEvent;
		public static System.Action<int, string, string> OnSetFacebookTokenFailureEvent;

		public static System.Action<string> OnSetGooglePlusTokenSuccessEvent;
		public static System.Action<int, string, string> OnSetGooglePlusTokenFailureEvent;

		public static System.Action<RG_Friends, string> OnGetFriendListSuccessEvent;
		public static System.Action<int, string, string> OnGetFriendListFailureEvent;
		public static System.Action<long, string> OnSendFriendRequestsSuccessEvent;
		public static System.Action<int, string, string> OnSendFriendRequestsFailureEvent;
		public static System.Action<RG_FriendRequests, List<RG_FriendRequest>, string> OnGetPendingFriendRequestsSuccessEvent;
		public static System.Action<int, string, string> OnGetPendingFriendRequestsFailureEvent;
		public static System.Action<string> OnReplyFriendRequestSuccessEvent;
		public static System.Action<int, string, string> OnReplyFriendRequestFailureEvent;

		public static System.Action<RG_GiftRequest, string> OnSendGiftRequestsSuccessEvent;
		public static System.Action<int, string, string> OnSendGiftRequestsFailureEvent;
		public static System.Action<RG_GiftRequests, List<RG_GiftRequest>, string> OnGetPendingGiftRequestsSuccessEvent;
		public static System.Action<int, string, string> OnGetPendingGiftRequestsFailureEvent;
		public static System.Action<RG_GiftRequest, string> OnReplyGiftRequestSuccessEvent;
		public static System.Action<int, string, string> OnReplyGiftRequestFailureEvent;

		public static System.Action<RG_Session, RG_User, string> OnOpponentSelectedSuccessEvent;
		public static System.Action<int, string, string> OnOpponentSelectedFailureEvent;

		/// <summary>
		/// Carry the `expires_in` value (in seconds) parsed from the Google token-info reply, or
		/// the -20 parse failure, together with `gp_token_expiry_tag`.
		/// </summary>
		public static System.Action<long, string> OnGetGPAccessTokenExpirySuccessEvent;
		public static System.Action<int, string, string> OnGetGPAccessTokenExpiryFailureEvent;
		
		public static System.Action<RG_Leagues, List<RG_League>, string> OnLeaguesStartedEvent;
		public static System.Action<RG_Leagues, List<RG_League>, string> OnLeaguesCompletedEvent;
		public static System.Action<RG_Leagues, List<RG_League>, string> OnLeaguesUpcomingEvent;
		public static System.Action<RG_League, RG_LeagueStatus, RG_LeagueStatus, string> OnLeagueStatusChangedEvent;

		public static System.Action OnNotificationPollCalledOnce;

		public static System.Action<RG_User, Dictionary<string, object>, string> OnGetUserSavedDataSuccessEvent;
		public static System.Action<int, string, string> OnGetUserSavedDataFailureEvent;

		public static System.Action<RG_User, Dictionary<string, object>, string> OnUpdatePlayerSavedDataSuccessEvent;
		public static System.Action<int, string, string> OnUpdatePlayerSavedDataFailureEvent;
		
		public static System.Action<string> OnPostNotificationSuccessEvent;
		public static System.Action<int, string, string> OnPostNotificationFailureEvent;

		public static System.Action<List<RG_LeagueRewardData>> OnCanProcessLeagueRewards;

		
		// Auto check network 
		private bool bNetworkStatus = true;
		/// <summary>
		/// Seconds between automatic network checks; 0 means the check is off, which is the value
		/// `StopAutoNetworkCheck` restores.
		/// </summary>
		private double interval = 0;
		/// <summary>
		/// `Time.unscaledTime` at the moment checking started, so game time scaling and pausing do
		/// not skew the interval.
		/// </summary>
		private double prevTime = 0;
		/// <summary>
		/// Last result of `WWWLoadData`: a `Texture2D` if the bytes decoded as an image, otherwise
		/// the response text, or null after an error.
		/// </summary>
		private object loaded = null;


		/// <summary>
		/// One field shared by every token-expiry request; the tag reported when a reply arrives is
		/// whichever value was set last.
		/// </summary>
		private string gp_token_expiry_tag = string.Empty;

		private double prevDeltaTime = -1;

		private string rg_running_league_tag = string.Empty;
		private string rg_upcoming_league_tag = string.Empty;

		/// <summary>
		/// Server time in seconds since the Unix epoch; a value of 0 means no time has been fetched
		/// yet, and `Init` asks for it in that case.
		/// </summary>
		static double currentTimeInSeconds = 0;
		static DateTime currentDateTime;
		/// <summary>
		/// Unix epoch, used as the base for both timestamp conversions below.
		/// </summary>
		static DateTime originDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);	
		static double prevSyncTimeInSeconds = 0;
		
		public RG_AsyncMultiplayer()
		{
					
		}
		
		/// <summary>
		/// The first call only creates the hosting GameObject. Later calls fetch the server time if
		/// `currentTimeInSeconds` is still 0, or else replay the cached time through
		/// `OnAsyncSuccessEvent`.
		/// </summary>
		public static void Init()
		{
			if (instance == null) 
			{
				GameObject go = new GameObject("RG_AsyncMultiplayer");
				go.AddComponent<RG_AsyncMultiplayer>();
			}
			else 
			{
				if(currentTimeInSeconds == 0)
					instance.GetCurrentTime(null);
				else if(OnAsyncSuccessEvent != null)
					OnAsyncSuccessEvent(RG_AsyncMultiplayer.currentTimeInSeconds, null);
			}
		}
	

		public static RG_AsyncMultiplayer Instance
		{
			get{ return instance; }
		}

		/// <summary>
		/// A value of zero or less is ignored and leaves any running check as it is. Otherwise the
		/// current status is reported at once through `OnNetworkEvent`, and the start time is
		/// recorded. For example, the default 10 sets `interval` to 10.0.
		/// </summary>
		public void StartAutoNetworkCheck(int intervalSec = 10)
		{
			if (intervalSec > 0) 
			{
				interval = (double)intervalSec;
				bNetworkStatus = IsNetworkAvailable;
				OnNetworkEvent(bNetworkStatus, null);
				prevTime = Time.unscaledTime;
			}
		}

		/// <summary>
		/// Clearing `interval` turns off periodic checking, and the status is still resampled so
		/// that `bNetworkStatus` reflects the moment of stopping.
		/// </summary>
		public void StopAutoNetworkCheck()
		{
			interval = 0;
			prevTime = 0;
			bNetworkStatus = IsNetworkAvailable;
		}
			

		#region cached utlities

		/// <summary>
		/// Adds the seconds to the epoch; for example, 60 gives one minute past the epoch, and
		/// fractional seconds are kept.
		/// </summary>
		public static DateTime ConvertFromUnixTimestamp(double timestamp)
		{			
			
			DateTime date = originDateTime.AddSeconds(timestamp);
			return date;
		}

		/// <summary>
		/// Floors rather than truncates, so 1.5 s after the epoch gives 1 and 0.5 s before it gives
		/// -1.
		/// </summary>
		public static long ConvertToUnixTimestamp(DateTime date)
		{
		   
		    return (long)Math.Floor((date - originDateTime).TotalSeconds);
		}

		/// <summary>
		/// Turns a new GUID's dashes into one randomly chosen separator. `Random.Range` with ints
		/// excludes its maximum, so `count` lies in 0..1199. Scaling by 0.01 and rounding gives an
		/// index of 0..12; for example, 730 gives 7.3, then index 7, which is '('. Index 1 is '-',
		/// so that pick leaves the GUID unchanged. The guard resets any out-of-range index to 0,
		/// and every dash gets the same character.
		/// </summary>
		public static string GetUniqueID()
		{
			string primaryID = Guid.NewGuid().ToString();
			char[] some =  {'_', '-', '+', ':', '<', '>', '.', '(', ')', '{', '}', '[', ']'};

			int count = UnityEngine.Random.Range(0, (some.Length-1)*100);
			int ind = 0;
			ind = Mathf.RoundToInt(count* 0.01f);
			if(ind >= some.Length || ind < 0)
				ind = 0;

			primaryID = primaryID.Replace('-', some[ind] );
			return primaryID;
		}

		#endregion


		#region http requests

		static readonly string rewardsTag = "processRewards";

		/// <summary>
		/// Does nothing unless the token is non-empty and `InitialCheck` passes. The tag defaults
		/// to "gp_token_expiry". The token is appended to the query string as it is, and the
		/// coroutine is started by name, so that string must match the method name `GetTokenInfo`.
		/// </summary>
		public void GetGPAccessTokenExpiry(string accessToken, string tag = null)
		{
			if(!string.IsNullOrEmpty(accessToken) && InitialCheck(tag, false) == true)
			{
				gp_token_expiry_tag = string.IsNullOrEmpty(tag)? "gp_token_expiry": tag;
				string url = "https://www.googleapis.com/oauth2/v1/tokeninfo?access_token=" + accessToken;
				StartCoroutine("GetTokenInfo", url);
			}
		}

		/// <summary>
		/// Waits for the request to finish, then passes the body or the error text to the same
		/// parser. Error text that is not a JSON object containing `expires_in` therefore comes out
		/// through the failure path.
		/// </summary>
		IEnumerator GetTokenInfo(string url) 
		{			
			WWW www = new WWW(url);		
			yield return www;

			RG_ExternDeclarations.NativeLog(log_prefix + "GetTokenInfo " + www.text);
			
			if(string.IsNullOrEmpty(www.error))
			{
				string result = www.text;	
				_parse_token_data(result, gp_token_expiry_tag);
			}
			else
			{
				string result = www.error;	
				_parse_token_data(result, gp_token_expiry_tag);
			}
		}

		/// <summary>
		/// There are three failure outcomes: an exception, a null parse and a missing key. Each one
		/// calls `OnFaliure` with code -20, which lowers the request count, then raises the
		/// token-expiry failure event. On success, `expires_in` is read through `ToString` into a
		/// long; for example, {"expires_in": 3599} gives 3599.
		/// </summary>
		void _parse_token_data(string json_output, string tag)
		{			
			Dictionary<string, object> dict = null;
			try
			{
				// The cast throws if the top-level JSON is not an object (for example, an array),
				// and that lands in the catch below.
				dict = (Dictionary<string, object>)Playblazer.MiniJSON.Json.Deserialize(json_output);
			}
			catch(Exception ex)
			{
				RG_ExternDeclarations.NativeLog("GetTokenInfo " + ex.ToString());
				Playblazer.PBException e = new PBException(-20, "Invalid JSON in output" + json_output, "E_SERVER_ERROR");
				OnFaliure( e, e.err_code, e.err_str, gp_token_expiry_tag, false);

				if(OnGetGPAccessTokenExpiryFailureEvent!=null)
				{
					OnGetGPAccessTokenExpiryFailureEvent(e.err_code, e.err_str, gp_token_expiry_tag);	
				}				
				return;
			}

			// The deserializer yields null for text that is not valid JSON, such as a plain error
			// message from the request.
			if(dict == null)
			{
				PBException e = new PBException(-20, "Invalid JSON in output" + json_output, "E_SERVER_ERROR");
				OnFaliure( e, e.err_code, e.err_str, gp_token_expiry_tag, false);

				if(OnGetGPAccessTokenExpiryFailureEvent!=null)
				{
					OnGetGPAccessTokenExpiryFailureEvent(e.err_code, e.err_str, gp_token_expiry_tag);	
				}				
				return;
			}

			if(dict.ContainsKey("expires_in"))
			{
				long val = Convert.ToInt64(dict["expires_in"].ToString());
				RG_ExternDeclarations.NativeLog(log_prefix + "expires_in " + val);
				// Passing false makes `OnSuccess` decrement the outstanding-request count before
				// the generic event fires.
				OnSuccess(val,  gp_token_expiry_tag, false);

				if(OnGetGPAccessTokenExpirySuccessEvent!=null)
				{
					OnGetGPAccessTokenExpirySuccessEvent(val, gp_token_expiry_tag);	
				}

				return;
			}
			else
			{
				PBException e = new PBException(-20, "No Data in output" + json_output, "E_SERVER_ERROR");
				OnFaliure( e, e.err_code, e.err_str, gp_token_expiry_tag, false);

				if(OnGetGPAccessTokenExpiryFailureEvent!=null)
				{
					OnGetGPAccessTokenExpiryFailureEvent(e.err_code, e.err_str, gp_token_expiry_tag);	
				}				
				return;
			}					
		}

		/// <summary>
		/// Fetches the URL and, on success, first tries to decode the bytes as an image.
		/// `LoadImage` resizes the 2x2 placeholder texture to the image's own size. If decoding
		/// fails, the unused texture is destroyed and the body text is delivered instead. On error,
		/// `request.Failure` receives the error string.
		/// </summary>
		IEnumerator WWWLoadData(RG_WWWRequest request)
		{
			WWW www = new WWW(request.url);		
			yield return www;

			RG_ExternDeclarations.NativeLog(log_prefix + "WWWLoadData " + www.text);
			
			if(string.IsNullOrEmpty(www.error) == true)
			{	
				Texture2D tex = new Texture2D(2, 2);
				if(www.bytes != null && www.bytes.Length > 0 && tex.LoadImage(www.bytes))
					loaded = tex;
				else
				{
					Destroy(tex);
					loaded = www.text;
				}
				request.Success(loaded);
			}
			else
			{	
				loaded = null;
				request.Failure(www.error);
			}					
		}

		#endregion

		/// <summary>
		/// True while at least one request counted through `RequestCount` has not yet reported
		/// success or failure.
		/// </summary>
		public static bool IsBusy
		{			
			get
			{
				return requestCount > 0;
			}	
		}

		public static string DeviceID
		{
			get
			{
				return DeviceInfoManager.GetDeviceUniqueIdentifier();
			}
		}

		/// <summary>
		/// Returns an empty string on any platform other than Android, iPhone or WP8, including the
		/// editor.
		/// </summary>
		public static string Device
		{
			get
			{
				string deviceType = string.Empty;

				if(Application.platform==RuntimePlatform.Android)
					deviceType = RG_Device_Type.Android.ToString();
				else if(Application.platform==RuntimePlatform.IPhonePlayer)
					deviceType = RG_Device_Type.iOS.ToString();
				else if(Application.platform==RuntimePlatform.WP8Player)
					deviceType = RG_Device_Type.Windows.ToString();

				return deviceType;							
			}
			
		}

		/// <summary>
		/// Read once when the type initialises, and read again by `Load`; `SaveLogin` writes the
		/// key but does not refresh this field.
		/// </summary>
		static string userName = PlayerPrefs.GetString("RG_AM_userName", null);
		
		public static string UserName
		{
			get
			{
				return userName;
			}
		}

		static RG_Login_Type loginType = (RG_Login_Type)PlayerPrefs.GetInt("RG_AM_loginType", 0);
		public static RG_Login_Type LoginType
		{
			get
			{
				return loginType;
			}
		}

		static string name = PlayerPrefs.GetString("RG_AM_name", null);
		public static string DisplayName
		{
			get{ return name;}
		}

		/// <summary>
		/// A login counts as created only when a user name is stored and the login type is not
		/// `None`.
		/// </summary>
		public static bool IsLoginCreated
		{
			get
			{
				bool bRet = false;

				if(string.IsNullOrEmpty(userName) == false && loginType != RG_Login_Type.None)
				{
					bRet = true;
				}

				return bRet;
			}
		}

		public bool IsNewProfile
		{
			get{ return bIsNewUser; }
		}

		public bool IsUserLoggedIn
		{
			get{ return bIsLoggedIn; }
		}

		public RG_Player CurrentPlayer
		{
			get
			{
				return player;
			}
		}
			
		public RG_User CurrentOpponent
		{
			get
			{
				return opponent;
			}
		}
			
		public PBUser CurrentPlayerUser
		{
			get{return currentPlayerUser; }
		}

		public PBUser CurrentOpponentUser
		{
			get{return currentOpponentUser; }
		}

		public RG_Session CurrentSession
		{
			get
			{
				return currentSession;
			}
		}		

		public RG_League CurrentLeague
		{
			get
			{
				return currentLeague;
			}
		}

		/// <summary>
		/// A player whose user name is empty or null is treated the same as having no player at
		/// all.
		/// </summary>
		bool isPlayerValid
		{
			get
			{
				return player != null && string.IsNullOrEmpty(player.userName) == false;
			}
		}

		/// <summary>
		/// Silences only the start and stop indicator events; the request count is still tracked
		/// while this is set.
		/// </summary>
		public static bool DisableIndicatorEvent
		{
			get {return bDisableIndicatorEvent; }
			set { bDisableIndicatorEvent = value; }
		}

		public RG_GameScores GameScores
		{
			get
			{
				return gameScores;
			}
		}

		public RG_GameScore MyGameScore
		{
			get
			{
				return gameScore;
			}
		}	

		public List<RG_League> LeaguesInfo
		{
			get
			{
				return leaguesInfo;
			}
		}
		public List<RG_User> UserList
		{
			get
			{
				return matchMakingUsers;
			}
		}

		public List<string> RecommandedUserNames
		{
			get{ return recommendedUserNames; }
		}

		public List<RG_Login> MultipleLoginProfiles
		{
			get{ return testUserLogin; }
		}

		#region indicator calls

		static int requestCount = 0;
		static bool bDisableIndicatorEvent = false;

		/// <summary>
		/// The setter clamps the count at 0. It raises the stop event every time the new value is 0
		/// or less, including repeated decrements while already at zero. It raises the start event
		/// whenever the new value is exactly 1. Traced: 0→1 starts, 1→2 is silent, 2→1 starts
		/// again, and 1→0 stops.
		/// </summary>
		static int RequestCount
		{
			get
			{
				return requestCount;
			}
			set
			{
				requestCount = value;

				if (requestCount <= 0) 
				{
					requestCount = 0;

					if(OnStopIndicatorEvent != null && bDisableIndicatorEvent == false)
					{
						OnStopIndicatorEvent();
					}
				}
				else if (requestCount == 1) 
				{
					if(OnStartIndicatorEvent != null && bDisableIndicatorEvent == false)
					{
						OnStartIndicatorEvent();
					}
				}
							
			}
		}

		#endregion

		#region Profile caching

		static Hashtable profileData;
		#endregion
		public string playerLoggedInOn;

		#region UserData

		static bool bIsNewUser = false;
		RG_Player player;
		RG_User opponent;
		PBUser currentPlayerUser;
		PBUser currentOpponentUser;
		RG_Session currentSession;
		List<RG_Login> testUserLogin; //for testing creating multiple profiles	
		List<string> recommendedUserNames;	
		RG_League currentLeague;
		
		static bool bIsLoggedIn = false;
		static bool bCheckOnceForRunningLeagues = false;

		#endregion

		#region Server Data
		List<RG_User> matchMakingUsers;

		RG_GameScores gameScores;
		RG_GameScore gameScore;

		List<RG_League> leaguesInfo;

		#endregion

		#region Cached data

		static long apiCount = 0; 
		/// <summary>
		/// Floors the cached server time, so 1234.9 seconds reads as 1234.
		/// </summary>
		public long TimeInSeconds
		{
			get
			{
				return (long)(Math.Floor(currentTimeInSeconds));
			}
		}
		public DateTime CurrentDateTime
		{
			get{ return currentDateTime; }
		}

		static Dictionary<string, object> savedData;

		List<RG_LeagueRewardData> rewardedLeagues;
		List<string> checkingLeagues;
		List<string> unKnownLeagues;


		/// <summary>
		/// Expiry values kept as `DateTime.ToString` text; `IsAccessTokenExpired` compares them as
		/// strings, so a change of culture between saving and checking reads as expired.
		/// </summary>
		static string FB_Expiry;
		static string GP_Expiry;

		#endregion

		#region Cached Data Properties

		public static long APICount
		{
			get
			{
				return apiCount;
			}
		}
		
		public static   Dictionary<string, object> SavedData
		{
			get{return savedData;}
		}
		#endregion

		#region load/save login credentails	

		static float latitude;
		static float longitude;
		/// <summary>
		/// Returns false only when the stored string equals `expiry.ToString()` and `expiry` is not
		/// `MinValue`. Because &amp;&amp; binds tighter than ||, the second branch is also taken
		/// for any type when `expiry` is `MinValue`, and it then returns true. A Facebook check
		/// with no stored value falls through to the final true.
		/// </summary>
		public bool IsAccessTokenExpired(RG_Login_Type linkType, DateTime expiry)
		{
			if(linkType == RG_Login_Type.Facebook && !string.IsNullOrEmpty(FB_Expiry))
			{
				return FB_Expiry!=expiry.ToString() || expiry == DateTime.MinValue;
			}	
			else if(linkType == RG_Login_Type.Google && !string.IsNullOrEmpty(GP_Expiry) || expiry == DateTime.MinValue)
			{
				return GP_Expiry != expiry.ToString() || expiry == DateTime.MinValue;
			}
			else
				return true;

		}


		/// <summary>
		/// Writes only to PlayerPrefs, without calling `PlayerPrefs.Save` or updating the cached
		/// static fields. A call with an empty name or the `None` type is ignored.
		/// </summary>
		public void SaveLogin(string uName, string dName, RG_Login_Type lType = RG_Login_Type.UserName)
		{
			if ( !string.IsNullOrEmpty(uName) && lType != RG_Login_Type.None ) 
			{
				PlayerPrefs.SetString("RG_AM_userName", uName);
				PlayerPrefs.SetInt("RG_AM_loginType", (int)lType);
				PlayerPrefs.SetString("RG_AM_name", dName);						
			}
		}

		/// <summary>
		/// Refreshes every cached static from PlayerPrefs. Missing coordinates default to 0, and
		/// the other missing keys fall back to null.
		/// </summary>
		void Load()
		{
			userName = PlayerPrefs.GetString("RG_AM_userName", null);			
			loginType = (RG_Login_Type)PlayerPrefs.GetInt("RG_AM_loginType", 0);
			name = PlayerPrefs.GetString("RG_AM_name", null);
			latitude = PlayerPrefs.GetFloat("RG_AM_Latitude", 0);
			longitude = PlayerPrefs.GetFloat("RG_AM_Longitude", 0);
			FB_Expiry = PlayerPrefs.GetString("RG_AM_FB_Expiry", null);
			GP_Expiry = PlayerPrefs.GetString("RG_AM_GP_Expiry", null);

			RG_ExternDeclarations.NativeLog(log_prefix + "Load userName := " + userName + " loginType := " + loginType, RG_ExternDeclarations.LogType.Error);
			Debug.LogError(log_prefix + "Load userName := " + userName + " loginType := " + loginType);
		}

		/// <summary>
		/// Writes the cached statics back and then flushes them with `PlayerPrefs.Save`, so they
		/// persist even if the app is killed afterwards.
		/// </summary>
		void Save()
		{			
			RG_ExternDeclarations.NativeLog(log_prefix + "Save userName := " + userName + " loginType := " + loginType, RG_ExternDeclarations.LogType.Error);

			PlayerPrefs.SetString("RG_AM_userName", userName);
			PlayerPrefs.SetInt("RG_AM_loginType", (int)loginType);
			PlayerPrefs.SetString("RG_AM_name", name);						

			PlayerPrefs.SetFloat("RG_AM_Latitude", latitude);
			PlayerPrefs.SetFloat("RG_AM_Longitude", longitude);			

			PlayerPrefs.SetString("RG_AM_FB_Expiry", FB_Expiry); 
			PlayerPrefs.SetString("RG_AM_GP_Expiry", GP_Expiry); 

			PlayerPrefs.Save();
		}

		/// <summary>
		/// Removes only the stored keys; the cached static fields keep their values until `Load`
		/// runs again.
		/// </summary>
		void Clear()
		{
			PlayerPrefs.DeleteKey("RG_AM_userName");
			PlayerPrefs.DeleteKey("RG_AM_loginType");
			PlayerPrefs.DeleteKey("RG_AM_name");
			PlayerPrefs.DeleteKey("RG_AM_Latitude");
			PlayerPrefs.DeleteKey("RG_AM_Longitude");

			PlayerPrefs.DeleteKey("RG_AM_FB_Expiry");
			PlayerPrefs.DeleteKey("RG_AM_GP_Expiry");


			PlayerPrefs.Save();
		}

		#endregion	

		#region saved data	

		/// <summary>
		/// Passing true for `bIgnoreRequestCount` is for responses that were never counted, so the
		/// count does not drop twice.
		/// </summary>
		void OnSuccess(object response, string tag, bool bIgnoreRequestCount = false)
		{
			if(bIgnoreRequestCount == false)
			RequestCount--;

			RG_ExternDeclarations.NativeLog(log_prefix + "OnSuccess  tag " + tag);

			if(OnSuccessEvent!=null)
			{
				OnSuccessEvent(response, tag);
			}
		}

		/// <summary>
		/// A code of 0 whose message contains "Connection Error" is remapped to 1. That remapped
		/// code reaches only the log, because `OnFailureEvent` receives just the exception object
		/// and the tag.
		/// </summary>
		void OnFaliure(object exception, int errorCode, string errorMsg, string tag, bool bIgnoreRequestCount = false)
		{
			if(bIgnoreRequestCount == false)
				RequestCount--;

			if(errorCode == 0 && errorMsg.Contains("Connection Error"))
			{
				errorCode = 1;
			}

			RG_ExternDeclarations.NativeLog(log_prefix + "OnFaliure " + errorCode + " " + errorMsg  + " tag " + tag, RG_ExternDeclarations.LogType.Error);

			if(OnFailureEvent!=null)
			{
				OnFailureEvent(exception, tag);
			}
		}

		#endregion

		#region name display

		/// <summary>
		/// Picks the name field chosen by `RG_ServerLayer.DisplayNameSetting` and falls back to
		/// `uName` when the result is empty or shorter than 3 characters. For example, a
		/// two-character first name falls back, and so do two null name parts, because they join to
		/// " ", which is only 1 character long.
		/// </summary>
		public static string GetName(string uName, string fName, string lName, string eMail)
		{
			string displayName = uName;
			switch(RG_ServerLayer.DisplayNameSetting)
			{
				case RG_ServerLayer.DisplayName.UserName:
					displayName = uName;
					break;
				case RG_ServerLayer.DisplayName.FirstName:
					displayName = fName;
					break;
				case RG_ServerLayer.DisplayName.FirstName_LastName:
					displayName = fName + " " + lName;
					break;
				case RG_ServerLayer.DisplayName.Email:
					displayName = eMail;
					break;
			}

			if(string.IsNullOrEmpty(displayName) || displayName.Length < 3)
				displayName = uName;

			return displayName;
		}
		#endregion


		#region polling responses

		static bool bPollInProgress;
		static bool bPollNotificationsActive = false;
		double pauseTime = 0;
		bool bApplicationPaused = false;
		/// <summary>
		/// Public so other code can see whether a notification poll has run yet.
		/// </summary>
		public bool bNotificationPollCalledOnce = false;
		List<int> sessionIndexes;
		List<RG_League> leagueStartedIds;
		List<RG_League> leagueCompletedIds;
		List<RG_League> leagueUpcomingIds;
		List<RG_FriendRequest> friendRequestIds;
		List<RG_GiftRequest> giftRequestIds;
		List<RG_Gift> giftIds;

		#endregion

		#region send to server on activate

		bool bUpdateGameData = false;
		bool bUpdateExistingLeagues = false;
		bool bUpdateDeviceID = false;
		bool bUpdateUserName = false;

		bool bLinkFB = false;
		bool bLinkGP =false;

		RG_Login_Type accessTokenType;
		bool bDeLinkSocialAccount = false;
		#endregion


		#region RG Async Response in server

		RG_Session revengeSession;
		bool bTakeRevenge = false;

		#endregion
	}
}
