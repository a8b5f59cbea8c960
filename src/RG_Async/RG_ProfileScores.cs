/*
 * Holds one player's profile record: identity details and numeric game statistics read from a
 * Playblazer PBUser, with a JSON form for storage. Create(PBUser) builds an instance, fills it
 * through CopyFrom and records the login source, while Create(string) rebuilds one from JSON
 * written by ToJson. GetUser projects the identity part onto a cached RG_User that points back to
 * this record. Only public properties travel through JSON, so the protected name parts and the
 * cached user are lost on a round trip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NetMsg = Playblazer;

namespace RG_Async
{
    public class RG_ProfileScores
    {
        public RG_ProfileScores()
        {
            // type holds the namespace-qualified class name, RG_Async.RG_ProfileScores, and is
            // serialized with the other public properties, so stored JSON carries this tag.
            type = typeof(RG_ProfileScores).ToString();
            userName = string.Empty;
            name = string.Empty;
            loggedInOn = string.Empty;
            country = string.Empty;
            firstName = string.Empty;
            lastName = string.Empty;
            email = string.Empty;
            rank = 0;
            level = 0;
            wins = 0;
            losses = 0;
            played = 0;
            aWins = 0;
            aLosses = 0;
            pWins = 0;
            pLosses = 0;
            latitude = 0;
            longitude = 0;
            xp = 0;
            hp = 0;
            rp = 0;
            x1 = 0;
            x2 = 0;
            x3 = 0;
            x4 = 0;
            x5 = 0;
            user = null;
        }
        ~RG_ProfileScores()
        {
            if(user != null)
                user = null;
        }

        public string type { get; set; }
        public string userName { get; set; }
        public string loggedInOn { get; set; }
        public string name { get; set; }
        public int rank { get; set; }
        public int level { get; set; }
        public int wins { get; set; }
        public int losses { get; set; }
        public int played { get; set; }
        public int aWins { get; set; }
        public int aLosses { get; set; }
        public int pWins { get; set; }
        public int pLosses { get; set; }
        public string country { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public double xp { get; set; }
        public double hp { get; set; }
        public double rp { get; set; }
        public double x1 { get; set; }
        public double x2 { get; set; }
        public double x3 { get; set; }
        public double x4 { get; set; }
        public double x5 { get; set; }

        /// <summary>
        /// These three are protected, so Newtonsoft.Json neither writes nor reads them; after
        /// Create(string) they stay empty until CopyFrom runs again.
        /// </summary>
        protected string firstName { get; set; }
        protected string lastName { get; set; }
        protected string email { get; set; }
        /// <summary>
        /// Cached result of GetUser. It is a protected field, so it is left out of JSON and the
        /// user-to-scores back reference does not make serialization loop.
        /// </summary>
        protected RG_User user;
        
        public void Initialize()
        {
        }
        /// <summary>
        /// Does nothing unless profile_scores is present. Every attribs lookup is skipped when
        /// attribs is null.
        /// </summary>
        public void CopyFrom(NetMsg.PBUser user)
        {
            if(user != null && user.profile_scores != null)
            {
                // userName changes only when the attribute is present, so a reused instance
                // otherwise keeps its earlier name. The name set here is replaced by GetName a few
                // steps below.
                if(user.attribs != null && user.attribs.ContainsKey("username"))
                {
                    userName = string.Empty + user.attribs["username"];
                    name = userName;
                }
                if(user.attribs != null && user.attribs.ContainsKey("country"))
                    this.country = user.attribs["country"];
                if(user.attribs != null && user.attribs.ContainsKey("latitude"))
                    this.latitude = Convert.ToDouble(user.attribs["latitude"]);
                if(user.attribs != null && user.attribs.ContainsKey("longitude"))
                    this.longitude = Convert.ToDouble(user.attribs["longitude"]);
                // Unlike country or the coordinates, the name parts and email are reset to empty
                // when their attribute is missing, so GetName only sees values from this PBUser.
                firstName = user.attribs != null && user.attribs.ContainsKey("first_name") ? user.attribs["first_name"] : string.Empty;
                lastName = user.attribs != null && user.attribs.ContainsKey("last_name") ? user.attribs["last_name"] : string.Empty;
                email = user.attribs != null && user.attribs.ContainsKey("email") ? user.attribs["email"] : string.Empty;
                name = RG_AsyncMultiplayer.GetName(userName, firstName, lastName, email);
                // Each statistic keeps its previous value when its key is absent, and unknown keys
                // are ignored. Counters are truncated toward zero by the int cast, so wins 7.9
                // becomes 7. xp, hp, rp and x1 to x5 keep their fractions.
                Dictionary<string, double> scores = user.profile_scores.scores;
                if(scores != null && scores.Count > 0)
                {
                    foreach(KeyValuePair<string, double> score in scores)
                    {
                        if(score.Key == "level")
                            this.level = (int)score.Value;
                        if(score.Key == "rank")
                            this.rank = (int)score.Value;
                        if(score.Key == "wins")
                            wins = (int)score.Value;
                        if(score.Key == "losses")
                            losses = (int)score.Value;
                        if(score.Key == "played")
                            played = (int)score.Value;
                        if(score.Key == "xp")
                            this.xp = score.Value;
                        if(score.Key == "hp")
                            this.hp = score.Value;
                        if(score.Key == "rp")
                            this.rp = score.Value;
                        if(score.Key == "active_wins")
                            aWins = (int)score.Value;
                        if(score.Key == "active_losses")
                            aLosses = (int)score.Value;
                        if(score.Key == "passive_wins")
                            pWins = (int)score.Value;
                        if(score.Key == "passive_losses")
                            pLosses = (int)score.Value;

                        // Score coordinates are read after the attribute ones and therefore win:
                        // attribute latitude "12.5" with score latitude 40 leaves latitude at 40.
                        if(score.Key == "latitude")
                            this.latitude = score.Value;
                        if(score.Key == "longitude")
                            this.longitude = score.Value;
                        if(score.Key == "x1")
                            x1 = score.Value;
                        if(score.Key == "x2")
                            x2 = score.Value;
                        if(score.Key == "x3")
                            x3 = score.Value;
                        if(score.Key == "x4")
                            x4 = score.Value;
                        if(score.Key == "x5")
                            x5 = score.Value;
                    }
                }
            }
        }
        /// <summary>
        /// Returns null for a null user or one without profile_scores. loggedInOn is set only here,
        /// so later CopyFrom calls on the same object keep it.
        /// </summary>
        public static RG_ProfileScores Create(NetMsg.PBUser user)
        {
            RG_ProfileScores p = null;
            if(user != null && user.profile_scores != null)
            {
                p = new RG_ProfileScores();
                p.CopyFrom(user);
                p.loggedInOn = RG_AsyncMultiplayer.Instance.playerLoggedInOn;
            }
            return p;
        }
        /// <summary>
        /// Null or empty input gives null. Unlike the RG_Sessions and RG_User versions, no type tag
        /// is checked before deserializing.
        /// </summary>
        public static RG_ProfileScores Create(string json)
        {
            if(!string.IsNullOrEmpty(json))
                return Newtonsoft.Json.JsonConvert.DeserializeObject<RG_ProfileScores>(json);
            return null;
        }
        /// <summary>
        /// Returns the same RG_User on every call and refreshes its identity fields from this
        /// record. With an empty userName nothing is created or updated, so the result is null, or
        /// the earlier user unchanged.
        /// </summary>
        public RG_User GetUser()
        {
            if(!string.IsNullOrEmpty(userName))
            {
                if(user == null)
                    user = new RG_User();
                user.userName = userName;
                user.firstName = firstName;
                user.lastName = lastName;
                user.email = email;
                user.name = RG_AsyncMultiplayer.GetName(user.userName, user.firstName, user.lastName, user.email);
                user.country = country;
                user.latitude = latitude;
                user.longitude = longitude;
                // Links the user back to this record, so RG_User.ToJson embeds these scores.
                user.profileScores = this;
            }
            return user;
        }
        /// <summary>
        /// The values pass through JSON, so they come back as Newtonsoft.Json types: whole numbers
        /// as long and fractional ones as double, e.g. wins 3 becomes (long)3.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            string json = ToJson();
            if(!string.IsNullOrEmpty(json))
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
            return null;
        }
        public string ToJson()
        {
            Initialize();
            return Newtonsoft.Json.JsonConvert.SerializeObject(this as object);
        }
    }
}
