/*
 * Builds an in-game debug console with Unity's immediate-mode GUI: a scrollable menu of toggles,
 * each opening a panel that tunes the camera, AI difficulty, block controls, time scale, battle
 * gauges, crowd layers, health or quick-time-event timings. Start sizes every rectangle from the
 * screen resolution, finds the scene objects the panels edit, and loads three skins, so every
 * window method depends on it having run first. The menu and panels coordinate through static
 * flags: a panel's Close clears its own flag and sets bConsoleMenu to go back to the menu, and the
 * menu's Close shows the HUD and clears both menu flags. The camera, AI, block, crowd and
 * special-move panels act on their targets as they are drawn, while time scale, health and rip-off
 * timings are edited on copies and applied only when Close is pressed.
 */
using UnityEngine;
using System;

public class Console : MonoBehaviour
{
	Rect console_window_rect;
	/// <summary>
	/// control_height is a tenth of the screen height and control_width a third of its width; every
	/// rectangle below is measured in these units, so the layout scales with resolution.
	/// </summary>
	float control_height, control_width;
	
	Rect ConsoleMenuScrollRect;
	Rect ConsoleMenuScrollSpace;
	/// <summary>
	/// Scroll offset for the menu, passed back into GUI.BeginScrollView on each pass so the
	/// position survives between frames, since immediate-mode controls keep no state of their own.
	/// </summary>
	Vector2 ConsoleMenuScrollVector = Vector2.zero;
	  
	Rect CameraTogglePos;
	Rect AIDifficultyTogglePos;
	Rect BlockOptionTogglePos;
	Rect WeakStanceAndGlobalTimeScaleTogglePos;
	Rect BattleGuageTogglePos;
	Rect CrowdSettingsConsolePos;
	Rect HealthConsolePos;
	Rect RipOffQuickTimeEventsConsolePos;
	Rect SpecailMoveQuickTimeEventsConsolePos;
	Rect TappableBuffSelectorPos;

	/// <summary>
	/// Static, so one value is shared by every Console instance and, being public, is reachable
	/// from other types; panel Close buttons set bConsoleMenu, and only the menu's Close clears it
	/// together with bConsoleOpened.
	/// </summary>
	public static bool bConsoleMenu = false;
	public static bool bConsoleOpened = false;
	public static bool bgetvalues = false;

	Color32 BackGround;
	Color32 Content;

	Rect CloseConsoleButtonPos;
	
	GUISkin MetalGUISkin;
	GUISkin OrangeGUISkin;
	GUISkin AmigaGUISkin;
	
	InGameController IGMRef;
	
	#region CAMERA_CONSOLE
	GameCamera GameCam;
	/// <summary>
	/// Cleared again in ConsoleWindow whenever GameCam is null, so the camera panel flag cannot
	/// stay on without a camera component.
	/// </summary>
	static bool bCamConsoleEnabled = false;
	Rect AzimuthSliderPos;
	Rect InclinationSliderPos;
	Rect CameraHeightSliderPos;
	Rect MinRadiusSliderRect;
	Rect AzimuthLabelPos;
	Rect InclinationLabelPos;
	Rect CameraHeightLabelPos;
	Rect MinRadiusLabelPos;
	Rect CloseCameraSettingsButtonPos;
	#endregion
	
	#region AIDifficulty_CONSOLE
	NewAIController AI;
	
	/// <summary>
	/// Cleared in ConsoleWindow when AI is null, the same way as the camera flag.
	/// </summary>
	static bool bAIDifficultyConsole = false;
	static bool bEasyAI;
	static bool bMediumAI;
	static bool bPracticeAI;
	static bool bHardAI;
	
	Rect PracticeModeTogglePos;
	Rect HardModeTogglePos;
	Rect CloseAIDifficultyButtonPos;
	
	Rect ReduceHealthTogglePos;
	#endregion   
	
	#region BLOCK_OPTION
	ActionButton BlockButtonRef;
	static bool bBlockOptionConsole = false;
	/// <summary>
	/// Kept opposite to bBackButtonUsed by BlockOptionConsoleWindow: turning either one on clears
	/// the other in the same pass.
	/// </summary>
	public static bool bBlockButtonUsed = true;
	public static bool bBackButtonUsed = false;
	
	Rect BackTogglePos;
	Rect BlockTogglePos;
	Rect CloseBlockOptionButtonPos;
	#endregion
	
	#region WEAK_STANCE_AND_GLOBAL_TIMESCALE
	public static bool bWeakStanceAndGlobalTimeConsole = false;
	/// <summary>
	/// 1.0f / 2 is float division and gives 0.5; with two integer operands the result would be 0.
	/// </summary>
	public static float weak_anim_speed = 1.0f / 2;
	/// <summary>
	/// Edited by the time-scale slider over 0.1 to 1.5 and copied into Time.timeScale only when
	/// that panel closes.
	/// </summary>
	public static float TimeScaleValue = 1;
	
