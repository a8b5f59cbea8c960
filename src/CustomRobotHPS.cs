/// <summary>
/// Combined stats of the custom robot being built.
/// </summary>
public class CustomRobotHPS : APS
{
}
