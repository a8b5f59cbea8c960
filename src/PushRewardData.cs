/*
 * Reads the reward table once, when Instance is first used, into m_PushDeveloperRewardData in file
 * order, then pads the list so callers can index the first three entries without checking the
 * count.
 */
using System.Collections.Generic;

/// <summary>
/// The three local-push rewards (ids 901 to 903), one row each in push_reward/push_rewards.txt:
/// active(0/1),number,category,type,param1,param2,quantity,minutes. Missing rows stay inactive.
/// </summary>
public class PushRewardData
{
	public class PushDeveloperRewardData
	{
		public int m_Active;
		public int m_pushNumber;
		public string m_Category = string.Empty;
		public string m_Type = string.Empty;
		public string m_Param1 = string.Empty;
		public string m_Param2 = string.Empty;
		public int m_Qty;
		public int m_TimeInMinutes;
	}

	public List<PushDeveloperRewardData> m_PushDeveloperRewardData = new List<PushDeveloperRewardData>();
	static PushRewardData m_objInstance = null;

	public static PushRewardData Instance
	{
		get
		{
			if (m_objInstance == null)
			{
				m_objInstance = new PushRewardData();
			}
			return m_objInstance;
		}
	}

	PushRewardData()
	{
		// When the read gives null, an empty string is split instead, so the list ends up holding
		// only the padded entries.
		string sFileData = Utility.GetFileData("push_reward/push_rewards.txt");
		foreach (string sLine in Globals.Split(sFileData ?? string.Empty, '\n'))
		{
			string[] arrValues = Globals.Split(sLine, ',');
			// Rows with fewer than eight fields, or that start with '#', are skipped; any fields
			// after the eighth are ignored.
			if (arrValues.Length < 8 || sLine.StartsWith("#"))
			{
				continue;
			}
			m_PushDeveloperRewardData.Add(new PushDeveloperRewardData { m_Active = Globals.ConvertToInt(arrValues[0]), m_pushNumber = Globals.ConvertToInt(arrValues[1]), m_Category = arrValues[2], m_Type = arrValues[3],
				m_Param1 = arrValues[4], m_Param2 = arrValues[5], m_Qty = Globals.ConvertToInt(arrValues[6]), m_TimeInMinutes = Globals.ConvertToInt(arrValues[7]) });
		}
		// Default entries have m_Active 0 and are added only until the list holds three; if the
		// file has more rows than that, all of them are kept.
		while (m_PushDeveloperRewardData.Count < 3)
		{
			m_PushDeveloperRewardData.Add(new PushDeveloperRewardData());
		}
	}
}
