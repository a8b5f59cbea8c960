using UnityEngine;

public class Leaderboardmanager : BaseScreen
{
	int m_iSLIndex;
	bool[] m_bIsFBLeaderboardLoaded;
		
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	/// <summary>
	/// Keeps the caller's array itself, so later changes to its elements are seen here.
	/// </summary>
	public void SetFlags( ref bool[] bIsFBLeaderboardLoaded )
	{
		m_bIsFBLeaderboardLoaded = bIsFBLeaderboardLoaded;
	}
}
