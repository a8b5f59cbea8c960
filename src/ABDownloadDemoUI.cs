/*
 * Shows one on-screen status line for an asset-bundle download, driven by the static
 * LoadAssetBundles.OnStateChanged event, which it listens to only while enabled. Each incoming
 * state picks a message. While the state is downloading, Update rewrites the message every frame
 * with the loader's current progress, and OnGUI draws whatever msg holds. On completion it sets
 * the global loading values and switches to the "Loading" scene.
 */
using UnityEngine;

public class ABDownloadDemoUI : MonoBehaviour {

	public LoadAssetBundles   mLAB;
	public ABDownloadManager   mABDManager;
	
	ABUISTATE state = ABUISTATE.ABUISTATE_NONE;
	string msg = "Default Msg";
	
	// Use this for initialization
	void Start () {	
		// mABDManager must be assigned in the inspector before Start runs, or this call throws.
		mABDManager.Initialize();	
	}
	
	// Update is called once per frame
	void Update () {		
		if (state == ABUISTATE.ABUISTATE_DOWNLOADING) 
		{
			ShowDownload();
		}
	}
	
	public void OnStateChanged(ABUISTATE a_state)
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("OnStateChanged");
		}
		// The state is stored before the switch so that Update keeps polling progress only while
		// it stays in the downloading state.
		state = a_state;
		switch (state) 
		{
		case ABUISTATE.ABUISTATE_DOWNLOADING:
			ShowDownload();
			break;
		case ABUISTATE.ABUISTATE_ERROR:
			ShowErrorMessage();
			break;
		case ABUISTATE.ABUISTATE_CANCEL:
			ShowFailMessage();
			break;
		case ABUISTATE.ABUISTATE_CONNECTING:
			ShowConnectingMessage();
			break;
		case ABUISTATE.ABUISTATE_COMPLETED:
			ShowDownloadCompletedMessage();
			// GotoNextScene overwrites msg straight away, so the completed message is replaced
			// before it can be drawn.
			GotoNextScene();
			break;
		case ABUISTATE.ABUISTATE_CACHING:
			ShowCachingMessage();
			break;
		default:
			break;
		}
	}

	void OnGUI()
	{
		GUI.Label(new Rect(100, 100,500,100), msg);
	}

	
	void ShowDownload()
	{
		msg = "Downloading......"+ mLAB.GetProgress(false);
	}
	
	void ShowErrorMessage()
	{
		msg = "Download Error......";
	}
	
	void ShowFailMessage()
	{
		msg = "Download failed......";
	}
	
	void ShowConnectingMessage()
	{
		msg = "Connecting......";
	}
	
	void ShowCachingMessage()
	{
		msg = "Caching......";
	}
	
	void ShowDefaultMessage()
	{
		msg = "Downloading......";
	}
	
	void ShowDownloadCompletedMessage()
	{
		msg = "Download Completed......";
	}
	
	void OnCancelButton()
	{
	}
	
	void OnDestroy()
	{
		mLAB = null;
		mABDManager = null;
	}
	
	void GotoNextScene()
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("Switch Scene");
		}
		msg = "Download Complete";
		// Both globals are set before LoadLevel so the "Loading" scene can read which level to
		// load next.
		Globals.eCurrLoadingType = eLoadingType.LOADING1;
		Globals.NextLeveltoLoad = "Video_Logo";
		Application.LoadLevel("Loading");
	}

	void OnEnable()
	{
		// This subscription is paired with the removal in OnDisable, so the static event does not
		// keep calling a disabled or destroyed component.
		LoadAssetBundles.OnStateChanged += OnStateChanged;
	}

	void OnDisable()
	{
		LoadAssetBundles.OnStateChanged -= OnStateChanged;
	}
}
