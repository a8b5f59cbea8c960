// Stand-in for the Playblazer game-server SDK's data types (users, wallets, scores, leagues, sessions,
// leaderboards, friends, gifts, stored state, notifications, clans) and its bundled MiniJSON; the calls
// are answered by the in-process server in PBServer.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Playblazer
{
    /// <summary>
    /// Defines the SDK's enums, its error type and plain data classes. The request methods on
    /// PBUser, PBWallet, PBProfileScores and PBSession each hand their work straight to a matching
    /// static PBServer call with the same tag, sometimes leaving out arguments such as the friend
    /// list, the opponent ranges or the nearby limit. Wallet refresh, credit and debit share one
    /// PBServer.Wallet call, told apart by a sign of 0, 1 or -1, and refresh sends no amounts.
    /// PBLeague.Update derives start_time and remaining_time from the stored Unix timestamps on
    /// every call. Json.Deserialize parses with Newtonsoft and maps the tokens to plain
    /// dictionaries, lists and scalars.
    /// </summary>
    public enum ENVIRONMENT { Development, Production }
    public enum PBRuntimePlatform { UNITY_ANDROID, UNITY_IOS }
    public enum SessionResult { None, Win, Loss, Tie }
    public enum SortOrder { ASCENDING, DESCENDING, Asc = ASCENDING, Desc = DESCENDING }
    public enum LobbyFilter { PROFILE_SCORES_ASCENDING, PROFILE_SCORES_DESCENDING }
    public enum SocialFilterMode { FRIENDS, PLAYING_FRIENDS, INACTIVE_FRIENDS }
    public enum PBFriendStatus { Playing, Idle }
    public enum PBGiftRequestDirection { S2R, R2S }
    public enum PBMsgType { AddActive, AddComplete, AddExpired, SessionPlayed, BeginLeagueAdd, EndLeagueAdd, UpcomingLeagueAdd, RequestFriend, SendGift, RequestGift, ViewGift, DeleteGift, NewHighScore }

    public class PBException : Exception
    {
        public int err_code;
        public string err_str;
        public string err_msg;

        public PBException(int code, string str, string msg) : base(str + ": " + msg)
        {
            err_code = code;
            err_str = str;
            err_msg = msg;
        }
    }

    /// A user as the server knows it. A user made with the constructor names a login (type and id)
    /// and is filled from the server by the first call answered for it.
    public class PBUser
    {
        public long id;
        public Dictionary<string, string> attribs = new Dictionary<string, string>();
        public PBWallet wallet;
        public PBProfileScores profile_scores;
        public string picture_url;
        public Texture2D picture;
        public bool? is_bot;
        internal string loginType, loginId;
        internal Dictionary<string, string> changed = new Dictionary<string, string>();

        public PBUser(string type, string loginId)
        {
            loginType = type;
            this.loginId = loginId;
            wallet = new PBWallet { owner = this };
            profile_scores = new PBProfileScores { owner = this };
        }

        public void SetAttribute(string key, string value)
        {
            attribs[key] = value;
            changed[key] = value;
        }

        public static void Create(string type, string loginId, Dictionary<string, string> attribs, string tag) { PBServer.Create(type, loginId, attribs, tag); }
        public static void Search(IDictionary<string, string> details, string tag) { PBServer.Search(details, tag); }
        public void Login(string tag) { PBServer.Login(this, tag); }
        public void RefreshProfile(string tag) { PBServer.RefreshProfile(this, tag); }
        public void UpdateProfile(string tag) { PBServer.UpdateProfile(this, tag); }
        public void RefreshScores(string tag) { PBServer.RefreshScores(this, tag); }
        public void UpdateToken(string token, long expiresAt, string tag) { PBServer.UpdateToken(this, token, expiresAt, tag); }
        public void FetchAppState(string version, List<string> keys, string tag) { PBServer.FetchAppState(this, version, keys, tag); }
        public void UpdateAppState(Dictionary<string, string> data, string version, string tag) { PBServer.UpdateAppState(this, data, version, tag); }
        public void FetchLeaderboards(List<PBUser> friends, int start, int limit, string lbId, string tag) { PBServer.FetchLeaderboards(this, start, limit, lbId, tag); }
        public void FetchMyLBNearbyEntries(string lbId, int top, int limit, int higher, int lower, string tag) { PBServer.FetchNearby(this, lbId, top, higher, lower, tag); }
        public void FetchMyLBEntry(string lbId, string tag) { PBServer.FetchMyEntry(this, lbId, tag); }
        public void FetchHistory(int start, int limit, SortOrder order, string tag) { PBServer.FetchHistory(this, start, limit, order, tag); }
        public void FindRandomOpponents(LobbyFilter filter, int lowerRange, int upperRange, int limit, bool includeFriends, bool includeBots, Dictionary<string, string> customQueries, string tag) { PBServer.FindOpponents(this, filter, limit, customQueries, tag); }
        public void FetchFriends(SocialFilterMode mode, int start, int limit, string tag) { PBServer.FetchFriends(this, mode, start, limit, tag); }
        public void SendFriendRequests(List<PBUser> users, string tag) { PBServer.SendFriendRequests(this, users, tag); }
        public void ListFriendRequests(string tag) { PBServer.ListFriendRequests(this, tag); }
        public void FriendRequestReply(PBFriendRequest request, bool accept, string tag) { PBServer.FriendRequestReply(this, request, accept, tag); }
        public void SendGiftRequest(List<PBGiftItem> items, long expirySec, string tag) { PBServer.SendGift(this, items, expirySec, tag); }
        public void ListGiftRequests(int start, int limit, SortOrder order, string tag) { PBServer.ListGifts(this, start, limit, order, tag); }
        public void GiftRequestReply(PBGiftRequest request, IList<PBGiftItem> items, bool accept, string tag) { PBServer.GiftReply(this, request, items, accept, tag); }
    }

    public class PBWallet
    {
        public Dictionary<string, float> currencies = new Dictionary<string, float>();
        public PBUser owner;

        public void Refresh(string tag) { PBServer.Wallet(owner, null, 0, tag); }
        public void Credit(Dictionary<string, float> amounts, string tag) { PBServer.Wallet(owner, amounts, 1, tag); }
        public void Debit(Dictionary<string, float> amounts, string tag) { PBServer.Wallet(owner, amounts, -1, tag); }
    }

    public class PBProfileScores
    {
        public Dictionary<string, double> scores = new Dictionary<string, double>();
        public PBUser owner;

        public void UpdateScores(Dictionary<string, string> values, string tag) { PBServer.UpdateScores(owner, values, tag); }
    }

    public class PBAppStateEntry
    {
        public string key;
        public object value;
    }

    public class PBAppState
    {
        public List<PBAppStateEntry> entries = new List<PBAppStateEntry>();
    }

    public class PBLeagueConfig
    {
        public string config_type;
        public object config_data;
    }

    public class PBLeague
    {
        public string league_id;
        public string name;
        public string description;
        public DateTime start_time = DateTime.MinValue;
        public long start_time_timestamp;
        public long end_time_timestamp;
        public double remaining_time;
        public List<PBLeagueConfig> configs = new List<PBLeagueConfig>();

        /// Reads a league object: league_id (or id), name, description, start_time and end_time in
        /// Unix seconds, and configs as a list of {config_type, config_data}.
        public void Update(IDictionary<string, object> d)
        {
            object v;
            league_id = d.TryGetValue("league_id", out v) || d.TryGetValue("id", out v) ? "" + v : league_id;
            if (d.TryGetValue("name", out v)) name = "" + v;
            if (d.TryGetValue("description", out v)) description = "" + v;
            if (d.TryGetValue("start_time", out v)) start_time_timestamp = Convert.ToInt64(v);
            if (d.TryGetValue("end_time", out v)) end_time_timestamp = Convert.ToInt64(v);
            start_time = DateTimeOffset.FromUnixTimeSeconds(start_time_timestamp).UtcDateTime;
            remaining_time = end_time_timestamp - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            if (d.TryGetValue("configs", out v) && v is List<object>)
            {
                configs.Clear();
                foreach (Dictionary<string, object> c in (List<object>)v)
                    configs.Add(new PBLeagueConfig { config_type = "" + c["config_type"], config_data = c.ContainsKey("config_data") ? c["config_data"] : new List<object>() });
            }
        }
    }

    public class RoundScore
    {
        public PBUser user;
        public double score;
        public SessionResult result;
        public Dictionary<string, string> extra;
    }

    public class PBSession
    {
        public string sess_id;
        public string league_id;
        public long start_time_timestamp;
        public Dictionary<string, string> attribs = new Dictionary<string, string>();
        public PBUser current_initiator;
        public Dictionary<PBUser, RoundScore> round_scores = new Dictionary<PBUser, RoundScore>();

        public static void NewCompletedSession(PBUser sender, PBUser receiver, double myScore, double oppnScore, SessionResult result, string leagueId, bool isReply, Dictionary<string, string> attribs, bool sendNotification, string tag)
        {
            PBServer.CompleteSession(sender, receiver, myScore, oppnScore, result, leagueId, isReply, attribs, sendNotification, tag);
        }
    }

    public class PBHistoryRecord
    {
        public string sess_id;
        public string league_id;
        public long start_time_timestamp;
        public PBUser creator, owner, oppn;
        public string result;
        public double my_score, oppn_score;
        public Dictionary<string, string> my_custom_data, oppn_custom_data;
    }

    public class LBEntry
    {
        public PBUser user;
        public double score;
        public long rank;
        public long rank_friends;
        public long? pos_delta;
    }

    public class PBLeaderboard
    {
        public string lb_id;
        public string type;
        public long total_entries;
        public List<LBEntry> entries = new List<LBEntry>();
    }

    public class PBFriend
    {
        public string id;
        public Dictionary<string, string> attrs = new Dictionary<string, string>();
        public PBUser user;
        public PBFriendStatus status;
        public Texture2D picture;
    }

    public struct PBFriendRequest
    {
        public string req_id;
        public DateTime? expiry;
        public PBUser sender;
    }

    public class PBGiftItem
    {
        public Dictionary<string, object> attribs = new Dictionary<string, object>();

        public void update(IDictionary<string, object> values)
        {
            foreach (KeyValuePair<string, object> kv in values)
                attribs[kv.Key] = kv.Value;
        }
    }

    public class PBGiftRequest
    {
        public string request_id;
        public PBUser sender;
        public List<PBGiftItem> items = new List<PBGiftItem>();
        public PBGiftRequestDirection dir;
        public long expiry_timestamp;
    }

    public class PBNotificationMessage
    {
        public PBMsgType type;
        public Type data_type;
        public object data;
        public PBUser receiver;
    }
}

