/*
 * Builds and runs the PvP robot selection screen: it splits the player's owned robots into the
 * playing team and a bench, shows league streak, score and milestone progress, and lets the player
 * swap, upgrade, edit or add robots, equip potions and mods, buy offers, and pay to find an
 * opponent. Start resolves every child object in GetAllHandler and then wires the button callbacks
 * in InitScreen. Each ShowScreen call rebuilds the team through UpdateScreen, which fills
 * PvPController.Instance.currentFightData.selectedRobots and the local benchRobots list that the
 * swap and offer code later read. selectedSlot links the card radio buttons to the bench swap, and
 * LateUpdate runs every frame to refresh the potion timer and to force the player out when the
 * league cut-off time is reached.
 */
using RG_Async;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
public class PVPRobotSelectionScreen : PopupMessageScreen, IScreen
{
	/// <summary>
	/// Static, so these values outlive one instance and one showing; ShowScreen overwrites them
	/// only when it is given a non-zero argument.
	/// </summary>
	private static int m_iIndex;
	private static int m_iSubIndex;
	/// <summary>
	/// Index into currentFightData.selectedRobots of the card whose radio button was last turned
	/// on; the bench swap and the upgrade and edit buttons act on this slot, and it starts at 0.
	/// </summary>
	private int selectedSlot;
	/// <summary>
	/// Resolved once by name in GetAllHandler and then reused to show screens and custom popups.
	/// </summary>
	private PVPUIController m_objPVPController;

	private UIScrollList m_scrollRobots;
	private UIButton m_btnAddRobot;
	
	private UIButton m_btnUpgrade;
	private UIButton m_btnEdit;

	private Transform player_section;
	
	private SpriteText winsteak_value;
	private SpriteText multiplier_value;
	private SpriteText total_league_score;
	
	private SpriteText cur_milestone_text;
	private Transform milestone_bar;
	private SpriteText progress_text;
	private Transform progress_bar;
	
    private SpriteText total_rating_text;
	
	private UIButton view_reward_btn;
	
	private UIButton find_opp_btn;
	private SpriteText find_cost;
	
	/// <summary>
	/// Parallel arrays indexed by card slot 0 to 2, all filled in GetAllHandler; every loop over
	/// robot cards depends on these holding three entries.
	/// </summary>
	private Transform[] robotcards = new Transform[3];
	private SpriteText[] rps_element = new SpriteText[3];
	private SpriteText[] robot_name = new SpriteText[3];
	private SpriteText[] robot_rank = new SpriteText[3];
	private Transform[] robot_img = new Transform[3];
	private UIRadioBtn[] selection = new UIRadioBtn[3];
	private UIButton[] mods = new UIButton[3];
    private Transform[] modIcon = new Transform[3];
    private SpriteText[] modName = new SpriteText[3];
	
	/// <summary>
	/// Card x positions for each team size; CreateRobotSlots indexes the chosen array by slot, so
	/// the number of selected robots must not exceed its length.
	/// </summary>
	private float[] slotxPos1v1 = new float[1]{0f};
	private float[] slotxPos2v2 = new float[2]{-4f, 4f};
	private float[] slotxPos3v3 = new float[3]{-6.5f, 0f, 6.5f};
	
	/// <summary>
	/// Public static index of the mod button last tapped, parsed from its "mod_N" name; it is -1
	/// until a mod button is pressed.
	/// </summary>
	public static int m_iSelModIndex = -1;

    private UIButton m_btnPotion;
    private SpriteText m_txtCurrPotionTimer;
    private Transform m_transPotionIcon;

    /// <summary>
    /// Set while the league cut-off warning popup is open so that LateUpdate, which runs every
    /// frame, opens that popup once instead of each frame.
    /// </summary>
    private bool isCutOffMsg = false;
    private Transform m_transLegendOffer;
    private Transform m_transBYOROffer;

	/// <summary>
	/// Owned robots not on the team, in the order shown in the scroll list; a scroll item's name is
	/// its index in this list.
	/// </summary>
	public List<PlayerRobotInfo> benchRobots = new List<PlayerRobotInfo>();
	

	public PVPRobotSelectionScreen() //ctor
	{
		
	}	
	// Use this for initialization
	
	private new void Start ()
	{
		// GetAllHandler must run before InitScreen, because InitScreen sets delegates on the
		// buttons that GetAllHandler looks up.
		base.Start();
		GetAllHandler();

		InitScreen();
	}

