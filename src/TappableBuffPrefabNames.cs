/*
 * Holds the prefab name strings for the buff buttons and indicators, one pair for each of four
 * buffs, each ending with the buff name, such as buff_btn_FULL_HEALTH and
 * buff_indicator_FULL_HEALTH.
 */
using UnityEngine;

/// <summary>
/// Tappable buff prefab names.
/// </summary>
public class TappableBuffPrefabNames
{
	public const string Full_Health_BTN 		= "buff_btn_FULL_HEALTH";
	public const string Full_Health_IND 		= "buff_indicator_FULL_HEALTH";
	
	public const string Full_Battleguage_BTN 	= "buff_btn_FULL_BATTLEGUAGE";
	public const string Full_Battleguage_IND 	= "buff_indicator_FULL_BATTLEGUAGE";

	public const string Double_Damage_BTN 		= "buff_btn_DOUBLE_DAMAGE";
	public const string Double_Damage_IND 		= "buff_indicator_DOUBLE_DAMAGE";

	public const string Full_Defense_BTN 		= "buff_btn_FULL_DEFENSE";
	public const string Full_Defense_IND 		= "buff_indicator_FULL_DEFENSE";
}
