/*
 * Loads potion definitions from a comma-separated text file into a lookup keyed by potion type,
 * and tracks the player's one active potion with an expiry stored in ticks. The lazy singleton
 * reads the file the first time Instance is accessed. LoadPlayerPotion restores the active potion
 * from saved preferences. Once the expiry has passed, both it and GetRemainingPotionTimer reset
 * the potion to NONE and save that state with zero ticks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class PotionInfo{

    public ePotion m_ePotionType;
    public int m_iPotionParam;
    public int m_iPotionMinutes;
    public int m_iPurchaseCost;
		
}

public class PotionsSystem {
	
	private static PotionsSystem instance = null;
	public Dictionary<ePotion, PotionInfo> m_dictPotiosData = new Dictionary<ePotion, PotionInfo>();
	public ePotion m_ePlayerPotion = ePotion.NONE;
	/// <summary>
	/// Holds the expiry moment as DateTime ticks and is compared against
	/// Globals.GetDateTime().Ticks; it is set back to 0 when the potion runs out.
	/// </summary>
	public long m_ePotionTimer;	
		
	
	public static PotionsSystem Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PotionsSystem();
            }

            return instance;
        }
    }
	
	private PotionsSystem (){
		this.ReadData();
	}	
		
	private void ReadData()
    {
		
		string strData = Utility.GetFileData("potions_data/potions_data.txt");
		string[] strText = Globals.Split(strData, '\n', false);
		
		
		m_dictPotiosData.Clear();
		
        for (int i = 0; i < strText.Length; i++)
        {
			
			// Blank lines and lines starting with '#' are skipped. Every other line must read
			// 'type,param,minutes,cost': an unknown type name makes Enum.Parse throw, and a
			// repeated type makes Add throw.
			if (string.IsNullOrEmpty(strText[i]) || strText[i].StartsWith("#"))
                continue;

			string strTemp = strText[i];

            string[] strLoadedParts = Globals.Split(strTemp, ',', false);

            PotionInfo item = new PotionInfo();
			item.m_ePotionType = (ePotion)Enum.Parse(typeof(ePotion), strLoadedParts[0]);
			item.m_iPotionParam = Globals.ConvertToInt(strLoadedParts[1]);
			item.m_iPotionMinutes = Globals.ConvertToInt(strLoadedParts[2]);
			item.m_iPurchaseCost = Globals.ConvertToInt(strLoadedParts[3]);
				
			m_dictPotiosData.Add(item.m_ePotionType, item);
		
        }

    }
	
	public void Init(){
		
	}	
	
	public void LoadPlayerPotion(){
		if(CustomPlayerPref.HasKey("PlayerActivePotionTimer") && !string.IsNullOrEmpty(CustomPlayerPref.GetString("PlayerActivePotionTimer"))){
			m_ePotionTimer = Convert.ToInt64(CustomPlayerPref.GetString("PlayerActivePotionTimer"));
		}
		
		// A positive difference means the expiry is still ahead, so the saved potion is restored;
		// otherwise the potion is reset and the cleared state is saved.
		long iDiffTicks = this.m_ePotionTimer - Globals.GetDateTime().Ticks;
		if (iDiffTicks > 0)
        {			
			if(CustomPlayerPref.HasKey("PlayerActivePotion") && !string.IsNullOrEmpty(CustomPlayerPref.GetString("PlayerActivePotion"))){				
				this.m_ePlayerPotion  = (ePotion)Enum.Parse(typeof(ePotion), CustomPlayerPref.GetString("PlayerActivePotion"));
			}
		}
        else
        {
            this.m_ePlayerPotion = ePotion.NONE;
            SavePlayerPotion(this.m_ePlayerPotion, 0);
        }		
	}
	
	
	public void SavePlayerPotion(ePotion ePType,long ticks){
		CustomPlayerPref.SetString("PlayerActivePotion", ePType.ToString(), true);
		CustomPlayerPref.SetString("PlayerActivePotionTimer", ticks.ToString(), true);
	}
	
	public string GetRemainingPotionTimer()
    {

        long iDiffTicks = this.m_ePotionTimer - Globals.GetDateTime().Ticks;

        if (iDiffTicks > 0)
        {
            TimeSpan diffTimeSpan = TimeSpan.FromTicks(iDiffTicks);

            // Minutes and Seconds are TimeSpan components, so 90 seconds left gives '01M : 30S',
            // and any whole hours are not shown.
            string retTime = string.Format("{0:D2}M : {1:D2}S", diffTimeSpan.Minutes, diffTimeSpan.Seconds);

            return retTime;
        }
        else
        {
            this.m_ePlayerPotion = ePotion.NONE;

            this.m_ePotionTimer = 0;

            SavePlayerPotion(ePotion.NONE, 0);

            return string.Empty;
        }
    }
	
}
