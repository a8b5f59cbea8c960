/// <summary>
/// Energy cores spent on PvP fights: the battery's rules with their own saved level, refill tick,
/// maximum and "PVP_RECHARGE_BATTERY" store item.
/// </summary>
public class PvPEnergyCore : RobotBattery
{
	protected override string LevelKey { get { return "userPVP_ENERGY_CORE"; } }
	protected override string LastFillingTickKey { get { return "userPvPLastFillingTick"; } }
	protected override string MaxLevelKey { get { return "USER_MAX_PVP_ENERGY_CORE"; } }
	protected override string RechargeItemKey { get { return "PVP_RECHARGE_BATTERY"; } }
}
