/*
 * Runs a popup that lets the player spend gold to restore the armor of damaged robots in the tag
 * roster. Start caches the scene handles, loads a table of healing price tiers and wires the
 * buttons. ShowScreen hides every slot layout, then UpdateScreen collects up to nine damaged
 * robots, shows the layout sized for that count, draws each slot, and prices both the current
 * selection and the heal-all offer. Clicking a robot toggles its selection flag and reprices the
 * selection. A purchase either takes the gold and restores health in the progression roster before
 * redrawing, or reports the shortfall through the mini store or a warning; when analytics is
 * enabled, each button also reports an event.
 */
using UnityEngine;
using SecureData;
using System.Collections.Generic;
using System.Linq;

public class TagPaidHeathPopup : PopupMessageScreen
{
    /// <summary>
    /// Resolved lazily in GetAllHandler; later used to close this popup and to open the mini store.
    /// </summary>
    private TagUIController			m_objTagControllerHandle = null;
    public TagPrefightScreen		m_objTagPrefightScreen = null;

    private UIButton				m_objCloseButton = null;
    private UIButton				m_objMultipleRobotSelectionPurchaseBtn = null;
    private UIButton				m_objAllRobotSelectionPurchaseBtn = null;
    private Transform               gHeallALLPriceSection;

    /// <summary>
    /// Set by HideUnhideRobotPack to the pack layout that matches the damaged-robot count.
    /// </summary>
    private Transform transCurrentPack = null;
    /// <summary>
    /// pack_N holds the slot layout for exactly N robots; only one of them is meant to be active at
    /// a time.
    /// </summary>
    private Transform transPack1 = null;
    private Transform transPack2 = null;
    private Transform transPack3 = null;
    private Transform transPack4 = null;
    private Transform transPack5 = null;
    private Transform transPack6 = null;
    private Transform transPack7 = null;
    private Transform transPack8 = null;
    private Transform transPack9 = null;

    private SpriteText				m_objselected_cost_text = null;
    private SpriteText				m_objDiscount_cost_text = null;
    private SpriteText				m_objAll_Robot_cost_text = null;
    private SpriteText              m_objOriginalCost = null;
    private SpriteText              m_objHealSelectedRobot_Text = null;


    /// <summary>
    /// Price tiers read from the text file, kept sorted by HP threshold from highest to lowest so
    /// the first match is the largest tier that applies.
    /// </summary>
    private List<PaidHealthOfferInfo> m_listPaidHealthOffers = new List<PaidHealthOfferInfo>();
    /// <summary>
    /// Damaged robots shown in the slots, taken from the first nine roster entries; slot i in the
    /// pack shows entry i.
    /// </summary>
    public List<RosterRobot> m_TemplstRosterRobots = new List<RosterRobot> ();

    /// <summary>
    /// Heal-all prices: iOriginalTotalCost is the sum of the tier costs, iDiscount is a percentage
    /// and iOfferTotalCost is the discounted result.
    /// </summary>
    private int iOriginalTotalCost = 0;
    private int iOfferTotalCost = 0;
    private int iDiscount = 0;
    private int iSelectedRobotCost = 0;
    private int iHealedRobotCount = 0;
    /// <summary>
    /// Parallel to m_TemplstRosterRobots: 1 means that robot is selected for the heal-selected
    /// purchase, 0 means it is not.
    /// </summary>
    private int[] m_arrSelRoboId = null;
    /// <summary>
    /// These values feed only the analytics events. The selected-robot pair is written only when a
    /// robot is actually charged, so it keeps its last non-zero values after a purchase recomputes
    /// the cost to zero.
    /// </summary>
    int iSelectedRobotCountForRGA = 0;
    int iSelectedRobotCostForRGA = 0;
    int iOfferTotalCostForRGA = 0;


    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        base.Start();

