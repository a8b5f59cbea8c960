/*
 * Drives the asset-bundle download screen: it shows progress text, a Wi-Fi strength icon and
 * popups while LoadAssetBundles downloads, then moves on to the loading scene. OnEnable subscribes
 * OnStateChanged to the static LoadAssetBundles.OnStateChanged event, and each new state picks a
 * message or popup. Update handles the back key and double tap, which hide the native video. While
 * downloading, Update refreshes the percentage text every WaitTime seconds and checks Wi-Fi
 * strength every half second. The popup state is static, so it is shared by every instance of this
 * screen, and it decides what ShowPopup displays.
 */
using System;
using UnityEngine;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ZalreLia;
using ZalreLia.GameUpdate;
public class ABDownloadUI : BaseScreen
{
	/// <summary>
	/// Source of the progress value, read with GetProgress(false) for the overlay and indicator
	/// text.
	/// </summary>
	public LoadAssetBundles mLAB;
	public static ePopupState m_objPrevPopupSatate = ePopupState.None;
	/// <summary>
	/// Static, so its value outlives this screen object. ShowPopup maps None, ExitState and
	/// ErrorState to a hidden popup, the exit confirmation or the error box.
	/// </summary>
	public static ePopupState m_objPopupState = ePopupState.None;
	public ABDownloadManager mABDManager;
		
	/// <summary>
	/// Last state received from OnStateChanged. When the exit popup closes, HandleBackKey and
	/// PopupBtnPress check it for ERROR or CANCEL and reopen the error box instead of hiding the
	/// popup.
	/// </summary>
	private ABUISTATE state;
	private SpriteText m_objDownloadPercentage_txt;
	private string msg = string.Empty;
	private int messageTextNo = 1;
	private int modValue = 10;
	private GameObject m_objpopup ;
	private UIButton m_objNobtn;
	private UIButton m_objYesbtn ;
	private SpriteText m_objPopuMsg;
	private SpriteText m_objPopupHeader;
	private UIButton m_objClosebtn ;
	private Transform m_thumnail_bg;
	private SpriteText m_objTips;
	private SpriteText m_objDownloadingTips;
	private Transform m_transWrb_logo;
	/// <summary>
	/// Time of the last progress-text refresh. Update compares it with WaitTime.
	/// </summary>
	private float m_fStartTime;
	/// <summary>
	/// Seconds between progress-text refreshes while downloading. It is public, so the inspector
	/// value replaces the default of 50.
	/// </summary>
	public float WaitTime = 50f;


	/// <summary>
	/// Minimum gap in seconds between Wi-Fi strength checks in ShowDownload.
	/// </summary>
	private float WeakWIFIAnalyzerWaitTime=0.5f;

	private float m_fWeakWIFIAnalyzerStartTime;

	/// <summary>
	/// Set when the video is hidden by back key or double tap. The double-tap path checks it, so
	/// that path sends the skip event only once.
	/// </summary>
	private bool bVideoSkipped;
	
	private SpriteText m_objwifistrength_text;
	private InputTapController m_DoubleTap;
	
	/// <summary>
	/// Pixel offsets set in Start from the screen size. On a 1280x720 screen, right_align is 384,
	/// ht_align is 36 and leftalign is 166 (166.4 truncated).
	/// </summary>
	private int right_align;
	private int ht_align;
	private int leftalign;
	/// <summary>
	/// Counts ERROR states since the last DOWNLOADING or COMPLETED state. It is incremented before
	/// the check, so the first two errors send the failure event and the third and later ones do
	/// not.
	/// </summary>
	private int errorCount;
	
	/// <summary>
	/// Progress formatted with "##.##". For example, 42.567 becomes "42.57" and 0.5 becomes ".5",
	/// since '#' prints no leading zero.
	/// </summary>
	private string percentProgress;
	
