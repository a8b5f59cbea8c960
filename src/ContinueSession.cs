/// <summary>
/// The mode, tier and sparring difficulty of the session to continue, read back from prefs.
/// </summary>
public static class ContinueSession
{
	public static eGameModes gameMode;
	public static int tier;
	public static eFreeSparringDifficulty fsdifficulty;
}
