/*
 * Test behaviour: it starts a native video with two overlay lines, moves the second line to screen
 * centre after two seconds, hides the video on Escape (the Android back key) and forwards
 * application pause to the player.
 */
using UnityEngine;

public class NativeVideoPlayerDemo : MonoBehaviour {

	// Use this for initialization
	void Start () {

		NativeVideo.Instance.PlayVideo ("narrative_in");
		NativeVideo.Instance.ShowOverlayText( "XXAB download in progress ..." , "XXDoupbe tap to skip video");

		Invoke ("Test" , 2.0f );
	}
	
	void VideoFinished() 
	{
		if(Debug.isDebugBuild)Debug.Log("Video Finished");
	}


	void Test()
	{
		NativeVideo.Instance.SetOverlayText2("Hi Test" , Screen.width / 2  , Screen.height / 2 , Screen.width / 2 );
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {

			NativeVideo.Instance.hide();
		}
	}

	/// <summary>
	/// The argument is Unity's pause flag: true while the app is pausing calls Pause, false on
	/// return calls Resume.
	/// </summary>
	void OnApplicationPause(bool bFocus)
	{
		if( !bFocus )
			NativeVideo.Instance.Resume ();
		else
			NativeVideo.Instance.Pause (); 
	}
}
