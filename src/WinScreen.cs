/// <summary>
/// Runs the end-of-fight screen: it decides who won, records rewards and report stats, offers a
/// free or battery-paid rematch, and sends the player on to the next scene for the mode played.
/// Start wires up the UI through GetAllHandler and then places the texts through InitScreen.
/// ShowScreen sets FightAnalysisData.Instance.PlayerWon, handles tag, PvP and live-event
/// bookkeeping, and picks the starting value of eWinAnimstate. Update drives that state every frame
/// with a real-time delta, and most paths leave through the Goto methods, which set Globals fields
/// and load the Loading scene. Multi-round PvP instead stays here between rounds, showing a round
/// summary and waiting for the next-round button or the back key.
/// </summary>
public class WinScreen : PopupMessageScreen, IScreen
{
	/// <summary>
	/// States polled by Update. NONE is the idle state, where only the battery check for the retry
	/// button runs. MOVING animates the texts and WAIT pauses. SWITCHTOREWARD records the result
	/// and routes on, and SHOW_TIER_VICTORY_SCENE loads the tier victory level.
	/// </summary>
	private enum WinStates
	{
		NONE = -1,
		MOVING,
		WAIT,
		SWITCHTOREWARD,
		SHOW_TIER_VICTORY_SCENE
	}

	private InGameController m_objInGameControllerHandle;

	private UnityEngine.Vector3 m_UpTextPosition;

	private UnityEngine.Vector3 m_LowerTextPosition;

	private UnityEngine.Vector3 m_TargetUpTextPosition;

	private UnityEngine.Vector3 m_TargetLowerTextPosition;

	/// <summary>
	/// Set by ShowScreen when the retry button was disabled for lack of free retries and battery.
	/// While it is true, the NONE state re-checks the battery each frame and re-enables the button
	/// once there is enough charge.
	/// </summary>
	private bool batteryExhausted;

	/// <summary>
	/// MoveY does nothing unless this is true, and it clears the flag when the animation finishes.
	/// </summary>
	private bool isStartMoving;

	private SpriteText m_objUpperText;

	private SpriteText m_objLowerText;

	private UIButton m_objWinEffectSprite;

	/// <summary>
	/// Holds MOVING, the enum member with value 0, until ShowScreen assigns it; MoveY does nothing
	/// in that state while isStartMoving is false.
	/// </summary>
	private WinScreen.WinStates eWinAnimstate;

	private UnityEngine.Transform m_transPopup;

	private UnityEngine.Transform m_transRetry;

	private UIButton m_objButtonRetry;

	private UnityEngine.Transform m_transContinue;

	private UIButton m_objButtonContinue;

	private UnityEngine.Transform m_TransBattery;

	private UnityEngine.Transform m_TransRetryVal;

	private SpriteText m_objReadyForRetryText;

	private SpriteText m_objReadyForRematchText;

	/// <summary>
	/// Seconds accumulated in the WAIT state; compared with MaxWaitTime.
	/// </summary>
	private float m_objwaitTime;

	/// <summary>
	/// Static, so the values are shared by every instance and outlive a single showing of the
	/// screen; ShowScreen only overwrites them with non-zero arguments.
	/// </summary>
	private static int m_iIndex;

	private static int m_iSubIndex;

	/// <summary>
	/// Length of the WAIT state in seconds of real time.
	/// </summary>
	private float MaxWaitTime = 1f;

    /// <summary>
    /// Multiplier on each MoveY step; it grows by one per frame, so the texts accelerate.
    /// </summary>
    private float m_fIncrementFactor = 1f;

    private float m_fSpeedFactor = 3f;

    /// <summary>
    /// Final y of the texts: the upper text ends at -0.5 and the lower at +0.5. MoveY stops once
    /// the upper text passes -4 times this value, which is -2.
    /// </summary>
    private float m_fTargetY = 0.5f;

    /// <summary>
    /// Shared x for both texts in every position InitScreen builds.
    /// </summary>
    private float XPos = -8.5f;

	/// <summary>
	/// Real-time seconds between the last two Update calls, set by CalculateDeltatimeThrRealtime.
	/// </summary>
	private float deltatime;

	private float prevRealtime;

	private UnityEngine.Transform pvp_result;

	private UnityEngine.Transform section_2;

	private UnityEngine.Transform section_3;

	private SpriteText player_name;

    private SpriteText[] opp_name;

    private SpriteText player_won_count;

	private SpriteText opp_won_count;

	private SpriteText player_total_rank;

	private SpriteText opp_total_rank;

	private UnityEngine.Transform[] playerTrans;

	private UnityEngine.Transform[] oppTrans;

	private UnityEngine.Transform[] infoTrans;

	private UIButton[] playerBg;

	private UIButton[] oppBg;

	private UIButton[] playerImg;

	private UIButton[] oppImg;

	private SpriteText[] playerElement;

	private SpriteText[] oppElement;

	private SpriteText[] playerRank;

	private SpriteText[] oppRank;

	private UnityEngine.Transform[] playerMod;

	private UnityEngine.Transform[] oppMod;

	private UIButton[] playerArrow;

	private UIButton[] oppArrow;

	private UIButton[] selection;

	private SpriteText[] points_val;

	private SpriteText[] steel_val;

	private UIButton next_round_button;

	/// <summary>
	/// Holds the state for which the victory scene was last loaded. Starting at WAIT makes the
	/// first call in SHOW_TIER_VICTORY_SCENE load the scene, and later calls skip it.
	/// </summary>
	private WinScreen.WinStates eFirstTimeShowTierVictorystate = WinScreen.WinStates.WAIT;

	/// <summary>
	/// Order matters: InitScreen reads m_objUpperText and m_objLowerText, which GetAllHandler
	/// fills.
	/// </summary>
	private void Start()
	{
		base.Start();
		this.GetAllHandler();
		this.InitScreen();
	}

	/// <summary>
	/// Uses realtimeSinceStartup rather than Time.deltaTime, so the animation and the wait keep
	/// advancing even while Time.timeScale is zero. The first call after ShowScreen measures from
	/// the baseline ShowScreen stored in prevRealtime.
	/// </summary>
	private void CalculateDeltatimeThrRealtime()
	{
		this.deltatime = UnityEngine.Time.realtimeSinceStartup - this.prevRealtime;
		this.prevRealtime = UnityEngine.Time.realtimeSinceStartup;
	}

