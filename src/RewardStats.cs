/// <summary>
/// The last fight's prize and bonuses, kept for the reward screens.
/// </summary>
public class RewardStats
{
	public bool RewardEnbled;
	public bool WinFight;
	public string SaveIngameLevelName = string.Empty;
	public int FightPrize;
	public int TimeBonus;
	public int PerfectBouns;
	public int DecalBouns;
	public int OffenseBouns;
	public int DefenseBouns;
	public int HealthBouns;
	public int RippOffBouns;
	public int SPMoveBouns;
	public int CoinDoublerBouns;
	public int OffenseStar;
	public int DefenseStar;
	public int HealthStar;

	static RewardStats m_objInstance = null;

	/// <summary>
	/// Created on first use and kept for the rest of the run, so every field keeps its value until
	/// it is overwritten.
	/// </summary>
	public static RewardStats Instance
	{
		get
		{
			if (m_objInstance == null)
			{
				m_objInstance = new RewardStats();
			}
			return m_objInstance;
		}
	}

	public int Total
	{
		// This is the prize plus every bonus except the coin doubler, which GrandTotal adds on
		// top.
		get { return FightPrize + TimeBonus + PerfectBouns + DecalBouns + OffenseBouns + DefenseBouns + HealthBouns + RippOffBouns + SPMoveBouns; }
	}

	public int GrandTotal
	{
		get { return Total + CoinDoublerBouns; }
	}

	/// <summary>
	/// Stars out of three for a value out of iMax.
	/// </summary>
	public void SetOffenseBounsStar(int iValue, int iMax)	{ OffenseStar = GetStars(iValue, iMax); }
	public void SetDefenseBounsStar(int iValue, int iMax)	{ DefenseStar = GetStars(iValue, iMax); }
	public void SetHealthBounsStar(int iValue, int iMax)	{ HealthStar = GetStars(iValue, iMax); }

	static int GetStars(int iValue, int iMax)
	{
		// Integer division rounds down, so 50 of 100 gives 150 / 100 = 1 star, 99 of 100 gives 2,
		// and only the full value gives 3. The result is clamped to 0..3, and an iMax of zero or
		// less gives no stars.
		return iMax <= 0 ? 0 : UnityEngine.Mathf.Clamp(iValue * 3 / iMax, 0, 3);
	}
}
