/*
 * Builds and runs the results screen shown after an asynchronous PvP fight. When the static
 * first-time flag is set, ShowScreen applies the fight once: it updates the league win streak and
 * daily score, adds the fight score to the league total, grants steel and XP for each robot
 * result, updates milestones and sends session data. On every showing, UpdateScreen then fills the
 * panels in a fixed order. The order matters because UpdatePVPSection picks the panel that later
 * methods write into, and UpdatePointsSection computes the steel total that the analytics events
 * and the video-reward offer read. LateUpdate refreshes the potion timer each frame and forces the
 * player back to league selection once the league enters its cut-off window.
 */
using UnityEngine;
using RG_Async;

public class PVPResultScreen : PopupMessageScreen, IScreen {

	/// <summary>
	/// Static, so the value is shared by every instance and kept between showings; ShowScreen
	/// overwrites it only with a nonzero index, and GetIndex returns it.
	/// </summary>
	private static int m_iIndex = 0;
    private AsyncController m_objAsyncControllerHandle;
    /// <summary>
    /// Static like m_iIndex: ShowScreen replaces it only when a nonzero sub-index is passed, so a
    /// call with the default 0 keeps the previous value.
    /// </summary>
    private static int m_iSubIndex = 0;

	private PVPUIController m_objPVPController;

    /// <summary>
    /// Dark green, red and blue tints for the series-result background in the team modes, used by
    /// UpdateFightResult for a won, lost or drawn series.
    /// </summary>
    Color greenColor = new Color(0.06f, 0.25f,0.11f);
    Color redColor = new Color(0.17f, 0.01f,0.01f);
    Color blueColor = new Color(0.04f, 0.25f,0.39f);
    /// <summary>
    /// While true, the next ShowScreen call applies the fight outcome to league data, balance and
    /// XP, then clears the flag, so later showings only redraw the screen.
    /// </summary>
    public static bool bIsFirstTime = false;

    private UIButton m_btnViewReward;


    private UIButton m_btnMilestoneBar;
    private UIButton m_btnMultiplierBg;
    private UIButton m_btnWinStreakBg;
    private UIButton m_btnResultBg;
    private UIButton m_btnRobotBg;
    private UIButton m_btnNext;


    private Transform m_transMilestoneBar;
    private Transform m_transEventInfo;

    private Transform m_transSection_1;
    private Transform m_transSection_2;
    private Transform m_transSection_3;
    /// <summary>
    /// The section panel chosen by UpdatePVPSection for the current mode. The player, opponent,
    /// result and points methods read it and do nothing while it is null.
    /// </summary>
    private Transform m_transCurrSection;
    private Transform m_transPointsSection;
    private Transform progress_bar;

    private SpriteText m_PlayerTotalRatingValue;
    private SpriteText m_OpponentTotalRatingValue;

    private SpriteText m_PlayerName;

    private SpriteText m_PerfectionPointsText;
    private SpriteText m_PerfectionPointsValue;

    private SpriteText m_TotalPointsText;
    private SpriteText m_TotalPointsValue;

    private SpriteText m_txtResult;
    private SpriteText m_txtCurrMilestone;
    private SpriteText progressText;

    private SpriteText m_SteelValue;
    private SpriteText m_SteelIcon;
    private SpriteText m_PointsValue;
    private SpriteText m_txtWinstreakVal;
    private SpriteText m_txtMultiplierVal;
    private SpriteText m_txtScoreVal;
    private SpriteText  m_txtCurrPotionTimer;
    private Transform m_transPotionIcon;

    /// <summary>
    /// League score before and after this fight's total score is added. ShowScreen passes both to
    /// UpdateMilestone, for example 90 and 120 for a fight worth 30.
    /// </summary>
    private int preScore = 0;
    private int newScore = 0;
    /// <summary>
    /// Milestone number read before UpdateMilestone runs. ShowMileStoneReward reports this value as
    /// the milestone just reached, both in the popup and in analytics.
    /// </summary>
    private int currentMilestoneNum = 0;
    /// <summary>
    /// Keeps LateUpdate from opening the league cut-off warning again every frame; the warning's OK
    /// callback clears it.
    /// </summary>
    private bool isCutOffMsg = false;
    /// <summary>
    /// Steel earned in this fight, summed by UpdatePointsSection. It is reported in both analytics
    /// events and is the base for the video-reward amount in ShowScreen and AddRewards.
    /// </summary>
    private int tmpSteelValue = 0;
    private int tmpTotalPointsValue = 0;

    /// <summary>
    /// Per-robot win and loss background colours, written as 0–255 channel values divided by 255
    /// because Unity Color takes components from 0 to 1.
    /// </summary>
    Color clrWin = new Color(15f/255f, 156f/255f, 35f/255f);
    Color clrLoss = new Color(208f/255f, 6f/255f, 19f/255f);
    UIButton m_btnWatchVideo;
    /// <summary>
    /// GetAllHandler must run before InitScreen, because InitScreen attaches callbacks to buttons
    /// that GetAllHandler looks up.
    /// </summary>
    void Start(){
        base.Start();
        GetAllHandler();
        InitScreen();
	}


    /// <summary>
    /// Resolves the two controllers only when not yet set, then looks up every widget by its child
    /// path. Transform.Find returns null for a path that does not match, so the GetComponent call
    /// after it throws if the prefab's hierarchy is renamed.
    /// </summary>
    public void GetAllHandler(){
        if(m_objPVPController == null){
            m_objPVPController = GameObject.Find("PVPUIController").GetComponent<PVPUIController>();
        }

        if( m_objAsyncControllerHandle == null ){
            m_objAsyncControllerHandle = GameObject.Find("AsyncController").GetComponent<AsyncController>();
        }

        m_txtCurrPotionTimer = this.m_LT.Find("potion/potion_bg/potion_timer").GetComponent<SpriteText>();
        m_transPotionIcon = this.m_LT.Find("potion/potion_icon");

        m_txtCurrMilestone = m_CM.Find("milestone_section/cur_milestone_text").GetComponent<SpriteText>();
        m_transMilestoneBar = m_CM.Find("milestone_section/milestone_bar");
        // The progress bar and its percentage text are children of the milestone bar, so
        // m_transMilestoneBar must be found first.
        progress_bar = m_transMilestoneBar.Find("progress_bar");
        progressText = m_transMilestoneBar.Find("progress_text").GetComponent<SpriteText>();

        m_transEventInfo = Utility.FindTransform(m_CM,"event_info");
        // The child name on this path is spelled differently from the field name and must match
        // the prefab exactly.
        m_txtWinstreakVal = m_transEventInfo.Find("winstreak_section/winsteak_value").GetComponent<SpriteText>();
        m_txtMultiplierVal = m_transEventInfo.Find("multiplier_section/multiplier_value").GetComponent<SpriteText>();
        m_txtScoreVal = m_transEventInfo.Find("score_section/score_value").GetComponent<SpriteText>();

        m_transSection_1 = Utility.FindTransform(m_CM,"section_1");
        m_transSection_2 = Utility.FindTransform(m_CM,"section_2");
        m_transSection_3 = Utility.FindTransform(m_CM,"section_3");

        m_btnViewReward = Utility.FindTransform(m_RT,"view_reward_button").GetComponent<UIButton>();

        m_PerfectionPointsText = Utility.FindTransform(m_CB,"perfection_points_header_text").GetComponent<SpriteText>();
        m_PerfectionPointsValue = Utility.FindTransform(m_CB,"perfection_points_value").GetComponent<SpriteText>();
        m_TotalPointsText = Utility.FindTransform(m_CB,"total_points_header_text").GetComponent<SpriteText>();
        m_TotalPointsValue = Utility.FindTransform(m_CB,"total_points_value").GetComponent<SpriteText>();

        m_btnNext = Utility.FindTransform(m_RB,"next_btn").GetComponent<UIButton>();
        m_btnWatchVideo = m_LB.Find("watch_video/watch_video_btn").GetComponent<UIButton>();
    }

