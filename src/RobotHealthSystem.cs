/*
 * Tracks one fighting robot's health in a Unity scene. Each hit becomes damage that is queued in
 * m_fDamageInflicted and then drained from current health over a short time each frame, while the
 * health bar, its color and a floating damage number are kept in step. Setup runs in order: Awake
 * (or Tag_Setup in tag mode) finds the scene objects, InitHealthSystemSpecs sets max and start
 * health, and SetRPSDamage and Start set the matchup modifiers. CalculateDamageInflicted_HPS is
 * the per-hit entry point, and Update runs the timed effects before draining health or, in
 * practice mode, refilling it.
 */
using System;
using UnityEngine;

public class RobotHealthSystem : MonoBehaviour
{
/// <summary>
/// One row of critical-hit tuning for this robot, filled in Start from the critical damage table.
/// m_Probability is compared against a roll of 0 to 99, and m_DamageInPercent is multiplied
/// directly by the opponent's current health.
/// </summary>
public class CriticalDamageData
{
	public int m_DiffInRank;
	public float m_DamageInPercent;
	public int m_Probability;

}

    /// <summary>
    /// Starts as a percent of max health per second, and InitHealthSystemSpecs turns it into health
    /// points per second. After every hit it is replaced by queued damage divided by
    /// m_fHealthBarReductionDuration.
    /// </summary>
    float m_fHealthReductionRate = 10f;
    /// <summary>
    /// Practice-mode refill rate: a percent of max health per second until InitHealthSystemSpecs
    /// converts it to points per second, which ResetHealthFrameByFrame then uses.
    /// </summary>
    float m_HealthAdditionRatePractice = 10f;
	
    /// <summary>
    /// Upper bound for the bar fraction. It comes from armor times the challenge health factor and
    /// can be raised by a PvP health potion.
    /// </summary>
    float m_fMaxHealth;
	/// <summary>
	/// Health the robot starts the fight with after its damage level is applied. Heals,
	/// regeneration and the buff reset are capped at this value rather than at max health.
	/// </summary>
	[SerializeField] float m_fStartHealth;
    [SerializeField] float m_fCurrentHealth;
    [SerializeField] APS m_objAPS;
	[SerializeField] float m_fDamageCoefficient;
    /// <summary>
    /// Damage already dealt but not yet taken off current health. ReduceHealthFrameByFrame drains
    /// it a slice at a time, and SetHealthInstantaneous applies it all at once.
    /// </summary>
    float m_fDamageInflicted;
    /// <summary>
    /// Holds the damage of a special-move hit until SetHealthInstantenousOnSpMoveReaction scales it
    /// and applies it.
    /// </summary>
    float m_fSpecialMoveDamage; // Substituite temporarily for QTE
    public UIProgressBar m_objRobot_Health_Bar;
	public UIProgressBar m_objGlowRobot_Health_Bar;
    public UIProgressBar m_objtmp_Health_Bar;
    public SpriteText m_objHealth_value;
	
    float m_fDamageMultiplierCoefficient = 0.3f;
    float m_fMinDamageMultiplier = 0.4f;

	/// <summary>
	/// Health shown at the last bar refresh. UpdateHealthBarColorAndGlow redraws only when current
	/// health differs from it, unless a refresh is forced.
	/// </summary>
	private float m_fLastCurrentHealth;
    /// <summary>
    /// Time in seconds over which one hit's queued damage is drained. For example, 40 queued damage
    /// gives a rate of 40 / 0.35 ≈ 114 points per second.
    /// </summary>
    float m_fHealthBarReductionDuration = 0.35f;

    float greenColor;
    float redColor;

    Color Healthbar_color;

	[SerializeField]
	float m_fCriticalHitProbability;

	int m_iTotalHitsForCriticalHitDecision;
	int m_iHitCounterForCriticalHitDecision;
	int m_iCriticalHitRandomNumberSum;

	/// <summary>
	/// This flag is not read or written anywhere in the code shown.
	/// </summary>
	bool bIsCriticalHitDoneInCurrentSample;

	public eElement selfElement = eElement.NONE;
	public CriticalDamageData CDData = new CriticalDamageData();
	public AnimationController m_objAnimController;
	private InGameController m_objInGameController;
	Camera m_objGameCam;
	Camera m_objGUICam;

	bool m_bForcedQTE = false;

	[SerializeField]
	bool m_bIsDEFENSE_Buff_BeingUsed = false;
    [SerializeField]
    float m_fDEFENSE_Buff_ReductionFactor = 1.0f;
    /// <summary>
    /// State of the health-buff refill. m_fResetTimer counts down from m_fResetDuration, and health
    /// rises by m_fResetSpeed per second until the timer runs out.
    /// </summary>
    bool m_bIsResetHealthSlowly = false;
    float m_fResetDuration;
    float m_fResetSpeed;
    float m_fResetTimer;

    /// <summary>
    /// Corrosion from an opponent with Corrosive Fists. The rate and duration come from the
    /// opponent's ability values in InitHealthSystemSpecs, and each reaction hit restarts the
    /// timer.
    /// </summary>
    bool m_bOppIsUsingCorrosiveFists = false;
    float m_fCorrosionDamageRate = 0;
    float m_fCorrosionDamageTimer = 0;
    float m_fCorrosionDamageDuration = 0;

    /// <summary>
    /// Reconstruction heals m_fReconstructionRate points per second, worked out as a percent of max
    /// health per second.
    /// </summary>
    bool m_bReconstructAbility = false;
    float m_fReconstructionRate = 0;

    /// <summary>
    /// Invincibility (shown as Last Stand) state. The timer counts the active window down, the hit
    /// count is compared with the ability's threshold when the window ends, and the play count
    /// limits how many times it can trigger.
    /// </summary>
    public bool m_bInvincibleAbilityActive = false;
    public float m_fInvincibleTimer;
    public int m_iInvincibleHitCnt;
    public int m_iInvinciblePlayCnt = 1;
	Transform transDamIndicatorNormal;
	Transform transDamIndicatorCrit;

    /// <summary>
    /// RPS percent applied to damage this robot takes. A negative value lowers that damage and a
    /// positive one raises it.
    /// </summary>
    float m_oppRPSdamagePercent;
    string m_strDamageTakenByCurrentHit;

    Rect m_RectPlayerDamageDisplay;
    Rect m_RectOpponentDamageDisplay;
    /// <summary>
    /// These sizes are taken from the screen size when the component is created, and Start uses
    /// them for the balancing-build damage rectangles.
    /// </summary>
    int m_iTextBoxWidth = Screen.width / 4;
    int m_iTextBoxHeight = Screen.height / 8;

	#region PROPERTIES
	/// <summary>
	/// Written directly by the opponent's REDUCE_OPP_HEALTH mod, which bypasses the queued-damage
	/// path.
	/// </summary>
	public float CurrentHealth
	{
		get { return m_fCurrentHealth; }
		set { m_fCurrentHealth = value; }
	}

