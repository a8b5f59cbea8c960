/*
 * This first scene loads saved data, prepares the native loading indicator and plays the intro
 * movie, unless it has already played three times since the last version reset. If the movie is
 * skipped, it goes to the Loading scene at once. Otherwise, the next resume after playback
 * (OnApplicationPause with false) triggers the same move, with Video_Logo as the level to load
 * next.
 */
using UnityEngine;
using System;

/// <summary>
/// Intro Video Screen.
/// It is the first scene of the game, it plays logo video then goto next Loading scene.
/// </summary>
public class IntroVideo : BaseScreen
{
	/// <summary>
	/// This is set right after the movie call, so only a resume after that point moves on to the
	/// next scene.
	/// </summary>
	bool m_bLogoVideoPlayed = false;
	bool m_bSkipVideo = false;
	GameObject m_objPermissionPopup;
	Color Bluecolor = new Color(0.019f,0.78f,0.98f,1f);
	
	void Awake()
    {
        // Saved data is loaded in Awake so the trailer count and version keys read in Start are
        // available.
        CustomPlayerPref.LoadAllGameData();
        Debug.Log ("IntroVideo Awake");
    }
	
    // Use this for initialization
    void Start()
    {
        Debug.Log ("IntroVideo Start");
		m_objPermissionPopup = GameObject.Find("logovideopopup_message");
		m_objPermissionPopup.gameObject.SetActive(false);
		
		if(Globals.IsIPhoneX)
		{
			Transform logoVideoBg = GameObject.Find("loading1").transform;
			logoVideoBg.localScale = new Vector3(0.98f,0.935f,1f);
		}
		
        // Any exception from base.Start is swallowed so the rest of Start still runs.
        try
        {
		    base.Start();
        }
        catch{}
        GetAllHandles();
        
		m_bSkipVideo = CheckToSkipTrailer();
		PlayLogoVideo();
		
		if(Globals.gRGAEnable)
		{
			if(Debug.isDebugBuild)
				Debug.Log("------> Initializing RGA ..................!");
			
			ZalreLia.ZalreLiaManager.InitializeRGAnalytics();
			
		}
		
		
		// This runs once per app version: the asset cache is cleared and the current version is
		// stored.
		if(ABUtility.GetStringPlayerPrefs("ClearCacheOneTimeForVersion", string.Empty) != Application.version)
		{
			Caching.CleanCache();
			ABUtility.SetStringPlayerPrefs("ClearCacheOneTimeForVersion", Application.version);
		}
        if (Debug.isDebugBuild)
            Debug.Log("Start");
		// The previous login time is read before the current one is saved over it.
		Globals.m_sLastLoginTime = Globals.ReadSRSLastLoginTime();
		Globals.SaveSRSLastLoginTime();
		
		TitleOffersHandler.UpdateTitleOfferTime();
		
    }
	
	void GetAllHandles()
	{
		// When the key already exists, its value is rewritten as 1 in both PlayerPrefs and
		// CustomPlayerPref.
		if(PlayerPrefs.HasKey("Version_2"))
		{
				PlayerPrefs.SetInt("Version_2",1);
				CustomPlayerPref.SetInt("Version_2", 1, true);
		}
		
		// The indicator is placed 50 px in from the bottom-right corner, and the wifi images are
		// hidden.
		NativeIndicator.Instance.Create("loading_circle", "strong_wifi", "weak_wifi", Screen.width - 50, Screen.height - 50, 1000, string.Empty, Screen.width, Screen.height, 800f);
		NativeIndicator.Instance.HideWifiImages();
	}

    // Update is called once per frame
    void Update()
    {
        HandleBackKey();
    }
    void PlayLogoVideo()
    {
        if (Debug.isDebugBuild)
            Debug.Log("PlayLogoVideo");
		
		if(!m_bSkipVideo)
        	Handheld.PlayFullScreenMovie("game_video.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
		else
			GotoNextScene();
        m_bLogoVideoPlayed = true;
    }

    void GotoNextScene()
    {
		
		NativeIndicator.Instance.Show();
		
        Globals.eCurrLoadingType = eLoadingType.LOADING1;
        Globals.NextLeveltoLoad = "Video_Logo";
        Application.LoadLevel("Loading");
    }

    void OnApplicationPause(bool pause)
    {
        Debug.Log("OnApplicationPause");
        if (!pause && m_bLogoVideoPlayed)
            GotoNextScene();
    }
	
	private bool CheckToSkipTrailer()
	{
		// If the stored WhatsNewVersion is older than the APK version, the play count is reset, so
		// the movie plays again.
		if (CustomPlayerPref.HasKey("WhatsNewVersion") && 
			new System.Version(CustomPlayerPref.GetString("WhatsNewVersion")) < new System.Version(Utility.GetAPKVersion()))
		{
			CustomPlayerPref.DeleteKey("trailer_played_count");
		}
		
		int iTrailerPlayedCount = 0;
		if (CustomPlayerPref.HasKey("trailer_played_count"))
			iTrailerPlayedCount = CustomPlayerPref.GetInt("trailer_played_count");
		// For example, counts 0, 1 and 2 each increment, save and play the movie; on the fourth
		// launch the count is 3, and the movie is skipped.
		if (iTrailerPlayedCount < 3)
		{
			iTrailerPlayedCount++;
			CustomPlayerPref.SetInt("trailer_played_count", iTrailerPlayedCount, true);
			return false;
		}
		return true;
	}

    void HandleBackKey()
    {
        // The Escape key, also read from the Android back button, quits the application.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
			Debug.LogError ("############### HandleBackKey : Intro Video");
            Application.Quit();
        }
    }
}
