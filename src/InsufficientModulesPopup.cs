/*
 * Offers to convert gold into the elemental modules the player lacks. Callers set the static
 * element type and shortfall, then call ShowScreen, which activates the object and fills the icon,
 * texts and gold price from those statics. Start looks up the child widgets and wires the close
 * and buy callbacks, so showing the screen relies on Start having run first. A purchase deducts
 * gold, credits modules, raises the success event and closes through the main controller. Without
 * enough gold it routes to the ministore or to a yes/no prompt that can open the cash store.
 */
using System;
using UnityEngine;

public class InsufficientModulesPopup : PopupMessageScreen
{
	private  MainController m_objMainControllerHandle;
	
	private UIButton m_btnClose;
	private UIButton m_buyButton;
		
	private UIStateToggleBtn m_element_icon;
	
	private SpriteText m_txtShortOfModulesHeader;
	
	private SpriteText m_txtModulesText;
	private SpriteText m_txtModulesQuantityText;
	
	private SpriteText m_txtPriceText;
	
	private string path = string.Empty;
	
	/// <summary>
	/// Static so other code can choose the element before the popup is shown; it stays NONE until
	/// something sets it.
	/// </summary>
	public static eElement m_eElementType = eElement.NONE;
	
	/// <summary>
	/// Shortfall that is displayed, priced and credited as-is on purchase.
	/// </summary>
	public static int m_iInsuffModulesBy = 0;
	
	/// <summary>
	/// Set by UpdateScreen, so the buy callback checks and charges the price shown at the last
	/// update.
	/// </summary>
	private int m_iConversionCost = 0;
	
	/// <summary>
	/// Raised only after a successful purchase, before user data is refreshed and the popup hides.
	/// </summary>
	public static event System.Action OnModulesPurchaseSuccess;
	
	void Start()
	{
		base.Start();
		// Widgets must be resolved before InitScreen attaches delegates to them.
		GetAllHandler();
		InitScreen();	        		
	}	
	
	void Update()
	{
		
	}
	
	public void GetAllHandler()
	{
		if(m_objMainControllerHandle == null)
		{
			// Looked up by scene object name only when not yet cached.
			m_objMainControllerHandle = GameObject.Find( "MainUIController").GetComponent<MainController>();
		}
		
		m_btnClose = m_CM.Find("PopUpwindow/popup_header_part/popup_close_btn").GetComponent<UIButton>();
		m_buyButton = m_CM.Find("PopUpwindow/popup_bg/buy_button").GetComponent<UIButton>();
		
		m_element_icon = m_CM.Find("PopUpwindow/popup_bg/element_icon").GetComponent<UIStateToggleBtn>();
		
		m_txtShortOfModulesHeader = m_CM.Find("PopUpwindow/popup_header_part/short_of_modules_header").GetComponent<SpriteText>();
		
		m_txtModulesText = m_CM.Find("PopUpwindow/popup_bg/module_text").GetComponent<SpriteText>();
		m_txtModulesQuantityText = m_CM.Find("PopUpwindow/popup_bg/quantity_text").GetComponent<SpriteText>();
		m_txtPriceText = m_CM.Find("PopUpwindow/popup_bg/buy_button/buy_button_text").GetComponent<SpriteText>();
	}
	
	private void InitScreen ()
	{
		m_btnClose.SetValueChangedDelegate(this.CallbackCloseBtnClicked);
		m_buyButton.SetValueChangedDelegate(this.CallbackBuyBtnClicked);
	}
	
	public void ShowScreen()
	{
		this.transform.gameObject.SetActive(true);
		ChangSpriteTextObject(this.transform.gameObject);
		
		UpdateScreen();
	}
	
	public void UpdateScreen()
	{
		// The enum value cast to int picks the toggle state, so icon states must follow the
		// eElement order.
		m_element_icon.SetToggleState((int)m_eElementType,true);
		m_txtShortOfModulesHeader.Text = GetValueText("insufficient_modules_header_text");
		// The key is the element's enum name lowercased with "_text" appended, followed by the
		// shared modules label.
		m_txtModulesText.Text = GetValueText(m_eElementType.ToString().ToLower() + "_text") + " " + GetValueText("modules_text");	
		m_txtModulesQuantityText.Text = "X  " + m_iInsuffModulesBy;
		// Price is recomputed from the shortfall on every update.
		m_iConversionCost = CMinistoreInfo.Instance.GetRequiredGold(m_iInsuffModulesBy);
		m_txtPriceText.Text = Globals.GOLD_SYMBOL + m_iConversionCost;
	}
	
	
	public void HideScreen()
	{
		this.transform.gameObject.SetActive(false);
	}
	