	Rect AnimSpeedSliderPos;
	Rect AnimSpeedLabelPos;
	Rect WeakStanceTogglePos;
	public static bool bWeakStanceEnabled = false;
	Rect TimeScaleSliderPos;
	Rect TimeScaleLabelPos;
	Rect CloseWeakStanceAndGlobalTimeScaleButtonPos;
	#endregion
	
	#region BATTLE_GUAGE
	public static bool bBattleGaugeConsole = false;
	
	Rect BattleGaugeConsoleScrollRect;
	Rect BattleGuageConsoleScrollSpace;
	
	Vector2 BattleGuageConsoleScrollVector = Vector2.zero;
	
	BattleGauge PlayerBattleGuageRef;
	BattleGauge OpponentBattleGaugeRef;
	
	Rect PlayerBattleGuageLabelPos;
	Rect PlayerFillLevel1Pos;
	Rect OpponentBattlerGuageLabelPos;
	Rect OpponentFillLevel1Pos;
	
	Rect CloseBattleGuageButtonPos;
	#endregion
	
	#region CROWD_SETTINGS 
	public static bool bCrowdSettingsConsole = false;
	public static bool bCrowd2DEnabled = false, bCrowd3DEnabled = false, bCrowdStatic = false;
	CrowdManager CrowdManagerRef;
	
	Rect Crowd2DTogglePos;
	Rect Crowd3DTogglePos;
	Rect CrowdStaticTogglePos;
	
	Rect CloseCrowdButtonPos;
	#endregion
	
	#region HEALTH 
	public static bool bHealth = false;
	
	Rect PlayerSliderPos;
	Rect PlayerHealthLabelPos;
	
	Rect OppSliderPos;
	Rect OppHealthLabelPos;
	
	Rect CloseHealthPos;
	/// <summary>
	/// Working copies of both robots' health: seeded in Start, refreshed by getValuesRequired,
	/// edited by the sliders, and written to the health systems only on Close.
	/// </summary>
	float OpponentHealth;
	RobotHealthSystem OppHealthSystem;
	float PlayerHealth;
	RobotHealthSystem PlayerHealthSystem;
	#endregion
	
	#region RIPOFF QT EVENTS
	public static bool bRipOffQTEvents = false;
	
	Rect RipOffQTESettingsHeaderPos;
	Rect RipOffBubbleDurationSliderPos;
	Rect RipOffBubbleDurationLabelPos;
	/// <summary>
	/// Static copies of the GameEventsScreen timings, reseeded in Start, moved by the sliders and
	/// written back on Close.
	/// </summary>
	static float RipOffBubblePopDuration;
	Rect InterBubbleEventDurationSliderPos;
	Rect InterBubbleDurationLabelPos;
	static float InterBubbleDuration;
	Rect CloseRipOffQuickTimeEventSettingsPos;
	#endregion

	public static bool bSpecailMoveQTE = false;

	Rect R_SpecailMoveQTESettingsHeaderPos;

	Rect R_Opponent_probability_for_Tapping_slider; // 0.0f to 100.0f
	Rect R_Opponent_probability_for_Tapping_label;

	Rect R_Opponent_Speed_slider; // 0.1f to 100.0f
	Rect R_Opponent_Speed_label;

	Rect R_damageFactor_slider; // 0.0f to 100.0f
	Rect R_damageFactor_label;

	Rect R_UpdateTapping_time_slider; // 0.0f to 0.3f
	Rect R_UpdateTapping_time_label;

	Rect CloseSpecialQTEPos;

