/*
 * Runs the prefight screen of a live event, where the player picks one of their eligible robots,
 * finds an opponent and starts the fight. Start caches every UI reference, then wires the button
 * callbacks. ShowScreen and UpdateScreen rebuild the event info, the robot scroll, the offers and
 * the buff icons. A robot picked in the scroll fills the player card and becomes
 * LiveEventsController.Instance.selectedRobot, which finding an opponent, fighting, upgrading and
 * editing all read. LateUpdate ticks the fight countdown, shows a popup once if the event expires,
 * and refreshes every robot's health bar on a fixed period.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Class that handles event prefight screen
/// </summary>
public class EventPrefightScreen : PopupMessageScreen, IScreen
{
	/// <summary>
	/// Rebuilt by CreateRobotsScroll. Row i of the scroll is named i, and listHealthBarTrans[i] and
	/// listHealthTxt[i] belong to the robot at index i of this list, so the three lists must stay
	/// the same length.
	/// </summary>
	List<PlayerRobotInfo> m_listEligibleRobots = new List<PlayerRobotInfo>();

	//Cached references
	private LiveEventsUIController	m_objLiveEventsController;
	
	/// <summary>
	/// Shown once an opponent has been found and hidden again by UpdateScreen.
	/// </summary>
	private Transform	m_transScrollOverlay;

	private UIScrollList m_scrollRobots;
	
	#region PlayerCardVariables
	private UIButton	m_btnAddRobot;
	private Transform	m_transPlayer;
	private Transform	m_transPlayerRoboIcon;
	private SpriteText	m_txtPlayerRoboName;
	private SpriteText	m_txtPlayerRoboRank;
	private Transform	m_transPlayerRoboHealth;
	/// <summary>
	/// Active whenever the selected robot's health is below 100.
	/// </summary>
	private GameObject  regen_effect;
	private SpriteText	m_txtPlayerRoboHealth;
	private Transform	m_transPlayerRps_info;
	private UIButton	m_btnPlayerRps_arrow;
	private SpriteText	m_txtPlayerRps_element;
	private SpriteText	m_txtPlayerRps_desc_text;
	#endregion PlayerCardVariables

	/// <summary>
	/// Shows either a generic tip or the bonus score for a named robot, chosen in
	/// UpdateBonusRewardText.
	/// </summary>
	private SpriteText m_txtBonusReward;

	#region OpponentCardVariables
	private Transform	m_transOpponent;
	private Transform	m_transOpponentInfo;
	private Transform	m_transOppRobotIcon;
	private SpriteText	m_txtOppRoboName;
	private SpriteText	m_txtOppRoboRank;
	private Transform	m_transOppRps_info;
	private UIButton	m_btnOppRps_arrow;
	private SpriteText	m_txtOppRps_element;
	private SpriteText	m_txtOppRps_desc_text;
	/// <summary>
	/// Hidden by UpdateOppRobotCard when the opponent card appears, and shown again by
	/// UpdateScreen.
	/// </summary>
	private UIButton    m_btnFindOpp;
	#endregion OpponentCardVariables

	//Fight Button group variables
	private Transform   m_transFight;
	private UIButton    m_btnFight;
	/// <summary>
	/// Stays hidden until LateUpdate starts ticking the countdown.
	/// </summary>
	private SpriteText  m_txtCountDown;

	#region EventInfoVariables
	private GameObject  m_goMilestoneBar;
	private UIButton    m_btnMilestoneBar;
	private SpriteText  m_txtCurrMilestone;
	private Transform	m_transEventInfo;
	private SpriteText  m_txtWinstreakVal;
	private SpriteText  m_txtMultiplierVal;
	private SpriteText  m_txtTotalEventPoints;
	private SpriteText  m_txtFightPoints;
	/// <summary>
	/// First sweeps the meter pointer from 0 to -180 degrees on z, then turns it to the angle from
	/// GetPointerValue.
	/// </summary>
	private TweenRotation m_PointerRotationTween;
	#endregion EventInfoVariables

	//Join screen button group variables
	private UIButton    m_btnPlayerBuff;
	private UIButton    m_btnHeal;

	//Card screen button group variables
	private UIButton    m_btnOpponentBuff;
	private UIButton    m_btnUpgrade;
	private UIButton    m_btnEdit;
	private Transform   m_transLegendOffer;
	private Transform   m_transBYOROffer;

	//Types to store cached data
	static int m_iIndex = 0;
	static int m_iSubIndex = 0;

	/// <summary>
	/// Seconds left before the fight starts on its own. StartCountDown sets it to
	/// FightCountDownTime.
	/// </summary>
	private float countDownTimer = 0.0f;
	/// <summary>
	/// Set by StartCountDown once an opponent is found. While it is true, the heal button stays
	/// disabled.
	/// </summary>
	private bool runCountDown = false;
	/// <summary>
	/// Set while the buff popup is open, so the countdown holds its value. UpdatePlayerBuff clears
	/// it.
	/// </summary>
	private bool pauseCountDown = false;
	private float FightCountDownTime = 10.0f;
	/// <summary>
	/// Seconds until the next health refresh in LateUpdate. UpdateScreen replaces the initial 10
	/// with healthUpdateFreq.
	/// </summary>
	private float updateTime = 10.0f;

	/// <summary>
	/// Makes the expiry popup show only once. UpdateScreen clears it again.
	/// </summary>
	private bool m_bIsEventExpired = false;

	/// <summary>
	/// Per-row health bar and health text, filled in step with m_listEligibleRobots so LateUpdate
	/// can reach them by index.
	/// </summary>
	List<Transform> listHealthBarTrans = new List<Transform>();
	List<SpriteText> listHealthTxt  =new List<SpriteText>();

	/// <summary>
	/// Index of the row picked in the scroll, or -1 before any pick. LateUpdate mirrors health onto
	/// the player card only for this row.
	/// </summary>
	private int selectedIndex = -1;
	/// <summary>
	/// Row background tint for robots with health above zero. Robots at zero health get red
	/// instead.
	/// </summary>
	Color bgColor = new Color(0.36078432f, 0.39215687f, 0.54901963f);

	#region Screen_Call_Backs

	// Use this for initialization
	void Start () 
	{
		// GetAllHandler has to run before InitScreen, because InitScreen attaches callbacks to the
		// button fields that GetAllHandler fills. Reversed, those fields would still be null.
		base.Start();
		GetAllHandler(); 
		InitScreen();
	}

	/// <summary>
	/// Transform.Find takes a path relative to its parent. If a child is renamed in the prefab,
	/// Find returns null and the chained GetComponent throws.
	/// </summary>
	public void GetAllHandler()
	{
		// The controller is looked up by object name only once. Later calls reuse the cached
		// reference.
		if(m_objLiveEventsController == null)
			m_objLiveEventsController = GameObject.Find("LiveEventsUIController").GetComponent<LiveEventsUIController>();

		m_transScrollOverlay = Utility.FindTransform(m_CB, "overlay");
		m_scrollRobots = Utility.FindTransform(m_CB, "robots_scroll").GetComponent<UIScrollList>();
		m_btnAddRobot = Utility.FindTransform(m_CB, "add_btn").GetComponent<UIButton>();

		#region PlayerCardVariables
		m_transPlayer   = Utility.FindTransform(m_CM, "player");
		m_transPlayerRoboIcon   = m_transPlayer.Find("robot_img");
		m_txtPlayerRoboName     = m_transPlayer.Find("name_bg/robot_name").GetComponent<SpriteText>();
		m_txtPlayerRoboRank     = m_transPlayer.Find("rank_bg/robot_rank").GetComponent<SpriteText>();
		m_transPlayerRoboHealth = m_transPlayer.Find("health_bg/health_empty/health_fill");
		regen_effect = m_transPlayer.Find("health_bg/regen_effect").gameObject;
		m_txtPlayerRoboHealth   = m_transPlayer.Find("health_bg/health_txt").GetComponent<SpriteText>();
		m_transPlayerRps_info   = m_transPlayer.Find("rps_info");
		m_btnPlayerRps_arrow    = m_transPlayerRps_info.Find("rps_arrow").GetComponent<UIButton>();
		m_txtPlayerRps_element  = m_transPlayerRps_info.Find("rps_element").GetComponent<SpriteText>();
		m_txtPlayerRps_desc_text  = m_transPlayerRps_info.Find("rps_desc_text").GetComponent<SpriteText>();
		#endregion PlayerCardVariables

		m_txtBonusReward        = m_CM.Find("bonus_reward_txt").GetComponent<SpriteText>();

		# region OpponentCardVariables
		m_transOpponent = Utility.FindTransform(m_CM, "opponent");
		m_transOpponentInfo = m_transOpponent.Find("robot_info");
		m_transOppRobotIcon = m_transOpponentInfo.Find("robot_img");
		m_txtOppRoboName    = m_transOpponentInfo.Find("name_bg/robot_name").GetComponent<SpriteText>();
		m_txtOppRoboRank    = m_transOpponentInfo.Find("rank_bg/robot_rank").GetComponent<SpriteText>();
		m_btnFindOpp = m_transOpponent.Find("find_opp_btn").GetComponent<UIButton>();
		m_transOppRps_info  = m_transOpponentInfo.Find("rps_info");
		m_btnOppRps_arrow   = m_transOppRps_info.Find("rps_arrow").GetComponent<UIButton>();
		m_txtOppRps_element = m_transOppRps_info.Find("rps_element").GetComponent<SpriteText>();
		m_txtOppRps_desc_text = m_transOppRps_info.Find("rps_desc_text").GetComponent<SpriteText>();
		#endregion OpponentCardVariables

		//Fight Button group variables
		m_transFight = m_RB.Find("fight");
		m_btnFight = m_transFight.Find("fight_btn").GetComponent<UIButton>();
		m_txtCountDown = m_transFight.Find("fight_start_text").GetComponent<SpriteText>();

		#region EventInfoVariables
		m_goMilestoneBar = m_CM.Find("milestone_section/milestone_bar").gameObject;
		m_btnMilestoneBar = m_CM.Find("milestone_section/milestone_bar/progress_bar").GetComponent<UIButton>();
		
        m_txtCurrMilestone = m_CM.Find("milestone_section/cur_milestone_text").GetComponent<SpriteText>();

		m_transEventInfo = Utility.FindTransform(m_CM, "event_info");
		m_txtWinstreakVal = m_transEventInfo.Find("winsteak_value").GetComponent<SpriteText>();
		m_txtMultiplierVal = m_transEventInfo.Find("multiplier_value").GetComponent<SpriteText>();
		m_txtTotalEventPoints = m_transEventInfo.Find("total_event_points").GetComponent<SpriteText>();
		m_txtFightPoints = m_CM.Find("vs_section/rewad_bg/fight_points_text/fight_points").GetComponent<SpriteText>();
		m_PointerRotationTween = Utility.FindTransform(m_CM, "speedo_meter_bar").GetComponent<TweenRotation>();
		#endregion EventInfoVariables

		//Join screen button group variables
		m_btnPlayerBuff = m_CM.Find("player_buff").GetComponent<UIButton>();
		m_btnHeal = m_CM.Find("heal_btn").GetComponent<UIButton>();

		//Card screen button group variables
		m_btnOpponentBuff = m_CM.Find("opponent_buff").GetComponent<UIButton>();
		// The upgrade and edit buttons are found under m_LB, and the offer slots under m_CB.
		m_btnUpgrade = m_LB.Find("upgrade_btn").GetComponent<UIButton>();
		m_btnEdit = m_LB.Find("edit_btn").GetComponent<UIButton>();
		m_transLegendOffer = m_CB.Find("scroll_bg/legend_offer");
		m_transBYOROffer = m_CB.Find("scroll_bg/byor_offer");

	}

	public void InitScreen()
	{
		// Each delegate fires on the button's value change. Upgrade and edit share one callback
		// that switches on the object name, so those buttons must keep the names "upgrade_btn" and
		// "edit_btn".
		m_btnPlayerBuff.SetValueChangedDelegate(CallbackBuffBtnClicked);
		m_btnHeal.SetValueChangedDelegate(CallbackHealBtnClicked);
		m_btnFindOpp.SetValueChangedDelegate(CallbackFindOppClicked);
		m_btnFight.SetValueChangedDelegate(CallbackFightBtnClicked);

		m_btnUpgrade.SetValueChangedDelegate(CallbackUpgradeOrEditBtnClicked);
		m_btnEdit.SetValueChangedDelegate(CallbackUpgradeOrEditBtnClicked);
		m_btnAddRobot.SetValueChangedDelegate(CallAddRobotBtnClicked);
	}

	public void HideScreen()
	{
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Calling it with no arguments keeps the static index and subindex from an earlier call,
	/// because zero never overwrites them.
	/// </summary>
	public void ShowScreen(int index = 0, int subIndex = 0)
	{
		if(index != 0)
		{
			m_iIndex = index;
		}

		if(subIndex != 0)
		{
			m_iSubIndex = subIndex;
		}

		this.gameObject.SetActive(true);

		UpdateScreen();

		ChangSpriteTextObject();

		// If the screen opens offline, the controller is told right away. The countdown in
		// LateUpdate also stops ticking while offline.
		if(!InternetCheker.bInternetAvailable)
		{
			m_objLiveEventsController.OnInternetConnectivityStatusChange(false);
		}
	}

	/// <summary>
	/// Puts the screen back in its pre-opponent state. UpdateOfferSection must come after
	/// CreateRobotsScroll, because it reads the eligible-robot count that CreateRobotsScroll
	/// fetches. If no robot is eligible, CreateRobotsScroll returns early but the remaining steps
	/// still run.
	/// </summary>
	public void UpdateScreen()
	{
		updateTime = LiveEventsController.Instance.healthUpdateFreq;
		// Clearing the flag lets the expiry popup fire again after a fresh show.
		m_bIsEventExpired = false;

		UpdateEventInfo();
		CreateRobotsScroll();
		UpdateOfferSection();
		UpdatePlayerBuff();
		// INVALID hides the opponent buff container until an opponent is found.
		UpdateOpponentBuff(eTappableBuff.INVALID);
		UpdateBonusRewardText();

		// Hides the overlay, the opponent info, the fight group and the countdown, and shows Find
		// Opponent again.
		m_transScrollOverlay.gameObject.SetActive(false);
		m_transOpponentInfo.gameObject.SetActive(false);
		m_transFight.gameObject.SetActive(false);
		m_btnFindOpp.gameObject.SetActive(true);
		m_txtCountDown.gameObject.SetActive(false);
	}

	public void ShowPanel(string strPanelName)
	{

	}

	public void HidePanel()
	{

	}

	/// <summary>
	/// Back navigation is handled by HandleBackKey instead.
	/// </summary>
	public string GetBackScreenName()
	{
		//if no previous screen return NONE
		return "NONE";
	}

	public void HandleBackKey()
	{
		// The fight group is visible only after an opponent was found. In that state, back starts
		// the fight at once; otherwise it returns to the event selection screen.
		if (m_transFight.gameObject.activeSelf)
			CallbackFightBtnClicked(null);
		else
			m_objLiveEventsController.ShowScreen("EventSelectionScreen");
	}

	public int GetIndex()
	{
		return m_iIndex;
	}

	public int GetSubIndex()
	{
		return m_iSubIndex;
	}
	#endregion Screen_CALL_Backs

	#region UpdateMethods
	//Update methods to effect the change in data based on changes in prefight data
	void UpdateEventInfo()
	{
        // A milestone target of -1 means every milestone is already reached. The bar is then
        // hidden and a completion text is shown.
        if (LiveEventsController.Instance.selectedEvent.GetCurrentAchivableMileStonePoints() != -1)
        {
            m_goMilestoneBar.SetActive(true);
            m_txtCurrMilestone.Text = GetValueText("milestone_text") 
            + " " + LiveEventsController.Instance.selectedEvent.GetCurrentMileStoneNumber()
            + " : " + LiveEventsController.Instance.selectedEvent.GetScorePoints() 
            + "/" + LiveEventsController.Instance.selectedEvent.GetCurrentAchivableMileStonePoints()
            ;
            // The bar is scaled by score over target. For example, score 150 with target 200 gives
            // scale 0.75, the label "75%" and the text "… : 150/200".
            float scale = ((float)LiveEventsController.Instance.selectedEvent.GetScorePoints())/((float)LiveEventsController.Instance.selectedEvent.GetCurrentAchivableMileStonePoints());
            m_btnMilestoneBar.transform.localScale = new Vector3(scale, 1f, 1f);
            m_btnMilestoneBar.Text = ((int)(scale * 100f)) + "%";
        }
        else
        {
            m_txtCurrMilestone.Text = GetValueText("all_milestones_achieved");
            m_goMilestoneBar.SetActive(false);
        }

		m_txtWinstreakVal.Text = LiveEventsController.Instance.selectedEvent.GetWinSteak().ToString();
		// The "#0.00" format always shows two decimals, so a multiplier of 1.5 reads "X 1.50".
		m_txtMultiplierVal.Text = "X " + LiveEventsController.Instance.selectedEvent.GetMultiplier().ToString("#0.00");
		m_txtTotalEventPoints.Text = LiveEventsController.Instance.selectedEvent.GetScorePoints().ToString();
		// Fight points are the selected difficulty's points times the multiplier, truncated toward
		// zero. For example, 100 × 1.33 = 133.0 shows 133, and 120 × 1.25 shows 150.
		int fightPoint = (int)((LiveEventsController.Instance.selectedEvent.GetDifficultyPoints(LiveEventsController.Instance.selectedEvent.selectedDifficulty))* (LiveEventsController.Instance.selectedEvent.GetMultiplier()));
		m_txtFightPoints.Text = fightPoint.ToString();
	}

	//To update the player buff
	public void UpdatePlayerBuff()
	{
		// Each child of the buff button is named after an eTappableBuff member, matched after
		// ToUpper. Enum.Parse throws if a child name is not a member. Only the child for the
		// current buff is shown, and none is shown if nothing matches.
		for(int i = 0; i < m_btnPlayerBuff.transform.childCount; i++)
		{
			eTappableBuff eBuff = (eTappableBuff)Enum.Parse(typeof(eTappableBuff), m_btnPlayerBuff.transform.GetChild(i).name.ToUpper());
			m_btnPlayerBuff.transform.GetChild(i).gameObject.SetActive(SecureData.UserData.Instance.CurrentTappableBuff == eBuff);
		}
		// Resumes a countdown paused by CallbackBuffBtnClicked, but only if one was started.
		if (runCountDown)
			ResumeCountDown();
	}

	//To update the opponent buff
	public void UpdateOpponentBuff(eTappableBuff eOppBuff)
	{
		// For INVALID the whole container is hidden. Otherwise only the child named after the
		// opponent's buff is shown, parsed the same way as the player buffs.
		if(eOppBuff == eTappableBuff.INVALID)
			m_btnOpponentBuff.gameObject.SetActive(false);
		else
		{
			m_btnOpponentBuff.gameObject.SetActive(true);
			for(int i = 0; i < m_btnOpponentBuff.transform.childCount; i++)
			{
				eTappableBuff eBuff = (eTappableBuff)Enum.Parse(typeof(eTappableBuff), m_btnOpponentBuff.transform.GetChild(i).name.ToUpper());
				m_btnOpponentBuff.transform.GetChild(i).gameObject.SetActive(eOppBuff == eBuff);
			}
		}
	}

	void UpdateBonusRewardText()
	{
		// With no bonus robot name, a generic tip is shown. Otherwise the localized format
		// receives the name, league and bonus score as arguments 0, 1 and 2.
		if(string.IsNullOrEmpty(LiveEventsController.Instance.selectedEvent.m_sBonusScoreRoboName))
			m_txtBonusReward.Text = GetValueText("event_tip_text");
		else
			m_txtBonusReward.Text = string.Format(GetValueText("bonus_reward_text"), LiveEventsController.Instance.selectedEvent.m_sBonusScoreRoboName, LiveEventsController.Instance.selectedEvent.m_eBonusScoreRoboLeague, LiveEventsController.Instance.selectedEvent.m_iBonusScore);
	}
	#endregion UpdateMethods
	#region CallBack
		void CallbackBuffBtnClicked(IUIObject obj)
		{
			// Pausing stops LateUpdate from starting the fight while the buff popup is open.
			// UpdatePlayerBuff resumes it.
			if(runCountDown)
				PauseCountDown();
			m_objLiveEventsController.ShowCustomPopUp(ePopupType.TAPPABLE_BUFF);
		}

		void CallbackHealBtnClicked(IUIObject obj)
		{
			m_objLiveEventsController.ShowCustomPopUp(ePopupType.ROBOT_HEAL_POPUP);
		}

		//Robots Scroll
		void CreateRobotsScroll()
		{
			// The eligible list is fetched again, and the per-row health lists are cleared first
			// so their indices line up with the new rows.
			m_listEligibleRobots  = LiveEventsController.Instance.selectedEvent.GetEligibleRobots();
			listHealthBarTrans.Clear();
			listHealthTxt.Clear();
			// Null or empty both count as no eligible robot. The popup's OK returns to event
			// selection, and the scroll is not rebuilt.
			if(m_listEligibleRobots == null || m_listEligibleRobots.Count <= 0)
			{
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_eligible_robot_text"), null, (IUIObject obj)=>
				                 {
				                 	SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
				                 	ClosePopUpMessage();

				                 	m_objLiveEventsController.ShowScreen("EventSelectionScreen");
				                 }
				                 );

				return;
			}

			// If the previously selected robot is no longer eligible, the selection is dropped, so
			// the loop below falls back to the first row.
			if(LiveEventsController.Instance.selectedRobot != null)
			{
				PlayerRobotInfo prInfo = null;
				prInfo = m_listEligibleRobots.Find(entry=>
				                                   {
				                                   	return Globals.Equals(entry.RobotName, LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName);
				                                   }
				                                   );

				if(prInfo == null)
					LiveEventsController.Instance.selectedRobot = null;
			}

			if(m_scrollRobots.Count > 0)
			{
				m_scrollRobots.ClearList(true);
			}

			int index = 0;
			for(int i = 0; i < m_listEligibleRobots.Count;i++)
			{
				// Each row is a new prefab instance named after its index. CallbackRobotSelected
				// turns that name back into the list index.
				GameObject go = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/LiveEvents/event_robot_container", null ,typeof(GameObject)));

				go.name = i.ToString();

				m_scrollRobots.AddItem(go);

				Transform transRobotIcon = go.transform.Find("robot_bg/robot_icon");

				Texture objRobotIcon = null;
				// Custom robots use their slot's icon snapshot. Other robots load a thumbnail by
				// name, so a robot named X loads "byor/legend_ingame_icons/X_thumbnail". If the
				// texture fails to load, the prefab's own texture stays.
				if(m_listEligibleRobots[i].IsCustomRobot) {
					objRobotIcon = Utility.GetRobotSnapshot(m_listEligibleRobots[i].CustomRobotData.CustomRobotSlot, eSnapshotType.ICON);
				}
				else{
					string strTexturePath = "byor/legend_ingame_icons/" + m_listEligibleRobots[i].RobotName + "_thumbnail";
					objRobotIcon = (Texture)AssetBundles.LoadResource(strTexturePath,null,typeof(Texture));
				}

				if(objRobotIcon != null) 
					transRobotIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", objRobotIcon);

                // Health is treated as a percentage. For example, 65.4 gives a bar scale of 0.654
                // and the text "65".
                float Health = LiveEventsController.Instance.UpdateRobotHealth(m_listEligibleRobots[i]);

                Transform trans_health_fill = go.transform.Find("health_bg/health_empty/health_fill");
                trans_health_fill.localScale = new Vector3(Health / 100f, 1f, 1f);
				listHealthBarTrans.Add(trans_health_fill);

                SpriteText txt_health = go.transform.Find("health_bg/health_txt").GetComponent<SpriteText>();
                txt_health.Text = ((int)Health).ToString();
				listHealthTxt.Add(txt_health);

                SpriteText txt_RobotRank = go.transform.Find("rank_bg/robot_rank").GetComponent<SpriteText>();
				txt_RobotRank.Text = "* " + m_listEligibleRobots[i].MyAPS.Rank;

                UIRadioBtn radioBtn = go.transform.Find("selection").GetComponent<UIRadioBtn>();
				radioBtn.SetValueChangedDelegate(CallbackRobotSelected);

                Transform trans_lowHealth = go.transform.Find("low_health");
				// Zero health passes the second offset to HideTransform; any positive health
				// passes the first.
				Utility.HideTransform(trans_lowHealth, Health > 0 ? -50f : -1.5f);

                UIButton btn_bg = go.transform.Find("robot_bg").GetComponent<UIButton>();
				// Only a health of exactly 0 tints the row red.
				btn_bg.SetColor(Health == 0 ? Color.red : bgColor);

				// Marks the row whose name matches the selected robot, or row 0 when nothing is
				// selected. Because a stale selection was cleared above, a match exists. If names
				// repeat, the last match decides which row is scrolled to.
				if(LiveEventsController.Instance.selectedRobot != null)
				{
					if(Globals.Equals(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName,
					                  m_listEligibleRobots[i].RobotName))
					{
						index = i;
						radioBtn.Value = true;
					}
				}
				else if(i == 0)
				{
					index = i;
					radioBtn.Value = true;
				}
			}

			// Brings the marked row into view.
			m_scrollRobots.ScrollToItem(index, 0.0f);
		}

		void CallbackRobotSelected(IUIObject obj)
		{
			SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
			// The radio delegate fires on both checking and unchecking, so only a newly checked
			// row is handled.
			if(((UIRadioBtn)obj).Value)
			{
				{
					// The row's container name is its index in m_listEligibleRobots. The player
					// card is filled first, then selectedRobot is replaced with that robot and its
					// current health percent.
					int index = Globals.ConvertToInt(obj.Container.name);
					selectedIndex = index;
					
					UpdatePlayerRobotCard(index);

					LiveEventsController.Instance.selectedRobot = new SelectedRobot(m_listEligibleRobots[index], LiveEventsController.Instance.GetHealthInPercent(m_listEligibleRobots[index].RobotName));
				}
			}
		}

		void UpdateOfferSection()
		{
			// The static offer slots are cleared on every refresh so RobotOfferPopup never opens a
			// stale offer.
			RobotOfferPopup.m_objLegendInfo = null;
			RobotOfferPopup.m_objBYORInfo = null;

			m_transLegendOffer.gameObject.SetActive(false);
			m_transBYOROffer.gameObject.SetActive(false);

			if(m_listEligibleRobots != null)
			{
				// A legend offer is considered only with fewer than 4 eligible robots, and is
				// shown only if that robot is not owned. A BYOR offer needs fewer than 5. For
				// example, with 4 robots only the BYOR offer can appear, and with 3 both can.
				if(m_listEligibleRobots.Count < 4)
				{
					RobotOfferPopup.m_objLegendInfo = RobotOffersHandler.Instance.GetLegendOffer(eGameModes.LIVE_EVENTS);
					
					if(RobotOfferPopup.m_objLegendInfo != null && !COwnedRobotsInfo.Instance.IsStageRobotOwned(RobotOfferPopup.m_objLegendInfo.m_sRobotName, RobotOfferPopup.m_objLegendInfo.m_eLeague))
					{
                        m_transLegendOffer.gameObject.SetActive(true);

                        Transform transLegendIcon = m_transLegendOffer.Find("robot_img");
                        string strlegendTexturePath = "byor/legend_thumbnails/" + RobotOfferPopup.m_objLegendInfo.m_sRobotName;
                        Texture objLegendIcon = AssetBundles.LoadResource(strlegendTexturePath, null, typeof(Texture)) as Texture;
                        if(objLegendIcon != null)	transLegendIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", objLegendIcon);

                        SpriteText txt_Rank = m_transLegendOffer.Find("offer_robot_rank/offer_rank").GetComponent<SpriteText>();
                        txt_Rank.Text = "*" + RobotOfferPopup.m_objLegendInfo.m_iRank;

                        SpriteText txt_Discount = m_transLegendOffer.Find("offer_badge/offer_discount").GetComponent<SpriteText>();
                        // The discount array is indexed by Globals.UserType cast to int, so it
                        // needs an entry for every user type.
                        txt_Discount.Text = RobotOfferPopup.m_objLegendInfo.m_arrDisc[(int)Globals.UserType]+"% off";

                        UIButton btn_bg = m_transLegendOffer.Find("offer_bg").GetComponent<UIButton>();
                        btn_bg.SetValueChangedDelegate(CallbackOfferSelected);
                    }
				}

				if(m_listEligibleRobots.Count < 5)
				{
					RobotOfferPopup.m_objBYORInfo = RobotOffersHandler.Instance.GetBYOROffer(eGameModes.LIVE_EVENTS);
					
					if(RobotOfferPopup.m_objBYORInfo != null)
					{
                        m_transBYOROffer.gameObject.SetActive(true);

                        Transform transBYORIcon = m_transBYOROffer.Find("robot_img");
                        // BYOR thumbnail paths use the offer robot's name trimmed and lower-cased,
                        // while the legend path uses the name as stored.
                        string strBYORTexturePath = "byor/robot_offer_thumbnails/" + RobotOfferPopup.m_objBYORInfo.m_sRobotName.Trim().ToLower();
                        Texture byorIcon = AssetBundles.LoadResource(strBYORTexturePath, null, typeof(Texture)) as Texture;
                        if(byorIcon != null)	transBYORIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", byorIcon);

                        SpriteText txt_Rank = m_transBYOROffer.Find("offer_robot_rank/offer_rank").GetComponent<SpriteText>();
                        txt_Rank.Text = "*" + RobotOfferPopup.m_objBYORInfo.m_iRank;

                        SpriteText txt_Discount = m_transBYOROffer.Find("offer_badge/offer_discount").GetComponent<SpriteText>();
                        txt_Discount.Text = RobotOfferPopup.m_objBYORInfo.m_arrDisc[(int)Globals.UserType] + "% off";

                        UIButton btn_bg = m_transBYOROffer.Find("offer_bg").GetComponent<UIButton>();
                        btn_bg.SetValueChangedDelegate(CallbackOfferSelected);
                    }
				}
			}
		}

		void CallbackOfferSelected(IUIObject obj)
		{
			SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
			// Both offer buttons share this callback. A parent whose name contains "legend"
			// selects the legend offer; any other parent selects BYOR.
			RobotOfferPopup.m_eSelOfferType = Globals.Contains(obj.transform.parent.name, "legend") ? OFFER_TYPE.LEGEND : OFFER_TYPE.BYOR;
			m_objLiveEventsController.ShowCustomPopUp(ePopupType.ROBOT_OFFER_POPUP);
		}

		/// <summary>
		/// Owned robot data is reloaded first, because the rebuilt scroll and the offer checks both
		/// read it.
		/// </summary>
		public void UpdateAfterOfferPurchase()
		{
			LiveEventsController.Instance.LoadOwnedRobotData();
			
			CreateRobotsScroll();
			UpdateOfferSection();
		}

		/// <summary>
		/// Fills the player card from m_listEligibleRobots[index]. Custom robots show a portrait
		/// snapshot, and other robots show a bio card loaded from a path built from their name.
		/// </summary>
		void UpdatePlayerRobotCard(int index)
		{
			Texture objRobotTexture = null;
			if(m_listEligibleRobots[index].IsCustomRobot) {
				objRobotTexture = Utility.GetRobotSnapshot(m_listEligibleRobots[index].CustomRobotData.CustomRobotSlot, eSnapshotType.PORTRAIT);
			}
			else
            {
                string strTexturePath = "robotscards_ab/robot_bios_cards_medium/" + m_listEligibleRobots[index].RobotName + "_card_0";
                objRobotTexture = (Texture)AssetBundles.LoadResource(strTexturePath, null, typeof(Texture));
			}
			
			if(objRobotTexture != null)
				m_transPlayerRoboIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", objRobotTexture);
			
			m_txtPlayerRoboName.Text = m_listEligibleRobots[index].RobotDisplayName.ToUpper();
			m_txtPlayerRoboRank.Text = "* " + m_listEligibleRobots[index].MyAPS.Rank.ToString();
			
			float health = LiveEventsController.Instance.GetHealthInPercent(m_listEligibleRobots[index].RobotName);
			m_transPlayerRoboHealth.localScale = new Vector3(health/100f, 1f, 1f);
			m_txtPlayerRoboHealth.Text = ((int)health).ToString();

			// Heal is available only before a countdown starts and only below full health.
			if(!runCountDown)
				m_btnHeal.controlIsEnabled = health < 100;
			else
				m_btnHeal.controlIsEnabled = false;

			regen_effect.SetActive(health<100);
			// The heal button pulses only at zero health. Its scale is reset so a stopped tween
			// does not leave it half-scaled.
			m_btnHeal.GetComponent<TweenScale>().enabled = health == 0;
			m_btnHeal.transform.localScale = Vector3.one;
			
			// Only custom robots can carry an element; any other robot counts as NONE and hides
			// the RPS panel. Otherwise the panel shows the element symbol and the robot's damage
			// percent.
			eElement reqElem = m_listEligibleRobots[index].IsCustomRobot ? m_listEligibleRobots[index].CustomRobotData.IsAnyPartElement() : eElement.NONE;
			if(reqElem == eElement.NONE)
			{
				m_transPlayerRps_info.gameObject.SetActive(false);
			}
			else
			{
				float damagePercent = RPSsystem.Instance.GetDamagePercent(m_listEligibleRobots[index]);

				m_transPlayerRps_info.gameObject.SetActive(true);
                m_btnPlayerRps_arrow.gameObject.SetActive(false);
				
				m_txtPlayerRps_element.Text = Globals.GetElementSymbol(reqElem);
				m_txtPlayerRps_desc_text.Color = Color.white;
				m_txtPlayerRps_desc_text.Text = damagePercent.ToString("0.00") + " % " + GetValueText("rps_damage");
			}
		}

		void CallbackFindOppClicked(IUIObject obj)
		{
			SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
				// A robot at 1% health or less cannot search. It gets a popup, and nothing else
				// changes.
				if(LiveEventsController.Instance.GetHealthInPercent(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName) <= 1)
				{
					ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("low_health_text"), null, (IUIObject callback)=>
					{
					SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
					}
					);
				}
				else{
			// After an opponent is found, the edit, upgrade and heal buttons are locked, the
			// scroll overlay is shown, and the user buff is switched off through
			// SetUserData(false). Then the countdown starts.
			Globals.opponentRobot = LiveEventsController.Instance.GetOpponentRobot(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo, LiveEventsController.Instance.selectedEvent);
			UpdateOppRobotCard();

			UpdateOpponentBuff(Globals.opponentRobot.tappableBuff);

			ResetDiffMeterAnim();

			m_btnEdit.controlIsEnabled = false;
			m_btnUpgrade.controlIsEnabled = false;
			m_btnHeal.controlIsEnabled = false;
			m_transScrollOverlay.gameObject.SetActive(true);
			m_objLiveEventsController.SetUserData(false);		//Deactivate user buff after selecting opponent

			StartCountDown();

			// eOppRobReqElem comes from the player's robot and eRobReqElem from the opponent's.
			// Only custom robots carry an element.
			eElement eOppRobReqElem = LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.IsCustomRobot ? LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.CustomRobotData.IsAnyPartElement() :
				eElement.NONE;
			eElement eRobReqElem = Globals.opponentRobot.IsCustomRobot ? Globals.opponentRobot.CustomRobotData.IsAnyPartElement() : eElement.NONE;

			// Comparison text is shown only when both robots have an element. Otherwise the
			// opponent panel is hidden and the player panel keeps what UpdatePlayerRobotCard set.
			if(eOppRobReqElem != eElement.NONE && eRobReqElem != eElement.NONE)
			{
				//Player RPS INFO
				m_transPlayerRps_info.gameObject.SetActive(true);
				m_transOppRps_info.gameObject.SetActive(true);

				// Index 0 holds the player's percentage and index 1 the opponent's.
				float[] rpsPercent = RPSsystem.Instance.GetRPSDamagePercent(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo, Globals.opponentRobot);
				
				
				// If either value is zero, both sides read as neutral and both arrows are hidden.
				if(rpsPercent[0] == 0 || rpsPercent[1] == 0)
				{
					m_txtPlayerRps_desc_text.Text = GetValueText("elemental_neutral_text");
					m_txtPlayerRps_desc_text.Color = Color.white;
					m_btnPlayerRps_arrow.gameObject.SetActive(false);
					
					m_txtOppRps_desc_text.Text = GetValueText("elemental_neutral_text");
					m_txtOppRps_desc_text.Color = Color.white;
					m_btnOppRps_arrow.gameObject.SetActive(false);
					m_txtOppRps_element.Text = Globals.GetElementSymbol(eRobReqElem);
				}
				else if(rpsPercent[0] > 0)
				{
					m_txtPlayerRps_desc_text.Text = rpsPercent[0].ToString("0.00") + " % " + GetValueText("rps_damage");
					m_txtPlayerRps_desc_text.Color = Color.green;
					m_btnPlayerRps_arrow.gameObject.SetActive(true);
					
					m_btnPlayerRps_arrow.Color = Color.green;
					m_btnPlayerRps_arrow.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
					
					m_txtOppRps_desc_text.Text = rpsPercent[1].ToString("0.00") + " % " + GetValueText("rps_damage");
					m_txtOppRps_desc_text.Color = Color.red;
					m_txtOppRps_element.Text = Globals.GetElementSymbol(eRobReqElem);
					m_btnOppRps_arrow.gameObject.SetActive(true);
					
					m_btnOppRps_arrow.Color = Color.red;
					m_btnOppRps_arrow.transform.localEulerAngles = new Vector3(0f, 0f, -90f);
				}
				else
				{
					m_txtPlayerRps_desc_text.Text = rpsPercent[0].ToString("0.00") + " % " + GetValueText("rps_damage");
					m_txtPlayerRps_desc_text.Color = Color.red;
					m_btnPlayerRps_arrow.gameObject.SetActive(true);
					
					m_btnPlayerRps_arrow.Color = Color.red;
					m_btnPlayerRps_arrow.transform.localEulerAngles = new Vector3(0f, 0f, -90f);
					
					m_txtOppRps_desc_text.Text = rpsPercent[1].ToString("0.00") + " % " + GetValueText("rps_damage");
					m_txtOppRps_desc_text.Color = Color.green;
					m_txtOppRps_element.Text = Globals.GetElementSymbol(eRobReqElem);
					m_btnOppRps_arrow.gameObject.SetActive(true);
					
					m_btnOppRps_arrow.Color = Color.green;
					m_btnOppRps_arrow.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
				}
				
			}
			else
			{
				m_transOppRps_info.gameObject.SetActive(false);
			}
			}
		}

		void StartCountDown()
		{
			// Each call restarts the countdown from the full FightCountDownTime.
			countDownTimer = FightCountDownTime;
			runCountDown = true;
		}

		void PauseCountDown()
		{
			pauseCountDown = true;
		}

		void ResumeCountDown()
		{
			pauseCountDown = false;
		}

		/// <summary>
		/// Swaps the Find Opponent button for the fight group and the opponent info, then fills the
		/// opponent card.
		/// </summary>
		void UpdateOppRobotCard()
		{
			m_btnFindOpp.gameObject.SetActive(false);
			m_transFight.gameObject.SetActive(true);
			m_transOpponentInfo.gameObject.SetActive(true);

			Texture objOppRobTexture = null;
			string strRobotTexturePath = string.Empty;

			//if custom robot
			if(Globals.opponentRobot.IsCustomRobot)
			{
				// Every custom opponent uses the same card texture and its display name. Other
				// opponents use a card path and name built from RobotName.
				strRobotTexturePath = "byor/robotcards/fs_opponent_card";
                m_txtOppRoboName.Text = Globals.opponentRobot.CustomRobotData.CustomRobotDisplayName.ToUpper();

			}

			else
			{
                strRobotTexturePath = "robotscards_ab/robot_bios_cards_medium/" + Globals.opponentRobot.RobotName + "_card_0";
                m_txtOppRoboName.Text = Globals.opponentRobot.RobotName.ToUpper();

			}

			objOppRobTexture = (Texture)AssetBundles.LoadResource(strRobotTexturePath, null, typeof(Texture));

            if(objOppRobTexture != null)
                m_transOppRobotIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", objOppRobTexture);

            m_txtOppRoboRank.Text = "* " + Globals.opponentRobot.MyAPS.Rank.ToString();
		}

		/// <summary>
		/// Also called with null from HandleBackKey and from the countdown, so obj must not be read
		/// here. Every global must be set before LoadLevel switches scenes.
		/// </summary>
		void CallbackFightBtnClicked(IUIObject obj)
		{
			Globals.m_bPlayAnimation = true;//play fight in
			
			FightAnalysisData.Instance.ResetAnalysisData();
			FightAnalysisData.Instance.FightModePlayed = eGameModes.LIVE_EVENTS;

			// Stores a snapshot of the current health for the fight and for the analytics payload
			// below.
			LiveEventsController.Instance.selectedRobot.healthPercent = LiveEventsController.Instance.GetHealthInPercent(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName);
			
			Globals.playerRobot = LiveEventsController.Instance.selectedRobot.r_playerRobotInfo;

			Globals.eCurrLoadingType = eLoadingType.LOADING2;
            Globals.NextLeveltoLoad = Globals.GetRandomArenaName();

            // Analytics are sent only when gRGAEnable is set. One field joins the eligible count
            // and the truncated health, for example "3.80".
            if (Globals.gRGAEnable)
            {
                Globals.SendRGA("Live_Event_Fight_Start", LiveEventsController.Instance.selectedEvent.eventName, LiveEventsController.Instance.selectedEvent.GetCurrentMileStoneNumber().ToString(), ((eEventDifficulty)LiveEventsController.Instance.selectedEvent.selectedDifficulty).ToString(), 
                                Globals.playerRobot.RobotName + "." + Globals.playerRobot.MyAPS.Rank, 
                                Globals.opponentRobot.RobotName + "." + Globals.opponentRobot.MyAPS.Rank,
                                SecureData.UserData.Instance.CurrentTappableBuff.ToString(), 
                                m_listEligibleRobots.Count+ "." + ((int)LiveEventsController.Instance.selectedRobot.healthPercent),
                                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            }
			
			// The AI level comes from the diffModes entry of the chosen difficulty.
			Globals.aiRipOffLevel = LiveEventsController.Instance.selectedEvent.diffModes[LiveEventsController.Instance.selectedEvent.selectedDifficulty].GetAiRipOffLevel();
			
			FightAnalysisData.Instance.CriticalDamageFileName = "critical_damage/" + "critical_damage_LE.txt";
			
			//Reading File
			CriticalDamageSystem.Instance.ReadCriticalDamageData(FightAnalysisData.Instance.CriticalDamageFileName);

            Globals.gShowVersusScreen = false;
            Application.LoadLevel("Loading");
		}
		
		void CallbackUpgradeOrEditBtnClicked(IUIObject obj)
		{          
			// Any custom robot left in MainController is destroyed and its data cleared before
			// leaving the screen. GoToCustomRobot and GoToLegendRobot do the same.
			if(MainController.m_objCustomRobot != null)
		    {
				MainController.m_objCustomRobot.DestroyRobot();
				MainController.m_objCustomRobot = null;
				MainController.m_objCustomRobotData = null;
				MainController.m_objTempCustomRobotData = null;
			}

            SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
            // The branch depends on the button object's name, so renaming either button in the
            // prefab makes this do nothing.
            switch (obj.name)
            {
                case "upgrade_btn":
                    {
                        if (LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.IsCustomRobot)
                        {
							SecureData.UserData.Instance.PlayerRobotName = LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName;
                            Globals.LastEquippedCustomRobot = LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName;
                        } else {
							SecureData.UserData.Instance.PlayerRobotName = LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName;
							LegendRobotSelectionScreen.LastEquippedLegendRobot = LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName;
                        }

						// Records this screen in LiveEventsScene as the return target, then loads
						// Menu3Dscene through the Loading scene.
						Globals.PushScreen("upgrade_internal_parts_new", "EventPrefightScreen", null, "LiveEventsScene", 0, 6);
						FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
						
						
						Globals.eCurrLoadingType = eLoadingType.LOADING5;
						Globals.LastScreenInfo.CurrentScreen = "upgrade_internal_parts_new";
						Globals.LastScreenInfo.Contoller = 0;
						Globals.NextLeveltoLoad = "Menu3Dscene";

						Application.LoadLevel("Loading");
					}
					break;

                case "edit_btn":
                    {
                        // Custom robots go to NewPartsSelectionScreen with their stored data.
                        // Other robots go to paint_shop_screen.
                        if (LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.IsCustomRobot)
                        {
                            SecureData.UserData.Instance.PlayerRobotName = LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName;
                            MainController.m_objCustomRobotData = SecureData.UserData.Instance.SelectedRobot.CustomRobotData;
                            Globals.LastEquippedCustomRobot = LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName;
                            Globals.LastScreenInfo.CurrentScreen = "NewPartsSelectionScreen";
                        }
                        else
                        {
                            SecureData.UserData.Instance.PlayerRobotName = LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName;
                            LegendRobotSelectionScreen.LastEquippedLegendRobot = LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName;
                            Globals.LastScreenInfo.CurrentScreen = "paint_shop_screen";
                        }

                        Globals.PushScreen(Globals.LastScreenInfo.CurrentScreen, "EventPrefightScreen", null, "LiveEventsScene", 0, 6);
                        FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;

                        Globals.eCurrLoadingType = eLoadingType.LOADING5;
                        Globals.LastScreenInfo.Contoller = 0;
                        Globals.NextLeveltoLoad = "Menu3Dscene";

                        Application.LoadLevel("Loading");
                    }
                    break;
            }
		}

		/// <summary>
		/// Fills fresh CustomRobotData for an empty slot, with a zero HPS, the selected tier and a
		/// default display name.
		/// </summary>
		void CreateNewByorSlot(int slot)
		{
			MainController.bIsEditRobot = false;
			MainController.bHidePersonalizeSection = true;
			
			MainController.m_objCustomRobotData = new CustomRobotData();
			MainController.m_objCustomRobotData.CustomRobotHPS = new APS(0,0,0);
			MainController.m_objCustomRobotData.CustomRobotSlot = slot;
			MainController.m_objCustomRobotData.CustomRobotTier = MainController.m_eSelectedTier;
			MainController.m_objCustomRobotData.CustomRobotDisplayName = "PlayerBot";
			
			// Assumes CustomRobotAnimInfo has at least 11 entries. Empty entries become "bluebot",
			// and entries 2 and 3 copy entry 1, which is already defaulted by then. For example,
			// if entry 1 is "x", entries 2 and 3 become "x".
			for(int j=0;j<11;j++) {
				string strTemp = MainController.m_objCustomRobotData.CustomRobotAnimInfo[j];
				if(string.IsNullOrEmpty(strTemp)) {
					MainController.m_objCustomRobotData.CustomRobotAnimInfo[j] = "bluebot";
				} 
				if(j==2 || j==3) {
					MainController.m_objCustomRobotData.CustomRobotAnimInfo[j] = MainController.m_objCustomRobotData.CustomRobotAnimInfo[1];                
				}
			}
		}

		void CallAddRobotBtnClicked(IUIObject obj)
		{
			// The event's entry condition decides where the player goes: custom robots only,
			// legend robots only, or a choice.
			if(LiveEventsController.Instance.selectedEvent.entryCond == eEventEntryCond.ByorElement)
			{
				GoToCustomRobot();
			}
			else if(LiveEventsController.Instance.selectedEvent.entryCond == eEventEntryCond.Legend)
			{
				GoToLegendRobot();
			}
			else
			{
				// The two button labels are keys separated by "|". CallbackCustomOrLegendClicked
				// maps yes_button to legend and no_button to custom.
				string strButtonText = "legend_text|custom_text";
				string strMessage = GetValueText("new_mainframe_tag_text");

				ShowPopUpMessage(NotifyPopUp.NOTIFY_CUSTOM_TWO_BTN, GetValueText("warning_title"), strMessage, null, null, CallbackCustomOrLegendClicked, strButtonText);
			}
		}

		public void CallbackCustomOrLegendClicked(IUIObject obj)
		{
			SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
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
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
				ClosePopUpMessage();
				break;
			}
		}

		void GoToCustomRobot()
		{
			if(MainController.m_objCustomRobot != null)
		    {
		    	MainController.m_objCustomRobot.DestroyRobot();
		    	MainController.m_objCustomRobot = null;
		    	MainController.m_objCustomRobotData = null;
		    	MainController.m_objTempCustomRobotData = null;
		    }
			// -1 means every BYOR slot is in use, which leads to the popup below.
			int nextFreeSlot = CustomRobotHandler.Instance.GiveBYOREmptySlot();

			if(nextFreeSlot != -1)
			{
				CreateNewByorSlot(nextFreeSlot);
				Globals.PushScreen("NewPartsSelectionScreen", "EventPrefightScreen", null, "LiveEventsScene", 0, 6);
				FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;

				Globals.eCurrLoadingType = eLoadingType.LOADING6;
				Globals.LastScreenInfo.CurrentScreen = "NewPartsSelectionScreen";
				Globals.LastScreenInfo.Contoller = 0;
				Globals.NextLeveltoLoad = "Menu3Dscene";

				Application.LoadLevel("Loading");
			}
			else
			{
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), "ALL SLOT ARE OCCUPIED", null, (IUIObject obj)=>
				{
					SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
				}
				);
			}
		}

		void GoToLegendRobot()
		{
			SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
			
			if(MainController.m_objCustomRobot != null)
		    {
		    	MainController.m_objCustomRobot.DestroyRobot();
		    	MainController.m_objCustomRobot = null;
		    	MainController.m_objCustomRobotData = null;
		    	MainController.m_objTempCustomRobotData = null;
		    }
			
			Globals.PushScreen("LegendRobotSelectionScreen", "EventPrefightScreen", null, "LiveEventsScene", 0, 6);
			FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;

			Globals.eCurrLoadingType = eLoadingType.LOADING6;
			Globals.LastScreenInfo.CurrentScreen = "LegendRobotSelectionScreen";
			Globals.LastScreenInfo.Contoller = 0;
			Globals.NextLeveltoLoad = "Menu3Dscene";

			Application.LoadLevel("Loading");
		}

		/// <summary>
		/// Returns the meter angle in degrees, from 0 to 180. Player strength is the custom HPS
		/// rank or the APS rank, scaled by health percent, and is compared with the opponent's APS
		/// rank.
		/// </summary>
		private float GetPointerValue()
		{
			int playerRobotHp = 0;
			int oppRobotHp = 0;

			if(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.IsCustomRobot)
			{
				playerRobotHp = (int)(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.CustomRobotData.CustomRobotHPS.Rank * (LiveEventsController.Instance.GetHealthInPercent(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName) / 100f));
			} else {
				playerRobotHp = (int)(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.MyAPS.Rank * (LiveEventsController.Instance.GetHealthInPercent(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName) / 100f));
			}

			oppRobotHp = Globals.opponentRobot.MyAPS.Rank;
			
			float rotateVal = 0;
			if(playerRobotHp > oppRobotHp)
			{
				// A stronger player moves the fraction below 0.5, floored at 0.07. For example,
				// 1200 against 1000 gives 0.2, then 0.5 - 0.1 = 0.4, which is 72 degrees.
				rotateVal = ((float)(playerRobotHp - oppRobotHp))/((float)oppRobotHp);
				rotateVal = 0.5f - rotateVal/2;
				if(rotateVal < 0.07f)
					rotateVal = 0.07f;
			}
			else if(playerRobotHp < oppRobotHp)
			{
				// A weaker player moves the fraction above 0.5, capped at 0.95. For example, 800
				// against 1000 gives 200/800 = 0.25, then 0.625, which is 112.5 degrees.
				rotateVal = ((float)(oppRobotHp - playerRobotHp))/((float)playerRobotHp);
				rotateVal = 0.5f + rotateVal/2;
				if(rotateVal > .95f)
					rotateVal = .95f;
			}
			else{
				rotateVal = 0.5f;
			}
			
			return rotateVal * 180;
		}

		void ResetDiffMeterAnim()
		{
			// Resets the tween, sweeps it from 0 to -180, and registers RotatePointer to run when
			// the sweep ends.
			m_PointerRotationTween.enabled  = true;
			m_PointerRotationTween.ResetToBeginning();
			m_PointerRotationTween.from = new Vector3(0f, 0f, 0f);
			m_PointerRotationTween.to = new Vector3(0f, 0f, -180f);
			m_PointerRotationTween.PlayForward();
			m_PointerRotationTween.AddOnFinished(new EventDelegate.Callback(RotatePointer));
		}

		void RotatePointer()
		{
			m_PointerRotationTween.enabled  = true;
			m_PointerRotationTween.ResetToBeginning();
			m_PointerRotationTween.from = new Vector3(0f, 0f, -180f);
			// The second sweep starts at -180 and ends at the negated GetPointerValue, so 72
			// degrees becomes z = -72.
			m_PointerRotationTween.to = new Vector3(0f, 0f, -GetPointerValue());
			m_PointerRotationTween.PlayForward();
			m_PointerRotationTween.RemoveOnFinished(new EventDelegate(new EventDelegate.Callback(RotatePointer)));
		}

		void LateUpdate()
		{
			// The countdown advances only while online, started and not paused.
			if(InternetCheker.bInternetAvailable && runCountDown && !pauseCountDown)
			{
				// For example, with 10 seconds left and a frame of 0.016 seconds, the text shows
				// "9.98".
				countDownTimer -= Time.deltaTime;
				m_txtCountDown.gameObject.SetActive(true);
				m_txtCountDown.Text = GetValueText("fight_start_text") + " " + countDownTimer.ToString("#0.00");
				
				// The text is forced to "0.00" so a negative remainder never shows, then the fight
				// starts as if the button were pressed.
				if(countDownTimer <= 0)
				{
					m_txtCountDown.Text = GetValueText("fight_start_text") + " 0.00";
					CallbackFightBtnClicked(null);
				}
			}

			// The expiry check runs every frame, but the flag limits it to one popup. Its OK
			// returns to event selection.
			if(LiveEventsController.Instance.selectedEvent != null && LiveEventsController.Instance.selectedEvent.IsEventExpired() && !m_bIsEventExpired)
			{
				m_bIsEventExpired = true;

				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("event_expired_discription"), null, (IUIObject obj)=>
				                 {
				                 	SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
				                 	ClosePopUpMessage();

				                 	m_objLiveEventsController.ShowScreen("EventSelectionScreen");
				                 }
				                 );
			}

			// The health timer runs whether or not the device is online.
			updateTime -= Time.deltaTime;
			if(updateTime <= 0)
			{
				updateTime = LiveEventsController.Instance.healthUpdateFreq;
				// Each refresh writes into listHealthBarTrans[i] and listHealthTxt[i], which
				// relies on those lists matching m_listEligibleRobots.
				if(m_listEligibleRobots != null)
				{
					for(int i = 0; i < m_listEligibleRobots.Count; i++)
					{
                        float health = LiveEventsController.Instance.UpdateRobotHealth(m_listEligibleRobots[i]);
                        listHealthBarTrans[i].localScale = new Vector3(health / 100f, 1f, 1f);
						listHealthTxt[i].Text = ((int)health).ToString();
						// The selected row is also mirrored onto the player card. The heal button
						// follows the same rules as in UpdatePlayerRobotCard.
						if(selectedIndex != -1 && selectedIndex == i)
						{
							m_transPlayerRoboHealth.localScale = new Vector3(health/100f, 1f, 1f);
							m_txtPlayerRoboHealth.Text = ((int)health).ToString();
							if(!runCountDown)
								m_btnHeal.controlIsEnabled = health < 100;
							else if(m_btnHeal.controlIsEnabled)
								m_btnHeal.controlIsEnabled = false;
							
							regen_effect.SetActive(health<100);
							m_btnHeal.GetComponent<TweenScale>().enabled = health == 0;
							m_btnHeal.transform.localScale = Vector3.one;
						}
					}
				}
			}
		}
		#endregion CallBack
}
