using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public partial class NewUpgradeScreen : PopupMessageScreen, IScreen
{
	/// <summary>
	/// Returns the APS gained by moving one stage up. Stage7 and above give an empty APS, and
	/// ProjectedAPS then keeps its previous value.
	/// </summary>
	private APS GetDiffAPS(bool isCustom, eUpgradeStage currentUpgrade, eLeague currLeague, APS currAPS, string name)
	{
		APS diffAps = new APS();
		if (isCustom)
		{
			if (currentUpgrade < eUpgradeStage.Stage7)
			{
				if(Debug.isDebugBuild) Debug.Log(name + " " + selectedPart + " " + currLeague + " " + currentUpgrade);
				ProjectedAPS = (APS)CRobotsInfo.Instance.GetPartAPS(name, selectedPart, currLeague, currentUpgrade+1);
				diffAps = ProjectedAPS - currAPS;
				if(Debug.isDebugBuild) Debug.Log("ProjectedAPS>>" + ProjectedAPS);
			}
		}
		else
		{
			if (currentUpgrade < eUpgradeStage.Stage7)
			{
				// Upgrade entries are keyed by the lowercased stage enum name.
				ProjectedAPS = (APS)CRobotsInfo.Instance.GetRobotInfo(name, currLeague).m_dictUpgrades[((eUpgradeStage)(currentUpgrade+1)).ToString().ToLower()].m_objStageAps;
				diffAps = ProjectedAPS - currAPS;
				if(Debug.isDebugBuild) Debug.Log("ProjectedAPS>>" + ProjectedAPS);
				if(Debug.isDebugBuild) Debug.Log("diffAps>>" + diffAps);
			}
		}

		if(Debug.isDebugBuild) Debug.Log("currentUpgrade>>" + currentUpgrade + " currLeague>>" + currLeague + " currAPS>>" + currAPS.Rank);
		if(Debug.isDebugBuild) Debug.Log("diffAps>>" + diffAps.Rank);
		return diffAps;
	}

	/// <summary>
	/// Returns the APS gained by going from the current values straight to Stage7. It also sets
	/// ProjectedAPS as a side effect.
	/// </summary>
	private APS GetDiffFullUpgradeProjectedAPS(bool isCustom, eLeague currLeague, APS currAPS, string name)
	{
		APS diffAps = new APS();
		if (isCustom)
		{
			ProjectedAPS = (APS)CRobotsInfo.Instance.GetPartAPS(name, selectedPart, currLeague, eUpgradeStage.Stage7);
			diffAps = ProjectedAPS - currAPS;
		}
		else
		{
			ProjectedAPS = (APS)CRobotsInfo.Instance.GetRobotInfo(name, currLeague).m_dictUpgrades[eUpgradeStage.Stage7.ToString().ToLower()].m_objStageAps;
			diffAps = ProjectedAPS - currAPS;
		}
		return diffAps;
	}

	void CalculateFullUpgradePanelRankAndCostWithDiscount()
	{
		eUpgradeStage currentUpgrade = eUpgradeStage.Base;
		eLeague currLeague = eLeague.BRONZE;
		APS currAPS = new APS();
		string name = string.Empty;

		if (UpgradeRobot.IsCustomRobot)
		{
			name = UpgradeRobot.CustomRobotData.CustomRobotPartInfo[(int)selectedPart];
			currentUpgrade = (eUpgradeStage)COwnedPartsInfo.Instance.GetPartUpgradeCount(name, selectedPart, UpgradeRobot.CustomRobotData.CustomRobotPartIndex[(int)selectedPart]);
			currAPS = (APS)COwnedPartsInfo.Instance.GetPartAPS(name, selectedPart, UpgradeRobot.CustomRobotData.CustomRobotPartIndex[(int)selectedPart]);
			currLeague = COwnedPartsInfo.Instance.GetCurrentLeague(name, selectedPart, UpgradeRobot.CustomRobotData.CustomRobotPartIndex[(int)selectedPart]);
		}
		else
		{
			name = UpgradeRobot.RobotName;
			currentUpgrade = (eUpgradeStage)COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName).m_iUpgradeStage;
			currAPS = UpgradeRobot.MyAPS;
			currLeague = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName).m_eCurrLeague;
		}

		APS diffAps = GetDiffFullUpgradeProjectedAPS(UpgradeRobot.IsCustomRobot, currLeague, currAPS, name);
		m_FullUpgradeText.Text = BaseScreen.GetValueText("fullupgrade_txt");
		// The full upgrade result is the current rank plus the gain up to Stage7. When the gain is
		// 0, the diff label and the projected rank are left blank.
		int currRank = currAPS.Rank + diffAps.Rank;

		m_FullUpgradePartRank.Text = "*" + currAPS.Rank.ToString();
		m_FullUpgradePartDiffRank.Text = (diffAps.Rank == 0) ? string.Empty : (currRank).ToString();
		// The discount percent comes from the same per-league table that CalculateFullUpgradeCost
		// uses, so the label and the charge agree.
		FullUpgradeDiscountText.Text = string.Format(" {0}% " + BaseScreen.GetValueText("off_discount_text"), m_FullUpgradeDiscount[(int)currLeague]);
		m_FullUpgradeBtnText.Text = "$ " + CalculateFullUpgradeCost().ToString();

		if (diffAps.Rank == 0)
		{
			m_objProjRank.Text = string.Empty;
		}
		else
		{
			m_objProjRank.Text = (UpgradeRobot.MyAPS.Rank + diffAps.Rank).ToString();
		}
	}

	/// <summary>
	/// Works out the cash for upgrading the selected part or robot straight to Stage7 from its
	/// current state, after the league discount. Returns 0 when no upgrade is left or the state
	/// matches neither branch.
	/// </summary>
	int CalculateFullUpgradeCost()
	{
		int cost = 0;
		eLeague currLeague = eLeague.BRONZE;
		string name = string.Empty;
		if (UpgradeRobot.IsCustomRobot)
		{
			int index = MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
			name = UpgradeRobot.CustomRobotData.CustomRobotPartInfo[(int)selectedPart];
			COwnedPart MyCurrPart = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, index);
			COwnedPartUpgrade MyCurrPartUpgrade = MyCurrPart.m_lOwnedPartUpgradesInfo[index];

			// for custom robot
			CPart custPart = CRobotsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, MyCurrPartUpgrade.m_eCurrLeague);
			currLeague = COwnedPartsInfo.Instance.GetCurrentLeague(name, selectedPart, UpgradeRobot.CustomRobotData.CustomRobotPartIndex[(int)selectedPart]);

			// The pending branch requires a stage below Stage7, so a pending Stage6 to Stage7
			// upgrade is charged its instant-delivery price.
			if ((MyCurrPartUpgrade.m_eStatus == eDeliveryStatus.PENDING) && (MyCurrPartUpgrade.m_iUpgradeStage < (int)eUpgradeStage.Stage7))
			{
				// While the next stage is still pending delivery, that stage is already paid for,
				// so the loop starts two stages up and the pending stage is charged only at its
				// instant-delivery price on line 122.
				for (int i = MyCurrPartUpgrade.m_iUpgradeStage + 2; i <= (int)eUpgradeStage.Stage7; i++)
				{
					CUpgrade rs_upgrade = custPart.m_dictUpgrades[((eUpgradeStage)i).ToString().ToLower()];
					cost += rs_upgrade.m_objPrice.Cash;
				}

				CUpgrade upgrade = custPart.m_dictUpgrades[((eUpgradeStage)(MyCurrPartUpgrade.m_iUpgradeStage + 1)).ToString().ToLower()];
				cost += upgrade.m_iCashForInstDelivery;

			}
			else if ((MyCurrPartUpgrade.m_eStatus == eDeliveryStatus.DELIVERED) && (MyCurrPartUpgrade.m_iUpgradeStage < (int)eUpgradeStage.Stage7))
			{
				// Nothing is in delivery here, so every stage from the next one up to Stage7
				// inclusive is charged at its full cash price.
				for (int i = MyCurrPartUpgrade.m_iUpgradeStage + 1; i <= (int)eUpgradeStage.Stage7; i++)
				{
					CUpgrade rs_upgrade = custPart.m_dictUpgrades[((eUpgradeStage)i).ToString().ToLower()];
					cost += rs_upgrade.m_objPrice.Cash;
				}
			}
		}
		else {

			// for standard robot
			COwnedRobot MyCurrRobot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName);
			CRobot stdRobot = CRobotsInfo.Instance.GetRobotInfo(MyCurrRobot.m_sRobotName, MyCurrRobot.m_eCurrLeague);
			currLeague = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName).m_eCurrLeague;

			if ((MyCurrRobot.m_eStatus == eDeliveryStatus.PENDING) && (MyCurrRobot.m_iUpgradeStage < (int)eUpgradeStage.Stage7))
			{
				for (int i = MyCurrRobot.m_iUpgradeStage + 2; i <= (int)eUpgradeStage.Stage7; i++)
				{
					CUpgrade rs_upgrade = stdRobot.m_dictUpgrades[((eUpgradeStage)i).ToString().ToLower()];
					cost += rs_upgrade.m_objPrice.Cash;
				}

				CUpgrade upg = stdRobot.m_dictUpgrades[((eUpgradeStage)(MyCurrRobot.m_iUpgradeStage + 1)).ToString().ToLower()];
				cost += upg.m_iCashForInstDelivery;

			}
			else if ((MyCurrRobot.m_eStatus == eDeliveryStatus.DELIVERED) && (MyCurrRobot.m_iUpgradeStage < (int)eUpgradeStage.Stage7))
			{
				for (int i = MyCurrRobot.m_iUpgradeStage + 1; i <= (int)eUpgradeStage.Stage7; i++)
				{
					CUpgrade rs_upgrade = stdRobot.m_dictUpgrades[((eUpgradeStage)i).ToString().ToLower()];
					cost += rs_upgrade.m_objPrice.Cash;
				}
			}

		}

		// The discount applies only to a positive total and to leagues from BRONZE to ELECTRIC,
		// since the league value indexes m_FullUpgradeDiscount.
		if (cost > 0 && currLeague >= eLeague.BRONZE && currLeague <= eLeague.PLATINUM)
		{
			// Integer math truncates toward zero: a cost of 1999 at a 15% discount gives (85 *
			// 1999) / 100 = 1699.
			cost = (int)(((100 - m_FullUpgradeDiscount[(int)currLeague]) * cost) / 100);
		}

		return cost;
	}

	private void FullUpgradBtnClicked(IUIObject obj)
	{
		// The cost is calculated again at click time and not taken from the button text, so a
		// balance or stage that changed since the panel was drawn is still charged correctly.
		int cost= CalculateFullUpgradeCost();
		if (SecureData.UserData.Instance.Balance.Cash >= cost)
		{
			if (UpgradeRobot.IsCustomRobot)
			{
				int index = MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
				COwnedPart MyCurrPart = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, index);
				// The upgrade is applied before the cash is taken. Both happen only after the
				// balance check above.
				COwnedPartsInfo.Instance.FullUpgradePart(MyCurrPart.m_sRobotName, selectedPart, index);
				SecureData.UserData.Instance.Balance.SubtractCash(cost);

				if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
				{
					Dictionary<string, long> dictCurrency = new Dictionary<string, long>();
					dictCurrency.Add("PART_FULLUPGRADE", -1);
					dictCurrency.Add("GOLD_COINS_SINK", -cost);
					// The currency map records one full upgrade and the cash spent, with both as
					// negative amounts.
					RGGameOfWhalesManager.Converting("PART_FULLUPGRADE", dictCurrency);
				}
				m_objMainControllerHandle.UpdateUserDataOnScreen();
				UpgradeRobot.UpdateAps();
				m_FullUpgradePanelActive = false;

				if (UnityEngine.Debug.isDebugBuild) UnityEngine.Debug.Log("FullUpgradBtnClicked : CallbackPartSelected>>" + selectedPart);

				COwnedPart currCP = COwnedPartsInfo.Instance.GetPartInfo(MyCurrPart.m_sRobotName, selectedPart, index);
				string sMbnk_name = "Custom_" + UpgradeRobot.CustomRobotData.CustomRobotSlot;
				string stier =  ";R" + ((int)(Tournament.Instance.CurrentProgressedTier + 1)).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex;
				int rs_rank = UpgradeRobot.CustomRobotData.CustomRobotHPS.Rank;
				eLeague currLeague = currCP.m_lOwnedPartUpgradesInfo[index].m_eCurrLeague;
				int upgCount = UpgradeRobot.GetUpgradeCount();
				int partUpgrade = currCP.m_lOwnedPartUpgradesInfo[index].m_iUpgradeStage;
				// The bronze medal is submitted only for a bronze-league part that has reached
				// Stage7 or Max.
				if (currLeague == eLeague.BRONZE)
				{
					if (partUpgrade == (int)eUpgradeStage.Stage7|| partUpgrade == (int)eUpgradeStage.Max)
					{
						Achievement.instance.Submit_BronzeMedal(AchievementCallBACK);
					}
				}

				if (Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Full_Upgrade", selectedPart + stier +
					";" + sMbnk_name + ";" + rs_rank.ToString() + ";;;" + currLeague + ";" + upgCount + ";;;" + "sink",
					"3", cost + "",
					SecureData.UserData.Instance.Balance.Cash.ToString() + "");
				}
			}
			else
			{
				COwnedRobotsInfo.Instance.FullUpgradeRobot(UpgradeRobot.RobotName);
				SecureData.UserData.Instance.Balance.SubtractCash(cost);

				if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
				{
					Dictionary<string, long> dictCurrency = new Dictionary<string, long>();
					dictCurrency.Add("LEGEND_FULLUPGRADE", -1);
					dictCurrency.Add("GOLD_COINS_SINK", -cost);
					RGGameOfWhalesManager.Converting("LEGEND_FULLUPGRADE", dictCurrency);
				}
				m_objMainControllerHandle.UpdateUserDataOnScreen();
				UpgradeRobot.UpdateAps();
				m_FullUpgradePanelActive = false;

				COwnedRobot currCR = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName);
				string sMbnk_name = "Legend_" + UpgradeRobot.RobotName;
				string stier =  ";R" + ((int)(Tournament.Instance.CurrentProgressedTier + 1)).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex;
				int rs_rank = UpgradeRobot.MyAPS.Rank;
				eLeague currLeague = currCR.m_eCurrLeague;
				int upgCount = UpgradeRobot.GetUpgradeCount();
				int partUpgrade = currCR.m_iUpgradeStage;
				if (Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Full_Upgrade", selectedPart + stier +
					";" + sMbnk_name + ";" + rs_rank.ToString() + ";;;" + currLeague + ";" + upgCount + ";;;" + "sink",
					"3", cost + "",
					SecureData.UserData.Instance.Balance.Cash.ToString() + "");
				}
			}
			// These run on both the part and the robot path, after the ownership data has changed,
			// so the ability check and the refresh read the upgraded stage.
			ShowStartTrailEffect(m_FullUpgradePartRank.transform.position, m_objCurrentRank.transform.position);
			CheckAbilityUnlock();
			RefreshScreen();
		}
		else
		{
			if (UnityEngine.Debug.isDebugBuild) UnityEngine.Debug.Log("No cash");
			// The popup gets the shortfall, the cost minus the current cash.
			ShowInsufficientPopup(cost - (int)SecureData.UserData.Instance.Balance.Cash, eStoreType.CASH);
		}
	}

	private void FullUpgradePanelClosebtnClicked(IUIObject obj)
	{
		m_FullUpgradePanelActive = false;
		RefreshScreen();
	}

	/// <summary>
	/// A custom robot counts as fully upgraded only when every body part is at Stage7 and every
	/// part is in the same league as part 0. The loop stops at the first part that fails either
	/// test.
	/// </summary>
	private void CheckAbilityUnlock()
	{
		if (UpgradeRobot.IsCustomRobot)
		{
			bool isCustomFullUpgrade = true;
			eLeague league = eLeague.NONE;
			for (int i = 0; i < (int)eBodyPartType.MAX; i += 1)
			{
				int index = MainController.m_objCustomRobotData.CustomRobotPartIndex[i];
				COwnedPart MyCurrPart = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i, index);
				COwnedPartUpgrade MyCurrPartUpgrade = MyCurrPart.m_lOwnedPartUpgradesInfo[index];
				if (i == 0)
				{
					league = MyCurrPartUpgrade.m_eCurrLeague;
				}
				if (MyCurrPartUpgrade.m_iUpgradeStage != (int)eUpgradeStage.Stage7)
				{
					isCustomFullUpgrade = false;
					break;
				}
				if (league != MyCurrPartUpgrade.m_eCurrLeague)
				{
					isCustomFullUpgrade = false;
					break;
				}
			}
			if (isCustomFullUpgrade)
			{
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,
					BaseScreen.GetValueText("full_upgrade_achieved_byor_title_text"),
					BaseScreen.GetValueText("full_upgrade_achieved_byor_subtitle_text"),
					null,
					delegate(IUIObject obj)
				{
					BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
				});
			}

			// This event is sent after every custom full upgrade, whether or not the robot was
			// fully upgraded.
			if (Globals.gRGAEnable)
				Globals.SendRGA("Synergy_Achieved", "Custom_" + UpgradeRobot.CustomRobotData.CustomRobotSlot, eRobotAbility.None.ToString(), "", "", "", "", "", "", "", "", "", "", "", "");
		}
		else
		{
			COwnedRobot MyCurrRobot = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(UpgradeRobot.RobotName);
			//if upgrade stage is 7 unlock ability
			if (!Globals.IsExclusiveRobot(MyCurrRobot.m_sRobotName))
			{
				if (MyCurrRobot.m_iUpgradeStage == (int)eUpgradeStage.Stage7)
				{
					CRobot stdRobot = CRobotsInfo.Instance.GetRobotInfo(UpgradeRobot.RobotName, MyCurrRobot.m_eCurrLeague);
					UpgradeRobot.RobotAbility = stdRobot.m_eAbility;
					UpgradeRobot.m_RobotAbilityValues.LoadValues(stdRobot.m_AbilityValue, stdRobot.m_eAbility);

					if (Globals.gRGAEnable)
						Globals.SendRGA("Synergy_Achieved", stdRobot.m_sRobotName.ToLower(), stdRobot.m_eAbility.ToString(), "", "", "", "", "", "", "", "", "", "", "", "");

					ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, 
						BaseScreen.GetValueText("full_upgrade_achieved_legend_title_text"),
						Globals.GetLegendAbilityText(SecureData.UserData.Instance.SelectedRobot.RobotAbility,SecureData.UserData.Instance.SelectedRobot.m_RobotAbilityValues),
						null,
						delegate(IUIObject obj)
					{
						BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
						ClosePopUpMessage();
					});
				}
				else
				{
					UpgradeRobot.RobotAbility = eRobotAbility.None;
				}
			}
		}
	}

	private void GetMoreCash(IUIObject obj)
	{
		switch (obj.name)
		{
			//	yes
			case "yes_button":
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
				if(Globals.gRGAEnable)
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", (m_objMainControllerHandle.CurrentScreenName).ToString() + ";Premium;Yes", "", "", "");
				ClosePopUpMessage();
				Globals.gInAppScreen = eInAppScreen.cash_selector;
				
				m_objMainControllerHandle.OpenStore();
				break;
		
			//	no
			case "no_button":
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
				if(Globals.gRGAEnable)
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", (m_objMainControllerHandle.CurrentScreenName).ToString() + ";Premium;No", "", "", "");
				ClosePopUpMessage();
				break;
		}
	}
	
	private void GetMoreCoins(IUIObject obj)
	{
		switch (obj.name)
		{
			//	yes
			case "yes_button":
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
				if(Globals.gRGAEnable)
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", (m_objMainControllerHandle.CurrentScreenName).ToString() + ";Grind;Yes", "", "", "");
				ClosePopUpMessage();
				Globals.gInAppScreen = eInAppScreen.coin_selector;
				
				m_objMainControllerHandle.OpenStore();
				break;
		
			//	no
			case "no_button":
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
				if(Globals.gRGAEnable)
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", (m_objMainControllerHandle.CurrentScreenName).ToString() + ";Grind;No", "", "", "");
				ClosePopUpMessage();
				break;
		}
	}


	private void CallbackVideoPlayBtnClicked(IUIObject obj)
	{
		if (!Utility.CheckInternetConnection())
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,
				BaseScreen.GetValueText("warning_title"),
				BaseScreen.GetValueText("no_internet_msg"),
				null,
				delegate(IUIObject obj1)
				{
					BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
				});
			return;
		}
		// Ads are requested only when one is available for this placement. No reward callback is
		// passed here.
		if (RGAdSupportManager.IsVideoAvailable("FREE_UPGRADE"))
		{
			RGAdSupportManager.ShowVideoRewardAd("FREE_UPGRADE",null);
		} else {
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,
				null,
				BaseScreen.GetValueText("adcolony_no_video"),
				null,
				delegate(IUIObject obj1)
				{
					BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
				});
		}
		
	}

	private void ReadUpgradeRewards()
	{


		// The list is only created when null, so reading the file again appends the same rows
		// after the old ones.
		if (lstUpgradeRewards == null)
		{
			lstUpgradeRewards = new List<UpgradeReward>();
		}

		// Rows are used by position, not by iTier, so the file order must match the eLeague values
		// for GetTimeToSkip to find the right row.
		string sLines = Utility.GetFileData("upgrade_rewards.txt");
		string[] arrLines = sLines.Split('\n');

		for (int i = 0; i < arrLines.Length; i++)
		{
			// Lines that start with '#' and blank lines are skipped. Every other line needs at
			// least eight comma-separated fields, a tier followed by seven stage timers.
			if (!arrLines[i].StartsWith("#") && arrLines[i].Trim() != string.Empty)
			{
				string[] value = arrLines[i].Split(',');
				UpgradeReward objUpgradeReward = new UpgradeReward();

				objUpgradeReward.iTier = Globals.ConvertToInt(value[0]);
				objUpgradeReward.lstStageTimer.Add(Globals.ConvertToInt(value[1]));
				objUpgradeReward.lstStageTimer.Add(Globals.ConvertToInt(value[2]));
				objUpgradeReward.lstStageTimer.Add(Globals.ConvertToInt(value[3]));
				objUpgradeReward.lstStageTimer.Add(Globals.ConvertToInt(value[4]));
				objUpgradeReward.lstStageTimer.Add(Globals.ConvertToInt(value[5]));
				objUpgradeReward.lstStageTimer.Add(Globals.ConvertToInt(value[6]));
				objUpgradeReward.lstStageTimer.Add(Globals.ConvertToInt(value[7]));

				lstUpgradeRewards.Add(objUpgradeReward);
			}
		}
	}

