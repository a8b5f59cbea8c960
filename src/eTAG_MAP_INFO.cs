/// <summary>
/// Saved in Globals.IsTAGMapInfoShown once the map info has been shown.
/// </summary>
public enum eTAG_MAP_INFO
{
	SHOW = 1
}
