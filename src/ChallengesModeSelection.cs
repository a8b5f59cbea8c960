/*
 * Runs the challenge-mode selection screen. It binds one card per challenge category from the
 * scene, fills each card's header, info text, progress count, new tag and timer from the category
 * data, and opens the challenge screen for the card the player taps. GetAllHandler, called from
 * Start, caches every UI reference that ShowScreen and the update loops read, so it has to run
 * first. ShowScreen runs a one-time pass that completes partly won rewards, then refreshes the
 * display, turns each card to its front face and restores the tutorial step. Update animates card
 * flips, FixedUpdate refreshes timers for time-based categories, and LateUpdate counts down to the
 * daily challenge reset.
 */
using System;
using UnityEngine;
public class ChallengesModeSelection : PopupMessageScreen, IScreen
{
    /// <summary>
    /// Sets the length of every per-card array below, so GetAllHandler binds mode_container_0
    /// through mode_container_5 and UpdateScreen fills no more cards than this.
    /// </summary>
    private static int NoOfModes = 6;

    private MainController m_objMainControllerHandle;

    /// <summary>
    /// Static, so the values outlive this instance; ShowScreen overwrites them only with nonzero
    /// arguments.
    /// </summary>
    private static int m_iIndex;
    private static int m_iSubIndex;

    private UIScrollList m_ObjChModeList;
    private System.Collections.Generic.List<ChCategory> cats;
    /// <summary>
    /// Slot i of each of these arrays holds a part found under mode_container_i, in the same order
    /// as the category list.
    /// </summary>
    private Transform[] mode_container = new Transform[NoOfModes];
    private SpriteText[] challenges_progress_text = new SpriteText[NoOfModes];
    private UIButton[] selection_strip = new UIButton[NoOfModes];
    private SpriteText[] mode_header_text = new SpriteText[NoOfModes];
    private Transform[] new_tag = new Transform[NoOfModes];
    private UIButton[] timer_bg = new UIButton[NoOfModes];
    private SpriteText[] timer_text = new SpriteText[NoOfModes];

	/// <summary>
	/// The two faces of each card: the shown face sits at m_onScreen, and the hidden one is pushed
	/// to z 100 (m_offScreen).
	/// </summary>
	private Transform[] normalSide = new Transform[NoOfModes];
	private Transform[] flipSide = new Transform[NoOfModes];

	/// <summary>
	/// The x scales of the shrinking and the growing face during a flip; FlipMechanics takes
	/// decreaseCnt from 1 to 0, then increaseCnt from 0 to 1, at m_animSpeed units per second.
	/// </summary>
	float decreaseCnt = 1f;
	float increaseCnt = 0f;
	float m_animSpeed = 16f;

	/// <summary>
	/// Gates FlipMechanics; the two flip starters set it, and the end of the grow phase clears it.
	/// </summary>
	bool m_bShowAnimation;
	Vector3 m_offScreen = new Vector3(0,0,100);
 	Vector3 m_onScreen = new Vector3(0,0,0);

	/// <summary>
	/// Set by ShowNormalSide or ShowFlippedSide to the face that shrinks away and the face that
	/// grows in.
	/// </summary>
	private Transform m_decreaseScale;
	private Transform m_IncreaseScale;

	/// <summary>
	/// Tapping one flips its card to the info face; ShowScreen hides them while the tutorial runs.
	/// </summary>
	private UIButton[] info_icon = new UIButton[NoOfModes];

	/// <summary>
	/// Text on each card's info face, filled in UpdateScreen from the category's name key.
	/// </summary>
	private SpriteText[] info_mode_header_text = new SpriteText[NoOfModes];
	private SpriteText[] info_mode_desc_text = new SpriteText[NoOfModes];
	private SpriteText[] info_reward_desc_text = new SpriteText[NoOfModes];

    //New_Changes
    private Transform m_VLine;//----vIne for challeges page
    private Transform m_BtnDailyChallengeMode;//----DailyChallenge Mode button
    private UIButton m_BtnselectionStrip;//----Daily Challenge text
    private UIButton m_BtnInfoDailyChallengeMode;//----Daily Challenge Mode info button
    private UIButton m_BtnNewTagDailyChallengeMode;//----'New' tag for the Daily Challenge Mode button
    private SpriteText m_mode_header_text;//----'Time to Daily Challenge'
    private Transform transTimerBg;
    private SpriteText m_timer_text;//----Hr/Min/Sec to next Daily Challenge
    private SpriteText m_DC_progress_text;//----'Challenge Mode 1 : 28/50'

