/*
 * Runs the fight scene's on-screen UI and input for one match: it switches between the HUD, pause,
 * win and in-game tutorial screens, shows or hides the touch controls or routes input to a
 * connected game controller, and loads and plays robot sounds. Awake finds the audio managers,
 * instantiates the controls prefab and collects the control, fade and game-events handles; Start
 * then finds the robots and screen children and queues the initial hiding. Only one screen is
 * tracked as current in m_objCurrentScreen, and ShowScreen always hides it before showing the
 * next. Focus loss, app pause and the Escape key open the pause menu; a match time-up shows the
 * win screen one real-time second later; a retry charges battery and reloads the level.
 */
using UnityEngine;

public class InGameController : MonoBehaviour
{
	/// <summary>
	/// The screen last opened through ShowScreen. HideCurrentScreen hides it and the pause, focus
	/// and back-key checks compare against it, so a screen shown or hidden any other way leaves it
	/// unchanged.
	/// </summary>
	IScreen m_objCurrentScreen;

	Transform m_transControls;
	Transform m_transAnalogButton;
	Transform m_transLPButton;
	Transform m_transHPButton;
	Transform m_transBlockButton;
	Transform m_transSPButton;
	DpadJoystick m_objAnalogControl;
	ActionButton m_objLPButton;
	ActionButton m_objHPButton;
	ActionButton m_objBlockButton;
	ActionButton m_objSPButton;
	PackedSprite m_objSpButton_Anim;

	Transform m_transHUDScreen;
	Transform m_transGameWinScreen;
	Transform m_transPauseMenuScreen;
	Transform m_transTappableBuffPopUpScreen;
	Transform m_transFadeObj;
	Transform m_transGameEventsScreen;
	Transform m_transGCHelpPopUp;
	Transform m_transIGTutorialScreen;

	PauseMenuScreen m_objPauseMenuScreen;
	WinScreen m_objWinScreen;
	public HUDScreen m_objHUDScreen;
	FadeInOut m_objFadeComponent;
	TappableBuffPopUpScreen m_objTappableBuffPopUpScreen;
	GameEventsScreen m_objGameEventsScreen;
	GameControllerHelpScreen m_objGCHelpScreen;
	public IngameTutorialScreen m_objIGTutorialScreen;

	[HideInInspector]
	public GameObject m_goOpponentRobot;
	[HideInInspector]
	public GameObject m_goPlayerRobot;
	[HideInInspector]
	public AnimationController m_acPlayer;
	[HideInInspector]
	public AnimationController m_acOpponent;

	[HideInInspector]
	public IngameMusicController MusicControlHandle;
	[HideInInspector]
	public SoundManager SoundMangerHandle;

	public TappableBuffSystem m_objTappableBuffSysPlayer;
	public TappableBuffSystem m_objTappableBuffSysOpponent;
	[HideInInspector]
	public CrowdSFXManager CrowdSFXManagerHandle;

	/// <summary>
	/// These three fields drive the delayed win screen: MatchTimeUp sets m_bTimeOut and
	/// m_fTimeOutAt, and Update uses m_bTimeOverShown so the win screen is opened only once.
	/// </summary>
	private bool m_bTimeOverShown = false;
	private bool m_bTimeOut = false;
	private float m_fTimeOutAt = 0.0f;

	private UIManager m_objUIMgr;

	public bool m_bCountDownTimerOver;

	public InitGame m_objInitGame;

	/// <summary>
	/// Each manager is looked up by scene object name only if it was not already set, and stays
	/// null if that object is absent. The controls prefab must be instantiated and parented here
	/// before GetControlsHandles runs, because that method searches this object's children for the
	/// buttons.
	/// </summary>
	void Awake()
	{
		GameObject m_gControllerHandle;
		if (MusicControlHandle == null)
		{
			m_gControllerHandle = GameObject.Find("MusicController");
			if (m_gControllerHandle != null)
				MusicControlHandle = m_gControllerHandle.GetComponent<IngameMusicController>();
		}

		if (SoundMangerHandle == null)
		{
			m_gControllerHandle = GameObject.Find("SoundManager");
			if (m_gControllerHandle != null)
				SoundMangerHandle = m_gControllerHandle.GetComponent<SoundManager>();
		}

		if (CrowdSFXManagerHandle == null)
		{
			m_gControllerHandle = GameObject.Find("CrowdSFXManager");
			if (m_gControllerHandle != null)
				CrowdSFXManagerHandle = m_gControllerHandle.GetComponent<CrowdSFXManager>();
		}

		if (m_objInitGame == null)
		{
			m_gControllerHandle = GameObject.Find("InitGame");
			if (m_gControllerHandle != null)
				m_objInitGame = m_gControllerHandle.GetComponent<InitGame>();
		}

		m_transControls = (Transform)Instantiate(
            AssetBundles.LoadResource("ingame_menuprefabs/controls/controls", null, typeof(Transform)));
		m_transControls.name = "controls";
		m_transControls.parent = transform;
		m_transControls.transform.localPosition = Vector3.zero;

		GetControlsHandles();
		GetFadeHandles();
		GetGameEventsScreenHandle();

		// Unlike the lookups above, this one has no null check, so the scene must contain an
		// object named UIManager with that component.
		m_objUIMgr = GameObject.Find("UIManager").GetComponent<UIManager>();
	}

	/// <summary>
	/// GetAllInGameScreenHandles must run first because the three queued methods call into the
	/// screens and robots it finds. The HUD is set as the current screen so the first ShowScreen
	/// call hides it.
	/// </summary>
	void Start()
	{
		GetAllInGameScreenHandles();

		m_objCurrentScreen = m_objHUDScreen;

		// These are queued through Invoke instead of called directly, so they run after Start
		// returns and after other objects have had their own Start calls.
		Invoke("HideALLInGameScreen", 0.0f);
		Invoke("HideControls", 0.0f);
		Invoke("InitInGameScreen", 0.0f);
	}

	/// <summary>
	/// Replaces the robot references used by the pause, back-key and special-move checks, so after
	/// a swap those checks look at the newly assigned robots.
	/// </summary>
	public void Tag_Assign(RobotData player, RobotData opponent)
	{
		m_goPlayerRobot = player.m_goRobot;
		m_acPlayer = player.m_acRobot;

		m_goOpponentRobot = opponent.m_goRobot;
		m_acOpponent = opponent.m_acRobot;
	}

	void OnApplicationQuit()
	{
	}

