/*
 * Wraps a Playblazer clan membership request as a flat, JSON-serializable object. The static
 * Create overloads convert in both directions. CopyFrom fills the fields from the server request
 * and its user, with attribs values taking precedence and RG_User values filling any gaps. Update
 * counts expiresAt down by the elapsed time. LoadPicture, SetPic and the download callback manage
 * a Texture2D that is cached in RG_WWWRequest under the key from GetKey.
 */
using System;
using System.Collections.Generic;
using Playblazer.Groups;
using RG_Async;
using UnityEngine;
using Newtonsoft.Json;

namespace RG_Async
{
    #region RG_ClanJoinRequest

    public class RG_ClanJoinRequest
    {
        public RG_ClanJoinRequest()
        {
            // Type.ToString gives the namespace-qualified name, so serialized JSON carries
            // "RG_Async.RG_ClanJoinRequest" in this field.
            type = typeof(RG_ClanJoinRequest).ToString();
            id = string.Empty;
            userName = string.Empty;

            name = string.Empty;

            email = string.Empty;
            picUrl = string.Empty;
            firstName = string.Empty;
            lastName = string.Empty;

            expiresAt = 0;
            bAccepted = false;
            bExpired = false;
            bReplied = false;

            user = null;
        }
        public string type { get; set; }

        public string id { get; set; }

        public string userName { get; set; }

        public string name { get; set; }

