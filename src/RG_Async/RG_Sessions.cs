/*
 * Keeps one user's game sessions, with no repeated session id, and tracks which sessions were
 * newly added since the recent list was last cleared. AddSession takes either a live PBSession or
 * a PBHistoryRecord. An unseen id creates an RG_Session and records it in sessionList, the private
 * Ids index and the recent list, while a known id updates the stored session in place.
 * CheckForRevengeTaken marks sessions that were avenged, and ToJson with Create(string) stores and
 * restores the list, with Ids rebuilt on the next AddSession.
 */
using System;
using System.Collections.Generic;
using NetMsg = Playblazer;

namespace RG_Async
{
    public class RG_Sessions
    {
        /// <summary>
        /// Ids and newSessionList start null; the first AddSession creates them.
        /// </summary>
        public RG_Sessions()
        {
            type = typeof(RG_Sessions).ToString();
            userName = string.Empty;
            count = 0;
            sessionList = new List<RG_Session>();
        }
        ~RG_Sessions()
        {
            // Sessions may still be held elsewhere, so only the references are dropped.
            sessionList = null;
            Ids = null;
            newSessionList = null;
        }

        public string type { get; set; }
        public string userName { get; set; }
        public int count { get; set; }
        public List<RG_Session> sessionList { get; set; }
        
        /// <summary>
        /// Ids is private and not serialized, so after Create(string) it is rebuilt from
        /// sessionList by the next AddSession.
        /// </summary>
        private List<string> Ids;
        /// <summary>
        /// Collects the sessions AddSession created since the last ClearRecentSessionList; sessions
        /// that were only updated are not added. RecentSessions returns this same list, which is
        /// null before the first AddSession and after Clear.
        /// </summary>
        private List<RG_Session> newSessionList { get; set; }
        public List<RG_Session> RecentSessions { get { return newSessionList; } }