    /// <summary>
    /// ShowScreen reads the stored tutorial step from this key and falls back to eCONGRATS when the
    /// key is absent.
    /// </summary>
    private const string CH_TUT_STATUS_KEY = "key_ch_tut_status";
    /// <summary>
    /// The order matters: SetupTutorial advances by integer addition and treats any value at or
    /// past eOVER as finished.
    /// </summary>
    private enum eTUTORIAL_STEPS
    {
        eCONGRATS = 0,
        eGRAND_REWARD = 1,
        eCH_INTRO_GREEN = 2,
        eCH_INTRO_RED = 3,
        eOVER = 4
    }

    private eTUTORIAL_STEPS eTutorialStatus;
    private Transform t_tut_congrats;
    /// <summary>
    /// Adds i to the current step (the default 0 reapplies it) and returns true while the tutorial
    /// is still running. At or past eOVER it hides the congrats overlay, moves the first card back
    /// and returns false. Only eCONGRATS has visual setup here; the other steps return true without
    /// changes. Example: at eCH_INTRO_RED (3) with i = 1 the step becomes 4, so the method returns
    /// false.
    /// </summary>
    private bool SetupTutorial(int i = 0)
    {
        eTutorialStatus = eTutorialStatus + i;
        // Locks the list at the congrats step; ChallengesScrollListItemClicked also skips its
        // scroll while touchScroll is off.
        if(eTutorialStatus == eTUTORIAL_STEPS.eCONGRATS)
            m_ObjChModeList.touchScroll = false;

        if(eTutorialStatus >= eTUTORIAL_STEPS.eOVER)
        {
            t_tut_congrats.gameObject.SetActive(false);
            // Passes 0 where the congrats step passes -2.7 for the first card.
            Utility.UnhideTransform(mode_container [0], 0);
            return false;
        }

        switch(eTutorialStatus)
        {
            case eTUTORIAL_STEPS.eCONGRATS:
                t_tut_congrats.gameObject.SetActive(true);
                // Fills the overlay's "max_text" child with localized text, then disables the back
                // button so the step can't be skipped that way.
                Utility.FindTransform(t_tut_congrats, "max_text").GetComponent<SpriteText>().Text = GetValueText("ch_tut_congrats");
                Utility.UnhideTransform(mode_container [0], -2.7f);
                m_objMainControllerHandle.DisableBackButton();
                break;
        }
        return true;
    }

	// Use this for initialization
	void Start ()
    {
        // Base setup runs before the UI references are cached.
        base.Start();
        GetAllHandler();
	}

    /// <summary>
    /// A zero index or subIndex keeps the stored static value, so a caller can reopen the screen
    /// without knowing the previous selection.
    /// </summary>
    public void ShowScreen(int index, int subIndex)
    {
        if(index != 0)
            m_iIndex = index;

        if(subIndex != 0)
            m_iSubIndex = subIndex;

        this.gameObject.SetActive(true);
        m_ObjChModeList.gameObject.SetActive(true);

        // Runs before UpdateScreen so that rewards completed by the one-time pass are already
        // counted in the progress text.
        UpdateChallengesAfterUpdate();
  
        UpdateScreen();
        // Resets every card to its front face, so a card left flipped reopens on the front.
        ShowNormalSideOnStart();

        if( CustomPlayerPref.HasKey(CH_TUT_STATUS_KEY) )
            eTutorialStatus = (eTUTORIAL_STEPS)CustomPlayerPref.GetInt(CH_TUT_STATUS_KEY);
        else
            eTutorialStatus = eTUTORIAL_STEPS.eCONGRATS;

        // Takes expired time-based categories out of the scroll list; their array slots keep the
        // references, so the update loops still see them.
        for(int i=0; i<cats.Count; i++)
        {
            if(cats[i].IsCategoryTimeBased() == false)
                continue;

            if(mode_container[i] != null && cats[i].IsTimeOver())
                m_ObjChModeList.RemoveItem(mode_container[i].GetComponent<UIListItemContainer>());
        }
        // While the tutorial runs, this turns the info icons back off after UpdateScreen has
        // turned them on.
        if(SetupTutorial() == true)
        {
            for(int i=0;i<info_icon.Length;i++)
            {
                if(mode_container[i] == null)
                    continue;
                info_icon[i].gameObject.SetActive(false);
            }
        }

        DailyChallenge.Instance.CheckAndUpdateTheChallenge();
    }

    public void HideScreen()
    {
       this.gameObject.SetActive(false);
    }

