/// <summary>
/// Move slots of a custom robot (CustomRobotAnimInfo): the arms take the body's move.
/// </summary>
public enum ePartType
{
	BODY = 1,
	LEFTARM,
	RIGHTARM,
	RBXM_CNT = 11
}
