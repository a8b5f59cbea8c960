/*
 * Offers one or two currency packs when the player is short of coins or cash. It then buys the
 * chosen pack and logs open and close events to analytics. Start finds whichever of four scene
 * controllers exist, wires the close and pack buttons, applies pack textures and hides the popup.
 * Callers set the public currency, shortfall, source and item fields, then call ShowPopUp.
 * ShowPopUp picks the ministore entry whose shortfall range holds iInsufficientBy and rebuilds
 * that entry's pack list to hold the first pack plus a second pack. The pack buttons and SendRGA
 * read packs [0] and [1] of that list. Closing and buying go through the first non-null
 * controller, checked in the order Main, Tag, LiveEvents, PVP.
 */
using UnityEngine;
using System.Collections.Generic;
public class ContextualMinistorePopupScreen : PopupMessageScreen
{
	#region MEMBER_VARIABLES
	MainController m_objMainControllerHandle;
	TagUIController m_objTagUIControllerHandle;
	LiveEventsUIController m_objLiveEventsController;
	PVPUIController m_objPVPUIController;
	
	UIButton m_objPopupCloseButton;
	
	Transform pack1, pack2;
	
	Transform m_tCoin1, m_tCoin2;
	Transform m_tCash1, m_tCash2;
	
	SpriteText m_objQuantity1;
	SpriteText m_objPrice1;
	SpriteText m_objType1;
	SpriteText m_objTagline1;
	SpriteText m_objQuantity2;
	SpriteText m_objPrice2;
	SpriteText m_objType2;
	SpriteText m_objTagline2;
	SpriteText m_objData;
	
	/// <summary>
	/// Static, so it is shared by all instances. It is set to "Sell" or "Upsell" just before a
	/// purchase starts.
	/// </summary>
	public static string m_sClickedProductType = "";
	
	/// <summary>
	/// Read by ShowPopUp to choose coin or cash data and by SendRGA for the insufficient label. Set
	/// all of these public fields before calling ShowPopUp.
	/// </summary>
	public eStoreType eCurrencyType;
	public int iInsufficientBy;
	public CCMinistore m_objMinistore;
	public string m_sSourceScreen;
	public string m_sItemName;
	
	/// <summary>
	/// Joins the analytics fields into one string in SendRGA.
	/// </summary>
	string SEPARATOR = ";";
	private const string MINISTORE_OPEN = "MINISTORE_OPEN";
	private const string MINISTORE_CLOSE = "MINISTORE_CLOSE";
	#endregion
	
	#region UNITY_BASED_FUNCTIONS
	// Use this for initialization
	void Start() 
	{
		base.Start();
		
		GetAllHandler();
		
		InitScreen();
	}
	
	void Update()
	{
		
	}
	#endregion

