/*
 * Loads a comma-separated table of critical-damage rows and answers lookups against it. Each row
 * ties an inclusive rank-difference range to a PL pair and an AI pair of damage-percent and
 * probability values. The singleton Instance holds one shared list. ReadCriticalDamageData has to
 * run before GetCriticalDamageItem can return anything but a zero-filled default.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;
using ZalreLia;
using ZalreLia.Utilities;

/// <summary>
/// One table row. Every field starts at zero, which is also what a failed lookup returns.
/// </summary>
public class CriticalDamageItem
{
	public int m_MinRank;
	public int m_MaxRank;
	public float m_DamageInPercentPL;
	public int m_ProbabilityPL;
	public float m_DamageInPercentAI;
	public int m_ProbabilityAI;
	public CriticalDamageItem()
	{
		m_MinRank = 0;
		m_MaxRank = 0;
		m_DamageInPercentPL = 0.0f;
		m_ProbabilityPL = 0;
		m_DamageInPercentAI = 0.0f;
		m_ProbabilityAI = 0;
	}
}

public class CriticalDamageSystem
{
	public List<CriticalDamageItem> m_CriticalDamageDataList = new List<CriticalDamageItem>();

	private static CriticalDamageSystem m_objInstance;
	private CriticalDamageSystem()
	{
	}
	
	public static CriticalDamageSystem Instance
	{
		get
		{
			if (m_objInstance == null)
			{
				m_objInstance = new CriticalDamageSystem();
			}
			return m_objInstance;
		}
	}

	public void ReadCriticalDamageData(string filename)
	{
		string str = Utility.GetFileData(filename);
		string[] rows = Globals.Split(str, '\n', false);
		Debug.Log(filename);

		// Clearing first means each read replaces the table instead of appending to it.
		m_CriticalDamageDataList.Clear();

		foreach (string item in rows)
		{
			// Only lines whose very first character is '#' count as comments. Whitespace-only
			// lines are also skipped.
			if (item.StartsWith("#") || string.IsNullOrEmpty(item.Trim()))
				continue;

			string[] rowValues = item.Split(',');

			CriticalDamageItem cItem = new CriticalDamageItem();
			// Row layout is "min:max,damagePL,probPL,damageAI,probAI". For example,
			// "-2:3,1.5,20,1.2,10" gives ranks -2 to 3, PL damage 1.5 with probability 20, and AI
			// damage 1.2 with probability 10.
			string[] strRankDiff = rowValues[0].Split(':');
			cItem.m_MinRank = Convert.ToInt32(strRankDiff[0].ToString().Trim());
			cItem.m_MaxRank = Convert.ToInt32(strRankDiff[1].ToString().Trim());

			// Floats parse with the invariant culture, so '.' is always the decimal separator. The
			// integer fields use Convert.ToInt32 with the current culture.
			cItem.m_DamageInPercentPL = (float)Convert.ToDouble(rowValues[1].ToString().Trim(), CultureInfo.InvariantCulture);
			cItem.m_ProbabilityPL = Convert.ToInt32(rowValues[2].ToString().Trim());
			cItem.m_DamageInPercentAI = (float)Convert.ToDouble(rowValues[3].ToString().Trim(), CultureInfo.InvariantCulture);
			cItem.m_ProbabilityAI = Convert.ToInt32(rowValues[4].ToString().Trim());

			m_CriticalDamageDataList.Add(cItem);
		}
	}

	public CriticalDamageItem GetCriticalDamageItem(int rank_diff)
	{
		for (int i = 0; i < m_CriticalDamageDataList.Count; i++)
		{
			// Both bounds are inclusive, so rank_diff 3 matches a "0:3" row. When ranges overlap,
			// the first row in file order wins.
			if ((rank_diff) >= m_CriticalDamageDataList[i].m_MinRank && (rank_diff) <= m_CriticalDamageDataList[i].m_MaxRank)
			{
				return m_CriticalDamageDataList[i];
			}
		}

		// No match, or an empty table, returns a new all-zero item rather than null, so callers
		// get zero damage and zero probability.
		CriticalDamageItem cItem = new CriticalDamageItem();
		return cItem;
	}
}