#if REPEAT_COPY // built from NewUpgradeScreen.Abilities.cs
	public class UpgradeReward
	{
		public int iTier;
		public List<int> lstStageTimer;

		public UpgradeReward()
		{
			iTier = 0;
			lstStageTimer = new List<int>();
		}
	}
#endif

	private int GetTimeToSkip(eLeague eLeague, int stage)
	{
		// The reward table is indexed by league, and the timer list by stage minus one. A stage of
		// 1 reads lstStageTimer[0], so stage must be 1 to 7 and the league must have a row in
		// upgrade_rewards.txt.
		return lstUpgradeRewards[(int)eLeague].lstStageTimer[stage -1];
	}

	/// <summary>
	/// Shortens the pending delivery of the selected part or robot by that league and stage's time
	/// from the reward table. It leaves the timer alone when nothing is pending, but still sends
	/// the ad reward event.
	/// </summary>
	public void AddFreeUpgradeReward()
	{
		int iTimeToSkip = 0;
		if (UpgradeRobot.IsCustomRobot)
		{
			int index = MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
			COwnedPart MyCurrPart = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, index);
			COwnedPartUpgrade MyCurrPartUpgrade = MyCurrPart.m_lOwnedPartUpgradesInfo[index];
			if (MyCurrPart != null && MyCurrPartUpgrade != null && MyCurrPartUpgrade.m_eStatus == eDeliveryStatus.PENDING)
			{
				// The timer being shortened belongs to the stage in delivery, one above the stage
				// already reached.
				iTimeToSkip = GetTimeToSkip(MyCurrPartUpgrade.m_eCurrLeague, MyCurrPartUpgrade.m_iUpgradeStage + 1);
				// Delivery times are in ticks, so the skip seconds from the table are scaled by
				// TicksPerSecond. For example, skipping 600 seconds moves the delivery time
				// 6,000,000,000 ticks earlier.
				long deliveryTime = MyCurrPartUpgrade.m_lDeliveryTime - (iTimeToSkip * TimeSpan.TicksPerSecond);
				COwnedPartsInfo.Instance.UpdatePartDeliveryTime(MyCurrPart.m_sRobotName, selectedPart, index, deliveryTime);
			}
		}
		else
		{
			if (m_robot_timer != null && m_robot_timer.m_eStatus == eDeliveryStatus.PENDING)
			{
				iTimeToSkip = GetTimeToSkip(m_robot_timer.m_eCurrLeague, m_robot_timer.m_iUpgradeStage + 1);
				long deliveryTime = m_robot_timer.m_lDeliveryTime - (iTimeToSkip * TimeSpan.TicksPerSecond);
				COwnedRobotsInfo.Instance.UpdateRobotDeliveryTime(m_robot_timer.m_sRobotName, deliveryTime);
			}
		}

		if(Globals.gRGAEnable)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("R" + ((int)(Tournament.Instance.CurrentProgressedTier + 1)).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex);
			sb.Append(";");
			sb.Append(";");
			sb.Append(";");
			sb.Append(";");
			sb.Append(";");
			sb.Append(";");
			sb.Append(";");
			sb.Append(";");
			sb.Append(";");
			sb.Append(";");
			sb.Append(";");
			sb.Append(Globals.gIsPremiumUser ? "Paid" : "Grind");
			sb.Append(";");
			sb.Append("Watch_Video");

			RalletecMobileAnalyticsManager.getInstance().SendEvent("Ad_Rewards_Popup", "Upgrade;" + sb.ToString(), string.Empty, string.Empty, string.Empty);
		}

	}

	/// <summary>
	/// Handels the os andriod back key.
	/// </summary>
	public void HandleBackKey()
	{
		// Before the map-progression step of the upgrade tutorial, the back key asks whether to
		// quit the app rather than navigate. In pinned mode it does nothing.
		if (Globals.bIsInUpgradeTutorial && Globals.CurrTutorialState < eTutorialStates.UPGRADE_MAP_PROGRESSION)
		{
			if(ZalreLia.Utilities.AndroidNativeManager.IsAppInPinnedMode())
			{
				return;
			}

			ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO,
				BaseScreen.GetValueText("exit_confirmation_title"),
				BaseScreen.GetValueText("exit_confirmation_txt"),
				null,
				CallbackExitConfirmation);
		}
		else
		{
			// Pressing back during the map-progression step ends the upgrade tutorial.
			if (Globals.CurrTutorialState == eTutorialStates.UPGRADE_MAP_PROGRESSION)
			{
				Globals.CurrTutorialState = eTutorialStates.UPGRADE_FTUE_END;
			}
			// While the info toggle is OFF, the element popup is open, so back only switches the
			// toggle ON and stays on this screen.
			if (m_btnInfo != null && m_btnInfo.GetToggleState() ==(int)UIStateToggleBtn.eState.OFF)
			{
				m_btnInfo.SetToggleState((int)UIStateToggleBtn.eState.ON,true);
			}
			else if(!string.IsNullOrEmpty(Globals.LastScreenInfo.NameNavigateFromScreen))
			{
				// For custom robots the part selection is handed back to the previous part before
				// leaving the screen.
				if(MainController.m_objCustomRobot != null && UpgradeRobot.IsCustomRobot )
				{
					MainController.m_objCustomRobot.ChangeSelection(prevPart, selectedPart, true);
				}
				m_objMainControllerHandle.ShowScreen(Globals.LastScreenInfo.NameNavigateFromScreen);
			}
			else if (Globals.IsPushPopScreenListEmpty())
			{
				if(MainController.m_objCustomRobot != null && UpgradeRobot.IsCustomRobot)
				{
					MainController.m_objCustomRobot.ChangeSelection(prevPart, selectedPart, true);
				}
				m_objMainControllerHandle.ShowScreen("new_owned_robot_screen");
			}
			else
			{
				// A popped entry that carries a scene goes through the Loading scene. A null entry
				// falls back to the owned robot screen.
				Globals.ScreenBackInfo objScreenBackInfo = Globals.PopScreen();
				if (objScreenBackInfo != null)
				{
					FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
					Globals.eCurrLoadingType = eLoadingType.LOADING6;
					Globals.LastScreenInfo.CurrentScreen = objScreenBackInfo.m_PreviousScreen;
					Globals.LastScreenInfo.Contoller = objScreenBackInfo.m_PrevContoller;
					Globals.NextLeveltoLoad = objScreenBackInfo.m_NextSceneToLoad;

					Application.LoadLevel("Loading");
				}
				else
				{
					if(MainController.m_objCustomRobot != null && UpgradeRobot.IsCustomRobot)
					{
						MainController.m_objCustomRobot.ChangeSelection(prevPart, selectedPart, true);
					}
					m_objMainControllerHandle.ShowScreen("new_owned_robot_screen");
				}
			}
		}
	}

	private void CallbackExitConfirmation(IUIObject obj)
	{
		switch (obj.name)
		{
		case "yes_button":
			Application.Quit();
			break;

		case "no_button":
		case "popup_close_btn":
			ClosePopUpMessage();
			break;
		}
	}

	private void CallbackAnnouncementTagClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
		Globals.gInAppScreen = eInAppScreen.cash_selector;
		m_objMainControllerHandle.OpenStore();
	}

	private void ShowElementPopup(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		// The close button shows only once an element has been chosen, so the first choice can't
		// be skipped.
		m_btnClose.gameObject.SetActive(eSelElement != eElement.NONE);
		// Slides the popup in from x 11.25 to x -8.25. Selecting an element or closing the popup
		// plays the reverse slide.
		m_objTweenAnim.from = new Vector3(11.25f, 4.4f, -2.5f);
		m_objTweenAnim.to = new Vector3(-8.25f, 4.4f, -2.5f);
		m_objTweenAnim.enabled = true;
		m_objTweenAnim.ResetToBeginning();
		m_objTweenAnim.PlayForward();
		m_btnInfo.gameObject.SetActive(false);
	}

	private void CallbackElementSelected(IUIObject obj)
	{

		if (((UIRadioBtn)(obj)).Value )
		{
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
			if (obj.name == m_btnFireThumb.name)
			{
				eSelElement = eElement.FIRE;
			}
			else if (obj.name == m_btnDarkmatterThumb.name)
			{
				eSelElement = eElement.DARKMATTER;
			}
			else if (obj.name == m_btnElectricThumb.name)
			{
				eSelElement = eElement.ELECTRIC;
			}
			else if (obj.name == m_btnIceThumb.name)
			{
				eSelElement = eElement.ICE;
			}
			// Toggle states for the league background start with four non-element states, so the
			// element's value is offset by 4.
			int eState = 4 + (int)eSelElement;
			next_league_bg.SetToggleState(eState, true);
			next_part_league_symbol.Text = Globals.GetElementSymbol(eSelElement);
			m_objTweenAnim.from = new Vector3(-8.25f, 4.4f, -2.5f);
			m_objTweenAnim.to = new Vector3(11.25f, 4.4f, -2.5f);
			m_objTweenAnim.enabled = true;
			m_objTweenAnim.ResetToBeginning();
			m_objTweenAnim.PlayForward();

			m_btnInfo.gameObject.SetActive(true);
		}
	}



	private void ShowStartTrailEffect(Vector3 startPt, Vector3 endPt)
	{
		// Only one star trail exists at a time, so the old one is destroyed before a new one is
		// made.
		if (StartTrailEffect != null)
		{
			UnityEngine.Object.Destroy(StartTrailEffect.gameObject);
			StartTrailEffect = null;
		}
		StartTrailEffect = Utility.InstantiatePrefab("effects/menu_vfx/star_trail", null, Vector3.zero, Vector3.one);
		// The trail ends slightly above the target rank label.
		endPt.y += 0.3f;
		TweenPosition tween = StartTrailEffect.GetComponent<TweenPosition>();
		tween.worldSpace = true;
		tween.from = startPt;
		tween.to = endPt;
		tween.PlayForward();
	}

	private void CallbackCloseElementPopup(IUIObject obj)
	{
		m_objTweenAnim.from = new Vector3(-8.25f, 4.4f, -2.5f);
		m_objTweenAnim.to = new Vector3(11.25f, 4.4f, -2.5f);
		m_objTweenAnim.enabled = true;
		m_objTweenAnim.ResetToBeginning();
		m_objTweenAnim.PlayForward();
		m_btnInfo.gameObject.SetActive(true);
	}
}
