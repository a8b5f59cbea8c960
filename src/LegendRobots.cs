/*
 * Reads "byor/legend_robots.txt" once, when Instance first runs the private constructor. Each
 * row's lowercased robot name and default texture type go into a static list, which is then
 * searched by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LegendRobots
{
	private static LegendRobots m_objInstance = null;
	private static List<LegendRobotsData> m_lLegendRobotsData = new List<LegendRobotsData> ();

	private LegendRobots ()
	{
		ReadLegendRobotDataFromFile ();
	}

	public static LegendRobots Instance {
		get {
			if (m_objInstance == null) {
				m_objInstance = new LegendRobots ();
			}
			return m_objInstance;
		}
	}

	private void ReadLegendRobotDataFromFile ()
	{
		string LegendRobotsfile = Utility.GetFileData ("byor/legend_robots.txt");
		// Any line containing '#' anywhere is skipped, and rows need at least two fields. Names
		// are lowercased but not trimmed.
		string[] StickerSplits = LegendRobotsfile.ToString ().Split ('\n');
		for (int iii = 0; iii < StickerSplits.Length; iii++) {
			if (StickerSplits [iii] != null && !StickerSplits [iii].Contains ("#")) {
				string[] rowData = StickerSplits [iii].Split (',');
				if (rowData.Length > 1) {
					LegendRobotsData data = new LegendRobotsData ();
					data.RobotName = rowData [0].ToLower ();
					data.TextureType = (eTextureType)Enum.Parse (typeof(eTextureType), rowData [1].Trim ());
					m_lLegendRobotsData.Add (data);
				}
			}
		}
	}

	public List<LegendRobotsData> GetLegendRobotList ()
	{
		// Returns the live list, so caller changes affect later lookups.
		return m_lLegendRobotsData;
	}

	public bool IsLegendRobot (string robotName)
	{
		foreach (var iii in m_lLegendRobotsData) {
			// Uses exact string equality, so callers must pass the lowercased name.
			if (iii.RobotName == robotName) {
				return true;
			}
		}
		return false;
	}

	public eTextureType GetDefaultTextureType (string robotName)
	{
		foreach (var iii in m_lLegendRobotsData) {
			if (iii.RobotName == robotName) {
				return iii.TextureType;
			}
		}
		// Names not in the list fall back to METALLIC.
		return eTextureType.METALLIC;
	}
}
