/*
 * Keeps the player's owned robots in memory and in CustomPlayerPref, and holds the per-league
 * robot, part and upgrade-stage data used to price and grade them. COwnedRobotsInfo is a lazily
 * built singleton whose constructor loads a delimited string from prefs, settles upgrade timers
 * that ran out while the game was closed, and writes the result back. Each public change edits the
 * shared dictionary, rereads stats for the new stage from CRobotsInfo by name and league, and then
 * saves the whole list again. Stage lookups in CRobot and CPart go through dictionaries keyed by
 * the lowercase name of an eUpgradeStage value.
 */
using UnityEngine;
using System.Xml.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

public class COwnedRobotsInfo
{
    /// <summary>
    /// Owned robots keyed by lowercase name; every public lookup lowercases its argument first, so
    /// keys must stay lowercase for lookups to match.
    /// </summary>
    Dictionary<string, COwnedRobot> m_dictOwnedRobots;
    /// <summary>
    /// Single pref entry that holds the whole owned list as one string.
    /// </summary>
    string Key_OwnedRobotsData = "OwnedRobotsData";
    /// <summary>
    /// Created on first access of Instance and cleared by ReInit.
    /// </summary>
    private static COwnedRobotsInfo m_objInstance = null;

	/// <summary>
	/// This will get the instance of the singletion class which anyone can access.
	/// </summary>
	/// <value>The instance.</value>
	public static COwnedRobotsInfo Instance
	{
		get{
			if(m_objInstance == null)
			{
				m_objInstance = new COwnedRobotsInfo();
			}
			return m_objInstance;
		}
		
	}

	/// <summary>
	/// Does nothing itself; ReInit calls it through Instance so that the singleton gets rebuilt.
	/// </summary>
	public void Init()
    {
    }

    /// <summary>
    /// To Reinitialize Data
    /// </summary>
    public void ReInit()
    {
        // Dropping the instance makes the next Instance access run the constructor again, which
        // reloads everything from prefs; code still holding the old instance keeps the old data.
        m_objInstance = null;
        COwnedRobotsInfo.Instance.Init();
    }

    /// <summary>
    /// Private so instances come only through Instance; loading happens here, so the first access
    /// pays for parsing and catalog lookups.
    /// </summary>
    private COwnedRobotsInfo()
    {
        ReadDataFromPrefs();
    }

    /// <summary>
    /// Parses records separated by "|||", each holding name, upgrade stage, delivery time in
    /// DateTime ticks and league as an int, in that order; e.g. "x,2,0,1" is robot x at stage 2 in
    /// league 1 with no timer. A non-numeric field makes Convert throw and a record with fewer than
    /// four fields fails on indexing.
    /// </summary>
    void ReadDataFromPrefs()
    {
        if (m_dictOwnedRobots == null)
            m_dictOwnedRobots = new Dictionary<string, COwnedRobot>();

        if(CustomPlayerPref.HasKey(Key_OwnedRobotsData))
        {
            if(Debug.isDebugBuild)
                Debug.LogWarning("READ OWNED DATA : " + CustomPlayerPref.GetString(Key_OwnedRobotsData));
            string[] split = Globals.Split(CustomPlayerPref.GetString(Key_OwnedRobotsData), "|||", false);

            for (int i = 0; i < split.Length; i++)
            {
                string temp = split[i];

                string[] split2 = Globals.Split(temp, ',', false);

                COwnedRobot objOwnedRoboInfo = new COwnedRobot();
                objOwnedRoboInfo.m_sRobotName = split2[0].ToLower();
                objOwnedRoboInfo.m_iUpgradeStage = Convert.ToInt32(split2[1]);
                objOwnedRoboInfo.m_lDeliveryTime = Convert.ToInt64(split2[2]);
                objOwnedRoboInfo.m_eCurrLeague = (eLeague)Convert.ToInt32(split2[3]);
                // While the tutorial is in the skip-wait step, stored timers are kept as they are
                // and no status is set here.
                if(Globals.CurrTutorialState != eTutorialStates.UPGRADE_SKIP_WAIT_TIME)
                {
                    // A timer that ran out while the app was closed is settled here: the stage
                    // goes up by one, capped at 7, and the timer is cleared. A stored time of 0
                    // also passes this test, so robots with no timer become DELIVERED without a
                    // stage change.
                    if (objOwnedRoboInfo.m_lDeliveryTime <= Globals.GetDateTime().Ticks)
                    {
                        if (objOwnedRoboInfo.m_lDeliveryTime > 0 && objOwnedRoboInfo.m_iUpgradeStage < 7)
                            objOwnedRoboInfo.m_iUpgradeStage++;
                        objOwnedRoboInfo.m_lDeliveryTime = 0;
                        objOwnedRoboInfo.m_eStatus = eDeliveryStatus.DELIVERED;
                    }
                    else
                        objOwnedRoboInfo.m_eStatus = eDeliveryStatus.PENDING;
                }

                // Stats and instant-delivery price come from the catalog entry for this name,
                // league and the stage just settled.
                CRobot CurrRobot = CRobotsInfo.Instance.GetRobotInfo(objOwnedRoboInfo.m_sRobotName, objOwnedRoboInfo.m_eCurrLeague);
                CUpgrade CurrUpgrade = CurrRobot.m_dictUpgrades[((eUpgradeStage)objOwnedRoboInfo.m_iUpgradeStage).ToString().ToLower()];
                objOwnedRoboInfo.m_objCurrAPS = CurrUpgrade.m_objStageAps;
                objOwnedRoboInfo.m_iInstantCashDelivery = CurrUpgrade.m_iCashForInstDelivery;
                m_dictOwnedRobots.Add(objOwnedRoboInfo.m_sRobotName, objOwnedRoboInfo);
            }
            // Saving right away stores the cleared timers, so a stage advanced above is not
            // advanced again on the next load.
            SaveDataToPrefs();
        }
    }