    public void ShowPanel(string strPanelName)
    {

    }

    public void HidePanel()
    {

    }

    /// <summary>
    /// The back action of this screen goes to "mode_selection_screen".
    /// </summary>
    public string GetBackScreenName()
    {
        return "mode_selection_screen";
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
    /// Looks up every control by name or path under m_CM, wires the click delegates and shifts some
    /// elements on iPhone X. A missing object name makes the lookup chain fail on that line, so the
    /// scene's names must match these strings.
    /// </summary>
    public void GetAllHandler()
    {
        m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();

        //New_Changes
        m_BtnDailyChallengeMode = Utility.FindTransform(this.m_CM, "daily_challenge_mode");//----DailyChallenge Mode button
        if(Globals.IsIPhoneX) 
            m_BtnDailyChallengeMode.gameObject.transform.localPosition = new Vector3(-16f, m_BtnDailyChallengeMode.gameObject.transform.localPosition.y);//----DailyChallenge Mode button
        m_VLine = Utility.FindTransform(this.m_CM, "verticle_line");
        if(Globals.IsIPhoneX) 
            m_VLine.gameObject.transform.localPosition = new Vector3(-10.67f, m_VLine.gameObject.transform.localPosition.y);
        transTimerBg = Utility.FindTransform(this.m_CM, "timer_bg");//----Hr/Min/Sec to next Daily Challenge
        m_timer_text = Utility.FindTransform(transTimerBg, "timer_text").GetComponent<SpriteText>();
        m_DC_progress_text = Utility.FindTransform(this.m_CM, "challenges_progress_text").GetComponent<SpriteText>();
        m_BtnselectionStrip = this.m_CM.Find("daily_challenge_mode/selectionStrip").GetComponent<UIButton>();
        // The strip opens the daily challenge popup unless challenge mode is already complete.
        m_BtnselectionStrip.SetValueChangedDelegate(OnClickDailyChallenge);
        m_BtnInfoDailyChallengeMode = this.m_CM.Find("daily_challenge_mode/info_icon").GetComponent<UIButton>();
        // The daily challenge card starts with both its info button and its new tag hidden.
        m_BtnInfoDailyChallengeMode.gameObject.SetActive(false);
        m_BtnNewTagDailyChallengeMode = this.m_CM.Find("daily_challenge_mode/new_tag").GetComponent<UIButton>();
        m_BtnNewTagDailyChallengeMode.gameObject.SetActive(false);
        m_mode_header_text = this.m_CM.Find("daily_challenge_mode/header_strip/mode_header_text").GetComponent<SpriteText>();

        m_ObjChModeList = this.m_CM.Find("mode_scroll").GetComponent<UIScrollList>();
        // On iPhone X the list moves right and its viewable width becomes 29.
        if(Globals.IsIPhoneX) 
        {
            m_ObjChModeList.gameObject.transform.localPosition = new Vector3(5.04f, m_ObjChModeList.gameObject.transform.localPosition.y);
            m_ObjChModeList.viewableArea = new Vector2(29f, m_ObjChModeList.viewableArea.y);
        }
        m_ObjChModeList.AddValueChangedDelegate(ChallengesScrollListItemClicked);
        m_ObjChModeList.AddItemSnappedDelegate(ChallengesScrollListSnappedDelegate);
        Transform transGroup = Utility.FindTransform(m_CM, "mode_group");
        for (int i = 0; i < mode_container.Length; i++)
        {
            mode_container[i] = transGroup.Find("mode_container_" + i);
            challenges_progress_text[i] = Utility.FindTransform(mode_container[i], "challenges_progress_text").GetComponent<SpriteText>();
            selection_strip[i] = Utility.FindTransform(mode_container[i], "selectionStrip_" + i).GetComponent<UIButton>();
            mode_header_text[i] = Utility.FindTransform(mode_container[i], "mode_header_text").GetComponent<SpriteText>();
            new_tag[i] = Utility.FindTransform(mode_container[i], "new_tag");
            timer_bg[i] = Utility.FindTransform(mode_container[i], "timer_bg").GetComponent<UIButton>();
            timer_text[i] = Utility.FindTransform(mode_container[i], "timer_text").GetComponent<SpriteText>();
            normalSide[i] = Utility.FindTransform(mode_container[i], "NormalSide");
            flipSide[i] = Utility.FindTransform(mode_container[i], "FlipSide");
            // Each strip is named "selectionStrip_i", and CallBackModeSelectionClicked reads the
            // category index from that name.
            selection_strip[i].SetValueChangedDelegate(CallBackModeSelectionClicked);
            info_icon[i] = Utility.FindTransform(normalSide[i], "info_icon_" + i).GetComponent<UIButton>();
            // The info icon and the close button share OnClick, which picks the flip direction
            // from the name. Both names end in "_i", so "info_icon_3" or "close_btn_3" split on
            // '_' gives "3" at position 2.
            info_icon[i].SetValueChangedDelegate(this.OnClick);
            UIButton flipBtn = Utility.FindTransform(flipSide[i], "close_btn_" + i).GetComponent<UIButton>();
            flipBtn.SetValueChangedDelegate(this.OnClick);
            info_mode_header_text [i] = Utility.FindTransform(flipSide [i], "info_mode_header_text").GetComponent<SpriteText>();
            info_mode_desc_text [i] = Utility.FindTransform(flipSide [i], "info_mode_desc_text").GetComponent<SpriteText>();
            info_reward_desc_text [i] = Utility.FindTransform(flipSide [i], "info_reward_desc_text").GetComponent<SpriteText>();
        }

        // Deactivates every child of mode_group, including the containers just bound, so the cards
        // start inactive.
        for (int i = 0; i < transGroup.childCount; i++)
        {
            transGroup.GetChild(i).gameObject.SetActive(false);
        }

        Utility.FindTransform(m_CM, "select_challenge_mode_text").GetComponent<SpriteText>().Text = GetValueText("select_challenge_mode_text");
        Utility.FindTransform(m_CM, "win_grand_reward_text").GetComponent<SpriteText>().Text = GetValueText("win_grand_reward_text");
        
        // Overlay used by SetupTutorial at the congrats step.
        t_tut_congrats = m_CM.Find("Tutorial/Max_intro");
    }


    /// <summary>
    /// Finds the list item that holds the last clicked control and falls back to the parent of obj.
    /// When touch scrolling is on, it scrolls that item into place over 0.5 seconds.
    /// </summary>
    public void ChallengesScrollListItemClicked(IUIObject obj)
    {
     
        IUIObject objLastClicled = m_ObjChModeList.LastClickedControl;
        if (objLastClicled == null)
            return;
     
        string[] s = objLastClicled.transform.parent.name.Split('_');
       
        UIListItemContainer itemCont = m_ObjChModeList.LastClickedControl.transform.parent.GetComponent<UIListItemContainer>();
        if (itemCont == null)
            itemCont = obj.transform.parent.GetComponent<UIListItemContainer>();
        if (itemCont != null && m_ObjChModeList.touchScroll)
            m_ObjChModeList.ScrollToItem(itemCont.Index, 0.5f);

    }

    public void ChallengesScrollListSnappedDelegate(IUIListObject obj)
    {
        if (obj != null)
        {
            string[] s = obj.name.Split('_');
        }
    }

    public void CategoryScrollListItemClicked(IUIObject obj)
    {
        
        IUIObject objLastClicled = m_ObjChModeList.LastClickedControl;
        if (objLastClicled == null)
            return;
        
        string[] s = objLastClicled.transform.parent.name.Split('_');

    }

    /// <summary>
    /// Reloads the categories, refreshes each bound card from its challenges, shows at most one
    /// time-based timer and updates the daily challenge banner. Only indices below both the
    /// category count and the array length are touched.
    /// </summary>
    public void UpdateScreen()
    {
        cats = ChallengesInfo.Instance.GetChCategories();
        for(int i=0; i<cats.Count && i<mode_container.Length; i++)
        {
            if(mode_container[i] == null)
                continue;
            
            // The set of time-based challenges is refreshed before it is read, so the counts below
            // reflect the current set.
            cats[i].RemoveUnactiveTimeBasedChallenge();
            cats[i].AddActiveTimeBasedChallenge();
            
            System.Collections.Generic.List<ChChallenge> chls = cats[i].GetAllChallenges();
            // compPercentage holds a count of challenges with every reward won, not a percentage.
            int compPercentage = 0;
            bool bAnyChluNewTag = false;
            for(int j=0; j<chls.Count; j++)
            {
                if(ChPrefs.HasPlayerWonAllRewardsFor(chls[j].m_Key) == true)
                    compPercentage++;
                
                if(chls[j].m_bShowNewTag && bAnyChluNewTag == false)
                    bAnyChluNewTag = true;
            }
            
            // The header and the info face share the localized category name; the two info lines
            // use the name key plus "_i_1_text" and "_i_2_text".
            mode_header_text[i].Text = info_mode_header_text [i].Text = GetValueText(cats[i].m_CatNameKey);

            info_mode_desc_text [i].Text = GetValueText(cats [i].m_CatNameKey + "_i_1_text");
            info_reward_desc_text [i].Text = GetValueText(cats [i].m_CatNameKey + "_i_2_text");

            info_icon[i].gameObject.SetActive(true);

            // One challenge with m_bShowNewTag is enough to show the card's new tag.
            if(bAnyChluNewTag)
                Utility.UnhideTransform(new_tag[i], -0.5f);
            else Utility.HideTransform(new_tag[i], -50.0f);
            
            // Example: 5 of 12 challenges fully won gives the "ch_mode_txt" text, then "5/12"
            // after the [#ffcc33] colour tag.
            challenges_progress_text[i].Text = GetValueText("ch_mode_txt") + " [#ffcc33]" + compPercentage + "/" + chls.Count;
            // Each timer is hidden here; the loop below may reveal one.
            Utility.HideTransform(timer_bg[i].transform, -50.0f);
        }
        
        // A non-empty key from ProcessTimeBasedChallenges goes to the first bound category whose
        // GiveTimeBasedChallenge accepts it. That card's timer gets the challenge index and is
        // shown, and the break stops after one match.
        string str = TimeBasedChallenges.Instance.ProcessTimeBasedChallenges();
        if(string.IsNullOrEmpty(str) == false)
        {
            for(int i=0; i<cats.Count && i<mode_container.Length; i++)
            {
                if(mode_container[i] == null)
                    continue;
                
                if(cats[i].GiveTimeBasedChallenge(str) == null)
                    continue;
                
                int index = TimeBasedChallenges.Instance.GetChallengeIndex(str);

				timer_bg [i].GetComponent<ChallengeTimer> ().SetParameters (index);


                Utility.UnhideTransform(timer_bg[i].transform, -0.5f);
                break;
            }
        }

        //New_Changes
        UpdateDCMilestoneInfo();
        m_mode_header_text.Text = GetValueText("DC_home_screen_banner_text");
    }

    /// <summary>
    /// Picks one of three texts: the completion text when challenge mode is complete, current
    /// milestone progress while a milestone is active and not all are achieved, and otherwise the
    /// all-achieved text. The milestone index is zero-based but shown one-based: index 1, score 28
    /// and milestone score 50 show "&lt;milestone_text&gt; 2 : 28/50".
    /// </summary>
    void UpdateDCMilestoneInfo()
    {
        if(Globals.IsChallengeModeCompleted() == true)
            m_DC_progress_text.Text = GetValueText("DC_challenge_mode_complete_text");
        else if(DailyChallenge.Instance.m_iCurrMilestone != -1 && DailyChallenge.Instance.AllMilestonesAchieved() == false)
        {
            int compPercentage = DailyChallenge.Instance.m_iCurrMilestone + 1;
            m_DC_progress_text.Text = GetValueText("milestone_text") + " " + compPercentage + " : "  + DailyChallenge.Instance.m_iObjectiveTotalScore + "/" + DailyChallenge.Instance.m_objDailyChallengeSO.m_listMilestone[DailyChallenge.Instance.m_iCurrMilestone].m_MilestoneScore;
        }
        else
            m_DC_progress_text.Text = GetValueText("DC_all_milestone_achieved_text"); 
    }

    public void InitScreen()
    {

    }

    /// <summary>
    /// Walks the time-based categories. An expired category shows the expired text on its timer.
    /// The first category with valid time shows its remaining time when that string is non-empty,
    /// and the loop stops at that category even when the string is empty.
    /// </summary>
    void FixedUpdate()
    {
        if(cats != null)
        {
            for(int i=0; i<cats.Count; i++)
            {
                if(cats[i].IsCategoryTimeBased() == false)
                    continue;
                
                if(mode_container[i] != null && cats[i].IsTimeOver())
                {
                    Utility.UnhideTransform(timer_bg[i].transform, -0.5f);
                    timer_text[i].Text = GetValueText("time_zone_expired_text");
                }
                else if(mode_container[i] != null && cats[i].IsCategoryTimeValid())
                {
                    if(string.IsNullOrEmpty(cats[i].GetRemainingTimeInString()) == false)
                    {
                        Utility.UnhideTransform(timer_bg[i].transform, -0.5f);
                        timer_text[i].Text = cats[i].GetRemainingTimeInString();
                    }
                    break;
                }
            }
        }
    }


    //New_Changes
    void OnClickDailyChallenge(IUIObject obj)
    {
        Debug.Log("################# OnClickDailyChallenge>>" + obj.name);
        // Taps are ignored once challenge mode is complete.
        if(Globals.IsChallengeModeCompleted() == true)
            return;
        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.DAILY_CHALLENGE_POPUP);
    }

