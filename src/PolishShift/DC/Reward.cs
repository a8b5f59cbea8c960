/*
 * Holds one daily-challenge reward: its day, type, subtype, quantity and claimed flag. A new
 * Reward starts at day -1 with type None.
 */
namespace PolishShift.DC
{
	public class Reward
	{
		public int m_iDay;

		public NewRewardType m_eType;

		public string m_sSubType;

		public int m_iQuantity;

		public bool m_bIsRewardClaimed;

		public Reward()
		{
			m_iDay = -1;
			m_eType = NewRewardType.None;
			m_sSubType = string.Empty;
			m_iQuantity = 0;
			m_bIsRewardClaimed = false;
		}

		/// <summary>
		/// Joins the five fields with "|||", writing the type as an int and the claimed flag as 1
		/// or 0.
		/// </summary>
		public override string ToString()
		{
			string text = string.Format("{0}|||{1}|||{2}|||{3}|||{4}", m_iDay, (int)m_eType, m_sSubType, m_iQuantity, m_bIsRewardClaimed ? 1 : 0);
			if (text != null && text.Length > 1)
			{
				return text;
			}
			return string.Empty;
		}
	}
}