    /// <summary>
    /// Each callback receives the clicked widget as an IUIObject; none of the three handlers reads
    /// it.
    /// </summary>
    public void InitScreen(){
        m_btnViewReward.SetValueChangedDelegate(CallbackViewRewardBtnClicked);
        m_btnNext.SetValueChangedDelegate(CallbackNextBtnClicked);
        m_btnWatchVideo.SetValueChangedDelegate(CallbackWatchVideoBtnClicked);
    }

    /// <summary>
    /// Sets up the reward popup on its milestone tab with the current league and that league's
    /// status, then asks for nearby scores on the league's first leaderboard config. This method
    /// does not show the popup.
    /// </summary>
    private void CallbackViewRewardBtnClicked(IUIObject obj){
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		RG_AsyncMultiplayer.RG_LeagueStatus objCurrentLeagueStatus = PvPController.Instance.GetLeagueStatus(RG_AsyncMultiplayer.Instance.CurrentLeague.id);
		
        m_objPVPController.GetPvPRewardPopupPtr().SetPopupTabType(PvPLeagueRewardPopup.ePopupTabs.MILESTONE_REWARD_TAB);
		m_objPVPController.GetPvPRewardPopupPtr().SetLeague(RG_AsyncMultiplayer.Instance.CurrentLeague, objCurrentLeagueStatus);

        // Reads leaderboardConfigs[0], so the current league needs at least one leaderboard config
        // or this line throws.
        RG_AsyncMultiplayer.Instance.GetNearByGameScores(RG_AsyncMultiplayer.Instance.CurrentLeague.leaderboardConfigs[0].id , 5, 20 , 20 , "GET_LEADERBOARD");
    }
	
    /// <summary>
    /// Expired upgrade timers for parts and robots are checked before HandleBackKey leaves the
    /// screen.
    /// </summary>
    private void CallbackNextBtnClicked(IUIObject obj){
        UpdateUpgradeTimers();
		HandleBackKey();
	}
    

    public void UpdateUpgradeTimers(){
        COwnedPartsInfo.Instance.CheckForExpiedUpgradeTimers();	
        COwnedRobotsInfo.Instance.CheckForExpiedUpgradeTimers();
    }

    public void HideScreen(){
        this.gameObject.SetActive(false);
    }

	/// <summary>
	/// Shows the screen. When bIsFirstTime is set, it first applies the fight result to saved data,
	/// then redraws; otherwise it only redraws. Last, it decides whether to offer the watch-video
	/// steel bonus.
	/// </summary>
	public void ShowScreen(int index = 0, int subIndex = 0){
        if(index != 0){
            m_iIndex = index;
        }
        if(subIndex != 0){
            m_iSubIndex = subIndex;
        }

        // The video offer starts hidden on every showing and is turned on below only when all of
        // its conditions hold.
        m_btnWatchVideo.transform.parent.gameObject.SetActive(false);
        if(PVPResultScreen.bIsFirstTime){
            PVPResultScreen.bIsFirstTime = false;
            // A win raises the win streak, a loss resets it to 0, and a draw leaves it as it is.
            // Wins and draws both add the fight score to the current day and check for a
            // previous-day reward.
            if(PvPController.Instance.currentFightData.eResult == ePvPResult.WON){
                PvPData.Instance.LeagueData[RG_AsyncMultiplayer.Instance.CurrentLeague.id].WinSteak++;
                PvPData.Instance.LeagueData[RG_AsyncMultiplayer.Instance.CurrentLeague.id].AddScore(PvPController.Instance.GetCurrentDay(RG_AsyncMultiplayer.Instance.CurrentLeague), PvPController.Instance.currentFightData.totalScore);
                PvPController.Instance.CheckForPreviousDayReward(RG_AsyncMultiplayer.Instance.CurrentLeague, false);
            } else if(PvPController.Instance.currentFightData.eResult == ePvPResult.LOST){
                PvPData.Instance.LeagueData[RG_AsyncMultiplayer.Instance.CurrentLeague.id].WinSteak = 0;
            } else if(PvPController.Instance.currentFightData.eResult == ePvPResult.DRAW){
				PvPData.Instance.LeagueData[RG_AsyncMultiplayer.Instance.CurrentLeague.id].AddScore(PvPController.Instance.GetCurrentDay(RG_AsyncMultiplayer.Instance.CurrentLeague), PvPController.Instance.currentFightData.totalScore);
                PvPController.Instance.CheckForPreviousDayReward(RG_AsyncMultiplayer.Instance.CurrentLeague, false);
            }

            currentMilestoneNum = PvPController.Instance.GetCurrentMileStoneNumber();

            // The score is read, raised by this fight's total, and read again, so preScore and
            // newScore bracket the change for UpdateMilestone.
            preScore = (int)PvPData.Instance.m_objLeagueGameScores[RG_AsyncMultiplayer.Instance.CurrentLeague.id].score;
            PvPData.Instance.m_objLeagueGameScores[RG_AsyncMultiplayer.Instance.CurrentLeague.id].score += PvPController.Instance.currentFightData.totalScore;
            newScore = (int)PvPData.Instance.m_objLeagueGameScores[RG_AsyncMultiplayer.Instance.CurrentLeague.id].score;

            // Adds one steel grant and one XP award for each entry in the result list. An entry of
            // 1 counts as a win; any other value counts as a loss for both steel and XP. The steel
            // amount also depends on the difficulty of the selected opponent slot and on the
            // robot's index.
            for(int i = 0; i < PvPController.Instance.currentFightData.m_listResult.Count; i++){
                SecureData.UserData.Instance.Balance.AddSteel(PvPController.Instance.GetFightSteel(PvPController.Instance.difficultyArray[PvPController.Instance.selectedOppSlot], i , (PvPController.Instance.currentFightData.m_listResult[i] == 1)? true: false));
                m_objPVPController.UpdateXp( (PvPController.Instance.currentFightData.m_listResult[i]== 1) ? UserLevel.eXPCategory.PVP_WIN : UserLevel.eXPCategory.PVP_LOSE , 0 );
            }

            // UpdateMilestone runs after the score change and before UpdateScreen, so the
            // milestone panel and ShowMileStoneReward see the updated milestone state.
            PvPController.Instance.UpdateMilestone(preScore, newScore);
            AsyncController.Instance.SendSessionData();
            m_objPVPController.UpdateUserDataOnScreen();
            // The object is activated before UpdateScreen, in both branches.
            this.gameObject.SetActive(true);
            ChangSpriteTextObject(this.gameObject);
            UpdateScreen();


        } else {
            this.gameObject.SetActive(true);
            ChangSpriteTextObject(this.gameObject);
            UpdateScreen();
        }

        // Only for non-premium users with a video ad ready, and only after a win or a draw. The
        // amount must be computed after UpdateScreen, because tmpSteelValue is filled in during
        // UpdatePointsSection.
        if(!Globals.gIsPremiumUser && RGAdSupportManager.IsVideoAvailable("PVP_PREFIGHT")){
            if(PvPController.Instance.currentFightData.eResult == ePvPResult.WON || PvPController.Instance.currentFightData.eResult == ePvPResult.DRAW){
                m_btnWatchVideo.transform.parent.gameObject.SetActive(true);
                // The multiplier is chosen by the mode's integer value minus one. For example, if
                // tmpSteelValue were 140 and the multiplier 0.5, the label would read the steel
                // symbol followed by 70, after truncation to an int.
                int amount = (int)(tmpSteelValue * PvPController.Instance.adSteelMul[(int)(PvPController.Instance.currentFightData.m_eSelectedPVPMode)-1]);
                m_btnWatchVideo.Text = Globals.STEEL_SYMBOL + " " + amount;
            }
        }
    }