    void OnClickInfoDailyChallenge(IUIObject obj)
    {
        Debug.Log("################ OnClickInfoDailyChallenge>>" + obj.name);
    }

	/// <summary>
	/// Reads the category index from the strip name: "selectionStrip_3" split on '_' gives "3", so
	/// category 3 is stored in ChStaticData.m_CHCatSelected before the challenge screen opens.
	/// </summary>
	void CallBackModeSelectionClicked(IUIObject obj)
    {
        Debug.Log("CallBackModeSelectionClicked>>" + obj.name);
		string[] names = obj.name.Split ('_');
		int itemIndex = Globals.ConvertToInt (names [1]);
		Debug.Log ("itemIndex>>" + itemIndex);
        ChStaticData.m_CHCatSelected = itemIndex;
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objMainControllerHandle.ShowScreen("challenge_screen_new", true);
    }


	/// <summary>
	/// Sets up a flip back to the front: the info face shrinks and the front face grows. Input is
	/// blocked until FlipMechanics finishes, so a second tap can't retarget the running flip.
	/// </summary>
	void ShowNormalSide(IUIObject obj)
	{
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		Transform normalScale = normalSide [Globals.ConvertToInt (obj.name.Split ('_') [2])];
		Transform flipScale = flipSide [Globals.ConvertToInt (obj.name.Split ('_') [2])];

        if(Debug.isDebugBuild == true)
        Debug.Log (normalScale.name + "and" + flipScale.name);
		decreaseCnt = 1f;
		increaseCnt = 0f;
		m_decreaseScale = flipScale;
		m_IncreaseScale = normalScale;

		m_bShowAnimation = true;
		UIManager.instance.blockInput = true;

	}