    /// <summary>
    /// Settles pending upgrades whose delivery time has passed, in the same way the loader does,
    /// and returns true when at least one finished. Only PENDING entries are checked, so robots
    /// without a running timer are untouched, and prefs are written only when something changed.
    /// </summary>
    public bool CheckForExpiedUpgradeTimers()
    {
        if (m_dictOwnedRobots != null)
        {
            bool isUpgradeFinished = false;

            foreach (KeyValuePair<string, COwnedRobot> pair in m_dictOwnedRobots)
            {

                if (pair.Value.m_eStatus == eDeliveryStatus.PENDING)
                {
                    if (pair.Value.m_lDeliveryTime <= Globals.GetDateTime().Ticks)
                    {
                        // Stage 7 is the top stage, so a timer finishing there only clears the
                        // timer and status.
                        if (pair.Value.m_lDeliveryTime > 0 && pair.Value.m_iUpgradeStage < 7)
                        {
                            pair.Value.m_iUpgradeStage++;
                            CRobot currRobot = CRobotsInfo.Instance.GetRobotInfo(pair.Value.m_sRobotName, pair.Value.m_eCurrLeague);
                            pair.Value.m_objCurrAPS = currRobot.m_dictUpgrades[((eUpgradeStage)pair.Value.m_iUpgradeStage).ToString().ToLower()].m_objStageAps;
                        }

                        pair.Value.m_lDeliveryTime = 0;
                        pair.Value.m_eStatus = eDeliveryStatus.DELIVERED;

                        isUpgradeFinished = true;
                    }
                }
            }

            if (isUpgradeFinished == true)
            {
                SaveDataToPrefs();
            }

            return isUpgradeFinished;
        }
        return false;
    }

    /// <summary>
    /// Writes the whole dictionary back in the format ReadDataFromPrefs parses. With no robots
    /// nothing is written, so a string saved earlier stays in prefs.
    /// </summary>
    void SaveDataToPrefs()
    {
        if (m_dictOwnedRobots != null && m_dictOwnedRobots.Count > 0)
        {
            string data = string.Empty;

            foreach(KeyValuePair<string,COwnedRobot> pair in m_dictOwnedRobots)
            {
                COwnedRobot objOwnedRobot = pair.Value;

                data += objOwnedRobot.m_sRobotName + ",";
                data += objOwnedRobot.m_iUpgradeStage + ",";
                data += objOwnedRobot.m_lDeliveryTime + ",";
                data += ((int)objOwnedRobot.m_eCurrLeague).ToString();
                data += "|||";
            }

            // Each record ends with the separator, so the last one is cut off; two robots give
            // "a,0,0,1|||b,3,0,2".
            data = data.Remove(data.LastIndexOf("|||"), 3);

            CustomPlayerPref.SetString(Key_OwnedRobotsData, data, true);
        }
    }

