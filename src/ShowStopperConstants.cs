/// <summary>
/// Show Stopper takes no values from the abilities config file.
/// </summary>
public class ShowStopperConstants
{
}
