/// <summary>
/// Time.timeScale values set from the menu.
/// </summary>
public enum eTimeScale
{
	FAST = 1
}
