/// <summary>
/// Carries one public bSeen flag that starts false in each new instance.
/// </summary>
public class SeenRobotSaveData
{
    public bool bSeen = false;

}