        // The handles must be cached before InitScreen wires delegates onto the buttons.
        GetAllHandler();
        InitScreen();
    }

    /// <summary>
    /// Updates this instance.
    /// </summary>
    private void Update()
    {

    }

    /// <summary>
    /// Gets all handler.
    /// </summary>
    private void GetAllHandler()
    {
        if (m_objTagControllerHandle == null)
        {
            // GameObject.Find only returns active objects, so the controller must be active when
            // this runs.
            m_objTagControllerHandle = GameObject.Find("TagUIController").GetComponent<TagUIController>();
        }

        m_objTagPrefightScreen = GameObject.Find("TagPrefightScreen").GetComponent<TagPrefightScreen>();
        // Each child path must exist in the popup prefab; if a Find returns null, the GetComponent
        // call on it throws.
        m_objCloseButton = m_CM.Find("popup_bg_header/popup_close_btn").GetComponent<UIButton>();
        m_objMultipleRobotSelectionPurchaseBtn = m_CM.Find("popup_bg/heal_selected_pricing_section").GetComponent<UIButton>();
        m_objAllRobotSelectionPurchaseBtn = m_CM.Find("popup_bg/heal_all_pricing_section/get_now_btn").GetComponent<UIButton>();
        gHeallALLPriceSection = m_CM.Find("popup_bg/heal_all_pricing_section");


		m_objselected_cost_text = m_CM.Find("popup_bg/heal_selected_pricing_section/selected_cost_text").GetComponent<SpriteText>();
		m_objDiscount_cost_text = m_CM.Find("popup_bg/heal_all_pricing_section/discount_section/disc_amt").GetComponent<SpriteText>();
		m_objAll_Robot_cost_text = m_CM.Find("popup_bg/heal_all_pricing_section/offer_section/offer_cost").GetComponent<SpriteText>();
        m_objOriginalCost = m_CM.Find("popup_bg/heal_all_pricing_section/offer_section/original_cost").GetComponent<SpriteText>();
        m_objHealSelectedRobot_Text = m_CM.Find("popup_bg/heal_selected_pricing_section/heal_selected_text").GetComponent<SpriteText>();


        // The nine pack layouts are cached once here and toggled later by HideAllRobotPackOff and
        // HideUnhideRobotPack.
        transPack1 = m_CM.Find("popup_bg/pack_1");
        transPack2 = m_CM.Find("popup_bg/pack_2");
        transPack3 = m_CM.Find("popup_bg/pack_3");
        transPack4 = m_CM.Find("popup_bg/pack_4");
        transPack5 = m_CM.Find("popup_bg/pack_5");
        transPack6 = m_CM.Find("popup_bg/pack_6");
        transPack7 = m_CM.Find("popup_bg/pack_7");
        transPack8 = m_CM.Find("popup_bg/pack_8");
        transPack9 = m_CM.Find("popup_bg/pack_9");
    }

    void HideAllRobotPackOff()
    {
        // Clears every layout, so after HideUnhideRobotPack at most the one layout that matches
        // the count is active.
        transPack1.gameObject.SetActive(false);
        transPack2.gameObject.SetActive(false);
        transPack3.gameObject.SetActive(false);
        transPack4.gameObject.SetActive(false);
        transPack5.gameObject.SetActive(false);
        transPack6.gameObject.SetActive(false);
        transPack7.gameObject.SetActive(false);
        transPack8.gameObject.SetActive(false);
        transPack9.gameObject.SetActive(false);
    }

    void HideUnhideRobotPack()
    {
        // Counts 1 to 9 each show their own layout. With a count of 0 nothing is shown and
        // transCurrentPack keeps its previous value; a count above 9 cannot occur because
        // GenerateSpecifcRobotList stops at nine.
        switch (m_TemplstRosterRobots.Count)
        {
		case 1:
			transPack1.gameObject.SetActive (true);
			transCurrentPack = transPack1;
			break;
		case 2:
			transPack2.gameObject.SetActive (true);
			transCurrentPack = transPack2;
			break;
		case 3:
			transPack3.gameObject.SetActive (true);
			transCurrentPack = transPack3;
			break;
		case 4:
			transPack4.gameObject.SetActive (true);
			transCurrentPack = transPack4;
			break;
		case 5:
			transPack5.gameObject.SetActive (true);
			transCurrentPack = transPack5;
			break;
		case 6:
			transPack6.gameObject.SetActive (true);
			transCurrentPack = transPack6;
			break;
		case 7:
			transPack7.gameObject.SetActive (true);
			transCurrentPack = transPack7;
			break;
		case 8:
			transPack8.gameObject.SetActive (true);
			transCurrentPack = transPack8;
			break;
		case 9:
			transPack9.gameObject.SetActive (true);
			transCurrentPack = transPack9;
			break;
        }
    }

    /// <summary>
    /// Inits the screen.
    /// </summary>
    private void InitScreen()
    {
        // The tier table is read only once per instance, so the offers stay fixed while the popup
        // lives.
        ReadPaidHealthOffers();
		m_objCloseButton.SetValueChangedDelegate(OnCloseButtonClicked);
        m_objMultipleRobotSelectionPurchaseBtn.SetValueChangedDelegate(OnSelectedRobotPurchaseButtonClicked);
        m_objAllRobotSelectionPurchaseBtn.SetValueChangedDelegate(OnAllRobotPurchaseClicked);
    }


    /// <summary>
    /// Raises the close button clicked event.
    /// </summary>
    /// <param name="obj">The clicked button.</param>
    public void OnCloseButtonClicked(IUIObject obj)
    {

        // The event is a semicolon-separated record. The first field names the ladder type and
        // fight number, the second names the action, and the remaining fields are empty here.
        if (Globals.gRGAEnable)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower() + ".Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo);
            sb.Append(";");
            sb.Append("Close");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");

            RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_Robot_Healing", string.Empty + sb + ";", "", "", "");
        }

        // Clears the global flag so other code can see that the popup is no longer open.
        Globals.bIsPaidHealthPopUpActive = false;
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objTagControllerHandle.HideCustomPopUp(ePopupType.TAG_PAID_HEALTH_POPUP);
    }

    private void UpdateHealth(string sRobotName)
    {
        
        // Every roster entry whose robot name matches is restored, so entries that share a name
        // are all healed together.
        for (int i = 0; i < TagProgressionController.Instance.m_lstRosterRobots.Count; i++)
        {
            if (Globals.Equals(TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.RobotName, sRobotName))
            {
                // Full health means health equals MyAPS.Armor; the health ratio used throughout
                // this class then becomes 1.
                TagProgressionController.Instance.m_lstRosterRobots[i].health = TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor;
            }
        }
    }

	public void OnSelectedRobotPurchaseButtonClicked(IUIObject obj)
    {
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        //Call Offer 
        if ((int)SecureData.UserData.Instance.Balance.Cash >= iSelectedRobotCost)
        {
			// The cash comparison casts the balance to int. When the selection costs 0, the check
			// passes and nothing is charged, but in that case the button is already hidden by
			// calculateMultipleRobotSelectedCost.
			SecureData.UserData.Instance.Balance.SubtractCash (iSelectedRobotCost);

            // Records the heal as a negative item count and the gold spent as a negative sink
            // amount, for the tracking manager used only when it is enabled.
            if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
            {
                Dictionary<string, long> nDicItem = new Dictionary<string, long>();
                nDicItem.Add("TAG_PAID_HEALTH", -1);
                nDicItem.Add("GOLD_COINS_SINK", -iSelectedRobotCost);
                RGGameOfWhalesManager.Converting("TAG_PAID_HEALTH", nDicItem);
            }

            // Only robots whose selection flag is 1 are restored; the flag index matches the index
            // into m_TemplstRosterRobots.
            for (int i = 0; i < m_arrSelRoboId.Length; i++)
            {
                if (m_arrSelRoboId[i] == 1)
                {
                    UpdateHealth(m_TemplstRosterRobots[i].r_playerRobotInfo.RobotName);
                }
            }
            // Redraws the slots and recomputes both prices after the health changes.
            UpdateTeam();
        }
        else
        {
            // The shortfall is passed on to the mini store. For example, with a cost of 400 and a
            // balance of 250, the store is asked for 150.
            int requiredCashAmount = iSelectedRobotCost - (int)SecureData.UserData.Instance.Balance.Cash;
            if (CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, requiredCashAmount))
            {
                m_objTagControllerHandle.SetMinistoreData(eStoreType.CASH, requiredCashAmount, "TagPaidHeathPopup", "");
                m_objTagControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
            }
            else
            {
                // When the mini store cannot cover the shortfall, a plain warning is shown; the OK
                // callback closes it.
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, 
                                BaseScreen.GetValueText("warning_title"), 
                                BaseScreen.GetValueText("insufficient_gold"), 
                                delegate(IUIObject callBack)
                                {
                                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                                    ClosePopUpMessage();
                                }); 
            }
        }

        // This event is sent whether or not the purchase went through, because it runs after both
        // branches.
        if (Globals.gRGAEnable)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower() + ".Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo);
            sb.Append(";");
            sb.Append("Heal_Robot_Count." + iSelectedRobotCountForRGA.ToString());
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");

            // The trailing Sink tag and the extra arguments carry the gold amount and the balance
            // after the attempt.
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_Robot_Healing", string.Empty + sb + ";Sink", "3", iSelectedRobotCostForRGA.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
        }
    }


	public void OnAllRobotPurchaseClicked(IUIObject obj)
    {
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // Heal-all charges the discounted iOfferTotalCost worked out by CalculateAllRobotCost, not
        // the per-robot total.
        if ((int)SecureData.UserData.Instance.Balance.Cash >= iOfferTotalCost)
        {
			SecureData.UserData.Instance.Balance.SubtractCash (iOfferTotalCost);

            if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
            {
                Dictionary<string, long> nDicItem = new Dictionary<string, long>();
                nDicItem.Add("TAG_PAID_HEALTH_ALL_ROBOT", -1);
                nDicItem.Add("GOLD_COINS_SINK", -iOfferTotalCost);
                RGGameOfWhalesManager.Converting("TAG_PAID_HEALTH_ALL_ROBOT", nDicItem);
            }

            // Restores every listed robot, including any already at full health, which
            // UpdateHealth leaves unchanged.
            for (int i = 0; i < m_TemplstRosterRobots.Count; i++)
            {
                UpdateHealth(m_TemplstRosterRobots[i].r_playerRobotInfo.RobotName);
            }
            UpdateTeam();
        }
        else
        {
			// The shortfall is measured against the discounted offer price, as with the
			// heal-selected purchase.
			int requiredCashAmount = iOfferTotalCost - (int)SecureData.UserData.Instance.Balance.Cash;
			if (CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, requiredCashAmount))
            {
                
                m_objTagControllerHandle.SetMinistoreData(eStoreType.CASH, requiredCashAmount, "TagPaidHeathPopup", "");
                m_objTagControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
            }
            else
            {
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, 
                                BaseScreen.GetValueText("warning_title"), 
                                BaseScreen.GetValueText("insufficient_gold"), 
                                delegate(IUIObject callBack)
                                {
                                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                                    ClosePopUpMessage();
                                }); 
            }
        }

        // Sent on every click, whether the purchase succeeded or not, with the offer price last
        // computed.
        if (Globals.gRGAEnable)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower() + ".Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo);
            sb.Append(";");
            sb.Append("Heal_All");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");
            sb.Append(";");
            sb.Append("");

            RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_Robot_Healing", string.Empty + sb + ";Sink", "3", iOfferTotalCostForRGA.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
        }

    }


    /// <summary>
    /// Shows the screen.
    /// </summary>
    public void ShowScreen()
    {
        transform.gameObject.SetActive(true);
        BaseScreen.ChangSpriteTextObject(transform.gameObject);
        // Hiding all layouts first means only the one UpdateScreen shows is active, so the
        // GameObject.Find lookups in UpdateTeam land in that pack's slots.
        HideAllRobotPackOff();
        UpdateScreen();
    }

    /// <summary>
    /// Reads the paid health offers.
    /// </summary>
    private void ReadPaidHealthOffers()
    {
        // Each data line reads HP threshold, cost, then four discount percentages, all separated
        // by commas.
        string sData = Utility.GetFileData("Monetization/tag_paid_health.txt");
        string[] strLines = sData.Split('\n');

        foreach (string sLine in strLines)
        {
            // Blank lines and lines starting with '#' are skipped. A line holding only '\r' from a
            // CRLF file counts as blank.
            if ((string.IsNullOrEmpty(sLine.Trim())) || (sLine.StartsWith("#")) == true)
            {
                continue;
            }

            // Lines with fewer than six fields would make the indexing below go out of range.
            string[] sItems = sLine.Split(',');

            PaidHealthOfferInfo OfferInfo = new PaidHealthOfferInfo();

            OfferInfo.m_iHPRange = Globals.ConvertToInt(sItems[0]);
            OfferInfo.m_iCost = Globals.ConvertToInt(sItems[1]);

            // The four discounts are indexed by user type; CalculateAllRobotCost later reads
            // m_arrDisc[(int)Globals.UserType].
            for(int i=0; i<4; i++)
            {
                OfferInfo.m_arrDisc[i] = Globals.ConvertToInt(sItems[i+2]);
            }
            m_listPaidHealthOffers.Add(OfferInfo);
        }

        // Sorting from highest threshold to lowest lets the cost loops take the first tier whose
        // threshold the missing armor reaches. For example, with tiers 500, 200 and 0 and a robot
        // missing 350 armor, the loop skips 500 and charges the 200 tier.
        m_listPaidHealthOffers = m_listPaidHealthOffers.OrderByDescending(OfferInfo => OfferInfo.m_iHPRange).ToList();

        Debug.Log("m_listPaidHealthOffers : " + m_listPaidHealthOffers.Count);

    }

    /// <summary>
    /// Updates the screen.
    /// </summary>
    public void UpdateScreen()
    {
        // Resets the prices before the list is rebuilt, so stale totals never show while the new
        // list is being priced.
        iOriginalTotalCost = 0;
        iOfferTotalCost = 0;
        iDiscount = 0;
        iSelectedRobotCost = 0;

        // The list must be rebuilt before UpdateTeam, which indexes slots and selection flags by
        // the new list.
        GenerateSpecifcRobotList();

        UpdateTeam();
        CalculateAllRobotCost();

        // Heal-all is offered only when two or more robots are damaged, and this overrides the
        // visibility set by CalculateAllRobotCost.
        gHeallALLPriceSection.gameObject.SetActive(m_TemplstRosterRobots.Count < 2 ? false : true);
    }

    /// <summary>
    /// Hides the screen.
    /// </summary>
    public void HideScreen()
    {
        transform.gameObject.SetActive(false);
    }


    /// <summary>
    /// Generates the specifc robot list.
    /// </summary>
    void GenerateSpecifcRobotList()
    {
        // The list is rebuilt from scratch each time the screen updates, so robots that are now at
        // full health drop out.
        if (m_TemplstRosterRobots.Count > 0)
        {
            m_TemplstRosterRobots.Clear();
        }

        // Only the first nine roster entries are examined, to match the nine pack layouts. Damaged
        // robots further down the roster are not listed.
        for (int i = 0; i < 9 && i < TagProgressionController.Instance.m_lstRosterRobots.Count; i++)
        {
            // The ratio compares current health to MyAPS.Armor; anything below 1 counts as
            // damaged.
            float fHealth = TagProgressionController.Instance.m_lstRosterRobots[i].health / TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor;
            if (fHealth < 1f)
            {
                m_TemplstRosterRobots.Add(TagProgressionController.Instance.m_lstRosterRobots[i]);
            }
        }
        // A new flag array sized to the list, so flags never refer to robots from a previous list.
        m_arrSelRoboId = new int[m_TemplstRosterRobots.Count];

        if (m_TemplstRosterRobots.Count > 0)
        {
            for (int i = 0; i < m_arrSelRoboId.Length; i++)
            {
                m_arrSelRoboId[i] = 0;
            }
            // The first damaged robot starts out selected, so the heal-selected price shows a cost
            // as soon as the popup opens.
            m_arrSelRoboId[0] = 1;
            calculateMultipleRobotSelectedCost();
        }
        // Runs even when the list is empty, in which case no layout is activated.
        HideUnhideRobotPack();
    }

    /// <summary>
    /// Updates the team.
    /// </summary>
    void UpdateTeam()
    {
		// Counted again on each redraw; the check at the end uses it to decide whether heal-all
		// still makes sense.
		iHealedRobotCount = 0;
        for (int i = 0; i < m_TemplstRosterRobots.Count; i++)
        {
            // Looks up robot_i anywhere in the scene and relies on only the current pack being
            // active.
            GameObject PackObj = GameObject.Find("robot_" + i);
            Transform transHealthSection = Utility.FindTransform(PackObj.transform, "health_section");
            Transform transRobotThumbnail = Utility.FindTransform(PackObj.transform, "robot_img");
            Transform transSelection = Utility.FindTransform(PackObj.transform, "selection");
            Transform transDoneBg = Utility.FindTransform(PackObj.transform, "done_bg");

            PackObj.SetActive(true);
            transRobotThumbnail.gameObject.SetActive(true);
            transHealthSection.gameObject.SetActive(true);

            // Child 0 of the slot is renamed to its index each time the slot is drawn.
            PackObj.transform.GetChild(0).name = "" + i;

            //Robot Thumb
            Texture thumbTexture = null;
            transRobotThumbnail.gameObject.SetActive(true);

            float fHealth = m_TemplstRosterRobots[i].health / m_TemplstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor;

            // Custom robots use a generated snapshot icon; other robots load a thumbnail by name.
            // If no texture comes back, the material is left as it was.
            if (m_TemplstRosterRobots[i].r_playerRobotInfo.IsCustomRobot)  //Handle custom robot snapshot icon
            {
                thumbTexture = Utility.GetRobotSnapshot(m_TemplstRosterRobots[i].r_playerRobotInfo.CustomRobotData.CustomRobotSlot, eSnapshotType.ICON);
            }
            else
            {
                string thumbnailPath = "byor/legend_thumbnails/" + m_TemplstRosterRobots[i].r_playerRobotInfo.RobotName;
                thumbTexture = (Texture)AssetBundles.LoadResource(thumbnailPath, null, typeof(Texture));
            }

            if (thumbTexture != null)
            {
                transRobotThumbnail.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", thumbTexture);
            }

            Utility.FindTransform(PackObj.transform, "robot_rank").gameObject.SetActive(true);

            SpriteText lblRobotRank = Utility.FindTransform(PackObj.transform, "rank").GetComponent<SpriteText>();
            int armorToBeHealed = (int)(m_TemplstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor - m_TemplstRosterRobots[i].health);
            lblRobotRank.Text = "*" + m_TemplstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank;

            UIButton ProgressBarBg = Utility.FindTransform(PackObj.transform, "progress_bar").GetComponent<UIButton>();

            ProgressBarBg.gameObject.SetActive(true);
            ProgressBarBg.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
            // The bar's horizontal scale equals the health fraction, so a robot at half health
            // shows a bar at half width.
            ProgressBarBg.gameObject.transform.localScale = new Vector3(fHealth, 1f, 1f);

            SpriteText txtProgressValue = Utility.FindTransform(PackObj.transform, "progress_text").GetComponent<SpriteText>();
            txtProgressValue.gameObject.SetActive(true);
            // The percentage is truncated; a fraction of 0.655 shows as 65.
            txtProgressValue.Text = ((int)(fHealth * 100)) + "";

            UIButton robotImgBg = Utility.FindTransform(PackObj.transform, "bg").GetComponent<UIButton>();
            // Full-health slots cannot be clicked and show the done background instead of the
            // selection marker.
            robotImgBg.controlIsEnabled = (fHealth == 1f) ? false : true;
            robotImgBg.SetValueChangedDelegate(OnClickRobot);
			// The marker shows only for a damaged robot whose flag is 1.
			transSelection.gameObject.SetActive (fHealth != 1f && m_arrSelRoboId [i] == 1);
			transDoneBg.gameObject.SetActive (fHealth == 1f);

            if (fHealth == 1f)
            {
                iHealedRobotCount++;
            }
        }

        // Both prices are recomputed from the current health values, so after a purchase healed
        // robots no longer add to either price.
        calculateMultipleRobotSelectedCost();
		CalculateAllRobotCost ();
		// When every listed robot but one is at full health, the heal-all section is hidden and
		// only the per-robot purchase remains.
		if (iHealedRobotCount == m_TemplstRosterRobots.Count - 1) 
		{
			gHeallALLPriceSection.gameObject.SetActive (false);
		}
    }

    void OnClickRobot(IUIObject obj)
    {
        // The grandparent of the clicked background is expected to be named robot_i; the part
        // after the underscore gives the index into the selection flags.
        string[] stringSplit = Globals.Split(obj.transform.parent.parent.name, '_', false);
        int id = Globals.ConvertToInt(stringSplit[1]);
        // Toggles the flag between 0 and 1 and reprices right away; the heal-all price does not
        // depend on selection and is left unchanged.
        m_arrSelRoboId[id] = (m_arrSelRoboId[id] == 1) ? 0 : 1;
        Debug.Log(">>>>>>>>> OnClickRobot : " + obj.transform.parent.parent.name + " : Seleceted State : " + m_arrSelRoboId[id]);
        calculateMultipleRobotSelectedCost();

        // The marker is updated directly here instead of redrawing the whole team through
        // UpdateTeam.
        Transform transSelection = Utility.FindTransform(obj.transform.parent, "selection");
        transSelection.gameObject.SetActive(m_arrSelRoboId[id] == 1);
    }


    /// <summary>
    /// Calculates the offer cost.
    /// </summary>
    void CalculateAllRobotCost()
    {
        // Each robot adds the cost of the first tier it reaches, and robots at full health add
        // nothing.
        iOriginalTotalCost = 0;
        iOfferTotalCost = 0;
        iDiscount = 0;

        for (int i = 0; i < m_TemplstRosterRobots.Count; i++)
        {
            foreach (PaidHealthOfferInfo OfferInfo in m_listPaidHealthOffers)
            {
                float fHealth = m_TemplstRosterRobots[i].health / m_TemplstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor;
                if (fHealth == 1f)
                {
                    continue; //already same
                }

                // This simplifies to Armor minus health, the armor still missing. For example,
                // Armor 1000 and health 650 give 350.
                float nHealingPoint = (m_TemplstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor - m_TemplstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor * (m_TemplstRosterRobots[i].health / m_TemplstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor));

                // A robot whose missing armor is below every threshold adds no cost.
                if (nHealingPoint >= OfferInfo.m_iHPRange)
                {
                    iOriginalTotalCost = iOriginalTotalCost + OfferInfo.m_iCost;
                    // Overwritten for each robot that matches a tier, so the discount applied to
                    // the total comes from the last such robot in list order.
                    iDiscount = OfferInfo.m_arrDisc[(int)Globals.UserType];
                    break;
                }
            }
        }

        // The discounted price is truncated to an int. For example, 250 gold at 15% gives 250 -
        // 37.5 = 212.5, which becomes 212.
        iOfferTotalCost = (int)(iOriginalTotalCost - ((iOriginalTotalCost * iDiscount) / 100f));
        iOfferTotalCostForRGA = iOfferTotalCost;

        m_objOriginalCost.Text = iOriginalTotalCost.ToString();
        m_objDiscount_cost_text.Text = iDiscount + "%";
        m_objAll_Robot_cost_text.Text = iOfferTotalCost + Globals.GOLD_SYMBOL;

        // The section is hidden when nothing needs paying for; UpdateScreen may then hide it
        // further by robot count.
        gHeallALLPriceSection.gameObject.SetActive(iOfferTotalCost > 0);
    }

    void calculateMultipleRobotSelectedCost()
    {
        // robotCount counts only robots that were actually charged, so a selected robot below
        // every threshold is not counted.
        int robotCount = 0;
        iSelectedRobotCost = 0;
        for (int i = 0; i < m_TemplstRosterRobots.Count; i++)
        {
            float fHealth = m_TemplstRosterRobots[i].health / m_TemplstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor;
            foreach (PaidHealthOfferInfo OfferInfo in m_listPaidHealthOffers)
            {
                if (fHealth == 1f)
                {
                    continue; //already same
                }

                float nHealingPoint = (m_TemplstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor - m_TemplstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor * (m_TemplstRosterRobots[i].health / m_TemplstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor));
                // Works like the heal-all tier lookup, but only robots whose selection flag is 1
                // are charged, and no discount is applied.
                if (nHealingPoint >= OfferInfo.m_iHPRange && m_arrSelRoboId[i] == 1)
                {
                    iSelectedRobotCost = iSelectedRobotCost + OfferInfo.m_iCost;
                    robotCount++;

                    iSelectedRobotCostForRGA = iSelectedRobotCost;
                    iSelectedRobotCountForRGA = robotCount;
                   
                    break;
                }
            }
        }

        // The heal-selected button disappears when the selection costs nothing, which keeps a
        // zero-cost purchase from being clicked.
        m_objMultipleRobotSelectionPurchaseBtn.gameObject.SetActive(iSelectedRobotCost > 0);
        // The localized heal_selected_text is expected to hold a format placeholder for the robot
        // count.
        m_objHealSelectedRobot_Text.Text = string.Format(BaseScreen.GetValueText("heal_selected_text"), robotCount.ToString());
        m_objselected_cost_text.Text = iSelectedRobotCost + Globals.GOLD_SYMBOL;
    }
}
