/*
 * Builds and drives a free-currency popup whose scroll list has one row per reward source: a page
 * like, a channel subscription, a rewarded video and, only when Globals.gSupersonicEnable is true,
 * an offerwall. ShowScreen activates the object and rebuilds the list. Each row's button is
 * renamed to its row index, and LikeButtonPressed switches on that name to grant the reward, send
 * analytics, refresh the balance display and hide the popup. The row index also selects the entry
 * in SecureData.InAppData.Instance.m_FreeCoinsCashData that is shown and credited. Screen names
 * and balance refreshes go through the first non-null controller that GetAllHandler found, and
 * offerwall credits arrive separately through OfferwallAdCreditedEvent.
 */
using System.Collections.Generic;
using UnityEngine;

/*
    FreeCoinPopup:- Show Following  Popups.
                    1 Facebook Like Button.
                    2 Youtube Like Button.
                    3 Video Ad Button.
                    4 Offerwall Button.
*/
public class FreeCoinPopup : PopupMessageScreen, IScreen
{
	/// <summary>
	/// Raised only by CloseFreeCoinScreen, after the popup is hidden; reward paths that call
	/// HideScreen directly do not raise it.
	/// </summary>
	public static event System.Action CloseBtnClicked;

	// CUSTOM VARIABLES

    private static int m_iIndex;
	/// <summary>
	/// Both index fields are static, so the last non-zero values given to ShowScreen are shared by
	/// every instance and outlive this object; GetIndex and GetSubIndex report them.
	/// </summary>
	private static int m_iSubIndex;

    //######################################
	// COMPONENT VARIABLES

	private UIButton m_objCloseBtn;

	/// <summary>
	/// Rebuilt from scratch on each ShowScreen; its list-level delegates point to empty handlers,
	/// so row actions come only from each row's own button.
	/// </summary>
	private UIScrollList m_objFreeCoinList;

	private Sprite m_objScreenTitle;

	/// <summary>
	/// Any of these four controllers stays null when its scene object is not found; every caller
	/// checks them in this same order and uses only the first non-null one.
	/// </summary>
	private MainController m_objMainControllerHandle;
	private TagUIController m_objTagUIControllerHandle;
	private LiveEventsUIController m_objLiveEventsController;
	private PVPUIController m_objPVPUIController;

	/// <summary>
	/// White at 40% alpha, applied to a row's button and both texts when that reward cannot be
	/// claimed right now.
	/// </summary>
	Color fadeColor = new Color(1,1,1,0.4f);

    //######################################
	// UNITY DEFAULT FUNCTIONS

	void Start()
	{
		base.Start();
		// Caches controllers and wires the close button and list; CreateScrollList dereferences
		// m_objFreeCoinList, so this must have run before ShowScreen builds rows.
		GetAllHandler();

		// Subscribed once in Start, so credits can arrive while the popup is hidden; this handler
		// is removed in OnDestroy.
		IronSourceEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
	}

