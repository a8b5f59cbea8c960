/*
 * Shows a popup that tells the player whether the tag or PvP mode is locked or that both are now
 * unlocked. The layout depends on the static m_ePopupType, which callers set before ShowScreen.
 * Start resolves all child transforms and text fields by name through Utility.FindTransform and
 * then wires the close button. Both the close button and the back key hide the popup through the
 * MainController.
 */
using UnityEngine;
using SecureData;

public class TagModeUnlockPopUp : PopupMessageScreen 
{
	/// <summary>
	/// Stays null when the scene has no MainUIController object.
	/// </summary>
	private MainController m_objMainControllerHandle;
	Transform m_transPopup_bg;
	Transform m_transpopup_header_part;
	Transform m_transTagOrPvP;
	Transform m_transTagAndPvP;
	Transform m_transTagImg;
	Transform m_transPvPImg;
	SpriteText m_txtModeUnlockHeader;
	SpriteText m_txtTagMode;
	SpriteText m_txtPvPMode;
	SpriteText m_txtTagRewardMode;
	SpriteText m_txtPvPRewardMode;
	SpriteText m_txtModeLock;
	SpriteText m_txtModeReward;
	SpriteText m_txtGrandReward;
	UIButton m_objCloseButton;
	
	/// <summary>
	/// Static, so one value is shared by every instance; UpdateScreen reads it each time the popup
	/// is shown.
	/// </summary>
	public static eModeUnlockType m_ePopupType;
	// Use this for initialization
	void Start () 
	{
		// Call base class method
		base.Start();

		GetAllHandler();
		InitScreen();
	}

	private void InitScreen()
	{
		m_objCloseButton.SetValueChangedDelegate(OnCloseButtonClicked);
	}
	
	public void GetAllHandler()
	{
		if(m_objMainControllerHandle == null )
		{
			GameObject main = GameObject.Find ("MainUIController");
			if(main != null)
			{
				m_objMainControllerHandle = GameObject.Find ("MainUIController").GetComponent<MainController>();
			}
		}

		m_transPopup_bg = Utility.FindTransform(m_CM, "popup_bg");
		m_transpopup_header_part = Utility.FindTransform(m_CM,"popup_header_part");
		m_transTagOrPvP = Utility.FindTransform(m_CM,"tag_or_pvp");
		m_transTagAndPvP = Utility.FindTransform(m_CM,"tag_and_pvp");

		// Both images sit under tag_or_pvp, and each lock case turns one on and the other off.
		m_transTagImg = m_transTagOrPvP.Find("tag_image");
		m_transPvPImg = m_transTagOrPvP.Find("pvp_image");

		m_txtTagMode = Utility.FindTransform(m_transTagAndPvP,"tag_text").GetComponent<SpriteText>();
		m_txtPvPMode = Utility.FindTransform(m_transTagAndPvP,"pvp_text").GetComponent<SpriteText>();
		m_txtTagRewardMode = Utility.FindTransform(m_transTagAndPvP,"tag_desc").GetComponent<SpriteText>();
		m_txtPvPRewardMode = Utility.FindTransform(m_transTagAndPvP,"pvp_desc").GetComponent<SpriteText>();

		m_txtModeUnlockHeader = Utility.FindTransform(m_transpopup_header_part,"mode_unlock_header_text").GetComponent<SpriteText>();
		m_txtModeLock = Utility.FindTransform(m_transPopup_bg,"mode_lock_text").GetComponent<SpriteText>();
		m_txtModeReward = Utility.FindTransform(m_transPopup_bg,"mode_reward_text").GetComponent<SpriteText>();

		m_txtGrandReward = Utility.FindTransform(m_transPopup_bg, "grand_reward_txt").GetComponent<SpriteText>();

		m_objCloseButton = Utility.FindTransform(m_transpopup_header_part,"popup_close_btn").GetComponent<UIButton>();
	}
	
	
	
	public void ShowScreen()
	{
		this.gameObject.SetActive(true);
		ChangSpriteTextObject();
		UpdateScreen();
	}
	
	//Updating the screen based on the popup type.
	public void UpdateScreen()
	{
		// Both containers are hidden first so that only the container for the current case
		// appears; a type with no case leaves both hidden and the texts unchanged.
		m_transTagOrPvP.gameObject.SetActive(false);
		m_transTagAndPvP.gameObject.SetActive(false);

		switch (m_ePopupType) 
		{
			case eModeUnlockType.TAG_LOCK:
				m_transTagOrPvP.gameObject.SetActive(true);
				m_transTagImg.gameObject.SetActive(true);
				m_transPvPImg.gameObject.SetActive(false);
				// Only the tag-lock case shows the grand reward text; the unlock case leaves it as
				// it was.
				m_txtGrandReward.gameObject.SetActive(true);
				m_txtModeUnlockHeader.Text = BaseScreen.GetValueText("tag_mode_lock_header_text");
				// Adds one to both unlock constants before formatting, so a value of 4 is
				// displayed as 5.
				string titleText = string.Format(BaseScreen.GetValueText("tag_mode_lock_text"),(Globals.TAG_UNLOCK_FIGHT+1), (Globals.TAG_UNLOCK_TIER+1));
				m_txtModeLock.Text = 	titleText.ToString();	
				m_txtModeReward.Text = BaseScreen.GetValueText("tagunlock_popup_text");	
				break;
			case eModeUnlockType.PVP_LOCK:
				m_transTagOrPvP.gameObject.SetActive(true);
				m_transTagImg.gameObject.SetActive(false);
				m_transPvPImg.gameObject.SetActive(true);
				m_txtGrandReward.gameObject.SetActive(false);
				m_txtModeUnlockHeader.Text = BaseScreen.GetValueText("pvp_lock_header_text");	
				m_txtModeLock.Text = BaseScreen.GetValueText("pvp_lock_text");	
				m_txtModeReward.Text = BaseScreen.GetValueText("pvpunlock_popup_text");
				break;
			case eModeUnlockType.TAG_PVP_UNLOCK:
				// This case fills only the header and the texts under tag_and_pvp; the mode lock
				// and mode reward texts keep their earlier values.
				m_transTagAndPvP.gameObject.SetActive(true);
				m_txtModeUnlockHeader.Text = BaseScreen.GetValueText("tag_pvp_unlocked_header");
				m_txtTagMode.Text = BaseScreen.GetValueText("tag_mode_txt");
				m_txtPvPMode.Text = BaseScreen.GetValueText("pvp_text");
				m_txtTagRewardMode.Text = BaseScreen.GetValueText("tagunlock_popup_text");
				m_txtPvPRewardMode.Text = BaseScreen.GetValueText("pvpunlock_popup_text");
				break;
		}
	}
	
	//Hiding the screen.
	public void HideScreen()
	{
		this.gameObject.SetActive(false);
	}
	
	//Handling back key events.
	public void HandleBackKey()
	{
		// Hides the popup the same way as the close button, but without the tap sound.
		m_objMainControllerHandle.HideCustomPopUp (ePopupType.TAG_MODE_UNLOCK_POPUP);
	}
	
	public void OnCloseButtonClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		m_objMainControllerHandle.HideCustomPopUp (ePopupType.TAG_MODE_UNLOCK_POPUP);
	}


}
