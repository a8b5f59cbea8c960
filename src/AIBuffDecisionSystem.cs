/// <summary>
/// Buff decision system.
/// This script analyses the given input and decides as when to do the buffs.
/// </summary>
using System;
using UnityEngine;

public class AIBuffDecisionSystem : MonoBehaviour
{
	private const float fBuffDecisionInterval = 1.0f;
	/// <summary>
	/// Starts at 0, so the first frame only pushes it below zero and the first decision pass runs
	/// on the second frame.
	/// </summary>
	private float m_fBuffDecisionTimer;
	private TappableBuffSystem m_TappableBuffSystem;
	/// <summary>
	/// Buff picked by the last GetTappleBuffID call; the AIBuffDecision_ methods act on it, and
	/// Update calls them only after a scan has returned a valid ID.
	/// </summary>
	private TappableBuff m_objTappableBuff;
	
	public TappableBuff MyTappableBuff
	{
		get{ return this.m_objTappableBuff;}
		set{m_objTappableBuff = value;}
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	/// <summary>
	/// Must be called before any decision can happen; while no system is linked, GetTappleBuffID
	/// always returns INVALID.
	/// </summary>
	public void SetBuffSystem(TappableBuffSystem boostSystem)
	{
		m_TappableBuffSystem = boostSystem;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Runs only on frames where the countdown has expired, so the rule methods and their
		// random rolls run about once per second, not once per frame.
		if(CheckForBuffDecisionEvent())
		{
			// A scan result of INVALID matches no case, so nothing is tapped on that pass.
			switch(GetTappleBuffID())
			{
			case eTappableBuff.FULL_HEALTH:
				AIBuffDecision_FULL_HEALTH();
				break;
			case eTappableBuff.FULL_BATTLEGUAGE:
				AIBuffDecision_FULL_BATTLEGUAGE();
				break;
			case eTappableBuff.DOUBLE_DAMAGE:
				AIBuffDecision_DOUBLE_DAMAGE();
				break;
			case eTappableBuff.FULL_DEFENSE:
				AIBuffDecision_FULL_DEFENSE();
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns the ID of the first buff in list order that has a valid ID and is tappable, and
	/// stores that buff for the rule methods. Returns INVALID when no system is linked, when the
	/// list is empty, or while the system has an active buff.
	/// </summary>
	private eTappableBuff GetTappleBuffID()
	{
		if(m_TappableBuffSystem != null)
		{
			for(int i=0;i<m_TappableBuffSystem.m_TappableBoostList.Count;i++)
			{
				if(m_TappableBuffSystem.m_TappableBoostList[i].MyBuffID != eTappableBuff.INVALID)
				{
					// No buff is picked while the system has an active buff, so the rule methods
					// are not reached again until that slot is cleared.
					if(m_TappableBuffSystem.m_ActiveTappableBuff == null)
					{
						if(m_TappableBuffSystem.m_TappableBoostList[i].MyTAPState == eBuffTapState.BUFF_TAPPABLE)
						{
							m_objTappableBuff = m_TappableBuffSystem.m_TappableBoostList[i];
							return m_TappableBuffSystem.m_TappableBoostList[i].MyBuffID;
						}
					}
				}
			}
		}
		
		return eTappableBuff.INVALID;
	}
	
	private bool CheckForBuffDecisionEvent()
	{
		// Counts down while the timer is at or above zero and reports no decision; once it is
		// below zero it reloads to fBuffDecisionInterval and reports one. Example at 60 frames per
		// second: from 1.0 it takes about 61 frames to go below zero.
		if(m_fBuffDecisionTimer >= 0)
		{
			m_fBuffDecisionTimer -= Time.deltaTime;
			return false;
		}
		
		m_fBuffDecisionTimer = fBuffDecisionInterval;
		return true;
	}
	
	/// <summary>
	/// Taps the full-health buff under two separate rules: a 10% roll when health is below 40% of
	/// start health during a special-move reaction, and an 80% roll when health is below 20%.
	/// </summary>
	public void AIBuffDecision_FULL_HEALTH()
	{
		if(m_objTappableBuff.MyTAPState == eBuffTapState.BUFF_TAPPABLE)
		{
			//If AI is in special move reaction make use of the full health buff
			if(m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.CurrentHealth < 0.4f * m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.StartHealth)
			{
				if(m_objTappableBuff.MyTappableBuffSystem.MyAnimController.IsInSpecialMoveReaction())
				{
					// Range(0f,100f) <= 10 passes about one pass in ten; the other rolls read the
					// same way, so <= 80 passes about 80% of the time.
					if(UnityEngine.Random.Range(0f,100f) <= 10)
					{
						if(Debug.isDebugBuild)
							Debug.Log("Filling AI health as 20% health left");
						m_objTappableBuff.MyBuffButtonTapped();
					}

				}
			}
			// If AI health is less than 20% activate it immedietly
			if(m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.CurrentHealth < 0.2f * m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.StartHealth)
			{
				// This check does not depend on the one above, so under 20% health during a
				// special-move reaction both rolls run in the same pass. Example: start 1000 and
				// current 150 is below both 200 and 400.
				if(UnityEngine.Random.Range(0f,100f) <= 80)
				{
					if(Debug.isDebugBuild)
						Debug.Log("Filling AI health as 20% health left");
					m_objTappableBuff.MyBuffButtonTapped();
				}
			}
		}
	}
	
	/// <summary>
	/// Rules are tried in order and only the first whose condition holds rolls. If
	/// bBUFF_IsSPExecutedOnce is set on this fighter's animation controller, the roll is 10%.
	/// Otherwise the opponent under 30% health gives 40%, then this fighter under 30% gives 40%,
	/// and this fighter above 90% gives 1%. These last three rules are skipped when
	/// BattleGaugePoints is exactly 300.
	/// </summary>
	public void AIBuffDecision_FULL_BATTLEGUAGE()
	{
		if(m_objTappableBuff.MyTAPState == eBuffTapState.BUFF_TAPPABLE)
		{
			// If SP move is playing by opponent
			if(m_objTappableBuff.MyTappableBuffSystem.MyAnimController.bBUFF_IsSPExecutedOnce)
			{
				if(UnityEngine.Random.Range(0f,100f) <= 10)
				{
					if(Debug.isDebugBuild)
						Debug.Log("Filling AI BG as SP move executed by AI");
					m_objTappableBuff.MyBuffButtonTapped();
				}
			}
			else{
				//Happens when opponent health is low
				if((m_objTappableBuff.MyTappableBuffSystem.OppTappableBuffSystem.MyHealthSystem.CurrentHealth < 0.3f * m_objTappableBuff.MyTappableBuffSystem.OppTappableBuffSystem.MyHealthSystem.StartHealth)
				   && (m_objTappableBuff.MyTappableBuffSystem.MyBattleGuage.BattleGaugePoints != 300f))
				{
					// Example: the opponent at 250 of 1000 start health is under 300, so with
					// BattleGaugePoints at 120 this 40% roll runs.
					if(UnityEngine.Random.Range(0f,100f) <= 40)
					{
						if(Debug.isDebugBuild)
							Debug.Log("Filling AI BG since health is > 90%");
						m_objTappableBuff.MyBuffButtonTapped();
					}
				}
				else
				{
					//Happens when AI health is very less than player currently
					if(m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.CurrentHealth < 0.3 * m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.StartHealth 
					   && m_objTappableBuff.MyTappableBuffSystem.MyBattleGuage.BattleGaugePoints != 300f)
					{
						if(UnityEngine.Random.Range(0f,100f) <= 40)
						{
							if(Debug.isDebugBuild)
								Debug.Log("Filling AI BG health of AI less than 30% ");
							m_objTappableBuff.MyBuffButtonTapped();
						}
						
					}
					else{
						//Happens randomly
						if(m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.CurrentHealth > 0.9f * m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.StartHealth && m_objTappableBuff.MyTappableBuffSystem.MyBattleGuage.BattleGaugePoints != 300f)
						{
							if(UnityEngine.Random.Range(0f,100f) <= 1)
							{
								if(Debug.isDebugBuild)
									Debug.Log("Filling AI BG since health is > 90%");
								m_objTappableBuff.MyBuffButtonTapped();
							}
							
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Uses the same first-match order as the battle-gauge rules. Special-move success gives 10%,
	/// and this fighter trailing the opponent by more than 30% of its own start health gives 50%.
	/// Next come the opponent under 30% and this fighter under 30%, at 40% each. Otherwise there is
	/// a 1% roll, but only when this fighter is not reacting to a special move.
	/// </summary>
	public void AIBuffDecision_DOUBLE_DAMAGE()
	{
		if(m_objTappableBuff.MyTAPState == eBuffTapState.BUFF_TAPPABLE)
		{
			if(m_objTappableBuff.MyTappableBuffSystem.MyAnimController.IsInSpecialMoveSuccess())
			{
				//AI is in special move state
				if(UnityEngine.Random.Range(0f,100f) <= 10)
				{
					if(Debug.isDebugBuild)
						Debug.Log("AI activating Double damage when in Special Move");
					m_objTappableBuff.MyBuffButtonTapped();
				}
				
			}
			else{
				// Health is 30% less
				if((m_objTappableBuff.MyTappableBuffSystem.OppTappableBuffSystem.MyHealthSystem.CurrentHealth - 
				    m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.CurrentHealth) 
				   > 0.3f * m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.StartHealth)
				{
					// Example: own start 1000, opponent at 800 and own at 450 give a gap of 350,
					// which is above 300, so this 50% roll runs. When this fighter leads, the gap
					// is negative and fails the test while start health is positive.
					if(UnityEngine.Random.Range(0f,100f) <= 50)
					{
						if(Debug.isDebugBuild)
							Debug.Log("AI activating Double damage when his health is 30% less than player health");
						m_objTappableBuff.MyBuffButtonTapped();
					}
				}
				else{
					//Opponent health is very low
					if(m_objTappableBuff.MyTappableBuffSystem.OppTappableBuffSystem.MyHealthSystem.CurrentHealth < 0.3f * m_objTappableBuff.MyTappableBuffSystem.OppTappableBuffSystem.MyHealthSystem.StartHealth)
					{
						if(UnityEngine.Random.Range(0f,100f) <= 40)
						{
							if(Debug.isDebugBuild)
								Debug.Log("AI activating Double damage since opp health is < 30%");
							m_objTappableBuff.MyBuffButtonTapped();
						}	
					}
					else{
						//AI health is very low
						if(m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.CurrentHealth < 0.3 * m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.StartHealth)
						{
							if(UnityEngine.Random.Range(0f,100f) <= 40)
							{
								if(Debug.isDebugBuild)
									Debug.Log("AI activating Double damage health of AI less than 30% ");
								m_objTappableBuff.MyBuffButtonTapped();
							}
							
						}
						else{
							//Activate randomly
							if(!m_objTappableBuff.MyTappableBuffSystem.MyAnimController.IsInSpecialMoveReaction())
							{
								//Randomly use it
								if(UnityEngine.Random.Range(0f,100f) <= 1)
								{
									if(Debug.isDebugBuild)
										Debug.Log("AI activating Double damage randomly");
									m_objTappableBuff.MyBuffButtonTapped();
								}	
							}
						}
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// Mirrors the double-damage rules, except that the first rule checks for a special-move
	/// reaction instead of success and the final 1% roll has no animation check.
	/// </summary>
	public void AIBuffDecision_FULL_DEFENSE()
	{
		if(m_objTappableBuff.MyTAPState == eBuffTapState.BUFF_TAPPABLE)
		{
			if(m_objTappableBuff.MyTappableBuffSystem.MyAnimController.IsInSpecialMoveReaction())
			{
				//AI is in special move reaction state
				if(UnityEngine.Random.Range(0f,100f) <= 10)
				{
					if(Debug.isDebugBuild)
						Debug.Log("AI activating Full defense when in Special Move reaction");
					m_objTappableBuff.MyBuffButtonTapped();
				}
				
			}
			else{
				// Health is 30% less
				if((m_objTappableBuff.MyTappableBuffSystem.OppTappableBuffSystem.MyHealthSystem.CurrentHealth - 
				    m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.CurrentHealth) 
				   > 0.3f * m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.StartHealth)
				{
					if(UnityEngine.Random.Range(0f,100f) <= 50)
					{
						if(Debug.isDebugBuild)
							Debug.Log("AI activating Full defense when his health is 30% less than player health");
						m_objTappableBuff.MyBuffButtonTapped();
					}
				}
				else{
					//Opponent health is very low
					if(m_objTappableBuff.MyTappableBuffSystem.OppTappableBuffSystem.MyHealthSystem.CurrentHealth < 0.3f * m_objTappableBuff.MyTappableBuffSystem.OppTappableBuffSystem.MyHealthSystem.StartHealth)
					{
						if(UnityEngine.Random.Range(0f,100f) <= 40)
						{
							if(Debug.isDebugBuild)
								Debug.Log("AI activating Full defense since opp health is < 30%");
							m_objTappableBuff.MyBuffButtonTapped();
						}	
					}
					else{
						//AI health is very low
						if(m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.CurrentHealth < 0.3 * m_objTappableBuff.MyTappableBuffSystem.MyHealthSystem.StartHealth)
						{
							if(UnityEngine.Random.Range(0f,100f) <= 40)
							{
								if(Debug.isDebugBuild)
									Debug.Log("AI activating Full defense health of AI less than 30% ");
								m_objTappableBuff.MyBuffButtonTapped();
							}
							
						}
						else{
							//Randomly use it

							if(UnityEngine.Random.Range(0f,100f) <= 1)
							{
								if(Debug.isDebugBuild)
									Debug.Log("AI activating full defense randomly");
								m_objTappableBuff.MyBuffButtonTapped();
							}	
						}
					}
				}
				
			}
		}
	}
}
