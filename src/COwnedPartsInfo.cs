/*
 * Keeps the player's owned robot parts in a lazily created singleton dictionary keyed by a
 * lowercase "robot-parttype" string, where each entry holds a copy count and one upgrade record
 * per copy (slot, stage, delivery time, league, element and current stats). Creating the instance
 * loads the saved string from CustomPlayerPref under "Owned_Parts_Data", settles any delivery
 * timers that have already passed, and writes the result straight back. Callers then address a
 * single copy by its index in the part's upgrade list. Whenever a copy's stage or league changes,
 * its stats are refreshed from the CRobotsInfo part definition. Most mutating methods end with
 * SaveDataToPrefs, but AddPartInOwnedList, EquipPart and UnEquipPart do not, so they rely on a
 * later save.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZalreLia;
using UnityEngine;

public class COwnedPartsInfo
{
    /// <summary>
    /// Shared instance; it stays null until Instance is first read, and ReInit sets it back to null
    /// so the next read rebuilds it.
    /// </summary>
    private static COwnedPartsInfo m_objInstance = null;

    /// <summary>
    /// Maps each part key to its owned record. Every loop in this class indexes
    /// m_lOwnedPartUpgradesInfo from 0 to m_iCount - 1, so m_iCount must match the number of
    /// records in that list.
    /// </summary>
    private Dictionary<string, COwnedPart> m_dictOwnedParts;

    /// <summary>
    /// The first read constructs the object, and the constructor loads saved data, so the first
    /// access can trigger a full load and save.
    /// </summary>
    public static COwnedPartsInfo Instance
    {
        get
        {
            if (m_objInstance == null)
                m_objInstance = new COwnedPartsInfo();

            return m_objInstance;
        }
    }

    /// <summary>
    /// The constructor is private, so the only way to get an instance is through Instance. Loading
    /// here fills the dictionary before any caller can reach it.
    /// </summary>
    private COwnedPartsInfo()
    {
        ReadDataFromPrefs();
    }

    /// <summary>
    /// Has an empty body. Calling COwnedPartsInfo.Instance.Init() is still useful because the
    /// Instance read alone forces creation and loading.
    /// </summary>
    public void Init()
    {
    }

    public void ReInit()
    {
        // After this line the next Instance read builds a fresh object that rereads prefs. The
        // object ReInit was called on keeps its old dictionary, so references held elsewhere still
        // see stale data.
        m_objInstance = null;
        COwnedPartsInfo.Instance.Init();
    }

    /// <summary>
    /// Writes one record per part as "id,count,slots,stages,deliveryTimes,leagues,elements", with
    /// records joined by "|||" and the values for each copy joined by "|". For example, a part with
    /// two copies could be saved as "bot-head,2,-1|0,3|0,0|0,1|1,0|2".
    /// </summary>
    public void SaveDataToPrefs()
    {
        // When the dictionary is empty nothing is written, so any string saved earlier stays in
        // prefs unchanged.
        if (m_dictOwnedParts != null && m_dictOwnedParts.Count > 0)
        {
            string sSaveValue = string.Empty;
            string sSlots = string.Empty;
            string sStages = string.Empty;
            string sDeliveryTime = string.Empty;
            string sLeagues = string.Empty;
            string sSavedElements = string.Empty;

            foreach (KeyValuePair<string, COwnedPart> tempEntry in m_dictOwnedParts)
            {
                COwnedPart tempPart = tempEntry.Value;
                sSaveValue += (tempPart.m_sPartId + "," + tempPart.m_iCount + ",");
                // These per-field strings are reset for each part, while sSaveValue keeps
                // accumulating across all parts.
                sSlots = string.Empty;
                sStages = string.Empty;
                sDeliveryTime = string.Empty;
                sLeagues = string.Empty;
                sSavedElements = string.Empty;

                for (int iIndex = 0; iIndex < tempPart.m_iCount; iIndex++)
                {
                    // The last copy gets no trailing "|", so splitting the field on '|' yields
                    // exactly m_iCount values.
                    if (iIndex == tempPart.m_iCount - 1)
                    {
                        sSlots += (tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_iSlotsUsed + string.Empty);
                        sStages += (tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_iUpgradeStage + string.Empty);
                        sDeliveryTime += (tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_lDeliveryTime + string.Empty);
                        sLeagues += ((int)tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_eCurrLeague + string.Empty);
                        // ELEMENTAL copies with no element are switched to FIRE in memory as well
                        // as in the saved text, so saving has this side effect on live data.
                        tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_eElement = (tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_eCurrLeague == eLeague.ELEMENTAL && tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_eElement == eElement.NONE) ? eElement.FIRE : tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_eElement;
                        sSavedElements += ((int)tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_eElement + string.Empty);
                    }
                    else
                    {
                        sSlots += (tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_iSlotsUsed + "|");
                        sStages += (tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_iUpgradeStage + "|");
                        sDeliveryTime += (tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_lDeliveryTime + "|");
                        sLeagues += ((int)tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_eCurrLeague + "|");
                        tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_eElement = (tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_eCurrLeague == eLeague.ELEMENTAL && tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_eElement == eElement.NONE) ? eElement.FIRE : tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_eElement;
                        sSavedElements += ((int)tempPart.m_lOwnedPartUpgradesInfo[iIndex].m_eElement + "|");
                    }
                }

                // Fields are joined with ',' and records with "|||", so a part id that contained
                // ',' or "|||" would break ReadDataFromPrefs.
                sSaveValue += (sSlots + ',' + sStages + ',' + sDeliveryTime + ',' + sLeagues + ',' + sSavedElements + "|||");
            }

            // This strips the trailing "|||" after the last record. At least one is present
            // because the dictionary was checked to be non-empty.
            sSaveValue = sSaveValue.Remove(sSaveValue.LastIndexOf("|||"), 3);
            CustomPlayerPref.SetString("Owned_Parts_Data", sSaveValue, true);
        }
    }

    /// <summary>
    /// This only does work while the dictionary is still null, which happens once per instance from
    /// the constructor. Later calls do nothing, even if prefs have changed.
    /// </summary>
    public void ReadDataFromPrefs()
    {
        if (m_dictOwnedParts == null)
        {
            m_dictOwnedParts = new Dictionary<string, COwnedPart>();
            if (CustomPlayerPref.HasKey("Owned_Parts_Data"))
            {
                string sReadData = CustomPlayerPref.GetString("Owned_Parts_Data");
                if (!string.IsNullOrEmpty(sReadData))
                {
                    // Each element of the result is one part record in the format written by
                    // SaveDataToPrefs.
                    string[] sPart = Globals.Split(sReadData, "|||", false);

                    for (int i = 0; i < sPart.Length; i++)
                    {
                        // Field 0 is the key, field 1 the count, fields 2 to 5 the pipe lists for
                        // slots, stages, delivery times and leagues, and field 6, when present,
                        // the elements.
                        string[] sPartInfo = Globals.Split(sPart[i], ',', false);

                        COwnedPart tempOwnedPart = new COwnedPart();
                        tempOwnedPart.m_sPartId = sPartInfo[0];
                        tempOwnedPart.m_iCount = Convert.ToInt32(sPartInfo[1]);

                        for (int j = 0; j < tempOwnedPart.m_iCount; j++)
                        {
                            // These pipe lists are split again on every pass of the copy loop;
                            // each pass gives the same arrays and j selects one copy's values.
                            string[] sSlots = Globals.Split(sPartInfo[2], '|', false);
                            string[] sStages = Globals.Split(sPartInfo[3], '|', false);
                            string[] sTimer = Globals.Split(sPartInfo[4], '|', false);
                            string[] sCurrentLeague = Globals.Split(sPartInfo[5], '|', false);
                            string[] sSavedElements = null;

                            COwnedPartUpgrade tempOwnedPartUpgrade = new COwnedPartUpgrade();
                            tempOwnedPartUpgrade.m_iSlotsUsed = Convert.ToInt32(sSlots[j]);
                            tempOwnedPartUpgrade.m_iUpgradeStage = Convert.ToInt32(sStages[j]);
                            tempOwnedPartUpgrade.m_lDeliveryTime = Convert.ToInt64(sTimer[j]);
                            tempOwnedPartUpgrade.m_eCurrLeague = (eLeague)Globals.ConvertToInt(sCurrentLeague[j]);

                            // An element is read only for ELEMENTAL copies; copies in other
                            // leagues keep COwnedPartUpgrade's default element. A record with no
                            // field 6 makes every ELEMENTAL copy FIRE.
                            if (tempOwnedPartUpgrade.m_eCurrLeague == eLeague.ELEMENTAL)
                            {
                                if (sPartInfo.Length > 6)
                                {
                                    sSavedElements = Globals.Split(sPartInfo[6], '|', false);
                                    tempOwnedPartUpgrade.m_eElement = (eElement)Globals.ConvertToInt(sSavedElements[j]);
                                }
                                else
                                    tempOwnedPartUpgrade.m_eElement = eElement.FIRE;
                            }

                            tempOwnedPartUpgrade.m_objCurrAPS = new APS();

                            // An upgrade whose timer finished while the game was closed completes
                            // here. For example, stage 3 with a past, non-zero delivery time
                            // becomes stage 4 with time 0 and DELIVERED. A time of 0 leaves stage
                            // 3 and only marks the copy DELIVERED. Stage 7 is never raised.
                            if (tempOwnedPartUpgrade.m_lDeliveryTime <= Globals.GetDateTime().Ticks)
                            {
                                if (tempOwnedPartUpgrade.m_lDeliveryTime > 0 && tempOwnedPartUpgrade.m_iUpgradeStage < 7)
                                    tempOwnedPartUpgrade.m_iUpgradeStage++;

                                tempOwnedPartUpgrade.m_lDeliveryTime = 0;
                                tempOwnedPartUpgrade.m_eStatus = eDeliveryStatus.DELIVERED;
                            }
                            else
                                tempOwnedPartUpgrade.m_eStatus = eDeliveryStatus.PENDING;

                            // The key splits on '-' into robot name and part type, so robot names
                            // must not contain '-'. The type text is uppercased for Enum.Parse,
                            // which throws on an unknown name. This happens inside the copy loop,
                            // so a count of 0 leaves the name and type unset.
                            string[] sInfo = Globals.Split(tempOwnedPart.m_sPartId, '-', false);
                            tempOwnedPart.m_sRobotName = sInfo[0];
                            tempOwnedPart.m_ePartType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), sInfo[1].ToUpper());

                            // Stats for the loaded stage come from the CRobotsInfo part definition
                            // for that robot, type and league, so loading depends on CRobotsInfo
                            // already answering these lookups.
                            CPart tempPart = CRobotsInfo.Instance.GetPartInfo(sInfo[0], tempOwnedPart.m_ePartType, tempOwnedPartUpgrade.m_eCurrLeague);
                            tempOwnedPartUpgrade.m_objCurrAPS = tempPart.GetPartStageAPS((eUpgradeStage)tempOwnedPartUpgrade.m_iUpgradeStage);

                            tempOwnedPart.m_lOwnedPartUpgradesInfo.Add(tempOwnedPartUpgrade);
                        }

                        // Dictionary.Add throws if the saved string contains the same key twice.
                        m_dictOwnedParts.Add(tempOwnedPart.m_sPartId, tempOwnedPart);
                    }

                    // Saving immediately persists the timers settled above and the FIRE defaults
                    // filled in above.
                    SaveDataToPrefs();
                }
            }
        }
    }

    /// <summary>
    /// Polls every PENDING copy and settles any whose timer has passed, using the same rule as
    /// loading and also refreshing stats. It returns true and saves only when at least one copy
    /// changed. A null dictionary returns false.
    /// </summary>
    public bool CheckForExpiedUpgradeTimers()
    {
        if (m_dictOwnedParts != null)
        {
            bool bIsUpgradeAvailable = false;
            foreach (KeyValuePair<string, COwnedPart> tempEntry in m_dictOwnedParts)
            {
                for (int iIndex = 0; iIndex < tempEntry.Value.m_iCount; iIndex++)
                {
                    if (tempEntry.Value.m_lOwnedPartUpgradesInfo[iIndex].m_eStatus == eDeliveryStatus.PENDING)
                    {
                        if (tempEntry.Value.m_lOwnedPartUpgradesInfo[iIndex].m_lDeliveryTime <= Globals.GetDateTime().Ticks)
                        {
                            // A copy already at stage 7 is marked DELIVERED without gaining a
                            // stage or new stats.
                            if (tempEntry.Value.m_lOwnedPartUpgradesInfo[iIndex].m_lDeliveryTime > 0 &&
                                tempEntry.Value.m_lOwnedPartUpgradesInfo[iIndex].m_iUpgradeStage < 7)
                            {
                                tempEntry.Value.m_lOwnedPartUpgradesInfo[iIndex].m_iUpgradeStage++;

                                CPart tempPart = CRobotsInfo.Instance.GetPartInfo(tempEntry.Value.m_sRobotName, tempEntry.Value.m_ePartType, tempEntry.Value.m_lOwnedPartUpgradesInfo[iIndex].m_eCurrLeague);
                                tempEntry.Value.m_lOwnedPartUpgradesInfo[iIndex].m_objCurrAPS = tempPart.GetPartStageAPS((eUpgradeStage)tempEntry.Value.m_lOwnedPartUpgradesInfo[iIndex].m_iUpgradeStage);
                            }

                            tempEntry.Value.m_lOwnedPartUpgradesInfo[iIndex].m_lDeliveryTime = 0;
                            tempEntry.Value.m_lOwnedPartUpgradesInfo[iIndex].m_eStatus = eDeliveryStatus.DELIVERED;
                            bIsUpgradeAvailable = true;
                        }
                    }
                }
            }

            if (bIsUpgradeAvailable)
                SaveDataToPrefs();

            return bIsUpgradeAvailable;
        }

        return false;
    }

    /// <summary>
    /// Adds one copy of a part and returns its index. The new copy is unequipped (slot -1), at Base
    /// stage, with no timer, and an ELEMENTAL copy with no element becomes FIRE. Nothing is saved
    /// here.
    /// </summary>
    public int AddPartInOwnedList(string sRobotName, eBodyPartType ePartType, eLeague eLeague, eElement eElement = eElement.NONE)
    {
        // The key is the enum name lowercased, matching the stored keys. ReadDataFromPrefs
        // uppercases this text again to parse the enum.
        string sKey = (sRobotName + "-" + ePartType.ToString()).ToLower();

        if (Debug.isDebugBuild) Debug.Log("AddPartInOwnedList : Key -> " + sKey);
        int iIndex = -1;

        if (m_dictOwnedParts.ContainsKey(sKey))
        {
            COwnedPart tempPart = m_dictOwnedParts[sKey];
            tempPart.m_iCount++;

            COwnedPartUpgrade tempUpgradeInfo = new COwnedPartUpgrade();
            tempUpgradeInfo.m_iSlotsUsed = -1;
            tempUpgradeInfo.m_iUpgradeStage = (int)eUpgradeStage.Base;
            tempUpgradeInfo.m_lDeliveryTime = 0;
            tempUpgradeInfo.m_objCurrAPS = new APS();
            tempUpgradeInfo.m_eCurrLeague = eLeague;
            tempUpgradeInfo.m_eElement = (tempUpgradeInfo.m_eCurrLeague == eLeague.ELEMENTAL && eElement == eElement.NONE) ? eElement.FIRE : eElement;

            CPart tempPartInfo = CRobotsInfo.Instance.GetPartInfo(sRobotName, ePartType, eLeague);
            tempUpgradeInfo.m_objCurrAPS = tempPartInfo.GetPartStageAPS(eUpgradeStage.Base);

            tempPart.m_lOwnedPartUpgradesInfo.Add(tempUpgradeInfo);

            m_dictOwnedParts[sKey] = tempPart;

            // The new record sits at the end of the list. For example, a count going from 2 to 3
            // returns index 2.
            iIndex = tempPart.m_iCount - 1;
        }
        else
        {
            COwnedPart tempPart = new COwnedPart();
            tempPart.m_sPartId = sKey;
            tempPart.m_iCount = 1;
            // The robot name is stored lowercase, the same form ReadDataFromPrefs takes from the
            // key.
            tempPart.m_sRobotName = sRobotName.ToLower();
            tempPart.m_ePartType = ePartType;

            COwnedPartUpgrade tempUpgradeInfo = new COwnedPartUpgrade();
            tempUpgradeInfo.m_iSlotsUsed = -1;
            tempUpgradeInfo.m_iUpgradeStage = (int)eUpgradeStage.Base;
            tempUpgradeInfo.m_lDeliveryTime = 0;
            tempUpgradeInfo.m_objCurrAPS = new APS();
            tempUpgradeInfo.m_eCurrLeague = eLeague;
            tempUpgradeInfo.m_eElement = (tempUpgradeInfo.m_eCurrLeague == eLeague.ELEMENTAL && eElement == eElement.NONE) ? eElement.FIRE : eElement;

            CPart tempPartInfo = CRobotsInfo.Instance.GetPartInfo(sRobotName, ePartType, eLeague);
            tempUpgradeInfo.m_objCurrAPS = tempPartInfo.GetPartStageAPS(eUpgradeStage.Base);

            tempPart.m_lOwnedPartUpgradesInfo.Add(tempUpgradeInfo);

            m_dictOwnedParts.Add(sKey, tempPart);

            iIndex = tempPart.m_iCount - 1;
        }


        // The owned badge on the part selection screen is raised only when the parts tutorial is
        // not running.
        if (!IsPartsFTUEOn())
            NewPartsSelectionScreen.bShowOwnedBadge = true;

        return iIndex;
    }
    /// <summary>
    /// Returns true only while the BYOR tutorial is active and the current state is
    /// PARTSEL_PERSONALIZE_ROBOT or at or before PARTSEL_CUSTOMIZATION_COMPLETE in enum order.
    /// </summary>
    public bool IsPartsFTUEOn()
    {
        if (Globals.BYORTutorialModeActive)
        {
            if (Globals.CurrTutorialState <= eTutorialStates.PARTSEL_CUSTOMIZATION_COMPLETE || Globals.CurrTutorialState == eTutorialStates.PARTSEL_PERSONALIZE_ROBOT)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Records which slot a copy occupies. An unowned key or an out-of-range index throws. The
    /// change is not saved here.
    /// </summary>
    public void EquipPart(string sRobotName, eBodyPartType ePartType, int index, int iSlot)
    {
        string sKey = (sRobotName + "-" + ePartType.ToString()).ToLower();

        if (Debug.isDebugBuild) Debug.Log("EquipPart : Key -> " + sKey);
        COwnedPart tempOwnedPart = m_dictOwnedParts[sKey];
        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_iSlotsUsed = iSlot;
        m_dictOwnedParts[sKey] = tempOwnedPart;
    }

    /// <summary>
    /// Slot -1 marks a copy as unequipped, which is the value GetPartIndex and IsPartOwned look
    /// for.
    /// </summary>
    public void UnEquipPart(string sRoboName, eBodyPartType ePartType, int index)
    {
        string sKey = (sRoboName + "-" + ePartType.ToString()).ToLower();

        if (Debug.isDebugBuild) Debug.Log("UnEquipPart : Key -> " + sKey);
        COwnedPart tempOwnedPart = m_dictOwnedParts[sKey];
        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_iSlotsUsed = -1;
        m_dictOwnedParts[sKey] = tempOwnedPart;
    }

    /// <summary>
    /// NONE is ignored. Any other element also forces the copy into the ELEMENTAL league, while its
    /// stage and stats stay as they were.
    /// </summary>
    public void ChangeElement(string sRoboName, eBodyPartType ePartType, int index, eElement eNewElement)
    {
        if (eNewElement != eElement.NONE)
        {
            string sKey = (sRoboName + "-" + ePartType.ToString()).ToLower();

            COwnedPart tempOwnedPart = m_dictOwnedParts[sKey];
            tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eCurrLeague = eLeague.ELEMENTAL;
            tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eElement = eNewElement;
            m_dictOwnedParts[sKey] = tempOwnedPart;

            SaveDataToPrefs();
        }
    }

    /// <summary>
    /// If the target league comes later in enum order, the copy resets to stage 0 with Base stats
    /// for the new league. Otherwise only the league and element change and the stage and stats are
    /// kept. A target element of NONE does nothing.
    /// </summary>
    public void ConvertAndUpgrade(string sRoboName, eBodyPartType ePartType, int index, eLeague eToLeague, eElement eToElement)
    {
        if (eToElement != eElement.NONE)
        {
            string sKey = (sRoboName + "-" + ePartType.ToString()).ToLower();

            COwnedPart tempOwnedPart = m_dictOwnedParts[sKey];

            if (tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eCurrLeague < eToLeague)
            {
                tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eCurrLeague = eToLeague;
                tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eElement = eToElement;

                CPart tempPart = CRobotsInfo.Instance.GetPartInfo(sRoboName, ePartType, tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eCurrLeague);

                tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_iUpgradeStage = 0;
                tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_objCurrAPS = tempPart.GetPartStageAPS(eUpgradeStage.Base);
            }
            else
            {
                tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eCurrLeague = eToLeague;
                tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eElement = eToElement;
            }

            m_dictOwnedParts[sKey] = tempOwnedPart;

            SaveDataToPrefs();
        }
    }

    /// <summary>
    /// A positive duration is given in seconds and becomes an absolute tick time; for example, 60
    /// seconds adds 600,000,000 ticks to now. The stage then rises later, when
    /// CheckForExpiedUpgradeTimers or a load sees the timer expire. A duration of zero or less
    /// raises the stage at once, with no stage-7 cap on this path.
    /// </summary>
    public void UpgradePart(string sRoboName, eBodyPartType ePartType, int index, long lDeliveryDuration)
    {
        string sKey = (sRoboName + "-" + ePartType.ToString()).ToLower();

        if (Debug.isDebugBuild) Debug.Log("UnpgradePart : Key -> " + sKey);
        COwnedPart tempOwnedPart = m_dictOwnedParts[sKey];

        if (lDeliveryDuration > 0)
        {
            long lDeliveryTime = Globals.GetDateTime().Ticks + TimeSpan.FromSeconds(lDeliveryDuration).Ticks;
            tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_lDeliveryTime = lDeliveryTime;
        }
        else
        {
            tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_iUpgradeStage++;
            CPart tempPart = CRobotsInfo.Instance.GetPartInfo(sRoboName, ePartType, tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eCurrLeague);
            tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_objCurrAPS = tempPart.GetPartStageAPS((eUpgradeStage)tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_iUpgradeStage);
            tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_lDeliveryTime = 0;

            m_dictOwnedParts[sKey] = tempOwnedPart;

        }

        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].UpdateDeliveryStatus();

        SaveDataToPrefs();
    }

    /// <summary>
    /// Takes an absolute tick value rather than a duration; any value of zero or less clears the
    /// timer. The stage and delivery status are left as they are.
    /// </summary>
    public void UpdatePartDeliveryTime(string sRoboName, eBodyPartType ePartType, int index, long lDeliveryTime)
    {
        string sKey = (sRoboName + "-" + ePartType.ToString()).ToLower();

        if (Debug.isDebugBuild) Debug.Log("UnpgradePart : Key -> " + sKey);
        COwnedPart tempOwnedPart = m_dictOwnedParts[sKey];

        if (lDeliveryTime > 0)
        {
            tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_lDeliveryTime = lDeliveryTime;
        }
        else
        {
            tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_lDeliveryTime = 0;
        }

        SaveDataToPrefs();
    }

    /// <summary>
    /// Sets the stage directly to the given value and reloads that stage's stats, with no range
    /// check and no change to the league.
    /// </summary>
    public void UpgradePartToStage(string sRoboName, eBodyPartType ePartType, int index, int UpgradeStage)
    {
        string sKey = (sRoboName + "-" + ePartType.ToString()).ToLower();

        if (Debug.isDebugBuild) Debug.Log("UnpgradePart : Key -> " + sKey);
        COwnedPart tempOwnedPart = m_dictOwnedParts[sKey];

        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_iUpgradeStage = UpgradeStage;
        CPart tempPart = CRobotsInfo.Instance.GetPartInfo(sRoboName, ePartType, tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eCurrLeague);

        CUpgrade tempInfo = tempPart.GetUpgradeStageInfo((eUpgradeStage)tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_iUpgradeStage);
        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_objCurrAPS = tempPart.GetPartStageAPS((eUpgradeStage)tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_iUpgradeStage);
        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_lDeliveryTime = 0;

        m_dictOwnedParts[sKey] = tempOwnedPart;

        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].UpdateDeliveryStatus();

        SaveDataToPrefs();
    }

    /// <summary>
    /// Moves the copy straight to Stage7 and cancels any running timer before loading Stage7 stats.
    /// </summary>
    public void FullUpgradePart(string sRoboName, eBodyPartType ePartType, int index)
    {
        string sKey = (sRoboName + "-" + ePartType.ToString()).ToLower();

        if (Debug.isDebugBuild) Debug.Log("FullUpgradePart : Key -> " + sKey);
        COwnedPart tempOwnedPart = m_dictOwnedParts[sKey];
        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_iUpgradeStage = (int)eUpgradeStage.Stage7;
        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_lDeliveryTime = 0;
        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].UpdateDeliveryStatus();

        CPart tempPart = CRobotsInfo.Instance.GetPartInfo(sRoboName, ePartType, tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eCurrLeague);
        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_objCurrAPS = tempPart.GetPartStageAPS(eUpgradeStage.Stage7);

        m_dictOwnedParts[sKey] = tempOwnedPart;

        SaveDataToPrefs();
    }

    /// <summary>
    /// Resets the copy to Base and moves its league one step later in enum order unless it is
    /// already ELEMENTAL or later; for example, league value 1 becomes 2. The element is set to the
    /// argument as given, so NONE stays NONE here.
    /// </summary>
    public void TransformPart(string sRoboName, eBodyPartType ePartType, int index, eElement eSelElement = eElement.NONE)
    {
        string sKey = (sRoboName + "-" + ePartType.ToString()).ToLower();

        if (Debug.isDebugBuild) Debug.Log("FullUpgradePart : Key -> " + sKey);
        COwnedPart tempOwnedPart = m_dictOwnedParts[sKey];
        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_iUpgradeStage = (int)eUpgradeStage.Base;

        if (tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eCurrLeague < eLeague.ELEMENTAL)
            tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eCurrLeague = tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eCurrLeague + 1;

        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eElement = eSelElement;
        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_lDeliveryTime = 0;
        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].UpdateDeliveryStatus();

        CPart tempPart = CRobotsInfo.Instance.GetPartInfo(sRoboName, ePartType, tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eCurrLeague);
        tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_objCurrAPS = tempPart.GetPartStageAPS(eUpgradeStage.Base);

        m_dictOwnedParts[sKey] = tempOwnedPart;

        SaveDataToPrefs();
    }

    /// <summary>
    /// The dictionary indexer throws when the part is not owned.
    /// </summary>
    public eLeague GetCurrentLeague(string sRoboName, eBodyPartType ePartType, int index)
    {
        string sKey = (sRoboName + "-" + ePartType.ToString()).ToLower();
        COwnedPart tempOwnedPart = m_dictOwnedParts[sKey];

        return tempOwnedPart.m_lOwnedPartUpgradesInfo[index].m_eCurrLeague;
    }

    /// <summary>
    /// Returns the whole part record with every copy, looked up by robot name and part type.
    /// </summary>
    public COwnedPart GetPartInfo(string sRoboName, eBodyPartType ePartType, int index)
    {
        string sKey = (sRoboName + "-" + ePartType.ToString()).ToLower();
        COwnedPart tempOwnedPart = m_dictOwnedParts[sKey];

        return tempOwnedPart;
    }

    /// <summary>
    /// Returns the first unequipped copy whose league and element both match exactly, or -1 if
    /// there is none. An ELEMENTAL copy stored as FIRE does not match the default NONE.
    /// </summary>
    public int GetPartIndex(string sRoboName, eBodyPartType ePartType, eLeague eLeague, eElement eElement = eElement.NONE)
    {
        string sKey = (sRoboName + "-" + ePartType.ToString()).ToLower();
        COwnedPart tempOwnedPart = m_dictOwnedParts[sKey];

        for (int iIndex = 0; iIndex < tempOwnedPart.m_iCount; iIndex++)
        {
            if (tempOwnedPart.m_lOwnedPartUpgradesInfo[iIndex].m_iSlotsUsed == -1 && tempOwnedPart.m_lOwnedPartUpgradesInfo[iIndex].m_eCurrLeague == eLeague && tempOwnedPart.m_lOwnedPartUpgradesInfo[iIndex].m_eElement == eElement)
                return iIndex;
        }

        return -1;
    }

    /// <summary>
    /// This walks every entry instead of indexing, so an unowned key returns false instead of
    /// throwing. Only unequipped copies count as a match.
    /// </summary>
    public bool IsPartOwned(string sRoboName, eBodyPartType ePartType, eLeague eLeague, eElement eElement)
    {
        string sKey = (sRoboName + "-" + ePartType.ToString()).ToLower();

        bool bPartOwned = false;
        foreach (KeyValuePair<string, COwnedPart> tempEntry in m_dictOwnedParts)
        {
            if (tempEntry.Key == sKey)
            {
                for (int iIndex = 0; iIndex < tempEntry.Value.m_iCount; iIndex++)
                {
                    if (tempEntry.Value.m_lOwnedPartUpgradesInfo[iIndex].m_eCurrLeague == eLeague && tempEntry.Value.m_lOwnedPartUpgradesInfo[iIndex].m_eElement == eElement && tempEntry.Value.m_lOwnedPartUpgradesInfo[iIndex].m_iSlotsUsed == -1)
                    {
                        bPartOwned = true;
                        break;
                    }
                }
            }
        }

        return bPartOwned;
    }

    /// <summary>
    /// Same scan as IsPartOwned, but equipped copies also count, so any copy with a matching league
    /// and element makes this true.
    /// </summary>
    public bool IsPartUnlocked(string sRoboName, eBodyPartType ePartType, eLeague eLeague, eElement eElement)
    {
        string sKey = (sRoboName + "-" + ePartType.ToString()).ToLower();

        bool bPartOwned = false;
        foreach (KeyValuePair<string, COwnedPart> tempEntry in m_dictOwnedParts)
        {
            if (tempEntry.Key == sKey)
            {
                for (int iIndex = 0; iIndex < tempEntry.Value.m_iCount; iIndex++)
                {
                    if (tempEntry.Value.m_lOwnedPartUpgradesInfo[iIndex].m_eCurrLeague == eLeague && tempEntry.Value.m_lOwnedPartUpgradesInfo[iIndex].m_eElement == eElement)
                    {
                        bPartOwned = true;
                        break;
                    }
                }
            }
        }

        return bPartOwned;
    }

    /// <summary>
    /// Collects every entry whose key contains "-" followed by the lowercase type name, in
    /// dictionary enumeration order.
    /// </summary>
    public List<COwnedPart> GetPartsInfoList(eBodyPartType ePartType)
    {
        List<COwnedPart> tempList = new List<COwnedPart>();

        foreach (KeyValuePair<string, COwnedPart> tempEntry in m_dictOwnedParts)
        {
            if (tempEntry.Key.Contains("-" + ePartType.ToString().ToLower()))
            {
                tempList.Add(tempEntry.Value);
            }
        }

        return tempList;
    }

    /// <summary>
    /// Returns the stored stage number of one copy.
    /// </summary>
    public int GetPartUpgradeCount(string sRoboName, eBodyPartType ePartType, int index)
    {
        COwnedPart ownedPart = GetPartInfo(sRoboName, ePartType, index);
        return ownedPart.m_lOwnedPartUpgradesInfo[index].m_iUpgradeStage;
    }

    /// <summary>
    /// Returns the stats stored on the copy as they are; they are not recomputed here.
    /// </summary>
    public APS GetPartAPS(string sRoboName, eBodyPartType ePartType, int index)
    {
        COwnedPart ownedPart = GetPartInfo(sRoboName, ePartType, index);
        return ownedPart.m_lOwnedPartUpgradesInfo[index].m_objCurrAPS;
    }
}