    /// <summary>
    /// Adds a robot at stage 0 of the given league with no timer and saves. If the name is already
    /// owned nothing changes, even when the league differs.
    /// </summary>
    public void AddRobotInOwnedList(string sRobotName,eLeague eLeague)
    {
        string sTempRobotName = sRobotName.ToLower();

        COwnedRobot objOwnedRoboInfo;
        // The empty branch is the already-owned case.
        if (m_dictOwnedRobots.TryGetValue(sTempRobotName, out objOwnedRoboInfo) == true)
        {
        }
        else
        {
            objOwnedRoboInfo = new COwnedRobot();
            objOwnedRoboInfo.m_sRobotName = sTempRobotName;
            objOwnedRoboInfo.m_iUpgradeStage = 0;
            objOwnedRoboInfo.m_lDeliveryTime = 0;
            objOwnedRoboInfo.m_eCurrLeague = eLeague;

            CRobot CurrRobot = CRobotsInfo.Instance.GetRobotInfo(objOwnedRoboInfo.m_sRobotName, objOwnedRoboInfo.m_eCurrLeague);
            CUpgrade CurrUpgrade = CurrRobot.m_dictUpgrades[((eUpgradeStage)objOwnedRoboInfo.m_iUpgradeStage).ToString().ToLower()];

            objOwnedRoboInfo.m_objCurrAPS = CurrUpgrade.m_objStageAps;
            objOwnedRoboInfo.m_iInstantCashDelivery = CurrUpgrade.m_iCashForInstDelivery;
            objOwnedRoboInfo.UpdateDeliveryStatus();

            m_dictOwnedRobots.Add(objOwnedRoboInfo.m_sRobotName, objOwnedRoboInfo);
            SaveDataToPrefs();
        }
    }

    /// <summary>
    /// Ownership in any league; names are matched without regard to case.
    /// </summary>
    public bool IsRobotOwned(string sRobotName)
    {
        string sTempRobotName = sRobotName.ToLower();

        COwnedRobot objOwnedRoboInfo;
        if (m_dictOwnedRobots.TryGetValue(sTempRobotName, out objOwnedRoboInfo) == true)
            return true;

        return false;
    }

