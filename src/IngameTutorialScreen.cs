/*
 * Runs a scripted first-fight tutorial as a step machine held in m_curTutorialScreen: navigation,
 * light punch, heavy punch, block, filling and using the special bars, finishing the fight, then
 * the final QTE. Each frame, Update polls on-screen buttons, game-controller input and the
 * fighters' states. When a step's goal is met, it stores the next step and calls
 * SetObjectiveAchieved, whose coroutine shows a tick, hides the panel and then calls ShowScreen to
 * present the step now stored. Hit and block counts arrive through the public
 * UpdateIngameTutorialParam. Start must run GetAllHandler before any cached handle is used.
 */
using UnityEngine;
using System;
using System.Collections;

public class IngameTutorialScreen : BaseScreen, IScreen
{

	/// <summary>
	/// ShowScreen sets this flag and HideScreen clears it, so step goals are polled only while a
	/// panel is visible, including the gap during the tick animation.
	/// </summary>
	private bool IsActive;
	/// <summary>
	/// Nothing in this class sets this flag or IsFirstSP3Sucessful to true; Update only reads them
	/// to leave the SP and SP3 steps.
	/// </summary>
	public static bool IsFirstSPSucessful = false;
	public static bool IsFirstSP3Sucessful = false;
	/// <summary>
	/// Starts true and is cleared the first time the player enters a special. Being static, it is
	/// not reset by this class when a new instance starts.
	/// </summary>
	public static bool IsFirstSpecialMove = true;
	public static bool IsThirdSpecialMove = true;

	ActionButton block;
	ActionButton specialMove;
	ActionButton LPButton;
	ActionButton HPButton;
	DpadJoystick DPAD;
	Transform m_transMaxDamageTutorial;
	Transform m_transTutFadeObj;
	
	//Ingame Tutorial
	private eIGTutorilScreen m_curTutorialScreen = eIGTutorilScreen.CONTROL_NAV_TUTORIAL;
	Transform m_transTutorialObjective;
	Transform m_transTick;
	SpriteText m_objTutObjText;
	GameObject m_objCountdown;
	InGameController m_objIGControllerHandle;
	public static float PlayerInitialSPvalue = 00f;
	public static float OpponentSPvalue = 50f;
	
	
	[HideInInspector]
	public FadeInOut m_objTutFadeComponent;

	SpriteText m_spTxtMaxDamage;
	/// <summary>
	/// These are static, so every instance shares them. ShowScreen overwrites them only with
	/// nonzero arguments.
	/// </summary>
	static int m_iIndex;
	static int m_iSubIndex;

	/// <summary>
	/// This is a percentage of the opponent's MaxHealth. For example, with 10 and a MaxHealth of
	/// 500, SetParamAfterSPTutorial sets CurrentHealth to 50.
	/// </summary>
	public static float OpponentHealthValue = 10f;
	private NewAIController opponent_ai;

	AnimationController m_objPlayerAnimController;
	AnimationController m_objOpponentAnimController;
	

	/// <summary>
	/// Step goals are three light hits and three heavy hits that put the opponent into a reaction,
	/// and one block reaction by the player. The counters below are never reset here.
	/// </summary>
	int MAX_BLOCK_REACTION=1;
	int MAX_LP=3;
	int MAX_HP=3;
	int BlockReactionCnt=0;
	int LPCnt=0;
	int HPCnt=0;

	// For Glow
	Transform m_tranBlockButtonGlow;
	Transform m_tranLPButtonGlow;
	Transform m_tranHPButtonGlow;
	Transform m_tranJoyStickRightButtonGlow;
	PackedSprite m_objBlockButtonGlow;
	PackedSprite m_objLPButtonGlow;
	PackedSprite m_objHPButtonGlow;
	PackedSprite m_objJoyStickRightButtonGlow;
	PackedSprite m_objSPBar1Glow;
	PackedSprite m_objSPBar3Glow;
	
	
	/// <summary>
	/// base.Start runs first, then the handles are cached. InitScreen has to come after
	/// GetAllHandler because it writes to m_objTutObjText.
	/// </summary>
	private void Start()
	{

	
		base.Start();
		
		GetAllHandler();
		InitScreen();

	}