	/// <summary>
	/// Must run before any window method, because every window reads rectangles and references set
	/// here. Lookups that chain GameObject.Find straight into GetComponent assume the named objects
	/// exist; only the ingame_menu and CrowdManager lookups are guarded.
	/// </summary>
	void Start() {

		IGMRef = gameObject.GetComponent<InGameController>();
		
		// Example on a 1920x1080 screen: control_height = 1080 / 10 = 108 and control_width = 1920
		// / 3 = 640.
		control_height = Screen.height / 10f;
		control_width = Screen.width / 3f;

		// Centred horizontally: at 1920 wide, x = 960 - 640 = 320 and the width is 1280, so the
		// window spans 320 to 1600 and the full height. Screen.width / 2 is integer division, so
		// an odd width drops its half pixel.
		console_window_rect = new Rect(Screen.width / 2 - control_width, 0, 2 * control_width, 10 * control_height);

		// An eight-row viewport over a fourteen-row content area; entries below the viewport, down
		// to the close button at row 10, are reached by scrolling.
		ConsoleMenuScrollRect = new Rect(Screen.width / 2 - 1.3f * control_width, 1 * control_height, 1.6f * control_width, 8 * control_height);
		ConsoleMenuScrollSpace = new Rect(Screen.width / 2 - 1.25f * control_width, 0, 1.5f * control_width, 14 * control_height);

		#region CONSOLEWINDOWVARS
		// Menu entries stack one row apart from row 1, at x = width/2 - 1.2 * control_width, which
		// is 960 - 768 = 192 on a 1920-wide screen.
		CameraTogglePos = new Rect(Screen.width / 2 - 1.2f * control_width, 1 * control_height, control_width, control_height);
		AIDifficultyTogglePos = new Rect(Screen.width / 2 - 1.2f * control_width, 2 * control_height, control_width, control_height);
		WeakStanceAndGlobalTimeScaleTogglePos = new Rect(Screen.width / 2 - 1.2f * control_width, 3 * control_height, control_width, control_height);
		BattleGuageTogglePos = new Rect(Screen.width / 2 - 1.2f * control_width, 4 * control_height, control_width, control_height);
		CrowdSettingsConsolePos = new Rect(Screen.width / 2 - 1.2f * control_width, 5 * control_height, control_width, control_height);
		HealthConsolePos = new Rect(Screen.width / 2 - 1.2f * control_width, 6 * control_height, control_width, control_height);
		RipOffQuickTimeEventsConsolePos = new Rect(Screen.width / 2 - 1.2f * control_width, 7 * control_height, control_width, control_height);
		SpecailMoveQuickTimeEventsConsolePos = new Rect(Screen.width / 2 - 1.2f * control_width, 8 * control_height, control_width, control_height);
		TappableBuffSelectorPos = new Rect(Screen.width / 2 - 1.2f * control_width, 9 * control_height, control_width, control_height);
		CloseConsoleButtonPos = new Rect(Screen.width / 2 - 1.2f * control_width, 10 * control_height, control_width, control_height);
		#endregion
		
		#region CAMERAVARS 
		AzimuthLabelPos = new Rect(Screen.width / 2 - 1.2f * control_width, 1 * control_height, control_width, control_height);
		AzimuthSliderPos = new Rect(Screen.width / 2 - 1.2f * control_width, 2 * control_height, control_width, control_height);
		InclinationLabelPos = new Rect(Screen.width / 2 - 1.2f * control_width, 3 * control_height, control_width, control_height);
		InclinationSliderPos = new Rect(Screen.width / 2 - 1.2f * control_width, 4 * control_height, control_width, control_height);
		CameraHeightLabelPos = new Rect(Screen.width / 2 - 1.2f * control_width, 5 * control_height, control_width, control_height);
		CameraHeightSliderPos = new Rect(Screen.width / 2 - 1.2f * control_width, 6 * control_height, control_width, control_height);
		MinRadiusLabelPos = new Rect(Screen.width / 2 - 1.2f * control_width, 7 * control_height, control_width, control_height);
		MinRadiusSliderRect = new Rect(Screen.width / 2 - 1.2f * control_width, 8 * control_height, control_width, control_height);
		// Panel close buttons use width/2 - control_width, a little right of the other controls:
		// 320 against 192 at 1920 wide.
		CloseCameraSettingsButtonPos = new Rect(Screen.width / 2 - control_width, 9 * control_height, control_width, control_height);
		
		// Find returns null when no object has this name, and the chained GetComponent would then
		// throw, so the scene must contain an object named Game Camera.
		GameCam = GameObject.Find("Game Camera").GetComponent<GameCamera>();
		#endregion

		#region AIVARS 
		PracticeModeTogglePos = new Rect(Screen.width / 2 - 1.2f * control_width, 3 * control_height, control_width, control_height);
		ReduceHealthTogglePos = new Rect(Screen.width / 2 - 1.2f * control_width, 4.5f * control_height, control_width, control_height);
		HardModeTogglePos = new Rect(Screen.width / 2 - 1.2f * control_width, 6 * control_height, control_width, control_height);
		CloseAIDifficultyButtonPos = new Rect(Screen.width / 2 - control_width, 7.5f * control_height, control_width, control_height);
		
		// The opponent is found by the "Opponent_" prefix plus Globals.opponentRobot.RobotName, so
		// that robot must already exist under that name when Start runs.
		AI = GameObject.Find("Opponent_" + Globals.opponentRobot.RobotName).GetComponent<NewAIController>();
		#endregion
		
		#region BLOCK_OPTION_VAR 
		BackTogglePos = new Rect(Screen.width / 2 - 1.2f * control_width, 1.5f * control_height, control_width, control_height);
		BlockTogglePos = new Rect(Screen.width / 2 - 1.2f * control_width, 3 * control_height, control_width, control_height);
		CloseBlockOptionButtonPos = new Rect(Screen.width / 2 - control_width, 4.5f * control_height, control_width, control_height);
		
		GameObject IngameMenu = GameObject.Find("ingame_menu");
		if (IngameMenu != null) {
			// Passing true includes inactive children, so a hidden block button is still found. If
			// several children are named BlockButton, the last one in the array is kept; if none
			// is, BlockButtonRef stays null.
			ActionButton[] buttons = IngameMenu.GetComponentsInChildren<ActionButton>(true);
			foreach (ActionButton btn in buttons) {
				switch (btn.name) {
					case "BlockButton":
						BlockButtonRef = btn;
						break;
				}
			}
		}
		#endregion

		#region WEAK_STANCE_VAR 
		WeakStanceTogglePos = new Rect(Screen.width / 2 - 1.2f * control_width, 5 * control_height, control_width, control_height);
		AnimSpeedSliderPos = new Rect(Screen.width / 2 - 1.2f * control_width, 6.5f * control_height, control_width, control_height);
		AnimSpeedLabelPos = new Rect(Screen.width / 2 - 1.2f * control_width, 8 * control_height, control_width, control_height);

		TimeScaleSliderPos = new Rect(Screen.width / 2 - 1.2f * control_width, 2 * control_height, control_width, control_height);
		TimeScaleLabelPos = new Rect(Screen.width / 2 - 1.2f * control_width, 3.5f * control_height, control_width, control_height);
		CloseWeakStanceAndGlobalTimeScaleButtonPos = new Rect(Screen.width / 2 - control_width, 9 * control_height, control_width, control_height);
		#endregion

		
		#region BATTLE_GUAGE_VOIDS
		BattleGaugeConsoleScrollRect = new Rect(Screen.width / 2 - 1.3f * control_width, 1 * control_height, 1.6f * control_width, 8 * control_height);
		BattleGuageConsoleScrollSpace = new Rect(Screen.width / 2 - 1.25f * control_width, 0, 1.5f * control_width, 10 * control_height);
		
		// Both gauges are the BattleMeter of each robot's AnimationController, found by the same
		// Player_/Opponent_ naming used for the health systems.
		PlayerBattleGuageRef = GameObject.Find("Player_" + Globals.playerRobot.RobotName).GetComponent<AnimationController>().BattleMeter;
		OpponentBattleGaugeRef = GameObject.Find("Opponent_" + Globals.opponentRobot.RobotName).GetComponent<AnimationController>().BattleMeter;
		
		OppHealthSystem = GameObject.Find("Opponent_" + Globals.opponentRobot.RobotName).GetComponent<RobotHealthSystem>();
		// A snapshot only: later changes to CurrentHealth are not seen here until
		// getValuesRequired runs.
		OpponentHealth = OppHealthSystem.CurrentHealth;
		
		PlayerHealthSystem = GameObject.Find("Player_" + Globals.playerRobot.RobotName).GetComponent<RobotHealthSystem>();
		PlayerHealth = PlayerHealthSystem.CurrentHealth;
		
		PlayerBattleGuageLabelPos = new Rect(Screen.width / 2 - 1.2f * control_width, 1 * control_height, control_width, control_height);
		PlayerFillLevel1Pos = new Rect(Screen.width / 2 - control_width, 2 * control_height, control_width, control_height);
		OpponentBattlerGuageLabelPos = new Rect(Screen.width / 2 - 1.2f * control_width, 3 * control_height, control_width, control_height);
		OpponentFillLevel1Pos = new Rect(Screen.width / 2 - control_width, 4 * control_height, control_width, control_height);
		CloseBattleGuageButtonPos = new Rect(Screen.width / 2 - control_width, 6 * control_height, control_width, control_height);
		#endregion
		
		#region HEALTHSYSTEM_POSITIONS 
		PlayerSliderPos = new Rect(Screen.width / 2 - 1.2f * control_width, 3 * control_height, control_width, control_height);
		PlayerHealthLabelPos = new Rect(Screen.width / 2 - 1.2f * control_width, 3.5f * control_height, control_width, control_height);
		OppSliderPos = new Rect(Screen.width / 2 - 1.2f * control_width, 5 * control_height, control_width, control_height);
		OppHealthLabelPos = new Rect(Screen.width / 2 - 1.2f * control_width, 5.5f * control_height, control_width, control_height);
		CloseHealthPos = new Rect(Screen.width / 2 - control_width, 9 * control_height, control_width, control_height);
		#endregion
		
		#region CROWD_SETTINGS_VAR_INIT 
		GameObject CrowdManagerObj = GameObject.Find("CrowdManager");
		// Guarded lookup: without a CrowdManager object the reference stays null, and
		// CrowdSettingsConsoleWindow calls into it without checking.
		if (CrowdManagerObj != null) {
			CrowdManagerRef = CrowdManagerObj.GetComponent<CrowdManager>();
		}
		Crowd2DTogglePos = new Rect(Screen.width / 2 - 1.2f * control_width, 1 * control_height, control_width, control_height);
		Crowd3DTogglePos = new Rect(Screen.width / 2 - 1.2f * control_width, 3 * control_height, control_width, control_height);
		CrowdStaticTogglePos = new Rect(Screen.width / 2 - 1.2f * control_width, 5 * control_height, control_width, control_height);
		CloseCrowdButtonPos = new Rect(Screen.width / 2 - control_width, 7 * control_height, control_width, control_height);
		#endregion
		
		#region RIPOFF_QT_EVENTS 
		RipOffQTESettingsHeaderPos = new Rect(Screen.width / 2 - 1.2f * control_width, 1 * control_height, control_width, control_height);
		RipOffBubbleDurationSliderPos = new Rect(Screen.width / 2 - 1.2f * control_width, 3 * control_height, control_width, control_height);
		RipOffBubbleDurationLabelPos = new Rect(Screen.width / 2 - 1.2f * control_width, 3.5f * control_height, control_width, control_height);
		InterBubbleEventDurationSliderPos = new Rect(Screen.width / 2 - 1.2f * control_width, 5 * control_height, control_width, control_height);
		InterBubbleDurationLabelPos = new Rect(Screen.width / 2 - 1.2f * control_width, 5.5f * control_height, control_width, control_height);
		CloseRipOffQuickTimeEventSettingsPos = new Rect(Screen.width / 2 - 1.2f * control_width, 7 * control_height, control_width, control_height);
		
		// Seeds the sliders from the current event timings, so the panel opens showing the values
		// in effect.
		RipOffBubblePopDuration = GameEventsScreen.bubbleDisplayDurationBase;
		InterBubbleDuration = GameEventsScreen.m_fInterBubbleWaitTime;
		#endregion
		
		#region SPECIALMOVE_QT_EVENTS
		R_SpecailMoveQTESettingsHeaderPos = new Rect(Screen.width / 2 - 1.2f * control_width, 0.5f * control_height, control_width, control_height);

		R_Opponent_probability_for_Tapping_slider  = new Rect(Screen.width / 2 - 1.2f * control_width, 1.5f * control_height, control_width, control_height);
		R_Opponent_probability_for_Tapping_label = new Rect(Screen.width / 2 - 1.2f * control_width, 1.8f * control_height, control_width, control_height);

		R_Opponent_Speed_slider = new Rect(Screen.width / 2 - 1.2f * control_width, 3f * control_height, control_width, control_height);
		R_Opponent_Speed_label = new Rect(Screen.width / 2 - 1.2f * control_width, 3.3f * control_height, control_width, control_height);

		R_damageFactor_slider = new Rect(Screen.width / 2 - 1.2f * control_width, 4.5f * control_height, control_width, control_height);
		R_damageFactor_label = new Rect(Screen.width / 2 - 1.2f * control_width, 4.8f * control_height, control_width, control_height);

		R_UpdateTapping_time_slider = new Rect(Screen.width / 2 - 1.2f * control_width, 6f * control_height, control_width, control_height);
		R_UpdateTapping_time_label = new Rect(Screen.width / 2 - 1.2f * control_width, 6.3f * control_height, control_width, control_height);

		CloseSpecialQTEPos = new Rect(Screen.width / 2 - 1.2f * control_width, 7.5f * control_height, control_width, control_height);
		#endregion
		
		#region GUI_SKINS 
		// Resources.Load returns null when no asset sits at that path under a Resources folder;
		// the window methods read styles from these skins without checking.
		OrangeGUISkin = (GUISkin)Resources.Load("guiskins/OrangeGUISkin", typeof(GUISkin));
		MetalGUISkin = (GUISkin)Resources.Load("guiskins/MetalGUISkin", typeof(GUISkin));
		AmigaGUISkin = (GUISkin)Resources.Load("guiskins/Amiga500GUISkin", typeof(GUISkin));
		#endregion
		
	}
	
