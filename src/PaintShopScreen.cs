using UnityEngine;

/// <summary>
/// The paint shop: colour packs for the selected robot. A watched video gives the pack on show, and
/// back returns to the previous screen.
/// </summary>
public class PaintShopScreen : PopupMessageScreen, IScreen
{
	COLOR_PACK_ID m_eShownPack = COLOR_PACK_ID.DEFAULT_COLOR;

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
		m_eShownPack = SecureData.UserData.Instance.SelectedRobot.GetRobotColorPackInfo().GetMainColorProperties().ColorPackId;
	}

	public void HideScreen()
	{
		transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// The rewarded video's prize: the pack on show becomes owned and is saved as applied.
	/// </summary>
	public void AddFreePaintReward()
	{
		RobotColorPackInfo objPackInfo = SecureData.UserData.Instance.SelectedRobot.GetRobotColorPackInfo();
		if (m_eShownPack != COLOR_PACK_ID.DEFAULT_COLOR && !objPackInfo.IsColorPackPurchased(m_eShownPack))
		{
			objPackInfo.AddColorPackToOwnedList(m_eShownPack);
			objPackInfo.SaveAppliedColorProperties();
		}
	}

	public void HandleBackKey()
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		m_objMainControllerHandle.ShowScreen(m_objMainControllerHandle.PreviousScreenName);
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
