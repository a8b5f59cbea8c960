/*
 * String constants naming live-event screens, popups and the user data entry, so each name is
 * spelled in one place for every caller.
 */
using UnityEngine;

public class LiveEventscreenNames
{
	public const string NONE = "NONE";
	public const string USERDATA = "userdata";
	public const string EVENT_SELECTION_SCREEN = "EventSelectionScreen";
	public const string EVENT_PREFIGHT_SCREEN = "EventPrefightScreen";
	public const string EVENT_RESULT_SCREEN = "EventResultScreen";
	public const string GACHA_INVENTORY_SCREEN = "gacha_inventory_screen";
	public const string FREE_COINS_POPUP = "free_coins_popup";
	public const string LEVEL_UP_POPUP = "level_up_popup_screen";
}
