/*
 * Shows a tag-mode info popup whose only action is closing it. Start looks up the controller and
 * the close button and wires the button; a tap plays a sound and asks the controller to hide this
 * popup type.
 */
using UnityEngine;
public class TagElementPopUp : PopupMessageScreen
{

	TagUIController m_objTagControllerHandle;
	UIButton m_btnClose;

	void Start()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
	}
	
	void Update()
	{

	}
	
	public void GetAllHandler()
	{
		if(m_objTagControllerHandle == null)
		{
			m_objTagControllerHandle = GameObject.Find("TagUIController").GetComponent<TagUIController>();
		}
		// The path is resolved under m_CM from the base class, and GetAllHandler must run before
		// InitScreen or the delegate would be set on an unassigned button.
		m_btnClose = m_CM.Find("PopUpwindow/popup_header_part/popup_close_btn").GetComponent<UIButton>();
	}

	void InitScreen()
	{
		m_btnClose.SetValueChangedDelegate(CallbackCloseBtnClicked);
	}

	public void ShowScreen()
	{
		gameObject.SetActive(true);
		ChangSpriteTextObject(gameObject);
		UpdateScreen();
	}

	public void UpdateScreen()
	{

	}

	public void HideScreen()
	{
		gameObject.SetActive(false);
	}

	void CallbackCloseBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		m_objTagControllerHandle.HideCustomPopUp(ePopupType.TAG_ELEMENT_INFO_POPUP);
	}

}
