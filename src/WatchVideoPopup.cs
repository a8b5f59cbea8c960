/*
 * Shows a popup that offers the player a rewarded video ad for the reward held in
 * AdMonetizationHandler.Instance.m_currAdmoneInfo. Start first looks up the two possible
 * controllers (main UI or tag UI) and the child widgets, then attaches the two button handlers.
 * ShowScreen either activates the popup and fills it through UpdateScreen, or asks a controller to
 * hide it when no reward is pending. Watch hides the popup, may send an analytics event, and plays
 * a video for a placement chosen from the current screen or the reward's zone, with a notice shown
 * when no video is available. No Thanks hides the popup, may log a "Skip" event, resumes the
 * screen underneath, and then resets the current reward.
 */
using UnityEngine;
using System.Text;

public class WatchVideoPopup : PopupMessageScreen
{
	/// <summary>
	/// Found by scene object name in GetAllHandler, and either one may stay null. Every hide and
	/// screen check tries this handle before the tag one.
	/// </summary>
	MainController 				m_objMainControllerHandle;
	/// <summary>
	/// Used only when the main controller handle is null, or when the main controller's current
	/// screen does not match.
	/// </summary>
	TagUIController 			m_objTagUIControlerHandle;

	UIButton 					m_btnWatchVideo;
	UIButton 					m_btnNoThanks;
	UIButton					m_btnReward;
    SpriteText 					m_txtEarnReward;
	SpriteText 					m_txtRewardType;
	SpriteText 					m_txtRewardQty;
    SpriteText					m_txtCurrSilverBal;
    SpriteText					m_txtCurrGoldBal;
	/// <summary>
	/// Parent of the conversion widgets. UpdateScreen hides it for every reward type except
	/// CONVERSION.
	/// </summary>
	Transform					m_tranConversion;
	SpriteText					m_txtYouWonAmt;
	SpriteText					m_txtConvertIntoAmt;

