/*
 * Shows a popup listing the rewards earned for a daily-challenge milestone, and reports each
 * reward to analytics. Start caches child widgets and wires the buttons; ShowScreen activates the
 * popup, then DisplayPopupType sets its texts and fills the scroll list. m_iAchievedMilestone must
 * be set before ShowScreen, because it selects the milestone's reward list. The back key, the
 * close button and the OK button all hide the popup through the main controller and then raise
 * CloseBtnClicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyChallenge_RewardsPopUp : PopupMessageScreen
{
	private MainController m_objMainControllerHandle;

	private UIScrollList m_scrollList;

	public List<RewardItem> m_RewardsItemList;

	private SpriteText m_rewardSubHeader;

	private SpriteText m_OKtext;

	private SpriteText m_rewardHeader;

	private UIButton m_OkButton;

	private UIButton m_CloseBtn;

	private UISlider m_Slider;

	public int m_iAchievedMilestone;

	/// <summary>
	/// Raised after the popup is hidden by the back key, the close button or the OK button; it is
	/// only invoked when it has subscribers.
	/// </summary>
	public static event Action CloseBtnClicked;

	private void Start()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
	}

	/// <summary>
	/// Looks up the widgets by name under m_CM. It must run before DisplayPopupType, which writes
	/// to these fields without null checks.
	/// </summary>
	public void GetAllHandler()
	{
		if (m_objMainControllerHandle == null)
		{
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
		}
		m_rewardSubHeader = Utility.FindTransform(m_CM, "reward_sub_header").GetComponent<SpriteText>();
		m_rewardHeader = Utility.FindTransform(m_CM, "reward_header_text").GetComponent<SpriteText>();
		m_OkButton = Utility.FindTransform(m_CM, "ok_btn").GetComponent<UIButton>();
		m_CloseBtn = Utility.FindTransform(m_CM, "popup_close_btn").GetComponent<UIButton>();
		m_OKtext = Utility.FindTransform(m_CM, "ok_btn_text").GetComponent<SpriteText>();
		m_Slider = Utility.FindTransform(m_CM, "slider").GetComponent<UISlider>();
		m_scrollList = Utility.FindTransform(m_CM, "Scrollist").GetComponent<UIScrollList>();
		m_OkButton.SetValueChangedDelegate(CallBackOKClicked);
		m_CloseBtn.SetValueChangedDelegate(CallBackCloseClicked);
	}

	private void InitScreen()
	{
	}

	/// <summary>
	/// The popup is activated before DisplayPopupType, so the list is filled while the popup is
	/// active.
	/// </summary>
	public void ShowScreen()
	{
		base.transform.gameObject.SetActive(true);
		BaseScreen.ChangSpriteTextObject(base.transform.gameObject);
		DisplayPopupType();
		m_RewardsItemList = new List<RewardItem>();
	}

	public void HideScreen()
	{
		base.transform.gameObject.SetActive(false);
	}

	public void HandleBackKey()
	{
		m_objMainControllerHandle.HideCustomPopUp(ePopupType.DAILY_CHALLENGE_REWRADS_POPUP);
		if (DailyChallenge_RewardsPopUp.CloseBtnClicked != null)
		{
			DailyChallenge_RewardsPopUp.CloseBtnClicked();
		}
	}

	private void CallBackCloseClicked(IUIObject obj)
	{
		m_objMainControllerHandle.HideCustomPopUp(ePopupType.DAILY_CHALLENGE_REWRADS_POPUP);
		if (DailyChallenge_RewardsPopUp.CloseBtnClicked != null)
		{
			DailyChallenge_RewardsPopUp.CloseBtnClicked();
		}
	}

	private void CallBackOKClicked(IUIObject obj)
	{
		m_objMainControllerHandle.HideCustomPopUp(ePopupType.DAILY_CHALLENGE_REWRADS_POPUP);
		if (DailyChallenge_RewardsPopUp.CloseBtnClicked != null)
		{
			DailyChallenge_RewardsPopUp.CloseBtnClicked();
		}
	}

	public void DisplayPopupType()
	{
		m_rewardHeader.Text = BaseScreen.GetValueText("DC_milestone_achieved_header_text");
		m_rewardSubHeader.Text = BaseScreen.GetValueText("DC_milestone_rewards_earned_header_text");
		m_OKtext.Text = BaseScreen.GetValueText("ok_text");
		m_Slider.gameObject.SetActive(true);
		m_scrollList.gameObject.SetActive(true);
		PopulateRewardsScrollList();
	}

	/// <summary>
	/// Rewards are laid out two per container row. The slider is hidden when fewer than 5 rewards
	/// are shown.
	/// </summary>
	public void PopulateRewardsScrollList()
	{
		m_scrollList.ClearList(true);
		GameObject item = new GameObject();
		Debug.LogError("#################### iMilestoneAchNo : " + m_iAchievedMilestone);
	    GameObject gameObject;
		RewardSet rewardSet = DailyChallenge.Instance.GetRewardSet();
		if (rewardSet.m_listRewadItem[m_iAchievedMilestone].m_listRewadItem.Count < 5)
		{
			m_Slider.gameObject.SetActive(false);
		}
		// Example with 3 rewards: i=0 creates row A and fills its left slot; i=1 fills A's right
		// slot and adds A; i=2 creates row B with its right slot collapsed; since it is the last
		// item, B is added alone.
		for (int i = 0; i < rewardSet.m_listRewadItem[m_iAchievedMilestone].m_listRewadItem.Count; i++)
		{
			if (i % 2 == 0)
			{
				item = (GameObject)UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/Challenges/DailyChallenge_RewardsContainer", null, typeof(GameObject)));
				BaseScreen.ChangSpriteTextObject(item);
				gameObject = item.transform.Find("RewardItem0").gameObject;
				// The right slot is shrunk to zero width so that a row holding only one reward
				// shows no empty second slot. An odd index restores its scale.
				item.transform.Find("RewardItem1").localScale = new Vector3(0f, 1f, 1f);
			}
			else
			{
				gameObject = item.transform.Find("RewardItem1").gameObject;
			}
			gameObject.SetActive(true);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			RewardItem rewardItem = rewardSet.m_listRewadItem[m_iAchievedMilestone].m_listRewadItem[i];
			string rewardBgPath = Globals.GetRewardBgPath(rewardItem);
			string rewardImagePath = Globals.GetRewardImagePath(rewardItem);
			Texture texture = (Texture)AssetBundles.LoadResource(rewardBgPath, null, typeof(Texture));
			// If a texture fails to load, the prefab's default material texture is kept.
			if (texture != null)
			{
				Utility.FindTransform(gameObject.transform, "item_img_bg").GetComponent<Renderer>().material.SetTexture("_MainTex", texture);
			}
			Texture texture2 = (Texture)AssetBundles.LoadResource(rewardImagePath, null, typeof(Texture));
			if (texture2 != null)
			{
				Utility.FindTransform(gameObject.transform, "item_img").GetComponent<Renderer>().material.SetTexture("_MainTex", texture2);
			}
			SpriteText component = Utility.FindTransform(gameObject.transform, "name_text").GetComponent<SpriteText>();
			component.Text = Globals.GetRewardItemName(rewardItem) + " x " + rewardItem.m_quantity;
			// A row is added once it is full. A row with only one reward is added when it holds
			// the final item.
			if (i % 2 == 1)
			{
				m_scrollList.AddItem(item);
			}
			else if (i == rewardSet.m_listRewadItem[m_iAchievedMilestone].m_listRewadItem.Count - 1 && i % 2 == 0)
			{
				m_scrollList.AddItem(item);
			}
			SendRGA(rewardSet.m_listRewadItem[m_iAchievedMilestone].m_listRewadItem[i]);
		}
	}

	/// <summary>
	/// Builds a start time from m_StartDate, split on '-' as day, month and year, plus the
	/// challenge's hour, minute and second. The elapsed whole days plus one give a one-based day
	/// label: 2 days and 5 hours after the start gives "Challenge_Day3".
	/// </summary>
	private void SendRGA(RewardItem objRI)
	{
		string[] array = Globals.Split(DailyChallenge.Instance.m_objDailyChallengeSO.m_StartDate, '-', false);
		int day = Globals.ConvertToInt(array[0]);
		int month = Globals.ConvertToInt(array[1]);
		int year = Globals.ConvertToInt(array[2]);
		DateTime challengeStartDate = new DateTime(year, month, day, DailyChallenge.Instance.iHour, DailyChallenge.Instance.iMin, DailyChallenge.Instance.iSec);
		TimeSpan timeSpan = Globals.GetDateTime() - challengeStartDate;
		string text = "Challenge_Day" + (timeSpan.Days + 1);
		string text2 = DailyChallenge.Instance.m_objDailyChallengeSO.m_listObjectives[DailyChallenge.Instance.m_iCurrObjectiveID].m_ChallengeCnd.ToString();
		RewardDiscription rewadDiscription = objRI.GetRewadDiscription();
		// The milestone index is zero-based, so index 0 is reported as "Milestone1".
		Globals.SendRGA("Challenges_Milestone_Complete", "Milestone" + (m_iAchievedMilestone + 1), text, text2, objRI.m_name, objRI.m_quantity.ToString(), string.Empty, SecureData.UserData.Instance.CurrentUserLevel.CurrentLevel.ToString(), string.Empty, string.Empty, string.Empty, rewadDiscription.sourceStr, rewadDiscription.rgaId, rewadDiscription.qty, rewadDiscription.balance);
	}
}
