/*
 * Shows a discounted gold offer for either a legend robot or a BYOR robot. Callers set the static
 * m_eSelOfferType and the matching m_objLegendInfo or m_objBYORInfo before ShowScreen.
 * UpdateScreen reads those statics to fill the robot card, prices and localized texts. The get-now
 * callback recomputes the discounted price, checks the gold balance, grants the robot, sends
 * analytics and hands control back to the live events or PVP controller.
 */
using RG_Async;
using UnityEngine;
using System.Collections.Generic;

public class RobotOfferPopup : PopupMessageScreen
{
    //Robot Section
    private Transform m_transRobotSection;
    private Transform m_transRobotImg;
    private SpriteText m_txtStage;
    private SpriteText m_txtRank;
    private SpriteText m_txtElement;
    private SpriteText m_txtRobotName;

    //Pricing Section
    private Transform m_transPricingSection;
    private SpriteText m_txtDisc;
    private SpriteText m_txtOriginalCost;
    private SpriteText m_txtOfferCost;
    private UIButton m_btnGetNow;

    //close btn
    private UIButton m_btnClose;

    //offer header & description
    private SpriteText m_txtOfferHeader;
    private SpriteText m_txtOfferDesc;

    // GET ALL HANDLERS
    private LiveEventsUIController m_objLiveEventsController = null;
    private PVPUIController m_objPVPUIController = null;

    //Offer info
    public static BYOROfferInfo m_objBYORInfo = null;
    public static LegendOfferInfo m_objLegendInfo = null;
    public static OFFER_TYPE m_eSelOfferType = OFFER_TYPE.LEGEND;

    //interface overrided methods
    private void Start()
    {
        base.Start();
        GetAllHandler();
        InitScreen();
    }

    //get all handlers
    public void GetAllHandler()
    {

        GameObject objLiveEventsUIController = GameObject.Find("LiveEventsUIController");
        if (objLiveEventsUIController != null)
        {
            m_objLiveEventsController = objLiveEventsUIController.GetComponent<LiveEventsUIController>();
        }
        GameObject objMainPVP = GameObject.Find("PVPUIController");
        if (objMainPVP != null)
        {
            m_objPVPUIController = objMainPVP.GetComponent<PVPUIController>();
        }

        // Paths are relative to m_CM and are not null-checked, so renaming a prefab child makes
        // this method throw.
        m_transRobotSection = m_CM.Find("popup_bg/robot_section");
        m_transRobotImg = m_transRobotSection.Find("robot_img");
        m_txtStage = m_transRobotSection.Find("stage_name").GetComponent<SpriteText>();
        m_txtRank = m_transRobotSection.Find("rank_bg/rank").GetComponent<SpriteText>();
        m_txtElement = m_transRobotSection.Find("rank_bg/element").GetComponent<SpriteText>();
        m_txtRobotName = m_transRobotSection.Find("name_bg/robot_name").GetComponent<SpriteText>();

        m_transPricingSection = m_CM.Find("popup_bg/pricing_section");
        m_txtDisc = m_transPricingSection.Find("discount_section/disc_amt").GetComponent<SpriteText>();
        m_txtOriginalCost = m_transPricingSection.Find("offer_section/original_cost").GetComponent<SpriteText>();
        m_txtOfferCost = m_transPricingSection.Find("offer_section/offer_cost").GetComponent<SpriteText>();
        m_btnGetNow = m_transPricingSection.Find("get_now_btn").GetComponent<UIButton>();

        m_txtOfferHeader = m_CM.Find("popup_header_part/offer_header_txt").GetComponent<SpriteText>();
        m_txtOfferDesc = m_CM.Find("popup_bg/pack_description").GetComponent<SpriteText>();

        m_btnClose = m_CM.Find("popup_header_part/popup_close_btn").GetComponent<UIButton>();
    }

    //init screen
    private void InitScreen()
    {
        m_btnGetNow.SetValueChangedDelegate(CallbackGetNowBtnClicked);
        m_btnClose.SetValueChangedDelegate(CallbackCloseBtnClicked);
    }

