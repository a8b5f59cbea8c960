/*
 * Runs the robot-building parts screen. The player browses catalogue (store) or inventory (owned)
 * parts, filtered by body part and by metal league or element, previews each choice on a shared 3D
 * robot, buys parts with coins or cash, and equips owned copies. Pending choices are kept per body
 * slot in MainController.m_objTempCustomRobotData, and the saved build is kept in
 * m_objCustomRobotData. An empty slot name means no pending change, and index -1 marks an unbought
 * store preview. League and element taps slide buttons, and OnAnimOver rebuilds the visible list
 * after the counted animations end. Globals.CurrTutorialState decides which controls respond
 * during the parts tutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

/// <summary>
/// Uses the popup helpers of PopupMessageScreen and exposes the IScreen entry points ShowScreen,
/// HideScreen and HandleBackKey alongside the Unity callbacks. Several selection fields are static.
/// The last tab, part type, league and element therefore survive the object being hidden and shown
/// again, until DestroyScreenElements or the default branch of UpdateScreen resets them.
/// </summary>
public class NewPartsSelectionScreen : PopupMessageScreen, IScreen
{
	#region Variables

	/// <summary>
	/// Static, and ShowScreen overwrites it only with a non-zero argument. A later ShowScreen(0, 0)
	/// keeps the earlier values, which GetIndex and GetSubIndex keep returning.
	/// </summary>
	private static int m_iIndex = 0;
	private static int m_iSubIndex = 0;

	/// <summary>
	/// Looked up by GameObject name in GetAllHandler only while still null. Update, the popups, the
	/// move and fade systems, the camera and screen navigation all go through it, so Update throws
	/// if this was never set.
	/// </summary>
	private MainController m_objMainControllerHandle = null;

	/// <summary>
	/// Header texts filled by UpdateCustomRobotInfo. The projected rank and the arrow become
	/// visible only when the previewed build has a different rank from the saved one.
	/// </summary>
	private SpriteText m_txtRobotName = null;
	private SpriteText m_txtRobotRank = null;
	private SpriteText m_txtProjectedRank = null;
	private UIButton m_incremented_arrow = null;

	// Inventory
	private Transform m_transInventorySection = null;
	/// <summary>
	/// Both tab buttons report to CallbackSectionSelected. It tells them apart only by GameObject
	/// name, so the two objects must keep distinct names.
	/// </summary>
	private UIRadioBtn m_btnStore = null;
	private UIRadioBtn m_btnOwned = null;
	private Transform m_transOwnedBadge = null;
	/// <summary>
	/// Public static flag for the badge on the owned tab. ShowScreen and every Update copy it onto
	/// the badge, and opening the owned tab clears it, so other code can raise it while this screen
	/// is showing.
	/// </summary>
	public static bool bShowOwnedBadge = false;

	// Parts
	private UIScrollList m_scrollStoreParts = null;
	/// <summary>
	/// The store and owned lists share one scroll section. Only the list that matches
	/// eSelectedSection is meant to be active at a time.
	/// </summary>
	private UIScrollList m_scrollOwnedParts = null;
	private Transform m_transPartsSection = null;
	private Transform m_transScrollSection = null;
	private Transform m_transPartTypeSection = null;
	/// <summary>
	/// The six part-type buttons share CallbackPartTypeSelected. GetBodyPartType maps their object
	/// names back to eBodyPartType values.
	/// </summary>
	private UIRadioBtn m_btnHead = null;
	private UIRadioBtn m_btnTorso = null;
	private UIRadioBtn m_btnRightHand = null;
	private UIRadioBtn m_btnLeftHand = null;
	private UIRadioBtn m_btnRightLeg = null;
	private UIRadioBtn m_btnLeftLeg = null;
	/// <summary>
	/// Call-to-action children of the head and torso buttons. AnimateCTA pulses them during the
	/// tutorial's select-head and select-torso steps.
	/// </summary>
	private UIButton m_btnHeadCta = null;
	private UIButton m_btnTorsoCta = null;
	private SpriteText m_txtNoPartsOwned = null;

	/// <summary>
	/// The inventory tab on show: STORE lists catalogue parts for sale, OWNED lists inventory
	/// copies.
	/// </summary>
	private enum eScreenSection
	{
		STORE = 0,
		OWNED
	};

	/// <summary>
	/// The current filter. eSelectedLeague is ELEMENTAL while the elemental category is active, and
	/// eSelectedElement then names the element; in metal leagues eSelectedElement is NONE. The
	/// reset value in each case is HEAD, BRONZE, STORE and NONE.
	/// </summary>
	private static eScreenSection eSelectedSection = eScreenSection.STORE;
	private static eBodyPartType eSelectedPartType = eBodyPartType.HEAD;
	private static eLeague eSelectedLeague = eLeague.BRONZE;
	private static eElement eSelectedElement = eElement.NONE;

	// league
	private Transform m_transLeagueSection = null;
	/// <summary>
	/// The category toggle: state 0 shows the metal section and any other state shows the elemental
	/// section. GetLegue also maps this button's name to eLeague.ELEMENTAL.
	/// </summary>
	private UIStateToggleBtn m_btnPartCat = null;
	private Transform m_transMetalSection = null; // sub-block for metal league
	/// <summary>
	/// Each league button carries an AnimateMe component. MoveToStart and MoveToEnd slide it
	/// between its start and end markers.
	/// </summary>
	private UIRadioBtn m_btnBronze = null;
	private UIRadioBtn m_btnSilver = null;
	private UIRadioBtn m_btnGold = null;
	private UIRadioBtn m_btnPlatinum = null;
	private Transform m_transElementalSection = null; // sub-block for elemental leagues
	/// <summary>
	/// The element buttons slide in the same way. They are positioned through the same index
	/// lookups as the league buttons, using the element's integer value.
	/// </summary>
	private UIRadioBtn m_btnFire = null;
	private UIRadioBtn m_btnIce = null;
	private UIRadioBtn m_btnElectric = null;
	private UIRadioBtn m_btnDarkMatter = null;

	/// <summary>
	/// Only the localPosition of these markers is read. GetStartTransform and GetEndTransform pick
	/// one of the four metal pairs by index 0 to 3.
	/// </summary>
	private Transform m_transBronzeStartPos = null;
	private Transform m_transSilverStartPos = null;
	private Transform m_transGoldStartPos = null;
	private Transform m_transPlatinumStartPos = null;
	private Transform m_transElementalStartPos = null;
	private Transform m_transBronzeEndPos = null;
	private Transform m_transSilverEndPos = null;
	private Transform m_transGoldEndPos = null;
	private Transform m_transPlatinumEndPos = null;
	private Transform m_transElementalEndPos = null;

	// part info section
	private Transform m_transPartInfoBg = null;
	/// <summary>
	/// Toggle states 0 to 3 follow the metal league value. States from 4 upward are 4 plus the
	/// element value.
	/// </summary>
	private UIStateToggleBtn m_btnLeagueThumb = null;
	private SpriteText m_txtSelRobotName = null;
	private SpriteText m_txtSelPartStage = null;
	private SpriteText m_txtSelPartRank = null;
	private SpriteText m_txtSelPartMaxRank = null;
	private SpriteText m_txtLeagueSymbol = null;
	private SpriteText m_txtPartSTageText = null;

	// thumbnail section
	private Transform m_transThumbnailSection = null;
	private SpriteText m_txtThumbCat = null;
	private SpriteText m_txtThumbRank = null;
	private SpriteText m_txtThumbLeague = null;
	private SpriteText m_txtThumbStage = null;

	// pricing section
	private Transform m_transPricingSection = null;
	/// <summary>
	/// Silver spends coins through CallbackSilverBtnClicked and gold spends cash through
	/// CallbackGoldBtnClicked. UpdateStorePartInfoOnScreen hides either one when its price is zero
	/// or less.
	/// </summary>
	private UIButton m_btnSilverBuy = null;
	private UIButton m_btnGoldBuy = null;
	private SpriteText m_txtOr = null;

	// owned section
	private Transform m_transOwnedSection = null;
	/// <summary>
	/// Shows either an "equipped" or "owned" label, or the equip button, as chosen by
	/// UpdateOwnedPartInfoOnScreen.
	/// </summary>
	private SpriteText m_txtEquipped = null;
	/// <summary>
	/// Found under the part info background rather than the owned section, so both the store and
	/// the owned detail panels write to it.
	/// </summary>
	private SpriteText m_txtPurchaseWarning = null;
	private UIButton m_btnEquip = null;

	// part info main UI objects
	private Transform m_transNavSections = null;
	/// <summary>
	/// Navigation buttons. UpdateScreen and SaveUserData make them tappable only when the saved
	/// robot reports its creation complete.
	/// </summary>
	private UIButton m_btnConvert = null;
	private UIButton m_btnMoves = null;
	private UIButton m_btnPaint = null;

	/// <summary>
	/// m_listStoreParts holds the catalogue for the current part type and league. m_listOwnedParts
	/// holds the owned entries for the current part type, each with m_iCount inventory copies.
	/// </summary>
	private System.Collections.Generic.List<CPart> m_listStoreParts = null;
	private System.Collections.Generic.List<COwnedPart> m_listOwnedParts = null;
	/// <summary>
	/// The number of league or element button animations still running, as set by RestructureUI.
	/// OnAnimOver decrements it and rebuilds the list when it reaches zero.
	/// </summary>
	int m_iAnimCount = 0;

	/// <summary>
	/// The destination remembered while the unsaved-changes popup is open.
	/// CallbackUnsavedWarningPopup reads it when the player answers yes.
	/// </summary>
	private string NextScreenName = "NONE";

	//Start-Starter-Pack-Deal
	private UIButton m_ObjStarterPackDeals = null;
	private SpriteText m_ObjDeal_header_text = null;
	private SpriteText m_ObjDeal_timer_text = null;
	private SpriteText m_ObjDeal_LimitedTimeText = null;
	private SpriteText m_ObjDeal_Discount_text = null;
	private Transform m_ObjStarterpackGlow = null;
	//End-Starter-Pack-Deal

	// info section
	private UIStateToggleBtn m_btnInfo = null;

	// tutorial system
	private Transform m_transTutSection = null;
	/// <summary>
	/// Tutorial overlay pieces. ShowTutorial switches them per tutorial state and HideTutorial
	/// turns them all off.
	/// </summary>
	private Transform m_transNarrator = null;
	private Transform m_transPartsTut = null;
	private Transform m_transBackArrow = null;
	private Transform m_transBuyArrow = null;
	private Transform m_transSelectPartArrow = null;
	private UIButton m_btnTutorial = null;
	private SpriteText m_txtNarratorTut = null;
	private SpriteText m_txtTut = null;
	private SpriteText m_txtTapToCont = null;
	
	#endregion

	#region Functions

	#region Start

	/// <summary>
	/// The order matters. InitScreen attaches delegates to every reference that GetAllHandler
	/// fills, so reversing the two calls would dereference null fields.
	/// </summary>
	void Start()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
	}

	/// <summary>
	/// Resolves every UI reference by child name. A renamed or missing child makes the matching
	/// GetComponent or Find call throw, and the lookups after it never run. Only the controller is
	/// cached across calls; every other reference is fetched again each time.
	/// </summary>
	public void GetAllHandler()
	{
		if (m_objMainControllerHandle == null)
		{
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
		}

		m_txtRobotName = Utility.FindTransform(m_LT, "robot_name").GetComponent<SpriteText>();
		m_txtRobotRank = Utility.FindTransform(m_LT, "robot_rank").GetComponent<SpriteText>();
		m_txtProjectedRank = Utility.FindTransform(m_LT, "projected_rank").GetComponent<SpriteText>();
		m_incremented_arrow = Utility.FindTransform(m_LT, "incremented_arrow").GetComponent<UIButton>();

		// Inventory
		m_transInventorySection = m_CB.Find("inventory_section");
		m_btnStore = m_transInventorySection.Find("store_btn").GetComponent<UIRadioBtn>();
		m_btnOwned = m_transInventorySection.Find("owned_btn").GetComponent<UIRadioBtn>();
		// The badge is a child of the owned tab, so it moves and hides with that button.
		m_transOwnedBadge = m_btnOwned.transform.Find("owned_badge");

		// Parts
		m_transPartsSection = m_CB.Find("parts_section");
		m_transScrollSection = m_transPartsSection.Find("scroll_section");
		m_scrollStoreParts = m_transScrollSection.Find("store_parts_scroll").GetComponent<UIScrollList>();
		m_scrollOwnedParts = m_transScrollSection.Find("owned_parts_scroll").GetComponent<UIScrollList>();
		m_txtNoPartsOwned = m_transScrollSection.Find("no_parts_owned_text").GetComponent<SpriteText>();

		m_transPartTypeSection = m_CB.Find("part_type_section");
		m_btnHead = m_transPartTypeSection.Find("head_btn").GetComponent<UIRadioBtn>();
		m_btnTorso = m_transPartTypeSection.Find("torso_btn").GetComponent<UIRadioBtn>();
		m_btnRightHand = m_transPartTypeSection.Find("right_hand_btn").GetComponent<UIRadioBtn>();
		m_btnLeftHand = m_transPartTypeSection.Find("left_hand_btn").GetComponent<UIRadioBtn>();
		m_btnRightLeg = m_transPartTypeSection.Find("right_leg_btn").GetComponent<UIRadioBtn>();
		m_btnLeftLeg = m_transPartTypeSection.Find("left_leg_btn").GetComponent<UIRadioBtn>();
		// The call-to-action objects are children of their part buttons, so they follow those
		// buttons' positions.
		m_btnHeadCta = m_btnHead.transform.Find("head_cta").GetComponent<UIButton>();
		m_btnTorsoCta = m_btnTorso.transform.Find("torso_cta").GetComponent<UIButton>();

		// league
		m_transLeagueSection = m_CB.Find("league_section");
		m_transMetalSection = Utility.FindTransform(m_transLeagueSection, "metal_section");
		m_transElementalSection = Utility.FindTransform(m_transLeagueSection, "elemental_section");
		m_btnPartCat = Utility.FindTransform(m_transLeagueSection, "category_btn").GetComponent<UIStateToggleBtn>();
		m_btnBronze = Utility.FindTransform(m_transLeagueSection, "bronze_btn").GetComponent<UIRadioBtn>();
		m_btnSilver = Utility.FindTransform(m_transLeagueSection, "silver_btn").GetComponent<UIRadioBtn>();
		m_btnGold = Utility.FindTransform(m_transLeagueSection, "gold_btn").GetComponent<UIRadioBtn>();
		m_btnPlatinum = Utility.FindTransform(m_transLeagueSection, "platinum_btn").GetComponent<UIRadioBtn>();
		m_btnFire = Utility.FindTransform(m_transLeagueSection, "fire_btn").GetComponent<UIRadioBtn>();
		m_btnIce = Utility.FindTransform(m_transLeagueSection, "ice_btn").GetComponent<UIRadioBtn>();
		m_btnElectric = Utility.FindTransform(m_transLeagueSection, "electric_btn").GetComponent<UIRadioBtn>();
		m_btnDarkMatter = Utility.FindTransform(m_transLeagueSection, "darkmatter_btn").GetComponent<UIRadioBtn>();

		m_transBronzeStartPos = Utility.FindTransform(m_transLeagueSection, "bronze_startpos");
		m_transSilverStartPos = Utility.FindTransform(m_transLeagueSection, "silver_startpos");
		m_transGoldStartPos = Utility.FindTransform(m_transLeagueSection, "gold_startpos");
		m_transPlatinumStartPos = Utility.FindTransform(m_transLeagueSection, "platinum_startpos");
		m_transElementalStartPos = Utility.FindTransform(m_transLeagueSection, "elemental_startpos");
		m_transBronzeEndPos = Utility.FindTransform(m_transLeagueSection, "bronze_endpos");
		m_transSilverEndPos = Utility.FindTransform(m_transLeagueSection, "silver_endpos");
		m_transGoldEndPos = Utility.FindTransform(m_transLeagueSection, "gold_endpos");
		m_transPlatinumEndPos = Utility.FindTransform(m_transLeagueSection, "platinum_endpos");
		m_transElementalEndPos = Utility.FindTransform(m_transLeagueSection, "elemental_endpos");

		// part info
		m_transPartInfoBg = Utility.FindTransform(m_RM, "part_info_bg");
		m_btnLeagueThumb = Utility.FindTransform(m_transPartInfoBg, "part_league").GetComponent<UIStateToggleBtn>();
		m_txtSelRobotName = Utility.FindTransform(m_transPartInfoBg, "robot_name").GetComponent<SpriteText>();
		m_txtSelPartStage = Utility.FindTransform(m_transPartInfoBg, "part_stage").GetComponent<SpriteText>();
		// Hidden once here. Later updates write the text of this field without turning it on
		// again.
		m_txtSelPartStage.gameObject.SetActive(false);
		m_txtSelPartRank = Utility.FindTransform(m_transPartInfoBg, "part_rank").GetComponent<SpriteText>();
		m_txtSelPartMaxRank = Utility.FindTransform(m_transPartInfoBg, "part_max_rank").GetComponent<SpriteText>();
		m_txtLeagueSymbol = Utility.FindTransform(m_transPartInfoBg, "league_symbol").GetComponent<SpriteText>();
		m_txtPartSTageText = Utility.FindTransform(m_transPartInfoBg, "part_stage_text").GetComponent<SpriteText>();
		// Hidden in the same way. No later step in this screen turns it on.
		m_txtPartSTageText.gameObject.SetActive(false);

		// thumbnail
		m_transThumbnailSection = Utility.FindTransform(m_transPartInfoBg, "part_info");
		m_txtThumbCat = Utility.FindTransform(m_transThumbnailSection, "cat_text").GetComponent<SpriteText>();
		m_txtThumbRank = Utility.FindTransform(m_transThumbnailSection, "rank_thumb").GetComponent<SpriteText>();
		m_txtThumbLeague = Utility.FindTransform(m_transThumbnailSection, "league_icon").GetComponent<SpriteText>();
		m_txtThumbStage = Utility.FindTransform(m_transThumbnailSection, "stage").GetComponent<SpriteText>();

		// pricing
		m_transPricingSection = Utility.FindTransform(m_transPartInfoBg, "pricing_section");
		m_btnSilverBuy = Utility.FindTransform(m_transPricingSection, "silver_button").GetComponent<UIButton>();
		m_btnGoldBuy = Utility.FindTransform(m_transPricingSection, "gold_button").GetComponent<UIButton>();
		m_txtOr = Utility.FindTransform(m_transPricingSection, "or_text").GetComponent<SpriteText>();

		// owned
		m_transOwnedSection = Utility.FindTransform(m_transPartInfoBg, "owned_section");
		m_txtEquipped = Utility.FindTransform(m_transOwnedSection, "equipped_text").GetComponent<SpriteText>();
		// The warning text is fetched from the part info background, unlike the other
		// owned-section children.
		m_txtPurchaseWarning = Utility.FindTransform(m_transPartInfoBg, "purchase_warning_text").GetComponent<SpriteText>();
		m_btnEquip = Utility.FindTransform(m_transOwnedSection, "equip_btn").GetComponent<UIButton>();

		// part info main UI
		m_transNavSections = Utility.FindTransform(m_LM, "nav_sections");
		m_btnConvert = Utility.FindTransform(m_transNavSections, "convert_btn").GetComponent<UIButton>();
		m_btnMoves = Utility.FindTransform(m_transNavSections, "moves_btn").GetComponent<UIButton>();
		m_btnPaint = Utility.FindTransform(m_transNavSections, "paint_btn").GetComponent<UIButton>();
		
		//Starter Pack Deal
		m_ObjStarterPackDeals = Utility.FindTransform(m_RT,"StarterPackdeals").GetComponent<UIButton>();
		m_ObjDeal_header_text = Utility.FindTransform(m_ObjStarterPackDeals.transform, "deal_header_text").GetComponent<SpriteText>();
		m_ObjDeal_timer_text = Utility.FindTransform(m_ObjStarterPackDeals.transform, "dealtime_text").GetComponent<SpriteText>();
		m_ObjDeal_LimitedTimeText = Utility.FindTransform(m_ObjStarterPackDeals.transform, "LimitedTime").GetComponent<SpriteText>();
		m_ObjDeal_Discount_text = Utility.FindTransform(m_ObjStarterPackDeals.transform, "discount_txt").GetComponent<SpriteText>();
		m_ObjStarterpackGlow = Utility.FindTransform(m_ObjStarterPackDeals.transform, "starterpack_glow");
		// The glow starts hidden. The animate coroutine places it and moves it when that coroutine
		// runs.
		m_ObjStarterpackGlow.gameObject.SetActive(false);
		m_ObjStarterPackDeals.SetValueChangedDelegate(OnTapStarterPackDeal);

        // info section
        m_btnInfo = Utility.FindTransform(m_RB, "Info_button").GetComponent<UIStateToggleBtn>();
        // The open info overlay is itself a button. CallbackInfoBtnClicked recognises it by the
        // name info_section and closes the overlay.
        UIButton btn_close_info = Utility.FindTransform(m_CM, "info_section").GetComponent<UIButton>();
        btn_close_info.SetValueChangedDelegate(CallbackInfoBtnClicked);



		// tutorial system
		m_transTutSection = m_CM.Find("tutorial_section");
		m_transNarrator = Utility.FindTransform(m_transTutSection, "narrator_bg");
		// The select-part arrow and the parts tutorial box sit under the parts section, and the
		// buy arrow sits under the pricing section, so each hides with its parent.
		m_transPartsTut = Utility.FindTransform(m_transPartsSection, "parts_tut_bg");
		m_transBackArrow = Utility.FindTransform(m_LT, "back_arrow");
		m_transBuyArrow = Utility.FindTransform(m_transPricingSection, "buy_arrow");
		m_transSelectPartArrow = Utility.FindTransform(m_transPartsSection, "select_part_arrow");
		m_btnTutorial = Utility.FindTransform(m_transTutSection, "tutorial_bg").GetComponent<UIButton>();
		m_txtNarratorTut = Utility.FindTransform(m_transNarrator, "tut_narrator_text").GetComponent<SpriteText>();
		m_txtTut = Utility.FindTransform(m_transTutSection, "tutorial_text").GetComponent<SpriteText>();
		m_txtTapToCont = Utility.FindTransform(m_transTutSection, "tap_to_cont_text").GetComponent<SpriteText>();
	}

	/// <summary>
	/// Wires each control to its callback. Buttons in the same group share one handler, which tells
	/// them apart by object name. A new button in an existing group therefore also needs an entry
	/// in GetBodyPartType, GetLegue or GetSelectedElement.
	/// </summary>
	public void InitScreen()
	{
		// inventory
		m_btnStore.SetValueChangedDelegate(CallbackSectionSelected);
		m_btnOwned.SetValueChangedDelegate(CallbackSectionSelected);

		// part type
		m_btnHead.SetValueChangedDelegate(CallbackPartTypeSelected);
		m_btnTorso.SetValueChangedDelegate(CallbackPartTypeSelected);
		m_btnRightHand.SetValueChangedDelegate(CallbackPartTypeSelected);
		m_btnLeftHand.SetValueChangedDelegate(CallbackPartTypeSelected);
		m_btnRightLeg.SetValueChangedDelegate(CallbackPartTypeSelected);
		m_btnLeftLeg.SetValueChangedDelegate(CallbackPartTypeSelected);

		// league
		m_btnPartCat.SetValueChangedDelegate(CallbackPartCatSelected);
		m_btnBronze.SetValueChangedDelegate(CallbackLeagueSelected);
		m_btnSilver.SetValueChangedDelegate(CallbackLeagueSelected);
		m_btnGold.SetValueChangedDelegate(CallbackLeagueSelected);
		m_btnPlatinum.SetValueChangedDelegate(CallbackLeagueSelected);
		m_btnFire.SetValueChangedDelegate(CallbackElementalTypeSelected);
		m_btnIce.SetValueChangedDelegate(CallbackElementalTypeSelected);
		m_btnElectric.SetValueChangedDelegate(CallbackElementalTypeSelected);
		m_btnDarkMatter.SetValueChangedDelegate(CallbackElementalTypeSelected);

		// pricing
		m_btnSilverBuy.SetValueChangedDelegate(CallbackSilverBtnClicked);
		m_btnGoldBuy.SetValueChangedDelegate(CallbackGoldBtnClicked);

		// owned
		m_btnEquip.SetValueChangedDelegate(CallbackEquipBtnClicked);

		// part info main UI
		m_btnConvert.SetValueChangedDelegate(CallbackConvertBtnClicked);
		m_btnMoves.SetValueChangedDelegate(CallbackMovesBtnClicked);
		m_btnPaint.SetValueChangedDelegate(CallbackPaintBtnClicked);

        // info section
        m_btnInfo.SetValueChangedDelegate(CallbackInfoBtnClicked);

		// tutorial system
		m_btnTutorial.SetValueChangedDelegate(CallbackOverlayBgClicked);
	}

	#endregion

	#region IScreen Functions

	/// <summary>
	/// Activates the screen, rebuilds its state in UpdateScreen, localises sprite texts and
	/// refreshes the starter-pack banner. The no-parts message is cleared after UpdateScreen, so
	/// any message UpdateScreen produced for the owned tab is blanked on entry. The
	/// elemental-unlock popup can appear last.
	/// </summary>
	public void ShowScreen(int index, int subIndex)
	{
		if (index != 0)
		{
			m_iIndex = index;
		}

		if (subIndex != 0)
		{
			m_iSubIndex = subIndex;
		}

		transform.gameObject.SetActive(true);

		UpdateScreen();

		ChangSpriteTextObject(gameObject);
		
		UpdateStarterPackDetails();

		m_txtNoPartsOwned.Text = string.Empty;

		m_transOwnedBadge.gameObject.SetActive(bShowOwnedBadge);

		ShowElementalPartsUnlocked();
	}

	/// <summary>
	/// Shows the elemental-unlock popup at most once, guarded by a stored preference key. Suppose
	/// the unlock tier is T and the unlock fight is F. At tier T and fight F-1 nothing happens; at
	/// tier T and fight F, or at any later tier, the key is written and the popup opens. The key is
	/// written before the popup appears, so dismissing the popup does not bring it back.
	/// </summary>
	private void ShowElementalPartsUnlocked()
	{
		if (!CustomPlayerPref.HasKey("ElementalPartsUnlocked"))
		{
			if ((Tournament.Instance.CurrentProgressedTier > Globals.UNLOCK_ELEMENTAL_PART_TIER)
				|| (Tournament.Instance.CurrentProgressedTier == Globals.UNLOCK_ELEMENTAL_PART_TIER
				&& Tournament.Instance.PlayerProgressionFightIndex >= Globals.UNLOCK_ELEMENTAL_PART_FIGHT))
			{
				CustomPlayerPref.SetInt("ElementalPartsUnlocked", 1, true);
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("elemental_unlocked_header"), GetValueText("elemental_unlocked_main"), new EZValueChangedDelegate((callback) =>
				{
					SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
				}));
			}
		}
	}

    /// <summary>
    /// Runs every frame. While any popup is up it pauses camera and swipe control, and once no
    /// popup is up it resumes them. It switches only when IsSwipeControllerEnabled disagrees with
    /// the wanted state, so the calls are not repeated each frame. It then ticks the starter-pack
    /// countdown and mirrors bShowOwnedBadge onto the badge.
    /// </summary>
    void Update()
    {
        if (PopupMessageScreen.m_bIsPopUpActive || Globals.bIsCustomPopUpActive)
        {
			if(m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)
			{
				m_objMainControllerHandle.m_objCamController.StopCameraController();
				m_objMainControllerHandle.m_objCamController.StopSwipeController();
			}
        }
        else
        {
            if (!m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)
            {
				m_objMainControllerHandle.m_objCamController.StartSwipeController();
				m_objMainControllerHandle.m_objCamController.ContinueCameraController();
            }
        }
		
		if (!StarterPackData.Instance.IsStarterPackExpired((eTier)Tournament.Instance.CurrentProgressedTier))
		{
			// When the remaining time reaches zero or less, the banner is evaluated again and the
			// starter-pack data is reloaded. Otherwise the time is written out as text.
			TimeSpan diff = StarterPackData.Instance.UpdateStarterPackTimer();
			if (diff.Ticks <= 0)
			{
				UpdateStarterPackDetails();
				SecureData.InAppData.Instance.LoadStarterPackData();
			}
			else
			{
				// Builds days:hours:minutes:seconds with each field padded to two digits. For
				// example, 3 days, 4 hours, 5 minutes and 9 seconds becomes "03:04:05:09". A day
				// count of 10 or more is printed as it is, so 12 days begins "12:".
				StringBuilder timeString = new StringBuilder();
				if (diff.Days < 10)
				{
					timeString.Append("0");
					timeString.Append(diff.Days.ToString());
				}
				else {
					timeString.Append(diff.Days.ToString());
				}
				timeString.Append(":");
				if (diff.Hours < 10)
				{
					timeString.Append("0");
					timeString.Append(diff.Hours.ToString());
				}
				else
					timeString.Append(diff.Hours.ToString());
				timeString.Append(":");
				if (diff.Minutes < 10)
				{
					timeString.Append("0");
					timeString.Append(diff.Minutes.ToString());
				}
				else
				{
					timeString.Append(diff.Minutes.ToString());
				}
				timeString.Append(":");
				if (diff.Seconds < 10)
				{
					timeString.Append("0");
					timeString.Append(diff.Seconds.ToString());
				}
				else
				{
					timeString.Append(diff.Seconds.ToString());
				}
				m_ObjDeal_timer_text.Text = timeString.ToString();
			}
		}
		m_transOwnedBadge.gameObject.SetActive(bShowOwnedBadge);
	}

	/// <summary>
	/// Sends an analytics event when that is enabled, then stops the glow coroutine by its string
	/// name and opens the starter-pack popup. Stopping by name only affects a coroutine that was
	/// started with the same string.
	/// </summary>
	public void OnTapStarterPackDeal(IUIObject obj)
	{
		if (Globals.gRGAEnable)
		{
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Edit_Menu", "Starterpack", string.Empty, string.Empty, string.Empty);
		}
		StopCoroutine("animate");
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		m_objMainControllerHandle.ShowCustomPopUp(ePopupType.BYORSTARTERPACK_POPUP);
	}
	/// <summary>
	/// Shows the banner with localised header and limited-time texts. The discount defaults to the
	/// sale_text string and is replaced by the pricing item's Discount when one exists. At
	/// progressed tier 2 the looked-up key is "REGION2_STARTERPACK".
	/// </summary>
	private void ShowStarterPackDeal()
	{
		m_ObjStarterPackDeals.gameObject.SetActive(true);

		m_ObjDeal_header_text.Text = GetValueText("starter_pack2_text").ToUpper();
		// Languages other than English get their header font size adjusted for the same text key.
		if (m_eSelectedLanguage != eLangauges.English) 
		{
			SetTextFontSize(m_ObjDeal_header_text, "starter_pack2_text", 1.0f);
		}
		string discount  = GetValueText("sale_text");
		if(Globals.virtualItems != null)
		{
			ZalreLia.PricingTool.Item item = Globals.virtualItems.GetItem("REGION" + Tournament.Instance.CurrentProgressedTier + "_STARTERPACK");
			if(item != null)
			{
				discount  = item.Discount;
			}
		}
		m_ObjDeal_LimitedTimeText.Text = GetValueText("limited_time_text");
		m_ObjDeal_Discount_text.Text = discount;
	}
	/// <summary>
	/// Loops until the coroutine is stopped or the object is disabled. It first clears any move on
	/// the glow and puts it at a fixed local position. Each pass makes the glow opaque and moves it
	/// +4.8 on x, waits 1.2 s, fades it, waits 0.5 s and moves it back by -4.8. Each pass spends
	/// 1.7 s waiting.
	/// </summary>
	IEnumerator animate()
	{
		m_objMainControllerHandle.obj_MoveSystem.Remove(m_ObjStarterpackGlow, false);
		m_ObjStarterpackGlow.localPosition = new Vector3(-0.8f,1.42f, -0.9f);
		while(true)
		{
			m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_ObjStarterpackGlow, 0, 0);
			m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(m_ObjStarterpackGlow, 4.8f, 1.5f);

			yield return new WaitForSeconds(1.2f);
			m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_ObjStarterpackGlow, 0.2f, 0);
            yield return new WaitForSeconds(0.5f);
			m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(m_ObjStarterpackGlow, -4.8f, 0);
		}
	}
	private void HideStartePackDeal()
	{
		m_ObjStarterPackDeals.gameObject.SetActive(false);
	}

	/// <summary>
	/// The banner shows only while the pack for the current progressed tier has not expired and the
	/// BYOR tutorial is inactive; otherwise it is hidden.
	/// </summary>
	public void UpdateStarterPackDetails()
	{
		if (StarterPackData.Instance.IsStarterPackExpired((eTier)Tournament.Instance.CurrentProgressedTier) == false && Globals.BYORTutorialModeActive == false)
		{
			ShowStarterPackDeal();
		}
		else
		{
			HideStartePackDeal();
		}
	}
	/// <summary>
	/// Clears looping fade and rotate animations before deactivating, so they do not keep running
	/// on the hidden screen. The null check lets this run even if GetAllHandler never set the
	/// controller handle.
	/// </summary>
	public void HideScreen()
	{
		if(m_objMainControllerHandle != null)
		{
			m_objMainControllerHandle.obj_FadeSystem.RemoveLoops();
			m_objMainControllerHandle.obj_RotateSystem.RemoveLoops();
		}
		
		transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Rebuilds the screen each time it is shown. Outside the parts tutorial it builds the preview
	/// robot on first entry, restores the remembered filters when returning from the gacha
	/// inventory or inbox screens, and otherwise resets to Store, Head and Bronze. It then closes
	/// the info overlay, shows or hides the tutorial, sets the camera up once, and refreshes the
	/// equipped markers, badges and rank header.
	/// </summary>
	public void UpdateScreen()
	{
		// Empty pending data is created so that later code can index its per-slot arrays without
		// null checks.
		if (MainController.m_objTempCustomRobotData == null)
		{
			MainController.m_objTempCustomRobotData = new CustomRobotData();
			MainController.m_objTempCustomRobotData.CustomRobotHPS = new APS();
			MainController.m_objTempCustomRobotData.CustomRobotDisplayName = string.Empty;
			MainController.m_objTempCustomRobotData.CustomRobotSlot = 0;
		}

		if (!IsPartsFTUEOn())
		{
			#region Robot

			// First entry builds the preview robot by merging the two data sets slot by slot for
			// all six slots. A pending part wins; otherwise the saved part is used. For example,
			// if only the torso is pending, the preview shows the saved head, the new torso and
			// the saved limbs. This path reads m_objCustomRobotData's slot and parts without a
			// null check.
			if (MainController.m_objCustomRobot == null)
			{
				if (MainController.m_objCustomRobotData == null && MainController.m_objTempCustomRobotData == null)
				{
					MainController.m_objCustomRobot = new CustomRobot(Globals.BYORCubemapName);
				}
				else
				{
					CustomRobotData tempData = new CustomRobotData();
					if (MainController.m_objTempCustomRobotData != null)
					{
						tempData.CustomRobotSlot = MainController.m_objCustomRobotData.CustomRobotSlot;
						for (int i = 0; i < 6; i++)
						{
							if (string.IsNullOrEmpty(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[i]))
							{
								tempData.CustomRobotPartInfo[i] = MainController.m_objCustomRobotData.CustomRobotPartInfo[i];
								tempData.CustomRobotPartIndex[i] = MainController.m_objCustomRobotData.CustomRobotPartIndex[i];
								tempData.CustomRobotPartLeague[i] = MainController.m_objCustomRobotData.CustomRobotPartLeague[i];
								tempData.CustomRobotPartElement[i] = MainController.m_objCustomRobotData.CustomRobotPartElement[i];
							}
							else
							{
								tempData.CustomRobotPartInfo[i] = MainController.m_objTempCustomRobotData.CustomRobotPartInfo[i];
								tempData.CustomRobotPartIndex[i] = MainController.m_objTempCustomRobotData.CustomRobotPartIndex[i];
								tempData.CustomRobotPartLeague[i] = MainController.m_objTempCustomRobotData.CustomRobotPartLeague[i];
								tempData.CustomRobotPartElement[i] = MainController.m_objTempCustomRobotData.CustomRobotPartElement[i];
							}
						}
					}

					// The fourth constructor argument differs: it is false when the saved robot is
					// complete and true while it is incomplete.
					if (MainController.m_objCustomRobotData.IsRobotCreationComplete() == true)
					{
						MainController.m_objCustomRobot = new CustomRobot(tempData, Globals.BYORCubemapName, false, false, true, true);
					}
					else
					{
						MainController.m_objCustomRobot = new CustomRobot(tempData, Globals.BYORCubemapName, true, false, true, true);
					}
				}
				UpdateSelectedSections();
			}
			else if (m_objMainControllerHandle.PreviousScreenName == "gacha_inventory_screen" || m_objMainControllerHandle.PreviousScreenName == "inboxscreen")
			{
				// Coming back from the gacha inventory or inbox screen keeps the static filter and
				// redraws it.
				UpdateSelectedSections();
			}
			else
			{
				// Default reset: the filters go back to Store, Head, Bronze and no element, and
				// the store list is rebuilt. Bronze snaps to its start marker, and
				// RestructureUI(PLATINUM, BRONZE) slides Platinum, Gold and Silver to their end
				// markers, setting the animation count to 3.
				eSelectedPartType = eBodyPartType.HEAD;
				eSelectedLeague = eLeague.BRONZE;
				eSelectedSection = eScreenSection.STORE;
				eSelectedElement = eElement.NONE;

				m_btnStore.SetValueRSC(true);
				m_btnHead.SetValueRSC(true);
				m_btnBronze.Value = true;
				m_btnPartCat.SetToggleState(0);
				CreateStorePartsScrollList(eSelectedPartType, eSelectedLeague, eSelectedElement);

				m_transMetalSection.gameObject.SetActive(true);
				m_transElementalSection.gameObject.SetActive(false);

				MoveToStart(eSelectedLeague, eElement.NONE, false);
				RestructureUI(eLeague.PLATINUM, eLeague.BRONZE);

				// Index 0 gives an x of -6.75 from GetScrollListPos.
				m_transScrollSection.localPosition = new Vector3(GetScrollListPos((int)eSelectedLeague), m_transScrollSection.localPosition.y, m_transScrollSection.localPosition.z);

				Utility.HideTransform(m_btnOwned.transform.Find("selection_arrow"), -50.0f);

				m_transScrollSection.gameObject.SetActive(true);
				m_scrollStoreParts.gameObject.SetActive(true);
				m_transPartInfoBg.gameObject.SetActive(false);
				m_scrollOwnedParts.gameObject.SetActive(false);
			}

			// The navigation buttons follow the completion state of the saved robot. When no saved
			// data exists, their previous state is left as it was.
			if (MainController.m_objCustomRobotData != null)
			{
				if (MainController.m_objCustomRobotData.IsRobotCreationComplete() == true)
				{
					m_btnMoves.controlIsEnabled = true;
					m_btnPaint.controlIsEnabled = true;
					m_btnConvert.controlIsEnabled = true;
				}
				else
				{
					m_btnMoves.controlIsEnabled = false;
					m_btnPaint.controlIsEnabled = false;
					m_btnConvert.controlIsEnabled = false;
				}
			}
			#endregion
		}

        // info section
        SetInfoSection(false);
        m_btnInfo.gameObject.SetActive(false);
        m_btnInfo.SetToggleState(1, true);

        // In the parts tutorial the store list is built without an element, the tutorial robot
        // replaces the preview, and the current tutorial step is drawn.
        if (IsPartsFTUEOn())
		{
			CreateStorePartsScrollList(eSelectedPartType, eSelectedLeague, eElement.NONE);
			CreateTutorialRobot();
			ShowTutorial();
		}
		else
		{
			HideTutorial();
		}

		// The camera is set up only while its controller is disabled and a robot exists, so
		// showing the screen again keeps the earlier set-up. It aims at a point 1.25 units above
		// the robot's transform.
		if (m_objMainControllerHandle.m_objCamController.enabled == false && MainController.m_objCustomRobot != null)
		{
			m_objMainControllerHandle.m_objCamController.enabled = true;

			m_objMainControllerHandle.m_objCamController.InitCameraController(
					MainController.m_objCustomRobot.GetRobotTransform().position + Vector3.up * 1.25f,
					-1.5f,
					-2.0f,
					1.50f,
					1.50f,
					0.0f);
		}

		UpdatePartTypeEquippedStatus();
		UpdateBadge();
		UpdateCustomRobotInfo();
	}

	/// <summary>
	/// Shows the saved name and rank, and a projected rank when the preview differs. totalAPS is
	/// summed per slot. A pending owned copy (index 0 or more) adds its current upgrade APS, and a
	/// pending store preview (index -1) adds the catalogue Base-stage APS for its league. A slot
	/// with no pending change adds the saved copy's APS, and an empty slot adds nothing.
	/// </summary>
	private void UpdateCustomRobotInfo()
	{
		m_txtRobotName.Text = MainController.m_objCustomRobotData.CustomRobotDisplayName.ToUpper();
		m_txtRobotRank.Text = "*" + MainController.m_objCustomRobotData.CustomRobotHPS.Rank;

		APS totalAPS = new APS();
		for (int i = 0; i < 6; i++)
		{
			if (!string.IsNullOrEmpty(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[i]))
			{
				if (MainController.m_objTempCustomRobotData.CustomRobotPartIndex[i] != -1)
				{
					COwnedPart tempPart = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i, MainController.m_objTempCustomRobotData.CustomRobotPartIndex[i]);
					totalAPS += tempPart.m_lOwnedPartUpgradesInfo[MainController.m_objTempCustomRobotData.CustomRobotPartIndex[i]].m_objCurrAPS;
				}
				else
				{
					totalAPS += CRobotsInfo.Instance.GetPartAPS(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i, (eLeague)MainController.m_objTempCustomRobotData.CustomRobotPartLeague[i], eUpgradeStage.Base);
				}
			}
			else if(!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotPartInfo[i])){
				COwnedPart tempPart = COwnedPartsInfo.Instance.GetPartInfo(MainController.m_objCustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i, MainController.m_objCustomRobotData.CustomRobotPartIndex[i]);
				totalAPS += tempPart.m_lOwnedPartUpgradesInfo[MainController.m_objCustomRobotData.CustomRobotPartIndex[i]].m_objCurrAPS;
			}
		}
		// arrowRank equals the saved rank plus the difference, which is totalAPS.Rank. For
		// example, with a saved rank of 40 a sum ranking 37 shows " 37" with a red colour tag, 44
		// shows " 44" with a green tag, and 40 hides the arrow and the text.
		int diffRank = totalAPS.Rank - MainController.m_objCustomRobotData.CustomRobotHPS.Rank;
		int arrowRank = 0;
		if (diffRank < 0)
		{
			m_incremented_arrow.gameObject.SetActive(true);
			m_txtProjectedRank.gameObject.SetActive(true);
			arrowRank = MainController.m_objCustomRobotData.CustomRobotHPS.Rank + diffRank;
			m_txtProjectedRank.Text = "[#FF0000] " + arrowRank.ToString();
		}
		else if (diffRank > 0)
		{
			m_incremented_arrow.gameObject.SetActive(true);
			m_txtProjectedRank.gameObject.SetActive(true);
			arrowRank = MainController.m_objCustomRobotData.CustomRobotHPS.Rank + diffRank;
			m_txtProjectedRank.Text = "[#00FF00] " + arrowRank.ToString();
		}
		else
		{
			m_incremented_arrow.gameObject.SetActive(false);
			m_txtProjectedRank.gameObject.SetActive(false);
		}		
	}

	/// <summary>
	/// Restores the remembered filter after a return from another screen. It sets the radio buttons
	/// from the static fields, rebuilds the store list, snaps the first league or element button
	/// into place, and replays RestructureUI from the far end. It then positions the scroll section
	/// and shows the remembered tab, rebuilding the owned list when that tab is active.
	/// </summary>
	private void UpdateSelectedSections()
	{
		// inventory
		if (eSelectedSection == eScreenSection.STORE)
		{
			m_btnStore.SetValueRSC(true);
		}
		else if (eSelectedSection == eScreenSection.OWNED)
		{
			m_btnOwned.SetValueRSC(true);
		}

		// league
		switch (eSelectedLeague)
		{
			case eLeague.BRONZE:
				m_btnBronze.SetValueRSC(true);
				break;

			case eLeague.SILVER:
				m_btnSilver.SetValueRSC(true);
				break;

			case eLeague.GOLD:
				m_btnGold.SetValueRSC(true);
				break;

			case eLeague.PLATINUM:
				m_btnPlatinum.SetValueRSC(true);
				break;
		}

		// part type
		switch (eSelectedPartType)
		{
			case eBodyPartType.HEAD:
				m_btnHead.SetValueRSC(true);
				break;

			case eBodyPartType.TORSO:
				m_btnTorso.SetValueRSC(true);
				break;

			case eBodyPartType.R_HANDS:
				m_btnRightHand.SetValueRSC(true);
				break;

			case eBodyPartType.L_HANDS:
				m_btnLeftHand.SetValueRSC(true);
				break;

			case eBodyPartType.R_LEGS:
				m_btnRightLeg.SetValueRSC(true);
				break;

			case eBodyPartType.L_LEGS:
				m_btnLeftLeg.SetValueRSC(true);
				break;
		}

		// Elemental filter: the element list is rebuilt, Fire snaps to its start marker, and
		// RestructureUI(ICE, selected element) slides the element buttons between Ice and the
		// selection. The scroll x comes from the element's integer value, and any value outside 0
		// to 3 maps to 0.
		if (eSelectedLeague == eLeague.ELEMENTAL)
		{
			CreateStorePartsScrollList(eSelectedPartType, eSelectedLeague, eSelectedElement);

			MoveToStart(eLeague.NONE, eElement.FIRE, false);
			RestructureUI(eElement.ICE, eSelectedElement);

			m_btnPartCat.SetToggleState(1);

			if (eSelectedSection == eScreenSection.STORE)
			{
				m_transScrollSection.localPosition = new Vector3(GetScrollListPos((int)eSelectedElement), m_transScrollSection.localPosition.y, m_transScrollSection.localPosition.z);
			}
			else if (eSelectedSection == eScreenSection.OWNED)
			{
				m_transScrollSection.localPosition = new Vector3(GetScrollListPos((int)eSelectedElement), m_transScrollSection.localPosition.y, m_transScrollSection.localPosition.z);
			}
		}
		else
		{
			CreateStorePartsScrollList(eSelectedPartType, eSelectedLeague, eElement.NONE);

			MoveToStart(eLeague.BRONZE, eElement.NONE, false);
			RestructureUI(eLeague.PLATINUM, eSelectedLeague);

			m_btnPartCat.SetToggleState(0);

			if (eSelectedSection == eScreenSection.STORE)
			{
				m_transScrollSection.localPosition = new Vector3(GetScrollListPos((int)eSelectedLeague), m_transScrollSection.localPosition.y, m_transScrollSection.localPosition.z);
			}
			else if (eSelectedSection == eScreenSection.OWNED)
			{
				m_transScrollSection.localPosition = new Vector3(GetScrollListPos((int)eSelectedLeague), m_transScrollSection.localPosition.y, m_transScrollSection.localPosition.z);
			}
		}

		// The store tab shows the store list and its selection arrow. The owned tab rebuilds its
		// list for the remembered league and element before showing it.
		if (eSelectedSection == eScreenSection.STORE)
		{
			m_scrollStoreParts.gameObject.SetActive(true);
			m_scrollOwnedParts.gameObject.SetActive(false);

			Utility.HideTransform(m_btnOwned.transform.Find("selection_arrow"), -50.0f);
			Utility.UnhideTransform(m_btnStore.transform.Find("selection_arrow"));
		}
		else if (eSelectedSection == eScreenSection.OWNED)
		{
			if (eSelectedLeague == eLeague.ELEMENTAL)
			{
				CreateOwnedPartsScrollList(eSelectedPartType, eSelectedLeague, eSelectedElement);
			}
			else
			{
				CreateOwnedPartsScrollList(eSelectedPartType, eSelectedLeague, eElement.NONE);
			}
			m_scrollOwnedParts.gameObject.SetActive(true);
			m_scrollStoreParts.gameObject.SetActive(false);

			Utility.UnhideTransform(m_btnOwned.transform.Find("selection_arrow"));
			Utility.HideTransform(m_btnStore.transform.Find("selection_arrow"), -50.0f);
		}

		m_transScrollSection.gameObject.SetActive(true);
	}

	/// <summary>
	/// Part of IScreen. This screen has no named panels, so both methods do nothing.
	/// </summary>
	public void ShowPanel(string strPanelName)
	{
	}

	public void HidePanel()
	{
	}

	/// <summary>
	/// Always "NONE". Leaving this screen is handled in HandleBackKey instead.
	/// </summary>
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

	/// <summary>
	/// Teardown before leaving. It drops all pending changes, unloads each store row's thumbnail
	/// texture, hides the part panel, resets the static filters to Head, Bronze, Store and no
	/// element, and empties both lists.
	/// </summary>
	public void DestroyScreenElements()
	{
		MainController.m_objTempCustomRobotData = null;

		for (int i = 0; i < m_scrollStoreParts.Count; i++)
		{
			GameObject partContainer = m_scrollStoreParts.GetItem(i).gameObject;
			Transform partImgTrans = Utility.FindTransform(partContainer.transform, "part_img");
			Texture partImgTex = partImgTrans.GetComponent<Renderer>().material.GetTexture("_MainTex");
			Resources.UnloadAsset(partImgTex);
		}

		m_transPartInfoBg.gameObject.SetActive(false);

		eSelectedLeague = eLeague.BRONZE;
		eSelectedPartType = eBodyPartType.HEAD;
		eSelectedSection = eScreenSection.STORE;
		eSelectedElement = eElement.NONE;
		m_scrollStoreParts.ClearList(true);
		m_scrollOwnedParts.ClearList(true);
	}

	/// <summary>
	/// Returns the localised name of a part type for the no-parts message. HEAD and TORSO build
	/// their keys from the enum name, giving "head_btn_text" and "torso_btn_text"; the four limbs
	/// use fixed keys. Any other value gives an empty string.
	/// </summary>
	private string GetLocalizedPartTypeName(eBodyPartType ePartType)
	{
		string sPartTypeName = string.Empty;
		switch (ePartType)
		{
			case eBodyPartType.HEAD:
			case eBodyPartType.TORSO:
				sPartTypeName = GetValueText(ePartType.ToString().ToLower() + "_btn_text");
				break;

			case eBodyPartType.R_HANDS:
				sPartTypeName = GetValueText("right_hand_text");
				break;

			case eBodyPartType.L_HANDS:
				sPartTypeName = GetValueText("left_hand_text");
				break;

			case eBodyPartType.R_LEGS:
				sPartTypeName = GetValueText("right_leg_text");
				break;

			case eBodyPartType.L_LEGS:
				sPartTypeName = GetValueText("left_leg_text");
				break;
		}
		return sPartTypeName;
	}

	/// <summary>
	/// Rebuilds the store list from scratch. It unloads the old thumbnails, clears the rows, then
	/// adds one row for each available catalogue part of the given type and league. If the pending
	/// slot matches a row exactly (same robot, index -1, league and element), that row is selected
	/// and scrolled to; otherwise the part info panel is hidden.
	/// </summary>
	private void CreateStorePartsScrollList(eBodyPartType ePartType, eLeague eLeague, eElement eSelElement)
	{
		if (m_scrollStoreParts != null)
		{
			for (int i = 0; i < m_scrollStoreParts.Count; i++)
			{
				GameObject partContainer = m_scrollStoreParts.GetItem(i).gameObject;
				Transform partImgTrans = Utility.FindTransform(partContainer.transform, "part_img");
				Texture partImgTex = partImgTrans.GetComponent<Renderer>().material.GetTexture("_MainTex");
				Resources.UnloadAsset(partImgTex);
			}
			m_scrollStoreParts.ClearList(true);

			// Parts whose m_bIsAvailable is false are skipped below, so the row count can be
			// smaller than this list's count.
			m_listStoreParts = CRobotsInfo.Instance.GetPartsInfoList(ePartType, eLeague);

			UIRadioBtn containerBg = null;
			int itemIndex = 0;
			m_txtNoPartsOwned.Text = string.Empty;
			for (int i = 0; i < m_listStoreParts.Count; i++)
			{
				if (m_listStoreParts[i].m_bIsAvailable)
				{
					GameObject partContainer = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/byor/Customize/store_part_container", null, typeof(GameObject)));

					// The row name records the selection for CallbackStorePartSelected, which
					// splits it on '-'. For a robot "rex" it reads "rex-HEAD-BRONZE-NONE". Robot
					// names must therefore contain no '-'.
					partContainer.name = m_listStoreParts[i].m_sRobotName + "-" + ePartType.ToString() + "-" + eLeague.ToString() + "-" + eSelElement.ToString();

					UIRadioBtn btnContainerBg = Utility.FindTransform(partContainer.transform, "container_bg").GetComponent<UIRadioBtn>();
					btnContainerBg.SetValueChangedDelegate(CallbackStorePartSelected);
					btnContainerBg.useParentForGrouping = false;
					// This is a quick fix for the multiple radio btn scrolled issue 
					btnContainerBg.radioGroup = 5;

					// league info
					UIStateToggleBtn btnPartLeague = Utility.FindTransform(partContainer.transform, "part_league").GetComponent<UIStateToggleBtn>();
					SpriteText txtLeague = Utility.FindTransform(partContainer.transform, "league_icon").GetComponent<SpriteText>();
					// Values below 4 are treated as metal leagues and use toggle states 0 to 3
					// with the league symbol. Otherwise the state is 4 plus the element value, so
					// an element with value 2 gives state 6, and the element symbol is shown.
					if ((int)eLeague < 4)
					{
						btnPartLeague.SetToggleState((int)eLeague);
						txtLeague.Text = Globals.GetLeagueSymbol(eLeague);
					}
					else
					{
						int index = 4 + (int)eSelElement;
						btnPartLeague.SetToggleState(index);
						txtLeague.Text = Globals.GetElementSymbol(eSelElement);
					}

					// category info
					SpriteText txtPartCat = Utility.FindTransform(partContainer.transform, "cat_text").GetComponent<SpriteText>();
					txtPartCat.Text = Globals.GetCategoryText(CRobotsInfo.Instance.GetRobotCategory(m_listStoreParts[i].m_sRobotName));

					// part image
					Transform partImgTrans = Utility.FindTransform(partContainer.transform, "part_img");
					// The thumbnail path is "byor/thumbnails/<league value>_<robot>_<part>" in
					// lower case, for example "byor/thumbnails/2_rex_torso". Elemental parts use
					// the platinum value instead. When no texture loads, the row keeps whatever
					// texture its material already had.
					int iLeague = (int)eLeague;
					if ((int)eLeague > 3)
					{
						// the out of league element-league parts take platinum league part images.
						iLeague = (int)global::eLeague.PLATINUM;
					}
					string sPartImgName = "byor/thumbnails/"
						+ iLeague + "_"
						+ m_listStoreParts[i].m_sRobotName.ToLower() + "_"
						+ ePartType.ToString().ToLower();
					Texture partImgTex = (Texture)AssetBundles.LoadResource(sPartImgName, null, typeof(Texture));
					if (partImgTex != null)
					{
						partImgTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", partImgTex);
					}

					// rank
					SpriteText txtPartRank = Utility.FindTransform(partContainer.transform, "rank").GetComponent<SpriteText>();
					// Reads the Base-stage rank from the upgrades dictionary under the key "base",
					// so every catalogue part needs that entry or the lookup throws.
					txtPartRank.Text = "*" + m_listStoreParts[i].m_dictUpgrades[eUpgradeStage.Base.ToString().ToLower()].m_objStageAps.Rank;

					// locked status
					Transform partLockedTrans = Utility.FindTransform(partContainer.transform, "locked");
					// During the parts tutorial, catalogue indices above 6 (the eighth entry
					// onward) show the lock. The test uses the catalogue index i, so skipped
					// unavailable parts before a row still count toward it.
					if (i > 6 && IsPartsFTUEOn())
					{
						Utility.UnhideTransform(partLockedTrans, -1.5f);
					}
					else
					{
						Utility.HideTransform(partLockedTrans, -50.0f);
					}

					m_scrollStoreParts.AddItem(partContainer);

					// A row matches only a pending store preview, that is index -1 with the same
					// robot, league and element. itemIndex keeps the catalogue index i of the
					// match.
					if (!string.IsNullOrEmpty(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)ePartType])
									&& MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)ePartType] == m_listStoreParts[i].m_sRobotName
									&& MainController.m_objTempCustomRobotData.CustomRobotPartIndex[(int)ePartType] == -1
									&& MainController.m_objTempCustomRobotData.CustomRobotPartLeague[(int)ePartType] == (int)eLeague
									&& MainController.m_objTempCustomRobotData.CustomRobotPartElement[(int)ePartType] == (int)eSelElement)
					{
						containerBg = btnContainerBg;
						itemIndex = i;
					}
				}
			}

			// With no match the part info panel is hidden, so it cannot keep showing a part from
			// an earlier filter.
			if (containerBg != null)
			{
				containerBg.Value = true;

				m_scrollStoreParts.ScrollToItem(itemIndex, 0.1f);
			}
			else
			{
				m_transPartInfoBg.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Refreshes the store list by reusing existing row objects. Rows under the list's first child
	/// are renamed and rewritten in place. It falls back to CreateStorePartsScrollList when there
	/// are no rows yet or when the sizes differ.
	/// </summary>
	private void UpdateStorePartsScrollList(eBodyPartType ePartType, eLeague eLeague, eElement eSelElement)
	{
		if (m_scrollStoreParts != null)
		{
			if (m_scrollStoreParts.transform.GetChild(0).childCount <= 0)
			{
				// This fallback builds from the static selection fields, not from the arguments.
				CreateStorePartsScrollList(eSelectedPartType, eSelectedLeague, eSelectedElement);
				return;
			}

			m_listStoreParts = CRobotsInfo.Instance.GetPartsInfoList(ePartType, eLeague);

			// Rows can only be reused when there is exactly one row per part.
			if (m_listStoreParts.Count != m_scrollStoreParts.Count)
			{
				CreateStorePartsScrollList(ePartType, eLeague, eSelElement);
				return;
			}

			UIRadioBtn containerBg = null;
			int itemIndex = 0;
			m_txtNoPartsOwned.Text = string.Empty;
			for (int i = 0; i < m_listStoreParts.Count; i++)
			{
				if (m_listStoreParts[i].m_bIsAvailable)
				{
					// Row i is assumed to be child i. The count check above is what keeps this
					// lookup in range.
					GameObject partContainer = m_scrollStoreParts.transform.GetChild(0).GetChild(i).gameObject;

					partContainer.name = m_listStoreParts[i].m_sRobotName + "-" + ePartType.ToString() + "-" + eLeague.ToString() + "-" + eSelElement.ToString();

					UIRadioBtn btnContainerBg = Utility.FindTransform(partContainer.transform, "container_bg").GetComponent<UIRadioBtn>();
					// Each reused row is deselected first, so a highlight left from the previous
					// filter cannot remain. The matching rule below then selects the pending part
					// again.
					btnContainerBg.SetValueRSC(false);
					btnContainerBg.SetValueChangedDelegate(CallbackStorePartSelected);
					btnContainerBg.useParentForGrouping = false;
					// This is a quick fix for the multiple radio btn scrolled issue 
					btnContainerBg.radioGroup = 5;

					// league info
					UIStateToggleBtn btnPartLeague = Utility.FindTransform(partContainer.transform, "part_league").GetComponent<UIStateToggleBtn>();
					SpriteText txtLeague = Utility.FindTransform(partContainer.transform, "league_icon").GetComponent<SpriteText>();
					if ((int)eLeague < 4)
					{
						btnPartLeague.SetToggleState((int)eLeague);
						txtLeague.Text = Globals.GetLeagueSymbol(eLeague);
					}
					else
					{
						int index = 4 + (int)eSelElement;
						btnPartLeague.SetToggleState(index);
						txtLeague.Text = Globals.GetElementSymbol(eSelElement);
					}

					// category info
					SpriteText txtPartCat = Utility.FindTransform(partContainer.transform, "cat_text").GetComponent<SpriteText>();
					txtPartCat.Text = Globals.GetCategoryText(CRobotsInfo.Instance.GetRobotCategory(m_listStoreParts[i].m_sRobotName));

					// part image
					Transform partImgTrans = Utility.FindTransform(partContainer.transform, "part_img");
					int iLeague = (int)eLeague;
					if ((int)eLeague > 3)
					{
						// the out of league element-league parts take platinum league part images.
						iLeague = (int)global::eLeague.PLATINUM;
					}
					string sPartImgName = "byor/thumbnails/"
						+ iLeague + "_"
						+ m_listStoreParts[i].m_sRobotName.ToLower() + "_"
						+ ePartType.ToString().ToLower();
					Texture partImgTex = (Texture)AssetBundles.LoadResource(sPartImgName, null, typeof(Texture));
					if (partImgTex != null)
					{
						partImgTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", partImgTex);
					}

					// rank
					SpriteText txtPartRank = Utility.FindTransform(partContainer.transform, "rank").GetComponent<SpriteText>();
					txtPartRank.Text = "*" + m_listStoreParts[i].m_dictUpgrades[eUpgradeStage.Base.ToString().ToLower()].m_objStageAps.Rank;

					// locked status
					Transform partLockedTrans = Utility.FindTransform(partContainer.transform, "locked");
					if (i > 6 && IsPartsFTUEOn())
					{
						Utility.UnhideTransform(partLockedTrans, -1.5f);
					}
					else
					{
						Utility.HideTransform(partLockedTrans, -50.0f);
					}

					if (!string.IsNullOrEmpty(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)ePartType])
									&& MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)ePartType] == m_listStoreParts[i].m_sRobotName
									&& MainController.m_objTempCustomRobotData.CustomRobotPartIndex[(int)ePartType] == -1
									&& MainController.m_objTempCustomRobotData.CustomRobotPartLeague[(int)ePartType] == (int)eLeague
									&& MainController.m_objTempCustomRobotData.CustomRobotPartElement[(int)ePartType] == (int)eSelElement)
					{
						containerBg = btnContainerBg;
						itemIndex = i;
					}
				}
			}

			if (containerBg != null)
			{
				containerBg.Value = true;

				m_scrollStoreParts.ScrollToItem(itemIndex, 0.1f);
			}
			else
			{
				m_transPartInfoBg.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Rebuilds the owned list. There is one row for each inventory copy j (0 to m_iCount-1) of
	/// each owned part whose copy has the filtered league and element. Row names add "-j", for
	/// example "rex-HEAD-GOLD-NONE-1", so selection can find the exact copy. iCount counts rows,
	/// separately from j. The selected row is then parsed and the info panel refreshed, and the
	/// no-parts message is set.
	/// </summary>
	private void CreateOwnedPartsScrollList(eBodyPartType ePartType, eLeague eLeague, eElement eSelElement)
	{
		if (m_scrollOwnedParts != null)
		{
			for (int i = 0; i < m_scrollOwnedParts.Count; i++)
			{
				GameObject partContainer = m_scrollOwnedParts.GetItem(i).gameObject;
				Transform partImgTrans = Utility.FindTransform(partContainer.transform, "part_img");
				Texture partImgTex = partImgTrans.GetComponent<Renderer>().material.GetTexture("_MainTex");
				Resources.UnloadAsset(partImgTex);
			}
			m_scrollOwnedParts.ClearList(true);

			m_listOwnedParts = COwnedPartsInfo.Instance.GetPartsInfoList(ePartType);

			UIRadioBtn containerBg = null;
			int itemIndex = 0;
			int iCount = 0;
			for (int i = 0; i < m_listOwnedParts.Count; i++)
			{
				for (int j = 0; j < m_listOwnedParts[i].m_iCount; j++)
				{
					// Both the league and the element must match. Metal filters pass NONE, so only
					// copies with no element appear there.
					if (m_listOwnedParts[i].m_lOwnedPartUpgradesInfo[j].m_eCurrLeague == eLeague && m_listOwnedParts[i].m_lOwnedPartUpgradesInfo[j].m_eElement == eSelElement)
					{
						GameObject partContainer = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/byor/Customize/owned_part_container", null, typeof(GameObject)));

						partContainer.name = m_listOwnedParts[i].m_sRobotName + "-" + ePartType.ToString() + "-" + eLeague.ToString() + "-" + eSelElement.ToString() + "-" + j;

						UIRadioBtn btnContainerBg = Utility.FindTransform(partContainer.transform, "container_bg").GetComponent<UIRadioBtn>();
						btnContainerBg.SetValueChangedDelegate(CallbackOwnedPartSelected);
						btnContainerBg.useParentForGrouping = false;
						// This is a quick fix for the multiple radio btn scrolled issue 
						btnContainerBg.radioGroup = 6;

						// league info
						UIStateToggleBtn btnPartLeague = Utility.FindTransform(partContainer.transform, "part_league").GetComponent<UIStateToggleBtn>();
						SpriteText txtLeague = Utility.FindTransform(partContainer.transform, "league_icon").GetComponent<SpriteText>();
						if ((int)eLeague < 4)
						{
							btnPartLeague.SetToggleState((int)eLeague);
							txtLeague.Text = Globals.GetLeagueSymbol(eLeague);
						}
						else
						{
							int index = 4 + (int)eSelectedElement;
							btnPartLeague.SetToggleState(index);
							txtLeague.Text = Globals.GetElementSymbol(eSelectedElement);
						}

						// category info
						SpriteText txtPartCat = Utility.FindTransform(partContainer.transform, "cat_text").GetComponent<SpriteText>();
						txtPartCat.Text = Globals.GetCategoryText(CRobotsInfo.Instance.GetRobotCategory(m_listOwnedParts[i].m_sRobotName));

						// part image
						Transform partImgTrans = Utility.FindTransform(partContainer.transform, "part_img");
						int iLeague = (int)eLeague;
						if ((int)eLeague > 3)
						{
							// the out of league element-league parts take platinum league part images.
							iLeague = (int)global::eLeague.PLATINUM;
						}
						string sPartImgName = "byor/thumbnails/"
							+ iLeague + "_"
							+ m_listOwnedParts[i].m_sRobotName.ToLower() + "_"
							+ ePartType.ToString().ToLower();
						Texture partImgTex = (Texture)AssetBundles.LoadResource(sPartImgName, null, typeof(Texture));
						if (partImgTex != null)
						{
							partImgTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", partImgTex);
						}

						// rank
						SpriteText txtPartRank = Utility.FindTransform(partContainer.transform, "rank").GetComponent<SpriteText>();
						txtPartRank.Text = "*" + m_listOwnedParts[i].m_lOwnedPartUpgradesInfo[j].m_objCurrAPS.Rank;

						// part stage
						Transform partStageTagTrans = Utility.FindTransform(partContainer.transform, "part_stage_tag");
						// The stage tag shows the copy's upgrade stage number.
						partStageTagTrans.GetComponent<UIButton>().Text = m_listOwnedParts[i].m_lOwnedPartUpgradesInfo[j].m_iUpgradeStage.ToString();

						// A pending change takes priority: when the pending slot holds another
						// part, the saved, equipped copy is not preselected.
						if (!string.IsNullOrEmpty(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)ePartType]))
						{
							if (MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)ePartType] == m_listOwnedParts[i].m_sRobotName
									&& MainController.m_objTempCustomRobotData.CustomRobotPartIndex[(int)ePartType] == j
									&& MainController.m_objTempCustomRobotData.CustomRobotPartLeague[(int)ePartType] == (int)eLeague
									&& MainController.m_objTempCustomRobotData.CustomRobotPartElement[(int)ePartType] == (int)eSelElement)
							{
								containerBg = btnContainerBg;
								itemIndex = iCount;
							}
						}
						else if (MainController.m_objCustomRobotData != null && !string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType])
									&& MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType] == m_listOwnedParts[i].m_sRobotName
									&& MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)ePartType] == j
									&& MainController.m_objCustomRobotData.CustomRobotPartLeague[(int)ePartType] == (int)eLeague
									&& MainController.m_objCustomRobotData.CustomRobotPartElement[(int)ePartType] == (int)eSelElement)
						{
							containerBg = btnContainerBg;
							itemIndex = iCount;
						}
						m_scrollOwnedParts.AddItem(partContainer);
						iCount++;
					}
				}
			}

			if (containerBg != null)
			{
				containerBg.SetValueRSC(true);

				m_scrollOwnedParts.ScrollToItem(itemIndex, 0.1f);

				// The chosen row's name is split again: index 4 is the inventory copy j, which is
				// needed to fetch the right upgrade entry.
				string[] objNames = containerBg.Container.name.Split(new char[] { '-' });
				string sRobotName = objNames[0];
				eBodyPartType ePartType1 = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), objNames[1].ToUpper());
				eLeague eLeague1 = (eLeague)Enum.Parse(typeof(eLeague), objNames[2].ToUpper());
				eElement eElement = (eElement)Enum.Parse(typeof(eElement), objNames[3].ToUpper());
				int iIndex = Convert.ToInt32(objNames[4]);

				if (!string.IsNullOrEmpty(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)ePartType]))
				{
					if (MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)ePartType] == sRobotName
									&& MainController.m_objTempCustomRobotData.CustomRobotPartIndex[(int)ePartType] == iIndex
									&& MainController.m_objTempCustomRobotData.CustomRobotPartLeague[(int)ePartType] == (int)eLeague1
									&& MainController.m_objTempCustomRobotData.CustomRobotPartElement[(int)ePartType] == (int)eElement)
					{
						COwnedPart objPart = COwnedPartsInfo.Instance.GetPartInfo(sRobotName, ePartType, iIndex);
						UpdateOwnedPartInfoOnScreen(objPart, iIndex);
					}
				}
				else if (MainController.m_objCustomRobotData != null && !string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType])
									&& MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType] == sRobotName
									&& MainController.m_objCustomRobotData.CustomRobotPartLeague[(int)ePartType] == (int)eLeague1
									&& MainController.m_objCustomRobotData.CustomRobotPartElement[(int)ePartType] == (int)eElement
									&& MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)ePartType] == iIndex)
				{
					COwnedPart objPart = COwnedPartsInfo.Instance.GetPartInfo(sRobotName, ePartType, iIndex);
					UpdateOwnedPartInfoOnScreen(objPart, iIndex);
				}
			}
			else
			{
				m_transPartInfoBg.gameObject.SetActive(false);
			}

			// The message is empty when at least one row exists. Otherwise it formats
			// no_parts_owned_text with the part name and a league key such as "gold_text", or for
			// elemental filters an element key such as "fire_text".
			if ((int)eLeague < 4)
			{
				m_txtNoPartsOwned.Text = 0 < iCount ? string.Empty : string.Format(GetValueText("no_parts_owned_text"), GetLocalizedPartTypeName(ePartType), GetValueText(eLeague.ToString().ToLower() + "_text"));
			}
			else
			{
				m_txtNoPartsOwned.Text = 0 < iCount ? string.Empty : string.Format(GetValueText("no_parts_owned_text"), GetLocalizedPartTypeName(ePartType), GetValueText(eSelElement.ToString().ToLower() + "_text"));
			}
		}
	}

	/// <summary>
	/// Radio buttons also call back when turned off, and that path only hides the selection arrow.
	/// The store tab reuses rows through UpdateStorePartsScrollList, while the owned tab is always
	/// rebuilt and clears the owned badge. Either selection hides the part panel and closes the
	/// info overlay.
	/// </summary>
	private void CallbackSectionSelected(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		if (obj != null)
		{
			UIRadioBtn btnSelected = (UIRadioBtn)obj;
			if (btnSelected.Value)
			{
				Utility.UnhideTransform(btnSelected.transform.Find("selection_arrow"));
				m_transPartInfoBg.gameObject.SetActive(false);

				if (obj.name == m_btnStore.name)
				{
					m_scrollOwnedParts.gameObject.SetActive(false);
					m_scrollStoreParts.gameObject.SetActive(true);

					eSelectedSection = eScreenSection.STORE;
					UpdateStorePartsScrollList(eSelectedPartType, eSelectedLeague, eSelectedElement);
				}
				else if (obj.name == m_btnOwned.name)
				{
					m_scrollStoreParts.gameObject.SetActive(false);
					m_scrollOwnedParts.gameObject.SetActive(true);

					eSelectedSection = eScreenSection.OWNED;
					CreateOwnedPartsScrollList(eSelectedPartType, eSelectedLeague, eSelectedElement);

					if (bShowOwnedBadge)
					{
						bShowOwnedBadge = false;
						m_transOwnedBadge.gameObject.SetActive(bShowOwnedBadge);
					}
				}

                SetInfoSection(false);
                m_btnInfo.gameObject.SetActive(false);
                m_btnInfo.SetToggleState(1, true);
            }
			else
			{
				Utility.HideTransform(btnSelected.transform.Find("selection_arrow"), -50.0f);
			}
		}
	}

	/// <summary>
	/// Any name that matches none of the six buttons falls back to HEAD.
	/// </summary>
	private eBodyPartType GetBodyPartType(string name)
	{
		eBodyPartType ePartType = eBodyPartType.HEAD;
		if (name == m_btnHead.name)
		{
			ePartType = eBodyPartType.HEAD;
		}
		else if (name == m_btnTorso.name)
		{
			ePartType = eBodyPartType.TORSO;
		}
		else if (name == m_btnRightHand.name)
		{
			ePartType = eBodyPartType.R_HANDS;
		}
		else if (name == m_btnLeftHand.name)
		{
			ePartType = eBodyPartType.L_HANDS;
		}
		else if (name == m_btnRightLeg.name)
		{
			ePartType = eBodyPartType.R_LEGS;
		}
		else if (name == m_btnLeftLeg.name)
		{
			ePartType = eBodyPartType.L_LEGS;
		}
		return ePartType;
	}

	/// <summary>
	/// Acts only when the tapped button turns on. It records the part type, hides the part panel
	/// and refreshes the list of the active tab, then moves the tutorial on where needed.
	/// </summary>
	private void CallbackPartTypeSelected(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		if (obj != null)
		{
			UIRadioBtn selTypeBtn = (UIRadioBtn)obj;
			if (selTypeBtn.Value)
			{
				m_transPartInfoBg.gameObject.SetActive(false);
				eSelectedPartType = GetBodyPartType(obj.name);

				if (eSelectedSection == eScreenSection.STORE)
				{
					UpdateStorePartsScrollList(eSelectedPartType, eSelectedLeague, eSelectedElement);
				}
				else if (eSelectedSection == eScreenSection.OWNED)
				{
					CreateOwnedPartsScrollList(eSelectedPartType, eSelectedLeague, eSelectedElement);
				}

				// Any part-type selection advances SELECT_HEAD, because in that step ShowTutorial
				// leaves only the head button enabled. SELECT_TORSO advances only when the torso
				// button is the one that is now on.
				if (Globals.CurrTutorialState == eTutorialStates.PARTSEL_SELECT_HEAD)
				{
					Globals.CurrTutorialState = eTutorialStates.PARTSEL_APPLY_ONE_OF_HEAD;
					ShowTutorial();
					if (Globals.gRGAEnable)
					{
						RalletecMobileAnalyticsManager.getInstance().SendEvent(
							"FTUE",
							"Tap_Select_Head",
							string.Empty, string.Empty, string.Empty
							);
					}
				}
				else if (Globals.CurrTutorialState == eTutorialStates.PARTSEL_SELECT_TORSO)
				{
					if (m_btnTorso.Value == true)
					{
						Globals.CurrTutorialState = eTutorialStates.PARTSEL_APPLY_ONE_OF_TORSO;
						ShowTutorial();
						if (Globals.gRGAEnable)
						{
							RalletecMobileAnalyticsManager.getInstance().SendEvent(
								"FTUE",
								"Tap_Select_Torso",
								string.Empty, string.Empty, string.Empty
								);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the selected_state indicator on each part-type button. It is on when the slot has no
	/// pending change and a saved part exists, and off when a change is pending or the slot is
	/// empty. The six cases differ only in which button they write to. m_objCustomRobotData must be
	/// set whenever a pending slot is empty.
	/// </summary>
	private void UpdatePartTypeEquippedStatus()
	{
		for (int iPartType = 0; iPartType < 6; iPartType++)
		{
			bool bValue = false;
			switch ((eBodyPartType)iPartType)
			{
				case eBodyPartType.HEAD:
					if (!string.IsNullOrEmpty(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[iPartType]))
					{
						bValue = false;
					}
					else if (!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotPartInfo[iPartType]))
					{
						bValue = true;
					}
					Utility.FindTransform(m_btnHead.transform, "selected_state").GetComponent<UIRadioBtn>().Value = bValue;
					break;

				case eBodyPartType.TORSO:
					if (!string.IsNullOrEmpty(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[iPartType]))
					{
						bValue = false;
					}
					else if (!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotPartInfo[iPartType]))
					{
						bValue = true;
					}
					Utility.FindTransform(m_btnTorso.transform, "selected_state").GetComponent<UIRadioBtn>().Value = bValue;
					break;

				case eBodyPartType.R_HANDS:
					if (!string.IsNullOrEmpty(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[iPartType]))
					{
						bValue = false;
					}
					else if (!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotPartInfo[iPartType]))
					{
						bValue = true;
					}
					Utility.FindTransform(m_btnRightHand.transform, "selected_state").GetComponent<UIRadioBtn>().Value = bValue;
					break;

				case eBodyPartType.L_HANDS:
					if (!string.IsNullOrEmpty(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[iPartType]))
					{
						bValue = false;
					}
					else if (!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotPartInfo[iPartType]))
					{
						bValue = true;
					}
					Utility.FindTransform(m_btnLeftHand.transform, "selected_state").GetComponent<UIRadioBtn>().Value = bValue;
					break;

				case eBodyPartType.R_LEGS:
					if (!string.IsNullOrEmpty(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[iPartType]))
					{
						bValue = false;
					}
					else if (!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotPartInfo[iPartType]))
					{
						bValue = true;
					}
					Utility.FindTransform(m_btnRightLeg.transform, "selected_state").GetComponent<UIRadioBtn>().Value = bValue;
					break;

				case eBodyPartType.L_LEGS:
					if (!string.IsNullOrEmpty(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[iPartType]))
					{
						bValue = false;
					}
					else if (!string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotPartInfo[iPartType]))
					{
						bValue = true;
					}
					Utility.FindTransform(m_btnLeftLeg.transform, "selected_state").GetComponent<UIRadioBtn>().Value = bValue;
					break;
			}
		}
	}

	/// <summary>
	/// Acts only when a row turns on. It rebuilds the filter from the row name, shows the catalogue
	/// details and swaps the part on the 3D preview. It then records the part as pending with index
	/// -1, so the purchase handlers and the rank header treat it as an unbought store part. For
	/// example, row "rex-TORSO-GOLD-NONE" makes the pending torso rex, gold, with no element.
	/// </summary>
	private void CallbackStorePartSelected(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		UIRadioBtn objBtn = (UIRadioBtn)obj;
		if (objBtn.Value)
		{
			string[] objNames = obj.Container.name.Split(new char[] { '-' });
			string sRobotName = objNames[0];
			eBodyPartType ePartType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), objNames[1].ToUpper());
			eLeague eLeague = (eLeague)Enum.Parse(typeof(eLeague), objNames[2].ToUpper());
			eElement eElement = (eElement)Enum.Parse(typeof(eElement), objNames[3].ToUpper());

			CPart objPart = CRobotsInfo.Instance.GetPartInfo(sRobotName, ePartType, eLeague);
			UpdateStorePartInfoOnScreen(objPart);

			MainController.m_objCustomRobot.ChangeRobotPart(ePartType, sRobotName, eLeague, eElement, false);

			MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)ePartType] = sRobotName;
			MainController.m_objTempCustomRobotData.CustomRobotPartIndex[(int)ePartType] = -1;
			MainController.m_objTempCustomRobotData.CustomRobotPartLeague[(int)ePartType] = (int)eLeague;
			MainController.m_objTempCustomRobotData.CustomRobotPartElement[(int)ePartType] = (int)eElement;

			UpdatePartTypeEquippedStatus();
			UpdateCustomRobotInfo();
			// The analytics label reads like "TORSO;rex;GOLD;Store".
			string partInfo = ePartType.ToString() + ";" + sRobotName + ";" + eLeague.ToString() + ";Store";
			if (Globals.gRGAEnable)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent(
					 "Parts_Explore",
					 partInfo,
					 string.Empty,
					 string.Empty,
					 string.Empty
				);
			}

			// Once a head is picked in the APPLY_ONE_OF_HEAD step, the narrator box is hidden.
			if (IsPartsFTUEOn())
			{
				if (Globals.CurrTutorialState == eTutorialStates.PARTSEL_APPLY_ONE_OF_HEAD)
				{
					m_transNarrator.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Fills the detail panel for a catalogue part, or hides it when the part is null. The pricing
	/// area follows the first rule that matches. An elemental part below the unlock progress shows
	/// an unlock message. An elemental part whose element differs from the saved robot's element
	/// shows a warning. The "patriot" part shows challenge texts. Anything else shows prices.
	/// </summary>
	private void UpdateStorePartInfoOnScreen(CPart part)
	{
		if (part != null)
		{
			m_transPartInfoBg.gameObject.SetActive(true);

			if (!IsPartsFTUEOn())
			{
				m_btnInfo.gameObject.SetActive(true);
			}

			// Comparing the enum names gives the same result as comparing the enum values.
			if (Equals(part.m_eLeague.ToString(), eLeague.ELEMENTAL.ToString()))
			{
				m_txtLeagueSymbol.Text = Globals.GetElementSymbol(eSelectedElement);
			}
			else
			{
				m_txtLeagueSymbol.Text = Globals.GetLeagueSymbol(part.m_eLeague);
			}

			m_txtSelRobotName.Text = part.m_sRobotName.ToUpper();
			m_txtSelPartStage.Text = "0";
			m_txtSelPartRank.Text = "*" + part.GetPartStageAPS(eUpgradeStage.Base).Rank;
			// The maximum rank is the catalogue APS rank at Stage7 for this part and league.
			m_txtSelPartMaxRank.Text = GetValueText("max_text") +
											" : " +
											CRobotsInfo.Instance.GetPartAPS(part.m_sRobotName, part.m_ePartType, part.m_eLeague, eUpgradeStage.Stage7).Rank;
			m_txtThumbCat.Text = Globals.GetCategoryText(CRobotsInfo.Instance.GetRobotCategory(part.m_sRobotName));
			m_txtThumbRank.Text = "*" + part.GetPartStageAPS(eUpgradeStage.Base).Rank;

			m_txtThumbLeague.Text = m_txtLeagueSymbol.Text;
			m_txtThumbStage.Text = "0";

			if ((int)part.m_eLeague < 4)
			{
				m_btnLeagueThumb.SetToggleState((int)part.m_eLeague);
			}
			else
			{
				int index = 4 + (int)eSelectedElement;
				m_btnLeagueThumb.SetToggleState(index);
			}

			// part image
			Transform partImgTrans = Utility.FindTransform(m_transPartInfoBg, "part_img");
			int partLeague = (int)part.m_eLeague;
			if ((int)part.m_eLeague > 3)
			{
				// the out of league element-league parts take platinum league part images.
				partLeague = (int)eLeague.PLATINUM;
			}
			string sPartImgName = "byor/thumbnails/"+ partLeague + "_"
									+ part.m_sRobotName.ToLower() + "_"
									+ part.m_ePartType.ToString().ToLower();
			Texture partImgTex = (Texture)AssetBundles.LoadResource(sPartImgName, null, typeof(Texture));
			if (partImgTex != null)
			{
				partImgTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", partImgTex);
			}

			// part info selected btn
			if (part.m_eLeague == eLeague.ELEMENTAL
				&& (Tournament.Instance.CurrentProgressedTier < Globals.UNLOCK_ELEMENTAL_PART_TIER || (Tournament.Instance.CurrentProgressedTier == Globals.UNLOCK_ELEMENTAL_PART_TIER && Tournament.Instance.PlayerProgressionFightIndex < Globals.UNLOCK_ELEMENTAL_PART_FIGHT)))
			{
				// The tier in the message is the unlock tier plus one, so an unlock tier of 2
				// shows 3.
				m_txtPurchaseWarning.Text = string.Format(GetValueText("unlock_element_part_message"), Globals.UNLOCK_ELEMENTAL_PART_TIER + 1);
				m_transPricingSection.gameObject.SetActive(false);
			}
			else if (part.m_eLeague == eLeague.ELEMENTAL && MainController.m_objCustomRobotData != null && MainController.m_objCustomRobotData.IsAnyPartElement() != eElement.NONE && eSelectedElement != MainController.m_objCustomRobotData.IsAnyPartElement())
			{
				m_txtPurchaseWarning.Text = GetValueText("element_warning");
				m_transPricingSection.gameObject.SetActive(false);
			}
			else if (Equals(part.m_sRobotName, "patriot"))
			{
				m_transPricingSection.gameObject.SetActive(false);

				if (ChallengesInfo.Instance.IsChallengeZoneOver("RC6"))
				{
					m_txtPurchaseWarning.Text = GetValueText("edit_challenge_over_text");
				}
				else
				{
					if (COwnedPartsInfo.Instance.IsPartOwned(part.m_sRobotName, part.m_ePartType, part.m_eLeague, eSelectedElement))
					{
						m_txtPurchaseWarning.Text = GetValueText("edit_challange_partowned_text");
					}
					else
					{
						m_txtPurchaseWarning.Text = GetValueText("edit_play_challenge_text");
					}
				}
			}
			else
			{
				m_transPricingSection.gameObject.SetActive(true);
				m_txtPurchaseWarning.Text = string.Empty;

				// Coins are prefixed "£" and cash "$". Both buttons start at x ±2.25 with "OR"
				// between them.
				m_btnSilverBuy.Text = "£" + part.m_objCost.Coins.ToString();
				m_btnGoldBuy.Text = "$" + part.m_objCost.Cash.ToString();

				m_btnSilverBuy.gameObject.SetActive(true);
				m_btnGoldBuy.gameObject.SetActive(true);

				m_txtOr.Text = "OR";

				m_btnSilverBuy.transform.localPosition = new Vector3(-2.25f,
																		m_btnSilverBuy.transform.localPosition.y,
																		m_btnSilverBuy.transform.localPosition.z);
				m_btnGoldBuy.transform.localPosition = new Vector3(2.25f,
																	m_btnGoldBuy.transform.localPosition.y,
																	m_btnGoldBuy.transform.localPosition.z);

				// A cash price of zero or less, or the tutorial, hides the gold button and centres
				// silver at x 0. A coin price of zero or less does the same for silver. When both
				// apply, both buttons are hidden and "OR" is blank.
				if (part.m_objCost.Cash <= 0 || IsPartsFTUEOn())
				{
					m_btnGoldBuy.gameObject.SetActive(false);
					m_txtOr.Text = string.Empty;
					m_btnSilverBuy.transform.localPosition = new Vector3(0.0f,
																			m_btnSilverBuy.transform.localPosition.y,
																			m_btnSilverBuy.transform.localPosition.z);
				}

				if (part.m_objCost.Coins <= 0)
				{
					m_btnSilverBuy.gameObject.SetActive(false);
					m_txtOr.Text = string.Empty;
					m_btnGoldBuy.transform.localPosition = new Vector3(0.0f,
																		m_btnGoldBuy.transform.localPosition.y,
																		m_btnGoldBuy.transform.localPosition.z);
				}
			}

			// part info owned btn
			m_transOwnedSection.gameObject.SetActive(false);

			// In the two tutorial apply steps, the buy arrow loops at a fixed spot under pricing
			// and the select-part arrow is stopped and hidden.
			if (Globals.BYORTutorialModeActive)
			{
				if (Globals.CurrTutorialState == eTutorialStates.PARTSEL_APPLY_ONE_OF_HEAD
					|| Globals.CurrTutorialState == eTutorialStates.PARTSEL_APPLY_ONE_OF_TORSO)
				{
					m_objMainControllerHandle.obj_MoveSystem.Remove(m_transBuyArrow);
					m_transBuyArrow.localPosition = new Vector3(0.0f, -2.0f, -3.0f);
					m_objMainControllerHandle.obj_MoveSystem.LoopY(m_transBuyArrow, 0.75f, 0.275f);

					m_objMainControllerHandle.obj_MoveSystem.Remove(m_transSelectPartArrow);
					m_transSelectPartArrow.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			m_transPartInfoBg.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Acts only when a row turns on. It parses the row name, including the inventory index, fills
	/// the panel and updates the preview. If the tapped copy is exactly the saved part in that
	/// slot, the pending slot is cleared (empty name, -1 elsewhere), so no unsaved change remains.
	/// For example, with rex copy 0 saved as the head, tapping copy 1 makes it pending, and tapping
	/// copy 0 clears the pending head.
	/// </summary>
	private void CallbackOwnedPartSelected(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		UIRadioBtn objBtn = (UIRadioBtn)obj;
		if (objBtn.Value)
		{
			if (Debug.isDebugBuild)
			{
				Debug.LogError("CallbackOwnedPartSelected -> " + obj.Container.name);
			}

			string[] objNames = obj.Container.name.Split(new char[] { '-' });
			string sRobotName = objNames[0];
			eBodyPartType ePartType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), objNames[1].ToUpper());
			eLeague eLeague = (eLeague)Enum.Parse(typeof(eLeague), objNames[2].ToUpper());
			eElement eElement = (eElement)Enum.Parse(typeof(eElement), objNames[3].ToUpper());
			int iIndex = Convert.ToInt32(objNames[4]);

			COwnedPart objPart = COwnedPartsInfo.Instance.GetPartInfo(sRobotName, ePartType, iIndex);
			UpdateOwnedPartInfoOnScreen(objPart, iIndex);

			MainController.m_objCustomRobot.ChangeRobotPart(ePartType, sRobotName, eLeague, eElement, false);
			if (MainController.m_objCustomRobotData != null && !string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType])
				&& MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType] == sRobotName
				&& MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)ePartType] == iIndex
				&& MainController.m_objCustomRobotData.CustomRobotPartLeague[(int)ePartType] == (int)eLeague
				&& MainController.m_objCustomRobotData.CustomRobotPartElement[(int)ePartType] == (int)eElement)
			{
				MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)ePartType] = string.Empty;
				MainController.m_objTempCustomRobotData.CustomRobotPartIndex[(int)ePartType] = -1;
				MainController.m_objTempCustomRobotData.CustomRobotPartLeague[(int)ePartType] = -1;
				MainController.m_objTempCustomRobotData.CustomRobotPartElement[(int)ePartType] = -1;
			}
			else
			{
				MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)ePartType] = sRobotName;
				MainController.m_objTempCustomRobotData.CustomRobotPartIndex[(int)ePartType] = iIndex;
				MainController.m_objTempCustomRobotData.CustomRobotPartLeague[(int)ePartType] = (int)eLeague;
				MainController.m_objTempCustomRobotData.CustomRobotPartElement[(int)ePartType] = (int)eElement;
			}
			UpdatePartTypeEquippedStatus();
			UpdateCustomRobotInfo();

			string partInfo = ePartType.ToString() + ";" + sRobotName + ";" + eLeague.ToString() + ";Owned";
			if (Globals.gRGAEnable)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent(
					 "Parts_Explore",
					 partInfo, string.Empty, string.Empty, string.Empty
				);
			}
		}
	}

	/// <summary>
	/// Fills the detail panel for one inventory copy, where inventoryId indexes
	/// m_lOwnedPartUpgradesInfo; a null part hides the panel. Pricing is hidden and the owned
	/// section is shown. The toggle state uses the copy's own element, while the symbol text uses
	/// eSelectedElement.
	/// </summary>
	private void UpdateOwnedPartInfoOnScreen(COwnedPart part, int inventoryId)
	{
		if (part != null)
		{
			m_transPartInfoBg.gameObject.SetActive(true);

			if (!IsPartsFTUEOn())
			{
				m_btnInfo.gameObject.SetActive(true);
			}

			// part info league
			if (Equals(part.m_lOwnedPartUpgradesInfo[inventoryId].m_eCurrLeague.ToString(), eLeague.ELEMENTAL.ToString()))
			{
				m_txtLeagueSymbol.Text = Globals.GetElementSymbol(eSelectedElement);
			}
			else
			{
				m_txtLeagueSymbol.Text = Globals.GetLeagueSymbol(part.m_lOwnedPartUpgradesInfo[inventoryId].m_eCurrLeague);
			}

			if ((int)part.m_lOwnedPartUpgradesInfo[inventoryId].m_eCurrLeague < 4)
			{
				m_btnLeagueThumb.SetToggleState((int)part.m_lOwnedPartUpgradesInfo[inventoryId].m_eCurrLeague);
			}
			else
			{
				int index = 4 + (int)part.m_lOwnedPartUpgradesInfo[inventoryId].m_eElement;
				m_btnLeagueThumb.SetToggleState(index);
			}

			// part info selected btn
			m_txtSelRobotName.Text = part.m_sRobotName.ToUpper();
			m_txtSelPartStage.Text = part.m_lOwnedPartUpgradesInfo[inventoryId].m_iUpgradeStage.ToString();
			m_txtSelPartRank.Text = "*" + part.m_lOwnedPartUpgradesInfo[inventoryId].m_objCurrAPS.Rank;
			m_txtSelPartMaxRank.Text = GetValueText("max_text") +
											" : " +
											CRobotsInfo.Instance.GetPartAPS(part.m_sRobotName,
																						part.m_ePartType,
																						part.m_lOwnedPartUpgradesInfo[inventoryId].m_eCurrLeague,
																						eUpgradeStage.Stage7).Rank;

			// part info thumbnail
			m_txtThumbCat.Text = Globals.GetCategoryText(CRobotsInfo.Instance.GetRobotCategory(part.m_sRobotName));
			m_txtThumbRank.Text = "*" + part.m_lOwnedPartUpgradesInfo[inventoryId].m_objCurrAPS.Rank;
			m_txtThumbLeague.Text = m_txtLeagueSymbol.Text;
			m_txtThumbStage.Text = part.m_lOwnedPartUpgradesInfo[inventoryId].m_iUpgradeStage.ToString();

			// part image
			Transform partImgTrans = Utility.FindTransform(m_transPartInfoBg, "part_img");
			int partLeague = (int)part.m_lOwnedPartUpgradesInfo[inventoryId].m_eCurrLeague;
			if ((int)part.m_lOwnedPartUpgradesInfo[inventoryId].m_eCurrLeague > 3)
			{
				// the out of league element-league parts take platinum league part images.
				partLeague = (int)eLeague.PLATINUM;
			}
			string sPartImgName = "byor/thumbnails/" + partLeague + "_"
												+ part.m_sRobotName.ToLower() + "_"
												+ part.m_ePartType.ToString().ToLower();
			Texture partImgTex = (Texture)AssetBundles.LoadResource(sPartImgName, null, typeof(Texture));
			if (partImgTex != null)
			{
				partImgTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", partImgTex);
			}

			// part info pricing btn
			m_txtPurchaseWarning.Text = string.Empty;
			m_transPricingSection.gameObject.SetActive(false);

			// part info owned btn
			m_transOwnedSection.gameObject.SetActive(true);

			// An m_iSlotsUsed of -1 marks a copy that is not in use. Such a copy offers the equip
			// button unless its element clashes with the saved robot's element. A copy in use
			// shows "equip_text" when it is this robot's saved part for the slot, and "owned_text"
			// otherwise.
			int iSlotsUsed = part.m_lOwnedPartUpgradesInfo[inventoryId].m_iSlotsUsed;
			if (iSlotsUsed == -1)
			{
				if (part.m_lOwnedPartUpgradesInfo[inventoryId].m_eCurrLeague == eLeague.ELEMENTAL && MainController.m_objCustomRobotData != null && MainController.m_objCustomRobotData.IsAnyPartElement() != eElement.NONE && eSelectedElement != MainController.m_objCustomRobotData.IsAnyPartElement())
				{
					m_txtPurchaseWarning.Text = GetValueText("element_warning");
					m_txtEquipped.Text = string.Empty;
					m_btnEquip.gameObject.SetActive(false);
				}
				else
				{
					m_txtPurchaseWarning.Text = string.Empty;
					m_txtEquipped.Text = string.Empty;
					m_btnEquip.gameObject.SetActive(true);
				}
			}
			else
			{
				if (MainController.m_objCustomRobotData != null && !string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)part.m_ePartType])
					&& MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)part.m_ePartType] == part.m_sRobotName
					&& MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)part.m_ePartType] == inventoryId
					&& MainController.m_objCustomRobotData.CustomRobotPartLeague[(int)part.m_ePartType] == (int)part.m_lOwnedPartUpgradesInfo[inventoryId].m_eCurrLeague
					&& MainController.m_objCustomRobotData.CustomRobotPartElement[(int)part.m_ePartType] == (int)part.m_lOwnedPartUpgradesInfo[inventoryId].m_eElement)
				{
					m_txtPurchaseWarning.Text = string.Empty;
					m_txtEquipped.Text = GetValueText("equip_text");
					m_btnEquip.gameObject.SetActive(false);
				}
				else
				{
					m_txtPurchaseWarning.Text = string.Empty;
					m_txtEquipped.Text = GetValueText("owned_text");
					m_btnEquip.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			m_transPartInfoBg.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The category toggle maps to ELEMENTAL, and any unmatched name falls back to BRONZE.
	/// </summary>
	private eLeague GetLegue(string name)
	{
		eLeague eLeague = eLeague.BRONZE;
		if (name == m_btnBronze.name)
		{
			eLeague = eLeague.BRONZE;
		}
		else if (name == m_btnSilver.name)
		{
			eLeague = eLeague.SILVER;
		}
		else if (name == m_btnGold.name)
		{
			eLeague = eLeague.GOLD;
		}
		else if (name == m_btnPlatinum.name)
		{
			eLeague = eLeague.PLATINUM;
		}
		else if (name == m_btnPartCat.name)
		{
			eLeague = eLeague.ELEMENTAL;
		}
		return eLeague;
	}

	/// <summary>
	/// Slides league buttons from the previous league to the tapped one, records the new league,
	/// and hides the panel and the active list. OnAnimOver shows the list again when the animations
	/// end. PLATINUM is the starting point when leaving the elemental category. For example, Bronze
	/// to Gold moves Silver and Gold to their start markers, sets the count to 2, and places the
	/// scroll section at GetScrollListPos(2) = -2.25.
	/// </summary>
	private void CallbackLeagueSelected(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		if (obj != null)
		{
			if (eSelectedLeague == eLeague.ELEMENTAL)
			{
				RestructureUI(eLeague.PLATINUM, GetLegue(obj.name));
			}
			else
			{
				RestructureUI(eSelectedLeague, GetLegue(obj.name));
			}

			eSelectedLeague = GetLegue(obj.name);

			m_transPartInfoBg.gameObject.SetActive(false);

			if (eSelectedSection == eScreenSection.STORE)
			{
				m_transScrollSection.localPosition = new Vector3(GetScrollListPos((int)eSelectedLeague), m_transScrollSection.localPosition.y, m_transScrollSection.localPosition.z);
				m_scrollStoreParts.gameObject.SetActive(false);
			}
			else if (eSelectedSection == eScreenSection.OWNED)
			{
				m_transScrollSection.localPosition = new Vector3(GetScrollListPos((int)eSelectedLeague), m_transScrollSection.localPosition.y, m_transScrollSection.localPosition.z);
				m_scrollOwnedParts.gameObject.SetActive(false);
			}

			SetInfoSection(false);
			m_btnInfo.gameObject.SetActive(false);
			m_btnInfo.SetToggleState(1, true);
		}
	}

	/// <summary>
	/// Maps an index to the scroll section's x, in steps of 2.25: 0 gives -6.75, 1 gives -4.5, 2
	/// gives -2.25 and 3 gives 0. Every other value also gives 0.
	/// </summary>
	private float GetScrollListPos(int index)
	{
		switch (index)
		{
			case 0:
				return -6.75f;

			case 1:
				return -4.50f;

			case 2:
				return -2.25f;

			case 3:
				return 0.0f;

			default:
				return 0.0f;
		}
	}

	/// <summary>
	/// Returns null for NONE and ELEMENTAL. The move helpers reach this lookup only with metal
	/// leagues.
	/// </summary>
	private Transform GetLeagueTransform(eLeague eLeague)
	{
		switch (eLeague)
		{
			case eLeague.BRONZE:
				return m_btnBronze.transform;

			case eLeague.SILVER:
				return m_btnSilver.transform;

			case eLeague.GOLD:
				return m_btnGold.transform;

			case eLeague.PLATINUM:
				return m_btnPlatinum.transform;

			default:
				return null;
		}
	}

	/// <summary>
	/// Index 0 to 3 picks the metal start marker; any other index returns null. Element values are
	/// passed here too, so only values 0 to 3 can be positioned.
	/// </summary>
	private Transform GetStartTransform(int index)
	{
		switch (index)
		{
			case 0:
				return m_transBronzeStartPos;

			case 1:
				return m_transSilverStartPos;

			case 2:
				return m_transGoldStartPos;

			case 3:
				return m_transPlatinumStartPos;

			default:
				return null;
		}
	}

	/// <summary>
	/// Matches GetStartTransform for end markers, including null outside 0 to 3.
	/// </summary>
	private Transform GetEndTransform(int index)
	{
		switch (index)
		{
			case 0:
				return m_transBronzeEndPos;

			case 1:
				return m_transSilverEndPos;

			case 2:
				return m_transGoldEndPos;

			case 3:
				return m_transPlatinumEndPos;

			default:
				return null;
		}
	}

	/// <summary>
	/// Keeps this layout: buttons up to the selected league rest at their start markers, and those
	/// after it rest at their end markers. Going up moves each league from prev+1 to the selection
	/// to its start; going down moves each from prev down to sel+1 to its end. Either way the count
	/// is the distance, for example Gold back to Bronze moves Gold and Silver and sets 2. Equal
	/// leagues move nothing and leave the count unchanged.
	/// </summary>
	private void RestructureUI(eLeague ePrevLeague, eLeague eSelLeague)
	{
		if ((int)eSelLeague > (int)ePrevLeague)
		{
			for (int i = (int)ePrevLeague + 1; i <= (int)eSelLeague; i++)
			{
				MoveToStart((eLeague)i, eElement.NONE);
			}
			m_iAnimCount = ((int)eSelLeague) - ((int)ePrevLeague);
		}
		else if ((int)ePrevLeague > (int)eSelLeague)
		{
			for (int i = (int)ePrevLeague; i > (int)eSelLeague; i--)
			{
				MoveToEnd((eLeague)i, eElement.NONE);
			}
			m_iAnimCount = ((int)ePrevLeague) - ((int)eSelLeague);
		}
	}

	/// <summary>
	/// When animated, AnimateMe runs the button from its start to its end marker and later raises
	/// AnimationOver, which OnAnimOver counts. When not animated, the button snaps into place and
	/// the store list is refreshed at once without touching the count. Passing eLeague.NONE
	/// switches to the element button with the same index rules.
	/// </summary>
	private void MoveToEnd(eLeague eLeague, eElement eElement, bool bAnimate = true)
	{
		if (bAnimate)
		{
			AnimateMe animator;
			if (eLeague != global::eLeague.NONE)
			{
				animator = GetLeagueTransform(eLeague).GetComponent<AnimateMe>();
				animator.InitAnimation(GetStartTransform((int)eLeague).localPosition, GetEndTransform((int)eLeague).localPosition);
			}
			else
			{
				animator = GetElementTransform(eElement).GetComponent<AnimateMe>();
				animator.InitAnimation(GetStartTransform((int)eElement).localPosition, GetEndTransform((int)eElement).localPosition);
			}
		}
		else
		{
			if (eLeague != global::eLeague.NONE)
			{
				GetLeagueTransform(eLeague).localPosition = GetEndTransform((int)eLeague).localPosition;
			}
			else
			{
				GetElementTransform(eElement).localPosition = GetEndTransform((int)eElement).localPosition;
			}
			UpdateStorePartsScrollList(eSelectedPartType, eSelectedLeague, eSelectedElement);
		}
	}
	/// <summary>
	/// The mirror of MoveToEnd: it moves the button from its end marker to its start marker, by
	/// animation or by snapping.
	/// </summary>
	private void MoveToStart(eLeague eLeague, eElement eElement, bool bAnimate = true)
	{
		if (bAnimate)
		{
			AnimateMe animator;
			if (eLeague != global::eLeague.NONE)
			{
				animator = GetLeagueTransform(eLeague).GetComponent<AnimateMe>();
				animator.InitAnimation(GetEndTransform((int)eLeague).localPosition, GetStartTransform((int)eLeague).localPosition);
			}
			else
			{
				animator = GetElementTransform(eElement).GetComponent<AnimateMe>();
				animator.InitAnimation(GetEndTransform((int)eElement).localPosition, GetStartTransform((int)eElement).localPosition);
			}
		}
		else
		{
			if (eLeague != global::eLeague.NONE)
			{
				GetLeagueTransform(eLeague).localPosition = GetStartTransform((int)eLeague).localPosition;
			}
			else
			{
				GetElementTransform(eElement).localPosition = GetStartTransform((int)eElement).localPosition;
			}
			UpdateStorePartsScrollList(eSelectedPartType, eSelectedLeague, eSelectedElement);
		}
	}
	/// <summary>
	/// Counts finished button animations and, on the exact step to zero, refreshes the active tab's
	/// list and shows it again. The count is decremented even below zero, and only reaching exactly
	/// zero triggers the rebuild. Every AnimationOver raised while this screen is enabled is
	/// counted.
	/// </summary>
	private void OnAnimOver(string transName)
	{
		m_iAnimCount--;
		if (m_iAnimCount == 0)
		{
			if (eSelectedSection == eScreenSection.STORE)
			{
				UpdateStorePartsScrollList(eSelectedPartType, eSelectedLeague, eSelectedElement);
				m_scrollStoreParts.gameObject.SetActive(true);
				m_transScrollSection.gameObject.SetActive(true);
			}
			else if (eSelectedSection == eScreenSection.OWNED)
			{
				CreateOwnedPartsScrollList(eSelectedPartType, eSelectedLeague, eSelectedElement);
				m_scrollOwnedParts.gameObject.SetActive(true);
				m_transScrollSection.gameObject.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Subscribes to the static AnimationOver event only while enabled, so a hidden screen does not
	/// react to other animations. OnDisable removes the subscription.
	/// </summary>
	private void OnEnable()
	{
		AnimateMe.AnimationOver += OnAnimOver;
	}
	private void OnDisable()
	{
		AnimateMe.AnimationOver -= OnAnimOver;
	}
	/// <summary>
	/// Returns null for NONE and for any value outside the four element buttons.
	/// </summary>
	private Transform GetElementTransform(eElement eElement)
	{
		switch (eElement)
		{
			case eElement.FIRE:
				return m_btnFire.transform;

			case eElement.ICE:
				return m_btnIce.transform;

			case eElement.ELECTRIC:
				return m_btnElectric.transform;

			case eElement.DARKMATTER:
				return m_btnDarkMatter.transform;

			default:
				return null;
		}
	}
	/// <summary>
	/// Applies the league layout rule to the element buttons, ordered by the elements' integer
	/// values, and sets m_iAnimCount the same way.
	/// </summary>
	private void RestructureUI(eElement ePrevElement, eElement eSelElement)
	{
		if ((int)eSelElement > (int)ePrevElement)
		{
			for (int i = (int)ePrevElement + 1; i <= (int)eSelElement; i++)
			{
				MoveToStart(eLeague.NONE, (eElement)i);
			}
			m_iAnimCount = ((int)eSelElement) - ((int)ePrevElement);
		}
		else if ((int)ePrevElement > (int)eSelElement)
		{
			for (int i = (int)ePrevElement; i > (int)eSelElement; i--)
			{
				MoveToEnd(eLeague.NONE, (eElement)i);
			}
			m_iAnimCount = ((int)ePrevElement) - ((int)eSelElement);
		}
	}
	/// <summary>
	/// Switches category without a tap sound. State 0 selects metal with Bronze and no element,
	/// running RestructureUI(PLATINUM, BRONZE) so three buttons slide. Any other state selects
	/// ELEMENTAL with Fire, running RestructureUI(ICE, FIRE). The active list is hidden until
	/// OnAnimOver shows it again, and the info overlay is closed.
	/// </summary>
	private void CallbackPartCatSelected(IUIObject obj)
	{
		UIStateToggleBtn btnToggleCat = (UIStateToggleBtn)obj;
		if (btnToggleCat.GetToggleState() == 0)
		{
			m_transMetalSection.gameObject.SetActive(true);
			m_transElementalSection.gameObject.SetActive(false);
			m_btnPartCat.Text = GetValueText("rc5_name");

			eSelectedLeague = eLeague.BRONZE;
			m_btnBronze.Value = true;
			eSelectedElement = eElement.NONE;

			RestructureUI(eLeague.PLATINUM, eLeague.BRONZE);

			if (eSelectedSection == eScreenSection.STORE)
			{
				m_transScrollSection.localPosition = new Vector3(GetScrollListPos((int)eSelectedLeague), m_transScrollSection.localPosition.y, m_transScrollSection.localPosition.z);
				m_scrollStoreParts.gameObject.SetActive(false);
			}
			else if (eSelectedSection == eScreenSection.OWNED)
			{
				m_transScrollSection.localPosition = new Vector3(GetScrollListPos((int)eSelectedLeague), m_transScrollSection.localPosition.y, m_transScrollSection.localPosition.z);
				m_scrollOwnedParts.gameObject.SetActive(false);
			}
		}
		else
		{
			m_transMetalSection.gameObject.SetActive(false);
			m_transElementalSection.gameObject.SetActive(true);
			m_btnPartCat.Text = GetValueText("metal_text");

			eSelectedLeague = eLeague.ELEMENTAL;

			m_btnFire.Value = true;
			eSelectedElement = eElement.FIRE;

			RestructureUI(eElement.ICE, eElement.FIRE);

			if (eSelectedSection == eScreenSection.STORE)
			{
				m_transScrollSection.localPosition = new Vector3(GetScrollListPos((int)eSelectedElement), m_transScrollSection.localPosition.y, m_transScrollSection.localPosition.z);
				m_scrollStoreParts.gameObject.SetActive(false);
			}
			else if (eSelectedSection == eScreenSection.OWNED)
			{
				m_transScrollSection.localPosition = new Vector3(GetScrollListPos((int)eSelectedElement), m_transScrollSection.localPosition.y, m_transScrollSection.localPosition.z);
				m_scrollOwnedParts.gameObject.SetActive(false);
			}
		}
		SetInfoSection(false);
		m_btnInfo.gameObject.SetActive(false);
		m_btnInfo.SetToggleState(1, true);
	}
	/// <summary>
	/// Any name that matches none of the four element buttons returns NONE.
	/// </summary>
	private eElement GetSelectedElement(string sName)
	{
		if (sName == m_btnFire.name)
		{
			return eElement.FIRE;
		}
		else if (sName == m_btnIce.name)
		{
			return eElement.ICE;
		}
		else if (sName == m_btnElectric.name)
		{
			return eElement.ELECTRIC;
		}
		else if (sName == m_btnDarkMatter.name)
		{
			return eElement.DARKMATTER;
		}
		else
		{
			return eElement.NONE;
		}
	}
	/// <summary>
	/// Acts when an element button turns on. With no earlier element, FIRE is the starting point
	/// for the slide. It records the element, hides the panel and the active list, and places the
	/// scroll section using the element's value. The info overlay is closed even when the button
	/// turned off.
	/// </summary>
	private void CallbackElementalTypeSelected(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		if (obj != null)
		{
			UIRadioBtn objBtn = (UIRadioBtn)obj;
			if (objBtn.Value)
			{
				if (eSelectedElement == eElement.NONE)
				{
					RestructureUI(eElement.FIRE, GetSelectedElement(obj.name));
				}
				else
				{
					RestructureUI(eSelectedElement, GetSelectedElement(obj.name));
				}

				eSelectedElement = GetSelectedElement(obj.name);

				m_transPartInfoBg.gameObject.SetActive(false);

				if (eSelectedSection == eScreenSection.STORE)
				{
					m_transScrollSection.localPosition = new Vector3(GetScrollListPos((int)eSelectedElement), m_transScrollSection.localPosition.y, m_transScrollSection.localPosition.z);
					m_scrollStoreParts.gameObject.SetActive(false);
				}
				else if (eSelectedSection == eScreenSection.OWNED)
				{
					m_transScrollSection.localPosition = new Vector3(GetScrollListPos((int)eSelectedElement), m_transScrollSection.localPosition.y, m_transScrollSection.localPosition.z);
					m_scrollOwnedParts.gameObject.SetActive(false);
				}
			}

			SetInfoSection(false);
			m_btnInfo.gameObject.SetActive(false);
			m_btnInfo.SetToggleState(1, true);
		}
	}
	/// <summary>
	/// Handles the low-cash popup. Yes closes it, points the in-app store at the cash selector and
	/// opens the store; No only closes it. Both send a "Premium" analytics label when analytics is
	/// enabled.
	/// </summary>
	private void GetMoreCash(IUIObject obj)
	{
		switch (obj.name)
		{
			case "yes_button":
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
				if (Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", m_objMainControllerHandle.CurrentScreenName.ToString() + ";Premium;Yes", string.Empty, string.Empty, string.Empty);
				}
				ClosePopUpMessage();
				{
					Globals.gInAppScreen = eInAppScreen.cash_selector;
					m_objMainControllerHandle.OpenStore();
				}
				break;

			case "no_button":
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
				if (Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", m_objMainControllerHandle.CurrentScreenName.ToString() + ";Premium;No", string.Empty, string.Empty, string.Empty);
				}
				ClosePopUpMessage();
				break;
		}
	}

	/// <summary>
	/// The coin version of GetMoreCash, with the coin selector and a "Grind" analytics label.
	/// </summary>
	private void GetMoreCoins(IUIObject obj)
	{
		switch (obj.name)
		{
			case "yes_button":
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
				if (Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", m_objMainControllerHandle.CurrentScreenName.ToString() + ";Grind;Yes", string.Empty, string.Empty, string.Empty);
				}
				ClosePopUpMessage();
				{
					Globals.gInAppScreen = eInAppScreen.coin_selector;
					m_objMainControllerHandle.OpenStore();
				}
				break;

			case "no_button":
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
				if (Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", m_objMainControllerHandle.CurrentScreenName.ToString() + ";Grind;No", string.Empty, string.Empty, string.Empty);
				}
				ClosePopUpMessage();
				break;
		}
	}
	/// <summary>
	/// Handles the early build warning raised by CallbackSilverBtnClicked. The popup is closed
	/// first. no_button then opens the coin store, while yes_button and the close button only play
	/// a sound.
	/// </summary>
	public void CbPopUpBuildLater(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		ClosePopUpMessage();
		switch (obj.name)
		{
			case "no_button":
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
				ClosePopUpMessage();
				{
					Globals.gInAppScreen = eInAppScreen.coin_selector;
					m_objMainControllerHandle.OpenStore();
				}
				break;

			case "yes_button":
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
				break;

			case "popup_close_btn":
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
				break;
		}
	}

	/// <summary>
	/// Buys the pending store part with coins. An early-game guard may stop the purchase first.
	/// Otherwise it deducts the coins, adds a new inventory copy, equips that copy in place of the
	/// saved part and saves. It then refreshes the panel, the list, the markers and the header,
	/// confirms with a popup, and moves the tutorial on or sends build analytics.
	/// </summary>
	private void CallbackSilverBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		// All five conditions must hold: custom slot 1, no tier unlocked, not a premium user,
		// coins below FULL_PARTS_PURCHASE_COIN_COST, and at most two parts on the robot. The popup
		// then shows the shortfall. With a cost of 500 and 320 coins, 180 is shown.
		if (MainController.m_objCustomRobotData.CustomRobotSlot == 1 && Tournament.Instance.UnLockedTier == 0 && !Globals.gIsPremiumUser
							 && SecureData.UserData.Instance.Balance.Coins < Globals.FULL_PARTS_PURCHASE_COIN_COST 
							 && MainController.m_objCustomRobotData.GetTotalPartCount() <=2)
		{
			int insufficentCoin = Globals.FULL_PARTS_PURCHASE_COIN_COST - SecureData.UserData.Instance.Balance.Coins;
			string popUpFlags = "build_later_text|store_btn_txt";
			string popupText = string.Format(GetValueText("base_bronze_text"), insufficentCoin) + "\n\n" + GetValueText("visit_store_for_more");
			ShowPopUpMessage(NotifyPopUp.NOTIFY_CUSTOM_TWO_BTN, GetValueText("warning_title"), popupText, null, null, CbPopUpBuildLater, popUpFlags);

			return;
		}

		// The part comes from the pending slot of the current part type. That slot must hold a
		// store preview, as set by CallbackStorePartSelected, or the catalogue lookup has nothing
		// to find.
		if (MainController.m_objTempCustomRobotData != null)
		{
			string sRobotName = MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)eSelectedPartType];
			eBodyPartType ePartType = eSelectedPartType;
			eLeague eLeague = (eLeague)MainController.m_objTempCustomRobotData.CustomRobotPartLeague[(int)eSelectedPartType];
			eElement eElement = (eElement)MainController.m_objTempCustomRobotData.CustomRobotPartElement[(int)eSelectedPartType];

			CPart part = CRobotsInfo.Instance.GetPartInfo(sRobotName, ePartType, eLeague);
			// A balance equal to the price is enough and leaves 0 coins.
			if (SecureData.UserData.Instance.Balance.Coins >= part.m_objCost.Coins)
			{
				SoundMangerHandle.PlaySound(SoundEffect.BYOR_owned_part_selection);

				SecureData.UserData.Instance.Balance.SubtractCoins(part.m_objCost.Coins);
				// When the conversion tracker is enabled, it reports the purchase with negative
				// amounts: -1 part and minus the coin price.
				if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
				{
					Dictionary<string, long> saveData = new Dictionary<string, long>();
					saveData.Add("PART_BUY", -1);
					saveData.Add("SILVER_COINS_SINK", -part.m_objCost.Coins);
					RGGameOfWhalesManager.Converting("PART_BUY", saveData);
				}
				m_objMainControllerHandle.UpdateUserDataOnScreen();

				// The returned value is the new copy's inventory index. It is used for equipping,
				// for the saved slot and for the panel.
				int id = COwnedPartsInfo.Instance.AddPartInOwnedList(sRobotName, ePartType, eLeague, eElement);

				// An empty saved slot takes the new copy directly. Otherwise the old copy is
				// unequipped first, and only this replace path submits the achievement while
				// editing.
				if (string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType]))
				{
					MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType] = sRobotName;
					MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)ePartType] = id;
					MainController.m_objCustomRobotData.CustomRobotPartLeague[(int)ePartType] = (int)eLeague;
					MainController.m_objCustomRobotData.CustomRobotPartElement[(int)ePartType] = (int)eElement;
				}
				else
				{
					// unequip
					COwnedPartsInfo.Instance.UnEquipPart(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType], ePartType, MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)ePartType]);

					// assign id and equip
					MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType] = sRobotName;
					MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)ePartType] = id;
					MainController.m_objCustomRobotData.CustomRobotPartLeague[(int)ePartType] = (int)eLeague;
					MainController.m_objCustomRobotData.CustomRobotPartElement[(int)ePartType] = (int)eElement;

					if (MainController.bIsEditRobot)
					{
						Achievement.Instance.Submit_WellBuilt(AchievementCallBACK);
					}
				}

				// Equipping happens after the saved arrays are updated, and SaveUserData persists
				// the parts, animations and robot.
				COwnedPartsInfo.Instance.EquipPart(sRobotName, ePartType, id, MainController.m_objCustomRobotData.CustomRobotSlot);

				SaveUserData();

				// The pending slot briefly holds the new copy and is cleared after the panel
				// refresh. Afterwards no pending change remains for this slot, so
				// CheckForUnsavedData no longer counts it.
				MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)ePartType] = sRobotName;
				MainController.m_objTempCustomRobotData.CustomRobotPartIndex[(int)ePartType] = id;
				MainController.m_objTempCustomRobotData.CustomRobotPartLeague[(int)ePartType] = (int)eLeague;
				MainController.m_objTempCustomRobotData.CustomRobotPartElement[(int)ePartType] = (int)eElement;

				COwnedPart objPart = COwnedPartsInfo.Instance.GetPartInfo(sRobotName, ePartType, id);
				UpdateOwnedPartInfoOnScreen(objPart, id);

				MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)ePartType] = string.Empty;
				MainController.m_objTempCustomRobotData.CustomRobotPartIndex[(int)ePartType] = -1;
				MainController.m_objTempCustomRobotData.CustomRobotPartLeague[(int)ePartType] = -1;
				MainController.m_objTempCustomRobotData.CustomRobotPartElement[(int)ePartType] = -1;

				UpdateStorePartsScrollList(ePartType, eLeague, eElement);

				UpdatePartTypeEquippedStatus();
				UpdateCustomRobotInfo();

				// While editing an existing robot, the player's robot name is set from the saved
				// data and the balances on screen are refreshed.
				if (MainController.bIsEditRobot)
				{
					SecureData.UserData.Instance.PlayerRobotName = MainController.m_objCustomRobotData.CustomRobotName;
					m_objMainControllerHandle.UpdateUserDataOnScreen();
				}

				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchasesuccess_text"), null, (callBack) =>
				{
					SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
				});

				// Tutorial purchases move the steps on: APPLY_ONE_OF_HEAD goes to SELECT_TORSO and
				// APPLY_ONE_OF_TORSO goes to CUSTOMIZATION_COMPLETE. Other purchases send a
				// Custom_Build event, for example "Part_Buy;R2_Fight_3;Custom_1;..." for
				// progressed tier 1 and fight 3.
				if (Globals.CurrTutorialState == eTutorialStates.PARTSEL_APPLY_ONE_OF_HEAD)
				{
					// Sink
					Globals.CurrTutorialState = eTutorialStates.PARTSEL_SELECT_TORSO;
					ShowTutorial();
					if (Globals.gRGAEnable)
					{
						RalletecMobileAnalyticsManager.getInstance().SendEvent(
							 "FTUE",
							 "First_Buy_Head;" + ePartType.ToString() + ";" + sRobotName + ";;;;;;;;Sink",
							 "1", part.m_objCost.Coins.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
					}
				}
				else if (Globals.CurrTutorialState == eTutorialStates.PARTSEL_APPLY_ONE_OF_TORSO)
				{
					Globals.CurrTutorialState = eTutorialStates.PARTSEL_CUSTOMIZATION_COMPLETE;
					ShowTutorial();
					if (Globals.gRGAEnable)
					{
						RalletecMobileAnalyticsManager.getInstance().SendEvent(
							 "FTUE",
							 "First_Buy_Torso;" + ePartType.ToString() + ";" + sRobotName + ";;;;;;;;Sink",
							 "1", part.m_objCost.Coins.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
					}
				}
				else
				{
					// Sink
					if (Globals.gRGAEnable)
					{
						RalletecMobileAnalyticsManager.getInstance().SendEvent(
							"Custom_Build",
							"Part_Buy"
							+ ";R" + (Tournament.Instance.CurrentProgressedTier + 1) + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex
							+ ";Custom_" + MainController.m_objCustomRobotData.CustomRobotSlot + ";" + MainController.m_objCustomRobotData.CustomRobotHPS.Rank + ";" + ePartType.ToString() + ";" + sRobotName.ToLower() + ";" + eLeague.ToString() + ";;;;Sink"
							, "1", part.m_objCost.Coins.ToString(), SecureData.UserData.Instance.Balance.Coins.ToString());
					}
				}
			}
			else
			{
				ShowInsufficientPopup(part, eStoreType.COIN);
			}
		}
	}

	/// <summary>
	/// Closes the popup for ok_button or popup_close_btn with different sounds. Other names are
	/// ignored.
	/// </summary>
	private void ElementalPartUnlockCallback(IUIObject obj)
	{
		switch (obj.name)
		{
			case "ok_button":
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
				ClosePopUpMessage();
				break;

			case "popup_close_btn":
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
				ClosePopUpMessage();
				break;
		}
	}

	/// <summary>
	/// The cash counterpart of CallbackSilverBtnClicked. It has no early-game guard and no tutorial
	/// step changes, and it sends one Custom_Build event with "3" where the coin path sends "1". It
	/// does not put the new copy in the pending slot before refreshing the panel; it only clears
	/// that slot afterwards.
	/// </summary>
	private void CallbackGoldBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		if (MainController.m_objTempCustomRobotData != null)
		{
			string sRobotName = MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)eSelectedPartType];
			eBodyPartType ePartType = eSelectedPartType;
			eLeague eLeague = (eLeague)MainController.m_objTempCustomRobotData.CustomRobotPartLeague[(int)eSelectedPartType];
			eElement eElement = (eElement)MainController.m_objTempCustomRobotData.CustomRobotPartElement[(int)eSelectedPartType];

			CPart part = CRobotsInfo.Instance.GetPartInfo(sRobotName, ePartType, eLeague);
			if (SecureData.UserData.Instance.Balance.Cash >= part.m_objCost.Cash)
			{
				SoundMangerHandle.PlaySound(SoundEffect.BYOR_owned_part_selection);

				SecureData.UserData.Instance.Balance.SubtractCash(part.m_objCost.Cash);
				if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
				{
					Dictionary<string, long> saveData = new Dictionary<string, long>();
					saveData.Add("PART_PURCHASE", -1);
					saveData.Add("GOLD_COINS_SINK", -part.m_objCost.Cash);
					RGGameOfWhalesManager.Converting("PART_PURCHASE", saveData);
				}
				m_objMainControllerHandle.UpdateUserDataOnScreen();

				int id = COwnedPartsInfo.Instance.AddPartInOwnedList(sRobotName, ePartType, eLeague, eElement);

				if (string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType]))
				{
					MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType] = sRobotName;
					MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)ePartType] = id;
					MainController.m_objCustomRobotData.CustomRobotPartLeague[(int)ePartType] = (int)eLeague;
					MainController.m_objCustomRobotData.CustomRobotPartElement[(int)ePartType] = (int)eElement;
				}
				else
				{
					// unequip
					COwnedPartsInfo.Instance.UnEquipPart(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType], ePartType, MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)ePartType]);

					// assign id and equip
					MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType] = sRobotName;
					MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)ePartType] = id;
					MainController.m_objCustomRobotData.CustomRobotPartLeague[(int)ePartType] = (int)eLeague;
					MainController.m_objCustomRobotData.CustomRobotPartElement[(int)ePartType] = (int)eElement;

					if (MainController.bIsEditRobot)
					{
						Achievement.Instance.Submit_WellBuilt(AchievementCallBACK);
					}
				}

				COwnedPartsInfo.Instance.EquipPart(sRobotName, ePartType, id, MainController.m_objCustomRobotData.CustomRobotSlot);

				SaveUserData();

				COwnedPart objPart = COwnedPartsInfo.Instance.GetPartInfo(sRobotName, ePartType, id);
				UpdateOwnedPartInfoOnScreen(objPart, id);

				MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)ePartType] = string.Empty;
				MainController.m_objTempCustomRobotData.CustomRobotPartIndex[(int)ePartType] = -1;
				MainController.m_objTempCustomRobotData.CustomRobotPartLeague[(int)ePartType] = -1;
				MainController.m_objTempCustomRobotData.CustomRobotPartElement[(int)ePartType] = -1;

				UpdateStorePartsScrollList(ePartType, eLeague, eElement);

				UpdatePartTypeEquippedStatus();
				UpdateCustomRobotInfo();

				if (MainController.bIsEditRobot)
				{
					SecureData.UserData.Instance.PlayerRobotName = MainController.m_objCustomRobotData.CustomRobotName;
					m_objMainControllerHandle.UpdateUserDataOnScreen();
				}

				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("purchasesuccess_text"), null, (callBack) =>
				{
					SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
				});

				if (Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent(
						"Custom_Build",
						"Part_Buy" + ";R" + (Tournament.Instance.CurrentProgressedTier + 1) + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex + ";Custom_" + MainController.m_objCustomRobotData.CustomRobotSlot + ";" + MainController.m_objCustomRobotData.CustomRobotHPS.Rank + ";" + ePartType.ToString() + ";" + sRobotName.ToLower() + ";" + eLeague.ToString() + ";;;;Sink"
						, "3", part.m_objCost.Cash.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
				}
			}
			else
			{
				ShowInsufficientPopup(part, eStoreType.CASH);
			}
		}
	}

	/// <summary>
	/// Works out the shortfall for the currency in question. With a price of 300 coins and 120 in
	/// the balance, the shortfall is 180. The mini store opens when CMinistoreInfo allows it for
	/// that amount; otherwise a yes/no popup offers the full store through GetMoreCoins or
	/// GetMoreCash.
	/// </summary>
	private void ShowInsufficientPopup(CPart part, eStoreType aType)
	{
		int insufficentPartCost = part.m_objCost.Cash - SecureData.UserData.Instance.Balance.Cash;
		if (aType == eStoreType.COIN)
		{
			insufficentPartCost = part.m_objCost.Coins - SecureData.UserData.Instance.Balance.Coins;
		}

		if (CMinistoreInfo.Instance.CanShowMinistore(aType, insufficentPartCost))
		{
			m_objMainControllerHandle.SetMinistoreData(aType, insufficentPartCost, "PartsSelectionScreen", part.m_sRobotName + "_" + part.m_ePartType + "_" + part.m_eLeague);
			m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
		}
		else
		{
			if (aType == eStoreType.COIN)
			{
				ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("insufficientcoins_text"), null, GetMoreCoins);
			}
			else
			{
				ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("insufficientcash_text"), null, GetMoreCash);
			}
		}
	}

	/// <summary>
	/// Equips the pending owned copy, whose index was set by CallbackOwnedPartSelected, without
	/// spending anything. It follows the same unequip, assign, equip and save sequence as a
	/// purchase, then clears the pending slot and refreshes the panel, markers and header. Nothing
	/// happens when the pending slot for the current part type is empty.
	/// </summary>
	private void CallbackEquipBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		if (MainController.m_objTempCustomRobotData != null && !string.IsNullOrEmpty(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)eSelectedPartType]))
		{
			string sRobotName = MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)eSelectedPartType];
			eBodyPartType ePartType = eSelectedPartType;
			eLeague eLeague = (eLeague)MainController.m_objTempCustomRobotData.CustomRobotPartLeague[(int)eSelectedPartType];
			eElement eElement = (eElement)MainController.m_objTempCustomRobotData.CustomRobotPartElement[(int)eSelectedPartType];

			int id = MainController.m_objTempCustomRobotData.CustomRobotPartIndex[(int)eSelectedPartType];
			if (string.IsNullOrEmpty(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType]))
			{
				MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType] = sRobotName;
				MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)ePartType] = id;
				MainController.m_objCustomRobotData.CustomRobotPartLeague[(int)ePartType] = (int)eLeague;
				MainController.m_objCustomRobotData.CustomRobotPartElement[(int)ePartType] = (int)eElement;
			}
			else
			{
				// unequip
				COwnedPartsInfo.Instance.UnEquipPart(MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType], ePartType, MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)ePartType]);

				// assign id and equip
				MainController.m_objCustomRobotData.CustomRobotPartInfo[(int)ePartType] = sRobotName;
				MainController.m_objCustomRobotData.CustomRobotPartIndex[(int)ePartType] = id;
				MainController.m_objCustomRobotData.CustomRobotPartLeague[(int)ePartType] = (int)eLeague;
				MainController.m_objCustomRobotData.CustomRobotPartElement[(int)ePartType] = (int)eElement;

				if (MainController.bIsEditRobot)
				{
					Achievement.Instance.Submit_WellBuilt(AchievementCallBACK);
				}
			}

			COwnedPartsInfo.Instance.EquipPart(sRobotName, ePartType, id, MainController.m_objCustomRobotData.CustomRobotSlot);

			SaveUserData();

			COwnedPart objPart = COwnedPartsInfo.Instance.GetPartInfo(sRobotName, ePartType, id);
			UpdateOwnedPartInfoOnScreen(objPart, id);

			MainController.m_objTempCustomRobotData.CustomRobotPartInfo[(int)ePartType] = string.Empty;
			MainController.m_objTempCustomRobotData.CustomRobotPartIndex[(int)ePartType] = -1;
			MainController.m_objTempCustomRobotData.CustomRobotPartLeague[(int)ePartType] = -1;
			MainController.m_objTempCustomRobotData.CustomRobotPartElement[(int)ePartType] = -1;

			UpdatePartTypeEquippedStatus();
			UpdateCustomRobotInfo();

			if (Globals.gRGAEnable)
			{
				RalletecMobileAnalyticsManager.getInstance().SendEvent(
					"Custom_Build",
					"Part_Equipped"
					+ ";R" + (Tournament.Instance.CurrentProgressedTier + 1) + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex
					+ ";Custom_" + MainController.m_objCustomRobotData.CustomRobotSlot + ";" + MainController.m_objCustomRobotData.CustomRobotHPS.Rank + ";" + ePartType.ToString() + ";" + sRobotName.ToLower(),
					string.Empty, string.Empty, string.Empty
					);
			}
		}
	}

	/// <summary>
	/// Plays the pending achievement's animation once, then resets it to the NoOfAchievement marker
	/// so it does not play again.
	/// </summary>
	private void AchievementCallBACK()
	{
		// Achivement Animation

		if (Achievement.Instance.m_eCurrAchievment != eAchievement.NoOfAchievement)
		{
			m_objMainControllerHandle.RunAnimation(Achievement.Instance.m_eCurrAchievment);
			Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
		}
	}

	/// <summary>
	/// Order: owned parts and animations are saved first, then the robot. The Robot_Buy event fires
	/// only while no robot is saved in this slot yet, which is the first save of the slot. The
	/// navigation buttons are then enabled or disabled to match completion. Nothing happens when no
	/// saved robot data exists.
	/// </summary>
	private void SaveUserData()
	{
		if (MainController.m_objCustomRobotData != null)
		{
			COwnedPartsInfo.Instance.SaveDataToPrefs();
			OwnedAnims.Instance.SaveAnimDataToPrefs();

			if(CustomRobotHandler.Instance.IsBYORRobotExistInSlot(MainController.m_objCustomRobotData.CustomRobotSlot) == false && Globals.gRGAEnable){
				RalletecMobileAnalyticsManager.getInstance().SendEvent(
					"Custom_Robot",
					"Robot_Buy"
					+ ";R" + (Tournament.Instance.CurrentProgressedTier + 1) + "_Fight_" + Tournament.Instance.PlayerProgressionFightIndex
					+ ";Custom_" + MainController.m_objCustomRobotData.CustomRobotSlot
					+ ";;;;;;;;Sink",
					string.Empty, string.Empty, string.Empty
					);
			}
			CustomRobotHandler.Instance.SaveCustomRobot(MainController.m_objCustomRobotData);
			if (MainController.m_objCustomRobotData.IsRobotCreationComplete() == true)
			{
				m_btnMoves.controlIsEnabled = true;
				m_btnPaint.controlIsEnabled = true;
				m_btnConvert.controlIsEnabled = true;
			}
			else
			{
				m_btnMoves.controlIsEnabled = false;
				m_btnPaint.controlIsEnabled = false;
				m_btnConvert.controlIsEnabled = false;
			}
		}
	}

	/// <summary>
	/// Checks in order. Below the elemental unlock it opens the element info popup. An incomplete
	/// robot gets an OK message. A complete robot that has an element opens the conversion popup.
	/// Anything else opens the element info popup.
	/// </summary>
	private void CallbackConvertBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		if(Globals.gRGAEnable)
		{
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Edit_Menu","Convert",string.Empty, string.Empty, string.Empty);
		}

		if (Tournament.Instance.CurrentProgressedTier < Globals.UNLOCK_ELEMENTAL_PART_TIER || (Tournament.Instance.CurrentProgressedTier == Globals.UNLOCK_ELEMENTAL_PART_TIER && Tournament.Instance.PlayerProgressionFightIndex < Globals.UNLOCK_ELEMENTAL_PART_FIGHT))
		{
			// level not reached
			m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ELEMENT_INFO_POPUP);
		}
		else if (MainController.m_objCustomRobotData != null && !MainController.m_objCustomRobotData.IsRobotCreationComplete())
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, null, GetValueText("Robot_incomplete"),
				delegate(IUIObject callback)
				{
					ClosePopUpMessage();
				});
		}
		else if (MainController.m_objCustomRobotData != null && MainController.m_objCustomRobotData.IsRobotCreationComplete() && MainController.m_objCustomRobotData.IsAnyPartElement() !=eElement.NONE)
		{
			// conversion
			m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ELEMENT_CONVERSION_POPUP);
		}
		else
		{
			m_objMainControllerHandle.ShowCustomPopUp(ePopupType.ELEMENT_INFO_POPUP);
		}
	}

	/// <summary>
	/// With pending changes, the destination is remembered and the unsaved-changes popup decides.
	/// Otherwise it saves, tears the screen down, attaches the stance animation to the kept preview
	/// robot and shows the animations screen.
	/// </summary>
	private void CallbackMovesBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		if(Globals.gRGAEnable)
		{
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Edit_Menu","Moves",string.Empty, string.Empty, string.Empty);
		}
		if (CheckForUnsavedData())
		{
			NextScreenName = "AnimationsSelectionScreen";
			ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetUnsavedChangesPopupText(), CallbackUnsavedWarningPopup);
		}
		else
		{
			m_objMainControllerHandle.SaveBYOR();
			DestroyScreenElements();
			MainController.m_objCustomRobot.AttachRootMotionWithStanceAnim();
			m_objMainControllerHandle.ShowScreen("AnimationsSelectionScreen", true);
		}
	}

	/// <summary>
	/// Same pattern as CallbackMovesBtnClicked, but for the paint shop and without attaching an
	/// animation.
	/// </summary>
	private void CallbackPaintBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		if(Globals.gRGAEnable)
		{
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Edit_Menu","Paint",string.Empty, string.Empty, string.Empty);
		}
		if (CheckForUnsavedData())
		{
			NextScreenName = "paint_shop_screen";
			ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetUnsavedChangesPopupText(), CallbackUnsavedWarningPopup);
		}
		else
		{
			m_objMainControllerHandle.SaveBYOR();
			DestroyScreenElements();
			m_objMainControllerHandle.ShowScreen("paint_shop_screen", true);
		}
	}

    /// <summary>
    /// A tap on the overlay itself (named info_section) closes it. The info toggle acts only while
    /// this is the current screen: state 0 opens the overlay with an analytics event, and state 1
    /// closes it.
    /// </summary>
    private void CallbackInfoBtnClicked(IUIObject obj)
    {
        // on/off button interchange
        if (obj.name == "info_section")
        {
            SetInfoSection(false);
            m_btnInfo.SetToggleState(1, true);
            return;
        }
        else if (m_objMainControllerHandle.CurrentScreenName == "NewPartsSelectionScreen")
        {
            UIStateToggleBtn btnToggle = (UIStateToggleBtn)obj;
            if (btnToggle.GetToggleState() == 0)
            {
                if (Debug.isDebugBuild)
                    Debug.Log("##################### Info_Button_Tapped :" + m_objMainControllerHandle.CurrentScreenName);

                if(Globals.gRGAEnable){
                    RalletecMobileAnalyticsManager.getInstance().SendEvent("Info_Button_Tapped",m_objMainControllerHandle.CurrentScreenName,string.Empty, string.Empty, string.Empty);
                }
                SetInfoSection(true);
            }
            else
            {
                SetInfoSection(false);
            }
        }
    }

    /// <summary>
    /// Shows or hides all four info_section overlays, and each Find must succeed. When showing, the
    /// parts-tab text and the right-side overlay stay visible only if the part detail panel is
    /// active.
    /// </summary>
    private void SetInfoSection(bool val)
    {
        Transform t1 = m_RM.Find("info_section");
        Transform t2 = m_CB.Find("info_section");
        Transform t3 = m_LM.Find("info_section");
		Transform t4 = m_CM.Find("info_section");

        t1.gameObject.SetActive(val);
        t2.gameObject.SetActive(val);
        t3.gameObject.SetActive(val);
		t4.gameObject.SetActive(val);

		if (val) 
		{
            t2.Find("newpartsel_parts_tab_info_text").gameObject.SetActive(m_transPartInfoBg.gameObject.activeSelf);
            t1.gameObject.SetActive(m_transPartInfoBg.gameObject.activeSelf);
		}
    }
	/// <summary>
	/// Back key. In the tutorial, the complete step saves and moves on to the robot screen; earlier
	/// steps ask before quitting the app. Outside the tutorial, an open info overlay is just
	/// closed. Otherwise pending changes raise the unsaved-changes popup. With no pending changes,
	/// a complete robot is saved or an incomplete preview is destroyed, and the screen returns to a
	/// pushed screen or to the owned-robot screen.
	/// </summary>
	public void HandleBackKey()
	{
		if (IsPartsFTUEOn())
		{
			if (Globals.CurrTutorialState == eTutorialStates.PARTSEL_CUSTOMIZATION_COMPLETE)
			{
				m_objMainControllerHandle.SaveBYOR();
				DestroyScreenElements();

				Globals.CurrTutorialState = eTutorialStates.NEWOWN_CREATE_ROBOT;
				m_objMainControllerHandle.ShowScreen("new_owned_robot_screen", true);

				if (Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent(
						"FTUE",
						"Tap_BYOR_Back",
						string.Empty, string.Empty, string.Empty
					);
				}
			}
			else
			{
                // While the native check reports pinned mode, the back key is ignored at this
                // step.
                if (ZalreLia.Utilities.AndroidNativeManager.IsAppInPinnedMode())
                {
                    return;
                }
				ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO
					, GetValueText("exit_confirmation_title")
					, GetValueText("exit_confirmation_txt")
					, null
					, delegate(IUIObject callBack)
					{
						switch (callBack.name)
						{
							case "yes_button":
								SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
								Application.Quit();
								break;
							
							case "no_button":
								SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
								ClosePopUpMessage();
								break;
							
							case "popup_close_btn":
								SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
								ClosePopUpMessage();
								break;
						}
					});
			}
		}
        else if (m_btnInfo != null && m_btnInfo.GetToggleState() == 0)
        {
            // if info is active, just make it inactive.
            m_btnInfo.SetToggleState(1, true);
        }
		else
		{
			if (CheckForUnsavedData())
			{
				NextScreenName = "new_owned_robot_screen";
				ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetUnsavedChangesPopupText(), CallbackUnsavedWarningPopup);
			}
			else
			{
                if (MainController.m_objCustomRobotData != null && MainController.m_objCustomRobotData.IsRobotCreationComplete() == true)
                {
                    m_objMainControllerHandle.SaveBYOR();
                }
                else
                {
                    MainController.m_objCustomRobot.DestroyRobot();
                    MainController.m_objCustomRobot = null;
                }

				if (Globals.IsPushPopScreenListEmpty())
				{
					DestroyScreenElements();
					m_objMainControllerHandle.ShowScreen("new_owned_robot_screen", true);
				}
				else
				{
					// A pushed screen sets the loading globals and loads the Loading scene 0.5 s
					// later through Invoke. When the pop returns null, the owned-robot screen is
					// shown instead.
					Globals.ScreenBackInfo info = Globals.PopScreen();
					if (info != null)
					{
						FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
						Globals.eCurrLoadingType = eLoadingType.LOADING6;
						Globals.LastScreenInfo.CurrentScreen = info.m_PreviousScreen;
						Globals.LastScreenInfo.Contoller = info.m_PrevContoller;
						Globals.NextLeveltoLoad = info.m_NextSceneToLoad;
						Invoke("GoBacktoTagMode", 0.5f);
					}
					else
					{
						DestroyScreenElements();
						m_objMainControllerHandle.ShowScreen("new_owned_robot_screen", true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Invoke calls this method by its string name, so renaming it breaks the delayed load.
	/// </summary>
	private void GoBacktoTagMode()
	{
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Picks the warning text for editing an existing robot or for building a new one.
	/// </summary>
	private string GetUnsavedChangesPopupText()
	{
		if (MainController.bIsEditRobot)
		{
			return GetValueText("edit_warning_preview");
		}
		else
		{
			return GetValueText("new_warning_preview");
		}
	}

	/// <summary>
	/// There are unsaved changes when any of the six pending slots holds a part name.
	/// </summary>
	private bool CheckForUnsavedData()
	{
		bool bUnSavedData = false;
		for (int iPart = 0; iPart < 6; iPart++)
		{
			if (!string.IsNullOrEmpty(MainController.m_objTempCustomRobotData.CustomRobotPartInfo[iPart]))
			{
				bUnSavedData = true;
				break;
			}
		}
		return bUnSavedData;
	}

	/// <summary>
	/// Yes: for the back destination, a complete robot is saved or an incomplete one destroyed; the
	/// other destinations save, and Moves also attaches the stance animation. The screen is then
	/// torn down, which clears the pending data, and it navigates. The back destination uses the
	/// same stack pop as HandleBackKey but loads Loading immediately. No: closes the popup and
	/// stays.
	/// </summary>
	private void CallbackUnsavedWarningPopup(IUIObject obj)
	{
		switch (obj.name)
		{
			case "yes_button":
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
                if (NextScreenName == "new_owned_robot_screen")
                {
                    if (MainController.m_objCustomRobotData != null && MainController.m_objCustomRobotData.IsRobotCreationComplete() == true)
                    {
                        m_objMainControllerHandle.SaveBYOR();
                    }
                    else
                    {
                        MainController.m_objCustomRobot.DestroyRobot();
                        MainController.m_objCustomRobot = null;
                    }
                }
                else if (NextScreenName == "AnimationsSelectionScreen")
                {
                    m_objMainControllerHandle.SaveBYOR();
                    MainController.m_objCustomRobot.AttachRootMotionWithStanceAnim();
                }
                else if (NextScreenName == "paint_shop_screen")
                {
                    m_objMainControllerHandle.SaveBYOR();
                }
                
				DestroyScreenElements();
				ClosePopUpMessage();

				if (NextScreenName == "new_owned_robot_screen")
				{
					if (Globals.IsPushPopScreenListEmpty())
					{
						m_objMainControllerHandle.ShowScreen(NextScreenName, true);
					}
					else
					{
						Globals.ScreenBackInfo info = Globals.PopScreen();
						if (info != null)
						{
							FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
							Globals.eCurrLoadingType = eLoadingType.LOADING6;
							Globals.LastScreenInfo.CurrentScreen = info.m_PreviousScreen;
							Globals.LastScreenInfo.Contoller = info.m_PrevContoller;
							Globals.NextLeveltoLoad = info.m_NextSceneToLoad;
							Application.LoadLevel("Loading");
						}
						else
						{
							m_objMainControllerHandle.ShowScreen(NextScreenName, true);
						}
					}
				}
				else
				{
					m_objMainControllerHandle.ShowScreen(NextScreenName, true);
				}
				
				if(Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Save_Changes","Yes;" + m_objMainControllerHandle.CurrentScreenName, string.Empty, string.Empty, string.Empty);
				}
				break;

			case "no_button":
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
				ClosePopUpMessage();
				if(Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Save_Changes","No;" + m_objMainControllerHandle.CurrentScreenName, string.Empty, string.Empty, string.Empty);
				}
				break;
		}
	}

	/// <summary>
	/// The moves and paint badges follow the global flags for their tutorials.
	/// </summary>
	public void UpdateBadge()
	{
		m_btnMoves.transform.Find("moves_badge").gameObject.SetActive(Globals.bIsMovesTutorialActive);
		m_btnPaint.transform.Find("paint_badge").gameObject.SetActive(Globals.bIsPaintShopTutorialActive);
	}

	#endregion

	#region Tutorial

	/// <summary>
	/// Depends on the order of eTutorialStates. Every state up to PARTSEL_CUSTOMIZATION_COMPLETE
	/// counts as the parts tutorial, plus PARTSEL_PERSONALIZE_ROBOT, but only while the BYOR
	/// tutorial is active.
	/// </summary>
	public bool IsPartsFTUEOn()
	{
		if (Globals.BYORTutorialModeActive)
		{
			if ((int)Globals.CurrTutorialState <= (int)(eTutorialStates.PARTSEL_CUSTOMIZATION_COMPLETE)
				|| Globals.CurrTutorialState == eTutorialStates.PARTSEL_PERSONALIZE_ROBOT)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Uses the robot saved in slot 0 when one exists. When no robot data exists, it builds
	/// "PLAYERBOT" with fixed bronze limbs, each added to the inventory and equipped in slot 0,
	/// fills eleven animation entries and saves. Head and torso stay empty for the tutorial
	/// purchases. The preview robot is rebuilt from this data on every call.
	/// </summary>
	private void CreateTutorialRobot()
	{
		if (CustomRobotHandler.Instance.IsBYORRobotExistInSlot(0))
		{
			MainController.m_objCustomRobotData = CustomRobotHandler.Instance.GetCustomRobotInfo(0);
		}

		if (MainController.m_objCustomRobotData == null)
		{
			// tutorial robot
			MainController.m_objCustomRobotData = new CustomRobotData();
			MainController.m_objCustomRobotData.CustomRobotSlot = 0;
			MainController.m_objCustomRobotData.CustomRobotTier = eTier.UW1;
			MainController.m_objCustomRobotData.CustomRobotDisplayName = "PLAYERBOT";

			// add fixed small parts
			for (int iPartType = (int)eBodyPartType.R_HANDS; iPartType < 6; iPartType++)
			{
				switch ((eBodyPartType)iPartType)
				{
					case eBodyPartType.R_HANDS:
					case eBodyPartType.L_LEGS:
						MainController.m_objCustomRobotData.CustomRobotPartInfo[iPartType] = "axelrod";
						break;

					case eBodyPartType.L_HANDS:
					case eBodyPartType.R_LEGS:
						MainController.m_objCustomRobotData.CustomRobotPartInfo[iPartType] = "pinhead";
						break;
				}

				int id = COwnedPartsInfo.Instance.AddPartInOwnedList(MainController.m_objCustomRobotData.CustomRobotPartInfo[iPartType], (eBodyPartType)iPartType, eLeague.BRONZE, eElement.NONE);
				COwnedPartsInfo.Instance.EquipPart(MainController.m_objCustomRobotData.CustomRobotPartInfo[iPartType], (eBodyPartType)iPartType, id, MainController.m_objCustomRobotData.CustomRobotSlot);
				MainController.m_objCustomRobotData.CustomRobotPartIndex[iPartType] = id;
			}

			for (int iAnimMode = 0; iAnimMode < 11; iAnimMode++)
			{
				MainController.m_objCustomRobotData.CustomRobotAnimInfo[iAnimMode] = "bluebot";
			}

			SaveUserData();
		}

		MainController.m_objCustomRobot = new CustomRobot(MainController.m_objCustomRobotData, Globals.BYORCubemapName, true, false, true, true);
	}

	/// <summary>
	/// Hides the shared tutorial pieces, then sets up the current step. The chain runs as follows:
	/// overlay taps go from INTRODUCTION to GET_STARTED to SELECT_HEAD, and the head tap leads to
	/// APPLY_ONE_OF_HEAD. The coin purchase leads to SELECT_TORSO, the torso tap to
	/// APPLY_ONE_OF_TORSO, and the second purchase to CUSTOMIZATION_COMPLETE, which the back key
	/// ends.
	/// </summary>
	private void ShowTutorial()
	{
		m_transTutSection.gameObject.SetActive(false);
		m_transPartsTut.gameObject.SetActive(false);
		m_transBackArrow.gameObject.SetActive(false);
		m_btnHeadCta.gameObject.SetActive(false);
		m_btnTorsoCta.gameObject.SetActive(false);
		m_transSelectPartArrow.gameObject.SetActive(false);
		m_transElementalSection.gameObject.SetActive(false);

		if (Debug.isDebugBuild)
		{
			Debug.Log("Current Tutorial State : " + Globals.CurrTutorialState);
		}

		if (IsPartsFTUEOn())
		{
			switch (Globals.CurrTutorialState)
			{
				// Only the full-screen overlay and its text are shown. CallbackOverlayBgClicked
				// advances the step when the overlay is tapped.
				case eTutorialStates.PARTSEL_INTRODUCTION:
					m_transTutSection.gameObject.SetActive(true);
					m_btnTutorial.gameObject.SetActive(true);
					m_transNarrator.gameObject.SetActive(false);
					m_txtTut.Text = GetValueText(eTutorialStates.PARTSEL_INTRODUCTION.ToString().ToLower() + "_text");
					m_transNavSections.gameObject.SetActive(false);
					m_transPartsSection.gameObject.SetActive(false);
					m_transPartTypeSection.gameObject.SetActive(false);
					m_transPartInfoBg.gameObject.SetActive(false);
					m_transInventorySection.gameObject.SetActive(false);
					m_transLeagueSection.gameObject.SetActive(false);

					break;

				// The part-type row is visible but every button is disabled. The tutorial coins
				// are granted once, guarded by Globals.bIsBuildFTUECashGiven.
				case eTutorialStates.PARTSEL_GET_STARTED:
					m_transTutSection.gameObject.SetActive(true);
					m_btnTutorial.gameObject.SetActive(true);
					m_transNarrator.gameObject.SetActive(false);
					m_txtTut.Text = GetValueText(eTutorialStates.PARTSEL_GET_STARTED.ToString().ToLower() + "_text");

					m_transPartsSection.gameObject.SetActive(false);
					m_transPartInfoBg.gameObject.SetActive(false);
					m_transInventorySection.gameObject.SetActive(false);
					m_transLeagueSection.gameObject.SetActive(false);

					m_transNavSections.gameObject.SetActive(true);
					m_transPartTypeSection.gameObject.SetActive(true);

					m_btnHead.controlIsEnabled = false;
					m_btnTorso.controlIsEnabled = false;
					m_btnRightHand.controlIsEnabled = false;
					m_btnLeftHand.controlIsEnabled = false;
					m_btnRightLeg.controlIsEnabled = false;
					m_btnLeftLeg.controlIsEnabled = false;

					m_btnConvert.gameObject.SetActive(false);
					m_btnMoves.gameObject.SetActive(false);
					m_btnPaint.gameObject.SetActive(false);

					if (Globals.bIsBuildFTUECashGiven == false)
					{
						SecureData.UserData.Instance.Balance.AddCoins(Globals.BUILD_FTUE_COINS);
						Globals.bIsBuildFTUECashGiven = true;
						m_objMainControllerHandle.UpdateUserDataOnScreen();
					}
					break;

				// Only the head button is enabled, and its call-to-action is shown.
				case eTutorialStates.PARTSEL_SELECT_HEAD:
					m_transPartsSection.gameObject.SetActive(false);
					m_transPartInfoBg.gameObject.SetActive(false);
					m_transInventorySection.gameObject.SetActive(false);
					m_transLeagueSection.gameObject.SetActive(false);

					m_transNavSections.gameObject.SetActive(true);
					m_transPartTypeSection.gameObject.SetActive(true);

					m_btnHead.controlIsEnabled = true;
					m_btnTorso.controlIsEnabled = false;
					m_btnRightHand.controlIsEnabled = false;
					m_btnLeftHand.controlIsEnabled = false;
					m_btnRightLeg.controlIsEnabled = false;
					m_btnLeftLeg.controlIsEnabled = false;

					m_btnHeadCta.gameObject.SetActive(true);

					m_btnConvert.gameObject.SetActive(false);
					m_btnMoves.gameObject.SetActive(false);
					m_btnPaint.gameObject.SetActive(false);
					break;

				// Forces the store tab with owned disabled and shows only Bronze, snapped to its
				// start marker. It locks every part-type button except head, selects head and
				// loops the select-part arrow.
				case eTutorialStates.PARTSEL_APPLY_ONE_OF_HEAD:
					m_transTutSection.gameObject.SetActive(true);
					m_btnTutorial.gameObject.SetActive(false);
					m_transNarrator.gameObject.SetActive(true);
					m_txtNarratorTut.Text = GetValueText(eTutorialStates.PARTSEL_APPLY_ONE_OF_HEAD.ToString().ToLower() + "_text");

					m_transPartInfoBg.gameObject.SetActive(false);
					m_transInventorySection.gameObject.SetActive(true);
					m_btnStore.Value = true;
					m_btnOwned.controlIsEnabled = false;
					Utility.HideTransform(m_btnOwned.transform.Find("selection_arrow"), -50.0f);

					m_transPartsSection.gameObject.SetActive(true);
					m_transNavSections.gameObject.SetActive(true);
					m_transPartTypeSection.gameObject.SetActive(true);
					m_transLeagueSection.gameObject.SetActive(true);
					m_btnBronze.Value = true;
					m_btnSilver.gameObject.SetActive(false);
					m_btnGold.gameObject.SetActive(false);
					m_btnPlatinum.gameObject.SetActive(false);
					m_btnPartCat.gameObject.SetActive(false);

					MoveToStart(eLeague.BRONZE, eElement.NONE, false);
					m_scrollStoreParts.gameObject.SetActive(true);
					m_transScrollSection.gameObject.SetActive(true);

					m_btnSilver.controlIsEnabled = false;
					m_btnGold.controlIsEnabled = false;
					m_btnPlatinum.controlIsEnabled = false;
					m_btnPartCat.controlIsEnabled = false;
					m_btnTorso.controlIsEnabled = false;
					m_btnRightHand.controlIsEnabled = false;
					m_btnLeftHand.controlIsEnabled = false;
					m_btnRightLeg.controlIsEnabled = false;
					m_btnLeftLeg.controlIsEnabled = false;

					m_btnHead.Value = true;

					m_transSelectPartArrow.gameObject.SetActive(true);
					m_transSelectPartArrow.localPosition = new Vector3(7.35f, -8.0f, -1.0f);
					m_objMainControllerHandle.obj_MoveSystem.LoopX(m_transSelectPartArrow, -1.0f, 0.275f);

					m_btnConvert.gameObject.SetActive(false);
					m_btnMoves.gameObject.SetActive(false);
					m_btnPaint.gameObject.SetActive(false);
					break;

				// Like the head step, but only torso is enabled. Its call-to-action and the parts
				// tutorial box are shown while head stays selected.
				case eTutorialStates.PARTSEL_SELECT_TORSO:
					m_transTutSection.gameObject.SetActive(true);
					m_btnTutorial.gameObject.SetActive(false);
					m_transNarrator.gameObject.SetActive(true);
					m_txtNarratorTut.Text = GetValueText(eTutorialStates.PARTSEL_SELECT_TORSO.ToString().ToLower() + "_text");

					m_transPartInfoBg.gameObject.SetActive(false);
					m_transInventorySection.gameObject.SetActive(true);
					m_btnStore.Value = true;
					m_btnOwned.controlIsEnabled = false;
					Utility.HideTransform(m_btnOwned.transform.Find("selection_arrow"), -50.0f);

					m_transPartsSection.gameObject.SetActive(true);
					m_transNavSections.gameObject.SetActive(true);
					m_transPartTypeSection.gameObject.SetActive(true);
					m_transLeagueSection.gameObject.SetActive(true);
					m_btnBronze.Value = true;
					m_btnSilver.gameObject.SetActive(false);
					m_btnGold.gameObject.SetActive(false);
					m_btnPlatinum.gameObject.SetActive(false);
					m_btnPartCat.gameObject.SetActive(false);

					MoveToStart(eLeague.BRONZE, eElement.NONE, false);
					m_scrollStoreParts.gameObject.SetActive(true);
					m_transScrollSection.gameObject.SetActive(true);

					m_btnSilver.controlIsEnabled = false;
					m_btnGold.controlIsEnabled = false;
					m_btnPlatinum.controlIsEnabled = false;
					m_btnPartCat.controlIsEnabled = false;
					m_btnHead.controlIsEnabled = false;
					m_btnTorso.controlIsEnabled = true;
					m_btnRightHand.controlIsEnabled = false;
					m_btnLeftHand.controlIsEnabled = false;
					m_btnRightLeg.controlIsEnabled = false;
					m_btnLeftLeg.controlIsEnabled = false;

					m_btnHead.Value = true;
					m_btnTorsoCta.gameObject.SetActive(true);

					m_btnConvert.gameObject.SetActive(false);
					m_btnMoves.gameObject.SetActive(false);
					m_btnPaint.gameObject.SetActive(false);

					m_transPartsTut.gameObject.SetActive(true);
					break;

				// The head button is enabled just long enough to set its Value false, then
				// disabled again. The torso's fade is removed and it is made opaque before it is
				// selected.
				case eTutorialStates.PARTSEL_APPLY_ONE_OF_TORSO:
					m_transPartInfoBg.gameObject.SetActive(false);
					m_transInventorySection.gameObject.SetActive(true);
					m_btnStore.Value = true;
					m_btnOwned.controlIsEnabled = false;
					Utility.HideTransform(m_btnOwned.transform.Find("selection_arrow"), -50.0f);

					m_transPartsSection.gameObject.SetActive(true);
					m_transNavSections.gameObject.SetActive(true);
					m_transPartTypeSection.gameObject.SetActive(true);
					m_transLeagueSection.gameObject.SetActive(true);
					m_btnBronze.Value = true;
					m_btnSilver.gameObject.SetActive(false);
					m_btnGold.gameObject.SetActive(false);
					m_btnPlatinum.gameObject.SetActive(false);
					m_btnPartCat.gameObject.SetActive(false);

					MoveToStart(eLeague.BRONZE, eElement.NONE, false);
					m_scrollStoreParts.gameObject.SetActive(true);
					m_transScrollSection.gameObject.SetActive(true);

					m_btnSilver.controlIsEnabled = false;
					m_btnGold.controlIsEnabled = false;
					m_btnPlatinum.controlIsEnabled = false;
					m_btnPartCat.controlIsEnabled = false;

					m_btnHead.controlIsEnabled = true;
					m_btnHead.Value = false;
					m_btnHead.controlIsEnabled = false;
					m_btnRightHand.controlIsEnabled = false;
					m_btnLeftHand.controlIsEnabled = false;
					m_btnRightLeg.controlIsEnabled = false;
					m_btnLeftLeg.controlIsEnabled = false;
					m_objMainControllerHandle.obj_FadeSystem.Remove(m_btnTorso.transform);
					m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_btnTorso.transform, 0.0f, 0.0f);

					m_btnTorso.Value = true;

					m_objMainControllerHandle.obj_MoveSystem.Remove(m_transSelectPartArrow);
					m_transSelectPartArrow.gameObject.SetActive(true);
					m_transSelectPartArrow.localPosition = new Vector3(7.35f, -8.0f, -1.0f);
					m_objMainControllerHandle.obj_MoveSystem.LoopX(m_transSelectPartArrow, -1.0f, 0.275f);

					m_btnConvert.gameObject.SetActive(false);
					m_btnMoves.gameObject.SetActive(false);
					m_btnPaint.gameObject.SetActive(false);
					break;

				// Shows the closing narration, keeps the controls locked, enables the back button
				// and loops an arrow at it. The back key then finishes the tutorial through
				// HandleBackKey.
				case eTutorialStates.PARTSEL_CUSTOMIZATION_COMPLETE:
					m_transTutSection.gameObject.SetActive(true);
					m_btnTutorial.gameObject.SetActive(false);

					m_transNarrator.gameObject.SetActive(true);
					m_txtNarratorTut.Text = GetValueText(eTutorialStates.PARTSEL_CUSTOMIZATION_COMPLETE.ToString().ToLower() + "_text");
					m_transPartInfoBg.gameObject.SetActive(false);

					m_transInventorySection.gameObject.SetActive(true);
					m_btnStore.Value = true;
					m_btnOwned.controlIsEnabled = false;
					Utility.HideTransform(m_btnOwned.transform.Find("selection_arrow"), -50.0f);

					m_transPartsSection.gameObject.SetActive(true);
					m_transNavSections.gameObject.SetActive(true);
					m_transPartTypeSection.gameObject.SetActive(true);
					m_transLeagueSection.gameObject.SetActive(true);
					m_btnBronze.Value = true;
					m_btnSilver.gameObject.SetActive(false);
					m_btnGold.gameObject.SetActive(false);
					m_btnPlatinum.gameObject.SetActive(false);
					m_btnPartCat.gameObject.SetActive(false);

					MoveToStart(eLeague.BRONZE, eElement.NONE, false);
					m_scrollStoreParts.gameObject.SetActive(true);
					m_transScrollSection.gameObject.SetActive(true);

					m_btnSilver.controlIsEnabled = false;
					m_btnGold.controlIsEnabled = false;
					m_btnPlatinum.controlIsEnabled = false;
					m_btnPartCat.controlIsEnabled = false;

					m_btnHead.controlIsEnabled = true;
					m_btnHead.Value = false;
					m_btnHead.controlIsEnabled = false;
					m_btnRightHand.controlIsEnabled = false;
					m_btnLeftHand.controlIsEnabled = false;
					m_btnRightLeg.controlIsEnabled = false;
					m_btnLeftLeg.controlIsEnabled = false;

					m_btnTorso.Value = true;

					m_btnConvert.gameObject.SetActive(false);
					m_btnMoves.gameObject.SetActive(false);
					m_btnPaint.gameObject.SetActive(false);

					m_transPartsTut.gameObject.SetActive(true);

					m_objMainControllerHandle.EnableBackButton();
					m_transBackArrow.gameObject.SetActive(true);
					m_objMainControllerHandle.obj_MoveSystem.LoopX(m_transBackArrow, -1.0f, 0.275f);
					break;

				case eTutorialStates.PARTSEL_PERSONALIZE_ROBOT:
					break;
			}

			// Started by name on every call. AnimateCTA ends by itself once the step is neither
			// select-head nor select-torso.
			StartCoroutine("AnimateCTA");
		}
	}

	/// <summary>
	/// Turns off every tutorial overlay piece, including the buy arrow, which ShowTutorial leaves
	/// alone.
	/// </summary>
	private void HideTutorial()
	{
		m_transTutSection.gameObject.SetActive(false);
		m_transPartsTut.gameObject.SetActive(false);
		m_transBackArrow.gameObject.SetActive(false);
		m_btnHeadCta.gameObject.SetActive(false);
		m_btnTorsoCta.gameObject.SetActive(false);
		m_transBuyArrow.gameObject.SetActive(false);
		m_transSelectPartArrow.gameObject.SetActive(false);
	}

	/// <summary>
	/// Overlay taps advance INTRODUCTION to GET_STARTED, with an analytics event, and GET_STARTED
	/// to SELECT_HEAD. Any other state stays the same but is drawn again.
	/// </summary>
	private void CallbackOverlayBgClicked(IUIObject obj)
	{
		switch (Globals.CurrTutorialState)
		{
			case eTutorialStates.PARTSEL_INTRODUCTION:
				Globals.CurrTutorialState = eTutorialStates.PARTSEL_GET_STARTED;
				if (Globals.gRGAEnable)
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent(
							"FTUE",
							"FTUE_1_Start",
							string.Empty, string.Empty, string.Empty
					);
				}
				break;

			case eTutorialStates.PARTSEL_GET_STARTED:
				Globals.CurrTutorialState = eTutorialStates.PARTSEL_SELECT_HEAD;
				break;
		}
		ShowTutorial();
	}

	/// <summary>
	/// Resets both call-to-action buttons, then pulses the active one while the step is SELECT_HEAD
	/// or SELECT_TORSO. Each pulse runs a 0.7 scale and fade, waits 0.8 s, then restores full size
	/// and opacity. Any other step leaves the loop, and both buttons are reset again.
	/// </summary>
	private IEnumerator AnimateCTA()
	{
		m_objMainControllerHandle.obj_ScaleSystem.GetScaledAbsolute(m_btnHeadCta.transform, 1.0f);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_btnHeadCta.transform, 0.0f, 0.0f);
		m_objMainControllerHandle.obj_ScaleSystem.GetScaledAbsolute(m_btnTorsoCta.transform, 1.0f);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_btnTorsoCta.transform, 0.0f, 0.0f);

		while (true)
		{
			if (Globals.CurrTutorialState == eTutorialStates.PARTSEL_SELECT_HEAD)
			{
				m_objMainControllerHandle.obj_ScaleSystem.GetScaled(m_btnHeadCta.transform, 1.0f, 0.7f, 0.0f);
				m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_btnHeadCta.transform, 0.7f, 0.0f);

				yield return new WaitForSeconds(0.8f);

				m_btnHeadCta.transform.localScale = Vector3.one;
				m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_btnHeadCta.transform, 0.0f, 0.0f);
			}
			else if (Globals.CurrTutorialState == eTutorialStates.PARTSEL_SELECT_TORSO)
			{
				m_objMainControllerHandle.obj_ScaleSystem.GetScaled(m_btnTorsoCta.transform, 1.0f, 0.7f, 0.0f);
				m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_btnTorsoCta.transform, 0.7f, 0.0f);

				yield return new WaitForSeconds(0.8f);

				m_btnTorsoCta.transform.localScale = Vector3.one;
				m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_btnTorsoCta.transform, 0.0f, 0.0f);
			}
			else
			{
				StopCoroutine("AnimateCTA");
				break;
			}
		}

		m_objMainControllerHandle.obj_ScaleSystem.GetScaledAbsolute(m_btnHeadCta.transform, 1.0f);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_btnHeadCta.transform, 0.0f, 0.0f);
		m_objMainControllerHandle.obj_ScaleSystem.GetScaledAbsolute(m_btnTorsoCta.transform, 1.0f);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_btnTorsoCta.transform, 0.0f, 0.0f);
	}

	#endregion Tutorial

	#endregion Functions
}