	public void GetAllHandler()
	{

		// The controller is looked up only when not yet set, so calling GetAllHandler again keeps
		// the existing reference.
		if(m_objPVPController == null)
		{
            m_objPVPController = GameObject.Find("PVPUIController").GetComponent<PVPUIController>();
		}
		
		m_scrollRobots = Utility.FindTransform(m_CB, "robots_scroll").GetComponent<UIScrollList>();
		m_btnAddRobot = Utility.FindTransform(m_CB, "add_btn").GetComponent<UIButton>();
		m_btnUpgrade = m_LB.Find("upgrade_btn").GetComponent<UIButton>();
		m_btnEdit = m_LB.Find("edit_btn").GetComponent<UIButton>();

        m_btnPotion = m_LT.Find("potion").GetComponent<UIButton>();
        m_txtCurrPotionTimer = m_LT.Find("potion/potion_bg/potion_timer").GetComponent<SpriteText>();
        m_transPotionIcon = m_LT.Find("potion/potion_icon");

		player_section = m_CM.Find("player_section");
		
		// Every card is found by the name "robotcard_" plus its slot index;
		// CallbackPlayingRobotSelected reads that number back from the radio button's parent name.
		for(int index=0;index<3;index++)
		{
			robotcards[index] = player_section.Find("card_section/robotcard_" + index);
			rps_element[index] = Utility.FindTransform(robotcards[index], "rps_element").GetComponent<SpriteText>();
			robot_name[index] = Utility.FindTransform(robotcards[index], "robot_name").GetComponent<SpriteText>();
			robot_rank[index] = Utility.FindTransform(robotcards[index], "robot_rank").GetComponent<SpriteText>();
			robot_img[index] = Utility.FindTransform(robotcards[index], "robot_img");
			selection[index] = Utility.FindTransform(robotcards[index], "selection").GetComponent<UIRadioBtn>();
			// All three radio buttons share one callback, which tells them apart by parsing their
			// parent's name.
			selection[index].SetValueChangedDelegate(CallbackPlayingRobotSelected);
			
			// Mod buttons are named "mod_" plus the slot index, the form CallbackModSelected
			// splits on '_' to get the index.
			mods[index] = Utility.FindTransform(robotcards[index], "mod_" + index).GetComponent<UIButton>();
            mods[index].SetValueChangedDelegate(CallbackModSelected);
            modIcon[index] = mods[index].transform.Find("mod_icon");
            modName[index] = mods[index].transform.Find("mod_name").GetComponent<SpriteText>();
		}
		
		
		winsteak_value = m_CM.Find("event_info/winsteak_value").GetComponent<SpriteText>();
		multiplier_value = m_CM.Find("event_info/multiplier_value").GetComponent<SpriteText>();
		total_league_score = m_CM.Find("event_info/total_league_score").GetComponent<SpriteText>();
		
		cur_milestone_text = m_CM.Find("milestone_section/cur_milestone_text").GetComponent<SpriteText>();
		milestone_bar = m_CM.Find("milestone_section/milestone_bar");
		progress_text = milestone_bar.Find("progress_text").GetComponent<SpriteText>();		
		progress_bar = milestone_bar.Find("progress_bar");
		
        total_rating_text = m_CM.Find("total_rating_txt").GetComponent<SpriteText>();
		
		view_reward_btn = m_RT.Find("view_reward_btn").GetComponent<UIButton>();
		find_opp_btn = m_RB.Find("find_opp_btn").GetComponent<UIButton>();
		find_cost = find_opp_btn.transform.Find("find_cost").GetComponent<SpriteText>();

        m_transLegendOffer = m_CB.Find("scroll_bg/legend_offer");
        m_transBYOROffer = m_CB.Find("scroll_bg/byor_offer");
	}
	
	public void InitScreen()
	{
		// Upgrade and edit share one callback, which branches on the clicked object's name.
		m_btnUpgrade.SetValueChangedDelegate(CallbackUpgradeOrEditBtnClicked);
		m_btnEdit.SetValueChangedDelegate(CallbackUpgradeOrEditBtnClicked);
		m_btnAddRobot.SetValueChangedDelegate(CallAddRobotBtnClicked);
	
		view_reward_btn.SetValueChangedDelegate(CallbackViewRewardBtn);
		find_opp_btn.SetValueChangedDelegate(CallbackFindOppBtn);

        m_btnPotion.SetValueChangedDelegate(CalllbackPotionBtnClicked);
	}
	
	public void HideScreen()
	{
		transform.gameObject.SetActive(false);
	}
	public void ShowScreen(int index = 0, int subIndex = 0)
	{
		// A zero argument means keep the previous static value, so a bare ShowScreen() call keeps
		// the last index and sub-index.
		if(index != 0)
            m_iIndex = index;
		if(subIndex != 0)
		    m_iSubIndex = subIndex;
		
		transform.gameObject.SetActive(true);
		// The team, scroll list, league texts and offers are rebuilt on every showing, before the
		// potion and mod sections are refreshed.
		UpdateScreen();
		BaseScreen.ChangSpriteTextObject(this.gameObject);

        // The player's potion is loaded before UpdatePotionSection reads m_ePlayerPotion to choose
        // the icon.
        PotionsSystem.Instance.LoadPlayerPotion();
        UpdatePotionSection();
        UpdateModsSection();
	}

    public void UpdatePotionSection()
    {
        Texture potionIcon = Utility.GetPotionIcon(PotionsSystem.Instance.m_ePlayerPotion);
        if (potionIcon != null)
        {
            m_transPotionIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", potionIcon);
        }

        // The equip prompt is written only when no timer remains; while a timer runs, LateUpdate
        // writes the countdown into the same text each frame.
        if (string.IsNullOrEmpty(PotionsSystem.Instance.GetRemainingPotionTimer()))
        {
            m_txtCurrPotionTimer.Text = BaseScreen.GetValueText("click_equip");                        
        }
    }

    public void UpdateModsSection()
    {       
        // Slot i of the player's chosen mods goes to mod button i, so this relies on
        // m_arrPlayerSelMods having no more entries than the three mod buttons.
        for(int i = 0; i < ModSystem.Instance.m_arrPlayerSelMods.Length; i ++)
        {
            Texture modIcon = Utility.GetModIcon(ModSystem.Instance.m_arrPlayerSelMods[i].m_eMod, ModSystem.Instance.m_arrPlayerSelMods[i].m_ePotency);
            if (modIcon != null)
            {
                this.modIcon[i].GetComponent<Renderer>().material.SetTexture("_MainTex", modIcon);
            }
 
            // A mod's header key is its enum name in lower case followed by "_header"; a slot
            // holding eMods.NONE shows the "equip_mod_text" prompt instead.
            modName[i].Text = ModSystem.Instance.m_arrPlayerSelMods[i].m_eMod != eMods.NONE ? BaseScreen.GetValueText(ModSystem.Instance.m_arrPlayerSelMods[i].m_eMod.ToString().ToLower() + "_header") : BaseScreen.GetValueText("equip_mod_text");
        }        
    }

