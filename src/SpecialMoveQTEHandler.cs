/*
 * Runs a timed tug-of-war meter for a special move. A balance from 0 to 1 rises when the player
 * taps, presses a face button or swipes, and falls as a simulated opponent acts on a random
 * schedule. IntialiseTapping picks the damage or defence slider by player type and resets the
 * round. While SpecialMoveTappingStart is true, Update runs player and opponent input each
 * unpaused frame and eases the slider toward the balance. Globals.currSpecialMoveState decides
 * which prompts show and which step sizes apply. Passing 1 locks the round and plays a
 * maximum-damage or maximum-defence message.
 */
using UnityEngine;
using System;

public class SpecialMoveQTEHandler :MonoBehaviour {
	/// <summary>
	/// Static tuning shared by every instance: m_fOppnSpeedBase seeds the opponent speed rolled in
	/// IntialiseTapping, and m_fDamagePercent scales SpecaialMoveHealthDamageFactor.
	/// </summary>
	public static float m_fOppnProbability = 50;	         /// <summary>
/// probability in percentage
/// </summary>
	public static float m_fOppnSpeedBase = 2;		        /// <summary>
/// //Tapping Per Second
/// </summary>
	public static float m_fDamagePercent = 50;		        /// <summary>
/// //50% 
/// </summary>
	public static float m_fMaxTimeToUpdateTappingSlider = 0.1f;	/// <summary>
/// max time to update tapping slider
/// </summary>
	
	int	m_iPlayerTapCount = 0;
	int m_iOpponentTapCount = 0;
	/// <summary>
	/// Player's balance, clamped into 0 to 1 by updateProgress; player input adds to it while the
	/// opponent and NetTapping subtract. targetValue mirrors it and is what the visible slider
	/// eases toward.
	/// </summary>
	float m_objPlayerBalanceValue = 0f;
	
	string player_detail_txt;
	string opponet_detail_txt;
	/// <summary>
	/// Smallest balance gain per tap and smallest opponent loss per step in special move 1, so
	/// steps don't shrink to nothing near either end of the meter.
	/// </summary>
	public static float MIN_ONE_TAP_CHANGE = 0.05f;
	float m_fTimer;
	int	m_frandomvalue;
	
	public UISlider m_objProgressSlider;
	UIButton m_objProgressSliderBg;
	private Transform m_transPlayerPercent_new_red;
	private Transform m_transPlayerPercent_new_blue;
	
	public SpriteText m_objPercentageValue_new_red;
	public SpriteText m_objPercentageValue_new_blue;
	
	bool m_bStartTapping = false;
	float 	m_fOppnIncrement=0.0f;
	public float m_fOppnSpeed;		//SpecialMove TappingSlider Speed Per Second
	
	float targetValue;
	/// <summary>
	/// Set once the balance passes 1; Update then stops reading input, and only IntialiseTapping
	/// clears it again.
	/// </summary>
	bool tug_of_war = false;
	
	SoundManager SoundMangerHandle;
	ePlayerType PlayerType;
	/// <summary>
	/// Real seconds since the previous unpaused Update, taken from realtimeSinceStartup so
	/// Time.timeScale does not affect it.
	/// </summary>
	float deltatime;
    float prevRealtime;
	
	InGameController m_objInGameControllerHandle;
	
	//added for touch anim qte
	UIButton m_objTapAnim_attack;
	UIProgressBar m_objSwipeRightProgress_attack;
	UIProgressBar m_objSwipeUpProgress_attack;
	
	UIButton m_objTapAnim_defence;
	UIProgressBar m_objSwipeRightProgress_defence;
	UIProgressBar m_objSwipeUpProgress_defence;
	
	string currentQTEType;
	Translate translateComp;
	