namespace Playblazer.Groups
{
    public enum ClanPrivacy { None, Open, Closed, InviteOnly }

    public class PBClan
    {
        public string id;
        public string name;
        public string description;
        public string image_url;
        public string membership;
        public long min_member_count, max_member_count, member_count;
        public string resources, join_credits, join_taxes, activity_credits, activity_taxes;
        public Dictionary<string, object> attributes = new Dictionary<string, object>();
        public PBProfileScores scores;
        public PBUser owner;

        public PBClan(string id) { this.id = id; }
        public string IdToString() { return id; }
    }

    public class PBClanMembershipRequest
    {
        public Guid request_id;
        public PBUser user;
        public DateTime? expiry;

        public string IdToString { get { return request_id == Guid.Empty ? null : request_id.ToString(); } }
    }
}

namespace Playblazer.Apps { }
namespace Playblazer.SDK { }
namespace Playblazer.Geo { }
namespace Playblazer.Stats { }

namespace Playblazer.MiniJSON
{
    /// JSON text to Dictionary<string, object>, List<object>, string, long, double, bool or null; null
    /// for text that is not JSON.
    public static class Json
    {
        public static object Deserialize(string json)
        {
            try
            {
                return Plain(JToken.Parse(json));
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static object Plain(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object: return ((JObject)t).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JTokenType.Array: return t.Select(Plain).ToList();
                case JTokenType.Integer: return t.Value<long>();
                case JTokenType.Float: return t.Value<double>();
                case JTokenType.Boolean: return t.Value<bool>();
                case JTokenType.Null: return null;
                default: return t.ToString();
            }
        }
    }
}