	/// <summary>
	/// Draws the main menu. Each toggle returns its new state, which goes straight back into its
	/// static flag so the choice carries over to the next pass. bConsoleOpened is set true every
	/// time this runs, and WindowId is not read.
	/// </summary>
	void ConsoleWindow(int WindowId) {
		bConsoleOpened = true;
		
		ConsoleMenuScrollVector = GUI.BeginScrollView(ConsoleMenuScrollRect, ConsoleMenuScrollVector, ConsoleMenuScrollSpace);
		
		bCamConsoleEnabled = GUI.Toggle(CameraTogglePos, bCamConsoleEnabled, "Camera Settings", MetalGUISkin.toggle);
		// Clears the camera flag again when GameCam is null, so ticking the toggle has no lasting
		// effect without a camera.
		bCamConsoleEnabled &= GameCam != null;
		
		bAIDifficultyConsole = GUI.Toggle(AIDifficultyTogglePos, bAIDifficultyConsole, "AI Difficult Settings", MetalGUISkin.toggle);
		bAIDifficultyConsole &= AI != null;
		
		bWeakStanceAndGlobalTimeConsole = GUI.Toggle(WeakStanceAndGlobalTimeScaleTogglePos, bWeakStanceAndGlobalTimeConsole, "Global Time Setting", MetalGUISkin.toggle);

		bBattleGaugeConsole = GUI.Toggle(BattleGuageTogglePos, bBattleGaugeConsole, "Instant Battle Guage Fill", MetalGUISkin.toggle);
		
		bCrowdSettingsConsole = GUI.Toggle(CrowdSettingsConsolePos, bCrowdSettingsConsole, "Crowd Settings Console", MetalGUISkin.toggle);
		
		bHealth = GUI.Toggle(HealthConsolePos, bHealth, "Health Increment & Decrement", MetalGUISkin.toggle);
		
		bRipOffQTEvents = GUI.Toggle(RipOffQuickTimeEventsConsolePos, bRipOffQTEvents, "Rip Off QT Events Settings", MetalGUISkin.toggle);
		
		bSpecailMoveQTE = GUI.Toggle(SpecailMoveQuickTimeEventsConsolePos, bSpecailMoveQTE, "Specail Move QT Events Settings", MetalGUISkin.toggle);
		
		// Hands the screen back to the HUD through InGameController and clears both menu flags;
		// panel flags keep whatever state they had.
		if (GUI.Button(CloseConsoleButtonPos, "  Close Console Menu", OrangeGUISkin.button)) {
			IGMRef.ShowScreen("HUD");
			bConsoleMenu = false;
			bConsoleOpened = false;
		}
		
		// Pairs with the BeginScrollView above; every control between the two is drawn inside the
		// scrolled area.
		GUI.EndScrollView();
	}
	
