/*
 * Creates one shared instance on first access, which reads a text resource and maps the first
 * comma-separated field of each non-comment line to an eStatistics value, keyed by its order of
 * appearance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Statistics
{
	public static Statistics instance = null;
	public Dictionary<int, eStatistics> m_dStatisticsSequence = new Dictionary<int, eStatistics>();
	public Dictionary<eStatistics, bool> m_dStatisticsData = new Dictionary<eStatistics, bool>();

	private Statistics()
	{
		Init();
	}

	public static Statistics Instance
	{
		get
		{
			if(instance==null)
			{
				instance = new Statistics();
			}
			return instance;
		}
	}

	public void Init()
	{
		LoadStatsSequence();
	}

    private void LoadStatsSequence()
    {
        TextAsset _objIni = AssetBundles.LoadResource("data/profile_screen/statistics_data", null, typeof(TextAsset)) as TextAsset;
        string[] _arrLines = _objIni.ToString().Split('\n');
        int iMapIndex = 0;
        m_dStatisticsSequence.Clear();
        foreach (string _strLevelInfo in _arrLines)
        {
            // Lines starting with # and blank lines are skipped without using an index, so keys
            // run 0, 1, 2 with no gaps; Enum.Parse throws if the first field is not an eStatistics
            // name.
            if (!_strLevelInfo.StartsWith("#") && _strLevelInfo.Trim() != string.Empty)
            {
                string[] _levelinfos = _strLevelInfo.Split(',');
                eStatistics _eMapPiece = (eStatistics)Enum.Parse(typeof(eStatistics), _levelinfos[0]);
                m_dStatisticsSequence.Add(iMapIndex, _eMapPiece);
                iMapIndex++;
            }
        }
    }
}
