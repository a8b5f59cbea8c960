/*
 * Drives the selection and status display of an upgrade screen for either a custom robot built
 * from six parts or a single legend robot. LateUpdate polls pending delivery timers every frame
 * and writes the countdown. When a timer runs out, it completes the upgrade through the
 * owned-parts or owned-robots store, recomputes APS, checks ability unlocks and refreshes the
 * screen. Part radio buttons feed CallbackPartSelected, which records the old and new part, sends
 * an analytics event if enabled, and refreshes. UpdatePartSelection fills each part slot, while
 * UpdateLegendPanel picks one of four panel states and hands off to a setter that toggles the
 * matching widgets. Two coroutines pulse the skip and buy buttons until their stop flags are set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class NewUpgradeScreen : PopupMessageScreen, IScreen
{
    /// <summary>
    /// Turns off all five upgrade radio buttons unconditionally, whatever their current values are.
    /// </summary>
    private void UnselectAllUpgrades()
    {
        m_objRadioBtnMB.Value = false;
        m_objRadioBtnCool.Value = false;
        m_objRadioBtnHyd.Value = false;
        m_objRadioBtnMF.Value = false;
        m_objRadioBtnPC.Value = false;
    }


    /// <summary>
    /// Coroutine that pulses the gold skip button until bStopSkipCTA becomes true. The custom-robot
    /// check runs once at start, so the target button (part or legend) stays fixed for the whole
    /// run. If the flag is already set on entry, only the reset to scale 1 and transparent happens.
    /// </summary>
    private IEnumerator animateSkipCTA()
    {
        if (UpgradeRobot.IsCustomRobot)
        {
            m_objMainControllerHandle.obj_ScaleSystem.GetScaledAbsolute(part_gold_skip.transform, 1.0f);
            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(part_gold_skip.transform, 0f, 0f);
            // The stop flag is read only once per cycle, so setting it ends the pulse up to 0.8 s
            // later, after the current wait finishes.
            while (!bStopSkipCTA)
            {
                // Each cycle starts a scale toward 1.3 and a fade, both given 0.7, and then waits
                // 0.8 s before snapping back.
                m_objMainControllerHandle.obj_ScaleSystem.GetScaled(part_gold_skip.transform, 1.3f, 0.7f, 0f);
                m_objMainControllerHandle.obj_FadeSystem.BeTransparent(part_gold_skip.transform, 0.7f, 0f);
                yield return new WaitForSeconds(0.8f);
                // The scale is set directly back to 1 and the button made opaque, so every cycle
                // restarts from the same base look.
                part_gold_skip.transform.localScale = new Vector3(1, 1, 1);
                m_objMainControllerHandle.obj_FadeSystem.BeOpaque(part_gold_skip.transform, 0f, 0f);
            }

            // After the loop, the button is left at scale 1 and fully transparent.
            m_objMainControllerHandle.obj_ScaleSystem.GetScaledAbsolute(part_gold_skip.transform, 1.0f);
            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(part_gold_skip.transform, 0f, 0f);
        }
        else
        {
            m_objMainControllerHandle.obj_ScaleSystem.GetScaledAbsolute(legend_gold_skip.transform, 1.0f);
            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(legend_gold_skip.transform, 0f, 0f);
            while (!bStopSkipCTA)
            {
                m_objMainControllerHandle.obj_ScaleSystem.GetScaled(legend_gold_skip.transform, 1.3f, 0.7f, 0f);
                m_objMainControllerHandle.obj_FadeSystem.BeTransparent(legend_gold_skip.transform, 0.7f, 0f);
                yield return new WaitForSeconds(0.8f);


                legend_gold_skip.transform.localScale = new Vector3(1, 1, 1);
                m_objMainControllerHandle.obj_FadeSystem.BeOpaque(legend_gold_skip.transform, 0f, 0f);
            }

            m_objMainControllerHandle.obj_ScaleSystem.GetScaledAbsolute(legend_gold_skip.transform, 1.0f);
            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(legend_gold_skip.transform, 0f, 0f);
        }
    }


    /// <summary>
    /// Same pulse pattern as animateSkipCTA, but it targets the silver upgrade button and stops on
    /// bStopBuyCTA. The part or legend choice is likewise fixed when the coroutine starts.
    /// </summary>
    private IEnumerator animateBuyCTA()
    {
        if (UpgradeRobot.IsCustomRobot)
        {
            m_objMainControllerHandle.obj_ScaleSystem.GetScaledAbsolute(part_silver_upgrade.transform, 1.0f);
            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(part_silver_upgrade.transform, 0f, 0f);
            while (!bStopBuyCTA)
            {
                m_objMainControllerHandle.obj_ScaleSystem.GetScaled(part_silver_upgrade.transform, 1.3f, 0.7f, 0f);
                m_objMainControllerHandle.obj_FadeSystem.BeTransparent(part_silver_upgrade.transform, 0.7f, 0f);
                yield return new WaitForSeconds(0.8f);
                part_silver_upgrade.transform.localScale = new Vector3(1, 1, 1);
                m_objMainControllerHandle.obj_FadeSystem.BeOpaque(part_silver_upgrade.transform, 0f, 0f);
            }
            m_objMainControllerHandle.obj_ScaleSystem.GetScaledAbsolute(part_silver_upgrade.transform, 1.0f);
            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(part_silver_upgrade.transform, 0f, 0f);
        }
        else
        {
            m_objMainControllerHandle.obj_ScaleSystem.GetScaledAbsolute(legend_silver_upgrade.transform, 1.0f);
            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(legend_silver_upgrade.transform, 0f, 0f);
            // Checked once per 0.8 s cycle, so the buy pulse can run up to one more cycle after
            // bStopBuyCTA is set.
            while (!bStopBuyCTA)
            {
                m_objMainControllerHandle.obj_ScaleSystem.GetScaled(legend_silver_upgrade.transform, 1.3f, 0.7f, 0f);
                m_objMainControllerHandle.obj_FadeSystem.BeTransparent(legend_silver_upgrade.transform, 0.7f, 0f);
                yield return new WaitForSeconds(0.8f);
                legend_silver_upgrade.transform.localScale = new Vector3(1, 1, 1);
                m_objMainControllerHandle.obj_FadeSystem.BeOpaque(legend_silver_upgrade.transform, 0f, 0f);
            }
            m_objMainControllerHandle.obj_ScaleSystem.GetScaledAbsolute(legend_silver_upgrade.transform, 1.0f);
            m_objMainControllerHandle.obj_FadeSystem.BeTransparent(legend_silver_upgrade.transform, 0f, 0f); ;
        }
    }

    /// <summary>
    /// Clears the career screen's request flag before any check, so the warning is consumed even
    /// when no popup appears. The popup shows only when the selected robot is not fully upgraded
    /// and its rank is strictly below the opponent's. For example, ranks 12 against 15 show it,
    /// while 15 against 15 do not.
    /// </summary>
    private void ShowWarningPopup()
    {
        CareerScreen.bisShowUpgradeWarningPopup = false;
        if (!SecureData.UserData.Instance.SelectedRobot.CheckIfRobotFullyUpgraded())
        {
            if (SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank < Globals.opponentRobot.MyAPS.Rank)
            {
                // A prefab is loaded from the asset bundle, instantiated, and placed at the local
                // origin; it is then passed as the popup's content object.
                GameObject obj_Items = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/photos/handler", null, typeof(GameObject)));
                BaseScreen.ChangSpriteTextObject(obj_Items);
                obj_Items.transform.localPosition = Vector3.zero;

                string title = BaseScreen.GetValueText("warning_title");
                string desc = BaseScreen.GetValueText("fightloss_upgradepopup");

                // "%a" in the localized description is replaced by the opponent rank, converted to
                // text by concatenation with an empty string.
                desc = desc.Replace("%a", string.Empty + Globals.opponentRobot.MyAPS.Rank);
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, title, desc, obj_Items, PopupCallBackOK);
            }
        }
    }

    /// <summary>
    /// OK handler for the warning popup: it plays the tap sound and then closes the popup.
    /// </summary>
    private void PopupCallBackOK(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
    }

    /// <summary>
    /// Runs every frame after Update and advances delivery timers. Custom robots check all six part
    /// slots, while legend robots check the single m_robot_timer.
    /// </summary>
    void LateUpdate()
    {
        if (UpgradeRobot == null)
            return;

        if (UpgradeRobot == null)
            return;

        // handle robot upgrade status
        if (UpgradeRobot.IsCustomRobot)
        {
            // The slot number i doubles as the eBodyPartType value through a cast, so the arrays
            // are read in enum order.
            for (int i = 0; i < 6; i++)
            {
                int index = MainController.m_objCustomRobotData.CustomRobotPartIndex[i];
                COwnedPart ownPartInfo = COwnedPartsInfo.Instance.GetPartInfo(
                    MainController.m_objCustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i, index);

                COwnedPartUpgrade partProgress = ownPartInfo.m_lOwnedPartUpgradesInfo[index];

                // Only parts whose current upgrade is pending delivery get a countdown or
                // completion check.
                if (ownPartInfo != null && partProgress != null && partProgress.m_eStatus == eDeliveryStatus.PENDING)
                {
                    // In the skip-wait tutorial state, return leaves LateUpdate entirely, so later
                    // slots are not checked and no countdown changes this frame.
                    if (Globals.CurrTutorialState == eTutorialStates.UPGRADE_SKIP_WAIT_TIME)
                    {
                        return;
                    }

                    TimeSpan span = TimeSpan.Zero;

                    // Delivery time is stored as a DateTime binary value, and the span is the time
                    // left until it. The format drops Days and does not zero-pad. For example, 1 h
                    // 5 m 3 s shows as "1:5:3", and 25 h shows as "1:0:0".
                    span = DateTime.FromBinary(partProgress.m_lDeliveryTime) - Globals.GetDateTime();
                    string time = string.Format("{0}:{1}:{2}", span.Hours, span.Minutes, span.Seconds);

                    // The countdown label is shared, so only the selected part's time is written
                    // to it. Other pending parts are still checked for expiry.
                    if ((int)selectedPart == i)
                    {
                        part_time_countdown.Text = time;
                    }

                    // Once time is up (zero or negative ticks), a trail effect plays from the part
                    // rank to the current rank. The part is upgraded, APS is recomputed, ability
                    // unlocks are checked and the screen is refreshed. The loop then continues
                    // with the remaining slots.
                    if (span.Ticks <= 0)
                    {
                        Debug.Log("UpdateDeliveryStatus...............");
                        ShowStartTrailEffect(part_rank.transform.position, m_objCurrentRank.transform.position);

                        COwnedPartsInfo.Instance.UpgradePart(ownPartInfo.m_sRobotName,
                          (eBodyPartType)i, index, 0);
                        UpgradeRobot.UpdateAps();

                        CheckAbilityUnlock();
                        RefreshScreen();
                    }
                }
            }
        }
        else
        {
            // m_robot_timer is assigned in UpdateLegendPanel, so the legend countdown does nothing
            // until that panel has been built at least once.
            if (m_robot_timer != null && m_robot_timer.m_eStatus == eDeliveryStatus.PENDING)
            {
                if (Globals.CurrTutorialState == eTutorialStates.UPGRADE_SKIP_WAIT_TIME)
                {
                    return;
                }

                TimeSpan span = TimeSpan.Zero;
                span = DateTime.FromBinary(m_robot_timer.m_lDeliveryTime) - Globals.GetDateTime();
                string time = string.Format("{0}:{1}:{2}", span.Hours, span.Minutes, span.Seconds);

                // Unlike the part branch, the legend countdown is always written, because only one
                // timer exists.
                legend_time_countdown.Text = time;

                // On expiry, this mirrors the part branch, but completion goes through the
                // owned-robots store by robot name.
                if (span.Ticks <= 0)
                {
                    if (Debug.isDebugBuild)
                        Debug.Log("UpdateDeliveryStatus...............");
                    ShowStartTrailEffect(legend_rank.transform.position, m_objCurrentRank.transform.position);

                    COwnedRobotsInfo.Instance.UpgradeRobot(m_robot_timer.m_sRobotName, 0);
                    UpgradeRobot.UpdateAps();

                    CheckAbilityUnlock();
                    RefreshScreen();
                }

            }
        }
    }

    /// <summary>
    /// Handler for the part radio buttons. The button's GameObject name, uppercased, must exactly
    /// match an eBodyPartType member, or Enum.Parse throws. Tapping the already selected part, or a
    /// button that is off, only plays the tap sound.
    /// </summary>
    private void CallbackPartSelected(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        if (obj != null)
        {
            UIRadioBtn btn = (UIRadioBtn)obj;
            eBodyPartType partSel = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), btn.transform.name.ToUpper());

            if (btn.Value)
            {
                if (selectedPart != partSel)
                {
                    // The outgoing part is kept in prevPart before selectedPart changes.
                    prevPart = selectedPart;
                    selectedPart = partSel;
                    if (Debug.isDebugBuild)
                        Debug.Log("CallbackPartSelected>>" + selectedPart);

                    // Any open full-upgrade panel state is cleared whenever the selected part
                    // changes.
                    m_FullUpgradePanelActive = false;
                    if (Debug.isDebugBuild)
                        Debug.Log("##################### Upgrade_Menu : CallbackPartSelected");
                    // Analytics are sent only when gRGAEnable is set; the refresh below happens
                    // either way.
                    if (Globals.gRGAEnable)
                    {
                        if (UpgradeRobot.IsCustomRobot)
                        {
                            if (Debug.isDebugBuild)
                                Debug.Log("##################### Upgrade_Menu : CallbackPartSelected For Robot Part");

                            int index = MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
                            COwnedPart ownPartInfo = COwnedPartsInfo.Instance.GetPartInfo(
                                MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, index);
                            COwnedPartUpgrade partProgress = ownPartInfo.m_lOwnedPartUpgradesInfo[index];

                            // The event string is built as "<part>;R<tier+1>_Fight_<fight
                            // index>;<league>;<stage>". For example, tier 0 and fight 2 give
                            // "R1_Fight_2" in the middle.
                            string eventLabel = ";" + partProgress.m_eCurrLeague.ToString() + ";" + partProgress.m_iUpgradeStage;
                            RalletecMobileAnalyticsManager.getInstance().SendEvent("Upgrade_Menu", selectedPart.ToString() +
                            ";R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex + eventLabel);
                        }
                        else
                        {
                            if (Debug.isDebugBuild)
                                Debug.Log("##################### Upgrade_Menu : CallbackPartSelected For Legend Robot");

                            COwnedRobot ownRobotInfo = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName);

                            string eventLabel = ";" + ownRobotInfo.m_eCurrLeague.ToString() + ";" + ownRobotInfo.m_iUpgradeStage;
                            // Legend robots send the same layout, but with "Legend" in place of
                            // the part name and league and stage taken from the owned robot.
                            RalletecMobileAnalyticsManager.getInstance().SendEvent("Upgrade_Menu", "Legend" +
                            ";R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex + eventLabel);
                            
                        }
                    }

                    // The screen is rebuilt after every real selection change, whether or not
                    // analytics are enabled.
                    RefreshScreen();
                }
            }
        }
    }

    /// <summary>
    /// For each of the six slots, looks up the owned part by its stored index, reads its current
    /// upgrade entry, and fetches the static part definition for the current league. The result is
    /// passed to UpdateSelectionOfPart for display.
    /// </summary>
    private void UpdatePartSelection()
    {
        for (int i = 0; i < 6; i++)
        {
            int index = MainController.m_objCustomRobotData.CustomRobotPartIndex[i];
            COwnedPart partUpInfo = COwnedPartsInfo.Instance.GetPartInfo(
                MainController.m_objCustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i, index);
            COwnedPartUpgrade ownPartUpInfo = partUpInfo.m_lOwnedPartUpgradesInfo[index];
            CPart partInfo = CRobotsInfo.Instance.GetPartInfo(
                MainController.m_objCustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i, ownPartUpInfo.m_eCurrLeague);

            UpdateSelectionOfPart((eBodyPartType)i, partInfo, ownPartUpInfo);
        }
    }

    /// <summary>
    /// Fills one part slot's widgets: the league or element badge, category text, thumbnail, rank
    /// and upgrade stage. The badge and texts are found by child name under the league background's
    /// parent.
    /// </summary>
    private void UpdateSelectionOfPart(eBodyPartType part, CPart sPartInfo, COwnedPartUpgrade partOwnUpInfo)
    {

        SpriteText leagueText = Utility.FindTransform(m_leagueBg[(int)part].transform.parent, "league_icon")
                                .GetComponent<SpriteText>();

        // League values 0 to 3 select toggle states 0 to 3 and show the league symbol. Higher
        // leagues switch to element badges at 4 plus the element index, so element 2 selects state
        // 6.
        if ((int)partOwnUpInfo.m_eCurrLeague < 4)
        {
            m_leagueBg[(int)part].SetToggleState((int)partOwnUpInfo.m_eCurrLeague, true);
            leagueText.Text = Globals.GetLeagueSymbol(partOwnUpInfo.m_eCurrLeague);
        }
        else
        {
            int itemNo = 4 + (int)partOwnUpInfo.m_eElement;
            m_leagueBg[(int)part].SetToggleState(itemNo, true);
            leagueText.Text = Globals.GetElementSymbol(partOwnUpInfo.m_eElement);
        }

        SpriteText catText = Utility.FindTransform(m_leagueBg[(int)part].transform.parent, "cat_text")
                            .GetComponent<SpriteText>();
        catText.Text = Globals.GetCategoryText(CRobotsInfo.Instance.GetRobotCategory(sPartInfo.m_sRobotName));


        // The thumbnail league is capped at 3, so any league above 3 reuses the league-3 image in
        // the path "byor/thumbnails/<league>_<part info>_<part name lowercased>".
        int lea = (int)partOwnUpInfo.m_eCurrLeague;
        if ((int)partOwnUpInfo.m_eCurrLeague > 3)
            lea = 3;

        string str = "byor/thumbnails/" + lea + "_" +
                       MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)part] + "_" + part.ToString().ToLower();
        Texture robotTex = (Texture)AssetBundles.LoadResource(str, null, typeof(Texture));

        // If the texture is not found, the slot keeps whatever texture its material already had.
        if (robotTex != null)
            m_robot_img[(int)part].transform.GetComponent<Renderer>().material.SetTexture("_MainTex", robotTex);

        // Rank text is prefixed with "*", matching the other rank labels on this screen.
        m_part_rank[(int)part].Text = "*" + partOwnUpInfo.m_objCurrAPS.Rank;
        m_upgrade_stage[(int)part].Text = partOwnUpInfo.m_iUpgradeStage.ToString();
    }


    /// <summary>
    /// Builds the legend robot panel and stores the owned robot in m_robot_timer for LateUpdate. A
    /// pending delivery always means in progress. Otherwise, stage 7 in the ELEMENTAL league means
    /// max, stage 7 in any other league means transform, and anything lower means upgrade. For
    /// example, stage 7 in a non-elemental league goes to the transform panel.
    /// </summary>
    private void UpdateLegendPanel()
    {
        COwnedRobot m_robot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName);
        CRobot sRobot = CRobotsInfo.Instance.GetRobotInfo(m_robot.m_sRobotName, m_robot.m_eCurrLeague);
        m_robot_timer = m_robot;

        eUpgradeStates upState = eUpgradeStates.Upgrade;

        if (m_robot.m_eStatus == eDeliveryStatus.PENDING)
        {
            upState = eUpgradeStates.UpgradeInProgress;
        }
        else
        {
            if (m_robot.m_iUpgradeStage == 7 && m_robot.m_eCurrLeague == eLeague.ELEMENTAL)
            {
                upState = eUpgradeStates.max;
            }
            else if (m_robot.m_iUpgradeStage == 7)
            {
                upState = eUpgradeStates.Transform;
            }
            else
            {
                upState = eUpgradeStates.Upgrade;
            }
        }
        legend_name.Text = UpgradeRobot.RobotDisplayName.ToUpper();

        legend_stage.Text = m_robot.m_iUpgradeStage.ToString();

        switch (upState)
        {
            case eUpgradeStates.Upgrade:
                SetLegendUpgradeState(m_robot, sRobot);
                break;
            case eUpgradeStates.UpgradeInProgress:
                SetLegendUpgradeInPrgressState(m_robot, sRobot);
                break;
            case eUpgradeStates.Transform:
                SetLegendTransformState(m_robot, sRobot);
                break;
            case eUpgradeStates.max:
                SetLegendMaxState(m_robot, sRobot);
                break;
        }
    }

    /// <summary>
    /// Upgrade-ready state: the upgrade and full-upgrade pricing are shown and the other sections
    /// hidden. The projected rank, stage progress bar and next-stage prices are then filled in.
    /// </summary>
    private void SetLegendUpgradeState(COwnedRobot m_robot, CRobot sRobot)
    {
        legend_transform_pricing.gameObject.SetActive(false);
        legend_skipTime_pricing.gameObject.SetActive(false);
        legend_max_reached.gameObject.SetActive(false);
        legend_ability_text.gameObject.SetActive(false);

        legend_upgrade_pricing.gameObject.SetActive(true);
        legend_fullUpgrade_pricing.gameObject.SetActive(true);

        legend_stage.Text = m_robot.m_iUpgradeStage.ToString();

        legend_rank.gameObject.SetActive(true);
        legend_rank.Text = "*" + m_robot.m_objCurrAPS.Rank;

        APS diffAPS = GetDiffAPS(
           UpgradeRobot.IsCustomRobot, (eUpgradeStage)m_robot.m_iUpgradeStage, m_robot.m_eCurrLeague, m_robot.m_objCurrAPS, UpgradeRobot.RobotName);

        // Projected rank is the current rank plus the stage's APS difference. For example, 20 plus
        // 3 shows 23 in both labels, while a difference of 0 blanks both.
        int newRank = m_robot.m_objCurrAPS.Rank + diffAPS.Rank;
        m_objProjRank.Text = newRank.ToString();
        legend_diff_rank.Text = diffAPS.Rank == 0 ? string.Empty : m_objProjRank.Text;

        m_objProjRank.Text = diffAPS.Rank == 0 ? string.Empty : m_objProjRank.Text;

        legend_progress_bar.gameObject.SetActive(true);

        SetStageProgress(legend_progress_bar, (eUpgradeStage)m_robot.m_iUpgradeStage, m_robot.m_eCurrLeague);

        // The next stage's data is keyed by the lowercased name of stage + 1, so the robot
        // definition must contain an entry for that stage.
        CUpgrade nextUp = sRobot.m_dictUpgrades[((eUpgradeStage)(m_robot.m_iUpgradeStage + 1)).ToString().ToLower()];

        legend_silver_upgrade.gameObject.SetActive(true);
        legend_gold_upgrade.gameObject.SetActive(true);

        // Button layout depends on which prices are positive. Both positive places silver left and
        // gold right. Cash only hides silver and centres gold. Coins only hides gold and centres
        // silver. If neither is positive, no branch runs and the buttons keep their prior state.
        if (nextUp.m_objPrice.Coins > 0 && nextUp.m_objPrice.Cash > 0)
        {
            legend_silver_upgrade.transform.localPosition = leftBtnPos;
            legend_gold_upgrade.transform.localPosition = rightBtnPos;
        }
        else if (nextUp.m_objPrice.Coins <= 0 && nextUp.m_objPrice.Cash > 0)
        {
            legend_silver_upgrade.gameObject.SetActive(false);
            legend_gold_upgrade.transform.localPosition = centreBtnPos;
        }
        else if (nextUp.m_objPrice.Coins > 0 && nextUp.m_objPrice.Cash <= 0)
        {
            legend_silver_upgrade.transform.localPosition = centreBtnPos;
            legend_gold_upgrade.gameObject.SetActive(false);
        }

        // Both price texts are written even if their button was just hidden.
        legend_silver_upgrade_value.Text = Globals.SILVER_SYMBOL + " " + nextUp.m_objPrice.Coins;
        legend_gold_upgrade_value.Text = "$ " + nextUp.m_objPrice.Cash;

        // The delivery duration is divided by 60 with integer truncation, so 150 becomes 2.
        legend_del_time_text.Text = string.Format(BaseScreen.GetValueText("delivery_time_text"),
                                            (int)(nextUp.m_lDeliveryDuration / 60));

        // The full-upgrade discount percentage is looked up by the robot's current league index.
        legend_fullUpgrade_desc_txt.Text = string.Format(" {0}% " + BaseScreen.GetValueText("off_discount_text"), m_FullUpgradeDiscount[(int)m_robot.m_eCurrLeague]);
    }

    /// <summary>
    /// In-progress state: the skip-time pricing replaces the upgrade pricing. Full-upgrade pricing
    /// stays visible only below stage 6.
    /// </summary>
    private void SetLegendUpgradeInPrgressState(COwnedRobot m_robot, CRobot sRobot)
    {
        legend_transform_pricing.gameObject.SetActive(false);
        legend_upgrade_pricing.gameObject.SetActive(false);
        legend_max_reached.gameObject.SetActive(false);
        legend_ability_text.gameObject.SetActive(false);

        legend_skipTime_pricing.gameObject.SetActive(true);
        legend_fullUpgrade_pricing.gameObject.SetActive(m_robot.m_iUpgradeStage < 6);

        legend_stage.Text = m_robot.m_iUpgradeStage.ToString();

        legend_rank.gameObject.SetActive(true);

        legend_rank.Text = "*" + m_robot.m_objCurrAPS.Rank;

        // The free-upgrade video button needs all four conditions: a video is available, the user
        // is not premium, ad monetization is on, and the upgrade tutorial is not running.
        legend_PlayVideoBtn.gameObject.SetActive(RGAdSupportManager.IsVideoAvailable("FREE_UPGRADE") && !Globals.gIsPremiumUser && Globals.bIsAdMonetizationActive && !Globals.bIsInUpgradeTutorial);

        APS diffAPS = GetDiffAPS(
         UpgradeRobot.IsCustomRobot, (eUpgradeStage)m_robot.m_iUpgradeStage, m_robot.m_eCurrLeague, m_robot.m_objCurrAPS, UpgradeRobot.RobotName);

        int newRank = m_robot.m_objCurrAPS.Rank + diffAPS.Rank;
        m_objProjRank.Text = newRank.ToString();
        legend_diff_rank.Text = diffAPS.Rank == 0 ? string.Empty : "" + newRank;

        m_objProjRank.Text = diffAPS.Rank == 0 ? string.Empty : m_objProjRank.Text;

        legend_progress_bar.gameObject.SetActive(true);
        SetStageProgress(legend_progress_bar, (eUpgradeStage)m_robot.m_iUpgradeStage, m_robot.m_eCurrLeague);

        // The skip price is the next stage's instant-delivery cash cost, read with the same
        // lowercased stage + 1 key.
        CUpgrade nextUp = sRobot.m_dictUpgrades[((eUpgradeStage)(m_robot.m_iUpgradeStage + 1)).ToString().ToLower()];

        legend_gold_skip.gameObject.SetActive(true);
        legend_gold_skip_value.Text = "$ " + nextUp.m_iCashForInstDelivery;

        legend_fullUpgrade_desc_txt.Text = string.Format(" {0}% " + BaseScreen.GetValueText("off_discount_text"), m_FullUpgradeDiscount[(int)m_robot.m_eCurrLeague]);

        // A placeholder text fills the countdown until LateUpdate overwrites it with the live
        // time.
        legend_time_countdown.Text = BaseScreen.GetValueText("time_countdown_text");
    }

    /// <summary>
    /// Transform state, reached at stage 7 below the elemental league. Upgrade and skip sections
    /// are hidden, the current rank label and projected ranks are blanked, and the progress bar is
    /// hidden.
    /// </summary>
    private void SetLegendTransformState(COwnedRobot m_robot, CRobot sRobot)
    {
        legend_upgrade_pricing.gameObject.SetActive(false);
        legend_skipTime_pricing.gameObject.SetActive(false);
        legend_max_reached.gameObject.SetActive(false);
        legend_fullUpgrade_pricing.gameObject.SetActive(false);

        legend_transform_pricing.gameObject.SetActive(true);

        m_objIncrementedArrow_LT.gameObject.SetActive(false);
        m_objIncrementedArrow_LEGEND_PANEL.gameObject.SetActive(false);

        legend_stage.Text = m_robot.m_iUpgradeStage.ToString();

        legend_rank.gameObject.SetActive(true);
        legend_rank.Text = string.Empty;

        legend_diff_rank.Text = string.Empty;
        m_objProjRank.Text = string.Empty;
        legend_progress_bar.gameObject.SetActive(false);

        // A positive shard cost takes priority: only the shard button shows, and the coin and cash
        // prices are ignored.
        if (sRobot.m_objTransformCost.Shards > 0)
        {
            legend_silver_transform.gameObject.SetActive(false);
            legend_gold_transform.gameObject.SetActive(false);
            legend_shards_transform.gameObject.SetActive(true);

            legend_shards_transform.Text = Globals.SHARDS_SYMBOL + sRobot.m_objTransformCost.Shards;
        }
        else
        {
            legend_silver_transform.gameObject.SetActive(true);
            legend_gold_transform.gameObject.SetActive(true);
            legend_shards_transform.gameObject.SetActive(false);

            // Same positive-price layout rules as the upgrade buttons, applied to the transform
            // cost.
            if (sRobot.m_objTransformCost.Coins > 0 && sRobot.m_objTransformCost.Cash > 0)
            {
                legend_silver_transform.transform.localPosition = leftBtnPos;
                legend_gold_transform.transform.localPosition = rightBtnPos;
            }
            else if (sRobot.m_objTransformCost.Coins <= 0 && sRobot.m_objTransformCost.Cash > 0)
            {
                legend_silver_transform.gameObject.SetActive(false);
                legend_gold_transform.transform.localPosition = centreBtnPos;
            }
            else if (sRobot.m_objTransformCost.Coins > 0 && sRobot.m_objTransformCost.Cash <= 0)
            {
                legend_silver_transform.transform.localPosition = centreBtnPos;
                legend_gold_transform.gameObject.SetActive(false);
            }

            legend_silver_transform_value.Text = Globals.SILVER_SYMBOL + " " + sRobot.m_objTransformCost.Coins;
            legend_gold_transform_value.Text = "$ " + sRobot.m_objTransformCost.Cash;
        }

        legend_transform_curr_rank.Text = "*" + m_robot.m_objCurrAPS.Rank;
        // The next rank comes from the Base stage of the following league, so the robot definition
        // must include data for league + 1.
        legend_transform_next_rank.Text = "*" + CRobotsInfo.Instance.GetRobotInfo(m_robot.m_sRobotName,
                  (eLeague)((int)m_robot.m_eCurrLeague + 1)).m_dictUpgrades[eUpgradeStage.Base.ToString().ToLower()].m_objStageAps.Rank;

        // The displayed stage number is the league index plus 2, so league index 1 shows 3.
        legend_unlock_next_stage_text.Text = string.Format(BaseScreen.GetValueText("unlock_next_stage_legend_text"), (int)m_robot.m_eCurrLeague + 2);

        // Exclusive robots show no ability text. For the others, the text is built from the user's
        // selected robot's ability and values rather than from m_robot.
        if (Globals.IsExclusiveRobot(m_robot.m_sRobotName))
        {
            legend_ability_text.gameObject.SetActive(false);
        }
        else
        {
            legend_ability_text.gameObject.SetActive(true);
            legend_ability_text.Text = Globals.GetLegendAbilityText(SecureData.UserData.Instance.SelectedRobot.RobotAbility, SecureData.UserData.Instance.SelectedRobot.m_RobotAbilityValues);
        }
    }

    /// <summary>
    /// Max state, reached at stage 7 in the elemental league. All pricing sections and increment
    /// arrows are hidden, the max-reached banner is shown, and only the current rank is kept.
    /// </summary>
    private void SetLegendMaxState(COwnedRobot m_robot, CRobot sRobot)
    {
        legend_transform_pricing.gameObject.SetActive(false);
        legend_skipTime_pricing.gameObject.SetActive(false);
        legend_upgrade_pricing.gameObject.SetActive(false);
        legend_fullUpgrade_pricing.gameObject.SetActive(false);


        m_objIncrementedArrow_LT.gameObject.SetActive(false);
        m_objIncrementedArrow_LEGEND_PANEL.gameObject.SetActive(false);

        legend_max_reached.gameObject.SetActive(true);
        // The banner's label is found by the child name "max_reached_text" and filled with
        // localized text.
        Utility.FindTransform(legend_max_reached, "max_reached_text").
                GetComponent<SpriteText>().Text = BaseScreen.GetValueText("text_max_reached");

        legend_stage.Text = m_robot.m_iUpgradeStage.ToString();

        legend_rank.gameObject.SetActive(true);
        legend_rank.Text = "*" + m_robot.m_objCurrAPS.Rank;

        legend_diff_rank.Text = string.Empty;
        m_objProjRank.Text = string.Empty;
        legend_progress_bar.gameObject.SetActive(false);


        // Ability text visibility follows the same exclusive-robot rule as the transform state.
        if (Globals.IsExclusiveRobot(m_robot.m_sRobotName))
        {
            legend_ability_text.gameObject.SetActive(false);
        }
        else
        {
            legend_ability_text.gameObject.SetActive(true);
            legend_ability_text.Text = Globals.GetLegendAbilityText(SecureData.UserData.Instance.SelectedRobot.RobotAbility, SecureData.UserData.Instance.SelectedRobot.m_RobotAbilityValues);
        }
    }
}
