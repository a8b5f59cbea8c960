/*
 * A popup with a single OK button. Start runs the base setup, looks up the child widgets and wires
 * the button. Pressing OK hides the popup and calls Globals.DownloadProgression, and ShowScreen
 * reactivates the popup and refreshes its texts.
 */
using UnityEngine;

public class PBSyncPopup : PopupMessageScreen 
{
	
	#region variables
	static int		m_iIndex;
	static int		m_iSubIndex;

	UIButton m_OkButton;
	SpriteText m_Smalltext;
	SpriteText m_HeaderText;
	SpriteText m_OkBtnText;

	#endregion
    #region mono functions
    // Use this for initialization
    void Start()
	{
		base.Start();
		// This must run before InitScreen and ShowScreen, which both use m_OkButton.
		GetAllHandler(); 
		InitScreen();
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	#endregion
	
#region custom functions
	
	public void GetAllHandler()
	{
		//getting all component references
		 m_OkButton = m_CM.Find("ok_button").GetComponent<UIButton>();
		 m_Smalltext = m_CM.Find("popup_bg/pb_small_msg").GetComponent<SpriteText>();
		 m_HeaderText = m_CM.Find("popup_bg_header/pb_header_text").GetComponent<SpriteText>();
		 m_OkBtnText = m_CM.Find("ok_button/ok_button_text").GetComponent<SpriteText>();
	}	
	
	
	public void InitScreen()
	{
		m_OkButton.SetValueChangedDelegate( OkBtnPressed);
	}
	
	void CloseBtnPressed(IUIObject obj)
	{
		HideScreen();
	}
	
	void OkBtnPressed(IUIObject obj)
	{
		HideScreen();
		Globals.DownloadProgression();
	}
	
	public void ShowScreen()
	{
		transform.gameObject.SetActive(true);
		BaseScreen.ChangSpriteTextObject(gameObject);
		// The button caption is read again from BaseScreen's text lookup under ok_text each time
		// the popup is shown.
		m_OkButton.Text = BaseScreen.GetValueText("ok_text");
	}
	
	public void HideScreen()
	{
		// This only deactivates the object; the handlers and references stay set for the next
		// ShowScreen.
		transform.gameObject.SetActive(false);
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
		return null;
	}

	public int GetIndex()
	{
		return m_iIndex;
	}
	
	public int GetSubIndex()
	{
		return m_iSubIndex;
	}
#endregion
}
