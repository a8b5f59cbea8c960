using UnityEngine;
using System.Runtime.InteropServices;

public static class externDeclarations {
	
	#if UNITY_IPHONE && !UNITY_EDITOR
	[DllImport ("__Internal")]
	private static extern void _GameCenterPopUp();
	#endif

	#if UNITY_IPHONE && !UNITY_EDITOR
	[DllImport ("__Internal")]
	private static extern void _saveSnap();
	#endif

	#if UNITY_IPHONE && !UNITY_EDITOR
	[DllImport ("__Internal")]
	private static extern void _NativeLog(string msg);
	#endif

	#region Show GameCenter Popup ***********************************
	public static void GameCenterPopUp()
	{
		#if UNITY_IPHONE && !UNITY_EDITOR
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_GameCenterPopUp();
			
			if(Debug.isDebugBuild)
			{
				Debug.Log("unity Save to gallery called");
			}
		}
		#endif
	}
	#endregion
	
	#region Save to Gallery ***********************************
	public static void SaveSnap()
	{
		#if UNITY_IPHONE && !UNITY_EDITOR
		if(Application.platform==RuntimePlatform.IPhonePlayer){
			_saveSnap();
			
			if(Debug.isDebugBuild)
			{
				Debug.Log("unity Save to gallery called");
			}
		}
		#endif
	}
	#endregion

	#region NativeLog Wrapper ***********************************
	public static void NativeLog(string msg)
	{
		#if UNITY_IPHONE && !UNITY_EDITOR
		if(Application.platform==RuntimePlatform.IPhonePlayer){
			_NativeLog(msg);
		}
		else if(Debug.isDebugBuild)
		{
			Debug.Log(msg);
		}
		
		#else
		if(Debug.isDebugBuild)
		{
			Debug.Log(msg);
		}
		#endif
	}
	#endregion

	//Bundle Version
	public static string GetBundleVersion(){
		if(!string.IsNullOrEmpty(m_bundleVersion)){
			return m_bundleVersion;
		}
		
		return m_bundleVersion;
	}
	
	private static string m_bundleVersion = string.Empty;
	
	#region ShowAndroidToast
	/// <summary>
	/// this built in popup can be called only from UI thread, that's why we are using showToast() 
	/// method as a wrapper
	/// </summary>
	public static void ShowAndroidToast(string msg){
		if (Application.platform == RuntimePlatform.Android){
			var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			
			toastString = msg;
			currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(showToast));
		}
	}
	private static void showToast(){
		if(Application.platform == RuntimePlatform.Android){
			var context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
			var Toast = new AndroidJavaClass ("android.widget.Toast");
			var javaString = new AndroidJavaObject("java.lang.String", toastString);        //Create toast with java string
			var toast = Toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, Toast.GetStatic<int>("LENGTH_SHORT"));
			toast.Call("show");
		}
	}
	private static AndroidJavaObject currentActivity;                   //Current activity
	private static string toastString;									//String to be shown in android toast popup
	#endregion

}
