/*
 * Builds and drives the daily challenge popup, which has a milestone tab with progress bars and a
 * scoring guide tab, all filled from DailyChallenge.Instance. GetAllHandler, run from Start,
 * caches the child transforms and controls and wires their callbacks, and Showscreen depends on
 * those cached references being set. Showscreen marks the milestone radio button, toggles the
 * sections through UpdateSelectedSections, then DisplayPopupType fills the objective header, both
 * scroll lists and the progress bars. The chosen tab lives in a static field, and each reward icon
 * carries its milestone and item index in its object name, which the reward click callback parses
 * back to show a tooltip.
 */
using UnityEngine;
public class DailyChallengeMilestonePopup : PopupMessageScreen {


	MainController 	m_objMainControllerHandle;				//this will store the reference of main controller	

	UIScrollList m_milestone_scrollList;
	UIScrollList m_objective_scrollList;
	UIButton m_CloseBtn;
	
	UISlider m_milestone_Slider;
	UISlider m_objective_Slider;
	Transform PopUpwindow;
	Transform ProgressSection;
	Transform Milestone_Section;
	Transform Objective_Section;
	
	UIRadioBtn m_btnMilestone;
	UIRadioBtn m_btnObjective;
	
	SpriteText m_objective_header_text;
	
	SpriteText m_milestoneBtn_text;
	SpriteText m_objectiveBtn_text;
public System.Collections.Generic.List<RewardItem> objectiveList;
	
	//once user clicks on any tab we need to save the current state of that tab
	enum eSection
	{
		MILESTONE,
		SCORING_GUIDE		
	};
	
	/// <summary>
	/// Static, so the chosen tab is shared by every instance and kept between showings of the
	/// popup.
	/// </summary>
	static eSection eSelectedSection = eSection.MILESTONE;

	#region ### >> Unity Methods << ###

    void Start()
    {
		base.Start();
        GetAllHandler();
    }

	#endregion


	#region ###> Public methods <###

	//this is to get all reference of the child gameobject and scripts
	public void GetAllHandler()
	{
		//if there is no reference in main controller then get it
		if(m_objMainControllerHandle == null)
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();

		PopUpwindow = Utility.FindTransform(m_CM, "PopUpwindow");
		ProgressSection = Utility.FindTransform(m_CM, "progress_section");
		Milestone_Section = Utility.FindTransform(m_CM, "milestones_section");
		Objective_Section = Utility.FindTransform(m_CM, "objectives_section");


		// The close button and the back key both go through HideCustomPopUp with the same popup
		// type.
		m_CloseBtn = Utility.FindTransform(m_CM,"popup_close_btn").GetComponent<UIButton>();
		m_CloseBtn.SetValueChangedDelegate(CallBackCloseClicked);
		
		m_objective_header_text = Utility.FindTransform(m_CM,"objective_header_text").GetComponent<SpriteText>();
		
		m_milestoneBtn_text = Utility.FindTransform(m_CM,"milestone_btn_text").GetComponent<SpriteText>();
		m_objectiveBtn_text = Utility.FindTransform(m_CM,"objective_btn_text").GetComponent<SpriteText>();
		
		
		m_milestone_Slider = Utility.FindTransform(m_CM,"milestones_slider").GetComponent<UISlider>();
		m_objective_Slider = Utility.FindTransform(m_CM,"objective_slider").GetComponent<UISlider>();
		
		m_milestone_scrollList = Utility.FindTransform(m_CM,"milestones_scrollist").GetComponent<UIScrollList>();
		m_objective_scrollList = Utility.FindTransform(m_CM,"objective_scrollist").GetComponent<UIScrollList>();
		
		m_btnMilestone = Utility.FindTransform(m_CM,"milestone_btn").GetComponent<UIRadioBtn>();
		m_btnMilestone.SetValueChangedDelegate(CallBackMilestoneBtnClicked);
		m_btnObjective = Utility.FindTransform(m_CM,"objective_btn").GetComponent<UIRadioBtn>();
		m_btnObjective.SetValueChangedDelegate(CallBackObjectiveBtnClicked);
		
	}

	//this will show the Screen
	public void Showscreen()
	{
		gameObject.SetActive(true);
		// Marks the milestone tab button as chosen before the sections are toggled and the content
		// is filled.
		m_btnMilestone.Value = true;
		UpdateSelectedSections();
		DisplayPopupType();
        ChangSpriteTextObject(this.gameObject);
	}
	
