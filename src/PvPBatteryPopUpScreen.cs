/*
 * Drives the PvP battery pop-up: it looks up its child widgets and whichever screen controller the
 * scene holds, then lets the player refill the PvP energy core for free once, by paying cash, or
 * by watching a reward video. Start must run before any button handler, since it fills the widget
 * fields, wires three buttons and reads the recharge price; Update then refreshes the wait-time
 * label every frame. Each button hides the panel and opens the base class's shared message pop-up.
 * That message's callback finishes the action, returns to the panel through ShowPopUp, or opens
 * the store. Flags in Globals, such as the one-time free recharge, decide which prompt appears.
 */
using UnityEngine;
using System.Collections.Generic;
using SecureData;

public class PvPBatteryPopUpScreen : PopupMessageScreen
{
	SpriteText m_objbattery_popup_title;
	UIButton m_objFacebookInvite;
	UIButton m_objFullCharge;
	UIButton m_objAdColony;
	SpriteText m_objWaitForTimeText;
	UIButton m_objClose;
	Transform m_bubbleTip;
	/// <summary>
	/// Cache of the invite allowance; FacebookInviteCount reloads it from storage on every read.
	/// </summary>
	int m_iFacebookInviteCount;
	/// <summary>
	/// Cache of the last invite reset time in DateTime ticks; FacebookTime reloads it from storage
	/// on every read, so this holds only the last value seen.
	/// </summary>
	long m_fFacebookTime;
	GameObject m_objBatteryPopupBlackBg;
	MainController m_objMainControllerHandle;
	InAppController m_objInAppController;
	ProfileScreenController m_objProfileScreenController;
	PVPUIController m_objPvPControllerHandle;
	
	/// <summary>
	/// Cash price of a full recharge; stays 5 unless Start finds the PVP_RECHARGE_BATTERY item with
	/// a positive Price2.
	/// </summary>
	int m_iBatteryCost = 5;
	
	/// <summary>
	/// Static, so handlers registered anywhere hear a close from any instance of this pop-up;
	/// raised only by CloseBatteryPopUp.
	/// </summary>
	public static event System.Action CloseBtnClicked;
		
	Color fadeColor = new Color(1f, 1f, 1f, 0.4f);
	Color normalColor = new Color(1f, 1f, 1f, 1f);
	
	/// <summary>
	/// Buffer that PvPEnergyCore.WaitTime rewrites by reference each frame; an empty result means
	/// there is no wait to show.
	/// </summary>
	string time = string.Empty;

