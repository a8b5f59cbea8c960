/*
 * Holds string constants that identify TAG mode screens and popups, so callers can refer to screen
 * names through named fields rather than repeated literals.
 */
using UnityEngine;
public class TAGScreenNames
{
	public const string NONE = "NONE";
	public const string USERDATA = "userdata";
	public const string TAG_LADDER_SELECTION_SCREEN = "TagLadderSelectionScreen";
	public const string TAG_MAP_SCREEN = "TagMapScreen";
	public const string TAG_PREFIGHT_SCREEN = "TagPrefightScreen";
	public const string TAG_ROSTER_SCREEN = "TagRosterScreen";
	public const string TAG_RESULT_SCREEN = "TagResultScreen";
	public const string LOCAL_PUSH_NOTIFICATION_REWARD_POPUP = "LocalPushRewardPopUp";
	public const string GACHA_INVENTORY_SCREEN = "gacha_inventory_screen";
	public const string FREE_COINS_POPUP = "free_coins_popup";
	public const string LEVEL_UP_POPUP = "level_up_popup_screen";
}
