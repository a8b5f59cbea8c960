/*
 * Parses byor_parts.txt once, when the singleton is first accessed, into four static lists, one
 * per robot tier. Queries then filter those lists by part type and robot name. The file is
 * grouped: a header line whose first column names a robot, followed by that robot's part lines up
 * to a blank line or a line containing '#'. Each robot's tier comes from CRobotsInfo, and parts of
 * robots in any other tier are not stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class RobotParts {
	static RobotParts m_objInstance = null;

	static List<RobotPartsData> m_tier1_parts	= new List<RobotPartsData>();

	static List<RobotPartsData> m_tier2_parts	= new List<RobotPartsData>();

	static List<RobotPartsData> m_tier3_parts	= new List<RobotPartsData>();

	static List<RobotPartsData> m_tier4_parts	= new List<RobotPartsData>();

	private RobotParts()
	{
		ReadRobotPartsDataFromFile();
	}
	
	public static RobotParts Instance
	{
		get
		{
			if(m_objInstance == null)
			{
				m_objInstance = new RobotParts();				
			}
			return m_objInstance;
		}
	}

	void ReadRobotPartsDataFromFile()
	{
		Debug.LogError("ReadRobotPartsDataFromFile");
		string fileData = Utility.GetFileData("byor/byor_parts.txt");
		string [] arrPartsData = Globals.Split(fileData, '\n', false);

		// Trace for lines [H, P1, P2, "", H2]: i=0 reads header H, the inner loop reads 1 and 2
		// and stops at 3, and the outer i++ moves to 4. Every group, including the last, needs a
		// terminating line, or the inner loop indexes past the array.
		for(int i = 0; i < arrPartsData.Length - 1; i++)
		{
			string [] robotData = arrPartsData[i].Split(',');
			string robot_name = robotData[0].Trim();
			string robot_name_abbr = CRobotsInfo.Instance.GetRobotAbbreviation(robot_name);
			eTier robot_tier = CRobotsInfo.Instance.GetRobotTier(robot_name);
			i++;
			for(; !string.IsNullOrEmpty(arrPartsData[i]) && !arrPartsData[i].Contains("#"); i++)
			{
				robotData = arrPartsData[i].Split(',');
				RobotPartsData robotPart  = new RobotPartsData();
				robotPart.RobotName = robot_name;
				robotPart.RobotNameAbr = robot_name_abbr;
				// Part columns: 0 part type, 1 to 3 HP/attack/speed (invariant culture), 4 coin
				// price, 5 cash price, 6 unlock condition, 7 discount, 8 hot flag, 9 new flag.
				robotPart.PartType = (eBodyPartType)(System.Enum.Parse(typeof(eBodyPartType), robotData[0].Trim()));
				
				// An unlock column of "None" is stored as an empty string.
				if(Globals.Equals("None", robotData[6]))
				{
					robotPart.UnlockCondition = string.Empty;
				}
				else
				{
					robotPart.UnlockCondition = robotData[6];
				}

				float hp = float.Parse(robotData[1].Trim(), System.Globalization.CultureInfo.InvariantCulture);
				float atk = float.Parse(robotData[2].Trim(), System.Globalization.CultureInfo.InvariantCulture);
				float sp = float.Parse(robotData[3].Trim(), System.Globalization.CultureInfo.InvariantCulture);
				robotPart.HPS = new APS(hp,atk,sp);
				robotPart.CoinPrice = int.Parse(robotData[4].Trim());
				robotPart.CashPrice = int.Parse(robotData[5].Trim());
				robotPart.Discount = robotData[7].Trim();
				// Only an exact "Y" sets these flags; anything else, including "y", is false.
				robotPart.IsHotSelling = (robotData[8].Trim() == "Y");
				robotPart.IsNewSelling = (robotData[9].Trim() == "Y");

				// There is no default case, so parts of robots in other tiers are parsed and then
				// discarded.
				switch(robot_tier)
				{
				case eTier.UW1:
					m_tier1_parts.Add(robotPart);
					break;
				case eTier.UW2:
					m_tier2_parts.Add(robotPart);
					break;
				case eTier.WRB1:
					m_tier3_parts.Add(robotPart);
					break;
				case eTier.WRB2:
					m_tier4_parts.Add(robotPart);
					break;
				}
			}
		}
	}
	
	public void Init()
	{

		
	}
	
	
	public List<RobotPartsData> GetRobotPartsByTierValue(eTier tierValue, eBodyPartType partType)
	{
		List<RobotPartsData> robot_parts = new List<RobotPartsData>();
		// A tier outside the four cases falls through to the tier-1 list because of this initial
		// value; the same holds in GetPartInfo.
		List<RobotPartsData> all_robot_parts = m_tier1_parts;
		switch(tierValue)
		{
		case eTier.UW1:
			all_robot_parts = m_tier1_parts;
			break;
		case eTier.UW2:
			all_robot_parts = m_tier2_parts;
			break;
		case eTier.WRB1:
			all_robot_parts = m_tier3_parts;
			break;
		case eTier.WRB2:
			all_robot_parts = m_tier4_parts;
			break;
		}
		foreach(RobotPartsData robotPart in all_robot_parts)
		{
			if(robotPart.PartType == partType)
			{
				robot_parts.Add(robotPart);
			}
		}
		// Always a new list, which is empty when no part matches.
		return robot_parts;
	}

	public RobotPartsData GetPartInfo(string robot_name, eTier tierValue, eBodyPartType partType)
	{
		List<RobotPartsData> all_robot_parts = m_tier1_parts;
		switch(tierValue)
		{
		case eTier.UW1:
			all_robot_parts = m_tier1_parts;
			break;
		case eTier.UW2:
			all_robot_parts = m_tier2_parts;
			break;
		case eTier.WRB1:
			all_robot_parts = m_tier3_parts;
			break;
		case eTier.WRB2:
			all_robot_parts = m_tier4_parts;
			break;
		}
		foreach(RobotPartsData robotPart in all_robot_parts)
		{
			// Robot names are compared with case-sensitive ==, against the trimmed header name;
			// the first match is returned, or null if there is none.
			if(robotPart.PartType == partType && robot_name == robotPart.RobotName)
			{
				return robotPart;
			}
		}

		return null;
	}
}