	void Start ()
	{
		base.Start();
		
		// Every later handler relies on these lookups; if a child is renamed, Find returns null
		// and the chained member access throws here.
		m_objBatteryPopupBlackBg = this.gameObject.transform.Find("battery_popup_blackbg").gameObject;
		m_objFacebookInvite = this.gameObject.transform.Find("battery_popup_blackbg/battery_popup_btn_fb_invite").GetComponent<UIButton>();
        m_objFullCharge = this.gameObject.transform.Find("battery_popup_blackbg/battery_popup_btn_fullcharge").GetComponent<UIButton>();
		m_objAdColony = this.gameObject.transform.Find("battery_popup_blackbg/battery_popup_btn_adcolony").GetComponent<UIButton>();
		m_objWaitForTimeText = this.gameObject.transform.Find("battery_popup_blackbg/wait_time_text").GetComponent<SpriteText>();
        m_objClose = this.gameObject.transform.Find("battery_popup_blackbg/battery_popup_bg_header/battery_popup_close_btn").GetComponent<UIButton>();
		m_objbattery_popup_title = this.gameObject.transform.Find("battery_popup_blackbg/battery_popup_bg_header/battery_popup_title").GetComponent<SpriteText>();
        m_bubbleTip = this.gameObject.transform.Find("battery_popup_blackbg/battery_bubble_2").GetComponent<Transform>();
		
		// The tip starts hidden; init and ShowPopUp later show it only while
		// FreeBatteryRechargeGiven is 0.
		m_bubbleTip.gameObject.SetActive(false);
		
		// Must follow the lookups above, because it uses the button fields they fill.
		AttachFunction();
		
		// Only the first controller found in this order is kept and the rest stay null; the
		// handlers below test them in the same order, and only CallBackInSufficientCash uses the
		// PvP one.
		GameObject m_objTemp = GameObject.Find("MainUIController");
		if(m_objTemp != null)
		{
			m_objMainControllerHandle = m_objTemp.GetComponent<MainController>();
		}
		else
		{
			m_objTemp = GameObject.Find("InAppUIController");
			if(m_objTemp != null)
			{
				m_objInAppController = m_objTemp.GetComponent<InAppController>();
			}
			else
			{
				m_objTemp = GameObject.Find("ProfileScreenController");
				if(m_objTemp != null)
				{
					m_objProfileScreenController = m_objTemp.GetComponent<ProfileScreenController>();
				}
				else
				{
					m_objTemp = GameObject.Find("PVPUIController");
					if(m_objTemp != null)
					{
						m_objPvPControllerHandle = m_objTemp.GetComponent<PVPUIController>();
					}
				}
			}
		}
		
		if(Globals.virtualItems != null){
		    // The cast truncates Price2, so a price of 7.9 becomes 7; a missing item or a price of
		    // 0 keeps the default.
		    ZalreLia.PricingTool.Item item = Globals.virtualItems.GetItem("PVP_RECHARGE_BATTERY");
		    if(item != null && item.Price2 > 0){
				m_iBatteryCost = (int)item.Price2;
		    }
		}
	}

	/// <summary>
	/// Call before showing the panel: the title switches to the exhausted text when the battery
	/// level is 0 or below, and the bubble tip follows the free-recharge flag.
	/// </summary>
	public void init ()
	{
		if(UserData.Instance.PvPEnergyCore.BatteryLevel <= 0)
		{
			m_objbattery_popup_title.Text = BaseScreen.GetValueText("pvp_battery_exaust_title");
		}
		else
		{
			m_objbattery_popup_title.Text = BaseScreen.GetValueText("pvp_battery_popup_title");
		}
		
		if (Globals.FreeBatteryRechargeGiven == 0)
		{
			m_bubbleTip.gameObject.SetActive(true);
		}
		else
		{
			m_bubbleTip.gameObject.SetActive(false);
		}
	}

	public long FacebookTime {
		get {
			// An empty stored string reads as 0 ticks, so the first invite check sees a gap far
			// over a day and resets the allowance.
			if (CustomPlayerPref.GetString("FacebookInviteTime") == string.Empty)
			{
				m_fFacebookTime = 0;
			}
			else
			{
				m_fFacebookTime = System.Convert.ToInt64(CustomPlayerPref.GetString("FacebookInviteTime"));
			}

			return m_fFacebookTime;
		}
		// Updates the cache and stores the ticks as a decimal string, which the getter parses back
		// with Convert.ToInt64.
		set{
			m_fFacebookTime = value;
			CustomPlayerPref.SetString("FacebookInviteTime",m_fFacebookTime.ToString(),true);
		}
	}

	public int FacebookInviteCount {
		get{
			m_iFacebookInviteCount = CustomPlayerPref.GetInt("FacebookInviteCount");
			return m_iFacebookInviteCount;
		}
		set{
			m_iFacebookInviteCount = value;
			CustomPlayerPref.SetInt("FacebookInviteCount",m_iFacebookInviteCount, true);
		}
	}

