/*
 * Lets the player pay gold to raise each of three roster robots to the rank of its opponent in the
 * current tag ladder fight, singly or all at once. UpdateScreen reads the current fight and
 * pricing from the progression singletons, then fills the per-robot rows and the bundle pricing
 * panel. Purchases overwrite the robot's stats with the opponent's, keep its health percentage,
 * deduct cash, refresh the controller's currency display and send analytics. If cash is short, the
 * mini store or a warning popup is shown instead. Fight, equalize-all and back all end by calling
 * LoadTagMode on the prefight screen.
 */
using System.Collections.Generic;
using UnityEngine;
public class TagEqualizePopup : PopupMessageScreen 
{
	TagUIController m_objTagControllerHandle;
	/// <summary>
	/// Static, so it outlives this popup instance; nothing here resets it to false.
	/// </summary>
	public static bool m_bIsRobotEqualized = false;

	Transform m_transRobotSection;
	Transform m_transPricingSection;

	SpriteText m_txtDisc;
	SpriteText m_txtOrigCost;
	SpriteText m_txtOfferCost;

	UIButton m_btnEqualizeAll;

	UIButton m_btnFight;

	TagFightInfo m_currFightInfo;

	/// <summary>
	/// Undiscounted sum for the robots that still need equalizing, recomputed by
	/// UpdatePricingSection and read by the equalize-all handler.
	/// </summary>
	int m_iEqualizeAllCost;

	/// <summary>
	/// These defaults are overwritten in UpdateScreen, so they only apply if a handler fires before
	/// the first ShowScreen.
	/// </summary>
	int m_iEqualizeCost = 10;
	int m_iEqualizeDisc = 10;


