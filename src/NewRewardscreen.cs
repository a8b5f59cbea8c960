using UnityEngine;

/// <summary>
/// The reward screen after a fight: once per fight the prize and bonuses of RewardStats go into the
/// balance, the mode's XP is given, a won ladder fight moves the ladder and the tutorial's sparring
/// fight moves the tutorial on; a watched video adds the coin doubler, and Next goes where the tutorial
/// leads (as MainController.InitScreen resumes it), else to the title.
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
			Leaderboard.Instance.UpdateLeaderboard_OverAllFight();
			Leaderboard.Instance.UpdateLeaderboard_PrizeMoneyEarned(RewardStats.Instance.FightPrize);
			eGameModes eMode = FightAnalysisData.Instance.FightModePlayed;
			bool bWon = RewardStats.Instance.WinFight;
			if (bWon && eMode == eGameModes.LADDER)
			{
				Ladder.IncrementLadderFight(FightAnalysisData.Instance.FightTier);
			}
			// The tutorial's sparring fight (which can't be lost) leads on to the robot screen's info.
			if (Globals.BYORTutorialModeActive && Globals.CurrTutorialState == eTutorialStates.MODESEL_FORCE_INTRO)
			{
				Globals.CurrTutorialState = eTutorialStates.PARTSEL_PERSONALIZE_ROBOT;
			}
			string strMode = eMode == eGameModes.TOURNAMENT ? "STORYMODE" : eMode.ToString();
			if (System.Enum.IsDefined(typeof(UserLevel.eXPCategory), strMode + "_FIGHT_WON"))
			{
				m_objMainControllerHandle.UpdateXp((UserLevel.eXPCategory)System.Enum.Parse(typeof(UserLevel.eXPCategory), strMode + (bWon ? "_FIGHT_WON" : "_FIGHT_LOSE")));
			}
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
		bool bTutorial = Globals.BYORTutorialModeActive;
		if (bTutorial && Globals.CurrTutorialState == eTutorialStates.PARTSEL_PERSONALIZE_ROBOT)
		{
			Globals.CurrTutorialState = eTutorialStates.NEWOWN_INFO_INTRO;
			m_objMainControllerHandle.ShowScreen("new_owned_robot_screen");
		}
		else if (bTutorial && Globals.CurrTutorialState == eTutorialStates.MODESEL_TOURNAMENTINTRO_COMPLETE && Tournament.Instance.PlayerProgressionFightIndex > 2)
		{
			Globals.CurrTutorialState = eTutorialStates.UPGRADE_INTRO;
			m_objMainControllerHandle.ShowScreen("upgrade_internal_parts_new");
		}
		else
		{
			m_objMainControllerHandle.ShowScreen("title_screen");
		}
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
