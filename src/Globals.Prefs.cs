/*
 * Exposes persisted player flags and values as static properties on Globals; each one reads or
 * writes a CustomPlayerPref key on every access, so nothing is cached here. Some getters fall back
 * to a default when their key is absent, or when the remote item catalog in virtualItems has no
 * positive price.
 */
using UnityEngine;
using ZalreLia.PricingTool;

public partial class Globals
{
	public const char chrNewLine = '\n', chrComma = ',';

	#region TutorialStates

	/// <summary>
	/// A missing key means a fresh player, who starts at TITLE_GAME_INTRODUCTION.
	/// </summary>
	public static eTutorialStates CurrTutorialState
	{
		get
		{
			if (CustomPlayerPref.HasKey("New_Tutorial_State"))
			{
				return (eTutorialStates)CustomPlayerPref.GetInt("New_Tutorial_State");
			}
			else
			{
				return eTutorialStates.TITLE_GAME_INTRODUCTION;
			}
		}
		set
		{
			CustomPlayerPref.SetInt("New_Tutorial_State", (int)value,true);
            // Besides the current state, a key named after the enum value is set to 1, so every
            // state ever entered leaves its own marker.
            CustomPlayerPref.SetInt(value.ToString(), 1, true);
		}
	}

	public static bool bIsInUpgradeTutorial
	{
		get
		{
			// Inclusive range on the enums' integer values, so the result depends on the upgrade
			// states being declared in one block between these two.
			if ((int)CurrTutorialState >= (int)eTutorialStates.UPGRADE_INTRO && (int)CurrTutorialState <= (int)eTutorialStates.UPGRADE_MAP_PROGRESSION)
			{
				return true;
			}
			return false;
		}
	}

	public static bool bIsFirstUpgradeCashGiven
	{
		get
		{
			return System.Convert.ToBoolean(CustomPlayerPref.GetInt("IsFirstUpgradeCashGiven"));
		}
		set
		{
            // Any assignment, true or false, stores 1, so this setter cannot clear the flag.
            CustomPlayerPref.SetInt("IsFirstUpgradeCashGiven", 1, true);
		}
	}
	
	public static int BUILD_FTUE_COINS
	{
		get
		{
            Item item;
            int val = 19000;
            if (virtualItems != null)
            {
                item = virtualItems.GetItem("FIRST_BYOR_FREE_CURRENCY");
                // A remote price of zero or below is ignored and the 19000 default is kept.
                if (item != null && (int)item.Price1 > 0)
                {
                    val = (int)item.Price1;
                }
            }
            return val;
		}
	}

	public static bool bIsBuildFTUECashGiven
	{
		get
		{
			return System.Convert.ToBoolean(CustomPlayerPref.GetInt("IsBuildFTUECashGiven"));
		}
		set
		{
            CustomPlayerPref.SetInt("IsBuildFTUECashGiven", 1, true);
		}
	}

	#endregion

	public static bool AllIntKeysLoaded
	{
		get 
		{
			bool bVal = System.Convert.ToBoolean(CustomPlayerPref.GetInt("AllIntKeyLoadedInString"));
			return bVal;
		}
	
		set
		{	
			 CustomPlayerPref.SetInt("AllIntKeyLoadedInString", System.Convert.ToInt32(value), false);
		}
	}

	public static long iCloudDataTimeTick
	{
		get
		{
			string sTime = CustomPlayerPref.GetString("ICloudTimeTick");
			long lDataTime = 0;
			// An empty stored string maps to tick 0; any other text goes through Convert.ToInt64.
			if (sTime == string.Empty)
			{
				lDataTime = 0;
			}
			else
			{
				lDataTime = System.Convert.ToInt64(sTime);
			}
			return lDataTime;
		}
		
		set
		{	
			CustomPlayerPref.SetString("ICloudTimeTick", value.ToString(), true);
		}
		
	}

	public static string GameVersionOnCloud
	{
		get 
		{
			string sTime = CustomPlayerPref.GetString("GameVersionOnCloud");
			return sTime;
		}
		
		set
		{
			 CustomPlayerPref.SetString("GameVersionOnCloud", value, false);
		}
	}

	public static int LegalInfoShown
	{
		get
		{
			return CustomPlayerPref.GetInt("LegalInfo");
		}
		set
		{
			CustomPlayerPref.SetInt("LegalInfo", value, false);
		}
	}


	public static int RewardOldUserModules
	{
		get
		{
			return CustomPlayerPref.GetInt("RewardOldUserModules");
		}
		set
		{
			CustomPlayerPref.SetInt("RewardOldUserModules", value, true);
		}
	}
}
