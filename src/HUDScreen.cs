/*
 * Drives the in-fight heads-up display: the match timer, low-health warnings, battle-meter glow
 * and spark effects, mod and tinker-buff icons, ability widgets, PvP names and, in tag mode, the
 * row of team icons used to swap robots. Start calls GetAllHandler and then InitScreen, and that
 * order matters: GetAllHandler looks up every widget by its hierarchy name, and InitScreen, Update
 * and every public method then use those references. Each frame, Update runs the console
 * double-tap window, then UpdateTimer, then the low-health check. The timer counts down from a
 * time limit in ladder mode and otherwise counts up from m_MatchStartTime on the real-time clock;
 * PauseButtonClicked and SetTagCarryForwrdTime shift that start mark. In tag mode the parallel
 * per-slot arrays (icons, health, cooldown, death cross, element, advantage toggle) share one slot
 * index, and SwapButton animates icons and moves currentPlayerIndex or currentOpponentIndex.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Several IScreen members below (UpdateScreen, ShowPanel, HidePanel, GetBackScreenName) have empty
/// or constant bodies; the screen's behaviour lives in Start, Update and the public HUD methods.
/// </summary>
public class HUDScreen : BaseScreen , IScreen {
	
	#region Private Variables
	private InGameController		m_objInGameControllerHandle;
	
	private Transform				m_transLeftBar;
	private Transform				m_transRightBar;
    private Transform				m_transPauseButton;
    private Transform               m_transPauseButtonBlink;

	private UIButton				m_objButtonLeftBar;
	private UIButton				m_objButtonRightBar;
	private UIButton				m_objButtonPause;
	
	/// <summary>
	/// Double-tap state for the hidden console: set by the first tap in EnableConsole and cleared
	/// by Update once ConsoleDoubleTapTimer runs below zero.
	/// </summary>
	private bool					bConsoleButtonPressed;
	private const float				ConsoleDoubleTapDuration = 0.5f;
	private float					ConsoleDoubleTapTimer;
	
	private UserInputController		hPlayerInputcontroller;
	
	private Transform				lt_hudrobot;
	private Transform				rt_hudrobot;
	
	private Transform 				m_transPlayertinkerbuff;
	private Transform				m_transOpponenttinkerbuff;

    public UIButton                  m_PlayerBattleMeter_GlowEffect;
    public UIButton                  m_OppBattleMeter_GlowEffect;
	private Transform				m_transPlayerSpecialMove3ParticlEffect;	
	private Transform				m_transOppSpecialMove3ParticlEffect;
	
	private Transform               m_transPlayerHUDSparkEffect;
    private Transform               m_transOpponentHUDSparkEffect;
	private Transform               m_transPlayerHealthBar;
    private Transform               m_transOpponentHealthBar;
    private Transform               m_transPlayerBG;
    private Transform               m_transOpponentBG;
	
	private UIProgressBar           m_objPlayerHealthBar;
    private UIProgressBar           m_objOpponentHealthBar;
    private UIProgressBar           m_objPlayerBG;
    private UIProgressBar           m_objOpponentBG;

    /// <summary>
    /// Default timer tint, restored whenever the ladder countdown is above the 6 second warning or
    /// has run out.
    /// </summary>
    private Color                   timerColor = new Color(0.137f, 1, 1f);
	/// <summary>
	/// When true, UpdateTimer still redraws the labels but neither advances nor counts down the
	/// timer, and it skips the tag-mode fight-time increment.
	/// </summary>
	public bool                     pauseTimer = false;
    /// <summary>
    /// Blink phase for the last seconds of a ladder countdown; false hides all three timer labels
    /// for that frame.
    /// </summary>
    private bool                    showTime = true;
	public SpriteText               m_objTimer_text_left;
	public SpriteText               m_objTimer_text_right;
	public SpriteText               m_objTimer_text_middle;
	/// <summary>
	/// Ladder mode holds the remaining seconds here; other modes hold the seconds elapsed since
	/// m_MatchStartTime.
	/// </summary>
	private float                   m_objMatchTimer;

    /// <summary>
    /// A nonzero value marks a pause begun at that realtimeSinceStartup; UpdateTimer consumes it
    /// and resets it to 0.
    /// </summary>
    public float m_PauseStartTime { get; set; }
    public float m_MatchStartTime { get; set; }

	/// <summary>
	/// Static, so the index survives across HUD instances; ShowScreen overwrites it only when given
	/// a nonzero value.
	/// </summary>
	private static int				m_iIndex = 0;
    private static int              m_iSubIndex = 0;
	
	/// <summary>
	/// Seconds accumulated within the current one-second blink cycle of the ladder countdown
	/// warning.
	/// </summary>
	private float					timeCnt = 0f;
	/// <summary>
	/// Latch so ShowLowHealthIndicator fires once per entry into the low band instead of every
	/// frame; HideLowHealthIndicator clears it.
	/// </summary>
	public bool 					isLowHealthActivated = false;
	
	private UIButton				m_objLeftSideLowhealth;
	private SpriteText 				m_objLeftLowHealth_txt;
	private UIButton				m_objLeft_SP_2_Locked;
	private UIButton 				m_objLeft_SP_3_Locked;
	
	private UIButton				m_objRightSideLowhealth;
	private SpriteText 				m_objRightLowHealth_txt;
	private UIButton				m_objRight_SP_2_Locked;
	private UIButton 				m_objRight_SP_3_Locked;

    private eBuff                   m_currentBuff = eBuff.INVALID;
    private eBuff                   m_opponentCurrentBuff = eBuff.INVALID;
	
	/// <summary>
	/// Tag-mode arrays are parallel and indexed by team slot; they are sized from the team lists in
	/// GetAllHandler and stay null outside tag mode.
	/// </summary>
	private UIButton[]				playerIcons;
	private UIProgressBar[]			playerCooldownProgress;
	private UIButton[]				playerDead;
	private UIButton[]				playerSwapButtons;
	private TweenProgressFill[]		playerCooldownTween;
	
	private UIButton[]				opponentIcons;
	private UIProgressBar[]			opponentCooldownProgress;
	private UIButton[]				opponentDead;
	
	private UIProgressBar[] 		playerHealth;
	private UIProgressBar[]			opponentHealth;
	
	private SpriteText[] 			playerElement;
	private SpriteText[] 			opponentElement;
	
	private UIStateToggleBtn[] 		player_rps_adv;
	private UIStateToggleBtn[] 		opponent_rps_adv;
	
	private Transform				transAbility;
	private Transform				transLastStand;
	private Transform				transSecondWind;
	private UIRadioBtn				btnInvincibleAbilityState;
	private UIProgressBar			abilityProgress;
	private SpriteText 				abilityScore;
	private UIButton				m_btnPlayerModIcon;
	private UIButton				m_btnOppModIncon;
	
	private UIButton				m_btnPlayerName;
	private UIButton				m_btnOppName;


    /// <summary>
    /// Duration given to each waiting robot's cooldown tween after a player swap; set through
    /// SetSwapLockTimer and 0 until then.
    /// </summary>
    private float                   PLAYER_FINAL_SWAP_LOCK_SEC = 0f;

    /// <summary>
    /// Slot of the robot currently fighting for each side; SwapButton updates it, and
    /// InitRobotSwapBtns and ChangePlayerButtonAlpha use it to treat that slot differently.
    /// </summary>
    private int                     currentPlayerIndex = 0;
    private int                     currentOpponentIndex = 0;
	#endregion Private Variables

	#region UnityEngine
	
	// Use this for initialization
	void Start () 
	{
		// GetAllHandler must run before InitScreen, because InitScreen uses the button, effect and
		// icon references it fills.
		base.Start();
		GetAllHandler();
		InitScreen();

        m_objTimer_text_middle.Text = ":";
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Console double-tap window: after a first tap this counts down from 0.5 s and disarms at
		// zero, so a second tap must arrive in that span.
		if (bConsoleButtonPressed)
		{
			ConsoleDoubleTapTimer -= Time.deltaTime;
			if (ConsoleDoubleTapTimer < 0)
			{
				bConsoleButtonPressed = false;
				ConsoleDoubleTapTimer = 0.0f;
			}
		}
		UpdateTimer();


        // A value of exactly 0 counts as out of the low band, so the warning disappears on a
        // knockout; for example 0.15 shows it once, and 0 or 0.5 hides it. Hiding runs on every
        // frame outside the band.
        if (m_objPlayerHealthBar.Value > 0.2f || m_objPlayerHealthBar.Value == 0)
		{
			HideLowHealthIndicator();
		}
		else if (!isLowHealthActivated && m_objPlayerHealthBar.Value <= 0.2f)
		{
			isLowHealthActivated = true;
			ShowLowHealthIndicator();
		}
	}
	
	/// <summary>
	/// Redraws the labels from the current counter first, then applies the pause correction, then
	/// advances the counter, so the labels show the previous frame's value.
	/// </summary>
	void UpdateTimer()
	{
        // Ladder shows the right label only, with two Utility formatters joined by "."; other
        // modes split the value into a left and a right part with ":" in the middle label.
        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.LADDER)
        {
            m_objTimer_text_left.Text = string.Empty;
            m_objTimer_text_right.Text = Utility.getTimeInSecFormat(m_objMatchTimer) + "." + Utility.getTimeMil(m_objMatchTimer);
        }
        else
        {
            m_objTimer_text_left.Text = Utility.getTimeMin(m_objMatchTimer);
            m_objTimer_text_right.Text = Utility.getTimeSec(m_objMatchTimer);
        }
        m_objTimer_text_middle.Text = ":";

        // Moves the start mark forward by the paused span so count-up mode skips it; e.g. start
        // 10, paused at 40, resumed at 55 gives start 25, so at 60 the timer reads 35 rather than
        // 50.
        if (m_PauseStartTime > 0)
        {
            m_MatchStartTime += Time.realtimeSinceStartup - m_PauseStartTime;
            m_PauseStartTime = 0;
        }

		if(!pauseTimer)
		{
            if (FightAnalysisData.Instance.FightModePlayed == eGameModes.LADDER)
            {
                // Countdown runs on Time.deltaTime, so it follows Time.timeScale, while the
                // count-up branch below uses unscaled realtimeSinceStartup.
                if (m_objMatchTimer > 0)
                {
                    m_objMatchTimer -= Time.deltaTime;

                    // At 6 s or less all labels turn red and blink on a one-second cycle: visible
                    // for the first 0.75 s, hidden from 0.75 to 1 s, then the timeout sound plays
                    // and the cycle restarts.
                    if (m_objMatchTimer <= 6f)
                    {
                        m_objTimer_text_left.color = Color.red;
                        m_objTimer_text_right.color = Color.red;
                        m_objTimer_text_middle.color = Color.red;

                        // The pause-button blink object is switched on and off in step with the
                        // label blink.
                        if (timeCnt < 0.75f)
                        {
                            showTime = true;
                            m_transPauseButtonBlink.gameObject.SetActive(true);
                        }
                        else if (timeCnt > 0.75f && timeCnt < 1f)
                        {
                            showTime = false;
                            m_transPauseButtonBlink.gameObject.SetActive(false);
                        }
                        else if (timeCnt >= 1f)
                        {
                            SoundMangerHandle.PlaySound(SoundEffect.Timeout);
                            m_transPauseButtonBlink.gameObject.SetActive(true);
                            showTime = true;
                            timeCnt = 0f;
                        }
                        timeCnt += Time.deltaTime;
                    }
                    else
                    {
                        m_transPauseButtonBlink.gameObject.SetActive(false);
                        m_objTimer_text_left.color = timerColor;
                        m_objTimer_text_right.color = timerColor;
                        m_objTimer_text_middle.color = timerColor;
                    }
                }
                else
                {
                    // Reached once the countdown is at or below zero: colours are restored, the
                    // value is clamped to 0, and time-up is reported to the in-game controller.
                    // These calls repeat on each unpaused frame while the counter stays at zero.
                    m_transPauseButtonBlink.gameObject.SetActive(false);
                    m_objTimer_text_left.color = timerColor;
                    m_objTimer_text_right.color = timerColor;
                    m_objTimer_text_middle.color = timerColor;
                    showTime = true;
                    m_objMatchTimer = 0f;
                    m_objInGameControllerHandle.MatchTimeUp();
                    m_objInGameControllerHandle.GameEventsScreenHandle.StopSpecialMoveTapping();
                }

                // Applies the blink phase chosen above to all three labels.
                if (showTime)
                {
                    m_objTimer_text_left.gameObject.SetActive(true);
                    m_objTimer_text_right.gameObject.SetActive(true);
                    m_objTimer_text_middle.gameObject.SetActive(true);
                }
                else
                {
                    m_objTimer_text_left.gameObject.SetActive(false);
                    m_objTimer_text_right.gameObject.SetActive(false);
                    m_objTimer_text_middle.gameObject.SetActive(false);
                }

                // In ladder mode the left and middle labels are hidden anyway, and the right label
                // is moved to x = 0, keeping y and z.
                if (FightAnalysisData.Instance.FightModePlayed == eGameModes.LADDER)
                {
                    m_objTimer_text_left.gameObject.SetActive(false);
                    m_objTimer_text_middle.gameObject.SetActive(false);
                    m_objTimer_text_right.transform.localPosition = new Vector3(0, m_objTimer_text_right.transform.localPosition.y, m_objTimer_text_right.transform.localPosition.z);
                }
            }
            else
            {
                // Count-up: elapsed real time since m_MatchStartTime. With the start mark still 0
                // from InitScreen, this equals the time since application start until
                // SetTimertoZero is called.
                m_objMatchTimer = Time.realtimeSinceStartup - m_MatchStartTime;
            }
            if (Globals.isTagMode)
            {
                // Adds this frame's scaled time to the fight time of whichever tag robot is active
                // now, so a swap moves the credit to the new robot from the next frame.
                FightAnalysisData.Instance.IncrementPlayerFirghtTime(TagTeamController.GetInstance().GetCurrentPlayerIndex(), Time.deltaTime);
            }
		}

	}

    /// <summary>
    /// Restarts the count-up timer from now; it does not affect the ladder countdown stored in
    /// m_objMatchTimer.
    /// </summary>
    public void SetTimertoZero()
    {
        m_MatchStartTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Carries a finished tag match's time into the next one by moving the start mark back. For
    /// example, start set to 100 by SetTimertoZero and a carried end time of 30 give start 70, so
    /// the timer reads 30 at 100. SetTimertoZero must come first, since it overwrites the start
    /// mark.
    /// </summary>
    public void SetTagCarryForwrdTime()
    {
        if (Globals.isTagMode)
        {
            if (TagProgressionController.Instance.TagMatchEndTime > 0)
            {
                m_MatchStartTime -= TagProgressionController.Instance.TagMatchEndTime;
                TagProgressionController.Instance.TagMatchEndTime = 0;
            }
        }
    }
    /// <summary>
    /// Returns the same counter as GetMatchTimer; a tag caller can store it as the carried time
    /// that SetTagCarryForwrdTime later subtracts.
    /// </summary>
    public float GetTagMatchEndTime()
    {
        return m_objMatchTimer;
    }
	#endregion UnityEngine
	
    #region Public Functions

    /// <summary>
    /// Resolves every widget by name under m_LT, m_RT, m_CT, m_LM and m_RM and leaves the optional
    /// effects hidden. Any missing name makes the following GetComponent or SetActive call fail, so
    /// the names must match the prefab hierarchy.
    /// </summary>
    public void GetAllHandler()
    {
        m_objInGameControllerHandle = GameObject.Find("ingame_menu").GetComponent<InGameController>();

        m_transLeftBar = Utility.FindTransform(m_LT, "LeftBar");
        m_transRightBar = Utility.FindTransform(m_RT, "RightBar");
        m_transPauseButton = Utility.FindTransform(m_CT, "PauseButton");
        m_transPauseButtonBlink = Utility.FindTransform(m_CT, "PauseButtonBlink");
        // The blink overlay starts hidden; only the ladder countdown warning in UpdateTimer turns
        // it on.
        m_transPauseButtonBlink.gameObject.SetActive(false);
        m_objButtonLeftBar = m_transLeftBar.GetComponent<UIButton>();
        m_objButtonRightBar = m_transRightBar.GetComponent<UIButton>();
        m_objButtonPause = m_transPauseButton.GetComponent<UIButton>();

        lt_hudrobot = Utility.FindTransform(m_transLeftBar, "hudrobot_decal");
        rt_hudrobot = Utility.FindTransform(m_transRightBar, "hudrobot_decal");



        // Both tag icon groups are looked up in every mode, so the non-tag branch below can hide
        // them.
        Transform lt_tagHudRobotParent = Utility.FindTransform(m_transLeftBar, "tag_hudrobot");

        Transform rt_tagHudRobotParent = Utility.FindTransform(m_transRightBar, "tag_hudrobot");

        m_btnPlayerName = m_transLeftBar.Find("player_name_bg").GetComponent<UIButton>();
        m_btnOppName    = m_transRightBar.Find("opp_name_bg").GetComponent<UIButton>();

        transAbility = m_CT.Find("ability");
        transLastStand = transAbility.Find("last_stand");
        transSecondWind = transAbility.Find("second_wind");
        abilityProgress = transAbility.Find("last_stand/last_stand_progress").GetComponent<UIProgressBar>();
        abilityScore = transAbility.Find("second_wind/second_wind_image/score_bg/score_text").GetComponent<SpriteText>();
        btnInvincibleAbilityState = transAbility.Find("second_wind/second_wind_image/score_bg/achieved_state").GetComponent<UIRadioBtn>();
        // The second-wind widget starts unachieved and with no score, the same reset
        // SetAbilityActive applies for SECOND_WIND.
        btnInvincibleAbilityState.Value = false;
        abilityScore.Text = string.Empty;

        m_btnPlayerModIcon = m_CT.Find("player_mod_icon").GetComponent<UIButton>();
        m_btnOppModIncon = m_CT.Find("opp_mod_icon").GetComponent<UIButton>();


        // Tag mode replaces the single robot decals with per-slot icons and centres the ability
        // widget horizontally.
        if (Globals.isTagMode)
        {
            transAbility.localPosition = new Vector3(0, transAbility.localPosition.y, transAbility.localPosition.z);

            lt_hudrobot.parent.gameObject.SetActive(false);
            rt_hudrobot.parent.gameObject.SetActive(false);

            List<RobotData> playerTeamList = TagTeamController.GetInstance().GetPlayerList();
            List<RobotData> opponentTeamList = TagTeamController.GetInstance().GetOpponentList();

            playerIcons = new UIButton[playerTeamList.Count];
            playerHealth = new UIProgressBar[playerTeamList.Count];
            playerCooldownProgress = new UIProgressBar[playerTeamList.Count];
            playerDead = new UIButton[playerTeamList.Count];
            playerCooldownTween = new TweenProgressFill[playerTeamList.Count];
            playerSwapButtons = new UIButton[playerTeamList.Count];
            playerElement = new SpriteText[playerTeamList.Count];
            player_rps_adv = new UIStateToggleBtn[playerTeamList.Count];
            // Loops over every prefab slot up to MAX_PLAYERS_IN_EACH_TEAM but fills only slots
            // below the team size and hides the rest; with a maximum of 3 and a team of 2, slot 2
            // is hidden and the arrays have length 2.
            for (int i = 0; i < Globals.MAX_PLAYERS_IN_EACH_TEAM; i++)
            {
                if (i < playerTeamList.Count)
                {
                    playerIcons[i] = Utility.FindTransform(lt_tagHudRobotParent, "hudrobot_decal_" + i).GetComponent<UIButton>();
                    // Renames the icon to the robot's name, because HudRobotSetDecal2D picks the
                    // texture from the object's name.
                    playerIcons[i].gameObject.name = playerTeamList[i].m_objRobotInfo.RobotName;
                    playerSwapButtons[i] = Utility.FindTransform(playerIcons[i].transform, "hudrobot_frame_" + i).GetComponent<UIButton>();
                    // The frame child, not the icon, receives the tap; PlayerRobotSwapBtnPressed
                    // reads the slot from this frame's "hudrobot_frame_N" name.
                    playerSwapButtons[i].SetValueChangedDelegate(PlayerRobotSwapBtnPressed);
                    playerHealth[i] = Utility.FindTransform(playerIcons[i].transform, "health_bar").GetComponent<UIProgressBar>();
                    playerCooldownProgress[i] = Utility.FindTransform(playerIcons[i].transform, "cooldown_progressbar").GetComponent<UIProgressBar>();
                    playerCooldownTween[i] = Utility.FindTransform(playerIcons[i].transform, "cooldown_progressbar").GetComponent<TweenProgressFill>();
                    // Rewinds the cooldown fill so that SwapButton later plays it from the start.
                    playerCooldownTween[i].ResetToBeginning();
                    playerDead[i] = Utility.FindTransform(playerIcons[i].transform, "cross").GetComponent<UIButton>();
                    playerCooldownProgress[i].gameObject.SetActive(false);
                    playerDead[i].gameObject.SetActive(false);
                    playerElement[i] = Utility.FindTransform(playerIcons[i].transform, "element_type").GetComponent<SpriteText>();
                    player_rps_adv[i] = Utility.FindTransform(playerIcons[i].transform, "rps_adv").GetComponent<UIStateToggleBtn>();

                }
                else
                {
                    Utility.FindTransform(lt_tagHudRobotParent, "hudrobot_decal_" + i).gameObject.SetActive(false);
                }
            }

            // The opponent row mirrors the player row but has no swap buttons or cooldown tweens,
            // since only the player swaps by touch here.
            opponentIcons = new UIButton[opponentTeamList.Count];
            opponentHealth = new UIProgressBar[opponentTeamList.Count];
            opponentCooldownProgress = new UIProgressBar[opponentTeamList.Count];
            opponentDead = new UIButton[opponentTeamList.Count];
            opponentElement = new SpriteText[opponentTeamList.Count];
            opponent_rps_adv = new UIStateToggleBtn[opponentTeamList.Count];
            for (int i = 0; i < Globals.MAX_PLAYERS_IN_EACH_TEAM; i++)
            {
                if (i < opponentTeamList.Count)
                {
                    opponentIcons[i] = Utility.FindTransform(rt_tagHudRobotParent, "hudrobot_decal_" + i).GetComponent<UIButton>();
                    opponentIcons[i].gameObject.name = opponentTeamList[i].m_objRobotInfo.RobotName;
                    opponentHealth[i] = Utility.FindTransform(opponentIcons[i].transform, "health_bar").GetComponent<UIProgressBar>();
                    opponentCooldownProgress[i] = Utility.FindTransform(opponentIcons[i].transform, "cooldown_progressbar").GetComponent<UIProgressBar>();
                    opponentDead[i] = Utility.FindTransform(opponentIcons[i].transform, "cross").GetComponent<UIButton>();
                    opponentCooldownProgress[i].gameObject.SetActive(false);
                    opponentDead[i].gameObject.SetActive(false);
                    opponentElement[i] = Utility.FindTransform(opponentIcons[i].transform, "element_type").GetComponent<SpriteText>();
                    opponent_rps_adv[i] = Utility.FindTransform(opponentIcons[i].transform, "rps_adv").GetComponent<UIStateToggleBtn>();
                }
                else
                {
                    Utility.FindTransform(rt_tagHudRobotParent, "hudrobot_decal_" + i).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            lt_tagHudRobotParent.gameObject.SetActive(false);
            rt_tagHudRobotParent.gameObject.SetActive(false);
        }

        m_transPlayertinkerbuff = m_transLeftBar.Find("tinkerbuff");
        m_transOpponenttinkerbuff = m_transRightBar.Find("tinkerbuff");

        m_objTimer_text_left = m_transPauseButton.Find("timer_value_left").GetComponent<SpriteText>();
        m_objTimer_text_middle = m_transPauseButton.Find("timer_value_middle").GetComponent<SpriteText>();
        m_objTimer_text_right = m_transPauseButton.Find("timer_value_right").GetComponent<SpriteText>();

        // Finds the player's input component by the object name "Player_" plus the robot name;
        // SPMoveButtonPressed sets its special-move flag.
        hPlayerInputcontroller = GameObject.Find("Player_" + Globals.playerRobot.RobotName).GetComponent<UserInputController>();

        m_PlayerBattleMeter_GlowEffect = Utility.FindTransform(m_LT, "battlemeter_anim").GetComponent<UIButton>();
        m_OppBattleMeter_GlowEffect = Utility.FindTransform(m_RT, "battlemeter_anim").GetComponent<UIButton>();
        m_PlayerBattleMeter_GlowEffect.gameObject.SetActive(false);
        m_OppBattleMeter_GlowEffect.gameObject.SetActive(false);

        m_transPlayerHUDSparkEffect = Utility.FindTransform(m_transLeftBar, "SP_QT");
        m_transOpponentHUDSparkEffect = Utility.FindTransform(m_transRightBar, "SP_QT");

        m_transPlayerHealthBar = Utility.FindTransform(m_transLeftBar, "healthbar");
        m_transOpponentHealthBar = Utility.FindTransform(m_transRightBar, "healthbar");

        m_transPlayerBG = Utility.FindTransform(m_transLeftBar, "battlemeter");
        m_transOpponentBG = Utility.FindTransform(m_transRightBar, "battlemeter");

        m_objPlayerHealthBar = m_transPlayerHealthBar.GetComponent<UIProgressBar> ();
        m_objOpponentHealthBar = m_transOpponentHealthBar.GetComponent<UIProgressBar> ();

        m_objPlayerBG = m_transPlayerBG.GetComponent<UIProgressBar>();
        m_objOpponentBG = m_transOpponentBG.GetComponent<UIProgressBar>();

        // Low-health overlays and text start hidden; Update's health check switches the overlays.
        m_objLeftSideLowhealth = Utility.FindTransform(m_LM, "low_health").GetComponent<UIButton>();
        m_objRightSideLowhealth = Utility.FindTransform(m_RM, "low_health").GetComponent<UIButton>();

        m_objLeftLowHealth_txt = Utility.FindTransform(m_LT, "hud_low_health_txt").GetComponent<SpriteText>();
        m_objRightLowHealth_txt = Utility.FindTransform(m_RT, "hud_low_health_txt").GetComponent<SpriteText>();

        m_objLeftSideLowhealth.gameObject.SetActive(false);
        m_objRightSideLowhealth.gameObject.SetActive(false);
        m_objLeftLowHealth_txt.gameObject.SetActive(false);
        m_objRightLowHealth_txt.gameObject.SetActive(false);

        m_objLeft_SP_2_Locked = Utility.FindTransform(m_LT, "sp_locked_2").GetComponent<UIButton>();
        m_objLeft_SP_3_Locked = Utility.FindTransform(m_LT, "sp_locked_3").GetComponent<UIButton>();

        m_objRight_SP_2_Locked = Utility.FindTransform(m_RT, "sp_locked_2").GetComponent<UIButton>();
        m_objRight_SP_3_Locked = Utility.FindTransform(m_RT, "sp_locked_3").GetComponent<UIButton>();
    }

    /// <summary>
    /// Same value as the MatchTimer property getter; the setter lets a caller replace the remaining
    /// or elapsed time directly.
    /// </summary>
    public float GetMatchTimer()
    {
        return m_objMatchTimer;
    }

    public float MatchTimer
    {
        set
        {
            m_objMatchTimer = value;
        }
        get
        {
            return m_objMatchTimer;
        }
    }
	
	/// <summary>
	/// Hooks the right bar as the console double-tap target and the pause button, hides effects,
	/// applies robot thumbnails and arms the timer: the ladder countdown starts at the fight's time
	/// limit, and other modes start at 0.
	/// </summary>
	public void InitScreen()
	{

        m_objButtonRightBar.SetValueChangedDelegate(EnableConsole);
        m_objButtonPause.SetValueChangedDelegate(PauseButtonClicked);

        m_OppBattleMeter_GlowEffect.gameObject.SetActive(false);
        m_transPlayerHUDSparkEffect.gameObject.SetActive(false);
        m_transOpponentHUDSparkEffect.gameObject.SetActive(false);
		
		SetAbilityActive(false);
		
		if(Globals.isTagMode)
		{
			// Icons were renamed to robot names in GetAllHandler, so the decal lookup here finds
			// each robot's thumbnail.
			for(int i =0; i<playerIcons.Length; i++)
			{
				HudRobotSetDecal2D(playerIcons[i].transform, ePlayerType.USER_ROBOT, eCustomizationDecal.Base);
			}
			for(int i =0; i<opponentIcons.Length; i++)
			{
				HudRobotSetDecal2D(opponentIcons[i].transform, ePlayerType.OPPONENT_ROBOT, eCustomizationDecal.Base);
			}
		}
		else
		{
			lt_hudrobot.gameObject.name = Globals.playerRobot.RobotName;
        	rt_hudrobot.gameObject.name = Globals.opponentRobot.RobotName;
			HudRobotSetDecal2D(lt_hudrobot, ePlayerType.USER_ROBOT, eCustomizationDecal.Base);
			HudRobotSetDecal2D(rt_hudrobot, ePlayerType.OPPONENT_ROBOT, eCustomizationDecal.Base);
		}


        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.LADDER)
        {
            m_objMatchTimer = FightAnalysisData.Instance.TimeLimit;
        }
        else
        {
            m_objMatchTimer = 0;
        }
		
		UpdateMod();
        // Clears both time marks, so any pause recorded before this call is dropped.
        m_PauseStartTime = 0;
        m_MatchStartTime = 0;
	}
	
	/// <summary>
	/// Zero arguments keep the static index and sub-index from an earlier call. Each show re-reads
	/// the tinker buffs, the special-move lock icons and the PvP names.
	/// </summary>
	public void ShowScreen(int index = 0, int subIndex = 0) 
	{
	    if (0 != index)
	    {
	        m_iIndex = index;
	    }
        if (0 != subIndex)
        {
            m_iSubIndex = subIndex;
        }
		transform.gameObject.SetActive(true);
		
		//Check for player and opponent Tinker buff
		getPlayerBuff();
		getOpponentBuff();
		HideSpMovesUnlocked();
		UpdatePvPNames();
	}
	
	/// <summary>
	/// Mod icons appear only in PvP; a robot without mod values or without a resolvable icon
	/// texture has its icon hidden. INCREASE_LP_DMG starts with a progress label "0/" plus its
	/// parameter, e.g. "0/5".
	/// </summary>
	private void UpdateMod()
	{
		if(FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP)
		{
			m_btnPlayerModIcon.Text = string.Empty;
			m_btnOppModIncon.Text = string.Empty;

            if(Globals.playerRobot.m_objModValues != null && Globals.playerRobot.m_objModValues.m_eMod != eMods.NONE)
			{
				Texture2D myTexture = Utility.GetModIcon(Globals.playerRobot.m_objModValues.m_eMod,Globals.playerRobot.m_objModValues.m_ePotency);
				if(myTexture != null)
				{
					m_btnPlayerModIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", myTexture);
					if (Globals.playerRobot.m_objModValues.m_eMod == eMods.INCREASE_LP_DMG)
					{
						m_btnPlayerModIcon.Text = "0/" + Globals.playerRobot.m_objModValues.m_iParam1;
					}
				}
                else m_btnPlayerModIcon.gameObject.SetActive(false);
			}
            else m_btnPlayerModIcon.gameObject.SetActive(false);
            if(Globals.opponentRobot.m_objModValues != null && Globals.opponentRobot.m_objModValues.m_eMod != eMods.NONE)
			{
				Texture2D myTexture = Utility.GetModIcon(Globals.opponentRobot.m_objModValues.m_eMod,Globals.opponentRobot.m_objModValues.m_ePotency);
				if(myTexture != null)
				{
					m_btnOppModIncon.GetComponent<Renderer>().material.SetTexture("_MainTex", myTexture);

					if (Globals.opponentRobot.m_objModValues.m_eMod == eMods.INCREASE_LP_DMG)
                    {
						m_btnOppModIncon.Text = "0/" + Globals.opponentRobot.m_objModValues.m_iParam1;
                    }
				}
                else m_btnOppModIncon.gameObject.SetActive(false);
			}
            else m_btnOppModIncon.gameObject.SetActive(false);
		}
		else
		{
			m_btnPlayerModIcon.gameObject.SetActive(false);
			m_btnOppModIncon.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Refreshes a mod label during the fight: INCREASE_LP_DMG shows value over parameter, e.g. 2
	/// of 5 gives "2/5"; FINAL_BREATH shows its float value truncated to a whole number, e.g. 3.8
	/// gives "3". Other mods leave the label as it is.
	/// </summary>
	public void UpdateModValues(ePlayerType Type)
	{
		if(Type == ePlayerType.USER_ROBOT)
		{
            if(Globals.playerRobot.m_objModValues != null && Globals.playerRobot.m_objModValues.m_eMod != eMods.NONE)
			{
				if (Globals.playerRobot.m_objModValues.m_eMod == eMods.INCREASE_LP_DMG)
				{
					m_btnPlayerModIcon.Text = Globals.playerRobot.m_objModValues.m_iValue1 + "/" + Globals.playerRobot.m_objModValues.m_iParam1; 
				}
				else if(Globals.playerRobot.m_objModValues.m_eMod == eMods.FINAL_BREATH)
				{
					if(Globals.playerRobot.m_objModValues.m_fValue2 > 0)
					{
						m_btnPlayerModIcon.Text = ((int)Globals.playerRobot.m_objModValues.m_fValue2) + "";
					}
					else 	m_btnPlayerModIcon.Text = "";
				}
			}
		}
		else
		{
            if(Globals.opponentRobot.m_objModValues != null && Globals.opponentRobot.m_objModValues.m_eMod != eMods.NONE)
			{
				if (Globals.opponentRobot.m_objModValues.m_eMod == eMods.INCREASE_LP_DMG)
				{
					m_btnOppModIncon.Text = Globals.opponentRobot.m_objModValues.m_iValue1 + "/" + Globals.opponentRobot.m_objModValues.m_iParam1;
				}
				else if(Globals.opponentRobot.m_objModValues.m_eMod == eMods.FINAL_BREATH)
				{
					if(Globals.opponentRobot.m_objModValues.m_fValue2>=0)
					{
						m_btnOppModIncon.Text = ((int)Globals.opponentRobot.m_objModValues.m_fValue2) + "";
					}
					else m_btnOppModIncon.Text = "";
				}
			}
		}

	}
	/// <summary>
	/// Replaces the player's buff card: the first child of the buff holder is removed with
	/// DestroyImmediate, so it is gone before the new card is added. A valid buff then loads
	/// "tinker/buff_card" followed by the buff's integer value, e.g. value 3 loads
	/// "tinker/buff_card3", at half scale.
	/// </summary>
	private void getPlayerBuff()
	{
        m_currentBuff = SecureData.UserData.Instance.CurrentTinkerBuff;

        //To check if Buff is enabled or not
		if(m_currentBuff <= eBuff.INVALID)
		{
			// Only child 0 is removed, so at most one old card is cleared per call.
			if(m_transPlayertinkerbuff.GetChildCount() > 0 )
			{
				GameObject buff = m_transPlayertinkerbuff.GetChild(0).gameObject;
				DestroyImmediate(buff);
			}
		}
		else
		{
			if(m_transPlayertinkerbuff.GetChildCount() > 0 )
			{
				GameObject buff = m_transPlayertinkerbuff.GetChild(0).gameObject;
				DestroyImmediate(buff);
			}
			
			GameObject tinkerBuffObj = (GameObject)Instantiate(AssetBundles.LoadResource("tinker/buff_card"+(int)m_currentBuff, null, typeof(GameObject)));
			tinkerBuffObj.transform.parent = m_transPlayertinkerbuff;
			tinkerBuffObj.transform.localPosition = Vector3.zero;
			tinkerBuffObj.transform.localScale = new Vector3(0.5f,0.5f);
		}
	}

    /// <summary>
    /// Same card handling as getPlayerBuff, but driven by m_opponentCurrentBuff as stored in this
    /// object (INVALID at construction) rather than a value read from user data.
    /// </summary>
    private void getOpponentBuff()
    {
        if (m_opponentCurrentBuff <= eBuff.INVALID)
        {
            if (m_transOpponenttinkerbuff.GetChildCount() > 0)
            {
                GameObject buff = m_transOpponenttinkerbuff.GetChild(0).gameObject;
                DestroyImmediate(buff);
            }
        }
        else
        {
            if (m_transOpponenttinkerbuff.GetChildCount() > 0)
            {
                GameObject buff = m_transOpponenttinkerbuff.GetChild(0).gameObject;
                DestroyImmediate(buff);
            }

			GameObject tinkerBuffObj = (GameObject)Instantiate(AssetBundles.LoadResource("tinker/buff_card"+(int)m_opponentCurrentBuff, null, typeof(GameObject)));
            tinkerBuffObj.transform.parent = m_transOpponenttinkerbuff;
            tinkerBuffObj.transform.localPosition = Vector3.zero;
            tinkerBuffObj.transform.localScale = new Vector3(0.5f, 0.5f);
        }
    }

	public void HideScreen()
	{
		transform.gameObject.SetActive(false);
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
		return m_iIndex;
	}
    public int GetSubIndex()
    {
        return m_iSubIndex;
    }
	#endregion Public Functions


	#region UI Delegates
	/// <summary>
	/// Only writes a log line in development builds.
	/// </summary>
	void ActivateTauntAnimation(IUIObject obj)
    {
        if (Debug.isDebugBuild) 
		{
			Debug.Log("^^^^^ Taunt animation activated.");
		}
    }
	
	
	/// <summary>
	/// Works only when console cheats are enabled. Tap 1 arms the 0.5 s window that Update counts
	/// down; a tap 0.3 s later opens the console menu, while a tap 0.6 s later finds the window
	/// expired and arms it again.
	/// </summary>
	void EnableConsole(IUIObject obj)
	{
		if (Globals.bIsConsoleCheatEnabled)
		{
			if (!bConsoleButtonPressed)
			{
				ConsoleDoubleTapTimer = ConsoleDoubleTapDuration;
				bConsoleButtonPressed = true;
			}
			else if (bConsoleButtonPressed)
			{
                print("Console Button Double Tapped");
				bConsoleButtonPressed = false;
				ConsoleDoubleTapTimer = 0.0f;
				Console.bConsoleMenu = true;
				Console.bgetvalues = true;
			}
		}
	}
	
	
    /// <summary>
    /// The tap sound plays only when the player's battle gauge is above 294 points, but the
    /// special-move command flag is set on every press.
    /// </summary>
    void SPMoveButtonPressed(IUIObject obj)
    {
		if (Debug.isDebugBuild)
        {
        	Debug.Log("SPMoveButton Pressed");
        }

		if(m_objInGameControllerHandle.m_acPlayer.BattleMeter.BattleGaugePoints > 294)
		{
        	SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		}
		// CommandReceiver handles the reading of below flag to decide on action to be triggered
		hPlayerInputcontroller.bSPMoveCommand = true;

		// During the special-move tutorial step with notification 0, the press also restores the
		// console time scale and returns from the tutorial overlay to the HUD.
		if(Globals.TutorialScreenInfo.TutorialModeActive && (int)Globals.TutorialScreenInfo.TutorialNotification == 0 && m_objInGameControllerHandle.m_objIGTutorialScreen.GetState() == eIGTutorilScreen.SP_TUTORIAL)
		{
			Time.timeScale = Console.TimeScaleValue;
			m_objInGameControllerHandle.m_objIGTutorialScreen.SetState(eIGTutorilScreen.NONE);
			m_objInGameControllerHandle.HideScreen("IngameTutorialScreen");
			m_objInGameControllerHandle.ShowScreen("HUD");
		}
    }
	
	
	/// <summary>
	/// Silences music, all sounds and the crowd intro, then plays the tap sound after StopAll.
	/// Recording m_PauseStartTime last lets the next UpdateTimer add the paused span to
	/// m_MatchStartTime.
	/// </summary>
	void PauseButtonClicked (IUIObject obj)
	{
		m_objInGameControllerHandle.MusicControlHandle.StopImmediately();

        SoundMangerHandle.StopAll();
        m_objInGameControllerHandle.CrowdSFXManagerHandle.Stop(CrowdSoundEffect.Crowd_Intro);

        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		if (Debug.isDebugBuild)
        {
        	Debug.Log("Pause Menu Button Clicked");
        }
        m_objInGameControllerHandle.ShowScreen("PauseMenuScreen");
        m_PauseStartTime = Time.realtimeSinceStartup;
    }
	
	public void DisablePauseButton()
	{
		m_transPauseButton.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Re-enables the control as well as the object, so a button disabled through controlIsEnabled
	/// also responds again.
	/// </summary>
	public void EnablePauseButton()
	{
		m_transPauseButton.gameObject.SetActive(true);
        m_objButtonPause.controlIsEnabled = true;
	}
	#endregion UI Delegates

    /// <summary>
    /// Tints the side's glow with its battle-meter colour and shows it. At LEVEL_3 it adds one
    /// energy-ball effect under the glow, since the null check stops a second copy. It then plays
    /// the activation sound for the current level.
    /// </summary>
    public void PlayBattleMeterGlowAnimation(ePlayerType Type)
    {
		if(Type == ePlayerType.USER_ROBOT)
		{
		    m_PlayerBattleMeter_GlowEffect.Color = m_objInGameControllerHandle.m_acPlayer.BattleMeter.mSp_Color;
			m_PlayerBattleMeter_GlowEffect.gameObject.SetActive(true);
			
			if(m_objInGameControllerHandle.m_acPlayer.BattleMeter.mCurrentSplevel == eSP_LEVEL.LEVEL_3 && m_transPlayerSpecialMove3ParticlEffect == null)
			{
				m_transPlayerSpecialMove3ParticlEffect  = (Transform)Instantiate(AssetBundles.LoadResource("effects/impacts/energyBall", null, typeof(Transform)));
				m_transPlayerSpecialMove3ParticlEffect.parent = m_PlayerBattleMeter_GlowEffect.transform;
				m_transPlayerSpecialMove3ParticlEffect.localPosition = new Vector3(0, 0, 2.5f);
				m_transPlayerSpecialMove3ParticlEffect.name = "energyball_effct";
			}
			
			// On the player side the sound plays only if the glow is active in the hierarchy, so
			// it stays silent when a parent is hidden; the opponent side has no such check.
			if(m_PlayerBattleMeter_GlowEffect.gameObject.activeInHierarchy)
			{
				if(m_objInGameControllerHandle.m_acPlayer.BattleMeter.mCurrentSplevel == eSP_LEVEL.LEVEL_1)
				{
					SoundMangerHandle.PlaySound(SoundEffect.SP_Move_Activate);
				}
				else if(m_objInGameControllerHandle.m_acPlayer.BattleMeter.mCurrentSplevel == eSP_LEVEL.LEVEL_2)
				{
					SoundMangerHandle.PlaySound(SoundEffect.SP2_Move_Activate);
				}
				else if(m_objInGameControllerHandle.m_acPlayer.BattleMeter.mCurrentSplevel == eSP_LEVEL.LEVEL_3)
				{
					SoundMangerHandle.PlaySound(SoundEffect.SP3_Move_Activate);	
				}		
			}
		}
		else
		{
			m_OppBattleMeter_GlowEffect.Color = m_objInGameControllerHandle.m_acOpponent.BattleMeter.mSp_Color;
			m_OppBattleMeter_GlowEffect.gameObject.SetActive(true);
			
			if(m_objInGameControllerHandle.m_acOpponent.BattleMeter.mCurrentSplevel == eSP_LEVEL.LEVEL_3 && m_transOppSpecialMove3ParticlEffect == null)
			{
				m_transOppSpecialMove3ParticlEffect  = (Transform)Instantiate(AssetBundles.LoadResource("effects/impacts/energyBall", null, typeof(Transform)));
				m_transOppSpecialMove3ParticlEffect.parent = m_OppBattleMeter_GlowEffect.transform;
				m_transOppSpecialMove3ParticlEffect.localPosition = new Vector3(0, 0, 2.5f);
				m_transOppSpecialMove3ParticlEffect.name = "energyball_effct";
			}
			
			if(m_objInGameControllerHandle.m_acOpponent.BattleMeter.mCurrentSplevel == eSP_LEVEL.LEVEL_1)
			{
				SoundMangerHandle.PlaySound(SoundEffect.SP_Move_Activate);
			}
			else if(m_objInGameControllerHandle.m_acOpponent.BattleMeter.mCurrentSplevel == eSP_LEVEL.LEVEL_2)
			{
				SoundMangerHandle.PlaySound(SoundEffect.SP2_Move_Activate);
			}
			else if(m_objInGameControllerHandle.m_acOpponent.BattleMeter.mCurrentSplevel == eSP_LEVEL.LEVEL_3)
			{
				SoundMangerHandle.PlaySound(SoundEffect.SP3_Move_Activate);	
			}	
		}
		
    }
	
	/// <summary>
	/// Hides a side's glow and destroys its energy ball. Unity reports a destroyed object as null,
	/// so the next LEVEL_3 glow creates a fresh effect.
	/// </summary>
	public void StopandHideBattleMeterGlowAnimation(ePlayerType Type)
    {
		if(Type == ePlayerType.USER_ROBOT)
		{
		    m_PlayerBattleMeter_GlowEffect.gameObject.SetActive(false);
			
			if(m_transPlayerSpecialMove3ParticlEffect != null)
			{
				Destroy(m_transPlayerSpecialMove3ParticlEffect.gameObject);
			}
		}
		else
		{
			m_OppBattleMeter_GlowEffect.gameObject.SetActive(false);
			
			if(m_transOppSpecialMove3ParticlEffect != null)
			{
				Destroy(m_transOppSpecialMove3ParticlEffect.gameObject);
			}
		}
		
		// Sounds are stopped by level, not by side: a level's activation sound stops if either
		// robot is at that level, whichever side was hidden.
		if(m_objInGameControllerHandle.m_acPlayer.BattleMeter.mCurrentSplevel == eSP_LEVEL.LEVEL_1
			|| m_objInGameControllerHandle.m_acOpponent.BattleMeter.mCurrentSplevel == eSP_LEVEL.LEVEL_1)
		{
			SoundMangerHandle.Stop(SoundEffect.SP_Move_Activate);
		}
		if(m_objInGameControllerHandle.m_acPlayer.BattleMeter.mCurrentSplevel == eSP_LEVEL.LEVEL_2
			|| m_objInGameControllerHandle.m_acOpponent.BattleMeter.mCurrentSplevel == eSP_LEVEL.LEVEL_2)
		{
			SoundMangerHandle.Stop(SoundEffect.SP2_Move_Activate);
		}
		if(m_objInGameControllerHandle.m_acPlayer.BattleMeter.mCurrentSplevel == eSP_LEVEL.LEVEL_3
			|| m_objInGameControllerHandle.m_acOpponent.BattleMeter.mCurrentSplevel == eSP_LEVEL.LEVEL_3)
		{
			SoundMangerHandle.Stop(SoundEffect.SP3_Move_Activate);
		}
    }
	
	/// <summary>
	/// Picks a thumbnail from the object's name. Names containing "custom_robot" use a snapshot for
	/// the user, from the ID in the fourth "_" part, e.g. "custom_robot_a_7" gives ID 7, and a
	/// shared custom thumbnail for the opponent. Other names load "&lt;name&gt;_thumbnail" and fall
	/// back to the custom thumbnail.
	/// </summary>
	public void HudRobotSetDecal2D(Transform hudrobot, ePlayerType Type,eCustomizationDecal DecalValue = eCustomizationDecal.INVALID_INDEX)
	{   

		string decalResource = string.Empty;	
		string HudRobotName = hudrobot.name;
		
		if(HudRobotName.Contains("custom_robot"))
		{


			Texture Snapshot = null;
			if(Type == ePlayerType.USER_ROBOT)
			{
				string[] temp = HudRobotName.Split('_');
				// Convert.ToInt32 throws on a non-numeric part, and a name with fewer than four
				// parts throws on the index.
				int RobotID = System.Convert.ToInt32(temp[3]);
				Snapshot = Utility.GetRobotSnapshot(RobotID,eSnapshotType.ICON);
			}
			else
			{
				decalResource = "byor/legend_ingame_icons/custom_thumbnail";
				Snapshot  = (Texture) AssetBundles.LoadResource(decalResource.Trim(),null,typeof(Texture));
			}
			if (Snapshot != null)
			{
				hudrobot.GetComponent<Renderer>().material.SetTexture("_MainTex", Snapshot);
			}
		}
		else
		{
			decalResource = "byor/legend_ingame_icons/" + HudRobotName + "_thumbnail";
			Texture myTexture  = (Texture) AssetBundles.LoadResource(decalResource.Trim(),null,typeof(Texture));
			
			if (myTexture == null)
			{
				decalResource = "byor/legend_ingame_icons/custom_thumbnail";
				myTexture  = (Texture) AssetBundles.LoadResource(decalResource.Trim(),null,typeof(Texture));
			}
			
			if (myTexture != null)
			{
				hudrobot.GetComponent<Renderer>().material.mainTexture = myTexture;
			}
		}		
	}
	
	public void ShowBattleMeterSparkEffect(ePlayerType Type)
    {
		if(Type == ePlayerType.USER_ROBOT)
		{
		    m_transPlayerHUDSparkEffect.gameObject.SetActive(true);
			// Places the spark at the fill edge, offset from the bar's position. For a width of
			// 200 and a value of 0.75, the offset is 150 - 100 = 50, so x = bar x - 50. A full bar
			// gives +100 and an empty one -100 around the centre, and z is then moved back by 1.
			m_transPlayerHUDSparkEffect.localPosition = m_transPlayerBG.localPosition - Vector3.right * (m_objPlayerBG.Value * m_objPlayerBG.width - (m_objPlayerBG.width/2));
            m_transPlayerHUDSparkEffect.localPosition = m_transPlayerHUDSparkEffect.localPosition - Vector3.forward * 1f;
		}
		else
		{
			m_transOpponentHUDSparkEffect.gameObject.SetActive(true);
			m_transOpponentHUDSparkEffect.localPosition = m_transOpponentBG.localPosition - Vector3.right * (m_objOpponentBG.Value * m_objOpponentBG.width - (m_objPlayerBG.width/2));
            m_transOpponentHUDSparkEffect.localPosition = m_transOpponentHUDSparkEffect.localPosition - Vector3.forward * 1f;
		}
    }

    public void ShowHealthBarSparkEffect(ePlayerType Type)
    {
		if(Type == ePlayerType.USER_ROBOT)
		{
		    m_transPlayerHUDSparkEffect.gameObject.SetActive(true);

            // Uses the same edge formula as the battle-meter spark, measured on the health bar
            // instead.
            m_transPlayerHUDSparkEffect.localPosition = m_transPlayerHealthBar.localPosition - Vector3.right * (m_objPlayerHealthBar.Value * m_objPlayerHealthBar.width - (m_objPlayerHealthBar.width / 2));
            m_transPlayerHUDSparkEffect.localPosition = m_transPlayerHUDSparkEffect.localPosition - Vector3.forward * 1f;
		}
		else
		{
		   	m_transOpponentHUDSparkEffect.gameObject.SetActive(true);

            m_transOpponentHUDSparkEffect.localPosition = m_transOpponentHealthBar.localPosition - Vector3.right * (m_objOpponentHealthBar.Value * m_objOpponentHealthBar.width - (m_objPlayerHealthBar.width / 2));
            m_transOpponentHUDSparkEffect.localPosition = m_transOpponentHUDSparkEffect.localPosition - Vector3.forward * 1f;
		}
    }

	public void HideSparkEffect(ePlayerType Type)
    {
		if(Type == ePlayerType.USER_ROBOT)
		{
		    m_transPlayerHUDSparkEffect.gameObject.SetActive(false);
		}
		else
		{
			m_transOpponentHUDSparkEffect.gameObject.SetActive(false);
		}
    }

    /// <summary>
    /// Clears the low-health latch so Update can show the warning again on the next drop into the
    /// band.
    /// </summary>
    public void HideLowHealthIndicator()
    {
		isLowHealthActivated = false;
        m_objLeftSideLowhealth.gameObject.SetActive(false);
        m_objRightSideLowhealth.gameObject.SetActive(false);
		m_objLeftLowHealth_txt.gameObject.SetActive(false);
    }

    public void ShowLowHealthIndicator()
    {
		m_objLeftSideLowhealth.gameObject.SetActive(true);
   		m_objRightSideLowhealth.gameObject.SetActive(true);
    }

    /// <summary>
    /// Depends on the order of the eSP_LEVEL values: LEVEL_3 clears both lock icons, any level from
    /// LEVEL_2 up except LEVEL_3 clears only lock 2, and lower levels show both locks. The player's
    /// robot sets the left side and the opponent's robot the right side.
    /// </summary>
    public void HideSpMovesUnlocked()
    {
		eSP_LEVEL level = Globals.playerRobot.eSpLevel;
		
		if (level == eSP_LEVEL.LEVEL_3)
		{ 
			m_objLeft_SP_2_Locked.gameObject.SetActive(false);
			m_objLeft_SP_3_Locked.gameObject.SetActive(false);
		}
		else if (level >= eSP_LEVEL.LEVEL_2)
		{ 
			m_objLeft_SP_2_Locked.gameObject.SetActive(false);
			m_objLeft_SP_3_Locked.gameObject.SetActive(true);
		}
		else
		{ 
			m_objLeft_SP_2_Locked.gameObject.SetActive(true);
			m_objLeft_SP_3_Locked.gameObject.SetActive(true);
		}
		
		level = Globals.opponentRobot.eSpLevel;
		
		if (level == eSP_LEVEL.LEVEL_3) 
		{ 
			m_objRight_SP_2_Locked.gameObject.SetActive(false);
			m_objRight_SP_3_Locked.gameObject.SetActive(false);
		}
		else if (level >= eSP_LEVEL.LEVEL_2)
		{ 
			m_objRight_SP_2_Locked.gameObject.SetActive(false);
			m_objRight_SP_3_Locked.gameObject.SetActive(true);

		}
		else
		{ 
			m_objRight_SP_2_Locked.gameObject.SetActive(true);
			m_objRight_SP_3_Locked.gameObject.SetActive(true);
		}
    }

    /// <summary>
    /// The same lock rule for a single tag robot, used when the active robot changes; PLAYER
    /// updates the left locks and any other type the right locks.
    /// </summary>
    public void Tag_HideSpMovesUnlocked(RobotInfo roboInfo, RobotType type)
    {
        if (type == RobotType.PLAYER)
        {
            eSP_LEVEL level = roboInfo.eSpLevel;

            if (level == eSP_LEVEL.LEVEL_3)
            {
                m_objLeft_SP_2_Locked.gameObject.SetActive(false);
                m_objLeft_SP_3_Locked.gameObject.SetActive(false);
            }
            else if (level >= eSP_LEVEL.LEVEL_2)
            {
                m_objLeft_SP_2_Locked.gameObject.SetActive(false);
                m_objLeft_SP_3_Locked.gameObject.SetActive(true);
            }
            else
            {
                m_objLeft_SP_2_Locked.gameObject.SetActive(true);
                m_objLeft_SP_3_Locked.gameObject.SetActive(true);
            }
        }
        else
        {
            eSP_LEVEL level = roboInfo.eSpLevel;

            if (level == eSP_LEVEL.LEVEL_3)
            {
                m_objRight_SP_2_Locked.gameObject.SetActive(false);
                m_objRight_SP_3_Locked.gameObject.SetActive(false);
            }
            else if (level >= eSP_LEVEL.LEVEL_2)
            {
                m_objRight_SP_2_Locked.gameObject.SetActive(false);
                m_objRight_SP_3_Locked.gameObject.SetActive(true);
            }
            else
            {
                m_objRight_SP_2_Locked.gameObject.SetActive(true);
                m_objRight_SP_3_Locked.gameObject.SetActive(true);
            }
        }
    }

    public void SetSwapLockTimer(float time)
    {
        PLAYER_FINAL_SWAP_LOCK_SEC = time;
    }

    public void ResetRobotPendingSwapAnimation()
    {
        
    }

    /// <summary>
    /// Despite the alpha parameter, this hides the cooldown bar of every living player robot and
    /// re-enables the swap collider of each living robot that is not currently fighting.
    /// </summary>
    public void ChangePlayerButtonAlpha(float alpha)
    {
        List<RobotData> playerTeamList = TagTeamController.GetInstance().GetPlayerList();

        for(int i = 0;i < playerTeamList.Count; i++)
        {
            if (! playerTeamList[i].m_acRobot.HealthSystemReference.WillDie())
            {
                playerCooldownProgress[i].gameObject.SetActive(false);
                if (i != currentPlayerIndex)
                {
                    playerSwapButtons[i].GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Syncs the tag icons with the robots' health systems. The arrays exist only in tag mode,
    /// which the null checks rely on, and they share indices with the team lists they were sized
    /// from. The fighting slot hides its mini health bar and cannot be tapped, and dying robots get
    /// the cross and lose their collider.
    /// </summary>
    public void InitRobotSwapBtns()
    {
        List<RobotData> playerTeamList = TagTeamController.GetInstance().GetPlayerList();
        List<RobotData> opponentTeamList = TagTeamController.GetInstance().GetOpponentList();


        if (playerHealth != null)
        {
            for (int i = 0; i < playerHealth.Length; i++)
            {
                playerHealth[i].Value = playerTeamList[i].m_acRobot.HealthSystemReference.GetHealthProgress();
                playerHealth[i].SetColor(Utility.GetHealthBarColor(playerHealth[i].Value));

                playerSwapButtons[i].GetComponent<BoxCollider>().enabled = !playerTeamList[i].m_acRobot.HealthSystemReference.WillDie();

                if (i == currentPlayerIndex)
                {
                    playerHealth[i].gameObject.SetActive(false);
                    playerSwapButtons[i].GetComponent<BoxCollider>().enabled = false;
                }
                playerDead[i].gameObject.SetActive(playerTeamList[i].m_acRobot.HealthSystemReference.WillDie());
                playerCooldownProgress[i].gameObject.SetActive(false);

                if (playerTeamList[i].m_acRobot.HealthSystemReference.selfElement != eElement.NONE)
                {
                    playerElement[i].Text = Globals.GetElementCurrencySymbol(playerTeamList[i].m_acRobot.HealthSystemReference.selfElement);

                }
                else
                {
                    playerElement[i].gameObject.SetActive(false);
                }

                // The advantage toggle is used only on TAG_LADDER_3. On the player side every slot
                // shows it; on the opponent side only the current opponent's slot does.
                if (TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3)
                {
                    player_rps_adv[i].SetToggleState(playerTeamList[i].m_acRobot.HealthSystemReference.GetRPSState());
                }
                else
                {
                    player_rps_adv[i].gameObject.SetActive(false);
                }

            }
        }
        if (opponentHealth != null)
        {
            for (int i = 0; i < opponentHealth.Length; i++)
            {
                opponentHealth[i].Value = opponentTeamList[i].m_acRobot.HealthSystemReference.GetHealthProgress();
                opponentHealth[i].SetColor(Utility.GetHealthBarColor(opponentHealth[i].Value));

                if (i == currentOpponentIndex)
                {
                    opponentHealth[i].gameObject.SetActive(false);
                }
                opponentDead[i].gameObject.SetActive(opponentTeamList[i].m_acRobot.HealthSystemReference.WillDie());
                opponentCooldownProgress[i].gameObject.SetActive(false);

                if (opponentTeamList[i].m_acRobot.HealthSystemReference.selfElement != eElement.NONE)
                {
                    opponentElement[i].Text = Globals.GetElementCurrencySymbol(opponentTeamList[i].m_acRobot.HealthSystemReference.selfElement);

                }
                else
                {
                    opponentElement[i].gameObject.SetActive(false);
                }

                if (TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3
                    && i == TagTeamController.GetInstance().GetCurrentOpponentIndex())
                {
                    opponent_rps_adv[i].gameObject.SetActive(true);
                    opponent_rps_adv[i].SetToggleState(opponentTeamList[i].m_acRobot.HealthSystemReference.GetRPSState());
                }
                else
                {
                    opponent_rps_adv[i].gameObject.SetActive(false);
                }
            }
        }
        
        
    }
    /// <summary>
    /// Reads the slot from the frame name: a name containing "0" gives 0, otherwise one containing
    /// "1" gives 1, and anything else gives 2; so "hudrobot_frame_1" gives 1.
    /// </summary>
    void PlayerRobotSwapBtnPressed(IUIObject obj)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("PlayerRobotSwapBtnPressed>>" + obj.name);
        }

        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        int robotIndex = obj.name.Contains("0") ? 0 : obj.name.Contains("1") ? 1 : 2;


        // A swap is requested only in an AI fight, when swapping is unlocked and allowed, the
        // target and the current robot are both alive, the target differs from the current one,
        // the player is ready and not in a reaction or action, and the opponent is not in a
        // special or hp state.
        if (Globals.isTagMode && GameStateMachine.GetState() == GameState.Fight_With_AI)
        {
            if (GameStateMachine.GetState() == GameState.Win_Animation || GameStateMachine.GetState() == GameState.GameOver || GameStateMachine.GetState() == GameState.GamePaused)
            {
                return;
            }


            if (!TagTeamController.GetInstance().IsSwapLocked(RobotType.PLAYER))
            {
                if (TagTeamController.GetInstance().IsRobotAlive(RobotType.PLAYER, robotIndex))
                {
                    if (TagTeamController.GetInstance().IsRobotAlive(RobotType.PLAYER, TagTeamController.GetInstance().GetCurrentPlayerIndex()))
                    {
                        if (TagTeamController.GetInstance().CanSwap(RobotType.PLAYER))
                        {
                            
                            if (!TagTeamController.GetInstance().IsSwapLocked(RobotType.PLAYER))
                            {
                               
                                    int robotIndexToSwap = robotIndex;

                                    if (robotIndexToSwap != TagTeamController.GetInstance().GetCurrentPlayerIndex())
                                    {
                                        if (m_objInGameControllerHandle.m_acPlayer.IsReadyToAct)
                                        {
                                            if (!TagTeamController.IsThisReaction(m_objInGameControllerHandle.m_acPlayer.GetState())
                                                && !TagTeamController.IsThisAction(m_objInGameControllerHandle.m_acPlayer.GetState())
                                                && !TagTeamController.IsThisSpecial(m_objInGameControllerHandle.m_acOpponent.GetState())
                                                && !TagTeamController.IsThisHp(m_objInGameControllerHandle.m_acOpponent.GetState()))
                                            {

                                                // Only asks the tag controller to swap, with the
                                                // outgoing robot in GetOut; the HUD icons change
                                                // when SwapButton is called for the new index.
                                                TagTeamController.GetInstance().SwapRobot(RobotType.PLAYER, robotIndexToSwap, CharacterState.GetOut);
                                            }
                                        }
                                    
                                    }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves the HUD to a new active slot for one side: the new and current icons trade places by
    /// tween, the index is updated, and per-slot widgets are refreshed. Any index other than 0 or 1
    /// maps to icon 2.
    /// </summary>
    public void SwapButton(RobotType robotType, int btn_index)
    {
        List<RobotData> playerTeamList = TagTeamController.GetInstance().GetPlayerList();
        List<RobotData> opponentTeamList = TagTeamController.GetInstance().GetOpponentList();


        switch (robotType)
        {
            case RobotType.PLAYER:
                {
                    UIButton secondIcon = btn_index == 0 ? playerIcons[0]
                                        : btn_index == 1 ? playerIcons[1]
                                        : playerIcons[2];

                    UIButton firstIcon = currentPlayerIndex == 0 ? playerIcons[0]
                                        : currentPlayerIndex == 1 ? playerIcons[1]
                                        : playerIcons[2];

                    SwapButton(secondIcon, firstIcon);

                    int prev_index = currentPlayerIndex;

                    currentPlayerIndex = btn_index;

                    // Enables taps for all living robots first; the loop below then disables the
                    // new current slot, so these two steps must stay in this order.
                    for (int i = 0; i < playerHealth.Length; i++)
                    {
                        if (!playerTeamList[i].m_acRobot.HealthSystemReference.WillDie())
                        {

                            playerSwapButtons[i].GetComponent<BoxCollider>().enabled = true;

                        }
                        playerHealth[i].Value = playerTeamList[i].m_acRobot.HealthSystemReference.GetHealthProgress();
                        playerHealth[i].SetColor(Utility.GetHealthBarColor(playerHealth[i].Value));

                    }
                    for (int i = 0; i < opponentHealth.Length; i++)
                    {
                        if (TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3)
                        {
                            if (i == TagTeamController.GetInstance().GetCurrentOpponentIndex())
                            {
                                opponent_rps_adv[i].gameObject.SetActive(true);
                                opponent_rps_adv[i].SetToggleState(opponentTeamList[i].m_acRobot.HealthSystemReference.GetRPSState());
                            }
                            else
                            {
                                opponent_rps_adv[i].gameObject.SetActive(false);
                            }
                        }

                    }

                    // Shows cooldown bars for every living slot; the new current slot is hidden
                    // again below.
                    for (int i = 0; i < playerCooldownProgress.Length; i++)
                    {
                        playerCooldownProgress[i].gameObject.SetActive(!playerTeamList[i].m_acRobot.HealthSystemReference.WillDie());
                    }


                    // The robot leaving the fight gets its mini health bar back, since only the
                    // active slot hides it.
                    playerHealth[prev_index].gameObject.SetActive(true);

                    for (int i = 0; i < playerIcons.Length; i++)
                    {
                        if (i == currentPlayerIndex)
                        {
                            playerHealth[i].gameObject.SetActive(false);
                            playerCooldownProgress[i].gameObject.SetActive(false);
                            playerSwapButtons[i].GetComponent<BoxCollider>().enabled = false;

                        }
                        else
                        {
                            if (!playerTeamList[i].m_acRobot.HealthSystemReference.WillDie())
                            {
                                // Each living benched robot runs its cooldown fill over the
                                // swap-lock time from SetSwapLockTimer; with 0 set, the tween gets
                                // a zero duration.
                                playerCooldownTween[i].duration = PLAYER_FINAL_SWAP_LOCK_SEC;
                                playerCooldownTween[i].PlayAnimation();
                            }
                        }
                    }



                    // A robot that left while dying is marked with the cross and cannot be tapped
                    // back in.
                    if (playerTeamList[prev_index].m_acRobot.HealthSystemReference.WillDie())
                    {
                        playerDead[prev_index].gameObject.SetActive(true);
                        playerSwapButtons[prev_index].GetComponent<BoxCollider>().enabled = false;

                    }

                }
                break;
            // The opponent path moves icons and health bars but has no swap buttons or cooldown
            // tweens; it also refreshes the player's advantage toggles on TAG_LADDER_3.
            case RobotType.OPPONENT:
                {
                    UIButton secondIcon = btn_index == 0 ? opponentIcons[0]
                                        : btn_index == 1 ? opponentIcons[1]
                                        : opponentIcons[2];

                    UIButton firstIcon = currentOpponentIndex == 0 ? opponentIcons[0]
                                        : currentOpponentIndex == 1 ? opponentIcons[1]
                                        : opponentIcons[2];

                    SwapButton(secondIcon, firstIcon);

                    int prev_index = currentOpponentIndex;

                    currentOpponentIndex = btn_index;

                    for (int i = 0; i < opponentHealth.Length; i++)
                    {
                        opponentHealth[i].Value = opponentTeamList[i].m_acRobot.HealthSystemReference.GetHealthProgress();
                        opponentHealth[i].SetColor(Utility.GetHealthBarColor(opponentHealth[i].Value));
                    }
                    for (int i = 0; i < playerHealth.Length; i++)
                    {
                        if (TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3)
                        {
                            player_rps_adv[i].SetToggleState(playerTeamList[i].m_acRobot.HealthSystemReference.GetRPSState());
                        }

                    }
                    opponentHealth[prev_index].gameObject.SetActive(true);

                    for (int i = 0; i < opponentIcons.Length; i++)
                    {
                        if (i == currentOpponentIndex)
                        {
                            opponentHealth[i].gameObject.SetActive(false);
                            opponentCooldownProgress[i].gameObject.SetActive(false);
                        }
                    }


                    if (opponentTeamList[prev_index].m_acRobot.HealthSystemReference.WillDie())
                    {
                        opponentDead[prev_index].gameObject.SetActive(true);
                    }

                }
                break;


        }

    }
    
    /// <summary>
    /// Makes two icons trade places: each TweenScale and TweenPosition runs from its own current
    /// value to the other's. Both buttons must carry both tween components. The values are read
    /// before any tween starts, and passing the same button twice plays tweens whose start and end
    /// are equal.
    /// </summary>
    void SwapButton(UIButton but1, UIButton but2)
    {
        TweenScale scale1 = but1.GetComponent<TweenScale>();
        TweenScale scale2 = but2.GetComponent<TweenScale>();


        TweenPosition pos1 = but1.GetComponent<TweenPosition>();
        TweenPosition pos2 = but2.GetComponent<TweenPosition>();

        Vector3 pos_1 = but1.transform.localPosition;
        Vector3 pos_2 = but2.transform.localPosition;

        Vector3 scale_1 = but1.transform.localScale;
        Vector3 scale_2 = but2.transform.localScale;

        scale1.from = scale_1;
        scale1.to = scale_2;

        scale2.from = scale_2;
        scale2.to = scale_1;

        pos1.from = pos_1;
        pos1.to = pos_2;

        pos2.from = pos_2;
        pos2.to = pos_1;

        // Rewinding before PlayForward makes the tweens replay from the new start values on every
        // swap.
        scale1.ResetToBeginning();
        scale2.ResetToBeginning();
        pos1.ResetToBeginning();
        pos2.ResetToBeginning();
        scale1.PlayForward();
        scale2.PlayForward(); 
        pos1.PlayForward();
        pos2.PlayForward();
    }

    /// <summary>
    /// Shows or hides one ability panel inside the ability group. Showing or hiding SECOND_WIND
    /// also clears its achieved state and score text.
    /// </summary>
    public void SetAbilityActive(eExclusiveRobotAbility eAbility, bool val)
	{
		if(eAbility == eExclusiveRobotAbility.LAST_STAND)
		{
			transLastStand.gameObject.SetActive(val);
		}
		else if(eAbility == eExclusiveRobotAbility.SECOND_WIND)
		{
			transSecondWind.gameObject.SetActive(val);
			btnInvincibleAbilityState.Value = false;
			abilityScore.Text = string.Empty;
		}
	}

    /// <summary>
    /// Toggles the whole ability group; InitScreen hides it, so a caller must enable it before the
    /// individual panels are visible.
    /// </summary>
    public void SetAbilityActive(bool val)
	{
		transAbility.gameObject.SetActive(val);
	}
	
	public void UpdateAbliltyProgress(float val)
	{
		abilityProgress.Value = val;
	}

	/// <summary>
	/// Writes "val1/val2" and marks the ability achieved once val1 reaches val2; e.g. 3 and 5 give
	/// "3/5", not achieved, and 5 and 5 give "5/5", achieved.
	/// </summary>
	public void UpdateAbliltyScore(int val1,int val2)
	{
		abilityScore.Text = val1 + "/" + val2;
		btnInvincibleAbilityState.Value = (val1 >= val2)? true : false;
	}
	
	/// <summary>
	/// Name plates are hidden first and shown again only in PvP, so other modes never show a name
	/// left over from an earlier PvP fight.
	/// </summary>
	void UpdatePvPNames()
	{
		m_btnPlayerName.gameObject.SetActive(false);
		m_btnOppName.gameObject.SetActive(false);
		
		if(FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP)
		{
			m_btnPlayerName.gameObject.SetActive(true);
			m_btnOppName.gameObject.SetActive(true);

			m_btnPlayerName.Text = PvPData.Instance.GetDisplayName(RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.userName,RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.name,RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.email).ToUpper();
			// The opponent entry is the user at index m_currFightNo within the list stored at
			// selectedOppSlot; both names are passed through GetDisplayName and converted to upper
			// case.
			m_btnOppName.Text = PvPData.Instance.GetDisplayName(PvPController.Instance.sortedUser[PvPController.Instance.selectedOppSlot][PvPController.Instance.currentFightData.m_currFightNo].userName,PvPController.Instance.sortedUser[PvPController.Instance.selectedOppSlot][PvPController.Instance.currentFightData.m_currFightNo].name,PvPController.Instance.sortedUser[PvPController.Instance.selectedOppSlot][PvPController.Instance.currentFightData.m_currFightNo].email).ToUpper();
		}
	}
}
