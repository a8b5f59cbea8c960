/*
 * Wraps Playblazer SDK calls for matches, leagues, friends, gifts and notification polling, and
 * also fetches leagues over HTTP. A match follows this order: SelectOpponent sets opponent and
 * fills currentSession through CreateSession. The caller then sets result and scores, and
 * SendSession derives the winner and revenge states and posts a completed session with an
 * attribute dictionary. The HTTP league fetches post JSON from a coroutine, and _parse_league_data
 * merges the reply into player.leagues and raises success or failure events using tags kept in
 * fields. Most public methods check that the player has a user name and that currentPlayerUser is
 * set, and many also require InitialCheck(tag); if a check fails they return without a callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Playblazer;
using Playblazer.MiniJSON;
using Newtonsoft.Json;

namespace RG_Async
{
    public partial class RG_AsyncMultiplayer : MonoBehaviour
    {
        #region Playblazer SDK Related Methods

		/// <summary>
		/// CreateSession 
		/// </summary>
		/// <param name="oppnUser">Oppn user.</param>
		/// <param name="revenge">if it is retaliation match, you need to pass retaliation session instance.</param>
        RG_Session CreateSession(RG_User oppnUser, RG_Session revenge = null, RG_League league = null)
        {
            // The sender and opponent must both have non-empty user names that differ. Otherwise
            // the method returns null and leaves currentSession unchanged.
            if(oppnUser != null && !string.IsNullOrEmpty(oppnUser.userName) && player != null && !string.IsNullOrEmpty(player.userName) && player.userName != oppnUser.userName)
            {
                // A non-revenge call for the same sender and receiver refills the existing session
                // object, so fields not reset below (such as id) carry over. For example, picking
                // "b" twice reuses the object, while picking "c" after "b", or passing a revenge
                // session, creates a new one.
                if(currentSession == null || revenge != null || currentSession.from_user != player.userName || currentSession.to_user != oppnUser.userName)
                {
                    currentSession = new RG_Session();
                }

                //userName
                currentSession.userName = player.userName;

                //sender details
                currentSession.from_user = player.userName;
                currentSession.from_name = player.name;
                currentSession.fromPicUrl = player.picUrl;

                currentSession.SetFromPic(player.GetPic());

                //opponent details
                currentSession.to_user = oppnUser.userName;
                currentSession.to_name = oppnUser.name;
                currentSession.toPicUrl = oppnUser.picUrl;

                currentSession.SetToPic(oppnUser.GetPic());

                //sender's data
                currentSession.fromProfileScores = player.profileScores; 
                currentSession.fromGameData = player.gameData;
                currentSession.fromCustomData = (string)player.customData;

                // The opponent's own profileScores is filled in when missing, so toProfileScores
                // is set on return.
                if(oppnUser.profileScores == null)
                {
                    oppnUser.profileScores = new RG_ProfileScores();
                    oppnUser.profileScores.userName = oppnUser.userName;
                }
                currentSession.toProfileScores = oppnUser.profileScores;
                currentSession.toGameData = oppnUser.gameData;
                currentSession.toCustomData = (string)oppnUser.customData;

                // Concatenating with string.Empty turns a null name or id into "" and converts a
                // non-string id to text.
                currentSession.leagueName = league == null ? string.Empty : string.Empty+league.name;
                currentSession.leagueId = league == null ? string.Empty : string.Empty+league.id;

                // group and customData are cleared on every call, so any overrides must be made
                // after CreateSession and before SendSession.
                currentSession.group = string.Empty;
                currentSession.customData = string.Empty;

                // Resetting the result to None makes SendSession refuse this session until the
                // caller sets a real result.
                currentSession.result = RG_Result_Type.None;

                if(revenge == null)
                {
                    currentSession.from_state = RG_Session_State.None;
                    currentSession.to_state = RG_Session_State.None;
                    currentSession.revengeSessionId = string.Empty;
                }
                else
                {
                    // The states are swapped because the roles flip. For example, if the opponent
                    // won the first match, revenge.from_state is CannotTakeRevenge and to_state is
                    // CanTakeRevenge, so this player now starts as CanTakeRevenge.
                    currentSession.from_state = revenge.to_state;
                    currentSession.to_state = revenge.from_state;
                    currentSession.revengeSessionId = revenge.id;
                }

                // Scores start at zero; the caller fills them in before sending.
                currentSession.from_score = 0;
                currentSession.to_score = 0;

                currentSession.PopulateSessionUserInfo();

                return currentSession;
            }
            return null;
        }

        public void SendSession(RG_Session session = null, string tag = null)
        {
			// With no argument, the current session is sent.
			if(session == null  && (currentSession != null))
			{
				session = currentSession;
			}

			// Returns silently, with no event, if there is no receiver, the result is still None,
			// or the player has no user name.
			if(session != null && !string.IsNullOrEmpty(session.to_user) && session.result != RG_Result_Type.None && player != null && !string.IsNullOrEmpty(player.userName))
			{
				// The sender is always overwritten with the logged-in player, whatever the session
				// held.
				session.from_user = player.userName;

				if(!session.from_user.Equals(session.to_user) && InitialCheck(tag))
				{
					// A Win makes the sender the winner and a Loss makes the receiver the winner.
					// Any other result leaves winner and winnerName as they were.
					if(session.result == RG_Result_Type.Win)
					{
						session.winner = session.from_user;
						session.winnerName = session.from_name;
					}
					else if(session.result == RG_Result_Type.Loss)
					{
						session.winner = session.to_user;
						session.winnerName = session.to_name;
					}

					// Captured before the state changes below overwrite from_state; it later
					// becomes the replay flag and the default tag.
					bool bWasRevengeMatch = (session.from_state == RG_Session_State.CanTakeRevenge);

					// The state table: first match (None) with Win means the sender cannot take
					// revenge and the loser can. A match played from CanTakeRevenge, whether won
					// or lost, ends with both sides RevengeTaken. A Win or Loss from any other
					// from_state leaves both states unchanged.
					if(session.result == RG_Result_Type.Win)
					{
						if(session.from_state == RG_Session_State.None)
						{
							session.from_state = RG_Session_State.CannotTakeRevenge;
							session.to_state = RG_Session_State.CanTakeRevenge;
						}
						else if(session.from_state == RG_Session_State.CanTakeRevenge)
						{
							session.from_state = RG_Session_State.RevengeTaken;
							session.to_state = RG_Session_State.RevengeTaken;
						}
					}

					else if(session.result == RG_Result_Type.Loss)
					{
						// Losing a first match gives neither side a revenge option.
						if(session.from_state == RG_Session_State.None)
						{
							session.from_state = RG_Session_State.CannotTakeRevenge;
							session.to_state = RG_Session_State.CannotTakeRevenge;
						}
						else if(session.from_state == RG_Session_State.CanTakeRevenge)
						{
							session.from_state = RG_Session_State.RevengeTaken;
							session.to_state = RG_Session_State.RevengeTaken;
						}
					}

					else
					{
						// Any result other than Win or Loss closes revenge for both sides.
						session.from_state = RG_Session_State.CannotTakeRevenge;
						session.to_state = RG_Session_State.CannotTakeRevenge;
					}

					PBUser senderUser = GetUser(RG_Login_Type.UserName, session.from_user);
					PBUser receiverUser = null;
					// The selected opponent's SDK user is reused only when it is the session's
					// receiver. Otherwise a user holding only the login type "username" and the
					// receiver name is built.
					if(opponent != null && !string.IsNullOrEmpty(opponent.userName) &&
                       opponent.userName.Equals(session.to_user))
					{
                        receiverUser = opponent.GetPBUser();
					}

					if(receiverUser == null)
					{
						receiverUser = new PBUser(RG_Login_Type.UserName.ToString().ToLower(), session.to_user);
					}

                    // Optional keys are added only when they have a value. Each key is added once,
                    // so Dictionary.Add cannot hit a duplicate.
                    Dictionary<string, string> attribs = new Dictionary<string, string>();
                    if (!string.IsNullOrEmpty(session.revengeSessionId))
                    {
                        attribs.Add("revengeSessionId", session.revengeSessionId);
                    }

                    if (session.fromGameData != null)
                    {
                        attribs.Add("user_gameData", session.fromGameData.ToJson());
                    }

                    // Empty profile scores are created when missing, so user_profileScores is
                    // always sent; the same holds for oppn_profileScores below.
                    if (session.fromProfileScores == null)
                    {
                        session.fromProfileScores = new RG_ProfileScores();
                        session.fromProfileScores.userName = session.from_user;
                    }

                    if (session.fromProfileScores != null)
                    {
                        attribs.Add("user_profileScores", session.fromProfileScores.ToJson());
                    }

                    if (!string.IsNullOrEmpty(session.fromCustomData))
                    {
                        attribs.Add("user_customData", session.fromCustomData);
                    }

                    if (session.toGameData != null)
                    {
                        attribs.Add("oppn_gameData", session.toGameData.ToJson());
                    }

                    if (session.toProfileScores == null)
                    {
                        session.toProfileScores = new RG_ProfileScores();
                        session.toProfileScores.userName = session.to_user;
                    }

                    if (session.toProfileScores != null)
                    {
                        attribs.Add("oppn_profileScores", session.toProfileScores.ToJson());
                    }

                    if (!string.IsNullOrEmpty(session.toCustomData))
                    {
                        attribs.Add("oppn_customData", session.toCustomData);
                    }

                    if (!string.IsNullOrEmpty(session.leagueName))
                    {
                        attribs.Add("leagueName", session.leagueName);
                    }

                    if (!string.IsNullOrEmpty(session.leagueId))
                    {
                        attribs.Add("leagueId", session.leagueId);
                    }

                    if (!string.IsNullOrEmpty(session.group))
                    {
                        attribs.Add("group", session.group);
                    }

                    if (!string.IsNullOrEmpty(session.customData))
                    {
                        attribs.Add("customData", session.customData);
                    }

                    // States are sent as their integer enum values, not their names.
                    attribs.Add("from_state", ((int)session.from_state).ToString());
                    attribs.Add("to_state", ((int)session.to_state).ToString());

                    if (!string.IsNullOrEmpty(session.winner))
                    {
                        attribs.Add("winner", session.winner);
                    }

                    // The picture URLs are added without a check, so their values may be null.
                    attribs.Add("fromPicUrl", session.fromPicUrl);
                    attribs.Add("toPicUrl", session.toPicUrl);

                    // Uses from_state as it was before the state machine above, so this flag is
                    // true whenever from_state was CanTakeRevenge.
                    bool bIsReplay = bWasRevengeMatch;

                    // A notification is requested for every sent session.
                    bool sendNotification = true;

                    // This JSON string and the two user strings below feed only the log lines; the
                    // SDK call receives the dictionary itself.
                    string attribString = JsonConvert.SerializeObject(attribs);
                    string senderAttribString = session.from_user;
                    if (senderUser.attribs != null)
                    {
                        senderAttribString = JsonConvert.SerializeObject(senderUser.attribs);
                    }
                    string receiverAttribString = session.to_user;
                    if (receiverUser.attribs != null)
                    {
                        receiverAttribString = JsonConvert.SerializeObject(receiverUser.attribs);
                    }

                    // Without a caller tag, the tag becomes "True" or "False" from the replay
                    // flag.
                    if (string.IsNullOrEmpty(tag))
                    {
                        tag = bIsReplay.ToString();
                    }

                    RG_ExternDeclarations.NativeLog("sender := " + senderAttribString, RG_ExternDeclarations.LogType.Normal);
                    RG_ExternDeclarations.NativeLog("oppn := " + receiverAttribString, RG_ExternDeclarations.LogType.Normal);
                    RG_ExternDeclarations.NativeLog("my_score := " + session.from_score, RG_ExternDeclarations.LogType.Normal);
                    RG_ExternDeclarations.NativeLog("oppn_score := " + session.to_score, RG_ExternDeclarations.LogType.Normal);
                    RG_ExternDeclarations.NativeLog("result := " + session.result.ToString(), RG_ExternDeclarations.LogType.Normal);
                    RG_ExternDeclarations.NativeLog("league_id := " + session.leagueId, RG_ExternDeclarations.LogType.Normal);
                    RG_ExternDeclarations.NativeLog("is_reply := " + bIsReplay.ToString(), RG_ExternDeclarations.LogType.Normal);
                    RG_ExternDeclarations.NativeLog("custom_attribs := " + attribString, RG_ExternDeclarations.LogType.Normal);
                    RG_ExternDeclarations.NativeLog("send_notification := " + sendNotification.ToString(), RG_ExternDeclarations.LogType.Normal);

                    // The result is mapped to the SDK enum by name, ignoring case. Enum.Parse
                    // throws if SessionResult has no member of that name.
                    PBSession.NewCompletedSession(senderUser,
						receiverUser,
						session.from_score,
						session.to_score,
						(SessionResult)Enum.Parse(typeof(SessionResult), session.result.ToString(), true),
                        session.leagueId,
                        bIsReplay, attribs, sendNotification, tag);
				}
			}
        }

		/// <summary>
		/// Get Users.
		/// </summary>
		/// <param name="limit">No of users.</param>
        public void GetUsers(int limit = 5, Dictionary<string, string> customQueries = null, string tag = null)
        {
			// The limit and any custom queries go to a random-opponent search sorted by ascending
			// profile scores. Nothing is returned here; results come back through the SDK.
			if(player != null && !string.IsNullOrEmpty(player.userName) && currentPlayerUser != null && InitialCheck(tag))
			{
                currentPlayerUser.FindRandomOpponents(LobbyFilter.PROFILE_SCORES_ASCENDING, 3, 5, limit, false, false, customQueries, tag);
			}
        }

		public void TakeRevenge(RG_Session revenge, string tag = null)
		{
			// The player must be valid, must not be the session's opponent, and InitialCheck must
			// pass with its second argument set to true.
			if(revenge != null && !string.IsNullOrEmpty(revenge.from_user) && !string.IsNullOrEmpty(revenge.to_user) 
				&& isPlayerValid && InitialCheck(tag, true) && !player.userName.Equals(revenge.OppnInfo.userName))
			{
				// The revenge flag and session are stored before the profile request, so they are
				// in place when its result arrives.
				bTakeRevenge = true;
				revengeSession = revenge;
				RG_ExternDeclarations.NativeLog(log_prefix + "revengeSession " + revengeSession.id, RG_ExternDeclarations.LogType.Normal);

				if(string.IsNullOrEmpty(tag))
				{
					// Without a caller tag, the revenge session id is used so the profile reply
					// can be matched to it.
					tag = revengeSession.id;
				}

                GetProfile(revenge.OppnInfo.userName, tag);
			}
		}

        public void SelectOpponent(string oppnName, RG_League league = null, string tag = null)
        {
            if(!string.IsNullOrEmpty(oppnName))
            {
                RG_User oppn = null;
                // Uses an exact, case-sensitive user name match in the latest matchmaking list,
                // and recomputes the found user's display name.
                if(matchMakingUsers != null && matchMakingUsers.Count > 0)
                {
                    foreach(RG_User user in matchMakingUsers)
                    {
                        if(user.userName == oppnName)
                        {
                            oppn = user;
                            oppn.name = GetName(user.userName, user.firstName, user.lastName, user.email);
                            break;
                        }
                    }
                }

                // An unknown name gets a placeholder user with only the user name and empty
                // profile scores, so a session can still be created.
                if(oppn == null)
                {
                    oppn = new RG_User();
                    oppn.userName = string.Empty + oppnName;
                    oppn.name = GetName(oppn.userName, oppn.firstName, oppn.lastName, oppn.email);
                    oppn.profileScores = new RG_ProfileScores();
                    oppn.profileScores.userName = string.Empty + oppnName;
                    oppn.profileScores.name = GetName(oppn.userName, oppn.firstName, oppn.lastName, oppn.email);
                }

                // Passing no revenge session here resets bTakeRevenge to false.
                SelectOpponent(oppn, null, league, null);
            }
        }

		public void SelectOpponent(RG_User oppn, RG_Session revenge = null, RG_League league = null, string tag = null)
		{
			// bTakeRevenge depends only on whether a revenge session was passed, and replaces any
			// value set earlier by TakeRevenge.
			if(revenge != null)
			{
				bTakeRevenge = true;
			}
            else
            {
                bTakeRevenge = false;
            }

            RG_ExternDeclarations.NativeLog(log_prefix + "SelectOpponent " + (oppn != null ? oppn.userName : string.Empty), RG_ExternDeclarations.LogType.Normal);

			if(oppn != null && !string.IsNullOrEmpty(oppn.userName) &&
			   player != null && !string.IsNullOrEmpty(player.userName))
			{
                opponent = oppn;
                CreateSession(opponent, revenge, league); //create the session before giving the callback, so the user can override the attributes on RG_Session sent as a callback before calling RG_AsyncMultiplayer.SendSession
			}

			// Success is judged by currentSession pointing at this opponent. If the check above
			// fails but an earlier session already targets the same user name, the success event
			// still fires with that earlier session.
			if(currentSession != null && oppn != null && currentSession.to_user == oppn.userName)
			{
				if(OnOpponentSelectedSuccessEvent != null)
				{
					OnOpponentSelectedSuccessEvent(currentSession, oppn, tag);
				}
			}
			else
			{
				if(OnOpponentSelectedFailureEvent != null)
				{
					// The failure event is raised with code 0.
					OnOpponentSelectedFailureEvent(0, "Opps Something Went Wrong!", tag);
				}
			}
		}

        [Obsolete("GetRunningLeagues doesn't checks Eligiblity Criteria, please use GetRunningLeagues_RG instead.")]
		public void GetRunningLeagues(string tag = null)
		{
			if(player != null && !string.IsNullOrEmpty(player.userName) &&
                currentPlayerUser != null && InitialCheck(tag))
			{
				// Uses the SDK league fetch; the result arrives through the SDK.
				PBManager.FetchRunningLeagues(currentPlayerUser, tag);
			}
		}

		public void GetFutureLeagues(uint start = 0, uint limit = 5, string tag = null)
		{
			if(player != null && !string.IsNullOrEmpty(player.userName) &&
                currentPlayerUser != null && InitialCheck(tag))
			{
				// start and limit page through future leagues and cannot be negative.
				PBManager.FetchFutureLeagues(currentPlayerUser, start, limit, tag);
			}
		}

        public void GetLeagueInfo(string leagueId, string tag = null)
        {
            if(!string.IsNullOrEmpty(leagueId))
            {
                if(string.IsNullOrEmpty(tag))
                {
                    // Without a caller tag, the league id is used so the reply can be matched.
                    tag = leagueId;
                }

                if(InitialCheck(tag))
                {
                    PBManager.FetchLeagueDetails(leagueId, tag);
                }
            }
        }

        /// <summary>
        /// GetRunningLeagues_RG : http implementation of GetRunningLeagues Method.
        /// </summary>
		public void GetRunningLeagues_RG(string tag = null)
		{
			// Does nothing unless the HTTP league service is switched on in RG_ServerLayer. The
			// game id, device id and version must also be non-empty before a request is sent.
			if(!RG_ServerLayer.IsUsingRunningLeagues_RG)
            {
                return;
            }

			if(player != null && !string.IsNullOrEmpty(player.userName) &&
                currentPlayerUser != null)
			{
				string game_id = RG_ServerLayer.RG_GameID;
                string device_id = RG_ServerLayer.RG_DeviceID;
                string version = RG_ServerLayer.RG_Version;

                if(!string.IsNullOrEmpty(game_id) && !string.IsNullOrEmpty(device_id) &&
                    !string.IsNullOrEmpty(version) && InitialCheck(tag))
                {
                    // The tag is kept in a field because the coroutine reads it when the reply
                    // arrives. A second request made before the first finishes overwrites it, so
                    // both replies report the newer tag.
                    rg_running_league_tag = !string.IsNullOrEmpty(tag) ? tag : "rg_running_league";

                    Hashtable hash = new Hashtable();
                    hash.Add("gameId", game_id);
                    hash.Add("uniqueId", device_id);
                    hash.Add("version", version);
                    hash.Add("appId", RG_ServerLayer.AppId);

                    // Leagues the player already joined are sent only when there are any.
                    if(player.existingLeagues != null && player.existingLeagues.Count > 0)
                        hash.Add("existingLeagues", player.existingLeagues);
                    
                    // The whole profile-scores object goes out as the eligibility criteria and is
                    // serialized by Json.NET along with the other entries.
                    hash.Add("criteria", player.profileScores);

                    string url = RG_ServerLayer.RunningLeaguesUrl_RG;
                    string data = JsonConvert.SerializeObject(hash);

                    RG_ExternDeclarations.NativeLog(log_prefix + "data := " + data, RG_ExternDeclarations.LogType.Normal);

                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    dict.Add("Content-Type", "application/json");

                    Debug.Log("GetRunningLeagues_RG : URL = " + url);
                    // Supplying post data makes WWW send a POST with the JSON body and
                    // content-type header.
                    WWW wwwRequest = new WWW(url, System.Text.Encoding.UTF8.GetBytes(data), dict);
                    StartCoroutine(WWWLoadLeagueData(wwwRequest, RG_LeagueStatus.Started));
                }
			}
		}

        public void GetUpcomingLeagues_RG(int count = -1, string tag = null)
        {
            // A count of zero returns at once, while the default of -1 is sent as is. Unlike the
            // running-league request, this body carries no appId or existing leagues.
            if(count == 0)
            {
                return;
            }

            if(!RG_ServerLayer.IsUsingRunningLeagues_RG)
            {
                return;
            }

            if(player != null && !string.IsNullOrEmpty(player.userName) &&
               currentPlayerUser != null)
            {
                string game_id = RG_ServerLayer.RG_GameID;
                string device_id = RG_ServerLayer.RG_DeviceID;
                string version = RG_ServerLayer.RG_Version;

                if(!string.IsNullOrEmpty(game_id) && !string.IsNullOrEmpty(device_id) &&
                   !string.IsNullOrEmpty(version) && InitialCheck(tag))
                {
                    // Like the running-league tag, this field is overwritten by any later request
                    // before the reply is read.
                    rg_upcoming_league_tag = !string.IsNullOrEmpty(tag) ? tag : "rg_upcoming_league";

                    Hashtable hash = new Hashtable();
                    hash.Add("gameId", game_id);
                    hash.Add("uniqueId", device_id);
                    hash.Add("version", version);
                    hash.Add("count", count);
                    hash.Add("criteria", player.profileScores);

                    string url = RG_ServerLayer.UpcomingLeaguesUrl_RG;
                    string data = JsonConvert.SerializeObject(hash);

                    RG_ExternDeclarations.NativeLog(log_prefix + "data := " + data, RG_ExternDeclarations.LogType.Normal);

                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    dict.Add("Content-Type", "application/json");

                    Debug.Log("GetUpcomingLeagues_RG : URL = " + url);
                    WWW wwwRequest = new WWW(url, System.Text.Encoding.UTF8.GetBytes(data), dict);
                    StartCoroutine(WWWLoadLeagueData(wwwRequest, RG_LeagueStatus.UpComing));
                }
            }
        }

        IEnumerator WWWLoadLeagueData(WWW wwwRequest, RG_LeagueStatus league_status)
        {
            // Yielding the WWW object pauses the coroutine until the request completes.
            yield return wwwRequest;
            RG_ExternDeclarations.NativeLog(log_prefix + "WWWLoadLeagueData " + wwwRequest.text, RG_ExternDeclarations.LogType.Normal);

            string output = string.Empty;
            // Both branches go to the same parser; on error the error text is passed in, which the
            // catch or the null check there turns into a failure event.
            if(string.IsNullOrEmpty(wwwRequest.error))
            {
                output = wwwRequest.text;
                RG_ExternDeclarations.NativeLog(log_prefix + " " + league_status.ToString() + " Leagues output := " + output, RG_ExternDeclarations.LogType.Normal);

                // Started replies use the running-league tag field and all others use the
                // upcoming-league tag field.
                _parse_league_data(output, (league_status == RG_LeagueStatus.Started ? rg_running_league_tag : rg_upcoming_league_tag), league_status);
            }
            else
            {
                RG_ExternDeclarations.NativeLog(log_prefix + " " + league_status.ToString() + " Leagues Failure := " + wwwRequest.error, RG_ExternDeclarations.LogType.Error);
                output = wwwRequest.error;

                _parse_league_data(output, (league_status == RG_LeagueStatus.Started ? rg_running_league_tag : rg_upcoming_league_tag), league_status);
            }
        }

        void _parse_league_data(string json_output, string tag, RG_LeagueStatus league_status)
        {
            Dictionary<string, System.Object> response_dict = null;

            try
            {
                // The reply must be a JSON object. Text that fails to parse, or a top-level array,
                // ends in the catch or the null check below.
                response_dict = (Dictionary<string,System.Object>)Json.Deserialize(json_output);
            }
            catch (Exception e)
            {
                RG_ExternDeclarations.NativeLog(league_status.ToString() + " Leagues _parse_league_data " + e.ToString(), RG_ExternDeclarations.LogType.Normal);

                // Each failure is reported twice: first through OnFaliure, then through the
                // running or future failure event chosen by league_status.
                PBException exception_ = new PBException(-20, "Invalid JSON in output" + json_output, "E_SERVER_ERROR");
                OnFaliure(exception_, exception_.err_code, exception_.err_str, tag);

                if(league_status == RG_LeagueStatus.Started)
                {
                    OnRunningLeaguesRequestFailedEvent(exception_, tag);
                }
                else if(league_status == RG_LeagueStatus.UpComing)
                {
                    OnFutureLeaguesRequestFailed(exception_, tag);
                }
                return; 
            }

            if(response_dict == null)
            {
                PBException exception_ = new PBException(-20, "Invalid JSON in output" + json_output, "E_SERVER_ERROR");
                OnFaliure(exception_, exception_.err_code, exception_.err_str, tag);

                if(league_status == RG_LeagueStatus.Started)
                {
                    OnRunningLeaguesRequestFailedEvent(exception_, tag);
                }
                else if(league_status == RG_LeagueStatus.UpComing)
                {
                    OnFutureLeaguesRequestFailed(exception_, tag);
                }
                return;
            }

            // From here on the reply must have a string "status"; a missing key or another type
            // throws, and it is not caught here.
            string status_str = (string)response_dict["status"];
            List<RG_League> result_leagues = null;

            if(status_str == "ok")
            {
                // MiniJSON gives integers as long, hence the cast. An "ok" reply with a count of
                // zero raises no success event and calls neither OnSuccess nor
                // CheckForLeagueRewards.
                long count = (long)response_dict["count"];
                result_leagues = new List<RG_League>();

                if(count > 0)
                {
                    List<System.Object> leagues = (List<System.Object>)response_dict["leagues"];
                    // The player's league collection is created on first use, and every later
                    // reply adds to it.
                    if(player.leagues == null)
                    {
                        player.leagues = new RG_Leagues();
                    }

                    foreach(System.Object obj in leagues)
                    {
                        PBLeague new_league = new PBLeague();

                        // Each entry must be a JSON object; it is loaded into an SDK league before
                        // being added.
                        IDictionary<string, object> league_json = (IDictionary<string, System.Object>)obj;
                        new_league.Update(league_json);

                        string type_id_string = string.Empty;
                        // type_id is optional and defaults to an empty string.
                        if(league_json.ContainsKey("type_id"))
                        {
                            type_id_string = (string)league_json["type_id"];
                        }

                        // A negative index skips the entry. result_leagues holds only the leagues
                        // accepted from this reply, while player.leagues keeps all of them.
                        int idx = player.leagues.AddLeague(new_league, league_status);
                        if(idx >= 0)
                        {
                            result_leagues.Add(player.leagues.leagueList[idx]);

                            RG_League rg_result_league = player.leagues.leagueList[idx];
                            // Every league accepted from this endpoint is marked eligible.
                            rg_result_league.bIsEligible = true;
                            rg_result_league.type_id = string.Empty+type_id_string;
                        }
                    }

                    // OnSuccess gets the whole collection, while the events below get both the
                    // collection and this reply's leagues.
                    OnSuccess(player.leagues, tag);

                    if(league_status == RG_LeagueStatus.Started)
                    {
                        if(OnGetRunningLeaguesSuccessEvent != null)
                        {
                            OnGetRunningLeaguesSuccessEvent(player.leagues, result_leagues, tag);
                        }
                        // Rewards are checked only after running leagues load, not upcoming ones.
                        CheckForLeagueRewards();
                    }
                    else if(league_status == RG_LeagueStatus.UpComing)
                    {
                        if(OnGetFutureLeaguesSuccessEvent != null)
                        {
                            OnGetFutureLeaguesSuccessEvent(player.leagues, result_leagues, tag);
                        }   
                    }
                }
            }
            else if(status_str == "error")
            {
                // An error reply must hold an "error" object with a numeric code and string
                // message and code_str.
                Dictionary<string, System.Object> error_dict = (Dictionary<string, System.Object>)response_dict["error"];

                int code = (int)((long)error_dict["code"]);
                string message = string.Empty + (string)error_dict["message"];
                string code_str = string.Empty + (string)error_dict["code_str"];

                PBException exception_ = new PBException(code, code_str, message);
                OnFaliure(exception_, exception_.err_code, exception_.err_str, tag);

                if(league_status == RG_LeagueStatus.Started)
                {
                    OnRunningLeaguesRequestFailedEvent(exception_, tag);
                }
                else if(league_status == RG_LeagueStatus.UpComing)
                {
                    OnFutureLeaguesRequestFailed(exception_, tag);
                }
            }
            else
            {
                // Any other status value is treated as a server error and the raw reply is kept in
                // the message.
                PBException exception_ = new PBException(-20, "Server error: " + json_output, "E_SERVER_ERROR");
                OnFaliure(exception_, exception_.err_code, exception_.err_str, tag);

                if(league_status == RG_LeagueStatus.Started)
                {
                    OnRunningLeaguesRequestFailedEvent(exception_, tag);
                }
                else if(league_status == RG_LeagueStatus.UpComing)
                {
                    OnFutureLeaguesRequestFailed(exception_, tag);
                }
            }
        }

        #region League Methods

        public void SelectLeagues(List<RG_League> leagues, RG_League currLeague)
        {
            // An empty or null list does nothing, and currLeague is then ignored too. A null
            // currLeague keeps the existing current league.
            if(leagues != null && leagues.Count > 0)
            {
                if(currLeague != null)
                {
                    currentLeague = currLeague;
                }

                if(player != null && !string.IsNullOrEmpty(player.userName))
                {
                    player.AddExistingLeagues(leagues);
                }
            }
        }

        public void SelectLeague(RG_League league)
        {
            // The current league is set only when the player is valid, together with recording it
            // as an existing league.
            if(league != null && player != null && !string.IsNullOrEmpty(player.userName))
            {
                currentLeague = league;
                player.AddExistingLeague(league);
            }
        }

        public void SetLeaguesOver(List<string> leagueIds)
        {
            // Finished leagues are removed from the player's existing leagues by id. The overloads
            // below do the same for one id, a list of league objects, or one league.
            if(leagueIds != null && leagueIds.Count > 0 
                && player != null && !string.IsNullOrEmpty(player.userName))
            {
                player.RemoveExistingLeagues(leagueIds);
            }
        }

        public void SetLeagueOver(string leagueId)
        {
            if(!string.IsNullOrEmpty(leagueId) 
                && player != null && !string.IsNullOrEmpty(player.userName))
            {
                player.RemoveExistingLeague(leagueId);
            }
        }

        public void SetLeaguesOver(List<RG_League> leagues)
        {
            if(leagues != null && leagues.Count > 0 
                && player != null && !string.IsNullOrEmpty(player.userName))
            {
                player.RemoveExistingLeagues(leagues);
            }
        }

        public void SetLeagueOver(RG_League league)
        {
            if(league != null 
               && player != null && !string.IsNullOrEmpty(player.userName))
            {
                player.RemoveExistingLeague(league);
            }
        }

        #endregion

        public void StartPollingNotifications(int pollInterval = 120, string tag = null)
        {
            if(player != null && !string.IsNullOrEmpty(player.userName) 
                && currentPlayerUser != null)
            {
                // A non-positive interval keeps the SDK's existing poll interval.
                if(pollInterval > 0)
                {
                    PBManager.instance.notification_poll_interval = pollInterval;
                }

                // This flag must be set before PollNotificationsOnce will do anything. Unlike the
                // one-shot poll, starting the loop does not call InitialCheck.
                bPollNotificationsActive = true;
                PBManager.StartNotificationLoop(currentPlayerUser, false, tag);
            }
        }

        public void PollNotificationsOnce(string tag = null)
        {
            // Returns if a one-shot poll is already running or the loop was never started. This
            // method sets bPollInProgress but never clears it; StopPollingNotifications does.
            if(bPollInProgress || !bPollNotificationsActive)
            {
                return;
            }

            if(player != null && !string.IsNullOrEmpty(player.userName) 
                && currentPlayerUser != null && InitialCheck(tag))
            {
                bPollInProgress = true;
                PBManager.StartNotificationLoop(currentPlayerUser, true, tag);
            }
        }

        public void StopPollingNotifications()
        {
            if(player != null && !string.IsNullOrEmpty(player.userName) &&
               currentPlayerUser != null)
            {
                // Both flags are cleared before the SDK loop stops, which also unblocks
                // PollNotificationsOnce.
                bPollInProgress = false;
                bPollNotificationsActive = false;
                PBManager.StopNotificationLoop();
            }
        }

        public void GetFriendList(RG_Friend_Status status, int start_index = 0, int limit = 10, string tag = null)
        {
            if(player != null && !string.IsNullOrEmpty(player.userName) &&
               currentPlayerUser != null)
            {
                SocialFilterMode filter_mode = SocialFilterMode.FRIENDS;
                // All maps to FRIENDS, Playing to PLAYING_FRIENDS and NonPlaying to
                // INACTIVE_FRIENDS; any other status keeps the FRIENDS default.
                if(status == RG_Friend_Status.All)
                {
                    filter_mode = SocialFilterMode.FRIENDS;
                }
                else if(status == RG_Friend_Status.Playing)
                {
                    filter_mode = SocialFilterMode.PLAYING_FRIENDS;
                }
                else if(status == RG_Friend_Status.NonPlaying)
                {
                    filter_mode = SocialFilterMode.INACTIVE_FRIENDS;
                }

                // If InitialCheck fails, the friends auto-update loop is stopped instead of
                // fetching.
                if(InitialCheck(tag))
                {
                    currentPlayerUser.FetchFriends(filter_mode, start_index, limit, tag);
                }
                else
                {
                    //stop the auto update loop if already running
                    if(player.friends != null && player.friends.IsAutoUpdating)
                    {
                        player.friends.StopAutoUpdate();
                    }
                }
            }
        }

        public void SendFriendRequests(List<RG_User> users, string tag = null)
        {
            if(users != null && users.Count > 0 &&
               player != null && !string.IsNullOrEmpty(player.userName) &&
               currentPlayerUser != null && InitialCheck(tag))
            {
                string ids = string.Empty;
                List<PBUser> pbusers = new List<PBUser>();
                foreach(RG_User user in users)
                {
                    // The player is skipped, and each other name is added to the default tag with
                    // a trailing semicolon. For example, users "b" and "c" give the tag "b;c;". If
                    // only the player was listed, an empty list is still sent.
                    if(user.userName != player.userName)
                    {
                        pbusers.Add(new PBUser(RG_Login_Type.UserName.ToString().ToLower(), user.userName));
                        ids = ids + user.userName + ";";
                    }
                }

                if(string.IsNullOrEmpty(tag))
                {
                    tag = ids;
                }

                currentPlayerUser.SendFriendRequests(pbusers, tag);
            }
        }

        public void GetPendingFriendRequests(string tag = null)
        {
            if(player != null && !string.IsNullOrEmpty(player.userName) &&
               currentPlayerUser != null && InitialCheck(tag))
            {
                currentPlayerUser.ListFriendRequests(tag);
            }
        }

        public void ReplyFriendRequest(RG_FriendRequest request, bool bAccept, string tag = null)
        {
            if(request != null && player != null &&
               !string.IsNullOrEmpty(player.userName) && !player.userName.Equals(request.userName) &&
               currentPlayerUser != null && InitialCheck(tag))
            {
                PBFriendRequest pr = RG_FriendRequest.Create(request).Value;
                // The SDK request needs a request id and a sender; the reply is sent only when
                // both exist.
                if(!string.IsNullOrEmpty(pr.req_id) && pr.sender != null)
                {
                    if(string.IsNullOrEmpty(tag))
                    {
                        tag = pr.req_id;
                    }

                    currentPlayerUser.FriendRequestReply(pr, bAccept, tag);

                    // The local request is marked as replied as soon as the reply is sent, without
                    // waiting for the server.
                    request.bAccepted = bAccept;
                    request.bReplied = true;   
                }
            }
        }

        public void SendGiftRequests(RG_GiftData giftData, long requestExpirySec = 86400, string tag = null)
        {
            // Gifting must be enabled and the gift must carry custom data. The default expiry of
            // 86400 seconds is one day.
            if(RG_ServerLayer.IsGiftingEnabled && giftData != null && giftData.customData != null && giftData.customData.Count > 0 &&
               player != null && !string.IsNullOrEmpty(player.userName) &&
               currentPlayerUser != null && InitialCheck(tag))
            {
                PBGiftItem item = RG_GiftData.Create(giftData);
                // The converted gift must still have attributes; it is sent as a one-item list.
                if(item != null && item.attribs != null && item.attribs.Count > 0)
                {
                    List<PBGiftItem> items = new List<PBGiftItem>();
                    items.Add(item);

                    currentPlayerUser.SendGiftRequest(items, requestExpirySec, tag);
                    items.Clear();
                    items = null;
                }
            }
        }

        public void ReplyGiftRequest(RG_GiftRequest request, bool bAccept, string tag = null)
        {
            if(RG_ServerLayer.IsGiftingEnabled && request != null && 
               player != null && !string.IsNullOrEmpty(player.userName) &&
               !player.userName.Equals(request.userName) &&
               currentPlayerUser != null && InitialCheck(tag))
            {
                PBGiftRequest pb_request = RG_GiftRequest.Create(request);
                // The converted request needs at least one item, whose first entry must have
                // attributes, plus a request id and a sender. All items are then answered
                // together.
                if(pb_request != null && pb_request.items != null && pb_request.items.Count > 0 && pb_request.items[0].attribs != null && pb_request.items[0].attribs.Count > 0 &&
                   !string.IsNullOrEmpty(pb_request.request_id) && pb_request.sender != null)
                {
                    if(string.IsNullOrEmpty(tag))
                    {
                        // Without a caller tag, the request id is used so the reply can be
                        // matched.
                        tag = pb_request.request_id;
                    }

                    currentPlayerUser.GiftRequestReply(pb_request, pb_request.items, bAccept, tag);
                }
            }
        }

        public void GetPendingGiftRequests(int startIndex = 0, int limit = 20, string tag = null)
        {
            if(RG_ServerLayer.IsGiftingEnabled && player != null && 
               !string.IsNullOrEmpty(player.userName))
            {
                // A negative start index or a non-positive limit returns at once; results are
                // asked for in descending order.
                if(startIndex < 0 || limit <= 0)
                {
                    return;
                }

                if(currentPlayerUser != null && InitialCheck(tag))
                {
                    currentPlayerUser.ListGiftRequests(startIndex, limit, SortOrder.DESCENDING, tag);
                }
            }
        }

		/// <summary>
		/// Get stored user saved data.
		/// </summary>
		/// <param name="keys">List of keys, default to null = "all".</param>
		/// <param name="tag">Tag.</param>
		public void GetUserSavedData(List<string> keys = null, string tag = null)
		{
			// Delegates to the overload with the stored userName, and only when the server layer
			// is enabled.
			if(RG_ServerLayer.IsEnabled)
			{
				GetUserSavedData(userName, keys, tag);
			}
		}

        #endregion
    }
}
