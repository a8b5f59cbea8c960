/*
 * Keeps client-side league and gift state built from server records. RG_League is filled either
 * from a server league record through Create and CopyFrom, or from JSON written by ToJson.
 * CopyFrom sorts the record's typed config blocks into leaderboard, reward, eligibility, custom
 * and platform lists. UpdateStatus then turns the copied countdown into a first status, and Update
 * counts it down each frame, moving UpComing to Started to Completed and raising the shared
 * status-changed event through the Status setter. RG_LeagueRewardData pairs a league with a
 * submitted score and writes that score into the matching leaderboard config. RG_Gifts keeps gifts
 * de-duplicated by request id and a running count of unclaimed, unexpired gifts that AddGift,
 * ClaimGift and CheckForExpiry adjust step by step.
 */
using System.Collections.Generic;
using Playblazer;
using System.IO;
using System;
using Newtonsoft.Json; //Export : Do not remove this comment.

namespace RG_Async
{
    /// <summary>
    /// A league as the client tracks it: the server's fields, the parsed config lists, and a status
    /// and countdown pair driven by the shared RG_AsyncMultiplayer clock.
    /// </summary>
    public class RG_League
    {
        /// <summary>
        /// Sets sentinel values: -1 for both timestamps and timeRemaining, None for status and null
        /// for every config list. CopyFrom relies on the null lists to create them only for the
        /// config types the server sends, and UpdateStatus acts only while status is None.
        /// </summary>
        public RG_League()
        {
            // type holds the full type name. Create(string) only deserializes JSON whose text
            // contains this name, so the value has to be written out by ToJson.
            type = typeof(RG_League).ToString();
            id = string.Empty;
            userName = string.Empty;
            type_id = string.Empty;
            status = RG_AsyncMultiplayer.RG_LeagueStatus.None;
            startTimeStamp = -1;
            endTimeStamp = -1;
            timeRemaining = -1;
            name = string.Empty;
            description = string.Empty;
            bIsEligible = false;
            bIsCrossPlatform = false;
            eligiblityConfigs = null;
            rewardConfigs = null;
            customConfigs = null;
            leaderboardConfigs = null;
            platformConfigs = null;
        }

        public string type { get; set; }
        public string id { get; set; }
        public string userName { get; set; }
        public string type_id { get; set; }
        public string game_id { get; set; }
        public string device { get; set; }

        public bool bIsEligible { get; set; }
        /// <summary>
        /// Set by CopyFrom when any platform config is cross-platform; only Clear resets it.
        /// </summary>
        public bool bIsCrossPlatform { get; set; } 

        /// <summary>
        /// Backing value for Status. Clear writes it directly, so a reset raises no change event.
        /// </summary>
        private RG_AsyncMultiplayer.RG_LeagueStatus status { get; set; }