	/// <summary>
	/// Mirror of ShowNormalSide: the front face shrinks and the info face grows, with input blocked
	/// for the flip.
	/// </summary>
	void ShowFlippedSide(IUIObject obj)
	{
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		Transform normalScale = normalSide [Globals.ConvertToInt (obj.name.Split ('_') [2])];
		Transform flipScale = flipSide [Globals.ConvertToInt (obj.name.Split ('_') [2])];
		decreaseCnt = 1f;
		increaseCnt = 0f;
		m_decreaseScale = normalScale;
		m_IncreaseScale = flipScale;

		m_bShowAnimation = true;
		UIManager.instance.blockInput = true;
	}

	// Update is called once per frame
	void Update ()
	    {
		    // Advances any running card flip once per frame.
		    FlipMechanics ();
        }

        /// <summary>
        /// Each phase is clamped so that a scale never goes below 0 or above 1. At 60 fps one step
        /// is about 0.0167 × 16 ≈ 0.267, so decreaseCnt goes 1, 0.733, 0.467, 0.2, 0. After that,
        /// each frame puts the shrunk face off screen and the growing face on screen, and
        /// increaseCnt climbs to 1 in the same steps. One more frame then unblocks input and clears
        /// the flag.
        /// </summary>
        void FlipMechanics()
    	{

    		if (m_bShowAnimation && m_IncreaseScale != null && m_decreaseScale != null) {

    			if (decreaseCnt > 0) {
    				float newVal = Time.deltaTime * m_animSpeed;
    				if (decreaseCnt - newVal > 0) {
    					decreaseCnt -= Time.deltaTime * m_animSpeed;
    				} else {
    					decreaseCnt = 0;

    				}
    			} else {
    				decreaseCnt = 0;
    				m_decreaseScale.localPosition = m_offScreen;
    				m_IncreaseScale.localPosition = m_onScreen;

    				if (increaseCnt < 1) {
    					float newVal = Time.deltaTime * m_animSpeed;
    					if (increaseCnt + newVal < 1) {
    						increaseCnt += Time.deltaTime * m_animSpeed;
    					} else {
    						increaseCnt = 1f;
    					}
    				} else {
    					UIManager.instance.blockInput = false;
    					increaseCnt = 1f;
    					m_bShowAnimation = false;
    				}
    			}
    			// Both scales are written every frame, so the growing face stays at x scale 0
    			// during the shrink phase.
    			m_decreaseScale.localScale = new Vector3 (decreaseCnt, 1f, 1f);
    			m_IncreaseScale.localScale = new Vector3 (increaseCnt, 1f, 1f);
    		}
    	}

