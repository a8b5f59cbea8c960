/// <summary>
/// The main menu controller, in Globals.LastScreenInfo.Contoller.
/// </summary>
public enum eControllerType
{
	MENU = 0
}