    //show screen
    public void ShowScreen()
    {
        this.transform.gameObject.SetActive(true);
        BaseScreen.ChangSpriteTextObject(this.transform.gameObject);
        UpdateScreen();
    }

    //hide screen
    public void HideScreen()
    {
        this.transform.gameObject.SetActive(false);
    }

    //private methods
    private void UpdateScreen()
    {
        // The discount is chosen per user type by indexing m_arrDisc with (int)Globals.UserType,
        // so that array needs an entry for every user type value. Legend images come from the
        // medium bio cards with the name lower-cased. BYOR images come from the offer thumbnails
        // with trailing spaces trimmed and the name lower-cased.
        if (m_eSelOfferType == OFFER_TYPE.LEGEND)
        {
            string sRobotPath = "robotscards_ab/robot_bios_cards_medium/" + m_objLegendInfo.m_sRobotName.ToLower() + "_card_0";
            Texture tex = (Texture) AssetBundles.LoadResource(sRobotPath, null, typeof(Texture));
			UpdateCardInfo(m_objLegendInfo.m_sRobotName, m_objLegendInfo.m_iRank, m_objLegendInfo.m_iCost, m_objLegendInfo.m_arrDisc[(int)Globals.UserType], m_objLegendInfo.m_eLeague, tex);
        }
        else
        {
            string sRobotPath = "byor/robot_offer_thumbnails/" + m_objBYORInfo.m_sRobotName.TrimEnd().ToLower();
            Texture tex = (Texture)AssetBundles.LoadResource(sRobotPath, null, typeof(Texture));
            UpdateCardInfo(m_objBYORInfo.m_sRobotName, m_objBYORInfo.m_iRank, m_objBYORInfo.m_iCost, m_objBYORInfo.m_arrDisc[(int)Globals.UserType], eLeague.NONE, tex);
        }

        // Text keys are built from the enum name, e.g. OFFER_TYPE.LEGEND reads
        // offer_poup_LEGEND_header_text and offer_poup_LEGEND_text.
        m_txtOfferHeader.Text = BaseScreen.GetValueText("offer_poup_" + m_eSelOfferType.ToString()+"_header_text");
        m_txtOfferDesc.Text = BaseScreen.GetValueText("offer_poup_" + m_eSelOfferType.ToString() + "_text");
    }

    /// <summary>
    /// Shared card filler for both offer types. The BYOR caller passes eLeague.NONE, which goes
    /// unused because BYOR shows no stage text.
    /// </summary>
    private void UpdateCardInfo(string sRoboName, int iRank, int iCost, int iDisc,eLeague eLeague, Texture roboImg = null)
    {
		// The stage number is the league enum value plus one, so enum value 0 is shown as stage 1.
		m_txtStage.Text = (m_eSelOfferType == OFFER_TYPE.BYOR) ? string.Empty : BaseScreen.GetValueText("stage_text") + " " + (((int)eLeague) + 1);
        m_txtRank.Text = "*" + iRank;
        m_txtElement.Text = string.Empty;
        m_txtRobotName.Text = sRoboName.ToUpper();

        m_txtOriginalCost.Text = Globals.GOLD_SYMBOL + iCost;
        m_txtDisc.Text = iDisc + "%";
        // The discounted price is cost minus cost*disc/100, computed as a float and truncated
        // toward zero. For cost 999 and disc 15: 14985/100 = 149.85, and 999 - 149.85 = 849.15,
        // shown as 849. The get-now callback repeats this formula, so both places must change
        // together.
        int discPriceCost = (int)(iCost - (iCost * iDisc) / 100f);
        m_txtOfferCost.Text = Globals.GOLD_SYMBOL + discPriceCost;

        // A null texture leaves the image from the previous show in place.
        if (roboImg != null)
        {
            m_transRobotImg.GetComponent<Renderer>().material.SetTexture("_MainTex", roboImg);
        }
    }

