/*
 * Receives the replies of asynchronous Playblazer requests (profile search, profile scores,
 * wallet, device token registration, notifications, leaderboards) and turns them into RG_ objects
 * and updates to the cached player. Each handler follows the same order: log through NativeLog,
 * report the raw result and tag through OnSuccess or OnFaliure, then raise the matching public
 * event if it has subscribers. Most success events are raised only while isPlayerValid holds, but
 * failure events are raised regardless. Tags carry request context: "|||" separates a request tag
 * from a requested username, ';' separates fields in profile-score tags, and rewardsTag marks
 * leaderboard-entry lookups made for league rewards. Shared fields such as testUserLogin,
 * gameScores, gameScore, the per-poll id lists, bUpdateUserName and bPollInProgress link these
 * callbacks to the calls that started the requests.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Playblazer;
using UnityEngine.SceneManagement;
namespace RG_Async
{
    public partial class RG_AsyncMultiplayer : MonoBehaviour
    {
        //RG_COMM COMMON - START

        void OnProfileSearchCompletedEvent(List<PBUser> users, string tag)
        {
            // This handler serves two flows. A plain profile search raises
            // OnSearchProfilesSuccessEvent. When bUpdateUserName is set, the search was for a
            // wanted username, and its results decide whether the profile update goes ahead or
            // fails with USER_EXISTS.
            RG_ExternDeclarations.NativeLog(log_prefix + "OnProfileSearchCompletedEvent tag " + tag);
            if (users != null)
            {
                // testUserLogin is reused between searches. It is cleared if it exists and created
                // if it doesn't, so after a non-null reply it holds only this reply's users. A
                // null reply leaves the list from the earlier search in place.
                if (testUserLogin != null)
                    testUserLogin.Clear();
                if (testUserLogin == null)
                    testUserLogin = new List<RG_Login>();
                if (users.Count > 0)
                {
                    foreach (PBUser user in users)
                    {
                        // Each PBUser is wrapped as an RG_Login and kept in testUserLogin, so
                        // listeners and the username check below work on the wrappers and not on
                        // the raw PBUser list.
                        RG_Login search = RG_Login.Create(user);
                        testUserLogin.Add(search);
                        search.LoadPicture(false);
                        RG_ExternDeclarations.NativeLog(log_prefix + search.ToJson());
                    }
                }
            }
            // OnSuccess runs before any event in both flows and receives the raw PBUser list. The
            // false last argument matches every handler here except the notification pair, which
            // passes !bPollInProgress.
            OnSuccess(users, tag, false);
            if (bUpdateUserName)
            {
                // The flag starts false, so an empty result list means the name is free.
                bool bUserNameExists = false;
                if (testUserLogin.Count > 0)
                {
                    foreach (RG_Login testUser in testUserLogin)
                    {
                        // The break matters: without it, a later non-matching entry would set the
                        // flag back to false. For results [alice, bob] with userName "alice", the
                        // first pass sets true and stops.
                        bUserNameExists = testUser.userName == userName;
                        if (bUserNameExists)
                            break;
                    }
                }
                if (bUserNameExists)
                {
                    // Clearing the flag ends the username flow before the failure is reported, so
                    // the next search reply is handled as a plain search.
                    bUpdateUserName = false;
                    // A locally built PBException sends the name clash through the same failure
                    // path and event signature as a server error.
                    PBException user_exists = new PBException(-10003, "USER_EXISTS", "User Already Exists!");
                    string[] splits = { "|||" };
                    // Tags in this flow look like "requestTag|||newName", and listeners get only
                    // the part before "|||". For example, "upd|||bob" becomes "upd". A tag without
                    // "|||" comes back whole as sub_splits[0].
                    string[] sub_splits = tag.Split(splits, StringSplitOptions.None);
                    tag = sub_splits[0];
                    OnFaliure(user_exists, user_exists.err_code, user_exists.err_str, tag, false);
                    if (OnUpdateUserNameFailureEvent != null)
                        OnUpdateUserNameFailureEvent(user_exists.err_code, user_exists.err_str, tag);
                }
                else if (loginType != RG_Login_Type.None)
                {
                    // The name is free, and the update is attempted only with a login type set, a
                    // non-empty current userName and a current PBUser to edit.
                    if (!string.IsNullOrEmpty(userName) && currentPlayerUser != null)
                    {
                        string[] tags = { "|||" };
                        string[] tagSplits = tag.Split(tags, StringSplitOptions.None);
                        string userNameTag = string.Empty;
                        // userNameTag is the text after the first "|||". It stays empty when the
                        // tag has no separator, and that blocks the update below.
                        if (tagSplits != null && tagSplits.Length > 0)
                        {
                            if (tagSplits.Length > 1)
                                userNameTag = tagSplits[1];
                        }
                        // The request part of the tag must pass InitialCheck before the profile is
                        // changed.
                        bool bTagIsValid = InitialCheck(tagSplits[0], false);
                        // The write happens only when the requested name differs from userName.
                        // For example, with tag "upd|||bob" and userName "alice", the username
                        // attribute becomes "bob". UpdateProfile then gets the full tag, separator
                        // included, and bUpdateUserName stays true while that reply is pending.
                        if (bTagIsValid && !string.IsNullOrEmpty(userNameTag) && userNameTag != userName)
                        {
                            currentPlayerUser.SetAttribute("username", userNameTag);
                            bUpdateUserName = true;
                            currentPlayerUser.UpdateProfile(tag);
                        }
                    }
                }

            }
            else if (OnSearchProfilesSuccessEvent != null)
                OnSearchProfilesSuccessEvent(testUserLogin, tag);
        }

        void OnProfileSearchFailedEvent(PBException exception, string tag)
        {
            // OnFaliure receives the full tag, before it is trimmed. Only the username-failure
            // listeners get the part before "|||".
            RG_ExternDeclarations.NativeLog(log_prefix + "OnProfileSearchFailedEvent " + exception.Message + " tag " + tag);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (bUpdateUserName)
            {
                string[] splits = { "|||" };
                string[] sub_splits = tag.Split(splits, StringSplitOptions.None);
                tag = sub_splits[0];
                if (OnUpdateUserNameFailureEvent != null)
                    OnUpdateUserNameFailureEvent(exception.err_code, exception.err_str, tag);
                // The flag is cleared after the event, which ends the username flow. The next
                // search reply is then treated as a plain search.
                bUpdateUserName = false;
            }
            else if (OnSearchProfilesFailureEvent != null)
                OnSearchProfilesFailureEvent(exception.err_code, exception.err_str, tag);
        }

        void OnProfileScoresUpdatedEvent(PBUser user, PBProfileScores scores, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnProfileScoresUpdatedEvent tag " + tag);
            // pScores stays null without a valid player, but in that case the success event below
            // is not raised either.
            RG_ProfileScores pScores = null;
            if (isPlayerValid)
            {
                // A reply for the logged-in player updates the cached player.profileScores in
                // place and hands out that same object, so existing holders see the new values.
                // Scores for any other user get a new RG_ProfileScores.
                if (player.userName == user.attribs["username"])
                {
                    player.profileScores.CopyFrom(user);
                    pScores = player.profileScores;
                }
                else
                    pScores = RG_ProfileScores.Create(user);
            }
            // OnSuccess receives the PBUser, not the converted scores, and it runs even when no
            // player is valid.
            OnSuccess(user, tag, false);
            if (isPlayerValid && OnUpdateProfileScoresSuccessEvent != null)
                OnUpdateProfileScoresSuccessEvent(pScores, tag);
        }
        void OnProfileScoreUpdateFailedEvent(PBException exception, string tag)
        {
            // Like every failure handler here, it logs, reports through OnFaliure and then raises
            // its failure event, whether or not a player is valid.
            RG_ExternDeclarations.NativeLog(log_prefix + "OnProfileScoreUpdateFailedEvent " + exception.Message + " tag " + tag);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnUpdateProfileScoresFailureEvent != null)
                OnUpdateProfileScoresFailureEvent(exception.err_code, exception.err_str, tag);
        }

        void OnProfileScoresRetrievedEvent(PBUser user, PBProfileScores scores, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnProfileScoresRetrievedEvent tag " + tag);
            // Same conversion as the update handler above. In addition, this reply may carry
            // leaderboard context in its tag.
            RG_ProfileScores pScores = null;
            if (isPlayerValid)
            {
                if (player.userName == user.attribs["username"])
                {
                    player.profileScores.CopyFrom(user);
                    pScores = player.profileScores;
                }
                else
                    pScores = RG_ProfileScores.Create(user);
                // Score requests made for leaderboard entries carry the RG_GameScore type name in
                // the tag, followed by ';'-separated fields. For example, "<type name>;lb7;up"
                // gives lb_id "lb7".
                if (pScores != null && !string.IsNullOrEmpty(pScores.userName) &&
                    !string.IsNullOrEmpty(tag) && tag.Contains(typeof(RG_GameScore).ToString()))
                {
                    string[] splits = tag.Split(';');
                    // At least three fields are required, so a tag that holds only the type name
                    // and an id does not reach the leaderboard update.
                    if (splits != null && splits.Length > 2)
                    {
                        string lb_id = splits[1];
                        string dir = splits[2];
                        // The scores are pushed to both the cached leaderboard (GameScores) and
                        // the player's own entry (MyGameScore) for that leaderboard id. Each is
                        // updated only if it is present.
                        if (instance.GameScores != null)
                            instance.GameScores.UpdateProfileScores(pScores, lb_id);
                        if (instance.MyGameScore != null)
                            instance.MyGameScore.UpdateProfileScores(pScores, lb_id);
                    }
                }
            }
            // OnSuccess runs after the cached objects are updated, so anything it triggers already
            // sees the new scores.
            OnSuccess(user, tag, false);
            if (isPlayerValid && OnGetProfileScoresSuccessEvent != null)
                OnGetProfileScoresSuccessEvent(pScores, tag);
        }

        void OnProfileScoresRetrievalFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnProfileScoresRetrievalFailedEvent " + exception.Message + " tag " + tag);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetProfileScoresFailureEvent != null)
                OnGetProfileScoresFailureEvent(exception.err_code, exception.err_str, tag);
        }

        /// <summary>
        /// Returns null for a null wallet. For the player's own wallet, player.wallet is updated in
        /// place and returned. Any other wallet is built from its owner. Unlike the handlers, this
        /// checks player != null and not isPlayerValid.
        /// </summary>
        RG_Wallet ProcessWallet(PBWallet wal)
        {
            RG_Wallet my_wallet = null;
            if (wal != null)
            {
                if (player != null && player.userName == wal.owner.attribs["username"])
                {
                    player.wallet.CopyFrom(wal);
                    my_wallet = player.wallet;
                }
                else
                    my_wallet = RG_Wallet.Create(wal.owner);
            }
            return my_wallet;
        }

        void OnWalletUpdatedEvent(PBWallet wal, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnWalletUpdatedEvent tag " + tag);
            // The wallet is processed before OnSuccess so the cached player.wallet is already
            // current when success is reported.
            RG_Wallet processed_wallet = ProcessWallet(wal);
            OnSuccess(wal, tag, false);
            if (isPlayerValid && OnGetWalletSuccessEvent != null)
                OnGetWalletSuccessEvent(processed_wallet, tag);
        }

        void OnWalletUpdateFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnWalletUpdateFailedEvent " + exception.Message + " tag " + tag);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetWalletFailureEvent != null)
                OnGetWalletFailureEvent(exception.err_code, exception.err_str, tag);
        }

        /// <summary>
        /// A credit raises the general wallet event before the credit-specific one, so a listener
        /// on OnGetWalletSuccessEvent alone still sees every wallet change.
        /// </summary>
        void OnWalletCreditSuccessEvent(PBWallet wal, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnWalletCreditSuccessEvent tag " + tag);
            RG_Wallet processed_wallet = ProcessWallet(wal);
            OnSuccess(wal, tag, false);
            if (isPlayerValid)
            {
                if (OnGetWalletSuccessEvent != null)
                    OnGetWalletSuccessEvent(processed_wallet, tag);
                if (OnCreditWalletSuccessEvent != null)
                    OnCreditWalletSuccessEvent(processed_wallet, tag);
            }
        }

        void OnWalletCreditFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnWalletCreditFailedEvent " + exception.Message + " tag " + tag);
            // Failures follow the same double pattern as successes: first the general wallet
            // failure event, then the credit-specific one.
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetWalletFailureEvent != null)
                OnGetWalletFailureEvent(exception.err_code, exception.err_str, tag);
            if (OnCreditWalletFailureEvent != null)
                OnCreditWalletFailureEvent(exception.err_code, exception.err_str, tag);
        }

        void OnWalletDebitSuccessEvent(PBWallet wal, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnWalletDebitSuccessEvent tag " + tag);
            // Same as the credit handler, but the second event is the debit-specific one.
            RG_Wallet processed_wallet = ProcessWallet(wal);
            OnSuccess(wal, tag, false);
            if (isPlayerValid)
            {
                if (OnGetWalletSuccessEvent != null)
                    OnGetWalletSuccessEvent(processed_wallet, tag);
                if (OnDebitWalletSuccessEvent != null)
                    OnDebitWalletSuccessEvent(processed_wallet, tag);
            }
        }

        void OnWalletDebitFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnWalletDebitFailedEvent " + exception.Message + " tag " + tag);
            // Debit failures raise the general wallet failure event before the debit-specific one.
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetWalletFailureEvent != null)
                OnGetWalletFailureEvent(exception.err_code, exception.err_str, tag);
            if (OnDebitWalletFailureEvent != null)
                OnDebitWalletFailureEvent(exception.err_code, exception.err_str, tag);
        }


        void OnDeviceRegistrationSucceededEvent(string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnDeviceRegistrationSucceededEvent tag " + tag);
            // Device registration returns no result object, so OnSuccess gets null and the event
            // receives only the tag.
            OnSuccess(null, tag, false);
            if (isPlayerValid && OnRegisterDeviceTokenSuccessEvent != null)
                OnRegisterDeviceTokenSuccessEvent(tag);
        }

        void OnDeviceRegistrationFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnDeviceRegistrationFailedEvent " + exception.Message + " tag " + tag);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnRegisterDeviceTokenFailureEvent != null)
                OnRegisterDeviceTokenFailureEvent(exception.err_code, exception.err_str, tag);
        }

        void OnDeviceUnregistrationSucceededEvent(string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnDeviceUnregistrationSucceededEvent tag " + tag);
            // Unregistration mirrors registration: no payload, and the event is raised only with a
            // valid player.
            OnSuccess(null, tag, false);
            if (isPlayerValid && OnUnRegisterDeviceTokenSuccessEvent != null)
                OnUnRegisterDeviceTokenSuccessEvent(tag);
        }

        void OnDeviceUnregistrationFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnDeviceUnregistrationFailedEvent " + exception.Message + " tag " + tag);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnUnRegisterDeviceTokenFailureEvent != null)
                OnUnRegisterDeviceTokenFailureEvent(exception.err_code, exception.err_str, tag);
        }


        void OnNotificationMsgsReceivedEvent(List<PBNotificationMessage> notifications, string tag)
        {
            // Processes a notification reply. Each message addressed to the logged-in player may
            // add a session, league, friend request, gift or gift request to the player's
            // collections. Items newly added in this reply are also collected in per-poll lists,
            // and after the loop one event is raised per non-empty list.
            RG_ExternDeclarations.NativeLog(log_prefix + "OnNotificationMsgsReceivedEvent tag " + tag);
            // This flag limits GetRunningLeagues_RG to one call per reply, even when started
            // leagues, completed leagues and the first-poll block all ask for it.
            bool runningLeagueAlreadyCalled = false;
            if (notifications != null && notifications.Count > 0)
            {
                // The per-poll lists are cleared only when the reply has messages. An empty or
                // null reply leaves them as they were, but the events that read them are inside
                // this same block, so nothing is raised from stale lists.
                if (sessionIndexes != null)
                    sessionIndexes.Clear();
                if (leagueStartedIds != null)
                    leagueStartedIds.Clear();
                if (leagueCompletedIds != null)
                    leagueCompletedIds.Clear();
                if (leagueUpcomingIds != null)
                    leagueUpcomingIds.Clear();
                if (friendRequestIds != null)
                    friendRequestIds.Clear();
                if (giftRequestIds != null)
                    giftRequestIds.Clear();
                if (giftIds != null)
                    giftIds.Clear();
                foreach (PBNotificationMessage msg in notifications)
                {
                    RG_ExternDeclarations.NativeLog(log_prefix + "msg.type " + msg.type);
                    if (msg.data_type != null)
                        RG_ExternDeclarations.NativeLog(log_prefix + "msg.data_type " + msg.data_type.ToString());
                    switch (msg.type)
                    {
                        case PBMsgType.AddActive:
                        case PBMsgType.AddComplete:
                        case PBMsgType.AddExpired:
                            //not for us
                            break;
                        // Every handled case requires a valid player, a receiver whose username is
                        // the player's and the expected data_type before msg.data is cast.
                        // Messages that fail any check are skipped silently.
                        case PBMsgType.SessionPlayed:
                            //check if it is ours and we are logged in
                            if (isPlayerValid && msg.receiver != null && msg.receiver.attribs["username"] == player.userName && msg.data_type == typeof(PBHistoryRecord))
                            {
                                PBHistoryRecord notify_record = (PBHistoryRecord)msg.data;
                                RG_ExternDeclarations.NativeLog(log_prefix + "record.sess_id " + notify_record.sess_id);
                                RG_ExternDeclarations.NativeLog(log_prefix + "record.league_id " + notify_record.league_id);
                                if (player.sessions == null)
                                    player.sessions = new RG_Sessions();
                                if (sessionIndexes == null)
                                    sessionIndexes = new List<int>();
                                // A session whose sess_id is already known is not added again, so
                                // a repeated poll does not duplicate it. Only the indexes of new
                                // sessions go into sessionIndexes.
                                RG_Session querySession = player.sessions.GetSession(notify_record.sess_id);
                                if (querySession == null)
                                {
                                    int sIdx = player.sessions.AddSession(notify_record, 0);
                                    sessionIndexes.Add(sIdx);
                                    RG_Session sess = player.sessions.sessionList[sIdx];
                                    sess.LoadOppnPicture();
                                    RG_ExternDeclarations.NativeLog(log_prefix + sess.ToJson());
                                }
                            }
                            break;
                        case PBMsgType.BeginLeagueAdd:
                            if (isPlayerValid && msg.receiver != null && msg.receiver.attribs["username"] == player.userName && msg.data_type == typeof(PBLeague))
                            {
                                if (player.leagues == null)
                                    player.leagues = new RG_Leagues();
                                if (player.leagues != null)
                                {
                                    PBLeague localLeagues = (PBLeague)msg.data;
                                    if (leagueStartedIds == null)
                                        leagueStartedIds = new List<RG_League>();
                                    // The three league cases differ only in the status passed
                                    // (Started, Completed, UpComing) and in the list filled. Only
                                    // a non-negative index is used to look up the added league.
                                    int lIdx = player.leagues.AddLeague(localLeagues, RG_LeagueStatus.Started);
                                    if (lIdx >= 0)
                                        leagueStartedIds.Add(player.leagues.leagueList[lIdx]);
                                }
                            }
                            break;
                        case PBMsgType.EndLeagueAdd:
                            if (isPlayerValid && msg.receiver != null && msg.receiver.attribs["username"] == player.userName && msg.data_type == typeof(PBLeague))
                            {
                                if (player.leagues == null)
                                    player.leagues = new RG_Leagues();
                                if (player.leagues != null)
                                {
                                    PBLeague localLeagues = (PBLeague)msg.data;
                                    if (leagueCompletedIds == null)
                                        leagueCompletedIds = new List<RG_League>();
                                    int lIdx = player.leagues.AddLeague(localLeagues, RG_LeagueStatus.Completed);
                                    if (lIdx >= 0)
                                        leagueCompletedIds.Add(player.leagues.leagueList[lIdx]);
                                }
                            }
                            break;
                        case PBMsgType.UpcomingLeagueAdd:
                            if (isPlayerValid && msg.receiver != null && msg.receiver.attribs["username"] == player.userName && msg.data_type == typeof(PBLeague))
                            {
                                if (player.leagues == null)
                                    player.leagues = new RG_Leagues();
                                if (player.leagues != null)
                                {
                                    PBLeague localLeagues = (PBLeague)msg.data;
                                    if (leagueUpcomingIds == null)
                                        leagueUpcomingIds = new List<RG_League>();
                                    int lIdx = player.leagues.AddLeague(localLeagues, RG_LeagueStatus.UpComing);
                                    if (lIdx >= 0)
                                        leagueUpcomingIds.Add(player.leagues.leagueList[lIdx]);
                                }
                            }
                            break;
                        case PBMsgType.RequestFriend:
                            if (isPlayerValid && msg.receiver != null && msg.receiver.attribs["username"] == player.userName && msg.data_type == typeof(PBFriendRequest))
                            {
                                if (player.friendRequests == null)
                                    player.friendRequests = new RG_FriendRequests();
                                if (player.friendRequests != null)
                                {
                                    PBFriendRequest friReqs = (PBFriendRequest)msg.data;
                                    // Friend requests whose sender is the player are not recorded.
                                    if (friReqs.sender.attribs["username"] != player.userName)
                                    {
                                        if (friendRequestIds == null)
                                            friendRequestIds = new List<RG_FriendRequest>();
                                        int frIdx = player.friendRequests.AddFriendRequest(friReqs);
                                        if (frIdx >= 0)
                                            friendRequestIds.Add(player.friendRequests.requestList[frIdx]);
                                    }
                                }
                            }
                            break;
                        case PBMsgType.SendGift:
                            if (isPlayerValid && msg.receiver != null && msg.receiver.attribs["username"] == player.userName && msg.data_type == typeof(PBGiftRequest))
                            {
                                if (player.gifts == null)
                                    player.gifts = new RG_Gifts();
                                if (player.gifts != null)
                                {
                                    PBGiftRequest gifts = (PBGiftRequest)msg.data;
                                    // A gift counts only if it comes from someone else and its
                                    // direction is S2R. A gift request, handled below, needs R2S
                                    // instead.
                                    if (gifts.sender.attribs["username"] != player.userName && gifts.dir == PBGiftRequestDirection.S2R)
                                    {
                                        if (giftIds == null)
                                            giftIds = new List<RG_Gift>();
                                        int frIdx = player.gifts.AddGift(gifts);
                                        if (frIdx >= 0)
                                            giftIds.Add(player.gifts.giftList[frIdx]);
                                    }
                                }
                            }
                            break;
                        case PBMsgType.RequestGift:
                            if (isPlayerValid && msg.receiver != null && msg.receiver.attribs["username"] == player.userName && msg.data_type == typeof(PBGiftRequest))
                            {
                                if (player.giftRequests == null)
                                    player.giftRequests = new RG_GiftRequests();
                                if (player.giftRequests != null)
                                {
                                    PBGiftRequest giftReqs = (PBGiftRequest)msg.data;
                                    // Gift requests from the player are skipped, as are those
                                    // whose direction is not R2S.
                                    if (giftReqs.sender.attribs["username"] != player.userName && giftReqs.dir == PBGiftRequestDirection.R2S)
                                    {
                                        if (giftRequestIds == null)
                                            giftRequestIds = new List<RG_GiftRequest>();
                                        int grIdx = player.giftRequests.AddGiftRequest(giftReqs);
                                        if (grIdx >= 0)
                                            giftRequestIds.Add(player.giftRequests.requestList[grIdx]);
                                    }
                                }
                            }
                            break;
                        case PBMsgType.ViewGift:
                        case PBMsgType.DeleteGift:
                            //not for us
                            break;
                        // NewHighScore messages are ignored. Any type without a case is only
                        // logged.
                        case PBMsgType.NewHighScore:
                            break;
                        default:
                            RG_ExternDeclarations.NativeLog(log_prefix + "PBMsgType " + msg.type);
                            break;
                    }
                }
                // The per-poll events are raised only for a valid player, each one only if its
                // list gained entries in this reply.
                if (isPlayerValid)
                {
                    if (sessionIndexes != null && sessionIndexes.Count > 0)
                    {
                        // The revenge check runs over the whole session set before listeners
                        // receive it, along with the recent sessions.
                        player.sessions.CheckForRevengeTaken();
                        if (OnGetSessionsSuccessEvent != null)
                            OnGetSessionsSuccessEvent(player.sessions, player.sessions.RecentSessions, tag);
                    }
                    if (leagueStartedIds != null && leagueStartedIds.Count > 0)
                    {
                        if (OnLeaguesStartedEvent != null)
                            OnLeaguesStartedEvent(player.leagues, leagueStartedIds, tag);

                        //Added Check for running league required here
                        if (RG_ServerLayer.IsUsingRunningLeagues_RG)
                        {
                            if (!runningLeagueAlreadyCalled) {
                                // Started and completed leagues each ask for the running leagues,
                                // and the flag keeps this to a single request.
                                GetRunningLeagues_RG(null);
                                runningLeagueAlreadyCalled = true;
                            }
                        }
                    }
                    if (leagueCompletedIds != null && leagueCompletedIds.Count > 0)
                    {
                        if (OnLeaguesCompletedEvent != null)
                            OnLeaguesCompletedEvent(player.leagues, leagueCompletedIds, tag);

                        //Added Check for running league required here
                        if (RG_ServerLayer.IsUsingRunningLeagues_RG) {
                            if (!runningLeagueAlreadyCalled) {
                                GetRunningLeagues_RG(null);
                                runningLeagueAlreadyCalled = true;
                            }
                        }

                        // The reward check runs only when this reply completed at least one
                        // league, and only after the completed-league event has been raised.
                        CheckForLeagueRewards(null, false);
                    }
                    if (leagueUpcomingIds != null && leagueUpcomingIds.Count > 0)
                    {
                        if (OnLeaguesUpcomingEvent != null)
                            OnLeaguesUpcomingEvent(player.leagues, leagueUpcomingIds, tag);
                    }
                    if (friendRequestIds != null && friendRequestIds.Count > 0)
                    {
                        if (OnGetPendingFriendRequestsSuccessEvent != null)
                            OnGetPendingFriendRequestsSuccessEvent(player.friendRequests, friendRequestIds, tag);
                    }
                    if (giftRequestIds != null && giftRequestIds.Count > 0)
                    {
                        if (OnGetPendingGiftRequestsSuccessEvent != null)
                            OnGetPendingGiftRequestsSuccessEvent(player.giftRequests, giftRequestIds, tag);
                    }
                }
            }
            // The last argument is false for a reply that arrived during a poll and true
            // otherwise. bPollInProgress is then reset so the next reply is not taken as a poll.
            OnSuccess(notifications, tag, !bPollInProgress);
            bPollInProgress = false;
            // OnNotificationPollCalledOnce fires on the first reply processed with a valid player.
            // After the flag is set, later replies skip this block.
            if (isPlayerValid && !bNotificationPollCalledOnce)
            {
                bNotificationPollCalledOnce = true;
                if (OnNotificationPollCalledOnce != null)
                    OnNotificationPollCalledOnce();


                //Added Check for running league required here
                if (RG_ServerLayer.IsUsingRunningLeagues_RG)
                {
                    if (!runningLeagueAlreadyCalled) {
                        GetRunningLeagues_RG(null);
                        runningLeagueAlreadyCalled = true;
                    }
                }

            }
        }

        void OnNotificationReqFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnNotificationReqFailedEvent " + exception.Message + " tag " + tag);
            // Uses the same poll handling as the success path, so a failed poll also clears
            // bPollInProgress. No public failure event is raised here.
            OnFaliure(exception, exception.err_code, exception.err_str, tag, !bPollInProgress);
            bPollInProgress = false;
        }

        void OnPostNotificationSuccess(string tag)
        {
            // Posting a notification returns no payload, so OnSuccess receives null. The event is
            // raised even without a valid player.
            OnSuccess(null, tag, false);
            if (OnPostNotificationSuccessEvent != null)
                OnPostNotificationSuccessEvent(tag);
        }


        void OnPostNotificationFailed(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnPostNotificationFailed " + exception.Message + " tag " + tag);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnPostNotificationFailureEvent != null)
                OnPostNotificationFailureEvent(exception.err_code, exception.err_str, tag);
        }

        void OnGlobalLBRetrievedEvent(PBLeaderboard global, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "Global LB (type = " + global.type 
                + ") fetched with " + (global.entries != null ? global.entries.Count : 0) + " entries tag " + tag);
            // gameScores is replaced only when the board has entries. A reply with zero entries
            // leaves the previous gameScores in place, and that earlier object is what listeners
            // receive.
            if (global != null && global.entries != null && global.entries.Count > 0)
            {
                if (gameScores != null)
                    gameScores = null;
                gameScores = new RG_GameScores();
                // The id is set only for a non-empty lb_id, and totalEntries is copied from the
                // board's total_entries.
                if (global != null && !string.IsNullOrEmpty(global.lb_id))
                    gameScores.id = string.Empty + global.lb_id;
                gameScores.totalEntries = global.total_entries;
                gameScores.global = new List<RG_GameScore>();
                // Populate fills the list passed by reference from the board's entries.
                gameScores.Populate(ref gameScores.global, global);
            }
            OnSuccess(global, tag, false);
            if (isPlayerValid && OnGetGameScoresSuccessEvent != null)
                OnGetGameScoresSuccessEvent(gameScores, tag);
        }

        void OnGlobalLBFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnGlobalLBFailed " + exception.Message + " tag " + tag);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetGameScoresFailureEvent != null)
                OnGetGameScoresFailureEvent(exception.err_code, exception.err_str, tag);
        }

        void OnUserLBRetrievedEvent(LBEntry own, PBLeaderboard global, PBLeaderboard friends, string tag)
        {
            // Global scores are logged one line per entry, and only when the global board and its
            // entries exist.
            if (global != null && global.entries != null)
            {
                foreach (LBEntry entry in global.entries)
                {
                    RG_ExternDeclarations.NativeLog(log_prefix + "\tUSER LB - Global entry score: " + entry.score);
                }
            }
            // gameScores is rebuilt for every reply, so a reply without own holds no own entry
            // from an earlier reply or board.
            if (gameScores != null)
                gameScores = null;
            gameScores = new RG_GameScores();
            if (global != null && !string.IsNullOrEmpty(global.lb_id))
                gameScores.id = string.Empty + global.lb_id;
            if (global != null)
                gameScores.totalEntries = global.total_entries;
            // The id falls back to the friends board when the global board gives none. For
            // example, with global null and friends lb_id "f1", the id becomes "f1".
            if (string.IsNullOrEmpty(gameScores.id) && friends != null && !string.IsNullOrEmpty(friends.lb_id))
                gameScores.id = string.Empty + friends.lb_id;
            // PopulateYou gets own even when it is null. totalEntries comes from the global board,
            // or is whatever a new RG_GameScores starts with when global is null.
            gameScores.PopulateYou(own, gameScores.totalEntries);
            // The global and friends lists are assigned only for non-empty boards. Otherwise they
            // keep whatever RG_GameScores initializes them to.
            if (global != null && global.entries != null && global.entries.Count > 0)
            {
                gameScores.global = new List<RG_GameScore>();
                gameScores.Populate(ref gameScores.global, global);
            }
            if (friends != null && friends.entries != null && friends.entries.Count > 0)
            {
                gameScores.friends = new List<RG_GameScore>();
                gameScores.Populate(ref gameScores.friends, friends);
            }
            // OnSuccess receives only the global board, not the own entry or the friends board.
            OnSuccess(global, tag, false);
            if (isPlayerValid && OnGetGameScoresSuccessEvent != null)
                OnGetGameScoresSuccessEvent(gameScores, tag);
        }

        void OnUserLBFailedEvent(PBException exception, string tag)
        {
            RG_ExternDeclarations.NativeLog(log_prefix + "OnUserLBFailedEvent " + exception.Message + " tag " + tag);
            OnFaliure(exception, exception.err_code, exception.err_str, tag, false);
            if (OnGetGameScoresFailureEvent != null)
                OnGetGameScoresFailureEvent(exception.err_code, exception.err_str, tag);
        }

        /// <summary>
        /// A null own leaves the previous gameScore in place, and that earlier object is still sent
        /// to listeners and used in the reward check below.
        /// </summary>
        void OnUserLBEntryRetrievedEvent(LBEntry own, long totalEntries, string lb_id, string tag)
        {
            if (own != null)
            {
                if (gameScore != null)
                    gameScore = null;
                gameScore = RG_GameScore.Create(own, totalEntries);
                if (!string.IsNullOrEmpty(lb_id))
                    gameScore.id = string.Empty + lb_id;
            }
            OnSuccess(own, tag, false);
            if (isPlayerValid)
            {
                if (OnGetMyGameScoreSuccessEvent != null)
                    OnGetMyGameScoreSuccessEvent(gameScore, tag);
                // A tag containing rewardsTag marks this lookup as part of a league reward check.
                // The league is looked up by the score's id, first in the player's leagues and
                // then in leaguesInfo.
                if (gameScore != null && !string.IsNullOrEmpty(tag) && tag.Contains(rewardsTag))
                {
                    RG_League league = null;
                    RG_GameScore gameScoreTemp = null;
                    if (player.leagues != null && player.leagues.leagueList != null && player.leagues.leagueList.Count > 0)
                        league = RG_Leagues.GetLeague(gameScore.id, player.leagues.leagueList);
                    if (league == null && leaguesInfo != null && leaguesInfo.Count > 0)
                        league = RG_Leagues.GetLeague(gameScore.id, leaguesInfo);
                    // Only a completed league is acted on. If the player played it, the reward is
                    // recorded through AddRewardedLeagues; if not, the league is marked over.
                    // Either way gameScoreTemp is set so the id can be removed from
                    // checkingLeagues.
                    if (league != null && gameScore != null && league.Status == RG_LeagueStatus.Completed)
                    {
                        if (gameScore.DidPlayed)
                        {
                            AddRewardedLeagues(league, gameScore);
                            gameScoreTemp = gameScore;
                        }
                        else
                        {
                            Instance.SetLeagueOver(league);
                            gameScoreTemp = gameScore;
                        }
                    }
                    // rewardedLeagues is not cleared here. So every reward-tagged reply that finds
                    // it non-empty marks all its league ids over together and passes the whole
                    // list to OnCanProcessLeagueRewards.
                    if (rewardedLeagues != null && rewardedLeagues.Count > 0)
                    {
                        List<string> rewardIds = new List<string>();
                        foreach (RG_LeagueRewardData rb in rewardedLeagues)
                        {
                            rewardIds.Add(rb.league.id);
                        }
                        Instance.SetLeaguesOver(rewardIds);
                        rewardIds.Clear();
                        rewardIds = null;
                        if (OnCanProcessLeagueRewards != null)
                            OnCanProcessLeagueRewards(rewardedLeagues);
                    }
                    //clear checking leagues ids.
                    if (gameScoreTemp != null && !string.IsNullOrEmpty(gameScoreTemp.id)
                        && checkingLeagues != null && checkingLeagues.Count > 0)
                    {
                        // Removing the id marks this league as checked. A league not found, or not
                        // completed, keeps its id in checkingLeagues.
                        if (checkingLeagues.Contains(gameScoreTemp.id))
                            checkingLeagues.Remove(gameScoreTemp.id);
                        if (checkingLeagues.Count == 0)
                            checkingLeagues.Clear();
                    }
                }
            }
        }

        //RG_COMM COMMON - END
    }
}
