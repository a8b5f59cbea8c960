/*
 * Drives the tag-mode ladder map screen: it lays out one node per ladder fight, plus an optional
 * reward marker beside it, along a horizontally panned strip. It also fills a bench list with the
 * current roster robots, and routes taps to the prefight, upgrade, edit or roster screens. Start
 * resolves every scene reference once, then InitScreen sizes the pan camera. ShowScreen rebuilds
 * or refreshes the map, rebuilds the bench and applies tutorial, reward and replay popups. Most
 * handlers reset the run through the shared TagProgressionController singleton, which resets
 * ladderProgress to currentCheckPoint, clears pending reward boxes and restores roster health,
 * before leaving the screen.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Screen instance owned by the tag UI controller, which calls ShowScreen, HideScreen and
/// HandleBackKey through IScreen; popups come from the PopupMessageScreen base, and the anchor
/// transforms (m_LB, m_RT, m_CM and so on) also come from it.
/// </summary>
public class TagMapScreen : PopupMessageScreen, IScreen
{
#region PRIVATE_MEMBERS

	/// <summary>
	/// Ladder type the current node objects were built for, or -1 when none are. CreateMap compares
	/// against it to choose between a full rebuild and a cheap refresh, so resetting it to -1
	/// forces the next ShowScreen to rebuild.
	/// </summary>
	private int createdladder = -1;
	/// <summary>
	/// Fight index from the last tapped map node; kept between MapButtonClicked and the difficulty
	/// popup callback, which applies it once a difficulty is picked.
	/// </summary>
	private int iSelReplayFight = -1;
	/// <summary>
	/// Horizontal step between two neighbouring plain nodes in map units.
	/// </summary>
	private float DISTANCE_BETWEEN_NODE = 4f;
	/// <summary>
	/// Shorter horizontal step used on either side of a checkpoint node, because that node is
	/// raised by checkPoint_Y and the connector runs diagonally.
	/// </summary>
	private float CHECKPOINT_DISTANCE = 3.04f;
	/// <summary>
	/// X of the first node; the default is replaced in InitScreen by -(width/2 - Margin), so the
	/// first node sits Margin units inside the left screen edge.
	/// </summary>
	private float startPoint = -12f;
	/// <summary>
	/// Vertical offset given to checkpoint nodes; plain nodes stay at y = 0.
	/// </summary>
	private float checkPoint_Y = 3.05f;
	/// <summary>
	/// Gap kept between the screen edge and the first or last node when the map and camera limits
	/// are laid out.
	/// </summary>
	private float Margin = 3f;
	/// <summary>
	/// Static, so the index and sub-index survive across instances and across calls where
	/// ShowScreen is passed 0.
	/// </summary>
	private static int m_iIndex;
	private static int m_iSubIndex;
	private Transform MapNodes;
	private Transform MapScroller;
	private GameObject normalNodeTemplate;
	private GameObject checkpointNodeTemplate;
	private GameObject milestoneNodeTemplate;
	private GameObject rewardTemplate;
	/// <summary>
	/// Every instantiated map object: fight nodes named by their index ("5"), and reward markers
	/// named "&lt;index&gt;_reward". UpdateMap parses these names back into fight indices, so the
	/// naming must stay in that form.
	/// </summary>
	private List<GameObject> nodeGO = new List<GameObject>();
	private TagFightInfo m_currFightInfo = null;
	private UIButton m_objupgradebtn = null;
	private UIButton m_objeditbtn = null;
	private UIScrollList m_listRosterRobots = null;
	private TagUIController m_objTagControllerHandle = null;
	/// <summary>
	/// Defaults are replaced in InitScreen by the distance between the left and right middle
	/// anchors and between the top and bottom centre anchors.
	/// </summary>
	private float width = 30;
	private float height = 20;
	/// <summary>
	/// Health bar buttons of the bench cards, in the same order as the roster list, so entry i
	/// matches m_lstRosterRobots[i] in LateUpdate. Null while the screen is hidden.
	/// </summary>
	private List<UIButton> progressBarButtons = null;
	/// <summary>
	/// Node of fight 0; the info view pans the camera to it.
	/// </summary>
	private GameObject firstNode = null;
	/// <summary>
	/// Node of the fight at ladderProgress when the map was built; the camera returns to it on show
	/// and when the info view closes.
	/// </summary>
	private GameObject selctedGO = null;
	private UIButton m_milestone_reward_box;
	private SpriteText fight_no_text;
	private SpriteText reward_count_txt;
	private SpriteText m_ReqRatingTxt;
	private Camera panCamera;
	/// <summary>
	/// Name of the bench card picked in the roster list; the first card is picked by default.
	/// Upgrade and edit use it to decide which robot to open.
	/// </summary>
	private string selectedRobot;
	//BTN
	private UIStateToggleBtn m_btnInfo;
	/// <summary>
	/// Tween that pulses the info button the first time the map tutorial is shown; stopped and
	/// reset to unit scale when the info view is closed.
	/// </summary>
	private TweenScale m_btnInfo_scale;

#endregion PRIVATE_MEMBERS

	/// <summary>
	/// Handlers must be resolved before InitScreen, because InitScreen reads the anchors and the
	/// pan camera controller that GetAllHandler relies on.
	/// </summary>
	protected override void Start ()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
	}

	/// <summary>
	/// Resolves every child reference by name and hooks the button delegates; any renamed child in
	/// the prefab makes the matching Find or GetComponent fail here.
	/// </summary>
	public void GetAllHandler()
	{
		// The controller is found by scene object name only once and reused afterwards.
		if(m_objTagControllerHandle == null)
		{	
			m_objTagControllerHandle =  GameObject.Find("TagUIController").GetComponent<TagUIController>();
		}

		// The list and node templates are resolved on every call, so calling this again simply
		// re-binds the same objects.
		m_listRosterRobots = Utility.FindTransform(m_CB, "roster_robot_list").GetComponent<UIScrollList>();
		
		MapNodes               = Utility.FindTransform(this.transform, "MapNodes");
		MapScroller            = Utility.FindTransform(MapNodes, "MapScroller");
		normalNodeTemplate     = Utility.FindTransform(MapScroller, "normalNodeTemplate").gameObject;
		
		checkpointNodeTemplate = Utility.FindTransform(MapScroller, "checkpointNodeTemplate").gameObject;
		milestoneNodeTemplate  = Utility.FindTransform(MapScroller, "milestoneNodeTemplate").gameObject;
		rewardTemplate		   = Utility.FindTransform(MapScroller, "rewardTemplate").gameObject;
		m_milestone_reward_box =Utility.FindTransform(m_RT, "milestone_reward_box").GetComponent<UIButton>();

		m_objupgradebtn = m_LB.Find("upgrade_btn").GetComponent<UIButton>();
		m_objeditbtn    = m_LB.Find("edit_btn").GetComponent<UIButton>();

		m_objupgradebtn.SetValueChangedDelegate(UpgradeEditpBtnPress);
		m_objeditbtn.SetValueChangedDelegate(UpgradeEditpBtnPress);
		m_milestone_reward_box.SetValueChangedDelegate(CallbackRewardBoxBtnClicked);

		// The templates stay hidden and are only used as sources for Utility.CopyGameobject in
		// CreateMap.
		normalNodeTemplate.SetActive(false);
		checkpointNodeTemplate.SetActive(false);
		milestoneNodeTemplate.SetActive(false);
		rewardTemplate.SetActive(false);

		fight_no_text = m_LT.Find("checkpoint_bg/fight_no_text").GetComponent<SpriteText>();
		reward_count_txt = Utility.FindTransform(m_RT, "count_txt").GetComponent<SpriteText>();
		m_ReqRatingTxt =  Utility.FindTransform(m_CM, "required_rating_txt").GetComponent<SpriteText>();
		// Camera of the pan controller; cached here alongside the other references.
		panCamera =  m_objTagControllerHandle.m_objPanCamController.gameObject.GetComponent<Camera>();

		m_btnInfo = Utility.FindTransform(m_RB, "Info_button").GetComponent<UIStateToggleBtn>();
		UIButton infoBtn = Utility.FindTransform(m_CM, "info_section").GetComponent<UIButton>();
		infoBtn.SetValueChangedDelegate(CallbackInfoBtnClicked);
		m_btnInfo_scale = Utility.FindTransform(m_RB, "Info_button").GetComponent<TweenScale>();
	}

	/// <summary>
	/// Clears the required rating line; nothing is written into it afterwards.
	/// </summary>
	private void UpdateReqRating()
	{
		m_ReqRatingTxt.Text = string.Empty;
	}

	/// <summary>
	/// Shared handler for the upgrade and edit buttons, told apart by object name. When the player
	/// stands on a checkpoint or milestone, leaving costs no progress, so it navigates at once.
	/// Mid-run it first asks for confirmation, because confirming resets the run.
	/// </summary>
	private void UpgradeEditpBtnPress(IUIObject obj)
	{
        TagFightInfo checkPoint = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);
        // Checkpoint and milestone fights skip the warning popup entirely.
        if (checkPoint.m_eCheckPointType != eCheckPointType.NONE)
        {
            NavigateToEditOrUpgradeScreen(obj.name);
            return;
        }

        // The popup takes over input, so swiping is turned off until the yes or no callback turns
        // it back on.
        switch (obj.name)
        {
            case "upgrade_btn":
                {
                    m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = false;
                    ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("upgrade_ladder_text"), null, UpgradeWarning);
                    // The analytics event string is "<ladder type lowercased>;Fight_<fight
                    // no>;<action>", for example "tag_ladder_1;Fight_4;Upgrade" when the enum name
                    // is TAG_LADDER_1.
                    if (Globals.gRGAEnable == true)
                    {
                        StringBuilder sbCustomString = new StringBuilder();
                        sbCustomString.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower());
                        sbCustomString.Append(";");
                        sbCustomString.Append("Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo);
                        sbCustomString.Append(";");
                        sbCustomString.Append("Upgrade");
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_Fight_Explore", sbCustomString.ToString(), string.Empty, string.Empty, string.Empty);
                    }
                    break;
                }
            case "edit_btn":
                {
                    m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = false;
                    ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("edit_map_text"), null, EditWarning);
                    if (Globals.gRGAEnable == true)
                    {
                        StringBuilder sbCustomString = new StringBuilder();
                        sbCustomString.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower());
                        sbCustomString.Append(";");
                        sbCustomString.Append("Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo);
                        sbCustomString.Append(";");
                        sbCustomString.Append("Edit_Team");
                        RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_Fight_Explore", sbCustomString.ToString(), string.Empty, string.Empty, string.Empty);
                    }

                    break;
                }
        }
    }

	/// <summary>
	/// Answer to the upgrade warning. Swiping is restored and the popup closed before branching,
	/// whatever the answer.
	/// </summary>
	private void UpgradeWarning(IUIObject obj)
	{
	    m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = true;
	    ClosePopUpMessage();
	    // Only "yes_button" changes state; the other buttons just play a sound.
	    switch (obj.name)
	    {
	        case "yes_button":
		            // The run restarts from the last checkpoint: roster pointer back to the first
		            // robot, progress rewound, robot health restored and unclaimed reward boxes
		            // dropped.
		            TagProgressionController.Instance.rosterPtr = 0;
					TagProgressionController.Instance.ladderProgress = TagProgressionController.Instance.currentCheckPoint;
					TagProgressionController.Instance.ResetRosterRobotstHelth();
		            // The node states depend on ladderProgress, so the map must be rebuilt on the
		            // next show.
		            createdladder = -1;
					RewardSystem.Instance.m_PlayerRewardBoxes.Clear();
		            BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
		            NavigateToEditOrUpgradeScreen("upgrade_btn");
		        break;
	        case "no_button":
		            BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
		            ClosePopUpMessage();
		        break;
	        case "popup_close_btn":
		            BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		            ClosePopUpMessage();
		        break;
	        default:
		        break;
	    }
	}

	/// <summary>
	/// Same flow as UpgradeWarning but ends in the edit screens; both branches reset progress
	/// identically.
	/// </summary>
	private void EditWarning(IUIObject obj)
	{
	    m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = true;
	    ClosePopUpMessage();
	    switch (obj.name)
	    {
		    case "yes_button":
			    TagProgressionController.Instance.rosterPtr = 0;
					TagProgressionController.Instance.ladderProgress = TagProgressionController.Instance.currentCheckPoint;
					TagProgressionController.Instance.ResetRosterRobotstHelth();
			    createdladder = -1;
				RewardSystem.Instance.m_PlayerRewardBoxes.Clear();
			    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
			    NavigateToEditOrUpgradeScreen("edit_btn");
			    break;
		    case "no_button":
			    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
			    ClosePopUpMessage();
			    break;
		    case "popup_close_btn":
			    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
			    ClosePopUpMessage();
			    break;
		    default:
			    break;
	    }
	}

	/// <summary>
	/// Leaves the tag scene for the upgrade or edit screens. It stores the chosen robot as the
	/// player's robot, pushes this screen as the return target and loads the menu scene through the
	/// loading scene.
	/// </summary>
	private void NavigateToEditOrUpgradeScreen(string screenName)
	{
	    // A custom robot preview still alive from an earlier screen is destroyed and its data
	    // cleared, so the next screen starts without it.
	    if (MainController.m_objCustomRobot != null)
	    {
	        MainController.m_objCustomRobot.DestroyRobot();
	        MainController.m_objCustomRobot = null;
	        MainController.m_objCustomRobotData = null;
	        MainController.m_objTempCustomRobotData = null;
	    }

	    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
	    switch(screenName)
		{
			case "upgrade_btn":
				if(Debug.isDebugBuild)
				    Debug.Log("upgrade_btn Pressed " + selectedRobot);

				// Bench card names of custom robots contain "custom", and the fourth '_' separated
				// part is read as the custom robot slot. For example, a name whose parts are [a,
				// b, c, "2"] gives slot 2, which is then looked up for the stored robot name.
				if(selectedRobot.Contains("custom"))
				{
					// Convert.ToInt32 throws if that part is not numeric, and indexing throws if
					// the name has fewer than four parts.
					string[] customRobotData = selectedRobot.Split('_');
					int  customRobotSlot = Convert.ToInt32(customRobotData[3]);
					string customRobotKey = CustomRobotHandler.Instance.GetCustomRobotInfo(customRobotSlot).CustomRobotName;
					SecureData.UserData.Instance.PlayerRobotName = customRobotKey;
					Globals.LastEquippedCustomRobot = customRobotKey;
				}
				else
				{
					SecureData.UserData.Instance.PlayerRobotName = selectedRobot;
					LegendRobotSelectionScreen.LastEquippedLegendRobot = selectedRobot;
				}
				
				// The pushed entry brings the player back to TagMapScreen in TagTeamScene after
				// the upgrade screen.
				Globals.PushScreen("upgrade_internal_parts_new", "TagMapScreen", null, "TagTeamScene", 0,5);
				FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
				Globals.eCurrLoadingType = eLoadingType.LOADING7;
				Globals.LastScreenInfo.CurrentScreen = "upgrade_internal_parts_new";
				Globals.LastScreenInfo.Contoller = 0;
				Globals.UploadProgressionData();
				Globals.NextLeveltoLoad = "Menu3Dscene";
				// Progression is uploaded before the scene change; LoadLevel replaces the current
				// scene, so nothing after this call is expected to run on this screen.
				Application.LoadLevel("Loading");
			break;
			case "edit_btn":
				if(Debug.isDebugBuild)
				    Debug.Log("edit_btn Pressed " + selectedRobot);

				// The custom robot edit goes to the parts selection screen, while a legend robot
				// goes to the paint shop. The choice is written to LastScreenInfo.CurrentScreen
				// and reused by PushScreen below.
				if(selectedRobot.Contains("custom"))
				{
					string[] customRobotData = selectedRobot.Split('_');
					int  customRobotSlot = Convert.ToInt32(customRobotData[3]);
					string customRobotKey = CustomRobotHandler.Instance.GetCustomRobotInfo(customRobotSlot).CustomRobotName;
					SecureData.UserData.Instance.PlayerRobotName = customRobotKey;
					MainController.m_objCustomRobotData = SecureData.UserData.Instance.SelectedRobot.CustomRobotData;
					Globals.LastEquippedCustomRobot = customRobotKey;
					// The target screen is recorded here because the shared PushScreen call reads
					// it back from LastScreenInfo.
					Globals.LastScreenInfo.CurrentScreen = "NewPartsSelectionScreen";
				}
				else
				{
					SecureData.UserData.Instance.PlayerRobotName = selectedRobot;
					LegendRobotSelectionScreen.LastEquippedLegendRobot = selectedRobot;
					Globals.LastScreenInfo.CurrentScreen = "paint_shop_screen";
				}

				// The pushed screen name is whichever of the two targets was set above.
				Globals.PushScreen(Globals.LastScreenInfo.CurrentScreen, "TagMapScreen", null, "TagTeamScene", 0,5);
				FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
				Globals.eCurrLoadingType = eLoadingType.LOADING8;
				Globals.LastScreenInfo.Contoller = 0;
				Globals.UploadProgressionData();
				Globals.NextLeveltoLoad = "Menu3Dscene";
				Application.LoadLevel("Loading");
			break;
		}
	}

	/// <summary>
	/// Handles both the info toggle button and a tap on the centre info panel. Tapping the panel
	/// closes the info view and forces the toggle to state 1. The toggle itself either opens the
	/// info view at the start of the map or closes it and returns to the selected fight.
	/// </summary>
	private void CallbackInfoBtnClicked(IUIObject obj)
	{
		// The info panel is a plain UIButton, not a toggle, so it is matched by name before the
		// cast below.
		if(obj.name == "info_section")
		{
		    SetInfoSection(false);
			m_btnInfo.SetToggleState(1, true);
		}
		else
		{
		    // The cast holds only for the toggle, which is the only other object wired to this
		    // callback.
		    UIStateToggleBtn button = (UIStateToggleBtn)obj;
		    if (button.GetToggleState() == (int)eMAP_TOGGLE.INFO)
		    {
		        // The pan position is the negative of the node x, so the camera brings the first
		        // node into view.
		        m_objTagControllerHandle.m_objPanCamController.MoveCamTo(-firstNode.transform.localPosition.x);
		        SetInfoSection(true);

		        if (Globals.gRGAEnable == true)
		        {
		            StringBuilder sbCustomString = new StringBuilder();
		            sbCustomString.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower());
		            sbCustomString.Append(";");
		            sbCustomString.Append("Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo);
		            sbCustomString.Append(";");
		            sbCustomString.Append("Info_Button");
		            RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_Fight_Explore", sbCustomString.ToString(), string.Empty, string.Empty, string.Empty);
		        }
		    }
		    else
		    {
		        // Requires selctedGO, which CreateMap sets only when ladderProgress lies within
		        // the ladder's fights.
		        m_objTagControllerHandle.m_objPanCamController.MoveCamTo(-selctedGO.transform.localPosition.x);
		        SetInfoSection(false);
				m_btnInfo_scale.transform.localScale = Vector3.one;
				m_btnInfo_scale.enabled = false;
		    }
		}
	}

	/// <summary>
	/// Opens the inventory rewards popup when reward boxes are pending, otherwise shows an OK
	/// notice. Swiping is turned off either way and comes back through CallBackOkBtn or the rewards
	/// popup.
	/// </summary>
	private void CallbackRewardBoxBtnClicked(IUIObject obj)
	{
		m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = false;

		// RewardSystem.m_PlayerRewardBoxes holds the unclaimed boxes of the current run; several
		// actions on this screen clear it when the run is reset.
		if (RewardSystem.Instance.m_PlayerRewardBoxes.Count > 0)
		{
			m_objTagControllerHandle.SetRewardPopUpType((int)eTPU_Type.ONLY_INVENTORY, false);
			m_objTagControllerHandle.ShowCustomPopUp(ePopupType.TAG_REWARDS_POPUP);
		}
		else
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("reward_chest_popup_collected_header_text"), BaseScreen.GetValueText("reward_chest_popup_collected_4_text"), null, CallBackOkBtn);
		}

		if (Globals.gRGAEnable == true)
		{
			StringBuilder strBuilder = new StringBuilder();
			strBuilder.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower());
			strBuilder.Append(";");
			strBuilder.Append("Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo);
			strBuilder.Append(";");
			strBuilder.Append("Reward_Chest");
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_Fight_Explore", strBuilder.ToString(), string.Empty, string.Empty, string.Empty);
		}
	}

	private void CallBackOkBtn(IUIObject obj)
	{
	    m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = true;
        ClosePopUpMessage();
	}

	/// <summary>
	/// Shows or hides the info overlays in the bottom, middle and right anchors together.
	/// </summary>
	private void SetInfoSection(bool val)
	{
		Transform btm_section =  m_CB.Find("info_section");
		Transform mid_section =  m_CM.Find("info_section");
		Transform right_section =  m_RT.Find("info_section");
		Transform left_section =  m_LM.Find("info_section");
		btm_section.gameObject.SetActive(val);     
		mid_section.gameObject.SetActive(val); 
		right_section.gameObject.SetActive(val);
		// The left info section is always hidden, whatever val is.
		left_section.gameObject.SetActive(false);
		// Swiping is disabled while the info view is up, so the camera stays where the info view
		// put it.
		m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = !val;
	}

	/// <summary>
	/// Sizes the map from the anchor positions and sets the pan camera bounds. For example, anchors
	/// 30 units apart horizontally and 20 vertically give startPoint = -(15 - 3) = -12 and camera
	/// bounds x -15..15, y -12..7.5.
	/// </summary>
	public void InitScreen()
	{
	    // Anchor spread is measured each time, so the layout follows the current screen aspect.
	    width = m_RM.localPosition.x - m_LM.localPosition.x;
	    height = m_CT.localPosition.y- m_CB.localPosition.y;
	    // startPoint must be set before CreateMap runs, because CreateMap places fight 0 there.
	    startPoint = -(width /2 - Margin);
	    if(Debug.isDebugBuild)
	        Debug.Log( width+ " X " +height);
	    // The vertical bounds are shifted downward by 2 and 2.5 units respectively.
	    m_objTagControllerHandle.m_objPanCamController.InitPanCamera(Vector3.zero, -width/2, -height/2 -2, width/2, height/2 -2.5f);
	    // The pan camera stays off until ShowScreen turns it on.
	    m_objTagControllerHandle.m_objPanCamController.gameObject.SetActive(false);
		m_btnInfo.SetValueChangedDelegate(CallbackInfoBtnClicked);
	    if(Debug.isDebugBuild)
	        Debug.Log("here..............");
	}

	/// <summary>
	/// Drops the health bar list so LateUpdate stops refreshing bars, then turns off both the pan
	/// camera and the screen.
	/// </summary>
	public void HideScreen()
	{
	    if(progressBarButtons != null)
	        progressBarButtons.Clear();
	    progressBarButtons = null;
	    m_objTagControllerHandle.m_objPanCamController.gameObject.SetActive(false);
	    this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds or refreshes the map, and must run before the camera move because that move uses
	/// selctedGO. It then refreshes roster data at checkpoints, rebuilds the bench and plays any
	/// pending reward, so the order below matters.
	/// </summary>
	public void ShowScreen(int index, int subIndex)
	{
		// 0 means keep the previous value, so callers can reopen the screen without knowing the
		// indices.
		if(index != 0)	m_iIndex = index;
		if(subIndex != 0)	m_iSubIndex = subIndex;
		
		this.gameObject.SetActive(true);
	    
		if (Globals.IsIPhoneX)
			transform.localScale = new Vector3(Globals.fIPhoneXScaleFactor, Globals.fIPhoneXScaleFactor, 1f);
	    
	    m_objTagControllerHandle.m_objPanCamController.gameObject.SetActive(true);
		
		// Rebuilds only when the ladder type changed or createdladder was reset, otherwise only
		// the node states are refreshed.
		CreateMap(TagProgressionController.Instance.SelectedLadderType);

		// Fight at the current progress; its checkpoint type decides whether the roster is
		// reloaded and rewards are shown below.
		TagFightInfo fightInfo = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);

		// At a checkpoint or milestone the owned robots and roster are reloaded, so changes made
		// on other screens appear.
		if (fightInfo.m_eCheckPointType != eCheckPointType.NONE)
		{
			TagProgressionController.Instance.LoadOwnedRobotData();
			TagProgressionController.Instance.RefreshRoster();
			// Only the third ladder type saves the roster here.
			if(TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3)
			{
				TagProgressionController.Instance.SaveRoster();
			}
		}
		// Also sets selectedRobot to the first roster robot.
		CreateBenchRobotList();
		// Centres the camera on the fight at the current progress.
		m_objTagControllerHandle.m_objPanCamController.MoveCamTo(-selctedGO.transform.localPosition.x);
		Achievement.Instance.Submit_BuildRosterOfSixRobotsAchievement(AchievementCallBACK);
		Achievement.Instance.Submit_BuildRosterOfNineRobotsAchievement(AchievementCallBACK);
		Achievement.Instance.Submit_BronzeDragoAnyPartCollectedThroughtReward(AchievementCallBACK);
		Achievement.Instance.Submit_SilverDragoAnyPartCollectedThroughtReward(AchievementCallBACK);
		Achievement.Instance.Submit_GoldDragoAnyPartCollectedThroughtReward(AchievementCallBACK);
		Achievement.Instance.Submit_PlatinumDragoAnyPartCollectedThroughtReward(AchievementCallBACK);
		Achievement.Instance.Submit_ElementalDragoAnyPartCollectedThroughtReward(AchievementCallBACK);
		UpdateScreen();

		if (fightInfo.m_eCheckPointType != eCheckPointType.NONE)
		{
			if (RewardSystem.Instance.m_PlayerRewardBoxes.Count > 0)
			{
				// Input stays blocked during the 1.5 second box effect; ShowReward unblocks it.
				UIManager.instance.blockInput = true;
				Transform transTemp = Utility.InstantiatePrefab("effects/menu_vfx/box_reward_win"
						, m_milestone_reward_box.transform, Vector3.zero, Vector3.one);
				transTemp.GetChild(0).gameObject.SetActive(true);
				// Invoke finds the method by its name string, so renaming ShowReward silently
				// stops the reward popup and leaves input blocked.
				Invoke("ShowReward", 1.5f);
			}
		}

		// Can open on top of the reward popup, since both run in the same call.
		if (IsTagReplayabilityUnlocked())
		{
			m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = false;
			m_objTagControllerHandle.ShowCustomPopUp(ePopupType.TAG_REPLAYABILITY_UNLOCKED_POPUP);
		}

	    // Upgrade and edit need a picked robot, so both buttons are hidden when the roster is
	    // empty.
	    m_objeditbtn.gameObject.SetActive(TagProgressionController.Instance.m_lstRosterRobots.Count > 0);
	    m_objupgradebtn.gameObject.SetActive(TagProgressionController.Instance.m_lstRosterRobots.Count > 0);
	}

	/// <summary>
	/// True once the global unlock flag is set and the current checkpoint index has reached the
	/// unlock fight number; for example, with unlock fight 10, checkpoint 10 or higher qualifies.
	/// </summary>
	private bool IsTagReplayabilityUnlocked()
	{
		return Globals.IsTagReplayabilityUnlocked
				&& TagProgressionController.Instance.currentCheckPoint >= Globals.iTagReplayabilityUnlockedFightNo;
	}

	/// <summary>
	/// Runs 1.5 seconds after ShowScreen. It hands the pending boxes to the rewards popup, then
	/// clears them so they cannot be granted twice. The counter text is refreshed afterwards and
	/// reads "0".
	/// </summary>
	private void ShowReward()
	{
		UIManager.instance.blockInput = false;
		m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = false;
		m_objTagControllerHandle.GetTagRewardsPopupPtr().ParseRewardBoxes(RewardSystem.Instance.m_PlayerRewardBoxes);
		m_objTagControllerHandle.SetRewardPopUpType((int)eTPU_Type.ONLY_DEPOT, false);
		m_objTagControllerHandle.ShowCustomPopUp(ePopupType.TAG_REWARDS_POPUP);

		// Clearing has to follow ParseRewardBoxes, because the popup receives this same list.
		RewardSystem.Instance.m_PlayerRewardBoxes.Clear();
		reward_count_txt.Text = RewardSystem.Instance.m_PlayerRewardBoxes.Count.ToString();
	}

	/// <summary>
	/// Refreshes the current fight info and the info overlay. The map tutorial opens the info view
	/// automatically only while the stored flag is below SHOW, and the flag is set so it happens
	/// once.
	/// </summary>
	public void UpdateScreen()
	{
	    m_currFightInfo = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);
		UpdateReqRating();

		// Map Screen tutorial
		if (Globals.IsTAGMapInfoShown < (int)eTAG_MAP_INFO.SHOW)
		{
			// Opens the info view and pulses the toggle, so the player sees how to close it.
			SetInfoSection(true);
			m_btnInfo.SetToggleState((int)eMAP_TOGGLE.INFO, true);
			Globals.IsTAGMapInfoShown = (int)eTAG_MAP_INFO.SHOW;
			m_btnInfo_scale.PlayForward();
		}
		else
		{
			SetInfoSection(false);
			// Otherwise the overlay stays hidden and the toggle is set to its back state.
			m_btnInfo.SetToggleState((int)eMAP_TOGGLE.BACK_BTN, false);
		}
	}

    public void ShowPanel (string strPanelName){}
	public void HidePanel (){}
	public string GetBackScreenName (){return "NONE";}
	public int GetIndex (){return m_iIndex;}
	public int GetSubIndex (){return m_iSubIndex;}

	/// <summary>
	/// Back key order: first close the info view if it is open. Then, at a checkpoint, go to the
	/// roster screen with no loss. Anywhere else, ask before abandoning progress.
	/// </summary>
	public void HandleBackKey()
	{
		// Changing the toggle state is expected to raise CallbackInfoBtnClicked, which does the
		// actual closing.
		if (m_btnInfo != null && m_btnInfo.GetToggleState() == (int)eMAP_TOGGLE.INFO)
		{
			m_btnInfo.SetToggleState((int)eMAP_TOGGLE.BACK_BTN, true);
			return;
		}

		// Leaving from a checkpoint loses nothing, so no confirmation is needed.
		if(TagLadderInfo.Instance.IsThisCheckpoint(TagProgressionController.Instance.ladderProgress))
		{
			m_objTagControllerHandle.ShowScreen("TagRosterScreen");
		}
		else
		{
			// Swiping is restored in CallBackProgressLoss for every answer.
			ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, BaseScreen.GetValueText("map_screen_exit_confirm_title") , BaseScreen.GetValueText("map_screen_exit_confirm_description"), CallBackProgressLoss);
			m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = false;
		}
	}

	/// <summary>
	/// Lays out one node per ladder fight from left to right and sets each node's collider,
	/// highlight and connector color from the progress. It records firstNode and selctedGO, and
	/// limits the camera to the last node.
	/// </summary>
	private void CreateMap(eTagLadderType ladderType)
	{
		// Same ladder already built: only states change, so the objects are kept and refreshed in
		// place.
		if(createdladder == (int)ladderType)
		{
			UpdateMap();
			return;
		}
	    
	    // Nodes and reward markers of an earlier ladder are destroyed before the new layout.
	    foreach(GameObject gb in nodeGO)
	    {
	        Destroy(gb);
	    }
	    nodeGO.Clear();

	    // The scroller is reset to the node container's position before the pan controller takes
	    // it over.
	    MapScroller.localPosition = MapNodes.localPosition;
	    m_objTagControllerHandle.m_objPanCamController.SetMap(MapScroller);
	    // Total fight count; the loop below builds exactly this many nodes.
	    int l = TagLadderInfo.Instance.GetTotalFights();
	    // Nodes share the template z, so they render in the template's depth layer.
	    Vector3 tmpPos = new Vector3(startPoint, 0f, normalNodeTemplate.transform.localPosition.z);
	    int selectedFight = TagProgressionController.Instance.ladderProgress ;

		// Fight counter is 1-based, e.g. ladderProgress 4 of 20 fights gives "5" and "20" for the
		// format text.
		fight_no_text.Text = string.Format(BaseScreen.GetValueText("fight_no_text") ,selectedFight + 1 , l);
		reward_count_txt.Text = RewardSystem.Instance.m_PlayerRewardBoxes.Count.ToString();
	    
	    // Layout example with width 30: fight 0 at x -12. Fight 1 at -8, one plain step of 4. If
	    // fight 2 is a checkpoint, it sits 3.04 further at x -4.96 and raised to y 3.05, and fight
	    // 3 follows another 3.04 later at x -1.92.
	    for( int i = 0 ; i < l ; i++ )
	    {
	        GameObject gameObject = null;
	        TagFightInfo checkPoint = TagLadderInfo.Instance.GetLadderFightInfo(i);
	        
	        // Each checkpoint type has its own template; a type not listed leaves gameObject null.
	        switch(checkPoint.m_eCheckPointType)
	        {
	            case eCheckPointType.NONE:
	                gameObject = Utility.CopyGameobject(normalNodeTemplate);
	                break;
	            case eCheckPointType.CHECKPOINT:
	                gameObject = Utility.CopyGameobject(checkpointNodeTemplate);
	                break;
	            case eCheckPointType.MILESTONE:
	                gameObject = Utility.CopyGameobject(milestoneNodeTemplate);
	                break;
	        }

	        // Reward markers added below go into the same list, after their fight node.
	        nodeGO.Add(gameObject);
	        // The name is the fight index; MapButtonClicked and UpdateMap convert it back with
	        // Convert.ToInt32.
	        gameObject.name = string.Empty + i ;
	        // Only the y changes per node; x carries over from the previous step.
	        tmpPos.y =  TagLadderInfo.Instance.IsThisCheckpoint(i) ? checkPoint_Y : 0 ;
	        gameObject.transform.localPosition = tmpPos;
	        
	        UIButton btn = gameObject.GetComponent<UIButton>();
	        btn.SetValueChangedDelegate(MapButtonClicked);

	        // Collider stays enabled only on the selected node, cleared checkpoints and the current checkpoint
	        BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
	        // Example with currentCheckPoint 5: with progress 7, node 7 and checkpoints before 5
	        // are tappable. With progress 3, nodes 3 and 5 both are.
	        boxCollider.enabled = i==selectedFight || (TagLadderInfo.Instance.IsThisCheckpoint(i) && i < TagProgressionController.Instance.currentCheckPoint)
	                              || i == TagProgressionController.Instance.currentCheckPoint && selectedFight < TagProgressionController.Instance.currentCheckPoint;

	        // Green marker on checkpoints already passed.
	        Utility.FindTransform(gameObject.transform, "green_circle").gameObject.SetActive( TagLadderInfo.Instance.IsThisCheckpoint(i) && i < TagProgressionController.Instance.currentCheckPoint);
	        // Highlights the selected fight when it is not a checkpoint, and the current
	        // checkpoint unless progress has moved past it.
	        Utility.FindTransform(gameObject.transform, "selection").gameObject.SetActive(
	            ( i == selectedFight && !TagLadderInfo.Instance.IsThisCheckpoint(i) )
	            || ( i == TagProgressionController.Instance.currentCheckPoint && !(selectedFight>TagProgressionController.Instance.currentCheckPoint) )
	        );

	        // A connector is drawn in the passed color when its fight lies before the current
	        // checkpoint or before the selected fight, otherwise in the not-yet color.
	        Utility.FindTransform(gameObject.transform, "progressLine").GetComponent<UIButton>().Color = 
	            ( i < TagProgressionController.Instance.currentCheckPoint || i < selectedFight )
	            ? new Color(0.97f, 0.78f, 0.28f) : new Color(0.05f, 0.03f, 0.2f);
	        
	        // The stored nodes are read later by the info toggle and by ShowScreen for camera
	        // moves.
	        if (i==0)
	        {
	            firstNode = gameObject;
	        }
	        if(i == selectedFight)
	        {
	            selctedGO = gameObject;
	        }
	        
	        // A non-null RewardBox means this fight grants a reward and gets a marker.
	        RewardBox rewardBox = TagLadderInfo.Instance.isThisRewadFight(i);
	        if(rewardBox != null)
	        {
	            GameObject rewardGameObject = Utility.CopyGameobject(rewardTemplate);
	            nodeGO.Add(rewardGameObject);
	            rewardGameObject.name = i + "_reward" ;

	            // The marker starts at the node position, then moves above a plain node (y 3.6) or
	            // below a checkpoint (y -1), with its connector turned to point back at the node.
	            Vector3 newPostion = new Vector3(tmpPos.x, tmpPos.y, tmpPos.z);
	            Utility.FindTransform(rewardGameObject.transform, "rewardType").GetComponent<UIStateToggleBtn>().SetToggleState(rewardBox.m_boxType);
	            // The checkpoint type sets the marker's offset and connector rotation.
	            if(TagLadderInfo.Instance.IsThisCheckpoint(i))
	            {
	                newPostion.y = -1f;
	                Utility.FindTransform(rewardGameObject.transform, "progressLine").localEulerAngles = new Vector3(0,0,90);
	            }
	            else
	            {
	                newPostion.y = 3.6f;
	                Utility.FindTransform(rewardGameObject.transform, "progressLine").localEulerAngles =  new Vector3(0,0,-90);
	            }

	            Utility.FindTransform(rewardGameObject.transform, "progressLine").GetComponent<UIButton>().Color = 
	                ( i <= selectedFight)
	                ? new Color(0.97f, 0.78f, 0.28f) : new Color(0.05f, 0.03f, 0.2f);

	            rewardGameObject.transform.localPosition = newPostion;

	            UIButton rewardBtn = rewardGameObject.GetComponent<UIButton>();
	            // Only rewards at or before the current fight respond to taps.
	            rewardBtn.controlIsEnabled = i<=selectedFight;

	            // The milestone preview button stays active only on milestones ahead of the
	            // player, named with the fight index for RewardButtonClicked; it is hidden on all
	            // others.
	            UIButton milestoneRewardsBtn = Utility.FindTransform(rewardGameObject.transform, "milestoneReward").GetComponent<UIButton>();
	            if(TagLadderInfo.Instance.GetLadderFightInfo(i).m_eCheckPointType == eCheckPointType.MILESTONE && i> selectedFight )
	            {
	                milestoneRewardsBtn.gameObject.name = string.Empty + i;
	                milestoneRewardsBtn.SetValueChangedDelegate(RewardButtonClicked);
	            }
	            else
	            {
	                milestoneRewardsBtn.gameObject.SetActive(false);
	            }
	            
	        }
	        
	        // Connector to the next node: 45 degrees up toward a checkpoint, -45 down after one,
	        // flat between plain nodes.
	        Vector3 rot = Vector3.zero;
	        // The last node has no connector, and it sets the right limit of the camera instead.
	        if(i == l - 1)
	        {
	            Utility.FindTransform(gameObject.transform, "progressLine").gameObject.SetActive(false);
	            // The camera can pan until the last node sits Margin inside the right edge. For
	            // example, last node x 40 and width 30 give 40 + 3 - 15 = 28.
	            float endpos = tmpPos.x + Margin - width / 2;
	            // If the whole ladder already fits left of the right anchor, the limit is 0 and
	            // the map does not pan right.
	            endpos = tmpPos.x < m_RM.localPosition.x? 0 : endpos;
	            if(Debug.isDebugBuild)
	                Debug.Log("endpos>>" +endpos);
	            m_objTagControllerHandle.m_objPanCamController.setCamMaxX( endpos  );
	        }
	        else
	        {
	            // Fight i+1 exists here, because this branch only runs when i < l - 1.
	            if(TagLadderInfo.Instance.IsThisCheckpoint(i+1))
	            {
	                tmpPos.x += CHECKPOINT_DISTANCE;
	                rot.z = 45;
	            }
	            else if(TagLadderInfo.Instance.IsThisCheckpoint(i))
	            {
	                tmpPos.x += CHECKPOINT_DISTANCE;
	                rot.z = -45;
	            }
	            else
	            {
	                tmpPos.x += DISTANCE_BETWEEN_NODE ;
	            }
	            Utility.FindTransform(gameObject.transform, "progressLine").localEulerAngles = rot;
	        }
	    }
	    // Recorded last, so the state reads as built only after a full pass.
	    createdladder = (int)ladderType;
	}

	/// <summary>
	/// Refreshes colliders, highlights and connector colors of the existing objects from the
	/// current progress, without moving or recreating anything.
	/// </summary>
	private void UpdateMap()
	{
	    if(nodeGO != null)
	    {
	        // The counter shows the further of the current checkpoint and the selected fight; for
	        // example, checkpoint 5 and progress 3 show "6".
	        int selectedFight = TagProgressionController.Instance.ladderProgress ;
	        int l = TagProgressionController.Instance.currentCheckPoint;
	        // This makes l the maximum of the two values.
	        if(selectedFight > l)
	            l = selectedFight;
	        int ladderCount = TagLadderInfo.Instance.GetTotalFights();
	        fight_no_text.Text = string.Format(BaseScreen.GetValueText("fight_no_text") ,l + 1 , ladderCount);
	        foreach(GameObject go in nodeGO)
	        {
	            // The fight index is recovered from the object name: "7" gives 7, and "7_reward"
	            // gives 7 and marks a reward marker.
	            int i = 0;
	            bool isArewardBox = false;
	            // Only reward markers contain "reward" in their name, so any other name must be a
	            // plain number.
	            if(go.name.Contains("reward"))
	            {
	                string fightNo = go.name.Split('_')[0];
	                i = Convert.ToInt32(fightNo);
	                isArewardBox = true;
	            }
	            else
	            {
	                i = Convert.ToInt32(go.name);
	            }

	            // Same collider rule as in CreateMap; reward markers get it applied by their fight
	            // index too.
	            BoxCollider boxCollider = go.GetComponent<BoxCollider>();
	            boxCollider.enabled = i==selectedFight || (TagLadderInfo.Instance.IsThisCheckpoint(i) && i < TagProgressionController.Instance.currentCheckPoint)
	                                  || i == TagProgressionController.Instance.currentCheckPoint && selectedFight < TagProgressionController.Instance.currentCheckPoint;

	            // Objects without a "selection" child are skipped.
	            if(Utility.FindTransform(go.transform, "selection") != null)
	                Utility.FindTransform(go.transform, "selection").gameObject.SetActive((i == selectedFight && !TagLadderInfo.Instance.IsThisCheckpoint(i))
	                                                                || (i == TagProgressionController.Instance.currentCheckPoint && !(selectedFight > TagProgressionController.Instance.currentCheckPoint)));

	            // In this refresh, reward connectors compare against the current checkpoint rather
	            // than the selected fight used when the map was built.
	            if(isArewardBox)
	            {
	                Utility.FindTransform(go.transform, "progressLine").GetComponent<UIButton>().Color = 
	                    ( i <= TagProgressionController.Instance.currentCheckPoint )
	                    ? new Color(0.97f, 0.78f, 0.28f) : new Color(0.05f, 0.03f, 0.2f);
	            }
	            else
	            {
	                Utility.FindTransform(go.transform, "progressLine").GetComponent<UIButton>().Color = 
	                    (i < TagProgressionController.Instance.currentCheckPoint || i < selectedFight )
	                    ? new Color(0.97f, 0.78f, 0.28f) : new Color(0.05f, 0.03f, 0.2f);
	            }
	        }
	    }
	}

	/// <summary>
	/// Tap on a map node. A checkpoint already passed opens a three-way difficulty popup for a
	/// replay. Any other tappable node becomes the new progress and leads straight to the prefight
	/// screen.
	/// </summary>
	public void MapButtonClicked(IUIObject obj)
	{
	    if(Debug.isDebugBuild)
	        Debug.Log("MapButtonClicked>>"+ obj.gameObject.name);

	    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
	    // The node name is the fight index set in CreateMap.
	    iSelReplayFight = Convert.ToInt32(obj.gameObject.name);
		// Replay of a passed checkpoint waits for the difficulty choice; the actual jump happens
		// in CallbackReplayabilityDiffSelected.
		if (TagLadderInfo.Instance.IsThisCheckpoint(iSelReplayFight) && iSelReplayFight < TagProgressionController.Instance.currentCheckPoint)
		{
			m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = false;

			string replayText = BaseScreen.GetValueText("replay_body_1_text") +
								"\n\n" + BaseScreen.GetValueText("replay_choice_note_continue_text");

			// When the player is already past the current checkpoint, the text switches to the
			// continue warning.
			if (TagProgressionController.Instance.ladderProgress > TagProgressionController.Instance.currentCheckPoint)
			{
				replayText = "[#FF1414] " + BaseScreen.GetValueText("replay_choice_continue_1_text") +
							"\n[#FFFFFF]" + BaseScreen.GetValueText("replay_choice_continue_2_text") +
							"\n\n" + BaseScreen.GetValueText("replay_choice_note_continue_text");
			}

			// The three buttons are listed hard, medium, easy; the callback maps yes, ok and no to
			// hard, medium and easy.
			ShowPopUpMessage(NotifyPopUp.NOTIFT_CUSTOM_THREE_BTN, BaseScreen.GetValueText("replay_header_text"),
					replayText, null, null, CallbackReplayabilityDiffSelected,
					"difficuly_hard_text|difficuly_medium_text|difficuly_easy_text");
		}
		else
		{
			// Fights at or beyond the current checkpoint are normal play, so any replay difficulty
			// from earlier is cleared.
			if(iSelReplayFight >= TagProgressionController.Instance.currentCheckPoint)
				Globals.eSelTagDifficulty = eTagReplaybilityDifficulty.NONE;

			// Choosing a checkpoint restarts the run there, with the same reset as the warning
			// dialogs plus a zeroed match end time.
			if(TagLadderInfo.Instance.IsThisCheckpoint(iSelReplayFight))
			{
				TagProgressionController.Instance.rosterPtr = 0;
			    TagProgressionController.Instance.TagMatchEndTime = 0.0f;
				TagProgressionController.Instance.ladderProgress = TagProgressionController.Instance.currentCheckPoint;
				TagProgressionController.Instance.ResetRosterRobotstHelth();
				RewardSystem.Instance.m_PlayerRewardBoxes.Clear();
			}

			// Set after the reset above, so the tapped fight wins over the rewound progress.
			TagProgressionController.Instance.ladderProgress = iSelReplayFight;
			GoToPrefightScreen();
		}
	}

	/// <summary>
	/// Preview of a milestone's reward. It runs only for milestone nodes with a non-blank reward
	/// key, which it looks up and shows in the depot reward popup.
	/// </summary>
	public void RewardButtonClicked(IUIObject obj)
	{
		if(Debug.isDebugBuild)
	    Debug.Log("RewardButtonClicked>>"+ obj.gameObject.name);

		
	    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
	    // The button name was set to the fight index in CreateMap.
	    int fightNo = Convert.ToInt32(obj.gameObject.name);
	    TagFightInfo checkPoint = TagLadderInfo.Instance.GetLadderFightInfo(fightNo);
	    // Trim is called before the emptiness check, so a null reward key would throw here rather
	    // than be skipped.
	    if(checkPoint.m_eCheckPointType == eCheckPointType.MILESTONE && !string.IsNullOrEmpty( checkPoint.m_sNodeReward.Trim()))
	    {
			m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = false;
			RewardBox rbox=RewardSystem.Instance.GetRewardBox(checkPoint.m_sNodeReward);																
			m_objTagControllerHandle.GetTagRewardsPopupPtr().ParseRewardBoxes(rbox);
	        m_objTagControllerHandle.SetRewardPopUpType((int)eTPU_Type.ONLY_DEPOT, true);
	        m_objTagControllerHandle.ShowCustomPopUp(ePopupType.TAG_REWARDS_POPUP);
	    }
	}
	/// <summary>
	/// Only logs in debug builds.
	/// </summary>
	public void AnimationCallBack()
	{
        if(Debug.isDebugBuild)
	    Debug.Log("AnimationCallBack............");
	}
	
	/// <summary>
	/// Fills the bench list with one card per roster robot, in roster order, and starts a new
	/// health bar list so the two stay aligned.
	/// </summary>
	private void CreateBenchRobotList()
	{
		// Clearing first keeps repeated ShowScreen calls from stacking duplicate cards.
		m_listRosterRobots.ClearList(true);
		progressBarButtons = new List<UIButton>();

		for (int i = 0; i < TagProgressionController.Instance.m_lstRosterRobots.Count; i++)
		{
			// Each card comes from the same prefab loaded through AssetBundles and is then filled
			// in by UpdateBenchRobotCard.
			GameObject obj = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/TagTeam/robot_card/bench_robot_radio_container",null, typeof(GameObject)));
			UpdateBenchRobotCard(obj.transform, i);
			m_listRosterRobots.AddItem(obj);
		}
	}

	/// <summary>
	/// Fills one bench card from roster entry index: icon, name, rank, health bar and radio button.
	/// The card and its radio button both take the robot's name, which later drives selectedRobot.
	/// </summary>
	private void UpdateBenchRobotCard(Transform transRosterCard, int index)
	{
		Transform transRobotIcon	= transRosterCard.Find("robot_bg/robot_icon");
		Texture icon;
		SpriteText txt_rank = Utility.FindTransform(transRosterCard, "robot_rank").GetComponent<SpriteText>();
		UIRadioBtn radioButton = transRosterCard.transform.Find("selection").GetComponent<UIRadioBtn>();

		// Custom robots use a snapshot icon from their slot and the custom rank, while legend
		// robots use a thumbnail loaded by name and their own rank.
		if(TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.IsCustomRobot)
		{
			icon = Utility.GetRobotSnapshot(TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.CustomRobotData.CustomRobotSlot, eSnapshotType.ICON);
			transRosterCard.name = TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.RobotName;
			radioButton.name = TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.RobotName;
			txt_rank.Text = "* " + TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.CustomRobotData.CustomRobotHPS.Rank;
		}
		else
		{
			string iconName = "byor/legend_ingame_icons/"+TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.RobotName+"_thumbnail";
			icon = (Texture)AssetBundles.LoadResource(iconName,null, typeof(Texture));
			transRosterCard.name = TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.RobotName;
			radioButton.name = TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.RobotName;
			txt_rank.Text = "* " + TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.MyAPS.Rank;
		}

		// The first card starts picked, so selectedRobot is valid as soon as the bench is built.
		if(index == 0)
		{
		    selectedRobot = transRosterCard.name;
			radioButton.Value = true;
		}
	    
		if(icon != null)
		{
		    transRobotIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", icon);
		}

		UIButton button = Utility.FindTransform(transRosterCard, "health_fill").GetComponent<UIButton>();
	    // Health fraction is current health divided by armor, e.g. 750 / 1000 = 0.75, used as the
	    // bar's x scale.
	    float health = (TagProgressionController.Instance.m_lstRosterRobots[index].health / TagProgressionController.Instance.m_lstRosterRobots[index].r_playerRobotInfo.MyAPS.Armor);
	    button.transform.localScale = new Vector3(health, 1f, 1f);
	    // Shown as a truncated percentage, so 0.756 gives "75".
	    button.Text = ((int)(health * 100)).ToString();
	    progressBarButtons.Add(button);
	    // Added at the same index as the roster entry; LateUpdate depends on that pairing.
	    radioButton.SetValueChangedDelegate(CallbackRosterRobotSelected);
	}

	/// <summary>
	/// Records the bench card picked in the radio list as selectedRobot. Only the button that turns
	/// on changes it; the one turning off is ignored.
	/// </summary>
	private void CallbackRosterRobotSelected(IUIObject obj)
	{
	    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
	    if(obj != null)
	    {
	        UIRadioBtn radiobutton = (UIRadioBtn)obj;
	        Transform transRosterCard = radiobutton.transform.parent;
	        // Radio groups also report the button being turned off, so only a Value of true is
	        // taken.
	        if(radiobutton.Value == true)
	        {
	            if(Debug.isDebugBuild)
	                Debug.Log(obj.transform.parent.name);
	            if(obj.transform.parent.name.Contains("custom"))
	            {
	                selectedRobot = obj.transform.parent.name;
	            }
	            else
	            {
	                selectedRobot = obj.transform.parent.name;
	            }
	        }
	    }
	}

	/// <summary>
	/// Plays the animation for an achievement just earned and then marks that none is pending.
	/// </summary>
	private void AchievementCallBACK()
	{
		// NoOfAchievement serves as the "nothing pending" value.
		if(Achievement.Instance.m_eCurrAchievment != eAchievement.NoOfAchievement)
		{
			m_objTagControllerHandle.RunAnimation(Achievement.Instance.m_eCurrAchievment);
			// Reset first, so a repeated callback does not replay the same animation.
			Achievement.Instance.m_eCurrAchievment = eAchievement.NoOfAchievement;
		    m_objTagControllerHandle.UpdateUserDataOnScreen();
		}
	}

	/// <summary>
	/// Answer to the leave-map prompt from HandleBackKey. Yes resets the run to the last checkpoint
	/// and opens the roster screen; no or close only dismisses the popup. Swiping is restored in
	/// every handled case.
	/// </summary>
	private void CallBackProgressLoss(IUIObject obj)
	{
	    switch (obj.name)
	    {
		    case "yes_button":
			    {
				    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
				    ClosePopUpMessage();

				    // Same run reset as MapButtonClicked at a checkpoint; createdladder is also
				    // cleared so the map rebuilds on return.
				    TagProgressionController.Instance.rosterPtr = 0;
				    TagProgressionController.Instance.TagMatchEndTime = 0.0f;
				    TagProgressionController.Instance.ladderProgress = TagProgressionController.Instance.currentCheckPoint;
				    TagProgressionController.Instance.ResetRosterRobotstHelth();
				    m_objTagControllerHandle.ShowScreen("TagRosterScreen");
				    createdladder = -1;
				    RewardSystem.Instance.m_PlayerRewardBoxes.Clear();
				    m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = true;
				    break;
			    }
		    // Both buttons share one handler.
		    case "no_button":
		    case "popup_close_btn":
			    {
				    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
				    ClosePopUpMessage();
				    m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = true;
				    break;
			    }
	    }
	}

	/// <summary>
	/// Animates bench health bars while robots regain health: each frame the controller updates
	/// roster health, and every bar still below full is resized to match.
	/// </summary>
	private void LateUpdate()
	{
	    // Called every frame while this component is active, even when no bench has been built.
	    TagProgressionController.Instance.UpdatedRosterRobotHealth();
	    if(progressBarButtons != null && progressBarButtons.Count > 0)
	    {
	        // i indexes both the bar list and the roster list, so both must have the same length
	        // and order, as CreateBenchRobotList builds them.
	        for(int i = 0; i < progressBarButtons.Count ; i++)
	        {
	            // Bars at full width are skipped, so a bar stops updating once it reaches 1.
	            if(progressBarButtons[i].transform.localScale.x < 1f )
	            {
	                float health = (TagProgressionController.Instance.m_lstRosterRobots[i].health / TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor);
	                // The positive sound plays on the frame a bar first reaches full health, since
	                // that bar is skipped from then on.
	                if(health >= 1)
	                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
	                progressBarButtons[i].transform.localScale = new Vector3(health, 1f, 1f);
	                progressBarButtons[i].Text = ((int)(health * 100)).ToString();
	            }
	        }
	    }
	}

	/// <summary>
	/// Answer to the replay difficulty popup. Any button except close resets the run to the last
	/// checkpoint. Then no, ok and yes set easy, medium and hard, apply the tapped fight from
	/// iSelReplayFight and go to prefight.
	/// </summary>
	private void CallbackReplayabilityDiffSelected(IUIObject obj)
	{
		Debug.Log(obj.name);
		ClosePopUpMessage();
		m_objTagControllerHandle.m_objPanCamController.IsSwipeControllerEnabled = true;

		// The reset runs before the switch, so the chosen fight overrides the rewound progress.
		if(!obj.name.Equals("popup_close_btn"))
		{
			TagProgressionController.Instance.rosterPtr = 0;
			TagProgressionController.Instance.TagMatchEndTime = 0.0f;
			TagProgressionController.Instance.ladderProgress = TagProgressionController.Instance.currentCheckPoint;
			TagProgressionController.Instance.ResetRosterRobotstHelth();
			RewardSystem.Instance.m_PlayerRewardBoxes.Clear();
		}

		// Any other button name falls through with no change beyond the reset.
		switch (obj.name)
		{
			case "no_button":
					Globals.eSelTagDifficulty = eTagReplaybilityDifficulty.EASY;
					TagProgressionController.Instance.ladderProgress = iSelReplayFight;
					GoToPrefightScreen();
					break;
			case "ok_button":
					Globals.eSelTagDifficulty = eTagReplaybilityDifficulty.MEDIUM;
					TagProgressionController.Instance.ladderProgress = iSelReplayFight;
					GoToPrefightScreen();
					break;
			case "yes_button":
					Globals.eSelTagDifficulty = eTagReplaybilityDifficulty.HARD;
					TagProgressionController.Instance.ladderProgress = iSelReplayFight;
					GoToPrefightScreen();
					break;
			case "popup_close_btn":
				break;
		}
	}

	/// <summary>
	/// Final gate before a fight. It logs the choice, blocks the fight with a notice if the roster
	/// has fewer robots than the fight needs, and otherwise loads the fight's buffs as AI boosts
	/// and opens the prefight screen.
	/// </summary>
	private void GoToPrefightScreen()
	{
		TagFightInfo fightInfo = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);

		// The last part of the event is "Fight" for plain nodes, or the checkpoint type in title
		// case.
		if (Globals.gRGAEnable == true)
		{
			StringBuilder strBuilder =  new StringBuilder();
			strBuilder.Append(TagProgressionController.Instance.SelectedLadderType.ToString().ToLower());
			strBuilder.Append(";");
			strBuilder.Append("Fight_" + TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress).m_iFightNo);
			strBuilder.Append(";");
			strBuilder.Append(fightInfo.m_eCheckPointType == eCheckPointType.NONE ? "Fight" : Utility.ToTitleCase(fightInfo.m_eCheckPointType.ToString()));
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Tag_Fight_Explore", strBuilder.ToString(), string.Empty, string.Empty, string.Empty);
		}

		// checks it number of robots meets the requirement
		if(TagProgressionController.Instance.m_lstRosterRobots.Count < fightInfo.m_iReqRobots)
		{
			// For example, a fight needing 3 robots with only 2 on the roster shows this notice,
			// and ladderProgress keeps the value already assigned.
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("min_robots_required_title"),
		        string.Format(BaseScreen.GetValueText("min_robots_required_description"), fightInfo.m_iReqRobots), (IUIObject objTemp) =>
		    {
		        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		        ClosePopUpMessage();
		    } );
		}
		else
		{
			// Existing AI boosts are removed first, so buffs from an earlier fight do not carry
			// over.
			SecureData.UserData.Instance.CheckPlayerBoostSlotForTag();
			SecureData.UserData.Instance.m_BoostSystem.RemoveALLAIBoost();
			// Buff i goes into AI boost slot i, so there must be at least as many boost slots as
			// buffs.
			for (int i = 0; i < fightInfo.m_lstBuffs.Count; i++)
			{
				SecureData.UserData.Instance.m_BoostSystem.m_AIBoosts[i] = fightInfo.m_lstBuffs[i];
			}
			// The prefight screen reads the progress and boosts set above.
			m_objTagControllerHandle.ShowScreen("TagPrefightScreen");
		}
	}
}
