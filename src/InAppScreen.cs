/*
 * Runs the in-app store screen. Start finds the purchase components and registers with the
 * listener, and after a short Invoke delay InitScreen builds a section selector list and fills a
 * horizontal poster list for the section stored in Globals.gInAppScreen. Every section change goes
 * through SnapFunctionality, which clears the poster list and rebuilds it with one per-section
 * builder (coins, cash, battery, free rewards, robot packs, boost packs, starter packs) after
 * resetting the timer references those builders collect. Buy buttons carry a data entry number in
 * their GameObject name, which the Do...Inapp handlers parse back; they then call BuyProduct, park
 * the product id in m_productRequested for InAppDataReceived to buy later, or show a popup. Update
 * drives offer countdowns and a front/back scale flip of info cards, and LateUpdate ticks the
 * silver bonus, contextual and bonus-offer timers, rebuilding the current section when one
 * expires.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalreLia;
using ZalreLia.Utilities;
using System;

/// <summary>
/// Implements IScreen on top of PopupMessageScreen. The anchors m_CM, m_CB, m_LM, m_RM and m_RB,
/// and the ShowPopUpMessage and ClosePopUpMessage calls, are not declared in this class, so they
/// come from the base chain.
/// </summary>
public class InAppScreen : PopupMessageScreen, IScreen
{
	#region Properties
	/// <summary>
	/// Static, so the last section index is shared by all instances and outlives this one.
	/// ShowScreen overwrites it only with non-zero values, SnapFunctionality sets it on every
	/// section change, and GetIndex returns it.
	/// </summary>
	private static int m_iIndex = 0;
	/// <summary>
	/// Static sub-index kept for the IScreen interface. ShowScreen stores non-zero values and
	/// GetSubIndex returns it.
	/// </summary>
	private static int m_iSubIndex = 0;
	#endregion Properties

	#region Variables
	/// <summary>
	/// Unscaled time of the previous UpdateTimer pass, seeded at the end of InitScreen. UpdateTimer
	/// subtracts it from Time.unscaledTime to get the seconds elapsed and then moves it forward, so
	/// offer timers keep counting even when Time.timeScale is 0.
	/// </summary>
	private double m_TimeScale;
	public InappPurchase	m_InappPurchase;
	private InappPurchaseListener	m_InappPurchaseListener;
	private InAppController	m_objInAppController;
	private SecureData.InAppData	m_InAppData;
	/// <summary>
	/// Written by DoRobotPackInApp with the tapped pack's entry number on every robot pack tap.
	/// </summary>
	public int RobotPackIndex = 0;
	/// <summary>
	/// Cash price copied in BuyProductThroughCash when a pack id matches. It keeps its last value
	/// when nothing matches.
	/// </summary>
	public int RobotPackPrice = 0;
	private UIButton	m_objAdColonyBtn;
	private UIButton	m_objleft_arrow;
	private UIButton	m_objright_arrow;
	/// <summary>
	/// Product id parked when a buy button is tapped while product data is missing but billing
	/// exists. InAppDataReceived buys it and resets it to empty. The field is compared against
	/// string.Empty, so empty means no pending request.
	/// </summary>
	private string 		m_productRequested = string.Empty;
	/// <summary>
	/// Set after a cash-paid robot pack purchase. CallBackOK reads it to decide on the content
	/// download popup and then clears it.
	/// </summary>
	private string		m_ProductPurchased = string.Empty;
	/// <summary>
	/// Id of the on-sale robot pack waiting for the yes/no confirmation.
	/// CallBackCoinsPurchaseNotification passes it to BuyProductThroughCash.
	/// </summary>
	private string		m_RobotPackId = string.Empty;
	/// <summary>
	/// Every buy handler checks this flag before calling BuyProduct directly. InitScreen and
	/// InAppDataReceived set it true.
	/// </summary>
	private bool		m_bProductDataRecieved = false;

	private Transform	m_transInappTip;
	private SpriteText	m_objScreenTitle;
	private UIScrollList	m_objCoinPosterScrollList;
	public UIScrollList	m_objInappSelectorScrollList;
	public eInAppScreen m_InAppScreen;
	private Transform	m_transSlider;

	private Transform		m_transLeftArrow;
	private Transform		m_transRightArrow;

	/// <summary>
	/// Local positions used by the card flip. The side that has shrunk to zero width is parked at z
	/// 100, and the other side is moved to the origin.
	/// </summary>
	private Vector3		m_offScreen = new Vector3(0, 0, 100);
	private Vector3		m_onScreen = new Vector3(0, 0, 0);
	public static string	currencySymbol;
	/// <summary>
	/// The x scale of the growing card side, and below it that of the shrinking side. Both stay
	/// within 0..1, and ShowInfo and ShowCard reset them to 0 and 1.
	/// </summary>
	private float			increaseCnt = 0;
	private float			decreaseCnt = 1;
	/// <summary>
	/// Scale change per second during the flip. At 60 frames per second one frame moves about 16 ×
	/// 0.0167 ≈ 0.27, so each half of the flip takes about four frames.
	/// </summary>
	private float			m_animSpeed = 16f;

	/// <summary>
	/// True while a flip runs. Update clears it, and releases UIManager input blocking, on the
	/// frame after the growing side reaches scale 1.
	/// </summary>
	private bool			m_bShowAnimation;
	Transform m_decreaseScale = null;
	Transform m_IncreaseScale = null;
	/// <summary>
	/// Selector position used by the arrow handlers. It is always stored as the value returned by
	/// ScrollItem, so it stays inside ScrollItem's clamp range.
	/// </summary>
	private int				m_iScrollItemIndex;

	/// <summary>
	/// SpriteText objects for the offer countdowns, collected in the order offer posters were
	/// built. UpdateTimer writes the n-th visible offer's time into entry n. Both lists are cleared
	/// on each rebuild in CreateInAppScreenScrollList.
	/// </summary>
	private List<GameObject> GOwCoinTimerList = new List<GameObject>();
	private List<GameObject> GOwCashTimerList = new List<GameObject>();

	/// <summary>
	/// Timer button of the silver bonus poster. LateUpdate ticks it while the offer is PENDING and
	/// sets it back to null when the offer ends.
	/// </summary>
	private UIButton btnSilverBonusTimer;

	/// <summary>
	/// Binary DateTime of the bonus offer end, taken from CheckForBonusOfferTime in InitScreen, or
	/// -1 when there is none. LateUpdate sets it back to -1 on expiry, which also turns off bonus
	/// payouts in the poster builders and buy handlers, since they test for a value above 0.
	/// </summary>
	private long bonusOfferEndTicks = -1;
	/// <summary>
	/// Timer buttons of the posters that show a bonus payout. All of them display the same shared
	/// end time.
	/// </summary>
	private List<UIButton> bonusOfferTimers = new List<UIButton>();
	/// <summary>
	/// Timer background of the last poster that showed a bonus or contextual timer. LateUpdate
	/// hides it when the contextual timer is dropped.
	/// </summary>
	private Transform transTimerBg;

	/// <summary>
	/// Countdown label for the contextual limited-time cash offer. CashSelectorScreen sets it, and
	/// each rebuild sets it to null first. LateUpdate treats a non-null value as the sign that such
	/// an offer is on screen.
	/// </summary>
	private SpriteText txtTimer;
	private SpriteText txtExtraQty;
	/// <summary>
	/// Last section index passed to SnapFunctionality. LateUpdate uses it to rebuild the same
	/// section when a timer expires.
	/// </summary>
	int currentSelction = 0;
	#endregion Variables

	#region UnityCallbacks
	void	Start ()
	{
		base.Start();
		m_InAppData = SecureData.InAppData.Instance;
		// Both objects are looked up by name each time the screen starts. If one is missing,
		// GameObject.Find returns null, the GetComponent call throws, and the rest of Start does
		// not run.
		m_InappPurchase = GameObject.Find( "inapp_purchase" ).GetComponent< InappPurchase >();
		m_InappPurchaseListener = GameObject.Find( "inapp_purchase_listener" ).GetComponent< InappPurchaseListener >();
		m_InappPurchaseListener.SetInappScreenPtr( this );

		m_transSlider = m_CM.Find( "Slider" );
		// The slider stays hidden until one of the init paths calls ShowInAppScreenMiscObject.
		HideInAppScreenMiscObject();
		// Must run before InitScreen, because InitScreen and every builder use the scroll lists,
		// title and arrows it looks up.
		GetAllHandler();
		// Unity's Invoke calls InitScreen by its string name 0.15 seconds later. Renaming
		// InitScreen without updating this string stops the screen from being built, and no
		// compile error is raised.
		Invoke( "InitScreen", 0.15f );
		// This handler is added on every Start and removed in OnDestroy.
		IronSourceEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();
		// The event is static, so without this removal it would keep a reference to this destroyed
		// screen and call it on the next credit.
		IronSourceEvents.onOfferwallAdCreditedEvent -= OfferwallAdCreditedEvent;
	}
	/// <summary>
	/// Writes the remaining offer time for the index-th cash offer label. The index is a position
	/// in GOwCashTimerList, counted over visible offers, not a position in m_CashDataList.
	/// </summary>
	void SetCashTimerText(SecureData.InAppData.CashData m_item, int index)
	{
		GOwCashTimerList[index].GetComponent<SpriteText>().Text = RGGameOfWhalesManager.GetTimeRemainingText(m_item.m_offerTime);
	}
	/// <summary>
	/// Coin counterpart of SetCashTimerText. The index is a position in GOwCoinTimerList.
	/// </summary>
	void SetCoinTimerText(SecureData.InAppData.CoinsData m_item, int index)
	{
		GOwCoinTimerList[index].GetComponent<SpriteText>().Text = RGGameOfWhalesManager.GetTimeRemainingText(m_item.m_offerTime);
	}
	/// <summary>
	/// Counts down the offer time of visible cash and coin entries by the unscaled seconds since
	/// the last call, and expires entries whose time is used up. Example: an m_offerTime of 120
	/// with 0.02 s since the last call becomes 119.98, and the label is rewritten. An entry at 0 or
	/// below is made invisible and passed to OnPnOfferAppearedItem, which rebuilds its section.
	/// </summary>
	void UpdateTimer()
	{
		int cntCash = 0,cntCoin = 0;
		for (int i = 0; i < m_InAppData.m_CashDataList.Count; i++)
		{
			if(m_InAppData != null && m_InAppData.m_CashDataList[i].m_IsOfferItemVisible)
			{
				if(m_InAppData.m_CashDataList[i].m_offerTime > 0)
				{
					// Time is only deducted while timer labels for this kind exist. With no cash
					// offer posters built, the stored time is left unchanged until a build with
					// labels.
					if (GOwCashTimerList.Count > 0) 
					{
						m_InAppData.m_CashDataList[i].m_offerTime -= (Time.unscaledTime-m_TimeScale);
						SetCashTimerText(m_InAppData.m_CashDataList[i],cntCash);
						// CoinSelectorScreen and CashSelectorScreen require this flag before they
						// show the offer layout on a poster.
						RGGameOfWhalesManager.IsOfferRunning = true;
						cntCash++;
					}
				}
				else if(m_InAppData.m_CashDataList[i].m_offerTime <= 0)
				{
					// Hiding the entry before the rebuild means the rebuilt section shows the
					// normal poster for it instead of the offer layout.
					m_InAppData.m_CashDataList[i].m_IsOfferItemVisible = false;
					OnPnOfferAppearedItem(m_InAppData.m_CashDataList[i].m_InappID);
						
				}
			}
		}
		
		for (int i = 0; i < m_InAppData.m_CoinsDataList.Count; i++)
		{
			if(m_InAppData != null && m_InAppData.m_CoinsDataList[i].m_IsOfferItemVisible)
			{	
				if(m_InAppData.m_CoinsDataList[i].m_offerTime > 0)
				{
					if (GOwCoinTimerList.Count > 0) 
					{
						m_InAppData.m_CoinsDataList[i].m_offerTime -= (Time.unscaledTime-m_TimeScale);
						SetCoinTimerText(m_InAppData.m_CoinsDataList[i],cntCoin);
						RGGameOfWhalesManager.IsOfferRunning = true;
						cntCoin++;
					}
				}
				else if(m_InAppData.m_CoinsDataList[i].m_offerTime <= 0)
				{
					m_InAppData.m_CoinsDataList[i].m_IsOfferItemVisible = false;
					OnPnOfferAppearedItem(m_InAppData.m_CoinsDataList[i].m_InappID);
						
				}					
			}
		}
		// Moved forward on every call, so the next call subtracts only the time since this one.
		m_TimeScale = Time.unscaledTime;
	}
	/// <summary>
	/// Subscribes to the static offer events only when the manager is enabled. OnDisable uses the
	/// same check to unsubscribe, so the flag has to stay the same while the screen is active, or a
	/// handler stays attached.
	/// </summary>
	void OnEnable()
	{
		if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
		{
		Debug.Log("############ GOW : OnEnable CAllback_Register");
		RGGameOfWhalesManager.OnOfferDisappearedItem += OnOfferDisappearedItem;
		RGGameOfWhalesManager.OnPnOfferAppearedItem += OnPnOfferAppearedItem;
		}
	}

	void OnDisable()
	{
		if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
		{
		Debug.Log("############ GOW : OnDisable CAllback_Deregister");
		RGGameOfWhalesManager.OnOfferDisappearedItem -= OnOfferDisappearedItem;
		RGGameOfWhalesManager.OnPnOfferAppearedItem -= OnPnOfferAppearedItem;
		}
	}

	/// <summary>
	/// Ids containing "premium" rebuild section 0 and all others rebuild section 1.
	/// SnapFunctionality also switches the visible section to that one.
	/// </summary>
	void OnOfferDisappearedItem(string _id)
	{
		Debug.Log("GOW OnOfferDisappearedItem : OnOfferBundle  Product ID " + _id);

		if(_id.Contains("premium"))
		{	
			Debug.Log("GOW OnOfferDisappearedItem : SnapFunctionality : Cash ");
			SnapFunctionality(0);
		}
		else
		{
			Debug.Log("GOW OnOfferDisappearedItem : SnapFunctionality : Coin ");
			SnapFunctionality(1);
		}

	}
	/// <summary>
	/// Same routing as OnOfferDisappearedItem. UpdateTimer also calls it directly when an offer's
	/// time runs out.
	/// </summary>
	void OnPnOfferAppearedItem(string _id)
	{
		Debug.Log("GOW OnPnOfferAppearedItem : OnOfferBundle  Product ID " + _id);
		if(_id.Contains("premium"))
		{	
			
				Debug.Log("GOW OnPnOfferAppearedItem : SnapFunctionality : Cash ");
				SnapFunctionality(0);
			
		}
		else
		{
			Debug.Log("GOW OnPnOfferAppearedItem : SnapFunctionality : Coin ");
			SnapFunctionality(1);
		}
		
	}

	
	
	/// <summary>
	/// Runs the offer timers first when the manager is enabled, then the card flip. In the flip,
	/// the shrinking side's x scale first falls to 0; then the sides swap positions and the growing
	/// side's scale climbs to 1. One more frame after that releases input and refreshes the poster
	/// list camera.
	/// </summary>
	void Update()
	{	
		if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
		{
			UpdateTimer();
		}
		if( m_bShowAnimation && m_IncreaseScale != null && m_decreaseScale != null)
		{
			if (decreaseCnt > 0) 
			{
				// Clamped at 0 so the scale never goes negative. For example, decreaseCnt 0.1 with
				// a step of 0.27 snaps to 0 instead of -0.17.
				float val = Time.deltaTime*m_animSpeed;
				if( (decreaseCnt - val) >0)
				{
					decreaseCnt -= Time.deltaTime*m_animSpeed;
				}
				else
				{
					decreaseCnt = 0;
				}
			}
			else
			{
				// This second half starts once the shrinking side is at 0 and repeats the swap
				// every frame. The zero-width side is pushed to z 100 and the other brought to z
				// 0.
				decreaseCnt = 0;
				m_decreaseScale.localPosition = m_offScreen;
				m_IncreaseScale.localPosition = m_onScreen;
				
				if (increaseCnt < 1)
				{
					float val = Time.deltaTime*m_animSpeed;				    
					if( (increaseCnt + val) < 1 )
					{
						increaseCnt += Time.deltaTime*m_animSpeed;
					}
					else
					{
						increaseCnt = 1;
					}
				}
				else
				{
					// Releases the input block set by ShowInfo or ShowCard. The poster list camera
					// is refreshed because the card's children moved.
					UIManager.instance.blockInput = false;
					m_objCoinPosterScrollList.UpdateCamera();
					increaseCnt = 1;
					m_bShowAnimation = false;
				}
				
			}	
			// Applied on every frame of the flip. Only x is scaled, so the card narrows and widens
			// sideways.
			m_decreaseScale.localScale =new Vector3(decreaseCnt,1,1);
			m_IncreaseScale.localScale =new Vector3(increaseCnt,1,1);
		}
	}
	#endregion UnityCallbacks

	#region Custom_Functions
	private void HideInAppScreenMiscObject()
	{
		m_transSlider.gameObject.SetActive( false );
	}
	/// <summary>
	/// Called by every init path right before the selector list is built.
	/// </summary>
	private void ShowInAppScreenMiscObject()
	{
		m_transSlider.gameObject.SetActive( true );
	}
	
	/// <summary>
	/// Builds the section selector once. If the list already has items nothing happens, so the
	/// repeated calls from InitScreen, InAppDataReceived and RequestToInappDataFailed do not
	/// duplicate it. Each string in m_InappSelectorList names a prefab under menuprefabs/inapp/,
	/// which is nested as container &gt; thumbnail background &gt; selector art.
	/// </summary>
	private void CreateInAppSelectorScrollList()
	{
		if( m_objInappSelectorScrollList.Count == 0 )
		{
			int count = 0;
			count = m_InAppData.m_InappSelectorList.Count;
			for( int i = 0; i < count; ++i )
			{
				string inappSelectorPrefab = m_InAppData.m_InappSelectorList[i];
				GameObject objInAppContainer = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource("menuprefabs/dealer/emptycontainer")
				                                                                    ,Vector3.zero ,Quaternion.identity );
				// The container's name gets its list position appended, so the second one ends in
				// 1.
				objInAppContainer.name = objInAppContainer.name + i;
				                                                                                
				BaseScreen.ChangSpriteTextObject( objInAppContainer );
				
				GameObject objInAppSelector = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource( "menuprefabs/inapp/thumbnailbg")
				                                                                   ,Vector3.zero ,Quaternion.identity );
				BaseScreen.ChangSpriteTextObject( objInAppSelector );
				
				GameObject objNewInAppSelector = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource( "menuprefabs/inapp/" + inappSelectorPrefab )
				                                                                      ,Vector3.zero ,Quaternion.identity );
				BaseScreen.ChangSpriteTextObject( objNewInAppSelector );
				// The parenting order gives container > thumbnail bg > selector. The selector art
				// is then offset by -1 on z from its background.
				objNewInAppSelector.transform.parent = objInAppSelector.transform;
				objInAppSelector.transform.parent = objInAppContainer.transform;
				objNewInAppSelector.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );
				// The list position of this container is the section index that
				// InappScrollistItemClicked later passes to SnapFunctionality.
				m_objInappSelectorScrollList.AddItem( objInAppContainer );
			}
		}
	}

    /// <summary>
    /// Fills the poster list for one section, but only when the list is empty, so callers have to
    /// clear it first, as SnapFunctionality does. The branch chain picks the viewable area, entry
    /// count and two asset paths for the section. Next, timer state from the previous build is
    /// reset, coin and cash entries are reordered, cohort packs are added ahead of the regular
    /// posters, and one builder per entry adds its poster. The scroll, arrow and text updates at
    /// the end run even when nothing was built.
    /// </summary>
    void CreateInAppScreenScrollList(    eInAppScreen eScreen )
    {
        Debug.Log("GOW : CreateInAppScreenScrollList " + eScreen);
			
		// Three starter packs share one page container; the i % 3 test below uses this value.
		int itemsInContainer = 3;
		float firstItemPosition = -7.77f;
		float containerWidth =  7.2f;
		
		if( m_objCoinPosterScrollList.Count == 0 )
		{
			int count = 0;			
			m_objCoinPosterScrollList.orientation = UIScrollList.ORIENTATION.HORIZONTAL;
			m_objCoinPosterScrollList.slider.gameObject.SetActive( true );
			
			string prefabName = null;
			string posterPath = null;
			
			if( eScreen == eInAppScreen.coin_selector )
			{
				// The viewable width is twice the left anchor's distance from the centre. For
				// example, an anchor at x -15 gives 30 units.
				m_objCoinPosterScrollList.viewableArea.x = Mathf.Abs( m_LM.localPosition.x ) * 2;
				m_objCoinPosterScrollList.viewableArea.y = 13.5f;
				count = m_InAppData.m_CoinsDataList.Count;
				prefabName = "menuprefabs/inapp/coinbase_posterbg";
				posterPath = "menuprefabs/inapp/coin_posters/coin_poster";
			}
			else if( eScreen == eInAppScreen.cash_selector )  
			{
				m_objCoinPosterScrollList.viewableArea.x = Mathf.Abs( m_LM.localPosition.x ) * 2;
				m_objCoinPosterScrollList.viewableArea.y = 13.5f;
				count = m_InAppData.m_CashDataList.Count;
				prefabName = "menuprefabs/inapp/cashbase_posterbg";
				posterPath = "menuprefabs/inapp/cash_posters/cash_poster";
			}
			else if( eScreen == eInAppScreen.battery_selector )
			{
				// With Globals.IsIPhoneX set, the list is moved to a fixed x for this section and
				// keeps its y. The robot pack, boost pack and default branches do the same with
				// their own x values.
				if (Globals.IsIPhoneX) 
				{
					this.m_objCoinPosterScrollList.gameObject.transform.localPosition = new Vector3(7.4f , this.m_objCoinPosterScrollList.gameObject.transform.localPosition.y);
				}
				m_objCoinPosterScrollList.slider.gameObject.SetActive( false );
				m_objCoinPosterScrollList.viewableArea.x = Mathf.Abs( m_LM.localPosition.x ) * 2;
				m_objCoinPosterScrollList.viewableArea.y = 13.5f;
				count = m_InAppData.m_NonConsumbablesDataList.Count;
				prefabName = "menuprefabs/inapp/batterybase_posterbg";
				posterPath = "menuprefabs/inapp/battery_posters/battery_poster";
				
			}
			else if( eScreen == eInAppScreen.robot_pack_selector )
			{
				if (Globals.IsIPhoneX) 
				{
					this.m_objCoinPosterScrollList.gameObject.transform.localPosition = new Vector3(2.5f , this.m_objCoinPosterScrollList.gameObject.transform.localPosition.y);
				}
				m_objCoinPosterScrollList.slider.gameObject.SetActive( true );
				m_objCoinPosterScrollList.viewableArea.x = Mathf.Abs( m_LM.localPosition.x ) * 2;
				m_objCoinPosterScrollList.viewableArea.y = 16.0f;
				count = m_InAppData.m_RobotPackDataList.Count;
				prefabName = "menuprefabs/inapp/robotpackbase_posterbg";
				posterPath = "menuprefabs/inapp/robotpack_posters/robotpack_posters";
			}
			else if( eScreen == eInAppScreen.boost_pack_selector )
			{
				if (Globals.IsIPhoneX) 
				{
					this.m_objCoinPosterScrollList.gameObject.transform.localPosition = new Vector3(2.5f , this.m_objCoinPosterScrollList.gameObject.transform.localPosition.y);
				}
				m_objCoinPosterScrollList.viewableArea.x = Mathf.Abs( m_LM.localPosition.x ) * 2;
				m_objCoinPosterScrollList.viewableArea.y = 13.5f;
				count = m_InAppData.m_BoostPackDataList.Count;
				prefabName = "menuprefabs/inapp/boostpackbase_posterbg";
				posterPath = "menuprefabs/inapp/extrapack_posters/boostpack_poster";
			}
			else if( eScreen == eInAppScreen.starterpack_selector )
			{
				m_objCoinPosterScrollList.slider.gameObject.SetActive( true );				
				// The starter pack section uses a fixed width of 29.5 instead of the anchor-based
				// width used by the other sections.
				m_objCoinPosterScrollList.viewableArea.x = 29.5f;
				m_objCoinPosterScrollList.viewableArea.y = 13.5f;
				count = m_InAppData.m_StarterPackDataList.Count;
				prefabName = "menuprefabs/inapp/starterpackbase_posterbg";
				posterPath = "menuprefabs/inapp/StarterPack_posters/starterpack_posters";
			}
			else
			{
				if (Globals.IsIPhoneX) 
				{
					this.m_objCoinPosterScrollList.gameObject.transform.localPosition = new Vector3(3.3f , this.m_objCoinPosterScrollList.gameObject.transform.localPosition.y);
				}
				m_objCoinPosterScrollList.viewableArea.x = Mathf.Abs( m_LM.localPosition.x ) * 2;
				m_objCoinPosterScrollList.viewableArea.y = 13.5f;
				// Without gSupersonicEnable, exactly three entries (0 to 2) are built whatever the
				// list size. The index 3 entry, which FreeCoinSelectorScreen treats as the
				// offerwall, is then left out.
				if (Globals.gSupersonicEnable) {
					count = m_InAppData.m_FreeCoinsCashData.Count;	
				}
				else
				{
					count = 3;
				}
				prefabName = "menuprefabs/inapp/freecoinscashbase_posterbg";
				posterPath = "menuprefabs/inapp/freecoinscash_poster/freecoinscash_poster";
				
			}
		
			m_objCoinPosterScrollList.UpdateCamera();
			int containerCount = 0;
			
			GameObject spawnGO = null;
			// Each rebuild destroys the old posters, so the timer references collected from them
			// are dropped here before the builders collect new ones.
			GOwCoinTimerList.Clear();
			GOwCashTimerList.Clear();
			if(Debug.isDebugBuild) Debug.Log("############### Count scroll List == " + count);
			bonusOfferTimers.Clear();
			txtTimer = null;

			// Starts in identity order; for example, a count of 4 gives 0,1,2,3. Only the coin and
			// cash sections are reordered.
			int[] sortedIndex = new int[count];
			for (int i = 0; i < sortedIndex.Length; i++) 
			{
				sortedIndex[i] = i;
			}
				
			if (eScreen == eInAppScreen.coin_selector) {
				
				sortedIndex = GetSortedCashIapIndex (sortedIndex, eInAppScreen.coin_selector);
			}
			else if (eScreen == eInAppScreen.cash_selector) {
				
				sortedIndex = GetSortedCashIapIndex (sortedIndex, eInAppScreen.cash_selector);
			}

			// The most popular pack appears only on the section matching its cost type: GOLD on
			// the cash section, SILVER on the coin section. It is added before the loop, so it is
			// the first poster.
			MostPopulatPackInfo objMP = CohortedInfoHandler.Instance.IsMostPopularPackAvailable();
			
			if( objMP != null && ((objMP.m_eCostType == eCostType.GOLD && eScreen == eInAppScreen.cash_selector) ||
			                      (objMP.m_eCostType == eCostType.SILVER && eScreen == eInAppScreen.coin_selector)))
			{
				AddMostPopularPack();
			}

			// The silver bonus pack comes next, after any most popular pack and before the coin
			// posters.
			if (eScreen == eInAppScreen.coin_selector) 
			{
				CheckAndAddSilverBonusPack();
			}

			for (int i = 0; i < count; ++i) 
            {                
				if( eScreen == eInAppScreen.coin_selector )
                {
					// sortedIndex maps display slot i to a data entry, so coin and cash posters
					// appear in the reordered sequence. The other sections pass i unchanged.
					CoinSelectorScreen(sortedIndex[i], count,prefabName,posterPath);

                }
				else if( eScreen == eInAppScreen.cash_selector )
                {
					CashSelectorScreen(sortedIndex[i], count,prefabName,posterPath);
                }
				else if( eScreen == eInAppScreen.battery_selector )
                {
					BatterySelectorScreen(i , count,prefabName,posterPath);
                }
				else if( eScreen == eInAppScreen.free_coins_cash_selector )
                {
					FreeCoinSelectorScreen(i , count,prefabName,posterPath);
                }
				else if( eScreen == eInAppScreen.robot_pack_selector )
                {
					RobotPackSelectorScreen(i , count,prefabName,posterPath);
                }
				else if( eScreen == eInAppScreen.boost_pack_selector )
                {
					BoostPackSelectorScreen(i , count,prefabName,posterPath);
					
                }
			    else if( eScreen == eInAppScreen.starterpack_selector )
				{
					// Both arrows are switched on when there are more than three starter packs.
					// UpdateArrows at the end of this method sets them again by position.
					if( count > 3 )
					{
						this.m_objleft_arrow.gameObject.SetActive(true);
						this.m_objright_arrow.gameObject.SetActive(true);
					}
					// A new page container is created at i 0, 3, 6 and so on.
					// StarterPackSelectorScreen adds it to the list once its third slot or the
					// last pack is filled. Example with 5 packs: containers are created at i 0 and
					// 3 and added at i 2 and 4.
					if(i%itemsInContainer == 0)
					{                    
						spawnGO = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource("menuprefabs/inapp/inapp_emptyposter_container")
						                                                         ,Vector3.zero ,Quaternion.identity );
						spawnGO.name = spawnGO.name + containerCount;
						containerCount++;
					}
					StarterPackSelectorScreen(i, count,prefabName,posterPath,spawnGO);					
				}              
            } 
        } 
		
		// These lines run whether or not the list was rebuilt above.
		m_objCoinPosterScrollList.ScrollToItem( 0, 0.5f );
		// Turns off dragging of the selector list; ScrollItem moves it programmatically.
		m_objInappSelectorScrollList.touchScroll = false;
		// Must be set before UpdateArrows, which reads it to decide whether the starter pack
		// arrows are used.
		m_InAppScreen = eScreen;
		UpdateArrows(0);
		ChangSpriteTextObject();
	}

	/// <summary>
	/// Adds one silver bonus poster when the cohort handler reports the pack and its offer is still
	/// PENDING. The texture and mask come from fixed asset paths and are applied only if they load.
	/// The timer button is stored in btnSilverBonusTimer with empty text, and LateUpdate fills in
	/// the countdown each frame. With analytics on, an impression is sent with whole minutes left;
	/// for example, an end 90 minutes 30 seconds away sends 90.
	/// </summary>
	private void CheckAndAddSilverBonusPack()
	{
		if(CohortedInfoHandler.Instance.IsSilverBonusPackAvailable() != null && CohortedInfoHandler.Instance.m_objSBPackInfo.m_eOfferStatus == eOfferStatus.PENDING)
		{
			GameObject objSilverBonusContainer = (GameObject)GameObject.Instantiate (AssetBundles.LoadResource("menuprefabs/inapp/silverbonus_posterbg") , Vector3.zero ,Quaternion.identity);
			BaseScreen.ChangSpriteTextObject(objSilverBonusContainer);
			
			Texture m_Texture = null;
			Transform transPoster = Utility.FindTransform(objSilverBonusContainer.transform , "coin_poster1");
			string imagePath = "store_images/silver_bonus_pack";
			m_Texture = (Texture)AssetBundles.LoadResource(imagePath);
			//Load Image from Asset Bundle
			if (m_Texture != null) {
				transPoster.GetComponent<Renderer> ().material.SetTexture ("_MainTex", m_Texture);
			}
			
			Texture m_MaskTexture = null;
			string maskPath = "store_images/silver_bonus_pack_mask";
			m_MaskTexture = (Texture)AssetBundles.LoadResource(maskPath);
			//Load Image from Asset Bundle
			if (m_MaskTexture != null) {
				transPoster.GetComponent<Renderer> ().material.SetTexture ("_MaskTex", m_MaskTexture);
			}
			
			SpriteText textHeader = Utility.FindTransform(objSilverBonusContainer.transform, "title_text").GetComponent<SpriteText>();
			textHeader.Text = GetValueText( "silverbonus_pack_header" );
			
			SpriteText textQty = Utility.FindTransform(objSilverBonusContainer.transform, "quantity").GetComponent<SpriteText>();
			
			UIButton btnBuy = Utility.FindTransform(objSilverBonusContainer.transform, "buy_btn").GetComponent<UIButton>();
			btnBuy.SetValueChangedDelegate(BuySilverBonusPack);
			// Shows the store price for the trimmed product id, or the localized buy text when
			// getPrice returns null or empty.
			btnBuy.Text = string.IsNullOrEmpty(m_InAppData.getPrice(CohortedInfoHandler.Instance.m_objSBPackInfo.m_sProductID.Trim())) ? GetValueText( "buy_text" ) : m_InAppData.getPrice(CohortedInfoHandler.Instance.m_objSBPackInfo.m_sProductID.Trim());
			textQty.Text = Globals.SILVER_SYMBOL + CohortedInfoHandler.Instance.m_objSBPackInfo.m_iQuantity.ToString();

			btnSilverBonusTimer = Utility.FindTransform(objSilverBonusContainer.transform, "timer_bg").GetComponent<UIButton>();
			btnSilverBonusTimer.Text = string.Empty;

			m_objCoinPosterScrollList.AddItem( objSilverBonusContainer );
			if (Globals.gRGAEnable)
			{
				TimeSpan diffResult = new TimeSpan(0);
				// m_lTime holds a DateTime in ToBinary form. Subtracting the current game time
				// gives the time left.
				diffResult = DateTime.FromBinary(CohortedInfoHandler.Instance.m_objSBPackInfo.m_lTime) - Globals.GetDateTime();
				
				Globals.SendRGA("Cohorted_Store" , "Impression" , "Silver_Bonus_Pack" , CohortedInfoHandler.Instance.m_objSBPackInfo.m_iQuantity.ToString() , Globals.UserSessions.ToString() , ((int)diffResult.TotalMinutes).ToString() ,string.Empty,
				                string.Empty ,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty);
			}

		}
	}
	
	/// <summary>
	/// Buy flow for the silver bonus pack. With a connection and product data, it buys directly.
	/// With billing but no data, it parks the id for InAppDataReceived. Otherwise it shows a popup
	/// explaining why no purchase is possible.
	/// </summary>
	private void BuySilverBonusPack(IUIObject obj)
	{
		if(Utility.CheckInternetConnection())
		{
			if(m_bProductDataRecieved)
			{
				BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
				m_InappPurchase.BuyProduct(CohortedInfoHandler.Instance.m_objSBPackInfo.m_sProductID, 1);
			}
			else if( Globals.IsBillingAvailable )
			{
				m_productRequested = CohortedInfoHandler.Instance.m_objSBPackInfo.m_sProductID;
				// InAppDataReceived rebuilds the section stored in Globals.gInAppScreen, so this
				// selects the cash section for that rebuild.
				Globals.gInAppScreen = eInAppScreen.cash_selector;
			}
			else
			{
				ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchase_not_supported"), null, CallBackOK );
			}
		}
		else
		{
			ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK );
		}
	}

	/// <summary>
	/// Builds the most popular pack poster from m_objCurrMPPackInfo. The buy button shows the
	/// price, the quantity comes from the virtual item (Price2 for GOLD, Price1 for SILVER), and
	/// the description is formatted with m_iQuantity. The contents area shows either one robot card
	/// for SINGLE offers or up to six part thumbnails, one per '|'-separated entry. The asset names
	/// come from the content strings, so a string with too few parts or an unknown enum name makes
	/// the indexing or Enum.Parse throw.
	/// </summary>
	private void AddMostPopularPack()
	{
		if(CohortedInfoHandler.Instance.m_objCurrMPPackInfo != null)
		{
			GameObject objSilverBonusContainer = (GameObject)GameObject.Instantiate (AssetBundles.LoadResource("menuprefabs/inapp/mostpopular_posterbg") , Vector3.zero ,Quaternion.identity);
			BaseScreen.ChangSpriteTextObject(objSilverBonusContainer);
			
			SpriteText textHeader = Utility.FindTransform(objSilverBonusContainer.transform, "title_text").GetComponent<SpriteText>();
			textHeader.Text = GetValueText( "mostpopular_pack_header" );
			
			SpriteText textQty = Utility.FindTransform(objSilverBonusContainer.transform, "quantity").GetComponent<SpriteText>();
			
			UIButton btnBuy = Utility.FindTransform(objSilverBonusContainer.transform, "buy_btn").GetComponent<UIButton>();
			btnBuy.SetValueChangedDelegate(BuyMostPopularPack);
			btnBuy.Text = string.IsNullOrEmpty(m_InAppData.getPrice(CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_sProductID)) ? GetValueText( "buy_text" ) : m_InAppData.getPrice(CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_sProductID);

			if(CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_eCostType == eCostType.GOLD)
			{
				textQty.Text = Globals.GOLD_SYMBOL + Convert.ToInt32(Globals.virtualItems.GetItem(CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_sProductID).Price2);
			}
			else if(CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_eCostType == eCostType.SILVER)
			{
				textQty.Text = Globals.SILVER_SYMBOL + Convert.ToInt32(Globals.virtualItems.GetItem(CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_sProductID).Price1);
			}

			UIButton btnDesc = Utility.FindTransform(objSilverBonusContainer.transform, "more_bg").GetComponent<UIButton>();
			// mostpopular_pack_desc is a format string whose {0} receives m_iQuantity.
			btnDesc.Text = string.Format(GetValueText( "mostpopular_pack_desc" ) , CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_iQuantity);

			Transform transPack = Utility.FindTransform(objSilverBonusContainer.transform, "content_pos");
			// Children of content_pos are destroyed immediately rather than at frame end, so they
			// are gone before the new content is parented there in this same call.
			if(transPack.childCount>0)
			{
				for(int i=0;i<transPack.childCount;i++)
				{
					UnityEngine.Object.DestroyImmediate(transPack.GetChild(i).gameObject);
				}
			}

			// SINGLE contents are two '-'-separated parts. The first part picks the medium robot
			// card texture. The second is parsed as eLeague and shown as the stage number enum
			// value + 1, so a league with value 2 shows stage 3.
			if(CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_eOfferType == eCOfferType.SINGLE)
			{
				GameObject objContents = (GameObject)GameObject.Instantiate (AssetBundles.LoadResource("menuprefabs/inapp/cohortedoffer_poster/content_1") , Vector3.zero ,Quaternion.identity);
				objContents.transform.SetParent(transPack);
				objContents.transform.localPosition = Vector3.zero;

				string[] arrMPack = CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_sOfferContents.Split('-');
				
				Transform part_0 = objContents.transform.Find("part_0");
				
				SpriteText leagueSprite = null;

				leagueSprite = part_0.Find("league_icon_0").GetComponent<SpriteText>();
				string part_num = arrMPack[0].ToString();
				string league_num = arrMPack[1].ToString();

				leagueSprite.transform.localPosition = new Vector3(2.35f,-1.44f,0f);
				leagueSprite.Text = GetValueText("stage_text") + " " + (int)((eLeague)Enum.Parse(typeof(eLeague), league_num.ToUpper())+1);
				
				string imagePath = "robotscards_ab/robot_bios_cards_medium/" + part_num + "_card_0";
				Texture m_Texture = (Texture)AssetBundles.LoadResource(imagePath);
				//Load Image from Asset Bundle
				if (m_Texture != null) {
					part_0.GetComponent<Renderer> ().material.SetTexture ("_MainTex", m_Texture);
				}
				
			}
			else
			{
				// Other offer types list '|'-separated parts. The content_N prefab is chosen by
				// the number of parts, so 3 parts load content_3.
				string[] arrPacks = CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_sOfferContents.Split('|');

				GameObject objContents = (GameObject)GameObject.Instantiate (AssetBundles.LoadResource("menuprefabs/inapp/cohortedoffer_poster/content_" + arrPacks.Length) , Vector3.zero ,Quaternion.identity);
				objContents.transform.SetParent(transPack);
				objContents.transform.localPosition = Vector3.zero;
				
				Transform part_0 = null;
				SpriteText leagueSprite = null;
				// At most six parts are drawn (part_0 to part_5). Each part string is
				// name-type-league, with a fourth element field for leagues at or above ELEMENTAL,
				// which also switches the label to the element symbol.
				for (int i = 0; i < arrPacks.Length && i < 6; i++) {
					
					part_0 = objContents.transform.Find ("part_" + i);
					leagueSprite = part_0.transform.Find ("league_icon_" + i).GetComponent<SpriteText> ();
					string[] arrMPack = arrPacks[i].Split('-');

					eBodyPartType partType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), arrMPack[1].ToUpper());
					eLeague league = (eLeague)Enum.Parse(typeof(eLeague), arrMPack[2].ToUpper());
					
					if (league < eLeague.ELEMENTAL) {
						leagueSprite.Text = Globals.GetLeagueSymbol(league);
					} else {				
						eElement element = (eElement)Enum.Parse (typeof(eElement), arrMPack[3].ToUpper());
						int markSprite = (int)eLeague.ELEMENTAL + (int)element;										
						leagueSprite.Text = Globals.GetElementSymbol (element);
					}
					// The thumbnail path uses the league value capped at 3, so a league with value
					// 5 loads the same 3_ thumbnail as league 3.
					int leagueIndex = (int)league;
					if((int)league>3)
						leagueIndex = 3;
					
					string imagePath = "byor/thumbnails/" + leagueIndex +"_"+arrMPack[0].ToLower() + "_" + partType.ToString().ToLower();
					Texture m_Texture = (Texture)AssetBundles.LoadResource (imagePath);
					//Load Image from Asset Bundle
					if (m_Texture != null) {
						part_0.GetComponent<Renderer> ().material.SetTexture ("_MainTex", m_Texture);
					}
				}
			}
			// The poster is added to the list before the analytics call, which sends user type,
			// offer type, contents, cost type, tier and session count.
			m_objCoinPosterScrollList.AddItem( objSilverBonusContainer );

			if (Globals.gRGAEnable)
			{
				Globals.SendRGA("Cohorted_Store" , "Impression" , "Most_Popular_Offer" , Globals.UserType.ToString() , 
				                CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_eOfferType.ToString() , 
				                CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_sOfferContents.ToString(),
				                CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_eCostType.ToString() ,
				                Tournament.Instance.CurrentProgressedTier.ToString(),
				                Globals.UserSessions.ToString() ,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty);
			}
		}
	}

	/// <summary>
	/// Same three-way buy flow as BuySilverBonusPack, but for the current most popular pack id,
	/// used without trimming.
	/// </summary>
	private void BuyMostPopularPack(IUIObject obj)
	{
		if(Utility.CheckInternetConnection())
		{
			if(m_bProductDataRecieved)
			{
				BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
				m_InappPurchase.BuyProduct(CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_sProductID, 1);
			}
			else if( Globals.IsBillingAvailable )
			{
				m_productRequested = CohortedInfoHandler.Instance.m_objCurrMPPackInfo.m_sProductID;
				Globals.gInAppScreen = eInAppScreen.cash_selector;
			}
			else
			{
				ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchase_not_supported"), null, CallBackOK );
			}
		}
		else
		{
			ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK );
		}
	}

	/// <summary>
	/// Builds one coin poster for data entry i at the player's current progressed tier. That tier
	/// indexes every per-tier array here: quantities, discount flags and texts, and incremental
	/// payouts. The offer, timer and offer-section layouts start hidden; the method then shows
	/// either the offer layout (offer running and entry visible) or the discount tag plus an
	/// extra-payout section. The buy button's name gets the entry's m_index so DoCoinInapp can read
	/// it back.
	/// </summary>
	private void CoinSelectorScreen(int i , int count , string prefabName , string posterPath)
	{
		int itemsInContainer = 3;
		float firstItemPosition = -9.5f;
		float containerWidth =  9f;
		GameObject objCoinContainer;
		GameObject objCoinPoster=null;
		int currProgressedTier = Tournament.Instance.CurrentProgressedTier;
		Texture m_Texture = null;
		m_objScreenTitle.Text = GetValueText( "silver_pack_text" );
		objCoinPoster  = ( GameObject )GameObject.Instantiate(AssetBundles.LoadResource(posterPath)
	                                                             ,Vector3.zero ,Quaternion.identity );
		BaseScreen.ChangSpriteTextObject( objCoinPoster );

		objCoinContainer = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource(prefabName)
		                                                                   ,Vector3.zero ,Quaternion.identity );
		objCoinContainer.name += " " + m_InAppData.m_CoinsDataList[i].m_index;
		objCoinPoster.transform.parent = objCoinContainer.transform;

		Transform goWOffer = objCoinContainer.transform.Find("iap_bg/gow_section");
		Utility.HideTransform(goWOffer,-50);
		string imagePath = "store_images/coins_" + m_InAppData.m_CoinsDataList[i].m_index;
		m_Texture = (Texture)AssetBundles.LoadResource(imagePath);
		//Load Image from Asset Bundle
		if (m_Texture != null) {
			objCoinPoster.GetComponent<Renderer> ().material.SetTexture ("_MainTex", m_Texture);}
		
		Texture m_MaskTexture = null;
		string maskPath = "store_images/mask_" + m_InAppData.m_CoinsDataList[i].m_index;
		m_MaskTexture = (Texture)AssetBundles.LoadResource(maskPath);
		//Load Image from Asset Bundle
		if (m_MaskTexture != null) {
			objCoinPoster.GetComponent<Renderer> ().material.SetTexture ("_MaskTex", m_MaskTexture);
		}

		Transform timer_bg = Utility.FindTransform(objCoinContainer.transform,"timer_bg");
		Utility.HideTransform(timer_bg,-50);
		Transform goSection = objCoinContainer.transform.Find("iap_bg/offer_section");
		Utility.HideTransform(goSection,-50);

		// The button is renamed first and then looked up by its new name. A name such as
		// "CoinBuyButton 4" carries m_index 4 to DoCoinInapp, which splits on the space.
		objCoinContainer.transform.Find( "iap_bg/CoinBuyButton" ).name += ( " " +  m_InAppData.m_CoinsDataList[i].m_index);
		objCoinContainer.transform.Find( "iap_bg/CoinBuyButton" + " " +  m_InAppData.m_CoinsDataList[i].m_index).GetComponent< UIButton >().AddValueChangedDelegate( DoCoinInapp );
		
		BaseScreen.ChangSpriteTextObject( objCoinContainer );
		
		// The store price is shown only when more than two online prices are loaded and this id
		// has a non-empty price. Otherwise the localized buy text is used.
		if( m_InAppData.m_OnlinePrice.Count > 2 &&
		   !string.IsNullOrEmpty(m_InAppData.getPrice(m_InAppData.m_CoinsDataList[i].m_InappID)))
		{
			objCoinContainer.transform.FindChild( "iap_bg/CoinBuyButton" + " " +  m_InAppData.m_CoinsDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = m_InAppData.getPrice(m_InAppData.m_CoinsDataList[i].m_InappID);
		}
		else
		{ 
			objCoinContainer.transform.FindChild( "iap_bg/CoinBuyButton" + " " +  m_InAppData.m_CoinsDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = GetValueText( "buy_text" );
		}

		// The offer layout takes priority: when it is shown, the discount tag, incremental payout
		// and bonus payout are all skipped for this poster.
		if(RGGameOfWhalesManager.IsGameOfWhalesEnable &&	RGGameOfWhalesManager.IsOfferRunning && m_InAppData.m_CoinsDataList[i].m_IsOfferItemVisible)
		{
			Utility.UnhideTransform(goWOffer,-1);
			Utility.FindTransform(goWOffer,"old_qty").GetComponent<SpriteText>().Text = m_InAppData.m_CoinsDataList[i].m_iQuantity[currProgressedTier].ToString();
		
			Utility.FindTransform(goWOffer,"new_qty").GetComponent<SpriteText>().Text = GetGowOfferCoinValue(i,eInAppScreen.coin_selector).ToString();
			Utility.FindTransform(goWOffer,"bonus_qty").GetComponent<SpriteText>().Text = m_InAppData.m_CoinsDataList[i].m_offerQty.ToString() + " %";
			// Collected so UpdateTimer can write this offer's countdown into it every frame.
			GOwCoinTimerList.Add(Utility.FindTransform(goWOffer,"timer_txt").gameObject);
		}
		else
		{
			if (m_InAppData.m_CoinsDataList[i].m_bIsOnDiscount[currProgressedTier]) {
				GameObject objDisctag = (GameObject)GameObject.Instantiate (AssetBundles.LoadResource("menuprefabs/inapp/discount_tag") , Vector3.zero ,Quaternion.identity);
				BaseScreen.ChangSpriteTextObject(objDisctag);
				objDisctag.name = "discount_tag";
				objDisctag.transform.Find("discount_text").GetComponent<SpriteText>().Text = m_InAppData.m_CoinsDataList[i].m_strDiscountText[currProgressedTier];
				objDisctag.transform.parent = objCoinContainer.transform;
				objDisctag.transform.localPosition = new Vector3(-1.15f , 2.55f , -2);
			}

			Utility.FindTransform(objCoinContainer.transform,"timer_txt").GetComponent<SpriteText>().Text = string.Empty;

			string extraOfferText = string.Empty;
			int extraPayout = 0;
			// m_dicIncrementalPayout is indexed by product id without a key check, so every coin
			// product id needs an entry there. Its per-tier array needs an element at the current
			// tier.
			if(CohortedInfoHandler.Instance.m_dicIncrementalPayout[m_InAppData.m_CoinsDataList[i].m_InappID].extraPayout[currProgressedTier] > 0) {
				extraPayout += CohortedInfoHandler.Instance.m_dicIncrementalPayout[m_InAppData.m_CoinsDataList[i].m_InappID].extraPayout[currProgressedTier];
				
				if (Globals.gRGAEnable)
				{
					Globals.SendRGA("Cohorted_Store" , "Impression" , "Increamental_Offer" , Globals.UserType.ToString() , m_InAppData.m_CoinsDataList[i].m_InappID , 
					                CohortedInfoHandler.Instance.m_dicIncrementalPayout[m_InAppData.m_CoinsDataList[i].m_InappID].extraPayout[currProgressedTier].ToString() ,eCostType.SILVER.ToString(),
					                currProgressedTier.ToString() ,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty);
				}
			}

			// Bonus payouts apply only while a bonus end time is set and bonus offers exist. The
			// text written here is unpadded H:M:S, for example 1:5:9; LateUpdate rewrites it
			// padded from the next frame on.
			if(bonusOfferEndTicks>0 && CohortedInfoHandler.Instance.m_lstBonusOffers.Count>0)
			{
				BounsPayout bounsPayout = CohortedInfoHandler.Instance.GetBonusOffers(m_InAppData.m_CoinsDataList[i].m_InappID);
				if(bounsPayout != null)
				{
					extraPayout += bounsPayout.bonusValue;
					TimeSpan diffResult = new TimeSpan(0);
					diffResult = DateTime.FromBinary(bonusOfferEndTicks) - Globals.GetDateTime();
					string timerStr = string.Format("{0}:{1}:{2}", diffResult.Hours, diffResult.Minutes, diffResult.Seconds);
					
					Utility.FindTransform(objCoinContainer.transform,"timer_bg").GetComponent<UIButton>().Text = timerStr;
					bonusOfferTimers.Add(Utility.FindTransform(objCoinContainer.transform,"timer_bg").GetComponent<UIButton>());
					transTimerBg = timer_bg;
					Utility.UnhideTransform(timer_bg,-1);
					
					if (Globals.gRGAEnable)
					{
						Globals.SendRGA("Cohorted_Store" , "Impression" , "Bonus_Payout_Timed_Offer" , Globals.UserType.ToString() , m_InAppData.m_CoinsDataList[i].m_InappID , 
						                bounsPayout.bonusValue.ToString() ,eCostType.SILVER.ToString(),
						                diffResult.Minutes.ToString() ,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty);
					}
				}
			}

			// extraPayout sums the incremental and bonus amounts. more_txt shows it as a whole
			// percent of the base quantity: 150 extra on 1000 gives 15%, and 155 on 1000 also
			// gives 15% because of integer division.
			if(extraPayout>0)
			{
				extraOfferText = " + " + extraPayout + " " + GetValueText( "rc2_name" );					
				Utility.UnhideTransform(goSection,-1);
				Utility.FindTransform(goSection,"old_qty").GetComponent<SpriteText>().Text = m_InAppData.m_CoinsDataList[i].m_iQuantity[currProgressedTier].ToString();
				// The new quantity is base plus extra, for example 1000 + 150 = 1150.
				Utility.FindTransform(goSection,"new_qty").GetComponent<SpriteText>().Text = "" + (((int)(m_InAppData.m_CoinsDataList[i].m_iQuantity[currProgressedTier]) + extraPayout));
				Utility.FindTransform(goSection,"bonus_qty").GetComponent<SpriteText>().Text = "+" + extraPayout;
				Utility.FindTransform(goSection,"more_txt").GetComponent<SpriteText>().Text = ((extraPayout*100)/(int)(m_InAppData.m_CoinsDataList[i].m_iQuantity[currProgressedTier])) + "% " + GetValueText("more_text");
			}
		}


		objCoinContainer.transform.Find( "iap_bg/coin_gradient/Quantity" ).GetComponent<SpriteText>().Text = m_InAppData.m_CoinsDataList[i].m_iQuantity[currProgressedTier].ToString();
		objCoinContainer.transform.Find( "title_bg/title_text" ).GetComponent<SpriteText>().Text = GetValueText( m_InAppData.m_CoinsDataList[i].m_eCoinsItem.ToString() );
		m_objCoinPosterScrollList.AddItem( objCoinContainer );
	}
	
	/// <summary>
	/// Cash counterpart of CoinSelectorScreen. Quantity, discount flag and discount text are single
	/// values here rather than per-tier arrays, while incremental payouts are still read at the
	/// current tier. Besides the bonus payout, it handles the contextual limited-time offer, whose
	/// countdown is stored in txtTimer for LateUpdate.
	/// </summary>
	private void CashSelectorScreen(int i , int count , string prefabName , string posterPath)
	{
		int itemsInContainer = 3;
		float firstItemPosition = -9.5f;
		float containerWidth =  9f;
		GameObject objCoinContainer;
		GameObject objCoinPoster=null;
		Color cashColor = new Color(0.94f, 0.78f, 0.067f, 1.0f);
		int currProgressedTier = Tournament.Instance.CurrentProgressedTier;
		m_objScreenTitle.Text = GetValueText( "gold_pack_text" );
			
		Texture m_Texture = null;
		objCoinPoster  = ( GameObject )GameObject.Instantiate(AssetBundles.LoadResource(posterPath) ,Vector3.zero ,Quaternion.identity );	                                                            
		BaseScreen.ChangSpriteTextObject( objCoinPoster );
		objCoinContainer  = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource(prefabName)
		                                                         ,Vector3.zero ,Quaternion.identity );
		BaseScreen.ChangSpriteTextObject(objCoinContainer);
		objCoinContainer.name += " " + m_InAppData.m_CashDataList[i].m_index;
		objCoinPoster.transform.parent = objCoinContainer.transform;

		Transform goWOffer = objCoinContainer.transform.Find("iap_bg/gow_section");
		Utility.HideTransform(goWOffer,-50);
		string imagePath = "store_images/cash_" + m_InAppData.m_CashDataList[i].m_index;
		m_Texture = (Texture)AssetBundles.LoadResource(imagePath);
		//Load Image from Asset Bundle
		if (m_Texture != null) {objCoinPoster.GetComponent<Renderer> ().material.SetTexture ("_MainTex", m_Texture);}
		
		Texture m_MaskTexture = null;
		string maskPath = "store_images/mask_" + m_InAppData.m_CashDataList[i].m_index;
		m_MaskTexture = (Texture)AssetBundles.LoadResource(maskPath);
		//Load Image from Asset Bundle
		if (m_MaskTexture != null) {
			objCoinPoster.GetComponent<Renderer> ().material.SetTexture ("_MaskTex", m_MaskTexture);
		}
		Transform timer_bg = Utility.FindTransform(objCoinContainer.transform,"timer_bg");
		Utility.HideTransform(timer_bg,-50);

		Transform goSection = objCoinContainer.transform.Find("iap_bg/offer_section");
		Utility.HideTransform(goSection,-50);

		objCoinContainer.transform.Find( "iap_bg/CashBuyButton" ).name += ( " " +  m_InAppData.m_CashDataList[i].m_index);
		objCoinContainer.transform.Find( "iap_bg/CashBuyButton" + " " +  m_InAppData.m_CashDataList[i].m_index).GetComponent< UIButton >().AddValueChangedDelegate( DoCashInapp );

		if( m_InAppData.m_OnlinePrice.Count > 2 &&
		   !string.IsNullOrEmpty(m_InAppData.getPrice(m_InAppData.m_CashDataList[i].m_InappID)))
		{
			objCoinContainer.transform.FindChild( "iap_bg/CashBuyButton" + " " +  m_InAppData.m_CashDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = m_InAppData.getPrice(m_InAppData.m_CashDataList[i].m_InappID);
		}
		else
		{ 
			objCoinContainer.transform.FindChild( "iap_bg/CashBuyButton" + " " +  m_InAppData.m_CashDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = GetValueText( "buy_text" );
		}

		if(RGGameOfWhalesManager.IsGameOfWhalesEnable && RGGameOfWhalesManager.IsOfferRunning && m_InAppData.m_CashDataList[i].m_IsOfferItemVisible)
		{
			Debug.Log("###############  m_InAppData.m_CashDataList[i].m_InappID ==> " + m_InAppData.m_CashDataList[i].m_InappID);
			Utility.UnhideTransform(goWOffer,-1);
			Utility.FindTransform(goWOffer,"old_qty").GetComponent<SpriteText>().Text = m_InAppData.m_CashDataList[i].m_iQuantity.ToString();
			Utility.FindTransform(goWOffer,"new_qty").GetComponent<SpriteText>().Text = GetGowOfferCoinValue( i,eInAppScreen.cash_selector).ToString();
			Utility.FindTransform(goWOffer,"bonus_qty").GetComponent<SpriteText>().Text = m_InAppData.m_CashDataList[i].m_offerQty.ToString() + " %";
			
			GOwCashTimerList.Add(Utility.FindTransform(goWOffer,"timer_txt").gameObject);
		}
		else
		{
			if (m_InAppData.m_CashDataList[i].m_bIsOnDiscount) {
				GameObject objDisctag = (GameObject)GameObject.Instantiate (AssetBundles.LoadResource("menuprefabs/inapp/discount_tag") , Vector3.zero ,Quaternion.identity);
				BaseScreen.ChangSpriteTextObject(objDisctag);
				objDisctag.name = "discount_tag";
				objDisctag.transform.Find("discount_text").GetComponent<SpriteText>().Text = m_InAppData.m_CashDataList[i].m_strDiscountText;
				objDisctag.transform.parent = objCoinContainer.transform;
				objDisctag.transform.localPosition = new Vector3(-1.15f , 2.55f , -2);
			}

			string extraOfferText = string.Empty;
			int extraPayout = 0;
			if(CohortedInfoHandler.Instance.m_dicIncrementalPayout[m_InAppData.m_CashDataList[i].m_InappID].extraPayout[currProgressedTier] > 0) {
				extraPayout += CohortedInfoHandler.Instance.m_dicIncrementalPayout[m_InAppData.m_CashDataList[i].m_InappID].extraPayout[currProgressedTier];
				if (Globals.gRGAEnable)
				{
					Globals.SendRGA("Cohorted_Store" , "Impression" , "Increamental_Offer" , Globals.UserType.ToString() , m_InAppData.m_CashDataList[i].m_InappID , 
					                CohortedInfoHandler.Instance.m_dicIncrementalPayout[m_InAppData.m_CashDataList[i].m_InappID].extraPayout[currProgressedTier].ToString(),eCostType.GOLD.ToString(),currProgressedTier.ToString() ,string.Empty,
					                string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty);
				}
			}
		
			if(bonusOfferEndTicks>0 && CohortedInfoHandler.Instance.m_lstBonusOffers.Count>0)
			{
				BounsPayout bounsPayout = CohortedInfoHandler.Instance.GetBonusOffers(m_InAppData.m_CashDataList[i].m_InappID);
				if(bounsPayout != null)
				{
					extraPayout += bounsPayout.bonusValue;
					TimeSpan diffResult = new TimeSpan(0);
					diffResult = DateTime.FromBinary(bonusOfferEndTicks) - Globals.GetDateTime();
					string timerStr = string.Format("{0}:{1}:{2}", diffResult.Hours, diffResult.Minutes, diffResult.Seconds);
					
					Utility.FindTransform(objCoinContainer.transform,"timer_bg").GetComponent<UIButton>().Text = timerStr;
					bonusOfferTimers.Add(Utility.FindTransform(objCoinContainer.transform,"timer_bg").GetComponent<UIButton>());

					Utility.UnhideTransform(timer_bg,-1);
					
					if (Globals.gRGAEnable)
					{
						Globals.SendRGA("Cohorted_Store" , "Impression" , "Bonus_Payout_Timed_Offer" , Globals.UserType.ToString() , m_InAppData.m_CashDataList[i].m_InappID , 
						                bounsPayout.bonusValue.ToString() ,eCostType.GOLD.ToString(),
						                diffResult.Minutes.ToString() ,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty);
					}

					// When a bonus timer is shown and the running contextual offer is a pending
					// limited-time EXTRA_BONUS_IAP deal for this same product, the handler's
					// UpdateOfferDataInPrefs is called.
					if(ContextualOffersHandler.Instance.m_bIsAnyOfferRunning && ContextualOffersHandler.Instance.m_objCurrCInfo != null && (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.LIMITED_TIME) && ContextualOffersHandler.Instance.m_objCurrCInfo.m_eStatus == eOfferStatus.PENDING && ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType == ePackType.EXTRA_BONUS_IAP && ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents == m_InAppData.m_CashDataList[i].m_InappID )
					{
						ContextualOffersHandler.Instance.UpdateOfferDataInPrefs();
					}
				}
			}
			else // if extra offer is not ready then verify contextual offer
			if(ContextualOffersHandler.Instance.m_bIsAnyOfferRunning && ContextualOffersHandler.Instance.m_objCurrCInfo != null && (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.LIMITED_TIME) && ContextualOffersHandler.Instance.m_objCurrCInfo.m_eStatus == eOfferStatus.PENDING && ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents == m_InAppData.m_CashDataList[i].m_InappID )
			{
					// Reached when no bonus offer applies and the running, pending, limited-time
					// contextual offer targets this product. Its discount percent becomes extra
					// payout: quantity 500 at 10 percent adds (int)(500 × 10 / 100) = 50. The
					// timer text starts empty and LateUpdate fills it.
					txtTimer = Utility.FindTransform(objCoinContainer.transform,"timer_txt").GetComponent<SpriteText>();
					txtTimer.Text = string.Empty;
					extraPayout += (int)((int)(m_InAppData.m_CashDataList[i].m_iQuantity) * ContextualOffersHandler.Instance.m_objCurrCInfo.m_iPackDisc / (float)100);			
					transTimerBg = timer_bg;
					Utility.UnhideTransform(timer_bg,-1);
			}


			if(extraPayout>0)
			{
				extraOfferText = " + " + extraPayout + " " + GetValueText( "rc2_name" );
				
				Utility.UnhideTransform(goSection,-1);
				Utility.FindTransform(goSection,"old_qty").GetComponent<SpriteText>().Text = m_InAppData.m_CashDataList[i].m_iQuantity.ToString();
				Utility.FindTransform(goSection,"new_qty").GetComponent<SpriteText>().Text = "" + (((int)(m_InAppData.m_CashDataList[i].m_iQuantity) + extraPayout));
				Utility.FindTransform(goSection,"bonus_qty").GetComponent<SpriteText>().Text = "+" + extraPayout;
				Utility.FindTransform(goSection,"more_txt").GetComponent<SpriteText>().Text = ((extraPayout*100)/(int)(m_InAppData.m_CashDataList[i].m_iQuantity)) + "% " + GetValueText("more_text");
			}
		}
		// String concatenation converts the Color value to text and places it before the quantity.
		objCoinContainer.transform.Find( "iap_bg/cash_gradient/Quantity" ).GetComponent<SpriteText>().Text = cashColor + (m_InAppData.m_CashDataList[i].m_iQuantity.ToString());
		objCoinContainer.transform.Find( "title_bg/title_text" ).GetComponent<SpriteText>().Text = GetValueText( m_InAppData.m_CashDataList[i].m_eCashItem.ToString() );
		m_objCoinPosterScrollList.AddItem( objCoinContainer );
	}

	/// <summary>
	/// Offer quantity is base plus the offer percentage of base, truncated. Example: quantity 1000
	/// with m_offerQty 20 gives 1000 + (int)(1000 × 0.20) = 1200. Coins read the quantity at the
	/// current progressed tier; cash reads the single quantity.
	/// </summary>
	int GetGowOfferCoinValue(int index , eInAppScreen eScreen)
	{
		int gowOfferCoinValue = 0 ;
        if(eScreen == eInAppScreen.coin_selector)
		gowOfferCoinValue = (int)m_InAppData.m_CoinsDataList[index].m_iQuantity[Tournament.Instance.CurrentProgressedTier] +
		(int)((int)(m_InAppData.m_CoinsDataList[index].m_iQuantity[Tournament.Instance.CurrentProgressedTier]) * ((double)m_InAppData.m_CoinsDataList[index].m_offerQty/100));
		else
		gowOfferCoinValue = (int)m_InAppData.m_CashDataList[index].m_iQuantity +
			(int)((int)(m_InAppData.m_CashDataList[index].m_iQuantity) * ((double)m_InAppData.m_CashDataList[index].m_offerQty/100));
		
		return gowOfferCoinValue;
	}
	
	/// <summary>
	/// Builds one boost pack poster; the poster prefab path is the base path plus the entry's
	/// m_index. Rewards from getExtraBoostPackList are "name-count" strings: underscores in the
	/// name become spaces, and both parts are upper-cased into Reward1, Reward2 and so on. For
	/// example, "extra_time-3" shows "EXTRA TIME" and "3". A discount shows its text in the offer
	/// section.
	/// </summary>
	private void BoostPackSelectorScreen(int i , int count , string prefabName , string posterPath)
	{
		int itemsInContainer = 3;
		float firstItemPosition = -9.5f;
		float containerWidth =  9f;
		GameObject objCoinContainer;
		GameObject objCoinPoster=null;
		Color cashColor = new Color(0.94f, 0.78f, 0.067f, 1.0f);
		int currProgressedTier = Tournament.Instance.CurrentProgressedTier;
		m_objScreenTitle.Text = GetValueText( "extra_pack_text" );
		
		objCoinPoster  = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource(posterPath + m_InAppData.m_BoostPackDataList[i].m_index)
		                                                      ,Vector3.zero ,Quaternion.identity );			

		BaseScreen.ChangSpriteTextObject( objCoinPoster );
		objCoinContainer = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource(prefabName)
		                                                        ,Vector3.zero ,Quaternion.identity );
		BaseScreen.ChangSpriteTextObject( objCoinContainer );
		objCoinContainer.name += " " + m_InAppData.m_BoostPackDataList[i].m_index;
		objCoinPoster.transform.parent = objCoinContainer.transform;
		objCoinContainer.transform.Find( "iap_bg/ExtraPackBuyButton" ).name += ( " " +  m_InAppData.m_BoostPackDataList[i].m_index);
		objCoinContainer.transform.Find( "iap_bg/ExtraPackBuyButton" + " " +  m_InAppData.m_BoostPackDataList[i].m_index).GetComponent< UIButton >().AddValueChangedDelegate( DoBoostPackInapp );

		if( m_InAppData.m_OnlinePrice.Count > 2 &&
		   !string.IsNullOrEmpty(m_InAppData.getPrice(m_InAppData.m_BoostPackDataList[i].m_InappID)))
		{
			objCoinContainer.transform.FindChild( "iap_bg/ExtraPackBuyButton" + " " +  m_InAppData.m_BoostPackDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = m_InAppData.getPrice(m_InAppData.m_BoostPackDataList[i].m_InappID);
		}
		else
		{ 
			objCoinContainer.transform.FindChild( "iap_bg/ExtraPackBuyButton" + " " +  m_InAppData.m_BoostPackDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = GetValueText( "buy_text" );
		}

		Transform goSection = objCoinContainer.transform.Find("iap_bg/offer_section");
		Utility.HideTransform(goSection,-50);

		objCoinContainer.transform.Find( "title_bg/title_text" ).GetComponent<SpriteText>().Text = GetValueText( m_InAppData.m_BoostPackDataList[i].m_eExtraPackItem.ToString() );

		List<string> listreward = m_InAppData.getExtraBoostPackList(m_InAppData.m_BoostPackDataList[i].m_InappID);

		// The prefab needs one Reward<k+1>_name and _cnt pair per reward. A pack with more rewards
		// than labels makes Find return null, and the GetComponent call after it throws.
		for(int k=0;k<listreward.Count;k++)
		{
			Debug.Log(" Reward Name =" + listreward[k]);
			string[] array_k=listreward[k].Split('-');
			string rmstr_k=array_k[0];
			string new_rmstr_k;
			new_rmstr_k=rmstr_k.Replace('_',' ');

			objCoinContainer.transform.Find("iap_bg/Rewards/Reward"+(k+1)+"_name").GetComponent<SpriteText>().Text=new_rmstr_k.ToString().ToUpper();
			objCoinContainer.transform.Find("iap_bg/Rewards/Reward"+(k+1)+"_cnt").GetComponent<SpriteText>().Text=array_k[1].ToString().ToUpper();
		}
		if (m_InAppData.m_BoostPackDataList[i].m_bIsOnDiscount) {
			Utility.UnhideTransform(goSection,-1);
			Utility.FindTransform(goSection,"more_txt").GetComponent<SpriteText>().Text = m_InAppData.m_BoostPackDataList[i].m_strDiscountText;
		}

		m_objCoinPosterScrollList.AddItem( objCoinContainer );
	}
	/// <summary>
	/// Builds a two-sided non-consumable poster. The front has the buy button and an info icon that
	/// flips to the back through ShowInfo; the back has the description and an icon that flips back
	/// through ShowCard. The front text depends on m_index: 0 uses fast recharge, 1 uses reward
	/// doubler, and 2 or 3 use an extratimer key ending in the quantity. Owned items get a
	/// disabled, relabelled button, and discount, hot selling and new tags are added at the same
	/// spot.
	/// </summary>
	private void BatterySelectorScreen(int i , int count , string prefabName , string posterPath)
	{
		int itemsInContainer = 3;
		float firstItemPosition = -9.5f;
		float containerWidth =  9f;
		GameObject objCoinContainer;
		GameObject objCoinPoster=null;
		m_objScreenTitle.Text = GetValueText( "extra_text" );
		
		objCoinPoster  = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource(posterPath + m_InAppData.m_NonConsumbablesDataList[i].m_index)
		                                                      ,Vector3.zero ,Quaternion.identity );
		BaseScreen.ChangSpriteTextObject( objCoinPoster );
		objCoinContainer = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource(prefabName)
		                                                        ,Vector3.zero ,Quaternion.identity );
		BaseScreen.ChangSpriteTextObject( objCoinContainer );
		objCoinContainer.name += " " + m_InAppData.m_NonConsumbablesDataList[i].m_index;

		Transform transFront = objCoinContainer.transform.Find("front");
		Transform transBack = objCoinContainer.transform.Find("back");

		objCoinPoster.transform.parent = transFront.transform;

		if (m_InAppData.m_NonConsumbablesDataList [i].m_index == 0) {
			transFront.Find("iap_bg/cash_gradient/Quantity").GetComponent<SpriteText>().Text =  GetValueText( "fast_recharge_title" );
		}
		if (m_InAppData.m_NonConsumbablesDataList [i].m_index == 1) {  
			transFront.Find("iap_bg/cash_gradient/Quantity").GetComponent<SpriteText>().Text =  GetValueText( "reward_doubler_title" );
		}
		if (m_InAppData.m_NonConsumbablesDataList [i].m_index == 2 || m_InAppData.m_NonConsumbablesDataList [i].m_index == 3) {
			// The key is "extratimer" followed by the quantity, so a quantity of 30 reads
			// extratimer30.
			transFront.transform.Find("iap_bg/cash_gradient/Quantity").GetComponent<SpriteText>().Text =  GetValueText( "extratimer" + m_InAppData.m_NonConsumbablesDataList[i].m_iQuantity.ToString());
		}

		transFront.Find( "iap_bg/BatteryBuyButton" ).name += ( " " +  m_InAppData.m_NonConsumbablesDataList[i].m_index);
		transFront.Find( "iap_bg/BatteryBuyButton" + " " +  m_InAppData.m_NonConsumbablesDataList[i].m_index).GetComponent< UIButton >().AddValueChangedDelegate( DoNonConsumableInapp );

		if( m_InAppData.m_OnlinePrice.Count > 2 &&
		   !string.IsNullOrEmpty(m_InAppData.getPrice(m_InAppData.m_NonConsumbablesDataList[i].m_InappID)))
		{
			transFront.FindChild( "iap_bg/BatteryBuyButton" + " " +  m_InAppData.m_NonConsumbablesDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = m_InAppData.getPrice(m_InAppData.m_NonConsumbablesDataList[i].m_InappID);
		}
		else
		{ 
			transFront.FindChild( "iap_bg/BatteryBuyButton" + " " +  m_InAppData.m_NonConsumbablesDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = GetValueText( "buy_text" );
		}
		
		transFront.Find( "title_bg/title_text" ).GetComponent<SpriteText>().Text = GetValueText( m_InAppData.m_NonConsumbablesDataList[i].m_eBatteryItem.ToString() );
		transFront.Find( "title_bg/info_icon" ).GetComponent<UIButton>().SetValueChangedDelegate( ShowInfo );

		// hide already purchased items
		if(i==0 && SecureData.UserData.Instance.RobotBattery.IsFastRechargeEnable == 1) {
			// Position 0 counts as bought once the fast recharge flag is 1. The button is disabled
			// and its label set to items_purchased. These checks go by list position i, not by
			// m_index.
			transFront.Find( "iap_bg/BatteryBuyButton" + " " +  m_InAppData.m_NonConsumbablesDataList[i].m_index).GetComponent< UIButton >().controlIsEnabled = false;
			transFront.Find( "iap_bg/BatteryBuyButton" + " " +  m_InAppData.m_NonConsumbablesDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = GetValueText( "items_purchased" );
		}
		// Position 1 counts as bought when the stored doubler equals this entry's quantity.
		// Position 2 counts as bought when the match time limit level has reached the quantity.
		if(i==1 && SecureData.UserData.Instance.InappRewardCoinDoubler == m_InAppData.m_NonConsumbablesDataList[i].m_iQuantity) {
			transFront.Find( "iap_bg/BatteryBuyButton" + " " +  m_InAppData.m_NonConsumbablesDataList[i].m_index).GetComponent< UIButton >().controlIsEnabled = false;
			transFront.Find( "iap_bg/BatteryBuyButton" + " " +  m_InAppData.m_NonConsumbablesDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = GetValueText( "items_purchased" );
		}
		else if( i == 2 && SecureData.UserData.Instance.MatchTimeLimitLevel >= m_InAppData.m_NonConsumbablesDataList[i].m_iQuantity ) {
			transFront.Find( "iap_bg/BatteryBuyButton" + " " +  m_InAppData.m_NonConsumbablesDataList[i].m_index).GetComponent< UIButton >().controlIsEnabled = false;
			transFront.Find( "iap_bg/BatteryBuyButton" + " " +  m_InAppData.m_NonConsumbablesDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = GetValueText( "items_purchased" );
		}

		// All three tags use the same local position, so when several flags are set the tags
		// overlap.
		if (m_InAppData.m_NonConsumbablesDataList[i].m_bIsOnDiscount) {
			GameObject objDisctag = (GameObject)GameObject.Instantiate (AssetBundles.LoadResource("menuprefabs/inapp/discount_tag") , Vector3.zero ,Quaternion.identity);
			BaseScreen.ChangSpriteTextObject(objDisctag);
			objDisctag.transform.Find("discount_text").GetComponent<SpriteText>().Text = m_InAppData.m_NonConsumbablesDataList[i].m_strDiscountText;
			objDisctag.transform.parent = transFront.transform;
			objDisctag.transform.localPosition = new Vector3(-1.3f , -1f , -2);
		}
		if (m_InAppData.m_NonConsumbablesDataList[i].m_bIsHotSelling) {
			GameObject objDisctag = (GameObject)GameObject.Instantiate (AssetBundles.LoadResource("menuprefabs/inapp/hot_selling_tag") , Vector3.zero ,Quaternion.identity);
			BaseScreen.ChangSpriteTextObject(objDisctag);
			objDisctag.transform.Find("hot_selling_text").GetComponent<SpriteText>().Text = GetValueText("hot_selling_text");
			objDisctag.transform.parent = transFront.transform;
			objDisctag.transform.localPosition = new Vector3(-1.3f , -1f , -2);
		}
		if (m_InAppData.m_NonConsumbablesDataList[i].m_bIsNewItem) {
			GameObject objDisctag = (GameObject)GameObject.Instantiate (AssetBundles.LoadResource("menuprefabs/inapp/new_item_tag") , Vector3.zero ,Quaternion.identity);
			BaseScreen.ChangSpriteTextObject(objDisctag);
			objDisctag.transform.Find("new_item_text").GetComponent<SpriteText>().Text = GetValueText("new_item_text");
			objDisctag.transform.parent = transFront.transform;
			objDisctag.transform.localPosition = new Vector3(-1.3f , -1f , -2);
		}

		transBack.Find( "title_bg/title_text" ).GetComponent<SpriteText>().Text = GetValueText( m_InAppData.m_NonConsumbablesDataList[i].m_eBatteryItem.ToString() );
		transBack.Find( "title_bg/info_icon" ).GetComponent<UIButton>().SetValueChangedDelegate( ShowCard );
		// The back description comes from m_BatteryDataList at the same position i, not from the
		// non-consumables list.
		transBack.Find( "iap_bg/desc" ).GetComponent<SpriteText>().Text = m_InAppData.m_BatteryDataList[i].m_info;
		m_objCoinPosterScrollList.AddItem( objCoinContainer );
	}
	
	/// <summary>
	/// Builds one free reward poster. Position 0 is the one-time reward gated by
	/// Globals.FacebookLikeCoinGiven, 1 the one gated by Globals.YoutubeLikeCoinGiven, 2 a rewarded
	/// video, and 3 the offerwall. Buttons whose one-time reward was already given are disabled. A
	/// label uses its own font size when GetFontSizeofText returns a positive value for its key.
	/// </summary>
	private void FreeCoinSelectorScreen(int i , int count , string prefabName , string posterPath)
	{
		int itemsInContainer = 3;
		float firstItemPosition = -9.5f;
		float containerWidth =  9f;
		GameObject objCoinContainer;
		GameObject objCoinPoster=null;
		m_objScreenTitle.Text = GetValueText( "free_coins_text" );

		// Position 3 uses a fixed cash poster instead of a path built from m_index.
		if( i == 3 )
		{
			objCoinPoster  = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource( "menuprefabs/inapp/cash_posters/cash_poster1" )
			                                                                         ,Vector3.zero ,Quaternion.identity );			
		}
		else
		{
			objCoinPoster  = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource(posterPath + m_InAppData.m_FreeCoinsCashData[i].m_index)
		                                                       ,Vector3.zero ,Quaternion.identity );			
		}
		
		BaseScreen.ChangSpriteTextObject( objCoinPoster );
		objCoinContainer = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource(prefabName)
		                                                        ,Vector3.zero ,Quaternion.identity );
		BaseScreen.ChangSpriteTextObject( objCoinContainer );
		objCoinContainer.name += " " + m_InAppData.m_FreeCoinsCashData[i].m_index;
		Transform transFront = objCoinContainer.transform.Find("front");
		Transform transBack =objCoinContainer.transform.Find("back");
		objCoinPoster.transform.parent = transFront.transform;
		

		GameObject objFreeCoinsCashItem;
		Transform transCoinCashPos = transFront.Find("iap_bg/freecoinscash_gradient/CoinCashPos");
		// COIN_REWARD entries get the free_coins_item art; all other reward types get
		// free_cash_item.
		if(m_InAppData.m_FreeCoinsCashData[i].m_eRewardType == RewardType.COIN_REWARD)
		{
			objFreeCoinsCashItem = ( GameObject )GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/inapp/freecoinscash_poster/free_coins_item") );
		}
		else
		{
			objFreeCoinsCashItem = ( GameObject )GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/inapp/freecoinscash_poster/free_cash_item") );
		}
		if( i ==0 )
		{
			if(Globals.FacebookLikeCoinGiven == 1)
			transFront.Find( "iap_bg/freecoinscashButton").GetComponent<UIButton>().controlIsEnabled = false;
		}
		if(i==1)
		{
			if(Globals.YoutubeLikeCoinGiven == 1)
			transFront.Find( "iap_bg/freecoinscashButton").GetComponent<UIButton>().controlIsEnabled = false;
		}

		objFreeCoinsCashItem.transform.parent = transCoinCashPos;
		objFreeCoinsCashItem.transform.localPosition = new Vector3(0.0f,0.0f);

		
		// The name suffix comes from m_CashDataList at the same position i. DoStuffForFreeCashCoin
		// switches on that number with cases 0 to 3.
		transFront.Find( "iap_bg/freecoinscashButton" ).name += ( " " +  m_InAppData.m_CashDataList[i].m_index);
		transFront.Find( "iap_bg/freecoinscashButton" + " " +  m_InAppData.m_CashDataList[i].m_index).GetComponent< UIButton >().AddValueChangedDelegate( DoStuffForFreeCashCoin );
		if(i==0)
		{
			transFront.Find( "iap_bg/freecoinscashButton" + " " +  m_InAppData.m_CashDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = GetValueText("facebook_like_us");
			if(GetFontSizeofText("facebook_like_us") > 0)
			{
				transFront.Find( "iap_bg/freecoinscashButton" + " " +  m_InAppData.m_CashDataList[i].m_index).GetComponentInChildren<SpriteText>().SetCharacterSize
					(GetFontSizeofText("facebook_like_us"));
			}

		}
		else if(i==3)
		{
			transFront.Find( "iap_bg/freecoinscashButton" + " " +  m_InAppData.m_CashDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = GetValueText("offer_wall_text");  
			if(GetFontSizeofText("offer_wall_text") > 0)
			{
				transFront.Find( "iap_bg/freecoinscashButton" + " " +  m_InAppData.m_CashDataList[i].m_index).GetComponentInChildren<SpriteText>().SetCharacterSize
					(GetFontSizeofText("offer_wall_text"));
			}
		}
		else
		{
			transFront.Find( "iap_bg/freecoinscashButton" + " " +  m_InAppData.m_CashDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = GetValueText("watch_video");
			if(GetFontSizeofText("watch_video") > 0)
			{
				transFront.Find( "iap_bg/freecoinscashButton" + " " +  m_InAppData.m_CashDataList[i].m_index).GetComponentInChildren<SpriteText>().SetCharacterSize
					(GetFontSizeofText("watch_video"));
			}
		}

		// The offerwall poster has no quantity, so its gradient block is pushed to z -50 instead
		// of being filled.
		if(i == 3)
		{
			Transform t = transFront.Find("iap_bg/freecoinscash_gradient");
			t.localPosition = new Vector3(t.localPosition.x,t.localPosition.y,-50);
		}
		else
		{
			transFront.Find( "iap_bg/freecoinscash_gradient/Quantity" ).GetComponent<SpriteText>().Text = m_InAppData.m_FreeCoinsCashData[i].m_iQuantity.ToString();
		}

		transFront.Find( "title_bg/title_text" ).GetComponent<SpriteText>().Text = GetValueText( m_InAppData.m_FreeCoinsCashData[i].m_ItemId.ToString() );
		transFront.Find( "title_bg/info_icon" ).GetComponent<UIButton>().SetValueChangedDelegate( ShowInfo );
		
		transBack.Find( "title_bg/title_text" ).GetComponent<SpriteText>().Text = GetValueText( m_InAppData.m_FreeCoinsCashData[i].m_ItemId.ToString()  );
		transBack.Find( "iap_bg/desc" ).GetComponent<SpriteText>().Text = m_InAppData.m_FreeCoinsCashData[i].m_info;
		transBack.Find( "title_bg/info_icon" ).GetComponent<UIButton>().SetValueChangedDelegate( ShowCard );
		m_objCoinPosterScrollList.AddItem( objCoinContainer );
	}
	
	/// <summary>
	/// Builds starter pack i into the given page container, three per page at x -9.5, -0.3 and 8.9
	/// (first position plus slot × 9.2). The IAP info is refreshed first because the discount,
	/// product id and item list all come from it. A non-consumable pack with a purchase count above
	/// zero is shown as purchased. Each item line is filled by item type: plain quantities, part
	/// descriptions from ItemInfo, animations, boosts, or a legend robot with its stage number.
	/// </summary>
	private void StarterPackSelectorScreen(int i , int count , string prefabName , string posterPath,GameObject container)
	{
		m_InAppData.m_StarterPackDataList[i].UpdateStarterPackIAPInfo();
		
		int itemsInContainer = 3;
		float firstItemPosition = -9.5f;
		float containerWidth =  9.2f;
		GameObject objCoinContainer;
		GameObject objCoinPoster=null;
		m_objScreenTitle.Text = GetValueText( "starter_pack_text" );
		
		objCoinPoster  = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource( prefabName )
		                                                        ,Vector3.zero ,Quaternion.identity );
		
		BaseScreen.ChangSpriteTextObject( objCoinPoster );
		objCoinPoster.name = "STARTER PACK " + (i+1);
		// Starter pack art and title keys are numbered from 1, so i 0 loads starter_pack_1.
		Texture m_Texture = (Texture)AssetBundles.LoadResource("byor/starterpacks/starter_pack_" + (i+1));
		//Load Image from Asset Bundle
		if (m_Texture != null) {
			objCoinPoster.GetComponent<UIButton>().GetComponent<Renderer> ().material.mainTexture = m_Texture;
		}
		
		SpriteText title_text = Utility.FindTransform(objCoinPoster.transform, "title_text").GetComponent<SpriteText>();
		title_text.Text = GetValueText( "starter_pack_" + (i+1) ).ToUpper();
		
		UIButton button = Utility.FindTransform(objCoinPoster.transform, "BuyButton").GetComponent<UIButton>();
		
		SpriteText price_text = Utility.FindTransform(button.transform, "Price").GetComponent<SpriteText>();
		
		Transform discountBg = Utility.FindTransform(button.transform,"discount_section");
		Utility.HideTransform(discountBg,-50);
		
		SpriteText discount_text = Utility.FindTransform(button.transform, "discount_text").GetComponent<SpriteText>();
		discount_text.gameObject.SetActive(false);
		
		if(m_InAppData.m_StarterPackDataList[i].m_objGenIAPPack.m_iDisc > 0)
		{
			// The discount badge is shown only for a positive discount; for example, m_iDisc 20
			// shows 20%.
			Utility.UnhideTransform(discountBg,-0.01f);
			discount_text.gameObject.SetActive(true);
			discount_text.Text = m_InAppData.m_StarterPackDataList[i].m_objGenIAPPack.m_iDisc.ToString()+"%";
		}
		
		button.SetValueChangedDelegate(DoStarterPackInapp);
		// The pack's position is appended after a space; DoStarterPackInapp splits on the space
		// and uses it to index m_StarterPackDataList.
		button.name += " " + i;
		
		button.controlIsEnabled = true;
		
		if( m_InAppData.m_OnlinePrice.Count > 2 &&
		   !string.IsNullOrEmpty(m_InAppData.getPrice(m_InAppData.m_StarterPackDataList[i].m_objGenIAPPack.m_sProductIdStore)))
		{
			price_text.Text = m_InAppData.getPrice(m_InAppData.m_StarterPackDataList[i].m_objGenIAPPack.m_sProductIdStore);
		}
		else
		{ 
			price_text.Text = GetValueText( "buy_text" );
		}

		// Unibiller supplies the purchase type and purchase count. A bought non-consumable
		// disables the button and clears the discount display set above.
		if (Unibiller.GetPurchasableItemById(m_InAppData.m_StarterPackDataList[i].m_objGenIAPPack.m_sProductIdStore).PurchaseType == PurchaseType.NonConsumable && Unibiller.GetPurchaseCount(m_InAppData.m_StarterPackDataList[i].m_objGenIAPPack.m_sProductIdStore)>0 )
		{
			button.controlIsEnabled = false;
			price_text.Text = GetValueText( "items_purchased" );
			Utility.HideTransform(discountBg,-50);
			discount_text.Text = string.Empty;
		}
		
		
		for( int k=0; k < m_InAppData.m_StarterPackDataList[i].ItemList.Count; k++ )
		{
			SpriteText item_name = Utility.FindTransform(objCoinPoster.transform, "Reward" + (k+1) + "_name").GetComponent<SpriteText>();
			SpriteText item_count = Utility.FindTransform(objCoinPoster.transform, "Reward" + (k+1) + "_cnt").GetComponent<SpriteText>();
			
			eStaterPackItemType itemType = m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemType;
			
			switch (itemType) {
				case eStaterPackItemType.CASH:
				case eStaterPackItemType.COINS:
				case eStaterPackItemType.ENERGY:
				case eStaterPackItemType.SLOT:
				{
					string rmstr=itemType.ToString();
					item_name.Text = rmstr.Replace('_',' ');
					item_count.Text = m_InAppData.m_StarterPackDataList[i].ItemList[k].Quantity.ToString();						
				}
				break;
				
				case eStaterPackItemType.PART:
				{
					if( m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo != null )
					{
						// PART ItemInfo has four strings. The label starts as [1] [0] [2] [3]. For
						// ELEMENTAL parts of FIRE, DARKMATTER, ELECTRIC or ICE it becomes [1] [0]
						// [3], and for other leagues [1] [0] [2]. Underscores then turn into
						// spaces.
						string item_desc = m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[1] +
							" "+ m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[0] + " " + m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[2] + " " + m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[3];
						if(Globals.Equals(m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[2],eLeague.ELEMENTAL.ToString())) {
							switch(m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[3].ToString())
							{
								case "FIRE": 
									item_desc = m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[1] +  " "+ m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[0]  + " " + m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[3];
									break;
								case "DARKMATTER":
									item_desc = m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[1] +  " "+ m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[0]  + " " + m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[3];
									break;
								case "ELECTRIC":
									item_desc = m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[1] +  " "+ m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[0]  + " " + m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[3];
									break;
								case "ICE":
									item_desc = m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[1] +  " "+ m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[0]  + " " + m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[3];
									break;
							}
						} else {
							item_desc = m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[1] + " "+ m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[0] + " " + m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[2];
						}
						item_name.Text = item_desc.Replace('_',' ');
						item_count.Text = m_InAppData.m_StarterPackDataList[i].ItemList[k].Quantity.ToString();
					}
					else
					{
						Debug.LogError( "Item info for Part type should exist!" );
					}
				}
				break;
				case eStaterPackItemType.ANIMATION:
				{
					if( m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo != null )
					{
						string item_desc = m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[1] + " "+ m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[0];
						item_name.Text = item_desc.Replace('_',' ');
						item_count.Text = m_InAppData.m_StarterPackDataList[i].ItemList[k].Quantity.ToString();
					}
					else
					{
						Debug.LogError( "Item info for Part type should exist!" );
					}
				}
					break;
				case eStaterPackItemType.BOOST:
				{
					if( m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo != null )
					{
						string item_desc =itemType.ToString() + " "+ m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[0];
						item_name.Text = item_desc.Replace('_',' ');
						item_count.Text = m_InAppData.m_StarterPackDataList[i].ItemList[k].Quantity.ToString();
					}
					else
					{
						Debug.LogError( "Item info for Part type should exist!" );
					}
				}
				break;
				case eStaterPackItemType.LEGENDROBOT:
				{
					if( m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo != null )
					{
						// LEGENDROBOT ItemInfo[0] is "name-league". The label is the upper-cased
						// name, the stage text and, for the five listed leagues, the league's enum
						// value + 1; a league with value 1 reads stage 2. Any other league leaves
						// the label ending after the stage text, and the count stays empty.
						string legendRobot = m_InAppData.m_StarterPackDataList[i].ItemList[k].ItemInfo[0]; 

						string[] arrItemData = Globals.Split( legendRobot, '-', false );
						item_name.Text = arrItemData[0].ToString().ToUpper() + " " + GetValueText( "stage_text" ) + " ";
						
						switch( arrItemData[1].ToString().ToUpper() )
						{
							case "BRONZE":
								item_name.Text = item_name.Text + ( ( int )( eLeague )Enum.Parse( typeof( eLeague ), arrItemData[1] ) + 1 );
								break;
							case "SILVER":
								item_name.Text = item_name.Text + ( ( int )( eLeague )Enum.Parse( typeof( eLeague ), arrItemData[1] ) + 1 ); 
								break;
							case "GOLD":
								item_name.Text = item_name.Text + ( ( int )( eLeague )Enum.Parse( typeof( eLeague ), arrItemData[1] ) + 1 );
								break;
							case "PLATINUM":
								item_name.Text = item_name.Text + ( ( int )( eLeague )Enum.Parse( typeof( eLeague ), arrItemData[1] ) + 1 ); 
								break;
							case "ELEMENTAL":
								item_name.Text = item_name.Text + ( ( int )( eLeague )Enum.Parse( typeof( eLeague ), arrItemData[1] ) + 1 );
								break;
						}
						item_count.Text = string.Empty;
					}
					else
					{
						Debug.LogError( "Item info for Part type should exist!" );
					}
				}
					break;
			}
		}
		
		if( objCoinPoster != null )
		{
			// The slot within the page sets x: i 4 is slot 1, so -9.5 + 1 × 9.2 = -0.3.
			float finalPosition = firstItemPosition + (i%itemsInContainer) * containerWidth;            
			objCoinPoster.transform.localPosition = new Vector3(finalPosition, 0.0f, 0.0f);
			objCoinPoster.transform.parent = container.transform;
		}
		// Hands the page to the list once its last slot (i % 3 == 2) or the final pack is placed;
		// with 4 packs, at i 2 and i 3.
		if( ((i%itemsInContainer)==(itemsInContainer-1)) || (i==count-1) )
		{
			m_objCoinPosterScrollList.AddItem( container );                    
		}
	}
	
	/// <summary>
	/// Builds one robot pack poster whose prefab is the fixed robotpackbase_posterbg path plus
	/// m_index; the prefabName argument is replaced. Packs on sale are priced in game cash from
	/// m_CashValue with a language-dependent symbol and are bought through a confirmation popup.
	/// Other packs show the store price. A pack is shown as purchased when every robot in it is
	/// owned.
	/// </summary>
	private void RobotPackSelectorScreen(int i , int count , string prefabName , string posterPath)
	{
		int itemsInContainer = 3;
		float firstItemPosition = -9.5f;
		float containerWidth =  9f;
		GameObject objCoinContainer;
		GameObject objCoinPoster=null;
		m_objScreenTitle.Text = GetValueText( "robot_pack_text" );

		prefabName = "menuprefabs/inapp/robotpackbase_posterbg";

		objCoinPoster  = ( GameObject )GameObject.Instantiate(AssetBundles.LoadResource(prefabName + m_InAppData.m_RobotPackDataList[i].m_index)
	                                                           , Vector3.zero  ,Quaternion.identity );
		BaseScreen.ChangSpriteTextObject( objCoinPoster );

		objCoinPoster.name += " " + m_InAppData.m_RobotPackDataList[i].m_index;
		objCoinPoster.transform.Find( "iap_bg/RobotPackBuyButton" ).name += ( " " +  m_InAppData.m_RobotPackDataList[i].m_index);
		
		if(Debug.isDebugBuild) Debug.Log("RobotPackSelectorScreen : " + GetValueText( m_InAppData.m_RobotPackDataList[i].m_eRobotPack.ToString() )  +" sale " + m_InAppData.m_RobotPackDataList[i].m_bIsOnSale + " count " + m_InAppData.m_OnlinePrice.Count);
		
		if(!m_InAppData.m_RobotPackDataList[i].m_bIsOnSale) {
			// The store price is used when online and more than two online prices are loaded. It
			// is shown as returned by getPrice.
			if( Utility.CheckInternetConnection() && m_InAppData.m_OnlinePrice.Count > 2 )
			{
				objCoinPoster.transform.FindChild( "iap_bg/RobotPackBuyButton" + " " +  m_InAppData.m_RobotPackDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = m_InAppData.getPrice(m_InAppData.m_RobotPackDataList[i].m_InappID);
			}
			else
			{ 
				objCoinPoster.transform.Find( "iap_bg/RobotPackBuyButton" + " " +  m_InAppData.m_RobotPackDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = GetValueText( "buy_text" );
			}
		} else {
			// English gets its own symbol string; every other language uses "$".
			string userCurrencySymbol = "$";
			if (BaseScreen.m_eSelectedLanguage == eLangauges.English)
			{
				userCurrencySymbol = "<";
			}
			objCoinPoster.transform.Find( "iap_bg/RobotPackBuyButton" + " " +  m_InAppData.m_RobotPackDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = userCurrencySymbol + Convert.ToString(m_InAppData.m_RobotPackDataList[i].m_CashValue);
		}

		objCoinPoster.transform.Find( "iap_bg/RobotPackBuyButton" + " " +  m_InAppData.m_RobotPackDataList[i].m_index).GetComponent< UIButton >().AddValueChangedDelegate( DoRobotPackInApp );

		// IsAllRobotOwned returns true for an empty list, so a pack with no robots is shown as
		// purchased.
		if (IsAllRobotOwned( m_InAppData.m_RobotPackDataList[i].m_robotpack )) {
			objCoinPoster.transform.Find( "iap_bg/RobotPackBuyButton" + " " +  m_InAppData.m_RobotPackDataList[i].m_index).GetComponent< UIButton >().controlIsEnabled = false;
			objCoinPoster.transform.Find( "iap_bg/RobotPackBuyButton" + " " +  m_InAppData.m_RobotPackDataList[i].m_index).GetComponentInChildren<SpriteText>().Text = GetValueText( "items_purchased" );
		}

		objCoinPoster.transform.Find( "title_bg/title_text" ).GetComponent<SpriteText>().Text = GetValueText( m_InAppData.m_RobotPackDataList[i].m_eRobotPack.ToString() );

		Transform transOffer = objCoinPoster.transform.Find("iap_bg/offer_section");
		Utility.HideTransform(transOffer,-50);

		if (m_InAppData.m_RobotPackDataList[i].m_bIsOnDiscount) {
			Utility.UnhideTransform(transOffer,-1);
			Utility.FindTransform(transOffer,"more_txt").GetComponent<SpriteText>().Text = m_InAppData.m_RobotPackDataList[i].m_strDiscountText;
		}
		m_objCoinPosterScrollList.AddItem( objCoinPoster );
		
	}

	/// <summary>
	/// Builds a restore tile at slot i % 3 of the given container: x is -7.77 + slot × 7.2, so slot
	/// 2 sits at 6.63. It is wired to DoRobotRestore, and its poster is the poster path plus "4".
	/// Afterwards the poster list is asked to reposition its items.
	/// </summary>
	private void RobotPackRestore(int i , int count , string prefabName , string posterPath,GameObject container)
	{
		int itemsInContainer = 3;
		float firstItemPosition = -7.77f;
		float containerWidth =  7.2f;
		GameObject objCoinPoster=null;
		GameObject objRestoreContainer;
		
		objCoinPoster  = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource( posterPath + "4")
		                                                                           , Vector3.zero  ,Quaternion.identity );			

		BaseScreen.ChangSpriteTextObject( objCoinPoster );
		objRestoreContainer = ( GameObject )GameObject.Instantiate( AssetBundles.LoadResource( prefabName )
		                                                         ,Vector3.zero ,Quaternion.identity );
		BaseScreen.ChangSpriteTextObject( objRestoreContainer );
		objCoinPoster.transform.parent = objRestoreContainer.transform;
		Transform robotPackBuyButton = objRestoreContainer.transform.Find("RobotPackBuyButton");
		robotPackBuyButton.name = "restore_btn";
		robotPackBuyButton.GetComponent< UIButton >().AddValueChangedDelegate( DoRobotRestore );
		robotPackBuyButton.Find("Price").GetComponentInChildren<SpriteText>().Text = GetValueText( "restore_txt" );
		objRestoreContainer.transform.Find( "Title" ).GetComponent<SpriteText>().Text = GetValueText( "restore_title_txt" );
		
		if( objRestoreContainer != null )
			{
				float finalPosition = firstItemPosition + (i%itemsInContainer) * containerWidth;
				objRestoreContainer.transform.parent = container.transform;
				objRestoreContainer.transform.localPosition = new Vector3(finalPosition, 0.0f, 0.0f);
			}
		m_objCoinPosterScrollList.RepositionItems();
	}
	
	private void DoRobotRestore(IUIObject obj)
	{
		if( Utility.CheckInternetConnection() )
		{
			m_InappPurchase.RestorePurchases();
		}
		else
		{
			ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK );
		}
	}
	
	/// <summary>
	/// Buy handler for coin posters. The number after the space in the button name is used directly
	/// as the position in m_CoinsDataList. Before buying, the extra payouts shown on the poster are
	/// recomputed into CohortedInfoHandler: the incremental payout at the current tier, plus the
	/// bonus payout while the bonus timer runs. Both start at zero, so values from an earlier tap
	/// do not carry over.
	/// </summary>
	private void DoCoinInapp(IUIObject obj)
	{
		if( Utility.CheckInternetConnection() )
		{
			string[] objArr                                         = obj.name.Split( ' ' );
			// int.Parse throws if the button name has no number after its first space.
			int inAppIndex = int.Parse( objArr[ 1 ] );        

			if(Debug.isDebugBuild) Debug.Log("############ m_bProductDataRecieved : " + m_bProductDataRecieved);
			if( m_bProductDataRecieved )
			{
				BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
				if(Debug.isDebugBuild) Debug.Log("Coin obj " +obj.name);
				if(Debug.isDebugBuild) Debug.Log("m_CoinsDataList[inAppIndex].m_InappID" +m_InAppData.m_CoinsDataList[inAppIndex].m_InappID);

				int currProgressedTier = Tournament.Instance.CurrentProgressedTier;
				CohortedInfoHandler.Instance.extraIncrementalPayout = 0;
				CohortedInfoHandler.Instance.extraBounsPayout = 0;

				if(CohortedInfoHandler.Instance.m_dicIncrementalPayout[m_InAppData.m_CoinsDataList[inAppIndex].m_InappID].extraPayout[currProgressedTier] > 0) {
					CohortedInfoHandler.Instance.extraIncrementalPayout += CohortedInfoHandler.Instance.m_dicIncrementalPayout[m_InAppData.m_CoinsDataList[inAppIndex].m_InappID].extraPayout[currProgressedTier];
				}

				if(bonusOfferEndTicks>0 && CohortedInfoHandler.Instance.m_lstBonusOffers.Count>0)
				{
					BounsPayout bounsPayout = CohortedInfoHandler.Instance.GetBonusOffers(m_InAppData.m_CoinsDataList[inAppIndex].m_InappID);
					if(bounsPayout != null)
					{
						CohortedInfoHandler.Instance.extraBounsPayout += bounsPayout.bonusValue;
					}
				}

				m_InappPurchase.BuyProduct( m_InAppData.m_CoinsDataList[ inAppIndex ].m_InappID, 1 );
				if (Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Store_Explore_Tap", "coin_selector;" + m_InAppData.m_CoinsDataList[ inAppIndex ].m_InappID, "", "", "");
				}
			}
			else if( Globals.IsBillingAvailable )
			{
				// Without product data the id is parked and the coin section selected, so
				// InAppDataReceived rebuilds that section and buys the product.
				m_productRequested = m_InAppData.m_CoinsDataList[ inAppIndex ].m_InappID;
				Globals.gInAppScreen = eInAppScreen.coin_selector;
			}
			else
			{
				ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchase_not_supported"), null, CallBackOK );
			}
		}
		else
		{
			ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK );
		}
	}

	/// <summary>
	/// Cash version of DoCoinInapp, with the same name parsing, payout reset and three-way flow
	/// over m_CashDataList. The contextual-offer extra that CashSelectorScreen displays is not part
	/// of the payouts stored here.
	/// </summary>
	private void DoCashInapp(IUIObject obj)
	{
		if (Debug.isDebugBuild) Debug.Log("21feb : DoCashInapp Utility.CheckInternetConnection() : " + Utility.CheckInternetConnection() + " : m_bProductDataRecieved : " + m_bProductDataRecieved);
		
		if( Utility.CheckInternetConnection() )
		{		
 			string[] objArr                                         = obj.name.Split( ' ' );
			int inAppIndex = int.Parse( objArr[ 1 ] );

			if( m_bProductDataRecieved )
			{
				BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
				if(Debug.isDebugBuild) Debug.Log("Coin obj " +obj.name);
				if(Debug.isDebugBuild) Debug.Log("m_CashDataList[inAppIndex].m_InappID" +m_InAppData.m_CashDataList[inAppIndex].m_InappID);

				int currProgressedTier = Tournament.Instance.CurrentProgressedTier;
				CohortedInfoHandler.Instance.extraIncrementalPayout = 0;
				CohortedInfoHandler.Instance.extraBounsPayout = 0;
				if(CohortedInfoHandler.Instance.m_dicIncrementalPayout[m_InAppData.m_CashDataList[inAppIndex].m_InappID].extraPayout[currProgressedTier] > 0) {
					CohortedInfoHandler.Instance.extraIncrementalPayout += CohortedInfoHandler.Instance.m_dicIncrementalPayout[m_InAppData.m_CashDataList[inAppIndex].m_InappID].extraPayout[currProgressedTier];
				}

				if(bonusOfferEndTicks>0 && CohortedInfoHandler.Instance.m_lstBonusOffers.Count>0)
				{
					BounsPayout bounsPayout = CohortedInfoHandler.Instance.GetBonusOffers(m_InAppData.m_CashDataList[inAppIndex].m_InappID);
					if(bounsPayout != null)
					{
						CohortedInfoHandler.Instance.extraBounsPayout += bounsPayout.bonusValue;
					}
				}

				m_InappPurchase.BuyProduct( m_InAppData.m_CashDataList[ inAppIndex ].m_InappID, 1 );
				if (Globals.gRGAEnable)
				{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Store_Explore_Tap", "cash_selector;" + m_InAppData.m_CashDataList[ inAppIndex ].m_InappID, "", "", "");
				}
			}
			else if( Globals.IsBillingAvailable )
			{
				m_productRequested = m_InAppData.m_CashDataList[ inAppIndex ].m_InappID;
				Globals.gInAppScreen = eInAppScreen.cash_selector;
			}
			else
			{
				ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchase_not_supported"), null, CallBackOK );
			}
		}
		else
		{
			ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK );
		}
	}
	
	/// <summary>
	/// Boost pack buy handler; no payouts are recomputed here.
	/// </summary>
	private void DoBoostPackInapp(IUIObject obj)
	{
		if( Debug.isDebugBuild ) Debug.Log("DoExtraPackInapp Utility.CheckInternetConnection() : " + Utility.CheckInternetConnection() + " : m_bProductDataRecieved : " + m_bProductDataRecieved);

		if( Utility.CheckInternetConnection() )
		{
			string[] objArr                                         = obj.name.Split( ' ' );
			int inAppIndex = int.Parse( objArr[ 1 ] );

			if( m_bProductDataRecieved )
			{
				BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
				if( Debug.isDebugBuild ) Debug.Log("obj " +obj.name);
				if( Debug.isDebugBuild ) Debug.Log("m_BoostPackDataList[inAppIndex].m_InappID" +m_InAppData.m_BoostPackDataList[inAppIndex].m_InappID);

				m_InappPurchase.BuyProduct( m_InAppData.m_BoostPackDataList[ inAppIndex ].m_InappID, 1 );
				if (Globals.gRGAEnable)
				{
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Store_Explore_Tap", "extrapack_selector;" + m_InAppData.m_BoostPackDataList[ inAppIndex ].m_InappID, "", "", "");
				}
			}
			else if( Globals.IsBillingAvailable )
			{
				m_productRequested = m_InAppData.m_BoostPackDataList[ inAppIndex ].m_InappID;
				Globals.gInAppScreen = eInAppScreen.boost_pack_selector;
			}
			else
			{
				ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchase_not_supported"), null, CallBackOK );
			}
		}
		else
		{
			ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK );
		}
	}
	
	/// <summary>
	/// Non-consumable buy handler; the button number indexes m_BatteryDataList. With analytics
	/// enabled, Globals.gFromBatteryPopup is cleared after every outcome, including the
	/// no-connection popup.
	/// </summary>
	private void DoNonConsumableInapp(IUIObject obj)
	{
		if( Utility.CheckInternetConnection() )
		{
			string[] objArr                                         = obj.name.Split( ' ' );
			int inAppIndex = int.Parse( objArr[ 1 ] );
			if( m_bProductDataRecieved )
			{
				BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
				m_InappPurchase.BuyProduct( m_InAppData.m_BatteryDataList[ inAppIndex ].m_InappID, 1 );
				if (Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Store_Explore_Tap", "battery_selector;" + m_InAppData.m_BatteryDataList[ inAppIndex ].m_InappID, "", "", "");
				}
			}
			else if( Globals.IsBillingAvailable )
			{
				m_productRequested = m_InAppData.m_BatteryDataList[ inAppIndex ].m_InappID;
				Globals.gInAppScreen = eInAppScreen.battery_selector;
			}
			else
			{
				ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchase_not_supported"), null, CallBackOK );
			}
		}
		else
		{
			ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK );
		}
		if (Globals.gRGAEnable)
		{
			Globals.gFromBatteryPopup = false;
		}
	}
	
	/// <summary>
	/// Starter pack buy handler; it buys the store product id from the pack's IAP info.
	/// </summary>
	private void DoStarterPackInapp(IUIObject obj)
	{
		if( Utility.CheckInternetConnection() )
		{
			string[] objArr                                         = obj.name.Split( ' ' );
			int inAppIndex = int.Parse( objArr[ 1 ] );
			if( m_bProductDataRecieved )
			{
				BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
				m_InappPurchase.BuyProduct( m_InAppData.m_StarterPackDataList[ inAppIndex ].m_objGenIAPPack.m_sProductIdStore, 1 );
				if (Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Store_Explore_Tap", "starterpack_selector;" + m_InAppData.m_StarterPackDataList[ inAppIndex ].m_objGenIAPPack.m_sProductIdStore, "", "", "");
				}
			}
			else if( Globals.IsBillingAvailable )
			{
				m_productRequested = m_InAppData.m_StarterPackDataList[ inAppIndex ].m_objGenIAPPack.m_sProductIdStore;
				Globals.gInAppScreen = eInAppScreen.starterpack_selector;
			}
			else
			{
				ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchase_not_supported"), null, CallBackOK );
			}
		}
		else
		{
			ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK );
		}
	}

	/// <summary>
	/// Closes the duplicate robot popup opened by CallBackOK and clears the duplicate flag so it is
	/// not shown again.
	/// </summary>
	public void CallbackOKpopup(IUIObject obj)
	{
		Globals.bIsRobotDuplicated = false;
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
		ClosePopUpMessage();		
	}
	
	/// <summary>
	/// On-sale packs skip the store: the id is stored and a yes/no popup leads to
	/// BuyProductThroughCash, with no connection check. Other packs follow the usual connection,
	/// product data and billing flow.
	/// </summary>
	private void DoRobotPackInApp(IUIObject obj)
	{		
		string[] objArr                                         = obj.name.Split( ' ' );
		int inAppIndex = int.Parse( objArr[ 1 ] );
		RobotPackIndex = inAppIndex;
		
		if(Debug.isDebugBuild) Debug.Log("#### Robot Pack IsOnSale ? " + m_InAppData.m_RobotPackDataList[inAppIndex].m_bIsOnSale);
		if(m_InAppData.m_RobotPackDataList[inAppIndex].m_bIsOnSale)
		{
			m_RobotPackId = m_InAppData.m_RobotPackDataList[inAppIndex].m_InappID;
			ShowPopUpMessage( NotifyPopUp.NOTIFY_YES_NO,
			                 GetValueText( "purchase_confirmation_title" ), 
			                 GetValueText( "purchasequestion_text" ),
			                 null,
			                 CallBackCoinsPurchaseNotification);
		}
		else
		{
			if(Utility.CheckInternetConnection())
			{
				UnityEngine.Debug.Log("productId ="+m_InAppData.m_RobotPackDataList[ inAppIndex ].m_InappID);
				if( m_bProductDataRecieved )
				{
					UnityEngine.Debug.Log("productId ="+m_InAppData.m_RobotPackDataList[ inAppIndex ].m_InappID);
					BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
					m_InappPurchase.BuyProduct( m_InAppData.m_RobotPackDataList[ inAppIndex ].m_InappID, 1 );
				}
				else if( Globals.IsBillingAvailable )
				{
					m_productRequested = m_InAppData.m_RobotPackDataList[ inAppIndex ].m_InappID;
					Globals.gInAppScreen = eInAppScreen.robot_pack_selector;
				}
				else
				{
					ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchase_not_supported"), null, CallBackOK );
				}
			}
			else
			{
				ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK );
			}
		}	
	}
	/// <summary>
	/// Pays for a robot pack with in-game cash. Only ids containing one of the four wrbrobotspack
	/// names are handled; the price is the m_CashValue of the last list entry whose id contains
	/// productId. With enough cash it subtracts the price (a balance of 500 and price 300 leaves
	/// 200), reports success to the listener with zeros and nulls for the store details, and
	/// remembers the id for CallBackOK. Otherwise it offers to go to the cash section. No match
	/// leaves the price at -1 and nothing happens; a zero price also does nothing.
	/// </summary>
	private void BuyProductThroughCash(string productId , int Qty)
	{
		if(Debug.isDebugBuild) Debug.Log("#### Purchase through cash coins #### productId : " + productId);

		// The cash balance is truncated to int for the comparison.
		int m_CurrentUserCash =(int) SecureData.UserData.Instance.Balance.Cash;
		int m_robotPackPrice = -1;
		if(productId.Contains( "wrbrobotspack1") || productId.Contains( "wrbrobotspack2") ||productId.Contains( "wrbrobotspack3") || productId.Contains( "wrbrobotspack4"))
		{
			for (int i = 0; i < m_InAppData.m_RobotPackDataList.Count; i++) 
			{
				if(Debug.isDebugBuild) Debug.Log("#### productId : " + m_InAppData.m_RobotPackDataList[i].m_InappID  + " : Price : " + m_InAppData.m_RobotPackDataList[i].m_CashValue);
				if(m_InAppData.m_RobotPackDataList[i].m_InappID.Contains(productId))
				{
					m_robotPackPrice = m_InAppData.m_RobotPackDataList[i].m_CashValue;
					RobotPackPrice = m_robotPackPrice;
				}
			}	
			if(Debug.isDebugBuild) Debug.Log("#### m_CurrentUserCash : " + m_CurrentUserCash + "   m_robotPackPrice : " + m_robotPackPrice);
			if(m_robotPackPrice >0)
			{
				if(m_CurrentUserCash >= m_robotPackPrice)
				{
					SecureData.UserData.Instance.Balance.SubtractCash(m_robotPackPrice);
					m_InappPurchaseListener.PurchasedSucceeded(productId,0,null,0,0,null,0,null,null);
					m_ProductPurchased = productId;
					ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,string.Empty, GetValueText("purchasesuccess_text"),null,
					                 CallBackOK);
				}
				else
				{
					ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO,string.Empty, GetValueText("insufficientcash_text"),null,
					                 CallBackInSufficientCash);
				}
			}
		}
	}
	
	/// <summary>
	/// Yes sets the cash section in Globals.gInAppScreen and rebuilds section 0; no just dismisses
	/// the popup.
	/// </summary>
	private void CallBackInSufficientCash(IUIObject obj)
	{
		ClosePopUpMessage();
		
		switch(obj.name)
		{
			case "yes_button" :
			{
				BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap_Positive );
					Globals.gInAppScreen = eInAppScreen.cash_selector;
					SnapFunctionality(0);
			}
			break;
			case "no_button" :
			{
				BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap_Negative );
				ClosePopUpMessage();
			}
			break;
		}
	}
	/// <summary>
	/// Confirmation for an on-sale robot pack. Yes pays in cash through BuyProductThroughCash with
	/// m_RobotPackId; no and the close button just dismiss.
	/// </summary>
	private void CallBackCoinsPurchaseNotification(IUIObject obj)
	{
		ClosePopUpMessage();
		
		switch(obj.name)
		{
		case "yes_button" :
		{
			BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap_Positive );
			BuyProductThroughCash(m_RobotPackId , 1);
		}
			break;
		case "no_button" :
		{
			BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap_Negative );
			ClosePopUpMessage();
		}
			break;
		case "popup_close_btn" :
		{
			BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
			ClosePopUpMessage();
		}
			break;
		}
	}
	
	/// <summary>
	/// Handles the free reward buttons by the number in their name. Cases 0 and 1 are one-time
	/// rewards: the given flag is set before the balance changes, the controller's totals are
	/// refreshed, the button is disabled and an external page is opened. Case 2 shows the
	/// FREE_GOLD_VIDEO rewarded video when one is available. Case 3 opens the IronSource offerwall
	/// when the ad_supersonic pricing item exists and is on discount. Numbers outside 0 to 3 do
	/// nothing.
	/// </summary>
	private void DoStuffForFreeCashCoin(IUIObject obj)
	{
		if( Utility.CheckInternetConnection() )
		{
			string[] objArr                                         = obj.name.Split( ' ' );
			int inAppIndex = int.Parse( objArr[ 1 ] );
			switch(inAppIndex)
			{

			case 0:
				if(Globals.FacebookLikeCoinGiven == 0)
				{
					if( Utility.CheckInternetConnection() )
					{
						Globals.FacebookLikeCoinGiven = 1;
						// COIN_REWARD entries add to the cash balance with analytics code 3; the
						// others add to coins with code 1.
						if(m_InAppData.m_FreeCoinsCashData[inAppIndex].m_eRewardType == RewardType.COIN_REWARD)
						{
							SecureData.UserData.Instance.Balance.AddCash ( m_InAppData.m_FreeCoinsCashData[inAppIndex].m_iQuantity );
							if (Globals.gRGAEnable)
							{
								RalletecMobileAnalyticsManager.getInstance().SendEvent("Free_Coins", "Store;Facebook;;;;;;;;;Source", "3", m_InAppData.m_FreeCoinsCashData[inAppIndex].m_iQuantity.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
							}
						}
						else
						{
							SecureData.UserData.Instance.Balance.AddCoins ( m_InAppData.m_FreeCoinsCashData[inAppIndex].m_iQuantity );
							if (Globals.gRGAEnable)
							{
								RalletecMobileAnalyticsManager.getInstance().SendEvent("Free_Coins", "Store;Facebook;;;;;;;;;Source", "1", m_InAppData.m_FreeCoinsCashData[inAppIndex].m_iQuantity.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
							}
						}
						m_objInAppController.UpdateUserDataOnScreen();
						m_objInAppController.EnableDisableUserDataIcons(ePopupType.COMMUNICATION_POPUP, false);
						// The tapped button is disabled immediately; on later builds
						// FreeCoinSelectorScreen disables it by the flag.
						obj.controlIsEnabled = false;
						Application.OpenURL( "http://promo.example/game/fb_like.php");
						if (Globals.gRGAEnable)
						{
							RalletecMobileAnalyticsManager.getInstance().SendEvent("Store_Explore_Tap", "starterpack_selector;FacebookLike", "", "", "");
						}
					}
					else
					{
						ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), CallBackNOInternet );
					}
				}
				break;
			case 1:
				if(Globals.YoutubeLikeCoinGiven == 0)
				{
					Globals.YoutubeLikeCoinGiven = 1;
					if(m_InAppData.m_FreeCoinsCashData[inAppIndex].m_eRewardType == RewardType.COIN_REWARD)
					{
						SecureData.UserData.Instance.Balance.AddCash ( m_InAppData.m_FreeCoinsCashData[inAppIndex].m_iQuantity );
						if (Globals.gRGAEnable)
						{
							RalletecMobileAnalyticsManager.getInstance().SendEvent("Free_Coins", "Store;Youtube;;;;;;;;;Source", "3", m_InAppData.m_FreeCoinsCashData[inAppIndex].m_iQuantity.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
						}
					}
					else
					{
						SecureData.UserData.Instance.Balance.AddCoins ( m_InAppData.m_FreeCoinsCashData[inAppIndex].m_iQuantity );
						if (Globals.gRGAEnable)
						{
							RalletecMobileAnalyticsManager.getInstance().SendEvent("Free_Coins", "Store;Youtube;;;;;;;;;Source", "1", m_InAppData.m_FreeCoinsCashData[inAppIndex].m_iQuantity.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
						}
					}
					m_objInAppController.UpdateUserDataOnScreen();
					m_objInAppController.EnableDisableUserDataIcons(ePopupType.COMMUNICATION_POPUP, false);
					obj.controlIsEnabled = false;
					Application.OpenURL( "http://promo.example/game/youtube_video.php");
					if (Globals.gRGAEnable)
					{
						RalletecMobileAnalyticsManager.getInstance().SendEvent("Store_Explore_Tap", "starterpack_selector;Youtube", "", "", "");
					}
				}
				break;
			case 2:
				// Shows the video only if one is ready, with a null callback; otherwise a popup
				// says none is available.
				if (RGAdSupportManager.IsVideoAvailable("FREE_GOLD_VIDEO")) {
					RGAdSupportManager.ShowVideoRewardAd ("FREE_GOLD_VIDEO", null);
				} else {
					ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, null, GetValueText("adcolony_no_video"), null, CallBackOk );
				}
				break;
			case 3:
				if (Globals.virtualItems != null )
				{
					ZalreLia.PricingTool.Item adSsItem = Globals.virtualItems.GetItem("ad_supersonic");
					if(adSsItem != null )
					{
						// The pricing item's IsOnDiscount flag serves as the on/off switch for the
						// offerwall. Credits arrive through OfferwallAdCreditedEvent, subscribed
						// in Start.
						bool flag = adSsItem.IsOnDiscount;
						if (flag) {
							if (Globals.gRGAEnable)
							{
								RalletecMobileAnalyticsManager.getInstance().SendEvent("Store_Explore_Tap", "starterpack_selector;SuperSonic", "", "", "");
							}
							IronSource.Agent.showOfferwall ();
						
						} 
						else 
						{
							if (Debug.isDebugBuild) {
								Debug.Log ("Supersonic Flag is Off.");
							}
						}
				}
				else
				{
					if (Debug.isDebugBuild) {
						Debug.Log ("Supersonic Item not found");
					}
				}
				}
				break;
			}
		}
		else
		{
			ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK );
		}
	}
	
	public void CallBackOk(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
		ClosePopUpMessage();
	}
	
	/// <summary>
	/// Public way to switch sections; the enum value is used as the section index.
	/// </summary>
	public void SnapToSection( eInAppScreen eScreen )
	{		
		SnapFunctionality((int)eScreen);
	}

	/// <summary>
	/// Fixed section numbers are passed straight to SnapFunctionality: 3 here, 4 for
	/// non-consumables and 2 for robot packs.
	/// </summary>
	public void SnapToExtraPackScreen()
	{
		SnapFunctionality(3);
	}
	public void SnapToNonConsumablesScreen()
	{
		SnapFunctionality(4);
	}
	
	public void SnapToRobotPackScreen()
	{
		SnapFunctionality(2);
	}
	

	void AchievementCallBACK()
	{
	}
    /// <summary>
    /// Called when the selector list snaps. It stores the snapped item index; UpdateScrollArrows
    /// has an empty body.
    /// </summary>
    public void InappScrollListSnap(IUIObject obj)
    {
        UIListItemContainer itemCont = obj.transform.GetComponent<UIListItemContainer>();
        m_iScrollItemIndex = itemCont.Index;
        UpdateScrollArrows();
    }
	
	/// <summary>
	/// Switches to a section. It records the section in currentSelction and the static index,
	/// clears the poster list with ClearList(true), rebuilds it and sets the selector radio
	/// buttons. The clear is required because CreateInAppScreenScrollList does nothing on a
	/// non-empty list. Offer events, timers and callbacks that need a refresh all go through here.
	/// </summary>
	private void SnapFunctionality(int itemIndex)
	{
        Debug.Log("GOW SnapFunctionality ");
		currentSelction = itemIndex;
		if (Globals.gRGAEnable)
		{
		RalletecMobileAnalyticsManager.getInstance().SendEvent("Store_Explore_Tap", ((eInAppScreen)itemIndex).ToString(), "", "", "");
		}
		m_iIndex = itemIndex;
		m_objCoinPosterScrollList.ClearList(true);
		CreateInAppScreenScrollList((eInAppScreen)itemIndex);
		SetSelectedItem(itemIndex);
	}
	
	/// <summary>
	/// FirstCalltoChangeDelegate suppresses the tap sound on the first call and is then cleared.
	/// The clicked control's parent container index is the section index.
	/// </summary>
	public void InappScrollistItemClicked(IUIObject obj)
	{
		if (!FirstCalltoChangeDelegate) {
			BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
		}
		else
		{
			FirstCalltoChangeDelegate = false;
		}
		UIListItemContainer selectedItem = m_objInappSelectorScrollList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
		if( selectedItem != null )
		{
			int itemId = selectedItem.Index;
				SnapFunctionality( itemId );
		}
	}
	
	/// <summary>
	/// Clamps the requested position to the range 1..Count-2, scrolls the selector there and
	/// returns the clamped value. With 6 items, 0 becomes 1 and 5 becomes 4. The upper bound is
	/// applied last, so with 2 items the result is 0.
	/// </summary>
	private int ScrollItem(int index)
	{
		if( index < 1 )
		{
			  index = 1;
		}
		
		if( index >= m_objInappSelectorScrollList.Count - 2 )
		{
			index = m_objInappSelectorScrollList.Count - 2;
		}
		
		m_objInappSelectorScrollList.ScrollToItem( index, 0.1f );
		return index;
	}
	
	/// <summary>
	/// Only the item at itemIndex gets its radio button set, and every other item is cleared. The
	/// radio button has to be the item's first child; items without one are skipped.
	/// </summary>
	public void SetSelectedItem( int itemIndex )
	{
		for( int i = 0; i < m_objInappSelectorScrollList.Count; i++ )
		{
			IUIListObject item = m_objInappSelectorScrollList.GetItem( i );			
			UIRadioBtn radioBtn = item.transform.GetChild(0).GetComponent<UIRadioBtn>();
			if( radioBtn != null )
			{
				if( i == itemIndex )
				{					
					radioBtn.Value = true;
				}
				else
				{
					radioBtn.Value = false;
				}
			}
		}
	}
	
	public void UpdateScrollArrows()
	{
	}
	
	/// <summary>
	/// Looks up the screen's controls under the base anchors by name and hides the arrows, the ad
	/// button and the tip. A missing child makes GetComponent throw. Only the InAppUIController
	/// lookup is guarded, and it leaves m_objInAppController null when that object is absent.
	/// </summary>
	public void GetAllHandler()
	{
		m_objCoinPosterScrollList = m_CM.Find( "InAppPosterScrollList" ).GetComponent< UIScrollList >();
		m_objInappSelectorScrollList = m_CB.Find( "inapp_selector_scrolllist" ).GetComponent< UIScrollList >();
		m_objAdColonyBtn = Utility.FindTransform(m_RB , "gachahelp_button").GetComponent<UIButton>();
		m_objScreenTitle = Utility.FindTransform( m_CM, "screen_title" ).GetComponent< SpriteText >();
		m_objleft_arrow = Utility.FindTransform(m_LM,"left_arrow").GetComponent<UIButton>();
		m_objright_arrow = Utility.FindTransform(m_RM,"right_arrow").GetComponent<UIButton>();
		m_objleft_arrow.gameObject.SetActive(false);
		m_objright_arrow.gameObject.SetActive(false);
		m_objAdColonyBtn.gameObject.SetActive(false);
		m_transInappTip = m_CB.Find("inapp_tip");
		m_transInappTip.gameObject.SetActive( false );

        GameObject inAppUIControllerObj = GameObject.Find("InAppUIController");
        if(inAppUIControllerObj != null)
        {
            m_objInAppController = inAppUIControllerObj.GetComponent<InAppController>();
        }
	}
	
	/// <summary>
	/// Prepares cohort data, wires the list delegates and builds the screen. Bonus offers are
	/// created for the user type when CheckForBonusOfferTime returns a positive end time, and
	/// cleared otherwise. Both branches build the same UI for Globals.gInAppScreen; without a
	/// connection or billing, a popup follows. m_TimeScale is seeded last, so UpdateTimer's first
	/// delta counts from this point.
	/// </summary>
	public void InitScreen()
	{
		CohortedInfoHandler.Instance.UpdateCohortedUserType();

		bonusOfferEndTicks = CohortedInfoHandler.Instance.CheckForBonusOfferTime();
		if(bonusOfferEndTicks > 0) {
			CohortedInfoHandler.Instance.CreateBonusOffers(CohortedInfoHandler.Instance.userType);
		} else {
			CohortedInfoHandler.Instance.ClearBounsOffer();
		}
		
		if(Debug.isDebugBuild) Debug.Log("BonusOffers.Count>>" + CohortedInfoHandler.Instance.m_lstBonusOffers.Count);
		// The delegates are added on each InitScreen call.
		m_objInappSelectorScrollList.AddValueChangedDelegate( InappScrollistItemClicked );
        m_objInappSelectorScrollList.AddItemSnappedDelegate(InappScrollListSnap);
        m_objCoinPosterScrollList.AddItemSnappedDelegate(OnScrollListSnap);
		m_objAdColonyBtn.SetValueChangedDelegate ( AdColonyButtonClicked );

		m_InAppData.LoadNonConsumbaleData();
		if(Debug.isDebugBuild) Debug.Log("########### 21feb : Globals.IsBillingAvailable : " + Globals.IsBillingAvailable + " : Utility.CheckInternetConnection() : " + Utility.CheckInternetConnection());
		// Set before either branch, so from here on buy buttons call BuyProduct directly.
		m_bProductDataRecieved = true;
		if( Utility.CheckInternetConnection() && Globals.IsBillingAvailable )
		{
			if(Debug.isDebugBuild) Debug.Log(" InitScreen m_mytrans");
			ShowInAppScreenMiscObject();
			CreateInAppSelectorScrollList();
			SnapFunctionality((int)Globals.gInAppScreen);
			// The selector is scrolled to the section's item, clamped by ScrollItem.
			m_iScrollItemIndex = ScrollItem((int)Globals.gInAppScreen);
		}
		else
		{
			ShowInAppScreenMiscObject();
			CreateInAppSelectorScrollList();
			SnapFunctionality((int)Globals.gInAppScreen);
			m_iScrollItemIndex = ScrollItem((int)Globals.gInAppScreen);
			if( Globals.IsBillingAvailable ) {
				ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("no_internet_msg"), null, CallBackNetworkFailed );
			}
			else {
				ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchase_not_supported"), null, CallBackNetworkFailed );
			}
		}
		
		m_TimeScale = Time.unscaledTime;
	}
	
	/// <summary>
	/// Store data arrived: closes any popup, rebuilds the current section (prices are now
	/// available) and buys a parked product. The request is cleared right after, so it is bought
	/// only once. The list argument is not read here.
	/// </summary>
	public void InAppDataReceived( List< OnlineInappData > inappOnlineDataList )
	{
		ClosePopUpMessage();
		
		m_bProductDataRecieved = true;
		ShowInAppScreenMiscObject();
		CreateInAppSelectorScrollList();
		SnapFunctionality((int)Globals.gInAppScreen);
		m_iScrollItemIndex = ScrollItem((int)Globals.gInAppScreen);
		if( m_productRequested != string.Empty )
		{
			if(Debug.isDebugBuild) Debug.Log("################# InAppDataReceived : 21Feb");
			m_InappPurchase.BuyProduct( m_productRequested, 1 );
			m_productRequested = string.Empty;
		}
	}

	public bool IsProductDataRecieved()
	{
		return m_bProductDataRecieved;
	}
	
	/// <summary>
	/// Store data failed: the screen is still built for the current section so posters are visible,
	/// then a no-internet popup is shown. m_objInAppController is used without a null check.
	/// </summary>
	public void RequestToInappDataFailed( string error )
	{
		m_objInAppController.ShowScrollPanelBg();
		ShowInAppScreenMiscObject();
		CreateInAppSelectorScrollList();
		SnapFunctionality((int)Globals.gInAppScreen);
		m_iScrollItemIndex = ScrollItem((int)Globals.gInAppScreen);
		ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("no_internet_msg"), null, CallBackNetworkFailed );
	}
	
	#endregion Custom_Functions



	/// <summary>
	/// Zero means keep the stored value, so ShowScreen(0, 2) keeps the section index and sets the
	/// sub-index to 2.
	/// </summary>
	public void ShowScreen( int index, int subIndex )
	{
		if( index != 0 )
		{
			m_iIndex = index;
		}
		if( subIndex != 0 )
		{
			m_iSubIndex = subIndex;
		}
		
		gameObject.SetActive( true );
	}
	
	public void HideScreen()
	{
	}

	public void UpdateScreen()
	{
	}
	
	public void ShowPanel( string strPanelName )
	{
	}
	
	public void HidePanel()
	{
	}
	
	public string GetBackScreenName()
	{
		return "NONE";
	}

	public int GetIndex()
	{
		return m_iIndex;
	}

	public int GetSubIndex()
	{
		return m_iSubIndex;
	}	

	private void CallBackNetworkFailed(IUIObject obj)
	{	
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
		ClosePopUpMessage();
	}

	/// <summary>
	/// Moves the selector one item back; ScrollItem clamps it, so at position 1 it stays at 1.
	/// </summary>
	public void inappScroll_UpArrow( IUIObject obj )
	{
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
		m_iScrollItemIndex--;
		m_iScrollItemIndex = ScrollItem( m_iScrollItemIndex );
	}
	
	/// <summary>
	/// Moves the selector one item forward; ScrollItem keeps it at or below Count-2.
	/// </summary>
	public void inappScroll_DownArrow( IUIObject obj )
	{
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
		m_iScrollItemIndex++;
		m_iScrollItemIndex = ScrollItem( m_iScrollItemIndex );
	}
	
	/// <summary>
	/// Closes the popup, then follows up on a cash robot pack purchase. If asset bundles are not
	/// downloaded yet, the download popup is shown. If the purchase produced duplicate robots, one
	/// popup is shown for several duplicates or the custom duplicate popup for one, and the
	/// listener's count is reset to 0.
	/// </summary>
	private void CallBackOK(IUIObject obj)
	{	
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
		ClosePopUpMessage();
		if(m_ProductPurchased.Contains( "wrbrobotspack"))
		{
			if (Debug.isDebugBuild) Debug.Log("-----------IanAppScreen" + m_ProductPurchased + "Globals.bIsAssetBundlesDownloaded " + Globals.bIsAssetBundlesDownloaded);
			if(!Globals.bIsAssetBundlesDownloaded)
			{
				m_objInAppController.ShowCustomPopUp(ePopupType.DOWNLOAD_CONTENT);
			}
		}
		m_ProductPurchased = string.Empty;
		if(Globals.bIsRobotDuplicated)
		{
			if(m_InappPurchaseListener.iRobotDupCount > 1)
			{	
				ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, GetValueText( "dup_multiple_robot_header_text" ),  GetValueText( "dup_multiple_robot_desc_text" ),null,CallbackOKpopup);
			}
			else
			{
				m_objInAppController.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
			}
			m_InappPurchaseListener.iRobotDupCount = 0;
		}
	}
	
	private void CallBackNOInternet(IUIObject obj)
	{	
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
		ClosePopUpMessage();
	}
	
	/// <summary>
	/// Public overload that buys a given product id. When neither product data nor billing is
	/// available it does nothing.
	/// </summary>
	public void DoNonConsumableInapp(string productID)
	{
		if( Utility.CheckInternetConnection() )
		{
			if(m_bProductDataRecieved)
			{
				BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
				m_InappPurchase.BuyProduct( productID, 1 );
			}
			else if( Globals.IsBillingAvailable )
			{
				m_productRequested = productID;
				Globals.gInAppScreen = eInAppScreen.battery_selector;
			}
		}
		else
		{
			ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK );
		}
	}
	
	/// <summary>
	/// Returns false at the first robot not owned; an empty list returns true.
	/// </summary>
	public bool IsAllRobotOwned(List<string> robots)
	{
		for (int i = 0; i < robots.Count; i++) {			
			if (!COwnedRobotsInfo.Instance.IsRobotOwned(robots[i]))
			{
				return false;
			}			
		}
		return true;
	}
	
	/// <summary>
	/// Reacts only to the ad button's own name, and shows the no-internet popup only when
	/// reachability is NotReachable.
	/// </summary>
	private void AdColonyButtonClicked(IUIObject obj)
	{
		if(obj.name == m_objAdColonyBtn.transform.name)
		{
			if(Debug.isDebugBuild) Debug.Log("AdColony Button Clicked");
			if(Application.internetReachability == NetworkReachability.NotReachable && Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork && Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackNoInternet );
			}
		}
	}
	
	public void CallBackNoInternet(IUIObject obj)
	{	
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
		ClosePopUpMessage();
	}

	/// <summary>
	/// Starts a flip from front to back. The poster root is three levels above the icon (icon &gt;
	/// title_bg &gt; side &gt; root), and front and back are found under it. Input stays blocked
	/// until Update finishes the flip.
	/// </summary>
	void ShowInfo(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
		Transform transPout = obj.transform.parent.parent.parent;
		Transform transPosterFront = transPout.Find("front");
		Transform transPosterBack = transPout.Find("back");
		decreaseCnt = 1;
		increaseCnt = 0;
		m_decreaseScale = transPosterFront;
		m_IncreaseScale = transPosterBack;
		m_bShowAnimation = true;
		UIManager.instance.blockInput = true;
	}

	/// <summary>
	/// Reverse of ShowInfo: the back shrinks and the front grows.
	/// </summary>
	void ShowCard(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
		Transform transPout = obj.transform.parent.parent.parent;
		Transform transPosterFront = transPout.Find("front");
		Transform transPosterBack = transPout.Find("back");
		decreaseCnt = 1;
		increaseCnt = 0;
		m_decreaseScale = transPosterBack;
		m_IncreaseScale = transPosterFront;
		m_bShowAnimation = true;
		UIManager.instance.blockInput = true;
	}

	/// <summary>
	/// Finds the first entry whose weightage reaches Globals.UserMaxIAP, then lists entries from
	/// there to the end, followed by the earlier ones in reverse. With 5 entries and start 2 the
	/// result is 2,3,4,1,0. With no match the start is the last entry, giving 4,3,2,1,0, and a
	/// start of 0 leaves the order unchanged. A UserMaxIAP of 0 or below keeps the identity order,
	/// and each product id must be a key in m_dictWeightage.
	/// </summary>
	private int[] GetSortedCashIapIndex(int[] sortedIndex , eInAppScreen eScreen)
	{
		if(Globals.UserMaxIAP <= 0) {
			return sortedIndex;
		}

		// Default start used when no weightage reaches the threshold.
		int startIndex = sortedIndex.Length - 1;
		for(int k=0; k<sortedIndex.Length; k++) {
			string currIapKey = (eScreen == eInAppScreen.cash_selector) ? m_InAppData.m_CashDataList[k].m_InappID : m_InAppData.m_CoinsDataList[k].m_InappID;
			int weightage = CMinistoreInfo.Instance.m_dictWeightage[currIapKey];
			if(weightage >= Globals.UserMaxIAP) {
				startIndex = k;
				break;
			}
		}

		if(Debug.isDebugBuild) Debug.Log("startIndex>>" + startIndex);

		int slIndex = startIndex;
		bool rewind = false;

		for(int k=0; k<sortedIndex.Length; k++) {
			sortedIndex[k] = slIndex;

			if(rewind) {
				slIndex--;
			} else {
				slIndex++;
			}

			// Switches to the backwards run: the next value written is the entry just before the
			// start. Trace with start 2 of 5: 2, 3, 4, then 1, 0.
			if(!rewind && slIndex >= sortedIndex.Length) {
				rewind = true;
				slIndex = startIndex - 1;
			}
		}

		string strSortedArray = "Sorted Array>> ";
		for(int l=0; l<sortedIndex.Length; l++) {
			strSortedArray = strSortedArray + sortedIndex[l] + "|";
		}
		if(Debug.isDebugBuild) Debug.Log(strSortedArray);
		return sortedIndex;
	}

	/// <summary>
	/// Runs three countdowns after Update: the silver bonus poster timer, the contextual offer
	/// timer in txtTimer, and the shared bonus payout timers. Each one that expires updates its
	/// offer state and rebuilds the current section through SnapFunctionality, so the posters drop
	/// the expired extras.
	/// </summary>
	void LateUpdate()
	{
		if(btnSilverBonusTimer != null && CohortedInfoHandler.Instance.m_objSBPackInfo != null && CohortedInfoHandler.Instance.m_objSBPackInfo.m_eOfferStatus == eOfferStatus.PENDING)
		{
			TimeSpan diffResult = new TimeSpan(0);
			diffResult = DateTime.FromBinary(CohortedInfoHandler.Instance.m_objSBPackInfo.m_lTime) - Globals.GetDateTime();
			// Expiry is decided by the Seconds component being negative. Each part is padded to
			// two digits, so 1 h 5 m 9 s shows 01H:05M:09S; days are not part of the text.
			if(diffResult.Seconds >= 0)
			{
				string timerStr = string.Format("{0:00}H:{1:00}M:{2:00}S", diffResult.Hours, diffResult.Minutes, diffResult.Seconds);
				
				btnSilverBonusTimer.Text = timerStr;
			}
			else
			{
				// Setting OVER first stops this block from running again, because it requires
				// PENDING.
				CohortedInfoHandler.Instance.m_objSBPackInfo.m_eOfferStatus = eOfferStatus.OVER;
				btnSilverBonusTimer.Text = string.Empty;
				btnSilverBonusTimer = null;
				SnapFunctionality((int)currentSelction);
			}
		}

		if(!Globals.bIsCustomPopUpActive && ContextualOffersHandler.Instance.m_objCurrCInfo != null && txtTimer != null)
		{
			if((ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.LIMITED_TIME) && ContextualOffersHandler.Instance.m_objCurrCInfo.m_eStatus == eOfferStatus.PENDING )
			{
				TimeSpan diffResult = new TimeSpan(0);
				diffResult = DateTime.FromBinary(ContextualOffersHandler.Instance.m_objCurrCInfo.m_lTime) - Globals.GetDateTime();
				if(diffResult.Seconds >= 0)
				{
					// TotalHours is used here, so durations past a day still show the full hour
					// count; 26 h 3 m 0 s gives 26H:03M:00S.
					string timerStr = string.Format("{0:00}H:{1:00}M:{2:00}S", (int)diffResult.TotalHours, diffResult.Minutes, diffResult.Seconds);
					
					txtTimer.Text = timerStr;
				}
				else
				{
					// When the time is up, the handler's UpdateOfferDataInPrefs is called and the
					// label is blanked.
					ContextualOffersHandler.Instance.UpdateOfferDataInPrefs();
					txtTimer.Text = string.Empty;
					
				}
			}
		}
		else if(txtTimer != null) {
			// Reached when a contextual timer is on screen but a custom popup is active or the
			// contextual offer is gone. The timer is hidden and dropped, and the section is
			// rebuilt.
			Utility.HideTransform(transTimerBg,-50);
			txtTimer.Text = string.Empty;
			txtTimer = null;

			if(txtExtraQty != null) {
				txtExtraQty.Text = string.Empty;
			}
			SnapFunctionality((int)currentSelction);
		}

		if(bonusOfferEndTicks > 0 && CohortedInfoHandler.Instance.m_lstBonusOffers.Count > 0)
		{
			TimeSpan diffResult = new TimeSpan(0);
			diffResult = DateTime.FromBinary(bonusOfferEndTicks) - Globals.GetDateTime();

			for (int i = 0; i < bonusOfferTimers.Count; i++) {
				bonusOfferTimers[i].Text = string.Format("{0:00}H:{1:00}M:{2:00}S", diffResult.Hours, diffResult.Minutes, diffResult.Seconds);
			}
			// Once the end time passes, the bonus offers are cleared and bonusOfferEndTicks is set
			// to -1, which stops this block. A rebuild happens only if a bonus timer was on
			// screen.
			if(diffResult.Ticks <= 0)
			{
				bonusOfferEndTicks = -1;
				CohortedInfoHandler.Instance.ClearBounsOffer();
				for (int i = 0; i < bonusOfferTimers.Count; i++) {
					Utility.HideTransform(bonusOfferTimers[i].transform,-50);
				}
				bool needToRefresh = bonusOfferTimers.Count > 0;
				bonusOfferTimers.Clear();
				if(needToRefresh)
				SnapFunctionality((int)currentSelction);
			}
		}
	}
    public void OnScrollListSnap(IUIListObject obj)
    {
        UpdateArrows(obj.Index);
    }
    /// <summary>
    /// Both arrows are hidden first. Only the starter pack section shows them: right only on the
    /// first page, left only on the last, both in between. With a single page, Index 0 matches the
    /// first case, so only the right arrow shows.
    /// </summary>
    private void UpdateArrows(int Index)
    {
        m_objleft_arrow.gameObject.SetActive(false);
        m_objright_arrow.gameObject.SetActive(false);
        if (m_InAppScreen == eInAppScreen.starterpack_selector)
        {
            
            if (Index == 0)
            {
                m_objleft_arrow.gameObject.SetActive(false);
                m_objright_arrow.gameObject.SetActive(true);
            }
            else if (Index == m_objCoinPosterScrollList.Count - 1)
            {
                m_objleft_arrow.gameObject.SetActive(true);
                m_objright_arrow.gameObject.SetActive(false);
            }
            else
            {
                m_objleft_arrow.gameObject.SetActive(true);
                m_objright_arrow.gameObject.SetActive(true);
            }
           
        }
    }
	/// <summary>
	/// Handles offerwall credits. The "credits" value is trimmed, converted with
	/// Globals.ConvertToInt and added to cash, then the controller's totals are refreshed. Nothing
	/// is credited when the InAppUIController object is not found. A dictionary without a "credits"
	/// key throws at the lookup.
	/// </summary>
	void OfferwallAdCreditedEvent(Dictionary<string,object>dict)
	
	{
		
		GameObject inAppUIControllerObj = GameObject.Find("InAppUIController");
		if(inAppUIControllerObj != null)
		{
			InAppController inAppRef = inAppUIControllerObj.GetComponent<InAppController>();
			ZalreLia.Utilities.ZalreLiaLogs.Log("I got OfferwallAdCreditedEvent, current credits = " + dict ["credits"] +
				"totalCredits = " + dict ["totalCredits"]);

			SecureData.UserData.Instance.Balance.AddCash (Globals.ConvertToInt (dict ["credits"].ToString().Trim()));
			inAppRef.UpdateUserDataOnScreen();
			if(Globals.gRGAEnable)  {
				Globals.SendRGA("Free_Gold" , "InAppScreen" , "Offers" , string.Empty , string.Empty ,		
				                string.Empty  ,string.Empty  ,string.Empty  ,string.Empty  ,
				                string.Empty  ,string.Empty  ,"Source" ,  "3" ,dict ["credits"].ToString().Trim() ,SecureData.UserData.Instance.Balance.Cash.ToString());  
			
			}
		}
	} 
}
