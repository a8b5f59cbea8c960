/*
 * Lists PvP leagues in a scroll list and lets the player switch between running plus upcoming
 * leagues and concluded leagues with two radio buttons. Start first caches UI handles and then
 * wires the button delegates, and ShowScreen or RefreshScreen rebuilds the running view through
 * UpdateScreen. Each card is cloned from a prefab and named "<leagueId>_<index>", and the click
 * callbacks split that name to find the league again. Running and upcoming cards keep their timer
 * labels and header buttons in parallel arrays, which LateUpdate rewrites every frame while the
 * running view is shown. The concluded view is drawn only once FetchCompleatedLeagueData finds
 * nothing left to request.
 */
using System;
using UnityEngine;
using RG_Async;
using SecureData;
public class PVPLeagueSelectionScreen : PopupMessageScreen, IScreen
{
	/// <summary>
	/// Static, so the last index and sub-index outlive this instance and are shared by every
	/// instance of the screen.
	/// </summary>
	static int m_iIndex = 0;
	static int m_iSubIndex = 0;
	PVPUIController m_objPVPController = null;
	UIScrollList m_scrollLeagues;

	#region timer events
	/// <summary>
	/// Slot i holds the timer label of card i, in the order of the league list it was built from.
	/// They are nulled when the scroll list is cleared so that LateUpdate stops writing to
	/// destroyed cards.
	/// </summary>
	SpriteText[] running_timeArr;
	SpriteText[] upcomming_timeArr;
	UIButton[] running_headerArr;
	UIButton[] upcomming_headerArr;
	#endregion

	Color futureClr = new Color (240.0f / 255.0f, 15.0f / 255.0f, 15.0f / 255.0f);    //f00f0f
	Color activeClr = new Color (37.0f / 255.0f, 104.0f / 255.0f, 205.0f / 255.0f);	   //2568cd
	Color abtToFinishClr = new Color (222.0f / 255.0f, 96.0f / 255.0f, 20.0f / 255.0f);//de6014
	Color concludedClr = new Color(32.0f / 255.0f, 165.0f / 255.0f, 67.0f / 255.0f);   //20a543

	/// <summary>
	/// While false, LateUpdate refreshes the countdowns of running and upcoming cards. When true,
	/// concluded cards are shown and LateUpdate does nothing.
	/// </summary>
	bool isShowingExpieredLeagues = false;

	UIRadioBtn running_btn;
	UIRadioBtn expiered_btn;
	SpriteText no_league_text;
	SpriteText league_header_text;

	#region UNITY_FUNCTIONS
	void Start()
	{
		//Screen base start, DONT REMOVE
		base.Start ();

		// The order matters: InitScreen attaches delegates to running_btn and expiered_btn, which
		// are only set by GetAllHandler.
		GetAllHandler ();
		InitScreen ();
	}
	#endregion

	#region BASE_FUNCTIONS
	//gets all the ingame objects and keeps it handy
	public void GetAllHandler()
	{
        if (m_objPVPController == null)
        {
            // Looked up by object name only once; later calls keep the cached controller.
            m_objPVPController = GameObject.Find("PVPUIController").GetComponent<PVPUIController>();
        }

		// The scroll list and texts are found by name under m_CM, and the radio buttons under
		// m_CB.
		m_scrollLeagues = Utility.FindTransform (m_CM, "leagues_scroll").GetComponent<UIScrollList>();

		running_btn = Utility.FindTransform (m_CB, "running_btn").GetComponent<UIRadioBtn> ();
		expiered_btn = Utility.FindTransform (m_CB, "expiered_btn").GetComponent<UIRadioBtn> ();

		no_league_text = Utility.FindTransform (m_CM, "no_league_text").GetComponent<SpriteText> ();
		league_header_text = Utility.FindTransform (m_CM, "select_league_text").GetComponent<SpriteText> ();
	}

