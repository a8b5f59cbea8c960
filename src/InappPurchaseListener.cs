/*
 * Turns store results into game state. Catalog replies, purchase outcomes and restore results
 * arrive through the public callbacks, and a successful purchase is matched against its product id
 * to credit coins, cash, robots, parts, boosters or permanent upgrades. It then refreshes
 * whichever screen is open and logs analytics. Screen and controller references are injected
 * through the Set…Ptr methods, and each handler uses the first one present, so those setters must
 * run before store callbacks arrive. The shared flags Globals.bRestorePressed and
 * Globals.gFromBatteryPopup change which popups and events fire, and popup button callbacks clear
 * them again.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// Derives from PopupMessageScreen, whose ShowPopUpMessage and ClosePopUpMessage carry every
/// message shown here. The button callbacks handed to those popups are where popup-driven state,
/// such as the restore flag and the duplicate-robot count, is reset.
/// </summary>
public class InappPurchaseListener : PopupMessageScreen
{
    /// <summary>
    /// Handler shape for a starter-pack success, taking the product id; the public field below
    /// holds one such handler and starts unset.
    /// </summary>
    public delegate void StarterPackPurchaseSucess(string productId);

    public StarterPackPurchaseSucess delegateStarterPackPurchaseSucess = null;

    /// <summary>
    /// Store screen given through SetInappScreenPtr. When set, it receives catalog data and load
    /// errors, and most purchase branches scroll it to the section of the item just bought.
    /// </summary>
    private InAppScreen m_objInappScreen = null;
    /// <summary>
    /// Not filled by a setter of its own: SetInappScreenPtr reads it from the store screen's
    /// parent. It is the first target for the balance and battery refresh after a purchase, and
    /// CallBackPurchaseSuccess calls it without a null check.
    /// </summary>
    public InAppController m_objInAppController = null;
    /// <summary>
    /// Cached in Start from the SecureData singleton. It supplies quantities, bundle contents and
    /// consumable types for product ids, so purchase callbacks must not arrive before Start has
    /// run.
    /// </summary>
    private SecureData.InAppData m_InAppData = null;
    /// <summary>
    /// Both counters are restore bookkeeping: indexCount is set back to zero when a restore with
    /// items begins, and restoreProductCnt receives the number of distinct restored
    /// non-consumables, or the consumable count on the two-list restore path.
    /// </summary>
    public int indexCount = 0;
    public int restoreProductCnt = 0;
    private MainController m_hMainController = null;
    private TagUIController m_hTagController = null;
    private LiveEventsUIController m_hLiveEventsController = null;
    private PVPUIController m_objPVPUIController = null;
    /// <summary>
    /// Last catalog list handed to InAppDataReceived, stored as received without copying.
    /// </summary>
    private List<OnlineInappData> m_inappOnlineDataList = null;
    /// <summary>
    /// Product id of the purchase whose success popup is on screen. CallBackPurchaseSuccess reads
    /// it and then empties it; during a restore it is not written because no popup is shown.
    /// </summary>
    private string m_ProductPurchased = string.Empty;
    /// <summary>
    /// Number of already-owned robots met while crediting one purchase, counted by the robot-pack
    /// branch and by legend-robot starter items. CallBackPurchaseSuccess uses it to choose between
    /// the single and the multiple duplicate message, then sets it back to zero.
    /// </summary>
    public int iRobotDupCount = 0;
    public InappPurchaseListener()
        : base()
    {
    }

    #region MonoBehaviour Functions

    // Use this for initialization
    void Start()
    {
        // The base class setup runs first, then the in-app data singleton is cached for all later
        // lookups.
        base.Start();
        m_InAppData = SecureData.InAppData.Instance;

        // Without an injected main controller, it is looked up by the scene object name
        // "MainUIController". If no such object exists the field stays null, and the later
        // fallback chains move on to the tag, live-event, PVP or in-app controllers.
        if (m_hMainController == null)
        {
            GameObject objMainUIController = GameObject.Find("MainUIController");

            if (objMainUIController != null)
            {
                m_hMainController = objMainUIController.GetComponent<MainController>();
            }
        }
        else if (m_hMainController == null)
        {
            m_hTagController = GameObject.Find("TagUIController").GetComponent<TagUIController>();
        }
        else if (m_hTagController == null)
        {
            m_hLiveEventsController = GameObject.Find("LiveEventsUIController").GetComponent<LiveEventsUIController>();
        }
    }

    /// <summary>
    /// A null argument keeps the previously stored screen, but the controller lookup below still
    /// runs, so a call with null re-reads m_objInAppController from the current screen's parent.
    /// </summary>
    public void SetInappScreenPtr(InAppScreen hInAppScreen)
    {
        if (hInAppScreen != null)
        {
            m_objInappScreen = hInAppScreen;
        }

        if (m_objInappScreen != null)
        {
            // The screen must sit under an object carrying InAppController; otherwise this field
            // becomes null and post-purchase refreshes fall back to the main or tag controller.
            m_objInAppController = m_objInappScreen.transform.parent.GetComponent<InAppController>();
            if (Debug.isDebugBuild)
            {
                Debug.Log("m_objInAppController " + m_objInAppController);
            }
        }
    }

    /// <summary>
    /// This setter and the ones below ignore null, so a reference once set can't be cleared through
    /// them.
    /// </summary>
    public void SetMainControllerPtr(MainController hMainController)
    {
        if (hMainController != null)
        {
            m_hMainController = hMainController;
        }
    }

    //This function is used to track ptr to Tag screen as soon as tag screens is 
    //created.
    public void SetTagControllerPtr(TagUIController hTagController)
    {
        if (hTagController != null)
        {
            m_hTagController = hTagController;
        }
    }

    //This function is used to track ptr to LiveEvents screen as soon as LiveEvents 
    //screens is created.
    public void SetLiveEventControllerPtr(LiveEventsUIController hLiveEventController)
    {
        if (hLiveEventController != null)
        {
            m_hLiveEventsController = hLiveEventController;
        }
    }

    //This function is used to track ptr to PVP screen as soon as PVP 
    //screens is created.
    public void SetLiveEventControllerPtr(PVPUIController PVPController)
    {
        // This overload shares the live-event setter's name but takes the PVP controller. Overload
        // resolution picks the method by argument type, and the stored PVP reference is the fourth
        // choice in UpdateXpSilent.
        if (PVPController != null)
        {
            m_objPVPUIController = PVPController;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion MonoBehaviour Functions

    #region In-App-Deligate Methods

    /// <summary>
    /// The catalog goes to one consumer only. The main controller wins when present and uses it for
    /// its starter-pack request; otherwise the store screen gets it. With neither, the list is only
    /// stored.
    /// </summary>
    public void InAppDataReceived(List<OnlineInappData> inappOnlineDataList)
    {
        m_inappOnlineDataList = inappOnlineDataList;
        if (m_hMainController != null)
        {
            m_hMainController.InappForStarterPackRequestSend(inappOnlineDataList);
        }
        else if (m_objInappScreen != null)
        {
            m_objInappScreen.InAppDataReceived(inappOnlineDataList);
        }
    }

    /// <summary>
    /// Any open popup, such as a waiting message, is closed first. The store screen shows its own
    /// error when present. Without it, a no-internet popup appears unless
    /// Globals.silentInAppRequest marks a background request. Its OK button runs
    /// CallBackRestoreEvent, which also clears the restore flag.
    /// </summary>
    public void RequestToInappDataFailed(string error)
    {
        ClosePopUpMessage();
        if (m_objInappScreen != null)
        {
            m_objInappScreen.RequestToInappDataFailed(error);
        }
        else if(!Globals.silentInAppRequest)
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("no_internet_msg")
                , null , CallBackRestoreEvent);
        }
    }

    /// <summary>
    /// The current popup is closed before the failure message so the two don't stack. The OK button
    /// runs CallBackPurchaseFailed, which closes the message and fires the cancelled placement.
    /// </summary>
    public void PurchaseFailed(string error)
    {
        ClosePopUpMessage();
        this.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("purchase_failed"), null, 
            CallBackPurchaseFailed);

        // Clears the battery-popup origin flag so that a later fastrecharge or battery purchase is
        // logged as a plain store purchase. It is only done while analytics is on, which is also
        // the only case in which that flag is read.
        if (Globals.gRGAEnable)
        {
            Globals.gFromBatteryPopup = false;
            
        }
       
        
    }

    /// <summary>
    /// Same message and callback as a failure, but no open popup is closed first.
    /// </summary>
    public void PurchaseCancelled(string error)
    {
        this.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("purchase_failed"), null, CallBackPurchaseFailed);
        if (Globals.gRGAEnable)
        {
            Globals.gFromBatteryPopup = false;
            
        }
        
    }

   
    /// <summary>
    /// Uses CallBackPurchaseFailed as well, so the cancelled placement also fires when this message
    /// is dismissed.
    /// </summary>
    public void PurchasedNotSupported(string error)
    {
        this.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("purchase_not_supported"), null, CallBackPurchaseFailed);
    }
    #endregion In-App-Deligate
   
    #region Custom Functions

    //This function is used to unlock products on the once purchase is successfull.
	public void PurchasedSucceeded(string productId, int quantity = 0, string currency = null, double upsightprice = 0, double totalPrice = 0, string product = null, int responseCode = 0, string inAppPurchaseData = null, string inAppDataSignature = null)
    {
        // Entry point for a completed purchase or a restored item. Only productId is used; the
        // price, receipt and signature parameters are accepted without being read here.
        if (Debug.isDebugBuild)
        {
            Debug.Log("PurchasedSucceeded().............! " + productId);
        }

        // Goods are credited before the refresh below, so the refreshed screen shows the new
        // balance and battery.
        UnlockProductsOnSuccessfullPurchase(productId);

        // Only the first controller present is refreshed: the in-app controller, then the main
        // controller, then the tag controller. With none of them set, only the saved data changes.
        if (m_objInAppController != null)
        {
            m_objInAppController.UpdateBatteryImage();
            m_objInAppController.UpdateUserDataOnScreen();
            m_objInAppController.EnableDisableUserDataIcons(ePopupType.COMMUNICATION_POPUP, false);
        }
        else if (m_hMainController != null)
        {
            m_hMainController.UpdateBatteryImage();
            m_hMainController.UpdateUserDataOnScreen();
        }
        else if (m_hTagController != null)
        {
            m_hTagController.UpdateUserDataOnScreen();
        }

        // Show this popup only if purchases are not being restored
        if (!Globals.bRestorePressed)
        {
            // The id is kept for CallBackPurchaseSuccess, which runs when OK is tapped. While
            // Globals.bRestorePressed is set, neither the popup nor the id is stored, so a batch
            // of restored items does not open one popup each.
            m_ProductPurchased = productId;
            this.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("purchasesuccess_text"), null, CallBackPurchaseSuccess);
        }
        // Every success, restored ones included, can set the premium flag and clear the second
        // global flag. Once the premium flag is true, this block is skipped.
        if (!Globals.gIsPremiumUser)
        {
            Globals.gIsPremiumUser = true;
            Globals.gChartboostEnable = false;
        }
        
    }

    /// <summary>
    /// OK handler for the multiple-duplicates message. Clearing Globals.bIsRobotDuplicated keeps
    /// the next purchase success from showing a duplicate message again.
    /// </summary>
    public void CallbackOKpopup(IUIObject obj)
    {
        Globals.bIsRobotDuplicated = false;
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();  
    }
    //This hepler function is used to unlock the purchased products
    private void UnlockProductsOnSuccessfullPurchase(string productId)
    {
        // Dispatch over the product id, where the first matching branch wins, so the order
        // matters. Ids containing "cntxt_grind" or "cntxt_premium" are caught before the plain
        // "grind" and "premium" checks. "lifetimeenergy" is tested before "time" and "energy",
        // both of which it contains. The exact "wrbstarterpack1" and "wrbstarterpack1a" come
        // before the general "starterpack" match. An id matching no branch is only passed to
        // UpdatePlayerSpentData.
        string strData = string.Empty;
        strData = productId;
        Debug.Log("Unibill : Product ID -> UnlockProductsOnSuccessfullPurchase " + productId);
        
        // Title-offer branch. It applies only when the offer selected on the title popup is an IAP
        // pack for this exact id and the store scene is not loaded; inside the store scene, the
        // same id takes the normal branches further down.
        if (TitleOfferPoup.m_objSelOffer != null && TitleOfferPoup.m_objSelOffer.m_eRewardType == TitleOfferType.IAP_PACK
            && Globals.Equals(TitleOfferPoup.m_objSelOffer.m_sRewardVal, productId) && Application.loadedLevelName != "InappScene")
        {
            if (strData.Contains("grind"))
            {
                int iBonus = m_InAppData.getCoin(productId);
                // The discount for the current user type becomes a percentage bonus with integer
                // division. For example, 100 coins at 20 gives 100 + 2000/100 = 120, while 15
                // coins at 10 gives 15 + 150/100 = 16, because the remainder is dropped.
                iBonus += (iBonus * TitleOfferPoup.m_objSelOffer.m_arrDisc[(int)Globals.UserType]) / 100;
                SecureData.UserData.Instance.Balance.AddCoins(iBonus);
                if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                {
                    System.Collections.Generic.Dictionary<string, long> uploadParams =
                        new System.Collections.Generic.Dictionary<string, long>();
                    // Every conversion upload here has the same two-key shape: a fixed -1 under
                    // the store key and an amount under the source key, sent only when that
                    // tracker is enabled.
                    uploadParams.Add("STORE_SILVER_COINS", -1);
                    uploadParams.Add("SILVER_COINS_SOURCE", iBonus);
                    RGGameOfWhalesManager.Converting("STORE_SCREEN", uploadParams);
                }
                Globals.SendRGA("Entry_Screen_Offer", "Get_Now", TitleOfferPoup.m_objSelOffer.m_eRewardType.ToString(),
                    productId, TitleOfferPoup.m_objSelOffer.m_arrDisc[(int)Globals.UserType].ToString(), Globals.UserType.ToString(),
                    string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                    "Source", "1", iBonus.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
            }
            else if (strData.Contains("premium"))
            {
                int iBonus = m_InAppData.getCash(productId);
                iBonus += (iBonus * TitleOfferPoup.m_objSelOffer.m_arrDisc[(int)Globals.UserType]) / 100;
                SecureData.UserData.Instance.Balance.AddCash(iBonus);
                if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                {
                    System.Collections.Generic.Dictionary<string, long> uploadParams =
                        new System.Collections.Generic.Dictionary<string, long>();
                    uploadParams.Add("STORE_GOLD_COINS", -1);
                    uploadParams.Add("GOLD_COINS_SOURCE", iBonus);
                    RGGameOfWhalesManager.Converting("STORE_SCREEN", uploadParams);
                }
                Globals.SendRGA("Entry_Screen_Offer", "Get_Now", TitleOfferPoup.m_objSelOffer.m_eRewardType.ToString(),
                    productId, TitleOfferPoup.m_objSelOffer.m_arrDisc[(int)Globals.UserType].ToString(), Globals.UserType.ToString(),
                    string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                    "Source", "3", iBonus.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
            }
            // Only the main controller can close the title-offer popup from here; without it,
            // nothing is hidden.
            if (m_hMainController != null)
            {
                m_hMainController.HideCustomPopUp(ePopupType.TITLE_OFFER_POPUP);
            }
        }
        else if (CohortedInfoHandler.Instance.m_objCurrMPPackInfo != null &&
            CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_sProductID == strData && Application.loadedLevelName == "InappScene")
        {
            // To get most popular offer
            if (CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_eCostType == eCostType.GOLD)
            {
                // Most-popular pack, matched only inside the store scene. A GOLD pack credits the
                // catalog item's Price2 as cash, and a SILVER pack credits its Price1 as coins;
                // the analytics event repeats that same converted amount and the balance after
                // crediting.
                SecureData.UserData.Instance.Balance.AddCash(Convert.ToInt32(Globals.virtualItems.GetItem(productId).Price2));
                if (Globals.gRGAEnable)
                {
                    Globals.SendRGA("Cohorted_Store", "Conversion", "Most_Popular_Offer",
                        Globals.UserType.ToString(), CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_eOfferType.ToString(),
                        CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_sOfferContents, CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_eCostType.ToString(),
                        Tournament.Instance.CurrentProgressedTier.ToString(), Globals.UserSessions.ToString(), string.Empty, string.Empty,
                        "Source", "3", Convert.ToInt32(Globals.virtualItems.GetItem(productId).Price2).ToString(),
                        SecureData.UserData.Instance.Balance.Cash.ToString());
                }
            }
            else if (CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_eCostType == eCostType.SILVER)
            {
                SecureData.UserData.Instance.Balance.AddCoins(Convert.ToInt32(Globals.virtualItems.GetItem(productId).Price1));
                if (Globals.gRGAEnable)
                {
                    Globals.SendRGA("Cohorted_Store", "Conversion", "Most_Popular_Offer",
                        Globals.UserType.ToString(), CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_eOfferType.ToString(),
                        CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_sOfferContents, CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_eCostType.ToString(),
                        Tournament.Instance.CurrentProgressedTier.ToString(), Globals.UserSessions.ToString(), string.Empty, string.Empty,
                        "Source", "1", Convert.ToInt32(Globals.virtualItems.GetItem(productId).Price1).ToString(),
                        SecureData.UserData.Instance.Balance.Coins.ToString());
                }
            }

            // The store scrolls to the selector for the currency just bought: the cash selector by
            // default, the coin selector for SILVER packs. The offer data is written to prefs
            // before the scroll.
            eInAppScreen eScreenIndex = eInAppScreen.cash_selector;
            if (CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_eCostType == eCostType.SILVER)
            {
                eScreenIndex = eInAppScreen.coin_selector;
            }

            CohortedInfoHandler.Instance.UpdateMPOfferDataInPrefs();

            if (m_objInappScreen != null)
            {
                m_objInappScreen.SnapToSection(eScreenIndex);
            }
        }
        else if (CohortedInfoHandler.Instance.m_objSBPackInfo != null && 
            CohortedInfoHandler.Instance.m_objSBPackInfo.m_sProductID == strData)
        {
            // Silver bonus pack. It credits the pack's own m_iQuantity instead of a catalog price,
            // and its status is set to OVER after crediting and logging.
            SecureData.UserData.Instance.Balance.AddCoins(CohortedInfoHandler.Instance.m_objSBPackInfo.m_iQuantity);
            if (Globals.gRGAEnable)
            {
                // tDiff is the stored offer time minus now, so it is positive while that time is
                // still ahead. The event reports whole minutes truncated toward zero; for example,
                // 90.7 minutes logs "90".
                TimeSpan tDiff = TimeSpan.Zero;
                tDiff = DateTime.FromBinary(CohortedInfoHandler.Instance.m_objSBPackInfo.m_lTime) - Globals.GetDateTime();

                Globals.SendRGA("Cohorted_Store", "Conversion", "Silver_Bonus_Pack",
                    CohortedInfoHandler.Instance.m_objSBPackInfo.m_iQuantity.ToString(), Globals.UserSessions.ToString(), ((int)tDiff.TotalMinutes).ToString(),
                    string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                    "Source", "1", CohortedInfoHandler.Instance.m_objSBPackInfo.m_iQuantity.ToString(),
                    SecureData.UserData.Instance.Balance.Coins.ToString());
            }

            CohortedInfoHandler.Instance.m_objSBPackInfo.m_eOfferStatus = eOfferStatus.OVER;
        }
        else if (strData.Contains("cntxt_grind"))
        {
            // Contextual mini-store coins are credited from the catalog item's Price1. The
            // analytics event reports the quantity that CMinistoreInfo lists for this id, which is
            // looked up separately from the credited amount.
            SecureData.UserData.Instance.Balance.AddCoins(Convert.ToInt32(Globals.virtualItems.GetItem(productId).Price1));

            if (Globals.gRGAEnable)
            {
                // The custom real-time value is read as minutes, and only the Minutes component (0
                // to 59) of the span is logged, padded by "#00"; for example, 7 becomes "07".
                TimeSpan tTimeSpentSinceLogin = TimeSpan.FromMinutes(CustomRealTimer.getCustomRealTime());

                RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", "Mini_Store;" + productId +
                    ";" + ContextualMinistorePopupScreen.m_sClickedProductType + ";" + tTimeSpentSinceLogin.Minutes.ToString("#00") + ";;;;;;;Source"
                    , "1", CMinistoreInfo.Instance.GetQuantity(eStoreType.COIN, productId).ToString(),
                    SecureData.UserData.Instance.Balance.Coins.ToString());
            }
        }
        else if (strData.Contains("cntxt_premium"))
        {
            // Cash counterpart of the branch above, using Price2, the CASH store type and the cash
            // balance.
            SecureData.UserData.Instance.Balance.AddCash(Convert.ToInt32(Globals.virtualItems.GetItem(productId).Price2));

            if (Globals.gRGAEnable)
            {
                TimeSpan tTimeSpentSinceLogin = TimeSpan.FromMinutes(CustomRealTimer.getCustomRealTime());
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", "Mini_Store;" + productId +
                    ";" + ContextualMinistorePopupScreen.m_sClickedProductType + ";" + tTimeSpentSinceLogin.Minutes.ToString("#00") + ";;;;;;;Source"
                    , "3", CMinistoreInfo.Instance.GetQuantity(eStoreType.CASH, productId).ToString(),
                    SecureData.UserData.Instance.Balance.Cash.ToString());
            }
        }
        else if (strData.Contains("grind"))
        {
            // Store coin packs. A positive result from AddGowBonusCashCoins takes the place of all
            // other extras: the quantity plus that bonus is credited in one call. Otherwise the
            // base quantity is credited, and the cohort extras may be added on top.
            int iQuantity = m_InAppData.getCoin(productId);
            int iBonus = 0;
            int iGowCoins = 0;
            iBonus = SecureData.InAppData.Instance.AddGowBonusCashCoins(productId, eInAppScreen.coin_selector);
            if (iBonus > 0)
            {
                iGowCoins = iQuantity + iBonus;
                Debug.Log("################ GOW purchaseSuccessfull ==> iGOWQuantity = " + iGowCoins + " productId ==> " + productId);
                SecureData.UserData.Instance.Balance.AddCoins(iGowCoins);
                if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                {
                    System.Collections.Generic.Dictionary<string, long> uploadParams =
                        new System.Collections.Generic.Dictionary<string, long>();
                    uploadParams.Add("STORE_SILVER_COINS", -1);
                    uploadParams.Add("SILVER_COINS_SOURCE", iQuantity);
                    RGGameOfWhalesManager.Converting("STORE_SCREEN", uploadParams);
                }
               
            }
            else
            {
                SecureData.UserData.Instance.Balance.AddCoins(iQuantity);
                // The cohort extras count only in the store scene. Both are reset to zero whenever
                // this no-bonus path runs, in any scene, so each extra is paid out by at most one
                // purchase. For example, in the store scene a base of 1000 with extras of 200 and
                // 100 gives 1300 coins.
                if (CohortedInfoHandler.Instance.extraIncrementalPayout > 0 && Application.loadedLevelName == "InappScene")
                {
                    SecureData.UserData.Instance.Balance.AddCoins(CohortedInfoHandler.Instance.extraIncrementalPayout);
                    if (Globals.gRGAEnable)
                    {
                        Globals.SendRGA("Cohorted_Store", "Conversion", "Increamental_Offer",
                            Globals.UserType.ToString(), strData, CohortedInfoHandler.Instance.extraIncrementalPayout.ToString(),
                            eCostType.SILVER.ToString(), Tournament.Instance.CurrentProgressedTier.ToString(), string.Empty, string.Empty, string.Empty,
                            "Source", "1", CohortedInfoHandler.Instance.extraIncrementalPayout.ToString(),
                            SecureData.UserData.Instance.Balance.Coins.ToString());
                    }
                }
                if (CohortedInfoHandler.Instance.extraBounsPayout > 0 && Application.loadedLevelName == "InappScene")
                {
                    SecureData.UserData.Instance.Balance.AddCoins(CohortedInfoHandler.Instance.extraBounsPayout);
                    if (Globals.gRGAEnable)
                    {
                        // The bonus-offer time is decoded with DateTime.FromBinary, and only the
                        // Minutes component of the remaining span is logged, not its total
                        // minutes.
                        long lBonusOfferTime = CohortedInfoHandler.Instance.CheckForBonusOfferTime();
                        TimeSpan tDiff = DateTime.FromBinary(lBonusOfferTime) - Globals.GetDateTime();

                        Globals.SendRGA("Cohorted_Store", "Conversion", "Bonus_Payout_Timed_Offer",
                            Globals.UserType.ToString(), strData, CohortedInfoHandler.Instance.extraBounsPayout.ToString(),
                            eCostType.SILVER.ToString(), tDiff.Minutes.ToString(), string.Empty, string.Empty, string.Empty,
                            "Source", "1", 
                            CohortedInfoHandler.Instance.extraBounsPayout.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
                    }
                }

                CohortedInfoHandler.Instance.extraIncrementalPayout = 0;
                CohortedInfoHandler.Instance.extraBounsPayout = 0;
                
            }
              
            // Sent for every coin pack, whichever path was taken; it always reports the base
            // quantity, not the bonus or the extras.
            if (Globals.gRGAEnable)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", "IAP;" + productId 
                    + ";;;;;;;;;Source", "1", iQuantity.ToString(),
                SecureData.UserData.Instance.Balance.Coins.ToString());
            }
        }
        else if (strData.Contains("premium"))
        {
            // Same structure as the coin branch, but for cash. It has one addition: a current
            // contextual offer of type EXTRA_BONUS_IAP adds a percentage of the base quantity.
            int iQuantity = m_InAppData.getCash(productId);
            int iBonus = 0;
            int iGowCoins = 0;
            iBonus = SecureData.InAppData.Instance.AddGowBonusCashCoins(productId, eInAppScreen.cash_selector);
            if (iBonus > 0)
            {
                iGowCoins = iQuantity + iBonus;
                Debug.Log("################ GOW purchaseSuccessfull ==> iGOWQuantity = " + iGowCoins + " productId ==> " + productId);
                SecureData.UserData.Instance.Balance.AddCash(iGowCoins);
                if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                {
                    System.Collections.Generic.Dictionary<string, long> uploadParams =
                        new System.Collections.Generic.Dictionary<string, long>();
                    uploadParams.Add("STORE_GOLD_COINS", -1);
                    uploadParams.Add("GOLD_COINS_SOURCE", iBonus);
                    RGGameOfWhalesManager.Converting("STORE_SCREEN", uploadParams);
                }
               
            }
            else
            {
                SecureData.UserData.Instance.Balance.AddCash(iQuantity);
                if (ContextualOffersHandler.Instance.m_objCurrCInfo != null && ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType == ePackType.EXTRA_BONUS_IAP)
                {
                    // Float maths, then truncation. For example, 250 cash at 20 percent gives
                    // (int)(250*20/100f) = 50, and 99 at 15 gives (int)14.85 = 14.
                    int iExtraBonus = (int)(iQuantity * ContextualOffersHandler.Instance.m_objCurrCInfo.m_iPackDisc / 100f);
                    SecureData.UserData.Instance.Balance.AddCash(iExtraBonus);
                    long lTimeLeft = 0;
                    // Only LIMITED_TIME deals report the seconds left. Other deals keep 0, so the
                    // key part reads as the offer key followed by "_0".
                    if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.LIMITED_TIME)
                    {
                        TimeSpan tDiff = TimeSpan.Zero;
                        tDiff = DateTime.FromBinary(ContextualOffersHandler.Instance.m_objCurrCInfo.m_lTime) - Globals.GetDateTime();
                        lTimeLeft = (long)tDiff.TotalSeconds;
                    }
                    // Builds the semicolon-separated detail: key_secondsLeft, placement, pack
                    // type, contents, primary condition and parameter, secondary condition and
                    // parameter, cost type and the literal "Source". Enum values are appended by
                    // their names.
                    StringBuilder rgaParameter = new StringBuilder();
                    rgaParameter.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sCOfferKey + "_" + lTimeLeft);
                    rgaParameter.Append(";");
                    rgaParameter.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePlacement);
                    rgaParameter.Append(";");
                    rgaParameter.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType);
                    rgaParameter.Append(";");
                    rgaParameter.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents);
                    rgaParameter.Append(";");
                    rgaParameter.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePrimaryCondition);
                    rgaParameter.Append(";");
                    rgaParameter.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPrimaryParam);
                    rgaParameter.Append(";");
                    rgaParameter.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_eSecondaryCondition);
                    rgaParameter.Append(";");
                    rgaParameter.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sSecondaryParam);
                    rgaParameter.Append(";");
                    rgaParameter.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType);
                    rgaParameter.Append(";");
                    rgaParameter.Append("Source");
                    // ONE_TIME deals are logged as one-time offers, and every other deal type
                    // falls to the limited-time event. Both report the base plus the extra bonus,
                    // and the cash balance after crediting.
                    if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.ONE_TIME)
                    {
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("One_Time_Offer", "Buy" +
                        ";" + rgaParameter, "3", (iQuantity + iExtraBonus).ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
                    }
                    else
                    {
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Limited_Time_Offer", "Buy" +
                        ";" + rgaParameter, "3", (iQuantity + iExtraBonus).ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
                    }
                    // The contextual popup can only be hidden through the main controller, but the
                    // offer data is saved to prefs in every case.
                    if (m_hMainController != null)
                    {
                        m_hMainController.HideCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
                    }
                    ContextualOffersHandler.Instance.UpdateOfferDataInPrefs();
                }

                if (CohortedInfoHandler.Instance.extraIncrementalPayout > 0 && Application.loadedLevelName == "InappScene")
                {
                    SecureData.UserData.Instance.Balance.AddCash(CohortedInfoHandler.Instance.extraIncrementalPayout);
                    if (Globals.gRGAEnable)
                    {
                        Globals.SendRGA("Cohorted_Store", "Conversion", "Increamental_Offer",
                            Globals.UserType.ToString(), strData, CohortedInfoHandler.Instance.extraIncrementalPayout.ToString(),
                            eCostType.GOLD.ToString(), Tournament.Instance.CurrentProgressedTier.ToString(), string.Empty, string.Empty, string.Empty,
                            "Source", "3", CohortedInfoHandler.Instance.extraIncrementalPayout.ToString(),
                            SecureData.UserData.Instance.Balance.Cash.ToString());
                    }
                }
                if (CohortedInfoHandler.Instance.extraBounsPayout > 0 && Application.loadedLevelName == "InappScene")
                {
                    SecureData.UserData.Instance.Balance.AddCash(CohortedInfoHandler.Instance.extraBounsPayout);
                    if (Globals.gRGAEnable)
                    {
                        long lBonusOfferTime = CohortedInfoHandler.Instance.CheckForBonusOfferTime();
                        TimeSpan tDiff = DateTime.FromBinary(lBonusOfferTime) - Globals.GetDateTime();

                        Globals.SendRGA("Cohorted_Store", "Conversion", "Bonus_Payout_Timed_Offer",
                            Globals.UserType.ToString(), strData, CohortedInfoHandler.Instance.extraBounsPayout.ToString(),
                            eCostType.GOLD.ToString(), tDiff.Minutes.ToString(), string.Empty, string.Empty, string.Empty,
                            "Source", "3", 
                            CohortedInfoHandler.Instance.extraBounsPayout.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
                    }
                }

                CohortedInfoHandler.Instance.extraIncrementalPayout = 0;
                CohortedInfoHandler.Instance.extraBounsPayout = 0;
                            
            }

            if (Globals.gRGAEnable)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", "IAP;" + productId +
                    ";;;;;;;;;Source", "3", iQuantity.ToString(),
                SecureData.UserData.Instance.Balance.Cash.ToString());
            }
        }
        else if (strData.Contains("lifetimeenergy"))
        {
            // Lifetime energy and fastrecharge both switch on fast recharge. They differ only in
            // the filling-time argument (2 here, 5 below) and in how they are logged.
            // Non-consumable data is reloaded after the change and before the store scrolls to
            // that section.
            Debug.Log(" lifetimeenergy =");
            SecureData.UserData.Instance.RobotBattery.IsFastRechargeEnable = 1;
            SecureData.UserData.Instance.RobotBattery.SetBatteryLevelFillingTime(2);
            m_InAppData.LoadNonConsumbaleData();
            if(m_objInappScreen != null)
            {
                m_objInappScreen.SnapToNonConsumablesScreen();
            }

            // Analytics for these permanent upgrades is skipped during restores and, in most of
            // these branches, when no store screen is set; so a purchase made outside the store
            // logs nothing here.
            if (Globals.gRGAEnable && !Globals.bRestorePressed && m_objInappScreen!= null)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", "IAP;" + productId,
                string.Empty, string.Empty, string.Empty); 
            }
            
        }
        else if (strData.Contains("fastrecharge"))
        {
            SecureData.UserData.Instance.RobotBattery.IsFastRechargeEnable = 1;
            SecureData.UserData.Instance.RobotBattery.SetBatteryLevelFillingTime(5);
            m_InAppData.LoadNonConsumbaleData();
            if (m_objInappScreen != null)
            {
                m_objInappScreen.SnapToNonConsumablesScreen();
            }

            if (Globals.gRGAEnable && !Globals.bRestorePressed && m_objInappScreen != null)
            {
                // The flag picks the event: a purchase started from the battery popup logs an
                // Energy_Core event and clears the flag, so the next purchase is logged as a
                // normal store purchase.
                if (Globals.gFromBatteryPopup)
                {
                    Globals.gFromBatteryPopup = false;
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Energy_Core", productId,
                    string.Empty, string.Empty, string.Empty); 
                }
                else
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", "IAP;" + productId,
                    string.Empty, string.Empty, string.Empty); 
                }
                
            
            }

        }
        else if (strData.Contains("battery"))
        {
            // Battery packs only raise the maximum, never lower it, and the battery is refilled
            // only when the maximum rises. For example, a maximum of 4 with an owned quantity of 6
            // gives 6 and a full battery, while an owned quantity of 3 changes nothing.
            int iEnergyCoresOwnedCount = m_InAppData.getNonConsumableQnty(productId);
            if (iEnergyCoresOwnedCount > SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel)
            {
                SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel = iEnergyCoresOwnedCount;
                SecureData.UserData.Instance.RobotBattery.FillFullBattery();
            }

            m_InAppData.LoadNonConsumbaleData();
            if (m_objInappScreen != null)
            {
                m_objInappScreen.SnapToNonConsumablesScreen();
            }

            // Unlike its neighbours, this branch logs even without a store screen, as long as no
            // restore is running.
            if (Globals.gRGAEnable && !Globals.bRestorePressed)
            {
                if (Globals.gFromBatteryPopup)
                {
                    Globals.gFromBatteryPopup = false;
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Energy_Core_Expansion", "Yes",
                    string.Empty, string.Empty, string.Empty); 
                }
                else
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", "IAP;" + productId,
                    string.Empty, string.Empty, string.Empty);
                }

               
            }
            
        }
        else if (strData.Contains("coindoubler"))
        {
            // Unlike battery and time, the coin doubler value is overwritten with the looked-up
            // quantity, whether that is higher or lower.
            SecureData.UserData.Instance.InappRewardCoinDoubler = m_InAppData.getNonConsumableQnty(productId);

            m_InAppData.LoadNonConsumbaleData();
            if (m_objInappScreen != null)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("coindoublercoindoublercoindoublercoindoublercoindoublercoindoubler");
                }
                m_objInappScreen.SnapToNonConsumablesScreen();
            }

            if (Globals.gRGAEnable && !Globals.bRestorePressed && m_objInappScreen != null)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", "IAP;" + productId,
                    string.Empty, string.Empty, string.Empty);
            }
            
        }
        else if (strData.Contains("time"))
        {
            // Match time level follows the same raise-only rule as the battery maximum.
            int iTimeLevel = m_InAppData.getNonConsumableQnty(productId);
            if (iTimeLevel > SecureData.UserData.Instance.MatchTimeLimitLevel)
            {
                SecureData.UserData.Instance.MatchTimeLimitLevel = iTimeLevel;
            }

            m_InAppData.LoadNonConsumbaleData();
            if (m_objInappScreen != null)
            {
                m_objInappScreen.SnapToNonConsumablesScreen();
            }

            if (Globals.gRGAEnable && !Globals.bRestorePressed && m_objInappScreen != null)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", "IAP;" + productId,
                    string.Empty, string.Empty, string.Empty);
            }
            
        }
        else if (strData.Contains("robotpack"))
        {
            // Each listed robot not yet owned joins the roster at BRONZE and grants purchase XP
            // through UpdateXpSilent. An owned robot is upgraded as an IAP duplicate and counted
            // in iRobotDupCount, which the success popup reads later.
            List<string> tempRobotList = m_InAppData.getRobotPackList(productId);
            for (int i = 0; i < tempRobotList.Count; i++)
            {
                if (COwnedRobotsInfo.Instance.IsRobotOwned(tempRobotList[i]) == false)
                {
                    COwnedRobotsInfo.Instance.AddRobotInOwnedList(tempRobotList[i], eLeague.BRONZE);
                    UpdateXpSilent(UserLevel.eXPCategory.BUY_ROBOT);
                 }
                else
                {
                    iRobotDupCount++;
                    COwnedRobotsInfo.Instance.UpgradeRobotDuplicationToStage(tempRobotList[i], eLeague.BRONZE,eRobotPurchaseType.IAP);                    
                }
            }

            // The leaderboard is updated once, after the loop, with the total count of robots
            // bought.
            Leaderboard.Instance.UpdateLeaderboard_RobotOwned(StatsData.Instance.TotalRobotBought);
            if (m_objInappScreen != null)
            {
                m_objInappScreen.SnapToRobotPackScreen();
            }

            Achievement.Instance.UnlockTierBasedRobotBoughtAchievemnent(AchievementCallBACK);

            if (Globals.gRGAEnable && !Globals.bRestorePressed && m_objInappScreen != null)
            {
                // The sale check reads the robot-pack entry at the screen's current
                // RobotPackIndex, so it describes the pack selected on screen. A sale logs the
                // screen's pack price with the cash balance; otherwise a bare store event is sent.
                if (m_InAppData.m_RobotPackDataList[m_objInappScreen.RobotPackIndex].m_bIsOnSale)
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", "IAP;" + productId +
                        ";;;;;;;;;Source", "3", m_objInappScreen.RobotPackPrice.ToString(),
                    SecureData.UserData.Instance.Balance.Cash.ToString());
                }
                else
                {
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", "IAP;" + productId,
                    string.Empty, string.Empty, string.Empty);
                }
                
            }
            
        }
        else if (strData.Equals("wrbstarterpack1"))
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("wrbstarterpack1wrbstarterpack1wrbstarterpack1");
            }
            // This first-deal id is handed straight to the main controller, so it must only arrive
            // while a main controller is set.
            m_hMainController.CallBackFirstDealPurchessSucess();

        }
        else if (strData.Equals("wrbstarterpack1a"))
        {
            // Origin pack: granted through UnlockOriginPack, then handled like the other permanent
            // upgrades for the data reload, the scroll and analytics.
            UnlockOriginPack();

            m_InAppData.LoadNonConsumbaleData();
            if (m_objInappScreen != null)
            {
                m_objInappScreen.SnapToNonConsumablesScreen();
            }

            if (Globals.gRGAEnable && !Globals.bRestorePressed)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", "IAP;" + productId,
                    string.Empty, string.Empty, string.Empty);
            }

        }
        else if(strData.Contains("rsc_starterpack") || strData.Contains("starterpack"))
        {
            // Any other id containing "starterpack" is resolved through the starter-pack catalog,
            // which decides what is granted.
            UnlockStarterPack(strData);
        }
        else if (strData.Contains("boost"))
        {   
            // Each entry has the form "name-quantity". Underscores are removed and the name is
            // lowercased; for example, "Attack_Boost-3" becomes item "attackboost" with quantity
            // 3. The '-' must be present and the quantity must be an integer string, or parsing
            // throws.
            List<string> tempBoostPackList = m_InAppData.getExtraBoostPackList(strData);
            for (int i = 0; i < tempBoostPackList.Count; i++)
            {
                Debug.Log(" Boost Name =" + tempBoostPackList[i]);
                string[] arrBody = tempBoostPackList[i].Split('-');
                GachaCard objGachaCard = new GachaCard();
                objGachaCard.CardType = eCardType.Booster;
                objGachaCard.Item = arrBody[0].Replace("_","").ToLower();               
                objGachaCard.Qty = System.Convert.ToInt32(arrBody[1]);
                
                GachaInventoryData.Instance.AddGachaCard(objGachaCard);
            }
           
        }

        else if (strData.Contains("defensive"))
        {
            // Same parsing as the boost branch, and these cards are typed as Booster too.
            List<string> tempBoostPackList = m_InAppData.getExtraBoostPackList(strData);
            for (int i = 0; i < tempBoostPackList.Count; i++)
            {
                Debug.Log(" defensive Name =" + tempBoostPackList[i]);
                string[] arrBody = tempBoostPackList[i].Split('-');
                GachaCard objGachaCard = new GachaCard();
                objGachaCard.CardType = eCardType.Booster;
                objGachaCard.Item = arrBody[0].Replace("_","").ToLower();               
                objGachaCard.Qty = System.Convert.ToInt32(arrBody[1]);
                
                GachaInventoryData.Instance.AddGachaCard(objGachaCard);
            }
           
        }

        else if (strData.Contains("offensive"))
        {
            List<string> tempBoostPackList = m_InAppData.getExtraBoostPackList(strData);
            for (int i = 0; i < tempBoostPackList.Count; i++)
            {
                Debug.Log(" offensive Name =" + tempBoostPackList[i]);
                string[] arrBody = tempBoostPackList[i].Split('-');
                GachaCard objGachaCard = new GachaCard();
                objGachaCard.CardType = eCardType.Booster;
                objGachaCard.Item = arrBody[0].Replace("_","").ToLower();               
                objGachaCard.Qty = System.Convert.ToInt32(arrBody[1]);
                
                GachaInventoryData.Instance.AddGachaCard(objGachaCard);
            }
           
        }

        else if (strData.Contains("energy"))
        {
            // Energy bundles use the same parsing, but the card type comes from the normalised
            // name: "energycore" or "pvpenergycore". Any other name leaves GachaCard's default
            // type.
            List<string> tempBoostPackList = m_InAppData.getExtraBoostPackList(strData);
            for (int i = 0; i < tempBoostPackList.Count; i++)
            {
                Debug.Log(" Energy Name =" + tempBoostPackList[i]);
                string[] arrBody = tempBoostPackList[i].Split('-');
                GachaCard objGachaCard = new GachaCard();
                if (Globals.Equals(arrBody[0].Replace("_","").ToLower(), "energycore"))
                {
                    objGachaCard.CardType = eCardType.EnergyCore;
                }
                else if (Globals.Equals(arrBody[0].Replace("_","").ToLower(), "pvpenergycore"))
                {
                    objGachaCard.CardType = eCardType.PvPEnergyCore;
                }

                objGachaCard.Item = arrBody[0].Replace("_","").ToLower();       
                    
                objGachaCard.Qty = System.Convert.ToInt32(arrBody[1]);
                        GachaInventoryData.Instance.AddGachaCard(objGachaCard);
                  
                    
            }
            // Only the in-app controller is refreshed here, on top of the general refresh done by
            // the caller.
            if (m_objInAppController != null)
            {
                m_objInAppController.UpdateUserDataOnScreen();
            }
        }

        // Runs for every id, matched or not, after crediting.
        UpdatePlayerSpentData(strData);
    }

    /// <summary>
    /// Ids that have a weight in the mini-store table add it to a running total and may raise the
    /// stored maximum. For example, a weight of 5 with a total of 12 and a maximum of 3 becomes a
    /// total of 17 and a maximum of 5. Ids without a weight skip both, but user type and market
    /// tier are recomputed either way.
    /// </summary>
    private void UpdatePlayerSpentData(string aPID) 
    {         
         if(CMinistoreInfo.Instance.m_dictWeightage.ContainsKey(aPID))
         {             
             int iSumSpend = CMinistoreInfo.Instance.m_dictWeightage[aPID];
 
             // A missing key counts as zero, so the first weighted purchase starts both values
             // from nothing.
             int iPrevSum = 0;
             if(CustomPlayerPref.HasKey("TotalSumSpend"))
             {
                 iPrevSum = CustomPlayerPref.GetInt("TotalSumSpend");
             }
             CustomPlayerPref.SetInt("TotalSumSpend",iPrevSum + iSumSpend,true);
 
             int iPrevMaxSum = 0;
             if(CustomPlayerPref.HasKey("MaxSumSpend"))
             {
                 iPrevMaxSum = CustomPlayerPref.GetInt("MaxSumSpend");
             }
             if(iPrevMaxSum < iSumSpend)
             {
                 CustomPlayerPref.SetInt("MaxSumSpend",iSumSpend,true);
             }
 
         }

         ContextualOffersHandler.Instance.UpdateUserTypeAndMarketTier();
    }
                
    //-------------------------------------------------------------------------
      
    private void CallBackPurchaseFailed(IUIObject obj)
    {
        // Shared OK handler for failure, cancel, not-supported, restore-failure and the two
        // fixed-text messages; after the tap sound and closing, the cancelled placement is fired.
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
        Globals.CallPlacement("iap_transaction_cancelled_1");
        
    }

   

    /// <summary>
    /// The main controller is told first, then the popup is closed before any follow-up popup
    /// opens.
    /// </summary>
    private void CallBackPurchaseSuccess(IUIObject obj)
    {
        if (m_hMainController != null)
        {
            m_hMainController.InAppPurchasedSucceeded();
        }
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
        // A robots pack bought before the asset bundles are downloaded opens the download popup
        // through the in-app controller, so that controller must be set for such a purchase.
        if (m_ProductPurchased.Contains("wrbrobotspack") && !Globals.bIsAssetBundlesDownloaded)
        {
            m_objInAppController.ShowCustomPopUp(ePopupType.DOWNLOAD_CONTENT);
        }
        m_ProductPurchased = string.Empty;


        // Globals.bIsRobotDuplicated is read here but not set in this class. With more than one
        // duplicate, a generic text popup is shown; otherwise the in-app controller's duplication
        // popup opens. The count resets either way, but the global flag is cleared only by
        // CallbackOKpopup.
        if (Globals.bIsRobotDuplicated)
        {
            if (iRobotDupCount > 1)
            {
                this.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("dup_multiple_robot_header_text"),
                        BaseScreen.GetValueText("dup_multiple_robot_desc_text"), null, CallbackOKpopup);
            }
            else
            {
                m_objInAppController.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
            }
            iRobotDupCount = 0;
        }
        
    }

    /// <summary>
    /// Main controller notification only, without sound, popup closing or clearing the restore
    /// flag.
    /// </summary>
    private void CallBackPurchaseSuccessForAmazon()
    {
        if (m_hMainController != null)
        {
            m_hMainController.InAppPurchasedSucceeded();
        }
    }

    //-------------------------------------------------------------------------

    #endregion Custom Functions

    #region Restoration of Purchases

    private void CallBackRestoreEvent(IUIObject obj)
    {
        // OK handler for restore results and for the catalog-load error. Clearing
        // Globals.bRestorePressed here turns the success popups in PurchasedSucceeded back on.
        if (m_hMainController != null)
        {
            m_hMainController.InAppPurchasedSucceeded();
        }
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        Globals.bRestorePressed = false;
        ClosePopUpMessage();
    }

    //This function is used to handle completion of restoration process.

    public void RestoreTransactionsCompleted(List<string> restoredProductId)
    {
        // Handles completion from a full id list. The empty case shows the no-items popup.
        // Otherwise only the count of distinct restored non-consumables is recorded in
        // restoreProductCnt. The success event is sent in both cases.
        if (Debug.isDebugBuild)
        {
            Debug.Log("RestoreTransactionsCompleted " + restoredProductId.Count);
        }

        if (restoredProductId.Count == 0)
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("restore_no_items"), null, CallBackRestoreEvent);
        }
        else
        {
            List<string> restoredProductList = null;
            indexCount = 0;

            foreach (string str in restoredProductId)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("---------------------------------restoredProductId.str=  " + str);
                }
            }
            // Consumables and repeated ids are dropped before counting, so an id listed twice
            // counts once.
            restoredProductList = removeDuplicatesAndConsumableItems(restoredProductId);
            restoreProductCnt = restoredProductList.Count;
            if (Debug.isDebugBuild)
            {
                Debug.Log("---------------------------------RestoreTransactionsCompleted restoreProductCnt " + restoreProductCnt);
            }

            foreach (string sstr in restoredProductList)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("---------------------------------newlist.sstr=  " + sstr);
                }
            }
        }
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Settings", "Restore_Purchase;Success", 
                string.Empty, string.Empty, string.Empty);
        }
    }

    //This function is used to handle completion of restoration process.
    public void RestoreAndroidTransactionsCompleted(List<string> restoredProductId, List<string> restoredConsumableProductId)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("restoredProductId.Count " + restoredProductId.Count + "restoredConsumableProductId.Count" + restoredConsumableProductId.Count);
        }

        // When both lists are empty, the no-items popup is shown but the method goes on, so the
        // data reload, the scroll and the success event still run.
        if (restoredConsumableProductId.Count <= 0 && restoredProductId.Count <= 0)
        {
            restoreProductCnt = 0;
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("restore_no_items"), null, CallBackRestoreEvent);
        }

        // Each id is cut at its first "vgp", whose index is searched in a lowercased copy; for
        // example, "battery5vgp2" becomes "battery5". Ids without it are used unchanged.
        foreach (string item in restoredProductId)
        {
            int lastNonCharIndex = 0;
            string tempProductId = string.Empty;
            if (Globals.Contains(item, "vgp"))
            {
                lastNonCharIndex = item.ToLower().IndexOf("vgp");
                tempProductId = item.Substring(0, lastNonCharIndex);
            }
            else
            {
                tempProductId = item;
            }

            // Restored upgrades follow the same rules as a purchase: battery maximum and time
            // level only rise, the coin doubler is overwritten, and fast recharge is switched on
            // with filling time 5.
            if (tempProductId.Contains("battery"))
            {
                int iEnergyCoresOwnedCount = m_InAppData.getNonConsumableQnty(tempProductId);
                if (iEnergyCoresOwnedCount > SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel)
                {
                    SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel = iEnergyCoresOwnedCount;
                    SecureData.UserData.Instance.RobotBattery.FillFullBattery();
                }

                m_InAppData.LoadNonConsumbaleData();
            }
            else if (tempProductId.Contains("coindoubler"))
            {
                SecureData.UserData.Instance.InappRewardCoinDoubler = m_InAppData.getNonConsumableQnty(tempProductId);
                m_InAppData.LoadNonConsumbaleData();
            }
            else if (tempProductId.Contains("time"))
            {
                int iTimeLevel = m_InAppData.getNonConsumableQnty(tempProductId);
                if (iTimeLevel > SecureData.UserData.Instance.MatchTimeLimitLevel)
                {
                    SecureData.UserData.Instance.MatchTimeLimitLevel = iTimeLevel;
                }

                m_InAppData.LoadNonConsumbaleData();
            }
            else if (tempProductId.Contains("fastrecharge"))
            {
                SecureData.UserData.Instance.RobotBattery.IsFastRechargeEnable = 1;
                SecureData.UserData.Instance.RobotBattery.SetBatteryLevelFillingTime(5);
                m_InAppData.LoadNonConsumbaleData();
            }
            else if (tempProductId.Contains("robotspack"))
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("@@@@@@@@@@@@@ restore robotspack@@@@@@@@@@@@@@@");
                }
                if (Debug.isDebugBuild)
                {
                    Debug.Log("@@@@@@@@@@@@@ restore robotspack tempProductId@@@@@@@@@@@@@@@" + tempProductId.ToString());
                }
                // Restored robots that are missing are added at BRONZE with XP. Robots already
                // owned are skipped, unlike on the purchase path, so a restore neither upgrades
                // duplicates nor touches iRobotDupCount.
                List<string> tempRobotList = m_InAppData.getRobotPackList(tempProductId);
                if (Debug.isDebugBuild)
                {
                    Debug.Log("@@@@@@@@@@@@@ restore robotspack tempRobotList@@@@@@@@@@@@@@@" + tempRobotList.ToString());
                }
                for (int i = 0; i < tempRobotList.Count; i++)
                {
                    if (COwnedRobotsInfo.Instance.IsRobotOwned(tempRobotList[i]) == false)
                    {
                        COwnedRobotsInfo.Instance.AddRobotInOwnedList(tempRobotList[i], eLeague.BRONZE);
                        UpdateXpSilent(UserLevel.eXPCategory.BUY_ROBOT);
                    }

                }
                Leaderboard.Instance.UpdateLeaderboard_RobotOwned(StatsData.Instance.TotalRobotBought);

                Achievement.Instance.UnlockTierBasedRobotBoughtAchievemnent(AchievementCallBACK);
            }
        }
        m_InAppData.LoadNonConsumbaleData();
        if (m_objInappScreen != null)
        {
            m_objInappScreen.SnapToNonConsumablesScreen();
        }

        // With consumables present, their count is stored and passed on, and the restore flag and
        // popups are left as they are. Only a restore of non-consumables alone clears the flag
        // here and shows the success popup.
        if (restoredConsumableProductId.Count > 0)
        {
            restoreProductCnt = restoredConsumableProductId.Count;
            RestoredConsumableProducts(restoredConsumableProductId);
        }
        else if (restoredConsumableProductId.Count <= 0 && restoredProductId.Count > 0)
        {
            Globals.bRestorePressed = false;
            this.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("restore_success_text"), null, CallBackRestoreEvent);

        }

        // Empties the caller's list, so the caller can't read the ids after this returns.
        restoredProductId.Clear();

        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Settings", "Restore_Purchase;Success", 
                string.Empty, string.Empty, string.Empty); 
        }
    }

    //This function is used to handle completion of restoration process.
    public void Unibill_RestoreAndroidTransactions(List<string> restoredProductId, int iRestoreCount)
    {
        // Only iRestoreCount decides the popup: zero shows the no-items message and a positive
        // count shows success. The success event is sent whatever the count.
        if (Debug.isDebugBuild)
        {
            Debug.Log("restoredProductId.Count " + iRestoreCount);
        }

        if (iRestoreCount == 0)
        {
            restoreProductCnt = 0;
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("restore_no_items"), null, CallBackRestoreEvent);
        }



        if (iRestoreCount > 0)
        {
            this.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("restore_success_text"), null, CallBackRestoreEvent);
        }
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Settings", "Restore_Purchase;Success",
                string.Empty, string.Empty, string.Empty);
        }
    }

    //This function is used to handle completion of restoration process.

    public void Unibill_RestoreTransactionsCompleted(List<string> restoredProductId)
    {
        // Same flow as RestoreTransactionsCompleted, without the debug logging of the ids.
        if (restoredProductId.Count == 0)
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("restore_no_items"), null, CallBackRestoreEvent);
        }
        else
        {
            List<string> restoredProductList = null;
            indexCount = 0;

            restoredProductList = removeDuplicatesAndConsumableItems(restoredProductId);
            restoreProductCnt = restoredProductList.Count;
        }
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Settings", "Restore_Purchase;Success",
                string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// The restore flag is cleared immediately rather than when OK is tapped, so purchase popups
    /// work again even while this message is still open.
    /// </summary>
    public void Unibill_RestoreTransactionsFailed(string error)
    {
        ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("restore_fail_text"), null,
            CallBackPurchaseFailed);
        Globals.bRestorePressed = false;
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Settings", "Restore_Purchase;Fail",
                string.Empty, string.Empty, string.Empty);
           

        }

    }

    //This function is used to handle the purchased consumable products.
    public void RestoredConsumableProducts(List<string> restoredConsumableProductId)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(" RestoredConsumableProducts restoredConsumableProductId = " + restoredConsumableProductId.Count);
        }
    }

    public void RestoreTransactionsFailed(string error)
    {
        ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("restore_fail_text"), null,
            CallBackPurchaseFailed);
        Globals.bRestorePressed = false;
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Settings", "Restore_Purchase;Fail",
                string.Empty, string.Empty, string.Empty);

        }

    }

    //This function is used to check if received item are consumalble or non-consumable.
    //if consumable then it is removed from the list else kept as it is.
    private List<string> removeDuplicatesAndConsumableItems(List<string> inputList)
    {
        // Keeps the first copy of each non-consumable id, in input order, and drops consumables.
        // For example, ["a","b","a"] with "b" consumable gives ["a"].
        List<string> outputList = new List<string>();

        foreach (string item in inputList)
        {
            // Check for if already present in the list 
            if (!outputList.Contains(item) && m_InAppData.getConsumableType(item) == SecureData.eInAppConsumableTypes.NON_CONSUMABLE)
            {
                //Check for the product if consumable or non-consumable item
                outputList.Add(item);
            }
        }
        return outputList;
    }

    /// <summary>
    /// Completion without any list: clears the restore flag first, then shows the success message.
    /// </summary>
    public void SamsungRestoreCompleted()
    {
        Globals.bRestorePressed = false;
        this.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("restore_success_text"), null, CallBackRestoreEvent);
    }

    /// <summary>
    /// Grants the origin pack: one robot if not already owned, fixed gold and silver amounts from
    /// Globals, and a battery capacity floor.
    /// </summary>
    public void UnlockOriginPack()
    {
        Globals.ShowOfferInApp = 2;
        // Add RoboRs
        string robotName = "atom";
        // The leaderboard update and the feed posts run before the robot is added to the roster,
        // and XP is granted after it. An owned robot only leads to a debug log, while the
        // currencies are always added.
        if (COwnedRobotsInfo.Instance.IsRobotOwned(robotName) == false)
        {
            Leaderboard.Instance.UpdateLeaderboard_RobotOwned(StatsData.Instance.TotalRobotBought);

            // FACEBOOK POSTING
            FBFeedsEventHandler.Instance.PostFBNewsFeed_BUY_ROBOT(robotName);
            FBFeedsEventHandler.Instance.FBWallPosting_BUY_ROBOT(robotName);

            COwnedRobotsInfo.Instance.AddRobotInOwnedList(robotName, eLeague.BRONZE);
            UpdateXpSilent(UserLevel.eXPCategory.BUY_ROBOT);
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Robot is allready purchease");
            }
        }

        // Add Gold/Silver coins
        SecureData.UserData.Instance.Balance.AddCash(Globals.StarterPackGoldCoinsQty);
        SecureData.UserData.Instance.Balance.AddCoins(Globals.StarterPackRealCoinsQty);

        // Uses <=, so equal levels also refill. For example, a maximum of 3 with a pack level of 5
        // gives 5 and a full battery, and a maximum already at 5 is set to 5 and refilled too. A
        // higher maximum is left as it is.
        if (SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel <= Globals.StarterPackBatteryQty)
        {
            SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel = Globals.StarterPackBatteryQty;
            SecureData.UserData.Instance.RobotBattery.FillFullBattery();

            SecureData.InAppData.Instance.LoadNonConsumbaleData();
        }
    }

    private void AchievementCallBACK()
    {
    }

    /// <summary>
    /// Adds XP for the category with a zero amount argument; a true result from UpdateXP is treated
    /// as a level-up.
    /// </summary>
    public void UpdateXpSilent(UserLevel.eXPCategory categoryEvent)
    {
        // The level-up display goes only to the first controller present, in the order main, tag,
        // live events, PVP, in-app. Analytics, achievements and the leaderboard update still run
        // when none is set.
        if (UserLevel.Instance.UpdateXP(categoryEvent, 0) == true)
        {
            if (m_hMainController != null)
            {
                m_hMainController.UserDataScreenObject.ShowLevelIncreased();
            }
            else if (m_hTagController != null)
            {
                m_hTagController.UserDataScreenObject.ShowLevelIncreased();
            }
            else if (m_hLiveEventsController != null)
            {
                m_hLiveEventsController.UserDataScreenObject.ShowLevelIncreased();
            }
            else if (m_objPVPUIController != null)
            {
                m_objPVPUIController.UserDataScreenObject.ShowLevelIncreased();
            }
            else if (m_objInAppController != null)
            {
                m_objInAppController.UserDataScreenObject.ShowLevelIncreased();
            }

            if (Globals.gRGAEnable)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Level_Up", "" +
                    SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel, string.Empty, string.Empty, string.Empty);
            }

            /// Here we are Submitting level to Cloud and then checking for Achievements.
            Achievement.Instance.SubmitPlayerLevelsAchievements(AchievementCallBACK);
            Leaderboard.Instance.UpdateLeaderboard_PlayerLevel(UserLevel.Instance.CurrentLevel);
        }
    }

    #endregion Restoration of Purchases

    /// <summary>
    /// Fixed English text instead of a localized key; OK runs CallBackPurchaseFailed.
    /// </summary>
    public void PiracyPopUp()
    {
        ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, "Illegal software detected. Purchase Cancelled.",
            null, CallBackPurchaseFailed);
    }

    /// <summary>
    /// Same handling as the message above, with its own fixed text.
    /// </summary>
    public void ConnectionDropOutPopUp()
    {
        ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, "Connection Drop Out. Purchase Failed.",
            null, CallBackPurchaseFailed);
    }

    /// <summary>
    /// The restore request goes through the store screen's purchaser first, then the main
    /// controller's; with neither set, nothing is requested.
    /// </summary>
    public void RequestForRestoreForAndroid()
    {
        if (m_objInappScreen != null)
        {
            m_objInappScreen.m_InappPurchase.RestorePurchases();
        }
        else if (m_hMainController != null)
        {
            m_hMainController.m_InappPurchase.RestorePurchases();
        }
    }

    /// <summary>
    /// Grants every item of the starter pack matched to this id. The main controller's popup is
    /// updated with the pack before the pack is marked purchased and its items are granted.
    /// </summary>
    public void UnlockStarterPack(string product_id)
    {
        StarterPack objSelectedStarterPack = StarterPackData.Instance.GetStarterPackForProductId(product_id);

        if (m_hMainController != null)
        {
            m_hMainController.UpdateByorStarterPackCustomPopup(objSelectedStarterPack);
        }

        objSelectedStarterPack.IsPurchased = true;

        foreach (StarterPackItem objItem in objSelectedStarterPack.ItemList)
        {
            switch (objItem.ItemType)
            {
                case eStaterPackItemType.PART:

                    // PART items use ItemInfo as [body part type, part name, league, element]. The
                    // body part name is parsed as written, since Enum.Parse is case-sensitive
                    // here, while league and element are uppercased before parsing.
                    eBodyPartType eBodyPart = (eBodyPartType)System.Enum.Parse(typeof(eBodyPartType), objItem.ItemInfo[0]) ;
                    string strBodyPart = objItem.ItemInfo[1].ToLower();
                    eLeague eLeagueType = (eLeague)System.Enum.Parse(typeof(eLeague), objItem.ItemInfo[2].ToUpper());
                    eElement eElementType = (eElement)System.Enum.Parse(typeof(eElement), objItem.ItemInfo[3].ToUpper());

                    // The parsed element is kept only for ELEMENTAL parts; every other league
                    // stores eElement.NONE. Owned parts are saved to prefs after each part.
                    if (eLeagueType == eLeague.ELEMENTAL)
                    {
                        COwnedPartsInfo.Instance.AddPartInOwnedList(strBodyPart, eBodyPart, eLeagueType, eElementType);
                    }
                    else
                    {                        
                        COwnedPartsInfo.Instance.AddPartInOwnedList(strBodyPart, eBodyPart, eLeagueType, eElement.NONE); 
                    }
                    COwnedPartsInfo.Instance.SaveDataToPrefs();

                    if (Globals.gRGAEnable)
                    {
                        // Every item type logs with the main controller's current screen name, or
                        // "Store" when there is no main controller.
                        string strCurrentScreenName = string.Empty;
                        if (m_hMainController != null)
                        {
                            strCurrentScreenName = m_hMainController.CurrentScreenName;
                        }
                        else
                        {
                            strCurrentScreenName = "Store";
                        }

                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Starterpack", strCurrentScreenName + ";" + eBodyPart.ToString()
                         + ";" + strBodyPart + ";" + objItem.Quantity, string.Empty, string.Empty, string.Empty);
                    }

                    break;
                case eStaterPackItemType.ANIMATION:

                    // ANIMATION items use ItemInfo as [animation type, name]; the name is
                    // lowercased and the item quantity is passed on, then animation data is saved.
                    eCustomRobotAnimTypes eAnimType = (eCustomRobotAnimTypes)System.Enum.Parse(typeof(eCustomRobotAnimTypes) ,objItem.ItemInfo[0]);
                    string animName = objItem.ItemInfo[1].ToLower();
                    OwnedAnims.Instance.AddAnimInOwnedList(eAnimType, animName, objItem.Quantity);
                    OwnedAnims.Instance.SaveAnimDataToPrefs();

                    if (Globals.gRGAEnable)
                    {
                        string strCurrentScreenName = string.Empty;
                        if (m_hMainController != null)
                        {
                            strCurrentScreenName = m_hMainController.CurrentScreenName;
                        }
                        else
                        {
                            strCurrentScreenName = "Store";
                        }

                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Starterpack", strCurrentScreenName + ";" + eAnimType.ToString()
                         + ";" + animName + ";" + objItem.Quantity, string.Empty, string.Empty, string.Empty);
                    }

                    break;
                // CASH and COINS items credit their Quantity directly to the matching balance.
                case eStaterPackItemType.CASH:
                    SecureData.UserData.Instance.Balance.AddCash(objItem.Quantity);

                    if (Globals.gRGAEnable)
                    {
                        string strCurrentScreenName = string.Empty;
                        if (m_hMainController != null)
                        {
                            strCurrentScreenName = m_hMainController.CurrentScreenName;
                        }
                        else
                        {
                            strCurrentScreenName = "Store";
                        }

                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Starterpack",
                            strCurrentScreenName + ";Gold_Coins;;;;;;;;;Source", "3", objItem.Quantity.ToString(),
                        SecureData.UserData.Instance.Balance.Cash.ToString());
                    }

                    break;
                case eStaterPackItemType.COINS:
                    SecureData.UserData.Instance.Balance.AddCoins(objItem.Quantity);

                    if (Globals.gRGAEnable)
                    {
                        string strCurrentScreenName = string.Empty;
                        if (m_hMainController != null)
                        {
                            strCurrentScreenName = m_hMainController.CurrentScreenName;
                        }
                        else
                        {
                            strCurrentScreenName = "Store";
                        }

                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Starterpack",
                            strCurrentScreenName + ";Silver_Coins;;;;;;;;;Source", "1", objItem.Quantity.ToString(), 
                        SecureData.UserData.Instance.Balance.Coins.ToString());
                    }
                    
                    break;
                // Booster names are normalised like the boost bundles (underscores removed,
                // lowercased), with an empty SubItem.
                case eStaterPackItemType.BOOST:

                    GachaCard objGachaCard = new GachaCard();
                    objGachaCard.CardType = eCardType.Booster;
                    objGachaCard.Item = objItem.ItemInfo[0].Replace("_","").ToLower();
                    if(Debug.isDebugBuild)
                    {
                        Debug.Log("objGachaCard.Item :" + objGachaCard.Item);
                    }
                    objGachaCard.SubItem = string.Empty;
                    objGachaCard.Qty = objItem.Quantity;

                    GachaInventoryData.Instance.AddGachaCard(objGachaCard);

                    if (Globals.gRGAEnable)
                    {
                        string strCurrentScreenName = string.Empty;
                        if (m_hMainController != null)
                        {
                            strCurrentScreenName = m_hMainController.CurrentScreenName;
                        }
                        else
                        {
                            strCurrentScreenName = "Store";
                        }

                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Starterpack", strCurrentScreenName + ";" + eStaterPackItemType.BOOST.ToString() + ";" + objItem.ItemInfo[0]
                         + ";" + objItem.Quantity, string.Empty, string.Empty, string.Empty);
                    }

                    break;
                // Energy items always become "energycore" cards; ItemInfo is not read.
                case eStaterPackItemType.ENERGY:
                    GachaCard objGachaCard1 = new GachaCard();
                    objGachaCard1.CardType = eCardType.EnergyCore;
                    objGachaCard1.Item = "energycore";
                    objGachaCard1.SubItem = string.Empty;
                    objGachaCard1.Qty = objItem.Quantity;

                    GachaInventoryData.Instance.AddGachaCard(objGachaCard1);

                    if (Globals.gRGAEnable)
                    {
                        string strCurrentScreenName = string.Empty;
                        if (m_hMainController != null)
                        {
                            strCurrentScreenName = m_hMainController.CurrentScreenName;
                        }
                        else
                        {
                            strCurrentScreenName = "Store";
                        }

                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Starterpack", strCurrentScreenName + ";" + eStaterPackItemType.ENERGY.ToString() + ";" + ";"
                         + objItem.Quantity, string.Empty, string.Empty, string.Empty);
                    }

                    break;
                case eStaterPackItemType.SLOT:
                    // Slot items raise the global slot total by their quantity.
                    Globals.TOTAL_BYOR_SLOTS += objItem.Quantity;

                    if (Globals.gRGAEnable)
                    {
                        string strCurrentScreenName = string.Empty;
                        if (m_hMainController != null)
                        {
                            strCurrentScreenName = m_hMainController.CurrentScreenName;
                        }
                        else
                        {
                            strCurrentScreenName = "Store";
                        }

                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Starterpack", strCurrentScreenName + ";" + eStaterPackItemType.SLOT.ToString() + ";" + ";"
                         + objItem.Quantity, string.Empty, string.Empty, string.Empty);
                    }

                    break;

                case eStaterPackItemType.LEGENDROBOT:
                    // LEGENDROBOT items hold "name-league", lowercased first; for example,
                    // "atom-bronze" gives robot "ATOM" in league BRONZE.
                    string strLegendRobotData = objItem.ItemInfo[0].ToLower();

                    string[] strArray = Globals.Split(strLegendRobotData, '-', false);
                    string strRobotName = strArray[0].ToString().ToUpper();
                    eLeague eLeagueRobot = (eLeague)System.Enum.Parse(typeof(eLeague), strArray[1].ToString().ToUpper());

                    Debug.LogError("@@@@@@@@@@@@@@@@@@@ robot_name : " + strRobotName);

                    // An owned robot is upgraded as an IAP duplicate and counted for the success
                    // popup. A new one is added without the XP grant used on other robot paths.
                    if (COwnedRobotsInfo.Instance.IsRobotOwned(strRobotName))
                    {

                        iRobotDupCount++;
                        COwnedRobotsInfo.Instance.UpgradeRobotDuplicationToStage(strRobotName, eLeagueRobot, eRobotPurchaseType.IAP);
                    }
                    else
                    {
                        COwnedRobotsInfo.Instance.AddRobotInOwnedList(strRobotName, eLeagueRobot);
                    }

                    break;

            }
        }

        // One closing event per pack, joining the starter-pack id and the product id.
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Store", objSelectedStarterPack.StarterPackId + ";" + product_id,
                    string.Empty, string.Empty, string.Empty);
        }
    }
}
