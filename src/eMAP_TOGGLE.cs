/// <summary>
/// States of the tag map info button: the plain button, or the info section shown.
/// </summary>
public enum eMAP_TOGGLE
{
	BACK_BTN = 0,
	INFO = 1
}
