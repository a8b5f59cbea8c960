/*
 * Sends the game's account, profile, leaderboard, wallet, push-notification and social-link
 * requests to the Playblazer client after checking the local login state. The public methods gate
 * on InitialCheck(tag), and many also on isPlayerValid and currentPlayerUser. They then reuse the
 * cached currentPlayerUser or build a fresh PBUser through GetUser, stage attributes with
 * SetAttribute, and send one request carrying the caller's tag. GetMappedKey turns local field
 * names such as firstName or FB_ID into server attribute keys, and several values are written
 * under both the local and the mapped key. Several update methods raise a flag such as
 * bUpdateGameData or bLinkFB before sending, and many fill in a default tag from the user name, id
 * or token when none is given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

namespace RG_Async
{
    public partial class RG_AsyncMultiplayer : MonoBehaviour
    {
        #region Helper Methods

        /// <summary>
        /// Requests the server time, but only when the server layer is enabled. The tag decides
        /// which gate applies.
        /// </summary>
        public void GetCurrentTime(string tag = null)
        {
            if (RG_ServerLayer.IsEnabled)
            {
                // When auto time sync is on, a tag containing "sync" (for example "resync_clock")
                // skips InitialCheck altogether. Any other tag, including null, must pass
                // InitialCheck before the timer call is made.
                var syncTime = RG_ServerLayer.IsAutoSyncTime && !string.IsNullOrEmpty(tag) && tag.Contains("sync");
                if (syncTime || InitialCheck(tag))
                {
                    Playblazer.Timer.GetCurrentTime(tag);
                }
            }
        }

        /// <summary>
        /// Returns the cached currentPlayerUser when uName is the logged-in player and the cached
        /// user's username attribute still matches. Otherwise it returns a new PBUser built from
        /// the lowercased login type name, so RG_Login_Type.UserName becomes "username". It returns
        /// null when the type is None or the name is null or empty.
        /// </summary>
        private Playblazer.PBUser GetUser(RG_Login_Type uLoginType, string uName)
        {
            Playblazer.PBUser pbUser = null;

            if (uLoginType != RG_Login_Type.None && !string.IsNullOrEmpty(uName))
            {
                // The cache is reused only when the player object, its userName and the attribute
                // stored under GetMappedKey("username") all agree. "username" has no mapping, so
                // that attribute key is "username" itself.
                if (player != null && uName == player.userName && currentPlayerUser != null &&
                    currentPlayerUser.attribs[GetMappedKey("username")] == uName)
                {
                    pbUser = currentPlayerUser;
                }
                if (pbUser == null)
                {
                    // A fresh PBUser carries only the type and name, none of the cached
                    // attributes, so requests made through it act on the server record named by
                    // uName.
                    pbUser = new Playblazer.PBUser(uLoginType.ToString().ToLower(), uName);
                }
            }

            return pbUser;
        }

        /// <summary>
        /// Translates a local profile field name into the server attribute key, for example "FB_ID"
        /// to "fbid" and "GP_ID" to "googleid". Null, empty and unlisted keys come back unchanged,
        /// so "email" stays "email".
        /// </summary>
        private string GetMappedKey(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                if (key == "firstName")
                {
                    return "first_name";
                }
                else if (key == "lastName")
                {
                    return "last_name";
                }
                else if (key == "device_id")
                {
                    // device_id maps to itself. It is listed so that every device-id write goes
                    // through the same lookup.
                    return "device_id";
                }
                else if (key == "FB_ID")
                {
                    return "fbid";
                }
                else if (key == "GP_ID")
                {
                    return "googleid";
                }
                else if (key == "FB_PicUrl")
                {
                    // Both FB_PicUrl and GP_PicUrl map to the same "picture_url" key. Callers that
                    // add both to one dictionary have to guard against adding that key twice.
                    return "picture_url";
                }
                else if (key == "GP_PicUrl")
                {
                    return "picture_url";
                }
            }
            return key;
        }

        #endregion

        #region PlayBlazer Methods

        /// <summary>
        /// Registers a new account on the server. It assembles a flat string attribute map from the
        /// profile hashtable, device identifiers, game data, custom data, extras and roles, then
        /// calls PBUser.Create. Nothing is sent when the name is empty or the type is None.
        /// </summary>
        public void CreateLogin(string uName, RG_Login_Type uLoginType = RG_Login_Type.UserName, Hashtable uProfileData = null, RG_GameData gameData = null, string customData = null, string extras = null, List<string> roles = null, string tag = null)
        {
            if (!string.IsNullOrEmpty(uName) && uLoginType != RG_Login_Type.None)
            {
                if (uProfileData != null && uProfileData.Count > 0)
                {
                    // The stored profileData is replaced only by a non-empty table, so a call
                    // without profile data keeps whatever was stored before.
                    profileData = uProfileData;
                }

                // loginType is stored before InitialCheck, so it changes even when the check fails
                // and no request is sent.
                loginType = uLoginType;
                if (InitialCheck(tag))
                {
                    var attribs = new Dictionary<string, string>();
                    // The device and rg_ identifiers are added only inside this block, so a
                    // creation call without profile data sends none of them.
                    if (uProfileData != null && uProfileData.Count > 0)
                    {
                        if (profileData.ContainsKey("firstName"))
                        {
                            attribs.Add(GetMappedKey("firstName"), profileData["firstName"].ToString());
                        }
                        if (profileData.ContainsKey("lastName"))
                        {
                            attribs.Add(GetMappedKey("lastName"), profileData["lastName"].ToString());
                        }
                        if (profileData.ContainsKey("email"))
                        {
                            attribs.Add("email", profileData["email"].ToString());
                        }

                        attribs.Add(GetMappedKey("device_id"), DeviceID);
                        attribs.Add("device", Device);
                        attribs.Add("rg_game_id", RG_ServerLayer.RG_GameID);
                        attribs.Add("rg_device_id", RG_ServerLayer.RG_DeviceID);
                        attribs.Add("rg_version", RG_ServerLayer.RG_Version);
                        
                        if (profileData.ContainsKey("RG_ID"))
                        {
                            attribs.Add("RG_ID", profileData["RG_ID"].ToString());
                        }

                        if (profileData.ContainsKey("GP_ID"))
                        {
                            // The Google id is stored twice: under the mapped key "googleid" here
                            // and under the raw "GP_ID" key just below.
                            attribs.Add(GetMappedKey("GP_ID"), profileData["GP_ID"].ToString());
                        }

                        if (profileData.ContainsKey("GP_ID"))
                        {
                            attribs.Add("GP_ID", profileData["GP_ID"].ToString());
                        }

                        if (profileData.ContainsKey("GP_Email"))
                        {
                            attribs.Add("GP_Email", profileData["GP_Email"].ToString());
                        }

                        if (profileData.ContainsKey("GP_PicUrl"))
                        {
                            attribs.Add("GP_PicUrl", profileData["GP_PicUrl"].ToString());
                        }

                        if (profileData.ContainsKey("GP_PicUrl"))
                        {
                            // When GP_PicUrl is present it claims "picture_url" first, and the FB
                            // branch below then skips that key.
                            attribs.Add(GetMappedKey("GP_PicUrl"), profileData["GP_PicUrl"].ToString());
                        }

                        if (profileData.ContainsKey("FB_ID"))
                        {
                            attribs.Add(GetMappedKey("FB_ID"), profileData["FB_ID"].ToString());
                        }

                        if (profileData.ContainsKey("FB_ID"))
                        {
                            attribs.Add("FB_ID", profileData["FB_ID"].ToString());
                        }

                        if (profileData.ContainsKey("FB_Email"))
                        {
                            attribs.Add("FB_Email", profileData["FB_Email"].ToString());
                        }

                        if (profileData.ContainsKey("FB_PicUrl"))
                        {
                            attribs.Add("FB_PicUrl", profileData["FB_PicUrl"].ToString());
                        }

                        // This guard is needed because FB_PicUrl also maps to "picture_url", and
                        // Dictionary.Add throws on a repeated key. With both pictures present,
                        // picture_url holds the Google URL while FB_PicUrl keeps the Facebook one.
                        if (profileData.ContainsKey("FB_PicUrl") && !attribs.ContainsKey(GetMappedKey("FB_PicUrl")))
                        {
                            attribs.Add(GetMappedKey("FB_PicUrl"), profileData["FB_PicUrl"].ToString());
                        }

                        if (profileData.ContainsKey("Email"))
                        {
                            attribs.Add("Email", profileData["Email"].ToString());
                        }

                        if (profileData.ContainsKey("latitude"))
                        {
                            attribs.Add("latitude", profileData["latitude"].ToString());
                        }
                        if (profileData.ContainsKey("longitude"))
                        {
                            attribs.Add("longitude", profileData["longitude"].ToString());
                        }
                        if (profileData.ContainsKey("language"))
                        {
                            attribs.Add("language", profileData["language"].ToString());
                        }
                        if (profileData.ContainsKey("country"))
                        {
                            attribs.Add("country", profileData["country"].ToString());
                        }
                    }

                    if (gameData != null && gameData.attribs != null && gameData.attribs.Count > 0)
                    {
                        foreach (var key in gameData.attribs.Keys)
                        {
                            // Game data keys are flattened with a "gameData_" prefix, so a key
                            // "level" is sent as "gameData_level". UpdateProfile and
                            // UpdateGameData use the same prefix.
                            attribs.Add("gameData_" + key, gameData.attribs[key]);
                        }
                    }

                    if (customData != null)
                    {
                        attribs.Add("customData", customData);
                    }
                    if (extras != null)
                    {
                        attribs.Add("extras", extras);
                    }
                    if (roles != null && roles.Count > 0)
                    {
                        // Roles are sent as one comma-joined string, for example
                        // ["Guest","Player"] becomes "Guest,Player". UpdateUserName later splits
                        // this same format.
                        attribs.Add("roles", string.Join(",", roles.ToArray()));
                    }

                    if (attribs != null)
                    {
                        foreach (KeyValuePair<string, string> kv in attribs)
                        {
                            Debug.Log(kv);
                        }
                    }

                    // The login type is lowercased here as it is in GetUser, so the creation and
                    // the later logins name the account type the same way.
                    Playblazer.PBUser.Create(uLoginType.ToString().ToLower(), uName, attribs, tag);
                }
            }
        }

        /// <summary>
        /// Logs in the given account. When the type is None or the name is empty, it falls back to
        /// the stored userName and loginType, so Login(null) retries the last known account.
        /// </summary>
        public void Login(string uName, RG_Login_Type uLoginType = RG_Login_Type.UserName, string tag = null)
        {
            if (uLoginType == RG_Login_Type.None || string.IsNullOrEmpty(uName))
            {
                uName = userName;
                uLoginType = loginType;
            }

            // The stored loginType is overwritten only by a real type, so a fallback to a None
            // loginType leaves it None.
            if (uLoginType != RG_Login_Type.None)
            {
                loginType = uLoginType;
            }

            if (!string.IsNullOrEmpty(uName) && InitialCheck(tag))
            {
                // GetUser returns the cached currentPlayerUser when it matches, so its attributes
                // are the ones logged here. Otherwise it returns a fresh user with no cached
                // attributes.
                var pbUser = GetUser(uLoginType, uName);
                if (pbUser.attribs != null)
                {
                    foreach (KeyValuePair<string, string> kv in pbUser.attribs)
                    {
                        Debug.Log(kv);
                    }
                }
                pbUser.Login(tag);
            }
        }
        
        /// <summary>
        /// Searches user profiles by the given attribute pairs. Each criterion is written to the
        /// error log before the search. An empty or null dictionary sends nothing.
        /// </summary>
        public void SeachProfiles(IDictionary<string, string> details, string tag = null)
        {
            if (details != null && details.Count > 0)
            {
                foreach (var key in details.Keys)
                {
                    Debug.LogError("RG_ASYNC :: " + key + " " + details[key]);
                }

                if (InitialCheck(tag))
                {
                    Playblazer.PBUser.Search(details, tag);
                }
            }
        }

        /// <summary>
        /// Fetches leaderboard entries for the logged-in player, passing max through as the count
        /// limit.
        /// </summary>
        public void GetGameScores(string leaderboardId, int max = 10, string tag = null)
        {
            if (isPlayerValid && currentPlayerUser != null && InitialCheck(tag))
            {
                if (string.IsNullOrEmpty(leaderboardId))
                {
                    // An empty leaderboard id is sent as the literal text "null", not as a null
                    // reference. The other leaderboard methods here do the same.
                    leaderboardId = "null";
                }
                currentPlayerUser.FetchLeaderboards(null, 0, max, leaderboardId, tag);
            }
        }
        
        /// <summary>
        /// Fetches leaderboard rows around the player's own entry. higher and lower are row counts
        /// on each side, and -1 means not given. The limit sent is their sum plus one.
        /// </summary>
        public void GetNearByGameScores(string leaderboardId, int top = 10, int higher = -1, int lower = -1, string tag = null)
        {
            if (isPlayerValid && currentPlayerUser != null && InitialCheck(tag))
            {
                if (string.IsNullOrEmpty(leaderboardId))
                {
                    leaderboardId = "null";
                }

                // Negative counts are left out of the sum. For example, higher 3 and lower 2 give
                // limit 5 and then 6, while higher 4 and lower -1 give 4 and then 5.
                var limit = 0;
                if (higher >= 0)
                {
                    limit += higher;
                }
                if (lower >= 0)
                {
                    limit += lower;
                }

                // If the sum is zero, as with both at 0 or both at -1, both sides are reset to -1
                // and the limit stays 0, without the extra one.
                if (limit <= 0)
                {
                    higher = -1;
                    lower = -1;
                }
                else
                {
                    limit += 1;
                }

                // With top also 0 there would be nothing to ask for, so the call falls back to top
                // 10 and limit 5.
                if (top == 0 && limit <= 0)
                {
                    top = 10;
                    limit = 5;
                }

                currentPlayerUser.FetchMyLBNearbyEntries(leaderboardId, top, limit, higher, lower, tag);
            }
        }

        /// <summary>
        /// Fetches only the player's own entry on one leaderboard. The same "null" substitution
        /// applies to an empty id.
        /// </summary>
        public void GetMyGameScores(string leaderboardId, string tag = null)
        {
            if (isPlayerValid && currentPlayerUser != null && InitialCheck(tag))
            {
                if (string.IsNullOrEmpty(leaderboardId))
                {
                    leaderboardId = "null";
                }
                currentPlayerUser.FetchMyLBEntry(leaderboardId, tag);
            }
        }

        /// <summary>
        /// Pushes the current player's profile to the server. With a non-empty attribs map, only
        /// those keys are set, plus any device identifiers the caller left out. Without one, the
        /// method rebuilds the attributes from the local player object. Either way it recomputes
        /// player.name and sends a single UpdateProfile request.
        /// </summary>
        public void UpdateProfile(Dictionary<string, string> attribs = null, string tag = null)
        {
            if (loginType != RG_Login_Type.None && !string.IsNullOrEmpty(userName) && currentPlayerUser != null && InitialCheck(tag))
            {
                if (attribs != null && attribs.Count > 0)
                {
                    foreach (var key in attribs.Keys)
                    {
                        // Callers mark game data keys with "gameData:", which is rewritten to the
                        // stored "gameData_" prefix, so "gameData:level" is saved as
                        // "gameData_level".
                        if(key.StartsWith("gameData:"))
                        {
                            currentPlayerUser.SetAttribute(key.Replace("gameData:", "gameData_"), "" + attribs[key]);
                        }
                        else if (key == "firstName")
                        {
                            currentPlayerUser.SetAttribute(GetMappedKey(key), "" + attribs[key]);
                        }
                        else if (key == "lastName")
                        {
                            currentPlayerUser.SetAttribute(GetMappedKey(key), "" + attribs[key]);
                        }
                        else if (key == "device_id")
                        {
                            currentPlayerUser.SetAttribute(GetMappedKey(key), "" + attribs[key]);
                        }
                        else
                        {
                            // Social ids and picture URLs are written twice, under the raw key and
                            // under the mapped one. For example, FB_ID is set as both "FB_ID" and
                            // "fbid".
                            currentPlayerUser.SetAttribute(key, "" + attribs[key]);

                            if (key == "FB_ID")
                            {
                                currentPlayerUser.SetAttribute(GetMappedKey(key), "" + attribs[key]);
                            }
                            else if (key == "GP_ID")
                            {
                                currentPlayerUser.SetAttribute(GetMappedKey(key), "" + attribs[key]);
                            }
                            else if (key == "GP_PicUrl")
                            {
                                currentPlayerUser.SetAttribute(GetMappedKey(key), "" + attribs[key]);
                            }
                            else if (key == "FB_PicUrl")
                            {
                                currentPlayerUser.SetAttribute(GetMappedKey(key), "" + attribs[key]);
                            }
                        }
                    }

                    // The device attributes are filled in only when the caller has not supplied
                    // them. Because "device_id" maps to itself, the raw key check matches the key
                    // actually written.
                    if (!attribs.Keys.Contains("device_id"))
                    {
                        currentPlayerUser.SetAttribute(GetMappedKey("device_id"), DeviceID);
                    }
                    if (!attribs.Keys.Contains("device"))
                    {
                        currentPlayerUser.SetAttribute("device", Device);
                    }
                    if (!attribs.Keys.Contains("rg_game_id"))
                    {
                        currentPlayerUser.SetAttribute("rg_game_id", RG_ServerLayer.RG_GameID);
                    }
                    if (!attribs.Keys.Contains("rg_device_id"))
                    {
                        currentPlayerUser.SetAttribute("rg_device_id", RG_ServerLayer.RG_DeviceID);
                    }
                    if (!attribs.Keys.Contains("rg_version"))
                    {
                        currentPlayerUser.SetAttribute("rg_version", RG_ServerLayer.RG_Version);
                    }
                }
                else
                {
                    // Latitude and longitude are sent only when they are non-zero, so a coordinate
                    // of exactly 0 is never pushed from this path.
                    if (player.latitude != 0)
                    {
                        currentPlayerUser.SetAttribute("latitude", "" + player.latitude);
                    }
                    if (player.longitude != 0)
                    {
                        currentPlayerUser.SetAttribute("longitude", "" + player.longitude);
                    }
                    if (!string.IsNullOrEmpty(player.language))
                    {
                        currentPlayerUser.SetAttribute("language", "" + player.language);
                    }

                    // The device and rg_ identifiers are always refreshed on a full update.
                    currentPlayerUser.SetAttribute(GetMappedKey("device_id"), DeviceID);
                    currentPlayerUser.SetAttribute("device", Device);
                    currentPlayerUser.SetAttribute("rg_game_id", RG_ServerLayer.RG_GameID);
                    currentPlayerUser.SetAttribute("rg_device_id", RG_ServerLayer.RG_DeviceID);
                    currentPlayerUser.SetAttribute("rg_version", RG_ServerLayer.RG_Version);
                    
                    if (player.gameData != null && player.gameData.attribs != null && player.gameData.attribs.Count > 0)
                    {
                        foreach (var key in player.gameData.attribs.Keys)
                        {
                            currentPlayerUser.SetAttribute("gameData_" + key, "" + player.gameData.attribs[key]);
                        }
                    }
                    if (!string.IsNullOrEmpty((string)player.customData))
                    {
                        currentPlayerUser.SetAttribute("customData", "" + player.customData);
                    }
                    if (!string.IsNullOrEmpty(player.roles))
                    {
                        currentPlayerUser.SetAttribute("roles", "" + player.roles);
                    }
                    if (!string.IsNullOrEmpty((string)player.extras))
                    {
                        currentPlayerUser.SetAttribute("extras", "" + player.extras);
                    }
                    if (player.existingLeagues != null && player.existingLeagues.Count > 0)
                    {
                        // existingLeagues is stored as one JSON string produced by
                        // Newtonsoft.Json, the same form UpdateExistingLeagues uses.
                        currentPlayerUser.SetAttribute("existingLeagues", "" + Newtonsoft.Json.JsonConvert.SerializeObject(player.existingLeagues));
                    }
                }

                // The display name is recomputed locally from the player's names and email before
                // the request goes out, whatever the server replies.
                player.name = GetName(player.userName, player.firstName, player.lastName, player.email);

                currentPlayerUser.UpdateProfile(tag);
            }
        }

        /// <summary>
        /// Sends only the player's game data attributes. The method requires player.gameData to be
        /// non-null, but an empty attribs map still sends an update.
        /// </summary>
        public void UpdateGameData(string tag = null)
        {
            if (loginType != RG_Login_Type.None && !string.IsNullOrEmpty(userName) && currentPlayerUser != null && InitialCheck(tag) && player.gameData != null)
            {
                if (player.gameData.attribs != null && player.gameData.attribs.Count > 0)
                {
                    foreach (var key in player.gameData.attribs.Keys)
                    {
                        currentPlayerUser.SetAttribute("gameData_" + key, "" + player.gameData.attribs[key]);
                    }
                }
                // The flag is raised before UpdateProfile, so it is already set when the request
                // is issued.
                bUpdateGameData = true;
                currentPlayerUser.UpdateProfile(tag);
            }
        }
        
        /// <summary>
        /// Replaces the existingLeagues attribute with the JSON form of player.existingLeagues and
        /// sends it. A null list sends nothing, while an empty list is still serialized and sent.
        /// </summary>
        public void UpdateExistingLeagues(string tag = null)
        {
            if (loginType != RG_Login_Type.None && !string.IsNullOrEmpty(userName) && currentPlayerUser != null && InitialCheck(tag) && player.existingLeagues != null)
            {
                currentPlayerUser.SetAttribute("existingLeagues", "" + Newtonsoft.Json.JsonConvert.SerializeObject(player.existingLeagues));
                bUpdateExistingLeagues = true;
                currentPlayerUser.UpdateProfile(tag);
            }
        }

        /// <summary>
        /// Writes a new device id onto the named account, which may not be the logged-in player.
        /// The device and rg_ identifiers of this device are added only when uName is the logged-in
        /// userName.
        /// </summary>
        public void UpdateDeviceID(string deviceID, string uName, RG_Login_Type lType = RG_Login_Type.UserName, string tag = null)
        {
            if (!string.IsNullOrEmpty(uName) && lType != RG_Login_Type.None && isPlayerValid)
            {
                var pbUser = GetUser(lType, uName);
                if (pbUser != null && InitialCheck(tag))
                {
                    bUpdateDeviceID = true;
                    pbUser.SetAttribute(GetMappedKey("device_id"), deviceID);
                    if (uName == userName)
                    {
                        pbUser.SetAttribute("device", Device);
                        pbUser.SetAttribute("rg_game_id", RG_ServerLayer.RG_GameID);
                        pbUser.SetAttribute("rg_device_id", RG_ServerLayer.RG_DeviceID);
                        pbUser.SetAttribute("rg_version", RG_ServerLayer.RG_Version);
                    }
                    // Without a caller tag, the request is tagged with the new device id itself.
                    if (string.IsNullOrEmpty(tag))
                    {
                        tag = deviceID;
                    }
                    pbUser.UpdateProfile(tag);
                }
            }
        }

        /// <summary>
        /// Renames the logged-in account. The request is sent only when the new name is non-empty
        /// and differs from the current userName.
        /// </summary>
        public void UpdateUserName(string uName, string tag = null)
        {
            if (loginType != RG_Login_Type.None && !string.IsNullOrEmpty(userName) && currentPlayerUser != null && !string.IsNullOrEmpty(uName) && uName != userName && InitialCheck(tag))
            {
                // The new name travels in the tag after a "|||" separator, for example no tag
                // gives "|||newName" and tag "rename" gives "rename|||newName".
                if (string.IsNullOrEmpty(tag))
                {
                    tag = "|||" + uName;
                }
                else
                {
                    tag = tag + "|||" + uName;
                }

                bUpdateUserName = true;
                currentPlayerUser.SetAttribute(GetMappedKey("username"), uName);
                
                // Renaming also drops the Guest role from the comma-separated roles string. For
                // example "Guest,Player" becomes "Player", and a lone "Guest" leaves roles empty.
                if (player != null && !string.IsNullOrEmpty(player.roles) && player.roles.Contains(RG_Role_Type.Guest.ToString()))
                {
                    var roleParts = player.roles.Split(',');
                    if (roleParts != null && roleParts.Length > 1)
                    {
                        // The array is sized for exactly one removed entry, matching the single
                        // Guest role expected in the list.
                        var roles = new string[roleParts.Length - 1];
                        var guestRole = RG_Role_Type.Guest.ToString();
                        var ri = 0;
                        foreach (var rolePart in roleParts)
                        {
                            if (rolePart != guestRole)
                            {
                                roles[ri++] = rolePart;
                            }
                        }

                        currentPlayerUser.SetAttribute("roles", string.Join(",", roles));
                    }
                    else
                    {
                        currentPlayerUser.SetAttribute("roles", string.Empty);
                    }
                }

                currentPlayerUser.UpdateProfile(tag);
            }
        }

        /// <summary>
        /// Writes named score values onto a user's profile scores. Without a tag, the request is
        /// tagged with the user name. Empty or null scores send nothing.
        /// </summary>
        public void UpdateProfileScores(string uName, Dictionary<string, string> scores, string tag = null)
        {
            if (!string.IsNullOrEmpty(uName) && scores != null && scores.Count > 0 && isPlayerValid && InitialCheck(tag))
            {
                if (string.IsNullOrEmpty(tag))
                {
                    tag = "" + uName;
                }

                // The user is always looked up as a UserName login, so uName must be the account's
                // user name.
                var pbUser = GetUser(RG_Login_Type.UserName, uName);
                if (pbUser != null)
                {
                    pbUser.profile_scores.UpdateScores(scores, tag);
                }
            }
        }

        /// <summary>
        /// Refreshes a user's profile scores by name, tagging the request with that name when no
        /// tag is given.
        /// </summary>
        public void GetProfileScores(string uName, string tag = null)
        {
            if (!string.IsNullOrEmpty(uName) && isPlayerValid && InitialCheck(tag))
            {
                if (string.IsNullOrEmpty(tag))
                {
                    tag = "" + uName;
                }

                var pbUser = GetUser(RG_Login_Type.UserName, uName);
                if (pbUser != null)
                {
                    pbUser.RefreshScores(tag);
                }
            }
        }

        /// <summary>
        /// Does the same as the name overload, but takes the PBUser from the RG_User object instead
        /// of building one through GetUser.
        /// </summary>
        public void GetProfileScores(RG_User user, string tag = null)
        {
            if (user != null && !string.IsNullOrEmpty(user.userName) && isPlayerValid && user != null && InitialCheck(tag))
            {
                if (string.IsNullOrEmpty(tag))
                {
                    tag = "" + user.userName;
                }
                var pbUser = user.GetPBUser();
                if (pbUser != null)
                {
                    pbUser.RefreshScores(tag);
                }
            }
        }

        /// <summary>
        /// Refreshes a profile, defaulting to the logged-in player's own name when uName is empty.
        /// </summary>
        public void GetProfile(string uName = null, string tag = null)
        {
            if (isPlayerValid)
            {
                if (string.IsNullOrEmpty(uName))
                {
                    uName = player.userName;
                }

                if (InitialCheck(tag))
                {
                    var pbUser = GetUser(RG_Login_Type.UserName, uName);
                    pbUser.RefreshProfile(tag);
                }
                else
                {
                    // When InitialCheck refuses the request, bTakeRevenge is cleared so it doesn't
                    // stay raised for a profile that was never fetched.
                    bTakeRevenge = false;
                }
            }
        }

        #region In-App Messaging

        /// <summary>
        /// Registers the device for push notifications against the logged-in user, tagging the
        /// request with the token when no tag is given.
        /// </summary>
        public void RegisterDeviceToken(string deviceToken, string tag = null)
        {
            if (!string.IsNullOrEmpty(deviceToken) && loginType != RG_Login_Type.None && !string.IsNullOrEmpty(userName) && currentPlayerUser != null && InitialCheck(tag))
            {
                if (string.IsNullOrEmpty(tag))
                {
                    tag = deviceToken;
                }
                RG_ExternDeclarations.NativeLog(log_prefix + "RegisterDeviceToken " + deviceToken, RG_ExternDeclarations.LogType.Normal);
                Playblazer.PBManager.RegisterDeviceForPushNotifications(currentPlayerUser, deviceToken, tag);
            }
        }

        /// <summary>
        /// Removes the logged-in user's push registration. It takes no token argument.
        /// </summary>
        public void UnRegisterDeviceToken(string tag = null)
        {
            if (loginType != RG_Login_Type.None && !string.IsNullOrEmpty(userName) && currentPlayerUser != null && InitialCheck(tag))
            {
                Playblazer.PBManager.UnregisterDeviceFromPushNotifications(currentPlayerUser, tag);
            }
        }

        #endregion

        #region Wallet
        /// <summary>
        /// Refreshes the named user's wallet. Unlike credit and debit, it needs only a non-empty
        /// name and a passing InitialCheck, not isPlayerValid.
        /// </summary>
        public void GetWallet(string uName, string tag = null)
        {
            if (!string.IsNullOrEmpty(uName) && InitialCheck(tag))
            {
                if (string.IsNullOrEmpty(tag))
                {
                    tag = "" + uName;
                }
                var pbUser = GetUser(RG_Login_Type.UserName, uName);
                if (pbUser != null)
                {
                    pbUser.wallet.Refresh(tag);
                }
            }
        }

        public void CreditWallet(string uName, Dictionary<string, float> currencies, string tag = null)
        {
            if (!string.IsNullOrEmpty(uName) && currencies != null && currencies.Count > 0 && isPlayerValid && InitialCheck(tag))
            {
                if (string.IsNullOrEmpty(tag))
                {
                    tag = "" + uName;
                }

                var pbUser = GetUser(RG_Login_Type.UserName, uName);
                if (pbUser != null)
                {
                    pbUser.wallet.Credit(currencies, tag);
                }
            }
        }
        
        /// <summary>
        /// Wraps a single currency into a one-entry map, so ("gold", 50) is sent as {gold: 50}.
        /// Here the user is resolved before the default tag is set.
        /// </summary>
        public void CreditWallet(string uName, string currency, float value, string tag = null)
        {
            if (!string.IsNullOrEmpty(uName) && !string.IsNullOrEmpty(currency) && isPlayerValid && InitialCheck(tag))
            {
                var pbUser = GetUser(RG_Login_Type.UserName, uName);
                if (pbUser != null)
                {
                    if (string.IsNullOrEmpty(tag))
                    {
                        tag = "" + uName;
                    }

                    var currencies = new Dictionary<string, float>();
                    currencies.Add(currency, value);
                    pbUser.wallet.Credit(currencies, tag);
                }
            }
        }

        /// <summary>
        /// Debits several currencies at once. Empty or null maps send nothing, and the tag defaults
        /// to the user name.
        /// </summary>
        public void DebitWallet(string uName, Dictionary<string, float> currencies, string tag = null)
        {
            if (!string.IsNullOrEmpty(uName) && currencies != null && currencies.Count > 0 && isPlayerValid && InitialCheck(tag))
            {
                if (string.IsNullOrEmpty(tag))
                {
                    tag = "" + uName;
                }

                var pbUser = GetUser(RG_Login_Type.UserName, uName);
                if (pbUser != null)
                {
                    pbUser.wallet.Debit(currencies, tag);
                }
            }
        }

        /// <summary>
        /// Single-currency form of the debit, built the same way as the single-currency credit.
        /// </summary>
        public void DebitWallet(string uName, string currency, float value, string tag = null)
        {
            if (!string.IsNullOrEmpty(uName) && !string.IsNullOrEmpty(currency) && isPlayerValid && InitialCheck(tag))
            {
                var pbUser = GetUser(RG_Login_Type.UserName, uName);
                if (pbUser != null)
                {
                    if (string.IsNullOrEmpty(tag))
                    {
                        tag = "" + uName;
                    }

                    var currencies = new Dictionary<string, float>();
                    currencies.Add(currency, value);
                    pbUser.wallet.Debit(currencies, tag);
                }
            }
        }
        #endregion

        #region Link / De-Link / Manage Social Account

        /// <summary>
        /// Links a Facebook account to the logged-in player. The id, email and picture are stored
        /// on the local login record, and the id and picture are also staged under both their raw
        /// and mapped server keys. One profile update is then sent.
        /// </summary>
        public void LinkFBAccount(string fbId, string fbEmail, string fbPicUrl, string tag = null)
        {
            if (!string.IsNullOrEmpty(fbId) && isPlayerValid && currentPlayerUser != null)
            {
                var attribs = new Dictionary<string, string>();
                attribs.Add("FB_ID", fbId);
                attribs.Add(GetMappedKey("FB_ID"), fbId);

                if (!string.IsNullOrEmpty(fbEmail))
                {
                    attribs.Add("FB_Email", fbEmail);
                }
                if (!string.IsNullOrEmpty(fbPicUrl))
                {
                    attribs.Add("FB_PicUrl", fbPicUrl);
                }
                if (!string.IsNullOrEmpty(fbPicUrl))
                {
                    attribs.Add(GetMappedKey("FB_PicUrl"), fbPicUrl);
                }

                // The local login record is updated before InitialCheck, so it keeps the new ids
                // even when no request is sent.
                if (player.login != null)
                {
                    player.login.FB_ID = "" + fbId;
                    if (!string.IsNullOrEmpty(fbEmail))
                    {
                        player.login.FB_Email = "" + fbEmail;
                    }
                    if (!string.IsNullOrEmpty(fbPicUrl))
                    {
                        player.login.FB_PicUrl = "" + fbPicUrl;
                    }
                }

                if (InitialCheck(tag))
                {
                    if (attribs != null && attribs.Count > 0)
                    {
                        foreach (var key in attribs.Keys)
                        {
                            currentPlayerUser.SetAttribute(key, attribs[key]);
                        }
                    }

                    bLinkFB = true;
                    // Without a tag, the request is tagged with the Facebook id.
                    if (string.IsNullOrEmpty(tag))
                    {
                        tag = fbId;
                    }
                    currentPlayerUser.UpdateProfile(tag);
                }
            }
        }

        /// <summary>
        /// Google counterpart of LinkFBAccount. It writes GP_ID and "googleid", plus GP_Email,
        /// GP_PicUrl and "picture_url" when those values are given.
        /// </summary>
        public void LinkGPAccount(string gpId, string gpEmail, string gpPicUrl, string tag = null)
        {
            if (!string.IsNullOrEmpty(gpId) && isPlayerValid && currentPlayerUser != null)
            {
                var attribs = new Dictionary<string, string>();
                attribs.Add("GP_ID", gpId);
                attribs.Add(GetMappedKey("GP_ID"), gpId);

                if (!string.IsNullOrEmpty(gpEmail))
                {
                    attribs.Add("GP_Email", gpEmail);
                }
                if (!string.IsNullOrEmpty(gpPicUrl))
                {
                    attribs.Add("GP_PicUrl", gpPicUrl);
                }
                if (!string.IsNullOrEmpty(gpPicUrl))
                {
                    attribs.Add(GetMappedKey("GP_PicUrl"), gpPicUrl);
                }

                if (player.login != null)
                {
                    player.login.GP_ID = "" + gpId;
                    if (!string.IsNullOrEmpty(gpEmail))
                    {
                        player.login.GP_Email = "" + gpEmail;
                    }
                    if (!string.IsNullOrEmpty(gpPicUrl))
                    {
                        player.login.GP_PicUrl = "" + gpPicUrl;
                    }
                }

                if (InitialCheck(tag))
                {
                    if (attribs != null && attribs.Count > 0)
                    {
                        foreach (var key in attribs.Keys)
                        {
                            currentPlayerUser.SetAttribute(key, attribs[key]);
                        }
                    }

                    bLinkGP = true;
                    if (string.IsNullOrEmpty(tag))
                    {
                        tag = gpId;
                    }
                    currentPlayerUser.UpdateProfile(tag);
                }
            }
        }

        /// <summary>
        /// Uploads a fresh social access token. This happens only for Facebook or Google accounts
        /// that are already linked, and only when IsAccessTokenExpired reports the stored token as
        /// expired for this expiry.
        /// </summary>
        public void SetAccessToken(RG_Login_Type linkType, string linkId, string token, DateTime expiry, string tag = null)
        {
            if (!string.IsNullOrEmpty(linkId) && !string.IsNullOrEmpty(token))
            {
                if (linkType == RG_Login_Type.Facebook || linkType == RG_Login_Type.Google)
                {
                    if (isPlayerValid && currentPlayerUser != null)
                    {
                        if (((linkType == RG_Login_Type.Facebook) ? player.IsFBLinked : player.IsGPLinked) && IsAccessTokenExpired(linkType, expiry))
                        {
                            if (InitialCheck(tag))
                            {
                                // The player's picture is deleted before the token upload.
                                player.DeletePic();

                                accessTokenType = linkType;
                                // The token is sent through a PBUser keyed by the social id, with
                                // type "fb" or "google", not through the cached currentPlayerUser.
                                var pbUser = new Playblazer.PBUser((linkType == RG_Login_Type.Facebook) ? "fb" : "google", linkId);
                                // DateTime.MinValue is the default for a missing expiry and is
                                // sent as the timestamp of DateTime.MaxValue, so the token is
                                // recorded as never expiring.
                                var expiresAt = expiry == DateTime.MinValue ? ConvertToUnixTimestamp(DateTime.MaxValue) : ConvertToUnixTimestamp(expiry);
                                RG_ExternDeclarations.NativeLog(log_prefix + "expiresAt := " + expiresAt + "expiry " + expiry, RG_ExternDeclarations.LogType.Normal);
                                if (string.IsNullOrEmpty(tag))
                                {
                                    tag = token;
                                }
                                pbUser.UpdateToken(token, expiresAt, tag);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Clears the chosen social links by setting their id, email and picture attributes to
        /// empty strings. Each service is cleared only if it is currently linked. If neither is
        /// linked, the update is still sent with nothing new staged.
        /// </summary>
        public void DeLinkSocialAccount(bool bDelinkFB = true, bool bDelinkGP = true, string tag = null)
        {
            if (bDelinkFB || bDelinkGP)
            {
                if (isPlayerValid && currentPlayerUser != null)
                {
                    var attribs = new Dictionary<string, string>();
                    if (bDelinkFB && player.IsFBLinked)
                    {
                        attribs.Add("FB_ID", string.Empty);
                        attribs.Add(GetMappedKey("FB_ID"), string.Empty);

                        attribs.Add("FB_Email", string.Empty);
                        attribs.Add("FB_PicUrl", string.Empty);
                        // This check always passes in the Facebook branch because the map starts
                        // empty there. It matters for the Google branch below, where "picture_url"
                        // may already be present.
                        if (!attribs.ContainsKey(GetMappedKey("FB_PicUrl")))
                        {
                            attribs.Add(GetMappedKey("FB_PicUrl"), string.Empty);
                        }
                    }

                    if (bDelinkGP && player.IsGPLinked)
                    {
                        attribs.Add("GP_ID", string.Empty);
                        attribs.Add(GetMappedKey("GP_ID"), string.Empty);

                        attribs.Add("GP_Email", string.Empty);
                        attribs.Add("GP_PicUrl", string.Empty);
                        // When Facebook was also cleared, "picture_url" is already staged as
                        // empty, so the Google branch skips adding it again.
                        if (!attribs.ContainsKey(GetMappedKey("GP_PicUrl")))
                        {
                            attribs.Add(GetMappedKey("GP_PicUrl"), string.Empty);
                        }
                    }

                    if (InitialCheck(tag))
                    {
                        if (attribs != null && attribs.Count > 0)
                        {
                            foreach (var key in attribs.Keys)
                            {
                                currentPlayerUser.SetAttribute(key, attribs[key]);
                            }
                        }

                        bDeLinkSocialAccount = true;

                        // Without a caller tag, the request is tagged with the fixed text
                        // "DeLinkSocialAccount".
                        if (string.IsNullOrEmpty(tag))
                        {
                            tag = "DeLinkSocialAccount";
                        }
                        currentPlayerUser.UpdateProfile(tag);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Fetches the player's session history from the start, in descending order, returning at
        /// most limit entries.
        /// </summary>
        public void GetSessions(int limit = 10, string tag = null)
        {
            if (isPlayerValid && currentPlayerUser != null && InitialCheck(tag))
            {
                currentPlayerUser.FetchHistory(0, limit, Playblazer.SortOrder.Desc, tag);
            }
        }
        #endregion
    }
}