    	/// <summary>
    	/// Puts each bound card on its front face at full scale, the state FlipMechanics expects
    	/// when a flip begins.
    	/// </summary>
    	void ShowNormalSideOnStart()
    	{
    		for (int i = 0; i < mode_container.Length; i++) {
    			if (mode_container [i] == null)
    				continue;
    			flipSide [i].localPosition = m_offScreen;
    			normalSide[i].localPosition = m_onScreen;
    			flipSide[i].localScale = new Vector3 (1, 1, 1);
    			normalSide[i].localScale = new Vector3 (1, 1, 1);
    		}
    	}

    	/// <summary>
    	/// Picks the flip direction by a substring of the button name, so only names containing
    	/// "info_icon" or "close_btn" do anything.
    	/// </summary>
    	void OnClick(IUIObject obj)
    	{
            if(Debug.isDebugBuild == true)
            Debug.Log ("Clicked " + obj.name);

    		if (obj.name.Contains ("info_icon")) {
    			ShowFlippedSide (obj);
    		} else if (obj.name.Contains ("close_btn")) {
    			ShowNormalSide (obj);
    		}
        }

    /// <summary>
    /// Shows the time left until m_objDayEndTimer. Only the Hours, Minutes and Seconds parts are
    /// formatted, so 5 h 3 min 9 s shows "05H:03M:09S" and any whole days are left out. Once the
    /// time runs out, the daily challenge is reset and the milestone text refreshed.
    /// </summary>
    void LateUpdate ()
    {
        if (m_timer_text != null)
        {
            TimeSpan t = TimeSpan.Zero;
            t = DailyChallenge.Instance.m_objDayEndTimer.Subtract(Globals.GetDateTime());
            m_timer_text.Text = string.Format("{0:D2}H:{1:D2}M:{2:D2}S", t.Hours, t.Minutes, t.Seconds); 

            if (t <= TimeSpan.Zero)
            {
                DailyChallenge.Instance.ResetDailyChallenge();
                UpdateDCMilestoneInfo();
            }
        }
    }

