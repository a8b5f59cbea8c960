/*
 * Drives the part panel of the upgrade screen. Three state setters choose which pricing, progress
 * and info widgets show for a part: one whose upgrade is still being delivered, one that can be
 * transformed into the next league, or one at its maximum. Three button handlers buy the next
 * upgrade stage with coins, with cash, or with coins plus elemental currency. Each handler finds
 * the selected part the same way: the slot index from the custom robot data, the owned part record
 * and its upgrade entry, the static part definition for its current league, and then the upgrade
 * keyed by the next stage's lowercased enum name. On success a handler upgrades the part, deducts
 * currency, refreshes the balance display, recomputes the robot's APS and calls RefreshScreen,
 * then reads the part back for achievements and analytics; the transform setter reads and
 * sometimes overwrites the shared eSelElement.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class NewUpgradeScreen : PopupMessageScreen, IScreen
{
    #region New Upgrade Screen#

    /// <summary>
    /// Shows a part whose next stage is still being delivered. It hides the transform,
    /// upgrade-price and max widgets, shows the skip-time price, progress bar and projected rank
    /// change, and fills in the next stage's instant-delivery cash price.
    /// </summary>
    private void SetPartUpgradeInPrgressState(COwnedPart ownedPartInfo, COwnedPartUpgrade partOwnUpInfo, CPart sPartInfo)
    {
        part_transform_pricing.gameObject.SetActive(false);
        part_upgrade_pricing.gameObject.SetActive(false);
        part_max_reached.gameObject.SetActive(false);

        part_info.gameObject.SetActive(true);
        part_skipTime_pricing.gameObject.SetActive(true);
        part_progress_bar.gameObject.SetActive(true);

        // The full-upgrade offer is shown only below stage 6: at stage 5 it is visible, at stage 6
        // it is hidden.
        part_fullUpgrade_pricing.gameObject.SetActive(partOwnUpInfo.m_iUpgradeStage < 6);

        // The free-upgrade video button needs all four conditions: an available video, a
        // non-premium user, ad monetization switched on, and no upgrade tutorial running.
        part_PlayVideoBtn.gameObject.SetActive(RGAdSupportManager.IsVideoAvailable("FREE_UPGRADE") && !Globals.gIsPremiumUser && Globals.bIsAdMonetizationActive && !Globals.bIsInUpgradeTutorial);

        /* CHECK EFFECTIVE RANKING*/
        APS delta_APS = GetDiffAPS(UpgradeRobot.IsCustomRobot, (eUpgradeStage)partOwnUpInfo.m_iUpgradeStage,
            partOwnUpInfo.m_eCurrLeague, partOwnUpInfo.m_objCurrAPS, ownedPartInfo.m_sRobotName);

        // The projected rank is the robot's current rank plus the part's rank delta, e.g. 120 + 8
        // gives 128.
        int projected_rank = UpgradeRobot.MyAPS.Rank + delta_APS.Rank;
        m_objProjRank.Text = projected_rank.ToString();
        // The difference label shows the part's APS rank at the following stage within its current
        // league, and stays empty when the delta is 0.
        part_diff_rank.Text = delta_APS.Rank == 0 ? string.Empty : "" + CRobotsInfo.Instance.GetPartAPS(ownedPartInfo.m_sRobotName,
                        ownedPartInfo.m_ePartType,
                        partOwnUpInfo.m_eCurrLeague,
                        (eUpgradeStage)(partOwnUpInfo.m_iUpgradeStage + 1)).Rank;
        // With a zero delta the projected rank written above is cleared, so neither label shows a
        // value.
        m_objProjRank.Text = delta_APS.Rank == 0 ? string.Empty : m_objProjRank.Text;

        part_progress_bar.gameObject.SetActive(true);
        SetStageProgress(part_progress_bar, (eUpgradeStage)partOwnUpInfo.m_iUpgradeStage, partOwnUpInfo.m_eCurrLeague);

        // Upgrade entries are keyed by a stage's lowercased enum name, e.g. eUpgradeStage.Base is
        // looked up as "base". Stage + 1 must therefore have an entry in the dictionary, or the
        // indexer throws KeyNotFoundException.
        CUpgrade nextUpgradeInfo = sPartInfo.m_dictUpgrades[((eUpgradeStage)(partOwnUpInfo.m_iUpgradeStage + 1)).ToString().ToLower()];

        part_gold_skip.gameObject.SetActive(true);
        // The skip price is the next stage's cash-for-instant-delivery value, prefixed by a dollar
        // sign.
        part_gold_skip_value.Text = "$ " + nextUpgradeInfo.m_iCashForInstDelivery;
        part_time_countdown.Text = GetValueText("time_countdown_text");

        // The discount percent is read from m_FullUpgradeDiscount using the current league's
        // integer value as the index, so the array needs an entry for every league this state can
        // show.
        part_fullUpgrade_desc_txt.Text = string.Format(" {0}% " + BaseScreen.GetValueText("off_discount_text"), m_FullUpgradeDiscount[(int)partOwnUpInfo.m_eCurrLeague]);
    }

    /// <summary>
    /// Shows the offer that moves a part into the next league. It hides the upgrade, skip, info,
    /// full-upgrade and progress widgets, picks one of three payment layouts, and fills
    /// side-by-side cards for the current part and the transformed part.
    /// </summary>
    private void SetPartTransformState(COwnedPart ownedPartInfo, COwnedPartUpgrade partOwnUpInfo, CPart sPartInfo)
    {
        part_upgrade_pricing.gameObject.SetActive(false);
        part_max_reached.gameObject.SetActive(false);
        part_skipTime_pricing.gameObject.SetActive(false);
        part_info.gameObject.SetActive(false);
        part_fullUpgrade_pricing.gameObject.SetActive(false);

        part_transform_pricing.gameObject.SetActive(true);

        m_objIncrementedArrow_LT.gameObject.SetActive(false);
        m_objIncrementedArrow_PART_PANEL.gameObject.SetActive(false);

        part_progress_bar.gameObject.SetActive(false);

        part_silver_transform.gameObject.SetActive(true);
        part_gold_transform.gameObject.SetActive(true);
        m_btnSilverCore.gameObject.SetActive(false);
        m_btnTransCard.gameObject.SetActive(false);

        // Payment layouts are tried in order. A transform card is used while the part defines
        // cards and the RC6 challenge zone is not over. Otherwise a combined coins-and-shards
        // button is used when both of those costs are positive. Otherwise separate silver and gold
        // buttons are shown.
        if (sPartInfo.m_iTransformCards > 0 && !ChallengesInfo.Instance.IsChallengeZoneOver("RC6"))
        {
            part_silver_transform.gameObject.SetActive(false);
            part_gold_transform.gameObject.SetActive(false);
            m_btnTransCard.gameObject.SetActive(true);

            // The token icon path ends with the selected part type's lowercased name; if no
            // texture loads, the icon is left as it was.
            string img_path = "menuprefabs/gacha_system/images/transform_token_" + selectedPart.ToString().ToLower();
            Texture part_tex = AssetBundles.LoadResource(img_path, null, typeof(Texture)) as Texture;
            if (part_tex != null)
                m_btnTransCard.transform.Find("icon").GetComponent<Renderer>().material.SetTexture("_MainTex", part_tex);
        }
        else if (sPartInfo.m_objTransformCost.Shards > 0 && sPartInfo.m_objTransformCost.Coins > 0)
        {
            part_silver_transform.gameObject.SetActive(false);
            part_gold_transform.gameObject.SetActive(false);
            m_btnSilverCore.gameObject.SetActive(true);

            m_txtSilverTransCost.Text = Globals.SILVER_SYMBOL + " " + sPartInfo.m_objTransformCost.Coins;
            m_txtShardsTransCost.Text = Globals.SHARDS_SYMBOL + " " + sPartInfo.m_objTransformCost.Shards;
        }
        else
        {
            // Button placement follows which costs are positive. Both positive places the buttons
            // left and right; cash only hides silver and centres gold; coins only hides gold and
            // centres silver. When both are zero no branch runs, so both buttons stay active at
            // their previous positions.
            if ((sPartInfo.m_objTransformCost.Coins > 0) && (sPartInfo.m_objTransformCost.Cash > 0))
            {
                part_silver_transform.transform.localPosition = leftBtnPos;
                part_gold_transform.transform.localPosition = rightBtnPos;
            }
            else if((sPartInfo.m_objTransformCost.Coins <= 0) && (sPartInfo.m_objTransformCost.Cash > 0))
            {
                part_silver_transform.gameObject.SetActive(false);
                part_gold_transform.transform.localPosition = centreBtnPos;
            }
            else if ((sPartInfo.m_objTransformCost.Coins > 0) && (sPartInfo.m_objTransformCost.Cash <= 0))
            {
                part_silver_transform.transform.localPosition = centreBtnPos;
                part_gold_transform.gameObject.SetActive(false);
            }

            // Both price labels are written whichever buttons are visible.
            part_silver_transform_value.Text = Globals.SILVER_SYMBOL + " " + sPartInfo.m_objTransformCost.Coins;
            part_gold_transform_value.Text = "$ " + sPartInfo.m_objTransformCost.Cash;
        }

        curr_league_bg.SetToggleState((int)sPartInfo.m_eLeague, true);
        int iLeague = (int)sPartInfo.m_eLeague;
        // The league index in thumbnail paths is capped at 3, e.g. league 5 loads
        // byor/thumbnails/3_<robot>_<part>.
        if ((int)sPartInfo.m_eLeague > 3)
            iLeague = 3;
        string curr_img_path = "byor/thumbnails/" + iLeague + "_" + ownedPartInfo.m_sRobotName + "_" + ownedPartInfo.m_ePartType.ToString().ToLower();
        Texture currtex = AssetBundles.LoadResource(curr_img_path, null, typeof(Texture)) as Texture;
        if (currtex != null)
            curr_part_img.transform.GetComponent<Renderer>().material.SetTexture("_MainTex", currtex);

        // The rank text is prefixed with an asterisk, e.g. rank 42 shows *42.
        curr_part_rank.Text = "*" + partOwnUpInfo.m_objCurrAPS.Rank.ToString();
        curr_part_upgrade_text.Text = partOwnUpInfo.m_iUpgradeStage.ToString();

        // Leagues numbered below 4 show a league symbol; higher ones show the part's element
        // symbol instead.
        if ((int)partOwnUpInfo.m_eCurrLeague < 4)
        {
            curr_part_league_symbol.Text = Globals.GetLeagueSymbol(partOwnUpInfo.m_eCurrLeague);
        }
        else
        {
            curr_part_league_symbol.Text = Globals.GetElementSymbol(partOwnUpInfo.m_eElement);
        }

        string category_str = Globals.GetCategoryText(CRobotsInfo.Instance.GetRobotCategory(ownedPartInfo.m_sRobotName));
        curr_part_cat_text.Text = category_str;
        next_part_cat_text.Text = category_str;

        // The next card describes the same robot and part type one league higher. Its fields are
        // read without a null check, so GetPartInfo must return a part for that league.
        CPart nextTransformPartInfo = CRobotsInfo.Instance.GetPartInfo(ownedPartInfo.m_sRobotName, ownedPartInfo.m_ePartType, (eLeague)((int)partOwnUpInfo.m_eCurrLeague + 1));

        next_league_bg.SetToggleState((int)nextTransformPartInfo.m_eLeague, true);
        iLeague = (int)nextTransformPartInfo.m_eLeague;
        if ((int)nextTransformPartInfo.m_eLeague > 3)
            iLeague = 3;
        string next_img_path = "byor/thumbnails/" + iLeague + "_" + ownedPartInfo.m_sRobotName + "_" + ownedPartInfo.m_ePartType.ToString().ToLower();
        Texture nexttex = AssetBundles.LoadResource(next_img_path, null, typeof(Texture)) as Texture;
        if (nexttex != null)
            next_part_img.transform.GetComponent<Renderer>().material.SetTexture("_MainTex", nexttex);

        // The next card shows the rank of that league's Base stage, with an upgrade level of 0.
        next_part_rank.Text = "*" + nextTransformPartInfo.m_dictUpgrades[eUpgradeStage.Base.ToString().ToLower()].m_objStageAps.Rank.ToString();
        next_part_upgrade_text.Text = "0";

        // The element picker opens only when the next league is ELEMENTAL and no part of the
        // custom robot has an element yet.
        if (nextTransformPartInfo.m_eLeague == eLeague.ELEMENTAL && UpgradeRobot.CustomRobotData.IsAnyPartElement() == eElement.NONE)
        {
            m_transPartElementalSection.gameObject.SetActive(true);
            // Close is offered only once an element has been chosen.
            m_btnClose.gameObject.SetActive(eSelElement != eElement.NONE);
            m_btnShowElement.controlIsEnabled = true;
            // Slides the picker in along x from 11.25 to -8.25, restarting from the beginning each
            // time this state is set.
            m_objTweenAnim.from = new Vector3(11.25f, 4.4f, -2.5f);
            m_objTweenAnim.to = new Vector3(-8.25f, 4.4f, -2.5f);
            m_objTweenAnim.enabled = true;
            m_objTweenAnim.ResetToBeginning();
            m_objTweenAnim.PlayForward();

            m_btnInfo.gameObject.SetActive(false);
             
            // Every element thumbnail copies the next card's image, rank, upgrade level 0 and
            // category. They are filled only when the next thumbnail texture has loaded.
            if (nexttex != null)
            {
                m_btnFireThumb.transform.Find("part_img").GetComponent<Renderer>().material.SetTexture("_MainTex", nexttex);
                m_btnDarkmatterThumb.transform.Find("part_img").GetComponent<Renderer>().material.SetTexture("_MainTex", nexttex);
                m_btnElectricThumb.transform.Find("part_img").GetComponent<Renderer>().material.SetTexture("_MainTex", nexttex);
                m_btnIceThumb.transform.Find("part_img").GetComponent<Renderer>().material.SetTexture("_MainTex", nexttex);
                m_btnFireThumb.transform.Find("part_rank/rank").GetComponent<SpriteText>().Text = next_part_rank.Text;
                m_btnDarkmatterThumb.transform.Find("part_rank/rank").GetComponent<SpriteText>().Text = next_part_rank.Text;
                m_btnElectricThumb.transform.Find("part_rank/rank").GetComponent<SpriteText>().Text = next_part_rank.Text;
                m_btnIceThumb.transform.Find("part_rank/rank").GetComponent<SpriteText>().Text = next_part_rank.Text;
                m_btnFireThumb.transform.Find("part_upgrade/part_upgrade_text").GetComponent<SpriteText>().Text = "0";
                m_btnDarkmatterThumb.transform.Find("part_upgrade/part_upgrade_text").GetComponent<SpriteText>().Text = "0";
                m_btnElectricThumb.transform.Find("part_upgrade/part_upgrade_text").GetComponent<SpriteText>().Text = "0";
                m_btnIceThumb.transform.Find("part_upgrade/part_upgrade_text").GetComponent<SpriteText>().Text = "0";
                m_btnFireThumb.transform.Find("cat_bg/cat_text").GetComponent<SpriteText>().Text = category_str;
                m_btnDarkmatterThumb.transform.Find("cat_bg/cat_text").GetComponent<SpriteText>().Text = category_str;
                m_btnElectricThumb.transform.Find("cat_bg/cat_text").GetComponent<SpriteText>().Text = category_str;
                m_btnIceThumb.transform.Find("cat_bg/cat_text").GetComponent<SpriteText>().Text = category_str;
            }            
        }
        else
        {
            // Adopts the robot's existing element so that the next league badge below matches it;
            // this is NONE when no part has an element.
            eSelElement = UpgradeRobot.CustomRobotData.IsAnyPartElement();
            m_transPartElementalSection.gameObject.SetActive(false);
            m_btnShowElement.controlIsEnabled = false;

            m_btnInfo.gameObject.SetActive(true);
        }

        // Leagues below 4 use their own toggle state. Higher leagues use state 4 plus the selected
        // element's enum value, e.g. an element value of 2 selects state 6.
        if ((int)nextTransformPartInfo.m_eLeague < 4)
        {
            next_league_bg.SetToggleState((int)nextTransformPartInfo.m_eLeague, true);
            next_part_league_symbol.Text = Globals.GetLeagueSymbol(nextTransformPartInfo.m_eLeague);
        }
        else
        {
            int iLeagueOffset = 4 + (int)eSelElement;
            next_league_bg.SetToggleState(iLeagueOffset, true);
            next_part_league_symbol.Text = Globals.GetElementSymbol(eSelElement);
        }

        part_transform_text.Text = BaseScreen.GetValueText("unlock_next_stage_text");
    }

    /// <summary>
    /// Shows the max-reached label and part info, hides all pricing, progress and increment arrows,
    /// and clears both rank-change labels.
    /// </summary>
    private void SetPartMaxState(COwnedPart ownedPartInfo, COwnedPartUpgrade partOwnUpInfo, CPart sPartInfo)
    {
        part_upgrade_pricing.gameObject.SetActive(false);
        part_skipTime_pricing.gameObject.SetActive(false);
        part_fullUpgrade_pricing.gameObject.SetActive(false);
        part_transform_pricing.gameObject.SetActive(false);
        part_progress_bar.gameObject.SetActive(false);

        m_objIncrementedArrow_LT.gameObject.SetActive(false);
        m_objIncrementedArrow_PART_PANEL.gameObject.SetActive(false);

        part_info.gameObject.SetActive(true);
        part_max_reached.gameObject.SetActive(true);
        Utility.FindTransform(part_max_reached, "max_reached_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("text_max_reached");

        part_diff_rank.Text = string.Empty;
        m_objProjRank.Text = string.Empty;
    }

    #endregion

    /// <summary>
    /// Buys the next stage with coins. The stage is delivered after the upgrade's delivery
    /// duration, so the part moves into the in-progress state. During the
    /// UPGRADE_CRITICAL_FREE_CASH tutorial step a purchase advances the tutorial, and a failed
    /// purchase shows the tutorial again.
    /// </summary>
    private void PartSilverUpgradePressed(IUIObject obj)
    {
        if (Debug.isDebugBuild) Debug.Log("PartSilverUpgradePressed");

        int nSelPartIndex = MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
        COwnedPart partInfo = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, nSelPartIndex);
        COwnedPartUpgrade upgradePartInfo = partInfo.m_lOwnedPartUpgradesInfo[nSelPartIndex];
        CPart partAssetInfo = CRobotsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, upgradePartInfo.m_eCurrLeague);
        CUpgrade nextUpgradeInfo = partAssetInfo.m_dictUpgrades[((eUpgradeStage)(upgradePartInfo.m_iUpgradeStage + 1)).ToString().ToLower()];
        // The coin balance is cast to int and compared with the price, so a price equal to the
        // balance succeeds.
        if ((int)SecureData.UserData.Instance.Balance.Coins >= nextUpgradeInfo.m_objPrice.Coins)
        {
            // The upgrade is recorded before coins are subtracted, and both happen only after the
            // balance check passes.
            COwnedPartsInfo.Instance.UpgradePart(partInfo.m_sRobotName, selectedPart, nSelPartIndex, nextUpgradeInfo.m_lDeliveryDuration);
            SecureData.UserData.Instance.Balance.SubtractCoins(nextUpgradeInfo.m_objPrice.Coins);

            if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
            {
                Dictionary<string, long> conversionMap = new Dictionary<string, long>();
                conversionMap.Add("PART_SILVER_TRANSFORM", -1);
                conversionMap.Add("SILVER_COINS_SINK", -(nextUpgradeInfo.m_objPrice.Coins));
                RGGameOfWhalesManager.Converting("PART_SILVER_TRANSFORM", conversionMap);
            }

            // The balance display, robot APS and panel are refreshed before the part is read back.
            m_objMainControllerHandle.UpdateUserDataOnScreen();
            UpgradeRobot.UpdateAps();
            RefreshScreen();

            // Read back after UpgradePart, so the league and stage used below are the new values.
            COwnedPart upgradedPartInfo = COwnedPartsInfo.Instance.GetPartInfo(partInfo.m_sRobotName, selectedPart, nSelPartIndex);
            string robot_name = "Custom_" + UpgradeRobot.CustomRobotData.CustomRobotSlot;
            string currProgress = ";R" + (((int)Tournament.Instance.CurrentProgressedTier) + 1).ToString()
                + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex;

            int rank = UpgradeRobot.CustomRobotData.CustomRobotHPS.Rank;
            eLeague league = (upgradedPartInfo).m_lOwnedPartUpgradesInfo[nSelPartIndex].m_eCurrLeague;
            int upgradeCount = UpgradeRobot.GetUpgradeCount();
            int module_num = (upgradedPartInfo).m_lOwnedPartUpgradesInfo[nSelPartIndex].m_iUpgradeStage;

            // Achievements depend on the new stage: stage 1 in any league, stage 3 in BRONZE, and
            // stage 7 or 8 in BRONZE.
            if (module_num == 1)
                Achievement.Instance.Submit_WeldDone(AchievementCallBACK);
            if (league == eLeague.BRONZE && module_num == 3)
                Achievement.instance.Submit_BronzeAge(AchievementCallBACK);
            if (league == eLeague.BRONZE)
            {
                if (module_num == 7 || module_num == 8)
                {
                    Achievement.instance.Submit_BronzeMedal(AchievementCallBACK);
                }
            }

            // In this tutorial step the tutorial analytics event is sent instead of the regular
            // Upgrade event, and the tutorial moves on to the skip-wait-time step.
            if (Globals.BYORTutorialModeActive
                    && Globals.CurrTutorialState == eTutorialStates.UPGRADE_CRITICAL_FREE_CASH)
            {
                if (Globals.gRGAEnable)
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("FTUE_Upgrade", "First_Upgrade_Buy;" + selectedPart + ";"
                                + robot_name + ";;;;;;;;Sink", "1", nextUpgradeInfo.m_objPrice.Coins.ToString(),
                                    SecureData.UserData.Instance.Balance.Coins.ToString());
                }

                Globals.CurrTutorialState = eTutorialStates.UPGRADE_SKIP_WAIT_TIME;
                bStopBuyCTA = true;
                ShowNewUpgradeTutorial();
            }
            else if (Globals.gRGAEnable)
            {
                string szPrevScreenName = m_objMainControllerHandle.PreviousScreenName;
                // A previous screen name of "none" is replaced by the one stored in the back
                // stack, but only when that stack is not empty.
                if (Globals.Equals(szPrevScreenName, "none") && !Globals.IsPushPopScreenListEmpty())
                {
                    Globals.ScreenBackInfo scrBackinfo = Globals.GetScreenBackInfo();
                    szPrevScreenName = scrBackinfo.m_PreviousScreen;
                }

                // Event fields are joined with semicolons. The currency tag here is "1", and the
                // last two arguments carry the price and the remaining coin balance.
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Upgrade", selectedPart + currProgress
                                + ";" + robot_name + ";" + rank.ToString()
                                + ";Stage_" + module_num.ToString()
                                + ";" + (UpgradeRobot.GetUpgradeCount()).ToString()
                                + ";" + league
                                + ";" + upgradeCount
                                + ";" + selectedPart + ";" + szPrevScreenName + ";sink", "1", nextUpgradeInfo.m_objPrice.Coins.ToString(),
                                    SecureData.UserData.Instance.Balance.Coins.ToString());

            }
        }
        else
        {
            if (Debug.isDebugBuild) Debug.Log("No Coins");
            // The popup receives the shortfall, e.g. a price of 500 with a balance of 320 asks for
            // 180 coins.
            ShowInsufficientPopup(nextUpgradeInfo.m_objPrice.Coins - (int)SecureData.UserData.Instance.Balance.Coins, eStoreType.COIN);

            if (Globals.bIsInUpgradeTutorial
                && Globals.CurrTutorialState == eTutorialStates.UPGRADE_CRITICAL_FREE_CASH)
            {
                // Keeps the tutorial on the same step and shows it again after the
                // insufficient-coins popup.
                Globals.CurrTutorialState = eTutorialStates.UPGRADE_CRITICAL_FREE_CASH;
                bStopBuyCTA = true;
                ShowNewUpgradeTutorial();
            }
        }

        // Video availability is checked again after every press, whether the purchase succeeded or
        // not. This visibility test also requires gSupersonicEnable, which the in-progress state
        // does not check.
        Globals.bIsPlayVideoAvaiable = RGAdSupportManager.IsVideoAvailable("FREE_UPGRADE");
        part_PlayVideoBtn.gameObject.SetActive((Globals.gSupersonicEnable && Globals.bIsPlayVideoAvaiable && !Globals.gIsPremiumUser) && Globals.bIsAdMonetizationActive && !Globals.bIsInUpgradeTutorial);
    }

    /// <summary>
    /// Buys the next stage with cash and delivers it at once by passing a zero delivery duration.
    /// Ability unlocks are then checked after the APS update, and a trail effect runs from the
    /// part's rank to the current rank. This path has no tutorial handling.
    /// </summary>
    private void PartGoldUpgradePressed(IUIObject obj)
    {
        if (Debug.isDebugBuild) Debug.Log("PartGoldUpgradePressed");

        int nSelPartIndex = MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
        COwnedPart partInfo = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, nSelPartIndex);
        COwnedPartUpgrade upgradePartInfo = partInfo.m_lOwnedPartUpgradesInfo[nSelPartIndex];
        CPart partAssetInfo = CRobotsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, upgradePartInfo.m_eCurrLeague);
        CUpgrade nextUpgradeInfo = partAssetInfo.m_dictUpgrades[((eUpgradeStage)(upgradePartInfo.m_iUpgradeStage + 1)).ToString().ToLower()];

        // The cash balance is cast to int and compared with the cash price; equal amounts succeed.
        if ((int)SecureData.UserData.Instance.Balance.Cash >= nextUpgradeInfo.m_objPrice.Cash)
        {
            COwnedPartsInfo.Instance.UpgradePart(partInfo.m_sRobotName, selectedPart, nSelPartIndex, 0);

            SecureData.UserData.Instance.Balance.SubtractCash(nextUpgradeInfo.m_objPrice.Cash);

            if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
            {
                Dictionary<string, long> conversionMap = new Dictionary<string, long>();
                conversionMap.Add("PART_GOLD_UPGRADE", -1);
                conversionMap.Add("GOLD_COINS_SINK", -(nextUpgradeInfo.m_objPrice.Cash));
                RGGameOfWhalesManager.Converting("PART_GOLD_UPGRADE", conversionMap);
            }

            m_objMainControllerHandle.UpdateUserDataOnScreen();
            UpgradeRobot.UpdateAps();

            // Runs after UpdateAps and before RefreshScreen, so it sees the recomputed APS.
            CheckAbilityUnlock();

            RefreshScreen();

            COwnedPart upgradedPartInfo = COwnedPartsInfo.Instance.GetPartInfo(partInfo.m_sRobotName, selectedPart, nSelPartIndex);
            string robot_name = "Custom_" + UpgradeRobot.CustomRobotData.CustomRobotSlot;
            string currProgress = ";R" + (((int)Tournament.Instance.CurrentProgressedTier) + 1).ToString()
                + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex;

            int rank = UpgradeRobot.CustomRobotData.CustomRobotHPS.Rank;
            eLeague league = (upgradedPartInfo).m_lOwnedPartUpgradesInfo[nSelPartIndex].m_eCurrLeague;
            int upgradeCount = UpgradeRobot.GetUpgradeCount();
            int module_num = (upgradedPartInfo).m_lOwnedPartUpgradesInfo[nSelPartIndex].m_iUpgradeStage;

            ShowStartTrailEffect(part_rank.transform.position, m_objCurrentRank.transform.position);

            if (module_num == 1)
                Achievement.Instance.Submit_WeldDone(AchievementCallBACK);
            if (league == eLeague.BRONZE && module_num == 3)
                Achievement.instance.Submit_BronzeAge(AchievementCallBACK);
            if (league == eLeague.BRONZE)
            {
                if (module_num == 7 || module_num == 8)
                {
                    Achievement.instance.Submit_BronzeMedal(AchievementCallBACK);
                }
            }

            if (Globals.gRGAEnable)
            {
                string szPrevScreenName = m_objMainControllerHandle.PreviousScreenName;
                if (Globals.Equals(szPrevScreenName, "none") && !Globals.IsPushPopScreenListEmpty())
                {
                    Globals.ScreenBackInfo scrBackinfo = Globals.GetScreenBackInfo();
                    szPrevScreenName = scrBackinfo.m_PreviousScreen;
                }

                // Uses the same event layout as the coin purchase, tagged "3", with the cash price
                // and the remaining cash.
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Upgrade", selectedPart + currProgress
                            + ";" + robot_name + ";" + rank.ToString()
                            + ";Stage_" + module_num.ToString()
                            + ";" + (UpgradeRobot.GetUpgradeCount()).ToString()
                            + ";" + league
                            + ";" + upgradeCount
                            + ";" + selectedPart + ";" + szPrevScreenName + ";sink", "3", nextUpgradeInfo.m_objPrice.Cash.ToString(),
                            SecureData.UserData.Instance.Balance.Cash.ToString());
            }
        }
        else
        {
            if (Debug.isDebugBuild) Debug.Log("No cash");
            // The cash shortfall is passed to the cash store popup.
            ShowInsufficientPopup(nextUpgradeInfo.m_objPrice.Cash - (int)SecureData.UserData.Instance.Balance.Cash, eStoreType.CASH);
        }
    }

    /// <summary>
    /// Buys the next stage with coins plus elemental currency, taking the stage's required module
    /// count in that currency. Delivery is timed with the stage's duration, as in the coin
    /// purchase.
    /// </summary>
    private void PartModulePlusSilverUpgradePressed(IUIObject obj)
    {
        if (Debug.isDebugBuild) Debug.Log("PartModuleUpgradePressed");

        int nSelPartIndex = MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
        COwnedPart partInfo = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, nSelPartIndex);
        COwnedPartUpgrade upgradePartInfo = partInfo.m_lOwnedPartUpgradesInfo[nSelPartIndex];
        CPart partAssetInfo = CRobotsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, upgradePartInfo.m_eCurrLeague);
        CUpgrade nextUpgradeInfo = partAssetInfo.m_dictUpgrades[((eUpgradeStage)(upgradePartInfo.m_iUpgradeStage + 1)).ToString().ToLower()];
        // Both currencies must cover the cost. The elemental currency is the element the robot's
        // parts already carry, as returned by IsAnyPartElement.
        if ((int)SecureData.UserData.Instance.Balance.Coins >= nextUpgradeInfo.m_objPrice.Coins
                && SecureData.UserData.Instance.Balance.GetElementalCurrency(UpgradeRobot.CustomRobotData.IsAnyPartElement()) >= nextUpgradeInfo.m_iReqModules)
        {
            // UpgradePart runs first, and the elemental currency and coins are deducted
            // afterwards.
            COwnedPartsInfo.Instance.UpgradePart(partInfo.m_sRobotName, selectedPart, nSelPartIndex, nextUpgradeInfo.m_lDeliveryDuration);

            SecureData.UserData.Instance.Balance.SubtractElementalCurrency(UpgradeRobot.CustomRobotData.IsAnyPartElement(), nextUpgradeInfo.m_iReqModules);
            SecureData.UserData.Instance.Balance.SubtractCoins(nextUpgradeInfo.m_objPrice.Coins);

            if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
            {
                Dictionary<string, long> conversionMap = new Dictionary<string, long>();
                conversionMap.Add("PART_MODULE_SILVER_UPGRADE", -1);
                conversionMap.Add("SILVER_COINS_SINK", -(nextUpgradeInfo.m_objPrice.Coins));
                RGGameOfWhalesManager.Converting("PART_MODULE_SILVER_UPGRADE", conversionMap);
            }


            // Analytics is sent before the screen refresh. Two events record the same upgrade: one
            // for the coin sink, tagged "1", and one for the elemental sink, tagged with that
            // element's id and carrying its remaining balance.
            if (Globals.gRGAEnable)
            {
                COwnedPart upgradedPartInfo = COwnedPartsInfo.Instance.GetPartInfo(partInfo.m_sRobotName, selectedPart, nSelPartIndex);
                string robot_name = "Custom_" + UpgradeRobot.CustomRobotData.CustomRobotSlot;
                string currProgress = ";R" + (((int)Tournament.Instance.CurrentProgressedTier) + 1).ToString()
                    + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex;

                int rank = UpgradeRobot.CustomRobotData.CustomRobotHPS.Rank;
                eLeague league = (upgradedPartInfo).m_lOwnedPartUpgradesInfo[nSelPartIndex].m_eCurrLeague;
                int upgradeCount = UpgradeRobot.GetUpgradeCount();
                string szPrevScreenName = m_objMainControllerHandle.PreviousScreenName;
                eElement elementalCurrency = UpgradeRobot.CustomRobotData.IsAnyPartElement();
                string eventId = Globals.GetElementRGAId(elementalCurrency);
                if(Globals.Equals(szPrevScreenName, "none") && !Globals.IsPushPopScreenListEmpty())
                {
                    Globals.ScreenBackInfo scrBackinfo = Globals.GetScreenBackInfo();
                    szPrevScreenName = scrBackinfo.m_PreviousScreen;
                }

                RalletecMobileAnalyticsManager.getInstance().SendEvent("Upgrade", selectedPart + currProgress
                            + ";" + robot_name + ";" + rank.ToString()
                            + ";Stage_" + league.ToString()
                            + ";" + (UpgradeRobot.GetUpgradeCount()).ToString()
                            + ";" + league
                            + ";" + upgradeCount
                            + ";" + selectedPart + ";" + szPrevScreenName + ";sink", "1", nextUpgradeInfo.m_objPrice.Coins.ToString(),
                                    SecureData.UserData.Instance.Balance.Coins.ToString());

                RalletecMobileAnalyticsManager.getInstance().SendEvent("Upgrade", selectedPart + currProgress
                            + ";" + robot_name + ";" + rank.ToString()
                            + ";Stage_" + league.ToString()
                            + ";" + (UpgradeRobot.GetUpgradeCount()).ToString()
                            + ";" + league
                            + ";" + upgradeCount
                            + ";" + selectedPart + ";" + szPrevScreenName + ";sink", eventId, nextUpgradeInfo.m_iReqModules.ToString(),
                                    SecureData.UserData.Instance.Balance.GetElementalCurrency(elementalCurrency).ToString());
            }

            // The balance display, APS and panel are refreshed last, after currencies are
            // deducted.
            m_objMainControllerHandle.UpdateUserDataOnScreen();
            UpgradeRobot.UpdateAps();

            RefreshScreen();
        }
        else
        {
            // Modules are checked first, so when both currencies are short the module notice is
            // shown rather than the coin store.
            if (SecureData.UserData.Instance.Balance.GetElementalCurrency(UpgradeRobot.CustomRobotData.IsAnyPartElement()) < nextUpgradeInfo.m_iReqModules)
            {
                // A plain OK notice whose handler plays the tap sound and closes the popup.
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("insufficient_modules_text"), delegate(IUIObject callback)
                {
                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                    ClosePopUpMessage();
                });
            }
            else
            {
                ShowInsufficientPopup(nextUpgradeInfo.m_objPrice.Coins - (int)SecureData.UserData.Instance.Balance.Coins, eStoreType.COIN);
            }
        }
    }
}
