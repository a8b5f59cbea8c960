/*
 * Shows a popup that sells all four tappable boosts at once, each in the quantity the current
 * fight's showMixBoost gives, at a discount that depends on the user type. Start first looks up
 * the UI children and the TagUIController, then wires the two buttons, so GetAllHandler must run
 * before InitScreen. SetFightInfo must be called before ShowScreen or the equip button, because
 * both pricing and granting read m_currFightInfo. On purchase the cash is deducted, the boosts are
 * added to inventory and the popup is hidden through the tag controller; if cash is short, the
 * ministore or an "insufficient gold" message is shown instead.
 */
using UnityEngine;
using System.Collections.Generic;
using SecureData;

public class TagMixBoostPopup : PopupMessageScreen 
{
	private TagUIController m_objTagControllerHandle;
	/// <summary>
	/// Supplies showMixBoost, which is both the displayed quantity and the multiplier for the
	/// price.
	/// </summary>
	private TagFightInfo m_currFightInfo;

	private Transform m_transPricingSection;
	private SpriteText m_txtDisc;
	private SpriteText m_txtOrigCost;
	private SpriteText m_txtOfferCost;
	private UIButton m_btnEquipAll;
	private UIButton m_btnClose;

	Transform mix_boost_bg;
	/// <summary>
	/// Index i in these arrays matches eTappableBuff value i, the same cast the price and inventory
	/// loops use.
	/// </summary>
	SpriteText[] boostNames = new SpriteText[4];
	SpriteText[] boostQuantity = new SpriteText[4];
	// Use this for initialization
	void Start () 
	{
		// Call base class method
		base.Start();

		GetAllHandler();
		InitScreen();
	
	}

	public void GetAllHandler()
	{
		if(m_objTagControllerHandle == null )
		{
			// Looked up only once; later calls reuse the cached controller.
			m_objTagControllerHandle = GameObject.Find ("TagUIController").GetComponent<TagUIController>();
		}

		mix_boost_bg = m_CM.Find("PopUpwindow/popup_bg/mix_boost_bg");
		for (int i = 0; i < 4; i++) 
		{
			// Expects children named boost_0_txt through boost_3_txt and boost_0_qty through
			// boost_3_qty.
			boostNames[i] = mix_boost_bg.Find("boost_"+i+"_txt").GetComponent<SpriteText>();
			boostQuantity[i] = mix_boost_bg.Find("boost_"+i+"_qty").GetComponent<SpriteText>();
		}
		// The label at each index must name the buff that eTappableBuff value i prices and grants,
		// or the rows would show the wrong names.
		boostNames [0].Text = BaseScreen.GetValueText ("drinfo_header_healthboost") + " :";
		boostNames [1].Text = BaseScreen.GetValueText ("drinfo_header_specialboost") + " :";
		boostNames [2].Text = BaseScreen.GetValueText ("drinfo_header_doubledamageboost") + " :";
		boostNames [3].Text = BaseScreen.GetValueText ("drinfo_header_shieldboost") + " :";

		m_transPricingSection = m_CM.Find("PopUpwindow/popup_bg/pricing_section");
		m_txtDisc = m_transPricingSection.Find("discount_section/disc_amt").GetComponent<SpriteText>();
		m_txtOrigCost = m_transPricingSection.Find("offer_section/original_cost").GetComponent<SpriteText>();
		m_txtOfferCost = m_transPricingSection.Find("offer_section/offer_cost").GetComponent<SpriteText>();

		m_btnEquipAll = m_transPricingSection.Find("equip_all_btn").GetComponent<UIButton>();
		m_btnClose = m_CM.Find("PopUpwindow/popup_header_part/popup_close_btn").GetComponent<UIButton>();
		
	}

	private void InitScreen()
	{
		m_btnClose.SetValueChangedDelegate(CallbackCloseBtnClicked);
		m_btnEquipAll.SetValueChangedDelegate(CallbackEquipAllBtnClicked);
	}
	
	public void ShowScreen()
	{
		this.gameObject.SetActive(true);
		ChangSpriteTextObject(this.gameObject);
		UpdateScreen();
	}

	public void SetFightInfo(TagFightInfo objFightInfo)
	{
		m_currFightInfo = objFightInfo;
	}

	public void UpdateScreen()
	{
		UpdateBuffSection ();
		UpdatePricingSection ();
	}
	
	public void HideScreen()
	{
		this.gameObject.SetActive(false);
	}

	private void UpdateBuffSection()
	{
		for (int i = 0; i < 4; i++) 
		{
			// Every row shows the same quantity, because one value covers all four boosts.
			boostQuantity [i].Text = "x" + m_currFightInfo.showMixBoost;
		}
	}

	private void UpdatePricingSection()
	{
		int cost = 0;
		for (int i = 0; i < 4; i++) 
		{
			// The total is the sum of the four cash prices times the quantity; for example, prices
			// 10, 20, 30 and 40 with showMixBoost 2 give 200.
			cost += TappableBuffsData.Instance.GetTappableBuffData ((eTappableBuff)i).BuffPrice.Cash * m_currFightInfo.showMixBoost;
		}
		// The discount percentage is looked up by the current user type.
		m_txtDisc.Text = TagProgressionController.Instance.boostDiscount [(int)Globals.UserType] + "%";
		m_txtOrigCost.Text = Globals.GOLD_SYMBOL + cost;
		// The discount is computed in float and truncated by the int cast; 199 at 15% gives 199 −
		// 29.85 = 169.15, shown as 169. Unlike the original cost, it has no gold symbol.
		m_txtOfferCost.Text = ((int)(cost - (cost * TagProgressionController.Instance.boostDiscount [(int)Globals.UserType] / 100.0f))).ToString();
	}

