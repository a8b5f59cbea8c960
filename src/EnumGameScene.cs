/// <summary>
/// The scene to return to, kept in Globals.LastScreenInfo.Contoller: 0 is the main menu and 5 to 7
/// are the tag team, live events and PvP controllers, as they set it.
/// </summary>
public enum EnumGameScene
{
	MAIN_SCENE = 0,
	PROFILE_SCENE,
	ARENA_SCENE,
	INAPP_CONTROLLER,
	TAG_TEAM_SCENE = 5,
	LIVE_EVENTS_SCENE,
	PVP_SCENE
}