	/// <summary>
	/// Every lookup here is by scene object name, so those objects must already exist when Start
	/// runs. The method then builds a glow overlay for each control the tutorial highlights.
	/// </summary>
	public void GetAllHandler()
	{
	
		///Get Indigame Handler
		m_objIGControllerHandle = GameObject.Find("ingame_menu").GetComponent<InGameController>();
		m_objPlayerAnimController = m_objIGControllerHandle.m_acPlayer;
		m_objOpponentAnimController = m_objIGControllerHandle.m_acOpponent;
		// The opponent's object name is "Opponent_" followed by the current opponent robot's name.
		opponent_ai=GameObject.Find("Opponent_"+Globals.opponentRobot.RobotName).GetComponent<NewAIController>();
		///Get Trasparant Layer Handler
		GetFadeHandle();
		
		//Tutorial
		m_transTutorialObjective = transform.Find("TutorialObjective");
		m_transMaxDamageTutorial = transform.Find("MaxDamageTutorial");
		m_transTick = GameObject.Find("Tick").transform;
		
		m_objTutObjText = GameObject.Find("Obj_txt").GetComponent<SpriteText>();
		m_spTxtMaxDamage = GameObject.Find("maxdamage_tut_txt").GetComponent<SpriteText>();
		
		// For Control Tutorial
		GameObject ingame_menu = GameObject.Find("ingame_menu");
		if (ingame_menu != null)
		{
			// This takes the first DpadJoystick under the menu, searching inactive children too.
			DPAD = ingame_menu.GetComponentsInChildren<DpadJoystick>(true)[0];
			ActionButton[] actionBuns = ingame_menu.GetComponentsInChildren<ActionButton>(true);
			// Buttons are matched by GameObject name, and any other name is ignored.
			foreach (ActionButton var in actionBuns)
			{
				switch (var.name)
				{
					case "BlockButton":
						block = var;
						break;
					case "SpecialButton":
						specialMove = var;
						break;
					case "LeftPunchButton":
						LPButton = var;
						break;
					case "RightPunchButton":
						HPButton = var;
						break;
					default:
						break;
				}
			}
		}

		// Each glow is parented to its button with a zero local position, so it sits over the
		// button and moves with it.
		GameObject objBlockButtonGlow = (GameObject)Instantiate(AssetBundles.LoadResource("ingame_menuprefabs/tutorial_controls/TutBlockButtonGlow"));
		objBlockButtonGlow.transform.parent = block.transform;
		objBlockButtonGlow.transform.localPosition=Vector3.zero;
		m_tranBlockButtonGlow = objBlockButtonGlow.transform;
		m_objBlockButtonGlow = objBlockButtonGlow.GetComponent<PackedSprite>();

		GameObject objLPButtonGlow = (GameObject)Instantiate(AssetBundles.LoadResource("ingame_menuprefabs/tutorial_controls/TutLeftPunchButtonGlow"));
		objLPButtonGlow.transform.parent = LPButton.transform;
		objLPButtonGlow.transform.localPosition=Vector3.zero;
		m_tranLPButtonGlow = objLPButtonGlow.transform;
		m_objLPButtonGlow = objLPButtonGlow.GetComponent<PackedSprite>();

		GameObject objHPButtonGlow = (GameObject)Instantiate(AssetBundles.LoadResource("ingame_menuprefabs/tutorial_controls/TutRightPunchButtonGlow"));
		objHPButtonGlow.transform.parent = HPButton.transform;
		objHPButtonGlow.transform.localPosition=Vector3.zero;
		m_tranHPButtonGlow = objHPButtonGlow.transform;
		m_objHPButtonGlow = objHPButtonGlow.GetComponent<PackedSprite>();

		// These sprites are collected before the joystick glow is parented to the DPAD, so the
		// list holds only the DPAD's own sprites.
		PackedSprite[] sprites = DPAD.gameObject.GetComponentsInChildren<PackedSprite>(true);
	
		GameObject objJoyStickRightButtonGlow = (GameObject)Instantiate(AssetBundles.LoadResource("ingame_menuprefabs/tutorial_controls/TutJoyStickRightActive"));
		objJoyStickRightButtonGlow.transform.parent = DPAD.transform;
		m_tranJoyStickRightButtonGlow = objJoyStickRightButtonGlow.transform;
		m_objJoyStickRightButtonGlow = objJoyStickRightButtonGlow.GetComponent<PackedSprite>();
		
		// The glow copies the x and y of the sprite named JoyStickRightActive, with z set to 0. If
		// no sprite has that name, the glow keeps the local position it got from parenting.
		foreach (PackedSprite obj in sprites)
		{
			if(obj.name.Equals("JoyStickRightActive"))
			{
				objJoyStickRightButtonGlow.transform.localPosition =new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y,0);
			}
		}