	void Update ()
	{
		// WaitTime rewrites time here each frame; the label then shows the localized prefix, a
		// space and the time, or nothing when time is empty.
		UserData.Instance.PvPEnergyCore.WaitTime(ref time);
		
		if (time == string.Empty)
		{
			m_objWaitForTimeText.Text = string.Empty;
		}
		else
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
		    
		    builder.Append(BaseScreen.GetValueText("wait_time_text"));
		    builder.Append(" ");
		    builder.Append(time);

			m_objWaitForTimeText.Text = builder.ToString();
		}
	}
	
	/// <summary>
	/// Attaches the function.
	/// </summary>
	void AttachFunction ()
	{
		// The invite button is hidden rather than wired, so only full charge, video and close
		// respond to taps.
		m_objFacebookInvite.gameObject.SetActive(false);
		m_objFullCharge.AddValueChangedDelegate(FullCharge);
		m_objAdColony.AddValueChangedDelegate(CallAdColony);
		m_objClose.AddValueChangedDelegate(CloseBatteryPopUp);
	}

	void ShowPopUp ()
	{
		// Reopens the panel after a declined prompt; the global flag marks a custom pop-up as up,
		// and HidePopUp clears it.
		m_objBatteryPopupBlackBg.SetActive(true);
		
		if (Globals.FreeBatteryRechargeGiven == 0)
		{
			m_bubbleTip.gameObject.SetActive(true);
		}
		else
		{
			m_bubbleTip.gameObject.SetActive(false);
		}
		
		Globals.bIsCustomPopUpActive = true;
	}

	void HidePopUp ()
	{
		m_objBatteryPopupBlackBg.SetActive(false);
		Globals.bIsCustomPopUpActive = false;
	}

	/// <summary>
	/// Three paths: offline shows the no-internet message; a valid session sends the battery
	/// request at once; otherwise login runs first and, on success, grants the one-time connect
	/// reward before sending. Each request callback hides the panel, bumps the share stat and
	/// submits the achievement, whose animation AchievementCallBACK plays.
	/// </summary>
	void FacebookInvite (IUIObject obj)
	{
		if (Utility.CheckInternetConnection())
		{
			if (MyFaceBook.Instance.IsSessionValid)
			{
				MyFaceBook.Instance.SendRequestToFriends (eTicketType.battery, null, count => {
					HidePopUp ();
					StatsData.Instance.TotalNoOfbShareEnergyCore++;
					Achievement.Instance.SubmitNoOfFBClickOnEnergyCore(AchievementCallBACK);
					
					if (Globals.gRGAEnable)
					  RalletecMobileAnalyticsManager.getInstance().SendEvent("FB_Share", "PvP_Energy_Core", string.Empty, string.Empty, string.Empty);
				});
			}
			else
			{
				MyFaceBook.Instance.Login ((status) => {
					
					if (status)
					{
						// FacebookRewardGiven makes the cash reward a one-time grant; it becomes 1
						// after the cash is added, and the found controller then redraws the
						// balance.
						if (Globals.FacebookRewardGiven == 0)
						{
            				if(RGGameOfWhalesManager.IsGameOfWhalesEnable){
          						Dictionary<string,long> parameter = new Dictionary<string, long>();
    							parameter.Add("PVP_BATTERY_REWARD",-1);
    							parameter.Add("GOLD_COINS_SOURCE",Globals.FacebookRewardCash);
          							
          						RGGameOfWhalesManager.Converting("PVP_BATTERY_REWARD",parameter);
        					}
							
							UserData.Instance.Balance.AddCash(Globals.FacebookRewardCash);
							
							if (Globals.gRGAEnable)
					  			RalletecMobileAnalyticsManager.getInstance().SendEvent("FB_Connect_Success", "Energy_Core;;;;;;;;;;Source", "3", Globals.FacebookRewardCash.ToString(), UserData.Instance.Balance.Cash.ToString());
							
							Globals.FacebookRewardGiven = 1;
							
							if (m_objMainControllerHandle != null)
							{
								m_objMainControllerHandle.UpdateUserDataOnScreen();
							}
							else
							if (m_objInAppController != null)
							{
								m_objInAppController.UpdateUserDataOnScreen();
							}
							else
							if (m_objProfileScreenController != null)
							{
								m_objProfileScreenController.UpdateUserDataOnScreen();
							}
						}
						else
						{
							if (Globals.gRGAEnable)
					  			RalletecMobileAnalyticsManager.getInstance().SendEvent("FB_Connect_Success", "PvP_Energy_Core", string.Empty, string.Empty, string.Empty);
						}
						MyFaceBook.Instance.SendRequestToFriends (eTicketType.battery, null, count => {
							HidePopUp ();
							StatsData.Instance.TotalNoOfbShareEnergyCore++;
							Achievement.Instance.SubmitNoOfFBClickOnEnergyCore(AchievementCallBACK);
							
							if (Globals.gRGAEnable)
					  			RalletecMobileAnalyticsManager.getInstance().SendEvent("FB_Share", "PvP_Energy_Core", string.Empty, string.Empty, string.Empty);
						});	
					}
				});
			}
		}
		else
		{
			HidePopUp ();
			base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("no_internet_msg"), null, CallBackOK);
		}
		
		// Sent as soon as the flow starts, before the asynchronous login or request callbacks run,
		// and also when offline.
		if (Globals.gRGAEnable)
			RalletecMobileAnalyticsManager.getInstance().SendEvent("PvP_Energy_Core", "Request_EC", string.Empty, string.Empty, string.Empty);
	}

	/// <summary>
	/// Allows up to 3 one-unit refills per day from invites. Example: a stored time 25 hours old
	/// gives 1500 minutes, at least 1440, so the count resets to 3 and the time to now; with the
	/// battery below max, one unit is added and the count drops to 2. At 0 the limit message
	/// appears instead.
	/// </summary>
	void FriendsInvited ()
	{
		HidePopUp ();
		
		long diff = System.DateTime.Now.Ticks - FacebookTime;
		double dMin = System.TimeSpan.FromTicks(diff).TotalMinutes;
		long iMin = (long)dMin;
		// 24 * 60 is one day in minutes; since dMin is truncated, 1439.9 minutes still counts as
		// under a day.
		if (iMin >= 24 * 60)
		{
			FacebookInviteCount = 3;
			FacebookTime = System.DateTime.Now.Ticks;
		}
		
		if (UserData.Instance.PvPEnergyCore.BatteryLevel < UserData.Instance.PvPEnergyCore.MaxBatteryLevel)
		{
			
			if(FacebookInviteCount > 0)
			{
				UserData.Instance.PvPEnergyCore.FillBatteryLevelByValue (1, true);
				FacebookInviteCount--;
			}
			else
			{
				string strMyString = BaseScreen.GetValueText("invite_facebook_limit_msg");
				   
				base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, strMyString, null, InviteFriendsCallback);
			}
		}
		else
		{
		    base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,string.Empty,BaseScreen.GetValueText("pvp_battery_full"), null, CallBackOK);
		}
	}

	/// <summary>
	/// Hides the panel first, then offers the free recharge while FreeBatteryRechargeGiven is not
	/// 1, or the paid one at m_iBatteryCost after that; a full battery only gets a notice.
	/// </summary>
	void FullCharge (IUIObject obj)
	{
		HidePopUp();
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		if (UserData.Instance.PvPEnergyCore.BatteryLevel < UserData.Instance.PvPEnergyCore.MaxBatteryLevel)
		{
			if (Globals.FreeBatteryRechargeGiven == 1)
			{
        		// The cost is passed as the first format argument of the localized text.
        		string currentMsg = string.Format(BaseScreen.GetValueText("pvp_buy_battery_full_msg"),m_iBatteryCost);
          
				base.ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, currentMsg, null, BatteryPurcahseCallback);
			}
			else
			{
				base.ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, BaseScreen.GetValueText("pvp_free_battery_recharge"), null, FreeBatteryGivenCallback);
			}
		}
		else
		{
		    base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,string.Empty,BaseScreen.GetValueText("pvp_battery_full"), null, CallBackOK);
		}
	}
	
	/// <summary>
	/// Music is paused before the video check; the no-video message closes through CallBackOk,
	/// which resumes it. The video is offered only while the battery level is below 5 and the
	/// placement reports a video ready.
	/// </summary>
	void CallAdColony (IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		HidePopUp ();
		
		if (Utility.CheckInternetConnection())
		{
			MusicControllerHandle.Pause ();
			
			if (UserData.Instance.PvPEnergyCore.BatteryLevel < 5 && RGAdSupportManager.IsVideoAvailable("FREE_PVP_ENERGY_CORE_VIDEO"))
			{
				RGAdSupportManager.ShowVideoRewardAd("FREE_PVP_ENERGY_CORE_VIDEO",null);
			}
			else
			{
		 		base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, null, BaseScreen.GetValueText("adcolony_no_video"), null, CallBackOk);
			}
		}
		else
		{
		    HidePopUp ();
			base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("no_internet_msg"), null, CallBackOK);
		}
	}
	
	/// <summary>
	/// Differs from CallBackOK by resuming the music paused in CallAdColony and by leaving
	/// bIsCustomPopUpActive as it is.
	/// </summary>
	public void CallBackOk (IUIObject obj)
	{
		MusicControllerHandle.Resume ();
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		ClosePopUpMessage ();
	}

	/// <summary>
	/// Hides the panel and shows a fixed, unlocalized notice.
	/// </summary>
	void BatteryExpansion (IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		HidePopUp ();
		
		string msg = string.Empty;
		string title = string.Empty;
		
		base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, "No Expansion Available", null, CallBackOK);
	}
	
	/// <summary>
	/// Closes the prompt, then acts on the tapped button's name. On buy, with a connection and
	/// billing, the main controller path points the purchase listener at that controller and
	/// requests product data, while the in-app controller path starts the purchase directly; with
	/// neither controller no purchase starts.
	/// </summary>
	public void CallbackBatteryFastRecharge (IUIObject obj)
	{
		ClosePopUpMessage();
	
		switch (obj.name)
		{
		case "buy_button":
			if (Utility.CheckInternetConnection())
			{
				string sinnapSKUKey = string.Empty;
				
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
		        if (Globals.IsBillingAvailable)
		        {
				    if (m_objMainControllerHandle != null)
				    {
				        InappPurchaseListener objInappPurchase = (GameObject.Find("inapp_purchase_listener")).GetComponent<InappPurchaseListener>();
				        objInappPurchase.SetMainControllerPtr(m_objMainControllerHandle);
				
				        string[] arrProductInfo = new string[] {sinnapSKUKey};
				        Globals.silentInAppRequest = false;
				        Globals.inappToBuyFromMenu = sinnapSKUKey;
				        m_objMainControllerHandle.m_InappPurchase.RequestData(arrProductInfo);
				    }
				    else if (m_objInAppController != null)
				    {
				        m_objInAppController.obj_InAppScreen.DoNonConsumableInapp(sinnapSKUKey);
				    }
		        }
		        
		        // Marks the purchase as started from this pop-up for analytics; set even when
		        // billing is unavailable.
		        if(Globals.gRGAEnable)
					Globals.gFromBatteryPopup = true;
			}
		    else
		    {
				base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("no_internet_msg"), null, CallBackOK);
		    }

			break;
		case "no_button":
		    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);

			break;
	
		}
	}

	/// <summary>
	/// Same purchase routing as CallbackBatteryFastRecharge, plus an analytics event when the
	/// player declines.
	/// </summary>
	public void CallbackBatteryExpansion (IUIObject obj)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!CallBackDirectCoinDubblePurchase");
		}
		
		ClosePopUpMessage();

		switch (obj.name)
		{
		case "buy_button":
			if (Utility.CheckInternetConnection())
			{
				string sinnapSKUKey = string.Empty;
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
				
		        if (Globals.IsBillingAvailable)
		        {
				    if (m_objMainControllerHandle != null)
				    {
				        InappPurchaseListener objInappPurchase = (GameObject.Find("inapp_purchase_listener")).GetComponent<InappPurchaseListener>();
				        objInappPurchase.SetMainControllerPtr(m_objMainControllerHandle);
				
				        string[] arrProductInfo = new string[] {sinnapSKUKey};
				        Globals.silentInAppRequest = false;
				        Globals.inappToBuyFromMenu = sinnapSKUKey;
				        m_objMainControllerHandle.m_InappPurchase.RequestData(arrProductInfo);
				    }
				    else if (m_objInAppController != null)
				    {
				        m_objInAppController.obj_InAppScreen.DoNonConsumableInapp(sinnapSKUKey);
				    }
		        }
		        
		        if(Globals.gRGAEnable)
					Globals.gFromBatteryPopup = true;
				
			}
		    else
		    {
				base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("no_internet_msg"), null, CallBackOK);
		    }
		    
			break;
		case "no_button":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
			
			if(Globals.gRGAEnable)
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Energy_Core_Expansion","No",string.Empty,string.Empty,string.Empty);
				
			break;
		}
	}

	/// <summary>
	/// Besides hiding the panel, notifies CloseBtnClicked subscribers; the null check skips the
	/// raise when none are registered.
	/// </summary>
	public void CloseBatteryPopUp (IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		HidePopUp ();

		if (CloseBtnClicked != null)
		{
			CloseBtnClicked();
		}
	}
	
	/// <summary>
	/// Handles the paid-recharge prompt. Example with cost 5: cash 3 opens the insufficient-cash
	/// prompt; cash 12 drops to 7, the battery fills and the found controller redraws. No reopens
	/// the panel so the player can pick another option.
	/// </summary>
	void BatteryPurcahseCallback (IUIObject obj)
	{	
		Debug.Log("BatteryPurcahseCallback");
		
		switch (obj.name)
		{
		case "yes_button":
			
			if(Debug.isDebugBuild)
			{
				Debug.Log("BatteryPurcahseCallback Yes");
			}
			
			if (m_iBatteryCost > UserData.Instance.Balance.Cash)
			{
				if(Debug.isDebugBuild)
				{
					Debug.Log("Hello");
				}
				base.ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, BaseScreen.GetValueText("insufficientcash_text"), null, CallBackInSufficientCash);
			}
			else
			{
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
				UserData.Instance.Balance.SubtractCash(m_iBatteryCost);
        		if(RGGameOfWhalesManager.IsGameOfWhalesEnable){
    					Dictionary<string,long> parameter = new Dictionary<string, long>();
        					parameter.Add("BATTERY_PURCHASE",-1);
        						// The sink is reported as a negative amount, so a cost of 5 is
        						// sent as -5.
        						parameter.Add("GOLD_COINS_SINK",-m_iBatteryCost);
						
        					RGGameOfWhalesManager.Converting("BATTERY_PURCHASE",parameter);
    				}
    				
				UserData.Instance.PvPEnergyCore.FillFullBattery();
				HidePopUp ();
				
				if (m_objMainControllerHandle != null)
				{
					m_objMainControllerHandle.UpdateUserDataOnScreen();
				}
				else
				if (m_objInAppController != null)
				{
					m_objInAppController.UpdateUserDataOnScreen();
				}
				
				ClosePopUpMessage();
				
				if(Globals.gRGAEnable)
					RalletecMobileAnalyticsManager.getInstance().SendEvent("PvP_Energy_Core", "Full_Charge;R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex + ";;;;;;;;;Sink", "3", m_iBatteryCost.ToString(), UserData.Instance.Balance.Cash.ToString());
			}
			
			break;
		case "no_button":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
			// Returns the player to the battery panel before the prompt closes.
			ShowPopUp();
			ClosePopUpMessage();
			break;
		case "ok_button":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
			ClosePopUpMessage();
			break;
		}
		
	}

	/// <summary>
	/// Handles the free-recharge offer; the prompt is closed at the end whatever button was tapped.
	/// </summary>
	void FreeBatteryGivenCallback (IUIObject obj)
	{
		switch (obj.name)
		{
		case "yes_button":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
			// Set before refilling so the next FullCharge goes to the paid prompt and ShowPopUp
			// hides the bubble tip.
			Globals.FreeBatteryRechargeGiven = 1;
			UserData.Instance.PvPEnergyCore.FillFullBattery();
			Achievement.Instance.Submit_Energetic(AchievementCallBACK);
			HidePopUp (); 
			
			if (m_objMainControllerHandle != null)
			{
				m_objMainControllerHandle.UpdateUserDataOnScreen();
			}
			else
			if (m_objInAppController != null)
			{
				m_objInAppController.UpdateUserDataOnScreen();
			}
			
			if(Globals.gRGAEnable)
		  		RalletecMobileAnalyticsManager.getInstance().SendEvent("PvP_Energy_Core", "Full_Charge;R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex, string.Empty, string.Empty, string.Empty);
		  		
			break;
		case "no_button":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
			ShowPopUp();

			break;
		case "ok_button":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);

			break;
		}
		
		ClosePopUpMessage();
	}

	void InviteFriendsCallback (IUIObject obj)
	{

		switch (obj.name)
		{

		case "ok_button":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
			
			break;
		}
		ClosePopUpMessage();
	}

	/// <summary>
	/// Yes sends the player to the cash store through whichever controller was found; on the in-app
	/// screen, which already shows the store, it scrolls the selector list to item 1 instead. No
	/// reopens the battery panel.
	/// </summary>
	void CallBackInSufficientCash (IUIObject obj)
	{
		switch (obj.name)
		{
		case "yes_button":
		    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
		    // Value kept only by the in-app branch; the other three branches overwrite it with
		    // cash_selector before opening the store.
		    Globals.gInAppScreen = eInAppScreen.coin_selector;
			if (m_objMainControllerHandle != null)
			{
				HidePopUp ();
				Globals.gInAppScreen = eInAppScreen.cash_selector;
				m_objMainControllerHandle.OpenStore();
			}
			else
			if (m_objInAppController != null)
			{
				HidePopUp ();
				m_objInAppController.obj_InAppScreen.m_objInappSelectorScrollList.ScrollToItem(1, 0.5f);
			}
			else if(m_objProfileScreenController != null)
			{
				HidePopUp ();
				Globals.gInAppScreen = eInAppScreen.cash_selector;
				m_objProfileScreenController.OpenStore();
			}
			else if(m_objPvPControllerHandle != null)
			{
				HidePopUp ();
				Globals.gInAppScreen = eInAppScreen.cash_selector;
				m_objPvPControllerHandle.OpenStore();
			}
			
			break;
		case "no_button":
		    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
		    ShowPopUp();

			break;
		}
		
		ClosePopUpMessage();
	}
	
	/// <summary>
	/// Closes plain notices; also clears bIsCustomPopUpActive, which ShowPopUp sets, and leaves the
	/// music state alone.
	/// </summary>
	void CallBackOK (IUIObject obj)
	{
		Globals.bIsCustomPopUpActive = false;
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		ClosePopUpMessage ();
	}
	
	/// <summary>
	/// NoOfAchievement marks that nothing is pending: a pending achievement animates on the first
	/// of the main, in-app or profile controllers found, then the marker is restored so the
	/// animation does not replay.
	/// </summary>
	void AchievementCallBACK ()
	{
		if (Achievement.Instance.m_eCurrAchievment != eAchievement.NoOfAchievement)
		{	
			if (m_objMainControllerHandle != null)
			{
				m_objMainControllerHandle.RunAnimation(Achievement.Instance.m_eCurrAchievment);
			}
			else
			if (m_objInAppController != null)
			{
				m_objInAppController.RunAnimation(Achievement.Instance.m_eCurrAchievment);
			}
			else
			if (m_objProfileScreenController != null)
			{
				m_objProfileScreenController.RunAnimation(Achievement.Instance.m_eCurrAchievment);
			}
			
			Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
		}
	}
}
