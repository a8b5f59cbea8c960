/*
 * Reads tierrobots.txt once, into one list of robot names per tier, and answers tier and index
 * queries over it. Each line that is not blank and does not start with '#' becomes one tier; its
 * first comma field is skipped, and the remaining non-empty trimmed fields are names. The first
 * tier's names are also copied into a separate FTUE list. GetTierCount returns one less than the
 * number of lines loaded, so counts and searches leave out the last loaded tier.
 */
using System.Collections.Generic;

public class RobotsNamesInTier
{
	public List<string> m_RobotNames = new List<string>();
}

public class RobotsNameInfoInAllTiers
{
	public static RobotsNameInfoInAllTiers instance;

	public RobotsNamesInTier m_RobotNamesInFirstTier_FTUE;

	public List<RobotsNamesInTier> m_RobotsNamesInTier = new List<RobotsNamesInTier>();

	private RobotsNameInfoInAllTiers()
	{
		
		string strData = Utility.GetFileData("robot_info/tierrobots.txt");
		string[] arrLines = Globals.Split(strData, '\n', false);
		int tierId = 0;
		foreach(string strLine in arrLines)
		{
			if(strLine.StartsWith("#") || strLine.Trim() == string.Empty)
				continue;

			tierId++;

			RobotsNamesInTier rnit = new RobotsNamesInTier();
			m_RobotsNamesInTier.Add(rnit);

			string[] arrRobotName = strLine.Split(',');
			// Reads fields 1 onward: "x,a,b," yields names a and b, and the empty trailing field
			// is dropped.
			for(int i = 0; i < arrRobotName.Length-1; i++)
			{
				string rName = arrRobotName[1 + i].Trim();
				if(rName.Length > 0)
				{
					rnit.m_RobotNames.Add(rName);
				}
			}
		}

		m_RobotNamesInFirstTier_FTUE = new RobotsNamesInTier();

		// Indexes tier 0, so a file with no tier lines makes the constructor throw.
		for(int i=0; i < m_RobotsNamesInTier[0].m_RobotNames.Count; i++)
		{
			
				m_RobotNamesInFirstTier_FTUE.m_RobotNames.Add(m_RobotsNamesInTier[0].m_RobotNames[i]);

			
		}
	}

	/// <summary>
	/// Only "Zeus" at tier index 3 and "Atom" at tier index 0 count as champions; the overload
	/// below ignores the tier.
	/// </summary>
	public bool IsChampionRobot(int iTIndex, string robotName)
	{
		if(iTIndex == 3 && Globals.Equals("Zeus", robotName))
			return true;
		
		if(iTIndex == 0 && Globals.Equals("Atom", robotName))
			return true;
		
		return false;
	}
	
	public bool IsChampionRobot(string robotName)
	{		
		if(Globals.Equals("Zeus", robotName))
			return true;
		
		if(Globals.Equals("Atom", robotName))
			return true;
		
		return false;
	}

	public List<string> GetRobotsList(int aTIndex, bool withGacha = false)
	{
		List<string> arrRobots;
		// With gacha on tier 2, a new list gets "cardinalchaos" at its front. Otherwise the stored
		// list itself is returned, so caller edits change the shared data.
		if(withGacha && aTIndex == 2)
		{
			arrRobots = new List<string>();
			arrRobots.AddRange(m_RobotsNamesInTier[aTIndex].m_RobotNames);
			arrRobots.Insert(0, "cardinalchaos");
		}
		else
		{
			arrRobots = m_RobotsNamesInTier[aTIndex].m_RobotNames;
		}
		return arrRobots;
	}

	public string GetRobotName(int aTIndex, int aIndex)
	{
		return m_RobotsNamesInTier[aTIndex].m_RobotNames[aIndex];
	}

	public int GetTierCount()
	{
		return m_RobotsNamesInTier.Count - 1;
	}

	public int GetRobotCountInTier(int aTIndex)
	{
		return m_RobotsNamesInTier[aTIndex].m_RobotNames.Count;
	}

	public int GetAllRobotCount()
	{
		// For 4 loaded lines of 5 names each, GetTierCount is 3, which sums 15 names and adds one
		// to return 16.
		int rCnt = 0;
		
		for(int i = 0; i < GetTierCount(); i++)
		{
			
			rCnt += m_RobotsNamesInTier[i].m_RobotNames.Count;
		}
		rCnt++;//atomrobot
		
		return rCnt;
	}

	public string GetBossName(int aTIndex)
	{
		// The boss is the robot of the tier's last tournament fight, as reported by Tournament.
		return Tournament.Instance.GetRobotName(aTIndex, Tournament.Instance.GetTotalFights(aTIndex) - 1);
	}

	public bool IsItLastTier(int aTierIndex)
	{
		// The last tier is GetTierCount()-1: with 5 loaded lines, that is index 3.
		if(aTierIndex == GetTierCount()-1)
		return true;
		else
		return false;
	}

	public bool IsItLastFight(int aTierIndex, int aFightIndex)
	{
		return (aFightIndex == (m_RobotsNamesInTier[aTierIndex].m_RobotNames.Count-1));
	}

	public static RobotsNameInfoInAllTiers Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new RobotsNameInfoInAllTiers();
			}
			return instance;
		}
	}

	public int GetTierofGivenRobot(string strRobotName)
	{	
		if(Globals.Contains(strRobotName, "custom_robot"))
		{
			// Reads the single character at index 13 and subtracts one, so a '2' there gives tier
			// 1; a name shorter than 14 characters makes Substring throw.
			return Globals.ConvertToInt(strRobotName.Substring(13, 1)) - 1;
		}
		for(int iTIndex = 0; iTIndex < GetTierCount(); iTIndex++)
		{
			for(int iIndex = 0; iIndex < m_RobotsNamesInTier[iTIndex].m_RobotNames.Count; iIndex++)
			{
				if(Globals.Equals(strRobotName, m_RobotsNamesInTier[iTIndex].m_RobotNames[iIndex]))
				{
					return iTIndex;
				}
			}
		}
		
		// Matches the tier that GetRobotsList inserts "cardinalchaos" into.
		if(Globals.Equals(strRobotName, "cardinalchaos"))
		{
			return 2;
		}
		// Uses the selected robot's custom tier whenever that robot is custom, whatever name was
		// passed; otherwise it falls through to -1.
		if(SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
		{
			return (int)SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotTier;
		}
		
		if(UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.Log ("It's impossible to reach here. something drastically wrong here.");
		}
		
		return -1;
	}

}
