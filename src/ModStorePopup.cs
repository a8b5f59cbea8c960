/*
 * Runs a two-tab popup for buying and equipping mods: a store tab showing the ModSystem slot
 * offers filtered by the selected potency, and an owned tab listing mod cards from the gacha
 * inventory. A refresh deadline in ticks is kept in CustomPlayerPref; when it has passed,
 * UpdateScreen resets every potency's offers and regenerates them, and LateUpdate checks the same
 * deadline each frame. Start must run GetAllHandler before InitScreen, because the callbacks are
 * wired onto the transforms it looks up. Buying or equipping writes the mod into the slot at
 * PVPRobotSelectionScreen.m_iSelModIndex and returns any mod already there to the inventory as a
 * card. The popup then closes through PVPUIController.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class ModStorePopup : PopupMessageScreen
{
    /// <summary>
    /// Found once by GameObject name and reused; every close, ministore and screen-refresh call in
    /// the callbacks goes through it.
    /// </summary>
    private PVPUIController m_objPVPUIControllerHandle = null;

    private Transform       m_transStoreSection         = null;
    private Transform       m_transOwnedSection         = null;
    private Transform       m_transPotencySection       = null;
    private UIRadioBtn      m_btnStore                  = null;
    private UIRadioBtn      m_bntOwned                  = null;
    private UIRadioBtn      m_btnPotency1               = null;
    private UIRadioBtn      m_btnPotency2               = null;
    private UIRadioBtn      m_btnPotency3               = null;
    private UIButton        m_btnClose                  = null;
    private UIScrollList    m_listStoreMods             = null;
    private UIScrollList    m_listOwnedMods             = null;
    private SpriteText      m_txtNoMods                 = null;

    /// <summary>
    /// Cached by UpdateOwnedSection so that CallbackEquipBtnClicked can index it with the number
    /// parsed from the owned item's name. It only matches the visible list until the next rebuild.
    /// </summary>
    private List<GachaCard> m_listGachaMods             = null;
    private eModCurrency    m_eRerollCurrency           = eModCurrency.STEEL;
    private int             m_iRerollCost               = 0;
    /// <summary>
    /// Potency passed to ModSystem.GenerateMods. It keeps its value across ShowScreen calls, so the
    /// store reopens on the last chosen potency.
    /// </summary>
    private ePotency        m_eSelPotency               = ePotency.POTENCY_1;
    /// <summary>
    /// Absolute tick of the next store refresh. It is -1 until UpdateModTimer first reads the pref,
    /// and while it is -1 the per-frame check sees a negative difference and does nothing.
    /// </summary>
    private long            m_lCurrModTimer             = -1;


    //--------------------------------------Unity's Internal Methods ------------------------------------//

    // Use this for initialization
	private new void Start ()
    {
        // The base Start runs first, likely because m_CM, which GetAllHandler searches, may be set
        // up there. InitScreen must come after GetAllHandler, or it would attach delegates to null
        // buttons.
        base.Start();
        GetAllHandler();
        InitScreen();
    }

    // Update is called once per frame
	private void Update ()
    {
    
    }	

    //----------------------------------- Custom Methods ------------------------------------//

    public void GetAllHandler()
    {
        // The controller is searched by name only while the handle is null. If no GameObject is
        // named "PVPUIController", Find returns null and GetComponent throws.
        if(null == m_objPVPUIControllerHandle)
        {
            GameObject objUIHandle          = GameObject.Find("PVPUIController");
            m_objPVPUIControllerHandle      = objUIHandle.GetComponent<PVPUIController>();
        }

        // All paths are relative to m_CM and to the sections found here. A renamed prefab child
        // makes Find return null and the next GetComponent throw.
        m_transStoreSection                 = m_CM.Find("PopUpwindow/popup_bg/store_section");
        m_transOwnedSection                 = m_CM.Find("PopUpwindow/popup_bg/owned_section");
        m_transPotencySection               = m_transStoreSection.Find("potency_section");
        m_btnStore                          = m_CM.Find("PopUpwindow/popup_bg/store_btn").GetComponent<UIRadioBtn>();
        m_bntOwned                          = m_CM.Find("PopUpwindow/popup_bg/owned_btn").GetComponent<UIRadioBtn>();
        m_btnPotency1                       = m_transPotencySection.Find("potency1_btn").GetComponent<UIRadioBtn>();
        m_btnPotency2                       = m_transPotencySection.Find("potency2_btn").GetComponent<UIRadioBtn>();
        m_btnPotency3                       = m_transPotencySection.Find("potency3_btn").GetComponent<UIRadioBtn>();
        m_btnClose                          = m_CM.Find("PopUpwindow/popup_header_part/popup_close_btn").GetComponent<UIButton>();
        m_listStoreMods                     = m_transStoreSection.Find("store_mods_list").GetComponent<UIScrollList>();
        m_listOwnedMods                     = m_transOwnedSection.Find("owned_mods_list").GetComponent<UIScrollList>();
        m_txtNoMods                         = m_transOwnedSection.Find("no_mods_text").GetComponent<SpriteText>();
    }

    private void InitScreen()
    {
        // Both tab radio buttons share one callback, and all three potency buttons share another.
        // The callbacks tell the senders apart by comparing GameObject names.
        m_btnStore.SetValueChangedDelegate(CallbackSectionSelected);
        m_bntOwned.SetValueChangedDelegate(CallbackSectionSelected);
        m_btnClose.SetValueChangedDelegate(CallbackCloseBtnClicked);
        m_btnPotency1.SetValueChangedDelegate(CallbackPotencyBtnClicked);
        m_btnPotency2.SetValueChangedDelegate(CallbackPotencyBtnClicked);
        m_btnPotency3.SetValueChangedDelegate(CallbackPotencyBtnClicked);
    }

    public void ShowScreen()
    {
        gameObject.SetActive(true);
        BaseScreen.ChangSpriteTextObject(gameObject);
        UpdateScreen();
    }

    public void UpdateScreen()
    {
        // A passed or missing deadline means the offers are stale. In that case all three
        // potencies are reset and regenerated with true. Otherwise GenerateMods gets false, which
        // appears to keep the existing offers for the selected potency.
        if(UpdateModTimer())
        {
            ModSystem.Instance.ResetMods(ePotency.POTENCY_1);
            ModSystem.Instance.ResetMods(ePotency.POTENCY_2);
            ModSystem.Instance.ResetMods(ePotency.POTENCY_3);
            ModSystem.Instance.GenerateMods(true, m_eSelPotency);
        }
        else
        {
            ModSystem.Instance.GenerateMods(false,m_eSelPotency);
        }

        // Each opening forces the store tab on and the owned tab off, whatever tab was left
        // selected before the popup was hidden.
        m_btnStore.SetValueRSC(true, false);
        m_transStoreSection.gameObject.SetActive(true);
        m_transOwnedSection.gameObject.SetActive(false);

        // Both sections are rebuilt on every show, so the owned list reflects inventory changes
        // made elsewhere.
        UpdateStoreSection();
        UpdateOwnedSection();
    }

    public void HideScreen()
    {
        gameObject.SetActive(false);
    }

    private void LateUpdate()
    {
        // Runs every frame while the popup is active, so a store left open still refreshes when
        // the deadline is reached.
        UpdateRemModTimer();        
    }

    //------------------------- Mod Timer ------------------------------//

    private long GetModStoreTimerFromPrefs()
    {
        // -1 marks a missing pref. Since -1 is below any real tick count, UpdateModTimer treats it
        // as expired and writes a fresh deadline.
        if (CustomPlayerPref.HasKey("MODRefreshTimer"))
        {
            return Globals.ConvertToLong(CustomPlayerPref.GetString("MODRefreshTimer"));
        }
        return -1;
    }

    private void SetModStoreTimerInPrefs(long ticks)
    {
        CustomPlayerPref.SetString("MODRefreshTimer", ticks.ToString(), true);
    }

    private bool UpdateModTimer()
    {
        m_lCurrModTimer = GetModStoreTimerFromPrefs();
        // A positive difference means the deadline is still ahead, so nothing is written and the
        // method returns false.
        long currTick = m_lCurrModTimer - Globals.GetDateTime().Ticks;
        if (currTick < 0)
        {
            currTick = Globals.GetDateTime().Ticks - m_lCurrModTimer;
            TimeSpan timeSpan = TimeSpan.FromTicks(currTick);
            // The new deadline stays aligned to whole refresh periods counted from the old one.
            // Example with a 4-hour period (240 minutes): 250 minutes elapsed gives 250 % 240 =
            // 10, so 230 minutes remain. An exact multiple gives a remainder of 0 and a full 240
            // minutes.
            double minuteCounter = timeSpan.TotalMinutes % (ModSystem.Instance.m_iStoreTimerInHours * 60);
            double timerMinutesLeft = ((ModSystem.Instance.m_iStoreTimerInHours * 60) - minuteCounter);

            // The deadline is stored as now plus the remaining minutes, and it is persisted so the
            // cycle survives a restart.
            m_lCurrModTimer = Globals.GetDateTime().AddMinutes(timerMinutesLeft).Ticks;
            SetModStoreTimerInPrefs(m_lCurrModTimer);
            return true;
        }
        return false;
    }

    /// <summary>
    /// To Update Mod store timer
    /// </summary>
    private void UpdateRemModTimer()
    {
        // Only a difference of exactly zero ticks triggers a refresh here. A negative difference
        // does nothing until UpdateScreen calls UpdateModTimer again.
        long currTick = m_lCurrModTimer - Globals.GetDateTime().Ticks;        
        if (currTick > 0)
        {
            TimeSpan ts = TimeSpan.FromTicks(currTick);
        }
        else if (currTick == 0)
        {
            // UpdateModTimer is called for its side effect of storing the next deadline. The reset
            // and regeneration then run unconditionally, and only the store tab is redrawn.
            UpdateModTimer();
            ModSystem.Instance.ResetMods(ePotency.POTENCY_1);
            ModSystem.Instance.ResetMods(ePotency.POTENCY_2);
            ModSystem.Instance.ResetMods(ePotency.POTENCY_3);
            ModSystem.Instance.GenerateMods(true, m_eSelPotency);
            UpdateStoreSection();
        }
    }

    private string GetModCurrencySymbol(eModCurrency eCurrency)
    {
        // Every currency other than STEEL gets the gold symbol.
        if(eModCurrency.STEEL == eCurrency)
        {
            return Globals.STEEL_SYMBOL;
        }
        return Globals.GOLD_SYMBOL;
    }

    private void UpdateStoreSection()
    {
        // Walks ModSystem's slot list by position and writes into the store scroll list item at
        // the same index. The list must therefore already hold at least as many items as there are
        // slots.
        for(int iLoop = 0; iLoop < ModSystem.Instance.m_listModSlotInfo.Count; iLoop++)
        {
            // The buy callback later recovers the slot index from this item's name, the part after
            // the first underscore. The item names must encode the same index used here.
            Transform transCon      = m_listStoreMods.GetItem(iLoop).transform.Find("container_bg");

            Transform transModIcon  = transCon.Find("mod_bg/mod_icon");
            Texture tModIcon        = Utility.GetModIcon(ModSystem.Instance.m_listModSlotInfo[iLoop].m_eMod, ModSystem.Instance.m_listModSlotInfo[iLoop].m_ePotency);
            if (null != tModIcon)
            {
                transModIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", tModIcon);
            }
            SpriteText txtModQty    = transCon.Find("mod_bg/mod_qty").GetComponent<SpriteText>();
            // Store offers show no quantity. The field is cleared because the same container
            // layout shows "X<qty>" in the owned tab.
            txtModQty.Text          = string.Empty;

            SpriteText txtModType   = transCon.Find("mod_type").GetComponent<SpriteText>();
            // Localisation keys are built from the lower-cased enum names. For example, a mod enum
            // value plus "_header", then " : ", then the potency name plus "_text".
            txtModType.Text         = BaseScreen.GetValueText(ModSystem.Instance.m_listModSlotInfo[iLoop].m_eMod.ToString().ToLower() + "_header") 
                                      + " : "
                                      + BaseScreen.GetValueText(ModSystem.Instance.m_listModSlotInfo[iLoop].m_ePotency.ToString().ToLower() + "_text");

            SpriteText txtModDesc   = transCon.Find("mod_desc").GetComponent<SpriteText>();
            txtModDesc.Text         = Globals.GeModDescText(ModSystem.Instance.m_listModSlotInfo[iLoop].m_eMod, ModSystem.Instance.m_listModSlotInfo[iLoop].m_ePotency);

            Transform transModLock  = transCon.Find("lock_section");
            // Potency 1 is never locked. Potency 2 and 3 are locked while the user's level is
            // below m_iP2UnlockLevel or m_iP3UnlockLevel. A locked slot gets no buy text or buy
            // callback in this pass.
            if (
                    (ePotency.POTENCY_2 == ModSystem.Instance.m_listModSlotInfo[iLoop].m_ePotency && SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel < ModSystem.Instance.m_iP2UnlockLevel)
                    || (ePotency.POTENCY_3 == ModSystem.Instance.m_listModSlotInfo[iLoop].m_ePotency && SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel < ModSystem.Instance.m_iP3UnlockLevel)
               )
            {
                Utility.UnhideTransform(transModLock);
                // Despite its name, iIndex holds the required unlock level that is formatted into
                // the lock message.
                int iIndex = (ePotency.POTENCY_2 == ModSystem.Instance.m_listModSlotInfo[iLoop].m_ePotency) ? ModSystem.Instance.m_iP2UnlockLevel : ModSystem.Instance.m_iP3UnlockLevel;
                SpriteText txtLvlLock = transModLock.Find("unlock_text").GetComponent<SpriteText>();
                txtLvlLock.Text = string.Format(BaseScreen.GetValueText("le_uc_1_text"), iIndex);
            }
            else
            {
                // Unlocked store slots always hide the equip button and show the price as
                // "<symbol> <cost>" on the buy button.
                Utility.HideTransform(transModLock);

                UIButton btnModEquip    = transCon.Find("equip_btn").GetComponent<UIButton>();
                Utility.HideTransform(btnModEquip.transform);

                UIButton btnModBuy      = transCon.Find("buy_btn").GetComponent<UIButton>();
                btnModBuy.Text          = GetModCurrencySymbol(ModSystem.Instance.m_listModSlotInfo[iLoop].m_eModCurrency) + " " + ModSystem.Instance.m_listModSlotInfo[iLoop].m_iModCost;
                btnModBuy.SetValueChangedDelegate(CallbackBuyBtnClicked);
            }
            
        }
    }

    private void UpdateOwnedSection()
    {
        if(null != m_listOwnedMods)
        {
            // The owned list is rebuilt from scratch with ClearList(true) before new items are
            // added.
            if(m_listOwnedMods.Count > 0)
            {
                m_listOwnedMods.ClearList(true);
            }

            // Each inventory card stores the mod and the potency as integer strings in Item and
            // SubItem. Below, they are parsed back and cast to their enums.
            m_listGachaMods = GachaInventoryData.Instance.GetGachaInventoryModDataList();
            if(m_listGachaMods.Count > 0)
            {
                for (int iLoop = 0; iLoop < m_listGachaMods.Count; iLoop++)
                {
                    eMods eMod = (eMods)Globals.ConvertToInt(m_listGachaMods[iLoop].Item);
                    ePotency ePot = (ePotency)Globals.ConvertToInt(m_listGachaMods[iLoop].SubItem);

                    // One container is instantiated per card from the loaded prefab and added to
                    // the scroll list.
                    GameObject objModItem = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/pvp/mod_container", null, typeof(GameObject)));
                    // The "mod_<index>" name is what CallbackEquipBtnClicked splits on '_' to find
                    // the card's position in m_listGachaMods.
                    objModItem.name = "mod_" + iLoop;

                    Transform transModIcon = objModItem.transform.Find("container_bg/mod_bg/mod_icon");
                    Texture tModIcon = Utility.GetModIcon(eMod, ePot);
                    if (null != tModIcon)
                    {
                        transModIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", tModIcon);
                    }
                    SpriteText txtModQty = objModItem.transform.Find("container_bg/mod_bg/mod_qty").GetComponent<SpriteText>();
                    // Shows the card's stack count, for example "X3" for three copies of the same
                    // mod and potency.
                    txtModQty.Text = "X" + m_listGachaMods[iLoop].Qty;
                    
                    
                    SpriteText txtModType = objModItem.transform.Find("container_bg/mod_type").GetComponent<SpriteText>();
                    txtModType.Text = BaseScreen.GetValueText(eMod.ToString().ToLower() + "_header") + " : " + BaseScreen.GetValueText(ePot.ToString().ToLower() + "_text");

                    SpriteText txtModDesc = objModItem.transform.Find("container_bg/mod_desc").GetComponent<SpriteText>();
                    txtModDesc.Text = Globals.GeModDescText(eMod, ePot);

                    // In the owned tab, the container's equip button is wired to the equip
                    // callback.
                    UIButton btnModBuy = objModItem.transform.Find("container_bg/equip_btn").GetComponent<UIButton>();
                    btnModBuy.SetValueChangedDelegate(CallbackEquipBtnClicked);                    

                    BaseScreen.ChangSpriteTextObject(objModItem);
                    m_listOwnedMods.AddItem(objModItem);
                }

                // The empty-state text is blanked whenever at least one card exists, and it shows
                // the localized "no_mods_text" otherwise.
                m_txtNoMods.Text = string.Empty;
            }
            else
            {
                m_txtNoMods.Text = BaseScreen.GetValueText("no_mods_text");
            }
        }
    }

    private void CallbackSectionSelected(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // Radio buttons also fire when they are switched off, so only the button that became
        // selected acts.
        if (true == ((UIRadioBtn)obj).Value)
        {
            // Any selected button other than the store button is treated as the owned tab.
            if (Globals.Equals(obj.name, m_btnStore.name))
            {
                m_transStoreSection.gameObject.SetActive(true);
                m_transOwnedSection.gameObject.SetActive(false);                
            }
            else
            {
                m_transStoreSection.gameObject.SetActive(false);
                m_transOwnedSection.gameObject.SetActive(true);                
            }
        }
    }

    private void CallbackCloseBtnClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // Closing goes through the controller, not HideScreen, so the controller can track which
        // popup is shown.
        m_objPVPUIControllerHandle.HideCustomPopUp(ePopupType.MOD_STORE_POPUP);
    }

    private void CallbackPotencyBtnClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // A name that matches none of the three buttons leaves the previous potency in place.
        // Offers are still regenerated and redrawn.
        if (Globals.Equals(obj.name, m_btnPotency1.name))
        {
            m_eSelPotency = ePotency.POTENCY_1;
        }
        else if (Globals.Equals(obj.name, m_btnPotency2.name))
        {
            m_eSelPotency = ePotency.POTENCY_2;
        }
        else if (Globals.Equals(obj.name, m_btnPotency3.name))
        {
            m_eSelPotency = ePotency.POTENCY_3;
        }
        // Offers are regenerated without a reset, so switching potency does not reroll them. Only
        // the store tab is redrawn.
        ModSystem.Instance.GenerateMods(false,m_eSelPotency);
        UpdateStoreSection();
    }

    /// <summary>
    /// Callback For buy buttton
    /// </summary>
    private void CallbackBuyBtnClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // The button sits under container_bg inside the list item, so parent.parent is the item.
        // Its name's second '_'-separated part is the slot index.
        string[] sIndex = Globals.Split(obj.transform.parent.parent.name, '_');
        int iIndex = Globals.ConvertToInt(sIndex[1]);
        // STEEL costs are checked against the Steel balance and GOLD costs against Cash. A
        // currency that is neither fails the check and falls to the insufficient-funds path.
        if (
                    (eModCurrency.STEEL == ModSystem.Instance.m_listModSlotInfo[iIndex].m_eModCurrency && SecureData.UserData.Instance.Balance.Steel >= ModSystem.Instance.m_listModSlotInfo[iIndex].m_iModCost)
                    || (eModCurrency.GOLD == ModSystem.Instance.m_listModSlotInfo[iIndex].m_eModCurrency && SecureData.UserData.Instance.Balance.Cash >= ModSystem.Instance.m_listModSlotInfo[iIndex].m_iModCost)
            )
        {
            if (eModCurrency.STEEL == ModSystem.Instance.m_listModSlotInfo[iIndex].m_eModCurrency)
            {
                SecureData.UserData.Instance.Balance.SubtractSteel(ModSystem.Instance.m_listModSlotInfo[iIndex].m_iModCost);
            }
            else
            {
                SecureData.UserData.Instance.Balance.SubtractCash(ModSystem.Instance.m_listModSlotInfo[iIndex].m_iModCost);

                // The RGGameOfWhalesManager report happens only for gold purchases. It logs the
                // cost as a negative sink amount.
                if (true == RGGameOfWhalesManager.IsGameOfWhalesEnable)
                {
                    Dictionary<string, long> items = new Dictionary<string, long>();
                    items.Add("MODS_PURCHASE", -1);
                    items.Add("GOLD_COINS_SINK", -ModSystem.Instance.m_listModSlotInfo[iIndex].m_iModCost);
                    RGGameOfWhalesManager.Converting("MODS_PURCHASE", items);
                }
            }

            // The mod already in the selected slot is returned to the inventory as a one-quantity
            // card before being overwritten, so the player keeps it.
            if (eMods.NONE != ModSystem.Instance.m_arrPlayerSelMods[PVPRobotSelectionScreen.m_iSelModIndex].m_eMod)
            {
                GachaCard objGachaCard  = new GachaCard();
                objGachaCard.CardType   = eCardType.Mod;
                objGachaCard.Item       = ((int)ModSystem.Instance.m_arrPlayerSelMods[PVPRobotSelectionScreen.m_iSelModIndex].m_eMod).ToString();
                objGachaCard.SubItem    = ((int)ModSystem.Instance.m_arrPlayerSelMods[PVPRobotSelectionScreen.m_iSelModIndex].m_ePotency).ToString();
                objGachaCard.Qty        = 1;
                GachaInventoryData.Instance.AddGachaCard(objGachaCard);
            }

            // The analytics call runs after the balance was reduced, so the balance it sends is
            // the post-purchase amount. The gold and steel calls differ only in their code value
            // and the balance they send.
            if (Globals.Equals(ModSystem.Instance.m_listModSlotInfo[iIndex].m_eModCurrency, eModCurrency.GOLD))
            {
                Globals.SendRGA("Mod_Purchase",
                                "Prefight",
                                ModSystem.Instance.m_listModSlotInfo[iIndex].m_eMod.ToString(),
                                ModSystem.Instance.m_listModSlotInfo[iIndex].m_ePotency.ToString(), string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                "Sink",
                                "3",
                                ModSystem.Instance.m_listModSlotInfo[iIndex].m_iModCost.ToString(),
                                SecureData.UserData.Instance.Balance.Cash.ToString());
            }
            else if (Globals.Equals(ModSystem.Instance.m_listModSlotInfo[iIndex].m_eModCurrency, eModCurrency.STEEL))
            {
                Globals.SendRGA("Mod_Purchase",
                                "Prefight",
                                ModSystem.Instance.m_listModSlotInfo[iIndex].m_eMod.ToString(),
                                ModSystem.Instance.m_listModSlotInfo[iIndex].m_ePotency.ToString(), string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                "Sink",
                                "8",
                                ModSystem.Instance.m_listModSlotInfo[iIndex].m_iModCost.ToString(),
                                SecureData.UserData.Instance.Balance.Steel.ToString());
            }

            // The bought offer becomes the mod in the slot the robot selection screen has
            // selected. SaveSelectedMods then persists that choice.
            ModSystem.Instance.m_arrPlayerSelMods[PVPRobotSelectionScreen.m_iSelModIndex].m_eMod = ModSystem.Instance.m_listModSlotInfo[iIndex].m_eMod;
            ModSystem.Instance.m_arrPlayerSelMods[PVPRobotSelectionScreen.m_iSelModIndex].m_ePotency = ModSystem.Instance.m_listModSlotInfo[iIndex].m_ePotency;
            ModSystem.Instance.SaveSelectedMods();
            // Slot state is written back for the purchased offer's index only.
            ModSystem.Instance.UpdateModSlotInfoInPrefs(iIndex);

            // After a purchase, the popup closes and the robot screen's mods section and the
            // on-screen balances are refreshed.
            m_objPVPUIControllerHandle.HideCustomPopUp(ePopupType.MOD_STORE_POPUP);
            m_objPVPUIControllerHandle.m_objPVPRobotSelectionScreen.UpdateModsSection();
            m_objPVPUIControllerHandle.UpdateUserDataOnScreen();
        }
        else
        {
            if (Globals.Equals(ModSystem.Instance.m_listModSlotInfo[iIndex].m_eModCurrency, eModCurrency.STEEL))
            {
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("insufficient_funds_text"), delegate(IUIObject callBack)
                {
                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                    ClosePopUpMessage();
                });
            }
            else
            {
                // The shortfall sizes the cash ministore offer. For example, a cost of 50 with 20
                // cash gives 30. If the ministore cannot be shown for that amount, the plain
                // warning is used, the same one steel always gets.
                int iCashNeeded = ModSystem.Instance.m_listModSlotInfo[iIndex].m_iModCost - SecureData.UserData.Instance.Balance.Cash;
                if (CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, iCashNeeded))
                {
                    m_objPVPUIControllerHandle.SetMinistoreData(eStoreType.CASH, iCashNeeded, typeof(ModStorePopup).Name, ModSystem.Instance.m_listModSlotInfo[iIndex].m_eMod.ToString());
                    m_objPVPUIControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
                }
                else
                {
                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("insufficient_funds_text"), delegate(IUIObject callBack)
                    {
                        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                        ClosePopUpMessage();
                    });
                }
            }
        }
    }

    /// <summary>
    /// called when equip button is clicked
    /// </summary>
    private void CallbackEquipBtnClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // The index comes from the "mod_<index>" name given in UpdateOwnedSection, and
        // m_listGachaMods is read at that position.
        string[] sIndex = Globals.Split(obj.transform.parent.parent.name, '_');
        int iIndex = Globals.ConvertToInt(sIndex[1]);
        eMods eMod = (eMods)Globals.ConvertToInt(m_listGachaMods[iIndex].Item);
        ePotency ePot = (ePotency)Globals.ConvertToInt(m_listGachaMods[iIndex].SubItem);

        // As with buying, a mod already equipped in the slot goes back to the inventory before the
        // new one replaces it.
        if (eMods.NONE != ModSystem.Instance.m_arrPlayerSelMods[PVPRobotSelectionScreen.m_iSelModIndex].m_eMod)
        {
            GachaCard objGachaCard = new GachaCard();
            objGachaCard.CardType = eCardType.Mod;
            objGachaCard.Item = ((int)ModSystem.Instance.m_arrPlayerSelMods[PVPRobotSelectionScreen.m_iSelModIndex].m_eMod).ToString();
            objGachaCard.SubItem = ((int)ModSystem.Instance.m_arrPlayerSelMods[PVPRobotSelectionScreen.m_iSelModIndex].m_ePotency).ToString();
            objGachaCard.Qty = 1;
            GachaInventoryData.Instance.AddGachaCard(objGachaCard);
        }

        ModSystem.Instance.m_arrPlayerSelMods[PVPRobotSelectionScreen.m_iSelModIndex].m_eMod = eMod;
        ModSystem.Instance.m_arrPlayerSelMods[PVPRobotSelectionScreen.m_iSelModIndex].m_ePotency = ePot;
        ModSystem.Instance.SaveSelectedMods();

        // One copy is consumed from the card that was equipped, and the card is persisted through
        // UpdatePref. A quantity already at zero is left unchanged.
        if (m_listGachaMods[iIndex].Qty > 0)
        {
            GachaCard objGachaCard = m_listGachaMods[iIndex];
            objGachaCard.Qty = (ObscuredInt)((int)objGachaCard.Qty - 1);
            GachaInventoryData.Instance.UpdatePref(m_listGachaMods[iIndex]);
        }

        // A card whose quantity reaches zero is deleted from the inventory by type, mod and
        // potency.
        if (m_listGachaMods[iIndex].Qty <= 0)
        {
            GachaInventoryData.Instance.DeleteCardData(eCardType.Mod, m_listGachaMods[iIndex].Item, m_listGachaMods[iIndex].SubItem);
        }

        // Equipping spends no currency, so only the robot screen's mods section is refreshed, not
        // the user balances.
        m_objPVPUIControllerHandle.HideCustomPopUp(ePopupType.MOD_STORE_POPUP);
        m_objPVPUIControllerHandle.m_objPVPRobotSelectionScreen.UpdateModsSection();
    }

}