		GameObject leftBar = GameObject.Find("LeftBar") ;
		GameObject objJSP1Glow = (GameObject)Instantiate(AssetBundles.LoadResource("ingame_menuprefabs/tutorial_controls/TutSp1Glow"));
		GameObject objJSP3Glow = (GameObject)Instantiate(AssetBundles.LoadResource("ingame_menuprefabs/tutorial_controls/TutSp3Glow"));

		// The two special-bar glows sit at fixed offsets under LeftBar and are rendered by the GUI
		// camera.
		Camera guiCam = GameObject.Find ("GUICamera").GetComponent<Camera> ();

		objJSP1Glow.transform.parent = leftBar.transform; 
		objJSP1Glow.transform.localPosition = new Vector3 (10.25f, 0.28f, -1f);
		objJSP1Glow.name="SPBar1Glow";

		objJSP3Glow.transform.parent = leftBar.transform; 
		objJSP3Glow.transform.localPosition = new Vector3 (7.78f, 0.094f, -1f);
		objJSP3Glow.name="SPBar3Glow";

		m_objSPBar1Glow = objJSP1Glow.GetComponent<PackedSprite>();
		m_objSPBar1Glow.RenderCamera=guiCam;

		m_objSPBar3Glow = objJSP3Glow.GetComponent<PackedSprite>();
		m_objSPBar3Glow.RenderCamera=guiCam;

	}

	/// <summary>
	/// The null check means the fade overlay is built only once. It is made transparent 0.1 s later
	/// through Invoke.
	/// </summary>
	void GetFadeHandle()
	{
		if (m_transTutFadeObj == null)
		{
			m_transTutFadeObj = Instantiate(AssetBundles.LoadResource("ingame_menuprefabs/tutfadeObj", null, typeof(Transform)) as Transform);
			m_transTutFadeObj.parent = transform;
			
			Camera guiCamera = GameObject.Find("GUICamera").GetComponent<Camera>();
			EZScreenPlacement sp = m_transTutFadeObj.GetComponentInChildren<EZScreenPlacement>();
			sp.renderCamera = guiCamera;
			
			m_objTutFadeComponent = m_transTutFadeObj.GetComponentInChildren<FadeInOut>();
			
			Invoke("FadeToTransperent",0.1f);	
		}
	}
	
	void FadeToTransperent()
	{
		m_objTutFadeComponent.SetTransparent();
	}
	
	public void InitScreen()
	{
		// This shows the navigation objective before the first ShowScreen call.
		m_objTutObjText.Text = GetValueText("nav_button_tutorial_text");
	}
	
	void Update()
	{
		if (IsActive)
		{
			// While the full-panel max damage or max defense tip is up, any touch dismisses it,
			// shows the HUD and returns to Fight_With_AI.
			if (IsTapped())
			{
				if (m_curTutorialScreen == eIGTutorilScreen.MAX_DAMAGE_TUTORIAL || m_curTutorialScreen == eIGTutorilScreen.MAX_DEFENSE_TUTORIAL)
				{
					HideScreen();
					SetState(eIGTutorilScreen.NONE);
					m_objIGControllerHandle.ShowScreen("HUD");
					GameStateMachine.SetState(GameState.Fight_With_AI);
				}
			}
			
			// In the SP step, the special button or controller B dismisses the panel and resumes
			// the fight. ResetInputAxes clears input so this frame's press is not read further.
			if (specialMove.GetDown() || MyGameController.GetGCBtnPressed( eGameControllerBtn.B) )
			{
				if (m_curTutorialScreen == eIGTutorilScreen.SP_TUTORIAL)
				{
					m_objIGControllerHandle.HideScreen("IngameTutorialScreen");
					
					SetState(eIGTutorilScreen.NONE);
					m_objIGControllerHandle.ShowScreen("HUD");
					GameStateMachine.SetState(GameState.Fight_With_AI);
					Input.ResetInputAxes();
				}
			}
			
			// Pressing right here only stops the joystick glow; it does not advance the step.
			if (m_curTutorialScreen == eIGTutorilScreen.CONTROL_NAV_TUTORIAL)
			{
				if ((DPAD.GetDown() && DPAD.GetAnalogState() == ANALOG_STATE.RIGHT) || ( MyGameController.Dpad.Down && MyGameController.Dpad.DpadDirn == GameControllerDpadDirn.RIGHT))
				{
					
					m_tranJoyStickRightButtonGlow.gameObject.SetActive(false);
					m_objJoyStickRightButtonGlow.StopAnim();
				}
				
			}
			
			// The step advances once the player is in left-punch range, aligned with the opponent
			// and ready to act.
			if (m_curTutorialScreen == eIGTutorilScreen.CONTROL_NAV_TUTORIAL)
			{
				if (m_objIGControllerHandle.m_acPlayer.IsOpponentInRange(CharacterState.LeftPunch) && 
				    m_objIGControllerHandle.m_acPlayer.IsOpponentSufficientlyAligned() && 
				    m_objIGControllerHandle.m_acPlayer.IsReadyToAct)
				{
					if( Debug.isDebugBuild )
						Debug.Log("Here in Hide of Navigation Tutorial....!");
					SetState(eIGTutorilScreen.CONTROL_LP_TUTORIAL);
					SetObjectiveAchieved();
				}	
			}
			
			// A press only stops the glow here. Successful hits are counted in
			// UpdateIngameTutorialParam.
			if (m_curTutorialScreen == eIGTutorilScreen.CONTROL_LP_TUTORIAL)
			{
				if (LPButton.GetPress() || MyGameController.GetGCBtnPressed( eGameControllerBtn.X ) )
				{
				
					m_objLPButtonGlow.StopAnim();
				}
			}
			
			if (m_curTutorialScreen == eIGTutorilScreen.CONTROL_HP_TUTORIAL)
			{
				if (HPButton.GetPress() || MyGameController.GetGCBtnPressed( eGameControllerBtn.Y ))
				{
					
					m_objHPButtonGlow.StopAnim();
				
				}
			}
			
			// While block is held, the opponent's difficulty drops to 0; on release, the next
			// block sets it back to 1. Each check compares first, so the setter runs only on a
			// change.
			if (m_curTutorialScreen == eIGTutorilScreen.CONTROL_BLOCK_TUTORIAL)
			{
				if (block.GetDown() || MyGameController.GetGCBtnDown( eGameControllerBtn.A ))
				{
					if(opponent_ai.GetDifficulty()!=0)
					{
						opponent_ai.SetDiffculty(0);
					
						m_objBlockButtonGlow.StopAnim();
					}
				}
			}

			if (m_curTutorialScreen == eIGTutorilScreen.CONTROL_BLOCK_TUTORIAL)
			{
				if (!block.GetDown() && !MyGameController.GetGCBtnDown( eGameControllerBtn.A ))
				{
					if(opponent_ai.GetDifficulty()!=1)
					{
						opponent_ai.SetDiffculty(1);
					}
				}
			}
			
			// This check is not tied to the current step. The first time the player is in a
			// special, the tutorial jumps to SP_TUTORIAL from whatever step it is on, and the same
			// applies to SP3 below.
			if (IsFirstSpecialMove)
			{
				
				if (m_objIGControllerHandle.m_acPlayer.BattleMeter.IsInSpecial)
				{
					IsFirstSpecialMove = false;
					m_objSPBar1Glow.StopAnim();
					
					SetState(eIGTutorilScreen.SP_TUTORIAL);
					SetObjectiveAchieved();
				}
			}
			
			if (m_curTutorialScreen == eIGTutorilScreen.SP_TUTORIAL)
			{
				if (IsFirstSPSucessful)
				{
					SetState(eIGTutorilScreen.FILL_SP3_BAR_TUTORIAL);
					SetObjectiveAchieved();
					
				}
			}
			
			if (IsThirdSpecialMove)
			{
				if (m_objIGControllerHandle.m_acPlayer.BattleMeter.IsInSpecial3)
				{
					IsThirdSpecialMove = false;
					m_objSPBar3Glow.StopAnim();
					
					SetState(eIGTutorilScreen.SP3_TUTORIAL);
					SetObjectiveAchieved();
				}
			}
			
			// The first successful SP3 leads to the fight-end step and weakens and freezes the
			// opponent so the fight can be finished.
			if (m_curTutorialScreen == eIGTutorilScreen.SP3_TUTORIAL)
			{
				if (IsFirstSP3Sucessful)
				{
					SetState(eIGTutorilScreen.FIGHT_END_TUTORIAL);
					SetObjectiveAchieved();
					
					SetParamAfterSPTutorial();
						
				}
			}
			
			// The step ends when the opponent's health reaches zero or below.
			if (m_curTutorialScreen == eIGTutorilScreen.FIGHT_END_TUTORIAL)
			{
				if (m_objIGControllerHandle.m_acOpponent.HealthSystemReference.CurrentHealth <= 0.0f)
				{
					SetState(eIGTutorilScreen.RIPOFF_TUTORIAL);
					SetObjectiveAchieved();
				}
			}
		}
		else
		{
			// While hidden, for example during the tick animation of the block step, releasing
			// block still restores the opponent's difficulty to 1.
			if (m_curTutorialScreen == eIGTutorilScreen.CONTROL_BLOCK_TUTORIAL)
			{
				if (!block.GetDown() && !MyGameController.GetGCBtnDown( eGameControllerBtn.A))
				{
					opponent_ai.SetDiffculty(1);
				}
			}
		}
	}
	
	/// <summary>
	/// This returns true whenever at least one touch is on screen, not only at the frame a touch
	/// begins, so a held finger counts too.
	/// </summary>
	private bool IsTapped()
	{
		bool res = false;
		if (Input.touchCount > 0)
		{
			res = true;
		}
		else
		{
			res = false;
		}
		return res;
	}

	public eIGTutorilScreen GetState()
	{
		return m_curTutorialScreen;
	}
	
	public void SetState(eIGTutorilScreen eScreen)
	{
		m_curTutorialScreen = eScreen;
	}
	
	/// <summary>
	/// Callers store the next step before calling this, because the coroutine reads
	/// m_curTutorialScreen to decide its timing and what to show.
	/// </summary>
	private void SetObjectiveAchieved()
	{
		StartCoroutine(_TickAnimation());
	}
	
	/// <summary>
	/// The tick is shown, then the coroutine waits 0.5 s if the step is NONE or 1.5 s otherwise,
	/// hides the panel and waits 0.25 s. It shows the next panel only if the step is not NONE. For
	/// example, going from LP to HP, the HP panel appears about 1.75 s later, and ShowScreen hides
	/// the tick.
	/// </summary>
	private IEnumerator _TickAnimation()
	{
		m_transTick.gameObject.SetActive(true);
		m_transTick.GetComponent<ImpactEffect>().SetEnable(true);
		
		if (m_curTutorialScreen == eIGTutorilScreen.NONE)
		{
			yield return new WaitForSeconds(0.5f);
		}
		else
		{
			yield return new WaitForSeconds(1.5f);
		}
		
		HideScreen();
		yield return new WaitForSeconds(0.25f);
		
		if (m_curTutorialScreen != eIGTutorilScreen.NONE)
		{
			ShowScreen(0, 0);
		}
	}
	
	/// <summary>
	/// This destroys the countdown object, resumes the HUD timer, shows the HUD and re-enables the
	/// opponent's AI.
	/// </summary>
	private void CountDownFinish()
	{
		Destroy(m_objCountdown);
		
		m_objIGControllerHandle.ResumeHUDTimer();
		m_objIGControllerHandle.ShowScreen("HUD");
		m_objIGControllerHandle.m_goOpponentRobot.GetComponent<NewAIController>().enabled = true;
	}
	
	/// <summary>
	/// Unlike Update, this counts only successful actions. For example, three calls made while the
	/// player is in an LP attack and the opponent is reacting bring LPCnt to 3 and move on to the
	/// HP step. Block reactions count only when playerType is USER_ROBOT. Other steps ignore the
	/// call.
	/// </summary>
	public void UpdateIngameTutorialParam( ePlayerType playerType )
	{
		switch(m_curTutorialScreen)
		{
			case eIGTutorilScreen.CONTROL_LP_TUTORIAL:
				if(m_objPlayerAnimController.IsInLPAttack && m_objOpponentAnimController.IsInReaction())
				{
					LPCnt++;
					if(LPCnt>=MAX_LP)
					{
						SetState(eIGTutorilScreen.CONTROL_HP_TUTORIAL);
						SetObjectiveAchieved();
					}
				}
				break;
			case eIGTutorilScreen.CONTROL_HP_TUTORIAL:
				if(m_objPlayerAnimController.IsInHPAttack && m_objOpponentAnimController.IsInReaction())
				{
					HPCnt++;
					if(HPCnt>=MAX_HP)
					{
						SetState(eIGTutorilScreen.CONTROL_BLOCK_TUTORIAL);
						SetObjectiveAchieved();
					}
				}
				break;
			case eIGTutorilScreen.CONTROL_BLOCK_TUTORIAL:
				if( playerType == ePlayerType.USER_ROBOT && m_objPlayerAnimController.IsInBlockReaction())
				{
					BlockReactionCnt++;
					if(BlockReactionCnt>=MAX_BLOCK_REACTION)
					{
						SetState(eIGTutorilScreen.FILL_SP_BAR_TUTORIAL);
						SetObjectiveAchieved();
						// Once the block goal is met, the opponent's difficulty is restored to 1,
						// whatever the block button state.
						opponent_ai.SetDiffculty(1);
					}
				}
				break;

		}
	}
	
	/// <summary>
	/// The opponent is set to difficulty 0 and its AI component is disabled, then its health is cut
	/// to OpponentHealthValue percent of its maximum.
	/// </summary>
	private void SetParamAfterSPTutorial()
	{
		opponent_ai.SetDiffculty(0);
        // to stop performing any action after Special. 
		opponent_ai.enabled = false;

		m_objIGControllerHandle.m_acOpponent.HealthSystemReference.CurrentHealth = m_objIGControllerHandle.m_acOpponent.HealthSystemReference.MaxHealth * (OpponentHealthValue / 100.0f);
	}
	
	/// <summary>
	/// If analytics are enabled, this sends the tutorial-complete event. It then sets the next
	/// tutorial notification, the loading type and the target level in Globals before loading the
	/// Loading scene.
	/// </summary>
	public void EndIngameTutorial()
	{
		if(Globals.gRGAEnable)
		{
			RalletecMobileAnalyticsManager.getInstance().SendEvent("FTUE","Intro_Fight_Complete",string.Empty,string.Empty,string.Empty);
		}
		
		Globals.TutorialScreenInfo.TutorialNotification = eTutorialNotification.TN_3;
		Globals.eCurrLoadingType = eLoadingType.LOADING3;
		Globals.NextLeveltoLoad = "Menu3Dscene";
		
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Setting NONE before the tick makes the coroutine use the short 0.5 s wait and hide the panel
	/// without showing another.
	/// </summary>
	public void RipOffQTESuccess()
	{
		SetState(eIGTutorilScreen.NONE);
		SetObjectiveAchieved();
	}
	

	//Interface Methods
	public void ShowScreen(int index = 0, int subIndex = 0)
	{
		// This makes the panel visible and builds it from the step stored in m_curTutorialScreen.
		// An index or subIndex of 0 keeps the stored static value.
		IsActive = true;
		if (index != 0)
			m_iIndex = index;
		if (subIndex != 0)
			m_iSubIndex = subIndex;
		
		transform.gameObject.SetActive(true);
		
		m_transTutorialObjective.gameObject.SetActive(true);
		// The tick left on by _TickAnimation is hidden here. The joystick glow is turned off too
		// and is turned back on only in the navigation case.
		m_transTick.gameObject.SetActive(false);
		
		m_tranJoyStickRightButtonGlow.gameObject.SetActive(false);

		switch (m_curTutorialScreen)
		{
			case eIGTutorilScreen.CONTROL_NAV_TUTORIAL:
				
				// Only the navigation step hides every control before showing the one it teaches.
				m_objIGControllerHandle.HideAllControls();
				m_objIGControllerHandle.ShowNavigationControl();
				
				m_transMaxDamageTutorial.gameObject.SetActive(false);
				
				m_objTutObjText.Text = GetValueText("nav_button_tutorial_text");
				SetTextFontSize(m_objTutObjText,"nav_button_tutorial_text",1.0f);
			
				m_tranJoyStickRightButtonGlow.gameObject.SetActive(true);
				m_objJoyStickRightButtonGlow.PlayAnim(0);
			
				break;
			
			case eIGTutorilScreen.CONTROL_BLOCK_TUTORIAL:
				
				m_objIGControllerHandle.ShowBlockButton();
				m_objIGControllerHandle.EnableBlockButton();
				
				m_objTutObjText.Text = GetValueText("block_button_tutorial_text");
				SetTextFontSize(m_objTutObjText,"block_button_tutorial_text",1.0f);
				
				m_objBlockButtonGlow.PlayAnim(0);
				
				break;
			
			case eIGTutorilScreen.CONTROL_LP_TUTORIAL:
			
				m_objIGControllerHandle.ShowLPButtons();
				LPButton.ControlIsEnabled = true;
				
				m_objTutObjText.Text = GetValueText("LP_button_tutorial_text");
				SetTextFontSize(m_objTutObjText,"LP_button_tutorial_text",1.0f);
				
				m_objLPButtonGlow.PlayAnim(0);
				
				break;
			
			case eIGTutorilScreen.CONTROL_HP_TUTORIAL:
				
				m_objIGControllerHandle.ShowHPButtons();
				HPButton.ControlIsEnabled = true;
				
				m_objTutObjText.Text = GetValueText("HP_button_tutorial_text");
				SetTextFontSize(m_objTutObjText,"HP_button_tutorial_text",1.0f);
			
				m_objHPButtonGlow.PlayAnim(0);
				
				// The heavy-punch step, like the max damage and max defense panels, enables the
				// controller's face buttons when a controller is connected.
				if(MyGameController.IsGameControllerConnected)
				{
					MyGameController.EnableGCBtn_ABXY();
				}
			
				break;
			
			case eIGTutorilScreen.FILL_SP_BAR_TUTORIAL:
			
				m_objSPBar1Glow.PlayAnim(0);
			
				m_objTutObjText.Text = GetValueText("FILL_SP_BAR_tutorial_text");
				SetTextFontSize(m_objTutObjText,"FILL_SP_BAR_tutorial_text",1.0f);
				
				break;
			
			case eIGTutorilScreen.SP_TUTORIAL:
				
				m_objTutObjText.Text = GetValueText("SP_button_tutorial_text");
				SetTextFontSize(m_objTutObjText,"SP_button_tutorial_text",1.0f);
				
				break;
			
			case eIGTutorilScreen.MAX_DAMAGE_TUTORIAL:
				// The tip's wording depends on whether the current special move state is
				// SpecialMove3.
				if(Globals.currSpecialMoveState == CharacterState.SpecialMove3)
				{
					m_spTxtMaxDamage.Text = GetValueText("max_damage_tut_swipe_text");
					SetTextFontSize(m_objTutObjText,"max_damage_tut_swipe_text",1.0f);
			
				}
				else
				{
					m_spTxtMaxDamage.Text = GetValueText("max_damage_tut_text");
					SetTextFontSize(m_objTutObjText,"max_damage_tut_text",1.0f);
				}
				
				// These tips replace the objective panel and stay up until the touch check in
				// Update dismisses them.
				m_transMaxDamageTutorial.gameObject.SetActive(true);
				m_transTutorialObjective.gameObject.SetActive(false);
				
				if(MyGameController.IsGameControllerConnected)
				{
					MyGameController.EnableGCBtn_ABXY();
				}
				
				break;
				
			case eIGTutorilScreen.MAX_DEFENSE_TUTORIAL:
				if(Globals.currSpecialMoveState == CharacterState.SpecialMove3)
				{
					m_spTxtMaxDamage.Text = GetValueText("max_defense_tut_swipe_text");
					SetTextFontSize(m_objTutObjText,"max_defense_tut_swipe_text",1.0f);
				}
				else
				{
					m_spTxtMaxDamage.Text = GetValueText("max_defense_tut_text");
					SetTextFontSize(m_objTutObjText,"max_defense_tut_text",1.0f);
				}
				
				m_transMaxDamageTutorial.gameObject.SetActive(true);
				m_transTutorialObjective.gameObject.SetActive(false);
				
				if(MyGameController.IsGameControllerConnected)
				{
					MyGameController.EnableGCBtn_ABXY();
				}
				
				break;
			
			case eIGTutorilScreen.FILL_SP3_BAR_TUTORIAL:
				
				m_objSPBar3Glow.PlayAnim(0);
				
				m_objTutObjText.Text = GetValueText("FILL_SP3_BAR_tutorial_text");
				SetTextFontSize(m_objTutObjText,"FILL_SP3_BAR_tutorial_text",1.0f);
				
				break;
			
			case eIGTutorilScreen.FIGHT_END_TUTORIAL:
				
				m_objTutObjText.Text = GetValueText("End_Fight_tutorial_text");
				SetTextFontSize(m_objTutObjText,"End_Fight_tutorial_text",1.0f);
				
				break;
			
			case eIGTutorilScreen.SP3_TUTORIAL:
				
				m_objTutObjText.Text = GetValueText("SP3_button_tutorial_text");
				SetTextFontSize(m_objTutObjText,"SP3_button_tutorial_text",1.0f);
				break;
			
			case eIGTutorilScreen.RIPOFF_TUTORIAL:
				
				m_objTutObjText.Text = GetValueText("Rip_off_tutorial_text");
				SetTextFontSize(m_objTutObjText,"Rip_off_tutorial_text",1.0f);
				break;
			
			case eIGTutorilScreen.NONE:
				
				// For NONE, the screen is hidden right after IsActive was set, so nothing stays
				// visible.
				HideScreen();
				break;
		}
	}
	
	/// <summary>
	/// Only the two panels are hidden; the tick and the glows are left as they are.
	/// </summary>
	public void HideScreen()
	{		
		IsActive = false;
		m_transMaxDamageTutorial.gameObject.SetActive(false);
		m_transTutorialObjective.gameObject.SetActive(false);
	}
	
	public void UpdateScreen()
	{
	}
	
	public void ShowPanel(string strPanelName)
	{
	}
	
	public void HidePanel()
	{
	}
	
	public string GetBackScreenName()
	{
		return string.Empty;
	}
	
	public int GetIndex()
	{
		// This returns the static index last set by a nonzero ShowScreen argument.
		return m_iIndex;
	}
	
	public int GetSubIndex()
	{
		return m_iSubIndex;
	}
}
