using UnityEngine;

/**
 * Class that holds temparory robot data
 */
public class TempRobotData
{
    private static TempRobotData m_objInstance;

    // Temporary parts info
    public string[]  m_objTempPartsInfo;
    // Temp slot index
    public int m_iSlotIndex;

    // Temp parts data key in prefs
    public const string Key_Temp_Parts_Data = "Temp_Parts_Data";
    public const string Key_Temp_Slot_Index = "Temp_Slot_Index";
    /**
     * Private Constructor  
     */
    private TempRobotData()
    {
        Init();
    }

    public void Init()
    {
        m_objTempPartsInfo = new string[6];
        // -1 marks no customisation in progress; IsDataAvailableInPrefs depends on this value.
        m_iSlotIndex = -1;// This is actually invalid slot 

        // Read from prefs
        ReadDataFromPrefs();
    }

    public static TempRobotData Instance
    {
        get
        {
            if ( m_objInstance == null)
            {
                m_objInstance = new TempRobotData();
            }

            return m_objInstance;
        }
    }

    /// <summary>
    /// Fewer than five fields leaves the parts array untouched; at least six are needed, since
    /// exactly five would overrun index 5. A saved string always has seven because every part is
    /// followed by a comma.
    /// </summary>
    private void ReadDataFromPrefs()
    {
        string strTempData = CustomPlayerPref.GetString(TempRobotData.Key_Temp_Parts_Data);
        string[] arrTempData = strTempData.Split(new char[] {','});

        // If valid data is present parse it
        if (arrTempData.Length > 4)
        {
            for (int iIndex = 0; iIndex < 6; ++iIndex)
            {
                m_objTempPartsInfo[iIndex] = arrTempData[iIndex];
            }
        }

        // Read slot data also
        m_iSlotIndex = CustomPlayerPref.GetInt(TempRobotData.Key_Temp_Slot_Index);
    }

    /**
     * Temp data is available between game sessions. means if app is 
     * killed while customizing custom robot temp data is preserved & can be recovered.
     */
    private bool IsDataAvailableInPrefs()
    {
        // Re-reads prefs first, which overwrites any unsaved in-memory temp data.
        ReadDataFromPrefs();

        if (m_iSlotIndex != -1)
        {
            return true;
        }

        return false;
    }

    public void SaveTempDataToPrefs()
    {
        if (m_objTempPartsInfo != null)
        {
            // Make a Big string Holding all data
            string strTempPartData = string.Empty;
            for (int i = 0; i < 6; ++i)
            {
                strTempPartData += m_objTempPartsInfo[i]; 
                strTempPartData += ",";
            }

            if (Debug.isDebugBuild)
            {
                Debug.Log("------------------ SaveTempDataToPrefs : " + strTempPartData);
            }
            if (Debug.isDebugBuild)
            {
                Debug.Log("------------------ SaveTempDataToPrefs Slot Index : " + m_iSlotIndex);
            }
            CustomPlayerPref.SetString(TempRobotData.Key_Temp_Parts_Data, strTempPartData, true);
            CustomPlayerPref.SetInt(TempRobotData.Key_Temp_Slot_Index, m_iSlotIndex, true);
        }//if
    }

    /// <summary>
    /// Restores parts chosen before an app kill into empty slots of the saved custom robot only;
    /// parts already set on the robot are kept.
    /// </summary>
    public void UpdateCustomRobotDataFromTempData()
    {
        if (IsDataAvailableInPrefs())
        {
            CustomRobotData objCustomRobotData = CustomRobotHandler.Instance.GetCustomRobotInfo(m_iSlotIndex);

            for (int iTempIndex = 0; iTempIndex < 6; ++iTempIndex)
            {
                if (string.IsNullOrEmpty(objCustomRobotData.CustomRobotPartInfo[iTempIndex]))
                {
                    OwnedParts.Instance.EquipPart(m_objTempPartsInfo[iTempIndex], (eBodyPartType)iTempIndex, objCustomRobotData.CustomRobotTier);

                    objCustomRobotData.CustomRobotPartInfo[iTempIndex] = m_objTempPartsInfo[iTempIndex];

                    // As Dashboard.SetSelectedRobot() Selected robot sets toBuyCustomrobot. ToBUy robot gets updated here.
                    if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot &&
                        (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotSlot == objCustomRobotData.CustomRobotSlot))
                    {
                        MainController.m_objCustomRobot.ChangeRobotPart((eBodyPartType)iTempIndex, m_objTempPartsInfo[iTempIndex], eLeague.BRONZE, eElement.FIRE, false);
                    }

                    // This temp data is used so clear it
                    m_objTempPartsInfo[iTempIndex] = string.Empty;
                }
            }

            // Serialize all info
            CustomRobotHandler.Instance.SaveCustomRobot(objCustomRobotData);
            // Make temp data invalid
            m_iSlotIndex = -1;
            // Save to Prefs explicitly
            SaveTempDataToPrefs();

            // Update Bodypart related prefs
            OwnedParts.Instance.SaveAllTiersDataToPrefs();
            
            // Update owned anims data
            OwnedAnims.Instance.SaveAnimDataToPrefs();
        }//if
    }

    /// <summary>
    /// Clears parts but keeps m_iSlotIndex, so the saved slot index stays as it was.
    /// </summary>
    public void ResetTempData()
    {
        // Save parts with 0 data
        for (int iTempIndex = 0; iTempIndex < 6; ++iTempIndex)
        {
            m_objTempPartsInfo[iTempIndex] = string.Empty;
        }

        this.SaveTempDataToPrefs();
    }
}//CTempRobotData
