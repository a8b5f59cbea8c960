/*
 * Runs the roster screen of a tag-team mode, where the player picks up to nine robots for a team
 * from the robots they own on the selected ladder. RefreshLists loads data through
 * TagProgressionController, fills the owned pool and takes the saved roster out of it. Initialise
 * then redraws the nine team slots (roster robots first, then offer and quest tiles) and the
 * scrolling list of robots not yet chosen. Every tap that changes the team moves a robot between
 * m_lstOwnedRobots and m_lstRosterRobots, redraws through Initialise and saves through
 * UpdateRosterList. Other paths lead to robot creation, offer and quest popups, the map screen and
 * analytics events.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class TagRosterScreen : PopupMessageScreen, IScreen
{
	
	/// <summary>
	/// Offset from the first empty team slot to the next slot an offer or quest tile goes into. It
	/// starts at 1 so the empty slot itself stays free, and each offer shown adds 1.
	/// ResetTeamContainers sets it back to 1 before each redraw.
	/// </summary>
	private int m_IndexForOffers = 1;
	
	// array of robots
	public UIScrollList 			m_scrollList;
	
	//Screen id variables
	static int m_iIndex;
	/// <summary>
	/// m_iIndex and m_iSubIndex are static, so every instance shares them and they keep their
	/// values between showings. ShowScreen only overwrites them with non-zero arguments.
	/// </summary>
	static int m_iSubIndex;
	
	// Related to Robots
	public List<PlayerRobotInfo>	m_lstOwnedRobots;
	/// <summary>
	/// Robots on the team, in slot order. The add paths stop at nine, matching the nine team slots.
	/// m_lstOwnedRobots is the other half of the split: the owned robots that are not on the team.
	/// </summary>
	private List<PlayerRobotInfo>	m_lstRosterRobots;
	private UIButton 				m_clearBtn;
	private UIButton 				m_nextBtn;
	private UIButton 				m_autoAssignBtn;
	
	private TagUIController 		m_objTagControllerHandle;
	
	private SpriteText				m_currRating;
	private SpriteText				m_recommendedRating;
	private SpriteText				m_ladderName;
	
	//Next Empty Slot in team container
	private int						m_nextEmptyIndex;
	
	//Offers
	public RosterOffer1Data			m_offer1;
	/// <summary>
	/// The offer data is fetched in GetOffers. An index of -1 means the offer is not available, so
	/// the populate methods check the index as well as the object.
	/// </summary>
	public RosterOffer2Data			m_offer2;
	public int						m_offer1Index;
	public int						m_offer2Index;
	/// <summary>
	/// Only one of these two flags is set at a time, so the offer popup can tell which offer was
	/// tapped; m_offerID holds that offer's numeric id.
	/// </summary>
	public bool						m_isOffer1Clicked;
	public bool						m_isOffer2Clicked;
	public int						m_offerID;
	
	//Quests
	public RosterQuestData			m_questData;
	
	//Info Button
	UIStateToggleBtn btnInfo = null;
	
	//Show offers and quests
	public static List<bool>		m_shouldShowOffer1	= new List<bool>();
	/// <summary>
	/// Per-ladder switches for showing each offer, indexed by the int value of the selected ladder
	/// type. They are static, so they are shared by every instance, and InitScreen appends one true
	/// entry per ladder each time it runs.
	/// </summary>
	public static List<bool>		m_shouldShowOffer2	= new List<bool>();
	
	//Hands Animation Condition
	private int animstate = -1;
	/// <summary>
	/// animstate caches the last value read through HandAnimationState. m_HandAnim is the tap-hint
	/// object placed over the scroll list; it is non-null only while the hint is showing.
	/// </summary>
	GameObject m_HandAnim = null;

	// Use this for initialization
	private void Start()
	{
		// The base class start-up runs first. GetAllHandler must run before InitScreen, because
		// InitScreen wires btnInfo, which GetAllHandler finds.
		base.Start();		
		
		GetAllHandler();
		InitScreen();
	}
	
	// Update is called once per frame
	private void Update()
	{		
		// Runs every frame. Clear is disabled only when the roster list exists and is empty; while
		// the list is still null it stays enabled.
		if (m_lstRosterRobots != null && m_lstRosterRobots.Count == 0)
		{
			m_clearBtn.controlIsEnabled = false;
		}
		else
		{
			m_clearBtn.controlIsEnabled = true;
		}
	}
	
	/// <summary>
	/// Looks up the scene objects this screen drives and attaches their tap handlers. The
	/// controller is cached after the first lookup, but the buttons and texts are found and wired
	/// again on every call.
	/// </summary>
	public void GetAllHandler()
	{
		if (m_objTagControllerHandle == null)
		{
			m_objTagControllerHandle = GameObject.Find("TagUIController").GetComponent<TagUIController>();
		}
		
		m_clearBtn = (GameObject.Find("clear_btn")).GetComponent<UIButton>();
		m_nextBtn = (GameObject.Find("next_btn")).GetComponent<UIButton>();
		m_autoAssignBtn = (GameObject.Find("auto_assign_btn")).GetComponent<UIButton>();
		
		m_clearBtn.SetValueChangedDelegate(OnClickClearBtn);
		m_nextBtn.SetValueChangedDelegate(OnClickNextBtn);
		m_autoAssignBtn.SetValueChangedDelegate(OnClickAutoAssignBtn);
		
		
		btnInfo = Utility.FindTransform(m_CM, "Info_button").GetComponent<UIStateToggleBtn>();
		UIButton InfoHandler = Utility.FindTransform(m_CM, "info_section").GetComponent<UIButton>();
		InfoHandler.SetValueChangedDelegate(CallbackInfoBtnClicked);
		
		m_currRating  		=  Utility.FindTransform(m_CB, "current_text").GetComponent<SpriteText>();
		m_ladderName		=  Utility.FindTransform(m_CT, "ladder_name_text").GetComponent<SpriteText>();
	}
	
	/// <summary>
	/// Handles both the info toggle and the open info section. Tapping the section hides it and
	/// sets the toggle to state 1. On the toggle, state 0 shows the section and sends an
	/// Info_Button analytics event; any other state hides it.
	/// </summary>
	private void CallbackInfoBtnClicked(IUIObject obj)
	{
		if (obj.name == "info_section")
		{
			SetInfoSection(false);
			btnInfo.SetToggleState(1, true);
		}
		else
		{
			UIStateToggleBtn tglBtn = (UIStateToggleBtn)obj;
			if (tglBtn.GetToggleState() == 0)
			{
				SetInfoSection(true);
				SendRGA("Info_Button");
			}
			else
			{
				SetInfoSection(false);
			}
		}
	}
	
	/// <summary>
	/// Shows or hides the info_section child found directly under m_CM.
	/// </summary>
	private void SetInfoSection(bool val)
	{
		Transform section = m_CM.Find("info_section");
		section.gameObject.SetActive(val);
	}
	
	/// <summary>
	/// Appends one true per ladder to each static offer list, so every ladder's offers start out
	/// visible.
	/// </summary>
	public void InitScreen()
	{
		btnInfo.SetValueChangedDelegate(CallbackInfoBtnClicked);
		
		for(int i=0;i<TagProgressionController.Instance.MAX_TAG_LADDERS;i++)
		{
			m_shouldShowOffer1.Add(true);
			m_shouldShowOffer2.Add(true);
		}
	}

	public void HideScreen()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Zero arguments keep the previous static ids. After the screen is activated, the steps run in
	/// order: load lists, then offers and quests, then draw (the populate methods read the data
	/// loaded before them), then reset the info panel. The ladder title is chosen by ladder type;
	/// for any other type the text is left as it was.
	/// </summary>
	public void ShowScreen(int index, int subIndex)
	{
		//Set Id according to incoming Values
		if (index != 0)
		{
			m_iIndex = index;
		}
		if (subIndex != 0)
		{
			m_iSubIndex = subIndex;
		}
		
		gameObject.SetActive(true);
		
		if (Globals.IsIPhoneX)
		{
			transform.localScale = new Vector3(Globals.fIPhoneXScaleFactor, Globals.fIPhoneXScaleFactor, 1);
		}		
		
		RefreshLists();
		GetOffers();
		GetQuests();
		Initialise();
		UpdateScreen();

		if(TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_0)
		{
			m_ladderName.Text = GetValueText("roster_laddername_pu_text");
		}
		else if(TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_1)
		{
			m_ladderName.Text = GetValueText("roster_laddername_npu_text");
		}
		else if(TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_2)
		{
			m_ladderName.Text = GetValueText("roster_legend_laddername_text");
		}
		else if(TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3)
		{
			m_ladderName.Text = GetValueText("roster_rps_laddername_text");
		}
	}
	
	/// <summary>
	/// Redraw order matters. The containers are cleared first, because PopulateTeam only switches
	/// parts on. PopulateTeam sets m_nextEmptyIndex, which places the offer tiles and the border.
	/// </summary>
	public void Initialise()
	{
		ResetTeamContainers();
		PopulateTeam();
		CreateOwnedRobotsScrollList();
		RefreshRatings();
	}
	
	/// <summary>
	/// Reloads the owned robots and the ladder in the controller, rebuilds the owned pool, takes
	/// the saved roster from the controller and strips those robots from the pool, so no robot
	/// appears in both lists.
	/// </summary>
	public void RefreshLists()
	{
		TagProgressionController.Instance.LoadOwnedRobotData();
		TagProgressionController.Instance.LoadTagLadder();
		
		FillOwnedList();
		m_lstRosterRobots = TagProgressionController.Instance.GetRobotListFromRoster();
		RemoveRosterRobotsFromOwnedList();
	}
	
	/// <summary>
	/// Rebuilds the pool from every robot the controller lists, filtered by ladder. Ladder 2 keeps
	/// only non-custom robots. Ladder 3 keeps only finished custom robots that have some part
	/// element. Other ladders keep all non-custom robots and all finished custom robots.
	/// </summary>
	private void FillOwnedList()
	{
		m_lstOwnedRobots = new List<PlayerRobotInfo>();
		foreach (PlayerRobotInfo robo in TagProgressionController.Instance.m_lstOwnedRobots)
		{
			if (robo.IsCustomRobot)
			{
				if(robo.CustomRobotData.IsRobotCreationComplete() && TagProgressionController.Instance.SelectedLadderType != eTagLadderType.TAG_LADDER_2)
				{
					if (TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3)
					{
						if(robo.CustomRobotData.IsAnyPartElement() != eElement.NONE)
						{
							m_lstOwnedRobots.Add(robo);
						}
						else
						{
							continue;
						}
					}
					else
					{
						m_lstOwnedRobots.Add(robo);
					}
				}
			}
			else
			{
				if (TagProgressionController.Instance.SelectedLadderType != eTagLadderType.TAG_LADDER_3)
				{
					m_lstOwnedRobots.Add(robo);
				}
			}
		}
	}
	
	/// <summary>
	/// Adds up the ranks of the roster robots into a local, then sets the current-rating text to
	/// empty.
	/// </summary>
	private void RefreshRatings()
	{
		int ratings = 0;
		for (int i = 0; i < m_lstRosterRobots.Count; i++)
		{
			ratings = ratings + m_lstRosterRobots[i].MyAPS.Rank;
		}
		if (m_currRating != null)
		{
			m_currRating.Text = string.Empty;
		}
		
	}
	
	/// <summary>
	/// Matches on RobotName and removes only the first match for each roster robot. For example, if
	/// the pool holds two robots both named N and the roster holds one, one N stays in the pool.
	/// </summary>
	private void RemoveRosterRobotsFromOwnedList()
	{
		for (int i = 0; i < m_lstRosterRobots.Count; i++)
		{
			for (int j = 0; j < m_lstOwnedRobots.Count; j++)
			{
				if (m_lstOwnedRobots[j].RobotName == m_lstRosterRobots[i].RobotName)
				{
					m_lstOwnedRobots.RemoveAt(j);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Closes the info section and puts the toggle back in state 1, so each showing opens with the
	/// info panel closed.
	/// </summary>
	public void UpdateScreen()
	{
		SetInfoSection(false);	
		btnInfo.SetToggleState(1, true);
	}

	public void ShowPanel(string strPanelName)
	{
	}

	public void HidePanel()
	{
	}

	public string GetBackScreenName()
	{
		return "NONE";
	}

	/// <summary>
	/// Back first closes the tap hint. If the info toggle is in state 0, Back only sets it to state
	/// 1. Otherwise it returns to the prefight screen when that was the previous screen, and to
	/// ladder selection in every other case.
	/// </summary>
	public void HandleBackKey()
	{
		CloseHandCTA();
		
		if ((btnInfo != null) && (btnInfo.GetToggleState() == 0))
		{
			btnInfo.SetToggleState(1, true);
		}
		else
		{
			if (m_objTagControllerHandle.sPrevScreen == "TagPrefightScreen")
			{
				m_objTagControllerHandle.ShowScreen("TagPrefightScreen");
			}
			else
			{
				m_objTagControllerHandle.ShowScreen("TagLadderSelectionScreen");
			}
		}
	}

	public int GetIndex()
	{
		return m_iIndex;
	}
	
	public int GetSubIndex()
	{
		return (m_iSubIndex);
	}
	
	/// <summary>
	/// Builds the pool list two cells per prefab container. Cells below the pool count show robots,
	/// the cell equal to the count is the add-robot tile, and any later cells are blank filler.
	/// </summary>
	private void CreateOwnedRobotsScrollList()
	{
		m_scrollList.ClearList(true);
		int index = 0;
		UIRadioBtn item = null;
		GameObject container = null;
		GameObject robo_container = null;
		
	if (Debug.isDebugBuild)
		Debug.Log("Count= " + m_lstOwnedRobots.Count);
		// The list always has at least eight cells. The loop runs to total inclusive, so there are
		// total+1 cells: with 3 robots total is 7, giving 8 cells in 4 containers, with cell 3 as
		// the add tile and cells 4 to 7 blank.
		int total ;
		if(m_lstOwnedRobots.Count >= 7){
			total = m_lstOwnedRobots.Count;
		}
		else{
			total = 7;
		}
		
	// Even cells load a new container and use its left slot, and the right slot is squashed to
	// zero width. The odd cell that follows reuses the same container and fills the right slot.
	for (int i = 0; i <= total; i++)	
	{
		if (Debug.isDebugBuild)
			Debug.Log("Count= " + m_lstOwnedRobots.Count);
		if(i%2 == 0)
		{
                UnityEngine.Object obj1 = AssetBundles.LoadResource("menuprefabs/TagTeam/TagLegendContainer", null, typeof(GameObject));
                container = (GameObject) UnityEngine.Object.Instantiate(obj1);
				container.name = i+"legend";
				robo_container = container.transform.Find("legend_robo_container0").gameObject;
				Transform dummy =  container.transform.Find("legend_robo_container1");
				dummy.localScale = new Vector3 (0f, 1f, 1f);
		} 
		else  {
				robo_container = container.transform.Find("legend_robo_container1").gameObject;
		}
		
		// The tap hint is created only while the stored state for this ladder is 0. It then
		// becomes 1 at once, so the hint appears a single time per ladder until CloseHandCTA marks
		// it done.
		if(i==0 && HandAnimationState == 0)
		{
			HandAnimationState = 1;
			UnityEngine.Object obj1 = AssetBundles.LoadResource("menuprefabs/TagTeam/HandTapAnim", null, typeof(GameObject));
			m_HandAnim = (GameObject) UnityEngine.Object.Instantiate(obj1);
			Utility.FindTransform(m_HandAnim.transform, "cta_tap_text").GetComponent<SpriteText>().Text = GetValueText("roster_tap_ftue_text");
			m_HandAnim.transform.parent = m_scrollList.transform;
			m_HandAnim.transform.localPosition = new Vector3 (0f, 3f, -5f);
		}
		
		robo_container.SetActive(true);
		robo_container.transform.localScale = new Vector3 (1f, 1f, 1f);
		
		// Robot cells get two tap targets: the radio button, named with the cell index, and the
		// robot image button, named with RobotName. CallbackOwnedRobotSelected matches the tapped
		// object's name against RobotName.
		if (i < m_lstOwnedRobots.Count)
		{
			//check if robot is owned
			Boolean IsOwned = COwnedRobotsInfo.Instance.IsRobotOwned(m_lstOwnedRobots[i].RobotName);

			// Radio Button
			UIRadioBtn RadioBtn = Utility.FindTransform(robo_container.transform,"container_bg").GetComponent<UIRadioBtn>();
			RadioBtn.useParentForGrouping = false;
			RadioBtn.name = string.Empty+i;
			RadioBtn.radioGroup = 21;
			RadioBtn.SetValueChangedDelegate(CallbackOwnedRobotSelected);
			
			// robot image
			Transform robo_img = Utility.FindTransform(robo_container.transform,"robot_img");
			
			Texture t = null;
			if (m_lstOwnedRobots[i].IsCustomRobot)
			{
				t = Utility.GetRobotSnapshot(m_lstOwnedRobots[i].CustomRobotData.CustomRobotSlot, eSnapshotType.ICON);
			}
			else
			{
				string path = "byor/legend_ingame_icons/" + m_lstOwnedRobots[i].RobotName + "_thumbnail";
				
				t = (Texture) AssetBundles.LoadResource(path,null, typeof(Texture));
			}
			
			UIButton robo_img_btn = Utility.FindTransform(robo_container.transform,"bg").GetComponent<UIButton>();
			robo_img_btn.Color = new Color (255.0f,255.0f,255.0f,0.5f);
			UIButton robo_img_btn2 = Utility.FindTransform(robo_container.transform,"robot_img").GetComponent<UIButton>();
			robo_img_btn2.name = m_lstOwnedRobots[i].RobotName;
			robo_img_btn2.SetValueChangedDelegate(CallbackOwnedRobotSelected);
					
			if (t != null)
			{
				robo_img.GetComponent<Renderer>().material.SetTexture("_MainTex", t);
			}
			
			
			//ROSTER RATING
			SpriteText rank = Utility.FindTransform(robo_container.transform,"rank").GetComponent<SpriteText>();
			rank.Text = "*"+m_lstOwnedRobots[i].MyAPS.Rank;
			
		 
			//battle badge
			Transform battle_badge = Utility.FindTransform(robo_container.transform,"info_badge");
			
		}
		else if (i == m_lstOwnedRobots.Count)
		{
			// robot image
			Transform robo_img = Utility.FindTransform(robo_container.transform,"robot_img");
			// The add tile hides the robot image by giving it zero width, and shows the add_img
			// button, which leads to OnClickNewRobot.
			robo_img.localScale = new Vector3 (0f, 0.7f, 1f);
			
			//ROSTER RATING
			SpriteText rank = Utility.FindTransform(robo_container.transform,"rank").GetComponent<SpriteText>();
			rank.Text = GetValueText("new_label");
			
			UIButton robo_img_btn = Utility.FindTransform(robo_container.transform,"bg").GetComponent<UIButton>();
			robo_img_btn.Color = new Color (255.0f,255.0f,255.0f,0.5f);
			Transform NewRobo = Utility.FindTransform(robo_container.transform, "add_img");		
			NewRobo.localScale = new Vector3 (1f, 1f, 1f);
			
			NewRobo.GetComponent<UIButton>().SetValueChangedDelegate(OnClickNewRobot);
			
						
		}
		else if (i > m_lstOwnedRobots.Count)
		{
			// robot image
			Transform robo_img = Utility.FindTransform(robo_container.transform,"robot_img");
			robo_img.localScale = new Vector3 (0f, 0.7f, 1f);
			
			//ROSTER RATING
			SpriteText rank = Utility.FindTransform(robo_container.transform,"rank").GetComponent<SpriteText>();
			rank.Text = string.Empty;
			
		}
		
		// A container is added once its right cell is done, or at the last cell when that cell is
		// even. For example, 10 robots give total 10, and cell 10 (the add tile) goes in alone
		// with its right slot still squashed.
		if(i%2==1)
		{
			m_scrollList.AddItem(container);
		}
		else if(i == total && i%2==0)
		{
			m_scrollList.AddItem(container);
		}
	}
}
		
	private void SetClearButton ()
	{
	}
		
	/// <summary>
	/// Ladder 2 goes straight to legend robots and ladder 3 straight to custom robots. Any other
	/// ladder asks through a two-button popup, handled by CbCreateRobotPopUP.
	/// </summary>
	private void OnClickNewRobot(IUIObject obj)
	{
		CloseHandCTA();
		
		if (Debug.isDebugBuild)
			Debug.Log("NEW ROBOT");
			
		SendRGA("Add_Robot");
		
		if (TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_2)
		{
			GoToLegendRobot();
		}
		else if (TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_3)
		{
			GoToCustomRobot();
		}
		else
		{
			string popUpType = "legend_text|custom_text";
			string message = GetValueText("new_mainframe_tag_text");
			ShowPopUpMessage(NotifyPopUp.NOTIFY_CUSTOM_TWO_BTN, GetValueText("warning_title"), message, null,null,CbCreateRobotPopUP,popUpType);
		}
	}
	
	/// <summary>
	/// The popup's yes button leads to legend robots and its no button to custom robot creation;
	/// the close button only plays a sound and closes the popup.
	/// </summary>
	public void CbCreateRobotPopUP(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		ClosePopUpMessage();
		switch(obj.name)
		{
			case "no_button":				
				GoToCustomRobot();
				break;
			
			case "yes_button":
				GoToLegendRobot();
				break;
				
			case "popup_close_btn":
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
				ClosePopUpMessage();
				break;
		}
	}
	
	/// <summary>
	/// Any custom robot the MainController currently holds is destroyed and cleared before a new
	/// one is made. A slot of -1 means no free custom slot, and only a popup is shown. Otherwise
	/// the new slot data is set up and the return info is stored before the Loading scene starts,
	/// since loading the level leaves this scene.
	/// </summary>
	private void GoToCustomRobot()
	{
		if(MainController.m_objCustomRobot != null )
		{
			MainController.m_objCustomRobot.DestroyRobot();
			MainController.m_objCustomRobot = null;
			MainController.m_objCustomRobotData = null;
			MainController.m_objTempCustomRobotData = null;
		}
		
		int newSlot = CustomRobotHandler.Instance.GiveBYOREmptySlot();
		if(newSlot != -1)
		{
			CreateNewByorSlot(newSlot);
			Globals.PushScreen("NewPartsSelectionScreen", "TagRosterScreen", null, "TagTeamScene", 0, 5);
			FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
			Globals.eCurrLoadingType = eLoadingType.LOADING6;
			Globals.LastScreenInfo.CurrentScreen = "NewPartsSelectionScreen";
			Globals.LastScreenInfo.Contoller = 0;
			Globals.UploadProgressionData();
			Globals.NextLeveltoLoad = "Menu3Dscene";
			Application.LoadLevel("Loading");
		}
		else
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), "ALL SLOT ARE OCCUPIED", null, CallBackSlotFull);
		}
	}
	
	/// <summary>
	/// Does the same clean-up and scene change as GoToCustomRobot, but always goes to the legend
	/// robot selection screen and needs no free slot.
	/// </summary>
	private void GoToLegendRobot()
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
		if(MainController.m_objCustomRobot != null )
		{
			MainController.m_objCustomRobot.DestroyRobot();
			MainController.m_objCustomRobot = null;
			MainController.m_objCustomRobotData = null;
			MainController.m_objTempCustomRobotData = null;
		}
		
		Globals.PushScreen("LegendRobotSelectionScreen", "TagRosterScreen", null, "TagTeamScene", 0, 5);
		FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
		Globals.eCurrLoadingType = eLoadingType.LOADING6;
		Globals.LastScreenInfo.CurrentScreen = "LegendRobotSelectionScreen";
		Globals.LastScreenInfo.Contoller = 0;
		Globals.UploadProgressionData();
		Globals.NextLeveltoLoad = "Menu3Dscene";
		Application.LoadLevel("Loading");
	}
	
	// Clear Btn is Clicked
	private void OnClickClearBtn(IUIObject obj)
	{
		// Rebuilds the pool from every robot the controller lists for this ladder and empties the
		// roster. It then redraws and saves the empty roster.
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
		FillOwnedList();
		m_lstRosterRobots = new List<PlayerRobotInfo>();
		
		Initialise();
		UpdateRosterList();
		
		SendRGA("Reset");
	}
	
	private void CallBackSlotFull(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		ClosePopUpMessage();
	}
	
	// auto assign
	private void OnClickAutoAssignBtn(IUIObject obj)
	{
		// we have to auto assign the 9 best robots
		if (Debug.isDebugBuild)
			Debug.Log("AUTO ASSIGNING");
		// Rebuilding from the controller's full list first means robots already on the team are
		// ranked together with the rest.
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);	
		FillOwnedList();
		
		m_lstRosterRobots = m_lstOwnedRobots;
		// OrderByDescending with ToList returns a new list sorted from highest to lowest Rank, so
		// the roster no longer shares its list with the pool, which is replaced on the next line.
		m_lstRosterRobots = m_lstRosterRobots.OrderByDescending(PlayerRobotInfo=>PlayerRobotInfo.MyAPS.Rank).ToList ();
		m_lstOwnedRobots = new List<PlayerRobotInfo>();
		// Only the nine highest ranks stay on the team. The loop walks back from the end, so with
		// 12 robots, indices 11, 10 and 9 go back to the pool, lowest rank first.
		if (m_lstRosterRobots.Count > 9)
		{
			for (int i = m_lstRosterRobots.Count - 1; i >= 9; i--)
			{
				m_lstOwnedRobots.Add(m_lstRosterRobots[i]);
				m_lstRosterRobots.Remove(m_lstRosterRobots[i]);
			}
		}
		Initialise();
		
		UpdateRosterList();
		
		SendRGA("Choose_Best");
	}
	
	// next btn is clicked
	private void OnClickNextBtn(IUIObject obj)
	{
		// The required count comes from the ladder fight info for the current progress. An empty
		// roster and a short roster each get their own popup, and the short-roster popup puts the
		// required number into its text. Only a roster at or above the requirement opens the map
		// and sends the roster analytics.
		CloseHandCTA();
		
		int nReqRosters = (TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress)).m_iReqRobots;
		if (m_lstRosterRobots.Count == 0)
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("roster_empty_title") , GetValueText("roster_empty_description"), objTemp =>
			{
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
				ClosePopUpMessage();
			});
		}
		else if (m_lstRosterRobots.Count < nReqRosters)
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("min_robots_required_title"),
			                 string.Format(GetValueText("min_robots_required_description"), nReqRosters),
			                 objTemp =>
			{
				BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
				ClosePopUpMessage();
			});
		}
		else
		{
			if (Debug.isDebugBuild)
				Debug.Log("ON CLICK NEXT BUTTON");
			BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);	
			m_objTagControllerHandle.ShowScreen("TagMapScreen");	
			SendRGARobotList();
		}
	}
	
	/// <summary>
	/// Replaces the controller's roster with a fresh RosterRobot entry for each robot, with health
	/// set to the robot's Armor, then saves. Every change to the team ends here, so what is on
	/// screen and what is saved stay the same.
	/// </summary>
	void UpdateRosterList()
	{
		TagProgressionController.Instance.m_lstRosterRobots.Clear();
	foreach (PlayerRobotInfo robo in m_lstRosterRobots)
	{
		RosterRobot tempRosterRobo = new RosterRobot();
		tempRosterRobo.r_playerRobotInfo = robo;
		tempRosterRobo.health = tempRosterRobo.r_playerRobotInfo.MyAPS.Armor;
		TagProgressionController.Instance.m_lstRosterRobots.Add(tempRosterRobo);
	}
	
	TagProgressionController.Instance.SaveRoster();
	CloseHandCTA();
   }
	
	
	//Hand animation Methods
	void CloseHandCTA()
	{
		// Only a showing hint (state 1) moves to state 2 and is destroyed. States 0 and 2 are left
		// unchanged.
		if(HandAnimationState == 1)
		{
			HandAnimationState = 2;
			
			//close hand animation
			if(m_HandAnim != null)
			{
				Destroy(m_HandAnim);
				m_HandAnim = null;
			}
		}
	}
	
	/// <summary>
	/// The hint state is stored per ladder under a key ending in the ladder's int value. Reading a
	/// missing key stores 0 and returns 0. CreateOwnedRobotsScrollList and CloseHandCTA use 0 for
	/// not shown yet, 1 for showing and 2 for done.
	/// </summary>
	public int HandAnimationState
	{
		get
		{
			int index = (int)TagProgressionController.Instance.SelectedLadderType;
			if (CustomPlayerPref.HasKey("RosterHandAnimState" + index))
			{
				animstate = CustomPlayerPref.GetInt("RosterHandAnimState" + index);
				return animstate;
			}
			animstate = 0;
			CustomPlayerPref.SetInt("RosterHandAnimState" + index, animstate, true);
			return animstate;
		}
		set
		{
			int index = (int)TagProgressionController.Instance.SelectedLadderType;
			CustomPlayerPref.SetInt("RosterHandAnimState" + index, value, true);
		}
	}
	
	
	
	/// <summary>
	/// Fills team slots 0 to Count-1 with the roster robots. Each slot's first child is renamed to
	/// the robot's name, and the delete callback matches the tapped control's parent name against
	/// RobotName. m_nextEmptyIndex ends equal to the roster count (0 when the roster is empty), and
	/// then the offer and quest tiles and the border use it.
	/// </summary>
	private void PopulateTeam()
	{
		m_nextEmptyIndex = 0;
		for (int i = 0; i < m_lstRosterRobots.Count; i++)
		{
			//check if robot is owned
			Boolean IsOwned = COwnedRobotsInfo.Instance.IsRobotOwned(m_lstRosterRobots[i].RobotName);
			
			GameObject container = GameObject.Find("team_robo_container"+i);
			
			//bg colour
			UIButton robo_bg = Utility.FindTransform(container.transform,"bg").GetComponent<UIButton>();
			robo_bg.Color = new Color (255.0f,255.0f,255.0f,0.5f);
			
			//turn on container
			container.SetActive(true);
			
			//update robo name
			container.transform.GetChild(0).name = m_lstRosterRobots[i].RobotName;
			
			// robot image
			Transform robo_img = Utility.FindTransform(container.transform,"robot_img");
			Texture t = null;
			robo_img.gameObject.SetActive(true);
			if (m_lstRosterRobots[i].IsCustomRobot)
			{
				t = Utility.GetRobotSnapshot(m_lstRosterRobots[i].CustomRobotData.CustomRobotSlot, eSnapshotType.ICON);
			}
			else
			{
				string path = "byor/legend_ingame_icons/" + m_lstRosterRobots[i].RobotName + "_thumbnail";
				t = (Texture) AssetBundles.LoadResource(path,null, typeof(Texture));
			}
			robo_img.GetComponent<UIButton>().SetValueChangedDelegate(CallBackRosterDeleteBtn);
			
			UIButton deleteButton = Utility.FindTransform(container.transform,"roster_delete_btn").GetComponent<UIButton>();
			deleteButton.gameObject.SetActive(true);
			
			deleteButton.SetValueChangedDelegate(CallBackRosterDeleteBtn);
					
			if (t != null)
			{
				robo_img.GetComponent<Renderer>().material.SetTexture("_MainTex", t);
			}
			
			Transform robo_rank = Utility.FindTransform(container.transform,"robot_rank");
			robo_rank.gameObject.SetActive(true);
			
			//ROSTER RATING
			SpriteText rank = Utility.FindTransform(container.transform,"rank").GetComponent<SpriteText>();
			rank.Text = "*"+m_lstRosterRobots[i].MyAPS.Rank;
			
			//equip tag
			Transform equip_tag = Utility.FindTransform(container.transform,"equip_tag");
			
			//battle badge
			Transform battle_badge = Utility.FindTransform(container.transform,"info_badge");
			
			m_nextEmptyIndex = i+1;
		}
		
		PopulateOffersAndQuests();		
		SetActiveBorder();
	}
	
	/// <summary>
	/// Lights the border only on the first empty slot. When all nine slots are full (index 9 or
	/// more), every border is switched off.
	/// </summary>
	private void SetActiveBorder()
	{
		//set border in next empty slot
		for (int i = 0; i <=8; i++)
		{
			GameObject container = GameObject.Find("team_robo_container"+i);
			if (m_nextEmptyIndex < 9)
			{
				if (i == m_nextEmptyIndex)
				{
					//make border active
					Utility.FindTransform(container.transform,"border").gameObject.SetActive(true);
				}
				else
				{
					//deactivate the border
					Utility.FindTransform(container.transform,"border").gameObject.SetActive(false);
				}
			}
			else if (m_nextEmptyIndex >= 9)
			{
				//all team slots are full, clr border
				GameObject container1 = GameObject.Find("team_robo_container8");
				Utility.FindTransform(container.transform,"border").gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Loads the offer data for the selected ladder, then asks for each offer in turn. An item is
	/// fetched only for an index that is not -1; otherwise the field keeps whatever it held before.
	/// </summary>
	public void GetOffers()
	{
		RosterOffers.Instance.ReadRosterOffersData((int)TagProgressionController.Instance.SelectedLadderType);
		
		m_offer1Index = RosterOffers.Instance.IsOffer1Available();
		
		if(m_offer1Index != -1)
		{
			m_offer1 = RosterOffers.Instance.GetOffer1Item(m_offer1Index);
		}
		
		m_offer2Index = RosterOffers.Instance.IsOffer2Available();
		
		if(m_offer2Index != -1)
		{
			m_offer2 = RosterOffers.Instance.GetOffer2Item(m_offer2Index);
		}
	}
	
	/// <summary>
	/// The quest data may be null, and PopulateQuest then skips the quest tile.
	/// </summary>
	public void GetQuests()
	{
		m_questData = RosterQuest.Instance.GetQuestChallenge();
	}
	
	/// <summary>
	/// Offer and quest tiles fill the slots after the first empty one. For example, with 5 robots,
	/// offer 1 lands in slot 6, offer 2 in slot 7 and the quest in slot 8, each moving down one
	/// slot when an earlier tile is skipped. With 6 robots there is room for two offers only, and
	/// with 7 for offer 1 and then the quest. With 8 or more, no tiles are added.
	/// </summary>
	private void PopulateOffersAndQuests()
	{
		if(m_nextEmptyIndex <= 5)
		{
			PopulateOffer1(m_nextEmptyIndex);
			PopulateOffer2(m_nextEmptyIndex);
			PopulateQuest(m_nextEmptyIndex);
		}
		else if (m_nextEmptyIndex == 6)
		{
			PopulateOffer1(m_nextEmptyIndex);
			PopulateOffer2(m_nextEmptyIndex);
		}
		else if (m_nextEmptyIndex == 7)
		{
			PopulateOffer1(m_nextEmptyIndex);
			PopulateQuest(m_nextEmptyIndex);
		}
	}
	
	private void PopulateOffer1(int a_nextEmptySlot)
	{
		if(m_offer1 != null && m_shouldShowOffer1[(int)TagProgressionController.Instance.SelectedLadderType]  && m_offer1Index != -1)
		{
			if (Debug.isDebugBuild)
				Debug.Log("Populating offer " + m_IndexForOffers);
			
			// The slot is the first empty index plus the running offset, which is then raised by 1
			// at the end of this block, so offer 2 and the quest go into later slots.
			int index = a_nextEmptySlot + m_IndexForOffers;
			GameObject container = GameObject.Find("team_robo_container"+index);
			
			container.SetActive(true);
			
			Transform robo_img = Utility.FindTransform(container.transform,"robot_img");
			Texture t = null;
			robo_img.gameObject.SetActive(true);			
			
			Transform offer_rank = Utility.FindTransform(container.transform,"offer_robot_rank");
			
			offer_rank.gameObject.SetActive(true);
			
			Transform offer_bg = Utility.FindTransform(container.transform,"offer_bg");
			offer_bg.gameObject.SetActive(true);
			
			Transform offer_badge = Utility.FindTransform(container.transform,"offer_badge");
			offer_badge.gameObject.SetActive(true);
			
			string path = "byor/legend_thumbnails/" + m_offer1.m_LegendRobotName;
			
			t = (Texture) AssetBundles.LoadResource(path,null, typeof(Texture));
			
			SpriteText rank = Utility.FindTransform(container.transform,"offer_rank").GetComponent<SpriteText>();
			rank.Text = "*"+m_offer1.m_Rank;
			
			SpriteText discount = Utility.FindTransform(container.transform,"offer_discount").GetComponent<SpriteText>();
			discount.Text = m_offer1.m_Discount + "%\noff";
			
			UIButton robo_img_btn = Utility.FindTransform(container.transform,"robot_img").GetComponent<UIButton>();
			if(Debug.isDebugBuild)
				Debug.Log(robo_img_btn.name + " BUTTON NAME");
			// The image's parent takes the offer id as its name. OnClickOffer1 reads that name
			// back with int.Parse to set m_offerID.
			robo_img_btn.transform.parent.name = string.Empty + m_offer1.m_OfferID;
			robo_img_btn.SetValueChangedDelegate(OnClickOffer1);
			
			UIButton offer_img_btn = Utility.FindTransform(container.transform,"offer_bg").GetComponent<UIButton>();
			offer_img_btn.SetValueChangedDelegate(OnClickOffer1);
			
			UIButton offer_btn = Utility.FindTransform(container.transform,"bg").GetComponent<UIButton>();
			offer_btn.SetValueChangedDelegate(OnClickOffer1);
			
			UIButton offer_badge_btn = Utility.FindTransform(container.transform,"offer_badge").GetComponent<UIButton>();
			offer_badge_btn.SetValueChangedDelegate(OnClickOffer1);
			
			if(t != null)
			{
				robo_img.GetComponent<Renderer>().material.SetTexture("_MainTex", t);
			}
			
			m_IndexForOffers = m_IndexForOffers + 1;
		}
	}
	
	private void PopulateOffer2(int a_nextEmptySlot)
	{	
		if(m_offer2 != null && m_shouldShowOffer2[(int)TagProgressionController.Instance.SelectedLadderType] && m_offer2Index != -1)
		{
			if (Debug.isDebugBuild)
				Debug.Log("Populating offer " + m_IndexForOffers);
			
			int index = a_nextEmptySlot + m_IndexForOffers;
			GameObject container = GameObject.Find("team_robo_container"+index);
			
			container.SetActive(true);	
			
			Transform robo_img = Utility.FindTransform(container.transform,"robot_img");
			Texture t = null;
			robo_img.gameObject.SetActive(true);			
			
			Transform offer_rank = Utility.FindTransform(container.transform,"offer_robot_rank");
			offer_rank.gameObject.SetActive(true);
			
			Transform offer_bg = Utility.FindTransform(container.transform,"offer_bg");
			offer_bg.gameObject.SetActive(true);
			
			Transform offer_badge = Utility.FindTransform(container.transform,"offer_badge");
			offer_badge.gameObject.SetActive(true);
			
			// Offer 2's thumbnail is picked by offer id, while offer 1's is picked by legend robot
			// name.
			string path = "byor/custom_thumbnails/roster_offer_robot_" + m_offer2.m_OfferID;
			
			t = (Texture) AssetBundles.LoadResource(path,null, typeof(Texture));
			
			SpriteText rank = Utility.FindTransform(container.transform,"offer_rank").GetComponent<SpriteText>();
			rank.Text = "*"+m_offer2.m_Rank;
			
			SpriteText discount = Utility.FindTransform(container.transform,"offer_discount").GetComponent<SpriteText>();
			discount.Text = m_offer2.m_Discount + "%\noff";
			
			UIButton robo_img_btn = Utility.FindTransform(container.transform,"robot_img").GetComponent<UIButton>();
			robo_img_btn.transform.parent.name = string.Empty + m_offer2.m_OfferID;
			robo_img_btn.SetValueChangedDelegate(OnClickOffer2);
			
			UIButton offer_img_btn = Utility.FindTransform(container.transform,"offer_bg").GetComponent<UIButton>();
			offer_img_btn.SetValueChangedDelegate(OnClickOffer2);
			
			UIButton offer_btn = Utility.FindTransform(container.transform,"bg").GetComponent<UIButton>();
			offer_btn.SetValueChangedDelegate(OnClickOffer2);
			
			UIButton offer_badge_btn = Utility.FindTransform(container.transform,"offer_badge").GetComponent<UIButton>();
			offer_badge_btn.SetValueChangedDelegate(OnClickOffer2);
			
			if(t != null)
			{
				robo_img.GetComponent<Renderer>().material.SetTexture("_MainTex", t);
			}
			
			m_IndexForOffers = m_IndexForOffers + 1;
		}
	}
	
	/// <summary>
	/// The quest tile appears only on ladder 1, only while the controller lists fewer than three
	/// owned robots, and only if quest data was loaded. It does not raise the offset, so it is
	/// always the last tile placed.
	/// </summary>
	private void PopulateQuest(int a_nextEmptySlot)
	{
		if(m_questData != null && TagProgressionController.Instance.m_lstOwnedRobots.Count < 3 && TagProgressionController.Instance.SelectedLadderType == eTagLadderType.TAG_LADDER_1)
		{
			if (Debug.isDebugBuild)
				Debug.Log("Populating quest " + m_IndexForOffers);
			
			int index = a_nextEmptySlot + m_IndexForOffers;
			GameObject container = GameObject.Find("team_robo_container"+index);
			
			container.SetActive(true);			
			Utility.FindTransform(container.transform,"quest_img").gameObject.SetActive(true);
			
			Utility.FindTransform(container.transform,"robot_rank").gameObject.SetActive(true);
			
			Utility.FindTransform(container.transform,"quest_coll").gameObject.SetActive(true);
			
			SpriteText rank = Utility.FindTransform(container.transform,"rank").GetComponent<SpriteText>();
			rank.Text = GetValueText("roster_quest_text");
			
			UIButton quest_btn = Utility.FindTransform(container.transform,"bg").GetComponent<UIButton>();
			quest_btn.SetValueChangedDelegate(OnClickQuest);
			
			UIButton quest_coll_btn = Utility.FindTransform(container.transform,"quest_coll").GetComponent<UIButton>();
			quest_coll_btn.SetValueChangedDelegate(OnClickQuest);
		}
	}
	
	private void CallBackRosterDeleteBtn(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		if(Debug.isDebugBuild)
			Debug.Log ("Roster delete button pressed");
		
		for (int i = 0; i < m_lstRosterRobots.Count; i++)
		{
			// The parent name was set to the robot's name in PopulateTeam. Only the first match
			// moves back to the pool. The screen is redrawn and saved even if nothing matched.
			if (m_lstRosterRobots[i].RobotName == obj.transform.parent.name)
			{
				m_lstOwnedRobots.Add(m_lstRosterRobots[i]);
				m_lstRosterRobots.Remove(m_lstRosterRobots[i]);
				
				SendRGA("Remove_Robot");
				break;
			}
		}
		
		Initialise();
		
		UpdateRosterList();
	}
		
	/// <summary>
	/// Adds the tapped pool robot to the end of the roster while the roster has fewer than nine.
	/// Once nine are chosen, taps do nothing. Below nine, the screen is redrawn and saved even when
	/// no name matches.
	/// </summary>
	private void CallbackOwnedRobotSelected(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		if(Debug.isDebugBuild)
			Debug.Log("CLICKED ON OWNED ROBOT");
		
		
		//Limit should be 9.
		
		if(m_lstRosterRobots.Count < 9)
		{
			for (int i = 0; i < m_lstOwnedRobots.Count; i++)
			{
				if (m_lstOwnedRobots[i].RobotName == obj.name)
				{
					m_lstRosterRobots.Add(m_lstOwnedRobots[i]);
					
					m_lstOwnedRobots.Remove(m_lstOwnedRobots[i]);
					
					SendRGA("Insert_Robot");
					
					break;
				}
			}
			
			Initialise();
			
			UpdateRosterList();
		}
	}
	
	/// <summary>
	/// Finds the robot present in the pool but not in a_ownedRobots by comparing the two lists
	/// position by position, and moves it to the roster. For example, a pool of [A,B,C] against
	/// [A,C] moves B, and against [A,B] reaching the last index moves C. Only the save runs here;
	/// redrawing is left to the caller.
	/// </summary>
	public void AddOfferRobotToRosterList(List<PlayerRobotInfo> a_ownedRobots)
	{
		//Limit should be 9.
		if(m_lstRosterRobots.Count < 9)
		{			
			for (int i = 0; i < m_lstOwnedRobots.Count; i++)
			{
				if(i == m_lstOwnedRobots.Count - 1)
				{
					m_lstRosterRobots.Add(m_lstOwnedRobots[i]);					
					m_lstOwnedRobots.Remove(m_lstOwnedRobots[i]);					
					break;
				}
				if (m_lstOwnedRobots[i].RobotName != a_ownedRobots[i].RobotName)
				{
					m_lstRosterRobots.Add(m_lstOwnedRobots[i]);					
					m_lstOwnedRobots.Remove(m_lstOwnedRobots[i]);					
					break;
				}
			}			
			UpdateRosterList();
		}
	}
	
	private void OnClickOffer1(IUIObject obj)
	{
		CloseHandCTA();
		
		if(Debug.isDebugBuild)
			Debug.Log("OFFER 1 Clicked" + obj.name);
		
		m_isOffer1Clicked = true;
		m_isOffer2Clicked = false;
		// Taps on any of the offer's buttons route here. Marking which offer was tapped and
		// passing this screen to the controller lets the offer popup act on this roster.
		m_offerID = int.Parse(obj.transform.parent.name);
		
		m_objTagControllerHandle.SetTagRosterScreenPtr(this);
		m_objTagControllerHandle.ShowCustomPopUp(ePopupType.TAG_OFFER_POPUP);
		
		//RGA
		SendRGA("Offer1_" + m_offer1.m_LegendRobotName);
	}
	
	/// <summary>
	/// Works like OnClickOffer1, with the flags reversed. Its analytics label comes from a
	/// localized text keyed by the offer id, not from a robot name.
	/// </summary>
	private void OnClickOffer2(IUIObject obj)
	{
		CloseHandCTA();
		
		if(Debug.isDebugBuild)
			Debug.Log("OFFER 2 Clicked " + obj.name);
		
		m_isOffer1Clicked = false;
		m_isOffer2Clicked = true;
		m_offerID = int.Parse(obj.transform.parent.name);
		
		m_objTagControllerHandle.SetTagRosterScreenPtr(this);
		m_objTagControllerHandle.ShowCustomPopUp(ePopupType.TAG_OFFER_POPUP);
		
		//RGA
		SendRGA("Offer2_" + BaseScreen.GetValueText("roster_offer_robot_" + m_offerID.ToString()));
	}
	
	/// <summary>
	/// Passes this screen to the controller and opens the quest popup, then sends a Quest analytics
	/// event.
	/// </summary>
	private void OnClickQuest(IUIObject obj)
	{
		CloseHandCTA();
		
		if(Debug.isDebugBuild)
			Debug.Log("Quest Clicked " + obj.name);
		
		m_objTagControllerHandle.SetTagRosterScreenPtr(this);
		m_objTagControllerHandle.ShowCustomPopUp(ePopupType.TAG_QUEST_POPUP);
		SendRGA("Quest");
	}
	
	/// <summary>
	/// Puts all nine children of your_team back to an empty look and removes the bg tap handler.
	/// PopulateTeam and the offer methods only switch parts on, so this reset is what removes tiles
	/// left from the last draw. The offer offset is reset here as well.
	/// </summary>
	private void ResetTeamContainers()
	{
		m_IndexForOffers = 1;
		GameObject robo_group = GameObject.Find("your_team");
		
		for(int i = 0;i<=8;i++)
		{
			Transform container = robo_group.transform.GetChild(i);
			
			//deactivate all sibling nodes
			Utility.FindTransform(container,"roster_delete_btn").gameObject.SetActive(false);
			
			Utility.FindTransform(container,"bg").GetComponent<UIButton>().Color = new Color (255.0f,255.0f,255.0f,0.3f);
			Utility.FindTransform(container,"bg").GetComponent<UIButton>().SetValueChangedDelegate(null);
			
			Utility.FindTransform(container,"robot_img").gameObject.SetActive(false);
			
			Utility.FindTransform(container,"robot_rank").gameObject.SetActive(false);
			
			Utility.FindTransform(container,"offer_robot_rank").gameObject.SetActive(false);
			
			Utility.FindTransform(container,"offer_bg").gameObject.SetActive(false);
			
			Utility.FindTransform(container,"offer_badge").gameObject.SetActive(false);
			
			Utility.FindTransform(container,"quest_img").gameObject.SetActive(false);
			
			Utility.FindTransform(container,"quest_coll").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Sets up fresh custom robot data for the chosen slot, with zeroed stats and the currently
	/// selected tier, before the part selection screen opens.
	/// </summary>
	private void CreateNewByorSlot(int slot)
	{
		MainController.bIsEditRobot = false;
		MainController.bHidePersonalizeSection = true;
		MainController.m_objCustomRobotData = new CustomRobotData();
		MainController.m_objCustomRobotData.CustomRobotHPS = new APS(0.0f, 0.0f, 0.0f);
		MainController.m_objCustomRobotData.CustomRobotSlot = slot;
		MainController.m_objCustomRobotData.CustomRobotTier = MainController.m_eSelectedTier;
		MainController.m_objCustomRobotData.CustomRobotDisplayName = "PlayerBot";
		
		// Every part with no animation name gets "bluebot", and both arms then take the body's
		// animation name.
		for (int i = 0; i < (int)(ePartType.RBXM_CNT); i++)
		{
			string animName = MainController.m_objCustomRobotData.CustomRobotAnimInfo[i];
			if (string.IsNullOrEmpty(animName))
				MainController.m_objCustomRobotData.CustomRobotAnimInfo[i] = "bluebot";
			
			if (i == (int)(ePartType.LEFTARM) || i == (int)(ePartType.RIGHTARM))
				MainController.m_objCustomRobotData.CustomRobotAnimInfo[i] = MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)(ePartType.BODY)];
		}
	}
	
	/// <summary>
	/// Sends a Roster_Explore event only when analytics are on. The label joins the lower-case
	/// ladder name, the fight number and the action; for example, ladder TAG_LADDER_1 at fight 3
	/// with "Reset" gives "tag_ladder_1;Fight_3;Reset".
	/// </summary>
	private void SendRGA(string val)
	{
		string ladderType = TagProgressionController.Instance.SelectedLadderType.ToString().ToLower();
		string fightNumber = (TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress)).m_iFightNo.ToString();
		
		if(Globals.gRGAEnable)
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Roster_Explore",ladderType + ";Fight_" + fightNumber + ";"+ val,string.Empty,string.Empty,string.Empty);
	}
	
	/// <summary>
	/// Always writes nine fields, each ending in ';', with empty fields for unused slots, then the
	/// total rank and the recommended rating. For example, a custom robot in slot 2 with rank 5 and
	/// a robot named R with rank 7 give "Custom_2_5;R_7;;;;;;;;12;" followed by the recommended
	/// rating.
	/// </summary>
	private void SendRGARobotList()
	{
		string list = string.Empty;
		int totalRating = 0;
		
		for(int i=0;i<9;i++)
		{
			if(i<m_lstRosterRobots.Count)
			{
				if(m_lstRosterRobots[i].IsCustomRobot)
				{
					list+="Custom_" + m_lstRosterRobots[i].CustomRobotData.CustomRobotSlot + "_" + m_lstRosterRobots[i].MyAPS.Rank.ToString();
				}
				else
				{
					list+= m_lstRosterRobots[i].RobotName + "_" + m_lstRosterRobots[i].MyAPS.Rank.ToString();
				}
				totalRating+= m_lstRosterRobots[i].MyAPS.Rank;
			}
			list += ";";
		}
		
		string ratingValues = totalRating.ToString() + ";" + (TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress)).m_iRecommendedRating.ToString();
		
		list+=ratingValues;
		
		if(Globals.gRGAEnable)
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Complete_Roster",list,string.Empty,string.Empty,string.Empty);
	}
}
