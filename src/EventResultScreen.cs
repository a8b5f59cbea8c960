/*
 * Shows the outcome of a live-event fight: both robot cards, the win or loss banner, score, win
 * streak, multiplier and milestone progress. ShowScreen is the entry point. It first snapshots the
 * event's multiplier and win streak. When bIsFirstTime is set, it then applies the fight result,
 * XP, milestone reward, achievements and analytics. Finally UpdateScreen redraws every panel from
 * the event's new state, colouring badges by comparing it with the snapshot. LateUpdate watches
 * for event expiry and periodically refreshes the player robot's regenerating health.
 * GetAllHandler must run before any other method, since they all use the references it caches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZalreLia.Utilities;
public class EventResultScreen : PopupMessageScreen, IScreen
{

    /// <summary>
    /// Screen-switching controller, looked up by object name only when still unset.
    /// </summary>
    LiveEventsUIController m_hLiveEventsController;

    /// <summary>
    /// Shown only when the player lost; see UpdateScreen.
    /// </summary>
    private Transform m_transWinSteakReset;

    private Transform m_transPlayer;
    private Transform m_transPlayerRoboIcon;
    private SpriteText m_txtPlayerRoboName;
    private SpriteText m_txtPlayerRoboRank;
    private Transform m_transPlayerRoboHealth;
    private GameObject regen_effect;
    private SpriteText m_txtPlayerRoboHealth;
    private GameObject m_goPlayerRoboCross;

    private Transform m_transOpponent;
    private Transform m_transOpponentInfo;
    private Transform m_transOppRobotIcon;
    private SpriteText m_txtOppRoboName;
    private SpriteText m_txtOppRoboRank;
    private GameObject m_goOppRoboCross;

    private UIButton m_btnNext;

    private GameObject m_goMilestoneBar;
    private UIButton m_btnMilestoneBar;
    private SpriteText m_txtCurrMilestone;
    private TweenScale m_tweenMilestone;
    private Transform m_transEventInfo;
    private SpriteText m_txtWinstreakVal;
    private SpriteText m_txtMultiplierVal;
    private SpriteText m_txtScore;
    private SpriteText m_txtCalScore;
    private UIStateToggleBtn m_btnResultBg;
    private UIButton m_btnMultiplierBg;
    private UIButton m_btnWinStreakBg;
    private UIButton m_btnEventSel;

    /// <summary>
    /// Keeps LateUpdate from opening the expiry popup more than once; UpdateScreen clears it on
    /// each show.
    /// </summary>
    private bool m_bIsEventExpired = false;

    /// <summary>
    /// Static, so the value outlives any one instance; ShowScreen overwrites it only with non-zero
    /// arguments, and GetIndex returns it.
    /// </summary>
    static int m_iIndex = 0;
    static int m_iSubIndex = 0;

    /// <summary>
    /// ShowScreen applies the fight result only while this is true and clears it at once, so
    /// showing the screen again never applies the same result twice.
    /// </summary>
    public static bool bIsFirstTime = false;

    /// <summary>
    /// Read before the win or loss is applied, so it holds the milestone this fight could complete;
    /// the reward popup and analytics use it.
    /// </summary>
    int currentMilestoneNum = 0;
    /// <summary>
    /// Taken in ShowScreen before the result is applied; UpdateEventInfo compares the new streak
    /// against it.
    /// </summary>
    int prevWinStreak;
    /// <summary>
    /// Same snapshot as prevWinStreak, for the score multiplier.
    /// </summary>
    float prevMultiplier;
    /// <summary>
    /// Seconds left until LateUpdate next refreshes health; UpdateScreen resets it to the
    /// controller's frequency.
    /// </summary>
    float updateTime = 10f;
    // Use this for initialization
	void Start () 
    {
        // GetAllHandler must finish before InitScreen, which attaches delegates to the buttons it
        // finds; reversed, the buttons would still be null.
        base.Start();
        GetAllHandler();
        InitScreen();

      
	}

    /// <summary>
    /// Each lookup follows a fixed child path under the anchors m_CB, m_CM, m_RB and m_LB. If a
    /// child is renamed, Find returns null and the chained GetComponent or gameObject throws a
    /// NullReferenceException.
    /// </summary>
    public void GetAllHandler()
    {
        if (m_hLiveEventsController == null)
        {
            m_hLiveEventsController = GameObject.Find("LiveEventsUIController").GetComponent<LiveEventsUIController>();
        }
        m_transWinSteakReset = Utility.FindTransform(m_CB, "winsteak_reset_bg");

        //player robot
        m_transPlayer = Utility.FindTransform(m_CM, "player");
        m_transPlayerRoboIcon = m_transPlayer.Find("robot_img");
        m_txtPlayerRoboName = m_transPlayer.Find("name_bg/robot_name").GetComponent<SpriteText>();
        m_txtPlayerRoboRank = m_transPlayer.Find("rank_bg/robot_rank").GetComponent<SpriteText>();
        m_transPlayerRoboHealth = m_transPlayer.Find("health_bg/health_empty/health_fill");
        regen_effect = m_transPlayer.Find("health_bg/regen_effect").gameObject;
        m_txtPlayerRoboHealth = m_transPlayer.Find("health_bg/health_txt").GetComponent<SpriteText>();
        m_goPlayerRoboCross = m_transPlayer.Find("cross_img").gameObject;

        //oponent robot
        m_transOpponent = Utility.FindTransform(m_CM, "opponent");
        m_transOpponentInfo = m_transOpponent.Find("robot_info");
        m_transOppRobotIcon = m_transOpponentInfo.Find("robot_img");
        m_txtOppRoboName = m_transOpponentInfo.Find("name_bg/robot_name").GetComponent<SpriteText>();
        m_txtOppRoboRank = m_transOpponentInfo.Find("rank_bg/robot_rank").GetComponent<SpriteText>();
        m_goOppRoboCross = m_transOpponent.Find("cross_img").gameObject;

        m_btnNext = m_RB.Find("next_btn").GetComponent<UIButton>();

        m_goMilestoneBar = m_CM.Find("milestone_section/milestone_bar").gameObject;
        m_btnMilestoneBar = m_CM.Find("milestone_section/milestone_bar/progress_bar").GetComponent<UIButton>();
        m_txtCurrMilestone = m_CM.Find("milestone_section/cur_milestone_text").GetComponent<SpriteText>();
        m_tweenMilestone = m_btnMilestoneBar.GetComponent<TweenScale>();
        m_transEventInfo = Utility.FindTransform(m_CM, "event_info");
        m_txtWinstreakVal = m_transEventInfo.Find("winstreak_section/winsteak_value").GetComponent<SpriteText>();
        m_txtMultiplierVal = m_transEventInfo.Find("multiplier_section/multiplier_value").GetComponent<SpriteText>();
        m_txtScore = m_transEventInfo.Find("score_value").GetComponent<SpriteText>();
        m_txtCalScore = m_CM.Find("vs_section/score_rewards/score").GetComponent<SpriteText>();
        m_btnResultBg = Utility.FindTransform(m_CB, "result_bg").GetComponent<UIStateToggleBtn>();
        m_btnMultiplierBg = m_transEventInfo.Find("multiplier_section/multiplier_bg").GetComponent<UIButton>();
        m_btnWinStreakBg = m_transEventInfo.Find("winstreak_section/winstreak_bg").GetComponent<UIButton>();
        m_btnEventSel = m_LB.Find("event_sel_btn").GetComponent<UIButton>();
    }

    //called when screen is visible and android back key is pressed
    public void HandleBackKey()
    {

		// Logs the premium flag that decides the ad below.
		ZalreLiaLogs.Log("Globals.gIsPremiumUser :- " + Globals.gIsPremiumUser);

		//ads
		if (!Globals.gIsPremiumUser && RGAdSupportManager.IsInterstitialAvailable("LE_FIGHT_END") && Globals.CanShowAdTimeIntervalOver())
		{
			RGAdSupportManager.ShowInterstitialAd("LE_FIGHT_END", null);
		}
		
        // Back, and Next through CallbackNextBtnClicked, both lead to the prefight screen.
        m_hLiveEventsController.ShowScreen("EventPrefightScreen");
    }
    
    public void InitScreen()
    {
        m_btnNext.SetValueChangedDelegate(CallbackNextBtnClicked);
        m_btnEventSel.SetValueChangedDelegate(CallbackEventSelectBtnClicked);
    }

    public void HideScreen()
    {
        gameObject.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Zero arguments mean "keep the stored index", so the stored index cannot be reset to 0
    /// through here.
    /// </summary>
    public void ShowScreen(int index = 0, int subIndex = 0)
    {
        if (index != 0) m_iIndex = index;
        if (subIndex != 0) m_iSubIndex = subIndex;

        gameObject.transform.gameObject.SetActive(true);

        // The snapshot must come before EventFightWon or EventFightLost changes these values. On a
        // repeat show the snapshot equals the current values, so both change badges stay hidden.
        prevMultiplier = LiveEventsController.Instance.selectedEvent.GetMultiplier();
        prevWinStreak = LiveEventsController.Instance.selectedEvent.GetWinSteak();

		
        if (bIsFirstTime)
        {
			
			bIsFirstTime = false;

            // Event name and fights played, joined by a dot, e.g. event "Arena" with 3 fights
            // gives "Arena.3"; the count is read before this fight is recorded.
            string buff = LiveEventsController.Instance.selectedEvent.eventName + "." + LiveEventsController.Instance.selectedEvent.GetFightsPlayed();
            Globals.SendBuffRGA(buff);
			// Saves the selected robot's health percent, stamped with the server's current time in
			// seconds.
			LiveEventsController.Instance.SetHealthInPercent(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName,LiveEventsController.Instance.selectedRobot.healthPercent,ServerTimer.Instance.GetCurretTimeInSeconds);
			//milestone check
			currentMilestoneNum = LiveEventsController.Instance.selectedEvent.GetCurrentMileStoneNumber();

            // Only USER_ROBOT counts as a win; any other PlayerWon value takes the loss path.
            if (FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT)
            {
                LiveEventsController.Instance.selectedEvent.EventFightWon();
                m_hLiveEventsController.UpdateXp(UserLevel.eXPCategory.LIVE_EVENT_WIN,0);

            }
            else
            {
                LiveEventsController.Instance.selectedEvent.EventFightLost();
                m_hLiveEventsController.UpdateXp(UserLevel.eXPCategory.LIVE_EVENT_LOSE,0);
            }

            // Checked after the result is applied. When a milestone is reached, the reward box is
            // filled and labelled with the milestone number, the reward is claimed, user data is
            // refreshed and the popup opens.
            if (LiveEventsController.Instance.selectedEvent.IsMiletoneAchived())
            {
                m_hLiveEventsController.GetRewardBoxPopupPtr().ShowAnimation(true);
                m_hLiveEventsController.GetRewardBoxPopupPtr().ParseRewardBoxes(LiveEventsController.Instance.selectedEvent.GetMileStoneReward(), false);
                m_hLiveEventsController.GetRewardBoxPopupPtr().SetCustomString(currentMilestoneNum.ToString());
                RewardSystem.Instance.Claim(LiveEventsController.Instance.selectedEvent.GetMileStoneReward(), false, null, null);
                m_hLiveEventsController.UpdateUserDataOnScreen();
                m_hLiveEventsController.ShowCustomPopUp(ePopupType.REWARDBOX_POPUP);
            }

            // Every submission reports back through AchievementCallBACK, which plays at most one
            // pending achievement animation per call.
            Achievement.Instance.SubmitDefeatOpponentsAchievements(AchievementCallBACK);
            Achievement.Instance.SubmitPlayerFightsWonUsingBuffAchievements(AchievementCallBACK);
            Achievement.Instance.SubmitPlayerFightinRowAchievements(AchievementCallBACK);
            Achievement.Instance.Submit_APerfectTen(AchievementCallBACK);
            Achievement.Instance.Submit_Veteran(AchievementCallBACK);
            Achievement.Instance.Submit_SpecialTreatment(AchievementCallBACK);
            Achievement.Instance.Submit_BoostStrapped(AchievementCallBACK);
            Achievement.Instance.Submit_ThirstForKnowledge(AchievementCallBACK);

            // Move achievements are submitted only for a fight recorded as won in RewardStats.
            if (RewardStats.Instance.WinFight)
                Achievement.Instance.SubmitPlayerMovesAchievements(AchievementCallBACK);

			// Sent after the result is applied, so analytics report post-fight streak, multiplier
			// and score.
			SendRGA();
        }

        // Runs on every show, whether or not a new result was applied.
        UpdateScreen();
        
        ChangSpriteTextObject(this.gameObject);

        // When offline, the controller is told so it can react to the lost connection.
        if (!InternetCheker.bInternetAvailable)
        {
            m_hLiveEventsController.OnInternetConnectivityStatusChange(false);
        }
    }



    /// <summary>
    /// Plays the blast particle effect only for a won fight, then yields once.
    /// </summary>
    IEnumerator animate()
    {
        Transform winner_vfx = Utility.FindTransform(m_CM, "blast");
        if (RewardStats.Instance.WinFight)
        {
            Utility.PlayPEffect(winner_vfx.gameObject);
        }
        yield return 0.0f;
    }

    void SetupScreenWithoutAnimation()
    {
        // Same win-only blast effect as animate, run without a coroutine.
        Transform winner_vfx = Utility.FindTransform(m_CM, "blast");
        if (RewardStats.Instance.WinFight)
        {
            Utility.PlayPEffect(winner_vfx.gameObject);
        }
    }

    void AchievementCallBACK()
    {
        // NoOfAchievement marks "nothing pending"; resetting to it after RunAnimation stops the
        // same animation from replaying when the next submission calls back.
        if(Achievement.Instance.m_eCurrAchievment!= eAchievement.NoOfAchievement)
        {
            m_hLiveEventsController.RunAnimation(Achievement.Instance.m_eCurrAchievment);
            Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
            m_hLiveEventsController.UpdateUserDataOnScreen();
        }
    }

    public void UpdateScreen()
    {
        // Restarts the LateUpdate health countdown from the configured frequency.
        updateTime = LiveEventsController.Instance.healthUpdateFreq;
        m_transWinSteakReset.gameObject.SetActive(!(FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT));
        UpdatePlayerRobotCard();
        UpdateOppRobotCard();
        UpdateEventInfo();
        m_bIsEventExpired = false;
    }

    void UpdatePlayerRobotCard()
    {
        // If no texture is found, the renderer keeps whatever texture it already had.
        Texture robotIcon = null;
        if (Globals.playerRobot.IsCustomRobot)
        {
            robotIcon = Utility.GetRobotSnapshot(Globals.playerRobot.CustomRobotData.CustomRobotSlot, eSnapshotType.PORTRAIT);
            
        }
        else
        {
            // For a robot named "Atom" this loads
            // "robotscards_ab/robot_bios_cards_medium/Atom_card_0".
            string str = "robotscards_ab/robot_bios_cards_medium/" + Globals.playerRobot.RobotName + "_card_0";
            robotIcon = (Texture) AssetBundles.LoadResource(str, null, typeof(Texture));
        }

        if (robotIcon != null)
        {
            m_transPlayerRoboIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", robotIcon);
        }

        m_txtPlayerRoboName.Text = Globals.playerRobot.RobotDisplayName.ToUpper();
        m_txtPlayerRoboRank.Text = "* "+Globals.playerRobot.MyAPS.Rank;

		float health = LiveEventsController.Instance.GetHealthInPercent(Globals.playerRobot.RobotName);

        // Health runs 0–100 and maps to the bar's x scale, e.g. 65.7 gives scale 0.657 and text
        // "65" (the int cast truncates), with the regen effect shown because it is below 100.
        m_transPlayerRoboHealth.localScale = new Vector3(health / 100.0f, 1, 1);
        m_txtPlayerRoboHealth.Text = ((int)health).ToString();
        regen_effect.SetActive(health<100.0f);
    }

    void UpdateEventInfo()
    {
        // -1 means no milestone is left to reach, so the bar is hidden and the "all achieved" text
        // shown.
        if (LiveEventsController.Instance.selectedEvent.GetCurrentAchivableMileStonePoints() != -1)
        {
            m_goMilestoneBar.SetActive(true);
            m_txtCurrMilestone.Text = GetValueText("milestone_text") + " " + LiveEventsController.Instance.selectedEvent.GetCurrentMileStoneNumber() + " : " + LiveEventsController.Instance.selectedEvent.GetScorePoints() + "/" + LiveEventsController.Instance.selectedEvent.GetCurrentAchivableMileStonePoints();
            // Multiplying by 1.0f forces float division, e.g. 450 points of 600 gives 0.75, shown
            // as "75%", and the bar tweens from scale 0 to 0.75.
            float percentage = LiveEventsController.Instance.selectedEvent.GetScorePoints() / (LiveEventsController.Instance.selectedEvent.GetCurrentAchivableMileStonePoints() * 1.0f);
            m_btnMilestoneBar.Text = (int)(percentage * 100 )+ "%";

            // Resetting before setting from and to makes the bar animate up from empty on every
            // show.
            m_tweenMilestone.ResetToBeginning();
            m_tweenMilestone.from = new Vector3(0, 1, 1);
            m_tweenMilestone.to = new Vector3(percentage, 1, 1);
            m_tweenMilestone.PlayForward();
        }
        else
        {
            m_txtCurrMilestone.Text = GetValueText("all_milestones_achieved");
            m_goMilestoneBar.SetActive(false);
        }

        m_txtWinstreakVal.Text = LiveEventsController.Instance.selectedEvent.GetWinSteak().ToString();
        // "#0.00" keeps two decimals, e.g. 1.5 is shown as "X 1.50".
        m_txtMultiplierVal.Text = "X " + LiveEventsController.Instance.selectedEvent.GetMultiplier().ToString("#0.00");

        // The badge appears only when the value changed since the snapshot: green for a rise, red
        // for a drop.
        if (prevMultiplier != LiveEventsController.Instance.selectedEvent.GetMultiplier())
        {
            m_btnMultiplierBg.gameObject.SetActive(true);
            if (prevMultiplier < LiveEventsController.Instance.selectedEvent.GetMultiplier())
            {
                m_btnMultiplierBg.SetColor(Color.green);
            }
            else
            {
                m_btnMultiplierBg.SetColor(Color.red);
            }
        }
        else
        {
            m_btnMultiplierBg.gameObject.SetActive(false);
        }

        // Same rule for the win streak, e.g. 2 before and 3 after gives a green badge.
        if (prevWinStreak != LiveEventsController.Instance.selectedEvent.GetWinSteak())
        {
            m_btnWinStreakBg.gameObject.SetActive(true);
            if (prevWinStreak < LiveEventsController.Instance.selectedEvent.GetWinSteak())
            {
                m_btnWinStreakBg.SetColor(Color.green);
            }
            else
            {
                m_btnWinStreakBg.SetColor(Color.red);
            }
        }
        else
        {
            m_btnWinStreakBg.gameObject.SetActive(false);
        }

        if (LiveEventsController.Instance.selectedEvent.GetBonusScorePoints() > 0)
        {
            // Base score and bonus are shown apart, e.g. 120 total with a 20 bonus gives "100",
            // then a colour code, then " +20".
            int score = LiveEventsController.Instance.selectedEvent.GetScorePoints() - LiveEventsController.Instance.selectedEvent.GetBonusScorePoints();
            m_txtScore.Text = score + "[#4c7da6] +" + LiveEventsController.Instance.selectedEvent.GetBonusScorePoints();
        }
        else
        {
            m_txtScore.Text = LiveEventsController.Instance.selectedEvent.GetScorePoints().ToString(); ;
        }

        m_txtCalScore.Text = LiveEventsController.Instance.selectedEvent.ScorePointsEarned().ToString();
        // Toggle state 0 is the win look and 1 the loss look; the cross over the winner's card is
        // hidden.
        if (FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT)
        {
            m_btnResultBg.SetToggleState(0, true);
            m_btnResultBg.Text = GetValueText("report_win");
            m_goPlayerRoboCross.SetActive(false);
        }
        else
        {
            m_btnResultBg.SetToggleState(1, true);
            m_btnResultBg.Text = GetValueText("report_lose");
            m_goOppRoboCross.SetActive(false);
        }
    }

    /// <summary>
    /// Custom opponents get a shared generic card and their custom display name; others get their
    /// named card and RobotName in upper case.
    /// </summary>
    void UpdateOppRobotCard()
    {
        m_transOpponentInfo.gameObject.SetActive(true);
        Texture robotIcon = null;
        string str = string.Empty;
        if (Globals.opponentRobot.IsCustomRobot)
        {
            str = "byor/robotcards/fs_opponent_card";
            m_txtOppRoboName.Text = Globals.opponentRobot.CustomRobotData.CustomRobotDisplayName.ToUpper();
        }
        else
        {
            str = "robotscards_ab/robot_bios_cards_medium/" + Globals.opponentRobot.RobotName + "_card_0";
            m_txtOppRoboName.Text = Globals.opponentRobot.RobotName.ToUpper();
        }
        // The texture is applied only if loading returns one; otherwise the old image stays.
        robotIcon = (Texture)AssetBundles.LoadResource(str, null, typeof(Texture));
        if (robotIcon != null)
        {
            m_transOppRobotIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", robotIcon);
        }
        m_txtOppRoboRank.Text = "* " + Globals.opponentRobot.MyAPS.Rank;
    
    }

    //callback functions 
    void CallbackNextBtnClicked(IUIObject obj)
    {
        // Expired upgrade timers are checked before leaving, so owned robot data is reloaded first
        // when any has ended.
        UpdateUpgradeTimers();
        HandleBackKey();
    }

    public void UpdateUpgradeTimers()
    {
        // The || short-circuits: when the parts check returns true, the robots check is not
        // called.
        if (COwnedPartsInfo.Instance.CheckForExpiedUpgradeTimers() || COwnedRobotsInfo.Instance.CheckForExpiedUpgradeTimers())
        {
            LiveEventsController.Instance.LoadOwnedRobotData();
        }
    }

    //game screen functions
    public void ShowPanel(string strPanelName)
    {
        //do nothing. 
    }

    public void HidePanel()
    {
        //do nothing 
    }

    /// <summary>
    /// "NONE" is returned because leaving this screen is handled by HandleBackKey and the buttons.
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

    void CallbackEventSelectBtnClicked(IUIObject obj)
    {
        //ads

		if (!Globals.gIsPremiumUser && RGAdSupportManager.IsInterstitialAvailable("LE_FIGHT_END") && Globals.CanShowAdTimeIntervalOver())
		{
			RGAdSupportManager.ShowInterstitialAd("LE_FIGHT_END", null);
		}
		

        // Set before switching so the selection screen opens with its difficulty section.
        LiveEventsController.Instance.bOpenDifficultySection = true;
        m_hLiveEventsController.ShowScreen("EventSelectionScreen");
    }

    void LateUpdate()
    {
        if (LiveEventsController.Instance.selectedEvent != null)
        {
            // Expiry is checked each frame, but the flag limits it to one popup; its OK button
            // plays a tap sound, closes the popup and goes to event selection.
            if (LiveEventsController.Instance.selectedEvent.IsEventExpired() && !m_bIsEventExpired)
            {
                m_bIsEventExpired = true;
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("event_expired_discription"), null, (IUIObject obj) =>
                {
                    SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                    ClosePopUpMessage();
                    m_hLiveEventsController.ShowScreen("EventSelectionScreen");
                });
            }
        }
        // Counts down by frame time. At zero the countdown restarts and the controller recomputes
        // the player robot's health, drawn the same way as in UpdatePlayerRobotCard.
        updateTime -= Time.deltaTime;
        if (updateTime <= 0)
        {
            updateTime = LiveEventsController.Instance.healthUpdateFreq;
            float health=LiveEventsController.Instance.UpdateRobotHealth(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo);
            m_transPlayerRoboHealth.localScale = new Vector3(health / 100.0f, 1, 1);
            m_txtPlayerRoboHealth.Text = ((int)health).ToString();
            regen_effect.SetActive(health<100.0f);
        }
    }
	void SendRGA()
	{
		// Nothing is sent unless this global flag is on.
		if(Globals.gRGAEnable)
		{
			
			// Compound fields are joined with dots, e.g. robot and rank "Name.5", eligible robots
			// and health "4.80", streak and multiplier "3.1.50"; the multiplier keeps two
			// decimals.
			Globals.SendRGA("Live_Event_Fight_Result",LiveEventsController.Instance.selectedEvent.eventName,LiveEventsController.Instance.selectedEvent.GetCurrentMileStoneNumber().ToString(),((eEventDifficulty)LiveEventsController.Instance.selectedEvent.selectedDifficulty).ToString(),Globals.playerRobot.RobotName+"."+Globals.playerRobot.MyAPS.Rank,Globals.opponentRobot.RobotName+"."+Globals.opponentRobot.MyAPS.Rank,SecureData.UserData.Instance.CurrentTappableBuff .ToString(),LiveEventsController.Instance.selectedEvent.GetEligibleRobots().Count+"."+(int)(LiveEventsController.Instance.selectedRobot.healthPercent),FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT ? "Win" : "Loss",LiveEventsController.Instance.selectedEvent.GetWinSteak()+"."+LiveEventsController.Instance.selectedEvent.GetMultiplier().ToString("#0.00"),LiveEventsController.Instance.selectedEvent.GetScorePoints().ToString(),string.Empty,string.Empty,string.Empty,string.Empty);
			if( LiveEventsController.Instance.selectedEvent.IsMiletoneAchived())
			{
				// Uses currentMilestoneNum, read before the result was applied, so it names the
				// milestone just reached.
				Globals.SendRGA("Milestone_achieved",LiveEventsController.Instance.selectedEvent.eventName,currentMilestoneNum.ToString(),LiveEventsController.Instance.selectedEvent.GetFightsPlayed().ToString(),string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty);
				RewardBox rewardbox=LiveEventsController.Instance.selectedEvent.GetMileStoneReward();
				// One analytics event is sent per reward item, with fields joined by semicolons
				// and the event name twice, plus the item's description id, quantity and balance.
				foreach(RewardItem rewardItem in rewardbox.m_rewardItems)
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Live_Event",LiveEventsController.Instance.selectedEvent.eventName+";"+
			                                                   LiveEventsController.Instance.selectedEvent.eventName+";"+
			                                                      currentMilestoneNum.ToString()+";"+
			                                                      LiveEventsController.Instance.selectedEvent.GetFightsPlayed().ToString()+";"+
			                                                      rewardItem.m_type.ToString()+";"+
			                                                      rewardItem.m_name.ToString()+";"+
			                                                      rewardItem.m_quantity.ToString()+";"+
			                                                      string.Empty+";"+
			                                                      string.Empty+";"+
				                                                      "Claim"+";"+
				                                                      "Source",rewardItem.GetRewadDiscription().rgaId,rewardItem.GetRewadDiscription().qty,rewardItem.GetRewadDiscription().balance);
			}
		}
	}
}