	public void InitScreen()
	{
		// Init is called before Instance is used, and the owned robot list it loads is what
		// CreateLeagueCard compares against each league's PvPMode.
		PvPController.Init ();
		PvPController.Instance.LoadOwnedRobotData ();
		//assign click related delegates
		running_btn.SetValueChangedDelegate (CallBackLeagueBtnClicked);
		expiered_btn.SetValueChangedDelegate (CallBackLeagueBtnClicked);
	}

	public void HideScreen()
	{
		gameObject.transform.gameObject.SetActive (false);
	}

	public void ShowScreen(int index = 0, int subIndex = 0)
	{
		// A zero argument keeps the previously stored static value, so ShowScreen() with no
		// arguments reopens at the last index and sub-index.
		if (index != 0)
			m_iIndex = index;

		if (subIndex != 0)
			m_iSubIndex = subIndex;

		gameObject.transform.gameObject.SetActive (true);
		BaseScreen.ChangSpriteTextObject (gameObject);

		UpdateScreen ();
	}

	public void UpdateScreen()
	{
		// Each update resets the screen to the running view and selects the running radio button
		// to match.
		isShowingExpieredLeagues = false;
		CreateLeagueList (isShowingExpieredLeagues);
		running_btn.SetValueRSC (true, false);

		//check if it is existing FB user
		if (AsyncController.isFBlinked)
		{
			// Shown only while AsyncController.isFBlinked is set. The flag is cleared when the
			// player presses OK, so the message appears once.
			ShowPopUpMessage (NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("existing_account_title"), BaseScreen.GetValueText("existing_account_msg"), null, (callBackObj) => 
				{
					BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();

					AsyncController.isFBlinked = false;
				});
		}
	}

	public void ShowPanel(string strPanelName)
	{

	}

	public void HidePanel()
	{
	}

	public string GetBackScreenName()
	{
		// HandleBackKey passes this name to the PvP controller.
		return "NONE";
	}