	#region CUSTOM_FUNCTIONS
	public void GetAllHandler()
	{
		// Any of these controllers may be missing from the current scene, so each handle stays
		// null when its object is not found. Later dispatch uses the first one that is non-null.
		GameObject manager = GameObject.Find("MainUIController");
		if (manager != null) 
		{
			m_objMainControllerHandle = manager.GetComponent <MainController>();
		}
		
		manager = GameObject.Find("TagUIController");
		if (manager != null) 
		{
			m_objTagUIControllerHandle = manager.GetComponent <TagUIController>();
		}
		
		manager = GameObject.Find("LiveEventsUIController");
		if (manager != null) 
		{
			m_objLiveEventsController = manager.GetComponent <LiveEventsUIController>();
		}
		
		manager = GameObject.Find("PVPUIController");
		if (manager != null) 
		{
			m_objPVPUIController = manager.GetComponent<PVPUIController>();
		}
		
		// Both the close button and the overlay behind the packs close the popup.
		m_objPopupCloseButton = Utility.FindTransform(m_CM,"popup_close_btn").GetComponent<UIButton>();
        	
		m_objPopupCloseButton.SetValueChangedDelegate(CallbackClosePopup);
		
		Utility.FindTransform(m_CM,"overlaybg").GetComponent<UIButton>().SetValueChangedDelegate(CallbackClosePopup);
			
		pack1 = Utility.FindTransform(m_CM, "pack1");
		pack2 = Utility.FindTransform(m_CM, "pack2");
		
		m_tCoin1 = Utility.FindTransform(pack1, "coin");
		m_tCoin2 = Utility.FindTransform(pack2, "coin");
		
		m_tCash1 = Utility.FindTransform(pack1, "cash");
		m_tCash2 = Utility.FindTransform(pack2, "cash");
		
		m_objQuantity1 = Utility.FindTransform(pack1,"txt_quantity").GetComponent<SpriteText>();
		m_objPrice1 = Utility.FindTransform(pack1,"txt_cost").GetComponent<SpriteText>();
		m_objType1 = Utility.FindTransform(pack1,"txt_type").GetComponent<SpriteText>();
		
		m_objTagline1 = Utility.FindTransform(pack1,"txt_ministore_enough").GetComponent<SpriteText>();
		Utility.FindTransform(pack1,"input1").GetComponent<UIButton>().SetValueChangedDelegate(CallBackOnClickPack1);
		
		m_objQuantity2 = Utility.FindTransform(pack2,"txt_quantity").GetComponent<SpriteText>();
		m_objPrice2 = Utility.FindTransform(pack2,"txt_cost").GetComponent<SpriteText>();
		m_objType2 = Utility.FindTransform(pack2,"txt_type").GetComponent<SpriteText>();
		
		m_objTagline2 = Utility.FindTransform(pack2,"txt_ministore_bigger").GetComponent<SpriteText>();
		Utility.FindTransform(pack2,"input2").GetComponent<UIButton>().SetValueChangedDelegate(CallBackOnClickPack2);
		
		m_objData = Utility.FindTransform(m_CM,"data").GetComponent<SpriteText>();
	}
	
	public void InitScreen()
	{
		// Pack 1 has three coin and three cash sprites (coin_1..3, cash_1..3), and all three get
		// the same _0 texture and mask. A texture that fails to load leaves that material
		// unchanged.
		for(int i = 1; i <= 3; i++)
		{
			Texture aCoinTexture = null;
		    Transform aCoin = m_tCoin1.Find("coin_" + i); 
			aCoinTexture = AssetBundles.LoadResource("store_images/coins_0",null,typeof(Texture)) as Texture;
			if(aCoinTexture != null)
			{
				aCoin.GetComponent<Renderer>().material.SetTexture("_MainTex", aCoinTexture);	
			}
			
			Texture maskTexture = null;
			maskTexture = AssetBundles.LoadResource("store_images/mask_0",null,typeof(Texture)) as Texture;
			if(maskTexture != null)
			{
				aCoin.GetComponent<Renderer>().material.SetTexture("_MaskTex", maskTexture);	
			}
			
			Texture aCashTexture = null;
		    Transform aCash = m_tCash1.Find("cash_" + i); 
			aCashTexture = AssetBundles.LoadResource("store_images/cash_0",null,typeof(Texture)) as Texture;
			if(aCashTexture != null)
			{
				aCash.GetComponent<Renderer>().material.SetTexture("_MainTex", aCashTexture);	
			}
			
			Texture maskTexture1 = null;
				maskTexture1 = AssetBundles.LoadResource("store_images/mask_0",null,typeof(Texture)) as Texture;
			if(maskTexture1 != null)
			{
				aCash.GetComponent<Renderer>().material.SetTexture("_MaskTex", maskTexture1);	
			}
		}
		
		// Pack 2 has only coin_1 and cash_1, and they use the _1 textures.
		Texture aCoin1Texture = null;
		Transform aCoin1 = m_tCoin2.Find("coin_1"); 
		aCoin1Texture = AssetBundles.LoadResource("store_images/coins_1",null,typeof(Texture)) as Texture;
		if(aCoin1Texture != null)
		{
			aCoin1.GetComponent<Renderer>().material.SetTexture("_MainTex", aCoin1Texture);	
		}
		
		Texture maskTexture2 = null;
			maskTexture2 = AssetBundles.LoadResource("store_images/mask_1",null,typeof(Texture)) as Texture;
		if(maskTexture2 != null)
		{
			aCoin1.GetComponent<Renderer>().material.SetTexture("_MaskTex", maskTexture2);	
		}
			
		Texture aCash1Texture = null;
		Transform aCash1 = m_tCash2.Find("cash_1"); 
		aCash1Texture = AssetBundles.LoadResource("store_images/cash_1",null,typeof(Texture)) as Texture;
		if(aCash1Texture != null)
		{
			aCash1.GetComponent<Renderer>().material.SetTexture("_MainTex", aCash1Texture);	
		}
		
		Texture maskTexture3 = null;
			maskTexture3 = AssetBundles.LoadResource("store_images/mask_1",null,typeof(Texture)) as Texture;
		if(maskTexture3 != null)
		{
			aCash1.GetComponent<Renderer>().material.SetTexture("_MaskTex", maskTexture3);	
		}
		
		// The popup starts inactive until ShowPopUp is called.
		HideScreen();
	}
	
