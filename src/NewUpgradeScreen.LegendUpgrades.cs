/*
 * Handles the purchase buttons on the upgrade screen for Legend robots and fills in the panel for
 * one custom-robot part. Each purchase handler follows the same path: it reads the owned robot and
 * its league's robot data, compares the price with the coin or cash balance, and on success
 * applies the change, subtracts the price, reports the currency change, refreshes the screen and
 * sends an analytics event. When the balance is too low it opens the insufficient-funds popup for
 * the shortfall instead. Tutorial state lives in Globals and is advanced or replayed by some
 * handlers. UpdatePartPanel picks one of four states for the selected part, and
 * SetPartUpgradeState lays out the price buttons for the upgrade state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SecureData;
public partial class NewUpgradeScreen : PopupMessageScreen, IScreen
{
	/// <summary>
	/// Buys the next upgrade stage with coins. It passes the stage's delivery duration to
	/// UpgradeRobot, while both gold upgrade paths below pass 0.
	/// </summary>
	void LegendSilverUpgradePressed(IUIObject obj)
	{
	    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

            COwnedRobot owned = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName);
    		CRobot RobotInfo = CRobotsInfo.Instance.GetRobotInfo(owned.m_sRobotName, owned.m_eCurrLeague);

    		// The upgrades table is keyed by the lower-case name of the next eUpgradeStage. A
    		// robot at stage 2 therefore looks up the name of stage value 3. The gold upgrade and
    		// time-skip handlers repeat this lookup.
    		CUpgrade upgrade = RobotInfo.m_dictUpgrades[((eUpgradeStage)(owned.m_iUpgradeStage + 1)).ToString().ToLower()];
    		UnityEngine.Debug.LogError("LegendSilverUpgradePressed : UserData.Instance.Balance.Coins : " + SecureData.UserData.Instance.Balance.Coins + " : sUpgarde.m_objPrice.Coins : " + upgrade.m_objPrice.Coins);

    		// A balance exactly equal to the price is enough. Nothing is applied or charged unless
    		// this check passes.
    		if(SecureData.UserData.Instance.Balance.Coins >= upgrade.m_objPrice.Coins)
    		{
                        COwnedRobotsInfo.Instance.UpgradeRobot (owned.m_sRobotName, upgrade.m_lDeliveryDuration);

        		SecureData.UserData.Instance.Balance.SubtractCoins(upgrade.m_objPrice.Coins);

    			// The currency report counts one purchase as -1 and records the coins spent as a
    			// negative sink amount, under the same event name as the first entry.
    			if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
    			{
    				Dictionary<string, long> dicCurrencyChanges = new Dictionary<string, long>();
    				dicCurrencyChanges.Add("LEGEND_BUY",-1);
    				dicCurrencyChanges.Add("SILVER_COINS_SINK",-upgrade.m_objPrice.Coins);

    				RGGameOfWhalesManager.Converting("LEGEND_BUY", dicCurrencyChanges);
    			}

                // The balance header is updated first, then the robot's APS is recomputed, then
                // the screen is rebuilt. The rank read below for analytics therefore comes from
                // the recomputed APS.
                m_objMainControllerHandle.UpdateUserDataOnScreen();
                UpgradeRobot.UpdateAps();
                RefreshScreen();

        		string sPlanet = "Legend_" + UpgradeRobot.RobotName;

                // The tier is reported one-based. With CurrentProgressedTier 0 and fight index 4,
                // this builds ";R1_Fight_4".
                string sProgTier = ";R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex;
                int sRobotRank = UpgradeRobot.MyAPS.Rank;
                eLeague sLeague = owned.m_eCurrLeague;
                int level = UpgradeRobot.GetUpgradeCount();
                int currstage = owned.m_iUpgradeStage;

        		// During the tutorial step for the first upgrade, the handler moves the tutorial
        		// to the wait-skipping step and shows it again. It sends the tutorial's own event
        		// instead of the regular Upgrade event.
        		if(Globals.BYORTutorialModeActive && Globals.CurrTutorialState == eTutorialStates.UPGRADE_CRITICAL_FREE_CASH)
                {
                    if(Globals.gRGAEnable)
                    {
                        eLeague eRobotLeague = owned.m_eCurrLeague;
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("FTUE_Upgrade", "First_Upgrade_Buy;"+ eRobotLeague + ";"+
                                                                            sPlanet + ";;;;;;;;Sink", "1", upgrade.m_objPrice.Coins.ToString(), 
                                                                            SecureData.UserData.Instance.Balance.Coins.ToString());
                    }
                    Globals.CurrTutorialState = eTutorialStates.UPGRADE_SKIP_WAIT_TIME;
                    // Setting bStopBuyCTA before ShowNewUpgradeTutorial lets the tutorial redraw
                    // with the buy prompt stopped.
                    bStopBuyCTA = true;
                    ShowNewUpgradeTutorial();
                }
				else{
                    if(Globals.gRGAEnable)
                    {
                        // When the controller reports "none" as the previous screen and the
                        // push/pop list has entries, the screen name comes from the saved back
                        // info instead. Every analytics branch in this file repeats this fallback.
                        string sPreviousScreenName = m_objMainControllerHandle.PreviousScreenName;
                        if (Globals.Equals(sPreviousScreenName, "none")  && !Globals.IsPushPopScreenListEmpty())
                        {
                           Globals.ScreenBackInfo backInfo = Globals.GetScreenBackInfo();
                            sPreviousScreenName = backInfo.m_PreviousScreen;
                        }
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Upgrade", "Legend" + sProgTier + ";"+sPlanet +";"+
                                                                        sRobotRank.ToString() + ";Stage_" + currstage.ToString() + ";"+
                                                                        UpgradeRobot.GetUpgradeCount().ToString() + ";"+
                                                                        sLeague + ";"+level +";;"+sPreviousScreenName+";sink", "1", 
                                                                        upgrade.m_objPrice.Coins.ToString(), 
                                                                        SecureData.UserData.Instance.Balance.Coins.ToString());
                    }	
                }
    		}
    		else
    		{
                if (Debug.isDebugBuild)
                {
        			Debug.Log("No Coins");
                }

                // The popup receives the shortfall, with the balance cast to int. A price of 500
                // and a balance of 320 gives 180.
                ShowInsufficientPopup(upgrade.m_objPrice.Coins - (int)SecureData.UserData.Instance.Balance.Coins, eStoreType.COIN);

                // If the tutorial is on the first-upgrade step and the player cannot pay, the
                // state is written back unchanged and the tutorial is shown again, so the player
                // stays on that step.
                if(Globals.bIsInUpgradeTutorial && Globals.CurrTutorialState == eTutorialStates.UPGRADE_CRITICAL_FREE_CASH)
        		{
    			    Globals.CurrTutorialState = eTutorialStates.UPGRADE_CRITICAL_FREE_CASH;
    				bStopBuyCTA = true;
    				ShowNewUpgradeTutorial();
        		}	
    		}

    		// This runs after both outcomes. The free-upgrade video button shows only when a video
    		// is available, the user is not premium, ad monetization is on and no upgrade tutorial
    		// is running.
    		Globals.bIsPlayVideoAvaiable = RGAdSupportManager.IsVideoAvailable("FREE_UPGRADE");
    		legend_PlayVideoBtn.gameObject.SetActive(Globals.bIsPlayVideoAvaiable && !Globals.gIsPremiumUser && Globals.bIsAdMonetizationActive && !Globals.bIsInUpgradeTutorial);
	}

	/// <summary>
	/// Buys the next upgrade stage with cash and passes 0 as the delivery duration. Unlike the coin
	/// path, it also calls CheckAbilityUnlock and plays a trail effect. It does not touch the
	/// tutorial.
	/// </summary>
	void LegendGoldUpgradePressed(IUIObject obj)
	{
        if (Debug.isDebugBuild)
        {
		    Debug.Log("LegendGoldUpgradePressed");
        }
		COwnedRobot owned = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName);
		CRobot RobotInfo = CRobotsInfo.Instance.GetRobotInfo(owned.m_sRobotName, owned.m_eCurrLeague);

		// Uses the same next-stage key as the coin upgrade, so a robot at stage 2 reads the entry
		// for stage value 3.
		CUpgrade upgrade = RobotInfo.m_dictUpgrades[((eUpgradeStage)(owned.m_iUpgradeStage + 1)).ToString().ToLower()];

		if(SecureData.UserData.Instance.Balance.Cash >= upgrade.m_objPrice.Cash)
		{
			COwnedRobotsInfo.Instance.UpgradeRobot (owned.m_sRobotName, 0);
			SecureData.UserData.Instance.Balance.SubtractCash(upgrade.m_objPrice.Cash);

			if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
			{
				Dictionary<string, long> dicCurrencyChanges = new Dictionary<string, long>();
				dicCurrencyChanges.Add("LEGEND_GOLD_UPGRADE",-1);
				dicCurrencyChanges.Add("GOLD_COINS_SINK",-upgrade.m_objPrice.Cash);

				RGGameOfWhalesManager.Converting("LEGEND_GOLD_UPGRADE", dicCurrencyChanges);
			}
            m_objMainControllerHandle.UpdateUserDataOnScreen();
			UpgradeRobot.UpdateAps();
			// CheckAbilityUnlock runs after the APS update and before the screen rebuild.
			CheckAbilityUnlock();
			RefreshScreen();

    		string sPlanet = "Legend_" + UpgradeRobot.RobotName;

            string sProgTier = ";R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex;
            int sRobotRank = UpgradeRobot.MyAPS.Rank;
            eLeague sLeague = owned.m_eCurrLeague;
            int level = UpgradeRobot.GetUpgradeCount();
            int currstage = owned.m_iUpgradeStage;

			// The trail runs from the Legend rank label's world position to the current-rank
			// label's position.
			ShowStartTrailEffect(legend_rank.gameObject.transform.position,m_objCurrentRank.gameObject.transform.position);


            if(Globals.gRGAEnable)
            {
                string sPreviousScreenName = m_objMainControllerHandle.PreviousScreenName;
                if (Globals.Equals(sPreviousScreenName, "none")  && !Globals.IsPushPopScreenListEmpty())
                {
                    Globals.ScreenBackInfo backInfo = Globals.GetScreenBackInfo();
                    sPreviousScreenName = backInfo.m_PreviousScreen;
                }
    			RalletecMobileAnalyticsManager.getInstance().SendEvent("Upgrade", "Legend" + sProgTier + ";"+sPlanet +";"+
    											sRobotRank.ToString() + ";Stage_" + currstage.ToString() + ";"+
    											UpgradeRobot.GetUpgradeCount().ToString() + ";"+
    											sLeague + ";"+level +";;"+sPreviousScreenName+";sink", "3", 
    											upgrade.m_objPrice.Cash.ToString(), 
    											SecureData.UserData.Instance.Balance.Cash.ToString());
            }
		}
		else
		{
            if (Debug.isDebugBuild)
            {
                Debug.Log("No cash");
            }

            ShowInsufficientPopup(upgrade.m_objPrice.Cash - (int)SecureData.UserData.Instance.Balance.Cash, eStoreType.CASH);
		}
	}

	/// <summary>
	/// Transforms the robot with coins. The cost comes from the robot's m_objTransformCost, not
	/// from the per-stage upgrades table, so no stage lookup is needed.
	/// </summary>
	void LegendSilverTransformPressed(IUIObject obj)
	{
        if (Debug.isDebugBuild)
        {
		  Debug.Log("LegendSilverTransformPressed");
        }
		
		COwnedRobot owned = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName);
		CRobot RobotInfo = CRobotsInfo.Instance.GetRobotInfo(owned.m_sRobotName, owned.m_eCurrLeague);

		Debug.LogError(">>>>>>>>>>>> CurrentTier : " + Tournament.Instance.CurrentProgressedTier + " : CurrentFight : " + Tournament.Instance.PlayerProgressionFightIndex);

		if(SecureData.UserData.Instance.Balance.Coins >= RobotInfo.m_objTransformCost.Coins)
		{
			COwnedRobotsInfo.Instance.TransformRobot (owned.m_sRobotName);
			SecureData.UserData.Instance.Balance.SubtractCoins(RobotInfo.m_objTransformCost.Coins);

			if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
			{
				Dictionary<string, long> dicCurrencyChanges = new Dictionary<string, long>();
				dicCurrencyChanges.Add("LEGEND_SILVER_TRANSFORM", -1);
				// The cost is cast to long so its negation fits the dictionary's value type.
				dicCurrencyChanges.Add("SILVER_COINS_SINK", -(long)RobotInfo.m_objTransformCost.Coins);

				RGGameOfWhalesManager.Converting("LEGEND_SILVER_TRANSFORM", dicCurrencyChanges);
			}
			
            m_objMainControllerHandle.UpdateUserDataOnScreen();
			UpgradeRobot.UpdateAps();
			
			RefreshScreen();

			// The transform effect plays only when a custom robot object exists. Without the check
			// this line would dereference null.
			if(MainController.m_objCustomRobot != null)
			{
				MainController.m_objCustomRobot.LegendTransformEffect();
			}

            string sPlanet = "Legend_" + UpgradeRobot.RobotName;

            string sProgTier = ";R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString()+ "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex;
            int sRobotRank = UpgradeRobot.MyAPS.Rank;
            eLeague sLeague = owned.m_eCurrLeague;
            int level = UpgradeRobot.GetUpgradeCount();
			
            if(Globals.gRGAEnable)
            {
                string sPreviousScreenName = m_objMainControllerHandle.PreviousScreenName;
                if (Globals.Equals(sPreviousScreenName, "none")  && !Globals.IsPushPopScreenListEmpty())
                {
                    Globals.ScreenBackInfo backInfo = Globals.GetScreenBackInfo();
                    sPreviousScreenName = backInfo.m_PreviousScreen;
                }
    			// Transform events leave the stage field empty and put "Transform" after it, where
    			// upgrade events put "Stage_" plus the stage number.
    			RalletecMobileAnalyticsManager.getInstance().SendEvent("Upgrade", "Legend" + sProgTier + ";"+sPlanet +";"+
    												sRobotRank.ToString() + ";;Transform;"+
    												sLeague + ";"+level +";;"+sPreviousScreenName+";sink", "1", 
    												RobotInfo.m_objTransformCost.Coins.ToString(), 
    												SecureData.UserData.Instance.Balance.Coins.ToString());
            }
        }
		else
		{
            if (Debug.isDebugBuild)
            {
                Debug.Log("No Coins");
            }
		
            ShowInsufficientPopup(RobotInfo.m_objTransformCost.Coins - (int)SecureData.UserData.Instance.Balance.Coins, eStoreType.COIN);
		}
	}

	/// <summary>
	/// Works like the coin transform but checks and subtracts m_objTransformCost.Cash and reports
	/// it as a gold sink.
	/// </summary>
	void LegendGoldTransformPressed(IUIObject obj)
	{
        if (Debug.isDebugBuild)
        {
            Debug.Log("LegendGoldTransformPressed");
        }
		
		COwnedRobot owned = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName);
		CRobot RobotInfo = CRobotsInfo.Instance.GetRobotInfo(owned.m_sRobotName, owned.m_eCurrLeague);

		if(SecureData.UserData.Instance.Balance.Cash >= RobotInfo.m_objTransformCost.Cash)
		{
			COwnedRobotsInfo.Instance.TransformRobot (owned.m_sRobotName);
			SecureData.UserData.Instance.Balance.SubtractCash(RobotInfo.m_objTransformCost.Cash);

			if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
			{
				Dictionary<string, long> dicCurrencyChanges = new Dictionary<string, long>();
				dicCurrencyChanges.Add("LEGEND_GOLD_TRANSFORM", -1);
				dicCurrencyChanges.Add("GOLD_COINS_SINK", -RobotInfo.m_objTransformCost.Cash);

				RGGameOfWhalesManager.Converting("LEGEND_GOLD_TRANSFORM", dicCurrencyChanges);
			}
			
            m_objMainControllerHandle.UpdateUserDataOnScreen();
			UpgradeRobot.UpdateAps();
			
			RefreshScreen();

			// This guard works the same way as in the coin transform: the effect is skipped when
			// no custom robot object is loaded.
			if(MainController.m_objCustomRobot != null)
			{
				MainController.m_objCustomRobot.LegendTransformEffect();
			}

            string sPlanet = "Legend_" + UpgradeRobot.RobotName;

            string sProgTier = ";R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString()+ "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex;
            int sRobotRank = UpgradeRobot.MyAPS.Rank;
            eLeague sLeague = owned.m_eCurrLeague;
            int level = UpgradeRobot.GetUpgradeCount();
			
            if(Globals.gRGAEnable)
            {
                string sPreviousScreenName = m_objMainControllerHandle.PreviousScreenName;
                if (Globals.Equals(sPreviousScreenName, "none")  && !Globals.IsPushPopScreenListEmpty())
                {
                    Globals.ScreenBackInfo backInfo = Globals.GetScreenBackInfo();
                    sPreviousScreenName = backInfo.m_PreviousScreen;
                }
    			RalletecMobileAnalyticsManager.getInstance().SendEvent("Upgrade", "Legend" + sProgTier + ";"+sPlanet +";"+
    						sRobotRank.ToString() + ";;Transform;"+
    						sLeague + ";"+level +";;"+sPreviousScreenName+";sink", "3",
    						RobotInfo.m_objTransformCost.Cash.ToString(), 
    						SecureData.UserData.Instance.Balance.Cash.ToString());
            }
        }
		else
		{
            if (Debug.isDebugBuild)
            {
                Debug.Log("No cash");
            }
		
            ShowInsufficientPopup(RobotInfo.m_objTransformCost.Cash - (int)SecureData.UserData.Instance.Balance.Cash, eStoreType.CASH);
		}
	}
	
	/// <summary>
	/// Pays m_iCashForInstDelivery instead of the stage price and calls UpgradeRobot with a
	/// duration of 0. It reads the same next-stage entry as the upgrade handlers.
	/// </summary>
	void LegendGoldTimeSkipPressed(IUIObject obj)
	{
        if (Debug.isDebugBuild)
        {
            Debug.Log("LegendGoldTimeSkipPressed");
        }

		COwnedRobot owned = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName);
		CRobot RobotInfo = CRobotsInfo.Instance.GetRobotInfo(owned.m_sRobotName, owned.m_eCurrLeague);

		CUpgrade upgrade = RobotInfo.m_dictUpgrades[((eUpgradeStage)(owned.m_iUpgradeStage + 1)).ToString().ToLower()];

		if(SecureData.UserData.Instance.Balance.Cash >= upgrade.m_iCashForInstDelivery)
		{
			COwnedRobotsInfo.Instance.UpgradeRobot (owned.m_sRobotName, 0);	
			SecureData.UserData.Instance.Balance.SubtractCash(upgrade.m_iCashForInstDelivery);

			if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
			{
				Dictionary<string, long> dicCurrencyChanges = new Dictionary<string, long>();
				dicCurrencyChanges.Add("LEGEND_GOLD_TIME_SKIP",-1);
				// The instant-delivery cost is cast to long before negation, like the silver
				// transform cost.
				dicCurrencyChanges.Add("GOLD_COINS_SINK",-(long)upgrade.m_iCashForInstDelivery);

				RGGameOfWhalesManager.Converting("LEGEND_GOLD_TIME_SKIP", dicCurrencyChanges);
			}
            m_objMainControllerHandle.UpdateUserDataOnScreen();
			UpgradeRobot.UpdateAps();
			CheckAbilityUnlock();
			RefreshScreen();

    		string sPlanet = "Legend_" + UpgradeRobot.RobotName;

            string sProgTier = ";R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex;
            int sRobotRank = UpgradeRobot.MyAPS.Rank;
            eLeague sLeague = owned.m_eCurrLeague;
            int level = UpgradeRobot.GetUpgradeCount();
            int currstage = owned.m_iUpgradeStage;

			// The same rank trail effect plays here as in the gold upgrade.
			ShowStartTrailEffect(legend_rank.gameObject.transform.position,m_objCurrentRank.gameObject.transform.position);

			// On the wait-skipping tutorial step, the tutorial advances to the special-move info
			// step, and the tutorial event is sent instead of the regular Install_Now event.
			if(Globals.BYORTutorialModeActive && Globals.CurrTutorialState == eTutorialStates.UPGRADE_SKIP_WAIT_TIME)
   			{
                if(Globals.gRGAEnable)
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("FTUE_Upgrade", "Skip_Upgrade_Timer;;;;;;;;;;Sink", "3", 
                        upgrade.m_iCashForInstDelivery.ToString(), 
                        SecureData.UserData.Instance.Balance.Cash.ToString());
                }
				
				Globals.CurrTutorialState = eTutorialStates.UPGRADE_SPECIAL_MOVE_INFO;
				// bStopSkipCTA is set before the tutorial redraws, just as bStopBuyCTA is for the
				// buy step.
				bStopSkipCTA = true;

				ShowNewUpgradeTutorial();
			}
			else
			{
                if(Globals.gRGAEnable)
                {
                    string sPreviousScreenName = m_objMainControllerHandle.PreviousScreenName;
                    if (Globals.Equals(sPreviousScreenName, "none")  && !Globals.IsPushPopScreenListEmpty())
                    {
                        Globals.ScreenBackInfo backInfo = Globals.GetScreenBackInfo();
                        sPreviousScreenName = backInfo.m_PreviousScreen;
                    }
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Upgrade", "Legend" + sProgTier + ";"+sPlanet + ";"+
					                      sRobotRank.ToString() + ";Stage_" + currstage.ToString() + ";Install_Now;"+sLeague + ";"+level +";;"+sPreviousScreenName+";sink", "3",
                                          upgrade.m_objPrice.Cash.ToString(), 
                                          SecureData.UserData.Instance.Balance.Cash.ToString());
                }
    		}
		}
		else
		{
            if (Debug.isDebugBuild)
            {
                Debug.Log("No cash");
            }
		
            // The shortfall is measured against the instant-delivery cost. A cost of 40 with 25
            // cash gives 15.
            ShowInsufficientPopup(upgrade.m_iCashForInstDelivery - (int)SecureData.UserData.Instance.Balance.Cash, eStoreType.CASH);

    		// When the player cannot pay on the wait-skipping step, the state is kept and the
    		// tutorial is shown again.
    		if(Globals.bIsInUpgradeTutorial && Globals.CurrTutorialState == eTutorialStates.UPGRADE_SKIP_WAIT_TIME)
    		{
    			Globals.CurrTutorialState = eTutorialStates.UPGRADE_SKIP_WAIT_TIME;
    			bStopSkipCTA = true;
    			ShowNewUpgradeTutorial();
    		}
		}	
	}
	
	/// <summary>
	/// Opens the full-upgrade panel. The panel flag must be set before RefreshScreen so the rebuilt
	/// screen includes the panel, and the discounted rank and cost are computed after that rebuild.
	/// </summary>
	void LegendFullUpgradePressed(IUIObject obj)
	{
        if (Debug.isDebugBuild)
        {
		    Debug.Log("##################### Upgrade_Menu : LegendFullUpgradePressed");
		}
		
		if(Globals.gRGAEnable)
		{
            // The owned robot is looked up only when analytics is enabled, because only the event
            // string uses it. The event carries the league and current stage after the tier and
            // fight.
            COwnedRobot owned = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName);
            string sRobot = ";" + owned.m_eCurrLeague.ToString() + ";" + owned.m_iUpgradeStage;
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Upgrade_Menu", "Legend_Full_Upgrade;R"+(Tournament.Instance.CurrentProgressedTier+1).ToString()
                      + "_Fight_"+Tournament.Instance.PlayerProgressionFightIndex + sRobot, string.Empty, string.Empty, string.Empty);
        }

        if (Debug.isDebugBuild)
        {
            Debug.Log("LegendFullUpgradePressed");
        }
		
		m_FullUpgradePanelActive = true;
		RefreshScreen();

		CalculateFullUpgradePanelRankAndCostWithDiscount();
		// Tints the panel's button black at 0.61 alpha.
		m_TransFullUpgradePanel.GetComponent<UIButton>().Color = new Color(0.0f, 0.0f, 0.0f, 0.61f);
	}

	/// <summary>
	/// Fills the part panel for the selected part of the custom robot. It looks up the owned part
	/// and its current-league data by the part index stored for selectedPart, updates labels and
	/// icons, and then passes control to one of four state setters.
	/// </summary>
	void UpdatePartPanel()
	{
		eUpgradeStates UpgradeState = eUpgradeStates.Upgrade;
		int SelectedPartIndex = MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];

		COwnedPart ownedPartInfo = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], 
									selectedPart, SelectedPartIndex);

		// The per-part upgrade list is indexed by the same SelectedPartIndex that was used to
		// fetch the owned part.
		COwnedPartUpgrade partOwnUpInfo = ownedPartInfo.m_lOwnedPartUpgradesInfo[SelectedPartIndex];

		CPart sPartInfo = CRobotsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], 
							selectedPart, partOwnUpInfo.m_eCurrLeague);

		if(MainController.m_objCustomRobot != null)
		{
			// Moves the highlight from prevPart to selectedPart on the custom robot, when one is
			// loaded.
			MainController.m_objCustomRobot.ChangeSelection(prevPart, selectedPart, false);
		}

		// A pending delivery is checked first, so a part still in delivery shows as in progress
		// even at stage 7. Stage 7 means max only in the ELEMENTAL league. Stage 7 in any other
		// league means transform.
		if(partOwnUpInfo.m_eStatus == eDeliveryStatus.PENDING)
			UpgradeState = eUpgradeStates.UpgradeInProgress;
		else if(partOwnUpInfo.m_iUpgradeStage == 7 && partOwnUpInfo.m_eCurrLeague == eLeague.ELEMENTAL)
			UpgradeState = eUpgradeStates.max;
		else if(partOwnUpInfo.m_iUpgradeStage == 7)
			UpgradeState = eUpgradeStates.Transform;
		else
			UpgradeState = eUpgradeStates.Upgrade;

		robot_name.Text = ownedPartInfo.m_sRobotName.ToUpper();
		part_name.Text = Globals.GetPartLocalization(selectedPart);

		// League values above 3 share the thumbnail set for 3. A part in league value 5 loads
		// "byor/thumbnails/3_" followed by the robot name, "_" and the lower-case part type.
		int lg_index = ((int)partOwnUpInfo.m_eCurrLeague > 3) ? 3 : (int)partOwnUpInfo.m_eCurrLeague;
		string textureName = "byor/thumbnails/"+lg_index+"_"+ownedPartInfo.m_sRobotName+"_"+ownedPartInfo.m_ePartType.ToString().ToLower();

		Texture robotPartsTexture = AssetBundles.LoadResource(textureName, null, typeof(Texture)) as Texture;
		// When the texture does not load, the icon keeps whatever texture its material already
		// had.
		if (robotPartsTexture != null)
		{
			part_icon.transform.GetComponent<Renderer>().material.SetTexture("_MainTex",robotPartsTexture);
        }
		
		part_badge.Text = Globals.GetSymbol(partOwnUpInfo.m_eCurrLeague, partOwnUpInfo.m_eElement);
		part_stage.Text = partOwnUpInfo.m_iUpgradeStage.ToString();
		// The stage text is set and then hidden. The visible stage number comes from
		// part_upgrade_text below.
		part_stage.gameObject.SetActive(false);
		part_rank.Text = "*" + partOwnUpInfo.m_objCurrAPS.Rank;

		Transform icon_transform = part_icon.transform.parent;

		// cat_text, part_upgrade_text, rank and league_icon are looked up by name under the icon's
		// parent, so renaming those children breaks these lookups.
		SpriteText catagery_text = icon_transform.FindTransform("cat_text").GetComponent<SpriteText>();
		catagery_text.Text = Globals.GetCategoryText(CRobotsInfo.Instance.GetRobotCategory(ownedPartInfo.m_sRobotName));

		SpriteText part_upgrade_text = icon_transform.FindTransform("part_upgrade_text").GetComponent<SpriteText>();
		part_upgrade_text.Text = partOwnUpInfo.m_iUpgradeStage.ToString();

		SpriteText rank_text = icon_transform.FindTransform("rank").GetComponent<SpriteText>();
		rank_text.Text = "*"+partOwnUpInfo.m_objCurrAPS.Rank;

		SpriteText league_icon = icon_transform.FindTransform("league_icon").GetComponent<SpriteText>();
		// Leagues 0 to 3 use their own index as the toggle state and show a league symbol. Higher
		// leagues use 4 plus the element index and show an element symbol, so element value 2
		// selects state 6.
		if((int)partOwnUpInfo.m_eCurrLeague < 4)
		{
			icon_transform.GetComponent<UIStateToggleBtn>().SetToggleState((int)partOwnUpInfo.m_eCurrLeague, true);
			league_icon.Text = Globals.GetLeagueSymbol(partOwnUpInfo.m_eCurrLeague);
		}
		else
		{
			int stateIndex = 4 + (int)partOwnUpInfo.m_eElement;
			icon_transform.GetComponent<UIStateToggleBtn>().SetToggleState(stateIndex, true);
			league_icon.Text = Globals.GetElementSymbol(partOwnUpInfo.m_eElement);
		}

		// Each state setter receives the same three lookups made above.
		switch(UpgradeState)
		{
			case eUpgradeStates.Upgrade:
				SetPartUpgradeState(ownedPartInfo, partOwnUpInfo, sPartInfo);
				break;
			case eUpgradeStates.UpgradeInProgress:
				SetPartUpgradeInPrgressState(ownedPartInfo, partOwnUpInfo, sPartInfo);
				break;
			case eUpgradeStates.Transform:
				SetPartTransformState(ownedPartInfo, partOwnUpInfo, sPartInfo);
				break;
			case eUpgradeStates.max:
				SetPartMaxState(ownedPartInfo, partOwnUpInfo, sPartInfo);
				break;
		}
	}

	/// <summary>
	/// Sets up the upgrade state. It hides the transform, time-skip and max panels, shows the
	/// pricing panels, and arranges up to four price buttons from the next stage's cash, coin and
	/// module costs.
	/// </summary>
	void SetPartUpgradeState(COwnedPart ownedPartInfo, COwnedPartUpgrade partOwnUpInfo, CPart sPartInfo)
	{
		part_transform_pricing.gameObject.SetActive(false);
		part_skipTime_pricing.gameObject.SetActive(false);
		part_max_reached.gameObject.SetActive(false);

		part_info.gameObject.SetActive(true);
		part_upgrade_pricing.gameObject.SetActive(true);
		part_progress_bar.gameObject.SetActive(true);
		part_fullUpgrade_pricing.gameObject.SetActive(true);

		APS diffAPS = GetDiffAPS(UpgradeRobot.IsCustomRobot,(eUpgradeStage)partOwnUpInfo.m_iUpgradeStage, 
					partOwnUpInfo.m_eCurrLeague, partOwnUpInfo.m_objCurrAPS, ownedPartInfo.m_sRobotName);
		// The projected rank is the robot's rank plus the part's rank gain, so a rank of 120 and a
		// gain of 8 shows 128.
		int projectedRank =  UpgradeRobot.MyAPS.Rank + diffAPS.Rank;
		m_objProjRank.Text = projectedRank.ToString();

		// With no rank gain, both rank texts are blanked. Otherwise the difference text shows the
		// part's APS rank at the next stage, not the gain itself.
		part_diff_rank.Text = (diffAPS.Rank == 0) ? string.Empty : String.Empty + CRobotsInfo.Instance.GetPartAPS(ownedPartInfo.m_sRobotName, 
			ownedPartInfo.m_ePartType, partOwnUpInfo.m_eCurrLeague, (eUpgradeStage)(partOwnUpInfo.m_iUpgradeStage+1)).Rank;

		m_objProjRank.Text = (diffAPS.Rank == 0)?string.Empty:m_objProjRank.Text;

		part_progress_bar.gameObject.SetActive(true);
		SetStageProgress(part_progress_bar, (eUpgradeStage)partOwnUpInfo.m_iUpgradeStage, partOwnUpInfo.m_eCurrLeague);

		// The next stage's cost is read from the part's upgrades table with the same lower-case
		// stage-name key as the robot handlers.
		CUpgrade nextUpgradeInfo = sPartInfo.m_dictUpgrades[((eUpgradeStage)(partOwnUpInfo.m_iUpgradeStage+1)).ToString().ToLower()];
		
		part_silver_upgrade.gameObject.SetActive(true);
		part_gold_upgrade.gameObject.SetActive(true);

        m_btnUpgradeByModuleSilver.gameObject.SetActive(true);
        m_btnUpgradeByModule.gameObject.SetActive(true);

		// The delivery-time text starts centred and moves left only when a cash button shares its
		// row.
		part_del_time_text.transform.localPosition = part_del_time_center_pos;

		// With a cash price and also a coin or module price, the gold button sits on the right and
		// one left button stays active. That button is silver for coins only, module for modules
		// only, or the combined button for both. With cash alone, the gold button is centred.
		if(nextUpgradeInfo.m_objPrice.Cash > 0)
		{
			if(nextUpgradeInfo.m_objPrice.Coins > 0 || nextUpgradeInfo.m_iReqModules > 0)
			{
				part_silver_upgrade.transform.localPosition = leftPartBtnPos;

				part_gold_upgrade.transform.localPosition = rightPartBtnPos;

                // Both module buttons take the left slot. The branch below leaves only one of them
                // active, so they never overlap on screen.
                m_btnUpgradeByModuleSilver.transform.localPosition = leftPartBtnPos;

                m_btnUpgradeByModule.transform.localPosition = leftPartBtnPos;

				part_gold_upgrade.Text = "$" + nextUpgradeInfo.m_objPrice.Cash.ToString();

				if(nextUpgradeInfo.m_objPrice.Coins > 0 && nextUpgradeInfo.m_iReqModules > 0)
				{
					part_silver_upgrade.gameObject.SetActive(false);

                    m_btnUpgradeByModule.gameObject.SetActive(false);

                     // The combined button shows two lines: the silver symbol with the coin price,
                     // then the element's currency symbol with the module count.
                     m_btnUpgradeByModuleSilver.Text = Globals.SILVER_SYMBOL + nextUpgradeInfo.m_objPrice.Coins + "\n"
                                                     + Globals.GetElementCurrencySymbol(partOwnUpInfo.m_eElement) + nextUpgradeInfo.m_iReqModules;
				}
				else if(nextUpgradeInfo.m_objPrice.Coins > 0 && nextUpgradeInfo.m_iReqModules <= 0)
				{
                    m_btnUpgradeByModuleSilver.gameObject.SetActive(false);
                    m_btnUpgradeByModule.gameObject.SetActive(false);
					part_silver_upgrade.Text = Globals.SILVER_SYMBOL + nextUpgradeInfo.m_objPrice.Coins;
				}
				else if(nextUpgradeInfo.m_objPrice.Coins <= 0 && nextUpgradeInfo.m_iReqModules > 0)
				{
                    m_btnUpgradeByModuleSilver.gameObject.SetActive(false);

					part_silver_upgrade.gameObject.SetActive(false);

                    m_btnUpgradeByModule.Text = Globals.GetElementCurrencySymbol(partOwnUpInfo.m_eElement) + nextUpgradeInfo.m_iReqModules;

				}
				part_del_time_text.transform.localPosition = part_del_time_left_pos;
			}
			else if(nextUpgradeInfo.m_objPrice.Coins <= 0 && nextUpgradeInfo.m_iReqModules <= 0)
			{
				part_silver_upgrade.gameObject.SetActive(false);
				part_gold_upgrade.transform.localPosition = centrePartBtnPos;

                m_btnUpgradeByModuleSilver.gameObject.SetActive(false);
                m_btnUpgradeByModule.gameObject.SetActive(false);
                
                part_gold_upgrade.Text = "$" + nextUpgradeInfo.m_objPrice.Cash.ToString();
			}
		}
		else if(nextUpgradeInfo.m_objPrice.Coins > 0 && nextUpgradeInfo.m_iReqModules <= 0 && nextUpgradeInfo.m_objPrice.Cash <= 0)
		{
			part_silver_upgrade.transform.localPosition = centrePartBtnPos;

			part_gold_upgrade.gameObject.SetActive(false);

            m_btnUpgradeByModuleSilver.gameObject.SetActive(false);
            m_btnUpgradeByModule.gameObject.SetActive(false);

			part_silver_upgrade.Text = Globals.SILVER_SYMBOL + nextUpgradeInfo.m_objPrice.Coins;
		}
		else if(nextUpgradeInfo.m_objPrice.Coins <= 0 && nextUpgradeInfo.m_iReqModules > 0 && nextUpgradeInfo.m_objPrice.Cash <= 0)
		{
            m_btnUpgradeByModule.transform.localPosition = centrePartBtnPos;
            part_gold_upgrade.gameObject.SetActive(false);

            m_btnUpgradeByModuleSilver.gameObject.SetActive(false);

			part_silver_upgrade.gameObject.SetActive(false);

            m_btnUpgradeByModule.Text = Globals.GetElementCurrencySymbol(partOwnUpInfo.m_eElement) + nextUpgradeInfo.m_iReqModules;
		}
		else if(nextUpgradeInfo.m_objPrice.Coins > 0 && nextUpgradeInfo.m_iReqModules > 0 && nextUpgradeInfo.m_objPrice.Cash <= 0)
		{
            m_btnUpgradeByModuleSilver.transform.localPosition = centrePartBtnPos;
            part_gold_upgrade.gameObject.SetActive(false);
			part_silver_upgrade.gameObject.SetActive(false);
            m_btnUpgradeByModule.gameObject.SetActive(false);

            m_btnUpgradeByModuleSilver.Text = Globals.SILVER_SYMBOL + nextUpgradeInfo.m_objPrice.Coins + "\n"
                                            + Globals.GetElementCurrencySymbol(partOwnUpInfo.m_eElement) + nextUpgradeInfo.m_iReqModules;
		}
		
		// The delivery duration is divided by 60 with integer division, so 450 shows as 7 and the
		// remainder is dropped.
		part_del_time_text.Text = string.Format(BaseScreen.GetValueText("delivery_time_text"), (int)(nextUpgradeInfo.m_lDeliveryDuration/60));
		
		// The discount percentage is read from m_FullUpgradeDiscount using the part's league value
		// as the index.
		part_fullUpgrade_desc_txt.Text = string.Format(" {0}% "+BaseScreen.GetValueText("off_discount_text"),m_FullUpgradeDiscount[(int)partOwnUpInfo.m_eCurrLeague]); 
	}
}