    /// <summary>
    /// Runs on every ShowScreen call, not only the first one, so both analytics events and the
    /// progression upload are sent each time the screen is shown.
    /// </summary>
    public void UpdateScreen(){
        // This must run first. It sets m_transCurrSection, which the player, opponent, points and
        // result methods below read.
        UpdatePVPSection(PvPController.Instance.currentFightData.m_eSelectedPVPMode);

        UpdatePlayerSection();
        UpdateOpponentSection();
        // UpdatePointsSection must run before the two analytics calls and before ShowScreen
        // computes the video reward, because all of them read tmpSteelValue.
        UpdatePointsSection();

        UpdateFightResult();
        UpdateMilestoneInfo();
        UpdateFightPoints();
        UpdatePotionSection();
        sendFightResultRGA();
        SendSubRGA();

        Globals.UploadProgressionData();

        ChangSpriteTextObject(this.gameObject);

    }


    /// <summary>
    /// The icon texture is replaced only when one is found, so a missing icon leaves the previous
    /// texture in place. The whole potion group is shown only while the player has a potion other
    /// than NONE.
    /// </summary>
    private void UpdatePotionSection(){
        Texture potionIcon = Utility.GetPotionIcon(PotionsSystem.Instance.m_ePlayerPotion);
        if(potionIcon != null){
            m_transPotionIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", potionIcon);
        }
        m_transPotionIcon.parent.gameObject.SetActive(PotionsSystem.Instance.m_ePlayerPotion != ePotion.NONE);
    }
    /// <summary>
    /// Runs every frame while the screen is active. It updates the potion countdown and watches for
    /// the league cut-off time.
    /// </summary>
    void LateUpdate()
    {
        if(m_txtCurrPotionTimer != null && PotionsSystem.Instance.m_ePlayerPotion != ePotion.NONE){
            string remPotionTime = PotionsSystem.Instance.GetRemainingPotionTimer();
            // An empty remaining-time string means the potion has ended. The timer is cleared and
            // UpdatePotionSection runs again, which hides the group once the potion state has
            // become NONE.
            if(!string.IsNullOrEmpty(remPotionTime))
                m_txtCurrPotionTimer.Text = remPotionTime;
            else {
                m_txtCurrPotionTimer.Text = string.Empty;
                UpdatePotionSection();
            }
        }

        // Once the league's remaining time falls below the cut-off, any custom popup is hidden on
        // every frame. The warning is opened only once, because isCutOffMsg guards it.
        if(RG_AsyncMultiplayer.Instance.CurrentLeague != null && RG_AsyncMultiplayer.Instance.CurrentLeague.timeRemaining < PvPController.Instance.leagueCutOffTime){
            if(m_objPVPController.currentPopUpType != ePopupType.NONE){
                m_objPVPController.HideCustomPopUp(m_objPVPController.currentPopUpType);
            }
            if(!isCutOffMsg){
                isCutOffMsg = true;
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,BaseScreen.GetValueText("warning_title"),BaseScreen.GetValueText("league_cutoff_time_msg"), null, delegate(IUIObject obj) {
                    // The flag is cleared before navigating, so if the cut-off still holds on a
                    // later frame of this screen, the warning can open again.
                    isCutOffMsg = false;
                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                    ClosePopUpMessage();
                    m_objPVPController.ShowScreen("pvp_league_selection_screen");
                });
            }

        }
    }


    /* STARTs ALL GUI UPDATE */
    public void UpdateFightPoints(){
        // The header labels are hidden in one-versus-one. The value texts are still written in
        // every mode.
        m_PerfectionPointsText.gameObject.SetActive(PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE );
        m_TotalPointsText.gameObject.SetActive(PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE );
        // Perfection points are shown only for a perfect win; any other outcome shows "0".
        if(PvPController.Instance.currentFightData.isPerfectWin){
            m_PerfectionPointsValue.Text = PvPController.Instance.perfectionPoints.ToString();
        } else {
            m_PerfectionPointsValue.Text = "0" ;
        }
        m_TotalPointsValue.Text = PvPController.Instance.currentFightData.totalScore.ToString();
        tmpTotalPointsValue = PvPController.Instance.currentFightData.totalScore;
    }

    /// <summary>
    /// Fills the win streak, multiplier, score and milestone progress.
    /// GetCurrentAchivableMileStonePoints returns -1 when no milestone is left; in that case the
    /// bar is hidden and an all-achieved message is shown.
    /// </summary>
    public void UpdateMilestoneInfo(){
        m_txtWinstreakVal.Text = PvPController.Instance.GetWinSteak().ToString();
        // The "#0.00" format always shows two decimals and at least one whole digit, so 1.5
        // becomes "X 1.50" and 0.25 becomes "X 0.25".
        m_txtMultiplierVal.Text = "X " + PvPController.Instance.GetMultiplier().ToString("#0.00");
        m_txtScoreVal.Text = PvPController.Instance.GetScore().ToString();
        if(PvPController.Instance.GetCurrentAchivableMileStonePoints() != -1){
            m_transMilestoneBar.gameObject.SetActive(true);
            m_txtCurrMilestone.Text = BaseScreen.GetValueText("milestone_text") + " " + PvPController.Instance.GetCurrentMileStoneNumber() + " : " + PvPController.Instance.GetScore() + "/" + PvPController.Instance.GetCurrentAchivableMileStonePoints(); 
            // Multiplying by 1.0f forces float division. A score of 150 against 200 gives 0.75, so
            // the bar's x scale is 0.75 and the text reads "75%". The cast truncates, so 0.999
            // shows as "99%".
            float progressPercentage = PvPController.Instance.GetScore() / ( PvPController.Instance.GetCurrentAchivableMileStonePoints() * 1.0f);
            progress_bar.localScale = new Vector3(progressPercentage, 1 ,1);
            progressText.Text = (int)(progressPercentage * 100) + "%";
        } else {
            m_txtCurrMilestone.Text = BaseScreen.GetValueText("all_milestones_achieved");
            m_transMilestoneBar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Team modes tint a button background and use the series texts. One-versus-one instead
    /// switches a toggle button to state 0 for a win and state 1 for anything else.
    /// </summary>
    public void UpdateFightResult(){
        if(m_transCurrSection != null){
            if(PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE ){
                m_btnResultBg = m_transCurrSection.Find("pvp_result_bg").GetComponent<UIButton>();
                m_txtResult = m_transCurrSection.Find("pvp_result").GetComponent<SpriteText>();
                if(PvPController.Instance.currentFightData.eResult == ePvPResult.WON){
                    m_btnResultBg.SetColor(greenColor);
                    m_txtResult.Text = BaseScreen.GetValueText("series_win_text");
                } else if(PvPController.Instance.currentFightData.eResult == ePvPResult.LOST){
                    m_btnResultBg.SetColor(redColor);
                    m_txtResult.Text = BaseScreen.GetValueText("series_loose_text");
                } else if(PvPController.Instance.currentFightData.eResult == ePvPResult.DRAW){
                    m_btnResultBg.SetColor(blueColor);
                    m_txtResult.Text = BaseScreen.GetValueText("series_draw_text");
                }
            } else {
                UIStateToggleBtn resultToggle = m_transCurrSection.Find("pvp_result_bg").GetComponent<UIStateToggleBtn>();
                // A draw also maps to toggle state 1. The text branches below handle only a win or
                // a loss, so a draw leaves the result text as it was.
                resultToggle.SetToggleState((PvPController.Instance.currentFightData.eResult == ePvPResult.WON)?0:1,true);
                m_txtResult = m_transCurrSection.Find("pvp_result").GetComponent<SpriteText>();
                if(PvPController.Instance.currentFightData.eResult == ePvPResult.WON){
                    m_txtResult.Text = BaseScreen.GetValueText("report_win");
                } else if(PvPController.Instance.currentFightData.eResult == ePvPResult.LOST){
                    m_txtResult.Text = BaseScreen.GetValueText("report_lose");
                }
            }
        }
    }

    /// <summary>
    /// Turns on exactly one of the three section panels and records it as the current section. A
    /// mode outside the three leaves all panels and m_transCurrSection unchanged.
    /// </summary>
    public void UpdatePVPSection(ePVPMode mode){
        if(mode == ePVPMode.ONE_VS_ONE){
            m_transSection_1.gameObject.SetActive(true);
            m_transSection_2.gameObject.SetActive(false);
            m_transSection_3.gameObject.SetActive(false);
            m_transCurrSection = m_transSection_1;
        } else if(mode == ePVPMode.TWO_VS_TWO){
            m_transSection_1.gameObject.SetActive(false);
            m_transSection_2.gameObject.SetActive(true);
            m_transSection_3.gameObject.SetActive(false);
            m_transCurrSection = m_transSection_2;
        } else if(mode == ePVPMode.THREE_VS_THREE){
            m_transSection_1.gameObject.SetActive(false);
            m_transSection_2.gameObject.SetActive(false);
            m_transSection_3.gameObject.SetActive(true);
            m_transCurrSection = m_transSection_3;
        }
    }

    /// <summary>
    /// Fills one slot per selected robot, named robot1, robot2 and so on under player_section. Each
    /// slot gets its win or loss tint (team modes only), a snapshot, an element symbol, a rank and
    /// a mod icon.
    /// </summary>
    private void UpdatePlayerSection(){
        if(m_transCurrSection != null ){
            if(PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE ){
                m_PlayerTotalRatingValue = m_transCurrSection.Find("player_section/total_rating_text/player_total_rating_value").GetComponent<SpriteText>();
                m_PlayerTotalRatingValue.Text = BaseScreen.GetValueText("total_rating_text") +" * "+ PvPController.Instance.currentFightData.playerTotalRank.ToString();
            }

            // The loop runs over selectedRobots but reads m_listResult[i], so the result list
            // needs at least as many entries as there are selected robots.
            for(int i = 0; i < PvPController.Instance.currentFightData.selectedRobots.Count ; i++ ){
                Transform robotSlot =  m_transCurrSection.Find("player_section/robot"+(i+1));
                if(PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE ){
                    // The cross and tick images are always hidden. In team modes the only
                    // per-robot outcome shown is the background colour.
                    m_btnRobotBg = robotSlot.Find("bg/result_bg").GetComponent<UIButton>();
                    UIButton crossImg = robotSlot.Find("bg/robot_bg/cross_img").GetComponent<UIButton>();
                    crossImg.gameObject.SetActive(false);
                    UIButton correctImg = robotSlot.Find("bg/robot_bg/correct_img").GetComponent<UIButton>();
                    correctImg.gameObject.SetActive(false);

                    // A result of 0 means this robot lost; any other value is shown as a win.
                    if(PvPController.Instance.currentFightData.m_listResult[i] == 0){
                        //loss
                        m_btnRobotBg.SetColor(clrLoss);
                    } else {
                        //win
                        m_btnRobotBg.SetColor(clrWin);
                    }

                }

                Texture robotSnapshot = null;
                Transform robotSnapshotTransform = robotSlot.Find("bg/robot_bg/part_img");
                SpriteText m_ElementSymbol = robotSlot.Find("bg/robot_bg/league_icon").GetComponent<SpriteText>();

                // Custom robots use a rendered snapshot: a portrait in one-versus-one, an icon
                // otherwise, plus an element symbol. Stock robots load a texture by name: a medium
                // card in one-versus-one, a thumbnail otherwise, with no element symbol.
                if(PvPController.Instance.currentFightData.selectedRobots[i].IsCustomRobot)
                {
                    eSnapshotType snapShotType = (PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE)?eSnapshotType.PORTRAIT:eSnapshotType.ICON;
                    robotSnapshot = Utility.GetRobotSnapshot(PvPController.Instance.currentFightData.selectedRobots[i].CustomRobotData.CustomRobotSlot,snapShotType);
                    m_ElementSymbol.Text = Globals.GetElementSymbol(PvPController.Instance.currentFightData.selectedRobots[i].CustomRobotData.IsAnyPartElement());
                }
                else{
                    string robotSnapShotPath = "byor/legend_ingame_icons/"+PvPController.Instance.currentFightData.selectedRobots[i].RobotName+"_thumbnail";
                    if(PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE ){
                        robotSnapShotPath = "robotscards_ab/robot_bios_cards_medium/"+PvPController.Instance.currentFightData.selectedRobots[i].RobotName.ToLower()+"_card_0";
                    }
                    robotSnapshot =  (Texture)AssetBundles.LoadResource(robotSnapShotPath, null, typeof(Texture));
                    m_ElementSymbol.Text = string.Empty;
                }

                // A texture that fails to load leaves the slot's previous texture in place.
                if(robotSnapshot != null){
                    robotSnapshotTransform.GetComponent<Renderer>().material.SetTexture("_MainTex", robotSnapshot);
                }

                SpriteText m_PartRank = robotSlot.Find("bg/robot_bg/part_rank/rank").GetComponent<SpriteText>();
                m_PartRank.Text = "*"+PvPController.Instance.currentFightData.selectedRobots[i].MyAPS.Rank;

                // The player name is the same on every pass and is written again for each robot.
                // The display name is built from the user name, name and email, then upper-cased.
                m_PlayerName = m_transCurrSection.Find("player_section/player_name").GetComponent<SpriteText>();
                m_PlayerName.Text = PvPData.Instance.GetDisplayName( RG_AsyncMultiplayer.Instance.CurrentPlayer.userName ,RG_AsyncMultiplayer.Instance.CurrentPlayer.name , RG_AsyncMultiplayer.Instance.CurrentPlayer.email).ToUpper();

                Transform modTransform = robotSlot.Find("bg/mod/mod_icon");
                Texture modTexture = null;
                // The mod badge is shown only when the robot has mod values. It is made
                // non-interactive, and the mod's name header appears only in one-versus-one.
                // Without mod values, the badge is hidden.
                if(PvPController.Instance.currentFightData.selectedRobots[i].m_objModValues != null){
                    modTransform.parent.gameObject.SetActive(true);
                    modTransform.parent.GetComponent<UIButton>().controlIsEnabled = false;
                    modTexture = Utility.GetModIcon(PvPController.Instance.currentFightData.selectedRobots[i].m_objModValues.m_eMod, PvPController.Instance.currentFightData.selectedRobots[i].m_objModValues.m_ePotency);
                    if(PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE){
                        SpriteText modName = robotSlot.Find("bg/mod/mod_name").GetComponent<SpriteText>();
                        modName.Text = BaseScreen.GetValueText(PvPController.Instance.currentFightData.selectedRobots[i].m_objModValues.m_eMod.ToString().ToLower()+"_header");
                    }
                } else {
                    modTransform.parent.gameObject.SetActive(false);
                }
                if(modTexture != null){
                    modTransform.GetComponent<Renderer>().material.SetTexture("_MainTex", modTexture);
                }

            }

        }
    }
    /// <summary>
    /// Mirrors UpdatePlayerSection for the opponent robots in the selected opponent slot. Each
    /// result is seen from the player's side, so the colours are reversed, and the rank shown is a
    /// running total.
    /// </summary>
    private void UpdateOpponentSection(){
        if(m_transCurrSection != null){
            int tmpRobotsTotalRank = 0;
            for(int i = 0; i < PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot].Count ; i++ ){
                Transform robotSlot =  m_transCurrSection.Find("opponent_section/robot"+(i+1));
                if(PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE ){
                    m_btnRobotBg = robotSlot.Find("bg/result_bg").GetComponent<UIButton>();
                    UIButton crossImg = robotSlot.Find("bg/robot_bg/cross_img").GetComponent<UIButton>();
                    crossImg.gameObject.SetActive(false);
                    UIButton correctImg = robotSlot.Find("bg/robot_bg/correct_img").GetComponent<UIButton>();
                    correctImg.gameObject.SetActive(false);

                    // m_listResult holds the player's results, so a 0 (the player's robot lost)
                    // tints the opponent's slot with the win colour.
                    if(PvPController.Instance.currentFightData.m_listResult[i] == 0){
                        //loss
                        m_btnRobotBg.SetColor(clrWin);
                    } else {
                        //win
                        m_btnRobotBg.SetColor(clrLoss);
                    }

                }

                Texture robotSnapshot = null;
                Transform robotSnapshotTransform = robotSlot.Find("bg/robot_bg/part_img");
                SpriteText m_ElementSymbol = robotSlot.Find("bg/robot_bg/league_icon").GetComponent<SpriteText>();

                // Every custom opponent robot shows the same generic opponent card and only
                // differs by its element symbol.
                if(PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].IsCustomRobot)
                {
                    string robotSnapShotPath = "byor/robotcards/fs_opponent_card";

                    robotSnapshot =  (Texture)AssetBundles.LoadResource(robotSnapShotPath, null, typeof(Texture));
                    m_ElementSymbol.Text = Globals.GetElementSymbol(PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].CustomRobotData.IsAnyPartElement());
                }
                else{
                    string robotSnapShotPath = "byor/legend_ingame_icons/"+PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].RobotName+"_thumbnail";
                    if(PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE ){
                        robotSnapShotPath = "robotscards_ab/robot_bios_cards_medium/"+PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].RobotName.ToLower()+"_card_0";
                    }
                    robotSnapshot =  (Texture)AssetBundles.LoadResource(robotSnapShotPath, null, typeof(Texture));
                    m_ElementSymbol.Text = string.Empty;
                }

                if(robotSnapshot != null){
                    robotSnapshotTransform.GetComponent<Renderer>().material.SetTexture("_MainTex", robotSnapshot);
                }

                SpriteText m_PartRank = robotSlot.Find("bg/robot_bg/part_rank/rank").GetComponent<SpriteText>();
                m_PartRank.Text = "*"+PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].MyAPS.Rank;

                SpriteText m_OpponentName = robotSlot.Find("bg/opponent_name").GetComponent<SpriteText>();
                // Each opponent slot shows the name of the user at the same index in sortedUser
                // for the selected opponent slot, upper-cased.
                m_OpponentName.Text = PvPData.Instance.GetDisplayName( PvPController.Instance.sortedUser[PvPController.Instance.selectedOppSlot][i].userName ,PvPController.Instance.sortedUser[PvPController.Instance.selectedOppSlot][i].name , PvPController.Instance.sortedUser[PvPController.Instance.selectedOppSlot][i].email).ToUpper();

                Transform modTransform = robotSlot.Find("bg/mod/mod_icon");
                Texture modTexture = null;
                if(PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].m_objModValues != null){
                    modTransform.parent.gameObject.SetActive(true);
                    modTransform.parent.GetComponent<UIButton>().controlIsEnabled = false;
                    modTexture = Utility.GetModIcon(PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].m_objModValues.m_eMod, PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].m_objModValues.m_ePotency);
                    if(PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE){
                        SpriteText modName = robotSlot.Find("bg/mod/mod_name").GetComponent<SpriteText>();
                        modName.Text = BaseScreen.GetValueText(PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].m_objModValues.m_eMod.ToString().ToLower()+"_header");
                    }
                } else {
                    modTransform.parent.gameObject.SetActive(false);
                }
                if(modTexture != null){
                    modTransform.GetComponent<Renderer>().material.SetTexture("_MainTex", modTexture);
                }



                // The total is rewritten on each pass, so after the last robot it shows the full
                // sum. For example, ranks 5, 7 and 4 give 16.
                if(PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE ){
                    m_OpponentTotalRatingValue = m_transCurrSection.Find("opponent_section/total_rating_text/opponent_total_rating_value").GetComponent<SpriteText>();
                    tmpRobotsTotalRank += PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][i].MyAPS.Rank;
                    m_OpponentTotalRatingValue.Text = BaseScreen.GetValueText("total_rating_text")+" * " + tmpRobotsTotalRank.ToString();
                }
            }

        }
    }

    /// <summary>
    /// Resets tmpSteelValue, then fills one points block per robot and adds up the steel that each
    /// robot earned. With no current section or no points_section child, the total stays 0.
    /// </summary>
    public void UpdatePointsSection(){
        tmpSteelValue = 0;
        if(m_transCurrSection != null){
            m_transPointsSection = Utility.FindTransform(m_transCurrSection, "points_section");
            if(m_transPointsSection != null){
                // The mode's integer value sets how many blocks are filled, named section1,
                // section2 and so on. It also indexes m_listScore and m_listResult from 0.
                for(int i = 0; i < (int)PvPController.Instance.currentFightData.m_eSelectedPVPMode ; i++ ){

                    Transform pointsSection =  m_transPointsSection.Find("section"+(i+1));
                   
                    m_PointsValue = pointsSection.Find("points_header_text").GetComponent<SpriteText>();
                    m_PointsValue.Text = BaseScreen.GetValueText("points_text") +" : " + PvPController.Instance.currentFightData.m_listScore[i].ToString();
                    
                    m_SteelIcon = pointsSection.Find("steel_icon").GetComponent<SpriteText>();
                    // GetFightSteel receives the same arguments as in ShowScreen's grant loop, so
                    // the shown amounts match what was credited for those indexes. For example,
                    // 100 and 40 give a tmpSteelValue of 140.
                    m_SteelIcon.Text = Globals.STEEL_SYMBOL +" : " + PvPController.Instance.GetFightSteel(PvPController.Instance.difficultyArray[PvPController.Instance.selectedOppSlot], i , (PvPController.Instance.currentFightData.m_listResult[i] == 1)? true: false);
                    tmpSteelValue += PvPController.Instance.GetFightSteel(PvPController.Instance.difficultyArray[PvPController.Instance.selectedOppSlot], i , (PvPController.Instance.currentFightData.m_listResult[i] == 1)? true: false);

                }
            }
        }
    }

    /// <summary>
    /// Sends one fight-result event whose payload is a semicolon-joined list with six robot fields.
    /// Slots not used by the mode stay empty, so the field positions are the same in every mode.
    /// </summary>
    private void sendFightResultRGA(){
        if(Globals.gRGAEnable){

            string methodName     = "PVP_Fight_Result";
            string league         = RG_AsyncMultiplayer.Instance.CurrentLeague.id;
            string Robot1_pvpModeUsed = string.Empty;
            string Robot2_pvpModeUsed = string.Empty;
            string Robot3_pvpModeUsed = string.Empty;
            string Opp_Robot1_pvpModeUsed = string.Empty;
            string Opp_Robot2_pvpModeUsed = string.Empty;
            string Opp_Robot3_pvpModeUsed = string.Empty;

            string PvpMatchResult = PvPController.Instance.currentFightData.eResult.ToString();
            string BatteleTime = "Start_" + PvPController.Instance.currentFightData.timeStamp.ToString();
            string userName = PvPData.Instance.GetDisplayName( RG_AsyncMultiplayer.Instance.CurrentPlayer.userName ,RG_AsyncMultiplayer.Instance.CurrentPlayer.name , RG_AsyncMultiplayer.Instance.CurrentPlayer.email);
            string server         = "Source";

            switch(PvPController.Instance.currentFightData.m_eSelectedPVPMode){
                case ePVPMode.ONE_VS_ONE:
                    // Each robot field reads "Player_Robot<n>_<rank>.<mod>", with "NoBuff" when
                    // the robot has no mod values.
                    Robot1_pvpModeUsed = "Player_Robot1_"+PvPController.Instance.currentFightData.selectedRobots[0].MyAPS.Rank.ToString()+"."+((PvPController.Instance.currentFightData.selectedRobots[0].m_objModValues != null )?PvPController.Instance.currentFightData.selectedRobots[0].m_objModValues.m_eMod.ToString():"NoBuff");
                    Opp_Robot1_pvpModeUsed = "Opponent_Robot1_"+PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].MyAPS.Rank.ToString()+"."+((PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].m_objModValues != null )?PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].m_objModValues.m_eMod.ToString():"NoBuff");

                    // Example one-versus-one payload shape:
                    // league;P1;;;O1;;;WON;Start_<time>;<name>;Source; — followed by the steel
                    // earned in this fight and the current steel balance.
                    RalletecMobileAnalyticsManager.getInstance().SendEvent(methodName,league+ ";" +
                                                                                    Robot1_pvpModeUsed + ";" +
                                                                                    Robot2_pvpModeUsed + ";" +
                                                                                    Robot3_pvpModeUsed + ";" +
                                                                                    Opp_Robot1_pvpModeUsed + ";" +
                                                                                    Opp_Robot2_pvpModeUsed + ";" +
                                                                                    Opp_Robot3_pvpModeUsed + ";" +
                                                                                    PvpMatchResult + ";" +
                                                                                    BatteleTime + ";" +
                                                                                    userName + ";" +
                                                                                    server + ";",
                                                                                    "8",
                                                                                    tmpSteelValue.ToString(),
                                                                                    SecureData.UserData.Instance.Balance.Steel.ToString());

                    break;
                case ePVPMode.TWO_VS_TWO:
                    // Reads indexes 0 and 1 of both robot lists, so a two-versus-two fight needs
                    // two robots on each side.
                    Robot1_pvpModeUsed = "Player_Robot1_"+PvPController.Instance.currentFightData.selectedRobots[0].MyAPS.Rank.ToString()+"."+((PvPController.Instance.currentFightData.selectedRobots[0].m_objModValues != null )?PvPController.Instance.currentFightData.selectedRobots[0].m_objModValues.m_eMod.ToString():"NoBuff");
                    Robot2_pvpModeUsed = "Player_Robot2_"+PvPController.Instance.currentFightData.selectedRobots[1].MyAPS.Rank.ToString()+"."+((PvPController.Instance.currentFightData.selectedRobots[1].m_objModValues != null )?PvPController.Instance.currentFightData.selectedRobots[1].m_objModValues.m_eMod.ToString():"NoBuff");
                    Opp_Robot1_pvpModeUsed = "Opponent_Robot1_"+PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].MyAPS.Rank.ToString()+"."+((PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].m_objModValues != null )?PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].m_objModValues.m_eMod.ToString():"NoBuff");
                    Opp_Robot2_pvpModeUsed = "Opponent_Robot2_"+PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][1].MyAPS.Rank.ToString()+"."+((PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][1].m_objModValues != null )?PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][1].m_objModValues.m_eMod.ToString():"NoBuff");


                    RalletecMobileAnalyticsManager.getInstance().SendEvent(methodName,league+ ";" +
                                                                                    Robot1_pvpModeUsed + ";" +
                                                                                    Robot2_pvpModeUsed + ";" +
                                                                                    Robot3_pvpModeUsed + ";" +
                                                                                    Opp_Robot1_pvpModeUsed + ";" +
                                                                                    Opp_Robot2_pvpModeUsed + ";" +
                                                                                    Opp_Robot3_pvpModeUsed + ";" +
                                                                                    PvpMatchResult + ";" +
                                                                                    BatteleTime + ";" +
                                                                                    userName + ";" +
                                                                                    server + ";",
                                                                                    "8",
                                                                                    tmpSteelValue.ToString(),
                                                                                    SecureData.UserData.Instance.Balance.Steel.ToString());
                    break;
                case ePVPMode.THREE_VS_THREE:
                    // Reads indexes 0 to 2 of both robot lists, so a three-versus-three fight
                    // needs three robots on each side.
                    Robot1_pvpModeUsed = "Player_Robot1_"+PvPController.Instance.currentFightData.selectedRobots[0].MyAPS.Rank.ToString()+"."+((PvPController.Instance.currentFightData.selectedRobots[0].m_objModValues != null )?PvPController.Instance.currentFightData.selectedRobots[0].m_objModValues.m_eMod.ToString():"NoBuff");
                    Robot2_pvpModeUsed = "Player_Robot2_"+PvPController.Instance.currentFightData.selectedRobots[1].MyAPS.Rank.ToString()+"."+((PvPController.Instance.currentFightData.selectedRobots[1].m_objModValues != null )?PvPController.Instance.currentFightData.selectedRobots[1].m_objModValues.m_eMod.ToString():"NoBuff");
                    Robot3_pvpModeUsed = "Player_Robot3_"+PvPController.Instance.currentFightData.selectedRobots[2].MyAPS.Rank.ToString()+"."+((PvPController.Instance.currentFightData.selectedRobots[2].m_objModValues != null )?PvPController.Instance.currentFightData.selectedRobots[2].m_objModValues.m_eMod.ToString():"NoBuff");
                    Opp_Robot1_pvpModeUsed = "Opponent_Robot1_"+PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].MyAPS.Rank.ToString()+"."+((PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].m_objModValues != null )?PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][0].m_objModValues.m_eMod.ToString():"NoBuff");
                    Opp_Robot2_pvpModeUsed = "Opponent_Robot2_"+PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][1].MyAPS.Rank.ToString()+"."+((PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][1].m_objModValues != null )?PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][1].m_objModValues.m_eMod.ToString():"NoBuff");
                    Opp_Robot3_pvpModeUsed = "Opponent_Robot3_"+PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][2].MyAPS.Rank.ToString()+"."+((PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][2].m_objModValues != null )?PvPController.Instance.oppSlots[PvPController.Instance.selectedOppSlot][2].m_objModValues.m_eMod.ToString():"NoBuff");

                    RalletecMobileAnalyticsManager.getInstance().SendEvent(methodName,league+ ";" +
                                                                                    Robot1_pvpModeUsed + ";" +
                                                                                    Robot2_pvpModeUsed + ";" +
                                                                                    Robot3_pvpModeUsed + ";" +
                                                                                    Opp_Robot1_pvpModeUsed + ";" +
                                                                                    Opp_Robot2_pvpModeUsed + ";" +
                                                                                    Opp_Robot3_pvpModeUsed + ";" +
                                                                                    PvpMatchResult + ";" +
                                                                                    BatteleTime + ";" +
                                                                                    userName + ";" +
                                                                                    server + ";",
                                                                                    "8",
                                                                                    tmpSteelValue.ToString(),
                                                                                    SecureData.UserData.Instance.Balance.Steel.ToString());
                    break;
            }

        }

    }

    /// <summary>
    /// The event name is built from the result, for example "PVP_WON" or "PVP_LOST". The payload
    /// carries league progress after this fight, joined with semicolons.
    /// </summary>
    private void SendSubRGA(){
        if(Globals.gRGAEnable){
            string methodName = "PVP_" + PvPController.Instance.currentFightData.eResult.ToString();
            string league = RG_AsyncMultiplayer.Instance.CurrentLeague.id;
            string winStreak = PvPController.Instance.GetWinSteak().ToString();
            string multiplier = PvPController.Instance.GetMultiplier().ToString("#0.00");
            string leagueScore = PvPController.Instance.GetScore().ToString();
            string pefectPoints = string.Empty;
            // Perfection points are sent as an empty field for a draw.
            if(PvPController.Instance.currentFightData.eResult != ePvPResult.DRAW){
                pefectPoints = PvPController.Instance.perfectionPoints.ToString();
            }
            string totalPoints = PvPController.Instance.currentFightData.totalScore.ToString();
            string mileStoneNumber = PvPController.Instance.GetCurrentMileStoneNumber().ToString();
            // These fields are always sent empty; they are kept so the later fields stay in the
            // same positions.
            string Scwntcity = string.Empty;
            string BatteleTime = "Start_" + PvPController.Instance.currentFightData.timeStamp.ToString();
            string backGround = string.Empty;
            string Potions = string.Empty;

            RalletecMobileAnalyticsManager.getInstance().SendEvent(methodName,league+ ";" +
                                                                            winStreak + ";" +
                                                                            multiplier + ";" +
                                                                            leagueScore + ";" +
                                                                            pefectPoints + ";" +
                                                                            totalPoints + ";" +
                                                                            mileStoneNumber + ";" +
                                                                            Scwntcity + ";" +
                                                                            BatteleTime + ";" +
                                                                            backGround + ";" +
                                                                            Potions + ";",
                                                                            "8",
                                                                            tmpSteelValue.ToString(),    
                                                                            SecureData.UserData.Instance.Balance.Steel.ToString()
                                                                            );
        }
    }

    /// <summary>
    /// Runs only when a milestone was reached and a reward exists, and not once the league is
    /// inside its cut-off window. The popup is filled before the reward is claimed and before it is
    /// shown.
    /// </summary>
    public void ShowMileStoneReward(){
        if(PvPController.Instance.isMileStoneAchived && PvPController.Instance.mileStoneReward != null){
            if(RG_AsyncMultiplayer.Instance.CurrentLeague != null && RG_AsyncMultiplayer.Instance.CurrentLeague.timeRemaining < PvPController.Instance.leagueCutOffTime){
                return;
            }
            m_objPVPController.GetRewardBoxPopupPtr().ShowAnimation(true);
            
            // Core reward items are renamed to the current robot core name, trimmed and
            // lower-cased, before parsing. This way the popup, the claim and the analytics all use
            // that name.
            foreach(RewardItem tmpItem in PvPController.Instance.mileStoneReward.m_rewardItems){
                if(tmpItem.m_type == eRewardType.Core){
                    tmpItem.m_name = SmartRewardSystem.Instance.GetRobotCoreName().Trim().ToLower();
                }
            }

            m_objPVPController.GetRewardBoxPopupPtr().ParseRewardBoxes(PvPController.Instance.mileStoneReward, false);

            // Labels the popup with the milestone number saved in ShowScreen before
            // UpdateMilestone ran.
            m_objPVPController.GetRewardBoxPopupPtr().SetCustomString(currentMilestoneNum.ToString() );


            // Give milestone rewards
            RewardSystem.Instance.Claim(PvPController.Instance.mileStoneReward);

            // The on-screen balances are refreshed after Claim, so they include the reward.
            m_objPVPController.UpdateUserDataOnScreen();
            m_objPVPController.ShowCustomPopUp(ePopupType.REWARDBOX_POPUP);

            // Sends one analytics event per reward item. Source, id, quantity and balance come
            // from each item's description.
            if(Globals.gRGAEnable){
                foreach(RewardItem tmpItem in PvPController.Instance.mileStoneReward.m_rewardItems){
                    string rewardBoxReceiveID = "Milestone_Reward";
                    string leagueID = RG_AsyncMultiplayer.Instance.CurrentLeague.id;
                    string milestoneID = currentMilestoneNum.ToString();
                    string itemType = tmpItem.m_type.ToString();
                    string itemID = tmpItem.m_name;

                    RewardDiscription objRwDes = tmpItem.GetRewadDiscription();

                    Globals.SendRGA(rewardBoxReceiveID, leagueID, milestoneID, itemType, itemID, string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty, objRwDes.sourceStr, objRwDes.rgaId, objRwDes.qty, objRwDes.balance);

                }
            }


        }
    }
    public void ShowPanel(string strPanelName){

    }
    public void HidePanel(){

    }
    public string GetBackScreenName(){
        return "NONE";
    }
    /// <summary>
    /// Before going to robot selection, may show an interstitial ad to non-premium users. In
    /// one-versus-one, the fight counter rises only when an ad is available, and an ad is shown on
    /// even counts once the ad time interval has passed (for example when 3 becomes 4). Other modes
    /// need only the time interval.
    /// </summary>
    public  void HandleBackKey(){
        if(!Globals.gIsPremiumUser && RGAdSupportManager.IsInterstitialAvailable("PVP_FIGHT_END")){
            if(PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE){
                PvPController.Instance.fightCount_1V1++;
                if(PvPController.Instance.fightCount_1V1 % 2 == 0 && Globals.CanShowAdTimeIntervalOver()){
                    RGAdSupportManager.ShowInterstitialAd("PVP_FIGHT_END");
                }
            } else if(Globals.CanShowAdTimeIntervalOver()){
                RGAdSupportManager.ShowInterstitialAd("PVP_FIGHT_END");
            }
        }
		// Navigation happens whether or not an ad was shown.
		m_objPVPController.ShowScreen("pvp_robot_selection_screen");
	}

    /// <summary>
    /// Returns the static index kept by ShowScreen, which is shared by all instances of this
    /// screen.
    /// </summary>
    public int GetIndex(){
        return m_iIndex;
    }

    public int GetSubIndex(){
        return m_iSubIndex;
    }

    /// <summary>
    /// Offers a retry or an OK when session data could not be sent. Retry sends again through the
    /// async controller; OK leaves PvP through the loading scene.
    /// </summary>
    public void ShowSessionDataOffLinePopUp(){
        ShowRetryPopUpMessage(NotifyPopUp.NOTIFY_RETRY_CANCEL, BaseScreen.GetValueText("pvp_no_internet_common_header"), BaseScreen.GetValueText("pvp_no_internet_common_msg"), BaseScreen.GetValueText("retry_btn_text"),  BaseScreen.GetValueText("ok_text"), OnSessionDataRetry, OnSessionDataSendOfflineOk);
    }

    /// <summary>
    /// Sets the target screen and scene, then loads the "Loading" scene, with "Menu3Dscene" as the
    /// next level to load.
    /// </summary>
    public  void OnSessionDataSendOfflineOk(IUIObject obj){
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
        Globals.LastScreenInfo.Contoller = 0;
        Globals.LastScreenInfo.CurrentScreen = "mode_selection_screen";
        Globals.NextLeveltoLoad = "Menu3Dscene";
        Globals.eCurrLoadingType = eLoadingType.LOADING8;
        Application.LoadLevel("Loading");

    }

    public  void OnSessionDataRetry(IUIObject obj){
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        ClosePopUpMessage();
        m_objAsyncControllerHandle.SendSessionData_Retry();
    }

    /// <summary>
    /// Uses the same formula as the video button label in ShowScreen, so the steel added equals the
    /// advertised amount while tmpSteelValue is unchanged. The amount is then put into the
    /// localized text's format slot.
    /// </summary>
    public void AddRewards(){
        int amount = (int)(tmpSteelValue * PvPController.Instance.adSteelMul[(int)(PvPController.Instance.currentFightData.m_eSelectedPVPMode)-1]);
        SecureData.UserData.Instance.Balance.AddSteel(amount);
        m_objPVPController.UpdateUserDataOnScreen();
        ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,null, string.Format(BaseScreen.GetValueText("rewarded_steel_text"), Globals.STEEL_SYMBOL + " " + amount), null, delegate(IUIObject obj1) {
            BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
            ClosePopUpMessage();
        });
    }

    /// <summary>
    /// The offer is hidden before the video starts so it cannot be used again. If no video is
    /// ready, a message is shown instead and the offer stays visible.
    /// </summary>
    private void CallbackWatchVideoBtnClicked(IUIObject obj){
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        if(RGAdSupportManager.IsVideoAvailable("PVP_POSTFIGHT")){
            m_btnWatchVideo.transform.parent.gameObject.SetActive(false);
            RGAdSupportManager.ShowVideoRewardAd("PVP_POSTFIGHT");
        } else {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,null, BaseScreen.GetValueText("adcolony_no_video"), null, delegate(IUIObject obj1) {
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ClosePopUpMessage();
            });
        }
    }
}
