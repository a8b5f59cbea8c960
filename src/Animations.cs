/// <summary>
/// Same order as eCustomRobotAnimTypes, whose slots the challenge opponent's animations fill.
/// </summary>
public enum Animations
{
	IDLE,
	SP1,
	SP2,
	SP3,
	RIP,
	HM1,
	HM2,
	HM3,
	HM4,
	HM5,
	VICTORY,
	COUNT
}
