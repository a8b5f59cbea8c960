/*
 * Shows a popup explaining elements, with text that depends on whether the player's tournament
 * progress has unlocked elemental parts. ShowScreen activates the popup, passes it to
 * ChangSpriteTextObject, and calls UpdateScreen, which picks one of two text sets. The close
 * button asks MainController to hide the popup.
 */
using UnityEngine;

public class ElementInfoPopup : PopupMessageScreen
 {
		MainController m_objMainControllerHandle;

		UIButton m_btnClose;

		SpriteText m_txtElementHeader;
		SpriteText m_txtElementDesc;
		SpriteText m_txtElementInfo;

		void Start()
		 {
				base.Start();
				GetAllHandler();
				InitScreen();
		 }
		void Update()
		 {
		 }
		//initialize the ui elements
		public void GetAllHandler()
		 {
				if (m_objMainControllerHandle == null)
						m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();

				m_btnClose = m_CM.Find("PopUpwindow/popup_header_part/popup_close_btn").GetComponent<UIButton>();

				m_txtElementHeader = m_CM.Find("PopUpwindow/popup_header_part/element_info_header").GetComponent<SpriteText>();
				m_txtElementDesc = m_CM.Find("PopUpwindow/popup_bg/element_desc").GetComponent<SpriteText>();
				m_txtElementInfo = m_CM.Find("PopUpwindow/popup_bg/element_info").GetComponent<SpriteText>();
		 }
		//Add Callback and anything else that needed to be initialized
		void InitScreen()
		 {
				m_btnClose.SetValueChangedDelegate(CallbackCloseBtnClicked);
		 }
		//Show the Selected UIElement with Data
		public void ShowScreen()
		 {
				transform.gameObject.SetActive(true);
				BaseScreen.ChangSpriteTextObject(gameObject);
				UpdateScreen();
		 }

		public void UpdateScreen()
		 {
				// The first set shows while the tier is below the unlock tier, or equals it with
				// the fight index still below the unlock fight. For example, at the unlock tier
				// with the fight index one short, the first set still shows. Reaching that fight
				// switches to the second set, which has empty info text.
				if(Tournament.Instance.CurrentProgressedTier < Globals.UNLOCK_ELEMENTAL_PART_TIER || (Tournament.Instance.CurrentProgressedTier == Globals .UNLOCK_ELEMENTAL_PART_TIER && Tournament.Instance.PlayerProgressionFightIndex < Globals.UNLOCK_ELEMENTAL_PART_FIGHT))
				 {
						m_txtElementHeader.Text = GetValueText("element_info_header1");
						m_txtElementDesc.Text = GetValueText("element_desc1_1") + "\n" + GetValueText("element_desc1_2") + "\n" + GetValueText("element_desc1_3");
						m_txtElementInfo.Text = GetValueText("element_info");
				 }
				else
				 {
						m_txtElementHeader.Text = GetValueText("element_info_header2");
						m_txtElementDesc.Text = GetValueText("element_desc2_1") + "\n" + GetValueText("element_desc2_2") + "\n" + GetValueText("element_desc2_3");
						m_txtElementInfo.Text = string.Empty;
				 }
		 }

		public void HideScreen()
		 {
				transform.gameObject.SetActive(false);
		 }

		//Close the Notification
		void CallbackCloseBtnClicked( IUIObject obj )
		 {
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
				m_objMainControllerHandle.HideCustomPopUp(ePopupType.ELEMENT_INFO_POPUP);
		 }
}
