/*
 * Builds the in-app scene and handles input each frame. Awake instantiates the prefabs and caches
 * their components. Start then disables the shop and garage cameras, starts the theme music, and
 * through Invoke hides every screen and shows the current one. Update passes Escape to
 * HandleBackKey, which closes the topmost item in a fixed order: level-up popup, message popup,
 * custom popup, and finally leaving the scene.
 */
using UnityEngine;
/// <summary>
/// This file contains all the objects, functions to be used by InAppController.cs and to be used throughout the game.
/// </summary>
public partial class InAppController
{
	/// <summary>
	/// Awake runs before Start, so every handle exists before InitScreen and Show use it.
	/// </summary>
	private void Awake ()
	{
		InstaintiateAndGetAllHandles();
	}
	private void Start ()
	{
		Globals.bFreeSectionMainMenu = false;
		LoadCameraHandles ();
		InitScreen ();
		if (Debug.isDebugBuild)
		{
			Debug.Log("Utility.GetAPKVersion() : " + Utility.GetAPKVersion());
		}

	}

	void OnApplicationQuit()
	{
	}

	/// <summary>
	/// Rebinds the user-data, store and achievement handles by child name; children with other
	/// names are ignored. The store is reset to the cash selector.
	/// </summary>
	private void GetAllScreenHandler()
	{
		int iCount = this.transform.GetChildCount();
		for (int i = 0; i < iCount; i++)
		{
			switch (this.transform.GetChild(i).name)
			{
			case "userdata":
				m_transUserData = this.transform.GetChild(i);
				obj_UserDataScreen = m_transUserData.GetComponent<UserDataScreen>();

				break;
			case "inapp_screen":
				m_transInAppScreen = this.transform.GetChild(i);
				obj_InAppScreen = m_transInAppScreen.GetComponent<InAppScreen>();
				obj_InAppScreen.m_InAppScreen = eInAppScreen.cash_selector;
				break;
			case "AchievementPopUp":
				m_transAchievementPopUp = this.transform.GetChild(i);
				obj_AchievementPopUp = m_transAchievementPopUp.GetComponent<AchievementPopUp>();
				break;
				
			}
		}

		if (MusicControlHandle==null) {
			GameObject musObj = GameObject.Find ("MusicController");
			if (musObj != null){
				MusicControlHandle = musObj.GetComponent<MusicController> ();
				
			}
		}
		if (SoundMangerHandle==null) {
			GameObject soundmonObj = GameObject.Find ("SoundManager");
			if (soundmonObj != null){
				SoundMangerHandle = soundmonObj.GetComponent<SoundManager> ();
				
			}
		}
	}
	/// <summary>
	/// Each prefab is loaded, parented to this object and renamed so that name lookups match
	/// ScreenNames, and then its component is cached.
	/// </summary>
	private void InstaintiateAndGetAllHandles()
	{
		GameObject objTemp = null;
		
		
		objTemp = (GameObject)Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/userdata"));
		objTemp.transform.parent = this.transform;
		objTemp.name = "userdata";
		m_transUserData = objTemp.transform;
		obj_UserDataScreen = m_transUserData.GetComponent<UserDataScreen>();
		
		objTemp = (GameObject)Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/RobotDuplicationPopUp"));
		objTemp.transform.parent = this.transform;
		objTemp.name = "RobotDuplicationPopUp";
		m_transRobotDuplication = objTemp.transform;
		obj_mRobotDuplicationPopUp = m_transRobotDuplication.GetComponent<RobotDuplicationPopUp>();
		
		objTemp = (GameObject)Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/AchievementPopUp"));
		objTemp.transform.parent = this.transform;
		objTemp.name = "AchievementPopUp";
		m_transAchievementPopUp = objTemp.transform;
		obj_AchievementPopUp = m_transAchievementPopUp.GetComponent<AchievementPopUp>();
		
		// The achievement popup starts inactive and is only shown through RunAnimation.
		m_transAchievementPopUp.gameObject.SetActive(false);
		
		// No handle is kept for the message screen. Back-key handling reaches it through
		// PopupMessageScreen's static members.
		objTemp = (GameObject)Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/popup_message_screen"));
		objTemp.transform.parent = this.transform;
		objTemp.name = "popup_message_screen";
		
		objTemp = (GameObject)Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/inapp_screen"));
		objTemp.transform.parent = this.transform;
		objTemp.name = "inapp_screen";
		m_transInAppScreen = objTemp.transform;
		obj_InAppScreen = m_transInAppScreen.GetComponent<InAppScreen>();
		
		// The store starts on the cash selector page.
		obj_InAppScreen.m_InAppScreen = eInAppScreen.cash_selector;


		objTemp = (GameObject)Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/level_up_popup_screen"));
		objTemp.transform.parent = this.transform;
		// These two popups are placed at the parent's origin.
		objTemp.transform.localPosition = Vector3.zero;
		objTemp.name = "level_up_popup_screen";
		m_transLevelUpScreen = objTemp.transform;
		obj_LevelUpPopUpScreen = m_transLevelUpScreen.GetComponent<LevelUpPopUpScreen>();

		objTemp = (GameObject)Object.Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ContextualOfferPoup"));
		objTemp.transform.parent = this.transform;
		objTemp.transform.localPosition = Vector3.zero;
		objTemp.name = "ContextualOfferPoup";
		m_transContextualPopup = objTemp.transform;
		obj_ContextualOfferPopup = m_transContextualPopup.GetComponent<ContextualOfferPoup>();

		// The music and sound managers are looked up by scene name only if they are not cached
		// yet. A missing object leaves the handle null.
		if (MusicControlHandle==null) {
			GameObject musObj = GameObject.Find ("MusicController");
			if (musObj != null){
				MusicControlHandle = musObj.GetComponent<MusicController> ();
				
			}
		}
		if (SoundMangerHandle==null) {
			GameObject soundmonObj = GameObject.Find ("SoundManager");
			if (soundmonObj != null){
				SoundMangerHandle = soundmonObj.GetComponent<SoundManager> ();
				
			}
		}
		objTemp = null;
		
		
	}
	/// <summary>
	/// The shop and garage cameras start disabled and the other camera enabled. Each camera is only
	/// touched if an object with that name exists.
	/// </summary>
	private void LoadCameraHandles ()
	{
		GameObject cameraObj = GameObject.Find ("shop_camera");
		if (cameraObj != null)
		{
			m_camRobotDealer = cameraObj.GetComponent<Camera>();
			m_camRobotDealer.enabled = false;
		}
		
		cameraObj = GameObject.Find ("garage_camera");
		
		if (cameraObj != null)
		{
			m_camGarage = cameraObj.GetComponent<Camera>();
			m_camGarage.enabled = false;
		}

		cameraObj = GameObject.Find ("other_camera");
		
		if (cameraObj != null)
		{
			m_camOther = cameraObj.GetComponent<Camera>();
			m_camOther.enabled = true;
		}
	}
	
