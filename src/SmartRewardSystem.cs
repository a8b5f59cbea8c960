/*
 * Picks a robot name as a reward, weighted by total play time and time since last login. A lazily
 * created singleton reads a data file once when it is built. Fixed rows in that file hold the
 * score factors, six comma-separated robot groups, and score thresholds with a chance for each
 * group. GetRobotCoreName maps the combined score to one threshold row, draws a group from that
 * row's cumulative chances and returns a random name from the group.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class SmartRewardSystem
{
	private static SmartRewardSystem instance = null;

	public static int MAX_GROUPS = 6;

	// These are read from the SRS data file.
	public int m_iTotalGamplayDurFactor = 4;	// hours
	public int m_iDurSinceLastLoginFactor = 5;	// hours
	public int m_iPlayerLevelFactor = 2;		// not using.

	private List<string> m_listGrpRobots = new List<string>();

	// Probabilties of each reward group.
	private class RewardProbInfo
	{
		public int m_iScore;
		public int[] m_arrGrpProb = new int[MAX_GROUPS];
	}
	private List<RewardProbInfo> m_listSRSInfo = new List<RewardProbInfo>();

	public List<string> m_listRobots = new List<string>();

	public static SmartRewardSystem Instance
	{
		get
		{
			if (instance == null)
				instance = new SmartRewardSystem();
			return instance;
		}
	}

	private SmartRewardSystem()
	{
		ReadData();
	}

	private void ReadData()
	{
		string s = Utility.GetFileData("srs_data/srs_data.txt");
		string[] strAllRow = Globals.Split(s, '\n', false);
		for (int i = 0; i < strAllRow.Length; i++)
		{
			if (string.IsNullOrEmpty(strAllRow[i]) || strAllRow[i].StartsWith("#"))
				continue;

			string[] strAllCol = Globals.Split(strAllRow[i], ',', false);

			// Row numbers count every line, including the skipped blank and # lines, so each case
			// refers to a fixed line of the file.
			switch (i)
			{
				case 2:
					m_iTotalGamplayDurFactor = Globals.ConvertToInt(strAllCol[0]);
					m_iDurSinceLastLoginFactor = Globals.ConvertToInt(strAllCol[1]);
					m_iPlayerLevelFactor = Globals.ConvertToInt(strAllCol[2]);
					break;
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
					StringBuilder sb = new StringBuilder();
					for (int n = 1; n < strAllCol.Length; n++)
					{
						sb.Append(strAllCol[n]);
						if (n < strAllCol.Length - 1)
							sb.Append(",");

						m_listRobots.Add(strAllCol[n]);
					}
					m_listGrpRobots.Add(sb.ToString());
					break;
				case 14:
				case 15:
				case 16:
				case 17:
				case 18:
				case 19:
					int sum = 0;
					RewardProbInfo rpInfo = new RewardProbInfo();
					rpInfo.m_iScore = Globals.ConvertToInt(strAllCol[0]);
					// Chances are stored as running totals. The row 10,20,30,20,10,5,5 gives
					// threshold 10 and totals 20,50,70,80,95,100.
					for (int j = 1; j <= MAX_GROUPS; j++)
					{
						rpInfo.m_arrGrpProb[j - 1] = sum + Globals.ConvertToInt(strAllCol[j]);
						sum = rpInfo.m_arrGrpProb[j-1];
					}
					m_listSRSInfo.Add(rpInfo);
					break;
			}
		}
	}
	
	public void Init()
	{		
	}

	private int GetTotalDurationGamePlayWeightedScore()
	{
		TimeSpan ts = TimeSpan.FromSeconds(CustomRealTimer.getCustomRealTime());
		int iScore = 0;
		// Minutes are dropped: 90000 seconds is 1 day and 1 hour, which makes 25 hours, and times
		// the default factor 4 gives 100.
		if (ts.Days > 0)
			iScore = ts.Days * 24;
		iScore += ts.Hours;
		return iScore * m_iTotalGamplayDurFactor;
	}

	private int GetDurationSinceLastLoginWeightedScore()
	{
		return Globals.GetSRSLastLoginTime() * m_iDurSinceLastLoginFactor;
	}

	private RewardProbInfo GetRewardProbInfo(int iScore)
	{
		RewardProbInfo probInfo = m_listSRSInfo[0];
		// The loop runs downward and keeps overwriting, so the result is the first entry in file
		// order whose threshold is below the score, or entry 0 if there is none. The list must not
		// be empty.
		for (int i = m_listSRSInfo.Count - 1; i >= 0; i--)
		{
			if (iScore > m_listSRSInfo[i].m_iScore)
			{
				probInfo = m_listSRSInfo[i];
			}
		}
		return probInfo;
	}

	public string GetRobotCoreName()
	{
		int iTotalGamePlayWeightedScore = GetTotalDurationGamePlayWeightedScore();
		int iDurationSinceLastLoginWeightedScore = GetDurationSinceLastLoginWeightedScore();

		int iScore = 0;
		iScore += iTotalGamePlayWeightedScore;
		iScore += iDurationSinceLastLoginWeightedScore;

		RewardProbInfo probInfo = GetRewardProbInfo(iScore);

		// The integer Range excludes its maximum, so the draw is 0 to 99. With totals 20,50,70 a
		// draw of 63 picks group 2, and a draw at or above the last total falls back to group 0.
		int iRand = UnityEngine.Random.Range(0, 100);
		int g = 0;
		for (int p = 0; p < probInfo.m_arrGrpProb.Length; p++)
		{
			if (iRand < probInfo.m_arrGrpProb[p])
			{
				g = p;
				break;
			}
		}

		// Get robot group.
		string[] strGrp = Globals.Split(m_listGrpRobots[g], ',', false);

		return strGrp[UnityEngine.Random.Range(0, strGrp.Length)];
	}
}
