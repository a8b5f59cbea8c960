/*
 * Looks up its handles once and fills the coin and cash texts from TierCompleteRewardData for the
 * tier ClearedTier picks. On Ok, it adds that reward to the player's balance and refreshes the
 * shown balance, then asks MainController to hide the popup. The reward is paid only while
 * Tournament's tier-clear flag is set.
 */
using UnityEngine;

/// <summary>
/// Popup telling the player that a cleared tier brought its reward (tiercomplitionrewardvalues.txt); Ok pays it
/// once and closes.
/// </summary>
public class TierRewardPopup : PopupMessageScreen, IScreen
{
	/// <summary>
	/// These are static, so the last nonzero index and sub-index persist across instances and
	/// across showings.
	/// </summary>
	static int m_iIndex;
	static int m_iSubIndex;

	MainController m_objMainControllerHandle;
	SpriteText m_txtCoins;
	SpriteText m_txtCash;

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
			// Child lookups go through m_CM when it is set, and through this object's own
			// transform otherwise.
			Transform transRoot = m_CM != null ? m_CM : transform;
			m_txtCoins = transRoot.Find("coins_text").GetComponent<SpriteText>();
			m_txtCash = transRoot.Find("cash_text").GetComponent<SpriteText>();
			transRoot.Find("ok_button").GetComponent<UIButton>().SetValueChangedDelegate(OnOk);
		}
	}

	public void InitScreen()
	{
	}

	public void ShowScreen(int index = 0, int subIndex = 0)
	{
		// A zero argument leaves the stored value unchanged, so the call from ShowPopUp keeps
		// whatever was set before.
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
	}

	public void HideScreen()
	{
		transform.gameObject.SetActive(false);
	}

	public void ShowPopUp()
	{
		// This runs GetAllHandler through ShowScreen, so the text fields are found before they are
		// written below.
		ShowScreen(0, 0);
		Globals.bIsCustomPopUpActive = true;
		m_txtCoins.Text = Globals.SILVER_SYMBOL + " " + TierCompleteRewardData.Instance.GetTierRewardCoins(ClearedTier());
		m_txtCash.Text = TierCompleteRewardData.Instance.GetTierRewardCash(ClearedTier()).ToString();
	}

	// The tier just cleared: the one before the progress, or the last tier once every fight is won.
	int ClearedTier()
	{
		return Tournament.Instance.IsAllTournamentFightComplete ? Tournament.Instance.CurrentProgressedTier : Tournament.Instance.CurrentProgressedTier - 1;
	}

	void OnOk(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		CallBackOk(null);
	}

	public void CallBackOk(object[] arrParams)
	{
		if (Tournament.Instance.IsTierClearRewardPopupDisplay)
		{
			// The flag is cleared before paying, so a second Ok, or an Ok while the flag was never
			// set, pays nothing.
			Tournament.Instance.IsTierClearRewardPopupDisplay = false;
			SecureData.UserData.Instance.Balance.AddCoins(TierCompleteRewardData.Instance.GetTierRewardCoins(ClearedTier()));
			SecureData.UserData.Instance.Balance.AddCash(TierCompleteRewardData.Instance.GetTierRewardCash(ClearedTier()));
			m_objMainControllerHandle.UpdateUserDataOnScreen();
		}
		// The popup is hidden whether or not a reward was paid.
		m_objMainControllerHandle.HideCustomPopUp(ePopupType.TIER_REWARD);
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
