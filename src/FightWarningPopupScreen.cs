/*
 * Shows a warning before a fight when the opponent's rank is well above the player's, and offers
 * one upsell: a tappable buff, an upgrade, or a paid equalize. The static
 * CheckForFightWarningPopup must run first. It stores the mode, the tier and the chosen popup type
 * in static fields, which UpdatePopUpData reads through ShowPopUp to set the texts, the price and
 * the one visible upsell button. Start finds the child widgets under m_CM, binds the button
 * callbacks and hides the screen. Each button hides this popup through the main controller and
 * then starts the fight, opens another screen or runs the cash purchase, sending an analytics
 * event when Globals.gRGAEnable is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ZalreLia;
using ZalreLia.PricingTool;

/// <summary>
/// Relies on the inherited members m_CM, GetValueText, SetTextFontSize, m_eSelectedLanguage and the
/// yes/no message popup used for the equalize purchase.
/// </summary>
public class FightWarningPopupScreen : PopupMessageScreen
{

    #region Fields
    /// <summary>
    /// Looked up by name in GetAllHandler only while still null; every button callback and
    /// GoToFight call through it.
    /// </summary>
    MainController m_objMainControllerHandle = null;

		
    private UIButton m_objPopupCloseButton;

    private UIButton m_objFightButton;
    private SpriteText m_objFightButton_txt;

    private UIButton m_objBuffShopButton;
    private SpriteText m_objBuffShopButton_txt;

    private UIButton m_objUpgradeButton;
    private SpriteText m_objUpgradeButton_txt;

    private UIButton m_objEqualizeButton;
    private SpriteText m_objEqualizeButton_txt;
    private SpriteText m_objEqualizeprice_txt;
    /// <summary>
    /// Cash price of the equalize or advantage purchase. The 9 holds only until UpdatePopUpData
    /// sets the catalogue price or its 20/30 fallback. The value is also sent in analytics events.
    /// </summary>
    private int m_EqualizePrice = 9;
	/// <summary>
	/// Holds the opponent card; UpdatePopUpData destroys its first child before loading a new card.
	/// </summary>
	private Transform m_TransOpponentRobot;

    private SpriteText m_objpopup_header_txt;
    private SpriteText m_objpopup_desc_txt;
    /// <summary>
    /// Static, so it is shared by every instance: CheckForFightWarningPopup writes it, and
    /// UpdatePopUpData and the callbacks read it. INVALID means no popup should show.
    /// </summary>
    private static eFightWarningPopUpType m_objeFightWarningPopup = eFightWarningPopUpType.INVALID;
    /// <summary>
    /// Zero-based tier; GetRGASubEvent reports it as tier + 1.
    /// </summary>
    private static int m_eCurrentlySelectedTier;
    private static eGameModes m_eSelectedMode;

    #endregion Fields

    #region MonoBehaviour Functions
    void Start()
    {
        base.Start();
        // Order matters: InitScreen binds delegates on the buttons GetAllHandler finds, so
        // reversing these calls would dereference null fields.
        GetAllHandler();
        InitScreen();
    }
    void Update()
    {
    }
    #endregion MonoBehaviour Functions

    #region Private Functions
	
	public void GetAllHandler()
	{

		if ( m_objMainControllerHandle == null )
		{
			// Throws if no object named MainUIController exists or it lacks a MainController
			// component.
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
		}
        m_objPopupCloseButton = Utility.FindTransform(m_CM, "popup_close_btn").GetComponent<UIButton>();
        m_objFightButton = Utility.FindTransform(m_CM, "fightbutton").GetComponent<UIButton>();
        // Each button's label is searched under that button's transform, not under m_CM, so labels
        // with the same name elsewhere are not picked up.
        m_objFightButton_txt = Utility.FindTransform(m_objFightButton.transform, "fight_text").GetComponent<SpriteText>();
		
        m_objBuffShopButton = Utility.FindTransform(m_CM, "buffscreen_btn").GetComponent<UIButton>();
        m_objBuffShopButton_txt = Utility.FindTransform(m_objBuffShopButton.transform, "buffscreen_btn_text").GetComponent<SpriteText>();

        m_objUpgradeButton = Utility.FindTransform(m_CM, "upgradescreen_btn").GetComponent<UIButton>();
        m_objUpgradeButton_txt = Utility.FindTransform(m_objUpgradeButton.transform, "upgradescreen_btn_text").GetComponent<SpriteText>();

        m_objEqualizeButton = Utility.FindTransform(m_CM, "equalize_btn").GetComponent<UIButton>();
        m_objEqualizeButton_txt = Utility.FindTransform(m_objEqualizeButton.transform, "equalize_text").GetComponent<SpriteText>();
        m_objEqualizeprice_txt = Utility.FindTransform(m_objEqualizeButton.transform, "rewardvalue_txt").GetComponent<SpriteText>();
		 
        m_TransOpponentRobot = Utility.FindTransform(m_CM, "opponent_robot");

        m_objpopup_header_txt = Utility.FindTransform(m_CM, "popup_header").GetComponent<SpriteText>();
        m_objpopup_desc_txt = Utility.FindTransform(m_CM, "popup_desc_text").GetComponent<SpriteText>();

	}
    public void InitScreen()
	{
		m_objPopupCloseButton.SetValueChangedDelegate(CallbackClosePopup);
        m_objFightButton.SetValueChangedDelegate(CallbackContinue);
        m_objBuffShopButton.SetValueChangedDelegate(CallbackBuffScreen);
        m_objUpgradeButton.SetValueChangedDelegate(CallbackUpgradeScreen);
		m_objEqualizeButton.SetValueChangedDelegate(CallbackEqualize);
		// The screen starts hidden; ShowPopUp is what activates it.
		HideScreen();
	}
    public void ShowPopUp()
    {
        gameObject.SetActive(true);
        // Content is rebuilt on every show, because the static popup type, the opponent and the
        // price can change between fights.
        UpdatePopUpData();
    }
    public void HideScreen()
    {
        gameObject.SetActive(false);
    }


    private void CallbackClosePopup(IUIObject obj)
    {
        // Closing clears a pending reward restart, so a later GoToFight calls
        // CallFightFunctionality instead of the restart callback.
        Globals.gIsRewardRestartPress = false;
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.FIGHT_WARNING_POPPUP);
        if (Globals.gRGAEnable)
        {
            string sSubEvent = GetRGASubEvent();
            // Example: ladder mode, tier 0, buff popup gives "TA;R1;Buff;Close". For INVALID no
            // case matches, and only the mode and tier part is sent.
            switch (m_objeFightWarningPopup)
            {
                case eFightWarningPopUpType.BUFF_BTN_POPUP: sSubEvent += ";Buff;Close"; break;
                case eFightWarningPopUpType.EQUALIZE_BTN_POPUP: sSubEvent += ";Equalize;Close"; break;
                case eFightWarningPopUpType.UPGRADE_BTN_POPUP: sSubEvent += ";Upgrade;Close"; break;
            }
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Fight_Popup", sSubEvent, string.Empty, string.Empty, string.Empty);
        }
    }


    private void CallbackContinue(IUIObject obj)
    {
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.FIGHT_WARNING_POPPUP);
        // The popup is hidden before GoToFight so the fight flow does not start with this popup
        // still registered as shown.
        GoToFight();
        if (Globals.gRGAEnable)
        {
            string sSubEvent = GetRGASubEvent();
            switch (m_objeFightWarningPopup)
            {
                case eFightWarningPopUpType.BUFF_BTN_POPUP: sSubEvent += ";Buff;Accept"; break;
                case eFightWarningPopUpType.EQUALIZE_BTN_POPUP: sSubEvent += ";Equalize;Accept"; break;
                case eFightWarningPopUpType.UPGRADE_BTN_POPUP: sSubEvent += ";Upgrade;Accept"; break;
            }
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Fight_Popup", sSubEvent, string.Empty, string.Empty, string.Empty);
        }
    }


    private void CallbackBuffScreen(IUIObject obj)
    {
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.FIGHT_WARNING_POPPUP);
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.TAPPABLE_BUFF);
        // Marks that the buff screen was opened from this warning, for code that reads the flag
        // later.
        Globals.gIsBuffFromWarningPopup = true;
        if (Globals.gRGAEnable)
        {
            // Example: tournament, tier 2 gives "Ch;R3;Buff;Buff;;;;;;;Sink", followed by "3", the
            // current price and the current cash balance.
            string sSubEvent = GetRGASubEvent() + ";Buff;Buff;;;;;;;Sink";
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Fight_Popup", sSubEvent,
                "3", m_EqualizePrice.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
        }
    }

    private void CallbackUpgradeScreen(IUIObject obj)
    {
        if(Globals.gIsRewardRestartPress)
        {
            Globals.gIsRewardRestartPress = false;
        }
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.FIGHT_WARNING_POPPUP);
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // Resets the upgrade screen's static index to -1 before that screen is shown.
        NewUpgradeScreen.m_iIndex = -1;
        // Records the prefight screen as the navigation origin only when the popup was opened from
        // it.
        if (m_objMainControllerHandle.CurrentScreenName == "ByorPrefightScreen")
        {
            Globals.LastScreenInfo.NameNavigateFromScreen = "ByorPrefightScreen";
        }
        m_objMainControllerHandle.ShowScreen("upgrade_internal_parts_new", true);
        if (Globals.gRGAEnable)
        {
            string sSubEvent = GetRGASubEvent() + ";Upgrade;Upgrade;;;;;;;Sink";
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Fight_Popup", sSubEvent,
                "3", m_EqualizePrice.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
        }
    }


    private void CallbackEqualize(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.FIGHT_WARNING_POPPUP);

        // The comparison is strict, so cash equal to the price counts as enough. With price 20 and
        // cash 20 the confirmation dialog opens; with cash 19 the insufficient-cash dialog opens.
        if (m_EqualizePrice > SecureData.UserData.Instance.Balance.Cash)
        {
            //Cash purchase and not in app - notification popup
            ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("insufficientcash_text"), null, CallBackInSufficientCash);
        }
        else
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, GetValueText("purchase_confirmation_title"), GetValueText("purchasequestion_text"), null, CallBackCashPurchaseNotification);
        }
    }

    private void CallBackInSufficientCash(IUIObject obj)
    {
        // The message popup is closed first in both branches, so opening the store or a placement
        // does not stack on top of it.
        ClosePopUpMessage();
        switch (obj.name)
        {
            case "yes_button":
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
                // Tells the store to open on its cash selector before OpenStore is called.
                Globals.gInAppScreen = eInAppScreen.cash_selector;
                m_objMainControllerHandle.OpenStore();
                break;
            case "no_button":
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                Globals.CallPlacement("insufficient_fund_pop_up_1");
                break;
        }
    }
    private void CallBackCashPurchaseNotification(IUIObject obj)
    {
        ClosePopUpMessage();
        switch (obj.name)
        {
            case "yes_button":

                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);

                // Cash is subtracted before any of the purchase's effects are applied, and before
                // the balance is read again for the analytics values below.
                SecureData.UserData.Instance.Balance.SubtractCash(m_EqualizePrice);

                if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
                {
                    Dictionary<string,long>  dictGOWConversion = new Dictionary<string, long>();
                    dictGOWConversion.Add("EQUALIZE", -1);
                    // Both conversion values are negative: one equalize used and the price spent.
                    dictGOWConversion.Add("GOLD_COINS_SINK", -m_EqualizePrice);

                    RGGameOfWhalesManager.Converting("EQUALIZE",dictGOWConversion);

                }

                if(m_objMainControllerHandle!=null)
                {
                    m_objMainControllerHandle.UpdateUserDataOnScreen();
                }
                    
                // With an elemental disadvantage, the purchase also rewrites the player's part
                // elements to counter the opponent.
                if (IsPlayerHasElementalDisadvantage())
                {
                    // The counter element is whatever RPSsystem.GetPrevElement returns for the
                    // opponent's element, cast to int to match the part-element array.
                    int iCounterElement = (int)RPSsystem.Instance.GetPrevElement(Globals.opponentRobot.CustomRobotData.IsAnyPartElement());
                    if (Globals.gRGAEnable)
                    {
                        Globals.SendRGA("RPS_Conversion", FightAnalysisData.Instance.FightModePlayed.ToString(), Globals.GetFightDetailsForRGA(),
                                "One_Time_Conversion", Globals.playerRobot.CustomRobotData.IsAnyPartElement().ToString(),
                                iCounterElement.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                                "Sink", "3", m_EqualizePrice.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
                    }

                    // Six part slots are rewritten. Slots holding -1 keep it; each other slot gets
                    // the counter element. Example with counter 1: [-1, 2, 2, -1, 0, 0] becomes
                    // [-1, 1, 1, -1, 1, 1].
                    for (int i = 0; i < 6; i++)
                    {
                        if (Globals.playerRobot.CustomRobotData.CustomRobotPartElement[i] != -1)
                            Globals.playerRobot.CustomRobotData.CustomRobotPartElement[i] = iCounterElement;
                    }
                }
                // In every purchase, whether or not the elements changed, the player's APS is
                // overridden with the opponent's APS at the player's own tier.
                Globals.playerRobot.SetOverriddenAPS(Globals.opponentRobot.MyAPS, Globals.playerRobot.MyTier);
                Globals.gIsEqualizeFromWarningPopup = true;
                
                // On a reward restart the equalize functionality and its analytics event are
                // skipped; GoToFight handles the restart instead.
                if (!Globals.gIsRewardRestartPress)
                {
                    m_objMainControllerHandle.CallEqaulizeFunctionality();

                    if (Globals.gRGAEnable)
                    {
                        string sSubEvent = GetRGASubEvent() + ";Equalize;Equalize";
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Fight_Popup", sSubEvent, "Cash", m_EqualizePrice.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
                    }
                }
                GoToFight();
            break;

            case "no_button":
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                // CallbackEqualize already hid the warning, so declining or closing the
                // confirmation shows the warning again.
                m_objMainControllerHandle.ShowCustomPopUp(ePopupType.FIGHT_WARNING_POPPUP);
                break;
            case "popup_close_btn":
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                m_objMainControllerHandle.ShowCustomPopUp(ePopupType.FIGHT_WARNING_POPPUP);
                break;
        }
    }

    private void GoToFight()
    {
        // The flag is cleared before the restart callback, so a later fight takes the normal path.
        if (Globals.gIsRewardRestartPress)
        {
            Globals.gIsRewardRestartPress = false;
            m_objMainControllerHandle.CallbackFromTapblebuffOnRestrtFight();
        }
        else
        {
            m_objMainControllerHandle.CallFightFunctionality();
        }
    }


    private void UpdatePopUpData()
    {
        // Labels are refreshed on each show so they follow the current language.
        m_objFightButton_txt.Text = GetValueText("fight_text"); ;
        m_objBuffShopButton_txt.Text = GetValueText("tinker_shop_text");
        m_objUpgradeButton_txt.Text = GetValueText("upgrade_text");

        m_objEqualizeButton_txt.Text = GetValueText("equalize_text").ToUpper();
        if (m_eSelectedLanguage == eLangauges.German)
        {
            // The German equalize label gets its font size set through SetTextFontSize.
            SetTextFontSize(m_objEqualizeButton_txt, "equalize_text", 1.0f);
        }
        

        // Only the first child is removed, so each show is meant to leave a single card under the
        // container.
        if (m_TransOpponentRobot.GetChildCount() > 0)
        {
            Debug.Log(m_TransOpponentRobot.GetChildCount());
            DestroyObject(m_TransOpponentRobot.GetChild(0).gameObject);
        }
        LoadOpponentBoisCard();

        // Each upsell case activates exactly one of the three upsell buttons and deactivates the
        // other two; the fight and close buttons are left unchanged.
        switch (m_objeFightWarningPopup)
        {
            case eFightWarningPopUpType.BUFF_BTN_POPUP:
            {
                m_objpopup_header_txt.Text = GetValueText("tough_text");
                m_objpopup_desc_txt.Text = GetValueText("boost_upsell_text");
                m_objUpgradeButton.gameObject.SetActive(false);
                m_objEqualizeButton.gameObject.SetActive(false);
                m_objBuffShopButton.gameObject.SetActive(true);
                break;
            }
            case eFightWarningPopUpType.UPGRADE_BTN_POPUP:
            {
				m_objpopup_header_txt.Text = GetValueText("tough_text");
                m_objpopup_desc_txt.Text = GetValueText("upgrade_upsell_text");
                m_objBuffShopButton.gameObject.SetActive(false);
                m_objEqualizeButton.gameObject.SetActive(false);
                m_objUpgradeButton.gameObject.SetActive(true);
                break;
            }
            case eFightWarningPopUpType.EQUALIZE_BTN_POPUP:
            {
                // Custom robots where the player is at an elemental disadvantage get the advantage
                // offer; all other cases get the plain equalize offer.
                if (IsPlayerHasElementalDisadvantage())
                {
                    eElement iCounterElement = RPSsystem.Instance.GetPrevElement(Globals.opponentRobot.CustomRobotData.IsAnyPartElement());
                    m_objpopup_header_txt.Text = GetValueText("get_adv_header_text");
                    // The description is a format string whose placeholder gets the counter
                    // element's symbol.
                    m_objpopup_desc_txt.Text = string.Format(GetValueText("get_adv_desc_text"),Globals.GetElementSymbol(iCounterElement));
                    if (m_eSelectedLanguage != eLangauges.English)
                    {
                        SetTextFontSize(m_objpopup_desc_txt, "get_adv_desc_text", 1.0f);
                    }
                    
                    Item objItem;
                    // Falls back to 30 when the virtual item catalogue is null or has no
                    // GET_ADVANTAGE_PRICE item; otherwise the item's Price2 is used.
                    int m_EqualizePriceDefault = 30;
                    if (Globals.virtualItems == null)
                    {
                        this.m_EqualizePrice = m_EqualizePriceDefault;
                    }
                    else
                    {
                        objItem = Globals.virtualItems.GetItem("GET_ADVANTAGE_PRICE");
                        if (objItem == null)
                        {
                            this.m_EqualizePrice = m_EqualizePriceDefault;
                        }
                        else
                        {
                            this.m_EqualizePrice = System.Convert.ToInt32(objItem.Price2);
                        }
                    }
                    m_objEqualizeButton_txt.Text = GetValueText("get_adv_header_text").ToUpper();
                }
                else
                {
                    m_objpopup_header_txt.Text = GetValueText("tough_text");
                    m_objpopup_desc_txt.Text = GetValueText("equalize_upsell_text");
                    if (m_eSelectedLanguage != eLangauges.English)
                    {
                        SetTextFontSize(m_objpopup_desc_txt, "equalize_upsell_text", 1.0f);
                    }
                    Item objItem;
                    // Same lookup for the plain equalize: the EQUALIZE item's Price2, or 20 when
                    // the catalogue or the item is missing.
                    int m_EqualizePricedefault = 20;
                    if (Globals.virtualItems == null)
                    {
                        this.m_EqualizePrice = m_EqualizePricedefault;
                    }
                    else
                    {
                        objItem = Globals.virtualItems.GetItem("EQUALIZE");
                        if (objItem == null)
                        {
                            this.m_EqualizePrice = m_EqualizePricedefault;
                        }
                        else
                        {
                            this.m_EqualizePrice = System.Convert.ToInt32(objItem.Price2);
                        }
                    }
                }
                // The price label is set after either branch, so it always shows the price the
                // purchase will charge.
                m_objEqualizeprice_txt.Text = string.Empty + m_EqualizePrice;
                m_objBuffShopButton.gameObject.SetActive(false);
                m_objUpgradeButton.gameObject.SetActive(false);
                m_objEqualizeButton.gameObject.SetActive(true);
                break;
            }
            case eFightWarningPopUpType.INVALID:
            {
                // For INVALID the popup hides itself straight after being shown.
                m_objMainControllerHandle.HideCustomPopUp(ePopupType.FIGHT_WARNING_POPPUP);
                break;
            }
        }
    }

    #endregion Private Functions

    #region Public Functions



    /// <summary>
    /// Picks the popup type from the rank gap and stores mode, tier and result in the static fields
    /// used by later calls. The buff popup is checked first, then the upgrade popup, then equalize.
    /// Example: opponent rank 14, player rank 10 gives a gap of 4; buff wins if 4 lies in
    /// (BUFF_POPUP_MIN_RANK, BUFF_POPUP_MAX_RANK], the opponent has a tappable buff and the player
    /// has none.
    /// </summary>
    public static eFightWarningPopUpType CheckForFightWarningPopup(eGameModes mSelectedMode, int eCurrentlySelectedTier)
    {
        m_eCurrentlySelectedTier = eCurrentlySelectedTier;
        m_eSelectedMode = mSelectedMode ;
        // These rank logs run only in debug builds.
        if (Debug.isDebugBuild) Debug.Log("Globals m_objPlayerRobotInfo.MyAPS.Rank=" + Globals.playerRobot.MyAPS.Rank);
        if (Debug.isDebugBuild) Debug.Log("Globals m_objOpponentRobotInfo.MyAPS.Rank=" + Globals.opponentRobot.MyAPS.Rank);


        m_objeFightWarningPopup = eFightWarningPopUpType.INVALID;
        eTappableBuff eAITappable = eTappableBuff.INVALID;
        // Only tournament and ladder modes look up an AI buff; other modes keep INVALID, so they
        // can never get the buff popup.
        if (mSelectedMode == eGameModes.TOURNAMENT)
        {
            eAITappable = Tournament.Instance.GetCurrentFightAITappableBuff();
        }
        else if (mSelectedMode == eGameModes.LADDER)
        {
            eAITappable = new Ladder(m_eCurrentlySelectedTier).GetAITappableBuff();
        }
        if (Debug.isDebugBuild) Debug.Log("opp_equip_buff=" + eAITappable);

        // Positive when the opponent outranks the player; a zero or negative gap gives INVALID
        // unless the EQUALIZE_POPUP_MIN_RANK threshold is below it.
        int rank_difference = Globals.opponentRobot.MyAPS.Rank - Globals.playerRobot.MyAPS.Rank;
        // Tutorial mode suppresses the popup regardless of ranks.
        if (Globals.TutorialScreenInfo.TutorialModeActive)
        {
            m_objeFightWarningPopup = eFightWarningPopUpType.INVALID;
        }
        else if (rank_difference > Globals.BUFF_POPUP_MIN_RANK && rank_difference <= Globals.BUFF_POPUP_MAX_RANK && eAITappable != eTappableBuff.INVALID && SecureData.UserData.Instance.CurrentTappableBuff == eTappableBuff.INVALID)
        {
            m_objeFightWarningPopup = eFightWarningPopUpType.BUFF_BTN_POPUP;
        }
        else if (rank_difference > Globals.UPGRADE_POPUP_MIN_RANK && rank_difference <= Globals.UPGRADE_POPUP_MAX_RANK && !Globals.playerRobot.CheckIfRobotFullyUpgraded())
        {
            m_objeFightWarningPopup = eFightWarningPopUpType.UPGRADE_BTN_POPUP;
        }
        else if (rank_difference > Globals.EQUALIZE_POPUP_MIN_RANK)
        {
            m_objeFightWarningPopup = eFightWarningPopUpType.EQUALIZE_BTN_POPUP;
        }
        else
        {
            m_objeFightWarningPopup = eFightWarningPopUpType.INVALID;
        }
        return m_objeFightWarningPopup;
    }
    /// <summary>
    /// Instantiates the warning bios card under the opponent container, names it after the opponent
    /// and loads its texture. The texture choice uses FightAnalysisData's played mode, not the
    /// stored m_eSelectedMode.
    /// </summary>
    private void LoadOpponentBoisCard()
    {
        Transform robotCard = (Transform)Instantiate((Transform)AssetBundles.LoadResource("robot_bios_cards/bios_card_fight_warning", null, typeof(Transform)));
        robotCard.parent = m_TransOpponentRobot;
        robotCard.name = Globals.opponentRobot.RobotName;

        // Fixed local offset of the card inside the container.
        robotCard.localPosition = new Vector3(0.500f, 0.000f, -0.250f);
        //Assigning Card Texture
        string sFile = string.Empty;
        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT)
        {
            string str;
            if (Globals.opponentRobot.IsCustomRobot)
            {
                str = Globals.opponentRobot.CustomRobotData.CustomRobotDisplayName.ToLower();
            }
            else
            {
                str = Globals.opponentRobot.RobotName.ToLower();
            }
            // Any name containing "asura" collapses to "asura", so all such opponents share one
            // card texture.
            if (str.Contains("asura"))
            {
                str = "asura";
            }
            str = str.Replace(" ", string.Empty);
            // Example: display name "Iron Fist" becomes "ironfist", so the path is
            // "robotscards_ab/robot_bios_cards_medium/ironfist_card_0".
            sFile = "robotscards_ab/robot_bios_cards_medium/" + str.Trim().ToLower() + "_card_" + 0;
        }
        else
        {
            sFile = "byor/robotcards/fs_opponent_card";
        }

        UIButton robotcard = robotCard.GetComponent<UIButton>();
        // The collider is disabled so the card shows as a picture and takes no taps.
        robotcard.GetComponent<Collider>().enabled = false;
        robotcard.GetComponent<MeshRenderer>().material.mainTexture = (Texture2D)AssetBundles.LoadResource(sFile, null, typeof(Texture2D));
    }

    /// <summary>
    /// Builds the mode and tier prefix of analytics sub-events. Example: free sparring, tier 1
    /// gives "FS;R2". Modes not listed leave the prefix empty, giving ";R2".
    /// </summary>
    private string GetRGASubEvent()
    {
        string sSubEvent = string.Empty;
        switch (m_eSelectedMode)
        {
            case eGameModes.TOURNAMENT:
                sSubEvent = "Ch";
                break;
            case eGameModes.FREESPARRING:
                sSubEvent = "FS";
                break;
            case eGameModes.LADDER:
                sSubEvent = "TA";
                break;
            case eGameModes.DAILYBATTLE:
                sSubEvent = "DE";
                break;
        }
        sSubEvent += ";R" + (m_eCurrentlySelectedTier + 1).ToString();
        return sSubEvent;
    }

    /// <summary>
    /// True only when both robots are custom, both have an element other than NONE, and the
    /// player's damage percent from RPSsystem is negative.
    /// </summary>
    private bool IsPlayerHasElementalDisadvantage()
    {
        if (Globals.playerRobot.IsCustomRobot && Globals.opponentRobot.IsCustomRobot &&
            Globals.playerRobot.CustomRobotData.IsAnyPartElement() != eElement.NONE &&
            Globals.opponentRobot.CustomRobotData.IsAnyPartElement() != eElement.NONE)
        {
            float[] damagePercent = RPSsystem.Instance.GetRPSDamagePercent(Globals.playerRobot, Globals.opponentRobot);
            // Only the first entry of the returned array, taken as the player's side, is checked.
            if (damagePercent[0] < 0)
            {
                return true;
            }
        }
        return false;
    }

    #endregion Public Functions

}
