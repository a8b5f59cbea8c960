/*
 * Looks up the upgrade screen's UI objects by name under its anchor transforms (m_RM, m_LM, m_CM,
 * m_LT, m_CB, m_RB, m_RT) and stores them in fields. It also hides the pieces that must start
 * hidden and binds most button callbacks. GetAllHandler has to run before InitScreen and before
 * any callback here, because those read fields that only GetAllHandler assigns. InitScreen then
 * binds the remaining handlers, including the info toggle. CallbackInfoBtnClicked opens or closes
 * either the BYOR or the legend info section, depending on whether the selected robot is a custom
 * robot.
 */
using UnityEngine;
using System;
public partial class NewUpgradeScreen: PopupMessageScreen, IScreen
{
    //====================================================================================
    #region All Get Handlers---------------------------------------------------------------
    //====================================================================================
    public void GetAllHandler()
    {
        // The controller is looked up only while the cached handle is null, so later calls reuse
        // it. GameObject.Find returns null when no active object has that name, and GetComponent
        // would then throw before anything else is resolved.
        if(m_objMainControllerHandle == null)
            m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
        
        //-------------------- Logo Section ------------------------
        m_objLogoSection = Utility.FindTransform( m_RM, "LogoSection");
        
        //get upgrade camera
        GameObject objUpgradeCamera = GameObject.Find("upgrade_camera");
        // The camera component is taken from the object named GUICamera. If that object is absent,
        // the null check below leaves m_camGUI with whatever value it already had.
        objUpgradeCamera = GameObject.Find("GUICamera");
        

        //get camera for gui
        if (objUpgradeCamera != null)
        {
            m_camGUI = objUpgradeCamera.GetComponent<Camera>();
        }

        // The spawn point is only stored here. Other code in the screen places the upgrade image
        // at this transform.
        m_transUpgradeImageSpawnPoint = Utility.FindTransform(m_RM, "upgrade_image_spawn");

        // Transform.Find searches by direct child name or slash path under m_RM, and Unity returns
        // null when nothing matches. The neighbouring lines use Utility.FindTransform instead.
        m_transBgAps = m_RM.Find("bg_aps");

        m_transPartPricingArea = m_RM.Find("part_pricing_area");

        // The overlay starts hidden. InitScreen later binds its UIButton to CallbackTapToContinue,
        // so a tap on the overlay advances whatever is waiting for one.
        m_transOverlayBg = m_CM.Find("overlay_bg");
        m_transOverlayBg.gameObject.SetActive(false);

        // The tutorial intro and the common tutorial popup both begin inactive, so nothing of the
        // tutorial shows until other code turns them on.
        m_transTutorialIntro = Utility.FindTransform(m_LM, "tutorial_intro");
        m_transTutorialIntro.gameObject.SetActive(false);

        m_transTutorialCommonPopup = Utility.FindTransform(m_CM, "tutorial_common_popup");
        m_transTutorialCommonPopup.gameObject.SetActive(false);

        // This tap-to-continue label sits under m_CB and is hidden. A second label of the same
        // name inside the common tutorial popup is found next by scoping the search to that popup.
        m_objTapToContText = Utility.FindTransform(m_CB, "tap_to_cont_text").GetComponent<SpriteText>();
        m_objTapToContText.gameObject.SetActive(false);

        // The search is scoped to the popup so it cannot pick up the m_CB label of the same name.
        // Its text is blanked so no stale prompt appears when the popup is shown.
        m_objCommonTapToContText = Utility.FindTransform(m_transTutorialCommonPopup.transform, "tap_to_cont_text").GetComponent<SpriteText>();
        m_objCommonTapToContText.Text = string.Empty;

        // The intro's label is only cached here, and its text and visibility are left as authored.
        m_objIntroTapToContText = Utility.FindTransform(m_transTutorialIntro.transform, "tap_to_cont_text").GetComponent<SpriteText>();

        // The special-power tutorial arrow starts hidden.
        m_transSP2Indicator = Utility.FindTransform(m_LT, "SP_tutorial_arrow");
        m_transSP2Indicator.gameObject.SetActive(false);

        m_objRobotName = Utility.FindTransform(m_LT, "RobotNameText").GetComponent<SpriteText>();

        m_objCurrentRank = Utility.FindTransform(m_LT, "CurrentRankText").GetComponent<SpriteText>();

        m_objProjRank = Utility.FindTransform(m_LT, "ProjRankText").GetComponent<SpriteText>();

        // This is one of four buttons named incremented_arrow. Each is kept apart by the parent it
        // is searched under: m_LT here, and the legend, part and full-upgrade panels at the end of
        // this method.
        m_objIncrementedArrow_LT = Utility.FindTransform(m_LT, "incremented_arrow").GetComponent<UIButton>();


        //Get SpecialGrpHandler
        m_goSpecialGrp = Utility.FindTransform(m_LT, "SpecialGrp").gameObject;
        if (m_goSpecialGrp == null)
        {
            if (Debug.isDebugBuild)
                Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
        }
        // Every sp_* lookup is scoped to the SpecialGrp transform, so that group has to exist for
        // these lines to succeed.
        sp_title = Utility.FindTransform(m_goSpecialGrp.transform, "sp_title").GetComponent<SpriteText>();


        sp2_btn = Utility.FindTransform(m_goSpecialGrp.transform, "sp2_btn").GetComponent<UIButton>();
        sp2_desc = Utility.FindTransform(m_goSpecialGrp.transform, "sp2_desc").GetComponent<SpriteText>();

        sp3_btn = Utility.FindTransform(m_goSpecialGrp.transform, "sp3_btn").GetComponent<UIButton>();
        sp3_desc = Utility.FindTransform(m_goSpecialGrp.transform, "sp3_desc").GetComponent<SpriteText>();

        sp_max_btn = Utility.FindTransform(m_goSpecialGrp.transform, "sp_max_btn").GetComponent<UIButton>();
        sp_max_img = Utility.FindTransform(m_goSpecialGrp.transform, "sp_max_img").GetComponent<UIButton>();
        sp_max_desc = Utility.FindTransform(m_goSpecialGrp.transform, "sp_max_desc").GetComponent<SpriteText>();


        // The special-power ability selector and the ability section are separate transforms. The
        // ability-selection button's callback is bound later, in InitScreen.
        m_transSPAbilitySection = Utility.FindTransform(m_LT, "sp_ability_sel");
        
        m_transAbilitySection = Utility.FindTransform(m_LT, "ability_section");
        m_btnAbilitySel = Utility.FindTransform(m_transAbilitySection, "ability_selection").GetComponent<UIButton>();
        
        // These two radio buttons switch between the special-power and ability views. Both share
        // one callback, bound in InitScreen.
        m_btnSP = Utility.FindTransform(m_LT, "sp_btn").GetComponent<UIRadioBtn>();
        m_btnAbility = Utility.FindTransform(m_LT, "ability_btn").GetComponent<UIRadioBtn>();

        // Transform.Find with a slash path walks from the ability section to a child of a child.
        // For example, "last_stand_btn/ls_unlock_text" first finds last_stand_btn, then
        // ls_unlock_text under it.
        m_txtLSUnlock = m_transAbilitySection.Find("last_stand_btn/ls_unlock_text").GetComponent<SpriteText>();
        m_txtSWUnlock = m_transAbilitySection.Find("second_wind_btn/sw_unlock_text").GetComponent<SpriteText>();

        m_txtEncoreUnlock = m_transAbilitySection.Find("encore_btn/encore_unlock_text").GetComponent<SpriteText>();

        // Each ability button carries its own achieved_state radio button, and the path keeps the
        // three apart even though they share that name.
        m_btnLSState = m_transAbilitySection.Find("last_stand_btn/achieved_state").GetComponent<UIRadioBtn>();
        m_btnSWState = m_transAbilitySection.Find("second_wind_btn/achieved_state").GetComponent<UIRadioBtn>();
        m_btnEncoreState = m_transAbilitySection.Find("encore_btn/achieved_state").GetComponent<UIRadioBtn>();

        m_transByorParts = Utility.FindTransform(m_CB, "byor_parts");
        // One pass runs per body-part type, from index 0 up to eBodyPartType.MAX minus one. The
        // five arrays written here need at least MAX elements.
        for (int i = 0; i < (int)eBodyPartType.MAX; i++)
        {
            // The child name is the enum member's name in lower case. For example, a member named
            // ARM would be looked up as "arm" under byor_parts.
            m_seletion[i] = Utility.FindTransform(m_transByorParts,
                ((eBodyPartType)i).ToString().ToLower()).GetComponent<UIRadioBtn>();
            // The league background is searched inside the part's own button, so each part gets
            // its own league_bg even though every part uses that name.
            m_leagueBg[i] = Utility.FindTransform(m_seletion[i].transform, "league_bg").GetComponent<UIStateToggleBtn>();

            // Grouping by parent is turned off, and every part button gets the group id from
            // BYOR_UPGRADE_RADIO.BODY. All part buttons therefore join one radio group, and each
            // of them reports changes to CallbackPartSelected.
            m_seletion[i].useParentForGrouping = false;
            m_seletion[i].radioGroup = Convert.ToInt32(BYOR_UPGRADE_RADIO.BODY);
            m_seletion[i].SetValueChangedDelegate(CallbackPartSelected);

            // Image, rank and upgrade-stage widgets are cached per part index. Later code can then
            // refresh part i without searching the hierarchy again.
            m_robot_img[i] = Utility.FindTransform(m_seletion[i].transform, "robot_img").GetComponent<UIButton>();
            m_part_rank[i] = Utility.FindTransform(m_seletion[i].transform, "rank").GetComponent<SpriteText>();
            m_upgrade_stage[i] = Utility.FindTransform(m_seletion[i].transform, "part_upgrade_text").GetComponent<SpriteText>();
        }

        // The legend panel serves the non-custom robot. Its child lookups mirror the part panel
        // further down.
        m_transLegendPanel = Utility.FindTransform(m_RM, "legend_panel");
        legend_name = Utility.FindTransform(m_transLegendPanel, "robot_name").GetComponent<SpriteText>();
        legend_stage = Utility.FindTransform(m_transLegendPanel, "robot_stage").GetComponent<SpriteText>();
        legend_rank = Utility.FindTransform(m_transLegendPanel, "robot_rank").GetComponent<SpriteText>();
        legend_diff_rank = Utility.FindTransform(m_transLegendPanel, "diff_rank").GetComponent<SpriteText>();
        legend_buy_arrow = Utility.FindTransform(m_transLegendPanel, "buy_arrow").GetComponent<UIButton>();
        legend_skip_arrow = Utility.FindTransform(m_transLegendPanel, "skip_arrow").GetComponent<UIButton>();
        legend_progress_bar = Utility.FindTransform(m_transLegendPanel, "progress");

        // The legend panel has three pricing sub-panels: upgrade, transform and skip time. Buttons
        // inside them reuse names such as silver_button and gold_button, so each lookup is scoped
        // to its sub-panel.
        legend_upgrade_pricing = Utility.FindTransform(m_transLegendPanel, "upgrade_pricing");
        legend_transform_pricing = Utility.FindTransform(m_transLegendPanel, "transform_pricing");
        legend_skipTime_pricing = Utility.FindTransform(m_transLegendPanel, "skip_pricing");

        legend_max_reached = Utility.FindTransform(m_transLegendPanel, "max_reached_text");

        legend_fullUpgrade_pricing = Utility.FindTransform(m_transLegendPanel, "full_upgrade_button").GetComponent<UIButton>();
        // The full-upgrade button and its desc_txt label are found under the legend panel. The
        // part panel gets its own copy later with a different callback.
        legend_fullUpgrade_pricing.SetValueChangedDelegate(LegendFullUpgradePressed);
        legend_fullUpgrade_desc_txt = Utility.FindTransform(legend_fullUpgrade_pricing.transform, "desc_txt").GetComponent<SpriteText>();

        //1. Legend Robot Upgrade Panel
        legend_silver_upgrade = Utility.FindTransform(legend_upgrade_pricing, "silver_button").GetComponent<UIButton>();
        // Silver and gold upgrade buttons each get their own callback. Their price labels are
        // sibling SpriteTexts, not children of the buttons.
        legend_silver_upgrade.SetValueChangedDelegate(LegendSilverUpgradePressed);
        legend_silver_upgrade_value = Utility.FindTransform(legend_upgrade_pricing, "silver_button_text").GetComponent<SpriteText>();

        legend_gold_upgrade = Utility.FindTransform(legend_upgrade_pricing, "gold_button").GetComponent<UIButton>();
        legend_gold_upgrade.SetValueChangedDelegate(LegendGoldUpgradePressed);
        legend_gold_upgrade_value = Utility.FindTransform(legend_upgrade_pricing, "gold_button_text").GetComponent<SpriteText>();

        // The delivery-time text and the "or" text are cached for the upgrade sub-panel, and
        // nothing here sets their contents.
        legend_del_time_text = Utility.FindTransform(legend_upgrade_pricing, "del_time_text").GetComponent<SpriteText>();
        legend_or_text = Utility.FindTransform(legend_upgrade_pricing, "or_text").GetComponent<SpriteText>();


        //2. Legend Robot Token Panel
        legend_shards_transform = Utility.FindTransform(legend_transform_pricing, "shards_button").GetComponent<UIButton>();
        // The shards button gets a callback, but no price label is cached for it, unlike the
        // silver and gold transform buttons below.
        legend_shards_transform.SetValueChangedDelegate(LegendShardsTransformPressed);

        legend_silver_transform = Utility.FindTransform(legend_transform_pricing, "silver_button").GetComponent<UIButton>();
        legend_silver_transform.SetValueChangedDelegate(LegendSilverTransformPressed); //callback legend silver
        legend_silver_transform_value = Utility.FindTransform(legend_transform_pricing, "silver_button_text").GetComponent<SpriteText>();

        legend_gold_transform = Utility.FindTransform(legend_transform_pricing, "gold_button").GetComponent<UIButton>();
        legend_gold_transform.SetValueChangedDelegate(LegendGoldTransformPressed);
        legend_gold_transform_value = Utility.FindTransform(legend_transform_pricing, "gold_button_text").GetComponent<SpriteText>();

        // The rank before and after the transform, plus the unlock text for the next stage, belong
        // to the transform sub-panel.
        legend_transform_curr_rank = Utility.FindTransform(legend_transform_pricing, "prev_rank").GetComponent<SpriteText>();
        legend_transform_next_rank = Utility.FindTransform(legend_transform_pricing, "next_rank").GetComponent<SpriteText>();
        legend_unlock_next_stage_text = Utility.FindTransform(legend_transform_pricing, "legend_unlock_next_stage_text").GetComponent<SpriteText>();

        //3. Legend Robot Time skip Panel
        legend_gold_skip = Utility.FindTransform(legend_skipTime_pricing, "gold_button").GetComponent<UIButton>();
        // In the legend panel, skip time is paid only with gold. A countdown label and a time
        // label are cached next to it.
        legend_gold_skip.SetValueChangedDelegate(LegendGoldTimeSkipPressed);
        legend_gold_skip_value = Utility.FindTransform(legend_skipTime_pricing, "gold_button_text").GetComponent<SpriteText>();
        legend_time_countdown = Utility.FindTransform(legend_skipTime_pricing, "time_countdown").GetComponent<SpriteText>();
        legend_time_text = Utility.FindTransform(legend_skipTime_pricing, "time_text").GetComponent<SpriteText>();
        // The label text is read once through BaseScreen.GetValueText with the key
        // delivery_time_new_text. It is not refreshed later in this file.
        legend_time_text.Text = BaseScreen.GetValueText("delivery_time_new_text");
        // The legend and part panels both bind their PlayVideo_btn to CallbackVideoPlayBtnClicked.
        // That handler receives whichever button was pressed.
        legend_PlayVideoBtn = Utility.FindTransform(legend_skipTime_pricing, "PlayVideo_btn").GetComponent<UIButton>();
        legend_PlayVideoBtn.SetValueChangedDelegate(CallbackVideoPlayBtnClicked);

        // The legend ability text is searched under m_CB, not under the legend panel.
        legend_ability_text = Utility.FindTransform(m_CB, "legend_ability_text").GetComponent<SpriteText>();

        // UpgradePanel
        m_transPartPanel = Utility.FindTransform(m_RM, "part_panel");
        // The part panel mirrors the legend panel but adds part_info: badge, stage, icon, rank and
        // rank difference, all scoped under part_info.
        robot_name = Utility.FindTransform(m_transPartPanel, "robot_name").GetComponent<SpriteText>();
        part_name = Utility.FindTransform(m_transPartPanel, "part_name").GetComponent<SpriteText>();
        part_info = Utility.FindTransform(m_transPartPanel, "part_info");
        part_badge = Utility.FindTransform(part_info, "part_badge").GetComponent<SpriteText>();
        part_stage = Utility.FindTransform(part_info.transform, "part_stage").GetComponent<SpriteText>();
        // The part stage label starts hidden.
        part_stage.gameObject.SetActive(false);
        part_icon = Utility.FindTransform(part_info.transform, "part_icon").GetComponent<UIButton>();
        part_rank = Utility.FindTransform(part_info.transform, "part_rank").GetComponent<SpriteText>();
        part_diff_rank = Utility.FindTransform(part_info.transform, "diff_rank").GetComponent<SpriteText>();
        part_buy_arrow = Utility.FindTransform(m_transPartPanel, "buy_arrow").GetComponent<UIButton>();
        part_skip_arrow = Utility.FindTransform(m_transPartPanel, "skip_arrow").GetComponent<UIButton>();
        // Progress bars and buy/skip arrows are cached per panel, so the legend and part panels
        // can be updated on their own.
        part_progress_bar = Utility.FindTransform(m_transPartPanel, "progress");

        // The part full-upgrade button goes to PartFullUpgradePressed, which is separate from the
        // legend's LegendFullUpgradePressed.
        part_fullUpgrade_pricing = Utility.FindTransform(m_transPartPanel, "full_upgrade_button").GetComponent<UIButton>();
        part_fullUpgrade_pricing.SetValueChangedDelegate(PartFullUpgradePressed);
        part_fullUpgrade_desc_txt = Utility.FindTransform(part_fullUpgrade_pricing.transform, "desc_txt").GetComponent<SpriteText>();

        // The part panel has the same three pricing sub-panels as the legend panel, plus a
        // max-reached text under the panel itself.
        part_upgrade_pricing = Utility.FindTransform(m_transPartPanel, "upgrade_pricing");
        part_transform_pricing = Utility.FindTransform(m_transPartPanel, "transform_pricing");
        part_skipTime_pricing = Utility.FindTransform(m_transPartPanel, "skip_pricing");
        part_max_reached = Utility.FindTransform(m_transPartPanel, "max_reached_text");
        part_silver_upgrade = Utility.FindTransform(part_upgrade_pricing, "silver_button").GetComponent<UIButton>();
        part_silver_upgrade.SetValueChangedDelegate(PartSilverUpgradePressed);

        // Besides silver and gold, the part upgrade sub-panel has two module buttons: modules
        // alone, and modules plus silver. Each has its own callback.
        m_btnUpgradeByModule = Utility.FindTransform(part_upgrade_pricing, "modules_btn").GetComponent<UIButton>();
        m_btnUpgradeByModule.SetValueChangedDelegate(PartModuleUpgradePressed);

        m_btnUpgradeByModuleSilver = Utility.FindTransform(part_upgrade_pricing, "silver_modules_btn").GetComponent<UIButton>();
        m_btnUpgradeByModuleSilver.SetValueChangedDelegate(PartModulePlusSilverUpgradePressed);

        part_gold_upgrade = Utility.FindTransform(part_upgrade_pricing, "gold_button").GetComponent<UIButton>();
        part_gold_upgrade.SetValueChangedDelegate(PartGoldUpgradePressed);
        part_del_time_text = Utility.FindTransform(part_upgrade_pricing, "del_time_text").GetComponent<SpriteText>();
        part_or_text = Utility.FindTransform(part_upgrade_pricing, "or_text").GetComponent<SpriteText>();

        // Silver and gold transform buttons for parts each have a price label found as a sibling
        // in the transform sub-panel.
        part_silver_transform = Utility.FindTransform(part_transform_pricing, "silver_button").GetComponent<UIButton>();
        part_silver_transform.SetValueChangedDelegate(PartSilverTransformPressed);
        part_silver_transform_value = Utility.FindTransform(part_transform_pricing, "silver_button_text").GetComponent<SpriteText>();

        part_gold_transform = Utility.FindTransform(part_transform_pricing, "gold_button").GetComponent<UIButton>();
        part_gold_transform.SetValueChangedDelegate(PartGoldTransformPressed);
        part_gold_transform_value = Utility.FindTransform(part_transform_pricing, "gold_button_text").GetComponent<SpriteText>();

        // The silver-and-shards transform option uses two separate cost labels, one for silver and
        // one for shards. Its callback is bound once both labels are cached.
        m_btnSilverCore = Utility.FindTransform(part_transform_pricing, "silver_shards_btn").GetComponent<UIButton>();
        m_txtSilverTransCost = Utility.FindTransform(part_transform_pricing, "silver_cost").GetComponent<SpriteText>();

        m_txtShardsTransCost = Utility.FindTransform(part_transform_pricing, "shards_cost").GetComponent<SpriteText>();

        m_btnSilverCore.SetValueChangedDelegate(PartSilverShardsTransPressed);

        // A transform card or token is a further way to pay for a part transform.
        m_btnTransCard = Utility.FindTransform(part_transform_pricing, "transform_card_btn").GetComponent<UIButton>();
        m_btnTransCard.SetValueChangedDelegate(PartTransTokenPressed);

        // show_elements opens the elemental section, and its callback is bound in InitScreen. The
        // four element thumbnails inside are radio buttons that also get their shared callback
        // there.
        m_btnShowElement = Utility.FindTransform(part_transform_pricing, "show_elements").GetComponent<UIButton>();
        m_transPartElementalSection = Utility.FindTransform(part_transform_pricing, "elemental_section");

        m_btnFireThumb = Utility.FindTransform(m_transPartElementalSection, "fire_thumbnail").GetComponent<UIRadioBtn>();
        m_btnDarkmatterThumb = Utility.FindTransform(m_transPartElementalSection, "darkmatter_thumbnail").GetComponent<UIRadioBtn>();
        m_btnElectricThumb = Utility.FindTransform(m_transPartElementalSection, "electric_thumbnail").GetComponent<UIRadioBtn>();
        m_btnIceThumb = Utility.FindTransform(m_transPartElementalSection, "ice_thumbnail").GetComponent<UIRadioBtn>();

        // The TweenPosition sits on the elemental section itself. It is cached so the section's
        // slide can be driven from code.
        m_objTweenAnim = m_transPartElementalSection.GetComponent<TweenPosition>();

        //The Close Button of Element Popup
        m_btnClose = Utility.FindTransform(m_transPartElementalSection, "close_btn").GetComponent<UIButton>();

        //The Close Button of Element Popup
        m_btnClose.SetValueChangedDelegate(CallbackCloseElementPopup);

        // current part
        curr_league_bg = Utility.FindTransform(part_transform_pricing, "curr_league_bg").GetComponent<UIStateToggleBtn>();
        // These widgets show the part as it is now. The matching next_* widgets below show the
        // part after the transform.
        curr_part_img = Utility.FindTransform(part_transform_pricing, "curr_part_img").GetComponent<UIButton>();
        curr_part_rank = Utility.FindTransform(part_transform_pricing, "curr_part_rank").GetComponent<SpriteText>();
        curr_part_upgrade_text = Utility.FindTransform(part_transform_pricing, "curr_part_upgrade_text").GetComponent<SpriteText>();
        curr_part_cat_text = Utility.FindTransform(part_transform_pricing, "curr_cat_text").GetComponent<SpriteText>();
        curr_part_league_symbol = Utility.FindTransform(part_transform_pricing, "curr_league_icon").GetComponent<SpriteText>();

        // target part
        next_league_bg = Utility.FindTransform(part_transform_pricing, "next_league_bg").GetComponent<UIStateToggleBtn>();
        // These next_* widgets hold the target part for side-by-side display with the curr_* set
        // above.
        next_part_img = Utility.FindTransform(part_transform_pricing, "next_part_img").GetComponent<UIButton>();
        next_part_rank = Utility.FindTransform(part_transform_pricing, "next_part_rank").GetComponent<SpriteText>();
        next_part_upgrade_text = Utility.FindTransform(part_transform_pricing, "next_part_upgrade_text").GetComponent<SpriteText>();
        next_part_cat_text = Utility.FindTransform(part_transform_pricing, "next_cat_text").GetComponent<SpriteText>();
        next_part_league_symbol = Utility.FindTransform(part_transform_pricing, "next_league_icon").GetComponent<SpriteText>();

        // This is the transform description text in the part transform sub-panel.
        part_transform_text = Utility.FindTransform(part_transform_pricing, "part_transform_text").GetComponent<SpriteText>();

        part_gold_skip = Utility.FindTransform(part_skipTime_pricing, "gold_button").GetComponent<UIButton>();
        // Like the legend panel, the part panel has only a gold skip button and shares the video
        // callback.
        part_gold_skip.SetValueChangedDelegate(PartGoldTimeSkipPressed);
        part_gold_skip_value = Utility.FindTransform(part_skipTime_pricing, "gold_button_text").GetComponent<SpriteText>();
        part_time_countdown = Utility.FindTransform(part_skipTime_pricing, "time_countdown").GetComponent<SpriteText>();
        part_time_text = Utility.FindTransform(part_skipTime_pricing, "time_text").GetComponent<SpriteText>();
        part_time_text.Text = BaseScreen.GetValueText("delivery_time_new_text");
        part_PlayVideoBtn = Utility.FindTransform(part_skipTime_pricing, "PlayVideo_btn").GetComponent<UIButton>();
        part_PlayVideoBtn.SetValueChangedDelegate(CallbackVideoPlayBtnClicked);

        // Full Upgrade section.
        m_TransFullUpgradePanel = Utility.FindTransform(m_RM, "full_upgrade_panel").GetComponent<UIButton>().transform;

        // The full-upgrade panel is reached through its UIButton component's transform, so that
        // object must carry a UIButton for the lookups below to work.
        m_FullUpgradeText = Utility.FindTransform(m_TransFullUpgradePanel, "full_upgrade").GetComponent<SpriteText>();
        // The discount tag is a state toggle, and its text child discount_tag_txt is found under
        // the tag's own transform.
        m_DiscountTag = Utility.FindTransform(m_TransFullUpgradePanel, "discount_tag").GetComponent<UIStateToggleBtn>();
        FullUpgradeDiscountText = Utility.FindTransform(m_DiscountTag.transform, "discount_tag_txt").GetComponent<SpriteText>();
        m_FullUpgradePartRank = Utility.FindTransform(m_TransFullUpgradePanel, "part_rank").GetComponent<SpriteText>();
        m_FullUpgradePartDiffRank = Utility.FindTransform(m_TransFullUpgradePanel, "diff_rank").GetComponent<SpriteText>();

        // The full-upgrade action button and the panel's close button each get their own callback.
        m_FullUpgradeBtn = Utility.FindTransform(m_TransFullUpgradePanel, "full_upgrade_btn").GetComponent<UIButton>();
        m_FullUpgradeBtn.SetValueChangedDelegate(FullUpgradBtnClicked);
        
        m_FullUpgradeBtnText = Utility.FindTransform(m_TransFullUpgradePanel, "full_upgrade_btn_text").GetComponent<SpriteText>();

        m_FullUpgradePanelCloseBtn = Utility.FindTransform(m_TransFullUpgradePanel, "close_btn").GetComponent<UIButton>();
        m_FullUpgradePanelCloseBtn.SetValueChangedDelegate(FullUpgradePanelClosebtnClicked);
        // Four discounts are copied from Globals into slots 0 to 3, in the order bronze, silver,
        // gold and platinum. m_FullUpgradeDiscount needs at least four elements.
        m_FullUpgradeDiscount[0] = Globals.FULL_UPGRADE_BRONZE_DISCOUNT;
        m_FullUpgradeDiscount[1] = Globals.FULL_UPGRADE_SILVER_DISCOUNT;
        m_FullUpgradeDiscount[2] = Globals.FULL_UPGRADE_GOLD_DISCOUNT;
        m_FullUpgradeDiscount[3] = Globals.FULL_UPGRADE_PLATINUM_DISCOUNT;

        // The info toggle is cached here, but its callback is bound in InitScreen.
        m_btnInfo = Utility.FindTransform(m_RB, "Info_button").GetComponent<UIStateToggleBtn>();

        // Both info sections are bound to CallbackInfoBtnClicked, and so is the info toggle.
        // Tapping an open section closes it, and that handler tells the cases apart by object
        // name.
        UIButton gameobjByorInfoSec = Utility.FindTransform(m_LM, "byor_info_section").GetComponent<UIButton>();
        gameobjByorInfoSec.SetValueChangedDelegate(CallbackInfoBtnClicked);

        UIButton gameobjLegendInfoSec = Utility.FindTransform(m_LM, "legend_info_section").GetComponent<UIButton>();
        gameobjLegendInfoSec.SetValueChangedDelegate(CallbackInfoBtnClicked);

        // The announcement tag is found in the m_RT area and has its own handler.
        m_btnAnnouncement = Utility.FindTransform(m_RT, "announcement_tag").GetComponent<UIButton>();
        m_btnAnnouncement.SetValueChangedDelegate(CallbackAnnouncementTagClicked);

        // Each panel's incremented_arrow is cached separately so each panel can show its own
        // indicator.
        m_objIncrementedArrow_LEGEND_PANEL = Utility.FindTransform(m_transLegendPanel, "incremented_arrow").GetComponent<UIButton>();
        m_objIncrementedArrow_PART_PANEL = Utility.FindTransform(m_transPartPanel, "incremented_arrow").GetComponent<UIButton>();
        m_objIncrementedArrow_FULLUPGRADE_PANEL = Utility.FindTransform(m_TransFullUpgradePanel, "incremented_arrow").GetComponent<UIButton>();
    }
    #endregion
    //====================================================================================
    #region Init Screen---------------------------------------------------------------
    //====================================================================================
    public void InitScreen()
    {
        // The selector rotation speed is reset to -30 degrees every time InitScreen runs.
        m_fSelectorRotateSpeedDegrees = -30f;

        // This needs m_transOverlayBg from GetAllHandler and a UIButton on that object. Calling
        // InitScreen first would dereference a null field.
        m_transOverlayBg.GetComponent<UIButton>().SetValueChangedDelegate(CallbackTapToContinue);
        // The info toggle joins the two info sections on CallbackInfoBtnClicked. Its object name
        // is neither section name, so it takes that handler's else branch.
        m_btnInfo.SetValueChangedDelegate(CallbackInfoBtnClicked);
        ReadUpgradeRewards();

        // All four element thumbnails share one handler, which has to work out the chosen element
        // from the sender.
        m_btnFireThumb.SetValueChangedDelegate(CallbackElementSelected);
        m_btnDarkmatterThumb.SetValueChangedDelegate(CallbackElementSelected);
        m_btnElectricThumb.SetValueChangedDelegate(CallbackElementSelected);
        m_btnIceThumb.SetValueChangedDelegate(CallbackElementSelected);
        // The show-elements button opens the elemental popup, and the ability-selection button
        // gets its handler here.
        m_btnShowElement.SetValueChangedDelegate(ShowElementPopup);
        m_btnAbilitySel.SetValueChangedDelegate(CallbackAbilitySelected);
        // The special-power and ability radio buttons share one handler, so that handler has to
        // tell them apart by the sender.
        m_btnSP.SetValueChangedDelegate(CallbackSPORAbilitySelected);
        m_btnAbility.SetValueChangedDelegate(CallbackSPORAbilitySelected);
    }
    #endregion