	public void ShowPopUp()
	{
		m_tCoin1.gameObject.SetActive(false);
		m_tCoin2.gameObject.SetActive(false);
		
		m_tCash1.gameObject.SetActive(false);
		m_tCash2.gameObject.SetActive(false);
		
		// Only the sprites, labels and quantity colour for the requested currency are shown: white
		// for coins, yellow otherwise.
		if(eCurrencyType == eStoreType.COIN)
		{
			m_tCoin1.gameObject.SetActive(true);
			m_tCoin2.gameObject.SetActive(true);
			m_objType1.Text = GetValueText("txt_ministore_silver_text");
			m_objType2.Text = GetValueText("txt_ministore_silver_text");
			m_objQuantity1.SetColor(Color.white);
			m_objQuantity2.SetColor(Color.white);
			
		}
		else
		{
			m_tCash1.gameObject.SetActive(true);
			m_tCash2.gameObject.SetActive(true);
			m_objType1.Text = GetValueText("txt_ministore_gold_text");
			m_objType2.Text = GetValueText("txt_ministore_gold_text");
			m_objQuantity1.SetColor(Color.yellow);
			m_objQuantity2.SetColor(Color.yellow);
		}
		// The cash list is the default and is replaced by the coin list only for COIN.
		List<CCMinistore> lMinistoreList = CMinistoreInfo.Instance.MinistoreCashData();
		if(eCurrencyType == eStoreType.COIN)
		{
			lMinistoreList = null;
			lMinistoreList = CMinistoreInfo.Instance.MinistoreCoinData();
		}
		
		gameObject.SetActive(true);
		
		int i = 0;
		// The first entry whose inclusive range holds the shortfall wins. For example, a shortfall
		// of 150 matches an entry with min 100 and max 200. After the break, i indexes that entry
		// and is used below.
		for(; i < lMinistoreList.Count; i++)
		{
			if(iInsufficientBy >= lMinistoreList[i].iInsufficientByMin && iInsufficientBy <= lMinistoreList[i].iInsufficientByMax)
			{
				m_objMinistore = lMinistoreList[i];
				m_objQuantity1.Text = lMinistoreList[i].lPacksToShow[0].iQuantity.ToString();
				m_objPrice1.Text = SecureData.InAppData.Instance.getPrice(lMinistoreList[i].lPacksToShow[0].sProductID);
				
				// An empty store price is replaced by the localized "buy_text" label.
				if(string.IsNullOrEmpty(m_objPrice1.Text))
				{
					m_objPrice1.Text = GetValueText("buy_text");
				}
				
				m_objData.Text = string.Empty;
				break;
			}
		}
		
		// The list is trimmed to its first pack before the second pack is appended, so it holds
		// exactly two packs after every open instead of growing. The list referenced by
		// m_objMinistore is this same list, so index 1 there is the appended pack.
		if(lMinistoreList[i].lPacksToShow.Count >= 2)
		{
			lMinistoreList[i].lPacksToShow.RemoveRange(1, lMinistoreList[i].lPacksToShow.Count - 1);
		}
		
		// The second pack is chosen from the entry's m_sPack2IDs by currency type. Its quantity
		// and price fill the second slot.
		CStorePack storePack = CMinistoreInfo.Instance.GetIIndPackAsPerSpendingBehavior(eCurrencyType, m_objMinistore.m_sPack2IDs);
		lMinistoreList[i].lPacksToShow.Add(storePack);
		
		m_objQuantity2.Text = storePack.iQuantity.ToString();
		m_objPrice2.Text = SecureData.InAppData.Instance.getPrice(storePack.sProductID);
		if(string.IsNullOrEmpty(m_objPrice2.Text))
		{
			m_objPrice2.Text = GetValueText("buy_text");
		}
		
		m_objTagline1.Text = GetValueText("txt_ministore_enough_text");
		m_objTagline2.Text = GetValueText("txt_ministore_bigger_text");
		
		SetTextFontSize(m_objTagline1, "txt_ministore_enough_text", 1f);
		SetTextFontSize(m_objTagline2, "txt_ministore_bigger_text", 1f);
		
		// Must come after the append, because the open event reads packs [0] and [1].
		SendRGA(MINISTORE_OPEN, string.Empty);
	}
	