	//this will hide the Screen
	public void HideScreen()
	{
		gameObject.SetActive(false);
	}
	
	#region popup callback methods
	private void CallBackCloseClicked(IUIObject obj)
	{
		m_objMainControllerHandle.HideCustomPopUp(ePopupType.DAILY_CHALLENGE_POPUP);
	}
	
	/// <summary>
	/// Radio callbacks act only when their button turns on, so the event from the button being
	/// switched off changes nothing.
	/// </summary>
	private void CallBackMilestoneBtnClicked(IUIObject obj)
	{
		UIRadioBtn button = (UIRadioBtn) obj;
		if(button.Value)
		{
			eSelectedSection =eSection.MILESTONE;
			UpdateSelectedSections();
		}
	}
	
	private void CallBackObjectiveBtnClicked(IUIObject obj)
	{
		UIRadioBtn button = (UIRadioBtn) obj;
		if(button.Value)
		{
			eSelectedSection = eSection.SCORING_GUIDE;
			UpdateSelectedSections();
		}
	}
	#endregion
	
	public void DisplayPopupType()
	{
		PopUpwindow.gameObject.SetActive(true);
		
		Objective_Section.gameObject.SetActive(false);
		Milestone_Section.gameObject.SetActive(true);
		
		ObjectiveInfo _objObjectiveInfo = null;
		if(_objObjectiveInfo == null)
		{
			// m_iCurrObjectiveID is used as a direct index into m_listObjectives, so an ID outside
			// the list throws here.
			_objObjectiveInfo = DailyChallenge.Instance.m_objDailyChallengeSO.m_listObjectives[DailyChallenge.Instance.m_iCurrObjectiveID];
			SetObjectiveText(_objObjectiveInfo);
		}
		
		
		m_milestoneBtn_text.Text = GetValueText("DC_milestoneBtn_text");
		m_objectiveBtn_text.Text = GetValueText("DC_objectiveBtn_text");
		
		// Both lists are rebuilt on every showing, because each populate method clears its list
		// before adding rows.
		Populate_Milestone_ScrollList();
		Populate_Objective_ScrollList();
		UpdateProgressSection();
	}
	
