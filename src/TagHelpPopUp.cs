/*
 * Runs the tag mode help popup: it fills a header and six welcome lines of localized text and
 * closes when its close button is tapped. Start looks up the controller and the widgets, and only
 * then binds the close callback.
 */
using UnityEngine;
public class TagHelpPopUp : PopupMessageScreen
{
	#region Member Variables
	TagUIController m_objTagControllerHandle;
	public TagLadderSelectionScreen m_objTagLadderSelectionScreen;
	private UIButton m_objCloseButton;
	private SpriteText m_objHeaderText;
	private SpriteText m_objWelcomeText1;
	#endregion

	#region Unity Lifecycle
	// Use this for initialization
	void Start () 
	{
		base.Start();

		GetAllHandler();
		InitScreen();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	#endregion

	#region Init Functions
	private void GetAllHandler()
	{
		
		if(m_objTagControllerHandle == null) {
			m_objTagControllerHandle = GameObject.Find("TagUIController").GetComponent<TagUIController>();
		}
		// Looked up by object name on every Start, whether or not it was already set.
		m_objTagLadderSelectionScreen = GameObject.Find("TagLadderSelectionScreen").GetComponent<TagLadderSelectionScreen>();
		m_objCloseButton = m_CM.Find("popup_bg_header/popup_close_btn").GetComponent<UIButton>();
		m_objHeaderText = ( m_CM.Find("popup_bg_header/popup_header_text")).GetComponent<SpriteText>();
		m_objWelcomeText1 = ( m_CM.Find("welcome_screen_text")).GetComponent<SpriteText>();
	}

	private void InitScreen() 
	{
		m_objCloseButton.SetValueChangedDelegate(OnCloseButtonClicked);
	}
	#endregion

	#region Callback Functions
	public void OnCloseButtonClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		// Hiding goes through the controller by popup type rather than through HideScreen.
		m_objTagControllerHandle.HideCustomPopUp(ePopupType.TAG_HELP_POPUP);
	}

	#endregion

	#region Screen Dependent Functions

	/// <summary>
	/// Shows the screen.
	/// </summary>
	public void ShowScreen()
	{
		transform.gameObject.SetActive(true);

		UpdateScreen();
	}

	public void UpdateScreen()
	{

		m_objHeaderText.Text = BaseScreen.GetValueText("welcome_screen_header_text");
		// Each of the six localized lines is followed by a newline, so the text ends with a
		// trailing line break.
		m_objWelcomeText1.Text = GetValueText("welcome_screen_1_text") + "\n" + GetValueText("welcome_screen_2_text") + "\n" + GetValueText("welcome_screen_3_text") + "\n" + GetValueText("welcome_screen_4_text") + "\n" + GetValueText("welcome_screen_5_text") + "\n" + GetValueText("welcome_screen_6_text") + "\n";
		// Runs after the text is assigned, so it acts on the filled-in SpriteText objects.
		BaseScreen.ChangSpriteTextObject(gameObject);
	}

	/// <summary>
	/// Hides the screen.
	/// </summary>
	public void HideScreen()
	{
		transform.gameObject.SetActive(false);
	}
	#endregion

}
