/*
 * A popup screen that shows a message with an OK button and publishes its visibility through
 * Globals.bIsLocalNotiPopUpActive. Start finds the child controls under m_CM and attaches
 * OkBtnPressed to the OK button. ShowScreen sets the flag, activates the object and sets the
 * button text, and HideScreen clears the flag and deactivates the object.
 */
using UnityEngine;

public class iCloudSyncPopup : BaseScreen , IScreen
{
	/// <summary>
	/// These are static, so the index values are shared by every instance and kept between shows.
	/// </summary>
	static int m_iIndex;
	static int m_iSubIndex;
	
	UIButton m_OkButton;
	SpriteText m_Smalltext;
	SpriteText m_HeaderText;
	SpriteText m_OkBtnText;

	// Use this for initialization
	void Start ()
	{
		base.Start ();
		GetAllHandler();
		InitScreen ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void GetAllHandler()
	{
		m_OkButton = m_CM.Find("ok_button").GetComponent<UIButton>();
		m_Smalltext = m_CM.Find("popup_bg/small_msg").GetComponent<SpriteText>();
		m_HeaderText = m_CM.Find("popup_bg_header/popup_header_text").GetComponent<SpriteText>();
		m_OkBtnText = m_CM.Find("ok_button/ok_button_text").GetComponent<SpriteText>();
		
		//setting delegate
		m_OkButton.SetValueChangedDelegate(OkBtnPressed);		
		// The flag starts cleared even though Start may run only after ShowScreen has set it.
		Globals.bIsLocalNotiPopUpActive = false;	//not active
	}
	
	public void InitScreen()
	{
	}
	
	void CloseBtnPressed(IUIObject obj)
	{
		HideScreen ();
	}
	void OkBtnPressed(IUIObject obj)
	{	
	}
	public void ShowScreen(int index , int subIndex)
	{	
		// A zero argument keeps the value stored by an earlier call.
		if(index != 0){
			m_iIndex = index;			
		}
		
		if(subIndex != 0){
			m_iSubIndex = subIndex;		
		}
		
		Globals.bIsLocalNotiPopUpActive = true;	//active
		this.transform.gameObject.SetActive(true);
		
		m_OkButton.Text = BaseScreen.GetValueText("ok_text");
	}
	
	public void HideScreen()
	{
		Globals.bIsLocalNotiPopUpActive = false;	//Not Active anymore
		this.transform.gameObject.SetActive(false);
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
}