	/// <summary>
	/// The header is the generic header text followed by the condition text found under "DC_" plus
	/// the condition name, with its format placeholders filled from m_CndParam and the result
	/// upper-cased. A condition with no case here leaves the previous header text in place.
	/// </summary>
	void SetObjectiveText(ObjectiveInfo obj)
	{
		switch(obj.m_ChallengeCnd)
		{
		case Ch_FtRw_Const.RW_DEFEAT_OPPO_IN_TIME:
			m_objective_header_text.Text = string.Format(GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
			break;
		case Ch_FtRw_Const.RW_USE_SP_X_OPPO_HP_Y:
			// The parameter holds two values joined by '-', for example "3-40" gives {0} = 3 and
			// {1} = 40. A parameter without a '-' makes eleList[1] throw.
			string[] eleList = obj.m_CndParam.Split('-');
			m_objective_header_text.Text = string.Format(GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()),eleList[0],eleList[1]).ToUpper();
			break;
		case Ch_FtRw_Const.RW_USE_SP_X_Y_TIMES:
			string[] _eleList = obj.m_CndParam.Split('-');
			m_objective_header_text.Text = string.Format(GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()),_eleList[0],_eleList[1]).ToUpper();
			break;
		case Ch_FtRw_Const.RW_USE_SP_X_TO_FINISH:
			m_objective_header_text.Text = string.Format(GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
			break;
		case Ch_FtRw_Const.RW_BLOCK_X_TIMES:
			m_objective_header_text.Text = string.Format(GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()), obj.m_CndParam).ToUpper();
			break;
		case Ch_FtRw_Const.RW_BLOCK_X_SUCCESSFULLY_TIMES:
			m_objective_header_text.Text = string.Format(GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()), obj.m_CndParam).ToUpper();
			break;
		case Ch_FtRw_Const.RW_COUNTER_OPPO_X_TIMES:
			m_objective_header_text.Text = string.Format(GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()), obj.m_CndParam).ToUpper();
			break;
		case Ch_FtRw_Const.RW_HATK_TO_FINISH:
			// In this case no format arguments are used, and ToUpper applies only to the condition
			// text, not to the generic header.
			m_objective_header_text.Text =GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()).ToUpper();
			break;
		case Ch_FtRw_Const.RW_HATK_MAX_X_TIMES:
			m_objective_header_text.Text = string.Format(GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
			break;
		case Ch_FtRw_Const.RW_HATK_MIN_X_TIMES:
			m_objective_header_text.Text = string.Format(GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
			break;
		case Ch_FtRw_Const.RW_LATK_TO_FINISH:
			m_objective_header_text.Text =GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()).ToUpper();
			break;
		case Ch_FtRw_Const.RW_LATK_MAX_X_TIMES:
			m_objective_header_text.Text = string.Format(GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
			break;
		case Ch_FtRw_Const.RW_LATK_MIN_X_TIMES:
			m_objective_header_text.Text = string.Format(GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
			break;
		case Ch_FtRw_Const.RW_MISS_HATK_X_TIMES:
			m_objective_header_text.Text = string.Format(GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper().ToUpper();
			break;
		case Ch_FtRw_Const.RW_MISS_LATK_X_TIMES:
			m_objective_header_text.Text = string.Format(GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
			break;
		case Ch_FtRw_Const.RW_DEFEAT_OPPO_X_HP_REMAIN:
			m_objective_header_text.Text = string.Format(GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()),obj.m_CndParam).ToUpper();
			break;
		case Ch_FtRw_Const.RW_NO_SPECIAL_USED:
			m_objective_header_text.Text = GetValueText("DC_objective_header_text") + GetValueText("DC_" + obj.m_ChallengeCnd.ToString()).ToUpper();
			break;
		}	
	}
	
	/// <summary>
	/// Adds one row per entry of m_listScore, showing that entry's text and its score value. The
	/// text key is "DC_" plus the score condition plus "_TEXT".
	/// </summary>
	void Populate_Objective_ScrollList()
	{
		m_objective_scrollList.ClearList(true);
		
		
		
		GameObject container;
		for( int i = 0; i < DailyChallenge.Instance.m_objDailyChallengeSO.m_listScore.Count ; i++)
		{	
			container = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/Challenges/DailyChallenge_ObjectiveContainer", null, typeof(GameObject)));
			SpriteText title = Utility.FindTransform(container.transform,"objective_text").GetComponent<SpriteText>();
			// When Globals.Contains reports a match with DC_CHALLENGE_MODE_BONUS_TEXT, the current
			// challenge category name is passed as the first format argument of the text.
			if(Globals.Contains("DC_" + DailyChallenge.Instance.m_objDailyChallengeSO.m_listScore[i].m_ScoreCnd.ToString() + "_TEXT", "DC_CHALLENGE_MODE_BONUS_TEXT"))
			{
				title.Text = string.Format(GetValueText("DC_" + DailyChallenge.Instance.m_objDailyChallengeSO.m_listScore[i].m_ScoreCnd.ToString() + "_TEXT").ToUpper(), getRandomChallengeCatName().ToUpper());
			}
			else
			{
				title.Text = GetValueText("DC_" + DailyChallenge.Instance.m_objDailyChallengeSO.m_listScore[i].m_ScoreCnd.ToString() + "_TEXT").ToUpper();
			}
			
			SpriteText score = Utility.FindTransform(container.transform,"score_value_text").GetComponent<SpriteText>();
			score.Text = DailyChallenge.Instance.m_objDailyChallengeSO.m_listScore[i].m_Score.ToString();
			
			m_objective_scrollList.AddItem(container);
		}
		// Items are repositioned once after all rows are added, then the list is scrolled back to
		// its first row.
		m_objective_scrollList.RepositionItems();
		m_objective_scrollList.ScrollToItem(0,0);					
	}

	string getRandomChallengeCatName()
	{
		// The key is built from the category number, so category 3 reads "rc3_name".
		return GetValueText("rc"+ DailyChallenge.Instance.m_iCurrChallengeCat +"_name");
	}
	
	/// <summary>
	/// Adds one row per milestone and marks only the first milestone not yet reached. _tempScore
	/// starts at 1 and is raised before each row, so in row i it is i + 2 and slot becomes i + 1.
	/// For example, with total 120 and milestones 100, 200 and 300, row 0 is complete, row 1 is
	/// tinted and keeps its selection, and row 2 loses its selection. Rows 1 and 2 both lose their
	/// tick.
	/// </summary>
	void Populate_Milestone_ScrollList()
	{
		int _tempScore = 1;
		m_milestone_scrollList.ClearList(true);
		int slot = -1;
		
		GameObject container;
			
		for( int i = 0; i < DailyChallenge.Instance.m_objDailyChallengeSO.m_listMilestone.Count; i++)
		{
			_tempScore+= 1;
			container = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/Challenges/DailyChallenge_MilestoneContainer", null, typeof(GameObject)));
			// Reward entries are indexed by milestone position, so the reward set needs at least
			// as many entries as there are milestones.
			AddRewardsInContainer(container,i,DailyChallenge.Instance.GetRewardSet());

			SpriteText text = Utility.FindTransform(container.transform,"milestone_no_text").GetComponent<SpriteText>();
			// Stored milestone numbers start at 0, so they are shown plus one.
			int _milestoneID = DailyChallenge.Instance.m_objDailyChallengeSO.m_listMilestone[i].m_MilestoneNo + 1;
			
			UIButton bg = Utility.FindTransform(container.transform,"bg").GetComponent<UIButton>();
			Transform bg_selection =Utility.FindTransform(container.transform,"bg_selection");
			Transform completeTick = Utility.FindTransform(container.transform,"complete_tick");
			if(DailyChallenge.Instance.m_iObjectiveTotalScore>=DailyChallenge.Instance.m_objDailyChallengeSO.m_listMilestone[i].m_MilestoneScore)
			{
				// A reached milestone shows its target on both sides of the slash, so a total of
				// 120 against 100 reads 100/100.
				text.Text = "[#129c22]" + GetValueText("milestone_text")+" "+ _milestoneID.ToString()+ " : " + "[#129c22]" + DailyChallenge.Instance.m_objDailyChallengeSO.m_listMilestone[i].m_MilestoneScore.ToString() + "/" + DailyChallenge.Instance.m_objDailyChallengeSO.m_listMilestone[i].m_MilestoneScore.ToString();
				Utility.HideTransform(bg_selection,-50);
			}
			else
			{
				// slot stays -1 until the first unreached milestone, so only that row gets the
				// tint and keeps bg_selection.
				if(slot==-1)
				{
					slot = _tempScore-1;
					bg.SetColor(new Color(0.30f, 0.16f, 0.40f));
				}
				else
					Utility.HideTransform(bg_selection,-50);

				text.Text = GetValueText("milestone_text") + " " + _milestoneID.ToString() + " : "+ DailyChallenge.Instance.m_iObjectiveTotalScore +"/"+ DailyChallenge.Instance.m_objDailyChallengeSO.m_listMilestone[i].m_MilestoneScore.ToString();
				Utility.HideTransform(completeTick,-50);
			}
			
			m_milestone_scrollList.AddItem(container);
		}
	}
	/// <summary>
	/// Sets the x scale of the five bars named btn_progress_0 to btn_progress_4. When all
	/// milestones are achieved every bar is full. Otherwise bars before m_iCurrMilestone are full,
	/// the bar at it is partial and the bars after it are empty.
	/// </summary>
	void UpdateProgressSection()
	{
		for(int i =0;i<5;i++)
		{
			Transform tier = Utility.FindTransform(ProgressSection, "btn_progress_"+i);
			if(DailyChallenge.Instance.AllMilestonesAchieved())
			{
				tier.localScale = Vector3.one;
			}
			else
			{
				if(i<DailyChallenge.Instance.m_iCurrMilestone)
				{
					tier.localScale = Vector3.one;
				}
				else if(i == DailyChallenge.Instance.m_iCurrMilestone)
				{
					// The fill is the total score as a percentage of the current milestone's
					// target. For example, 50 out of 200 gives 25, which sets an x scale of 0.25.
					// A total above the target scales the bar past 1.
					float percentage = (DailyChallenge.Instance.m_iObjectiveTotalScore* 100f) / DailyChallenge.Instance.m_objDailyChallengeSO.m_listMilestone[DailyChallenge.Instance.m_iCurrMilestone].m_MilestoneScore;
					tier.localScale = new Vector3((1f*percentage)/100,1,1);
				}
				else
				{
					tier.localScale = Vector3.zero;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Fills up to five slots, RewardItem_0 to RewardItem_4, from this milestone's reward list.
	/// Slot i-1 is filled while i-1 is below the item count, and the unused slots are hidden. Items
	/// past the fifth are not shown.
	/// </summary>
	void AddRewardsInContainer(GameObject container, int iMilestonNo, RewardSet _rewardInfo)
	{
		for(int i=1;i<6;i++)
		{
			Transform rewardItem = Utility.FindTransform(container.transform,"RewardItem_"+(i-1));
			if(i<_rewardInfo.m_listRewadItem[iMilestonNo].m_listRewadItem.Count+1)
			{	
				RewardItem _tempItem = _rewardInfo.m_listRewadItem[iMilestonNo].m_listRewadItem[i-1];
				string strBg = Globals.GetRewardBgPath(_tempItem);
				string strItem =Globals.GetRewardImagePath(_tempItem);

				Texture _tex = (Texture ) AssetBundles.LoadResource(strBg, null, typeof(Texture));
				// A texture that fails to load is skipped, and the prefab's existing texture stays
				// in place.
				if(_tex != null)
				{
					Utility.FindTransform(rewardItem,"item_img_bg").GetComponent<Renderer>().material.SetTexture("_MainTex",_tex);
				}

				
				Transform _tempItemBg = Utility.FindTransform(rewardItem,"item_img_bg");
				_tempItemBg.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMilestoneRewardClicked);
				// The name encodes the milestone index and the item index, for example "2_0".
				// CallBackMilestoneRewardClicked parses this name to find the reward again.
				_tempItemBg.name = iMilestonNo+"_"+(i-1);
				
				Texture _texItem = (Texture ) AssetBundles.LoadResource(strItem, null, typeof(Texture));
				if(_texItem != null)
				{
					Utility.FindTransform(rewardItem,"item_img").GetComponent<Renderer>().material.SetTexture("_MainTex",_texItem);
				}

				Utility.FindTransform(rewardItem,"qty").GetComponent<SpriteText>().Text = "X "+ _tempItem.m_quantity;
				
			}
			else
			{
				Utility.HideTransform(rewardItem,-50);
			}
		}
	}
	
	#endregion
	
	/// <summary>
	/// Same effect as the close button.
	/// </summary>
	public void HandleBackKey()
	{
		m_objMainControllerHandle.HideCustomPopUp(ePopupType.DAILY_CHALLENGE_POPUP);
	}

	/// <summary>
	/// Shows the section for eSelectedSection, and the progress bars appear only on the milestone
	/// tab. When Globals.gRGAEnable is set, it also sends an analytics event with the current
	/// screen name and the user level.
	/// </summary>
	private void UpdateSelectedSections()
	{
		string _strScreenName = m_objMainControllerHandle.CurrentScreenName.ToString();
		string sCurrentlevel = System.Convert.ToString(SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel);
		if(eSelectedSection == eSection.MILESTONE)
		{
			if(Globals.gRGAEnable)
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Daily_Challenges", "Milestone;" + _strScreenName + ";;;;;" + sCurrentlevel, string.Empty, string.Empty, string.Empty);
			Objective_Section.gameObject.SetActive(false);
			Milestone_Section.gameObject.SetActive(true);
			ProgressSection.gameObject.SetActive(true);
		}
		else if(eSelectedSection == eSection.SCORING_GUIDE)
		{
			
			if(Globals.gRGAEnable)
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Daily_Challenges", "Scoring_Guide;" + _strScreenName + ";;;;;" + sCurrentlevel, string.Empty, string.Empty, string.Empty);
			Milestone_Section.gameObject.SetActive(false);
			Objective_Section.gameObject.SetActive(true);
			ProgressSection.gameObject.SetActive(false);
		}
	}

	private void CallBackMilestoneRewardClicked(IUIObject obj)
	{
		
		// Splits the name set in AddRewardsInContainer into the milestone index and the item
		// index. A name that is not numeric makes Convert.ToInt16 throw.
		string[] sParam = Globals.Split(obj.name,"_", false);
		RewardItem _RewardItem = DailyChallenge.Instance.GetRewardSet().m_listRewadItem[System.Convert.ToInt16(sParam[0])].m_listRewadItem[System.Convert.ToInt16(sParam[1])];
		Debug.Log ("rewardItem >>" + _RewardItem.m_type +" "+_RewardItem.m_name+" > "+_RewardItem.m_quantity);
		// The first line of the tooltip text becomes the title and the second line, if present,
		// becomes the body. Any further lines are dropped.
		string[] textList = Globals.GetTooltipText(_RewardItem).Split('\n');			
		ShowTooltip(obj.transform.parent, textList[0], textList.Length > 1 ? textList[1] : string.Empty);
	}

}
