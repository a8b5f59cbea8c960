/*
 * Drives the career screen where the player picks a mode and one of five tiers; the screen shows
 * progress, locks and fight slots for that pair, then hands a prepared fight to the prefight
 * screen. The chosen tier and mode are stored through CustomPlayerPref by SelectedTier and
 * SelectedMode, and every refresh method reads them back instead of caching them. Awake loads
 * per-tier mode data, Start finds the UI objects by name, and the tap callbacks are registered one
 * second later. ShowScreen then applies the tier adjustment, mode and tier views, lock overlay and
 * completed tags in that order. Taps end in UpdateFightData, which fills FightAnalysisData and the
 * global robots and opens "ByorPrefightScreen", while ShowTutorial limits the controls during the
 * tutorial.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;
using ZalreLia.Utilities;

public class CareerScreen : PopupMessageScreen,IScreen
{
    /// <summary>
    /// Tutorial step read by ShowTutorial; it starts at first entry and is replaced in ShowScreen
    /// from the global tutorial state whenever the tutorial flag is on.
    /// </summary>
    private eMODESEL_TUTORIALSTATES eModeSel_InternalTutStates = eMODESEL_TUTORIALSTATES.MODESEL_FIRST_ENTRY;

    /// <summary>
    /// Static, so the controller found in GetAllHandler is shared by every instance and is looked
    /// up only while it is still null.
    /// </summary>
    public static MainController m_objMainControllerHandle;
    
    /// <summary>
    /// Tier index kept under Key_SelTier; it reads 0 when nothing has been stored yet. This class
    /// treats indexes 0 to 4 as tier buttons 1 to 5, as UpdateSelectedTier and the region text key
    /// show.
    /// </summary>
    public int SelectedTier
    {
        get
        {
            int aInt = 0;
            if (CustomPlayerPref.HasKey(Key_SelTier))
            {
                aInt = CustomPlayerPref.GetInt(Key_SelTier);
            }
            return aInt;
        }
        set
        {
            CustomPlayerPref.SetInt(Key_SelTier, value, true);
        }
    }

    /// <summary>
    /// Mode kept as its integer value under Key_SelMode; it reads FREESPARRING when nothing has
    /// been stored, so a first launch opens the free sparring section.
    /// </summary>
    public eGameModes SelectedMode
    {
        get
        {
            int aInt = (int)eGameModes.FREESPARRING;
            if (CustomPlayerPref.HasKey(Key_SelMode))
            {
                aInt = CustomPlayerPref.GetInt(Key_SelMode);
            }
            return (eGameModes)aInt;
        }
        set
        {
            CustomPlayerPref.SetInt(Key_SelMode, (int)value, true);
        }
    }
    /// <summary>
    /// Keys read by the two properties above; instance field initializers run before any property
    /// access, so the properties may be declared first.
    /// </summary>
    private string Key_SelTier = "PlayerSelectedTier";
    private string Key_SelMode = "PlayerSelectedMode";

    /// <summary>
    /// A tier is locked when it lies beyond either the tier the tournament has progressed to or the
    /// unlocked tier. Example: CurrentProgressedTier 2 and UnLockedTier 3 lock indexes 3 and 4,
    /// while tiers 0 to 2 stay open.
    /// </summary>
    private bool m_bIsTierLocked
    {
        get
        {
            bool bLock=false;
            if(SelectedTier>Tournament.Instance.CurrentProgressedTier)
                bLock=true;
            else if(SelectedTier>Tournament.Instance.UnLockedTier)
                bLock=true;
            return bLock;
        }
    }


    #region assetbundle_preafb

    /// <summary>
    /// Lock images sit beside the tournament and earn radio buttons, under the same parent;
    /// ShowTutorial and HideTutorial toggle them.
    /// </summary>
    private Transform m_transTournamentLock;
    private Transform m_transEarnLock;
    //------------------------------------------ Mode selection ---------------
    private UIRadioBtn m_btnFreeSparring;

    //-------------------------------------------------- Tournament Mode handle 
    private UIRadioBtn m_btnTournament;
   
    // sub_container
    private UIRadioBtn m_btnTier1;
    private UIRadioBtn m_btnTier2;
    private UIRadioBtn m_btnTier3;
    private UIRadioBtn m_btnTier4;
    private UIRadioBtn m_btnTier5;

    /// <summary>
    /// Completion badges, each a child named "tier_completed" of its tier button, switched by
    /// SetCompletedTierTag.
    /// </summary>
    private UIButton m_btnTier1Completed;
    private UIButton m_btnTier2Completed;
    private UIButton m_btnTier3Completed;
    private UIButton m_btnTier4Completed;
    private UIButton m_btnTier5Completed;

    /// <summary>
    /// The earn radio button sets the mode to LADDER in CallBackModeSelected, so earn and ladder
    /// name the same mode on this screen.
    /// </summary>
    private UIRadioBtn m_btnEarn;
    /// <summary>
    /// Progress bars for tournament and ladder, filled with fractions from 0 to 1 by
    /// UpdateModeProgression.
    /// </summary>
    private UIProgressBar m_barTournament;
    private UIProgressBar m_barEarn;

    //------------------------------------ Free sparring mode handle
    private UIButton m_btnPractice;
    private UIButton m_btnRookie;
    private UIButton m_btnAmatuer;
    private UIButton m_btnPro;

    /// <summary>
    /// Markers for the current fight; the refresh methods reparent them onto the current slot, and
    /// tapping them starts the fight through CallbackFightSelected.
    /// </summary>
    private UIButton m_btnTournamentFightSymbol;
    private UIButton m_btnEarnFightSymbol;

    private SpriteText m_selected_region_name;

    /// <summary>
    /// UpdateSelectedMode keeps just one of these three sections active at a time.
    /// </summary>
    private Transform m_transFreeSparring;
    private Transform m_transTournament;
    private Transform m_transEarn;

    /// <summary>
    /// Holds one container per ladder fight, named "fight_0", "fight_1" and so on, which
    /// RefreshLadderScrollList creates once and afterwards finds by name.
    /// </summary>
    private UIScrollList m_scrollLadderFights;

    //-------------------------------------- Locked Tier
    private Transform m_transLockedSection;
    private SpriteText m_txtLockedTier;



    #endregion
    //----------------------- Mode progression/selection
    
    private FreeSparring[] m_arrFreeSparringData;


    /// <summary>
    /// One trimmed robot name per tier, chosen by InitTierRobotListsForFreeSparringMode and passed
    /// to FreeSparring.GetOpponentRobot when a free sparring fight is prepared.
    /// </summary>
    private List<string>   m_arrFSRobotPerTier;
    /// <summary>
    /// Per-tier robot names left after undefeated champions and bosses are filtered out; they feed
    /// the choice stored in m_arrFSRobotPerTier.
    /// </summary>
    private List<string>[] m_arrRobotListPerTier;
    /// <summary>
    /// Static, so the last difficulty picked persists across instances, and a tap that matches no
    /// difficulty button reuses it.
    /// </summary>
    public static eFreeSparringDifficulty eSelDifficulty;

    /// <summary>
    /// Static fields, so one value is shared by every instance of this screen.
    /// </summary>
    public static int TournamentCurrFightLossCount = 0;
    public static bool bisShowUpgradeWarningPopup=false;

    public static int WARNING_LOSSFIGHT_COUNT =3;

    /// <summary>
    /// Channels are divided by 255 to turn 0–255 values into the 0–1 range Unity's Color takes; the
    /// completed colour goes on finished or current fight borders and the locked colour on fights
    /// not yet reached.
    /// </summary>
    Color m_clrCompleted = new Color(215.0f / 255.0f, 188.0f / 255.0f, 73.0f / 255.0f);
    Color m_clrLocked    = new Color(113.0f / 255.0f, 109.0f / 255.0f, 195.0f / 255.0f);

    /// <summary>
    /// Label colours applied when a mode radio button is turned on or off.
    /// </summary>
    Color m_clrDeactiveTxt = new Color(252.0f/255.0f, 189.0f/255.0f, 73.0f/255.0f);
    Color m_clrActiveTxt   = new Color(252.0f/255.0f, 189.0f/255.0f, 73.0f/255.0f);

    #region TUTORIAL_handles

    /// <summary>
    /// Tutorial objects; the arrows point at the rookie and earn buttons, and the overlay's taps go
    /// to CallbackTutOverlayClicked.
    /// </summary>
    private Transform m_transTutSection;

    private Transform m_transEarnArrow;
    private Transform m_transRookieArrow;
    private UIButton m_btnTutOverlay;
    private SpriteText m_txtTutText;

    #endregion

    #region GameFlow Methods

    /// <summary>
    /// Handles are found at once, but Invoke registers the callbacks one second later, so taps
    /// during that first second reach no callback.
    /// </summary>
    void Start()
    {
        base.Start();
        GetAllHandler();

        Invoke("InitScreen", 1);
    }

    /// <summary>
    /// Awake runs before Start, so the mode data exists before any handle lookup or callback
    /// registration.
    /// </summary>
    void Awake()
    {
        LoadModeData();
    }

    /// <summary>
    /// Finds every UI object by child name under m_CT, m_CM and m_CB, so the prefab must carry
    /// these names exactly. Lookups made under another handle's transform, such as the lock images
    /// and progress bars under each radio button's parent, need that handle to be found earlier in
    /// this method.
    /// </summary>
    public void GetAllHandler()
    { 
        if (m_objMainControllerHandle == null)
        {
			// Found by the GameObject name "MainUIController".
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
        }
        //--------------------------------------------- Mode selection -----------------------------------------
        m_btnFreeSparring= Utility.FindTransform(m_CT, "freesparring_sel").GetComponent<UIRadioBtn>();
        m_btnTournament = Utility.FindTransform(m_CT, "tournament_sel").GetComponent<UIRadioBtn >();
        m_btnEarn       = Utility.FindTransform(m_CT, "earn_sel").GetComponent<UIRadioBtn>();
        
        m_transTournamentLock = Utility.FindTransform(m_btnTournament.transform.parent, "lock_img");
        m_transEarnLock =Utility.FindTransform(m_btnEarn.transform.parent,"lock_img");


        m_barTournament = Utility.FindTransform(m_btnTournament.transform.parent, "progressbar").GetComponent<UIProgressBar>();
        m_barEarn = Utility.FindTransform(m_btnEarn.transform.parent, "progressbar").GetComponent<UIProgressBar>();


        //Mode sections handle
        m_transFreeSparring=Utility.FindTransform(m_CM,"freesparring_section");
        m_transTournament = Utility.FindTransform(m_CM, "tournament_section");
        m_transEarn=Utility.FindTransform(m_CM,"earn_section");
        //selected region
        m_selected_region_name = Utility.FindTransform(m_CM, "selected_region_name").GetComponent<SpriteText>();
        // On devices flagged IsIPhoneX the region label is moved to a fixed x position while its y
        // stays as it was.
        if (Globals.IsIPhoneX)
        {
            m_selected_region_name.transform.localPosition = new Vector3(-19.8f, m_selected_region_name.transform.localPosition.y);
        }
        //dynamic symbol
        m_btnTournamentFightSymbol = Utility.FindTransform(m_transTournament, "tourna_fight_symbol").GetComponent<UIButton>();
        m_btnEarnFightSymbol = Utility.FindTransform(m_transEarn, "earn_fight_symbol").GetComponent<UIButton>();
        

        m_btnPractice = Utility.FindTransform(m_transFreeSparring, "practice_btn").GetComponent<UIButton>();
        m_btnRookie   = Utility.FindTransform(m_transFreeSparring, "rookie_btn").GetComponent<UIButton>();
        m_btnAmatuer  = Utility.FindTransform(m_transFreeSparring, "amatuer_btn").GetComponent<UIButton>();
        m_btnPro      = Utility.FindTransform(m_transFreeSparring, "pro_btn").GetComponent<UIButton>();

        //-------------------------------------------------------- Locked Section--------	
        m_transLockedSection = Utility.FindTransform(m_CM, "locked_section");
        m_txtLockedTier = Utility.FindTransform(m_transLockedSection, "locked_desc_text").GetComponent<SpriteText>();
        
        //----------------------------------- Earn mode ---------
        m_scrollLadderFights = Utility.FindTransform(m_transEarn, "fights_scroll").GetComponent<UIScrollList>();
        //patch for 18:7 devices
        if (Globals.IsIPhoneX)
        {
            m_scrollLadderFights.gameObject.transform.localPosition = new Vector3(1.0f, m_scrollLadderFights.gameObject.transform.localPosition.y);
            m_scrollLadderFights.viewableArea = new Vector2(40.0f, m_scrollLadderFights.viewableArea.y);
        }

        //Tutorial

        m_transTutSection    = Utility.FindTransform( m_CM, "tutorial_section");

        m_transEarnArrow     = Utility.FindTransform( m_CT, "earn_arrow");
        m_transRookieArrow   = Utility.FindTransform( m_transFreeSparring, "rookie_arrow");
        m_btnTutOverlay      = Utility.FindTransform( m_transTutSection, "overlay").GetComponent<UIButton>();
        m_txtTutText         = Utility.FindTransform( m_transTutSection, "tut_narrator_text").GetComponent<SpriteText>();

        
        // Tier buttons 1 to 5 map to SelectedTier indexes 0 to 4 in CallBackTierBtnClicked and
        // UpdateSelectedTier.
        m_btnTier1 = Utility.FindTransform(m_CB, "tier1_btn").GetComponent<UIRadioBtn>();
        m_btnTier2 = Utility.FindTransform(m_CB, "tier2_btn").GetComponent<UIRadioBtn>();
        m_btnTier3 = Utility.FindTransform(m_CB, "tier3_btn").GetComponent<UIRadioBtn>();
        m_btnTier4 = Utility.FindTransform(m_CB, "tier4_btn").GetComponent<UIRadioBtn>();
        m_btnTier5 = Utility.FindTransform(m_CB, "tier5_btn").GetComponent<UIRadioBtn>();

        m_btnTier1Completed = Utility.FindTransform(m_btnTier1.transform, "tier_completed").GetComponent<UIButton>();
        m_btnTier2Completed = Utility.FindTransform(m_btnTier2.transform, "tier_completed").GetComponent<UIButton>();
        m_btnTier3Completed = Utility.FindTransform(m_btnTier3.transform, "tier_completed").GetComponent<UIButton>();
        m_btnTier4Completed = Utility.FindTransform(m_btnTier4.transform, "tier_completed").GetComponent<UIButton>();
        m_btnTier5Completed = Utility.FindTransform(m_btnTier5.transform, "tier_completed").GetComponent<UIButton>();
    }

    /// <summary>
    /// Runs through Invoke one second after Start; until then none of these delegates are set.
    /// Mode, difficulty, tier and fight buttons each share one callback per group, which tells the
    /// buttons apart by GameObject name.
    /// </summary>
    public void InitScreen()
    {
        m_btnFreeSparring.SetValueChangedDelegate(CallBackModeSelected);
        m_btnTournament.SetValueChangedDelegate(CallBackModeSelected);
        m_btnEarn.SetValueChangedDelegate(CallBackModeSelected);


        m_btnPractice.SetValueChangedDelegate(CallBackFSDifficultySelected);
        m_btnRookie.SetValueChangedDelegate(CallBackFSDifficultySelected);
        m_btnAmatuer.SetValueChangedDelegate(CallBackFSDifficultySelected);
        m_btnPro.SetValueChangedDelegate(CallBackFSDifficultySelected);

        m_btnTier1.SetValueChangedDelegate(CallBackTierBtnClicked);
        m_btnTier2.SetValueChangedDelegate(CallBackTierBtnClicked);
        m_btnTier3.SetValueChangedDelegate(CallBackTierBtnClicked);
        m_btnTier4.SetValueChangedDelegate(CallBackTierBtnClicked);
        m_btnTier5.SetValueChangedDelegate(CallBackTierBtnClicked);

        m_btnTutOverlay.SetValueChangedDelegate(CallbackTutOverlayClicked);

        m_btnTournamentFightSymbol.SetValueChangedDelegate(CallbackFightSelected);
        m_btnEarnFightSymbol.SetValueChangedDelegate(CallbackFightSelected);

        // The earn lock image carries its own UIButton, so a tap on it opens the earn-mode-locked
        // popup.
        m_transEarnLock.GetComponent<UIButton>().SetValueChangedDelegate(CallbackEarnModeLocked);
    }

    #endregion

    #region IScreen_implement METHODS

    /// <summary>
    /// index and subIndex are not used. Order matters: AlgoForTierAndMode may move SelectedTier,
    /// and the mode view, tier radio, lock overlay and completion tags that follow must all read
    /// the adjusted tier.
    /// </summary>
    public void ShowScreen(int index, int subIndex)
    {        
        transform.gameObject.SetActive(true);
        AlgoForTierAndMode();
        UpdateScreen();
        UpdateSelectedTier();
        SetLockedTierScreen(m_bIsTierLocked);
        SetCompletedTierTag();
        
        // Camera swipe control is stopped while this screen is shown.
        if (m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)
        {
			m_objMainControllerHandle.m_objCamController.StopSwipeController();
        }
		//**********************Tutorial start ***********
        if (Globals.BYORTutorialModeActive)
        {
			// The internal step must be refreshed before ShowTutorial, which switches on it.
			eModeSel_InternalTutStates = GetInternalTutState();
			ShowTutorial();
        }
        else
        {
            HideTutorial();
        }
		//********************Tutorial ends *************
    }

    public void HideScreen()
    {
        transform.gameObject.SetActive(false);

    }

    /// <summary>
    /// The mode section is refreshed before the progress bars; both read SelectedTier and
    /// SelectedMode from the prefs each time.
    /// </summary>
    public void UpdateScreen()
    {
        UpdateSelectedMode();
        UpdateModeProgression();
 


    }

    public void ShowPanel(string strPanelName)
    {
    }

    public void HidePanel()
    {
 
    }

    /// <summary>
    /// Name of the screen the back action returns to.
    /// </summary>
    public string GetBackScreenName()
    {
        return "mode_selection_screen";
    }

    public int GetIndex()
    {
        return -1;
    }

    public int GetSubIndex()
    {
        return -1;
    }

  
    #endregion

    #region mode init/update

//============================================= Local Methods ================
    private void LoadModeData()
    {

      // The tier count comes from the robot name data, so the free sparring array holds one entry
      // per reported tier; LadderHandler is initialised here, before any refresh reads
      // m_arrLadderData.
      int aTierCount=RobotsNameInfoInAllTiers.Instance.GetTierCount();
      LadderHandler.Instance.Init();

      m_arrFreeSparringData = new FreeSparring[aTierCount];
      // Each FreeSparring is built with its own tier index.
      for (int aCount = 0; aCount < aTierCount; ++aCount)
      {
          m_arrFreeSparringData[aCount] = new FreeSparring(aCount);
      }
      // Must run after the array above is filled, because it reads each tier's free sparring robot
      // list.
      InitTierRobotListsForFreeSparringMode();
    }

    /// <summary>
    /// For each tier, filters the free sparring robot list, then picks the first robot that is
    /// neither the player's robot nor the tournament opponent. Example: a filtered list "a", "b",
    /// "c" with the player on "a" picks "b". If every entry matches one of the two, the loop ends
    /// at Count and index 0 is taken instead, which needs the filtered list to hold at least one
    /// name.
    /// </summary>
    private void InitTierRobotListsForFreeSparringMode()
    {
        int aTierCount = RobotsNameInfoInAllTiers.Instance.GetTierCount();
        m_arrRobotListPerTier = new List<string>[aTierCount];
        m_arrFSRobotPerTier = new List<string>();

        for (int i = 0; i < aTierCount; i++ )
        {
            m_arrRobotListPerTier[i] = new List<string>();
            m_arrRobotListPerTier[i].Clear();
            List<string> tTierRobotList = m_arrFreeSparringData[i].GetFreesparringRobotlist();
            for (int j = 0; j < tTierRobotList.Count; j++)
            {
                // Champion robots stay out of the pool until the player has beaten them in this
                // tier.
                if (RobotsNameInfoInAllTiers.instance.IsChampionRobot(tTierRobotList[j]) &&
                  !Tournament.Instance.HasPlayerDefeatedIt(i, tTierRobotList[j]))
                {
                    continue;
                }

                // The boss name is lowered before the compare, so it matches only list entries
                // stored in lower case; a matching boss is skipped until defeated.
                string lTemp = RobotsNameInfoInAllTiers.instance.GetBossName(i).ToLower();
                if (lTemp == tTierRobotList[j] &&
                  !Tournament.Instance.HasPlayerDefeatedIt(i, tTierRobotList[j]))
                {
                    continue;
                }

                m_arrRobotListPerTier[i].Add(tTierRobotList[j]);
            }

            int lRobotSelctionIndex = 0;
            // The same tournament opponent is left out in every tier.
            string aOpponentRobot = Tournament.Instance.GetOpponentRobot().RobotName;
            for (lRobotSelctionIndex = 0; lRobotSelctionIndex < m_arrRobotListPerTier[i].Count; lRobotSelctionIndex++)
            {
                string lTemp1 = m_arrRobotListPerTier[i][lRobotSelctionIndex];
                // Entries are trimmed before the compare and again before storing, and the
                // player's robot name is trimmed too, so stray spaces do not defeat the match.
                lTemp1 = lTemp1.Trim();

                if (lTemp1.Equals(SecureData.UserData.Instance.PlayerRobotName.Trim()) ||
                  lTemp1.Equals(aOpponentRobot))
                {
                    continue;
                }
                break;
            }
            if (lRobotSelctionIndex == m_arrRobotListPerTier[i].Count)
            {
                lRobotSelctionIndex = 0;
            }
            string lTemp2 = m_arrRobotListPerTier[i][lRobotSelctionIndex];
            lTemp2 = lTemp2.Trim();
            m_arrFSRobotPerTier.Add(lTemp2);
        }
    }

    /// <summary>
    /// Keeps tournament mode on the tier being played: when the tournament is unfinished and the
    /// chosen tier is at or below CurrentProgressedTier, the tier moves to CurrentProgressedTier.
    /// Example: progressed tier 2 with tier 0 selected becomes 2, while tier 3 selected stays and
    /// shows the lock overlay instead.
    /// </summary>
    private void AlgoForTierAndMode()
    {
        if (!Tournament.Instance.IsAllTournamentFightComplete &&
            SelectedTier <= Tournament.Instance.CurrentProgressedTier &&
            SelectedMode == eGameModes.TOURNAMENT)
        {

            SelectedTier = Tournament.Instance.CurrentProgressedTier;

        }
    }

    /// <summary>
    /// Fills both bars as fractions and writes them as whole percentages; the cast to int
    /// truncates, so one third shows as "33%".
    /// </summary>
    private void UpdateModeProgression()
    {
        if (Tournament.Instance.IsAllTournamentFightComplete)
        {
            m_barTournament.Value = 1;
        }
        else
        {
            // Tiers before the progressed tier show a full bar.
            if(SelectedTier<Tournament.Instance.CurrentProgressedTier)
            {
              m_barTournament.Value=1;
            }
            else
            {
                //fill the bar in accordance with progression
                m_barTournament.Value = Tournament.Instance.SelectedTournamentFight * (1.0f / Tournament.Instance.GetTotalFights(SelectedTier));
            }
        }
        // Example for the progressed tier: fight index 2 of 5 fights gives 2 × 0.2 = 0.4, shown as
        // "40%"; the index is 0-based, so the first fight shows "0%".
        m_barTournament.Text = ((int)(m_barTournament.Value * 100.0f)) + "%";

        // Ladder progress is (fight number − 1) / max fights because GetLadderFightNo is 1-based;
        // fight 3 of 10 gives 0.2, "20%", and a completed ladder is forced to 1.
        m_barEarn.Value = Ladder.IsLadderCompleted(SelectedTier) ? 1 :((LadderHandler.Instance.m_arrLadderData[SelectedTier].GetLadderFightNo()-1) * (1.0f / LadderHandler.Instance.m_arrLadderData[SelectedTier].GetMaxLadderFights()));
        m_barEarn.Text = ((int)(m_barEarn.Value * 100.0f)) + "%";
    }

    /// <summary>
    /// Turns on the radio button for the stored mode and activates only its section; the tournament
    /// and ladder sections are then rebuilt from current progress. A mode outside the three cases
    /// changes no section.
    /// </summary>
    private void UpdateSelectedMode()
    {
      
        switch (SelectedMode)
        {
            case eGameModes.FREESPARRING:

                m_btnFreeSparring.Value=true;
                m_transFreeSparring.gameObject.SetActive(true);
                m_transTournament.gameObject.SetActive(false);
                m_transEarn.gameObject.SetActive(false);                      

                break;

            case eGameModes.TOURNAMENT:
                m_btnTournament.Value = true;
                m_transFreeSparring.gameObject.SetActive(false);
                m_transTournament.gameObject.SetActive(true);
                m_transEarn.gameObject.SetActive(false);
                RefreshTournamentSection();
                break;

          case eGameModes.LADDER:
                m_btnEarn.Value = true;
                m_transFreeSparring.gameObject.SetActive(false);
                m_transTournament.gameObject.SetActive(false);
                m_transEarn.gameObject.SetActive(true);
                RefreshLadderScrollList();
             break;
        }

        //region name
        m_selected_region_name.Text = GetValueText("region_name_text_" + (SelectedTier +1) );  
    }

    /// <summary>
    /// Sets the radio button for tier indexes 0 to 4; any other value leaves all five buttons as
    /// they were.
    /// </summary>
    private void UpdateSelectedTier()
    {
        switch(SelectedTier)
        {
            case 0: m_btnTier1.Value = true;
                break;
            case 1: m_btnTier2.Value = true;
                break;
            case 2: m_btnTier3.Value = true;
                break;
            case 3: m_btnTier4.Value = true;
                break;
            case 4: m_btnTier5.Value = true;
                break;
        }
    }

    /// <summary>
    /// Draws the tournament slots "fight_0" onward under the tournament section, one per
    /// GetTotalFights for the tier. A tier before the progressed one, or a finished tournament,
    /// shows every slot completed; otherwise each slot is compared with PlayerProgressionFightIndex
    /// to show it completed, locked or current.
    /// </summary>
    private void RefreshTournamentSection()
    {
        #region case1: complete tournament fights
        if (SelectedTier < Tournament.Instance.CurrentProgressedTier || Tournament.Instance.IsAllTournamentFightComplete)
        {
            for (int aFightNoCount = 0; aFightNoCount < Tournament.Instance.GetTotalFights(SelectedTier); ++aFightNoCount)
            {
                Transform fightNo     = Utility.FindTransform(m_transTournament, "fight_" + aFightNoCount);
                Transform fightnoGlow = Utility.FindTransform(fightNo, "glow");
                UIButton  fightBorder = Utility.FindTransform(fightNo, "border").GetComponent<UIButton>();
               
                if (aFightNoCount == 0) //0th fight is current, donot perform animation
                {
                    Utility.HideTransform(fightBorder.transform,-50.0f);
                }
                Utility.HideTransform(Utility.FindTransform(fightNo,"locked"),-50.0f);
                Utility.HideTransform(fightnoGlow,-50.0f);

                // Glow tweens are turned off on completed slots so that only the current slot
                // animates.
                fightnoGlow.GetComponent<TweenAlpha>().enabled = false;
                fightnoGlow.GetComponent<TweenScale>().enabled = false;
                Utility.UnhideTransform(Utility.FindTransform(fightNo, "completed"), -0.5f);
                fightBorder.SetColor(m_clrCompleted);

                //at end 
                if(aFightNoCount==4)
                {
                    // Slot index 4 holds the boss; its toggle state is set to the tier index so
                    // each tier shows its own boss, and its collider is turned off because a
                    // finished tier has no fight to start.
                    UIStateToggleBtn lbossToggleBtn=Utility.FindTransform(fightNo, "boss").GetComponent<UIStateToggleBtn>();
                    lbossToggleBtn.SetToggleState(SelectedTier, true);
                    fightNo.GetComponent<BoxCollider>().enabled = false;
                }


                Utility.FindTransform(fightNo, "fight_no").GetComponent<SpriteText>().Text = GetValueText("fight_text") + " " + (aFightNoCount + 1);
            }
            // No slot is current, so the fight symbol is hidden.
            m_btnTournamentFightSymbol.gameObject.SetActive(false);
        }
        #endregion
        #region case2: incomplete tournament fights

        else
        {
            for (int aFightNoCount = 0; aFightNoCount < Tournament.Instance.GetTotalFights(SelectedTier); ++aFightNoCount)
            {
                Transform fightNo = Utility.FindTransform(m_transTournament, "fight_" + aFightNoCount);
                Transform fightnoGlow = Utility.FindTransform(fightNo, "glow");
                UIButton fightBorder = Utility.FindTransform(fightNo, "border").GetComponent<UIButton>();

                if (aFightNoCount == 0) //0th fight is current
                {
                    Utility.HideTransform(fightBorder.transform, -50.0f);
                }
                //+++ animations plus logic
                if (aFightNoCount < Tournament.Instance.PlayerProgressionFightIndex)
                {
                    // Slots before the progression index are completed.
                    Utility.HideTransform(Utility.FindTransform(fightNo, "locked"), -50.0f);
                    Utility.HideTransform(fightnoGlow, -50.0f);
                    
                    fightnoGlow.GetComponent<TweenAlpha>().enabled=false;
                    fightnoGlow.GetComponent<TweenScale>().enabled=false;
                    Utility.UnhideTransform(Utility.FindTransform(fightNo, "completed"), -0.5f);
                    fightBorder.SetColor(m_clrCompleted);
                }
                else if (aFightNoCount > Tournament.Instance.PlayerProgressionFightIndex)
                {
                    // Slots after the progression index are locked.
                    Utility.HideTransform(Utility.FindTransform(fightNo, "completed"), -50.0f);
                    Utility.HideTransform(fightnoGlow,-50.0f);
                    
                    fightnoGlow.GetComponent<TweenAlpha>().enabled=false;
                    fightnoGlow.GetComponent<TweenScale>().enabled=false;
                    Utility.UnhideTransform(Utility.FindTransform(fightNo, "locked"), -0.5f);
                    fightBorder.SetColor(m_clrLocked);
                }
                else
                {
                    // The slot at the progression index is current: its glow animates and the
                    // shared fight symbol is moved onto it at local z -1, in front of the slot.
                    Utility.HideTransform(Utility.FindTransform(fightNo, "completed"), -50.0f);
                    Utility.HideTransform(Utility.FindTransform(fightNo, "locked"), -50.0f);
                    Utility.UnhideTransform(fightnoGlow,-1.0f);

                    fightnoGlow.GetComponent<TweenAlpha>().enabled = true;
                    fightnoGlow.GetComponent<TweenScale>().enabled = true;
                    m_btnTournamentFightSymbol.gameObject.SetActive(true);
                    m_btnTournamentFightSymbol.transform.SetParent(fightNo);
                    m_btnTournamentFightSymbol.transform.localPosition = new Vector3(0, 0, -1.0f);
                    fightBorder.SetColor(m_clrCompleted);
                }
                
                //at end, initialize boss mech and bossstoggle btn
                if (aFightNoCount == 4)
                {
                    // When the boss slot is current, the slot itself becomes the tap target: its
                    // own button gets CallbackFightSelected and its collider is enabled, while the
                    // fight symbol that the current-slot branch just moved onto it is hidden
                    // again.
                    UIStateToggleBtn lbossToggleBtn = Utility.FindTransform(fightNo, "boss").GetComponent<UIStateToggleBtn>();
                    lbossToggleBtn.SetToggleState(SelectedTier, true);
                    if (Tournament.Instance.PlayerProgressionFightIndex == 4)
                    {
                        fightNo.GetComponent<UIButton>().SetValueChangedDelegate(CallbackFightSelected);
                        m_btnTournamentFightSymbol.gameObject.SetActive(false);
                        fightNo.GetComponent<BoxCollider>().enabled = true;
                    }
                }

                // Labels show "fight_text" followed by the 1-based number, so index 0 reads as
                // fight 1.
                Utility.FindTransform(fightNo, "fight_no").GetComponent<SpriteText>().Text = GetValueText("fight_text") + " " + (aFightNoCount + 1);
            }
        }
        #endregion

    }

    /// <summary>
    /// Builds the ladder list once, then marks each ladder slot completed, locked or current from
    /// the ladder fight number for SelectedTier.
    /// </summary>
    private void RefreshLadderScrollList()
    {
        //compute no of fights per tier
        if (m_scrollLadderFights != null && m_scrollLadderFights.Count == 0)
        {
            // Items are added only while the list is empty, so the slot count comes from the max
            // ladder fights of the tier selected at the first build. The template loaded from
            // "menuprefabs/Career/fight_container" is instantiated once and copied per fight.
            GameObject aLadderFightContainerTemplate = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/Career/fight_container", null, typeof(GameObject)));
                

            for (int aFightCount = 0; aFightCount < LadderHandler.Instance.m_arrLadderData[SelectedTier].GetMaxLadderFights(); ++aFightCount)
            {
                
                GameObject lFightNoContainer = Utility.CopyGameobject(aLadderFightContainerTemplate);
                lFightNoContainer.name = "fight_"+aFightCount;
                Utility.FindTransform(lFightNoContainer.transform,"fight_no").GetComponent<SpriteText>().Text=GetValueText("fight_text")+" "+(aFightCount +1);
                
                m_scrollLadderFights.AddItem(lFightNoContainer);
                
            }
            // Items are repositioned after all are added, and the list scrolls to the first one.
            m_scrollLadderFights.RepositionItems();
            m_scrollLadderFights.ScrollToItem(0,0.1f);

        }
        if (Ladder.IsLadderCompleted(SelectedTier))
        {
            for (int aFightCount = 0; aFightCount < LadderHandler.Instance.m_arrLadderData[SelectedTier].GetMaxLadderFights(); ++aFightCount)
            {
                Transform fightNo = Utility.FindTransform(m_scrollLadderFights.transform, "fight_" + aFightCount);
                Transform fightnoGlow = Utility.FindTransform(fightNo, "glow");
                UIButton fightBorder = Utility.FindTransform(fightNo, "border").GetComponent<UIButton>();

                if (aFightCount == 0) //0th fight is current, donot perform animation
                {
                    Utility.HideTransform(fightBorder.transform, -50.0f);
                }
                Utility.HideTransform(Utility.FindTransform(fightNo, "locked"), -50.0f);
                Utility.HideTransform(fightnoGlow, -50.0f);

                fightnoGlow.GetComponent<TweenAlpha>().enabled=false;
                fightnoGlow.GetComponent<TweenScale>().enabled=false;
                Utility.UnhideTransform(Utility.FindTransform(fightNo, "completed"), -0.5f);
                fightBorder.SetColor(m_clrCompleted);

                
            }
            // A finished ladder has no current fight, so the earn symbol is hidden.
            Utility.HideTransform(m_btnEarnFightSymbol.transform,-50.0f);
        }
        else
        {
           
            // Slot to scroll to; it stays 0 if no slot is current.
            int aCurrentLadderFightIndex = 0;
            for (int aFightCount = 0; aFightCount < LadderHandler.Instance.m_arrLadderData[SelectedTier].GetMaxLadderFights(); ++aFightCount)
            {
                
                Transform fightNo = Utility.FindTransform(m_scrollLadderFights.transform, "fight_" + aFightCount);
                Transform fightnoGlow = Utility.FindTransform(fightNo, "glow");
                UIButton fightBorder = Utility.FindTransform(fightNo, "border").GetComponent<UIButton>();
               
                if (aFightCount == 0) //0th fight is current
                {
                    Utility.HideTransform(fightBorder.transform, -50.0f);
                }
                // Every glow is reset to 0.75 scale before its state is chosen.
                fightnoGlow.localScale = new Vector3(0.75f, 0.75f, 1.0f);
                // GetLadderFightNo is 1-based, so fight number 3 makes slots 0 and 1 completed,
                // slot 2 current and the rest locked.
                if (aFightCount < LadderHandler.Instance.m_arrLadderData[SelectedTier].GetLadderFightNo()-1)
                {
                    Utility.HideTransform(Utility.FindTransform(fightNo, "locked"), -50.0f);
                    Utility.HideTransform(fightnoGlow, -50.0f);

                    fightnoGlow.GetComponent<TweenAlpha>().enabled=false;
                    fightnoGlow.GetComponent<TweenScale>().enabled=false;
                    Utility.UnhideTransform(Utility.FindTransform(fightNo, "completed"), -0.5f);
                    fightBorder.SetColor(m_clrCompleted);
                }
                else if (aFightCount > LadderHandler.Instance.m_arrLadderData[SelectedTier].GetLadderFightNo()-1)
                {
                    Utility.HideTransform(Utility.FindTransform(fightNo, "completed"), -50.0f);
                    Utility.HideTransform(fightnoGlow, -50.0f);

                    fightnoGlow.GetComponent<TweenAlpha>().enabled=false;
                    fightnoGlow.GetComponent<TweenScale>().enabled=false;
                    Utility.UnhideTransform(Utility.FindTransform(fightNo, "locked"), -0.5f);
                    fightBorder.SetColor(m_clrLocked);
                }
                else
                {
                    Utility.HideTransform(Utility.FindTransform(fightNo, "completed"), -50.0f);
                    Utility.HideTransform(Utility.FindTransform(fightNo, "locked"), -50.0f);
                    Utility.UnhideTransform(fightnoGlow,-0.5f);

                    fightnoGlow.GetComponent<TweenAlpha>().enabled=true;
                    fightnoGlow.GetComponent<TweenScale>().enabled=true;
                    fightBorder.SetColor(m_clrCompleted);
                    // Kept so the list scrolls the current fight into view after repositioning.
                    aCurrentLadderFightIndex = aFightCount;
                    Utility.UnhideTransform(m_btnEarnFightSymbol.transform, -1.0f);
                    m_btnEarnFightSymbol.transform.SetParent(fightNo);
                    m_btnEarnFightSymbol.transform.localPosition = new Vector3(0, 0, -1.0f);
                }
                
            }
            m_scrollLadderFights.RepositionItems();
            m_scrollLadderFights.ScrollToItem(aCurrentLadderFightIndex, 0.1f);
        }
    }

    /// <summary>
    /// Clears all five badges, then shows one for each tier index below CurrentProgressedTier; tier
    /// 5's badge depends only on the whole tournament being finished. Example: progressed tier 2
    /// shows badges on tiers 1 and 2.
    /// </summary>
    private void SetCompletedTierTag()
    {
        m_btnTier1Completed.gameObject.SetActive(false);
        m_btnTier2Completed.gameObject.SetActive(false);
        m_btnTier3Completed.gameObject.SetActive(false);
        m_btnTier4Completed.gameObject.SetActive(false);
        m_btnTier5Completed.gameObject.SetActive(false);

        if (Tournament.Instance.IsAllTournamentFightComplete)
        {
            m_btnTier5Completed.gameObject.SetActive(true);
        }
        if (Tournament.Instance.CurrentProgressedTier > 3)
        {
            m_btnTier4Completed.gameObject.SetActive(true);
        }
        if (Tournament.Instance.CurrentProgressedTier > 2)
        {
            m_btnTier3Completed.gameObject.SetActive(true);
        }
        if (Tournament.Instance.CurrentProgressedTier > 1)
        {
            m_btnTier2Completed.gameObject.SetActive(true);
        }
        if (Tournament.Instance.CurrentProgressedTier >0)
        {
            m_btnTier1Completed.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows or hides the lock overlay; when shown, the text names the tier before the selected one
    /// through the key (SelectedTier − 1) + "_fullname_text", so index 3 reads "2_fullname_text".
    /// Index 4 and above get the extra "unlock_tier_text_elemental" text.
    /// </summary>
    private void SetLockedTierScreen(bool bEnable)
    {        
        m_transLockedSection.gameObject.SetActive(bEnable);

        if (bEnable)
        {
            if (SelectedTier < 4)
            {
                m_txtLockedTier.Text = GetValueText("beat_text") + "  " + GetValueText((SelectedTier - 1) + "_fullname_text") + " " + GetValueText("unlock_tier_text");
            }
            else
            {
                m_txtLockedTier.Text = GetValueText("beat_text") + "  " + GetValueText((SelectedTier - 1) + "_fullname_text") + " " + GetValueText("unlock_tier_text")+" "+ GetValueText("unlock_tier_text_elemental");
            }
        }
    }

    #endregion

    #region CALLBACKS

    /// <summary>
    /// Radio buttons report both turning on and turning off. The one turned on stores its mode by
    /// matching GameObject names, refreshes the screen and gives its label the active colour; a
    /// button turned off gets the inactive colour.
    /// </summary>
    private void CallBackModeSelected(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        if (obj != null)
        {
            UIRadioBtn radioBtn = (UIRadioBtn)obj ;
            if (radioBtn.Value)
            {
                if (obj.name == m_btnFreeSparring.name)
                {
                    SelectedMode = eGameModes.FREESPARRING;
                }
                else if (obj.name == m_btnTournament.name)
                {
                    SelectedMode = eGameModes.TOURNAMENT;
                }
                else if (obj.name == m_btnEarn.name)
                {
                    SelectedMode = eGameModes.LADDER;
                    // During the tutorial's all-modes step, picking earn ends the tutorial through
                    // the overlay callback, which takes null because it never reads its argument.
                    if (Globals.BYORTutorialModeActive && Globals.CurrTutorialState == eTutorialStates.MODESEL_ALLMODES_UNLOCK)
                    {
                        CallbackTutOverlayClicked(null);
                    }
                }
                UpdateScreen();
                
                radioBtn.transform.parent.GetComponentInChildren<SpriteText>().SetColor(m_clrActiveTxt);
            }
            else
            {
                 radioBtn.transform.parent.GetComponentInChildren<SpriteText>().SetColor(m_clrDeactiveTxt);
            }  
        }
    }

    /// <summary>
    /// Acts only when the tapped radio button is turned on; the tier is stored first so the lock
    /// check and refresh read the new value. A locked tier shows the overlay and skips
    /// UpdateScreen, but the region label still changes.
    /// </summary>
    private void CallBackTierBtnClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        if (((UIRadioBtn)obj).Value)
        {
            if (obj.name == m_btnTier1.name)
            {
                SelectedTier = 0;
            }
            else if (obj.name == m_btnTier2.name)
            {
                SelectedTier = 1;
            }
            else if (obj.name == m_btnTier3.name)
            {
                SelectedTier = 2;
            }
            else if (obj.name == m_btnTier4.name)
            {
                SelectedTier = 3;
            }
            else if (obj.name == m_btnTier5.name)
            {
                SelectedTier = 4;
            }

            SetLockedTierScreen(m_bIsTierLocked);
            if (!m_bIsTierLocked)
            {
                if (SelectedMode == eGameModes.TOURNAMENT && !Tournament.Instance.IsAllTournamentFightComplete)
                {
                    //set next fight with lowest tournament fight number first
                    Tournament.Instance.SelectedTournamentFight = Tournament.Instance.GetFightIndexAsPerPriority();
                }
                UpdateScreen();
            }
            //region name
            m_selected_region_name.Text = GetValueText("region_name_text_" + (SelectedTier + 1));  
        }
    }

    /// <summary>
    /// Maps practice, rookie, amatuer and pro to PRACTICE, EASY, MEDIUM and HARD, then prepares the
    /// fight and opens the prefight screen straight away. A name matching none of them keeps the
    /// previous static difficulty.
    /// </summary>
    private void CallBackFSDifficultySelected(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        if (obj.name == m_btnPractice.gameObject.name)
            eSelDifficulty = eFreeSparringDifficulty.PRACTICE;
        else if (obj.name == m_btnRookie.gameObject.name)
            eSelDifficulty = eFreeSparringDifficulty.EASY;
        else if (obj.name == m_btnAmatuer.name)
            eSelDifficulty = eFreeSparringDifficulty.MEDIUM;
        else if (obj.name == m_btnPro.name)
            eSelDifficulty = eFreeSparringDifficulty.HARD;
        
        UpdateFightData();
    }

    /// <summary>
    /// Both fight symbols lead here, as does the boss slot when it is current; the fight is built
    /// from SelectedMode and SelectedTier.
    /// </summary>
    private void CallbackFightSelected(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        UpdateFightData();
    }

    /// <summary>
    /// Acts only during the tutorial's all-modes step. It passes the wallet cash and coin balances
    /// to Globals.SendRGA, clears the tutorial flag so ShowScreen stops showing the tutorial, hides
    /// the tutorial objects and unhides the earn button's parent.
    /// </summary>
    private void CallbackTutOverlayClicked(IUIObject obj)
    {
        if (Globals.BYORTutorialModeActive && Globals.CurrTutorialState == eTutorialStates.MODESEL_ALLMODES_UNLOCK)
        {

            Globals.SendRGA("Wallet_Balance", "FTUE",
              SecureData.UserData.Instance.Balance.Cash.ToString(),
              SecureData.UserData.Instance.Balance.Coins.ToString(), string.Empty,
              string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
              string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            Globals.BYORTutorialModeActive = false;
            HideTutorial();
            Utility.UnhideTransform(m_btnEarn.transform.parent, -0.5f);
        }
    }
				

    #endregion

    #region UTILS

    /// <summary>
    /// Resets the fight data, fills it for SelectedMode and SelectedTier, loads the critical damage
    /// table unless its name is "no", and opens "ByorPrefightScreen". Globals.opponentRobot must
    /// hold a robot by the end, because its RobotName is read there.
    /// </summary>
    private void UpdateFightData()
    {
        FightAnalysisData.Instance.ResetAnalysisData();
        FightAnalysisData.Instance.FightTier = SelectedTier;
        FightAnalysisData.Instance.FightModePlayed = SelectedMode;
        FightDetails.Instance.m_eGamemodePlayed = SelectedMode;
        Globals.playerRobot = SecureData.UserData.Instance.SelectedRobot;

        switch (SelectedMode)
        {
            case eGameModes.TOURNAMENT:
                // Set first so the opponent, rewards and critical damage name below use the tier
                // chosen on this screen.
                Tournament.Instance.SelectedTier = SelectedTier;
                Globals.opponentRobot = Tournament.Instance.GetOpponentRobot();
                Globals.aiRipOffLevel = Tournament.Instance.GetCurrentFightAIRipOffLevel(-1, -1);
                // Example: tier 1 and fight index 3 give
                // "critical_damage/critical_damage_1F3.txt".
                FightAnalysisData.Instance.CriticalDamageFileName = "critical_damage/critical_damage_" + Tournament.Instance.SelectedTier + "F" + Tournament.Instance.SelectedTournamentFight + ".txt";
                FightAnalysisData.Instance.FightPrize = Tournament.Instance.GetCurrentFightRewards(-1, -1);
                // Stored 1-based; with 5 fights, index 4 gives 5 and marks the tier's last fight.
                FightAnalysisData.Instance.TournamentFightNo = Tournament.Instance.SelectedTournamentFight+1;
                if (FightAnalysisData.Instance.TournamentFightNo == Tournament.Instance.GetTotalFights(SelectedTier))
                {
                    FightAnalysisData.Instance.IsCurrentTierTournamentLastFight = true;
                }
                FightAnalysisData.Instance.PlayerBuff = SecureData.UserData.Instance.CurrentTappableBuff;
                FightAnalysisData.Instance.OpponentBuff = Tournament.Instance.GetCurrentFightAITappableBuff(-1,-1);

                break;

          case eGameModes.LADDER:
                Globals.opponentRobot = LadderHandler.Instance.m_arrLadderData[SelectedTier].GetOpponentRobot();
                Globals.aiRipOffLevel = LadderHandler.Instance.m_arrLadderData[SelectedTier].GetAIRipOffLevel();
                FightAnalysisData.Instance.CriticalDamageFileName = LadderHandler.Instance.m_arrLadderData[SelectedTier].GetCriticalDamageFileName();
                FightAnalysisData.Instance.FightPrize = LadderHandler.Instance.m_arrLadderData[SelectedTier].GetFightRewards();
                FightAnalysisData.Instance.PlayerBuff = SecureData.UserData.Instance.CurrentTappableBuff;
                FightAnalysisData.Instance.OpponentBuff = eTappableBuff.INVALID;
                // Ladder fight numbers are already 1-based, so equality with the max fight count
                // marks the last fight.
                FightAnalysisData.Instance.LadderFightNo = LadderHandler.Instance.m_arrLadderData[SelectedTier].GetLadderFightNo();
                if (FightAnalysisData.Instance.LadderFightNo == LadderHandler.Instance.m_arrLadderData[SelectedTier].GetMaxLadderFights())
                {
                    FightAnalysisData.Instance.IsCurrentTierLadderLastFight = true;
                }
                FightAnalysisData.Instance.TimeLimit =LadderHandler.Instance.m_arrLadderData[SelectedTier].GetTimeLimit();
                // Time limit upgrade level 1 adds 10 and level 2 adds 20 to the ladder's time
                // limit; other levels add nothing.
                if (SecureData.UserData.Instance.MatchTimeLimitLevel == 1)
                    FightAnalysisData.Instance.TimeLimit += 10.0f;
                else if (SecureData.UserData.Instance.MatchTimeLimitLevel == 2)
                    FightAnalysisData.Instance.TimeLimit += 20.0f;

             break;

            case eGameModes.FREESPARRING:
                // Practice borrows the EASY opponent, AI level and critical damage file but pays
                // no prize.
                if (eSelDifficulty == eFreeSparringDifficulty.PRACTICE)
                {
                    Globals.opponentRobot = m_arrFreeSparringData[SelectedTier].GetOpponentRobot(SelectedTier, m_arrFSRobotPerTier[SelectedTier], eFreeSparringDifficulty.EASY);
                    Globals.aiRipOffLevel = m_arrFreeSparringData[SelectedTier].GetAIRipOffLevel(eFreeSparringDifficulty.EASY);
                    FightAnalysisData.Instance.CriticalDamageFileName = m_arrFreeSparringData[SelectedTier].GetCriticalDamageFileName(eFreeSparringDifficulty.EASY);
                    FightAnalysisData.Instance.FightPrize = 0;
                    
                }
                else
                {
                    Globals.opponentRobot = m_arrFreeSparringData[SelectedTier].GetOpponentRobot(SelectedTier, m_arrFSRobotPerTier[SelectedTier],eSelDifficulty);
                    Globals.aiRipOffLevel = m_arrFreeSparringData[SelectedTier].GetAIRipOffLevel(eSelDifficulty);
                    FightAnalysisData.Instance.CriticalDamageFileName = m_arrFreeSparringData[SelectedTier].GetCriticalDamageFileName(eSelDifficulty);
                    FightAnalysisData.Instance.FightPrize = m_arrFreeSparringData[SelectedTier].GetFightRewards(eSelDifficulty);
                    // A loss pays the smaller of a quarter of the win prize and the EASY win
                    // prize. Example: a 400 prize gives 100, and with an EASY prize of 80 the loss
                    // pays 80.
                    int lPrize = (int)(FightAnalysisData.Instance.FightPrize * 0.25f);
                    int lMinPrize = m_arrFreeSparringData[SelectedTier].GetFightRewards(eFreeSparringDifficulty.EASY);
                    FightAnalysisData.Instance.FightPrizeOnLose = Mathf.Min(lMinPrize,lPrize);
                }
                FightAnalysisData.Instance.PlayerBuff = SecureData.UserData.Instance.CurrentTappableBuff;
                FightAnalysisData.Instance.OpponentBuff = eTappableBuff.INVALID;
             break;
                      
                
        }

        // object.Equals compares the string values, so the name "no" skips loading a critical
        // damage table.
        if (!object.Equals(FightAnalysisData.Instance.CriticalDamageFileName, "no"))
        {
            CriticalDamageSystem.Instance.ReadCriticalDamageData(FightAnalysisData.Instance.CriticalDamageFileName);
        }    
        
        FightAnalysisData.Instance.PlayerRobotName = Globals.playerRobot.RobotName;
        FightAnalysisData.Instance.OpponentRobotName = Globals.opponentRobot.RobotName;


        m_objMainControllerHandle.ShowScreen("ByorPrefightScreen", true);
    }

    /// <summary>
    /// Maps the four global tutorial states that belong to mode selection to this screen's steps;
    /// any other global state gives INVALID.
    /// </summary>
    private eMODESEL_TUTORIALSTATES GetInternalTutState()
    {
        if (Globals.CurrTutorialState == eTutorialStates.MODESEL_FORCE_INTRO)
            return eMODESEL_TUTORIALSTATES.MODESEL_FIRST_ENTRY;
        else if (Globals.CurrTutorialState == eTutorialStates.MODESEL_TOURNAMENT_INTRO)
            return eMODESEL_TUTORIALSTATES.MODESEL_TOURNAMENT_INTRO;
        else if (Globals.CurrTutorialState == eTutorialStates.MODESEL_TOURNAMENTINTRO_COMPLETE)
            return eMODESEL_TUTORIALSTATES.MODESEL_TOURNAMENTINTRO_COMPLETE;
        else if (Globals.CurrTutorialState == eTutorialStates.MODESEL_ALLMODES_UNLOCK)
            return eMODESEL_TUTORIALSTATES.MODESEL_ALLMODES_UNLOCK;

        return eMODESEL_TUTORIALSTATES.INVALID;
    }

    /// <summary>
    /// First disables every mode, difficulty and tier control except tier 1 and hides both arrows
    /// and locks, then enables what the current step allows. Steps the switch does not list keep
    /// that locked-down state.
    /// </summary>
    private void ShowTutorial()
    {
        m_transTutSection.gameObject.SetActive(true);
        m_btnTutOverlay.gameObject.SetActive(true);
        m_transRookieArrow.gameObject.SetActive(false);
        m_transEarnArrow.gameObject.SetActive(false);


        m_btnFreeSparring.controlIsEnabled = false;
        m_btnTournament.controlIsEnabled = false;
        m_btnEarn.controlIsEnabled = false;

        m_btnPractice.controlIsEnabled = false;
        m_btnRookie.controlIsEnabled = false;
        m_btnAmatuer.controlIsEnabled = false;
        m_btnPro.controlIsEnabled = false;

        
        m_btnTier1.controlIsEnabled = true;
        m_btnTier2.controlIsEnabled = false;
        m_btnTier3.controlIsEnabled = false;
        m_btnTier4.controlIsEnabled = false;
        m_btnTier5.controlIsEnabled = false;
        
        m_transTournamentLock.gameObject.SetActive(false);
        m_transEarnLock.gameObject.SetActive(false);
        SetLockedTierScreen(false);

        switch (eModeSel_InternalTutStates)
        {
           // Intro steps force free sparring and allow only it and the rookie button, with both
           // mode locks shown.
           case eMODESEL_TUTORIALSTATES.MODESEL_FIRST_ENTRY:
           case eMODESEL_TUTORIALSTATES.MODESEL_RAIDEN_INTRO:
           case eMODESEL_TUTORIALSTATES.MODESEL_FRESPARRING_INTRO:
                m_transRookieArrow.gameObject.SetActive(true);           
                m_transTournamentLock.gameObject.SetActive(true);
                m_transEarnLock.gameObject.SetActive(true);

                SelectedMode = eGameModes.FREESPARRING;
                m_btnFreeSparring.controlIsEnabled = true;
                m_btnRookie.controlIsEnabled=true;
                Utility.UnhideTransform(m_btnRookie.transform.parent, -3.5f);
                Utility.UnhideTransform(m_btnFreeSparring.transform.parent, -3.5f);
                m_btnFreeSparring.Value = true;
                m_txtTutText.Text = GetValueText("tut_map_freesparring_intro");
              break;

          // INVALID and the tournament steps turn the tournament radio button on and enable every
          // difficulty; free sparring opens only once the player is past the first tournament
          // fight, and until then it is tinted and its parent button disabled.
          case eMODESEL_TUTORIALSTATES.INVALID:
          case eMODESEL_TUTORIALSTATES.PREFIGHTSEL_FIGHTBTN:
          case eMODESEL_TUTORIALSTATES.MODESEL_TOURNAMENT_INTRO:
          case eMODESEL_TUTORIALSTATES.MODESEL_TOURNAMENTINTRO_COMPLETE:
                if (Tournament.Instance.PlayerProgressionFightIndex > 0)
                {
                    m_btnFreeSparring.transform.parent.GetComponent<UIButton>().controlIsEnabled = true;
                    m_btnFreeSparring.controlIsEnabled = true;
                }
                else
                {
                    m_btnFreeSparring.transform.parent.GetComponent<UIButton>().controlIsEnabled = false;
                    m_btnFreeSparring.SetColor(new Color(60.0f / 255.0f, 49.0f / 255.0f, 95.0f / 255.0f));

                }

                m_btnEarn.transform.parent.GetComponent<UIButton>().controlIsEnabled = false;
                m_btnTournament.controlIsEnabled = true;
                m_btnFreeSparring.Value = false;                
                
                m_btnTournament.Value = true;
                HideTutorial();
                m_btnPractice.controlIsEnabled = true;
                m_btnRookie.controlIsEnabled = true;
                m_btnAmatuer.controlIsEnabled = true;
                m_btnPro.controlIsEnabled = true;

                // Shown again because HideTutorial above hid both locks.
                m_transEarnLock.gameObject.SetActive(true);
                break;

            // Final step unlocks every mode, difficulty and tier and points at the earn button;
            // choosing earn or tapping the overlay then ends the tutorial.
            case eMODESEL_TUTORIALSTATES.MODESEL_ALLMODES_UNLOCK:
                m_transEarnArrow.gameObject.SetActive(true);
                
                m_btnFreeSparring.controlIsEnabled=true;               
                m_btnTournament.controlIsEnabled = true;
                m_btnEarn.controlIsEnabled =true;

                m_btnPractice.controlIsEnabled = true;
                m_btnRookie.controlIsEnabled = true;
                m_btnAmatuer.controlIsEnabled = true;
                m_btnPro.controlIsEnabled = true;

                m_btnTier1.controlIsEnabled = true;
                m_btnTier2.controlIsEnabled = true;
                m_btnTier3.controlIsEnabled = true;
                m_btnTier4.controlIsEnabled = true;
                m_btnTier5.controlIsEnabled = true;



                Utility.UnhideTransform(m_btnEarn.transform.parent, -3.5f);
                

                m_btnFreeSparring.transform.parent.GetComponent<UIButton>().controlIsEnabled = true;                
                m_btnEarn.transform.parent.GetComponent<UIButton>().controlIsEnabled = true;

                m_txtTutText.Text = GetValueText("ftue_earn_text");                
                            break;
        }

        
    }

    /// <summary>
    /// Hides the tutorial panel, overlay, both arrows and both mode locks.
    /// </summary>
    private void HideTutorial()
    {
        m_transTutSection.gameObject.SetActive(false);
        m_btnTutOverlay.gameObject.SetActive(false);
        m_transEarnArrow.gameObject.SetActive(false);
        m_transRookieArrow.gameObject.SetActive(false);
        m_transTournamentLock.gameObject.SetActive(false);
        m_transEarnLock.gameObject.SetActive(false);
    }

    #region NOTIFYPOPUP
    /// <summary>
    /// Does nothing while the app is in pinned mode; otherwise asks for confirmation in a yes/no
    /// popup.
    /// </summary>
    public void ShowQuitConfirmationPopup()
    {
        if (AndroidNativeManager.IsAppInPinnedMode())
        {
            return; //back button is blocked if App is in pinned mode
        }
        base.ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, GetValueText("exit_confirmation_title"), GetValueText("exit_confirmation_txt"), null, CallbackExitConfirmation);
    }
    /// <summary>
    /// "yes_button" quits the application, "no_button" and "popup_close_btn" close the popup, and
    /// other names are ignored.
    /// </summary>
    private void CallbackExitConfirmation(IUIObject obj)
    {
        switch(obj.name)
        {
            case "yes_button":
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
                Application.Quit();
                break;
            
            case "no_button" :
            case "popup_close_btn":
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                ClosePopUpMessage();
                break;
        }
    }
    #endregion

    #region NOTIFY_EARNMODE_POPUP

    /// <summary>
    /// Shows an OK popup; its inline handler plays a tap sound and closes it.
    /// </summary>
    void CallbackEarnModeLocked(IUIObject obj)
    {
        ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("earn_mode_lock_header_text"),
            GetValueText("earn_mode_lock_text"), (IUIObject go)=>{

                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ClosePopUpMessage();
            });
    }

    #endregion


    #endregion

    #region settersGetter for DevScreen
    /// <summary>
    /// Returns 0 while the ladder data array is null; otherwise aT indexes it directly.
    /// </summary>
    public int GetMaxFightCountInLadder(int aT)
    {
        if(LadderHandler.Instance.m_arrLadderData==null)
        {
            return 0;
        }
        return LadderHandler.Instance.m_arrLadderData[aT].GetMaxLadderFights();
    }

    /// <summary>
    /// LADDER reads the ladder arena for SelectedTier; every other mode reads the free sparring
    /// arena.
    /// </summary>
    public string GetArenaName(eGameModes aM)
    {
        if(aM==eGameModes.LADDER)
        {
            return LadderHandler.Instance.m_arrLadderData[SelectedTier].GetArenaName();
        }
        return m_arrFreeSparringData[SelectedTier].GetArenaName();
    }

    /// <summary>
    /// Returns the ladder fights done in tier aT, the 1-based fight number minus one; returns 0
    /// while the ladder data array is null.
    /// </summary>
    public int GetProgressionInLadder(int aT)
    {

        if(LadderHandler.Instance.m_arrLadderData==null)
        {
            return 0;
        }
       return LadderHandler.Instance.m_arrLadderData[aT].GetLadderFightNo()-1;
    }

    #endregion
}
