/*
 * Turns Playblazer gift request records into local gift objects, keeps a deduplicated list of
 * incoming gift requests, and runs expiry countdowns for both. Data enters through
 * CopyFrom(PBGiftRequest). It fills the sender details, merges the first item's attributes into
 * RG_GiftData, computes expiry against the server clock in seconds, and registers the sender
 * picture in the RG_WWWRequest texture cache under a username-or-name key. RG_GiftRequests adds or
 * refreshes requests by request id, keeps a count of unreplied ones, and fetches server pages by
 * offset and page size. StartPoolingRequests must run before PoolNextRequests does anything. Each
 * Update(delta) lowers the remaining seconds, and every type round-trips through Newtonsoft JSON.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using Playblazer;

namespace RG_Async
{
    /// <summary>
    /// A received gift with its sender, its gift data, claimed and expired flags, and a countdown
    /// in seconds.
    /// </summary>
    public class RG_Gift
    {
        public RG_Gift()
        {
            // typeof(...).ToString() gives the namespace-qualified name, and this value is written
            // into the JSON output with the other public properties.
            type        = typeof(RG_Gift).ToString();
            id          = string.Empty;
            userName    = string.Empty;
            name        = string.Empty;
            timeRemaining = 0;
            fromUser    = null; 
            giftData    = null;
            bExpired    = false;
            bClaimed    = false;
        }

        public string type { get; set; }
        public string id { get; set; }
        public string userName { get; set; }
        public string name { get; set; }
        public RG_User fromUser { get; set; }
        public RG_GiftData giftData { get; set; }
        public bool bExpired { get; set; }
        public bool bClaimed { get; set; }

        /// <summary>
        /// Set by CopyFrom as expiry minus the current server seconds, then lowered by Update until
        /// it reaches zero.
        /// </summary>
        public double timeRemaining { get; set; } // in seconds

        /// <summary>
        /// Reads only the stored flags and does not recompute expiry, so call IsExpired or Update
        /// first if time has passed.
        /// </summary>
        public bool IsValid { get { return (!bExpired && !bClaimed); } }
        /// <summary>
        /// Overwrites bExpired by comparing the expiry timestamp with the caller's time, which must
        /// be in the same seconds unit. A timestamp of 0 means no expiry. For example, expiry 1000
        /// at time 1001 gives true, and expiry 1000 at time 999 gives false, even if Update had set
        /// the flag before. With no giftData the stored flag is returned unchanged.
        /// </summary>
        public bool IsExpired(long currentTime)
        {
            if(giftData != null)
            {
                bExpired = (giftData.expiryTimeStamp == 0) ? false :
                           (giftData.expiryTimeStamp < currentTime);
            }
            return bExpired;
        }

        /// <summary>
        /// Only drops the reference to the gift data and releases nothing else.
        /// </summary>
        ~RG_Gift()
        {
            if(giftData != null)
            {
                giftData = null;
            }
        }

        /// <summary>
        /// Key for the shared texture cache: the sender's userName, or "first_last" when it is
        /// empty. For example, an empty userName with firstName "A" and lastName "B" gives "A_B".
        /// fromUser must be set before this is called.
        /// </summary>
        public string GetKey()
        {
            return (!string.IsNullOrEmpty(fromUser.userName)) ? fromUser.userName : fromUser.firstName + "_" + fromUser.lastName;
        }
        /// <summary>
        /// Returns null for a null or empty string. Otherwise Newtonsoft deserializes the text and
        /// throws on malformed JSON.
        /// </summary>
        public static RG_Gift Create(string json)
        {
            if(!string.IsNullOrEmpty(json))
            {
                return (RG_Gift)JsonConvert.DeserializeObject(json, typeof(RG_Gift));
            }
            return null;
        }
        /// <summary>
        /// Uses the same request-id-and-sender check as CopyFrom, so any gift it returns has been
        /// filled, and any other input gives null.
        /// </summary>
        public static RG_Gift Create(PBGiftRequest r)
        {
            RG_Gift gift = null;
            if(!string.IsNullOrEmpty(r.request_id) && r.sender != null)
            {
                gift = new RG_Gift();
                gift.CopyFrom(r);
            }
            return gift;
        }
        /// <summary>
        /// Can be called again on an existing gift to refresh it. Sender fields are written first,
        /// then gift data, the texture cache entry and finally the display name, which needs the
        /// names set earlier.
        /// </summary>
        public void CopyFrom(PBGiftRequest r)
        {
            if (!string.IsNullOrEmpty(r.request_id) && r.sender != null)
            {
                if (fromUser == null)
                {
                    fromUser = new RG_User();
                }
                // The sender's picture URL is taken first, so a "picture_url" attribute read in
                // the loop below replaces it.
                fromUser.picUrl = r.sender.picture_url;
                fromUser.SetPic(r.sender.picture);

                id          = r.request_id;
                // "" + turns the sender id into a string, and a null id becomes an empty string.
                fromUser.userName = "" + r.sender.id;
                userName    = "" + r.sender.id;
                // Only the four listed attribute keys are copied, and any other key is ignored.
                foreach(KeyValuePair<string,string> kvp in r.sender.attribs)
                {
                    if(kvp.Key == "first_name")
                    {
                        fromUser.firstName = kvp.Value;
                    }
                    if(kvp.Key == "last_name")
                    {
                        fromUser.lastName = kvp.Value;
                    }
                    if(kvp.Key == "email")
                    {
                        fromUser.email = kvp.Value;
                    }
                    if(kvp.Key == "picture_url")
                    {
                        fromUser.picUrl = kvp.Value;
                    }
                }

                // fromUser was already created above, so the else branch runs and refreshes the
                // same RG_User from the sender.
                if (r.sender != null)
                {
                    if (fromUser == null)
                    {
                        fromUser = RG_User.Create(r.sender);
                    }
                    else
                    {
                        fromUser.CopyFrom(r.sender);
                    }
                    // Concatenating with "" makes sure userName is never null after the refresh.
                    fromUser.userName = "" + fromUser.userName;
                }

                // Only the first item's attributes are read. They are merged into customData: a
                // matching key is overwritten, a new key is added, and any key this item lacks
                // keeps its old value.
                if (r.items != null && r.items.Count > 0 && r.items[0].attribs != null && r.items[0].attribs.Count > 0)
                {
                    if (giftData == null)
                    {
                        giftData = new RG_GiftData();
                    }
                    foreach (KeyValuePair<string, object> kvp in r.items[0].attribs)
                    {
                        if (giftData.customData.ContainsKey(kvp.Key))
                        {
                            giftData.customData[kvp.Key] = kvp.Value;
                        }
                        else
                        {
                            giftData.customData.Add(kvp.Key, kvp.Value);
                        }
                    }

                    // A new RG_GiftData seeds "expiry" as a string, and Convert.ToInt64 parses
                    // either that string or a numeric value from the item. A non-numeric string
                    // throws.
                    if (giftData.customData.ContainsKey("expiry"))
                    {
                        giftData.expiryTimeStamp = Convert.ToInt64(giftData.customData["expiry"]);
                    }

                    // Expiry 0 means the gift never expires. For example, expiry 5000 at server
                    // time 4700 is not expired and sets timeRemaining to 300. When the gift is
                    // already expired, timeRemaining keeps its earlier value.
                    bExpired = (giftData.expiryTimeStamp == 0) ? false :
                               (giftData.expiryTimeStamp < RG_AsyncMultiplayer.Instance.TimeInSeconds);
                    if (!bExpired && giftData.expiryTimeStamp > 0) {
                        timeRemaining = giftData.expiryTimeStamp - RG_AsyncMultiplayer.Instance.TimeInSeconds;
                    }
                }

                // A 0x0 placeholder texture is not cached. Only a picture with a real size is
                // stored under GetKey().
                if (fromUser.GetPic() != null && fromUser.GetPic().width > 0 && fromUser.GetPic().height > 0)
                {
                    string key = GetKey();
                    RG_WWWRequest.AddTexture(fromUser.GetPic(), key);
                }

                // The gift's name copies the sender's display name built from username, names and
                // email.
                fromUser.name = RG_AsyncMultiplayer.GetName(fromUser.userName, fromUser.firstName, fromUser.lastName, fromUser.email);
                name = fromUser.name;
            }
        }

        /// <summary>
        /// Lowers the countdown by delta seconds. It stops once the gift is expired or claimed, and
        /// a gift with no expiry never counts down. For example, 0.5 seconds left with delta 1
        /// clamps to 0 and marks the gift expired.
        /// </summary>
        public void Update(double delta)
        {
            if(bExpired || bClaimed)
            {
                return;
            }

            if(giftData == null || giftData.expiryTimeStamp == 0)
            {
                return ;
            }

            timeRemaining -= delta;
            if(timeRemaining < 0)
            {
                timeRemaining = 0;
                bExpired = true;
            }
        }

        /// <summary>
        /// Formats the countdown as "DD D:HH H:MM M:SS S". For example, 90061 seconds gives "01
        /// D:01 H:01 M:01 S". A value of -1 or less gives an empty string.
        /// </summary>
        public string TimeRemainingStr
        {
            get
            {
                string timeRemainingStr = string.Empty;
                if(timeRemaining > -1)
                {
                    TimeSpan timeSpan = TimeSpan.FromSeconds(timeRemaining);
                    timeRemainingStr = string.Format("{0:D2} D:{1:D2} H:{2:D2} M:{3:D2} S",
                                                        timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                }
                return timeRemainingStr;
            }
        }

        /// <summary>
        /// Round-trips through ToJson, so a nested object becomes a Newtonsoft JObject value and
        /// not a typed instance.
        /// </summary>
        public Dictionary<string,object> ToDictionary()
        {
            string json = ToJson();
            if(!string.IsNullOrEmpty(json))
            {
                return (Dictionary<string,object>)JsonConvert.DeserializeObject(json, typeof(Dictionary<string,object>));
            }
            return null;
        }
        /// <summary>
        /// Creates an empty gift data object when none exists, so the gift itself is changed and
        /// the JSON always has a giftData object.
        /// </summary>
        public string ToJson()
        {
            if(giftData == null)
            {
                giftData = new RG_GiftData();
            }
            return JsonConvert.SerializeObject(this);
        }
    }

    /// <summary>
    /// Holds the expiry timestamp in seconds and free-form custom data. Both constructors seed an
    /// "expiry" entry, so a new instance always has that key.
    /// </summary>
    public class RG_GiftData
    {
        public RG_GiftData()
        {
            type                = typeof(RG_GiftData).ToString();
            expiryTimeStamp     = 0;
            customData          = new Dictionary<string, object>();
            // The timestamp is stored as a string. Later changes to expiryTimeStamp do not update
            // this entry.
            customData.Add("expiry", "" + expiryTimeStamp);
        }
        public RG_GiftData(long expiryTimeStampSec)
        {
            type                = typeof(RG_GiftData).ToString();
            expiryTimeStamp     = expiryTimeStampSec;
            customData          = new Dictionary<string, object>();
            customData.Add("expiry", "" + expiryTimeStamp);
        }

        public string type
        {
            get;
            set;
        }
        public long expiryTimeStamp
        {
            get;
            set;
        }
        public Dictionary<string, object> customData
        {
            get;
            set;
        }

        /// <summary>
        /// Empties the dictionary and drops the reference when the object is finalized.
        /// </summary>
        ~RG_GiftData()
        {
            if(customData != null)
            {
                customData.Clear();
                customData = null;
            }
        }

        /// <summary>
        /// Builds a Playblazer gift item from customData and returns null when the data is missing
        /// or empty. Because the constructors seed "expiry", a constructed instance is only empty
        /// if customData was replaced.
        /// </summary>
        public static PBGiftItem Create(RG_GiftData g)
        {
            PBGiftItem item = null;
            if(g != null && g.customData != null && g.customData.Count > 0)
            {
                item = new PBGiftItem();
                item.update(g.customData);
            }
            return item;
        }
        /// <summary>
        /// Returns null for empty text and otherwise deserializes it as RG_GiftData.
        /// </summary>
        public static RG_GiftData Create(string json)
        {
            if(!string.IsNullOrEmpty(json))
            {
                return (RG_GiftData)JsonConvert.DeserializeObject(json, typeof(RG_GiftData));
            }
            return null;
        }
        public Dictionary<string,object> ToDictionary()
        {
            string json = ToJson();
            if(!string.IsNullOrEmpty(json))
            {
                return (Dictionary<string,object>)JsonConvert.DeserializeObject(json, typeof(Dictionary<string,object>));
            }
            return null;
        }
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    /// <summary>
    /// The list of incoming gift requests. Ids mirrors the request ids for duplicate checks.
    /// pendingReplies counts requests not yet replied to. startIndex and poolLimit are the offset
    /// and page size for fetching from the server.
    /// </summary>
    public class RG_GiftRequests
    {
        /// <summary>
        /// Private, so Newtonsoft does not serialize it. AddGiftRequest rebuilds it from
        /// requestList when it is null, for example after deserialization.
        /// </summary>
        private List<string> Ids;
        protected int pendingReplies;
        private int startIndex;
        private bool bAutoPooling;
        /// <summary>
        /// Page size for each server fetch. It is also sent as the first part of the user string.
        /// </summary>
        private int poolLimit = 20;

        public RG_GiftRequests()
        {
            type        = typeof(RG_GiftRequests).ToString();
            userName    = string.Empty;
            count       = 0;
            pendingReplies = 0;
            requestList = new List<RG_GiftRequest>();
            startIndex  = 0;
            bAutoPooling = false;
        }

        public string type { get; set; }
        public string userName { get; set; }
        public int count { get; set; }
        /// <summary>
        /// The setter clamps negative values to 0. AddGiftRequest changes the field directly, so
        /// those changes skip the clamp.
        /// </summary>
        public int PendingReplies
        { 
            get
            {
                return pendingReplies;
            }
            set
            {
                pendingReplies = value;
                if (pendingReplies < 0)
                {
                    pendingReplies = 0;
                }
            }
        }
        public List<RG_GiftRequest> requestList { get; set; }

        public bool IsAutoPooling { get { return bAutoPooling; } }
        /// <summary>
        /// A value of zero or less falls back to 20. For example, setting -5 leaves 20.
        /// </summary>
        public int PoolLimit 
        { 
            get
            {
                return poolLimit;
            }
            set
            {
                poolLimit = value;
                if(poolLimit <=0)
                {
                    poolLimit = 20;
                } 
            }
        }

        /// <summary>
        /// Returns the id when one is given, otherwise "first_last" when either name is present,
        /// and otherwise null. AddGiftRequest passes only the request id, so its key is the request
        /// id.
        /// </summary>
        private string GetKey(string id, string first_name, string last_name)
        {
            string key = null;
            if(!string.IsNullOrEmpty(id))
            {
                key = id;
            }
            else if(!string.IsNullOrEmpty(first_name) || !string.IsNullOrEmpty(last_name))
            {
                key = first_name + "_" + last_name;
            }
            return key;
        }

        /// <summary>
        /// Searches the list in order by request id. It returns null for a null record, a missing
        /// id or sender, or no match.
        /// </summary>
        public RG_GiftRequest GetGiftRequest(PBGiftRequest r)
        {
            if(r != null)
            {
                if(!string.IsNullOrEmpty(r.request_id) && r.sender != null)
                {
                    if(requestList != null && requestList.Count > 0)
                    {
                        foreach(RG_GiftRequest request in requestList)
                        {
                            if(request.id == r.request_id)
                            {
                                return request;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the list index of the added or refreshed request, or -1. A new id is created,
        /// appended, recorded in Ids, starts its picture load and counts as pending if not yet
        /// replied. A known id is refreshed in place, and the pending count follows any change in
        /// bReplied.
        /// </summary>
        public int AddGiftRequest(PBGiftRequest r)
        {
            if(!string.IsNullOrEmpty(r.request_id) && r.sender != null)
            {
                if(Ids == null)
                {
                    Ids = new List<string>();
                    if(requestList != null)
                        foreach(RG_GiftRequest stored in requestList)
                            Ids.Add(stored.id);
                }

                if(requestList == null)
                {
                    requestList = new List<RG_GiftRequest>();
                }

                string    key       = GetKey(r.request_id, null, null);
                RG_GiftRequest request   = null;
                // RG_GiftRequest.Create fails only on the check already passed above, so a null
                // result here falls through to -1.
                if (!Ids.Contains(key))
                {
                    request = RG_GiftRequest.Create(r);
                    if (request != null)
                    {
                        requestList.Add(request);
                        count = requestList.Count;
                        Ids.Add(key);
                        request.LoadPicture();
                        // Logs the new request's JSON through the native logger.
                        RG_ExternDeclarations.NativeLog(request.ToJson(), RG_ExternDeclarations.LogType.Error);
                        if(!request.bReplied)
                        {
                            pendingReplies ++;
                        }
                        // The new request was appended, so its index is count - 1. For example,
                        // with 3 requests stored, the 4th gets index 3.
                        return count-1;
                    }
                }
                else
                {
                    for(int i=0;i<requestList.Count;i++)
                    {
                        request = requestList[i];
                        if (request.id == r.request_id)
                        {
                            // For example, a request counted as pending that comes back with
                            // bReplied true lowers pendingReplies by one. A change the other way
                            // raises it.
                            bool oldReply = request.bReplied;
                            request.CopyFrom(r);
                            if(oldReply != request.bReplied)
                            {
                                if(request.bReplied)
                                {
                                    pendingReplies --;
                                }
                                else
                                {
                                    pendingReplies ++;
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
        /// Paging is reset too, so the next StartPoolingRequests fetches from offset 0. poolLimit
        /// and userName are kept.
        /// </summary>
        public void Clear()
        {
            if(requestList != null)
            {
                requestList.Clear();
                requestList = null;
            }

            if(Ids != null)
            {
                Ids.Clear();
                Ids = null;
            }

            // pendingReplies is reset here too. The two lists become null and are recreated on the
            // next add.
            pendingReplies = 0;
            count = 0;
            startIndex = 0;
            bAutoPooling = false;
        }

        /// <summary>
        /// Does nothing when gifting is off or a fetch run is already active. Otherwise it marks
        /// the run active and asks for the page at startIndex, which is 0 after Clear or
        /// StopPoolingRequests. The user string has the form "limit|||userName", for example
        /// "20|||name".
        /// </summary>
        public void StartPoolingRequests()
        {
            if(RG_ServerLayer.IsGiftingEnabled)
            {
                if(bAutoPooling)
                {
                    return;
                }
                bAutoPooling = true;
                string user    = string.Format("{0}|||{1}", poolLimit, userName);
                RG_AsyncMultiplayer.Instance.GetPendingGiftRequests(startIndex, poolLimit, user);
            }
        }

        /// <summary>
        /// Ends the run and resets the offset, so PoolNextRequests becomes a no-op until the run is
        /// started again.
        /// </summary>
        public void StopPoolingRequests()
        {
            bAutoPooling = false;
            startIndex = 0;
        }

        /// <summary>
        /// Works only during an active run. It moves the offset forward by one page before asking
        /// for it, so with a page size of 20 the calls fetch offsets 20, 40 and so on.
        /// </summary>
        public void PoolNextRequests()
        {
            if(!bAutoPooling)
            {
                return;
            }
            startIndex += poolLimit;

            string user    = string.Format("{0}|||{1}", poolLimit, userName);
            RG_AsyncMultiplayer.Instance.GetPendingGiftRequests(startIndex, poolLimit, user);
        }

        /// <summary>
        /// Passes the same delta to every stored request's countdown.
        /// </summary>
        public void Update(double delta)
        {
            if(requestList != null && requestList.Count > 0)
            {
                foreach(RG_GiftRequest request in requestList)
                {
                    request.Update(delta);
                }
            }
        }

        /// <summary>
        /// Runs Clear when the object is finalized.
        /// </summary>
        ~RG_GiftRequests()
        {
            Clear();
        }
        /// <summary>
        /// Accepts only text that contains "RG_Async.RG_GiftRequests", the type name that ToJson
        /// writes through the type property. Any other text gives null.
        /// </summary>
        public static RG_GiftRequests Create(string json)
        {
            if(!string.IsNullOrEmpty(json) && json.Contains(typeof(RG_GiftRequests).ToString()))
            {
                return (RG_GiftRequests)JsonConvert.DeserializeObject(json, typeof(RG_GiftRequests));
            }
            return null;
        }
        public Dictionary<string,object> ToDictionary()
        {
            string json = ToJson();
            if(!string.IsNullOrEmpty(json))
            {
                return (Dictionary<string,object>)JsonConvert.DeserializeObject(json, typeof(Dictionary<string,object>));
            }
            return null;
        }

        /// <summary>
        /// Syncs count with the list before serializing, so the JSON matches its contents.
        /// </summary>
        public string ToJson()
        {
            if(requestList != null)
            {
                count = requestList.Count;
            }
            return JsonConvert.SerializeObject(this);
        }
    }

    /// <summary>
    /// One incoming gift request. It holds flattened sender fields, an RG_User, the sender picture,
    /// gift data and a countdown in seconds.
    /// </summary>
    public class RG_GiftRequest
    {
        public RG_GiftRequest()
        {
            type        = typeof(RG_GiftRequest).ToString();
            id          = string.Empty;
            userName    = string.Empty;
            name        = string.Empty;
            email       = string.Empty;
            source      = string.Empty;
            picUrl      = string.Empty;
            firstName   = string.Empty;
            lastName    = string.Empty;
            timeRemaining = 0;
            bAccepted   = false;
            bExpired    = false;
            bReplied    = false;
            user        = null;
        }

        public string type { get; set; }
        public string id { get; set; }
        public string userName { get; set; }
        public string name { get; set; }
        public string source { get; set; }
        public string picUrl { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string email { get; set; }
        public bool bAccepted { get; set; }
        public bool bExpired { get; set; }
        public bool bReplied { get; set; }
        public double timeRemaining { get; set; }

        /// <summary>
        /// Protected, so Newtonsoft leaves it out of the JSON. The texture is set through SetPic,
        /// LoadPicture and CopyFrom.
        /// </summary>
        protected Texture2D pic { get; set; }
        public RG_User user { get; set; }
        public RG_GiftData giftData { get; set; }

        public static RG_GiftRequest Create(PBGiftRequest r)
        {
            RG_GiftRequest request = null;
            if(!string.IsNullOrEmpty(r.request_id) && r.sender != null)
            {
                request = new RG_GiftRequest();
                request.CopyFrom(r);
            }
            return request;
        }

        /// <summary>
        /// Builds a Playblazer request from a local one. It needs both id and userName and
        /// otherwise returns null. The sender is rebuilt from the lowercased UserName login type
        /// and the userName. Gift data is attached as one item only when customData has entries,
        /// and names and pictures are not sent.
        /// </summary>
        public static PBGiftRequest Create(RG_GiftRequest request)
        {
            if(request != null && !string.IsNullOrEmpty(request.id) && !string.IsNullOrEmpty(request.userName))
            {
                PBGiftRequest r = new PBGiftRequest();
                r.request_id = "" + request.id;
                RG_ExternDeclarations.NativeLog("timeRemaining " + request.timeRemaining, RG_ExternDeclarations.LogType.Normal);
                r.sender     = new PBUser(RG_AsyncMultiplayer.RG_Login_Type.UserName.ToString().ToLower(), request.userName);

                if(request.giftData != null && request.giftData.customData != null && request.giftData.customData.Count > 0)
                {
                    PBGiftItem item = RG_GiftData.Create(request.giftData);
                    r.items.Add(item);
                }
                return r;
            }
            return null;
        }

        /// <summary>
        /// Copies attribute fields first, with "src" going to source. It then refreshes user from
        /// the sender, and each empty flattened field falls back to the user's value. Gift data,
        /// the texture cache and the display name follow in that order.
        /// </summary>
        public void CopyFrom(PBGiftRequest r)
        {
            if (!string.IsNullOrEmpty(r.request_id) && r.sender != null)
            {
                picUrl      = r.sender.picture_url;
                pic         = r.sender.picture;
                id          = r.request_id;
                userName    = "" + r.sender.id;
                foreach(KeyValuePair<string,string> kvp in r.sender.attribs)
                {
                    if(kvp.Key == "src")
                    {
                        source = kvp.Value;
                    }
                    if(kvp.Key == "first_name")
                    {
                        firstName = kvp.Value;
                    }
                    if(kvp.Key == "last_name")
                    {
                        lastName = kvp.Value;
                    }
                    if(kvp.Key == "email")
                    {
                        email = kvp.Value;
                    }
                    if(kvp.Key == "picture_url")
                    {
                        picUrl = kvp.Value;
                    }
                }

                if (r.sender != null)
                {
                    if(user == null)
                    {
                        user = RG_User.Create(r.sender);
                    }
                    else
                    {
                        user.CopyFrom(r.sender);
                    }
                    // userName is replaced with the RG_User's userName, so GetKey and the cache
                    // key follow that value.
                    userName = "" + user.userName;
                    if (string.IsNullOrEmpty(firstName))
                    {
                        firstName = "" + user.firstName;
                    }
                    if (string.IsNullOrEmpty(lastName))
                    {
                        lastName = "" + user.lastName;
                    }
                    if (string.IsNullOrEmpty(email))
                    {
                        email = "" + user.email;
                    }
                    if (string.IsNullOrEmpty(user.picUrl))
                    {
                        user.picUrl = picUrl;
                    }
                    if (user.GetPic() == null)
                    {
                        user.SetPic(r.sender.picture);
                    }
                }

                // Attributes are merged as in RG_Gift, but the countdown here uses the record's
                // expiry_timestamp and not the "expiry" entry. For example, 4000 at server time
                // 4100 gives -100, which marks the request expired with 0 left. Without item
                // attributes, a new request keeps timeRemaining 0, so its first Update with a
                // positive delta expires it.
                if (r.items != null && r.items.Count > 0 && r.items[0].attribs != null && r.items[0].attribs.Count > 0)
                {
                    if (giftData == null)
                    {
                        giftData = new RG_GiftData();
                    }
                    foreach (KeyValuePair<string, object> kvp in r.items[0].attribs)
                    {
                        if (giftData.customData.ContainsKey(kvp.Key))
                        {
                            giftData.customData[kvp.Key] = kvp.Value;
                        }
                        else
                        {
                            giftData.customData.Add(kvp.Key, kvp.Value);
                        }
                    }
                    if (giftData.customData.ContainsKey("expiry"))
                    {
                        giftData.expiryTimeStamp = Convert.ToInt64(giftData.customData["expiry"]);
                    }
                    timeRemaining = r.expiry_timestamp - RG_AsyncMultiplayer.Instance.TimeInSeconds;
                    bExpired      = (timeRemaining < 0);
                    if(bExpired)
                    {
                        timeRemaining = 0;
                    }
                }

                // Only a texture with a real size is stored in the shared cache under GetKey().
                if (pic != null && pic.width > 0 && pic.height > 0)
                {
                    string key          = GetKey();
                    RG_WWWRequest.AddTexture(pic, key);
                }

                name = RG_AsyncMultiplayer.GetName(userName, firstName, lastName, email);
            }
        }

        /// <summary>
        /// The cache key is the userName, or "first_last" when it is empty.
        /// </summary>
        public string GetKey()
        {
            return (!string.IsNullOrEmpty(userName)) ? userName : firstName + "_" + lastName;
        }

        /// <summary>
        /// Stops counting once the request is replied to, accepted or expired. There is no
        /// zero-expiry exemption here, unlike RG_Gift.
        /// </summary>
        public void Update(double delta)
        {
            if(bReplied || bAccepted || bExpired)
            {
                return;
            }

            timeRemaining -= delta;
            if(timeRemaining < 0)
            {
                timeRemaining = 0;
                bExpired = true;
            }
        }

        /// <summary>
        /// Uses the same format as RG_Gift. For example, 3661 seconds gives "00 D:01 H:01 M:01 S".
        /// </summary>
        public string TimeRemainingStr
        {
            get
            {
                string timeRemainingStr = string.Empty;
                if(timeRemaining > -1)
                {
                    TimeSpan timeSpan = TimeSpan.FromSeconds(timeRemaining);
                    timeRemainingStr = string.Format("{0:D2} D:{1:D2} H:{2:D2} M:{3:D2} S",
                                                        timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                }
                return timeRemainingStr;
            }
        }

        /// <summary>
        /// Drops references only and does not destroy the texture.
        /// </summary>
        ~RG_GiftRequest()
        {
            if(pic != null)
            {
                pic = null;
            }
            if(user != null) {
                user = null;
            }
            if(giftData != null)
            {
                giftData = null;
            }
        }

        /// <summary>
        /// Without bForced, a texture already cached under the key is used and no download starts.
        /// With bForced, the current texture is destroyed and the cache entry removed before
        /// downloading again. A download starts only when picUrl is set and the picture is missing,
        /// empty or forced, and pic is set later by the callback.
        /// </summary>
        public void LoadPicture(bool bForced = false)
        {
            string key = GetKey();
            if(!bForced)
            {
                Texture2D pp = RG_WWWRequest.GetTexture(key);
                if(pp != null)
                {
                    SetPic(pp);
                    return ;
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
            {
                if (pic == null || pic.width == 0 || pic.height == 0 || bForced)
                {
                    RG_WWWRequest req = new RG_WWWRequest(picUrl, key, new RG_WWWRequest.OnSuccess(OnPicSuccess), new RG_WWWRequest.OnFailure(OnPicSuccess));
                    req.Start();
                }
            }
        }

        /// <summary>
        /// Accepts only an object whose exact type is Texture2D and ignores anything else.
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
        /// Ignores null. A different previous texture is destroyed through Unity, so anything else
        /// holding it is left with a destroyed object. Passing the current texture again keeps it.
        /// </summary>
        public void SetPic(Texture2D tex)
        {
            if(tex != null)
            {
                if (pic != null && pic != tex)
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
        /// Round-trips through ToJson, so the protected picture is absent from the result.
        /// </summary>
        public Dictionary<string,object> ToDictionary()
        {
            string json = ToJson();
            if(!string.IsNullOrEmpty(json))
            {
                return (Dictionary<string,object>)JsonConvert.DeserializeObject(json, typeof(Dictionary<string,object>));
            }
            return null;
        }

        /// <summary>
        /// Serializes the public properties, including user and giftData, with Newtonsoft.
        /// </summary>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
