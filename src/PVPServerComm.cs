/*
 * Declares string constants with no logic: PVPTags holds tag names used for server exchanges and
 * sync, and PVPEntryCriteria holds entry criteria keys.
 */
using UnityEngine;
public class PVPTags
{
	public const string LOGIN = "LOGIN";
	public const string GET_LEAGUES = "GET_LEAGUES";
	public const string GET_FUTURE_LEAGUES = "GET_FUTURE_LEAGUES";
	public const string GET_SESSIONS = "GET_SESSIONS";
	public const string GET_LEADERBOARD = "GET_LEADERBOARD";
	public const string GET_USERS = "GET_USERS";
	public const string SEARCH_FB_PROFILE = "SEARCH_FB_PROFILE";
	public const string LINK_FB_ACCOUNT = "LINK_FB_ACCOUNT";
	public const string CREATE_LOGIN = "CREATE_LOGIN";
	public const string RESULT_SESSION_DATA = "RESULT_SESSION_DATA";
	public const string GET_PROFILESCORES = "GET_PROFILESCORES";
	public const string UPDATE_PROFILESCORES = "UPDATE_PROFILESCORES";
	public const string ALREADY_LOGGED_IN = "ALREADY_LOGGED_IN";
	public const string COMBAT_TOKEN_TRANSACTION = "COMBAT_TOKEN_TRANSACTION";
	public const string GET_MY_GAMESCORE_RUNNUING_LEAGUES = "GET_MY_GAMESCORE_RUNNUING_LEAGUES";
	public const string GET_MY_GAMESCORE_COMPLETED_LEAGUES = "GET_MY_GAMESCORE_COMPLETED_LEAGUES";
	public const string GET_MY_GAMESCORE_SCORE_SUBMIT = "GET_MY_GAMESCORE_SCORE_SUBMIT";
	public const string GET_MY_INFO_COMPLEATED_LEAGUES = "GET_MY_INFO_COMPLEATED_LEAGUES";
	/// <summary>
	/// The value differs from the constant name, so matching must use the string
	/// "E_NO_LEAGUE_DATA_FOUND".
	/// </summary>
	public const string NO_RUNNING_LEAGUES_FOUND = "E_NO_LEAGUE_DATA_FOUND";
	/// <summary>
	/// These four tags carry a "GameSync_" prefix in their values, unlike the tags above, whose
	/// values equal their names.
	/// </summary>
	public const string TAG_RestoreProgress = "GameSync_RestoreProgress";
	public const string TAG_ReturningUserProgress = "GameSync_ReturningUserProgress";
	public const string TAG_UploadProgress = "GameSync_UploadProgress";
	public const string TAG_TimeMisMatch = "GameSync_TimeMismatch";
}

/// <summary>
/// Values here are mixed-case, unlike the upper-case tags, and plain string equality is
/// case-sensitive.
/// </summary>
public class PVPEntryCriteria
{
	public const string SUPERBOT = "SuperBot";
	public const string VIPLEVEL = "VIPLevel";
	public const string VIPLEVEL_RANK = "VIPLevel_Rank";
	public const string STAR_ROBOT = "StarRobot";
}
