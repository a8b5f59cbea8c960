/*
 * Counts one robot's actions and results during a fight and derives offense, defense and
 * health-remaining percentages from those counts. FightAnalysisData owns one record for the user
 * and one for the opponent, and it raises the counters through the public properties and fields.
 * This class only stores the counts and computes ratios. SPDataList holds three per-special-move
 * slots that the constructor creates and that are reused across fights, because ResetAnalysisData
 * zeroes them in place instead of rebuilding the list. Each percentage method guards its zero
 * denominator before dividing.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobotFightAnalysis
{
	private int m_iTotalHits = 0;
	private int m_iTotalHitsLanded = 0;
	private int m_iTotalHitsBlocked = 0;
	/// <summary>
	/// HitEvent in FightAnalysisData leaves this counter alone and it changes only through
	/// TotalHitsSideStepped, yet GetDefensePercentage counts it as a successful defence.
	/// </summary>
	private int m_iTotalHitsSideStepped = 0;
	private int m_iTotalHitsTaken = 0;
	private int m_iSuccessfulCombosPerformed = 0;
	private int m_iSuccessfulSPPerformed = 0;
	private int m_iSpecialMovesMissed = 0;
	private int m_iSpecialMovesBlocked = 0;

	private int m_iLeftPunches = 0;
	private int m_iRightHooks = 0;
	private int m_iRightLowercuts = 0;
	private int m_iLowerLeftHooks = 0;
	private int m_iRightPunches = 0;

	private int m_iLeftUppercuts = 0;
	private int m_iPowerfulTurbos = 0;
	private int m_iDoubleUppercuts = 0;
	private int m_iPowerfulRightHooks = 0;
	private int m_iAggressiveRightPunches = 0;

	private float m_iHealthRemaining = 0;
	private float m_iMaxHealth = 0;
	private bool m_bRipOffPerformed = false;

	/// <summary>
	/// Nothing in this class sets Defence, Offence or combos, and ResetAnalysisData leaves them as
	/// they are.
	/// </summary>
	public float Defence;
	public float Offence;
	public int combos;

	/// <summary>
	/// Slot 1 is SpecialMove2, slot 2 is SpecialMove3, and slot 0 is any other special move, as
	/// FightAnalysisData maps them; the reset loop here assumes exactly three entries.
	/// </summary>
	public List<SPData> SPDataList;

	#region Public Variables
	public CharacterState m_LastAction;

	public int m_iTotalBlocked;
	public int m_iTotalSPBlocked;
	public int m_iMissedLPCount;
	public int m_iMissedHPCount;
	public int m_iCounterAttk;
	public int m_iCounterWithSPAttk;
	#endregion Public Variables

	/// <summary>
	/// Fills the three slots up front so that FightAnalysisData can index them without checks.
	/// </summary>
	public RobotFightAnalysis()
	{
		SPDataList = new List<SPData>();
		for (int i = 0; i < 3; i++)
		{
			SPData spData = new SPData();
			SPDataList.Add(spData);
		}
	}

	public int TotalHits
	{
		get { return m_iTotalHits; }
		set { m_iTotalHits = value; }
	}

	public int TotalHitsLanded
	{
		get { return m_iTotalHitsLanded; }
		set { m_iTotalHitsLanded = value; }
	}

	public int TotalHitsBlocked
	{
		get { return m_iTotalHitsBlocked; }
		set { m_iTotalHitsBlocked = value; }
	}

	public int TotalHitsSideStepped
	{
		get { return m_iTotalHitsSideStepped; }
		set { m_iTotalHitsSideStepped = value; }
	}

	public int TotalHitsTaken
	{
		get { return m_iTotalHitsTaken; }
		set { m_iTotalHitsTaken = value; }
	}

	public int SuccessfulCombosPerformed
	{
		get { return m_iSuccessfulCombosPerformed; }
		set { m_iSuccessfulCombosPerformed = value; }
	}

	public int SuccessfulSPsPerformed
	{
		get { return m_iSuccessfulSPPerformed; }
		set { m_iSuccessfulSPPerformed = value; }
	}

	public int SpecialMovesMissed
	{
		get { return m_iSpecialMovesMissed; }
		set { m_iSpecialMovesMissed = value; }
	}

	public int SpecialMovesBlocked
	{
		get { return m_iSpecialMovesBlocked; }
		set { m_iSpecialMovesBlocked = value; }
	}

	public int TotalLeftPunches
	{
		get { return m_iLeftPunches; }
		set { m_iLeftPunches = value; }
	}

	public int TotalRightHooks
	{
		get { return m_iRightHooks; }
		set { m_iRightHooks = value; }
	}

	public int TotalRightLowercuts
	{
		get { return m_iRightLowercuts; }
		set { m_iRightLowercuts = value; }
	}

	public int TotalLowerLeftHooks
	{
		get { return m_iLowerLeftHooks; }
		set { m_iLowerLeftHooks = value; }
	}

	public int TotalRightPunches
	{
		get { return m_iRightPunches; }
		set { m_iRightPunches = value; }
	}

	public int TotalLeftUppercuts
	{
		get { return m_iLeftUppercuts; }
		set { m_iLeftUppercuts = value; }
	}

	public int TotalPowerfulTurbos
	{
		get { return m_iPowerfulTurbos; }
		set { m_iPowerfulTurbos = value; }
	}

	public int TotalDoubleUppercuts
	{
		get { return m_iDoubleUppercuts; }
		set { m_iDoubleUppercuts = value; }
	}

	public int TotalPowerfulRightHooks
	{
		get { return m_iPowerfulRightHooks; }
		set { m_iPowerfulRightHooks = value; }
	}

	public int TotalAggressiveRightPunches
	{
		get { return m_iAggressiveRightPunches; }
		set { m_iAggressiveRightPunches = value; }
	}

	public float HealthRemaining
	{
		get { return m_iHealthRemaining; }
		set { m_iHealthRemaining = value; }
	}

	public float MaxHealth
	{
		get { return m_iMaxHealth; }
		set { m_iMaxHealth = value; }
	}

	public bool RipOffPerformed
	{
		get { return m_bRipOffPerformed; }
		set { m_bRipOffPerformed = value; }
	}

	/// <summary>
	/// With a positive MaxHealth the result is remaining over max times 100, e.g. 30 of 120 gives
	/// 25. Otherwise the division by 100 and the multiplication by 100 cancel, so the remaining
	/// value is returned as if it were already a percentage, e.g. 45 gives 45.
	/// </summary>
	public float GetHealthRemainingPercenatge()
	{
		float opponentHealthRemainingPercentage = 0;
		if (m_iMaxHealth > 0)
		{
			opponentHealthRemainingPercentage = ((m_iHealthRemaining / m_iMaxHealth) * 100);
		}
		else
		{
			opponentHealthRemainingPercentage = ((m_iHealthRemaining / 100) * 100);
		}
		return opponentHealthRemainingPercentage;
	}

	/// <summary>
	/// Landed over total hits times 100, e.g. 6 of 8 gives 75. With no hits it returns 0 before
	/// dividing, and it logs only in debug builds.
	/// </summary>
	public float GetOffensePercentage()
	{
		float offensePercentage;
		if (m_iTotalHits == 0)
		{
			offensePercentage = 0;
			return offensePercentage;
		}
		else
		{
			offensePercentage = ((float)m_iTotalHitsLanded / (float)m_iTotalHits) * 100;
		}
		if (Debug.isDebugBuild)
			Debug.Log("offensePercentage = " + offensePercentage);
		return offensePercentage;
	}

	/// <summary>
	/// Blocked plus side-stepped hits over all hits received, times 100: with 6 taken, 3 blocked
	/// and 1 side-stepped the result is 4 of 10, giving 40.
	/// </summary>
	public float GetDefensePercentage()
	{
		if (m_iTotalHitsTaken + m_iTotalHitsBlocked + m_iTotalHitsSideStepped <= 0)
		{
			return 0;
		}
		float defensePercentage = ((float)(m_iTotalHitsBlocked + m_iTotalHitsSideStepped) / (float)(m_iTotalHitsTaken + m_iTotalHitsBlocked + m_iTotalHitsSideStepped)) * 100;
		return defensePercentage;
	}

	/// <summary>
	/// Zeroes counters in place but leaves MaxHealth untouched, so the value from the last
	/// SetHealthStatus stays until it is set again.
	/// </summary>
	public void ResetAnalysisData()
	{
		TotalHits = 0;
		TotalHitsLanded = 0;
		TotalHitsBlocked = 0;
		TotalHitsSideStepped = 0;
		TotalHitsTaken = 0;

		SuccessfulCombosPerformed = 0;
		SuccessfulSPsPerformed = 0;
		SpecialMovesMissed = 0;
		SpecialMovesBlocked = 0;
		m_iLeftPunches = 0;
		m_iRightHooks = 0;
		m_iRightLowercuts = 0;
		m_iLowerLeftHooks = 0;
		m_iRightPunches = 0;
		m_iLeftUppercuts = 0;
		m_iPowerfulTurbos = 0;
		m_iDoubleUppercuts = 0;
		m_iPowerfulRightHooks = 0;
		m_iAggressiveRightPunches = 0;

		m_iHealthRemaining = 0;
		m_bRipOffPerformed = false;

		for (int i = 0; i < 3; i++)
		{
			SPDataList[i].m_iOppoHPWhenSPPerformed = 0;
			SPDataList[i].m_iSPMissed = 0;
			SPDataList[i].m_iSPPerformed = 0;
			SPDataList[i].m_iSPBlocked = 0;
		}

		m_LastAction = CharacterState.None;
		m_iTotalBlocked = 0;
		m_iTotalSPBlocked = 0;
		m_iMissedLPCount = 0;
		m_iMissedHPCount = 0;
		m_iCounterAttk = 0;
		m_iCounterWithSPAttk = 0;
	}

	/// <summary>
	/// One slot per special move: counts of uses, misses and blocks, plus the opponent health
	/// recorded at the first use.
	/// </summary>
	public class SPData
	{
		public int m_iSPPerformed;
		public int m_iSPMissed;
		public int m_iSPBlocked;
		public float m_iOppoHPWhenSPPerformed;
	}
}
