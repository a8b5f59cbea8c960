/// <summary>
/// The last fight's report as the result screens show it; WinScreen fills it when the fight ends.
/// </summary>
public class ReportStats
{
	private static ReportStats m_objInstance;

	public string PlayerRobotName;
	public string OpponentRobotName;
	public string MatchTime;
	public int PlayerSuccessfulHits;
	public int OpponentSuccessfulHits;
	public int PlayerHitsBlocked;
	public int OpponentHitsBlocked;
	public int PlayerCombosUnleashed;
	public int OpponentCombosUnleashed;

	public static ReportStats Instance
	{
		get
		{
			if (m_objInstance == null)
			{
				m_objInstance = new ReportStats();
			}
			return m_objInstance;
		}
	}
}