    //button callbacks
    private void CallbackGetNowBtnClicked(IUIObject obj)
    {

        // Purchase flow for both offer types: the price is recomputed from the static info rather
        // than read from the displayed text.
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        if (m_eSelOfferType == OFFER_TYPE.LEGEND)
        {
            int discPriceCost = (int)(m_objLegendInfo.m_iCost - (m_objLegendInfo.m_iCost * m_objLegendInfo.m_arrDisc[(int)Globals.UserType]) / 100f);
            // Gold is checked and subtracted before any grant, so the robot is added only after
            // payment.
            if (SecureData.UserData.Instance.Balance.Cash >= discPriceCost)
            {
                SecureData.UserData.Instance.Balance.SubtractCash(discPriceCost);

                // Optional analytics that records one unit under the offer key and a gold sink
                // equal to the negative price.
                if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                {
                    Dictionary<string, long> objRes = new Dictionary<string, long>();
                    objRes.Add("BATTERY_PURCHASE", -1);
                    objRes.Add("GOLD_COINS_SINK", (-discPriceCost));
                    RGGameOfWhalesManager.Converting("BATTERY_PURCHASE", objRes);
                }

                // A legend robot that is already owned is upgraded to the offered league as a
                // gold-paid duplicate; otherwise it is added to the owned list at that league.
                if (COwnedRobotsInfo.Instance.IsRobotOwned(m_objLegendInfo.m_sRobotName))
                {
                    COwnedRobotsInfo.Instance.UpgradeRobotDuplicationToStage(m_objLegendInfo.m_sRobotName, m_objLegendInfo.m_eLeague, eRobotPurchaseType.GOLD);
                }
                else
                {
                    COwnedRobotsInfo.Instance.AddRobotInOwnedList(m_objLegendInfo.m_sRobotName, m_objLegendInfo.m_eLeague);
                }

                if (m_objLiveEventsController != null)
                {
                    // The balance passed last is read after SubtractCash, so it reports the gold
                    // that remains.
                    Globals.SendRGA("Offer_Robot", LiveEventsController.Instance.selectedEvent.eventName, "Get_Now", m_objLegendInfo.m_sRobotName, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Sink", "3", discPriceCost.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
                    // Refreshes the calling screen so it shows the new robot, then closes the
                    // popup through the same controller.
                    m_objLiveEventsController.m_objEventPrefighScreen.UpdateAfterOfferPurchase();
                    m_objLiveEventsController.HideCustomPopUp(ePopupType.ROBOT_OFFER_POPUP);
                }
                else if (m_objPVPUIController != null)
                {
                    Globals.SendRGA("Offer_Robot", RG_Async.RG_AsyncMultiplayer.Instance.CurrentLeague.id, "Get_Now", m_objLegendInfo.m_sRobotName, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Sink", "3", discPriceCost.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
                    m_objPVPUIController.m_objPVPRobotSelectionScreen.UpdateAfterOfferPurchase();
                    m_objPVPUIController.HideCustomPopUp(ePopupType.ROBOT_OFFER_POPUP);
                }
            }
            else
            {
                // With too little gold nothing is charged; a one-button notification closes itself
                // on tap.
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("insufficient_gold"), (IUIObject callBack) =>
                {
                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                    ClosePopUpMessage();
                });
            }
        }
        else
        {
            // GiveBYOREmptySlot reports no free slot as -1. The purchase needs both a free slot
            // and enough gold, and failing either check shows the same insufficient-gold notice.
            int freeSlot = CustomRobotHandler.Instance.GiveBYOREmptySlot();
            int discPriceCost = (int)(m_objBYORInfo.m_iCost - (m_objBYORInfo.m_iCost * m_objBYORInfo.m_arrDisc[(int)Globals.UserType]) / 100f);

            if (SecureData.UserData.Instance.Balance.Cash >= discPriceCost && freeSlot!=-1)
            {
                SecureData.UserData.Instance.Balance.SubtractCash(discPriceCost);

                if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                {
                    Dictionary<string, long> objRes = new Dictionary<string, long>();
                    objRes.Add("ROBOT_OFFER", -1);
                    objRes.Add("GOLD_COINS_SINK", (-discPriceCost));
                    RGGameOfWhalesManager.Converting("ROBOT_OFFER", objRes);
                }

                // Each of the six body parts is added to the owned parts. The loop index doubles
                // as the eBodyPartType, and the rank returned by each add is kept for the new
                // robot.
                int[] iArrRobotPartRank = new int[6];
                for (int iLoop = 0; iLoop < 6; iLoop++)
                {
                    iArrRobotPartRank[iLoop] = COwnedPartsInfo.Instance.AddPartInOwnedList(m_objBYORInfo.m_objRobotInfo.m_arrParts[iLoop], (eBodyPartType)iLoop, (eLeague)m_objBYORInfo.m_objRobotInfo.m_arrPartLeague[iLoop], (eElement)m_objBYORInfo.m_objRobotInfo.m_arrPartElement[iLoop]);
                }
                // Parts are saved before the robot is built from them in the free slot, with its
                // name upper-cased.
                COwnedPartsInfo.Instance.SaveDataToPrefs();
                Globals.CreateNewByorRobot(freeSlot, m_objBYORInfo.m_objRobotInfo.m_arrParts,m_objBYORInfo.m_objRobotInfo.m_arrPartLeague,m_objBYORInfo.m_objRobotInfo.m_arrPartElement, iArrRobotPartRank, m_objBYORInfo.m_sRobotName.ToUpper());


                if (m_objLiveEventsController != null)
                {
                    Globals.SendRGA("Offer_Robot", LiveEventsController.Instance.selectedEvent.eventName, "Get_Now", m_objBYORInfo.m_sRobotName, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Sink", "3", discPriceCost.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
                    m_objLiveEventsController.m_objEventPrefighScreen.UpdateAfterOfferPurchase();
                    m_objLiveEventsController.HideCustomPopUp(ePopupType.ROBOT_OFFER_POPUP);
                }
                else if (m_objPVPUIController != null)
                {
                    Globals.SendRGA("Offer_Robot", RG_Async.RG_AsyncMultiplayer.Instance.CurrentLeague.id, "Get_Now", m_objBYORInfo.m_sRobotName, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Sink", "3", discPriceCost.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
                    m_objPVPUIController.m_objPVPRobotSelectionScreen.UpdateAfterOfferPurchase();
                    m_objPVPUIController.HideCustomPopUp(ePopupType.ROBOT_OFFER_POPUP);
                }
            }
            else
            {
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("insufficient_gold"), (IUIObject callBack) =>
                {
                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                    ClosePopUpMessage();
                });
            }
        }
    }

    /// <summary>
    /// Sends a Close analytics event with the offered robot's name, then hides the popup through
    /// the first controller found; nothing is charged or granted.
    /// </summary>
    private void CallbackCloseBtnClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        if (m_objLiveEventsController != null)
        {
            string sRoboName = (m_eSelOfferType == OFFER_TYPE.LEGEND) ? m_objLegendInfo.m_sRobotName : m_objBYORInfo.m_sRobotName;
            Globals.SendRGA("Offer_Robot", LiveEventsController.Instance.selectedEvent.eventName, "Close", sRoboName, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            m_objLiveEventsController.HideCustomPopUp(ePopupType.ROBOT_OFFER_POPUP);
        }
        else if (m_objPVPUIController != null)
        {
            string sRoboName = (m_eSelOfferType == OFFER_TYPE.LEGEND) ? m_objLegendInfo.m_sRobotName : m_objBYORInfo.m_sRobotName;
            Globals.SendRGA("Offer_Robot", RG_Async.RG_AsyncMultiplayer.Instance.CurrentLeague.id, "Close", sRoboName, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            m_objPVPUIController.HideCustomPopUp(ePopupType.ROBOT_OFFER_POPUP);
        }
    }
}