	/// <summary>
	/// Removes the static offerwall handler so the event source no longer calls into a destroyed
	/// popup; base cleanup runs first.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		IronSourceEvents.onOfferwallAdCreditedEvent -= OfferwallAdCreditedEvent;
	}

    // Update is called once per frame
	void Update()
	{

	}

	//########################################
	// CUSTOM FUNCTIONS
    public void GetAllHandler()
	{
		// GameObject.Find only returns active objects, so a controller whose object is inactive at
		// this moment stays null for the life of this popup.
		GameObject objMainControllerIns = GameObject.Find("MainUIController");

		if (objMainControllerIns != null)
		{
			m_objMainControllerHandle = objMainControllerIns.GetComponent<MainController>();
		}

		objMainControllerIns = GameObject.Find("TagUIController");

		if (objMainControllerIns != null)
		{
			m_objTagUIControllerHandle = objMainControllerIns.GetComponent<TagUIController>();
		}

		objMainControllerIns = GameObject.Find("LiveEventsUIController");

		if (objMainControllerIns != null)
		{
			m_objLiveEventsController = objMainControllerIns.GetComponent<LiveEventsUIController>();
		}

		objMainControllerIns = GameObject.Find("PVPUIController");

		if (objMainControllerIns != null)
		{
			m_objPVPUIController = objMainControllerIns.GetComponent<PVPUIController>();
		}

		// These child paths must exist under m_CM; Find returns null for a missing path and the
		// following call throws, leaving the list unwired.
		m_objCloseBtn = m_CM.Find("free_coin_popup_bg_header/free_coin_popup_close_btn").gameObject.GetComponent<UIButton>();
        m_objCloseBtn.SetValueChangedDelegate(CloseFreeCoinScreen);

        m_objFreeCoinList = m_CM.Find("free_coin_popup_bg/free_coin_scrolllist").gameObject.GetComponent<UIScrollList>();
        m_objFreeCoinList.AddValueChangedDelegate(ScrollistItemClicked);
        m_objFreeCoinList.AddItemSnappedDelegate(ScrollListSnap);
	}

	/// <summary>
	/// Empty; rows are built in CreateScrollList each time the popup is shown instead.
	/// </summary>
	public void InitScreen()
	{

	}

	/// <summary>
	/// Empty: row taps reach LikeButtonPressed through each row's own button, not through this
	/// list-level delegate.
	/// </summary>
	public void ScrollistItemClicked(IUIObject obj)
	{
	}

	public void ScrollListSnap(IUIObject obj)
	{

	}


    /// <summary>
    /// Clears and repopulates the list so rows reflect the current claim flags and video
    /// availability each time the popup opens. Row i loads icon prefab free_coin_item_icon{i} and
    /// text keys suffixed with i, so those assets and strings must exist for every index the loop
    /// reaches.
    /// </summary>
    void CreateScrollList()
	{
        m_objFreeCoinList.ClearList(true);
        int iMaxIterations = 0;

        //4 Buttons when Offerwall is activated.
        if (Globals.gSupersonicEnable == true)
            iMaxIterations = 4;
        else
            iMaxIterations = 3;
		
        // Example: with the offerwall flag false, i runs 0, 1, 2 and row 3 is never created, so
        // case "3" in LikeButtonPressed cannot be reached from this list.
        for (int i = 0; i < iMaxIterations; ++i)
		{
            GameObject objMenuItem = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/free_coin/free_coin_item_cointainer"));
            BaseScreen.ChangSpriteTextObject(objMenuItem);

            GameObject objFreeCoinIcon = objMenuItem.transform.Find("bg_panel/icon").gameObject;

            GameObject objIcon = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/free_coin/free_coin_item_icon" + i));
            objIcon.transform.parent = objFreeCoinIcon.transform;
			objIcon.transform.localPosition = Vector3.zero;
			objIcon.transform.Find("icon").localPosition = new Vector3(0.0f, 0.0f, -0.25f);

            SpriteText objIconText1 = objMenuItem.transform.Find("bg_panel/free_coin_item_text1").gameObject.GetComponent<SpriteText>();
            SpriteText objIconText2 = objMenuItem.transform.Find("bg_panel/free_coin_item_text2").gameObject.GetComponent<SpriteText>();

            //For Offerwall Hide Text2.
			if (i == 3)
			{
                objIconText1.Text = BaseScreen.GetValueText("free_coin_item_text1" + i.ToString());
				objIconText2.Text = string.Empty;
			}
			else
			{
                objIconText1.Text = BaseScreen.GetValueText("free_coin_item_text1" + i.ToString());
                objIconText2.Text = BaseScreen.GetValueText("free_coin_item_text2" + i.ToString());
			}

			// These defaults never survive: i is always 0 to 3 here and each branch below
			// overwrites both values.
			RewardType eRewardType = RewardType.CASH_REWARD;
			int iQuantity = 1;

            //Like Reward
            if (i == 0)
			{
                // Row 0 reads entry 0 here and LikeButtonPressed grants from the same entry, so
                // the shown amount matches what is credited; row 1 pairs with entry 1 the same
                // way.
                eRewardType = SecureData.InAppData.Instance.m_FreeCoinsCashData[0].m_eRewardType;
                iQuantity = SecureData.InAppData.Instance.m_FreeCoinsCashData[0].m_iQuantity;
			}
            else if(i == 1)//Youtube Subscription Reward
			{
                eRewardType = SecureData.InAppData.Instance.m_FreeCoinsCashData[1].m_eRewardType;
                iQuantity = SecureData.InAppData.Instance.m_FreeCoinsCashData[1].m_iQuantity;
			}
            else if(i == 2)//Video Reward
			{
                eRewardType = SecureData.InAppData.Instance.m_FreeCoinsCashData[2].m_eRewardType;
                iQuantity = SecureData.InAppData.Instance.m_FreeCoinsCashData[2].m_iQuantity;
			}
            else if(i == 3)//Supersonic Offer Wall Reward
            {
                eRewardType = SecureData.InAppData.Instance.m_FreeCoinsCashData[2].m_eRewardType;
                iQuantity = SecureData.InAppData.Instance.m_FreeCoinsCashData[2].m_iQuantity;
            }
			
            // Rows 0 to 2 get a currency icon and amount on their button; row 3 reuses the button
            // label for offerwall text instead.
            if (i!= 3)
			{
                GameObject objBtnBase;

				// CASH_REWARD shows the cash icon and every other reward type the coin icon,
				// matching the AddCash/AddCoins split in LikeButtonPressed.
				if (eRewardType == RewardType.CASH_REWARD)
					objBtnBase = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/free_coin/button_cash_icon"));
				else
					objBtnBase = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/free_coin/button_coin_icon"));
                
                SpriteText objBtnText1 = objMenuItem.transform.Find("bg_panel/like_button/like_button_text1").gameObject.GetComponent<SpriteText>();
                // Example: a quantity of 50 produces the label "+50".
                objBtnText1.Text = "+" + iQuantity.ToString();

                SpriteText objBtnText2 = objMenuItem.transform.Find("bg_panel/like_button_text2").gameObject.GetComponent<SpriteText>();
                objBtnText2.Text = BaseScreen.GetValueText("earn_free_coin");

                UIButton objUIBtn = objMenuItem.transform.Find("bg_panel/like_button").gameObject.GetComponent<UIButton>();
                Transform objCurrencyIcon = objUIBtn.transform.Find("button_currency_icon");

                objBtnBase.transform.parent = objCurrencyIcon;
                objBtnBase.transform.localPosition = Vector3.zero;

                UIButton objChildUIBtn = objBtnBase.GetComponent<UIButton>();
                // LikeButtonPressed dispatches on this name, so changing the naming breaks which
                // reward a tap grants.
                objUIBtn.name             = i.ToString();
                objUIBtn.AddValueChangedDelegate(LikeButtonPressed);
                
                // A claimed row stays visible but faded and disabled; LikeButtonPressed sets these
                // flags to 1 when it grants the reward.
                if(Globals.FacebookLikeCoinGiven == 1 && i == 0)
			    {
                    objChildUIBtn.Color = fadeColor; ;
                    objBtnText1.Color = fadeColor;
                    objBtnText2.Color = fadeColor;

                    objUIBtn.controlIsEnabled = false;
                }

			    if(Globals.YoutubeLikeCoinGiven == 1 && i == 1)
			    {
                    objChildUIBtn.Color = fadeColor; ;
                    objBtnText1.Color = fadeColor;
                    objBtnText2.Color = fadeColor;

                    objUIBtn.controlIsEnabled = false;
                }

                // Video availability is sampled only while building, so an ad that loads later
                // leaves the row disabled until the popup is shown again; LikeButtonPressed checks
                // again on tap.
                if (i == 2 && RGAdSupportManager.IsVideoAvailable("FREE_GOLD_VIDEO") == false)
			    {
                    objChildUIBtn.Color = fadeColor; ;
                    objBtnText1.Color = fadeColor;
                    objBtnText2.Color = fadeColor;

                    objUIBtn.controlIsEnabled = false;
                }
            }
			else
			{
                SpriteText objOfferWallBtnText1 = objMenuItem.transform.Find("bg_panel/like_button/like_button_text1").gameObject.GetComponent<SpriteText>();
                // Moves the label to x 0 of its parent, keeping y and z, because no currency icon
                // is placed beside it on this row.
                objOfferWallBtnText1.transform.localPosition = new Vector3(0.0f, objOfferWallBtnText1.transform.localPosition.y, objOfferWallBtnText1.transform.localPosition.z);
                objOfferWallBtnText1.Text = BaseScreen.GetValueText("offer_wall_text");

                // A positive size from the text table overrides the label's size; zero or less
                // keeps the prefab's own size.
                float fFontSize = BaseScreen.GetFontSizeofText("offer_wall_text");

                if (fFontSize > 0.0f)
                    SetTextFontSize(objOfferWallBtnText1, "offer_wall_text", fFontSize);
                
                SpriteText objOfferWallBtnText2 = objMenuItem.transform.Find("bg_panel/like_button_text2").gameObject.GetComponent<SpriteText>();
                objOfferWallBtnText2.Text = BaseScreen.GetValueText("earn_free_coin");

                UIButton objUIBtn = objMenuItem.transform.Find("bg_panel/like_button").gameObject.GetComponent<UIButton>();
                objUIBtn.name             = i.ToString();
                // The offerwall row has no claimed state or fade, so it is always enabled when
                // present.
                objUIBtn.AddValueChangedDelegate(LikeButtonPressed);                
            }
			
			m_objFreeCoinList.AddItem(objMenuItem);
		}
	}
	
    /// <summary>
    /// Handles every row button. With no connection it hides the popup and shows a warning.
    /// Otherwise it takes the screen name from the first non-null controller, or an empty string if
    /// none, for analytics, then dispatches on the button name "0" to "3"; any other name does
    /// nothing.
    /// </summary>
    private void LikeButtonPressed(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        if (Utility.CheckInternetConnection() == true)
		{
            string sScreenName = string.Empty;

            if (m_objMainControllerHandle != null)
            {
                sScreenName = m_objMainControllerHandle.CurrentScreenName;
            }
			else if (m_objTagUIControllerHandle != null)
			{
				sScreenName = m_objTagUIControllerHandle.sCurrentScreen;
			}
			else if(m_objLiveEventsController!=null)
			{
				sScreenName = m_objLiveEventsController.sCurrentScreen;
			}
			else if (m_objPVPUIController != null)
			{
				sScreenName = m_objPVPUIController.sCurrentScreen;
			}

			switch(obj.name)
			{
			case "0":
				//Facebook Page Like Button.
				if(Globals.FacebookLikeCoinGiven == 0)
				{
					if (Utility.CheckInternetConnection() == true)
					{
						// The flag is set before crediting, so this branch grants once; while it
						// is 1, CreateScrollList fades and disables row 0.
						Globals.FacebookLikeCoinGiven = 1;
                        
                        #region Game of Whales

                        if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                        {
                            // The conversion event carries the action key with -1 and the amount
                            // keyed by currency: CASH_REWARD reports as GOLD_COINS_SOURCE, any
                            // other type as SILVER_COINS_SOURCE.
                            Dictionary<string, long> objMoreInfoDict = new Dictionary<string, long>();
                            objMoreInfoDict.Add("FB_LIKE", -1);

                            if (SecureData.InAppData.Instance.m_FreeCoinsCashData[0].m_eRewardType == RewardType.CASH_REWARD)
                                // Analytics
                                objMoreInfoDict.Add("GOLD_COINS_SOURCE", SecureData.InAppData.Instance.m_FreeCoinsCashData[0].m_iQuantity);
                            else
                                objMoreInfoDict.Add("SILVER_COINS_SOURCE", SecureData.InAppData.Instance.m_FreeCoinsCashData[0].m_iQuantity);

                            RGGameOfWhalesManager.Converting("FB_LIKE", objMoreInfoDict);

                        }

                        #endregion
                        
                        if(SecureData.InAppData.Instance.m_FreeCoinsCashData[0].m_eRewardType == RewardType.CASH_REWARD)
                        {
                            // Cash grants log source code "3" with the cash balance and coin
                            // grants code "1" with the coin balance; the balance string is read
                            // after crediting, so it already includes this reward.
                            SecureData.UserData.Instance.Balance.AddCash(SecureData.InAppData.Instance.m_FreeCoinsCashData[0].m_iQuantity);

                            if (Globals.gRGAEnable == true)
                                Globals.SendRGA("Free_Gold", sScreenName, "Facebook", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Source", "3", SecureData.InAppData.Instance.m_FreeCoinsCashData[0].m_iQuantity.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
                        }
                        else
                        {
                            SecureData.UserData.Instance.Balance.AddCoins(SecureData.InAppData.Instance.m_FreeCoinsCashData[0].m_iQuantity);

                            if (Globals.gRGAEnable == true)
                                Globals.SendRGA("Free_Gold", sScreenName, "Facebook", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Source", "1", SecureData.InAppData.Instance.m_FreeCoinsCashData[0].m_iQuantity.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
                        }

						// Only the first non-null controller refreshes its balance display, in the
						// same order used for the screen name.
						if (m_objMainControllerHandle != null)
						{
							m_objMainControllerHandle.UpdateUserDataOnScreen();
						}
						else if (m_objTagUIControllerHandle != null)
						{
							m_objTagUIControllerHandle.UpdateUserDataOnScreen();
						}
						else if(m_objLiveEventsController!=null)
						{
							m_objLiveEventsController.UpdateUserDataOnScreen();
						}
						else if (m_objPVPUIController != null)
						{
							m_objPVPUIController.UpdateUserDataOnScreen();
						}

						// The button is disabled before the page opens and the popup hides, so a
						// second tap cannot reach this branch before the list is rebuilt.
						obj.controlIsEnabled = false;
                        Application.OpenURL("http://promo.example/fb_like.php");
						HideScreen();
					}
					else	
					{
						ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"),BaseScreen.GetValueText ("no_internet_msg"), CallBackNOInternet);
					}
				}
				break;
			case "1":
				//Youtube Subscription Button.
				if(Globals.YoutubeLikeCoinGiven == 0)
				{
					// Mirrors case "0" using YoutubeLikeCoinGiven and entry 1 of
					// m_FreeCoinsCashData.
					Globals.YoutubeLikeCoinGiven = 1;

                    #region Game of Whales

                    if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                    {
                        Dictionary<string, long> objMoreInfoDict = new Dictionary<string, long>();
                        objMoreInfoDict.Add("YOUTUBE_LIKE", -1);

                        if (SecureData.InAppData.Instance.m_FreeCoinsCashData[1].m_eRewardType == RewardType.CASH_REWARD)
                            // Analytics
                            objMoreInfoDict.Add("GOLD_COINS_SOURCE", SecureData.InAppData.Instance.m_FreeCoinsCashData[1].m_iQuantity);
                        else
                            objMoreInfoDict.Add("SILVER_COINS_SOURCE", SecureData.InAppData.Instance.m_FreeCoinsCashData[1].m_iQuantity);

                        RGGameOfWhalesManager.Converting("YOUTUBE_LIKE", objMoreInfoDict);

                    }

                    #endregion

					if(SecureData.InAppData.Instance.m_FreeCoinsCashData[1].m_eRewardType == RewardType.CASH_REWARD)
                    {
						SecureData.UserData.Instance.Balance.AddCash(SecureData.InAppData.Instance.m_FreeCoinsCashData[1].m_iQuantity);

                        if (Globals.gRGAEnable == true)
						    Globals.SendRGA("Free_Gold", sScreenName, "Youtube", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Source", "3", SecureData.InAppData.Instance.m_FreeCoinsCashData[1].m_iQuantity.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
                    }
					else 
                    {
						SecureData.UserData.Instance.Balance.AddCoins(SecureData.InAppData.Instance.m_FreeCoinsCashData[1].m_iQuantity);

                        if (Globals.gRGAEnable == true)
						    Globals.SendRGA("Free_Gold", sScreenName, "Youtube", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Source", "1", SecureData.InAppData.Instance.m_FreeCoinsCashData[1].m_iQuantity.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
                    }

					if (m_objMainControllerHandle != null)
					{
						m_objMainControllerHandle.UpdateUserDataOnScreen();
					}
					else if (m_objTagUIControllerHandle != null)
					{
						m_objTagUIControllerHandle.UpdateUserDataOnScreen();
					}
					else if(m_objLiveEventsController!=null)
					{
						m_objLiveEventsController.UpdateUserDataOnScreen();
					}
					else if (m_objPVPUIController != null)
					{
						m_objPVPUIController.UpdateUserDataOnScreen();
					}

					obj.controlIsEnabled = false;
					Application.OpenURL("http://promo.example/youtube_video.php");		
					HideScreen();
				}
				break;
			case "2":
				// Show Video Reward Ad.
				if(RGAdSupportManager.IsVideoAvailable("FREE_GOLD_VIDEO") == true)
				{
					// Nothing is credited here; this only starts the ad and passes the screen
					// name, and the popup hides at once.
					RGAdSupportManager.ShowVideoRewardAd("FREE_GOLD_VIDEO");
					RGAdSupportManager.SetScreenName(sScreenName);

					HideScreen();
				}
				else
                {
                    Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^Called");
                    // With no video ready the popup stays open and a notice with a null title
                    // appears, closed by CallBackOk.
                    base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, null, BaseScreen.GetValueText("adcolony_no_video"), null, CallBackOk);
				}
				break;
			case "3":

                // The offerwall opens only when virtualItems holds an ad_supersonic item with
                // IsOnDiscount true, used here as an on/off switch; otherwise nothing opens and
                // the popup stays open.
                if (Globals.virtualItems != null)
                {
                    ZalreLia.PricingTool.Item objItem = Globals.virtualItems.GetItem("ad_supersonic");

                    if (objItem != null)
                    {
                        bool bSupersonicStatus = objItem.IsOnDiscount;
                        
                        if (bSupersonicStatus == true)
                        {
                            IronSource.Agent.showOfferwall();
                        }
                        else
                        {
                            if (Debug.isDebugBuild == true)
                                Debug.Log("Supersonic Flag is Off.");
                        }
                    }
                    else
                    {
                        if (Debug.isDebugBuild == true)
                            Debug.Log("Supersonic Item not found");
                    }
					
                    ZalreLia.PricingTool.Item objTapjoyItem = Globals.virtualItems.GetItem("offerwall_provider");
                    if (objTapjoyItem != null)
                    {
						string sProviderNameValue = objTapjoyItem.Discount;
						if ((!string.IsNullOrEmpty (sProviderNameValue)) && (sProviderNameValue.ToLower () == "tapjoy")) {
						}
                    }
                }
				
				break;
			}
		} 
		else 
		{
			// Hides first, then shows the warning, so the popup is already closed and CallBackOK
			// only dismisses the notice.
			HideScreen ();
			base.ShowPopUpMessage (NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText ("warning_title"), BaseScreen.GetValueText ("no_internet_msg"), null, CallBackOK);
		}
	}

	/// <summary>
	/// Dismisses only the notice; the no-video path uses it, where the popup itself remains open.
	/// </summary>
	public void CallBackOk(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
	}

	/// <summary>
	/// Zero means keep: a zero index or subIndex leaves the previous static value. Example:
	/// ShowScreen(2) then ShowScreen() leaves GetIndex at 2, and this method cannot reset it to 0.
	/// </summary>
	public void ShowScreen(int index = 0, int subIndex = 0)
    {
        if (index != 0)
        {
            m_iIndex = index;
        }

        if (subIndex != 0)
        {
            m_iSubIndex = subIndex;
        }

        gameObject.SetActive(true);
        CreateScrollList();
    }

	public void HideScreen()
    {
        // Clears the global custom-popup flag; the close button and every reward path that closes
        // the popup pass through here.
        Globals.bIsCustomPopUpActive = false;
        gameObject.SetActive(false);
    }

	public void UpdateScreen()
	{
	}

    public void ShowPanel(string strPanelName)
    {
    }

    public void HidePanel()
    {
    }

    /// <summary>
    /// Returns title_screen no matter which controller opened the popup.
    /// </summary>
    public string GetBackScreenName()
    {
        return "title_screen";
    }

    public int GetIndex()
    {
        return m_iIndex;
    }

	public int GetSubIndex()
	{
		return m_iSubIndex;
	}

	/// <summary>
	/// The optional parameter allows calls without a button; it hides before raising
	/// CloseBtnClicked, so subscribers see the popup already inactive.
	/// </summary>
	public void CloseFreeCoinScreen(IUIObject obj = null)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		  HideScreen();
		if (CloseBtnClicked != null)
		{
			CloseBtnClicked();
		}
	}

    /// <summary>
    /// Dismisses the no-connection warning shown after HideScreen; same steps as CallBackOk.
    /// </summary>
    private void CallBackOK(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
	}

    /// <summary>
    /// Dismisses the warning raised by the page-like branch's own connectivity check; the popup
    /// stays open there.
    /// </summary>
    private void CallBackNOInternet(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
	}

    /// <summary>
    /// Runs for each offerwall credit event, even while hidden. If an active object named
    /// InAppUIController exists it returns without crediting. Otherwise the credits value is added
    /// as cash; a missing credits or totalCredits key throws at the log line, before any credit.
    /// </summary>
    private void OfferwallAdCreditedEvent(Dictionary<string, object> dict)
    {
        ZalreLia.Utilities.ZalreLiaLogs.Log("I got OfferwallAdCreditedEvent");
        GameObject objMainControllerIns = GameObject.Find("InAppUIController");
        if (objMainControllerIns != null)
        {
            return;
        }
        
        ZalreLia.Utilities.ZalreLiaLogs.Log("I got OfferwallAdCreditedEvent, current credits = " + dict["credits"] + "totalCredits = " + dict["totalCredits"]);
                
        // Example: a credits value of " 25 " is trimmed to "25" before Globals.ConvertToInt turns
        // it into the cash amount.
        SecureData.UserData.Instance.Balance.AddCash(Globals.ConvertToInt(dict["credits"].ToString().Trim()));

        string sScreenName = string.Empty;

        // Unlike LikeButtonPressed, the balance refresh and screen-name lookup happen together
        // here, after crediting.
        if (m_objMainControllerHandle != null)
        {
            m_objMainControllerHandle.UpdateUserDataOnScreen();
            sScreenName = m_objMainControllerHandle.CurrentScreenName;
        }
        else if (m_objTagUIControllerHandle != null)
        {
            m_objTagUIControllerHandle.UpdateUserDataOnScreen();
            sScreenName = m_objTagUIControllerHandle.sCurrentScreen;
        }
        else if (m_objLiveEventsController != null)
        {
            m_objLiveEventsController.UpdateUserDataOnScreen();
            sScreenName = m_objLiveEventsController.sCurrentScreen;
        }
        else if (m_objPVPUIController != null)
        {
            m_objPVPUIController.UpdateUserDataOnScreen();
            sScreenName = m_objPVPUIController.sCurrentScreen;
        }

        // Analytics reuses the trimmed credits string as the amount with source code "3", the same
        // code used for cash grants in LikeButtonPressed.
        if (Globals.gRGAEnable == true)
            Globals.SendRGA("Free_Gold", sScreenName, "Offers", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Source", "3", dict["credits"].ToString().Trim(), SecureData.UserData.Instance.Balance.Cash.ToString());
    }
}
