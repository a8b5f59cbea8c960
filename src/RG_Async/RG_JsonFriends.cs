/*
 * Wraps Playblazer leaderboard, friend and friend-request data in holder classes that
 * Newtonsoft.Json can serialize, for use by the async multiplayer layer. RG_GameScores fills its
 * you, global, friends and nearBy lists from PBLeaderboard entries through RG_GameScore.Create.
 * RG_Friends and RG_FriendRequests merge incoming PBFriend and PBFriendRequest values into lists
 * kept free of duplicates by a string key, and update known entries in place. Each RG_Friend or
 * RG_FriendRequest copies its fields from the server value, fills blanks from an attached RG_User,
 * and shares its picture with RG_WWWRequest's texture store under a key built from userName or
 * first and last names. The two list containers round-trip through JSON, and their Create(json)
 * deserializes only text that contains the full type name held in the type property.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RG_Async
{
	// Your game score
	public class RG_GameScores
	{
		public RG_GameScores()
		{
			// type carries the full type name into any JSON made from this object.
			type 		= typeof(RG_GameScores).ToString();
			gameType 	= string.Empty;
			id 			= string.Empty;

			// -1 means no total has been recorded; Clear restores it.
			totalEntries = -1;
		}
		
		// Properties
		public string type { get; set; }
		public string gameType { get; set; }
		public string id { get; set; }

		public RG_GameScore you;
		public List<RG_GameScore> global;
		public List<RG_GameScore> friends;
		public List<RG_GameScore> nearBy;

		public long totalEntries;

		/// <summary>
		/// Replaces the player's own entry with a fresh RG_GameScore; a null own leaves you
		/// untouched. The totalEntries argument goes only to RG_GameScore.Create, and the field of
		/// the same name is not changed. The entry's id is copied from this object's id, which may
		/// be empty; Populate later fills an empty you.id from the first score it adds.
		/// </summary>
		public void PopulateYou(Playblazer.LBEntry own, long totalEntries = -1)
		{
			if(own != null)
			{
				if(you!=null)
				{
					you = null;
				}

				you = RG_GameScore.Create(own, totalEntries);
				// Concatenating with string.Empty turns a null id into "" instead of null.
				you.id = string.Empty + id;
			}
		}

		/// <summary>
		/// Appends one RG_GameScore per entry of lb to scores, creating the list when it is null;
		/// ref lets that new list reach the caller's field, for example global. Scores are
		/// appended, not replaced, so the same board passed twice appears twice unless Clear runs
		/// in between. A null board, null entries or an empty entry list leave scores as they were,
		/// possibly null.
		/// </summary>
		public void Populate(ref List<RG_GameScore> scores, Playblazer.PBLeaderboard lb)
		{
			if(lb!=null && lb.entries !=null && lb.entries.Count>0)
			{
				if(scores==null)
				{
					scores = new List<RG_GameScore>();
				}

				if(scores!=null)
				{
					foreach(Playblazer.LBEntry lbEntry in lb.entries)
					{
						RG_GameScore gs = RG_GameScore.Create(lbEntry, lb.total_entries);
						if(gs!=null)
						{
							// Each score takes the board's lb_id; the concatenation turns a null
							// lb_id into "" so the fallback below catches it.
							gs.id = string.Empty + lb.lb_id;
							
							if(string.IsNullOrEmpty(gs.id))
							{
								gs.id = string.Empty + id;
							}

							scores.Add(gs);
							
							// Only the first added score fills an empty you.id; once set, later
							// scores leave it alone.
							if(you != null && string.IsNullOrEmpty(you.id))
							{
								you.id = string.Empty + gs.id;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Forwards profileScores and lb_id to you and to every score in the three lists, skipping
		/// null or empty lists. Nothing happens when profileScores is null, its userName is empty,
		/// or lb_id is empty.
		/// </summary>
		public void UpdateProfileScores(RG_ProfileScores profileScores, string lb_id)
		{
			if(profileScores != null && !string.IsNullOrEmpty(profileScores.userName) && !string.IsNullOrEmpty(lb_id))
			{
				if(you!=null)
				{
					you.UpdateProfileScores(profileScores, lb_id);
				}

				if(global!=null && global.Count>0)
				{
					foreach(RG_GameScore gameScore in global)
					{
						gameScore.UpdateProfileScores(profileScores, lb_id);
					}
				}
				
				if(friends!=null && friends.Count>0)
				{
					foreach(RG_GameScore gameScore in friends)
					{
						gameScore.UpdateProfileScores(profileScores, lb_id);
					}
				}
				
				if(nearBy!=null && nearBy.Count>0)
				{
					foreach(RG_GameScore gameScore in nearBy)
					{
						gameScore.UpdateProfileScores(profileScores, lb_id);
					}
				}
			}
		}

		/// <summary>
		/// Drops the own entry and all three lists and resets totalEntries to -1; type, gameType
		/// and id are kept.
		/// </summary>
		public void Clear()
		{
			totalEntries = -1;
			
			if(you!=null)
			{
				you = null;
			}
			
			if(global!=null)
			{
				global.Clear();
				global = null;
			}
			
			if(friends!=null)
			{
				friends.Clear();
				friends = null;
			}
			
			if(nearBy!=null)
			{
				nearBy.Clear();
				nearBy = null;
			}
		}

		~RG_GameScores()
		{
			Clear();
		}
	}

	// List of Friends class
	public class RG_Friends
	{
		// Constructor
		public RG_Friends() 
		{
			type	= typeof(RG_Friends).ToString();

            userName = string.Empty;

			count   = 0;
			// friendList starts non-null; Clear sets it to null and AddFriend creates it again.
			friendList	= new List<RG_Friend>();

			// Paging offset sent with each GetFriendList call.
			startIndex = 0;

			bAutoUpdate	= false;
			friendStatus = RG_AsyncMultiplayer.RG_Friend_Status.None;
		}

		// Properties
		public string type { get; set; }
		public string userName { get; set; }
		public int count { get; set; }

		public List<RG_Friend> friendList { get; set; }

		/// <summary>
		/// Builds the key that keeps the list free of duplicates: the id when non-empty, otherwise
		/// first_name + "_" + last_name when either name is non-empty, otherwise null. For example
		/// id "" with names "Ann" and null gives "Ann_".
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
		/// Keys already added, kept in step with friendList and built on first use.
		/// </summary>
		List<string> Ids;
		/// <summary>
		/// Merges one server friend into the list and returns its index, or -1 when f is null,
		/// Create returns null, or a known key has no entry with the same id. A new key creates an
		/// RG_Friend, appends it, records the key and starts loading its picture; a known key
		/// refreshes the matching entry in place through CopyFrom. While auto-updating, each added
		/// or refreshed friend advances startIndex by one, so the next UpdateFriendList page begins
		/// after it.
		/// </summary>
		public int AddFriend(Playblazer.PBFriend f)
		{
			if(f !=null)
			{
				if(Ids == null)
				{
					// Seeding from the stored ids lets a list restored from JSON still recognise
					// friends it already holds.
					Ids = new List<string>();
					if(friendList != null)
						foreach(RG_Friend stored in friendList)
							Ids.Add(stored.id);
				}

				if(friendList==null)
				{
					friendList = new List<RG_Friend>();
				}
				
				// A missing "first_name" or "last_name" attribute is passed as null.
				string key = GetKey(f.id, f.attrs.ContainsKey("first_name") ? f.attrs["first_name"] : null, f.attrs.ContainsKey("last_name") ? f.attrs["last_name"] : null);
				
				// A null key (no id and no names) is treated like any other value: the first such
				// friend is added, and later ones go to the update branch.
				if(!Ids.Contains(key))
				{
					RG_Friend frnd = RG_Friend.Create(f);

					if(frnd != null && friendList!=null)
					{
						friendList.Add(frnd);
						count = friendList.Count;

						Ids.Add(key);

						frnd.LoadPicture (false);

						if(bAutoUpdate)
						{
							startIndex++;
						}

						// Index of the friend just appended; the third friend added returns 2.
						return (count-1);
					}
				}
				else
				{
					for(int i=0; i<friendList.Count; i++)
					{
						RG_Friend exfrnd = friendList[i];

						// Existing entries are matched by friend id, not by the key checked above.
						if(exfrnd.id == f.id)
						{
							exfrnd.CopyFrom(f);

							if(bAutoUpdate)
							{
								startIndex++;
							}

							return i;
						}
					}
				}
			}
			
			return -1;
		}

		int startIndex;
		bool bAutoUpdate;
		RG_AsyncMultiplayer.RG_Friend_Status friendStatus;

		/// <summary>
		/// Page size sent to GetFriendList; Clear sets it back to 10.
		/// </summary>
		int autoLimit = 10;

		public bool IsAutoUpdating
		{
			get
			{
				return bAutoUpdate;
			}
		}

		public int AutoLimit
		{
			get
			{
				return autoLimit;
			}
		}

		/// <summary>
		/// With bAutoUpdate false, the next UpdateFriendList restarts paging from index 0.
		/// </summary>
		public void StopAutoUpdate()
		{
			friendStatus = RG_AsyncMultiplayer.RG_Friend_Status.None;
			bAutoUpdate = false;
		}

		// Main function to update friend list
		public void UpdateFriendList(RG_AsyncMultiplayer.RG_Friend_Status status = RG_AsyncMultiplayer.RG_Friend_Status.Playing)
		{
			// Paging restarts at 0 when it is not already running, or when a different non-None
			// status is requested. For example, paging Playing at startIndex 10 and then asking
			// for NonPlaying resets startIndex to 0, while a call with None keeps both the status
			// and the offset.
			if (!bAutoUpdate || ( status != RG_AsyncMultiplayer.RG_Friend_Status.None && friendStatus != status ))
			{
				startIndex = 0;
			}

			// Assert the supplied status
			if(status != RG_AsyncMultiplayer.RG_Friend_Status.None)
			{
				// None leaves friendStatus unchanged, so a refresh without a status reuses the
				// last one.
				friendStatus = status;
			}
			
			// Now set the update flag to true;
			bAutoUpdate = true;

			// Build client Id
			string clientObjectId = friendStatus.ToString() + "|||" + userName;
			
			// Call the server endpoint w/ a status, index & limit
			RG_AsyncMultiplayer.Instance.GetFriendList(friendStatus, startIndex, autoLimit, clientObjectId);
		}

		// Releases all data
		public void Clear() 
		{ 
			// Drops the list and the key cache and resets count, page size, paging flag, status
			// and offset; type and userName are kept.
			if(friendList!=null)
			{
				friendList.Clear();
				friendList = null;
			}

			if(Ids!=null)
			{
				Ids.Clear();
				Ids = null;
			}

			count = 0;

			// autoLimit returns to its initial page size after Clear.
			autoLimit = 10;
			bAutoUpdate = false;
			friendStatus = RG_AsyncMultiplayer.RG_Friend_Status.None;
			startIndex = 0;
		}

		~RG_Friends() 
		{
			Clear();
		}

		// Create: RG_Friends from JSON
		public static RG_Friends Create(string json)
		{
			// Deserializes only when the text contains the full type name that the type property
			// writes; any other input, including null or empty, returns null.
			if(!string.IsNullOrEmpty(json) && json.Contains(typeof(RG_Friends).ToString()))
			{
				return (RG_Friends) JsonConvert.DeserializeObject(json, typeof(RG_Friends));
			}
			
			return null;
		}
		
		// Creates a standard Dictionary from the class
		public Dictionary<string, object> ToDictionary()
		{
			// Round-trips through ToJson; nested objects come back as Json.NET JObject or JArray
			// values, not as typed objects.
			string json = ToJson();
			
			if(!string.IsNullOrEmpty(json))
			{
		 		return (Dictionary<string, object>)JsonConvert.DeserializeObject(json, typeof(Dictionary<string, object> ));
			}
			
			return null;
		}
		
		public string ToJson()
		{
			if(friendList!=null)
			{
				// count is refreshed so the JSON matches the list length.
				count = friendList.Count;
			}

			// Json.NET writes the public properties, including the read-only IsAutoUpdating and
			// AutoLimit; private fields such as Ids, startIndex and bAutoUpdate are left out.
			return JsonConvert.SerializeObject(this);
		}
	}

	// A single friend
	public class RG_Friend
	{
		public RG_Friend() 
		{ 
			type		= typeof(RG_Friend).ToString();
			
			id			= string.Empty;
			userName	= string.Empty;
			name	 	= string.Empty;
			email 		= string.Empty;
			source 		= string.Empty;
			picUrl 		= string.Empty;

			firstName 	= string.Empty;
			lastName 	= string.Empty;

			status		= RG_AsyncMultiplayer.RG_Friend_Status.None;

			// user stays null until CopyFrom receives a server user.
			user = null;
		}

		// Properties
		public string type { get; set; }

		public string id { get; set; }

		public string userName { get; set; }
		public string name { get; set; }
		public string source { get; set; }
		public string picUrl { get; set; }
		
		public string firstName { get; set; }
		public string lastName { get; set; }
		
		public string email { get; set; }

		public RG_AsyncMultiplayer.RG_Friend_Status status { get; set; }

		/// <summary>
		/// Being protected, pic is not written by Json.NET; use GetPic and SetPic.
		/// </summary>
		protected Texture2D pic { get; set; }

		public RG_User user { get; set; }


		public static RG_Friend Create(Playblazer.PBFriend f)
		{	
			RG_Friend fnd = null;

			if(f!=null)
			{
				fnd = new RG_Friend();
				fnd.CopyFrom(f);
			}

			return fnd;
		}

		/// <summary>
		/// Overwrites this friend from f. Playing and Idle map to a status, and any other server
		/// status leaves status as it was. The picture and id are copied, and the attrs keys src,
		/// first_name, last_name, email and picture_url fill their fields, while other keys are
		/// ignored. When f has a user, its RG_User is created or refreshed and supplies userName
		/// plus any name or email still empty. A sized picture is then stored under GetKey, and the
		/// display name is rebuilt last so it sees all merged fields.
		/// </summary>
		public void CopyFrom(Playblazer.PBFriend f)
		{
			if (f != null)
			{					
				if (f.status == Playblazer.PBFriendStatus.Playing) 
				{
					status = RG_AsyncMultiplayer.RG_Friend_Status.Playing;
				} 
				else if (f.status == Playblazer.PBFriendStatus.Idle) 
				{
					status = RG_AsyncMultiplayer.RG_Friend_Status.NonPlaying;
				}

				// pic is replaced directly here, without destroying the earlier texture the way
				// SetPic does.
				pic 		= f.picture;
				
				id			= f.id;

				// Keys absent from attrs keep their previous values across repeated copies.
				foreach(KeyValuePair<string, string> pair in f.attrs)
				{
					if(pair.Key == "src")
					{
						source = pair.Value;
					}
					else if(pair.Key == "first_name")
					{
						firstName = pair.Value;
					}
					else if(pair.Key == "last_name")
					{
						lastName = pair.Value;
					}
					else if(pair.Key == "email")
					{
						email = pair.Value;
					}
					else if(pair.Key == "picture_url")
					{
						picUrl = pair.Value;
					}
				}

				// User
				if(f.user !=null)
				{
					if(user == null)
					{
						user = RG_User.Create(f.user);
					}
					else
					{
						user.CopyFrom(f.user);
					}
					
					// With a user present, userName always comes from it; a null user name becomes
					// "".
					userName = string.Empty + user.userName;

					if(string.IsNullOrEmpty(firstName))
					{
						firstName = string.Empty + user.firstName;
					}
					if(string.IsNullOrEmpty(lastName))
					{
						lastName = string.Empty + user.lastName;
					}
					if(string.IsNullOrEmpty(email))
					{
						email = string.Empty + user.email;
					}
					// The URL passes only into the user, and only when the user has none.
					if(string.IsNullOrEmpty(user.picUrl))
					{
						user.picUrl = picUrl;
					}

					if(user.GetPic() == null)
					{
						user.SetPic(f.picture);
					}
				}

				// Only a texture with positive width and height is shared. The key is built here,
				// after userName and the names are final, because GetKey depends on them.
				if(pic!=null && pic.width>0 && pic.height>0)
				{
					string key = GetKey ();

					// Add to WWW for later retrieval
					RG_WWWRequest.AddTexture(pic, key);
				}

				name = RG_AsyncMultiplayer.GetName(userName, firstName, lastName, email);
			}
		}

		/// <summary>
		/// Uses userName when non-empty, else first + "_" + last, so a friend with no names gets
		/// "_". This differs from RG_Friends.GetKey, which prefers the id.
		/// </summary>
		public string GetKey()
		{
			string key = (!string.IsNullOrEmpty(userName) ? userName : ( firstName + "_" + lastName) );

			return key;
		}

		// Destructor
		~RG_Friend() 
		{ 
			if(pic!=null)
			{
				pic = null;
			}

			if(user!=null)
			{
				user = null;
			}
		}

		// Downloads the picture from url
		public void LoadPicture(bool bForced = false)
		{
			// Without force, a texture already stored under the key is reused and no download
			// starts. With force, the current texture is destroyed and the stored copy deleted
			// first. A download starts only when picUrl is set and there is no texture with a
			// size, or the load is forced.
			string key = GetKey ();

			if (!bForced)
			{
				Texture2D cachedTex = RG_WWWRequest.GetTexture(key);

				if(cachedTex!=null)
				{
					SetPic(cachedTex);
					return;
				}
			}
			
			if (bForced) 
			{
				if(pic!=null)
				{
					GameObject.Destroy(pic);
					pic = null;
				}
				
				RG_WWWRequest.DeleteTexture(key);
			}
			
			if(!string.IsNullOrEmpty(picUrl))
			{
				if(pic == null || pic.width==0 || pic.height==0 || bForced)
				{
					RG_WWWRequest fbPicReq = new RG_WWWRequest(picUrl, key, OnPicSuccess, OnPicSuccess);
					fbPicReq.Start();
				}
			}
		}
		
		// When friend picture is downloaded
		private void OnPicSuccess(System.Object texture) 
		{
			// The exact-type check accepts only Texture2D results; anything else leaves pic
			// unchanged.
			if(texture!=null && texture.GetType() == typeof(Texture2D))
			{
				pic = (Texture2D)texture;
			}
		}

		// Callback on picture failure
		private void OnPicFailure(string error)
		{

		}

		/// <summary>
		/// Null is ignored. A different earlier texture is destroyed with GameObject.Destroy before
		/// tex is kept, so a later SetPic with another texture will destroy this one.
		/// </summary>
		public void SetPic(Texture2D tex)
		{
			if(tex!=null)
			{
				if(pic!=null && pic!=tex)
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

		public Dictionary<string, object> ToDictionary()
		{
			string json = ToJson();
			
			if(!string.IsNullOrEmpty(json))
			{
				return (Dictionary<string, object>)JsonConvert.DeserializeObject(json, typeof(Dictionary<string, object> ));
			}
			
			
			return null;
		}

		public string ToJson()
		{	
			return JsonConvert.SerializeObject(this);
		}
	}

	// List of Friend Requests class
	public class RG_FriendRequests
	{
		// Constructor
		public RG_FriendRequests() 
		{
			type	= typeof(RG_FriendRequests).ToString();

			userName = string.Empty;
			
			count   = 0;
			// Counts stored requests whose bReplied is false.
			pendingReplies = 0;

			requestList	= new List<RG_FriendRequest>();
		}

		// Properties
		public string type { get; set; }
		public string userName { get; set; }
		public int count { get; set; }

		/// <summary>
		/// The setter clamps negative values to 0, so setting -2 gives 0.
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

				if(pendingReplies<0)
				{
					pendingReplies = 0;
				}
			}
		}

		public List<RG_FriendRequest> requestList { get; set; }

		// Main functions
		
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

		List<string> Ids;
		protected int pendingReplies;

		/// <summary>
		/// Keyed by request id, falling back to the sender's names. Returns the request's index, or
		/// -1. A missing "first_name" or "last_name" in attribs is passed as null.
		/// </summary>
		public int AddFriendRequest(Playblazer.PBFriendRequest r)
		{
			if(!string.IsNullOrEmpty(r.req_id) && r.sender!=null)
			{
				if(Ids == null)
				{
					Ids = new List<string>();
					if(requestList != null)
						foreach(RG_FriendRequest stored in requestList)
							Ids.Add(stored.id);
				}

				if(requestList==null)
				{
					requestList = new List<RG_FriendRequest>();
				}

				// Requests reaching this point have a non-empty req_id, so the key is always
				// req_id and the name fallback is never used.
				string key = GetKey(r.req_id, r.sender.attribs.ContainsKey("first_name") ? r.sender.attribs["first_name"] : null, r.sender.attribs.ContainsKey("last_name") ? r.sender.attribs["last_name"] : null);

				RG_FriendRequest fr = null;

				if(!Ids.Contains(key))
				{
					fr = RG_FriendRequest.Create(r);
					
					if(fr != null && requestList!=null)
					{
						requestList.Add(fr);
						
						count = requestList.Count;
						Ids.Add(key);

						fr.LoadPicture (false);

						RG_ExternDeclarations.NativeLog(fr.ToJson(), RG_ExternDeclarations.LogType.Error);

						// Only requests that are new and not yet replied to raise the pending
						// count.
						if(!fr.bReplied)
						{
							pendingReplies++;
						}
						
						return (count-1);
					}
				}
				else
				{
					for(int i=0; i<requestList.Count; i++)
					{
						fr = requestList[i];
						
						if(fr.id == r.req_id)
						{
							// was already replied
							bool wasAlreadyReplied = fr.bReplied;

							fr.CopyFrom(r);

							if(wasAlreadyReplied!=fr.bReplied)
							{
								if(fr.bReplied)
								{
									pendingReplies--;
								}
								else
								{
									pendingReplies++;
								}
							}

							return i;
						}
					}
				}
			}
			
			return -1;
		}

		// Releases all data
		public void Clear() 
		{ 
			if(requestList!=null)
			{
				requestList.Clear();
				requestList = null;
			}

			if(Ids!=null)
			{
				Ids.Clear();
				Ids = null;
			}

			// pendingReplies is reset along with the list.
			count = 0;
			// Resetting pendingReplies directly skips the setter's clamp, which 0 does not need.
			pendingReplies = 0;
		}
		
		~RG_FriendRequests() 
		{
			Clear();
		}
		
		// Create: RG_FriendRequests from JSON
		public static RG_FriendRequests Create(string json)
		{
			// Deserializes only text that contains the full type name; other input returns null.
			if(!string.IsNullOrEmpty(json) && json.Contains(typeof(RG_FriendRequests).ToString()))
			{
				return (RG_FriendRequests) JsonConvert.DeserializeObject(json, typeof(RG_FriendRequests));
			}
			
			return null;
		}
		
		// Creates a standard Dictionary from the class
		public Dictionary<string, object> ToDictionary()
		{
			string json = ToJson();
			
			if(!string.IsNullOrEmpty(json))
			{
				return (Dictionary<string, object>)JsonConvert.DeserializeObject(json, typeof(Dictionary<string, object> ));
			}
			
			return null;
		}
		
		public string ToJson()
		{
			if(requestList!=null)
			{
				// count is refreshed so the JSON matches the list length.
				count = requestList.Count;
			}
			
			return JsonConvert.SerializeObject(this);
		}
	}

	// A single friend request
	public class RG_FriendRequest
	{
		public RG_FriendRequest() 
		{ 
			type		= typeof(RG_FriendRequest).ToString();
			
			id			= string.Empty;
			userName	= string.Empty;
			name	 	= string.Empty;
			email 		= string.Empty;
			source 		= string.Empty;
			picUrl 		= string.Empty;
			
			firstName 	= string.Empty;
			lastName 	= string.Empty;
			
			expiresAt	= 0;
			bAccepted	= false;
			bExpired	= false;
			bReplied	= false;

			user = null;
		}
		
		// Properties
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

		/// <summary>
		/// Set by CopyFrom from ConvertToUnixTimestamp; Update then counts it down by delta.
		/// </summary>
		public double expiresAt { get; set; }
		
		protected Texture2D pic {get; set; }
		
		public RG_User user { get; set; }
		
		/// <summary>
		/// Returns null when req_id is empty or sender is null.
		/// </summary>
		public static RG_FriendRequest Create(Playblazer.PBFriendRequest r)
		{
			RG_FriendRequest fReq = null;

			if(!string.IsNullOrEmpty(r.req_id) && r.sender!=null)
			{
				fReq 		= new RG_FriendRequest();
				fReq.CopyFrom(r);
			}
			
			return fReq;
		}
		
		/// <summary>
		/// Builds a minimal server request from id and userName alone. expiry is null, and the
		/// sender is a PBUser made from the lower-cased UserName login type name and the user name.
		/// Returns null when request, its id or its userName is missing.
		/// </summary>
		public static Playblazer.PBFriendRequest? Create(RG_FriendRequest request)
		{
			if(request!=null && !string.IsNullOrEmpty(request.id) && !string.IsNullOrEmpty(request.userName))
			{
				Playblazer.PBFriendRequest fReq;
				
				fReq.req_id	= string.Empty + request.id;

				RG_ExternDeclarations.NativeLog("expiresAt " + request.expiresAt, RG_ExternDeclarations.LogType.Normal);

				fReq.expiry	= null;
				fReq.sender	= new Playblazer.PBUser(RG_AsyncMultiplayer.RG_Login_Type.UserName.ToString().ToLower(), request.userName);

				return fReq;
			}
			
			return null;
		}

		/// <summary>
		/// Same merge as RG_Friend.CopyFrom, taking its data from the sender and also computing the
		/// expiry; bAccepted and bReplied are not touched here.
		/// </summary>
		public void CopyFrom(Playblazer.PBFriendRequest r)
		{
			if (!string.IsNullOrEmpty(r.req_id) && r.sender!=null)
			{
				picUrl 		= r.sender.picture_url;
				pic 		= r.sender.picture;
				
				id			= r.req_id;

				userName = string.Empty + r.sender.id;

				// A missing or DateTime.MinValue expiry is converted as DateTime.MaxValue instead.
				expiresAt = (r.expiry==null || r.expiry==System.DateTime.MinValue)? 
					RG_AsyncMultiplayer.ConvertToUnixTimestamp(System.DateTime.MaxValue) : 
						RG_AsyncMultiplayer.ConvertToUnixTimestamp(r.expiry.Value);

				// bExpired is set only when the converted value is 0 or less.
				bExpired = (expiresAt<=0);

				foreach(KeyValuePair<string, string> pair in r.sender.attribs)
				{
					if(pair.Key == "src")
					{
						source = pair.Value;
					}
					else if(pair.Key == "first_name")
					{
						firstName = pair.Value;
					}
					else if(pair.Key == "last_name")
					{
						lastName = pair.Value;
					}
					else if(pair.Key == "email")
					{
						email = pair.Value;
					}
					else if(pair.Key == "picture_url")
					{
						picUrl = pair.Value;
					}
				}

				// User
				if(r.sender!=null)
				{
					if(user == null)
					{
						user = RG_User.Create(r.sender);
					}
					else
					{
						user.CopyFrom(r.sender);
					}
					
					userName = string.Empty + user.userName;
					
					if(string.IsNullOrEmpty(firstName))
					{
						firstName = string.Empty + user.firstName;
					}
					if(string.IsNullOrEmpty(lastName))
					{
						lastName = string.Empty + user.lastName;
					}
					if(string.IsNullOrEmpty(email))
					{
						email = string.Empty + user.email;
					}
					if(string.IsNullOrEmpty(user.picUrl))
					{
						user.picUrl = picUrl;
					}
					
					if(user.GetPic() == null)
					{
						user.SetPic(r.sender.picture);
					}
				}

				// The key is built after userName and the names are settled, since GetKey depends
				// on them.
				if(pic!=null && pic.width>0 && pic.height>0)
				{
					string key = GetKey ();
					
					// Add to WWW for later retrieval
					RG_WWWRequest.AddTexture(pic, key);
				}
				
				name = RG_AsyncMultiplayer.GetName(userName, firstName, lastName, email);
			}
		}
		
		public string GetKey()
		{
			string key = (!string.IsNullOrEmpty(userName) ? userName : ( firstName + "_" + lastName) );
			
			return key;
		}

		/// <summary>
		/// Counts expiresAt down by delta while the request is not replied, accepted or expired. A
		/// result below 0 is clamped to 0 and marks the request expired. For example, 5 with delta
		/// 7 gives -2, stored as 0 and expired; 5 with delta 5 gives exactly 0 and expires on the
		/// next tick.
		/// </summary>
		public void Update(double delta)
		{
			if(!bReplied && !bAccepted && !bExpired)
			{
				expiresAt -= delta;

				if(expiresAt<0)
				{
					expiresAt = 0;
					bExpired = true;
				}
			}
		}

		// Destructor
		~RG_FriendRequest() 
		{ 
			if(pic!=null)
			{
				pic = null;
			}
			
			if(user!=null)
			{
				user = null;
			}
		}
		
		// Downloads the picture from url
		public void LoadPicture(bool bForced = false)
		{
			// Same caching and forced reload as RG_Friend.LoadPicture, keyed by this request's
			// GetKey.
			string key = GetKey ();
			
			if (!bForced)
			{
				Texture2D cachedTex = RG_WWWRequest.GetTexture(key);
				
				if(cachedTex!=null)
				{
					SetPic(cachedTex);
					return;
				}
			}
			
			if (bForced) 
			{
				if(pic!=null)
				{
					GameObject.Destroy(pic);
					pic = null;
				}
				
				RG_WWWRequest.DeleteTexture(key);
			}
			
			if(!string.IsNullOrEmpty(picUrl))
			{
				if(pic == null || pic.width==0 || pic.height==0 || bForced)
				{
					RG_WWWRequest fbPicReq = new RG_WWWRequest(picUrl, key, OnPicSuccess, OnPicSuccess);
					fbPicReq.Start();
				}
			}
		}
		
		// When friend picture is downloaded
		private void OnPicSuccess(System.Object texture) 
		{
			if(texture!=null && texture.GetType() == typeof(Texture2D))
			{
				pic = (Texture2D)texture;
			}
		}
		
		// Callback on picture failure
		private void OnPicFailure(string error)
		{
			
		}
		
		/// <summary>
		/// Null is ignored; a different earlier texture is destroyed before tex is kept.
		/// </summary>
		public void SetPic(Texture2D tex)
		{
			if(tex!=null)
			{
				if(pic!=null && pic!=tex)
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
		
		public Dictionary<string, object> ToDictionary()
		{
			string json = ToJson();
			
			if(!string.IsNullOrEmpty(json))
			{
				return (Dictionary<string, object>)JsonConvert.DeserializeObject(json, typeof(Dictionary<string, object> ));
			}
			
			
			return null;
		}
		
		public string ToJson()
		{	
			return JsonConvert.SerializeObject(this);
		}
	}
}