	private void Update()
	{
		this.CalculateDeltatimeThrRealtime();
		switch (this.eWinAnimstate)
		{
		// Idle state. It only acts when ShowScreen disabled the retry button for lack of battery;
		// PvP fights check the PvP energy core and other modes check the robot battery.
		case WinScreen.WinStates.NONE:
		{
			if (!this.batteryExhausted)
			{
				break;
			}
			if (FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP)
			{
				int pvpBatteryRequired = SecureData.UserData.Instance.PvPEnergyCore.BatteryRequiredForFight(FightAnalysisData.Instance.FightModePlayed);
				// Re-enabling needs both enough charge and the equalize flag cleared, which
				// mirrors the condition ShowScreen used to disable the button. Clearing
				// batteryExhausted stops further checks.
				if (SecureData.UserData.Instance.PvPEnergyCore.BatteryLevel >= pvpBatteryRequired && !Globals.gIsEqualizeFromWarningPopup)
				{
					this.m_objButtonRetry.controlIsEnabled = true;
					this.batteryExhausted = false;
				}
			}
			else
			{
				int batteryRequired = SecureData.UserData.Instance.RobotBattery.BatteryRequiredForFight(FightAnalysisData.Instance.FightModePlayed);
				if (SecureData.UserData.Instance.RobotBattery.BatteryLevel >= batteryRequired && !Globals.gIsEqualizeFromWarningPopup)
				{
					this.m_objButtonRetry.controlIsEnabled = true;
					this.batteryExhausted = false;
				}
			}
			break;
		}
		case WinScreen.WinStates.MOVING:
			this.MoveY();
			break;
		// Example: at 60 frames per second, about 60 frames pass before the 1-second wait ends.
		case WinScreen.WinStates.WAIT:
			this.m_objwaitTime += this.deltatime;
			if (this.m_objwaitTime >= this.MaxWaitTime)
			{
				this.eWinAnimstate = WinScreen.WinStates.SWITCHTOREWARD;
			}
			break;
		case WinScreen.WinStates.SWITCHTOREWARD:
			// During the tutorial, when the notification's underlying value is zero, the tutorial
			// screen is ended instead of the fight being recorded.
			if (Globals.TutorialScreenInfo.TutorialModeActive && (int)Globals.TutorialScreenInfo.TutorialNotification == 0)
			{
				this.m_objInGameControllerHandle.m_objIGTutorialScreen.EndIngameTutorial();
			}
			else
			{
				// An underlying PlayerWon value of zero is read as a player win here, the same
				// test the routing below uses.
				bool isPlayerWinner = (int)FightAnalysisData.Instance.PlayerWon == 0;
				// StatsData is updated before UpdateFightReportAndStats fills RewardStats and
				// ReportStats, and both happen before any scene load below.
				StatsData.Instance.FightCompleted(isPlayerWinner, FightAnalysisData.Instance.FightTime, FightAnalysisData.Instance.m_objUserRobotAnalysisData.HealthRemaining, FightAnalysisData.Instance.m_objUserRobotAnalysisData.RipOffPerformed);
				this.UpdateFightReportAndStats();
				// Any tutorial, or a delayed upgrade tutorial, goes straight to the reward screen
				// whatever the mode or result.
				if (Globals.BYORTutorialModeActive || Globals.TutorialScreenInfo.TutorialModeActive || Globals.TutorialScreenInfo.bIsUpgradeFTUEActive || Globals.TutorialScreenInfo.bDelayUpgradeFTUEByOneMatch)
				{
					this.GotoRewardScreen(null);
				}
				else if (FightAnalysisData.Instance.FightModePlayed == eGameModes.FREESPARRING || FightAnalysisData.Instance.FightModePlayed == eGameModes.LADDER || FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT || FightAnalysisData.Instance.FightModePlayed == eGameModes.CHALLENGE)
				{
					// A loss parks the screen in NONE so the rematch popup that ShowScreen opened
					// stays up; a win continues to rewards.
					if ((int)FightAnalysisData.Instance.PlayerWon != 0)
					{
						this.eWinAnimstate = WinScreen.WinStates.NONE;
					}
					else
					{
						this.GotoRewardScreen(null);
					}
				}
				else if (FightAnalysisData.Instance.FightModePlayed == eGameModes.LIVE_EVENTS)
				{
					// ShowScreen already routed a live-event loss; parking in NONE stops this
					// block from running again.
					if ((int)FightAnalysisData.Instance.PlayerWon != 0)
					{
						this.eWinAnimstate = WinScreen.WinStates.NONE;
					}
					else
					{
						this.GotoEventsResultScreen(null);
					}
				}
				else if (FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP)
				{
					// PvP routing already happened in ShowScreen through GotoPVPResultScreen, so
					// the screen only idles here.
					this.eWinAnimstate = WinScreen.WinStates.NONE;
				}
				else if (Globals.isTagMode)
				{
					if ((int)FightAnalysisData.Instance.PlayerWon != 0)
					{
						this.eWinAnimstate = WinScreen.WinStates.NONE;
					}
					else
					{
						this.GotoTagResultScreen(null);
					}
				}
			}
			break;
		// Runs every frame in this state. GotoTierVictoryScene guards its own scene load so that
		// the load happens only once.
		case WinScreen.WinStates.SHOW_TIER_VICTORY_SCENE:
			this.UpdateFightReportAndStats();
			this.GotoTierVictoryScene();
			break;
		}
		// The back key is checked every frame, whatever the state.
		this.HandleBackKey();
	}

	/// <summary>
	/// Looks up every UI element by name under the base screen's transforms, hides the win texts
	/// and effect, and wires the retry, continue and next-round buttons. For multi-round PvP it
	/// also caches one set of row elements per robot.
	/// </summary>
	public void GetAllHandler()
	{
		this.m_objInGameControllerHandle = UnityEngine.GameObject.Find("ingame_menu").GetComponent<InGameController>();
		this.m_objUpperText = Utility.FindTransform(this.m_RM, "UpperText").GetComponent<SpriteText>();
		this.m_objLowerText = Utility.FindTransform(this.m_RM, "LowerText").GetComponent<SpriteText>();
		this.m_objWinEffectSprite = Utility.FindTransform(this.m_RM, "WineffectSprite").GetComponent<UIButton>();
		// These stay hidden until MoveY shows the effect sprite; InitScreen positions the texts
		// later.
		this.m_objUpperText.gameObject.SetActive(false);
		this.m_objLowerText.gameObject.SetActive(false);
		this.m_objWinEffectSprite.gameObject.SetActive(false);
		this.m_transPopup = Utility.FindTransform(this.m_CB, "window_in");
		this.m_transRetry = Utility.FindTransform(this.m_transPopup, "retry_button");
		this.m_objButtonRetry = this.m_transRetry.GetComponent<UIButton>();
		// Retry starts a rematch through ReloadLevel; continue goes through GotoRewardScreen.
		this.m_objButtonRetry.SetValueChangedDelegate(new EZValueChangedDelegate(this.ReloadLevel));
		this.m_TransBattery = Utility.FindTransform(this.m_transRetry, "user_battery");
		this.m_TransRetryVal = Utility.FindTransform(this.m_transRetry, "retry_value");
		this.m_objReadyForRetryText = Utility.FindTransform(this.m_transPopup, "reday_for_retry_text").GetComponent<SpriteText>();
		this.m_objReadyForRematchText = Utility.FindTransform(this.m_transPopup, "reday_for_rematch_text").GetComponent<SpriteText>();
		this.m_transContinue = Utility.FindTransform(this.m_transPopup, "continue_button");
		this.m_objButtonContinue = this.m_transContinue.GetComponent<UIButton>();
		this.m_objButtonContinue.SetValueChangedDelegate(new EZValueChangedDelegate(this.GotoRewardScreen));
		this.pvp_result = this.m_CM.Find("pvp_result");
		this.section_2 = this.pvp_result.Find("section_2");
		this.section_3 = this.pvp_result.Find("section_3");
		this.next_round_button = this.m_RB.Find("next_round_button").GetComponent<UIButton>();
		// The next-round button, the round summary and its sections are shown only for PvP modes
		// other than ONE_VS_ONE. section_2 belongs to TWO_VS_TWO and section_3 to THREE_VS_THREE.
		this.next_round_button.gameObject.SetActive(FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP && PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE);
		if (this.next_round_button.gameObject.activeSelf)
		{
			this.next_round_button.SetValueChangedDelegate(new EZValueChangedDelegate(this.CallBackPvPNextFight));
		}
		this.pvp_result.gameObject.SetActive(FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP && PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE);
		this.section_2.gameObject.SetActive(FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP && PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.TWO_VS_TWO);
		this.section_3.gameObject.SetActive(FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP && PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.THREE_VS_THREE);
		if (FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP && PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE)
		{
			// Any multi-round mode other than TWO_VS_TWO uses section_3.
			UnityEngine.Transform sectionTrans = (PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.TWO_VS_TWO) ? this.section_3 : this.section_2;
			// The mode's integer value is used as the number of robots per side and sizes every
			// per-row array below. ShowPvPFightResult and GotoPVPResultScreen read the same count.
			int robotCount = (int)PvPController.Instance.currentFightData.m_eSelectedPVPMode;
			this.player_name = Utility.FindTransform(sectionTrans, "player_name").GetComponent<SpriteText>();
			this.player_won_count = Utility.FindTransform(sectionTrans, "player_won_count").GetComponent<SpriteText>();
			this.opp_won_count = Utility.FindTransform(sectionTrans, "opp_won_count").GetComponent<SpriteText>();
			sectionTrans.Find("player_section/player_section_bg/total_rating").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("total_rating_text");
			this.player_total_rank = Utility.FindTransform(sectionTrans, "player_total_rank").GetComponent<SpriteText>();
			sectionTrans.Find("opponent_section/opp_section_bg/total_rating").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("total_rating_text");
			this.opp_total_rank = Utility.FindTransform(sectionTrans, "opp_total_rank").GetComponent<SpriteText>();
			this.playerTrans = new UnityEngine.Transform[robotCount];
			this.oppTrans = new UnityEngine.Transform[robotCount];
			this.infoTrans = new UnityEngine.Transform[robotCount];
			this.playerBg = new UIButton[robotCount];
			this.playerImg = new UIButton[robotCount];
			this.playerElement = new SpriteText[robotCount];
			this.playerRank = new SpriteText[robotCount];
			this.playerMod = new UnityEngine.Transform[robotCount];
			this.playerArrow = new UIButton[robotCount];
			this.oppBg = new UIButton[robotCount];
			this.oppImg = new UIButton[robotCount];
			this.oppElement = new SpriteText[robotCount];
			this.oppRank = new SpriteText[robotCount];
			this.oppMod = new UnityEngine.Transform[robotCount];
			this.oppArrow = new UIButton[robotCount];
			this.opp_name = new SpriteText[robotCount];
			this.selection = new UIButton[robotCount];
			this.points_val = new SpriteText[robotCount];
			this.steel_val = new SpriteText[robotCount];
			// Row i of each array maps to robot_i on both sides and to info_i in the middle
			// column, so all the arrays share one index.
			for (int i = 0; i < robotCount; i++)
			{
				this.playerTrans[i] = sectionTrans.Find("player_section/player_section_bg/robot_" + i);
				this.oppTrans[i] = sectionTrans.Find("opponent_section/opp_section_bg/robot_" + i);
				this.infoTrans[i] = sectionTrans.Find("vs_section/info_" + i);
				this.playerBg[i] = this.playerTrans[i].Find("bg/result_bg").GetComponent<UIButton>();
				this.playerImg[i] = this.playerTrans[i].Find("bg/robot_bg/part_img").GetComponent<UIButton>();
				this.playerElement[i] = this.playerTrans[i].Find("bg/robot_bg/league_icon").GetComponent<SpriteText>();
				this.playerRank[i] = this.playerTrans[i].Find("bg/robot_bg/part_rank/rank").GetComponent<SpriteText>();
				this.playerMod[i] = this.playerTrans[i].Find("bg/mod/mod_icon");
				this.playerArrow[i] = this.playerTrans[i].Find("bg/arrow_bg").GetComponent<UIButton>();
				this.oppBg[i] = this.oppTrans[i].Find("bg/result_bg").GetComponent<UIButton>();
				this.oppImg[i] = this.oppTrans[i].Find("bg/robot_bg/part_img").GetComponent<UIButton>();
				this.oppElement[i] = this.oppTrans[i].Find("bg/robot_bg/league_icon").GetComponent<SpriteText>();
				this.oppRank[i] = this.oppTrans[i].Find("bg/robot_bg/part_rank/rank").GetComponent<SpriteText>();
				this.oppMod[i] = this.oppTrans[i].Find("bg/mod/mod_icon");
				this.oppArrow[i] = this.oppTrans[i].Find("bg/arrow_bg").GetComponent<UIButton>();
				this.opp_name[i] = this.oppTrans[i].Find("bg/robot_bg/opponent_name").GetComponent<SpriteText>();
				this.selection[i] = this.infoTrans[i].Find("selection").GetComponent<UIButton>();
				this.points_val[i] = this.infoTrans[i].Find("reward_section/points_val").GetComponent<SpriteText>();
				this.steel_val[i] = this.infoTrans[i].Find("reward_section/steel_val").GetComponent<SpriteText>();
			}
		}
	}

