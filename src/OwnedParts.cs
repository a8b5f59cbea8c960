/*
 * Keeps the player's owned robot parts in four static lists, one per tier, and persists them as
 * delimited strings under four preference keys. The lazily created singleton loads any saved
 * strings on first use, parses them into OwnedPartData entries, and writes them straight back.
 * Query, add, equip and unequip methods pick a list through the same eTier switch and then match
 * entries by robot name and part type. Changes live only in memory until SaveAllTiersDataToPrefs
 * is called, which rebuilds every key from the lists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class OwnedParts
{
	/// <summary>
	/// Created on the first Instance read; its constructor triggers the load from preferences, so
	/// that load runs at most once per process.
	/// </summary>
	private static OwnedParts m_objInstance = null;

	//List for all UW1 parts owned  by player
	private static List <OwnedPartData> m_listTier1OwnedParts = new List <OwnedPartData> ();
	/// <summary>
	/// Entries are placed by their own Tier value: UW1, UW2, WRB1 and WRB2 map to the tier 1 to 4
	/// lists in every switch here. The lists are static, so they are shared through the single
	/// instance.
	/// </summary>
	private static List <OwnedPartData> m_listTier2OwnedParts = new List <OwnedPartData> ();
	private static List <OwnedPartData> m_listTier3OwnedParts = new List <OwnedPartData> ();
	private static List <OwnedPartData> m_listTier4OwnedParts = new List <OwnedPartData> ();

	private OwnedParts ()
	{
		// Loads saved data into the static lists before Instance hands out the object.
		Initialize ();
	}

	public static OwnedParts Instance {
		get {
			if (m_objInstance == null) {
				m_objInstance = new OwnedParts ();
			}
			return m_objInstance;
		}
	}

	void Initialize ()
	{
		// Loading is skipped entirely when none of the four tier keys exists, leaving all lists
		// empty.
		if (DataAvailableInPrefs ()) {
			// Read data from PlayerPref
			ReadAllTiersDataFromPrefs ();
		}
	}

	bool DataAvailableInPrefs ()
	{
		bool bReturn = false;
		// Any one of the four keys is enough to trigger a full read; keys that are absent are
		// expected to yield an empty string, which the reader skips.
		if (CustomPlayerPref.HasKey ("Key_Tier1_Owned_Parts_Data") || CustomPlayerPref.HasKey ("Key_Tier2_Owned_Parts_Data")
		    || CustomPlayerPref.HasKey ("Key_Tier3_Owned_Parts_Data") || CustomPlayerPref.HasKey ("Key_Tier4_Owned_Parts_Data")) {
			bReturn = true;
		}
		return bReturn;
	}

	void ReadAllTiersDataFromPrefs ()
	{
		// Each loop index is cast to eTier; an index that matches none of the four cases keeps
		// dataInString empty and is skipped by the IsNullOrEmpty check below.
		for (int iIndex = 0; iIndex < 5; iIndex ++) {
			var dataInString = string.Empty;
			switch ((eTier)iIndex) {
			case eTier.UW1:
				dataInString = CustomPlayerPref.GetString ("Key_Tier1_Owned_Parts_Data");
				break;

			case eTier.UW2:
				dataInString = CustomPlayerPref.GetString ("Key_Tier2_Owned_Parts_Data");
				break;

			case eTier.WRB1:
				dataInString = CustomPlayerPref.GetString ("Key_Tier3_Owned_Parts_Data");
				break;

			case eTier.WRB2:
				dataInString = CustomPlayerPref.GetString ("Key_Tier4_Owned_Parts_Data");
				break;
			}
		
			if (!string.IsNullOrEmpty (dataInString)) {
				// Entries are separated by "|||"; parameters within an entry are separated by comma(,)
				string[] stringSeperators = new string[] { "|||" };
				string[] arrStringData = dataInString.Split (stringSeperators, StringSplitOptions.None);
				// Every saved entry ends with "|||", so splitting leaves an empty last element;
				// the bound Length - 1 skips it. For example "ab,0,0,2,1,1|||" splits into the
				// entry and an empty string, and only the entry is parsed.
				for (int iItemIndex = 0; iItemIndex < arrStringData.Length - 1; iItemIndex++) {
					// Field order is robot abbreviation, part type, tier, total, used, remaining,
					// matching the order SaveTierDataToPrefs writes; a missing field or a
					// non-numeric count throws here.
					string [] arrParams = arrStringData [iItemIndex].Split (new char[]{ ',' });
					var dataObj = new OwnedPartData ();
					// The saved form holds an abbreviation, so it is mapped back to a robot name
					// here; saving maps it the other way.
					dataObj.RobotName = CRobotsInfo.Instance.GetRobotNameForAbbr (arrParams [0]);
					dataObj.PartType = (eBodyPartType)System.Enum.Parse (typeof(eBodyPartType), arrParams [1]);
					dataObj.Tier = (eTier)System.Enum.Parse (typeof(eTier), arrParams [2]);
					dataObj.TotalCount = Convert.ToInt32 (arrParams [3]);
					dataObj.UsedCount = Convert.ToInt32 (arrParams [4]);
					dataObj.RemainingCount = Convert.ToInt32 (arrParams [5]);
					// The entry goes to the list chosen by its parsed Tier field, not by the key
					// it was read from.
					AddPartInOwnedList (dataObj);
				}
			}
		}

		// Writes every list straight back after loading, so the stored strings are rebuilt from
		// the parsed entries.
		SaveAllTiersDataToPrefs ();
	}

	/// <summary>
	/// Serializes one tier's list and overwrites that tier's key; an empty list stores an empty
	/// string, and a tier matching no case writes nothing.
	/// </summary>
	void SaveTierDataToPrefs (eTier eTier)
	{
		string dataInString = string.Empty;
		switch (eTier) {
		case eTier.UW1:
			dataInString = string.Empty;
			foreach (OwnedPartData obj in m_listTier1OwnedParts) {
				// Enums are written as their integer values, which Enum.Parse in the reader
				// accepts as numeric strings.
				dataInString = dataInString + CRobotsInfo.Instance.GetRobotAbbreviation (obj.RobotName) + "," + ((int)obj.PartType) + "," + ((int)obj.Tier) + "," + obj.TotalCount + "," + obj.UsedCount + "," + obj.RemainingCount + "|||";
			}
			CustomPlayerPref.SetString ("Key_Tier1_Owned_Parts_Data", dataInString, true);
			break;

		case eTier.UW2:
			dataInString = string.Empty;
			foreach (OwnedPartData obj in m_listTier2OwnedParts) {
				dataInString = dataInString + CRobotsInfo.Instance.GetRobotAbbreviation (obj.RobotName) + "," + ((int)obj.PartType) + "," + ((int)obj.Tier) + "," + obj.TotalCount + "," + obj.UsedCount + "," + obj.RemainingCount + "|||";
			}
			CustomPlayerPref.SetString ("Key_Tier2_Owned_Parts_Data", dataInString, true);
			break;

		case eTier.WRB1:
			dataInString = string.Empty;
			foreach (OwnedPartData obj in m_listTier3OwnedParts) {
				dataInString = dataInString + CRobotsInfo.Instance.GetRobotAbbreviation (obj.RobotName) + "," + ((int)obj.PartType) + "," + ((int)obj.Tier) + "," + obj.TotalCount + "," + obj.UsedCount + "," + obj.RemainingCount + "|||";
			}
			CustomPlayerPref.SetString ("Key_Tier3_Owned_Parts_Data", dataInString, true);
			break;

		case eTier.WRB2:
			dataInString = string.Empty;
			foreach (OwnedPartData obj in m_listTier4OwnedParts) {
				dataInString = dataInString + CRobotsInfo.Instance.GetRobotAbbreviation (obj.RobotName) + "," + ((int)obj.PartType) + "," + ((int)obj.Tier) + "," + obj.TotalCount + "," + obj.UsedCount + "," + obj.RemainingCount + "|||";
			}
			CustomPlayerPref.SetString ("Key_Tier4_Owned_Parts_Data", dataInString, true);
			break;
		}

	}

	/// <summary>
	/// Used only by the loader; it appends without checking for an existing entry with the same
	/// robot and part type.
	/// </summary>
	void AddPartInOwnedList (OwnedPartData partData)
	{
		switch (partData.Tier) {
		case eTier.UW1:
			m_listTier1OwnedParts.Add (partData);
			break;

		case eTier.UW2:
			m_listTier2OwnedParts.Add (partData);
			break;

		case eTier.WRB1:
			m_listTier3OwnedParts.Add (partData);
			break;

		case eTier.WRB2:
			m_listTier4OwnedParts.Add (partData);
			break;
		}
	}

	/// <summary>
	/// Returns the first entry whose robot name matches ignoring case and whose part type matches,
	/// or null. A tier matching no case falls back to the tier 1 list.
	/// </summary>
	public OwnedPartData GetOwnedPart (string robotName, eBodyPartType ePartType, eTier eTier)
	{
		List<OwnedPartData> listToSearch = m_listTier1OwnedParts;

		switch (eTier) {
		case eTier.UW1:
			listToSearch = m_listTier1OwnedParts;
			break;
		case eTier.UW2:
			listToSearch = m_listTier2OwnedParts;
			break;
		case eTier.WRB1:
			listToSearch = m_listTier3OwnedParts;
			break;
		case eTier.WRB2:
			listToSearch = m_listTier4OwnedParts;
			break;
		}
		
		foreach (OwnedPartData objPart in listToSearch) {
			// ToLower is called on both names, so a null name on either side throws.
			if (objPart.RobotName.ToLower () == robotName.ToLower () && objPart.PartType == ePartType) {
				return objPart;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns a new list of the matching stored entries; the entries themselves are the stored
	/// objects, so changing their counts changes the owned data.
	/// </summary>
	public List<OwnedPartData> GetOwnedPartsList (eBodyPartType ePartType, eTier eTier)
	{
		List<OwnedPartData> objList = new List<OwnedPartData> ();
		List<OwnedPartData> searchList = m_listTier1OwnedParts;
		
		switch (eTier) {
		case eTier.UW1:
			searchList = m_listTier1OwnedParts;
			break;
		case eTier.UW2:
			searchList = m_listTier2OwnedParts;
			break;
		case eTier.WRB1:
			searchList = m_listTier3OwnedParts;
			break;
		case eTier.WRB2:
			searchList = m_listTier4OwnedParts;
			break;
		}
		
		foreach (OwnedPartData objPart in searchList) {
			// The Tier check repeats the list choice; it only has effect when a tier matching no
			// case falls back to the tier 1 list.
			if (objPart.PartType == ePartType && objPart.Tier == eTier) {
				objList.Add (objPart);
			}
		}
		return objList;
	}

	/// <summary>
	/// True when an entry with exactly this robot name (case-sensitive) and part type has a
	/// TotalCount above zero, even if every copy is in use.
	/// </summary>
	public bool IsAllreadyOwned (string sRobotName, eBodyPartType ePartType, eTier eTier)
	{
		bool bReturn = false;
		switch (eTier) {
		case eTier.UW1:
			foreach (OwnedPartData objPart in m_listTier1OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType && objPart.TotalCount > 0) {
					bReturn = true;
					break;
				}
			}
			break;
		
		case eTier.UW2:
			foreach (OwnedPartData objPart in m_listTier2OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType && objPart.TotalCount > 0) {
					bReturn = true;
					break;
				}
			}
			break;
		
		case eTier.WRB1:
			foreach (OwnedPartData objPart in m_listTier3OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType && objPart.TotalCount > 0) {
					bReturn = true;
					break;
				}
			}
			break;
		
		case eTier.WRB2:
			foreach (OwnedPartData objPart in m_listTier4OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType && objPart.TotalCount > 0) {
					bReturn = true;
					break;
				}
			}
			break;
		}
		return bReturn;
	}
	
	/// <summary>
	/// Same lookup as IsAllreadyOwned, but asks for at least one copy not in use: RemainingCount
	/// above zero.
	/// </summary>
	public bool IsPartAvailable (string sRobotName, eBodyPartType ePartType, eTier eTier)
	{
		bool bReturn = false;
		switch (eTier) {
		case eTier.UW1:
			foreach (OwnedPartData objPart in m_listTier1OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType && objPart.RemainingCount > 0) {
					bReturn = true;
					break;
				}
			}
			break;
		case eTier.UW2:
			foreach (OwnedPartData objPart in m_listTier2OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType && objPart.RemainingCount > 0) {
					bReturn = true;
					break;
				}
			}
			break;
		case eTier.WRB1:
			foreach (OwnedPartData objPart in m_listTier3OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType && objPart.RemainingCount > 0) {
					bReturn = true;
					break;
				}
			}
			break;
		case eTier.WRB2:
			foreach (OwnedPartData objPart in m_listTier4OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType && objPart.RemainingCount > 0) {
					bReturn = true;
					break;
				}
			}
			break;
		}
		return bReturn;
	}


	/// <summary>
	/// Adds iCount copies to the matching entry, or creates one. Nothing is saved here;
	/// SaveAllTiersDataToPrefs must be called to persist the change.
	/// </summary>
	public void AddPartInOwnedList (string sRobotName, eBodyPartType ePartType, eTier eTier, int iCount = 1)
	{
		bool bAllreadyOwned = false;
		// Names are lowercased before matching and storing, while the equip, unequip and ownership
		// checks compare names exactly, so those callers must pass lowercase names to find entries
		// added here.
		sRobotName = sRobotName.ToLower ();
		switch (eTier) {
		case eTier.UW1:
			bAllreadyOwned = false;
			foreach (OwnedPartData objPart in m_listTier1OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType) {
					bAllreadyOwned = true;
					// RemainingCount is always recomputed from the two counts rather than adjusted
					// on its own. With Total 2, Used 1 and iCount 1, Total becomes 3 and Remaining
					// becomes 2.
					objPart.TotalCount += iCount;
					objPart.RemainingCount = objPart.TotalCount - objPart.UsedCount;
					break;
				}
			}
			if (!bAllreadyOwned) {
				OwnedPartData obj = new OwnedPartData ();
				obj.RobotName = sRobotName;
				obj.PartType = ePartType;
				obj.Tier = eTier;
				// The new object's counts start from whatever OwnedPartData initializes them to,
				// and iCount is added on top.
				obj.TotalCount += iCount;
				obj.RemainingCount = (obj.TotalCount - obj.UsedCount);
				m_listTier1OwnedParts.Add (obj);
			}
			break;
		
		case eTier.UW2:
			bAllreadyOwned = false;
			foreach (OwnedPartData objPart in m_listTier2OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType) {
					bAllreadyOwned = true;
					objPart.TotalCount += iCount;
					objPart.RemainingCount = objPart.TotalCount - objPart.UsedCount;
					break;
				}
			}
			if (!bAllreadyOwned) {
				OwnedPartData obj = new OwnedPartData ();
				obj.RobotName = sRobotName;
				obj.PartType = ePartType;
				obj.Tier = eTier;
				obj.TotalCount += iCount;
				obj.RemainingCount = (obj.TotalCount - obj.UsedCount);
				m_listTier2OwnedParts.Add (obj);
			}
			break;
		
		case eTier.WRB1:
			bAllreadyOwned = false;
			foreach (OwnedPartData objPart in m_listTier3OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType) {
					bAllreadyOwned = true;
					objPart.TotalCount += iCount;
					objPart.RemainingCount = objPart.TotalCount - objPart.UsedCount;
					break;
				}
			}
			if (!bAllreadyOwned) {
				OwnedPartData obj = new OwnedPartData ();
				obj.RobotName = sRobotName;
				obj.PartType = ePartType;
				obj.Tier = eTier;
				obj.TotalCount += iCount;
				obj.RemainingCount = (obj.TotalCount - obj.UsedCount);
				m_listTier3OwnedParts.Add (obj);
			}
			break;

		case eTier.WRB2:
			bAllreadyOwned = false;
			foreach (OwnedPartData objPart in m_listTier4OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType) {
					bAllreadyOwned = true;
					objPart.TotalCount += iCount;
					objPart.RemainingCount = objPart.TotalCount - objPart.UsedCount;
					break;
				}
			}
			if (!bAllreadyOwned) {
				OwnedPartData obj = new OwnedPartData ();
				obj.RobotName = sRobotName;
				obj.PartType = ePartType;
				obj.Tier = eTier;
				obj.TotalCount += iCount;
				obj.RemainingCount = (obj.TotalCount - obj.UsedCount);
				m_listTier4OwnedParts.Add (obj);
			}
			break;
		}
		
	}

	/// <summary>
	/// Marks one copy as in use on the first entry matching the exact name and part type; with no
	/// match nothing changes. For example Total 3 and Used 1 become Used 2 and Remaining 1.
	/// </summary>
	public void EquipPart (string sRobotName, eBodyPartType ePartType, eTier eTier)
	{
		switch (eTier) {
		case eTier.UW1:
			foreach (OwnedPartData objPart in m_listTier1OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType) {
					// No bound is checked here, so RemainingCount stays consistent only if callers
					// equip just while a copy remains.
					objPart.UsedCount++;
					objPart.RemainingCount = objPart.TotalCount - objPart.UsedCount;
					break;
				}
			}
			break;
		
		case eTier.UW2:
			foreach (OwnedPartData objPart in m_listTier2OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType) {
					objPart.UsedCount++;
					objPart.RemainingCount = objPart.TotalCount - objPart.UsedCount;
					break;
				}
			}
			break;
		
		case eTier.WRB1:
			foreach (OwnedPartData objPart in m_listTier3OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType) {
					objPart.UsedCount++;
					objPart.RemainingCount = objPart.TotalCount - objPart.UsedCount;
					break;
				}
			}
			break;

		case eTier.WRB2:
			foreach (OwnedPartData objPart in m_listTier4OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType) {
					objPart.UsedCount++;
					objPart.RemainingCount = objPart.TotalCount - objPart.UsedCount;
					break;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Reverses EquipPart on the first matching entry: Used drops by one and Remaining is
	/// recomputed. With no match nothing changes, and there is no lower bound on Used.
	/// </summary>
	public void UnequipPart (string sRobotName, eBodyPartType ePartType, eTier eTier)
	{
		switch (eTier) {
		case eTier.UW1:
			foreach (OwnedPartData objPart in m_listTier1OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType) {
					objPart.UsedCount--;
					objPart.RemainingCount = objPart.TotalCount - objPart.UsedCount;
					break;
				}
			}
			break;
		
		case eTier.UW2:
			foreach (OwnedPartData objPart in m_listTier2OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType) {
					objPart.UsedCount--;
					objPart.RemainingCount = objPart.TotalCount - objPart.UsedCount;
					break;
				}
			}
			break;
		
		case eTier.WRB1:
			foreach (OwnedPartData objPart in m_listTier3OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType) {
					objPart.UsedCount--;
					objPart.RemainingCount = objPart.TotalCount - objPart.UsedCount;
					break;
				}
			}
			break;
		
		case eTier.WRB2:
			foreach (OwnedPartData objPart in m_listTier4OwnedParts) {
				if (objPart.RobotName == sRobotName && objPart.PartType == ePartType) {
					objPart.UsedCount--;
					objPart.RemainingCount = objPart.TotalCount - objPart.UsedCount;
					break;
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Runs the same index-to-eTier cast as the loader; indexes matching no tier case write
	/// nothing, so each of the four keys is rewritten once.
	/// </summary>
	public void SaveAllTiersDataToPrefs ()
	{
		for (int i = 0; i < 5; i++) {
			SaveTierDataToPrefs ((eTier)i);
		}
	}
	
	/// <summary>
	/// True when the tier holds any entry of this part type for any robot, regardless of its
	/// counts.
	/// </summary>
	public bool IsAllreadyOwnedForTier (eBodyPartType ePartType, eTier eTier)
	{
		bool bReturn = false;
		switch (eTier) {
		case eTier.UW1:
			foreach (OwnedPartData objPart in m_listTier1OwnedParts) {
				if (objPart.PartType == ePartType && objPart.Tier == eTier) {
					bReturn = true;
					break;
				}
			}
			break;
		
		case eTier.UW2:
			foreach (OwnedPartData objPart in m_listTier2OwnedParts) {
				if (objPart.PartType == ePartType && objPart.Tier == eTier) {
					bReturn = true;
					break;
				}
			}
			break;
		
		case eTier.WRB1:
			foreach (OwnedPartData objPart in m_listTier3OwnedParts) {
				if (objPart.PartType == ePartType && objPart.Tier == eTier) {
					bReturn = true;
					break;
				}
			}
			break;

		case eTier.WRB2:
			foreach (OwnedPartData objPart in m_listTier4OwnedParts) {
				if (objPart.PartType == ePartType && objPart.Tier == eTier) {
					bReturn = true;
					break;
				}
			}
			break;
		}
		return bReturn;
	}
	
	/// <summary>
	/// Returns the first entry of this part type in the tier with a copy still free, or null when
	/// every matching entry has RemainingCount of zero or less.
	/// </summary>
	public OwnedPartData GetAllreadyOwnedPartForTier (eBodyPartType ePartType, eTier eTier)
	{
		OwnedPartData objPart = null;
		switch (eTier) {
		case eTier.UW1:
			foreach (OwnedPartData obj in m_listTier1OwnedParts) {
				if (obj.PartType == ePartType && obj.Tier == eTier && obj.RemainingCount > 0) {
					objPart = obj;
					break;
				}
			}
			break;
		
		case eTier.UW2:
			foreach (OwnedPartData obj in m_listTier2OwnedParts) {
				if (obj.PartType == ePartType && obj.Tier == eTier && obj.RemainingCount > 0) {
					objPart = obj;
					break;
				}
			}
			break;
		
		case eTier.WRB1:
			foreach (OwnedPartData obj in m_listTier3OwnedParts) {
				if (obj.PartType == ePartType && obj.Tier == eTier && obj.RemainingCount > 0) {
					objPart = obj;
					break;
				}
			}
			break;
		case eTier.WRB2:
			foreach (OwnedPartData obj in m_listTier4OwnedParts) {
				if (obj.Tier == eTier && obj.PartType == ePartType && obj.RemainingCount > 0) {
					objPart = obj;
					break;
				}
			}
			break;
		}
		return objPart;
	}

	/// <summary>
	/// Builds a text dump of all four lists under tier headings, with each entry's own ToString
	/// text on its own line.
	/// </summary>
	public override string ToString ()
	{
		string sData = "Tier 1 - >\n";
		foreach (OwnedPartData obj in m_listTier1OwnedParts) {
			sData = sData + obj.ToString () + "\n";
		}
		
		sData = sData + "\nTier 2 - >\n";
		foreach (OwnedPartData obj in m_listTier2OwnedParts) {
			sData = sData + obj.ToString () + "\n";
		}
		
		sData = sData + "\nTier 3 - >\n";
		foreach (OwnedPartData obj in m_listTier3OwnedParts) {
			sData = sData + obj.ToString () + "\n";
		}

		sData = sData + "\nTier 4 - >\n";
		foreach (OwnedPartData obj in m_listTier4OwnedParts) {
			sData = sData + obj.ToString () + "\n";
		}

		return sData;
	}
}
