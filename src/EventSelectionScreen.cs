/*
 * Builds and drives a scrolling list of live events and an inline difficulty picker that opens
 * under the selected event. Start looks up the scene objects and loads robot data, and ShowScreen
 * rebuilds the list from LiveEventsController.Instance.EventList. Tapping a running event inserts
 * a difficulty section into the list right after that event, and tapping again slides it out and
 * removes it. Entering a difficulty stores it on the selected event and moves to the prefight
 * screen. LateUpdate keeps each row's timer header current, using per-row arrays that
 * CreateEventsScrollList fills by EventList position.
 */
using UnityEngine;

public class EventSelectionScreen : PopupMessageScreen, IScreen
{
	/// <summary>
	/// Static, so the last index and sub-index outlive this instance; ShowScreen only overwrites
	/// them with non-zero arguments, so calling it with 0 keeps the previous values.
	/// </summary>
	private static int m_iIndex = 0;
	private static int m_iSubIndex = 0;
	
	private LiveEventsUIController m_objLiveEventsController;
	private UIScrollList m_scrollEvents;

	/// <summary>
	/// Parallel per-row timer widgets, indexed by position in EventList rather than by list row, so
	/// skipped (expired) events leave null slots that LateUpdate checks for.
	/// </summary>
	private UIButton[]													timer_headerBgArr;
	private SpriteText[]												timer_headerArr;
	private SpriteText[]												timer_timeArr;
	private SpriteText m_txtSelect , m_txtSelUnlockCondtion;
	/// <summary>
	/// Header background colours: upcoming, running, running but about to expire, and expired.
	/// </summary>
	Color futureClr 							= new Color( 0.941f, 0.0588f, 0.0588f); //red  #F00F0F
	Color activeClr 							= new Color( 0.145f, 0.407f, 0.804f );  //blue #2568CD
	Color abtToFinishClr 						= new Color( 0.87f, 0.376f, 0.0784f ); //orange #DE6014
	Color concludedClr 							= new Color( 0.125f, 0.647f, 0.262f ); //green #20A543
	// Use this for initialization
	void Start ()
	{
		// Order matters: GetAllHandler must set the controller and text references before anything
		// calls ShowScreen or HandleBackKey, which use them.
		base.Start();
		GetAllHandler();
		InitScreen();
	}
	
	public void GetAllHandler()
	{
		// The controller is found by GameObject name only once; the widget lookups below run on
		// every call.
		if( m_objLiveEventsController == null )
		{
			m_objLiveEventsController = GameObject.Find("LiveEventsUIController").GetComponent<LiveEventsUIController>();
		}
		
		m_scrollEvents = Utility.FindTransform( m_CM, "events_scroll").GetComponent<UIScrollList>();
		m_txtSelect =  Utility.FindTransform(m_CM , "select_events_text").GetComponent<SpriteText>();
		m_txtSelUnlockCondtion =  Utility.FindTransform(m_CB , "unlock_conditon").GetComponent<SpriteText>();
	}
	
	
	public void InitScreen()
	{
		LiveEventsController.Init();
		LiveEventsController.Instance.LoadOwnedRobotData();

	}
	
	
	public void HideScreen()
	{
		gameObject.transform.gameObject.SetActive(false);
	}
	
	
	public void ShowScreen(int index = 0, int subIndex = 0)
	{
		if(index!=0)
		{
			m_iIndex=index;
		}
		
		if(subIndex!=0)
		{
			m_iSubIndex=subIndex;
		}
		
		// The screen is activated before the list is rebuilt, and after the internet check it
		// passes its root to ChangSpriteTextObject.
		gameObject.transform.gameObject.SetActive(true);
		TagProgressionController.Init ();
		UpdateScreen();
		
		// InternetCheker raises its change event only when the state flips, so an offline state
		// that already holds when the screen opens is pushed to the controller directly here.
		if(!InternetCheker.bInternetAvailable)
		{
			m_objLiveEventsController.OnInternetConnectivityStatusChange(false);
		}
		BaseScreen.ChangSpriteTextObject(gameObject);
	}
	
