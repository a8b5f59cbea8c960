/*
 * Shows the reward from a watched ad and continues the player's flow when the popup is dismissed.
 * Start finds whichever scene controller exists and the popup's child widgets, then wires the
 * continue button. ShowScreen activates the popup and fills it from
 * AdMonetizationHandler.Instance.m_currAdmoneInfo. UpdateScreen and the continue callback both
 * check MainController first and use TagUIController only when MainController was not found. Both
 * also base their behaviour on that controller's current screen name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZalreLia;

public class AdMonetizationRewardPopup : PopupMessageScreen
{
	private MainController m_objMainControllerHandle;
	private TagUIController m_objTagUIControlerHandle;

	private UIButton m_btnContinue;
	private UIButton m_btnReward;	
	private SpriteText m_txtRewardType;
	private SpriteText m_txtRewardQty;
	private SpriteText m_txtAccessReward;
	
	static Dictionary<string, int> pg;
	
	/// <summary>
	/// Runs the base setup first, then finds the handles before InitScreen wires the button,
	/// because InitScreen uses m_btnContinue.
	/// </summary>
	void Start()
	{
		
		base.Start();
		
		GetAllHandler();
		InitScreen();
	}

	void Update()
	{
		
	}
	
	/// <summary>
	/// Either controller may be missing from the scene, so each handle can stay null. The widgets
	/// are looked up by child name under the inherited m_CM and m_CB containers.
	/// </summary>
	public void GetAllHandler()
	{
		GameObject go_MainContrl = GameObject.Find("MainUIController");
		
		if(go_MainContrl != null)
		{
			m_objMainControllerHandle = go_MainContrl.GetComponent<MainController>();
		}
		
		GameObject go_TagContrl = GameObject.Find("TagUIController");
		if(go_TagContrl != null)
		{
			m_objTagUIControlerHandle = go_TagContrl.GetComponent<TagUIController>();
		}
		
		m_btnContinue = Utility.FindTransform( m_CM, "continue_btn").GetComponent<UIButton>();
		m_btnReward = Utility.FindTransform( m_CM, "reward_card").GetComponent<UIButton>();
		m_txtRewardType = Utility.FindTransform( m_CM, "reward_type").GetComponent<SpriteText>();
		m_txtRewardQty = Utility.FindTransform( m_CM, "reward_quantity").GetComponent<SpriteText>();
		m_txtAccessReward = Utility.FindTransform( m_CB, "access_reward_txt").GetComponent<SpriteText>();
	}
	
	private void InitScreen()
	{
		m_btnContinue.SetValueChangedDelegate(CallbackContinueBtnClicked);
	}
	
	/// <summary>
	/// Activates the popup before refreshing it. The refresh reads the widget references that
	/// GetAllHandler stores.
	/// </summary>
	public void ShowScreen()
	{
		transform.gameObject.SetActive(true);
		BaseScreen.ChangSpriteTextObject(transform.gameObject);
		UpdateScreen();	
	}
	
	public void UpdateScreen()
	{
		// With no current ad info, the popup keeps whatever it showed before.
		if(AdMonetizationHandler.Instance.m_currAdmoneInfo != null)
		{
			// Reward types not listed in the switch load this bare folder path.
			string path = "byor/reward_thumbnails/";
			Texture mytext = null;
			
			switch(AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType)
			{
				case eAdMoneRewardType.CURRENCY:
				case eAdMoneRewardType.BOOST:
					// The thumbnail is chosen by subtype. For example, a CURRENCY reward with
					// subtype "Grind" loads byor/reward_thumbnails/grind.
					path = "byor/reward_thumbnails/"+AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToLower();
					break;
				case eAdMoneRewardType.ENERGYCORE:
				case eAdMoneRewardType.DAMAGE_MULTIPLIER:
				case eAdMoneRewardType.REWARD_MULTIPLIER:
					// These types use their own enum name, so DAMAGE_MULTIPLIER loads
					// byor/reward_thumbnails/damage_multiplier.
					path = "byor/reward_thumbnails/"+AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType.ToString().ToLower();
					break;
				case eAdMoneRewardType.CONVERSION:
					path = "byor/reward_thumbnails/premium";
					break;
				case eAdMoneRewardType.MODULES:
					// The uppercased subtype must exactly match an eElement member name, or
					// Enum.Parse throws. The parsed name is then lowercased for the modules
					// folder.
					eElement type = (eElement)Enum.Parse(typeof(eElement), AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToUpper());
					path = "byor/modules_thumbnails/"+(type.ToString().ToLower());
					break;
			}
			
			mytext =  AssetBundles.LoadResource(path, null, typeof(Texture)) as Texture;
			// If the texture fails to load, the card keeps its previous texture.
			if(mytext!= null)
			{
				m_btnReward.transform.GetComponent<Renderer>().material.SetTexture("_MainTex",mytext);
			}
			
			// The label comes from the subtype, not the reward type. Subtypes not known to
			// GetDisplayTextOfReward give an empty label.
			m_txtRewardType.Text = GetDisplayTextOfReward(AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType);
			// Damage multipliers read as a percentage, so a quantity of 25 shows "+ 25%". Every
			// other type shows a count such as "X 3".
			if(AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType == eAdMoneRewardType.DAMAGE_MULTIPLIER)
			{
				m_txtRewardQty.Text = "+ "+AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity+"%";
			}
			else
				m_txtRewardQty.Text = "X "+AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity;
			
			// The button says fight only on a prefight screen, where the callback goes straight to
			// the fight. If neither controller was found, the label is left unchanged.
			if(m_objMainControllerHandle != null)
			{
				if(m_objMainControllerHandle.CurrentScreenName == "ByorPrefightScreen")
				{
					m_btnContinue.Text = BaseScreen.GetValueText("fight_text");
				}
				else
				{
					m_btnContinue.Text = BaseScreen.GetValueText("ok_text");
				}
			}
			else if(m_objTagUIControlerHandle != null)
			{
				if(m_objTagUIControlerHandle.sCurrentScreen == "TagPrefightScreen")
				{
					m_btnContinue.Text = BaseScreen.GetValueText("fight_text");
				}
				else
				{
					m_btnContinue.Text = BaseScreen.GetValueText("ok_text");
				}
			}
			
			// The access text is set only for ENERGYCORE and BOOST rewards and is cleared
			// otherwise, so it does not linger from an earlier reward.
			if(AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType == eAdMoneRewardType.ENERGYCORE || 
				AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType == eAdMoneRewardType.BOOST)
			{
				m_txtAccessReward.Text = BaseScreen.GetValueText("access_reward_txt");
			}
			else
			{
				m_txtAccessReward.Text = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Matching ignores case because of ToUpper. A null name throws, and any name not listed
	/// returns an empty string.
	/// </summary>
	public string GetDisplayTextOfReward(string rewardName)
	{
		string strName = string.Empty;
		switch(rewardName.ToUpper())
		{
			case "ENERGYCORE":
				strName = BaseScreen.GetValueText("energy_core_txt");
				break;
			case "REWARD_MULTIPLIER":
				strName = BaseScreen.GetValueText("ad_doublerewards_text");
				break;
			case "DAMAGE_MULTIPLIER":
				strName = BaseScreen.GetValueText("ad_increaseddamage_text");
				break;
			case "GRIND":
				strName = BaseScreen.GetValueText("silver_coins_text");
				break;
			case "PREMIUM":
			case "CONVERSION":
				strName = BaseScreen.GetValueText("gold_coins_text");
				break;
			case "FULLHEALTH":
				strName = BaseScreen.GetValueText("drinfo_header_healthboost");
				break;
			case "FULLBATTLEGAUGE":
				strName = BaseScreen.GetValueText("drinfo_header_specialboost");
				break;
			case "DOUBLEDAMAGE":
				strName = BaseScreen.GetValueText("drinfo_header_doubledamageboost");
				break;
			case "FULLDEFENSE":
				strName = BaseScreen.GetValueText("drinfo_header_shieldboost");
				break;
			case "FIRE":
				strName = BaseScreen.GetValueText("fire_text");
				break;	
			case "DARKMATTER":
				strName = BaseScreen.GetValueText("darkmatter_text");
				break;
			case "ELECTRIC":
				strName = BaseScreen.GetValueText("electric_text");
				break;	
			case "ICE":
				strName = BaseScreen.GetValueText("ice_text");
				break;	
		}
		return strName;
	}

	public void HideScreen()
	{
		transform.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The popup is hidden through the controller before the next step runs. On any MainController
	/// screen not listed, and on any Tag screen except the prefight one, dismissing only hides the
	/// popup.
	/// </summary>
	public void CallbackContinueBtnClicked(IUIObject obj)
	{
		if(m_objMainControllerHandle != null)
		{
			m_objMainControllerHandle.HideCustomPopUp(ePopupType.ADMONETIZATION_REWARD_POPUP);
			if(m_objMainControllerHandle.CurrentScreenName == "ByorPrefightScreen")
			{
				m_objMainControllerHandle.obj_ByorPrefightScreen.NavigateToFightAfterAdReward();
			}
			else if(m_objMainControllerHandle.CurrentScreenName == "rewardscreen_update")
			{
				m_objMainControllerHandle.obj_Rewardscreen.NextButtonClick(null);
			}
			else if(m_objMainControllerHandle.CurrentScreenName == "challenge_fights_screen")
			{
				m_objMainControllerHandle.obj_ChFightsScreen.FightFunctionality(false);
			}
		}
		else if(m_objTagUIControlerHandle != null)
		{
			m_objTagUIControlerHandle.HideCustomPopUp(ePopupType.ADMONETIZATION_REWARD_POPUP);
			if(m_objTagUIControlerHandle.sCurrentScreen == "TagPrefightScreen")
			{
				m_objTagUIControlerHandle.m_objTagPrefightScreen.NavigateToFightAfterAdReward();
			}
		}
	}
}
