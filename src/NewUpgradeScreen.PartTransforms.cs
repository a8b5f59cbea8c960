/*
 * Button handlers on the upgrade screen that spend the player's balances to upgrade, instantly
 * finish, or transform the currently selected part of the custom robot. Each handler resolves the
 * same chain first: the part's slot index from the custom robot data, the owned-part record, that
 * slot's upgrade entry, and the static part data for the part's current league. After the
 * affordability check passes, the owned-part state is changed before the currency is deducted,
 * then the user data, APS, and screen are refreshed in that order. Transforms also swap the 3D
 * part and block input until StopTransformEffect runs half a second later. Analytics events are
 * built last, from a fresh read of the owned part so they report the post-change league and stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class NewUpgradeScreen : PopupMessageScreen, IScreen
{
    /// <summary>
    /// Starts a timed upgrade to the next stage, paid in the elemental currency selected by whether
    /// any robot part is elemental; the payload sent with the event is a coin price.
    /// </summary>
    private void PartModuleUpgradePressed(IUIObject obj)
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("PartModuleUpgradePressed");
		}

		// The same index is used both to look up the owned-part record and to pick that record's
		// upgrade entry, so both lookups refer to one slot.
		int iCurrPartIndex 				= MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
		COwnedPart objCurrPartOwnedData = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, iCurrPartIndex); 
		COwnedPartUpgrade lOwnedPartUpgradeInfo = objCurrPartOwnedData.m_lOwnedPartUpgradesInfo[iCurrPartIndex];
		CPart objCurrPartData = CRobotsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, lOwnedPartUpgradeInfo.m_eCurrLeague); 
		// The key for the next stage is the stored stage plus one, cast to eUpgradeStage, with its
		// enum name lowercased. For a stored stage of 2, the key is the lowercased name of
		// eUpgradeStage value 3. A stage with no following entry in m_dictUpgrades makes the
		// indexer throw.
		CUpgrade lNextLevelUpgradeData = objCurrPartData.m_dictUpgrades[((eUpgradeStage)(lOwnedPartUpgradeInfo.m_iUpgradeStage + 1)).ToString().ToLower()];
		
		// IsAnyPartElement() picks the balance both here and in the subtraction below, so the
		// check and the deduction always apply to the same currency.
		if(SecureData.UserData.Instance.Balance.GetElementalCurrency(UpgradeRobot.CustomRobotData.IsAnyPartElement()) >= lNextLevelUpgradeData.m_iReqModules)
		{
			// The delivery duration is passed through, which makes this a timed upgrade, unlike
			// the time skip below, which passes 0.
			COwnedPartsInfo.Instance.UpgradePart(objCurrPartOwnedData.m_sRobotName, selectedPart, iCurrPartIndex, lNextLevelUpgradeData.m_lDeliveryDuration);
			
			SecureData.UserData.Instance.Balance.SubtractElementalCurrency(UpgradeRobot.CustomRobotData.IsAnyPartElement(), lNextLevelUpgradeData.m_iReqModules);
			
			if(Globals.gRGAEnable)
			{
				// The part is read again after UpgradePart so the league logged reflects the state
				// after the upgrade.
				COwnedPart objOwnedPart = COwnedPartsInfo.Instance.GetPartInfo(objCurrPartOwnedData.m_sRobotName, selectedPart, iCurrPartIndex);
	
				string m_Type			= "Custom_" + UpgradeRobot.CustomRobotData.CustomRobotSlot;
				// The tier is logged one-based. Tier 0 and fight index 3 give ";R1_Fight_3".
				string idlevel			= ";R" +(Tournament.Instance.CurrentProgressedTier+1).ToString() +"_Fight_"+Tournament.Instance.PlayerProgressionFightIndex;
				int Rank				= UpgradeRobot.CustomRobotData.CustomRobotHPS.Rank;
				eLeague m_league 		= objOwnedPart.m_lOwnedPartUpgradesInfo[iCurrPartIndex].m_eCurrLeague;
				int upgradeCnt			= UpgradeRobot.GetUpgradeCount();
				string previousScreen	= m_objMainControllerHandle.PreviousScreenName;
				// When the controller has no previous screen name ("none"), the name is taken from
				// the push/pop screen stack instead, as long as that stack is not empty.
				if(Globals.Equals(previousScreen, "none") && !Globals.IsPushPopScreenListEmpty())
				{
					Globals.ScreenBackInfo screenBackInfo = Globals.GetScreenBackInfo();
					previousScreen = screenBackInfo.m_PreviousScreen;
				}
				
				// The second argument is a semicolon-separated record: part, tier/fight, slot
				// type, rank, stage label, upgrade count, league, count again, part, previous
				// screen, and "sink". The last three arguments are "1", the next stage's coin
				// price, and the coin balance after the spend.
				RalletecMobileAnalyticsManager.getInstance().SendEvent(
					  "Upgrade",selectedPart+idlevel+";"+m_Type+";"+Rank+";"+"Stage_"+m_league.ToString()+";"+UpgradeRobot.GetUpgradeCount().ToString()
					  +";"+m_league+";"+upgradeCnt+";"+selectedPart+";"+previousScreen+";"+"sink"
					  ,
					  "1", 
					  lNextLevelUpgradeData.m_objPrice.Coins.ToString() , 
					  SecureData.UserData.Instance.Balance.Coins.ToString()
				);
			}

			// These run only after the state change and the deduction, so the header, APS, and
			// screen all show the new balance and stage.
			m_objMainControllerHandle.UpdateUserDataOnScreen();
			UpgradeRobot.UpdateAps();

			RefreshScreen();
		}
		else
		{
			// A shortage of modules shows a plain OK popup. It does not go through
			// ShowInsufficientPopup or the mini store.
			ShowPopUpMessage (NotifyPopUp.NOTIFY_OK,string.Empty, BaseScreen.GetValueText("insufficient_modules_text"),CallBackMethodName:(IUIObject callback)=>
			{
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
				ClosePopUpMessage ();
			});
		}
	}

	/// <summary>
	/// Dismiss handler for the elemental-unlock popup. It branches on the name of the pressed
	/// object, and any other name does nothing.
	/// </summary>
	private void ElementalPartUnlockCallback(IUIObject obj)
	{
		switch(obj.name)
		{
		case "ok_button":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
			ClosePopUpMessage();
			break;
			
		case "popup_close_btn":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
			ClosePopUpMessage();
			break;
		}
	}

	/// <summary>
	/// Transforms the selected part into the element in eSelElement and pays with coins.
	/// </summary>
	private void PartSilverTransformPressed(IUIObject obj)
	{
		Debug.LogError("PartSilverTransformPressed");
		
		int iCurrPartIndex 				= MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
		COwnedPart objCurrPartOwnedData = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, iCurrPartIndex); 
		COwnedPartUpgrade lOwnedPartUpgradeInfo = objCurrPartOwnedData.m_lOwnedPartUpgradesInfo[iCurrPartIndex];
		CPart objCurrPartData = CRobotsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, lOwnedPartUpgradeInfo.m_eCurrLeague); 

		Debug.LogError(">>>>>>>>>>>> CurrentTier : "+Tournament.Instance.CurrentProgressedTier+" : CurrentFight : "+Tournament.Instance.PlayerProgressionFightIndex);

		// The gate applies only when a platinum part is being transformed, which is the step into
		// elemental. With unlock tier T and fight F, it blocks every tier below T and fights 0 to
		// F-1 of tier T, and allows tier T from fight F onward and any higher tier. The message
		// shows T+1 because tiers are shown one-based.
		if(lOwnedPartUpgradeInfo.m_eCurrLeague == eLeague.PLATINUM)
		{
			if(Tournament.Instance.CurrentProgressedTier < Globals.UNLOCK_ELEMENTAL_PART_TIER ||
			   (Tournament.Instance.CurrentProgressedTier == Globals.UNLOCK_ELEMENTAL_PART_TIER && Tournament.Instance.PlayerProgressionFightIndex < Globals.UNLOCK_ELEMENTAL_PART_FIGHT))
			{
				// The image is instantiated from the asset bundle and handed to the popup. Its
				// local position is set after ShowPopUpMessage, once the popup has taken it.
				GameObject go = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/photos/fire_image"));

				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,BaseScreen.GetValueText("unlock_part_title"), string.Format(BaseScreen.GetValueText("unlock_element_part_message"), Globals.UNLOCK_ELEMENTAL_PART_TIER+1), go,ElementalPartUnlockCallback);
				go.transform.localPosition = new Vector3(1.5f, 1, 0);
				return;
			}
		}
		// The coin balance is cast to int before the comparison with the integer cost.
		if((int)SecureData.UserData.Instance.Balance.Coins >= objCurrPartData.m_objTransformCost.Coins)
		{
			Globals.bShowStarterPackPopUp =  true;
			// The transform is recorded before the coins are subtracted. If the check above
			// failed, neither step happens.
			COwnedPartsInfo.Instance.TransformPart(objCurrPartOwnedData.m_sRobotName, selectedPart, iCurrPartIndex, eSelElement);
			
			SecureData.UserData.Instance.Balance.SubtractCoins(objCurrPartData.m_objTransformCost.Coins);

			if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
			{
				Dictionary<string,long> analyticsData =  new Dictionary<string, long>();
				analyticsData.Add("PART_SILVER_TRANSFORM", -1);
				// The sink is sent as a negative amount, so a cost of 500 is reported as -500.
				analyticsData.Add("SILVER_COINS_SINK", -objCurrPartData.m_objTransformCost.Coins);
				RGGameOfWhalesManager.Converting("PART_SILVER_TRANSFORM",analyticsData);
			}

			m_objMainControllerHandle.UpdateUserDataOnScreen();
			UpgradeRobot.UpdateAps();

			RefreshScreen();

			// The visual swap runs only when a 3D robot exists. Input stays blocked until the
			// Invoke fires StopTransformEffect 0.5 s later. Invoke finds that method by its string
			// name, so renaming the method silently breaks the unblocking.
			if(MainController.m_objCustomRobot != null)
			{
				UIManager.instance.blockInput = true;
				MainController.m_objCustomRobot.ChangeRobotPart(selectedPart,objCurrPartOwnedData.m_sRobotName, lOwnedPartUpgradeInfo.m_eCurrLeague, eSelElement, Globals.gDisableEvents);
				MainController.m_objCustomRobot.StartTransformEffect(selectedPart);
				Invoke("StopTransformEffect",.5f);
			}

			// The part is read again after TransformPart so the league checked for the achievement
			// and logged is the new one.
			COwnedPart objOwnedPart = COwnedPartsInfo.Instance.GetPartInfo(objCurrPartOwnedData.m_sRobotName, selectedPart, iCurrPartIndex);
			
			string m_Type			= "Custom_" + UpgradeRobot.CustomRobotData.CustomRobotSlot;
			string idlevel			= ";R" +(Tournament.Instance.CurrentProgressedTier+1).ToString() +"_Fight_"+Tournament.Instance.PlayerProgressionFightIndex;
			int Rank				= UpgradeRobot.CustomRobotData.CustomRobotHPS.Rank;
			eLeague m_league 		= objOwnedPart.m_lOwnedPartUpgradesInfo[iCurrPartIndex].m_eCurrLeague;
			int upgradeCnt			= UpgradeRobot.GetUpgradeCount();
			// The TransformMaster achievement is submitted only when the resulting league is
			// ELEMENTAL.
			if(m_league == eLeague.ELEMENTAL)
			{
				Achievement.instance.Submit_TransformMaster(AchievementCallBACK);
			}
			if(Globals.gRGAEnable)
			{
				string previousScreen	= m_objMainControllerHandle.PreviousScreenName;
				if(Globals.Equals(previousScreen, "none") && !Globals.IsPushPopScreenListEmpty())
				{
					Globals.ScreenBackInfo screenBackInfo = Globals.GetScreenBackInfo();
					previousScreen = screenBackInfo.m_PreviousScreen;
				}
				
				// The stage field is left empty (";;"), and "Transform" fills the action slot.
				RalletecMobileAnalyticsManager.getInstance().SendEvent(
					"Upgrade",selectedPart+idlevel+";"+m_Type+";"+Rank+";;Transform;"+m_league+";"+upgradeCnt+";"+selectedPart+";"+previousScreen+";"+"sink"
					,
					"1", 
					objCurrPartData.m_objTransformCost.Coins.ToString() , 
					SecureData.UserData.Instance.Balance.Coins.ToString()
					);
			}
		}
		else
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("No Coins");
			}
			 
			// The argument is the shortfall, not the price. A cost of 500 against a balance of 320
			// passes 180.
			ShowInsufficientPopup(objCurrPartData.m_objTransformCost.Coins - (int)SecureData.UserData.Instance.Balance.Coins, eStoreType.COIN);
		}
	}

	/// <summary>
	/// Like the coin transform, but it also needs enough shards from the Shards gacha card. Both
	/// costs are deducted.
	/// </summary>
	private void PartSilverShardsTransPressed(IUIObject obj)
	{
		int iCurrPartIndex = MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
		COwnedPart objCurrPartOwnedData = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, iCurrPartIndex); 
		
		COwnedPartUpgrade lOwnedPartUpgradeInfo = objCurrPartOwnedData.m_lOwnedPartUpgradesInfo[iCurrPartIndex];
		CPart objCurrPartData = CRobotsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, lOwnedPartUpgradeInfo.m_eCurrLeague); 
		// The shard card is fetched before the league gate, and it can be null when the player
		// holds no shards.
		GachaCard objCardInfo = GachaInventoryData.Instance.GetGachaCardInfo(eCardType.Shards);

		if(lOwnedPartUpgradeInfo.m_eCurrLeague == eLeague.PLATINUM)
		{
			if(Tournament.Instance.CurrentProgressedTier < Globals.UNLOCK_ELEMENTAL_PART_TIER ||
			   (Tournament.Instance.CurrentProgressedTier == Globals.UNLOCK_ELEMENTAL_PART_TIER && Tournament.Instance.PlayerProgressionFightIndex < Globals.UNLOCK_ELEMENTAL_PART_FIGHT))
			{
				GameObject go = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/photos/fire_image"));
				
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,BaseScreen.GetValueText("unlock_part_title"), string.Format(BaseScreen.GetValueText("unlock_element_part_message"), Globals.UNLOCK_ELEMENTAL_PART_TIER+1), go,ElementalPartUnlockCallback);
				go.transform.localPosition = new Vector3(1.5f, 1, 0);
				return;
			}
		}
		// Both conditions must hold. A null card fails the check, so the shard deduction below
		// never runs on a null card.
		if((int)SecureData.UserData.Instance.Balance.Coins >= objCurrPartData.m_objTransformCost.Coins && 
		   objCardInfo != null && (int)objCardInfo.Qty >= objCurrPartData.m_objTransformCost.Shards)
		{
			Globals.bShowStarterPackPopUp =  true;
			COwnedPartsInfo.Instance.TransformPart(objCurrPartOwnedData.m_sRobotName, selectedPart, iCurrPartIndex, eSelElement);
			
			SecureData.UserData.Instance.Balance.SubtractCoins(objCurrPartData.m_objTransformCost.Coins);
			
			if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
			{
				Dictionary<string,long> analyticsData =  new Dictionary<string, long>();
				analyticsData.Add("PART_SILVER_SHARDS_TRANSFORM", -1);
				analyticsData.Add("SILVER_COINS_SINK", -objCurrPartData.m_objTransformCost.Coins);
				RGGameOfWhalesManager.Converting("PART_SILVER_SHARDS_TRANSFORM",analyticsData);
			}

			// The quantity is decremented on the card object and then saved with UpdatePref. A
			// card that reaches zero is kept here, unlike the token path, which deletes it.
			objCardInfo.Qty -= objCurrPartData.m_objTransformCost.Shards;
			GachaInventoryData.Instance.UpdatePref(objCardInfo);
			
			m_objMainControllerHandle.UpdateUserDataOnScreen();
			UpgradeRobot.UpdateAps();

			RefreshScreen();
			
			if(MainController.m_objCustomRobot != null)
			{
				UIManager.instance.blockInput = true;
				MainController.m_objCustomRobot.ChangeRobotPart(selectedPart,objCurrPartOwnedData.m_sRobotName, lOwnedPartUpgradeInfo.m_eCurrLeague, eSelElement, Globals.gDisableEvents);
				MainController.m_objCustomRobot.StartTransformEffect(selectedPart);
				Invoke("StopTransformEffect",.5f);
			}

			COwnedPart objOwnedPart = COwnedPartsInfo.Instance.GetPartInfo(objCurrPartOwnedData.m_sRobotName, selectedPart, iCurrPartIndex);
			
			string m_Type			= "Custom_" + UpgradeRobot.CustomRobotData.CustomRobotSlot;
			string idlevel			= ";R" +(Tournament.Instance.CurrentProgressedTier+1).ToString() +"_Fight_"+Tournament.Instance.PlayerProgressionFightIndex;
			int Rank				= UpgradeRobot.CustomRobotData.CustomRobotHPS.Rank;
			eLeague m_league 		= objOwnedPart.m_lOwnedPartUpgradesInfo[iCurrPartIndex].m_eCurrLeague;
			int upgradeCnt			= UpgradeRobot.GetUpgradeCount();
			if(m_league == eLeague.ELEMENTAL)
			{
				Achievement.instance.Submit_TransformMaster(AchievementCallBACK);
			}
			if(Globals.gRGAEnable)
			{
				string previousScreen	= m_objMainControllerHandle.PreviousScreenName;
				if(Globals.Equals(previousScreen, "none") && !Globals.IsPushPopScreenListEmpty())
				{
					Globals.ScreenBackInfo screenBackInfo = Globals.GetScreenBackInfo();
					previousScreen = screenBackInfo.m_PreviousScreen;
				}
				
				RalletecMobileAnalyticsManager.getInstance().SendEvent(
					"Upgrade",selectedPart+idlevel+";"+m_Type+";"+Rank+";;Transform;"+m_league+";"+upgradeCnt+";"+selectedPart+";"+previousScreen+";"+"sink"
					,
					"1", 
					objCurrPartData.m_objTransformCost.Coins.ToString() , 
					SecureData.UserData.Instance.Balance.Coins.ToString()
					);
				
				// A second event records the shard spend with code "10", the shard cost, and the
				// remaining quantity, alongside the coin event above.
				RalletecMobileAnalyticsManager.getInstance().SendEvent(
					"Upgrade",selectedPart+idlevel+";"+m_Type+";"+Rank+";;Transform;"+m_league+";"+upgradeCnt+";"+selectedPart+";"+previousScreen+";"+"sink"
					,
					"10", 
					objCurrPartData.m_objTransformCost.Shards.ToString() , 
					objCardInfo.Qty.ToString()
					);
			}
		}
		else
		{
			// The failure message does not say whether coins or shards ran short.
			ShowPopUpMessage (NotifyPopUp.NOTIFY_OK,string.Empty, "Insufficient funds !!",CallBackMethodName:(IUIObject callback)=>
			                  {
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
				ClosePopUpMessage ();
			});
		}
	}

	/// <summary>
	/// Transforms using tokens that are specific to this robot and part. No coins or cash are
	/// spent.
	/// </summary>
	private void PartTransTokenPressed(IUIObject obj)
	{
		int iCurrPartIndex = MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
		COwnedPart objCurrPartOwnedData = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, iCurrPartIndex); 
		
		COwnedPartUpgrade lOwnedPartUpgradeInfo = objCurrPartOwnedData.m_lOwnedPartUpgradesInfo[iCurrPartIndex];
		CPart objCurrPartData = CRobotsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, lOwnedPartUpgradeInfo.m_eCurrLeague); 
		
		if(lOwnedPartUpgradeInfo.m_eCurrLeague == eLeague.PLATINUM)
		{
			if(Tournament.Instance.CurrentProgressedTier < Globals.UNLOCK_ELEMENTAL_PART_TIER ||
			   (Tournament.Instance.CurrentProgressedTier == Globals.UNLOCK_ELEMENTAL_PART_TIER && Tournament.Instance.PlayerProgressionFightIndex < Globals.UNLOCK_ELEMENTAL_PART_FIGHT))
			{
				GameObject go = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/photos/fire_image"));
				
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,BaseScreen.GetValueText("unlock_part_title"), string.Format(BaseScreen.GetValueText("unlock_element_part_message"), Globals.UNLOCK_ELEMENTAL_PART_TIER+1), go,ElementalPartUnlockCallback);
				go.transform.localPosition = new Vector3(1.5f, 1, 0);
				return;
			}
		}
		// The token card is keyed by both robot name and part name, so tokens for another robot or
		// another part do not count.
		GachaCard objCardInfo = GachaInventoryData.Instance.GetGachaCardInfo(eCardType.TransformToken, objCurrPartData.m_sRobotName, selectedPart.ToString());
		
		if(objCardInfo != null && (int)objCardInfo.Qty >= objCurrPartData.m_iTransformCards)
		{
			Globals.bShowStarterPackPopUp =  true;
			COwnedPartsInfo.Instance.TransformPart(objCurrPartOwnedData.m_sRobotName, selectedPart, iCurrPartIndex, eSelElement);	
			// The card quantity is reduced right after the transform is recorded.
			objCardInfo.Qty -= objCurrPartData.m_iTransformCards;
			
			// A card below one is deleted rather than saved. Holding 2 with a cost of 2 leaves 0,
			// and the card entry is removed.
			if((int)objCardInfo.Qty < 1)
			{
				GachaInventoryData.Instance.DeleteCardData(eCardType.TransformToken, objCurrPartData.m_sRobotName, selectedPart.ToString());
			}	
			else
			{	
				GachaInventoryData.Instance.UpdatePref(objCardInfo);
			}

			m_objMainControllerHandle.UpdateUserDataOnScreen();
			UpgradeRobot.UpdateAps();

			RefreshScreen();
			
			if(MainController.m_objCustomRobot != null)
			{
				UIManager.instance.blockInput = true;
				MainController.m_objCustomRobot.ChangeRobotPart(selectedPart,objCurrPartOwnedData.m_sRobotName, lOwnedPartUpgradeInfo.m_eCurrLeague, eSelElement, Globals.gDisableEvents);
				MainController.m_objCustomRobot.StartTransformEffect(selectedPart);
				Invoke("StopTransformEffect",.5f);
			}

			// This path sends no analytics event. The fresh read feeds only the ELEMENTAL
			// achievement check.
			COwnedPart objOwnedPart = COwnedPartsInfo.Instance.GetPartInfo(objCurrPartOwnedData.m_sRobotName, selectedPart, iCurrPartIndex);
			
			string m_Type			= "Custom_" + UpgradeRobot.CustomRobotData.CustomRobotSlot;
			string idlevel			= ";R" +(Tournament.Instance.CurrentProgressedTier+1).ToString() +"_Fight_"+Tournament.Instance.PlayerProgressionFightIndex;
			int Rank				= UpgradeRobot.CustomRobotData.CustomRobotHPS.Rank;
			eLeague m_league 		= objOwnedPart.m_lOwnedPartUpgradesInfo[iCurrPartIndex].m_eCurrLeague;
			int upgradeCnt			= UpgradeRobot.GetUpgradeCount();
			if(m_league == eLeague.ELEMENTAL)
			{
				Achievement.instance.Submit_TransformMaster(AchievementCallBACK);
			}
		}
		else
		{
			ShowPopUpMessage (NotifyPopUp.NOTIFY_OK,string.Empty, string.Format(BaseScreen.GetValueText("upgrade_insufficent_token_text"), BaseScreen.GetValueText(selectedPart.ToString())), CallBackMethodName:
			                  (IUIObject callback)=>
			                  {
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
				ClosePopUpMessage ();
			});
		}
	}

	/// <summary>
	/// Target of the delayed Invoke in the transform handlers. It unblocks input and moves the
	/// robot's selection from prevPart to selectedPart. It dereferences m_objCustomRobot with no
	/// check; each Invoke is scheduled only inside a non-null check on that object.
	/// </summary>
	private void StopTransformEffect()
	{
		UIManager.instance.blockInput = false;
		MainController.m_objCustomRobot.ChangeSelection(prevPart,selectedPart, false);
	}

	/// <summary>
	/// Transforms using cash, with the same flow as the coin transform. There is no platinum/tier
	/// gate on this path.
	/// </summary>
	private void PartGoldTransformPressed(IUIObject obj)
	{
		Debug.LogError("PartoldTransformPressed");
		
		int iCurrPartIndex 				= MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
		COwnedPart objCurrPartOwnedData = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, iCurrPartIndex); 
		COwnedPartUpgrade lOwnedPartUpgradeInfo = objCurrPartOwnedData.m_lOwnedPartUpgradesInfo[iCurrPartIndex];
		CPart objCurrPartData = CRobotsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, lOwnedPartUpgradeInfo.m_eCurrLeague); 

		// The cash balance is cast to int to compare with the integer transform cash cost.
		if((int)SecureData.UserData.Instance.Balance.Cash >= objCurrPartData.m_objTransformCost.Cash)
		{
			Globals.bShowStarterPackPopUp =  true;
			COwnedPartsInfo.Instance.TransformPart(objCurrPartOwnedData.m_sRobotName, selectedPart, iCurrPartIndex, eSelElement);
			
			// The cash is taken only after TransformPart has recorded the change.
			SecureData.UserData.Instance.Balance.SubtractCash(objCurrPartData.m_objTransformCost.Cash);
			
			if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
			{
				Dictionary<string,long> analyticsData =  new Dictionary<string, long>();
				analyticsData.Add("PART_GOLD_TRANSFORM", -1);
				analyticsData.Add("SILVER_COINS_SINK", -objCurrPartData.m_objTransformCost.Cash);
				RGGameOfWhalesManager.Converting("PART_GOLD_TRANSFORM",analyticsData);
			}

			m_objMainControllerHandle.UpdateUserDataOnScreen();
			UpgradeRobot.UpdateAps();

			RefreshScreen();
			
			if(MainController.m_objCustomRobot != null)
			{
				UIManager.instance.blockInput = true;
				MainController.m_objCustomRobot.ChangeRobotPart(selectedPart,objCurrPartOwnedData.m_sRobotName, lOwnedPartUpgradeInfo.m_eCurrLeague, eSelElement, Globals.gDisableEvents);
				MainController.m_objCustomRobot.StartTransformEffect(selectedPart);
				Invoke("StopTransformEffect",.5f);
			}
			
			COwnedPart objOwnedPart = COwnedPartsInfo.Instance.GetPartInfo(objCurrPartOwnedData.m_sRobotName, selectedPart, iCurrPartIndex);
			
			string m_Type			= "Custom_" + UpgradeRobot.CustomRobotData.CustomRobotSlot;
			string idlevel			= ";R" +(Tournament.Instance.CurrentProgressedTier+1).ToString() +"_Fight_"+Tournament.Instance.PlayerProgressionFightIndex;
			int Rank				= UpgradeRobot.CustomRobotData.CustomRobotHPS.Rank;
			eLeague m_league 		= objOwnedPart.m_lOwnedPartUpgradesInfo[iCurrPartIndex].m_eCurrLeague;
			int upgradeCnt			= UpgradeRobot.GetUpgradeCount();

			if(Globals.gRGAEnable)
			{
				string previousScreen	= m_objMainControllerHandle.PreviousScreenName;
				if(Globals.Equals(previousScreen, "none") && !Globals.IsPushPopScreenListEmpty())
				{
					Globals.ScreenBackInfo screenBackInfo = Globals.GetScreenBackInfo();
					previousScreen = screenBackInfo.m_PreviousScreen;
				}
				
				// Cash spends are logged with code "3". The coin spends in this file use "1", and
				// the shard spend uses "10".
				RalletecMobileAnalyticsManager.getInstance().SendEvent(
					"Upgrade",selectedPart+idlevel+";"+m_Type+";"+Rank+";;Transform;"+m_league+";"+upgradeCnt+";"+selectedPart+";"+previousScreen+";"+"sink"
					,
					"3", 
					objCurrPartData.m_objTransformCost.Cash.ToString() , 
					SecureData.UserData.Instance.Balance.Cash.ToString()
					);
			}
		}
		else
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("No cash");							
			}
			
			// The shortfall is passed as a CASH store type, so the mini store or the cash popup is
			// offered.
			ShowInsufficientPopup(objCurrPartData.m_objTransformCost.Cash - (int)SecureData.UserData.Instance.Balance.Cash, eStoreType.CASH);
		}
	}

	/// <summary>
	/// Finishes the next upgrade stage at once for cash, instead of starting a timed delivery.
	/// </summary>
	private void PartGoldTimeSkipPressed(IUIObject obj)
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("PartGoldTimeSkipPressed");
		}
		
		int iCurrPartIndex 				= MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
		COwnedPart objCurrPartOwnedData = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, iCurrPartIndex); 
		COwnedPartUpgrade lOwnedPartUpgradeInfo = objCurrPartOwnedData.m_lOwnedPartUpgradesInfo[iCurrPartIndex];
		CPart objCurrPartData = CRobotsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, lOwnedPartUpgradeInfo.m_eCurrLeague); 
		// The key is derived the same way as in PartModuleUpgradePressed: stored stage plus one,
		// lowercased.
		CUpgrade lNextLevelUpgradeData = objCurrPartData.m_dictUpgrades[((eUpgradeStage)(lOwnedPartUpgradeInfo.m_iUpgradeStage + 1)).ToString().ToLower()];

		if((int)SecureData.UserData.Instance.Balance.Cash >= lNextLevelUpgradeData.m_iCashForInstDelivery)
		{
			// A delivery duration of 0 makes the upgrade take effect with no wait.
			COwnedPartsInfo.Instance.UpgradePart(objCurrPartOwnedData.m_sRobotName, selectedPart, iCurrPartIndex, 0);
			SecureData.UserData.Instance.Balance.SubtractCash(lNextLevelUpgradeData.m_iCashForInstDelivery);

			if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
			{
				Dictionary<string,long> analyticsData =  new Dictionary<string, long>();
				analyticsData.Add("PART_TIME_SKIP", -1);
				analyticsData.Add("GOLD_COINS_SINK", -lNextLevelUpgradeData.m_iCashForInstDelivery);
				RGGameOfWhalesManager.Converting("PART_TIME_SKIP",analyticsData);
			}

			m_objMainControllerHandle.UpdateUserDataOnScreen();
			UpgradeRobot.UpdateAps();

			// CheckAbilityUnlock runs after APS is recomputed and before the screen redraw, so any
			// newly unlocked ability appears in the refresh.
			CheckAbilityUnlock();
			RefreshScreen();
			
			COwnedPart objOwnedPart = COwnedPartsInfo.Instance.GetPartInfo(objCurrPartOwnedData.m_sRobotName, selectedPart, iCurrPartIndex);
			
			string m_Type			= "Custom_" + UpgradeRobot.CustomRobotData.CustomRobotSlot;
			string idlevel			= ";R" +(Tournament.Instance.CurrentProgressedTier+1).ToString() +"_Fight_"+Tournament.Instance.PlayerProgressionFightIndex;
			int Rank				= UpgradeRobot.CustomRobotData.CustomRobotHPS.Rank;
			eLeague m_league 		= objOwnedPart.m_lOwnedPartUpgradesInfo[iCurrPartIndex].m_eCurrLeague;
			int upgradeCnt			= UpgradeRobot.GetUpgradeCount();
			// The stage read here is the stage after the upgrade. Skipping from stage 2 reads 3.
			int currentStage 		= objOwnedPart.m_lOwnedPartUpgradesInfo[iCurrPartIndex].m_iUpgradeStage;

			// A trail effect plays from the part's rank widget to the current-rank widget.
			ShowStartTrailEffect(part_rank.transform.position, m_objCurrentRank.transform.position);

			// League value 0 with stage 3 submits BronzeAge. Stages 7 or 8 in league 0 submit
			// BronzeMedal.
			if((int)m_league == 0 && currentStage == 3)
			{
				Achievement.instance.Submit_BronzeAge(AchievementCallBACK);
			}

			if((int)m_league == 0)
			{
				if(currentStage == 7 || currentStage == 8)
				{
					Achievement.instance.Submit_BronzeMedal(AchievementCallBACK);
				}
			}
			
			// During the BYOR tutorial's skip-wait step, WeldDone is submitted and the tutorial
			// moves on to the special-move step. The return then skips the normal Upgrade
			// analytics event below.
			if(Globals.BYORTutorialModeActive && Globals.CurrTutorialState == eTutorialStates.UPGRADE_SKIP_WAIT_TIME)
			{
				Achievement.Instance.Submit_WeldDone(AchievementCallBACK);
				if(Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent(
						"FTUE_Upgrade","Skip_Upgrade_Timer"+";;;;;;;;;;"+"Sink","3", 
						lNextLevelUpgradeData.m_iCashForInstDelivery.ToString(), 
						SecureData.UserData.Instance.Balance.Cash.ToString()
						);
				}
				
				Globals.CurrTutorialState = eTutorialStates.UPGRADE_SPECIAL_MOVE_INFO;
				bStopSkipCTA = true;
				ShowNewUpgradeTutorial();
				
				return;
			}
			else
			{
				// Outside that tutorial step, WeldDone is submitted only when the part reaches
				// stage 1.
				if(currentStage == 1)
				{
					Achievement.Instance.Submit_WeldDone(AchievementCallBACK);
				}
			}

			if(Globals.gRGAEnable)
			{
				string previousScreen	= m_objMainControllerHandle.PreviousScreenName;
				if(Globals.Equals(previousScreen, "none") && !Globals.IsPushPopScreenListEmpty())
				{
					Globals.ScreenBackInfo screenBackInfo = Globals.GetScreenBackInfo();
					previousScreen = screenBackInfo.m_PreviousScreen;
				}
				
				// The Install_Now event logs the stage after the upgrade and the next stage's
				// price from m_objPrice.Cash.
				RalletecMobileAnalyticsManager.getInstance().SendEvent(
					   "Upgrade",		
						selectedPart+idlevel+";"+m_Type+";"+Rank+";"+"Stage_" +currentStage
						+";Install_Now;"
						+m_league+";"+upgradeCnt
						+";"+selectedPart+";"+previousScreen+";"+"sink"
					   ,"3", 
						lNextLevelUpgradeData.m_objPrice.Cash.ToString() , 
						SecureData.UserData.Instance.Balance.Cash.ToString()
						);
			}
		}
		else
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("No cash");							
			}
			// The shortfall is the instant-delivery cost minus the cash balance. For example, 50
			// against 30 gives 20.
			ShowInsufficientPopup(lNextLevelUpgradeData.m_iCashForInstDelivery - (int)SecureData.UserData.Instance.Balance.Cash, eStoreType.CASH);
			// If the upgrade tutorial is waiting on the skip step, the state stays
			// UPGRADE_SKIP_WAIT_TIME, bStopSkipCTA is set, and the tutorial is shown again
			// alongside the insufficient-cash prompt.
			if(Globals.bIsInUpgradeTutorial)
			{
				if(Globals.CurrTutorialState == eTutorialStates.UPGRADE_SKIP_WAIT_TIME)
				{
					Globals.CurrTutorialState = eTutorialStates.UPGRADE_SKIP_WAIT_TIME;
					bStopSkipCTA = true;
					ShowNewUpgradeTutorial();
				}
			}
		}
	}

	/// <summary>
	/// Opens the full-upgrade panel. Part data is read here only to build the analytics label when
	/// analytics is enabled.
	/// </summary>
	private void PartFullUpgradePressed(IUIObject obj)
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("##################### Upgrade_Menu : PartFullUpgradePressed");
		}
		if(Globals.gRGAEnable)
		{
			int iCurrPartIndex					= MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)selectedPart];
			COwnedPart objCurrPartOwnedData		= COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)selectedPart], selectedPart, iCurrPartIndex);
			// The label appends the league and stage, for example ";GOLD;4" (illustrative), to the
			// tier/fight string below.
			string m_Type						= ";"+objCurrPartOwnedData.m_lOwnedPartUpgradesInfo[iCurrPartIndex].m_eCurrLeague.ToString()+";"+objCurrPartOwnedData.m_lOwnedPartUpgradesInfo[iCurrPartIndex].m_iUpgradeStage;

			RalletecMobileAnalyticsManager.getInstance().SendEvent("Upgrade_Menu", "Part_Full_Upgrade;R" +(Tournament.Instance.CurrentProgressedTier+1).ToString() +"_Fight_"+Tournament.Instance.PlayerProgressionFightIndex+m_Type, 
			    string.Empty , string.Empty, string.Empty);
		}
		if(Debug.isDebugBuild)
		{
			Debug.Log("PartFullUpgradePressed");
		}
		// The flag is set before RefreshScreen so the redraw includes the panel. The rank and
		// discounted cost are calculated after the redraw.
		m_FullUpgradePanelActive = true;
  		RefreshScreen();

		CalculateFullUpgradePanelRankAndCostWithDiscount();
		// The panel's button is tinted black at 0.61 alpha.
		m_TransFullUpgradePanel.GetComponent<UIButton>().Color = new Color(0, 0, 0, 0.61f);
	}

	/// <summary>
	/// Lights stage pips 1 to 7 up to the given stage and writes progress across all leagues,
	/// assuming 7 stages per league. League 1, stage 3 shows "10/14": 1*7+3 over 7*(1+1).
	/// </summary>
	private void SetStageProgress(Transform progTrans, eUpgradeStage stage, eLeague league)
	{
		for(int i = 1; i <= 7; ++i)
		{
			// Pip i is enabled when i <= stage, so stage 0 leaves all seven pips off.
			progTrans.FindTransform("stage" +i).GetComponent<UIButton>().controlIsEnabled = i <= (int)stage;
		}
		progTrans.FindTransform("progress_text").GetComponent<SpriteText>().Text = ((int)league * 7 + (int)stage) + "/" + 7 * ((int)league + 1);
	}

	/// <summary>
	/// Offers a way to cover a shortfall. The mini store opens when CMinistoreInfo allows it for
	/// this type and amount; otherwise a yes/no popup opens.
	/// </summary>
	private void ShowInsufficientPopup(int aInsuffcientBy, eStoreType aType)
	{
		if(CMinistoreInfo.Instance.CanShowMinistore(aType, aInsuffcientBy))
		{
			m_objMainControllerHandle.SetMinistoreData(aType, aInsuffcientBy, "UpgradeScreen", "upgrade");
			m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP); 
		}
		else
		{
			// Only COIN goes to GetMoreCoins; every other store type, including CASH, goes to
			// GetMoreCash.
			if(aType == eStoreType.COIN)
			{
				ShowPopUpMessage (NotifyPopUp.NOTIFY_YES_NO,string.Empty, BaseScreen.GetValueText("insufficientcoins_text"),CallBackMethodName:GetMoreCoins);
			}
			else
			{
				ShowPopUpMessage (NotifyPopUp.NOTIFY_YES_NO,string.Empty, BaseScreen.GetValueText("insufficientcash_text"),CallBackMethodName:GetMoreCash);
			}
		}
	}
}