	public void UpdateScreen()
	{
		CreateEventsScrollList();
		UpdateText(false);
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
	
	public void HandleBackKey()
	{
		// GetBackScreenName returns "NONE", so this asks the controller to show the screen of that
		// name.
		m_objLiveEventsController.ShowScreen(GetBackScreenName());
	}
	public int GetIndex()
	{
		return m_iIndex;
	}
	public int GetSubIndex()
	{
		return m_iSubIndex;
	}
	void CreateEventsScrollList()
	{
		// Rebuilding starts from an empty list, and the timer arrays are reallocated, so
		// LateUpdate never holds widgets from a previous build.
		if(m_scrollEvents.Count > 0)
		{
			m_scrollEvents.ClearList(true);
		}
		
		m_scrollEvents.touchScroll = true;
		
		if(LiveEventsController.Instance.EventList!=null)
		{
			timer_headerBgArr							= new UIButton[LiveEventsController.Instance.EventList.Count];
			timer_headerArr								= new SpriteText[LiveEventsController.Instance.EventList.Count];
			timer_timeArr								= new SpriteText[LiveEventsController.Instance.EventList.Count];
			
			for(int i=0; i<LiveEventsController.Instance.EventList.Count; i++)
			{
				// Expired events get no row, but their array slots stay null because the arrays
				// are sized to the whole EventList.
				if(LiveEventsController.Instance.EventList[i].IsEventExpired())
				{
					continue;
				}
                GameObject objEvent = Instantiate(AssetBundles.LoadResource("menuprefabs/LiveEvents/live_event_container", null, typeof(GameObject))) as GameObject;

				// The row name is the event name, an underscore, then the EventList index, e.g.
				// "Arena_2"; both button callbacks split this name on '_' and use part 0 to look
				// the event up again.
				objEvent.name 							= LiveEventsController.Instance.EventList[i].eventName + "_" + i;
				
				Transform lockSection 					= Utility.FindTransform( objEvent.transform, "lock_section");

				SpriteText condtionText 				= Utility.FindTransform( objEvent.transform, "unlock_condition_txt").GetComponent<SpriteText>();

				// Locked events show their unlock condition, unlocked events that cannot be
				// entered yet show their entry condition, and only enterable events get their lock
				// overlay hidden.
				if(!LiveEventsController.Instance.EventList[i].IsEventUnlocked())
				{
					condtionText.Text 					= LiveEventsController.Instance.EventList[i].GetUnlockConditionText();
				}
				else if(!LiveEventsController.Instance.EventList[i].CanEnterEvent())
				{
					condtionText.Text 					= LiveEventsController.Instance.EventList[i].GetEntryConditionText();
				}
				else
				{
					Utility.HideTransform(lockSection, -50f);
				}

				SpriteText txtEventName 				= Utility.FindTransform( objEvent.transform , "name_text").GetComponent<SpriteText>();
				txtEventName.Text 						= GetValueText(LiveEventsController.Instance.EventList[i].eventDispKey);
				
				SpriteText txtWinSteakText 				= Utility.FindTransform( objEvent.transform , "win_streak_text").GetComponent<SpriteText>();
				txtWinSteakText.Text 					= GetValueText("winsteak_text") + " : ";
				
				SpriteText txtWinSteakCount 			= Utility.FindTransform( objEvent.transform , "win_streak_count").GetComponent<SpriteText>();
				txtWinSteakCount.Text 					= LiveEventsController.Instance.EventList[i].GetWinSteak().ToString();
				
				SpriteText txtTotalEventPointsText 		= Utility.FindTransform( objEvent.transform , "total_event_points_text").GetComponent<SpriteText>();
				txtTotalEventPointsText.Text 			= GetValueText("total_event_points_text") + " : ";
				
				SpriteText txtTotalEventPointsCount 	= Utility.FindTransform( objEvent.transform , "total_event_points").GetComponent<SpriteText>();
				txtTotalEventPointsCount.Text 			= LiveEventsController.Instance.EventList[i].GetScorePoints().ToString();
				
				SpriteText txtNextMilestoneText 		= Utility.FindTransform( objEvent.transform , "next_milestone_text").GetComponent<SpriteText>();
				txtNextMilestoneText.Text 				= GetValueText("next_milestone_text");
				
				SpriteText txtNextMilestonePoints 		= Utility.FindTransform( objEvent.transform , "next_milestone_score").GetComponent<SpriteText>();
				// A milestone value of -1 is shown as "-" instead of a number.
				txtNextMilestonePoints.Text 			= LiveEventsController.Instance.EventList[i].GetCurrentAchivableMileStonePoints() == -1 ? "-" : LiveEventsController.Instance.EventList[i].GetCurrentAchivableMileStonePoints().ToString();


				timer_headerArr[i]						= Utility.FindTransform(objEvent.transform, "header_text").GetComponent<SpriteText>();
				timer_timeArr[i]						= Utility.FindTransform(objEvent.transform, "timer_text").GetComponent<SpriteText>();

				timer_headerBgArr[i]					= Utility.FindTransform(objEvent.transform, "header").GetComponent<UIButton>();
				// Running events get activeClr with an "ends in" countdown and upcoming ones get
				// futureClr with a "starts in" countdown; any other state keeps the prefab's
				// header until LateUpdate updates it.
				if(LiveEventsController.Instance.EventList[i].IsEventRunning())
				{
					timer_headerBgArr[i].SetColor(activeClr);
					
					timer_headerArr[i].Text = GetValueText("ends_in_text");
					
					timer_timeArr[i].Text = LiveEventsController.Instance.EventList[i].RemainingTicksFomated();
						
				}
				else if(LiveEventsController.Instance.EventList[i].IsEventUpcomming())
				{
					timer_headerBgArr[i].SetColor(futureClr);
					
					timer_headerArr[i].Text = GetValueText("starts_in_text");
					
					timer_timeArr[i].Text = LiveEventsController.Instance.EventList[i].UpcommingTicksFomated();
					
				}

				UIButton btnEvent 						= Utility.FindTransform( objEvent.transform , "event_btn").GetComponent<UIButton>();
				btnEvent.SetValueChangedDelegate(CallbackEventSelected);
				
				Texture2D texEvent 						= LiveEventsController.Instance.EventList[i].GetEventImage();
	                        
                                                                         
				LiveEventsController.Instance.EventList[i].GetEventHorzImage();
                
				// The event image replaces the button's main texture only when one is returned,
				// otherwise the prefab texture stays.
				if( texEvent != null )
				 btnEvent.transform.GetComponent<Renderer>().material.SetTexture("_MainTex", texEvent);
				UIButton btnViewRewards = Utility.FindTransform( objEvent.transform , "view_rewards_btn").GetComponent<UIButton>();
				btnViewRewards.Text = GetValueText("view_rewards_text");
				btnViewRewards.SetValueChangedDelegate(CallbackViewRewardsClicked);

				// When returning with bOpenDifficultySection set, the row of the previously
				// selected event is re-selected, because OpenDifficultySection inserts its section
				// at SelectedItem.Index + 1.
				if( LiveEventsController.Instance.selectedEvent != null 
				   && LiveEventsController.Instance.bOpenDifficultySection && Globals.Equals(LiveEventsController.Instance.selectedEvent.eventName,LiveEventsController.Instance.EventList[i].eventName) )
				{
					m_scrollEvents.SelectedItem = objEvent.transform.GetComponent<UIListItemContainer>();
				}
				
				
				m_scrollEvents.AddItem(objEvent);
			}
			
			// With no valid event or no row added, the screen hands control to the mode selection
			// screen instead of showing an empty list.
			if(!LiveEventsController.Instance.HasAnyValidEvent() || m_scrollEvents.Count <= 0)
			{
				//If no events are available go to mode selection screen
				Debug.LogError("No events to display");
				m_objLiveEventsController.GoToModeSelectionScreen();
			}
			else
			{
				if(LiveEventsController.Instance.selectedEvent!=null)
				{
					// The difficulty section is reopened only if the remembered event is still
					// running.
					if(LiveEventsController.Instance.selectedEvent.IsEventRunning() && LiveEventsController.Instance.bOpenDifficultySection)
					{
						OpenDifficultySection();
						
					}
				}

				// The flag is cleared after one use, so later rebuilds do not reopen the section
				// on their own.
				LiveEventsController.Instance.bOpenDifficultySection = false;
			}
		}
	}
	
	
	void CallbackEventSelected(IUIObject obj)
	{
		
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
		
		// The button's container is the event row, named "eventName_index" by
		// CreateEventsScrollList.
		string[] strInfo = obj.Container.name.Split(new char[]{'_'});
		int iIndex = Globals.ConvertToInt(strInfo[1]);
		IUIListObject listObejct = obj.Container.transform.GetComponent<UIListItemContainer>();
		LiveEvent selectedEvent = LiveEventsController.Instance.GetLiveEventInfo(strInfo[0]);
		// Taps on events that are not running are ignored.
		if(!selectedEvent.IsEventRunning())
		{
			return;
		}
		// This acts as a toggle: while any row is selected, a tap on any running event closes the
		// open section rather than switching to the tapped one; otherwise the tapped row is
		// selected and its section opened.
		if(m_scrollEvents.SelectedItem != null)
		{
			CloseDifficultySection();
		}
		else
		{
			m_scrollEvents.SelectedItem									 = listObejct;
			
			LiveEventsController.Instance.selectedEvent							= selectedEvent;
			
			OpenDifficultySection();
		}
	}
	
	void CallbackViewRewardsClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
		
		// The container name is split the same way as in CallbackEventSelected to recover the
		// event name.
		string[] strInfo = obj.Container.name.Split(new char[]{'_'});
        LiveEvent selectedEvent = LiveEventsController.Instance.GetLiveEventInfo(strInfo[0]);
		
		if(Globals.gRGAEnable)
		{			
			// Analytics are sent only when Globals.gRGAEnable is set, with the event name and
			// "View_Reward" as the first values.
			Globals.SendRGA("Live_Event_Difficulty_Selection",selectedEvent.eventName,"View_Reward",string.Empty,string.Empty,string.Empty,
                                string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty);
		}
		// The popup's rewards are parsed from the event before the popup is shown.
		m_objLiveEventsController.GetEventRewardPopupPtr().ParseMilestoneRewards( selectedEvent );
		m_objLiveEventsController.ShowCustomPopUp( ePopupType.EVENT_REWARD_POPUP);
		
	}
	
	
	void CallbackEnterBtnClicked(IUIObject obj)
	{	
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
		
		
		// Touch scrolling of the event list, turned off by OpenDifficultySection, is restored
		// before leaving.
		m_scrollEvents.touchScroll 															= true;
		// The difficulty comes from the name of the button's third ancestor, which
		// UpdateDiffContainer set to diffType.ToString(); Enum.Parse turns it back into the enum,
		// so the button must stay three levels below that renamed container, and a name that is
		// not an eEventDifficulty value makes Enum.Parse throw.
		LiveEventsController.Instance.selectedEvent.selectedDifficulty 						= (int)System.Enum.Parse(typeof(eEventDifficulty), obj.transform.parent.parent.parent.name);
		
		if(Globals.gRGAEnable)
		{			
			Globals.SendRGA("Live_Event_Difficulty_Selection",LiveEventsController.Instance.selectedEvent.eventName,((eEventDifficulty)LiveEventsController.Instance.selectedEvent.selectedDifficulty).ToString(),string.Empty,string.Empty,string.Empty,
				string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty);
		}
		
		m_objLiveEventsController.ShowScreen("EventPrefightScreen");
    }

