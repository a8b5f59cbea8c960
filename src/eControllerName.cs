/// <summary>
/// Controller to return to from the profile scene, as kept in Globals.LastScreenInfo.Contoller
/// (the same numbers as EnumGameScene).
/// </summary>
public enum eControllerName
{
	MAINSCREEN = EnumGameScene.MAIN_SCENE,
	STORESCREEN = EnumGameScene.INAPP_CONTROLLER,
	TAGTEAM = EnumGameScene.TAG_TEAM_SCENE,
	LIVEEVENTS = EnumGameScene.LIVE_EVENTS_SCENE,
	PVP = EnumGameScene.PVP_SCENE
}
