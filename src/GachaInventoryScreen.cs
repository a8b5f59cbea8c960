/*
 * Drives the gacha inventory popup. It lays out the player's stored cards as a fixed grid in a
 * scroll list, tracks which card is selected, and applies that card's effect to the saved player
 * data when Use is pressed. Start wires up the host UI controller and the buttons once; after
 * that, ShowScreen rebuilds the grid from the shared GachaInventoryData list each time the screen
 * opens. A tap on a card's radio button stores its list index in m_ValidSelectedIndex, and the Use
 * handler and the yes/no popup callbacks read the card from the list through that index. Using a
 * card lowers its quantity, saves it, rebuilds the grid when it runs out, adds XP and refreshes
 * the user-data display of whichever host controller GetAllHandler marked active.
 */
using UnityEngine;
using SecureData;
using CodeStage.AntiCheat.ObscuredTypes;

public class GachaInventoryScreen : PopupMessageScreen, IScreen
{
    /// <summary>
    /// Both action buttons stay disabled until a card is selected. CallBackCardSelected enables
    /// them, while ShowScreen and CreateInventoryScrollList disable them again; the sell button
    /// object itself is also hidden in GetAllHandler.
    /// </summary>
    UIButton m_SellBtn;
    UIButton m_UseBtn;

    /// <summary>
    /// Labels on the two buttons. Their colour follows each button's enabled state
    /// (EnabledTextColor or DisabledTextColor), and the Use label switches between the use text and
    /// the info text depending on the card type.
    /// </summary>
    SpriteText m_SellBtnText;
    SpriteText m_UseBtnText;

    /// <summary>
    /// Each row of this list is a container panel holding two stacked cards;
    /// CreateInventoryScrollList fills it and UpdateQuanityOnBadge searches it by card name.
    /// </summary>
    UIScrollList m_objInventoryScrollList = null;

    /// <summary>
    /// These are static, so they survive between screen openings and across instances. ShowScreen
    /// overwrites them only with non-zero arguments, and GetIndex and GetSubIndex hand them back.
    /// </summary>
    static int m_iIndex = 0;
    static int m_iSubIndex = 0;
    /// <summary>
    /// Name of the screen to return to. UpdateScreen captures it from the active host controller
    /// and GetBackScreenName returns it; it is null until the first capture.
    /// </summary>
    static string m_objPrevScreen = null;
    /// <summary>
    /// Another screen sets this before opening the inventory so that UpdateScreen keeps the stored
    /// back-screen name instead of reading it from the host controller. UpdateScreen then clears
    /// the flag, so the skip covers one opening only.
    /// </summary>
    public static bool isFromInappOrProfile = false;
    public static int MysteryDrawkeyindex = -1;

    /// <summary>
    /// A single overlay button placed on the selected card; tapping it deselects the card through
    /// DisableCurrentlySelectedItem. GetAllHandler creates it once, and CallBackCardSelected
    /// recreates it if it is gone and reparents it on each selection.
    /// </summary>
    GameObject m_objEmpty;

    /// <summary>
    /// Host controllers. GetAllHandler fills whichever ones exist in the scene, and
    /// m_objActiveController records the one this screen reports to. Every later branch reads only
    /// the controller that matches m_objActiveController, so the others may stay null.
    /// </summary>
    MainController m_objMainControllerHandle;
    LiveEventsUIController m_objLiveEventsUIController;
    PVPUIController m_objPVPUIController;
    TagUIController m_objTagUIController;
    eController m_objActiveController;

    /// <summary>
    /// Sale percentage from the pricing data, set in InitScreen. It is 30 until then, becomes the
    /// configured discount when the pricing item exists, and becomes 10 when pricing data is loaded
    /// but lacks the item.
    /// </summary>
    float SellingPriceFactor = 30.0f;

    /// <summary>
    /// Inventory-list index of the last card tapped, or -1 when none. ShowScreen resets it,
    /// UseBtnClicked ignores presses while it is -1, and the yes/no callbacks index the list with
    /// it directly.
    /// </summary>
    int  m_ValidSelectedIndex = -1;

    /// <summary>
    /// Local offsets: the two cards sit in each row panel at mirrored heights above and below its
    /// centre, and the remaining offsets place the info strip and the quantity badge on a card.
    /// </summary>
    Vector3 Card1_pos = new Vector3(0.0f, 3.25f, 0.0f);
    Vector3 Card2_pos = new Vector3(0.0f, -3.25f, 0.0f);
    Vector3 Card_info_pos = new Vector3(0.02f, -1.76f, -0.5f);
    Vector3 Card_Corner_pos = new Vector3(0.0f, 0.0f, -0.5f);
    Vector3 Card_Badge_pos = new Vector3(1.65f, -2.86f, -1.0f);

    Color TierTextColor = new Color(0.019f, 0.781f, 0.981f);
    /// <summary>
    /// Card_Color dims unselected cards to 0.6 alpha and Card_Highlight_Color restores full opacity
    /// for the selected one. DisabledTextColor is EnabledTextColor with a lower alpha.
    /// </summary>
    Color Card_Color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
    Color Card_Highlight_Color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    Color EnabledTextColor = new Color(0.8f, 0.8f, 0.8f, 1.0f);
    Color DisabledTextColor = new Color(0.8f, 0.8f, 0.8f, 0.39f);

      	// Use this for initialization
	void Start () 
    {
        // The order matters. GetAllHandler must find the controllers and buttons before InitScreen
        // and any later ShowScreen use them, and the screen stays hidden until ShowScreen is
        // called.
        base.Start();
        GetAllHandler();
        InitScreen();
        HideScreen();
    }
	
    public void InitScreen()
    {
        // When the pricing data has not been loaded, SellingPriceFactor keeps its current value.
        if (Globals.virtualItems != null)
        {
            // Looks up the configured sale percentage. For a discount of "30%" the percent sign is
            // stripped and "30" converts to 30.
            ZalreLia.PricingTool.Item tItem = Globals.virtualItems.GetItem("GACHA_ROBOT_SALE_PERCENTAGE");
            if (tItem != null)
            {
                string discount = tItem.Discount;
                discount = discount.Replace("%", string.Empty);
                // A discount that is not a whole number once the percent sign is stripped makes
                // Convert.ToInt16 throw a FormatException, which stops InitScreen here.
                SellingPriceFactor = System.Convert.ToInt16(discount);
            }
            else
            {
                SellingPriceFactor = 10;
            }
        }
    }

