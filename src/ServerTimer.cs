using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using SecureData;

/// <summary>
/// Singleton MonoBehaviour that survives scene loads; the clock only advances after a successful
/// fetch sets the server time.
/// </summary>
public class ServerTimer : MonoBehaviour {

	/// <summary>
	/// A flag to switch between Testing and Production timer to get data whether to send update or expired callback
	/// </summary>
	private bool bTestingMode = false;

	/// <summary>
	/// Timer API URL
	/// </summary>
	private static string testing_url = "http://203.0.113.10/timerapi/getTimerData?gameId=";
	/// <summary>
	/// Init appends the game id to these URLs, so calling Init twice appends it twice.
	/// </summary>
	private static string live_url = "http://timer.example/timerapi/getTimerData?gameId=";

	/// <summary>
	/// Server Timer Start DateTime
	/// </summary>
	private System.DateTime m_curDateTime;

	/// <summary>
	/// Create singleton instance for Timer Singleton
	/// </summary>
	private static ServerTimer instance = null;

	/// <summary>
	/// to get current dateTime
	/// </summary>
	public System.DateTime CurrentDateTime {
		get {
			return m_curDateTime;
		}
	}

	/// <summary>
	/// to get current dateTimeString
	/// </summary>
	public string CurrentDateTimeString {
		get {
			return (m_curDateTime.Date + " " + m_curDateTime.TimeOfDay);
		}
	}

	public long GetCurretTimeInSeconds {
		get {
			// The epoch here is 2000-01-01, not 1970, and its Kind is unspecified; one second
			// after that instant gives 1.
			System.DateTime epochStart = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			System.TimeSpan cur_time = (this.CurrentDateTime).ToUniversalTime() - epochStart;
			// Floor drops the fraction, so 12.9 seconds since the epoch reads as 12.
			return (long)Math.Floor(cur_time.TotalSeconds);
		}
	}

	/// <summary>
	/// Intialise the Timer Instance
	/// </summary>
	public static void Init() {

		string gameID = ZalreLia.PluginsManager.gameId;
		
		// The live URL is built from this assigned value, not from the plugin manager's id; the
		// testing URL still uses the plugin manager's id.
		gameID = "YOUR_GAME_ID";

		testing_url += ZalreLia.PluginsManager.gameId;

		live_url += gameID;

		// The component's Awake sets the instance; a second Init while one exists creates nothing.
		if (instance == null) {
			// Instantiate Timer GameObject.
			GameObject p = new GameObject ("ServerTimer");
			if (p != null) {
				ServerTimer timer = p.AddComponent<ServerTimer> ();
			}
		}


	}

	/// <summary>
	/// to get instance of this singleton
	/// </summary>
	public static ServerTimer Instance {
		get {
			return instance;
		}
	}


	/// <summary>
	/// WWW Object
	/// </summary>
	private WWW www = null;

	/// <summary>
	/// Delegate callback for WWW, this gets called when the request finishes
	/// </summary>
	/// <param name="timerData">Timer data.</param>
	/// <param name="error">Error.</param>
	public delegate void OnWWWFinished(string timerData, string error);

	/// <summary>
	/// Raised with the previous timer id when a fetch returns a different timer id than the one
	/// held.
	/// </summary>
	public static event System.Action<long, SecureData.TimerData> OnTimerExpiredEvent = null;

	public static event System.Action<SecureData.TimerData> OnTimerUpdateEvent = null;

	public static event System.Action<long, string> OnTimerErrorEvent = null;

	/// <summary>
	/// Raised before a fetch starts and whenever the local countdown reaches zero, with the timer
	/// id known at that moment.
	/// </summary>
	public static event System.Action<long> OnTimeRemainingCheckEvent = null;

	/// <summary>
	/// The current timer identifier.
	/// </summary>
	private long currentTimerId = -1;

	/// <summary>
	/// The time remaining.
	/// </summary>
	private double timeRemaining = -1;

	/// <summary>
	/// The latency is an estimate of how long it took to get the web request, it is added to the remaining time.
	/// </summary>
	private const int latency = 5000;

	/// <summary>
	/// The previous time stamp in seconds.
	/// </summary>
	private float prevTimeStamp = -1;

	/// <summary>
	/// The current timer details
	/// </summary>
	private SecureData.TimerData currentTimer = null;

	/// <summary>
	/// The remaining time string.
	/// </summary>
	private string remainingTimeStr = null;

	/// <summary>
	/// The dt is used to reduce frequency of calculating remaining time string.
	/// </summary>
	private float dt = 0;

	/// <summary>
	/// The b error.
	/// </summary>
	private bool bError = false;

	/// <summary>
	/// Flag to denote whether WWW request is completed or not.
	/// </summary>
	private bool bIsBusy = false;

	/// <summary>
	/// Flag to denote whether remaining time is 0 or not.
	/// </summary>
	private bool bIsTimeRemainingZero = false;

