/*
 * Counts frames in one-second windows of real time. When showOnScreen is true, it draws the last
 * count and a development-build version label near the bottom of the screen.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
	private float				nextTime;
	private int					frames;
	private bool 				showOnScreen = false;
	private string				strFPS = string.Empty;
	private string				strVersion = string.Empty;

	// Use this for initialization
	void Start()
	{
		if (showOnScreen)
		{
			strFPS = "FPS: " + frames.ToString();
		}
		
		// realtimeSinceStartup ignores timeScale, so each window lasts one real second.
		nextTime = Time.realtimeSinceStartup + 1.0f;
		strVersion = "DEVELOPMENT BUILD: v" + Utility.GetAPKVersion();
	}
	
	// Update is called once per frame
	void Update()
	{
		frames += 1;
		
		if(Time.realtimeSinceStartup >= nextTime)
		{
			if (showOnScreen)
			{
				strFPS = "FPS: " + frames.ToString();
			}
			// The count restarts for each new window.
			frames = 0;
			nextTime = Time.realtimeSinceStartup + 1.0f;
		}
	}

	private void OnGUI()
	{
		if (showOnScreen)
		{
			GUI.Label(new Rect(680, Screen.height - 20, 200, 50), strFPS);
			GUI.Label(new Rect(380, Screen.height - 20, 200, 40), strVersion);
		}
	}
}
