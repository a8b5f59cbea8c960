/*
 * Drives the tag-team pre-fight screen. It reads the fight at the current ladder progress, derives
 * opponent ranks from the player's strongest robots, and fills the player cards, bench list, buff
 * slots, required rating text and a rating pointer. In normal difficulty, opponent ranks for a
 * fight are cached in CustomPlayerPref per ladder, so later visits reuse them instead of rolling
 * new ones. ShowScreen calls UpdateScreen, which must run GenerateOppRobotAPS first because the
 * cards, rating and pointer steps read the opponent ranks it writes into the shared fight info.
 * LateUpdate refreshes the health bars that GetProgressBarHandle collects, and HideScreen drops
 * them. The fight button shows at most one popup or calls LoadTagMode, which sets up both teams
 * and loads the Loading scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using SecureData;
using CodeStage.AntiCheat.ObscuredTypes;

public class TagPrefightScreen : PopupMessageScreen,IScreen {

	#region MemberVariables

	/// <summary>
	/// m_iIndex and m_iSubIndex are static, so every instance shares them. ShowScreen overwrites
	/// each only with a nonzero value, and GetIndex and GetSubIndex return what was last stored.
	/// </summary>
	static int		m_iIndex = 0;
	static int		m_iSubIndex = 0;

    /// <summary>
    /// Found by object name once in GetAllHandler and then reused for every screen switch and popup
    /// request.
    /// </summary>
    private TagUIController m_objTagControllerHandle;
	
	private Transform m_transPlayerSection;
	private Transform m_transPlayerCardSection;
	private Transform m_transPlayerBuffSection;
	private Transform m_transOppSection;
	private Transform m_transOppCardSection;
	private Transform m_transOppBuffSection;
	private Transform m_transCheckpointSection;
	private UIScrollList m_listRosterRobots;
    private UIButton m_btnFight;
    private UIButton m_milestone_reward_box;
    private UIButton m_EditTeamButton;
	private UIButton m_rps_info_button;
	private UIButton m_openAdMonetization;
    /// <summary>
    /// Ad panel found under ad_section. ShowScreen hides it on every entry, and HandleBackKey
    /// closes it while its popup flag is set.
    /// </summary>
    public   TagAdMonetization m_objTagAdMonetization;
	private UIButton m_openPaidHealth;
	/// <summary>
	/// Fight entry for the current ladder progress, refreshed by UpdateScreen. GenerateOppRobotAPS
	/// writes opponent APS and elements into it, and most other methods read it, so they must not
	/// run before UpdateScreen.
	/// </summary>
	private TagFightInfo m_currFightInfo;

	/// <summary>
	/// Indexed like the roster list: entries 0 to 2 are front card health bars and later entries
	/// are bench cards. LateUpdate relies on this when it reads m_lstRosterRobots[i]. The tween and
	/// regen lists hold only the card entries, so they can be shorter.
	/// </summary>
	private List<UIButton> progressBarButtons;
	private List<TweenAlpha> progressBarTween;
	private List<GameObject> regen_effect;
	private UIStateToggleBtn m_btnInfo;
	/// <summary>
	/// Set by UpdateScreen when it plays the initial sweep. The next RotatePointer uses it once to
	/// animate from the sweep end to the real value, then clears it.
	/// </summary>
	private bool m_bShowPointerAnimation = false;
	private TweenRotation m_PointerRotationTween;
	/// <summary>
	/// Pointer angle in degrees, between 0 and 180, computed by CalculatePointerValue. The tween
	/// rotates to its negative on the z axis.
	/// </summary>
	private float m_pointerValue = 0f;

	SpriteText	m_ReqRatingTxt;
	SpriteText	m_FightDescTxt;
	SpriteText	m_RewardCntTxt;
	SpriteText	m_RewardQuantityTxt;
	SpriteText	m_CheckpointTxt;

	GameObject swapArrow;
	GameObject scrollFrame;
	/// <summary>
	/// Set by RotatePointer once the first animation has been used. While it is true, Update
	/// recomputes and re-tweens the pointer every frame; ShowScreen clears it.
	/// </summary>
	bool m_bPointerUpdateStart;

	bool m_bIsRecordingEnabled = false;
	UIButton	m_btnRecording;
	UIButton	m_btnRecordState;

	Transform m_transPlayVideo;
	UIButton m_objPlayVideoBtn;

	/// <summary>
	/// Index of the front-row robot picked through a card's selection radio button. The value -1
	/// means none, so bench taps do nothing until a front robot is chosen.
	/// </summary>
	int m_iSelPlayingRobot = -1;
	/// <summary>
	/// Three buff slots per side, found as buff_0 to buff_2. Only the player buttons get a press
	/// callback.
	/// </summary>
	UIButton[] m_PlayerBuffBtn = new UIButton[3];
	UIButton[] m_OpponentBuffBtn = new UIButton[3];

	#endregion
	#region Start

	/// <summary>
	/// GetAllHandler must run before InitScreen, because InitScreen attaches callbacks to buttons
	/// that GetAllHandler looks up.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
	}
    
	#endregion
    #region Get Sceen Controls

	/// <summary>
	/// Looks up every control by child name under the anchor transforms and wires some callbacks
	/// here; the rest are wired in InitScreen. The controller handle is found only while it is
	/// still null, so repeated calls keep the first one.
	/// </summary>
	public void GetAllHandler()
	{
		if (m_objTagControllerHandle == null)
		{
            m_objTagControllerHandle = GameObject.Find("TagUIController").GetComponent<TagUIController>();
		}

        m_transPlayerSection = Utility.FindTransform(m_CM, "player_section");
		m_transPlayerCardSection = Utility.FindTransform(m_transPlayerSection,"card_section");
		m_transPlayerBuffSection = Utility.FindTransform(m_transPlayerSection,"buff_section");

		m_openAdMonetization = (Utility.FindTransform(m_CM,"ad_button")).GetComponent<UIButton>();
		m_openAdMonetization.SetValueChangedDelegate(InitialiseAdPopup);

        m_objTagAdMonetization = Utility.FindTransform(m_CM, "ad_section").GetComponent<TagAdMonetization>();

		m_openPaidHealth = (Utility.FindTransform(m_CM,"paid_health_button")).GetComponent<UIButton>();
		// The paid-health button starts hidden; LateUpdate decides its visibility every frame from
		// roster health.
		m_openPaidHealth.gameObject.SetActive(false);
		m_openPaidHealth.SetValueChangedDelegate(PaidHealthButtonClicked);
		
		m_transOppSection = Utility.FindTransform(m_CM, "opponent_section");
		m_transOppCardSection = Utility.FindTransform(m_transOppSection, "card_section");
		m_transOppBuffSection = Utility.FindTransform(m_transOppSection, "buff_section");
        m_ReqRatingTxt = Utility.FindTransform(m_CM, "required_rating_txt").GetComponent<SpriteText>();
		m_FightDescTxt = Utility.FindTransform(m_CM, "fight_desc_txt").GetComponent<SpriteText>();
		m_transCheckpointSection = Utility.FindTransform(m_LT, "checkpoint_bg");
		m_CheckpointTxt = Utility.FindTransform(m_LT, "checkpoint_txt").GetComponent<SpriteText>();
		m_rps_info_button= Utility.FindTransform(m_CM,"element_icon").GetComponent<UIButton>();
		m_btnFight = Utility.FindTransform(m_RB, "fight_btn").GetComponent<UIButton>();
		m_milestone_reward_box = Utility.FindTransform(m_RT, "milestone_reward_box").GetComponent<UIButton>();
		m_listRosterRobots = Utility.FindTransform(m_LB, "roster_robot_list").GetComponent<UIScrollList>();
        m_EditTeamButton = Utility.FindTransform(m_LB, "edit_roster").GetComponent<UIButton>();
        m_EditTeamButton.SetValueChangedDelegate(OnEditRobotBtnPressed);

        Utility.FindTransform(m_EditTeamButton.transform, "edit_roster_txt").GetComponent<SpriteText>().Text = GetValueText("edit_team_text");
        m_RewardCntTxt = Utility.FindTransform(m_RT, "count_txt").GetComponent<SpriteText>();
		m_RewardQuantityTxt = Utility.FindTransform(m_CM, "reward_quantity").GetComponent<SpriteText>();
		
		scrollFrame = Utility.FindTransform(m_LB, "scrollFrame").gameObject;
		swapArrow = Utility.FindTransform(m_CM, "swapArrow").gameObject;

		// The player buff buttons share one callback, which reads the slot from the button name
		// suffix, so the names must stay in the buff_N form.
		for(int i = 0; i < m_PlayerBuffBtn.Length; ++i)
		{
			m_PlayerBuffBtn[i] = Utility.FindTransform(m_transPlayerSection ,"buff_" + i).GetComponent<UIButton>();
			m_PlayerBuffBtn[i].SetValueChangedDelegate(CallbackPlayerBuffBtnPressed);
		}

		for(int i = 0; i < m_OpponentBuffBtn.Length; ++i)
		{
			m_OpponentBuffBtn[i] = Utility.FindTransform(m_transOppSection ,"buff_" + i).GetComponent<UIButton>();
		}
		
		m_btnInfo = Utility.FindTransform(m_RB, "Info_button").GetComponent<UIStateToggleBtn>();
		// Tapping the info overlay itself closes it. It shares CallbackInfoBtnClicked with the
		// info toggle, and the callback tells them apart by object name.
		UIButton btnCloseInfo = Utility.FindTransform(m_CM, "info_section").GetComponent<UIButton>();
		btnCloseInfo.SetValueChangedDelegate(CallbackInfoBtnClicked);
		
		m_btnRecording = Utility.FindTransform(m_LB, "recording_btn").GetComponent<UIButton>();
		m_btnRecordState = Utility.FindTransform(m_LB, "record_state").GetComponent<UIButton>();


		// This rotation tween drives the rating pointer for UpdateScreen, RotatePointer and
		// UpdatePointer.
		m_PointerRotationTween = Utility.FindTransform(m_CM,"speedo_meter_bar").GetComponent<TweenRotation>();
		
		
		m_transPlayVideo = Utility.FindTransform(m_RB, "playvideo");
		m_objPlayVideoBtn = Utility.FindTransform(m_transPlayVideo,"video_icon").GetComponent<UIButton>();
	}

	/// <summary>
	/// Any sender not named info_section is cast to UIStateToggleBtn, so only the info toggle and
	/// the overlay may use this callback. Toggle state 0 opens the info panels and logs ladder
	/// type, ladder progress and the button tag joined by semicolons; any other state closes them.
	/// </summary>
	void CallbackInfoBtnClicked(IUIObject obj)
	{
		if(obj.name.Equals("info_section"))
		{
			SetInfoSection(false);
			// Setting the toggle to state 1 keeps its look in step with the closed panels.
			m_btnInfo.SetToggleState(1, true);
		}
		else
		{
			UIStateToggleBtn btnHandle = (UIStateToggleBtn)obj;
			
			if(btnHandle.GetToggleState() == 0)
			{
				SetInfoSection(true);

				if (Globals.gRGAEnable)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower());
					sb.Append(";");
					sb.Append(TagProgressionController.Instance.ladderProgress.ToString());
					sb.Append(";");
					sb.Append("Info_Button");
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_PreFight_Screen_Explore", sb.ToString(), "", "", "");
				}
			}
			else
			{
				SetInfoSection(false);
			}
		}
	}

	/// <summary>
	/// Shows or hides both info_section panels together. The bench scroll frame stays visible while
	/// the panels are open, even with an empty bench; otherwise it follows whether the bench list
	/// has items.
	/// </summary>
	void SetInfoSection(bool val)
	{
		Transform infoSectionLeft = m_LB.Find("info_section");
		Transform infoSectionCenter = m_CM.Find("info_section");
		
		infoSectionLeft.gameObject.SetActive(val);
		infoSectionCenter.gameObject.SetActive(val);
		
		scrollFrame.SetActive(val || m_listRosterRobots.Count > 0);

		if(val)
		{
			Transform transArrow = infoSectionCenter.Find("arrow_up");
			Vector3 cPos = transArrow.localPosition;
			// The arrow x offset takes one of two fixed values, depending on whether the roster
			// has fewer than three robots; y and z are kept.
			transArrow.localPosition = new Vector3((TagProgressionController.Instance.m_lstRosterRobots.Count < 3) ? -6.28f : -8.28f, cPos.y, cPos.z);
		}
	}

	public void InitialiseAdPopup(IUIObject _obj)
	{
		m_objTagAdMonetization.ShowScreen();
    }
	
	/// <summary>
	/// Setting Globals.bIsPaidHealthPopUpActive pauses the health regeneration in LateUpdate while
	/// the popup is open. The controller is given this screen as the popup's owner.
	/// </summary>
	public void PaidHealthButtonClicked(IUIObject _obj)
	{
		Globals.bIsPaidHealthPopUpActive = true;
		m_objTagControllerHandle.SetTagPaidHealthPopupPtr(this);
		m_objTagControllerHandle.ShowCustomPopUp(ePopupType.TAG_PAID_HEALTH_POPUP);
	}
	
	#endregion

	#region Handling Callback

	/// <summary>
	/// Attaches callbacks to controls found in GetAllHandler. This includes the info toggle, which
	/// shares its handler with the overlay wired there.
	/// </summary>
	public void InitScreen()
	{
		m_btnFight.SetValueChangedDelegate(CallbackFightBtnClicked);
		m_rps_info_button.SetValueChangedDelegate(CallbackElementBtnClicked);
        m_milestone_reward_box.SetValueChangedDelegate(CallbackRewardBoxBtnClicked);
		m_objPlayVideoBtn.SetValueChangedDelegate(CallbackVideoPlayBtnClicked);
		m_btnInfo.SetValueChangedDelegate(CallbackInfoBtnClicked);
		m_btnRecording.SetValueChangedDelegate(CallbackRecordingBtnClicked);
	}

    /// <summary>
    /// When the current fight is neither checkpoint nor milestone, editing the team first asks for
    /// confirmation through CallBackProgressLoss. At a checkpoint or milestone the roster screen
    /// opens at once. An analytics event is sent either way.
    /// </summary>
    public void OnEditRobotBtnPressed(IUIObject obj)
    {
        Debug.LogError(">>>>>>>>>>>>>>>> OnEditRobotBtnPressed");
        TagFightInfo fightInfo = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);
        
        if(fightInfo.m_eCheckPointType == eCheckPointType.NONE)
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, GetValueText("warning_title"), GetValueText("prefight_edit_team_text"), CallBackProgressLoss);
		}
		else
		{
        	BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        	m_objTagControllerHandle.ShowScreen("TagRosterScreen");
		}

		if (Globals.gRGAEnable)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower());
			sb.Append(";");
			sb.Append(TagProgressionController.Instance.ladderProgress.ToString());
			sb.Append(";");
			sb.Append("Edit_Team");
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_PreFight_Screen_Explore", sb.ToString(), "", "", "");
		}
    }
	
	/// <summary>
	/// Yes rewinds the run: roster pointer and match end time are zeroed, ladder progress drops
	/// back to currentCheckPoint, robot health is reset and held reward boxes are cleared. No and
	/// the close button only dismiss the popup, and any other sender name does nothing.
	/// </summary>
	private void CallBackProgressLoss(IUIObject obj)
	{
		switch(obj.name)
		{
		case "yes_button":
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
			
            ClosePopUpMessage();
			
            TagProgressionController.Instance.rosterPtr = 0;
            TagProgressionController.Instance.TagMatchEndTime = 0;
            // Example: with currentCheckPoint 5 and ladderProgress 8, progress returns to 5.
            TagProgressionController.Instance.ladderProgress = TagProgressionController.Instance.currentCheckPoint;
            //Fight end data clearning
            TagProgressionController.Instance.ResetRosterRobotstHelth();	
            m_objTagControllerHandle.ShowScreen("TagRosterScreen");
            RewardSystem.Instance.m_PlayerRewardBoxes.Clear();
			
			break;
			
        case "no_button":
        case "popup_close_btn":
            BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
            ClosePopUpMessage();
			
			break;
		}

	}

	#endregion

	#region Turn Off Screen

	/// <summary>
	/// Drops the health bar lists. LateUpdate checks them for null, so it stops touching controls
	/// until the next UpdateScreen rebuilds them through GetProgressBarHandle.
	/// </summary>
	public void HideScreen()
	{
		if(progressBarButtons != null)
		{
			progressBarButtons.Clear ();
		}
		progressBarButtons = null;

		if(progressBarTween != null)
		{
			progressBarTween.Clear ();
		}
		progressBarTween = null;

		if(regen_effect != null)
		{
			regen_effect.Clear ();
		}
		regen_effect = null;

		transform.gameObject.SetActive(false);
	}

	#endregion
	#region Turn ON Screen

	/// <summary>
	/// Entry point for the screen. It resets the pointer and recording flags, applies device
	/// scaling, hides the ad panel, then calls UpdateScreen before EnableDisableFreeVideoBtn,
	/// because the latter reads the m_currFightInfo that UpdateScreen sets.
	/// </summary>
	public void ShowScreen(int index, int subIndex)
	{
        m_bPointerUpdateStart = false;
        
        // An index of 0 keeps the stored static value instead of overwriting it; subIndex works
        // the same way.
        if(index != 0)
			m_iIndex = index;
		
		if(subIndex != 0)
			m_iSubIndex = subIndex;
        
		m_bIsRecordingEnabled = false;
		
        transform.gameObject.SetActive(true);

        // When Globals.IsIPhoneX is set, the whole screen is scaled in x and y by the global
        // factor.
        if(Globals.IsIPhoneX)
        {
            transform.localScale =  new Vector3(Globals.fIPhoneXScaleFactor,Globals.fIPhoneXScaleFactor,1);
        }

        m_objTagAdMonetization.HideScreen();

        UpdateScreen();
		EnableDisableFreeVideoBtn();
		
		if(Globals.bIsPlayerSwappedRobot == true)
		{
			Globals.bIsPlayerSwappedRobot = false;
		}

		m_btnRecording.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Rebuilds the whole screen from the fight at the current ladder progress. Opponent ranks are
	/// generated first because the opponent cards, required rating and pointer value read them. AI
	/// boosts are copied before UpdateOppBuffSection draws them.
	/// </summary>
	public void UpdateScreen()
	{
		m_currFightInfo = TagLadderInfo.Instance.GetLadderFightInfo (TagProgressionController.Instance.ladderProgress);
		
		// Set Opp Robot Info
		GenerateOppRobotAPS ();

		// Set AI Boost details from current Fight info
		SecureData.UserData.Instance.m_BoostSystem.RemoveALLAIBoost();
		// Copies the fight's buff list into m_AIBoosts by position, so the list must be no longer
		// than that array. Slots beyond the list keep whatever RemoveALLAIBoost left in them.
		for(int i=0 ; i<m_currFightInfo.m_lstBuffs.Count ; ++i)
		{
			SecureData.UserData.Instance.m_BoostSystem.m_AIBoosts[i] = m_currFightInfo.m_lstBuffs[i];
		}

		LoadPlayerRobotCards ();
		LoadOpponentRobotCards ();
		CreateBenchRobotList ();
		UpdateCheckPointSection ();
		UpdatePlayerBuffSection ();
		UpdateOppBuffSection ();
		GetProgressBarHandle ();
		
		// The flag mirrors video availability for the TAG_PREFIGHT placement and feeds the ad
		// button condition below.
		if(RGAdSupportManager.IsVideoAvailable("TAG_PREFIGHT"))
		{
			Globals.bIsPlayVideoAvaiable = true;
		}
		else
		{
			Globals.bIsPlayVideoAvaiable = false;
		}

		if(Debug.isDebugBuild) Debug.Log("Admonetization : fyber free boost -> "+Globals.bIsPlayVideoAvaiable);
		
        bool bHealthReq = false;
        // bHealthReq turns true, and the loop stops, at the first roster robot whose
        // health-to-armor ratio is below 1.
        for (int i = 0; i < TagProgressionController.Instance.m_lstRosterRobots.Count; i++)
        {
            float fPer = TagProgressionController.Instance.m_lstRosterRobots[i].health / TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor;
            if (fPer < 1.0f)
            {
                bHealthReq = true;
                break;
            }
        }
        
        // The ad button appears only when all of these hold: the ladder is TAG_LADDER_1, the ad
        // network flag is on, a video is available, the fight is neither checkpoint nor milestone,
        // and at least one robot is damaged.
        m_openAdMonetization.gameObject.SetActive(TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_1
                                                  && Globals.gSupersonicEnable
                                                  && Globals.bIsPlayVideoAvaiable
                                                  && m_currFightInfo.m_eCheckPointType == eCheckPointType.NONE
                                                  && bHealthReq);
        
        // The third info text shows only when the bench list is empty.
        m_LB.Find("info_section/prefight_info_3_text").gameObject.SetActive(m_listRosterRobots.Count == 0);
        
        // The info panels always start closed, with the toggle set to match.
        SetInfoSection(false);
        m_btnInfo.SetToggleState(1, true);
        
        GetProgressBarHandle ();
        CalculatePointerValue ();
		
		// Unity's integer Random.Range excludes its maximum. Ordinary fights therefore pick
		// description 3, 4 or 5, and checkpoint or milestone fights pick 1 to 6.
		if(m_currFightInfo.m_eCheckPointType == eCheckPointType.NONE)
		{
			int index = Random.Range(3 , 6);
			m_FightDescTxt.Text = GetValueText("prefight_random_"+index+"_text");
		}
		else 
		{
			int index = Random.Range(1 , 7);
			m_FightDescTxt.Text = GetValueText("prefight_random_"+index+"_text");
		}
		
		// Shows how many reward boxes the player currently holds.
		m_RewardCntTxt.Text = RewardSystem.Instance.m_PlayerRewardBoxes.Count.ToString();
		
		// The fight reward line shows only in normal difficulty; replay difficulties hide its
		// parent.
		if(Globals.eSelTagDifficulty == eTagReplaybilityDifficulty.NONE)
		{
			m_RewardQuantityTxt.transform.parent.gameObject.SetActive(true);
			m_RewardQuantityTxt.Text = Globals.SILVER_SYMBOL + "[#F8C949] " + m_currFightInfo.m_sFightReward;
		}
		else
		{
			m_RewardQuantityTxt.transform.parent.gameObject.SetActive(false);
		}
		
		// Starts the pointer sweep from 0 to -180 degrees. m_bShowPointerAnimation lets the next
		// RotatePointer continue from -180 to the computed value.
		m_bShowPointerAnimation = true;
		m_PointerRotationTween.enabled = true;
		m_PointerRotationTween.ResetToBeginning();
		m_PointerRotationTween.from = new Vector3(0f,0f,0f);
		m_PointerRotationTween.to = new Vector3(0f,0f,-180f);
		m_PointerRotationTween.PlayForward();
	}

	/// <summary>
	/// Attempt counts are kept per ladder, so switching ladders clears them before the ad check
	/// below adds a fresh entry. The play-video control shows only when a TAG_AD_PREFIGHT video is
	/// available and the ad rules allow the AD_BUTTON mode.
	/// </summary>
	void EnableDisableFreeVideoBtn()
	{
		if(TagProgressionController.Instance.m_eAttemptedLadder != TagProgressionController.Instance.SelectedLadderType)
		{
			TagProgressionController.Instance.m_eAttemptedLadder = TagProgressionController.Instance.SelectedLadderType;
			TagProgressionController.Instance.m_dictAttemptData.Clear();
		}

        if (RGAdSupportManager.IsVideoAvailable("TAG_AD_PREFIGHT") 
            && IsAdmonetizationEnabled(eButtonMode.AD_BUTTON))
		{
			m_transPlayVideo.gameObject.SetActive(true);
		}
		else
		{
			m_transPlayVideo.gameObject.SetActive(false);
		}
	}
    
	/// <summary>
	/// Returns false in any replay difficulty. Otherwise it ensures the current fight has an
	/// attempt count starting at 1, then asks AdMonetizationHandler for an ad matching the fight
	/// mode, ladder, fight number, attempt count, pre-fight zone and button mode. An active result
	/// is stored as m_currAdmoneInfo for GiveReward, so each call can replace the stored ad info.
	/// </summary>
	public bool IsAdmonetizationEnabled(eButtonMode eBtnMode)
	{
        // ! INFO : For now we disable highlight state map / over/under revenge / brutal mode 
        if (Globals.eSelTagDifficulty != eTagReplaybilityDifficulty.NONE)
        {
            return false;
        }
		// LoadTagMode increments this count on each fight start, so after one start fight 7 is
		// queried with attempt 2.
		if (!TagProgressionController.Instance.m_dictAttemptData.ContainsKey(m_currFightInfo.m_iFightNo))
		{
			TagProgressionController.Instance.m_dictAttemptData.Add(m_currFightInfo.m_iFightNo,1);
		}
		
		AdMonetizationInfo objInfo = AdMonetizationHandler.Instance.IsAdAvailable(FightAnalysisData.Instance.FightModePlayed, (int)(TagProgressionController.Instance.m_eAttemptedLadder),
		                                                                          m_currFightInfo.m_iFightNo, TagProgressionController.Instance.m_dictAttemptData[m_currFightInfo.m_iFightNo], eZoneId.PREFIGHT, 
		                                                                          eBtnMode);
		
		if(objInfo != null && objInfo.bIsActive)
		{
			AdMonetizationHandler.Instance.m_currAdmoneInfo = objInfo;
			return objInfo.bIsActive;
		}
		else
		{
			return false;
		}
	}

    /// <summary>
    /// Called after a rewarded video. It shows the reward popup, applies the stored reward, then
    /// resets it; GiveReward must run before ResetCurrentReward because it reads m_currAdmoneInfo.
    /// </summary>
    public void AddFreeBuffReward()
    {
		m_objTagControllerHandle.ShowCustomPopUp(ePopupType.ADMONETIZATION_REWARD_POPUP);
		GiveReward();
		AdMonetizationHandler.Instance.ResetCurrentReward();
    }

	/// <summary>
	/// Applies m_currAdmoneInfo by reward type and, with analytics on, reports it; nothing happens
	/// when no ad info is stored. The item, quantity and balance strings are filled only for
	/// currency, modules and shards, so other types report them empty.
	/// </summary>
	private void GiveReward()
	{
		if(AdMonetizationHandler.Instance.m_currAdmoneInfo != null)
		{
			if(Debug.isDebugBuild) Debug.Log("Admonetization : "+AdMonetizationHandler.Instance.m_currAdmoneInfo.ToString());
			
			string strItem = string.Empty;
			string strQty = string.Empty;
			string strBal = string.Empty;
			
			switch(AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType)
			{
			case eAdMoneRewardType.CURRENCY:
				// The subtype is matched as a lower-cased substring, so a subtype containing both
				// grind and premium would grant both coins and cash.
				if(AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToLower().Contains("grind"))
				{
					if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
					{
						// The conversion call receives the placement name with -1 and the coin
						// source with the granted amount.
						Dictionary<string,long> Items = new Dictionary<string, long>();
						Items.Add("TAG_PREFIGHT_AD_REWARD" , -1L);
						Items.Add("SILVER_COINS_SOURCE",
						          AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity );
						RGGameOfWhalesManager.Converting("TAG_PREFIGHT_AD_REWARD" , Items);
					}
					SecureData.UserData.Instance.Balance.AddCoins(AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
					strItem = "1";
					strQty = AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity.ToString();
					strBal = SecureData.UserData.Instance.Balance.Coins.ToString();
				}
				if(AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToLower().Contains("premium"))
				{
					if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
					{
						Dictionary<string,long> Items = new Dictionary<string, long>();
						Items.Add("TAG_PREFIGHT_AD_REWARD" , -1L);
						Items.Add("GOLD_COINS_SOURCE",
						          AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity );
						RGGameOfWhalesManager.Converting("TAG_PREFIGHT_AD_REWARD" , Items);
					}
					SecureData.UserData.Instance.Balance.AddCash(AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
					strItem = "3";
					strQty = AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity.ToString();
					strBal = SecureData.UserData.Instance.Balance.Cash.ToString();
				}
				break;
				
			case eAdMoneRewardType.ENERGYCORE:
				GachaCard E_card = new GachaCard();
				E_card.CardType = eCardType.EnergyCore;
				E_card.Item =  "energycore";
				E_card.SubItem = string.Empty;
				E_card.Qty =(ObscuredInt) AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity;
				GachaInventoryData.Instance.AddGachaCard(E_card);
				break;
				
			case eAdMoneRewardType.BOOST:
				// If no tappable buff is equipped, the reward is equipped directly. Otherwise it
				// is stored as a booster card, using the lower-cased subtype as the item.
				eTappableBuff Reward_TapBuff = AdMonetizationHandler.Instance.GetBufType(AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType);
				if(SecureData.UserData.Instance.CurrentTappableBuff == eTappableBuff.INVALID)
				{
					SecureData.UserData.Instance.CurrentTappableBuff = Reward_TapBuff;
				}
				else
				{
					GachaCard B_card = new GachaCard();
					B_card.CardType = eCardType.Booster;
					B_card.Item = (AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType).ToLower();
					B_card.SubItem = string.Empty;
					B_card.Qty =(ObscuredInt) AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity;
					GachaInventoryData.Instance.AddGachaCard(B_card);
				}
				break;
				
			case eAdMoneRewardType.REWARD_MULTIPLIER:
				// Multiplier will be received from Server side
				break;
				
			case eAdMoneRewardType.DAMAGE_MULTIPLIER:
				// The quantity is a percentage: 150 becomes a damage factor of 1.5.
				AdMonetizationHandler.Instance.m_fDamageFactor = (AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity / 100f);
				break;
				
			case eAdMoneRewardType.CONVERSION:
				break;
				
			case eAdMoneRewardType.MODULES:
				// System.Enum.Parse throws an ArgumentException when the upper-cased subtype names
				// no eElement member.
				eElement Element = (eElement) System.Enum.Parse(typeof(eElement), AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType.ToUpper());
				SecureData.UserData.Instance.Balance.AddElementalCurrency(Element,AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
				strItem = Globals.GetElementRGAId(Element);
				strQty = AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity.ToString();
				strBal = SecureData.UserData.Instance.Balance.GetElementalCurrency(Element).ToString();
				break;
			
			case eAdMoneRewardType.SHARDS:
				GachaCard S_card= new GachaCard();
				S_card.CardType = eCardType.Shards;
				S_card.Item =  "shards";
				S_card.SubItem = string.Empty;
				S_card.Qty =(ObscuredInt) AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity;
				GachaInventoryData.Instance.AddGachaCard(S_card);
				strItem = "10";
				strQty = AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity.ToString();
				strBal = SecureData.UserData.Instance.Balance.Shards.ToString();
				break;
			}
			// Refreshes the on-screen balances after every reward type, including types that
			// changed nothing here.
			m_objTagControllerHandle.UpdateUserDataOnScreen();
			
			if(Globals.gRGAEnable)
			{
				StringBuilder sb = new StringBuilder();
				// Detail string: ladder and fight number, then semicolon fields for button mode,
				// two empty fields, reward type, subtype, quantity, attempts, screen name, Claim
				// and Source. The send call prefixes it with Pre_Fight_.
				sb.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower() + ".Fight_" +TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo);
				sb.Append(";");
				sb.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.eBtnMode.ToString());
				sb.Append(";");
				sb.Append("");
				sb.Append(";");
				sb.Append("");
				sb.Append(";");
				sb.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.eRewardType.ToString());
				sb.Append(";");
				sb.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.sSubType);
				sb.Append(";");
				sb.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.iQuantity);
				sb.Append(";");
				sb.Append(AdMonetizationHandler.Instance.m_currAdmoneInfo.iAttempts);
				sb.Append(";");
				sb.Append("TagPrefightScreen");
				sb.Append(";");
				sb.Append("Claim");
				sb.Append(";");
				sb.Append("Source");
				


				RalletecMobileAnalyticsManager.getInstance().SendEvent("Ad_Rewards_Popup", "Pre_Fight_" + sb, strItem ,strQty ,strBal);
			}
		}
	}
    
	/// <summary>
	/// Without internet it shows an OK popup and stops. Otherwise it opens the watch-video popup
	/// and hides the play-video control until EnableDisableFreeVideoBtn shows it again on the next
	/// ShowScreen.
	/// </summary>
	void CallbackVideoPlayBtnClicked(IUIObject obj)
	{
		if(!Utility.CheckInternetConnection())
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), null, delegate(IUIObject callback) {
				
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
				ClosePopUpMessage ();
				
			});
			
			return;
		}

		m_objTagControllerHandle.ShowCustomPopUp(ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP);
		m_transPlayVideo.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Continues into the fight once the ad reward flow is done, through the same LoadTagMode path
	/// as the fight button.
	/// </summary>
	public void NavigateToFightAfterAdReward()
	{
		LoadTagMode();
	}

	#endregion

	#region Hardware Controls
    
	/// <summary>
	/// Back closes layers in order: an open info panel first, then the ad popup, and only then does
	/// it leave for the map screen.
	/// </summary>
	public void HandleBackKey()
	{
        if(m_btnInfo != null && m_btnInfo.GetToggleState() == 0)
		{
			m_btnInfo.SetToggleState(1 ,true);
		}
        else
        if(m_objTagAdMonetization.bisPopupEnabled)
        {
            m_objTagAdMonetization.HideScreen();
        }
		else
		{
            m_objTagControllerHandle.ShowScreen("TagMapScreen");
		}
	}
    
	public void ShowPanel(string strPanelName) { }

	public void HidePanel() { }
	
	public string GetBackScreenName() { return "NONE"; }
	
	#endregion
	#region Get Index

	public int GetIndex()
	{
		return m_iIndex;
	}
	
	public int GetSubIndex()
	{
		return m_iSubIndex;
	}

	#endregion

    #region FIGHT_TYPE

	/// <summary>
	/// Gives each opponent robot an APS, either from a cached string or derived from the player's
	/// top N robots, where N is the opponent count. Derivation scales the sum of their ranks by the
	/// difficulty percent, clamps the total to the fight's caps, and shares the difference by each
	/// player robot's share of the sum. The roster must hold at least N robots. UpdateReqRating
	/// runs at the end of both paths, and nothing happens without fight info.
	/// </summary>
	private void GenerateOppRobotAPS()
	{
		if(m_currFightInfo != null)
		{

		Debug.Log ("Globals.eSelTagDifficulty -> " + Globals.eSelTagDifficulty);
		// Replay difficulties skip the cache, so they produce new values on every visit and never
		// save them.
		string prefsOppRating = (Globals.eSelTagDifficulty == eTagReplaybilityDifficulty.NONE) ? IsOppAPSAvailableInPrefs(m_currFightInfo.m_iFightNo) : string.Empty;
		
		int iNoOppRobot = m_currFightInfo.m_lstOppRobots.Count;
		
		if(string.IsNullOrEmpty(prefsOppRating))
		{
			
			int iCurrRating = 0;
			
			List<RosterRobot> Robots = new List<RosterRobot>(TagProgressionController.Instance.m_lstRosterRobots);
			// Sorting a copy leaves the roster order unchanged; ranks are taken highest first.
			List<RosterRobot> sortePlayerRobotList = Robots.OrderByDescending(element => element.r_playerRobotInfo.MyAPS.Rank).ToList();
			
			for(int i=0 ; i<iNoOppRobot ; ++i)
				iCurrRating += sortePlayerRobotList[i].r_playerRobotInfo.MyAPS.Rank;
			
			
			float gg;
			
			if(Globals.eSelTagDifficulty == eTagReplaybilityDifficulty.NONE)
			{
				gg = m_currFightInfo.m_iDifficulty;
			}
			else
			{
				gg = TagProgressionController.Instance.replayabilityDiff[(int)Globals.eSelTagDifficulty];
			}
			
			// Example: top ranks 500, 300 and 200 sum to 1000. A difficulty of 10 gives a
			// difference of 100 and a total of 1100. With an upper cap of 1050, the total becomes
			// 1050 and the difference 50.
			int iDifferenceRating = (int)((iCurrRating * gg)/100.0f);
			
			int iTotalOppRating = iCurrRating + iDifferenceRating;
			
			if(iTotalOppRating < m_currFightInfo.m_iLowerCap)
			{
				iTotalOppRating = m_currFightInfo.m_iLowerCap;
				iDifferenceRating = iTotalOppRating - iCurrRating;
			}
			else if(iTotalOppRating > m_currFightInfo.m_iUpperCap)
			{
				iTotalOppRating = m_currFightInfo.m_iUpperCap;
				iDifferenceRating = iTotalOppRating - iCurrRating;
			}
			
			// Weights are percentages of the sum, and the last weight takes the remainder so all
			// weights add to 100. Ranks 500, 300 and 200 give weights 50, 30 and 20. Any opponent
			// count other than three is treated as two.
			float[] fRobotWeightage = new float[iNoOppRobot];
			
			if(iNoOppRobot == 3)
			{
				fRobotWeightage[0] = (sortePlayerRobotList[0].r_playerRobotInfo.MyAPS.Rank*100.0f)/iCurrRating;
				fRobotWeightage[1] = (sortePlayerRobotList[1].r_playerRobotInfo.MyAPS.Rank*100.0f)/iCurrRating;
				fRobotWeightage[2] = 100 - (fRobotWeightage[0] + fRobotWeightage[1]);
			}
			else
			{
				fRobotWeightage[0] = (sortePlayerRobotList[0].r_playerRobotInfo.MyAPS.Rank*100.0f)/iCurrRating;
				fRobotWeightage[1] = 100 - fRobotWeightage[0];
			}
			
			for(int i=0 ; i<iNoOppRobot ; ++i)
			{
				// Each opponent mirrors the player robot at the same sorted position. With a
				// difference of 100, the first gets 500 + 100 * 50 / 100 = 550, then 330 and 220.
				// Ranks below m_iRobotRankLC are raised to it.
				float F =  sortePlayerRobotList[i].r_playerRobotInfo.MyAPS.Rank + ((iDifferenceRating * fRobotWeightage[i])/100.0f);
				
				if(F < TagProgressionController.Instance.m_iRobotRankLC)
				{
					F = TagProgressionController.Instance.m_iRobotRankLC;
				}
				
				// This is the place where Enemy Rating is decided
				// Set Opp Robot APS from Rank
				m_currFightInfo.m_lstOppRobots[i].m_objAPS = Globals.GetAPSFromRank(F);
				
				// Generate Conditonal Element
				if(m_currFightInfo.m_lstOppRobots[i].m_eElementCond != eRpsElementCond.NONE && 
				   m_currFightInfo.m_lstOppRobots[i].m_iNoOfElementParts > 0 &&
				   m_currFightInfo.m_lstOppRobots[i].m_eElementPartCat != eRobotCategory.NONE)
				{
					// An element is chosen only when the fight defines an element condition, a
					// positive part count and a part category. The player robot at the same sorted
					// position decides which element.
					m_currFightInfo.m_lstOppRobots[i].m_RobotElement = GetConditionalElement(sortePlayerRobotList[i].r_playerRobotInfo, m_currFightInfo.m_lstOppRobots[i].m_eElementCond);
				}
			}
			
			if(Globals.eSelTagDifficulty == eTagReplaybilityDifficulty.NONE)
			{
				// Saves the ranks and elements so later visits to this fight reuse them; the third
				// robot is written only when there are three.
				SaveOppAPSInPrefs(	m_currFightInfo.m_iFightNo,
				                  m_currFightInfo.m_lstOppRobots[0].m_objAPS.Rank,
				                  m_currFightInfo.m_lstOppRobots[1].m_objAPS.Rank,
				                  (iNoOppRobot == 3) ? m_currFightInfo.m_lstOppRobots[2].m_objAPS.Rank : 0,
				                  m_currFightInfo.m_lstOppRobots[0].m_RobotElement,
				                  m_currFightInfo.m_lstOppRobots[1].m_RobotElement,
				                  (iNoOppRobot == 3) ? m_currFightInfo.m_lstOppRobots[2].m_RobotElement : eElement.NONE
				                  );
			}
		}
		else
		{
			// "0_0_0" FightNo, EnemyRobot1, EnemyRobot2
			for(int i = 0 ; i < iNoOppRobot ; ++i)
			{
				// A cached entry looks like fight_rank[,element]_rank[,element]. Part i+1 holds
				// opponent i, and a comma splits off its element; for example 4_550,2_330 gives
				// rank 550 with element value 2, then rank 330 with none.
				string[] cArr = prefsOppRating.Split('_');
					string[] cR = cArr[i+1].Split(',');
				float F = System.Convert.ToInt32(cR[0]);
				// Set Opp Robot APS from Rank
				m_currFightInfo.m_lstOppRobots[i].m_objAPS = Globals.GetAPSFromRank(F);
				// The cached element is applied only on TAG_LADDER_3; on other ladders the
				// opponent keeps the element already in the fight info.
				if(cR.Length > 1 && TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3)
				{
					m_currFightInfo.m_lstOppRobots[i].m_RobotElement =  (eElement) Globals.ConvertToInt(cR[1]);
				}
			}
			
		}
		
		// Update Required Ratigs
		UpdateReqRating();

		}
	}

	/// <summary>
	/// One prefs key per ladder; any other ladder type gives an empty key.
	/// </summary>
	string GetPrefsKey()
	{
		switch (TagProgressionController.Instance.SelectedLadderType)
		{
		case eTagLadderType.TAG_LADDER_0:
		{
			return "TagLadder0OppRobotAPS";
		}
			
		case eTagLadderType.TAG_LADDER_1:
		{
			return "TagLadder1OppRobotAPS";
		}
		
		case eTagLadderType.TAG_LADDER_2:
		{
			return "TagLadder2OppRobotAPS";
		}
		
		case eTagLadderType.TAG_LADDER_3:
		{
			return "TagLadder3OppRobotAPS";
		}
		}

		return string.Empty;
	}
	
	/// <summary>
	/// Appends one entry to the ladder's prefs string, with entries separated by a pipe. Each entry
	/// is fightIndex, then each rank with an optional comma and element number, joined by
	/// underscores. robot3Rank 0 leaves out the third part, and an element of NONE leaves out its
	/// comma part. Earlier entries are kept, and lookups return the first match.
	/// </summary>
	void SaveOppAPSInPrefs(int fightIndex, int robot1Rank, int robot2Rank, int robot3Rank = 0,
                           eElement robot1Element = eElement.NONE, eElement robot2Element = eElement.NONE, eElement robot3Element = eElement.NONE)
	{
		string prefsKey = GetPrefsKey();

		StringBuilder sb = new StringBuilder();
		
		if (CustomPlayerPref.HasKey(prefsKey) && !string.IsNullOrEmpty(CustomPlayerPref.GetString(prefsKey)))
		{
			sb.Append(CustomPlayerPref.GetString(prefsKey));
			sb.Append("|");
		}

		sb.Append(fightIndex);
		sb.Append("_");
		sb.Append(robot1Rank);
        if (robot1Element != eElement.NONE)
        {
            sb.Append(",");
            sb.Append((int)robot1Element);
        }
		sb.Append("_");
		sb.Append(robot2Rank);
        if (robot2Element != eElement.NONE)
        {
            sb.Append(",");
            sb.Append((int)robot2Element);
        }

		if(robot3Rank > 0)
		{
			sb.Append("_");
			sb.Append(robot3Rank);
            if (robot3Element != eElement.NONE)
            {
                sb.Append(",");
                sb.Append((int)robot3Element);
            }
		}
		
		CustomPlayerPref.SetString(prefsKey, sb.ToString());
	}
	
	/// <summary>
	/// Returns the whole cached entry for the fight. It returns an empty string when the key is
	/// missing or empty, or when no entry's first underscore part equals fightIndex.
	/// </summary>
	string IsOppAPSAvailableInPrefs(int fightIndex)
	{
		string prefsKey = GetPrefsKey();

		if (CustomPlayerPref.HasKey(prefsKey) && !string.IsNullOrEmpty(CustomPlayerPref.GetString(prefsKey)))
		{
			string[] arrFights = CustomPlayerPref.GetString(prefsKey).Split('|');

			for (int i = 0; i < arrFights.Length; i++)
			{
				string[] arrRatings = arrFights[i].Split('_');
				// System.Convert.ToInt32 throws a FormatException if an entry's first part is not
				// a number.
				if (System.Convert.ToInt32(arrRatings[0]) == fightIndex)
				{
					return arrFights[i];
				}
			}
		}
		return string.Empty;
	}

    /// <summary>
    /// Returns NONE for stock robots and for custom robots with no elemental part. Otherwise ADV
    /// gives the element before the player's in the RPSsystem order and DISADV the one after.
    /// N_SAME gives the player's own element, N_OPP the element two steps back, and the four fixed
    /// conditions their named element.
    /// </summary>
    eElement GetConditionalElement(PlayerRobotInfo info, eRpsElementCond cond)
    {
        if (!info.IsCustomRobot)
        {
            return eElement.NONE;
        }
        eElement playerElement = info.CustomRobotData.IsAnyPartElement();

        // Invalid Player Element
        if (playerElement == eElement.NONE)
        {
            return eElement.NONE;
        }

        // Advantage element of Player
        switch (cond)
        {
            case eRpsElementCond.ADV:
            {
                return RPSsystem.Instance.GetPrevElement(playerElement);
            }
            
            case eRpsElementCond.DISADV:
            {
                return RPSsystem.Instance.GetNextElement(playerElement);
            }

            case eRpsElementCond.N_SAME:
            {
                return playerElement;
            }

            case eRpsElementCond.N_OPP:
            {
                return RPSsystem.Instance.GetPrevElement(RPSsystem.Instance.GetPrevElement(playerElement));
            }

            case eRpsElementCond.FIRE:
            {
                return eElement.FIRE;
            }

            case eRpsElementCond.DARKMATTER:
            {
                return eElement.DARKMATTER;
            }

            case eRpsElementCond.ELECTRIC:
            {
                return eElement.ELECTRIC;
            }

            case eRpsElementCond.ICE:
            {
                return eElement.ICE;
            }

        }

        return eElement.NONE;
    }

	#endregion

	#region BUFFS

	/// <summary>
	/// Keeps each player buff slot's child in step with m_PlayerBoosts. A child whose name parses
	/// to the same buff is kept; a different one is destroyed and replaced by the prefab at
	/// menuprefabs/buff/ plus the upper-cased buff name. No value is skipped, so an INVALID slot
	/// also loads a prefab named INVALID. The child takes that upper-cased name, so the next call
	/// can parse it back.
	/// </summary>
	public void UpdatePlayerBuffSection()
	{
		Vector3 pos = new Vector3(0f , 0f , -0.5f);
		for(int i=0 ; i<SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts.Length ; ++i)
		{
			bool sameBoost = false;
			Transform buffSlot = Utility.FindTransform(m_transPlayerBuffSection, "buff_"+i);
			if(buffSlot.childCount > 0)
			{
				eTappableBuff _prevAddedBuff = (eTappableBuff) System.Enum.Parse(typeof(eTappableBuff) , buffSlot.GetChild(0).name.ToUpper());
				if(_prevAddedBuff == SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[i])
				{
					sameBoost = true;
					// continue skips the instantiate step, so the sameBoost test below is reached
					// only while it is still false.
					continue;
				}
				else
					Destroy(buffSlot.GetChild(0).gameObject);
			}
			
			if(sameBoost == false)
			{
				GameObject Buff =  (GameObject) Instantiate(AssetBundles.LoadResource("menuprefabs/buff/"+SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[i].ToString().ToUpper(), null , typeof(GameObject)));
				Buff.transform.parent = buffSlot;
				Buff.transform.localPosition = pos;
				Buff.name = (SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[i].ToString().ToUpper());
			}
		}

	}

	/// <summary>
	/// Uses the same slot matching as the player side, driven by the m_AIBoosts that UpdateScreen
	/// filled from the fight. A slot whose buff is unchanged keeps its current active state,
	/// because continue skips the SetActive calls.
	/// </summary>
	void UpdateOppBuffSection()
	{
		Vector3 pos = new Vector3(0f , 0f , -0.5f);
		for(int i=0 ; i<SecureData.UserData.Instance.m_BoostSystem.m_AIBoosts.Length ; ++i)
		{
			bool sameBoost = false;
			Transform buffSlot = Utility.FindTransform(m_transOppBuffSection, "buff_"+i);
			if(buffSlot.childCount > 0)
			{
				eTappableBuff _prevAddedBuff = (eTappableBuff) System.Enum.Parse(typeof(eTappableBuff) , buffSlot.GetChild(0).name.ToUpper());
				if(_prevAddedBuff == SecureData.UserData.Instance.m_BoostSystem.m_AIBoosts[i])
				{
					sameBoost = true;
					continue;
				}
				else
					Destroy(buffSlot.GetChild(0).gameObject);
			}
			
			// Empty AI slots are hidden, not filled; a slot that receives a buff is shown again.
			if(sameBoost == false && SecureData.UserData.Instance.m_BoostSystem.m_AIBoosts[i] != eTappableBuff.INVALID)
			{
				buffSlot.gameObject.SetActive(true);
				GameObject Buff =  (GameObject) Instantiate(AssetBundles.LoadResource("menuprefabs/buff/"+SecureData.UserData.Instance.m_BoostSystem.m_AIBoosts[i].ToString().ToUpper() , null , typeof(GameObject)));
				Buff.transform.parent = buffSlot;
				Buff.transform.localPosition = pos;
				Buff.name = (SecureData.UserData.Instance.m_BoostSystem.m_AIBoosts[i].ToString().ToUpper());
			}
			else
			{
				buffSlot.gameObject.SetActive(false);
			}
		}
		
	}

	#endregion
    #region Generate Custom Account

	/// <summary>
	/// Shows the checkpoint banner for any fight type other than NONE. CHECKPOINT shows the
	/// checkpoint text, and every other type shows the milestone text.
	/// </summary>
	private void UpdateCheckPointSection()
	{
		if(m_currFightInfo.m_eCheckPointType != eCheckPointType.NONE)
		{
			m_transCheckpointSection.gameObject.SetActive(true);
			m_CheckpointTxt.Text = GetValueText((int)m_currFightInfo.m_eCheckPointType == (int)eCheckPointType.CHECKPOINT ? "checkpoint_text" : "milestone_text");
		}
		else
		{
			m_transCheckpointSection.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Sums the first three roster ranks as the player rating and all opponent ranks as the
    /// opponent rating. It raises the opponent sum by m_iRecommendedRatingVal percent and truncates
    /// it. Example: 550, 330 and 220 sum to 1100; at 10 percent the requirement is 1210, so a
    /// player sum of 1000 is drawn in red. The result is also stored in the fight info for the
    /// fight-start analytics.
    /// </summary>
    private void UpdateReqRating()
	{
		int iPlayerRating = 0;
		for(int i=0 ; i<Mathf.Min(3 , TagProgressionController.Instance.m_lstRosterRobots.Count) ; ++i)
		{
			iPlayerRating += TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank;
		}
		
		int iRobotRating = 0;
		for(int i=0 ; i<m_currFightInfo.m_lstOppRobots.Count ; ++i)
		{
			iRobotRating += m_currFightInfo.m_lstOppRobots[i].m_objAPS.Rank;
		}
		
		float fff = iRobotRating + ((iRobotRating *TagProgressionController.Instance.m_iRecommendedRatingVal)/100.0f);
		
		int iReqRecomRating = (int) fff;
		
		// Colour tags are written inline in the SpriteText; the white tag after each number ends
		// the colouring.
		string iCol = "[#0BC756]"; // Green
		
		if(iPlayerRating < iReqRecomRating)
		{
			iCol = "[#FF1414]"; // Red
		}
		
		m_currFightInfo.m_iRecommendedRating = iReqRecomRating;
		
		m_ReqRatingTxt.Text = string.Format(GetValueText("current_recommended_text") , "* " + iCol + iPlayerRating + "[#FFFFFF]" ,  "* " + iCol + iReqRecomRating + "[#FFFFFF]" );
		
	}

	/// <summary>
	/// Fills a front-row card from the roster entry at index and renames the card to robot name,
	/// underscore, index, which CallbackPlayingRobotSelected parses back. Custom robots use a
	/// portrait snapshot and the custom HPS rank. Stock robots load a card texture by robot name
	/// and show the APS rank. The texture is applied only when one was found.
	/// </summary>
	private void UpdateRobotCard(Transform transRobotCard, int index)
	{
		Transform rImgTrans = Utility.FindTransform(transRobotCard, "robot_img");
		Texture rImgTex = null;
		SpriteText rNameTxt = Utility.FindTransform(transRobotCard, "robot_name").GetComponent<SpriteText>();
		SpriteText rRankTxt = Utility.FindTransform(transRobotCard, "robot_rank").GetComponent<SpriteText>();
		Transform rps_info_Trans = Utility.FindTransform(transRobotCard, "rps_info");

		// On TAG_LADDER_3 the card shows the elemental damage percent and element symbol. Every
		// card also sets the shared element info button, so the last card drawn decides its state.
		if (TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3)
		{
			SpriteText percent_value = Utility.FindTransform(transRobotCard, "percent_value").GetComponent<SpriteText>();
			SpriteText rps_element = Utility.FindTransform(transRobotCard, "rps_element").GetComponent<SpriteText>();

			percent_value.Text = RPSsystem.Instance.GetDamagePercent(TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo) + " % " + GetValueText("rps_damage");
			rps_element.Text = Globals.GetElementSymbol(TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.CustomRobotData.IsAnyPartElement());
			m_rps_info_button.gameObject.SetActive(true);
			rps_info_Trans.gameObject.SetActive(true);
		}
		else
		{
			m_rps_info_button.gameObject.SetActive(false);
			rps_info_Trans.gameObject.SetActive(false);
		}

		if (TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.IsCustomRobot)
		{
			rImgTex =  Utility.GetRobotSnapshot(TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.CustomRobotData.CustomRobotSlot, eSnapshotType.PORTRAIT);
			
			rNameTxt.Text = TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.RobotDisplayName.ToUpper();
			transRobotCard.name = TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.RobotDisplayName + "_" + index;
			rRankTxt.Text = "* " + TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.CustomRobotData.CustomRobotHPS.Rank.ToString();
		}
		else
		{
			string path = "robotscards_ab/robot_bios_cards_medium/"+TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.RobotName+"_card";
			path = path + "_0";
			
			rImgTex = (Texture) AssetBundles.LoadResource(path, null , typeof(Texture));
			
			rNameTxt.Text = TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.RobotName.ToUpper();
			transRobotCard.name = TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.RobotName + "_" + index;
			rRankTxt.Text = "* " + TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.MyAPS.Rank.ToString();
		}
		
		if(rImgTex != null)
		{
			rImgTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", rImgTex);
		}
		
		UIButton healthBtn = Utility.FindTransform(transRobotCard, "health_fill").GetComponent<UIButton>();
		// The bar's x scale is health over armor, and its label is that ratio times 100,
		// truncated; 0.756 shows 75.
		float fPer = TagProgressionController.Instance.m_lstRosterRobots[index].health / TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.MyAPS.Armor;
		healthBtn.transform.localScale = new Vector3(fPer, 1f, 1f);
		healthBtn.Text = ((int)(fPer*100)).ToString();
		
		UIRadioBtn selOverlay = Utility.FindTransform(transRobotCard, "selection").GetComponent<UIRadioBtn>();
		
		selOverlay.SetValueChangedDelegate(CallbackPlayingRobotSelected);
	}

	/// <summary>
	/// Only the first three roster robots get front cards, and slots without a robot are hidden.
	/// Each card's first child holds the content that UpdateRobotCard fills.
	/// </summary>
	private void LoadPlayerRobotCards()
	{
		for(int i = 0; i < 3; ++i)
		{
			Transform transRobotCard = Utility.FindTransform(m_transPlayerCardSection, "robotcard_"+i);
			if(i < TagProgressionController.Instance.m_lstRosterRobots.Count)
			{
				transRobotCard.gameObject.SetActive(true);
				UpdateRobotCard(transRobotCard.GetChild(0), i);
			}
			else
				transRobotCard.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Draws up to three opponent cards from the fight info. The display name comes from a robot
	/// generated from the opponent name. Spaces are removed from it to build the card texture path,
	/// and when that texture is missing a generic opponent card is loaded.
	/// </summary>
	private void LoadOpponentRobotCards()
	{
		for(int i = 0; i < 3; ++i)
		{
			Transform transRobotCard = Utility.FindTransform(m_transOppCardSection, "robotcard_"+i);
			if(i < m_currFightInfo.m_lstOppRobots.Count)
			{
				transRobotCard.gameObject.SetActive(true);
				
				Transform rImgTrans = Utility.FindTransform(transRobotCard, "robot_img");
				Texture rImgTex = null;
				SpriteText rNameTxt = Utility.FindTransform(transRobotCard, "robot_name").GetComponent<SpriteText>();
				SpriteText rRankTxt = Utility.FindTransform(transRobotCard, "robot_rank").GetComponent<SpriteText>();
				
				Transform rps_info_Trans = Utility.FindTransform(transRobotCard, "rps_info");
				
				if (TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3)
				{
					SpriteText percent_value = Utility.FindTransform(transRobotCard, "percent_value").GetComponent<SpriteText>();
					SpriteText rps_element = Utility.FindTransform(transRobotCard, "rps_element").GetComponent<SpriteText>();

					percent_value.Text = RPSsystem.Instance.GetDamagePercent(m_currFightInfo.m_lstOppRobots[i].m_iNoOfElementParts, m_currFightInfo.m_lstOppRobots[i].m_eElementPartCat) + " % " + GetValueText("rps_damage");
					rps_element.Text = Globals.GetElementSymbol(m_currFightInfo.m_lstOppRobots[i].m_RobotElement);
					m_rps_info_button.gameObject.SetActive(true);
					rps_info_Trans.gameObject.SetActive(true);
				}
				else
				{
					m_rps_info_button.gameObject.SetActive(false);
					rps_info_Trans.gameObject.SetActive(false);
				}
				
				RobotInfo rInfo = Globals.GenerateCustomRobot(0, m_currFightInfo.m_lstOppRobots[i].m_sRobotName, eLeague.NONE);
				
				string rname = rInfo.CustomRobotData.CustomRobotDisplayName;
				rname = rname.Replace(" ","");

				string path = "robotscards_ab/robot_bios_cards_medium/"+rname+"_card";
				path = path + "_0";
				rImgTex = (Texture) AssetBundles.LoadResource(path, null , typeof(Texture));
				
				rNameTxt.Text = rInfo.CustomRobotData.CustomRobotDisplayName.ToUpper();
				rRankTxt.Text = "* " + m_currFightInfo.m_lstOppRobots[i].m_objAPS.Rank.ToString();
				
				if (rImgTex == null)
				{
					path = "byor/robotcards/fs_opponent_card";
					rImgTex = (Texture) AssetBundles.LoadResource(path, null , typeof(Texture));
				}
				
				if(rImgTex != null)
				{
					rImgTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", rImgTex);
				}
			}
			else
			{
				transRobotCard.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Works like UpdateRobotCard for bench entries: an icon snapshot or thumbnail, rank text and
	/// health bar. The container is renamed name_index so CallbackRosterRobotSelected can read back
	/// the roster index.
	/// </summary>
	private void UpdateBenchRobotCard(Transform transRosterCard, int index)
	{
		Transform rImgTrans = transRosterCard.Find("robot_bg/robot_icon");
		Texture rImgTex;

		SpriteText rRankTxt = Utility.FindTransform(transRosterCard, "robot_rank").GetComponent<SpriteText>();
		
		if (TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.IsCustomRobot)
		{
			rImgTex =  Utility.GetRobotSnapshot(TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.CustomRobotData.CustomRobotSlot, eSnapshotType.ICON);
			
			transRosterCard.name = TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.RobotDisplayName + "_" + index;
			rRankTxt.Text = "* " + TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.CustomRobotData.CustomRobotHPS.Rank.ToString();
		}
		else
		{
			string path = "byor/legend_ingame_icons/"+TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.RobotName+"_thumbnail";
			
			rImgTex = (Texture) AssetBundles.LoadResource(path, null , typeof(Texture));
			
			transRosterCard.name = TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.RobotName + "_" + index;
			rRankTxt.Text = "* " + TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.MyAPS.Rank.ToString();
		}
		
		if(rImgTex != null)
		{
            rImgTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", rImgTex);
		}
		
		UIButton healthBtn = Utility.FindTransform(transRosterCard, "health_fill").GetComponent<UIButton>();
		float fPer = TagProgressionController.Instance.m_lstRosterRobots[index].health / TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.MyAPS.Armor;
		healthBtn.transform.localScale = new Vector3(fPer, 1f, 1f);
		healthBtn.Text = ((int)(fPer*100)).ToString();
        
        UIButton selOverlay = transRosterCard.Find("robot_bg").GetComponent<UIButton>();
		selOverlay.SetValueChangedDelegate(CallbackRosterRobotSelected);
	}
    
	/// <summary>
	/// Rebuilds the bench from roster index 3 onward, one instantiated container per robot, so
	/// bench item k is roster robot k + 3; GetProgressBarHandle depends on this mapping. The swap
	/// arrow and scroll frame show only when the bench is not empty.
	/// </summary>
	private void CreateBenchRobotList()
	{
		m_listRosterRobots.ClearList(true);
		for(int i = 3; i < TagProgressionController.Instance.m_lstRosterRobots.Count; ++i)
		{
			GameObject objRoboCard;
            objRoboCard = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/TagTeam/robot_card/bench_robot_container", null , typeof(GameObject)));
			UpdateBenchRobotCard(objRoboCard.transform, i);
            m_listRosterRobots.AddItem((objRoboCard));
		}

		swapArrow.SetActive ((m_listRosterRobots.Count > 0));
		scrollFrame.SetActive ((m_listRosterRobots.Count > 0));
	}
	
    /// <summary>
    /// Records which front card is selected when its radio button turns on. The index is the part
    /// after the first underscore in the parent card name that UpdateRobotCard set.
    /// </summary>
    private void CallbackPlayingRobotSelected(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		if(obj != null && (obj as UIRadioBtn).Value == true)
		{
			if(Debug.isDebugBuild) Debug.Log(obj.transform.parent.name);
			
			string[] parName = obj.transform.parent.name.Split('_');
			
			m_iSelPlayingRobot = System.Convert.ToInt32(parName[1]);
			
			if(Debug.isDebugBuild) Debug.Log("m_iSelPlayingRobot -> "+m_iSelPlayingRobot);
		}
	}
	
	/// <summary>
	/// Swaps the selected front robot with the tapped bench robot in the roster. It then redraws
	/// that front card, recomputes and animates the pointer, and redraws the bench card for the
	/// robot now at that index. The selection is kept, so further bench taps swap against the same
	/// front slot.
	/// </summary>
	private void CallbackRosterRobotSelected(IUIObject obj)
	{
		if(obj != null)
		{
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
			
			if(Debug.isDebugBuild) Debug.Log(obj.transform.parent.name);

			string[] parName = obj.transform.parent.name.Split('_');
			
			int iiIndx = System.Convert.ToInt32(parName[1]);
			
			if(Debug.isDebugBuild) Debug.Log("index2 -> " + iiIndx);
			
			if(m_iSelPlayingRobot != -1)
			{
				TagProgressionController.Instance.SwapRosterRobots(m_iSelPlayingRobot , iiIndx);
				
				Transform transRobotCard = Utility.FindTransform(m_transPlayerCardSection, "robotcard_"+m_iSelPlayingRobot);
				
				// The front card and pointer are redrawn only when the card slot has content.
				if(transRobotCard.childCount > 0)
				{
					UpdateRobotCard(transRobotCard.GetChild(0) , m_iSelPlayingRobot);
					
					CalculatePointerValue ();
					UpdatePointer ();
				}
				
				UpdateBenchRobotCard(obj.transform.parent, iiIndx);
			}
		}
	}

	/// <summary>
	/// Shows at most one popup, in priority order: equalize, then equip boost, then a pre-fight ad
	/// outside the tutorial. Only when none applies does the fight start directly. The equip boost
	/// check rolls a random number, so pressing again can give a different result.
	/// </summary>
	void CallbackFightBtnClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		
		if(CanShowEquilizePopup())
		{
			m_objTagControllerHandle.ShowCustomPopUp(ePopupType.TAG_EQUALIZE_POPUP);
		}
		else if(CanShowEquipBoostPopup())
		{
			m_objTagControllerHandle.ShowCustomPopUp(ePopupType.TAG_EQUIP_BOOST_POPUP);
		}
		else if(RGAdSupportManager.IsVideoAvailable("TAG_AD_PREFIGHT") && !Globals.BYORTutorialModeActive 
		        && IsAdmonetizationEnabled(eButtonMode.FIGHT_BUTTON))
		{
			m_objTagControllerHandle.ShowCustomPopUp(ePopupType.ADMONETIZATION_WATCH_VIDEO_POPUP);
		}
		else
		{
			LoadTagMode();
		}
	}
	
	void CallbackElementBtnClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		
		m_objTagControllerHandle.ShowCustomPopUp (ePopupType.TAG_ELEMENT_INFO_POPUP);
	}

    /// <summary>
    /// Opens the rewards popup in mode 1 when reward boxes exist, otherwise an OK message;
    /// analytics are sent in both cases.
    /// </summary>
    private void CallbackRewardBoxBtnClicked(IUIObject obj)
    {
        if (RewardSystem.Instance.m_PlayerRewardBoxes.Count > 0)
        {
            m_objTagControllerHandle.SetRewardPopUpType(1);
            m_objTagControllerHandle.ShowCustomPopUp(ePopupType.TAG_REWARDS_POPUP);
        }
        else
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("reward_chest_popup_collected_header_text"), GetValueText("reward_chest_popup_collected_4_text"), null, CallBackOkBtn);
        }

		if (Globals.gRGAEnable)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower());
			sb.Append(";");
			sb.Append(TagProgressionController.Instance.ladderProgress.ToString().ToLower());
			sb.Append(";");
			sb.Append("Reward_Chest");
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_PreFight_Screen_Explore", sb.ToString(), "", "", "");
		}
    }

    private void CallBackOkBtn(IUIObject obj)
    {
        ClosePopUpMessage();
    }
    
	/// <summary>
	/// Starts the fight. It resets fight analysis and marks the mode as tag, which the ad query in
	/// IsAdmonetizationEnabled reads. It then increments the attempt count, builds both teams from
	/// the roster and m_currFightInfo, clears the stored custom robot and loads critical damage
	/// data. Finally it sends two start events, sets the arena and loading globals, and loads the
	/// Loading scene.
	/// </summary>
	public void LoadTagMode()
	{
		FightAnalysisData.Instance.ResetAnalysisData ();
		// For Ad Monitoring
		FightAnalysisData.Instance.FightModePlayed = eGameModes.TAG_MODE;

		TagTeamController.b_LoadingCompleted = false;
		
        if(TagProgressionController.Instance.m_dictAttemptData.ContainsKey(m_currFightInfo.m_iFightNo))
        {
			// Only counts already created by IsAdmonetizationEnabled are incremented; a fight that
			// was never checked for ads has no entry.
			TagProgressionController.Instance.m_dictAttemptData[m_currFightInfo.m_iFightNo]++;
        }
        
        TagProgressionController.Instance.SetPlayerRobotList();
        TagProgressionController.Instance.SetupOppontRobotInfo (m_currFightInfo);

		//clear the robot history saved every match
		if(MainController.m_objCustomRobot != null)
		{
			MainController.m_objCustomRobot.DestroyRobot();
			MainController.m_objCustomRobot = null;
		}
		
		TagFightInfo _fInfo = TagLadderInfo.Instance.GetLadderFightInfo (TagProgressionController.Instance.ladderProgress);

		FightAnalysisData.Instance.CriticalDamageFileName = "critical_damage/critical_damage_TAG_0_01.txt";
		
		if(!Equals(FightAnalysisData.Instance.CriticalDamageFileName , "no"))
		{
			CriticalDamageSystem.Instance.ReadCriticalDamageData(FightAnalysisData.Instance.CriticalDamageFileName);
		}

		if(Globals.gRGAEnable)
		{
			// Up to nine roster robots are reported, each as robot name or Custom_slot, then a dot
			// and the rank; unused slots stay null.
			string[] tagRobotInfoList = new string[9];
			for (int i = 0; i < 9; i++) 
			{
				if (i < TagProgressionController.Instance.m_lstRosterRobots.Count) 
				{
					if (TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.IsCustomRobot) 
					{
						tagRobotInfoList[i] = "Custom_" + TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.CustomRobotData.CustomRobotSlot + "." + TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank;
					} 
					else 
					{
						tagRobotInfoList[i] = TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.RobotName + "." + TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank;
					}
				}
			}
			

			// Opponents come from m_objCurrentOpponentRobotInfoList, filled by
			// SetupOppontRobotInfo above; custom ones are reported by lower-cased display name.
			string[] oppRobotInfoList = new string[3];
			
			for(int i = 0; i < oppRobotInfoList.Length; ++i)
			{
				if (i < TagProgressionController.Instance.m_objCurrentOpponentRobotInfoList.Count)
				{
					if (TagProgressionController.Instance.m_objCurrentOpponentRobotInfoList[i].IsCustomRobot) 
					{
						oppRobotInfoList[i] =  TagProgressionController.Instance.m_objCurrentOpponentRobotInfoList[i].CustomRobotData.CustomRobotDisplayName.ToLower() + "." + TagProgressionController.Instance.m_objCurrentOpponentRobotInfoList[i].MyAPS.Rank;
					} 
					else 
					{
						oppRobotInfoList[i] =  TagProgressionController.Instance.m_objCurrentOpponentRobotInfoList[i].RobotName + "." + TagProgressionController.Instance.m_objCurrentOpponentRobotInfoList[i].MyAPS.Rank;
					}
				}
			}
			
			
			// Each of the three player boost slots that is not INVALID is reported as its buff
			// name followed by _Equipped.
			string[] boostInfoList = new string[3];
			
			for (int i = 0; i < oppRobotInfoList.Length; ++i)
			{
				if (SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[i] != eTappableBuff.INVALID)
				{
					boostInfoList[i] = SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[i].ToString() + "_Equipped";
				}
			}

			Globals.SendRGA("Tag_Team_Fight_Start", TagProgressionController.Instance.SelectedLadderType.ToString().ToLower() +  ".Fight_" +m_currFightInfo.m_iFightNo, Globals.TagFightID_RGA + ".Tag_Info", tagRobotInfoList[0], tagRobotInfoList[1], tagRobotInfoList[2], tagRobotInfoList[3], tagRobotInfoList[4], tagRobotInfoList[5],
			                tagRobotInfoList[6], tagRobotInfoList[7], tagRobotInfoList[8], "", "", "");
			

			// The player rating here is the plain sum of the first three ranks. It is reported
			// together with the recommended rating from UpdateReqRating as player.recommended.
			int iCurrRating = 0;
			for(int i= 0; i < 3 && i < TagProgressionController.Instance.m_lstRosterRobots.Count ; ++i)
			{
				iCurrRating += TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank;
			}

			Debug.LogError(">>>>>>>>>>>>>>>>> iCurrRating : " + iCurrRating);
			Globals.SendRGA("Tag_Team_Fight_Start", TagProgressionController.Instance.SelectedLadderType.ToString().ToLower() +  ".Fight_" +m_currFightInfo.m_iFightNo, Globals.TagFightID_RGA + ".Other_Info", oppRobotInfoList[0], oppRobotInfoList[1], oppRobotInfoList[2], boostInfoList[0], boostInfoList[1], boostInfoList[2],
			                (m_currFightInfo.m_iDifficulty < 0) ? (iCurrRating.ToString() + "." +m_currFightInfo.m_iRecommendedRating) :  (iCurrRating.ToString() + "." +m_currFightInfo.m_iRecommendedRating),
			                (Globals.eSelTagDifficulty != eTagReplaybilityDifficulty.NONE) ? Globals.eSelTagDifficulty.ToString() : "", "", "", "", "");
		}

		// The fight's arena name becomes the next level, and the versus screen flag is set before
		// the Loading scene loads.
		Globals.NextLeveltoLoad = m_currFightInfo.m_sArenaName;
		Globals.gShowVersusScreen = true;
		Globals.UploadProgressionData();
		Globals.eCurrLoadingType = eLoadingType.LOADING7;
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Reads the slot number after the underscore in the button name, so buff_2 gives slot 2. It
	/// passes the slot to the controller and opens the tappable buff popup; analytics number slots
	/// from 1.
	/// </summary>
	void CallbackPlayerBuffBtnPressed(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		
		string[] parName = obj.name.Split('_');
		int iSlotIndx = System.Convert.ToInt32 (parName[1].Trim());
		
		m_objTagControllerHandle.SetTappableBoostSlot(iSlotIndx);
		m_objTagControllerHandle.ShowCustomPopUp(ePopupType.TAPPABLE_BUFF);

		if(Globals.gRGAEnable)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower());
			sb.Append(";");
			sb.Append(TagProgressionController.Instance.ladderProgress.ToString());
			sb.Append(";");
			sb.Append("Boost_" + (iSlotIndx+1));
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_PreFight_Screen_Explore", sb.ToString(), "", "", "");
		}
	}
    #endregion

    #region Progress Bar & Parallel Screen Update
	/// <summary>
	/// Creates new lists and fills them in roster order. Front cards supply a bar, an alpha tween
	/// and a regen effect, while bench robots supply only their bar, taken from bench item i - 3.
	/// The bench list must already be built, so this runs after CreateBenchRobotList.
	/// </summary>
	private void GetProgressBarHandle()
	{
		progressBarButtons = new List<UIButton> ();
		progressBarTween = new List<TweenAlpha> (); 
		regen_effect = new List<GameObject> ();

		for (int i = 0; i < TagProgressionController.Instance.m_lstRosterRobots.Count; ++i)
		{
			if (i < Mathf.Min (3, TagProgressionController.Instance.m_lstRosterRobots.Count)) 
			{
				Transform transRobotCard = Utility.FindTransform (m_transPlayerCardSection, "robotcard_" + i);
				progressBarButtons.Add (Utility.FindTransform (transRobotCard, "health_fill").GetComponent<UIButton> ());
				progressBarTween.Add (Utility.FindTransform (transRobotCard, "health_fill").GetComponent<TweenAlpha> ());
				regen_effect.Add (Utility.FindTransform (transRobotCard, "regen_effect").gameObject);
			} 
			else 
			{
				progressBarButtons.Add (Utility.FindTransform (m_listRosterRobots.GetItem (i - 3).transform, "health_fill").GetComponent<UIButton> ());
			}
		}
	}

	/// <summary>
	/// While the paid-health popup is closed, asks the controller to update roster health and
	/// redraws every bar below full scale. A front bar that is filling starts its alpha tween and
	/// regen effect; when it reaches full, the tween stops at alpha 1 and a sound plays. The second
	/// part sets the paid-health button every frame.
	/// </summary>
	void LateUpdate() 
	{
		if(Globals.bIsPaidHealthPopUpActive == false)
		{
			TagProgressionController.Instance.UpdatedRosterRobotHealth ();          
			if(progressBarButtons != null && progressBarButtons.Count > 0)
			{
				for(int i = 0; i < progressBarButtons.Count; ++i)
				{
					// Bench bars, index 3 and up, have no tween entry, so only their scale and
					// label change here.
					if(progressBarButtons[i].transform.localScale.x < 1f)
					{
						float fPer = TagProgressionController.Instance.m_lstRosterRobots[i].health / TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor;
						progressBarButtons[i].transform.localScale = new Vector3(fPer, 1f, 1f);
						progressBarButtons[i].Text = ((int)(fPer*100)).ToString();
						
						if(i < progressBarTween.Count && progressBarTween[i].enabled == false)
						{
							// Start alpha tween 
							progressBarTween[i].enabled = true;
							regen_effect[i].SetActive(true);
						}
					}
					else if(i < progressBarTween.Count && progressBarTween[i].enabled == true)
					{
						progressBarTween[i].value = 1;
						progressBarTween[i].enabled = false;
						regen_effect[i].SetActive(false);
						
						BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
					}
				}
			}
		}
		
		float[] fPercentageArr = new float[TagProgressionController.Instance.m_lstRosterRobots.Count];
		for (int i = 0; i < TagProgressionController.Instance.m_lstRosterRobots.Count; ++i)
		{
			fPercentageArr[i] = TagProgressionController.Instance.m_lstRosterRobots[i].health / TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor;
		}
		
		// Robots are checked in roster order: full robots hide the button, and the first damaged
		// robot applies the rule below and stops the loop. The rule shows the button off
		// TAG_LADDER_1, on fights that are neither checkpoint nor milestone, once the roster holds
		// at least m_iRefillUnlockRobotCnt robots. An empty roster leaves the button as it was.
		for (int i = 0; i < fPercentageArr.Length; i++)
		{
			if (fPercentageArr[i] < 1.0f)
			{
				m_openPaidHealth.gameObject.SetActive(TagProgressionController.Instance.SelectedLadderType != eTagLadderType.TAG_LADDER_1 && TagLadderInfo.Instance.GetLadderFightInfo (TagProgressionController.Instance.ladderProgress).m_eCheckPointType == eCheckPointType.NONE && !(TagProgressionController.Instance.m_lstRosterRobots.Count < TagProgressionController.Instance.m_iRefillUnlockRobotCnt));
				break;
			}
			else
			{
				m_openPaidHealth.gameObject.SetActive(false);
			}
		}
		
	}

	/// <summary>
	/// The player rating sums the first three robots' ranks, each scaled by health over armor and
	/// truncated; custom robots use their HPS rank. The opponent rating is a plain sum. Their ratio
	/// maps to a pointer fraction, with 0.5, or 90 degrees, for equal ratings.
	/// </summary>
	private void CalculatePointerValue()
	{
		int iPlayerRating = 0;
		int iOppRating = 0;
		for(int i = 0; i < TagProgressionController.Instance.m_lstRosterRobots.Count; ++i)
		{
			if(i < Mathf.Min(3 , TagProgressionController.Instance.m_lstRosterRobots.Count))
			{
				if(TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.IsCustomRobot)
				{
					float fPer = TagProgressionController.Instance.m_lstRosterRobots[i].health / TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor;
					iPlayerRating += (int) (TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.CustomRobotData.CustomRobotHPS.Rank * fPer);
				}
				else
				{
					float fPer = TagProgressionController.Instance.m_lstRosterRobots[i].health / TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor;
					iPlayerRating += (int) (TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank * fPer);
				}
			}
			else break;
		}
		
		for(int i = 0; i < m_currFightInfo.m_lstOppRobots.Count; ++i)
		{
			iOppRating += m_currFightInfo.m_lstOppRobots[i].m_objAPS.Rank;
		}
		
		float val;
		// Player ahead: 1200 against 1000 gives 0.2, then 0.5 - 0.1 = 0.4, which is 72 degrees.
		// The value never goes below 0.07.
		if (iPlayerRating > iOppRating)
		{
			val = (float)(iPlayerRating - iOppRating) / iOppRating;
			val = 0.5f - val / 2;
			if (val < 0.07f)
			{
				val = 0.07f;
			}
		}
		else if (iPlayerRating < iOppRating)
		{
			// Player behind: 800 against 1000 gives 0.25, then 0.625, which is 112.5 degrees. The
			// value is capped at 0.95.
			val = (float)(iOppRating - iPlayerRating) / iPlayerRating;
			val = 0.5f + val / 2;
			if (val > 0.95f)
			{
				val = 0.95f;
			}
		}
		else // equal
		{
			val = 0.5f;
		}
		
		m_pointerValue = val * 180;
	}
	
    /// <summary>
    /// The first call after UpdateScreen animates from the end of the initial sweep to the computed
    /// angle. Any later call turns on per-frame updates in Update instead.
    /// </summary>
    public void RotatePointer()
    {
        if(m_bShowPointerAnimation)
        {
			m_PointerRotationTween.enabled = true;
			m_bShowPointerAnimation = false;
			m_PointerRotationTween.ResetToBeginning();
			m_PointerRotationTween.from = new Vector3(0f,0f,-180f);
			m_PointerRotationTween.to = new Vector3(0f,0f,-m_pointerValue);
			m_PointerRotationTween.PlayForward();
        }
        else
            m_bPointerUpdateStart = true;
    }
	
    /// <summary>
    /// Once enabled, the pointer value is recomputed from live health every frame, and the tween
    /// restarts toward it.
    /// </summary>
    private void Update() 
    {
        if(m_bPointerUpdateStart)
        {
            CalculatePointerValue();
            UpdatePointer();
        }
    }
    /// <summary>
    /// Starts from the previous target angle rather than the current rotation, so a restart in the
    /// middle of a tween snaps to the old target first.
    /// </summary>
    public void UpdatePointer()
	{
		//Then move it to current pointer value
		m_PointerRotationTween.enabled = true;
		m_bShowPointerAnimation = false;
		m_PointerRotationTween.ResetToBeginning();
		m_PointerRotationTween.from = new Vector3(0f,0f, m_PointerRotationTween.to.z);
		m_PointerRotationTween.to = new Vector3(0f,0f,-m_pointerValue);
		m_PointerRotationTween.PlayForward();
	}
	
	#endregion
	#region Record Button

	/// <summary>
	/// Shows the record state indicator and sets the flag; ShowScreen hides the recording button
	/// and clears the flag on every entry.
	/// </summary>
	void CallbackRecordingBtnClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		m_btnRecordState.gameObject.SetActive(true);
		m_bIsRecordingEnabled = true;
	}

	#endregion

	// Show the Equlize popup if the roster has enough robots and any of the first three opponents outranks the matching roster robot
	private bool CanShowEquilizePopup()
	{
		// The three index checks below need at least three robots on each side, as well as the
		// unlock count.
		if(TagProgressionController.Instance.m_lstRosterRobots.Count >= TagProgressionController.Instance.m_iEqualizeUnlockRobotCnt
		   && TagProgressionController.Instance.m_lstRosterRobots.Count > 2
		   && m_currFightInfo.m_lstOppRobots.Count > 2)
		{
			for(int i=0; i<3; ++i)
			{
				if(m_currFightInfo.m_lstOppRobots[i].m_objAPS.Rank > TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Needs at least three robots on each side and more than one empty player boost slot. It then
	/// rolls Random.Range(0, 100), which gives 0 to 99, so a probability of 30 passes on 31 of the
	/// 100 values.
	/// </summary>
	private bool CanShowEquipBoostPopup()
	{
		int iAvailBoostSlotCnt = 0;
		if(TagProgressionController.Instance.m_lstRosterRobots.Count > 2
		   && m_currFightInfo.m_lstOppRobots.Count > 2)
		{
			for(int i=0; i<SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts.Length; ++i)
			{
				if(SecureData.UserData.Instance.m_BoostSystem.m_PlayerBoosts[i] == eTappableBuff.INVALID)
					++iAvailBoostSlotCnt;
			}
		}

		if(iAvailBoostSlotCnt > 1)
			return Random.Range(0, 100) <= m_currFightInfo.boostPopupProbability;

		return false;
	}
}