	public float StartHealth
    {
        get { return m_fStartHealth; }
    }

	public float MaxHealth
    {
        get { return m_fMaxHealth; }
    }

	public APS APS_Actual
    {
        get { return m_objAPS; }
    }
	public float DamageCoefficient
    {
        get { return m_fDamageCoefficient; }
    }

    public float DEFENSE_Buff_reductionfactor
    {
        set { m_fDEFENSE_Buff_ReductionFactor = value; }
    }           
                                                                           
	public bool IS_DEFENSE_BUFF_BeingUsed
	{
		set {m_bIsDEFENSE_Buff_BeingUsed = value; }
	}
	#endregion

    /// <summary>
    /// Turns on Reconstruction from the shared config. A max of 200 with 2 percent per second gives
    /// a rate of 4 points per second.
    /// </summary>
    public void EnableReconstructAbility()
    {
        m_bReconstructAbility = true;
        m_fReconstructionRate = (m_fMaxHealth / 100f) * RobotAbilitiesConfigData.Instance.ReconstructionData.ReconstructionPerSec;
    }

	/// <summary>
	/// Outside tag mode, finds the animation controller, the in-game menu and both cameras. In tag
	/// mode those lookups are left to Tag_Setup. One normal and one critical damage indicator are
	/// created here, hidden, and then reused for every hit.
	/// </summary>
	void Awake()
    {
        if(!Globals.isTagMode)
        {
            m_objAnimController = gameObject.GetComponent<AnimationController>(); 
		    m_objInGameController = GameObject.Find("ingame_menu").GetComponent<InGameController>();
            m_objGameCam = GameObject.Find("Game Camera").GetComponent<Camera>();
            m_objGUICam = GameObject.Find("GUICamera").GetComponent<Camera>();
        }
		transDamIndicatorNormal = MonoBehaviour.Instantiate((Transform)AssetBundles.LoadResource("ingame_menuprefabs/damageIndicatorBG", null, typeof(Transform))) as Transform;
		transDamIndicatorCrit = MonoBehaviour.Instantiate((Transform)AssetBundles.LoadResource("ingame_menuprefabs/damageIndicatorBG_critical", null, typeof(Transform))) as Transform;
                    
		transDamIndicatorNormal.gameObject.SetActive(false);
		transDamIndicatorCrit.gameObject.SetActive(false);            
                
    }


    /// <summary>
    /// In balancing builds, places two debug rectangles either side of screen centre. It then fills
    /// CDData from the rank gap after each side's power is adjusted by its RPS percent.
    /// </summary>
    void Start()
	{
        #region "DAMAGE CONSOLE"
        if (Globals.gIsGameBalancingBuild)
        {
            GUI.contentColor = Color.red;
            m_RectPlayerDamageDisplay = new Rect((Screen.width / 2) - (2 * m_iTextBoxWidth), (Screen.height / 2) - (2 * m_iTextBoxHeight), m_iTextBoxWidth, m_iTextBoxHeight);

            m_RectOpponentDamageDisplay = new Rect((Screen.width / 2) + (1 * m_iTextBoxWidth), (Screen.height / 2) - (2 * m_iTextBoxHeight), m_iTextBoxWidth, m_iTextBoxHeight);
        }
        #endregion "DAMAGE CONSOLE"
        
        
			
		// Skipped in tag mode and when the critical damage file name is "no". In those cases
		// CDData keeps its zero defaults.
		if(!Globals.isTagMode && !Globals.Equals(FightAnalysisData.Instance.CriticalDamageFileName,"no"))
		{
			float[] fRPSArray		= RPSsystem.Instance.GetRPSDamagePercent(Globals.playerRobot, Globals.opponentRobot);	
			// Return player stats + or - percentages
			APS objPlayerAPS 		= new APS(Globals.playerRobot.MyAPS.Armor,
					Globals.playerRobot.MyAPS.Power 	+ (Globals.playerRobot.MyAPS.Power * fRPSArray[0] / 100.0f),
					Globals.playerRobot.MyAPS.Speed);
			// RPS changes power only. For example, power 100 with +10 percent becomes 110, and
			// that can change the rank.
			int	iPlayerRank			= objPlayerAPS.Rank;
			// Return opponent stats + or - percentages
			APS objOpponentAPS 		= new APS(Globals.opponentRobot.MyAPS.Armor,
					Globals.opponentRobot.MyAPS.Power 	+ (Globals.opponentRobot.MyAPS.Power * fRPSArray[1] / 100.0f),
					Globals.opponentRobot.MyAPS.Speed);
			int	iOpponentRank 		= objOpponentAPS.Rank;
			int iDiffRank			= iPlayerRank - iOpponentRank;
			
			// Integer math: a player rank of 50 against 40 gives a difference of 10, which becomes
			// 10 * 100 / 50 = 20 percent. Both robots use the player-minus-opponent gap.
			int iDiffRankPercentage = (iDiffRank*100)/iPlayerRank;
			CriticalDamageItem obj = CriticalDamageSystem.Instance.GetCriticalDamageItem(iDiffRankPercentage);
			// The same table row holds separate player and AI columns, and PlayerType decides
			// which one this robot reads.
			if(m_objAnimController.PlayerType == ePlayerType.USER_ROBOT)
			{
				CDData.m_DiffInRank = iDiffRank;
				CDData.m_DamageInPercent = obj.m_DamageInPercentPL;
				CDData.m_Probability = obj.m_ProbabilityPL;
			}
			else
			{
				CDData.m_DiffInRank = iDiffRank;
				CDData.m_DamageInPercent = obj.m_DamageInPercentAI;
				CDData.m_Probability = obj.m_ProbabilityAI;				
			}
			
		}	
		
	}

    /// <summary>
    /// True when health after all queued damage would be below 0.5. The bar text truncates to an
    /// integer, so such a value would show 0.
    /// </summary>
    public bool WillDie()
    {
       return ((m_fCurrentHealth - m_fDamageInflicted) < 0.5F);
    }
	
	/// <summary>
	/// Tag-mode version of the lookups Awake skips. It must run before Update or any damage call
	/// uses the controllers or cameras. On the third tag ladder, a custom robot takes its element
	/// from its parts.
	/// </summary>
	public void Tag_Setup(AnimationController animCntr,RobotInfo MyRobotInfo)
	{
		m_objAnimController = animCntr;
		m_objInGameController = GameObject.Find("ingame_menu").GetComponent<InGameController>();
        m_objGameCam = GameObject.Find("Game Camera").GetComponent<Camera>();
        m_objGUICam = GameObject.Find("GUICamera").GetComponent<Camera>();
		if(TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3 && MyRobotInfo.IsCustomRobot)
		{
			selfElement = MyRobotInfo.CustomRobotData.IsAnyPartElement();
		}
	}
    /// <summary>
    /// Order matters here. Challenge regeneration and the timed effects change health or queued
    /// damage first, then the queue is drained (or refilled in practice mode), and only then is the
    /// bar redrawn from the result.
    /// </summary>
    void Update()
    {
		#region TAG
		if(Globals.isTagMode)
		{
			// In tag mode, nothing updates until loading has finished, and nothing updates while
			// this robot is leaving the fight.
			if(! TagTeamController.b_LoadingCompleted || m_objAnimController.IsThisGetOut(m_objAnimController.GetState()))
			{
				return;
			}
		}
		#endregion TAG
		
        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.CHALLENGE)
        {         
            ExecuteCHFightModifier();
        }

