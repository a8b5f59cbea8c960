/*
 * Drives the opponent-selection step of a PVP fight: it shows the player's chosen robots, the
 * opponent groups for each difficulty, the active potion and a paid "find new" option, then hands
 * off to the prefight screen. Start resolves the child objects and wires the buttons; ShowScreen
 * then calls UpdateScreen, which must pick the section for the current mode before the player and
 * opponent panels are filled, because both read m_transCurrSection. Most data lives on shared
 * singletons, mainly PvPController's fight data, opponent slots and counters. LateUpdate keeps the
 * potion timer current and forces the player out once the league nears its cut-off time.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPOpponentSelectionScreen : PopupMessageScreen, IScreen
{
	/// <summary>
	/// Static, so the values outlive the instance and are shared by every copy of this screen;
	/// ShowScreen only overwrites them with non-zero arguments.
	/// </summary>
	private static int		m_iIndex;
	private static int		m_iSubIndex;
	
	/// <summary>
	/// Resolved by name in GetAllHandler and used to switch screens and close custom popups.
	/// </summary>
	private PVPUIController m_objPVPController;
	private Transform m_transSection3;
	private Transform m_transSection2;
	private Transform m_transSection1;
	/// <summary>
	/// The section for the current PVP mode, chosen in UpdatePVPSection; it stays null until a
	/// known mode has been shown, and the player and opponent updates do nothing while it is null.
	/// </summary>
	private Transform m_transCurrSection;
	private UIButton m_btnContinue;
	private UIButton m_btnFindNew;
	private SpriteText find_new_cost;
	private SpriteText m_txtCurrPotionTimer;
	private Transform m_transPotionIcon;
	/// <summary>
	/// Set while the league cut-off message is open, so LateUpdate raises it only once instead of
	/// every frame.
	/// </summary>
	private bool isCutOffMsg = false;
	/// <summary>
	/// Number of paid "find new" searches since the screen was last shown; it is reported in
	/// analytics.
	/// </summary>
	private int findNewCount = 0;
	private UIButton m_btnWatchVideo;
	
	// Difficulty Color
	private Color m_clrEasy = new Color(0.055f, 0.361f, 0.161f);
	private Color m_clrMed = new Color(0.541f, 0.235f, 0.004f);
	private Color m_clrHard = new Color(0.345f, 0.043f, 0.043f);
	/// <summary>
	/// Holds the same values as m_clrHard, so both difficulties draw in the same dark red.
	/// </summary>
	private Color m_clrInsane = new Color(0.345f, 0.043f, 0.043f);
	/// <summary>
	/// One rank string per robot slot, filled by UpdatePlayerSection and read by the analytics
	/// calls; slots past the robot count stay empty.
	/// </summary>
	string[] playerRank = {string.Empty,string.Empty,string.Empty};
    #region UNITY_CALLBACKS

    /// <summary>
    /// InitScreen must run after GetAllHandler, because it attaches delegates to the buttons that
    /// GetAllHandler looks up.
    /// </summary>
    void Start()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
	}

    #endregion

    #region SCREEN_FUNCTIONALITY_HANDLING
    /// <summary>
    /// Gets all game object handlers currently using.
    /// </summary>
    public void GetAllHandler()
	{
		// The controller is searched for only once; later calls reuse the stored reference.
		if(m_objPVPController == null)
		{
			m_objPVPController = GameObject.Find("PVPUIController").GetComponent<PVPUIController>();
		}
		
		// Paths are relative to the anchor transforms supplied by the base class, so renaming a
		// child in the scene breaks these lookups.
		m_transSection1 = m_CM.Find("section_1");
		m_transSection2 = m_CM.Find("section_2");
		m_transSection3 = m_CM.Find("section_3");
		
		m_btnContinue = m_RB.Find("continue_btn").GetComponent<UIButton>();
		m_btnFindNew = m_RB.Find("find_new_btn").GetComponent<UIButton>();
		// The price label is a child of the find-new button and is rewritten in
		// UpdateOpponentSection.
		find_new_cost = m_btnFindNew.transform.Find("find_new_cost").GetComponent<SpriteText>();
		
		m_txtCurrPotionTimer = m_LT.Find("potion/potion_bg/potion_timer").GetComponent<SpriteText>();
		m_transPotionIcon = m_LT.Find("potion/potion_icon");
		m_btnWatchVideo = m_RB.Find("watch_video/watch_video_btn").GetComponent<UIButton>();
	}

	/// <summary>
	/// Inits the screen.
	/// </summary>
	public void InitScreen()
	{
		m_btnContinue.SetValueChangedDelegate(CallbackContinueBtnClicked);
		m_btnFindNew.SetValueChangedDelegate(CallbackFindNewBtnClicked);
		m_btnWatchVideo.SetValueChangedDelegate(CallbackWatchVideoBtnClicked);
	}

    /// <summary>
    /// Hides the screen.
    /// </summary>
    public void HideScreen()
	{
		gameObject.SetActive(false);
	}

    /// <summary>
    /// Handless the whole logic and new assigning work of this screen
    /// </summary>
    /// <param name="index">Screen values passed from other screen to this screen.</param>
    /// <param name="subIndex">Screen values passed from other screen to this screen.</param>
    public void ShowScreen(int index = 0, int subIndex = 0)
	{
		// Zero means no new value, so a caller can re-show the screen and keep the earlier index
		// and sub-index.
		if(index != 0)
		{
			m_iIndex = index;
		}
		
		if(subIndex != 0)
		{
			m_iSubIndex = subIndex;
		}
		
		gameObject.SetActive(true);
		ChangSpriteTextObject(gameObject);
		UpdateScreen();
        // Reset after the refresh, so every new showing starts the find-new analytics count at
        // zero.
        findNewCount = 0;
    }

    /// <summary>
    /// Updates the screen.
    /// </summary>
    public void UpdateScreen()
	{
        // The video option is hidden first and shown again only for non-premium users when a video
        // is ready, so it never lingers from an earlier showing.
        m_btnWatchVideo.transform.parent.gameObject.SetActive(false);
        if (!Globals.gIsPremiumUser && RGAdSupportManager.IsVideoAvailable("PVP_PREFIGHT"))
		{
            m_btnWatchVideo.transform.parent.gameObject.SetActive(true);
        }
		// Order matters: UpdatePVPSection sets m_transCurrSection, and the mods must be on the
		// robots before UpdatePlayerSection draws their icons.
		UpdatePVPSection();
		AssingModsToRobots();
		UpdatePlayerSection();
		UpdateOpponentSection();
		UpdatePotionSection();
	}
	
	/// <summary>
	/// Gets the find new opp cost.
	/// </summary>
	/// <returns>The find new opp cost.</returns>
	private int GetFindNewOppCost()
	{
		// The clamp caps the count at 5, and integer division by 3 gives 0 for counts 0 to 2 and 1
		// for 3 to 5 or higher, e.g. a count of 4 gives 4 / 3 = 1, so the price rises by one over
		// the base; negative counts clamp to 0.
		int multi = Mathf.Clamp(PvPController.Instance.findNewOppGoldCount,0,5) / 3;
		return PvPController.Instance.findNewOppCost + multi;
	}
    
    /// <summary>
    /// Shows the panel.
    /// </summary>
    /// <param name="strPanelName">Panel name to be activated.</param>
    public void ShowPanel(string strPanelName) {}

    /// <summary>
    /// Hides the panel.
    /// </summary>
    public void HidePanel() {}
    
    /// <summary>
    /// Gets the name of the back screen.
    /// </summary>
    /// <returns>The back screen name.</returns>
    public string GetBackScreenName()
	{
		// No back-screen name is given; the back key is handled by HandleBackKey's confirmation
		// popup.
		return "NONE";
	}

    /// <summary>
    /// Handles the back key.
    /// </summary>
    public void HandleBackKey()
	{
		// Leaving asks for confirmation first; yes returns to robot selection, while no or the
		// close button only dismiss the popup.
		ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, GetValueText("warning_title"), GetValueText("pvp_backkey_warning_msg"), null,
		( IUIObject callBack ) =>
		{
			switch (callBack.name)
			{
				case "yes_button":
					SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
					ClosePopUpMessage();
					m_objPVPController.ShowScreen("pvp_robot_selection_screen");
					break;
				
				case "no_button":
				case "popup_close_btn":
					SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
					ClosePopUpMessage();
					break;
			}
		});
	}

    /// <summary>
    /// Gets the index of the screen.
    /// </summary>
    /// <returns>Index of the current screen.</returns>
    public int GetIndex()
	{
		return m_iIndex;
	}

    /// <summary>
    /// Gets the index of the sub screen.
    /// </summary>
    /// <returns>Sub Index of the current screen.</returns>
    public int GetSubIndex()
	{
		return m_iSubIndex;
	}

    /// <summary>
    /// Updates the potion section.
    /// </summary>
    private void UpdatePotionSection()
	{
		// The texture is applied only when one is found; otherwise the icon keeps its previous
		// texture.
		Texture part_texture = Utility.GetPotionIcon(PotionsSystem.Instance.m_ePlayerPotion);
		if(part_texture != null)
		{
			m_transPotionIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", part_texture);	
		}
		
		// The icon's parent is hidden when no potion is active.
		m_transPotionIcon.parent.gameObject.SetActive((PotionsSystem.Instance.m_ePlayerPotion != ePotion.NONE));
	}

    /// <summary>
    /// Called every frame, if the MonoBehaviour is enabled.
    /// </summary>
	private void LateUpdate()
	{
		// The timer is null until GetAllHandler has run, so the first frames are skipped safely.
		if(m_txtCurrPotionTimer != null)
		{
			if(PotionsSystem.Instance.m_ePlayerPotion != ePotion.NONE)
			{
				string remainTimerText = PotionsSystem.Instance.GetRemainingPotionTimer();
				
				// An empty timer text is taken as the potion having run out; the label is cleared
				// and the potion section is redrawn, which hides the icon if the potion is now
				// NONE.
				if(!string.IsNullOrEmpty(remainTimerText))
				{
					m_txtCurrPotionTimer.Text = remainTimerText;	
				}
				else
				{
					m_txtCurrPotionTimer.Text = string.Empty;
					UpdatePotionSection();
				}
			}
		}
		
		//Alert for cut-off time
		if(RG_Async.RG_AsyncMultiplayer.Instance.CurrentLeague != null)
		{
			// Once the league's remaining time falls under the cut-off, any open custom popup is
			// closed every frame, and a single warning sends the player to league selection.
			if(RG_Async.RG_AsyncMultiplayer.Instance.CurrentLeague.timeRemaining < PvPController.Instance.leagueCutOffTime)
			{
				if(m_objPVPController.currentPopUpType != ePopupType.NONE)
				{
					m_objPVPController.HideCustomPopUp(m_objPVPController.currentPopUpType);
				}
				
				if(!isCutOffMsg)
				{
					isCutOffMsg = true;
					
					ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("league_cutoff_time_msg"), null,
						( IUIObject obj ) =>
						{
							// Cleared in the OK handler so the warning can be raised again later.
							isCutOffMsg = false;
							SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
							ClosePopUpMessage();
							m_objPVPController.ShowScreen("pvp_league_selection_screen");
						});
				}
			}
		}
	}

    /// <summary>
    /// Updates the PVP section.
    /// </summary>
    private void UpdatePVPSection()
	{
		// All three sections are hidden first so only the one for the current mode is visible; a
		// mode outside the three cases leaves every section hidden and m_transCurrSection
		// unchanged.
		m_transSection1.gameObject.SetActive(false);
		m_transSection2.gameObject.SetActive(false);
		m_transSection3.gameObject.SetActive(false);
		
		switch(PvPController.Instance.currentFightData.m_eSelectedPVPMode)
		{
			case ePVPMode.ONE_VS_ONE:
				m_transCurrSection = m_transSection1;
				m_transSection1.gameObject.SetActive(true);
			break;
			
			case ePVPMode.TWO_VS_TWO:
				m_transCurrSection = m_transSection2;
				m_transSection2.gameObject.SetActive(true);
			break;
			
			case ePVPMode.THREE_VS_THREE:
				m_transCurrSection = m_transSection3;
				m_transSection3.gameObject.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// Assings the mods to robots.
	/// </summary>
	private void AssingModsToRobots()
	{
		// The selected-mod array is indexed in step with selectedRobots, so it needs at least as
		// many entries as there are robots.
		for (int i = 0; i < PvPController.Instance.currentFightData.selectedRobots.Count; i++)
		{
			// A NONE slot leaves the robot's existing mod values as they are; only slots with a
			// mod overwrite them.
			if(ModSystem.Instance.m_arrPlayerSelMods[i].m_eMod != eMods.NONE)
			{
				PvPController.Instance.currentFightData.selectedRobots[i].m_objModValues = 
					new PVPModValues(ModSystem.Instance.m_arrPlayerSelMods[i].m_eMod,ModSystem.Instance.m_arrPlayerSelMods[i].m_ePotency);
			}
		}
	}
	
	/// <summary>
	/// Updates the player section.
	/// </summary>
	private void UpdatePlayerSection()
	{
		if(m_transCurrSection != null)
		{
			// Reset on every refresh so ranks from an earlier, larger team do not leak into
			// analytics.
			playerRank = new string[] {string.Empty,string.Empty,string.Empty};
			for (int i = 0; i < PvPController.Instance.currentFightData.selectedRobots.Count; i++)
			{
				Transform trans_robot = m_transCurrSection.Find("player_section/player_section_bg/robot_" + i);
				SpriteText player_name = null;
				
				// Team modes place the name label under name_bg, while one-versus-one has it
				// directly under the section background.
				if(PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE)
				{
					player_name = m_transCurrSection.Find("player_section/player_section_bg/name_bg/player_name").GetComponent<SpriteText>();
				}
				else
				{
					player_name = m_transCurrSection.Find("player_section/player_section_bg/player_name").GetComponent<SpriteText>();
				}
				
				// The same player name is written once per robot; the result is the same each
				// time.
				player_name.Text = PvPData.Instance.GetDisplayName(RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.userName, RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.name, RG_Async.RG_AsyncMultiplayer.Instance.CurrentPlayer.email).ToUpper();
				
				Texture part_texture = null;
				Transform part_img = trans_robot.Find("bg/robot_bg/part_img");
				SpriteText element_spt = trans_robot.Find("bg/robot_bg/league_icon").GetComponent<SpriteText>();
				
				// Custom robots use a stored snapshot, a portrait in one-versus-one and an icon
				// otherwise; stock robots load an asset by robot name, a bios card in
				// one-versus-one and a thumbnail otherwise.
				if(PvPController.Instance.currentFightData.selectedRobots[i].IsCustomRobot)
				{
					part_texture = Utility.GetRobotSnapshot(PvPController.Instance.currentFightData.selectedRobots[i].CustomRobotData.CustomRobotSlot,
						(PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE ? eSnapshotType.PORTRAIT : eSnapshotType.ICON));
					
					element_spt.Text = Globals.GetElementSymbol(PvPController.Instance.currentFightData.selectedRobots[i].CustomRobotData.IsAnyPartElement());
				}
				else
				{
					// For a robot named X in a team mode this resolves to the X thumbnail under
					// the legend icons path; the one-versus-one branch lower-cases the name for
					// the card path.
					string searchStr = @"byor/legend_ingame_icons/" + PvPController.Instance.currentFightData.selectedRobots[i].RobotName + "_thumbnail";
					
					if(PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE)
					{
						searchStr = "robotscards_ab/robot_bios_cards_medium/" + (PvPController.Instance.currentFightData.selectedRobots[i].RobotName.ToLower()) + "_card_0";
					}
					
					part_texture = (Texture)AssetBundles.LoadResource (searchStr, null, typeof(Texture)); 
					element_spt.Text = string.Empty;
				}
				
				if(part_texture != null)
				{
					part_img.GetComponent<Renderer>().material.SetTexture("_MainTex", part_texture);	
				}
				
				SpriteText player_rank = trans_robot.Find("bg/robot_bg/part_rank/rank").GetComponent<SpriteText>();
				// The star prefix marks the value as a rating; the bare number is kept for
				// analytics.
				player_rank.Text = "*"+ PvPController.Instance.currentFightData.selectedRobots[i].MyAPS.Rank.ToString();
				playerRank[i] = PvPController.Instance.currentFightData.selectedRobots[i].MyAPS.Rank.ToString();
				
				Transform modTrans = trans_robot.Find("bg/mod/mod_icon");
				UIButton modBtn = modTrans.GetComponent<UIButton>();
				// Every robot's mod button shares one callback, which finds the robot index from
				// the object's ancestor name.
				modBtn.SetValueChangedDelegate(CallbackModSelected);
				
				Texture modIcon = null;
				if(PvPController.Instance.currentFightData.selectedRobots[i].m_objModValues != null)
				{
					modIcon = Utility.GetModIcon(PvPController.Instance.currentFightData.selectedRobots[i].m_objModValues.m_eMod,
						PvPController.Instance.currentFightData.selectedRobots[i].m_objModValues.m_ePotency);
					
					modTrans.parent.gameObject.SetActive(true);
					modBtn.SetColor(Color.white);
					// The scale tween makes the mod icon pulse until the player taps it;
					// CallbackModSelected turns it off.
					modTrans.GetComponent<TweenScale>().enabled = true;
					
					if(PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE)
					{
						SpriteText modname = trans_robot.Find("bg/mod/mod_name").GetComponent<SpriteText>();
						modname.Text = GetValueText(PvPController.Instance.currentFightData.selectedRobots[i].m_objModValues.m_eMod.ToString().ToLower() + "_header");
					}
				}
				else
				{
					// With no mod, the whole mod container is hidden, so the button cannot be
					// tapped.
					modTrans.parent.gameObject.SetActive(false);
				}
				
				if(modIcon != null)
				{
					modTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", modIcon);	
				}
			}
			
			// Only team modes show a combined rating, taken from the fight data's total and not
			// summed here.
			if(PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE)
			{
				SpriteText total_rating = m_transCurrSection.Find("player_section/player_section_bg/rating_bg/total_rating").GetComponent<SpriteText>();
				total_rating.Text = "*" + PvPController.Instance.currentFightData.playerTotalRank.ToString();
			}
		}
	}

    /// <summary>
    /// Updates the opponent section.
    /// </summary>
    public void UpdateOpponentSection()
	{
		if(m_transCurrSection != null)
		{
			int tempRank = 0;
			int tempReward = 0;
			
			for (int i = 0; i < PvPController.Instance.oppSlots.Length; i++)
			{
				// Children must be named diff_0, diff_1 and so on; CallbackDifficultySelected
				// reads the number back from this name.
				Transform trans_diff = m_transCurrSection.Find("opponent_section/opp_section_bg/diff_" + i);
				UIRadioBtn diff_selection = trans_diff.Find("selection").GetComponent<UIRadioBtn>();
				
				// Each refresh resets the choice to the first difficulty in both the radio buttons
				// and the controller, so a new opponent list never keeps a stale selection.
				if(i == 0)
				{
					diff_selection.SetValueRSC(true, false);
					PvPController.Instance.selectedOppSlot = 0;
				}
				else
				{
					diff_selection.SetValueRSC(false, false);
				}
				
				diff_selection.SetValueChangedDelegate(CallbackDifficultySelected);
				
				UIButton diff_bg = trans_diff.Find("diff_bg").GetComponent<UIButton>();
				diff_bg.Text = GetValueText("difficuly_" + PvPController.Instance.difficultyArray[i].ToString().ToLower() + "_text");
				diff_bg.SetColor(GetDifficultyColor(PvPController.Instance.difficultyArray[i]));
				
				tempReward = 0;
				for (int j = 0; j < PvPController.Instance.oppSlots[i].Count; j++)
				{
					Transform trans_robot = trans_diff.Find("robot_" + j);
					
					Texture part_texture = null;
					Transform part_img = trans_robot.Find("bg/robot_bg/part_img");
					SpriteText element_spt = trans_robot.Find("bg/robot_bg/league_icon").GetComponent<SpriteText>();
					
					// Custom opponents all share one generic card, while stock robots load art by
					// name as in the player section.
					if(PvPController.Instance.oppSlots[i][j].IsCustomRobot)
					{
						string searchStr = @"byor/robotcards/fs_opponent_card";
						part_texture = (Texture)AssetBundles.LoadResource (searchStr, null, typeof(Texture)); 
					
						element_spt.Text = Globals.GetElementSymbol(PvPController.Instance.oppSlots[i][j].CustomRobotData.IsAnyPartElement());
					}
					else
					{
						string searchStr = @"byor/legend_ingame_icons/" + PvPController.Instance.oppSlots[i][j].RobotName + "_thumbnail";
						if(PvPController.Instance.currentFightData.m_eSelectedPVPMode == ePVPMode.ONE_VS_ONE)
						{
							searchStr = "robotscards_ab/robot_bios_cards_medium/" + (PvPController.Instance.oppSlots[i][j].RobotName.ToLower()) + "_card_0";
						}
						
						part_texture = (Texture)AssetBundles.LoadResource (searchStr, null, typeof(Texture)); 
						
						element_spt.Text = string.Empty;
					}
					
					if(part_texture != null)
					{
						part_img.GetComponent<Renderer>().material.SetTexture("_MainTex", part_texture);	
					}
					
					SpriteText diff_rank = trans_robot.Find("bg/robot_bg/part_rank/rank").GetComponent<SpriteText>();
					diff_rank.Text = "*" + PvPController.Instance.oppSlots[i][j].MyAPS.Rank.ToString();
					
					// sortedUser is indexed in step with oppSlots, so both must have the same
					// shape for every slot and row.
					string username = PvPData.Instance.GetDisplayName(PvPController.Instance.sortedUser[i][j].userName, PvPController.Instance.sortedUser[i][j].name, PvPController.Instance.sortedUser[i][j].email).ToUpper();
					SpriteText opp_name = trans_robot.Find("bg/robot_bg/opp_name").GetComponent<SpriteText>();
					opp_name.Text = username.ToUpper();
					
					tempRank += PvPController.Instance.oppSlots[i][j].MyAPS.Rank;
					// The reward shown for a slot is the sum of the steel each opponent in it
					// would give, e.g. rows paying 10 and 15 show the steel symbol followed by 25.
					tempReward += PvPController.Instance.GetFightSteel(PvPController.Instance.difficultyArray[i], j, true);
				}
				
				if(PvPController.Instance.currentFightData.m_eSelectedPVPMode != ePVPMode.ONE_VS_ONE)
				{
					SpriteText tot_rating = trans_diff.Find("reward_bg/total_rating").GetComponent<SpriteText>();
					tot_rating.Text = "*" + tempRank.ToString();
					// The running rank is reset after display so each team slot's total covers
					// only its own robots.
					tempRank = 0;
				}
				
				SpriteText diff_reward = trans_diff.Find("reward_bg/reward").GetComponent<SpriteText>();
				diff_reward.Text = Globals.STEEL_SYMBOL + tempReward;
			}
			
      // "coin" maps to the silver symbol, "cash" to gold, and any other cost type to steel, the
      // same split the find-new handler uses when charging.
      string costCurrency = (PvPController.Instance.findNewOppCostType.ToLower() == "coin")?Globals.SILVER_SYMBOL:(PvPController.Instance.findNewOppCostType.ToLower() == "cash")?Globals.GOLD_SYMBOL:Globals.STEEL_SYMBOL;
			find_new_cost.Text = costCurrency +" "+GetFindNewOppCost();
		}
    }

    /// <summary>
    /// Gets the color of the difficulty.
    /// </summary>
    /// <returns>The difficulty color.</returns>
    /// <param name="eDiff">Difficulty type.</param>
    public Color GetDifficultyColor(ePvPDifficulty eDiff)
	{
	    // Easy and medium have their own colors; every other value gets the shared dark red.
	    if(eDiff == ePvPDifficulty.EASY)
		{
			return m_clrEasy;
		}
		else if(eDiff == ePvPDifficulty.MEDIUM)
		{
			return m_clrMed;
		}
		else if(eDiff == ePvPDifficulty.INSANE)
		{
			return m_clrHard;
		}
		
		return m_clrInsane;
	}

    #endregion

    #region SCREEN_CALLBACKS
    /// <summary>
    /// Callbacks the difficulty selected.
    /// </summary>
    /// <param name="obj">Object of Type IUIObject.</param>
    private void CallbackDifficultySelected(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		// The handler also fires for buttons being turned off, so only the one that became on
		// updates the choice.
		if(((UIRadioBtn)obj).Value)
		{
			// The parent is named diff_N, so splitting on '_' and taking part 1 gives N, e.g.
			// diff_2 selects slot 2.
			PvPController.Instance.selectedOppSlot = Globals.ConvertToInt(Globals.Split(obj.transform.parent.name, '_')[1]);
		}
	}

    /// <summary>
    /// Callbacks the continue button clicked.
    /// </summary>
    /// <param name="obj">Object of Type IUIObject.</param>
    private void CallbackContinueBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		m_objPVPController.ShowScreen("pvp_prefight_screen");
		
		if(Globals.gRGAEnable)
		{
			// Analytics record the three player ranks and the chosen difficulty; the remaining
			// fields are sent empty.
			Globals.SendRGA("PVP_Select_Opponent", "Continue"
			                , playerRank[0]
			                , playerRank[1]
			                , playerRank[2]
			                , PvPController.Instance.difficultyArray[PvPController.Instance.selectedOppSlot].ToString()
			                , string.Empty
			                , string.Empty
			                , string.Empty
			                , string.Empty
			                , string.Empty
			                , string.Empty
			                , string.Empty
			                , string.Empty
			                , string.Empty);
		}
	}

    /// <summary>
    /// Callbacks the find new button clicked.
    /// </summary>
    /// <param name="obj">Object of Type IUIObject.</param>
    private void CallbackFindNewBtnClicked(IUIObject obj)
	{
        int rgaFindNewBtnType = 0;
        int rgaFindNewBalance = 0;

		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		
		// Each currency branch checks the balance, charges the current price and records a type
		// code (1 coin, 3 cash, 8 steel) and the balance left; a short balance shows a popup and
		// returns before any search or count change.
		if(Globals.Equals(PvPController.Instance.findNewOppCostType,"coin"))
		{
			if(SecureData.UserData.Instance.Balance.Coins >= GetFindNewOppCost())
			{
				SecureData.UserData.Instance.Balance.SubtractCoins(GetFindNewOppCost());
                if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
                {
                    var currency = new Dictionary<string, long>();
                  	currency.Add("PVP_FIND_OPPONENT", -1);
                  	// The sink entry is negative because the price leaves the player's balance.
                  	currency.Add("SILVER_COINS_SINK", (long)(-GetFindNewOppCost()));
                    RGGameOfWhalesManager.Converting("PVP_FIND_OPPONENT", currency);
                }

                rgaFindNewBtnType = 1;
                rgaFindNewBalance = (int)SecureData.UserData.Instance.Balance.Coins;
			}
			else
			{
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("insufficient_funds_text"), 
					(IUIObject callBack)=>
					{
						SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
						ClosePopUpMessage();
					}
					);
				return;
			}
		}
		else if(Globals.Equals(PvPController.Instance.findNewOppCostType,"cash"))
		{
			if(SecureData.UserData.Instance.Balance.Cash >= GetFindNewOppCost())
			{
				SecureData.UserData.Instance.Balance.SubtractCash(GetFindNewOppCost());
                if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
                {
                    var currency = new Dictionary<string, long>();
                  	currency.Add("FIND_NEW_OPPONENT", -1);
                  	currency.Add("GOLD_COINS_SINK", (long)(-GetFindNewOppCost()));
                    RGGameOfWhalesManager.Converting("FIND_NEW_OPPONENT", currency);
                }

                rgaFindNewBtnType = 3;
                rgaFindNewBalance = (int)SecureData.UserData.Instance.Balance.Cash;
			}
			else
			{
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("insufficient_funds_text"), 
					(IUIObject callBack)=>
				{
					SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
				}
				);
				return;
			}
		}
		else
		{
			if(SecureData.UserData.Instance.Balance.Steel >= GetFindNewOppCost())
			{
				SecureData.UserData.Instance.Balance.SubtractSteel(GetFindNewOppCost());
                rgaFindNewBtnType = 8;
                rgaFindNewBalance = (int)SecureData.UserData.Instance.Balance.Steel;
			}
			else
			{
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("insufficient_steel_text"), 
					(IUIObject callBack)=>
				{
					SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
				}
				);
				return;
			}
		}
		
		// The shared balance display is refreshed before the new search starts.
		m_objPVPController.UpdateUserDataOnScreen();
		
		// false selects the paid path, so the gold counter and gold ease factors are used.
		FindNewOpponents(false);
        findNewCount++;
        if (Globals.gRGAEnable)
        {
            Globals.SendRGA("PVP_Select_Opponent", "Find_New"
                            , playerRank[0]
                            , playerRank[1]
                            , playerRank[2]
                            , findNewCount.ToString()
                            , string.Empty
			                , string.Empty
			                , string.Empty
			                , string.Empty
                            , string.Empty
                            , "Sink"
                            , rgaFindNewBtnType.ToString()
                            , GetFindNewOppCost().ToString()
                            , rgaFindNewBalance.ToString());
        }
    }

    /// <summary>
    /// Callbacks the mod selected.
    /// </summary>
    /// <param name="obj">Object of Type IUIObject.</param>
    private void CallbackModSelected(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		
		// The button sits at robot_N/bg/mod/mod_icon, so three parents up is robot_N and part 1 of
		// the split gives the robot index, e.g. robot_1 gives 1.
		string[] tempSplitArr = Globals.Split(obj.transform.parent.parent.parent.name, '_');
		int tempIndex = Globals.ConvertToInt(tempSplitArr[1]);
		
		TweenScale tweenScale = obj.transform.GetComponent<TweenScale>();
		// Tapping stops the pulse and the scale is reset to one below, so the icon rests at its
		// normal size.
		tweenScale.enabled = false;
		
		if(PvPController.Instance.currentFightData.selectedRobots[tempIndex].m_objModValues != null)
		{
			eMods mod = PvPController.Instance.currentFightData.selectedRobots[tempIndex].m_objModValues.m_eMod;
			ePotency potency = PvPController.Instance.currentFightData.selectedRobots[tempIndex].m_objModValues.m_ePotency;
			
			// A fresh icon is created for each tap and given to the popup to show beside the mod
			// text.
			GameObject part_icon = (GameObject)Instantiate(AssetBundles.LoadResource(@"menuprefabs/pvp/mod_icon", null, typeof(GameObject)));
			Texture modIcon = Utility.GetModIcon(mod, potency);
			obj.transform.localScale = Vector3.one;
			
			if(modIcon != null)
			{
				part_icon.transform.GetComponent<Renderer>().material.SetTexture("_MainTex", modIcon);	
			}
			
			// The text is the mod header, its potency, then the mod description on a new line.
			string modText = GetValueText(mod.ToString().ToLower() + "_header") + " : " + GetValueText(potency.ToString().ToLower() + "_text") + "\n" + Globals.GeModDescText(mod, potency);
			
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("info_btn_text"), modText, part_icon, 
				(IUIObject callback)=>
				{
					SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
				});
			
			// The icon's position is set after it has been passed to the popup.
			part_icon.transform.localPosition = new Vector3(1.0f, 2.0f, 0.0f);
		}
	}

    /// <summary>
    /// Finds the new opponents.
    /// </summary>
    /// <param name="isAdv">Is advertise.</param>
    public void FindNewOpponents(bool isAdv)
	{
		if(isAdv)
		{
			// Both paths clamp their counter to 0..5 and divide by 3, so the ease factor comes
			// from index 0 for the first three searches and index 1 after that; each array needs
			// at least two entries.
			int adCount = Mathf.Clamp(PvPController.Instance.findNewOppAdCount,0,5);
			PvPController.Instance.easeFactor = PvPController.Instance.findNewOppAdEaseFactor[adCount / 3];
			// The counter rises after the factor is read, so the current search uses the earlier
			// count.
			PvPController.Instance.findNewOppAdCount += 1;
		}
		else
		{
			int goldCount = Mathf.Clamp(PvPController.Instance.findNewOppGoldCount,0,5);
			PvPController.Instance.easeFactor = PvPController.Instance.findNewOppGoldEaseFactor[goldCount / 3];
			PvPController.Instance.findNewOppGoldCount += 1;
		}
		
		// The new opponent list is requested with the "GET_USERS" tag; this method does not redraw
		// the screen itself.
		RG_Async.RG_AsyncMultiplayer.Instance.GetUsers(PvPData.Instance.MAX_OPPONENTS, null, "GET_USERS");
	}

    /// <summary>
    /// Callbacks the watch video button clicked.
    /// </summary>
    /// <param name="obj">Object of Type IUIObject.</param>
    private void CallbackWatchVideoBtnClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        // Availability is checked again on tap because the video can disappear after UpdateScreen
        // showed the button.
        if (RGAdSupportManager.IsVideoAvailable("PVP_PREFIGHT"))
        {
            // No completion callback is passed, so this screen does not react when the video ends.
            RGAdSupportManager.ShowVideoRewardAd("PVP_PREFIGHT", null);
        }
        else
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, null, GetValueText("adcolony_no_video"), null,
                ( IUIObject obj1 ) =>
                {
                    SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                    ClosePopUpMessage();
                });
        }
    }

    #endregion
}
