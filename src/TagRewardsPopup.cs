/*
 * Builds and shows the Tag Team reward popup in one of two layouts, chosen by m_popupType. Callers
 * pass reward boxes to ParseRewardBoxes, which merges items that share a type and name into
 * m_items and sorts them by type into m_prioritisedItems. ShowScreen then lays out the popup and,
 * for the milestone layout, fills the scroll list from that sorted list before clearing both
 * lists. GetAllHandler, run from Start, caches the child UI elements under m_CM and hooks both
 * buttons to close the popup through TagUIController. The scroll list shows items two to a
 * container prefab.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Class to for reward popup for TagTeam Mode
/// </summary>
public class TagRewardsPopup : PopupMessageScreen
{
	TagUIController			m_objTagControllerHandle;
	public string 			m_rewardKey;
	/// <summary>
	/// Values other than 0 or 1 leave the layout untouched in DisplayPopupType.
	/// </summary>
	public int 				m_popupType = -1;					// 0 = Milestone Popup (after milestone win), 1 win popup
	UIScrollList 			m_scrollList;
	/// <summary>
	/// Merged items sorted by m_type; this is the list the scroll list renders.
	/// </summary>
	public List<RewardItem> m_prioritisedItems;
	private List<RewardItem> m_items = new List<RewardItem>();
	/// <summary>
	/// When false, the milestone layout replaces its milestone header texts with the generic reward
	/// chest texts.
	/// </summary>
	public bool				m_ShowMilestoneHeaderPopType0 = false;
	/// <summary>
	/// UI Variables
	/// </summary>
	// SpriteText's
	SpriteText 				m_rewardSubHeader;
	SpriteText 				m_rewardMsg1;
	SpriteText 				m_rewardMsg2;
	SpriteText 				m_rewardMsg3;
	SpriteText 				m_OKtext;
	SpriteText 				m_rewardHeader;
	// Buttons
	UIButton 				m_OkButton;
	UIButton 				m_CloseBtn;
	// Misc Objects
	UISlider 				m_Slider;
	Transform 				m_BoxImage;


	// Use this for initialization
	void Start()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
	}
	
	// Update is called once per frame
	void Update()
	{
	}


	public void GetAllHandler()
	{
		if (m_objTagControllerHandle == null)
		{
			m_objTagControllerHandle = GameObject.Find("TagUIController").GetComponent<TagUIController>();
		}
		// SpriteTexts
		m_rewardSubHeader = Utility.FindTransform(m_CM, "reward_sub_header").GetComponent<SpriteText>();
		m_rewardMsg1 	= Utility.FindTransform(m_CM, "reward_msg1").GetComponent<SpriteText>();
		m_rewardMsg2	= Utility.FindTransform(m_CM, "reward_msg2").GetComponent<SpriteText>();
		m_rewardMsg3 	= Utility.FindTransform(m_CM, "reward_msg3").GetComponent<SpriteText>();
		m_rewardHeader	= Utility.FindTransform(m_CM, "reward_header_text").GetComponent<SpriteText>();
		// Buttons
		m_OkButton 		= Utility.FindTransform(m_CM, "ok_btn").GetComponent<UIButton>();
		m_CloseBtn 		= Utility.FindTransform(m_CM, "popup_close_btn").GetComponent<UIButton>();

		m_OKtext		= Utility.FindTransform(m_CM, "ok_btn_text").GetComponent<SpriteText>();
		m_Slider		= Utility.FindTransform(m_CM, "slider").GetComponent<UISlider>();
		m_BoxImage 		= Utility.FindTransform(m_CM, "reward_bg");
		m_scrollList 	= Utility.FindTransform(m_CM, "Scrollist").GetComponent<UIScrollList>();

		m_OkButton 		.SetValueChangedDelegate(CallBackOKClicked);
		m_CloseBtn 		.SetValueChangedDelegate(CallBackCloseClicked);
	}
	
	private void InitScreen()
	{
	}

	public void ShowScreen()
	{
		gameObject.SetActive(true);
		BaseScreen.ChangSpriteTextObject(gameObject);
		// The layout and scroll list are built from the lists as they stand now, and the lists are
		// reset only afterwards, so ParseRewardBoxes must be called before ShowScreen and its
		// results are not kept for the next opening.
		DisplayPopupType();
		m_prioritisedItems = new List<RewardItem>();
		m_items = new List<RewardItem>();
	}

	public void HideScreen()
	{
		gameObject.SetActive(false);
	}

	void CallBackCloseClicked(IUIObject obj)
	{
		m_objTagControllerHandle.HideCustomPopUp (ePopupType.TAG_REWARDS_POPUP);
	}

	void CallBackOKClicked(IUIObject obj)
	{
		m_objTagControllerHandle.HideCustomPopUp (ePopupType.TAG_REWARDS_POPUP);
	}
	/// <summary>
	/// Sets UI for the Tag Rewards Popup <see cref="m_popupType = 0"/>, is the milestone win popup. <see cref="m_popupType = 1"/>, is the in game reward popup after stage win.
	/// </summary>
	public void DisplayPopupType(){
		if(m_popupType == 0){
			// show if item is a milestone part
			m_rewardSubHeader.gameObject.SetActive(true);
			m_rewardMsg1.gameObject.SetActive(false);
			m_rewardMsg2.gameObject.SetActive(true);
			m_rewardMsg3.gameObject.SetActive(false);
			m_rewardHeader.Text = BaseScreen.GetValueText("milestone_reward_chest_header_text");
			m_rewardSubHeader.Text = BaseScreen.GetValueText("milestone_reward_chest_text");
			m_rewardMsg2.Text = BaseScreen.GetValueText("popup_use_text");
			m_OKtext.Text = BaseScreen.GetValueText("ok_text");
			m_Slider.gameObject.SetActive(true);
			m_BoxImage.gameObject.SetActive(false);
			m_scrollList.gameObject.SetActive(true);

			// The milestone texts set above are overwritten here, so they show only when the flag
			// is true.
			if(!m_ShowMilestoneHeaderPopType0)
			{
				m_rewardHeader.Text = BaseScreen.GetValueText("reward_chest_text");
				m_rewardSubHeader.Text = BaseScreen.GetValueText("rewards_earned_text");
			}
			
			PopulateRewardsScrollList();
		}
		else if(m_popupType == 1){
			// Pop-Up is shown after a stage is cleared

			m_rewardSubHeader.gameObject.SetActive(true);
			m_rewardMsg1.gameObject.SetActive(true);
			m_rewardMsg2.gameObject.SetActive(true);
			m_rewardMsg3.gameObject.SetActive(true);
			// The collected count is the size of the player's reward box list, inserted into the
			// localized format string.
			m_rewardSubHeader.Text = string.Format(BaseScreen.GetValueText("reward_chest_popup_collected_1_text"), RewardSystem.Instance.m_PlayerRewardBoxes.Count);
			TagFightInfo _fightinfo = TagLadderInfo.Instance.GetLadderFightInfo(TagProgressionController.Instance.ladderProgress);
			m_rewardMsg1.Text = BaseScreen.GetValueText("reward_chest_popup_collected_2_text");
			m_rewardMsg2.Text = BaseScreen.GetValueText("reward_chest_popup_collected_3_text");
			// Shows one more than the checkpoint returned for the current ladder fight number,
			// e.g. a returned checkpoint of 4 displays 5.
			m_rewardMsg3.Text = string.Format(BaseScreen.GetValueText("reward_popup_text"), (TagLadderInfo.Instance.GetNextCheckpoint(_fightinfo.m_iFightNo)+1));
			m_rewardHeader.Text = BaseScreen.GetValueText("reward_chest_text");
			m_OKtext.Text = BaseScreen.GetValueText("ok_text");
			// The stage-win layout shows the box image instead of the scroll list and slider.
			m_Slider.gameObject.SetActive(false);
			m_BoxImage.gameObject.SetActive(true);
			m_scrollList.gameObject.SetActive(false);		
		}
	}

	/// <summary>
	/// To Calculate all the parts and table their Part Class Type
	/// </summary>
	public void ParseRewardBoxes(List<RewardBox> list)
	{
		// Both lists are reset, so this overload replaces earlier results, whereas the single-box
		// overload adds onto m_items.
		m_items = new List<RewardItem>();
		m_prioritisedItems = new List<RewardItem>();
		for(int i =0;i<list.Count;i++)
		{
			ParseBox(list[i]);
		}
		
		// OrderBy is stable, so items of equal type keep the order in which they were first
		// merged.
		m_prioritisedItems = m_items.OrderBy(RewardItem => RewardItem.m_type).ToList();
	}

	private void ParseBox(RewardBox _box)
	{
		// Items are read from a RewardBox built from the given one through its copy constructor.
		RewardBox box = new RewardBox(_box);
		for(int i =0;i<box.m_rewardItems.Count;i++)
		{
			AddInItemList(box.m_rewardItems[i]);
		}
	}

	public void ParseRewardBoxes(RewardBox _box)
	{
		RewardBox box = new RewardBox(_box);
		for(int i =0;i<box.m_rewardItems.Count;i++)
		{
			AddInItemList(box.m_rewardItems[i]);
		}
		// No reset here: repeated calls keep merging into m_items and re-sort the whole list each
		// time.
		m_prioritisedItems = m_items.OrderBy(RewardItem => RewardItem.m_type).ToList();
	}

	private void AddInItemList(RewardItem _item)
	{
		
		// An empty list takes the item directly. Otherwise a match on both m_type and m_name adds
		// the quantity to that entry, e.g. quantities 2 and 3 become one entry of 5, and no match
		// appends the item. The stored object is the incoming item itself, so later merges raise
		// its quantity.
		if(m_items.Count>0)
		{
			for (int i = 0; i < m_items.Count; i++) 
			{
				if( (m_items[i].m_type == _item.m_type) && (m_items[i].m_name == _item.m_name) )
				{
					m_items[i].m_quantity +=_item.m_quantity;
					return;
				}		
			}
		}
		else
		{
			m_items.Add(_item);
			return;
		}
		m_items.Add(_item);
	}

	/// <summary>
	/// To calculate the image icon path using part class type
	/// </summary>
	public void PopulateRewardsScrollList(){
		// Clears containers left from an earlier opening before the new ones are added.
		m_scrollList.ClearList(true);
		int item_type = 0;
		UIRadioBtn item_btn = null;
		GameObject _container = new GameObject();

		if(UnityEngine.Debug.isDebugBuild){
			Debug.Log("COUNTTTTTTTT " + m_prioritisedItems.Count);
		}
		// The slider is hidden for fewer than five items; with five or more it keeps the state
		// DisplayPopupType gave it.
		if(m_prioritisedItems.Count < 5)
		{
			m_Slider.gameObject.SetActive(false);
		}

		for (int i = 0; i < m_prioritisedItems.Count; i++) {
			if(UnityEngine.Debug.isDebugBuild){
				Debug.Log("Count= "+m_prioritisedItems.Count);
			}

			GameObject _item;
			// Even indices start a new container, using slot RewardItem0 and squashing RewardItem1
			// to zero width; odd indices fill RewardItem1 of that same container, whose scale is
			// restored just below.
			if(i%2 == 0){
				_container = (GameObject) Instantiate(AssetBundles.LoadResource("menuprefabs/TagTeam/TagRewardsContainer", null, typeof(GameObject)));
				BaseScreen.ChangSpriteTextObject(_container);
				_item = _container.transform.Find("RewardItem0").gameObject;
				_container.transform.Find("RewardItem1").localScale = new Vector3(0f,1f,1f);
			} else {
				_item = _container.transform.Find("RewardItem1").gameObject;
			}
			_item.SetActive(true);
			_item.transform.localScale = new Vector3(1f,1f,1f);

			Transform itemBtn = Utility.FindTransform(_item.transform, "item_img");
			string imgPath = Globals.GetRewardImagePath(m_prioritisedItems[i]);
			Texture tex = AssetBundles.LoadResource(imgPath, null, typeof(Texture)) as Texture;
			if (tex != null) {
				itemBtn.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
			}
			Transform partBG = Utility.FindTransform(_item.transform, "item_img_bg");
			
			switch(m_prioritisedItems[i].m_type){
			case eRewardType.Parts:
				string path = string.Empty;
				// Part names are dash-separated. Fields 1 and 2 are parsed, upper-cased, as
				// eBodyPartType and eLeague, and field 2 also names the thumbnail unless it is
				// ELEMENTAL, in which case field 3 does; e.g. A-B-C gives
				// byor/all_part_bg_thumbnail/c_thumbnail.
				string[] _tempStringArray = m_prioritisedItems[i].m_name.Split('-');
				if(_tempStringArray[2].Equals(eLeague.ELEMENTAL.ToString())){
					path = "byor/all_part_bg_thumbnail/" +(_tempStringArray[3]).ToString().ToLower() + "_thumbnail";
				}
				else{
					path = "byor/all_part_bg_thumbnail/" +(_tempStringArray[2]).ToString().ToLower() + "_thumbnail";
				}
				Texture loadedTex = AssetBundles.LoadResource(path, null, typeof(Texture)) as Texture;
				if (loadedTex != null) {
					partBG.GetComponent<Renderer>().material.SetTexture("_MainTex", loadedTex);
				}
				
				SpriteText robotRankPartSpriteText = Utility.FindTransform(_item.transform, "rank").GetComponent<SpriteText>();
				// Enum.Parse throws unless each upper-cased field matches a member name.
				int _rarity = CRobotsInfo.Instance.GetPartInfo(_tempStringArray[0],(eBodyPartType)System.Enum.Parse( typeof(eBodyPartType), _tempStringArray[1].ToUpper()),
				                                               (eLeague)System.Enum.Parse( typeof(eLeague), _tempStringArray[2].ToUpper())).GetPartStageAPS(eUpgradeStage.Base).Rank;
				robotRankPartSpriteText.Text = "*" + _rarity.ToString();
				break;
			case eRewardType.Legend:
				string path1 = string.Empty;
				// Legend names use field 0 as the robot name and field 1 as the league, which is
				// parsed without upper-casing, so its case must already match the eLeague member.
				string[] _tempStringArray1 = m_prioritisedItems[i].m_name.Split('-');
				path1 = "byor/all_part_bg_thumbnail/" +(_tempStringArray1[1]).ToString().ToLower() + "_thumbnail";
				Texture loadedTex1 = AssetBundles.LoadResource(path1, null, typeof(Texture)) as Texture;
				if (loadedTex1 != null) {
					partBG.GetComponent<Renderer>().material.SetTexture("_MainTex", loadedTex1);
				}
				SpriteText robotRankPartSpriteText1 = Utility.FindTransform(_item.transform, "rank").GetComponent<SpriteText>();
				robotRankPartSpriteText1.Text = "*" + CRobotsInfo.Instance.GetRobotAPS(_tempStringArray1[0],(eLeague)System.Enum.Parse( typeof(eLeague), _tempStringArray1[1]),eUpgradeStage.Base).Rank;
				break;
			default :
				// Other reward types hide the rank, get the platinum background, and energy cores
				// and mods also shrink their icon to 60 percent.
				Utility.HideTransform(Utility.FindTransform(_item.transform, "part_rank"), -50.0f);
				string path2 = string.Empty;
				path2 = "byor/all_part_bg_thumbnail/platinum_thumbnail";
				Texture loadedTex2 = AssetBundles.LoadResource(path2, null, typeof(Texture)) as Texture;
				if (loadedTex2 != null) {
					partBG.GetComponent<Renderer>().material.SetTexture("_MainTex", loadedTex2);
				}
				if(m_prioritisedItems[i].m_type == eRewardType.PvPEnergycore || m_prioritisedItems[i].m_type ==eRewardType.Mod){
					itemBtn.localScale = new Vector3(0.6f, 0.6f, 1f);
				}
				break;
			}
			
			SpriteText text = Utility.FindTransform(_item.transform, "name_text").GetComponent<SpriteText>();
			// The label is the display name followed by x and the merged quantity, e.g. quantity 5
			// shows the name then x 5.
			text.Text =  Globals.GetRewardItemName(m_prioritisedItems[i])+" x "+ m_prioritisedItems[i].m_quantity;
			
			// A container is added once its second slot is filled, or when the last item falls in
			// an even slot; e.g. three items give two containers, the second showing one item.
			if(i%2 == 1)
			{
				m_scrollList.AddItem(_container);
			} else if(i == m_prioritisedItems.Count-1 && i%2 == 0){
				m_scrollList.AddItem(_container);
			}
		}		
	}
}