    void CloseDifficultySection()
    {
        // The heading switches back to event selection text at once, before the slide-out
        // finishes.
        UpdateText(false);
        // The difficulty section always sits directly after the selected row.
        IUIListObject diffSection = m_scrollEvents.GetItem(m_scrollEvents.SelectedItem.Index + 1);

        UIScrollList difficultyScroll = Utility.FindTransform(diffSection.transform, "difficulties_scroll").GetComponent<UIScrollList>();

        // Scrolling to the last item, the dummy container, slides the difficulty cards out over
        // 0.5 seconds; the delayed removal uses the same 0.5 seconds so the section is removed
        // only after the animation ends.
        difficultyScroll.ScrollToItem(difficultyScroll.Count - 1, 0.5f, EZAnimation.EASING_TYPE.Linear);
        Invoke("CloseAfterAnimationOver", 0.5f);
    }

    void CloseAfterAnimationOver()
    {
        // Removes the section, scrolls back to the selected row and clears SelectedItem, so the
        // next tap on a running event opens a section again.
        m_scrollEvents.RemoveItem(m_scrollEvents.SelectedItem.Index + 1, true);
        m_scrollEvents.UpdateCamera();
        m_scrollEvents.ScrollToItem(m_scrollEvents.SelectedItem.Index, 0);
        m_scrollEvents.RepositionItems();

        m_scrollEvents.touchScroll = true;
        m_scrollEvents.SelectedItem = null;
       

    }