	/// <summary>
	/// The sliders write into GameCam on every pass, so changes take effect while dragging. Azimuth
	/// runs from 0 to 360 degrees and inclination from -90 to 90.
	/// </summary>
	void CameraConsoleWindow(int WindowId) {
		GameCam.Theta_Deg = GUI.HorizontalSlider(AzimuthSliderPos, GameCam.Theta_Deg, 0f, 360f, MetalGUISkin.horizontalSlider, MetalGUISkin.horizontalSliderThumb);
		GUI.Label(AzimuthLabelPos, "Azimuth Degrees :" + Convert.ToString(GameCam.Theta_Deg), MetalGUISkin.label);

		GameCam.Phi_Deg = GUI.HorizontalSlider(InclinationSliderPos, GameCam.Phi_Deg, -90f, 90f, MetalGUISkin.horizontalSlider, MetalGUISkin.horizontalSliderThumb);
		GUI.Label(InclinationLabelPos, "Inclination Degrees :" + Convert.ToString(GameCam.Phi_Deg), MetalGUISkin.label);

		GameCam.yOffset = GUI.HorizontalSlider(CameraHeightSliderPos, GameCam.yOffset, 0f, 5.0f, MetalGUISkin.horizontalSlider, MetalGUISkin.horizontalSliderThumb);
		GUI.Label(CameraHeightLabelPos, "Camera Height :" + Convert.ToString(GameCam.yOffset), MetalGUISkin.label);

		// The range runs from 2 up to the camera's current rMax, so this slider tops out at the
		// maximum distance.
		GameCam.rMin = GUI.HorizontalSlider(MinRadiusSliderRect, GameCam.rMin, 2f, GameCam.rMax, MetalGUISkin.horizontalSlider, MetalGUISkin.horizontalSliderThumb);
		GUI.Label(MinRadiusLabelPos, "Min Camera Distance :" + Convert.ToString(GameCam.rMin), MetalGUISkin.label);

		// Goes back to the main menu by clearing this panel's flag and raising bConsoleMenu.
		if (GUI.Button(CloseCameraSettingsButtonPos, "  Close Camera Console", OrangeGUISkin.button)) {
			bCamConsoleEnabled = false;
			bConsoleMenu = true;
		}
	}
	
