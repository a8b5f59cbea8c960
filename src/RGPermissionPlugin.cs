using System;
using UnityEngine;
using UnityEngine.Assertions.Must;
using UnityEngine.SceneManagement;
using ZalreLia;
using ZalreLia.Utilities;
using ZalreLia.PushNotification;

/* NAME: RGPermissionPlugin
 * PURPOSE: This Monobehaviour class that is added to the gameobject in the splash that invokes the permission request.
 * USAGE: To the GO add the RGpermissionplugin script from the Android folder.
*/

public class RGPermissionPlugin : MonoBehaviour
{
	private const string CLASS_NAME = "RGPermissionPlugin.";
    private static Action<string> registrationCallback;
	//Calls when the application is paused, when its paused from the host device means its not performing any activity			
	void OnApplicationPause(bool isPaused)
	{
	    // Runs on every resume, including the first focus after launch, so the permission check
	    // happens again each time.
	    if (isPaused) return; //Return if the application is paused meaning its not running in the foreground
		ZalreLiaLogs.Log("RGPermissionPlugin. Before calling permission");		
		// The callback is set before asking, so it is ready when all permissions are granted.
		AndroidPermissionUtil.onAllRequiredPermissionGrantedCallback = StartGame; 
		ZalreLiaManager.InitializeUtilClasses();
		AndroidPermissionUtil.AskAndroidPermissionsOnStart(); //Call this method to check the permission. If all the requried permissions are granted it calls onAllRequiredPermissionGrantedCallback				
		ZalreLiaLogs.Log("RGPermissionPlugin.After calling permission");
	}

	//Start the application
	private void StartGame(bool result=true)//After the plugin checks for the permission and if result is true, calls this method
	{
		ZalreLiaManager.Initialize();
        ZalreLiaLogs.Log(CLASS_NAME + "StartGame");
        RGPushNotification.onPushNotificationRegistration += onRegistration;
        PluginsManager.RegisterRGPushNotification();
        // Build index 1 is the scene loaded after the splash.
        SceneManager.LoadScene(1);
	}

    static void onRegistration(string regId)
    {
        Debug.Log("############## GOW push register id: " + regId);
    }


}
