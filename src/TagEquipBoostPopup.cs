/*
 * Runs a popup that offers one boost for each of the three roster robots in a tag fight and
 * charges gold to equip them, one at a time or all together at a discount. Start finds every child
 * widget by path and then binds the button callbacks. ShowScreen refreshes the player, buff and
 * pricing sections in that order. The buff section fills genratedBuff, and both the pricing
 * section and the purchase callbacks read it. A purchase writes the bought buff into
 * SecureData.UserData's boost slots, saves them, adds inventory, redraws this popup and the
 * prefight screen, and reports the spend to analytics.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class TagEquipBoostPopup : PopupMessageScreen
{
	/// <summary>
	/// Found by object name in GetAllHandler when not already set. Used to hide this popup, open
	/// the mini-store and refresh the prefight screen after a purchase.
	/// </summary>
	TagUIController m_objTagControllerHandle;

	// Inner Gameobject
	private Transform m_transRobotSection;
	/// <summary>
	/// The per-robot arrays below hold three entries, indexed like the child objects player_0 to
	/// player_2 and like the player boost slots.
	/// </summary>
	private Transform[] player_trans = new Transform[3];
	private SpriteText[] robot_name = new SpriteText[3];
	private SpriteText[] robot_rank = new SpriteText[3];
	private UIButton[] robot_img = new UIButton[3];
	private SpriteText[] boost_equip_purchase_txt = new SpriteText[3];
	private UIButton[] equip_btn = new UIButton[3];
	private SpriteText[] boost_cost = new SpriteText[3];
	private UIButton[] boost_img = new UIButton[3];
	private SpriteText[] boost_qty = new SpriteText[3];
	private Transform[] boost_bg = new Transform[3];
	/// <summary>
	/// The buff offered for each slot during the current showing. It is INVALID where the slot
	/// already holds a boost, so pricing and Equip All skip that slot.
	/// </summary>
	private eTappableBuff[] genratedBuff = new eTappableBuff[3];

	private Transform m_transPricingSection;
	private SpriteText m_txtDisc;
	private SpriteText m_txtOrigCost;
	private SpriteText m_txtOfferCost;
	private UIButton m_btnEquipAll;

	private UIButton m_btnClose;
	private UIButton m_btnFight;
	// End

	void Start()
	{
		// The base start runs first, and GetAllHandler runs before InitScreen because InitScreen
		// binds delegates to the buttons it finds.
		base.Start();

		GetAllHandler();
		InitScreen();
	}

	void Update()
	{

	}

	#region Init Functions
	public void GetAllHandler()
	{
		if(m_objTagControllerHandle == null) {
			m_objTagControllerHandle = GameObject.Find("TagUIController").GetComponent<TagUIController>();
		}

		m_transRobotSection = m_CM.Find("PopUpwindow/popup_bg/robot_section");
		for(int i =0; i < 3; i++) {
			// Each equip button sits under player_i, and CallbackEquipBtnClicked reads the slot
			// index back out of that parent's name.
			player_trans[i] = m_transRobotSection.Find("player_"+i);
			robot_name[i] = player_trans[i].Find("name_bg/robot_name").GetComponent<SpriteText>();
			robot_rank[i] = player_trans[i].Find("rank_bg/robot_rank").GetComponent<SpriteText>();
			robot_img[i] = player_trans[i].Find("robot_img").GetComponent<UIButton>();
			boost_equip_purchase_txt[i] = player_trans[i].Find("boost_equip_purchase_txt").GetComponent<SpriteText>();
			equip_btn[i] = player_trans[i].Find("equip_btn").GetComponent<UIButton>();
			boost_cost[i] = player_trans[i].Find("equip_btn/boost_cost").GetComponent<SpriteText>();
			boost_img[i] = player_trans[i].Find("equip_btn/boost_img").GetComponent<UIButton>();
			boost_qty[i] = player_trans[i].Find("equip_btn/boost_qty").GetComponent<SpriteText>();
			boost_bg[i] = player_trans[i].Find("boost_bg");
		}

		m_transPricingSection = m_CM.Find("PopUpwindow/popup_bg/pricing_section");
		m_txtDisc = m_transPricingSection.Find("discount_section/disc_amt").GetComponent<SpriteText>();
		m_txtOrigCost = m_transPricingSection.Find("offer_section/original_cost").GetComponent<SpriteText>();
		m_txtOfferCost = m_transPricingSection.Find("offer_section/offer_cost").GetComponent<SpriteText>();
		m_btnEquipAll = m_transPricingSection.Find("equip_all_btn").GetComponent<UIButton>();

		m_btnClose = m_CM.Find("PopUpwindow/popup_header_part/popup_close_btn").GetComponent<UIButton>();
		m_btnFight = m_CM.Find("PopUpwindow/fight_btn").GetComponent<UIButton>();
	}

	private void InitScreen()
	{
		// All three equip buttons share one callback, which works out which slot was tapped from
		// the button's parent.
		m_btnClose.SetValueChangedDelegate(CallbackCloseBtnClicked);
		m_btnFight.SetValueChangedDelegate(CallbackFightBtnClicked);
		m_btnEquipAll.SetValueChangedDelegate(CallbackEquipAllBtnClicked);
		for(int i = 0; i < 3; i++)
		{
			equip_btn[i].SetValueChangedDelegate(CallbackEquipBtnClicked);
		}
	}
	#endregion


	#region Screen Dependent Functions

	/// <summary>
	/// Shows the screen.
	/// </summary>
	public void ShowScreen()
	{
		transform.gameObject.SetActive(true);
		BaseScreen.ChangSpriteTextObject(gameObject);
		
		
		// UpdateScreen runs on every show, so buffs are offered again each time the popup opens.
		UpdateScreen();
	}

	/// <summary>
	/// Updates the screen.
	/// </summary>
	public void UpdateScreen()
	{
		// The buff section must run before the pricing section, because pricing sums the
		// genratedBuff values that the buff section has just chosen.
		UpdatePlayerSection();
		UpdateBuffSection();
		UpdatePricingSection();
	}

	/// <summary>
	/// Hides the screen.
	/// </summary>
	public void HideScreen()
	{
		transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// update player data
	/// </summary>
	private void UpdatePlayerSection()
	{
		for(int i = 0; i < 3; i++)
		{
			// Reads the first three robots of the tag roster. Their order sets which robot appears
			// in which slot.
			robot_name[i].Text = TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.RobotDisplayName.ToUpper();
			robot_rank[i].Text = "*" + TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank;

			Texture objTextHandle = null;
			// Custom robots use a portrait snapshot from their slot. The others load a medium bio
			// card whose asset path is built from RobotName.
			if(TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.IsCustomRobot) {
				objTextHandle = Utility.GetRobotSnapshot(TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.CustomRobotData.CustomRobotSlot, eSnapshotType.PORTRAIT);
			} else {
				string sAssetPath = "robotscards_ab/robot_bios_cards_medium/" + TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.RobotName + "_card_0";
				objTextHandle = (Texture)AssetBundles.LoadResource(sAssetPath,null,typeof(Texture));
			}
			
			// When no texture loads, the image keeps whatever material texture it already had.
			if(objTextHandle != null) {
				robot_img[i].GetComponent<Renderer>().material.SetTexture("_MainTex", objTextHandle);
			}
		}
	}

	/// <summary>
	/// Update buff data
	/// </summary>
	private void UpdateBuffSection()
	{
		// This list holds only buffs that no slot has equipped, in shuffled order. Empty slots
		// take buffs from its front.
		List<eTappableBuff> genMatched = GetRandomBuffList();
		for(int i = 0; i < 3; i++)
		{
			// Removes the buff prefab placed by an earlier refresh, so calling this again after a
			// purchase does not stack prefabs under boost_bg.
			if(boost_bg[i].childCount > 0) {
				GameObject.Destroy(boost_bg[i].GetChild(0).gameObject);
			}

			if(SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[i] == eTappableBuff.INVALID) {
				// Taking the head of the list and removing it gives each empty slot a different
				// buff.
				genratedBuff[i] = genMatched[0];
				genMatched.RemoveAt(0);

				boost_equip_purchase_txt[i].gameObject.SetActive(false);
				equip_btn[i].gameObject.SetActive(true);
				// The shown cost is the unit cash price times boostQty. For example, a price of
				// 100 with boostQty 3 shows the gold symbol, a space and 300.
				boost_cost[i].Text = Globals.GOLD_SYMBOL + " " + (TappableBuffsData.Instance.GetTappableBuffData(genratedBuff[i]).BuffPrice.Cash * TagProgressionController.Instance.boostQty);
				boost_qty[i].Text = "x" + TagProgressionController.Instance.boostQty;

				string sAssetPath = "menuprefabs/gacha_system/images/" + GetBuffImageName(genratedBuff[i]);
				boost_img[i].GetComponent<MeshRenderer>().material.mainTexture = (Texture2D)AssetBundles.LoadResource(sAssetPath, null, typeof(Texture2D));

				boost_bg[i].gameObject.SetActive(false);
			} else {
				// An equipped slot offers nothing. It shows the equipped status text and places a
				// prefab named after the equipped buff inside boost_bg.
				genratedBuff[i] = eTappableBuff.INVALID;
				boost_equip_purchase_txt[i].gameObject.SetActive(true);
				equip_btn[i].gameObject.SetActive(false);
				boost_bg[i].gameObject.SetActive(true);
				boost_equip_purchase_txt[i].Text = GetValueText("status_equipped");

				string sPrefabPath = "menuprefabs/buff/" + SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[i].ToString().ToUpper();
				Utility.InstantiatePrefab(sPrefabPath, boost_bg[i], new Vector3(0, 0, -0.1f), Vector3.one);
			}
		}
	}

	/// <summary>
	/// Return buff name based image name
	/// </summary>
	/// <returns>The buff image name.</returns>
	/// <param name="eBuff">E buff.</param>
	private string GetBuffImageName(eTappableBuff eBuff)
	{
		// Returns an empty string for any other value, which leaves the loaded image path as the
		// bare folder.
		switch(eBuff)
		{
			case eTappableBuff.FULL_HEALTH:
				return "buff_fullhealth";
			case eTappableBuff.FULL_BATTLEGUAGE:
				return "buff_fullbattlegauge";
			case eTappableBuff.DOUBLE_DAMAGE:
				return "buff_doubledamage";
			case eTappableBuff.FULL_DEFENSE:
				return "buff_fulldefense";
		}
		return string.Empty;
	}

	/// <summary>
	/// Return random assined buff list
	/// </summary>
	/// <returns>The random buff list.</returns>
	List<eTappableBuff> GetRandomBuffList() {

		// The candidates are the first four integer values of eTappableBuff.
		List<eTappableBuff> lstAllBuffs = new List<eTappableBuff>();
		for(int i = 0; i < 4; i++) {
			lstAllBuffs.Add((eTappableBuff)i);
		}

		// Removes each buff that a player slot already holds, so an equipped buff is never offered
		// again.
		for(int i = 0; i < 3; i++) {
			if(SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[i] != eTappableBuff.INVALID) {
				int nIndex = -1;
				for(int j = 0; j < lstAllBuffs.Count; j++) {
					if(SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[i] == lstAllBuffs[j]) {
						nIndex = j;
						break;
					}
				}
				lstAllBuffs.RemoveAt(nIndex);
			}	
		}

		List<eTappableBuff> lstRandomBuffs = new List<eTappableBuff>();
		// The integers returned by Utility.GenerateRandomIntArray are used as indexes to reorder
		// the remaining candidates. For example, if the remaining candidates are [A, B] and the
		// indexes are [1, 0], the result is [B, A].
		List<int> randomIndex = Utility.GenerateRandomIntArray(lstAllBuffs.Count);
		for(int i = 0; i < lstAllBuffs.Count; i++) {
			lstRandomBuffs.Add(lstAllBuffs[randomIndex[i]]);
		}
		return lstRandomBuffs;
	}

	/// <summary>
	/// Update pricing data
	/// </summary>
	private void UpdatePricingSection()
	{
		// number totals the undiscounted cost of every offered buff, and ebuffCount counts how
		// many slots have an offer.
		int number = 0;
		int ebuffCount = 0;
		for(int i = 0; i < 3; i++)
		{
			if(genratedBuff[i] != eTappableBuff.INVALID) {
				number += (TappableBuffsData.Instance.GetTappableBuffData(genratedBuff[i]).BuffPrice.Cash * TagProgressionController.Instance.boostQty);
				ebuffCount++;
			}
		}

		// The bundle discount is shown only when two or more slots have an offer. Otherwise the
		// whole pricing section, including Equip All, is hidden.
		if(ebuffCount > 1) {
			m_txtDisc.Text = TagProgressionController.Instance.boostDiscount[(int)Globals.UserType]+"%";
			m_txtOrigCost.Text = Globals.GOLD_SYMBOL + number;
			// The percent comes from boostDiscount, indexed by the user type, and the cast
			// truncates. For example, number 400 with a discount of 15 gives 400 - 60 = 340, and
			// number 250 with 15 gives 250 - 37.5 = 212.5, shown as 212.
			m_txtOfferCost.Text = ((int)(number - (number * TagProgressionController.Instance.boostDiscount[(int)Globals.UserType] / 100.0f))).ToString();
		} else {
			m_transPricingSection.gameObject.SetActive(false);
		}
	}
	#endregion

	#region Callback functions
	/// <summary>
	/// On click buy button
	/// </summary>
	/// <param name="obj">Object.</param>
	private void CallbackEquipBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		Debug.Log(obj.transform.parent.name);
		// The parent is named player_N, so splitting it on '_' gives the slot index. For example,
		// "player_2" becomes ["player", "2"], which gives 2.
		string[] _strArr = obj.transform.parent.name.Split('_');
		int nIndex = Globals.ConvertToInt(_strArr[1]);

		// This is the same price times boostQty that the slot's button shows.
		int nCost = (TappableBuffsData.Instance.GetTappableBuffData(genratedBuff[nIndex]).BuffPrice.Cash * TagProgressionController.Instance.boostQty);

		if(SecureData.UserData.Instance.Balance.Cash >= nCost) {
			SecureData.UserData.Instance.Balance.SubtractCash(nCost);

			if(RGGameOfWhalesManager.IsGameOfWhalesEnable) {
				var sinkItems = new Dictionary<string, long>();
				// The sink report lists one equip item and the spent gold as negative amounts.
				sinkItems.Add("TAG_EQUIP_BOOST", -1);
				sinkItems.Add("GOLD_COINS_SINK", -nCost);
				RGGameOfWhalesManager.Converting("TAG_EQUIP_BOOST", sinkItems);
			}

			// The buff goes into the player's slot and is saved at once. boostQty - 1 more of it
			// go into the inventory, beside the one now in the slot.
			SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[nIndex] = genratedBuff[nIndex];
			SecureData.UserData.Instance.m_BoostSystem.SavePlayerBoostsToPref();
			Globals.PutBuffToInventory(genratedBuff[nIndex], TagProgressionController.Instance.boostQty - 1);

			// Update Screen
			UpdateBuffSection();
			UpdatePricingSection();
			m_objTagControllerHandle.m_objTagPrefightScreen.UpdatePlayerBuffSection();
			m_objTagControllerHandle.UpdateUserDataOnScreen();

			if(Globals.gRGAEnable) {
				string l_Event = "Tag_Fight_Popup";

				// The screen name joins the lowercased ladder type with the fight number at the
				// current ladder progress.
				string Screen_name = TagProgressionController.Instance.SelectedLadderType.ToString().ToLower() + ".Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo;
				string metrics1 = "Buff";
				
				string metrics2 = "Buff";
				string metrics3 = "Buff_" + nIndex;
				
				string metrics4 = string.Empty;
				string metrics5 = string.Empty;
				string metrics6 = string.Empty;
				string metrics7 = string.Empty;
				string metrics8 = string.Empty;
				string metrics9 = string.Empty;
				
				string metrics10 = "Sink";
				
				string metrics11 = "3";
				string metrics12 = nCost.ToString();
				string metrics13 = SecureData.UserData.Instance.Balance.Cash.ToString();
				
				// The second argument is eleven fields joined by semicolons: the screen name, then
				// metrics1 to metrics10, with empty fields kept so the positions stay fixed.
				RalletecMobileAnalyticsManager.getInstance().SendEvent(
					l_Event,
					Screen_name + ";" + metrics1 + ";" + metrics2 + ";" + metrics3 + ";" + metrics4 + ";" + metrics5 + ";" + metrics6 + ";" + metrics7 + ";" + metrics8 + ";" + metrics9 + ";" + metrics10,
					metrics11,
					metrics12,
					metrics13);
			}
		} else {
			// The shortfall in gold. For example, a cost of 300 with a balance of 250 gives 50,
			// which is passed to the mini-store check.
			int nDiff = nCost - (int)SecureData.UserData.Instance.Balance.Cash;
			if (CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, nDiff))
			{
				m_objTagControllerHandle.SetMinistoreData(eStoreType.CASH, nDiff, "TagEqualizePopup",string.Empty);
				m_objTagControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
			}
			else
			{
				// When the mini-store cannot be shown, a single OK warning appears. Its button
				// only closes the message.
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, 
				                 GetValueText("warning_title"),
				                 GetValueText("insufficient_gold"),
				                 delegate(IUIObject callBack)
				{
					SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
				});
			}
		}
	}

	/// <summary>
	/// close button callback
	/// </summary>
	/// <param name="obj">Object.</param>
	private void CallbackCloseBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		// Closing goes through the controller by popup type rather than through HideScreen.
		m_objTagControllerHandle.HideCustomPopUp(ePopupType.TAG_EQUIP_BOOST_POPUP);

		if(Globals.gRGAEnable) {
			string l_Event = "Tag_Fight_Popup";

			string Screen_name = TagProgressionController.Instance.SelectedLadderType.ToString().ToLower() + ".Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo;
			string metrics1 = "Buff";
			
			string metrics2 = "Close";
			string metrics3 = string.Empty;
			
			string metrics4 = string.Empty;
			string metrics5 = string.Empty;
			string metrics6 = string.Empty;
			string metrics7 = string.Empty;
			string metrics8 = string.Empty;
			string metrics9 = string.Empty;

			string metrics10 = string.Empty;

			RalletecMobileAnalyticsManager.getInstance().SendEvent(
				l_Event,
				Screen_name + ";" + metrics1 + ";" + metrics2 + ";" + metrics3 + ";" + metrics4 + ";" + metrics5 + ";" + metrics6 + ";" + metrics7 + ";" + metrics8 + ";" + metrics9 + ";" + metrics10,
				string.Empty,
				string.Empty,
				string.Empty);
		}
	}

	/// <summary>
	/// fight button callback
	/// </summary>
	/// <param name="obj">Object.</param>
	private void CallbackFightBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		// Starts the tag fight directly from this popup, whether or not any buffs were bought.
		m_objTagControllerHandle.m_objTagPrefightScreen.LoadTagMode();
	}

	/// <summary>
	/// equip button callback
	/// </summary>
	/// <param name="obj">Object.</param>
	private void CallbackEquipAllBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		// The total is recomputed here in the same way as in UpdatePricingSection. It is not read
		// from the shown offer text, and the discount is applied with the same truncating cast.
		int number = 0;
		for(int i = 0; i < 3; i++)
		{
			if(genratedBuff[i] != eTappableBuff.INVALID) {
				number += (TappableBuffsData.Instance.GetTappableBuffData(genratedBuff[i]).BuffPrice.Cash * TagProgressionController.Instance.boostQty);
			}
		}
		
		number = (int)(number - (number * TagProgressionController.Instance.boostDiscount[(int)Globals.UserType] / 100.0f));

		// The whole discounted total is charged at once. If the gold is short, no slot is filled.
		if(SecureData.UserData.Instance.Balance.Cash >= number) {
			SecureData.UserData.Instance.Balance.SubtractCash(number);

			if(RGGameOfWhalesManager.IsGameOfWhalesEnable) {
				var sinkItems = new Dictionary<string, long>();
				sinkItems.Add("TAG_EQUIP_BOOST_ALL", -1);
				sinkItems.Add("GOLD_COINS_SINK", -number);
				RGGameOfWhalesManager.Converting("TAG_EQUIP_BOOST_ALL", sinkItems);
			}

			for(int i = 0; i < 3; i++)
			{
				// Slots that already hold a boost are skipped, so only the slots with offers are
				// written and saved.
				if(genratedBuff[i] == eTappableBuff.INVALID) {
					continue;
				}

				SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[i] = genratedBuff[i];
				SecureData.UserData.Instance.m_BoostSystem.SavePlayerBoostsToPref();
				Globals.PutBuffToInventory(genratedBuff[i], TagProgressionController.Instance.boostQty - 1);
			}

			UpdateBuffSection();
			UpdatePricingSection();
			m_objTagControllerHandle.m_objTagPrefightScreen.UpdatePlayerBuffSection();
			m_objTagControllerHandle.UpdateUserDataOnScreen();

			if(Globals.gRGAEnable) {
				string l_Event = "Tag_Fight_Popup";

				string Screen_name = TagProgressionController.Instance.SelectedLadderType.ToString().ToLower() + ".Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo;
				string metrics1 = "Buff";
				
				// This event has the same layout as a single equip. Buff_All replaces the slot
				// tag, and metrics12 carries the discounted total.
				string metrics2 = "Buff_All";
				string metrics3 = string.Empty;
				
				string metrics4 = string.Empty;
				string metrics5 = string.Empty;
				string metrics6 = string.Empty;
				string metrics7 = string.Empty;
				string metrics8 = string.Empty;
				string metrics9 = string.Empty;
				
				string metrics10 = "Sink";
				
				string metrics11 = "3";
				string metrics12 = number.ToString();
				string metrics13 = SecureData.UserData.Instance.Balance.Cash.ToString();
				
				RalletecMobileAnalyticsManager.getInstance().SendEvent(
					l_Event,
					Screen_name + ";" + metrics1 + ";" + metrics2 + ";" + metrics3 + ";" + metrics4 + ";" + metrics5 + ";" + metrics6 + ";" + metrics7 + ";" + metrics8 + ";" + metrics9 + ";" + metrics10,
					metrics11,
					metrics12,
					metrics13);
			}
		} else {
			// The shortfall is taken against the discounted total, not the undiscounted sum.
			int nDiff = number - (int)SecureData.UserData.Instance.Balance.Cash;
			if (CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, nDiff))
			{
				m_objTagControllerHandle.SetMinistoreData(eStoreType.CASH, nDiff, "TagEquipBoostPopup",string.Empty);
				m_objTagControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
			}
			else
			{
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, 
				                 GetValueText("warning_title"),
				                 GetValueText("insufficient_gold"),
				                 delegate(IUIObject callBack)
				{
					SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
				});
			}
		}
	}
	#endregion
}
