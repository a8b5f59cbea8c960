/*
 * Shows one discounted offer (a part, a prebuilt robot kit, a legend robot or an in-app currency
 * pack) described by the static m_objSelOffer, and carries out its purchase. Start resolves child
 * transforms under m_CM and wires both buttons; ShowScreen then activates the popup, and
 * UpdateScreen fills the offer panel and the price panels from m_sRewardVal, which is split on '-'
 * into name, body part or league, and optional element fields. UpdateDiscountSection computes
 * m_iOfferCost, which the Get Now handler later compares with the player's cash. So m_objSelOffer
 * must be set, and GetAllHandler must have run, before UpdateScreen. In-app packs skip the cash
 * path and go to the store purchase flow; closing sends a tracking event and hides the popup
 * through MainController.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TitleOfferPoup : PopupMessageScreen {
	
	/// <summary>
	/// Found through the scene object named "MainUIController"; stays null when that object is
	/// absent, and both button handlers call into it.
	/// </summary>
	private MainController 				m_objMainControllerHandle = null;
	
    /// <summary>
    /// Section roots under m_CM; UpdateDiscountSection toggles the discount, offer and IAP
    /// sections, while pack_section holds the four per-type offer panels.
    /// </summary>
    private Transform                   m_transPackSection          = null;
    private Transform                   m_transDiscSection          = null;
    private Transform                   m_transOfferSection         = null;
    private Transform                   m_transIAPSection           = null;

    /// <summary>
    /// One panel per TitleOfferType; UpdateOffer hides all four and then shows only the one
    /// matching the reward type.
    /// </summary>
    private Transform                   m_transBYOROffer            = null;
    private Transform                   m_transIAPPackOffer         = null;
    private Transform                   m_transLegendOffer          = null;
    private Transform                   m_transPartOffer            = null;

    /// <summary>
    /// Header and description texts shared by every offer type and rewritten on each UpdateOffer.
    /// </summary>
    private SpriteText                  m_txtPackHeader             = null;
    private SpriteText                  m_txtPackDesc               = null;
    /// <summary>
    /// Shows the discount percent for the current Globals.UserType.
    /// </summary>
    private SpriteText                  m_txtDisc                   = null;
    private SpriteText                  m_OrignalCost               = null;
    private SpriteText                  m_OfferCost                 = null;
    private SpriteText                  m_txtIAPPrice               = null;

    private UIButton                    m_btnGetNow                 = null;
    private UIButton                    m_objCloseButton            = null;

    private SecureData.InAppData        m_InAppData                 = null;

    /// <summary>
    /// Static so a caller can choose the offer before the popup is shown. Every display, purchase
    /// and close method dereferences it, reading m_sRewardVal as '-'-separated fields and m_arrDisc
    /// as a table indexed by (int)Globals.UserType.
    /// </summary>
    public static TitleOfferInfo        m_objSelOffer               = null; 

    /// <summary>
    /// Discounted gold price set by UpdateDiscountSection and charged by CallbackGetNowBtnClicked;
    /// the IAP_PACK case leaves it unchanged.
    /// </summary>
    private int                         m_iOfferCost                = 0;

    /// <summary>
    /// base.Start runs first, then the lookups, then InitScreen, which needs the buttons that
    /// GetAllHandler has just found.
    /// </summary>
    private void Start() {
        base.Start();
        m_InAppData = SecureData.InAppData.Instance;
		GetAllHandler ();
        InitScreen();
	} // End Start function
	
	private void Update() {
	} // End Update function

    /// <summary>
    /// Resolves every UI element by name. The section transforms must be found before the lookups
    /// below them, because those lookups search inside the sections.
    /// </summary>
    public void GetAllHandler () {
		GameObject objMainUIHandle = GameObject.Find("MainUIController");
		if (objMainUIHandle != null) {
			m_objMainControllerHandle = objMainUIHandle.GetComponent<MainController>();
		} // End if

        m_transPackSection          = Utility.FindTransform(m_CM, "pack_section");
        m_transDiscSection          = Utility.FindTransform(m_CM, "discount_section");
        m_transOfferSection         = Utility.FindTransform(m_CM, "offer_section");
        m_transIAPSection           = Utility.FindTransform(m_CM, "iap_section");

        m_txtPackDesc               = Utility.FindTransform(m_CM, "pack_description").GetComponent<SpriteText>();
        m_txtPackHeader             = Utility.FindTransform(m_CM, "pack_header_text").GetComponent<SpriteText>();
        
        // Transform.Find matches only a direct child or a slash-separated path, so these four
        // panels must sit directly under pack_section.
        m_transBYOROffer            = m_transPackSection.Find("byor_offer");
        m_transIAPPackOffer         = m_transPackSection.Find("iap_pack_offer");
        m_transLegendOffer          = m_transPackSection.Find("legend_offer");
        m_transPartOffer            = m_transPackSection.Find("part_offer");

        m_txtDisc                   = Utility.FindTransform(m_transDiscSection, "disc_amt").GetComponent<SpriteText>();

        m_OrignalCost               = Utility.FindTransform(m_transOfferSection, "original_cost").GetComponent<SpriteText>();
        m_OfferCost                 = Utility.FindTransform(m_transOfferSection, "offer_cost").GetComponent<SpriteText>();

        m_txtIAPPrice               = Utility.FindTransform(m_transIAPSection, "price_value").GetComponent<SpriteText>();

        m_btnGetNow                 = Utility.FindTransform(m_CM, "get_now_btn").GetComponent<UIButton>();
        m_objCloseButton            = Utility.FindTransform(m_CM, "popup_close_btn").GetComponent<UIButton>();
    } // End GetAllHandler function

    /// <summary>
    /// Registers the button callbacks once; calling it again would go through
    /// SetValueChangedDelegate a second time.
    /// </summary>
    private void InitScreen () {
        m_btnGetNow.SetValueChangedDelegate(CallbackGetNowBtnClicked);
        m_objCloseButton.SetValueChangedDelegate(OnCloseButtonClicked);
    } // End InitScreen function

    /// <summary>
    /// The popup is activated before its contents are filled; UpdateScreen then rewrites every
    /// per-offer text for the current m_objSelOffer.
    /// </summary>
    public void ShowScreen () {
        transform.gameObject.SetActive(true);
        BaseScreen.ChangSpriteTextObject(transform.gameObject);
        UpdateScreen();
    } // End ShowScreen function

    /// <summary>
    /// UpdateOffer fills the visual panel and UpdateDiscountSection fills the prices and sets
    /// m_iOfferCost. Each one splits m_sRewardVal on its own.
    /// </summary>
    public void UpdateScreen () {
        UpdateOffer();
        UpdateDiscountSection();
    } // End UpdateScreen function

    public void HideScreen () {
        transform.gameObject.SetActive(false);
    } // End HideScreen function

    public void HandleBackKey () {
    } // End HandleBackKey function

    /// <summary>
    /// Hiding all four panels first means only the current type's panel shows, even after a
    /// different offer was displayed before. A type not handled below leaves every panel hidden and
    /// the header texts unchanged.
    /// </summary>
    private void UpdateOffer () {
        m_transBYOROffer.gameObject.SetActive(false);
        m_transIAPPackOffer.gameObject.SetActive(false);
        m_transLegendOffer.gameObject.SetActive(false);
        m_transPartOffer.gameObject.SetActive(false);

        // Field layout by type: PART is <name>-<body part>-<league>[-<element>], BYOR is <name>,
        // LEGEND is <name>-<league>. IAP_PACK does not use this split.
        string[] arrData = Globals.Split(m_objSelOffer.m_sRewardVal, '-');

        switch (m_objSelOffer.m_eRewardType) {
            case TitleOfferType.PART:
                m_transPartOffer.gameObject.SetActive(true);

                // Enum.Parse matches the uppercased field against member names and throws
                // ArgumentException when none matches; fewer than three fields throws
                // IndexOutOfRangeException.
                eBodyPartType objPartType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), arrData[1].ToUpper());
                eLeague objLeague_Val = (eLeague)Enum.Parse(typeof(eLeague), arrData[2].ToUpper());
                // The element is read only when a fourth field exists; otherwise it is
                // eElement.NONE.
                eElement objElementVal = (arrData.Length > 3) ? (eElement)Enum.Parse(typeof(eElement), arrData[3].ToUpper()) : eElement.NONE;

                // name
                SpriteText transPartName = m_transPartOffer.Find("part_name").GetComponent<SpriteText>();
                transPartName.Text = arrData[0].ToUpper() + " - " + BaseScreen.GetValueText(objPartType.ToString());
                
                // league
                SpriteText transLeague = m_transPartOffer.Find("part_league/league_icon").GetComponent<SpriteText>();
                UIStateToggleBtn transLeagueToggle = m_transPartOffer.Find("part_league").GetComponent<UIStateToggleBtn>();
                int iLeagueState = (int)objLeague_Val;
                // League values 0 to 3 select that toggle state and show the league symbol. Higher
                // leagues use state 4 plus the element value and show the element symbol, e.g. an
                // element value of 2 gives toggle state 6.
                if (iLeagueState < 4) {
                    transLeagueToggle.SetToggleState(iLeagueState, true);
                    transLeague.Text = Globals.GetLeagueSymbol(objLeague_Val);
                }
                else {
                    iLeagueState            = 4 + (int)objElementVal;
                    transLeagueToggle.SetToggleState(iLeagueState, true);
                    transLeague.Text        = Globals.GetElementSymbol(objElementVal);
                }

                // rank
                CPart objCPart                 = CRobotsInfo.Instance.GetPartInfo(arrData[0], objPartType, objLeague_Val);
                SpriteText transPartRank       = m_transPartOffer.Find("rank").GetComponent<SpriteText>();                
                // Rank is the part's base-stage rank in its offered league, while the max figure
                // always uses ELEMENTAL league at Stage7, whatever league is offered.
                transPartRank.Text             = "*" + objCPart.GetPartStageAPS(eUpgradeStage.Base).Rank;
                SpriteText transMaxRank        = m_transPartOffer.Find("max_rank").GetComponent<SpriteText>();
                transMaxRank.Text              = BaseScreen.GetValueText("max_text") + ": " + CRobotsInfo.Instance.GetPartAPS(arrData[0],
                    objPartType, eLeague.ELEMENTAL, eUpgradeStage.Stage7).Rank;

                // icon
                Transform transPartImg      = m_transPartOffer.Find("part_league/part_img");
                // League values above 3 are clamped to 3 for the thumbnail path, so a league value
                // of 5 loads "byor/thumbnails/3_<name>_<part>".
                int iPartRank               = (int)objLeague_Val;
                if ((int)objLeague_Val > 3) {
				    iPartRank               = 3;
			    } // End if
                string sPicPath             = "byor/thumbnails/" + iPartRank + "_" + arrData[0].ToLower() + "_" + objPartType.ToString().ToLower();
                Texture objPicTexture       = (Texture)AssetBundles.LoadResource(sPicPath, null, typeof(Texture));
                // When the texture does not load, the material keeps whatever texture it already
                // had.
                if (objPicTexture != null) {
                    transPartImg.GetComponent<Renderer>().material.SetTexture("_MainTex", objPicTexture);
                } // End if

                // text
                m_txtPackHeader.Text = BaseScreen.GetValueText("byor_offer_header");
                m_txtPackDesc.Text   = BaseScreen.GetValueText("byor_offer_desc");
                break;

            case TitleOfferType.BYOR:
                m_transBYOROffer.gameObject.SetActive(true);

                SpriteText transRobotName = m_transBYOROffer.Find("bg/robot_name").GetComponent<SpriteText>();
                transRobotName.Text = arrData[0].ToUpper();

                // The robot's six parts are read by index 0 to 5, and each index is cast to
                // eBodyPartType. Rank sums the base-stage ranks in each part's own league; max
                // rank sums the ELEMENTAL Stage7 ranks, e.g. part ranks 10, 10, 12, 12, 8, 8
                // display "*60".
                BYOROfferInfo objBYORInfo   = RobotOffersHandler.Instance.GetRobotOfferInfo(arrData[0]);
                int iRank                   = 0;
                int iMaxRank                = 0;
                for (int iCtr = 0; iCtr < 6; iCtr++) {
                    iRank       += CRobotsInfo.Instance.GetPartAPS(objBYORInfo.m_objRobotInfo.m_arrParts[iCtr], (eBodyPartType)iCtr,
                        (eLeague)objBYORInfo.m_objRobotInfo.m_arrPartLeague[iCtr], eUpgradeStage.Base).Rank;

                    iMaxRank    += CRobotsInfo.Instance.GetPartAPS(objBYORInfo.m_objRobotInfo.m_arrParts[iCtr], (eBodyPartType)iCtr,
                        eLeague.ELEMENTAL, eUpgradeStage.Stage7).Rank;                    
                } // End for

                SpriteText transRank        = m_transBYOROffer.Find("rank").GetComponent<SpriteText>();
                transRank.Text = "*" + iRank;

                SpriteText transRobotMaxRank = m_transBYOROffer.Find("max_rank").GetComponent<SpriteText>();
                transRobotMaxRank.Text       = BaseScreen.GetValueText("max_text") + ": " + iMaxRank;

                // icon
                Transform transRobotImg     = m_transBYOROffer.Find("robot_img");
                string sRobotPicPath        = "byor/robot_offer_thumbnails/" + arrData[0].ToLower();
                Texture objRobotTexture     = (Texture)AssetBundles.LoadResource(sRobotPicPath, null, typeof(Texture));
                if (objRobotTexture != null) {
                    transRobotImg.GetComponent<Renderer>().material.SetTexture("_MainTex", objRobotTexture);
                } // End if

                // text
                m_txtPackHeader.Text = BaseScreen.GetValueText("offer_poup_" + m_objSelOffer.m_eRewardType.ToString() + "_header_text");
                m_txtPackDesc.Text   = BaseScreen.GetValueText("offer_poup_" + m_objSelOffer.m_eRewardType.ToString() + "_text");
                break;

            case TitleOfferType.LEGEND:
                m_transLegendOffer.gameObject.SetActive(true);

                // Legend reward values carry the league in the second field.
                eLeague objLeagueType          = (eLeague)Enum.Parse(typeof(eLeague), arrData[1].ToUpper());

                SpriteText txtLegendName        = m_transLegendOffer.Find("bg/robot_name").GetComponent<SpriteText>();
                txtLegendName.Text = arrData[0].ToUpper();

                SpriteText transLegendRank      = m_transLegendOffer.Find("rank").GetComponent<SpriteText>();
                // Base-stage rank of the whole robot in the offered league; the max line below
                // uses ELEMENTAL at Stage7.
                transLegendRank.Text = "*" + CRobotsInfo.Instance.GetRobotAPS(arrData[0], objLeagueType, eUpgradeStage.Base).Rank;

                SpriteText transLegendMaxRank   = m_transLegendOffer.Find("max_rank").GetComponent<SpriteText>();
                transLegendMaxRank.Text         = BaseScreen.GetValueText("max_text") + ": " + 
                                                  CRobotsInfo.Instance.GetRobotAPS(arrData[0], eLeague.ELEMENTAL, eUpgradeStage.Stage7).Rank;

                // icon
                Transform transLegendImg    = m_transLegendOffer.Find("robot_img");
                string sLegendPicPath       = "byor/legend_thumbnails/" + arrData[0].ToLower();
                Texture objLegendTexture    = (Texture)AssetBundles.LoadResource(sLegendPicPath, null, typeof(Texture));
                if (objLegendTexture != null) {
                    transLegendImg.GetComponent<Renderer>().material.SetTexture("_MainTex", objLegendTexture);
                } // End if

                 // text
                m_txtPackHeader.Text = BaseScreen.GetValueText("offer_poup_" + m_objSelOffer.m_eRewardType.ToString() + "_header_text");
                m_txtPackDesc.Text   = BaseScreen.GetValueText("offer_poup_" + m_objSelOffer.m_eRewardType.ToString() + "_text");
                break;

            case TitleOfferType.IAP_PACK:
                m_transIAPPackOffer.gameObject.SetActive(true);

                // m_sRewardVal is used whole here and matched as a substring of each product ID.
                // The loops do not stop at a match, so the last matching entry in each list wins.
                SecureData.InAppData.CashData objCashData           = null;
                SecureData.InAppData.CoinsData objCoinsInAppData    = null;

                for ( int iCashCtr = 0; iCashCtr < SecureData.InAppData.Instance.m_CashDataList.Count; iCashCtr++ ) {
                    if ( !string.IsNullOrEmpty(SecureData.InAppData.Instance.m_CashDataList[iCashCtr].m_InappID) 
                        && SecureData.InAppData.Instance.m_CashDataList[iCashCtr].m_InappID.Contains(m_objSelOffer.m_sRewardVal) )
                        objCashData = SecureData.InAppData.Instance.m_CashDataList[iCashCtr];
                } // End for

                for (int iCoinsCtr = 0; iCoinsCtr < SecureData.InAppData.Instance.m_CoinsDataList.Count; iCoinsCtr++) {
                    if (!string.IsNullOrEmpty(SecureData.InAppData.Instance.m_CoinsDataList[iCoinsCtr].m_InappID)
                        && SecureData.InAppData.Instance.m_CoinsDataList[iCoinsCtr].m_InappID.Contains(m_objSelOffer.m_sRewardVal))
                    objCoinsInAppData = SecureData.InAppData.Instance.m_CoinsDataList[iCoinsCtr];
                } // End for

                SpriteText txtPackName          = m_transIAPPackOffer.Find("pack_name").GetComponent<SpriteText>();
                SpriteText txtOrginalQuantity   = m_transIAPPackOffer.Find("orginal_qty").GetComponent<SpriteText>();
                SpriteText txtBonusQuantity     = m_transIAPPackOffer.Find("bonus_section/bonus_qty").GetComponent<SpriteText>();
                Transform transPackImg          = m_transIAPPackOffer.Find("pack_img");
                string sPackPicPath;
                Texture objPackTexture;

                // A cash match takes priority over a coins match; when neither matches, the pack
                // name, image and quantities keep their earlier text.
                if ( objCashData != null ) {
                    txtPackName.Text    = BaseScreen.GetValueText(objCashData.m_eCashItem.ToString());
                    
                    sPackPicPath        = "store_images/cash_" + objCashData.m_index;
                    objPackTexture      = (Texture)AssetBundles.LoadResource(sPackPicPath, null, typeof(Texture));
                    if (objPackTexture != null) {
                        transPackImg.GetComponent<Renderer>().material.SetTexture("_MainTex", objPackTexture);
                    } // End if

                    // The quantity goes through its string form into Globals.ConvertToInt before
                    // display.
                    Int32 iQuantity     = Globals.ConvertToInt(objCashData.m_iQuantity.ToString()); 
                    txtOrginalQuantity.Text = iQuantity.ToString() + Globals.GOLD_SYMBOL;
                    
                    // Bonus is the quantity times the discount percent, with integer division,
                    // e.g. 1250 * 15 / 100 = 187.
                    int iBonus          = (iQuantity * m_objSelOffer.m_arrDisc[(int)Globals.UserType] / 100);
                    txtBonusQuantity.Text = "+" + iBonus;
                
                } 
                else if ( objCoinsInAppData != null ) {
                    txtPackName.Text        = BaseScreen.GetValueText(objCoinsInAppData.m_eCoinsItem.ToString());
                    
                    sPackPicPath            = "store_images/coins_" + objCoinsInAppData.m_index;
                    objPackTexture          = (Texture)AssetBundles.LoadResource(sPackPicPath, null, typeof(Texture));
                    if (objPackTexture != null) {
                        transPackImg.GetComponent<Renderer>().material.SetTexture("_MainTex", objPackTexture);
                    } // End if

                    // Coin packs store one quantity per tournament tier, indexed here by the
                    // player's current progressed tier.
                    Int32 iQuantity         = Globals.ConvertToInt(objCoinsInAppData.m_iQuantity[Tournament.Instance.CurrentProgressedTier].ToString());
                    txtOrginalQuantity.Text = iQuantity.ToString() + Globals.SILVER_SYMBOL;
                    
                    int iBonus              = (iQuantity * m_objSelOffer.m_arrDisc[(int)Globals.UserType] / 100);
                    txtBonusQuantity.Text   = "+" + iBonus;
                } // End else
                
                // text
                m_txtPackHeader.Text = BaseScreen.GetValueText("limited_time_offer");
                m_txtPackDesc.Text   = BaseScreen.GetValueText("goldsilver_desc");
                break;
        } // End switch
    } // End UpdateOffer function

    /// <summary>
    /// All three price sections are hidden first, then only those for the current type are shown.
    /// The discount text is written for every type.
    /// </summary>
    private void UpdateDiscountSection () {
        m_transDiscSection.gameObject.SetActive(false);
        m_transOfferSection.gameObject.SetActive(false);
        m_transIAPSection.gameObject.SetActive(false);

        // Throws IndexOutOfRangeException when m_arrDisc has no entry for the current user type.
        int iDiscVal = m_objSelOffer.m_arrDisc[(int)Globals.UserType];
        
        m_txtDisc.Text = iDiscVal + "%";

        // data
        string[] arrData = Globals.Split(m_objSelOffer.m_sRewardVal, '-');
                
        switch (m_objSelOffer.m_eRewardType) {
            case TitleOfferType.PART:
                m_transDiscSection.gameObject.SetActive(true);
                m_transOfferSection.gameObject.SetActive(true);

                eBodyPartType objPartType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), arrData[1].ToUpper());
                eLeague objLeague_Val     = (eLeague)Enum.Parse(typeof(eLeague), arrData[2].ToUpper());
                eElement objElementVal    = (arrData.Length > 3) ? (eElement)Enum.Parse(typeof(eElement), arrData[3].ToUpper()) : eElement.NONE;
                CPart objCPart            = CRobotsInfo.Instance.GetPartInfo(arrData[0], objPartType, objLeague_Val);

                m_OrignalCost.Text = objCPart.m_objCost.Cash + Globals.GOLD_SYMBOL;

                // The discount is taken in float and the result truncated, e.g. cost 999 at 25%
                // gives 999 - 249.75 = 749.25, stored as 749.
                m_iOfferCost = (int)( objCPart.m_objCost.Cash - ( objCPart.m_objCost.Cash * iDiscVal / 100f ) );
                break;

            case TitleOfferType.BYOR:
                m_transDiscSection.gameObject.SetActive(true);
                m_transOfferSection.gameObject.SetActive(true);
                
                BYOROfferInfo objBYORInfo = RobotOffersHandler.Instance.GetRobotOfferInfo(arrData[0]);

                m_OrignalCost.Text = objBYORInfo.m_iCost + Globals.GOLD_SYMBOL;

                m_iOfferCost = (int)( objBYORInfo.m_iCost - ( objBYORInfo.m_iCost * iDiscVal / 100f ) );
                break;

            case TitleOfferType.LEGEND:
                m_transDiscSection.gameObject.SetActive(true);
                m_transOfferSection.gameObject.SetActive(true);

                eLeague objLeagueType = (eLeague)Enum.Parse(typeof(eLeague), arrData[1].ToUpper());
                CRobot objLegendInfo = CRobotsInfo.Instance.GetRobotInfo(arrData[0], objLeagueType);

                m_OrignalCost.Text = objLegendInfo.m_objCost.Cash + Globals.GOLD_SYMBOL;

                m_iOfferCost = (int)( objLegendInfo.m_objCost.Cash - ( objLegendInfo.m_objCost.Cash * iDiscVal / 100f ) );
                break;

            case TitleOfferType.IAP_PACK:
                m_transIAPSection.gameObject.SetActive(true);

                // The store price appears only when online and when more than two online prices
                // are loaded; otherwise the generic buy label is shown. The lookup uses the
                // trimmed reward value.
                if (Utility.CheckInternetConnection() && SecureData.InAppData.Instance.m_OnlinePrice.Count > 2) {
                    m_txtIAPPrice.Text = SecureData.InAppData.Instance.getPrice(m_objSelOffer.m_sRewardVal.Trim());
                } 
                else {
                    m_txtIAPPrice.Text = BaseScreen.GetValueText("buy_text");
                }                
                break;
        } // End switch

        // Written for every type, IAP_PACK included, though its offer section stays hidden for
        // that type.
        m_OfferCost.Text = m_iOfferCost + Globals.GOLD_SYMBOL;
    } // End UpdateDiscountSection function
    
    /// <summary>
    /// IAP_PACK goes to the store flow. Every other type is paid in cash: the cash is deducted
    /// before the reward is granted, and the popup closes only on success.
    /// </summary>
    private void CallbackGetNowBtnClicked (IUIObject obj) {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        if ( m_objSelOffer.m_eRewardType == TitleOfferType.IAP_PACK ) {
            IAPPurchase(m_objSelOffer.m_sRewardVal);
        }
        else {
            string[] arrData = Globals.Split(m_objSelOffer.m_sRewardVal, '-');

            // The balance is cast to int before the comparison, so a fractional balance counts as
            // its whole part.
            if ((int)SecureData.UserData.Instance.Balance.Cash >= m_iOfferCost) {
                SecureData.UserData.Instance.Balance.SubtractCash(m_iOfferCost);

                // Reports one title-offer conversion with the spent gold as a negative sink
                // amount.
                if (RGGameOfWhalesManager.IsGameOfWhalesEnable) {
                    Dictionary<string, long> dicGoWValues = new Dictionary<string, long>();
                    dicGoWValues.Add("TITLE_OFFER", -1);
                    dicGoWValues.Add("GOLD_COINS_SINK", -m_iOfferCost);
                    RGGameOfWhalesManager.Converting("TITLE_OFFER", dicGoWValues);
                }

                switch (m_objSelOffer.m_eRewardType) {
                    case TitleOfferType.PART:
                        eBodyPartType objPartType   = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), arrData[1].ToUpper());
                        eLeague objLeague_Val       = (eLeague)Enum.Parse(typeof(eLeague), arrData[2].ToUpper());
                        eElement objElementVal = (arrData.Length > 3) ? (eElement)Enum.Parse(typeof(eElement), arrData[3].ToUpper()) : eElement.NONE;
                        COwnedPartsInfo.Instance.AddPartInOwnedList(arrData[0], objPartType, objLeague_Val, objElementVal);
                        break;

                    case TitleOfferType.BYOR:
                        // An empty robot slot is requested before the parts are granted. All six
                        // parts are added to the owned list even when no slot is free (-1); the
                        // robot itself is built only when a slot exists.
                        int iBYORRobotCtr = CustomRobotHandler.Instance.GiveBYOREmptySlot();
                        
                        BYOROfferInfo objBYORInfo = RobotOffersHandler.Instance.GetRobotOfferInfo(arrData[0]);

                        int[] arrPartIndex = new int[6];
                        for (int iPartCtr = 0; iPartCtr < 6; iPartCtr++) {
                            // Each AddPartInOwnedList result is kept as that part's owned index,
                            // and CreateNewByorRobot receives all six indices.
                            arrPartIndex[iPartCtr] = COwnedPartsInfo.Instance.AddPartInOwnedList(objBYORInfo.m_objRobotInfo.m_arrParts[iPartCtr],
                                (eBodyPartType)iPartCtr, (eLeague)objBYORInfo.m_objRobotInfo.m_arrPartLeague[iPartCtr],
                                (eElement)objBYORInfo.m_objRobotInfo.m_arrPartElement[iPartCtr]);
                        } // End for
                        
                        // Saved once, after all six parts are added.
                        COwnedPartsInfo.Instance.SaveDataToPrefs();

                        if (iBYORRobotCtr != -1) {
                            Globals.CreateNewByorRobot(iBYORRobotCtr, objBYORInfo.m_objRobotInfo.m_arrParts, objBYORInfo.m_objRobotInfo.m_arrPartLeague,
                                objBYORInfo.m_objRobotInfo.m_arrPartElement, arrPartIndex, objBYORInfo.m_sRobotName.ToUpper());
                        }
                        break;

                    case TitleOfferType.LEGEND:
                        eLeague objLeagueType = (eLeague)Enum.Parse(typeof(eLeague), arrData[1].ToUpper());
					    // An already owned legend is upgraded as a duplicate in the offered
					    // league; otherwise the robot is added fresh.
					    if ( COwnedRobotsInfo.Instance.IsRobotOwned(arrData[0]) ) {
						    COwnedRobotsInfo.Instance.UpgradeRobotDuplicationToStage(arrData[0], objLeagueType, eRobotPurchaseType.GOLD);
					    } // End if
					    else {
						    COwnedRobotsInfo.Instance.AddRobotInOwnedList(arrData[0], objLeagueType);
					    } // End else
                        break;
                } // End switch

                // Sent after the deduction, so the last field is the remaining balance; "Sink" and
                // the cost describe the spend.
                Globals.SendRGA("Entry_Screen_Offer", "Get_Now", m_objSelOffer.m_eRewardType.ToString(), arrData[0],
                    m_objSelOffer.m_arrDisc[(int)Globals.UserType].ToString(), 
                    Globals.UserType.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 
                    "Sink", "3", m_iOfferCost.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());

                // The balance display is refreshed before the popup is hidden.
                m_objMainControllerHandle.UpdateUserDataOnScreen();
                m_objMainControllerHandle.HideCustomPopUp(ePopupType.TITLE_OFFER_POPUP);
            } // End if
            else {
                // How much cash is missing, e.g. cost 749 with 500 cash gives 249.
                int iShortage = m_iOfferCost - (int)SecureData.UserData.Instance.Balance.Cash;

                // The mini store opens for the shortage when allowed; returning here skips the
                // duplication check below.
                if (CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, iShortage)) {
                    m_objMainControllerHandle.SetMinistoreData(eStoreType.CASH, iShortage, "TitleOfferPopup", m_objSelOffer.m_eRewardType.ToString());
                    m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
                    return;
                } // End if
                else {
                    // With no mini store available, an OK-only warning is shown and closed by its
                    // button.
                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"),
                        BaseScreen.GetValueText("insufficient_funds_text"), delegate(IUIObject callBack) {
                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

				    ClosePopUpMessage();            
                });
                } // End else
            } // End else

            // Checked after a successful purchase and after the insufficient-funds warning, but
            // not after the mini-store path.
            if (Globals.bIsRobotDuplicated)
                m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
        } // End else
    } // End CallbackGetNowBtnClicked function
    
    /// <summary>
    /// The purchase request is made only when an internet connection is detected; offline, a
    /// message is shown and nothing is bought.
    /// </summary>
    private void IAPPurchase(string IAP_PRODUCT_ID) {
        Debug.LogError(">>>>>>>>>>>>> IAP_PRODUCT_ID : " + IAP_PRODUCT_ID);
        if ( !Utility.CheckInternetConnection() ) {
            base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"),
                BaseScreen.GetValueText("no_internet_msg"), null, delegate(IUIObject callback) {
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ClosePopUpMessage();
            });
            return;
        }

        InappPurchaseListener inAppPurchaseListener = GameObject.Find("inapp_purchase_listener").GetComponent<InappPurchaseListener> ();
        if( !Globals.IsBillingAvailable ) {
            base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty,
                BaseScreen.GetValueText("purchase_not_supported"), null, delegate(IUIObject callback) {
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ClosePopUpMessage();
            });
        }
        // The purchase listener needs the MainController handle before the buy request is issued.
        inAppPurchaseListener.SetMainControllerPtr (m_objMainControllerHandle);

        // The product ID passes through Globals.inappToBuyFromMenu, which is cleared before
        // BuyProduct is called with quantity 1; an empty ID sends no request.
        Globals.silentInAppRequest = false;
        Globals.inappToBuyFromMenu = IAP_PRODUCT_ID;
        if ( !string.IsNullOrEmpty(Globals.inappToBuyFromMenu) ) {
            string selectedPzlId = Globals.inappToBuyFromMenu;
            Globals.inappToBuyFromMenu = string.Empty;
            m_objMainControllerHandle.m_InappPurchase.BuyProduct(selectedPzlId, 1);
        }
    } // End IAPPurchase function

    /// <summary>
    /// Sends a Close event whose leading fields match the Get Now event, with the spend fields
    /// blank, then hides the popup without changing any balance.
    /// </summary>
    private void OnCloseButtonClicked (IUIObject obj) {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        
        string[] arrData = Globals.Split(m_objSelOffer.m_sRewardVal, '-');

        Globals.SendRGA("Entry_Screen_Offer", "Close", m_objSelOffer.m_eRewardType.ToString(), arrData[0],
            m_objSelOffer.m_arrDisc[(int)Globals.UserType].ToString(), 
            Globals.UserType.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 
            string.Empty, string.Empty, string.Empty, string.Empty);

        m_objMainControllerHandle.HideCustomPopUp(ePopupType.TITLE_OFFER_POPUP);
    } // End OnCloseButtonClicked function
} // End TitleOfferPoup class
