// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): signs in the
// local player named by GAME_PLAYER_NAME and keeps the scores and achievement progress reported to it
// in Application.persistentDataPath/playgames.json; answers arrive a frame after the call. No network.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new PlayGamesClientConfiguration();

        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public string userName { get { return Instance.userName; } }
            public string id { get { return authenticated ? "g" + userName.GetHashCode().ToString("x8") : "0"; } }
            public bool isFriend { get { return false; } }
            public UserState state { get { return authenticated ? UserState.Online : UserState.Offline; } }
            public Texture2D image { get { return null; } }
            public bool authenticated { get { return Instance.authenticated; } }
            public bool underage { get { return false; } }
            public IUserProfile[] friends { get { return new IUserProfile[0]; } }
            public void Authenticate(Action<bool> callback) { Instance.Authenticate(callback); }
            public void Authenticate(Action<bool, string> callback) { Instance.Authenticate(ok => { if (callback != null) callback(ok, ok ? null : "Not initialized"); }); }
            public void LoadFriends(Action<bool> callback) { Playblazer.PBServer.Later(() => { if (callback != null) callback(authenticated); }); }
        }

        class Store
        {
            public bool SignedIn;
            public Dictionary<string, long> Scores = new Dictionary<string, long>();
            public Dictionary<string, double> Achievements = new Dictionary<string, double>();
        }

        static PlayGamesPlatform instance;
        readonly LocalUser user = new LocalUser();
        static PlayGamesClientConfiguration configuration;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform();
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration config) { configuration = config; }

        /// Makes this the platform that sign-in, scores and achievements go to.
        public static PlayGamesPlatform Activate()
        {
            if (configuration == null) configuration = PlayGamesClientConfiguration.DefaultConfiguration;
            Social.Active = Instance;
            return Instance;
        }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playgames.json"); } }
        static Store Load() { return File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store(); }

        static void Save(Store s)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(s, Formatting.Indented));
        }

        public string userName
        {
            get
            {
                string n = Environment.GetEnvironmentVariable("GAME_PLAYER_NAME");
                return authenticated ? (string.IsNullOrEmpty(n) ? "Player" : n.Trim()) : string.Empty;
            }
        }

        public bool authenticated { get { return configuration != null && Load().SignedIn; } }
        public ILocalUser localUser { get { return user; } }
        /// <summary>
        /// Both show nothing here, while the plugin opens the Play Games achievements and
        /// leaderboard screens.
        /// </summary>
        public void ShowAchievementsUI() { }
        public void ShowLeaderboardUI() { }

        public void Authenticate(Action<bool> callback)
        {
            // Succeeds without any sign-in screen whenever InitializeInstance or Activate has set
            // a configuration. The plugin shows Google sign-in, which the player can cancel.
            bool ok = configuration != null;
            if (ok)
            {
                Store s = Load();
                s.SignedIn = true;
                Save(s);
            }
            Playblazer.PBServer.Later(() => { if (callback != null) callback(ok); });
        }

        public void SignOut()
        {
            Store s = Load();
            s.SignedIn = false;
            Save(s);
        }

        /// Keeps the best score per leaderboard; fails when nobody is signed in.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // Only a higher score replaces the stored one, while a Play Games leaderboard can be
            // set to rank lower scores as better.
            Store s = Load();
            bool ok = authenticated && !string.IsNullOrEmpty(board);
            if (ok && (!s.Scores.ContainsKey(board) || s.Scores[board] < score))
            {
                s.Scores[board] = score;
                Save(s);
            }
            Playblazer.PBServer.Later(() => { if (callback != null) callback(ok); });
        }

        /// Keeps the highest progress (0..100) per achievement; fails when nobody is signed in.
        public void ReportProgress(string achievement, double progress, Action<bool> callback)
        {
            Store s = Load();
            bool ok = authenticated && !string.IsNullOrEmpty(achievement);
            if (ok && (!s.Achievements.ContainsKey(achievement) || s.Achievements[achievement] < progress))
            {
                s.Achievements[achievement] = Math.Min(100.0, progress);
                Save(s);
            }
            Playblazer.PBServer.Later(() => { if (callback != null) callback(ok); });
        }
    }
}
