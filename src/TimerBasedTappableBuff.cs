/*
 * Runs a buff that, once tapped, applies its effect for a duration read from TappableBuffsData,
 * then undoes it and removes itself. A tap while tappable doubles the attack multiplier or zeroes
 * the defense reduction factor, marks the buff tapped and registers it as the active buff. Update
 * counts the timer down and fills the progress bar. At zero it restores the effect values, clears
 * the active buff and destroys the object.
 */
using UnityEngine;

public class TimerBasedTappableBuff : TappableBuff 
{	
	#region VARIABLES
	
	protected float m_fActiveDuration;
	protected float m_fActiveTimer;
	
	private UIProgressBar	m_objBuffTimerProgress;
	
	#endregion
	
	#region COMMON
	
	public TimerBasedTappableBuff()
	{
		
	}
	
	protected override void Awake() 
	{
		base.Awake();
	}
	
	protected override void Start()
	{
		base.Start();
		
		// Start must run before a tap, since the duration is only known after this lookup.
		m_fActiveDuration = TappableBuffsData.Instance.GetTappableBuffData( m_eTappableBuffID ).BuffActiveDuration;
		m_fActiveTimer = m_fActiveDuration;
		
		m_objBuffTimerProgress = this.gameObject.GetComponent<UIProgressBar>();
	}
	
	protected override void Update()
	{
		base.Update();
		
		if( m_eBuffTapState == eBuffTapState.BUFF_TAPPED )
		{
			m_fActiveTimer -= Time.deltaTime;
			
			// The glow stays on for m_fBuffGlowDuration after the tap; e.g. duration 10 and glow 2
			// hide it once the timer drops below 8, and at 5 the bar shows 0.5.
			if( m_fActiveTimer < m_fActiveDuration - m_fBuffGlowDuration )
			{
				m_transTappableBuffGlow.gameObject.SetActive( false );
				
				m_objBuffTimerProgress.Value = ( m_fActiveTimer ) / m_fActiveDuration;
			}
			
			if( m_fActiveTimer <= 0f )
			{
				m_fActiveTimer = 0f;
			
				if( m_eTappableBuffID == eTappableBuff.FULL_DEFENSE )
				{
					m_objMyTappableBuffSystem.MyHealthSystem.DEFENSE_Buff_reductionfactor = 1f;
					m_objMyTappableBuffSystem.MyHealthSystem.IS_DEFENSE_BUFF_BeingUsed = false;
				}
				else if( m_eTappableBuffID == eTappableBuff.DOUBLE_DAMAGE)
				{
					m_objMyTappableBuffSystem.MyAnimController.ATTACK_Buff_Multiplier = 1f;
				}
				
				m_eBuffTapState = eBuffTapState.BUFF_DISABLED;
				MyTappableBuffSystem.m_ActiveTappableBuff = null;
				m_objMyTappableBuffSystem.MyRobotConfig.ResetBuffAllBodyDefaultColor();
				
				// Destroy takes effect after this frame's update, so the object still exists while
				// the indicators are rearranged.
				Destroy( gameObject );
				m_objMyTappableBuffSystem.RearrangeIndicators();
			}
		}
	}
	
	#endregion
	
	#region Events
	
	public override void MyBuffButtonTapped()
	{
		base.MyBuffButtonTapped();
		if ( m_ePlayerType == ePlayerType.USER_ROBOT )
		{
			m_soundMangerHandle.PlaySound( SoundEffect.Player_Buff_sfx );
		}
		else
		{
			// A tap by the opponent also clears its slot in the opponent boost array, even when
			// the buff is no longer tappable.
			SecureData.UserData.Instance.m_BoostSystem.UpdateOpponentBoost( BoostArrayIndexNo, eTappableBuff.INVALID );
			m_soundMangerHandle.PlaySound( SoundEffect.Opponent_Buff_sfx );
		}
		
		if( m_eBuffTapState == eBuffTapState.BUFF_TAPPABLE )
		{
			switch( m_eTappableBuffID )
			{
			case eTappableBuff.DOUBLE_DAMAGE:
				
				DOUBLE_DAMAGE_buff_button_tapped();
				break;
				
			case eTappableBuff.FULL_DEFENSE:
				
				FULL_DEFENSE_buff_button_tapped();
				break;
				
			}
			m_eBuffTapState = eBuffTapState.BUFF_TAPPED;
			MyTappableBuffSystem.m_ActiveTappableBuff = this;
		}
	}
	
	private void DOUBLE_DAMAGE_buff_button_tapped()
	{
		m_objMyTappableBuffSystem.MyAnimController.ATTACK_Buff_Multiplier = 2f;
		m_transTappableBuffGlow.gameObject.SetActive( true );
		m_objMyTappableBuffSystem.MyRobotConfig.ResetBuffAllBodyDefaultColor();
		m_objMyTappableBuffSystem.MyRobotConfig.ApplyTappableBuffColor( eTappableBuff.DOUBLE_DAMAGE );
	}
	
	private void FULL_DEFENSE_buff_button_tapped()
	{
		m_objMyTappableBuffSystem.MyHealthSystem.DEFENSE_Buff_reductionfactor = 0f;
		m_objMyTappableBuffSystem.MyHealthSystem.IS_DEFENSE_BUFF_BeingUsed = true;
		m_transTappableBuffGlow.gameObject.SetActive( true );
		m_objMyTappableBuffSystem.MyRobotConfig.ResetBuffAllBodyDefaultColor();
		m_objMyTappableBuffSystem.MyRobotConfig.ApplyTappableBuffColor( eTappableBuff.FULL_DEFENSE );
	}
	
	#endregion	
		
	private void DestroyBuffButton ()
	{
		if(! BaseScreen.MyGameController.IsGameControllerConnected)
		if ( m_transTappableBuffButton != null && m_ePlayerType==ePlayerType.USER_ROBOT ) Destroy ( m_transTappableBuffButton.gameObject );
	}
	
}