	//for handling first limit increase pause before animation
	bool m_bStartAnimQTE = false;
	InputBuffer inputBuffer = new InputBuffer();
	/// <summary>
	/// The randLimit values are out of 100: Random.Range(0,100) returns 0 to 99, so a limit of 91
	/// gives the opponent a 91 percent chance to act on each step. The speed values are seconds per
	/// opponent step before division by m_fOppnSpeed.
	/// </summary>
	public static int randLimitSP2 = 91;
	public static float speedSP2 = 0.4f;
	public static int randLimitSP3 = 94; 
	public static float speedSP3 = 0.4f;
	int randLimitSP1 = 74;
	float speedSP1 = 1f;
    /// <summary>
    /// Floors on balance gain per swipe in moves 2 and 3. At balance 0 the proportional gain is
    /// only 0.1, so these floors of 0.13 and 0.17 decide the step.
    /// </summary>
    public static float MIN_ONE_SWIPE_CHANGE_PLAYER_SP2 = 0.13f;
	public static float MIN_ONE_SWIPE_CHANGE_PLAYER_SP3 = 0.17f;
	
	//for small update on opp slider for SP2 and SP3
	public static float MIN_ONE_SWIPE_CHANGE_OPP = 0.005f;
	public float OpponentSpeed
    {
    	set
		{
			 m_fOppnSpeed = value;
		}
    }
    public float SpecaialMoveHealthDamageFactor
    {
    	get
		{
			// Maps slider 0..1 onto a signed factor: with m_fDamagePercent 50, slider 0.75 gives
			// (0.25/0.5)*0.5 = 0.25, slider 0 gives -0.5 and slider 1 gives 0.5.
			float val = (float)(((float)m_objProgressSlider.Value - 0.5)/0.5 * (m_fDamagePercent / 100));//convert in health damaege factor....
			return val;
		}
    }
	
    public int RgaSpMaxValue
    {
		get
		{
			// Truncates, so a slider at 0.756 reports 75.
			return (int)(m_objProgressSlider.Value*100);
		}
	}
    
	private void Start()
	{
		if (m_objInGameControllerHandle == null)
		{
			// Start runs after Awake and after the first OnEnable, so the controller lookup and
			// InitQTE happen here; InitQTE searches this handle's children.
			m_objInGameControllerHandle = GameObject.Find("ingame_menu").GetComponent<InGameController>();
		}
		InitQTE();
	}
	
	private void CalculateDeltatimeThrRealtime()
    {
    	deltatime = Time.realtimeSinceStartup - prevRealtime;
		prevRealtime = Time.realtimeSinceStartup;
    }
	
    void Awake()
	{
		if (SoundMangerHandle == null)
		{
			GameObject objSoundManager = GameObject.Find("SoundManager");
			if (objSoundManager != null)
			{
				SoundMangerHandle = objSoundManager.GetComponent<SoundManager>();
			}
		}
    }
    
    public void InitQTE()
    {
    	// Finds the six prompt widgets under the in-game controller once, hides the swipe bars,
    	// then ResetQTE hides the rest. ActivateQTE, ResetQTE and AnimateQTE dereference these
    	// fields without checks, so InitQTE must run before them.
    	if (m_objTapAnim_attack == null)
		{
			m_objTapAnim_attack = Utility.FindTransform(m_objInGameControllerHandle.transform, "qte_tap_anim_attack").GetComponent<UIButton>();
		}
		if (m_objSwipeRightProgress_attack == null)
		{
			m_objSwipeRightProgress_attack = Utility.FindTransform(m_objInGameControllerHandle.transform, "progressbar_right_attack").GetComponent<UIProgressBar>();
		}
		if (m_objSwipeUpProgress_attack == null)
		{
			m_objSwipeUpProgress_attack = Utility.FindTransform(m_objInGameControllerHandle.transform, "progressbar_up_attack").GetComponent<UIProgressBar>();
		}
		if (m_objTapAnim_defence == null)
		{
			m_objTapAnim_defence = Utility.FindTransform(m_objInGameControllerHandle.transform, "qte_tap_anim_defence").GetComponent<UIButton>();
		}
		if (m_objSwipeRightProgress_defence == null)
		{
			m_objSwipeRightProgress_defence = Utility.FindTransform(m_objInGameControllerHandle.transform, "progressbar_right_defence").GetComponent<UIProgressBar>();
		}
		if (m_objSwipeUpProgress_defence == null)
		{
			m_objSwipeUpProgress_defence = Utility.FindTransform(m_objInGameControllerHandle.transform, "progressbar_up_defence").GetComponent<UIProgressBar>();
		}
		m_objSwipeRightProgress_attack.gameObject.SetActive(false);
		m_objSwipeUpProgress_attack.gameObject.SetActive(false);
		m_objSwipeRightProgress_defence.gameObject.SetActive(false);
		m_objSwipeUpProgress_defence.gameObject.SetActive(false);
		
    	ResetQTE();
    }
    