	void AIDifficultyConsoleWindow(int WindowId) {
		// The flags are rebuilt from the controller's difficulty on every pass rather than kept,
		// so the toggles always start from the AI's current value.
		bEasyAI = false;
		bMediumAI = false;
		bHardAI = false;
		bPracticeAI = false;

		// Difficulty 0 maps to Hard, and every other value, 3 included, maps to Practice. Example:
		// at difficulty 2, Practice shows ticked, Hard clear, and nothing is written unless a
		// toggle changes.
		switch (AI.GetDifficulty()) {
			case 0:
				bHardAI = true;
				break;
			case 3:
				bPracticeAI = true;
				break;
			default:
				bPracticeAI = true;
				break;
		}

		// Practice is checked first. When it is ticked over difficulty 0 it writes difficulty 1 and
		// clears Hard, so at most one mode remains set after this pass.
		bPracticeAI = GUI.Toggle(PracticeModeTogglePos, bPracticeAI, "Practice Mode", MetalGUISkin.toggle);
		if (bPracticeAI && AI.GetDifficulty() == 0) {
			AI.SetDiffculty(1);
			bHardAI = false;
		}
		
		// When Hard ends up on, difficulty 0 is written and Practice cleared. Since Hard is
		// rebuilt from difficulty 0 at the top, it stays ticked on later passes until Practice is
		// ticked, which writes difficulty 1.
		bHardAI = GUI.Toggle(HardModeTogglePos, bHardAI, "Hard Mode", MetalGUISkin.toggle);
		if (bHardAI) {
			AI.SetDiffculty(0);
			bPracticeAI = false;
		}
		
		if (GUI.Button(CloseAIDifficultyButtonPos, " Close AI Difficulty Console", OrangeGUISkin.button)) {
			bAIDifficultyConsole = false;
			bConsoleMenu = true;
		}
	}

