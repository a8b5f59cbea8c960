/*
 * Runs the robot-upgrade tutorial on this screen and handles the insufficient-funds popup buttons.
 * ShowNewUpgradeTutorial reads the shared Globals.CurrTutorialState and sets the screen up for
 * that step, using the part_* widgets when UpgradeRobot.IsCustomRobot is true and the legend_*
 * widgets otherwise. CallbackTapToContinue moves the shared state one step forward and then calls
 * ShowNewUpgradeTutorial again, so the state must always be set before the display method runs.
 * During the free-cash step the player is given the next upgrade's coin price and its
 * instant-delivery cash once, guarded by Globals.bIsFirstUpgradeCashGiven. The pricing methods
 * only keep the section-active flags up to date.
 */
using UnityEngine;

public partial class NewUpgradeScreen : PopupMessageScreen, IScreen
{
	#region Pricing Methods
	/// <summary>
	/// Sets the flag, plays the menu transition sound, reads the selected robot's rank and then
	/// fills in the status area.
	/// </summary>
	private void ShowPricingSection()
	{
		// Other code reads this flag to know whether the pricing section is open, so it is set
		// before the status is filled in.
		bIsPricingSectionActive = true;
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Menu_Transition);

		int iRank = SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank;
		ShowStatusOnPricingSection();
	}

	/// <summary>
	/// Only clears the active flag. Nothing in this method hides any visuals.
	/// </summary>
	private void HidePricingSection()
	{
		bIsPricingSectionActive = false;
	}

	

	
	private void ShowStatusOnPricingSection()
	{
	
	}

	
	private void ShowTagOnPricingSection()
	{
		
	}
	#endregion Pricing Methods

	#region FullPricingMethods

	/// <summary>
	/// Clears the full-upgrade pricing flag. This is the only state this method changes.
	/// </summary>
	private void HideFullUpgradePricingSection()
	{
		
		bIsFullUpgradePricingSectionActive = false;
	}

	/// <summary>
	/// Button handler for the "get more cash" popup. It picks the action from the name of the
	/// tapped object, and any name other than the two handled ones does nothing.
	/// </summary>
	private void CallBackGetMoreCash(IUIObject obj)
	{
		switch (obj.name)
		{
			// Confirm path: the popup closes first, then the store opens.
			case "yes_button":
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
				ClosePopUpMessage();
				// The in-app screen is set to the cash selector before OpenStore runs, so the
				// store is already pointed at cash when it opens.
				Globals.gInAppScreen = eInAppScreen.cash_selector;
				this.m_objMainControllerHandle.OpenStore();
				break;
			// Decline path: the popup closes and an ad or offer placement is requested under the
			// insufficient-funds key.
			case "no_button":
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
				ClosePopUpMessage();
			
				Globals.CallPlacement("insufficient_fund_pop_up_1");
				break;
			default:
				break;
		}
	}
	
	private void ShowTagOnFullUpgradePricingSection()
	{
	}
	#endregion FullPricingMethods

    #region Tutorial Methods

    /// <summary>
    /// Shows the UI for the current tutorial step. Each case turns widgets on or off, points an
    /// arrow, and sets the narrator text key. The UPGRADE_INTRO case moves straight on to
    /// UPGRADE_RANK_INFO and calls this method again, so a single call can show two steps.
    /// </summary>
    private void ShowNewUpgradeTutorial()
    {
        // The intro panel is hidden on every call, so no step shows it again after the intro.
        m_transTutorialIntro.gameObject.SetActive(false);
        // The tap-to-continue text is cleared first. Only the rank-info, critical and special-move
        // steps write it back, so the free-cash, skip-wait and map steps show no prompt.
        m_objCommonTapToContText.Text = string.Empty;

        switch (Globals.CurrTutorialState)
        {
            // The intro step has no display of its own. It sends the start event, moves the state
            // on and shows rank info straight away.
            case eTutorialStates.UPGRADE_INTRO:
                
                if (Globals.gRGAEnable)
                {
                  // For example, with CurrentProgressedTier 0 and fight index 3 the action sent is
                  // "FTUE_2_Start;R1_Fight_3;;;;;;;;;", because the tier is shown one higher than
                  // its stored value.
                  RalletecMobileAnalyticsManager.getInstance().SendEvent("FTUE_Upgrade", "FTUE_2_Start"
                  + ";R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex +";;;;;;;;;", string.Empty, string.Empty, string.Empty);   
                }
                    
                    
                
                // The state has to change before the call on the next line; otherwise the call
                // would come back into this same case again.
                Globals.CurrTutorialState = eTutorialStates.UPGRADE_RANK_INFO;
                ShowNewUpgradeTutorial();
                break;

            // Rank-info step. The overlay and the tap prompt are shown, and all pricing, timer and
            // arrow widgets are hidden so the player sees only the rank explanation.
            case eTutorialStates.UPGRADE_RANK_INFO:
                // A custom robot also hides its part panel and shows the popup's own arrow. The
                // legend branch hides that arrow and keeps its panel visible.
                if (UpgradeRobot.IsCustomRobot)
                {
                    m_transPartPanel.gameObject.SetActive(false);
                    m_goSpecialGrp.gameObject.SetActive(false);
                    m_objProjRank.gameObject.SetActive(false);
                    m_btnInfo.gameObject.SetActive(false);

                    part_fullUpgrade_pricing.gameObject.SetActive(false);
                    part_gold_upgrade.gameObject.SetActive(false);
                    part_time_countdown.gameObject.SetActive(false);
                    part_time_text.gameObject.SetActive(false);
                    part_buy_arrow.gameObject.SetActive(false);
                    part_skip_arrow.gameObject.SetActive(false);
                    part_silver_upgrade.gameObject.SetActive(false);
                    part_del_time_text.gameObject.SetActive(false);
                    part_or_text.gameObject.SetActive(false);
					// Selection controls 1 to 5 are turned off and index 0 is left alone, so only
					// the first selection stays usable. The special-move and map steps later turn
					// all six back on.
					for(int i=1;i<6;i++)
					{
						m_seletion[i].controlIsEnabled = false;	
					}
                    m_transOverlayBg.gameObject.SetActive(true);
                    m_objCommonTapToContText.Text = BaseScreen.GetValueText("tap_to_continue");

                    m_transTutorialCommonPopup.gameObject.SetActive(true);
                    // The popup arrow is looked up by child name each time it is used.
                    Utility.FindTransform(m_transTutorialCommonPopup, "tutorial_arrow").gameObject.SetActive(true);
                    // Remove is called on the arrow transform before LoopY. Every looping arrow in
                    // this method uses the same pair, so coming back into a step registers its
                    // loop again from the start.
                    m_objMainControllerHandle.obj_MoveSystem.Remove(Utility.FindTransform(m_transTutorialCommonPopup, "tutorial_arrow").gameObject.transform, false);
                    m_objMainControllerHandle.obj_MoveSystem.LoopY(Utility.FindTransform(m_transTutorialCommonPopup, "tutorial_arrow").gameObject.transform, 0.15f, 0.13f, 0, null);

                    Utility.FindTransform(m_transTutorialCommonPopup, "tut_narrator_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("tut_upgrade_rank_info_byor");
		
					
					// For French, the narrator text's font size is adjusted through
					// SetTextFontSize with the key and the value 1.
					if(BaseScreen.m_eSelectedLanguage == eLangauges.French)
					{
						SetTextFontSize(Utility.FindTransform(m_transTutorialCommonPopup , "tut_narrator_text").GetComponent<SpriteText>() , "tut_upgrade_rank_info" ,  1);
					}
                   
                }
                else
                {
                    // The legend path leaves m_transPartPanel and the selection controls
                    // untouched. It only hides the special group, the projected rank, the info
                    // button and its own pricing widgets.
                    m_goSpecialGrp.gameObject.SetActive(false);
                    m_objProjRank.gameObject.SetActive(false);
                    m_btnInfo.gameObject.SetActive(false);
                    legend_fullUpgrade_pricing.gameObject.SetActive(false);
                    legend_gold_upgrade.gameObject.SetActive(false);
                    legend_time_countdown.gameObject.SetActive(false);
                    legend_time_text.gameObject.SetActive(false);
                    legend_buy_arrow.gameObject.SetActive(false);
                    legend_skip_arrow.gameObject.SetActive(false);
                    legend_silver_upgrade.gameObject.SetActive(false);
                    legend_del_time_text.gameObject.SetActive(false);
                    legend_or_text.gameObject.SetActive(false);
                    // The legend layout never shows the popup arrow in this step.
                    Utility.FindTransform(m_transTutorialCommonPopup, "tutorial_arrow").gameObject.SetActive(false);

                    m_transOverlayBg.gameObject.SetActive(true);
                    m_objCommonTapToContText.Text = BaseScreen.GetValueText("tap_to_continue");

                    m_transTutorialCommonPopup.gameObject.SetActive(true);
                    Utility.FindTransform(m_transTutorialCommonPopup, "tut_narrator_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("tut_upgrade_rank_info");
		     
					
					
					if(BaseScreen.m_eSelectedLanguage == eLangauges.French)
					{
						SetTextFontSize(Utility.FindTransform(m_transTutorialCommonPopup , "tut_narrator_text").GetComponent<SpriteText>() , "tut_upgrade_rank_info" ,  1);
					}

                }
                break;

            // Critical-upgrade step. For a custom robot the part panel, special group and
            // projected rank come back into view, while every price, timer and arrow widget stays
            // hidden under the overlay.
            case eTutorialStates.UPGRADE_CRITICAL:
                if (UpgradeRobot.IsCustomRobot)
                {
                    m_transPartPanel.gameObject.SetActive(true);
                    m_goSpecialGrp.gameObject.SetActive(true);
                    m_objProjRank.gameObject.SetActive(true);
                    m_btnInfo.gameObject.SetActive(false);
					
                    part_fullUpgrade_pricing.gameObject.SetActive(false);

                    part_time_countdown.gameObject.SetActive(false);
                    part_time_text.gameObject.SetActive(false);
                    part_buy_arrow.gameObject.SetActive(false);
                    part_skip_arrow.gameObject.SetActive(false);
                    part_silver_upgrade.gameObject.SetActive(false);
                    part_del_time_text.gameObject.SetActive(false);
                    part_or_text.gameObject.SetActive(false);
                    part_gold_upgrade.gameObject.SetActive(false);
					// Only selection control 0 stays usable during this step.
					for(int i=1;i<6;i++)
					{
						m_seletion[i].controlIsEnabled = false;	
					}
                    m_transOverlayBg.gameObject.SetActive(true);
                    m_objCommonTapToContText.Text = BaseScreen.GetValueText("tap_to_continue");

                    m_transTutorialCommonPopup.gameObject.SetActive(true);
                    Utility.FindTransform(m_transTutorialCommonPopup, "tutorial_arrow").gameObject.SetActive(false);
                    Utility.FindTransform(m_transTutorialCommonPopup, "tut_narrator_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("tut_upgrade_critical");

                }
                else
                {
                    // The legend branch turns off its price and arrow widgets but does not touch
                    // the special group or the projected rank, so they keep whatever state the
                    // earlier step gave them.
                    m_btnInfo.gameObject.SetActive(false);
                    legend_fullUpgrade_pricing.gameObject.SetActive(false);
                    legend_time_countdown.gameObject.SetActive(false);
                    legend_time_text.gameObject.SetActive(false);
                    legend_gold_upgrade.gameObject.SetActive(false);
                    legend_buy_arrow.gameObject.SetActive(false);
                    legend_skip_arrow.gameObject.SetActive(false);
                    legend_silver_upgrade.gameObject.SetActive(false);
                    legend_del_time_text.gameObject.SetActive(false);
                    legend_or_text.gameObject.SetActive(false);

                    m_transOverlayBg.gameObject.SetActive(true);
                    m_objCommonTapToContText.Text = BaseScreen.GetValueText("tap_to_continue");

                    m_transTutorialCommonPopup.gameObject.SetActive(true);
                    Utility.FindTransform(m_transTutorialCommonPopup, "tutorial_arrow").gameObject.SetActive(false);
                    Utility.FindTransform(m_transTutorialCommonPopup, "tut_narrator_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("tut_upgrade_critical");

                }
                break;

            // Free-cash step. The tutorial popup is hidden, a buy arrow points at the silver
            // price, and the first time through the player is credited the upgrade's coin price
            // and its instant-delivery cash.
            case eTutorialStates.UPGRADE_CRITICAL_FREE_CASH:
                if (UpgradeRobot.IsCustomRobot)
                {
                    m_transPartPanel.gameObject.SetActive(true);
                    m_goSpecialGrp.gameObject.SetActive(true);
                    m_objProjRank.gameObject.SetActive(true);
                    m_btnInfo.gameObject.SetActive(false);
					
                    part_fullUpgrade_pricing.gameObject.SetActive(false);

                    part_time_countdown.gameObject.SetActive(false);
                    part_time_text.gameObject.SetActive(false);
                    part_gold_upgrade.gameObject.SetActive(false);
                    // The buy arrow loops along X, while the rank and skip arrows loop along Y.
                    part_buy_arrow.gameObject.SetActive(true);
                    m_objMainControllerHandle.obj_MoveSystem.Remove(part_buy_arrow.transform, false);
                    m_objMainControllerHandle.obj_MoveSystem.LoopX(part_buy_arrow.transform, 0.15f, 0.13f, 0, null);
                    part_skip_arrow.gameObject.SetActive(false);
                    part_silver_upgrade.gameObject.SetActive(true);
                    // Both amounts start at zero and are then replaced with the price of the next
                    // upgrade stage of the selected part.
                    int iCoins = 0;
                    int iGoldCoins = 0;
                    // The slot index stored for the selected part is used twice: once to look up
                    // the owned part, and once to index that part's list of upgrade entries.
                    int partIndex = MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
                    COwnedPart eachOwnedPart = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, partIndex);
                    COwnedPartUpgrade eachOwnedPartUpgrade = eachOwnedPart.m_lOwnedPartUpgradesInfo[partIndex];

                    // The catalogue entry for the part is looked up at the league of that upgrade
                    // entry, so the prices follow the part's current league.
                    CPart partInfo = CRobotsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, eachOwnedPartUpgrade.m_eCurrLeague);

                    // The dictionary key is the lower-cased name of the next stage. For example,
                    // if m_iUpgradeStage is 2, the key is the lower-case name of eUpgradeStage
                    // value 3. A missing key would throw here.
                    CUpgrade upgrade = partInfo.m_dictUpgrades[((eUpgradeStage)(eachOwnedPartUpgrade.m_iUpgradeStage + 1)).ToString().ToLower()];
                    iCoins = upgrade.m_objPrice.Coins;
                    iGoldCoins = upgrade.m_iCashForInstDelivery;

                    // The label shows the silver symbol, a space and the coin price. For example,
                    // a price of 500 shows as the symbol followed by " 500".
                    part_silver_upgrade.Text = Globals.SILVER_SYMBOL + " " + iCoins.ToString();
                    part_del_time_text.gameObject.SetActive(false);
                    part_or_text.gameObject.SetActive(false);
					for(int i=1;i<6;i++)
					{
						m_seletion[i].controlIsEnabled = false;	
					}
                    // The popup is hidden but its narrator text is still set, so the text is ready
                    // if the popup is shown again.
                    m_transTutorialCommonPopup.gameObject.SetActive(false);
                    Utility.FindTransform(m_transTutorialCommonPopup, "tutorial_arrow").gameObject.SetActive(false);
                    Utility.FindTransform(m_transTutorialCommonPopup, "tut_narrator_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("tut_upgrade_critical_free_cash");

                    // This flag makes the grant happen once. It is set only after both balances
                    // have been credited, so coming back into this step pays nothing more.
                    if (!Globals.bIsFirstUpgradeCashGiven)
                    {
                        // Before each credit, a conversion event is recorded with
                        // UPGRADE_FTUE_SKIP_TIME set to -1 and the amount given as the gold or
                        // silver source.
                        if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                        {
                            System.Collections.Generic.Dictionary<string, long> miscGOWValueType = new System.Collections.Generic.Dictionary<string, long>();
                            miscGOWValueType.Add("UPGRADE_FTUE_SKIP_TIME", -1);
                            miscGOWValueType.Add("GOLD_COINS_SOURCE", (long)iGoldCoins);
                            RGGameOfWhalesManager.Converting("UPGRADE_FTUE_SKIP_TIME", miscGOWValueType);
                        }
                        // Cash (gold) is credited before coins (silver). Each credit has its own
                        // conversion call just before it.
                        SecureData.UserData.Instance.Balance.AddCash(iGoldCoins);

                        if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                        {
                            System.Collections.Generic.Dictionary<string, long> miscGOWValueType = new System.Collections.Generic.Dictionary<string, long>();
                            miscGOWValueType.Add("UPGRADE_FTUE_SKIP_TIME", -1);
                            miscGOWValueType.Add("SILVER_COINS_SOURCE", (long)iCoins);
                            RGGameOfWhalesManager.Converting("UPGRADE_FTUE_SKIP_TIME", miscGOWValueType);
                        }
                        SecureData.UserData.Instance.Balance.AddCoins(iCoins);
                        Globals.bIsFirstUpgradeCashGiven = true;
                        // The on-screen balances are refreshed after both credits, so they show
                        // the new totals.
                        m_objMainControllerHandle.UpdateUserDataOnScreen();
                        if (Globals.gRGAEnable)
                        {
                          // The progress tag has the form ";R<tier+1>_Fight_<index>"; with tier 1
                          // and fight 2 it reads ";R2_Fight_2".
                          string stageProgressData =  ";R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex;
						  // Two source events are sent, marked "1" for coins and "3" for cash.
						  // Each carries the amount given and the balance after the credit.
						  RalletecMobileAnalyticsManager.getInstance().SendEvent("FTUE_Upgrade", "Add_Source_FTUE" + stageProgressData + ";;;;;;;;;Source","1", iCoins.ToString(),SecureData.UserData.Instance.Balance.Coins.ToString());
                          RalletecMobileAnalyticsManager.getInstance().SendEvent("FTUE_Upgrade", "Add_Source_FTUE" + stageProgressData + ";;;;;;;;;Source", "3", iGoldCoins.ToString(),SecureData.UserData.Instance.Balance.Cash.ToString() );                     
                        }
                        
                    }

                }
                else
                {
                    // Legend version of the free-cash step. It reads its price from the owned
                    // robot rather than from a part, then grants the amounts under the same
                    // once-only flag.
                    m_btnInfo.gameObject.SetActive(false);
                    legend_fullUpgrade_pricing.gameObject.SetActive(false);
                    legend_time_countdown.gameObject.SetActive(false);
                    legend_time_text.gameObject.SetActive(false);
                    legend_buy_arrow.gameObject.SetActive(true);
                    m_objMainControllerHandle.obj_MoveSystem.Remove(legend_buy_arrow.transform, false);
                    m_objMainControllerHandle.obj_MoveSystem.LoopX(legend_buy_arrow.transform, 0.15f, 0.13f, 0, null);
                    legend_skip_arrow.gameObject.SetActive(false);
                    legend_gold_upgrade.gameObject.SetActive(false);
                    legend_silver_upgrade.gameObject.SetActive(true);
                    int iCoins = 0;
                    int iGoldCoins = 0;
                    // The owned robot is found by name, and the catalogue robot is then looked up
                    // at that owned robot's current league.
                    COwnedRobot ownedRobot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName);

                    CRobot robotInfo = CRobotsInfo.Instance.GetRobotInfo(ownedRobot.m_sRobotName, ownedRobot.m_eCurrLeague);

                    // The same next-stage key is built as in the part branch, but from the robot's
                    // own m_iUpgradeStage.
                    CUpgrade upgrade = robotInfo.m_dictUpgrades[((eUpgradeStage)(ownedRobot.m_iUpgradeStage + 1)).ToString().ToLower()];
                    iCoins = upgrade.m_objPrice.Coins;
                    iGoldCoins = upgrade.m_iCashForInstDelivery;

                    // The price is written to legend_silver_upgrade_value, not to the silver
                    // button itself.
                    legend_silver_upgrade_value.Text = Globals.SILVER_SYMBOL + " " + iCoins;
                    legend_del_time_text.gameObject.SetActive(false);
                    legend_or_text.gameObject.SetActive(false);
                    m_transTutorialCommonPopup.gameObject.SetActive(false);
                    Utility.FindTransform(m_transTutorialCommonPopup, "tutorial_arrow").gameObject.SetActive(false);
                    Utility.FindTransform(m_transTutorialCommonPopup, "tut_narrator_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("tut_upgrade_critical_free_cash");

                    if (!Globals.bIsFirstUpgradeCashGiven)
                    {
                        if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                        {
                            System.Collections.Generic.Dictionary<string, long> miscGOWValueType = new System.Collections.Generic.Dictionary<string, long>();
                            miscGOWValueType.Add("UPGRADE_FTUE_SKIP_TIME", -1);
                            miscGOWValueType.Add("GOLD_COINS_SOURCE", (long)iGoldCoins);
                            RGGameOfWhalesManager.Converting("UPGRADE_FTUE_SKIP_TIME", miscGOWValueType);
                        }
                        SecureData.UserData.Instance.Balance.AddCash(iGoldCoins);

                        if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                        {
                            System.Collections.Generic.Dictionary<string, long> miscGOWValueType = new System.Collections.Generic.Dictionary<string, long>();
                            miscGOWValueType.Add("UPGRADE_FTUE_SKIP_TIME", -1);
                            miscGOWValueType.Add("SILVER_COINS_SOURCE", (long)iCoins);
                            RGGameOfWhalesManager.Converting("UPGRADE_FTUE_SKIP_TIME", miscGOWValueType);
                        }
                        SecureData.UserData.Instance.Balance.AddCoins(iCoins);
                        // The flag is shared across the whole game, so a grant made in either
                        // branch blocks the other one too.
                        Globals.bIsFirstUpgradeCashGiven = true;
                        m_objMainControllerHandle.UpdateUserDataOnScreen();

                        if (Globals.gRGAEnable)
                        {
                            string stageProgressData =  ";R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex;
						    RalletecMobileAnalyticsManager.getInstance().SendEvent("FTUE_Upgrade", "Add_Source_FTUE" + stageProgressData + ";;;;;;;;;Source","1",  iCoins.ToString(),SecureData.UserData.Instance.Balance.Coins.ToString());
                            RalletecMobileAnalyticsManager.getInstance().SendEvent("FTUE_Upgrade", "Add_Source_FTUE" + stageProgressData + ";;;;;;;;;Source", "3", iGoldCoins.ToString(),SecureData.UserData.Instance.Balance.Cash.ToString() );   
                        }
                    }

                }
                break;

            // Skip-wait step. The selected upgrade is marked as pending delivery so a timer shows,
            // and the skip arrow points at the gold skip option.
            case eTutorialStates.UPGRADE_SKIP_WAIT_TIME:
                if (UpgradeRobot.IsCustomRobot)
                {
                    int partIndex = MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
                    COwnedPart eachOwnedPart = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, partIndex);
                    // The status is set to PENDING before UpdatePartPanel runs, so the refreshed
                    // panel shows the pending upgrade.
                    eachOwnedPart.m_lOwnedPartUpgradesInfo[partIndex].m_eStatus = eDeliveryStatus.PENDING;

                    UpdatePartPanel();

                    m_transPartPanel.gameObject.SetActive(true);
                    m_goSpecialGrp.gameObject.SetActive(false);
                    m_objProjRank.gameObject.SetActive(true);
                    m_btnInfo.gameObject.SetActive(false);
					
					
                    part_fullUpgrade_pricing.gameObject.SetActive(false);

                    part_time_countdown.gameObject.SetActive(true);
                    // The countdown label shows the localized timer text instead of a live time.
                    part_time_countdown.Text = BaseScreen.GetValueText("timer_text");
                    part_time_text.gameObject.SetActive(true);
                    part_silver_upgrade.gameObject.SetActive(false);
                    part_del_time_text.gameObject.SetActive(false);
                    part_or_text.gameObject.SetActive(false);

                    part_buy_arrow.gameObject.SetActive(false);
                    // The gold skip button is turned on here, and the skip arrow loops along Y
                    // next to it.
                    part_gold_skip.gameObject.SetActive(true);
                    part_skip_arrow.gameObject.SetActive(true);
                    m_objMainControllerHandle.obj_MoveSystem.Remove(part_skip_arrow.transform, false);
                    m_objMainControllerHandle.obj_MoveSystem.LoopY(part_skip_arrow.transform, 0.15f, 0.13f, 0, null);
					for(int i=1;i<6;i++)
					{
						m_seletion[i].controlIsEnabled = false;	
					}
                    m_transTutorialCommonPopup.gameObject.SetActive(true);
                    Utility.FindTransform(m_transTutorialCommonPopup, "tutorial_arrow").gameObject.SetActive(false);
                    Utility.FindTransform(m_transTutorialCommonPopup, "tut_narrator_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("tut_upgrade_skip_wait_time");
                }
                else
                {
                    // The legend branch marks the whole owned robot as pending, then refreshes the
                    // legend panel before changing its widgets.
                    COwnedRobot robot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName);
                    robot.m_eStatus = eDeliveryStatus.PENDING;
                    UpdateLegendPanel();

                    m_btnInfo.gameObject.SetActive(false);
                    legend_fullUpgrade_pricing.gameObject.SetActive(false);
                    legend_time_countdown.gameObject.SetActive(true);
                    legend_time_countdown.Text = BaseScreen.GetValueText("timer_text");
                    legend_time_text.gameObject.SetActive(true);
                    legend_silver_upgrade.gameObject.SetActive(false);
                    legend_del_time_text.gameObject.SetActive(false);
                    legend_or_text.gameObject.SetActive(false);


                    legend_buy_arrow.gameObject.SetActive(false);
                    // This branch does not touch the selection controls, the special group or the
                    // projected rank.
                    legend_gold_skip.gameObject.SetActive(true);
                    legend_skip_arrow.gameObject.SetActive(true);
                    m_objMainControllerHandle.obj_MoveSystem.Remove(legend_skip_arrow.transform, false);
                    m_objMainControllerHandle.obj_MoveSystem.LoopY(legend_skip_arrow.transform, 0.15f, 0.13f, 0, null);

                    m_transTutorialCommonPopup.gameObject.SetActive(true);
                    Utility.FindTransform(m_transTutorialCommonPopup, "tutorial_arrow").gameObject.SetActive(false);
                    Utility.FindTransform(m_transTutorialCommonPopup, "tut_narrator_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("tut_upgrade_skip_wait_time");

                }

                break;

            // Special-move step. All pricing and timer widgets come back, both arrows are hidden,
            // and an indicator loops along X to point at the special move.
            case eTutorialStates.UPGRADE_SPECIAL_MOVE_INFO:
                if (UpgradeRobot.IsCustomRobot)
                {
                    m_goSpecialGrp.gameObject.SetActive(true);
                    part_fullUpgrade_pricing.gameObject.SetActive(true);

                    part_time_countdown.gameObject.SetActive(true);
                    part_time_text.gameObject.SetActive(true);
                    part_silver_upgrade.gameObject.SetActive(true);
                    part_del_time_text.gameObject.SetActive(true);
                    part_or_text.gameObject.SetActive(true);

                    part_buy_arrow.gameObject.SetActive(false);
                    part_skip_arrow.gameObject.SetActive(false);
					// This loop starts at 0, so all six selection controls are turned back on,
					// including the ones turned off in earlier steps.
					for(int i=0;i<6;i++)
					{
						m_seletion[i].controlIsEnabled = true;	
					}
                }
                else
                {
                    m_goSpecialGrp.gameObject.SetActive(true);
                    legend_fullUpgrade_pricing.gameObject.SetActive(true);
                    legend_time_countdown.gameObject.SetActive(true);
                    legend_time_text.gameObject.SetActive(true);
                    legend_silver_upgrade.gameObject.SetActive(true);
                    legend_del_time_text.gameObject.SetActive(true);
                    legend_or_text.gameObject.SetActive(true);


                    legend_buy_arrow.gameObject.SetActive(false);
                    legend_skip_arrow.gameObject.SetActive(false);
                }

                // The overlay and the tap prompt come back, so the player taps again to reach the
                // map step.
                m_transOverlayBg.gameObject.SetActive(true);
                m_objTapToContText.gameObject.SetActive(true);

                m_transTutorialCommonPopup.gameObject.SetActive(true);
                Utility.FindTransform(m_transTutorialCommonPopup, "tutorial_arrow").gameObject.SetActive(false);
                // m_transSP2Indicator uses the same Remove-then-LoopX pair as the arrows. The map
                // step turns it off again.
                m_transSP2Indicator.gameObject.SetActive(true);
                m_objMainControllerHandle.obj_MoveSystem.Remove(m_transSP2Indicator, false);
                m_objMainControllerHandle.obj_MoveSystem.LoopX(m_transSP2Indicator, 0.15f, 0.13f, 0, null);
                Utility.FindTransform(m_transTutorialCommonPopup, "tut_narrator_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("tut_upgrade_sepcial_move_info");
                m_objCommonTapToContText.Text = BaseScreen.GetValueText("tap_to_continue");
                break;

            // Map-progression step. The full pricing layout and the info button are restored, and
            // the overlay, popup and indicator are hidden, which ends the guided part of the
            // screen.
            case eTutorialStates.UPGRADE_MAP_PROGRESSION:
                if (UpgradeRobot.IsCustomRobot)
                {
                    m_goSpecialGrp.gameObject.SetActive(true);
                    m_btnInfo.gameObject.SetActive(true);
                    part_fullUpgrade_pricing.gameObject.SetActive(true);

                    part_time_countdown.gameObject.SetActive(true);
                    part_time_text.gameObject.SetActive(true);
                    part_silver_upgrade.gameObject.SetActive(true);
                    part_del_time_text.gameObject.SetActive(true);
                    part_or_text.gameObject.SetActive(true);

                    part_buy_arrow.gameObject.SetActive(false);
                    part_skip_arrow.gameObject.SetActive(false);
					// All six selection controls are turned on again, in case this step is reached
					// without passing through the special-move step.
					for(int i=0;i<6;i++)
					{
						m_seletion[i].controlIsEnabled = true;	
					}
                }
                else
                {
                    m_btnInfo.gameObject.SetActive(true);
                    legend_fullUpgrade_pricing.gameObject.SetActive(true);
                    legend_time_countdown.gameObject.SetActive(true);
                    legend_time_text.gameObject.SetActive(true);
                    legend_silver_upgrade.gameObject.SetActive(true);
                    legend_del_time_text.gameObject.SetActive(true);
                    legend_or_text.gameObject.SetActive(true);


                    legend_buy_arrow.gameObject.SetActive(false);
                    legend_skip_arrow.gameObject.SetActive(false);
                }

                m_transSP2Indicator.gameObject.SetActive(false);
                m_transOverlayBg.gameObject.SetActive(false);

                m_transTutorialCommonPopup.gameObject.SetActive(false);
                Utility.FindTransform(m_transTutorialCommonPopup, "tutorial_arrow").gameObject.SetActive(false);
                // The narrator key is still set even though the popup was hidden on the line
                // above.
                Utility.FindTransform(m_transTutorialCommonPopup, "tut_narrator_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("tut_upgrade_map_progression");

                break;
        }
    }

    /// <summary>
    /// Tap handler for the tutorial. Each handled state sets its next state, hides what that state
    /// needs hidden, and then calls ShowNewUpgradeTutorial. UPGRADE_SKIP_WAIT_TIME and
    /// UPGRADE_MAP_PROGRESSION fall to the default case and do nothing here.
    /// </summary>
    private void CallbackTapToContinue(IUIObject obj)
    {
        // Every tap logs the current tutorial state at error level.
        Debug.LogError("############## Globals.CurrTutorialState : " + Globals.CurrTutorialState);

        switch (Globals.CurrTutorialState)
        {
            // The intro panel is hidden here as well. The display call then goes on to rank info.
            case eTutorialStates.UPGRADE_INTRO:
                Globals.CurrTutorialState = eTutorialStates.UPGRADE_RANK_INFO;
                m_transTutorialIntro.gameObject.SetActive(false);
                ShowNewUpgradeTutorial();
                break;

            // Rank info moves to critical. The overlay and tap text are hidden before the next
            // step redraws them, and the head-upgrade tap event is sent when analytics is enabled.
            case eTutorialStates.UPGRADE_RANK_INFO:
                Globals.CurrTutorialState = eTutorialStates.UPGRADE_CRITICAL;
                m_transOverlayBg.gameObject.SetActive(false);
                m_objTapToContText.gameObject.SetActive(false);
                if (Globals.gRGAEnable)
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("FTUE_Upgrade", "Tap_Select_Head_Upgrade", string.Empty, string.Empty, string.Empty);
                }
                ShowNewUpgradeTutorial();
                break;

            // Critical moves to free cash. The overlay is hidden because the free-cash display
            // does not turn it off.
            case eTutorialStates.UPGRADE_CRITICAL:
                Globals.CurrTutorialState = eTutorialStates.UPGRADE_CRITICAL_FREE_CASH;
                m_transOverlayBg.gameObject.SetActive(false);
                m_objTapToContText.gameObject.SetActive(false);

                ShowNewUpgradeTutorial();
                break;

            // Free cash moves to skip-wait. The overlay and tap text are hidden because the
            // skip-wait display never turns them on.
            case eTutorialStates.UPGRADE_CRITICAL_FREE_CASH:
                Globals.CurrTutorialState = eTutorialStates.UPGRADE_SKIP_WAIT_TIME;
                m_transOverlayBg.gameObject.SetActive(false);
                m_objTapToContText.gameObject.SetActive(false);
                ShowNewUpgradeTutorial();
                break;

            // Special move moves to map progression. The state is assigned before the display call
            // so that call draws the map step.
            case eTutorialStates.UPGRADE_SPECIAL_MOVE_INFO:
                Globals.CurrTutorialState = eTutorialStates.UPGRADE_MAP_PROGRESSION;
                m_objTapToContText.gameObject.SetActive(true);
                ShowNewUpgradeTutorial();
                // The back button is enabled only after the map step has been drawn.
                m_objMainControllerHandle.EnableBackButton();
                // The completion event needs tutorial mode, enabled analytics, and the state just
                // assigned to compare above UPGRADE_SPECIAL_MOVE_INFO.
                if (Globals.BYORTutorialModeActive && Globals.CurrTutorialState > eTutorialStates.UPGRADE_SPECIAL_MOVE_INFO && Globals.gRGAEnable)
                {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("FTUE_Upgrade", "FTUE_2_Complete"
                    ,string.Empty, string.Empty, string.Empty);                       
                }
                break;

            // Any other state leaves the tutorial as it is.
            default:
                break;
        }
    }

    #endregion
}