	public void HandleBackKey()
	{
		m_objPVPController.ShowScreen (GetBackScreenName ());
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

	#region PVP_SPECIFIC_HANDLERS
	void CreateLeagueList(bool expiredLeagues)
	{
		//clear any older data
		if (m_scrollLeagues.Count > 0) 
		{
			// Clearing happens only when the list has items. The per-card arrays are dropped with
			// it because their entries point into the cleared cards.
			m_scrollLeagues.ClearList (true);
			running_timeArr = null;
			upcomming_timeArr = null;
			running_headerArr = null;
			upcomming_headerArr = null;
		}

		if (expiredLeagues == false)
		{
			//get all the running/started leageus
			if (RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues != null && RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues.Count > 0)
			{
				// Both arrays are sized to the league count, so CreateLeagueCard can store card i
				// at slot i.
				running_timeArr = new SpriteText[RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues.Count];
				running_headerArr = new UIButton[RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues.Count];

				for (int i = 0; i < RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues.Count; i++)
				{
					CreateLeagueCard (RG_AsyncMultiplayer.RG_LeagueStatus.Started, RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues [i], i);
				}
			}

			//get all the upcomming leagues
			if (PvPData.Instance.FutureLeagues != null && PvPData.Instance.FutureLeagues.Count > 0)
			{
				upcomming_timeArr = new SpriteText[PvPData.Instance.FutureLeagues.Count];
				upcomming_headerArr = new UIButton[PvPData.Instance.FutureLeagues.Count];

				for (int i = 0; i < PvPData.Instance.FutureLeagues.Count; i++)
				{
					CreateLeagueCard (RG_AsyncMultiplayer.RG_LeagueStatus.UpComing, PvPData.Instance.FutureLeagues [i], i);
				}
			}

			//if there are no leagues to show, enable a text communcating that
			no_league_text.gameObject.SetActive(m_scrollLeagues.Count <= 0); 
			// The message key is set only when no card was added, so an empty running view reads
			// "no_leagues_text".
			if (m_scrollLeagues.Count <= 0)
				no_league_text.Text = BaseScreen.GetValueText("no_leagues_text");
		}
		else
		{
			///get all the past leagues
			if (PvPData.Instance.CompletedLeagueInfo != null && PvPData.Instance.CompletedLeagueInfo.Count > 0)
			{
				// Concluded cards are not tracked in the timer arrays because they have no
				// countdown.
				for (int i = 0; i < PvPData.Instance.CompletedLeagueInfo.Count; i++)
				{
					CreateLeagueCard (RG_AsyncMultiplayer.RG_LeagueStatus.Completed, PvPData.Instance.CompletedLeagueInfo [i], i);
				}
			}

			//if there are no leagues to show, enable a text communcating that
			no_league_text.gameObject.SetActive(m_scrollLeagues.Count <= 0); 
			if (m_scrollLeagues.Count <= 0)
				no_league_text.Text = BaseScreen.GetValueText("no_concluded_leagues_text");
		}
	}

	void CreateLeagueCard(RG_AsyncMultiplayer.RG_LeagueStatus status, RG_League league, int index)
	{
		//league card
		GameObject item = (GameObject)GameObject.Instantiate (AssetBundles.LoadResource ("menuprefabs/LiveEvents/pvp_league_container"));
		// The callbacks split this name on '_' and read part 0 as the league id and part 1 as the
		// list index. For example, a league "abc" at index 2 becomes "abc_2".
		item.name = league.id + "_" + index;

		//is this league locked
		Transform locked = Utility.FindTransform(item.transform, "lock_section");
		SpriteText lock_txt = Utility.FindTransform(item.transform, "unlock_condition_txt").GetComponent<SpriteText>();
		// PvPMode is compared with the number of owned robots. For example, with PvPMode 3 and two
		// owned robots, the lock text is formatted with 3.
		int pvpMode = Globals.ConvertToInt(PvPController.Instance.GetCustomConfig(league.customConfigs, "PvPMode"));
		int entryCondition = Globals.ConvertToInt(PvPController.Instance.GetCustomConfig(league.customConfigs, "EntryCondition"));
		// The robot-count check comes first. The level check runs only when enough robots are
		// owned, and the lock section is hidden only when both checks pass.
		if (PvPController.Instance.m_lstOwnedRobots.Count < pvpMode)
		{
			lock_txt.Text = string.Format (BaseScreen.GetValueText("le_ec_4_text"), pvpMode);
		}
		else
		{
			if (UserData.Instance.CurrentUserLevel.CurrentLevel < entryCondition)
			{
				lock_txt.Text = string.Format (BaseScreen.GetValueText("le_uc_1_text"), entryCondition);
			}
			else
			{
				Utility.HideTransform (locked, -50f);
			}
		}

		SpriteText name_txt = Utility.FindTransform(item.transform, "name_text").GetComponent<SpriteText>();
		name_txt.Text = league.name;

		//set the state msgs
		SpriteText win_steak_text = Utility.FindTransform(item.transform, "win_streak_text").GetComponent<SpriteText>();
		SpriteText win_steak = Utility.FindTransform(item.transform, "win_streak_count").GetComponent<SpriteText>();
		SpriteText total_event_pts_text = Utility.FindTransform(item.transform, "total_league_points_text").GetComponent<SpriteText>();
		SpriteText total_league_pts = Utility.FindTransform(item.transform, "total_league_points").GetComponent<SpriteText>();
		SpriteText head_text = Utility.FindTransform(item.transform, "header_text").GetComponent<SpriteText>();
		UIButton btn_bg = Utility.FindTransform(item.transform, "header").GetComponent<UIButton>();
		UIButton night_bg = Utility.FindTransform(item.transform, "league_btn").GetComponent<UIButton>();
		SpriteText time_now = Utility.FindTransform(item.transform, "league_timer_text").GetComponent<SpriteText>();
		if (status == RG_AsyncMultiplayer.RG_LeagueStatus.Started)
		{
			// index must be below the array length set in CreateLeagueList, which holds because
			// cards are built from the same list.
			running_timeArr[index] = time_now;
			running_timeArr[index].Text = league.TimeRemainingStr;
			running_headerArr[index] = btn_bg;

			// The header color below uses the Hours component of the remaining time. For example,
			// 5400 s gives 1 and abtToFinishClr, while 10800 s gives 3 and activeClr.
			head_text.Text = BaseScreen.GetValueText("ends_in_text");

			//set the color of the timer bg, based on remaining time
			running_headerArr[index].SetColor((TimeSpan.FromSeconds (league.timeRemaining).Hours < 2)? abtToFinishClr : activeClr);

			win_steak_text.Text = BaseScreen.GetValueText("winsteak_text") + " : ";
			// When no LeagueData entry exists for this league, the win streak shows 0.
			win_steak.Text = ((PvPData.Instance.LeagueData.ContainsKey(league.id))?PvPData.Instance.LeagueData [league.id].WinSteak : 0).ToString();
			total_event_pts_text.Text = BaseScreen.GetValueText("total_event_points_text") + " : ";
			total_league_pts.Text = PvPData.Instance.m_objLeagueGameScores[league.id].score.ToString();
		}
		else if (status == RG_AsyncMultiplayer.RG_LeagueStatus.UpComing)
		{
			upcomming_timeArr [index] = time_now;
			upcomming_timeArr [index].Text = league.TimeRemainingStr;
			upcomming_headerArr [index] = btn_bg;

			head_text.Text = BaseScreen.GetValueText("starts_in_text");

			// Upcoming headers always use futureClr, so nothing depends on the remaining time
			// here.
			upcomming_headerArr [index].SetColor (futureClr);

			// Upcoming leagues have no stats yet, so all four stat labels are blanked.
			win_steak_text.Text = string.Empty;
			win_steak.Text = string.Empty;
			total_event_pts_text.Text = string.Empty;
			total_league_pts.Text = string.Empty;
		}
		else if (status == RG_AsyncMultiplayer.RG_LeagueStatus.Completed)
		{
			// Concluded cards have no timer. The win-streak slot is reused to show the final rank
			// from the league's game score.
			btn_bg.SetColor (concludedClr);
			time_now.Text = string.Empty;
			head_text.Text = BaseScreen.GetValueText("concluded_league_text");
			win_steak_text.Text = BaseScreen.GetValueText("rank_text");
			win_steak.Text = PvPData.Instance.m_objLeagueGameScores[league.id].rank.ToString();
			total_event_pts_text.Text = BaseScreen.GetValueText("total_event_points_text") + " : ";
			total_league_pts.Text = PvPData.Instance.m_objLeagueGameScores[league.id].score.ToString();
		}

		// Tapping the card body selects the league. The rewards button below has its own callback.
		night_bg.SetValueChangedDelegate (CallbackLeagueSelected);

		//load the texture
		string txtr = PvPController.Instance.GetCustomConfig (league.customConfigs, "LeagueImage");
		Texture2D tex = PvPController.Instance.GetLeagueImage (txtr);
		// The league image replaces the card's main texture only when it was found. Otherwise the
		// prefab's texture stays.
		if (tex != null)
		{
			night_bg.transform.GetComponent<Renderer> ().material.SetTexture ("_MainTex", tex);
		}

		//view rewards btn
		UIButton view_rewards_btn = Utility.FindTransform(item.transform, "view_rewards_btn").GetComponent<UIButton>();
		view_rewards_btn.Text = BaseScreen.GetValueText("view_rewards_text");
		view_rewards_btn.SetValueChangedDelegate (CallbackViewRewardsClicked);

		//translate
		BaseScreen.ChangSpriteTextObject( item);

		//add it to the scroll
		m_scrollLeagues.AddItem (item);
	}

	/// <summary>
	/// Only Started leagues react to a tap. The index from the card name is used directly into
	/// RunningLeagues, which matches because running cards are numbered in that list's order.
	/// </summary>
	void CallbackLeagueSelected(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		string[] name = obj.Container.name.Split('_');
		int lIndex = Globals.ConvertToInt(name[1]);

		IUIListObject listItem = obj.Container.transform.GetComponent<UIListItemContainer> ();

		Debug.Log("Selected League : " + name[0]);
		if (PvPController.Instance.GetLeagueStatus(name[0]) == RG_AsyncMultiplayer.RG_LeagueStatus.Started)
		{
			//if the selected game is about to close exit the game
			if (RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues[lIndex].timeRemaining < PvPController.Instance.leagueCutOffTime)
			{
				// Triggered when the remaining time is below leagueCutOffTime; the league is then
				// not selected.
				ShowPopUpMessage (NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("league_cutoff_time_msg"), null, (callBackObj) => 
				{
					BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
				});
			}
			else
			{
				// The league is selected, then the fight mode and league parameters are set from
				// its PvPMode config, and only after that is the robot selection screen opened.
				AsyncController.Instance.SelectLeague(lIndex);

				PvPController.Instance.currentFightData.m_eSelectedPVPMode = (ePVPMode)Globals.ConvertToInt(PvPController.Instance.GetCustomConfig (RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues[lIndex].customConfigs, "PvPMode"));
				PvPController.Instance.LoadLeaguePrams(RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues[lIndex].customConfigs);
				
				m_objPVPController.ShowScreen("pvp_robot_selection_screen");	
		
				// An analytics event with the league id, remaining time and selected mode is sent
				// only when Globals.gRGAEnable is set.
				if (Globals.gRGAEnable)
				{
					Globals.SendRGA("PVP_League_Select", RG_AsyncMultiplayer.Instance.CurrentLeague.id, RG_AsyncMultiplayer.Instance.CurrentLeague.timeRemaining.ToString(), PvPController.Instance.currentFightData.m_eSelectedPVPMode.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
				}
			}
		}
	}

	/// <summary>
	/// Works for any card status. The league is looked up by the id in the card name, and nothing
	/// happens when no league is found.
	/// </summary>
	void CallbackViewRewardsClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		string[] name = obj.Container.name.Split('_');

		Debug.Log("Show Rewards for League : " + name[0]);

		RG_AsyncMultiplayer.RG_LeagueStatus status = PvPController.Instance.GetLeagueStatus(name[0]);
		RG_League league = PvPController.Instance.GetLeague(status, name[0]);

		if (league != null)
		{
			m_objPVPController.GetPvPRewardPopupPtr().SetLeague(league, status);
			// The popup is given its league and opened on the rank reward tab before the
			// leaderboard request is made. The request uses only the first leaderboard config.
			m_objPVPController.GetPvPRewardPopupPtr().SetPopupTabType(PvPLeagueRewardPopup.ePopupTabs.RANK_REWARD_TAB);

			//fetch all the loeader boards
			RG_AsyncMultiplayer.Instance.GetNearByGameScores(league.leaderboardConfigs[0].id, 5, 20, 20, "GET_LEADERBOARD");
		}
	}

	void CallBackLeagueBtnClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		// The value-changed delegate also fires for the button being switched off. Returning then
		// means only the newly selected button rebuilds the list.
		if (((UIRadioBtn)obj).Value == false)
			return;

		if (obj.name == running_btn.name)
		{
			league_header_text.Text = BaseScreen.GetValueText("select_league_text");
			isShowingExpieredLeagues = false;
			CreateLeagueList (isShowingExpieredLeagues);
		}
		else if (obj.name == expiered_btn.name)
		{
			league_header_text.Text = BaseScreen.GetValueText("concluded_league_text");

			// The concluded list is not built here. The fetch either draws it straight away or
			// starts a request and returns.
			this.FetchCompleatedLeagueData();
		}
	}