	public void HideScreen()
	{
		this.gameObject.SetActive(false);
	}
	
	void CallbackClosePopup(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		
		// Hides the popup through the first controller that exists. The dispatch order matches
		// Purchase.
		if(m_objMainControllerHandle != null)
		{
		    m_objMainControllerHandle.HideCustomPopUp(ePopupType.CMINI_STORE_POPUP);
		}
		else if(m_objTagUIControllerHandle != null)
		{
		    m_objTagUIControllerHandle.HideCustomPopUp(ePopupType.CMINI_STORE_POPUP);
		}
		else if(m_objLiveEventsController != null)
		{
		    m_objLiveEventsController.HideCustomPopUp(ePopupType.CMINI_STORE_POPUP);
		}
		else if(m_objPVPUIController != null)
		{
			m_objPVPUIController.HideCustomPopUp(ePopupType.CMINI_STORE_POPUP);
		}
		
		// The tapped object's name selects the close event. "input1" and "input2" log the bought
		// product with "sell" or "upsell". The close and overlay buttons log "Close".
		switch(obj.name)
		{
		case "input1":
			SendRGA(MINISTORE_CLOSE, m_objMinistore.lPacksToShow[0].sProductID, "sell");
			break;
			
		case "input2":
			SendRGA(MINISTORE_CLOSE, m_objMinistore.lPacksToShow[1].sProductID, "upsell");
			break;
			
		default:
			SendRGA(MINISTORE_CLOSE, "Close");
			break;
		}
	}
	
	public void CallBackOnClickPack1(IUIObject obj)
	{
		m_sClickedProductType = "Sell";
		
		// The purchase starts before the popup closes, so the close event logs the pack that was
		// bought.
		Purchase(m_objMinistore.lPacksToShow[0].sProductID);
		CallbackClosePopup(obj);
	}
	
	public void CallBackOnClickPack2(IUIObject obj)
	{
		m_sClickedProductType = "Upsell";
		
		Purchase(m_objMinistore.lPacksToShow[1].sProductID);
		CallbackClosePopup(obj);
	}
	
	void Purchase(string aID)
	{
		// When offline, the popup closes and a warning is shown instead. No purchase is attempted.
		if(!Utility.CheckInternetConnection())
		{
			#region CallInfoFunction : Close
			if(m_objMainControllerHandle != null)
			{
				m_objMainControllerHandle.HideCustomPopUp(ePopupType.CMINI_STORE_POPUP);
			}
			else if(m_objTagUIControllerHandle != null)
			{
				m_objTagUIControllerHandle.HideCustomPopUp(ePopupType.CMINI_STORE_POPUP);
			}
			else if(m_objLiveEventsController != null)
			{
				m_objLiveEventsController.HideCustomPopUp(ePopupType.CMINI_STORE_POPUP);
			}
			else if(m_objPVPUIController != null)
			{
				m_objPVPUIController.HideCustomPopUp(ePopupType.CMINI_STORE_POPUP);
			}
			#endregion
			
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK , GetValueText("warning_title") , GetValueText("no_internet_msg") , null , CallBackOK);
			return;
		}
		
		#region SetVariables
		InappPurchaseListener objListener = GameObject.Find("inapp_purchase_listener").GetComponent<InappPurchaseListener>();
		
