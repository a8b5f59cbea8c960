/*
 * Handles the app being opened from a local or remote notification. Each handler logs the message
 * in debug builds and, when Globals.gRGAEnable is set, sends a PushNote analytics event tagged
 * Local or Remote.
 */
using UnityEngine;

public class MsgFromXcode : MonoBehaviour {

    public void OpenFromLocalNotification(string msg)
    {
        if(Debug.isDebugBuild)
            Debug.Log(" %%%%%%%%%%%%%%%%%%%%   OpenFromLocalNotification   " + msg);
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("PushNote", "Local", string.Empty, string.Empty, string.Empty);
        }
    }

    public void OpenFromRemoteNotification(string msg)
    {
        if(Debug.isDebugBuild)
            Debug.Log(" &&&&&&&&&&&&&&&&&&&&&&&&   OpenFromRemoteNotification   " + msg);
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("PushNote", "Remote", string.Empty, string.Empty, string.Empty);
        }
    }


    /// <summary>
    /// Kept across scene loads so these handlers stay reachable.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
    
    
    // Use this for initialization
    void Start () {
	
    }
	
	// Update is called once per frame
    void Update ()
    {
	
    }


}