    public void ActivateQTE()
    {
    	// Shows the prompt for the current move and side: the tap animation's parent for move 1,
    	// the right-swipe bar for move 2, the up-swipe bar for move 3. Attack widgets are used for
    	// USER_ROBOT and defence widgets otherwise. Any other state shows nothing but still sets
    	// the label.
    	if (Globals.currSpecialMoveState == CharacterState.SpecialMove1
			|| Globals.currSpecialMoveState == CharacterState.SpecialMove1Reaction)
		{
			if (PlayerType == ePlayerType.USER_ROBOT)
			{
				m_objTapAnim_attack.transform.parent.gameObject.SetActive(true);
			}
			else
			{
				m_objTapAnim_defence.transform.parent.gameObject.SetActive(true);
			}
		}
		else if (Globals.currSpecialMoveState == CharacterState.SpecialMove2
			|| Globals.currSpecialMoveState == CharacterState.SpecialMove2Reaction)
		{
			if (PlayerType == ePlayerType.USER_ROBOT)
			{
				m_objSwipeRightProgress_attack.transform.gameObject.SetActive(true);
			}
			else
			{
				m_objSwipeRightProgress_defence.transform.gameObject.SetActive(true);
			}
		}
		else if (Globals.currSpecialMoveState == CharacterState.SpecialMove3
			|| Globals.currSpecialMoveState == CharacterState.SpecialMove3Reaction)
		{
			if (PlayerType == ePlayerType.USER_ROBOT)
			{
				m_objSwipeUpProgress_attack.transform.gameObject.SetActive(true);
			}
			else
			{
				m_objSwipeUpProgress_defence.transform.gameObject.SetActive(true);
			}
		}
		
		if (PlayerType == ePlayerType.USER_ROBOT)
		{
			currentQTEType = "ATTACK";
		}
		else
		{
			currentQTEType = "DEFENSE";
		}
    }
    
    public void ResetQTE()
    {
    	// Hides every prompt and the tapping text background, and re-arms the first-input trigger
    	// so the next round animates again.
    	m_objTapAnim_attack.transform.parent.gameObject.SetActive(false);
		m_objTapAnim_defence.transform.parent.gameObject.SetActive(false);
		m_objSwipeRightProgress_attack.gameObject.SetActive(false);
		m_objSwipeRightProgress_defence.gameObject.SetActive(false);
		m_objSwipeUpProgress_attack.gameObject.SetActive(false);
		m_objSwipeUpProgress_defence.gameObject.SetActive(false);
		m_objInGameControllerHandle.GameEventsScreenHandle.m_objSpecialMoveTappingText_bg.gameObject.SetActive(false);
		m_bStartAnimQTE = false;
    }
    
