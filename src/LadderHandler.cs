/*
 * Builds one Ladder per tier on first Instance access, with the array index equal to the tier
 * number. Each load overwrites gMAX_LADDERFIGHT, so afterwards it holds the last tier's value.
 */
using UnityEngine;

public class LadderHandler
{
    private static LadderHandler m_objInstance = null;
	public Ladder[] m_arrLadderData;

	private LadderHandler ()
	{
		int iTierCount = RobotsNameInfoInAllTiers.Instance.GetTierCount ();
		m_arrLadderData = new Ladder[iTierCount];
		
		for (int iii = 0; iii < iTierCount; iii++) {
			m_arrLadderData [iii] = new Ladder (iii);
		}
	}

	public static LadderHandler Instance {
		get {
			if (m_objInstance == null) {
				m_objInstance = new LadderHandler ();
			} 
			return m_objInstance;
		}
	}

	/// <summary>
	/// Does nothing; reaching Instance is what triggers loading.
	/// </summary>
	public void Init ()
	{

	}

	public string GetRewardBox (int TierIndex, int FightIndex)
	{
		return m_arrLadderData [TierIndex].GetRewardBox (FightIndex);
	}
}
