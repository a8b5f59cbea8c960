/// <summary>
/// Upgrade stages of a robot or part; the lower-cased name is the stage key in the upgrade tables.
/// </summary>
public enum eUpgradeStage
{
	Base = 0,
	Stage1,
	Stage2,
	Stage3,
	Stage4,
	Stage5,
	Stage6,
	Stage7,
	Max,
	Count = Max
}
