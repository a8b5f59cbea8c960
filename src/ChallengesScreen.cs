/*
 * Runs the challenge selection screen. It lists the challenges of the selected category, split
 * into sub-category tabs when the category has them, and shows the selected challenge's
 * conditions, grand reward and fight progress. It offers Go, Equip, Instant-buy or Help depending
 * on how the player's robot meets the challenge's conditions. Start resolves every child handle by
 * name, wires the buttons and builds the condition slots, then hides the screen until ShowScreen.
 * ShowScreen calls UpdateScreen, which selects the category, rebuilds the list and selects a
 * challenge; that selection runs the fulfilment check whose m_Show* flags
 * UpdateChallengeInfoSection reads. Selection lives in static ChStaticData fields, and a persisted
 * tutorial step can overlay the screen until Go stores eOVER.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class ChallengesScreen : PopupMessageScreen, IScreen
{
    /// <summary>
    /// Key of the virtual item whose Discount string multiplies the cash price in both pricing
    /// panels. For example, a cost of 200 with Discount "0.8" shows and charges 160.
    /// </summary>
    public const string KEY_GOLD_INSTANT_DISCOUNT = "gold_instant_buy";
    /// <summary>
    /// Key of the virtual item whose Discount multiplies the coin price, applied the same way as
    /// the cash key above.
    /// </summary>
    public const string KEY_SILVER_INSTANT_DISCOUNT = "silver_instant_buy";
    /// <summary>
    /// Steps advance by adding integers in SetupTutorial, so the declared order matters. The code
    /// compares with &gt;= eOVER and &gt;= eCH_INTRO_GREEN, and eCONGRATS (0) has no case of its
    /// own in the switch.
    /// </summary>
    private enum eTUTORIAL_STEPS
	{
		eCONGRATS = 0,
		eGRAND_REWARD,
        eCH_INTRO_GREEN,
        eCH_INTRO_RED,
        eOVER
	};
	private Transform m_Tut;
	private Transform t_tut_gr;
    private Transform t_tut_intro;
    /// <summary>
    /// Local position of m_RB captured on the first SetupTutorial call, so every later step offsets
    /// its z from the same base and the end of the tutorial restores it exactly.
    /// </summary>
    private Vector3 m_RBBasePos;
    private bool m_RBBaseSaved = false;
	/// <summary>
	/// Default step only; ShowScreen overwrites it from the stored pref, or resets it to
	/// eGRAND_REWARD when no pref exists.
	/// </summary>
	private eTUTORIAL_STEPS eTutorialStatus = eTUTORIAL_STEPS.eGRAND_REWARD;
    private MainController m_objMainControllerHandle;
    /// <summary>
    /// Written by IsRobotCompatible and cleared by both DoesPlayerFulfillAllChCond overloads.
    /// ClickedHelpButton and UpdateChallengeInfoSection read it to choose the help text and the
    /// Help button.
    /// </summary>
    private bool m_CompatibleRobot = false;
    /// <summary>
    /// Static, so the indices survive hide and show. ShowScreen only overwrites them when it is
    /// given a non-zero value.
    /// </summary>
    private static int m_iIndex;
    private static int m_iSubIndex;
    private UIScrollList m_ObjChChallengesList;
    private UIButton m_objGoBtn;
    private Transform transGoBtn;
    private Transform m_objHelp;
    private Transform m_objEquip;
    private Transform m_objInstant;
    private UIButton m_objInstantHelp = null;
    private APS m_ProjectedAPS;
    private Transform m_LegendPricingPanel = null;
    private Transform m_PartPricingPanel = null;
    private Transform m_HelpPanel = null;
    private Transform m_transAPSBg;
    private UIProgressBar m_objProgressBar_ArmorCurrent;
    private UIProgressBar m_objProgressBar_ArmorProjectedAddition;
    private UIProgressBar m_objProgressBar_ArmorProjectedReduction;
    private UIButton m_objBtnArmorIncIndicator;
    private SpriteText m_objText_ArmorProjected;
    private SpriteText m_objArmorText;
    private SpriteText m_objText_ArmorChange;
    private UIProgressBar m_objProgressBar_PowerCurrent;
    private UIProgressBar m_objProgressBar_PowerProjectedAddition;
    private UIProgressBar m_objProgressBar_PowerProjectedReduction;
    private UIButton m_objBtnPowerIncIndicator;
    private SpriteText m_objText_PowerProjected;
    private SpriteText m_objPowerText;
    private SpriteText m_objText_PowerChange;
    private UIProgressBar m_objProgressBar_SpeedCurrent;
    private UIProgressBar m_objProgressBar_SpeedProjectedAddition;
    private UIProgressBar m_objProgressBar_SpeedProjectedReduction;
    private UIButton m_objBtnSpeedIncIndicator;
    private SpriteText m_objText_SpeedProjected;
    private SpriteText m_objSpeedText;
    private SpriteText m_objText_SpeedChange;
    private SpriteText m_objText_Instant;
    /// <summary>
    /// Static category index remembered across shows. Starting at -1 makes the first
    /// SetCategoryItemSelected report a category change. UpdateChallengeInfoSection also uses it to
    /// index cats.
    /// </summary>
    public static int selctedCatIndex = -1;
    /// <summary>
    /// These four flags are set only inside DoesPlayerFulfillChCond and cleared by the
    /// DoesPlayerFulfillAllChCond overloads. UpdateChallengeInfoSection reads whatever they hold
    /// last to choose which action buttons appear.
    /// </summary>
    private bool m_ShowInfoBtn = false;
    private bool m_ShowInstantBtn = false;
    private bool m_ShowEquipBtn = false;
    private bool m_ShowHelpBtn = false;
    /// <summary>
    /// Prices charged by the purchase callbacks. The pricing panels reset both to 0 and then set
    /// the discounted cost of each currency they offer. DoesPlayerFulfillChCond also adds
    /// undiscounted cash costs to InstantBtnGoldVal while it checks conditions.
    /// </summary>
    private int InstantBtnGoldVal = 0;
    private int InstantBtnSilverVal = 0;
    private ChChallenge selectedChallenge;
    private GameObject selected_challege_progress;
    private GameObject challenge_progress_template;
    List<ChCategory> cats;
    /// <summary>
    /// Maps a sub-category key to its challenges. UpdateScreen clears it, and
    /// InitChallengesScrollbar rebuilds it only while it is empty, so regrouping happens once per
    /// UpdateScreen.
    /// </summary>
    Dictionary<string, List<ChChallenge>> subCatDic = new Dictionary<string, List<ChChallenge>>();
    GameObject sel_silver_reward_img;
    GameObject sel_gold_reward_img;
    GameObject sel_byor_img_bg;
    GameObject sel_byor_img;
    SpriteText sel_reward_value;
    Transform part_rank;
    SpriteText sel_stage_value;
    SpriteText legend_rank;
    SpriteText sel_challenge_name;
    SpriteText sel_fight_reward_text;
    Transform m_transChallengeVFX;
    /// <summary>
    /// Appended to a challenge key to form its explored-count pref key; for example, key "CH1" is
    /// stored under "CH1ExploredCount".
    /// </summary>
    public static String CHExploredSuffix = "ExploredCount";
    Transform sub_cat;
    /// <summary>
    /// Five tab buttons found as mode_header_strip_0 to mode_header_strip_4. A tab's index is also
    /// its sub-category key once parsed back from its name.
    /// </summary>
    UIRadioBtn[] sub_cat_selection = new UIRadioBtn[5];
    /// <summary>
    /// Static key of the selected sub-category. It is parsed as an int to pick the highlighted tab,
    /// so sub-category keys are expected to be numeric strings within the tab range.
    /// </summary>
    static string Sel_SubCat = String.Empty;

    /// <summary>
    /// Fight-progress node copies. They are destroyed and cleared before each rebuild and in
    /// HideScreen, so nodes never accumulate across selections.
    /// </summary>
    List<GameObject> nodeGO = new List<GameObject>();

    /// <summary>
    /// Pref key under which the tutorial step is stored as an int; ClickedGoButton writes eOVER
    /// here.
    /// </summary>
    const string CH_TUT_STATUS_KEY = "key_ch_tut_status";

    /// <summary>
    /// Advances the tutorial by i steps and shows the resulting step, returning true while the
    /// overlay is up and false once the step reaches eOVER. ShowScreen calls it with 0 to render
    /// the stored step, the overlay tap calls it with 1, and ClickedEquipButton calls it with 0
    /// after an equip to re-pick the intro step.
    /// </summary>
    bool SetupTutorial(int i=0)
	{
		// Enum arithmetic on the underlying int; for example, eGRAND_REWARD (1) + 1 gives
		// eCH_INTRO_GREEN (2).
		eTutorialStatus += i;
		// The position is captured only once; otherwise a later call would save a position already
		// pushed back and the final restore would be off by 50.
		if (!m_RBBaseSaved)
		{
			m_RBBasePos = m_RB.localPosition;
			m_RBBaseSaved = true;
		}
		// Uses >= because repeated increments can move past eOVER. On finishing, the overlay is
		// hidden, Go is revealed and the panel position is restored.
		if (eTutorialStatus >= eTUTORIAL_STEPS.eOVER)
		{
			m_Tut.gameObject.SetActive(false);
            Utility.UnhideTransform(transGoBtn, 0.0f);
			m_RB.localPosition = m_RBBasePos;
			return false;
		}

		// The back button is disabled while any tutorial step shows; this method does not
		// re-enable it.
		m_objMainControllerHandle.DisableBackButton();


		// Both content panels are hidden first so that only the panel chosen by the switch below
		// becomes visible.
		m_Tut.gameObject.SetActive (true);
		t_tut_gr.gameObject.SetActive (false);
        t_tut_intro.gameObject.SetActive(false);

        // The right panel is pushed back 50 units from its saved depth while the overlay shows. The
        // green step moves it forward again, so the net offset depends on which step ends up displayed.
        m_RB.localPosition = new Vector3(m_RB.localPosition.x, m_RB.localPosition.y, m_RBBasePos.z - 50.0f);

        // The tap prompt is made visible here. The green step fades it out again because that step
        // waits for the Go press rather than a tap.
        m_objMainControllerHandle.obj_FadeSystem.BeOpaque(Utility.FindTransform(m_Tut, "tap_to_continue"), 0,0,null);

        Transform grow_arrow = Utility.FindTransform(t_tut_intro, "challenge_fit_arrow");
        Transform shrink_arrow = Utility.FindTransform(t_tut_intro, "challenge_unfit_arrow");

        // Both arrows start transparent on every call; the red or green case then fades in and
        // animates only its own arrow.
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(grow_arrow, 0, 0, null);
        m_objMainControllerHandle.obj_FadeSystem.BeTransparent(shrink_arrow, 0, 0, null);

        // Any step from green onward is re-chosen from m_ShowEquipBtn, which UpdateScreen computed
        // before this call. For example, a stored red step on a challenge the robot already meets
        // turns into the green step.
        if(eTutorialStatus >= eTUTORIAL_STEPS.eCH_INTRO_GREEN)
        {
            if (m_ShowEquipBtn)
            {
                eTutorialStatus = eTUTORIAL_STEPS.eCH_INTRO_RED;
            }
            else
            {
                eTutorialStatus = eTUTORIAL_STEPS.eCH_INTRO_GREEN;
            }
        }

        switch (eTutorialStatus)
		{
            // Grand-reward step: sets the localized hint, resizes its font for languages other
            // than English and loops the arrow along x.
            case (eTUTORIAL_STEPS.eGRAND_REWARD):
                {
                    t_tut_gr.gameObject.SetActive(true);
                    Utility.FindTransform(t_tut_gr, "smallmax_text").GetComponent<SpriteText>().Text = GetValueText("ch_tut_gd");

                    if (m_eSelectedLanguage != eLangauges.English)
                    {
                        SetTextFontSize(Utility.FindTransform(t_tut_gr, "smallmax_text").GetComponent<SpriteText>(), "ch_tut_gd", 1.0f);
                    }

                    m_objMainControllerHandle.obj_MoveSystem.LoopX(Utility.FindTransform(t_tut_gr, "challenge_arrow"), 0.15f, 0.13f, 0, null);
                }
                break;

            case (eTUTORIAL_STEPS.eCH_INTRO_GREEN):
                {
                    t_tut_intro.gameObject.SetActive(true);
                    Utility.FindTransform(t_tut_intro, "smallmax_text").GetComponent<SpriteText>().Text = GetValueText("ch_tut_intro_green");

                    m_RB.localPosition = new Vector3(m_RB.localPosition.x, m_RB.localPosition.y, m_RB.localPosition.z+50.0f);

                    m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_Tut, "tap_to_continue"), 0, 0, null);

                    Utility.UnhideTransform(transGoBtn, -4.1f);

                    m_objMainControllerHandle.obj_FadeSystem.BeOpaque(grow_arrow, 0, 0, null);
                    m_objMainControllerHandle.obj_MoveSystem.LoopX(grow_arrow, 0.15f, 0.13f, 0, null);
                }
                break;

            case (eTUTORIAL_STEPS.eCH_INTRO_RED):
                {
                    // Red step: shows the unmet-condition hint and reveals the Equip button.
                    // ClickedEquipButton lets presses through in this step even though the
                    // tutorial is not over.
                    t_tut_intro.gameObject.SetActive(true);
                    Utility.FindTransform(t_tut_intro, "smallmax_text").GetComponent<SpriteText>().Text = GetValueText("ch_tut_intro_red");

                    Utility.UnhideTransform(m_objEquip, -4.0f);

                    m_objMainControllerHandle.obj_FadeSystem.BeOpaque(shrink_arrow, 0, 0, null);
                    m_objMainControllerHandle.obj_MoveSystem.LoopY(shrink_arrow, 0.15f, 0.13f, 0, null);
                }
                break;
        }
		return true;
	}

	/// <summary>
	/// Reports whether the tutorial has finished. ClickedEquipButton uses it to ignore presses
	/// while the overlay is up, except in the red step.
	/// </summary>
	bool TakeInput()
	{
		if (eTutorialStatus != eTUTORIAL_STEPS.eOVER)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Taps on either overlay background are ignored in the two intro steps, which end through the
	/// Go or Equip buttons instead. In any other step a tap advances by one; for example, from
	/// grand reward it moves to the green or red step.
	/// </summary>
	void CallBackTutTapClicked(IUIObject obj)
	{
        if(eTutorialStatus == eTUTORIAL_STEPS.eCH_INTRO_RED || eTutorialStatus == eTUTORIAL_STEPS.eCH_INTRO_GREEN)
        {

        }
        else
        {
            SetupTutorial(1);
        }
    }    

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        // Base start runs first. When no category has ever been selected, the first category and
        // its first challenge become the selection, so at least one category with one challenge
        // must exist. The screen is built and then hidden until ShowScreen is called.
        base.Start();
        cats = ChallengesInfo.Instance.GetChCategories();
        if (ChStaticData.m_CHCatSelected == -1)
        {
            ChStaticData.m_CHCatSelected = 0;
            ChStaticData.m_CHSelectedCatKey = cats[0].m_Key;
            List<ChChallenge> sls = cats[0].GetAllChallenges();
            ChStaticData.m_CHSelectedChKey = sls[0].m_Key;
        }
       
        GetAllHandler();
        InitScreen();
        HideScreen();
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
    }

    /// <summary>
    /// On each physics step, finds the first time-based category and updates the global flag that
    /// CheckTimeExpiredOnClickEvent reads. An expired category sets it false and a currently valid
    /// one sets it true; otherwise the flag keeps its old value. The break means only the first
    /// time-based category counts.
    /// </summary>
    void FixedUpdate()
    {
        if (cats != null)
        {
            for (int len = 0; len < cats.Count; len++)
            {
                if (cats[len].IsCategoryTimeBased())
                {
                    if (cats[len].IsTimeOver())
                    {
                        Globals.IsTimeBasedCategoryActive = false;
                    }
                    else if (cats[len].IsCategoryTimeValid())
                    {
                        Globals.IsTimeBasedCategoryActive = true;    
                    }
                    break;
                } 
            }
        }

    }
    public void ShowScreen(int index, int subIndex)
    {
        // Zero means "keep the previous value", so a caller cannot reset the static indices to 0
        // through this method.
        if (index != 0)
        {
            m_iIndex = index;
        }
        if (subIndex != 0)
        {
            m_iSubIndex = subIndex;
        }
		m_objText_Instant.Text = GetValueText("instant_text").ToUpper();
        Globals.LastScreenInfo.NameNavigateFromScreen = string.Empty;

        // Camera swiping is stopped and post-processing paused while the screen is open;
        // HideScreen unpauses post-processing.
        if (m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)          
        {
            m_objMainControllerHandle.m_objCamController.StopSwipeController();
        }
        if (m_objMainControllerHandle.m_objPostProcessing != null && m_objMainControllerHandle.m_objPostProcessing.enabled == true)
        {
			m_objMainControllerHandle.m_objPostProcessing.m_bIsPaused = true;
        }
        m_ObjChChallengesList.transform.gameObject.SetActive(true);
        transform.gameObject.SetActive(true);
		// The screen must be updated before the tutorial is set up, because SetupTutorial reads
		// m_ShowEquipBtn, which this refresh computes for the selected challenge.
		UpdateScreen();

        // Go pulses between alpha 0 and 1 over 0.4; HideScreen removes this loop through
        // RemoveLoops.
        m_objMainControllerHandle.obj_FadeSystem.LoopBetween(m_objGoBtn.transform, 0.0f, 1.0f, 0.4f, 0, null);

        Utility.UnhideTransform(transGoBtn, 0.0f);

        if (CustomPlayerPref.HasKey(CH_TUT_STATUS_KEY))
        {
            eTutorialStatus = (eTUTORIAL_STEPS)CustomPlayerPref.GetInt(CH_TUT_STATUS_KEY);
        }
        else
        {
            eTutorialStatus = eTUTORIAL_STEPS.eGRAND_REWARD;
        }
        
        // While a tutorial step is displayed, the panels are left as they are and no contextual
        // offer is shown.
        if(SetupTutorial() == true)
            return;
                
		m_LegendPricingPanel.gameObject.SetActive(false);
        m_PartPricingPanel.gameObject.SetActive(false);
        m_HelpPanel.gameObject.SetActive(false);
        // A contextual offer popup opens when one is available for the challenge-selection
        // placement.
        if (ContextualOffersHandler.Instance.IsOfferAvailable(ePlacement.CHALLENGE_SELECTION) != null)
            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
    }

    public void HideScreen()
    {
        // The controller calls are skipped when the handle has not been assigned; the progress
        // nodes are destroyed and the screen deactivated in every case.
        if (m_objMainControllerHandle != null)
        {
            m_objMainControllerHandle.obj_RotateSystem.RemoveLoops();
            m_objMainControllerHandle.obj_FadeSystem.RemoveLoops();
            if (m_objMainControllerHandle.m_objPostProcessing != null && m_objMainControllerHandle.m_objPostProcessing.enabled == true)
            {
			    m_objMainControllerHandle.m_objPostProcessing.m_bIsPaused = false;
            }
			     
        }

        foreach(GameObject go in nodeGO)
        {
            Destroy(go);
        }

        nodeGO.Clear();

        transform.gameObject.SetActive(false);
    }
    
    public void UpdateScreen()
    {
        // Clearing the group map forces InitChallengesScrollbar to regroup from fresh challenge
        // data before the current category is reselected.
        subCatDic.Clear();
        SetCategoryItemSelected(ChStaticData.m_CHCatSelected);
        ChangSpriteTextObject(gameObject);
    }

    public void ShowPanel(string strPanelName)
    {
    }

    public void HidePanel()
    {
    }

    /// <summary>
    /// If any of the three panels is open, back closes them and returns "NONE" instead of a screen
    /// name; otherwise back leads to "challenge_mode_selection".
    /// </summary>
    public string GetBackScreenName()
    {
        if (m_LegendPricingPanel.gameObject.activeSelf || m_PartPricingPanel.gameObject.activeSelf || m_HelpPanel.gameObject.activeSelf)
        {
            ClickedCloseOfPanel(null);
            return "NONE";
        }
        return "challenge_mode_selection";
    }

    public int GetIndex()
    {
        return m_iIndex;
    }

    public int GetSubIndex()
    {
        return m_iSubIndex;
    }

    #region PRIVATE METHODS
	/// <summary>
	/// Resolves every handle by child name; a renamed or missing child makes the lookup chain throw
	/// when the screen starts. This method must run before InitScreen, which wires delegates onto
	/// these handles.
	/// </summary>
	public void GetAllHandler()
    {
        m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
        m_ObjChChallengesList = m_CB.Find("challenge_scroll").GetComponent<UIScrollList>();
        m_ObjChChallengesList.AddValueChangedDelegate(ChallengesScrollListItemClicked);

        m_objGoBtn = Utility.FindTransform(m_CT, "cta_btn").GetComponent<UIButton>();
        transGoBtn = m_CT.Find("go");
        m_objEquip = Utility.FindTransform(m_CT, "equip");
        m_objInstant = Utility.FindTransform(m_CT, "instant");
        m_objHelp = Utility.FindTransform(m_CT, "user_help");
        m_objInstantHelp = Utility.FindTransform(m_CT, "instant_help").GetComponent<UIButton>();
        // The instant-help button stays hidden until UpdateChallengeInfoSection needs the info
        // variant of the instant action.
        m_objInstantHelp.gameObject.SetActive(false);
        m_LegendPricingPanel = Utility.FindTransform(m_CM, "lengend_pricing_section");
        m_PartPricingPanel = Utility.FindTransform(m_CM, "part_pricing_section");
        m_HelpPanel = Utility.FindTransform(m_CM, "help_info_section");

        m_Tut = Utility.FindTransform(m_CT, "Tutorial");
        t_tut_gr = Utility.FindTransform(m_Tut, "SmallMax_GR");
        t_tut_intro = Utility.FindTransform(m_Tut, "SmallMax_Cond");

        m_objText_Instant = Utility.FindTransform(m_CT, "instant_capital_text1").GetComponent<SpriteText>();
        // Initial label only; ShowScreen replaces it with "instant_text", and
        // UpdateChallengeInfoSection switches it between "get_now_text" and "info_btn_text".
        m_objText_Instant.Text = GetValueText("get_now_text").ToUpper();

        sub_cat = m_CB.Find("sub_cat");

        // Tabs are found by suffix 0 to 4. ClickedSubCategory reads the suffix back as the fourth
        // underscore field; for example, "mode_header_strip_2" gives "2".
        for (int tab = 0; tab < sub_cat_selection.Length; tab++)
        {
            sub_cat_selection[tab] = sub_cat.Find("mode_header_strip_" + tab).GetComponent<UIRadioBtn>();
        }

        Transform t = m_CT.Find("selected_challenge_bg");
        sel_silver_reward_img = t.Find("sel_silver_reward_img").gameObject;
        sel_gold_reward_img = t.Find("sel_gold_reward_img").gameObject;
        sel_byor_img = t.Find("sel_byor_img").gameObject;
        sel_byor_img_bg = t.Find("sel_byor_img_bg").gameObject;
        sel_reward_value = t.Find("sel_reward_value").GetComponent<SpriteText>();
        part_rank = Utility.FindTransform(sel_reward_value.gameObject.transform, "part_rank");
        sel_stage_value = t.Find("sel_stage_value").GetComponent<SpriteText>();
        legend_rank = Utility.FindTransform(t.gameObject.transform, "sel_robot_rank").GetComponent<SpriteText>();
        sel_challenge_name = t.Find("sel_challenge_name").GetComponent<SpriteText>();
        sel_fight_reward_text = t.Find("sel_fight_reward_text").GetComponent<SpriteText>();
        selected_challege_progress = m_CT.Find("selected_challege_progress").gameObject;
        challenge_progress_template = selected_challege_progress.transform.Find("challenge_progress_template").gameObject;
        // The template stays hidden; UpdateChallengeFightProgress shows copies of it as nodes.
        challenge_progress_template.SetActive(false);
        m_transChallengeVFX = t.Find("challenges_reward_vfx");

    }

    /// <summary>
    /// Inits the screen.
    /// </summary>
    public void InitScreen()
    {
        // Wires the static buttons once. The cash and coins buttons in the pricing panels get
        // their delegates each time a panel opens instead.
        InitChallengeInfoSection();
        m_objGoBtn.SetValueChangedDelegate(ClickedGoButton);
        Utility.FindTransform(m_CT, "equip_btn").GetComponent<UIButton>().SetValueChangedDelegate(ClickedEquipButton);
        Utility.FindTransform(m_CT, "instant_btn").GetComponent<UIButton>().SetValueChangedDelegate(ClickedInstantButton);
        Utility.FindTransform(m_CT, "help_btn").GetComponent<UIButton>().SetValueChangedDelegate(ClickedHelpButton);
        Utility.FindTransform(m_LegendPricingPanel, "btn_close").GetComponent<UIButton>().SetValueChangedDelegate(ClickedCloseOfPanel);
        Utility.FindTransform(m_PartPricingPanel, "btn_close").GetComponent<UIButton>().SetValueChangedDelegate(ClickedCloseOfPanel);
        Utility.FindTransform(m_HelpPanel, "btn_close").GetComponent<UIButton>().SetValueChangedDelegate(ClickedCloseOfPanel);
        Utility.FindTransform(m_Tut, "overlaybg1").GetComponent<UIButton>().SetValueChangedDelegate(CallBackTutTapClicked);
        Utility.FindTransform(m_Tut, "overlaybg2").GetComponent<UIButton>().SetValueChangedDelegate(CallBackTutTapClicked);
        for (int tab = 0; tab < sub_cat_selection.Length; tab++)
        {
            sub_cat_selection[tab].SetValueChangedDelegate(ClickedSubCategory);
        }
    }

    /// <summary>
    /// Closes all three panels together; other methods also call it with null to reset the panels
    /// after a selection or purchase.
    /// </summary>
    void ClickedCloseOfPanel(IUIObject obj)
    {
        m_LegendPricingPanel.gameObject.SetActive(false);
        m_PartPricingPanel.gameObject.SetActive(false);
        m_HelpPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only categories keyed "RC4" or "RC6" are checked. When the global time flag is false, the
    /// method shows an expiry popup whose OK returns to mode selection and returns true so that the
    /// calling handler stops.
    /// </summary>
    bool CheckTimeExpiredOnClickEvent()
    {
        
        if (ChStaticData.m_CHSelectedCatKey == "RC4" || ChStaticData.m_CHSelectedCatKey == "RC6")  
        {
            if (!Globals.IsTimeBasedCategoryActive)
            {
                //no time present
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,GetValueText("time_zone_expired_text"), GetValueText("time_zone__expired_1_text"), null, CallBackTimeBasedCatOver);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A challenge whose key contains "TIME" is checked against its end time first. An expired
    /// challenge resets the selected fight index and shows a popup that leads to the career screen.
    /// Passing both checks marks the tutorial finished permanently and opens the fights screen.
    /// </summary>
    private void ClickedGoButton(IUIObject obj)
    {
        ChChallenge ch = m_objMainControllerHandle.GetSelectedCh();
        if (ch.m_Key.Contains("TIME"))
        {
            int index = TimeBasedChallenges.Instance.GetChallengeIndex(ch.m_Key);
            long time = TimeBasedChallenges.Instance.GetChallengeEndTimeTicks(index);
            // The difference is in 100-nanosecond ticks; any value of 0 or less, or the expired
            // flag being 1, counts as over.
            long timeDiff = time - Globals.GetDateTime_NoPlugin().Ticks;
            
            if (timeDiff <= 0 || TimeBasedChallenges.Instance.IsChallengeExpired(index) == 1)
            {
                ChStaticData.m_CHFtSelected = 0;
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("challenge_expired_text"), GetValueText("challenge_expired_1_text"), null, CallBackChallengeOver);
                return;
            }
        }

        if (CheckTimeExpiredOnClickEvent())
            return;
        eTutorialStatus = eTUTORIAL_STEPS.eOVER;
        // Stored with eOVER so the tutorial never shows again after the first Go.
        CustomPlayerPref.SetInt(CH_TUT_STATUS_KEY, (int)eTUTORIAL_STEPS.eOVER, true);
        m_objMainControllerHandle.ShowScreen("challenge_fights_screen", true);
        ChallengesRGA.SendRGA("Challenges_Action", "Go");
    }

    void CallBackTimeBasedCatOver(IUIObject obj)
    {
        ClosePopUpMessage();
        m_objMainControllerHandle.ShowScreen("challenge_mode_selection", true);
    }

    void CallBackChallengeOver(IUIObject obj)
    {
        ClosePopUpMessage();
        m_objMainControllerHandle.ShowScreen("CareerScreen", true);
    }

    private void ClickedHelpButton(IUIObject obj)
    {
        if (CheckTimeExpiredOnClickEvent())
            return;

        // An incompatible robot gets the generic incompatible text; otherwise the challenge's own
        // instant-about text is shown.
        if (!m_CompatibleRobot)
            Utility.FindTransform(m_HelpPanel, "info_txt").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("incompatible_robot_text");
        else
            Utility.FindTransform(m_HelpPanel, "info_txt").GetComponent<SpriteText>().Text = m_objMainControllerHandle.GetSelectedCh().GetChInsantAboutText();
        m_HelpPanel.gameObject.SetActive(true);
    }


    /// <summary>
    /// Equips whatever each condition of the selected challenge needs, looping over all conditions.
    /// Outside the red tutorial step the press is ignored until the tutorial ends. Each equip
    /// branch refreshes the info section, which recomputes the flags, and the red step is then
    /// re-rendered from those fresh flags.
    /// </summary>
    private void ClickedEquipButton(IUIObject obj)
    {
        if (eTutorialStatus != eTUTORIAL_STEPS.eCH_INTRO_RED)
        {
            if (TakeInput() == false)
            {
                return;
            }
        }
            
        if (CheckTimeExpiredOnClickEvent())
            return;

        List<ChChallenge.CondData> conds = m_objMainControllerHandle.GetSelectedCh().GetAllConds();

        for (int len = 0; len < conds.Count; len++)
        {
            ChChallenge.CondData cdata = conds[len];
            switch (cdata.m_Cond)
            {
                // The three element conditions only set the equip flag and log in debug builds;
                // they change no equipment.
                case Ch_Cond_Const.CC_REQ_SPECIFIC_ELEMENTROBO:
                    {
                        m_ShowEquipBtn=true;
                        if (Debug.isDebugBuild)
                        {
                            Debug.LogError(">>>>>>>>>>>>>>> CC_REQ_SPECIFIC_ELEMENTROBO");
                        }
                    }
                    break;
                case Ch_Cond_Const.CC_REQ_ANY_ELEMENTROBO:
                    {
                        m_ShowEquipBtn = true;
                        if (Debug.isDebugBuild)
                        {
                            Debug.LogError(">>>>>>>>>>>>>>> CC_REQ_ANY_ELEMENTROBO");
                        }
                    }
                    break;
                case Ch_Cond_Const.CC_REQ_NO_OF_PART_OF_ELEMENTS:
                    {
                        m_ShowEquipBtn = true;
                        if (Debug.isDebugBuild)
                        {
                            Debug.LogError(">>>>>>>>>>>>>>> CC_REQ_NO_OF_PART_OF_ELEMENTS");
                        }
                    }
                    break;

                case Ch_Cond_Const.CC_REQ_ROBO:
                // A tier value is 1-based, so "3" matches an owned robot whose league int is 2.
                case Ch_Cond_Const.CC_REQ_TIER:
                    {
                        // A robot condition's value is the robot name; a tier condition's value
                        // is the 1-based tier, so an owned robot of that tier is equipped.
                        string sRobotName = cdata.m_Val;
                        if (cdata.m_Cond == Ch_Cond_Const.CC_REQ_TIER)
                        {
                            sRobotName = null;
                            // Every owned robot is scanned, so the last match in enumeration order
                            // is the one that gets equipped.
                            foreach (COwnedRobot objOwnedRobot in COwnedRobotsInfo.Instance.GetOwnedRobotsList().Values)
                            {
                                if ((int)objOwnedRobot.m_eCurrLeague == Globals.ConvertToInt(cdata.m_Val) - 1)
                                    sRobotName = objOwnedRobot.m_sRobotName;
                            }
                            // This break only leaves the switch; the remaining conditions in the
                            // loop are still processed.
                            if (sRobotName == null)
                                break;
                        }
                        //Destroy user custom robot if owned
                        if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
                        {
                            MainController.m_objCustomRobot.DestroyRobot();
                            MainController.m_objCustomRobot = null;
                            MainController.m_objCustomRobotData = null;
                            MainController.bIsEditRobot = false;
                        }
                        
                        SecureData.UserData.Instance.PlayerRobotName = sRobotName;
                        m_objMainControllerHandle.UpdateUserDataOnScreen();
                        UpdateChallengeInfoSection(DoesPlayerFulfillAllChCond());
                    }
                    break;
                case Ch_Cond_Const.CC_REQ_BYOR:
                    {
                        // Slot 0 of the custom-robot handler is the robot that gets equipped; its
                        // name also becomes the last equipped custom robot.
                        MainController.m_objCustomRobotData = CustomRobotHandler.Instance.GetCustomRobotInfo(0);
                        SecureData.UserData.Instance.PlayerRobotName = MainController.m_objCustomRobotData.CustomRobotName;
                        Globals.LastEquippedCustomRobot = MainController.m_objCustomRobotData.CustomRobotName;
                        // The existing 3D custom robot, if any (equipping a named or tier robot
                        // above releases it), is destroyed before being rebuilt from the slot-0 data.
                        if (MainController.m_objCustomRobot != null)
                            MainController.m_objCustomRobot.DestroyRobot();
                        MainController.m_objCustomRobot = new CustomRobot(MainController.m_objCustomRobotData, Globals.BYORCubemapName, false, false, true, true);
                        UpdateChallengeInfoSection(DoesPlayerFulfillAllChCond());
                    }
                    break;
                case Ch_Cond_Const.CC_REQ_PART:
                    {
                        //changing BYOR
                        if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot && MainController.m_objCustomRobotData == null)
                        {
                            MainController.m_objCustomRobotData = SecureData.UserData.Instance.SelectedRobot.CustomRobotData;
                        }

                        string[] as_temp = Globals.Split(cdata.m_Val, '-', false);
                        eBodyPartType aeBodyPart = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), as_temp[1].ToUpper());
                        eLeague aeLeague = (eLeague)Enum.Parse(typeof(eLeague), as_temp[2].ToUpper());
                        int ai_PartIdx=0;
                        eElement aeElement = eElement.NONE;
                        if (aeLeague == eLeague.ELEMENTAL)
                        {
                            aeElement = (eElement)Enum.Parse(typeof(eElement), as_temp[3].ToUpper());
                            ai_PartIdx = COwnedPartsInfo.Instance.GetPartIndex(as_temp[0].ToLower(), aeBodyPart, aeLeague, aeElement);
                        }
                        else
                        {
                            ai_PartIdx = COwnedPartsInfo.Instance.GetPartIndex(as_temp[0].ToLower(), aeBodyPart, aeLeague, eElement.NONE);
                        }
                            
                        // The old part in that body slot is unequipped using its current name and
                        // index before the four parallel arrays are overwritten. Doing it later
                        // would pass the new values instead.
                        COwnedPartsInfo.Instance.UnEquipPart(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[(int)aeBodyPart],aeBodyPart,
                                                        SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[(int)aeBodyPart]);
                        SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[(int)aeBodyPart] = as_temp[0].ToLower();
                        SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[(int)aeBodyPart] = ai_PartIdx;
                        SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[(int)aeBodyPart] = (int)aeLeague;
                        SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[(int)aeBodyPart] = (int)aeElement;
                        COwnedPartsInfo.Instance.EquipPart(as_temp[0].ToLower(), aeBodyPart, ai_PartIdx, SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotSlot);
                        // Persists owned parts and the custom robot, syncs the static data and
                        // swaps the part on the 3D model before saving the custom robot as a
                        // whole.
                        COwnedPartsInfo.Instance.SaveDataToPrefs();
                        CustomRobotHandler.Instance.SaveCustomRobot(SecureData.UserData.Instance.SelectedRobot.CustomRobotData);
                        MainController.m_objCustomRobotData = SecureData.UserData.Instance.SelectedRobot.CustomRobotData;
                        MainController.m_objCustomRobot.ChangeRobotPart(aeBodyPart, as_temp[0].ToLower(),aeLeague,aeElement, false);
                        m_objMainControllerHandle.SaveBYOR();
                        UpdateChallengeInfoSection(DoesPlayerFulfillAllChCond());

                        SecureData.UserData.Instance.SelectedRobot.UpdateAps();
                        m_objMainControllerHandle.UpdateUserDataOnScreen();

                    }
                    break;

                    case Ch_Cond_Const.CC_REQ_MULTIPLE_PARTS:
                    {
                        //changing BYOR
                        if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot && MainController.m_objCustomRobotData == null)
                        {
                            MainController.m_objCustomRobotData = SecureData.UserData.Instance.SelectedRobot.CustomRobotData;
                        }
                        string[] n = cdata.m_Val.Split(new char[] { '|' });
                        eElement aeElement = eElement.NONE;
                        // aeElement is shared across all entries, so an element chosen for one
                        // elemental slot is reused for every later elemental slot.
                        for (int i = 0; i < 6; i++)
                        {
                            if ( string.IsNullOrEmpty(n[i].Trim()) == true) continue;
                           

                            string[] as_temp = Globals.Split(n[i], '-', false);
                            eLeague aeLeague = (eLeague)Enum.Parse(typeof(eLeague), as_temp[2].ToUpper());
                            if ( Globals.Equals(MainController.m_objCustomRobotData.CustomRobotPartInfo[i],as_temp[0].ToLower())
                                && Globals.Equals(MainController.m_objCustomRobotData.CustomRobotPartInfo[i],as_temp[0].ToLower()))
                            {
                                // Slots that already hold the required part in the right league,
                                // or for league value 4 the right element, are left alone.
                                if ( aeLeague == eLeague.ELEMENTAL && MainController.m_objCustomRobotData.CustomRobotPartLeague[i] == 4)
                                {
                                    if (aeElement == eElement.NONE)
                                    {
                                    }
                                    else if ((int)aeElement == MainController.m_objCustomRobotData.CustomRobotPartElement[i])
                                    {
                                        continue;
                                    }
                                }
                                else if ((int)aeLeague == MainController.m_objCustomRobotData.CustomRobotPartLeague[i])
                                {
                                        continue;
                                }
                            }

                            int ai_PartIdx = 0;
                            if ( aeLeague == eLeague.ELEMENTAL)
                            {
                                if (aeElement == eElement.NONE)
                                {
                                    // The element comes from the robot's existing elemental parts
                                    // when it has any; otherwise the first owned element among
                                    // values 0 to 3 of this part is used. If none is owned, it
                                    // stays NONE.
                                    if (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement() != eElement.NONE)
                                    {
                                        aeElement = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement();
                                    }
                                    else
                                    {
                                        for (int j = 0; j < 4; j++)
                                        {
                                            if ( COwnedPartsInfo.Instance.IsPartOwned(as_temp[0],(eBodyPartType)i,aeLeague,(eElement)j))
                                            {
                                                aeElement = (eElement)j;
                                                break;
                                            }
                                        }
                                    }
                                }
                                ai_PartIdx = COwnedPartsInfo.Instance.GetPartIndex(as_temp[0].ToLower(), (eBodyPartType)i , aeLeague, aeElement);
                            }
                            else
                            {
                                ai_PartIdx = COwnedPartsInfo.Instance.GetPartIndex(as_temp[0].ToLower(), (eBodyPartType)i, aeLeague, eElement.NONE);
                            }

                            COwnedPartsInfo.Instance.UnEquipPart(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i,
                                                            SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]);
                            SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i] = as_temp[0].ToLower();
                            SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i] = ai_PartIdx;
                            SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i] = (int)aeLeague;
                            SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[i] = (int)aeElement;
                            COwnedPartsInfo.Instance.EquipPart(as_temp[0].ToLower(), (eBodyPartType)i, ai_PartIdx, SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotSlot);
                            MainController.m_objCustomRobot.ChangeRobotPart((eBodyPartType)i, as_temp[0].ToLower(), aeLeague, aeElement, false);
                        }
                        
                        // Unlike the single-part case, saving happens once after all slots are
                        // updated.
                        COwnedPartsInfo.Instance.SaveDataToPrefs();
                        CustomRobotHandler.Instance.SaveCustomRobot(SecureData.UserData.Instance.SelectedRobot.CustomRobotData);
                        MainController.m_objCustomRobotData = SecureData.UserData.Instance.SelectedRobot.CustomRobotData;

                        m_objMainControllerHandle.SaveBYOR();
                        UpdateChallengeInfoSection(DoesPlayerFulfillAllChCond());

                        SecureData.UserData.Instance.SelectedRobot.UpdateAps();
                        m_objMainControllerHandle.UpdateUserDataOnScreen();
                    }
                    break;
            }
        }
        // Re-rendering with 0 re-picks the intro step from the flags just recomputed; a successful
        // equip clears the equip flag and so moves the overlay to the green step.
        if (eTutorialStatus == eTUTORIAL_STEPS.eCH_INTRO_RED)
        {
            SetupTutorial();
        }
        ChallengesRGA.SendRGA("Challenges_Action", "Equip");
    }

    void OkButtonClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
        ClosePopUpMessage();
    }
    /// <summary>
    /// Raises the instant button event.
    /// </summary>
    private void ClickedInstantButton(IUIObject obj)
    {
        if (CheckTimeExpiredOnClickEvent())
            return;

        if (m_ShowInfoBtn)
        {
            ChChallenge.CondData cdata = m_objMainControllerHandle.GetSelectedCh().GetCond(0);
            string[] as_temp = Globals.Split(cdata.m_Val, '-', false);

            string sa_BodyPart = as_temp[0].ToLower().Trim();
            eBodyPartType aeBodyPart = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), as_temp[1].ToUpper());
            eLeague aeLeague = (eLeague)Enum.Parse(typeof(eLeague), as_temp[2].ToUpper());

            // The background tile follows the element for elemental parts and the league name
            // otherwise; for example, "name-HEAD-GOLD" gives
            // "byor/all_part_bg_thumbnail/gold_thumbnail".
            string sf_tilePath = string.Empty;
            if (Globals.Equals(as_temp[2].ToString(), eLeague.ELEMENTAL.ToString()))
                sf_tilePath = "byor/all_part_bg_thumbnail/" + as_temp[3].ToString().ToLower() + "_thumbnail";  // for Drago and Aztec type
            else
                sf_tilePath = "byor/all_part_bg_thumbnail/" + as_temp[2].ToString().ToLower() + "_thumbnail"; // for other robots by default take its league

            GameObject fenceParts = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/byor/part_img_bg", null, typeof(GameObject)));
            fenceParts.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

            String message = GetValueText("new_tag_reward_text") + "\n\n" + GetValueText("new_tag_reward_1_text");

            Texture m_tilePath = (Texture)AssetBundles.LoadResource(sf_tilePath, null, typeof(Texture));
            if (fenceParts.transform != null && m_tilePath != null)
            {
                fenceParts.transform.GetComponent<Renderer>().material.SetTexture("_MainTex", m_tilePath);
            }

            // The part thumbnail path is the league int, the part name and the body part;
            // elemental parts always use the "3_" prefix instead of their league int.
            if (aeLeague == eLeague.ELEMENTAL)
                sf_tilePath = "byor/thumbnails/3_" + sa_BodyPart + "_" + aeBodyPart.ToString().ToLower();
            else
                sf_tilePath = "byor/thumbnails/" + (int)aeLeague + "_" + sa_BodyPart + "_" + aeBodyPart.ToString().ToLower();

            Transform t_notification_image_panel = fenceParts.transform.Find("part_img");
            Texture m_tilePathPopImg = (Texture)AssetBundles.LoadResource(sf_tilePath, null, typeof(Texture));

            if (t_notification_image_panel != null && m_tilePathPopImg != null)
            {
                t_notification_image_panel.GetComponent<Renderer>().material.SetTexture("_MainTex", m_tilePathPopImg);
            }

            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("challenges_tag_reward_header_text"), message, fenceParts, OkButtonClicked);
            fenceParts.transform.localPosition = new Vector3(0, 1.7f, 0.0f);
        }
        else
        {
            ChChallenge ch = m_objMainControllerHandle.GetSelectedCh();
            ChChallenge.CondData cdata = m_objMainControllerHandle.GetSelectedCh().GetCond(0);

            switch (cdata.m_Cond)
            {
                case Ch_Cond_Const.CC_REQ_ROBO:
                    {
                        ShowLegendryPricingUI();
                    }
                    break;

                case Ch_Cond_Const.CC_REQ_PART:
                    {
                        ShowPartPricingUI();
                    }
                    break;

                case Ch_Cond_Const.CC_REQ_ANY_ELEMENTROBO:                
                    {
                        // Elemental content is locked when the player's tier is below the unlock
                        // tier, or equal to it with a fight index below the unlock fight. For
                        // example, with an unlock of tier 2 fight 3, tier 2 fight 1 is locked and
                        // tier 2 fight 3 is not. The message shows the tier plus one.
                        if (Tournament.Instance.CurrentProgressedTier < Globals.UNLOCK_ELEMENTAL_PART_TIER
                            || (Tournament.Instance.CurrentProgressedTier == Globals.UNLOCK_ELEMENTAL_PART_TIER &&
                             Tournament.Instance.PlayerProgressionFightIndex < Globals.UNLOCK_ELEMENTAL_PART_FIGHT) )
                            {
                               GameObject fenceParts = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/photos/fire_image", null, typeof(GameObject)));
                                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("unlock_part_title"), string.Format(GetValueText("unlock_element_part_message"), Globals.UNLOCK_ELEMENTAL_PART_TIER + 1), fenceParts, ElementalPartUnlockCallback);
                                fenceParts.transform.localPosition = new Vector3(1.5f, 1.0f, 0.0f);
                            }
                            else
                            {
                                if (Globals.gRGAEnable)
                                {
                                    // The analytics key joins the challenge key and the selected
                                    // fight index with an underscore.
                                    String challengeKey = ch.m_Key + "_" + ChStaticData.m_CHFtSelected;
                                    Globals.SendRGA("Get_Now_PopUp", eGameModes.CHALLENGE.ToString(), challengeKey, "Clicks", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                                }
                                // The conversion popup reads these static fields, so they are set
                                // before ShowCustomPopUp.
                                InstantConversionPopup.m_eReqCondition = cdata.m_Cond;
                                m_objMainControllerHandle.ShowCustomPopUp(ePopupType.INSTANT_CONVERSION_POPUP);
                            }
                    }
                    break;
                
                case Ch_Cond_Const.CC_REQ_SPECIFIC_ELEMENTROBO:
                    {
                        if (Tournament.Instance.CurrentProgressedTier < Globals.UNLOCK_ELEMENTAL_PART_TIER
                            || (Tournament.Instance.CurrentProgressedTier == Globals.UNLOCK_ELEMENTAL_PART_TIER &&
                             Tournament.Instance.PlayerProgressionFightIndex < Globals.UNLOCK_ELEMENTAL_PART_FIGHT))
                        {
                            GameObject fenceParts = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/photos/fire_image", null, typeof(GameObject)));
                            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("unlock_part_title"), string.Format(GetValueText("unlock_element_part_message"), Globals.UNLOCK_ELEMENTAL_PART_TIER + 1), fenceParts, ElementalPartUnlockCallback);
                            fenceParts.transform.localPosition = new Vector3(1.5f, 1.0f, 0.0f);
                        }
                        else
                        {
                            if (Globals.gRGAEnable)
                            {
                                String challengeKey = ch.m_Key + "_" + ChStaticData.m_CHFtSelected;
                                Globals.SendRGA("Get_Now_PopUp", eGameModes.CHALLENGE.ToString(), challengeKey, "Clicks", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                            }
                            InstantConversionPopup.m_eReqCondition = cdata.m_Cond;
                            // The condition value must be an element name; it is upper-cased
                            // before parsing.
                            InstantConversionPopup.m_eSelElement = (eElement)Enum.Parse(typeof(eElement), cdata.m_Val.ToUpper());
                            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.INSTANT_CONVERSION_POPUP);
                        }
                    }
                    break;
                // This case only shows the locked popup; once elemental content is unlocked,
                // pressing the button here does nothing.
                case Ch_Cond_Const.CC_REQ_NO_OF_PART_OF_ELEMENTS:
                    {
                        if (Tournament.Instance.CurrentProgressedTier < Globals.UNLOCK_ELEMENTAL_PART_TIER
                            || (Tournament.Instance.CurrentProgressedTier == Globals.UNLOCK_ELEMENTAL_PART_TIER &&
                             Tournament.Instance.PlayerProgressionFightIndex < Globals.UNLOCK_ELEMENTAL_PART_FIGHT))
                        {
                            GameObject fenceParts = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/photos/fire_image", null, typeof(GameObject)));
                            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("unlock_part_title"), string.Format(GetValueText("unlock_element_part_message"), Globals.UNLOCK_ELEMENTAL_PART_TIER + 1), fenceParts, ElementalPartUnlockCallback);
                            fenceParts.transform.localPosition = new Vector3(1.5f, 1.0f, 0.0f);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Buys the first condition's item with cash at the discounted InstantBtnGoldVal. The value is
    /// parsed in the part format, and elemental parts stay behind the progression lock. If the
    /// balance is short, a yes/no popup leads to the store; otherwise the cash is subtracted and
    /// PurchaseSuccessful("3") grants the item.
    /// </summary>
    void CallbackCashBtnClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ChChallenge ch = m_objMainControllerHandle.GetSelectedCh();
        ChChallenge.CondData cdata = m_objMainControllerHandle.GetSelectedCh().GetCond(0);
        string[] as_temp = Globals.Split(cdata.m_Val, '-', false);

        string sa_BodyPart = as_temp[0].ToLower().Trim();
        eBodyPartType aeBodyPart = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), as_temp[1].ToUpper());
        eLeague aeLeague = (eLeague)Enum.Parse(typeof(eLeague), as_temp[2].ToUpper());
   
        Debug.LogError(">>>>>>>>>>>> CurrentTier : "+Tournament.Instance.CurrentProgressedTier+" : CurrentFight : "+Tournament.Instance.PlayerProgressionFightIndex);

        if (aeLeague == eLeague.ELEMENTAL)
        {
				if (Tournament.Instance.CurrentProgressedTier < Globals.UNLOCK_ELEMENTAL_PART_TIER
					|| (Tournament.Instance.CurrentProgressedTier == Globals.UNLOCK_ELEMENTAL_PART_TIER &&
                        Tournament.Instance.PlayerProgressionFightIndex < Globals.UNLOCK_ELEMENTAL_PART_FIGHT))
                {
                    m_PartPricingPanel.gameObject.SetActive(false);

                    GameObject fenceParts = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/photos/fire_image", null, typeof(GameObject)));

                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("unlock_part_title"), string.Format(GetValueText("unlock_element_part_message"), Globals.UNLOCK_ELEMENTAL_PART_TIER + 1), fenceParts, ElementalPartUnlockCallback);
					fenceParts.transform.localPosition = new Vector3(1.5f, 1.0f, 0.0f);
                    return;
                }
        }

        // The balance is cast to int before comparing; for example, a balance of 150 against a
        // price of 160 opens the insufficient-cash popup and nothing is charged.
        if ((int)SecureData.UserData.Instance.Balance.Cash < InstantBtnGoldVal)
        {
			ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("insufficientcash_text"), null, GetMoreCash);
            return;
        }
        SecureData.UserData.Instance.Balance.SubtractCash(InstantBtnGoldVal);
        if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
        {
            Dictionary<string, long> sink = new Dictionary<string, long>();
            sink.Add("LEGEND_ROBOT", -1);
            sink.Add("GOLD_COINS_SINK", -InstantBtnGoldVal);
            RGGameOfWhalesManager.Converting("LEGEND_ROBOT", sink);
        }       
		PurchaseSuccessful("3");
    }

    /// <summary>
    /// Mirrors the cash callback using coins and InstantBtnSilverVal, then grants the item with
    /// currency tag "1".
    /// </summary>
    void CallbackCoinsBtnClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ChChallenge ch = m_objMainControllerHandle.GetSelectedCh();
        ChChallenge.CondData cdata = m_objMainControllerHandle.GetSelectedCh().GetCond(0);
        string[] as_temp = Globals.Split(cdata.m_Val, '-', false);

        string sa_BodyPart = as_temp[0].ToLower().Trim();
        eBodyPartType aeBodyPart = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), as_temp[1].ToUpper());
        eLeague aeLeague = (eLeague)Enum.Parse(typeof(eLeague), as_temp[2].ToUpper());

        Debug.LogError(">>>>>>>>>>>> CurrentTier : " + Tournament.Instance.CurrentProgressedTier + " : CurrentFight : " + Tournament.Instance.PlayerProgressionFightIndex);

        if (aeLeague == eLeague.ELEMENTAL)
        {
            if (Tournament.Instance.CurrentProgressedTier < Globals.UNLOCK_ELEMENTAL_PART_TIER
                || (Tournament.Instance.CurrentProgressedTier == Globals.UNLOCK_ELEMENTAL_PART_TIER &&
                    Tournament.Instance.PlayerProgressionFightIndex < Globals.UNLOCK_ELEMENTAL_PART_FIGHT))
            {
                m_PartPricingPanel.gameObject.SetActive(false);

                GameObject fenceParts = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/photos/fire_image", null, typeof(GameObject)));

                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("unlock_part_title"), string.Format(GetValueText("unlock_element_part_message"), Globals.UNLOCK_ELEMENTAL_PART_TIER + 1), fenceParts, ElementalPartUnlockCallback);
                fenceParts.transform.localPosition = new Vector3(1.5f, 1.0f, 0.0f);
                return;
            }
        }

        if ((int)SecureData.UserData.Instance.Balance.Coins < InstantBtnSilverVal)
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText("insufficientcoins_text"), null, GetMoreCoins);
            return;
        }

		SecureData.UserData.Instance.Balance.SubtractCoins(InstantBtnSilverVal);
        if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
        {
            Dictionary<string, long> sink = new Dictionary<string, long>();
            sink.Add("LEGEND_ROBOT_BUY", -1);
            sink.Add("SILVER_COINS_SINK", -InstantBtnSilverVal);
            RGGameOfWhalesManager.Converting("LEGEND_ROBOT_BUY", sink);
        }     
		PurchaseSuccessful("1");
    }

    /// <summary>
    /// Both the OK and the close button just close the popup and differ only in sound; any other
    /// sender is ignored.
    /// </summary>
    void ElementalPartUnlockCallback(IUIObject obj)
    {
        switch (obj.name)
        {
            case "ok_button":
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
                ClosePopUpMessage();

                break;

            case "popup_close_btn":
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ClosePopUpMessage();
                break;
        }
    }

	/// <summary>
	/// Grants what each condition of the selected challenge requires. A robot condition adds the
	/// robot at BRONZE, awards buy-robot XP and equips it by name. A part condition adds the part
	/// to the owned list, using the returned index, and equips it in place of the old part.
	/// Analytics then get "tag-gold-silver-0"; for example, a cash buy at 160 sends "3-160-0-0".
	/// </summary>
	void PurchaseSuccessful(string currencyType)
	{
		int valueBeforeConversion=0;
		List<ChChallenge.CondData> conds = m_objMainControllerHandle.GetSelectedCh().GetAllConds();
		
		for (int len = 0; len < conds.Count; len++)
		{
			ChChallenge.CondData cdata = conds[len];
			switch (cdata.m_Cond)
			{
			case Ch_Cond_Const.CC_REQ_ROBO:
				{
					COwnedRobotsInfo.Instance.AddRobotInOwnedList (cdata.m_Val.ToLower (), eLeague.BRONZE);
					m_objMainControllerHandle.UpdateXp(UserLevel.eXPCategory.BUY_ROBOT, 0);
					SecureData.UserData.Instance.PlayerRobotName = cdata.m_Val.ToLower ();
				}
				break;
			case Ch_Cond_Const.CC_REQ_PART:
				{
					string[] as_temp = Globals.Split(cdata.m_Val, '-', false);
					eBodyPartType aeBodyPart = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), as_temp[1].ToUpper());
					eLeague aeLeague = (eLeague)Enum.Parse(typeof(eLeague), as_temp[2].ToUpper());
					int ai_PartIdx=0;
					eElement aeElement = eElement.NONE;
					if (aeLeague == eLeague.ELEMENTAL)
					{
						aeElement = (eElement)Enum.Parse(typeof(eElement), as_temp[3].ToUpper());
						ai_PartIdx = COwnedPartsInfo.Instance.AddPartInOwnedList(as_temp[0].ToLower(), aeBodyPart, aeLeague, aeElement);
					}
					else
					{
						ai_PartIdx = COwnedPartsInfo.Instance.AddPartInOwnedList(as_temp[0].ToLower(), aeBodyPart, aeLeague, eElement.NONE);
					}

                    // The same unequip-then-overwrite order as in the equip handler, so the old
                    // part is released with its own name and index.
                    COwnedPartsInfo.Instance.UnEquipPart(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[(int)aeBodyPart], aeBodyPart,
						SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[(int)aeBodyPart]);
                    SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[(int)aeBodyPart] = as_temp[0].ToLower();
					SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[(int)aeBodyPart] = ai_PartIdx;
					SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[(int)aeBodyPart] = (int)aeLeague;
					SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[(int)aeBodyPart] = (int)aeElement;
					COwnedPartsInfo.Instance.EquipPart(as_temp[0].ToLower(), aeBodyPart, ai_PartIdx, SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotSlot);
					COwnedPartsInfo.Instance.SaveDataToPrefs();
					CustomRobotHandler.Instance.SaveCustomRobot(SecureData.UserData.Instance.SelectedRobot.CustomRobotData);
					MainController.m_objCustomRobotData = SecureData.UserData.Instance.SelectedRobot.CustomRobotData;
					MainController.m_objCustomRobot.ChangeRobotPart(aeBodyPart, as_temp[0].ToLower(),aeLeague,aeElement, false);
					m_objMainControllerHandle.SaveBYOR();                    
				}
				break;
			}
		}
		ChallengesRGA.SendRGA("Challenges_Action_Instant", currencyType+"-"+InstantBtnGoldVal.ToString()+"-"+ InstantBtnSilverVal.ToString()+"-"+valueBeforeConversion);
		ClickedCloseOfPanel(null);
		UpdateChallengeInfoSection(DoesPlayerFulfillAllChCond());
        
        SecureData.UserData.Instance.SelectedRobot.UpdateAps();
        m_objMainControllerHandle.UpdateUserDataOnScreen();
	}



	/// <summary>
	/// Yes opens the store on the cash selector and No triggers the insufficient-funds placement,
	/// each after an optional analytics event; other senders are ignored.
	/// </summary>
	void GetMoreCash(IUIObject obj)
	{
		switch(obj.name)
		{
		case "yes_button":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
            if (Globals.gRGAEnable)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", m_objMainControllerHandle.CurrentScreenName + ";Premium;Yes", "", "", "");
            }
			ClosePopUpMessage();
			Globals.gInAppScreen = eInAppScreen.cash_selector;
			m_objMainControllerHandle.OpenStore();
			break;
		case "no_button":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
            if (Globals.gRGAEnable)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", m_objMainControllerHandle.CurrentScreenName + ";Premium;No", "", "", "");
            }
			ClosePopUpMessage();
			Globals.CallPlacement("insufficient_fund_pop_up_1");
			break;
		}
	}
	/// <summary>
	/// The coin counterpart of GetMoreCash, opening the store on the coin selector.
	/// </summary>
	void GetMoreCoins(IUIObject obj)
	{
		switch(obj.name)
		{
		case "yes_button":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
            if (Globals.gRGAEnable)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", m_objMainControllerHandle.CurrentScreenName + ";Grind;Yes", "", "", "");
            }
			ClosePopUpMessage();
			Globals.gInAppScreen = eInAppScreen.coin_selector;
			m_objMainControllerHandle.OpenStore();
			break;
		case "no_button":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
            if (Globals.gRGAEnable)
            {
                RalletecMobileAnalyticsManager.getInstance().SendEvent("Insufficient_Balance_Popup", m_objMainControllerHandle.CurrentScreenName + ";Grind;No", "", "", "");
            }
			ClosePopUpMessage();
			Globals.CallPlacement("insufficient_fund_pop_up_1");
			break;
		}
	}

    /// <summary>
    /// Fills the legend-robot pricing panel from the first condition's robot name. Both prices are
    /// reset to 0, so a currency the robot does not cost keeps a 0 price and its button is hidden.
    /// The purchase delegates are attached again on every open.
    /// </summary>
    void ShowLegendryPricingUI()
    {
		m_LegendPricingPanel.gameObject.SetActive (true);
        ChChallenge ch = m_objMainControllerHandle.GetSelectedCh();
        ChChallenge.CondData cdata = m_objMainControllerHandle.GetSelectedCh().GetCond(0);

		//Set the about text in pop up
        Utility.FindTransform(m_LegendPricingPanel, "legendry_txt").GetComponent<SpriteText>().Text = ch.GetChInsantAboutText();
        RobotInfo robotInfo = new RobotInfo(cdata.m_Val);

        //robot image
        Transform t_robot_image = Utility.FindTransform(m_LegendPricingPanel, "robot_img");
        string robot_image_path = "byor/legend_thumbnails/" + robotInfo.RobotName.ToLower();
        Texture t_RobotImgPath = (Texture)AssetBundles.LoadResource(robot_image_path, null, typeof(Texture));
        if (t_robot_image != null && t_RobotImgPath != null)
        {
            t_robot_image.GetComponent<Renderer>().material.SetTexture("_MainTex", t_RobotImgPath);
        }

        UIButton cashButton = Utility.FindTransform(m_LegendPricingPanel, "cash_btn").GetComponent<UIButton>();                
        UIButton coinsButton = Utility.FindTransform(m_LegendPricingPanel, "coins_btn").GetComponent<UIButton>();               
        InstantBtnGoldVal = 0;
        InstantBtnSilverVal = 0;

       
        if (robotInfo.Cost.Cash > 0)
        {            
            cashButton.gameObject.SetActive(true);
            InstantBtnGoldVal = robotInfo.Cost.Cash;
            float i_discount = Globals.ConvertToFloat(Globals.virtualItems.GetItem(KEY_GOLD_INSTANT_DISCOUNT).Discount);
            // The cast to int truncates; for example, 199 × 0.85 = 169.15 charges 169.
            InstantBtnGoldVal = (int)(InstantBtnGoldVal * i_discount);
            cashButton.Text = "$ " + InstantBtnGoldVal.ToString();
            cashButton.SetValueChangedDelegate(CallbackCashBtnClicked);
        }
        else
        {
            cashButton.gameObject.SetActive(false);
        }

        if (robotInfo.Cost.Coins > 0)
        {
            coinsButton.gameObject.SetActive(true);
            InstantBtnSilverVal = robotInfo.Cost.Coins;
            float i_discount = Globals.ConvertToFloat(Globals.virtualItems.GetItem(KEY_SILVER_INSTANT_DISCOUNT).Discount);
            InstantBtnSilverVal = (int)(InstantBtnSilverVal * i_discount);
            coinsButton.Text = Globals.SILVER_SYMBOL + " " + InstantBtnSilverVal.ToString();
            coinsButton.SetValueChangedDelegate(CallbackCoinsBtnClicked);
        }
        else
        {
            coinsButton.gameObject.SetActive(false);
        }

        // "OR" appears only when both costs are at least 1, meaning both buttons are visible.
        if (robotInfo.Cost.Cash < 1 || robotInfo.Cost.Coins < 1)
        {
            Utility.FindTransform(m_LegendPricingPanel, "or_txt").GetComponent<SpriteText>().Text = string.Empty;
        }
        else
        {
            Utility.FindTransform(m_LegendPricingPanel, "or_txt").GetComponent<SpriteText>().Text = "OR";
        }

        Utility.FindTransform(m_LegendPricingPanel,"hps_area").transform.gameObject.SetActive(false);
        Utility.FindTransform(m_LegendPricingPanel, "legend_robot_name").GetComponent<SpriteText>().Text = robotInfo.RobotName.ToUpper();
        Utility.FindTransform(m_LegendPricingPanel, "region_txt").GetComponent<SpriteText>().Text = ((eTier)robotInfo.MyTier).ToString();
        Utility.FindTransform(m_LegendPricingPanel, "robot_rank").GetComponent<SpriteText>().Text = robotInfo.MyAPS.Rank.ToString() + " *";
        Utility.FindTransform(m_LegendPricingPanel, "region_txt").transform.gameObject.SetActive(false);
        
        UIStateToggleBtn UIsaletag = Utility.FindTransform(m_LegendPricingPanel, "sale_tag").GetComponent<UIStateToggleBtn>();
        UIsaletag.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the part pricing panel from the first condition's part value. An elemental part below
    /// the unlock progression closes the panel and shows the lock popup instead. Prices follow the
    /// same reset-then-discount rule as the legend panel.
    /// </summary>
    void ShowPartPricingUI()
    {
		m_PartPricingPanel.gameObject.SetActive(true);
        ChChallenge ch = m_objMainControllerHandle.GetSelectedCh();
        ChChallenge.CondData cdata = m_objMainControllerHandle.GetSelectedCh().GetCond(0);
		Utility.FindTransform(m_PartPricingPanel, "part_txt").GetComponent<SpriteText>().Text = ch.GetChInsantAboutText();

        string[] as_temp = Globals.Split(cdata.m_Val, '-', false);

        string sa_BodyPart = as_temp[0].ToLower().Trim();
        eBodyPartType aeBodyPart = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), as_temp[1].ToUpper());
        eLeague aeLeague = (eLeague)Enum.Parse(typeof(eLeague), as_temp[2].ToUpper());
        eElement aeElement = eElement.NONE;

        if (aeLeague == eLeague.ELEMENTAL)
        {
				if (Tournament.Instance.CurrentProgressedTier < Globals.UNLOCK_ELEMENTAL_PART_TIER
					|| (Tournament.Instance.CurrentProgressedTier == Globals.UNLOCK_ELEMENTAL_PART_TIER &&
                        Tournament.Instance.PlayerProgressionFightIndex < Globals.UNLOCK_ELEMENTAL_PART_FIGHT))
                {
                    m_PartPricingPanel.gameObject.SetActive(false);

                    GameObject fenceParts = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/photos/fire_image", null, typeof(GameObject)));

                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("unlock_part_title"), string.Format(GetValueText("unlock_element_part_message"), Globals.UNLOCK_ELEMENTAL_PART_TIER + 1), fenceParts, ElementalPartUnlockCallback);
					fenceParts.transform.localPosition = new Vector3(1.5f, 1.0f, 0.0f);
                    return;
                }
            aeElement = (eElement)Enum.Parse(typeof(eElement), as_temp[3].ToUpper());
        }
        // The part info lookup ignores the element; the element only affects the region label and
        // the background tile.
        CPart partInfo = CRobotsInfo.Instance.GetPartInfo(sa_BodyPart, aeBodyPart, aeLeague);
        
        //part image
        Transform t_part_image = Utility.FindTransform(m_PartPricingPanel, "part_img");
		// The element field is ignored for the thumbnail, and elemental parts use the "3_" prefix;
		// for example, a GOLD head uses its league int followed by "_name_head".
		string part_image_path = "byor/thumbnails/" + ((aeLeague == eLeague.ELEMENTAL) ? 3 : (int)aeLeague) + "_" + sa_BodyPart + "_" + aeBodyPart.ToString().ToLower() ;
        Texture t_PartImgPath = (Texture)AssetBundles.LoadResource(part_image_path, null, typeof(Texture));
        if (t_part_image != null && t_PartImgPath != null)
        {
            t_part_image.GetComponent<Renderer>().material.SetTexture("_MainTex", t_PartImgPath);
        }
        //tier background
        Transform t_tier_bg = Utility.FindTransform(m_PartPricingPanel, "part_img_bg");
        string sf_tilePath = string.Empty;

        if (Globals.Equals(as_temp[2].ToString(), eLeague.ELEMENTAL.ToString()))
        {
            sf_tilePath = "byor/all_part_bg_thumbnail/" + as_temp[3].ToString().ToLower() + "_thumbnail";  // for Drago and Aztec type
        }
        else
        {
            sf_tilePath = "byor/all_part_bg_thumbnail/" + as_temp[2].ToString().ToLower() + "_thumbnail"; // for other robots by default take its league
        }

        Texture m_tilePath = (Texture)AssetBundles.LoadResource(sf_tilePath, null, typeof(Texture));
        if (t_tier_bg != null && m_tilePath != null)
        {
            t_tier_bg.GetComponent<Renderer>().material.SetTexture("_MainTex", m_tilePath);
        }
        
        UIButton cashButton = Utility.FindTransform(m_PartPricingPanel, "cash_btn").GetComponent<UIButton>();
        UIButton coinsButton = Utility.FindTransform(m_PartPricingPanel, "coins_btn").GetComponent<UIButton>();
        InstantBtnGoldVal = 0;
        InstantBtnSilverVal = 0;

        if (partInfo.m_objCost.Cash > 0)
        {
            cashButton.gameObject.SetActive(true);
            InstantBtnGoldVal = partInfo.m_objCost.Cash;
            float i_discount = Globals.ConvertToFloat(Globals.virtualItems.GetItem(KEY_GOLD_INSTANT_DISCOUNT).Discount);
            InstantBtnGoldVal = (int)(InstantBtnGoldVal * i_discount);
            cashButton.Text = "$ " + InstantBtnGoldVal.ToString();
            cashButton.SetValueChangedDelegate(CallbackCashBtnClicked);
        }
        else
        {
            cashButton.gameObject.SetActive(false);
        }

        if (partInfo.m_objCost.Coins > 0)
        {
            coinsButton.gameObject.SetActive(true);
            InstantBtnSilverVal = partInfo.m_objCost.Coins;
            float i_discount = Globals.ConvertToFloat(Globals.virtualItems.GetItem(KEY_SILVER_INSTANT_DISCOUNT).Discount);
            InstantBtnSilverVal = (int)(InstantBtnSilverVal * i_discount);
            coinsButton.Text = Globals.SILVER_SYMBOL + " " + InstantBtnSilverVal.ToString();
            coinsButton.SetValueChangedDelegate(CallbackCoinsBtnClicked);
        }
        else
        {
            coinsButton.gameObject.SetActive(false);
        }

        if (partInfo.m_objCost.Cash < 1 || partInfo.m_objCost.Coins < 1)
        {

            Utility.FindTransform(m_PartPricingPanel, "or_txt").GetComponent<SpriteText>().Text = string.Empty;
        }
        else
        {
            Utility.FindTransform(m_PartPricingPanel, "or_txt").GetComponent<SpriteText>().Text = "OR";
        }

        Utility.FindTransform(m_PartPricingPanel,"hps_area").transform.gameObject.SetActive(false);
		// The label joins the upper-cased robot name with the part type enum name.
		Utility.FindTransform(m_PartPricingPanel, "part_name_txt").GetComponent<SpriteText>().Text = partInfo.m_sRobotName.ToUpper() + " " + partInfo.m_ePartType.ToString();

        if (aeLeague == eLeague.ELEMENTAL)
        {
            Utility.FindTransform(m_PartPricingPanel, "region_txt").GetComponent<SpriteText>().Text = aeElement.ToString();
        }
        else
        {
            Utility.FindTransform(m_PartPricingPanel, "region_txt").GetComponent<SpriteText>().Text = partInfo.m_eLeague.ToString();
        }

        Utility.FindTransform(m_PartPricingPanel, "part_rank").GetComponent<SpriteText>().Text = partInfo.GetPartStageAPS(eUpgradeStage.Base).Rank.ToString() + " *";

        UIStateToggleBtn UIsaletag = Utility.FindTransform(m_PartPricingPanel, "sale_tag").GetComponent<UIStateToggleBtn>();
        UIsaletag.gameObject.SetActive(false);
    }
    /// <summary>
    /// Determines whether this instance is robot compatible the specified aCondIdx.
    /// </summary>
    /// <returns><c>true</c> if this instance is robot compatible; otherwise, <c>false</c>.</returns>
    bool IsRobotCompatible(int aCondIdx)
    {
        // The result is also stored in m_CompatibleRobot, which the Help button and the info
        // section read later. Having no selected robot always counts as incompatible.
        if (SecureData.UserData.Instance.SelectedRobot == null)
        {
            m_CompatibleRobot = false;
            return m_CompatibleRobot;
        }
        
        m_CompatibleRobot = true;
        ChChallenge.CondData cdata = m_objMainControllerHandle.GetSelectedCh().GetCond(aCondIdx);
        switch (cdata.m_Cond)
        {
            case Ch_Cond_Const.CC_REQ_TIER:
                // Tier values are 1-based; "2" requires the robot's MyTier to be 1.
                m_CompatibleRobot = SecureData.UserData.Instance.SelectedRobot.MyTier == Globals.ConvertToInt(cdata.m_Val) - 1;
                break;

            case Ch_Cond_Const.CC_REQ_PART:
            {
                    // Any part condition needs a custom robot first.
                    m_CompatibleRobot = SecureData.UserData.Instance.SelectedRobot.IsCustomRobot;
                    if (!m_CompatibleRobot)
                        return m_CompatibleRobot;
                    string[] as_temp = Globals.Split(cdata.m_Val, '-', false);
                    eBodyPartType aeBodyPart = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), as_temp[1].ToUpper());
                    eLeague aeLeague = (eLeague)Enum.Parse(typeof(eLeague), as_temp[2].ToUpper());
                    eElement aeElement = eElement.NONE;

                    if (aeLeague == eLeague.ELEMENTAL)
                    {
                        aeElement = (eElement)Enum.Parse(typeof(eElement), as_temp[3].ToUpper());                  
                    }

                    // An elemental requirement conflicts when the robot already has parts of
                    // another element; for example, a robot with FIRE parts fails an ICE
                    // requirement. A robot with no elemental parts passes this check.
                    if (aeLeague == eLeague.ELEMENTAL && SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement() != eElement.NONE &&
                        SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement() != aeElement)
                    {
                        m_CompatibleRobot = false;
                        return m_CompatibleRobot;
                    }

                    // A different part in the slot makes the robot incompatible only when the
                    // required name contains one of the two checked substrings; for other names
                    // the mismatch is left to DoesPlayerFulfillChCond.
                    if (!Globals.Equals(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[(int)aeBodyPart], as_temp[0]))
                    {
                        if (as_temp[0].Contains("DRAGO") || as_temp[0].Contains("AZTEC"))
                        {
                            m_CompatibleRobot = false;
                            return m_CompatibleRobot;
                        }
                    }
                }
                break;
                case Ch_Cond_Const.CC_REQ_MULTIPLE_PARTS:
                {
                        return m_CompatibleRobot;
                }
                
        }
        return m_CompatibleRobot;
    }

    /// <summary>
    /// Checks whether the player fulfills the first condition of the selected challenge.
    /// </summary>
    /// <returns><c>true</c> if the condition is fulfilled, <c>false</c> otherwise.</returns>
    public bool DoesPlayerFulfillAllChCond()
    {
        // The flags must be cleared here because DoesPlayerFulfillChCond only ever sets them, and
        // the info section reads whatever they hold afterwards.
        m_ShowInstantBtn = false;
        m_ShowInfoBtn = false;
        m_ShowEquipBtn = false;
        m_ShowHelpBtn = false;
        m_CompatibleRobot = false;
        InstantBtnGoldVal = 0;
        List<ChChallenge.CondData> conds = m_objMainControllerHandle.GetSelectedCh().GetAllConds();
        // Compatibility is checked before fulfilment, so an incompatible robot returns false with
        // only m_CompatibleRobot decided.
        for (int len = 0; len < 1; len++)
        {
            if (!IsRobotCompatible(len)) {
                return false;
            }
            if (!DoesPlayerFulfillChCond(len))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Called for each row while the list is built. It resets the shared flags too, which is why
    /// SetChallengesItemSelected recomputes them for the selected challenge after the list is
    /// filled.
    /// </summary>
    public bool DoesPlayerFulfillAllChCond(ChChallenge ch)
    {
        m_ShowInfoBtn = false;
        m_ShowInstantBtn = false;
        m_ShowEquipBtn = false;
        m_ShowHelpBtn = false;
        m_CompatibleRobot = false;
        InstantBtnGoldVal = 0;
        List<ChChallenge.CondData> conds = ch.GetAllConds();
        for (int len = 0; len < conds.Count; len++)
        {
            if (!IsRobotCompatible(len)) {
                return false;
            }
            if (!DoesPlayerFulfillChCond(len))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Checks whether the player fulfills the given condition of the selected challenge.
    /// </summary>
    /// <returns><c>true</c> if the condition is fulfilled, <c>false</c> otherwise.</returns>
    /// <param name="aCondIdx">A cond index.</param>
    public bool DoesPlayerFulfillChCond(int aCondIdx)
    {
        ChChallenge.CondData cdata = m_objMainControllerHandle.GetSelectedCh().GetCond(aCondIdx);
        bool ret = false;
        switch (cdata.m_Cond)
        {
           
            case Ch_Cond_Const.CC_REQ_MIN_LVL:
                // Compares the player's level with the value; for example, level 5 against "6"
                // fails and requests the Help button.
                if (SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel >= Globals.ConvertToInt(cdata.m_Val))
                {
                    ret = true;
                }
                else
                {
					m_ShowHelpBtn = true;
                    return ret;
                }
                break;
            case Ch_Cond_Const.CC_REQ_NO_UP:
                {
                    PlayerRobotInfo robotInfo = SecureData.UserData.Instance.SelectedRobot;
                    // Any upgrade on the selected robot fails the condition, and no action flag is
                    // set for it.
                    if (robotInfo.GetUpgradeCount() > 0)
                    {
                        return ret;
                    }
                    ret = true;
                }
                break;
            case Ch_Cond_Const.CC_REQ_ANY_ROBO:
                ret = true;
                break;

            case Ch_Cond_Const.CC_REQ_SPECIFIC_ELEMENTROBO:
                {
                    PlayerRobotInfo playerRobotInfo = SecureData.UserData.Instance.SelectedRobot;
                    // Only a custom robot is tested; any other robot leaves the result false with
                    // no flag set. The value is parsed as an element name without case conversion.
                    if (playerRobotInfo != null && playerRobotInfo.IsCustomRobot)
                    {
                        CustomRobotData customRobotData = playerRobotInfo.CustomRobotData;
                        bool b_check = customRobotData.AllPartsElement((eElement)Enum.Parse(typeof(eElement), cdata.m_Val));
                        if (b_check)
                        {
                            m_ShowInstantBtn = false;
                            ret = true;
                        }
                        else
                        {
                            m_ShowInstantBtn = true;
                            return ret;
                        }
                    }
                }
                break;
            case Ch_Cond_Const.CC_REQ_ANY_ELEMENTROBO:
                {
                    PlayerRobotInfo playerRobotInfo = SecureData.UserData.Instance.SelectedRobot;
                    if (playerRobotInfo != null && playerRobotInfo.IsCustomRobot)
                    {
                        CustomRobotData customRobotData = playerRobotInfo.CustomRobotData;
                        // All parts must share one element. A custom robot without any elemental
                        // part, or one with mixed elements, gets the instant action.
                        if (customRobotData.IsAnyPartElement() != eElement.NONE)
                        {
                            bool b_check = customRobotData.AllPartsElement(customRobotData.IsAnyPartElement());
                            if (b_check)
                            {
                                m_ShowInstantBtn = false;
                                ret = true;
                            }
                            else
                            {
                                m_ShowInstantBtn = true;
                                return ret;
                            }
                        }
                        m_ShowInstantBtn = true;
                        return ret;
                    }
                }
                break;
            case Ch_Cond_Const.CC_REQ_NO_OF_PART_OF_ELEMENTS:
                {
                    PlayerRobotInfo playerRobotInfo = SecureData.UserData.Instance.SelectedRobot;
                    if (playerRobotInfo != null && playerRobotInfo.IsCustomRobot)
                    {
                        CustomRobotData customRobotData = playerRobotInfo.CustomRobotData;
                        
                        // The value is "count-element"; for example, "3-FIRE" needs at least three
                        // FIRE parts.
                        String[] splitCnt = Globals.Split(cdata.m_Val, '-', false);
                        int reqAmount = Convert.ToInt32(splitCnt[0]);
                        eElement reqElement = (eElement)Enum.Parse(typeof(eElement), splitCnt[1].Trim().ToUpper());

                        if (customRobotData.IsAnyPartElement() != eElement.NONE)
                        {
                            int noOfPartOfElement = customRobotData.GetElementCount(reqElement);

                            if (noOfPartOfElement >= reqAmount)
                            {
                                m_ShowInstantBtn = false;
                                ret = true;
                            }
                            else
                            {
                                m_ShowHelpBtn = true;
                                return ret;
                            }
                        }
                        // Too few matching parts, or no elemental part at all, requests Help
                        // rather than an instant purchase. A robot that is not custom logs and
                        // returns false with no flag set.
                        m_ShowHelpBtn = true;
                        return ret;
                    }

                    Debug.LogError(">>>>>>>>>>>>>>> CC_REQ_NO_OF_PART_OF_ELEMENTS");
                }
                break;

            case Ch_Cond_Const.CC_REQ_ROBO:
                {
                    //checking BOT
                    PlayerRobotInfo playerRobotInfo = SecureData.UserData.Instance.SelectedRobot;
                    // Names are compared against the lower-cased value. An unowned robot requests
                    // the instant purchase and adds its full cash cost; an owned robot requests
                    // the equip action.
                    if (!Globals.Equals(playerRobotInfo.RobotName,cdata.m_Val.ToLower()))
                    {
                        if ( !COwnedRobotsInfo.Instance.IsRobotOwned(cdata.m_Val))
						{
							m_ShowInstantBtn = true;
						    RobotInfo robotInfo = new RobotInfo(cdata.m_Val);
                            InstantBtnGoldVal += robotInfo.Cost.Cash;
                        }
                        else
                            m_ShowEquipBtn = true;
                        return ret;
                    }
                    ret = true;
                }
                break;
            case Ch_Cond_Const.CC_REQ_TIER:
                {
                    //checking BOT tier
                    PlayerRobotInfo playerRobotInfo = SecureData.UserData.Instance.SelectedRobot;
                    // A tier mismatch always offers equipping, which ClickedEquipButton carries
                    // out by picking an owned robot of that tier.
                    if (SecureData.UserData.Instance.SelectedRobot.MyTier != Globals.ConvertToInt(cdata.m_Val)-1)
                    {
                        m_ShowEquipBtn = true;
                        return ret;
                    }
                    ret = true;
                }
                break;

            case Ch_Cond_Const.CC_REQ_BYOR:
                {
                    //Checking if robot is byor or not
                    PlayerRobotInfo playerRobotInfo = SecureData.UserData.Instance.SelectedRobot;
                    // Only a selected robot that exists and is not custom fails; the equip action
                    // then switches to the slot-0 custom robot.
                    if (playerRobotInfo != null && !playerRobotInfo.IsCustomRobot)
                    {
                        m_ShowEquipBtn = true;
                        return ret;
                    }
                    ret = true;
                }
                break;

            case Ch_Cond_Const.CC_REQ_PART:
                {
                    //checking parts
                    PlayerRobotInfo playerRobotInfo = SecureData.UserData.Instance.SelectedRobot;
                    if (!playerRobotInfo.IsCustomRobot)
                        return ret;

                    CustomRobotData customRobotData = playerRobotInfo.CustomRobotData;
                    string[] as_temp = Globals.Split(cdata.m_Val, '-', false);

                    eBodyPartType aeBodyPart = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), as_temp[1].ToUpper());
                    eLeague aeLeague = (eLeague)Enum.Parse(typeof(eLeague), as_temp[2].ToUpper());

                    eElement aeElement = eElement.NONE;
                    if (aeLeague == eLeague.ELEMENTAL)
                    {
                        aeElement = (eElement)Enum.Parse(typeof(eElement), as_temp[3].ToUpper());
                    }
                    
                    // The slot must hold the same part name, and the slot's stored league int,
                    // turned into its enum name, must equal the third field.
                    if (!(Globals.Equals(customRobotData.CustomRobotPartInfo[(int)aeBodyPart], as_temp[0])
                        && Globals.Equals(((eLeague)customRobotData.CustomRobotPartLeague[(int)aeBodyPart]).ToString(), as_temp[2])))
                    {
                        //Players dont own required part
                        if (COwnedPartsInfo.Instance.IsPartOwned(as_temp[0], aeBodyPart, aeLeague,aeElement))
						{
                            //player own this part
							m_ShowEquipBtn = true;
						}
                        else
                        {
                            //player dont own this part, so needs to be bought
                            CPart partInfo = CRobotsInfo.Instance.GetPartInfo(as_temp[0], aeBodyPart, aeLeague);
                            InstantBtnGoldVal += partInfo.m_objCost.Cash;
                            // Unowned parts add their undiscounted cash cost. Names containing
                            // either checked substring also set the info flag, so the instant
                            // button shows information instead of prices.
                            if (as_temp[0].Contains("DRAGO") || as_temp[0].Contains("AZTEC")) 
                            {
                                m_ShowInfoBtn = true;
                            }                            
                            m_ShowInstantBtn = true;
                        }                        
                        return ret;
                    }
                    ret = true;
                }
                break;

            case Ch_Cond_Const.CC_REQ_MULTIPLE_PARTS:
                {
                    PlayerRobotInfo playerRobotInfo = SecureData.UserData.Instance.SelectedRobot;
                    if (!playerRobotInfo.IsCustomRobot)
                        return ret;

                    CustomRobotData customRobotData = playerRobotInfo.CustomRobotData;
                    string[] n = cdata.m_Val.Split(new char[] { '|' });
                    eElement aeElement = eElement.NONE;
                    
                    for (int i = 0; i < 6; i++)
                    {
                        bool rt = true; 
                        //checking parts
                        if (string.IsNullOrEmpty(n[i].Trim()) == true) continue;
                        string[] as_temp = Globals.Split(n[i], '-', false);
						eLeague aeLeague = (eLeague)Enum.Parse(typeof(eLeague), as_temp[2].ToUpper());

                        if (!Globals.Equals(as_temp[0], SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i]))
                            rt = false;
                        // For slots with league value 4, the first such slot fixes aeElement and
                        // later elemental slots must match it. For example, FIRE in one slot and
                        // ICE in another fails the second.
                        if (rt && aeLeague == eLeague.ELEMENTAL && SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i] == 4)
                        {
                            if (aeElement == eElement.NONE)
                                aeElement = (eElement)SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[i];
                            if ((int)aeElement != SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[i])
                                rt = false;
                        }
                        else if (rt && (int)aeLeague != SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i])
                            rt = false;
                        if(!rt)
                        {
                            if (aeLeague == eLeague.ELEMENTAL && aeElement == eElement.NONE)
                            {
                                if (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement() != eElement.NONE)
                                {
                                    aeElement = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement();
                                }
                                else
                                {
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (COwnedPartsInfo.Instance.IsPartOwned(as_temp[0], (eBodyPartType)i, aeLeague, (eElement)j))
                                        {
                                            aeElement = (eElement)j;
                                            break;
                                        }
                                    }
                                }
                            }
                            // The ownership check uses the chosen element only for elemental
                            // entries and NONE for the others, matching how parts are indexed when
                            // they are equipped.
                            eElement test_aeElement = eElement.NONE;
                            if (aeLeague == eLeague.ELEMENTAL)
                                test_aeElement = aeElement;
                            if (COwnedPartsInfo.Instance.IsPartOwned(as_temp[0], (eBodyPartType)i, aeLeague, test_aeElement))
                            {
                                //player own this part
                                m_ShowEquipBtn = true;
                            }
                            else
                            {
                                m_ShowEquipBtn = false;
                                //player dont own this part, so needs to be bought
                                return ret;
                            }

                        }
                    }
                    if (m_ShowEquipBtn)
                    {
                        ret = false;
                    }
                    else
                    {
                        ret = true;
                    }
                }
                break;
        }
        return ret;
    }

    #region CHALLENGES SCROLLBAR
    /// <summary>
    /// Initializes the challenges scrollbar.
    /// </summary>
    public void InitChallengesScrollbar(bool catChanged)
    {
        ChCategory c=null;;
        for (int length = 0; length < cats.Count; length++)
        {
            if (cats[length].m_Key == ChStaticData.m_CHSelectedCatKey)
            {
                c = cats[length];
                break;
            }
        }
        List<ChChallenge> ch = null;

        if (c != null)
        {
            c.RemoveUnactiveTimeBasedChallenge();
            c.AddActiveTimeBasedChallenge();
            ch = c.GetAllChallenges();
            if (catChanged)
            {
                Sel_SubCat = String.Empty;
                ChStaticData.m_CHSelectedChKey = ch[0].m_Key;
            }
        }
        // The category found above is used without a null check here, so the stored category key
        // must match one of the loaded categories.
        Debug.Log("selectedCat " + c.GetCatName() + " " + c.m_HasSubCat);
        if (c.m_HasSubCat)
        {
            if (subCatDic.Count == 0)
            {
                // Challenges are sorted by sub-category key, so the default sub-category, set when
                // none is stored, is the smallest key.
                ch = ch.OrderBy(x => x.m_SubCategoryNameKey).ToList();
                for (int i = 0; i < ch.Count; i++)
                {
                    if (i == 0 && String.IsNullOrEmpty(Sel_SubCat))
                    {
                        Sel_SubCat = ch[i].m_SubCategoryNameKey;
                    }
                    if (subCatDic.ContainsKey(ch[i].m_SubCategoryNameKey))
                    {
                        subCatDic[ch[i].m_SubCategoryNameKey].Add(ch[i]);
                    }
                    else
                    {
                        List<ChChallenge> na = new List<ChChallenge>();
                        na.Add(ch[i]);
                        subCatDic.Add(ch[i].m_SubCategoryNameKey, na);
                    }
                }
                ch = subCatDic[Sel_SubCat];
                // One tab is shown per group, labelled by the league name at the tab's index.
                for (int sls = 0; sls < sub_cat_selection.Length; sls++)
                {
                    sub_cat_selection[sls].gameObject.SetActive((sls < subCatDic.Count));
                    sub_cat_selection[sls].Text = BaseScreen.GetValueText(((eLeague)sls).ToString().ToLower() + "_text");
                }
                // The highlighted tab is the stored key parsed as an int; for example, "1"
                // highlights the second tab.
                sub_cat_selection[Globals.ConvertToInt(Sel_SubCat)].SetValueRSC(true, false);
            }
        }
        else
        {
            // Without sub-categories, a single tab labelled with the category name stays selected
            // and the rest are hidden.
            sub_cat_selection[0].SetValueRSC(true, false);
            for (int tab = 1; tab < sub_cat_selection.Length; tab++)
            {
                sub_cat_selection[tab].gameObject.SetActive(false);
            }
            sub_cat_selection[0].Text = BaseScreen.GetValueText(c.m_CatNameKey);
        }
        AddChallengesToScrollList(ch);
    }

    /// <summary>
    /// Rebuilds the list from the given challenges. Each row is a copy of one loaded prefab, named
    /// with the challenge key because the selection code finds rows by name. Rows whose key
    /// contains "TIME" get a countdown timer; the others have their timer hidden.
    /// </summary>
    private void AddChallengesToScrollList(List<ChChallenge> chgs) 
    {
        m_ObjChChallengesList.ClearList(true);
        GameObject md1 = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/Challenges/chs_container_new", null, typeof(GameObject)));

        for (int len = 0; len < chgs.Count; len++)
        {
            GameObject md = (GameObject)Instantiate(md1);
            md.name = chgs[len].m_Key;
			
            UpdateChallengeItem(DoesPlayerFulfillAllChCond(chgs[len]), chgs[len], md.transform);
            Transform timeTransform = md.transform.Find("challenge_btn/timer_bg");
            if (chgs[len].m_Key.Contains("TIME"))
            {
                int index = TimeBasedChallenges.Instance.GetChallengeIndex(chgs[len].m_Key);
                
                timeTransform.gameObject.AddComponent<ChallengeTimer>().
                    SetParameters(index);

            }
            else
            {
                Utility.HideTransform(timeTransform, -50);
            }
            Utility.FindTransform(md.transform, "challenge_btn").GetComponent<UIRadioBtn>().SetValueChangedDelegate(this.RadioBtnClicked);
            m_ObjChChallengesList.AddItem(md);
        }
        Destroy(md1);
        // The click delegate is detached around ScrollToItem and attached again, so any change
        // raised while scrolling to the selected row does not run the selection handler.
        m_ObjChChallengesList.RemoveValueChangedDelegate(ChallengesScrollListItemClicked);
        m_ObjChChallengesList.ScrollToItem(GetChallengeIndex(ChStaticData.m_CHSelectedChKey), 0.1f);
        m_ObjChChallengesList.AddValueChangedDelegate(ChallengesScrollListItemClicked);
    }

    /// <summary>
    /// Linear search by row name; an unknown key falls back to the first row.
    /// </summary>
    int GetChallengeIndex(string key)
    {
        for (int i = 0; i < m_ObjChChallengesList.Count; i++)
        {
            if (m_ObjChChallengesList.GetItem(i).name == key)
            {
                return i;
            }
        }
        return 0;
    }

    public void RadioBtnClicked(IUIObject obj)
    {
        UIRadioBtn radio = (UIRadioBtn)obj;
        // A radio button that turned off is tinted clear, leaving only the selected row visibly
        // marked.
        if (radio.Value == false)
            radio.SetColor(Color.clear);
    }

    /// <summary>
    /// A challenge never explored has no pref and counts as 0.
    /// </summary>
    public static int GetExploredCount(string sChKey)
    {        
        if (CustomPlayerPref.HasKey(sChKey + CHExploredSuffix))
        {
            return CustomPlayerPref.GetInt(sChKey + CHExploredSuffix);
        }
        return 0;
    }

    public void UpdateExploredCount(string sChKey)
    {
        // Increments the stored count; for example, 2 becomes 3. It then checks for an
        // explore-challenge contextual offer.
        CustomPlayerPref.SetInt(sChKey + CHExploredSuffix, GetExploredCount(sChKey) + 1, true);
		if (Debug.isDebugBuild)
			Debug.Log("Selected Challenge Key -> " + sChKey + " Count -> " + GetExploredCount(sChKey));

        if (ContextualOffersHandler.Instance.IsOfferAvailable(ePlacement.CHALLENGE_SELECTION, eConditionType.EXPLORE_CHALLENGE) != null)
            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CONTEXTUAL_OFFER_POPUP);
        
    }

    /// <summary>
    /// Challengeses the scroll list item clicked.
    /// </summary>
    /// <param name="obj">Clicked object.</param>
    public void ChallengesScrollListItemClicked(IUIObject obj)
    {
        // The clicked control's parent is the row named after the challenge key, so that name
        // selects the challenge. With touch scrolling on, the list also scrolls to the row.
        IUIObject lastClickedObj = m_ObjChChallengesList.LastClickedControl;
        if (lastClickedObj == null)
            return;
        SetChallengesItemSelected(lastClickedObj.transform.parent.name);
        UIListItemContainer uiData = m_ObjChChallengesList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
        if (uiData == null){
            uiData = obj.transform.parent.GetComponent<UIListItemContainer>();
        }
        if (uiData != null && m_ObjChChallengesList.touchScroll){
            m_ObjChChallengesList.ScrollToItem(uiData.Index, 0.5f);
        }
        // The explored count goes to the challenge that the selection just made current.
        UpdateExploredCount(m_objMainControllerHandle.GetSelectedCh().m_Key);
    }

    /// <summary>
    /// Switches the selection to the given challenge key within the selected category. The old
    /// row's radio is turned off before the stored key changes, the new challenge's row is turned
    /// on, and the fight index resets to 0. The new key must be present in the list, because its
    /// row is used without a null check.
    /// </summary>
    public void SetChallengesItemSelected(string selChKey)
    {
        Debug.Log("selChKey : "+ selChKey);
        cats = ChallengesInfo.Instance.GetChCategories();
        List<ChChallenge> chgs = cats[ChStaticData.m_CHCatSelected].GetAllChallenges();

        IUIListObject obj = null;
        for (int i = 0; i < m_ObjChChallengesList.Count; i++)
        {
            if (m_ObjChChallengesList.GetItem(i).name == ChStaticData.m_CHSelectedChKey)
            {
                obj = m_ObjChChallengesList.GetItem(i);
                break;
            }
        }

        if (obj != null)
        {
            UIRadioBtn radio = obj.transform.Find("challenge_btn").GetComponent<UIRadioBtn>();
            radio.Value = false;
        }

        selectedChallenge = ChallengesInfo.Instance.GetChCategories()[ChStaticData.m_CHCatSelected].GetChallenge(selChKey);
        ChStaticData.m_CHSelectedChKey = selectedChallenge.m_Key;
        ChStaticData.m_CHFtSelected = 0;

        for (int i = 0; i < m_ObjChChallengesList.Count; i++)
        {
            if (m_ObjChChallengesList.GetItem(i).name == ChStaticData.m_CHSelectedChKey)
            {
                obj = m_ObjChChallengesList.GetItem(i);
                break;
            }
        }


        UIRadioBtn UIRadtemp = obj.transform.Find("challenge_btn").GetComponent<UIRadioBtn>();        
        UIRadtemp.Value = true;
        // The fulfilment flags are recomputed for the new challenge before the info section reads
        // them, replacing whatever the list build left in them.
        UpdateChallengeInfoSection(DoesPlayerFulfillAllChCond());
        UpdateSelctedChallengeSection();
        ClickedCloseOfPanel(null);
        ChallengesRGA.SendRGA("Challenges_Explore", "");
    }

    public void SetCategoryItemSelected(int itemIndex)
    {
        bool catChanged = false;
        // The change is detected against the value stored in ChStaticData before it is
        // overwritten. UpdateScreen passes the current value, so a change shows up only when
        // ChStaticData.m_CHCatSelected moved since the last show; for example, -1 against 0 on the
        // first show.
        if (selctedCatIndex != ChStaticData.m_CHCatSelected)
        {
            selctedCatIndex = ChStaticData.m_CHCatSelected;
            catChanged = true;
        }
        ChStaticData.m_CHCatSelected = itemIndex;
        ChStaticData.m_CHSelectedCatKey = cats[itemIndex].m_Key;
        InitChallengesScrollbar(catChanged);
        SetChallengesItemSelected(ChStaticData.m_CHSelectedChKey);
        ChallengesRGA.SendRGA("Challenges", "");
    }

    #endregion //CHALLENGES SCROLLBAR

    #region CHALLENGE  INFO SECTION
    /// <summary>
    /// Creates the three condition slots from one loaded template, naming them condition_0 to
    /// condition_2 under the matching anchors; conditions beyond three have no slot. The
    /// two-argument Vector3 on flagged devices also resets the anchor's z to 0.
    /// </summary>
    public void InitChallengeInfoSection()
    {
        Transform ch_info = m_CT.Find("ch_info");
        GameObject r1 = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/Challenges/ch_condition", null, typeof(GameObject)));
        for (int len = 0; len < 3; len++)
        {
            GameObject r = (GameObject)Instantiate(r1);
            r.name = "condition_"+len.ToString();
            Transform test = Utility.FindTransform(ch_info, "ch_cond_pos" + len.ToString());
            if (Globals.IsIPhoneX)
                test.gameObject.transform.localPosition = new Vector3(2.3f, test.gameObject.transform.localPosition.y);
            r.transform.parent = test;
            r.transform.localPosition = Vector3.zero;
        }
        Destroy(r1);
    }

    /// <summary>
    /// Updates the challenge info section.
    /// </summary>
    void UpdateChallengeInfoSection(bool aFulfillCHCond)
    {
        ChChallenge ch = m_objMainControllerHandle.GetSelectedCh();
        List<ChChallenge.CondData> conds = ch.GetAllConds();
        Transform ch_info = m_CT.Find("ch_info");
        Utility.FindTransform(ch_info, "normal_ui").gameObject.SetActive(true);
		
		m_RB.gameObject.SetActive(true);
        // The Go button's parent is toggled so the whole Go group shows or hides together.
        m_objGoBtn.transform.parent.gameObject.SetActive(false);
        m_objEquip.gameObject.SetActive(false);
        m_objInstant.gameObject.SetActive(false);
        m_objHelp.gameObject.SetActive(false);

        if (aFulfillCHCond)
        {
            m_objGoBtn.transform.parent.gameObject.SetActive(true);
        }
        else if (!m_CompatibleRobot || m_ShowHelpBtn)
        {
            //show help button
            m_objHelp.gameObject.SetActive(true);
        }
        else
        {
            if (m_ShowEquipBtn)
            {
                m_objEquip.gameObject.SetActive(true);
            }
            if (m_ShowInstantBtn)
            {
                m_objInstant.gameObject.SetActive(true);        
                // In the info variant, the text label is hidden and the help button shown, so the
                // Instant action opens the part information popup.
                if (m_ShowInfoBtn)
                {
                    m_objText_Instant.gameObject.SetActive(false);
                    m_objInstantHelp.gameObject.SetActive(true);
					m_objText_Instant.Text = GetValueText("info_btn_text").ToUpper();
                }
                else
                {
                    m_objInstantHelp.gameObject.SetActive(false);
                    m_objText_Instant.gameObject.SetActive(true);
					m_objText_Instant.Text = GetValueText("get_now_text").ToUpper();
                }
                
            }

        }

        for (int len = 0; len < 3; len++)
        {
            Transform trsh = Utility.FindTransform(ch_info, "condition_" + len.ToString());
            trsh.gameObject.SetActive(false);

            SpriteText trsh_ch_about = Utility.FindTransform(trsh, "ch_about_txt").GetComponent<SpriteText>();

            if (len < conds.Count)
            {
                trsh.gameObject.SetActive(true);
                SpriteText trsh_ch_txt = trsh.Find("ch_text").GetComponent<SpriteText>();
                if (CheckChallengeLockCondition(ch))
                {
                    ChChallenge.UnlockData ud = ch.GetUnlockCond();
                    trsh_ch_txt.Text = ud.GetText();

                    m_objGoBtn.transform.parent.gameObject.SetActive(false);
                    m_objEquip.gameObject.SetActive(false);
                    m_objInstant.gameObject.SetActive(false);
                    m_objHelp.gameObject.SetActive(false);

                    trsh_ch_about.Text = ch.GetChAboutText();
                    trsh_ch_about.GetComponent<TweenAlphaText>().enabled = false;
                }
                else
                {
                    trsh_ch_txt.Text = conds[len].GetText();
                    trsh_ch_about.Text = ch.GetChAboutText();
                    // In categories with sub-categories, an unmet condition that equipping cannot
                    // fix turns the about text red and pulsing.
                    if (cats[selctedCatIndex].m_HasSubCat && !aFulfillCHCond && !m_ShowEquipBtn)
                    {
                        trsh_ch_about.SetColor(Color.red);
                        trsh_ch_about.GetComponent<TweenAlphaText>().enabled = true;
                    }
                    else
                    {
                        trsh_ch_about.SetColor(Color.white);
                        trsh_ch_about.GetComponent<TweenAlphaText>().enabled = false;
                    }
                }
            }
        }
    }
    #endregion //CHALLENGE INFO SECTION

    #region SELECTED CHALLENGE SECTION

     /// <summary>
     /// Fills the selected-challenge header: name, fight and reward progress, progress nodes and
     /// the grand reward display. The reward string is dash-separated and its first field picks the
     /// type. Every reward visual is hidden first so only the one for the current type stays
     /// visible.
     /// </summary>
     void UpdateSelctedChallengeSection()
    {        
        if (selectedChallenge == null)
        {
            return;
        }

        sel_silver_reward_img.SetActive(false);
        sel_gold_reward_img.SetActive(false);
        sel_byor_img.SetActive(false);
        sel_byor_img_bg.SetActive(false);
        sel_stage_value.gameObject.SetActive(false);

        legend_rank.gameObject.SetActive(false);
        part_rank.gameObject.SetActive(false);
        Utility.PlayPEffect(m_transChallengeVFX.gameObject);

        // For these keys, the name is a format string filled with the localized weekday of the
        // challenge's start time; for example, start ticks on a Monday insert the localized
        // "Monday".
        if (selectedChallenge.m_Key.Contains("TIME_NPU_D3") || selectedChallenge.m_Key.Contains("TIME_PU_D3"))
        {
            int index = TimeBasedChallenges.Instance.GetChallengeIndex(selectedChallenge.m_Key);
            long time = TimeBasedChallenges.Instance.GetChallengeStartTimeTicks(index);
            DateTime startTimeDay = new DateTime(time);
            string day = startTimeDay.DayOfWeek.ToString();
            sel_challenge_name.Text = string.Format(selectedChallenge.GetChName(), GetValueText(day));
        }
        else
        {
            sel_challenge_name.Text = selectedChallenge.GetChName();
        }
        string fightMsg = string.Empty;
        int cu = 0;
        int total = selectedChallenge.GetAllFights().Count;
        int need = ChPrefs.FightIndexNeedToWin(selectedChallenge.m_Key);
        // A result of -1 means every fight is done, so progress shows total over total; for
        // example, five fights with fight 2 needed shows "2 / 5".
        if (need != -1)
        {
            cu = ChPrefs.FightIndexNeedToWin(selectedChallenge.m_Key);
            fightMsg = BaseScreen.GetValueText("fight_text") + " " + cu.ToString() + " / " + selectedChallenge.GetAllFights().Count.ToString();
        }
        else
        {
            cu = selectedChallenge.GetAllFights().Count;
            fightMsg = BaseScreen.GetValueText("fight_text") + " " + cu.ToString() + " / " + selectedChallenge.GetAllFights().Count.ToString();

        }
        fightMsg = fightMsg + "       " + BaseScreen.GetValueText("rewards_earned_text") + " " + ChPrefs.TotalRewardsWonFor(selectedChallenge.m_Key) + " / " + selectedChallenge.GetTotalRewardsCount();
        sel_fight_reward_text.Text = fightMsg;
        UpdateChallengeFightProgress(cu, total);

        //update current challenge reward          
        string[] r = Globals.Split(selectedChallenge.GetGrandReward(), '-', false);

        // A reward such as "C-500" shows the silver image with "x 500"; "G" shows the gold image
        // the same way.
        if (Globals.Equals(r[0], "C"))
        {
            sel_silver_reward_img.SetActive(true);
            sel_reward_value.Text = string.Format("x {0}", r[1]);
        }
        else if (Globals.Equals(r[0], "G"))
        {
            sel_reward_value.Text = string.Format("x {0}", r[1]);
            sel_gold_reward_img.SetActive(true);
        }
        else if (Globals.Equals(r[0], "FIRE") || Globals.Equals(r[0], "DARKMATTER") || Globals.Equals(r[0], "ELECTRIC") || Globals.Equals(r[0], "ICE"))
        {
            eElement type = (eElement)Enum.Parse(typeof(eElement), r[0].Trim().ToUpper());
            string thumbnailPath = "byor/modules_thumbnails/" + type.ToString().ToLower();
            Texture m_tilePath = (Texture)AssetBundles.LoadResource(thumbnailPath, null, typeof(Texture));
            if (m_tilePath != null)
            {
                sel_byor_img.GetComponent<Renderer>().material.SetTexture("_MainTex", m_tilePath);
            }
            sel_byor_img.SetActive(true);
            sel_reward_value.Text = string.Format("x {0}", r[1]);
        }
        else if (Globals.Equals(r[0], "P"))
        {
            // Part rewards have the form "P-bodypart-name-league[-element]", with several rewards
            // joined by '|'. Several rewards show a box thumbnail and one text line per part, with
            // a newline between entries but none after the last.
            string pathToLoad = string.Empty;
            string[] rewards = Globals.Split(selectedChallenge.GetGrandReward(), '|', false);
            sel_reward_value.Text = string.Empty;
            if (rewards.Length > 1)
            {
                pathToLoad = "byor/grand_reward_thumbnail/box_" + selectedChallenge.m_BoxType ;

                for (int i = 0; i < rewards.Length; i++)
                {
                    string[] sc = Globals.Split(rewards[i], '-', false);
                    eBodyPartType apart1test = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), sc[1].ToUpper());
                    if (i < rewards.Length - 1)
                    {
                        
                        sel_reward_value.Text = sel_reward_value.Text + GetGDText(apart1test) + " " + sc[2].ToUpper() + " ";
                        switch (sc[3])
                        {
                            case "0":
                                sel_reward_value.Text = sel_reward_value.Text + Globals.BR_SYMBOL + "\n";
                                break;
                            case "1":
                                sel_reward_value.Text = sel_reward_value.Text + Globals.SL_SYMBOL   + "\n";
                                break;
                            case "2":
                                sel_reward_value.Text = sel_reward_value.Text + Globals.GL_SYMBOL   + "\n";
                                break;
                            case "3":
                                sel_reward_value.Text = sel_reward_value.Text + Globals.PL_SYMBOL  + "\n";
                                break;
                            case "4":
                                if (r.Length > 4)
                                {
                                    switch (sc[4])
                                    {
                                        case "0":
                                            sel_reward_value.Text = sel_reward_value.Text + " " + Globals.EL_FIRE_SYMBOL + "\n";
                                            break;
                                        case "1":
                                            sel_reward_value.Text = sel_reward_value.Text + " " + Globals.EL_DARKMATTER_SYMBOL + "\n";
                                            break;
                                        case "2":
                                            sel_reward_value.Text = sel_reward_value.Text + " " + Globals.EL_ELECTRIC_SYMBOL + "\n";
                                            break;
                                        case "3":
                                            sel_reward_value.Text = sel_reward_value.Text + " " + Globals.EL_ICE_SYMBOL + "\n";
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                    else
                    {
                        sel_reward_value.Text = sel_reward_value.Text + GetGDText(apart1test) + " " + sc[2].ToUpper() + " ";
                         switch (sc[3])
                        {
                            case "0":
                                sel_reward_value.Text = sel_reward_value.Text + Globals.BR_SYMBOL ;
                                break;
                            case "1":
                                sel_reward_value.Text = sel_reward_value.Text + Globals.SL_SYMBOL;
                                break;
                            case "2":
                                sel_reward_value.Text = sel_reward_value.Text + Globals.GL_SYMBOL;
                                break;
                            case "3":
                                sel_reward_value.Text = sel_reward_value.Text + Globals.PL_SYMBOL;
                                break;
                            case "4":
                                if (r.Length > 4)
                                {
                                    switch (sc[4])
                                    {
                                        case "0":
                                            sel_reward_value.Text = sel_reward_value.Text + " " + Globals.EL_FIRE_SYMBOL;
                                            break;
                                        case "1":
                                            sel_reward_value.Text = sel_reward_value.Text + " " + Globals.EL_DARKMATTER_SYMBOL;
                                            break;
                                        case "2":
                                            sel_reward_value.Text = sel_reward_value.Text + " " + Globals.EL_ELECTRIC_SYMBOL;
                                            break;
                                        case "3":
                                            sel_reward_value.Text = sel_reward_value.Text + " " + Globals.EL_ICE_SYMBOL;
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            else 
            {
                // A single part reward uses its league digit in the thumbnail path, except "4",
                // which uses the "3_" prefix. For example, "P-HEAD-name-2" loads
                // "byor/thumbnails/2_name_head", shows "HEAD NAME" with the gold symbol and uses
                // the gold background tile.
                if (r[3] == "4")
                {
                    pathToLoad = "byor/thumbnails/3_" + r[2].ToLower() + "_" + r[1].ToLower();
                }
                else
                    pathToLoad = "byor/thumbnails/" + r[3] + "_" + r[2].ToLower() + "_" + r[1].ToLower();

                eBodyPartType apart1Temp = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), r[1].ToUpper());
                sel_reward_value.Text = GetGDText(apart1Temp) + " " + r[2].ToUpper() + " ";
                string tilePath = string.Empty;
                switch (r[3])
                {
                    case "0":
                        sel_reward_value.Text = sel_reward_value.Text + Globals.BR_SYMBOL ;
                        tilePath = "byor/all_part_bg_thumbnail/bronze_thumbnail";
                        break;
                    case "1":
                        sel_reward_value.Text = sel_reward_value.Text + Globals.SL_SYMBOL;
                        tilePath = "byor/all_part_bg_thumbnail/silver_thumbnail";
                        break;
                    case "2":
                        sel_reward_value.Text = sel_reward_value.Text + Globals.GL_SYMBOL ;
                        tilePath = "byor/all_part_bg_thumbnail/gold_thumbnail";
                        break;
                    case "3":
                        sel_reward_value.Text = sel_reward_value.Text + Globals.PL_SYMBOL ;
                        tilePath = "byor/all_part_bg_thumbnail/platinum_thumbnail";
                        break;
                    case "4":
                        if (r.Length > 4)
                        {
                            switch (r[4])
                            {
                                case "0":
                                    sel_reward_value.Text = sel_reward_value.Text + " " + Globals.EL_FIRE_SYMBOL;
                                    tilePath = "byor/all_part_bg_thumbnail/fire_thumbnail";
                                    break;
                                case "1":
                                    sel_reward_value.Text = sel_reward_value.Text + " " + Globals.EL_DARKMATTER_SYMBOL;
                                    tilePath = "byor/all_part_bg_thumbnail/darkmatter_thumbnail";
                                    break;
                                case "2":
                                    sel_reward_value.Text = sel_reward_value.Text + " " + Globals.EL_ELECTRIC_SYMBOL;
                                    tilePath = "byor/all_part_bg_thumbnail/electric_thumbnail";
                                    break;
                                case "3":
                                    sel_reward_value.Text = sel_reward_value.Text + " " + Globals.EL_ICE_SYMBOL;
                                    tilePath = "byor/all_part_bg_thumbnail/ice_thumbnail";
                                    break;
                            }
                        }
                        break;
                }
                part_rank.gameObject.SetActive(true);
                //set the part rank for the reward

                SpriteText rank_txt = part_rank.Find("rank").GetComponent<SpriteText>();
                // The displayed rank is the base-stage rank of the part for the reward's league
                // index.
                int leaugeIndex = Globals.ConvertToInt(r[3]);
                rank_txt.Text = "*" + CRobotsInfo.Instance.GetPartInfo(r[2].ToString(), (eBodyPartType)Enum.Parse(typeof(eBodyPartType), r[1].ToUpper()), (eLeague)leaugeIndex).GetPartStageAPS(eUpgradeStage.Base).Rank;

                Texture m_tilePath = (Texture)AssetBundles.LoadResource(tilePath, null, typeof(Texture));
                if (m_tilePath != null)
                {
                    sel_byor_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex", m_tilePath);                                      
                }
                sel_byor_img_bg.SetActive(true);
            }
            string byorImagePath = pathToLoad;
            Texture m_byorImagePath = (Texture)AssetBundles.LoadResource(byorImagePath, null, typeof(Texture));
            if (m_byorImagePath != null)
            {
                sel_byor_img.GetComponent<Renderer>().material.SetTexture("_MainTex", m_byorImagePath);
            }
            sel_byor_img.SetActive(true);
        }
        else if (Globals.Equals(r[0], "R"))
        {
            part_rank.gameObject.SetActive(false);
            string legendRobotImgPath = "byor/legend_thumbnails/" + r[1].ToLower();
            Texture m_legendRobotImgPath = (Texture)AssetBundles.LoadResource(legendRobotImgPath, null, typeof(Texture));
            if (m_legendRobotImgPath != null)
            {
                sel_byor_img.GetComponent<Renderer>().material.SetTexture("_MainTex", m_legendRobotImgPath);
            }
            sel_byor_img.SetActive(true);
            sel_reward_value.Text = r[1].ToUpper();  
            sel_stage_value.gameObject.SetActive(true);
            sel_stage_value.Text = BaseScreen.GetValueText("stage_text") + " ";

            string tilepath = string.Empty;
           if(r.Length > 2)
           {
               switch (r[2].ToUpper()) 
               {
                   case "BRONZE":
                       sel_stage_value.Text =sel_stage_value.Text + ((int)((eLeague)Enum.Parse(typeof(eLeague), r[2]))+1);
                       break;
                   case "SILVER":
                       sel_stage_value.Text = sel_stage_value.Text + ((int)((eLeague)Enum.Parse(typeof(eLeague), r[2]))+1);
                       break;
                   case "GOLD":
                       sel_stage_value.Text = sel_stage_value.Text + ((int)((eLeague)Enum.Parse(typeof(eLeague), r[2]))+1);
                       break;
                   case "PLATINUM":
                       sel_stage_value.Text = sel_stage_value.Text + ((int)((eLeague)Enum.Parse(typeof(eLeague), r[2]))+1);
                       break;
                   case "ELEMENTAL":
                       sel_stage_value.Text = sel_stage_value.Text + ((int)((eLeague)Enum.Parse(typeof(eLeague), r[2])) + 1);
                       break;
               }
           }

           tilepath = "byor/all_part_bg_thumbnail/" + r[2].ToLower() + "_thumbnail";                      
            

            Texture m_tilePath = (Texture)AssetBundles.LoadResource(tilepath, null, typeof(Texture));
            if (m_tilePath != null)
            {
                sel_byor_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex", m_tilePath);
            }
            sel_byor_img_bg.SetActive(true);
            legend_rank.gameObject.SetActive(true);
            eLeague aeLeague = (eLeague)Enum.Parse(typeof(eLeague), r[2]);
            legend_rank.Text = "*"+CRobotsInfo.Instance.GetRobotAPS(r[1].ToString(), aeLeague, eUpgradeStage.Base).Rank; 
        }
        else if (Globals.Equals(r[0], "T"))
        {
            string transfTokenPath = "menuprefabs/gacha_system/images/transform_token_" + r[2].ToLower();
            Texture geTransfTokenPath = (Texture)AssetBundles.LoadResource(transfTokenPath, null, typeof(Texture));
            if (geTransfTokenPath != null)
            {
                sel_byor_img.GetComponent<Renderer>().material.SetTexture("_MainTex", geTransfTokenPath);
            }
            sel_byor_img.SetActive(true);
            eBodyPartType apart1Temp = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), r[2].ToUpper());
            sel_reward_value.Text = Globals.GetPartLocalization(apart1Temp) + Environment.NewLine + GetValueText("tranform_token_text");
        }
    }

    /// <summary>
    /// Builds one node per fight from the template, spaced 1.8 apart along x. Nodes before the
    /// completed count are done, the node at it is current, and later nodes are locked; the last
    /// node hides its connecting line. For example, 2 of 4 gives done nodes at x0 and x0+1.8,
    /// current at x0+3.6 and locked at x0+5.4.
    /// </summary>
    void UpdateChallengeFightProgress(int completedFigths, int totalfights)
    {
        //remove previous nodes of fights
        foreach(GameObject node in nodeGO)
        {
            Destroy(node);
        }
        nodeGO.Clear();

        float xVal = challenge_progress_template.transform.localPosition.x;
        Vector3 vector = new Vector3(xVal, challenge_progress_template.transform.localPosition.y, challenge_progress_template.transform.localPosition.z);
        for (int i = 0; i < totalfights; i++)
        {
            GameObject gameObject = null;
            gameObject = Utility.CopyGameobject(challenge_progress_template);
            nodeGO.Add(gameObject);
            if (i == completedFigths)
            {                
                gameObject.transform.Find("scaleFix/tick_mark").gameObject.SetActive(false);
                gameObject.transform.Find("scaleFix/lock_img").gameObject.SetActive(false);
            }
            else if (i < completedFigths)
            {
                gameObject.transform.Find("scaleFix/conneting_line").GetComponent<UIButton>().SetColor(Color.yellow);
                gameObject.transform.Find("scaleFix/hex_glow").gameObject.SetActive(false);
                gameObject.transform.Find("scaleFix/lock_img").gameObject.SetActive(false);
            }
            else
            {
                gameObject.transform.Find("scaleFix/hex_glow").gameObject.SetActive(false);
                gameObject.transform.Find("scaleFix/tick_mark").gameObject.SetActive(false);
            }
            gameObject.transform.localPosition = new Vector3(xVal, challenge_progress_template.transform.localPosition.y, challenge_progress_template.transform.localPosition.z);

            xVal = xVal + 1.8f;
            if (i == totalfights - 1)
            {
                gameObject.transform.Find("scaleFix/conneting_line").gameObject.SetActive(false);
            }
        }
    }
    #endregion //SELECTED CHALLENGE SECTION
	
	/// <summary>
	/// Decorates one list row. It hides the status images with a -50 offset and shows lock and done
	/// images for locked challenges. It instantiates a grand-reward prefab and fills its image and
	/// label from the reward type, and marks challenges whose rewards are all won with done and
	/// tick images.
	/// </summary>
	void UpdateChallengeItem(bool aFulfillCHCond, ChChallenge ch, Transform container)
    {
        List<ChChallenge.CondData> conds = ch.GetAllConds();
           
        Transform tick_img = container.Find("challenge_btn/tick_img");
        Transform lock_img = container.Find("challenge_btn/lock_img");
        Transform done_img = container.Find("challenge_btn/done_img");
        Utility.HideTransform(tick_img, -50);
        Utility.HideTransform(lock_img, -50);
        Utility.HideTransform(done_img, -50);

        if (!ch.m_bShowNewTag)
        {
            Transform new_tag = container.Find("challenge_btn/new_tag");
            Utility.HideTransform(new_tag, -50);
        }
        if (CheckChallengeLockCondition(ch))
        {
            Utility.UnhideTransform(lock_img, -2);
            Utility.UnhideTransform(done_img, -1);
        }

        Transform parent = Utility.FindTransform(container, "grand_reward_pos");
        Transform gr_prefab = (Transform)Instantiate(AssetBundles.LoadResource("menuprefabs/challenges/GrandRewardNew", null, typeof(Transform)));
        gr_prefab.name = "grand_reward";
        gr_prefab.parent = Utility.FindTransform(container, "grand_reward_pos");
        gr_prefab.localPosition = Vector3.zero;
        GameObject grand_byor_img = Utility.FindTransform(gr_prefab, "byor_img").gameObject;
        GameObject grand_byor_img_bg = Utility.FindTransform(gr_prefab, "byor_img_bg").gameObject;
        GameObject grand_silver_reward_img = Utility.FindTransform(gr_prefab, "silver_reward_img").gameObject;
        GameObject grand_gold_reward_img = Utility.FindTransform(gr_prefab, "gold_reward_img").gameObject;
        Utility.HideTransform(grand_byor_img.transform, -50);
        Utility.HideTransform(grand_byor_img_bg.transform, -50);
        Utility.HideTransform(grand_silver_reward_img.transform, -50);
        Utility.HideTransform(grand_gold_reward_img.transform, -50);

        string[] r = Globals.Split(ch.GetGrandReward(), '-', false);
        SpriteText reward_value = gr_prefab.Find("reward_value").GetComponent<SpriteText>();
        if (Globals.Equals(r[0], "C"))
        {
            Utility.UnhideTransform(grand_silver_reward_img.transform, -0.15f);
            reward_value.Text = string.Format("x {0}", r[1]);

        }
        else if (Globals.Equals(r[0], "G"))
        {
            reward_value.Text = string.Format("x {0}", r[1]);
            Utility.UnhideTransform(grand_gold_reward_img.transform, -0.15f);
        }
        else if (Globals.Equals(r[0], "FIRE") || Globals.Equals(r[0], "DARKMATTER") || Globals.Equals(r[0], "ELECTRIC") || Globals.Equals(r[0], "ICE"))
        {
            eElement type = (eElement)Enum.Parse(typeof(eElement), r[0].Trim().ToUpper());
            string thumbnailPath = "byor/modules_thumbnails/"+type.ToString().ToLower();
            Texture m_tilePath = (Texture)AssetBundles.LoadResource(thumbnailPath, null, typeof(Texture));
            if (m_tilePath != null)
            {                
                grand_byor_img.GetComponent<Renderer>().material.SetTexture("_MainTex", m_tilePath);
            }
            Utility.UnhideTransform(grand_byor_img.transform, -0.15f);

            reward_value.Text = string.Format("x {0}", r[1]);
        
        }
        else if (Globals.Equals(r[0], "P"))
        {
            string pathToLoad = "byor/thumbnails/" + r[3] + "_" + r[2].ToLower() + "_" + r[1].ToLower();
            if (r[3] == "4")
            {
                pathToLoad = "byor/thumbnails/3_" + r[2].ToLower() + "_" + r[1].ToLower();
            }

            // Several '|'-separated rewards show the box thumbnail and the plural rewards label; a
            // single part reward keeps its own thumbnail and the singular label.
            String[] rewards = Globals.Split(ch.GetGrandReward(), '|', false);
            reward_value.Text = string.Empty;

            if (rewards.Length > 1)
            {
                pathToLoad = "byor/grand_reward_thumbnail/box_" + ch.m_BoxType ;

                for (int i = 0; i < rewards.Length; i++)
                {
                    string[] sc = Globals.Split(rewards[i], '-', false);
                    eBodyPartType apart1test = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), sc[1].ToUpper());
                    if (i < rewards.Length - 1)
                    {
                        continue; 
                    }
                }
                reward_value.Text = BaseScreen.GetValueText("rewards_text");
            }
            else
            {
                reward_value.Text = BaseScreen.GetValueText("reward_txt");
            }

          
            Texture m_tilePath = (Texture)AssetBundles.LoadResource(pathToLoad, null, typeof(Texture));
            if (m_tilePath != null)
            {
                grand_byor_img.GetComponent<Renderer>().material.SetTexture("_MainTex", m_tilePath);
            }
            Utility.UnhideTransform(grand_byor_img.transform, -0.15f);
        }
        else if (Globals.Equals(r[0], "R"))
        {
          
            string legendRobotImgPath = "byor/legend_thumbnails/" + r[1].ToLower();
            Texture m_legendRobotImgPath = (Texture)AssetBundles.LoadResource(legendRobotImgPath, null, typeof(Texture));
            if (m_legendRobotImgPath != null)
            {
                grand_byor_img.GetComponent<Renderer>().material.SetTexture("_MainTex", m_legendRobotImgPath);
            }
            Utility.UnhideTransform(grand_byor_img.transform, -0.15f);
            reward_value.Text = BaseScreen.GetValueText("reward_txt");
        }
        else if (Globals.Equals(r[0], "T") )
        {
            string transfTokenPath = "menuprefabs/gacha_system/images/transform_token_" + r[2].ToLower();
            Texture geTransfTokenPath = (Texture)AssetBundles.LoadResource(transfTokenPath,null, typeof(Texture));
            if (geTransfTokenPath != null)
            {
                grand_byor_img.GetComponent<Renderer>().material.SetTexture("_MainTex", geTransfTokenPath);
            }
            Utility.UnhideTransform(grand_byor_img.transform, -0.15f);
            reward_value.Text = BaseScreen.GetValueText("tranform_token_text");
        }

        if (ChPrefs.HasPlayerWonAllRewardsFor(ch.m_Key))
        {
            Utility.UnhideTransform(done_img, -1);
            Utility.UnhideTransform(tick_img, -1.6f);
            tick_img.Find("ach_completed_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("ach_completed_text");
        }
    }

    /// <summary>
    /// Evaluates the unlock condition. A cross-tier condition "tier-fight" locks while the player
    /// is below that tier, or on it at a fight index at or below the value; for example, "2-3" is
    /// locked at tier 2 fight 3 and unlocked at fight 4 or any higher tier. Owned, equipped and
    /// custom-robot conditions lock until they are met.
    /// </summary>
    bool CheckChallengeLockCondition(ChChallenge ch)
    {
        ChChallenge.UnlockData ud = ch.GetUnlockCond();
        bool locked = false;
        if (ud.m_UCond != Ch_UCond_Const.NONE)
        {
            if (ud.m_UCond == Ch_UCond_Const.CC_UC_CROSS_TIER)
            {
                String[] s = Globals.Split(ud.m_Val, '-', false);
                if (Tournament.Instance.CurrentProgressedTier < Globals.ConvertToInt(s[0]))
                {
                    locked = true;
                }
                else if (Tournament.Instance.CurrentProgressedTier == Globals.ConvertToInt(s[0]))
                {
                    if (Tournament.Instance.PlayerProgressionFightIndex <= Globals.ConvertToInt(s[1]))
                    {
                        locked = true;
                    }
                }
            }
            else if (ud.m_UCond == Ch_UCond_Const.CC_UC_OWN_ROBOT)
            {
                if (!COwnedRobotsInfo.Instance.IsRobotOwned(ud.m_Val))
                {
                    locked = true;
                }
            }
            else if (ud.m_UCond == Ch_UCond_Const.CC_UC_EQUIP_ROBOT)
            {
                if (!Globals.Equals(SecureData.UserData.Instance.PlayerRobotName, ud.m_Val))
                {
                    locked = true;
                }
            }
            else if (ud.m_UCond == Ch_UCond_Const.CC_UC_EQUIP_BYOR)
            {
                if (SecureData.UserData.Instance.SelectedRobot == null || !SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
                {
                    locked = true;
                }
            }
        }
        return locked;
    }

    /// <summary>
    /// Returns the upper-cased localized label for a body part; a type not listed returns an empty
    /// string.
    /// </summary>
    private string GetGDText(eBodyPartType ePartType)
    {
        string sf_message = String.Empty;
        switch (ePartType)
        {
            case eBodyPartType.HEAD:
                sf_message = BaseScreen.GetValueText("head_btn_text");               
                break;
            case eBodyPartType.TORSO:
                sf_message = BaseScreen.GetValueText("torso_btn_text");   
                break;
            case eBodyPartType.L_HANDS:
                sf_message = BaseScreen.GetValueText("left_hand_text");   
                break;
            case eBodyPartType.R_HANDS:
                sf_message = BaseScreen.GetValueText("right_hand_text");  
                break;
            case eBodyPartType.L_LEGS:
                sf_message = BaseScreen.GetValueText("left_leg_text");  
                break;
            case eBodyPartType.R_LEGS:
                sf_message = BaseScreen.GetValueText("right_leg_text");               
                break;
        }
        return sf_message.ToUpper();
    }

    /// <summary>
    /// Entry point for refreshing after an instant conversion: closes the panels, recomputes the
    /// condition flags and refreshes the player data on screen.
    /// </summary>
    public void UpdateChallengeAfterInstantConversion()
    {
        ClickedCloseOfPanel(null);
        UpdateChallengeInfoSection(DoesPlayerFulfillAllChCond());
        m_objMainControllerHandle.UpdateUserDataOnScreen();
    }

    /// <summary>
    /// Returns the part's cash price when the player does not already own it at that tier, and 0
    /// when they do.
    /// </summary>
    int CalculateBYORPartValue(eBodyPartType aPart, string aRobotName, int aTier)
    {
        int byorPrice = 0;
        if (!OwnedParts.Instance.IsAllreadyOwned(aRobotName, aPart, (eTier)aTier))
        {
            byorPrice = RobotParts.Instance.GetPartInfo(aRobotName, (eTier)aTier, aPart).CashPrice;
        }
        return byorPrice;
    }

    void ClickedSubCategory(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
        Debug.Log("obj Name " + obj.name);
        // Acts only for the tab being switched on. The tab name's fourth underscore field is the
        // sub-category key; for example, "mode_header_strip_1" gives "1". The list is rebuilt from
        // that group and its first challenge is selected, so the key must already be in subCatDic.
        if (((UIRadioBtn)obj).Value == true)
        {
            Sel_SubCat = obj.name.Split('_')[3];
            AddChallengesToScrollList(subCatDic[Sel_SubCat]);
            SetChallengesItemSelected(subCatDic[Sel_SubCat][0].m_Key);
        }
    }
    #endregion // PRIVATE METHODS
}