	/// <summary>
	/// Load timer cache.
	/// </summary>
	private void load() {

		if (currentTimer == null) {
			currentTimer = new SecureData.TimerData();
		}

		// The stored id lets a restarted game tell whether the event changed while it was closed,
		// so the expired event can fire.
		if (currentTimerId == -1) {
			string timerKey = "ST_TimerId";

			if (PlayerPrefs.HasKey (timerKey)) {
				// Throws if the stored string is not a valid long.
				currentTimerId = Convert.ToInt64(PlayerPrefs.GetString (timerKey));
			}
		}
	}

	/// <summary>
	/// Called when object instantiated in the scene.
	/// </summary>
	void Awake () {

		// Only the first instance is kept; any later copy destroys its own GameObject.
		if (instance == null) {
			DontDestroyOnLoad (this.gameObject);
			instance = this;

			load ();

		} else {
			Destroy (this.gameObject);
		}
			
	}

	/// <summary>
	/// LateUpdate is called every frame.
	/// </summary>
	void LateUpdate(){
		
		// The countdown runs only after a timer id is known and time is left; at zero it stops
		// until a fetch resets it.
		if ((currentTimerId != -1) && (timeRemaining > 0)) {
			bIsTimeRemainingZero = false;

			float timeStamp = Time.realtimeSinceStartup;
			// On the first frame after a fetch, prevTimeStamp was set at response time, so no
			// stale gap is subtracted.
			float dt2 = timeStamp - prevTimeStamp;

			dt += dt2;

			prevTimeStamp = timeStamp;

			// dt2 is in seconds and timeRemaining in milliseconds; a 0.016 s frame removes 16 ms.
			timeRemaining -= (dt2 * 1000);

			//Check if event is expired
			if (timeRemaining < 0.0) {
				
				// Clamping to exactly zero makes the string refresh below fire on this frame and
				// stops further countdown.
				timeRemaining = 0;
				bIsTimeRemainingZero = true;

				if (OnTimeRemainingCheckEvent != null) {
					OnTimeRemainingCheckEvent (currentTimerId);
				}

				// The random 1.5–2.5 s delay spreads re-sync requests from many clients after the
				// same expiry.
				Invoke ("GetCurrentTimerDetails", UnityEngine.Random.Range (1.5f, 2.5f));
			}

			//Reduce frequency of string generation
			if ((dt > 0.5f) || (timeRemaining == 0)) {

				dt = 0;

				TimeSpan timeSpan = TimeSpan.FromMilliseconds (timeRemaining);

				// Only hours, minutes and seconds are shown; a remaining time of 26 hours displays
				// as 02:00:00.
				remainingTimeStr = string.Format ("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
			}
		}

	}

	#region prevDname

	private double prevDeltaTime = -1;

	#endregion

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () {

		// Server time is -1 until a response sets it, so the clock does not run from an unset
		// value.
		if (currentTimer.CurrentDateTime != -1) {
			double curTime = Time.unscaledTime;

			// Skips the first sample so no gap from startup is added to the clock.
			if (prevDeltaTime > 0) {

				double dt = curTime - prevDeltaTime;

				m_curDateTime = m_curDateTime.AddSeconds(dt);
			}

			prevDeltaTime = curTime;
		}

	}

	/// <summary>
	/// This function is called when the object becomes enabled and active.
	/// </summary>
	void OnEnable()
	{
		InternetCheker.OnInternetConnectivityStatusChange += OnInternetConnectivityStatusChange;
	}

	/// <summary>
	/// This function is called when the behaviour becomes disabled or inactive.
	/// </summary>
	void OnDisable()
	{
		InternetCheker.OnInternetConnectivityStatusChange -= OnInternetConnectivityStatusChange;
	}

	/// <summary>
	/// Get Current Internet Status.
	/// </summary>
	/// <param name="status">If set to <c>true</c> status.</param>
	void OnInternetConnectivityStatusChange(bool status)
	{
		Debug.LogError ("Syncronising Time................! status:" + status + " currentTimerId:" + currentTimerId);
		if (status)
		{
			// Re-syncs on reconnect because the local countdown may have drifted or expired while
			// offline.
			GetCurrentTimerDetails ();	
		}
	}

	/// <summary>
	/// Gets the current timer identifier.
	/// </summary>
	/// <value>The current timer identifier.</value>
	public long CurrentTimerId {
		get {
			return currentTimerId;
		}
	}

	/// <summary>
	/// Gets the time remaining.
	/// </summary>
	/// <value>The time remaining.</value>
	public double TimeRemaining {
		get {
			return timeRemaining;
		}
	}

	/// <summary>
	/// Gets the current timer.
	/// </summary>
	/// <value>The current timer.</value>
	public SecureData.TimerData CurrentTimer {
		get {
			return currentTimer;
		}
	}

	/// <summary>
	/// Gets the time remaining string.
	/// </summary>
	/// <value>The time remaining string.</value>
	public string TimeReminingStr {
		get {
			return remainingTimeStr;
		}
	}

	/// <summary>
	/// Tells Whether Error is Occured or not while fetching Timer details from server
	/// </summary>
	/// <value><c>true</c> if error occured; otherwise, <c>false</c>.</value>
	public bool IsErrorOccured {
		get {
			return bError;
		}
	}

	/// <summary>
	/// Gets the current timer details.
	/// </summary>
	public void GetCurrentTimerDetails() {
		
		// A request already in flight causes this call to be dropped, not queued.
		if (bIsBusy == false) {
			
			// When the countdown already hit zero the check event was raised then, so it is not
			// raised again here.
			if (!bIsTimeRemainingZero) {

				if (OnTimeRemainingCheckEvent != null) {
					OnTimeRemainingCheckEvent (currentTimerId);
				}
			}

			load ();

			string url = bTestingMode ? testing_url : live_url;

			if (www != null) {
				www = null;
			}

			www = new WWW(url);

			StartCoroutine(WaitForRequest(www, OnGetCurrentTimer));
		}
	}

	void OnGetCurrentTimer(string timerData, string error) {

		bIsTimeRemainingZero = false;

		if ((error == null) && (timerData != null)) {

			bError = false;

			// Fields missing from the response keep their previous values.
			currentTimer.ParseData (timerData);

			// The previous id is kept to decide below between the update and expired events.
			long timerIdData = currentTimerId;

			currentTimerId = currentTimer.TimerId;
			// Adds 5000 ms to the server's remaining time; a server value of 60000 ms becomes
			// 65000 ms.
			timeRemaining = currentTimer.TimeRemaining + latency;
			prevTimeStamp = Time.realtimeSinceStartup;
			m_curDateTime = currentTimer.dCurrentDateTime;

			string timerKey = "ST_TimerId";
			PlayerPrefs.SetString (timerKey, "" + currentTimerId);

			// -1 means no earlier timer was known, so a first fetch counts as an update, not an
			// expiry.
			if ((timerIdData == -1) || (timerIdData == currentTimer.TimerId)) {

				if (OnTimerUpdateEvent != null) {
					OnTimerUpdateEvent (currentTimer);
				}

			} else if (timerIdData != currentTimer.TimerId) {
				
				if (OnTimerExpiredEvent != null) {
					OnTimerExpiredEvent (timerIdData, currentTimer);
				}

			}


			//Current Timer is expired and it took more time to fetch remote timer data, trying again...
			if ((currentTimerId != -1) && (timeRemaining <= 0)) {
				
				bIsTimeRemainingZero = true;

				if (OnTimeRemainingCheckEvent != null) {
					OnTimeRemainingCheckEvent (currentTimerId);
				}


				Invoke ("GetCurrentTimerDetails", 0.5f);
			}


		} else {

			bError = true;

			if (OnTimerErrorEvent != null) {
				// currentTimer is created in load, so the error carries the last parsed id or -1.
				OnTimerErrorEvent (currentTimer != null ? currentTimer.TimerId : -1, error);
			}
				
		}

		return;
	}

	private IEnumerator WaitForRequest(WWW www, OnWWWFinished wwwFinishedDelegate) {

		bIsBusy = true;

		yield return www;


		if(www.error == null) {

			string response = www.data;

			// Strips every square bracket, including any inside string values, so a one-element
			// array response decodes as an object.
			response = response.Replace("[","").Replace("]","");

			Debug.LogError(" -- response -- "+response);

			Hashtable hashTable = MiniJSON.MiniJSON.jsonDecode (response) as Hashtable;

			if ((hashTable != null) && hashTable.ContainsKey ("status")) {

				// Only "ok" and "error" statuses call back; any other status leaves the caller
				// without a callback.
				if (hashTable ["status"].ToString () == "ok") {

					if (wwwFinishedDelegate != null) {

						wwwFinishedDelegate (response, null);
					}

				} else if (hashTable ["status"].ToString () == "error") {

					Hashtable error = hashTable ["error"] as Hashtable;

					if ((error != null) && (wwwFinishedDelegate != null)) {
						// An "error" status without an error object gives no callback.
						wwwFinishedDelegate (null, error ["message"].ToString ());
					}
				}


			} else if (wwwFinishedDelegate != null) {
			
				wwwFinishedDelegate (null, "Error From Server");
			
			}

		} else {
			Debug.LogError("WWW Error: "+ www.error);

			if (wwwFinishedDelegate != null) {
				wwwFinishedDelegate (null, www.error);
			}
		}

		// Clears only the coroutine's parameter; the www field keeps its reference.
		www = null;
		// Cleared on every path so later fetches are not blocked.
		bIsBusy = false;
	}

	public void StartAsyncDonload(string url, string fileName){
		StartCoroutine (DownloadImageAsync (url, fileName));
	}

	public static IEnumerator DownloadImageAsync(string url, string fileName)
	{
		WWW www = new WWW(url);

		yield return www;

		if (string.IsNullOrEmpty (www.error)) {
			string path = Application.temporaryCachePath + "/" + fileName;
			// Re-encodes the downloaded image as PNG whatever its original format; an existing
			// file with the same name is overwritten.
			System.IO.File.WriteAllBytes(path,www.texture.EncodeToPNG());
		} else {
			Debug.LogError ("GetTextureAsync->>Error in downloading image = "+url);	
		}
	}
}
