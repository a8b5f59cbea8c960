using UnityEngine;

/// <summary>
/// The prize and bonuses of the fight just played, worked out from FightAnalysisData. Each bonus is a
/// share of the fight prize: offence, defence and health scale with the player's percentages, time with
/// the part of the time limit left; a perfect fight (no health lost), a rip-off and each successful
/// special move add fixed shares. Fights without a time limit give no time bonus; no skin is recorded
/// with a fight, so the skin bonus is 0.
/// </summary>
public class RewardData
{
	private const float OFFENCE_SHARE = 0.1f;
	private const float DEFENCE_SHARE = 0.1f;
	private const float HEALTH_SHARE = 0.1f;
	private const float TIME_SHARE = 0.1f;
	private const float PERFECT_SHARE = 0.25f;
	private const float RIPOFF_SHARE = 0.15f;
	private const float SPECIAL_MOVE_SHARE = 0.05f;

	private static RewardData m_objInstance;

	public static RewardData Instance
	{
		get
		{
			if (m_objInstance == null)
			{
				m_objInstance = new RewardData();
			}
			return m_objInstance;
		}
	}

	private RobotFightAnalysis UserData
	{
		get { return FightAnalysisData.Instance.m_objUserRobotAnalysisData; }
	}

	/// <summary>
	/// fShare of the prize times fPercent (clamped to 0..100) percent, rounded.
	/// </summary>
	private int Share(float fShare, float fPercent)
	{
		return Mathf.RoundToInt(GetFightPrize() * fShare * Mathf.Clamp(fPercent, 0f, 100f) / 100f);
	}

	public int GetFightPrize()
	{
		return FightAnalysisData.Instance.FightPrize;
	}

	public int GetOffenceBonus()
	{
		return Share(OFFENCE_SHARE, UserData.GetOffensePercentage());
	}

	public int GetDefenseBonus()
	{
		return Share(DEFENCE_SHARE, UserData.GetDefensePercentage());
	}

	public int GetHealthBonus()
	{
		return Share(HEALTH_SHARE, UserData.GetHealthRemainingPercenatge());
	}

	public int GetTimeBonus()
	{
		FightAnalysisData objData = FightAnalysisData.Instance;
		if (objData.TimeLimit <= 0f)
			return 0;
		return Share(TIME_SHARE, (objData.TimeLimit - objData.FightTime) * 100f / objData.TimeLimit);
	}

	public int GetPerfectBonus()
	{
		return UserData.GetHealthRemainingPercenatge() >= 100f ? Share(PERFECT_SHARE, 100f) : 0;
	}

	public int GetRipOffBonus()
	{
		return UserData.RipOffPerformed ? Share(RIPOFF_SHARE, 100f) : 0;
	}

	public int GetSpecialMoveBonus()
	{
		return Share(SPECIAL_MOVE_SHARE, 100f) * UserData.SuccessfulSPsPerformed;
	}

	public int GetSkinBonus()
	{
		return 0;
	}
}
