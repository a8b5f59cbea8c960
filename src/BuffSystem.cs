/*
 * Turns the active buff ID into three numbers that other code reads: a damage multiplier, a health
 * regeneration rate and a battle gauge generation rate.
 */
using UnityEngine;

public class BuffSystem : MonoBehaviour
{
	float m_fBuffHealthGenerationRate = 0f;
	float m_fBuffBGGenerationRate = 0f; // Should keep this value in sync with BG tweak parameters (fractional value only)
	float m_fBuffDamageMultiplier = 1.0f; // Should keep this value in sync with buff tweak parameters, will be used as fractional value.
	eBuff m_eCurrentActiveBuff = eBuff.INVALID;
	
	public float BuffDamageMultiplier { get { return m_fBuffDamageMultiplier; } }
	public float BuffHealthGenerationRate { get { return m_fBuffHealthGenerationRate; } }
	public float BuffBGGenerationRate { get { return m_fBuffBGGenerationRate; } }

	/// <summary>
	/// Resets all three values to neutral (1, 0, 0) before applying the one for eBuffID, so buffs
	/// never stack. The coin buffs and any unlisted ID leave everything neutral. Defense buffs use
	/// the same multiplier with values below 1, so DEFENSE_PLUS gives 0.75.
	/// </summary>
	public void SetBuffConstantsForActiveBuff( eBuff eBuffID )
	{
		m_fBuffDamageMultiplier = 1.0f;
		m_fBuffHealthGenerationRate = 0f;
		m_fBuffBGGenerationRate = 0f;

		switch( eBuffID )
		{
            case eBuff.DAMAGE_PLUSPLUS: m_fBuffDamageMultiplier = 1.5f; break;
            case eBuff.DAMAGE_PLUS: m_fBuffDamageMultiplier = 1.25f; break;

            case eBuff.DEFENSE_PLUSPLUS: m_fBuffDamageMultiplier = 0.5f; break;
            case eBuff.DEFENSE_PLUS: m_fBuffDamageMultiplier = 0.75f; break;

            case eBuff.COINS_PLUSPLUS: break;
            case eBuff.COINS_PLUS: break;

            case eBuff.REPAIR_PLUSPLUS: m_fBuffHealthGenerationRate = 0.5f; break;
            case eBuff.REPAIR_PLUS: m_fBuffHealthGenerationRate = 0.25f; break;

            case eBuff.BOOST_PLUSPLUS: m_fBuffBGGenerationRate = 2f; break;
            case eBuff.BOOST_PLUS: m_fBuffBGGenerationRate = 1f; break;

		}

	}
	
	void Start () {
	}
	
	void Update () {
	}
}