		if (!Globals.IsBillingAvailable)
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK , string.Empty , GetValueText("purchase_not_supported") , null , CallBackOK);
		}
		
		// Gives the purchase listener a pointer to the active controller, chosen in the same
		// priority order.
		if(m_objMainControllerHandle != null)
		{
			objListener.SetMainControllerPtr(m_objMainControllerHandle);
		}
		else if(m_objTagUIControllerHandle != null)
		{
			objListener.SetTagControllerPtr(m_objTagUIControllerHandle);
		}
		else if(m_objLiveEventsController != null)
		{
			objListener.SetLiveEventControllerPtr(m_objLiveEventsController);
		}
		else if(m_objPVPUIController != null)
		{
			objListener.SetLiveEventControllerPtr(m_objPVPUIController);
		}
		#endregion
		
		// aID goes through Globals.inappToBuyFromMenu, which is cleared right after being read. An
		// empty aID starts no purchase. One unit of the product is bought through the first
		// available controller.
		Globals.silentInAppRequest = false;
		Globals.inappToBuyFromMenu = aID;
		
		if(!string.IsNullOrEmpty(Globals.inappToBuyFromMenu))
        {
            string l_sProductID = Globals.inappToBuyFromMenu;
            Globals.inappToBuyFromMenu = string.Empty;
			
			if(m_objMainControllerHandle != null)
			{
		        m_objMainControllerHandle.m_InappPurchase.BuyProduct(l_sProductID, 1);
			}
			else if(m_objTagUIControllerHandle != null)
			{
				m_objTagUIControllerHandle.m_InappPurchase.BuyProduct(l_sProductID, 1);
			}
			else if(m_objLiveEventsController != null)
			{
				m_objLiveEventsController.m_InappPurchase.BuyProduct(l_sProductID, 1);
			}
			else if(m_objPVPUIController != null)
			{
				m_objPVPUIController.m_InappPurchase.BuyProduct(l_sProductID, 1);
			}
        }
	}
	
	#region CALLBACK_METHODS
	void CallBackOK(IUIObject obj)
	{
		ClosePopUpMessage();
	}
	#endregion
	
	#region RGA
	public void SendRGA(string aEventName, string aAction, string aAction2 = "")
	{
		// Nothing is built or sent when analytics is off.
		if(!Globals.gRGAEnable)
		{
			return;
		}
		
		string _EventName = aEventName;
		
		string _Action = string.Empty;
		string _Action2 = string.Empty;
		string _Action3 = string.Empty;
		string _Action4 = string.Empty;
		string _Action5 = string.Empty;
		string _Action6 = string.Empty;
		string _Action7 = string.Empty;
		string _Action8 = string.Empty;
		string _Action9 = string.Empty;
		string _Action10 = string.Empty;
		string _Value = string.Empty;
		string _Message = string.Empty;
		string _Category = string.Empty;
		string _Tag = string.Empty;
		
		// The event name is always "Mini_Store". aEventName only selects the branch below.
		_EventName = "Mini_Store";
		_Action2 = Globals.LastChampionshipFightPlayedStats;
		_Action3 = Globals.LastFightPlayedStats;
		_Action4 = SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank.ToString();
		_Action5 = m_sItemName;
		_Action6 = m_sSourceScreen;
		
		// The open event records the shortfall currency and both pack IDs. The close event records
		// aAction and aAction2 in their place.
		switch(aEventName)
		{
		case MINISTORE_OPEN:
			_Action = "Mini_Store_Popup";
			if(eCurrencyType == eStoreType.CASH)
			{
		       _Action7 = "Insufficient_Gold";
			}
			else
			{
		       _Action7 = "Insufficient_Silver";
			}
			_Action8 = m_objMinistore.lPacksToShow[0].sProductID;
		    _Action9 = m_objMinistore.lPacksToShow[1].sProductID;
			break;
			
		case MINISTORE_CLOSE:
			_Action = aAction;
			_Action7 = aAction2;
			break;
		}
		
		// Joins 11 fields, each followed by ";". For example, a plain close gives
		// "Close;c;f;r;i;s;;;;;;", where c, f, r, i and s are the championship stats, fight stats,
		// rank, item and source. This string goes into the action slot of the event.
		_Action2 = _Action + SEPARATOR + _Action2 + SEPARATOR + _Action3 + SEPARATOR + _Action4 + SEPARATOR + _Action5 + SEPARATOR + _Action6 + SEPARATOR + _Action7 + SEPARATOR + _Action8 + SEPARATOR + _Action9 + SEPARATOR + _Action10 + SEPARATOR + _Value + SEPARATOR;
		
		RalletecMobileAnalyticsManager.getInstance().SendEvent(_EventName, _Action2, _Message, _Category, _Tag);
	}
	#endregion
	#endregion
}
