/*
 * Builds the profile scene's UI at startup by instantiating the user data panel, profile screen,
 * achievement popup and popup message screen as children of this object, then shows the profile
 * screen once Start has run. Awake creates the children and caches their components, and Start
 * defers InitScreen, which starts theme music, hides every screen and shows the one named in
 * m_strCurrentScreen. Each frame the Escape key goes, in priority order, to the message popup,
 * then an open custom popup, then the back action. Leaving the scene sets the global next-level
 * name and loading type, then loads the Loading scene.
 */
using UnityEngine;

public sealed class ProfileScreenController : MonoBehaviour
{

    #region PROTECTED VARIABLES - CLASS
    /// <summary>
    /// Child object names; InstaintiateAndGetAllHandles renames each instantiated prefab to one of
    /// these so that GetAllScreenHandler's switch can match children by name.
    /// </summary>
    protected class ScreenNames
    {
        public const string NONE = "NONE";
        public const string PROFILESCREEN = "profilescreen";
        public const string USERDATA="userdata";
		public const string ACHIVEMENT_POPUP= "AchievementPopUp";
    }
    #endregion

	#region PRIVATE VARIABLES 
	private Transform m_transUserData;
	private Transform m_transProfileScreen;
	private Transform m_transScrollPanelScreen;
	private Transform m_transAchievementPopUp;
	
	private UserDataScreen obj_UserDataScreen;
	private ProfileScreen obj_ProfileScreen;
	private AchievementPopUp obj_AchievementPopUp;
	#endregion

	#region PUBLIC VARIABLES
	/// <summary>
	/// Starts as the profile screen, so InitScreen shows it first; ShowScreen overwrites it with
	/// whatever name it is given.
	/// </summary>
	private string m_strCurrentScreen = ScreenNames.PROFILESCREEN;
    public UIButton m_objScrollPanel_UpArrow;
    public UIButton m_objScrollPanel_DownArrow;
    /// <summary>
    /// Only reset in this class, never set; the Escape handler passes it to HideCustomPopUp while
    /// the global custom popup flag is on, so it has to name the popup that raised that flag for
    /// the right one to close.
    /// </summary>
    public ePopupType currentPopUpType = ePopupType.NONE;
    #endregion

    #region SOUND AND MUSIC PROPERTIES
    private MusicController MusicControlHandle;
    private SoundManager SoundMangerHandle;

    #endregion


    #region MONOBEHAVIOUR CALLBACKS
    /// <summary>
    /// Runs before Start, so the child screens and cached components already exist when InitScreen
    /// uses them.
    /// </summary>
    void Awake () 
	{
        InstaintiateAndGetAllHandles();
    }

	void Start ()
    {
        // Defers InitScreen through Invoke instead of calling it directly; with a zero delay it
        // runs the next time Unity's invoke scheduler fires.
        Invoke("InitScreen", 0.0f);
    }

	#region PAUSE & QUIT CALLBACKS
	void OnApplicationPause(bool pause)
	{
	}

	void OnApplicationQuit()
	{
    }
	#endregion

    void Update()
    {
        HandleBackKey();
    }

