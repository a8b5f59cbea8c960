/// <summary>
/// A gamepad button: whether it takes input and the action its press runs.
/// </summary>
public class GameControllerBtn
{
	public delegate void DelButtonPressAction();

	public bool m_bIsEnabled = true;
	public bool m_bPressed;
	public bool m_bDown;
	public DelButtonPressAction m_delPressAction;
}