	// Use this for initialization
	void Start () 
	{
		// GetAllHandler has to run before InitScreen, because InitScreen dereferences the button
		// fields that GetAllHandler assigns.
		base.Start();
		GetAllHandler();
		InitScreen();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// A controller object missing from the scene leaves its handle null instead of failing. Each
	/// widget is found by child name under m_CM.
	/// </summary>
	public void GetAllHandler()
	{
        GameObject obj = GameObject.Find("MainUIController");
        if (obj != null)
            m_objMainControllerHandle = obj.GetComponent<MainController>();

		obj = GameObject.Find("TagUIController");
		if (obj != null) 
			m_objTagUIControlerHandle = obj.GetComponent<TagUIController>();

        m_btnWatchVideo     = Utility.FindTransform(m_CM, "watch_video_btn").GetComponent<UIButton>();
        m_btnNoThanks       = Utility.FindTransform(m_CM, "no_thanks_btn").GetComponent<UIButton>();
		m_btnReward			= Utility.FindTransform(m_CM, "reward_card").GetComponent<UIButton>();
        m_txtEarnReward     = Utility.FindTransform(m_CM, "ad_earnrewards_text").GetComponent<SpriteText>();
		m_txtRewardType		= Utility.FindTransform(m_CM, "reward_type").GetComponent<SpriteText>();
		m_txtRewardQty		= Utility.FindTransform(m_CM, "reward_quantity").GetComponent<SpriteText>();
		m_txtCurrSilverBal	= Utility.FindTransform(m_CM, "curr_silver_amt").GetComponent<SpriteText>();
        m_txtCurrGoldBal    = Utility.FindTransform(m_CM, "curr_gold_amt").GetComponent<SpriteText>();
		m_tranConversion	= Utility.FindTransform(m_CM, "conversion");
		m_txtYouWonAmt		= Utility.FindTransform(m_CM, "you_won_amt").GetComponent<SpriteText>();
		m_txtConvertIntoAmt	= Utility.FindTransform(m_CM, "convert_into_amt").GetComponent<SpriteText>();
	}
	
	/// <summary>
	/// Routes both button clicks to the callbacks at the end of this class. Nothing is bound to the
	/// reward card button here.
	/// </summary>
	private void InitScreen()
	{
        m_btnWatchVideo.SetValueChangedDelegate(CallbackWatchVideoBtnClicked);
        m_btnNoThanks.SetValueChangedDelegate(CallbackNoThanksBtnClicked);
	}

	/// <summary>
	/// Entry point for showing the popup. Without a pending reward, it hides the popup through
	/// whichever controller exists and never activates or fills it.
	/// </summary>
	public void ShowScreen()
	{
		if(AdMonetizationHandler.Instance.m_currAdmoneInfo == null)
		{
			if(m_objMainControllerHandle != null)
				m_objMainControllerHandle.HideCustomPopUp(ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP);
			else if(m_objTagUIControlerHandle != null)
				m_objTagUIControlerHandle.HideCustomPopUp(ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP);

			return;
		}

		transform.gameObject.SetActive(true);
		BaseScreen.ChangSpriteTextObject(transform.gameObject);
		// UpdateScreen dereferences m_currAdmoneInfo without checking it, so the null check above
		// is what keeps this call from failing.
		UpdateScreen();
	}

	/// <summary>
	/// Fills the popup from the current reward and expects m_currAdmoneInfo to be non-null. The
	/// icon path is built per reward type. For example, CURRENCY with sSubType "Grind" gives
	/// "byor/reward_thumbnails/grind", and ENERGYCORE gives "byor/reward_thumbnails/energycore". A
	/// reward type not listed in the switch keeps the bare folder path and leaves the earlier text
	/// unchanged.
	/// </summary>
	public void UpdateScreen()
	{
		string reward_icon_path = "byor/reward_thumbnails/";
		Texture reward_icon = null;

		// Hidden first so a reused popup does not keep showing the conversion panel from an
		// earlier CONVERSION reward.
		m_tranConversion.gameObject.SetActive(false);
		switch (AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType) 
		{
			case eAdMoneRewardType.CURRENCY:
			case eAdMoneRewardType.BOOST:
				// CURRENCY and BOOST choose the icon by subtype rather than by enum name.
				reward_icon_path += AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToLower();
				m_txtEarnReward.Text = BaseScreen.GetValueText("ad_earnrewards_text");
				m_txtRewardQty.Text = "X " + AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity;
				break;

			case eAdMoneRewardType.ENERGYCORE:
			case eAdMoneRewardType.DAMAGE_MULTIPLIER:
			case eAdMoneRewardType.REWARD_MULTIPLIER:
				reward_icon_path += AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType.ToString().ToLower();
				m_txtEarnReward.Text = BaseScreen.GetValueText("ad_earnrewards_text");
				// Damage boosts are shown as a percentage and the others as a count. iQuantity 50
				// gives "+ 50%" for DAMAGE_MULTIPLIER and "X 50" for the other two types.
				if(AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType == eAdMoneRewardType.DAMAGE_MULTIPLIER)
					m_txtRewardQty.Text = "+ " + AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity + "%";
				else
					m_txtRewardQty.Text = "X " + AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity;
				break;

			case eAdMoneRewardType.CONVERSION:
				reward_icon_path += AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType.ToString().ToLower();
				m_tranConversion.gameObject.SetActive(true);
				m_txtEarnReward.Text = BaseScreen.GetValueText("ad_sltogl_text");
				// The quantity label is cleared here. The panel instead shows RewardStats' grand
				// total in silver next to the gold amount (iQuantity), plus the player's current
				// silver and gold balances.
				m_txtRewardQty.Text = "";
				m_txtYouWonAmt.Text = Globals.SILVER_SYMBOL + " " + RewardStats.Instance.GrandTotal;
				m_txtConvertIntoAmt.Text = Globals.GOLD_SYMBOL + " "+ AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity;
				m_txtCurrSilverBal.Text = Globals.SILVER_SYMBOL + " " + SecureData.UserData.Instance.Balance.Coins;
				m_txtCurrGoldBal.Text = Globals.GOLD_SYMBOL + " "+ SecureData.UserData.Instance.Balance.Cash;
				break;

			case eAdMoneRewardType.MODULES:
				// MODULES replaces the whole path with a different folder instead of appending to
				// the reward thumbnails folder.
				reward_icon_path = "byor/modules_thumbnails/" + AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToLower();
				m_txtEarnReward.Text = BaseScreen.GetValueText("ad_earnrewards_text");
				m_txtRewardQty.Text = "X " + AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity;
				break;
		}

        // If the texture does not load, the reward card keeps whatever texture it already had.
        reward_icon = (Texture)AssetBundles.LoadResource(reward_icon_path, null, typeof(Texture));	
        if(reward_icon != null)
            m_btnReward.transform.GetComponent<Renderer>().material.SetTexture("_MainTex", reward_icon);

        eAdMoneRewardType eRewardType = AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType;
        // CURRENCY, BOOST and MODULES are labelled by subtype and the other types by enum name.
        // GetDisplayTextOfReward uppercases its input, so a subtype "grind" resolves to the
        // "silver_coins_text" entry. CONVERSION resolves to an empty label.
        m_txtRewardType.Text = GetDisplayTextOfReward((eRewardType == eAdMoneRewardType.CURRENCY || eRewardType == eAdMoneRewardType.BOOST || eRewardType == eAdMoneRewardType.MODULES) ? AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType : eRewardType.ToString());
		
	}

	/// <summary>
	/// Rewrites only the two balance labels, and only for a pending CONVERSION reward. It can
	/// therefore be called while the popup is open without rebuilding the rest of the layout. It
	/// does nothing when no reward is pending.
	/// </summary>
	public void UpdateUserdataOnPopup()
	{
		if(AdMonetizationHandler.Instance.m_currAdmoneInfo != null)
		{
			if(AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType == eAdMoneRewardType.CONVERSION)
			{
				m_txtCurrSilverBal.Text = Globals.SILVER_SYMBOL + " " + SecureData.UserData.Instance.Balance.Coins;
				m_txtCurrGoldBal.Text = Globals.GOLD_SYMBOL + " "+ SecureData.UserData.Instance.Balance.Cash;
			}
		}
	}

	/// <summary>
	/// Maps a reward type name or subtype to localized text with a case-insensitive match, since
	/// the name is uppercased first. Unlisted names and "CONVERSION" both return an empty string.
	/// </summary>
	public string GetDisplayTextOfReward(string rewardName)
	{
		string retString = string.Empty;
		switch(rewardName.ToUpper())
		{
		case "ENERGYCORE":
			retString = BaseScreen.GetValueText("energy_core_txt");
			break;
		case "REWARD_MULTIPLIER":
			retString = BaseScreen.GetValueText("ad_doublerewards_text");
			break;
		case "DAMAGE_MULTIPLIER":
			retString = BaseScreen.GetValueText("ad_increaseddamage_text");
			break;
		case "CONVERSION":
			retString = string.Empty;
			break;
		case "GRIND":
			retString = BaseScreen.GetValueText("silver_coins_text");
			break;
		case "PREMIUM":
			retString = BaseScreen.GetValueText("gold_coins_text");
			break;
		case "FULLHEALTH":
			retString = BaseScreen.GetValueText("drinfo_header_healthboost");
			break;
		case "FULLBATTLEGAUGE":
			retString = BaseScreen.GetValueText("drinfo_header_specialboost");
			break;
		case "DOUBLEDAMAGE":
			retString = BaseScreen.GetValueText("drinfo_header_doubledamageboost");
			break;
		case "FULLDEFENSE":
			retString = BaseScreen.GetValueText("drinfo_header_shieldboost");
			break;
		case "FIRE":
			retString = BaseScreen.GetValueText("fire_text");
			break;
		case "DARKMATTER":
			retString = BaseScreen.GetValueText("darkmatter_text");
			break;
		case "ELECTRIC":
			retString = BaseScreen.GetValueText("electric_text");
			break;
		case "ICE":
			retString = BaseScreen.GetValueText("ice_text");
			break;
		}
		return retString;
	}
	/// <summary>
	/// Only deactivates the object. The pending reward is left untouched.
	/// </summary>
	public void HideScreen()
	{
		transform.gameObject.SetActive(false);
	}

	public void HandleBackKey()
	{

	}

	/// <summary>
	/// Hides the popup first, then picks where to play the ad. On the main controller's challenge
	/// fights screen, the ad is delegated to that screen. On the tag prefight screen, the
	/// "TAG_AD_PREFIGHT" placement is used. Otherwise the reward's zone decides: PREFIGHT uses
	/// "FREE_BOOST" and POSTFIGHT uses "POSTFIGHT_REWARD". Any other zone plays nothing. Unlike No
	/// Thanks, this handler does not reset the current reward.
	/// </summary>
	private void CallbackWatchVideoBtnClicked(IUIObject obj)
	{
		if(m_objMainControllerHandle != null)
			m_objMainControllerHandle.HideCustomPopUp(ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP);
		else if(m_objTagUIControlerHandle != null)
			m_objTagUIControlerHandle.HideCustomPopUp(ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP);

		if(m_objMainControllerHandle != null && m_objMainControllerHandle.CurrentScreenName == "challenge_fights_screen")
		{
			m_objMainControllerHandle.obj_ChFightsScreen.ShowVideoAd();
		}
		else if(m_objTagUIControlerHandle != null && m_objTagUIControlerHandle.sCurrentScreen == "TagPrefightScreen")
		{
			// The tag event is a semicolon-separated record: lowercased ladder type plus ".Fight_"
			// and the fight number, then the button mode, six empty fields, the screen name, the
			// action, and a trailing empty field. Its action name is joined to "Pre_Fight_" with
			// an underscore, not a semicolon.
			if(Globals.gRGAEnable)
			{
				StringBuilder RGA_bus_event_string = new StringBuilder();
				RGA_bus_event_string.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower() + ".Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo);
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.eBtnMode.ToString());
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(string.Empty);
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(string.Empty);
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(string.Empty);
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(string.Empty);
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(string.Empty);
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(string.Empty);
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append("TagPrefightScreen");
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append("Watch_Video");
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(string.Empty);
				
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Ad_Rewards_Popup", "Pre_Fight_" +RGA_bus_event_string.ToString(), string.Empty, string.Empty, string.Empty);
			}

			// ShowVideoRewardAd gets a null callback, so nothing in this class reacts to the ad
			// finishing.
			if(RGAdSupportManager.IsVideoAvailable("TAG_AD_PREFIGHT"))
				RGAdSupportManager.ShowVideoRewardAd("TAG_AD_PREFIGHT", null);
			else
			{
				if(Debug.isDebugBuild)
					Debug.Log("Admonetization : CallbackWatchVideoBtnClicked -> Ad not available " + eZoneId.POSTFIGHT);

				// Fallback when no video is ready. Pressing OK plays the tap sound and closes the
				// message, and the watch popup stays hidden.
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, null, BaseScreen.GetValueText("adcolony_no_video"), null, delegate(IUIObject obj1)
				                 {
					BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
				});
			}
		}
		else
		{
			// Reached when neither controller is on a screen it handles directly, so the choice
			// falls to the reward's own zone.
			switch(AdMonetizationHandler.Instance.m_currAdmoneInfo.eZoneId)
			{
			case eZoneId.PREFIGHT:
				if(Globals.gRGAEnable)
				{
					StringBuilder RGA_bus_event_string = new StringBuilder();
					// Tiers are shown 1-based, so CurrentProgressedTier 0 with
					// PlayerProgressionFightIndex 4 gives "R1_Fight_4". The record that follows
					// holds: the analysed fight's mode, its tier and fight number (tournament
					// number for TOURNAMENT, ladder number otherwise), reward type, subtype,
					// quantity, attempts, spender flag and action.
					RGA_bus_event_string.Append("R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(FightAnalysisData.Instance.FightModePlayed.ToString());
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append("R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Fight_");
					RGA_bus_event_string.Append(FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT ? FightAnalysisData.Instance.TournamentFightNo : FightAnalysisData.Instance.LadderFightNo);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType.ToString());
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.iAttempts);
					RGA_bus_event_string.Append(";");
					// Any positive spend marks the player as "Paid"; zero or less marks them as
					// "Grind".
					RGA_bus_event_string.Append(Globals.UserSpentMoney > 0 ? "Paid" : "Grind");
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append("Watch_Video");

					RalletecMobileAnalyticsManager.getInstance().SendEvent("Ad_Rewards_Popup", "Pre_Fight;" + RGA_bus_event_string.ToString(), string.Empty, string.Empty, string.Empty);
				}

				if(RGAdSupportManager.IsVideoAvailable("FREE_BOOST"))
					RGAdSupportManager.ShowVideoRewardAd("FREE_BOOST", null);
				else
				{
					if(Debug.isDebugBuild)
						Debug.Log("Admonetization : CallbackWatchVideoBtnClicked -> Ad not available " + eZoneId.PREFIGHT);
					
					ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, null, BaseScreen.GetValueText("adcolony_no_video"), null, delegate(IUIObject obj1)
					                 {
						BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
						ClosePopUpMessage();
					});
				}
				break;
			
