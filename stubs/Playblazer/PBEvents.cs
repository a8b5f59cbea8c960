// Stand-in for the Playblazer game-server SDK's event hubs (Playblazer.Events): the server stand-in
// (PBServer.cs) answers every call through these events, a frame after the call.
using System;
using System.Collections.Generic;

namespace Playblazer.Events
{
    public static class Timer
    {
        public static event Action<long, DateTime, string> OnCurrentTimeRequestSuccess;
        public static event Action<PBException, string> OnCurrentTimeRequestFailed;
        internal static void Success(long t, DateTime d, string tag) { OnCurrentTimeRequestSuccess?.Invoke(t, d, tag); }
    }

    public static class UserProfile
    {
        public static event Action<PBUser, string> OnProfileCreated, OnLoginSucceeded, OnProfileRetrieved, OnProfileUpdated;
        public static event Action<PBException, string> OnProfileCreationFailed, OnLoginFailed, OnProfileRetrievalFailed, OnProfileUpdateFailed, OnProfileSearchFailed, OnHistoryRequestFailed;
        public static event Action<List<PBUser>, string> OnProfileSearchCompleted;
        public static event Action<PBUser, List<PBHistoryRecord>, long, string> OnHistoryRetrieved;
        internal static void Created(PBUser u, string tag) { OnProfileCreated?.Invoke(u, tag); }
        internal static void CreateFailed(PBException e, string tag) { OnProfileCreationFailed?.Invoke(e, tag); }
        internal static void LoggedIn(PBUser u, string tag) { OnLoginSucceeded?.Invoke(u, tag); }
        internal static void LoginFailed(PBException e, string tag) { OnLoginFailed?.Invoke(e, tag); }
        internal static void Retrieved(PBUser u, string tag) { OnProfileRetrieved?.Invoke(u, tag); }
        internal static void RetrieveFailed(PBException e, string tag) { OnProfileRetrievalFailed?.Invoke(e, tag); }
        internal static void Updated(PBUser u, string tag) { OnProfileUpdated?.Invoke(u, tag); }
        internal static void UpdateFailed(PBException e, string tag) { OnProfileUpdateFailed?.Invoke(e, tag); }
        internal static void Searched(List<PBUser> l, string tag) { OnProfileSearchCompleted?.Invoke(l, tag); }
        internal static void History(PBUser u, List<PBHistoryRecord> l, long next, string tag) { OnHistoryRetrieved?.Invoke(u, l, next, tag); }
        internal static void HistoryFailed(PBException e, string tag) { OnHistoryRequestFailed?.Invoke(e, tag); }
    }

    public static class Scores
    {
        public static event Action<PBUser, PBProfileScores, string> OnProfileScoresUpdated, OnProfileScoresRetrieved;
        public static event Action<PBException, string> OnProfileScoreUpdateFailed, OnProfileScoresRetrievalFailed;
        internal static void Updated(PBUser u, string tag) { OnProfileScoresUpdated?.Invoke(u, u.profile_scores, tag); }
        internal static void UpdateFailed(PBException e, string tag) { OnProfileScoreUpdateFailed?.Invoke(e, tag); }
        internal static void Retrieved(PBUser u, string tag) { OnProfileScoresRetrieved?.Invoke(u, u.profile_scores, tag); }
        internal static void RetrieveFailed(PBException e, string tag) { OnProfileScoresRetrievalFailed?.Invoke(e, tag); }
    }

    public static class Wallet
    {
        public static event Action<PBWallet, string> OnWalletUpdated, OnWalletCreditSuccess, OnWalletDebitSuccess;
        public static event Action<PBException, string> OnWalletUpdateFailed, OnWalletCreditFailed, OnWalletDebitFailed;
        internal static void Done(int kind, PBWallet w, string tag) { (kind == 0 ? OnWalletUpdated : kind > 0 ? OnWalletCreditSuccess : OnWalletDebitSuccess)?.Invoke(w, tag); }
        internal static void Failed(int kind, PBException e, string tag) { (kind == 0 ? OnWalletUpdateFailed : kind > 0 ? OnWalletCreditFailed : OnWalletDebitFailed)?.Invoke(e, tag); }
    }