    void OpenDifficultySection()
    {
        if (LiveEventsController.Instance.selectedEvent != null)
        {
            // Two difficulty modes share one row, so rows = ceil(modes / 2); e.g. 5 modes give
            // 2.5, rounded up to 3 rows, and a viewable width of 3 * (4.96875 + 0.25) = 15.65625.
            float fScrollLength = ((float)LiveEventsController.Instance.selectedEvent.diffModes.Length) / 2f;

            int iScrollLength = Mathf.CeilToInt(fScrollLength);

            float itemGap = 0.25f;
            float itemWidth = 4.96875f;

            GameObject difficultySection = Instantiate(AssetBundles.LoadResource("menuprefabs/LiveEvents/difficulty_section", null, typeof(GameObject))) as GameObject;

            UIScrollList difficultyScroll = Utility.FindTransform(difficultySection.transform, "difficulties_scroll").GetComponent<UIScrollList>();
            
            UIButton difficultyBg = Utility.FindTransform(difficultySection.transform, "difficulty_bg").GetComponent<UIButton>();
            difficultyScroll.viewableArea.x = iScrollLength * (itemWidth + itemGap);
            // The collider and background are resized to the computed width so the touch area and
            // backdrop match the visible cards.
            difficultyScroll.GetComponent<BoxCollider>().size = new Vector3(difficultyScroll.viewableArea.x,
                                             difficultyScroll.viewableArea.y,
                                             0);
            difficultyBg.SetSize(difficultyScroll.viewableArea.x,
                                    difficultyScroll.viewableArea.y);

            GameObject diffModeContainer = null;

            int mode_cnt = 0;
            for (int i = 0; i < iScrollLength; i++)
            {
                diffModeContainer = Instantiate(AssetBundles.LoadResource("menuprefabs/LiveEvents/difficulty_container", null, typeof(GameObject))) as GameObject;

                Transform container0 = diffModeContainer.transform.Find("container_0");

                UpdateDiffContainer(container0, mode_cnt);

                mode_cnt++;

                Transform container1 = diffModeContainer.transform.Find("container_1");

                // The second slot of a row is filled only when a mode is left; with 5 modes the
                // third row fills slot 0 with mode 4 and hides the info in slot 1.
                if (mode_cnt < LiveEventsController.Instance.selectedEvent.diffModes.Length)
                    UpdateDiffContainer(container1.transform, mode_cnt);
                else
                {
                    Utility.HideTransform(Utility.FindTransform(container1, "difficulty_info"), -50.0f);
                }

                mode_cnt++;
                BaseScreen.ChangSpriteTextObject(diffModeContainer);
                difficultyScroll.AddItem(diffModeContainer.gameObject);
            }

            // The dummy container, as wide as the view, is appended last; the open animation
            // starts from it and the close animation scrolls back to it, so the cards slide in and
            // out.
            GameObject dummyContainer = Instantiate(AssetBundles.LoadResource("menuprefabs/LiveEvents/dummy_container", null, typeof(GameObject))) as GameObject;
            UIButton dummyBg = Utility.FindTransform(dummyContainer.transform, "dummy_bg").GetComponent<UIButton>();
            dummyBg.SetSize(difficultyScroll.viewableArea.x,
                                    difficultyScroll.viewableArea.y);

            difficultyScroll.AddItem(dummyContainer.GetComponent<UIListItemContainer>());
            difficultyScroll.UpdateCamera();
            // The section is inserted right after the selected row, which CloseDifficultySection
            // and CloseAfterAnimationOver depend on.
            m_scrollEvents.InsertItem(difficultySection.GetComponent<UIListItemContainer>(), m_scrollEvents.SelectedItem.Index + 1);
            m_scrollEvents.UpdateCamera();

            // Starting at the end (the dummy) and animating to item 0 over one second slides the
            // cards in from the side.
            difficultyScroll.ScrollPosition = 1;


            // Both lists stop touch scrolling while the section is open; CloseAfterAnimationOver
            // and CallbackEnterBtnClicked turn the event list's scrolling back on.
            difficultyScroll.touchScroll = false;
            m_scrollEvents.touchScroll = false;
            difficultyScroll.ScrollToItem(0, 1, EZAnimation.EASING_TYPE.Linear);

            
            GameObject SelectedItem = m_scrollEvents.GetItem(m_scrollEvents.SelectedItem.Index).gameObject;



            Debug.Log("after adding : " + SelectedItem.name + " X " + SelectedItem.transform.localPosition.x
                          + " " + m_scrollEvents.UnviewableArea
                          + " >>" + Mathf.Clamp01((SelectedItem.transform.localPosition.x) / m_scrollEvents.UnviewableArea));



            // The scroll target is the selected row's local x plus half the viewable width minus
            // 4.125, as a fraction of the unviewable area, clamped to 0..1; e.g. x 10, viewable
            // 20, unviewable 30 gives (10 + 10 - 4.125) / 30 ≈ 0.53.
            float factor = Mathf.Clamp01((SelectedItem.transform.localPosition.x + m_scrollEvents.viewableArea.x / 2 - 4.125f) / m_scrollEvents.UnviewableArea);

            m_scrollEvents.ScrollListTo(factor);

            UpdateText(true);
        }
    }