    public void AnimateQTE()
    {
    	// Runs on the first counted input of a round; it re-shows the swipe bar for move 2 or 3
    	// and does nothing for move 1.
    	if (Globals.currSpecialMoveState == CharacterState.SpecialMove1
			|| Globals.currSpecialMoveState == CharacterState.SpecialMove1Reaction)
		{
		}
		else if (Globals.currSpecialMoveState == CharacterState.SpecialMove2
			|| Globals.currSpecialMoveState == CharacterState.SpecialMove2Reaction)
		{
			if (PlayerType == ePlayerType.USER_ROBOT)
			{
				m_objSwipeRightProgress_attack.transform.gameObject.SetActive(true);
			}
			else
			{
				m_objSwipeRightProgress_defence.transform.gameObject.SetActive(true);
			}
		}
		else if (Globals.currSpecialMoveState == CharacterState.SpecialMove3
			|| Globals.currSpecialMoveState == CharacterState.SpecialMove3Reaction)
		{
			if (PlayerType == ePlayerType.USER_ROBOT)
			{
				m_objSwipeUpProgress_attack.transform.gameObject.SetActive(true);
			}
			else
			{
				m_objSwipeUpProgress_defence.transform.gameObject.SetActive(true);
			}
		}
    }
    
    public void OnEnable()
    {
    	// The null check skips the first enable, which comes before Start and so before InitQTE;
    	// later enables re-show the prompt for the current move.
    	if (m_objTapAnim_attack != null)
		{
			ActivateQTE();
		}
    }
    
    public void OnDisable()
    {
    	if (m_objTapAnim_attack != null)
		{
			ResetQTE();
		}
    }
	
	/// <summary>
	/// IntialiseTapping
	/// </summary>
	public void IntialiseTapping(ePlayerType type)
	{
		// With the default base of 2 this rolls 2 to 3, so in move 1 an opponent step comes every
		// 1/2 to 1/3 of a second.
		m_fOppnSpeed = m_fOppnSpeedBase * UnityEngine.Random.Range(1f,1.5f);//randomly controll max tapping speed..
		
		UISlider damageSlider = gameObject.transform.Find("damage_tapping_slider").GetComponent<UISlider>();
		UISlider defenseSlider = gameObject.transform.Find("defense_tapping_slider").GetComponent<UISlider>();
		
		if (m_transPlayerPercent_new_red == null)
		{
			// Each percent label is found once and hidden; the branch below shows the blue one for
			// USER_ROBOT and the red one otherwise.
			m_transPlayerPercent_new_red = gameObject.transform.Find("player_percent_new_red");
			m_objPercentageValue_new_red = m_transPlayerPercent_new_red.Find("percentage_val_new").GetComponent<SpriteText>();
			m_transPlayerPercent_new_red.gameObject.SetActive(false);
		}
		
		if (m_transPlayerPercent_new_blue == null)
		{
			m_transPlayerPercent_new_blue = gameObject.transform.Find("player_percent_new_blue");
			m_objPercentageValue_new_blue = m_transPlayerPercent_new_blue.Find("percentage_val_new").GetComponent<SpriteText>();
			m_transPlayerPercent_new_blue.gameObject.SetActive(false);
		}
		
		
		tug_of_war = false;
		PlayerType = type;
		m_objPlayerBalanceValue = 0f;
		targetValue = 0f;
		m_iPlayerTapCount = 0;
		m_iOpponentTapCount = 0;
		m_fTimer = m_fMaxTimeToUpdateTappingSlider;
		// The user attacks on the damage slider and any other type defends on the defence slider.
		// Only the chosen slider is kept in m_objProgressSlider for updateProgress and the
		// getters.
		if (PlayerType == ePlayerType.USER_ROBOT)
		{
			m_objProgressSlider = damageSlider;
			defenseSlider.gameObject.SetActive(false);
			 m_transPlayerPercent_new_blue.gameObject.SetActive(true);
			m_transPlayerPercent_new_red.gameObject.SetActive(false);
		}
		else 
		{
			m_objProgressSlider = defenseSlider;
			damageSlider.gameObject.SetActive(false);
			 m_transPlayerPercent_new_red.gameObject.SetActive(true);
			m_transPlayerPercent_new_blue.gameObject.SetActive(false);
		}
		if (m_objProgressSliderBg == null)
		{
			m_objProgressSliderBg = gameObject.transform.Find("slider_border").GetComponent<UIButton>();
		}
		// Must follow the PlayerType assignment above, because ActivateQTE picks attack or defence
		// widgets from it.
		ResetQTE();
		ActivateQTE();
		m_objProgressSlider.Value = m_objPlayerBalanceValue;
		// Enables input handling in Update. The slider and its border are then hidden, while the
		// value and percent label keep updating.
		SpecialMoveTappingStart = true;
		m_objProgressSlider.gameObject.SetActive(false);
		m_objProgressSliderBg.gameObject.SetActive(false);
		
		// Resets the real-time baseline so the first delta covers one frame, not the time since
		// the last round.
		prevRealtime = Time.realtimeSinceStartup;
	}
	
