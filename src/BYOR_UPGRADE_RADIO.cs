/// <summary>
/// Radio groups of the upgrade screen's part buttons.
/// </summary>
public enum BYOR_UPGRADE_RADIO
{
	BODY = 1
}
