using System;

/// <summary>
/// One build-your-own robot: six parts (indexed as eBodyPartType) with their owned-part index,
/// league and element (-1 when none), and eleven moves (indexed as eCustomRobotAnimTypes).
/// </summary>
public class CustomRobotData
{
	public int CustomRobotSlot = -1;
	public eTier CustomRobotTier;
	public string CustomRobotDisplayName = string.Empty;
	public APS CustomRobotHPS = new APS(0f, 0f, 0f);
	public string[] CustomRobotPartInfo = new string[6];
	public int[] CustomRobotPartIndex = new int[] { -1, -1, -1, -1, -1, -1 };
	public int[] CustomRobotPartLeague = new int[] { -1, -1, -1, -1, -1, -1 };
	public int[] CustomRobotPartElement = new int[] { -1, -1, -1, -1, -1, -1 };
	public string[] CustomRobotAnimInfo = new string[11];

	/// <summary>
	/// "custom_robot_&lt;tier+1&gt;_&lt;slot&gt;": the slot is the fourth '_' field, as the HUD and the
	/// snapshot code read it.
	/// </summary>
	public string CustomRobotName
	{
		get { return "custom_robot_" + ((int)CustomRobotTier + 1) + "_" + CustomRobotSlot; }
	}

	public bool IsRobotCreationComplete()
	{
		return GetTotalPartCount() == CustomRobotPartInfo.Length;
	}

	/// <summary>
	/// The element of the first part that has one; a custom robot's parts share one element.
	/// </summary>
	public eElement IsAnyPartElement()
	{
		for (int i = 0; i < CustomRobotPartElement.Length; i++)
		{
			if (CustomRobotPartElement[i] != -1 && !string.IsNullOrEmpty(CustomRobotPartInfo[i]))
			{
				return (eElement)CustomRobotPartElement[i];
			}
		}
		return eElement.NONE;
	}

	public bool AllPartsElement(eElement eElem)
	{
		return eElem != eElement.NONE && GetElementCount(eElem) == CustomRobotPartInfo.Length;
	}

	public int GetElementCount(eElement eElem)
	{
		int iCount = 0;
		for (int i = 0; i < CustomRobotPartElement.Length; i++)
		{
			if (!string.IsNullOrEmpty(CustomRobotPartInfo[i]) && CustomRobotPartElement[i] == (int)eElem)
			{
				iCount++;
			}
		}
		return iCount;
	}

	/// <summary>
	/// Elemental currency to convert every part of the robot, by part type and robot category.
	/// </summary>
	public int GetConversionCost()
	{
		int iCost = 0;
		for (int i = 0; i < CustomRobotPartInfo.Length; i++)
		{
			if (!string.IsNullOrEmpty(CustomRobotPartInfo[i]))
			{
				iCost += CRobotsInfo.Instance.GetConversionCost((eBodyPartType)i, CRobotsInfo.Instance.GetRobotCategory(CustomRobotPartInfo[i]));
			}
		}
		return iCost;
	}

	public int GetTotalPartCount()
	{
		return Array.FindAll(CustomRobotPartInfo, s => !string.IsNullOrEmpty(s)).Length;
	}

	public int GetSilverPartsCount()	{ return GetLeaguePartsCount(eLeague.SILVER); }
	public int GetGoldPartsCount()		{ return GetLeaguePartsCount(eLeague.GOLD); }
	public int GetPlatinumPartsCount()	{ return GetLeaguePartsCount(eLeague.PLATINUM); }
	public int GetElementPartsCount()	{ return GetLeaguePartsCount(eLeague.ELEMENTAL); }

	int GetLeaguePartsCount(eLeague eLeague)
	{
		int iCount = 0;
		for (int i = 0; i < CustomRobotPartLeague.Length; i++)
		{
			if (!string.IsNullOrEmpty(CustomRobotPartInfo[i]) && CustomRobotPartLeague[i] == (int)eLeague)
			{
				iCount++;
			}
		}
		return iCount;
	}
}
