/*
 * Reads ad-monetization rules from two comma-separated text files, one for grind users and one for
 * paid users, into lists. This happens once, when the singleton is first accessed. The two
 * IsAdAvailable overloads pick one list by the player's paid status, filter it by game mode,
 * region, fight number, zone and optionally attempts, spend range and button mode, and return the
 * first matching rule or null. m_currAdmoneInfo holds the rule currently in play until
 * ResetCurrentReward clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdMonetizationInfo
{
    public eGameModes eGameMode;
    public int iRegion;
    public int iFightNo;
    public int iAttempts;
    public bool bIsActive;
	public eZoneId eZoneId = eZoneId.NONE;
	public eAdMoneRewardType eRewardType = eAdMoneRewardType.NONE;
	public string sSubType = string.Empty;
	public int iQuantity;
	public int iSpentMin;
	public int iSpentMax;
	public eButtonMode eBtnMode = eButtonMode.NA;
	public AdMonetizationInfo(){}

	public override string ToString ()
	{
		string message = string.Format(
			"eGameMode - {0}, eZoneId - {1}, iRegion - {2}, iFightNo - {3}, iAttempts -  {4}, bIsActive - {5}, eRewardType - {6}, sSubType - {7}, iQuantity - {8}, sButtonMode - {9}",
			eGameMode, eZoneId, iRegion, iFightNo, iAttempts, bIsActive, eRewardType, sSubType, iQuantity, eBtnMode);

		return message;
	}
}

public class AdMonetizationHandler
{
	/// <summary>
	/// Both lists are filled only by ReadData in the constructor and keep the order of the lines in
	/// their files.
	/// </summary>
	List<AdMonetizationInfo> m_lstPaidUsers;
	List<AdMonetizationInfo> m_lstGrindUsers;

	public AdMonetizationInfo m_currAdmoneInfo = null;
	public float m_fDamageFactor;
	#region Singleton
	static AdMonetizationHandler m_objInstance = null;
	AdMonetizationHandler ()
	{
		if (m_lstGrindUsers == null) {
			m_lstGrindUsers = new List<AdMonetizationInfo> ();
		}
		if (m_lstPaidUsers == null) {
			m_lstPaidUsers = new List<AdMonetizationInfo> ();
		}

		ReadData ("grind");
		ReadData ("paid");
	}

	void ReadData (string sUser)
	{
		// Lines are split on '\n' only. Empty lines and lines starting with '#' are skipped.
		// Fields are read by position up to index 10, so every data line needs at least eleven
		// fields, even though the guard below checks for only four.
		string sData = Utility.GetFileData ("Admonetization/" + sUser + "_users.txt");
		string[] splData = sData.Split ('\n');
		for (int i = 0; i < splData.Length; i++) {
			if (string.IsNullOrEmpty (splData [i]) || splData [i].StartsWith ("#"))
				continue;
			
			string[] splLine = splData [i].Split (',');
			if (splLine.Length > 3) {
				AdMonetizationInfo objAdMone = new AdMonetizationInfo ();
				// Enum.Parse throws on any name that does not match, after trimming and
				// upper-casing. A bad mode, zone, reward or button field therefore stops the load.
				objAdMone.eGameMode = (eGameModes)System.Enum.Parse (typeof(eGameModes), splLine [0].Trim ().ToUpper ());
				objAdMone.eZoneId = (eZoneId)System.Enum.Parse (typeof(eZoneId), splLine [1].Trim ().ToUpper ());
				objAdMone.iRegion = Globals.ConvertToInt (splLine [2]);
				objAdMone.iFightNo = Globals.ConvertToInt (splLine [3]);
				objAdMone.iAttempts = Globals.ConvertToInt (splLine [4]);
				objAdMone.eRewardType = (eAdMoneRewardType)System.Enum.Parse (typeof(eAdMoneRewardType), splLine [5].Trim ().ToUpper ());
				objAdMone.sSubType = splLine [6];
				objAdMone.iQuantity = Globals.ConvertToInt (splLine [7]);
				objAdMone.bIsActive = Globals.Equals (splLine [8], "YES");
				objAdMone.eBtnMode = (eButtonMode)System.Enum.Parse (typeof(eButtonMode), splLine [10].Trim ().ToUpper ());
				if (sUser.Equals ("grind")) {
					m_lstGrindUsers.Add (objAdMone);
				} else {
					// Only the paid file uses field 9, a spend range written as min_max. For
					// example, "100_500" gives iSpentMin 100 and iSpentMax 500.
					string[] strSplit = splLine [9].Split ('_');
					objAdMone.iSpentMin = Globals.ConvertToInt (strSplit [0]);
					objAdMone.iSpentMax = Globals.ConvertToInt (strSplit [1]);
					m_lstPaidUsers.Add (objAdMone);
				}
			}
		}
	}
		
	public static AdMonetizationHandler Instance {
		get {
			if (m_objInstance == null) {
				m_objInstance = new AdMonetizationHandler ();
			}
			return m_objInstance;
		}
	}
	#endregion

	public void Init ()
	{
		
	}
		
	public AdMonetizationInfo IsAdAvailable (eGameModes eGameMode, int iRegion, int iFightNo, eZoneId eZoneId)
	{
		if (eGameMode == eGameModes.TOURNAMENT || eGameMode == eGameModes.LADDER) {
			// Tournament and ladder regions are shifted by one before matching. A caller passing
			// region 0 in ladder mode matches file rows with region 1.
			iRegion++;
		}
		// This overload chooses the list by Globals.gIsPremiumUser and ignores attempts, spend
		// range and button mode.
		if (Globals.gIsPremiumUser) {
			foreach (AdMonetizationInfo objAMI in m_lstPaidUsers) {
				if ((objAMI.eGameMode == eGameMode)	&& (objAMI.iRegion == iRegion) && (objAMI.iFightNo == iFightNo) && (objAMI.eZoneId == eZoneId)) {
					if (Debug.isDebugBuild)
						Debug.Log ("Admonetization : Paid IsAdAvailable " + objAMI.ToString());
					return objAMI;
				}
			}
		} else {
			foreach (AdMonetizationInfo objAMI in m_lstGrindUsers) {
				if ((objAMI.eGameMode == eGameMode)	&& (objAMI.iRegion == iRegion) && (objAMI.iFightNo == iFightNo) && (objAMI.eZoneId == eZoneId)) {
					if (Debug.isDebugBuild)
						Debug.Log ("Admonetization : Grind IsAdAvailable " + objAMI.ToString());
					return objAMI;
				}
			}
		}
		return null;
	}

	public AdMonetizationInfo IsAdAvailable (eGameModes eGameMode, int iRegion, int iFightNo, int iAttempts, eZoneId eZoneId, eButtonMode eBtnMod = eButtonMode.NA)
	{
		// The paid list is used when spent money is above zero, and the grind list otherwise.
		int spentMoney = Globals.UserSpentMoney;

		if (eGameMode == eGameModes.TOURNAMENT || eGameMode == eGameModes.LADDER) {
			iRegion++;
			// In tournament and ladder modes the attempt count is shifted by one, just like the
			// region.
			iAttempts++;
		}

		
		if (Debug.isDebugBuild)
			Debug.Log ("Admonetization : spentMoney " + spentMoney);

		if (spentMoney > 0) {
			foreach (AdMonetizationInfo objAMI in m_lstPaidUsers) {
				// The spend range excludes its minimum and includes its maximum. With "100_500",
				// spending 100 does not match, while spending 500 does.
				if ((objAMI.eGameMode == eGameMode) && (objAMI.iRegion == iRegion) && (objAMI.iFightNo == iFightNo) && (objAMI.iAttempts == iAttempts) && (objAMI.eZoneId == eZoneId) && spentMoney > objAMI.iSpentMin && spentMoney <= objAMI.iSpentMax && objAMI.eBtnMode == eBtnMod) {
					if (Debug.isDebugBuild)
						Debug.Log ("Admonetization : Paid IsAdAvailable " + objAMI.ToString());
					return objAMI;
				}
			}
		} else {
			foreach (AdMonetizationInfo objAMI in m_lstGrindUsers) {
				if ((objAMI.eGameMode == eGameMode) && (objAMI.iRegion == iRegion) && (objAMI.iFightNo == iFightNo) && (objAMI.iAttempts == iAttempts) && (objAMI.eZoneId == eZoneId) && objAMI.eBtnMode == eBtnMod) {
					if (Debug.isDebugBuild)
						Debug.Log ("Admonetization : Grind IsAdAvailable " + objAMI.ToString());
					return objAMI;
				}
			}
		}

		return null;
	}

	public void ResetCurrentReward ()
	{
		if (Debug.isDebugBuild)
			Debug.Log ("Admonetization : ResetCurrentReward");
		m_currAdmoneInfo = null;
	}

	public eTappableBuff GetBufType (string itemType)
	{
		eTappableBuff eBuffType = eTappableBuff.INVALID;
		// Matching ignores case. Any other string returns INVALID.
		switch (itemType.ToLower ()) {
		case "fullhealth":
			eBuffType = eTappableBuff.FULL_HEALTH;
			break;
		case "doubledamage":
			eBuffType = eTappableBuff.DOUBLE_DAMAGE;
			break;
		case "fulldefense":
			eBuffType = eTappableBuff.FULL_DEFENSE;
			break;
		case "fullbattlegauge":
			eBuffType = eTappableBuff.FULL_BATTLEGUAGE;
			break;
		}

		return eBuffType;
	}
}
