/*
 * Shows the starter-pack offer for the player's current tournament tier as a popup with three deal
 * slots. ShowScreen builds one poster prefab per pack from asset bundles, fills its title, price,
 * discount and reward rows, and parents it under the matching slot. The loaded pack list stays in
 * a field that Update, the buy handler and UpdateStarterPackPurchased all read. While open, Update
 * rewrites the header as a countdown and closes the popup once every pack is bought. Buy buttons
 * carry their pack index in their name so the click handler can find the pack.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ByorStarterPackPopUp : PopupMessageScreen
{
	/// <summary>
	/// Found once by the scene object name in initPopUpMessage; used to hide this popup, redisplay
	/// the current screen and start purchases.
	/// </summary>
	private MainController m_objMainControllerHandle;

	private UIButton m_transCloseBtn;
	/// <summary>
	/// Slot parents for the posters of packs 0, 1 and 2; RemovePopupDeals destroys the first child
	/// of each.
	/// </summary>
	private Transform m_transDeal1;
    private Transform m_transDeal2;
	private Transform m_transDeal3;
    /// <summary>
    /// Packs for the current tier, reloaded by InitDealPrefabs on every ShowScreen and null until
    /// then. Its indexes match the slot and the number in each buy button's name.
    /// </summary>
    private List<StarterPack> StarterPackDataList;
    /// <summary>
    /// Header text that Update overwrites with the countdown each frame.
    /// </summary>
    private SpriteText m_ObjPopupTitle;

	private void Start()
	{
		// Base popup setup runs before the lookups in initPopUpMessage, which search under m_CM.
		base.Start();
		initPopUpMessage();
	}

	public void HideScreen()
	{
		gameObject.SetActive(false);
	}

	private void initPopUpMessage()
	{
		// The controller is looked up only when not already set, so a second call keeps the
		// existing handle.
		if (m_objMainControllerHandle == null)
		{
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
		}
		
		m_transCloseBtn = Utility.FindTransform(m_CM, "popup_close_btn").GetComponent<UIButton>();
        m_ObjPopupTitle = Utility.FindTransform(m_CM, "popup_header_text").GetComponent<SpriteText>();
        
		// The close button hides the popup through CallBackOnClickNo.
		m_transCloseBtn.SetValueChangedDelegate(CallBackOnClickNo);

        m_transDeal1 = Utility.FindTransform(m_CM, "deal1");
        m_transDeal2 = Utility.FindTransform(m_CM, "deal2");
        m_transDeal3 = Utility.FindTransform(m_CM, "deal3");
	}

	public void ShowScreen()
	{
		// The posters are built before the object is activated, so the first visible frame already
		// shows the filled deals.
		SoundMangerHandle.PlaySound(SoundEffect.Pop_up);
		UpdatePopUpData();
		gameObject.SetActive(true);
	}

    private void Update()
    {
        // Runs every frame but does nothing once the current tier's pack is marked expired; the
        // tier number is cast to eTier for the lookup.
        if (!StarterPackData.Instance.IsStarterPackExpired((eTier)Tournament.Instance.CurrentProgressedTier))
        {
            // Format "#00" pads each part to at least two digits, so 1 day 5 h 30 m 9 s reads
            // "header : 01d 05h 30m 09s".
            var time = StarterPackData.Instance.UpdateStarterPackTimer();
            var sb = new StringBuilder();
            sb.Append(GetValueText("robotpopup_offer_text_header"));
            sb.Append(" : ");
            sb.Append(time.Days.ToString("#00"));
            sb.Append("d ");
            sb.Append(time.Hours.ToString("#00"));
            sb.Append("h ");
            sb.Append(time.Minutes.ToString("#00"));
            sb.Append("m ");
            sb.Append(time.Seconds.ToString("#00"));
            sb.Append("s");
            m_ObjPopupTitle.Text = sb.ToString();

            // Once all packs are bought the tier is marked expired, so from the next frame the
            // check above skips this whole block. IsAllStaterPacksPurchased returns false while
            // the list is null.
            if (IsAllStaterPacksPurchased())
            {
                StarterPackData.Instance.SetStarterPackExpired((eTier)Tournament.Instance.CurrentProgressedTier);
                RemovePopupDeals();
                gameObject.SetActive(false);
                // Clears the global custom-popup flag together with hiding the object.
                Globals.bIsCustomPopUpActive = false;
            }
        }
    }

    private void UpdatePopUpData()
    {
        InitDealPrefabs();
    }

    private void InitDealPrefabs()
    {    
        // Replaces the list used by purchases and by the all-purchased check.
        StarterPackDataList = StarterPackData.Instance.GetStarterPacksForTier((eTier)Tournament.Instance.CurrentProgressedTier);

        for (int i = 0; i < StarterPackDataList.Count; i++)
        {
            StarterPack obj = StarterPackDataList[i];
            
            //Calling to update object attributes

            obj.UpdateStarterPackIAPInfo();
            
            //Loading base mesh and assigning texture
            string bundle = "menuprefabs/inapp/starterpackbase_posterbg";
            // Each pack gets a fresh instance of the same base poster, named with the upper-cased
            // localized starter pack text plus the 1-based pack number.
            GameObject inappObj = (GameObject)Instantiate(AssetBundles.LoadResource(bundle, null, typeof(GameObject)));
            inappObj.name = GetValueText("starter_pack2_text").ToUpper() + " " + (i + 1);

            //Updating Texture
            Texture holder = (Texture)AssetBundles.LoadResource("byor/starterpacks/starter_pack_" + ((Tournament.Instance.CurrentProgressedTier * 3)+ (i+1)), null, typeof(Texture));
            // The texture index is tier * 3 + pack number, so tier 2, pack 0 loads starter_pack_7;
            // when no texture loads the poster keeps its base material.
            if (holder != null)
            {
                inappObj.GetComponent<UIButton>().GetComponent<Renderer>().material.mainTexture = holder;
            }

            SpriteText txtDealHeader = Utility.FindTransform(inappObj.transform, "title_text").GetComponent<SpriteText>();
            // The title is the localized text keyed by the pack id in lower case.
            txtDealHeader.Text = GetValueText(obj.StarterPackId.ToLower());

            //Update BuyButton Details
            UIButton buyButton = Utility.FindTransform(inappObj.transform, "BuyButton").GetComponent<UIButton>();
            // Price, discount section and discount text are children of the buy button, not of the
            // poster.
            SpriteText txtBuyButton = Utility.FindTransform(buyButton.transform, "Price").GetComponent<SpriteText>();          
            UIButton discountSection = Utility.FindTransform(buyButton.transform, "discount_section").GetComponent<UIButton>();
            SpriteText txtBeforeDiscountSection = Utility.FindTransform(buyButton.transform, "discount_text").GetComponent<SpriteText>();
            
            //Update discount text
            txtBeforeDiscountSection.Text = StarterPackDataList[i].m_objGenIAPPack.m_iDisc + "%";

            // The store price is shown only when online and more than two online prices are known;
            // otherwise the generic buy text is shown.
            if (Utility.CheckInternetConnection() && SecureData.InAppData.Instance.m_OnlinePrice.Count > 2)
            {
                txtBuyButton.Text = SecureData.InAppData.Instance.getPrice(StarterPackDataList[i].m_objGenIAPPack.m_sProductIdMM);
            }
            else
            {
                txtBuyButton.Text = GetValueText("buy_text");
            }
            // A bought pack overrides the price text and hides both discount parts; its button is
            // disabled and gets no click handler.
            if (StarterPackDataList[i].IsPurchased)
            {
                buyButton.controlIsEnabled = false;
                txtBuyButton.Text = GetValueText("items_purchased");
                discountSection.gameObject.SetActive(false);
                txtBeforeDiscountSection.gameObject.SetActive(false);
            }
            else
            {
                buyButton.controlIsEnabled = true;
                buyButton.SetValueChangedDelegate(DoStarterPackInapp);
            }
            
            // The pack index picks the slot; a fourth or later pack matches no case and keeps no
            // slot parent.
            switch (i)
            {
                case 0:
                    inappObj.transform.parent = m_transDeal1;
                    break;
                case 1:
                    inappObj.transform.parent = m_transDeal2;
                    break;
                case 2:
                    inappObj.transform.parent = m_transDeal3;
                    break;

            }

            // Set after reparenting, so the offset is relative to the slot.
            inappObj.transform.localPosition = new Vector3(0, 0, -0.5f);
            ChangSpriteTextObject(inappObj);

            // Renamed to "BuyButton " + index, e.g. "BuyButton 1"; DoStarterPackInapp splits this
            // name on the space to get the pack index, and UpdateStarterPackPurchased looks the
            // button up by it.
            buyButton.name = inappObj.transform.Find("BuyButton").name + " " + i;
            
            // Item j fills the poster children Reward{j+1}_name and Reward{j+1}_cnt, so the prefab
            // needs as many reward rows as the pack has items.
            for (int j = 0; j < StarterPackDataList[i].ItemList.Count; j++)
            {
                SpriteText reward_name = Utility.FindTransform(inappObj.transform, "Reward" + (j + 1) + "_name").GetComponent<SpriteText>();
                SpriteText reward_cnt = Utility.FindTransform(inappObj.transform, "Reward" + (j + 1) + "_cnt").GetComponent<SpriteText>();
                eStaterPackItemType type = StarterPackDataList[i].ItemList[j].ItemType;
                switch (type)
                {
                    case eStaterPackItemType.CASH:
                    case eStaterPackItemType.COINS:
                    case eStaterPackItemType.ENERGY:
                    case eStaterPackItemType.SLOT:
                        // ENERGY and SLOT show the enum name, while CASH and COINS use localized
                        // currency texts; underscores become spaces.
                        string value = type.ToString();
                        if (type == eStaterPackItemType.CASH)
                        {
                            value = GetValueText("gold_coins_text").ToUpper();
                        }
                        if (type == eStaterPackItemType.COINS)
                        {
                            value = GetValueText("silver_coins_text").ToUpper();
                        }
                        reward_name.Text = value.Replace('_', ' ');
                        reward_cnt.Text = StarterPackDataList[i].ItemList[j].Quantity.ToString();
                        break;
                    case eStaterPackItemType.PART:
                        if (StarterPackDataList[i].ItemList[j].ItemInfo != null)
                        {
                            var name = string.Empty;
                            
                            // When ItemInfo[2] equals the ELEMENTAL league name, the label is
                            // ItemInfo[1], ItemInfo[0] and ItemInfo[3], set only for the four
                            // listed elements and left empty for any other. Other parts use
                            // ItemInfo[1], [0] and [2], so {"A","B","C"} shows "B A C".
                            if(Globals.Equals(StarterPackDataList[i].ItemList[j].ItemInfo[2], eLeague.ELEMENTAL.ToString()))
                            {
                                var itemReward = StarterPackDataList[i].ItemList[j].ItemInfo[3].ToString();
                                switch (itemReward)
                                {
                                    case "FIRE":
                                       name = StarterPackDataList[i].ItemList[j].ItemInfo[1] + " " + StarterPackDataList[i].ItemList[j].ItemInfo[0] + " " + StarterPackDataList[i].ItemList[j].ItemInfo[3];
                                        break;
                                        case "DARKMATTER":
                                       name = StarterPackDataList[i].ItemList[j].ItemInfo[1] + " " + StarterPackDataList[i].ItemList[j].ItemInfo[0] + " " + StarterPackDataList[i].ItemList[j].ItemInfo[3];
                                        break;
                                        case "ELECTRIC":
                                        name = StarterPackDataList[i].ItemList[j].ItemInfo[1] + " " + StarterPackDataList[i].ItemList[j].ItemInfo[0] + " " + StarterPackDataList[i].ItemList[j].ItemInfo[3];
                                        break;
                                        case "ICE":
                                        name = StarterPackDataList[i].ItemList[j].ItemInfo[1] + " " + StarterPackDataList[i].ItemList[j].ItemInfo[0] + " " + StarterPackDataList[i].ItemList[j].ItemInfo[3];
                                        break;
                                }
                            }
                            else
                            {
                                name = (StarterPackDataList[i].ItemList[j].ItemInfo[1] + " " + StarterPackDataList[i].ItemList[j].ItemInfo[0] + " " + StarterPackDataList[i].ItemList[j].ItemInfo[2]);    
                            }
                            
                            
                            reward_name.Text = name.Replace('_', ' ');

                            reward_cnt.Text = StarterPackDataList[i].ItemList[j].Quantity.ToString();
                        }
                        else
                        {
                            Debug.LogError("Item info for Part type should exist!");
                        }
                        break;
                    case eStaterPackItemType.ANIMATION:
                        if (StarterPackDataList[i].ItemList[j].ItemInfo != null)
                        {
                            // The animation label is ItemInfo[1] followed by ItemInfo[0].
                            var name = StarterPackDataList[i].ItemList[j].ItemInfo[1] + " " + StarterPackDataList[i].ItemList[j].ItemInfo[0];
                            
                            reward_name.Text = name.Replace('_', ' ');
                                                
                            reward_cnt.Text = StarterPackDataList[i].ItemList[j].Quantity.ToString();
                        }
                        else
                        {
                            Debug.LogError("Item info for Part type should exist!");
                        }
                        break;
                    case eStaterPackItemType.BOOST:
                        if (StarterPackDataList[i].ItemList[j].ItemInfo != null)
                        {
                            // The boost label is the enum name BOOST followed by ItemInfo[0].
                            var name = type.ToString() + " " + StarterPackDataList[i].ItemList[j].ItemInfo[0];
                            
                            reward_name.Text = name.Replace('_', ' ');
                                                
                            reward_cnt.Text = StarterPackDataList[i].ItemList[j].Quantity.ToString();
                        }
                        else
                        {
                            Debug.LogError("Item info for Part type should exist!");
                        }
                        break;
                    case eStaterPackItemType.LEGENDROBOT:
                        if (StarterPackDataList[i].ItemList[j].ItemInfo != null)
                        {
                            // ItemInfo[0] holds a name and a league joined by '-'. The label is
                            // the upper-cased name, the localized stage text and the league's
                            // eLeague value plus one, so a league with value 2 reads stage 3. A
                            // league not listed leaves the label ending after the stage text.
                            string s = StarterPackDataList[i].ItemList[j].ItemInfo[0];
                            
                            string[] uname = Globals.Split(s, '-');

                            reward_name.Text = uname[0].ToString().ToUpper() + " " + GetValueText("stage_text") + " ";

                            switch (uname[1].ToString().ToUpper())
                            {
                                case "BRONZE":
                                    reward_name.Text += ((int)(eLeague)Enum.Parse(typeof(eLeague), uname[1])) + 1;
                                    break;
                                case "SILVER":
                                    reward_name.Text += ((int)(eLeague)Enum.Parse(typeof(eLeague), uname[1])) + 1;
                                    break;
                                case "GOLD":
                                    reward_name.Text += ((int)(eLeague)Enum.Parse(typeof(eLeague), uname[1])) + 1;
                                    break;
                                case "PLATINUM":
                                    reward_name.Text += ((int)(eLeague)Enum.Parse(typeof(eLeague), uname[1])) + 1;
                                    break;
                                case "ELEMENTAL":
                                    reward_name.Text += ((int)(eLeague)Enum.Parse(typeof(eLeague), uname[1])) + 1;
                                    break;
                            }
                            // Legend robots show no count.
                            reward_cnt.Text = string.Empty;
                        }
                        else
                        {
                            Debug.LogError("Item info for Part type should exist!");
                        }

                        break;
                }
            }
        }

    }

    /// <summary>
    /// Destroys only the first child of each slot, which is the poster InitDealPrefabs parented
    /// there.
    /// </summary>
    private void RemovePopupDeals()
    {
        if(m_transDeal1.childCount != 0)
        {
            DestroyObject(m_transDeal1.GetChild(0).gameObject);
        }

        if(m_transDeal2.childCount != 0)
        {
            DestroyObject(m_transDeal2.GetChild(0).gameObject);
        }
        
        if(m_transDeal3.childCount != 0)
        {
            DestroyObject(m_transDeal3.GetChild(0).gameObject);
        }
    }

    public void CallBackOnClickNo(IUIObject obj)
    {
        // Posters are destroyed before hiding so the next ShowScreen starts from empty slots.
        RemovePopupDeals();
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.BYORSTARTERPACK_POPUP);
        // The static flag is true only for the duration of the ShowScreen call that redisplays the
        // current screen.
        MainController.bIsStartPackEnabled = true;
        m_objMainControllerHandle.ShowScreen(m_objMainControllerHandle.CurrentScreenName, true);
        MainController.bIsStartPackEnabled = false;

        // Sends a cancel event only when Globals.gRGAEnable is set.
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("SpecialDeal", "Cancel"
               , string.Empty
               , string.Empty
               , string.Empty);
        }
    }

    private void DoStarterPackInapp(IUIObject obj)
    {
        // Without internet a warning with CallBackOK is shown and nothing is bought.
        if (Utility.CheckInternetConnection())
        {
            // The index comes from the name set in InitDealPrefabs: "BuyButton 2" splits into
            // index 2 of StarterPackDataList.
            var localArr = obj.name.Split(new char[] { ' ' });
            var idx = Convert.ToInt32(localArr[1]);
           
            if(Globals.IsBillingAvailable)
            {
                string productId = StarterPackDataList[idx].m_objGenIAPPack.m_sProductIdMM;

                InappPurchaseListener objInappPurchase = GameObject.Find("inapp_purchase_listener").GetComponent<InappPurchaseListener>();
                // The listener, found by scene name, gets the controller handle before the
                // purchase starts.
                objInappPurchase.SetMainControllerPtr(m_objMainControllerHandle);

                
                string[] productArray = { productId };

                Globals.silentInAppRequest = false;
                // The product id is stored in Globals.inappToBuyFromMenu and then read and cleared
                // at once, so the global is empty when BuyProduct runs with quantity 1.
                Globals.inappToBuyFromMenu = productId;
                

                if (!string.IsNullOrEmpty(Globals.inappToBuyFromMenu))
                {
                    string productTobuyId = Globals.inappToBuyFromMenu;
                    Globals.inappToBuyFromMenu = string.Empty;
                    m_objMainControllerHandle.m_InappPurchase.BuyProduct(productTobuyId, 1);
                }
            }
            else
            {
                
                // When billing is unavailable, a notice is shown whose OK also closes this popup
                // through CallBackOK.
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchase_not_supported"), null, CallBackOK);
                
            }
        }
        else
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK);
        }
    }

    private void CallBackOK(IUIObject obj)
    {
        // The listener is fetched before anything closes, because its duplicate count decides the
        // follow-up.
        var obInappListner = GameObject.Find("inapp_purchase_listener").GetComponent<InappPurchaseListener>();
        ClosePopUpMessage();
        
        RemovePopupDeals();
        HideScreen();
        
        // If a duplicate robot was flagged, a count above 1 shows a message closed by
        // CallbackOKpopup, and otherwise the duplication popup is shown. Either way the listener's
        // count resets to 0.
        if (Globals.bIsRobotDuplicated)
        {
            if (obInappListner.iRobotDupCount > 1)
            {
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("dup_multiple_robot_header_text"), GetValueText("dup_multiple_robot_desc_text"), null, CallbackOKpopup);
            }
            else
            {
                m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
            }
            obInappListner.iRobotDupCount = 0;
        }
    }

    public void CallbackOKpopup(IUIObject obj)
    {
        // Clears the duplicate flag that led to the multiple-duplicates message, then closes that
        // message.
        Globals.bIsRobotDuplicated = false;
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
    }

    /// <summary>
    /// ShowScreen must have run first so the list and the "BuyButton i" children exist. The pack is
    /// matched by id; its button under slot i is disabled and its text set to purchased. The loop
    /// stops at the first match, and indexes above 2 change nothing.
    /// </summary>
    public void UpdateStarterPackPurchased(StarterPack pack)
    {
        for (int i = 0; i < StarterPackDataList.Count; i++)
        {
            StarterPack obj = StarterPackDataList[i];
            if (obj.StarterPackId == pack.StarterPackId)
            {
                UIButton buyButton = null;
                switch (i)
                {
                    case 0:
                        buyButton = Utility.FindTransform(m_transDeal1, "BuyButton " + i).GetComponent<UIButton>();
                        buyButton.controlIsEnabled = false;

                        SpriteText txtBuyButton = Utility.FindTransform(buyButton.transform, "Price").GetComponent<SpriteText>();
                        txtBuyButton.Text = GetValueText("items_purchased");
                        break;
                    case 1:
                        buyButton = Utility.FindTransform(m_transDeal2, "BuyButton " + i).GetComponent<UIButton>();
                        buyButton.controlIsEnabled = false;

                        txtBuyButton = Utility.FindTransform(buyButton.transform, "Price").GetComponent<SpriteText>();
                        txtBuyButton.Text = GetValueText("items_purchased");
                        break;
                    case 2:
                        buyButton = Utility.FindTransform(m_transDeal3, "BuyButton " + i).GetComponent<UIButton>();
                        buyButton.controlIsEnabled = false;

                        txtBuyButton = Utility.FindTransform(buyButton.transform, "Price").GetComponent<SpriteText>();
                        txtBuyButton.Text = GetValueText("items_purchased");
                        break;
                }
                break;
            }
        }
    }

    /// <summary>
    /// A null list returns false; an empty list returns true because the loop never clears the
    /// result.
    /// </summary>
    private bool IsAllStaterPacksPurchased()
    {
        if (StarterPackDataList == null)
            return false;

        bool result = true;

        for(int i = 0; i < StarterPackDataList.Count; i++)
        {
            if(!StarterPackDataList[i].IsPurchased)
            {
                result = false;
                break;
            }
        }
         return result;
    }
}
