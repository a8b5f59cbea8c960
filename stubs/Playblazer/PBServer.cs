// Stand-in for the Playblazer game server and the SDK's PBManager/Timer: a plain server in this process
// that keeps users and logins, profiles, stored state, wallets, profile scores, leaderboards, leagues,
// completed sessions, friends, gifts and notifications in GAME_SERVER_DIR/game_server.json (default:
// Application.persistentDataPath). Every call is answered through the SDK's events a frame later.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Playblazer.Events;
using UnityEngine;

namespace Playblazer
{
    public class PBManager : MonoBehaviour
    {
        public static PBManager instance;
        public static event Action<PBException, string> OnNetworkError, OnServerError, OnProfileLockedError, OnServerMaintenanceError;

        public string app_id;
        public string secret_key;
        public ENVIRONMENT env;
        public bool debug_output;
        public PBRuntimePlatform runtimePlatform;
        public int notification_poll_interval = 120;
        public int notification_msg_limit = 50;

        void Awake() { instance = this; }

        public static void FetchRunningLeagues(PBUser user, string tag) { PBServer.FetchLeagues(true, 0, uint.MaxValue, tag); }
        public static void FetchFutureLeagues(PBUser user, uint start, uint limit, string tag) { PBServer.FetchLeagues(false, start, limit, tag); }
        public static void FetchLeagueDetails(string leagueId, string tag) { PBServer.FetchLeague(leagueId, tag); }
        public static void RegisterDeviceForPushNotifications(PBUser user, string token, string tag) { PBServer.Device(user, token, true, tag); }
        public static void UnregisterDeviceFromPushNotifications(PBUser user, string tag) { PBServer.Device(user, null, false, tag); }
        public static void PostNotification(PBUser user, string msg, Dictionary<string, string> customData, string title, string sound, int config, bool pushOnly, string tag) { PBServer.Post(user, msg, customData, tag); }
        public static void StartNotificationLoop(PBUser user, bool once, string tag) { PBServer.StartPolling(user, once, tag); }
        public static void StopNotificationLoop() { PBServer.StopPolling(); }
    }

    public static class Timer
    {
        public static void GetCurrentTime(string tag)
        {
            DateTime now = DateTime.UtcNow;
            PBServer.Later(() => Events.Timer.Success(new DateTimeOffset(now).ToUnixTimeSeconds(), now, tag));
        }
    }

    internal static class PBServer
    {
        class UserRec
        {
            public long Id;
            public List<string> Logins = new List<string>();
            public Dictionary<string, string> Attribs = new Dictionary<string, string>();
            public Dictionary<string, float> Wallet = new Dictionary<string, float>();
            public Dictionary<string, double> Scores = new Dictionary<string, double>();
            public Dictionary<string, string> State = new Dictionary<string, string>();
            public List<long> Friends = new List<long>();
            public Dictionary<string, long> Tokens = new Dictionary<string, long>();
            public string DeviceToken;
            public bool Bot;
            public long LastLogin;
        }

        class SessionRec { public string Id, LeagueId, Result; public long Time, From, To; public double FromScore, ToScore; public Dictionary<string, string> Attribs; }
        class RequestRec { public string Id, Item; public long From, To, Time, Expiry; }
        class NoteRec { public long To; public PBMsgType Type; public string Ref; }

        class Store
        {
            public long NextId;
            public List<UserRec> Users = new List<UserRec>();
            public List<SessionRec> Sessions = new List<SessionRec>();
            public Dictionary<string, Dictionary<long, double>> Boards = new Dictionary<string, Dictionary<long, double>>();
            public List<string> Leagues = new List<string>();
            public List<RequestRec> FriendRequests = new List<RequestRec>();
            public List<RequestRec> Gifts = new List<RequestRec>();
            public List<NoteRec> Notes = new List<NoteRec>();
            public List<string> Pushes = new List<string>();
        }

