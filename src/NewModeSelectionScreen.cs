/*
 * Builds and drives the game-mode menu: it finds its buttons and panels, wires their callbacks,
 * and on each showing refreshes which modes are open from the player's tournament tier and fight
 * progress. Start runs GetAllHandler and then InitScreen, so the handlers only exist once lookups
 * are done; ShowScreen then calls UpdateScreen, which rebuilds the live-events scroll list,
 * applies the tutorial overlay or clears it, and sets the Tag and PvP lock visuals. Choosing a
 * mode either asks MainController for another menu screen (Career, Challenges) or fills Globals
 * and loads the Loading scene for the Tag, Live Events or PvP scenes. A second popup shows career
 * rewards per region, with the player's region enlarged. Unlock flags persist through
 * CustomPlayerPref and Globals and are shared with the rest of the game.
 */
using System.Collections.Generic;
using ZalreLia.Utilities;
using UnityEngine;

/// <summary>
/// Acts as one IScreen under MainController; index, sub-index, back navigation and back-key
/// handling are answered through the interface methods further down.
/// </summary>
public class NewModeSelectionScreen : PopupMessageScreen, IScreen
{
    /// <summary>
    /// Static, so the handle found by the first instance is reused by every later one;
    /// GetAllHandler only searches for the MainUIController object while this is still null.
    /// </summary>
    public static MainController m_objMainControllerHandle = null;
    /// <summary>
    /// Static indexes survive between showings; ShowScreen overwrites them only with non-zero
    /// values, so passing 0 keeps the last stored one.
    /// </summary>
    public static int m_iIndex = 0;
    private static int m_iSubIndex = 0;

    /// <summary>
    /// Outer mode containers; UpdateScreen and ShowTutorial switch whole containers on or off, and
    /// the locked containers stand in for their unlocked twins.
    /// </summary>
    private UIButton m_objCareerModeBtn;
    private UIButton m_objChallengesModeBtn;
    private UIButton m_objChallengesModeBtnLocked;
    private UIButton m_objTagModeBtn;
    private UIButton m_objTagModeBtnLocked;
    private UIButton m_objPvpModeBtn;

    /// <summary>
    /// Inner selection buttons inside the containers; these are the ones that receive the click
    /// callbacks in InitScreen.
    /// </summary>
    private UIButton m_btnCareer;
    private UIButton m_btnChallenges;
    private UIButton m_btnChallengesLock;
    private UIButton m_btnTag;
    private UIButton m_btnTagLock;
    private UIButton m_btnPvp;

  private UIButton m_objCareerModeRewardBtn;
    private UIButton m_CareerRewardPoup_close_btn;
    private UIButton m_objcareer_arrow;
    private UIButton m_objchallenge_arrow;
    private UIButton m_objtag_arrow;
    private UIButton m_objPvp_arrow;
    private UIButton m_objtimer_strip;

    /// <summary>
    /// Live-events group: the scroll list is rebuilt on every UpdateScreen, and either the
    /// selection button or the lock image is left active depending on progress.
    /// </summary>
    private Transform m_transLiveEvents;
    private UIScrollList m_scrollEvents;
    private AutoScrollList m_objScrollAnim;
    private UIButton m_btnLESel;
    private UIButton m_btnLELock;
    private Transform m_transOffline_bg;

    private Transform m_transPvpOffline_bg;
    private Transform m_transPvpLock;

    private Transform m_transNew_Tag;

    private SpriteText m_region_text;
    private SpriteText m_region_prog_text;

  private Transform m_transTutorial;
    private Transform m_transSmallMax;
    private SpriteText m_objSmallMaxText;
    private SpriteText m_objcontinue_text;
    private UIButton m_OverlayBG;
    /// <summary>
    /// Tutorial step for this screen; it is recomputed from Globals.CurrTutorialState only while
    /// Globals.BYORTutorialModeActive is set, otherwise it keeps its last value.
    /// </summary>
    private eMODESEL_TUTORIALSTATES eModeSel_InternalTutStates = eMODESEL_TUTORIALSTATES.MODESEL_FIRST_ENTRY;

    /// <summary>
    /// Challenge categories read once in Start and scanned every fixed step by FixedUpdate to drive
    /// the new tag.
    /// </summary>
    private List<ChCategory> cats;

    private Transform CareerRewardPoup;
    private UIScrollList m_scrollTournament;
    private Transform trans_timeattk_rewards;
    /// <summary>
    /// Result of TimeBasedChallenges processing; any non-empty value turns the timer strip on in
    /// UpdateScreen.
    /// </summary>
    private string activeTimeBasedChallenge;
    /// <summary>
    /// Scale given to the snapped or current item in the reward popup; other items are set back to
    /// Vector3.one.
    /// </summary>
    private Vector3 scaledItem = new Vector3(1.25f, 1.25f, 1f);
    /// <summary>
    /// Colour applied to the region name matching the player's current tier in the reward lists.
    /// </summary>
    private Color m_clrHighlight = new Color(252f / 255f, 189f / 255f, 73f / 255f);

    /// <summary>
    /// Persisted as 1 or 0; stays false until the player confirms the live-events unlocked popup,
    /// which keeps that popup from showing again.
    /// </summary>
    private bool bIsLEUnlocked
    { get { return (CustomPlayerPref.GetInt("bIsLEUnlocked") == 1); } set { CustomPlayerPref.SetInt("bIsLEUnlocked", (value) ? 1 : 0, true); } }

    /// <summary>
    /// Persisted as 1 or 0; set by UpdateScreen outside the tutorial, or by ChallengedLockedPopUp
    /// once the all-modes step of the tutorial is confirmed.
    /// </summary>
    private bool bIsChallngeModeUnlocked
    { get { return (CustomPlayerPref.GetInt("Key_bIsChallngeModeUnlocked") == 1); } set { CustomPlayerPref.SetInt("Key_bIsChallngeModeUnlocked", (value) ? 1 : 0, true); } }

    /// <summary>
    /// Categories must be loaded before the first FixedUpdate reads them, and GetAllHandler must
    /// run before InitScreen since InitScreen wires delegates onto the buttons it found.
    /// </summary>
    private void Start()
    {
        base.Start();
        cats = ChallengesInfo.Instance.GetChCategories();
        GetAllHandler();
        InitScreen();
    }

