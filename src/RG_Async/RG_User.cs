/*
 * Represents one player: identity, location, roles, bot and guest flags, optional game data and
 * profile scores, and a profile picture. CopyFrom maps a PBUser's attribute dictionary and fields
 * onto the object. It then calls LoadPicture, which takes the picture from the RG_WWWRequest cache
 * keyed by userName or downloads it from picUrl. GetPBUser goes the other way and builds a PBUser
 * from part of the data. ToJson and Create(string) store and restore the object without the
 * texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NetMsg = Playblazer;

namespace RG_Async
{
    public class RG_User
    {
        public RG_User()
        {
            type = typeof(RG_User).ToString();
            userName = string.Empty;
            group = string.Empty;
            roles = string.Empty;
            firstName = string.Empty;
            lastName = string.Empty;
            name = string.Empty;
            email = string.Empty;
            country = string.Empty;
            language = string.Empty;
            picUrl = string.Empty;
            pic = null;
            customData = string.Empty;
            latitude = 0;
            longitude = 0;
            bLocked = false;
            bIsGuest = false;
            bIsBot = false;
            gameData = null;
            profileScores = null;
        }
        ~RG_User()
        {
            if(gameData != null)
                gameData = null;
            if(profileScores != null)
                profileScores = null;
            if(customData != null)
                customData = null;
            if(extras != null)
                extras = null;
            if(pic != null)
                pic = null;
        }

        public string type { get; set; }
        
        public string userName { get; set; }
        public string group { get; set; }
        public string roles { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string country { get; set; }
        public string language { get; set; }
        public string picUrl { get; set; }
        /// <summary>
        /// Protected, so it is not serialized; the texture is held only in memory.
        /// </summary>
        protected Texture2D pic { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public bool bLocked;
        public bool bIsGuest;
        public bool bIsBot;
        public RG_GameData gameData { get; set; }
        public object customData { get; set; }
        public object extras { get; set; }
        public RG_ProfileScores profileScores { get; set; }

        /// <summary>
        /// A null texture is ignored. A different existing texture is destroyed before it is
        /// replaced, and passing the current texture again keeps it.
        /// </summary>
        public void SetPic(Texture2D tex)
        {
            if(tex != null)
            {
                if(pic != null && pic != tex)
                {
                    GameObject.Destroy(pic);
                    pic = null;
                }
                pic = tex;
            }
        }
        public Texture2D GetPic()
        {
            return pic;
        }
        /// <summary>
        /// Without bForced, a texture already cached under userName is used and no download starts.
        /// With bForced, the current and cached textures are removed first and a download starts
        /// whenever picUrl is set. Otherwise a download starts only when picUrl is set and the
        /// picture is missing or has zero width or height.
        /// </summary>
        public void LoadPicture(bool bForced = false)
        {
            RG_ExternDeclarations.NativeLog(RG_AsyncMultiplayer.log_prefix + "LoadPicture " + userName + " " + picUrl, RG_ExternDeclarations.LogType.Normal);
            string key = userName;
            if(!bForced)
            {
                Texture2D tex = RG_WWWRequest.GetTexture(key);
                if(tex != null)
                {
                    SetPic(tex);
                    return;
                }
            }
            if(bForced)
            {
                if(pic != null)
                {
                    GameObject.Destroy(pic);
                    pic = null;
                }
                RG_WWWRequest.DeleteTexture(key);
            }
            if(!string.IsNullOrEmpty(picUrl))
                if(pic == null || pic.width == 0 || pic.height == 0 || bForced)
                {
                    // The same handler is given for both callbacks; it keeps the result only when
                    // it is a Texture2D.
                    RG_WWWRequest request = new RG_WWWRequest(picUrl, key, OnPicSuccess, OnPicSuccess);
                    request.Start();
                }
        }
        /// <summary>
        /// Any result that is not a Texture2D, null included, leaves pic unchanged.
        /// </summary>
        private void OnPicSuccess(object texture)
        {
            if(texture != null && texture.GetType() == typeof(Texture2D))
            {
                pic = null;
                pic = (Texture2D)texture;
            }
        }
        private void OnPicFailure(string error)
        {
        }
        /// <summary>
        /// Only attributes present in u change their fields and unknown keys are ignored, so a
        /// reused user keeps older values.
        /// </summary>
        public void CopyFrom(NetMsg.PBUser u)
        {
            bool bTrue = true;
            if(u != null)
            {
                if(u.attribs != null && u.attribs.Count > 0)
                {
                    foreach(KeyValuePair<string, string> att in u.attribs)
                    {
                        // Convert.ToBoolean accepts "true" or "false" in any letter case and
                        // throws FormatException on other text such as "1".
                        if(att.Key == "locked")
                            bLocked = Convert.ToBoolean(att.Value);
                        if(att.Key == "first_name")
                            firstName = string.Empty + att.Value;
                        if(att.Key == "last_name")
                            lastName = string.Empty + att.Value;
                        if(att.Key == "email")
                            email = string.Empty + att.Value;
                        if(att.Key == "username")
                            userName = string.Empty + att.Value;
                        if(att.Key == "latitude")
                            latitude = Convert.ToDouble(att.Value);
                        if(att.Key == "longitude")
                            longitude = Convert.ToDouble(att.Value);
                        if(att.Key == "customData")
                            customData = string.Empty + att.Value;
                        if(att.Key == "extras")
                            extras = string.Empty + att.Value;
                        if(att.Key == "roles")
                            roles = string.Empty + att.Value;
                        if(att.Key == "group")
                            group = string.Empty + att.Value;
                        if(att.Key == "country")
                            country = string.Empty + att.Value;
                        if(att.Key == "language")
                            language = string.Empty + att.Value;
                        if(att.Key == "picture_url")
                            picUrl = string.Empty + att.Value;
                        // The prefix is stripped before storing, so gameData_level is stored as
                        // level. Replace removes every occurrence, turning gameData_a_gameData_b
                        // into a_b.
                        if(att.Key.StartsWith("gameData_"))
                        {
                            if(gameData == null)
                                gameData = new RG_GameData();
                            gameData.SetAttribute(att.Key.Replace("gameData_", string.Empty), att.Value);
                        }
                    }
                    // name is recomputed only when attribs has entries.
                    name = RG_AsyncMultiplayer.GetName(userName, firstName, lastName, email);
                }
                // A non-empty picture_url field on u overrides the picture_url attribute read
                // above.
                if(!string.IsNullOrEmpty(u.picture_url))
                    picUrl = string.Empty + u.picture_url;
                if(u.picture != null)
                {
                    pic = null;
                    pic = u.picture;
                }
                // Guest status is a case-sensitive substring test against the Guest role name.
                // With empty roles the previous bIsGuest is kept.
                if(!string.IsNullOrEmpty(roles))
                    bIsGuest = roles.Contains(RG_AsyncMultiplayer.RG_Role_Type.Guest.ToString());
                if(u.profile_scores != null)
                {
                    // On the first copy, Create also records loggedInOn; later updates go through
                    // CopyFrom, which keeps it.
                    if(profileScores == null)
                        profileScores = RG_ProfileScores.Create(u);
                    else
                        profileScores.CopyFrom(u);
                }
                // A null is_bot leaves bIsBot as it was.
                if(u.is_bot != null)
                    bIsBot = u.is_bot == bTrue;
                // Runs on every copy without forcing, so a cached picture is reused and a download
                // starts only when no usable picture exists.
                LoadPicture();
            }
        }
        public static RG_User Create(NetMsg.PBUser u)
        {
            if(u != null)
            {
                RG_User user = new RG_User();
                user.CopyFrom(u);
                return user;
            }
            return null;
        }
        /// <summary>
        /// Returns null when userName is empty. The login type is the enum name in lower case,
        /// "username". Only names, email, country, language, coordinates and the bot flag are
        /// written. Coordinates become text in the current culture, e.g. 12.5 gives "12.5" where
        /// the decimal separator is a dot.
        /// </summary>
        public NetMsg.PBUser GetPBUser()
        {
            NetMsg.PBUser u = null;
            if(!string.IsNullOrEmpty(userName))
            {
                u = new NetMsg.PBUser(RG_AsyncMultiplayer.RG_Login_Type.UserName.ToString().ToLower(), userName);
                u.SetAttribute("first_name", firstName);
                u.SetAttribute("last_name", lastName);
                u.SetAttribute("email", email);
                u.SetAttribute("country", country);
                u.SetAttribute("language", language);
                u.SetAttribute("longitude", string.Empty + longitude);
                u.SetAttribute("latitude", string.Empty + latitude);
                u.is_bot = bIsBot;   
            }
            return u;
        }
        /// <summary>
        /// Requires the RG_Async.RG_User tag that ToJson writes through type; otherwise returns
        /// null.
        /// </summary>
        public static RG_User Create(string json)
        {
            if(!string.IsNullOrEmpty(json) && json.Contains(typeof(RG_User).ToString()))
                return Newtonsoft.Json.JsonConvert.DeserializeObject<RG_User>(json);
            return null;
        }
        public Dictionary<string, object> ToDictionary()
        {
            string json = ToJson();
            if(!string.IsNullOrEmpty(json))
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
            return null;
        }
        /// <summary>
        /// Writes the public properties and the public bLocked, bIsGuest and bIsBot fields,
        /// including nested gameData and profileScores, but not the protected picture texture.
        /// </summary>
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this as object);
        }
    }
}
