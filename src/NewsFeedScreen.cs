/*
 * Reads the news text in InitScreen, the text held in the NEWSFEED item's Extra_1. It compares
 * this with the text last saved under the NewsFeedRead pref and sets m_NewNFCount to 1 or 0.
 * ShowScreen displays the text, saves it as read and turns off the main controller's news banner.
 * Closing goes through MainController's popup hiding.
 */
using UnityEngine;

/// <summary>
/// The news feed popup: the pricing tool's NEWSFEED item holds the news (Extra_1); showing it marks the news as read.
/// </summary>
public class NewsFeedScreen : PopupMessageScreen, IScreen
{
	public int m_NewNFCount = 0;

	static int m_iIndex;
	static int m_iSubIndex;

	MainController m_objMainControllerHandle;
	SpriteText m_txtNews;
	string m_sNews = string.Empty;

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
			transRoot.Find("close_button").GetComponent<UIButton>().SetValueChangedDelegate(OnClose);
			m_txtNews = transRoot.Find("news_text").GetComponent<SpriteText>();
		}
	}

	public void InitScreen()
	{
		ZalreLia.PricingTool.Item item = Globals.virtualItems != null ? Globals.virtualItems.GetItem("NEWSFEED") : null;
		m_sNews = item != null && item.Extra_1 != null ? item.Extra_1 : string.Empty;
		// Empty news never counts as new. Any change in the text makes the news unread again.
		m_NewNFCount = m_sNews != string.Empty && PlayerPrefs.GetString("NewsFeedRead") != m_sNews ? 1 : 0;
	}

	public void ShowScreen(int index = 0, int subIndex = 0)
	{
		// Zero means keep the previous value, so index 0 can't replace a stored non-zero index.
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
		// Shows the text read in InitScreen, so news that changes later isn't picked up until
		// InitScreen runs again.
		m_txtNews.Text = m_sNews;
		PlayerPrefs.SetString("NewsFeedRead", m_sNews);
		m_NewNFCount = 0;
		m_objMainControllerHandle.SetNFBanner(false);
	}

	public void HideScreen()
	{
		transform.gameObject.SetActive(false);
	}

	void OnClose(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		CloseClicked();
	}

	public void CloseClicked()
	{
		m_objMainControllerHandle.HideCustomPopUp(ePopupType.NEWS_FEED);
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
