/*
 * Shows the contextual offer held in ContextualOffersHandler.Instance.m_objCurrCInfo as a popup,
 * builds a preview of its pack from a prefab chosen by pack type, and applies the purchase when
 * Get Now is pressed. Start finds the scene UI controllers by GameObject name and the popup's
 * widgets under m_CM, then wires the button callbacks. ShowScreen runs UpdateScreen, which fills
 * the cost, pack, balance and deal sections and sends a "Pop_Up" analytics event. LateUpdate
 * counts down limited-time offers and hides the popup once they expire. On Get Now the pack is
 * granted, its discounted cost is charged, offer state is saved, and the popup is hidden through
 * the first controller found, trying main, then in-app, then tag; a shortfall sends the player to
 * a mini store or to a yes/no prompt that opens the store.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Builds on the base popup screen: it uses the base's m_CM as the root for every widget lookup,
/// m_bIsPopUpActive, and the nested ShowPopUpMessage / ClosePopUpMessage dialog, which carries
/// every confirmation and notice in this class.
/// </summary>
public class ContextualOfferPoup : PopupMessageScreen
{
	/// <summary>
	/// Each controller handle stays null when its named GameObject is absent from the scene.
	/// Hiding, store opening and screen refreshes test them in a fixed order (main, then in-app,
	/// then tag), and the tag handle is the final fallback.
	/// </summary>
	private MainController m_objMainControllerHandle;
	private TagUIController m_objTagUIControlerHandle;
	private LiveEventsUIController m_objLiveEventsController;
	private PVPUIController m_objPVPUIController;
	private InAppController m_objIAPUIController;
	
	/// <summary>
	/// Section roots under m_CM, found once in GetAllHandler. UpdateScreen switches them on or off
	/// per pack type. m_transPackSection is the parent that receives the pack prefab instantiated
	/// for the current offer.
	/// </summary>
	private Transform m_transPackSection;
	private Transform m_transTimerSection;
    private Transform m_transDiscSection;
    private Transform m_transOfferSection;
    private Transform m_transVisitStoreSection;
    /// <summary>
    /// Shown only for EXTRA_BONUS_IAP packs. It holds the "price_value" text that shows the store
    /// price.
    /// </summary>
    private Transform m_transIAPSection;
    /// <summary>
    /// Text widgets filled by UpdateScreen from the current offer; m_txtDealTimer is rewritten
    /// every frame by LateUpdate while a limited-time offer is pending.
    /// </summary>
    private SpriteText m_txtPackDesc;
	private SpriteText m_txtDealTimer;
    private SpriteText m_txtDisc;
    private SpriteText m_OrignalCost;
    private SpriteText m_OfferCost;
    private SpriteText m_VisitStoreText;
    private SpriteText m_OneTimeOfferText;
    private SpriteText m_LimitedTimeOfferText;
    private SpriteText m_txtBalCash;
    /// <summary>
    /// Button components wired to their callbacks in InitScreen. "visit_store_btn" is also kept as
    /// a Transform in m_transVisitStoreSection.
    /// </summary>
    private UIButton m_btnGetNow;
    private UIButton m_btnVisitStore;
    private UIButton m_objCloseButton;
    /// <summary>
    /// Captured in Start from the in-app data singleton. Its m_CashDataList supplies the base gold
    /// quantity shown for extra-bonus packs.
    /// </summary>
    private SecureData.InAppData m_InAppData;
    /// <summary>
    /// Static, so it is shared by all instances and stays set after this popup closes. This class
    /// only ever sets it to true, when Get Now sends the player to the mini store.
    /// </summary>
    public static bool bIsMinistoreVisibleOnOfferPopup = false;

	/// <summary>
	/// Empty. All setup happens in Start because the UI hierarchy must exist first.
	/// </summary>
	public ContextualOfferPoup()
	{
		
	}

	/// <summary>
	/// The order matters: base.Start runs first so the base popup state (including m_CM) is ready,
	/// GetAllHandler then resolves the widgets, and InitScreen comes last because it dereferences
	/// the buttons that GetAllHandler found.
	/// </summary>
	private void Start()
	{
		base.Start();

        m_InAppData = SecureData.InAppData.Instance;
        
		GetAllHandler();
		InitScreen();
	}

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Per-frame countdown that acts only for a pending limited-time offer. Remaining time is the
    /// expiry, stored as DateTime binary in m_lTime, minus Globals.GetDateTime(). For example,
    /// expiry 14:00:00 and now 12:30:15 give 1:29:45.
    /// </summary>
    void LateUpdate()
    { 
        if (ContextualOffersHandler.Instance.m_objCurrCInfo != null && ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.LIMITED_TIME && ContextualOffersHandler.Instance.m_objCurrCInfo.m_eStatus == eOfferStatus.PENDING)
        {
			TimeSpan ts = TimeSpan.Zero;
			ts = DateTime.FromBinary(ContextualOffersHandler.Instance.m_objCurrCInfo.m_lTime) - Globals.GetDateTime();
			if(ts.Seconds >= 0)
			{
	            // Hours come from TotalHours cast to int, so a span of 1 day 2 h 5 min 9 s reads
	            // "26H:05M:09S" rather than wrapping at 24. Minutes and seconds are padded to two
	            // digits.
	            string strTime1 = string.Format("{0:00}H:{1:00}M:{2:00}S",
	                (int)ts.TotalHours, ts.Minutes, ts.Seconds);
	            m_txtDealTimer.Text = strTime1;
			}
			else
			{
                // Expired branch. It hides the popup through the first non-null controller. The
                // tag handle is used without a null check, so a scene with none of the three
                // controllers would fail here.
                if (m_objMainControllerHandle != null)
                {
                    m_objMainControllerHandle.HideCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
                }
				else if (m_objIAPUIController != null)
                {
                    m_objIAPUIController.HideCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
                }
                else
                {
                    m_objTagUIControlerHandle.HideCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
                }

                // Closes the nested dialog, such as an open discard confirmation, only when one is
                // showing, so the dialog does not linger over a hidden offer.
                if (m_bIsPopUpActive == true)
					ClosePopUpMessage();
				
				// Asks the handler to write the offer data to prefs once the offer has expired.
				ContextualOffersHandler.Instance.UpdateOfferDataInPrefs();
			}
        }
    } 

	/// <summary>
	/// Resolves every handle this class uses. Scene controllers are found by exact GameObject name,
	/// and a missing one leaves its field null. Widgets are found by child name under m_CM. Each
	/// GetComponent chain needs its named child to exist, otherwise it throws during Start.
	/// </summary>
	public void GetAllHandler()
	{
		// GameObject.Find only returns active objects, so a controller whose GameObject is
		// inactive at this point is treated as absent.
		GameObject mainGO = GameObject.Find("MainUIController");
		if(mainGO != null)
		{
			m_objMainControllerHandle = mainGO.GetComponent<MainController>();
		}

		GameObject tagGO = GameObject.Find("TagUIController");
		if(tagGO != null)
		{
			m_objTagUIControlerHandle = tagGO.GetComponent<TagUIController>();
		}
		
		GameObject leGO = GameObject.Find("LiveEventsUIController");
		if(leGO != null)
		{
			m_objLiveEventsController = leGO.GetComponent<LiveEventsUIController>();
		}	

		GameObject pvpGO = GameObject.Find("PVPUIController");
		if(pvpGO != null)
		{
			m_objPVPUIController = pvpGO.GetComponent<PVPUIController>();
		}	

        GameObject iapGameObj = GameObject.Find("InAppUIController");
        if (iapGameObj != null)
        {
            m_objIAPUIController = iapGameObj.GetComponent<InAppController>();
        }

        // Section roots must be found before the widgets nested inside them: "disc_amt",
        // "original_cost", "offer_cost" and "visit_store_text" are searched inside these sections,
        // not under m_CM.
        m_transPackSection = Utility.FindTransform(m_CM, "pack_section");
        m_transTimerSection = Utility.FindTransform(m_CM, "timer_section");
        m_transDiscSection = Utility.FindTransform(m_CM, "discount_section");
        m_transOfferSection = Utility.FindTransform(m_CM, "offer_section");
        m_transIAPSection = Utility.FindTransform(m_CM, "iap_section");
        m_transVisitStoreSection = Utility.FindTransform(m_CM, "visit_store_btn");
        m_txtPackDesc = Utility.FindTransform(m_CM, "pack_description").GetComponent<SpriteText>();
        m_LimitedTimeOfferText = Utility.FindTransform(m_CM, "limited_time_offer").GetComponent<SpriteText>();
        m_txtDealTimer = Utility.FindTransform(m_CM, "deal_timer").GetComponent<SpriteText>();
        m_OneTimeOfferText = Utility.FindTransform(m_CM, "one_time_offer").GetComponent<SpriteText>();
        m_txtBalCash = Utility.FindTransform(m_CM, "bal_cash").GetComponent<SpriteText>();
        // Depends on m_transDiscSection, which is found a few steps above. Reordering these
        // lookups would pass a null root to FindTransform.
        m_txtDisc = Utility.FindTransform(m_transDiscSection, "disc_amt").GetComponent<SpriteText>();
        m_OrignalCost = Utility.FindTransform(m_transOfferSection, "original_cost").GetComponent<SpriteText>();
        m_OfferCost = Utility.FindTransform(m_transOfferSection, "offer_cost").GetComponent<SpriteText>();
        m_VisitStoreText = Utility.FindTransform(m_transVisitStoreSection, "visit_store_text").GetComponent<SpriteText>();
		m_btnGetNow = 	Utility.FindTransform(m_CM,"get_now_btn").GetComponent<UIButton>();
        // Same "visit_store_btn" child as m_transVisitStoreSection. UpdateScreen shows and hides
        // it through this button's gameObject.
        m_btnVisitStore = Utility.FindTransform(m_CM, "visit_store_btn").GetComponent<UIButton>();
        m_objCloseButton = Utility.FindTransform(m_CM, "popup_close_btn").GetComponent<UIButton>();
    }

	/// <summary>
	/// Registers the three button callbacks. It runs once from Start, so showing the popup again
	/// does not register them a second time.
	/// </summary>
	private void InitScreen()
	{
		m_btnGetNow.SetValueChangedDelegate(CallbackGetNowBtnClicked);
        m_btnVisitStore.SetValueChangedDelegate(CallbackVisitStoreBtnClicked);
		m_objCloseButton.SetValueChangedDelegate(OnCloseButtonClicked);
    }

	/// <summary>
	/// Activates the popup before anything else so the GameObject is live when the text objects are
	/// processed and the content is rebuilt. Each call rebuilds the pack preview and sends another
	/// "Pop_Up" analytics event.
	/// </summary>
	public void ShowScreen() 
	{
		transform.gameObject.SetActive(true);
		// Passes the whole popup hierarchy to BaseScreen.ChangSpriteTextObject, which runs before
		// UpdateScreen writes the new texts.
		BaseScreen.ChangSpriteTextObject(transform.gameObject);
		UpdateScreen();
    }

    /// <summary>
    /// Fills a robot card with the currently selected robot. A custom robot uses a portrait
    /// snapshot of its slot and its display name. Any other robot loads its card texture from the
    /// asset-bundle path "robotscards_ab/robot_bios_cards_medium/&lt;RobotName&gt;_card_0" and
    /// shows RobotName in upper case.
    /// </summary>
    public void UpdateOwnedRobotInfo(Transform transRobotCard)
    {
        Transform tranRobotImg = Utility.FindTransform(transRobotCard, "robot_img");
        Texture textureRobot = null;
        SpriteText m_robotName = Utility.FindTransform(transRobotCard, "robot_name").GetComponent<SpriteText>();

        if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
        {
			textureRobot = Utility.GetRobotSnapshot(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotSlot, eSnapshotType.PORTRAIT);
            m_robotName.Text = SecureData.UserData.Instance.SelectedRobot.RobotDisplayName.ToUpper();
        }
        else
        {
            string strPath = "robotscards_ab/robot_bios_cards_medium/" + SecureData.UserData.Instance.SelectedRobot.RobotName + "_card_" + 0;
            textureRobot = (Texture)AssetBundles.LoadResource(strPath, null, typeof(Texture));
            m_robotName.Text = SecureData.UserData.Instance.SelectedRobot.RobotName.ToUpper();
        }

        // When the texture load returns null, the prefab's existing material texture is left as it
        // is instead of being cleared.
        if (textureRobot != null)
        {
            tranRobotImg.GetComponent<Renderer>().material.SetTexture("_MainTex", textureRobot);
        }
    }

    /// <summary>
    /// sRobotName is one pack entry of the form "name-league". It is trimmed and lower-cased before
    /// splitting, so "Name-Platinum " yields the name "name" and eLeague.PLATINUM. An entry without
    /// '-' throws IndexOutOfRangeException, and an unknown league name makes Enum.Parse throw
    /// ArgumentException.
    /// </summary>
    public void UpdateRobotInfo(Transform transRobotCard, string sRobotName)
    {
        string[] inappItem = sRobotName.Trim().ToLower().Split('-');
        sRobotName = inappItem[0];
        eLeague eRobotLeague = (eLeague)System.Enum.Parse(typeof(eLeague), inappItem[1].ToUpper());
        

        Transform tranRobotImg = Utility.FindTransform(transRobotCard, "robot_img");
        // The card image path uses the lower-cased name, so asset names must be lower case to
        // match.
        string strPath = "robotscards_ab/robot_bios_cards_medium/" + sRobotName + "_card_" + 0;
        Texture textureRobot = (Texture)AssetBundles.LoadResource(strPath, null, typeof(Texture));

        if (textureRobot != null)
        {
            tranRobotImg.GetComponent<Renderer>().material.SetTexture("_MainTex", textureRobot);
        }

        SpriteText m_robotRank = Utility.FindTransform(transRobotCard, "robot_rank").GetComponent<SpriteText>();
        // Shows the rank the robot has at the base upgrade stage of the league named in the entry,
        // not the player's owned stats.
        m_robotRank.Text = "* " + CRobotsInfo.Instance.GetRobotAPS(sRobotName, eRobotLeague, eUpgradeStage.Base).Rank.ToString();

        SpriteText m_robotLeague = Utility.FindTransform(transRobotCard, "robot_stage").GetComponent<SpriteText>();
        // The league enum value is shown 1-based: a league with value 0 reads as the "stage_text"
        // label followed by " 1".
        m_robotLeague.Text = GetValueText("stage_text") + " " + ((int)eRobotLeague + 1);

        SpriteText m_robotName = Utility.FindTransform(transRobotCard, "robot_name").GetComponent<SpriteText>();
        m_robotName.Text = sRobotName.ToUpper();
    }

    /// <summary>
    /// Shows the selected robot's current rank next to the rank it would reach at Stage7, which the
    /// purchase code treats as a full upgrade. Both texts are looked up inside the pack prefab, so
    /// this must run after the FULL_UPGRADE or FULL_UPGRADE_GOLD prefab has been instantiated under
    /// m_transPackSection.
    /// </summary>
    public void UpdateRobotFullUpgradeInfo()
    {
        SpriteText m_txtOldRank = Utility.FindTransform(m_transPackSection, "old_rank").GetComponent<SpriteText>();
        SpriteText m_txtNewRank = Utility.FindTransform(m_transPackSection, "new_rank").GetComponent<SpriteText>();

        if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
        {
            m_txtOldRank.Text = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotHPS.Rank.ToString();

            APS aps = new APS();
            // A custom robot's rank after the upgrade is the sum of its six parts' Stage7 APS. The
            // loop index doubles as the eBodyPartType value, and each slot's league is read from
            // CustomRobotPartLeague[i].
            for (int i = 0; i < 6; i++)
            {
                CPart partInfo = CRobotsInfo.Instance.GetPartInfo(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i, (eLeague)SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i]);

                aps = aps + partInfo.GetUpgradeStageInfo(eUpgradeStage.Stage7).m_objStageAps;
            }

            m_txtNewRank.Text = "* " + aps.Rank.ToString();
        }
        else
        {
            // For a legend robot, the owned info provides both the current APS and the current
            // league. The new rank is the catalogue APS of that same league at Stage7.
            m_txtOldRank.Text = "* " + COwnedRobotsInfo.Instance.GetOwnedRobotInfo(SecureData.UserData.Instance.SelectedRobot.RobotName).m_objCurrAPS.Rank.ToString();

            eLeague eRobotLeague = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(SecureData.UserData.Instance.SelectedRobot.RobotName).m_eCurrLeague;

            m_txtNewRank.Text = "* " + CRobotsInfo.Instance.GetRobotAPS(SecureData.UserData.Instance.SelectedRobot.RobotName, eRobotLeague, eUpgradeStage.Stage7).Rank.ToString();
        }
    }

    /// <summary>
    /// Previews a transform, which moves a robot to the next league at its base stage. Like the
    /// full-upgrade preview, it reads "old_rank" and "new_rank" from the already instantiated
    /// transform prefab.
    /// </summary>
    public void UpdateRobotTransformInfo()
    {
        SpriteText m_txtOldRank = Utility.FindTransform(m_transPackSection, "old_rank").GetComponent<SpriteText>();
        SpriteText m_txtNewRank = Utility.FindTransform(m_transPackSection, "new_rank").GetComponent<SpriteText>();

        if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
        {
            m_txtOldRank.Text = "* " + SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotHPS.Rank.ToString();

            APS aps = new APS();
            for (int i = 0; i < 6; i++)
            {
                // A part whose league index is below 4 contributes the base-stage APS of the next
                // league. A part at 4 or above contributes its current owned APS unchanged. For
                // example, with leagues [1, 2, 4, ...] the first two slots use leagues 2 and 3 at
                // base stage, and the third keeps its own APS.
                if (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i] < 4)
                {
                    eLeague tempLeagueBudget = (eLeague)SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i] + 1;
                    aps = aps + CRobotsInfo.Instance.GetPartInfo(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i, tempLeagueBudget).GetPartStageAPS(eUpgradeStage.Base);
                }
                else
                {
                    // The owned part's entry is looked up with the slot's CustomRobotPartIndex,
                    // and the same index is used again to pick its upgrade record.
                    COwnedPart partInfo = COwnedPartsInfo.Instance.GetPartInfo(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i, SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]);
                    aps = aps + partInfo.m_lOwnedPartUpgradesInfo[SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]].m_objCurrAPS;    
                }
            }

            m_txtNewRank.Text = "* " + aps.Rank.ToString();
        }
        else
        {
            m_txtOldRank.Text = "* " + COwnedRobotsInfo.Instance.GetOwnedRobotInfo(SecureData.UserData.Instance.SelectedRobot.RobotName).m_objCurrAPS.Rank.ToString();

            eLeague eRobotLeague = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(SecureData.UserData.Instance.SelectedRobot.RobotName).m_eCurrLeague;
            
            // Stays 0 when the legend robot's league index is already 4 or higher, so the new rank
            // then shows as "* 0".
            int newRank = 0;
            if ((int)eRobotLeague < 4)
            {
                newRank = CRobotsInfo.Instance.GetRobotAPS(SecureData.UserData.Instance.SelectedRobot.RobotName, eRobotLeague + 1, eUpgradeStage.Base).Rank;
            }
            m_txtNewRank.Text = "* " + newRank.ToString();

            SpriteText m_txtOldStage = Utility.FindTransform(m_transPackSection, "old_stage").GetComponent<SpriteText>();
            SpriteText m_txtNewStage = Utility.FindTransform(m_transPackSection, "new_stage").GetComponent<SpriteText>();
            // Stage labels are the enum names of the current league and of the next league value.
            m_txtOldStage.Text = eRobotLeague.ToString();
            m_txtNewStage.Text = (eRobotLeague + 1).ToString();
        }
    }

    /// <summary>
    /// Fills one part tile inside a MULTIPLE_PARTS scroll list with the league badge, category,
    /// thumbnail, base rank and Stage7 rank of a catalogue part.
    /// </summary>
    public void UpdatePartsInfo(GameObject transPart, CPart partInfo, eElement element)
    {
        UIStateToggleBtn leagueBg = Utility.FindTransform(transPart.transform, "league_bg").GetComponent<UIStateToggleBtn>();
        SpriteText leagueIcon = Utility.FindTransform(transPart.transform, "league_icon").GetComponent<SpriteText>();

        // Non-elemental leagues use their own index as the toggle state and league symbol.
        // Elemental and higher leagues show the element instead.
        if ((int)partInfo.m_eLeague < (int)eLeague.ELEMENTAL)
        {
            leagueBg.SetToggleState((int)partInfo.m_eLeague, true);
            leagueIcon.Text = Globals.GetLeagueSymbol(partInfo.m_eLeague);
        }
        else
        {
            // Element states sit after the plain leagues in the toggle's state list. For example,
            // if ELEMENTAL has value 5 and the element has value 2, state 7 is selected.
            int index = (int)eLeague.ELEMENTAL + (int)element;
            leagueBg.SetToggleState(index, true);
            leagueIcon.Text = Globals.GetElementSymbol(element);
        }

        SpriteText txtPartCategory = Utility.FindTransform(transPart.transform, "cat_text").GetComponent<SpriteText>();
        txtPartCategory.Text = Globals.GetCategoryText(CRobotsInfo.Instance.GetRobotCategory(partInfo.m_sRobotName));

        int partLeague = (int)partInfo.m_eLeague;

        // Leagues above PLATINUM are capped at PLATINUM for the thumbnail, so higher-league parts
        // reuse the platinum image.
        if ((int)partInfo.m_eLeague > (int)eLeague.PLATINUM)
			partLeague = (int)eLeague.PLATINUM;

		// Builds "byor/thumbnails/<league number>_<robot>_<part type>" from lower-cased names. For
		// example, league 3, robot "Name" and part type HEAD give "byor/thumbnails/3_name_head".
		string strPath = "byor/thumbnails/" + partLeague + "_" + partInfo.m_sRobotName.ToLower() + "_" + partInfo.m_ePartType.ToString().ToLower();

		Texture apsTexture = (Texture)AssetBundles.LoadResource(strPath, null, typeof(Texture));

		Transform partImage = Utility.FindTransform(transPart.transform, "robot_img");
		if (apsTexture != null)
		{
			partImage.GetComponent<Renderer>().material.SetTexture("_MainTex", apsTexture);
		}
		
		
		SpriteText txtPartRank = Utility.FindTransform(transPart.transform, "rank").GetComponent<SpriteText>();
		SpriteText txtPartPercentage = Utility.FindTransform(transPart.transform, "part_upgrade_text").GetComponent<SpriteText>();
		SpriteText txtPartMaxRank = Utility.FindTransform(transPart.transform, "max_rank").GetComponent<SpriteText>();
		
		txtPartRank.Text = "*" + partInfo.GetUpgradeStageInfo(eUpgradeStage.Base).m_objStageAps.Rank;
		// Upgrade progress is always shown as "0" because the offered part is a fresh one, and the
		// max rank is its Stage7 rank.
		txtPartPercentage.Text = "0";
		txtPartMaxRank.Text = GetValueText("max_text") + ": *" + partInfo.GetUpgradeStageInfo(eUpgradeStage.Stage7).m_objStageAps.Rank;
    }
	
	/// <summary>
	/// Rebuilds the whole popup from the current offer and does nothing when none is set. In order,
	/// it sets the cost sections, clears the previous pack prefab, sets the description,
	/// instantiates and fills the pack prefab for the pack type, writes the balance line, picks the
	/// deal label, and sends the impression event.
	/// </summary>
	public void UpdateScreen()
	{
        if (ContextualOffersHandler.Instance.m_objCurrCInfo != null)
        {
            // Extra-bonus packs are bought through the store, so they show the IAP price section
            // and hide the discount and gold/silver cost sections. The visit-store button appears
            // only for limited-time deals.
            if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType == ePackType.EXTRA_BONUS_IAP)
            {
                m_btnVisitStore.gameObject.SetActive(ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.LIMITED_TIME ? true: false);
                m_transIAPSection.gameObject.SetActive(true);
                m_transOfferSection.gameObject.SetActive(false);
                m_transDiscSection.gameObject.SetActive(false);
            }
            else
            {
                m_btnVisitStore.gameObject.SetActive(false);
                m_transIAPSection.gameObject.SetActive(false);
                m_transOfferSection.gameObject.SetActive(true);
                m_transDiscSection.gameObject.SetActive(true);

                m_txtDisc.Text = ContextualOffersHandler.Instance.m_objCurrCInfo.m_iPackDisc.ToString() + " %";
                m_OrignalCost.Text = ContextualOffersHandler.Instance.m_objCurrCInfo.m_iPackOriginalCost.ToString();

                // Discounted price, original − original × discount / 100, computed in float and
                // truncated toward zero. For example, 250 at 15 % gives 250 − 37.5 = 212.5, shown
                // as 212. CallbackGetNowBtnClicked uses the same formula, so the shown price
                // matches the charge.
                int offerCost = (int)(ContextualOffersHandler.Instance.m_objCurrCInfo.m_iPackOriginalCost - (ContextualOffersHandler.Instance.m_objCurrCInfo.m_iPackOriginalCost * ContextualOffersHandler.Instance.m_objCurrCInfo.m_iPackDisc) / 100.0f);

                // Cost types other than GOLD and SILVER leave m_OfferCost with whatever text it
                // already had.
                if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType == eCostType.GOLD)
                {
                    m_OfferCost.Text = offerCost.ToString() + Globals.GOLD_SYMBOL;
                }
                else if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType == eCostType.SILVER)
                {
                    m_OfferCost.Text = offerCost.ToString() + Globals.SILVER_SYMBOL;
                }
            }
            
			// Removes the previous offer's prefab first so that the name lookups below, such as
			// "robot_card", find the new prefab's children rather than stale ones.
			if(m_transPackSection.childCount > 0)
			{
				for(int i=0; i<m_transPackSection.childCount; i++)
				{
					GameObject.DestroyImmediate(m_transPackSection.GetChild(i).gameObject);
				}
			}

			// The localisation key is the pack type's enum name plus "_description". For example,
			// SINGLE_ROBOT reads "SINGLE_ROBOT_description".
			m_txtPackDesc.Text = GetValueText(ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType.ToString() + "_description");
  
            switch (ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType)
            {
                // Contents are '_'-separated "name-league" entries. Cards 1 and 2 are always
                // filled, so fewer than two entries throws when robotsInfo[1] is read. Cards 3 and
                // 4 are filled only when their entry exists and is not empty, and are hidden
                // otherwise.
                case ePackType.MULTIPLE_ROBOTS:
                    {
                        string[] robotsInfo = ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents.Split('_');

						if(Debug.isDebugBuild)
							Debug.Log(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents);

						GameObject mcm = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/contextual_offers/robots_pack", null, typeof(GameObject)));
						mcm.transform.SetParent(m_transPackSection);
						mcm.transform.localPosition = Vector3.zero;

						// Cards are placed 6.5 units apart, and the starting x depends on
						// robotsInfo.Length − 1. A length of 5 starts at −9.75, giving −9.75,
						// −3.25, 3.25, 9.75. A length of 4 starts at −6.5. Any other length starts
						// at −3.25, so two cards sit at −3.25 and 3.25.
						float xPos = -6.5f/2.0f;
						float posOffset = 6.5f;

						if((robotsInfo.Length - 1) == 4)
						{
							xPos = -6.5f/2.0f - posOffset;
						}
						else if((robotsInfo.Length - 1) == 3)
						{
							xPos = -6.5f/2.0f - (posOffset * 0.5f);
						}

						Vector3 pos = new Vector3(xPos, -1.65f, 0);
						// Searched under m_transPackSection, which now holds only the robots_pack
						// prefab just instantiated, so the card names are unique.
						Transform tranRobotCard1 = Utility.FindTransform(m_transPackSection, "robot_card1");
						tranRobotCard1.localPosition = pos;
						UpdateRobotInfo(tranRobotCard1, robotsInfo[0]);

						Transform tranRobotCard2 = Utility.FindTransform(m_transPackSection, "robot_card2");
						pos.x += posOffset;
						tranRobotCard2.localPosition = pos;
						UpdateRobotInfo(tranRobotCard2, robotsInfo[1]);

						Transform tranRobotCard3 = Utility.FindTransform(m_transPackSection, "robot_card3");
						// An empty entry, such as the one a trailing '_' leaves after Split,
						// counts as absent here, so its card is hidden.
						if(robotsInfo.Length > 2 && String.IsNullOrEmpty(robotsInfo[2]) == false)
						{
							pos.x += posOffset;
							tranRobotCard3.localPosition = pos;
							UpdateRobotInfo(tranRobotCard3, robotsInfo[2]);
						}
						else
						{
							tranRobotCard3.gameObject.SetActive(false);
						}
                                                
						Transform tranRobotCard4 = Utility.FindTransform(m_transPackSection, "robot_card4");
						if(robotsInfo.Length > 3 && String.IsNullOrEmpty(robotsInfo[3]) == false)
						{
							pos.x += posOffset;
							tranRobotCard4.localPosition = pos;
							UpdateRobotInfo(tranRobotCard4, robotsInfo[3]);
						}
						else
						{
							tranRobotCard4.gameObject.SetActive(false);
						}
                    }
                    break;
                // Full-upgrade preview of the selected robot. The card is filled first, and the
                // rank texts then come from UpdateRobotFullUpgradeInfo.
                case ePackType.FULL_UPGRADE:
                    {
						GameObject mcm = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/contextual_offers/fullupgrade_pack", null, typeof(GameObject)));
						mcm.transform.SetParent(m_transPackSection);
						mcm.transform.localPosition = Vector3.zero;

						Transform tranRobotCard = Utility.FindTransform(m_transPackSection, "robot_card");
                        UpdateOwnedRobotInfo(tranRobotCard);

                        UpdateRobotFullUpgradeInfo();                        
                    }
                    break;
                // Contents hold exactly one "name-league" entry, which is parsed by
                // UpdateRobotInfo.
                case ePackType.SINGLE_ROBOT:
                    {
						GameObject mcm = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/contextual_offers/singlerobot_pack", null, typeof(GameObject)));
						mcm.transform.SetParent(m_transPackSection);
						mcm.transform.localPosition = Vector3.zero;

						Transform tranRobotCard = Utility.FindTransform(m_transPackSection, "robot_card");
                        UpdateRobotInfo(tranRobotCard, ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents);
                    }
                    break;
                // Same as FULL_UPGRADE plus bonus gold. Contents hold the gold amount as text,
                // shown here with a "$" suffix and parsed with Convert.ToInt32 at purchase.
                case ePackType.FULL_UPGRADE_GOLD:
                    {
						GameObject mcm = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/contextual_offers/fullupgrade_gold_pack", null, typeof(GameObject)));
						mcm.transform.SetParent(m_transPackSection);
						mcm.transform.localPosition = Vector3.zero;

						Transform tranRobotCard = Utility.FindTransform(m_transPackSection, "robot_card");
                        UpdateOwnedRobotInfo(tranRobotCard);

                        UpdateRobotFullUpgradeInfo();

                        SpriteText txtGoldQty = Utility.FindTransform(m_transPackSection, "gold_quantity").GetComponent<SpriteText>();
                        txtGoldQty.Text = ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents + "$";
                    }
                    break;
				// Contents hold a store product id. The bonus label is chosen by testing which of
				// six product-id families the contents contain, in order from 1 to 6; the first
				// match wins, and no match leaves the label empty. The extra percentage shown is
				// m_iPackDisc.
				case ePackType.EXTRA_BONUS_IAP:
                    {
                        GameObject mcm = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/contextual_offers/extrabonus_pack", null, typeof(GameObject)));
                        mcm.transform.SetParent(m_transPackSection);
                        mcm.transform.localPosition = Vector3.zero;

						SpriteText txtGoldQtyOld = Utility.FindTransform(m_transPackSection, "gold_quantity_old").GetComponent<SpriteText>();
						SpriteText txtGoldQtyNew = Utility.FindTransform(m_transPackSection, "gold_quantity_new").GetComponent<SpriteText>();
                        SpriteText txtPrice = Utility.FindTransform(m_transIAPSection, "price_value").GetComponent<SpriteText>();

                        SpriteText txtCashDiscAmt = Utility.FindTransform(m_transPackSection, "bonus_text").GetComponent<SpriteText>();
                        txtCashDiscAmt.Text = string.Empty;
                        SpriteText txtExtraGoldCash = Utility.FindTransform(m_transPackSection, "extragold_text").GetComponent<SpriteText>();
                        txtExtraGoldCash.Text = ContextualOffersHandler.Instance.m_objCurrCInfo.m_iPackDisc + " %";

                        if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents.Contains("com.seldetro.rschampions.premiumcurrency1"))
                        {
                            txtCashDiscAmt.Text = GetValueText("CASH_1");
                        }
                        else if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents.Contains("com.seldetro.rschampions.premiumcurrency2"))
                        {
                            txtCashDiscAmt.Text = GetValueText("CASH_2");
                        }
                        else if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents.Contains("com.seldetro.rschampions.premiumcurrency3"))
                        {
                            txtCashDiscAmt.Text = GetValueText("CASH_3");
                        }
                        else if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents.Contains("com.seldetro.rschampions.premiumcurrency4"))
                        {
                            txtCashDiscAmt.Text = GetValueText("CASH_4");
                        }
                        else if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents.Contains("com.seldetro.rschampions.premiumcurrency5"))
                        {
                            txtCashDiscAmt.Text = GetValueText("CASH_5");
                        }
                        else if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents.Contains("com.seldetro.rschampions.premiumcurrency6"))
                        {
                            txtCashDiscAmt.Text = GetValueText("CASH_6");
                        }
						// Finds the cash entry whose in-app id contains the pack contents. Bonus
						// gold is the base quantity × discount / 100, truncated. For example, 500
						// at 20 % gives 100, shown as old "500" and new "600$". If several entries
						// match, the last one written wins.
						for(int i=0; i < m_InAppData.m_CashDataList.Count; i++)
						{
							if(m_InAppData.m_CashDataList[i].m_InappID.Contains(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents))
							{
								int nOriginalGold = (int)m_InAppData.m_CashDataList[i].m_iQuantity;
								int nBonusGold = (int)(nOriginalGold * ( ContextualOffersHandler.Instance.m_objCurrCInfo.m_iPackDisc/100.0f));
								txtGoldQtyOld.Text = nOriginalGold.ToString();
								txtGoldQtyNew.Text = (nOriginalGold + nBonusGold).ToString() + "$";
								
								// Shows the localised store price only when online and more than
								// two online prices are loaded. Otherwise it falls back to the
								// generic "buy_text" label.
								if(Utility.CheckInternetConnection ()  && SecureData.InAppData.Instance.m_OnlinePrice.Count > 2)
								{
									txtPrice.Text = SecureData.InAppData.Instance.getPrice(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents.Trim());
								}
								else
								{
									txtPrice.Text = GetValueText("buy_text");
								}
							}
						}

                    }
                    break;
                // A custom robot uses a single card. The legend prefab has left and right cards,
                // and both are filled from the same selected robot. Rank and stage texts then come
                // from UpdateRobotTransformInfo for both variants.
                case ePackType.TRANSFORM:
                    {
                        if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
                        {
							GameObject mcm = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/contextual_offers/byor_transform_pack", null, typeof(GameObject)));
							mcm.transform.SetParent(m_transPackSection);
							mcm.transform.localPosition = Vector3.zero;

							Transform tranRobotCard = Utility.FindTransform(m_transPackSection, "robot_card");
                            UpdateOwnedRobotInfo(tranRobotCard);
                        }

                        else
                        {
							GameObject mcm = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/contextual_offers/legend_transform_pack", null, typeof(GameObject)));
							mcm.transform.SetParent(m_transPackSection);
							mcm.transform.localPosition = Vector3.zero;

							Transform tranLeftRobotCard = Utility.FindTransform(m_transPackSection, "left_robot_card");
                            UpdateOwnedRobotInfo(tranLeftRobotCard);

							Transform tranRightRobotCard = Utility.FindTransform(m_transPackSection, "right_robot_card");
                            UpdateOwnedRobotInfo(tranRightRobotCard);
                        }

                        UpdateRobotTransformInfo();
                    }
                    break;
                // Contents are ';'-separated parts, each "robot-part-league" with an optional
                // fourth "-element" field. Enum.Parse throws for any unknown part, league or
                // element name. Tiles are spaced 0.25 apart when there are more than 4 parts, and
                // 0.75 otherwise.
                case ePackType.MULTIPLE_PARTS:
                    {
						GameObject mcm = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/contextual_offers/multipleparts_pack", null, typeof(GameObject)));
						mcm.transform.SetParent(m_transPackSection);
						mcm.transform.localPosition = Vector3.zero;

                        string[] strParts = Globals.Split(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents, ';');

						UIScrollList scrollParts = mcm.transform.Find("parts_scroll").GetComponent<UIScrollList>();

                        scrollParts.itemSpacing = (strParts.Length > 4) ? 0.25f : 0.75f;

                        for (int i = 0; i < strParts.Length; i++)
                        {
                            string[] strPartInfo = Globals.Split(strParts[i], '-');
                            eBodyPartType ePart = (eBodyPartType)System.Enum.Parse(typeof(eBodyPartType), strPartInfo[1].ToUpper());
                            eLeague eLeag = (eLeague)System.Enum.Parse(typeof(eLeague), strPartInfo[2].ToUpper());
                            eElement eElem = eElement.NONE;
                            if (strPartInfo.Length > 3)
                                eElem = (eElement)System.Enum.Parse(typeof(eElement), strPartInfo[3].ToUpper());
                            // The tile shows catalogue data for the part, not an owned part,
                            // because the player does not own it yet.
                            CPart partInfo = CRobotsInfo.Instance.GetPartInfo(strPartInfo[0], ePart, eLeag);

                            GameObject contextualPartsContainer = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/contextual_offers/parts_container", null, typeof(GameObject)));
                            UpdatePartsInfo(contextualPartsContainer, partInfo, eElem);

                            scrollParts.AddItem(contextualPartsContainer);
                        }
						
                        // The viewable width grows with the item count: 3 parts give (4.315 +
                        // 0.75) × 3 = 15.195, and 5 parts give (4.315 + 0.25) × 5 = 22.825. The
                        // camera and item positions are refreshed only after the new area is set
                        // so the layout uses it.
                        float viewableAreaWidth = (4.315f + scrollParts.itemSpacing) * scrollParts.Count;
                        float viewableAreaHeight = 5.825f;
                        scrollParts.viewableArea = new Vector2(viewableAreaWidth, viewableAreaHeight);
						scrollParts.UpdateCamera();
                        scrollParts.RepositionItems();
                    }
                    break;                    
            }

            // The balance line matches the cost currency. For IAP-priced offers it is cleared,
            // since no in-game balance is spent.
            if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType == eCostType.GOLD)
                m_txtBalCash.Text = GetValueText("youhave_text") + " $" + SecureData.UserData.Instance.Balance.Cash;
            else if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType == eCostType.SILVER)
                m_txtBalCash.Text = GetValueText("youhave_text") + " " + Globals.SILVER_SYMBOL + SecureData.UserData.Instance.Balance.Coins;
            else
                m_txtBalCash.Text = string.Empty;

            if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.LIMITED_TIME)
            {
                m_txtDealTimer.gameObject.SetActive(true);
                m_LimitedTimeOfferText.gameObject.SetActive(true);
                m_OneTimeOfferText.gameObject.SetActive(false);
            }
            else
            {
                m_txtDealTimer.gameObject.SetActive(false);
                m_LimitedTimeOfferText.gameObject.SetActive(false);
                m_OneTimeOfferText.gameObject.SetActive(true);
            }

            // Whole seconds left on a limited-time deal, truncated. It stays 0 for one-time deals.
            // The value is appended to the offer key in the analytics payload.
            long totalSeconds = 0;
            if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.LIMITED_TIME)
            {
                TimeSpan ts = TimeSpan.Zero;
                ts = DateTime.FromBinary(ContextualOffersHandler.Instance.m_objCurrCInfo.m_lTime) - Globals.GetDateTime();
                totalSeconds = (long) ts.TotalSeconds;
            }

            // The payload is
            // "<key>_<seconds>;placement;packType;contents;primaryCondition;primaryParam;secondaryCondition;secondaryParam;costType",
            // using the enum names for the enum fields.
            StringBuilder offer = new StringBuilder();
            offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sCOfferKey + "_" + totalSeconds);
            offer.Append(";");
            offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePlacement);
            offer.Append(";");
            offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType);
            offer.Append(";");
            offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents);
            offer.Append(";");
            offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePrimaryCondition);
            offer.Append(";");
            offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPrimaryParam);
            offer.Append(";");
            offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_eSecondaryCondition);
            offer.Append(";");
            offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sSecondaryParam);
            offer.Append(";");
            offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType);

            // The event name follows the deal type, and the payload is prefixed with "Pop_Up;".
            // The remaining three event fields are left empty for impressions.
            if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.ONE_TIME)
                RalletecMobileAnalyticsManager.getInstance().SendEvent("One_Time_Offer", "Pop_Up;" + offer, string.Empty, string.Empty, string.Empty);
            else
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Limited_Time_Offer", "Pop_Up;" + offer, string.Empty, string.Empty, string.Empty);
        }
	}

	/// <summary>
	/// Only deactivates the popup. The instantiated pack prefab stays under m_transPackSection
	/// until the next UpdateScreen clears it.
	/// </summary>
	public void HideScreen() 
	{
		transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hardware back asks the same discard question as the close button, without the tap sound.
	/// </summary>
	public void HandleBackKey()
	{
        ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("contextual_offer_discard"), null, HandleOfferClosePopup);
    }

    /// <summary>
    /// Points the store at the cash selector, then opens the store through the main or tag
    /// controller. With only the in-app controller present, it just hides this popup.
    /// </summary>
    private void CallbackVisitStoreBtnClicked(IUIObject obj)
    {
        Globals.gInAppScreen = eInAppScreen.cash_selector;

        if (m_objMainControllerHandle != null)
        {
            m_objMainControllerHandle.OpenStore();
        }
		else if (m_objIAPUIController != null)
        {
            m_objIAPUIController.HideCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
        }
        else
        {
            m_objTagUIControlerHandle.OpenStore();
        }      
    }
    public void OnCloseButtonClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("contextual_offer_discard"), null, HandleOfferClosePopup);
    }
    /// <summary>
    /// Dispatches on the pressed button's object name. Names other than "yes_button" and
    /// "no_button" are ignored.
    /// </summary>
    void HandleOfferClosePopup(IUIObject obj)
    {
        switch (obj.name)
        {
            case "yes_button":
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
                // Discarding a limited-time deal only refreshes the controller's user-data display
                // and leaves the offer stored, since it can still expire on its own. Discarding a
                // one-time deal writes the offer data to prefs.
                if (ContextualOffersHandler.Instance.m_objCurrCInfo != null)
                {
                    if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.LIMITED_TIME)
                    {
                        if (m_objMainControllerHandle != null)
                        {
                            m_objMainControllerHandle.UpdateUserDataOnScreen();
                        }
                        else if (m_objIAPUIController != null)
                        {
                            m_objIAPUIController.UpdateUserDataOnScreen();
                        }
                        else
                        {
                            m_objTagUIControlerHandle.UpdateUserDataOnScreen();
                        }
                    }
                    else
                    {
                        ContextualOffersHandler.Instance.UpdateOfferDataInPrefs();
                    }
                }

                // The pack prefab is destroyed before the popup is hidden, so a later ShowScreen
                // starts from an empty pack section.
                if (m_transPackSection.GetChild(0) != null)
                {
                    GameObject.DestroyImmediate(m_transPackSection.GetChild(0).gameObject);
                }

                if (m_objMainControllerHandle != null)
                {
                    m_objMainControllerHandle.HideCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
                }
				else if (m_objIAPUIController != null)
                {
                    m_objIAPUIController.HideCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
                }
                else
                {
                    m_objTagUIControlerHandle.HideCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
                }
                ClosePopUpMessage();
                break;
            // "No" keeps the offer open and only dismisses the confirmation.
            case "no_button":
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                ClosePopUpMessage();
                break;
        }
    }

	/// <summary>
	/// Clears the global duplicate flag once the player acknowledges the duplicate-robot notice, so
	/// it does not carry into the next purchase.
	/// </summary>
	public void CallbackOKpopup(IUIObject obj)
	{
		Globals.bIsRobotDuplicated = false;
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		ClosePopUpMessage();	
	}

	/// <summary>
	/// Buys the current offer. If the player can pay, the contents are granted by pack type. For
	/// non-IAP packs the player is then charged, analytics are sent, offer state is saved, and the
	/// popup is closed. Otherwise the shortfall is routed to a mini store or to a get-more prompt.
	/// </summary>
	private void CallbackGetNowBtnClicked(IUIObject obj)
    {
        if (ContextualOffersHandler.Instance.m_objCurrCInfo != null)
        {
            // Same truncated discount formula as the displayed price. For example, 250 at 15 %
            // costs 212.
            int actualCost = (int)(ContextualOffersHandler.Instance.m_objCurrCInfo.m_iPackOriginalCost - (ContextualOffersHandler.Instance.m_objCurrCInfo.m_iPackOriginalCost * ContextualOffersHandler.Instance.m_objCurrCInfo.m_iPackDisc) / 100.0f);

            // Payable when a gold cost is covered by Cash, when a silver cost is covered by Coins,
            // or whenever the cost type is IAP, because && binds tighter than ||, so the IAP test
            // stands alone and the balance is not checked.
            if ((ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType == eCostType.GOLD && SecureData.UserData.Instance.Balance.Cash >= actualCost) || (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType == eCostType.SILVER && SecureData.UserData.Instance.Balance.Coins >= actualCost || ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType == eCostType.IAP))
            {
                switch (ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType)
                {
                    // Every non-empty '_' entry is granted. An owned robot is upgraded through
                    // duplication to the listed league, and an unowned one is added at that
                    // league. Owned checks and upgrades use the trimmed lower-case name, while
                    // AddRobotInOwnedList gets the trimmed name with its original case.
                    case ePackType.MULTIPLE_ROBOTS:
                        {
                            string[] contents = ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents.Split('_');
                            int nNoOfRobotsDuplicated = 0;
                            for (int i = 0; i < contents.Length; i++ )
                            {
                                if (String.IsNullOrEmpty(contents[i]) == false)
                                {
                                    string[] robotInfo = contents[i].Split('-');
                                    eLeague eRobotLeague = (eLeague)System.Enum.Parse(typeof(eLeague), robotInfo[1].ToUpper());

                                    if (COwnedRobotsInfo.Instance.IsRobotOwned(robotInfo[0].Trim().ToLower()) == true)
                                    {
                                        nNoOfRobotsDuplicated++;
                                        COwnedRobotsInfo.Instance.UpgradeRobotDuplicationToStage(robotInfo[0].Trim().ToLower(), eRobotLeague, eRobotPurchaseType.GOLD);
                                    }
                                    else
                                    {
                                        COwnedRobotsInfo.Instance.AddRobotInOwnedList(robotInfo[0].Trim(), eRobotLeague);
                                    }
                                }
                            }
                            // The multi-robot duplicate notice needs both the global duplicate
                            // flag and more than one duplicate in this pack. This class reads the
                            // flag but only ever resets it, in CallbackOKpopup.
                            if (Globals.bIsRobotDuplicated && nNoOfRobotsDuplicated > 1)
                            {
                                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("dup_multiple_robot_header_text"), GetValueText("dup_multiple_robot_desc_text"), null, CallbackOKpopup);
                            }
                        }
                        break;
                    // A custom robot is fully upgraded part by part over its six slots, using each
                    // slot's part id and owned index. A legend robot is upgraded as a whole.
                    case ePackType.FULL_UPGRADE:
                        {
                            if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
                            {
                                for (int i = 0; i < 6; i++)
                                {
                                    COwnedPartsInfo.Instance.FullUpgradePart(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i],
                                        (eBodyPartType)i, SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]);
                                }
                            }
                            else
                            {
                                COwnedRobotsInfo.Instance.FullUpgradeRobot(SecureData.UserData.Instance.SelectedRobot.RobotName);
                            }
                        }
                        break;
                    case ePackType.SINGLE_ROBOT:
                        {
                            // Contents are "name-league", lower-cased before splitting. The robot
                            // also becomes LegendRobotSelectionScreen.LastEquippedLegendRobot.
                            string[] city = ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents.Trim().ToLower().Split('-');
                            eLeague eRobotLeague = (eLeague)System.Enum.Parse(typeof(eLeague), city[1].ToUpper());
                            LegendRobotSelectionScreen.LastEquippedLegendRobot = city[0];

                            if (COwnedRobotsInfo.Instance.IsRobotOwned(city[0].Trim().ToLower()) == true)
                            {
                                COwnedRobotsInfo.Instance.UpgradeRobotDuplicationToStage(city[0].Trim().ToLower(), eRobotLeague, eRobotPurchaseType.GOLD);
                            }
                            else
                            {
                                COwnedRobotsInfo.Instance.AddRobotInOwnedList(city[0].Trim().ToLower(), eRobotLeague);
                            }

                            // The single-robot duplicate notice goes through the first non-null
                            // controller; if none is present, nothing is shown.
                            if (Globals.bIsRobotDuplicated)
                            {
                                if (m_objMainControllerHandle != null)
                                {
                                    m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
                                }
                                else if (m_objIAPUIController != null)
                                {
                                    m_objIAPUIController.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
                                }
                                else if (m_objTagUIControlerHandle != null)
                                {
                                    m_objTagUIControlerHandle.ShowCustomPopUp(ePopupType.ROBOT_DUPLICATION_POPUP);
                                }
                            }
                        }
                        break;
                    case ePackType.FULL_UPGRADE_GOLD:
                        {
                            // Parsed before anything is granted, so a non-numeric amount throws
                            // FormatException before the upgrade runs. The gold is added after the
                            // upgrade.
                            int nExtraGold = Convert.ToInt32(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents);
                            if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
                            {
                                for (int i = 0; i < 6; i++)
                                {
                                    COwnedPartsInfo.Instance.FullUpgradePart(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i],
                                        (eBodyPartType)i, SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]);
                                }
                            }
                            else
                            {
                                COwnedRobotsInfo.Instance.FullUpgradeRobot(SecureData.UserData.Instance.SelectedRobot.RobotName);
                            }
                            SecureData.UserData.Instance.Balance.AddCash(nExtraGold);

                            // This "Source" event reports gold gained, with currency code "3", the
                            // bonus amount and the cash balance after the bonus was added.
                            if (Globals.gRGAEnable)
                            {
                                long totalSeconds = 0;
                                if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.LIMITED_TIME)
                                {
                                    TimeSpan ts = TimeSpan.Zero;
                                    ts = DateTime.FromBinary(ContextualOffersHandler.Instance.m_objCurrCInfo.m_lTime) - Globals.GetDateTime();
                                    totalSeconds = (long)ts.TotalSeconds;
                                }

                                StringBuilder offer = new StringBuilder();
                                offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sCOfferKey + "_" + totalSeconds);
                                offer.Append(";");
                                offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePlacement);
                                offer.Append(";");
                                offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType);
                                offer.Append(";");
                                offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents);
                                offer.Append(";");
                                offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePrimaryCondition);
                                offer.Append(";");
                                offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPrimaryParam);
                                offer.Append(";");
                                offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_eSecondaryCondition);
                                offer.Append(";");
                                offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sSecondaryParam);
                                offer.Append(";");
                                offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType);
                                offer.Append(";");
                                offer.Append("Source");

                                if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.ONE_TIME)
                                    RalletecMobileAnalyticsManager.getInstance().SendEvent("One_Time_Offer", "Buy;" + offer, "3", nExtraGold.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
                                else
                                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Limited_Time_Offer", "Buy;" + offer, "3", nExtraGold.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
                            }
                        }
                        break;
                    // Only starts the store purchase. The charge-and-close block below skips this
                    // pack type, so the popup stays open here.
                    case ePackType.EXTRA_BONUS_IAP:
                        {
                            IAPPurchase(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents);
                        }
                        break;
                    // A custom robot's parts are each transformed with element NONE. When the 3D
                    // custom robot exists, each slot's new league and element are read back from
                    // the owned part and its model is swapped so the scene matches the data.
                    case ePackType.TRANSFORM:
                        {
                            if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
                            {
                                for (int i = 0; i < 6; i++)
                                {
                                    COwnedPartsInfo.Instance.TransformPart(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i],
                                        (eBodyPartType)i, SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i], eElement.NONE);

                                    //Replace part
                                    if (MainController.m_objCustomRobot != null)
                                    {
                                        COwnedPart op = COwnedPartsInfo.Instance.GetPartInfo(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i],
                                            (eBodyPartType)i, SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]);

                                        eLeague newLeague = (op.m_lOwnedPartUpgradesInfo[SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]].m_eCurrLeague);
                                        eElement newElement = (op.m_lOwnedPartUpgradesInfo[SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]].m_eElement);

                                        MainController.m_objCustomRobot.ChangeRobotPart((eBodyPartType)i, SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i], newLeague, newElement, Globals.gDisableEvents);
                                    }
                                }
                            }
                            else
                            {
                                COwnedRobotsInfo.Instance.TransformRobot(SecureData.UserData.Instance.SelectedRobot.RobotName);
                            }
                        }
                        break;
                    // Adds every listed part, using the same "robot-part-league[-element]" format
                    // as the preview, and saves the parts to prefs once after the loop.
                    case ePackType.MULTIPLE_PARTS:
                        {
                            string[] strParts = Globals.Split(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents, ';');

                            for (int i = 0; i < strParts.Length; i++)
                            {
                                string[] strPartInfo = Globals.Split(strParts[i], '-');
                                eBodyPartType ePart = (eBodyPartType)System.Enum.Parse(typeof(eBodyPartType), strPartInfo[1].ToUpper());
                                eLeague eLeag = (eLeague)System.Enum.Parse(typeof(eLeague), strPartInfo[2].ToUpper());
                                eElement eElem = eElement.NONE;
                                if (strPartInfo.Length > 3)
                                    eElem = (eElement)System.Enum.Parse(typeof(eElement), strPartInfo[3].ToUpper());
                                COwnedPartsInfo.Instance.AddPartInOwnedList(strPartInfo[0], ePart, eLeag, eElem);
                            }
                            COwnedPartsInfo.Instance.SaveDataToPrefs();
                        }
                        break;
                }

				// Runs for every pack type except EXTRA_BONUS_IAP. Charging, saving and closing
				// happen here only after the grant above has finished.
				if(ContextualOffersHandler.Instance.m_objCurrCInfo != null && ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType != ePackType.EXTRA_BONUS_IAP)
				{
	                if (Globals.gRGAEnable)
	                {
	                    long totalSeconds = 0;
	                    if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.LIMITED_TIME)
	                    {
	                        TimeSpan ts = TimeSpan.Zero;
	                        ts = DateTime.FromBinary(ContextualOffersHandler.Instance.m_objCurrCInfo.m_lTime) - Globals.GetDateTime();
	                        totalSeconds = (long)ts.TotalSeconds;
	                    }

	                    // This "Sink" event is sent before the cost is subtracted below, so the
	                    // balance it reports is the amount held before this purchase. Gold uses
	                    // currency code "3" and silver uses "1".
	                    StringBuilder offer = new StringBuilder();
	                    offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sCOfferKey + "_" + totalSeconds);
	                    offer.Append(";");
	                    offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePlacement);
	                    offer.Append(";");
	                    offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType);
	                    offer.Append(";");
	                    offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPackContents);
	                    offer.Append(";");
	                    offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePrimaryCondition);
	                    offer.Append(";");
	                    offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sPrimaryParam);
	                    offer.Append(";");
	                    offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_eSecondaryCondition);
	                    offer.Append(";");
	                    offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_sSecondaryParam);
	                    offer.Append(";");
	                    offer.Append(ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType);
	                    offer.Append(";");
	                    offer.Append("Sink");

	                    if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType == eCostType.GOLD)
	                    {
	                        if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.ONE_TIME)
	                            RalletecMobileAnalyticsManager.getInstance().SendEvent("One_Time_Offer", "Buy;" + offer, "3", actualCost.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
	                        else
	                            RalletecMobileAnalyticsManager.getInstance().SendEvent("Limited_Time_Offer", "Buy;" + offer, "3", actualCost.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
	                    }
	                    else if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType == eCostType.SILVER)
	                    {
	                        if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eDealType == eDealType.ONE_TIME)
	                            RalletecMobileAnalyticsManager.getInstance().SendEvent("One_Time_Offer", "Buy;" + offer, "1", actualCost.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
	                        else
	                            RalletecMobileAnalyticsManager.getInstance().SendEvent("Limited_Time_Offer", "Buy;" + offer, "1", actualCost.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
	                    }
	                }

	                // True only for the two full-upgrade packs. It triggers the ability popup
	                // after the offer popup has been hidden.
	                bool bRefreshScreen = (ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType == ePackType.FULL_UPGRADE || ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType == ePackType.FULL_UPGRADE_GOLD) ? true : false;

	                // IAP-priced offers fall through both branches, so nothing is subtracted for
	                // them here.
	                if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType == eCostType.GOLD)
	                {
	                    SecureData.UserData.Instance.Balance.SubtractCash(actualCost);
	                }
	                else if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType == eCostType.SILVER)
	                {
	                    SecureData.UserData.Instance.Balance.SubtractCoins(actualCost);
	                    if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
	                    {
	                        // Reports a silver spend to the external conversion tracker: −1 for
	                        // one contextual offer and −actualCost for the coins spent.
	                        Dictionary<string, long> _data = new Dictionary<string, long>();
	                        _data.Add("CONTEXTUAL_OFFER", -1);
	                        _data.Add("SILVER_COINS_SINK", -actualCost);
	                        RGGameOfWhalesManager.Converting("CONTEXTUAL_OFFER", _data);
	                    }
	                }
	                // Offer state is written to prefs after the charge and before the popup
	                // closes.
	                ContextualOffersHandler.Instance.UpdateOfferDataInPrefs();

	                if (m_transPackSection.GetChild(0) != null)
	                {
	                    GameObject.DestroyImmediate(m_transPackSection.GetChild(0).gameObject);
	                }

	                // Main-scene path. It hides the popup, recomputes the selected robot's APS so
	                // upgrades are reflected, refreshes the balances, and refreshes the upgrade or
	                // legend-selection screen when that screen is current.
	                if (m_objMainControllerHandle != null)
	                {
	                    m_objMainControllerHandle.HideCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
	                    SecureData.UserData.Instance.SelectedRobot.UpdateAps();
	                    m_objMainControllerHandle.UpdateUserDataOnScreen();
	                    if (m_objMainControllerHandle.CurrentScreenName == "upgrade_internal_parts_new")
	                    {
	                        m_objMainControllerHandle.obj_NewUpgradeScreen.RefreshScreen();
	                    }
	                    else if (m_objMainControllerHandle.CurrentScreenName == "LegendRobotSelectionScreen")
	                    {
	                        m_objMainControllerHandle.obj_LegendRobotSelScreen.RefreshScreenElements();
	                    }
	                }
					else if (m_objIAPUIController != null)
	                {
	                    m_objIAPUIController.HideCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
	                    m_objIAPUIController.UpdateUserDataOnScreen();
	                }
	                else
	                {
	                    m_objTagUIControlerHandle.HideCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
	                    SecureData.UserData.Instance.SelectedRobot.UpdateAps();
	                    m_objTagUIControlerHandle.UpdateUserDataOnScreen();
	                    if (m_objTagUIControlerHandle.sCurrentScreen == "TagRosterScreen")
	                    {
	                        m_objTagUIControlerHandle.m_objTagRosterScreen.GetOffers(); 
	                        m_objTagUIControlerHandle.m_objTagRosterScreen.GetQuests();
	                        m_objTagUIControlerHandle.m_objTagRosterScreen.RefreshLists();
	                        m_objTagUIControlerHandle.m_objTagRosterScreen.Initialise();
	                    }
	                }
                    // Shown after the popup has been hidden, so the ability notice appears on its
                    // own.
                    if (bRefreshScreen)
                    {
                        DisplaySynergyPopup();
                    }
				}
            }
            else
            {
                // Shortfall is the cost minus the balance. For example, a cost of 212 with 150
                // cash gives 62. If the mini store can cover that amount it is opened and the
                // static flag is set; otherwise a yes/no prompt offers the full store.
                if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType == eCostType.GOLD)
                {
                    int _amout = actualCost - (int)SecureData.UserData.Instance.Balance.Cash;
                    if (CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, _amout))
                    {
                        if (m_objMainControllerHandle != null)
                        {
                            m_objMainControllerHandle.SetMinistoreData(eStoreType.CASH, _amout, "ContextualOfferPopup", ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType.ToString());
                            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
                        }
                        else if (m_objIAPUIController != null)
                        {
                            // With only the in-app controller present, the popup is just hidden,
                            // yet bIsMinistoreVisibleOnOfferPopup is still set to true below.
                            m_objIAPUIController.HideCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
                        }
                        else
                        {
                            m_objTagUIControlerHandle.SetMinistoreData(eStoreType.CASH, _amout, "ContextualOfferPopup", ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType.ToString());
                            m_objTagUIControlerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
                        }
                        bIsMinistoreVisibleOnOfferPopup = true;
                    }
                    else
                    {
                        ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("insufficientcash_text"), null, GetMoreCash);
                    }
                }
                else if (ContextualOffersHandler.Instance.m_objCurrCInfo.m_eCostType == eCostType.SILVER)
                {
                    // Same flow as the gold branch, using coins, the coin mini store and the coin
                    // prompt.
                    int _amout = actualCost - (int)SecureData.UserData.Instance.Balance.Coins;
                    if (CMinistoreInfo.Instance.CanShowMinistore(eStoreType.COIN, _amout))
                    {
                        if (m_objMainControllerHandle != null)
                        {
                            m_objMainControllerHandle.SetMinistoreData(eStoreType.COIN, _amout, "ContextualOfferPopup", ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType.ToString());
                            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
                        }
                        else if (m_objIAPUIController != null)
                        {
                            m_objIAPUIController.HideCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
                        }
                        else
                        {
                            m_objTagUIControlerHandle.SetMinistoreData(eStoreType.COIN, _amout, "ContextualOfferPopup", ContextualOffersHandler.Instance.m_objCurrCInfo.m_ePackType.ToString());
                            m_objTagUIControlerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
                        }
                        bIsMinistoreVisibleOnOfferPopup = true;
                    }
                    else
                    {
                        ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("insufficientcoins_text"), null, GetMoreCoins);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A custom robot gets a fixed completion message. A legend robot first has its ability and
    /// ability values reloaded from the catalogue entry for its current league, and these must be
    /// set before GetLegendAbilityText reads them.
    /// </summary>
    private void DisplaySynergyPopup()
    {
        if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
        {
            //byor
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,
               GetValueText("full_upgrade_achieved_byor_title_text"),
               GetValueText("full_upgrade_achieved_byor_subtitle_text"),
               null,
               (_obj) =>
               {
                   BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                   ClosePopUpMessage();
               });
        }
        else
        {
            //legend
            CRobot _RobotInfo = CRobotsInfo.Instance.GetRobotInfo(SecureData.UserData.Instance.SelectedRobot.RobotName, COwnedRobotsInfo.Instance.GetOwnedRobotInfo(SecureData.UserData.Instance.SelectedRobot.RobotName).m_eCurrLeague);
            SecureData.UserData.Instance.SelectedRobot.RobotAbility = _RobotInfo.m_eAbility;
            SecureData.UserData.Instance.SelectedRobot.m_RobotAbilityValues.LoadValues(_RobotInfo.m_AbilityValue, _RobotInfo.m_eAbility);
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,
               GetValueText("full_upgrade_achieved_legend_title_text"),
               Globals.GetLegendAbilityText(SecureData.UserData.Instance.SelectedRobot.RobotAbility, SecureData.UserData.Instance.SelectedRobot.m_RobotAbilityValues),
               null,
               (_obj) =>
               {
                   BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                   ClosePopUpMessage();
               });
        }
    }

    /// <summary>
    /// "Yes" closes the prompt, points the store at the cash selector and opens it through the main
    /// controller, or else the tag controller. There is no in-app controller branch here.
    /// </summary>
    void GetMoreCash(IUIObject obj)
    {
        switch (obj.name)
        {
            case "yes_button":
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
                ClosePopUpMessage();
                Globals.gInAppScreen = eInAppScreen.cash_selector;
                if (m_objMainControllerHandle != null)
                {
                    m_objMainControllerHandle.OpenStore();
                }
                else
                {
                    m_objTagUIControlerHandle.OpenStore();
                }
                break;
            case "no_button":
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                ClosePopUpMessage();
                break;
        }
    }

    /// <summary>
    /// Same as GetMoreCash but opens the coin selector.
    /// </summary>
    void GetMoreCoins(IUIObject obj)
    {
        switch (obj.name)
        {
            case "yes_button":
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
                ClosePopUpMessage();
                Globals.gInAppScreen = eInAppScreen.coin_selector;
                if (m_objMainControllerHandle != null)
                {
                    m_objMainControllerHandle.OpenStore();
                }
                else
                {
                    m_objTagUIControlerHandle.OpenStore();
                }
                break;
            case "no_button":
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                ClosePopUpMessage();
                break;
        }
    }
    /// <summary>
    /// Starts a store purchase for one unit of the given product. Without an internet connection it
    /// shows a notice and returns before anything else happens.
    /// </summary>
    private void IAPPurchase(string IAP_PRODUCT_ID)
    {
        Debug.LogError(">>>>>>>>>>>>> IAP_PRODUCT_ID : " + IAP_PRODUCT_ID); 

		if (Utility.CheckInternetConnection() == false) 
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, CallBackOK);
            return;
		}
		// The purchase listener is found by GameObject name, and it must be present or
		// GetComponent throws.
		InappPurchaseListener InappListener = GameObject.Find("inapp_purchase_listener").GetComponent<InappPurchaseListener>();

        if (Globals.IsBillingAvailable == false)
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchase_not_supported"), null, CallBackOK);   //show the popup that the user cannot purchase from this device
        }
		
		// The listener is pointed at the main controller when present, or else the tag controller,
		// matching the controller that makes the BuyProduct request below.
		if (m_objMainControllerHandle != null)
		{
            InappListener.SetMainControllerPtr(m_objMainControllerHandle);
		}
		else
		{
            InappListener.SetTagControllerPtr(m_objTagUIControlerHandle);
		}

        string[] inputIAP = new string[] { IAP_PRODUCT_ID };

        Globals.silentInAppRequest = false;
		
		// The id is written to Globals.inappToBuyFromMenu, then copied and cleared before the
		// purchase request. An empty id therefore makes no request.
		Globals.inappToBuyFromMenu = IAP_PRODUCT_ID;

		if (!String.IsNullOrEmpty(Globals.inappToBuyFromMenu))
		{
			string inappTobuyFromMenu = Globals.inappToBuyFromMenu;
			
			Globals.inappToBuyFromMenu = String.Empty;
			
			if (m_objMainControllerHandle != null)
            {
				m_objMainControllerHandle.m_InappPurchase.BuyProduct(inappTobuyFromMenu, 1);
            }
			else
            {
				m_objTagUIControlerHandle.m_InappPurchase.BuyProduct(inappTobuyFromMenu, 1);
            }
        }
    }
    private void CallBackOK(IUIObject obj)
    {
        ClosePopUpMessage();
    }
}