	/// <summary>
	/// Public so the concluded view can be drawn once the fetched data is complete.
	/// </summary>
	public void ShowCompletedLeagues()
	{
		isShowingExpieredLeagues = true;
		CreateLeagueList (isShowingExpieredLeagues);	
	}
		
	public void RefreshScreen()
	{
		UpdateScreen ();
	}

	void FetchCompleatedLeagueData()
	{
		// There are two stages: missing league info is requested first, then missing game scores.
		// Each call starts at most one request. A result of -1 means that stage has nothing left
		// to fetch.
		PvPData.Instance.FetchCompleteLeagueInfoCnt = PvPData.Instance.GetNextCompletedLeagueInfoIndex(0);
		if(PvPData.Instance.FetchCompleteLeagueInfoCnt == -1)
		{
			AsyncController.iFetchedGameScoreCnt = PvPData.Instance.GetNextCompletedLeagueGameScoreIndex(0);
			if(AsyncController.iFetchedGameScoreCnt == -1)
			{
				Debug.LogError("All data availables, show compleated leauges..........");
				ShowCompletedLeagues();
				return;
			}
			else
			{
				// Scores are requested for the first leaderboard of the completed league at the
				// returned index, tagged "GET_MY_GAMESCORE_COMPLETED_LEAGUES".
				RG_AsyncMultiplayer.Instance.GetMyGameScores(PvPData.Instance.CompletedLeagueInfo[AsyncController.iFetchedGameScoreCnt].leaderboardConfigs[0].id, "GET_MY_GAMESCORE_COMPLETED_LEAGUES");
				return;
			}
		}
		else
		{
			// The league id at the returned index is requested with the tag
			// "GET_MY_INFO_COMPLEATED_LEAGUES".
			RG_AsyncMultiplayer.Instance.GetLeagueInfo(PvPData.Instance.CompletedLeagueList[PvPData.Instance.FetchCompleteLeagueInfoCnt], "GET_MY_INFO_COMPLEATED_LEAGUES");
			return;
		}
	}
	#endregion