	/// <summary>
	/// Does nothing when the shop camera is missing. Otherwise the garage and other cameras must
	/// also exist, and exactly one of the three ends up enabled.
	/// </summary>
	private void ActivateRobotDealerCam ()
	{
		if(m_camRobotDealer==null)
		{
			return;
		}
		m_camRobotDealer.enabled = true;
		
		m_camGarage.enabled = false;
		
		m_camOther.enabled = false;
	}
	
	private void ActivateGarageCam ()
	{
		if(m_camRobotDealer==null)
		{
			return;
		}
		m_camRobotDealer.enabled = false;

		m_camGarage.enabled = true;
		m_camOther.enabled = false;
	}
	
	private void ActivateOtherCam ()
	{
		if(m_camRobotDealer==null)
		{
			return;
		}
		m_camRobotDealer.enabled = false;
		m_camGarage.enabled = false;
		
		m_camOther.enabled = true;
	}
	
	private void InitScreen()
	{
		Globals.EnableDisable2DChristmaxDecoration(transform);
		MusicControlHandle.Play (eMusicType.THEME_MUSIC);
		// Show is called by its name as a string, so renaming Show breaks this call without a
		// compile error.
		Invoke("Show",0.0f);
	}
	
	private void Show()
	{
		// Everything is hidden first, so only the screen named in m_strCurrentScreen is visible
		// afterwards.
		HideALLScreen();
		ShowScreen(m_strCurrentScreen);
	}
	
	private void Update ()
	{
		// In debug builds, pressing Space deletes all saved game data.
		if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space))
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("Deleting Prefs");
			}
			CustomPlayerPref.DeleteAllGameData();
		}	
		
		HandleBackKey ();
	}
	
	/// <summary>
	/// Acts on Escape release: an active level-up popup takes priority, then the message popup,
	/// then a custom popup; only when none of these is open does the scene exit through
	/// BackButtonPress.
	/// </summary>
	private void HandleBackKey()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if(obj_LevelUpPopUpScreen!=null)
			{
				if(obj_LevelUpPopUpScreen.gameObject.activeSelf)
				{
					HideLevelUpPopup();
					return;
				}
			}

			if(PopupMessageScreen.m_bIsPopUpActive)
			{
				PopupMessageScreen.ClosePopUpOnBackKeyPress() ;
			}
			else if(Globals.bIsCustomPopUpActive)
			{
				// The contextual offer popup handles its own back key, so the custom-popup flag
				// stays as it is here.
				if(currentPopUpType == ePopupType.CONTEXTUAL_OFFER_POPUP)
				{
					obj_ContextualOfferPopup.HandleBackKey ();
					return;
				}
				// HideCustomPopUp clears the flag, so the next Escape moves on to the next check.
				HideCustomPopUp(currentPopUpType);
			
			}
			else 
			{
				BackButtonPress() ;
			}
		}
		
	}
}

/// <summary>
/// String constants naming in-game screens; nothing in this class reads them.
/// </summary>
public class InGameScreenNames
{
	public const string NONE 		 = "";
	public const string PAUSESCREEN = "PauseMenuScreen";
	public const string WINSCREEN = "WinScreen";
	public const string HUDSCREEN = "HUD";
	public const string INGAME_TUTORIAL_SCREEN = "IngameTutorialScreen";
	public const string TAPPABLE_BUFF_POPUP_SCREEN = "tappableBuffPopUpScreen";
	public const string GCHELPSCREEN = "gameControllerHelpScreen";

}
