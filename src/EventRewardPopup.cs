/*
 * Shows a live event's milestone rewards in a popup. It fills one scroll list with every
 * milestone's progress and reward icons, fills a second list with the rewards of the last
 * milestone, and shows header text with a countdown refreshed each frame. ParseMilestoneRewards
 * must run before ShowPopUp, because DisplayPopupType and both Populate methods use m_liveEvent
 * and m_dicRewards without null checks. The UI references found by GetAllHandler during Start must
 * also be set by then. Reward icon buttons carry their milestone key and slot in their object
 * name, and the click callback decodes that name to find the item and show its tooltip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZalreLia.Utilities;

/// <summary>
/// Finds its widgets by child name under the inherited m_CM, and closes itself by asking
/// LiveEventsUIController to hide the EVENT_REWARD_POPUP type.
/// </summary>
public class EventRewardPopup : PopupMessageScreen 
{
	//handlers
	LiveEventsUIController					m_hLiveEventsController					= null;
	UIScrollList							m_scrollList							= null;
	UIScrollList							m_topRewardScrollList					= null;
	LiveEvent								m_liveEvent								= null;
	/// <summary>
	/// Keyed by milestone score threshold: each key is compared with the event's milestone and used
	/// as the progress denominator. Row order and the "top" rewards both follow this dictionary's
	/// enumeration order.
	/// </summary>
	Dictionary<int,MileStoneData>			m_dicRewards							= null;
	
	//UI Components
	private UIButton 						m_CloseBtn								= null;
	/// <summary>
	/// PopulateRewardsScrollList and PopulateTopRewardsScrollList may deactivate these sliders, and
	/// DisplayPopupType reactivates them before each fill.
	/// </summary>
	private UISlider 						m_Slider								= null;
	private UISlider 						m_TopRewardSlider						= null;
	
	private Transform 						PopUpwindow 							= null;
	private SpriteText 						winsteak_value							= null;
	private SpriteText 						multiplier_value						= null;
	private SpriteText 						milestonepoints_value					= null;
	private SpriteText 						event_name								= null;
	private SpriteText 						event_timer_heading						= null;
	private SpriteText 						event_timer								= null;
	private UIButton 						header2_bg						    	= null;
	
	/// <summary>
	/// LateUpdate picks one of these four header colours from the event's state: upcoming, running,
	/// about to expire, or expired.
	/// </summary>
	Color 									futureClr 								= new Color(240.0f/255.0f,15.0f/255.0f,15.0f/255.0f);   //Future Time Range Color
	Color 									activeClr 								= new Color(37.0f/255.0f,104.0f/255.0f,205.0f/255.0f);  //Active Time Range Color
	Color 									abtToFinishClr 							= new Color(223.0f/255.0f,96.0f/255.0f,20.0f/255.0f);   //About to Finish Time Range Color
	Color 									concludedClr							= new Color(32.0f/255.0f,165.0f/255.0f,67.0f/255.0f); 	//Conecluded Time Range Color
	
	
	//------------------------------------------
	// MonoBehaviour Methods
	
	void Start()
	{
		// The base class start runs first, then every lookup in GetAllHandler, which searches
		// under m_CM.
		base.Start();
		GetAllHandler();
	}
	//x------------------------------------------
	// My Methods
	public void GetAllHandler()
	{
		// The controller is looked up once by object name. If no such object exists it stays null,
		// and the close button then does nothing.
		if(m_hLiveEventsController == null)
		{
			GameObject hContainer = GameObject.Find ("LiveEventsUIController");
			if(hContainer != null)
				m_hLiveEventsController = hContainer.GetComponent<LiveEventsUIController>();
		}

	   
		// Each widget is resolved by child name under m_CM, so these strings must match the popup
		// prefab's hierarchy.
		m_CloseBtn 								= 		Utility.FindTransform(m_CM,"popup_close_btn").GetComponent<UIButton>();
		m_Slider 								= 		Utility.FindTransform(m_CM,"slider").GetComponent<UISlider>();
		m_TopRewardSlider 						= 		Utility.FindTransform(m_CM,"TopRewardSlider").GetComponent<UISlider>();
		m_scrollList 							= 		Utility.FindTransform(m_CM,"Scrollist").GetComponent<UIScrollList>();
		m_topRewardScrollList 					= 		Utility.FindTransform(m_CM,"TopRewardScrollist").GetComponent<UIScrollList>();
		// Closing goes through the controller rather than HideScreen, so the controller decides
		// how the popup is hidden.
		m_CloseBtn .SetValueChangedDelegate(CallBackCloseClicked);
		
	  	winsteak_value							= 		Utility.FindTransform(m_CM,"winsteak_value").GetComponent<SpriteText>();
	   	multiplier_value						= 		Utility.FindTransform(m_CM,"multiplier_value").GetComponent<SpriteText>();
		milestonepoints_value					= 		Utility.FindTransform(m_CM,"milestonepoints_value").GetComponent<SpriteText>();
		event_name								= 		Utility.FindTransform(m_CM,"event_name").GetComponent<SpriteText>();
		header2_bg								= 		Utility.FindTransform(m_CM,"header2_bg").GetComponent<UIButton>();
		event_timer_heading						= 		Utility.FindTransform(m_CM,"event_timer_heading").GetComponent<SpriteText>();
		event_timer								= 		Utility.FindTransform(m_CM,"event_timer").GetComponent<SpriteText>();
		PopUpwindow 							= 		Utility.FindTransform(m_CM,"PopUpwindow");
	}
	
	/// <summary>
	/// The object is activated before it is filled. ChangSpriteTextObject runs last, so the rows
	/// instantiated during DisplayPopupType are already under the object it receives.
	/// </summary>
	public void ShowPopUp()
	{
		transform.gameObject.SetActive(true);
		DisplayPopupType();
		ChangSpriteTextObject(transform.gameObject);
	}

	public void HideScreen()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Hides the popup through the controller, passing EVENT_REWARD_POPUP, and does nothing when
	/// the controller was not found.
	/// </summary>
	private void CallBackCloseClicked(IUIObject obj)
	{
		if(m_hLiveEventsController != null)
		{
			m_hLiveEventsController.HideCustomPopUp(ePopupType.EVENT_REWARD_POPUP);		
		}
	}
	
	/// <summary>
	/// Window, sliders and lists are reactivated on every show, because a previous fill may have
	/// hidden a slider when there were few items. Without this step the slider would stay hidden on
	/// the next show.
	/// </summary>
	public void DisplayPopupType()
	{
		PopUpwindow.gameObject.SetActive(true);
		m_Slider.gameObject.SetActive(true);
		m_TopRewardSlider.gameObject.SetActive(true);
		m_scrollList.gameObject.SetActive(true);
		m_topRewardScrollList.gameObject.SetActive(true);
		PopulateRewardsScrollList();
		PopulateTopRewardsScrollList();
		
		winsteak_value.Text									= 	m_liveEvent.GetWinSteak().ToString();
	   	// The multiplier uses the "#0.00" format, so 1.5 is shown as "X 1.50".
	   	multiplier_value.Text								= 	"X " + m_liveEvent.GetMultiplier().ToString("#0.00");
		milestonepoints_value.Text							= 	m_liveEvent.GetScorePoints().ToString();
		event_name.Text										= 	GetValueText(m_liveEvent.eventDispKey);
		// This sets only an initial heading; LateUpdate overwrites the heading and timer every
		// frame with the current state.
		event_timer_heading.Text							= 	m_liveEvent.IsEventRunning() ?  GetValueText("ends_in_text") :  GetValueText("starts_in_text");
		
	}
	
	/// <summary>
	/// Stores the event and its milestone reward dictionary. Both Populate methods and
	/// DisplayPopupType read these fields afterwards.
	/// </summary>
	public void ParseMilestoneRewards(LiveEvent _liveEvent)
	{
		m_liveEvent											= 	_liveEvent;
		m_dicRewards			    						= 	m_liveEvent.GetMileStoneRewadList();
	}
	
	public void PopulateRewardsScrollList()
	{
		// Clears the rows from an earlier show first, so reopening the popup does not duplicate
		// them.
		m_scrollList.ClearList(true);
		
		if(Debug.isDebugBuild)
			Debug.Log("COUNTTTTTTTT " + m_dicRewards.Count);
		
		// With fewer than three milestones, the slider is hidden and touch scrolling is turned
		// off.
		if(m_dicRewards.Count < 3)
		{
			m_Slider.gameObject.SetActive(false);
			m_scrollList.touchScroll  					=   false;
		}
		else
		{
			m_scrollList.touchScroll  					=   true;
		}
		
		// index counts rows from 1 after its increment. activeIndex holds the 0-based position of
		// the first unreached milestone, and -1 means none has been found yet.
		int index  										=   0;
		int activeIndex									= 	-1;
		
		foreach (KeyValuePair<int,MileStoneData> item in m_dicRewards)
		{
			if(Debug.isDebugBuild)
				Debug.Log("Count= " + m_dicRewards.Count);
			index++;
			// Each milestone gets a new container prefab, which is filled and then added to the
			// list.
			GameObject hContainer 						= 	(GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/LiveEvents/EventMilestoneRewardsContainer", null, typeof(GameObject)));
			AddRewadBoxInContainer(hContainer,item.Key,item.Value.rewardBox);
			
			SpriteText 									milestone_no_text						= Utility.FindTransform(hContainer.transform,"milestone_no_text").GetComponent<SpriteText>();
			Transform 									progress_bar							= Utility.FindTransform(hContainer.transform,"progress_bar");
			SpriteText 									progress_text							= Utility.FindTransform(hContainer.transform,"progress_text").GetComponent<SpriteText>();	
			Transform 									complete_tick							= Utility.FindTransform(hContainer.transform,"complete_tick");
			Transform 									bg_selection							= Utility.FindTransform(hContainer.transform,"bg_selection");
			UIButton 									bg										=	Utility.FindTransform(hContainer.transform,"bg").GetComponent<UIButton>();
			
			// A milestone counts as reached when the event's milestone value is at least its key.
			// For example, with keys 100, 200 and 300 and a milestone of 200, the first two rows
			// show 100% and a tick, and the third becomes activeIndex 2.
			if(m_liveEvent.GetMileStone() >= item.Key)
			{
				milestone_no_text.Text  				= 	"[#129c22]" + GetValueText("milestone_text") + " " + index + " :";
				progress_bar.localScale 				= 	Vector3.one;
				progress_text.Text						=  "100%";
				Utility.HideTransform(bg_selection,-50);
			}
			else
			{
				// Only the first unreached row gets the purple background and keeps its selection
				// frame. Later unreached rows hide the frame.
				if(activeIndex == -1)
				{
					activeIndex							= 	index - 1;
					bg.SetColor(new Color(77/255.0f,40/255.0f,102/255.0f));
				}
				else
				Utility.HideTransform(bg_selection,-50);
				// Unreached rows show the current score over the milestone key, for example
				// "150/300".
				milestone_no_text.Text  				= 	"[#FBBC48FF]" + GetValueText("milestone_text") + " " + index + " : [#ffffff]" + m_liveEvent.GetScorePoints()+ "/"+item.Key;
				// The bar's x scale is score divided by key. A score of 150 against 300 gives 0.5,
				// and the percentage text becomes "50%". The int cast truncates, so 200/300 shows
				// "66%".
				progress_bar.localScale 				= 	new Vector3((float)m_liveEvent.GetScorePoints()/(float)item.Key,1,1);
				progress_text.Text  					=	(int)(progress_bar.localScale.x*100) +"%";
				Utility.HideTransform(complete_tick,-50);	
			}
			m_scrollList.AddItem(hContainer);
		}
		
		// Scrolls to the first unreached milestone. If every milestone is reached, it scrolls to
		// the last row, index - 1.
		m_scrollList.ScrollToItem(activeIndex == -1 ? index - 1 : activeIndex,5);
	}
	

	
	/// <summary>
	/// Fills the five fixed slots, RewardItem0 to RewardItem4, from the reward box. Slots past the
	/// item count are hidden, and items past the fifth get no slot.
	/// </summary>
	private void AddRewadBoxInContainer(GameObject container,int milestoneKey, RewardBox _rewardBox)
	{
		for(int index = 0; index < 5; index++)
		{
			Transform 										hRewardBox							=  Utility.FindTransform(container.transform,"RewardItem" + index);
			if(index < _rewardBox.m_rewardItems.Count)
			{
					string									_path								=  Globals.GetRewardImagePath(_rewardBox.m_rewardItems[index]);
					Texture									_txReward   							= 	(Texture)AssetBundles.LoadResource(_path, null, typeof(Texture));
					if(_txReward != null)
						Utility.FindTransform(hRewardBox,"item_img").GetComponent<Renderer>().material.SetTexture("_MainTex",_txReward);
					
					// The quantity is shown as "X " followed by the quantity, for example "X 3".
					Utility.FindTransform(hRewardBox,"qty").GetComponent<SpriteText>().Text = "X " +  _rewardBox.m_rewardItems[index].m_quantity;
					Transform								item_img_bg				 			= Utility.FindTransform(hRewardBox,"item_img_bg");
					item_img_bg.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMilestoneRewardClicked);
					// Renames the button to "key_slot", for example "300_2".
					// CallBackMilestoneRewardClicked splits this name on '_' to look the item up
					// again.
					item_img_bg.name        								=  milestoneKey +"_"+index;
					switch(_rewardBox.m_rewardItems[index].m_type)
					{
						case eRewardType.Parts:
							string									_pathPart							=  string.Empty;
							// A part name is split on '-'. Field 0 is the part name, field 1 the
							// body part type and field 2 the league. For ELEMENTAL parts, field 3
							// picks the thumbnail instead of the league.
							string[]								_partData							=  _rewardBox.m_rewardItems[index].m_name.Split('-');
							if(Globals.Equals(_partData[2],eLeague.ELEMENTAL.ToString()))
							{
								_pathPart															=  "byor/all_part_bg_thumbnail/"  + _partData[3].ToString().ToLower() + "_thumbnail";
							}
							else
							{
								_pathPart															=  "byor/all_part_bg_thumbnail/"  + _partData[2].ToString().ToLower() + "_thumbnail";
							}	
						
							Texture									_txRewardPart   					= 	(Texture)AssetBundles.LoadResource(_pathPart, null, typeof(Texture));
							if(_txRewardPart != null)
							{
								item_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex",_txRewardPart);
							}
						
						
							SpriteText								_lbApsRank							=	Utility.FindTransform(hRewardBox,"rank").GetComponent<SpriteText>();
							// The rank comes from the part's base upgrade stage. The body part and
							// league fields are uppercased before Enum.Parse.
							int _rank    														=	CRobotsInfo.Instance.GetPartInfo(_partData[0],(eBodyPartType)System.Enum.Parse(typeof(eBodyPartType),_partData[1].ToUpper()),
                             					(eLeague)System.Enum.Parse(typeof(eLeague),_partData[2].ToUpper())).GetPartStageAPS(eUpgradeStage.Base).Rank;
							_lbApsRank.Text       		 										= 	"*" + _rank.ToString();
						break;
						
						case eRewardType.Legend:
							string									_pathRobot							=  string.Empty;
							// A Legend name is split on '-' into robot name (field 0) and league
							// (field 1). The league field is parsed here without uppercasing.
							string[]								_robotData							=  _rewardBox.m_rewardItems[index].m_name.Split('-');
							_pathRobot															=  "byor/all_part_bg_thumbnail/"  + _robotData[1].ToString().ToLower() + "_thumbnail";
						
							Texture									_txRewardRobot   					= 	(Texture)AssetBundles.LoadResource(_pathRobot, null, typeof(Texture));
							if(_txRewardRobot != null)
							{
								item_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex",_txRewardRobot);
							}
							Utility.FindTransform(hRewardBox,"rank").GetComponent<SpriteText>().Text   = "*" + CRobotsInfo.Instance.GetRobotAPS(_robotData[0],
                                                                                            (eLeague)System.Enum.Parse(typeof(eLeague),_robotData[1]),eUpgradeStage.Base).Rank;
						break;
						
						default :
							// Any other reward type hides the rank badge and uses the platinum
							// thumbnail as its background.
							Utility.HideTransform(Utility.FindTransform(hRewardBox,"part_rank"),-50);
							string									_pathDefaultPart					=  string.Empty;
							_pathDefaultPart													=  "byor/all_part_bg_thumbnail/"  + "platinum_thumbnail";
						
							Texture									_txDefaultPart   					= 	(Texture)AssetBundles.LoadResource(_pathDefaultPart, null, typeof(Texture));
							if(_txDefaultPart != null)
							{
								item_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex",_txDefaultPart);
							}
							
							// PvPEnergycore and Mod icons are scaled down to 0.6 inside their
							// frame.
							if(_rewardBox.m_rewardItems[index].m_type == eRewardType.PvPEnergycore || _rewardBox.m_rewardItems[index].m_type == eRewardType.Mod) {
								Utility.FindTransform(hRewardBox,"item_img").localScale = new Vector3(0.6f,0.6f,1f);
							}
						break;
					}
			}
			else
			{
				Utility.HideTransform(hRewardBox,-50);
			}
			
		}
	}
	
	/// <summary>
	/// Recovers the milestone key and slot from the button name set in AddRewadBoxInContainer, then
	/// finds the reward item in m_dicRewards.
	/// </summary>
	private void CallBackMilestoneRewardClicked(IUIObject obj)
	{
		Debug.Log("CallBackMilestoneRewardClicked " + obj.name);
		string[]            															indexData= obj.name.Split('_');
		RewardItem																		rewardItem=  m_dicRewards[Globals.ConvertToInt(indexData[0])].rewardBox.m_rewardItems[Globals.ConvertToInt(indexData[1])];
		
		Debug.Log("rewardItem >>"+rewardItem.m_type + " "+ rewardItem.m_name +" > "+ rewardItem.m_quantity);
		// The tooltip text is split on newlines. The first line is the title and the second, if
		// present, is the body; otherwise the body is an empty string.
		string[] _strArray = Globals.GetTooltipText(rewardItem).Split('\n');
		this.ShowTooltip(obj.transform.parent, _strArray[0], ((_strArray.Length > 1) ? _strArray[1] : string.Empty));
	}
	
	public void PopulateTopRewardsScrollList()
	{
		m_topRewardScrollList.ClearList(true);
		// The top rewards are the reward box of the last value in enumeration order. LINQ's Last
		// throws on an empty dictionary.
		RewardBox															hTopRewards					= m_dicRewards.Values.Last().rewardBox;
		
		if(Debug.isDebugBuild)
			Debug.Log("COUNTTTTTTTT " + hTopRewards.m_rewardItems.Count);
		
		// A single top reward needs no scrolling, so its slider is hidden and touch scrolling is
		// turned off.
		if(hTopRewards.m_rewardItems.Count < 2)
		{
			m_TopRewardSlider.gameObject.SetActive(false);
			m_topRewardScrollList.touchScroll  						=   false;
		}
		else
		{
			m_topRewardScrollList.touchScroll  						=   true;
		}
		
		// Unlike the five fixed milestone slots, this list creates one container for every item in
		// the box.
		foreach (RewardItem rewardItem in hTopRewards.m_rewardItems)
		{
			if(Debug.isDebugBuild)
				Debug.Log("Count= " + m_dicRewards.Count);
			
			GameObject hContainer 								= (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("menuprefabs/LiveEvents/EventTopRewardsContainer", null, typeof(GameObject)));
			
			string													_path								=  Globals.GetRewardImagePath(rewardItem);
			Texture													_txReward   						= 	(Texture)AssetBundles.LoadResource(_path, null, typeof(Texture));
			if(_txReward != null)
				Utility.FindTransform(hContainer.transform,"item_img").GetComponent<Renderer>().material.SetTexture("_MainTex",_txReward);
			
			Utility.FindTransform(hContainer.transform,"qty_text").GetComponent<SpriteText>().Text = "X " + rewardItem.m_quantity;
			Transform 											item_img_bg							= Utility.FindTransform(hContainer.transform,"item_img_bg");
			
			// Chooses the background and rank badge the same way as AddRewadBoxInContainer. These
			// containers have no click callback.
			switch(rewardItem.m_type)
			{
				case eRewardType.Parts:
					string										_pathPart							=  string.Empty;
					string[]									_partData							=  rewardItem.m_name.Split('-');
						if(Globals.Equals(_partData[2],eLeague.ELEMENTAL.ToString()))
						{
							_pathPart															=  "byor/all_part_bg_thumbnail/"  + _partData[3].ToString().ToLower() + "_thumbnail";
						}
						else
						{
							_pathPart															=  "byor/all_part_bg_thumbnail/"  + _partData[2].ToString().ToLower() + "_thumbnail";
						}	
			
					Texture										_txRewardPart   					= 	(Texture)AssetBundles.LoadResource(_pathPart, null, typeof(Texture));
					if(_txRewardPart != null)
					{
						item_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex",_txRewardPart);
					}
			
			
					SpriteText									_lbApsRank							=	Utility.FindTransform(hContainer.transform,"rank").GetComponent<SpriteText>();
					int 										_rank    							= 	CRobotsInfo.Instance.GetPartInfo(_partData[0],(eBodyPartType)System.Enum.Parse(typeof(eBodyPartType),_partData[1].ToUpper()),
                                                                        (eLeague)System.Enum.Parse(typeof(eLeague),_partData[2].ToUpper())).GetPartStageAPS(eUpgradeStage.Base).Rank;
					_lbApsRank.Text       		 						= 	"*" + _rank.ToString();
				break;
			
				case eRewardType.Legend:
					string										_pathRobot							=  string.Empty;
					string[]									_robotData							=  rewardItem.m_name.Split('-');
					_pathRobot															=  "byor/all_part_bg_thumbnail/"  + _robotData[1].ToString().ToLower() + "_thumbnail";
			
					Texture										_txRewardRobot   					= 	(Texture)AssetBundles.LoadResource(_pathRobot, null, typeof(Texture));
					if(_txRewardRobot != null)
					{
						item_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex",_txRewardRobot);
					}
					Utility.FindTransform(hContainer.transform,"rank").GetComponent<SpriteText>().Text   = "*" + CRobotsInfo.Instance.GetRobotAPS(_robotData[0],
                                                                                  (eLeague)System.Enum.Parse(typeof(eLeague),_robotData[1]),eUpgradeStage.Base).Rank;
				break;
			
				default :
					Utility.HideTransform(Utility.FindTransform(hContainer.transform,"part_rank"),-50);
					string										_pathDefaultPart					=  string.Empty;
					_pathDefaultPart													=  "byor/all_part_bg_thumbnail/"  + "platinum_thumbnail";
			
					Texture										_txDefaultPart   					= 	(Texture)AssetBundles.LoadResource(_pathDefaultPart, null, typeof(Texture));
					if(_txDefaultPart != null)
					{
						item_img_bg.GetComponent<Renderer>().material.SetTexture("_MainTex",_txDefaultPart);
					}
					if(rewardItem.m_type == eRewardType.PvPEnergycore || rewardItem.m_type == eRewardType.Mod) {
						Utility.FindTransform(hContainer.transform,"item_img").localScale = new Vector3(0.6f,0.6f,1f);
					}
				break;
			}
			// Each top reward also shows its display name, which the milestone slots do not.
			Utility.FindTransform(hContainer.transform,"name_text").GetComponent<SpriteText>().Text = Globals.GetRewardItemName(rewardItem);
			m_topRewardScrollList.AddItem(hContainer);
		}
	}
		
	/// <summary>
	/// Runs every frame once an event is set. It checks running, then upcoming, then expired, and
	/// leaves the texts unchanged if none applies.
	/// </summary>
	void LateUpdate()
	{
		if(m_liveEvent != null)
		{
			if(m_liveEvent.IsEventRunning())
			{
				event_timer_heading.Text					= 	GetValueText("ends_in_text");
				event_timer.Text							= 	m_liveEvent.RemainingTicksFomated();
				// A running event uses the orange colour when it is about to expire and blue
				// otherwise.
				header2_bg.SetColor(m_liveEvent.IsAboutToExpire() ? abtToFinishClr : activeClr);
			}
			else if(m_liveEvent.IsEventUpcomming())
			{
				event_timer_heading.Text					= 	GetValueText("starts_in_text");
				event_timer.Text							= 	m_liveEvent.UpcommingTicksFomated();
				header2_bg.SetColor(futureClr);
			}
			else if(m_liveEvent.IsEventExpired())
			{
				event_timer_heading.Text					= 	GetValueText("event_expired");
				// An expired event clears the countdown and shows only the expired heading.
				event_timer.Text							= 	string.Empty;
				header2_bg.SetColor(concludedClr);
			}
		}
	}
	
}
