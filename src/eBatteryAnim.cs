/// <summary>
/// Glow played on the PvP battery: red when spent, green when refilled, blue when it ticks up.
/// </summary>
public enum eBatteryAnim
{
	RED_ANIM = 0,
	GREEN_ANIM,
	BLUE_ANIM
}
