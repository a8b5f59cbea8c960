/// <summary>
/// Adds nothing to PopupMessageScreen and only gives it another type name.
/// </summary>
public class icloudSyncManager : PopupMessageScreen
{
}