    private void HandleBackKey()
    {
        // Handling the back key press
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // A message popup takes precedence over a custom popup, and only when neither is open
            // does Escape leave the scene; GetKeyUp fires once per release, so one press triggers
            // one action.
            if (PopupMessageScreen.m_bIsPopUpActive)
            {
                PopupMessageScreen.ClosePopUpOnBackKeyPress();
            }
            else if (Globals.bIsCustomPopUpActive)
            {
                HideCustomPopUp(currentPopUpType);
            }
            else
            {
                BackButtonPress();
            }
        }
    }

    #endregion

    #region PRIVATE VARIABLES
    /// <summary>
    /// Recaches child transforms and components by scanning direct children by name; children
    /// matching no case are skipped, and a later child with a duplicate name overwrites the earlier
    /// one. The music and sound handles are looked up only when not already cached and stay null if
    /// the named objects are absent.
    /// </summary>
    private void GetAllScreenHandler()
    {
        int _iNumChildScreens = transform.GetChildCount();
        
        for (int iScreen = 0; iScreen < _iNumChildScreens; iScreen++)
        {
            switch (transform.GetChild(iScreen).name)
            {
			case ScreenNames.USERDATA:
                    {
						m_transUserData = transform.GetChild(iScreen);
						obj_UserDataScreen = m_transUserData.GetComponent<UserDataScreen>();
                    }
                    break;
			case ScreenNames.PROFILESCREEN:
				{
					m_transProfileScreen = transform.GetChild(iScreen);
					obj_ProfileScreen = m_transProfileScreen.GetComponent<ProfileScreen>();
				}
				break;
			case ScreenNames.ACHIVEMENT_POPUP:
			{
					m_transAchievementPopUp = transform.GetChild(iScreen);
					obj_AchievementPopUp = m_transAchievementPopUp.GetComponent<AchievementPopUp>();
			}
			break;
            }
        }

        if (MusicControlHandle == null)
        {
            GameObject _objClientController = GameObject.Find("MusicController");
            if (_objClientController != null)
            {
                MusicControlHandle = _objClientController.GetComponent<MusicController>();
            }
        }

        if (SoundMangerHandle == null)
        {
            GameObject _objClientController = GameObject.Find("SoundManager");
            if (_objClientController != null)
            {
                SoundMangerHandle = _objClientController.GetComponent<SoundManager>();
            }
        }
    }

    private void InstaintiateAndGetAllHandles()
    {
        {
            GameObject _objScreenHandle = null;
            
            // Each prefab is loaded, instantiated, parented under this controller and renamed to
            // its ScreenNames constant, replacing the "(Clone)" name Unity gives instances, so
            // name-based lookups match.
            _objScreenHandle = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/userdata", null, typeof(GameObject)));
            _objScreenHandle.transform.parent = transform;
            _objScreenHandle.name = ScreenNames.USERDATA;
            m_transUserData = _objScreenHandle.transform;
            obj_UserDataScreen = m_transUserData.GetComponent<UserDataScreen>();

            _objScreenHandle = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/profilescreen", null, typeof(GameObject)));
            _objScreenHandle.transform.parent = transform;
            _objScreenHandle.name = ScreenNames.PROFILESCREEN;
            m_transProfileScreen = _objScreenHandle.transform;
            obj_ProfileScreen = m_transProfileScreen.GetComponent<ProfileScreen>();

			_objScreenHandle = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/AchievementPopUp", null, typeof(GameObject)));
			_objScreenHandle.transform.parent = transform;
			_objScreenHandle.name = ScreenNames.ACHIVEMENT_POPUP;
			m_transAchievementPopUp = _objScreenHandle.transform;
			obj_AchievementPopUp = m_transAchievementPopUp.GetComponent<AchievementPopUp>();
			// The achievement popup starts hidden; RunAnimation shows it later.
			m_transAchievementPopUp.gameObject.SetActive(false);

            // This instance is not cached; the Escape handler reaches PopupMessageScreen only
            // through its static members.
            _objScreenHandle = (GameObject)Instantiate(AssetBundles.LoadResource("menu_scene_prefab/popup_message_screen", null, typeof(GameObject)));
            _objScreenHandle.transform.parent = transform;
            _objScreenHandle.name = "popup_message_screen";

            // InitScreen calls Play on MusicControlHandle without a check, so an object named
            // MusicController with that component must already exist in the scene when this runs.
            if (MusicControlHandle == null)
            {
                _objScreenHandle = GameObject.Find("MusicController");
                if (_objScreenHandle != null)
                {
                    MusicControlHandle = _objScreenHandle.GetComponent<MusicController>();
                }
            }

            if (SoundMangerHandle == null)
            {
                _objScreenHandle = GameObject.Find("SoundManager");
                if (_objScreenHandle != null)
                {
                    SoundMangerHandle = _objScreenHandle.GetComponent<SoundManager>();
                }
            }

            _objScreenHandle = null;
        }
    }

    
    /// <summary>
    /// Calls the global decoration toggle on this hierarchy and starts theme music, then hides
    /// every screen before showing the current one, so only that screen is left active.
    /// </summary>
    private void InitScreen()
    {
        Globals.EnableDisable2DChristmaxDecoration(this.transform);

        MusicControlHandle.Play(eMusicType.THEME_MUSIC);
        HideALLScreen();
        ShowScreen(m_strCurrentScreen);
    }

    private void HideALLScreen()
    {
        m_transProfileScreen.gameObject.SetActive(false);
        m_transUserData.gameObject.SetActive(false);
		// The achievement popup is hidden through its own HideScreen, while the other two are
		// deactivated directly.
		obj_AchievementPopUp.HideScreen();
    }

    private void ShowScreen(string strScreenName)
    {
        m_strCurrentScreen = strScreenName;

            // These user data buttons are disabled on every call whatever the name; a name the
            // switch does not handle leaves the panels as they were but still disables the buttons
            // and hides the native indicator.
            obj_UserDataScreen.DisableAddCashCoinButton();
            obj_UserDataScreen.DeactivateAchievementButton();
            obj_UserDataScreen.DisableGachaInventoryBtn();
            obj_UserDataScreen.DisableInboxBtn();
            obj_UserDataScreen.DisableBatteryTapButton();
            obj_UserDataScreen.DisablePvPBatteryTapButton();
            obj_UserDataScreen.DisableFreeButton();
        switch (strScreenName)
        {
            case ScreenNames.PROFILESCREEN:
            {
                    obj_UserDataScreen.UpdateScreenHeading();
                    obj_UserDataScreen.UpdateContextualOfferAnim();
                    m_transUserData.gameObject.SetActive(true);
                    m_transProfileScreen.gameObject.SetActive(true);
                    // Opens the profile screen at the index pair stored for the last screen, the
                    // same pair RunAnimation passes to the achievement popup.
                    obj_ProfileScreen.ShowScreen(Globals.LastScreenInfo.Index,Globals.LastScreenInfo.SubIndex);

                    if (Globals.isTagMode)
                    {
                        // In tag mode the robot info is hidden after the user data panel has been
                        // activated.
                        obj_UserDataScreen.HideCurrentRobotInfo();
                }
            }
            break;
        }

        NativeIndicator.Instance.Hide();
    }

    /// <summary>
    /// Shows the achievement popup at the last screen's index pair, then starts its banner
    /// animation for the given achievement, in that order.
    /// </summary>
    public void RunAnimation(eAchievement eCurrentAchievement)
	{
		obj_AchievementPopUp.ShowScreen(Globals.LastScreenInfo.Index,Globals.LastScreenInfo.SubIndex);
		obj_AchievementPopUp.RunBannerAnim(eCurrentAchievement);
	}
	#endregion

	#region PUBLIC VARIABLES
    /// <summary>
    /// Handles the inventory back button
    /// </summary>
	public void BackButtonPress()
	{
        // Picks the scene to return to from the controller id recorded for the previous screen: an
        // id equal to eControllerName.PVP sets PVPScene, and any unlisted id, such as MAINSCREEN,
        // falls back to Menu3Dscene. Progression is uploaded before the Loading scene is loaded.
        if (Debug.isDebugBuild) Debug.Log("In Profile Screen Back button press....!");

        // Setting the next screen
        if (Globals.LastScreenInfo.Contoller == (int)eControllerName.STORESCREEN)
        {
            Globals.NextLeveltoLoad = "InappScene";
        }
        else if (Globals.LastScreenInfo.Contoller == (int)eControllerName.TAGTEAM)
        {
            Globals.NextLeveltoLoad = "TagTeamScene";
        }
        else if (Globals.LastScreenInfo.Contoller == (int)eControllerName.LIVEEVENTS)
        {
            Globals.NextLeveltoLoad = "LiveEventsScene";
        }
        // Back button pressed in the PvP screen
        else if (Globals.LastScreenInfo.Contoller == (int)eControllerName.PVP)
        {
            Globals.NextLeveltoLoad = "PVPScene";
        }
		else
			Globals.NextLeveltoLoad = "Menu3Dscene";

        // Uploading to the server
        Globals.UploadProgressionData();

        // Tier 3 or higher uses LOADING1; tiers up to 2, for example tier 2, use LOADING10.
        if(Tournament.Instance.CurrentProgressedTier > 2)
        Globals.eCurrLoadingType = eLoadingType.LOADING1;
        else
        Globals.eCurrLoadingType = eLoadingType.LOADING10;
        Application.LoadLevel("Loading");
    }

	/// <summary>
	/// Opens the in-app store
	/// </summary>
	public void OpenStore()
	{
        // Records the main screen as the caller, then loads the store through the Loading scene
        // with the same tier-based loading choice as BackButtonPress.
        Globals.LastScreenInfo.Contoller = (int)eControllerName.MAINSCREEN;
        if (Tournament.Instance.CurrentProgressedTier > 2)
            Globals.eCurrLoadingType = eLoadingType.LOADING1;
        else
            Globals.eCurrLoadingType = eLoadingType.LOADING10;
        Globals.NextLeveltoLoad = "InappScene";
        Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Updates the user data on screen.
	/// </summary>
	public void UpdateUserDataOnScreen()
	{
        // Does nothing if the user data screen component was never found.
        if (obj_UserDataScreen != null)
        {
            obj_UserDataScreen.UpdateScreen();
        }
	}

    /// <summary>
    /// Hides the popup.
    /// </summary>
    public void HideCustomPopUp(ePopupType type)
    {
        // The global flag and tracked type are cleared before dispatch, so a type with no case
        // here, such as NONE, still ends the custom popup state without hiding anything.
        Globals.bIsCustomPopUpActive = false;
        currentPopUpType = ePopupType.NONE;
        switch (type)
        {
            case ePopupType.BATTERY:
                {
                    obj_UserDataScreen.HideBatteryPopUp();
                }
                break;
            case ePopupType.FACEBOOK_GIFT:
                {
                    obj_UserDataScreen.HideFacebookGiftPopUp();
                }
                break;
            case ePopupType.MODULE:
                {
                    obj_UserDataScreen.HideModulePopUp();
                }
                break;
        }           
    }
	#endregion
}