    public void GetAllHandler()
    {
        // Each lookup that succeeds overwrites m_objActiveController. The last controller found,
        // in the order main menu, live events, PVP, tag, becomes the active one. If none is found
        // the field keeps its default value and none of the later controller branches run.
        GameObject tObj = GameObject.Find("MainUIController");

        if (tObj != null)
        {
            m_objMainControllerHandle = tObj.GetComponent<MainController>();
            m_objActiveController = eController.MENU_CONTROLLER;
        }
    
        tObj = GameObject.Find("LiveEventsUIController");
        if (tObj != null)
        {
            m_objLiveEventsUIController = tObj.GetComponent<LiveEventsUIController>();
            m_objActiveController = eController.LIVE_ENVENT_CONTROLLER;
          
        }

        tObj = GameObject.Find("PVPUIController");
        if (tObj != null)
        {
            m_objPVPUIController = tObj.GetComponent<PVPUIController>();
            m_objActiveController = eController.PVP_CONTROLLER;
        }

        tObj = GameObject.Find("TagUIController");
        if (tObj != null)
        {
            m_objTagUIController = tObj.GetComponent<TagUIController>();
            m_objActiveController = eController.TAG_CONTROLLER;
        }

            // Locates the scroll list and both action buttons in the prefab hierarchy and
            // registers their tap handlers. Transform.Find returns null for a missing child, so a
            // renamed object fails here with a NullReferenceException when GetComponent is called
            // on it.
            m_objInventoryScrollList = Utility.FindTransform(m_CM, "inventory_scrolllist").GetComponent<UIScrollList>();

            m_SellBtn = m_CB.Find("sell_button").GetComponent<UIButton>();
            m_SellBtnText = m_SellBtn.transform.Find("cost_value").GetComponent<SpriteText>();

            m_UseBtn = m_CB.Find("use_button").GetComponent<UIButton>();
            m_UseBtnText = m_UseBtn.transform.Find("use_txt").GetComponent<SpriteText>();

            m_SellBtn.SetValueChangedDelegate(SellBtnClicked);
            m_UseBtn.SetValueChangedDelegate(UseBtnClicked);

            // The sell/use hint text and the sell button start hidden. CallBackCardSelected only
            // changes the sell button's enabled state, never its visibility.
            m_CB.Find("selluse_info_txt").gameObject.SetActive(false);

            m_SellBtn.gameObject.SetActive(false);
            // The deselect overlay is created up front so CallBackCardSelected can reparent it
            // onto the first card the player selects.
            m_objEmpty = (GameObject)(GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/empty_button")as GameObject));

    }

    /// <summary>
    /// Passing 0 means "keep the stored value", so this method cannot set m_iIndex or m_iSubIndex
    /// back to 0.
    /// </summary>
    public void ShowScreen(int index = 0, int subIndex = 0)
    {
        // The selection is cleared because CreateInventoryScrollList below rebuilds every card, so
        // no card is highlighted afterwards and any old index would point at nothing on screen.
        m_ValidSelectedIndex = -1;

        if (index != 0)
            m_iIndex = index;

        if (subIndex != 0)
            m_iSubIndex = subIndex;

        transform.gameObject.SetActive(true);
        
        // Both buttons start disabled, with dimmed text and the plain sell label, until a card is
        // tapped.
        m_SellBtn.controlIsEnabled = false;
        m_UseBtn.controlIsEnabled = false;
        m_SellBtnText.Text = GetValueText("sell_text");
        m_SellBtnText.SetColor(DisabledTextColor);
        m_UseBtnText.SetColor(DisabledTextColor);


        // The grid is rebuilt on every opening so it reflects the current inventory, including
        // cards added while the screen was hidden.
        CreateInventoryScrollList();

        UpdateScreen();

        // On iPhone X the whole screen is scaled by the global factor in x and y, with z left at
        // 1.
        if (Globals.IsIPhoneX)
        {
            transform.localScale = new Vector3(Globals.fIPhoneXScaleFactor, Globals.fIPhoneXScaleFactor, 1.0f);
        }
    }

    public void HideScreen()
    {
        transform.gameObject.SetActive(false); 
    }

    /// <summary>
    /// Captures the screen to go back to from the active host controller, unless
    /// isFromInappOrProfile asks to keep the stored name.
    /// </summary>
    public void UpdateScreen()
    {
        if (!isFromInappOrProfile)
        {
            if (m_objActiveController == eController.MENU_CONTROLLER)
            {
                m_objPrevScreen = m_objMainControllerHandle.PreviousScreenName;
            }
            else if (m_objActiveController == eController.LIVE_ENVENT_CONTROLLER)
            {
                m_objPrevScreen = m_objLiveEventsUIController.sPrevScreen;
            }
            else if (m_objActiveController == eController.PVP_CONTROLLER)
            {
                m_objPrevScreen = m_objPVPUIController.sPrevScreen;
            }
            else if (m_objActiveController == eController.TAG_CONTROLLER)
            {
                m_objPrevScreen = m_objTagUIController.sPrevScreen;
            }             
        }

        // Reset on every call so that a single request to keep the back-screen name affects
        // exactly one opening.
        isFromInappOrProfile = false;
    }

    public void ShowPanel(string strPanelName)
    {

    }

    public void HidePanel()
    {

    }

    /// <summary>
    /// Back-navigation hook. On the main-menu controller it also re-enables the inbox as a side
    /// effect, then it returns the name captured by UpdateScreen, which is null if UpdateScreen
    /// never stored one.
    /// </summary>
    public string GetBackScreenName()
    {
        if (m_objActiveController == eController.MENU_CONTROLLER)
            m_objMainControllerHandle.EnableInbox();

        return m_objPrevScreen;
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
    /// Closes a single-button popup after the tap sound. It behaves the same as CallBackOk below.
    /// </summary>
    private void CallBackOK(IUIObject obj)
    {

        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
    }

    /// <summary>
    /// Applies the selected card's effect. Nothing is applied without a selection, and only cards
    /// with a positive quantity reach the switch; a card whose conditions refuse it only gets a
    /// popup and keeps its quantity.
    /// </summary>
    private void UseBtnClicked(IUIObject obj)
    {

        
        if (m_ValidSelectedIndex != -1)
        {
            // Changes to this card's Qty are persisted through GachaInventoryData.UpdatePref in
            // each branch below.
            GachaCard CurrentCard = GachaInventoryData.Instance.GetGachaInventoryDataList()[m_ValidSelectedIndex];
 
            // From this button, Booster cards only show an informational popup, and the method
            // returns before the tap sound at the end.
            if (CurrentCard.CardType == eCardType.Booster)
            {
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("boost_use_text"), null, CallBackOK);
                return;
            }
            else if (CurrentCard.Qty > 0)
            {

                switch (CurrentCard.CardType)
                {

                    case eCardType.ChampionRobot:
                    case eCardType.StandardRobot:
                    case eCardType.ExclusiveRobot:
                        {
                            // A robot the player already owns is never granted a second time; the
                            // card stays in the inventory with its quantity unchanged.
                            if (COwnedRobotsInfo.Instance.IsRobotOwned(CurrentCard.Item) == true)
                            {

                                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("gacha_already_robot_owned"), null, CallBackOk);
                            }
                            else
                            {
                                // The card's SubItem names the league and is upper-cased to match
                                // an eLeague member. Enum.Parse throws an ArgumentException when
                                // it names none, which ends the method before the card is
                                // consumed.
                                COwnedRobotsInfo.Instance.AddRobotInOwnedList(CurrentCard.Item, (eLeague)System.Enum.Parse(typeof(eLeague), CurrentCard.SubItem.ToUpper()));

                                // The leaderboard receives StatsData's TotalRobotBought count, and
                                // the tier achievements receive the robot's tier looked up from
                                // the tier table.
                                Leaderboard.Instance.UpdateLeaderboard_RobotOwned(StatsData.Instance.TotalRobotBought);

                                int tier = RobotsNameInfoInAllTiers.Instance.GetTierofGivenRobot(CurrentCard.Item);
                                Achievement.Instance.SubmitPlayerTierAchievements(AchievementCallBACK, tier);

                                // Each robot card type shows its own localized message, with the
                                // robot name upper-cased into the format placeholder. When
                                // analytics is on, it also sends an "Own" event whose payload
                                // joins name, rank and a type label with semicolons.
                                if (CurrentCard.CardType == eCardType.ChampionRobot)
                                {
                                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, string.Format(GetValueText("gacha_own_champion_robot"), (CurrentCard.Item).ToUpper()), null, CallBackOk);
                                    if (Globals.gRGAEnable)
                                    {
                                        RobotInfo robot = new RobotInfo(CurrentCard.Item);
                                        string robotname = CurrentCard.Item;
                                        string robotrank = robot.MyAPS.Rank.ToString();
                                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Inventory_Use_Robot", "Own;" + robotname + ";" + robotrank + ";Champion", string.Empty, string.Empty, string.Empty);
                                    }
                                }
                                else if (CurrentCard.CardType == eCardType.StandardRobot)
                                {
                                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, string.Format(GetValueText("gacha_own_standard_robot"), (CurrentCard.Item).ToUpper()), null, CallBackOk);
                                    if (Globals.gRGAEnable)
                                    {
                                        RobotInfo robot = new RobotInfo(CurrentCard.Item);
                                        string robotname = CurrentCard.Item;
                                        string robotrank = robot.MyAPS.Rank.ToString();
                                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Inventory_Use_Robot", "Own;" + robotname + ";" + robotrank + ";Std", string.Empty, string.Empty, string.Empty);
                                    }

                                }
                                else if (CurrentCard.CardType == eCardType.ExclusiveRobot)
                                {

                                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, string.Format(GetValueText("gacha_own_exclusive_robot"), (CurrentCard.Item).ToUpper()), null, CallBackOk);
                                    if (Globals.gRGAEnable)
                                    {
                                        RobotInfo robot = new RobotInfo(CurrentCard.Item);
                                        string robotname = CurrentCard.Item;
                                        string robotrank = robot.MyAPS.Rank.ToString();
                                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Inventory_Use_Robot", "Own;" + robotname + ";" + robotrank + ";Std", string.Empty, string.Empty, string.Empty);
                                    }
                                }      
                                // Shared consume sequence: take one unit, refresh the badge while
                                // the index still names this card, save the card, and only at zero
                                // delete it and rebuild the grid. The grid's card objects are
                                // named by list index, so they must be rebuilt after an entry is
                                // removed.
                                if (CurrentCard.Qty > 0)
                                {
                                    CurrentCard.Qty -= 1;
                                }

                                UpdateQuanityOnBadge(m_ValidSelectedIndex);
                                GachaInventoryData.Instance.UpdatePref(CurrentCard);
                                if (CurrentCard.Qty <= 0)
                                {
                                    GachaInventoryData.Instance.DeleteCardData(m_ValidSelectedIndex);
                                    CreateInventoryScrollList();
                                }
                                // Update the xp
                                UpdateXpSilent(UserLevel.eXPCategory.BUY_ROBOT);
                                UpdateXpSilent(UserLevel.eXPCategory.GACHA_USE_CARD);
                                // Refreshes the host controller's user-data display so currency
                                // and level changes show at once.
                                UpdateUserdataOnScreen();

                            }
                        }
                        break;
                    case eCardType.PrimeRobot:
                        {

                        }
                        break;
                    case eCardType.Decal:
                        {
                        }
                        break;
                    case eCardType.RewardDoubler:
                        {
                            // Reward doubler: if the saved doubler value already equals the
                            // quantity in entry 1 of the battery data list, the card is refused as
                            // already owned. Otherwise that quantity is copied into the user data
                            // and one unit is consumed.
                            if (SecureData.UserData.Instance.InappRewardCoinDoubler == SecureData.InAppData.Instance.m_BatteryDataList[1].m_iQuantity)
                            {
                                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("gacha_already_item_owned"), null, CallBackOk);
                            }
                            else
                            {
                                SecureData.UserData.Instance.InappRewardCoinDoubler = SecureData.InAppData.Instance.m_BatteryDataList[1].m_iQuantity;
                                if (CurrentCard.CardType == eCardType.RewardDoubler)
                                {
                                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("gacha_u_own_reward_doubler"), null, CallBackOk);
                                }

                                if (CurrentCard.Qty > 0)
                                {
                                    CurrentCard.Qty -= 1;
                                }

                                UpdateQuanityOnBadge(m_ValidSelectedIndex);
                                GachaInventoryData.Instance.UpdatePref(CurrentCard);
                                if (CurrentCard.Qty <= 0)
                                {
                                    GachaInventoryData.Instance.DeleteCardData(m_ValidSelectedIndex);
                                    CreateInventoryScrollList();
                                }
                                // Update the xp
                                UpdateXpSilent(UserLevel.eXPCategory.GACHA_USE_CARD);
                                UpdateUserdataOnScreen();
                                // The analytics payload for non-robot cards is the card type and
                                // the item joined by a semicolon.
                                if (Globals.gRGAEnable)
                                {
                                    string robotcombination = ";";
                                    string cardtype = CurrentCard.CardType.ToString();
                                    string cardItem = CurrentCard.Item.ToString();
                                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Inventory_Use", cardtype + robotcombination + cardItem, string.Empty, string.Empty, string.Empty);
                                }
                            }
                        }
                        break;
                    case eCardType.UnlimitedEnergy:
                        {
                            // Unlimited energy is a one-time flag. When the flag is already 1 the
                            // card is refused; otherwise the flag is set to 1 and one unit is
                            // consumed.
                            if (SecureData.UserData.Instance.RobotBattery.IsFastRechargeEnable == 1)
                            {
                                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("gacha_already_item_owned"), null, CallBackOk);
                            }
                            else
                            {
                                SecureData.UserData.Instance.RobotBattery.IsFastRechargeEnable = 1;

                                if (CurrentCard.CardType == eCardType.UnlimitedEnergy)
                                {
                                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("gacha_u_own_unlimites_energy"), null, CallBackOk);
                                }

                                if (CurrentCard.Qty > 0)
                                {
                                    CurrentCard.Qty -= 1;
                                }

                                UpdateQuanityOnBadge(m_ValidSelectedIndex);
                                // In this branch XP and the user-data refresh come before a card
                                // that reached zero is deleted. The order differs from the other
                                // branches but leads to the same end state.
                                GachaInventoryData.Instance.UpdatePref(CurrentCard);
                                // Update the xp
                                UpdateXpSilent(UserLevel.eXPCategory.GACHA_USE_CARD);
                                UpdateUserdataOnScreen();
                                if (CurrentCard.Qty <= 0)
                                {
                                    GachaInventoryData.Instance.DeleteCardData(m_ValidSelectedIndex);
                                    CreateInventoryScrollList();
                                }

                                if (Globals.gRGAEnable)
                                {
                                    string robotcombination = ";";
                                    string cardtype = CurrentCard.CardType.ToString();
                                    string cardItem = CurrentCard.Item.ToString();
                                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Inventory_Use", cardtype + robotcombination + cardItem, string.Empty, string.Empty, string.Empty);
                                }
                            }

                        }
                        break;
                    case eCardType.Booster:
                        {

                            eTappableBuff mTappableBuff = eTappableBuff.INVALID;
                            if (CurrentCard.Item == "fullhealth")
                                mTappableBuff = eTappableBuff.FULL_HEALTH;
                            else if (CurrentCard.Item == "fullbattlegauge")
                                mTappableBuff = eTappableBuff.FULL_BATTLEGUAGE;
                            else if (CurrentCard.Item == "doubledamage")
                                mTappableBuff = eTappableBuff.DOUBLE_DAMAGE;
                            else if (CurrentCard.Item == "fulldefense")
                                mTappableBuff = eTappableBuff.FULL_DEFENSE;

                            if (SecureData.UserData.Instance.CurrentTappableBuff == eTappableBuff.INVALID)
                            {
                                if (CurrentCard.Item == "fullhealth")
                                    mTappableBuff = eTappableBuff.FULL_HEALTH;
                                else if (CurrentCard.Item == "fullbattlegauge")
                                    mTappableBuff = eTappableBuff.FULL_BATTLEGUAGE;
                                else if (CurrentCard.Item == "doubledamage")
                                    mTappableBuff = eTappableBuff.DOUBLE_DAMAGE;
                                else if (CurrentCard.Item == "fulldefense")
                                    mTappableBuff = eTappableBuff.FULL_DEFENSE;

                                SecureData.UserData.Instance.CurrentTappableBuff = mTappableBuff;

                                if (CurrentCard.CardType == eCardType.Booster)
                                {
                                  
                                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("gacha_buff_equipped"), null, CallBackOk);
                                }

                                if (CurrentCard.Qty > 0)
                                {
                                    CurrentCard.Qty -= 1;
                                }

                                UpdateQuanityOnBadge(m_ValidSelectedIndex);
                                GachaInventoryData.Instance.UpdatePref(CurrentCard);
                                if (CurrentCard.Qty <= 0)
                                {
                                    GachaInventoryData.Instance.DeleteCardData(m_ValidSelectedIndex);
                                    CreateInventoryScrollList();
                                }
                                // Update the xp
                                UpdateXpSilent(UserLevel.eXPCategory.GACHA_USE_CARD);
                                UpdateUserdataOnScreen();

                                if (Globals.gRGAEnable)
                                {
                                    string robotcombination = ";";
                                    string cardtype = CurrentCard.CardType.ToString();
                                    string cardItem = CurrentCard.Item.ToString();
                                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Inventory_Use", cardtype + robotcombination + cardItem, string.Empty, string.Empty, string.Empty);
                                }
                            }
                            else if (SecureData.UserData.Instance.CurrentTappableBuff == mTappableBuff)
                            {

                                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("gacha_buff_already_equip"), null, CallBackOk);
                            }
                            else
                            {
                                ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("gacha_buff_replaced_request"), null, UseBoosterCardCallback);
                            }

                        }
                        break;
                    case eCardType.EnergyCore:
                        {
                            // Each unit of an energy core fills one battery level, and only the
                            // missing levels are filled. Example: at level 3 of max 5, 2 levels
                            // are missing; with Qty 4 the card drops to 2 and the battery gains 2,
                            // and with Qty 1 the battery gains 1, Qty becomes 0 and the card is
                            // deleted.
                            int currentbatterynumber = SecureData.UserData.Instance.RobotBattery.BatteryLevel;

                            if (currentbatterynumber < SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel)
                            {
                                int remaincurrentbatterynumber = SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel - SecureData.UserData.Instance.RobotBattery.BatteryLevel;
                                // When the card holds more units than the missing levels, only the
                                // missing count is spent and the rest stays on the card. Otherwise
                                // every unit is spent and the card empties.
                                if (CurrentCard.Qty > remaincurrentbatterynumber)
                                {
                                    CurrentCard.Qty -= remaincurrentbatterynumber;
                                    SecureData.UserData.Instance.RobotBattery.FillBatteryLevelByValue(remaincurrentbatterynumber, true);
                                }
                                else
                                {
                                    SecureData.UserData.Instance.RobotBattery.FillBatteryLevelByValue(CurrentCard.Qty, true);
                                    CurrentCard.Qty = 0;
                                }

                                if (CurrentCard.CardType == eCardType.EnergyCore)
                                {
                                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("gacha_energy_core_charged"), null, CallBackOk);
                                }

                                UpdateQuanityOnBadge(m_ValidSelectedIndex);
                                GachaInventoryData.Instance.UpdatePref(CurrentCard);
                                if (CurrentCard.Qty <= 0)
                                {
                                    GachaInventoryData.Instance.DeleteCardData(m_ValidSelectedIndex);
                                    CreateInventoryScrollList();
                                }
                                // Update the xp
                                UpdateXpSilent(UserLevel.eXPCategory.GACHA_USE_CARD);
                                UpdateUserdataOnScreen();

                                if (Globals.gRGAEnable)
                                {
                                    string robotcombination = ";";
                                    string cardtype = CurrentCard.CardType.ToString();
                                    string cardItem = CurrentCard.Item.ToString();
                                    // The event appends the missing-level count computed above,
                                    // joined with a semicolon like the type and item.
                                    string carditemrate = remaincurrentbatterynumber.ToString();
                                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Inventory_Use", cardtype + robotcombination + cardItem + robotcombination + carditemrate, string.Empty, string.Empty, string.Empty);
                                }

                            }
                            else
                            {
                                // A full battery refuses the card without consuming any units.
                                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("gacha_energy_core_full"), null, CallBackOk);
                            }      
                        }
                        break;
                    case eCardType.PvPEnergyCore:
                        {
                            // Same fill rule as the energy core case, applied to the separate PvP
                            // energy store, with its own messages.
                            int currentbatterynumber = SecureData.UserData.Instance.PvPEnergyCore.BatteryLevel;

                            if (currentbatterynumber < SecureData.UserData.Instance.PvPEnergyCore.MaxBatteryLevel)
                            {
                                int remaincurrentbatterynumber = SecureData.UserData.Instance.PvPEnergyCore.MaxBatteryLevel - SecureData.UserData.Instance.PvPEnergyCore.BatteryLevel;
                                if (CurrentCard.Qty > remaincurrentbatterynumber)
                                {
                                    CurrentCard.Qty -= remaincurrentbatterynumber;
                                    SecureData.UserData.Instance.PvPEnergyCore.FillBatteryLevelByValue(remaincurrentbatterynumber, true);
                                }
                                else
                                {
                                    SecureData.UserData.Instance.PvPEnergyCore.FillBatteryLevelByValue(CurrentCard.Qty, true);
                                    CurrentCard.Qty = 0;
                                }

                                if (CurrentCard.CardType == eCardType.PvPEnergyCore)
                                {
                                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("pvp_gacha_energy_core_charged"), null, CallBackOk);
                                }

                                UpdateQuanityOnBadge(m_ValidSelectedIndex);
                                GachaInventoryData.Instance.UpdatePref(CurrentCard);
                                if (CurrentCard.Qty <= 0)
                                {
                                    GachaInventoryData.Instance.DeleteCardData(m_ValidSelectedIndex);
                                    CreateInventoryScrollList();
                                }
                                // Update the xp
                                UpdateXpSilent(UserLevel.eXPCategory.GACHA_USE_CARD);
                                UpdateUserdataOnScreen();

                                if (Globals.gRGAEnable)
                                {
                                    string robotcombination = ";";
                                    string cardtype = CurrentCard.CardType.ToString();
                                    string cardItem = CurrentCard.Item.ToString();
                                    string carditemrate = remaincurrentbatterynumber.ToString();
                                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Inventory_Use", cardtype + robotcombination + cardItem + robotcombination + carditemrate, string.Empty, string.Empty, string.Empty);
                                }

                            }
                            else
                            {
                                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("pvp_gacha_energy_core_full"), null, CallBackOk);
                            }
                        }
                        break;
                    // Shard, mod and transform-token cards are not consumed from this button; Use
                    // only shows an explanatory popup. For mods and tokens, CallBackCardSelected
                    // labels the button as info.
                    case eCardType.Shards:
                        {
                            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("carbon_core_use_text"), null, CallBackOk);
                        }
                        break;
                    case eCardType.Mod:
                        {
                            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("mod_inventory_text"), null, CallBackOk);
                        }
                        break;
                    case eCardType.TransformToken:
                        {
                            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("inventory_token_desc_text"), null, CallBackOk);
                        }
                        break;
                    case eCardType.EnergyExpension:
                        {
                        }
                        break;
                    case eCardType.TimeExpension:
                        {
                            // Time expansion raises MatchTimeLimitLevel using the quantities in
                            // entries 2 and 3 of the battery data list. Below the entry-2 value it
                            // jumps to that value; otherwise it jumps to the entry-3 value. Once
                            // the level has reached the entry-3 value the card is refused as at
                            // the limit and keeps its quantity.
                            if (SecureData.UserData.Instance.MatchTimeLimitLevel < SecureData.InAppData.Instance.m_BatteryDataList[3].m_iQuantity)
                            {
                                if (SecureData.UserData.Instance.MatchTimeLimitLevel < SecureData.InAppData.Instance.m_BatteryDataList[2].m_iQuantity)
                                {                                    
                                    SecureData.UserData.Instance.MatchTimeLimitLevel = SecureData.InAppData.Instance.m_BatteryDataList[2].m_iQuantity;
                                }
                                else if (SecureData.UserData.Instance.MatchTimeLimitLevel < SecureData.InAppData.Instance.m_BatteryDataList[3].m_iQuantity)
                                {                                    
                                    SecureData.UserData.Instance.MatchTimeLimitLevel = SecureData.InAppData.Instance.m_BatteryDataList[3].m_iQuantity;
                                }

                                if (CurrentCard.CardType == eCardType.TimeExpension)
                                {
                                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("gacha_time_expansion"), null, CallBackOk);
                                }
                                if (CurrentCard.Qty > 0)
                                {
                                    CurrentCard.Qty -= 1;
                                }
                                UpdateQuanityOnBadge(m_ValidSelectedIndex);
                                GachaInventoryData.Instance.UpdatePref(CurrentCard);
                                if (CurrentCard.Qty <= 0)
                                {
                                    GachaInventoryData.Instance.DeleteCardData(m_ValidSelectedIndex);
                                    CreateInventoryScrollList();
                                }
                                // Update the xp
                                UpdateXpSilent(UserLevel.eXPCategory.GACHA_USE_CARD);
                                UpdateUserdataOnScreen();

                                if (Globals.gRGAEnable)
                                {
                                    string robotcombination = ";";
                                    string cardtype = CurrentCard.CardType.ToString();
                                    string cardItem = CurrentCard.Item.ToString();
                                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Inventory_Use", cardtype + robotcombination + cardItem, string.Empty, string.Empty, string.Empty);
                                }
                            }
                            else
                            {
                                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("gacha_max_limit_reached"), null, CallBackOk);
                            }
                        }
                        break;
                    case eCardType.Upgrade:
                        {
                           
                        }
                        break;
                }
            }
        }

        // The tap sound plays on every path except the Booster early return, including presses
        // made with no card selected.
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

    }

    /// <summary>
    /// Builds a mod's description. ModSystem returns the mod's values joined by '|', and the
    /// localized text keyed by the lower-cased enum name plus "_desc" receives the parts that mod
    /// uses. For example, "10|5" gives values[0] = "10" and values[1] = "5". Each case needs at
    /// least as many parts as the highest index it reads, or an IndexOutOfRangeException is thrown.
    /// Mods without a case get an empty string.
    /// </summary>
    string GeModDescText(eMods eMod, ePotency ePotency)
    {
        string[] values = ModSystem.Instance.GetModValues(eMod, ePotency).Split('|');

        switch (eMod)
        {
            case eMods.INCREASE_LP_DMG: return string.Format(BaseScreen.GetValueText(eMod.ToString().ToLower() + "_desc"), values[0], values[1]);
            case eMods.REDUCE_OPP_HEALTH: return string.Format(BaseScreen.GetValueText(eMod.ToString().ToLower() + "_desc"), values[0],values[1]);
            case eMods.FINAL_BREATH: return string.Format(BaseScreen.GetValueText(eMod.ToString().ToLower() + "_desc"), values[0], values[1], values[2]);
            // This mod's text uses only the second value.
            case eMods.CRIT_DMG_TO_HEALTH: return string.Format(BaseScreen.GetValueText(eMod.ToString().ToLower() + "_desc"), values[1]);
            case eMods.INCREASE_LP_HP_DMG: return string.Format(BaseScreen.GetValueText(eMod.ToString().ToLower() + "_desc"), values[0]);
            case eMods.PERFECT_BLOCK: return string.Format(BaseScreen.GetValueText(eMod.ToString().ToLower() + "_desc"), values[0]);
        }

        return string.Empty;
    }

    /// <summary>
    /// Standard OK handler for the popups on this screen: plays the tap sound and closes the popup.
    /// </summary>
    private void CallBackOk(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
    }

    /// <summary>
    /// Yes/no handler for confirming a robot card. On yes it closes the prompt, grants the robot in
    /// the parsed league, updates leaderboard and achievements, shows the owned message, consumes
    /// one unit as UseBtnClicked does and plays the positive sound. On no it only closes the
    /// prompt. It relies on m_ValidSelectedIndex still naming the card that opened the prompt.
    /// </summary>
    private void UseChampionStandardCardCallback(IUIObject obj)
    {
        // The popup's buttons are told apart by their GameObject names; any other name does
        // nothing.
        switch (obj.name)
        {
            case "yes_button":
                ClosePopUpMessage();

                GachaCard CurrentCard = GachaInventoryData.Instance.GetGachaInventoryDataList()[m_ValidSelectedIndex];

                // League parsing follows the same rule as in UseBtnClicked: an unknown SubItem
                // throws before anything is consumed.
                COwnedRobotsInfo.Instance.AddRobotInOwnedList(CurrentCard.Item, (eLeague)System.Enum.Parse(typeof(eLeague), CurrentCard.SubItem.ToUpper()));

                Leaderboard.Instance.UpdateLeaderboard_RobotOwned(StatsData.Instance.TotalRobotBought);

                int tier = RobotsNameInfoInAllTiers.Instance.GetTierofGivenRobot(CurrentCard.Item);
                Achievement.Instance.SubmitPlayerTierAchievements(AchievementCallBACK);

                if (CurrentCard.CardType == eCardType.ChampionRobot)
                {
                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, string.Format(GetValueText("gacha_own_champion_robot"), (CurrentCard.Item).ToUpper()), null, CallBackOk);
                    if (Globals.gRGAEnable)
                    {
                        RobotInfo robot = new RobotInfo(CurrentCard.Item);
                        string robotname = CurrentCard.Item;
                        string robotrank = robot.MyAPS.Rank.ToString();
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Inventory_Use_Robot", "Own;" + robotname + ";" + robotrank + ";Champion", string.Empty, string.Empty, string.Empty);
                    }
                    
                }
                else if (CurrentCard.CardType == eCardType.StandardRobot)
                {
                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, string.Format(GetValueText("gacha_own_standard_robot"), (CurrentCard.Item).ToUpper()), null, CallBackOk);
                    if (Globals.gRGAEnable)
                    {
                        RobotInfo robot = new RobotInfo(CurrentCard.Item);
                        string robotname = CurrentCard.Item;
                        string robotrank = robot.MyAPS.Rank.ToString();
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Inventory_Use_Robot", "Own;" + robotname + ";" + robotrank + ";Std", string.Empty, string.Empty, string.Empty);
                    }
                    
                }

                // Same consume, save, delete-and-rebuild sequence as in UseBtnClicked, followed by
                // both robot XP awards.
                if (CurrentCard.Qty > 0)
                {
                    CurrentCard.Qty -= 1;
                }

                UpdateQuanityOnBadge(m_ValidSelectedIndex);
                GachaInventoryData.Instance.UpdatePref(CurrentCard);
                if (CurrentCard.Qty <= 0)
                {
                    GachaInventoryData.Instance.DeleteCardData(m_ValidSelectedIndex);
                    CreateInventoryScrollList();
                }
                // Update the xp
                UpdateXpSilent(UserLevel.eXPCategory.BUY_ROBOT);
                UpdateXpSilent(UserLevel.eXPCategory.GACHA_USE_CARD);
                UpdateUserdataOnScreen();
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
                break;
            case "no_button":
                ClosePopUpMessage(); BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                break;
        }

    }

    /// <summary>
    /// Confirmation handler for replacing an equipped buff. On yes, the card's Item string is
    /// mapped to its buff (fullhealth, fullbattlegauge, doubledamage or fulldefense; anything else
    /// maps to INVALID). That buff replaces the current one, and one unit is consumed with the same
    /// badge, save, delete and XP steps as in UseBtnClicked.
    /// </summary>
    private void UseBoosterCardCallback(IUIObject obj)
    {
        switch (obj.name)
        {
            case "yes_button":
                ClosePopUpMessage();

                GachaCard CurrentCard = GachaInventoryData.Instance.GetGachaInventoryDataList()[m_ValidSelectedIndex];

                eTappableBuff mTappableBuff = eTappableBuff.INVALID;
                if (CurrentCard.Item == "fullhealth")
                    mTappableBuff = eTappableBuff.FULL_HEALTH;
                else if (CurrentCard.Item == "fullbattlegauge")
                    mTappableBuff = eTappableBuff.FULL_BATTLEGUAGE;
                else if (CurrentCard.Item == "doubledamage")
                    mTappableBuff = eTappableBuff.DOUBLE_DAMAGE;
                else if (CurrentCard.Item == "fulldefense")
                    mTappableBuff = eTappableBuff.FULL_DEFENSE;

                // The previous buff is overwritten rather than stacked, because the user data
                // holds a single CurrentTappableBuff value.
                SecureData.UserData.Instance.CurrentTappableBuff = mTappableBuff;

                if (CurrentCard.CardType == eCardType.Booster)
                {                   
                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("gacha_buff_equipped"), null, CallBackOk);
                }

                if (CurrentCard.Qty > 0)
                {
                    CurrentCard.Qty -= 1;
                }

                UpdateQuanityOnBadge(m_ValidSelectedIndex);
                GachaInventoryData.Instance.UpdatePref(CurrentCard);
                if (CurrentCard.Qty <= 0)
                {
                    GachaInventoryData.Instance.DeleteCardData(m_ValidSelectedIndex);
                    CreateInventoryScrollList();
                }
                // Update the xp
                UpdateXpSilent(UserLevel.eXPCategory.GACHA_USE_CARD);
                UpdateUserdataOnScreen();
                // The positive sound plays before the analytics event, and only on the yes path;
                // the no path plays the negative sound.
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);

                if (Globals.gRGAEnable)
                {
                    string robotcombination = ";";
                    string cardtype = CurrentCard.CardType.ToString();
                    string cardItem = CurrentCard.Item.ToString();
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Inventory_Use", cardtype + robotcombination + cardItem, string.Empty, string.Empty, string.Empty);
                }


                

                break;
            case "no_button":
                ClosePopUpMessage(); BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                break;
        }
    }



    void SellBtnClicked(IUIObject obj)
    {
    }

    private void SellTheCardCallBack(IUIObject obj)
    {
    }

    private void ConsumeBatteryEnergyExapnsion()
    {
    }

    /// <summary>
    /// Uses the same stepping rule as the time-expansion case in UseBtnClicked, but consumes no
    /// card and shows no message.
    /// </summary>
    private void ConsumeBatteryTimeExpansion()
    {
        if (SecureData.UserData.Instance.MatchTimeLimitLevel < SecureData.InAppData.Instance.m_BatteryDataList[2].m_iQuantity)
        {
            SecureData.UserData.Instance.MatchTimeLimitLevel = SecureData.InAppData.Instance.m_BatteryDataList[2].m_iQuantity;
        }
        else if (SecureData.UserData.Instance.MatchTimeLimitLevel < SecureData.InAppData.Instance.m_BatteryDataList[3].m_iQuantity)
        {
            SecureData.UserData.Instance.MatchTimeLimitLevel = SecureData.InAppData.Instance.m_BatteryDataList[3].m_iQuantity;
        }
    }

    void AchievementCallBACK()
    {}

    /// <summary>
    /// Adds XP for the given category without a popup of its own. When UserLevel.UpdateXP returns
    /// true, the active controller's user-data screen shows the level-up display, level
    /// achievements are submitted, and the leaderboard receives the current level.
    /// </summary>
    public void UpdateXpSilent(UserLevel.eXPCategory categoryEvent)
    {
        if (UserLevel.Instance.UpdateXP(categoryEvent) == true)
        {
            if (m_objActiveController == eController.MENU_CONTROLLER)
                m_objMainControllerHandle.UserDataScreenObject.ShowLevelIncreased();
            else if (m_objActiveController == eController.LIVE_ENVENT_CONTROLLER)
                m_objLiveEventsUIController.UserDataScreenObject.ShowLevelIncreased();
            else if (m_objActiveController == eController.PVP_CONTROLLER)
                m_objPVPUIController.UserDataScreenObject.ShowLevelIncreased();
            else if (m_objActiveController == eController.TAG_CONTROLLER)
                m_objTagUIController.UserDataScreenObject.ShowLevelIncreased();

            Achievement.Instance.SubmitPlayerLevelsAchievements(AchievementCallBACK);
            Leaderboard.Instance.UpdateLeaderboard_PlayerLevel(UserLevel.Instance.CurrentLevel);
        }
    }

    /// <summary>
    /// Rebuilds the grid from scratch. Fifteen row panels with two cards each give 30 slots, named
    /// 0 to 29 in order, and row i holds slots 2i on top and 2i+1 below. Slots past the end of the
    /// inventory list become disabled empty cards, and inventory entries past the 30th get no slot.
    /// </summary>
    void CreateInventoryScrollList()
    {
        if (Globals.IsIPhoneX)
        {
            // A Vector3 built from two values has z set to 0, so this moves the list to x = -7,
            // keeps its y and also resets its local z.
            m_objInventoryScrollList.gameObject.transform.localPosition = new Vector3(-7.0f, m_objInventoryScrollList.gameObject.transform.localPosition.y);
        }

        // Existing rows are cleared first so that repeated rebuilds do not stack cards.
        m_objInventoryScrollList.ClearList(true);

        int tCardIndex = 0;
        // The fixed row count sets the grid size regardless of how many cards the inventory holds.
        int tPanelCount = 15;

        for (int i = 0; i < tPanelCount; i++)
        {
            GameObject RowPannel = (GameObject)(GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/dealer/emptycontainer")as GameObject));
            RowPannel.name = "container_" + i;

            GameObject Card1 = (GameObject)(GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_card")as GameObject));
            Card1.transform.localPosition = Card1_pos;
            // A card's name is its inventory index. CallBackCardSelected parses it back to an
            // index, and UpdateQuanityOnBadge searches for it by name.
            Card1.name = "" + tCardIndex;
            LoadInventoryCard(tCardIndex, Card1);
            Card1.transform.parent = RowPannel.transform;
            tCardIndex++;

            // The second card of the row takes the next index and the lower position.
            GameObject Card2 = (GameObject)(GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_card")as GameObject));
            Card2.transform.localPosition = Card2_pos;
            Card2.name = "" + tCardIndex;
            LoadInventoryCard(tCardIndex, Card2);
            Card2.transform.parent = RowPannel.transform;
            tCardIndex++;

            m_objInventoryScrollList.AddItem(RowPannel);
        }

        // All rows are new, so nothing is selected: both buttons return to disabled with dimmed
        // text.
        m_SellBtn.controlIsEnabled = false;
        m_SellBtnText.Text = GetValueText("sell_text");
        m_SellBtnText.SetColor(DisabledTextColor);

        m_UseBtn.controlIsEnabled = false;
        m_UseBtnText.SetColor(DisabledTextColor);

        // While the tutorial is active at notification TN_7 or earlier, the list cannot be
        // scrolled and its slider is hidden. Outside the tutorial, or past TN_7, both are enabled.
        if ((Globals.TutorialScreenInfo.TutorialModeActive == true) && (Globals.TutorialScreenInfo.TutorialNotification <= eTutorialNotification.TN_7))
        {
            m_objInventoryScrollList.touchScroll = false;
            m_objInventoryScrollList.slider.gameObject.SetActive(false);
        }
        else
        {
            m_objInventoryScrollList.touchScroll = true;
            m_objInventoryScrollList.slider.gameObject.SetActive(true);
        }
    }    

    /// <summary>
    /// Tap handler of the deselect overlay. obj is the overlay button, whose parent is the selected
    /// card's radio button, so clearing that radio's Value deselects the card. The overlay is then
    /// hidden and detached so it can be reused on the next selection.
    /// </summary>
    void DisableCurrentlySelectedItem(IUIObject obj)
    {
        if (obj != null)
        {
            UIButton Btn = (UIButton)obj;
            Transform tTransform = obj.transform.parent;
            if (tTransform != null)
            {
                UIRadioBtn tRadioBtn = tTransform.GetComponent<UIRadioBtn>();
                tRadioBtn.Value = false;

                m_objEmpty.SetActive(false);
                m_objEmpty.transform.parent = null;
            }
        }
    }

    /// <summary>
    /// Fills one card slot. It starts as an empty-labelled, dimmed card in radio group 1; then,
    /// when index is inside the inventory list, it sets the label, picture and extra parts for that
    /// card type. Each type listed below gets a badge reading "X " plus the quantity, such as "X
    /// 3", when the quantity is above 1; a quantity of 1 gets no badge.
    /// </summary>
    void LoadInventoryCard(int index, GameObject InventoryCard)
    {
        Transform tCardPicture = Utility.FindTransform(InventoryCard.transform, "img_bg");
        SpriteText tCardType = Utility.FindTransform(InventoryCard.transform, "cardtype_text").GetComponent<SpriteText>();
        tCardType.Text = GetValueText("empty_text");

        UIRadioBtn tRadioBtn = Utility.FindTransform(InventoryCard.transform, "card_bg").GetComponent<UIRadioBtn>();
        // Cards sit in different row panels, so grouping by parent would give each row its own
        // radio group. Turning parent grouping off and giving every card group 1 puts all cards in
        // the list in one group.
        tRadioBtn.useParentForGrouping = false;
        tRadioBtn.radioGroup = 1;
        // Every card reports selection changes to CallBackCardSelected, which works out the card's
        // index from the object names.
        tRadioBtn.SetValueChangedDelegate(CallBackCardSelected);

        Utility.FindTransform(InventoryCard.transform, "img_bg").GetComponent<UIButton>().SetColor(Card_Color);

        BaseScreen.ChangSpriteTextObject(InventoryCard.gameObject);

        // Only indices inside the current inventory list read card data; every higher slot takes
        // the empty branch at the end.
        if (index < GachaInventoryData.Instance.GetGachaInventoryDataList().Count)
        {
            switch (GachaInventoryData.Instance.GetGachaInventoryDataList()[index].CardType)
            {
                case eCardType.Upgrade:
                    {
                        tCardType.Text = GetValueText("upgrade_text");
                        // The upgrade picture path is the upgrade_ prefix followed by the
                        // lower-cased item name.
                        string strImagesPath = "menuprefabs/gacha_system/images/upgrade_" + GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Item.ToLower();
                        tCardPicture.GetComponent<MeshRenderer>().material.mainTexture = AssetBundles.LoadResource(strImagesPath) as Texture2D;

                        // Upgrade cards get an info strip parented to the picture. The left text
                        // shows the localized tier name taken from SubItem, and the right text is
                        // blank.
                        Transform tCardInfo = Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_card_info", typeof(Transform)) as Transform);
                        tCardInfo.name = "card_info";
                        tCardInfo.transform.parent = tCardPicture.transform;                        
                        tCardInfo.transform.localPosition = Card_info_pos;

                        SpriteText tTierText = Utility.FindTransform(tCardInfo, "left_info_text").GetComponent<SpriteText>();
                        tTierText.Text = TierTextColor + GetValueText(GachaInventoryData.Instance.GetGachaInventoryDataList()[index].SubItem);

                        SpriteText tQtyText = Utility.FindTransform(tCardInfo, "right_info_text").GetComponent<SpriteText>();
                        tQtyText.Text = string.Empty;

                        if (GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty > 1)
                        {
                            Transform tCardBadge = Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_badge", typeof(Transform)) as Transform);
                            tCardBadge.name = "badge";
                            tCardBadge.parent = InventoryCard.transform;
                            tCardBadge.localPosition = Card_Badge_pos;

                            SpriteText tCardValue = Utility.FindTransform(tCardBadge, "value_txt").GetComponent<SpriteText>();
                            tCardValue.Text = "X " + GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty;
                        }

                    }
                    break;
                case eCardType.Booster:
                    {
                        tCardType.Text = GetValueText("boost_txt");
                        // Buff pictures use the item name exactly as stored, without lower-casing.
                        string strImagesPath = "menuprefabs/gacha_system/images/buff_" + GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Item;
                        tCardPicture.GetComponent<MeshRenderer>().material.mainTexture = AssetBundles.LoadResource(strImagesPath) as Texture2D;

                        if (GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty > 1)
                        {
                            Transform tCardBadge = Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_badge", typeof(Transform)) as Transform);
                            tCardBadge.name = "badge";
                            tCardBadge.parent = InventoryCard.transform;
                            tCardBadge.localPosition = Card_Badge_pos;

                            SpriteText tCardValue = Utility.FindTransform(tCardBadge, "value_txt").GetComponent<SpriteText>();
                            tCardValue.Text = "X " + GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty;
                        }
                    }
                    break;
                case eCardType.EnergyCore:
                    {
                        tCardType.Text = GetValueText("energy_core_txt");
                        string strImagesPath = "menuprefabs/gacha_system/images/energycore";
                        tCardPicture.GetComponent<MeshRenderer>().material.mainTexture = AssetBundles.LoadResource(strImagesPath) as Texture2D;

                        if (GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty > 1)
                        {
                            Transform tCardBadge = Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_badge", typeof(Transform)) as Transform);
                            tCardBadge.name = "badge";
                            tCardBadge.parent = InventoryCard.transform;
                            tCardBadge.localPosition = Card_Badge_pos;

                            SpriteText tCardValue = Utility.FindTransform(tCardBadge, "value_txt").GetComponent<SpriteText>();
                            tCardValue.Text = "X " + GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty;
                        }
                    }
                    break;
                case eCardType.PvPEnergyCore:
                    {
                        tCardType.Text = GetValueText("pvp_energy_core_txt");
                        string strImagesPath = "menuprefabs/gacha_system/images/pvp_energycore";
                        tCardPicture.GetComponent<MeshRenderer>().material.mainTexture = AssetBundles.LoadResource(strImagesPath) as Texture2D;

                        if (GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty > 1)
                        {
                            Transform tCardBadge = Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_badge", typeof(Transform)) as Transform);
                            tCardBadge.name = "badge";
                            tCardBadge.parent = InventoryCard.transform;
                            tCardBadge.localPosition = Card_Badge_pos;

                            SpriteText tCardValue = Utility.FindTransform(tCardBadge, "value_txt").GetComponent<SpriteText>();
                            tCardValue.Text = "X " + GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty;
                        }
                    }
                    break;
                case eCardType.Shards:
                    {
                        tCardType.Text = GetValueText("shards_text");
                        string strImagesPath = "menuprefabs/gacha_system/images/shards";
                        tCardPicture.GetComponent<MeshRenderer>().material.mainTexture = AssetBundles.LoadResource(strImagesPath) as Texture2D;

                        if (GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty > 1)
                        {
                            Transform tCardBadge = Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_badge", typeof(Transform)) as Transform);
                            tCardBadge.name = "badge";
                            tCardBadge.parent = InventoryCard.transform;
                            tCardBadge.localPosition = Card_Badge_pos;

                            SpriteText tCardValue = Utility.FindTransform(tCardBadge, "value_txt").GetComponent<SpriteText>();
                            tCardValue.Text = "X " + GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty;
                        }
                    }
                    break;
                case eCardType.Mod:
                    {

                        // Mod cards store the mod and its potency as numeric strings in Item and
                        // SubItem. These are converted and cast to the enums so the icon comes
                        // from Utility.GetModIcon instead of a path.
                        eMods eMod = (eMods)(Globals.ConvertToInt(GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Item));
                        ePotency ePotency = (ePotency)(Globals.ConvertToInt(GachaInventoryData.Instance.GetGachaInventoryDataList()[index].SubItem));

                        tCardType.Text = GetValueText("mod_text");
                        
                        tCardPicture.GetComponent<MeshRenderer>().material.mainTexture = Utility.GetModIcon(eMod, ePotency);                       

                        if (GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty > 1)
                        {
                            Transform tCardBadge = Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_badge", typeof(Transform)) as Transform);
                            tCardBadge.name = "badge";
                            tCardBadge.parent = InventoryCard.transform;
                            tCardBadge.localPosition = Card_Badge_pos;

                            SpriteText tCardValue = Utility.FindTransform(tCardBadge, "value_txt").GetComponent<SpriteText>();
                            tCardValue.Text = "X " + GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty;
                        }

                    }
                    break;
                case eCardType.TransformToken:
                    {
                        tCardType.Text = GetValueText("tranform_token_text");
                        // Transform-token art is chosen by the lower-cased SubItem rather than by
                        // Item.
                        string strImagesPath = "menuprefabs/gacha_system/images/transform_token_" + GachaInventoryData.Instance.GetGachaInventoryDataList()[index].SubItem.ToLower();
                        tCardPicture.GetComponent<MeshRenderer>().material.mainTexture = AssetBundles.LoadResource(strImagesPath) as Texture2D;

                        if (GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty > 1)
                        {
                            Transform tCardBadge = Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_badge", typeof(Transform)) as Transform);
                            tCardBadge.name = "badge";
                            tCardBadge.parent = InventoryCard.transform;
                            tCardBadge.localPosition = Card_Badge_pos;

                            SpriteText tCardValue = Utility.FindTransform(tCardBadge, "value_txt").GetComponent<SpriteText>();
                            tCardValue.Text = "X " + GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty;
                        }
                    }
                    break;
                case eCardType.EnergyExpension:
                    {
                        tCardType.Text = GetValueText("energy_expansion_txt");
                        string strImagesPath = "menuprefabs/gacha_system/images/energycore_expansion";
                        tCardPicture.GetComponent<MeshRenderer>().material.mainTexture = AssetBundles.LoadResource(strImagesPath) as Texture2D;

                        // Energy expansion cards carry a fixed "+2" label on the info strip, with
                        // the left text blank.
                        Transform tCardInfo = Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_card_info", typeof(Transform)) as Transform);
                        tCardInfo.name = "card_info";
                        tCardInfo.transform.parent = tCardPicture.transform;
                        tCardInfo.transform.localPosition = Card_info_pos;

                        SpriteText tTierText = Utility.FindTransform(tCardInfo, "left_info_text").GetComponent<SpriteText>();
                        tTierText.Text = string.Empty;

                        SpriteText tQtyText = Utility.FindTransform(tCardInfo, "right_info_text").GetComponent<SpriteText>();
                        tQtyText.Text = "+2";

                        if (GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty > 1)
                        {
                            Transform tCardBadge = Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_badge", typeof(Transform)) as Transform);
                            tCardBadge.name = "badge";
                            tCardBadge.parent = InventoryCard.transform;
                            tCardBadge.localPosition = Card_Badge_pos;

                            SpriteText tCardValue = Utility.FindTransform(tCardBadge, "value_txt").GetComponent<SpriteText>();
                            tCardValue.Text = "X " + GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty;
                        }
                    }
                    break;
                case eCardType.TimeExpension:
                    {
                        tCardType.Text = GetValueText("time_expansion_txt");
                        string strImagesPath = "menuprefabs/gacha_system/images/time_expansion";
                        tCardPicture.GetComponent<MeshRenderer>().material.mainTexture = AssetBundles.LoadResource(strImagesPath) as Texture2D;

                        // Time expansion cards carry a fixed "+10 Sec." label on the info strip,
                        // with the left text blank.
                        Transform tCardInfo = Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_card_info", typeof(Transform)) as Transform);
                        tCardInfo.name = "card_info";
                        tCardInfo.transform.parent = tCardPicture.transform;
                        tCardInfo.transform.localPosition = Card_info_pos;

                        SpriteText tTierText = Utility.FindTransform(tCardInfo, "left_info_text").GetComponent<SpriteText>();
                        tTierText.Text = string.Empty;

                        SpriteText tQtyText = Utility.FindTransform(tCardInfo, "right_info_text").GetComponent<SpriteText>();
                        tQtyText.Text = "+10 Sec.";

                        if (GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty > 1)
                        {
                            Transform tCardBadge = Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_badge", typeof(Transform)) as Transform);
                            tCardBadge.name = "badge";
                            tCardBadge.parent = InventoryCard.transform;
                            tCardBadge.localPosition = Card_Badge_pos;

                            SpriteText tCardValue = Utility.FindTransform(tCardBadge, "value_txt").GetComponent<SpriteText>();
                            tCardValue.Text = "X " + GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty;
                        }
                    }
                    break;
                case eCardType.RewardDoubler:
                    {
                        tCardType.Text = GetValueText("reward_doubler_txt");
                        string strImagesPath = "menuprefabs/gacha_system/images/rewarddoubler";
                        tCardPicture.GetComponent<MeshRenderer>().material.mainTexture = AssetBundles.LoadResource(strImagesPath) as Texture2D;

                        if (GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty > 1)
                        {
                            Transform tCardBadge = Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_badge", typeof(Transform)) as Transform);
                            tCardBadge.name = "badge";
                            tCardBadge.parent = InventoryCard.transform;
                            tCardBadge.localPosition = Card_Badge_pos;

                            SpriteText tCardValue = Utility.FindTransform(tCardBadge, "value_txt").GetComponent<SpriteText>();
                            tCardValue.Text = "X " + GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty;
                        }
                    }
                    break;
                case eCardType.UnlimitedEnergy:
                    {
                        tCardType.Text = GetValueText("unlimited_energycore_txt");
                        string strImagesPath = "menuprefabs/gacha_system/images/unlimitedenergy";
                        tCardPicture.GetComponent<MeshRenderer>().material.mainTexture = AssetBundles.LoadResource(strImagesPath) as Texture2D;

                        if (GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty > 1)
                        {
                            Transform tCardBadge = Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/gachainventory_badge", typeof(Transform)) as Transform);
                            tCardBadge.name = "badge";
                            tCardBadge.parent = InventoryCard.transform;
                            tCardBadge.localPosition = Card_Badge_pos;

                            SpriteText tCardValue = Utility.FindTransform(tCardBadge, "value_txt").GetComponent<SpriteText>();
                            tCardValue.Text = "X " + GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty;
                        }

                    }
                    break;
            }
        }
        else
        {
            // Empty slots get a disabled radio button and the empty card picture, and keep the
            // default empty label and dimmed colour set above.
            tRadioBtn.controlIsEnabled = false;
            // Empty
            string strImagesPath = "menuprefabs/gacha_system/images/empty_card";
            tCardPicture.GetComponent<MeshRenderer>().material.mainTexture = AssetBundles.LoadResource(strImagesPath) as Texture2D;
        }
    }

    /// <summary>
    /// Radio-button handler for every card. obj is the card_bg button, and its parent is the card
    /// object named by its inventory index, so a name of "7" converts to 7. The index is stored
    /// even when the radio was turned off. A selected card is highlighted and enables both buttons;
    /// a deselected one is dimmed and disables both.
    /// </summary>
    void CallBackCardSelected(IUIObject obj)
    {
        int index = System.Convert.ToInt32(obj.transform.parent.name);
        GachaCard CurrentCard = GachaInventoryData.Instance.GetGachaInventoryDataList()[index];
        m_SellBtnText.Text = BaseScreen.GetValueText("sell_text");
       
        m_ValidSelectedIndex = index;

        if (((UIRadioBtn)obj).Value == true)
        {
            Utility.FindTransform(obj.transform.parent, "img_bg").GetComponent<UIButton>().SetColor(Card_Highlight_Color);
            BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

            m_SellBtn.controlIsEnabled = true;
            m_UseBtn.controlIsEnabled = true;
             

            // The overlay is skipped only while the tutorial is active on notification TN_8; in
            // every other state it is attached to the selected card.
            if (!Globals.TutorialScreenInfo.TutorialModeActive || Globals.TutorialScreenInfo.TutorialNotification != eTutorialNotification.TN_8)
            {
                if (m_objEmpty == null)
                {
                    m_objEmpty = (GameObject)(GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/gacha_system/empty_button")as GameObject));
                }
                if (m_objEmpty != null)
                {
                    m_objEmpty.SetActive(true);
                    m_objEmpty.transform.parent = obj.transform;
                    m_objEmpty.transform.localPosition = new Vector3(0.0f, 0.0f, -1.5f);
                    // The overlay is reparented onto the selected card's button and re-registers
                    // its tap handler each time, so at most one card carries it.
                    m_objEmpty.GetComponent<UIButton>().SetValueChangedDelegate(DisableCurrentlySelectedItem);
                }
            }
        }
        else
        {
            Utility.FindTransform(obj.transform.parent, "img_bg").GetComponent<UIButton>().SetColor(Card_Color);
            m_SellBtn.controlIsEnabled = false;
            m_UseBtn.controlIsEnabled = false;
            m_SellBtnText.Text = BaseScreen.GetValueText("sell_text");
        }

        // Booster and Blank cards, and EnergyCore cards while fast recharge is off, can never be
        // sold. This check overrides the enable set above.
        if (CurrentCard.CardType == eCardType.Booster  || CurrentCard.CardType == eCardType.Blank || (CurrentCard.CardType == eCardType.EnergyCore && SecureData.UserData.Instance.RobotBattery.IsFastRechargeEnable != 1))
        {
            m_SellBtn.controlIsEnabled = false;
            m_SellBtnText.Text = BaseScreen.GetValueText("sell_text");
            
        }

        // Text colours are chosen after all enable changes so that they match the final button
        // state.
        Color tColor = m_SellBtn.controlIsEnabled  ? EnabledTextColor : DisabledTextColor;
        m_SellBtnText.SetColor(tColor);
        tColor = m_UseBtn.controlIsEnabled ? EnabledTextColor : DisabledTextColor;

        // Mod and transform-token cards show the info label on Use, because Use only shows a
        // description popup for them.
        m_UseBtnText.Text = (CurrentCard.CardType == eCardType.Mod || CurrentCard.CardType == eCardType.TransformToken ? GetValueText("info_btn_text") : GetValueText("use_txt"));
        m_UseBtnText.SetColor(tColor);
    }

    /// <summary>
    /// Maps tiers 0 to 3 to 1000, 1500, 2000 and 2500; tier 2, for example, gives 2000. Any other
    /// tier falls back to 1000.
    /// </summary>
    int GetConversionMultiplier(int tier)
    {
        int Multiplier = 1000;
        switch (tier)
        {
            case 0:
                {
                    Multiplier = 1000;
                }
                break;
            case 1:
                {
                    Multiplier = 1500;
                }
                break;
            case 2:
                {
                    Multiplier = 2000;
                }
                break;
            case 3:
                {
                    Multiplier = 2500;
                }
                break;
        }
        return Multiplier;
    }

    /// <summary>
    /// Refreshes the badge of the card named by index after its quantity changed. Above 1, the
    /// badge text becomes the bare number without the "X " prefix used at build time. At 1 or less,
    /// the badge moves to the OFFGUI layer and its text is cleared; a card built with quantity 1
    /// has no badge, and the null check then leaves it alone.
    /// </summary>
    void UpdateQuanityOnBadge(int index)
    {
        string strIndex = index.ToString();
        // The card objects are named by their inventory index, so searching the scroll list for
        // that name finds this card. Callers must run this before the card is deleted from the
        // list.
        Transform parentContainer =  Utility.FindTransform(m_objInventoryScrollList.transform, strIndex);

        Transform tCardBadge = Utility.FindTransform(parentContainer, "badge");
        if (GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty > 1)
        {
            SpriteText tCardValue = Utility.FindTransform(tCardBadge, "value_txt").GetComponent<SpriteText>();
            tCardValue.Text = string.Empty + GachaInventoryData.Instance.GetGachaInventoryDataList()[index].Qty;

        }
        else if (tCardBadge != null)
        {
            tCardBadge.gameObject.layer = LayerMask.NameToLayer(eGUILayer.OFFGUI.ToString());
            SpriteText tCardValue = Utility.FindTransform(tCardBadge, "value_txt").GetComponent<SpriteText>();
            tCardValue.Text = string.Empty;
        }
    }

    bool CheckAllRobotsOfTierFullyUpgraded(int tier, eRobotInternalParts part)
    {
        return true;
    }

    /// <summary>
    /// Returns true when the robot name appears in the name list stored for that tier; tier must be
    /// a valid index into m_RobotsNamesInTier.
    /// </summary>
    bool CheckIfSelectedRobotIsOfSameTier(string robotName, int tier)
    {
        if (RobotsNameInfoInAllTiers.Instance.m_RobotsNamesInTier[tier].m_RobotNames.Contains(robotName) == true)
        {
            return true;
        }
        return false;
    }
   
    bool CheckIfSelectedRobotPartIsFullyUpgraded(PlayerRobotInfo selectedrobotinfo, eRobotInternalParts part)
    {
        return false;
    }

    bool CheckIfPreviousPartIsInstalling(PlayerRobotInfo selectedrobotinfo, int tier, eRobotInternalParts part)
    {
        return false;
    }

    bool CheckIfPreviousPartIsDeliveredAndEquipped(PlayerRobotInfo selectedrobotinfo, int tier, eRobotInternalParts part)
    {
        return false;
    }

    /// <summary>
    /// Shows the inventory intro popup. A dealer picture is instantiated from resources, placed at
    /// local origin and handed to the popup along with the localized title and text.
    /// </summary>
    public void ShowNotification()
    {
        GameObject dealerobj = (GameObject)(GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/photos/dealer")as GameObject));
        dealerobj.transform.localPosition = Vector3.zero;

        string tMessageText = GetValueText("inventory_intro");

        ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("inventory_intro_title"), tMessageText, dealerobj, CallBackOk);
    }

    /// <summary>
    /// Forwards a user-data refresh to whichever host controller GetAllHandler marked active; when
    /// none was marked, nothing is refreshed.
    /// </summary>
    public void UpdateUserdataOnScreen()
    {
        if (m_objActiveController == eController.MENU_CONTROLLER)
            m_objMainControllerHandle.UpdateUserDataOnScreen();
        else if (m_objActiveController == eController.LIVE_ENVENT_CONTROLLER)
            m_objLiveEventsUIController.UpdateUserDataOnScreen();
        else if (m_objActiveController == eController.PVP_CONTROLLER)
            m_objPVPUIController.UpdateUserDataOnScreen();
        else if (m_objActiveController == eController.TAG_CONTROLLER)
            m_objTagUIController.UpdateUserDataOnScreen();
    }
}