	void Update()
	{
		// Returning before CalculateDeltatimeThrRealtime freezes the meter and the opponent while
		// paused.
		if (GameStateMachine.GetState() == GameState.GamePaused)
        {
            return ;
        }
		
	    CalculateDeltatimeThrRealtime();
	    
		// Input runs only between IntialiseTapping and the lock at full balance. updateProgress
		// runs every unpaused frame, so the slider keeps easing and clamping.
		if(m_bStartTapping && !tug_of_war)
		{
			Player_Tapping();
			Opponent_Tapping();
		}

		updateProgress();
	}
	
	public void NetTapping(float tapValue)
	{
		// Lowers the balance by an outside amount; updateProgress clamps a result below 0 back to
		// 0 on the next frame.
		m_objPlayerBalanceValue-=tapValue;
		targetValue = m_objPlayerBalanceValue;
	}
	
	private void Player_Tapping()
	{
		float dltVal = 0f;
		// With a controller connected, a face-button press counts in any special move, and touches
		// and swipes are ignored.
		if (BaseScreen.MyGameController.IsGameControllerConnected)
		{
			if (BaseScreen.MyGameController.GetABXYBtnPressed())
			{
				// Each gain is a tenth of the distance to 1, with a floor: at balance 0.4 it adds
				// max(0.06, 0.05) = 0.06, and at 0.8 it adds max(0.02, 0.05) = 0.05.
				dltVal = Mathf.Max((1f - m_objPlayerBalanceValue) / 10f, MIN_ONE_TAP_CHANGE);
				m_objPlayerBalanceValue += dltVal;
				targetValue = m_objPlayerBalanceValue;
			}
		}
		else
		{
			if ((Globals.currSpecialMoveState == CharacterState.SpecialMove1
				|| Globals.currSpecialMoveState == CharacterState.SpecialMove1Reaction)
				&& !InputBuffer.bIsSpecialMoveSwipeActive)
			{
				bool tapped = false;
				// Any number of touches beginning in one frame count as a single tap.
				foreach (Touch touch in Input.touches)
				{        				 
					if (touch.phase == TouchPhase.Began)
					{
						tapped = true;
						break;
					}
				}
				
				if (tapped)
				{
					//for handling first limit increase pause before animation
					if (!m_bStartAnimQTE)
					{
						m_bStartAnimQTE = true;
						AnimateQTE();
					}
					dltVal = Mathf.Max((1f - m_objPlayerBalanceValue) / 10f, MIN_ONE_TAP_CHANGE);
					m_objPlayerBalanceValue += dltVal;
					targetValue = m_objPlayerBalanceValue;
				}
			}
			else if (InputBuffer.bIsSpecialMoveSwipeActive
				&& (Globals.currSpecialMoveState != CharacterState.SpecialMove1
				&& Globals.currSpecialMoveState != CharacterState.SpecialMove1Reaction))
			{
				//for handling first limit increase pause before animation
				if (!m_bStartAnimQTE)
				{
					m_bStartAnimQTE = true;
					AnimateQTE();
				}
				// Clearing the shared swipe flag consumes it, so each swipe raises the balance
				// once.
				InputBuffer.bIsSpecialMoveSwipeActive = false;
				// In states other than move 2 or 3, dltVal stays 0 and the swipe only clears the
				// flag.
				if (Globals.currSpecialMoveState == CharacterState.SpecialMove2
					|| Globals.currSpecialMoveState == CharacterState.SpecialMove2Reaction)
				{
					// SpecialMove2/3 and their Reaction states set dltVal with the same floor for
					// each move.
					dltVal = Mathf.Max((1f - m_objPlayerBalanceValue) / 10f, MIN_ONE_SWIPE_CHANGE_PLAYER_SP2);
				}
				else if (Globals.currSpecialMoveState == CharacterState.SpecialMove3
					|| Globals.currSpecialMoveState == CharacterState.SpecialMove3Reaction)
				{
					// Move 3 uses the larger 0.17 floor, so from balance 0 a swipe adds 0.17,
					// against 0.13 in move 2.
					dltVal = Mathf.Max((1f - m_objPlayerBalanceValue) / 10f, MIN_ONE_SWIPE_CHANGE_PLAYER_SP3);
				}
				m_objPlayerBalanceValue += dltVal;
				targetValue = m_objPlayerBalanceValue;
			}
		}
	}        
	