	/// <summary>
	/// Runs every frame after Update, so countdown text and header colors track the live league
	/// data. The loop bound is the array length, and each slot is also checked against the current
	/// list count in case the list shrank after the cards were built.
	/// </summary>
	void LateUpdate()
	{
		//start the timer
		if (isShowingExpieredLeagues == false)
		{
			if (RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues != null && RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues.Count > 0 &&
				running_timeArr != null && running_headerArr != null && running_timeArr.Length > 0)
			{
				for (int i = 0; i < running_timeArr.Length; i++)
				{
					if (running_timeArr [i] != null && i < RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues.Count)
					{
						running_timeArr [i].Text = RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues [i].TimeRemainingStr;
					}

					if (running_headerArr [i] != null && i < RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues.Count)
					{
						// Uses the same two-hour Hours test as CreateLeagueCard, so a running
						// header can change from activeClr to abtToFinishClr while the screen is
						// open.
						running_headerArr [i].SetColor ((TimeSpan.FromSeconds (RG_AsyncMultiplayer.Instance.CurrentPlayer.leagues.RunningLeagues [i].timeRemaining).Hours < 2)? abtToFinishClr : activeClr);
					}
				}
			}

			if (PvPData.Instance.FutureLeagues != null && PvPData.Instance.FutureLeagues.Count > 0 &&
				upcomming_timeArr != null && upcomming_headerArr != null && upcomming_timeArr.Length > 0)
			{
				for (int i = 0; i < upcomming_timeArr.Length; i++)
				{
					if (upcomming_timeArr [i] != null && i < PvPData.Instance.FutureLeagues.Count)
					{
						upcomming_timeArr [i].Text = PvPData.Instance.FutureLeagues [i].TimeRemainingStr;
					}

					if (upcomming_headerArr [i] != null && i < PvPData.Instance.FutureLeagues.Count)
					{
						// Upcoming headers are reset to futureClr every frame; only their timer
						// text actually changes.
						upcomming_headerArr [i].SetColor (futureClr);
					}
				}
			}
		}
	}
}
