/*
 * Holds string constants that name the game's screens and popups, so other code shares one
 * spelling instead of repeating literals. The class has no behaviour; each member is a const
 * string.
 */
using UnityEngine;

/// <summary>
/// Because these are const, their values are compiled into every place that uses them, so changing
/// a value means rebuilding the code that refers to it.
/// </summary>
public class ScreenNames
{
	/// <summary>
	/// NONE is the only value here written in capitals; the others use snake_case or CamelCase, so
	/// a value cannot be guessed from its constant's name.
	/// </summary>
	public const string NONE="NONE";
	public const string USERDATA = "userdata";
	/// <summary>
	/// The constant's name and its value differ here: the value carries a _new suffix that MYROBT
	/// does not show.
	/// </summary>
	public const string MYROBT = "myrobot_new";
	public const string UPGRADE_NEW = "upgrade_internal_parts_new";
	public const string UPGRADE_PREVIEW_SCREEN="upgrade_preview_screen";
	public const string TITLE = "title_screen";
	public const string CUSTOMIZATION = "customization";
	public const string OPTIONS = "options_screen";
	/// <summary>
	/// REWARD maps to a value ending in _update, not a plain screen name.
	/// </summary>
	public const string REWARD = "rewardscreen_update";
	public const string REPORT = "reportscreen";
	public const string TIER_SELECTION_NEW = "tier_selection_screen_new";
	public const string MODE_SELECTION_SCREEN = "mode_selection_screen";
	/// <summary>
	/// Values are compared as exact strings, so casing such as CareerScreen against careerscreen
	/// matters in any lookup.
	/// </summary>
	public const string CAREER_SCREEN="CareerScreen";
	public const string ACHIVEMENT_POPUP="AchievementPopUp";
	public const string DAILY_CHALLENGE_POPUP="DailychallengePopUp";
	public const string DAILY_CHALLENGE_REWARDS_POPUP="DailyChallenge_RewardsPopUp";
	public const string LEVEL_UP_POPUP = "level_up_popup_screen";
	public const string NO_DEVICES_FOUND="mp_no_devices_found";
	public const string GAMECENTER="gamecenterpopup";
	public const string LOCAL_BLUETOOTH_SCREEN="local_bluetooth_screen";
	public const string NEW_MP_ROBOT_SELECTION="new_mp_robot_selection";
	public const string MP_POPUP_MANAGER="multiplayer_popup_manager";
	public const string SURPRISE_MODE_POPUP="surpriseModePopUp";
	public const string GLOBAL_MP_POPUP="global_mp_popup";
	public const string HOF_POPUP="hof_popup_screen";
	public const string GENERIC_PANEL_BG="genericbg_panel";
	public const string FREE_COINS_POPUP="free_coins_popup";
	public const string DAILY_BATTLE_REWARD_SCREEN="daily_battle_reward_screen";
	public const string TAPPABLE_BUFF_POPUP="tappableBuffPopUpScreen";
	public const string TIER_REWARD_POPUP="tierrewardpopUp";
	public const string PRIME_ROBOT_BUY_SCREEN="prime_robot_buy_screen";
	public const string FIGHTWARNING_POPUP="fightWarningPopUpScreen";
	public const string CMINISTORE_POPUP="ContextualMinistorePopupScreen";
	public const string GACHA_INVENTORY_SCREEN="gacha_inventory_screen";
	public const string DAILY_REWARDS_SCREEN="daily_reward_screen";
	public const string PAINT_SHOP_SCREEN = "paint_shop_screen";
	public const string NEW_OWNED_ROBOT_SCREEN="new_owned_robot_screen";
	public const string ROBOT_TIER_SELECTION_SCREEN="RobotTierSelectionScreen";
	public const string ANIMATIONS_SELECTION_SCREEN="AnimationsSelectionScreen";
	public const string BYOR_SLOT_SELECTION_SCREEN="BYORSlotSelectionScreen";
	public const string BYOR_SHOWCASE_SCREEN="BYORShowCaseScreen";
	public const string LEGEND_ROBOT_SELECTION_SCREEN="LegendRobotSelectionScreen";
	public const string BYOR_PREFIGHT_SCREEN="ByorPrefightScreen";
	public const string NEW_PARTS_SELECTION_SCREEN="NewPartsSelectionScreen";
	public const string CRAFTING_SCREEN="CraftingScreen";
	public const string CALENDAR_SCREEN="CalendarScreen";
	public const string RECORD_ROBOT_VO_SCREEN="RecordRobotVOScreen";
	public const string BYORSTATERER_PACK_POPUP = "ByorstarterPackPopUp";
	public const string COMMUNICATION_POPUP = "CommunicationDropDownPopup";
	public const string FULL_UPGRADE_BYOR_POPUP="FullUpgradeByorPopup";
	public const string FULL_UPGRADE_ACHIEVED_BYOR_POPUP="FullUpgradeAchievedByorPopup";
	public const string FULL_UPGRADE_LEGEND_POPUP="FullUpgradeLegendPopup";
	public const string FULL_UPGRADE_ACHIEVED_LEGEND_POPUP="FullUpgradeAchievedLegendPopup";
	public const string CHALLENGE_MODE_SELECTION ="challenge_mode_selection";
	public const string CHALLENGE_SCREEN="challenge_screen_new";
	public const string CH_FIGHTS_SCREEN="challenge_fights_screen";
	public const string CH_REWARD_SCREEN="challenge_reward_screen";
	/// <summary>
	/// The global multiplayer screens share the gmp_ prefix in their values, even though their
	/// constant names use GLOBAL_MP.
	/// </summary>
	public const string GLOBAL_MP_FB_POPUP="gmp_facebookpopup";
	public const string GLOBAL_MP_ENTRY_SCREEN="gmp_onlineentryscreen";
	public const string GLOBAL_MP_SEASONINFO_SCREEN="gmp_seasoninfoscreen";
	public const string GLOBAL_MP_PLAYERSTATS_POPUP_SCREEN="gmp_playerstatspopup";
	/// <summary>
	/// Spellings in both names and values are used as they stand, and any code matching on them
	/// must spell them the same way.
	/// </summary>
	public const string GLOBAL_MP_FOREFIETMATCH_POPUP_SCREEN="gmp_forefietmatchpopup";
	public const string GLOBAL_MP_COLLECTREWARD_SCRREN="gmp_collectrewardscreen";
	public const string GLOBAL_MP_SEASONEND_POPUP_SCREEN="gmp_seasonend_popup";
	public const string NARRATIVE_SCREEN = "narrativescreen";
	public const string PB_SYNC_POPUP="PBSyncPopup";
	public const string DATA_COMPARE_MESSAGE_POPUP="CompareSyncPopup";
	public const string NEWS_FEED_SCREEN="news_feed_screen";
	public const string LOCAL_PUSH_NOTIFICATION_REWARD_POPUP="LocalPushRewardPopUp";
	public const string TIMEBASED_CHALLENGE_POPUP="TimeBasedChallengePopup";
	public const string INBOX_SCREEN="inboxscreen";
}