        public void ClearRecentSessionList()
        {
            if(newSessionList != null)
                newSessionList.Clear();
        }
        /// <summary>
        /// Returns the index where the session ends up, or -1 when sess is null, RG_Session.Create
        /// returns null, or the id is in Ids but not in sessionList. Ids must list exactly the ids
        /// in sessionList; replacing sessionList through its public setter after Ids is built
        /// breaks that.
        /// </summary>
        public int AddSession(NetMsg.PBSession sess, int atIndex = -1)
        {
            if(sess != null)
            {
                if(Ids == null)
                {
                    Ids = new List<string>();
                    if(sessionList != null)
                        foreach(RG_Session s in sessionList)
                            Ids.Add(s.id);
                }
                if(sessionList == null)
                    sessionList = new List<RG_Session>();
                if(newSessionList == null)
                    newSessionList = new List<RG_Session>();
                if(!Ids.Contains(sess.sess_id))
                {
                    RG_Session newSess = RG_Session.Create(sess);
                    if(newSess != null)
                    {
                        // An atIndex above sessionList.Count makes Insert throw
                        // ArgumentOutOfRangeException. Inserting shifts later sessions, so earlier
                        // returned indices go stale: with three sessions, atIndex 0 returns 0 and
                        // the old first session moves to 1, while atIndex -1 appends and returns
                        // 3.
                        if(atIndex > -1)
                            sessionList.Insert(atIndex, newSess);
                        else
                            sessionList.Add(newSess);
                        count = sessionList.Count;
                        Ids.Add(newSess.id);
                        newSessionList.Add(newSess);
                        return atIndex > -1 ? atIndex : (count - 1);
                    }
                }
                else
                {
                    // A duplicate id updates the stored session in place and changes neither count
                    // nor the recent list.
                    for(int ii = 0; ii < sessionList.Count; ii++)
                    {
                        RG_Session ses = sessionList[ii];
                        if(ses.id == sess.sess_id)
                        {
                            ses.CopyFrom(sess);
                            return ii;
                        }
                    }  
                }
            }
            return -1;
        }
        /// <summary>
        /// Same steps as the PBSession overload, for a history record matched by its sess_id.
        /// </summary>
        public int AddSession(NetMsg.PBHistoryRecord record, int atIndex = -1)
        {
            if(record != null)
            {
                if(Ids == null)
                {
                    Ids = new List<string>();
                    if(sessionList != null)
                        foreach(RG_Session s in sessionList)
                            Ids.Add(s.id);
                }
                if(sessionList == null)
                    sessionList = new List<RG_Session>();
                if(newSessionList == null)
                    newSessionList = new List<RG_Session>();
                if(!Ids.Contains(record.sess_id))
                {
                    RG_Session newSess = RG_Session.Create(record);
                    if(newSess != null)
                    {
                        if(atIndex > -1)
                            sessionList.Insert(atIndex, newSess);
                        else
                            sessionList.Add(newSess);
                        count = sessionList.Count;
                        Ids.Add(newSess.id);
                        newSessionList.Add(newSess);
                        return atIndex > -1 ? atIndex : (count - 1);
                    }
                }
                else
                {
                    for(int ii = 0; ii < sessionList.Count; ii++)
                    {
                        RG_Session ses = sessionList[ii];
                        if(ses.id == record.sess_id)
                        {
                            ses.CopyFrom(record);
                            return ii;
                        }
                    }  
                }
            }
            return -1;
        }
        public void Sort()
        {
            if(sessionList != null && sessionList.Count > 1)
            {
            }
        }
        /// <summary>
        /// Linear search that returns the first match; a null or empty id or an empty list gives
        /// null.
        /// </summary>
        public RG_Session GetSession(string sessionId)
        {
            if(!string.IsNullOrEmpty(sessionId) && sessionList != null && sessionList.Count > 0)
                foreach(RG_Session session in sessionList)
                    if(session.id == sessionId)
                        return (RG_Session)session;
            return null;
        }
        /// <summary>
        /// For each session whose revenge was taken, the session named by its revengeSessionId gets
        /// both states set to RevengeTakenAgainst, and a missing target is skipped. Only the states
        /// change, so the list is not modified during the loop.
        /// </summary>
        public void CheckForRevengeTaken()
        {
            if(sessionList != null && sessionList.Count > 0)
            {
                foreach(RG_Session session in sessionList)
                {
                    if(session.IsRevengeTaken)
                    {
                        RG_Session other = GetSession(session.revengeSessionId);
                        if(other != null)
                        {
                            other.from_state = RG_AsyncMultiplayer.RG_Session_State.RevengeTakenAgainst;
                            other.to_state = RG_AsyncMultiplayer.RG_Session_State.RevengeTakenAgainst;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Clears every session before dropping the lists. A session added since the last
        /// ClearRecentSessionList is in both lists, so its Clear is called twice. Afterwards all
        /// three lists are null and the next AddSession recreates them.
        /// </summary>
        public void Clear()
        {
            if(sessionList != null)
            {
                foreach(RG_Session sess in sessionList)
                    sess.Clear();
                sessionList.Clear();
                sessionList = null;
            }
            if(Ids != null)
            {
                Ids.Clear();
                Ids = null;
            }
            if(newSessionList != null)
            {
                foreach(RG_Session sess in newSessionList)
                    sess.Clear();
                newSessionList.Clear();
                newSessionList = null;
            }
            count = 0;
        }
        /// <summary>
        /// Accepts only JSON that contains the RG_Async.RG_Sessions tag the constructor puts in
        /// type; anything else gives null.
        /// </summary>
        public static RG_Sessions Create(string json)
        {
            if(!string.IsNullOrEmpty(json) && json.Contains(typeof(RG_Sessions).ToString()))
                return Newtonsoft.Json.JsonConvert.DeserializeObject<RG_Sessions>(json);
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
        /// count is refreshed first so the stored value matches the list length.
        /// </summary>
        public string ToJson()
        {
            if(sessionList != null)
                count = sessionList.Count;
            return Newtonsoft.Json.JsonConvert.SerializeObject(this as object);
        }
    }
}