    /// <summary>
    /// Handles both the info toggle and taps on the open info sections. A tap on either section
    /// closes the section for the current robot kind and sets the toggle state. A tap on the toggle
    /// acts only on the upgrade_internal_parts_new screen, where it opens or closes the sections
    /// based on the toggle state.
    /// </summary>
    void CallbackInfoBtnClicked(IUIObject obj)
    {
        // Only the two section objects carry these names. Any other sender, in practice the info
        // toggle bound in InitScreen, falls through to the else branch.
        if ("byor_info_section" == obj.name || "legend_info_section" == obj.name)
        {
            // A null selected robot counts as non-custom, so in that case the legend section is
            // closed.
            if(SecureData.UserData.Instance.SelectedRobot != null && SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
            {
                SetBYORInfoSection(false);
                m_btnInfo.SetToggleState(1, true); //set to OFF state
            }
            else
            {
                SetLegendInfoSection(false);
                m_btnInfo.SetToggleState(1, true); //set to OFF state
            }
        }
        else
        {
            // On any other screen, a tap on the toggle changes nothing here.
            if (m_objMainControllerHandle.CurrentScreenName == "upgrade_internal_parts_new")
            {
                // The cast throws if the sender is not a UIStateToggleBtn. Only the info toggle
                // reaches this line, since the section buttons were filtered out above.
                UIStateToggleBtn btn = (UIStateToggleBtn)obj;
                // The released state opens the section that matches the robot kind. Any other
                // state closes both sections, whatever robot is selected.
                if (btn.GetToggleState() == Convert.ToInt32(eButtonState.BUTTON_STATE_RELEASED))
                {
                    // For a custom robot, the achievement is submitted and, when
                    // Globals.gRGAEnable is set, an analytics event with the screen name and a
                    // trailing semicolon is sent. After that, the BYOR section is shown.
                    if(SecureData.UserData.Instance.SelectedRobot != null && SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
                    {
                        if (Debug.isDebugBuild)
                            Debug.Log("##################### Info_Button_Tapped :" + m_objMainControllerHandle.CurrentScreenName);
                        Achievement.Instance.Submit_iOfTheTiger(AchievementCallBACK);

                        if (Globals.gRGAEnable) RalletecMobileAnalyticsManager.getInstance().SendEvent("Info_Button_Tapped",
                                                                                                            m_objMainControllerHandle.CurrentScreenName + ";",
                                                                                                            string.Empty, string.Empty, string.Empty);
                        SetBYORInfoSection(true);
                    }
                    else
                    {
                        if (Debug.isDebugBuild)
                            Debug.Log("##################### Info_Button_Tapped :" + m_objMainControllerHandle.CurrentScreenName);
                        if (Globals.gRGAEnable) RalletecMobileAnalyticsManager.getInstance().SendEvent("Info_Button_Tapped",
                                                                                                            m_objMainControllerHandle.CurrentScreenName + ";",
                                                                                                            string.Empty, string.Empty, string.Empty);
                        // For a legend or null robot, the same analytics event is sent but no
                        // achievement is submitted, and the three legend section objects are
                        // shown.
                        SetLegendInfoSection(true);
                    }
                }
                else
                {
                    // Both sections are hidden, so a section left open for the other robot kind is
                    // closed too.
                    SetLegendInfoSection(false);
                    SetBYORInfoSection(false);
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the legend info section. It exists as three separate objects under m_LM, m_LT
    /// and m_RM, and all three are set to the same state.
    /// </summary>
    void SetLegendInfoSection(bool val)
    {
        // Transform.Find looks for a direct child with this name under each anchor and returns
        // null if there is none.
        Transform legend_info_section_LM = m_LM.Find("legend_info_section");
        Transform legend_info_section_LT = m_LT.Find("legend_info_section");
        Transform legend_info_section_RM = m_RM.Find("legend_info_section");

        // The three objects are switched in order. If an earlier lookup came back null, its
        // SetActive throws and the later objects keep their old state.
        legend_info_section_LM.gameObject.SetActive(val);
        legend_info_section_LT.gameObject.SetActive(val);
        legend_info_section_RM.gameObject.SetActive(val);
    }
}