	/// <summary>
	/// Sends a rematch analytics event for the four retry modes, numbering this rematch as one more
	/// than the retries already used, then reloads the fight. Example: with 1 retry used the label
	/// is "Rematch:2". Other modes reload without an event.
	/// </summary>
	private void ReloadLevel(IUIObject obj)
	{
		switch (FightAnalysisData.Instance.FightModePlayed)
		{
		case eGameModes.CHALLENGE:
			WINSCREEN_RGA.SendRGA("CHALLENGES_Fight_Rematch_Popup", "Rematch:" + (this.RetryUsed() + 1).ToString());
			break;
		case eGameModes.FREESPARRING:
			WINSCREEN_RGA.SendRGA("FS_Fight_Rematch_Popup", "Rematch:" + (this.RetryUsed() + 1).ToString());
			break;
		case eGameModes.LADDER:
			WINSCREEN_RGA.SendRGA("TA_Fight_Rematch_Popup", "Rematch:" + (this.RetryUsed() + 1).ToString());
			break;
		case eGameModes.TOURNAMENT:
			WINSCREEN_RGA.SendRGA("Ch_Fight_Rematch_Popup", "Rematch:" + (this.RetryUsed() + 1).ToString());
			break;
		}
		this.m_objInGameControllerHandle._ReloadLevel(true);
	}

	/// <summary>
	/// Places the upper text above and the lower text below, using the absolute y offset of m_CB,
	/// and sets targets that cross near the centre. Example: with an offset of 3, the upper text
	/// starts at (-8.5, 3) and targets (-8.5, -0.5), while the lower text starts at (-8.5, -3) and
	/// targets (-8.5, 0.5).
	/// </summary>
	public void InitScreen()
	{
		this.m_objUpperText.SetColor(UnityEngine.Color.red);
		this.m_objLowerText.SetColor(UnityEngine.Color.red);
		float textOffsetY = UnityEngine.Mathf.Abs(this.m_CB.localPosition.y);
		this.m_UpTextPosition = new UnityEngine.Vector3(this.XPos, textOffsetY, 0f);
		this.m_LowerTextPosition = new UnityEngine.Vector3(this.XPos, -textOffsetY, 0f);
		this.m_TargetUpTextPosition = new UnityEngine.Vector3(this.XPos, -this.m_fTargetY, 0f);
		this.m_TargetLowerTextPosition = new UnityEngine.Vector3(this.XPos, this.m_fTargetY, 0f);
		this.m_objUpperText.transform.localPosition = this.m_UpTextPosition;
		this.m_objLowerText.transform.localPosition = this.m_LowerTextPosition;
	}

