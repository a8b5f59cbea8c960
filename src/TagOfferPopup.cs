/*
 * Shows a discounted robot offer from the roster screen and handles buying it. Which of two offers
 * is shown depends on the m_isOffer1Clicked and m_isOffer2Clicked flags on TagRosterScreen,
 * checked in that order. Offer 1 is a legend robot with a stage label; offer 2 is a custom robot
 * with an element symbol. Buying checks the player's cash, deducts the discounted cost, claims the
 * offer through RosterOffers and refreshes the roster; a shortfall leads to a ministore or a store
 * prompt. Closing and buying both write the static per-ladder show flags on TagRosterScreen and
 * clear the click flags, and SendRGA reports each step to analytics.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TagOfferPopup :PopupMessageScreen {
	
	/// <summary>
	/// Cached by scene lookup; GetAllHandler fetches it only while it is null.
	/// </summary>
	TagUIController m_objTagControllerHandle;
	/// <summary>
	/// Looked up again on every GetAllHandler call. Its offer data and click flags drive every
	/// other method here.
	/// </summary>
	public TagRosterScreen m_objTagRosterScreen; 	
	
	// Use this for initialization
	void Start ()
	{
		// Runs the base popup setup first, then the scene lookups that PopulateData and the button
		// handlers depend on.
		base.Start();
		GetAllHandler();
		InitScreen();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void GetAllHandler()
	{
		if(m_objTagControllerHandle == null)
		{
			m_objTagControllerHandle = GameObject.Find("TagUIController").GetComponent<TagUIController>();
		}
		m_objTagRosterScreen = GameObject.Find("TagRosterScreen").GetComponent<TagRosterScreen>();
	 }	
	
	#region Screen Show/Hide and populate methods	
	private void InitScreen()
	{
		
	}
	
	public void ShowScreen()
	{
		gameObject.SetActive(true);
		// Fills the labels and rebinds the buttons on every opening, because the offer can differ
		// between showings.
		PopulateData();
		
		BaseScreen.ChangSpriteTextObject(gameObject);
		
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Pop_up );
	}
	
	public void HideScreen()
	{
		gameObject.SetActive(false);
	}
	
	public void PopulateData()
	{
		Transform trRobotImg = Utility.FindTransform(transform,"robot_img");
		
		Texture tex = null;
		
		trRobotImg.gameObject.SetActive(true);
		
		// Offer 1 wins when both flags are set. When neither flag is set, no labels change and no
		// image is loaded, but the buttons are still bound below.
		if(m_objTagRosterScreen.m_isOffer1Clicked)
		{
			string str = string.Concat("robotscards_ab/robot_bios_cards_medium/",m_objTagRosterScreen.m_offer1.m_LegendRobotName,"_card_0");
			
			tex = AssetBundles.LoadResource(str, null, typeof(Texture)) as Texture;
						
			SpriteText rank = Utility.FindTransform(transform, "rank").GetComponent<SpriteText>();
			
			rank.Text = "*" + m_objTagRosterScreen.m_offer1.m_Rank;		
			
			SpriteText element = Utility.FindTransform(transform, "element").GetComponent<SpriteText>();
			
			element.Text = string.Empty;
			
			SpriteText robotName = Utility.FindTransform(transform, "robot_name").GetComponent<SpriteText>();
			
			robotName.Text = string.Empty + m_objTagRosterScreen.m_offer1.m_LegendRobotName.ToString().ToUpper();
			
			SpriteText disc_amt = Utility.FindTransform(transform, "disc_amt").GetComponent<SpriteText>();
			
			disc_amt.Text = string.Empty + m_objTagRosterScreen.m_offer1.m_Discount + "%";
			
			SpriteText original_cost = Utility.FindTransform(transform, "original_cost").GetComponent<SpriteText>();
			
			original_cost.Text = string.Empty + m_objTagRosterScreen.m_offer1.m_Cost;
			
			SpriteText offer_cost = Utility.FindTransform(transform, "offer_cost").GetComponent<SpriteText>();
			
			offer_cost.Text = string.Empty + m_objTagRosterScreen.m_offer1.m_DiscountedCost + " $";
			
			SpriteText pack_description = Utility.FindTransform(transform, "pack_description").GetComponent<SpriteText>();
			
			pack_description.Text = BaseScreen.GetValueText("offer_poup_LEGEND_text");
			
			SpriteText offer_header = Utility.FindTransform(transform, "offer_header_txt").GetComponent<SpriteText>();
			
			offer_header.Text = BaseScreen.GetValueText("offer_poup_LEGEND_header_text");
			
			SpriteText stage = Utility.FindTransform(transform, "stage_name").GetComponent<SpriteText>();
			
			stage.gameObject.SetActive(true);
			
			stage.Text = BaseScreen.GetValueText("stage_text")+" ";
			
			// All five listed leagues append the same value, the eLeague number plus one; a league
			// whose enum value is 2 shows stage 3. Any other name leaves only the stage prefix.
			// The switch compares upper-cased text, while Enum.Parse uses the original string.
			switch(m_objTagRosterScreen.m_offer1.m_RobotLeague.ToString().ToUpper()){
				case "BRONZE":
				{
					stage.Text+=(((int)((eLeague)Enum.Parse(typeof(eLeague), m_objTagRosterScreen.m_offer1.m_RobotLeague.ToString()))+1));
					break;
				}
				case "SILVER":
				{
					stage.Text+=(((int)((eLeague)Enum.Parse(typeof(eLeague), m_objTagRosterScreen.m_offer1.m_RobotLeague.ToString()))+1));
					break;
				}
				case "GOLD":
				{
					stage.Text+=(((int)((eLeague)Enum.Parse(typeof(eLeague), m_objTagRosterScreen.m_offer1.m_RobotLeague.ToString()))+1));
					break;
				}
				case "PLATINUM":
				{
					stage.Text+=(((int)((eLeague)Enum.Parse(typeof(eLeague), m_objTagRosterScreen.m_offer1.m_RobotLeague.ToString()))+1));
					break;
				}
				case "ELEMENTAL":
				{
					stage.Text+=(((int)((eLeague)Enum.Parse(typeof(eLeague), m_objTagRosterScreen.m_offer1.m_RobotLeague.ToString()))+1));
					break;
				}
			}			
			// Logged as a view rather than a purchase, so no cost or balance fields are sent.
			SendRGA("Pop_Up",robotName.Text,m_objTagRosterScreen.m_offer1.m_Rank.ToString(),disc_amt.Text,offer_cost.Text,false);
		}
		else if(m_objTagRosterScreen.m_isOffer2Clicked)
		{			
			// The image path and the localized name are both keyed by the offer id.
			string str = "robotscards_ab/custom/roster_offer_robot_"+m_objTagRosterScreen.m_offer2.m_OfferID;
			
			tex =   AssetBundles.LoadResource(str, null, typeof(Texture)) as Texture;
						
			SpriteText rank = Utility.FindTransform(transform, "rank").GetComponent<SpriteText>();
			
			rank.Text = "*" + m_objTagRosterScreen.m_offer2.m_Rank;	
					
			SpriteText element = Utility.FindTransform(transform, "element").GetComponent<SpriteText>();
			
			element.Text = Globals.GetElementSymbol(m_objTagRosterScreen.m_offer2.IsAnyPartElement());
			
			SpriteText robotName = Utility.FindTransform(transform, "robot_name").GetComponent<SpriteText>();
			
			robotName.Text = BaseScreen.GetValueText(("roster_offer_robot_"+m_objTagRosterScreen.m_offer2.m_OfferID)).ToString().ToUpper();
			
			SpriteText disc_amt = Utility.FindTransform(transform, "disc_amt").GetComponent<SpriteText>();
			
			disc_amt.Text = string.Empty + m_objTagRosterScreen.m_offer2.m_Discount + "%";
			
			SpriteText original_cost = Utility.FindTransform(transform, "original_cost").GetComponent<SpriteText>();
			
			original_cost.Text = string.Empty + m_objTagRosterScreen.m_offer2.m_Cost;
			
			SpriteText offer_cost = Utility.FindTransform(transform, "offer_cost").GetComponent<SpriteText>();
			
			offer_cost.Text = string.Empty + m_objTagRosterScreen.m_offer2.m_DiscountedCost + " $";
			
			SpriteText pack_description = Utility.FindTransform(transform, "pack_description").GetComponent<SpriteText>();
			
			pack_description.Text = BaseScreen.GetValueText("offer_poup_BYOR_text");
			
			SpriteText offer_header = Utility.FindTransform(transform, "offer_header_txt").GetComponent<SpriteText>();
			
			offer_header.Text = BaseScreen.GetValueText("offer_poup_BYOR_header_text");
			
			SpriteText stage = Utility.FindTransform(transform, "stage_name").GetComponent<SpriteText>();
			
			// The stage label is hidden here rather than cleared.
			stage.gameObject.SetActive(false);
						
			SendRGA("Pop_Up",robotName.Text,m_objTagRosterScreen.m_offer2.m_Rank.ToString(),disc_amt.Text,offer_cost.Text,false);
		}
		
		// A missing texture leaves whatever image the renderer already had.
		if(tex != null)
		{
			trRobotImg.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
		}
		
		UIButton closeButton = Utility.FindTransform(transform, "popup_close_btn").GetComponent<UIButton>();
		
		closeButton.gameObject.SetActive(true);
		
		// Both buttons are shown and bound on every PopulateData call.
		closeButton.SetValueChangedDelegate(CallBackPopupCloseBtn);
		
		UIButton getNowButton = Utility.FindTransform(transform, "get_now_btn").GetComponent<UIButton>();
		
		getNowButton.gameObject.SetActive(true);
		
		getNowButton.SetValueChangedDelegate(OnClaimClicked);
	}
	#endregion  
	
	/// <summary>
	/// Closing without buying marks the open offer to be shown again on the current ladder. It then
	/// clears both click flags and rebuilds the roster screen before hiding the popup.
	/// </summary>
	private void CallBackPopupCloseBtn(IUIObject obj)
	{
		
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap_Positive );
		
		if(m_objTagRosterScreen.m_isOffer1Clicked){	
			TagRosterScreen.m_shouldShowOffer1[(int)TagProgressionController.Instance.SelectedLadderType]=true;
		}
		if(m_objTagRosterScreen.m_isOffer2Clicked){
			TagRosterScreen.m_shouldShowOffer2[(int)TagProgressionController.Instance.SelectedLadderType]=true;
		}
		m_objTagRosterScreen.m_isOffer1Clicked = false;
		m_objTagRosterScreen.m_isOffer2Clicked = false;
		m_objTagRosterScreen.Initialise();
		m_objTagControllerHandle.HideCustomPopUp(ePopupType.TAG_OFFER_POPUP);
	}
	
	private void OnClaimClicked(IUIObject obj)
	{
		// Refers to the list object that m_lstOwnedRobots holds at this moment. If RefreshLists
		// assigns a new list, this still points at the earlier one, and that earlier list is what
		// AddOfferRobotToRosterList receives.
		List<PlayerRobotInfo> l_ListCopy=m_objTagRosterScreen.m_lstOwnedRobots;
		bool isAddedToList=false;
		if(Debug.isDebugBuild)
			Debug.Log ("claaiiiiimmmmmmm");
		if(m_objTagRosterScreen.m_isOffer1Clicked)
		{					
			SendRGA("Get_Now",m_objTagRosterScreen.m_offer1.m_LegendRobotName,m_objTagRosterScreen.m_offer1.m_Rank.ToString(),m_objTagRosterScreen.m_offer1.m_Discount.ToString()+"%",m_objTagRosterScreen.m_offer1.m_DiscountedCost.ToString(),false);
			
			// A balance equal to the cost is enough. A cost of zero passes this check but skips
			// the deduction and the claim; the popup only closes, and isAddedToList stays false.
			if(SecureData.UserData.Instance.Balance.Cash >= m_objTagRosterScreen.m_offer1.m_DiscountedCost)
			{
                if(m_objTagRosterScreen.m_offer1.m_DiscountedCost>0)				
				{	
					// The bought offer is no longer shown on this ladder.
					TagRosterScreen.m_shouldShowOffer1[(int)TagProgressionController.Instance.SelectedLadderType]=false;				
					SecureData.UserData.Instance.Balance.SubtractCash(m_objTagRosterScreen.m_offer1.m_DiscountedCost);

                    if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                    {
                        // The conversion records one unit of the offer and a negative gold-coin
                        // amount equal to the cost; a cost of 300 is sent as -300.
                        Dictionary<string, long> gowMultiSinkParams = new Dictionary<string, long>();
                        gowMultiSinkParams.Add("TAG_OFFER_1", -1);
                        gowMultiSinkParams.Add("GOLD_COINS_SINK", -m_objTagRosterScreen.m_offer1.m_DiscountedCost);
                        RGGameOfWhalesManager.Converting("TAG_OFFER_1", gowMultiSinkParams);
                    }
				    RosterOffers.Instance.ClaimOffer1(m_objTagRosterScreen.m_offer1Index);
				    
					// Sent after SubtractCash, so the balance SendRGA reads is what is left after
					// the purchase.
					SendRGA("Robot_Buy_Success",m_objTagRosterScreen.m_offer1.m_LegendRobotName,m_objTagRosterScreen.m_offer1.m_Rank.ToString(),m_objTagRosterScreen.m_offer1.m_Discount.ToString()+"%",m_objTagRosterScreen.m_offer1.m_DiscountedCost.ToString(),true);
					

					isAddedToList=true;
				    
				    m_objTagControllerHandle.UpdateUserDataOnScreen();
                }
				
				m_objTagControllerHandle.HideCustomPopUp(ePopupType.TAG_OFFER_POPUP);
			}
			else
			{
				// On a shortfall the offer stays available and this popup closes before the prompt
				// appears. The click flags stay set until the end of this method, and
				// ShowInsufficientPopup needs them to pick the offer tag.
				TagRosterScreen.m_shouldShowOffer1[(int)TagProgressionController.Instance.SelectedLadderType]=true;
				
				m_objTagControllerHandle.HideCustomPopUp(ePopupType.TAG_OFFER_POPUP);
				
				ShowInsufficientPopup(m_objTagRosterScreen.m_offer1.m_DiscountedCost,eStoreType.CASH);
			}
		}
		else if(m_objTagRosterScreen.m_isOffer2Clicked)
		{
			SendRGA("Get_Now",BaseScreen.GetValueText("roster_offer_robot_"+m_objTagRosterScreen.m_offer2.m_OfferID),m_objTagRosterScreen.m_offer2.m_Rank.ToString(),m_objTagRosterScreen.m_offer2.m_Discount.ToString()+"%",m_objTagRosterScreen.m_offer2.m_DiscountedCost.ToString(),false);
			
			if(SecureData.UserData.Instance.Balance.Cash >= m_objTagRosterScreen.m_offer2.m_DiscountedCost)
			{
				if(m_objTagRosterScreen.m_offer2.m_DiscountedCost>0)
				{
					TagRosterScreen.m_shouldShowOffer2[(int)TagProgressionController.Instance.SelectedLadderType]=false;
					SecureData.UserData.Instance.Balance.SubtractCash(m_objTagRosterScreen.m_offer2.m_DiscountedCost);

                    if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                    {
                        Dictionary<string, long> gowMultiSinkParams = new Dictionary<string, long>();
                        gowMultiSinkParams.Add("TAG_OFFER_2", -1);
                        gowMultiSinkParams.Add("GOLD_COINS_SINK", -m_objTagRosterScreen.m_offer2.m_DiscountedCost);
                        RGGameOfWhalesManager.Converting("TAG_OFFER_2", gowMultiSinkParams);
                    }
				    // Same as the offer 1 path, with its own show flag, sink key and claim call.
				    // The analytics name comes from the localized key instead of a robot name.
				    RosterOffers.Instance.ClaimOffer2(m_objTagRosterScreen.m_offer2Index);
				    
					SendRGA("Robot_Buy_Success",BaseScreen.GetValueText("roster_offer_robot_"+m_objTagRosterScreen.m_offer2.m_OfferID),m_objTagRosterScreen.m_offer2.m_Rank.ToString(),m_objTagRosterScreen.m_offer2.m_Discount.ToString()+"%",m_objTagRosterScreen.m_offer2.m_DiscountedCost.ToString(),true);
					
					isAddedToList=true;
				    
				    m_objTagControllerHandle.UpdateUserDataOnScreen();
                }
				
				m_objTagControllerHandle.HideCustomPopUp(ePopupType.TAG_OFFER_POPUP);
			}
			else
			{
				TagRosterScreen.m_shouldShowOffer2[(int)TagProgressionController.Instance.SelectedLadderType]=true;
				
				m_objTagControllerHandle.HideCustomPopUp(ePopupType.TAG_OFFER_POPUP);
				
				ShowInsufficientPopup(m_objTagRosterScreen.m_offer2.m_DiscountedCost,eStoreType.CASH);
			}
		}
		
		// Runs for every outcome. The roster lists are refreshed, the purchased robot is added
		// only after a successful buy, and the screen is rebuilt before the click flags are
		// cleared.
		m_objTagRosterScreen.RefreshLists();
		if(isAddedToList){
			m_objTagRosterScreen.AddOfferRobotToRosterList(l_ListCopy);
		}
		m_objTagRosterScreen.Initialise();
		
		m_objTagRosterScreen.m_isOffer1Clicked = false;
		m_objTagRosterScreen.m_isOffer2Clicked = false;		
		
	}
	
	private void ShowInsufficientPopup(int cost, eStoreType aType)
	{
		// Cash deficit: a cost of 500 with 320 on hand gives 180. Other store types leave it at 0.
		int l_iDeficientType = 0;
		
		if(aType == eStoreType.CASH){
			l_iDeficientType = cost - (int)SecureData.UserData.Instance.Balance.Cash;
		}
		// When the ministore can be shown for this deficit, it opens with a source tag naming the
		// offer and its id, and the yes/no prompt is skipped.
		if(CMinistoreInfo.Instance.CanShowMinistore(aType,l_iDeficientType))
		{
			if(m_objTagRosterScreen.m_isOffer1Clicked){
				m_objTagControllerHandle.SetMinistoreData(aType,l_iDeficientType,"TagRosterScreen","OFFER1_"+m_objTagRosterScreen.m_offer1.m_OfferID);
			}else if(m_objTagRosterScreen.m_isOffer2Clicked){
				m_objTagControllerHandle.SetMinistoreData(aType,l_iDeficientType,"TagRosterScreen","OFFER2_"+m_objTagRosterScreen.m_offer2.m_OfferID);
			}
			m_objTagControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
			return;
		}
		// Fallback prompt; GetMoreCash handles the answer.
		ShowPopUpMessage (NotifyPopUp.NOTIFY_YES_NO,string.Empty,BaseScreen.GetValueText("insufficientcash_text"),null,GetMoreCash);		
	}
	
	void GetMoreCash(IUIObject obj)
	{
		// Dispatches on the tapped button's name. Any other name does nothing and leaves the
		// prompt open.
		switch(obj.name)
		{
		case "yes_button":
			{
				BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap_Positive );
				ClosePopUpMessage();
				// The store opens on its cash selector page.
				Globals.gInAppScreen = eInAppScreen.cash_selector;
				m_objTagControllerHandle.OpenStore();
				break;
			}
		case "no_button":
			BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap_Negative );
			ClosePopUpMessage();
			break;
		}
	}
	
	/// <summary>
	/// Same flow as GetMoreCash, but the store opens on its coin selector page.
	/// </summary>
	void GetMoreCoins(IUIObject obj)
	{
		switch(obj.name)
		{
		case "yes_button":
			{
				BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap_Positive );
				ClosePopUpMessage();
				Globals.gInAppScreen = eInAppScreen.coin_selector;
				m_objTagControllerHandle.OpenStore();
				break;
			}
		case "no_button":
			BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap_Negative );
			ClosePopUpMessage();
			break;
		}
	}
	
	private void SendRGA(string val,string robotname,string rank,string discount,string discountcost,bool isBought){		
		
		// The ladder name and fight number are read before the enable check, so GetLadderFightInfo
		// runs even when analytics is off.
		string ladderName = TagProgressionController.Instance.SelectedLadderType.ToString().ToLower();
		
		string fight_no = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo.ToString();
		
		if(Globals.gRGAEnable)
		{
			if(isBought)
			{
				// Purchase events append five empty fields and "Sink" to the semicolon-separated
				// label, then send "3", the cost and the current cash balance. The label has the
				// form ladder;Fight_4;Robot_Buy_Success;NAME;5;20%;;;;;Sink.
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_Robot_Offer",ladderName+";Fight_"+fight_no+";"+val+";"+robotname+";"+rank+";"+discount+";;;;;Sink","3",discountcost,SecureData.UserData.Instance.Balance.Cash.ToString());
			}
			else 
			{
				// Views and taps send only the label, with the other three fields empty.
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_Robot_Offer",ladderName+";Fight_"+fight_no+";"+val+";"+robotname+";"+rank+";"+discount,string.Empty,string.Empty,string.Empty);
			}
		}
	}
}
