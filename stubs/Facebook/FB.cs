// Stand-in for the Facebook SDK for Unity (Facebook.Unity): sign-in of the local player named by
// GAME_PLAYER_NAME and a local Graph API ("me" profile, scores, feed/photo posts, app requests) kept in
// Application.persistentDataPath/facebook.json. Answers arrive a frame after the call. No network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public enum HttpMethod { GET, POST, DELETE }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult { }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
        public DateTime ExpirationTime { get; internal set; }
    }

    class FBResult : IGraphResult, ILoginResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        class Store
        {
            public bool LoggedIn;
            public Dictionary<string, Dictionary<string, string>> Scores = new Dictionary<string, Dictionary<string, string>>();
            public List<Dictionary<string, string>> Posts = new List<Dictionary<string, string>>();
            public List<Dictionary<string, string>> SentRequests = new List<Dictionary<string, string>>();
            public List<Dictionary<string, object>> ReceivedRequests = new List<Dictionary<string, object>>();
        }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "facebook.json"); } }
        static Store Load() { return File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store(); }

        static void Save(Store s)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(s, Formatting.Indented));
        }

        static string PlayerName
        {
            get
            {
                string n = Environment.GetEnvironmentVariable("GAME_PLAYER_NAME");
                return string.IsNullOrEmpty(n) ? "Player" : n.Trim();
            }
        }

        /// A stable numeric id made from the player's name.
        static string UserId
        {
            get
            {
                uint h = 2166136261;
                foreach (char c in PlayerName) h = (h ^ c) * 16777619;
                return "10" + h.ToString("D10");
            }
        }

        /// <summary>
        /// Sign-in is read from the local file, and CurrentAccessToken is created or cleared to
        /// match it. The SDK's property only reports whether a current, unexpired token exists.
        /// </summary>
        public static bool IsLoggedIn
        {
            get
            {
                bool on = Load().LoggedIn;
                if (on && AccessToken.CurrentAccessToken == null)
                    AccessToken.CurrentAccessToken = new AccessToken { TokenString = "local-" + UserId, UserId = UserId, ExpirationTime = DateTime.UtcNow.AddDays(60) };
                else if (!on)
                    AccessToken.CurrentAccessToken = null;
                return on;
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // The permissions are ignored and no dialog shows, so sign-in always succeeds. With
            // the SDK, the player can cancel or refuse, which sets Cancelled or Error on the
            // result.
            Store s = Load();
            s.LoggedIn = true;
            Save(s);
            _ = IsLoggedIn;
            Playblazer.PBServer.Later(() => { if (callback != null) callback(new FBResult { AccessToken = AccessToken.CurrentAccessToken, ResultDictionary = new Dictionary<string, object> { { "user_id", UserId } } }); });
        }

        public static void LogOut()
        {
            Store s = Load();
            s.LoggedIn = false;
            Save(s);
            AccessToken.CurrentAccessToken = null;
        }

        /// Answers "me[?fields=..]", "me/scores", "me/apprequests" (GET) and keeps posts to "me/feed",
        /// "me/photos", "me/scores", "me/apprequests" and "me/<app>:<action>" (POST).
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            FBResult r = new FBResult();
            Store s = Load();
            string path = query.Split('?')[0].Trim('/');
            Dictionary<string, string> form = formData == null ? new Dictionary<string, string>() : new Dictionary<string, string>(formData);
            // Only the paths named above are answered. Any other Graph path or method gives an
            // "Unsupported request" error instead of a Graph API reply.
            if (!s.LoggedIn)
                r.Error = "An active access token must be used to query information about the current user.";
            else if (method == HttpMethod.GET && path == "me")
                r.ResultDictionary = Me(query);
            else if (method == HttpMethod.GET && path == "me/scores")
                r.ResultDictionary = new Dictionary<string, object> { { "data", s.Scores.Select(kv => (object)new Dictionary<string, object> { { "type", kv.Key }, { "score", long.Parse(kv.Value["score"]) }, { "user", Me("me?fields=id,name") } }).ToList() } };
            else if (method == HttpMethod.GET && path == "me/apprequests")
                r.ResultDictionary = new Dictionary<string, object> { { "data", s.ReceivedRequests.Cast<object>().ToList() } };
            else if (method == HttpMethod.POST && path.StartsWith("me/"))
            {
                if (path == "me/scores")
                    s.Scores[form.ContainsKey("type") ? form["type"] : "score"] = form;
                else if (path == "me/apprequests")
                    s.SentRequests.Add(form);
                else
                {
                    form["path"] = path;
                    s.Posts.Add(form);
                }
                Save(s);
                r.ResultDictionary = new Dictionary<string, object> { { "id", UserId + "_" + (s.Posts.Count + s.SentRequests.Count) }, { "success", true } };
            }
            else
                r.Error = "Unsupported request: " + method + " " + query;
            Playblazer.PBServer.Later(() => { if (callback != null) callback(r); });
        }

        static Dictionary<string, object> Me(string query)
        {
            string[] parts = PlayerName.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            // The picture is always a silhouette with no image behind it, unlike the Graph API,
            // which returns the profile picture's address.
            Dictionary<string, object> all = new Dictionary<string, object>
            {
                { "id", UserId }, { "name", PlayerName }, { "first_name", parts.Length > 0 ? parts[0] : "" }, { "last_name", parts.Length > 1 ? parts[1] : "" },
                { "email", PlayerName.Replace(' ', '.').ToLower() + "@localhost" },
                { "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", "" }, { "is_silhouette", true } } } } }
            };
            int at = query.IndexOf("fields=", StringComparison.Ordinal);
            if (at < 0) return all;
            List<string> fields = query.Substring(at + 7).Split('&')[0].Split(',').Select(f => f.Trim()).ToList();
            return all.Where(kv => kv.Key == "id" || fields.Contains(kv.Key)).ToDictionary(kv => kv.Key, kv => kv.Value);
        }
    }
}
