using System.Collections.Generic;

/// <summary>
/// Build-your-own robot slots, each kept in the pref "CUSTOM_ROBOT_&lt;slot&gt;" as sections split by
/// "|||": [0] slot, tier, armor, power, speed; [1] display name; [2] six part names; [3] eleven move
/// names; [4] six owned-part indices; [5] six part leagues; [6] six part elements.
/// </summary>
public class CustomRobotHandler
{
	const string KEY_PREFIX = "CUSTOM_ROBOT_";
	const string SECTION = "|||";

	Dictionary<int, CustomRobotData> m_dictSlots = new Dictionary<int, CustomRobotData>();
	static CustomRobotHandler m_objInstance = null;

	public static CustomRobotHandler Instance
	{
		get
		{
			if (m_objInstance == null)
			{
				m_objInstance = new CustomRobotHandler();
			}
			return m_objInstance;
		}
	}

	public bool IsBYORRobotExistInSlot(int iSlot)
	{
		return GetCustomRobotInfo(iSlot) != null;
	}

	/// <summary>
	/// The slot's robot, read from prefs on first use; null for an empty slot. Callers change the
	/// returned object and hand it back to SaveCustomRobot.
	/// </summary>
	public CustomRobotData GetCustomRobotInfo(int iSlot)
	{
		CustomRobotData objData;
		if (!m_dictSlots.TryGetValue(iSlot, out objData) && CustomPlayerPref.HasKey(KEY_PREFIX + iSlot))
		{
			objData = ReadSlot(CustomPlayerPref.GetString(KEY_PREFIX + iSlot));
			m_dictSlots[iSlot] = objData;
		}
		return objData;
	}

	public void SaveCustomRobot(CustomRobotData objData)
	{
		m_dictSlots[objData.CustomRobotSlot] = objData;
		APS aps = objData.CustomRobotHPS ?? new APS(0f, 0f, 0f);
		string sValue = objData.CustomRobotSlot + "," + (int)objData.CustomRobotTier + "," + aps.Armor + "," + aps.Power + "," + aps.Speed
			+ SECTION + objData.CustomRobotDisplayName
			+ SECTION + string.Join(",", objData.CustomRobotPartInfo)
			+ SECTION + string.Join(",", objData.CustomRobotAnimInfo)
			+ SECTION + string.Join(",", objData.CustomRobotPartIndex)
			+ SECTION + string.Join(",", objData.CustomRobotPartLeague)
			+ SECTION + string.Join(",", objData.CustomRobotPartElement);
		CustomPlayerPref.SetString(KEY_PREFIX + objData.CustomRobotSlot, sValue, true);
	}

	/// <summary>
	/// First unlocked slot without a robot, or -1 when all are taken.
	/// </summary>
	public int GiveBYOREmptySlot()
	{
		for (int i = 0; i < Globals.TOTAL_BYOR_SLOTS; i++)
		{
			if (!IsBYORRobotExistInSlot(i))
			{
				return i;
			}
		}
		return -1;
	}

	public bool IsElementRobotOwned()
	{
		for (int i = 0; i < Globals.TOTAL_BYOR_SLOTS; i++)
		{
			if (IsBYORRobotExistInSlot(i) && GetCustomRobotInfo(i).IsAnyPartElement() != eElement.NONE)
			{
				return true;
			}
		}
		return false;
	}

	CustomRobotData ReadSlot(string sValue)
	{
		CustomRobotData objData = new CustomRobotData();
		string[] arrSections = sValue.Split(new string[] { SECTION }, System.StringSplitOptions.None);
		string[] arrHead = arrSections[0].Split(',');
		objData.CustomRobotSlot = int.Parse(arrHead[0]);
		objData.CustomRobotTier = (eTier)int.Parse(arrHead[1]);
		objData.CustomRobotHPS = new APS(float.Parse(arrHead[2]), float.Parse(arrHead[3]), float.Parse(arrHead[4]));
		objData.CustomRobotDisplayName = arrSections[1];
		ReadStrings(arrSections, 2, objData.CustomRobotPartInfo);
		ReadStrings(arrSections, 3, objData.CustomRobotAnimInfo);
		ReadInts(arrSections, 4, objData.CustomRobotPartIndex);
		ReadInts(arrSections, 5, objData.CustomRobotPartLeague);
		ReadInts(arrSections, 6, objData.CustomRobotPartElement);
		return objData;
	}

	static void ReadStrings(string[] arrSections, int iSection, string[] arrOut)
	{
		string[] arrValues = arrSections.Length > iSection ? arrSections[iSection].Split(',') : new string[0];
		for (int i = 0; i < arrOut.Length && i < arrValues.Length; i++)
		{
			arrOut[i] = string.IsNullOrEmpty(arrValues[i]) ? null : arrValues[i];
		}
	}

	static void ReadInts(string[] arrSections, int iSection, int[] arrOut)
	{
		string[] arrValues = arrSections.Length > iSection ? arrSections[iSection].Split(',') : new string[0];
		for (int i = 0; i < arrOut.Length && i < arrValues.Length; i++)
		{
			arrOut[i] = int.Parse(arrValues[i]);
		}
	}
}
