/*
 * Holds records for session players, wallets, logins, rewards, per-user game data and leaderboard
 * scores. Most are filled either from Playblazer objects (PBUser, PBWallet, LBEntry) through a
 * static Create or CopyFrom, or from JSON through Create(string), and are written back out with
 * ToJson. Several classes store their namespace-qualified type name in a type property. The JSON
 * factories of RG_Login, RG_GameData and RG_GameScore only accept text that contains that name.
 * Login and score records keep a Unity texture that is taken from a texture cache keyed by user
 * name or downloaded through RG_WWWRequest, and some methods call into
 * RG_AsyncMultiplayer.Instance for the current time, display names and server requests.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using Playblazer;
using System.Xml.Serialization;
using ZalreLia.GameBalancing;

namespace RG_Async {
	/// <summary>
	/// Per-player session record; GetUser turns it into an RG_User on demand and keeps that object
	/// in the protected user property for later calls.
	/// </summary>
	public class RG_SessionUserInfo 
	{
		
		public RG_SessionUserInfo () {
			
			id 				= null;
			result			= RG_AsyncMultiplayer.RG_Result_Type.None;

			score 			= 0;
			picUrl 			= null; 
			pic 			= null;
			user 			= null;
			userName		= null;
			name			= null;
			firstName		= null;
			lastName		= null;
			email			= null;
			leagueId		= null;
			customData		= null;
			gameData		= null;
			profileScores	= null;
			bIsCreator		= false;
		}
		
		public string						id { get; set; }
		public string						userName { get; set; }
		public string						firstName { get; set; }
		public string						lastName { get; set; }
		public string						email { get; set; }
		public string						name { get; set; }
		public string						leagueId { get; set; }
		public string						customData { get; set; }
		public RG_GameData					gameData { get; set; }
		public RG_ProfileScores				profileScores { get; set; }
		public double						score { get; set; }
		public RG_AsyncMultiplayer.RG_Result_Type			result { get; set; }
		public string 						picUrl { get; set; }
		/// <summary>
		/// pic and user are protected, so Json.NET's default settings leave them out of ToJson and
		/// ToDictionary output.
		/// </summary>
		protected Texture2D					pic { get; set; }
		protected RG_User					user { get; set; }
		public bool 						bIsCreator { get; set; }
		
		/// <summary>
		/// A null texture is ignored, so a failed load cannot wipe a picture already held.
		/// </summary>
		public void SetPic( Texture2D tex )
		{
			if (tex != null) pic = tex;
		}
		
		public Texture2D GetPic()
		{
			return pic;
		}
		
		/// <summary>
		/// Resets the record for reuse; id and profileScores are left untouched, so a cleared
		/// instance still carries them.
		/// </summary>
		public void Clear()
		{
			if (userName != null) userName = null;
			if (name != null) name = null;
			if (firstName != null) firstName = null;
			if (lastName != null) lastName = null;
			if (email != null) email = null;
			if (leagueId != null) leagueId = null;
			if (customData != null) customData = null;
			if (gameData != null) gameData = null;
			
			score = 0;
			result = RG_AsyncMultiplayer.RG_Result_Type.None;
			
			bIsCreator = false;
			
			if (picUrl != null) picUrl = null;
			if (pic != null) pic = null;
			if (user != null) user = null;
			
			
		}
		
		/// <summary>
		/// If userName is null or empty, nothing is refreshed and the RG_User cached earlier is
		/// returned, which is null on a fresh instance. Otherwise the cached RG_User is created
		/// once and its identity fields are re-copied on every call.
		/// </summary>
		public RG_User GetUser () 
		{
			if (!string.IsNullOrEmpty(userName)) {
				
				if ( user == null ) {
					user = new RG_User();
				}
				user.userName = userName;
				user.name = name ;
				user.picUrl = picUrl ;
				user.firstName = firstName;
				user.lastName = lastName;
				user.email = email;
				
				// The name copied a few lines earlier is overwritten here by the display name that
				// RG_AsyncMultiplayer.GetName builds from user name, first and last name and
				// email.
				user.name = RG_AsyncMultiplayer.GetName(user.userName,user.firstName,user.lastName,user.email);
				// There are three cases. If neither side has profile scores, a blank
				// RG_ProfileScores carrying only the user name and display name is made. If this
				// record has scores, they replace the user's and also supply country and
				// coordinates. If only the cached user has scores, they are kept as they are.
				if ( user.profileScores == null && profileScores == null) {
					user.profileScores = new RG_ProfileScores();
					user.profileScores.userName = user.userName;
					user.profileScores.name = user.name;
				}
				else if ( profileScores != null ) {
					user.profileScores = profileScores;
					
					user.country = profileScores.country;
					user.latitude = profileScores.latitude;
					user.longitude = profileScores.longitude;
				}
			}
			return user;
		}
		
		/// <summary>
		/// Runs Clear when the garbage collector finalizes the object; this only drops references.
		/// </summary>
		~RG_SessionUserInfo()
		{
			Clear();
		}
		
		/// <summary>
		/// Serializes to JSON and reads the text back as a string-keyed dictionary, so only what
		/// ToJson writes appears, and nested objects come back in Json.NET's generic form rather
		/// than as the original classes.
		/// </summary>
		public Dictionary<string, object> ToDictionary ()
		{
			string json = this.ToJson();
			if ( !string.IsNullOrEmpty(json) ) {
				return JsonConvert.DeserializeObject( json, typeof(Dictionary<string,object>)) as Dictionary<string, object>;
			}
			return null;
		}
		
		public string ToJson()
		{
			return JsonConvert.SerializeObject(this);
		}
	}

	/// <summary>
	/// Currency balances keyed by name; the "RG_currency" entry is the default currency exposed
	/// through the RG_currency property.
	/// </summary>
	public class RG_Wallet{

		public RG_Wallet() {
			
			// Type.ToString gives the namespace-qualified name, "RG_Async.RG_Wallet".
			type 				= typeof(RG_Wallet).ToString();
			
			userName			= string.Empty;
			customData			= string.Empty;
			
			// Seeds the default currency at zero so the RG_currency getter and setter find their
			// key on a fresh wallet.
			currencies = new Dictionary<string, float>();
			currencies.Add("RG_currency",0);

		}
		
		public string					type { get; set; }
		public string 					userName { get; set; }
		public Dictionary<string,float> currencies;
		/// <summary>
		/// Reads 0 and ignores writes when the dictionary or its "RG_currency" key is missing.
		/// </summary>
		public float					RG_currency { 
									get { if (currencies!=null && currencies.ContainsKey("RG_currency")) return currencies["RG_currency"]; 
										return 0;}
									set { if (currencies!=null && currencies.ContainsKey("RG_currency")) currencies["RG_currency"]=value;}
		}
		public object					customData { get; set; }
		
		/// <summary>
		/// Unknown, null or empty currency names read as 0, so a missing balance and a zero balance
		/// look the same to callers.
		/// </summary>
		public float GetValue (string currency)
		{
			if (!string.IsNullOrEmpty(currency) && currencies!=null && currencies.ContainsKey(currency))
				return currencies[currency];
			return 0;
		}
		/// <summary>
		/// Adds or overwrites a balance, first restoring the dictionary and its RG_currency entry
		/// if they are missing. For example, AddNewCurrency("gems", 5) on a fresh wallet leaves
		/// {RG_currency: 0, gems: 5}, and a second call with 7 replaces the 5. An empty name only
		/// performs the repair step.
		/// </summary>
		public void AddNewCurrency (string currency, float value=0)
		{
			if (currencies == null) currencies = new Dictionary<string, float>();
			if (!currencies.ContainsKey("RG_currency")) currencies.Add("RG_currency",0);

			if (!string.IsNullOrEmpty(currency))
			{
				if (currencies.ContainsKey(currency)) currencies[currency] = value;
				else currencies.Add(currency,value);
			}
		}
		~RG_Wallet()
		{
			if ( customData != null ) customData = null;
			if ( currencies != null ) 
			{
				currencies.Clear();
				currencies = null;
			}
		}

		/// <summary>
		/// Merges the server wallet into this one. Balances present in wal overwrite or add
		/// entries, balances absent from wal stay as they were, and no balances are copied when wal
		/// has no currencies. userName is taken from the owner's "username" attribute whenever wal
		/// has an owner.
		/// </summary>
		public void CopyFrom (PBWallet wal) 
		{
			if (wal!=null)
			{
				if (wal.currencies!=null && wal.currencies.Count>0)
				{
					if (!currencies.ContainsKey("RG_currency")) currencies.Add("RG_currency",0);

					foreach (string k in wal.currencies.Keys)
					{
						if (currencies.ContainsKey(k)) currencies[k]=wal.currencies[k];
						else currencies.Add(k,wal.currencies[k]);
					}
				}
				
				if (wal.owner!=null) {
				
					// Concatenating with string.Empty turns the attribute value into a string, and
					// a null value becomes "".
					userName = string.Empty + wal.owner.attribs["username"];
				}
			}
		}
		
		/// <summary>
		/// Returns null rather than an empty wallet when the user has no wallet or the wallet holds
		/// no currencies.
		/// </summary>
		public static RG_Wallet Create (PBUser user) 
		{
			RG_Wallet w=null;
			
			if (user!=null && user.wallet!=null && user.wallet.currencies!=null && user.wallet.currencies.Count>0)
			{
				w = new RG_Wallet();
				w.CopyFrom(user.wallet);			
			}


			return w ;
		}
		
		/// <summary>
		/// Unlike the RG_Login, RG_GameData and RG_GameScore factories, this does not look for the
		/// type name in the JSON before deserializing.
		/// </summary>
		public static RG_Wallet Create (string json)
		{
			if (!string.IsNullOrEmpty(json))
			{	
				return JsonConvert.DeserializeObject( json, typeof(RG_Wallet) ) as RG_Wallet ;
			}
			return null;
		}
		
		public Dictionary<string, object> ToDictionary ()
		{
			string json = this.ToJson();
			if ( !string.IsNullOrEmpty(json) ) {
				return JsonConvert.DeserializeObject( json, typeof(Dictionary<string,object>)) as Dictionary<string, object>;
			}
			return null;
		}
		public string ToJson()
		{
			
			return JsonConvert.SerializeObject(this);
		}
	}

	/// <summary>
	/// Login identity assembled from a PBUser's attributes: device and game identifiers, the RG_,
	/// FB_ and GP_ account fields, emails and picture URLs.
	/// </summary>
	public class RG_Login 
	{
		
		public RG_Login () {
			
			type 				= typeof(RG_Login).ToString();

			userName			= string.Empty;
			name				= string.Empty;
			deviceID			= string.Empty;
			device				= string.Empty;
			rg_game_id			= string.Empty;
			rg_device_id		= string.Empty;
			rg_version			= string.Empty;
			
			RG_ID 				= string.Empty;
			FB_ID 				= string.Empty;
			FB_Email			= string.Empty;
			FB_PicUrl			= string.Empty;
			
			GP_ID 				= string.Empty;
			GP_Email			= string.Empty;
			GP_PicUrl			= string.Empty;

			Email				= string.Empty;
			pic 				= null;
		}
		
		public string					type { get; set; }
		
		public string 					userName { get; set; }
		public string 					name { get; set; }
		public string 					deviceID { get; set; }
		public string 					device { get; set; }
		public string 					rg_game_id { get; set; }
		public string					rg_device_id { get; set; }
		public string					rg_version { get; set; }
		
		public string 					RG_ID { get; set; }
		
		public string 					FB_ID { get; set; }
		public string 					FB_Email { get; set; }
		public string 					FB_PicUrl { get; set; }
		
		public string 					GP_ID { get; set; }
		public string 					GP_Email { get; set; }
		public string 					GP_PicUrl { get; set; }
		
		protected Texture2D				pic { get; set; }

		public string 					Email { get; set; }
		
		~RG_Login()
		{
			if ( pic != null ) pic = null;
		}
		
		/// <summary>
		/// Nothing is copied unless the user has at least one attribute. Several fields have two
		/// sources, so the order of the steps below decides which value wins.
		/// </summary>
		public void CopyFrom (PBUser user) 
		{
			if ( user != null && user.attribs != null && user.attribs.Count > 0) 
			{
				if (user.attribs.ContainsKey ("username")) {
					userName = string.Empty + user.attribs ["username"];
				}
				
				if (user.attribs.ContainsKey ("email")) {
					Email = string.Empty + user.attribs ["email"];
				}

				// deviceID is overwritten later by the "device_id" attribute when both attributes
				// exist.
				if (user.attribs.ContainsKey ("deviceid")) {
					deviceID = string.Empty + user.attribs ["deviceid"];
				}
				
				if (user.attribs.ContainsKey ("fbid")) {
					FB_ID = string.Empty + user.attribs ["fbid"];
				}
				if (user.attribs.ContainsKey ("googleid")) {
					GP_ID = string.Empty + user.attribs ["googleid"];
				}
				
				if (user.attribs.ContainsKey("device"))
				{
					device = string.Empty + user.attribs["device"];
				}
				if (user.attribs.ContainsKey("rg_game_id"))
				{
					rg_game_id = string.Empty + user.attribs["rg_game_id"];
				}
				
				if (user.attribs.ContainsKey("rg_device_id"))
				{
					rg_device_id = string.Empty + user.attribs["rg_device_id"];
				}
				if (user.attribs.ContainsKey("rg_version"))
				{
					rg_version = string.Empty + user.attribs["rg_version"];
				}

				// Missing name parts default to "", and GetName combines them with the userName
				// already copied to produce the display name.
				string firstName = (user.attribs.ContainsKey("first_name")) ? user.attribs["first_name"] : string.Empty;
				string lastName = (user.attribs.ContainsKey("last_name")) ? user.attribs["last_name"] : string.Empty;
				string email = (user.attribs.ContainsKey("email")) ? user.attribs["email"] : string.Empty;
				name = RG_AsyncMultiplayer.GetName(userName, firstName, lastName, email);

				// The generic "picture_url" attribute is given to the GP_ and FB_ URL fields only
				// when the matching ID was already found above.
				if(user.attribs.ContainsKey ("picture_url"))
				{
					if (!string.IsNullOrEmpty(GP_ID)) GP_PicUrl = string.Empty + user.attribs ["picture_url"];
					if (!string.IsNullOrEmpty(FB_ID)) FB_PicUrl = string.Empty + user.attribs ["picture_url"];
				}
				
				

				if(user.attribs.ContainsKey ("device_id")) {
					deviceID = string.Empty + user.attribs ["device_id"];
				}
				// ---------
				// Playblazers pic urls
				// ---------
				if (!string.IsNullOrEmpty(GP_ID)) GP_PicUrl = string.Empty + user.picture_url;
				// As with GP_PicUrl just before, FB_PicUrl is replaced by the PBUser's own
				// picture_url whenever FB_ID is set, overriding the attribute copied earlier; a
				// null picture_url yields an empty string.
				if (!string.IsNullOrEmpty(FB_ID)) FB_PicUrl = string.Empty + user.picture_url;
				
				pic = user.picture;
				
				// "fbid" takes precedence over "FB_ID"; the latter is only a fallback when the
				// former was absent or empty.
				if (string.IsNullOrEmpty(FB_ID))
				{
					if(user.attribs.ContainsKey ("FB_ID")) {
						FB_ID = string.Empty + user.attribs ["FB_ID"];
					}
				}
				
				
				if(user.attribs.ContainsKey ("FB_Email")) {
					FB_Email = string.Empty + user.attribs ["FB_Email"];
				}
				
				// The "FB_PicUrl" attribute here, and "GP_PicUrl" below, override every earlier
				// picture URL source when present.
				if (user.attribs.ContainsKey ("FB_PicUrl")) {
					FB_PicUrl = string.Empty + user.attribs ["FB_PicUrl"];
				}
				
				if(user.attribs.ContainsKey ("RG_ID")) {
					RG_ID =  string.Empty + user.attribs ["RG_ID"];
				}
				
				
				if (string.IsNullOrEmpty(GP_ID))
				{
					if(user.attribs.ContainsKey ("GP_ID")) {
						GP_ID = string.Empty + user.attribs ["GP_ID"];
					}
				}
				if (user.attribs.ContainsKey ("GP_Email")) {
					GP_Email = string.Empty + user.attribs ["GP_Email"];
				}
				if (user.attribs.ContainsKey ("GP_PicUrl")) {
					GP_PicUrl = string.Empty + user.attribs ["GP_PicUrl"];
				}
				
				

				// The "email" attribute was copied first, so "Email" is only a fallback when that
				// gave nothing.
				if (string.IsNullOrEmpty(Email))
				{
					if(user.attribs.ContainsKey ("Email")) {
						Email = string.Empty + user.attribs ["Email"];
					}
				}
			}
		}
		
		/// <summary>
		/// Returns null for a null user or one with no attributes, so callers get either null or a
		/// populated login.
		/// </summary>
		public static RG_Login Create (PBUser user) 
		{
			RG_Login res = null;
			if ( user != null && user.attribs != null && user.attribs.Count > 0)
			{
				res = new RG_Login();
				res.CopyFrom(user);
			}
			return res;
		}
		
		/// <summary>
		/// Only JSON containing "RG_Async.RG_Login" is deserialized; ToJson output includes it
		/// through the type property, and anything else returns null.
		/// </summary>
		public static RG_Login Create (string json)
		{
			if (!string.IsNullOrEmpty(json) && json.Contains(typeof(RG_Login).ToString()))
			{	
				return JsonConvert.DeserializeObject( json, typeof(RG_Login) ) as RG_Login ;
			}
			return null;
		}
		
		/// <summary>
		/// Prefers the FB_ picture URL and falls back to the GP_ one, which may itself be empty.
		/// </summary>
		public string picUrl {
			get {
				return (!string.IsNullOrEmpty(FB_PicUrl)) ? FB_PicUrl : GP_PicUrl;
			}
		}
		
		/// <summary>
		/// Cache lookups and deletions are keyed by userName. Without bForced, a cached texture is
		/// adopted and nothing is downloaded. With bForced, the held texture is destroyed and its
		/// cache entry deleted first. A download starts only when picUrl is non-empty and the held
		/// texture is missing, has zero width or height, or the load is forced.
		/// </summary>
		public void LoadPicture ( bool bForced=false )
		{
			string texKey = userName;
			if (!bForced)
			{
				Texture2D t = RG_WWWRequest.GetTexture(texKey);
				if (t!=null)
				{
					SetPic(t);
					return;
				}
			}
			
			if (bForced)
			{
				if (pic != null) 
				{
					UnityEngine.Object.Destroy(pic);
					pic = null;
				}
				RG_WWWRequest.DeleteTexture(texKey);
			}
			
			if 	(!string.IsNullOrEmpty(picUrl) )
			{
				if (pic==null || pic.width == 0 || pic.height == 0 || bForced) 
				{	
					// Both the success and failure callbacks are OnPicSuccess, which keeps the
					// argument only when it is a Texture2D, so any other value leaves pic as it
					// was.
					RG_WWWRequest wwwRequest = new RG_WWWRequest(picUrl, texKey, new RG_WWWRequest.OnSuccess(OnPicSuccess), new RG_WWWRequest.OnFailure(OnPicSuccess) );
					wwwRequest.Start();                                                                            
				}	
			}
		}	
		
		private void OnPicSuccess( object texture )
		{	
			if ( texture != null && texture.GetType() == typeof(Texture2D) )
			{
				pic = (Texture2D)texture;
			}
		}
		
		private void OnPicFailure( string error )
		{
		}
		
		/// <summary>
		/// Destroys the previously held Unity texture before storing the new one; a null argument
		/// is ignored and leaves the current picture in place.
		/// </summary>
		public void SetPic( Texture2D tex )
		{
			if (tex != null) 
			{
				if (pic != null) 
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
		
		public Dictionary<string, object> ToDictionary ()
		{
			string json = this.ToJson();
			if ( !string.IsNullOrEmpty(json) ) {
				return JsonConvert.DeserializeObject( json, typeof(Dictionary<string,object>)) as Dictionary<string, object>;
			}
			return null;
		}
		
		public string ToJson()
		{
			return JsonConvert.SerializeObject(this);
		}
	}	

	/// <summary>
	/// Rewards for one user; count mirrors rewardList.Count after AddReward, Clear and ToJson, but
	/// it is not updated when the list is changed directly.
	/// </summary>
	public class RG_Rewards
	{
		public RG_Rewards () 
		{
			type 				= typeof(RG_Rewards).ToString();
			id 					= string.Empty;
			
			userName			= string.Empty;
			updatedOn			= 0;
			
			count				= 0;
			rewardList 			= null;
		}

		public string type { get; set;}
		public string id { get; set;}
		public string userName { get; set; }
		public long updatedOn { get; set; }
		public int count { get; set; }
		public List<RG_Reward> rewardList { get; set; }

		/// <summary>
		/// Null rewards are ignored, and the list is created on the first add.
		/// </summary>
		public void	AddReward ( RG_Reward rwd )
		{
			if ( rwd != null ) 
			{
				if ( rewardList == null ) rewardList = new List<RG_Reward>();
				rewardList.Add ( rwd );
				count = rewardList.Count;
			}
		}

		/// <summary>
		/// Returns string.Empty for an out-of-range index, or for a reward that is already claimed
		/// or has no positive points. Otherwise it marks the reward claimed and returns its
		/// rewardData, so callers must check the runtime type of the result. Before that check, the
		/// reward's bExpired flag is refreshed against RG_AsyncMultiplayer.Instance.TimeInSeconds.
		/// </summary>
		public object CollectReward ( int index ) 
		{
			if ( rewardList != null && index >=0 && index < rewardList.Count ) 
			{
				RG_Reward rwd = rewardList[index];
				rwd.IsExpired(RG_AsyncMultiplayer.Instance.TimeInSeconds);
				if (rwd.IsValid)
				{
					rwd.bClaimed=true;
					return rwd.rewardData;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// A reward expires when expireOn is strictly earlier than currentTime: with expireOn 100,
		/// a time of 100 leaves it unexpired and 101 expires it. Rewards without rewardData keep
		/// their current flag.
		/// </summary>
		public void CheckForExpiry ( long currentTime )
		{
			if (rewardList!=null && rewardList.Count>0)
			{
				foreach (RG_Reward r in rewardList )
				{
					if (r.rewardData!=null)
					{
						r.bExpired = (r.rewardData.expireOn < currentTime);
					}
				}
			}
		}

		/// <summary>
		/// An out-of-range index reports not expired.
		/// </summary>
		public bool IsExpired (int index, long currentTime)
		{
			if ( rewardList != null && index >=0 && index < rewardList.Count ) 
			{
				return rewardList[index].IsExpired(currentTime);
			}
			return false;
		}
		
		public RG_Reward GetReward ( int index ) 
		{
			if ( rewardList != null && index >=0 && index < rewardList.Count ) 
			{
				return rewardList[index];
			}

			return null;
		}
		
		/// <summary>
		/// Also run by the finalizer.
		/// </summary>
		public void Clear()
		{
			if ( rewardList != null ) 
			{
				rewardList.Clear();
				rewardList = null;
			}
			count = 0;
		}
		~RG_Rewards ()
		{
			Clear();
		}
		
		/// <summary>
		/// Refreshes count from the list first, so the serialized count matches the number of
		/// rewards written.
		/// </summary>
		public string ToJson()
		{
			if ( rewardList != null ) {
				count = rewardList.Count;
			}
			return JsonConvert.SerializeObject(this);
		}
	}

	/// <summary>
	/// A single reward; claiming is tracked by bClaimed and expiry by bExpired, which is refreshed
	/// from rewardData.expireOn.
	/// </summary>
	public class RG_Reward
	{
		public RG_Reward () 
		{
			type 				= typeof(RG_Reward).ToString();
			id 					= string.Empty;

			name 				= string.Empty;
			userName 			= string.Empty;
			gameType 			= string.Empty;
			points = 0;

			rewardData 			= null;

			bExpired 			= false;
			bClaimed			= false;
		}

		public string type { get; set;}
		public string id { get; set;}
		public string userName { get; set; }
		public string gameType { get; set; }
		public string name { get; set; }
		public double points { get; set; }

		public RG_RewardData rewardData {get;set;} 

		public bool bExpired { get; set; }
		public bool bClaimed { get; set;}

		/// <summary>
		/// Claimable only while unclaimed and worth more than zero points; bExpired is not part of
		/// this test.
		/// </summary>
		public bool IsValid { get {
			return (!bClaimed && points > 0) ? true : false;
		} }

		/// <summary>
		/// Without rewardData, the stored flag is returned unchanged.
		/// </summary>
		public bool IsExpired ( long currentTime )
		{
			if (rewardData!=null)
			{
				bExpired = rewardData.expireOn < currentTime;
			}
			return bExpired;
		}
		
		~RG_Reward()
		{
			if (rewardData!=null) rewardData = null;
		}
		
		public static RG_Reward Create (string json)
		{
			if (!string.IsNullOrEmpty(json))
			{	
				return JsonConvert.DeserializeObject( json, typeof(RG_Reward) ) as RG_Reward ;
			}
			return null;
		}
		
		public Dictionary<string, object> ToDictionary ()
		{
			string json = this.ToJson();
			if ( !string.IsNullOrEmpty(json) ) {
				return JsonConvert.DeserializeObject( json, typeof(Dictionary<string,object>)) as Dictionary<string, object>;
			}
			return null;
		}
		
		/// <summary>
		/// Fills in an empty RG_RewardData before serializing, so the output always has a
		/// rewardData object (expireOn 0), and this instance keeps that new object afterwards.
		/// </summary>
		public string ToJson()
		{
			if (rewardData == null) rewardData = new RG_RewardData();
			
			return JsonConvert.SerializeObject(this);
		}
	}

	/// <summary>
	/// Expiry time plus a custom payload; expireOn is compared with the time values passed to
	/// RG_Reward and RG_Rewards.
	/// </summary>
	public class RG_RewardData
	{
		public RG_RewardData () 
		{
			type 				= typeof(RG_RewardData).ToString();
			
			expireOn 			= 0;
			// customData starts as an empty string rather than null.
			customData			= string.Empty;
		}
		public string type { get; set; }
		public long expireOn { get; set;}
		public object customData { get; set; }
		
		~RG_RewardData()
		{
			if ( customData != null ) customData = null;
		}
		
		public static RG_RewardData Create (string json)
		{
			if (!string.IsNullOrEmpty(json))
			{	
				return JsonConvert.DeserializeObject( json, typeof(RG_RewardData) ) as RG_RewardData ;
			}
			return null;
		}

		public Dictionary<string, object> ToDictionary ()
		{
			string json = this.ToJson();
			if ( !string.IsNullOrEmpty(json) ) {
				return JsonConvert.DeserializeObject( json, typeof(Dictionary<string,object>)) as Dictionary<string, object>;
			}
			return null;
		}
		
		public string ToJson()
		{
			return JsonConvert.SerializeObject(this);
		}
	}

	/// <summary>
	/// Per-user string key/value store; UpdateAttributes passes the user name to
	/// RG_AsyncMultiplayer.Instance.UpdateGameData.
	/// </summary>
	public class RG_GameData 
	{
		
		public RG_GameData () {
			
			type 				= typeof(RG_GameData).ToString();
			userName 			= string.Empty;
			attribs				= new Dictionary<string, string>(); 
		}

		public string type { get; set; }
		public string userName{get; set; }
		public Dictionary<string, string>	attribs { get; set; }

		~RG_GameData()
		{
			if ( attribs != null ) {
				attribs.Clear();
				attribs = null;
			}
		}

		/// <summary>
		/// An empty key is ignored, and a null or empty value deletes the key instead of storing
		/// it. For example, SetAttribute("level","3") followed by SetAttribute("level","") leaves
		/// no "level" entry.
		/// </summary>
		public void SetAttribute ( string key, string value ) 
		{
			if (!string.IsNullOrEmpty(key))
			{
				if ( attribs == null ) {
					attribs = new Dictionary<string,string>();
				}
				
				if (!string.IsNullOrEmpty(value))
				{
					if ( attribs.ContainsKey(key) ) {
						attribs[key] = value;
					} else {
						attribs.Add(key,value);
					}
				} 
				else if ( attribs.ContainsKey(key) ) {
					attribs.Remove(key);
				}
			}
		}
		
		/// <summary>
		/// Returns null both for a missing key and for an empty key; as a side effect, a null
		/// dictionary is replaced with an empty one.
		/// </summary>
		public string GetAttribute ( string key )
		{
			if (!string.IsNullOrEmpty(key))
			{
				if ( attribs == null ) {
					attribs = new Dictionary<string,string>();
				}
				
				if ( attribs.ContainsKey(key) ) {
					return attribs[key];
				}
			}
			return null;
		}

		/// <summary>
		/// Missing keys are ignored; like GetAttribute, it replaces a null dictionary with an empty
		/// one.
		/// </summary>
		public void DeleteAttribute ( string key )
		{
			if (!string.IsNullOrEmpty(key))
			{
				if ( attribs == null ) {
					attribs = new Dictionary<string,string>();
				}
				
				if ( attribs.ContainsKey(key) ) {
					attribs.Remove(key);
				}
			}
		}
		
		/// <summary>
		/// Does nothing when there are no attributes, so an empty store is never sent.
		/// </summary>
		public void UpdateAttributes ()
		{
			if (attribs!=null && attribs.Count>0)
			{
				RG_AsyncMultiplayer.Instance.UpdateGameData(userName);
			}
		}
		
		/// <summary>
		/// Only JSON containing "RG_Async.RG_GameData" is deserialized.
		/// </summary>
		public static RG_GameData Create (string json)
		{
			if (!string.IsNullOrEmpty(json) && json.Contains(typeof(RG_GameData).ToString()))
			{	
				return JsonConvert.DeserializeObject( json, typeof(RG_GameData) ) as RG_GameData ;
			}
			return null;
		}
		
		public Dictionary<string, object> ToDictionary ()
		{
			string json = this.ToJson();
			if ( !string.IsNullOrEmpty(json) ) {
				return JsonConvert.DeserializeObject( json, typeof(Dictionary<string,object>)) as Dictionary<string, object>;
			}
			return null;
		}
		
		public string ToJson()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
	
	/// <summary>
	/// One leaderboard row with rank data, display details, an optional picture and optional
	/// profile scores.
	/// </summary>
	public class RG_GameScore
	{
		public RG_GameScore () 
		{
			type 				= typeof(RG_GameScore).ToString();
			userName 			= string.Empty;
			firstName 			= string.Empty;
			lastName 			= string.Empty;
			email 				= string.Empty;
			name 				= string.Empty;
			id 					= string.Empty;
			score 				= 0;
			rank 				= 0;
			bestRank 			= 0;
			delta 				= null;
			rankFriends 			= 0;
			// -1 marks an unknown total; Create uses the same default when the caller passes none.
			totalEntries 			= -1;
			profileScores			= null;
			picUrl				= string.Empty;
			pic					= null;
		}

		public string type { get; set;}		
		public string userName { get; set;}
		public string firstName { get; set;}
		public string lastName { get; set;}
		public string email { get; set;}
		public string name { get; set;}
		public string id { get; set;}
		public double score { get; set;}
		public long rank {get;set;}
		public long bestRank {get;set;}
		public long? delta {get;set;}
		public long rankFriends {get;set;}
		public long totalEntries {get;set;}
		public string picUrl { get; set; }
		protected Texture2D	pic { get; set; }
		public RG_ProfileScores profileScores {get;set;}
		
		/// <summary>
		/// True only when the leaderboard entry carried a position delta; a null delta means none
		/// was reported.
		/// </summary>
		public bool DidPlayed
		{
			get { return delta.HasValue; }
		}


		~RG_GameScore()
		{
			if (profileScores!=null) profileScores=null;
			if (pic != null) pic = null;
			if (user != null) user = null;
		}
		
		protected RG_User 	user;
		/// <summary>
		/// Returns null for a null entry. Without an entry user, only score, ranks and delta are
		/// filled and no picture is loaded. The picture URL comes from the "picture_url" attribute
		/// first and is replaced by the PBUser's own picture_url when that is non-empty.
		/// </summary>
		public static RG_GameScore Create ( LBEntry entry, long totalEntries=-1) 
		{
			RG_GameScore score = null;
			if (entry != null)
			{
				score = new RG_GameScore();
				score.userName = (entry.user != null && entry.user.attribs != null && entry.user.attribs.ContainsKey("username")) ? entry.user.attribs["username"] : string.Empty;
				score.score = entry.score;
				score.rank = entry.rank;
				score.rankFriends = entry.rank_friends ;
				score.delta = entry.pos_delta;
				score.totalEntries = totalEntries;

				if (entry.user!=null) 
				{
					if (entry.user.attribs!=null)
					{
						score.userName = (entry.user.attribs.ContainsKey("username")) ? entry.user.attribs["username"] : string.Empty;
						score.picUrl = (entry.user.attribs.ContainsKey("picture_url")) ? entry.user.attribs["picture_url"] : string.Empty;
						score.firstName = (entry.user.attribs.ContainsKey("first_name")) ? entry.user.attribs["first_name"] : string.Empty;
						score.lastName = (entry.user.attribs.ContainsKey("last_name")) ? entry.user.attribs["last_name"] : string.Empty;
						score.email = (entry.user.attribs.ContainsKey("email")) ? entry.user.attribs["email"] : string.Empty;
					}
					if (entry.user.profile_scores!= null)
					{
						score.profileScores =  RG_ProfileScores.Create(entry.user);
					}
					if (!string.IsNullOrEmpty(entry.user.picture_url)) score.picUrl = string.Empty + entry.user.picture_url;
					
					// If a texture is cached under the user name, LoadPicture below replaces this
					// texture with it; otherwise a non-empty texture here stops LoadPicture from
					// downloading.
					if (entry.user.picture != null) score.SetPic(entry.user.picture);
					
					score.name = RG_AsyncMultiplayer.GetName(score.userName,score.firstName,score.lastName,score.email);

					score.LoadPicture(false);
				}
			}
			return score;
		}

		/// <summary>
		/// The pic != tex check keeps a re-set of the same texture from destroying it.
		/// </summary>
		public void SetPic( Texture2D tex )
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
		/// Follows the same cache-then-download steps as RG_Login.LoadPicture, keyed by userName,
		/// which is "" when the entry had no username attribute.
		/// </summary>
		public void LoadPicture ( bool bForced=false )
		{
			string texKey = userName;
			if (!bForced)
			{
				Texture2D t = RG_WWWRequest.GetTexture(texKey);
				if (t!=null)
				{
					SetPic(t);
					return;
				}
			}
			
			if (bForced)
			{
				if (pic != null) 
				{
					UnityEngine.Object.Destroy(pic);
					pic = null;
				}
				RG_WWWRequest.DeleteTexture(texKey);
			}
			
			if 	(!string.IsNullOrEmpty(picUrl) )
			{
				if (pic==null || pic.width == 0 || pic.height == 0 || bForced) 
				{	
					RG_WWWRequest wwwRequest = new RG_WWWRequest(picUrl, texKey, new RG_WWWRequest.OnSuccess(OnPicSuccess), new RG_WWWRequest.OnFailure(OnPicSuccess) );
					wwwRequest.Start();                                                                            
				}	
			}
		}	
		
		private void OnPicSuccess( object texture )
		{	
			if ( texture != null && texture.GetType() == typeof(Texture2D) )
			{
				pic = (Texture2D)texture;
			}
		}
		
		private void OnPicFailure( string error )
		{
		}

		/// <summary>
		/// When userName is empty, it returns the previously cached RG_User, which may be null.
		/// Otherwise it refreshes identity and display name on the cached user and merges profile
		/// scores using the same three cases as RG_SessionUserInfo.GetUser.
		/// </summary>
		public RG_User GetUser ()
		{
			if (!string.IsNullOrEmpty(userName)) 
			{

				if ( user == null ) {
					user = new RG_User();
				}
				user.userName = userName;
				user.picUrl = picUrl ;
				user.firstName = firstName;
				user.lastName = lastName;
				user.email = email;
					
				user.name = RG_AsyncMultiplayer.GetName(user.userName,user.firstName,user.lastName,user.email);
				if ( user.profileScores == null && profileScores == null) {
					user.profileScores = new RG_ProfileScores();
					user.profileScores.userName = user.userName;
					user.profileScores.name = user.name;
				}
				else if ( profileScores != null ) {
					user.profileScores = profileScores;
						
					user.country = profileScores.country;
					user.latitude = profileScores.latitude;
					user.longitude = profileScores.longitude;
				}
			}
			return user;
		}

		/// <summary>
		/// The request key joins type, id and userName with semicolons, for example
		/// "RG_Async.RG_GameScore;lb1;alice"; nothing is requested without a user name.
		/// </summary>
		public void GetProfileScores ()  
		{
			if (!string.IsNullOrEmpty(userName)) 
			{
				string key = type + ";" + id + ";" + userName;
				RG_AsyncMultiplayer.Instance.GetProfileScores(GetUser(),key);
			}
		}
		
		/// <summary>
		/// Accepts the scores only when they belong to this row's user and lb_id equals this row's
		/// non-empty id; otherwise the call is ignored.
		/// </summary>
		public void UpdateProfileScores ( RG_ProfileScores pScores, string lb_id) 
		{
			if (pScores != null &&
			    !string.IsNullOrEmpty(pScores.userName) &&
			    pScores.userName == userName &&
			    !string.IsNullOrEmpty(id) &&
			    id == lb_id )
			{
				profileScores = pScores;
			}
		}

		/// <summary>
		/// Only JSON containing "RG_Async.RG_GameScore" is deserialized.
		/// </summary>
		public static RG_GameScore Create (string json)
		{
			if (!string.IsNullOrEmpty(json) && json.Contains(typeof(RG_GameScore).ToString()))
			{	
				return JsonConvert.DeserializeObject( json, typeof(RG_GameScore) ) as RG_GameScore ;
			}
			return null;
		}
		
		public Dictionary<string, object> ToDictionary ()
		{
			string json = this.ToJson();
			if ( !string.IsNullOrEmpty(json) ) {
				return JsonConvert.DeserializeObject( json, typeof(Dictionary<string,object>)) as Dictionary<string, object>;
			}
			return null;
		}
		
		/// <summary>
		/// pic and user are protected and so are left out; DidPlayed has no setter, so it is
		/// written but ignored when the JSON is read back.
		/// </summary>
		public string ToJson()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