    public static class Notifications
    {
        public static event Action<string> OnDeviceRegistrationSucceeded, OnDeviceUnregistrationSucceeded, OnPostNotificationSuccess;
        public static event Action<PBException, string> OnDeviceRegistrationFailed, OnDeviceUnregistrationFailed, OnNotificationReqFailed, OnPostNotificationFailed;
        public static event Action<List<PBNotificationMessage>, string> OnNotificationMsgsReceived;
        internal static void Registered(bool on, string tag) { (on ? OnDeviceRegistrationSucceeded : OnDeviceUnregistrationSucceeded)?.Invoke(tag); }
        internal static void RegisterFailed(bool on, PBException e, string tag) { (on ? OnDeviceRegistrationFailed : OnDeviceUnregistrationFailed)?.Invoke(e, tag); }
        internal static void Received(List<PBNotificationMessage> l, string tag) { OnNotificationMsgsReceived?.Invoke(l, tag); }
        internal static void ReqFailed(PBException e, string tag) { OnNotificationReqFailed?.Invoke(e, tag); }
        internal static void Posted(string tag) { OnPostNotificationSuccess?.Invoke(tag); }
        internal static void PostFailed(PBException e, string tag) { OnPostNotificationFailed?.Invoke(e, tag); }
    }

    public static class Leaderboards
    {
        public static event Action<PBLeaderboard, string> OnGlobalLBRetrieved;
        public static event Action<LBEntry, PBLeaderboard, PBLeaderboard, string> OnUserLBRetrieved, OnUserLBNearbyEntriesRetrieved;
        public static event Action<LBEntry, long, string, string> OnUserLBEntryRetrieved;
        public static event Action<PBException, string> OnGlobalLBFailed, OnUserLBFailed, OnUserLBEntryFailed, OnUserLBNearbyEntriesFailed;
        internal static void User(LBEntry own, PBLeaderboard global, PBLeaderboard friends, string tag) { OnUserLBRetrieved?.Invoke(own, global, friends, tag); }
        internal static void UserFailed(PBException e, string tag) { OnUserLBFailed?.Invoke(e, tag); }
        internal static void Nearby(LBEntry own, PBLeaderboard near, PBLeaderboard top, string tag) { OnUserLBNearbyEntriesRetrieved?.Invoke(own, near, top, tag); }
        internal static void NearbyFailed(PBException e, string tag) { OnUserLBNearbyEntriesFailed?.Invoke(e, tag); }
        internal static void Entry(LBEntry own, long total, string lbId, string tag) { OnUserLBEntryRetrieved?.Invoke(own, total, lbId, tag); }
        internal static void EntryFailed(PBException e, string tag) { OnUserLBEntryFailed?.Invoke(e, tag); }
    }

    public static class Social
    {
        public static event Action<string> OnTokenUpdateSuccess, OnFriendRequestReplied;
        public static event Action<PBException, string> OnTokenUpdateFailed, OnFriendListRetrievalFailed, OnFriendRequestSendFailed, OnFriendRequestRetrievalFailed, OnFriendRequestReplyFailed;
        public static event Action<List<PBFriend>, string> OnFriendListRetrieved;
        public static event Action<long, string> OnFriendRequestsSent;
        public static event Action<List<PBFriendRequest>, string> OnFriendRequestsRetrieved;
        internal static void Token(string tag) { OnTokenUpdateSuccess?.Invoke(tag); }
        internal static void TokenFailed(PBException e, string tag) { OnTokenUpdateFailed?.Invoke(e, tag); }
        internal static void Friends(List<PBFriend> l, string tag) { OnFriendListRetrieved?.Invoke(l, tag); }
        internal static void FriendsFailed(PBException e, string tag) { OnFriendListRetrievalFailed?.Invoke(e, tag); }
        internal static void Sent(long n, string tag) { OnFriendRequestsSent?.Invoke(n, tag); }
        internal static void SendFailed(PBException e, string tag) { OnFriendRequestSendFailed?.Invoke(e, tag); }
        internal static void Requests(List<PBFriendRequest> l, string tag) { OnFriendRequestsRetrieved?.Invoke(l, tag); }
        internal static void RequestsFailed(PBException e, string tag) { OnFriendRequestRetrievalFailed?.Invoke(e, tag); }
        internal static void Replied(string tag) { OnFriendRequestReplied?.Invoke(tag); }
        internal static void ReplyFailed(PBException e, string tag) { OnFriendRequestReplyFailed?.Invoke(e, tag); }
    }

