/// <summary>
/// Special move index of the player's fight record.
/// </summary>
public enum eReplayUser
{
	USER = 0
}
