/*
 * Holds one fighter's battle gauge points, fills and drains them, and mirrors them onto a HUD
 * progress bar and the special-move controls. InitBattleGuageConstants sets the fill multiplier
 * and the highest unlocked special level, whose threshold caps the points. IncreamentBGP,
 * DecreamentBGP, the property setter and the gradual fill in Update all pass through
 * UpdateBattleMeterBar. That method reclamps the points, sets the bar to points / MAX_BGP and then
 * shows or hides the SP buttons and gauge animation through the InGameController.
 * CheckSpecailMoveAvailable records the level and colour that GetSpecialmove later reads, so it
 * has to run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleGauge : MonoBehaviour
{
	public new	Color mSp_Color = new Color();
	public	eSP_LEVEL mCurrentSplevel = new eSP_LEVEL();
	public Color	Blue_Color = new Color(0.21f,0.22f,0.74f,1);
	public Color	Green_Color = new Color(0.003f,0.6f,0.4f,1);
	public Color	Yellow_Color = new Color(1f,0.72f,0.003f,1);

    /// <summary>
    /// Highest special level this robot may use; its entry in SP_BattleguagePoints is the upper
    /// limit for the points.
    /// </summary>
    public eSP_LEVEL MAX_SPLVL_UNLOCKED;
    /// <summary>
    /// Point thresholds per special level, filled in Awake as 100, 200 and 300; any lookup before
    /// Awake runs throws KeyNotFoundException.
    /// </summary>
    public Dictionary<eSP_LEVEL, float> SP_BattleguagePoints = new Dictionary<eSP_LEVEL,float>();

	//
	// Battle gauge variables
	//

    public const int MAX_BGP = 300; // Battlegauge level3 value.
    /// <summary>
    /// Slightly below MAX_BGP, so IsBattleMeterFull turns true at 294 points, before the level 3
    /// threshold of 300 is reached.
    /// </summary>
    public const float BG_SPMOVE_THRESHOLD = 294f; // Battlegauge special moves threshold.

    [SerializeField] private float battleGaugePoints = 0;

    private float m_fRobotSpeedStat;
	private int m_eRobotTier;
	[SerializeField] private float m_fBGSpeedMultiplier = 1.0f;

	public void InitBattleGuageConstants(RobotInfo MyInfo)
	{
        m_eRobotTier = MyInfo.MyTier;
        m_fRobotSpeedStat = MyInfo.MyAPS.Speed;
        // Multiplier applied to every increment, derived from the robot's speed stat and tier.
        m_fBGSpeedMultiplier = SpeedCriticalData.Instance.GetBattleGuageFillRate(m_fRobotSpeedStat, m_eRobotTier);

        MAX_SPLVL_UNLOCKED = MyInfo.eSpLevel;
	}
    /// <summary>
    /// Adds val scaled by the speed multiplier: val 10 with multiplier 1.5 adds 15, doubled to 30
    /// during the two tutorial fill states. The total is then capped at the unlocked level and
    /// refreshed on the bar.
    /// </summary>
    public float IncreamentBGP(float val) {

        if (Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
            if (m_objInGameController.m_objIGTutorialScreen.GetState() == eIGTutorilScreen.FILL_SP_BAR_TUTORIAL || m_objInGameController.m_objIGTutorialScreen.GetState() == eIGTutorilScreen.FILL_SP3_BAR_TUTORIAL)
            {
                battleGaugePoints += ((val * m_fBGSpeedMultiplier) * 2);
            }
            else
            {
                battleGaugePoints += (val * m_fBGSpeedMultiplier);
            }
        }
        else
        {
            battleGaugePoints += (val * m_fBGSpeedMultiplier);
        }

        if (battleGaugePoints > SP_BattleguagePoints[MAX_SPLVL_UNLOCKED])
        {
            battleGaugePoints = SP_BattleguagePoints[MAX_SPLVL_UNLOCKED];
        }
        // While the tutorial is in FILL_SP_BAR_TUTORIAL or SP_TUTORIAL, the gauge cannot pass the
        // level 1 threshold of 100.
        if (Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
        {
            if (m_objInGameController.m_objIGTutorialScreen.GetState() == eIGTutorilScreen.FILL_SP_BAR_TUTORIAL || m_objInGameController.m_objIGTutorialScreen.GetState() == eIGTutorilScreen.SP_TUTORIAL)
            {
                if (battleGaugePoints > SP_BattleguagePoints[eSP_LEVEL.LEVEL_1])
                {
                    battleGaugePoints = SP_BattleguagePoints[eSP_LEVEL.LEVEL_1];
                }
            }
        }

        // Accounting for SP and Super potion for player 1
        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP &&
             m_objAnimController.PlayerType == ePlayerType.USER_ROBOT) 
        {
            // With an SP or Super potion active for the user's robot in PvP, the points grow by
            // the potion's percentage of the current total, so 100 points with a param of 20
            // become 120. UpdateBattleMeterBar then clamps the result back to the unlocked cap.
            if(PvPController.Instance.currentFightData.m_eActivePotionType == ePotion.POTION_SP ||
               PvPController.Instance.currentFightData.m_eActivePotionType == ePotion.POTION_SUPER)
            {
                battleGaugePoints += (battleGaugePoints *  
                    PotionsSystem.Instance.m_dictPotiosData[PvPController.Instance.currentFightData.m_eActivePotionType].m_iPotionParam / 100);
            }
        }

        UpdateBattleMeterBar();
        
        return battleGaugePoints;
    }
    /// <summary>
    /// Removes val, floors the result at 0 and refreshes the bar. If the bar is then below full, it
    /// hides the SP buttons and gauge animation.
    /// </summary>
    public float DecreamentBGP(float val) {
        battleGaugePoints -= (val);
        if (battleGaugePoints < 0) {
            battleGaugePoints = 0;
        }
        UpdateBattleMeterBar();
        DisableSPButtonAndHUDAnimations();

        return battleGaugePoints;
    }

    /// <summary>
    /// Writing through this property skips the tutorial and potion rules of IncreamentBGP but still
    /// clamps to the cap via UpdateBattleMeterBar.
    /// </summary>
    public float BattleGaugePoints
    {
        get 
        {
            return battleGaugePoints;
        }
        set
        {
            battleGaugePoints = value;
            UpdateBattleMeterBar();
        }
    }

    UIProgressBar bar;
    UIProgressBar bar1;
    AnimationController m_objAnimController;
    InGameController m_objInGameController;
    public bool IsBattleMeterFull
    {
        get
        {
            if (BattleGaugePoints >= BG_SPMOVE_THRESHOLD)
                return true;

            else
                return false;
        }

    }
    /// <summary>
    /// Assigning the HUD bar immediately pushes the current points onto it.
    /// </summary>
    public UIProgressBar BattleMeterBar
    {
        set
        {
            bar = value;
            UpdateBattleMeterBar();
        }
    }
    public float BattleMeterBarValue
    {
        get
        {
            return bar.Value;
        }
    }
    /// <summary>
    /// Clamps the points to the unlocked level, then maps them onto the bar: 150 points give 150 /
    /// 300 = 0.5, and a level 2 cap keeps the bar at most 200 / 300 ≈ 0.67.
    /// </summary>
    public void UpdateBattleMeterBar()
    {

        if (battleGaugePoints > SP_BattleguagePoints[MAX_SPLVL_UNLOCKED])
        {
            battleGaugePoints = SP_BattleguagePoints[MAX_SPLVL_UNLOCKED];
        }
        if (bar != null)
        {
            bar.Value = (battleGaugePoints) / MAX_BGP;
        }

        EnableSPButtonAndHUDAnimations();
    }
    /// <summary>
    /// Resets the points to 0 and redraws the bar.
    /// </summary>
    public void SetFullBattleGuageInstantaneously()
    {
        battleGaugePoints = 0;
        UpdateBattleMeterBar();
    }

    bool m_bIsResetBGSlowly = false;
    float m_fResetDuration = 0;
    float m_fResetSpeed = 0;
    float m_fResetTimer = 0;
    /// <summary>
    /// Starts a gradual fill that Update carries out. fResetFraction is clamped to 0..1 and turned
    /// into a points-per-second rate, so 0.5 over 2 s gives 0.5 * 300 / 2 = 75 points per second.
    /// fdur_sec has to be non-zero for a finite rate.
    /// </summary>
    public void SetBattleGuageSlowly(float fdur_sec, float fResetFraction)
    {
        m_bIsResetBGSlowly = true;
        m_fResetDuration = fdur_sec;
        m_fResetTimer = fdur_sec;

        if (fResetFraction > 1)
            fResetFraction = 1;

        else if (fResetFraction < 0) 
            fResetFraction = 0;

        m_fResetSpeed = (fResetFraction * MAX_BGP) / m_fResetTimer;
    }

    public void SetBattleGuage()
    {
        // Adds a flat 100 points, one special level's worth, before clamping.
        int BG_apply = 100;

        battleGaugePoints += BG_apply;

        UpdateBattleMeterBar();

    }

	/// <summary>
	/// In tag mode the controllers are not looked up here; Tag_Setup supplies them instead.
	/// </summary>
	void Awake()
	{
        if (!Globals.isTagMode)
        {
            m_objInGameController = GameObject.Find("ingame_menu").GetComponent<InGameController>();
            m_objAnimController = gameObject.GetComponent<AnimationController>();
        }

        int SP1_Threshold = 100;
        

        SP_BattleguagePoints.Add(eSP_LEVEL.LEVEL_1, SP1_Threshold);
        SP_BattleguagePoints.Add(eSP_LEVEL.LEVEL_2, (SP1_Threshold * 2));
        SP_BattleguagePoints.Add(eSP_LEVEL.LEVEL_3, (SP1_Threshold * 3));
	}
	
	void Start () {

        if (Globals.isTagMode) {
            UpdateBattleMeterBar();
        }
	}
	
	/// <summary>
	/// Runs the gradual fill: each frame adds deltaTime times the rate and shows the spark effect.
	/// Once the timer drops below 0, the bar is refreshed a last time, the spark is hidden and the
	/// fill stops.
	/// </summary>
	void Update () {
        if (m_bIsResetBGSlowly)
        {
            if (m_fResetTimer >= 0)
            {
                m_fResetTimer -= Time.deltaTime;

                battleGaugePoints += (Time.deltaTime * m_fResetSpeed);
                UpdateBattleMeterBar();
                m_objInGameController.m_objHUDScreen.ShowBattleMeterSparkEffect(m_objAnimController.PlayerType);
            }
            else
            {
                UpdateBattleMeterBar();
                m_objInGameController.m_objHUDScreen.HideSparkEffect(m_objAnimController.PlayerType);
                m_bIsResetBGSlowly = false;
            }
        }
	}
	
	/// <summary>
	/// Tag mode wiring: binds this gauge to the given fighter's animation controller and finds the
	/// shared InGameController.
	/// </summary>
	public void Tag_Setup( AnimationController animCntr, AnimationController oppnAminCntr){

		m_objInGameController = GameObject.Find("ingame_menu").GetComponent<InGameController>();
		m_objAnimController = animCntr;

	}
	
	/// <summary>
	/// Rebinds the gauge to another fighter and redraws the bar, so the HUD follows the new owner.
	/// </summary>
	public void Tag_Assign( AnimationController animCntr, AnimationController oppnAminCntr){
		m_objAnimController = animCntr;
		
		UpdateBattleMeterBar();
	}
    //Checks if battle guage is greater than special level 1 threshold and updates battle gauge related effect such also the special moves button. 
    private void EnableSPButtonAndHUDAnimations()
    {
        if (CheckSpecailMoveAvailable())
        {
            if (m_objAnimController.PlayerType == ePlayerType.USER_ROBOT)
            {
                // In tutorial notification TN_1 during FILL_SP3_BAR_TUTORIAL, the buttons appear
                // only once the gauge reaches the level 3 threshold of 300; other tutorial states
                // behave like normal play.
                if (Globals.TutorialScreenInfo.TutorialModeActive && Globals.TutorialScreenInfo.TutorialNotification == eTutorialNotification.TN_1)
                {
                    if (m_objInGameController.m_objIGTutorialScreen.GetState() == eIGTutorilScreen.FILL_SP3_BAR_TUTORIAL)
                    {
                        if (battleGaugePoints >= SP_BattleguagePoints[eSP_LEVEL.LEVEL_3])
                        {
                            m_objInGameController.ShowSPButtons();
                            m_objInGameController.EnableSPButton();
                            m_objInGameController.EnableBattleGuageAnim(m_objAnimController.PlayerType);
                        }
                    }
                    else
                    {
                        m_objInGameController.ShowSPButtons();
                        m_objInGameController.EnableSPButton();
                        m_objInGameController.EnableBattleGuageAnim(m_objAnimController.PlayerType);
                    }

                }
                else
                {
                    m_objInGameController.ShowSPButtons();
                    m_objInGameController.EnableSPButton();
                    m_objInGameController.EnableBattleGuageAnim(m_objAnimController.PlayerType);
                }
            }
            else
            {
                // The opponent's side only gets the gauge animation; the SP buttons are shown only
                // for the user's robot.
                m_objInGameController.EnableBattleGuageAnim(m_objAnimController.PlayerType);
            }
        }
        else
        {
            DisableSPButtonAndHUDAnimations();
        }
    }

    //If respective animation controller is not null and battle gauge value is less than 1, disables the SP animation for the player type.
    private void DisableSPButtonAndHUDAnimations()
    {

        if (m_objAnimController != null)
        {
            // Acts only below a full bar, that is under 300 points, and needs bar to have been
            // assigned.
            if (bar.Value < 1)
            {
                if (m_objAnimController.PlayerType == ePlayerType.USER_ROBOT)
                {
                    m_objInGameController.HideSPButtons();
                }
                m_objInGameController.DisableBattleGuageAnim(m_objAnimController.PlayerType);
            }
        }
    }
    #region CRITICAL AREA

    /// <summary>
    /// Picks the highest level the points reach and stores it with its colour: 250 points give
    /// LEVEL_2 and green. At 99 points it returns false and leaves the previous level and colour
    /// unchanged. The level is not checked against MAX_SPLVL_UNLOCKED here, but the points are
    /// already capped by it.
    /// </summary>
    public bool CheckSpecailMoveAvailable()
    {
        if (BattleGaugePoints >= SP_BattleguagePoints[eSP_LEVEL.LEVEL_3])
        {
            mCurrentSplevel = eSP_LEVEL.LEVEL_3;

            mSp_Color = Blue_Color;

            return true;
        }

        else if ((BattleGaugePoints < SP_BattleguagePoints[eSP_LEVEL.LEVEL_3]) && 
            (BattleGaugePoints >= SP_BattleguagePoints[eSP_LEVEL.LEVEL_2]))
        {
            mCurrentSplevel = eSP_LEVEL.LEVEL_2;
            mSp_Color = Green_Color;

            return true;
        }
        else if (BattleGaugePoints >= SP_BattleguagePoints[eSP_LEVEL.LEVEL_1])
        {
            mCurrentSplevel = eSP_LEVEL.LEVEL_1;
            mSp_Color = Yellow_Color;
            return true;
        }

        return false;
    }
    /// <summary>
    /// Maps the level last stored by CheckSpecailMoveAvailable to a special move state, defaulting
    /// to SpecialMove1.
    /// </summary>
    public CharacterState GetSpecialmove()
    {
        CharacterState specialmove = CharacterState.SpecialMove1;
        switch (mCurrentSplevel)
	    {
            case eSP_LEVEL.LEVEL_1:
                specialmove = CharacterState.SpecialMove1;
                break;
            case eSP_LEVEL.LEVEL_2:
                specialmove = CharacterState.SpecialMove2;
                break;
            case eSP_LEVEL.LEVEL_3:
                specialmove = CharacterState.SpecialMove3;
                break;
	    }

        return specialmove;
    }

    /// <summary>
    /// True from 100 points on; IsInSpecial3 turns true from 300.
    /// </summary>
    public bool IsInSpecial
    {
        get
        {
            return battleGaugePoints >= SP_BattleguagePoints[eSP_LEVEL.LEVEL_1];
        }
    }

    public bool IsInSpecial3
    {
        get
        {
            return battleGaugePoints >= SP_BattleguagePoints[eSP_LEVEL.LEVEL_3];
        }
    }
    #endregion
}