	/// <summary>
	/// The two block modes are kept mutually exclusive. Back is handled first: it hides the button
	/// and clears bBlockButtonUsed, so the Block toggle below is drawn unticked in that pass.
	/// Ticking Block shows the button and clears bBackButtonUsed. SetActive runs on every pass
	/// while a flag is on, and BlockButtonRef must have been found in Start.
	/// </summary>
	void BlockOptionConsoleWindow(int WindowID) {
		bBackButtonUsed = GUI.Toggle(BackTogglePos, bBackButtonUsed, " Block on Back Button", MetalGUISkin.toggle);
		if (bBackButtonUsed) {
			BlockButtonRef.gameObject.SetActive(false);
			bBlockButtonUsed = false;
		}

		bBlockButtonUsed = GUI.Toggle(BlockTogglePos, bBlockButtonUsed, " Separate Block Button", MetalGUISkin.toggle);
		if (bBlockButtonUsed) {
			BlockButtonRef.gameObject.SetActive(true);
			bBackButtonUsed = false;
		}
		
		if (GUI.Button(CloseBlockOptionButtonPos, " Close Block Option Console", OrangeGUISkin.button)) {
			bBlockOptionConsole = false;
			bConsoleMenu = true;
		}
	}

	void WeakStanceAndGlobalTimeScaleConsoleWindow(int WindowID) {
		// Only the static value moves while dragging; Time.timeScale changes on Close, so the game
		// runs at the old rate until then.
		TimeScaleValue = GUI.HorizontalSlider(TimeScaleSliderPos, TimeScaleValue, 0.1f, 1.5f);
		// The "0.00" format shows two decimals, so 0.456 is shown as 0.46.
		GUI.Label(TimeScaleLabelPos, "Global Time Scale " + TimeScaleValue.ToString("0.00"), MetalGUISkin.label);

		if (GUI.Button(CloseWeakStanceAndGlobalTimeScaleButtonPos, "Close", OrangeGUISkin.button)) {
			bConsoleMenu = true;
			bWeakStanceAndGlobalTimeConsole = false;
			
			Time.timeScale = TimeScaleValue;
		}
	}

	void BattleGuageConsoleWindow(int WindowID) {
		// A ten-row content area in an eight-row viewport, with the offset kept in
		// BattleGuageConsoleScrollVector from pass to pass.
		BattleGuageConsoleScrollVector = GUI.BeginScrollView(BattleGaugeConsoleScrollRect, BattleGuageConsoleScrollVector, BattleGuageConsoleScrollSpace);
		
		GUI.Label(PlayerBattleGuageLabelPos, "Player Battle Guage Filling", MetalGUISkin.label);
		if (GUI.Button(PlayerFillLevel1Pos, "Fill to 100%", MetalGUISkin.button)) {
			// Sets the points to 100, then calls UpdateBattleMeterBar so the bar is redrawn to
			// match.
			PlayerBattleGuageRef.BattleGaugePoints = 100f;
			PlayerBattleGuageRef.UpdateBattleMeterBar();
		}
		
		GUI.Label(OpponentBattlerGuageLabelPos, "Oppponent Battle Guage Filling", MetalGUISkin.label);
		if (GUI.Button(OpponentFillLevel1Pos, "Fill to 100%", MetalGUISkin.button)) {
			OpponentBattleGaugeRef.BattleGaugePoints = 100f;
			OpponentBattleGaugeRef.UpdateBattleMeterBar();
		}
		
		if (GUI.Button(CloseBattleGuageButtonPos, "Close Battle Guage Instant Settings", OrangeGUISkin.button)) {
			bConsoleMenu = true;
			bBattleGaugeConsole = false;
		}
		GUI.EndScrollView();
	}
	
	void CrowdSettingsConsoleWindow(int WindowID) {
		// Each toggle state is sent to CrowdManager on every pass, not only when it changes, so
		// the crowd layers follow the flags for as long as this panel is drawn.
		bCrowd2DEnabled = GUI.Toggle(Crowd2DTogglePos, bCrowd2DEnabled, "Enable/Disable 2D Crowd", MetalGUISkin.toggle);
		CrowdManagerRef.EnableDisable2DCrowd(bCrowd2DEnabled);
		
		bCrowd3DEnabled = GUI.Toggle(Crowd3DTogglePos, bCrowd3DEnabled, "Enable/Disable 3D Crowd", MetalGUISkin.toggle);
		CrowdManagerRef.EnableDisable3DCrowd(bCrowd3DEnabled);
		
		bCrowdStatic = GUI.Toggle(CrowdStaticTogglePos, bCrowdStatic, "Enable/Disable Static Crowd", MetalGUISkin.toggle);
		CrowdManagerRef.EnableDisableStaticCrowd(bCrowdStatic);
		
		if (GUI.Button(CloseCrowdButtonPos, "Close Crowd Settings Console", OrangeGUISkin.button)) {
			bCrowdSettingsConsole = false;
			bConsoleMenu = true;
		}
	}
	
