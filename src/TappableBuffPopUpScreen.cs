/*
 * Runs a popup where the player equips or buys one of four tappable buffs, drawing on the scene's
 * UI controller, the gacha inventory and the user's boost slots. Start finds the one scene
 * controller that applies and the named child widgets, then wires the buttons. Each time the popup
 * is shown, every buff row is set to one of three states: an "equipped" label, an equip button
 * when the buff is owned, or a single cash or coin price button. The buy and equip buttons record
 * the chosen buff in m_ePurchasingBuff, and the confirmation callbacks read it from there. They
 * then charge the balance, write the buff into a boost slot, save the slots and hand control back
 * to whichever controller was found.
 */
using UnityEngine;
using ZalreLia;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

/// <summary>
/// Popup screen built on PopupMessageScreen, whose ShowPopUpMessage and ClosePopUpMessage give the
/// yes/no confirmation dialogs used by every purchase path.
/// </summary>
public class TappableBuffPopUpScreen : PopupMessageScreen {

	/// <summary>
	/// Root of the buff panel. It is hidden while a confirmation message is up and shown again when
	/// the buy is cancelled.
	/// </summary>
	Transform m_transTappableBuffPopUp;
	
	/// <summary>
	/// Background container for each buff row. Every button and text of a row is searched for under
	/// its own container.
	/// </summary>
	Transform m_transBG_FULL_HEALTH;
	Transform m_transBG_FULL_BATTLEGUAGE;
	Transform m_transBG_DOUBLE_DAMAGE;
	Transform m_transBG_FULL_DEFENSE;
	
	/// <summary>
	/// Cash price buttons. For a buff that is not owned, at most one of its cash or coin button is
	/// switched on by the ShowPrice methods.
	/// </summary>
	UIButton m_objCashBtn_FULL_HEALTH = null;
	UIButton m_objCashBtn_FULL_BATTLEGUAGE = null;
	UIButton m_objCashBtn_DOUBLE_DAMAGE = null;
	UIButton m_objCashBtn_FULL_DEFENSE = null;


	/// <summary>
	/// Coin price buttons. One is shown only when the buff's cash price is not positive and its
	/// coin price is.
	/// </summary>
	UIButton m_objCoinBtn_FULL_HEALTH = null;
	UIButton m_objCoinBtn_FULL_BATTLEGUAGE = null;
	UIButton m_objCoinBtn_DOUBLE_DAMAGE = null;
	UIButton m_objCoinBtn_FULL_DEFENSE = null;

	/// <summary>
	/// Equip buttons. They are visible only when the buff is in the gacha inventory and not already
	/// equipped.
	/// </summary>
	UIButton m_objEquipBtn_FULL_HEALTH = null;
    UIButton m_objEquipBtn_FULL_BATTLEGUAGE = null;
    UIButton m_objEquipBtn_DOUBLE_DAMAGE = null;
    UIButton m_objEquipBtn_FULL_DEFENSE = null;

	/// <summary>
	/// Price labels that sit under the matching cash buttons as a child named "Price".
	/// </summary>
	SpriteText m_txtCashValue_FULL_HEALTH = null;
	SpriteText m_txtCashValue_FULL_BATTLEGUAGE = null;
	SpriteText m_txtCashValue_DOUBLE_DAMAGE = null;
	SpriteText m_txtCashValue_FULL_DEFENSE = null;

	/// <summary>
	/// Price labels that sit under the matching coin buttons as a child named "Price".
	/// </summary>
	SpriteText m_txtCoinValue_FULL_HEALTH = null;
	SpriteText m_txtCoinValue_FULL_BATTLEGUAGE = null;
	SpriteText m_txtCoinValue_DOUBLE_DAMAGE = null;
	SpriteText m_txtCoinValue_FULL_DEFENSE = null;

	/// <summary>
	/// Per-row "equipped" label. ShowEquippedStatus turns it on and ShowPrice turns it off.
	/// </summary>
	SpriteText m_txtEquipStatus_FULL_HEALTH = null;
	SpriteText m_txtEquipStatus_FULL_BATTLEGUAGE = null;
	SpriteText m_txtEquipStatus_DOUBLE_DAMAGE = null;
	SpriteText m_txtEquipStatus_FULL_DEFENSE = null;

    /// <summary>
    /// Description texts. InitScreen fills only the DOUBLE_DAMAGE and FULL_DEFENSE ones.
    /// </summary>
    SpriteText m_txtDesc_FULL_HEALTH = null;
    SpriteText m_txtDesc_FULL_BATTLEGUAGE = null;
    SpriteText m_txtDesc_DOUBLE_DAMAGE = null;
    SpriteText m_txtDesc_FULL_DEFENSE = null;
	
	/// <summary>
	/// Close button. Update also hands it to the close callback, because that callback acts only on
	/// an object with this button's name.
	/// </summary>
	UIButton m_objTappableBuffCloseButton = null;

    SpriteText m_tappable_buff_header_text;

    /// <summary>
    /// Buff picked by the last buy or equip click. It stays set until a confirm, cancel or
    /// no-connection callback sets it back to INVALID.
    /// </summary>
    eTappableBuff m_ePurchasingBuff = eTappableBuff.INVALID;

	/// <summary>
	/// Scene controllers. GetAllHandler sets at most one of them, and each callback branches on
	/// whichever is not null.
	/// </summary>
	MainController m_objMainController = null;
    InGameController m_objIGController = null;
    TagUIController m_objTagUIController = null;
    LiveEventsUIController m_objLiveEventsController = null;
    PVPUIController m_objPVPUIController = null;

    /// <summary>
    /// Boost slot used in tag mode. SetBuffIndex must store it before a buy or equip happens in
    /// that mode.
    /// </summary>
    private int m_BuffIndex = 0;
    /// <summary>
    /// Mirrors ShowScreen and HideScreen so the Escape key only closes the popup while it is up.
    /// </summary>
    private bool isOnScreen = false;
	
	/// <summary>
	/// GetAllHandler must run before InitScreen, because InitScreen dereferences the buttons and
	/// texts that GetAllHandler looks up.
	/// </summary>
	void Start () {
		base.Start();

        if (Debug.isDebugBuild)
			Debug.Log("Tappable Buff Screen Start Called");

        GetAllHandler();
        InitScreen();
	}

