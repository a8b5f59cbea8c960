/*
 * Shows a panel with inbox and news feed buttons, each with a count badge, over the main UI. Start
 * finds the MainController, wires the background tap and both buttons, and caches the labels and
 * badges. ShowScreen turns the popup on, disables two main-screen buttons, fills in the localized
 * labels and badges, and slides the panel down. A background tap slides the panel back up and asks
 * the MainController to hide the COMMUNICATION_POPUP. HideScreen undoes ShowScreen's changes to
 * the MainController. Both slide coroutines block UI input until the panel has reached its final
 * position.
 */
using UnityEngine;
using System.Collections;
public class CommunicationPopup : PopupMessageScreen
{
	#region MEMEBER VARIABLES
	MainController m_objMainControllerHandle;
	
	UIButton m_objInboxButton;
	UIButton m_objNewsFeedButton;
	
	SpriteText m_objInboxText;
	SpriteText m_objInboxBadgeText;
	SpriteText m_objNewsFeedText;
	SpriteText m_objNewsFeedBadgeText;
	
	Transform m_transNewsFeedBadge;
	Transform m_transInboxBadge;
	
	Transform m_transPopupBg;
	
	/// <summary>
	/// Local y positions of the panel: StartYPosAnim is the raised position and EndYPosAnim the
	/// lowered one. Both slide coroutines snap to these values so the panel always ends exactly at
	/// 1 or -5.
	/// </summary>
	float StartYPosAnim = 1f;
	float EndYPosAnim = -5f;
	
	#endregion
	
	#region UNITY_BASED_FUNCTIONS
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
	#endregion
	
	#region CUSTOM_FUNCTIONS
	void GetAllHandler()
	{
		// The controller is looked up by scene object name only once, so a handle that is already
		// set is kept.
		if((null == m_objMainControllerHandle))
		{
			GameObject objManager = GameObject.Find("MainUIController");
			m_objMainControllerHandle = objManager.GetComponent<MainController>();
		}
		
		// Tapping the background behind the panel starts the slide-up close sequence.
		m_CM.Find("bg").GetComponent<UIButton>().SetValueChangedDelegate(OnTapScreen);
		
		m_objInboxButton = m_LT.Find("popup_bg/inbox_button").GetComponent<UIButton>();
		m_objNewsFeedButton = m_LT.Find("popup_bg/newsfeed_button").GetComponent<UIButton>();
		
		// Each button has its own "value_txt" child, so the lookup is scoped to that button's
		// transform to keep the two badge texts apart.
		m_objInboxText = Utility.FindTransform(m_objInboxButton.transform, "inbox_text").GetComponent<SpriteText>();
		m_objInboxBadgeText = Utility.FindTransform(m_objInboxButton.transform, "value_txt").GetComponent<SpriteText>();
		m_objNewsFeedText = Utility.FindTransform(m_objNewsFeedButton.transform, "newsfeed_text").GetComponent<SpriteText>();
		m_objNewsFeedBadgeText = Utility.FindTransform(m_objNewsFeedButton.transform, "value_txt").GetComponent<SpriteText>();
		
		m_transInboxBadge = Utility.FindTransform(m_objInboxButton.transform, "inbox_badge");
		m_transNewsFeedBadge = Utility.FindTransform(m_objNewsFeedButton.transform, "newsfeed_badge");
		
		m_transPopupBg = m_LT.Find("popup_bg");
	}
	
	void InitScreen()
	{
		m_objInboxButton.SetValueChangedDelegate(OnInboxButtonClicked);
		m_objNewsFeedButton.SetValueChangedDelegate(OnNewsFeedButtonClicked);
	}
	
	public void ShowScreen()
	{
	    // Moves the user data to z -6, and HideScreen returns it to 0. The two MainController
	    // buttons are disabled while the popup is open.
	    m_objMainControllerHandle.SetUserDataZ(-6f);
		transform.gameObject.SetActive(true);
		
		m_objMainControllerHandle.DisableGachaInventoryBtn();
		m_objMainControllerHandle.DisableBatteryTapButton();
		
		m_objInboxText.Text = GetValueText("inbox_header_text");
		m_objNewsFeedText.Text = GetValueText("newsfeed_popup_header");
		
		UpdateInboxBadge();
		UpdateNewsFeedBadge();
		
		ChangSpriteTextObject(this.transform.gameObject);
		
		// Started by name, so StopCoroutine("StartSlideDownAnimation") could cancel it.
		StartCoroutine("StartSlideDownAnimation");
	}
	