    public static class Gifts
    {
        public static event Action<PBGiftRequest, string> OnNewGiftRequestSuccess;
        public static event Action<List<PBGiftRequest>, string> OnListGiftsSuccess;
        public static event Action<PBGiftRequest, bool, IList<PBGiftItem>, string> OnGiftReplySuccess;
        public static event Action<PBException, string> OnNewGiftRequestFailed, OnListGiftsFailed, OnGiftReplyFailed;
        internal static void Sent(PBGiftRequest r, string tag) { OnNewGiftRequestSuccess?.Invoke(r, tag); }
        internal static void SendFailed(PBException e, string tag) { OnNewGiftRequestFailed?.Invoke(e, tag); }
        internal static void Listed(List<PBGiftRequest> l, string tag) { OnListGiftsSuccess?.Invoke(l, tag); }
        internal static void ListFailed(PBException e, string tag) { OnListGiftsFailed?.Invoke(e, tag); }
        internal static void Replied(PBGiftRequest r, bool accept, IList<PBGiftItem> items, string tag) { OnGiftReplySuccess?.Invoke(r, accept, items, tag); }
        internal static void ReplyFailed(PBException e, string tag) { OnGiftReplyFailed?.Invoke(e, tag); }
    }

    public static class Sessions
    {
        public delegate void Action<T1, T2, T3, T4, T5>(T1 a, T2 b, T3 c, T4 d, T5 e);
        public static event Action<PBSession, PBUser, SessionResult, bool, string> OnNewCompletedSessionSent;
        public static event System.Action<PBException, string> OnNewCompletedSessionFailed;
        internal static void Sent(PBSession s, PBUser u, SessionResult r, bool reply, string tag) { OnNewCompletedSessionSent?.Invoke(s, u, r, reply, tag); }
        internal static void Failed(PBException e, string tag) { OnNewCompletedSessionFailed?.Invoke(e, tag); }
    }

    public static class Lobby
    {
        public static event Action<List<PBUser>, string> OnRandomOppnsFound;
        public static event Action<PBException, string> OnRandomOppnSearchFailed;
        internal static void Found(List<PBUser> l, string tag) { OnRandomOppnsFound?.Invoke(l, tag); }
        internal static void Failed(PBException e, string tag) { OnRandomOppnSearchFailed?.Invoke(e, tag); }
    }

    public static class Leagues
    {
        public static event Action<List<PBLeague>, string> OnRunningLeaguesRetrieved, OnFutureLeaguesRetrieved;
        public static event Action<PBLeague, string> OnLeagueDetailsRetrieved;
        public static event Action<PBException, string> OnRunningLeaguesRequestFailed, OnFutureLeaguesRequestFailed, OnLeagueDetailsRetrievalFailed;
        internal static void Listed(bool running, List<PBLeague> l, string tag) { (running ? OnRunningLeaguesRetrieved : OnFutureLeaguesRetrieved)?.Invoke(l, tag); }
        internal static void ListFailed(bool running, PBException e, string tag) { (running ? OnRunningLeaguesRequestFailed : OnFutureLeaguesRequestFailed)?.Invoke(e, tag); }
        internal static void Details(PBLeague l, string tag) { OnLeagueDetailsRetrieved?.Invoke(l, tag); }
        internal static void DetailsFailed(PBException e, string tag) { OnLeagueDetailsRetrievalFailed?.Invoke(e, tag); }
    }

    public static class Storage
    {
        public static event Action<PBUser, string, PBAppState, string> OnStateRetrieved, OnStateUpdated;
        public static event Action<PBException, string> OnStateRetrievalFailed, OnStateUpdateFailed;
        internal static void Done(bool update, PBUser u, string version, PBAppState s, string tag) { (update ? OnStateUpdated : OnStateRetrieved)?.Invoke(u, version, s, tag); }
        internal static void Failed(bool update, PBException e, string tag) { (update ? OnStateUpdateFailed : OnStateRetrievalFailed)?.Invoke(e, tag); }
    }
}
