/// <summary>
/// Slots of NewAIController.settingsArray: the robot's own sheet, then the overriding one.
/// </summary>
public enum NewAITypes
{
	BASICSETTINGS,
	OVERRIDDENSETTINGS
}