    void Update()
    {
        // Escape acts like the close button, except in the live events scene and only while the
        // popup is on screen.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
			
			if (m_objTappableBuffCloseButton != null && isOnScreen && Application.loadedLevelName != "LiveEventsScene")
            {
                // The close button itself is passed in so the name check inside the callback
                // passes.
                CallBackCloseTappableBuffScreen(m_objTappableBuffCloseButton);
            }
        }
    }

	/// <summary>
	/// Finds the controller for the loaded scene, then caches every widget of the four rows by
	/// fixed child names. Renaming a child in the prefab means changing the matching string here.
	/// </summary>
	public void GetAllHandler ()
	{
        // The scene name picks the controller. Any scene not listed falls back to the
        // "ingame_menu" object and its InGameController.
        if (Application.loadedLevelName == "Menu3Dscene")
		{
			GameObject m_objMainControllerGO = GameObject.Find("MainUIController");
			// GameObject.Find returns null when no object has that name. In that case the
			// controller stays null and the later callbacks skip it.
			if (m_objMainControllerGO != null)
				m_objMainController = m_objMainControllerGO.GetComponent<MainController>();
		}
        else if (Application.loadedLevelName == "TagTeamScene")
        {
            GameObject m_TagObject = GameObject.Find("TagUIController");
            if (m_TagObject != null)
                m_objTagUIController = m_TagObject.GetComponent<TagUIController>();
        }
        else if(Application.loadedLevelName == "LiveEventsScene"){
            GameObject m_LEObject = GameObject.Find("LiveEventsUIController");
            if (m_LEObject != null)
                m_objLiveEventsController = m_LEObject.GetComponent<LiveEventsUIController>();
        }
        else if (Application.loadedLevelName == "PVPScene")
        {
            GameObject m_PVPObject = GameObject.Find("PVPUIController");
            if (m_PVPObject != null)
                m_objPVPUIController = m_PVPObject.GetComponent<PVPUIController>();
        }
        
        else
        {

            GameObject m_objIngameMenu = GameObject.Find("ingame_menu");
            if (m_objIngameMenu != null)
                m_objIGController = m_objIngameMenu.GetComponent<InGameController>();
        }

        // The row containers are searched under the panel root, and the buttons under their row
        // container.
        m_transTappableBuffPopUp = Utility.FindTransform(transform, "tappableBuffPopUp");

        m_transBG_FULL_HEALTH = Utility.FindTransform(m_transTappableBuffPopUp, "bg_FULL_HEALTH");
        m_transBG_FULL_BATTLEGUAGE = Utility.FindTransform(m_transTappableBuffPopUp, "bg_FULL_BATTLEGUAGE");
        m_transBG_DOUBLE_DAMAGE = Utility.FindTransform(m_transTappableBuffPopUp, "bg_DOUBLE_DAMAGE");
        m_transBG_FULL_DEFENSE = Utility.FindTransform(m_transTappableBuffPopUp, "bg_FULL_DEFENSE");

        m_objCashBtn_FULL_HEALTH = Utility.FindTransform(m_transBG_FULL_HEALTH, "cash_btn_FULL_HEALTH").GetComponent<UIButton>();
        m_objCashBtn_FULL_BATTLEGUAGE = Utility.FindTransform(m_transBG_FULL_BATTLEGUAGE, "cash_btn_FULL_BATTLEGUAGE").GetComponent<UIButton>();
        m_objCashBtn_DOUBLE_DAMAGE = Utility.FindTransform(m_transBG_DOUBLE_DAMAGE, "cash_btn_DOUBLE_DAMAGE").GetComponent<UIButton>();
        m_objCashBtn_FULL_DEFENSE = Utility.FindTransform(m_transBG_FULL_DEFENSE, "cash_btn_FULL_DEFENSE").GetComponent<UIButton>();

        // Each price label is looked up under its button, so the buttons must be found first.
        m_txtCashValue_FULL_HEALTH = Utility.FindTransform(m_objCashBtn_FULL_HEALTH.transform, "Price").GetComponent<SpriteText>();
        m_txtCashValue_FULL_BATTLEGUAGE = Utility.FindTransform(m_objCashBtn_FULL_BATTLEGUAGE.transform, "Price").GetComponent<SpriteText>();
        m_txtCashValue_DOUBLE_DAMAGE = Utility.FindTransform(m_objCashBtn_DOUBLE_DAMAGE.transform, "Price").GetComponent<SpriteText>();
        m_txtCashValue_FULL_DEFENSE = Utility.FindTransform(m_objCashBtn_FULL_DEFENSE.transform, "Price").GetComponent<SpriteText>();

        m_objCoinBtn_FULL_HEALTH = Utility.FindTransform(m_transBG_FULL_HEALTH, "coin_btn_FULL_HEALTH").GetComponent<UIButton>();
        m_objCoinBtn_FULL_BATTLEGUAGE = Utility.FindTransform(m_transBG_FULL_BATTLEGUAGE, "coin_btn_FULL_BATTLEGUAGE").GetComponent<UIButton>();
        m_objCoinBtn_DOUBLE_DAMAGE = Utility.FindTransform(m_transBG_DOUBLE_DAMAGE, "coin_btn_DOUBLE_DAMAGE").GetComponent<UIButton>();
        m_objCoinBtn_FULL_DEFENSE = Utility.FindTransform(m_transBG_FULL_DEFENSE, "coin_btn_FULL_DEFENSE").GetComponent<UIButton>();

        m_txtCoinValue_FULL_HEALTH = Utility.FindTransform(m_objCoinBtn_FULL_HEALTH.transform, "Price").GetComponent<SpriteText>();
        m_txtCoinValue_FULL_BATTLEGUAGE = Utility.FindTransform(m_objCoinBtn_FULL_BATTLEGUAGE.transform, "Price").GetComponent<SpriteText>();
        m_txtCoinValue_DOUBLE_DAMAGE = Utility.FindTransform(m_objCoinBtn_DOUBLE_DAMAGE.transform, "Price").GetComponent<SpriteText>();
        m_txtCoinValue_FULL_DEFENSE = Utility.FindTransform(m_objCoinBtn_FULL_DEFENSE.transform, "Price").GetComponent<SpriteText>();

        // Every row names its label "equipped_status", so the search has to be scoped to that
        // row's container to get the right one.
        m_txtEquipStatus_FULL_HEALTH = Utility.FindTransform(m_transBG_FULL_HEALTH, "equipped_status").GetComponent<SpriteText>();
        m_txtEquipStatus_FULL_BATTLEGUAGE = Utility.FindTransform(m_transBG_FULL_BATTLEGUAGE, "equipped_status").GetComponent<SpriteText>();
        m_txtEquipStatus_DOUBLE_DAMAGE = Utility.FindTransform(m_transBG_DOUBLE_DAMAGE, "equipped_status").GetComponent<SpriteText>();
        m_txtEquipStatus_FULL_DEFENSE = Utility.FindTransform(m_transBG_FULL_DEFENSE, "equipped_status").GetComponent<SpriteText>();

        m_txtDesc_FULL_HEALTH = Utility.FindTransform(m_transBG_FULL_HEALTH, "desc_text_FULL_HEALTH").GetComponent<SpriteText>();
        m_txtDesc_FULL_BATTLEGUAGE = Utility.FindTransform(m_transBG_FULL_BATTLEGUAGE, "desc_text_FULL_BATTLEGUAGE").GetComponent<SpriteText>();
        m_txtDesc_DOUBLE_DAMAGE = Utility.FindTransform(m_transBG_DOUBLE_DAMAGE, "desc_text_DOUBLE_DAMAGE").GetComponent<SpriteText>();
        m_txtDesc_FULL_DEFENSE = Utility.FindTransform(m_transBG_FULL_DEFENSE, "desc_text_FULL_DEFENSE").GetComponent<SpriteText>();
        
        m_objEquipBtn_FULL_HEALTH = Utility.FindTransform(m_transBG_FULL_HEALTH, "Equip_Btn_FULL_HEALTH").GetComponent<UIButton>();
        m_objEquipBtn_FULL_BATTLEGUAGE = Utility.FindTransform(m_transBG_FULL_BATTLEGUAGE, "Equip_Btn_FULL_BATTLEGUAGE").GetComponent<UIButton>();
        m_objEquipBtn_DOUBLE_DAMAGE = Utility.FindTransform(m_transBG_DOUBLE_DAMAGE, "Equip_Btn_DOUBLE_DAMAGE").GetComponent<UIButton>();
        m_objEquipBtn_FULL_DEFENSE = Utility.FindTransform(m_transBG_FULL_DEFENSE, "Equip_Btn_FULL_DEFENSE").GetComponent<UIButton>();


        // The close button and the header are searched from this screen's own transform rather
        // than from the panel root.
        m_objTappableBuffCloseButton = Utility.FindTransform(transform, "popup_close_btn").GetComponent<UIButton>();

        m_tappable_buff_header_text = Utility.FindTransform(transform, "tappable_buff_header").GetComponent<SpriteText>();

	}

	/// <summary>
	/// Wires the button delegates and fills the static texts. ShowTappableBuffPopUp calls it again
	/// every time the popup opens, so the texts follow the current buff data.
	/// </summary>
	public void InitScreen ()
	{

        // All cash buttons share one handler, and so do all coin and all equip buttons. Each
        // handler tells the buffs apart by the name of the clicked object.
        m_objTappableBuffCloseButton.SetValueChangedDelegate(CallBackCloseTappableBuffScreen);

        m_objCashBtn_FULL_HEALTH.SetValueChangedDelegate(CallBackPurchaseByCashButtonClicked);
        m_objCashBtn_FULL_BATTLEGUAGE.SetValueChangedDelegate(CallBackPurchaseByCashButtonClicked);
        m_objCashBtn_DOUBLE_DAMAGE.SetValueChangedDelegate(CallBackPurchaseByCashButtonClicked);
        m_objCashBtn_FULL_DEFENSE.SetValueChangedDelegate(CallBackPurchaseByCashButtonClicked);


        m_objCoinBtn_FULL_HEALTH.SetValueChangedDelegate(CallBackPurchaseByCoinsButtonClicked);
        m_objCoinBtn_FULL_BATTLEGUAGE.SetValueChangedDelegate(CallBackPurchaseByCoinsButtonClicked);
        m_objCoinBtn_DOUBLE_DAMAGE.SetValueChangedDelegate(CallBackPurchaseByCoinsButtonClicked);
        m_objCoinBtn_FULL_DEFENSE.SetValueChangedDelegate(CallBackPurchaseByCoinsButtonClicked);

        m_objEquipBtn_FULL_HEALTH.SetValueChangedDelegate(CallBackEquipBuff);
        m_objEquipBtn_FULL_BATTLEGUAGE.SetValueChangedDelegate(CallBackEquipBuff);
        m_objEquipBtn_DOUBLE_DAMAGE.SetValueChangedDelegate(CallBackEquipBuff);
        m_objEquipBtn_FULL_DEFENSE.SetValueChangedDelegate(CallBackEquipBuff);


        // The label text is the localized "status_equipped" entry. Whether it is visible is
        // decided later by UpdateTagPopup.
        m_txtEquipStatus_FULL_HEALTH.Text = GetValueText("status_equipped");
        m_txtEquipStatus_FULL_BATTLEGUAGE.Text = GetValueText("status_equipped");
        m_txtEquipStatus_DOUBLE_DAMAGE.Text = GetValueText("status_equipped");
        m_txtEquipStatus_FULL_DEFENSE.Text = GetValueText("status_equipped");


        // The localized description is used as a format string whose placeholder gets the buff's
        // BuffActiveDuration. For example, a duration of 10 replaces "{0}" with "10".
        m_txtDesc_DOUBLE_DAMAGE.Text = string.Format(GetValueText("desc_text_DOUBLE_DAMAGE"), TappableBuffsData.Instance.GetTappableBuffData(eTappableBuff.DOUBLE_DAMAGE).BuffActiveDuration.ToString());
        m_txtDesc_FULL_DEFENSE.Text = string.Format(GetValueText("desc_text_FULL_DEFENSE"), TappableBuffsData.Instance.GetTappableBuffData(eTappableBuff.FULL_DEFENSE).BuffActiveDuration.ToString());

	}

    /// <summary>
    /// Picks how many boost slots count as equipped. The tag scene checks every slot, the normal,
    /// live events and PVP scenes check only slot 0, and the in-game menu decides by
    /// Globals.isTagMode.
    /// </summary>
    public void UpdateBuffStatusInPopUp()
    {
        if (m_objTagUIController != null) // In Tag
        {

            // Only the tag scene sets the header text here.
            m_tappable_buff_header_text.Text = GetValueText("tappable_buff_header_text");
            UpdateTagPopup(true);
        }
        else if (m_objMainController != null) // In Normal Fight
        {
            UpdateTagPopup(false);
        }
        else if (m_objLiveEventsController != null) // In Live Events
        {
            UpdateTagPopup(false);
        }
        else if (m_objPVPUIController != null) // In PVP
        {
            UpdateTagPopup(false);
        }
        else if (m_objIGController != null) // In IG
        {
            if (Globals.isTagMode)
            {

                for (int i = 0; i < SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts.Length; i++)
                {
                    UpdateTagPopup(true);
                }

            }
            else
            {
                UpdateTagPopup(false);
            }
        }
    }

    /// <summary>
    /// Goes through buff values 0 to 3 and gives each matching row either its equipped view or its
    /// price/equip view. The argument is passed on to IsBuffEquipped to choose between checking all
    /// slots or only slot 0.
    /// </summary>
    private void UpdateTagPopup(bool isInTag)
    {
        for (int i = 0; i < 4; i++)
        {
            // A value cast from 0 to 3 that matches none of the four cases leaves the UI
            // unchanged.
            if (IsBuffEquipped((eTappableBuff)i,isInTag))
            {
                switch ((eTappableBuff)i)
                {
                    case eTappableBuff.FULL_HEALTH:
                        ShowEquippedStatus_FULL_HEALTH();
                        break;

                    case eTappableBuff.FULL_BATTLEGUAGE:
                        ShowEquippedStatus_FULL_BATTLEGUAGE();
                        break;

                    case eTappableBuff.DOUBLE_DAMAGE:
                        ShowEquippedStatus_DOUBLE_DAMAGE();
                        break;

                    case eTappableBuff.FULL_DEFENSE:
                        ShowEquippedStatus_FULL_DEFENSE();
                        break;
                }
            }
            else
            {
                switch ((eTappableBuff)i)
                {
                    case eTappableBuff.FULL_HEALTH:
                        ShowPrice_FULL_HEALTH();
                        break;

                    case eTappableBuff.FULL_BATTLEGUAGE:
                        ShowPrice_FULL_BATTLEGUAGE();
                        break;

                    case eTappableBuff.DOUBLE_DAMAGE:
                        ShowPrice_DOUBLE_DAMAGE();
                        break;

                    case eTappableBuff.FULL_DEFENSE:
                        ShowPrice_FULL_DEFENSE();
                        break;
                }
            }
        }
    }


    /// <summary>
    /// Stores the slot index that the purchase and equip paths use while Globals.isTagMode is true.
    /// It has no effect outside tag mode.
    /// </summary>
    public void SetBuffIndex(int index)
    {
        m_BuffIndex = index;
    }
	
	
	#region SHOW AND HIDE .. 
	
	/// <summary>
	/// The rows are refreshed before the object is activated, so the first visible frame already
	/// shows the right buttons.
	/// </summary>
	public void ShowScreen(){
		ShowTappableBuffPopUp();
		gameObject.SetActive(true);
        isOnScreen = true;
	}
	
	/// <summary>
	/// Clears the global custom-popup flag, hides the panel and the whole screen, and turns off the
	/// Escape handling in Update.
	/// </summary>
	public void HideScreen(){
        Globals.bIsCustomPopUpActive = false;
		HideTappableBuffPopUp();
		gameObject.SetActive(false);
         isOnScreen = false;
	}	
	
	/// <summary>
	/// Rebuilds the texts and row states, then shows the panel. Cancel paths call it to bring the
	/// panel back after a confirmation message closes.
	/// </summary>
	void ShowTappableBuffPopUp(){

        InitScreen();
        UpdateBuffStatusInPopUp();
		m_transTappableBuffPopUp.gameObject.SetActive(true);
	}
	
	void HideTappableBuffPopUp(){
		m_transTappableBuffPopUp.gameObject.SetActive(false);
	}
	
	#endregion

    #region SET PRICE

    /// <summary>
    /// Starts by hiding the equipped label and equip button. An owned buff then shows only its
    /// equip button. An unowned buff shows its cash price if that is positive, or else its coin
    /// price. For example, Cash 0 and Coins 500 shows the coin button with "500". If both prices
    /// are 0, neither price button is changed here, so it keeps whatever state it had before.
    /// </summary>
    void ShowPrice_FULL_HEALTH()
    {
        m_txtEquipStatus_FULL_HEALTH.gameObject.SetActive(false);
        m_objEquipBtn_FULL_HEALTH.gameObject.SetActive(false);

        if (!IsBuffPresentInInventory(eTappableBuff.FULL_HEALTH))
        {
            // The buff data is fetched once per field. Both prices come from the same BuffPrice
            // record.
            int cash = TappableBuffsData.Instance.GetTappableBuffData(eTappableBuff.FULL_HEALTH).BuffPrice.Cash;
            int coin = TappableBuffsData.Instance.GetTappableBuffData(eTappableBuff.FULL_HEALTH).BuffPrice.Coins;

            if (cash > 0)
            {
                m_objCashBtn_FULL_HEALTH.gameObject.SetActive(true);
                m_objCoinBtn_FULL_HEALTH.gameObject.SetActive(false);
                m_txtCashValue_FULL_HEALTH.Text = cash.ToString();
            }
            else if (coin > 0)
            {
                m_objCashBtn_FULL_HEALTH.gameObject.SetActive(false);
                m_objCoinBtn_FULL_HEALTH.gameObject.SetActive(true);
                m_txtCoinValue_FULL_HEALTH.Text = coin.ToString();
            }
        }
        else
        {
            m_objEquipBtn_FULL_HEALTH.gameObject.SetActive(true);
            m_objCashBtn_FULL_HEALTH.gameObject.SetActive(false);
            m_objCoinBtn_FULL_HEALTH.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same rules as the FULL_HEALTH row, applied to the FULL_BATTLEGUAGE widgets. In debug builds
    /// it also logs both prices.
    /// </summary>
    void ShowPrice_FULL_BATTLEGUAGE()
    {
        m_txtEquipStatus_FULL_BATTLEGUAGE.gameObject.SetActive(false);
        m_objEquipBtn_FULL_BATTLEGUAGE.gameObject.SetActive(false);

        if (!IsBuffPresentInInventory(eTappableBuff.FULL_BATTLEGUAGE))
        {
            int cash = TappableBuffsData.Instance.GetTappableBuffData(eTappableBuff.FULL_BATTLEGUAGE).BuffPrice.Cash;
            int coin = TappableBuffsData.Instance.GetTappableBuffData(eTappableBuff.FULL_BATTLEGUAGE).BuffPrice.Coins;

			if(Debug.isDebugBuild)
				Debug.Log(cash + " " + coin);

            if (cash > 0)
            {
                m_objCashBtn_FULL_BATTLEGUAGE.gameObject.SetActive(true);
                m_objCoinBtn_FULL_BATTLEGUAGE.gameObject.SetActive(false);
                m_txtCashValue_FULL_BATTLEGUAGE.Text = cash.ToString();
            }
            else if (coin > 0)
            {
                m_objCashBtn_FULL_BATTLEGUAGE.gameObject.SetActive(false);
                m_objCoinBtn_FULL_BATTLEGUAGE.gameObject.SetActive(true);

				if(Debug.isDebugBuild)
					Debug.Log(cash + " " + coin);
                m_txtCoinValue_FULL_BATTLEGUAGE.Text = coin.ToString();
            }
        }
        else
        {
            m_objCashBtn_FULL_BATTLEGUAGE.gameObject.SetActive(false);
            m_objCoinBtn_FULL_BATTLEGUAGE.gameObject.SetActive(false);
            m_objEquipBtn_FULL_BATTLEGUAGE.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same rules as the FULL_HEALTH row, applied to the DOUBLE_DAMAGE widgets. Cash is checked
    /// first, coins only when cash is not positive.
    /// </summary>
    void ShowPrice_DOUBLE_DAMAGE()
    {
        m_txtEquipStatus_DOUBLE_DAMAGE.gameObject.SetActive(false);
        m_objEquipBtn_DOUBLE_DAMAGE.gameObject.SetActive(false);

        if (!IsBuffPresentInInventory(eTappableBuff.DOUBLE_DAMAGE))
        {
            int cash = TappableBuffsData.Instance.GetTappableBuffData(eTappableBuff.DOUBLE_DAMAGE).BuffPrice.Cash;
            int coin = TappableBuffsData.Instance.GetTappableBuffData(eTappableBuff.DOUBLE_DAMAGE).BuffPrice.Coins;

            if (cash > 0)
            {
                m_objCashBtn_DOUBLE_DAMAGE.gameObject.SetActive(true);
                m_objCoinBtn_DOUBLE_DAMAGE.gameObject.SetActive(false);
                m_txtCashValue_DOUBLE_DAMAGE.Text = cash.ToString();
            }
            else if (coin > 0)
            {
                m_objCashBtn_DOUBLE_DAMAGE.gameObject.SetActive(false);
                m_objCoinBtn_DOUBLE_DAMAGE.gameObject.SetActive(true);
                m_txtCoinValue_DOUBLE_DAMAGE.Text = coin.ToString();
            }
        }
        else
        {
            m_objCashBtn_DOUBLE_DAMAGE.gameObject.SetActive(false);
            m_objCoinBtn_DOUBLE_DAMAGE.gameObject.SetActive(false);
            m_objEquipBtn_DOUBLE_DAMAGE.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same rules as the FULL_HEALTH row, applied to the FULL_DEFENSE widgets. An owned buff gets
    /// the equip button instead of a price.
    /// </summary>
    void ShowPrice_FULL_DEFENSE()
    {
        m_txtEquipStatus_FULL_DEFENSE.gameObject.SetActive(false);
        m_objEquipBtn_FULL_DEFENSE.gameObject.SetActive(false);

        if (!IsBuffPresentInInventory(eTappableBuff.FULL_DEFENSE))
        {
            int cash = TappableBuffsData.Instance.GetTappableBuffData(eTappableBuff.FULL_DEFENSE).BuffPrice.Cash;
            int coin = TappableBuffsData.Instance.GetTappableBuffData(eTappableBuff.FULL_DEFENSE).BuffPrice.Coins;

            if (cash > 0)
            {
                m_objCashBtn_FULL_DEFENSE.gameObject.SetActive(true);
                m_objCoinBtn_FULL_DEFENSE.gameObject.SetActive(false);
                m_txtCashValue_FULL_DEFENSE.Text = cash.ToString();
            }
            else if (coin > 0)
            {
                m_objCashBtn_FULL_DEFENSE.gameObject.SetActive(false);
                m_objCoinBtn_FULL_DEFENSE.gameObject.SetActive(true);
                m_txtCoinValue_FULL_DEFENSE.Text = coin.ToString();
            }
        }
        else
        {
            m_objCashBtn_FULL_DEFENSE.gameObject.SetActive(false);
            m_objCoinBtn_FULL_DEFENSE.gameObject.SetActive(false);
            m_objEquipBtn_FULL_DEFENSE.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// For an equipped buff only the label is visible, so it can be neither bought nor equipped
    /// again from this row.
    /// </summary>
    void ShowEquippedStatus_FULL_HEALTH()
    {
        m_txtEquipStatus_FULL_HEALTH.gameObject.SetActive(true);
        m_objCashBtn_FULL_HEALTH.gameObject.SetActive(false);
        m_objCoinBtn_FULL_HEALTH.gameObject.SetActive(false);
        m_objEquipBtn_FULL_HEALTH.gameObject.SetActive(false);
    }

    void ShowEquippedStatus_FULL_BATTLEGUAGE()
    {
        m_txtEquipStatus_FULL_BATTLEGUAGE.gameObject.SetActive(true);
        m_objCashBtn_FULL_BATTLEGUAGE.gameObject.SetActive(false);
        m_objCoinBtn_FULL_BATTLEGUAGE.gameObject.SetActive(false);
        m_objEquipBtn_FULL_BATTLEGUAGE.gameObject.SetActive(false);
    }

    void ShowEquippedStatus_DOUBLE_DAMAGE()
    {
        m_txtEquipStatus_DOUBLE_DAMAGE.gameObject.SetActive(true);
        m_objCashBtn_DOUBLE_DAMAGE.gameObject.SetActive(false);
        m_objCoinBtn_DOUBLE_DAMAGE.gameObject.SetActive(false);
        m_objEquipBtn_DOUBLE_DAMAGE.gameObject.SetActive(false);
    }

    void ShowEquippedStatus_FULL_DEFENSE()
    {
        m_txtEquipStatus_FULL_DEFENSE.gameObject.SetActive(true);
        m_objCashBtn_FULL_DEFENSE.gameObject.SetActive(false);
        m_objCoinBtn_FULL_DEFENSE.gameObject.SetActive(false);
        m_objEquipBtn_FULL_DEFENSE.gameObject.SetActive(false);
    }

    #endregion


    #region CALL BACK HANDLERS .. 

    /// <summary>
    /// Acts only when the clicked object has the close button's name. A pending reward-restart
    /// takes priority over everything else.
    /// </summary>
    void CallBackCloseTappableBuffScreen(IUIObject obj)
    {
        if (obj.name == m_objTappableBuffCloseButton.name)
        {
            BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

			// The restart flag is cleared before use so it fires only once. Only the main
			// controller gets the restart callback.
			if(Globals.gIsRewardRestartPress)
			{
                Globals.gIsRewardRestartPress = false;
				
				if(m_objMainController != null)
				{
					m_objMainController.CallbackFromTapblebuffOnRestrtFight();
				}
			}
            else if (m_objIGController != null)
            {
                m_objIGController.HideInGameCustomPopUp(eInGameCustomPopUp.TAPPABLE_BUFF);
                m_objIGController.ReloadLevelFromBuffPopUp();
            }
            else if (m_objLiveEventsController != null)
            {
                m_objLiveEventsController.HideCustomPopUp(ePopupType.TAPPABLE_BUFF);
            }
            else if (m_objPVPUIController != null)
            {
                m_objPVPUIController.HideCustomPopUp(ePopupType.TAPPABLE_BUFF);
            }
			else
			{
           		// Reached when there is no in-game, live events or PVP controller. This covers the
           		// main controller without a pending restart and the tag scene.
           		HideScreen();
			}
        }
    }

    /// <summary>
    /// Maps the clicked cash button to a buff, then checks the target slot and the cash balance
    /// before asking for confirmation. If no name matches, the last chosen buff is kept.
    /// </summary>
    void CallBackPurchaseByCashButtonClicked(IUIObject obj)
    {
        if (obj.name == m_objCashBtn_FULL_HEALTH.transform.name)
        {
            m_ePurchasingBuff = eTappableBuff.FULL_HEALTH;
        }
        else if (obj.name == m_objCashBtn_FULL_BATTLEGUAGE.transform.name)
        {
            m_ePurchasingBuff = eTappableBuff.FULL_BATTLEGUAGE;
        }
        else if (obj.name == m_objCashBtn_DOUBLE_DAMAGE.transform.name)
        {
            m_ePurchasingBuff = eTappableBuff.DOUBLE_DAMAGE;
        }
        else if (obj.name == m_objCashBtn_FULL_DEFENSE.transform.name)
        {
            m_ePurchasingBuff = eTappableBuff.FULL_DEFENSE;
        }

        if (Debug.isDebugBuild)
        {
            Debug.Log("Purchase Button Clicked for " + m_ePurchasingBuff.ToString());
        }

        int buffPosition = 0;

        // In tag mode the purchase goes to the slot set by SetBuffIndex. Otherwise it always goes
        // to slot 0.
        if (Globals.isTagMode)
        {
            buffPosition = m_BuffIndex;
        }
        else
        {
            buffPosition = 0;
        }

        // Empty slot: the balance check decides between a buy confirmation and a "not enough"
        // message. For example, cash 120 against a price of 100 passes because the test is >=.
        if (SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition] == eTappableBuff.INVALID)
        {
            if (SecureData.UserData.Instance.Balance.Cash >= TappableBuffsData.Instance.GetTappableBuffData(m_ePurchasingBuff).BuffPrice.Cash)
            {
                HideTappableBuffPopUp();
                ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, GetValueText("purchase_confirmation_title"), GetValueText("purchasequestion_text"),
                    CallBackPurchaseBuffByCash);
            }
            else
            {
                HideTappableBuffPopUp();
                // The live events scene gets an OK-only message that brings the buff panel back.
                // Other scenes get a yes/no that can lead to the store through
                // CallBackGetMoreCash.
                if (Application.loadedLevelName == "LiveEventsScene")
                {
                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("insufficient_funds_text"), (callback) =>
                        {
                            ClosePopUpMessage();
                            BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                            ClosePopUpMessage();
                            ShowTappableBuffPopUp();

                        });
                }
                else
                {
                    ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("insufficientcash_text"),
                CallBackGetMoreCash);
                }
            }
        }
        else
        {
            // Slot already filled: the same balance check runs with a "replace" question. Choosing
            // the buff that is already in the slot does nothing and shows no popup.
            if (m_ePurchasingBuff != SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition])
            {
                if (SecureData.UserData.Instance.Balance.Cash >= TappableBuffsData.Instance.GetTappableBuffData(m_ePurchasingBuff).BuffPrice.Cash)
                {
                    HideTappableBuffPopUp();
                    ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, GetValueText("purchasequestion_text"), GetValueText("buffpurchasequestion_text"),
                        CallBackPurchaseBuffByCash);
                }
                else
                {
                    HideTappableBuffPopUp();
                    if (Application.loadedLevelName == "LiveEventsScene")
                    {
                        ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("insufficient_funds_text"), (callback) =>
                        {
                            ClosePopUpMessage();
                            BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                            ClosePopUpMessage();
                            ShowTappableBuffPopUp();

                        });
                    }
                    else
                    {
                        ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, GetValueText("purchasequestion_text"), GetValueText("insufficientcash_text"),
                    CallBackGetMoreCash);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Coin version of the cash click handler. It uses the coin balance and coin price, confirms
    /// through CallBackPurchaseBuffByCoins and sends shortfalls to CallBackGetMoreCoins in every
    /// scene.
    /// </summary>
    void CallBackPurchaseByCoinsButtonClicked(IUIObject obj)
    {

        if (obj.name == m_objCoinBtn_FULL_HEALTH.transform.name)
        {
            m_ePurchasingBuff = eTappableBuff.FULL_HEALTH;
        }
        else if (obj.name == m_objCoinBtn_FULL_BATTLEGUAGE.transform.name)
        {
            m_ePurchasingBuff = eTappableBuff.FULL_BATTLEGUAGE;
        }
        else if (obj.name == m_objCoinBtn_DOUBLE_DAMAGE.transform.name)
        {
            m_ePurchasingBuff = eTappableBuff.DOUBLE_DAMAGE;
        }
        else if (obj.name == m_objCoinBtn_FULL_DEFENSE.transform.name)
        {
            m_ePurchasingBuff = eTappableBuff.FULL_DEFENSE;
        }

        if (Debug.isDebugBuild)
        {
            Debug.Log("Purchase Button Clicked for " + m_ePurchasingBuff.ToString());
        }

        int buffPosition = 0;

        if (Globals.isTagMode)
        {
            buffPosition = m_BuffIndex;
        }
        else
        {
            buffPosition = 0;
        }

        // Empty slot path. The comparison is >=, so a balance equal to the price is enough.
        if (SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition] == eTappableBuff.INVALID)
        {
            if (SecureData.UserData.Instance.Balance.Coins >= TappableBuffsData.Instance.GetTappableBuffData(m_ePurchasingBuff).BuffPrice.Coins)
            {
                HideTappableBuffPopUp();
                ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, GetValueText("purchase_confirmation_title"), GetValueText("purchasequestion_text"),
                    CallBackPurchaseBuffByCoins);
            }
            else
            {
                HideTappableBuffPopUp();
                ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("insufficientcoins_text"),
                    CallBackGetMoreCoins);
            }
        }
        else
        {
            // A filled slot holding a different buff asks the replace question. The same buff
            // already in the slot gives no response.
            if (m_ePurchasingBuff != SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition])
            {
                if (SecureData.UserData.Instance.Balance.Coins >= TappableBuffsData.Instance.GetTappableBuffData(m_ePurchasingBuff).BuffPrice.Coins)
                {
                    HideTappableBuffPopUp();
                    ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, GetValueText("purchasequestion_text"), GetValueText("buffpurchasequestion_text"),
                        CallBackPurchaseBuffByCoins);
                }
                else
                {
                    HideTappableBuffPopUp();
                    ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, GetValueText("purchasequestion_text"),
                        GetValueText("insufficientcash_text"), CallBackGetMoreCoins);
                }

            }
        }
    }

    /// <summary>
    /// Closes the message popup and does nothing else.
    /// </summary>
    void MP_CallBackInSufficientCash(IUIObject obj)
    {
        ClosePopUpMessage();
    }

    /// <summary>
    /// Closes the message popup and does nothing else.
    /// </summary>
    void MP_CallBackInSufficientCoins(IUIObject obj)
    {
        ClosePopUpMessage();

    }

    /// <summary>
    /// Handles the cash confirmation dialog by the name of its clicked button. The message popup is
    /// closed before the branch, so every case starts with it gone.
    /// </summary>
    void CallBackPurchaseBuffByCash(IUIObject obj)
    {
        ClosePopUpMessage();

        switch (obj.name)
        {
            case "yes_button":

                // m_ePurchasingBuff being INVALID means the buy was already handled or cancelled,
                // so yes does nothing.
                if (m_ePurchasingBuff != eTappableBuff.INVALID)
                {
                    // Confirmed to buy the buff .. 
                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);

                    // Despite the variable name, this is the buff's cash price, and it is what
                    // gets subtracted from the cash balance.
                    int buffCoins = TappableBuffsData.Instance.GetTappableBuffData(m_ePurchasingBuff).BuffPrice.Cash;

                    SecureData.UserData.Instance.Balance.SubtractCash(buffCoins);

                    //GameOfWhales
                    if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                    {
                        Dictionary<string, long> objParams = new Dictionary<string, long>();
                        // Both values are sent as negatives: -1 for the buff event and minus the
                        // price as the sink. For example, a price of 100 is sent as -100.
                        objParams.Add("PURCHASE_BUFF", (long)-1);
                        objParams.Add("GOLD_COINS_SINK", (long)-(int)buffCoins);

                        RGGameOfWhalesManager.Converting("PURCHASE_BUFF", objParams);
                    }

                    int buffPosition = 0;

                    if (Globals.isTagMode)
                    {
                        buffPosition = m_BuffIndex;
                    }
                    else
                    {
                        buffPosition = 0;
                    }


                    // A buff already in the slot goes back to the inventory as one unit before the
                    // slot is overwritten, so the replaced buff is not lost.
                    if (SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition] != eTappableBuff.INVALID)
                    {
                        Globals.PutBuffToInventory(SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition], 1);

                        SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition] = eTappableBuff.INVALID;
                    }

                    SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition] = m_ePurchasingBuff;

                    // Cleared right after assignment so a repeated yes cannot charge twice.
                    m_ePurchasingBuff = eTappableBuff.INVALID;

                    // The boost slots are saved before any controller is notified.
                    SecureData.UserData.Instance.m_BoostSystem.SavePlayerBoostsToPref();

                    if (m_objMainController != null)
                    {
                        m_objMainController.UpdateUserDataOnScreen();

						// On a reward restart, the new buff is written to FightAnalysisData before
						// the restart callback, and the flag is cleared so it runs only once.
						if(Globals.gIsRewardRestartPress)
						{
                            Globals.gIsRewardRestartPress = false;
                            if (m_objMainController != null)
                            {
                                FightAnalysisData.Instance.PlayerBuff = SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition];
                                m_objMainController.CallbackFromTapblebuffOnRestrtFight();
                            }
						}else{
							
		                m_objMainController.HideCustomPopUp(ePopupType.TAPPABLE_BUFF);

                        // When the popup was opened from the warning popup, the fight starts right
                        // after the purchase.
                        if (Globals.gIsBuffFromWarningPopup)
                        {
                            Globals.gIsBuffFromWarningPopup = false;
                            m_objMainController.CallFightFunctionality();
                        }
						}
                        
                    }
                    else if (m_objIGController != null)
                    {
                        // The in-game path records the bought buff for fight analysis, then hides
                        // its popup and reloads the level.
                        FightAnalysisData.Instance.PlayerBuff = SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition];
                        m_objIGController.HideInGameCustomPopUp(eInGameCustomPopUp.TAPPABLE_BUFF);
                        m_objIGController.ReloadLevelFromBuffPopUp();
                    }
                    else if (m_objTagUIController != null)
                    {
                        m_objTagUIController.UpdateUserDataOnScreen();
                        m_objTagUIController.HideCustomPopUp(ePopupType.TAPPABLE_BUFF);
                    }
                    else if (m_objLiveEventsController != null)
                    {
                        m_objLiveEventsController.UpdateUserDataOnScreen();
                        m_objLiveEventsController.HideCustomPopUp(ePopupType.TAPPABLE_BUFF);
                    }
                    else if (m_objPVPUIController != null)
                    {
                        m_objPVPUIController.UpdateUserDataOnScreen();
                        m_objPVPUIController.HideCustomPopUp(ePopupType.TAPPABLE_BUFF);
                    }
					
					// GA
					if (Globals.gRGAEnable) {
						string spendResource = "Buff_Shop";
						string sinkString = SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition]+";;;;;;;;;;Sink";
						RalletecMobileAnalyticsManager.getInstance ().SendEvent (spendResource,sinkString,"3",""+buffCoins,""+SecureData.UserData.Instance.Balance.Cash);
					}
                }

                break;

            // Cancelling resets the pending buff and shows the buff panel again.
            case "no_button":

                if (Debug.isDebugBuild)
                    Debug.Log("Buff Purchase cancelled");

                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                m_ePurchasingBuff = eTappableBuff.INVALID;
                ClosePopUpMessage();
                ShowTappableBuffPopUp();

                break;

            // The close button behaves like "no" apart from the sound it plays.
            case "popup_close_btn":

                if (Debug.isDebugBuild)
                    Debug.Log("Buff Purchase cancelled");

                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                m_ePurchasingBuff = eTappableBuff.INVALID;
                ClosePopUpMessage();
                ShowTappableBuffPopUp();

                break;
        }
    }

    /// <summary>
    /// Coin version of the purchase confirmation. It subtracts the coin price and reports the
    /// remaining coins. Unlike the cash path, the main-controller restart branch does not write
    /// FightAnalysisData.PlayerBuff.
    /// </summary>
    void CallBackPurchaseBuffByCoins(IUIObject obj)
    {
        ClosePopUpMessage();

        switch (obj.name)
        {
            case "yes_button":
                if (m_ePurchasingBuff != eTappableBuff.INVALID)
                {
                    // Confirmed to buy the buff .. 
                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);

                    // The coin price is read once and used for the deduction, the conversion event
                    // and the analytics event.
                    int buffCoins = TappableBuffsData.Instance.GetTappableBuffData(m_ePurchasingBuff).BuffPrice.Coins;

                    SecureData.UserData.Instance.Balance.SubtractCoins(buffCoins);

                    //GameOfWhales
                    if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                    {
                        Dictionary<string, long> objParams = new Dictionary<string, long>();
                        objParams.Add("BUFF_PURCHASE", (long)-1);
                        objParams.Add("SILVER_COINS_SINK", (long)-(int)buffCoins);

                        RGGameOfWhalesManager.Converting("BUFF_PURCHASE", objParams);
                    }

                    int buffPosition = 0;

                    if (Globals.isTagMode)
                    {
                        buffPosition = m_BuffIndex;
                    }
                    else
                    {
                        buffPosition = 0;
                    }


                    // The previous occupant of the slot goes back to the inventory as one unit
                    // before it is replaced.
                    if (SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition] != eTappableBuff.INVALID)
                    {
                        Globals.PutBuffToInventory(SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition], 1);

                        SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition] = eTappableBuff.INVALID;
                    }

                    SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition] = m_ePurchasingBuff;

                    // Reset so a second confirmation with the same dialog charges nothing.
                    m_ePurchasingBuff = eTappableBuff.INVALID;

                    SecureData.UserData.Instance.m_BoostSystem.SavePlayerBoostsToPref();

                    if (m_objMainController != null)
                    {
                        m_objMainController.UpdateUserDataOnScreen();
						if(Globals.gIsRewardRestartPress)
						{
               			 	Globals.gIsRewardRestartPress = false;
							if(m_objMainController != null)
							{
								m_objMainController.CallbackFromTapblebuffOnRestrtFight();
							}
						}
						else
						{
                        	m_objMainController.HideCustomPopUp(ePopupType.TAPPABLE_BUFF);

                        	if (Globals.gIsBuffFromWarningPopup)
                        	{
	                            Globals.gIsBuffFromWarningPopup = false;
	                            m_objMainController.CallFightFunctionality();
	                        }
						}
                    }
                    else if (m_objIGController != null)
                    {
                        // The in-game menu records the new buff for fight analysis, then reloads
                        // the level.
                        FightAnalysisData.Instance.PlayerBuff = SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition];
                        m_objIGController.HideInGameCustomPopUp(eInGameCustomPopUp.TAPPABLE_BUFF);
                        m_objIGController.ReloadLevelFromBuffPopUp();
                    }
                    else if (m_objTagUIController != null)
                    {
                        m_objTagUIController.UpdateUserDataOnScreen();
                        m_objTagUIController.HideCustomPopUp(ePopupType.TAPPABLE_BUFF);
                    }
                    else if (m_objLiveEventsController != null)
                    {
                        m_objLiveEventsController.UpdateUserDataOnScreen();
                        m_objLiveEventsController.HideCustomPopUp(ePopupType.TAPPABLE_BUFF);
                    }
                    else if (m_objPVPUIController != null)
                    {
                        m_objPVPUIController.UpdateUserDataOnScreen();
                        m_objPVPUIController.HideCustomPopUp(ePopupType.TAPPABLE_BUFF);
                    }
					//ga 
					if(Globals.gRGAEnable){
						string spendResource = "Buff_Shop";
						string sinkString = SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[buffPosition]+";;;;;;;;;;Sink";
						RalletecMobileAnalyticsManager.getInstance().SendEvent(spendResource, sinkString, "1", ""+buffCoins, ""+SecureData.UserData.Instance.Balance.Coins);
					}
                }

                break;

            case "no_button":

                if (Debug.isDebugBuild)
                    Debug.Log("Buff Purchase cancelled");

                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                m_ePurchasingBuff = eTappableBuff.INVALID;
                ClosePopUpMessage();
                ShowTappableBuffPopUp();

                break;

            case "popup_close_btn":

                if (Debug.isDebugBuild)
                    Debug.Log("Buff Purchase cancelled");

                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                m_ePurchasingBuff = eTappableBuff.INVALID;
                ClosePopUpMessage();
                ShowTappableBuffPopUp();

                break;
        }
    }

    /// <summary>
    /// Reacts to the "not enough cash" yes/no dialog. Yes selects the cash page of the store and
    /// asks the active controller to open it. No or close brings the buff panel back and triggers a
    /// placement.
    /// </summary>
    void CallBackGetMoreCash(IUIObject obj)
    {
        ClosePopUpMessage();

        switch (obj.name)
        {
            case "yes_button":
                if (Debug.isDebugBuild)
                    Debug.Log("Buff IAP confirmation");

                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);

                // The global store page is set before any controller opens the store. The in-game
                // menu also receives the page as an argument.
                Globals.gInAppScreen = eInAppScreen.cash_selector;

                if (m_objMainController != null)
                {
                    m_objMainController.OpenStore();
                }
                else if (m_objIGController != null)
                {
                    m_objIGController.OpenStoreFromIGMenu(eInAppScreen.cash_selector);
                }
                else if (m_objTagUIController != null)
                {
                    m_objTagUIController.OpenStore();
                }
                else if (m_objLiveEventsController != null)
                {
                    m_objLiveEventsController.OpenStore();
                }
                else if (m_objPVPUIController != null)
                {
                    m_objPVPUIController.OpenStore();
                }

                ClosePopUpMessage();
                break;

            case "popup_close_btn":

                if (Debug.isDebugBuild)
                    Debug.Log("Buff IAP cancelled");
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);

                ClosePopUpMessage();
                ShowTappableBuffPopUp();
				
                // The placement runs after the buff panel is shown again.
                Globals.CallPlacement("insufficient_fund_pop_up_1");

                break;

            case "no_button":

                if (Debug.isDebugBuild)
                    Debug.Log("Buff IAP cancelled");

                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);

                ClosePopUpMessage();
                ShowTappableBuffPopUp();
				
				Globals.CallPlacement("insufficient_fund_pop_up_1");

                break;

        }
    }

    /// <summary>
    /// Coin version of the store prompt. Yes opens the coin page for the main, in-game and tag
    /// controllers. The "popup_close_btn" case is not handled, so that button only closes the
    /// message.
    /// </summary>
    void CallBackGetMoreCoins(IUIObject obj)
    {
        ClosePopUpMessage();

        switch (obj.name)
        {
            case "yes_button":
                if (Debug.isDebugBuild)
                    Debug.Log("Buff IAP confirmation");

                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);

                Globals.gInAppScreen = eInAppScreen.coin_selector;

                if (m_objMainController != null)
                {
                    m_objMainController.OpenStore();
                }
                else if (m_objIGController != null)
                {
                    m_objIGController.OpenStoreFromIGMenu(eInAppScreen.coin_selector);
                }
                else if (m_objTagUIController != null)
                {
                    m_objTagUIController.OpenStore();
                }

                ClosePopUpMessage();
                break;

            case "no_button":

                if (Debug.isDebugBuild)
                    Debug.Log("Buff IAP cancelled");

                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);

                ClosePopUpMessage();
                ShowTappableBuffPopUp();
				// Called after the buff panel is restored, as in the cash version.
				Globals.CallPlacement("insufficient_fund_pop_up_1");

                break;

        }
    }

    /// <summary>
    /// Clears the pending buff so no later confirmation can act on it, then closes the message.
    /// </summary>
    void CallBackNoInternetConnection(IUIObject obj)
    {
        m_ePurchasingBuff = eTappableBuff.INVALID;

        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        ClosePopUpMessage();
    }

    #endregion



    void SendBuff()
    {
    }

    /// <summary>
    /// Scans the gacha inventory for the card whose item id string matches the buff and returns
    /// true on the first match. INVALID matches no case, so it returns false.
    /// </summary>
    private bool IsBuffPresentInInventory(eTappableBuff buff)
    {
        List<GachaCard> objInvCardsList = GachaInventoryData.Instance.GetGachaInventoryDataList();

        for (int i = 0; i < objInvCardsList.Count; i++)
        {
            GachaCard obCard = objInvCardsList[i];

            switch (buff)
            {
                case eTappableBuff.DOUBLE_DAMAGE:

                    // Qty is cast to int before it is compared.
                    if (obCard.Item == "doubledamage" && (int)obCard.Qty >= 0)
                    {
                        return true;
                    }

                    break;

                case eTappableBuff.FULL_BATTLEGUAGE:

                    if (obCard.Item == "fullbattlegauge" && (int)obCard.Qty >= 0)
                    {
                        return true;
                    }

                    break;

                case eTappableBuff.FULL_DEFENSE:

                    if (obCard.Item == "fulldefense" && (int)obCard.Qty >= 0)
                    {
                        return true;
                    }

                    break;

                case eTappableBuff.FULL_HEALTH:

                    if (obCard.Item == "fullhealth" && (int)obCard.Qty >= 0)
                    {
                        return true;
                    }

                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// Calls EquipAndUpdateInventory with the position of each card whose item id matches the buff.
    /// The index is passed so a card that reaches zero can be deleted at that position.
    /// </summary>
    public void ConsumeBuffFromInventory(eTappableBuff buff)
    {
        List<GachaCard> objInvCardsList = GachaInventoryData.Instance.GetGachaInventoryDataList();

        for (int i = 0; i < objInvCardsList.Count; i++)
        {
            GachaCard obCard = objInvCardsList[i];

            switch (buff)
            {
                case eTappableBuff.DOUBLE_DAMAGE:

                    if (obCard.Item == "doubledamage")
                    {
                        EquipAndUpdateInventory(obCard, i);
                    }

                    break;

                case eTappableBuff.FULL_BATTLEGUAGE:

                    if (obCard.Item == "fullbattlegauge")
                    {
                        EquipAndUpdateInventory(obCard, i);
                    }

                    break;

                case eTappableBuff.FULL_DEFENSE:

                    if (obCard.Item == "fulldefense")
                    {
                        EquipAndUpdateInventory(obCard, i);
                    }

                    break;

                case eTappableBuff.FULL_HEALTH:

                    if (obCard.Item == "fullhealth")
                    {
                        EquipAndUpdateInventory(obCard, i);
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Maps the clicked equip button to a buff, then uses up one owned unit and equips it through
    /// ConsumeBuffFromInventory. If no name matches, the earlier value of m_ePurchasingBuff is
    /// used, unless it is INVALID.
    /// </summary>
    void CallBackEquipBuff(IUIObject obj)
    {
        if (obj.name == m_objEquipBtn_FULL_HEALTH.transform.name)
        {
            m_ePurchasingBuff = eTappableBuff.FULL_HEALTH;
        }
        else if (obj.name == m_objEquipBtn_FULL_BATTLEGUAGE.transform.name)
        {
            m_ePurchasingBuff = eTappableBuff.FULL_BATTLEGUAGE;
        }
        else if (obj.name == m_objEquipBtn_DOUBLE_DAMAGE.transform.name)
        {
            m_ePurchasingBuff = eTappableBuff.DOUBLE_DAMAGE;
        }
        else if (obj.name == m_objEquipBtn_FULL_DEFENSE.transform.name)
        {
            m_ePurchasingBuff = eTappableBuff.FULL_DEFENSE;
        }

        if (m_ePurchasingBuff != eTappableBuff.INVALID)
        {
            ConsumeBuffFromInventory(m_ePurchasingBuff);
        }
    }

    /// <summary>
    /// Uses one unit of the card, equips m_ePurchasingBuff, saves, and hands control back to the
    /// active controller. For example, Qty 2 becomes 1 and is saved. Qty 1 becomes 0, is saved, and
    /// the card is then deleted at the given index.
    /// </summary>
    void EquipAndUpdateInventory(GachaCard card, int index)
    {
        if ((int)card.Qty > 0)
        {
            // The card field is an ObscuredInt, so the value is read as int, decremented and cast
            // back.
            card.Qty = (ObscuredInt)((int)card.Qty - 1);
        }

        // The card is saved before any deletion, so the stored quantity is updated even for a card
        // that is about to be removed.
        GachaInventoryData.Instance.UpdatePref(card);

        if ((int)card.Qty <= 0)
        {
            GachaInventoryData.Instance.DeleteCardData(index);
        }


        // Tag mode writes to the slot chosen by SetBuffIndex. Otherwise the buff goes into
        // CurrentTappableBuff instead of the slot array. Either way, a buff already equipped goes
        // back to the inventory as one unit first.
        if (Globals.isTagMode)
        {
            if (SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[m_BuffIndex] != eTappableBuff.INVALID)
            {
                Globals.PutBuffToInventory(SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[m_BuffIndex], 1);
                SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[m_BuffIndex] = m_ePurchasingBuff;
            }
            else
            {
                SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[m_BuffIndex] = m_ePurchasingBuff;
            }
        }
        else
        {
            if (SecureData.UserData.Instance.CurrentTappableBuff != eTappableBuff.INVALID)
            {
                Globals.PutBuffToInventory(SecureData.UserData.Instance.CurrentTappableBuff, 1);
                SecureData.UserData.Instance.CurrentTappableBuff = m_ePurchasingBuff;
            }
            else
            {
                SecureData.UserData.Instance.CurrentTappableBuff = m_ePurchasingBuff;
            }
        }

        HideTappableBuffPopUp();

        // The boost slots are saved after the swap and before any controller is told.
        SecureData.UserData.Instance.m_BoostSystem.SavePlayerBoostsToPref();

        if (m_objMainController != null)
        {
            m_objMainController.UpdateUserDataOnScreen();
			// A pending reward restart is consumed here, the same way as in the purchase
			// callbacks.
			if(Globals.gIsRewardRestartPress)
			{
                Globals.gIsRewardRestartPress = false;
				if(m_objMainController != null)
				{
					m_objMainController.CallbackFromTapblebuffOnRestrtFight();
				}
			}else
			{
	            m_objMainController.HideCustomPopUp(ePopupType.TAPPABLE_BUFF);

	            if (Globals.gIsBuffFromWarningPopup)
	            {
	                Globals.gIsBuffFromWarningPopup = false;
	                m_objMainController.CallFightFunctionality();
	            }
			}
        }
        else if (m_objTagUIController != null)
        {
            m_objTagUIController.HideCustomPopUp(ePopupType.TAPPABLE_BUFF);
        }
        else if (m_objLiveEventsController != null)
        {
            m_objLiveEventsController.HideCustomPopUp(ePopupType.TAPPABLE_BUFF);
        }
        else if (m_objPVPUIController != null)
        {
            m_objPVPUIController.HideCustomPopUp(ePopupType.TAPPABLE_BUFF);
        }
        else if (m_objIGController != null)
        {
            // The in-game path writes slot 0 to fight analysis, then hides its popup and reloads
            // the level.
            FightAnalysisData.Instance.PlayerBuff = SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[0];
            m_objIGController.HideInGameCustomPopUp(eInGameCustomPopUp.TAPPABLE_BUFF);
            m_objIGController.ReloadLevelFromBuffPopUp();
        }
    }

    /// <summary>
    /// Reports whether the buff sits in any boost slot that counts. Outside tag only slot 0 is
    /// checked. For example, with slots [INVALID, DOUBLE_DAMAGE], DOUBLE_DAMAGE gives false when
    /// isInTag is false and true when it is true.
    /// </summary>
    private bool IsBuffEquipped(eTappableBuff buff, bool isInTag)
    {
        int playerBoostCount = SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts.Length;

        if (!isInTag)
            playerBoostCount = 1; 

        for (int i = 0; i < playerBoostCount; i++)
        {
            if (SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[i] == buff)
            {
                return true;
            }
        }

        return false;
    }
}