        UpdateHealthByHealthBuff();
        UpdateDamageByCorrosion();
        UpdateReconstructionHealth();  
        UpdateInvincibleAbility();
        UpdateFinalBreathTimer();

        if (NewAIController.bPracticeModeFight)
        {
             ResetHealthFrameByFrame(Time.deltaTime);
        }
        else
        {
            // During a special-move reaction the queue is not drained, so health stays put until
            // the special move damage is applied at once.
            if (!m_objAnimController.IsInSpecialMoveReaction())
            {
                ReduceHealthFrameByFrame(Time.deltaTime);
            }
        }
        UpdateHealthBarColorAndGlow();       
    }
	
	/// <summary>
	/// Sets the bar fraction and glow from current over max health. Above half of max, green stays
	/// full and red grows as health falls toward half. Below half, red stays full and green shrinks
	/// with the distance from a point GlobalStatics.ten below half. Both channels are clamped at
	/// one.
	/// </summary>
	public void UpdateHealthBarColorAndGlow(bool isForceUpdate = false)
	{
		if ((m_objRobot_Health_Bar != null && m_fLastCurrentHealth != m_fCurrentHealth) || (m_objRobot_Health_Bar != null && isForceUpdate))
        {
            m_objRobot_Health_Bar.Value = m_fCurrentHealth / m_fMaxHealth;
            m_objGlowRobot_Health_Bar.Value = m_objRobot_Health_Bar.Value;
            if(m_fCurrentHealth > m_fMaxHealth / GlobalStatics.two)
            {
                greenColor = GlobalStatics.one;
                redColor = GlobalStatics.one - Math.Abs((m_fCurrentHealth - m_fMaxHealth / GlobalStatics.two) / (m_fMaxHealth / GlobalStatics.two));
            }
            else
            {
                redColor = GlobalStatics.one;
                greenColor = GlobalStatics.one - Math.Abs(m_fCurrentHealth - (m_fMaxHealth / GlobalStatics.two - GlobalStatics.ten)) / (m_fMaxHealth / GlobalStatics.two - GlobalStatics.ten);
            }

            Healthbar_color.g = greenColor > GlobalStatics.one ? GlobalStatics.one : greenColor;
            Healthbar_color.r = redColor >= GlobalStatics.one ? GlobalStatics.one: redColor;
            Healthbar_color.b = 0f;
            Healthbar_color.a = GlobalStatics.one;

            m_objGlowRobot_Health_Bar.SetColor(Healthbar_color);
			
            // The absolute value is truncated, so 57.9 shows as "57".
            m_objHealth_value.Text = ((int)Mathf.Abs(m_fCurrentHealth)).ToString();
			m_fLastCurrentHealth = m_fCurrentHealth;
        }
	}

    /// <summary>
    /// While the corrosion timer runs, queued damage grows by rate times frame time. Nothing is
    /// added during special moves, rip-offs, a defense buff, non-AI fight states, or once health is
    /// 4 or less. When the timer ends, corrosion switches off and the temporary bar catches up.
    /// </summary>
    void UpdateDamageByCorrosion()
    {
        if (m_bOppIsUsingCorrosiveFists == true)
        {
            if (m_fCorrosionDamageTimer > 0)
            {
                m_fCorrosionDamageTimer -= Time.deltaTime;
               
                if(!m_objAnimController.IsInSpecialMoveReaction() &&
                   !m_objAnimController.IsInSpecialMoveSuccess() &&
                   !m_objInGameController.GameEventsScreenHandle.RipOffBubblePopQTEventsON &&
                   !m_objAnimController.IsInRipOffReaction()     &&
                   !m_objAnimController.IsInRipOffAction()       &&
                    m_bIsDEFENSE_Buff_BeingUsed == false          &&
                    GameStateMachine.GetState() == GameState.Fight_With_AI &&
                    m_fCurrentHealth > 4.0f)
                {
                    // This only adds to the queue; ReduceHealthFrameByFrame does the actual health
                    // loss.
                    m_fDamageInflicted += m_fCorrosionDamageRate * Time.deltaTime;
                }                
            }
            else
            {
                m_fCorrosionDamageTimer = 0;
                m_bOppIsUsingCorrosiveFists = false;
                                
                ResetAffectedHealth();
            }
        }
    }

    /// <summary>
    /// Heals by rate times frame time only while the robot is outside every reaction state and at
    /// or below start health, so one frame can end slightly above start health. Once health reaches
    /// zero, the ability is switched off for good.
    /// </summary>
    void UpdateReconstructionHealth()
    {
        if(m_bReconstructAbility == true)
        {
            if(m_fCurrentHealth <= 0)
            {
                m_bReconstructAbility = false;
                m_fReconstructionRate = 0;

                ResetAffectedHealth();
            }
            else
            {
               if(m_objAnimController.IsInReaction() == false            &&
                  m_objAnimController.IsInBlockReaction() == false       &&
                  m_objAnimController.IsInSpecialMoveReaction() == false &&
                  m_objAnimController.IsInSpecialMoveBlockReaction() == false &&
                  m_fCurrentHealth <= m_fStartHealth)
                {
                    m_fCurrentHealth += m_fReconstructionRate * Time.deltaTime;
                }
            }
        }
    }

    /// <summary>
    /// While the timer runs, the HUD progress is the elapsed share of the ability's time. For
    /// example, 10 seconds with 4 left gives 0.6. When the timer ends, enough opponent hits (the
    /// threshold is m_iOppHitCnt, and -1 disables this) grant m_iHPIncreaseFact percent of start
    /// health, and then the ability resets.
    /// </summary>
    void UpdateInvincibleAbility()
    {
        if(m_bInvincibleAbilityActive)
        {
            if (m_fInvincibleTimer > 0)
            {
                m_fInvincibleTimer -= Time.deltaTime;
                // update UI bar 
                float fProgress = (m_objAnimController.RobotConfiguration.RobotInformation.m_RobotAbilityValues.m_iTimeInSecs - m_fInvincibleTimer) / (m_objAnimController.RobotConfiguration.RobotInformation.m_RobotAbilityValues.m_iTimeInSecs);
                m_objInGameController.m_objHUDScreen.UpdateAbliltyProgress(fProgress);
            }
            else
            {
                if(m_objAnimController.RobotConfiguration.RobotInformation.m_RobotAbilityValues.m_iOppHitCnt != -1 &&
                    m_iInvincibleHitCnt >= m_objAnimController.RobotConfiguration.RobotInformation.m_RobotAbilityValues.m_iOppHitCnt)
                {
                    m_fCurrentHealth += (m_fStartHealth * m_objAnimController.RobotConfiguration.RobotInformation.m_RobotAbilityValues.m_iHPIncreaseFact) / 100;
                }
                ResetInvincibleAbility();
            }
        }
    }
    /// <summary>
    /// Clears the invincibility window and hit count and hides the HUD ability icon. The play count
    /// is kept, so the per-fight limit still holds.
    /// </summary>
    public void ResetInvincibleAbility()
    {
        m_fInvincibleTimer = 0;
        m_iInvincibleHitCnt = 0;
        m_bInvincibleAbilityActive = false;

        m_objInGameController.m_objHUDScreen.SetAbilityActive(false);
    }
    /// <summary>
    /// Counts the FINAL_BREATH window held in m_fValue2 down to zero and refreshes the HUD mod
    /// display every frame while it is non-zero. A negative value is snapped to zero.
    /// </summary>
    void UpdateFinalBreathTimer()
    {
        if (m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues != null && m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_eMod == eMods.FINAL_BREATH && m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_fValue2 != 0)
        {
            if (m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_fValue2 > 0)
                m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_fValue2 -= Time.deltaTime;
            else
                m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_fValue2 = 0;

            m_objInGameController.m_objHUDScreen.UpdateModValues(m_objAnimController.PlayerType);
        }
    }

    /// <summary>
    /// Refill started by ResetHealthSlowlyOnHealthBuff. Health rises only while below start health,
    /// the spark effect shows each frame, and the flag clears when the timer runs out.
    /// </summary>
    void UpdateHealthByHealthBuff()
    {

        if (m_bIsResetHealthSlowly)
        {
            if (m_fResetTimer > 0)
            {
                m_fResetTimer -= Time.deltaTime;

                if (m_fCurrentHealth < m_fStartHealth)
                {
                    m_fCurrentHealth += (Time.deltaTime * m_fResetSpeed);
                }

                m_objInGameController.m_objHUDScreen.ShowHealthBarSparkEffect(m_objAnimController.PlayerType);
            }
            else
            {
                m_bIsResetHealthSlowly = false;
                m_objInGameController.m_objHUDScreen.HideSparkEffect(m_objAnimController.PlayerType);
            }
        }
    }

    /// <summary>
    /// Must run after the animation controller and its opponent link are set. For example, armor
    /// 200 with a health factor of 1 gives max 200, a reduction rate of 20 per second, and a start
    /// health of 150 at Level_2.
    /// </summary>
    public void InitHealthSystemSpecs(RobotInfo MyRobotInfo)
    {
        m_objAPS = new APS(MyRobotInfo.MyAPS.Armor, MyRobotInfo.MyAPS.Power, MyRobotInfo.MyAPS.Speed);

        m_fMaxHealth = m_objAPS.Armor;
        m_fMaxHealth = m_objAnimController.CHIncreasedHealth * m_fMaxHealth;
        // Scales the field's current value, so it yields points per second only when the field
        // still holds its percent default.
        m_fHealthReductionRate = m_fHealthReductionRate / 100f * m_fMaxHealth;
        m_HealthAdditionRatePractice = m_HealthAdditionRatePractice / 100f * m_fMaxHealth;


        m_fDamageCoefficient = 0f;

		switch (MyRobotInfo.RobotDamageLevel)
		{
			case eDamageLevel.Level_0:
				m_fStartHealth = m_fMaxHealth;
				break;
			case eDamageLevel.Level_1:
				m_fStartHealth = 0.9f * m_fMaxHealth;
				break;
			case eDamageLevel.Level_2:
				m_fStartHealth = 0.75f * m_fMaxHealth;
				break;
			case eDamageLevel.Level_3:
				m_fStartHealth = 0.5f * m_fMaxHealth;
				break;
			default:
				m_fStartHealth = m_fMaxHealth;
				break;
		}
        // Health increased
        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP && m_objAnimController.PlayerType == ePlayerType.USER_ROBOT)
        {
            // A health or super potion raises start health by its parameter percent and sets max
            // to match, so the bar begins full. For example, 150 with 20 percent becomes 180.
            if (PvPController.Instance.currentFightData.m_eActivePotionType == ePotion.POTION_HEALTH || PvPController.Instance.currentFightData.m_eActivePotionType == ePotion.POTION_SUPER)
            {
                float fHealthIncrement = m_fStartHealth * PotionsSystem.Instance.m_dictPotiosData[PvPController.Instance.currentFightData.m_eActivePotionType].m_iPotionParam / 100.0f;
                m_fStartHealth += fHealthIncrement;
                m_fMaxHealth = m_fStartHealth;
            }
        }

        m_fCurrentHealth = m_fStartHealth;

        // Corrosion values come from the opponent's ability: PrimaryValue is the duration and
        // SecondaryValue is the rate.
        if(m_objAnimController.OppAnimController.RobotConfiguration.RobotInformation.RobotAbility == eRobotAbility.CorrosiveFists)
        {
            RobotAbilityValues corrosivefistValues = m_objAnimController.OppAnimController.RobotConfiguration.RobotInformation.m_RobotAbilityValues;
            if (Debug.isDebugBuild) Debug.Log(m_objAnimController.OppAnimController + " has Corrosive Fists");

            m_fCorrosionDamageDuration = corrosivefistValues.PrimaryValue;
            m_fCorrosionDamageRate = corrosivefistValues.SecondaryValue;
        }

        if (MyRobotInfo.RobotAbility == eRobotAbility.Reconstruction)
        {
            m_bReconstructAbility = true;
            m_fReconstructionRate = (m_fMaxHealth / 100f) * MyRobotInfo.m_RobotAbilityValues.PrimaryValue;
        }

        // Every bar starts at start over max, so a damaged robot begins partly empty. Level_3
        // shows 0.5.
        if (m_objRobot_Health_Bar != null) m_objRobot_Health_Bar.Value = m_fStartHealth/MaxHealth;
        if (m_objGlowRobot_Health_Bar != null) m_objGlowRobot_Health_Bar.Value = m_fStartHealth / MaxHealth;
        if (m_objtmp_Health_Bar != null) m_objtmp_Health_Bar.Value = m_fStartHealth / MaxHealth;
    }

    /// <summary>
    /// Stores only the opponent-side RPS percent, index 1 of the pair, and uses it later to scale
    /// damage this robot takes.
    /// </summary>
    public void SetRPSDamage(RobotInfo MyRobotInfo, RobotInfo OppRobotInfo)
    {

        float[] fRPSArray = RPSsystem.Instance.GetRPSDamagePercent(MyRobotInfo, OppRobotInfo);
        m_oppRPSdamagePercent = fRPSArray[1];

        Debug.Log(gameObject.name + " m_oppRPSdamagePercent>>" + m_oppRPSdamagePercent);


        
    }
    static string[] rpsStates = {"ADV" , "DISADV", "NEUT"};
    /// <summary>
    /// A negative percent means this robot takes less damage (ADV), a positive one means it takes
    /// more (DISADV), and zero is NEUT.
    /// </summary>
    public string GetRPSState()
    {
       
        return m_oppRPSdamagePercent < 0 ? rpsStates[0] : (m_oppRPSdamagePercent > 0 ? rpsStates[1] : rpsStates[2]);
    }


    /// <summary>
    /// Takes the critical probability from the opponent's speed and tier. A 5 percent chance gives
    /// a window of 100 / 5 = 20 hits.
    /// </summary>
    public void InitCriticalHealthProb(RobotInfo OppRobotInfo)
    {
        m_fCriticalHitProbability = SpeedCriticalData.Instance.GetCriticalHitProbability(OppRobotInfo.MyAPS.Speed, OppRobotInfo.MyTier);
        if (Debug.isDebugBuild) Debug.Log("Critical hit probability = " + gameObject.transform.name + " " + m_fCriticalHitProbability);
        
        m_iTotalHitsForCriticalHitDecision = Mathf.RoundToInt(100f / m_fCriticalHitProbability);
	}

    /// <summary>
    /// Sums a harmonic series over the whole-number gap between this robot's power and the
    /// opponent's armor. A gap of 3 gives (1 + 1/2 + 1/3) * 0.3 ≈ 0.55. A gap of -2 gives (-1 -
    /// 0.5) * 0.3 = -0.45. A gap of 0, or anything under 1 in size, gives 0.
    /// </summary>
    public void InitDamageCoefficient(APS objOpponentAPS)
    {
        float fCriticalsum = 0f;
        float fAPS_Diff;

        fAPS_Diff = m_objAPS.Power - objOpponentAPS.Armor;

        if (Debug.isDebugBuild) Debug.Log("Transform Name = " + transform.name + " " + m_objAPS.Power);
        if (Debug.isDebugBuild) Debug.Log("Transform Name = " + transform.name + " " + fAPS_Diff);

        if (fAPS_Diff >= 0)
        {
            
            for (int index = 1; index <= fAPS_Diff; index++)
            {
                fCriticalsum += 1f / index;
            }
        }
        else
        {
            for (int index = -1; index >= fAPS_Diff; index--)
            {
                fCriticalsum += 1f / index;
            }
        }

        if (Debug.isDebugBuild) Debug.Log("Transform Name = " + transform.name + " " + string.Format("{0:0.00}", fCriticalsum));
        m_fDamageCoefficient = fCriticalsum * m_fDamageMultiplierCoefficient;
    }

    /// <summary>
    /// Also zeroes the drain rate, so nothing is drained until the next hit sets a new rate.
    /// </summary>
    public void ResetHealthToZero()
    {
        m_fDamageInflicted = 0;
        m_fHealthReductionRate = 0;
        m_fCurrentHealth = 0;

        
    }
    
     /// <summary>
     /// Turns one hit into queued damage. Opponent power over the average base damage is scaled by
     /// the move factor, then critical damage, the defense buff, challenge factors and RPS are
     /// layered on, followed by PvP potions and mods or the invincibility floor. A special-move
     /// reaction only stores the damage for later. The return value is the total queued damage, not
     /// just this hit.
     /// </summary>
     public float CalculateDamageInflicted_HPS(float MoveDamageFactor, float OpponentPower, out bool isCriticalHit)
    {
        // While invincible, the whole queue is cleared and the hit does nothing.
        if (m_bInvincibleAbilityActive)
        {
            isCriticalHit = false;
            m_fDamageInflicted = 0;
            return m_fDamageInflicted;
        }

        float fDamageFactor = (OpponentPower / APS.AvgBaseDamageByHit) * MoveDamageFactor;
        
        isCriticalHit = false;
        
        // Critical Damage
        float calCriticalDamage = CalculateCriticalDamage(m_objAnimController.OppAnimController.HealthSystemReference.m_fCurrentHealth);
        // A critical adds a share of the opponent's current health, and it also stops the RPS
        // adjustment from applying to this hit.
        if (calCriticalDamage > 0)
        {
            fDamageFactor += calCriticalDamage;
            isCriticalHit = true;
        }
        // Corrosive Fists ability
        if(m_objAnimController.OppAnimController.RobotConfiguration.RobotInformation.RobotAbility == eRobotAbility.CorrosiveFists)
        {
            // Only a hit that lands in a reaction restarts corrosion, so a blocked hit does not.
            if(m_objAnimController.IsInReaction() || m_objAnimController.IsInSpecialMoveReaction())
            {
                m_fCorrosionDamageTimer = m_fCorrosionDamageDuration;
                m_bOppIsUsingCorrosiveFists = true;
            }
        }

        if(m_objAnimController.IsInSpecialMoveReaction() == false)
        {
            // Special-move damage gets the defense buff later, in
            // SetHealthInstantenousOnSpMoveReaction, so it is not applied twice.
            fDamageFactor *= m_fDEFENSE_Buff_ReductionFactor;
        }


        // Continue with damage calculation
        if (m_objAnimController.IsInSpecialMoveReaction())
        {
            Debug.Log("xxxxx in sp");
            m_fSpecialMoveDamage = fDamageFactor;
        }
        else
        {
			if(Debug.isDebugBuild)
				Debug.Log("xxxxx isCriticalHit " + isCriticalHit + " m_oppRPSdamagePercent " + m_oppRPSdamagePercent);

            fDamageFactor *= m_objAnimController.CHDamageFactor;
         //APPLYIING CH FACOTR FOR EASY SPEED
            fDamageFactor *= m_objAnimController.CH_Easy_DamageFactor;
            if(isCriticalHit == false && m_oppRPSdamagePercent != 0)
			{
                if (Debug.isDebugBuild)
				    Debug.Log(gameObject.name + "%>" + m_oppRPSdamagePercent + " org Damage : " + fDamageFactor);
                
                // For example, 40 damage at -25 percent becomes 40 - 10 = 30.
                fDamageFactor += fDamageFactor * m_oppRPSdamagePercent / 100;
                if (Debug.isDebugBuild)
                    Debug.Log(gameObject.name + "%>" + m_oppRPSdamagePercent + " new Damage : " + fDamageFactor);
			}
            m_fDamageInflicted += fDamageFactor;

            // The queue is capped at current health, so the drain never goes past zero.
            if (m_fDamageInflicted > m_fCurrentHealth)
            {
                m_fDamageInflicted = m_fCurrentHealth;
            }

            // Practice mode applies the queue at once, which leaves nothing for the rate below to
            // drain.
            if (NewAIController.bPracticeModeFight)
            {
                SetHealthInstantaneous();
            }

            // The rate is set so this queue empties in about 0.35 seconds. PvP extras added later
            // drain at this same rate.
            m_fHealthReductionRate = m_fDamageInflicted / m_fHealthBarReductionDuration;

            // PvP extras are worked out from the queued total. Own-robot and opponent mods are
            // checked in a fixed order, and bSkipRemainingMods stops the later ones once a mod
            // takes effect.
            if (FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP)
            {
                float fpotion_damage = 0;
                float fmods_damage = 0;
                bool bSkipRemainingMods = false;
                if (m_objAnimController.PlayerType == ePlayerType.OPPONENT_ROBOT)
                {
                    // The active potion adds its parameter percent only to damage taken by the
                    // opponent robot.
                    if (PvPController.Instance.currentFightData.m_eActivePotionType == ePotion.POTION_DAMAGE || PvPController.Instance.currentFightData.m_eActivePotionType == ePotion.POTION_SUPER)
                    {
                        fpotion_damage = m_fDamageInflicted * PotionsSystem.Instance.m_dictPotiosData[PvPController.Instance.currentFightData.m_eActivePotionType].m_iPotionParam / 100.0f;
                    }
                }


                if (m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues != null && m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_eMod == eMods.PERFECT_BLOCK)
                {
                    if (m_objAnimController.IsInBlockReaction() || (m_objAnimController.IsLastStateBlock && m_objAnimController.IsInHPBlockReaction()))
                    {
                        // A roll of 0 to 99 passes when it is at or below the parameter, so a
                        // parameter of 30 passes on 31 of 100 values.
                        if (UnityEngine.Random.Range(0, 100) <= m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_iParam1)
                        {

                            // A perfect block cancels everything queued so far, not just this hit,
                            // and the potion bonus worked out from it.
                            m_fDamageInflicted = 0;
                            fpotion_damage = 0;
                            (m_objAnimController.PlayerType == ePlayerType.USER_ROBOT ? m_objInGameController.m_objInitGame.GetPlayerAnimEvent() : m_objInGameController.m_objInitGame.GetOppAnimEvent()).SpawnAbiltyVfx(SparkingPartReactant.MiddleBody, -1, eMods.PERFECT_BLOCK);
                            bSkipRemainingMods = true;
                        }
                    }
                }

                // The opponent's INCREASE_LP_HP_DMG adds its parameter percent of the queue on
                // reaction or block hits and skips the rest of the chain.
                if (!bSkipRemainingMods && m_objAnimController.OppAnimController.RobotConfiguration.RobotInformation.m_objModValues != null && m_objAnimController.OppAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_eMod == eMods.INCREASE_LP_HP_DMG)
                {
                    if (m_objAnimController.IsInReaction() || m_objAnimController.IsInBlockReaction())
                    {
                        fmods_damage = m_fDamageInflicted * m_objAnimController.OppAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_iParam1 / 100.0f;
                        bSkipRemainingMods = true;
                    }
                }

                if (!bSkipRemainingMods)
                {
                    // CRIT_DMG_TO_HEALTH turns a critical into healing. The queue is cleared and
                    // m_iParam2 percent of it is added to health, capped at start health.
                    if (isCriticalHit && m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues != null && m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_eMod == eMods.CRIT_DMG_TO_HEALTH
                        && UnityEngine.Random.Range(0, 100) <= m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_iParam1)
                    {
                        float fhealthend = m_fDamageInflicted * m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_iParam2 / 100.0f;

                        m_fDamageInflicted = 0;
                        fpotion_damage = 0;
                        m_fCurrentHealth += fhealthend;
                        if (m_fCurrentHealth > m_fStartHealth)
                        {
                            m_fCurrentHealth = m_fStartHealth;
                        }

                        (m_objAnimController.PlayerType == ePlayerType.USER_ROBOT ? m_objInGameController.m_objInitGame.GetPlayerAnimEvent() : m_objInGameController.m_objInitGame.GetOppAnimEvent()).SpawnAbiltyVfx(SparkingPartReactant.MiddleBody, -1, eMods.CRIT_DMG_TO_HEALTH);
                    }
                    else if (m_objAnimController.OppAnimController.RobotConfiguration.RobotInformation.m_objModValues != null && m_objAnimController.OppAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_eMod == eMods.INCREASE_LP_DMG && m_objAnimController.IsInLPReaction())
                    {
                        // The opponent's INCREASE_LP_DMG adds m_fValue2 percent on LP reactions.
                        // The effect shows once m_iValue1 reaches m_iParam1.
                        fmods_damage = m_fDamageInflicted * m_objAnimController.OppAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_fValue2 / 100.0f;

                        if (m_objAnimController.OppAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_iValue1 >= m_objAnimController.OppAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_iParam1)
                        {
                            (m_objAnimController.PlayerType == ePlayerType.USER_ROBOT ? m_objInGameController.m_objInitGame.GetOppAnimEvent() : m_objInGameController.m_objInitGame.GetPlayerAnimEvent()).SpawnAbiltyVfx(SparkingPartReactant.RightHand, -1, eMods.INCREASE_LP_DMG);
                        }
                    }
                    else
                    {
                        // REDUCE_OPP_HEALTH cuts the opponent's current health directly by
                        // m_iParam2 percent of the opponent's start health when a blocked hit
                        // passes the roll.
                        if (m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues != null && m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_eMod == eMods.REDUCE_OPP_HEALTH)
                        {
                            if (m_objAnimController.IsInBlockReaction() || (m_objAnimController.IsLastStateBlock && m_objAnimController.IsInHPBlockReaction()))
                            {
                                if (UnityEngine.Random.Range(0, 100) <= m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_iParam1)
                                {
                                    m_objAnimController.OppAnimController.HealthSystemReference.CurrentHealth -= (m_objAnimController.OppAnimController.HealthSystemReference.m_fStartHealth * m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_iParam2 / 100.0f);
                                    (m_objAnimController.PlayerType == ePlayerType.USER_ROBOT ? m_objInGameController.m_objInitGame.GetOppAnimEvent() : m_objInGameController.m_objInitGame.GetPlayerAnimEvent()).SpawnAbiltyVfx(SparkingPartReactant.MiddleBody, -1, eMods.REDUCE_OPP_HEALTH);
                                    bSkipRemainingMods = true;
                                }
                            }
                        }

                        if (!bSkipRemainingMods)
                        {
                            // FINAL_BREATH fires once per fight, while m_iValue1 is 0. When health
                            // after the queue would drop under m_iParam1 percent of start health,
                            // it marks the mod used and starts an m_iParam3-second window that
                            // UpdateFinalBreathTimer counts down.
                            if (m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues != null && m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_eMod == eMods.FINAL_BREATH
                                && m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_iValue1 == 0)
                            {
                                var fTargetHealth = m_fCurrentHealth - m_fDamageInflicted;
                                var fTargetDefValue = m_fStartHealth * m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_iParam1 / 100.0f;
                                if (fTargetHealth < fTargetDefValue)
                                {
                                    m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_iValue1 = 1;
                                    m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_fValue2 = m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_iParam3;
                                    (m_objAnimController.PlayerType == ePlayerType.USER_ROBOT ? m_objInGameController.m_objInitGame.GetPlayerAnimEvent() : m_objInGameController.m_objInitGame.GetOppAnimEvent()).SpawnAbiltyVfx(SparkingPartReactant.MiddleBody, m_objAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_iParam3, eMods.FINAL_BREATH);
                                }
                            }
                            else if (m_objAnimController.OppAnimController.RobotConfiguration.RobotInformation.m_objModValues != null &&
                                m_objAnimController.OppAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_eMod == eMods.FINAL_BREATH &&
                                m_objAnimController.OppAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_fValue2 > 0)
                            {
                                // While the opponent's final-breath window is open, hits taken in
                                // a reaction or block add m_iParam2 percent of the queue.
                                if (m_objAnimController.IsInReaction() || m_objAnimController.IsInBlockReaction())
                                {
                                    fmods_damage = (m_fDamageInflicted * m_objAnimController.OppAnimController.RobotConfiguration.RobotInformation.m_objModValues.m_iParam2 / 100.0f);
                                }
                            }
                        }
                    }
                }

                m_fDamageInflicted += fpotion_damage + fmods_damage;
                // In PvP the floating number shows the whole queue, extras included, rather than
                // this hit alone.
                fDamageFactor = m_fDamageInflicted;
                Debug.LogError(string.Format("PLAYERTYPE {0}, POTION DAMAGE {1}, MOD DAMAGE {2}, TOTAL DAMAGE {3}", m_objAnimController.PlayerType, fpotion_damage, fmods_damage, m_fDamageInflicted));
            }
            else if (m_objAnimController.RobotConfiguration.RobotInformation.RobotAbility == eRobotAbility.Invincible
                && m_iInvinciblePlayCnt <= m_objAnimController.RobotConfiguration.RobotInformation.m_RobotAbilityValues.m_iPlayCnt)
            {
                // Invincibility holds health at m_iHPLimit percent of start health. For example,
                // start 150 at 20 percent gives a floor of 30. With health 50 and 40 queued, the
                // target of 10 is too low, so the queue becomes 20 and the window opens.
                float fTargetHealth = m_fCurrentHealth - m_fDamageInflicted;
                float fTargetDefValue = (float)((m_fStartHealth * m_objAnimController.RobotConfiguration.RobotInformation.m_RobotAbilityValues.m_iHPLimit) / 100.0f);
                if (fTargetHealth < fTargetDefValue)
                {
                    m_fDamageInflicted = m_fCurrentHealth - fTargetDefValue;
                    m_fInvincibleTimer = m_objAnimController.RobotConfiguration.RobotInformation.m_RobotAbilityValues.m_iTimeInSecs;
                    m_iInvinciblePlayCnt++;
                    m_bInvincibleAbilityActive = true;

                    // Show only active ability image
                    // Reset second ability score
                    m_objInGameController.m_objHUDScreen.SetAbilityActive(true);
                    m_objInGameController.m_objHUDScreen.SetAbilityActive(eExclusiveRobotAbility.LAST_STAND, true);
                    // Second Wind is only shown, and its score reset to zero, when the ability has
                    // a hit threshold, meaning m_iOppHitCnt is not -1.
                    m_objInGameController.m_objHUDScreen.SetAbilityActive(eExclusiveRobotAbility.SECOND_WIND, (m_objAnimController.RobotConfiguration.RobotInformation.m_RobotAbilityValues.m_iOppHitCnt == -1) ? false : true);
                    
                    if (m_objAnimController.RobotConfiguration.RobotInformation.m_RobotAbilityValues.m_iOppHitCnt != -1)
                    {
                        m_objInGameController.m_objHUDScreen.UpdateAbliltyScore(0, m_objAnimController.RobotConfiguration.RobotInformation.m_RobotAbilityValues.m_iOppHitCnt);
                    }
                }
            }
            ShowInflictedDamageValueOnRobot(fDamageFactor, isCriticalHit);
        }

        if(Debug.isDebugBuild)
            Debug.Log(gameObject.name + " Damage Inflicted : " + m_fDamageInflicted + " Current Health : " + m_fCurrentHealth);

        return m_fDamageInflicted;
    }
	
	/// <summary>
	/// The roll is 0 to 99 and passes when it is at or below m_Probability, so a probability of 10
	/// hits on 11 of 100 rolls. The result is the opponent's health times m_DamageInPercent. For
	/// example, 200 times 0.1 gives 20.
	/// </summary>
	private float CalculateCriticalDamage(float aOppoHealth)
	{
		int iRandomNumber = UnityEngine.Random.Range(0,100);
		if(iRandomNumber <= CDData.m_Probability)
		{
			return (aOppoHealth*CDData.m_DamageInPercent);
		}
		return 0f;
	}

    /// <summary>
    /// Moves rate times frame time from the queue into health loss, never more than is queued. At
    /// about 114 points per second and a 0.016-second frame, roughly 1.8 points move each frame.
    /// Once health is at zero, the queue is discarded.
    /// </summary>
    public void ReduceHealthFrameByFrame(float FrameDeltaTime)
    {
        float fTemp = m_fHealthReductionRate * FrameDeltaTime;

        if (m_fCurrentHealth > 0)
        {
            if (m_fDamageInflicted > 0)
            {
                if (fTemp > m_fDamageInflicted)
                {
                    fTemp = m_fDamageInflicted;
                }

                m_fDamageInflicted -= fTemp;
                m_fCurrentHealth -= fTemp;
            }

            if (m_fCurrentHealth < 0)
                m_fCurrentHealth = 0;
        }
        else
        {
            m_fDamageInflicted = 0;
            fTemp = 0;
            m_fCurrentHealth = 0;
        }
    }

    /// <summary>
    /// Practice-mode refill. Health rises at the converted rate up to start health, and anything
    /// above start health is snapped back to it.
    /// </summary>
    public void ResetHealthFrameByFrame(float FrameDeltaTime)
    {
        float fTemp = m_HealthAdditionRatePractice * FrameDeltaTime;

        if (m_fCurrentHealth <= m_fStartHealth)
        {
            m_fCurrentHealth += fTemp;

            if (m_fCurrentHealth > m_fStartHealth)
                m_fCurrentHealth = m_fStartHealth;
        }
        else
        {
            fTemp = 0f;
            m_fCurrentHealth = m_fStartHealth;
        }
    }

	/// <summary>
	/// For example, with 30 queued and a heal of 50, the queue drops to -20, health rises by 20,
	/// and the queue is set to 0.
	/// </summary>
	public void AddHealthPoints(float fHP)
	{
        // Healing first lowers the queued damage; what is left over raises health, capped at
        // start health.
        m_fDamageInflicted -= fHP;
        if (m_fDamageInflicted < 0)
        {
            m_fCurrentHealth -= m_fDamageInflicted;
            m_fDamageInflicted = 0;
            if (m_fCurrentHealth > m_fStartHealth)
                m_fCurrentHealth = m_fStartHealth;
        }
	}

    /// <summary>
    /// Applies the whole queue at once and clamps health at zero. When health is already zero, the
    /// queue is just discarded.
    /// </summary>
    public void SetHealthInstantaneous()
    {
        if (m_fCurrentHealth > 0)
        {
            m_fCurrentHealth -= m_fDamageInflicted;
            m_fDamageInflicted = 0;

            if (m_fCurrentHealth < 0)
                m_fCurrentHealth = 0;
        }
        else
        {
            m_fDamageInflicted = 0;
            m_fCurrentHealth = 0;
        }
    }

    /// <summary>
    /// The stored special-move damage is scaled by the defense buff, the QTE factor and the
    /// challenge special factor, then applied at once. For example, 50 * 1 * 0.8 * 1 = 40. The
    /// store is cleared afterwards so the damage cannot be applied twice.
    /// </summary>
    public void SetHealthInstantenousOnSpMoveReaction(float spMoveQTEdamagefactor)
    {
        m_fSpecialMoveDamage *= m_fDEFENSE_Buff_ReductionFactor * spMoveQTEdamagefactor;
        m_fSpecialMoveDamage *= m_objAnimController.CHSPDamageFactor;
        m_fDamageInflicted  += m_fSpecialMoveDamage;

        ShowInflictedDamageValueOnRobot(m_fSpecialMoveDamage);
        m_fSpecialMoveDamage = 0f;
        SetHealthInstantaneous();
    }

    /// <summary>
    /// Drops queued damage and restores start health. Max health is not used here.
    /// </summary>
    public void ResetFullHealthInstantaneously()
    {
        m_fDamageInflicted = 0;
        m_fCurrentHealth = m_fStartHealth;
    }

    /// <summary>
    /// Clears the queue and starts a timed refill. The fraction is clamped to 0 through 1, so a
    /// start health of 150, a fraction of 0.5 and 3 seconds give 25 points per second.
    /// </summary>
    public void ResetHealthSlowlyOnHealthBuff(float fdur_secs, float fResetFraction)
    {
        m_fDamageInflicted = 0;

        m_bIsResetHealthSlowly = true;
        m_fResetDuration = fdur_secs;
        m_fResetTimer = fdur_secs;

        if (fResetFraction > 1.0f)
            fResetFraction = 1.0f;
        else if (fResetFraction < 0f)
            fResetFraction = 0f;

        m_fResetSpeed = (fResetFraction * m_fStartHealth) / fdur_secs;
    }

    /// <summary>
    /// Adds half of start health at once, capped at start health.
    /// </summary>
    public void ResetHealthHealthBuff()
    {
        m_fCurrentHealth += (m_fStartHealth * 0.5f);

        if (m_fCurrentHealth > m_fStartHealth)
            m_fCurrentHealth = m_fStartHealth;
    }

	/// <summary>
	/// Ends the robot's health immediately and clears the queue, so nothing is left to drain.
	/// </summary>
	public void FinishHealthRipOff()
	{
		m_fDamageInflicted = 0;
		m_fCurrentHealth = 0;
	}
    /// <summary>
    /// Moves the temporary bar to the current health fraction once a lingering effect such as
    /// corrosion or reconstruction ends.
    /// </summary>
    public void ResetAffectedHealth()
    {
        if (m_objtmp_Health_Bar != null)
        {
            m_objtmp_Health_Bar.Value = m_fCurrentHealth / m_fMaxHealth;
        }
    }

	/// <summary>
	/// Reuses the shared normal or critical indicator. It is placed 2 units up and 0.25 forward
	/// from the robot, projected with the game camera, and pinned at that screen point on the GUI
	/// camera from the bottom-left corner. The number is rounded to a whole value.
	/// </summary>
	public void ShowInflictedDamageValueOnRobot(float fDamValue, bool iscritcalHit = false)
	{
		Transform objHit = null;
		
		if(iscritcalHit == false)
		{
			objHit = transDamIndicatorNormal;
		}
		else
		{
			objHit = transDamIndicatorCrit;
		}
		
		objHit.gameObject.SetActive(true);
		
		objHit.position = transform.position + (2f * transform.up) + (0.25f * transform.forward);
        objHit.GetComponent<damageIndicator>().InitTranslateFadeParams(5, 1.5f, Vector3.up);

		Vector3 vecPos = m_objGameCam.WorldToScreenPoint(objHit.position);

		EZScreenPlacement objEZPosition = objHit.GetComponent<EZScreenPlacement>();
        objEZPosition.RenderCamera = m_objGUICam;
		objEZPosition.screenPos.x 	= vecPos.x;
		objEZPosition.screenPos.y 	= vecPos.y;
		objEZPosition.screenPos.z 	= 19f ;// keep at last z so that dmg text is not hinged by robots
		objEZPosition.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_LEFT;
        objEZPosition.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.SCREEN_BOTTOM;
        objEZPosition.PositionOnScreen();
		
		SpriteText objDamageText = Utility.FindTransform(objHit, "damageIndicatorText").GetComponent<SpriteText>();
		BaseScreen.ChangSpriteTextObject(objDamageText.gameObject);

		string strDamageValue 	 = string.Format("{0:0}", fDamValue);
		objDamageText.Text = strDamageValue;

	}

    /// <summary>
    /// Fraction of max health left, ignoring damage that is queued but not yet drained.
    /// </summary>
    public float GetHealthProgress()
    {
        return (m_fCurrentHealth / m_fMaxHealth);
    }

    /// <summary>
    /// Challenge regeneration adds max health times the factor per second, capped at max rather
    /// than start health. It stops when health after the queue would be zero or less, and while the
    /// state is anywhere from SpecialMove1Reaction to RipOffReaction in enum order.
    /// </summary>
    public void ExecuteCHFightModifier()
    {
        if (m_objAnimController.CHHealthRegenFactor != 0f && ((m_fCurrentHealth - m_fDamageInflicted) > 0f))
        {
            if (!(m_objAnimController.GetState() >= CharacterState.SpecialMove1Reaction && m_objAnimController.GetState() <= CharacterState.RipOffReaction))
            {
                m_fCurrentHealth += m_fMaxHealth * m_objAnimController.CHHealthRegenFactor * Time.deltaTime;
                if (m_fCurrentHealth > m_fMaxHealth)
                {
                    m_fCurrentHealth = m_fMaxHealth;
                }
            }
        }
    }
}