	/// <summary>
	/// Losing focus pauses the match only while a fight is actually running. The skip list covers
	/// intro, win and rip-off animations on either robot, the tutorial screen, the rip-off bubble
	/// quick-time event, and the Init, GameOver, GamePaused and Win_Animation game states. When
	/// none of those hold, music, sounds and the crowd loop are stopped before the pause menu is
	/// opened.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		if (!focus)
		{
			if (m_acPlayer.GetState() == CharacterState.Intro || m_acPlayer.GetState() == CharacterState.Win ||
			   m_acOpponent.GetState() == CharacterState.Intro || m_acOpponent.GetState() == CharacterState.Win ||
               m_objCurrentScreen == m_objIGTutorialScreen || m_acPlayer.GetState() == CharacterState.RipOff || m_acOpponent.GetState() == CharacterState.RipOff||
			   GameEventsScreenHandle.RipOffBubblePopQTEventsON ||
			   GameStateMachine.GetState() == GameState.GameOver ||
			   GameStateMachine.GetState() == GameState.Init ||
			   GameStateMachine.GetState() == GameState.GamePaused ||
			   GameStateMachine.GetState() == GameState.Win_Animation)
			{
			}
			else
			{
				MusicControlHandle.StopImmediately();
				SoundMangerHandle.StopAll();
				CrowdSFXManagerHandle.Stop(CrowdSoundEffect.Crowd_Intro);
                ShowScreen("PauseMenuScreen");
			}
		}
	}

	/// <summary>
	/// Uses the same skip list as OnApplicationFocus when the app is paused. On resume, if the
	/// pause menu is still the current screen, music is paused and sounds stopped again so the game
	/// returns silent while paused.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			if (m_acPlayer.GetState() == CharacterState.Intro || m_acPlayer.GetState() == CharacterState.Win ||
			   m_acOpponent.GetState() == CharacterState.Intro || m_acOpponent.GetState() == CharacterState.Win ||
			    m_objCurrentScreen == m_objIGTutorialScreen || m_acPlayer.GetState() == CharacterState.RipOff || m_acOpponent.GetState() == CharacterState.RipOff ||
			   GameEventsScreenHandle.RipOffBubblePopQTEventsON ||
			   GameStateMachine.GetState() == GameState.GameOver ||
			   GameStateMachine.GetState() == GameState.Init ||
			   GameStateMachine.GetState() == GameState.GamePaused ||
			   GameStateMachine.GetState() == GameState.Win_Animation)
			{
			}
			else
			{
				MusicControlHandle.StopImmediately();
				SoundMangerHandle.StopAll();
				CrowdSFXManagerHandle.Stop(CrowdSoundEffect.Crowd_Intro);
                ShowScreen("PauseMenuScreen");
			}
		}
		else
		{
			if (m_objCurrentScreen == m_objPauseMenuScreen)
			{
				MusicControlHandle.Pause();
				SoundMangerHandle.StopAll();
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		// realtimeSinceStartup ignores Time.timeScale, so the one-second delay holds even when
		// time is scaled. For example, with m_fTimeOutAt at 120.0 the win screen opens on the
		// first frame where the real time is above 121.0.
		if (m_bTimeOut && !m_bTimeOverShown)
		{
			if (Time.realtimeSinceStartup > (m_fTimeOutAt + 1.0f))
			{
				m_bTimeOverShown = true;
				ShowScreen("WinScreen");
			}
		}

		HandleBackKey();
	}

	/// <summary>
	/// Escape is handled in priority order: an open popup closes first; otherwise a running fight
	/// pauses, with the same state exclusions as app pause except that the tutorial screen, the
	/// quick-time event and Win_Animation do not block it; otherwise, while paused on the pause
	/// menu, the key backs out of the menu.
	/// </summary>
	void HandleBackKey()
	{
		if ((Input.GetKeyUp(KeyCode.Escape)))
		{
			if (PopupMessageScreen.m_bIsPopUpActive)
			{
				PopupMessageScreen.ClosePopUpOnBackKeyPress();
			}
			else if (m_acPlayer.GetState() != CharacterState.Intro && m_acPlayer.GetState() != CharacterState.Win &&
                     m_acOpponent.GetState() != CharacterState.Intro && m_acOpponent.GetState() != CharacterState.Win
                     && m_acPlayer.GetState() != CharacterState.RipOff && m_acOpponent.GetState() != CharacterState.RipOff &&
			   GameStateMachine.GetState() != GameState.Init &&
			   GameStateMachine.GetState() != GameState.GamePaused &&
			   GameStateMachine.GetState() != GameState.GameOver)
			{
				MusicControlHandle.StopImmediately();
				SoundMangerHandle.StopAll();
				CrowdSFXManagerHandle.Stop(CrowdSoundEffect.Crowd_Intro);
                ShowScreen("PauseMenuScreen");
			}
			else if (GameStateMachine.GetState() == GameState.GamePaused && m_objCurrentScreen == m_objPauseMenuScreen)
			{
                // From the top pause menu the key resumes play: music, crowd and time scale come
                // back, and the player returns to the tutorial screen in tutorial step TN_1, or to
                // the HUD unless a rip-off bubble event or its info is showing. The game state is
                // set back to Fight_With_AI in every resume case.
                if ((m_objPauseMenuScreen.curPauseSubMenuType == ePauseSubMenuTypes.PAUSE_MENU))
                {
                    SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                    MusicControlHandle.Play(eIngameMusicType.THEME_MUSIC);

                    CrowdSFXManagerHandle.PlaySound(CrowdSoundEffect.Crowd_Intro);

                    // Time scale is restored from Console.TimeScaleValue rather than set to 1.
                    Time.timeScale = Console.TimeScaleValue;
                    if (Globals.TutorialScreenInfo.TutorialModeActive == true &&
                        Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1 )
                    {
                        ShowScreen("IngameTutorialScreen");
                    }
                    else
                    {
                        if (GameEventsScreenHandle.RipOffBubblePopQTEventsON != true &&
                            GameEventsScreenHandle.RipOffBubbleQTEInfoON != true)
                        {
                            ShowScreen("HUD");
                        }
                    }

					GameStateMachine.SetState(GameState.Fight_With_AI);
				}
				else
					if ((m_objPauseMenuScreen.curPauseSubMenuType == ePauseSubMenuTypes.BUTTON_CONFIG) ||
                    (m_objPauseMenuScreen.curPauseSubMenuType == ePauseSubMenuTypes.COMMAND_LIST) ||
                    (m_objPauseMenuScreen.curPauseSubMenuType == ePauseSubMenuTypes.SOUND_SETTING))
                {
                    MusicControlHandle.StopImmediately();
                    SoundMangerHandle.StopAll();
                    CrowdSFXManagerHandle.Stop(CrowdSoundEffect.Crowd_Intro);
                    ShowScreen("PauseMenuScreen");
				}
			}
		}
	}

	/// <summary>
	/// Robots are found by object name, "Player_" or "Opponent_" plus the robot name from Globals.
	/// The opponent is instead "Opponent_beast" only in a tournament fight where the player uses a
	/// non-custom exclusive robot and IsItAsuraFight is true. Both GetComponent calls assume the
	/// object was found.
	/// </summary>
	void GetAllInGameScreenHandles()
	{
		m_goPlayerRobot = GameObject.Find("Player_" + Globals.playerRobot.RobotName);
		m_acPlayer = m_goPlayerRobot.GetComponent<AnimationController>();

		if (FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT &&
			Globals.playerRobot.IsCustomRobot == false &&
			Globals.IsExclusiveRobot(Globals.playerRobot.RobotName) == true &&
			Tournament.Instance.IsItAsuraFight() == true)
			m_goOpponentRobot = GameObject.Find("Opponent_beast");
		else
			m_goOpponentRobot = GameObject.Find("Opponent_" + Globals.opponentRobot.RobotName);

		m_acOpponent = m_goOpponentRobot.GetComponent<AnimationController>();


		// The tutorial screen exists only in tutorial step TN_1; it is loaded, parented here and
		// its screen placements are bound to the GUI camera. Outside that step
		// m_objIGTutorialScreen stays null, which is why HideALLInGameScreen null-checks it.
		if (Globals.TutorialScreenInfo.TutorialModeActive == true && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
		{
            GameObject objIGTutorialScreen = (GameObject)Instantiate(AssetBundles.LoadResource("ingame_menuprefabs/IngameTutorialScreen"));
            objIGTutorialScreen.name = "IngameTutorialScreen";
            objIGTutorialScreen.transform.parent = transform;
            m_transIGTutorialScreen = objIGTutorialScreen.transform;
            m_objIGTutorialScreen = objIGTutorialScreen.GetComponent<IngameTutorialScreen>();
			Camera m_cGUICamera = GameObject.Find("GUICamera").GetComponent<Camera>();
			EZScreenPlacement[] allTutorialScreenPlacement = objIGTutorialScreen.transform.GetComponentsInChildren<EZScreenPlacement>();
			for (int counter = 0; counter < allTutorialScreenPlacement.Length; ++counter)
                allTutorialScreenPlacement[counter].renderCamera = m_cGUICamera;
			objIGTutorialScreen = null;
		}

		// Screens are matched by exact child name. HideALLInGameScreen calls the pause, win, HUD,
		// buff pop-up and controller help screens without null checks, so each of those children
		// is expected under this object.
		int nChildCount = transform.GetChildCount();

		for (int counter = 0; counter < nChildCount; counter++)
		{
			switch (transform.GetChild(counter).name)
			{
				case "PauseMenuScreen":

					m_transPauseMenuScreen = transform.GetChild(counter);
					m_objPauseMenuScreen = m_transPauseMenuScreen.GetComponent<PauseMenuScreen>();
					break;

				case "WinScreen":

					m_transGameWinScreen = transform.GetChild(counter);
					m_objWinScreen = m_transGameWinScreen.GetComponent<WinScreen>();
					break;

				case "HUD":

					m_transHUDScreen = transform.GetChild(counter);
					m_objHUDScreen = m_transHUDScreen.GetComponent<HUDScreen>();
					break;

				case "tappableBuffPopUpScreen":

					m_transTappableBuffPopUpScreen = transform.GetChild(counter);
					m_objTappableBuffPopUpScreen = m_transTappableBuffPopUpScreen.GetComponent<TappableBuffPopUpScreen>();
					break;
				case "gameControllerHelpScreen":
					m_transGCHelpPopUp = transform.GetChild(counter);
					m_objGCHelpScreen = m_transGCHelpPopUp.GetComponent<GameControllerHelpScreen>();
					break;
			}
		}

		ResolutionManager.SetLowResolution();
	}

	/// <summary>
	/// Both searches include inactive children, so the controls are found even though the prefab is
	/// later hidden. The first DpadJoystick found becomes the analog control; action buttons with
	/// any name other than the four listed are ignored.
	/// </summary>
	void GetControlsHandles()
	{
		m_objAnalogControl = GetComponentsInChildren<DpadJoystick>(true)[0];
		m_transAnalogButton = m_objAnalogControl.transform;

		ActionButton[] action_button = GetComponentsInChildren<ActionButton>(true);
		foreach (ActionButton button in action_button)
		{
			switch (button.name)
			{
				case "LeftPunchButton":
					m_objLPButton = button;
					m_transLPButton = button.transform;
					break;

				case "RightPunchButton":
					m_objHPButton = button;
					m_transHPButton = button.transform;
					break;

				case "BlockButton":
					m_objBlockButton = button;
					m_transBlockButton = button.transform;
					break;

				case "SpecialButton":
					m_objSPButton = button;
					m_transSPButton = button.transform;
					m_objSpButton_Anim = m_transSPButton.GetComponent<PackedSprite>();
					break;
			}
		}
	}

	void GetFadeHandles()
	{
		m_transFadeObj = transform.Find("fadeObj");
		m_objFadeComponent = m_transFadeObj.GetComponentInChildren<FadeInOut>();
	}

	/// <summary>
	/// The game-events screen is optional here; if the child is missing, GameEventsScreenHandle
	/// returns null and the code that reads its rip-off and special-move fields would fail.
	/// </summary>
	void GetGameEventsScreenHandle()
	{
		m_transGameEventsScreen = transform.Find("game_events_screen");
		if(m_transGameEventsScreen != null)
			m_objGameEventsScreen = m_transGameEventsScreen.GetComponent<GameEventsScreen>();
	}

	/// <summary>
	/// Called once from Start so every screen begins hidden; the current-screen field is not
	/// changed, so it still points at the HUD.
	/// </summary>
	void HideALLInGameScreen()
	{
		m_objWinScreen.HideScreen();
		m_objPauseMenuScreen.HideScreen();
		m_objHUDScreen.HideScreen();
		m_objTappableBuffPopUpScreen.HideScreen();
		m_objGCHelpScreen.HideScreen();
		if (m_objIGTutorialScreen != null)
			m_objIGTutorialScreen.HideScreen();
	}

	/// <summary>
	/// The special-move button starts disabled and hidden; ShowScreen("HUD") shows it again once
	/// the battle meter allows a special move.
	/// </summary>
	void InitInGameScreen()
	{
		Globals.EnableDisable2DChristmaxDecoration(this.transform);

		m_objSPButton.ControlIsEnabled = false;
		HideSPButtons();
	}

	/// <summary>
	/// Hides the current screen first, then shows the named one and records it as current. An
	/// unrecognised name hides the current screen and shows nothing, but m_objCurrentScreen still
	/// points at the hidden screen. ResolutionManager.UpdateUI runs after every call.
	/// </summary>
	public void ShowScreen(string strScreenName)
	{
		HideCurrentScreen();
        switch (strScreenName)
        {
            case "PauseMenuScreen":
                // The pause start time is stored on the HUD, and multi-touch is turned off while
                // the pause menu is up.
                m_objHUDScreen.m_PauseStartTime = Time.realtimeSinceStartup;
                m_objPauseMenuScreen.ShowScreen();
                m_objCurrentScreen = m_objPauseMenuScreen;
                EnableMultiTouch(false);
                break;

            // Outside tag mode the HUD timer is paused. In ladder mode the fight time is the time
            // limit minus the timer value, for example a limit of 99 and a timer of 30 give 69;
            // every other mode stores the timer value itself.
            case "WinScreen":
                if (!Globals.isTagMode)
                {
                    PauseHUDTimer();
                }
                if (FightAnalysisData.Instance.FightModePlayed == eGameModes.LADDER)
                {
                    FightAnalysisData.Instance.FightTime = FightAnalysisData.Instance.TimeLimit - m_objHUDScreen.GetMatchTimer();
                }
                else
                {
                    FightAnalysisData.Instance.FightTime = m_objHUDScreen.GetMatchTimer();
                }
                m_objWinScreen.ShowScreen();
                m_objCurrentScreen = m_objWinScreen;
                break;

            case "HUD":
                m_objHUDScreen.ShowScreen();
                EnableMultiTouch(true);
                // Controls are shown and enabled only when the player robot is not in a
                // special-move success or reaction. During one, the controls stay hidden; if
                // special-move tapping has started, its prompt and background are re-activated and
                // the controller face buttons are re-enabled so the tapping can go on.
                if (m_acPlayer.IsInSpecialMoveSuccess() == false && m_acPlayer.IsInSpecialMoveReaction() == false)  //SP Tapping Handling
                {
                    ShowControls();
                    EnableControls();
                }
                else
                {
                    if (GameEventsScreenHandle.m_objSpecialMoveQTEhandle.SpecialMoveTappingStart)
                    {
                        GameEventsScreenHandle.m_objSpecialMoveQTEhandle.gameObject.SetActive(true);
                        GameEventsScreenHandle.m_objSpecialMoveTappingText_bg.gameObject.SetActive(true);
                        BaseScreen.MyGameController.EnableGCBtn_ABXY();
                    }
                }

                // The special-move button is shown and enabled only when the battle meter reports
                // a move available. In tutorial step TN_1 it stays disabled during the
                // fill-SP3-bar tutorial stage, even if a move is available.
                if (m_acPlayer.BattleMeter.CheckSpecailMoveAvailable())
                {
                    if (Globals.TutorialScreenInfo.TutorialModeActive == true && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
                    {
                        if (m_objIGTutorialScreen.GetState() != eIGTutorilScreen.FILL_SP3_BAR_TUTORIAL)
                        {
                            ShowSPButtons();
                            EnableSPButton();
                        }
                        else
                        {
                            DisableSPButton();
                        }
                    }
                    else
                    {
                        ShowSPButtons();
                        EnableSPButton();
                    }
                }
                else
                {
                    DisableSPButton();
                }
				m_objCurrentScreen = m_objHUDScreen;
				break;

				// The tutorial screen is shown over the HUD, except in the rip-off tutorial stage,
				// where the HUD is left hidden. Controls are shown with the special-move button
				// hidden, except in the max-damage and max-defense stages or during a special
				// move, where the tapping prompt is restored instead.
				case "IngameTutorialScreen":
					if (m_objIGTutorialScreen.GetState() != eIGTutorilScreen.RIPOFF_TUTORIAL)
						m_objHUDScreen.ShowScreen();
					if (m_objIGTutorialScreen.GetState() != eIGTutorilScreen.MAX_DAMAGE_TUTORIAL &&
						m_objIGTutorialScreen.GetState() != eIGTutorilScreen.MAX_DEFENSE_TUTORIAL &&
						m_acPlayer.IsInSpecialMoveSuccess () == false &&
						m_acPlayer.IsInSpecialMoveReaction() == false)
					{
						ShowControls();
						HideSPButtons();
					}
					else
					{
						if (GameEventsScreenHandle.m_objSpecialMoveQTEhandle.SpecialMoveTappingStart)
						{
							GameEventsScreenHandle.m_objSpecialMoveQTEhandle.gameObject.SetActive(true);
							GameEventsScreenHandle.m_objSpecialMoveTappingText_bg.gameObject.SetActive(true);
							BaseScreen.MyGameController.EnableGCBtn_ABXY();
						}
					}
					if (m_acPlayer.BattleMeter.CheckSpecailMoveAvailable())
					{
						if (m_objIGTutorialScreen.GetState() != eIGTutorilScreen.FILL_SP3_BAR_TUTORIAL)
						{
							ShowSPButtons();
							EnableSPButton();
						}
						else
						{
							DisableSPButton();
						}
					}
					else
					{
						DisableSPButton();
					}
					m_objIGTutorialScreen.ShowScreen();
					m_objCurrentScreen = m_objIGTutorialScreen;
					break;
			}
		ResolutionManager.UpdateUI();
		
	}

	/// <summary>
	/// Leaving the HUD also hides the controls, because they live in their own prefab and are not
	/// hidden by the HUD screen itself.
	/// </summary>
	void HideCurrentScreen()
	{
		if (m_objCurrentScreen != null)
		{
			if (m_objCurrentScreen == m_objHUDScreen)
			{
				HideControls();
			}
			m_objCurrentScreen.HideScreen();
		}
	}

	/// <summary>
	/// Hides one screen directly without changing m_objCurrentScreen, so a later ShowScreen will
	/// still call HideScreen on whatever screen was current. Unknown names do nothing.
	/// </summary>
	public void HideScreen(string strScreenName)
	{
		switch (strScreenName)
		{
			case "HUD":
				m_objHUDScreen.HideScreen();
				HideControls();
				break;

			case "PauseMenuScreen":
				m_objPauseMenuScreen.HideScreen();
				break;

			case "WinScreen":

				m_objWinScreen.HideScreen();
				break;

			case "IngameTutorialScreen":

				m_objIGTutorialScreen.HideScreen();
				break;
		}
	}

	/// <summary>
	/// The pop-ups are shown on top of the current screen and are not tracked as current, so
	/// ShowScreen does not hide them.
	/// </summary>
	public void ShowInGameCustomPopUp(eInGameCustomPopUp ePopUp)
	{
		switch (ePopUp)
		{
			case eInGameCustomPopUp.TAPPABLE_BUFF:
				m_objTappableBuffPopUpScreen.ShowScreen();
				break;
			case eInGameCustomPopUp.GC_HELP:
				m_objGCHelpScreen.ShowScreen();
				break;
			default:
				// do nothing
				break;
		}
		
		ResolutionManager.UpdateUI();
	}

	public void HideInGameCustomPopUp(eInGameCustomPopUp ePopUp)
	{
		switch (ePopUp)
		{
			case eInGameCustomPopUp.TAPPABLE_BUFF:
				m_objTappableBuffPopUpScreen.HideScreen();
				break;
			case eInGameCustomPopUp.GC_HELP:
				m_objGCHelpScreen.HideScreen();
				break;
			default:
				// do nothing
				break;
		}
	}

    public void ReloadLevelFromBuffPopUp()
    {
        _ReloadLevel();
    }


	/// <summary>
	/// Sets Globals so the loading scene continues on to the in-app store scene, records the screen
	/// to return to with every index reset to 0, puts the game state back to Init, and then loads
	/// the loading scene.
	/// </summary>
	public void OpenStoreFromIGMenu(eInAppScreen eScreen)
	{
		Globals.gInAppScreen = eScreen;

		Globals.LastScreenInfo.Contoller = 0;
		Globals.LastScreenInfo.CurrentScreen = "new_owned_robot_screen";
		Globals.LastScreenInfo.Index = 0;
		Globals.LastScreenInfo.SubIndex = 0;
		Globals.NextLeveltoLoad = "InappScene";
		Globals.eCurrLoadingType = eLoadingType.LOADING3;
		GameStateMachine.SetState(GameState.Init);

		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Deactivates the HUD object directly, without going through its HideScreen or changing the
	/// current screen, and turns off the controller pause button when a controller is connected.
	/// </summary>
	public void HideHud()
	{
		if(BaseScreen.MyGameController.IsGameControllerConnected)
		{
			BaseScreen.MyGameController.IsGameControllerPauseBtnEnabled = false;
		}
		m_transHUDScreen.gameObject.SetActive(false);
	}

	public GameEventsScreen GameEventsScreenHandle
	{
		get
		{
			return m_objGameEventsScreen;
		}
	}

	public FadeInOut FadeHandle
	{
		get
		{
			return m_objFadeComponent;
		}
	}

	/// <summary>
	/// Configurations above CONFIG_3 are mirrored: the LB group is anchored to the right edge and
	/// RB to the left, and every control's x is negated. For example, an analog x of 300 from
	/// ControlConfigInfo becomes -300 in a mirrored layout. The y values come from the config
	/// unchanged, and each control keeps its current z.
	/// </summary>
	public void SetButtonLayout(eButtonConfig eConfigID)
	{
		float m_fMirror = 1.0f;

		EZScreenPlacement l_gcButtonPlacement_LB = Utility.FindTransform(m_transControls, "LB").GetComponentInChildren<EZScreenPlacement>();
		EZScreenPlacement l_gcButtonPlacement_RB = Utility.FindTransform(m_transControls, "RB").GetComponentInChildren<EZScreenPlacement>();
		if (eConfigID > eButtonConfig.CONFIG_3)
		{
			l_gcButtonPlacement_LB.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_RIGHT;
			l_gcButtonPlacement_LB.PositionOnScreen();

			l_gcButtonPlacement_RB.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_LEFT;
			l_gcButtonPlacement_RB.PositionOnScreen();

			m_fMirror = -1.0f;
		}
		else
		{
			l_gcButtonPlacement_LB.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_LEFT;
			l_gcButtonPlacement_LB.PositionOnScreen();

			l_gcButtonPlacement_RB.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_RIGHT;
			l_gcButtonPlacement_RB.PositionOnScreen();

			m_fMirror = 1.0f;
		}
		m_transAnalogButton.localPosition = new Vector3(ControlConfigInfo.Instance.GetAnalogPos(eConfigID).xPos * m_fMirror, ControlConfigInfo.Instance.GetAnalogPos(eConfigID).yPos, m_transAnalogButton.localPosition.z);
		m_transLPButton.localPosition = new Vector3(ControlConfigInfo.Instance.GetLPPos(eConfigID).xPos * m_fMirror, ControlConfigInfo.Instance.GetLPPos(eConfigID).yPos, m_transLPButton.localPosition.z);
		m_transHPButton.localPosition = new Vector3(ControlConfigInfo.Instance.GetHPPos(eConfigID).xPos * m_fMirror, ControlConfigInfo.Instance.GetHPPos(eConfigID).yPos, m_transHPButton.localPosition.z);
		m_transBlockButton.localPosition = new Vector3(ControlConfigInfo.Instance.GetBlockPos(eConfigID).xPos * m_fMirror, ControlConfigInfo.Instance.GetBlockPos(eConfigID).yPos, m_transBlockButton.localPosition.z);
		m_transSPButton.localPosition = new Vector3(ControlConfigInfo.Instance.GetSPPos(eConfigID).xPos * m_fMirror, ControlConfigInfo.Instance.GetSPPos(eConfigID).yPos, m_transSPButton.localPosition.z);
	}

	/// <summary>
	/// Only in tutorial step TN_1 are the on-screen controls shown together with the game
	/// controller. Otherwise a connected controller replaces them: its buttons are enabled and the
	/// on-screen prefab is not activated, and the special-move controller button is hidden while
	/// the battle gauge is below the level-1 threshold.
	/// </summary>
	public void ShowControls()
	{
        if (Globals.TutorialScreenInfo.TutorialModeActive == true && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
			_ShowControls();
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				EnableGameControllerControls();
			}
        }
        else
        {
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				EnableGameControllerControls();
				if (m_acPlayer.BattleMeter.BattleGaugePoints < m_acPlayer.BattleMeter.SP_BattleguagePoints[eSP_LEVEL.LEVEL_1])
				{
					HideSPButtons();
				}
			}
			else
			{
				_ShowControls();
			}
        }
		ResolutionManager.UpdateUI();

		// When this Globals device flag is set, the LB and RB groups are shifted in world space by
		// fIPhoneXOffsetX in opposite directions, with the direction flipped for the mirrored
		// layouts above CONFIG_3. The shift is added to the current position, not to a stored base
		// position.
		if(Globals.IsIPhoneX)
		{

			Transform lButtonGroup = m_transControls.Find("LB");
			Transform rButtonGroup = m_transControls.Find("RB");
			eButtonConfig buttonconfigid = (eButtonConfig)CustomPlayerPref.GetInt("CurrentButtonConfig");
			if (buttonconfigid > eButtonConfig.CONFIG_3)
			{
				lButtonGroup.position = new Vector3(lButtonGroup.position.x - Globals.fIPhoneXOffsetX, lButtonGroup.position.y, lButtonGroup.position.z);
				rButtonGroup.position = new Vector3(rButtonGroup.position.x + Globals.fIPhoneXOffsetX, rButtonGroup.position.y, rButtonGroup.position.z);
			}
			else
			{
				lButtonGroup.position = new Vector3(lButtonGroup.position.x + Globals.fIPhoneXOffsetX, lButtonGroup.position.y, lButtonGroup.position.z);
				rButtonGroup.position = new Vector3(rButtonGroup.position.x - Globals.fIPhoneXOffsetX, rButtonGroup.position.y, rButtonGroup.position.z);

			}
			
		}

	
	}

	/// <summary>
	/// Activates the prefab, applies the saved button layout, moves the equipped tappable buff
	/// button to match that layout, and hides the special-move button while the battle gauge is
	/// below the level-1 threshold.
	/// </summary>
	private void _ShowControls()
	{
		m_transControls.gameObject.SetActive(true);
		SetButtonLayout((eButtonConfig)CustomPlayerPref.GetInt("CurrentButtonConfig"));
		if (m_objTappableBuffSysPlayer != null && m_objTappableBuffSysPlayer.EquippedTappableBuff != null)
		{
			m_objTappableBuffSysPlayer.EquippedTappableBuff.SetBuffButtonPosition((eButtonConfig)CustomPlayerPref.GetInt("CurrentButtonConfig"));
		}
		if (m_acPlayer.BattleMeter.BattleGaugePoints < m_acPlayer.BattleMeter.SP_BattleguagePoints[eSP_LEVEL.LEVEL_1])
		{
			HideSPButtons();
		}
		ResolutionManager.UpdateUI();
	}

	public void HideControls()
	{
		if(BaseScreen.MyGameController.IsGameControllerConnected)
		{
			DisableGameControllerControls();
		}
		m_transControls.gameObject.SetActive(false);
	}

	/// <summary>
	/// In tutorial step TN_1 both the touch controls and any connected controller are enabled.
	/// Otherwise only one input path is enabled: the controller and its pause button if one is
	/// connected, the touch controls if not. The HUD pause button is enabled in every case.
	/// </summary>
	public void EnableControls()
	{
        if (Globals.TutorialScreenInfo.TutorialModeActive == true && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				EnableGameControllerControls();
				BaseScreen.MyGameController.IsGameControllerPauseBtnEnabled = true;
			}
			m_objHUDScreen.EnablePauseButton();
			m_objAnalogControl.ControlIsEnabled = true;
			m_objLPButton.ControlIsEnabled = true;
			m_objHPButton.ControlIsEnabled = true;
			m_objBlockButton.ControlIsEnabled = true;
			m_objSPButton.ControlIsEnabled = true;
		}
		else
		{
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				EnableGameControllerControls();
				BaseScreen.MyGameController.IsGameControllerPauseBtnEnabled = true;
				m_objHUDScreen.EnablePauseButton();
			}
			else
			{
				m_objHUDScreen.EnablePauseButton();
				m_objAnalogControl.ControlIsEnabled = true;
				m_objLPButton.ControlIsEnabled = true;
				m_objHPButton.ControlIsEnabled = true;
				m_objBlockButton.ControlIsEnabled = true;
				m_objSPButton.ControlIsEnabled = true;
			}	
                    
		}
	}

	/// <summary>
	/// Mirrors EnableControls: the same tutorial-versus-controller branching decides which input
	/// path is disabled, and the HUD pause button is disabled in every case.
	/// </summary>
	public void DisableControls()
	{
        if (Globals.TutorialScreenInfo.TutorialModeActive == true && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				DisableGameControllerControls();
				BaseScreen.MyGameController.IsGameControllerPauseBtnEnabled = false;
			}
			m_objHUDScreen.DisablePauseButton();
			m_objAnalogControl.ControlIsEnabled = false;
			m_objLPButton.ControlIsEnabled = false;
			m_objHPButton.ControlIsEnabled = false;
			m_objBlockButton.ControlIsEnabled = false;
			m_objSPButton.ControlIsEnabled = false;
		}
		else
		{
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				DisableGameControllerControls();
				BaseScreen.MyGameController.IsGameControllerPauseBtnEnabled = false;
				m_objHUDScreen.DisablePauseButton();
			}
			else
			{
				m_objHUDScreen.DisablePauseButton();
				m_objAnalogControl.ControlIsEnabled = false;
				m_objLPButton.ControlIsEnabled = false;
				m_objHPButton.ControlIsEnabled = false;
				m_objBlockButton.ControlIsEnabled = false;
				m_objSPButton.ControlIsEnabled = false;
			}     
		}
	}
	
	/// <summary>
	/// Covers only the controller's face buttons, shoulder buttons and d-pad. The controller pause
	/// button is handled separately by the callers.
	/// </summary>
	public void DisableGameControllerControls()
	{
		BaseScreen.MyGameController.DisableGCBtn_ABXY();
		BaseScreen.MyGameController.DisableShoulderButtons();
		BaseScreen.MyGameController.Dpad.ControlIsEnabled = false;
	}
	
	public void EnableGameControllerControls()
	{
		BaseScreen.MyGameController.EnableGCBtn_ABXY();
		BaseScreen.MyGameController.EnableShoulderButtons();
		BaseScreen.MyGameController.Dpad.ControlIsEnabled = true;
	}

	/// <summary>
	/// Hides each control one at a time; the controls prefab itself stays active.
	/// </summary>
	public void HideAllControls()
	{
		HideNavigationControl();
		HideLPButtons();
		HideHPButtons();
		HideBlockButtons();
		HideSPButtons();
	}

	public void HideNavigationControl()
	{
		if(BaseScreen.MyGameController.IsGameControllerConnected)
		{
			BaseScreen.MyGameController.Dpad.ControlIsEnabled = false;
		}
		m_transAnalogButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// The Show methods share one pattern: in tutorial step TN_1 the on-screen control is shown and
	/// the controller input is also enabled. Otherwise a connected controller gets its input
	/// enabled and the on-screen control is deactivated, and without a controller the on-screen
	/// control is shown.
	/// </summary>
	public void ShowNavigationControl()
	{
        if (Globals.TutorialScreenInfo.TutorialModeActive == true && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
			m_transAnalogButton.gameObject.SetActive(true);
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				BaseScreen.MyGameController.Dpad.ControlIsEnabled = true;
			}
		}
		else
		{
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				m_transAnalogButton.gameObject.SetActive(false);
				BaseScreen.MyGameController.Dpad.ControlIsEnabled = true;
			}
			else
			{
				m_transAnalogButton.gameObject.SetActive(true);
			}
			
		}
		ResolutionManager.UpdateUI();
	}

	/// <summary>
	/// Hide methods deactivate the on-screen control and, if a controller is connected, disable the
	/// matching controller button: X for left punch, Y for right punch, A for block and B for
	/// special.
	/// </summary>
	public void HideLPButtons()
	{
		if(BaseScreen.MyGameController.IsGameControllerConnected)
		{
			BaseScreen.MyGameController.DisableGCBtn(eGameControllerBtn.X);
		}
		m_transLPButton.gameObject.SetActive(false);
	}

	public void HideHPButtons()
	{
		if(BaseScreen.MyGameController.IsGameControllerConnected)
		{
			BaseScreen.MyGameController.DisableGCBtn(eGameControllerBtn.Y);
		}
		m_transHPButton.gameObject.SetActive(false);
	}

	public void ShowLPButtons()
	{
        if (Globals.TutorialScreenInfo.TutorialModeActive == true && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
			m_transLPButton.gameObject.SetActive(true);
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				BaseScreen.MyGameController.EnableGCBtn(eGameControllerBtn.X);
			}
		}
		else
		{
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				m_transLPButton.gameObject.SetActive(false);
				BaseScreen.MyGameController.EnableGCBtn(eGameControllerBtn.X);
			}
			else
			{
				m_transLPButton.gameObject.SetActive(true);
			}
			
		}
		ResolutionManager.UpdateUI();
	}

	public void ShowHPButtons()
	{
        if (Globals.TutorialScreenInfo.TutorialModeActive == true && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
			m_transHPButton.gameObject.SetActive(true);
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				BaseScreen.MyGameController.EnableGCBtn(eGameControllerBtn.Y);
			}	
		}
		else
		{
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				m_transHPButton.gameObject.SetActive(false);
				BaseScreen.MyGameController.EnableGCBtn(eGameControllerBtn.Y);
			}
			else
			{
				m_transHPButton.gameObject.SetActive(true);
			}
		}
		ResolutionManager.UpdateUI();
	}

	public void HideBlockButtons()
	{
		if(BaseScreen.MyGameController.IsGameControllerConnected)
		{
			BaseScreen.MyGameController.DisableGCBtn(eGameControllerBtn.A);
		}
		m_transBlockButton.gameObject.SetActive(false);
	}

	public void ShowBlockButton()
	{
        if (Globals.TutorialScreenInfo.TutorialModeActive == true && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
			m_transBlockButton.gameObject.SetActive(true);
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				BaseScreen.MyGameController.EnableGCBtn(eGameControllerBtn.A);
			}		
		}
		else
		{
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				m_transBlockButton.gameObject.SetActive(false);
				BaseScreen.MyGameController.EnableGCBtn(eGameControllerBtn.A);
			}
			else
			{
				m_transBlockButton.gameObject.SetActive(true);
			}
		}
		ResolutionManager.UpdateUI();
	}

	public void HideSPButtons()
	{
		if(BaseScreen.MyGameController.IsGameControllerConnected)
		{
			BaseScreen.MyGameController.DisableGCBtn(eGameControllerBtn.B);
		}
		// The special button's action states are reset before it is deactivated.
		m_objSPButton.ResetActionButtonStates();
		m_transSPButton.gameObject.SetActive(false);
	}

	public void ShowSPButtons()
	{
		// The button is tinted with the player's current battle meter special-move colour before
		// it is shown.
		m_objSpButton_Anim.Color = m_acPlayer.BattleMeter.mSp_Color;
        if (Globals.TutorialScreenInfo.TutorialModeActive == true && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
			m_transSPButton.gameObject.SetActive(true);
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				BaseScreen.MyGameController.EnableGCBtn(eGameControllerBtn.B);
			}
		}
		else
		{
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				m_transSPButton.gameObject.SetActive(false);
				BaseScreen.MyGameController.EnableGCBtn(eGameControllerBtn.B);
			}
			else
			{
				m_transSPButton.gameObject.SetActive(true);
			}
			
		}
		ResolutionManager.UpdateUI();
	}

	/// <summary>
	/// The battle meter glow starts in every case. Outside tutorial step TN_1 only one input path
	/// is enabled: the controller's B button, or the on-screen button when no controller is
	/// connected.
	/// </summary>
	public void EnableSPButton()
	{
        if (Globals.TutorialScreenInfo.TutorialModeActive == true && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
			m_objSPButton.ControlIsEnabled = true;
			EnableBattleGuageAnim(ePlayerType.USER_ROBOT);
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				BaseScreen.MyGameController.EnableGCBtn(eGameControllerBtn.B);
			}
		}
		else
		{
			EnableBattleGuageAnim(ePlayerType.USER_ROBOT);
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				BaseScreen.MyGameController.EnableGCBtn(eGameControllerBtn.B);
			}
			else
			{
				m_objSPButton.ControlIsEnabled = true;
			}
		}
	}

	/// <summary>
	/// Undoes EnableSPButton with the same branching, stopping and hiding the battle meter glow in
	/// every case.
	/// </summary>
	public void DisableSPButton()
	{
        if (Globals.TutorialScreenInfo.TutorialModeActive == true && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
			m_objSPButton.ControlIsEnabled = false;
			DisableBattleGuageAnim(ePlayerType.USER_ROBOT);
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				BaseScreen.MyGameController.DisableGCBtn(eGameControllerBtn.B);
			}
		}
		else
		{
			DisableBattleGuageAnim(ePlayerType.USER_ROBOT);
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				BaseScreen.MyGameController.DisableGCBtn(eGameControllerBtn.B);
			}
			else
			{
				m_objSPButton.ControlIsEnabled = false;
			}
		}
	}

	/// <summary>
	/// Follows the same tutorial-or-one-input-path rule as the special-move enable methods, using
	/// controller button A.
	/// </summary>
	public void EnableBlockButton()
	{
        if (Globals.TutorialScreenInfo.TutorialModeActive == true && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				BaseScreen.MyGameController.EnableGCBtn(eGameControllerBtn.A);
			}
			m_objBlockButton.ControlIsEnabled = true;
		}
		else
		{
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				BaseScreen.MyGameController.EnableGCBtn(eGameControllerBtn.A);
			}
			else
			{
				m_objBlockButton.ControlIsEnabled = true;
			}
		}
	}

	public void DisableBlockButton()
	{
        if (Globals.TutorialScreenInfo.TutorialModeActive == true && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
			m_objBlockButton.ControlIsEnabled = false;
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				BaseScreen.MyGameController.DisableGCBtn(eGameControllerBtn.A);
			}
		}
		else
		{
			if(BaseScreen.MyGameController.IsGameControllerConnected)
			{
				BaseScreen.MyGameController.DisableGCBtn(eGameControllerBtn.A);
			}
			else
			{
				m_objBlockButton.ControlIsEnabled = false;
			}
		}
	}

	public void EnableBattleGuageAnim(ePlayerType type)
	{
        if (m_objHUDScreen != null)
            m_objHUDScreen.PlayBattleMeterGlowAnimation(type);
	}

	public void DisableBattleGuageAnim(ePlayerType type)
	{
        if (m_objHUDScreen != null)
            m_objHUDScreen.StopandHideBattleMeterGlowAnimation(type);
	}

	/// <summary>
	/// Both timer methods call SetTimertoZero; they differ only in the pauseTimer flag they set.
	/// </summary>
	public void PauseHUDTimer()
	{
		m_objHUDScreen.pauseTimer = true;
		m_objHUDScreen.SetTimertoZero();
	}

	public void ResumeHUDTimer()
	{
		m_objHUDScreen.pauseTimer = false;
		m_objHUDScreen.SetTimertoZero();
	}

	/// <summary>
	/// Custom robots play their intro sound from the asset folder named by the first entry of their
	/// anim info, while others use their robot name. For the user's custom robot, the AudioSource
	/// of that sound is handed to AnimateParts, if present, for the intro animation.
	/// </summary>
	public void LoadnPlayRobotThemeAndVO(ePlayerType aType, RobotInfo robotInfo, GameObject robotGO)
	{
		string robot_name = robotInfo.RobotName;
		if (robot_name.Contains("custom_robot"))
		{
			robot_name = robotInfo.CustomRobotData.CustomRobotAnimInfo[0];
			GameObject temp = SoundMangerHandle.PlaySound(SoundEffect.Robot_Intro_sfx, "robots_ab/" + robot_name + "/sound/sfx/wrb_sfx_" + robot_name + "_intro", 0.0f, robot_name);
			if (aType == ePlayerType.USER_ROBOT)
			{
				AnimateParts animateParts = robotGO.GetComponent<AnimateParts>();
				if (animateParts != null)
				{
					animateParts.SetIntroSFXSource(temp.GetComponent<AudioSource>());
				}
			}
		}
		else
		{
			SoundMangerHandle.PlaySound(SoundEffect.Robot_Intro_sfx, "robots_ab/" + robot_name + "/sound/sfx/wrb_sfx_" + robot_name + "_intro", 0.0f, robot_name);
		}

		// The user's custom robot plays a recorded voice clip through a coroutine; every other
		// robot plays a voice clip named after its robot name with spaces removed and lower-cased.
		if (aType == ePlayerType.USER_ROBOT)
		{
			if (Globals.playerRobot.IsCustomRobot)
			{
				this.StartCoroutine(PlayIntroCustomizedRobot(robotInfo.CustomRobotData.CustomRobotSlot));
			}
			else
			{
				robot_name = robotInfo.RobotName;
				robot_name = robot_name.Replace(" ", string.Empty);
				SoundMangerHandle.PlaySound(SoundEffect.Robot_Intro_VO, "sound/vo/rsc_vo_" + robot_name.ToLower(), 0.0f, robot_name);
			}
		}
		else
		{
			if (robotInfo.IsCustomRobot)
			{
				robot_name = robotInfo.CustomRobotData.CustomRobotDisplayName;
			}
			else
			{
				robot_name = robotInfo.RobotName;
			}
			robot_name = robot_name.Replace(" ", string.Empty);

			// In tournament fights, a name containing one of these four robot names is reduced to
			// that name, so any variant shares the base robot's voice clip.
			if (FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT)
			{
				if (robot_name.ToLower().Contains("hanzo")) robot_name = "hanzo";
				else if (robot_name.ToLower().Contains("lothar")) robot_name = "lothar";
				else if (robot_name.ToLower().Contains("atomprime")) robot_name = "atomprime";
				else if (robot_name.ToLower().Contains("zeus")) robot_name = "zeus";
			}

			if (Debug.isDebugBuild)Debug.Log("######   Intro robot_name :" + robot_name);
			GameObject goVORobotName = SoundMangerHandle.PlaySound(SoundEffect.Robot_Intro_VO,
																				"sound/vo/rsc_vo_" + robot_name.ToLower(), 0.0f, robot_name);
			// A null result from PlaySound is used here as "no clip for this name", and the
			// generic challenger clip plays instead.
			if (goVORobotName == null)
			{
				SoundMangerHandle.PlaySound(SoundEffect.Robot_Intro_VO, "sound/vo/rsc_vo_challenger", 0.0f, robot_name);
			}
		}

		CrowdSFXManagerHandle.PlaySound(CrowdSoundEffect.Crowd_Intro);
	}

	/// <summary>
	/// Loads the saved intro voice for a custom robot slot from persistentDataPath as a WAV file.
	/// For slot 2 the file is Robot_IntroVO_2.wav. If the request reports an error, only a debug
	/// log is written and nothing is played.
	/// </summary>
	System.Collections.IEnumerator PlayIntroCustomizedRobot(int iRobotIndex)
	{
		WWW www = new WWW("file://" + System.IO.Path.Combine(Application.persistentDataPath, "Robot_IntroVO_" + iRobotIndex + ".wav"));
		while (!www.isDone)
		{
			if (Debug.isDebugBuild)
				Debug.Log("LOADING AUDIO");
		}

		AudioClip audio = www.GetAudioClip(false, false, AudioType.WAV);
		yield return www;

		if (www.error != null && !string.IsNullOrEmpty(www.error))
		{
			if (Debug.isDebugBuild)
				Debug.Log("Error is " + www.error);
		}
		else
		{
			audio.name = "Robot_IntroVO_" + iRobotIndex + ".wav";
			SoundMangerHandle.PlaySound(SoundEffect.Robot_Intro_VO, audio);
		}
	}

	/// <summary>
	/// Picks the player's or the opponent's robot name. Custom robots use entry 10 of their anim
	/// info as the name, and both branches then play the win sound from that robot's asset folder.
	/// </summary>
	public void LoadnPlayRobotWinVO(ePlayerType aType)
	{
		string robot_name = Globals.playerRobot.RobotName;
		if (aType == ePlayerType.OPPONENT_ROBOT)
		{
			robot_name = Globals.opponentRobot.RobotName;
		}

		if (robot_name.Contains("custom_robot"))
		{
			if (aType == ePlayerType.OPPONENT_ROBOT)
			{
				robot_name = Globals.opponentRobot.CustomRobotData.CustomRobotAnimInfo[10];
			}
			else
			{
				robot_name = Globals.playerRobot.CustomRobotData.CustomRobotAnimInfo[10];
			}
			SoundMangerHandle.PlaySound(SoundEffect.Robot_Win_sfx, "robots_ab/" + robot_name + "/sound/sfx/wrb_sfx_" + robot_name + "_win", 0.0f, robot_name);
		}
		else
		{
			SoundMangerHandle.PlaySound(SoundEffect.Robot_Win_sfx, "robots_ab/" + robot_name + "/sound/sfx/wrb_sfx_" + robot_name + "_win", 0.0f, robot_name);
		}
	}

	public void PlayMusic(eIngameMusicType type)
	{
		MusicControlHandle.Play(type);
	}

	/// <summary>
	/// For each robot, the robot-specific left-movement clip is loaded as a probe. If it does not
	/// load, all four movement and walk sounds come from the common set, which is loaded without a
	/// robot name; otherwise they come from the robot's own folder. For a robot named R, the probe
	/// path is robots_ab/R/sound/sfx/wrb_sfx_R_movement_left.
	/// </summary>
	public void LoadRobotSpecificSFX(string player_robot, string opponent_robot)
	{
		if (SoundMangerHandle == null)
		{
			GameObject m_gControllerHandle = GameObject.Find("SoundManager");
			if (m_gControllerHandle != null)
				SoundMangerHandle = m_gControllerHandle.GetComponent<SoundManager>();
		}

		string l_stRobot = player_robot;
		string l_stSoundFolder = "robots_ab/" + l_stRobot + "/sound/sfx/wrb_sfx_" + l_stRobot + "_movement_left";
		if (AssetBundles.LoadResource(l_stSoundFolder) == null)
			l_stRobot = "common";

		if (l_stRobot == "common")
		{
			l_stSoundFolder = "sound/sfx/wrb_sfx_" + l_stRobot;
			SoundMangerHandle.LoadSFX(SoundEffect.Player_Left_Hand_Movement, l_stSoundFolder + "_movement_left");
			SoundMangerHandle.LoadSFX(SoundEffect.Player_Right_Hand_Movement, l_stSoundFolder + "_movement_right");
			SoundMangerHandle.LoadSFX(SoundEffect.Player_Walk_left_foot, l_stSoundFolder + "_walk_left");
			SoundMangerHandle.LoadSFX(SoundEffect.Player_Walk_right_foot, l_stSoundFolder + "_walk_right");
		}
		else
		{
			l_stSoundFolder = "robots_ab/" + l_stRobot + "/sound/sfx/wrb_sfx_" + l_stRobot;
			SoundMangerHandle.LoadSFX(SoundEffect.Player_Left_Hand_Movement, l_stSoundFolder + "_movement_left", l_stRobot);
			SoundMangerHandle.LoadSFX(SoundEffect.Player_Right_Hand_Movement, l_stSoundFolder + "_movement_right", l_stRobot);
			SoundMangerHandle.LoadSFX(SoundEffect.Player_Walk_left_foot, l_stSoundFolder + "_walk_left", l_stRobot);
			SoundMangerHandle.LoadSFX(SoundEffect.Player_Walk_right_foot, l_stSoundFolder + "_walk_right", l_stRobot);
		}
		LoadBuffSFX(SoundEffect.Player_Buff_sfx, FightAnalysisData.Instance.PlayerBuff);

		l_stRobot = opponent_robot;
		l_stSoundFolder = "robots_ab/" + l_stRobot + "/sound/sfx/wrb_sfx_" + l_stRobot + "_movement_left";
		if (AssetBundles.LoadResource(l_stSoundFolder) == null)
			l_stRobot = "common";

		if (l_stRobot == "common")
		{
			l_stSoundFolder = "sound/sfx/wrb_sfx_" + l_stRobot;
			SoundMangerHandle.LoadSFX(SoundEffect.Opponent_Left_Hand_Movement, l_stSoundFolder + "_movement_left");
			SoundMangerHandle.LoadSFX(SoundEffect.Opponent_Right_Hand_Movement, l_stSoundFolder + "_movement_right");
			SoundMangerHandle.LoadSFX(SoundEffect.Opponent_Walk_left_foot, l_stSoundFolder + "_walk_left");
			SoundMangerHandle.LoadSFX(SoundEffect.Opponent_Walk_right_foot, l_stSoundFolder + "_walk_right");
		}
		else
		{
			l_stSoundFolder = "robots_ab/" + l_stRobot + "/sound/sfx/wrb_sfx_" + l_stRobot;
			SoundMangerHandle.LoadSFX(SoundEffect.Opponent_Left_Hand_Movement, l_stSoundFolder + "_movement_left", l_stRobot);
			SoundMangerHandle.LoadSFX(SoundEffect.Opponent_Right_Hand_Movement, l_stSoundFolder + "_movement_right", l_stRobot);
			SoundMangerHandle.LoadSFX(SoundEffect.Opponent_Walk_left_foot, l_stSoundFolder + "_walk_left", l_stRobot);
			SoundMangerHandle.LoadSFX(SoundEffect.Opponent_Walk_right_foot, l_stSoundFolder + "_walk_right", l_stRobot);
		}
		LoadBuffSFX(SoundEffect.Opponent_Buff_sfx, FightAnalysisData.Instance.OpponentBuff);

		// Only robots in tier UW2 load an in-game taunt sound; for all others the taunt slot is
		// released so a previous robot's taunt does not stay loaded.
		if (Globals.playerRobot.MyTier == (int)eTier.UW2)
		{
			l_stRobot = Globals.playerRobot.RobotName;
			SoundMangerHandle.LoadSFX(SoundEffect.Player_Taunt_Sfx, "robots_ab/" + l_stRobot + "/sound/sfx/wrb_sfx_" + l_stRobot + "_ingame_taunt", l_stRobot);
		}
		else
		{
			SoundMangerHandle.Release(SoundEffect.Player_Taunt_Sfx);
		}

		if (Globals.opponentRobot.MyTier == (int)eTier.UW2)
		{
			l_stRobot = Globals.opponentRobot.RobotName;
			SoundMangerHandle.LoadSFX(SoundEffect.Opponent_Taunt_Sfx, "robots_ab/" + l_stRobot + "/sound/sfx/wrb_sfx_" + l_stRobot + "_ingame_taunt", l_stRobot);
		}
		else
		{
			SoundMangerHandle.Release(SoundEffect.Opponent_Taunt_Sfx);
		}
	}

	/// <summary>
	/// Each known buff loads its own sound into the given slot, and INVALID releases that slot. Any
	/// other buff value leaves the slot unchanged.
	/// </summary>
	public void LoadBuffSFX(SoundEffect SoundEffect, eTappableBuff TappableBuff)
	{
		switch (TappableBuff)
		{
			case eTappableBuff.DOUBLE_DAMAGE:
				SoundMangerHandle.LoadSFX(SoundEffect, "sound/sfx/wrb_sfx_buff_double_damage");
				break;
			case eTappableBuff.FULL_BATTLEGUAGE:
				SoundMangerHandle.LoadSFX(SoundEffect, "sound/sfx/wrb_sfx_buff_battle_guage");
				break;
			case eTappableBuff.FULL_DEFENSE:
				SoundMangerHandle.LoadSFX(SoundEffect, "sound/sfx/wrb_sfx_buff_shield");
				break;
			case eTappableBuff.FULL_HEALTH:
				SoundMangerHandle.LoadSFX(SoundEffect, "sound/sfx/wrb_sfx_buff_health");
				break;
			case eTappableBuff.INVALID:
				SoundMangerHandle.Release(SoundEffect);
				break;
		}
	}

    /// <summary>
    /// The m_bTimeOut guard makes repeated calls do nothing after the first. Update reads the
    /// stored real time to open the win screen one second later.
    /// </summary>
    public void MatchTimeUp()
    {
        if (m_bTimeOut)
            return;

        // Each call passes that robot's own health first and its opponent's health second, then
        // their max health in the same order.
        FightAnalysisData.Instance.SetHealthStatus(ePlayerType.USER_ROBOT, m_acPlayer.HealthSystemReference.CurrentHealth, m_acOpponent.HealthSystemReference.CurrentHealth, m_acPlayer.HealthSystemReference.MaxHealth, m_acOpponent.HealthSystemReference.MaxHealth);
        FightAnalysisData.Instance.SetHealthStatus(ePlayerType.OPPONENT_ROBOT, m_acOpponent.HealthSystemReference.CurrentHealth, m_acPlayer.HealthSystemReference.CurrentHealth, m_acOpponent.HealthSystemReference.MaxHealth, m_acPlayer.HealthSystemReference.MaxHealth);

        GameEventsScreenHandle.ShowTimeUp();
        GameStateMachine.SetState(GameState.GameOver);
       m_bTimeOut = true;
       m_fTimeOutAt = Time.realtimeSinceStartup;

        FightAnalysisData.Instance.IsTimeUp = true;
    }

	/// <summary>
	/// Multi-touch on and one-touch-only are opposites on the UI manager, so true here allows
	/// several touches at once.
	/// </summary>
	public void EnableMultiTouch(bool bEnable)
	{
		m_objUIMgr.oneTouchOnly = !bEnable;
	}

	/// <summary>
	/// Decides whether the retry costs battery, charges it, then reloads through the loading scene.
	/// Free-sparring practice never costs battery.
	/// </summary>
	public void _ReloadLevel(bool aViaRetry = false)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		bool l_buseBattery = true;

		// if practice mode, do not use battery
		if (FightAnalysisData.Instance.FightModePlayed == eGameModes.FREESPARRING &&
			CareerScreen.eSelDifficulty == eFreeSparringDifficulty.PRACTICE)
		{
			l_buseBattery = false;
		}

		// A retry is free while the used count is below the allowance from the item's Price3. For
		// example, an allowance of 3 with 2 used leaves 1, so no battery is used, and the count
		// becomes 3; the next retry gets 0 and is charged. The count is incremented and saved on
		// every retry, free or not.
		if (aViaRetry)
        {
			// check if free retry attempts were used
			ZalreLia.PricingTool.Item l_objItem = Globals.virtualItems.GetItem("MAX_RETRY_ATTEMPTS");
			int maxFreeRetryAttemps = (int)l_objItem.Price3;
			int currentRetryAttempts = Globals.ConvertToInt(CustomPlayerPref.GetString("Free_Retry_Used"));
			if (maxFreeRetryAttemps - currentRetryAttempts > 0)
				l_buseBattery = false;

			++currentRetryAttempts;
			CustomPlayerPref.SetString("Free_Retry_Used", currentRetryAttempts.ToString(), true);
		}

		// PvP fights charge the PvP energy core and other modes the robot battery. The cost is
		// taken only if the level covers it; if not, the reload still goes ahead without a charge.
		// In both modes an expired buff life clears the current tinker buff.
		if (l_buseBattery)
		{
			if (FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP)
			{
				int PVP_FightBatteryCost = SecureData.UserData.Instance.PvPEnergyCore.BatteryRequiredForFight(FightAnalysisData.Instance.FightModePlayed);
				if (SecureData.UserData.Instance.PvPEnergyCore.BatteryLevel >= PVP_FightBatteryCost)
				{
					SecureData.UserData.Instance.PvPEnergyCore.ConsumeBatteryLevelByValue(PVP_FightBatteryCost, false);
				}
				if (SecureData.UserData.Instance.bIsBuffLifeOver() == true)
				{
					if (Debug.isDebugBuild) Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!BUFF LIFE OVER");
					SecureData.UserData.Instance.CurrentTinkerBuff = eBuff.INVALID;
				}
			}
			else
			{
				int FightBatteryCost = SecureData.UserData.Instance.RobotBattery.BatteryRequiredForFight(FightAnalysisData.Instance.FightModePlayed);
				if (SecureData.UserData.Instance.RobotBattery.BatteryLevel >= FightBatteryCost)
				{
					SecureData.UserData.Instance.RobotBattery.ConsumeBatteryLevelByValue(FightBatteryCost, false);
				}
				if (SecureData.UserData.Instance.bIsBuffLifeOver() == true)
				{
					if (Debug.isDebugBuild) Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!BUFF LIFE OVER");
					SecureData.UserData.Instance.CurrentTinkerBuff = eBuff.INVALID;
				}
			}
		}

		// Challenge mode clears both robots' analysis data so the reloaded fight starts its stats
		// fresh.
		if (FightAnalysisData.Instance.FightModePlayed == eGameModes.CHALLENGE)
		{
			FightAnalysisData.Instance.m_objUserRobotAnalysisData.ResetAnalysisData();
			FightAnalysisData.Instance.m_objOpponentRobotAnalysisData.ResetAnalysisData();
		}

		Application.LoadLevel("Loading");
		ShowScreen("HUD");
		GameStateMachine.SetState(GameState.Fight_With_AI);

		if (Globals.gRGAEnable)
		{
			SendRGAEvent("Restart");
		}
	}

	/// <summary>
	/// Builds an analytics event whose info is four fields joined by semicolons: a fight tag, the
	/// player robot, the opponent robot and the given event text. In ladder mode the saved ladder
	/// number is shown one higher, so a stored 0 gives a tag ending in _Fight_1. Modes not listed
	/// send an empty event name and info.
	/// </summary>
	private void SendRGAEvent(string PauseEvent)
	{
		string ladderNo = string.Empty;
		string eventName = string.Empty;
		string info = string.Empty;
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		switch (FightAnalysisData.Instance.FightModePlayed)
		{
		case eGameModes.DAILYBATTLE:
			
			eventName = "DE_Fight_Pause";
			string sTierNo1 = ((eTier)FightAnalysisData.Instance.FightTier).ToString() + "_Fight";
			builder.Append(sTierNo1);
			builder.Append(";");
			builder.Append(Globals.playerRobot.RobotName);
			builder.Append(";");
			builder.Append(Globals.opponentRobot.RobotName);
			builder.Append(";");
			builder.Append(PauseEvent);
			info = builder.ToString();
			break;
		case eGameModes.FREESPARRING:
			
			eventName = "FS_Fight_Pause";
			// A difficulty not listed here leaves the tag empty, so the info then starts with a
			// semicolon.
			string sTierNo2 = string.Empty;
			switch (CareerScreen.eSelDifficulty)
			{
				case eFreeSparringDifficulty.PRACTICE:
					sTierNo2 = ((eTier)FightAnalysisData.Instance.FightTier).ToString() + "_Practice";
					break;
				case eFreeSparringDifficulty.EASY:
					sTierNo2 = ((eTier)FightAnalysisData.Instance.FightTier).ToString() + "_Rookie";
					break;
                case eFreeSparringDifficulty.MEDIUM:
					sTierNo2 = ((eTier)FightAnalysisData.Instance.FightTier).ToString() + "_Amateur";
					break;
				case eFreeSparringDifficulty.HARD:
					sTierNo2 = ((eTier)FightAnalysisData.Instance.FightTier).ToString() + "_Pro";
					break;
			}
			builder.Append(sTierNo2);
			builder.Append(";");
			builder.Append(Globals.playerRobot.RobotName);
			builder.Append(";");
			builder.Append(Globals.opponentRobot.RobotName);
			builder.Append(";");
			builder.Append(PauseEvent);
			info = builder.ToString();
			break;
		case eGameModes.LADDER:
			
			string sTierNo3 = ((eTier)FightAnalysisData.Instance.FightTier).ToString();
			ladderNo = (CustomPlayerPref.GetInt("CurrentLadderNo" + sTierNo3) + 1).ToString();
			eventName = "TA_Fight_Pause";
			string sTierNo4 = ((eTier)FightAnalysisData.Instance.FightTier).ToString() + "_Fight_" + ladderNo;
			builder.Append(sTierNo4);
			builder.Append(";");
			builder.Append(Globals.playerRobot.RobotName);
			builder.Append(";");
			builder.Append(Globals.opponentRobot.RobotName);
			builder.Append(";");
			builder.Append(PauseEvent);
			info = builder.ToString();
			break;
		case eGameModes.TOURNAMENT:
			
			ladderNo = (Tournament.Instance.SelectedTournamentFight + 1).ToString();
			eventName = "Ch_Fight_Pause";
			string sTierNo5 = ((eTier)FightAnalysisData.Instance.FightTier).ToString() + "_Fight_" + ladderNo;
			builder.Append(sTierNo5);
			builder.Append(";");
			builder.Append(Globals.playerRobot.RobotName);
			builder.Append(";");
			builder.Append(Globals.opponentRobot.RobotName);
			builder.Append(";");
			builder.Append(PauseEvent);
			info = builder.ToString();
			break;
		// ladderNo is never set in this branch, so the tag ends in _Fight_ with nothing after it.
		case eGameModes.CHALLENGE:
			
			eventName = "Ch_Fight_Pause";
			string sTierNo6 = ((eTier)FightAnalysisData.Instance.FightTier).ToString() + "_Fight_" + ladderNo;
			builder.Append(sTierNo6);
			builder.Append(";");
			builder.Append(Globals.playerRobot.RobotName);
			builder.Append(";");
			builder.Append(Globals.opponentRobot.RobotName);
			builder.Append(";");
			builder.Append(PauseEvent);
			info = builder.ToString();
			break;
		}

		RalletecMobileAnalyticsManager.getInstance().SendEvent(eventName, info);
	}
}
