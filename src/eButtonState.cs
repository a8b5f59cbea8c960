/// <summary>
/// Toggle states of a button: 1 once it has been tapped and released.
/// </summary>
public enum eButtonState
{
	BUTTON_STATE_RELEASED = 1
}
