/*
 * Holds one player's profile fields and the per-player sub-objects: scores, sessions, wallet,
 * friends, leagues, gifts and requests. Initialize creates any sub-object that is missing and
 * stamps each with userName, so userName must be set before it runs. CreateUser then copies the
 * profile into one reused RG_User. existingLeagues maps league type ids to league ids; the Add and
 * Remove methods keep it in step and report each change to
 * RG_AsyncMultiplayer.Instance.UpdateExistingLeagues. Pictures load through RG_WWWRequest's static
 * cache keyed by the user name, and ToJson and Create round-trip the public members through
 * Newtonsoft.Json.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace RG_Async
{
	public class RG_Player
	{
		/// <summary>
		/// Appended to cross-platform league ids stored in existingLeagues. The remove methods
		/// strip it before comparing, so a stored "L7|||" matches a requested "L7".
		/// </summary>
		public const string CrossPlatformPostFix = "|||";

		/// <summary>
		/// Serialized with the rest of the player. Create looks for this value in the JSON before
		/// deserializing.
		/// </summary>
		public string type{get; set;}
		public string userName;
		public string group{get; set;}
		public string roles{get; set;}
		public float latitude{get; set;}
		public float longitude{get; set;}
		public string firstName{get; set;}
		public string lastName{get; set;}
		public string email{get; set;}
		public string name{get; set;}
		public string country{get; set;}
		public string language{get; set;}
		public string picUrl{get; set;}

		public bool bIsLocked;
		public bool bIsGuest;
		public bool bIsBot;

		public RG_GameData gameData;
		public RG_ProfileScores profileScores;
		public RG_Sessions sessions;
		public RG_Wallet wallet;

		public RG_Login login;
		public RG_Rewards rewards;
		public RG_Gifts gifts;

		public object customData, extras;

		/// <summary>
		/// Protected, so Newtonsoft's default settings leave it out of ToJson; the picture is
		/// rebuilt through LoadPicture or SetPic instead.
		/// </summary>
		protected Texture2D pic{get; set;}
		/// <summary>
		/// Key is a league type_id and value is the league id, with CrossPlatformPostFix added for
		/// cross-platform leagues. It stays null until Initialize or one of the league methods
		/// creates it.
		/// </summary>
		public Dictionary<string, string> existingLeagues;

		public RG_Friends friends = null;
		public RG_Leagues leagues = null;
		public RG_FriendRequests friendRequests = null;
		public RG_GiftRequests giftRequests;

		/// <summary>
		/// CreateUser returns this same instance on every call, so a caller holding an earlier
		/// result sees later copies overwrite it.
		/// </summary>
		private RG_User tempUser = null;

		/// <summary>
		/// Sets every string field to empty and typeof(RG_Player) as text ("RG_Async.RG_Player")
		/// into type. customData and extras start as empty strings rather than null, so CreateUser
		/// copies them. The sub-objects stay null until Initialize.
		/// </summary>
		public RG_Player()
		{
			this.type = "" + typeof(RG_Player);
			this.userName = string.Empty;

			this.latitude = 00;
			this.longitude = 00;
			this.group = string.Empty;
			this.roles = string.Empty;
			this.firstName = string.Empty;
			this.lastName = string.Empty;
			this.country = string.Empty;
			this.language = string.Empty;
			this.name = string.Empty;
			this.email = string.Empty;
			this.picUrl = string.Empty;
			this.pic = null;

			this.customData = string.Empty;
			this.extras = string.Empty;

			this.existingLeagues = null;

			this.bIsBot = false;
			this.bIsGuest = false;
			this.bIsLocked = false;
		}

		/// <summary>
		/// Can run more than once: existing sub-objects and their values are kept, and only
		/// userName is stamped again. For example, wins already set to 5 stay at 5.
		/// </summary>
		public void Initialize()
		{
			// login must exist first, because the name computed below reads login.Email.
			if(this.login == null) this.login = new RG_Login();
			this.login.userName = this.userName;

			if(this.profileScores == null)
			{
				this.profileScores = new RG_ProfileScores();
				this.profileScores.rank = 0;
				this.profileScores.level = 0;
				this.profileScores.wins = 0;
				this.profileScores.losses = 0;
				this.profileScores.x1 = 0;
				this.profileScores.x2 = 0;
				this.profileScores.x3 = 0;
				this.profileScores.x4 = 0;
				this.profileScores.Initialize();
			}
			// Runs outside the null check, so each call after a rename moves the existing scores
			// to the new userName.
			this.profileScores.userName = this.userName;
			this.profileScores.name = RG_AsyncMultiplayer.GetName(this.userName, this.firstName, this.lastName, this.login.Email);

			if(this.sessions == null)
			{
				this.sessions = new RG_Sessions();
				this.sessions.count = 0;
				this.sessions.sessionList = new List<RG_Session>();
			}
			this.sessions.userName = this.userName;

			if(this.wallet == null)
			{
				this.wallet = new RG_Wallet();
				this.wallet.RG_currency = 0;
			}
			this.wallet.userName = this.userName;

			if(this.rewards == null)
			{
				this.rewards = new RG_Rewards();
				this.rewards.id = string.Empty;
				this.rewards.count = 0;
				this.rewards.rewardList = new List<RG_Reward>();
			}
			this.rewards.userName = this.userName;

			if(this.gifts == null)
			{
				this.gifts = new RG_Gifts();
				this.gifts.id = string.Empty;
				this.gifts.count = 0;
				this.gifts.giftList = new List<RG_Gift>();
			}
			this.gifts.userName = this.userName;

			if(this.friends == null)
			{
				this.friends = new RG_Friends();
				this.friends.count = 0;
				this.friends.friendList = new List<RG_Friend>();
			}
			this.friends.userName = this.userName;

			if(this.leagues == null)
			{
				this.leagues = new RG_Leagues();
				this.leagues.count = 0;
				this.leagues.leagueList = new List<RG_League>();
			}
			this.leagues.userName = this.userName;

			if(this.friendRequests == null)
			{
				this.friendRequests = new RG_FriendRequests();
				this.friendRequests.count = 0;
				this.friendRequests.requestList = new List<RG_FriendRequest>();
			}
			this.friendRequests.userName = this.userName;

			if(this.giftRequests == null)
			{
				this.giftRequests = new RG_GiftRequests();
				this.giftRequests.count = 0;
				this.giftRequests.requestList = new List<RG_GiftRequest>();
			}
			this.giftRequests.userName = this.userName;

			if(this.gameData == null) this.gameData = new RG_GameData();
			this.gameData.userName = this.userName;

			if(this.existingLeagues == null) this.existingLeagues = new Dictionary<string, string>();
		}

		/// <summary>
		/// Precondition: login must be set, as Initialize does, since the name line reads
		/// login.Email. String fields are copied as "" + value, so a null field arrives as an empty
		/// string. gameData and profileScores are shared by reference, not copied. A null
		/// customData or extras leaves the value from an earlier call in place.
		/// </summary>
		public RG_User CreateUser()
		{
			if(this.tempUser == null) this.tempUser = new RG_User();

			this.tempUser.userName = "" + this.userName;
			this.tempUser.group = "" + this.group;
			this.tempUser.roles = "" + this.roles;
			this.tempUser.firstName = "" + this.firstName;
			this.tempUser.lastName = "" + this.lastName;
			this.tempUser.name = RG_AsyncMultiplayer.GetName(this.userName, this.firstName, this.lastName, this.login.Email);
			this.tempUser.country = "" + this.country;
			this.tempUser.language = "" + this.language;
			this.tempUser.latitude = this.latitude;
			this.tempUser.longitude = this.longitude;
			this.tempUser.bLocked = this.bIsLocked;
			this.tempUser.bIsGuest = this.bIsGuest;
			this.tempUser.bIsBot = this.bIsBot;
			this.tempUser.picUrl = "" + this.picUrl;
			this.tempUser.SetPic(this.pic);

			if(this.gameData != null) this.tempUser.gameData = this.gameData;
			if(this.profileScores != null) this.tempUser.profileScores = this.profileScores;

			if(this.customData != null) this.tempUser.customData = this.customData;
			if(this.extras != null) this.tempUser.extras = this.extras;

			return this.tempUser;
		}

		/// <summary>
		/// A league is skipped when it is null, its type_id or id is empty, or its type_id is
		/// already present, so an existing entry is never overwritten. UpdateExistingLeagues is
		/// called once, with the added type_ids joined, and only when at least one league was
		/// added.
		/// </summary>
		public bool AddExistingLeagues(List<RG_League> leagues)
		{
			if(this.existingLeagues == null) this.existingLeagues = new Dictionary<string, string>();

			bool bSuccess = false;

			if(leagues != null && leagues.Count > 0)
			{
				string leagueIds = string.Empty;

				foreach(RG_League league in leagues)
				{
					if(league != null && string.IsNullOrEmpty(league.type_id) == false && string.IsNullOrEmpty(league.id) == false && this.existingLeagues.ContainsKey(league.type_id) == false)
					{
						string leagueId = league.bIsCrossPlatform ? league.id + RG_Player.CrossPlatformPostFix : league.id;
						this.existingLeagues.Add(league.type_id, leagueId);
						leagueIds += league.type_id;
						bSuccess = true;
					}
				}

				if(bSuccess)
				{
					RG_AsyncMultiplayer.Instance.UpdateExistingLeagues(leagueIds);
				}
			}

			return bSuccess;
		}

		/// <summary>
		/// Single-league form. It passes the league's own type_id to UpdateExistingLeagues and
		/// returns false when nothing was added.
		/// </summary>
		public bool AddExistingLeague(RG_League league)
		{
			if(this.existingLeagues == null) this.existingLeagues = new Dictionary<string, string>();

			if(league != null && string.IsNullOrEmpty(league.type_id) == false && string.IsNullOrEmpty(league.id) == false && this.existingLeagues.ContainsKey(league.type_id) == false)
			{
				string leagueId = league.bIsCrossPlatform ? league.id + RG_Player.CrossPlatformPostFix : league.id;

				this.existingLeagues.Add(league.type_id, leagueId);

				RG_AsyncMultiplayer.Instance.UpdateExistingLeagues(league.type_id);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Matches stored values with the suffix stripped, so one league id removes every type_id
		/// entry that points at it. Keys are collected first and removed after the scan, because
		/// changing a Dictionary while enumerating it throws. Example: {e1:"L7|||", e2:"L9"} with
		/// ["L7"] removes e1 and reports "L7;".
		/// </summary>
		public bool RemoveExistingLeagues(List<string> leagueIds)
		{
			if(this.existingLeagues == null) this.existingLeagues = new Dictionary<string, string>();

			bool bSuccess = false;

			if(leagueIds != null && leagueIds.Count > 0)
			{
				string leagueIdsStr = string.Empty;

				List<string> removeIds = new List<string>();

				foreach(string leagueId in leagueIds)
				{
					foreach(KeyValuePair<string, string> each in this.existingLeagues)
					{
						if(each.Value.Replace(RG_Player.CrossPlatformPostFix, string.Empty) == leagueId)
						{
							removeIds.Add(each.Key);

							leagueIdsStr += leagueId + ";";

							bSuccess = true;
						}
					}
				}

				if(bSuccess)
				{
					foreach(string each in removeIds)
					{
						this.existingLeagues.Remove(each);
					}

					RG_AsyncMultiplayer.Instance.UpdateExistingLeagues(leagueIdsStr);
				}

				removeIds.Clear();
				removeIds = null;
			}

			return bSuccess;
		}

		/// <summary>
		/// Works like the list form for a single id. If several entries hold that id, the id
		/// appears once per entry in the reported string.
		/// </summary>
		public bool RemoveExistingLeague(string leagueId)
		{
			bool bSuccess = false;

			if(this.existingLeagues == null) this.existingLeagues = new Dictionary<string, string>();

			if(string.IsNullOrEmpty(leagueId) == false)
			{
				string leagueIds = string.Empty;

				List<string> removeIds = new List<string>();

				foreach(KeyValuePair<string, string> each in this.existingLeagues)
				{
					if(each.Value.Replace(RG_Player.CrossPlatformPostFix, string.Empty) == leagueId)
					{
						removeIds.Add(each.Key);

						leagueIds += leagueId + ";";

						bSuccess = true;
					}
				}

				if(bSuccess)
				{
					foreach(string each in removeIds)
					{
						this.existingLeagues.Remove(each);
					}

					RG_AsyncMultiplayer.Instance.UpdateExistingLeagues(leagueIds);
				}

				removeIds.Clear();
				removeIds = null;
			}

			return bSuccess;
		}

		/// <summary>
		/// Same as the string-list form, but matches on RG_League.id. Null leagues and leagues with
		/// an empty id are skipped.
		/// </summary>
		public bool RemoveExistingLeagues(List<RG_League> leagues)
		{
			if(this.existingLeagues == null) this.existingLeagues = new Dictionary<string, string>();

			bool bSuccess = false;

			if(leagues != null && leagues.Count > 0)
			{
				string leagueIds = string.Empty;

				List<string> removeIds = new List<string>();

				foreach(RG_League league in leagues)
				{
					if(league != null && string.IsNullOrEmpty(league.id) == false)
					{
						foreach(KeyValuePair<string, string> each in this.existingLeagues)
						{
							if(each.Value.Replace(RG_Player.CrossPlatformPostFix, string.Empty) == league.id)
							{
								removeIds.Add(each.Key);

								leagueIds += league.id + ";";

								bSuccess = true;
							}
						}
					}
				}

				if(bSuccess)
				{
					foreach(string each in removeIds)
					{
						this.existingLeagues.Remove(each);
					}

					RG_AsyncMultiplayer.Instance.UpdateExistingLeagues(leagueIds);
				}

				removeIds.Clear();
				removeIds = null;
			}

			return bSuccess;
		}

		/// <summary>
		/// Removes every entry whose stored id, with the suffix stripped, equals league.id. It
		/// returns false for a null league or an empty id.
		/// </summary>
		public bool RemoveExistingLeague(RG_League league)
		{
			bool bSuccess = false;

			if(this.existingLeagues == null) this.existingLeagues = new Dictionary<string, string>();

			if(league != null && string.IsNullOrEmpty(league.id) == false)
			{
				string leagueIds = string.Empty;

				List<string> removeIds = new List<string>();

				foreach(string event_id in this.existingLeagues.Keys)
				{
					foreach(KeyValuePair<string, string> each in this.existingLeagues)
					{
						if(each.Value.Replace(RG_Player.CrossPlatformPostFix, string.Empty) == league.id)
						{
							removeIds.Add(each.Key);

							leagueIds += league.id + ";";

							bSuccess = true;
						}
					}
				}

				if(bSuccess)
				{
					foreach(string each in removeIds)
					{
						this.existingLeagues.Remove(each);
					}

					RG_AsyncMultiplayer.Instance.UpdateExistingLeagues(leagueIds);
				}

				removeIds.Clear();
				removeIds = null;
			}

			return bSuccess;
		}

		public bool IsFBLinked
		{
			// Linked means login exists and holds a non-empty FB_ID; IsGPLinked below does the
			// same with GP_ID.
			get{return this.login != null && string.IsNullOrEmpty(this.login.FB_ID) == false;}
		}

		public bool IsGPLinked
		{
			get{return this.login != null && string.IsNullOrEmpty(this.login.GP_ID) == false;}
		}

		public bool IsFBLinkedWith(string FB_ID)
		{
			// An empty argument never matches, even when the stored id is also empty.
			return string.IsNullOrEmpty(FB_ID) == false && this.login != null && string.IsNullOrEmpty(this.login.FB_ID) == false && this.login.FB_ID == FB_ID;
		}

		public bool IsGPLinkedWith(string GP_ID)
		{
			return string.IsNullOrEmpty(GP_ID) == false && this.login != null && string.IsNullOrEmpty(this.login.GP_ID) == false && this.login.GP_ID == GP_ID;
		}

		/// <summary>
		/// Calls Clear on each collection object before dropping it, then sets every sub-object,
		/// login and existingLeagues to null. Initialize has to run again before CreateUser, which
		/// reads login.
		/// </summary>
		public void Clear()
		{
			if(this.gameData != null) this.gameData = null;
			if(this.profileScores != null) this.profileScores = null;

			if(this.sessions != null)
			{
				this.sessions.Clear();
				this.sessions = null;
			}

			if(this.wallet != null) this.wallet = null;
			if(this.login != null) this.login = null;

			if(this.rewards != null)
			{
				this.rewards.Clear();
				this.rewards = null;
			}

			if(this.gifts != null)
			{
				this.gifts.Clear();
				this.gifts = null;
			}

			if(this.friends != null)
			{
				this.friends.Clear();
				this.friends = null;
			}

			if(this.leagues != null)
			{
				this.leagues.Clear();
				this.leagues = null;
			}

			if(this.friendRequests != null)
			{
				this.friendRequests.Clear();
				this.friendRequests = null;
			}

			if(this.giftRequests != null)
			{
				this.giftRequests.Clear();
				this.giftRequests = null;
			}

			if(this.existingLeagues != null)
			{
				this.existingLeagues.Clear();
				this.existingLeagues = null;
			}

			if(this.tempUser != null) this.tempUser = null;
			if(this.pic != null) this.pic = null;

			this.bIsBot = false;
			this.bIsGuest = false;
			this.bIsLocked = false;
		}

		~RG_Player()
		{
			// The finalizer runs the same reset when the player is collected.
			this.Clear();
		}

		/// <summary>
		/// Returns null for empty JSON, or for JSON that lacks the "RG_Async.RG_Player" type text
		/// written by the constructor.
		/// </summary>
		public static RG_Player Create(string json)
		{
			if(string.IsNullOrEmpty(json) == false && json.Contains("" + typeof(RG_Player)) == true)
				return (RG_Player)Newtonsoft.Json.JsonConvert.DeserializeObject(json, typeof(RG_Player));
			return null;
		}

		public void DeletePic()
		{
			if(this.pic != null) this.pic = null;
		}

		/// <summary>
		/// If not forced, a texture already cached under the user name is used and nothing is
		/// downloaded. If forced, the current picture and the cached texture are destroyed first. A
		/// download starts only when picUrl is set and the picture is missing, has zero size, or
		/// the load is forced.
		/// </summary>
		public void LoadPicture(bool bForced = false)
		{
			string key = "" + userName;

			if(bForced == false)
			{
				Texture2D texture = RG_WWWRequest.GetTexture(key);
				if(texture != null)
				{
					SetPic(texture);
					return;
				}
			}

			if(bForced == true)
			{
				if(this.pic != null)
				{
					GameObject.Destroy(this.pic);
					this.pic = null;
				}
				RG_WWWRequest.DeleteTexture(key);
			}

			if(string.IsNullOrEmpty(this.picUrl) == false)
			{
				if(this.pic == null || this.pic.width == 0 || this.pic.height == 0 || bForced == true)
				{
					// Both callbacks point at OnPicSuccess, so an error string also lands there
					// and is dropped by its Texture2D check.
					RG_WWWRequest request = new RG_WWWRequest(this.picUrl, key, OnPicSuccess, OnPicSuccess);
					request.Start();
				}
			}
		}

		public void LoadPicture(RG_AsyncMultiplayer.RG_Login_Type lType)
		{
			switch(lType)
			{
				// Only Facebook and Google have picture URLs on login; any other login type does
				// nothing.
				case RG_AsyncMultiplayer.RG_Login_Type.Facebook: LoadPicture(login.FB_PicUrl); break;
				case RG_AsyncMultiplayer.RG_Login_Type.Google: LoadPicture(login.GP_PicUrl); break;
			}
		}

		/// <summary>
		/// An empty url does nothing. Otherwise the url is stored as picUrl, any cached texture for
		/// the user is deleted, and a fresh download always starts.
		/// </summary>
		public void LoadPicture(string url)
		{
			if(string.IsNullOrEmpty(url) == false)
			{
				string key = "" + userName;

				if(this.pic != null) this.pic = null;
				RG_WWWRequest.DeleteTexture(key);

				this.picUrl = "" + url;

				RG_WWWRequest request = new RG_WWWRequest(this.picUrl, key, OnPicSuccess, OnPicSuccess);
				request.Start();
			}
		}
		
		private void OnPicSuccess(object texture)
		{
			RG_ExternDeclarations.NativeLog(RG_AsyncMultiplayer.log_prefix + "OnPicSuccess " + this.userName, RG_ExternDeclarations.LogType.Normal);
			// Only an object whose exact runtime type is Texture2D replaces pic; anything else,
			// including null, leaves pic unchanged.
			if(texture != null && texture.GetType() == typeof(Texture2D)) this.pic = (Texture2D)texture;
		}

		private void OnPicFailure(string error)
		{

		}

		/// <summary>
		/// A null texture is ignored. Otherwise the current picture is destroyed first, unless it
		/// is the texture passed in, which is kept as it is.
		/// </summary>
		public void SetPic(Texture2D tex)
		{
			if(tex != null)
			{
				if(this.pic != null && this.pic != tex)
				{
					GameObject.Destroy(this.pic);
					this.pic = null;
				}
				this.pic = tex;
			}
		}

		public Texture2D GetPic()
		{
			return this.pic;
		}

		public void Update(double delta)
		{
			// Only leagues, giftRequests and gifts receive the elapsed time. The other sub-objects
			// are not updated here.
			if(this.leagues != null) this.leagues.Update(delta);
			if(this.giftRequests != null) this.giftRequests.Update(delta);
			if(this.gifts != null) this.gifts.Update(delta);
		}

		public Dictionary<string, object> ToDictionary()
		{
			// Round-trips through JSON, so nested objects come back as Newtonsoft JObject or
			// JArray values rather than the typed classes.
			string jsonString = this.ToJson();
			if(string.IsNullOrEmpty(jsonString) == false)
				return  (Dictionary<string, object>)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonString, typeof(Dictionary<string, object>));
			return null;
		}

		public string ToJson()
		{
			// Serializes the public fields and properties, including type. The protected pic and
			// the private tempUser are left out.
			return Newtonsoft.Json.JsonConvert.SerializeObject(this);
		}
	}
}