			// Same record as PREFIGHT, but the action is prefixed with "Post_Fight;" instead.
			case eZoneId.POSTFIGHT:
				if(Globals.gRGAEnable)
				{
					StringBuilder RGA_bus_event_string = new StringBuilder();
					RGA_bus_event_string.Append("R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(FightAnalysisData.Instance.FightModePlayed.ToString());
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append("R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Fight_");
					RGA_bus_event_string.Append(FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT ? FightAnalysisData.Instance.TournamentFightNo : FightAnalysisData.Instance.LadderFightNo);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType.ToString());
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.iAttempts);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(Globals.UserSpentMoney > 0 ? "Paid" : "Grind");
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append("Watch_Video");

					RalletecMobileAnalyticsManager.getInstance().SendEvent("Ad_Rewards_Popup", "Post_Fight;" + RGA_bus_event_string.ToString(), string.Empty, string.Empty, string.Empty);
				}

				// Music is paused only in this zone, and before the availability check, so it is
				// paused whether or not a video plays.
				MusicControllerHandle.Pause();
				if(RGAdSupportManager.IsVideoAvailable("POSTFIGHT_REWARD"))
					RGAdSupportManager.ShowVideoRewardAd("POSTFIGHT_REWARD", null);
				else
				{
					if(Debug.isDebugBuild)
						Debug.Log("Admonetization : CallbackWatchVideoBtnClicked -> Ad not available " + eZoneId.POSTFIGHT);
					
					ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, null, BaseScreen.GetValueText("adcolony_no_video"), null, delegate(IUIObject obj1)
					{
						BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
						ClosePopUpMessage();
					});
				}
				break;
			}
		}
	}

	/// <summary>
	/// Decline handler. When the main controller exists, it hides the popup and then resumes the
	/// screen underneath. From the BYOR prefight screen it starts the fight; from the reward screen
	/// it advances as if Next were pressed; from challenge fights it starts the fight with no
	/// analytics event. On any other main screen it only hides. When only the tag controller is on
	/// its prefight screen, it logs, hides and moves on to the fight. In every case the current
	/// reward is reset at the end.
	/// </summary>
	public void CallbackNoThanksBtnClicked(IUIObject obj)
	{
		if(m_objMainControllerHandle != null)
		{
			m_objMainControllerHandle.HideCustomPopUp(ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP);
			if(m_objMainControllerHandle.CurrentScreenName == "ByorPrefightScreen")
			{
				if(Globals.gRGAEnable)
				{
					// Same field layout as the pre-fight watch record, ending in "Skip" instead of
					// "Watch_Video".
					StringBuilder RGA_bus_event_string = new StringBuilder();
					RGA_bus_event_string.Append("R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(FightAnalysisData.Instance.FightModePlayed.ToString());
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append("R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Fight_");
					RGA_bus_event_string.Append(FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT ? FightAnalysisData.Instance.TournamentFightNo : FightAnalysisData.Instance.LadderFightNo);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType.ToString());
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.iAttempts);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(Globals.UserSpentMoney > 0 ? "Paid" : "Grind");
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append("Skip");
					
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Ad_Rewards_Popup", "Pre_Fight;" + RGA_bus_event_string.ToString(), string.Empty, string.Empty, string.Empty);
				}
				
				m_objMainControllerHandle.obj_ByorPrefightScreen.FightFunctionality();
			}
			else if(m_objMainControllerHandle.CurrentScreenName == "rewardscreen_update")
			{
				if(Globals.gRGAEnable)
				{
					// Same record as the pre-fight skip above, prefixed "Post_Fight;" because this
					// is the post-fight reward screen.
					StringBuilder RGA_bus_event_string = new StringBuilder();
					RGA_bus_event_string.Append("R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(FightAnalysisData.Instance.FightModePlayed.ToString());
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append("R" + (FightAnalysisData.Instance.FightTier + 1).ToString() + "_Fight_");
					RGA_bus_event_string.Append(FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT ? FightAnalysisData.Instance.TournamentFightNo : FightAnalysisData.Instance.LadderFightNo);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType.ToString());
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.iAttempts);
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append(Globals.UserSpentMoney > 0 ? "Paid" : "Grind");
					RGA_bus_event_string.Append(";");
					RGA_bus_event_string.Append("Skip");

					RalletecMobileAnalyticsManager.getInstance().SendEvent("Ad_Rewards_Popup", "Post_Fight;" + RGA_bus_event_string.ToString(), string.Empty, string.Empty, string.Empty);
				}

				// Passes null as the clicked object, standing in for the reward screen's own Next
				// button press.
				m_objMainControllerHandle.obj_Rewardscreen.NextButtonClick(null);
			}
			else if(m_objMainControllerHandle.CurrentScreenName == "challenge_fights_screen")
			{
				m_objMainControllerHandle.obj_ChFightsScreen.FightFunctionality(true);
			}
		}
		else if(m_objTagUIControlerHandle != null && m_objTagUIControlerHandle.sCurrentScreen == "TagPrefightScreen")
		{
			if(Globals.gRGAEnable)
			{
				// Same tag layout as the watch record, with "Skip" as the action.
				StringBuilder RGA_bus_event_string = new StringBuilder();
				RGA_bus_event_string.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower() + ".Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo);
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.eBtnMode.ToString());
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(string.Empty);
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(string.Empty);
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(string.Empty);
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(string.Empty);
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(string.Empty);
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(string.Empty);
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append("TagPrefightScreen");
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append("Skip");
				RGA_bus_event_string.Append(";");
				RGA_bus_event_string.Append(string.Empty);

				RalletecMobileAnalyticsManager.getInstance().SendEvent("Ad_Rewards_Popup", "Pre_Fight_" +RGA_bus_event_string.ToString(), string.Empty, string.Empty, string.Empty);
			}

			// On this path the popup is hidden after logging, while the main controller path hides
			// it before. A tag controller on any other screen leaves the popup as it is.
			m_objTagUIControlerHandle.HideCustomPopUp(ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP);
			m_objTagUIControlerHandle.m_objTagPrefightScreen.NavigateToFightAfterAdReward();
		}

		// Runs last on every path, including when no branch matched, because each analytics string
		// above reads m_currAdmoneInfo.
		AdMonetizationHandler.Instance.ResetCurrentReward();
	}
};