    /// <summary>
    /// Expects every named child to exist under m_CM; each lookup is followed straight away by
    /// GetComponent, so a renamed object in the hierarchy stops the method at that line.
    /// </summary>
    public void GetAllHandler()
    {
        if (m_objMainControllerHandle == null)
        {
            m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
        }

        // career
        m_objCareerModeBtn = Utility.FindTransform(m_CM, "career_mode").GetComponent<UIButton>();
        m_btnCareer = Utility.FindTransform(m_objCareerModeBtn.transform, "career_selection").GetComponent<UIButton>();
    m_objcareer_arrow = Utility.FindTransform(m_objCareerModeBtn.transform, "career_arrow").GetComponent<UIButton>();
        // Arrows start hidden; only ShowTutorial turns the career and challenge arrows back on.
        m_objcareer_arrow.gameObject.SetActive(false);
        m_objCareerModeRewardBtn = Utility.FindTransform(m_objCareerModeBtn.transform, "rewards_button").GetComponent<UIButton>();

        // Challenges
        m_objChallengesModeBtn = Utility.FindTransform(m_CM, "challenges_mode").GetComponent<UIButton>();
        m_btnChallenges = Utility.FindTransform(m_objChallengesModeBtn.transform, "challenges_selection").GetComponent<UIButton>();
        m_objChallengesModeBtnLocked = Utility.FindTransform(m_CM, "challenges_lock_mode").GetComponent<UIButton>();
        m_btnChallengesLock = Utility.FindTransform(m_objChallengesModeBtnLocked.transform, "challenges_lock_selection").GetComponent<UIButton>();
        m_objchallenge_arrow = Utility.FindTransform(m_objChallengesModeBtn.transform, "challenge_arrow").GetComponent<UIButton>();
        m_objchallenge_arrow.gameObject.SetActive(false);
        // The new tag starts hidden and is switched by FixedUpdate from the first time-based
        // challenge category.
        m_transNew_Tag = Utility.FindTransform(m_objChallengesModeBtn.transform, "new_tag");
        m_transNew_Tag.gameObject.SetActive(false);
        // Hidden here and shown by UpdateScreen when a time-based challenge is active; nothing on
        // this screen hides it again afterwards.
        m_objtimer_strip = Utility.FindTransform(m_objChallengesModeBtn.transform, "timer_strip").GetComponent<UIButton>();
        m_objtimer_strip.gameObject.SetActive(false);

        //Tag
        m_objTagModeBtn = Utility.FindTransform(m_CM, "tag_mode").GetComponent<UIButton>();
        m_btnTag = Utility.FindTransform(m_objTagModeBtn.transform, "tag_selection").GetComponent<UIButton>();
        m_objTagModeBtnLocked = Utility.FindTransform(m_CM, "tag_lock_mode").GetComponent<UIButton>();
        m_btnTagLock = Utility.FindTransform(m_objTagModeBtnLocked.transform, "tag_lock_selection").GetComponent<UIButton>();
        m_objtag_arrow = Utility.FindTransform(m_objTagModeBtn.transform, "tag_arrow").GetComponent<UIButton>();
        m_objtag_arrow.gameObject.SetActive(false);

        m_region_text = Utility.FindTransform(m_objCareerModeBtn.transform, "region_text").GetComponent<SpriteText>();
        m_region_prog_text = Utility.FindTransform(m_objCareerModeBtn.transform, "region_prog_text").GetComponent<SpriteText>();

        m_transTutorial = Utility.FindTransform(m_CM, "Tutorial");
        m_transSmallMax = Utility.FindTransform(m_transTutorial, "SmallMax");
        m_objSmallMaxText = Utility.FindTransform(m_transSmallMax, "smallmax_text").GetComponent<SpriteText>();
        m_objcontinue_text = Utility.FindTransform(m_transSmallMax, "continue_text").GetComponent<SpriteText>();
        m_OverlayBG = Utility.FindTransform(m_transTutorial, "overlaybg").GetComponent<UIButton>();

        // The reward popup is found by direct path, so the close button must sit at exactly that
        // nesting.
        CareerRewardPoup = m_CM.Find("CareerRewardPoup");
        m_CareerRewardPoup_close_btn = CareerRewardPoup.Find("PopUpWindow/popup_header_part/CareerRewardPoup_close_btn").GetComponent<UIButton>();
        m_scrollTournament = Utility.FindTransform(CareerRewardPoup, "scroll").GetComponent<UIScrollList>();
        // Each snap of the reward scroll calls SnappedScrollItem, which re-highlights the snapped
        // region.
        m_scrollTournament.AddItemSnappedDelegate(SnappedScrollItem);
        CareerRewardPoup.gameObject.SetActive(false);

        m_transLiveEvents = Utility.FindTransform(m_CM, "live_events");
        m_scrollEvents = Utility.FindTransform(m_transLiveEvents, "events_scroll").GetComponent<UIScrollList>();
        // The auto-scroll behaviour lives on the live_events root itself, not on the scroll child.
        m_objScrollAnim = m_transLiveEvents.GetComponent<AutoScrollList>();
        m_btnLESel = Utility.FindTransform(m_transLiveEvents, "selection").GetComponent<UIButton>();
        m_btnLELock = Utility.FindTransform(m_transLiveEvents, "lock_img").GetComponent<UIButton>();
        m_transOffline_bg = Utility.FindTransform(m_transLiveEvents, "offline_bg");

        m_objPvpModeBtn = Utility.FindTransform(m_CM, "pvp_mode").GetComponent<UIButton>();
        m_btnPvp = Utility.FindTransform(m_objPvpModeBtn.transform, "pvp_selection").GetComponent<UIButton>();
        m_transPvpLock = Utility.FindTransform(m_objPvpModeBtn.transform, "lock_img");
        m_transPvpOffline_bg = Utility.FindTransform(m_objPvpModeBtn.transform, "offline_bg");
        m_objPvp_arrow = Utility.FindTransform(m_objPvpModeBtn.transform, "pvp_arrow").GetComponent<UIButton>();
        m_objPvp_arrow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Wires every callback once; the career, challenges and tag selection buttons share one
    /// handler that tells them apart by GameObject name.
    /// </summary>
    public void InitScreen()
    {
        m_btnCareer.SetValueChangedDelegate(CallBackModeSelectionClicked);
        m_objCareerModeRewardBtn.SetValueChangedDelegate(CallBackCareerModeRewardBtnClicked);

        m_btnChallenges.SetValueChangedDelegate(CallBackModeSelectionClicked);
        m_btnChallengesLock.SetValueChangedDelegate(CBChallengedLockedBtnClicked);
        // Locked containers start hidden; UpdateScreen or ShowTutorial decides later whether a
        // locked or unlocked container is shown.
        m_objChallengesModeBtnLocked.gameObject.SetActive(false);

        m_btnTag.SetValueChangedDelegate(CallBackModeSelectionClicked);
        m_btnTagLock.SetValueChangedDelegate(TagLockedBtnClicked);
        m_objTagModeBtnLocked.gameObject.SetActive(false);

        m_OverlayBG.SetValueChangedDelegate(CallBackOverlayBGClicked);

        m_CareerRewardPoup_close_btn.SetValueChangedDelegate(CallBackCareerModeRewardCloseBtnClicked);

        // Both reward groups are looked up under popup_bg; the time-attack group is kept in a
        // field because UpdateTimeAttackSection walks it later.
        Transform tourRewards = CareerRewardPoup.Find("PopUpWindow/popup_bg/tournament_rewards");
        trans_timeattk_rewards = CareerRewardPoup.Find("PopUpWindow/popup_bg/timeattk_rewards");
        // One pass per tier fills the labels named by a 1-based region number: for i = 0,
        // region1_gold_reward_amt gets tournamentRewards[0, 0], region1_silver_reward_amt gets
        // tournamentRewards[1, 0], and the time-attack region1 label gets timeAttackRewards[0].
        for (int i = 0; i < RobotsNameInfoInAllTiers.Instance.GetTierCount(); i++)
        {
            Utility.FindTransform(tourRewards, "region" + (i + 1) + "_gold_reward_amt").GetComponent<SpriteText>().Text = Tournament.Instance.tournamentRewards[0, i].ToString();
            Utility.FindTransform(tourRewards, "region" + (i + 1) + "_silver_reward_amt").GetComponent<SpriteText>().Text = Tournament.Instance.tournamentRewards[1, i].ToString();
            Utility.FindTransform(trans_timeattk_rewards, "region" + (i + 1) + "_silver_reward_amt").GetComponent<SpriteText>().Text = Tournament.Instance.timeAttackRewards[i].ToString();
        }

        m_btnLESel.SetValueChangedDelegate(CallbackLESelected);
        m_btnLELock.SetValueChangedDelegate(CallbackLELockBtnClicked);

        m_btnPvp.SetValueChangedDelegate(CallbackPvPSelected);

        // Makes sure the reward popup is closed after setup, whatever state the lookups left it
        // in.
        CareerRewardPoup.gameObject.SetActive(false);
    }

    /// <summary>
    /// A zero index or sub-index leaves the stored static value unchanged; any other value replaces
    /// it.
    /// </summary>
    public void ShowScreen(int index, int subIndex)
    {
        if (index != 0)
            m_iIndex = index;

        if (subIndex != 0)
            m_iSubIndex = subIndex;

        this.transform.gameObject.SetActive(true);
        UpdateScreen();
        ChangSpriteTextObject();
        // Clears the PvP flag on every showing, so a PvP attempt that returned here without
        // loading the scene does not carry over.
        Globals.IsPvPBtnClicked = false;

        // The reward button follows Globals.SHOW_CAREER_REWARDS each time the screen is shown,
        // which overrides any state left by the tutorial.
        m_objCareerModeRewardBtn.gameObject.SetActive(Globals.SHOW_CAREER_REWARDS);
    }

    /// <summary>
    /// Only the first time-based category counts: once one is found the loop stops. If that
    /// category is neither over nor currently valid, the new tag keeps its previous state.
    /// </summary>
    private void FixedUpdate()
    {
        for (int c = 0; c < cats.Count; c++)
        {
            if (cats[c].IsCategoryTimeBased())
            {
                if (cats[c].IsTimeOver())
                {
                    m_transNew_Tag.gameObject.SetActive(false);
                }
                else if (cats[c].IsCategoryTimeValid())
                {
                    m_transNew_Tag.gameObject.SetActive(true);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Refresh order: time-based challenge strip, live-events list, tutorial or non-tutorial mode
    /// visibility, Tag unlock, PvP lock and offline cover, then the career progress text.
    /// </summary>
    public void UpdateScreen()
    {
        activeTimeBasedChallenge = TimeBasedChallenges.Instance.ProcessTimeBasedChallenges();
        // A null or empty result leaves the strip as it was; this method never hides it.
        if (!string.IsNullOrEmpty(activeTimeBasedChallenge))
        {
            m_objtimer_strip.gameObject.SetActive(true);
        }

        // Existing items are cleared before the rebuild; without this every showing would append
        // another copy of each event container.
        if (m_scrollEvents.Count > 0)
            m_scrollEvents.ClearList(true);
        CreateLiveEventsScrollList();
        Debug.LogError("Tier : " + Tournament.Instance.CurrentProgressedTier + " Fight : " + Tournament.Instance.PlayerProgressionFightIndex);
        // In tutorial mode the challenge containers are chosen by ShowTutorial; outside it the
        // challenges mode is marked unlocked and always shown.
        if (Globals.BYORTutorialModeActive)
        {
            eModeSel_InternalTutStates = GetInternalTutState();
            ShowTutorial();
        }
        else
        {
            HideTutorial();
            bIsChallngeModeUnlocked = true;
            m_objChallengesModeBtn.gameObject.SetActive(true);
            m_objChallengesModeBtnLocked.gameObject.SetActive(false);
        }

        // Tag unlock uses three values of Globals.IsTagModeUnlocked: below 1 is locked, 1 means
        // just unlocked, 2 or more means the unlock popup has already been shown. Example with an
        // unlock tier of 1 and fight 3: tier 1 fight 2 stays locked, tier 1 fight 3 or any tier 2
        // fight unlocks.
        if (Globals.IsTagModeUnlocked < 1)
        {
            if (Tournament.Instance.CurrentProgressedTier > Globals.TAG_UNLOCK_TIER ||
                    (Tournament.Instance.CurrentProgressedTier == Globals.TAG_UNLOCK_TIER && Tournament.Instance.PlayerProgressionFightIndex >= Globals.TAG_UNLOCK_FIGHT))
            {
                Globals.IsTagModeUnlocked = 1;
            }
        }

        // ShowTagModeUnlockPopUp moves the value from 1 to 2, so the popup appears only on the
        // first showing after unlocking.
        if (Globals.IsTagModeUnlocked == 1)
        {
            ShowTagModeUnlockPopUp();
        }

        // Checked after the popup step; both 1 and 2 pass, so the unlocked container appears in
        // the same call that raises the popup.
        if (Globals.IsTagModeUnlocked >= 1)
        {
            m_objTagModeBtn.gameObject.SetActive(true);
            m_objTagModeBtnLocked.gameObject.SetActive(false);
        }
        else
        {
            m_objTagModeBtn.gameObject.SetActive(false);
            m_objTagModeBtnLocked.gameObject.SetActive(true);
        }

        // PvP stays marked locked while the player is at tier 0 or below, matching the check in
        // CallbackPvPSelected.
        m_transPvpLock.gameObject.SetActive(Tournament.Instance.CurrentProgressedTier <= 0);
        m_transPvpOffline_bg.gameObject.SetActive(!InternetCheker.bInternetAvailable);

        UpdateAllModeProgress();
    }

    /// <summary>
    /// Online with a valid event it builds one container per event plus a repeat of the first one;
    /// otherwise it adds a single placeholder with a fixed image and an offline or coming-soon
    /// cover.
    /// </summary>
    private void CreateLiveEventsScrollList()
    {
        ReloadDynamicLangDataFile();

        LiveEventsController.Init();

        if (InternetCheker.bInternetAvailable && LiveEventsController.Instance.HasAnyValidEvent())
        {
            for (int i = 0; i < LiveEventsController.Instance.EventList.Count; i++)
            {
                GameObject container = (GameObject)Instantiate(AssetBundles.LoadResource(@"menuprefabs/LiveEvents/mode_le_container"));
                // Container names carry the 1-based and 0-based index, e.g. the first event
                // becomes container_1_0 and the third container_3_2.
                container.name = "container_" + (i + 1) + "_" + i;
                UpdateContainerInfo(container.transform, i);
                m_scrollEvents.AddItem(container);
            }

            // After the real events, a copy of event 0 named repeat_ plus the count is appended,
            // so the list ends on the same image it starts with; auto-scroll starts only after
            // this last item is in place.
            if (m_scrollEvents.Count > 0)
            {
                GameObject container = (GameObject)Instantiate(AssetBundles.LoadResource(@"menuprefabs/LiveEvents/mode_le_container"));
                container.name = "repeat_" + m_scrollEvents.Count;
                UpdateContainerInfo(container.transform, 0);

                m_scrollEvents.AddItem(container);

                m_objScrollAnim.InitAutoScroll();
            }

            // Same unlock rule as the Tag mode but with the live-events tier and fight constants;
            // CallbackLESelected repeats this exact check before loading the scene.
            if (Tournament.Instance.CurrentProgressedTier > Globals.LE_UNLOCK_TIER ||
                (Tournament.Instance.CurrentProgressedTier == Globals.LE_UNLOCK_TIER && Tournament.Instance.PlayerProgressionFightIndex >= Globals.LE_UNLOCK_FIGHT_NO))
            {
                m_btnLELock.gameObject.SetActive(false);
                m_btnLESel.gameObject.SetActive(true);

                // The unlocked popup shows on every rebuild until the player presses its button,
                // which persists the flag.
                if (!bIsLEUnlocked)
                {
                    ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("le_unlocked_text"), GetValueText("le_unlocked_desc"), (e) =>
                    {
                        bIsLEUnlocked = true;
                        SoundMangerHandle.PlaySound(SoundEffect.Buff_Button_Tap);
                        ClosePopUpMessage();
                    });
                }
            }
            else
            {
                m_btnLELock.gameObject.SetActive(true);
                m_btnLESel.gameObject.SetActive(false);
            }

            m_transOffline_bg.gameObject.SetActive(false);
        }
        else
        {
            // In the fallback branch the selection button is active even when events are locked,
            // so taps reach CallbackLESelected, which shows the offline popup or returns when no
            // valid event exists.
            m_btnLELock.gameObject.SetActive(false);
            m_btnLESel.gameObject.SetActive(true);

            m_transOffline_bg.gameObject.SetActive(true);
            // Online without a valid event shows the coming-soon text; offline shows the offline
            // text.
            m_transOffline_bg.GetComponent<UIButton>().Text = InternetCheker.bInternetAvailable ? GetValueText("comingsoon_text") : GetValueText("offline_text");

            GameObject container = (GameObject)Instantiate(AssetBundles.LoadResource(@"menuprefabs/LiveEvents/mode_le_container"));
            container.name = "container_1_0";
            Transform transEventBg = Utility.FindTransform(container.transform, "event_image");
            // The placeholder uses a fixed horizontal image from the asset bundles and only
            // applies it if loading returns a texture.
            string imgName = @"LiveEventHorzImages/le_image_1";

            Texture2D img = (Texture2D)AssetBundles.LoadResource(imgName);
            if (img != null)
                transEventBg.GetComponent<Renderer>().material.SetTexture("_MainTex", img);

            UIButton labelTime = Utility.FindTransform(container.transform, "timer_grp").GetComponent<UIButton>();
            // The placeholder has no event timing, so its timer label is hidden.
            Utility.HideTransform(labelTime.transform, -50f);

            m_scrollEvents.AddItem(container);
        }
    }
    /// <summary>
    /// Label colours for running and upcoming events in UpdateContainerInfo.
    /// </summary>
    Color clrRunningEvent = new Color(0f, 0.53f, 1f);
    Color clrUpcomingEvent = new Color(0.96f, 0.08f, 0.14f);
    /// <summary>
    /// Fills one container from EventList[index]: the horizontal image when it exists, then a timer
    /// label that reads active or upcoming with its colour, or is hidden when the event is neither.
    /// </summary>
    private void UpdateContainerInfo(Transform transContainer, int index)
    {
        Transform trans = Utility.FindTransform(transContainer, "event_image");
        Texture2D img = LiveEventsController.Instance.EventList[index].GetEventHorzImage();
        LiveEventsController.Instance.EventList[index].GetEventImage();
        if (img != null)
            trans.GetComponent<Renderer>().material.SetTexture("_MainTex", img);

        UIButton labelTime = Utility.FindTransform(transContainer, "timer_grp").GetComponent<UIButton>();
        {
            if (LiveEventsController.Instance.EventList[index].IsEventRunning())
            {
                labelTime.Text = GetValueText("active_event_text");
                labelTime.SetColor(clrRunningEvent);
            }
            else if (LiveEventsController.Instance.EventList[index].IsEventUpcomming())
            {
                labelTime.Text = GetValueText("upcoming_event_text");
                labelTime.SetColor(clrUpcomingEvent);
            }
            else
            {
                Utility.HideTransform(labelTime.transform, -50f);
            }
        }
    }

    /// <summary>
    /// Clears any custom robot, then gates in this order: no internet shows a popup, no valid event
    /// returns without feedback, locked progress shows the lock popup, otherwise the live-events
    /// scene is loaded through Loading.
    /// </summary>
    private void CallbackLESelected(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        if (MainController.m_objCustomRobot != null)
        {
            MainController.m_objCustomRobot = null;
        }

        if (!InternetCheker.bInternetAvailable)
        {
            base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, "", GetValueText("no_internet_msg"), null, ((callBack) =>
            {
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ClosePopUpMessage();
            }));
            return;
        }

        if (!LiveEventsController.Instance.HasAnyValidEvent())
            return;

        // Tier above the unlock tier, or the unlock tier with the fight index at or past the
        // unlock fight, opens live events.
        if (Tournament.Instance.CurrentProgressedTier > Globals.LE_UNLOCK_TIER ||
                (Tournament.Instance.CurrentProgressedTier == Globals.LE_UNLOCK_TIER && Tournament.Instance.PlayerProgressionFightIndex >= Globals.LE_UNLOCK_FIGHT_NO))
        {
            if (Globals.gRGAEnable)
                Globals.SendRGA("Mode_Selection", "LiveEvents", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            // Globals and FightAnalysisData are filled before the Loading scene is requested so
            // they are already set when that scene starts.
            FightAnalysisData.Instance.FightModePlayed = eGameModes.LIVE_EVENTS;
            FightAnalysisData.Instance.CriticalDamageFileName = "no";
            Globals.isTagMode = false;
            Globals.LastScreenInfo.CurrentScreen = "EventSelectionScreen";
            Globals.LastScreenInfo.Contoller = 6;
            Globals.eCurrLoadingType = eLoadingType.LOADING1;
            Globals.NextLeveltoLoad = "LiveEventsScene";
            UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
        }
        else
        {
            // Reuses the lock button handler; it ignores its argument, so passing null is enough.
            CallbackLELockBtnClicked(null);
        }
    }

    private void CallbackLELockBtnClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // The description gets the unlock fight number and the tier shown 1-based: with an unlock
        // tier of 2 the second placeholder receives 3.
        ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("locked_text"), GetValueText("le_locked_text") + "\n" + string.Format(GetValueText("le_locked_desc"), Globals.LE_UNLOCK_FIGHT_NO, (Globals.LE_UNLOCK_TIER + 1)), (e) =>
        {
            SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
            ClosePopUpMessage();
        });
    }

    private void CallBackChallengeOver(IUIObject obj)
    {
        ClosePopUpMessage();
    }

    /// <summary>
    /// Moves the Tag state from 1 to 2 before asking MainController for the shared unlock popup,
    /// set to its Tag-and-PvP variant.
    /// </summary>
    private void ShowTagModeUnlockPopUp()
    {
        Globals.IsTagModeUnlocked = 2;
        TagModeUnlockPopUp.m_ePopupType = eModeUnlockType.TAG_PVP_UNLOCK;
        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.TAG_MODE_UNLOCK_POPUP);
    }

    #region IScreen Functions

    /// <summary>
    /// Resumes the camera controller when a MainController handle exists, then deactivates this
    /// screen.
    /// </summary>
    public void HideScreen()
    {
        if (m_objMainControllerHandle != null)
        {
            m_objMainControllerHandle.m_objCamController.ContinueCameraController();
        }

        this.transform.gameObject.SetActive(false);
    }

    public void ShowPanel(string strPanelName)
    {
    }

    public void HidePanel()
    {
    }

    #endregion

    /// <summary>
    /// Back navigation returns only to the new owned robot screen or the title screen; any other
    /// previous screen, including none, falls back to new_owned_robot_screen.
    /// </summary>
    public string GetBackScreenName()
    {
        if ((!string.IsNullOrEmpty(m_objMainControllerHandle.PreviousScreenName)) && ( m_objMainControllerHandle.PreviousScreenName == "new_owned_robot_screen" || m_objMainControllerHandle.PreviousScreenName == "title_screen"))
        {
            return m_objMainControllerHandle.PreviousScreenName;
        }
        return "new_owned_robot_screen";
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
    /// Ignored while the app is pinned; an open reward popup is closed first and consumes the key,
    /// otherwise the back screen is shown.
    /// </summary>
    public void HandleBackKey()
    {
        if (AndroidNativeManager.IsAppInPinnedMode())
            return;
        if (CareerRewardPoup.gameObject.activeSelf)
        {
            CareerRewardPoup.gameObject.SetActive(false);
            return;
        }
        m_objMainControllerHandle.ShowScreen(GetBackScreenName(), true);
    }

    /// <summary>
    /// Dispatches by the pressed button's name: yes quits the application, no or the popup close
    /// button closes the popup, any other name does nothing.
    /// </summary>
    private void CallbackExitConfirmation(IUIObject obj)
    {
        switch (obj.name)
        {
            case "yes_button":
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
                Application.Quit();
                break;
            case "no_button":
            case "popup_close_btn":
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                ClosePopUpMessage();
                break;
        }
    }

    /// <summary>
    /// The sender is matched against each button's GameObject name, so the selection buttons need
    /// distinct names for the right branch to run.
    /// </summary>
    private void CallBackModeSelectionClicked(IUIObject obj)
    {
        Debug.LogError("############# CallBackModeSelectionClicked ");
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        if (obj.name == m_btnCareer.name)
        {
            Debug.LogError("############# m_objCareerBtn ");
            SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
            if (Globals.gRGAEnable)
                Globals.SendRGA("Mode_Selection", "Career", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            m_objMainControllerHandle.ShowScreen("CareerScreen", true);
        }
        else if (obj.name == m_btnChallenges.name)
        {
            Debug.LogError("############# m_objChallengesBtn ");
            SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
            if (Globals.gRGAEnable)
                Globals.SendRGA("Mode_Selection", "Challenges", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            m_objMainControllerHandle.ShowScreen("challenge_mode_selection", true);
        }
        else if (obj.name == m_btnTag.name)
        {
            // Tag mode drops any custom robot, marks the fight mode as Tag and Globals.isTagMode
            // as true, then requests the Loading scene with the Tag destination filled in.
            if (MainController.m_objCustomRobot != null)
            {
                MainController.m_objCustomRobot = null;
            }
            if (Globals.gRGAEnable)
                Globals.SendRGA("Mode_Selection", "Tag", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            FightAnalysisData.Instance.FightModePlayed = eGameModes.TAG_MODE;
            Globals.isTagMode = true;

            if (Debug.isDebugBuild) Debug.Log("Loading tag scene");

            Globals.LastScreenInfo.CurrentScreen = "TagLadderSelectionScreen";
            Globals.LastScreenInfo.Contoller = 5;
            Globals.eCurrLoadingType = eLoadingType.LOADING6;
            Globals.NextLeveltoLoad = "TagTeamScene";
            Application.LoadLevel("Loading");
            if (Debug.isDebugBuild) Debug.Log("Done loading tag scene");
            Debug.LogError("############# m_objTagBtn ");
            SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
            if (Debug.isDebugBuild) Debug.Log("Playing SOund");
        }
        else if (obj.name == m_btnPvp.name)
        {
            GotoPVPScene();
        }
    }

    #region Tournament Methods

    /// <summary>
    /// Opens the reward popup and, a tenth of a second later, scrolls it to the player's region;
    /// the event label carries the region 1-based, so tier 0 is sent as R1.
    /// </summary>
    void CallBackCareerModeRewardBtnClicked(IUIObject obj)
    {
        CareerRewardPoup.gameObject.SetActive(true);
        // Invoke looks the method up by its name string, so renaming InitiateScrollList stops this
        // call without a compile error.
        Invoke("InitiateScrollList", 0.1f);
        if (Globals.gRGAEnable)
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Reward_Info_Button_Click", "R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString(), string.Empty, string.Empty, string.Empty);
    }

    private void CallBackCareerModeRewardCloseBtnClicked(IUIObject obj)
    {
        CareerRewardPoup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds a fresh unlock-popup object for each tap, positions it at the local origin and hands
    /// it to the base popup with the two locked-description lines.
    /// </summary>
    private void CBChallengedLockedBtnClicked(IUIObject obj)
    {
        GameObject go = (GameObject)Instantiate(AssetBundles.LoadResource(@"menuprefabs/Challenges/Challenge_UnlockPopUp"));
        ChangSpriteTextObject(go);
        go.transform.localPosition = Vector3.zero;
        string desc = GetValueText("challenges_lock_1_text") + "\n" + GetValueText("challenges_lock_2_text");
        ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("locked_text"), desc, go, new EZValueChangedDelegate(ChallengedLockedPopUp));
    }

    /// <summary>
    /// Shows the shared MainController unlock popup in its Tag-locked variant.
    /// </summary>
    private void TagLockedBtnClicked(IUIObject obj)
    {
        TagModeUnlockPopUp.m_ePopupType = eModeUnlockType.TAG_LOCK;
        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.TAG_MODE_UNLOCK_POPUP);
    }

    /// <summary>
    /// Shared close handler for the locked-challenges popup and the tutorial unlock popup; only the
    /// tutorial all-modes step persists the challenges unlock on close.
    /// </summary>
    private void ChallengedLockedPopUp(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
        if (eModeSel_InternalTutStates == eMODESEL_TUTORIALSTATES.MODESEL_ALLMODES_UNLOCK)
        {
            bIsChallngeModeUnlocked = true;
        }
        ClosePopUpMessage();
    }

    private void TagLockedPopUp(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
        ClosePopUpMessage();
    }

    /// <summary>
    /// Region name comes from a key built from the tier, e.g. tier 0 reads 0_fullname_text;
    /// progress shows the fight index 1-based over that tier's total, so index 4 reads 5/ followed
    /// by the total.
    /// </summary>
    private void UpdateAllModeProgress()
    {
        m_region_text.Text = GetValueText((Tournament.Instance.CurrentProgressedTier) + "_fullname_text");
        m_region_prog_text.Text = (Tournament.Instance.PlayerProgressionFightIndex + 1) + "/" + Tournament.Instance.GetTotalFights(Tournament.Instance.CurrentProgressedTier);
    }

    #endregion

    #region Tutorial

    /// <summary>
    /// Maps the global tutorial state to this screen's steps; NEWOWN_NAVIGATE_MAP also maps to the
    /// tournament intro, and any unmapped state gives INVALID, which ShowTutorial's default case
    /// hides.
    /// </summary>
    private eMODESEL_TUTORIALSTATES GetInternalTutState()
    {
        if (Globals.CurrTutorialState == eTutorialStates.MODESEL_FORCE_INTRO)
        {
            return eMODESEL_TUTORIALSTATES.MODESEL_FIRST_ENTRY;
        }
        else if (Globals.CurrTutorialState == eTutorialStates.MODESEL_TOURNAMENT_INTRO)
        {
            return eMODESEL_TUTORIALSTATES.MODESEL_TOURNAMENT_INTRO;
        }
        else if (Globals.CurrTutorialState == eTutorialStates.MODESEL_TOURNAMENTINTRO_COMPLETE)
        {
            return eMODESEL_TUTORIALSTATES.MODESEL_TOURNAMENTINTRO_COMPLETE;
        }
        else if (Globals.CurrTutorialState == eTutorialStates.MODESEL_ALLMODES_UNLOCK)
        {
            return eMODESEL_TUTORIALSTATES.MODESEL_ALLMODES_UNLOCK;
        }
        else if (Globals.CurrTutorialState == eTutorialStates.NEWOWN_NAVIGATE_MAP)
        {
            return eMODESEL_TUTORIALSTATES.MODESEL_TOURNAMENT_INTRO;
        }
        return eMODESEL_TUTORIALSTATES.INVALID;
    }

    /// <summary>
    /// Hides the tutorial root, both arrows and the overlay; the Tag and PvP arrows are not touched
    /// here.
    /// </summary>
    private void HideTutorial()
    {
        m_transTutorial.gameObject.SetActive(false);
        m_objcareer_arrow.gameObject.SetActive(false);
        m_objchallenge_arrow.gameObject.SetActive(false);
        m_OverlayBG.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets the tutorial visuals first, then lets the step decide; every step except the last and
    /// the default shows challenges as locked.
    /// </summary>
    private void ShowTutorial()
    {
        Debug.LogError("################ Globals.CurrTutorialState=" + Globals.CurrTutorialState);
        m_transTutorial.gameObject.SetActive(true);
        m_transSmallMax.gameObject.SetActive(false);
        m_objcareer_arrow.gameObject.SetActive(false);
        m_objchallenge_arrow.gameObject.SetActive(false);
        m_objCareerModeRewardBtn.controlIsEnabled = true;
        switch (eModeSel_InternalTutStates)
        {
            // The first three steps share one branch: the overlay ignores taps, the career
            // container and arrow are brought forward with a bobbing arrow, and the reward button
            // is disabled.
            case eMODESEL_TUTORIALSTATES.MODESEL_FIRST_ENTRY:
            case eMODESEL_TUTORIALSTATES.MODESEL_RAIDEN_INTRO:
            case eMODESEL_TUTORIALSTATES.MODESEL_FRESPARRING_INTRO:
                {
                    Debug.LogError("############## MODESEL_FRESPARRING_INTRO ");
                    m_OverlayBG.controlIsEnabled = false;
                    m_transTutorial.gameObject.SetActive(true);
                    Utility.UnhideTransform(m_objCareerModeBtn.transform, -2.7f);
                    m_objcareer_arrow.gameObject.SetActive(true);
                    Utility.UnhideTransform(m_objcareer_arrow.transform, -2.7f);
                    // Arrow movement is delegated to MainController's move system with the amounts
                    // given here.
                    m_objMainControllerHandle.obj_MoveSystem.LoopY(m_objcareer_arrow.transform, 0.15f, 0.13f, 0.0f);
                    m_transSmallMax.gameObject.SetActive(true);
                    m_objSmallMaxText.Text = GetValueText("mode_selection_step_1");
                    m_objcontinue_text.Text = GetValueText("continue_text");

                    m_objChallengesModeBtn.gameObject.SetActive(false);
                    m_objChallengesModeBtnLocked.gameObject.SetActive(true);
                    m_objCareerModeRewardBtn.controlIsEnabled = false;
                }
                break;
            // Same visuals as the first steps with the second message, but it also advances the
            // global tutorial state, so the next showing takes the intro-complete branch.
            case eMODESEL_TUTORIALSTATES.MODESEL_TOURNAMENT_INTRO:
                {
                    Debug.LogError("############## MODESEL_TOURNAMENT_INTRO ");

                    m_OverlayBG.controlIsEnabled = false;
                    m_transTutorial.gameObject.SetActive(true);
                    Utility.UnhideTransform(m_objCareerModeBtn.transform, -2.7f);
                    m_objcareer_arrow.gameObject.SetActive(true);
                    Utility.UnhideTransform(m_objcareer_arrow.transform, -2.7f);
                    m_objMainControllerHandle.obj_MoveSystem.LoopY(m_objcareer_arrow.transform, 0.15f, 0.13f, 0.0f);
                    m_transSmallMax.gameObject.SetActive(true);
                    m_objSmallMaxText.Text = GetValueText("mode_selection_step_2");
                    m_objcontinue_text.Text = GetValueText("continue_text");

                    m_objChallengesModeBtn.gameObject.SetActive(false);
                    m_objChallengesModeBtnLocked.gameObject.SetActive(true);
                    m_objCareerModeRewardBtn.controlIsEnabled = false;

                    Globals.CurrTutorialState = eTutorialStates.MODESEL_TOURNAMENTINTRO_COMPLETE;
                }
                break;
            // After the intro only the challenges lock remains; the tutorial root is hidden.
            case eMODESEL_TUTORIALSTATES.MODESEL_TOURNAMENTINTRO_COMPLETE:
                {
                    m_transTutorial.gameObject.SetActive(false);
                    m_objChallengesModeBtn.gameObject.SetActive(false);
                    m_objChallengesModeBtnLocked.gameObject.SetActive(true);
                }
                break;
            // Runs the unlock presentation only while the challenges flag is unset; once
            // ChallengedLockedPopUp has saved it, later showings just hide the tutorial.
            case eMODESEL_TUTORIALSTATES.MODESEL_ALLMODES_UNLOCK:
                {
                    if (!bIsChallngeModeUnlocked)
                    {
                        // Here the overlay accepts taps, so tapping it calls HideTutorial.
                        m_OverlayBG.controlIsEnabled = true;
                        m_transSmallMax.gameObject.SetActive(true);
                        m_transSmallMax.localPosition = new Vector3(-4.1f, 9f, 0f);
                        Utility.UnhideTransform(m_objChallengesModeBtn.transform, -2.7f);
                        m_objchallenge_arrow.gameObject.SetActive(true);
                        Utility.UnhideTransform(m_objchallenge_arrow.transform, -2.7f);
                        m_objMainControllerHandle.obj_MoveSystem.LoopY(m_objchallenge_arrow.transform, 0.75f, .275f, 0.0f);
                        m_objSmallMaxText.Text = GetValueText("mode_selection_step_3");
                        m_objcontinue_text.Text = GetValueText("continue_text");

                        // The unlock effect is parented under the popup object so both are passed
                        // to the popup together.
                        GameObject go = (GameObject)Instantiate(AssetBundles.LoadResource(@"menuprefabs/Challenges/Challenge_UnlockPopUp"));
                        GameObject vfx = (GameObject)Instantiate(AssetBundles.LoadResource(@"menuprefabs/Challenges/unlocked_vfx"));
                        vfx.transform.parent = go.transform;
                        ChangSpriteTextObject(go);
                        go.transform.localPosition = Vector3.zero;
                        string desc = GetValueText("challenges_unlock_1_text") + "\n" + GetValueText("challenges_unlock_2_text");
                        ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("challenges_unlock_3_text"), desc, go, new EZValueChangedDelegate(ChallengedLockedPopUp));
                        SoundMangerHandle.PlaySound(SoundEffect.BYOR_Daily_Reward_Appear);
                        m_objChallengesModeBtn.gameObject.SetActive(true);
                        m_objChallengesModeBtnLocked.gameObject.SetActive(false);
                    }
                    else
                    {
                        HideTutorial();
                    }
                }
                break;
            default:
                {
                    m_transTutorial.gameObject.SetActive(false);
                    m_objcareer_arrow.gameObject.SetActive(false);
                    m_objchallenge_arrow.gameObject.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// Only wired up for taps while the overlay is enabled by the all-modes unlock step.
    /// </summary>
    private void CallBackOverlayBGClicked(IUIObject obj)
    {
        HideTutorial();
    }

    #endregion

    /// <summary>
    /// Ignored while the app is pinned; otherwise asks yes or no and routes the answer to
    /// CallbackExitConfirmation.
    /// </summary>
    public void ShowQuitConfirmationPopup()
    {
        if (AndroidNativeManager.IsAppInPinnedMode())
            return;
        base.ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, GetValueText("exit_confirmation_title"), GetValueText("exit_confirmation_txt"), null, new EZValueChangedDelegate(CallbackExitConfirmation));
    }

    /// <summary>
    /// Highlights and scrolls to the player's tier, clamped to item 4: tier 6 uses item 4, tier 2
    /// uses item 2. The scroll list must already hold at least as many items as the chosen index.
    /// </summary>
    private void InitiateScrollList()
    {
        if (Tournament.Instance.CurrentProgressedTier > 4)
        {
            GameObject obj = m_scrollTournament.GetItem(4).gameObject;
            Utility.FindTransform(obj.transform, "bg").localScale = scaledItem;
            m_scrollTournament.ScrollToItem(4, 0.1f);
            UpdateTimeAttackSection(4);
        }
        else
        {
            GameObject obj = m_scrollTournament.GetItem(Tournament.Instance.CurrentProgressedTier).gameObject;
            Utility.FindTransform(obj.transform, "bg").localScale = scaledItem;
            m_scrollTournament.ScrollToItem(Tournament.Instance.CurrentProgressedTier, 0.1f);
            UpdateTimeAttackSection(Tournament.Instance.CurrentProgressedTier);
        }
    }

    /// <summary>
    /// Forwards the snapped item's index so the highlight follows the player's scrolling.
    /// </summary>
    private void SnappedScrollItem(IUIListObject obj)
    {
        UpdateTournamentScrollList(obj.Index);
    }

    /// <summary>
    /// Scales the snapped item's background up and every other one back to normal, then repositions
    /// the items so spacing follows the new scales.
    /// </summary>
    private void UpdateTournamentScrollList(int iSnappedIndex)
    {
        for (int i = 0; i < m_scrollTournament.Count; i++)
        {
            GameObject obj = m_scrollTournament.GetItem(i).gameObject;
            if (i != iSnappedIndex)
            {
                Utility.FindTransform(obj.transform, "bg").localScale = Vector3.one;
            }
            else
            {
                Utility.FindTransform(obj.transform, "bg").localScale = scaledItem;
            }
            // Every item is searched for the name key of the current tier; only the item at the
            // player's tier gets the highlight colour, the rest turn white.
            Transform trans = Utility.FindTransform(obj.transform, Tournament.Instance.CurrentProgressedTier + "_fullname_text");
            if (trans != null)
                trans.GetComponent<SpriteText>().SetColor((i == Tournament.Instance.CurrentProgressedTier) ? m_clrHighlight : Color.white);
        }
        m_scrollTournament.RepositionItems();
    }

    /// <summary>
    /// Same highlighting for the time-attack group, addressed by a 1-based region name, so index 0
    /// maps to region1_reward.
    /// </summary>
    private void UpdateTimeAttackSection(int iSnappedIndex)
    {
        // Walks five region entries, region1 to region5.
        for (int i = 0; i < 5; i++)
        {
            Transform rewards = Utility.FindTransform(trans_timeattk_rewards, "region" + (i + 1) + "_reward");
            if (i != iSnappedIndex)
            {
                Utility.FindTransform(rewards.transform, "grayBg").localScale = Vector3.one;
            }
            else
            {
                Utility.FindTransform(rewards.transform, "grayBg").localScale = scaledItem;
            }
            Transform trans = Utility.FindTransform(rewards.transform, Tournament.Instance.CurrentProgressedTier + "_fullname_text");
            if (trans != null)
                trans.GetComponent<SpriteText>().SetColor((i == Tournament.Instance.CurrentProgressedTier) ? m_clrHighlight : Color.white);
        }
    }

    #region PVP
    /// <summary>
    /// PvP opens only from tier 1 upward; at tier 0 the shared unlock popup is shown in its
    /// PvP-locked variant.
    /// </summary>
    private void CallbackPvPSelected(IUIObject obj)
    {
        if (Tournament.Instance.CurrentProgressedTier > 0)
        {
            GotoPVPScene();
        }
        else
        {
            TagModeUnlockPopUp.m_ePopupType = eModeUnlockType.PVP_LOCK;
            m_objMainControllerHandle.ShowCustomPopUp(ePopupType.TAG_MODE_UNLOCK_POPUP);
        }

    }

    /// <summary>
    /// Offline shows a popup and stops. Online, the PvP flag is raised before the login check, so
    /// when the user is not logged in only MainController.initAsyncPlugin runs and no scene loads.
    /// </summary>
    public void GotoPVPScene()
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        if (!InternetCheker.bInternetAvailable)
        {
            base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, "", GetValueText("no_internet_msg"), null, ((callBack) =>
            {
                SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ClosePopUpMessage();
            }));
            return;
        }
        Globals.IsPvPBtnClicked = true;
        if (!Globals.IsUserLoggedIn)
        {
            m_objMainControllerHandle.initAsyncPlugin();
        }
        else
        {
            // With a logged-in user the custom robot is dropped, PvPController is initialised and
            // the fight data and Globals are filled before the Loading scene is requested.
            if (MainController.m_objCustomRobot != null)
            {
                MainController.m_objCustomRobot = null;
            }
            PvPController.Init();
            FightAnalysisData.Instance.FightModePlayed = eGameModes.PVP;
            FightAnalysisData.Instance.CriticalDamageFileName = "no";
            Globals.isTagMode = false;
            Globals.LastScreenInfo.CurrentScreen = "NONE";
            Globals.LastScreenInfo.Contoller = 7;
            Globals.eCurrLoadingType = eLoadingType.LOADING11;
            Globals.NextLeveltoLoad = "PVPScene";
            UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
            SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
            if (Globals.gRGAEnable)
                Globals.SendRGA("Mode_Selection", "PVP", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }

    #endregion
}