        /// <summary>
        /// The setter acts only on a real change and raises OnLeagueStatusChangedEvent with the old
        /// and new status, except when the old status is None. So the first status assigned after
        /// construction, after Clear or during JSON deserialization is silent, while a step such as
        /// UpComing to Started in Update notifies listeners.
        /// </summary>
        public RG_AsyncMultiplayer.RG_LeagueStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                if (status != value)
                {
                    RG_AsyncMultiplayer.RG_LeagueStatus previousStatus = status;
                    status = value;
                    if ((previousStatus != RG_AsyncMultiplayer.RG_LeagueStatus.None) && (null != RG_AsyncMultiplayer.OnLeagueStatusChangedEvent))
                    {
                        RG_AsyncMultiplayer.OnLeagueStatusChangedEvent(this, previousStatus, status, null);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the first status from the codes CopyFrom loaded into timeRemaining: -2 means
        /// upcoming, -1 completed, and any positive value running. It only acts while status is
        /// None, so later calls leave an assigned status alone. A timeRemaining of 0 matches none
        /// of the cases, and the status stays None.
        /// </summary>
        public void UpdateStatus()
        {
            if (RG_AsyncMultiplayer.RG_LeagueStatus.None == status)
            {
                if (IsUpcoming)
                {
                    // For an upcoming league the countdown becomes the seconds until start on the
                    // shared clock. For example, start 1000 and now 940 give 60, and the offset
                    // raises it to 90. A result at or below zero gets no offset.
                    timeRemaining = startTimeStamp - RG_AsyncMultiplayer.Instance.TimeInSeconds;
                    if (timeRemaining > 0)
                        timeRemaining += timeOffsetSec;

                    Status = RG_AsyncMultiplayer.RG_LeagueStatus.UpComing;
                }
                else if (IsCompleted)
                {
                    Status = RG_AsyncMultiplayer.RG_LeagueStatus.Completed;
                }
                else if (IsRunning)
                {
                    Status = RG_AsyncMultiplayer.RG_LeagueStatus.Started;
                }
            }
        }

        /// <summary>
        /// Recomputes the countdown from the shared clock instead of relying on the subtraction in
        /// Update. While Started it counts to endTimeStamp, while UpComing to startTimeStamp, and a
        /// positive result gets timeOffsetSec added. Other statuses are left untouched.
        /// </summary>
        public void RefreshTimeRemaining()
        {
            if (status == RG_AsyncMultiplayer.RG_LeagueStatus.Started || (status == RG_AsyncMultiplayer.RG_LeagueStatus.UpComing))
            {
                // An endTimeStamp of 0 marks a started league with no end, the same test Update
                // uses. Its timeRemaining is kept rather than being replaced by 0 minus the
                // current time.
                if ((0 == endTimeStamp) && (RG_AsyncMultiplayer.RG_LeagueStatus.Started == status))
                    return;
                timeRemaining = ((status == RG_AsyncMultiplayer.RG_LeagueStatus.Started) ? endTimeStamp : startTimeStamp) - RG_AsyncMultiplayer.Instance.TimeInSeconds;
                if (timeRemaining > 0)
                    timeRemaining += timeOffsetSec;
            }
        }

        /// <summary>
        /// Seconds on the same scale as RG_AsyncMultiplayer.Instance.TimeInSeconds, since the two
        /// are subtracted; -1 until CopyFrom sets it.
        /// </summary>
        public long startTimeStamp
        {
            get;
            set;
        }

        /// <summary>
        /// A value of 0 marks a league with no end for Update, RefreshTimeRemaining and IsEndless.
        /// </summary>
        public long endTimeStamp
        {
            get;
            set;
        }

        /// <summary>
        /// Seconds left in the current phase once a status is set. Before that, CopyFrom stores the
        /// server value, where IsUpcoming and IsCompleted read -2 and -1 as codes rather than
        /// durations. It is a double so Update can subtract fractional frame deltas.
        /// </summary>
        public double timeRemaining
        {
            get;
            set;
        }

        public string name { get; set; }
        public string description { get; set; }

        public List<RG_EligiblityConfig> eligiblityConfigs { get; set; }
        public List<RG_RewardConfig> rewardConfigs { get; set; }
        public List<RG_CustomConfig> customConfigs { get; set; }
        public List<RG_LeaderboardConfig> leaderboardConfigs { get; set; }
        public List<RG_PlatformConfig> platformConfigs { get; set; }

        /// <summary>
        /// Static, so all leagues share it: 30 seconds are added to every positive countdown
        /// computed from the clock.
        /// </summary>
        static long timeOffsetSec = 30;
        public long TimeOffset
        {
            get
            {
                return timeOffsetSec;
            }
        }

        /// <summary>
        /// True only when endTimeStamp and timeRemaining are both 0. calculateTimeRemaining uses it
        /// to skip recomputation.
        /// </summary>
        public bool IsEndless
        {
            get
            {
                return ((0 == endTimeStamp) && (0 == timeRemaining));
            }
        }

        /// <summary>
        /// Any positive server countdown counts as running. UpdateStatus tests this only after the
        /// upcoming and completed codes.
        /// </summary>
        bool IsRunning
        {
            get
            {
                return (timeRemaining > 0);
            }
        }

        bool IsUpcoming
        {
            get
            {
                return (-2 == timeRemaining);
            }
        }

        bool IsCompleted
        {
            get
            {
                return (-1 == timeRemaining);
            }
        }

        /// <summary>
        /// Formats timeRemaining as two-digit days, hours, minutes and seconds. For example, 93784
        /// seconds gives 01D : 02H : 03M : 04S. The -1 and -2 codes, and anything lower, give an
        /// empty string.
        /// </summary>
        public string TimeRemainingStr
        {
            get
            {
                string ret = string.Empty;
                if (-1 < timeRemaining)
                {
                    TimeSpan t = TimeSpan.FromSeconds(timeRemaining);
                    ret = string.Format("{0:D2}D : {1:D2}H : {2:D2}M : {3:D2}S", t.Days, t.Hours, t.Minutes, t.Seconds);
                }
                return ret;
            }
        }

        /// <summary>
        /// Reloads this league from a server record, but only when the record's start_time is set;
        /// otherwise nothing changes. Config lists are emptied rather than replaced, then each
        /// config block is routed by its case-insensitive config_type, and unknown types are
        /// ignored. Status is not changed here: UpdateStatus is what turns the copied timeRemaining
        /// into a status, and it does so only while status is None.
        /// </summary>
        public void CopyFrom(PBLeague l)
        {
            if (DateTime.MinValue != l.start_time)
            {
                id = l.league_id;
                name = l.name;
                description = l.description;

                startTimeStamp = l.start_time_timestamp;
                endTimeStamp = l.end_time_timestamp;
                // Copies the server countdown including its -2 and -1 codes, which UpdateStatus
                // reads.
                timeRemaining = l.remaining_time;

                // Emptying keeps the existing list objects, so a reload replaces their content.
                // Lists for config types never sent stay null.
                if (null != leaderboardConfigs) leaderboardConfigs.Clear();
                if (null != rewardConfigs) rewardConfigs.Clear();
                if (null != eligiblityConfigs) eligiblityConfigs.Clear();
                if (null != customConfigs) customConfigs.Clear();
                if (null != platformConfigs) platformConfigs.Clear();

                foreach (PBLeagueConfig c in l.configs)
                {
                    if (c.config_type.ToLower() == "leaderboards")
                    {
                        // config_data is used only when its runtime type is exactly List<object>;
                        // any other shape is skipped for this block. Each element is read as a
                        // string-keyed dictionary, and elements that Create rejects because they
                        // are null or empty are dropped.
                        if (typeof(List<System.Object>) == c.config_data.GetType())
                        {
                            if (null == leaderboardConfigs) leaderboardConfigs = new List<RG_LeaderboardConfig>();
                            foreach (Dictionary<string, System.Object> dict in (List<System.Object>)c.config_data)
                            {
                                RG_LeaderboardConfig lb = RG_LeaderboardConfig.Create(dict);
                                if (null != lb)
                                {
                                    leaderboardConfigs.Add(lb);
                                }
                            }
                        }
                    }
                    else if (c.config_type.ToLower() == "rewards")
                    {
                        if (typeof(List<Object>) == c.config_data.GetType())
                        {
                            if (null == rewardConfigs) rewardConfigs = new List<RG_RewardConfig>();
                            foreach (System.Object o in (List<System.Object>)c.config_data)
                            {
                                // Logs each raw reward entry before converting it.
                                RG_ExternDeclarations.NativeLog(o.ToString());
                                RG_RewardConfig rc = RG_RewardConfig.Create((Dictionary<string, System.Object>)o);
                                if (null != rc)
                                {
                                    rewardConfigs.Add(rc);
                                }
                            }
                        }
                    }
                    else if (c.config_type.ToLower() == "eligibility")
                    {
                        if (typeof(List<System.Object>) == c.config_data.GetType())
                        {
                            if (null == eligiblityConfigs) eligiblityConfigs = new List<RG_EligiblityConfig>();
                            foreach (Dictionary<string, Object> dict in (List<System.Object>)c.config_data)
                            {
                                RG_EligiblityConfig ec = RG_EligiblityConfig.Create(dict);
                                if (null != ec)
                                {
                                    eligiblityConfigs.Add(ec);
                                }
                            }
                        }
                    }
                    else if (c.config_type.ToLower() == "custom")
                    {
                        if (typeof(List<System.Object>) == c.config_data.GetType())
                        {
                            if (null == customConfigs) customConfigs = new List<RG_CustomConfig>();
                            foreach (Dictionary<string, System.Object> dict in (List<System.Object>)c.config_data)
                            {
                                RG_CustomConfig cc = RG_CustomConfig.Create(dict);
                                if (null != cc)
                                {
                                    customConfigs.Add(cc);
                                }
                            }
                        }
                    }
                    else if (c.config_type.ToLower() == "platform")
                    {
                        if (typeof(List<System.Object>) == c.config_data.GetType())
                        {
                            if (null == platformConfigs) platformConfigs = new List<RG_PlatformConfig>();
                            foreach (Dictionary<string, Object> dict in (List<System.Object>)c.config_data)
                            {
                                RG_PlatformConfig pc = RG_PlatformConfig.Create(dict);
                                if (null != pc)
                                {
                                    platformConfigs.Add(pc);
                                    // The flag turns true when any platform config in the block is
                                    // cross-platform. Once true it is kept, including from an
                                    // earlier load, because only Clear resets it.
                                    if (!bIsCrossPlatform)
                                        bIsCrossPlatform = pc.IsCrossPlatform;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null instead of an empty league when the record has no start time, the same
        /// guard CopyFrom applies.
        /// </summary>
        public static RG_League Create(PBLeague l)
        {
            RG_League ret = null;
            if (DateTime.MinValue != l.start_time)
            {
                ret = new RG_League();
                ret.CopyFrom(l);
            }
            return ret;
        }

        /// <summary>
        /// Resets the countdown of a started league that is not endless to the seconds until
        /// endTimeStamp plus TimeOffset. For example, end 5000 and now 4900 give 130. When the end
        /// has already passed, diff is 0 or less and timeRemaining keeps its old value.
        /// </summary>
        public void calculateTimeRemaining()
        {
            if ((RG_AsyncMultiplayer.RG_LeagueStatus.Started == status) && (false == IsEndless))
            {
                long curTimeInSeconds = RG_AsyncMultiplayer.Instance.TimeInSeconds;
                long diff = endTimeStamp - curTimeInSeconds;
                if (diff > 0)
                {
                    timeRemaining = diff + TimeOffset;
                }
            }
        }

        /// <summary>
        /// True when at least one platform config is cross-platform, or names this game's id and
        /// the current player's device, with the device compared case-insensitively. The loop stops
        /// at the first match. With no platform configs the league is not valid.
        /// </summary>
        public bool IsValidLeague
        {
            get
            {
                bool ret = false;
                if ((null != platformConfigs) && (platformConfigs.Count > 0))
                {
                    foreach (RG_PlatformConfig p in platformConfigs)
                    {
                        // Logs each config before it is tested.
                        RG_ExternDeclarations.NativeLog(RG_AsyncMultiplayer.log_prefix + "game_id " + p.game_id + " device " + p.device + " IsCrossPlatform " + p.IsCrossPlatform);
                        ret = p.IsCrossPlatform ||
                            ((false == string.IsNullOrEmpty(p.game_id)) &&
                             (false == string.IsNullOrEmpty(p.device)) &&
                             ((p.game_id == RG_ServerLayer.RG_GameID) &&
                              (p.device.ToLower() == RG_AsyncMultiplayer.Instance.CurrentPlayer.login.device.ToLower()))
                            );
                        if (ret)
                            break;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Returns the league to the constructor's sentinel state and drops the config lists to
        /// null. Status is written directly, so no change event fires. id, name, description and
        /// userName keep their values.
        /// </summary>
        public void Clear()
        {
            if (null != eligiblityConfigs)
            {
                eligiblityConfigs.Clear();
                eligiblityConfigs = null;
            }
            if (null != rewardConfigs)
            {
                rewardConfigs.Clear();
                rewardConfigs = null;
            }
            if (null != customConfigs)
            {
                customConfigs.Clear();
                customConfigs = null;
            }
            if (null != leaderboardConfigs)
            {
                leaderboardConfigs.Clear();
                leaderboardConfigs = null;
            }
            if (null != platformConfigs)
            {
                platformConfigs.Clear();
                platformConfigs = null;
            }
            type_id = string.Empty;
            status = RG_AsyncMultiplayer.RG_LeagueStatus.None;
            startTimeStamp = -1L;
            endTimeStamp = -1;
            timeRemaining = -1;
            bIsEligible = false;
            bIsCrossPlatform = false;
        }

        ~RG_League()
        {
            Clear();
        }

        /// <summary>
        /// Rebuilds a league from JSON written by ToJson. The raw-text check for this type's name
        /// rejects JSON of other objects, such as RG_Gifts, which writes its own type name. Null or
        /// empty input gives null. Json.NET sets the public Status during deserialization, starting
        /// from None, so no event is raised.
        /// </summary>
        public static RG_League Create(string json)
        {
            if ((!string.IsNullOrEmpty(json)) && (json.Contains(typeof(RG_League).ToString())))
            {
                RG_League ret = (RG_League)JsonConvert.DeserializeObject(json, typeof(RG_League));
                return ret;
            }
            else
                return null;
        }

        /// <summary>
        /// Per-frame countdown: subtracts the elapsed seconds and, once the countdown drops below
        /// zero, advances the phase. Started becomes Completed, and UpComing becomes Started with a
        /// fresh countdown to endTimeStamp. Either step raises the status event through Status and
        /// then asks RG_AsyncMultiplayer to poll notifications once.
        /// </summary>
        public void Update(double delta)
        {
            if (status == RG_AsyncMultiplayer.RG_LeagueStatus.Started || (status == RG_AsyncMultiplayer.RG_LeagueStatus.UpComing))
            {
                if ((0 == endTimeStamp) && (RG_AsyncMultiplayer.RG_LeagueStatus.Started == status))
                {
                    // inifinte league which has started
                    return;
                }
                timeRemaining -= delta;
                if (timeRemaining < 0)
                {
                    // Clamped to 0, so a completed league shows zero rather than the overshoot.
                    timeRemaining = 0;
                    if (status == RG_AsyncMultiplayer.RG_LeagueStatus.Started)
                    {
                        Status = RG_AsyncMultiplayer.RG_LeagueStatus.Completed;
                    }
                    else if (status == RG_AsyncMultiplayer.RG_LeagueStatus.UpComing)
                    {
                        // Recomputed from the clock rather than carried over. For example, end
                        // 2000 and now 1900 give 100, plus 30 makes 130. With an endTimeStamp of 0
                        // the result is negative, and the started-with-no-end check above stops
                        // any further countdown.
                        timeRemaining = endTimeStamp - RG_AsyncMultiplayer.Instance.TimeInSeconds;
                        if (timeRemaining > 0)
                            timeRemaining += timeOffsetSec;

                        Status = RG_AsyncMultiplayer.RG_LeagueStatus.Started;
                    }
                    RG_AsyncMultiplayer.Instance.PollNotificationsOnce(null);//get the leaderboards and notifications or rewards
                }
            }
        }

        /// <summary>
        /// Builds the dictionary by serializing to JSON and parsing that text back, so nested
        /// objects and lists come back as Json.NET tokens rather than the original objects.
        /// </summary>
        public Dictionary<string, System.Object> ToDictionary()
        {
            string json = ToJson();
            if (!string.IsNullOrEmpty(json))
            {
                return (Dictionary<string, System.Object>)JsonConvert.DeserializeObject(json, typeof(Dictionary<string, System.Object>));
            }
            return null;
        }

        public string ToJson()
        {
            // Json.NET writes public readable properties, including type, Status, TimeOffset and
            // computed getters such as TimeRemainingStr and IsValidLeague. IsValidLeague is
            // therefore evaluated, logging and reading the current player's device, whenever
            // platform configs exist. The private status is not written.
            return JsonConvert.SerializeObject(this);
        }
    }

    /// <summary>
    /// Holds one eligibility entry as a raw key/value dictionary without interpreting it.
    /// </summary>
    public class RG_EligiblityConfig
    {
        public RG_EligiblityConfig()
        {
        }

        public Dictionary<string, System.Object> data { get; set; }

        /// <summary>
        /// Merges dict into data: existing keys are overwritten and new ones added, so keys missing
        /// from dict are kept. Null or empty input changes nothing and leaves data null on a fresh
        /// object.
        /// </summary>
        public void CopyFrom(Dictionary<string, System.Object> dict)
        {
            if ((null != dict) && (dict.Count > 0))
            {
                if (null == data) data = new Dictionary<string, object>();
                foreach (KeyValuePair<string, System.Object> e in dict)
                {
                    if (data.ContainsKey(e.Key))
                        data[e.Key] = e.Value;
                    else
                        data.Add(e.Key, e.Value);
                }
            }
        }

        /// <summary>
        /// Returns null for null or empty input, and RG_League.CopyFrom drops such entries.
        /// </summary>
        public static RG_EligiblityConfig Create(Dictionary<string, System.Object> dict)
        {
            RG_EligiblityConfig ret = null;
            if ((null != dict) && (dict.Count > 0))
            {
                ret = new RG_EligiblityConfig();
                ret.CopyFrom(dict);
            }
            return ret;
        }

        ~RG_EligiblityConfig()
        {
            if (null != data)
            {
                data.Clear();
                data = null;
            }
        }
    }

    /// <summary>
    /// Uses the same merge rules as RG_EligiblityConfig, and ToJson writes only the data
    /// dictionary.
    /// </summary>
    public class RG_RewardConfig
    {
        public RG_RewardConfig()
        {
            data = null;
        }

        public Dictionary<string, System.Object> data { get; set; }

        public void CopyFrom(Dictionary<string, System.Object> dict)
        {
            if ((null != dict) && (dict.Count > 0))
            {
                if (null == data) data = new Dictionary<string, object>();
                foreach (KeyValuePair<string, Object> e in dict)
                {
                    if (data.ContainsKey(e.Key))
                        data[e.Key] = e.Value;
                    else
                        data.Add(e.Key, e.Value);
                }
            }
        }

        public static RG_RewardConfig Create(Dictionary<string, System.Object> dict)
        {
            RG_RewardConfig ret = null;
            if ((null != dict) && (dict.Count > 0))
            {
                ret = new RG_RewardConfig();
                ret.CopyFrom(dict);
            }
            return ret;
        }

        ~RG_RewardConfig()
        {
            if (null != data)
            {
                data.Clear();
                data = null;
            }
        }

        /// <summary>
        /// Serializes only data. A config that never received entries gives the JSON null literal.
        /// </summary>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(data);
        }
    }

    /// <summary>
    /// One leaderboard attached to a league, read from fixed keys, with the current player's
    /// standing kept in you.
    /// </summary>
    public class RG_LeaderboardConfig
    {
        /// <summary>
        /// totalEntries starts at -1, meaning the server did not report it. CopyFrom and
        /// RG_LeagueRewardData both test for that value.
        /// </summary>
        public RG_LeaderboardConfig()
        {
            id = string.Empty;
            name = string.Empty;
            description = string.Empty;
            field = string.Empty;
            you = null;

            totalEntries = -1L;

            scoreSaveType = RG_AsyncMultiplayer.RG_Score_Save_Type.None;
            scoreOredring = RG_AsyncMultiplayer.RG_Score_Order_Type.None;
        }

        public string id { get; set; }
        public string name { get; set; }

        public string description { get; set; }
        public string field { get; set; }

        public RG_GameScore you { get; set; }
        public long totalEntries { get; set; }

        public RG_AsyncMultiplayer.RG_Score_Save_Type scoreSaveType { get; set; }
        public RG_AsyncMultiplayer.RG_Score_Order_Type scoreOredring { get; set; }

        /// <summary>
        /// Reads the known keys and ignores the rest. Each key is tested on its own, so the order
        /// of entries does not matter, and you.totalEntries is filled after the loop. Values are
        /// cast directly to string, long, double or dictionary, so they must arrive boxed as
        /// exactly those types.
        /// </summary>
        public void CopyFrom(Dictionary<string, Object> dict)
        {
            if ((null != dict) && (dict.Count > 0))
            {
                foreach (KeyValuePair<string, System.Object> e in dict)
                {
                    if (e.Key == "lb_name")
                    {
                        name = (string)e.Value;
                    }
                    if (e.Key == "lb_description")
                    {
                        description = (string)e.Value;
                    }
                    if (e.Key == "lb_field")
                    {
                        field = (string)e.Value;
                    }
                    if (e.Key == "lb_id")
                    {
                        id = (string)e.Value;
                    }
                    // Only replace and add are recognized; any other value keeps the None default.
                    // lb_ordering below works the same way with asc and desc.
                    if (e.Key == "lb_save_order")
                    {
                        if ((string)e.Value == "replace")
                        {
                            scoreSaveType = RG_AsyncMultiplayer.RG_Score_Save_Type.Replace;
                        }
                        else if ((string)e.Value == "add")
                        {
                            scoreSaveType = RG_AsyncMultiplayer.RG_Score_Save_Type.Add;
                        }
                    }
                    if (e.Key == "lb_ordering")
                    {
                        if ((string)e.Value == "asc")
                        {
                            scoreOredring = RG_AsyncMultiplayer.RG_Score_Order_Type.Ascending;
                        }
                        else if ((string)e.Value == "desc")
                        {
                            scoreOredring = RG_AsyncMultiplayer.RG_Score_Order_Type.Descending;
                        }
                    }
                    // The user_rank block creates or refreshes you with the current player's
                    // identity and picture, then reads rank, score and delta from the nested
                    // dictionary. Missing or null entries keep the previous values.
                    if (e.Key == "user_rank")
                    {
                        if (null == you)
                        {
                            you = new RG_GameScore();
                        }

                        you.userName = RG_AsyncMultiplayer.Instance.CurrentPlayer.userName;
                        you.firstName = RG_AsyncMultiplayer.Instance.CurrentPlayer.firstName;
                        you.lastName = RG_AsyncMultiplayer.Instance.CurrentPlayer.lastName;
                        // The display name falls back to the user name when the first name is
                        // empty.
                        you.name = !string.IsNullOrEmpty(you.firstName) ? you.firstName : you.userName;
                        // Concatenating with an empty string turns a null picture URL into an
                        // empty string.
                        you.picUrl = "" + RG_AsyncMultiplayer.Instance.CurrentPlayer.picUrl;
                        you.SetPic(RG_AsyncMultiplayer.Instance.CurrentPlayer.GetPic());
                        you.LoadPicture(false);

                        Dictionary<string, Object> u_dict = (Dictionary<string, Object>)e.Value;
                        Object val_to_use = null;
                        bool ret = false;
                        ret = u_dict.TryGetValue("rank_global", out val_to_use);
                        if (ret)
                        {
                            if (null != val_to_use)
                            {
                                // The value is first unboxed as long, because an unboxing cast
                                // must match the boxed type. It then passes through ulong and back
                                // to long, which leaves the value unchanged.
                                ulong l = (ulong)(long)val_to_use;
                                you.rank = (long)l;
                            }
                        }
                        val_to_use = null;
                        ret = false;
                        ret = u_dict.TryGetValue("score", out val_to_use);
                        if (ret)
                        {
                            if (null != val_to_use)
                            {
                                // The score has to be boxed as a double for this cast to succeed.
                                you.score = (double)val_to_use;
                            }
                        }
                        Object val_to_use_2 = null;
                        ret = false;
                        ret = u_dict.TryGetValue("global_delta", out val_to_use_2);
                        if (ret)
                        {
                            if (null != val_to_use_2)
                            {
                                you.delta = (long)val_to_use_2;
                            }
                        }
                    }

                    if (e.Key == "total_entries")
                    {
                        totalEntries = (long)e.Value;
                    }
                }

                // Copied onto you after the loop, so it applies whether total_entries came before
                // or after user_rank; -1 means it was not sent.
                if ((null != you) && (-1L != totalEntries))
                {
                    you.totalEntries = totalEntries;
                }
            }

        }

        public static RG_LeaderboardConfig Create(Dictionary<string, System.Object> dict)
        {
            RG_LeaderboardConfig ret = null;
            if ((null != dict) && (dict.Count > 0))
            {
                ret = new RG_LeaderboardConfig();
                ret.CopyFrom(dict);
            }
            return ret;
        }

        ~RG_LeaderboardConfig()
        {
        }
    }

    /// <summary>
    /// Raw dictionary holder with the same merge and Create rules as RG_EligiblityConfig.
    /// </summary>
    public class RG_CustomConfig
    {
        public RG_CustomConfig()
        {
        }

        public Dictionary<string, System.Object> data { get; set; }

        public void CopyFrom(Dictionary<string, System.Object> dict)
        {
            if ((null != dict) && (dict.Count > 0))
            {
                if (null == data) data = new Dictionary<string, object>();
                foreach (KeyValuePair<string, System.Object> e in dict)
                {
                    if (data.ContainsKey(e.Key))
                        data[e.Key] = e.Value;
                    else
                        data.Add(e.Key, e.Value);
                }
            }
        }

        public static RG_CustomConfig Create(Dictionary<string, System.Object> dict)
        {
            RG_CustomConfig ret = null;
            if ((null != dict) && (dict.Count > 0))
            {
                ret = new RG_CustomConfig();
                ret.CopyFrom(dict);
            }
            return ret;
        }

        ~RG_CustomConfig()
        {
            if (null != data)
            {
                data.Clear();
                data = null;
            }
        }
    }

    /// <summary>
    /// A platform entry kept as raw data, with game_id and device pulled out of it. It counts as
    /// cross-platform when it names a game but no specific device.
    /// </summary>
    public class RG_PlatformConfig
    {
        protected bool bIsCrossPlatform = false;
        /// <summary>
        /// Public fields rather than properties. IsValidLeague compares them with the running game
        /// id and the player's device.
        /// </summary>
        public string game_id = string.Empty;
        public string device = string.Empty;

        public RG_PlatformConfig()
        {
            bIsCrossPlatform = false;
            data = null;
        }

        public Dictionary<string, System.Object> data { get; set; }

        public bool IsCrossPlatform
        {
            get
            {
                return bIsCrossPlatform;
            }
        }

        /// <summary>
        /// Merges entries into data like the other config types and captures game_id and device
        /// when they are present. The cross-platform flag is then recomputed from those fields. For
        /// example, a game_id with a missing or "none" device gives true, a game_id with a named
        /// device gives false, and no game_id gives false.
        /// </summary>
        public void CopyFrom(Dictionary<string, System.Object> dict)
        {
            if ((null != dict) && (dict.Count > 0))
            {
                if (null == data) data = new Dictionary<string, object>();
                foreach (KeyValuePair<string, System.Object> e in dict)
                {
                    if (data.ContainsKey(e.Key))
                        data[e.Key] = e.Value;
                    else
                        data.Add(e.Key, e.Value);

                    if (e.Key == "game_id")
                        game_id = (string)e.Value;
                    if (e.Key == "device")
                        device = (string)e.Value;
                }
                bIsCrossPlatform = (false == string.IsNullOrEmpty(game_id) && (string.IsNullOrEmpty(device) || device.ToLower() == "none"));
            }
        }

        public static RG_PlatformConfig Create(Dictionary<string, System.Object> dict)
        {
            RG_PlatformConfig ret = null;
            if ((null != dict) && (dict.Count > 0))
            {
                ret = new RG_PlatformConfig();
                ret.CopyFrom(dict);
            }
            return ret;
        }

        ~RG_PlatformConfig()
        {
            bIsCrossPlatform = false;
            if (null != data)
            {
                data.Clear();
                data = null;
            }
        }

        /// <summary>
        /// Writes only data, so game_id, device and the flag are not serialized separately.
        /// </summary>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(data);
        }
    }


    /// <summary>
    /// Links a league with the player's score in it and a flag for whether the reward has been
    /// given.
    /// </summary>
    public class RG_LeagueRewardData
    {
        public RG_LeagueRewardData()
        {
            userName = string.Empty;
            bIsRewarded = false;
        }

        /// <summary>
        /// Stores the league and score, then writes the score into the league's leaderboard whose
        /// id matches y.id, changing the league that was passed in. Both l and y are dereferenced,
        /// so neither may be null.
        /// </summary>
        public RG_LeagueRewardData(RG_League l, RG_GameScore y)
        {
            userName = y.userName;
            league = l;
            you = y;
            bIsRewarded = false;

            // update the input league with submitted score
            if ((null != league.leaderboardConfigs) && (league.leaderboardConfigs.Count > 0))
            {
                foreach (RG_LeaderboardConfig lb in league.leaderboardConfigs)
                {
                    if (y.id == lb.id)
                    {
                        // A leaderboard that already holds the same delta, rank and score with a
                        // known entry count is skipped, and the search continues to later
                        // leaderboards with that id. Otherwise the first match takes y itself,
                        // shared by reference, plus its entry count, and the loop ends.
                        if ((null != lb.you) &&
                            (lb.you.delta == y.delta) &&
                            (lb.you.rank == y.rank) &&
                            (lb.you.score == y.score) &&
                            (-1L != lb.totalEntries))
                        {
                            continue;
                        }
                        lb.you = y;
                        lb.totalEntries = y.totalEntries;
                        break;
                    }
                }
            }
        }

        public string userName
        {
            get; set;
        }

        public RG_League league
        {
            get; set;
        }

        public RG_GameScore you
        {
            get; set;
        }

        public bool bIsRewarded
        {
            get; set;
        }

        /// <summary>
        /// Also clears the linked league, which empties its config lists for every holder of that
        /// same object. The score object is only dropped, not cleared.
        /// </summary>
        public void Clear()
        {
            userName = null;
            bIsRewarded = false;
            if (null != league)
            {
                league.Clear();
                league = null;
            }

            if (null != you)
            {
                you = null;
            }
        }

        ~RG_LeagueRewardData()
        {
            league = null;
            you = null;
        }
    }

    /// <summary>
    /// A player's gift inbox: the list of gifts, the request ids already seen, and a counter of
    /// gifts that are neither claimed nor expired. type holds the type name, the same pattern
    /// RG_League uses for its JSON check.
    /// </summary>
    public class RG_Gifts
    {
        /// <summary>
        /// Adjusted step by step by AddGift, ClaimGift and CheckForExpiry rather than recounted
        /// from giftList; Clear sets it to 0.
        /// </summary>
        protected int unClaimedGifts;
        /// <summary>
        /// Keys of gifts already added, which AddGift uses to tell new requests from updates.
        /// Entries are appended and cleared together with giftList.
        /// </summary>
        protected List<string> Ids;

        public RG_Gifts()
        {
            type = typeof(RG_Gifts).ToString();
            id = string.Empty;
            userName = string.Empty;
            updatedOn = 0;
            count = 0;
            unClaimedGifts = 0;
            giftList = null;
            Ids = null;
        }

        public string type { get; set; }
        public string id { get; set; }
        public string userName { get; set; }
        public long updatedOn { get; set; }
        public int count { get; set; }

        /// <summary>
        /// The setter clamps negative values to 0. The methods below change the field directly, so
        /// the clamp applies only to values set through this property.
        /// </summary>
        public int UnClaimedGifts
        {
            get
            {
                return unClaimedGifts;
            }
            set
            {
                unClaimedGifts = value;
                if (unClaimedGifts < 0) unClaimedGifts = 0;
            }
        }

        public List<RG_Gift> giftList { get; set; }

        /// <summary>
        /// The key is the id when present, otherwise first and last name joined by an underscore,
        /// otherwise null. For example, (null, "a", "b") gives "a_b". AddGift passes only the
        /// request id.
        /// </summary>
        string GetKey(string id, string first_name, string last_name)
        {
            string key = null;
            if (false == string.IsNullOrEmpty(id))
            {
                key = id;
            }
            else if ((false == string.IsNullOrEmpty(first_name)) || (false == string.IsNullOrEmpty(last_name)))
            {
                key = first_name + "_" + last_name;
            }
            return key;
        }

        /// <summary>
        /// Adds a new gift, or refreshes an existing one, from a server request and returns its
        /// index in giftList. It returns -1 when the request has no id or sender or cannot be
        /// converted. A new unclaimed gift raises the counter. For a known id, the counter drops
        /// when the update newly expires an unclaimed gift, and for unexpired gifts it follows any
        /// change in the claimed flag.
        /// </summary>
        public int AddGift(PBGiftRequest g)
        {
            if (!string.IsNullOrEmpty(g.request_id) && (null != g.sender))
            {
                if (null == Ids)
                {
                    Ids = new List<string>();
                }
                if (null == giftList)
                {
                    giftList = new List<RG_Gift>();
                }
                string key = GetKey(g.request_id, null, null);
                RG_Gift gift = null;
                if (false == Ids.Contains(key))
                {
                    gift = RG_Gift.Create(g);
                    if (null != gift)
                    {
                        giftList.Add(gift);
                        count = giftList.Count;
                        Ids.Add(key);
                        gift.fromUser.LoadPicture(false);
                        RG_ExternDeclarations.NativeLog(gift.ToJson(), RG_ExternDeclarations.LogType.Error);
                        if (!gift.bClaimed) unClaimedGifts++;
                        // count - 1 is the index of the gift just appended.
                        return count - 1;
                    }
                }
                else
                {
                    for (int i = 0; i < giftList.Count; i++)
                    {
                        gift = giftList[i];
                        if (gift.id == g.request_id)
                        {
                            bool bClaimed = gift.bClaimed;
                            bool bPreviouslyExpired = gift.bExpired;
                            gift.CopyFrom(g);
                            // Example: an unclaimed gift that becomes expired in this update
                            // lowers the counter once. Because it is now expired, the claimed-flag
                            // branch below is skipped, so it is not counted again.
                            if ((bPreviouslyExpired != gift.bExpired) && gift.bExpired && (false == gift.bClaimed)) unClaimedGifts--;
                            if (!gift.bExpired)
                            {
                                if (bClaimed != gift.bClaimed)
                                {
                                    if (gift.bClaimed) unClaimedGifts--;
                                    else unClaimedGifts++;
                                }
                            }
                            return i;
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Refreshes the gift's expiry against the shared clock, then marks it claimed and returns
        /// its payload only if IsValid holds; otherwise it returns null. The gift is used as given
        /// and not looked up in giftList; the list only has to be non-empty.
        /// </summary>
        public RG_GiftData ClaimGift(RG_Gift gift)
        {
            if ((null != giftList) && (giftList.Count > 0))
            {
                gift.IsExpired(RG_AsyncMultiplayer.Instance.TimeInSeconds);
                if (gift.IsValid)
                {
                    gift.bClaimed = true;
                    unClaimedGifts--;
                    return gift.giftData;
                }
            }
            return null;
        }

        /// <summary>
        /// Recomputes each gift's expiry flag from its payload: an expiryTimeStamp of 0 never
        /// expires, and anything earlier than currentTime has expired. The counter drops only when
        /// an unclaimed gift changes from unexpired to expired, so repeating a call with the same
        /// time changes nothing more. Gifts without a payload are skipped.
        /// </summary>
        public void CheckForExpiry(long currentTime)
        {
            if ((null != giftList) && (giftList.Count > 0))
            {
                foreach (RG_Gift it in giftList)
                {
                    if (null != it.giftData)
                    {
                        bool bPreviouslyExpired = it.bExpired;
                        it.bExpired = (0 == it.giftData.expiryTimeStamp) ? false : (it.giftData.expiryTimeStamp < currentTime);
                        if (!bPreviouslyExpired && it.bExpired && (false == it.bClaimed)) unClaimedGifts--;
                    }
                }
            }
        }

        /// <summary>
        /// Delegates to the gift's own check, but answers false whenever this inbox has no gifts.
        /// </summary>
        public bool IsExpired(RG_Gift gift, long currentTime)
        {
            if ((null != giftList) && (giftList.Count > 0))
            {
                return gift.IsExpired(currentTime);
            }
            return false;
        }

        /// <summary>
        /// Bounds-checked lookup that returns null for a null list or an index outside 0 to
        /// Count-1, such as the -1 that AddGift returns on failure.
        /// </summary>
        public RG_Gift GetGift(int index)
        {
            if ((null != giftList) && (index >= 0) && (index < giftList.Count))
            {
                return giftList[index];
            }
            return null;
        }

        /// <summary>
        /// Passes the frame delta on to every gift.
        /// </summary>
        public void Update(double delta)
        {
            if ((null != giftList) && (giftList.Count > 0))
            {
                foreach (RG_Gift it in giftList)
                {
                    it.Update(delta);
                }
            }
        }

        /// <summary>
        /// Empties and drops both lists and zeroes both counters. type, id, userName and updatedOn
        /// keep their values.
        /// </summary>
        public void Clear()
        {
            if (null != giftList)
            {
                giftList.Clear();
                giftList = null;
            }
            if (null != Ids)
            {
                Ids.Clear();
                Ids = null;
            }
            count = 0;
            unClaimedGifts = 0;
        }

        ~RG_Gifts()
        {
            Clear();
        }

        /// <summary>
        /// Refreshes count from the list first, so the written count matches giftList. The
        /// protected Ids and unClaimedGifts fields are not written, but the public UnClaimedGifts
        /// property is.
        /// </summary>
        public string ToJson()
        {
            if (null != giftList)
                count = giftList.Count;
            return JsonConvert.SerializeObject(this);
        }
    }
}
