/// <summary>
/// Names of the menu screens, as MainController shows them.
/// </summary>
public static class ScreenList
{
	public const string title_screen = "title_screen";
	public const string mode_selection_screen = "mode_selection_screen";
}