	/// <summary>
	/// Entry point once the fight ends. It sets PlayerWon, posts win feeds, runs mode-specific
	/// bookkeeping, picks the starting animation state and sets up the retry button. Several
	/// branches load another scene at once: a tag loss with an empty roster, a live-event loss, and
	/// the last PvP round.
	/// </summary>
	public void ShowScreen(int index = 0, int subIndex = 0)
	{
		// Zero arguments keep the stored static values, so a call with the defaults leaves
		// GetIndex and GetSubIndex reporting the previous values.
		if (index != 0)
		{
			WinScreen.m_iIndex = index;
		}
		if (subIndex != 0)
		{
			WinScreen.m_iSubIndex = subIndex;
		}
		base.transform.gameObject.SetActive(true);
		// Resets the real-time baseline so the first Update measures from now rather than from an
		// old frame.
		this.prevRealtime = UnityEngine.Time.realtimeSinceStartup;
		// Must run before anything that reads PlayerWon, including FBEventsCallsOnPlayerWin and
		// the mode branches below.
		this.UpdateScreen();
		this.FBEventsCallsOnPlayerWin();
		// The rematch popup starts hidden; only the classic-mode loss branch below shows it.
		this.m_transPopup.gameObject.SetActive(false);
		if (FightAnalysisData.Instance.FightModePlayed == eGameModes.TAG_MODE)
		{
			this.m_transPopup.gameObject.SetActive(false);
			this.eWinAnimstate = WinScreen.WinStates.SWITCHTOREWARD;
			// On a tag-mode loss with robots left in the roster, the player is asked whether to
			// load the next team. With no robots left, the tag result screen loads and the
			// carried-forward opponent is cleared.
			if (FightAnalysisData.Instance.PlayerWon == ePlayerType.OPPONENT_ROBOT)
			{
				if (Globals.isTagMode)
				{
					if (TagProgressionController.Instance.rosterPtr < TagProgressionController.Instance.m_lstRosterRobots.Count)
					{
						this.ShowLoadNextTagTeamMsg();
					}
					else
					{
						this.GotoTagResultScreen(null);
						TagProgressionController.Instance.ClearCarryForwardOpponent();
					}
				}
			}
			else if ((int)FightAnalysisData.Instance.PlayerWon == 0)
			{
				// On a tag win, roster health is saved and the carried-forward opponent is
				// cleared.
				TagProgressionController.Instance.AssignHelthToRosterRobots();
				TagProgressionController.Instance.ClearCarryForwardOpponent();
			}
			// Counts each player robot with a positive fight time as used. Example: three robots
			// with fight times 20, 0 and 5 add 2 to TagPlayerRobotsUsed.
			for (int i = 0; i < TagTeamController.GetInstance().GetPlayerList().Count; i++)
			{
				if (FightAnalysisData.Instance.GetPlayerFightTime(i) > 0f)
				{
					FightAnalysisData.Instance.TagPlayerRobotsUsed++;
				}
			}
		}
		// PvP records the round, then either shows the round summary or leaves for the PvP result
		// scene.
		if (FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP)
		{
			this.m_transPopup.gameObject.SetActive(false);
			this.eWinAnimstate = WinScreen.WinStates.SWITCHTOREWARD;
			this.GotoPVPResultScreen(null);
		}
		if (FightAnalysisData.Instance.FightModePlayed == eGameModes.LIVE_EVENTS)
		{
			this.m_transPopup.gameObject.SetActive(false);
			this.eWinAnimstate = WinScreen.WinStates.SWITCHTOREWARD;
			// A live-event loss stores zero health and leaves at once; a win stores the user
			// robot's remaining health.
			if (FightAnalysisData.Instance.PlayerWon == ePlayerType.OPPONENT_ROBOT)
			{
				LiveEventsController.Instance.AssignRemainingHealth(0f);
				this.GotoEventsResultScreen(null);
			}
			else if ((int)FightAnalysisData.Instance.PlayerWon == 0)
			{
				LiveEventsController.Instance.AssignRemainingHealth(FightAnalysisData.Instance.m_objUserRobotAnalysisData.HealthRemaining);
			}
		}
		else if (FightAnalysisData.Instance.FightModePlayed == eGameModes.FREESPARRING || FightAnalysisData.Instance.FightModePlayed == eGameModes.LADDER || FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT || FightAnalysisData.Instance.FightModePlayed == eGameModes.CHALLENGE)
		{
			// A loss in these four modes opens the rematch popup, except in the BYOR tutorial.
			if (FightAnalysisData.Instance.PlayerWon == ePlayerType.OPPONENT_ROBOT)
			{
				if (Globals.BYORTutorialModeActive)
				{
					this.m_transPopup.gameObject.SetActive(false);
				}
				else
				{
					this.m_transPopup.gameObject.SetActive(true);
				}
			}
		}
		// This assignment replaces any state set above. Only a win in the tier's final fight,
		// where TournamentFightNo equals GetTotalFights for the tier, leads to the tier victory
		// scene.
		if (FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT)
		{
			if (FightAnalysisData.Instance.TournamentFightNo == Tournament.Instance.GetTotalFights(FightAnalysisData.Instance.FightTier) && (int)FightAnalysisData.Instance.PlayerWon == 0)
			{
				this.eWinAnimstate = WinScreen.WinStates.SHOW_TIER_VICTORY_SCENE;
			}
			else
			{
				this.eWinAnimstate = WinScreen.WinStates.SWITCHTOREWARD;
			}
		}
		else
		{
			this.eWinAnimstate = WinScreen.WinStates.SWITCHTOREWARD;
		}
		// The retry UI is set up for every mode except tag mode, even where the popup stays
		// hidden.
		if (!Globals.isTagMode)
		{
			ZalreLia.PricingTool.Item retryItem = Globals.virtualItems.GetItem("MAX_RETRY_ATTEMPTS");
			// The number of free retries allowed is read from the Price3 field of the
			// MAX_RETRY_ATTEMPTS virtual item.
			int maxRetries = (int)retryItem.Price3;
			int retriesUsed = this.RetryUsed();
			// With no free retries left, the button shows the battery cost and the rematch text.
			// Otherwise it shows remaining over maximum, so 2 left of 3 reads "2/3".
			if (maxRetries - retriesUsed <= 0)
			{
				this.m_TransBattery.gameObject.SetActive(true);
				this.m_TransRetryVal.gameObject.SetActive(false);
				Utility.FindTransform(this.m_transRetry, "restart_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("restart_text");
				this.m_objReadyForRetryText.gameObject.SetActive(false);
				this.m_objReadyForRematchText.Text = BaseScreen.GetValueText("ingame_rematch_text");
			}
			else
			{
				this.m_TransBattery.gameObject.SetActive(false);
				this.m_TransRetryVal.gameObject.SetActive(true);
				this.m_TransRetryVal.GetComponent<SpriteText>().Text = (maxRetries - retriesUsed) + "/" + maxRetries;
				Utility.FindTransform(this.m_transRetry, "restart_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("free_rematch_text");
				this.m_objReadyForRematchText.gameObject.SetActive(false);
				this.m_objReadyForRetryText.Text = BaseScreen.GetValueText("ingame_retry_text");
			}
			if (FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP)
			{
				int pvpBatteryRequired = SecureData.UserData.Instance.PvPEnergyCore.BatteryRequiredForFight(FightAnalysisData.Instance.FightModePlayed);
				// The retry button is disabled when free retries are gone and the battery is
				// short, or whenever the equalize flag is set, whatever the retries.
				// batteryExhausted then lets the NONE state re-enable the button later.
				if ((maxRetries - retriesUsed <= 0 && SecureData.UserData.Instance.PvPEnergyCore.BatteryLevel < pvpBatteryRequired) || Globals.gIsEqualizeFromWarningPopup)
				{
					this.m_objButtonRetry.controlIsEnabled = false;
					this.m_TransBattery.gameObject.SetActive(true);
					this.m_TransRetryVal.gameObject.SetActive(false);
					this.batteryExhausted = true;
				}
			}
			else
			{
				int batteryRequired = SecureData.UserData.Instance.RobotBattery.BatteryRequiredForFight(FightAnalysisData.Instance.FightModePlayed);
				if ((maxRetries - retriesUsed <= 0 && SecureData.UserData.Instance.RobotBattery.BatteryLevel < batteryRequired) || Globals.gIsEqualizeFromWarningPopup)
				{
					this.m_objButtonRetry.controlIsEnabled = false;
					this.m_TransBattery.gameObject.SetActive(true);
					this.m_TransRetryVal.gameObject.SetActive(false);
					this.batteryExhausted = true;
				}
			}
		}
	}

	public void HideScreen()
	{
		base.transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Decides the winner only from whether the player's character is in the Win state; any other
	/// state counts as an opponent win.
	/// </summary>
	public void UpdateScreen()
	{
		if (this.m_objInGameControllerHandle.m_acPlayer.GetState() == CharacterState.Win)
		{
			FightAnalysisData.Instance.PlayerWon = ePlayerType.USER_ROBOT;
		}
		else
		{
			FightAnalysisData.Instance.PlayerWon = ePlayerType.OPPONENT_ROBOT;
		}
	}

	/// <summary>
	/// Reads the stored count of free retries used, which is 0 when the key is absent, and caps it
	/// at the maximum. Example: a stored 5 with a maximum of 3 returns 3, so ShowScreen computes 3
	/// - 3 = 0 remaining.
	/// </summary>
	public int RetryUsed()
	{
		int retriesUsed = 0;
		ZalreLia.PricingTool.Item retryItem = Globals.virtualItems.GetItem("MAX_RETRY_ATTEMPTS");
		int maxRetries = (int)retryItem.Price3;
		if (CustomPlayerPref.HasKey("Free_Retry_Used"))
		{
			retriesUsed = Globals.ConvertToInt(CustomPlayerPref.GetString("Free_Retry_Used"));
		}
		if (retriesUsed > maxRetries)
		{
			retriesUsed = maxRetries;
		}
		return retriesUsed;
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

	/// <summary>
	/// Returns the value ShowScreen last stored from a non-zero argument.
	/// </summary>
	public int GetIndex()
	{
		return WinScreen.m_iIndex;
	}

	public int GetSubIndex()
	{
		return WinScreen.m_iSubIndex;
	}

	/// <summary>
	/// Slides the upper text down and the lower text up by the same accelerating step each frame.
	/// It then snaps both texts to their targets and moves to WAIT.
	/// </summary>
	private void MoveY()
	{
		if (this.isStartMoving)
		{
			// Keeps running until the upper text's drawn y falls below -4 times m_fTargetY, which
			// is -2 with the default 0.5.
			if (this.m_objUpperText.transform.localPosition.y >= -(this.m_fTargetY * 4f))
			{
				// Once the upper text reaches 0.5 or below, the win effect is shown. Its alpha is
				// 1 minus this frame's delta, for example 0.98 for a 0.02-second frame, so the
				// alpha tracks frame time rather than fading over time.
				if (this.m_objUpperText.transform.localPosition.y <= this.m_fTargetY)
				{
					this.m_objWinEffectSprite.gameObject.SetActive(true);
					float alpha = 1f - 1f * this.deltatime;
					this.m_objWinEffectSprite.SetColor(new UnityEngine.Color(1f, 1f, 1f, alpha));
				}
				// The copy is taken before the stored y changes, so the transform gets last
				// frame's position and the drawn text lags the stored one by one step.
				UnityEngine.Vector3 upPosition = this.m_UpTextPosition;
				// The step grows each frame. With a 0.02-second delta the first step is 1 × 0.02 ×
				// 3 = 0.06, the second is 0.12 and the third is 0.18.
				float step = this.m_fIncrementFactor * this.deltatime * this.m_fSpeedFactor;
				this.m_UpTextPosition.y = this.m_UpTextPosition.y - step;
				this.m_objUpperText.transform.localPosition = upPosition;
				this.m_fIncrementFactor += 1f;
				UnityEngine.Vector3 lowerPosition = this.m_LowerTextPosition;
				this.m_LowerTextPosition.y = this.m_LowerTextPosition.y + step;
				this.m_objLowerText.transform.localPosition = lowerPosition;
			}
			else
			{
				// The final snap to the targets removes the one-step lag and any overshoot.
				this.m_objWinEffectSprite.gameObject.SetActive(false);
				this.m_objUpperText.transform.localPosition = this.m_TargetUpTextPosition;
				this.m_objLowerText.transform.localPosition = this.m_TargetLowerTextPosition;
				this.isStartMoving = false;
				this.eWinAnimstate = WinScreen.WinStates.WAIT;
			}
		}
	}

	/// <summary>
	/// Fills the RewardStats bonuses and the ReportStats match report from FightAnalysisData and
	/// RewardData. Update calls it in both the SWITCHTOREWARD and the SHOW_TIER_VICTORY_SCENE
	/// states.
	/// </summary>
	private void UpdateFightReportAndStats()
	{
		// Each call advances the tutorial notification one step along TN_5, TN_6, TN_7 and TN_8;
		// other values are left as they are.
		if (Globals.TutorialScreenInfo.TutorialModeActive)
		{
			if (Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_5)
			{
				Globals.TutorialScreenInfo.TutorialNotification = eTutorialNotification.TN_6;
			}
			else if (Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_6)
			{
				Globals.TutorialScreenInfo.TutorialNotification = eTutorialNotification.TN_7;
			}
			else if (Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_7)
			{
				Globals.TutorialScreenInfo.TutorialNotification = eTutorialNotification.TN_8;
			}
		}
		RewardStats.Instance.RewardEnbled = true;
		// Win or loss is read here from the player's character state again, not from PlayerWon.
		if (this.m_objInGameControllerHandle.m_acPlayer.GetState() == CharacterState.Win)
		{
			RewardStats.Instance.WinFight = true;
			Notification.Instance.LossPrivoiousFight = false;
			Globals.TutorialScreenInfo.IsLastFightWon = 1;
			// Daily battles get no decal bonus, whether won or lost.
			if (FightDetails.Instance.m_eGamemodePlayed == eGameModes.DAILYBATTLE)
			{
				RewardStats.Instance.DecalBouns = 0;
			}
			else
			{
				RewardStats.Instance.DecalBouns = RewardData.Instance.GetSkinBonus();
			}
			RewardStats.Instance.TimeBonus = RewardData.Instance.GetTimeBonus();
			RewardStats.Instance.PerfectBouns = RewardData.Instance.GetPerfectBonus();
			RewardStats.Instance.FightPrize = RewardData.Instance.GetFightPrize();
		}
		else
		{
			Globals.TutorialScreenInfo.IsLastFightWon = 0;
			RewardStats.Instance.WinFight = false;
			// On a loss, the level to load next is saved in RewardStats, the time and perfect
			// bonuses are zero, and the prize is the fight's lose prize.
			RewardStats.Instance.SaveIngameLevelName = Globals.NextLeveltoLoad;
			Notification.Instance.LossPrivoiousFight = true;
			RewardStats.Instance.TimeBonus = 0;
			RewardStats.Instance.PerfectBouns = 0;
			if (FightDetails.Instance.m_eGamemodePlayed == eGameModes.DAILYBATTLE)
			{
				RewardStats.Instance.DecalBouns = 0;
			}
			else
			{
				RewardStats.Instance.DecalBouns = RewardData.Instance.GetSkinBonus();
			}
			RewardStats.Instance.FightPrize = FightAnalysisData.Instance.FightPrizeOnLose;
		}
		RewardStats.Instance.OffenseBouns = RewardData.Instance.GetOffenceBonus();
		RewardStats.Instance.DefenseBouns = RewardData.Instance.GetDefenseBonus();
		RewardStats.Instance.RippOffBouns = RewardData.Instance.GetRipOffBonus();
		RewardStats.Instance.HealthBouns = RewardData.Instance.GetHealthBonus();
		RewardStats.Instance.SPMoveBouns = RewardData.Instance.GetSpecialMoveBonus();
		// Star ratings are set from the user robot's percentages out of 100, truncated to whole
		// numbers.
		RewardStats.Instance.SetHealthBounsStar((int)FightAnalysisData.Instance.m_objUserRobotAnalysisData.GetHealthRemainingPercenatge(), 100);
		RewardStats.Instance.SetDefenseBounsStar((int)FightAnalysisData.Instance.m_objUserRobotAnalysisData.GetDefensePercentage(), 100);
		RewardStats.Instance.SetOffenseBounsStar((int)FightAnalysisData.Instance.m_objUserRobotAnalysisData.GetOffensePercentage(), 100);
		ReportStats.Instance.PlayerRobotName = Globals.playerRobot.RobotName.ToLower();
		ReportStats.Instance.OpponentRobotName = Globals.opponentRobot.RobotName.ToLower();
		ReportStats.Instance.MatchTime = Utility.getTimeMinAndSec(FightAnalysisData.Instance.FightTime).ToString();
		// Combo counts of 1 or less are reported as 0, so 1 becomes 0 and 4 stays 4.
		ReportStats.Instance.OpponentCombosUnleashed = ((FightAnalysisData.Instance.m_objOpponentRobotAnalysisData.SuccessfulCombosPerformed <= 1) ? 0 : FightAnalysisData.Instance.m_objOpponentRobotAnalysisData.SuccessfulCombosPerformed);
		ReportStats.Instance.PlayerCombosUnleashed = ((FightAnalysisData.Instance.m_objUserRobotAnalysisData.SuccessfulCombosPerformed <= 1) ? 0 : FightAnalysisData.Instance.m_objUserRobotAnalysisData.SuccessfulCombosPerformed);
		// Hits blocked and successful hits are filled from the defense and offense percentages,
		// truncated, not from raw hit counts.
		ReportStats.Instance.OpponentHitsBlocked = (int)FightAnalysisData.Instance.m_objOpponentRobotAnalysisData.GetDefensePercentage();
		ReportStats.Instance.PlayerHitsBlocked = (int)FightAnalysisData.Instance.m_objUserRobotAnalysisData.GetDefensePercentage();
		ReportStats.Instance.OpponentSuccessfulHits = (int)FightAnalysisData.Instance.m_objOpponentRobotAnalysisData.GetOffensePercentage();
		ReportStats.Instance.PlayerSuccessfulHits = (int)FightAnalysisData.Instance.m_objUserRobotAnalysisData.GetOffensePercentage();
	}

	/// <summary>
	/// Leaves for the reward screen in the menu scene. It runs from the continue button, the back
	/// key and Update's automatic routing, so its No_Thanks analytics event is sent after a win
	/// too.
	/// </summary>
	private void GotoRewardScreen(IUIObject obj)
	{
		// Tiers above 2 use LOADING10 and the rest use LOADING3. LoadNextTeamFromRoster and
		// CallBackPvPNextFight use the same rule.
		if (Tournament.Instance.CurrentProgressedTier > 2)
		{
			Globals.eCurrLoadingType = eLoadingType.LOADING10;
		}
		else
		{
			Globals.eCurrLoadingType = eLoadingType.LOADING3;
		}
		NewRewardscreen.bIsFirstTime = true;
		GameStateMachine.SetState(GameState.Init);
		// Challenge fights go to the challenge reward screen and do not set the coin doubler
		// value.
		if (FightAnalysisData.Instance.FightModePlayed == eGameModes.CHALLENGE)
		{
			WINSCREEN_RGA.SendRGA("CHALLENGES_Fight_Rematch_Popup", "No_Thanks:" + this.RetryUsed());
			Globals.LastScreenInfo.CurrentScreen = "challenge_reward_screen";
			Globals.UploadProgressionData();
			Globals.NextLeveltoLoad = "Menu3Dscene";
			UnityEngine.Application.LoadLevel("Loading");
		}
		else
		{
			Globals.UploadProgressionData();
			// The coin doubler value is set to the current reward total, rounded to a whole
			// number.
			RewardStats.Instance.CoinDoublerBouns = UnityEngine.Mathf.RoundToInt((float)RewardStats.Instance.Total);
			Globals.LastScreenInfo.CurrentScreen = "rewardscreen_update";
			Globals.NextLeveltoLoad = "Menu3Dscene";
			switch (FightAnalysisData.Instance.FightModePlayed)
			{
			case eGameModes.FREESPARRING:
				WINSCREEN_RGA.SendRGA("FS_Fight_Rematch_Popup", "No_Thanks:" + this.RetryUsed());
				break;
			case eGameModes.LADDER:
				WINSCREEN_RGA.SendRGA("TA_Fight_Rematch_Popup", "No_Thanks:" + this.RetryUsed());
				break;
			case eGameModes.TOURNAMENT:
				WINSCREEN_RGA.SendRGA("Ch_Fight_Rematch_Popup", "No_Thanks:" + this.RetryUsed());
				break;
			}
			UnityEngine.Application.LoadLevel("Loading");
		}
	}

	/// <summary>
	/// Marks the tag result screen for first-time display and sets the last-screen info and the
	/// loading type. It then loads the Loading scene with TagTeamScene as the next level.
	/// </summary>
	private void GotoTagResultScreen(IUIObject obj)
	{
		TagResultScreen.bIsFirstTime = true;
		GameStateMachine.SetState(GameState.Init);
		Globals.LastScreenInfo.Contoller = 5;
		Globals.LastScreenInfo.CurrentScreen = "TagResultScreen";
		Globals.eCurrLoadingType = eLoadingType.LOADING8;
		Globals.NextLeveltoLoad = "TagTeamScene";
		UnityEngine.Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Records one PvP round: the result is 1 for a user win and 0 otherwise. It is appended at
	/// index m_currFightNo, after which the counter moves to the next round.
	/// </summary>
	private void GotoPVPResultScreen(IUIObject obj)
	{
        int fightResult = (FightAnalysisData.Instance.PlayerWon != ePlayerType.USER_ROBOT) ? 0 : 1;
		// The first round starts a fresh result list, so rounds from an earlier match are not
		// counted.
		if (PvPController.Instance.currentFightData.m_currFightNo == 0)
		{
			PvPController.Instance.currentFightData.m_listResult.Clear();
		}
        // The mod is consumed for the round just fought, before the counter is incremented.
        ModSystem.Instance.ConsumeMod(PvPController.Instance.currentFightData.m_currFightNo);
		PvPController.Instance.currentFightData.m_listResult.Add(fightResult);
        PvPController.Instance.currentFightData.m_currFightNo++;
		// Example with three robots per side: after rounds one and two the counter is 1 and then
		// 2, both below 3, so the summary is shown. After round three it is 3, so the final result
		// is calculated and the PvP scene loads.
		if (PvPController.Instance.currentFightData.m_currFightNo < (int)PvPController.Instance.currentFightData.m_eSelectedPVPMode)
		{
			this.ShowPvPFightResult();
		}
		else
		{
			this.pvp_result.gameObject.SetActive(false);
			this.next_round_button.gameObject.SetActive(false);
			PvPController.Instance.CalculateResult();
			PVPResultScreen.bIsFirstTime = true;
			GameStateMachine.SetState(GameState.Init);
			Globals.LastScreenInfo.Contoller = 7;
			Globals.LastScreenInfo.CurrentScreen = "pvp_result_screen";
			Globals.eCurrLoadingType = eLoadingType.LOADING11;
			Globals.NextLeveltoLoad = "PVPScene";
			UnityEngine.Application.LoadLevel("Loading");
		}
	}

	/// <summary>
	/// Marks the event result screen for first-time display and loads the Loading scene with
	/// LiveEventsScene as the next level.
	/// </summary>
	private void GotoEventsResultScreen(IUIObject obj)
	{
		EventResultScreen.bIsFirstTime = true;
		GameStateMachine.SetState(GameState.Init);
		Globals.LastScreenInfo.Contoller = 6;
		Globals.LastScreenInfo.CurrentScreen = "EventResultScreen";
		Globals.eCurrLoadingType = eLoadingType.LOADING8;
		Globals.NextLeveltoLoad = "LiveEventsScene";
		UnityEngine.Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Loads the current level's victory scene once. On the first call the guard still holds WAIT,
	/// which differs from SHOW_TIER_VICTORY_SCENE, so the scene loads and the state is stored;
	/// later frames skip the load.
	/// </summary>
	private void GotoTierVictoryScene()
	{
		if (this.eFirstTimeShowTierVictorystate != this.eWinAnimstate)
		{
			if (Globals.gIsLDBuild)
			{
				// In LD builds the _LD part of the level name is removed first, so a level named
				// arena_LD loads arena_victory.
				string levelName = Globals.NextLeveltoLoad.Replace("_LD", string.Empty);
				UnityEngine.Application.LoadLevel(levelName + "_victory");
			}
			else
			{
				UnityEngine.Application.LoadLevel(Globals.NextLeveltoLoad + "_victory");
			}
			this.eFirstTimeShowTierVictorystate = this.eWinAnimstate;
			if (Globals.gRGAEnable)
			{
				// The region label is one-based: tier 0 is sent as R1_COMPLETE.
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Ch_RegionComplete", "R" + (FightAnalysisData.Instance.FightTier + 1) + "_COMPLETE", string.Empty, string.Empty, string.Empty);
			}
		}
	}

	/// <summary>
	/// Posts social feed events only for player wins in tournament and ladder fights, with an extra
	/// finish post when the fight was the tier's last.
	/// </summary>
	private void FBEventsCallsOnPlayerWin()
	{
		if ((int)FightAnalysisData.Instance.PlayerWon == 0)
		{
			if (FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT)
			{
				FBFeedsEventHandler.Instance.PostFBNewsFeed_WIN_TOURNAMENT_FIGHT(FightAnalysisData.Instance.OpponentRobotName);
				if (FightAnalysisData.Instance.IsCurrentTierTournamentLastFight)
				{
					FBFeedsEventHandler.Instance.FBWallPosting_FINISH_TOURNAMENT(FightAnalysisData.Instance.FightTier, FightAnalysisData.Instance.OpponentRobotName, FightAnalysisData.Instance.PlayerRobotName);
				}
			}
			if (FightAnalysisData.Instance.FightModePlayed == eGameModes.LADDER)
			{
				FBFeedsEventHandler.Instance.PostNewsFeed_WIN_LADDER_FIGHT(FightAnalysisData.Instance.FightTier, FightAnalysisData.Instance.LadderFightNo);
				if (FightAnalysisData.Instance.IsCurrentTierLadderLastFight)
				{
					FBFeedsEventHandler.Instance.FBWallPosting_FINISH_LADDER(FightAnalysisData.Instance.PlayerRobotName, FightAnalysisData.Instance.FightTier);
				}
			}
		}
	}

	/// <summary>
	/// Escape does nothing in tag mode. In multi-round PvP with the round summary visible, it
	/// starts the next round. Otherwise it leaves for rewards only while the rematch popup is
	/// visible and the game state is GameOver.
	/// </summary>
	private void HandleBackKey()
	{
		if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape))
		{
			if (!Globals.isTagMode)
			{
				if (FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP && PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE && this.pvp_result.gameObject.activeSelf)
				{
					this.CallBackPvPNextFight(null);
				}
				else if (this.m_transPopup != null && this.m_transPopup.gameObject.activeSelf && GameStateMachine.GetState() == GameState.GameOver)
				{
					this.GotoRewardScreen(null);
				}
			}
		}
	}

	/// <summary>
	/// Opens a yes/no prompt whose answer goes to CallBackLoadNextTeam.
	/// </summary>
	private void ShowLoadNextTagTeamMsg()
	{
		this.ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, BaseScreen.GetValueText("load_next_team_title"), BaseScreen.GetValueText("load_next_team_description"), new EZValueChangedDelegate(this.CallBackLoadNextTeam));
	}

	/// <summary>
	/// Handles the second confirmation. Yes quits to the tag result screen and clears the
	/// carried-forward opponent; no or close returns to the first prompt, so the prompts repeat
	/// until the player loads a team or confirms quitting. Other button names are ignored.
	/// </summary>
	private void CallBackQuitGame(IUIObject obj)
	{
		switch (obj.name)
		{
		case "yes_button":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
			this.ClosePopUpMessage();
			this.GotoTagResultScreen(null);
			TagProgressionController.Instance.ClearCarryForwardOpponent();
			break;
		case "no_button":
		case "popup_close_btn":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
			this.ClosePopUpMessage();
			this.ShowLoadNextTagTeamMsg();
			break;
		}
	}

	/// <summary>
	/// Handles the first prompt. Yes loads the next roster team; no or close asks for confirmation
	/// through CallBackQuitGame. Both answers send a Tag_reload_PopUp event labelled with the
	/// ladder type and the fight number.
	/// </summary>
	private void CallBackLoadNextTeam(IUIObject obj)
	{
		switch (obj.name)
		{
		case "yes_button":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
			this.ClosePopUpMessage();
			this.LoadNextTeamFromRoster();
			Globals.SendRGA("Tag_reload_PopUp", TagProgressionController.Instance.SelectedLadderType.ToString().ToLower() + ".Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo, Globals.TagFightID_RGA + ".Game_Stat", "Yes", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
			break;
		case "no_button":
		case "popup_close_btn":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
			this.ClosePopUpMessage();
			this.ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, BaseScreen.GetValueText("load_next_team_double_confirm_title"), BaseScreen.GetValueText("load_next_team_double_confirm_description"), new EZValueChangedDelegate(this.CallBackQuitGame));
			Globals.SendRGA("Tag_reload_PopUp", TagProgressionController.Instance.SelectedLadderType.ToString().ToLower() + ".Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo, Globals.TagFightID_RGA + ".Game_Stat", "No", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
			break;
		}
	}

	/// <summary>
	/// Stops with an error log when the roster pointer has passed the last robot. Otherwise it
	/// saves roster health, sets the player robot list and carries the opponent forward before
	/// loading the next fight.
	/// </summary>
	public void LoadNextTeamFromRoster()
	{
		if (TagProgressionController.Instance.rosterPtr >= TagProgressionController.Instance.m_lstRosterRobots.Count)
		{
			UnityEngine.Debug.LogError("Reached to End of Roster. No robots available to load.");
			return;
		}
		TagProgressionController.Instance.AssignHelthToRosterRobots();
		TagProgressionController.Instance.SetPlayerRobotList();
		TagProgressionController.Instance.SetCarryForwardOpponent();
		Globals.gShowVersusScreen = true;
		if (Tournament.Instance.CurrentProgressedTier > 2)
		{
			Globals.eCurrLoadingType = eLoadingType.LOADING10;
		}
		else
		{
			Globals.eCurrLoadingType = eLoadingType.LOADING3;
		}
		UnityEngine.Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Fills the multi-round PvP summary with one row per robot and pauses both fighters while it
	/// is shown. Rows before m_currFightNo show recorded results; the rest show what each round
	/// would award.
	/// </summary>
	private void ShowPvPFightResult()
	{
		int robotCount = (int)PvPController.Instance.currentFightData.m_eSelectedPVPMode;
		int oppTotalRank = 0;
		UnityEngine.Color winColor = new UnityEngine.Color(0.0588f, 0.6118f, 0.1373f);
		UnityEngine.Color loseColor = new UnityEngine.Color(0.8157f, 0.0235f, 0.0745f);
		UnityEngine.Color advantageColor = new UnityEngine.Color(0.027f, 0.78f, 0.098f);
		UnityEngine.Color disadvantageColor = UnityEngine.Color.red;
		int playerWins = 0;
		int oppWins = 0;
		this.player_name.Text = PvPData.Instance.GetDisplayName(RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.userName, RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.name, RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.email).ToUpper();
		for (int i = 0; i < robotCount; i++)
		{
			UnityEngine.Texture texture = null;
			// Custom player robots use their slot snapshot and an element symbol; other robots
			// load a thumbnail by robot name and show no symbol. A null texture leaves the
			// previous image on the material.
			if (PvPController.Instance.currentFightData.selectedRobots[i].IsCustomRobot)
			{
				texture = Utility.GetRobotSnapshot(PvPController.Instance.currentFightData.selectedRobots[i].CustomRobotData.CustomRobotSlot, eSnapshotType.ICON);
				this.playerElement[i].Text = Globals.GetElementSymbol(PvPController.Instance.currentFightData.selectedRobots[i].CustomRobotData.IsAnyPartElement());
			}
			else
			{
				string path = "byor/legend_ingame_icons/" + PvPController.Instance.currentFightData.selectedRobots[i].RobotName + "_thumbnail";
				texture = (UnityEngine.Texture)AssetBundles.LoadResource(path, null, typeof(UnityEngine.Texture));
				this.playerElement[i].Text = string.Empty;
			}
			if (texture != null)
			{
				this.playerImg[i].GetComponent<UnityEngine.Renderer>().material.SetTexture("_MainTex", texture);
			}
			this.playerRank[i].Text = "*" + PvPController.Instance.currentFightData.selectedRobots[i].MyAPS.Rank;
			// Custom opponents all share one generic card image rather than a snapshot.
			if (PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].IsCustomRobot)
			{
				string path2 = "byor/robotcards/fs_opponent_card";
				texture = (UnityEngine.Texture)AssetBundles.LoadResource(path2, null, typeof(UnityEngine.Texture));
				this.oppElement[i].Text = Globals.GetElementSymbol(PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].CustomRobotData.IsAnyPartElement());
			}
			else
			{
				string path3 = "byor/legend_ingame_icons/" + PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].RobotName + "_thumbnail";
				texture = (UnityEngine.Texture)AssetBundles.LoadResource(path3, null, typeof(UnityEngine.Texture));
				this.oppElement[i].Text = string.Empty;
			}
			if (texture != null)
			{
				this.oppImg[i].GetComponent<UnityEngine.Renderer>().material.SetTexture("_MainTex", texture);
			}
			this.oppRank[i].Text = "*" + PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].MyAPS.Rank;
			// The opponent total is summed here, while the player total comes ready-made from the
			// fight data.
			oppTotalRank += PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].MyAPS.Rank;
			this.opp_name[i].Text = PvPData.Instance.GetDisplayName(PvPController.Instance.sortedUser[PvPController.Instance.selectedOppSlot][i].userName, PvPController.Instance.sortedUser[PvPController.Instance.selectedOppSlot][i].name, PvPController.Instance.sortedUser[PvPController.Instance.selectedOppSlot][i].email).ToUpper();
			// Played rounds colour the winner's background green and the loser's red. Points show
			// only if the player won the round, and steel follows the recorded result. Example:
			// results [1, 0] give one win each, the first round's score and 0 points for the
			// second.
			if (i < PvPController.Instance.currentFightData.m_currFightNo)
			{
				this.playerBg[i].gameObject.SetActive(true);
				this.playerBg[i].SetColor((PvPController.Instance.currentFightData.m_listResult[i] != 1) ? loseColor : winColor);
				this.oppBg[i].gameObject.SetActive(true);
				this.oppBg[i].SetColor((PvPController.Instance.currentFightData.m_listResult[i] != 0) ? loseColor : winColor);
				this.selection[i].gameObject.SetActive(false);
				this.points_val[i].Text = BaseScreen.GetValueText("points_text") + " : " + ((PvPController.Instance.currentFightData.m_listResult[i] != 1) ? 0 : PvPController.Instance.currentFightData.m_listScore[i]);
				this.steel_val[i].Text = BaseScreen.GetValueText("steel_txt") + " : " + PvPController.Instance.GetFightSteel(PvPController.Instance.difficultyArray[PvPController.Instance.selectedOppSlot], i, PvPController.Instance.currentFightData.m_listResult[i] == 1);
				if (PvPController.Instance.currentFightData.m_listResult[i] == 1)
				{
					playerWins++;
				}
				else
				{
					oppWins++;
				}
			}
			else
			{
				// Unplayed rounds hide the backgrounds and highlight only the next round. They
				// show the full score and the steel a win would bring.
				this.playerBg[i].gameObject.SetActive(false);
				this.oppBg[i].gameObject.SetActive(false);
				this.selection[i].gameObject.SetActive(i == PvPController.Instance.currentFightData.m_currFightNo);
				this.points_val[i].Text = BaseScreen.GetValueText("points_text") + " : " + PvPController.Instance.currentFightData.m_listScore[i];
				this.steel_val[i].Text = BaseScreen.GetValueText("steel_txt") + " : " + PvPController.Instance.GetFightSteel(PvPController.Instance.difficultyArray[PvPController.Instance.selectedOppSlot], i, true);
			}
			// Two damage percentages decide the arrows. If either is zero, both arrows are hidden.
			// Otherwise a positive value shows a green arrow at 0 degrees, and any other value
			// shows a red arrow turned 180 degrees.
			float[] damagePercent = RPSsystem.Instance.GetRPSDamagePercent(PvPController.Instance.currentFightData.selectedRobots[i], PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i]);
			if (damagePercent[0] == 0f || damagePercent[1] == 0f)
			{
				this.playerArrow[i].gameObject.SetActive(false);
				this.oppArrow[i].gameObject.SetActive(false);
			}
			else
			{
				this.playerArrow[i].gameObject.SetActive(true);
				this.oppArrow[i].gameObject.SetActive(true);
				this.playerArrow[i].SetColor((damagePercent[0] > 0f) ? advantageColor : disadvantageColor);
				this.oppArrow[i].SetColor((damagePercent[1] > 0f) ? advantageColor : disadvantageColor);
				this.playerArrow[i].transform.localEulerAngles = ((damagePercent[0] > 0f) ? new UnityEngine.Vector3(0f, 0f, 0f) : new UnityEngine.Vector3(0f, 0f, 180f));
				this.oppArrow[i].transform.localEulerAngles = ((damagePercent[1] > 0f) ? new UnityEngine.Vector3(0f, 0f, 0f) : new UnityEngine.Vector3(0f, 0f, 180f));
			}
			// Without a mod, the player's mod slot is hidden, though the icon for no mod is still
			// fetched and applied.
			UnityEngine.Texture playerModIcon = null;
			if (PvPController.Instance.currentFightData.selectedRobots[i].m_objModValues != null)
			{
				playerModIcon = Utility.GetModIcon(PvPController.Instance.currentFightData.selectedRobots[i].m_objModValues.m_eMod, PvPController.Instance.currentFightData.selectedRobots[i].m_objModValues.m_ePotency);
				this.playerMod[i].parent.gameObject.SetActive(true);
			}
			else
			{
				playerModIcon = Utility.GetModIcon(eMods.NONE, ePotency.POTENCY_1);
				this.playerMod[i].parent.gameObject.SetActive(false);
			}
			if (playerModIcon != null)
			{
				this.playerMod[i].GetComponent<UnityEngine.Renderer>().material.SetTexture("_MainTex", playerModIcon);
			}
			// Without a mod, the opponent's slot is hidden and keeps its old texture.
			UnityEngine.Texture oppModIcon = null;
			if (PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].m_objModValues != null)
			{
				this.oppMod[i].parent.gameObject.SetActive(true);
				oppModIcon = Utility.GetModIcon(PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].m_objModValues.m_eMod, PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].m_objModValues.m_ePotency);
			}
			else
			{
				this.oppMod[i].parent.gameObject.SetActive(false);
			}
			if (oppModIcon != null)
			{
				this.oppMod[i].GetComponent<UnityEngine.Renderer>().material.SetTexture("_MainTex", oppModIcon);
			}
		}
		this.player_total_rank.Text = "*" + PvPController.Instance.currentFightData.playerTotalRank;
		this.opp_total_rank.Text = "*" + oppTotalRank;
		this.player_won_count.Text = string.Empty + playerWins;
		this.opp_won_count.Text = string.Empty + oppWins;
		// Both fighters stay paused while the summary waits for the next-round button or the back
		// key.
		this.m_objInGameControllerHandle.m_objInitGame.m_ppPlayerRef.m_bIsPaused = true;
		this.m_objInGameControllerHandle.m_objInitGame.m_ppOpponentRef.m_bIsPaused = true;
	}

	/// <summary>
	/// Starts the next PvP round. GotoPVPResultScreen has already incremented m_currFightNo, so it
	/// now indexes the next pair of robots.
	/// </summary>
	private void CallBackPvPNextFight(IUIObject obj)
	{
		Globals.playerRobot = PvPController.Instance.currentFightData.selectedRobots[PvPController.Instance.currentFightData.m_currFightNo];
		Globals.opponentRobot = PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][PvPController.Instance.currentFightData.m_currFightNo];
		FightAnalysisData.Instance.FightModePlayed = eGameModes.PVP;
		// The tier check below replaces LOADING2, so the loading type used depends only on the
		// tier.
		Globals.eCurrLoadingType = eLoadingType.LOADING2;
		Globals.aiRipOffLevel = eRipOffLevel.Low;
		// The critical damage file is set and read before the fight scene loads.
		FightAnalysisData.Instance.CriticalDamageFileName = "critical_damage/critical_damage_LE.txt";
		CriticalDamageSystem.Instance.ReadCriticalDamageData(FightAnalysisData.Instance.CriticalDamageFileName);
		Globals.gShowVersusScreen = true;
		if (Tournament.Instance.CurrentProgressedTier > 2)
		{
			Globals.eCurrLoadingType = eLoadingType.LOADING10;
		}
		else
		{
			Globals.eCurrLoadingType = eLoadingType.LOADING3;
		}
		UnityEngine.Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Builds an opponent named "zeus" with DEFAGG behaviour that copies the given robot's base
	/// APS, eSpLevel and RobotAbility.
	/// </summary>
	public RobotInfo GetOpponentRobot(RobotInfo playerRobot)
	{
		RobotInfo opponentRobot = new RobotInfo("zeus");
		opponentRobot.m_objRobotInfo.m_eBehavior = eRobotBehavior.DEFAGG;
		opponentRobot.SetBaseAps(playerRobot.MyAPS);
		opponentRobot.eSpLevel = playerRobot.eSpLevel;
		opponentRobot.RobotAbility = playerRobot.RobotAbility;
		return opponentRobot;
	}
}