	void Start()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
	}
	
	void Update()
	{

	}

	public void GetAllHandler()
	{
		if(m_objTagControllerHandle == null)
		{
			m_objTagControllerHandle = GameObject.Find("TagUIController").GetComponent<TagUIController>();
		}

		m_transRobotSection = m_CM.Find("PopUpwindow/popup_bg/robot_section");
		m_transPricingSection = m_CM.Find("PopUpwindow/popup_bg/pricing_section");

		m_txtDisc = m_transPricingSection.Find("discount_section/disc_amt").GetComponent<SpriteText>();
		m_txtOrigCost = m_transPricingSection.Find("offer_section/original_cost").GetComponent<SpriteText>();
		m_txtOfferCost = m_transPricingSection.Find("offer_section/offer_cost").GetComponent<SpriteText>();

		m_btnEqualizeAll = m_transPricingSection.Find("equalize_all_btn").GetComponent<UIButton>();

		m_btnFight = m_CM.Find("PopUpwindow/fight_btn").GetComponent<UIButton>();
	}

	void InitScreen()
	{
		m_btnFight.SetValueChangedDelegate(CallbackFightBtnClicked);
		m_btnEqualizeAll.SetValueChangedDelegate(CallbackEqualizeAllBtnClicked);
	}

	public void ShowScreen()
	{
		this.gameObject.SetActive(true);
		BaseScreen.ChangSpriteTextObject (gameObject);
		UpdateScreen();
	}

	public void UpdateScreen()
	{
		// The fight is looked up from the current ladder progress, so the opponents compared below
		// always belong to the next fight.
		m_currFightInfo = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);

		m_iEqualizeCost = TagProgressionController.Instance.m_iEqualizeCost;
		// The discount percentage comes from a per-user-type array indexed by the user type's
		// integer value.
		m_iEqualizeDisc = TagProgressionController.Instance.m_arrEqualizeDisc[(int)Globals.UserType];
		UpdatePlayerSection();
		UpdatePricingSection();
	}

	public void HideScreen()
	{
		this.gameObject.SetActive(false);
	}

	void UpdatePlayerSection()
	{
		// Assumes exactly three roster robots, three opponents and child objects named player_0 to
		// player_2 in matching order.
		for(int i=0; i<3; i++)
		{
			Transform trans = m_transRobotSection.Find("player_"+i);

			SpriteText nameText = trans.Find("name_bg/robot_name").GetComponent<SpriteText>();
			nameText.Text = TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.RobotDisplayName.ToUpper();

			SpriteText rankText = trans.Find("rank_bg/robot_rank").GetComponent<SpriteText>();
			rankText.Text = "*"+TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank;

			// A positive gap means the opponent outranks this robot; for example, opponent rank 5
			// and player rank 3 give a gap of 2, shown as "+2", with the button enabled.
			int rankGap = m_currFightInfo.m_lstOppRobots[i].m_objAPS.Rank - TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank;

			SpriteText equalizedRankText = trans.Find("rank_bg/equalized_rank").GetComponent<SpriteText>();
			equalizedRankText.Text = rankGap > 0 ? "+"+rankGap : string.Empty;

			Transform imgPlaceHolder = trans.Find("robot_img");

			Texture texture = null;
			if(TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.IsCustomRobot)
			{
				texture = Utility.GetRobotSnapshot(TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.CustomRobotData.CustomRobotSlot, eSnapshotType.PORTRAIT);
			}
			else
			{
				// Stock robots use a medium bios card asset named after the robot with a "_card_0"
				// suffix; custom robots use a stored portrait snapshot instead.
				string path = "robotscards_ab/robot_bios_cards_medium/"+TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.RobotName + "_card_0";

				texture = (Texture)AssetBundles.LoadResource(path);
			}
			
			
			// If no texture was found, the material keeps whatever texture it already had.
			if(texture != null)
			{
				imgPlaceHolder.GetComponent<Renderer>().material.SetTexture("_MainTex", texture as Texture);
			}

			UIButton equalizeButton = trans.Find("equalize_btn").GetComponent<UIButton>();
			// The same handler serves all three buttons; it tells them apart by the parent
			// object's name.
			equalizeButton.SetValueChangedDelegate(CallbackEqualizeBtnClicked);
			equalizeButton.controlIsEnabled = rankGap > 0;
			equalizeButton.Text = rankGap > 0 ? BaseScreen.GetValueText("equalize_text").ToUpper()+" "+Globals.GOLD_SYMBOL+" "+m_iEqualizeCost :BaseScreen.GetValueText("equalized_text");
		}
	}

	/// <summary>
	/// Redraws one row after a single purchase without reloading its image or recomputing the gap,
	/// since the robot now matches its opponent's rank.
	/// </summary>
	void UpdateAfterEqualize(int index)
	{

		UIButton equalizeButton = m_transRobotSection.Find("player_"+index+"/equalize_btn").GetComponent<UIButton>();
		equalizeButton.controlIsEnabled = false;
		equalizeButton.Text = BaseScreen.GetValueText("equalized_text");

		SpriteText rankText = m_transRobotSection.Find("player_"+index+"/rank_bg/robot_rank").GetComponent<SpriteText>();
		rankText.Text = "*"+TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.MyAPS.Rank;

		SpriteText equalizedRankText = m_transRobotSection.Find("player_"+index+"/rank_bg/equalized_rank").GetComponent<SpriteText>();
		equalizedRankText.Text = string.Empty;
	}

	/// <summary>
	/// Counts the robots that are outranked and totals their cost; the bundle panel is only shown
	/// when at least two need equalizing.
	/// </summary>
	void UpdatePricingSection()
	{
		int equalizeCount = 0;
		m_iEqualizeAllCost = 0;

		for(int i=0; i<3; i++)
		{
			if(m_currFightInfo.m_lstOppRobots[i].m_objAPS.Rank > TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank)
			{
				m_iEqualizeAllCost += m_iEqualizeCost;
				equalizeCount++;
			}
		}

		if(equalizeCount > 1)
		{
			m_transPricingSection.gameObject.SetActive(true);

			// Example: three robots at 10 gold each give 30; with a 10% discount, discAmt is
			// (int)(300/100f) = 3 and the offer reads 27.
			int discAmt =(int)((m_iEqualizeAllCost * m_iEqualizeDisc)/100f);

			m_txtDisc.Text = (m_iEqualizeDisc) + "%";
			m_txtOrigCost.Text = Globals.GOLD_SYMBOL + m_iEqualizeAllCost;
			m_txtOfferCost.Text = (m_iEqualizeAllCost - discAmt).ToString();
		}
		else
		{
			m_transPricingSection.gameObject.SetActive(false);
		}
	}

	void CallbackEqualizeBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		m_bIsRobotEqualized = true;

		// The cash balance is truncated to int before being compared with the per-robot cost.
		if((int)SecureData.UserData.Instance.Balance.Cash >= m_iEqualizeCost)
		{
			// The button's parent is named like "player_2", so splitting on '_' and taking element
			// 1 yields index 2.
			int index = Globals.ConvertToInt(Globals.Split(obj.transform.parent.name, '_')[1]);

			// Health is stored as a percentage of the old armor so it can be rescaled. For
			// example, 50 health against 200 armor is 25%, which becomes 100 once the new armor is
			// 400.
			float currHealthPer = ( ((float)TagProgressionController.Instance.m_lstRosterRobots[index].health * 100)/TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.MyAPS.Armor);

			// Copies the opponent's stat set onto the robot while keeping the robot's own tier;
			// this must happen before the next line reads the new armor.
			TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.SetOverriddenAPS(m_currFightInfo.m_lstOppRobots[index].m_objAPS, TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.MyTier);
			TagProgressionController.Instance.m_lstRosterRobots[index].health = TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.MyAPS.Armor * currHealthPer/100;
			
			SecureData.UserData.Instance.Balance.SubtractCash(m_iEqualizeCost);
			
			if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
			{
				Dictionary<string, long> currencySinkList = new Dictionary<string, long>();
				currencySinkList.Add("TAG_EQUILIZE",-1);
				currencySinkList.Add("GOLD_COINS_SINK",(long) -m_iEqualizeCost);
				RGGameOfWhalesManager.Converting("TAG_EQUILIZE",currencySinkList);
			}
		
			m_objTagControllerHandle.UpdateUserDataOnScreen();
			UpdateAfterEqualize(index);
			// Recomputed so the bundle total drops this robot and the panel hides if fewer than
			// two remain.
			UpdatePricingSection();

			string strLevelNo = TagProgressionController.Instance.SelectedLadderType.ToString().ToLower() + ".Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo;
			Globals.SendRGA("Tag_Fight_Popup",strLevelNo,"Equalize","Equalize",
			                "Equalize_"+index,"",
			                "","","",
			                "","",
			                "Sink","3",
			                m_iEqualizeCost.ToString(),
			                SecureData.UserData.Instance.Balance.Cash.ToString());

		}
		else
		{
			// The shortfall is passed to the mini store; for example, a cost of 10 with 4 cash
			// gives 6.
			int ministoreQty = m_iEqualizeCost - (int)SecureData.UserData.Instance.Balance.Cash;

			if(CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, ministoreQty))
			{
				m_objTagControllerHandle.SetMinistoreData(eStoreType.CASH, ministoreQty,"TagEqualizePopup");
				m_objTagControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
			}
			else
			{
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,BaseScreen.GetValueText("warning_title"),
				                 BaseScreen.GetValueText("insufficient_gold"),
					(IUIObject callBack) =>
				{
					SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					
					ClosePopUpMessage();
				});
			}
		}
	}

	void CallbackFightBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		m_objTagControllerHandle.m_objTagPrefightScreen.LoadTagMode();
	}

	/// <summary>
	/// Relies on m_iEqualizeAllCost from the last UpdatePricingSection, and reapplies the rank-gap
	/// check per robot so already-matched robots are left untouched.
	/// </summary>
	void CallbackEqualizeAllBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		
		if((int)SecureData.UserData.Instance.Balance.Cash >= m_iEqualizeAllCost)
		{
			for(int i=0; i<3; i++)
			{
				int rankGap = m_currFightInfo.m_lstOppRobots[i].m_objAPS.Rank - TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank;
				
				if(rankGap > 0)
				{
					float currHealthPer = ( ((float)TagProgressionController.Instance.m_lstRosterRobots[i].health * 100)/TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor);

					TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.SetOverriddenAPS(m_currFightInfo.m_lstOppRobots[i].m_objAPS, TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyTier);
					TagProgressionController.Instance.m_lstRosterRobots[i].health = TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor * currHealthPer/100;
				}
			}

			m_bIsRobotEqualized = true;
			SecureData.UserData.Instance.Balance.SubtractCash(m_iEqualizeAllCost);

			if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
			{
				Dictionary<string, long> currencySinkList = new Dictionary<string, long>();
				currencySinkList.Add("TAG_EQUILIZE_ALL",-1);
				currencySinkList.Add("GOLD_COINS_SINK",(long) -m_iEqualizeAllCost);
				RGGameOfWhalesManager.Converting("TAG_EQUILIZE_ALL",currencySinkList);
			}

			m_objTagControllerHandle.UpdateUserDataOnScreen();

			string strLevelNo = TagProgressionController.Instance.SelectedLadderType.ToString().ToLower() + ".Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo;
			Globals.SendRGA("Tag_Fight_Popup",strLevelNo,"Equalize","Equalize",
			                "","",
			                "","","",
			                "","",
			                "Sink","3",
			                m_iEqualizeAllCost.ToString(),
			                SecureData.UserData.Instance.Balance.Cash.ToString());

			// Unlike a single purchase, buying all goes straight on to loading the fight.
			m_objTagControllerHandle.m_objTagPrefightScreen.LoadTagMode();
		}
		else
		{
			int ministoreQty = m_iEqualizeAllCost - (int)SecureData.UserData.Instance.Balance.Cash;
			
			if(CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, ministoreQty))
			{
				m_objTagControllerHandle.SetMinistoreData(eStoreType.CASH, ministoreQty,"TagEqualizePopup");
				m_objTagControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
			}
			else
			{
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,BaseScreen.GetValueText("warning_title"),
				                 BaseScreen.GetValueText("insufficient_gold"),
					(IUIObject callBack) =>
				{
					SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					
					ClosePopUpMessage();
				});
			}
		}
	}

	/// <summary>
	/// Hides this popup through the controller, then proceeds to the fight just as the fight button
	/// does.
	/// </summary>
	public void HandleBackKey()
	{
		m_objTagControllerHandle.HideCustomPopUp(ePopupType.TAG_EQUALIZE_POPUP);
		m_objTagControllerHandle.m_objTagPrefightScreen.LoadTagMode();
	}

}