    /// <summary>
    /// True when the robot is owned in the given league or a later one, relying on eLeague values
    /// being ordered; e.g. a robot owned in league 2 answers true for leagues 0, 1 and 2.
    /// </summary>
    public bool IsStageRobotOwned(string sRobotName, eLeague eLeague)
    {
        string sTempRobotName = sRobotName.ToLower();

        COwnedRobot objOwnedRoboInfo;
        if (m_dictOwnedRobots.TryGetValue(sTempRobotName, out objOwnedRoboInfo) == true)
        {
            if (objOwnedRoboInfo.m_eCurrLeague >= eLeague)
                return true;
        }

        return false;
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException when the robot is not owned, so callers check
    /// IsRobotOwned first.
    /// </summary>
    public COwnedRobot GetOwnedRobotInfo(string sRobotName)
    {
        sRobotName = sRobotName.ToLower();
        return m_dictOwnedRobots[sRobotName];
    }

    /// <summary>
    /// Starts an upgrade. A positive duration in seconds only sets the delivery time; the stage is
    /// raised later by CheckForExpiedUpgradeTimers or the loader once that time passes. Zero or
    /// less raises the stage at once.
    /// </summary>
    public void UpgradeRobot(string sRoboName, long lDeliveryDuration)
    {
        sRoboName = sRoboName.ToLower();

        COwnedRobot objOwnedRoboInfo = m_dictOwnedRobots[sRoboName];
        
        if (lDeliveryDuration > 0)
        {
            // E.g. 3600 seconds adds 36,000,000,000 ticks, since one tick is 100 nanoseconds.
            long newTicks = Globals.GetDateTime().Ticks + TimeSpan.FromSeconds(lDeliveryDuration).Ticks;
            objOwnedRoboInfo.m_lDeliveryTime = newTicks;
        }
        else
        {
            // No cap is applied here; a stage with no matching enum name makes the dictionary
            // lookup below throw.
            objOwnedRoboInfo.m_iUpgradeStage += 1;
            
            CRobot CurrRobot = CRobotsInfo.Instance.GetRobotInfo(sRoboName, objOwnedRoboInfo.m_eCurrLeague);
            CUpgrade CurrUpgrade = CurrRobot.m_dictUpgrades[((eUpgradeStage)objOwnedRoboInfo.m_iUpgradeStage).ToString().ToLower()];

            objOwnedRoboInfo.m_lDeliveryTime = 0;
            objOwnedRoboInfo.m_objCurrAPS = CurrUpgrade.m_objStageAps;
        }
        objOwnedRoboInfo.UpdateDeliveryStatus();
        SaveDataToPrefs();
    }

    /// <summary>
    /// Takes an absolute time in ticks, not a duration; values of 0 or below are stored as 0. The
    /// delivery status is not touched here.
    /// </summary>
    public void UpdateRobotDeliveryTime(string sRoboName, long lDeliveryTime)
    {
        sRoboName = sRoboName.ToLower();

        COwnedRobot objOwnedRoboInfo = m_dictOwnedRobots[sRoboName];
        if (lDeliveryTime > 0)
            objOwnedRoboInfo.m_lDeliveryTime = lDeliveryTime;
        else
            objOwnedRoboInfo.m_lDeliveryTime = 0;

        SaveDataToPrefs();
    }

    /// <summary>
    /// Handles getting a robot that is already owned. The requested league is compared with the
    /// owned one: a lower or equal league pays out elemental modules (NONE) or coins (IAP), a
    /// higher league pays modules for the old copy and then moves the robot to the new league. The
    /// outcome is left in Globals.objDuplicateRoboInfo and Globals.bIsRobotDuplicated for other
    /// code to read.
    /// </summary>
    public void UpgradeRobotDuplicationToStage(string sRoboName, eLeague eLeague, eRobotPurchaseType eType = eRobotPurchaseType.NONE)
    {
        sRoboName = sRoboName.ToLower();

        COwnedRobot objOwnedRoboInfo = m_dictOwnedRobots[sRoboName];

        // Initilize Data into globals for duplication
        Globals.objDuplicateRoboInfo = new Globals.DuplicateRobotInfo();

        // League and rank are captured before any change so the analytics below can compare old
        // and new.
        Globals.objDuplicateRoboInfo.m_eCurrentLeague = objOwnedRoboInfo.m_eCurrLeague;
        Globals.objDuplicateRoboInfo.m_eNextLeague    = eLeague;
        Globals.objDuplicateRoboInfo.m_iCurrentRank = objOwnedRoboInfo.m_objCurrAPS.Rank;
        // The new rank is that of the Base stage in the requested league.
        Globals.objDuplicateRoboInfo.m_iNextRank = CRobotsInfo.Instance.GetRobotAPS(sRoboName, eLeague, eUpgradeStage.Base).Rank;
        Globals.objDuplicateRoboInfo.m_ePurchaseType = eType;
        Globals.objDuplicateRoboInfo.m_sRobotName = sRoboName;
        Globals.objDuplicateRoboInfo.m_iCoinsQty = 0;

        // For selecting random element type
        int[] eltm = new int[] { 0, 1, 2, 3 };
        // Random.Range with int arguments excludes the maximum, so rndm is 0 to 3; Enum.Parse
        // accepts the numeric string and yields the eElement with that value.
        int rndm = UnityEngine.Random.Range(0, eltm.Length);
        eElement eElementType = (eElement)Enum.Parse(typeof(eElement), rndm.ToString());

        // Set up front; only the CANCEL branches clear it.
        Globals.bIsRobotDuplicated = true;

        if (eLeague != eLeague.NONE)
        {
            // The copy is from a lower league than the one owned.
            if (eLeague < objOwnedRoboInfo.m_eCurrLeague)
            {
                // Give Robots Modules
                if (eType == eRobotPurchaseType.NONE)
                {
                    int _iElementsToGive = 0;
                    // Sums the Stage7 module totals of every league from 0 up to the requested
                    // one.
                    for (int i = 0; i <= (int)eLeague; i++)
                        _iElementsToGive += CRobotsInfo.Instance.GetRobotInfo(sRoboName, (eLeague)i).GetModulesQuantity(sRoboName, (int)eUpgradeStage.Stage7);
                    SecureData.UserData.Instance.Balance.AddElementalCurrency(eElementType, _iElementsToGive);
                    Globals.objDuplicateRoboInfo.m_iElementQuantity = _iElementsToGive;
                }
                else if (eType == eRobotPurchaseType.CANCEL)
                {
                    Globals.bIsRobotDuplicated = false;
                }
                else if (eType == eRobotPurchaseType.IAP)
                {
                    // IAP pays back the coin cost of the robot in the requested league.
                    int _icoins = CRobotsInfo.Instance.GetRobotInfo(sRoboName, eLeague).m_objCost.Coins;
                    Globals.objDuplicateRoboInfo.m_iCoinsQty = _icoins;
                    SecureData.UserData.Instance.Balance.AddCoins(_icoins);
                }
            }

            if (eLeague == objOwnedRoboInfo.m_eCurrLeague)
            {
                // Give Robots Modules
                if (eType == eRobotPurchaseType.NONE)
                {
                    int _iElementsToGive = 0;
                    // A Bronze robot still at stage 0 gives only the Stage1 modules of Bronze.
                    if(objOwnedRoboInfo.m_eCurrLeague == eLeague.BRONZE && objOwnedRoboInfo.m_iUpgradeStage == 0)
                    {
                        _iElementsToGive = CRobotsInfo.Instance.GetRobotInfo(sRoboName, eLeague.BRONZE).GetModulesQuantity(sRoboName, (int)eUpgradeStage.Stage1);
                    }
                    else
                    {
                        // Earlier leagues count at Stage7 and the current league up to the current
                        // stage; e.g. owned in league 1 at stage 3, this adds all of league 0's
                        // Stage1 to Stage7 modules plus league 1's Stage1 to Stage3 modules.
                        for (int i = 0; i <= (int)eLeague; i++)
                        {
                            if (i < (int)objOwnedRoboInfo.m_eCurrLeague)
                                _iElementsToGive += CRobotsInfo.Instance.GetRobotInfo(sRoboName, (eLeague)i).GetModulesQuantity(sRoboName, (int)eUpgradeStage.Stage7);
                            else
                                _iElementsToGive += CRobotsInfo.Instance.GetRobotInfo(sRoboName, (eLeague)i).GetModulesQuantity(sRoboName, (int)objOwnedRoboInfo.m_iUpgradeStage);
                        }

                        // SPECIAL CASE FOR ELEMENTAL T4 Modules
                        if(objOwnedRoboInfo.m_eCurrLeague == eLeague.ELEMENTAL && objOwnedRoboInfo.m_iUpgradeStage == (int)eUpgradeStage.Stage7)
                        {
                            // An Elemental robot at Stage7 gives twice the summed amount.
                            _iElementsToGive += _iElementsToGive;
                        }
                    }
                   

                    SecureData.UserData.Instance.Balance.AddElementalCurrency(eElementType, _iElementsToGive);
                    Globals.objDuplicateRoboInfo.m_iElementQuantity = _iElementsToGive;
                }
                else if (eType == eRobotPurchaseType.CANCEL)
                {
                    Globals.bIsRobotDuplicated = false;
                }
                else if (eType == eRobotPurchaseType.IAP)
                {
                    int temp = CRobotsInfo.Instance.GetRobotInfo(sRoboName, eLeague).m_objCost.Coins;
                    Globals.objDuplicateRoboInfo.m_iCoinsQty = temp;
                    SecureData.UserData.Instance.Balance.AddCoins(temp);
                }
            }

            // The copy is from a higher league, so the robot is moved up after any payout.
            if (eLeague > objOwnedRoboInfo.m_eCurrLeague)
            {
                // Give Robots Modules
                if (eType == eRobotPurchaseType.CANCEL)
                {
                    Globals.bIsRobotDuplicated = false;
                }
                if (eType == eRobotPurchaseType.NONE)
                {
                    int _iElementsToGive = 0;
                    // Pays the Stage7 totals of every league up to the one currently owned.
                    for (int i = 0; i <= (int)objOwnedRoboInfo.m_eCurrLeague; i++)
                        _iElementsToGive += CRobotsInfo.Instance.GetRobotInfo(sRoboName, (eLeague)i).GetModulesQuantity(sRoboName, (int)eUpgradeStage.Stage7);
                    SecureData.UserData.Instance.Balance.AddElementalCurrency(eElementType, _iElementsToGive);
                    Globals.objDuplicateRoboInfo.m_iElementQuantity = _iElementsToGive;
                }

                // Runs for every purchase type, CANCEL and IAP included, and resets the stage to 0
                // in the new league; no coins are paid in this case.
                UpgradeRobotToStage(sRoboName, 0, eLeague);
            }

            // The element type is recorded only when a league was given.
            Globals.objDuplicateRoboInfo.m_eElementType = eElementType;
        }

        // Level and rank are each sent as "old|new|higher of the two"; e.g. ranks 3 and 5 give
        // "3|5|5", and equal values repeat the old one. A CANCEL purchase sends no event.
        if (Globals.gRGAEnable == true)
        {
            string _strLevel = string.Empty, _strRank = string.Empty;
            if (Globals.objDuplicateRoboInfo.m_eCurrentLeague < Globals.objDuplicateRoboInfo.m_eNextLeague)
                _strLevel = Globals.objDuplicateRoboInfo.m_eCurrentLeague.ToString() + "|" + Globals.objDuplicateRoboInfo.m_eNextLeague.ToString() + "|" + Globals.objDuplicateRoboInfo.m_eNextLeague.ToString();
            else if (Globals.objDuplicateRoboInfo.m_eCurrentLeague > Globals.objDuplicateRoboInfo.m_eNextLeague)
                _strLevel = Globals.objDuplicateRoboInfo.m_eCurrentLeague.ToString() + "|" + Globals.objDuplicateRoboInfo.m_eNextLeague.ToString() + "|" + Globals.objDuplicateRoboInfo.m_eCurrentLeague.ToString();
            else if (Globals.objDuplicateRoboInfo.m_eCurrentLeague == Globals.objDuplicateRoboInfo.m_eNextLeague)
                _strLevel = Globals.objDuplicateRoboInfo.m_eCurrentLeague.ToString() + "|" + Globals.objDuplicateRoboInfo.m_eNextLeague.ToString() + "|" + Globals.objDuplicateRoboInfo.m_eCurrentLeague.ToString();

            if (Globals.objDuplicateRoboInfo.m_iCurrentRank < Globals.objDuplicateRoboInfo.m_iNextRank)
                _strRank = Globals.objDuplicateRoboInfo.m_iCurrentRank.ToString() + "|" + Globals.objDuplicateRoboInfo.m_iNextRank.ToString() + "|" + Globals.objDuplicateRoboInfo.m_iNextRank.ToString();
            else if (Globals.objDuplicateRoboInfo.m_iCurrentRank > Globals.objDuplicateRoboInfo.m_iNextRank)
                _strRank = Globals.objDuplicateRoboInfo.m_iCurrentRank.ToString() + "|" + Globals.objDuplicateRoboInfo.m_iNextRank.ToString() + "|" + Globals.objDuplicateRoboInfo.m_iCurrentRank.ToString();
            else if (Globals.objDuplicateRoboInfo.m_iCurrentRank == Globals.objDuplicateRoboInfo.m_iNextRank)
                _strRank = Globals.objDuplicateRoboInfo.m_iCurrentRank.ToString() + "|" + Globals.objDuplicateRoboInfo.m_iNextRank.ToString() + "|" + Globals.objDuplicateRoboInfo.m_iCurrentRank.ToString();


            string _strRswdCustomAssets = string.Empty;
            string _strLevelMetrics = SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel.ToString();
            string _strSource       = "Source";
            if (Globals.objDuplicateRoboInfo.m_ePurchaseType == eRobotPurchaseType.NONE)
            {
                _strRswdCustomAssets = eElementType.ToString() + "|" + Globals.objDuplicateRoboInfo.m_iElementQuantity.ToString();
                // The last three values are the element's analytics id, the amount given and the
                // element balance after the grant.
                Globals.SendRGA("Robot_Duplication", sRoboName, _strLevel, _strRank, _strRswdCustomAssets, string.Empty, string.Empty, _strLevelMetrics, string.Empty, string.Empty, string.Empty, _strSource, Globals.GetElementRGAId(eElementType), Globals.objDuplicateRoboInfo.m_iElementQuantity.ToString(), SecureData.UserData.Instance.Balance.GetElementalCurrency(eElementType).ToString());
            }
            else if (Globals.objDuplicateRoboInfo.m_ePurchaseType == eRobotPurchaseType.IAP)
            {
                _strRswdCustomAssets = "Silver|" + Globals.objDuplicateRoboInfo.m_iCoinsQty.ToString();
                // Coins are reported as "Silver" with id "1", the amount given and the coin
                // balance afterwards.
                Globals.SendRGA("Robot_Duplication", sRoboName, _strLevel, _strRank, _strRswdCustomAssets, string.Empty, string.Empty, _strLevelMetrics, string.Empty, string.Empty, string.Empty, _strSource, "1", Globals.objDuplicateRoboInfo.m_iCoinsQty.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
            }
        }


        // UpgradeRobotToStage may already have changed and saved this same object; it is updated
        // and saved again here.
        objOwnedRoboInfo.UpdateDeliveryStatus();
        SaveDataToPrefs();
    }


    /// <summary>
    /// Sets an exact stage, optionally in a new league, clears the timer and refreshes stats. NONE
    /// keeps the current league.
    /// </summary>
    public void UpgradeRobotToStage(string sRoboName, int UpgradeStage,eLeague eLeague = eLeague.NONE)
    {
        sRoboName = sRoboName.ToLower();

        COwnedRobot objOwnedRoboInfo = m_dictOwnedRobots[sRoboName];
        objOwnedRoboInfo.m_iUpgradeStage = UpgradeStage;

        if (eLeague != eLeague.NONE)
        {
            // Moving to a lower league is refused with an error log, and nothing is saved.
            if (eLeague < objOwnedRoboInfo.m_eCurrLeague)
            {
                Debug.LogError("ROBOT IS DOWNGRADING");
                return;
            }
        }

        // The catalog entry is read for the target league before the owned league is changed.
        CRobot CurrRobot = CRobotsInfo.Instance.GetRobotInfo(sRoboName, eLeague == eLeague.NONE ? objOwnedRoboInfo.m_eCurrLeague : eLeague);
        objOwnedRoboInfo.m_eCurrLeague = eLeague == eLeague.NONE ? objOwnedRoboInfo.m_eCurrLeague : eLeague;

        CUpgrade CurrUpgrade = CurrRobot.m_dictUpgrades[((eUpgradeStage)objOwnedRoboInfo.m_iUpgradeStage).ToString().ToLower()];

        objOwnedRoboInfo.m_lDeliveryTime = 0;
        objOwnedRoboInfo.m_objCurrAPS = CurrUpgrade.m_objStageAps;
        objOwnedRoboInfo.UpdateDeliveryStatus();
        SaveDataToPrefs();
    }

    /// <summary>
    /// Jumps straight to stage 7 in the current league and clears any pending timer.
    /// </summary>
    public void FullUpgradeRobot(string sRoboName)
    {
        sRoboName = sRoboName.ToLower();

        COwnedRobot objOwnedRoboInfo = m_dictOwnedRobots[sRoboName];
        objOwnedRoboInfo.m_iUpgradeStage = 7;

        CRobot CurrRobot = CRobotsInfo.Instance.GetRobotInfo(sRoboName, objOwnedRoboInfo.m_eCurrLeague);
        CUpgrade CurrUpgrade = CurrRobot.m_dictUpgrades[((eUpgradeStage)objOwnedRoboInfo.m_iUpgradeStage).ToString().ToLower()];

        objOwnedRoboInfo.m_lDeliveryTime = 0;
        objOwnedRoboInfo.UpdateDeliveryStatus();
        objOwnedRoboInfo.m_objCurrAPS = CurrUpgrade.m_objStageAps;

        SaveDataToPrefs();
    }

    /// <summary>
    /// Moves to the next eLeague value by adding 1 to the enum and restarts at stage 0, taking
    /// stats from the new league; the delivery time is kept.
    /// </summary>
    public void TransformRobot(string sRoboName)
    {
        sRoboName = sRoboName.ToLower();

        COwnedRobot objOwnedRoboInfo = m_dictOwnedRobots[sRoboName];
        objOwnedRoboInfo.m_iUpgradeStage = 0;
        objOwnedRoboInfo.m_eCurrLeague += 1;

        CRobot CurrRobot = CRobotsInfo.Instance.GetRobotInfo(sRoboName, objOwnedRoboInfo.m_eCurrLeague);
        CUpgrade CurrUpgrade = CurrRobot.m_dictUpgrades[((eUpgradeStage)objOwnedRoboInfo.m_iUpgradeStage).ToString().ToLower()];
        objOwnedRoboInfo.m_objCurrAPS = CurrUpgrade.m_objStageAps;

        SaveDataToPrefs();
    }

    /// <summary>
    /// Returns the live dictionary itself, so changes made by the caller change the owned list,
    /// though they are not saved until another method saves.
    /// </summary>
    public Dictionary<string, COwnedRobot> GetOwnedRobotsList()
    {
        return m_dictOwnedRobots;
    }

}

/// <summary>
/// Data for one upgrade stage: stats, price, modules required, instant-delivery cost, delivery time
/// and elemental modules earned.
/// </summary>
public class CUpgrade
{
	//just a steps in upgradation
	public APS m_objStageAps;
	public GameCurrency m_objPrice;
	public int m_iReqModules;	
	public int m_iCashForInstDelivery;
	// in seconds.
	public long m_lDeliveryDuration;
	public int m_iElementalModulesQty;

    public override string ToString()
    {
        // Debug text showing the stats and delivery values.
        string StrToRet = string.Format("A {0}, P {1}, S{2}, m_iCashForInstDelivery{3}, m_lDeliveryDuration{4}", m_objStageAps.Armor, m_objStageAps.Power, m_objStageAps.Speed, m_iCashForInstDelivery, m_lDeliveryDuration);
        return StrToRet;
    }
}

/// <summary>
/// Catalog entry for one body part of a robot in one league, with its costs and per-stage upgrade
/// data.
/// </summary>
public class CPart
{
	public string m_sRobotName;
	public eBodyPartType m_ePartType;
	public eLeague m_eLeague;
	public GameCurrency m_objCost;
    public GameCurrency m_objTransformCost;
    public int m_iTransformCards;
	/// <summary>
	/// Keyed by the lowercase name of an eUpgradeStage value.
	/// </summary>
	public Dictionary<string,CUpgrade>m_dictUpgrades;

	public bool m_bIsAvailable = true;

    public override string ToString()
    {
        string StrToRet = string.Format("League {0}", m_eLeague);
        return StrToRet;
    }
	/// <summary>
	/// This will return the precalculated upgrade info from the dict.
	/// </summary>
	/// <returns>The upgrade stage info.</returns>
	/// <param name="eStage">E stage.</param>
	public CUpgrade GetUpgradeStageInfo(eUpgradeStage eStage)
	{
		// Throws KeyNotFoundException when the stage has no entry.
		CUpgrade objCurrUpgrade = m_dictUpgrades[eStage.ToString().ToLower()];
		return objCurrUpgrade;
	}
	
	/// <summary>
	/// This will calc the upgrade cost based on the given current upgrade stage
	/// i.e, It will return => totalcost = cost(st-baseToUpg1) + cost(st-Upg1ToUpg2) + ... + cost(st-Upg6ToUpg7)
	/// </summary>
	/// <returns>The upgrade cost.</returns>
	public int GetFullUpgradeCost(int iUpgradeStage)
	{
		int iFullUpgradeCost = 0;
		// E.g. from stage 5 the loop adds the Cash price of stages 6 and 7; from stage 7 the
		// result is 0.
		for(int i = (iUpgradeStage + 1); i < 8; i++)
		{
			eUpgradeStage eCurrStage = (eUpgradeStage)i;
			CUpgrade objCurrUpgrade = m_dictUpgrades[eCurrStage.ToString().ToLower()];
			iFullUpgradeCost += objCurrUpgrade.m_objPrice.Cash;
		}
		return iFullUpgradeCost;
	}
	/// <summary>
	/// This will return the a precalculated APS info for the given upgrade stage.
	/// </summary>
	/// <returns>The A.</returns>
	/// <param name="eStage">E stage.</param>
	public APS GetPartStageAPS(eUpgradeStage eStage)
	{
		CUpgrade objCurrUpgrade = m_dictUpgrades[eStage.ToString().ToLower()];
		return objCurrUpgrade.m_objStageAps;
	}

}
/// <summary>
/// This will contain the Main info about the robot.
/// The "m_sRobotName" is used to identify the robot.
/// </summary>
public class CRobot
{
	public string m_sRobotName;
	public string m_sAISheetName;
	public string m_sAbbr;
	public eLeague m_eLeague;
	public eRegion m_eRegion;
	public eVictory m_eVictory;
	public bool bLegendary;
	public GameCurrency m_objCost;
    public GameCurrency m_objTransformCost;

	public RobotHitReachType m_eHitReach;
	public eRobotBehavior m_eBehavior;
	public GameCurrency m_objFullUpgradeCost;
	public eRobotAbility m_eAbility = eRobotAbility.None;
    public string m_AbilityValue = string.Empty;	
	public int m_iLeagueWiseUpgradeDisc;
	public bool m_bIsAvailableInStore;
	/// <summary>
	/// Keyed by the lowercase name of an eUpgradeStage value, as every lookup in this file builds
	/// its key that way.
	/// </summary>
	public Dictionary<string,CUpgrade> m_dictUpgrades;
		
    public CRobot()
    {
    }

    /// <summary>
    /// This will calc the upgrade cost based on the given current upgrade stage
    /// i.e, It will return => totalcost = cost(st-baseToUpg1) + cost(st-Upg1ToUpg2) + ... + cost(st-Upg6ToUpg7)
    /// </summary>
    /// <returns>The upgrade cost.</returns>
    public int GetFullUpgradeCost(int iUpgradeStage)
    {
        int iFullUpgradeCost = 0;
        // E.g. from stage 0 this sums the Cash price of stages 1 to 7; every one of those stages
        // must be in the dictionary or the lookup throws.
        for (int i = (iUpgradeStage + 1); i < 8; i++)
        {
            eUpgradeStage eCurrStage = (eUpgradeStage)i;
            CUpgrade objCurrUpgrade = m_dictUpgrades[eCurrStage.ToString().ToLower()];
            iFullUpgradeCost += objCurrUpgrade.m_objPrice.Cash;
        }
        return iFullUpgradeCost;
    }

    /// <summary>
    /// Sums the elemental modules of every stage from the given one down to Stage1; e.g. stage 3
    /// adds stages 3, 2 and 1. A stage below Stage1 gives 0.
    /// </summary>
    public int GetModulesQuantity(string sRoboName, int UpgradeStage)
    {
        int iTotalModQty = 0;

        for (int i = UpgradeStage; i >= (int)eUpgradeStage.Stage1; i--)
        {
            eUpgradeStage eCurrStage = (eUpgradeStage)i;
            CUpgrade objCurrUpgrade = m_dictUpgrades[eCurrStage.ToString().ToLower()];
            iTotalModQty += objCurrUpgrade.m_iElementalModulesQty;
        }

        return iTotalModQty;
    }
}

/// <summary>
/// Plain data holding a robot's name, short name, tier and category.
/// </summary>
public class RobotCommonInfo
{
    public string robot_name;
    public string robot_name_abbr;
    public eTier tier;
    public eRobotCategory eRoboCategory;
}