        public string picUrl { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string email { get; set; }
        public bool bAccepted { get; set; }
        public bool bExpired { get; set; }
        public bool bReplied { get; set; }
        public double expiresAt { get; set; }

        /// <summary>
        /// Because this property is protected, Json.NET leaves the texture out of ToJson by
        /// default.
        /// </summary>
        protected Texture2D pic { get; set; }

        public RG_User user { get; set; }

        /// <summary>
        /// Returns null when the source has no id or no user, so callers must check the result.
        /// </summary>
        public static RG_ClanJoinRequest Create(Playblazer.Groups.PBClanMembershipRequest r)
        {
            RG_ClanJoinRequest req = null;
            if (!string.IsNullOrEmpty(r.IdToString) && r.user != null)
            {
                req = new RG_ClanJoinRequest();
                req.CopyFrom(r);
            }


            return req;
        }
        /// <summary>
        /// When id or user is missing, the result is an empty request. new Guid throws a
        /// FormatException if id is not GUID text.
        /// </summary>
        public static Playblazer.Groups.PBClanMembershipRequest Create(RG_ClanJoinRequest r)
        {
            Playblazer.Groups.PBClanMembershipRequest req = new Playblazer.Groups.PBClanMembershipRequest();
            if (!string.IsNullOrEmpty(r.id) && r.user != null)
            {
                req.request_id = new System.Guid(r.id);
                req.user = r.user.GetPBUser();
            }

            return req;
        }

        public void CopyFrom(Playblazer.Groups.PBClanMembershipRequest r)
        {
            if (!string.IsNullOrEmpty(r.IdToString) && r.user != null)
            {
                picUrl = r.user.picture_url;
                pic = r.user.picture;

                id = r.IdToString;
                userName = string.Empty + r.user.id;
                // A missing expiry, or one equal to MinValue, is replaced by MaxValue. The
                // converted timestamp becomes expiresAt, and a result of zero or less marks the
                // request as expired at once.
                DateTime expiry = r.expiry ?? DateTime.MinValue;
                expiresAt = RG_AsyncMultiplayer.ConvertToUnixTimestamp(expiry == DateTime.MinValue ? DateTime.MaxValue : expiry);
                bExpired = expiresAt <= 0;
                // Attribs values overwrite fields set above. For example, a "picture_url" attrib
                // replaces the picture_url read from the user.
                foreach (KeyValuePair<string, string> entry in r.user.attribs)
                {
                    if (entry.Key == "first_name")
                    {
                        firstName = entry.Value;
                    }

                    if (entry.Key == "last_name")
                    {
                        lastName = entry.Value;
                    }

                    if (entry.Key == "email")
                    {
                        email = entry.Value;
                    }

                    if (entry.Key == "picture_url")
                    {
                        picUrl = entry.Value;
                    }
                }

                if (r.user != null)
                {
                    if (user == null)
                    {
                        user = RG_User.Create(r.user);
                    }
                    else
                    {
                        user.CopyFrom(r.user);
                    }
                    // userName is replaced by the RG_User value, which overrides the id copied a
                    // few lines earlier.
                    userName = string.Empty + user.userName;
                    if (string.IsNullOrEmpty(firstName))
                    {
                        firstName = string.Empty + user.firstName;
                    }
                    if (string.IsNullOrEmpty(lastName))
                    {
                        lastName = string.Empty + user.lastName;
                    }
                    if (string.IsNullOrEmpty(email))
                    {
                        email = string.Empty + user.email;
                    }

                    // The user's picture URL and texture are filled in only when they are still
                    // empty, so an existing user keeps its own values.
                    if (string.IsNullOrEmpty(user.picUrl))
                    {
                        user.picUrl = picUrl;
                    }
                    if (user.GetPic() == null)
                    {
                        user.SetPic(r.user.picture);
                    }
                }

                // Only a texture with non-zero size is cached, under the same key that LoadPicture
                // later looks up.
                if (pic != null && pic.width > 0 && pic.height > 0)
                {
                    string k = GetKey();
                    RG_WWWRequest.AddTexture(pic, k);
                }
                // The display name is built last so that it sees every fallback applied above.
                name = RG_AsyncMultiplayer.GetName(userName, firstName, lastName, email);
            }
        }

        /// <summary>
        /// delta must use the same units as expiresAt. With expiresAt 5 and delta 7 the value
        /// becomes -2, is clamped to 0, and bExpired is set. Once the request is replied, accepted
        /// or expired, it stops counting.
        /// </summary>
        public void Update(double delta)
        {
            if (!bReplied && !bAccepted && !bExpired)
            {
                expiresAt -= delta;
                if (expiresAt < 0)
                {
                    expiresAt = 0;
                    bExpired = true;
                }
            }
        }
        /// <summary>
        /// Only drops the references. The texture itself is not destroyed here.
        /// </summary>
        ~RG_ClanJoinRequest()
        {
            if (pic != null)
            {
                pic = null;
            }
            if (user != null)
            {
                user = null;
            }
        }
        /// <summary>
        /// Falls back to first and last name. For example, an empty userName with names "X" and "Y"
        /// gives "X_Y", and all empty gives "_".
        /// </summary>
        public string GetKey()
        {
            return !string.IsNullOrEmpty(userName) ? userName : (firstName + "_" + lastName);
        }

        /// <summary>
        /// Without bForced, a cached texture is used if one exists, and otherwise a download starts
        /// only when picUrl is set and pic is missing or zero-sized. With bForced, the current
        /// texture and its cache entry are removed first and the download always restarts.
        /// </summary>
        public void LoadPicture(bool bForced = false)
        {
            string k = GetKey();
            if (!bForced)
            {
                Texture2D t = RG_WWWRequest.GetTexture(k);
                if (t != null)
                {
                    this.SetPic(t);
                    return;
                }
            }
            else
            {
                if (pic != null)
                {
                    UnityEngine.Object.Destroy(pic);
                    pic = null;
                }
                RG_WWWRequest.DeleteTexture(k);
            }
            if (!string.IsNullOrEmpty(picUrl))
            {
                if (pic == null || pic.width == 0 || pic.height == 0 || bForced == true)
                {
                    RG_WWWRequest r = new RG_WWWRequest(picUrl, k, new RG_WWWRequest.OnSuccess(OnPicSuccess), new RG_WWWRequest.OnFailure(OnPicSuccess));
                    r.Start();
                }
            }
        }

        /// <summary>
        /// Only an exact Texture2D type is accepted, and the old pic is replaced without being
        /// destroyed, unlike in SetPic.
        /// </summary>
        private void OnPicSuccess(object texture)
        {
            if (texture != null && texture.GetType() == typeof(Texture2D))
            {
                pic = (Texture2D)texture;
            }
        }
        private void OnPicFailure(string error)
        {
        }
        /// <summary>
        /// A null texture is ignored, keeping the current picture; otherwise an old texture other
        /// than the new one is destroyed before the new one is stored.
        /// </summary>
        public void SetPic(Texture2D tex)
        {
            if (tex != null)
            {
                if (pic != null && pic != tex)
                {
                    UnityEngine.Object.Destroy(pic);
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
        /// Round-trips through JSON, so nested objects such as user come back as Json.NET objects,
        /// not as RG_User.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {

            string json = ToJson();
            if (!string.IsNullOrEmpty(json))
            {
                return JsonConvert.DeserializeObject(json, typeof(Dictionary<string, object>)) as Dictionary<string, object>;

            }
            return null;
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    };
    #endregion
}