    private void LateUpdate()
    {
        // The countdown is refreshed only while a potion is equipped and the timer text has been
        // found.
        if (m_txtCurrPotionTimer != null && PotionsSystem.Instance.m_ePlayerPotion != ePotion.NONE)
        {
            string str = PotionsSystem.Instance.GetRemainingPotionTimer();
            if (!string.IsNullOrEmpty(str))
            {
                m_txtCurrPotionTimer.Text = str;
            }
            else
            {
                // When the remaining time comes back empty, the text is cleared and
                // UpdatePotionSection refreshes the icon and writes the equip prompt.
                m_txtCurrPotionTimer.Text = string.Empty;
                UpdatePotionSection();
            }
        }

        // Once the current league has less time left than leagueCutOffTime, the player may not
        // stay on this screen; the check runs every frame.
        if (RG_AsyncMultiplayer.Instance.CurrentLeague != null && RG_AsyncMultiplayer.Instance.CurrentLeague.timeRemaining < PvPController.Instance.leagueCutOffTime)
        {
            // Any open custom popup is hidden on every frame inside the cut-off window, so none
            // can stay open over the warning.
            if(m_objPVPController.currentPopUpType != ePopupType.NONE)
            {
                m_objPVPController.HideCustomPopUp(m_objPVPController.currentPopUpType);
            }

            // The flag keeps the warning from opening again on later frames while it is already
            // shown.
            if(isCutOffMsg == false)
            {
                isCutOffMsg = true;
                this.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("league_cutoff_time_msg"), null, delegate(IUIObject obj) 
                {                    
                    // Tapping OK clears the flag, closes the popup and returns to the league
                    // selection screen.
                    isCutOffMsg = false;
                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                    ClosePopUpMessage();
                    m_objPVPController.ShowScreen("pvp_league_selection_screen");
                });
            }

        }
    }
	
	public void UpdateScreen()
	{		           
        if (PvPController.Instance.Userlist != null)
        {
            // The previous opponent user list is emptied and dropped so that no stale opponents
            // remain from an earlier search.
            PvPController.Instance.Userlist.Clear();
        }
        PvPController.Instance.Userlist = null;
        PvPController.Instance.currentFightData.selectedRobots.Clear();
        benchRobots.Clear();
        
        // Fresh three-slot arrays with null entries replace the old sorted-user and opponent-slot
        // data.
        PvPController.Instance.sortedUser = new List<RG_User>[3];
        PvPController.Instance.oppSlots = new List<RobotInfo>[3];	
        // Owned robots are sorted by rank first, so the split below takes the first entries of
        // that rank order as the team.
        PvPController.Instance.SortOwnedRobotByRank();
        
        for (int index = 0; index < PvPController.Instance.m_lstOwnedRobots.Count; index++)
        {
            // The mode's integer value is used as the team size: with a value of 2 and five owned
            // robots, indices 0 and 1 join selectedRobots and indices 2 to 4 go to benchRobots.
            if ( index < (int)PvPController.Instance.currentFightData.m_eSelectedPVPMode)
            {
                PvPController.Instance.currentFightData.selectedRobots.Add(PvPController.Instance.m_lstOwnedRobots[index]);		
            }
            else
            {
                benchRobots.Add(PvPController.Instance.m_lstOwnedRobots[index]);
            }
        }

        // UpdatePlayerTotalRank supplies the team's total rank shown after the label.
        total_rating_text.Text = BaseScreen.GetValueText("total_rating_text") + " *" + PvPController.Instance.UpdatePlayerTotalRank();
        // The total rating is shown only in modes other than one versus one.
        total_rating_text.gameObject.SetActive(PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE);
		
		CreateRobotSlots();
		CreateRobotsScroll();
		
		// The first card's radio button is turned on after the cards are built.
		selection[0].Value = true;
        int winsteak = PvPData.Instance.LeagueData.ContainsKey(RG_AsyncMultiplayer.Instance.CurrentLeague.id) ? PvPData.Instance.LeagueData[RG_AsyncMultiplayer.Instance.CurrentLeague.id].WinSteak : 0;
		
		// Win streak, multiplier with two decimals (for example "X 1.50") and league score come
		// from PvPController.
		winsteak_value.Text = PvPController.Instance.GetWinSteak().ToString();
		multiplier_value.Text = "X " + PvPController.Instance.GetMultiplier().ToString("#0.00");
		total_league_score.Text = PvPController.Instance.GetScore().ToString();
		
		// GetCurrentAchivableMileStonePoints returns -1 when no milestone is left; the bar is then
		// hidden and the all-achieved text is shown.
		if(PvPController.Instance.GetCurrentAchivableMileStonePoints() != -1)
		{
			milestone_bar.gameObject.SetActive(true);
			cur_milestone_text.Text = BaseScreen.GetValueText("milestone_text") + " " +  PvPController.Instance.GetCurrentMileStoneNumber() 
										+ " : " + PvPController.Instance.GetScore() + "/" + PvPController.Instance.GetCurrentAchivableMileStonePoints();
			
			// Multiplying by 1f forces float division; a score of 150 against a milestone of 200
			// gives 0.75, so the bar is scaled to 0.75 in x and the text reads "75%".
			float scalePercentage = (PvPController.Instance.GetScore() / (PvPController.Instance.GetCurrentAchivableMileStonePoints() * 1f));
			progress_bar.localScale = new Vector3(scalePercentage, 1, 1);
			progress_text.Text = ((int)(scalePercentage * 100)) + "%";
			
		} else
		{
			cur_milestone_text.Text = BaseScreen.GetValueText("all_milestones_achieved");
			milestone_bar.gameObject.SetActive(false);
		}
		
		string currency;
		
        // A cost type of "coin" (any case) shows the silver symbol, "cash" shows the gold symbol,
        // and any other value shows the steel symbol; CallbackFindOppBtn charges the matching
        // balance.
        if (PvPController.Instance.findOppCostType.ToLower() == "coin")
		{
			currency = Globals.SILVER_SYMBOL;
		} else if (PvPController.Instance.findOppCostType.ToLower() == "cash")
		{
			currency = Globals.GOLD_SYMBOL;
		}
		else
		{
			currency = Globals.STEEL_SYMBOL;
		}
            
		
		find_cost.Text = currency + " "  + PvPController.Instance.findOppCost;

        // Offers are refreshed last because whether they appear depends on how many robots
        // UpdateScreen put on the bench.
        UpdateOfferSection();
	}

    

	
	public void ShowPanel(string strPanelName)
	{
	}
	
	public void HidePanel()
	{
	}
	
	public string GetBackScreenName()
	{
		// Both the back key and the back screen name lead to the league selection screen.
		return "pvp_league_selection_screen";
	}
	
	public void HandleBackKey()
	{
		m_objPVPController.ShowScreen(GetBackScreenName()); 	
	}

	public int GetIndex()
	{
		// Returns the static index, which is shared by all instances of this screen.
		return m_iIndex;
	}

	public int GetSubIndex()
	{
		return m_iSubIndex;
	}

	#region "RobotSecttion"
	
    private void CreateRobotSlots()
    {
        // Positions are chosen by mode: one versus one uses the single centre slot, two versus two
        // uses -4 and 4, and any other mode uses -6.5, 0 and 6.5.
        float[] slotxPos = PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE ? slotxPos1v1 : 
							PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.TWO_VS_TWO ? slotxPos2v2 :
							slotxPos3v3;
        for (int index = 0; index < 3; index++)
        {
            // Cards past the team size are hidden; in two versus two, cards 0 and 1 are placed at
            // x -4 and 4 and card 2 is hidden.
            if (index < PvPController.Instance.currentFightData.selectedRobots.Count)
            {
                UpdateRobotCardSlot(PvPController.Instance.currentFightData.selectedRobots[index], index);
                Vector3 pos = robotcards[index].localPosition;
                pos.x = slotxPos[index];
                robotcards[index].localPosition = pos;
            }
            else
            {
                robotcards[index].gameObject.SetActive(false);
            }
        }
    }
	
	private void UpdateRobotCardSlot(PlayerRobotInfo robotInfo, int index)
	{
		// The card is reactivated here because CreateRobotSlots may have hidden it during an
		// earlier build with a smaller team.
		robotcards[index].gameObject.SetActive(true);
		rps_element[index].Text = string.Empty;
        // The element symbol appears only for a custom robot with at least one part element;
        // legend robots keep an empty element text.
        if(robotInfo.IsCustomRobot && robotInfo.CustomRobotData.IsAnyPartElement() != eElement.NONE)
            rps_element[index].Text = Globals.GetElementSymbol(robotInfo.CustomRobotData.IsAnyPartElement());

		robot_rank[index].Text = "* " + robotInfo.MyAPS.Rank;
        Texture snapShot = null;

		if(robotInfo.IsCustomRobot)
		{
			// A custom robot uses its saved portrait snapshot, and its display name gets "_" plus
			// the slot index, so slot 1 shows a name ending in "_1".
			snapShot = Utility.GetRobotSnapshot(robotInfo.CustomRobotData.CustomRobotSlot, eSnapshotType.PORTRAIT);
		    robot_name[index].Text = robotInfo.RobotDisplayName + "_" + index;
        }
        else
        {
            // A legend robot's card art is loaded from the asset bundle path built from its robot
            // name, and the name is shown in upper case.
            string selRobot = "robotscards_ab/robot_bios_cards_medium/" + robotInfo.RobotName + "_card_0";
            snapShot = AssetBundles.LoadResource(selRobot, null, typeof (Texture)) as Texture;
            robot_name[index].Text = robotInfo.RobotName.ToUpper();
        }
		

        

		// When no texture is found, the card keeps whatever texture its material already had.
		if(snapShot != null)
		{    
			robot_img[index].GetComponent<Renderer>().material.SetTexture("_MainTex", snapShot);
        }
	}

    private void CreateRobotsScroll()
    {
        // Old items are removed before rebuilding so that repeated UpdateScreen calls do not add
        // duplicates.
        if (m_scrollRobots.Count > 0)
        {
            m_scrollRobots.ClearList(true);
        }
        // This value is never changed, so the list is always scrolled back to its first item.
        int lastIndexPlayed = 0;
        for (int index = 0; index < benchRobots.Count; index++)
        {
            var gm = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/LiveEvents/pvp_robot_container", null, typeof (GameObject)));
			// The item is named with its bench index; CallbackRobotSelected converts its
			// container's name back to this index.
			gm.name = index.ToString();
            
            m_scrollRobots.AddItem(gm);
            
            // The thumbnail is filled after AddItem has placed the item in the list.
            UpdateThumnail(gm.transform, benchRobots[index]);

            UIButton robotSelectionBtn = gm.transform.Find("robot_bg").GetComponent<UIButton>();
            // Every bench item's robot button shares one swap callback.
            robotSelectionBtn.SetValueChangedDelegate(CallbackRobotSelected);
        }
        m_scrollRobots.ScrollToItem(lastIndexPlayed, 0);
    }


    


	private void UpdateThumnail(Transform trans, PlayerRobotInfo robotInfo)
	{
		// The scroll item's icon is replaced only when a texture is found; otherwise it keeps its
		// previous texture.
		Transform robot_img = trans.Find("robot_bg/robot_icon");		
		
		//icon
		Texture robotThumb = null;
		
		//thumb
        if (robotInfo.IsCustomRobot)
        {
            // Custom robots use their icon-sized snapshot, and legend robots load a thumbnail from
            // the asset bundle by robot name.
            robotThumb = Utility.GetRobotSnapshot(robotInfo.CustomRobotData.CustomRobotSlot, eSnapshotType.ICON);
        }
        else
        {
            string selRobot = "byor/legend_ingame_icons/" + robotInfo.RobotName + "_thumbnail";
            robotThumb = AssetBundles.LoadResource(selRobot, null, typeof(Texture)) as Texture;            
        }

		
		
		if(robotThumb != null)
		{    
			robot_img.GetComponent<Renderer>().material.SetTexture("_MainTex", robotThumb);
        }

		// The rank is shown after "* ", the same format the team cards use.
		SpriteText rank = trans.Find("rank_bg/robot_rank").GetComponent<SpriteText>();
		rank.Text = "* " + robotInfo.MyAPS.Rank;
	}

    private void CallbackPlayingRobotSelected(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // Turning a radio button off also raises this callback, so the slot is updated only for
        // the button that was turned on.
        if (obj != null && ((UIRadioBtn)obj).Value)
        {
            if (Debug.isDebugBuild) Debug.Log(((UIRadioBtn)obj).transform.parent.name);
            // The parent is named "robotcard_N"; "robotcard_2" splits into "robotcard" and "2",
            // giving slot 2.
            string[] split = ((UIRadioBtn)obj).transform.parent.name.Split(new char[] { '_' });
            selectedSlot = Convert.ToInt32(split[1]);
            if (Debug.isDebugBuild) Debug.Log("selectedSlot -> " + selectedSlot);
        }
    }
	
	private void CallbackRobotSelected(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		// The scroll item's name is its bench index, set in CreateRobotsScroll.
		int index = Globals.ConvertToInt(obj.Container.name);
		
		// The tapped bench robot and the robot in the selected team slot swap places, so both
		// lists keep their counts.
		PlayerRobotInfo temp = benchRobots[index];
		
		benchRobots[index] = PvPController.Instance.currentFightData.selectedRobots[selectedSlot];
        PvPController.Instance.currentFightData.selectedRobots[selectedSlot] = temp;
		
		// Only the tapped scroll item and the affected card are redrawn, and the total rating is
		// recomputed after the swap.
		UpdateThumnail(obj.Container.transform, benchRobots[index]);
        UpdateRobotCardSlot(PvPController.Instance.currentFightData.selectedRobots[selectedSlot], selectedSlot);
		
        total_rating_text.Text = BaseScreen.GetValueText("total_rating_text") + " " + PvPController.Instance.UpdatePlayerTotalRank();
	}
	
	
	#endregion
	
	private void CallbackUpgradeOrEditBtnClicked(IUIObject obj)
	{
		
		// Any custom robot held by MainController is destroyed and its data cleared before leaving
		// for the upgrade or edit flow.
		if(MainController.m_objCustomRobot != null)
		{
			MainController.m_objCustomRobot.DestroyRobot();
			MainController.m_objCustomRobot = null;
			MainController.m_objCustomRobotData = null;
			MainController.m_objTempCustomRobotData = null;
		}

        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		// The button's object name chooses the flow; names other than the two cases do nothing
		// beyond the cleanup and sound above.
		switch(obj.name)
		{
			case "upgrade_btn":
                // Both branches set the player's robot name from the selected slot; custom robots
                // update Globals.LastEquippedCustomRobot, and legend robots update
                // LegendRobotSelectionScreen.LastEquippedLegendRobot.
                if (PvPController.Instance.currentFightData.selectedRobots[selectedSlot].IsCustomRobot)
                {
                    SecureData.UserData.Instance.PlayerRobotName = PvPController.Instance.currentFightData.selectedRobots[selectedSlot].RobotName;
                    Globals.LastEquippedCustomRobot = PvPController.Instance.currentFightData.selectedRobots[selectedSlot].RobotName;
                }
                else
                {
                    SecureData.UserData.Instance.PlayerRobotName = PvPController.Instance.currentFightData.selectedRobots[selectedSlot].RobotName;
                    LegendRobotSelectionScreen.LastEquippedLegendRobot = PvPController.Instance.currentFightData.selectedRobots[selectedSlot].RobotName;
                }
 
				// This screen and "PVPScene" are pushed as the return point, then the loading
				// scene is opened with "Menu3Dscene" as the next level.
				Globals.PushScreen("upgrade_internal_parts_new", "pvp_robot_selection_screen", null, "PVPScene", 0, 7);
                FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;	
                Globals.eCurrLoadingType = eLoadingType.LOADING5;
                Globals.LastScreenInfo.CurrentScreen = "upgrade_internal_parts_new";
                Globals.LastScreenInfo.Contoller = (int)eControllerType.MENU;
                Globals.NextLeveltoLoad = "Menu3Dscene";
                Application.LoadLevel("Loading");
                if (Globals.gRGAEnable)
                {
                    Globals.SendRGA("PVP_Robot_Select", "PvP_Upgrade", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                                                  string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                }
				break;
			case "edit_btn":
                // A custom robot opens the parts selection screen with MainController's data taken
                // from SelectedRobot, while a legend robot opens the paint shop.
                if (PvPController.Instance.currentFightData.selectedRobots[selectedSlot].IsCustomRobot)
                {
                    SecureData.UserData.Instance.PlayerRobotName = PvPController.Instance.currentFightData.selectedRobots[selectedSlot].RobotName;
                    MainController.m_objCustomRobotData = SecureData.UserData.Instance.SelectedRobot.CustomRobotData;
                    Globals.LastEquippedCustomRobot = PvPController.Instance.currentFightData.selectedRobots[selectedSlot].RobotName;
                    Globals.LastScreenInfo.CurrentScreen = "NewPartsSelectionScreen";
                }
                else
                {
                    SecureData.UserData.Instance.PlayerRobotName = PvPController.Instance.currentFightData.selectedRobots[selectedSlot].RobotName;
                    LegendRobotSelectionScreen.LastEquippedLegendRobot = PvPController.Instance.currentFightData.selectedRobots[selectedSlot].RobotName;
                    Globals.LastScreenInfo.CurrentScreen = "paint_shop_screen";
                }

                // CurrentScreen is set in the branches above and then used as the pushed screen
                // name, so the branches must run first.
                Globals.PushScreen(Globals.LastScreenInfo.CurrentScreen, "pvp_robot_selection_screen", null, "PVPScene", 0, 7);
                FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
                Globals.eCurrLoadingType = eLoadingType.LOADING5;
                Globals.LastScreenInfo.Contoller = (int)eControllerType.MENU;
                Globals.NextLeveltoLoad = "Menu3Dscene";
                Application.LoadLevel("Loading");
                if (Globals.gRGAEnable)
                {
                    Globals.SendRGA("PVP_Robot_Select", "Edit", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                                                  string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                }
				break;
		}
	}

	private void CallAddRobotBtnClicked(IUIObject obj)
	{
        // The two button labels are given as text keys separated by "|".
        string buttonsStr = "legend_text|custom_text";
        string msg = BaseScreen.GetValueText("new_mainframe_tag_text");
        ShowPopUpMessage(NotifyPopUp.NOTIFY_CUSTOM_TWO_BTN, BaseScreen.GetValueText("warning_title"),
                         msg, null, null, CallbackCustomOrLegendClicked, buttonsStr);
	}

    public void CallbackCustomOrLegendClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // The popup is closed before the chosen flow starts.
        ClosePopUpMessage();
        switch (obj.name)
        {
            // "no_button" starts the custom robot build, and "yes_button" starts the legend robot
            // flow.
            case "no_button":
                GoToCustomRobot();
                if (Globals.gRGAEnable)
                {
                    Globals.SendRGA("PVP_Build", RG_AsyncMultiplayer.Instance.CurrentLeague.id, "Custom_Build", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                                                 string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                }
                break;
            case "yes_button":
                GoToLegendRobot();
                if (Globals.gRGAEnable)
                {
                    Globals.SendRGA("PVP_Build", RG_AsyncMultiplayer.Instance.CurrentLeague.id, "Legend", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                                                 string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty); 
                }
                break;
            case "popup_close_btn":
                // The close button plays the negative tap sound and closes the popup a second
                // time.
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                ClosePopUpMessage();
                break; 
        }
        // This analytics event is sent whichever button was pressed, the close button included.
        if (Globals.gRGAEnable)
        {
            Globals.SendRGA("PVP_Robot_Select", "Build", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                                                  string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }

    private void GoToCustomRobot()
    {
        if (MainController.m_objCustomRobot != null)
        {
            MainController.m_objCustomRobot.DestroyRobot();
            MainController.m_objCustomRobot = null;
            MainController.m_objCustomRobotData = null;
            MainController.m_objTempCustomRobotData = null;
        }
        // GiveBYOREmptySlot returns -1 when no free custom robot slot exists, and the player then
        // gets a popup instead of the build flow.
        int slot = CustomRobotHandler.Instance.GiveBYOREmptySlot();
        if (slot != -1)
        {
            // New robot data is prepared for the free slot before moving to the parts selection
            // screen.
            CreateNewByorSlot(slot);
            Globals.PushScreen("NewPartsSelectionScreen", "pvp_robot_selection_screen", null, "PVPScene", 0, 7);
            FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
            Globals.eCurrLoadingType = eLoadingType.LOADING6;
            Globals.LastScreenInfo.CurrentScreen = "NewPartsSelectionScreen";
            Globals.LastScreenInfo.Contoller = (int)eControllerType.MENU;
            Globals.NextLeveltoLoad = "Menu3Dscene";
            Application.LoadLevel("Loading");
        }
        else
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), "ALL SLOT ARE OCCUPIED", null, delegate(IUIObject obj)
            {
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ClosePopUpMessage();
            });
        }
    }

    private void GoToLegendRobot()
    {
        // Stale custom robot data is cleared before the legend robot selection screen opens
        // through the loading scene.
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
        if (MainController.m_objCustomRobot != null)
        {
            MainController.m_objCustomRobot.DestroyRobot();
            MainController.m_objCustomRobot = null;
            MainController.m_objCustomRobotData = null;
            MainController.m_objTempCustomRobotData = null;
        }

        Globals.PushScreen("LegendRobotSelectionScreen", "pvp_robot_selection_screen", null, "PVPScene", 0, 7);
        FightAnalysisData.Instance.FightModePlayed = eGameModes.NONE;
        Globals.eCurrLoadingType = eLoadingType.LOADING6;
        Globals.LastScreenInfo.CurrentScreen = "LegendRobotSelectionScreen";
        Globals.LastScreenInfo.Contoller = (int)eControllerType.MENU;
        Globals.NextLeveltoLoad = "Menu3Dscene";
        Application.LoadLevel("Loading");
    }


    private void CreateNewByorSlot(int slot)
    {
        
		// The parts screen is set up as a new build rather than an edit, with the personalise
		// section hidden.
		MainController.bIsEditRobot = false;
		MainController.bHidePersonalizeSection = true;
		
        MainController.m_objCustomRobotData = new CustomRobotData();
		// The new robot starts with zero stats, the chosen slot, the tier currently selected in
		// MainController and a fixed display name.
		MainController.m_objCustomRobotData.CustomRobotHPS = new APS(0.0f, 0.0f, 0.0f);
        MainController.m_objCustomRobotData.CustomRobotSlot = slot;
        MainController.m_objCustomRobotData.CustomRobotTier = MainController.m_eSelectedTier;
        MainController.m_objCustomRobotData.CustomRobotDisplayName = "PlayerBot";
        // Each robot part's animation name defaults to "bluebot" when it is empty.
        for (int index = 0; index < (int)eRobotPart.COUNT; index++)
        {
            string animName = MainController.m_objCustomRobotData.CustomRobotAnimInfo[index];
            if (string.IsNullOrEmpty(animName))
            {
                MainController.m_objCustomRobotData.CustomRobotAnimInfo[index] = "bluebot";
            }
            // The face and mouth parts take the head part's animation name.
            if (index == (int)eRobotPart.FACE || index == (int)eRobotPart.MOUTH)
            {
				MainController.m_objCustomRobotData.CustomRobotAnimInfo[index] = MainController.m_objCustomRobotData.CustomRobotAnimInfo[(int)eRobotPart.HEAD];
            }
        }
    }

    #region "LeagueInfo"
	
	
	
	private void CallbackViewRewardBtn(IUIObject obj)
	{
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // The reward popup gets the current league and its status and opens on the milestone tab.
        RG_AsyncMultiplayer.RG_LeagueStatus lStatus = PvPController.Instance.GetLeagueStatus(RG_AsyncMultiplayer.Instance.CurrentLeague.id);
		m_objPVPController.GetPvPRewardPopupPtr().SetLeague(RG_AsyncMultiplayer.Instance.CurrentLeague, lStatus);
		m_objPVPController.GetPvPRewardPopupPtr().SetPopupTabType(PvPLeagueRewardPopup.ePopupTabs.MILESTONE_REWARD_TAB);		
		// Nearby scores are requested for the league's first leaderboard config, tagged
		// "GET_LEADERBOARD".
		RG_AsyncMultiplayer.Instance.GetNearByGameScores(RG_AsyncMultiplayer.Instance.CurrentLeague.leaderboardConfigs[0].id, 5, 20, 20, "GET_LEADERBOARD");   
        if (Globals.gRGAEnable)
        {
            Globals.SendRGA("PVP_Robot_Select", "View_Rewards", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                                                  string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }
	}
	
	private void CallbackFindOppBtn(IUIObject obj)
	{
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		//add energy consume and steel/gold flag
        int energyConsume = PvPController.Instance.energyConsumption;
        int flag = 0;
        int available = 0;
        
        // Battery level is checked before any currency: with a battery of 3 and a cost of 1 the
        // search goes on, while a lower battery opens the battery popup and returns without
        // charging.
        if (SecureData.UserData.Instance.PvPEnergyCore.BatteryLevel >= energyConsume)
        {
        }
        else
        {
    		m_objPVPController.ShowCustomPopUp(ePopupType.BATTERY);
			return;
        }
		
		// The balance charged follows findOppCostType: "coin" takes coins, "cash" takes cash, and
		// anything else takes steel.
		if(Globals.Equals(PvPController.Instance.findOppCostType, "coin"))
		{
            if ((int)SecureData.UserData.Instance.Balance.Coins >= PvPController.Instance.findOppCost)
			{
                // The cost is subtracted only after the balance has been checked against it.
                SecureData.UserData.Instance.Balance.SubtractCoins(PvPController.Instance.findOppCost);
                if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
                {
                    Dictionary<string, long> currencyDetail = new Dictionary<string, long>();
                    currencyDetail.Add("PVP_ROBOT_PURCHASE", -1);
                    currencyDetail.Add("SILVER_COINS_SINK", (long)(-PvPController.Instance.findOppCost));
                    RGGameOfWhalesManager.Converting("PVP_ROBOT_PURCHASE", currencyDetail);
                }
                // The flag records which currency was spent (1 coins, 3 cash, 8 steel) for the
                // analytics event at the end.
                flag = 1;
                // Available is the balance left after the subtraction.
                available = (int)SecureData.UserData.Instance.Balance.Coins;
    		} else
    		{
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("insufficient_funds_text"), delegate(IUIObject callBack)
                {
                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                    ClosePopUpMessage();
                });
        		// On insufficient funds the method returns before battery is consumed or any
        		// search starts.
        		return;
    		}
		} else if(Globals.Equals(PvPController.Instance.findOppCostType, "cash"))
		{
            if ((int)SecureData.UserData.Instance.Balance.Cash >= PvPController.Instance.findOppCost)
			{
                SecureData.UserData.Instance.Balance.SubtractCash(PvPController.Instance.findOppCost);
                if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
                {
                    Dictionary<string, long> currencyDetail = new Dictionary<string, long>();
                    currencyDetail.Add("FIND_NEW_OPPONENT", -1);
                    currencyDetail.Add("GOLD_COINS_SINK", (long)(-PvPController.Instance.findOppCost));
                    RGGameOfWhalesManager.Converting("FIND_NEW_OPPONENT", currencyDetail);
                }
                flag = 3;
                available = (int)SecureData.UserData.Instance.Balance.Cash;

    		} else
    		{
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("insufficient_funds_text"), delegate(IUIObject callBack)
                {
                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                    ClosePopUpMessage();
                });
        		return;
    		}
		} else
		{
            if ((int)SecureData.UserData.Instance.Balance.Steel >= PvPController.Instance.findOppCost)
		    {
		        SecureData.UserData.Instance.Balance.SubtractSteel(PvPController.Instance.findOppCost);
                flag = 8;
                available = (int)SecureData.UserData.Instance.Balance.Steel;
		    }
		    else
		    {
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("insufficient_steel_text"), delegate(IUIObject callBack)
                {
                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                    ClosePopUpMessage();
                });
                return;
		    }
		}
		
        // The ease factor and both find-new-opponent counters are reset for the new search.
        PvPController.Instance.easeFactor = 0.0f;
        PvPController.Instance.findNewOppGoldCount = 0;
        PvPController.Instance.findNewOppAdCount = 0;

		// Battery is consumed only after payment succeeds, and the on-screen user data is then
		// refreshed.
		SecureData.UserData.Instance.PvPEnergyCore.ConsumeBatteryLevelByValue(energyConsume);
		m_objPVPController.UpdateUserDataOnScreen();
        // The equipped potion is stored in the fight data before the opponent request is sent.
        PvPController.Instance.currentFightData.m_eActivePotionType = PotionsSystem.Instance.m_ePlayerPotion;
        // Up to PvPData.Instance.MAX_OPPONENTS users are requested, tagged "GET_USERS".
        RG_AsyncMultiplayer.Instance.GetUsers(PvPData.Instance.MAX_OPPONENTS, null, "GET_USERS");
        if (Globals.gRGAEnable)
        {
            // The analytics event carries "Sink", the currency flag, the cost and the remaining
            // balance.
            Globals.SendRGA("PVP_Robot_Select", "Find_Opponent", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                                                  string.Empty, string.Empty, string.Empty, "Sink", flag.ToString(), PvPController.Instance.findOppCost.ToString(), available.ToString());
        }
	}

    private void CalllbackPotionBtnClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);        
        // Opens the potion store popup through the PvP controller.
        m_objPVPController.ShowCustomPopUp(ePopupType.POTIONS_STORE_POPUP);
        if (Globals.gRGAEnable)
        {
            Globals.SendRGA("PVP_Robot_Select", "Potion", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                                                  string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }
    }

    private void CallbackModSelected(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        string[] btnName = Globals.Split(obj.name, '_', false);
        
        // A button named "mod_1" gives index 1, which is stored in m_iSelModIndex before the mod
        // store popup opens.
        m_iSelModIndex = Globals.ConvertToInt(btnName[1]);
        m_objPVPController.ShowCustomPopUp(ePopupType.MOD_STORE_POPUP);
    }
    #endregion


    private void UpdateOfferSection()
    {
        // Both static offers are cleared and both panels hidden first, so an offer that no longer
        // qualifies disappears on the next update.
        RobotOfferPopup.m_objLegendInfo = null;
        RobotOfferPopup.m_objBYORInfo = null;

        m_transLegendOffer.gameObject.SetActive(false);
        m_transBYOROffer.gameObject.SetActive(false);

        if (benchRobots != null)
        {
            // A legend offer is considered only with fewer than four bench robots, and it is shown
            // only when one exists and the player doesn't already own that robot for its league.
            if (benchRobots.Count < 4)
            {
                RobotOfferPopup.m_objLegendInfo = RobotOffersHandler.Instance.GetLegendOffer(eGameModes.PVP);
                if (RobotOfferPopup.m_objLegendInfo != null && !COwnedRobotsInfo.Instance.IsStageRobotOwned(RobotOfferPopup.m_objLegendInfo.m_sRobotName, RobotOfferPopup.m_objLegendInfo.m_eLeague))
                {
                    m_transLegendOffer.gameObject.SetActive(true);

                    Transform robotImg = m_transLegendOffer.Find("robot_img");
                    string selRobot = "byor/legend_thumbnails/" + RobotOfferPopup.m_objLegendInfo.m_sRobotName;
                    Texture robotThumb = AssetBundles.LoadResource(selRobot, null, typeof(Texture)) as Texture;
                    if (robotThumb != null)
                    {
                        robotImg.GetComponent<Renderer>().material.SetTexture("_MainTex", robotThumb);
                    }

                    SpriteText offerRank = m_transLegendOffer.Find("offer_robot_rank/offer_rank").GetComponent<SpriteText>();
                    offerRank.Text = "*" + RobotOfferPopup.m_objLegendInfo.m_iRank;

                    SpriteText offerDisc = m_transLegendOffer.Find("offer_badge/offer_discount").GetComponent<SpriteText>();
                    // The discount shown is the entry of m_arrDisc at the integer value of
                    // Globals.UserType, followed by "% off".
                    offerDisc.Text = RobotOfferPopup.m_objLegendInfo.m_arrDisc[(int)Globals.UserType] + "% off";

                    UIButton btn = m_transLegendOffer.Find("offer_bg").GetComponent<UIButton>();
                    btn.SetValueChangedDelegate(CallbackOfferSelected);
                }
            }
            // A custom robot offer is considered with fewer than five bench robots; with exactly
            // four, only this offer can appear.
            if (benchRobots.Count < 5)
            {
                RobotOfferPopup.m_objBYORInfo = RobotOffersHandler.Instance.GetBYOROffer(eGameModes.PVP);
                if (RobotOfferPopup.m_objBYORInfo != null)
                {
                    m_transBYOROffer.gameObject.SetActive(true);

                    Transform robotImg = m_transBYOROffer.Find("robot_img");
                    // The custom offer thumbnail path uses the robot name trimmed and in lower
                    // case.
                    string selRobot = "byor/robot_offer_thumbnails/" + RobotOfferPopup.m_objBYORInfo.m_sRobotName.Trim().ToLower();
                    Texture robotThumb = AssetBundles.LoadResource(selRobot, null, typeof(Texture)) as Texture;
                    if (robotThumb != null)
                    {
                        robotImg.GetComponent<Renderer>().material.SetTexture("_MainTex", robotThumb);
                    }

                    SpriteText offerRank = m_transBYOROffer.Find("offer_robot_rank/offer_rank").GetComponent<SpriteText>();
                    offerRank.Text = "*" + RobotOfferPopup.m_objBYORInfo.m_iRank;

                    SpriteText offerDisc = m_transBYOROffer.Find("offer_badge/offer_discount").GetComponent<SpriteText>();
                    offerDisc.Text = RobotOfferPopup.m_objBYORInfo.m_arrDisc[(int)Globals.UserType] + "% off";

                    UIButton btn = m_transBYOROffer.Find("offer_bg").GetComponent<UIButton>();
                    btn.SetValueChangedDelegate(CallbackOfferSelected);
                }
            }
        }
    }

    private void CallbackOfferSelected(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        // The offer type is chosen from the parent object's name: a parent whose name contains
        // "legend" gives a legend offer, and any other gives a custom robot offer.
        RobotOfferPopup.m_eSelOfferType = Globals.Contains(obj.transform.parent.name, "legend") ? OFFER_TYPE.LEGEND : OFFER_TYPE.BYOR;
        m_objPVPController.ShowCustomPopUp(ePopupType.ROBOT_OFFER_POPUP);
    }

    public void UpdateAfterOfferPurchase()
    {
        // Owned robot data is reloaded before the screen is rebuilt, so that a bought robot
        // appears on the team or bench.
        PvPController.Instance.LoadOwnedRobotData();
        UpdateScreen();
    }
}
