/*
 * Applies a buff the moment it is tapped. A tap plays a sound, marks the buff active on its
 * system, and for full health or full battle gauge refills that meter and shows a glow. After
 * m_fBuffGlowDuration seconds a coroutine disables the buff, clears the active slot, destroys its
 * object and has the system rearrange its indicators.
 */
using UnityEngine;
using System.Collections;

public class InstantaneousTappableBuff : TappableBuff
{
    protected override void Awake()
    {
		base.Awake();
    }

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// For an opponent, the UserData boost slot at BoostArrayIndexNo is set to INVALID. The sound
	/// and this update run on every call, even when the buff is no longer tappable.
	/// </summary>
	public override void MyBuffButtonTapped()
	{
		base.MyBuffButtonTapped();

		if(m_ePlayerType == ePlayerType.USER_ROBOT)m_soundMangerHandle.PlaySound(SoundEffect.Player_Buff_sfx);
		else {SecureData.UserData.Instance.m_BoostSystem.UpdateOpponentBoost(this.BoostArrayIndexNo,eTappableBuff.INVALID);
			m_soundMangerHandle.PlaySound(SoundEffect.Opponent_Buff_sfx);}

		if(m_eBuffTapState == eBuffTapState.BUFF_TAPPABLE)
		{
			switch(m_eTappableBuffID)
			{
			case eTappableBuff.FULL_HEALTH :
				FULL_HEALTH_buff_button_tapped();
				break;
			case eTappableBuff.FULL_BATTLEGUAGE :
				FULL_BATTLEGUAGE_buff_button_tapped();
				break;
			}

			MyTappableBuffSystem.m_ActiveTappableBuff = this;
			m_eBuffTapState = eBuffTapState.BUFF_TAPPED;
		}
	}
	
	#region :: BUFF HANDLERS

	private void FULL_HEALTH_buff_button_tapped()
	{
		m_objMyTappableBuffSystem.MyHealthSystem.ResetHealthHealthBuff();
		m_transTappableBuffGlow.gameObject.SetActive(true);
		StartCoroutine(WaitAndDestroy());
	}
	
	private void FULL_BATTLEGUAGE_buff_button_tapped()
	{
		m_objMyTappableBuffSystem.MyBattleGuage.SetBattleGuage();
		m_transTappableBuffGlow.gameObject.SetActive(true);
		StartCoroutine(WaitAndDestroy());
	}

	#endregion


	public IEnumerator WaitAndDestroy()
	{
		yield return new WaitForSeconds(m_fBuffGlowDuration);
		DestroyBuffIndicatorAndButton();
	}

	#region :: BUFF FUNCTIONALITY

	private void DestroyBuffIndicatorAndButton()
	{
		m_eBuffTapState = eBuffTapState.BUFF_DISABLED;
		MyTappableBuffSystem.m_ActiveTappableBuff = null;
		Destroy(this.gameObject);
		m_objMyTappableBuffSystem.RearrangeIndicators();
	}

	#endregion
}