    private void UpdateDiffContainer(Transform container, int index)
    {
        // The container is renamed to the difficulty type so CallbackEnterBtnClicked can parse it
        // back from the name.
        container.name = LiveEventsController.Instance.selectedEvent.diffModes[index].diffType.ToString();

        SpriteText diffModeText = Utility.FindTransform(container.transform, "difficulty_text").GetComponent<SpriteText>();

        diffModeText.Text = GetValueText(LiveEventsController.Instance.selectedEvent.diffModes[index].m_sDiffLangKey);

        UIStateToggleBtn diffYogis = Utility.FindTransform(container.transform, "difficulty_icon").GetComponent<UIStateToggleBtn>();

        diffYogis.SetToggleState(LiveEventsController.Instance.selectedEvent.diffModes[index].diffType.ToString());

        UIButton enterButton = Utility.FindTransform(container.transform, "enter_btn").GetComponent<UIButton>();

        
        // The difficulty's unlock condition is turned into a milestone point threshold, and the
        // entry button is live only once the event's milestone reaches that threshold.
        int unlockCondition = LiveEventsController.Instance.selectedEvent.GetDifficultyUnlockMileStonePoints(LiveEventsController.Instance.selectedEvent.GetDifficultyUnlockCondition((int)LiveEventsController.Instance.selectedEvent.diffModes[index].diffType));

        Transform lockSection = Utility.FindTransform(container.transform, "lock_section");

        if (LiveEventsController.Instance.selectedEvent.GetMileStone() >= unlockCondition)
        {
            enterButton.SetValueChangedDelegate(CallbackEnterBtnClicked);
            Utility.HideTransform(lockSection, -50f);
        }
        else
        {
            // A locked difficulty keeps its lock overlay, its enter button is disabled and gets no
            // click handler, and the text shows the unlock condition itself, not the point
            // threshold.
            enterButton.controlIsEnabled = false;
            SpriteText lockText = Utility.FindTransform(lockSection, "unlock_condition_txt").GetComponent<SpriteText>();
            lockText.Text = string.Format(GetValueText("difficulty_locking_text"), LiveEventsController.Instance.selectedEvent.GetDifficultyUnlockCondition((int)LiveEventsController.Instance.selectedEvent.diffModes[index].diffType));
        }

        SpriteText scoreRewardText = Utility.FindTransform(container.transform, "score_reward_text").GetComponent<SpriteText>();

        int iDiffRewardPt = LiveEventsController.Instance.selectedEvent.GetDifficultyPoints((int)LiveEventsController.Instance.selectedEvent.diffModes[index].diffType);

        scoreRewardText.Text = GetValueText("fight_points_text") + " : " + iDiffRewardPt;

        SpriteText recRatingText = Utility.FindTransform(container.transform, "rec_rating_text").GetComponent<SpriteText>();

        recRatingText.Text = GetValueText("rec_rating_txt") + LiveEventsController.Instance.selectedEvent.diffModes[index].m_iRecRating;

    }

