/*
 * Shows a help popup for game-controller input that pauses the game while it is open and, when it
 * closes, hands control back to the in-game countdown if that menu exists. ShowScreen and
 * HideScreen mirror each other. The first disables the controller's pause button and sets
 * GamePaused, and the second re-enables it and sets Init.
 */
using UnityEngine;

public class GameControllerHelpScreen : BaseScreen
{
	#region VARIABLES
	
	private Transform m_transGCHelpPopUp;
	private UIButton m_objPopUpCloseBtn;
	
	private InGameController m_objIGController;

	private SpriteText m_objtxtGCHelpHeader;
	#endregion
	#region MONOBEHAVIOUR_METHODS
	
	//Initialization
	void Start() {
	
		base.Start();
		GetAllHandler();
		InitScreen();	
	}

	void Update()
    {
	}

	#endregion
	#region DELEGATE_METHODS
	
	//Get Transform and Other game objects reference
	public void GetAllHandler(){
		
		m_transGCHelpPopUp = Utility.FindTransform(this.transform, "gcHelpPopUpScreen");
		m_objPopUpCloseBtn = Utility.FindTransform(this.transform, "popup_close_btn").GetComponent<UIButton>();
		m_objtxtGCHelpHeader = Utility.FindTransform(this.transform, "gc_help_header").GetComponent<SpriteText>();
		// The in-game menu may be absent; the close callback then skips starting the
		// countdown.
		GameObject objIG = GameObject.Find("ingame_menu");
		if (objIG != null)
		{
			m_objIGController = objIG.GetComponent<InGameController>();					
		}
	}
	
	public void InitScreen() {
		m_objPopUpCloseBtn.SetValueChangedDelegate(CallBackCloseButtonClicked);
		// The key is built from the enum name, so GAME_CONTROLLER_HELP becomes
		// "game_controller_help_text".
		m_objtxtGCHelpHeader.Text = GetValueText(eSettingOptions.GAME_CONTROLLER_HELP.ToString().ToLower() + "_text");
	}

	public void ShowScreen() {

		// The controller's pause button stays off while the popup is up, so a controller press
		// cannot pause on top of it, and HideScreen turns it back on.
		if (BaseScreen.MyGameController.IsGameControllerConnected) {
			BaseScreen.MyGameController.IsGameControllerPauseBtnEnabled = false;
		}

		GameStateMachine.SetState(GameState.GamePaused);
		gameObject.SetActive(true);
		ShowGCHelpPopUp();
	}
	
	public void HideScreen()
	{
		if (BaseScreen.MyGameController.IsGameControllerConnected) {
			BaseScreen.MyGameController.IsGameControllerPauseBtnEnabled = true;
		}

		// Sets Init instead of restoring whatever state was active before ShowScreen.
		GameStateMachine.SetState(GameState.Init);
		HideGCHelpPopUp();
		gameObject.SetActive(false);		
	}

	public void ShowGCHelpPopUp() {
		m_transGCHelpPopUp.gameObject.SetActive(true);
	}
	public void HideGCHelpPopUp() {
		m_transGCHelpPopUp.gameObject.SetActive(false);
	}
	
	#endregion
	#region CALL_BACK_METHODS
	void CallBackCloseButtonClicked(IUIObject obj){
		// Acts only for the close button, matched by name, and starts the countdown before
		// HideScreen resets the state and deactivates the screen.
		if(obj.name == m_objPopUpCloseBtn.name)
		{
			if (m_objIGController != null)
			{
				m_objIGController.m_objInitGame.StartCountDown();
			}
			this.HideScreen();
		}
	}
	#endregion
}
