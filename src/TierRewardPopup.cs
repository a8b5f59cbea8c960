using UnityEngine;

/// <summary>
/// Popup telling the player that a new tier brought its reward; Ok closes it.
/// </summary>
public class TierRewardPopup : PopupMessageScreen, IScreen
{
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
			transRoot.Find("ok_button").GetComponent<UIButton>().SetValueChangedDelegate(OnOk);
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
	}

	public void HideScreen()
	{
		transform.gameObject.SetActive(false);
	}

	public void ShowPopUp()
	{
		ShowScreen(0, 0);
		Globals.bIsCustomPopUpActive = true;
	}

	void OnOk(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		CallBackOk(null);
	}

	public void CallBackOk(object[] arrParams)
	{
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