    private void UpdateText(bool bIsDiffOn)
	{
		// True shows the difficulty heading with the selected event's entry condition, which needs
		// selectedEvent to be set; false restores the event heading and clears the condition text.
		if(bIsDiffOn)
		{
			m_txtSelect.Text 													= GetValueText("select_difficulty");
			m_txtSelUnlockCondtion.Text 										= GetValueText("entry_condition_text")+" : "+LiveEventsController.Instance.selectedEvent.GetEntryConditionText();
		}
		else
		{
			m_txtSelect.Text 													= GetValueText("select_events_text");
			m_txtSelUnlockCondtion.Text 										= string.Empty;
		}
	}
	
	void LateUpdate()
	{
		if(LiveEventsController.Instance.EventList!=null)
		{
			// Runs every frame once the arrays exist and refreshes each row's countdown, skipping
			// the null slots of expired events left out of the list.
			if(timer_headerArr != null && timer_timeArr !=	null)
			{
				for(int i=0; i<LiveEventsController.Instance.EventList.Count; i++)
				{
					if(LiveEventsController.Instance.EventList[i]!=null)
					{
						if(timer_headerArr[i] != null && timer_timeArr[i] != null)
						{
							if(LiveEventsController.Instance.EventList[i].IsEventRunning())
							{
								// Running events turn abtToFinishClr when about to expire, so the
								// header changes colour live without rebuilding the list.
								timer_headerBgArr[i].SetColor( LiveEventsController.Instance.EventList[i].IsAboutToExpire() ? abtToFinishClr : activeClr );
								timer_headerArr[i].Text = GetValueText("ends_in_text");
								timer_timeArr[i].Text = LiveEventsController.Instance.EventList[i].RemainingTicksFomated();
							}
							else if(LiveEventsController.Instance.EventList[i].IsEventUpcomming())
							{
								timer_headerBgArr[i].SetColor(futureClr);
								timer_headerArr[i].Text = GetValueText("starts_in_text");
								timer_timeArr[i].Text = LiveEventsController.Instance.EventList[i].UpcommingTicksFomated();
							}
							else if(LiveEventsController.Instance.EventList[i].IsEventExpired())
							{
								timer_headerBgArr[i].SetColor(concludedClr);
								timer_headerArr[i].Text = GetValueText("event_expired");
								timer_timeArr[i].Text = string.Empty;
							}
						}
					}
				}
			}
		}
	}
}
