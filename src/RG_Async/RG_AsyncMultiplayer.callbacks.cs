/*
 * Turns replies to Playblazer requests into this class's RG_ types and public events. Each method
 * takes either the reply data or a PBException, plus the request's tag string. Most success
 * handlers work in the same order. First they merge the data into collections held on the shared
 * player object, such as friends, requests, sessions and leagues. Then they call OnSuccess with
 * the raw reply. Last, if isPlayerValid holds, they raise an event that carries both the full
 * collection and the items added by this reply. Failure handlers log the error, call OnFaliure,
 * then raise the matching failure event. Some tags also carry extra fields: reward checks split on
 * ';', and gift pooling carries a page size before "|||".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;

using UnityEngine;

using Playblazer;
using Facebook.Unity;
namespace RG_Async
{
    /// <summary>
    /// RG async multiplayer.
    /// Class to manage all async game's interactions. Play Games, fetch notifications etc.
    /// </summary>
    public partial class RG_AsyncMultiplayer : MonoBehaviour
    {
        /// <summary>
        /// Handles a failed request for the player's own leaderboard entry. After the generic
        /// failure steps, a tag containing rewardsTag is split on ';'. Field 1 is a league id that
        /// can be marked over, and field 2 is an entry to drop from checkingLeagues. For example,
        /// with a tag shaped "&lt;rewards&gt;;L1;C1" and err_code -11002, league L1 is marked over
        /// and C1 is removed from checkingLeagues.
        /// </summary>
        private void OnUserLBEntryFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnUserLBEntryFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            // Generic failure handling runs first. The failure event and the tag handling below
            // run afterwards, whether or not anyone listens to the event.
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetMyGameScoreFailureEvent != null)
            {
                OnGetMyGameScoreFailureEvent (exception.err_code, exception.err_str, tag);
            }
            if (!String.IsNullOrEmpty(tag) && tag.Contains(RG_AsyncMultiplayer.rewardsTag))
            {
                string[] splits = tag.Split(';');
                // Only err_code -11002 marks a league over, and only when the tag has a second
                // field. Any other code leaves league state alone, though field 2 is still cleaned
                // up below.
                if (exception.err_code == -11002 && splits != null && splits.Length > 1)
                {
                    RG_AsyncMultiplayer.Instance.SetLeagueOver(splits[1]);
                }

                // The third field is removed only when it is present and non-empty and
                // checkingLeagues has entries. A two-field tag leaves checkingLeagues unchanged.
                if (splits != null && splits.Length > 2 && !String.IsNullOrEmpty(splits[2]) && (checkingLeagues != null && checkingLeagues.Count > 0))
                {
                    if (checkingLeagues.Contains(splits[2]))
                    {
                        checkingLeagues.Remove(splits[2]);
                    }
                    if (checkingLeagues.Count == 0)
                    {
                        checkingLeagues.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new RG_GameScores from a nearby-leaderboard reply. The id comes from top, or
        /// from near_by if top has none. totalEntries comes only from top. The own entry is filled
        /// through PopulateYou. The global and nearBy lists are set only when the matching board
        /// has entries.
        /// </summary>
        private void OnUserLBNearbyEntriesRetrieved(LBEntry own, PBLeaderboard near_by, PBLeaderboard top, string tag)
        {
            // The top entries are only logged here; they are copied into gameScores further down.
            if (top != null && top.entries != null)
            {
                foreach (LBEntry entry in top.entries)
                {
                    RG_ExternDeclarations.NativeLog(log_prefix + "\tUSER LB - Top entry score: " + entry.score, RG_ExternDeclarations.LogType.Normal);
                }
            }
            // gameScores is rebuilt for every reply, so a reply without own holds no own entry
            // from an earlier reply or board.
            if (gameScores != null)
            {
                gameScores = null;
            }
            gameScores = new RG_GameScores();
            if (top != null && !String.IsNullOrEmpty(top.lb_id))
            {
                gameScores.id = String.Empty + top.lb_id;
            }
            if (top != null)
            {
                gameScores.totalEntries = top.total_entries;
            }
            // near_by's id is used only when top gave none, so when both boards carry an id, top's
            // wins.
            if (String.IsNullOrEmpty(gameScores.id))
            {
                if (near_by != null && !String.IsNullOrEmpty(near_by.lb_id))
                {
                    gameScores.id = String.Empty + near_by.lb_id;
                }
            }
            // PopulateYou is called even when own is null. It gets totalEntries from top, or the
            // value RG_GameScores was built with when top was null.
            gameScores.PopulateYou(own, gameScores.totalEntries);
            if (top != null)
            {
                if (top.entries != null && top.entries.Count > 0)
                {
                    // The list is replaced, not appended to, so global holds only this reply's top
                    // entries.
                    gameScores.global = new List<RG_GameScore>();
                    gameScores.Populate(ref gameScores.global, top);
                }
            }
            if (gameScores != null && near_by != null)
            {
                // When near_by is null or empty, nearBy keeps the value RG_GameScores was built
                // with.
                if (near_by.entries != null && near_by.entries.Count > 0)
                {
                    gameScores.nearBy = new List<RG_GameScore>();
                    gameScores.Populate(ref gameScores.nearBy, near_by);
                }
            }
            
            // OnSuccess receives the raw top board, not gameScores. Listeners get the built
            // gameScores, and only while isPlayerValid holds.
            OnSuccess(top, tag, false);
            if (isPlayerValid)
            {
                if (OnGetNearByGameScoresSuccessEvent != null)
                {
                    OnGetNearByGameScoresSuccessEvent(gameScores, tag);
                }
            }
        }

        private void OnUserLBNearbyEntriesFailed(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnUserLBNearbyEntriesFailed " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            // The nearby-scores failure event is raised even when no valid player exists; only
            // success events are gated.
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetNearByGameScoresFailureEvent != null)
            {
                OnGetNearByGameScoresFailureEvent (exception.err_code, exception.err_str, tag);
            }
        }

        /// <summary>
        /// Completes a token update. The reply does not say which provider it was for, so
        /// accessTokenType decides both the picture source passed to LoadPicture and which provider
        /// event fires. A token type other than Facebook or Google raises no provider event, though
        /// the picture is still loaded.
        /// </summary>
        private void OnTokenUpdateSuccessEvent(string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnTokenUpdateSuccessEvent  tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnSuccess(null, tag, false);
            if (isPlayerValid)
            {
                player.LoadPicture(accessTokenType);
                if (accessTokenType == RG_Login_Type.Facebook)
                {
                    if (OnSetFacebookTokenSuccessEvent != null)
                    {
                        OnSetFacebookTokenSuccessEvent(tag);
                    }
                }
                else if (accessTokenType == RG_Login_Type.Google)
                {
                    if (OnSetGooglePlusTokenSuccessEvent != null)
                    {
                        OnSetGooglePlusTokenSuccessEvent(tag);
                    }
                }
            }
            // The reset runs even when isPlayerValid is false. A later reply that comes without
            // accessTokenType being set again therefore raises neither provider event.
            accessTokenType = RG_Login_Type.None;
        }

        /// <summary>
        /// Chooses the failure event from accessTokenType in the same way as the success path; when
        /// it is None, only OnFaliure runs.
        /// </summary>
        private void OnTokenUpdateFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnTokenUpdateFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (accessTokenType == RG_Login_Type.Facebook)
            {
                if (OnSetFacebookTokenFailureEvent != null)
                {
                    OnSetFacebookTokenFailureEvent (exception.err_code, exception.err_str, tag);
                }
            }
            else if (accessTokenType == RG_Login_Type.Google)
            {
                if (OnSetGooglePlusTokenFailureEvent != null)
                {
                    OnSetGooglePlusTokenFailureEvent (exception.err_code, exception.err_str, tag);
                }
            }
        }

        /// <summary>
        /// Merges one friend-list page into player.friends and drives auto-update paging. An empty
        /// page, or a page shorter than AutoLimit, stops auto-update; a full page leads to
        /// UpdateFriendList asking for more. For example, with AutoLimit 50, a page of 50 keeps
        /// updating and triggers another request, while a page of 20 stops it.
        /// </summary>
        private void OnFriendListRetrievedEvent(List<PBFriend> friends, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnFriendListRetrievedEvent  tag " + tag, RG_ExternDeclarations.LogType.Normal);
            if (isPlayerValid)
            {
                if (friends != null && friends.Count > 0)
                {
                    // player.friends is created only when a page actually holds friends, and it is
                    // tagged with the player's user name.
                    if (player.friends == null)
                    {
                        player.friends = new RG_Friends();
                        player.friends.userName = String.Empty + player.userName;
                    }
                    if (player.friends != null)
                    {
                        foreach (PBFriend fr in friends)
                        {
                            // Every friend in the page goes through AddFriend, so how a friend
                            // already present is handled is decided inside AddFriend.
                            player.friends.AddFriend(fr);
                        }
                    }
                    if (player.friends != null && player.friends.IsAutoUpdating && friends.Count < player.friends.AutoLimit)
                    {
                        player.friends.StopAutoUpdate();
                    }
                }
                else if (player.friends != null && player.friends.IsAutoUpdating)	//We should stop fetching friend list now
                {
                    player.friends.StopAutoUpdate();
                }
            }
            // OnSuccess gets the raw PBFriend list, which may be null. Listeners get the merged
            // RG_Friends instead.
            OnSuccess(friends, tag, false);
            if (isPlayerValid)
            {
                if (OnGetFriendListSuccessEvent != null)
                {
                    OnGetFriendListSuccessEvent(player.friends, tag);
                }
                
                // The next-page request is made only after listeners have seen this page, and only
                // while auto-update is still on after the checks above.
                if (player.friends != null && player.friends.IsAutoUpdating)
                {
                    player.friends.UpdateFriendList(RG_Friend_Status.None);
                }
            }
        }

        /// <summary>
        /// Besides the failure event, an error stops auto-update, so the success path will not
        /// request another page.
        /// </summary>
        private void OnFriendListRetrievalFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnFriendListRetrievalFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetFriendListFailureEvent != null)
            {
                OnGetFriendListFailureEvent (exception.err_code, exception.err_str, tag);
            }
            if (isPlayerValid)
            {
                if (player.friends != null && player.friends.IsAutoUpdating)
                {
                    player.friends.StopAutoUpdate();
                }
            }
        }

        /// <summary>
        /// The long count from the reply is passed unchanged to OnSuccess and, when the player is
        /// valid, to listeners.
        /// </summary>
        private void OnFriendRequestSentEvent(long requests, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnFriendRequestSentEvent " + requests + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnSuccess(requests, tag, false);
            if (isPlayerValid)
            {
                if (OnSendFriendRequestsSuccessEvent != null)
                {
                    OnSendFriendRequestsSuccessEvent(requests, tag);
                }
            }
        }

        private void OnFriendRequestSendFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnFriendRequestSendFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnSendFriendRequestsFailureEvent != null)
            {
                OnSendFriendRequestsFailureEvent (exception.err_code, exception.err_str, tag);
            }
        }

        /// <summary>
        /// Converts pending friend requests into player.friendRequests, skipping any request whose
        /// sender username is the player's own. freqs collects only requests from this reply that
        /// AddFriendRequest stored; player.friendRequests keeps everything stored so far. freqs
        /// stays null when there is no valid player, the reply is empty, or every request came from
        /// the player.
        /// </summary>
        private void OnFriendRequestsRetrievedEvent(List<PBFriendRequest> requests, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnFriendRequestsRetrievedEvent " + (requests != null ? requests.Count : 0) + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            List<RG_FriendRequest> freqs = null;
            if (isPlayerValid)
            {
                if (requests != null && requests.Count > 0)
                {
                    // Unlike the gift path, the collection is created only when the reply holds
                    // requests. When it never was, listeners can receive a null collection.
                    if (player.friendRequests == null)
                    {
                        player.friendRequests = new RG_FriendRequests();
                        player.friendRequests.userName = String.Empty + player.userName;
                    }
                    if (player.friendRequests != null)
                    {
                        foreach (PBFriendRequest freq in requests)
                        {
                            // A request whose sender username equals the player's own is left out
                            // of both the collection and freqs.
                            if (freq.sender.attribs["username"] != player.userName)
                            {
                                if (freqs == null)
                                {
                                    freqs = new List<RG_FriendRequest>();
                                }
                                // Only a non-negative index is looked up in requestList. A
                                // negative result leaves the request out of freqs, though freqs
                                // has already been allocated.
                                int freq_index = player.friendRequests.AddFriendRequest(freq);
                                if (freq_index >= 0)
                                {
                                    freqs.Add(player.friendRequests.requestList[freq_index]);
                                }
                            }
                        }
                    }
                }
            }
            OnSuccess(requests, tag, false);
            if (isPlayerValid)
            {
                if (OnGetPendingFriendRequestsSuccessEvent != null)
                {
                    // Listeners get the full collection and, separately, only this reply's
                    // additions (which may be null).
                    OnGetPendingFriendRequestsSuccessEvent(player.friendRequests, freqs, tag);
                }
            }
        }

        private void OnFriendRequestRetrievalFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnFriendRequestRetrievalFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetPendingFriendRequestsFailureEvent != null)
            {
                OnGetPendingFriendRequestsFailureEvent (exception.err_code, exception.err_str, tag);
            }
        }

        /// <summary>
        /// One successful reply lowers PendingReplies by one before OnSuccess runs. This expects
        /// player.friendRequests to exist whenever isPlayerValid holds; otherwise the decrement
        /// throws.
        /// </summary>
        private void OnFriendRequestRepliedEvent(string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnFriendRequestRepliedEvent  tag " + tag, RG_ExternDeclarations.LogType.Normal);
            if (isPlayerValid)
            {
                player.friendRequests.PendingReplies--;
            }
            OnSuccess(null, tag, false);
            if (isPlayerValid)
            {
                if (OnReplyFriendRequestSuccessEvent != null)
                {
                    OnReplyFriendRequestSuccessEvent(tag);
                }
            }
        }

        private void OnFriendRequestReplyFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnFriendRequestReplyFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnReplyFriendRequestFailureEvent != null)
            {
                OnReplyFriendRequestFailureEvent (exception.err_code, exception.err_str, tag);
            }
        }

        /// <summary>
        /// OnSuccess gets the raw PBGiftRequest. The RG_GiftRequest wrapper is built only for a
        /// valid player and is handed to listeners.
        /// </summary>
        private void OnGiftRequestSentEvent(PBGiftRequest request, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnPBGiftRequestSentEvent " + request + " tag " + tag, RG_ExternDeclarations.LogType.Normal);	//Requested to save a gift request sent
            OnSuccess(request, tag, false);
            if (isPlayerValid)
            {
                RG_GiftRequest gr = RG_GiftRequest.Create(request);
                if (OnSendGiftRequestsSuccessEvent != null)
                {
                    OnSendGiftRequestsSuccessEvent(gr, tag);
                }
            }
        }

        private void OnGiftRequestSendFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnGiftRequestSendFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnSendGiftRequestsFailureEvent != null)
            {
                OnSendGiftRequestsFailureEvent (exception.err_code, exception.err_str, tag);
            }
        }

        /// <summary>
        /// Stores incoming gift requests and drives gift-request pooling. player.giftRequests is
        /// created even for an empty reply, so a valid player always gives listeners a collection.
        /// When the tag holds "|||", the text before it is the page size asked for. A shorter reply
        /// stops pooling, and a full one asks for the next page. For example, with tag "20|||…", 20
        /// replies call PoolNextRequests, while 7 replies or null call StopPoolingRequests.
        /// </summary>
        private void OnGiftRequestsRetrievedEvent(List<PBGiftRequest> requests, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnGiftRequestsRetrievedEvent " + (requests != null ? requests.Count : 0) + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            List<RG_GiftRequest> greqs = null;
            if (isPlayerValid)
            {
                if (player.giftRequests == null)
                {
                    player.giftRequests = new RG_GiftRequests();
                    player.giftRequests.userName = String.Empty + player.userName;
                }
                if (requests != null && requests.Count > 0)
                {
                    if (player.giftRequests != null)
                    {
                        foreach (PBGiftRequest greq in requests)
                        {
                            // As with friend requests, gifts sent by the player are skipped, and
                            // greqs gathers only this reply's stored requests.
                            if (greq.sender.attribs["username"] != player.userName)
                            {
                                if (greqs == null)
                                {
                                    greqs = new List<RG_GiftRequest>();
                                }
                                int greq_index = player.giftRequests.AddGiftRequest(greq);
                                if (greq_index >= 0)
                                {
                                    greqs.Add(player.giftRequests.requestList[greq_index]);
                                }
                            }
                        }
                    }
                }
                if (!String.IsNullOrEmpty(tag))
                {
                    if (tag.Contains("|||"))
                    {
                        string[] splits = new string[] {"|||"};
                        string[] tagged_values = tag.Split(splits, StringSplitOptions.None);
                        if (tagged_values != null && tagged_values.Length > 0)
                        {
                            if (player.giftRequests.IsAutoPooling)
                            {
                                // Convert.ToInt32 throws a FormatException if the text before
                                // "|||" is not an integer, and the handler then ends before
                                // OnSuccess.
                                int count = Convert.ToInt32(tagged_values[0]);
                                // A null reply counts as short, so pooling stops on it just as on
                                // a partial page.
                                if (requests == null || requests.Count < count)	//pooling over
                                {
                                    player.giftRequests.StopPoolingRequests();
                                }
                                else
                                {
                                    player.giftRequests.PoolNextRequests();
                                }
                            }
                        }
                    }
                }
                
            }
            OnSuccess(requests, tag, false);
            if (isPlayerValid)
            {
                if (OnGetPendingGiftRequestsSuccessEvent != null)
                {
                    OnGetPendingGiftRequestsSuccessEvent(player.giftRequests, greqs, tag);
                }
            }
        }

        /// <summary>
        /// A failed pooled fetch, one whose tag contains "|||", stops pooling so no further page is
        /// asked for. This step reads player.giftRequests without the isPlayerValid check, so it
        /// needs player and its collection to exist whenever such a tag fails.
        /// </summary>
        private void OnGiftRequestRetrievalFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnGiftRequestRetrievalFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            if (!String.IsNullOrEmpty(tag))
            {
                if (tag.Contains("|||"))
                {
                    if (player.giftRequests.IsAutoPooling)
                    {
                        player.giftRequests.StopPoolingRequests();
                    }
                }
            }
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetPendingGiftRequestsFailureEvent != null)
            {
                OnGetPendingGiftRequestsFailureEvent (exception.err_code, exception.err_str, tag);
            }
        }

        /// <summary>
        /// Records a successful reply to a gift request. It lowers PendingReplies, finds the local
        /// RG_GiftRequest that matches the reply through GetGiftRequest, and marks it replied with
        /// the accept flag. If no match is found, gr stays null and listeners receive null.
        /// </summary>
        private void OnGiftRequestRepliedEvent(PBGiftRequest request, bool bAccept, IList<PBGiftItem> gifts, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnGiftRequestRepliedEvent  tag " + tag, RG_ExternDeclarations.LogType.Normal);
    		RG_GiftRequest gr = null;
            if (isPlayerValid)
            {
                player.giftRequests.PendingReplies--;
    			gr = player.giftRequests.GetGiftRequest(request);
                if (gr != null)
                {
                    gr.bAccepted = bAccept;
					gr.bReplied = true;
                }
            }
            OnSuccess(null, tag, false);
            if (isPlayerValid)
            {
                if (OnReplyGiftRequestSuccessEvent != null)
                {
                    OnReplyGiftRequestSuccessEvent(gr, tag);
                }
            }
        }

        private void OnGiftRequestReplyFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnGiftRequestReplyFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnReplyGiftRequestFailureEvent != null)
            {
                OnReplyGiftRequestFailureEvent (exception.err_code, exception.err_str, tag);
            }
        }

        /// <summary>
        /// Loads history records as sessions, but only when the history belongs to the logged-in
        /// player, checked by matching usernames. Each record is added with AddSession(rec, -1); a
        /// newly sent session uses 0 instead. The opponent picture for each added session starts
        /// loading straight away. After the whole batch, CheckForRevengeTaken runs once.
        /// </summary>
        private void OnHistoryRetrievedEvent(PBUser user, List<PBHistoryRecord> records, long next, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnHistoryRetrievedEvent  tag " + tag, RG_ExternDeclarations.LogType.Normal);
			List<int> db_ids = null;
            if (isPlayerValid)
            {
                // History for any other user is not stored; OnSuccess and the event below still
                // run.
                if (player.userName == user.attribs["username"])
                {
                    if (player.sessions == null)
                    {
                        player.sessions = new RG_Sessions();
                    }
                    if (records != null && records.Count > 0)
                    {
                        foreach (PBHistoryRecord rec in records)
                        {
                            if (player.sessions != null)
                            {
								if (db_ids == null)
									db_ids = new List<int>();
								// The returned index is used directly to read the stored session
								// back from sessionList.
								int db_id = player.sessions.AddSession(rec, -1);
								db_ids.Add(db_id);
                                RG_Session rs = player.sessions.sessionList[db_id];
                                rs.LoadOppnPicture();
                            }
                        }
                        // This runs once after all records are added, so it sees the full batch
                        // rather than one record at a time.
                        player.sessions.CheckForRevengeTaken();
                    }
                }
            }
            OnSuccess(records, tag, false);
            // This is a looser test than isPlayerValid. If sessions were never created, the
            // event carries no sessions.
            if (player != null && !String.IsNullOrEmpty(player.userName))
            {
                if (OnGetSessionsSuccessEvent != null)
                {
                    OnGetSessionsSuccessEvent(player.sessions, player.sessions != null ? player.sessions.RecentSessions : null, tag);
                }
            }
        }

        private void OnHistoryRequestFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnHistoryRequestFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetSessionsFailureEvent != null)
            {
                OnGetSessionsFailureEvent (exception.err_code, exception.err_str, tag);
            }
        }

        /// <summary>
        /// Stores a session the player has just completed, using AddSession(sess, 0). If the stored
        /// session has RevengeTaken on both sides, the session held in revengeSession gets
        /// RevengeTakenAgainst on both sides. Profile scores are copied from user when present.
        /// Listeners get rs and db_id, which stay null and -1 when sess or user is missing or
        /// belongs to someone else.
        /// </summary>
        private void OnNewCompletedSessionSentEvent(PBSession sess, PBUser user, SessionResult result, bool bIsReply, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnNewCompletedSessionSentEvent  tag " + tag, RG_ExternDeclarations.LogType.Normal);
            RG_Session rs = null;
			int db_id = -1;
            if (isPlayerValid)
            {
                if (sess != null)
                {
                    if (user != null)
                    {
                        if (user.attribs["username"] == player.userName)
                        {
                            if (player.sessions == null)
                            {
                                player.sessions = new RG_Sessions();
                            }
							db_id = player.sessions.AddSession(sess, 0);
							rs = player.sessions.sessionList[db_id];
                            // Both from_state and to_state must be RevengeTaken; a session with
                            // only one side set leaves revengeSession untouched.
                            if (rs.from_state == RG_Session_State.RevengeTaken && rs.to_state == RG_Session_State.RevengeTaken)
                            {
                                if (revengeSession != null)
                                {
                                    revengeSession.from_state = RG_Session_State.RevengeTakenAgainst;
                                    revengeSession.to_state = RG_Session_State.RevengeTakenAgainst;
                                }
                            }

                            if (user.profile_scores != null)
                            {
                                // This expects player.profileScores to be non-null whenever the
                                // reply carries profile_scores.
                                player.profileScores.CopyFrom(user);
                            }
                            rs.LoadOppnPicture();
                        }
                    }
                }
            }
            OnSuccess(sess, tag, false);
            if (isPlayerValid)
            {
                if (OnSendSessionSuccessEvent != null)
                {
                    OnSendSessionSuccessEvent (rs, db_id, tag);
                }
            }
        }

        private void OnNewCompletedSessionFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnNewCompletedSessionFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnSendSessionFailureEvent != null)
            {
                OnSendSessionFailureEvent (exception.err_code, exception.err_str, tag);
            }
        }

        /// <summary>
        /// Replaces the matchmaking candidates. Only a non-empty reply clears opponent and rebuilds
        /// matchMakingUsers. After a null or empty reply, the previous list stays and listeners
        /// receive it again, and that list may be null if none was ever built.
        /// </summary>
        private void OnRandomOppnsFoundEvent(List<PBUser> users, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnRandomOppnsFoundEvent  tag " + tag, RG_ExternDeclarations.LogType.Normal);
            //Cleaning the list
            if (users != null && users.Count > 0)
            {
                if (opponent != null)
                {
                    // opponent is cleared whenever a new candidate list arrives, so it always
                    // refers to a pick from the current list or is null.
                    opponent = null;
                }
                if (matchMakingUsers != null)
                {
                    matchMakingUsers.Clear();
                }
                else
                {
                    matchMakingUsers = new List<RG_User>();
                }
                foreach (PBUser user in users)
                {
                    // Users for which RG_User.Create returns null are left out of the list.
                    RG_User u = RG_User.Create(user);
                    if (u != null)
                    {
                        matchMakingUsers.Add(u);
                    }
                }
            }
            OnSuccess(users, tag, false);
            if (isPlayerValid)
            {
                if (OnGetUsersSuccessEvent != null)
                {
                    OnGetUsersSuccessEvent(matchMakingUsers, tag);
                }
            }
        }

        private void OnRandomOppnSearchFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnRandomOppnSearchFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetUsersFailureEvent != null)
            {
                OnGetUsersFailureEvent (exception.err_code, exception.err_str, tag);
            }
        }

        /// <summary>
        /// Adds running leagues to player.leagues with status Started; rleagues holds only those
        /// stored from this reply. Whenever the player is valid, CheckForLeagueRewards(null, false)
        /// runs after a running-leagues request, after a success here and after a failure in the
        /// handler below.
        /// </summary>
        private void OnRunningLeaguesRetrievedEvent(List<PBLeague> ls, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnRunningLeaguesRetrievedEvent  tag " + tag, RG_ExternDeclarations.LogType.Normal);
            List<RG_League> rleagues = null;
            if (isPlayerValid)
            {
                if (ls != null && ls.Count > 0)
                {
                    if (player.leagues == null)
                    {
                        player.leagues = new RG_Leagues ();
                    }
                    foreach (PBLeague ru in ls)
                    {
                        if (player.leagues != null)
                        {
                            if (rleagues == null)
                            {
                                rleagues = new List<RG_League>();
                            }
                            int ru_index = player.leagues.AddLeague(ru, RG_LeagueStatus.Started);
                            if (ru_index >= 0)
                            {
                                rleagues.Add(player.leagues.leagueList[ru_index]);
                            }
                        }
                    }
                }
            }
            OnSuccess(ls, tag, false);
            if (isPlayerValid)
            {
                if (OnGetRunningLeaguesSuccessEvent != null)
                {
                    OnGetRunningLeaguesSuccessEvent(player.leagues, rleagues, tag);
                }
                // The reward check comes after listeners have been told about the new leagues, so
                // the leagues it sees include this reply.
                CheckForLeagueRewards (null, false);
            }
        }

        private void OnRunningLeaguesRequestFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnRunningLeaguesRequestFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetRunningLeaguesFailureEvent != null)
            {
                OnGetRunningLeaguesFailureEvent (exception.err_code, exception.err_str, tag);
            }
            if (isPlayerValid)
            {
                // The reward check also runs on failure, working with whatever leagues were
                // already stored.
                CheckForLeagueRewards (null, false);
            }
        }

        /// <summary>
        /// Follows the running-leagues handler but stores leagues with status UpComing, and no
        /// reward check runs afterwards.
        /// </summary>
        private void OnFutureLeaguesRetrievedEvent(List<PBLeague> ls, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnFutureLeaguesRetrievedEvent  tag " + tag, RG_ExternDeclarations.LogType.Normal);
            List<RG_League> rleagues = null;
            if (isPlayerValid)
            {
                if (ls != null && ls.Count > 0)
                {
                    if (player.leagues == null)
                    {
                        player.leagues = new RG_Leagues ();
                    }
                    foreach (PBLeague ru in ls)
                    {
                        if (player.leagues != null)
                        {
                            if (rleagues == null)
                            {
                                rleagues = new List<RG_League>();
                            }
                            int ru_index = player.leagues.AddLeague(ru, RG_LeagueStatus.UpComing);
                            if (ru_index >= 0)
                            {
                                rleagues.Add(player.leagues.leagueList[ru_index]);
                            }
                        }
                    }
                }
            }
            OnSuccess(ls, tag, false);
            if (isPlayerValid)
            {
                if (OnGetFutureLeaguesSuccessEvent != null)
                {
                    OnGetFutureLeaguesSuccessEvent(player.leagues, rleagues, tag);
                }
            }
        }

        private void OnFutureLeaguesRequestFailed(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnFutureLeaguesRequestFailed " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetFutureLeaguesFailureEvent != null)
            {
                OnGetFutureLeaguesFailureEvent (exception.err_code, exception.err_str, tag);
            }
        }

        /// <summary>
        /// Handles information for one league. The league is wrapped, its status is updated, and it
        /// is appended to leaguesInfo without any duplicate check, so repeated requests for the
        /// same id add more entries. When the tag contains rewardsTag, a league with status
        /// Completed is passed to CheckForLeagueRewards, and its id is removed from unKnownLeagues.
        /// </summary>
        private void OnLeagueInfoRetrievedEvent(PBLeague l, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnLeagueInfoRetrievedEvent  tag " + tag, RG_ExternDeclarations.LogType.Normal);
            RG_League _l = RG_League.Create(l);
            // Status is worked out before the league is stored or checked, so the Completed test
            // below uses the updated value.
            _l.UpdateStatus ();
            if (leaguesInfo == null)
            {
                leaguesInfo = new List<RG_League> ();
            }            
            leaguesInfo.Add (_l);
            OnSuccess(l, tag, false);
            if (isPlayerValid)
            {
                if (OnGetLeagueInfoSuccessEvent != null)
                {
                    OnGetLeagueInfoSuccessEvent (_l, tag);
                }

                if (_l != null)
                {
                    if (!String.IsNullOrEmpty(tag))
                    {
                        if (tag.Contains(RG_AsyncMultiplayer.rewardsTag))
                        {
                            if (_l.Status == RG_LeagueStatus.Completed)
                            {
                                // The league is wrapped in a one-element list so the list-taking
                                // CheckForLeagueRewards checks only this league, with true as its
                                // second argument.
                                List<RG_League> lTemp = new List<RG_League>();
                                lTemp.Add(_l);
                                CheckForLeagueRewards(lTemp, true);
                                lTemp.Clear();
                                lTemp = null;
                            }

                            // The id is removed whatever the league's status is, so unKnownLeagues
                            // shrinks with every rewards-tagged reply that arrives.
                            if (unKnownLeagues != null && unKnownLeagues.Count > 0)
                            {
                                if (unKnownLeagues.Contains(_l.id))
                                {
                                    unKnownLeagues.Remove(_l.id);
                                }
                                if (unKnownLeagues.Count == 0)
                                {
                                    unKnownLeagues.Clear();
                                }
                            }
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// On a failed league-info request with a rewards tag, field 1 of the ';'-split tag is the
        /// league id. err_code -60001 marks that league over. Whatever the code, the id is removed
        /// from unKnownLeagues, so the tracking list shrinks after a failure just as after a
        /// success.
        /// </summary>
        private void OnLeagueInfoRequestFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnLeagueInfoRequestFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetLeagueInfoFailureEvent != null)
            {
                OnGetLeagueInfoFailureEvent (exception.err_code, exception.err_str, tag);
            }
            if (!String.IsNullOrEmpty(tag))
            {
                if (tag.Contains(RG_AsyncMultiplayer.rewardsTag))
                {
                    string[] splits = tag.Split(';');
                    if (exception.err_code == -60001 && splits != null && splits.Length > 1)
                    {
                        RG_AsyncMultiplayer.Instance.SetLeagueOver(splits[1]);
                    }
                    if (unKnownLeagues != null && unKnownLeagues.Count > 0 && splits != null && splits.Length > 1)
                    {
                        if (unKnownLeagues.Contains(splits[1]))
                        {
                            unKnownLeagues.Remove(splits[1]);
                        }
                        if (unKnownLeagues.Count == 0)
                        {
                            unKnownLeagues.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles another player's saved state, or the player's own. OnSuccess runs first, with
        /// the raw state and no logging. The entries are copied into a dictionary; Dictionary.Add
        /// throws an ArgumentException if one reply repeats a key. If the state belongs to the
        /// logged-in user, it is merged into savedData and listeners receive the whole of
        /// savedData. For example, savedData {a:1,b:2} merged with a reply {b:3,c:4} becomes
        /// {a:1,b:3,c:4}. For another user, listeners get only that reply's entries.
        /// </summary>
        private void OnStateRetrievedEvent(PBUser user, string version, PBAppState state, string tag)
        {
            OnSuccess(state, tag, false);
            RG_User ru = RG_User.Create(user);
            Dictionary<string, object> d = null;
            if (state != null)
            {
                if (state.entries != null && state.entries.Count > 0)
                {
                    d = new Dictionary<string, object>();
                    foreach (PBAppStateEntry entry in state.entries)
                    {
                        d.Add(entry.key, entry.value);
                    }
                }
            }
            if (d != null)
            {
                // The merge needs IsLoginCreated and a username equal to userName; otherwise
                // savedData is left untouched.
                if (IsLoginCreated && user != null)
                {
                    if (user.attribs["username"] == userName)
                    {
                        if (savedData == null)
                        {
                            savedData = new Dictionary<string, object>();
                        }
                        foreach (KeyValuePair<string, object> entry in d)
                        {
                            if (savedData.ContainsKey(entry.Key))
                            {
                                savedData[entry.Key] = entry.Value;
                            }
                            else
                            {
                                savedData.Add(entry.Key, entry.Value);
                            }
                        }
                        // After the merge, the temporary dictionary is emptied and d is pointed at
                        // savedData. Listeners therefore hold the live shared dictionary, not a
                        // copy.
                        d.Clear();
                        d = null;
                        d = savedData;
                    }
                }
            }
            // The event is not gated on isPlayerValid, and d is null when the reply had no
            // entries.
            if (OnGetUserSavedDataSuccessEvent != null)
            {
                OnGetUserSavedDataSuccessEvent(ru, d, tag);
            }
        }

        private void OnStateRetrievalFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnStateRetrievalFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetUserSavedDataFailureEvent != null)
            {
                OnGetUserSavedDataFailureEvent (exception.err_code, exception.err_str, tag);
            }
        }

        /// <summary>
        /// Handles the result of saving state. Entries are merged into savedData in the same way as
        /// on retrieval, when the login and username checks pass. Each entry value is cast to
        /// String, so a value of any other type throws an InvalidCastException.
        /// </summary>
        private void OnStateUpdatedEvent(PBUser user, string version, PBAppState state, string tag)
        {
            OnSuccess(state, tag, false);
            RG_User ru = RG_User.Create(user);
            Dictionary<string, object> d = null;
            if (state != null)
            {
                if (state.entries != null && state.entries.Count > 0)
                {
                    d = new Dictionary<string, object>();
                    foreach (PBAppStateEntry entry in state.entries)
                    {
                        d.Add(entry.key, (String)entry.value);
                    }
                }
            }
            if (d != null)
            {
                if (IsLoginCreated && user != null)
                {
                    if (user.attribs["username"] == userName)
                    {
                        if (savedData == null)
                        {
                            savedData = new Dictionary<string, object>();
                        }
                        foreach (KeyValuePair<string, object> entry in d)
                        {
                            if (savedData.ContainsKey(entry.Key))
                            {
                                savedData[entry.Key] = entry.Value;
                            }
                            else
                            {
                                savedData.Add(entry.Key, entry.Value);
                            }
                        }
                    }
                }
                // Whenever the reply had entries, the temporary dictionary is emptied and the
                // event carries savedData instead of the reply.
                d.Clear();
                d = null;
                d = savedData;
            }
            // As on retrieval, this event is raised without an isPlayerValid check.
            if (OnUpdatePlayerSavedDataSuccessEvent != null)
            {
                OnUpdatePlayerSavedDataSuccessEvent(ru, d, tag);
            }
        }

        private void OnStateUpdateFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnStateUpdateFailedEvent " + exception.Message + " tag " + tag, RG_ExternDeclarations.LogType.Normal);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnUpdatePlayerSavedDataFailureEvent != null)
            {
                OnUpdatePlayerSavedDataFailureEvent (exception.err_code, exception.err_str, tag);
            }
        }
    }
}
