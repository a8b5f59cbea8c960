/// <summary>
/// String identifiers for screens and popups, plus NONE. They are const, so their values are
/// compiled into the code that uses them; changing a value needs that code rebuilt before the new
/// value takes effect.
/// </summary>
public class PVPScreenNames
{
    public const string NONE = "NONE";
    public const string USERDATA = "userdata";
    public const string GACHA_INVENTORY_SCREEN = "gacha_inventory_screen";
    public const string PVP_LEAGUE_SELECTION_SCREEN = "pvp_league_selection_screen";
    public const string PVP_ROBOT_SELECTION_SCREEN = "pvp_robot_selection_screen";
    public const string PVP_RESULT_SCREEN = "pvp_result_screen";
    public const string PVP_OPPONENT_SELECTION_SCREEN = "pvp_opponent_selection_screen";
    public const string PVP_PREFIGHT_SCREEN = "pvp_prefight_screen";
    public const string INBOX_SCREEN = "inboxscreen";
    public const string FREE_COINS_POPUP = "free_coins_popup";
    public const string LEVEL_UP_POPUP = "level_up_popup_screen";
}