	void HealthBarWindow(int WindowID) {
		// The header reuses the player gauge label rectangle at row 1.
		GUI.Label(PlayerBattleGuageLabelPos, "HEALTH SYSTEM", MetalGUISkin.label);
		
		// Both sliders run from 0.1 to 100 and change only the local copies; the health systems
		// are untouched until Close.
		PlayerHealth = GUI.HorizontalSlider(PlayerSliderPos, PlayerHealth, 0.1f, 100f);
		GUI.Label(PlayerHealthLabelPos, "PlayerHealth =" + PlayerHealth.ToString(), MetalGUISkin.label);
		
		OpponentHealth = GUI.HorizontalSlider(OppSliderPos, OpponentHealth, 0.1f, 100f);
		GUI.Label(OppHealthLabelPos, "OpponentHealth =" + OpponentHealth.ToString(), MetalGUISkin.label);
		
		if (GUI.Button(CloseHealthPos, "Close", OrangeGUISkin.button)) {
			bConsoleMenu = true;
			bHealth = false;
			
			// The commit point: both copies are written into their health systems together.
			OppHealthSystem.CurrentHealth = OpponentHealth;
			PlayerHealthSystem.CurrentHealth = PlayerHealth;
		}
	}
	
	void RipOffQTEventsConsoleWindow(int WindowID) {
		GUI.Label(RipOffQTESettingsHeaderPos, "Rip Off Quick Time Event Settings", MetalGUISkin.label);
		
		// The bubble display time runs from 0.25 to 3 and the wait between bubbles from 0.05 to 2.
		// Both are held in the static copies until Close.
		RipOffBubblePopDuration = GUI.HorizontalSlider(RipOffBubbleDurationSliderPos, RipOffBubblePopDuration, 0.25f, 3f);
		GUI.Label(RipOffBubbleDurationLabelPos, "Bubble Display Duration = " + RipOffBubblePopDuration, MetalGUISkin.label);
		
		InterBubbleDuration = GUI.HorizontalSlider(InterBubbleEventDurationSliderPos, InterBubbleDuration, 0.05f, 2f);
		GUI.Label(InterBubbleDurationLabelPos, "Inter Bubble Duration = " + InterBubbleDuration, MetalGUISkin.label);
		
		if (GUI.Button(CloseRipOffQuickTimeEventSettingsPos, "Close", OrangeGUISkin.button)) {
			bConsoleMenu = true;
			bRipOffQTEvents = false;
			
			// GameEventsScreen keeps its previous timings until these two assignments run.
			GameEventsScreen.bubbleDisplayDurationBase = RipOffBubblePopDuration;
			GameEventsScreen.m_fInterBubbleWaitTime = InterBubbleDuration;
		}
	}
	
	/// <summary>
	/// Re-reads CurrentHealth from both health systems into the slider copies, so the health panel
	/// starts from current values instead of the Start snapshot. Both health systems must have been
	/// found in Start.
	/// </summary>
	void getValuesRequired() {
		OpponentHealth = OppHealthSystem.CurrentHealth;
		PlayerHealth = PlayerHealthSystem.CurrentHealth;
	}

	/// <summary>
	/// Unlike the health and rip-off panels, these sliders write into the SpecialMoveQTEHandler
	/// statics on every pass, so the values apply while dragging and Close only goes back to the
	/// menu.
	/// </summary>
	void SpecialMoveQTEventsConsoleWindow(int WindowID) {
		GUI.Label(R_SpecailMoveQTESettingsHeaderPos, "Special_Move QTE Settings", MetalGUISkin.label);

		SpecialMoveQTEHandler.m_fOppnProbability = GUI.HorizontalSlider(R_Opponent_probability_for_Tapping_slider, SpecialMoveQTEHandler.m_fOppnProbability, 0.0f, 100.0f);
		GUI.Label(R_Opponent_probability_for_Tapping_label, "Opponent Probability=" + SpecialMoveQTEHandler.m_fOppnProbability + "%", MetalGUISkin.label);

		SpecialMoveQTEHandler.m_fOppnSpeedBase = GUI.HorizontalSlider(R_Opponent_Speed_slider, SpecialMoveQTEHandler.m_fOppnSpeedBase, 0.1f, 100.0f);
		GUI.Label(R_Opponent_Speed_label, "Opponent Speed=" + SpecialMoveQTEHandler.m_fOppnSpeedBase + "/sec", MetalGUISkin.label);

		SpecialMoveQTEHandler.m_fDamagePercent = GUI.HorizontalSlider(R_damageFactor_slider, SpecialMoveQTEHandler.m_fDamagePercent, 0.0f, 100.0f);
		GUI.Label(R_damageFactor_label, "Damage Factor=" + SpecialMoveQTEHandler.m_fDamagePercent + "%", MetalGUISkin.label);

		SpecialMoveQTEHandler.m_fMaxTimeToUpdateTappingSlider = GUI.HorizontalSlider(R_UpdateTapping_time_slider, SpecialMoveQTEHandler.m_fMaxTimeToUpdateTappingSlider, 0, 0.30f);
		// The label prints the raw slider value, which lies between 0 and 0.30.
		GUI.Label(R_UpdateTapping_time_label, "UpdateTime=" + SpecialMoveQTEHandler.m_fMaxTimeToUpdateTappingSlider + "ms", MetalGUISkin.label);

		// Applies nothing; it only clears this panel's flag and goes back to the menu.
		if (GUI.Button(CloseSpecialQTEPos, "Close", OrangeGUISkin.button)) {
			bConsoleMenu = true;
			bSpecailMoveQTE = false;
		}
	}
}
