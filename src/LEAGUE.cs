/// <summary>
/// League numbers as CustomRobotData.CustomRobotPartLeague holds them.
/// </summary>
public static class LEAGUE
{
	public const int DIAMOND = (int)eLeague.ELEMENTAL;
}