	private void Opponent_Tapping()
	{
		// Accumulates real time. When it reaches the move's speed value divided by m_fOppnSpeed,
		// the opponent gets one random attempt and the timer restarts.
		m_fOppnIncrement+=deltatime;
		
		if (Globals.currSpecialMoveState == CharacterState.SpecialMove1
			|| Globals.currSpecialMoveState == CharacterState.SpecialMove1Reaction)
		{
			if (m_fOppnIncrement>=speedSP1/m_fOppnSpeed)
			{
				m_fOppnIncrement = 0;
			
				m_frandomvalue = UnityEngine.Random.Range( 0,100 );
			
				if (m_frandomvalue < randLimitSP1)
				{
					if (m_objPlayerBalanceValue > 0f)
					{
						// The expression reduces to balance/10 with a floor: balance 0.6 loses
						// max(0.06, 0.05) = 0.06. The guard only checks balance > 0, so a step
						// from 0.03 can dip below 0 until updateProgress clamps it.
						m_objPlayerBalanceValue -= Mathf.Max((1f - (1f -m_objPlayerBalanceValue)) / 10f, MIN_ONE_TAP_CHANGE);
						targetValue = m_objPlayerBalanceValue;
					}
				}
			}
		}
		else if (Globals.currSpecialMoveState == CharacterState.SpecialMove2
			|| Globals.currSpecialMoveState == CharacterState.SpecialMove2Reaction)
		{
			if (m_fOppnIncrement>=speedSP2/m_fOppnSpeed)
			{
				m_fOppnIncrement = 0;
			
				m_frandomvalue = UnityEngine.Random.Range( 0,100 );
			
				if (m_frandomvalue < randLimitSP2)
				{
					if (m_objPlayerBalanceValue > 0f)
					{
						// In moves 2 and 3 the floor is only 0.005: balance 0.03 loses 0.005,
						// while balance 0.6 still loses 0.06.
						m_objPlayerBalanceValue -= Mathf.Max((1f - (1f - m_objPlayerBalanceValue)) / 10f, MIN_ONE_SWIPE_CHANGE_OPP);
						targetValue = m_objPlayerBalanceValue;
					}
				}
			}
		}
		else if (Globals.currSpecialMoveState == CharacterState.SpecialMove3
			|| Globals.currSpecialMoveState == CharacterState.SpecialMove3Reaction)
		{
			// With speedSP3 0.4 and an opponent speed of 2 to 3, a step comes every 0.13 to 0.2
			// seconds.
			if (m_fOppnIncrement>=speedSP3/m_fOppnSpeed)
			{
				m_fOppnIncrement = 0;
			
				m_frandomvalue = UnityEngine.Random.Range( 0,100 );
			
				if (m_frandomvalue < randLimitSP3)
				{
					if (m_objPlayerBalanceValue > 0f)
					{
						m_objPlayerBalanceValue -= Mathf.Max((1f - (1f - m_objPlayerBalanceValue)) / 10f, MIN_ONE_SWIPE_CHANGE_OPP);
						targetValue = m_objPlayerBalanceValue;
					}
				}
			}
		}
	}
	