	private void CallbackCloseBtnClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.SHORT_OF_MODULES_POPUP);
    }
    
    private void CallbackBuyBtnClicked(IUIObject obj)
    {
    	SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
    	
    	// Cash is truncated to int before comparing; with cash 120, a cost of 100 succeeds while a
    	// cost of 150 fails.
    	if((int)SecureData.UserData.Instance.Balance.Cash >= m_iConversionCost)
    	{
    		SecureData.UserData.Instance.Balance.SubtractCash(m_iConversionCost);
    		SecureData.UserData.Instance.Balance.AddElementalCurrency(m_eElementType,m_iInsuffModulesBy);
    		
    		// Both events run after the balance changes, so the gold (sink) event reports the
    		// reduced cash and the module (source) event reports the new element total.
    		if(Globals.gRGAEnable)
    		{
    			string fromScreenName= m_objMainControllerHandle.CurrentScreenName;
				string strAsset_Id = Globals.GetElementRGAId(m_eElementType);

				// RGA Trace
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Gold_to_Module", m_eElementType.ToString()+ ";"+ fromScreenName + ";" + ";" + ";" + ";" + ";" + ";" + ";" + ";" + ";" + "sink", "3", m_iConversionCost.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());

				RalletecMobileAnalyticsManager.getInstance().SendEvent("Gold_to_Module", m_eElementType.ToString()+ ";"+ fromScreenName + ";" + ";" + ";" + ";" + ";" + ";" + ";" + ";" + ";" + "source", strAsset_Id, m_iInsuffModulesBy.ToString(), SecureData.UserData.Instance.Balance.GetElementalCurrency(m_eElementType).ToString());
    		}
    		
    		// The null check skips raising the event when nothing has subscribed.
    		if(OnModulesPurchaseSuccess!=null)
    		{
    			OnModulesPurchaseSuccess();
    		}
    		
    		m_objMainControllerHandle.UpdateUserDataOnScreen();
         	m_objMainControllerHandle.HideCustomPopUp(ePopupType.SHORT_OF_MODULES_POPUP);
    	}
    	else
    	{
    		// Passes the missing amount, e.g. cost 150 minus cash 120 gives 30.
    		ShowInsufficientPopup(eStoreType.CASH,(m_iConversionCost - (int)SecureData.UserData.Instance.Balance.Cash));
    	}
    }
    
    private void ShowInsufficientPopup(eStoreType aType,int diff)
	{
		int currentBalance =  (int)SecureData.UserData.Instance.Balance.Cash;
		// The ministore is shown when it can cover the shortfall; otherwise a yes/no message with
		// GetMoreCash as its handler appears.
		if (CMinistoreInfo.Instance.CanShowMinistore (aType, diff)) 
		{
			m_objMainControllerHandle.SetMinistoreData (eStoreType.CASH , diff , "ShortOfModulesInfoPopup" , string.Empty);
			m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
		}
		else
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, "", GetValueText("insufficientcash_text"), null, GetMoreCash);
		}
	}
	
	private void  GetMoreCash (IUIObject obj)
	{
		// Dispatches on the clicked button's name; any other name does nothing.
		switch (obj.name) {
			case "yes_button" :
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
				if(Globals.gRGAEnable)	
				{
    				RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup",m_objMainControllerHandle.CurrentScreenName.ToString()+";"+"Premium"+";"+ "Yes",string.Empty,string.Empty,string.Empty);	
				}
				ClosePopUpMessage ();
				// Selects the store's cash page before OpenStore is called.
				Globals.gInAppScreen = eInAppScreen.cash_selector;
				m_objMainControllerHandle.OpenStore ();
				
				break;
			case "no_button" :
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
				if(Globals.gRGAEnable)	
				{
    				RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup",m_objMainControllerHandle.CurrentScreenName.ToString()+";"+"Premium"+";"+ "No",string.Empty,string.Empty,string.Empty);	
				}
				ClosePopUpMessage ();
								
				break;
		}
	}        
}
