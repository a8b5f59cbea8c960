/*
 * Builds this object's menu screen hierarchy and stores a handle to each part in fields. Four
 * helper components come from children that already exist under this transform and are looked up
 * by name. Every other screen or popup follows one sequence: load a prefab by its
 * menu_scene_prefab path through AssetBundles.LoadResource, clone it with Instantiate, parent the
 * clone to this transform, set its local position, rename it, and store its Transform and its
 * screen component in fields. The method does not assign these fields until it runs, so anything
 * that reads them depends on this call coming first.
 */
using UnityEngine;
public sealed partial class MainController : MonoBehaviour
{


    /// <summary>
    /// The steps run strictly in sequence with no checks between them. The first missing child,
    /// missing resource or failed cast throws and stops the method, so every field after that point
    /// stays unassigned. Each call creates a fresh set of clones under this transform and points
    /// the fields at them. Clones from an earlier call are not removed.
    /// </summary>
    void InstaintiateAndGetAllHandles()
    {

        // transform.Find resolves only a direct child, or a slash-separated path, by exact name,
        // and returns null when none matches. Calling GetComponent on that null throws
        // NullReferenceException, so the fbleaderboardmanager child must exist before this method
        // runs. If the child exists but lacks the component, GetComponent returns null without
        // throwing, and the problem shows only when the field is used.
        m_objLeaderboardmanager = transform.Find("fbleaderboardmanager").GetComponent<Leaderboardmanager>();

        // These helpers are not created here. They must already be children placed under this
        // object, so renaming one of those children breaks the matching string on these lines.
        // Each field holds the helper's component, not its Transform.
        obj_FadeSystem = transform.Find("FadeInOutSystem").GetComponent<FadeInOutCompleteObject>();
        obj_MoveSystem = transform.Find("MoveSystem").GetComponent<MoveObject>();
        obj_ScaleSystem = transform.Find("ScaleSystem").GetComponent<ScaleObject>();
        obj_RotateSystem = transform.Find("RotationSystem").GetComponent<RotateObject>();

        //load Popup screen
        GameObject objPrefabLoad = null;
        // Instantiate clones whatever LoadResource returns, and the cast then requires that clone
        // to be a GameObject. A component or other asset type throws InvalidCastException here. A
        // null result makes Instantiate throw before the cast is reached.
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/popup_message_screen")));
        // Assigning transform.parent keeps the clone's world position, rotation and scale and
        // recomputes the local values from them. For example, with the prefab saved at world (0,
        // 0, 0) and this object at world (0, 5, 0), unrotated and unscaled, the local position
        // becomes (0, -5, 0). No line here resets that afterwards. This is the only block in the
        // method that leaves localPosition as parenting computed it.
        objPrefabLoad.transform.parent = transform;
        // Instantiate names a clone after its source with "(Clone)" appended. Setting the bare
        // prefab name lets a later lookup by name, such as transform.Find("popup_message_screen"),
        // match it.
        objPrefabLoad.name = "popup_message_screen";
        // Only the component is kept for this screen, not its Transform. Of all the blocks, this
        // one and the challenge reward screen are the only two with no Transform field.
        obj_PopupMessageScreen = objPrefabLoad.GetComponent<PopupMessageScreen>();

        //load Userdata screen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/userdata")));
        // From this block on, every clone gets its local position set right after parenting, which
        // replaces whatever local position the parent assignment computed from the prefab's world
        // placement.
        objPrefabLoad.transform.parent = transform;
        // For example, if the prefab was saved at world (0, 10, 0) and this object sits at the
        // world origin, unrotated and unscaled, parenting alone leaves localPosition at (0, 10,
        // 0), and this line moves it to (0, 0, 0). Local rotation and scale are not reset, so they
        // keep whatever the world-to-local conversion produced.
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "userdata";
        // The Transform is cached next to the component, so the screen object can be moved,
        // reparented or looked up as a whole through this field without a further Find or
        // GetComponent call.
        m_transUserData = objPrefabLoad.transform;
        // GetComponent on a Transform searches the same GameObject as GetComponent on the
        // GameObject itself, so calling it through the cached Transform gives the same result.
        obj_UserDataScreen = m_transUserData.GetComponent<UserDataScreen>();

        // Parenting appends each clone as the last child of this transform, so the sibling order
        // of the screens follows the order of these blocks. Moving a block changes that order and
        // anything that relies on child index.
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/upgrade_internal_parts_new")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "upgrade_internal_parts_new";
        // The Transform field and the component field below both point into the same clone, so
        // they stay consistent only while both are set from this one object.
        m_transUpgradeInternalPartsNew = objPrefabLoad.transform;
        obj_NewUpgradeScreen = m_transUpgradeInternalPartsNew.GetComponent<NewUpgradeScreen>();

        //load title screen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/title_screen")));
        // The same local objPrefabLoad is reused for every block. Each block must store what it
        // needs from its clone before the next Instantiate overwrites the variable, or that clone
        // is reachable only as a child of this transform.
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "title_screen";
        m_transTitleScreen = objPrefabLoad.transform;
        // If the prefab's root lacks a TitleScreen component, this field is null while
        // m_transTitleScreen is still set, so a non-null Transform field does not prove the
        // component field is usable.
        obj_TitleScreen = m_transTitleScreen.GetComponent<TitleScreen>();

        //load options screen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/options_screen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "options_screen";
        m_transOptionsScreen = objPrefabLoad.transform;
        // GetComponent looks only on the clone's root object, not its children. The OptionsScreen
        // component must therefore sit on the prefab's top-level object, or this field stays null.
        obj_OptionsScreen = m_transOptionsScreen.GetComponent<OptionsScreen>();

        //reward screen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/rewardscreen_update")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "rewardscreen_update";
        m_transRewardScreen = objPrefabLoad.transform;
        // The resource path, the child name and the component type are separate strings and types
        // here. Renaming the prefab, the object name or the NewRewardscreen class means changing
        // each one on its own.
        obj_Rewardscreen = m_transRewardScreen.GetComponent<NewRewardscreen>();

        //load mode_selection screen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/mode_selection_screen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "mode_selection_screen";
        m_transModeSelectionScreenNew = objPrefabLoad.transform;
        // The object keeps the resource name mode_selection_screen. A lookup by name must use that
        // string, not the New wording in the field names.
        obj_ModeSelectionscreenNew = m_transModeSelectionScreenNew.GetComponent<NewModeSelectionScreen>();

        //load NEW career menu
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/CareerScreen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "CareerScreen";
        m_transCareerScreen = objPrefabLoad.transform;
        // The CareerScreen block follows the same steps as the title and options screens. Its
        // component type and object name share one spelling, while the fields add their m_trans
        // and obj_ prefixes.
        obj_CareerScreen = m_transCareerScreen.GetComponent<CareerScreen>();

        //achievement pop up load
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/AchievementPopUp")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "AchievementPopUp";
        m_transAchievementPopUp = objPrefabLoad.transform;
        // Every popup is created here in advance rather than when it is first needed. Each one
        // costs its instantiation now, whether or not it is ever shown.
        obj_AchievementPopUp = m_transAchievementPopUp.GetComponent<AchievementPopUp>();

        //daily Challenge Push Noti popup load
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/DailychallengePopUp")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "DailychallengePopUp";
        m_transDailyChallengeRewardPopUp = objPrefabLoad.transform;
        // This method never calls SetActive, so whether each clone starts visible or hidden
        // depends entirely on the active state saved in its prefab.
        obj_DailyChallengePopUp = m_transDailyChallengeRewardPopUp.GetComponent<DailychallengePopUp>();

        //Daily challenge result Reward popup load
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/DailyChallenge_RewardsPopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "DailyChallenge_RewardsPopup";
        m_transDailyChallenge_ResultRewardPopUp = objPrefabLoad.transform;
        // Both daily challenge popups keep their own Transform and component fields.
        // obj_DailyChallenge_RewardsPopUp and obj_DailyChallengePopUp refer to different clones
        // despite their similar names.
        obj_DailyChallenge_RewardsPopUp = m_transDailyChallenge_ResultRewardPopUp.GetComponent<DailyChallenge_RewardsPopUp>();

        //load push notification Pop up
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/LocalPushRewardPopUp")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "LocalPushRewardPopUp";
        m_transLocalPushNotiPopUp = objPrefabLoad.transform;
        // The field type LocalPushRewardPopUp must match the component on the LocalPushRewardPopUp
        // prefab root exactly. A derived or differently named class leaves this field null.
        obj_LocalPushRewardPopUp = m_transLocalPushNotiPopUp.GetComponent<LocalPushRewardPopUp>();

        //load time based challenge pop up
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/TimeBasedChallengePopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "TimeBasedChallengePopup";
        m_transTimeBasedChallengePopUp = objPrefabLoad.transform;
        // Like the other blocks, a missing TimeBasedChallengePopup resource stops the method here,
        // and every screen loaded after this point stays unassigned.
        obj_TimeBasedChallengePopup = m_transTimeBasedChallengePopUp.GetComponent<TimeBasedChallengePopup>();
        //level up pop up load
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/level_up_popup_screen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "level_up_popup_screen";
        m_transLevelUpScreen = objPrefabLoad.transform;
        // The level-up popup's Transform field is m_transLevelUpScreen, and its component is
        // LevelUpPopUpScreen. The names differ from the resource path, so searches by path string
        // will not find these fields.
        obj_LevelUpPopUpScreen = m_transLevelUpScreen.GetComponent<LevelUpPopUpScreen>();
        //game center screen load
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/gamecenterpopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "gamecenterpopup";
        m_transGameCenterScreen = objPrefabLoad.transform;
        // The child is named gamecenterpopup, in lower case, matching its resource path, while its
        // component type is GameCenterScreen.
        obj_GameCenterScreen = m_transGameCenterScreen.GetComponent<GameCenterScreen>();

        //Generic panel
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/genericbg_panel")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "genericbg_panel";
        m_transGenericPanel = objPrefabLoad.transform;
        // The generic background panel is instantiated among the popups. Its place in the sibling
        // order comes from its position in this sequence, not from any explicit index.
        obj_GenericPanel = m_transGenericPanel.GetComponent<GenericPanelScreen>();

        //tappableBuffPopUpScreen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/tappableBuffPopUpScreen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "tappableBuffPopUpScreen";
        m_transTappableBuffPopUpScreen = objPrefabLoad.transform;
        // The object name tappableBuffPopUpScreen starts with a lower-case letter, the same as its
        // resource path, and that is the spelling a lookup by name needs.
        obj_TappableBuffPopUpScreen = m_transTappableBuffPopUpScreen.GetComponent<TappableBuffPopUpScreen>();

        //FreeCoins Popup 
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/free_coins_popup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "free_coins_popup";
        m_transFreeCoinsPopup = objPrefabLoad.transform;
        // The object is named free_coins_popup, the component type is FreeCoinPopup and the fields
        // use FreeCoins. Each is spelled on its own.
        obj_FreeCoinPopup = m_transFreeCoinsPopup.GetComponent<FreeCoinPopup>();

        //tier reward popup screen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/tierrewardpopUp")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "tierrewardpopUp";
        m_transTierRewardPopupScreen = objPrefabLoad.transform;
        // The TierRewardPopup component is stored with no other setup. Filling in its content is
        // left to whatever uses obj_TierRewardPopUp.
        obj_TierRewardPopUp = m_transTierRewardPopupScreen.GetComponent<TierRewardPopup>();

        //fight warning popup screen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/fightWarningPopUpScreen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "fightWarningPopUpScreen";
        m_transFightWarningPopUp = objPrefabLoad.transform;
        // The component type FightWarningPopupScreen and the field name
        // obj_FightWarningPopUpScreen differ in the capitalisation of "Up". The field name is what
        // code in this class compiles against.
        obj_FightWarningPopUpScreen = m_transFightWarningPopUp.GetComponent<FightWarningPopupScreen>();

        //reward box popup screen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/RewardBoxPopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        // The child is named rewardBoxPopup with a lower-case r, while the resource is
        // RewardBoxPopup. Transform.Find compares names exactly, so a lookup by name must use the
        // spelling set here.
        objPrefabLoad.name = "rewardBoxPopup";
        m_transRewardBoxPopup = objPrefabLoad.transform;
        obj_RewardBoxPopup = m_transRewardBoxPopup.GetComponent<RewardBoxPopup>();

        //contextual store popup screen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ContextualMinistorePopupScreen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "ContextualMinistorePopupScreen";
        m_transCMinistorePopUp = objPrefabLoad.transform;
        // The component type ContextualMinistorePopupScreen is spelled in full, while the fields
        // use a shorter CMinistore form.
        obj_CMinistorePopUpScreen = m_transCMinistorePopUp.GetComponent<ContextualMinistorePopupScreen>();

        //gacha Inventory 
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/gacha_inventory_screen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "gacha_inventory_screen";
        m_transGachaInventoryScreen = objPrefabLoad.transform;
        // The gacha inventory screen is an ordinary full-screen clone reset to the local origin,
        // like the daily reward, calendar and paint shop screens that follow.
        obj_GachaInventoryScreen = m_transGachaInventoryScreen.GetComponent<GachaInventoryScreen>();

        //Daily Reward 
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/daily_reward_screen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "daily_reward_screen";
        m_transDailyRewardScreen = objPrefabLoad.transform;
        obj_DailyRewardScreen = m_transDailyRewardScreen.GetComponent<DailyRewardScreen>();

        //Calender Screen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/CalendarScreen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "CalendarScreen";
        m_transCalendarScreen = objPrefabLoad.transform;
        // The object and resource are spelled CalendarScreen, while the comment above spells it
        // differently. The string in the code is what a lookup must match.
        obj_CalendarScreen = m_transCalendarScreen.GetComponent<CalendarScreen>();

        //Paint Shop 
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/paint_shop_screen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "paint_shop_screen";
        m_transPaintShopScreen = objPrefabLoad.transform;
        // The paint shop screen gets a Transform field and a component field, like every block
        // except the popup message and challenge reward screens.
        obj_PaintShopScreen = m_transPaintShopScreen.GetComponent<PaintShopScreen>();

        //challange mode selection
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/challenge_mode_selection")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "challenge_mode_selection";
        m_transChallengeModeSelection = objPrefabLoad.transform;
        // The component type here is ChallengesModeSelection, with an extra s, while the resource
        // and object are named challenge_mode_selection.
        obj_ChallengeModeSelection = m_transChallengeModeSelection.GetComponent<ChallengesModeSelection>();


        // The challenge screen, fights screen and reward screen blocks follow the challenge mode
        // selection block in sequence, so they appear after it among this transform's children.
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/challenge_screen_new")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "challenge_screen_new";
        m_transChallengesScreen = objPrefabLoad.transform;
        obj_ChallengesScreen = m_transChallengesScreen.GetComponent<ChallengesScreen>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/challenge_fights_screen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "challenge_fights_screen";
        m_transFightsScreen = objPrefabLoad.transform;
        // The fights screen component is Challenge_FightsScreen, stored as obj_ChFightsScreen, and
        // its Transform field is m_transFightsScreen, with no challenge prefix.
        obj_ChFightsScreen = m_transFightsScreen.GetComponent<Challenge_FightsScreen>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/challenge_reward_screen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "challenge_reward_screen";
        // This is the second block that keeps no Transform field. The screen's object can still be
        // reached through obj_ChRewardScreen.transform or by the name set above.
        obj_ChRewardScreen = objPrefabLoad.transform.GetComponent<Challenge_RewardScreen>();


        //load Robot Selection screen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/RobotTierSelectionScreen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "RobotTierSelectionScreen";
        m_transTierSelectionScreen = objPrefabLoad.transform;
        // Several blocks from here on store components in m_obj fields instead of obj_ fields. The
        // prefix differs, but each block performs the same steps.
        m_objTierSelectionScreen = m_transTierSelectionScreen.GetComponent<RobotTierSelectionScreen>();



        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/NewPartsSelectionScreen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "NewPartsSelectionScreen";
        m_transNewPartsSelScreen = objPrefabLoad.transform;
        // The parts selection screen's component type matches its resource name,
        // NewPartsSelectionScreen, while the fields shorten it to NewPartsSel.
        m_objNewPartsSelScreen = m_transNewPartsSelScreen.GetComponent<NewPartsSelectionScreen>();
        //Crafting Screen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/CraftingScreen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "CraftingScreen";
        m_transCraftingScreen = objPrefabLoad.transform;
        m_objCraftingScreen = m_transCraftingScreen.GetComponent<CraftingScreen>();

        //new onwer robot screen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/new_owned_robot_screen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "new_owned_robot_screen";
        m_transNewOwnedRobotScreen = objPrefabLoad.transform;
        // The new owned robot screen is created after the crafting screen and before the animation
        // selection screen, and its sibling index follows from that order.
        obj_NewOwnedRobotScreen = m_transNewOwnedRobotScreen.GetComponent<NewOwnedRobotScreen>();



        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/AnimationsSelectionScreen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "AnimationsSelectionScreen";
        m_transAnimsSelScreen = objPrefabLoad.transform;
        m_objAnimsSelScreen = m_transAnimsSelScreen.GetComponent<AnimationsSelectionScreen>();



        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/BYORShowCaseScreen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "BYORShowCaseScreen";
        m_transBYORShowCaseScreen = objPrefabLoad.transform;
        // The showcase screen's resource, object name and component type all share the
        // BYORShowCaseScreen spelling.
        m_objBYORShowCaseScreen = m_transBYORShowCaseScreen.GetComponent<BYORShowCaseScreen>();


        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/RecordRobotVOScreen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "RecordRobotVOScreen";
        m_transRecordRobotVOScreen = objPrefabLoad.transform;
        // The RecordRobotVOScreen block has the same shape as the showcase block. A missing
        // component on its prefab root leaves m_objRecordRobotVOScreen null without stopping the
        // method.
        m_objRecordRobotVOScreen = m_transRecordRobotVOScreen.GetComponent<RecordRobotVOScreen>();

        //legend Robot selection Screen 
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/LegendRobotSelectionScreen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "LegendRobotSelectionScreen";
        m_transLegendRobotSelScreen = objPrefabLoad.transform;
        obj_LegendRobotSelScreen = m_transLegendRobotSelScreen.GetComponent<LegendRobotSelectionScreen>();

        //starter Pack popup
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ByorstarterPackPopUp")));
        objPrefabLoad.transform.parent = transform;
        // This is the first block to use a non-zero local position: 3.25 units along this
        // transform's local z axis. Because the offset is local, its world distance scales with
        // this object's scale and turns with its rotation. The prefight, news feed, inbox and sync
        // blocks after it return to the origin, and every block from the communication popup
        // through the title offer popup uses this same offset.
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "ByorstarterPackPopUp";
        m_transByorStarterpackPopUp = objPrefabLoad.transform;
        obj_ByorStarterpackPopUp = m_transByorStarterpackPopUp.GetComponent<ByorStarterPackPopUp>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ByorPrefightScreen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "ByorPrefightScreen";
        m_transByorPprefightScreen = objPrefabLoad.transform;
        // The object keeps the resource name ByorPrefightScreen. The Transform field is spelled
        // m_transByorPprefightScreen, and code in this class must use that spelling.
        obj_ByorPrefightScreen = m_transByorPprefightScreen.GetComponent<ByorPrefightScreen>();

        //news feed screen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/news_feed_screen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "news_feed_screen";
        m_transNewsFeedScreen = objPrefabLoad.transform;
        obj_NewsFeedScreen = m_transNewsFeedScreen.GetComponent<NewsFeedScreen>();


        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/inboxscreen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "inboxscreen";
        m_transInboxScreen = objPrefabLoad.transform;
        // The component type is InBoxScreen, with a capital B, while the resource and object are
        // named inboxscreen in lower case.
        obj_InboxScreen = m_transInboxScreen.GetComponent<InBoxScreen>();

        //PBSyncPopup
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/PBSyncPopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "PBSyncPopup";
        m_transPBSyncPopup = objPrefabLoad.transform;
        // The PBSyncPopup block returns to the local origin, unlike the popup blocks just before
        // and after it.
        obj_PBSyncPopup = m_transPBSyncPopup.GetComponent<PBSyncPopup>();

        //Communication popup
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/CommunicationDropDownPopup")));
        objPrefabLoad.transform.parent = transform;
        // For example, with this object at the world origin, unrotated and at uniform scale 2, the
        // local offset (0, 0, 3.25) places the popup at world z = 6.5.
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "CommunicationDropDownPopup";
        m_transCommunicationPopup = objPrefabLoad.transform;
        obj_CommunicationPopup = m_transCommunicationPopup.GetComponent<CommunicationPopup>();

        //full upgrade prefab load
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/full_upgrade_byor_popup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "full_upgrade_byor_popup";
        m_transFullUpgradeBYORPopup = objPrefabLoad.transform;
        // The four full-upgrade popups come as two pairs, BYOR and LEGEND. Each pair has a
        // separate popup and an achieved popup with its own component type and fields.
        obj_FullUpgradeBYORPopup = m_transFullUpgradeBYORPopup.GetComponent<FullUpgradeByorPopup>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/full_upgrade_achived_byor_popup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "full_upgrade_achived_byor_popup";
        m_transFullUpgradeAchievedBYORPopup = objPrefabLoad.transform;
        obj_FullUpgradeAchievedBYORPopup = m_transFullUpgradeAchievedBYORPopup.GetComponent<FullUpgradeAchievedByorPopup>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/full_upgrade_legend_popup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "full_upgrade_legend_popup";
        m_transFullUpgradeLEGENDPopup = objPrefabLoad.transform;
        obj_FullUpgradeLEGENDPopup = m_transFullUpgradeLEGENDPopup.GetComponent<FullUpgradeLegendPopup>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/full_upgrade_achived_legend_popup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "full_upgrade_achived_legend_popup";
        m_transFullUpgradeAchievedLEGENDPopup = objPrefabLoad.transform;
        // The achieved-legend resource and object are spelled full_upgrade_achived_legend_popup,
        // and a lookup by name must use that exact string.
        obj_FullUpgradeAchievedLEGENDPopup = m_transFullUpgradeAchievedLEGENDPopup.GetComponent<FullUpgradeAchievedLegendPopup>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/WatchVideoPopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "WatchVideoPopup";
        m_transWatchVideoPopup = objPrefabLoad.transform;
        obj_WatchVideoPopup = m_transWatchVideoPopup.GetComponent<WatchVideoPopup>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/AdMonetizationRewardPopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "AdMonetizationRewardPopup";
        m_transAdMonetizationRewardPopup = objPrefabLoad.transform;
        // The ad reward popup uses the same 3.25 local z offset as the video popup before it.
        obj_AdMonetizationRewardPopup = m_transAdMonetizationRewardPopup.GetComponent<AdMonetizationRewardPopup>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ContextualOfferPoup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "ContextualOfferPoup";
        m_transContextualOfferPoup = objPrefabLoad.transform;
        // The resource, object name, component type and fields all use the spelling
        // ContextualOfferPoup. Renaming any one of them breaks that match.
        obj_ContextualOfferPoup = m_transContextualOfferPoup.GetComponent<ContextualOfferPoup>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/RobotDuplicationPopUp")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "RobotDuplicationPopUp";
        m_transRobotDuplicationPoup = objPrefabLoad.transform;
        // The duplication popup's component type is RobotDuplicationPopUp, while its fields use
        // Poup and Popup spellings.
        obj_RobotDuplicationPopup = m_transRobotDuplicationPoup.GetComponent<RobotDuplicationPopUp>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/TagModeUnlockPopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "TagModeUnlockPopup";
        m_transTagModeUnlockPopup = objPrefabLoad.transform;
        obj_TagModeUnlockPopup = m_transTagModeUnlockPopup.GetComponent<TagModeUnlockPopUp>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ElementConversionPopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "ElementConversionPopup";
        m_transElementConvPopup = objPrefabLoad.transform;
        // The element conversion and element info popups keep separate Transform and component
        // fields.
        obj_ElementConversionPopup = m_transElementConvPopup.GetComponent<ElementConversionPopup>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ElementInfoPopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "ElementInfoPopup";
        m_transElementInfoPoup = objPrefabLoad.transform;
        obj_ElementInfoPopup = m_transElementInfoPoup.GetComponent<ElementInfoPopup>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ShortOfModulePopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "ShortOfModulePopup";
        m_transShortOfModulesInfoPoup = objPrefabLoad.transform;
        // The component type is InsufficientModulesPopup, which differs from both the resource
        // name ShortOfModulePopup and the field names. The prefab root must carry that type, or
        // the field stays null.
        obj_ShortOfModulesInfoPopup = m_transShortOfModulesInfoPoup.GetComponent<InsufficientModulesPopup>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/RPSComparisonPopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "RPSComparisonPopup";
        m_transRPSComparisonPopup = objPrefabLoad.transform;
        obj_RPSComparisonPopup = m_transRPSComparisonPopup.GetComponent<RPSComparisonPopup>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/InstantConversionPopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "InstantConversionPopup";
        m_transInstantConversionPopup = objPrefabLoad.transform;
        // The instant conversion popup is one of the popups that share the 3.25 local z offset.
        // Changing the value in one block does not change it in the others.
        obj_InstantConversionPopup = m_transInstantConversionPopup.GetComponent<InstantConversionPopup>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/ExclusiveRobotAbilityPopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "ExclusiveRobotAbilityPopup";
        m_transExclusiveRobotAbilityPopup = objPrefabLoad.transform;
        obj_ExclusiveRobotAbilityPopup = m_transExclusiveRobotAbilityPopup.GetComponent<ExclusiveRobotAbilityPopup>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/TitleOfferPopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = new Vector3(0, 0, 3.25f);
        objPrefabLoad.name = "TitleOfferPopup";
        m_transTitleOfferPopup = objPrefabLoad.transform;
        // The component type is TitleOfferPoup, while the object and fields say TitleOfferPopup.
        // The type named in GetComponent is what must exist on the prefab root.
        obj_TitleOfferPopup = m_transTitleOfferPopup.GetComponent<TitleOfferPoup>();


        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/pvp_login_screen")));
        objPrefabLoad.transform.parent = transform;
        // The name is set before the local position here, unlike most blocks. The two assignments
        // do not depend on each other, so the result is the same as the other order.
        objPrefabLoad.name = "pvp_login_screen";
        objPrefabLoad.transform.localPosition = Vector3.zero;
        m_transPvpLoginScreen = objPrefabLoad.transform;
        obj_PVPLoginScreen = m_transPvpLoginScreen.GetComponent<PVPLoginController>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/pvp_pleasewait_screen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.name = "pvp_pleasewait_screen";
        objPrefabLoad.transform.localPosition = Vector3.zero;
        m_transPvpPleaseWaitScreen = objPrefabLoad.transform;
        // The please-wait screen is reset to the local origin like the login screen above it. Both
        // store their components under PVP-prefixed field names.
        obj_PVPPleaseWaitScreen = m_transPvpPleaseWaitScreen.GetComponent<PVP_PleaseWait_Screen>();

        //PVP Welcome back screen
        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/pvp_welcomeback_screen")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "pvp_welcomeback_screen";
        m_transPvpWelcomeBackScreen = objPrefabLoad.transform;
        // The welcome-back screen stores its component as PVP_Welcomeback_PopUp, and its Transform
        // field is m_transPvpWelcomeBackScreen.
        obj_PVPWelcomebackPopup = m_transPvpWelcomeBackScreen.GetComponent<PVP_Welcomeback_PopUp>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/pvp_returning_user_popup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "pvp_returning_user_popup";
        m_transPvpReturningUsercreen = objPrefabLoad.transform;
        // The Transform field is spelled m_transPvpReturningUsercreen, and the component type is
        // PVPReturningUser.
        obj_PVPReturningUserScreen = m_transPvpReturningUsercreen.GetComponent<PVPReturningUser>();

        objPrefabLoad = (GameObject)(Instantiate(AssetBundles.LoadResource("menu_scene_prefab/DailyChallengeMilestonePopup")));
        objPrefabLoad.transform.parent = transform;
        objPrefabLoad.transform.localPosition = Vector3.zero;
        objPrefabLoad.name = "DailyChallengeMilestonePopup";
        m_transDailyChallengePopUp = objPrefabLoad.transform;
        // m_transDailyChallengePopUp holds this milestone popup, while obj_DailyChallengePopUp
        // holds the separate DailychallengePopUp clone created earlier. The similar names refer to
        // different objects.
        obj_DailyChallengeMilestonePopup = m_transDailyChallengePopUp.GetComponent<DailyChallengeMilestonePopup>();
        // Clearing the local removes only this method's reference. Every clone stays in the scene
        // as a child of this transform and is still referenced by the fields assigned above.
        objPrefabLoad = null;
    }

}
