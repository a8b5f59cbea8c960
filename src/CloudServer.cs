/*
 * Talks to a web service over HTTP to check, upload and download a player's saved progression.
 * Each public method rejects an empty player id, stores the game id, player id and callback in
 * fields, and starts a coroutine. The coroutine sends those values as request headers with Unity's
 * WWW class and polls once per frame, with a 15-second limit. The check and upload coroutines
 * report through the stored callback whether the request finished in time and without error. The
 * object survives scene loads so these coroutines are not cut off.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;

public class CloudServer : MonoBehaviour {
    private const string GET_VERSION_URL = "http://social.partnerstudio.example/Facebook/getCloudVersion.php";

    private const string UPLOAD_PROGRESSION_URL = "http://social.partnerstudio.example/Facebook/submitCloud.php";

    private const string DOWNLOAD_PORGRESSION_URL = "http://social.partnerstudio.example/Facebook/getCloud.php";
       
    /// <summary>
    /// Sent as the "version" header on upload; it starts at -1.
    /// </summary>
    int m_iVersionOnCloud = -1;

    /// <summary>
    /// Set by each public method just before StartCoroutine; the coroutine copies them into its
    /// headers before its first yield.
    /// </summary>
    string m_gameID = null;
    string m_facebookId = null;

    int m_iProgressionLevel = 0;

    /// <summary>
    /// There is one callback slot per request kind. Starting a second request of the same kind
    /// before the first finishes replaces the callback, so the first coroutine ends up calling the
    /// newer one.
    /// </summary>
    System.Action< bool,string > dataAvailableCallback = null;
    System.Action< bool > uploadProgressionCallback = null;
    System.Action< bool > downloadProgressionCallback = null;
    System.Action< bool,int,string > progressionLevelCallback = null;
    /// <summary>
    /// Keeps progression checks to one at a time. It is set in CheckDataProgressionLevel and
    /// cleared when _checkProgressionLevel finishes, including after a timeout or error.
    /// </summary>
    bool isCheckProgressionInProcess = false;


    string m_deviceName = string.Empty;
    
    void Awake(){
        // Keeps this object and its running coroutines alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }
    
    void Start () {
    }

    public void CheckDataProgressionLevel(string gameId, string facebookId, System.Action< bool, int, string > callback) {
        // Only an exact empty string is rejected here. The callback is not called in that case, so
        // the caller gets no answer.
        if (facebookId == string.Empty) {
            if (Debug.isDebugBuild)
                Debug.Log("facebook is empty");
            return;
        }
        else {
           // A call made while a check is running returns without storing its callback, so that
           // caller is never answered.
           if (isCheckProgressionInProcess) return;
           isCheckProgressionInProcess = true;
           m_gameID = gameId;
           m_facebookId = facebookId;
           progressionLevelCallback = callback;
           StartCoroutine(_checkProgressionLevel());
        }          
    }    
    
    public void DownloadProgressionAndSync(string gameId, string facebookId, System.Action< bool > callback) {
        if (facebookId == string.Empty)
        {
            if (Debug.isDebugBuild)
                Debug.Log("facebook is empty");
            return;
        }
        else
        {
           m_gameID = gameId;
           m_facebookId = facebookId;                
           downloadProgressionCallback = callback;
           StartCoroutine(_downloadProgression());
        }
    }
        
        
    public void UploadProgression(string gameId, string facebookId, int progressionLevel, System.Action< bool > callback) {
        if (facebookId == string.Empty)
        {
            if (Debug.isDebugBuild)
                Debug.Log("facebook is empty");
            return;
        }
        else
        {
           m_gameID = gameId;
           m_facebookId = facebookId;
           uploadProgressionCallback = callback;
           StartCoroutine(_uploadProgression(progressionLevel));
        }
    }

    IEnumerator _checkProgressionLevel() {
      
        var headers = new Hashtable();
        headers["id"] = m_facebookId;
        headers["gameId"] = m_gameID;

	    // The ids travel as HTTP headers with no body, so WWW issues a GET request.
	    WWW www = new WWW(GET_VERSION_URL, null, headers);
        float fStartTime = Time.time;
        bool isDataAvailable = true;

        while(!www.isDone) {
            yield return null;

            // The limit is measured in scaled game time (Time.time), not real time.
            if(Time.time - fStartTime > 15) {
                isDataAvailable = false;
                break;
            }
        }

        // A timeout has already set this false; otherwise any non-empty error text marks the data
        // as unavailable.
        if (isDataAvailable && !string.IsNullOrEmpty(www.error))
            isDataAvailable = false;

        // The second argument is 1 when the response text contains "404" anywhere and 2 otherwise,
        // and the raw text is passed as the third. For example, a reply with no request error
        // whose body includes "404" gives (true, 1, body).
        if (progressionLevelCallback != null)
            progressionLevelCallback( isDataAvailable, www.text.Contains("404") ? 1 : 2, www.text);

        // Cleared only after the callback returns, so a new check started from inside the callback
        // is turned away by the in-process guard.
        isCheckProgressionInProcess = false;

        yield return null;
    }

    IEnumerator _downloadProgression() {
        var headers = new Hashtable();
        headers["id"] = m_facebookId;
        headers["gameId"] = m_gameID;
               
        WWW www = new WWW(DOWNLOAD_PORGRESSION_URL, null, headers);
        float fStartTime = Time.time;
        bool isDataAvailable = true;

        while(!www.isDone) {
            yield return null;

            if(Time.time - fStartTime > 15) {
                isDataAvailable = false;
                break;
            }
        }

        yield return null;
    }
        
    IEnumerator _uploadProgression(int progressionLevel) {
        // Records the level last sent; the request itself uses the parameter.
        m_iProgressionLevel = progressionLevel;

        var headers = new Hashtable();
        headers["progressionLevel"] = progressionLevel.ToString();
        headers["id"] = m_facebookId;
        headers["gameId"] = m_gameID;
        // Numbers are sent as strings because header values are text.
        headers["version"] = m_iVersionOnCloud.ToString();
        headers["device"] = m_deviceName;

		
		WWW www = new WWW(UPLOAD_PROGRESSION_URL, null, headers);
        float fStartTime = Time.time;
        bool isSuccess = true;
        
        while(!www.isDone) {
            
            yield return null;
            
            // Success here only means the request finished within 15 s without a request error;
            // the response content is not checked.
            if(Time.time - fStartTime > 15) {
                isSuccess = false;
                break;
            }
        }

        if (isSuccess && !string.IsNullOrEmpty(www.error))
            isSuccess = false;

        // Also called on timeout or error, with false; the callback is read from the field at this
        // point.
        if (uploadProgressionCallback != null)
            uploadProgressionCallback(isSuccess);

        yield return null;
    }
}
