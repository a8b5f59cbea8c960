/*
 * Runs the post-fight result screen of the tag-team ladder. On first show it applies the fight
 * outcome: it awards coins and reward boxes, moves the ladder forward or back to the last
 * checkpoint, restores roster health, and submits achievements and analytics. It then builds the
 * player, opponent and bench robot cards and animates their health bars every frame. Start must
 * run GetAllHandler before InitScreen, because InitScreen registers delegates on the controls that
 * GetAllHandler caches. ShowScreen calls UpdateScreen before it changes
 * TagProgressionController.Instance.ladderProgress, so m_currFightInfo always describes the fight
 * just played. State is shared through the public static bIsFirstTime flag and the
 * TagProgressionController, RewardSystem and FightAnalysisData singletons.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ZalreLia;
using ZalreLia.PricingTool;

public class TagResultScreen : PopupMessageScreen , IScreen
{
	#region Private Vars
    /// <summary>
    /// Static, so the value persists across screen instances. ShowScreen overwrites it only with a
    /// nonzero argument, so passing 0 keeps the value that GetIndex last returned.
    /// </summary>
    private static int m_iIndex;
    private static int m_iSubIndex;
	private int m_iSelPlayingRobot = -1;

    private Transform m_transPlayerSection;
    private Transform m_transPlayerCardSection;
    private Transform m_transOppSection;
    private Transform m_transOppCardSection;
    private Transform m_transCheckpointSection;
    private UIScrollList m_listRosterRobots = null;
    private UIButton m_btnNext;
	private SpriteText m_RewardCntTxt;
	private UIStateToggleBtn m_btnRewardBg;
	private UIStateToggleBtn m_btnResultBg;
    /// <summary>
    /// Fight info for the ladder node that was current when UpdateScreen ran, before ShowScreen
    /// advanced or rolled back the progress. The checkpoint section, opponent cards, achievements
    /// and analytics all read it.
    /// </summary>
    private TagFightInfo 		m_currFightInfo;
    /// <summary>
    /// Roster robots that are not in the current playing list. Index i matches item i of
    /// m_listRosterRobots, and GetProgressBarHandle relies on that when it looks up bench health
    /// bars.
    /// </summary>
    private List<PlayerRobotInfo> m_lstBenchRobots;
	
	private TagUIController 	m_objTagControllerHandle;
	/// <summary>
	/// Holds one health bar per roster robot, in m_lstRosterRobots order, because LateUpdate pairs
	/// entry i with roster robot i.
	/// </summary>
	private List<UIButton> 		progressBarButtons;
	/// <summary>
	/// Holds tweens for playing robots only, so its indices line up with regen_effect and not with
	/// the roster.
	/// </summary>
	private List<TweenAlpha>	progressBarTween;
	private List<GameObject>	regen_effect;

	private TweenPosition		m_Coins_Anim;
	private TweenScale			m_Coins_Anim_Scale;
	private Transform			coinEndPt;

    #endregion
    /// <summary>
    /// Set whenever ShowScreen resets roster health. LateUpdate consumes it once to switch on the
    /// regen effects.
    /// </summary>
    private bool 	isHealthRestored = false;
    
    #region Public Vars

	/// <summary>
	/// Gates the one-time outcome processing in ShowScreen and the coin award in UpdateScreen.
	/// ShowScreen clears it after UpdateScreen has read it, so showing the screen again never
	/// reapplies rewards or ladder changes.
	/// </summary>
	public static bool bIsFirstTime = false;
	#endregion
	private SpriteText m_RewardQuantityTxt;
    private SpriteText  m_txtLostText;
    private SpriteText m_CheckpointTxt;
    private UIStateToggleBtn m_btnInfo;
    private UIButton m_btnMilestoneRewardBox;
	private GameObject scrollFrame;
	private UIButton m_btnShareRecording;

    //Server Interestial waterfall
    const string KEY_SERVER_AD_WATERFALL_INTERSTITIALS = "ad_waterfall_interstitials";
    /// <summary>
    /// Lower-cased ad network sequence parsed from the server item; it falls back to defaultAdSeq
    /// when the item is missing or empty.
    /// </summary>
    static string[] serverAdSeq;

    internal const string APP_LOVIN = "applovin";
    internal const string AD_MOBILECORE = "mobilecore";
    internal const string AD_UPSIGHT = "upsight";
    internal const string AD_FUSEBOXX = "fuseboxx";

    /// <summary>
    /// Fallback order used when the server supplies no sequence.
    /// </summary>
    static string[] defaultAdSeq= { AD_MOBILECORE, APP_LOVIN, AD_UPSIGHT, AD_FUSEBOXX };
    #region UNITY_CALLBACKS

	void Start () 
	{
		// The base class start-up runs first, then the UI lookups, then the delegate wiring that
		// depends on those lookups.
		base.Start();
        GetAllHandler();
        InitScreen();
	}

	#endregion

    #region Callbacks

	void CallbackInfoBtnClicked(IUIObject obj)
	{
		// Two controls share this callback. The info_section overlay closes the panel and puts the
		// toggle back into state 1. For the toggle itself, state 0 means the panel opens and any
		// other state closes it.
		if(obj.name == "info_section")
		{
			SetInfoSection(false);
			m_btnInfo.SetToggleState(1,true);
		}
		else
		{
			UIStateToggleBtn button = (UIStateToggleBtn)obj;
			if(button.GetToggleState()==0)
			{
				SetInfoSection(true);
				if(Globals.gRGAEnable)
				{
					// The event value has the form "ladder;progress;Info_Button". For example,
					// ladder TAG_LADDER_0 at progress 4 gives "tag_ladder_0;4;Info_Button".
					StringBuilder rgaEventValue = new StringBuilder();
					rgaEventValue.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower());
					rgaEventValue.Append(";");
					rgaEventValue.Append(TagProgressionController.Instance.ladderProgress.ToString());
					rgaEventValue.Append(";");
					rgaEventValue.Append("Info_Button");
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_PostFight_Screen_Explore", rgaEventValue.ToString(), string.Empty, string.Empty, string.Empty);
				}
			}
			else
			{
				SetInfoSection(false);
			}
		}
	}

	void SetInfoSection(bool val)
	{
		// The local (m_LT) and common (m_CM) info_section objects are always switched together, so
		// the two halves of the panel never disagree.
		Transform localInfoSection = m_LT.Find("info_section");
		Transform commonInfoSection = m_CM.Find("info_section");
		localInfoSection.gameObject.SetActive(val);
		commonInfoSection.gameObject.SetActive(val);
	}

    public void HandleBackKey()
    {
        // A back press only closes an open info panel, which is toggle state 0. Otherwise it does
        // nothing here.
        if(m_btnInfo !=null && m_btnInfo.GetToggleState() == 0)
        {
			m_btnInfo.SetToggleState(1,true);
        }
    }

    #endregion
    #region Public Methods

    public void GetAllHandler()
    {
		// The controller is found by object name only once and then cached; later calls reuse it.
		if(m_objTagControllerHandle == null)
		{
			m_objTagControllerHandle = GameObject.Find("TagUIController").GetComponent<TagUIController>();
		}

        m_transPlayerSection = Utility.FindTransform(m_CM, "player_section");
        m_transPlayerCardSection = Utility.FindTransform(m_transPlayerSection,"card_section");

        m_transOppSection = Utility.FindTransform(m_CM, "opponent_section");
        m_transOppCardSection = Utility.FindTransform(m_transOppSection,"card_section");

        m_transCheckpointSection = Utility.FindTransform(m_LT, "checkpoint_bg");
        m_CheckpointTxt = Utility.FindTransform(m_LT, "checkpoint_txt").GetComponent<SpriteText>();

        m_btnNext = Utility.FindTransform(m_RB,"cta_btn").GetComponent<UIButton>();
        m_btnRewardBg = Utility.FindTransform(m_CM,"reward_bg").GetComponent<UIStateToggleBtn>();
        m_btnResultBg = Utility.FindTransform(m_CM,"result_bg").GetComponent<UIStateToggleBtn>();
        m_listRosterRobots = Utility.FindTransform(m_LB, "roster_robot_list").GetComponent<UIScrollList>();
        m_RewardCntTxt = Utility.FindTransform(m_RT, "count_txt").GetComponent <SpriteText> ();
        m_RewardQuantityTxt = Utility.FindTransform(m_CM, "reward_quantity").GetComponent<SpriteText>();
        m_txtLostText = Utility.FindTransform(m_CM, "lost_text").GetComponent<SpriteText>();
        scrollFrame = Utility.FindTransform(m_LB, "scrollFrame").gameObject;

        m_btnInfo = Utility.FindTransform(m_RB, "Info_button").GetComponent<UIStateToggleBtn>();
		// The info toggle starts hidden.
		m_btnInfo.gameObject.SetActive(false);
        UIButton infoSectionBtn = Utility.FindTransform(m_CM, "info_section").GetComponent<UIButton>();
        // The overlay gets the same callback as the toggle, so tapping the open panel closes it.
        infoSectionBtn.SetValueChangedDelegate(CallbackInfoBtnClicked);

		m_btnMilestoneRewardBox = Utility.FindTransform(m_RT, "milestone_reward_box").GetComponent<UIButton>();
		m_btnMilestoneRewardBox.SetValueChangedDelegate(CallbackRewardBoxBtnClicked);

		coinEndPt = Utility.FindTransform(m_CM,"coinPtr");
		m_btnShareRecording = Utility.FindTransform(m_LB,"sharerecording_btn").GetComponent<UIButton>();
    }

    public void InitScreen()
    {
        // These delegates need the buttons cached by GetAllHandler, so this method must run after
        // it.
        m_btnNext.SetValueChangedDelegate(CallbackNextBtnClicked);
		m_btnInfo.SetValueChangedDelegate(CallbackInfoBtnClicked);
        InitInterstitialsWaterFallAds();
		m_btnShareRecording.SetValueChangedDelegate(CallbackShareRecordingBtnClicked);
    }

    void InitInterstitialsWaterFallAds()
    {
        //Load server Interestial waterfall
        if (Globals.virtualItems == null)
        {
            StartCoroutine(Initilize_Delay(1));
        }
        else
        {
            Item adSequence_item = Globals.virtualItems.GetItem(KEY_SERVER_AD_WATERFALL_INTERSTITIALS);
            if (adSequence_item != null)
            {

                // The comma-separated sequence is read from the item's Discount field.
                string sAdSeq = adSequence_item.Discount.ToString();
                if (sAdSeq != null)
                {
                    string[] sAdArray = sAdSeq.Split(',');
                    // Lower-casing lets entries such as "A,B" become {"a","b"}, which matches the
                    // lower-case network constants.
                    serverAdSeq = Array.ConvertAll(sAdArray, delegate (string x) { return x.ToLower(); });
                }
                if (UnityEngine.Debug.isDebugBuild && serverAdSeq != null)
                {
                    foreach (string client in serverAdSeq)
                    {
                        if (UnityEngine.Debug.isDebugBuild)
                            UnityEngine.Debug.Log(client);
                    }
                }
                //set to default if no data on server
                if (serverAdSeq == null || serverAdSeq.Length <= 0)
                    serverAdSeq = defaultAdSeq;
            }
            else
            {
                serverAdSeq = defaultAdSeq;
                if (UnityEngine.Debug.isDebugBuild)
                    UnityEngine.Debug.Log("ad_waterfall_interstitials item not found!!");

            }
        } 
    }

    /// <summary>
    /// Waits the given number of seconds, then re-enters InitInterstitialsWaterFallAds, which may
    /// schedule itself again.
    /// </summary>
    IEnumerator Initilize_Delay(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        InitInterstitialsWaterFallAds();
    }

	public void HideScreen()
	{
		// The progress-bar lists are emptied and nulled when the screen hides.
		// GetProgressBarHandle rebuilds them on the next UpdateScreen.
		if(progressBarButtons!=null)
		{
			progressBarButtons.Clear();
		}
        progressBarButtons = null;
		
		if(progressBarTween!=null)
		{
			progressBarTween.Clear();
		}
        progressBarTween = null;

		if(regen_effect!=null)
		{
			regen_effect.Clear();
		}
        regen_effect = null;
		
        gameObject.SetActive(false);
	}

	/// <summary>
	/// Finish callback of the coin tween. It removes the flying coin object after one run.
	/// </summary>
	private void DestroyCoin() {
		Destroy (m_Coins_Anim.gameObject);
	}

	public void CallbackOKpopup(IUIObject obj)
	{
		// Closing the OK popup also clears the global duplicate-robot flag before the popup
		// closes.
		Globals.bIsRobotDuplicated=false;
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		ClosePopUpMessage ();
	}

    public void ShowScreen(int index, int subIndex)
    {
        // Zero means "keep the previous value" for both the index and the sub-index.
        if(index!=0)
        {
          m_iIndex = index;
        }
        if(subIndex!=0)
        {
          m_iSubIndex = subIndex;
        }
        this.gameObject.SetActive(true);
        if (Globals.IsIPhoneX) {
            this.transform.localScale = new Vector3(Globals.fIPhoneXScaleFactor, Globals.fIPhoneXScaleFactor, 1.0f);
        }
        // UpdateScreen must run before the outcome block below. It reads the pre-change
        // ladderProgress, and it reads bIsFirstTime before that flag is cleared.
        UpdateScreen();		
		m_RewardCntTxt.Text = RewardSystem.Instance.m_PlayerRewardBoxes.Count.ToString();
		
		if(bIsFirstTime)
		{
			// The flag is cleared at once, so the block below runs only once per fight.
			bIsFirstTime = false;
			TagProgressionController.Instance.rosterPtr = 0;
			TagProgressionController.Instance.TagMatchEndTime = 0;

            ///Sending Buff static data to RGAnalytics.
            string elementID = TagProgressionController.Instance.SelectedLadderType + "." 
            + TagProgressionController.Instance.ladderProgress;

            Globals.SendBuffRGA(elementID);

			// Win branch. tagCurrentFightInfo is the node just won, because ladderProgress has not
			// moved yet.
			if(FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT)		// Player Won the Fight
			{
				TagFightInfo tagCurrentFightInfo = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);

				// The XP category is chosen by difficulty: normal flow or one of EASY, MEDIUM and
				// HARD for replays.
				if (Globals.eSelTagDifficulty == eTagReplaybilityDifficulty.NONE)			// normal flow
				{
					m_objTagControllerHandle.UpdateXp(UserLevel.eXPCategory.TAG_FIGHT_WIN,0);
				}
				else																	// replayabilty flow
				{
					switch(Globals.eSelTagDifficulty)
					{
					case (eTagReplaybilityDifficulty.EASY):
						m_objTagControllerHandle.UpdateXp(UserLevel.eXPCategory.TAG_FIGHT_WIN_EASY,0);
						break;
					case (eTagReplaybilityDifficulty.MEDIUM):
						m_objTagControllerHandle.UpdateXp(UserLevel.eXPCategory.TAG_FIGHT_WIN_MEDIUM,0);
						break;
					case (eTagReplaybilityDifficulty.HARD):
						m_objTagControllerHandle.UpdateXp(UserLevel.eXPCategory.TAG_FIGHT_WIN_HARD,0);						
						break;
					}
				}

				//					IF FIGHT , NOW TO BE ENTERED 							OR					IF CHECKPOINT OR  MILESTONE , THAT SHOULD BE ENTERED ONLY ONCE
				if(tagCurrentFightInfo.m_eCheckPointType == eCheckPointType.NONE && !string.IsNullOrEmpty(tagCurrentFightInfo.m_sNodeReward) && Globals.eSelTagDifficulty == eTagReplaybilityDifficulty.NONE)		// replayability mode over -> No Rewards
				{
					RewardBox loRewardBox = RewardSystem.Instance.GetRewardBox(tagCurrentFightInfo.m_sNodeReward);
					if(loRewardBox!=null)
					{
						Transform lTagRewardWinTransform = Utility.InstantiatePrefab("effects/menu_vfx/box_reward_win", m_btnMilestoneRewardBox.transform, Vector3.zero, Vector3.one);
						lTagRewardWinTransform.GetChild(0).gameObject.SetActive(true);
						RewardSystem.Instance.m_PlayerRewardBoxes.Add(loRewardBox);
						m_RewardCntTxt.Text = RewardSystem.Instance.m_PlayerRewardBoxes.Count.ToString();
					}
				}
				
				// The ladder advances unless this was the last fight. With 10 fights, progress 0
				// to 8 moves to 1 to 9. At progress 9 the else branch runs and only health is
				// reset.
				if(TagProgressionController.Instance.ladderProgress<TagLadderInfo.Instance.GetTotalFights()-1)
				{
					TagProgressionController.Instance.ladderProgress++;

					TagFightInfo tagNextFightInfo = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);
					// Reaching a checkpoint or milestone grants that node's reward on arrival and
					// claims all queued boxes with a popup. It also saves the checkpoint in normal
					// mode, restores roster health and clears opponent attempt data.
					if(tagNextFightInfo.m_eCheckPointType != eCheckPointType.NONE)
					{
						if(!string.IsNullOrEmpty(tagNextFightInfo.m_sNodeReward) && Globals.eSelTagDifficulty == eTagReplaybilityDifficulty.NONE)		// replayability mode over -> No Rewards
						{
							RewardBox loRewardBox = RewardSystem.Instance.GetRewardBox(tagNextFightInfo.m_sNodeReward);
							if(loRewardBox!=null)
							{
								RewardSystem.Instance.m_PlayerRewardBoxes.Add(loRewardBox);
								m_RewardCntTxt.Text = RewardSystem.Instance.m_PlayerRewardBoxes.Count.ToString();
							}
						}

						if (RewardSystem.Instance.m_PlayerRewardBoxes.Count>0 && Globals.eSelTagDifficulty == eTagReplaybilityDifficulty.NONE)		// replayability mode over -> No Rewards
						{
							RewardSystem.Instance.ClaimAllBoxes();

							base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK,BaseScreen.GetValueText("dup_multiple_robot_header_text"), BaseScreen.GetValueText("dup_multiple_robot_desc_text"), null ,CallbackOKpopup);
						}

						// Keep Checkpoint
						if(Globals.eSelTagDifficulty == eTagReplaybilityDifficulty.NONE)
						{
							TagProgressionController.Instance.SaveCheckPoint();
						}

	                    TagProgressionController.Instance.ResetRosterRobotstHelth();
                        RosterOffers.Instance.UpdatePointerOffer1();
                        isHealthRestored = true;

                        //reset data for Attempt system at checkpoints(for AI Robot)
                        if (TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_0)
                        {
                            CustomPlayerPref.DeleteKey("TagLadder0OppRobotAPS");
                        }
                        else if (TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_1)
                        {
                            CustomPlayerPref.DeleteKey("TagLadder1OppRobotAPS");
                        }
						TagProgressionController.Instance.m_dictAttemptData.Clear();
					}
                    
					m_RewardCntTxt.Text = RewardSystem.Instance.m_PlayerRewardBoxes.Count.ToString();
                    
                }
				else
				{
					TagProgressionController.Instance.ResetRosterRobotstHelth();
					
					m_RewardCntTxt.Text = RewardSystem.Instance.m_PlayerRewardBoxes.Count.ToString();
                    isHealthRestored = true;
				}
				// A win shows no loss message.
				m_txtLostText.Text = string.Empty;
			}
			else																// Player Lost the Fight
            {
				// Loss branch. If boxes are queued in normal mode, the loss effect plays; those
				// boxes are discarded further below.
				if(RewardSystem.Instance.m_PlayerRewardBoxes.Count>0 && Globals.eSelTagDifficulty == eTagReplaybilityDifficulty.NONE)		// replayability mode over -> No Rewards
				{
					Transform lTagRewardWinTransform = Utility.InstantiatePrefab("effects/menu_vfx/box_reward_loss", m_btnMilestoneRewardBox.transform, Vector3.zero, Vector3.one);
					lTagRewardWinTransform.GetChild(0).gameObject.SetActive(true);
				}

				// The lost node is captured before the rollback, because ladderProgress is
				// overwritten on the next step.
				TagFightInfo prevFightInfo = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);
				
				// Losing sends the player back to the last saved checkpoint node.
				TagProgressionController.Instance.ladderProgress = TagProgressionController.Instance.currentCheckPoint;
				
				TagProgressionController.Instance.ResetRosterRobotstHelth();
				
				// All queued, unclaimed reward boxes are lost on a defeat.
				RewardSystem.Instance.m_PlayerRewardBoxes.Clear();
				m_RewardCntTxt.Text = RewardSystem.Instance.m_PlayerRewardBoxes.Count.ToString();
                isHealthRestored = true;
				
				TagFightInfo lastFightInfo = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);
				// The message names the type of node returned to. For example, CHECKPOINT looks up
				// the text key "checkpoint_text".
				m_txtLostText.Text = string.Format(BaseScreen.GetValueText("tag_loss_text"),BaseScreen.GetValueText(lastFightInfo.m_eCheckPointType.ToString().ToLower()+"_text"));
                m_objTagControllerHandle.UpdateXp(UserLevel.eXPCategory.TAG_FIGHT_LOSE,0);

                // When the lost fight offers a mix boost, input is blocked and the popup opens
                // after one second via Invoke by method name. ShowMixBoostPopup unblocks input.
                if (prevFightInfo.showMixBoost > 0)
                {
                    UIManager.instance.blockInput = true;
					m_objTagControllerHandle.SetLostFightInfo(prevFightInfo);
                    Invoke("ShowMixBoostPopup", 1.0f);
                }
				
			}
			
			// This achievement is submitted on every outcome; the four below only on a win.
			Achievement.Instance.Submit_SoloFinisher(AchievementCallBACK);

			if(FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT)		// Player Won the Fight
			{
				Achievement.Instance.Submit_WinFightProgressiveAchievement(AchievementCallBACK);
				Achievement.Instance.SubmitPlayerFightinRowAchievements(AchievementCallBACK);
				Achievement.Instance.SubmitDefeatOpponentsAchievements(AchievementCallBACK);
				Achievement.Instance.SubmitPlayerFightsWonUsingBuffAchievements(AchievementCallBACK);
			}
			
			// Uses the fight number of the fight just played, stored in m_currFightInfo. The
			// first-step achievement fires when exactly one checkpoint is completed.
			int iComopletedCheckpts = TagLadderInfo.Instance.GetCompletedCheckpoints(m_currFightInfo.m_iFightNo);
			Debug.LogError (">>>>>>>>>>>>>> Checkpoint Completed : " + iComopletedCheckpts);
			if(iComopletedCheckpts == 1)
			{
				Achievement.Instance.Submit_FirstStep(AchievementCallBACK);
			}
			
			SendLastFightRGA();
            
		}

		// The share-recording button is hidden each time the screen is shown.
		m_btnShareRecording.gameObject.SetActive(false);
    }

    void PlayRewardAnimation(bool bPlay){	
		// The coin sprite sits under the reward quantity text. true flies it to coinEndPt and
		// false just hides it.
		Transform transRewardCoins = Utility.FindTransform(m_RewardQuantityTxt.transform,"reward_coins");
		
		if(bPlay)
		{
            Transform transTrail = Utility.FindTransform (transRewardCoins, "trail");

			m_Coins_Anim = transRewardCoins.GetComponent<TweenPosition>();
			// The tween restarts from its start pose toward coinEndPt's local position, and
			// DestroyCoin removes the coin when it arrives.
			m_Coins_Anim.to = coinEndPt.localPosition;
			m_Coins_Anim.ResetToBeginning();
			m_Coins_Anim.SetOnFinished (DestroyCoin);
			m_Coins_Anim.PlayForward();

            m_Coins_Anim_Scale = transRewardCoins.GetComponent<TweenScale>();
            // The two-argument Vector3 constructor sets z to 0, so the coin shrinks to half size
            // in x and y.
            m_Coins_Anim_Scale.to = new Vector3(0.5f, 0.5f);
            m_Coins_Anim_Scale.ResetToBeginning();
            m_Coins_Anim_Scale.PlayForward();

            if (transTrail != null)
            {
                Utility.PlayPEffect (transTrail.gameObject);
            }
		}
		else
		{
            if (transRewardCoins != null)
            {
                transRewardCoins.gameObject.SetActive (false);
            }
		}
		
	}

	void Update ()
	{
		// While the fight counts as won, roster health is advanced every frame; LateUpdate also
		// advances it every frame regardless of outcome.
		if(FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT)		// Player Won the Fight
		{
			TagProgressionController.Instance.UpdatedRosterRobotHealth ();
		}
	}

    public void UpdateScreen()
    {
        // Captures the node for the current ladderProgress. ShowScreen calls this before it moves
        // the progress.
        m_currFightInfo = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);
        // Coins are awarded only on the first show after a win in normal mode; replays and losses
        // show a reward of 0.
        if (bIsFirstTime &&
            FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT &&
            Globals.eSelTagDifficulty == eTagReplaybilityDifficulty.NONE)
        {
            //Update silver based on fight reward
            SecureData.UserData.Instance.Balance.AddCoins(m_currFightInfo.m_sFightReward);
            m_objTagControllerHandle.UpdateUserDataOnScreen();
            PlayRewardAnimation (true);
            // The text is the silver symbol, a formatting prefix, and the amount, for example 150
            // when m_sFightReward is 150.
            m_RewardQuantityTxt.Text = Globals.SILVER_SYMBOL + "[#F8C949] " + (m_currFightInfo.m_sFightReward);
        }
        else
        {
            PlayRewardAnimation(false);
            m_RewardQuantityTxt.Text = Globals.SILVER_SYMBOL + "[#F8C949] " + (0);
        }
        

        // The bench list must be built before GetProgressBarHandle, which reads bench items by
        // index.
        LoadPlayerRobotCards();
        LoadOpponentRobotCards();
        CreateBenchRobotList();
        UpdateCheckPointSection();
        UpdateResultSection();
        GetProgressBarHandle();		
        // The info panel always starts closed, and the toggle is set to the matching state 1.
        SetInfoSection(false);
        m_btnInfo.SetToggleState(1, true);
    }

    /// <summary>
    /// This screen has no sub-panels, so panel requests are ignored.
    /// </summary>
    public void ShowPanel(string strPanelName)
    {
    }

    public void HidePanel()
    {
    }

    public string GetBackScreenName()
    {
        // Reads the progress after ShowScreen changed it. A checkpoint or milestone node leads
        // back to the map, and an ordinary fight goes to the prefight screen.
        // CallbackNextBtnClicked makes the same choice.
        TagFightInfo tagCurrentFightInfo = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);
        if (tagCurrentFightInfo.m_eCheckPointType != eCheckPointType.NONE)
        {
            return "TagMapScreen";
        }
        else
        {
            return "TagPrefightScreen";
        }
    }

    public int GetIndex()
    {
        return m_iIndex;
    }

    public int GetSubIndex()
    {
        return m_iSubIndex;
    }

    #endregion
    #region Private Methods
    void UpdateCheckPointSection()
    {
        // NONE hides the banner. CHECKPOINT shows "checkpoint_text", and any other type shows
        // "milestone_text".
        if (m_currFightInfo.m_eCheckPointType != eCheckPointType.NONE)
        {
            m_transCheckpointSection.gameObject.SetActive(true);
            m_CheckpointTxt.Text = BaseScreen.GetValueText(m_currFightInfo.m_eCheckPointType == eCheckPointType.CHECKPOINT ? "checkpoint_text" : "milestone_text");
        }
        else
        {
            m_transCheckpointSection.gameObject.SetActive(false);
        }
    }

	void UpdateResultSection()
	{
		// Toggle state 0 is the win look and 1 the loss look. The reward background is shown only
		// in normal mode.
		if(Globals.eSelTagDifficulty == eTagReplaybilityDifficulty.NONE)
		{
			m_btnRewardBg.gameObject.SetActive(true);
			if(FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT)
			{
				m_btnRewardBg.SetToggleState(0,true);
				m_btnResultBg.SetToggleState(0,true);
				m_btnResultBg.Text = BaseScreen.GetValueText("report_win");
			}
			else
			{
				m_btnRewardBg.SetToggleState(1,true);
				m_btnResultBg.SetToggleState(1,true);
				m_btnResultBg.Text = BaseScreen.GetValueText("report_lose");
			}
		}
		else
		{
			m_btnRewardBg.gameObject.SetActive(false);
			if(FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT)
			{
				m_btnResultBg.SetToggleState(0,true);
				m_btnResultBg.Text = BaseScreen.GetValueText("report_win");
			}
			else					
			{
				m_btnResultBg.SetToggleState(1,true);
				m_btnResultBg.Text = BaseScreen.GetValueText("report_lose");
			}
		}
	}
	
    void UpdateRobotCard(Transform transRobotCard, int index)
    {
        // index points into m_objCurrentPlayerRobotInfoList; the caller only passes indices below
        // its count.
        Debug.LogError("index -> " + index);
        Debug.LogError("TagProgressionController.Instance.m_lstRosterRobots -> "+ TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList.Count);
        Transform transRobotImg = Utility.FindTransform(transRobotCard, "robot_img");
        Texture snapshot = null;

        SpriteText txRobotName = Utility.FindTransform(transRobotCard, "robot_name").GetComponent<SpriteText>();
        SpriteText txRobotRank = Utility.FindTransform(transRobotCard, "robot_rank").GetComponent<SpriteText>();


        // Custom robots use a portrait snapshot of their slot and their display name. Stock robots
        // load a card texture by name, for example "Foo" gives
        // "robotscards_ab/robot_bios_cards_medium/Foo_card_0".
        if (TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList[index].IsCustomRobot)
        {
            snapshot = Utility.GetRobotSnapshot(TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList[index].CustomRobotData.CustomRobotSlot,eSnapshotType.PORTRAIT);
            

            txRobotName.Text = TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList[index].RobotDisplayName.ToUpper();
            transRobotCard.name = (TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList[index].RobotDisplayName + "_" + index);
            txRobotRank.Text = "* " + TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList[index].CustomRobotData.CustomRobotHPS.Rank;
        }
        else
        {  
            string robotTexture = "robotscards_ab/robot_bios_cards_medium/" + TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList[index].RobotName + "_card_0";
            snapshot = (Texture)AssetBundles.LoadResource(robotTexture, null,typeof(Texture));


            txRobotName.Text = (TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList[index].RobotName).ToUpper();
            transRobotCard.name = (TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList[index].RobotName + "_" + index);
            txRobotRank.Text = "* " + TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList[index].MyAPS.Rank;
        }

        // If no texture was found, the renderer keeps its previous texture.
        if (snapshot != null)
        {
            transRobotImg.GetComponent<Renderer>().material.SetTexture("_MainTex", snapshot);
        }
        // Health comes from the roster entry with the same RobotName, not from the playing list.
        float progressLevel = TagProgressionController.Instance.GetRosterRobot(TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList[index].RobotName).health;
        
        UIButton progressSprite = Utility.FindTransform(transRobotCard, "health_fill").GetComponent<UIButton>();
        // The bar's x scale is health over armor. For example, health 600 with armor 1000 gives
        // scale 0.6 and label "60".
        float newScaleVal = progressLevel / TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList[index].MyAPS.Armor;
        progressSprite.transform.localScale = new Vector3(newScaleVal, 1f, 1f);

        progressSprite.Text = ((int)(newScaleVal * 100)).ToString();
    }

    void LoadPlayerRobotCards()
    {
        // Exactly three fixed slots, robotcard_0 to robotcard_2. Slots past the playing list count
        // are hidden, and the card content is the slot's first child.
        for (int i = 0; i<3; i++)
        {
            Transform transRobotCard = Utility.FindTransform(m_transPlayerCardSection, "robotcard_" + i);
            if (i < TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList.Count)
            {
                UpdateRobotCard(transRobotCard.GetChild(0), i);
            }
            else
            {
                transRobotCard.gameObject.SetActive(false);
            }
        }
    }

    void LoadOpponentRobotCards()
    {
        // Opponents fill the same three fixed slots from m_currFightInfo.m_lstOppRobots; slots
        // past the count are hidden.
        for (int i = 0; i < 3; i++)
        {
            Transform transRobotCard = Utility.FindTransform(m_transOppCardSection, "robotcard_" + i);
            if (i < m_currFightInfo.m_lstOppRobots.Count)
            {
                transRobotCard.gameObject.SetActive(true);

                Transform transRobotImg = Utility.FindTransform(transRobotCard, "robot_img");
                Texture snapshot = null;

                SpriteText txRobotName = Utility.FindTransform(transRobotCard, "robot_name").GetComponent<SpriteText>();
                SpriteText txRobotRank = Utility.FindTransform(transRobotCard, "robot_rank").GetComponent<SpriteText>();

                // A generated RobotInfo supplies the display name, which is used both as the label
                // and as the texture key.
                RobotInfo robotInfo = Globals.GenerateCustomRobot(0,m_currFightInfo.m_lstOppRobots[i].m_sRobotName, eLeague.NONE);
                string SNAPSHOT_NAME = robotInfo.CustomRobotData.CustomRobotDisplayName;
                // Spaces are removed for the texture path, so "Big Bot" looks up "BigBot_card_0".
                SNAPSHOT_NAME = SNAPSHOT_NAME.Replace(" ", string.Empty);
                string robotTexture = "robotscards_ab/robot_bios_cards_medium/" + SNAPSHOT_NAME + "_card_0";
                snapshot = (Texture)AssetBundles.LoadResource(robotTexture, null, typeof(Texture));

                txRobotName.Text = robotInfo.CustomRobotData.CustomRobotDisplayName.ToUpper();
                txRobotRank.Text = "* " + m_currFightInfo.m_lstOppRobots[i].m_objAPS.Rank;
                // If no named card exists, a generic opponent card is used instead.
                if (snapshot == null)
                {
                    robotTexture = "byor/robotcards/fs_opponent_card";
                    snapshot = (Texture)AssetBundles.LoadResource(robotTexture, null, typeof(Texture));
                }

                if (snapshot != null)
                {
                    transRobotImg.GetComponent<Renderer>().material.SetTexture("_MainTex", snapshot);
                }

                // The cross over opponent cards is shown only when the player won.
                Utility.FindTransform(transRobotCard, "cross_img").gameObject.SetActive(FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT ? true : false);
            }
            else
            {
                transRobotCard.gameObject.SetActive(false);
            }
        }
    }

    private void UpdateBenchRobotList()
    {
        // Starts from a copy of the roster list, so removals below do not touch the controller's
        // list.
        m_lstBenchRobots = new List<PlayerRobotInfo>(TagProgressionController.Instance.GetRobotListFromRoster());
        for(int i = 0; i <  TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList.Count; ++i)
        {
            for(int j = 0; j < m_lstBenchRobots.Count; ++j)
            {
                // For each playing robot, only the first bench entry with the same RobotName is
                // removed; the inner loop stops there.
                if (m_lstBenchRobots[j].RobotName == TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList[i].RobotName)
                {
                    m_lstBenchRobots.RemoveAt(j);
                    break;
                }
            }
        }
    }
    
    private void UpdateBenchRobotCard(Transform transRosterCard, int index)
    {
        // Custom robots use an icon snapshot of their slot, and stock robots load
        // "byor/legend_ingame_icons/<name>_thumbnail".
        Transform transRobotImg = transRosterCard.Find("robot_bg/robot_icon");
        Texture icon;

        SpriteText txRank = Utility.FindTransform(transRosterCard, "robot_rank").GetComponent<SpriteText>();

        if (m_lstBenchRobots[index].IsCustomRobot)
        {
            icon = Utility.GetRobotSnapshot(m_lstBenchRobots[index].CustomRobotData.CustomRobotSlot, eSnapshotType.ICON);
            transRosterCard.name = (m_lstBenchRobots[index].RobotDisplayName + "_" + index);
            txRank.Text = "* " + m_lstBenchRobots[index].CustomRobotData.CustomRobotHPS.Rank;

        }
        else
        {
            string iconTexture = "byor/legend_ingame_icons/" + m_lstBenchRobots[index].RobotName + "_thumbnail";
            icon = (Texture)AssetBundles.LoadResource(iconTexture, null, typeof(Texture));
            transRosterCard.name = (m_lstBenchRobots[index].RobotName+"_"+index);
            txRank.Text = "* " + m_lstBenchRobots[index].MyAPS.Rank;
        }

        if (icon != null)
        {
            transRobotImg.GetComponent<Renderer>().material.SetTexture("_MainTex", icon);
        }



        float progressLevel = TagProgressionController.Instance.GetRosterRobot(m_lstBenchRobots[index].RobotName).health;


        UIButton progressSprite = Utility.FindTransform(transRosterCard, "health_fill").GetComponent<UIButton>();
        // Same fill rule as the player cards: health divided by armor drives both the scale and
        // the percentage label.
        float newScaleVal = progressLevel / m_lstBenchRobots[index].MyAPS.Armor;
        progressSprite.transform.localScale = new Vector3(newScaleVal, 1f, 1f);
        progressSprite.Text = ((int)(newScaleVal * 100)).ToString();
    }

    private void CreateBenchRobotList()
    {
        // Old bench items are removed before rebuilding, so repeated UpdateScreen calls do not
        // stack cards.
        m_listRosterRobots.ClearList(true);
        UpdateBenchRobotList();
        
        // Items are added in m_lstBenchRobots order, so list item i shows bench robot i.
        for (int i = 0; i < m_lstBenchRobots.Count; i++)
        {
            GameObject robotCardObj = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/TagTeam/robot_card/bench_robot_container", null, typeof(GameObject)));
            UpdateBenchRobotCard(robotCardObj.transform, i);
            m_listRosterRobots.AddItem(robotCardObj);
        }

        // The scroll frame is shown only when at least one bench robot exists.
        scrollFrame.SetActive(m_listRosterRobots.Count>0);
    }

    void CallbackNextBtnClicked(IUIObject obj)
    {
        Globals.m_bPlayAnimation = true;

		TagFightInfo tagCurrentFightInfo = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);

		// After equalization, each of the first three roster robots keeps its health percentage
		// across the APS reset. For example, health 300 of armor 600 is 50; with a new armor of
		// 800 the health becomes 400.
		if(TagEqualizePopup.m_bIsRobotEqualized)
		{
			for(int i=0; i<3 && i<TagProgressionController.Instance.m_lstRosterRobots.Count; i++)
			{
				// APS reset
				float progressLevel = TagProgressionController.Instance.m_lstRosterRobots[i].health * 100 / TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor;
				TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.ResetUpgradeBasedAPS();
				TagProgressionController.Instance.m_lstRosterRobots[i].health = TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor * progressLevel /100;
			}
		}
		// Expired upgrade timers are applied before leaving the screen, so the next screen sees
		// the refreshed roster.
		UpdateUpgradeTimers ();

        if (tagCurrentFightInfo.m_eCheckPointType != eCheckPointType.NONE)
        {
            m_objTagControllerHandle.ShowScreen("TagMapScreen");
        }
        else
        {
            m_objTagControllerHandle.ShowScreen("TagPrefightScreen");
        }
	}

	public void UpdateUpgradeTimers()
	{
		// The owned-robots check runs only when the owned-parts check returns false, because ||
		// short-circuits.
		if(COwnedPartsInfo.Instance.CheckForExpiedUpgradeTimers() || COwnedRobotsInfo.Instance.CheckForExpiedUpgradeTimers())
		{
			TagProgressionController.Instance.LoadOwnedRobotData ();
			TagProgressionController.Instance.RefreshRoster();
			// The refreshed roster is saved only for ladder 3.
			if(TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3)
			{
				TagProgressionController.Instance.SaveRoster();
			}
		}
	}

    private int GetCurrentPlayingRobotIndex(string robotName)
    {
        // Linear search by RobotName; returns -1 when the robot is not playing.
        for (int i = 0; i < TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList.Count; ++i)
        {
            if (robotName == TagProgressionController.Instance.m_objCurrentPlayerRobotInfoList[i].RobotName)
            {
                return i;
            }
        }
        return -1;
    }

    private int GetBenchRobotIndex(string robotName)
    {
        // Linear search of the bench list by RobotName; returns -1 when there is no match.
        for (int i = 0; i < m_lstBenchRobots.Count; ++i)
        {
            if (robotName == m_lstBenchRobots[i].RobotName)
            {
                return i;
            }
        }
        return -1;
    }

    private void GetProgressBarHandle()
    {
        // Fresh lists are built on every UpdateScreen, after the cards and bench items they point
        // to exist.
        progressBarButtons = new List<UIButton>();
        progressBarTween = new List<TweenAlpha>();
        regen_effect = new List<GameObject>();

        // The loop walks roster order, so progressBarButtons[i] always belongs to
        // m_lstRosterRobots[i].
        for (int i = 0; i < TagProgressionController.Instance.m_lstRosterRobots.Count; ++i)
        {
            int index = GetCurrentPlayingRobotIndex(TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.RobotName);
            if (index != -1)
            {
                // The slot name uses the playing index, matching how LoadPlayerRobotCards names
                // robotcard_0 to robotcard_2.
                Transform transRobotCard = Utility.FindTransform(m_transPlayerCardSection, "robotcard_" + index);

                progressBarButtons.Add(Utility.FindTransform(transRobotCard, "health_fill").GetComponent<UIButton>());
                progressBarTween.Add(Utility.FindTransform(transRobotCard, "health_fill").GetComponent<TweenAlpha>());
                regen_effect.Add(Utility.FindTransform(transRobotCard, "regen_effect").gameObject);
            }
            else
            {
                // Bench robots contribute only a health bar, with no tween or regen effect, so the
                // tween and regen lists contain playing robots only.
                index = GetBenchRobotIndex(TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.RobotName);

                progressBarButtons.Add(Utility.FindTransform(m_listRosterRobots.GetItem(index).transform, "health_fill").GetComponent<UIButton>());
            }
        }
    }

    void LateUpdate()
	{
		// Health advances every frame, and the bars below read the updated values.
		TagProgressionController.Instance.UpdatedRosterRobotHealth ();

		if(progressBarButtons!=null && progressBarButtons.Count>0)
		{
			for(int i=0; i<progressBarButtons.Count; i++)
			{
				// Only bars below full scale are refreshed from roster health over armor, so a bar
				// that reaches 1 stops updating.
				if (progressBarButtons[i].transform.localScale.x < 1)
				{
					float progressLevel = TagProgressionController.Instance.m_lstRosterRobots[i].health / TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor;
					progressBarButtons[i].transform.localScale = new Vector3(progressLevel, 1f, 1f);
					progressBarButtons[i].Text = ((int)(progressLevel * 100)).ToString();
				}
			}
		}
		
		if (progressBarTween != null && progressBarTween.Count > 0)
		{
			for (int i = 0; i < progressBarTween.Count; i++)
			{
				// When a playing robot's bar is full and its tween still runs, the tween is fixed
				// at full alpha and stopped. Its regen effect is hidden and a positive tap sound
				// plays once.
				if (progressBarTween[i].transform.localScale.x >= 1 && progressBarTween[i].enabled)
                {
					progressBarTween[i].value = 1;
					progressBarTween[i].enabled = false;
					regen_effect[i].SetActive(false);
					BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
				}
			}
		}

        // After a health restore, each regen effect is shown with a timer that disables it after 2
        // seconds, and the flag is cleared so this happens once.
        if (isHealthRestored)
        {
            for (int i=0;i< regen_effect.Count; i++)
            {
                regen_effect[i].SetActive(true);
                DestroyOrDisableTimer disableTimer = regen_effect[i].AddComponent<DestroyOrDisableTimer>();
                disableTimer.disableTime = 2.0f;
                disableTimer.disable = true;
                isHealthRestored = false;
            }
        }
	}

	void CallbackRewardBoxBtnClicked(IUIObject obj)
	{
		// With queued boxes, the tag rewards popup opens; otherwise an "already collected" message
		// is shown.
		if(RewardSystem.Instance.m_PlayerRewardBoxes.Count > 0)
		{
			m_objTagControllerHandle.SetRewardPopUpType(1,false);
			m_objTagControllerHandle.ShowCustomPopUp(ePopupType.TAG_REWARDS_POPUP);
		}
		else
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("reward_chest_popup_collected_header_text"), BaseScreen.GetValueText("reward_chest_popup_collected_4_text"), null, CallBackOkBtn);
		}
		
		if (Globals.gRGAEnable) 
		{
			// Same "ladder;progress;action" format as the info button, here with "Reward_Chest".
			StringBuilder rgaEventValue = new StringBuilder();
			rgaEventValue.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower());
			rgaEventValue.Append(";");
			rgaEventValue.Append(TagProgressionController.Instance.ladderProgress.ToString());
			rgaEventValue.Append(";");
			rgaEventValue.Append("Reward_Chest");
			RalletecMobileAnalyticsManager.getInstance().SendEvent(
				"Tag_PostFight_Screen_Explore",
				rgaEventValue.ToString(),
				string.Empty,
				string.Empty,
				string.Empty);
		}
	}

	private void CallBackOkBtn(IUIObject obj)
	{
		ClosePopUpMessage();
	}

	/// <summary>
	/// Achievements the call BLOCK.
	/// </summary>
	void AchievementCallBACK()
	{
		// NoOfAchievement marks that nothing is pending. The pending achievement animates once,
		// then the marker is reset and the on-screen user data is refreshed.
		if(Achievement.Instance.m_eCurrAchievment!=eAchievement.NoOfAchievement)
		{
			m_objTagControllerHandle.RunAnimation(Achievement.Instance.m_eCurrAchievment);
			Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
			m_objTagControllerHandle.UpdateUserDataOnScreen();
		}
	}

	void SendLastFightRGA()
	{
		// Roster
		string[] sMyRosterInfo = new string[9];
		int iPlayerArmorLeft = 0;
		for(int i=0; i<sMyRosterInfo.Length; i++)
		{
			if(i<TagProgressionController.Instance.m_lstRosterRobots.Count)
			{
				if(TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.IsCustomRobot)
				{
					// Custom robots are reported as "Custom_<slot>.<rank>", for example
					// "Custom_2.15", and stock robots as "<name>.<rank>".
					sMyRosterInfo[i] = "Custom_"+TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.CustomRobotData.CustomRobotSlot+"."+ TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank;
				}
				else
				{
					sMyRosterInfo[i] = TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.RobotName+"."+ TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank;
				}
				// Number of robot who have less than .5(50%) health left
				if(TagProgressionController.Instance.m_lstRosterRobots[i].health < 0.5)
				{
					// Counts roster robots whose health value is below 0.5.
					iPlayerArmorLeft++;
				}
			}
		}
		
		// Opponent
		string[] sOpponentRosterInfo = new string[3];
		for(int i=0; i<sOpponentRosterInfo.Length; i++)
		{
			if(i<TagProgressionController.Instance.m_objCurrentOpponentRobotInfoList.Count)
			{
				if(TagProgressionController.Instance.m_objCurrentOpponentRobotInfoList[i].IsCustomRobot)
				{
					// Custom opponents are reported by their lower-cased display name plus rank,
					// and stock opponents by RobotName plus rank.
					sOpponentRosterInfo[i] = TagProgressionController.Instance.m_objCurrentOpponentRobotInfoList[i].CustomRobotData.CustomRobotDisplayName.ToLower() +"."+ TagProgressionController.Instance.m_objCurrentOpponentRobotInfoList[i].MyAPS.Rank;
				}
				else
				{
					sOpponentRosterInfo[i] = TagProgressionController.Instance.m_objCurrentOpponentRobotInfoList[i].RobotName+"."+ TagProgressionController.Instance.m_objCurrentOpponentRobotInfoList[i].MyAPS.Rank;
				}
			}
		}
		
		// Buffs
		string[] sBuffArr = new string[3];
		for(int i=0; i<sOpponentRosterInfo.Length; i++)
		{
			// Buff slots marked INVALID stay null. A buff matching the player's boost in the same
			// slot is tagged _Equipped, any other buff _Used.
			if(FightAnalysisData.Instance.TagBuffArr[i] != eTappableBuff.INVALID)
			{
				if(FightAnalysisData.Instance.TagBuffArr[i]==SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[i])
				{
					sBuffArr[i] = FightAnalysisData.Instance.TagBuffArr[i].ToString()+"_Equipped";
				}
				else
				{
					sBuffArr[i] = FightAnalysisData.Instance.TagBuffArr[i].ToString ()+"_Used";
				}
			}
		}
		
		// Tag_Team_Fight_Result
		Globals.SendRGA ("Tag_Team_Fight_Result", TagProgressionController.Instance.SelectedLadderType.ToString().ToLower () + ".Fight_" + m_currFightInfo.m_iFightNo, 
            Globals.TagFightID_RGA + ".Tag_Info",
		                 sMyRosterInfo [0],sMyRosterInfo [1],sMyRosterInfo [2],sMyRosterInfo [3],sMyRosterInfo [4],sMyRosterInfo [5],sMyRosterInfo [6],sMyRosterInfo [7],sMyRosterInfo [8],
		                  string.Empty, string.Empty, string.Empty);

		int iCurrRating=0;
		// Rating is the sum of the first three roster ranks, paired with the recommended rating.
		// For example, 12 + 15 + 10 = 37 against 40 gives "37.40".
		for(int i=0; i<3 && i<TagProgressionController.Instance.m_lstRosterRobots.Count; i++)
		{
			iCurrRating += TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank;
		}

        Debug.LogError(">>>>>>>>>>>>>>>>> iCurrRating : " + iCurrRating);
		Globals.SendRGA ("Tag_Team_Fight_Result", TagProgressionController.Instance.SelectedLadderType.ToString().ToLower () + ".Fight_" + m_currFightInfo.m_iFightNo, 
            Globals.TagFightID_RGA + ".Other_Info",
		                 sOpponentRosterInfo[0],sOpponentRosterInfo[1],sOpponentRosterInfo[2],
		                 sBuffArr[0],sBuffArr[1], (FightAnalysisData.Instance.PlayerWon == ePlayerType.USER_ROBOT ? "Win":"Loss"),sBuffArr[2], iCurrRating.ToString()+"."+m_currFightInfo.m_iRecommendedRating.ToString(),
		                  "Source","1", m_currFightInfo.m_sFightReward.ToString(),SecureData.UserData.Instance.Balance.Coins.ToString());

		// Counts owned robots, skipping custom robots whose creation is not complete.
		int iCntCompletedParts=0;
		for(int i=0; i<TagProgressionController.Instance.m_lstOwnedRobots.Count; i++)
		{
			if(TagProgressionController.Instance.m_lstOwnedRobots[i].IsCustomRobot && 
			   !TagProgressionController.Instance.m_lstOwnedRobots[i].CustomRobotData.IsRobotCreationComplete())
				continue;
			
			iCntCompletedParts++;
		}
		
		Globals.SendRGA ("Tag_Team_Fight_Result", TagProgressionController.Instance.SelectedLadderType.ToString().ToLower () + ".Fight_" + m_currFightInfo.m_iFightNo, 
            Globals.TagFightID_RGA + ".Game_Stat",
		                 TagProgressionController.Instance.m_lstRosterRobots.Count.ToString(),
		                 FightAnalysisData.Instance.TagPlayerRobotsUsed.ToString(),
		                 FightAnalysisData.Instance.TagPlayerSwapCount.ToString(),
		                 iPlayerArmorLeft.ToString(),
		                 FightAnalysisData.Instance.TagPlayerBoostUsed.ToString(),
		                 iCntCompletedParts.ToString(),
		                 string.Empty,
		                 (Globals.eSelTagDifficulty != eTagReplaybilityDifficulty.NONE ? Globals.eSelTagDifficulty.ToString() : string.Empty),
                          string.Empty,string.Empty, string.Empty,string.Empty);
		
		Globals.SendRGA ("Tag_Team_Fight_Result", TagProgressionController.Instance.SelectedLadderType.ToString().ToLower () + ".Fight_" + m_currFightInfo.m_iFightNo, 
            Globals.TagFightID_RGA + ".Game_Stat",
		                 string.Empty,
		                 string.Empty,
		                 string.Empty,
		                 string.Empty,
		                 string.Empty,
		                 string.Empty,
		                 string.Empty,
		                 string.Empty,
		                 string.Empty,
		                 string.Empty,
		                 string.Empty,
		                 string.Empty);
        // The fight ID is bumped after all four events, so the next fight's events get a new ID.
        Globals.TagFightID_RGA++;
	}
	
    void CallbackShareRecordingBtnClicked(IUIObject obj)
    {
        // The share button currently only plays a tap sound.
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
    }

    void ShowMixBoostPopup()
    {
        // Input blocked on a loss is released here, one second later, as the mix boost popup
        // opens.
        UIManager.instance.blockInput = false;
        m_objTagControllerHandle.ShowCustomPopUp(ePopupType.TAG_MIX_BOOST_POPUP);
    }
	#endregion
}