	IEnumerator StartSlideDownAnimation()
	{
		UIManager.instance.blockInput = true;
		
		m_transPopupBg.localPosition = new Vector3(m_transPopupBg.localPosition.x, StartYPosAnim, m_transPopupBg.localPosition.z);
		
		// Moves the panel by -6 over 0.2 s. The 0.25 s wait that follows outlasts the move before
		// the position is snapped to EndYPosAnim.
		m_objMainControllerHandle.obj_MoveSystem.MoveObjectY(m_transPopupBg, -6f, 0.2f, 0, null);
		
		yield return new WaitForSeconds(0.25f);
		
		m_transPopupBg.localPosition = new Vector3(m_transPopupBg.localPosition.x, EndYPosAnim, m_transPopupBg.localPosition.z);
		
		UIManager.instance.blockInput = false;
	}
	
	public void OnTapScreen(IUIObject obj)
	{
		StartCoroutine("StartSlideUpAnimation");
	}
	
	IEnumerator StartSlideUpAnimation()
	{
		UIManager.instance.blockInput = true;
		
		// Reverses the slide-down: the panel starts at -5, moves by 6 over 0.2 s and is snapped to
		// 1 after 0.25 s. Only then is the popup hidden and input unblocked.
		m_transPopupBg.localPosition = new Vector3(m_transPopupBg.localPosition.x, EndYPosAnim, m_transPopupBg.localPosition.z);
		
		m_objMainControllerHandle.obj_MoveSystem.MoveObjectY(m_transPopupBg, 6f, 0.2f, 0, null);
		
		yield return new WaitForSeconds(0.25f);
		
		m_transPopupBg.localPosition = new Vector3(m_transPopupBg.localPosition.x, StartYPosAnim, m_transPopupBg.localPosition.z);
		
		m_objMainControllerHandle.HideCustomPopUp(ePopupType.COMMUNICATION_POPUP);
		
		UIManager.instance.blockInput = false;
	}
	
	public void HideScreen()
	{
		transform.gameObject.SetActive(false);
		
	    // Undoes ShowScreen in reverse, restoring z to 0 and re-enabling the gacha, inbox and
	    // battery-tap buttons.
	    m_objMainControllerHandle.SetUserDataZ(0f);
		m_objMainControllerHandle.ActivateGachaInventoryBtn();
		
		m_objMainControllerHandle.EnableInbox();
		
		m_objMainControllerHandle.EnableBatteryTapButton();
	}
	
	public void OnInboxButtonClicked(IUIObject obj)
	{
		// The popup closes before anything else. If there is no connection, the warning message
		// replaces the inbox screen and CallBackOK dismisses it.
		m_objMainControllerHandle.HideCustomPopUp(ePopupType.COMMUNICATION_POPUP);
		
		if(Utility.CheckInternetConnection())
		{
			m_objMainControllerHandle.ShowScreen("inboxscreen", true);
		}
		else
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_OK , GetValueText("warning_title") , GetValueText("no_internet_msg") , null , CallBackOK);
		}
		
		// The analytics event is sent whether or not the inbox actually opened.
		if(Globals.gRGAEnable)
		{
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Inbox", "Main_Menu", string.Empty, string.Empty, string.Empty);
		}
	}
	
	public void OnNewsFeedButtonClicked(IUIObject obj)
	{
		m_objMainControllerHandle.HideCustomPopUp(ePopupType.COMMUNICATION_POPUP);
		
	    SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		
		m_objMainControllerHandle.ShowCustomPopUp(ePopupType.NEWS_FEED);
		
		if(Globals.gRGAEnable)
		{
			RalletecMobileAnalyticsManager.getInstance().SendEvent("News_Feed", "Main_Menu", string.Empty, string.Empty, string.Empty);
		}
	}
	
	public void UpdateInboxBadge()
	{
		// For example, a count of 3 shows the badge with "3". A count of 0 or less clears the text
		// and hides the badge.
		if(InBoxScreen.inboxCount > 0)
		{
			m_transInboxBadge.gameObject.SetActive(true);
			
			m_objInboxBadgeText.Text = ("" + InBoxScreen.inboxCount);
		}
		else
		{
			m_objInboxBadgeText.Text = string.Empty;
			m_transInboxBadge.gameObject.SetActive(false);
		}
	}
	
	public void UpdateNewsFeedBadge()
	{
		// The count comes from the MainController rather than a static field, but it follows the
		// same show/hide rule as the inbox badge.
		int l_iNewNewsFeedCount = m_objMainControllerHandle.NewNFCount();
		
		if(l_iNewNewsFeedCount > 0)
		{
			m_transNewsFeedBadge.gameObject.SetActive(true);
			
			m_objNewsFeedBadgeText.Text = l_iNewNewsFeedCount.ToString();
		}
		else
		{
			m_objNewsFeedBadgeText.Text = string.Empty;
		    m_transNewsFeedBadge.gameObject.SetActive(false);
		}
	}
	
	#region CALLBACK_METHODS
	void CallBackOK(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		ClosePopUpMessage();
	}
	#endregion
	#endregion
}
