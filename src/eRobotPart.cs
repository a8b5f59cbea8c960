/// <summary>
/// Move slots of a custom robot (CustomRobotAnimInfo): face and mouth take the head's move.
/// </summary>
public enum eRobotPart
{
	HEAD = 1,
	FACE,
	MOUTH,
	COUNT = 11
}
