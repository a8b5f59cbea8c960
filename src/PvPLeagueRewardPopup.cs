/*
 * Shows a four-tab PvP league popup (leaderboard, rank rewards, milestone rewards and daily
 * rewards) built from an RG_League and the player's RG_GameScores. Callers set the league with
 * SetLeague, which caches the parsed reward dictionaries, and assign m_objGameScore. They then
 * call ShowPopUp, which clears every scroll list, activates the object, and renders the current
 * tab and the header. Each tab's Create*List method fills its scroll list only while that list is
 * empty, so switching tabs reuses rows already built until the next ShowPopUp clears them. Tab
 * radio buttons route through SetPopupTabType and DisplayPopupType. LateUpdate refreshes the
 * header timer, the header colour and the daily countdown every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using RG_Async;

public class PvPLeagueRewardPopup : PopupMessageScreen
{
    /// <summary>
    /// Tabs of the popup. The current value lives in m_ePopupTab, and each value maps to one radio
    /// button and one panel transform.
    /// </summary>
    public enum ePopupTabs
    {
        LEADERBOARD_TAB,
        RANK_REWARD_TAB,
        MILESTONE_REWARD_TAB,
        DAILY_REWARD_TAB,
    }

    /// <summary>
    /// Header background colours that LateUpdate picks by league status: UpComing, Started with
    /// more time left, Started near its end, and any other status.
    /// </summary>
    Color futureClr = new Color(0.941f, 0.0588f, 0.0588f);
    Color activeClr = new Color(0.145f, 0.407f, 0.804f);
    Color abtToFinishClr = new Color(0.87f, 0.376f, 0.0784f);
    Color concludedClr = new Color(0.125f, 0.647f, 0.262f);

    /// <summary>
    /// Tab shown by DisplayPopupType. It is written only through SetPopupTabType and also read by
    /// LateUpdate to decide whether the daily countdown ticks.
    /// </summary>
    ePopupTabs m_ePopupTab;

    /// <summary>
    /// Score data assigned from outside. GetScore, the leaderboard rows and the footer read its
    /// global, nearBy and you entries, and the leaderboard is built only when its id equals the id
    /// of the league's first leaderboard config.
    /// </summary>
    public RG_GameScores m_objGameScore;

    /// <summary>
    /// League whose data every tab shows. SetLeague must run before ShowPopUp, because the header,
    /// every tab and LateUpdate dereference it.
    /// </summary>
    public RG_League m_League;
    /// <summary>
    /// Reward tables filled by SetLeague. Milestone entries are keyed by score threshold and daily
    /// entries by the score requirement shown in each row heading, while the rank table is read by
    /// keys 0 through Count-1.
    /// </summary>
    Dictionary<int, RewardBox> rankRewardList;
    Dictionary<int, RewardBox> milestoneRewardList;
    Dictionary<int, RewardBox> dailyRewardList;

    /// <summary>
    /// Found once by GameObject name in GetAllHandler; the close button and the analytics call go
    /// through it.
    /// </summary>
    PVPUIController m_objPVPController;

    /// <summary>
    /// One scroll list per tab. A list is rebuilt only when its Count is zero, and ResetAllTabs
    /// empties all four.
    /// </summary>
    UIScrollList m_scrollListLeaderboard = null;
    UIScrollList m_scrollListRankReward = null;
    UIScrollList m_scrollListMilestoneReward = null;
    UIScrollList m_scrollListDailyReward = null;

    /// <summary>
    /// Scroll sliders per tab, hidden by the builders when the rows fit without scrolling.
    /// </summary>
    UISlider m_SliderLeaderboard = null;
    UISlider m_SliderRankReward = null;
    UISlider m_SliderMilestoneReward = null;
    UISlider m_SliderDailyReward = null;

    /// <summary>
    /// Tab radio buttons that share CallBackLeagueBtnClicked and are told apart by GameObject name.
    /// </summary>
    UIRadioBtn rbtn_leaderboard = null;
    UIRadioBtn rbtn_rankReward = null;
    UIRadioBtn rbtn_milestoneReward = null;
    UIRadioBtn rbtn_dailyReward = null;

    UIButton m_CloseBtn;

    UISlider m_TopRewardSlider = null;

    /// <summary>
    /// PopUpwindow holds the header, and the four transforms below are the tab panels that
    /// DisplayPopupType switches on one at a time.
    /// </summary>
    Transform PopUpwindow;
    Transform m_transLeaderboard;
    Transform m_transRankReward;
    Transform m_transMilestoneReward;
    Transform m_transDailyReward;
    
    /// <summary>
    /// Row background for the current player's entry, in both the top and the nearby sections of
    /// the leaderboard.
    /// </summary>
    Color color_light_blue_for_lb_player = new Color(140f / 255, 90f / 255f, 220f / 255f);

    Color color_voilet_bright = Color.white;
    /// <summary>
    /// Rank badge colours: the player's own nearby row, then ranks 1, 2 and 3 of the top section.
    /// </summary>
    Color color_self_lb_item_rankbg = new Color(34f / 255f, 231f / 255f, 43f / 255f);
    Color color_top1_lb_item_rankbg = new Color(255f / 255f, 101f / 255f, 9f / 255f);
    Color color_top2_lb_item_rankbg = new Color(255f / 255f, 144f / 255f, 0f);
    Color color_top3_lb_item_rankbg = new Color(255f / 255f, 200f / 255f, 0f);
    Color color_self_lb_item_text = Color.white;
    /// <summary>
    /// Fully transparent background given to the rank reward row that matches the player's current
    /// bracket.
    /// </summary>
    Color color_transparent = new Color(1f, 1f, 1f, 0f);
    Color color_voilet_2 = new Color(35f / 255f, 23f / 255f, 52f / 255f);
    Color color_voilet_3 = new Color(35f / 255f, 23f / 255f, 52f / 255f);
    Color color_green_1 = new Color(55f / 255f, 154f / 255f, 68f / 255f);
    /// <summary>
    /// Milestone footer texts (streak, multiplier, score) and daily tab texts, filled by
    /// DisplayPopupType, UpdateDailyRewardText and LateUpdate.
    /// </summary>
    SpriteText winsteak_value;
    SpriteText multiplier_value;
    SpriteText milestonepoints_value;
    SpriteText event_name;
    SpriteText event_timer_heading;
    SpriteText event_timer;
    SpriteText countdown_timer;
    SpriteText league_score;
    SpriteText bottom_reward_msg;

    /// <summary>
    /// Header objects: SetUpHeader sets the name and status text, and LateUpdate keeps the timer
    /// text and background colour current.
    /// </summary>
    UIButton league_bg;
    SpriteText league_name;
    SpriteText league_status;
    SpriteText league_timer;
    Transform running_league_header;

    /// <summary>
    /// The base Start runs first. GetAllHandler must precede InitScreen, because InitScreen writes
    /// headings through the radio buttons and the leaderboard transform that GetAllHandler looks
    /// up.
    /// </summary>
    void Start()
    {
        base.Start();
        GetAllHandler();
        InitScreen();
    }

    /// <summary>
    /// Caches every UI reference by child name and sets the button callbacks. The controller lookup
    /// is skipped when it is already set, but every other reference is looked up again on each
    /// call.
    /// </summary>
    public void GetAllHandler()
    {
        if (m_objPVPController == null)
        {
            m_objPVPController = GameObject.Find("PVPUIController").GetComponent<PVPUIController>();
        }

        m_CloseBtn = Utility.FindTransform(m_CM, "popup_close_btn").GetComponent<UIButton>();
        m_CloseBtn.SetValueChangedDelegate(CallBackCloseClicked);

        rbtn_leaderboard = Utility.FindTransform(m_CM, "leaderboard_tab").GetComponent<UIRadioBtn>();
        rbtn_rankReward = Utility.FindTransform(m_CM, "rank_reward_tab").GetComponent<UIRadioBtn>();
        rbtn_milestoneReward = Utility.FindTransform(m_CM, "milestone_reward_tab").GetComponent<UIRadioBtn>();
        rbtn_dailyReward = Utility.FindTransform(m_CM, "daily_reward_tab").GetComponent<UIRadioBtn>();

        // All four tabs share one handler. CallBackLeagueBtnClicked compares the sender's name
        // with each button's name, so the four tab objects need distinct names.
        rbtn_leaderboard.SetValueChangedDelegate(CallBackLeagueBtnClicked);
        rbtn_rankReward.SetValueChangedDelegate(CallBackLeagueBtnClicked);
        rbtn_milestoneReward.SetValueChangedDelegate(CallBackLeagueBtnClicked);
        rbtn_dailyReward.SetValueChangedDelegate(CallBackLeagueBtnClicked);

        // Header objects sit under PopUpwindow at fixed relative paths. The per-tab lookups below
        // search inside each tab's own transform, so the child names Scrollist and slider can
        // repeat across tabs.
        PopUpwindow = Utility.FindTransform(m_CM, "PopUpwindow");
        league_bg = PopUpwindow.Find("popup_header/league_info").GetComponent<UIButton>();
        league_name = PopUpwindow.Find("popup_header/league_info/league_name").GetComponent<SpriteText>();
        league_status = PopUpwindow.Find("popup_header/league_info/league_status").GetComponent<SpriteText>();
        league_timer = PopUpwindow.Find("popup_header/league_info/league_timer").GetComponent<SpriteText>();

        m_transLeaderboard = Utility.FindTransform(m_CM, "Leaderboard");
        m_scrollListLeaderboard = Utility.FindTransform(m_transLeaderboard, "Scrollist").GetComponent<UIScrollList>();
        m_SliderLeaderboard = Utility.FindTransform(m_transLeaderboard, "slider").GetComponent<UISlider>();

        m_transRankReward = Utility.FindTransform(m_CM, "RankReward");
        m_scrollListRankReward = Utility.FindTransform(m_transRankReward, "Scrollist").GetComponent<UIScrollList>();
        m_SliderRankReward = Utility.FindTransform(m_transRankReward, "slider").GetComponent<UISlider>();

        m_transMilestoneReward = Utility.FindTransform(m_CM, "MilestoneReward");
        m_scrollListMilestoneReward = Utility.FindTransform(m_transMilestoneReward, "Scrollist").GetComponent<UIScrollList>();
        m_SliderMilestoneReward = Utility.FindTransform(m_transMilestoneReward, "slider").GetComponent<UISlider>();
        winsteak_value = Utility.FindTransform(m_transMilestoneReward, "winsteak_value").GetComponent<SpriteText>();
        multiplier_value = Utility.FindTransform(m_transMilestoneReward, "multiplier_value").GetComponent<SpriteText>();
        milestonepoints_value = Utility.FindTransform(m_transMilestoneReward, "milestonepoints_value").GetComponent<SpriteText>();

        m_transDailyReward = Utility.FindTransform(m_CM, "DailyReward");
        m_scrollListDailyReward = Utility.FindTransform(m_transDailyReward, "Scrollist").GetComponent<UIScrollList>();
        m_SliderDailyReward = Utility.FindTransform(m_transDailyReward, "slider").GetComponent<UISlider>();
        countdown_timer = Utility.FindTransform(m_transDailyReward, "countdown_timer").GetComponent<SpriteText>();
        league_score = Utility.FindTransform(m_transDailyReward, "league_score").GetComponent<SpriteText>();
        bottom_reward_msg = Utility.FindTransform(m_transDailyReward, "bottom_reward_msg").GetComponent<SpriteText>();

        // Shown only while the league is Started; UpdateDailyRewardText toggles it.
        running_league_header = Utility.FindTransform(m_transDailyReward, "running_league_header");
    }

    /// <summary>
    /// Fills the localized, upper-cased tab titles and leaderboard column headings. The third
    /// column starts as medal_text, and CreateLeaderboardList switches it to score_text when it
    /// adds a nearby section.
    /// </summary>
    void InitScreen()
    {
        Utility.FindTransform(rbtn_leaderboard.transform, "leaderboard_heading").GetComponent<SpriteText>().Text = GetValueText("gc_leaderbd_bt_text").ToUpper();
        Utility.FindTransform(rbtn_rankReward.transform, "rank_reward_heading").GetComponent<SpriteText>().Text = GetValueText("rank_reward_text").ToUpper();
        Utility.FindTransform(rbtn_milestoneReward.transform, "milestone_reward_heading").GetComponent<SpriteText>().Text = GetValueText("milestone_reward_text").ToUpper();
        Utility.FindTransform(rbtn_dailyReward.transform, "daily_reward_heading").GetComponent<SpriteText>().Text = GetValueText("daily_reward_text").ToUpper();

        Utility.FindTransform(m_transLeaderboard, "rank_heading").GetComponent<SpriteText>().Text = GetValueText("rank_text").ToUpper();
        Utility.FindTransform(m_transLeaderboard, "user_name_heading").GetComponent<SpriteText>().Text = GetValueText("top_player_text").ToUpper();
        Utility.FindTransform(m_transLeaderboard, "score_heading").GetComponent<SpriteText>().Text = GetValueText("medal_text").ToUpper();
    }

    /// <summary>
    /// Plays the tap sound for every value change of any tab button, then switches tab only for the
    /// button that became selected.
    /// </summary>
    void CallBackLeagueBtnClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // A change to false does nothing beyond the sound. If the name matches none of the four
        // buttons, DisplayPopupType still runs and redraws the previous tab.
        if ((obj as UIRadioBtn).Value == true)
        {
            if (obj.name == rbtn_leaderboard.name)
            {
                SetPopupTabType(ePopupTabs.LEADERBOARD_TAB);
            }
            else if (obj.name == rbtn_rankReward.name)
            {
                SetPopupTabType(ePopupTabs.RANK_REWARD_TAB);
            }
            else if (obj.name == rbtn_milestoneReward.name)
            {
                SetPopupTabType(ePopupTabs.MILESTONE_REWARD_TAB);
            }
            else if (obj.name == rbtn_dailyReward.name)
            {
                SetPopupTabType(ePopupTabs.DAILY_REWARD_TAB);
            }
            DisplayPopupType();
        }
    }

    /// <summary>
    /// Makes the radio buttons match m_ePopupTab. This matters when the tab was set from code
    /// through SetPopupTabType rather than by a tap.
    /// </summary>
    void UpdateSelectedTab()
    {
        switch (m_ePopupTab)
        {
            case ePopupTabs.LEADERBOARD_TAB:
                {
                    rbtn_leaderboard.Value = true;
                }
                break;

            case ePopupTabs.RANK_REWARD_TAB:
                {
                    rbtn_rankReward.Value = true;

                }
                break;

            case ePopupTabs.MILESTONE_REWARD_TAB:
                {
                    rbtn_milestoneReward.Value = true;
                }
                break;

            case ePopupTabs.DAILY_REWARD_TAB:
                {
                    rbtn_dailyReward.Value = true;
                }
                break;
        }
    }

    /// <summary>
    /// Stores the tab only. Nothing changes on screen until DisplayPopupType or ShowPopUp runs.
    /// </summary>
    public void SetPopupTabType(ePopupTabs ePopupTab)
    {
        m_ePopupTab = ePopupTab;
    }

    /// <summary>
    /// Clears all lists first, so each builder rebuilds from the current m_League and
    /// m_objGameScore. Without this, the rows of the previous showing would stay, because each
    /// builder skips a non-empty list. Only the current tab is built now; the other tabs build when
    /// first selected.
    /// </summary>
    public void ShowPopUp()
    {
        ResetAllTabs();
        gameObject.SetActive(true);
        // Applied to the whole popup here and again to each row as the builders create it.
        BaseScreen.ChangSpriteTextObject(gameObject);
        DisplayPopupType();
        SetUpHeader();
    }

    /// <summary>
    /// ClearList(true) on each tab list. The builders treat a Count of zero as the signal to
    /// rebuild.
    /// </summary>
    void ResetAllTabs()
    {
        m_scrollListLeaderboard.ClearList(true);
        m_scrollListRankReward.ClearList(true);
        m_scrollListMilestoneReward.ClearList(true);
        m_scrollListDailyReward.ClearList(true);
    }

    /// <summary>
    /// Only deactivates the object. The lists keep their rows until ShowPopUp clears them.
    /// </summary>
    public void HideScreen()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closing is delegated to the controller under PVP_REWARD_POPUP; if no controller was found,
    /// the tap does nothing.
    /// </summary>
    void CallBackCloseClicked(IUIObject obj)
    {
        if (m_objPVPController != null)
        {
            m_objPVPController.HideCustomPopUp(ePopupType.PVP_REWARD_POPUP);
        }
    }

    /// <summary>
    /// Syncs the radio buttons, shows exactly one tab panel, fills it, and then sends a view event
    /// when analytics are enabled.
    /// </summary>
    public void DisplayPopupType()
    {
        UpdateSelectedTab();
        PopUpwindow.gameObject.SetActive(true);
        switch (m_ePopupTab)
        {
            case ePopupTabs.LEADERBOARD_TAB:
                {
                    m_transLeaderboard.gameObject.SetActive(true);
                    m_transRankReward.gameObject.SetActive(false);
                    m_transMilestoneReward.gameObject.SetActive(false);
                    m_transDailyReward.gameObject.SetActive(false);

                    // The leaderboard unlocks when PvPController judges the current score eligible
                    // for rank rewards, or when the league is Completed. Otherwise the locked
                    // section shows the condition built from the league's RewardEligibility custom
                    // config, and no rows are built.
                    if (PvPController.Instance.IsEligibleForRankedRwd(m_League, (int)GetScore()) || m_League.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Completed)
                    {
                        Utility.FindTransform(m_transLeaderboard, "lb_locked_section").gameObject.SetActive(false);
                        Utility.FindTransform(m_transLeaderboard, "lb_unlocked_section").gameObject.SetActive(true);
                        CreateLeaderboardList();
                    }
                    else
                        {
                        Utility.FindTransform(m_transLeaderboard, "lb_locked_section").gameObject.SetActive(true);
                        Utility.FindTransform(m_transLeaderboard, "lb_locked_condition").GetComponent<SpriteText>().Text = Color.red + string.Format(GetValueText("pvp_leaderboard_condition_text"), PvPController.Instance.GetCustomConfig(m_League.customConfigs, "RewardEligibility")).ToUpper();
                        Utility.FindTransform(m_transLeaderboard, "lb_unlocked_section").gameObject.SetActive(false);
                    }
                    break;
                }

            case ePopupTabs.RANK_REWARD_TAB:
                {
                    m_transLeaderboard.gameObject.SetActive(false);
                    m_transRankReward.gameObject.SetActive(true);
                    m_transMilestoneReward.gameObject.SetActive(false);
                    m_transDailyReward.gameObject.SetActive(false);

                    SpriteText rank_reward_msg = m_transRankReward.Find("header/rank_reward_msg").GetComponent<SpriteText>();
                    // A completed league shows no message. A running one tells an eligible player
                    // about the inbox reward, or repeats the RewardEligibility condition to one
                    // who is not eligible.
                    if (m_League.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Completed)
                    {
                        rank_reward_msg.Text = string.Empty;
                    }
                    else
                    { 
                        rank_reward_msg.Text = PvPController.Instance.IsEligibleForRankedRwd(m_League, (int)GetScore()) ? GetValueText("rank_reward_inbox_msg") : string.Format(GetValueText("pvp_leaderboard_rankcondition_text"), PvPController.Instance.GetCustomConfig(m_League.customConfigs, "RewardEligibility")).ToUpper();
                    }
                    // The list is built only when empty, but the message above is refreshed on
                    // every visit to this tab.
                    CreateRankRewardList();
                }
                break;

            case ePopupTabs.MILESTONE_REWARD_TAB:
                {
                    m_transLeaderboard.gameObject.SetActive(false);
                    m_transRankReward.gameObject.SetActive(false);
                    m_transMilestoneReward.gameObject.SetActive(true);
                    m_transDailyReward.gameObject.SetActive(false);
                    // A completed league hides the footer with win streak, multiplier and score.
                    // Otherwise those values are refreshed on each visit, even when the list
                    // itself is reused.
                    if (m_League.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Completed)
                    {
                        m_transMilestoneReward.Find("footer_bg").gameObject.SetActive(false);
                    }
                    else
                    {
                        m_transMilestoneReward.Find("footer_bg").gameObject.SetActive(true);
                      
                     winsteak_value.Text = GetWinSteak().ToString();
                     // Two decimals with at least one integer digit, so a multiplier of 1.25 shows
                     // "X 1.25" and 2 shows "X 2.00".
                     multiplier_value.Text = "X " + GetMultiplier().ToString("#0.00");

                     milestonepoints_value.Text = (GetScore()).ToString();
                    }
                    CreateMilestoneRewardList();
                }
                break;

            case ePopupTabs.DAILY_REWARD_TAB:
                {
                    m_transLeaderboard.gameObject.SetActive(false);
                    m_transRankReward.gameObject.SetActive(false);
                    m_transMilestoneReward.gameObject.SetActive(false);
                    m_transDailyReward.gameObject.SetActive(true);

                    // The texts are refreshed on each visit; the list is built only when empty.
                    UpdateDailyRewardText();
                    CreateDailyRewardList();

                }
                break;
        }
        // The event carries the controller's current screen, the tab name, the streak, the
        // formatted multiplier and the score, with the remaining fields empty. It reads
        // m_objPVPController, which GetAllHandler sets.
        if (Globals.gRGAEnable)
        {
            Globals.SendRGA("PVP_View_Rewards", m_objPVPController.sCurrentScreen, m_ePopupTab.ToString(), GetWinSteak().ToString(),
                GetMultiplier().ToString("#0.00"), GetScore().ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Caches the league and parses its three reward tables through PvPController. The tables stay
    /// as parsed until SetLeague runs again, and rows already in the scroll lists are not cleared
    /// here, so the new league appears after the next ShowPopUp clears them.
    /// </summary>
    public void SetLeague(RG_League league, RG_AsyncMultiplayer.RG_LeagueStatus status)
    {
        m_League = league;
        rankRewardList = PvPController.Instance.ParseRankRewards(m_League.rewardConfigs);
        milestoneRewardList = PvPController.Instance.ParseMileStoenRewards(m_League.customConfigs);
        dailyRewardList = PvPController.Instance.GetDailyRewads(m_League);

        // The previous-day reward check runs only after the tables above are cached for this
        // league.
        PvPController.Instance.CheckForPreviousDayReward(m_League, true);
    }

    /// <summary>
    /// Fills the header name and status. The status reads ends_in_text for Started, starts_in_text
    /// for UpComing, and concluded_league_text for any other status.
    /// </summary>
    private void SetUpHeader()
    {
        league_name.Text = m_League.name;
        league_status.Text = m_League.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Started ? GetValueText("ends_in_text") :
                            m_League.Status == RG_AsyncMultiplayer.RG_LeagueStatus.UpComing ? GetValueText("starts_in_text") : GetValueText("concluded_league_text");
      
        // The literal "time" is replaced every frame by LateUpdate while the league is Started or
        // UpComing; completed leagues get an empty timer.
        league_timer.Text = m_League.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Completed ? string.Empty : "time";
    }

    /// <summary>
    /// Builds the leaderboard in two sections: the top rows from the global list, then, when the
    /// player is not among them, a heading plus the nearby rows inside the player's reward bracket.
    /// The footer shows the player's display name, bracket text, rank and score. rangeStartRank
    /// stays 0 unless the bracket is computed, and both the nearby ranks and the footer rank are
    /// shown relative to it.
    /// </summary>
    private void CreateLeaderboardList()
    {
        bool isPlayerEntryAdded = false;

        long rangeStartRank = 0;
        long rangeEndRank = 0;
        string rankRewardStr = string.Empty;

        Transform footer_bg = Utility.FindTransform(m_transLeaderboard, "footer_bg");
        Utility.FindTransform(footer_bg, "user_name_heading").GetComponent<SpriteText>().Text =  PvPData.Instance.GetDisplayName(RG_AsyncMultiplayer.Instance.CurrentPlayer.userName, RG_AsyncMultiplayer.Instance.CurrentPlayer.name, RG_AsyncMultiplayer.Instance.CurrentPlayer.email);

        // A completed league hides the header, slider and list and moves the footer up to y 5.75.
        // A running league shows them and puts the footer back at y -6.45, so a reused popup does
        // not keep the other layout.
        Vector3 pos = footer_bg.localPosition;
        if (m_League.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Completed)
        {
            m_transLeaderboard.Find("header").gameObject.SetActive(false);
            m_SliderLeaderboard.gameObject.SetActive(false);
            m_scrollListLeaderboard.gameObject.SetActive(false);
            pos.y = 5.75f;
            footer_bg.localPosition = pos;
        }
        else
        {
            m_transLeaderboard.Find("header").gameObject.SetActive(true);
            m_SliderLeaderboard.gameObject.SetActive(true);
            m_scrollListLeaderboard.gameObject.SetActive(true);
            pos.y = -6.45f;
            footer_bg.localPosition = pos;
        }

        // Rows are built only into an empty list, only with global entries present, and only when
        // the score data belongs to this league's first leaderboard config. The footer below is
        // also filled only under this condition.
        if (m_scrollListLeaderboard.Count == 0 && m_objGameScore != null && m_objGameScore.global != null && m_objGameScore.global.Count > 0 && m_objGameScore.id == m_League.leaderboardConfigs[0].id)
        {
            // A completed league builds no rows, but its footer is still filled below.
            if (m_League.Status != RG_AsyncMultiplayer.RG_LeagueStatus.Completed)
            {
                RewardBox rankRewardItem = null;
                // rankRewardItem stays null when there is no own entry or no bracket matches the
                // player's rank. That also turns off the nearby section further down.
                if (m_objGameScore.you != null)
                {
                    //get player's rank reward
                    rankRewardItem = PvPController.Instance.GetRankRewardBoxItemByRank(m_objGameScore.you.rank, m_objGameScore.you.totalEntries, m_League);
                    if (rankRewardItem != null)
                    {
                        rankRewardStr = GetRankRewardHeadingText(rankRewardItem);
                    }
                }
                // The number of top rows comes from the controller for this reward table and is
                // then cut to the number of global entries. For example, 50 requested with 12
                // entries gives 12 rows.
                int maxEntries = PvPController.Instance.GetMaxTopEntriesInLeaderboard(rankRewardList, m_League);
                GameObject lb_container = AssetBundles.LoadResource("menuprefabs/LiveEvents/pvp_lb_container", null, typeof(GameObject)) as GameObject;

                List<RG_GameScore> lb_global = m_objGameScore.global;
                if (lb_global != null)
                {
                    if (maxEntries > lb_global.Count)
                    {
                        maxEntries = lb_global.Count;
                    }
                    for (int i = 0; i < maxEntries; i++)
                    {
                        GameObject item = GameObject.Instantiate(lb_container) as GameObject;
                        // The name carries the row's position in the list, counting from 1.
                        item.name = "lb_" + lb_global[i].userName + "_" + (m_scrollListLeaderboard.Count + 1);

                        //assign rank
                        Utility.FindTransform(item.transform, "rank_val").GetComponent<SpriteText>().Text = lb_global[i].rank + string.Empty;

                        //assign name
                        Utility.FindTransform(item.transform, "user_name").GetComponent<SpriteText>().Text = PvPData.Instance.GetDisplayName(lb_global[i].userName, lb_global[i].name, lb_global[i].email); ;
                        Utility.FindTransform(item.transform, "user_name").GetComponent<SpriteText>().SetColor(Color.white);

                        // The player is detected by userName. A match highlights the row and
                        // prevents the nearby section from being added.
                        if (lb_global[i].userName == RG_AsyncMultiplayer.Instance.CurrentPlayer.userName)
                        {
                            Utility.FindTransform(item.transform, "bg").GetComponent<UIButton>().SetColor(color_light_blue_for_lb_player);
                            isPlayerEntryAdded = true;
                        }
                        // Ranks 1 to 3 get coloured rank badges. If the player has no own entry or
                        // ranks above 3, those rows show the TOP1 to TOP3 medal states and an
                        // empty score. If the player's own rank is at most 3, the medals are set
                        // to None and the scores are shown instead.
                        if (lb_global[i].rank > 0 && lb_global[i].rank <= 3)
                        {
                            long playerTopRank = -1;
                            if (m_objGameScore.you != null)
                            {
                                if (m_objGameScore.you.rank <= 3)
                                {
                                    playerTopRank = m_objGameScore.you.rank;
                                }
                            }

                            Utility.FindTransform(item.transform, "rank_bg").GetComponent<UIButton>().SetColor((lb_global[i].rank == 1) ? color_top1_lb_item_rankbg : ((lb_global[i].rank == 2) ? color_top2_lb_item_rankbg : color_top3_lb_item_rankbg));

                            if (playerTopRank == -1)
                            {
                                Utility.FindTransform(item.transform, "top_medal").GetComponent<UIStateToggleBtn>().SetToggleState("TOP" + lb_global[i].rank);
                                //reset score
                                Utility.FindTransform(item.transform, "score_val").GetComponent<SpriteText>().Text = string.Empty;
                            }
                            else
                            {
                                Utility.FindTransform(item.transform, "top_medal").GetComponent<UIStateToggleBtn>().SetToggleState("None");
                                Utility.FindTransform(item.transform, "score_val").GetComponent<SpriteText>().Text = lb_global[i].score + string.Empty;
                            }
                        }
                        else
                        {
                            //assign score for top 4+ players.
                            Utility.FindTransform(item.transform, "score_val").GetComponent<SpriteText>().Text = lb_global[i].score + string.Empty;
                            Utility.FindTransform(item.transform, "top_medal").GetComponent<UIStateToggleBtn>().SetToggleState("None");
                        }
                        // Each row is processed and added in global order, so the list order
                        // follows the order of m_objGameScore.global.
                        BaseScreen.ChangSpriteTextObject(item);
                        m_scrollListLeaderboard.AddItem(item);
                    }
                }

                //reward eligibility -- if not in the top list then check in nearby list
                if (!isPlayerEntryAdded && rankRewardItem != null)
                {
                    // Reached only when the player was not in the top rows and has a bracket.
                    // totalEntries is read from PvPData's cached scores under the league id, so
                    // that cache must hold this league here, or the dictionary indexer throws.
                    long totalEntries = PvPData.Instance.m_objLeagueGameScores[m_League.id].totalEntries;
                    string rankRange = rankRewardItem.m_boxID;

                    float startRange = 0;
                    float endRange = 0;

                    //logic for top percentage ranges
                    if (rankRange.Contains("per"))
                    {
                        // A box id containing "per" is a top-percentage bracket starting at 0, so
                        // "10per" gives startRange 0 and endRange 10. Other ids are split on '-',
                        // so "10-25" gives 10 and 25. An id with fewer than two parts, such as
                        // "Rank5", leaves both at 0, and no nearby section is drawn.
                        string newRankRange = rankRange.Replace("per", string.Empty);
                        int value = Globals.ConvertToInt(newRankRange);
                        endRange = value;
                    }
                    else
                    {
                        string[] rankRanges = Globals.Split(rankRange, '-', false);
                        if (rankRanges != null && rankRanges.Length >= 2)
                        {
                            startRange = Globals.ConvertToInt(rankRanges[0]);
                            endRange = Globals.ConvertToInt(rankRanges[1]);
                        }
                    }

                    // assigning within range for nearby 
                    rankRewardStr = GetRankRewardHeadingText(rankRewardItem);

                    // The bracket limits become ranks as a percentage of totalEntries, truncated
                    // by the cast. With 400 entries, "10-25" gives ranks 40 to 100, and "10per"
                    // gives 0 to 40.
                    rangeStartRank = (long)(startRange * totalEntries / 100f);
                    rangeEndRank = (long)(endRange * totalEntries / 100f);

                    // A bracket that rounds down to rank 0 draws nothing. With 5 entries, "10per"
                    // gives 0.5, which truncates to 0, so the heading and nearby rows are skipped.
                    if (rangeEndRank > 0)
                    {
                        // A heading row carrying the bracket text separates the top rows from the
                        // nearby rows.
                        GameObject lb_container_heading = GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/LiveEvents/pvp_lb_container_header", null, typeof(GameObject))) as GameObject;
                        lb_container_heading.name = "heading_" + (m_scrollListLeaderboard.Count + 1);
                        Utility.FindTransform(lb_container_heading.transform, "user_name_heading").GetComponent<SpriteText>().Text = rankRewardStr;
                        // The list's column headings are rewritten, turning the third column from
                        // medal_text into score_text for the nearby rows.
                        Utility.FindTransform(m_transLeaderboard, "rank_heading").GetComponent<SpriteText>().Text = GetValueText("rank_text").ToUpper();
                        Utility.FindTransform(m_transLeaderboard, "user_name_heading").GetComponent<SpriteText>().Text = GetValueText("top_player_text").ToUpper();
                        Utility.FindTransform(m_transLeaderboard, "score_heading").GetComponent<SpriteText>().Text = GetValueText("score_text").ToUpper();
                        m_scrollListLeaderboard.AddItem(lb_container_heading);

                        List<RG_GameScore> lb_near = m_objGameScore.nearBy;
                        if (lb_near != null)
                        {
                            for (int i = 0; i < lb_near.Count; i++)
                            {
                                // Keeps nearby rows after rangeStartRank, up to and including
                                // rangeEndRank, and below the top section, so no rank is listed
                                // twice. The shown rank is relative to the bracket start: with
                                // rangeStartRank 40, rank 57 is shown as 17.
                                if (lb_near[i].rank > rangeStartRank && lb_near[i].rank <= rangeEndRank && lb_near[i].rank > maxEntries)
                                {
                                    GameObject item = GameObject.Instantiate(lb_container) as GameObject;
                                    item.name = "lb_" + lb_near[i].userName + "_" + (m_scrollListLeaderboard.Count + 1);
                                    Utility.FindTransform(item.transform, "rank_val").GetComponent<SpriteText>().Text = (lb_near[i].rank - rangeStartRank) + string.Empty;
                                    Utility.FindTransform(item.transform, "user_name").GetComponent<SpriteText>().Text = PvPData.Instance.GetDisplayName(lb_near[i].userName, lb_near[i].name, lb_near[i].email); ;
                                    Utility.FindTransform(item.transform, "score_val").GetComponent<SpriteText>().Text = lb_near[i].score + string.Empty;
                                    Utility.FindTransform(item.transform, "top_medal").GetComponent<UIStateToggleBtn>().SetToggleState("None");

                                    // The player's own nearby row gets the light blue background,
                                    // the green rank badge and white name and score text.
                                    if (lb_near[i].userName == RG_AsyncMultiplayer.Instance.CurrentPlayer.userName)
                                    {
                                        Utility.FindTransform(item.transform, "bg").GetComponent<UIButton>().SetColor(color_light_blue_for_lb_player);
                                        Utility.FindTransform(item.transform, "rank_bg").GetComponent<UIButton>().SetColor(color_self_lb_item_rankbg);
                                        Utility.FindTransform(item.transform, "user_name").GetComponent<SpriteText>().SetColor(Color.white);
                                        Utility.FindTransform(item.transform, "score_val").GetComponent<SpriteText>().SetColor(Color.white);
                                    }
                                    m_scrollListLeaderboard.AddItem(item);
                                }
                            }
                        }
                    }
                }

                // Positions are recomputed after all rows are added, and the view returns to the
                // first row.
                m_scrollListLeaderboard.RepositionItems();
                m_scrollListLeaderboard.ScrollToItem(0, 0.1f);

                // Eight or more rows enable touch scrolling. Fewer rows hide the slider and lock
                // the list.
                if (m_scrollListLeaderboard.Count < 8)
                {
                    m_SliderLeaderboard.gameObject.SetActive(false);
                    m_scrollListLeaderboard.touchScroll = false;
                }
                else
                {
                    m_scrollListLeaderboard.touchScroll = true;
                }
            }
            BaseScreen.ChangSpriteTextObject(m_scrollListLeaderboard.gameObject);
            // The footer uses the same rangeStartRank offset as the nearby rows, so with
            // rangeStartRank 40 an own rank of 57 reads 17. When the player was in the top rows or
            // the league is completed, the offset is 0 and the raw rank is shown.
            if (m_objGameScore.you != null)
            {
                if (m_League.Status != RG_AsyncMultiplayer.RG_LeagueStatus.Completed)
                {
                    // A running league prefixes the bracket text with current_position_text;
                    // rankRewardStr is empty when no bracket was found.
                    Utility.FindTransform(footer_bg, "current_pos_val").GetComponent<SpriteText>().Text = GetValueText("current_position_text") + ": " + rankRewardStr;
                }
                else
                {
                    Utility.FindTransform(footer_bg, "current_pos_val").GetComponent<SpriteText>().Text = GetValueText("your_rank_text");
                }
                Utility.FindTransform(footer_bg, "rank_val").GetComponent<SpriteText>().Text = (m_objGameScore.you.rank - rangeStartRank) + string.Empty;
                Utility.FindTransform(footer_bg, "score_val").GetComponent<SpriteText>().Text = m_objGameScore.you.score + string.Empty;
            }
        }

        // Fallback when PvPData has no cached scores for this league. The footer shows dashes,
        // overriding anything written above.
        if (!PvPData.Instance.m_objLeagueGameScores.ContainsKey(m_League.id))
        {
            Utility.FindTransform(footer_bg, "current_pos_val").GetComponent<SpriteText>().Text = string.Format("CURRENT POSITION: {0}", "-");
            Utility.FindTransform(footer_bg, "rank_val").GetComponent<SpriteText>().Text = "-";
            Utility.FindTransform(footer_bg, "score_val").GetComponent<SpriteText>().Text = "-";
        }
    }

    /// <summary>
    /// Turns a reward box id into display text. "Rank1" gives the rank_text value followed by " 1",
    /// "5per" gives the upper-cased top_text followed by "5%", and "10-20" formats per_range_text
    /// with 10 and 20.
    /// </summary>
    string GetRankRewardHeadingText(RewardBox rankRewardItem)
    {
        string rankRange = rankRewardItem.m_boxID;
        if (rankRange.StartsWith("Rank"))
        {
            string newRankRange = rankRange.Replace("Rank", string.Empty);
            int value = Globals.ConvertToInt(newRankRange);
            rankRange = GetValueText("rank_text") + " " + value;
        }
        else if (rankRange.EndsWith("per"))
        {
            string newRankRange = rankRange.Replace("per", string.Empty);
            int value = Globals.ConvertToInt(newRankRange);
            rankRange = GetValueText("top_text").ToUpper() + value + "%";
        }
        else
        {
            // Any other id must split into at least two parts on '-'.
            string[] rankRanges = Globals.Split(rankRange, "-", false);
            int startRange = Globals.ConvertToInt(rankRanges[0]);
            int endRange = Globals.ConvertToInt(rankRanges[1]);
            rankRange = string.Format(GetValueText("per_range_text").ToUpper(), startRange, endRange);
        }
        return rankRange;
    }

    /// <summary>
    /// Draws one row per rank bracket and highlights the bracket the player currently falls in.
    /// That bracket comes from PvPData's cached rank and totalEntries; with no cached entry, or a
    /// rank of 0 or below, no row is highlighted.
    /// </summary>
    private void CreateRankRewardList()
    {
        if (m_scrollListRankReward.Count == 0 && m_League != null && m_League.rewardConfigs != null)
        {
            // to find current reward
            string playerRankReward = string.Empty;
            if (PvPData.Instance.m_objLeagueGameScores.ContainsKey(m_League.id) && PvPData.Instance.m_objLeagueGameScores[m_League.id].rank > 0)
            {
                RewardBox rankRewardBox = PvPController.Instance.GetRankRewardBoxItemByRank(PvPData.Instance.m_objLeagueGameScores[m_League.id].rank, PvPData.Instance.m_objLeagueGameScores[m_League.id].totalEntries, m_League);
                if (rankRewardBox != null)
                {
                    playerRankReward = rankRewardBox.m_boxID;
                }
            }

            // The container prefab is loaded once and cloned for every row.
            GameObject rankreward_container = AssetBundles.LoadResource("menuprefabs/LiveEvents/pvp_rank_rewards_container", null, typeof(GameObject)) as GameObject;
            Color headingColor = new Color(0.98f, 0.737f, 0.282f);
            // Looks up rankRewardList by key i for i from 0 to Count-1, so the table's keys must
            // be exactly that range in display order. A missing key throws KeyNotFoundException.
            for (int i = 0; i < rankRewardList.Count; i++)
            {
                // The player's bracket gets green reward text on a transparent container; every
                // other row gets white text on the violet container colour.
                Color itemColor = color_voilet_bright;
                if (playerRankReward == rankRewardList[i].m_boxID )
                {
                    itemColor = color_green_1;
                }

                GameObject item = GameObject.Instantiate(rankreward_container) as GameObject;
                item.name = "reward_" + rankRewardList[i].m_boxID;

                string rankRangeStr = GetRankRewardHeadingText(rankRewardList[i]);

                SpriteText heading = Utility.FindTransform(item.transform, "heading").GetComponent<SpriteText>();
                heading.SetColor(headingColor);
                heading.GetComponent<SpriteText>().Text = rankRangeStr;
                Utility.FindTransform(item.transform, "container_bg").GetComponent<UIButton>().SetColor(playerRankReward == rankRewardList[i].m_boxID ? color_transparent : color_voilet_2);

                // Each row has three reward slots, so items beyond the third are not shown. Each
                // empty slot is hidden together with its v_line_j divider.
                for (int j = 0; j < 3; j++)
                {
                    Transform rewardItem = Utility.FindTransform(item.transform, "RewardItem" + j);
                    if (j < rankRewardList[i].m_rewardItems.Count)
                    {
                        RewardItem rankReward = rankRewardList[i].m_rewardItems[j];

                        SpriteText subHeading = Utility.FindTransform(rewardItem, "reward_details").GetComponent<SpriteText>();
                        subHeading.SetColor(itemColor);
                        // Two-line text: quantity first, then the reward name, such as " x 3"
                        // above the item name.
                        subHeading.Text = " x " + rankReward.m_quantity + System.Environment.NewLine + Globals.GetRewardItemName(rankReward);

                        Transform item_img = Utility.FindTransform(rewardItem.transform, "item_img");
                        string tempResourcePath = Globals.GetRewardImagePath(rankReward);
                        Texture reward_img = AssetBundles.LoadResource(tempResourcePath, null, typeof(Texture)) as Texture;
                        // A missing image leaves the prefab's texture in place.
                        if (reward_img != null)
                        {
                            item_img.GetComponent<Renderer>().material.SetTexture("_MainTex", reward_img);
                        }

                        Transform item_img_bg = Utility.FindTransform(rewardItem.transform, "item_img_bg");

                        // Backgrounds and rank badges depend on the reward type. A Parts name
                        // splits on '-' into the part id, a field parsed as eBodyPartType, and a
                        // field parsed as eLeague, with a fourth field used when the third is
                        // ELEMENTAL. The thumbnail is named after the third field, or the fourth
                        // for ELEMENTAL. The badge shows the base upgrade stage rank of that part.
                        switch (rankReward.m_type)
                        {
                            case eRewardType.Parts:
                                {
                                    string resource = string.Empty;
                                    string[] parts = rankReward.m_name.Split(new char[] { '-' });
                                    if (Globals.Equals(parts[2], eLeague.ELEMENTAL.ToString()))
                                    {
                                        resource = "byor/all_part_bg_thumbnail/" + parts[3].ToString().ToLower() + "_thumbnail";
                                    }
                                    else
                                    {
                                        resource = "byor/all_part_bg_thumbnail/" + parts[2].ToString().ToLower() + "_thumbnail";
                                    }

                                    Texture reward_bg = AssetBundles.LoadResource(resource, null, typeof(Texture)) as Texture;
                                    if (reward_bg != null)
                                    {
                                        item_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex", reward_bg);
                                    }

                                    SpriteText rank_txt = Utility.FindTransform(rewardItem, "rank").GetComponent<SpriteText>();
                                    int rank = CRobotsInfo.Instance.GetPartInfo(parts[0], (eBodyPartType)System.Enum.Parse(typeof(eBodyPartType), parts[1].ToUpper()), (eLeague)System.Enum.Parse(typeof(eLeague), parts[2].ToUpper())).GetPartStageAPS(eUpgradeStage.Base).Rank;
                                    rank_txt.Text = ("*" + rank);
                                }
                                break;

                            // A Legend name splits into a robot id and a league field. The league
                            // field, lower-cased, names the thumbnail, and parsed as eLeague
                            // exactly as written it selects the robot's base stage rank.
                            case eRewardType.Legend:
                                {
                                    string resource = string.Empty;
                                    string[] robots = rankReward.m_name.Split(new char[] { '-' });
                                    resource = "byor/all_part_bg_thumbnail/" + robots[1].ToString().ToLower() + "_thumbnail";

                                    Texture reward_bg = AssetBundles.LoadResource(resource, null, typeof(Texture)) as Texture;
                                    if (reward_bg != null)
                                    {
                                        item_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex", reward_bg);
                                    }

                                    //part rank 
                                    SpriteText rank_txt = Utility.FindTransform(rewardItem, "rank").GetComponent<SpriteText>();
                                    rank_txt.Text = "*" + CRobotsInfo.Instance.GetRobotAPS(robots[0], (eLeague)System.Enum.Parse(typeof(eLeague), robots[1]), eUpgradeStage.Base).Rank;
                                }
                                break;

                            // Other reward types hide the part rank, use the platinum thumbnail,
                            // and shrink energy core and mod icons to 60 percent.
                            default:
                                {
                                    Utility.HideTransform(Utility.FindTransform(rewardItem, "part_rank"), -50);

                                    //set banner for reward type
                                    string resource = string.Empty;
                                    resource = "byor/all_part_bg_thumbnail/platinum_thumbnail";
                                    Texture reward_bg = AssetBundles.LoadResource(resource, null, typeof(Texture)) as Texture;
                                    if (reward_bg != null)
                                    {
                                        item_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex", reward_bg);
                                    }
                                    if (rankReward.m_type == eRewardType.PvPEnergycore || rankReward.m_type == eRewardType.Mod)
                                    {
                                        item_img.localScale = new Vector3(0.6f, 0.6f, 1f);
                                    }
                                }
                                break;

                        }
                    }
                    else
                    {
                        Utility.HideTransform(rewardItem, -50);
                        Utility.HideTransform(Utility.FindTransform(item.transform, "v_line_" + j), -50);
                    }
                }
                BaseScreen.ChangSpriteTextObject(item);
                m_scrollListRankReward.AddItem(item);
            }

            // Positions are recomputed once after all rows are added, and the view returns to the
            // first row.
            m_scrollListRankReward.RepositionItems();
            m_scrollListRankReward.ScrollToItem(0, 0.1f);

            // Three or fewer rows fit without scrolling, so the slider is hidden and touch
            // scrolling is turned off.
            if (m_scrollListRankReward.Count <= 3)
            {
                m_SliderRankReward.gameObject.SetActive(false);
                m_scrollListRankReward.touchScroll = false;
            }
            else
            {
                m_scrollListRankReward.touchScroll = true;
            }
        }
    }

    /// <summary>
    /// Returns the next milestone not yet reached: the lowest threshold among the keys above the
    /// current score. Comparisons read the current pick's m_boxID as a number, so the box id must
    /// equal its key. With score 120 and keys 100, 150 and 300, key 100 is skipped, 150 is picked
    /// first, and 300 loses because 150 &lt; 300. Returns null when the score is at or above every
    /// key, or when the table is empty.
    /// </summary>
    RewardBox GetCurrentMileStoneRewardData()
    {
        RewardBox currentReward = null;
        double currentMilestone = GetScore();
        foreach (KeyValuePair<int, RewardBox> pair in milestoneRewardList)
        {
            RewardBox value = pair.Value;
            double key = pair.Key;
            if (currentMilestone < key)
            {
                if (currentReward == null)
                {
                    currentReward = value;
                }
                else
                {
                    double milestoneVal = Globals.ConvertToDouble(currentReward.m_boxID);
                    if (milestoneVal > key)
                    {
                        currentReward = value;
                    }
                }
            }
        }
        return currentReward;

    }

    /// <summary>
    /// Returns the player's own score, or 0 without score data or an own entry. The milestones, the
    /// footer, the eligibility checks and analytics all read it.
    /// </summary>
    double GetScore()
    {
        if (m_objGameScore != null && m_objGameScore.you != null)
        {
            return m_objGameScore.you.score;
        }
        return 0;
    }

    /// <summary>
    /// Computes the streak multiplier from the league's ScoreMultiplier and MultiplierCap custom
    /// configs, and returns 1 when no league is set.
    /// </summary>
    float GetMultiplier()
    {
        if (m_League != null)
        {
            float multiplier = Globals.ConvertToFloat(PvPController.Instance.GetCustomConfig(m_League.customConfigs, "ScoreMultiplier"));
            float multiplierCap = Globals.ConvertToFloat(PvPController.Instance.GetCustomConfig(m_League.customConfigs, "MultiplierCap"));

            int winstreak = GetWinSteak();

            // 1 plus streak times step, kept between 1 and the cap. With step 0.1 and cap 2, a
            // streak of 5 gives 1.5, and a streak of 15 gives 2.5, clamped to 2.
            return Mathf.Clamp(1 + winstreak * multiplier, 1, multiplierCap);
        }
        return 1f;
    }

    /// <summary>
    /// Returns the win streak stored in PvPData for this league, or 0 when no league is set or no
    /// league data exists.
    /// </summary>
    int GetWinSteak()
    {
        int wsteak = 0;

        if (m_League != null)
        {
            if (PvPData.Instance.LeagueData.ContainsKey(m_League.id))
            {
                wsteak = PvPData.Instance.LeagueData[m_League.id].WinSteak;
            }
        }
        return wsteak;
    }

    /// <summary>
    /// Builds one row per milestone in the dictionary's enumeration order and numbers the rows from
    /// 1. Reached milestones show a full bar and the tick. The first unreached milestone matching
    /// GetCurrentMileStoneRewardData is highlighted, and the rest show partial progress. The list
    /// then scrolls to the highlighted row, or to the last row when none is highlighted.
    /// </summary>
    public void CreateMilestoneRewardList()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("COUNTTTTTTTT " + milestoneRewardList.Count);
        }

        // Runs only into an empty list, so a reused list keeps the progress drawn when it was
        // built.
        if (m_scrollListMilestoneReward.Count == 0)
        {
            int i = 0;
            // Stays -1 until the highlighted row is found, and then records its zero-based
            // position.
            int currentMileStoneIndex = -1;

            RewardBox currentMilestoneReward = GetCurrentMileStoneRewardData();
            // Stays 0 when every milestone is reached, so no row is highlighted.
            double currentMileStone = 0;
            if (currentMilestoneReward != null)
            {
                currentMileStone = Globals.ConvertToDouble(currentMilestoneReward.m_boxID);
            }
            double currentProgress = GetScore();

            foreach (KeyValuePair<int, RewardBox> pair in milestoneRewardList)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Count= " + milestoneRewardList.Count);
                }
                i++;
                GameObject item = GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/LiveEvents/pvp_milestone_rewards_container", null, typeof(GameObject))) as GameObject;
                // Fills the reward slots and wires their tooltip clicks, with the key used to name
                // each slot.
                AddRewadBoxInContainer(item, pair.Key, pair.Value);

                SpriteText milestoneLbl = Utility.FindTransform(item.transform, "milestone_no_text").GetComponent<SpriteText>();

                Transform progress = Utility.FindTransform(item.transform, "progress_bar");
                SpriteText progressLbl = Utility.FindTransform(item.transform, "progress_text").GetComponent<SpriteText>();
                SpriteText progressDesc = Utility.FindTransform(item.transform, "progress_text_desc").GetComponent<SpriteText>();

                Transform complete_tick = Utility.FindTransform(item.transform, "complete_tick");
                Transform bgSelection = Utility.FindTransform(item.transform, "bg_selection");
                UIButton itembg = Utility.FindTransform(item.transform, "bg").GetComponent<UIButton>();

                // A milestone counts as reached when the score is at least its key. A score of 150
                // fills key 150 to 100 percent with the text "150/150".
                if (currentProgress >= pair.Key)
                {
                    progress.localScale = Vector3.one;
                    progressLbl.Text = "100%";
                    progressDesc.Text = pair.Key + "/" + pair.Key;
                    Utility.HideTransform(bgSelection, -50);
                }
                else
                {
                    // Only the first row whose key equals the next milestone is highlighted. It
                    // gets the violet background and white text, and its selection frame stays
                    // visible.
                    if (currentMileStoneIndex == -1 && currentMileStone == pair.Key)
                    {
                        currentMileStoneIndex = i - 1;

                        itembg.SetColor(color_voilet_3);
                        SpriteText[] all_text = item.GetComponentsInChildren<SpriteText>(true);
                        foreach (SpriteText lbl in all_text)
                        {
                            lbl.SetColor(Color.white);
                        }
                    }
                    else
                    {
                        Utility.HideTransform(bgSelection, -50);
                    }
                    // An unreached bar scales by score over threshold. Score 50 with key 200 gives
                    // x scale 0.25, the label "25%" and "50/200". The tick is hidden for every
                    // unreached row, highlighted or not.
                    progress.localScale = new Vector3((float)currentProgress / (float)pair.Key, 1f, 1f);
                    progressLbl.Text = (int)(progress.localScale.x * 100) + "%";
                    progressDesc.Text = currentProgress + "/" + pair.Key;
                    Utility.HideTransform(complete_tick, -50);
                }

                // The label uses the row's position counted from 1, not the threshold.
                milestoneLbl.Text = GetValueText("milestone_text") + " " + i + " :";
                BaseScreen.ChangSpriteTextObject(item);
                m_scrollListMilestoneReward.AddItem(item);
            }
            // Three or fewer rows fit without scrolling, so the slider is hidden and touch
            // scrolling is turned off.
            if (m_scrollListMilestoneReward.Count <= 3)
            {
                m_SliderMilestoneReward.gameObject.SetActive(false);
                m_scrollListMilestoneReward.touchScroll = false;
            }
            else
            {
                m_scrollListMilestoneReward.touchScroll = true;
            }

            // i ends equal to the row count, so i - 1 is the last row. That row is the target when
            // no milestone is highlighted, for example when all are reached.
            m_scrollListMilestoneReward.ScrollToItem((currentMileStoneIndex == -1) ? i - 1 : currentMileStoneIndex, 5);
        }
    }

    /// <summary>
    /// Fills up to five reward slots, RewardItem0 to RewardItem4, of one milestone row, so further
    /// items are not shown and unused slots are hidden. Each shown slot's background button is
    /// renamed "&lt;milestoneKey&gt;_&lt;slot&gt;" and wired to CallBackMilestoneRewardClicked,
    /// which parses that name back. For example, "150_2" is the third reward of milestone 150.
    /// </summary>
    void AddRewadBoxInContainer(GameObject container, int milestoneKey, RewardBox _rewardBox)
    {
        for (int j = 0; j < 5; j++)
        {
            Transform rewardItem = Utility.FindTransform(container.transform, "RewardItem" + j);
            if (j < _rewardBox.m_rewardItems.Count)
            {
                string tempResourcePath = string.Empty;
                tempResourcePath = Globals.GetRewardImagePath(_rewardBox.m_rewardItems[j]);
                Texture reward_img = AssetBundles.LoadResource(tempResourcePath, null, typeof(Texture)) as Texture;
                if (reward_img != null)
                {
                    Utility.FindTransform(rewardItem, "item_img").GetComponent<Renderer>().material.SetTexture("_MainTex", reward_img);
                }

                Utility.FindTransform(rewardItem, "qty").GetComponent<SpriteText>().Text = "X " + _rewardBox.m_rewardItems[j].m_quantity;
                Transform item_img_bg = Utility.FindTransform(rewardItem, "item_img_bg");
                item_img_bg.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMilestoneRewardClicked);
                // The name is the only link between the clicked button and its reward, so the key
                // and slot must not contain underscores.
                item_img_bg.name = milestoneKey + "_" + j;

                // Same type handling as the rank list: part and legend thumbnails with a base
                // stage rank, or the platinum thumbnail with the rank hidden and energy core and
                // mod icons shrunk. The Legend league field is upper-cased before parsing here.
                switch (_rewardBox.m_rewardItems[j].m_type)
                {
                    case eRewardType.Parts:
                        {
                            string resource = string.Empty;
                            string[] parts = _rewardBox.m_rewardItems[j].m_name.Split(new char[] { '-' });
                            if (Globals.Equals(parts[2], eLeague.ELEMENTAL.ToString()))
                            {
                                resource = "byor/all_part_bg_thumbnail/" + parts[3].ToString().ToLower() + "_thumbnail";
                            }
                            else
                            {
                                resource = "byor/all_part_bg_thumbnail/" + parts[2].ToString().ToLower() + "_thumbnail";
                            }

                            Texture reward_bg = AssetBundles.LoadResource(resource, null, typeof(Texture)) as Texture;
                            if (reward_bg != null)
                            {
                                item_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex", reward_bg);
                            }

                            //part rank 
                            SpriteText rank_txt = Utility.FindTransform(rewardItem, "rank").GetComponent<SpriteText>();
                            int rank = CRobotsInfo.Instance.GetPartInfo(parts[0], (eBodyPartType)System.Enum.Parse(typeof(eBodyPartType), parts[1].ToUpper()), (eLeague)System.Enum.Parse(typeof(eLeague), parts[2].ToUpper())).GetPartStageAPS(eUpgradeStage.Base).Rank;
                            rank_txt.Text = ("*" + rank);
                            
                        }
                        break;

                    case eRewardType.Legend:
                        {
                            string resource = string.Empty;
                            string[] robots = _rewardBox.m_rewardItems[j].m_name.Split(new char[] { '-' });
                            resource = "byor/all_part_bg_thumbnail/" + robots[1].ToString().ToLower() + "_thumbnail";

                            Texture reward_bg = AssetBundles.LoadResource(resource, null, typeof(Texture)) as Texture;
                            if (reward_bg != null)
                            {
                                item_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex", reward_bg);
                            }

                            //part rank 
                            SpriteText rank_txt = Utility.FindTransform(rewardItem, "rank").GetComponent<SpriteText>();
                            rank_txt.Text = "*" + CRobotsInfo.Instance.GetRobotAPS(robots[0], (eLeague)System.Enum.Parse(typeof(eLeague), robots[1].ToUpper()), eUpgradeStage.Base).Rank;
                        }
                        break;

                    default:
                        {
                            Utility.HideTransform(Utility.FindTransform(rewardItem, "part_rank"), -50);

                            //set banner for reward type
                           
                            string resource = string.Empty;
                            resource = "byor/all_part_bg_thumbnail/platinum_thumbnail";
                            
                            Texture reward_bg = AssetBundles.LoadResource(resource, null, typeof(Texture)) as Texture;
                            if (reward_bg != null)
                            {
                                item_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex", reward_bg);
                            }

                            if (_rewardBox.m_rewardItems[j].m_type == eRewardType.PvPEnergycore || _rewardBox.m_rewardItems[j].m_type == eRewardType.Mod)
                            {
                                Utility.FindTransform(rewardItem, "item_img").localScale = new Vector3(0.6f, 0.6f, 1f);
                            }
                        }
                        break;
                }
            }
            else
            {
                Utility.HideTransform(rewardItem, -50);
            }
        }
    }

    /// <summary>
    /// Recovers the milestone key and slot from the name set in AddRewadBoxInContainer and shows a
    /// tooltip anchored on the slot's parent. The first line of the tooltip text is the title and
    /// the second, if present, the body; any further lines are dropped.
    /// </summary>
    void CallBackMilestoneRewardClicked(IUIObject obj)
    {
        Debug.Log("CallBackMilestoneRewardClicked " + obj.name);

        string[] dataStr = obj.name.Split(new char[] { '_' });

        // The key must exist in milestoneRewardList and the slot must be within its items, or the
        // lookup throws.
        RewardItem rewardItem = milestoneRewardList[Globals.ConvertToInt(dataStr[0])].m_rewardItems[Globals.ConvertToInt(dataStr[1])];

        Debug.Log("rewardItem >>" + rewardItem.m_type + " " + rewardItem.m_name + " > " + rewardItem.m_quantity);

        string[] desc = Globals.GetTooltipText(rewardItem).Split(new char[] { '\n' });
        ShowTooltip(obj.transform.parent, desc[0], (desc.Length > 1) ? desc[1] : string.Empty);
    }

    /// <summary>
    /// For a Started league, shows today's score and a message about yesterday's daily reward, and
    /// shows the running header. Other statuses hide that header and clear the message, leaving the
    /// score text as it was.
    /// </summary>
    void UpdateDailyRewardText()
    {
        running_league_header.gameObject.SetActive(m_League.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Started);

        if (m_League.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Started)
        {
            countdown_timer.Text = string.Empty;

            int league_score_val = 0;
            string reward_msg = string.Empty;

            //score required for first day reward (we will consider this as daily_requirement_score)
            int daily_requirement_score = dailyRewardList.First().Key;

            // The score and message stay 0 and empty when PvPData has no entry for this league.
            // dailyRewardList.First() above needs at least one daily reward, or it throws
            // InvalidOperationException.
            if (PvPData.Instance.LeagueData.ContainsKey(m_League.id))
            {

                int currentday = PvPController.Instance.GetCurrentDay(m_League);
                // Today's score is read from DailyScore under the day index from GetCurrentDay,
                // and is 0 when today has no entry. On day 0, no message is shown.
                league_score_val = PvPData.Instance.LeagueData[m_League.id].DailyScore.ContainsKey(currentday) ? PvPData.Instance.LeagueData[m_League.id].DailyScore[currentday] : 0;

                if (currentday > 0)
                {
                    //1. if player didnt perform in last day : score will be 0 for that day
                    // 2. *if player got reward : score for previous day will be -ve
                    // 3. *if failed to reach score : score for previous day will be +ve but less than daily_requirement_score. this is the score for player.

                    //cases 1
                    if (!PvPData.Instance.LeagueData[m_League.id].DailyScore.ContainsKey(currentday - 1) ||
                        (PvPData.Instance.LeagueData[m_League.id].DailyScore[currentday - 1] >= 0 && PvPData.Instance.LeagueData[m_League.id].DailyScore[currentday - 1] < daily_requirement_score))
                    {
                        // With a requirement of 500, no entry for yesterday, or a yesterday score
                        // of 0 to 499, gives daily_not_perform_msg.
                        reward_msg = GetValueText("daily_not_perform_msg");
                    }
                    //cases 2
                    else if (PvPData.Instance.LeagueData[m_League.id].DailyScore.ContainsKey(currentday - 1) && (PvPData.Instance.LeagueData[m_League.id].DailyScore[currentday - 1] < 0))
                    {
                        // A negative yesterday score gives daily_reward_won_msg with its absolute
                        // value, so -500 shows 500.
                        reward_msg = string.Format(GetValueText("daily_reward_won_msg"), Mathf.Abs(PvPData.Instance.LeagueData[m_League.id].DailyScore[currentday - 1]));
                    }
                    // case 3
                    else if (PvPData.Instance.LeagueData[m_League.id].DailyScore.ContainsKey(currentday - 2) && (PvPData.Instance.LeagueData[m_League.id].DailyScore[currentday - 1] > daily_requirement_score))
                    {
                        // Only yesterday scores of at least the requirement get this far. The miss
                        // message also needs an entry two days back and a yesterday score strictly
                        // above the requirement, so a yesterday score of exactly 500 shows no
                        // message.
                        reward_msg = GetValueText("daily_reward_miss_msg");
                    }
                }
            }
            // Written only for a Started league, whatever the branches above chose.
            league_score.Text = GetValueText("score_text") + " : " + league_score_val;
            bottom_reward_msg.Text = reward_msg;
        }
        else
        {
            bottom_reward_msg.Text = string.Empty;
        }
    }

    /// <summary>
    /// Draws one row per daily reward set in the dictionary's enumeration order. Each heading
    /// carries the set number, starting from 1, and the score requirement key, and each row has
    /// three reward slots with the same type handling as the rank list.
    /// </summary>
    private void CreateDailyRewardList()
    {
        if (m_scrollListDailyReward.Count == 0 && m_League != null)
        {
            GameObject dailyreward_container = AssetBundles.LoadResource("menuprefabs/LiveEvents/pvp_daily_rewards_container", null, typeof(GameObject)) as GameObject;
            int i = 0;
            foreach (KeyValuePair<int, RewardBox> pair in dailyRewardList)
            {
                i++;
                GameObject item = GameObject.Instantiate(dailyreward_container) as GameObject;
                item.name = "reward_" + pair.Value.m_boxID;

                SpriteText heading = Utility.FindTransform(item.transform, "heading").GetComponent<SpriteText>();
                heading.Text = string.Format(GetValueText("set_no_text"), i) + " " + GetValueText("score_requirement_text") + " : " + pair.Key;

                for (int j = 0; j < 3; j++)
                {
                    Transform rewardItem = Utility.FindTransform(item.transform, "RewardItem" + j);
                    if (j < pair.Value.m_rewardItems.Count)
                    {
                        RewardItem dailyReward = pair.Value.m_rewardItems[j];

                        SpriteText subHeading = Utility.FindTransform(rewardItem, "reward_details").GetComponent<SpriteText>();

                        subHeading.Text = " x " + dailyReward.m_quantity + System.Environment.NewLine + Globals.GetRewardItemName(dailyReward);

                        Transform item_img = Utility.FindTransform(rewardItem.transform, "item_img");
                        string tempResourcePath = Globals.GetRewardImagePath(dailyReward);
                        Texture reward_img = AssetBundles.LoadResource(tempResourcePath, null, typeof(Texture)) as Texture;
                        if (reward_img != null)
                        {
                            item_img.GetComponent<Renderer>().material.SetTexture("_MainTex", reward_img);
                        }

                        Transform item_img_bg = Utility.FindTransform(rewardItem.transform, "item_img_bg");

                        switch (dailyReward.m_type)
                        {
                            case eRewardType.Parts:
                                {
                                    string resource = string.Empty;
                                    string[] parts = dailyReward.m_name.Split(new char[] { '-' });
                                    if (Globals.Equals(parts[2], eLeague.ELEMENTAL.ToString()))
                                    {
                                        resource = "byor/all_part_bg_thumbnail/" + parts[3].ToString().ToLower() + "_thumbnail";
                                    }
                                    else
                                    {
                                        resource = "byor/all_part_bg_thumbnail/" + parts[2].ToString().ToLower() + "_thumbnail";
                                    }

                                    Texture reward_bg = AssetBundles.LoadResource(resource, null, typeof(Texture)) as Texture;
                                    if (reward_bg != null)
                                    {
                                        item_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex", reward_bg);
                                    }

                                    SpriteText rank_txt = Utility.FindTransform(rewardItem, "rank").GetComponent<SpriteText>();
                                    // Enum.Parse is case-sensitive, so here the second name field
                                    // must already match the casing of an eBodyPartType name,
                                    // while the league field is upper-cased first.
                                    int rank = CRobotsInfo.Instance.GetPartInfo(parts[0], (eBodyPartType)System.Enum.Parse(typeof(eBodyPartType), parts[1]), (eLeague)System.Enum.Parse(typeof(eLeague), parts[2].ToUpper())).GetPartStageAPS(eUpgradeStage.Base).Rank;
                                    rank_txt.Text = ("*" + rank);
                                }
                                break;

                            case eRewardType.Legend:
                                {
                                    string resource = string.Empty;
                                    string[] robots = dailyReward.m_name.Split(new char[] { '-' });
                                    resource = "byor/all_part_bg_thumbnail/" + robots[1].ToString().ToLower() + "_thumbnail";

                                    Texture reward_bg = AssetBundles.LoadResource(resource, null, typeof(Texture)) as Texture;
                                    if (reward_bg != null)
                                    {
                                        item_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex", reward_bg);
                                    }

                                    //part rank 
                                    SpriteText rank_txt = Utility.FindTransform(rewardItem, "rank").GetComponent<SpriteText>();
                                    // The league field is parsed exactly as written, so it must
                                    // match an eLeague name's casing.
                                    rank_txt.Text = ("*" + CRobotsInfo.Instance.GetRobotAPS(robots[0], (eLeague)System.Enum.Parse(typeof(eLeague), robots[1]), eUpgradeStage.Base).Rank);

                                }
                                break;

                            default:
                                {
                                    Utility.HideTransform(Utility.FindTransform(rewardItem, "part_rank"), -50);

                                    //set banner for reward type
                                    string resource = string.Empty;
                                    resource = "byor/all_part_bg_thumbnail/platinum_thumbnail";
                                    
                                    Texture reward_bg = AssetBundles.LoadResource(resource, null, typeof(Texture)) as Texture;
                                    if (reward_bg != null)
                                    {
                                        item_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex", reward_bg);
                                    }
                                    if (dailyReward.m_type == eRewardType.PvPEnergycore || dailyReward.m_type == eRewardType.Mod)
                                    {
                                        item_img.localScale = new Vector3(0.6f, 0.6f, 1f);
                                    }
                                }
                                break;
                        }
                    }
                    else
                    {
                        Utility.HideTransform(rewardItem, -50);
                        // Slot 0 has no divider to hide, so only v_line_1 and v_line_2 are
                        // touched.
                        if (j > 0)
                        {
                            Utility.HideTransform(Utility.FindTransform(item.transform, "v_line_" + j), -50);
                        }
                    }
                }
                BaseScreen.ChangSpriteTextObject(item);
                m_scrollListDailyReward.AddItem(item);
            }
            
            // Positions are recomputed once after all rows are added, and the view returns to the
            // first row.
            m_scrollListDailyReward.RepositionItems();
            m_scrollListDailyReward.ScrollToItem(0, 0.1f);

            // Three or fewer rows fit without scrolling, so the slider is hidden and touch
            // scrolling is turned off.
            if (m_scrollListDailyReward.Count <= 3)
            {
                m_SliderDailyReward.gameObject.SetActive(false);
                m_scrollListDailyReward.touchScroll = false;
            }
            else
            {
                m_scrollListDailyReward.touchScroll = true;
            }
        }
    }

    /// <summary>
    /// Runs every frame while the popup is active. It keeps the header timer text and colour in
    /// step with the league status, and ticks the daily countdown while that tab is open.
    /// </summary>
    void LateUpdate()
    {
        if (m_League != null)
        {
            if (m_League.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Started || m_League.Status == RG_AsyncMultiplayer.RG_LeagueStatus.UpComing)
            {
                league_timer.Text = m_League.TimeRemainingStr;
                if (m_League.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Started)
                {
                    // TimeSpan.Hours is the hours component, 0 to 23, not the total. 5,400 seconds
                    // gives 1 and the about-to-finish colour, while 9,000 seconds gives 2 and the
                    // active colour.
                    league_bg.SetColor(System.TimeSpan.FromSeconds(m_League.timeRemaining).Hours < 2 ? abtToFinishClr : activeClr);
                }
                else
                {
                    league_bg.SetColor(futureClr);
                }
            }
            else
            {
                // Completed leagues, and any status other than Started or UpComing, get no timer
                // and the concluded colour.
                league_timer.Text = string.Empty;
                league_bg.SetColor(concludedClr);
            }

            //timer from the daily popup ; not of the current league
            if (m_ePopupTab == ePopupTabs.DAILY_REWARD_TAB && m_League.Status == RG_AsyncMultiplayer.RG_LeagueStatus.Started)
            {
                // Time left in the current league day, shown as two-digit hours, minutes and
                // seconds; 3 h 5 m 9 s shows "03:05:09". The Hours component drops whole days.
                System.TimeSpan timeSpan = PvPController.Instance.GetDayRemainingTimeSpan(m_League);

                countdown_timer.Text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            }
        }
    }
}