    /// <summary>
    /// A one-time pass guarded by the "CheckForChallengesGrandReward" key. It looks for fights
    /// whose first three rewards all require winning the fight. When a fight has 1 or 2 of those
    /// rewards won (above 0, not 3), all three are marked won in prefs and in memory. A challenge
    /// that gained rewards this way and now has every reward won gets its grand reward at once. A
    /// single popup reports any grant.
    /// </summary>
    void UpdateChallengesAfterUpdate()
    {
        if(CustomPlayerPref.HasKey("CheckForChallengesGrandReward") == false)
        {
            bool bUpdated = false;

            System.Collections.Generic.List<ChCategory> lstChCategories = ChallengesInfo.Instance.GetChCategories();
            for (int i = 0; i < lstChCategories.Count; i++)
            {
                System.Collections.Generic.List<ChChallenge> lstChs = lstChCategories[i].GetAllChallenges();
                for (int j = 0; j < lstChs.Count; j++)
                {
                    bool bWellGiveReward = false;
                    System.Collections.Generic.List<ChFight> lstChFts = lstChs[j].GetAllFights();
                    for (int k = 0; k < lstChFts.Count; k++)
                    {
                        System.Collections.Generic.List<ChFight.RewardData> lstRws = lstChFts[k].GetAllRewards();
                        // Reads reward slots 0 to 2, so each fight needs at least three rewards.
                        if (lstRws[0].m_Cond == Ch_FtRw_Const.RW_WIN_FIGHT && lstRws[1].m_Cond == Ch_FtRw_Const.RW_WIN_FIGHT && lstRws[2].m_Cond == Ch_FtRw_Const.RW_WIN_FIGHT)
                        {
                            bool bUpdatePref = false;
                            int currentRw = ChPrefs.RewardsWonForFight(lstChs[j].m_Key, k);
                            if (currentRw > 0 && currentRw != 3)
                            {
                                bUpdatePref = true;
                                bWellGiveReward = true;
                            }

                            if (bUpdatePref)
                            {
                                ChPrefs.ModifyChFtRecord(lstChs[j].m_Key, k, true, true, true);
                                lstRws[0].m_Won = true;
                                lstRws[1].m_Won = true;
                                lstRws[2].m_Won = true;
                            }

                        }
                    }

                    if (bWellGiveReward && ChPrefs.HasPlayerWonAllRewardsFor(lstChs[j].m_Key))
                    {
                        GiveGrandRewardSilently(lstChs[j]);
                        bUpdated = true;
                    }
                }
            }

            // The key is set even when nothing changed, so the pass does not run again.
            CustomPlayerPref.SetInt("CheckForChallengesGrandReward", 1);
            if(bUpdated)
            {
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("grand_reward_txt"), GetValueText("ch_prev_prog_rwds_text"), (IUIObject callback) =>
                {
                    ClosePopUpMessage();
                });
            }

        }
    }
    
    /// <summary>
    /// Splits the grand reward string on '-' and acts on the first field. "C" adds coins and "G"
    /// adds cash, each with the amount in field 1. An element name adds that elemental currency.
    /// "P" adds body parts, "R" adds a bronze robot, and "T" adds transform tokens. Example:
    /// "C-500" adds 500 coins.
    /// </summary>
    void GiveGrandRewardSilently(ChChallenge ch)
    {
        string[] rwds = Globals.Split(ch.GetGrandReward(), '-', false);
        if (Globals.Equals(rwds[0], "C"))
        {
            SecureData.UserData.Instance.Balance.AddCoins(Globals.ConvertToInt(rwds[1]));
        }
        else if (Globals.Equals(rwds[0], "G"))
        {
            SecureData.UserData.Instance.Balance.AddCash(Globals.ConvertToInt(rwds[1]));
        }
        else if (Globals.Equals(rwds[0], "FIRE") || Globals.Equals(rwds[0], "DARKMATTER") || Globals.Equals(rwds[0], "ELECTRIC") || Globals.Equals(rwds[0], "ICE"))
        {
            eElement ele = (eElement)Enum.Parse(typeof(eElement), rwds[0].Trim().ToUpper());
            SecureData.UserData.Instance.Balance.AddElementalCurrency(ele, Globals.ConvertToInt(rwds[1]));
        }
        else if (Globals.Equals(rwds[0], "P"))
        {
            // Several parts are separated by '|'. Each entry is read as P-Type-Model-League and
            // added with no element.
            string[] allRewards = Globals.Split(ch.GetGrandReward(), '|', false);
            if (allRewards.Length > 1)
            {
                for (int i = 0; i < allRewards.Length; i++)
                {
                    string[] part = Globals.Split(allRewards[i], '-', false);//----<P-Type-Model-League-Element OR P-Type-Model-League>                           
                    eLeague eLg = (eLeague)Convert.ToInt32(part[3]);
                    eBodyPartType eType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), part[1].ToUpper());
                    COwnedPartsInfo.Instance.AddPartInOwnedList(part[2], (eBodyPartType)Enum.Parse(typeof(eBodyPartType), part[1].ToUpper()), eLg, eElement.NONE);
                }
            }
            else
            {
                eLeague eLg = (eLeague)Convert.ToInt32(rwds[3]);
                eElement ele = eElement.NONE;
                // A single part takes an element from a fifth field only when its league is
                // ELEMENTAL.
                if (rwds.Length == 5 && eLg == eLeague.ELEMENTAL)
                {
                    ele = (eElement)Convert.ToInt32(rwds[4]);
                }
                COwnedPartsInfo.Instance.AddPartInOwnedList(rwds[2], (eBodyPartType)Enum.Parse(typeof(eBodyPartType), rwds[1].ToUpper()), eLg, ele);
            }

            // Owned parts are written to prefs only for part rewards.
            COwnedPartsInfo.Instance.SaveDataToPrefs();
        }
        else if (Globals.Equals(rwds[0], "R"))
        {
            COwnedRobotsInfo.Instance.AddRobotInOwnedList(rwds[1].ToLower(), eLeague.BRONZE);
        }
        else if (Globals.Equals(rwds[0], "T"))
        {
            // Token layout is T-Item-SubItem-Qty: an existing card's quantity grows by Qty, and
            // otherwise a new card is created with the item fields lowercased.
            int validQty = Globals.ConvertToInt(rwds[3]);
            GachaCard card = GachaInventoryData.Instance.GetGachaCardInfo(eCardType.TransformToken, rwds[1], rwds[2]);
            if (card != null)
            {
                card.Qty = card.Qty + validQty;
                GachaInventoryData.Instance.UpdatePref(card);
            }
            else
            {
                card = new GachaCard();
                card.CardType = eCardType.TransformToken;
                card.Item = rwds[1].ToLower();
                card.SubItem = rwds[2].ToLower();
                card.Qty = validQty;
                GachaInventoryData.Instance.AddGachaCard(card);
            }
        }
    }
}