        class Pump : MonoBehaviour
        {
            void Update()
            {
                int frame = Time.frameCount;
                while (queue.Count > 0 && queue.Peek().Key < frame)
                    queue.Dequeue().Value();
                if (pollUser != null && Time.unscaledTime >= nextPoll)
                {
                    nextPoll = Time.unscaledTime + (PBManager.instance != null ? PBManager.instance.notification_poll_interval : 120);
                    Poll(pollUser, pollTag);
                }
            }
        }

        static readonly Queue<KeyValuePair<int, Action>> queue = new Queue<KeyValuePair<int, Action>>();
        static Pump pump;
        static PBUser pollUser;
        static string pollTag;
        static float nextPoll;

        /// Runs the answer in the first frame after this one.
        internal static void Later(Action answer)
        {
            if (pump == null)
            {
                GameObject go = new GameObject("PlayblazerServer");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                pump = go.AddComponent<Pump>();
            }
            queue.Enqueue(new KeyValuePair<int, Action>(Time.frameCount, answer));
        }

        static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SERVER_DIR");
                return Path.Combine(string.IsNullOrEmpty(dir) ? Application.persistentDataPath : dir, "game_server.json");
            }
        }

        static Store Load()
        {
            string path = FilePath;
            return File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
        }

        static void Save(Store s)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(s, Formatting.Indented));
        }

        static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }
        static PBException NotFound() { return new PBException(-10004, "USER_NOT_FOUND", "No such user"); }
        static PBException Exists() { return new PBException(-10003, "USER_EXISTS", "User Already Exists!"); }

        static string Key(string type, string id)
        {
            type = (type ?? "").ToLower();
            return (type == "fb" ? "facebook" : type == "gp" ? "google" : type) + ":" + id;
        }

        /// A login names a user by a login it was created with, or by the attribute of its kind.
        static UserRec Find(Store s, string type, string id)
        {
            string key = Key(type, id), kind = key.Substring(0, key.IndexOf(':'));
            string attr = kind == "facebook" ? "fbid" : kind == "google" ? "googleid" : kind == "device" ? "device_id" : "username";
            return s.Users.FirstOrDefault(u => u.Logins.Contains(key)) ?? (string.IsNullOrEmpty(id) ? null : s.Users.FirstOrDefault(u => u.Attribs.TryGetValue(attr, out string v) && v == id));
        }

        static UserRec Find(Store s, PBUser u)
        {
            return u == null ? null : u.id > 0 ? s.Users.FirstOrDefault(r => r.Id == u.id) : Find(s, u.loginType, u.loginId);
        }

        static UserRec ById(Store s, long id) { return s.Users.FirstOrDefault(r => r.Id == id); }

        /// Copies the server's record into the SDK user object the game holds.
        static PBUser Fill(PBUser u, UserRec r)
        {
            if (u == null) u = new PBUser("username", r.Attribs.ContainsKey("username") ? r.Attribs["username"] : "");
            u.id = r.Id;
            u.attribs = new Dictionary<string, string>(r.Attribs);
            u.changed.Clear();
            u.wallet.currencies = new Dictionary<string, float>(r.Wallet);
            u.profile_scores.scores = new Dictionary<string, double>(r.Scores);
            u.picture_url = r.Attribs.ContainsKey("picture_url") ? r.Attribs["picture_url"] : null;
            u.is_bot = r.Bot;
            return u;
        }

        /// On the next frame: loads the store, finds the calling user and runs the request; a missing
        /// user gets the failure answer.
        static void Run(PBUser u, Action<PBException> fail, Action<Store, UserRec> work)
        {
            Later(() =>
            {
                Store s = Load();
                UserRec r = Find(s, u);
                if (r == null) fail(NotFound());
                else work(s, r);
            });
        }

        internal static void Create(string type, string id, Dictionary<string, string> attribs, string tag)
        {
            Dictionary<string, string> a = new Dictionary<string, string>(attribs ?? new Dictionary<string, string>());
            if (!a.ContainsKey("username")) a["username"] = id;
            string name = a["username"];
            Later(() =>
            {
                Store s = Load();
                if (Find(s, type, id) != null || s.Users.Any(u => u.Attribs.ContainsKey("username") && u.Attribs["username"] == name))
                {
                    UserProfile.CreateFailed(Exists(), tag);
                    return;
                }
                UserRec r = new UserRec { Id = ++s.NextId, Attribs = a, LastLogin = Now };
                r.Logins.Add(Key(type, id));
                if (Key(type, id) != Key("username", name)) r.Logins.Add(Key("username", name));
                s.Users.Add(r);
                Save(s);
                UserProfile.Created(Fill(new PBUser(type, id), r), tag);
            });
        }

        internal static void Login(PBUser u, string tag)
        {
            Run(u, e => UserProfile.LoginFailed(e, tag), (s, r) => { r.LastLogin = Now; Save(s); UserProfile.LoggedIn(Fill(u, r), tag); });
        }

        internal static void RefreshProfile(PBUser u, string tag)
        {
            Run(u, e => UserProfile.RetrieveFailed(e, tag), (s, r) => UserProfile.Retrieved(Fill(u, r), tag));
        }

        internal static void UpdateProfile(PBUser u, string tag)
        {
            Dictionary<string, string> changed = new Dictionary<string, string>(u.changed);
            u.changed.Clear();
            Run(u, e => UserProfile.UpdateFailed(e, tag), (s, r) =>
            {
                string name;
                if (changed.TryGetValue("username", out name) && s.Users.Any(o => o != r && o.Attribs.ContainsKey("username") && o.Attribs["username"] == name))
                {
                    UserProfile.UpdateFailed(Exists(), tag);
                    return;
                }
                foreach (KeyValuePair<string, string> kv in changed)
                    r.Attribs[kv.Key] = kv.Value;
                if (name != null)
                {
                    r.Logins.RemoveAll(l => l.StartsWith("username:"));
                    r.Logins.Add(Key("username", name));
                }
                Save(s);
                UserProfile.Updated(Fill(u, r), tag);
            });
        }

        internal static void Search(IDictionary<string, string> details, string tag)
        {
            Dictionary<string, string> want = new Dictionary<string, string>(details);
            Later(() => UserProfile.Searched(Load().Users.Where(r => want.All(d => r.Attribs.ContainsKey(d.Key) && string.Equals(r.Attribs[d.Key], d.Value, StringComparison.OrdinalIgnoreCase)))
                .Select(r => Fill(null, r)).ToList(), tag));
        }

        internal static void UpdateToken(PBUser u, string token, long expiresAt, string tag)
        {
            Run(u, e => Events.Social.TokenFailed(e, tag), (s, r) => { r.Tokens[token] = expiresAt; Save(s); Events.Social.Token(tag); });
        }

        internal static void RefreshScores(PBUser u, string tag)
        {
            Run(u, e => Scores.RetrieveFailed(e, tag), (s, r) => Scores.Retrieved(Fill(u, r), tag));
        }

        internal static void UpdateScores(PBUser u, Dictionary<string, string> values, string tag)
        {
            Run(u, e => Scores.UpdateFailed(e, tag), (s, r) =>
            {
                foreach (KeyValuePair<string, string> kv in values)
                {
                    double d;
                    if (!double.TryParse(kv.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
                    {
                        Scores.UpdateFailed(new PBException(-10005, "INVALID_SCORE", kv.Key + " is not a number"), tag);
                        return;
                    }
                    r.Scores[kv.Key] = d;
                }
                Save(s);
                Scores.Updated(Fill(u, r), tag);
            });
        }

        /// kind 0 reads the wallet, 1 credits and -1 debits it; a debit beyond the balance fails.
        internal static void Wallet(PBUser u, Dictionary<string, float> amounts, int kind, string tag)
        {
            Run(u, e => Events.Wallet.Failed(kind, e, tag), (s, r) =>
            {
                if (kind < 0 && amounts.Any(a => (r.Wallet.ContainsKey(a.Key) ? r.Wallet[a.Key] : 0f) < a.Value))
                {
                    Events.Wallet.Failed(kind, new PBException(-10010, "INSUFFICIENT_FUNDS", "Not enough currency"), tag);
                    return;
                }
                foreach (KeyValuePair<string, float> a in amounts ?? new Dictionary<string, float>())
                    r.Wallet[a.Key] = (r.Wallet.ContainsKey(a.Key) ? r.Wallet[a.Key] : 0f) + kind * a.Value;
                Save(s);
                Events.Wallet.Done(kind, Fill(u, r).wallet, tag);
            });
        }

        static PBAppState State(UserRec r, IEnumerable<string> keys)
        {
            PBAppState st = new PBAppState();
            foreach (string k in keys ?? r.State.Keys)
                if (r.State.ContainsKey(k)) st.entries.Add(new PBAppStateEntry { key = k, value = r.State[k] });
            return st;
        }

        internal static void FetchAppState(PBUser u, string version, List<string> keys, string tag)
        {
            List<string> k = keys == null ? null : new List<string>(keys);
            // A user who never stored any state has none to fetch: the server answers that as a failure.
            Run(u, e => Storage.Failed(false, e, tag), (s, r) =>
            {
                if (r.State.Count == 0) Storage.Failed(false, new PBException(-10009, "STATE_NOT_FOUND", "No stored state"), tag);
                else Storage.Done(false, Fill(u, r), version, State(r, k), tag);
            });
        }

        internal static void UpdateAppState(PBUser u, Dictionary<string, string> data, string version, string tag)
        {
            Dictionary<string, string> d = new Dictionary<string, string>(data);
            Run(u, e => Storage.Failed(true, e, tag), (s, r) =>
            {
                foreach (KeyValuePair<string, string> kv in d)
                    r.State[kv.Key] = kv.Value;
                Save(s);
                Storage.Done(true, Fill(u, r), version, State(r, null), tag);
            });
        }

        /// The board's entries, best score first, with ranks from 1.
        static List<LBEntry> Board(Store s, string lbId, Func<long, bool> keep = null)
        {
            Dictionary<long, double> b;
            if (!s.Boards.TryGetValue(lbId ?? "null", out b)) return new List<LBEntry>();
            List<LBEntry> list = b.OrderByDescending(e => e.Value).Where(e => ById(s, e.Key) != null)
                .Select((e, i) => new LBEntry { user = Fill(null, ById(s, e.Key)), score = e.Value, rank = i + 1 }).ToList();
            if (keep != null) list = list.Where(e => keep(e.user.id)).ToList();
            for (int i = 0; i < list.Count; i++) list[i].rank_friends = i + 1;
            return list;
        }

        static PBLeaderboard LB(string lbId, IEnumerable<LBEntry> entries, long total)
        {
            return new PBLeaderboard { lb_id = lbId, type = "global", entries = entries.ToList(), total_entries = total };
        }

        internal static void FetchLeaderboards(PBUser u, int start, int limit, string lbId, string tag)
        {
            Run(u, e => Leaderboards.UserFailed(e, tag), (s, r) =>
            {
                List<LBEntry> all = Board(s, lbId), friends = Board(s, lbId, id => id == r.Id || r.Friends.Contains(id));
                Leaderboards.User(all.FirstOrDefault(e => e.user.id == r.Id), LB(lbId, all.Skip(start).Take(limit), all.Count), LB(lbId, friends, friends.Count), tag);
            });
        }

        internal static void FetchNearby(PBUser u, string lbId, int top, int higher, int lower, string tag)
        {
            Run(u, e => Leaderboards.NearbyFailed(e, tag), (s, r) =>
            {
                List<LBEntry> all = Board(s, lbId);
                int me = all.FindIndex(e => e.user.id == r.Id);
                List<LBEntry> near = me < 0 ? new List<LBEntry>() : all.Skip(Math.Max(0, me - Math.Max(0, higher))).Take(Math.Max(0, higher) + Math.Max(0, lower) + 1).ToList();
                Leaderboards.Nearby(me < 0 ? null : all[me], LB(lbId, near, all.Count), LB(lbId, all.Take(top), all.Count), tag);
            });
        }

        internal static void FetchMyEntry(PBUser u, string lbId, string tag)
        {
            Run(u, e => Leaderboards.EntryFailed(e, tag), (s, r) =>
            {
                List<LBEntry> all = Board(s, lbId);
                Leaderboards.Entry(all.FirstOrDefault(e => e.user.id == r.Id) ?? new LBEntry { user = Fill(null, r) }, all.Count, lbId, tag);
            });
        }

        static SessionResult Opposite(SessionResult r) { return r == SessionResult.Win ? SessionResult.Loss : r == SessionResult.Loss ? SessionResult.Win : r; }

        /// Records the match, adds both scores to the league's board (the global "null" board without a
        /// league), counts played/wins/losses in the profile scores and tells the opponent.
        internal static void CompleteSession(PBUser sender, PBUser receiver, double myScore, double oppnScore, SessionResult result, string leagueId, bool isReply, Dictionary<string, string> attribs, bool notify, string tag)
        {
            attribs = new Dictionary<string, string>(attribs ?? new Dictionary<string, string>());
            Later(() => CompleteSession(sender, receiver, myScore, oppnScore, result, leagueId, isReply, attribs, notify, tag, Load()));
        }

        static void CompleteSession(PBUser sender, PBUser receiver, double myScore, double oppnScore, SessionResult result, string leagueId, bool isReply, Dictionary<string, string> attribs, bool notify, string tag, Store s)
        {
            UserRec from = Find(s, sender), to = Find(s, receiver);
            if (from == null || to == null)
            {
                Events.Sessions.Failed(NotFound(), tag);
                return;
            }
            SessionRec rec = new SessionRec { Id = Guid.NewGuid().ToString("N"), LeagueId = leagueId, Result = result.ToString(), Time = Now, From = from.Id, To = to.Id, FromScore = myScore, ToScore = oppnScore, Attribs = attribs };
            s.Sessions.Add(rec);
            string lbId = string.IsNullOrEmpty(leagueId) ? "null" : leagueId;
            if (!s.Boards.ContainsKey(lbId)) s.Boards[lbId] = new Dictionary<long, double>();
            Dictionary<long, double> board = s.Boards[lbId];
            board[from.Id] = (board.ContainsKey(from.Id) ? board[from.Id] : 0) + myScore;
            board[to.Id] = (board.ContainsKey(to.Id) ? board[to.Id] : 0) + oppnScore;
            Count(from, result);
            Count(to, Opposite(result));
            if (notify) s.Notes.Add(new NoteRec { To = to.Id, Type = PBMsgType.SessionPlayed, Ref = rec.Id });
            Save(s);
            PBUser f = Fill(sender, from), t = Fill(receiver, to);
            PBSession sess = new PBSession { sess_id = rec.Id, league_id = leagueId, start_time_timestamp = rec.Time, attribs = rec.Attribs, current_initiator = f };
            sess.round_scores[f] = new RoundScore { user = f, score = myScore, result = result, extra = rec.Attribs };
            sess.round_scores[t] = new RoundScore { user = t, score = oppnScore, result = Opposite(result) };
            Events.Sessions.Sent(sess, f, result, isReply, tag);
        }

        static void Count(UserRec r, SessionResult res)
        {
            string key = res == SessionResult.Win ? "wins" : res == SessionResult.Loss ? "losses" : null;
            r.Scores["played"] = (r.Scores.ContainsKey("played") ? r.Scores["played"] : 0) + 1;
            if (key != null) r.Scores[key] = (r.Scores.ContainsKey(key) ? r.Scores[key] : 0) + 1;
        }

        /// The session as the given player's history shows it.
        static PBHistoryRecord Record(Store s, SessionRec x, UserRec owner)
        {
            bool mine = x.From == owner.Id;
            UserRec other = ById(s, mine ? x.To : x.From);
            SessionResult res = (SessionResult)Enum.Parse(typeof(SessionResult), x.Result);
            PBUser creator = Fill(null, ById(s, x.From));
            return new PBHistoryRecord
            {
                sess_id = x.Id, league_id = x.LeagueId, start_time_timestamp = x.Time,
                creator = creator, owner = mine ? creator : Fill(null, owner), oppn = mine ? Fill(null, other) : creator,
                result = (mine ? res : Opposite(res)).ToString(),
                my_score = mine ? x.FromScore : x.ToScore, oppn_score = mine ? x.ToScore : x.FromScore,
                my_custom_data = mine ? x.Attribs : null, oppn_custom_data = mine ? null : x.Attribs
            };
        }

        internal static void FetchHistory(PBUser u, int start, int limit, SortOrder order, string tag)
        {
            Run(u, e => UserProfile.HistoryFailed(e, tag), (s, r) =>
            {
                IEnumerable<SessionRec> mine = s.Sessions.Where(x => (x.From == r.Id || x.To == r.Id) && ById(s, x.From) != null && ById(s, x.To) != null);
                List<SessionRec> all = (order == SortOrder.Desc ? mine.OrderByDescending(x => x.Time) : mine.OrderBy(x => x.Time)).ToList();
                List<PBHistoryRecord> page = all.Skip(start).Take(limit).Select(x => Record(s, x, r)).ToList();
                UserProfile.History(Fill(u, r), page, start + page.Count < all.Count ? start + page.Count : -1, tag);
            });
        }

        /// Other users that match every custom query on their attributes, lowest "rank" score first.
        internal static void FindOpponents(PBUser u, LobbyFilter filter, int limit, Dictionary<string, string> queries, string tag)
        {
            Run(u, e => Lobby.Failed(e, tag), (s, r) =>
            {
                IEnumerable<UserRec> others = s.Users.Where(o => o != r && (queries == null || queries.All(q => o.Attribs.ContainsKey(q.Key) && o.Attribs[q.Key] == q.Value)));
                Func<UserRec, double> rank = o => o.Scores.ContainsKey("rank") ? o.Scores["rank"] : 0;
                others = filter == LobbyFilter.PROFILE_SCORES_ASCENDING ? others.OrderBy(rank) : others.OrderByDescending(rank);
                Lobby.Found(others.Take(limit).Select(o => Fill(null, o)).ToList(), tag);
            });
        }

        static bool Playing(UserRec r) { return Now - r.LastLogin < 7 * 86400; }

        internal static void FetchFriends(PBUser u, SocialFilterMode mode, int start, int limit, string tag)
        {
            Run(u, e => Events.Social.FriendsFailed(e, tag), (s, r) =>
            {
                IEnumerable<UserRec> f = r.Friends.Select(id => ById(s, id)).Where(o => o != null);
                if (mode != SocialFilterMode.FRIENDS) f = f.Where(o => Playing(o) == (mode == SocialFilterMode.PLAYING_FRIENDS));
                Events.Social.Friends(f.Skip(start).Take(limit).Select(o => new PBFriend { id = "" + o.Id, attrs = new Dictionary<string, string>(o.Attribs), user = Fill(null, o), status = Playing(o) ? PBFriendStatus.Playing : PBFriendStatus.Idle }).ToList(), tag);
            });
        }

        internal static void SendFriendRequests(PBUser u, List<PBUser> users, string tag)
        {
            Run(u, e => Events.Social.SendFailed(e, tag), (s, r) =>
            {
                long sent = 0;
                foreach (UserRec to in users.Select(x => Find(s, x)).Where(x => x != null && x != r && !r.Friends.Contains(x.Id)))
                {
                    RequestRec q = new RequestRec { Id = Guid.NewGuid().ToString("N"), From = r.Id, To = to.Id, Time = Now, Expiry = Now + 7 * 86400 };
                    s.FriendRequests.Add(q);
                    s.Notes.Add(new NoteRec { To = to.Id, Type = PBMsgType.RequestFriend, Ref = q.Id });
                    sent++;
                }
                Save(s);
                Events.Social.Sent(sent, tag);
            });
        }

        static PBFriendRequest FriendRequest(Store s, RequestRec q)
        {
            return new PBFriendRequest { req_id = q.Id, expiry = DateTimeOffset.FromUnixTimeSeconds(q.Expiry).UtcDateTime, sender = Fill(null, ById(s, q.From)) };
        }

        internal static void ListFriendRequests(PBUser u, string tag)
        {
            Run(u, e => Events.Social.RequestsFailed(e, tag), (s, r) =>
                Events.Social.Requests(s.FriendRequests.Where(q => q.To == r.Id && q.Expiry > Now && ById(s, q.From) != null).Select(q => FriendRequest(s, q)).ToList(), tag));
        }

        internal static void FriendRequestReply(PBUser u, PBFriendRequest request, bool accept, string tag)
        {
            Run(u, e => Events.Social.ReplyFailed(e, tag), (s, r) =>
            {
                RequestRec q = s.FriendRequests.FirstOrDefault(x => x.Id == request.req_id && x.To == r.Id);
                UserRec from = q == null ? null : ById(s, q.From);
                if (q == null)
                {
                    Events.Social.ReplyFailed(new PBException(-10006, "REQUEST_NOT_FOUND", "No such friend request"), tag);
                    return;
                }
                s.FriendRequests.Remove(q);
                if (accept && from != null && !r.Friends.Contains(from.Id))
                {
                    r.Friends.Add(from.Id);
                    from.Friends.Add(r.Id);
                }
                Save(s);
                Events.Social.Replied(tag);
            });
        }

        static PBGiftRequest Gift(Store s, RequestRec q, string id)
        {
            PBGiftItem item = new PBGiftItem();
            item.update((Dictionary<string, object>)MiniJSON.Json.Deserialize(q.Item) ?? new Dictionary<string, object>());
            PBGiftRequest g = new PBGiftRequest { request_id = id, sender = Fill(null, ById(s, q.From)), dir = PBGiftRequestDirection.S2R, expiry_timestamp = q.Expiry };
            g.items.Add(item);
            return g;
        }

        /// A gift goes to every friend of the sender.
        internal static void SendGift(PBUser u, List<PBGiftItem> items, long expirySec, string tag)
        {
            string item = JsonConvert.SerializeObject(items.Where(i => i != null).SelectMany(i => i.attribs).GroupBy(kv => kv.Key).ToDictionary(g => g.Key, g => g.Last().Value));
            Run(u, e => Gifts.SendFailed(e, tag), (s, r) =>
            {
                string id = Guid.NewGuid().ToString("N");
                RequestRec q = null;
                foreach (long to in r.Friends)
                {
                    q = new RequestRec { Id = id + "_" + to, From = r.Id, To = to, Time = Now, Expiry = Now + expirySec, Item = item };
                    s.Gifts.Add(q);
                    s.Notes.Add(new NoteRec { To = to, Type = PBMsgType.SendGift, Ref = q.Id });
                }
                Save(s);
                Gifts.Sent(Gift(s, q ?? new RequestRec { From = r.Id, Time = Now, Expiry = Now + expirySec, Item = item }, id), tag);
            });
        }

        internal static void ListGifts(PBUser u, int start, int limit, SortOrder order, string tag)
        {
            Run(u, e => Gifts.ListFailed(e, tag), (s, r) =>
            {
                IEnumerable<RequestRec> mine = s.Gifts.Where(q => q.To == r.Id && ById(s, q.From) != null);
                mine = order == SortOrder.Desc ? mine.OrderByDescending(q => q.Time) : mine.OrderBy(q => q.Time);
                Gifts.Listed(mine.Skip(start).Take(limit).Select(q => Gift(s, q, q.Id)).ToList(), tag);
            });
        }

        internal static void GiftReply(PBUser u, PBGiftRequest request, IList<PBGiftItem> items, bool accept, string tag)
        {
            Run(u, e => Gifts.ReplyFailed(e, tag), (s, r) =>
            {
                RequestRec q = s.Gifts.FirstOrDefault(x => x.Id == request.request_id && x.To == r.Id);
                if (q == null || q.Expiry < Now)
                {
                    Gifts.ReplyFailed(new PBException(-10007, q == null ? "REQUEST_NOT_FOUND" : "REQUEST_EXPIRED", "Gift cannot be claimed"), tag);
                    return;
                }
                PBGiftRequest g = Gift(s, q, q.Id);
                s.Gifts.Remove(q);
                Save(s);
                Gifts.Replied(g, accept, g.items, tag);
            });
        }

        static List<PBLeague> Leagues(Store s)
        {
            return s.Leagues.Select(j =>
            {
                PBLeague l = new PBLeague();
                l.Update((Dictionary<string, object>)MiniJSON.Json.Deserialize(j));
                return l;
            }).ToList();
        }

        /// Leagues are kept as league objects (see PBLeague.Update) in the store's Leagues list.
        internal static void FetchLeagues(bool running, uint start, uint limit, string tag)
        {
            Later(() =>
            {
                long now = Now;
                Events.Leagues.Listed(running, Leagues(Load()).Where(l => running ? l.start_time_timestamp <= now && now < l.end_time_timestamp : l.start_time_timestamp > now)
                    .OrderBy(l => l.start_time_timestamp).Skip((int)Math.Min((long)start, int.MaxValue)).Take((int)Math.Min((long)limit, int.MaxValue)).ToList(), tag);
            });
        }

        internal static void FetchLeague(string leagueId, string tag)
        {
            Later(() =>
            {
                PBLeague l = Leagues(Load()).FirstOrDefault(x => x.league_id == leagueId);
                if (l == null) Events.Leagues.DetailsFailed(new PBException(-10008, "LEAGUE_NOT_FOUND", "No such league"), tag);
                else Events.Leagues.Details(l, tag);
            });
        }

        internal static void Device(PBUser u, string token, bool on, string tag)
        {
            Run(u, e => Notifications.RegisterFailed(on, e, tag), (s, r) => { r.DeviceToken = token; Save(s); Notifications.Registered(on, tag); });
        }

        /// A push message is kept in the store's Pushes list.
        internal static void Post(PBUser u, string msg, Dictionary<string, string> customData, string tag)
        {
            Run(u, e => Notifications.PostFailed(e, tag), (s, r) =>
            {
                s.Pushes.Add(r.Id + ": " + msg + (customData == null ? "" : " " + JsonConvert.SerializeObject(customData)));
                Save(s);
                Notifications.Posted(tag);
            });
        }

        /// The loop polls on the next frame and then every notification_poll_interval seconds; a single
        /// poll runs on the next frame.
        internal static void StartPolling(PBUser u, bool once, string tag)
        {
            if (once)
            {
                Later(() => Poll(u, tag));
                return;
            }
            pollUser = u;
            pollTag = tag;
            nextPoll = float.MaxValue;
            Later(() => nextPoll = 0f);
        }

        internal static void StopPolling() { pollUser = null; }

        /// Hands over and removes the user's waiting messages, up to the message limit.
        static void Poll(PBUser u, string tag)
        {
            Store s = Load();
            UserRec r = Find(s, u);
            if (r == null)
            {
                Notifications.ReqFailed(NotFound(), tag);
                return;
            }
            int max = PBManager.instance != null ? PBManager.instance.notification_msg_limit : 50;
            List<NoteRec> notes = s.Notes.Where(n => n.To == r.Id).Take(max).ToList();
            List<PBNotificationMessage> msgs = new List<PBNotificationMessage>();
            PBUser me = Fill(null, r);
            foreach (NoteRec n in notes)
            {
                s.Notes.Remove(n);
                SessionRec x = s.Sessions.FirstOrDefault(o => o.Id == n.Ref);
                RequestRec f = s.FriendRequests.FirstOrDefault(o => o.Id == n.Ref), g = s.Gifts.FirstOrDefault(o => o.Id == n.Ref);
                object data = x != null && ById(s, x.From) != null ? Record(s, x, r) : f != null && ById(s, f.From) != null ? FriendRequest(s, f) : g != null && ById(s, g.From) != null ? (object)Gift(s, g, g.Id) : null;
                if (data != null) msgs.Add(new PBNotificationMessage { type = n.Type, data = data, data_type = data.GetType(), receiver = me });
            }
            if (notes.Count > 0) Save(s);
            Notifications.Received(msgs, tag);
        }
    }
}