	private void CallbackCloseBtnClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		m_objTagControllerHandle.HideCustomPopUp(ePopupType.TAG_MIX_BOOST_POPUP);
		if(Globals.gRGAEnable)
		{
			string screenName = "Tag_Fight_Popup";
			// The analytics x field joins the lowercased ladder type with the fight number at the
			// current ladder progress.
			string xPoint = TagProgressionController.Instance.SelectedLadderType.ToString().ToLower()+ ".Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo ;
			string yPoint = "Mix_Buff";
			string zPoint = "Close";
			string wPoint = string.Empty;
			string aPoint = string.Empty;
			string bPoint = string.Empty;
			string cPoint = string.Empty;
			string dPoint = string.Empty;
			string ePoint = string.Empty;
			string fPoint = string.Empty;
			string gPoint = string.Empty;
			// The event carries eleven semicolon-separated fields, and the last eight are empty
			// here.
			RalletecMobileAnalyticsManager.getInstance().SendEvent(screenName,xPoint + ";" + yPoint + ";" + zPoint+ ";" + wPoint + ";" + aPoint + ";" + bPoint + ";" + cPoint + ";" + dPoint + ";" + ePoint + ";" + fPoint + ";" + gPoint, string.Empty, string.Empty, string.Empty);
		}
	}
	private void CallbackEquipAllBtnClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		int cost = 0;
		for (int i = 0; i < 4; i++) 
		{
			cost += TappableBuffsData.Instance.GetTappableBuffData ((eTappableBuff)i).BuffPrice.Cash * m_currFightInfo.showMixBoost;
		}
		// Repeats the display calculation exactly, so the charged amount matches the offer price
		// shown; both must change together.
		cost = (int)(cost - (cost * TagProgressionController.Instance.boostDiscount [(int)Globals.UserType] / 100.0f));

		// The balance is cast to int before the comparison, so an exact match still buys.
		if ((int)UserData.Instance.Balance.Cash >= cost)
		{
			UserData.Instance.Balance.SubtractCash (cost); 

			if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
			{
				Dictionary<string, long> SinkItems = new Dictionary<string, long>();
				// Both entries are negative, which records them as consumed: one bundle and the
				// gold spent.
				SinkItems.Add("TAG_MIX_BOOST", -1);
				SinkItems.Add("GOLD_COINS_SINK", -cost);
				RGGameOfWhalesManager.Converting("TAG_MIX_BOOST", SinkItems);
			}
				
			for (int i = 0; i < 4; i++) 
			{
				// Each of the four buffs gets showMixBoost more units.
				Globals.PutBuffToInventory((eTappableBuff) i , m_currFightInfo.showMixBoost);
			}
			// Refreshes the balance shown on the tag screen after the deduction.
			m_objTagControllerHandle.UpdateUserDataOnScreen();

			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
			m_objTagControllerHandle.HideCustomPopUp(ePopupType.TAG_MIX_BOOST_POPUP);
			if(Globals.gRGAEnable)
			{
				string screenName = "Tag_Fight_Popup";
				string xPoint = TagProgressionController.Instance.SelectedLadderType.ToString().ToLower()+ ".Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo ;
				string yPoint = "Mix_Buff";
				string zPoint = string.Empty;
				string wPoint = string.Empty;
				string aPoint = string.Empty;
				string bPoint = string.Empty;
				string cPoint = string.Empty;
				string dPoint = string.Empty;
				string ePoint = string.Empty;
				string fPoint = string.Empty;
				string sType = "Sink";
				string sGrp = "3";
				string amt = cost.ToString();
				string balance = UserData.Instance.Balance.Cash.ToString();
				// This purchase event ends with a "Sink" type and passes the group, the amount
				// spent and the balance after the deduction as separate arguments.
				RalletecMobileAnalyticsManager.getInstance().SendEvent(screenName,xPoint + ";" + yPoint + ";" + zPoint+ ";" + wPoint + ";" + aPoint + ";" + bPoint + ";" + cPoint + ";" + dPoint + ";" + ePoint + ";" + fPoint + ";" + sType,sGrp,amt,balance);
			}
		}
		else
		{	
			// The shortfall is passed to the ministore; for example, a cost of 170 with a balance
			// of 120 gives 50.
			int val = cost - (int)UserData.Instance.Balance.Cash;
			if (CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, val) == true)
			{
				m_objTagControllerHandle.SetMinistoreData(eStoreType.CASH, val, "TagMixBoostPopup", string.Empty);
				m_objTagControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
			}
			else
			{
				// The fallback when the ministore cannot be offered for this shortfall.
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, 
				                 BaseScreen.GetValueText("warning_title"), 
				                 BaseScreen.GetValueText("insufficient_gold"), 
				                 delegate
				                 {
								BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
								ClosePopUpMessage();
				}
				);
			}	
		}

	}
}
