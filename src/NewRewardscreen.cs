using UnityEngine;

/// <summary>
/// The reward screen after a fight: the prize and bonuses of RewardStats go into the balance once per
/// fight, a watched video adds the coin doubler, and Next returns to the title screen.
/// </summary>
public class NewRewardscreen : PopupMessageScreen, IScreen
{
	public static bool bIsFirstTime = false;
	public static bool m_isAlreadyUserDataUpdated = false;

	bool m_bFreeRewardGiven;
	SpriteText m_txtTotal;

	static int m_iIndex;
	static int m_iSubIndex;

	MainController m_objMainControllerHandle;

	void Start ()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
	}

	public void GetAllHandler()
	{
		if (m_objMainControllerHandle == null)
		{
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
			Transform transRoot = m_CM != null ? m_CM : transform;
			m_txtTotal = transRoot.Find("total_text").GetComponent<SpriteText>();
			transRoot.Find("next_button").GetComponent<UIButton>().SetValueChangedDelegate(OnNextButton);
		}
	}

	public void InitScreen()
	{
	}

	public void ShowScreen(int index = 0, int subIndex = 0)
	{
		if (index != 0)
		{
			m_iIndex = index;
		}
		if (subIndex != 0)
		{
			m_iSubIndex = subIndex;
		}
		transform.gameObject.SetActive(true);
		GetAllHandler();
		if (!m_isAlreadyUserDataUpdated)
		{
			m_isAlreadyUserDataUpdated = true;
			m_bFreeRewardGiven = false;
			SecureData.UserData.Instance.Balance.AddCoins(RewardStats.Instance.Total);
			m_objMainControllerHandle.UpdateUserDataOnScreen();
			StoryProgress();
		}
		bIsFirstTime = false;
		m_txtTotal.Text = Globals.SILVER_SYMBOL + " " + RewardStats.Instance.Total;
	}

	// A won story fight moves the career on; a cleared tier's reward waits in its popup.
	void StoryProgress()
	{
		if (FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT && RewardStats.Instance.WinFight)
		{
			Tournament.Instance.WinTournamentFight();
		}
		if (Tournament.Instance.IsTierClearRewardPopupDisplay)
		{
			m_objMainControllerHandle.ShowCustomPopUp(ePopupType.TIER_REWARD);
		}
	}

	public void HideScreen()
	{
		transform.gameObject.SetActive(false);
	}

	void OnNextButton(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		NextButtonClick(null);
	}

	public void NextButtonClick(object[] arrParams)
	{
		RewardStats.Instance.RewardEnbled = false;
		m_objMainControllerHandle.ShowScreen("title_screen");
	}

	/// <summary>
	/// The rewarded video doubles the fight's coins, once.
	/// </summary>
	public void AddFreeReward()
	{
		if (!m_bFreeRewardGiven)
		{
			m_bFreeRewardGiven = true;
			SecureData.UserData.Instance.Balance.AddCoins(RewardStats.Instance.CoinDoublerBouns);
			m_txtTotal.Text = Globals.SILVER_SYMBOL + " " + RewardStats.Instance.GrandTotal;
			m_objMainControllerHandle.UpdateUserDataOnScreen();
		}
	}

	public void CallbackDirectBuy()
	{
		m_objMainControllerHandle.UpdateUserDataOnScreen();
	}

	/// <summary>
	/// Replays the fight's arena after a tappable buff was taken.
	/// </summary>
	public void RestartFightFromBuff()
	{
		Globals.NextLeveltoLoad = RewardStats.Instance.SaveIngameLevelName;
		Application.LoadLevel("Loading");
	}

	public void UpdateScreen()
	{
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

	public int GetIndex()
	{
		return m_iIndex;
	}

	public int GetSubIndex()
	{
		return m_iSubIndex;
	}
}