	private void updateProgress()
	{
		// Balance and target are pinned at 0; the debug log names the side whose meter bottomed
		// out.
		if (m_objPlayerBalanceValue < 0f)
		{
			m_objPlayerBalanceValue = 0f;
			targetValue = m_objPlayerBalanceValue;
			if(Debug.isDebugBuild)
			{
				Debug.Log("Minmum defense/damage=" + PlayerType);
			}
		}
		
		// Runs once per round. On the first frame the balance exceeds 1 it is pinned to 1,
		// tug_of_war stops input, prompts and labels hide, and the matching message and voice
		// play: defence for OPPONENT_ROBOT, damage otherwise.
		if (m_objPlayerBalanceValue > 1 && !tug_of_war)
		{
			Debug.Log("################");
			m_objPlayerBalanceValue = 1;
			tug_of_war = true;
			targetValue = m_objPlayerBalanceValue;
			m_objProgressSlider.gameObject.SetActive(false);
			m_objProgressSliderBg.gameObject.SetActive(false);
			
			ResetQTE();
			m_objInGameControllerHandle.GameEventsScreenHandle.m_objSpecialMoveTappingText_bg.gameObject.SetActive(false);
			
			m_transPlayerPercent_new_red.gameObject.SetActive(false);
			m_transPlayerPercent_new_blue.gameObject.SetActive(false);
			
			m_objInGameControllerHandle.GameEventsScreenHandle.ShowQTEMsg(PlayerType);
			
			if (PlayerType == ePlayerType.OPPONENT_ROBOT)
			{
				SoundMangerHandle.PlaySound(SoundEffect.Maximum_Defense_VO);
			}
			else
			{
				SoundMangerHandle.PlaySound(SoundEffect.Maximum_Damage_VO);
			}
		}
		
		// The slider moves toward targetValue at 1 unit per real second and snaps to it rather
		// than overshooting: at 60 frames per second, going from 0.2 to 0.3 takes about six
		// frames.
		if (m_objProgressSlider != null)
		{
			if (m_objProgressSlider.Value > targetValue)
			{
				m_objProgressSlider.Value -= 1f*deltatime;
			
				if (m_objProgressSlider.Value < targetValue)
				{
					m_objProgressSlider.Value = targetValue;
				}
			}
			else
			{
				m_objProgressSlider.Value += 1f*deltatime;
			
				if (m_objProgressSlider.Value > targetValue)
				{
					m_objProgressSlider.Value = targetValue;
				}
			}
		}
		
		// The label shows the truncated slider percent, with a plus sign above 0: 0.42 gives "+42%
		// ATTACK" and 0 gives "0% ATTACK".
		if (PlayerType == ePlayerType.USER_ROBOT)
		{
			if (m_objPercentageValue_new_blue != null)
			{
				int perVal = (int)(m_objProgressSlider.Value*100);
				if (perVal > 0)
				{
					m_objPercentageValue_new_blue.Text = "+" + perVal.ToString() + "% " + currentQTEType;
				}
				else
				{
					m_objPercentageValue_new_blue.Text = perVal.ToString() + "% " + currentQTEType;
				}
			}
		}
		else
		{
			if (m_objPercentageValue_new_red != null)
			{
				int perVal = (int)(m_objProgressSlider.Value*100);
				if (perVal > 0)
				{
					m_objPercentageValue_new_red.Text = "+" + perVal.ToString() + "% " + currentQTEType;
				}
				else
				{
					m_objPercentageValue_new_red.Text = perVal.ToString() + "% " + currentQTEType;
				}
			}
		}
	}

	/// <summary>
	/// get set SpecialMoveTappingStart
	/// </summary>
	public bool SpecialMoveTappingStart
	{
		get
		{
			return m_bStartTapping;
		}
		// Setting false stops input handling, but updateProgress keeps easing the slider each
		// frame.
		set
		{
			m_bStartTapping = value;
		}
	}

}