	private AppStoreData appStoreData;
	// Use this for initialization
	void Start ()
	{

		base.Start ();

		GetAllHandles();
		
		// Every analytics event in this class is guarded by this same flag, so with it off, no
		// event is sent.
		if(Globals.gRGAEnable)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("------> Initializing RGA ..................!");
			}
			string url_new = "http://analytics-events.example/api/getInValidEvents";
			PluginsManager.InitializeRGAnalytics(Globals.gGameId,url_new);
		}

		
		// Both timers start here, so the first progress refresh comes WaitTime seconds after Start
		// and the first Wi-Fi check comes half a second after.
		m_fStartTime = Time.realtimeSinceStartup;
		
		m_fWeakWIFIAnalyzerStartTime = Time.realtimeSinceStartup;
		
		mABDManager.Initialize();
		
		right_align = (int)(Screen.width*0.3f);
		ht_align = (int)(Screen.height*0.05f);
		leftalign = (int)(Screen.width*0.13f);

		// A value of -1 is Unity's NeverSleep, which keeps the display awake during a long
		// download.
		Screen.sleepTimeout = -1;
	}

	void GetAllHandles()
	{
		m_objpopup = Utility.FindTransform(m_CM, "popup_bg").gameObject ;
		m_objYesbtn = Utility.FindTransform(m_objpopup.transform, "yes_button").GetComponent<UIButton>() ;
		m_objNobtn = Utility.FindTransform(m_objpopup.transform, "no_button").GetComponent<UIButton>();
		m_objPopuMsg = Utility.FindTransform(m_objpopup.transform, "popup_msg_text").GetComponent<SpriteText>();
		m_objPopupHeader = Utility.FindTransform(m_objpopup.transform, "popup_header_text").GetComponent<SpriteText>();
		m_thumnail_bg = Utility.FindTransform(m_CM, "thumnail");
		m_objTips  = Utility.FindTransform(m_CB, "loading_tips").GetComponent<SpriteText>();

		m_objDownloadingTips = Utility.FindTransform(m_RB, "downloading_tip").GetComponent<SpriteText>();
		
		m_objDownloadPercentage_txt = Utility.FindTransform(m_RB, "download_percentage_text").GetComponent<SpriteText>();
		m_objDownloadPercentage_txt.Text = string.Empty;
		
		m_transWrb_logo =  Utility.FindTransform(m_CM, "wrb_logo");

		// Both buttons share one handler, which tells them apart by GameObject name. Renaming
		// "yes_button" or "no_button" breaks the popup.
		m_objYesbtn.SetValueChangedDelegate (PopupBtnPress) ;
		m_objNobtn.SetValueChangedDelegate (PopupBtnPress) ;
		m_objPopupHeader.Text = string.Empty;

		m_objwifistrength_text = Utility.FindTransform(m_CM, "wifistrength_text").GetComponent<SpriteText>();
		m_objwifistrength_text.Text = string.Empty;
		
		ChangSpriteTextObject();

		Globals.AssetBundleDMText1 = string.Empty;
		// Text2 is the prefix to which Update and ShowNativeMsgIndicator append the percentage and
		// " %".
		Globals.AssetBundleDMText2 = GetValueText("newab_data_downloading_msg");

		// Stays hidden until ShowPopup sets a non-None state.
		m_objpopup.gameObject.SetActive(false);
		
		m_DoubleTap = transform.GetComponent<InputTapController>();

		// The native indicator is placed 50 pixels in from the bottom-right corner and shown with
		// its Wi-Fi images hidden until the first strength check.
		NativeIndicator.Instance.Create("loading_circle","strong_wifi","weak_wifi",Screen.width-50,Screen.height-50,1000,string.Empty,Screen.width,Screen.height,800);
		NativeIndicator.Instance.Show();
		NativeIndicator.Instance.HideWifiImages();
	}
	
	/// <summary>
	/// Steps Globals.LoadingTipsCnt through 1 to 42 and wraps around: 41 becomes 42, and 42 becomes
	/// 1. It then shows the text for the key "loading_tips" plus that number.
	/// </summary>
	private void ShowLoadingTips()
	{
		if(m_objTips != null)
		{
			int tipsMaxNo = 42;//Total No  of different Tips
			
			if(Globals.LoadingTipsCnt >= tipsMaxNo)
			{
				Globals.LoadingTipsCnt = 1;
			}
			else
			{
				Globals.LoadingTipsCnt++;
			}
			
			string LoadingMsgID = "loading_tips"+Globals.LoadingTipsCnt;

			m_objTips.Text = GetValueText(LoadingMsgID);
		}
	}
	/// <summary>
	/// Escape first dismisses a playing video. Otherwise it toggles the exit popup, and closing it
	/// goes back to the error box if the download is in ERROR or CANCEL state, the same as the "no"
	/// button.
	/// </summary>
	void HandleBackKey()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if(NativeVideo.Instance.isVideoPlaying())
			{
				NativeVideo.Instance.hide();
				bVideoSkipped = true;
				if(Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Skip_Video","ABDownload screen",string.Empty,string.Empty,string.Empty);
				}
			}
			else
			{
				Debug.LogError("############### m_objPopupState = "+m_objPopupState);
				
				if(m_objPopupState == ePopupState.ExitState)
				{
					if(state == ABUISTATE.ABUISTATE_ERROR || state == ABUISTATE.ABUISTATE_CANCEL)
					{
						m_objPopupState = ePopupState.ErrorState;
					}
					else
					{
						m_objPopupState = ePopupState.None;
					}	
				}
				else
				{
					m_objPopupState = ePopupState.ExitState;
				}
				ShowPopup();
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

		HandleBackKey();
		
		// The video is hidden on every double tap, but the skip event is sent only on the first
		// one.
		if(m_DoubleTap.IsDoubleTap)
		{
			NativeVideo.Instance.hide();
			if(!bVideoSkipped)
			{
				if(Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Skip_Video","ABDownload screen",string.Empty,string.Empty,string.Empty);
				}
			}
			
			bVideoSkipped = true;
		}

		if(state == ABUISTATE.ABUISTATE_DOWNLOADING)
		{
			float currTime = Time.realtimeSinceStartup;
			float startTime = m_fStartTime;
			// Throttles the overlay update: the percentage text changes only once per WaitTime
			// seconds, while ShowDownload below still runs every frame.
			if(currTime - startTime >= WaitTime)
			{
				percentProgress = mLAB.GetProgress(false).ToString("##.##");
				m_fStartTime = Time.realtimeSinceStartup;
				
				NativeVideo.Instance.SetOverlayText1(Globals.AssetBundleDMText1, leftalign, Screen.height-ht_align, Screen.width/2);
				NativeVideo.Instance.SetOverlayText2(Globals.AssetBundleDMText2+percentProgress+" %", Screen.width-right_align, Screen.height-ht_align, Screen.width/2);
				
				// When no video is playing, the same text goes to the native indicator instead of
				// the video overlay.
				if(!NativeVideo.Instance.isVideoPlaying())
				{
					NativeIndicator.Instance.SetText(Globals.AssetBundleDMText2+percentProgress+" %",Screen.width-right_align,Screen.height-ht_align, Screen.width/2);
				}
				
			}
			
			
			ShowDownload();
		}
	}
	
	
	/// <summary>
	/// Handler for the static LoadAssetBundles event. It stores the state, then shows progress, an
	/// error or cancel popup, or a status message. On completion it leaves the scene.
	/// </summary>
	public void OnStateChanged (ABUISTATE a_state)
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("OnStateChanged");
		}
		state = a_state;
		
		switch(state)
		{
		case ABUISTATE.ABUISTATE_DOWNLOADING :
		{
			// A fresh download start resets the error count, so later failures are reported again.
			errorCount = 0;
			NativeIndicator.Instance.Show();
			
			ShowDownload();
			
			if(Globals.gRGAEnable)
			{
				string currentDate = getCurrentDate();
				string currentTime = getCurrentTime();
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Download_Start_time","ABDownload screen;"+currentDate+";"+currentTime,string.Empty,string.Empty,string.Empty);
			}
		}
			break;
		case ABUISTATE.ABUISTATE_ERROR :
		{
			
			// The indicator is cleared and hidden before the error popup. ShowErrorMessage does
			// not replace an open exit confirmation.
			HideNativeMsgWithIndicator();
			
			ShowErrorMessage();
			
			errorCount++;
			
			if(Globals.gRGAEnable)
			{
				if(errorCount < 3)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Download_Status","ABDownload screen;Fail",string.Empty,string.Empty,string.Empty);
				}
			}
		}
			break;
		case ABUISTATE.ABUISTATE_CANCEL :
		{
			HideNativeMsgWithIndicator();
			
			ShowFailMessage();
			
			if(Globals.gRGAEnable)
			{
				// CANCEL does not increment errorCount, so this check uses the count left by
				// earlier ERROR states.
				if(errorCount < 3)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Download_Status","ABDownload screen;Fail",string.Empty,string.Empty,string.Empty);
				}
			}		
		}
			break;
		case ABUISTATE.ABUISTATE_CONNECTING :
			ShowConnectingMessage();break;
		case ABUISTATE.ABUISTATE_COMPLETED :
		{
			errorCount = 0;
			
			NativeIndicator.Instance.SetText(string.Empty, Screen.width-right_align, Screen.height-ht_align,Screen.width/2);
			
			// The Wi-Fi images are hidden on whichever native view is on screen.
			if(!NativeVideo.Instance.isVideoPlaying())
			{
				NativeIndicator.Instance.HideWifiImages();
			}
			else
			{
				NativeVideo.Instance.HideWifiImages();
			}
			
			ShowDownloadCompletedMessage();
			
			GotoNextScene();
			
			if(Globals.gRGAEnable)
			{
				string currentDate = getCurrentDate();
				string currentTime = getCurrentTime();
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Download_Status","ABDownload screen;Success;"+currentDate+";"+currentTime,string.Empty,string.Empty,string.Empty);
			}
		}
			break;
		case ABUISTATE.ABUISTATE_CACHING :
			ShowCachingMessage();break;			
		default:
			break;
		}
	}

	/// <summary>
	/// Runs when downloading starts and every frame while it lasts. An error box left from an
	/// earlier failure is dismissed first. Wi-Fi strength is then checked only on a local-area
	/// connection, with no popup open, and at most once per WeakWIFIAnalyzerWaitTime.
	/// </summary>
	void ShowDownload()
	{
		Debug.LogError("ShowDownload()....................!");

		if(m_objPopupState == ePopupState.ErrorState)
		{
			m_objPopupState = ePopupState.None;
			ShowPopup();
		}

		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			if(m_objPopupState == ePopupState.None)
			{		
				float currTime = Time.realtimeSinceStartup;
				float startTime = m_fWeakWIFIAnalyzerStartTime;
				
				if(currTime - startTime >= WeakWIFIAnalyzerWaitTime)
				{
					m_fWeakWIFIAnalyzerStartTime = Time.realtimeSinceStartup;
					
					CheckForWIFIStrength();
				}
			}
		}
	}
	
	void CheckForWIFIStrength()
	{
		// A signal strength below 15 shows the weak icon, and 15 or above shows the strong one.
		// The icon goes to the video overlay while a video plays, and to the indicator otherwise.
		if(Wifi.Instance.getSignalStrength() < 15)
		{
			if (!NativeVideo.Instance.isVideoPlaying()) 
			{
				NativeIndicator.Instance.ShowWifiState (false);
			} 
			else 
			{
				NativeVideo.Instance.ShowWifiState (false);
			}
		}
		else
		{
			if (!NativeVideo.Instance.isVideoPlaying()) 
			{
				NativeIndicator.Instance.ShowWifiState (true);
			} 
			else 
			{
				NativeVideo.Instance.ShowWifiState (true);
			}
		}
	}
	
	private void ShowErrorMessage()
	{
		Debug.LogWarning("Download Error......m_objPopupState="+ePopupState.ErrorState);
		
		// An open exit confirmation is left alone. Because state is now ERROR or CANCEL, closing
		// that confirmation reopens the error box.
		if(m_objPopupState != ePopupState.ExitState)
		{
			m_objPopupState = ePopupState.ErrorState;
			ShowPopup();
		}	
	}
	
	private void ShowFailMessage()
	{
		Debug.LogWarning("Download Error......m_objPopupState="+ePopupState.ErrorState);
		if(m_objPopupState != ePopupState.ExitState)
		{
			m_objPopupState = ePopupState.ErrorState;
			ShowPopup();
		}		
	}
	
	/// <summary>
	/// Hides the popup and sets its message text. m_objPopupState is not changed here.
	/// </summary>
	private void ShowConnectingMessage()
	{
		m_objpopup.gameObject.SetActive(false);
		m_objPopuMsg.Text = "Connecting......";
	}
	
	private void ShowCachingMessage()
	{
		m_objpopup.gameObject.SetActive(false);
		m_objPopuMsg.Text = "Caching......";
	}	
	
	private void ShowDefaultMessage()
	{
	}	
	
	private void ShowDownloadCompletedMessage()
	{
		m_objPopuMsg.Text = " ";
	}
	
	void OnCancelButton()
	{
		
	}
	
	/// <summary>
	/// Drops the scene references when the screen is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		mLAB = null ;
		mABDManager = null;
	}
	
	/// <summary>
	/// The loading type and "Video_Logo" are stored in Globals before the "Loading" scene is
	/// requested.
	/// </summary>
	private void GotoNextScene()
	{
		NativeIndicator.Instance.Show();
		
		Globals.eCurrLoadingType = eLoadingType.LOADING1;
		Globals.NextLeveltoLoad = "Video_Logo";
		Application.LoadLevel("Loading");
	}
	
	/// <summary>
	/// The event is static, so it keeps this screen's delegate until OnDisable removes it. Without
	/// that removal, a disabled or destroyed screen would still receive state changes.
	/// </summary>
	void OnEnable()
	{
		LoadAssetBundles.OnStateChanged += OnStateChanged;
	}

	void OnDisable()
	{
		LoadAssetBundles.OnStateChanged -= OnStateChanged;
	}
	
	/// <summary>
	/// Reads the progress once, shows it with the shared prefix, and then makes the indicator
	/// visible.
	/// </summary>
	void ShowNativeMsgIndicator()
	{
		percentProgress = mLAB.GetProgress(false).ToString("##.##");
		NativeIndicator.Instance.SetText(Globals.AssetBundleDMText2+percentProgress+" %",Screen.width-right_align,Screen.height-ht_align, Screen.width/2);
		NativeIndicator.Instance.Show();
	}
	
	void HideNativeMsgWithIndicator()
	{
		NativeIndicator.Instance.SetText(string.Empty,Screen.width-right_align,Screen.height-ht_align, Screen.width/2);
		NativeIndicator.Instance.Hide();
	}
	/// <summary>
	/// Built from separate DateTime.Now reads with no zero padding, in Day/Month/Year order.
	/// </summary>
	string getCurrentDate()
	{
		return (DateTime.Now.Day+"/"+DateTime.Now.Month+"/"+DateTime.Now.Year).ToString();
	}
	/// <summary>
	/// Hour:Minute:Second with no padding, so 09:05:07 becomes "9:5:7".
	/// </summary>
	string getCurrentTime()
	{
		return (DateTime.Now.Hour+":"+DateTime.Now.Minute+":"+DateTime.Now.Second).ToString();
	}
	
	/// <summary>
	/// ExitState shows both buttons with the confirmation text. ErrorState hides both buttons, so
	/// the box closes only through a later state change, such as ShowDownload when downloading
	/// resumes or the back key. None hides the popup.
	/// </summary>
	private void ShowPopup()
	{

		switch(m_objPopupState)
		{
		case ePopupState.ExitState:
		{
			m_objpopup.gameObject.SetActive(true) ;
			
			m_objYesbtn.gameObject.SetActive(true) ;
			m_objNobtn.gameObject.SetActive(true) ;
			
			m_objPopuMsg.Text = BaseScreen.GetValueText("exit_confirmation_txt");
			m_objPopupHeader.Text = BaseScreen.GetValueText("exit_confirmation_title");
		}
			break;
		case ePopupState.ErrorState:
		{			
			m_objpopup.gameObject.SetActive(true) ;

			m_objPopuMsg.Text = BaseScreen.GetValueText("newab_data_download_error_msg");
			m_objPopupHeader.Text = BaseScreen.GetValueText("download_error_header");
			
			m_objYesbtn.gameObject.SetActive(false) ;
			m_objNobtn.gameObject.SetActive(false) ;
						
		}
		break;
		case ePopupState.None:
			m_objpopup.gameObject.SetActive(false) ;
			break;
		}
	}
		
	private void PopupBtnPress(IUIObject obj) 
	{	
		switch(obj.name) 
		{
		case "yes_button" :
			// "Yes" answers the exit confirmation by quitting the application.
			Application.Quit();break;
		case "no_button" :
		{
			if(state == ABUISTATE.ABUISTATE_ERROR || state == ABUISTATE.ABUISTATE_CANCEL)
			{
				m_objPopupState = ePopupState.ErrorState;
			}
			else
			{
				m_objPopupState = ePopupState.None;
			}
			
			ShowPopup();
		}
			break;	
		}
	}
}
