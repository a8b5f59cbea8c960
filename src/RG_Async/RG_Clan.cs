/*
 * Wraps server clan data (PBClan, PBUser, PBClanMembershipRequest) in game-side objects that can
 * be saved and restored as JSON. RG_Clan.CopyFrom merges a PBClan into the clan's fields, custom
 * attributes, owner and scores. It hands the scores to RG_ClanProfileScores and the users to
 * RG_User, then asks RG_WWWRequest for the clan picture, whose cache is keyed by clan id.
 * RG_ClanJoinRequests keeps join requests without duplicate ids and counts those still awaiting a
 * reply. It also pages through pending requests by moving a start index forward one page at a
 * time. Each class round-trips through Newtonsoft.Json by way of Create(string), ToJson and
 * ToDictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Playblazer;
using Playblazer.Geo;
using Playblazer.Stats;
using Playblazer.Groups;

using Newtonsoft.Json;

namespace RG_Async
{

	[System.Serializable]
	public class RG_Clan
	{
		public RG_Clan()
		{
			// Stores the namespace-qualified class name, and because it is a public property it is
			// written into every ToJson result.
			type = typeof( RG_Clan).ToString();
			
			id 								= string.Empty;
			country 						= string.Empty;
			latitude 						= 0;
			longitude 						= 0;
			name 							= string.Empty;
			shortName 						= string.Empty;
			description 					= string.Empty;
			picUrl 							= string.Empty;
			pic								= null;
			
			// None marks an unset privacy: IsValid rejects it, and CopyFrom only replaces it when
			// the server sends a non-empty membership string.
			privacy							= ClanPrivacy.None;
			
			memberMin 						= 0;
			memberMax 						= 0;
			memberCount 					= 0;
			
			resources						= string.Empty;
			joinCredits						= string.Empty;	
			joinTaxes						= string.Empty;
			activityCredits					= string.Empty;
			activityTaxes					= string.Empty;
			joinCriteria					= string.Empty;
			leaveCriteria					= string.Empty;
			
			profileScores 					= null;
			owner 							= null;
			members 						= null;
		}
		
		public string type {get; set;}		
		
		public string id {get; set;}
		public string country {get; set;}
		public double latitude {get; set;}
		public double longitude {get; set;}
		public string name {get; set;}
		public string shortName {get; set;}
		public string description {get; set;}
		public string resources {get; set;}
		public string joinCredits {get; set;}
		public string joinTaxes {get; set;}
		public string activityCredits {get; set;}
		public string activityTaxes {get; set;}
		public string joinCriteria {get; set;}
		public string leaveCriteria {get; set;}
		public string picUrl {get; set;}
		
		/// <summary>
		/// Protected, so Json.NET's default settings leave the texture out of ToJson output and
		/// never fill it when deserializing.
		/// </summary>
		protected Texture2D pic {get; set;}
		
		public ClanPrivacy privacy {get; set;}
		public int memberMin {get; set;}
		public int memberMax {get; set;}
		public int memberCount {get; set;}
		
		public RG_ClanProfileScores profileScores {get; set;}
		public RG_User owner {get; set;}
		public List<RG_User> members {get; set;}
		/// <summary>
		/// The constructor does not set this, so it starts null.
		/// </summary>
		public RG_ClanJoinRequests requests {get; set;}
		
		public bool IsValid
		{
			// Uses the same three tests as Create(clanId, name, privacy), so every clan that
			// factory returns is valid; a clan deserialized from JSON without a privacy value
			// keeps None and is invalid.
			get{ return !string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(name) && privacy != ClanPrivacy.None;}
		}
		
		/// <summary>
		/// Scalar fields and the picture are left as they are; only the linked objects are
		/// released.
		/// </summary>
		public void Clear()
		{
			if( profileScores != null)
			{
				profileScores = null;
			}
			
			if( owner != null)
			{
				owner = null;
			}
			
			if( members != null)
			{
				// Emptying the list before dropping it also empties it for any other object that
				// holds the same list reference.
				members.Clear();
				members = null;
			}
			
			if( requests != null)
			{
				// RG_ClanJoinRequests.Clear also resets the request count, the pending tally and
				// the paging state.
				requests.Clear();
				requests = null;
			}
		}
		
		~RG_Clan()
		{
			Clear();
		}
		
		/// <summary>
		/// A null clan changes nothing. The id, the three member counts and the five economy
		/// strings are always overwritten, while name, description, picUrl and privacy keep their
		/// old values when the source field is empty.
		/// </summary>
		public void CopyFrom( Playblazer.Groups.PBClan clan)
		{
			if( clan != null) {
				// Concatenating with string.Empty turns the value into a string, and a null
				// becomes "" rather than null.
				id 								= string.Empty + clan.IdToString();
				if( !string.IsNullOrEmpty(clan.name)){
					// Embedded double quotes are removed and surrounding whitespace trimmed, e.g.
					// "\" Wolves \"" becomes "Wolves".
					name 							= string.Empty + clan.name.Replace("\"",string.Empty).Trim();
				}
				
				if( !string.IsNullOrEmpty(clan.description)) {
					description 					= string.Empty + clan.description.Replace("\"", string.Empty).Trim();
				}
				
				if( !string.IsNullOrEmpty(clan.image_url)) {
					picUrl 							= string.Empty +clan.image_url.Replace("\"",string.Empty).Trim();
				}
				
				// These are the server's counts; CopyMembersFrom and AddMember later replace
				// memberCount with the size of the local list.
				memberMin 						= (int)clan.min_member_count;
				memberMax 						= (int)clan.max_member_count;
				memberCount 					= (int)clan.member_count;
				
				if( !string.IsNullOrEmpty(clan.membership)) {
					// The parse ignores case and runs after quote stripping. A string that matches
					// no ClanPrivacy name makes Enum.Parse throw, leaving the fields above already
					// overwritten and everything below untouched.
					privacy 						= (ClanPrivacy)Enum.Parse( typeof(ClanPrivacy), clan.membership.Replace("\"", string.Empty).Trim(), true);
				}
				
				resources 						= string.Empty + clan.resources;
				joinCredits 					= string.Empty + clan.join_credits;
				joinTaxes 						= string.Empty + clan.join_taxes;
				activityCredits 				= string.Empty + clan.activity_credits;
				activityTaxes 					= string.Empty + clan.activity_taxes;
				
				//attribs
				if( clan.attributes != null
					&& clan.attributes.Count > 0)
				{
					if( clan.attributes.ContainsKey( "shortName" ))
					{
						shortName 					= clan.attributes[ "shortName"].ToString();
					}
					
					if( clan.attributes.ContainsKey( "country"))
					{
						country 					= clan.attributes[ "country"].ToString();
					}
					
					if( clan.attributes.ContainsKey( "latitude"))
					{
						latitude					= Convert.ToDouble( clan.attributes[ "latitude"]);
					}
					
					if( clan.attributes.ContainsKey( "longitude"))
					{
						longitude					= Convert.ToDouble( clan.attributes[ "longitude"]);
					}
					
					if( clan.attributes.ContainsKey( "joinCriteria"))
					{
						joinCriteria					= clan.attributes[ "joinCriteria"].ToString();
					}
					
					if( clan.attributes.ContainsKey( "leaveCriteria"))
					{
						leaveCriteria					= clan.attributes[ "leaveCriteria"].ToString();
					}
				}
			
				//owner
				if( clan.owner != null
					&& clan.owner.attribs != null
					&& clan.owner.attribs.Count > 0)
				{
					// The owner is only touched when the source owner has at least one attribute,
					// and an existing RG_User is updated in place rather than recreated.
					if( owner == null)
					{
						owner 						= RG_User.Create( clan.owner);
					}
					else
					{
						owner.CopyFrom( clan.owner);
					}
				}
				
				//profile scores
				if( clan.scores != null
					&& clan.scores.scores != null
					&& clan.scores.scores.Count > 0)
				{
					
					Dictionary<string, double> dic 	= clan.scores.scores;
					if( dic != null && dic.Count > 0)
					{
						Debug.LogError( "############ Clan Scores ##############" );
						foreach( KeyValuePair<string, double> kvp in dic)
						{
							Debug.LogError( kvp);
						}
					}
					
					// Updating in place keeps earlier values for any score key missing from this
					// update, because RG_ClanProfileScores.CopyFrom only writes keys that are
					// present.
					if( profileScores == null)
					{
						profileScores 				= RG_ClanProfileScores.Create( clan);
					}
					else
					{
						profileScores.CopyFrom( clan);
					}
				}
				
				// A URL kept from an earlier copy also triggers a load when this update carried no
				// image_url.
				if( !string.IsNullOrEmpty(  picUrl))
				{
					LoadPicture( false);
				}
			}
		}
		
		/// <summary>
		/// Replaces the whole member list and sets memberCount to its size, e.g. 3 users give
		/// memberCount 3 even if the server reported 10. A null or empty input leaves both members
		/// and memberCount unchanged rather than emptying them.
		/// </summary>
		public void CopyMembersFrom( List<PBUser> users)
		{
			if( users != null
				&& users.Count > 0)
			{
				if( members == null)
				{
					members = new List<RG_User>();
				}
				
				members.Clear();
				
				foreach( PBUser user in users)
				{
					RG_User rgUser 				= RG_User.Create( user);
					members.Add( rgUser);
				}
				
				memberCount = members.Count;
			}
		}
		
		public void AddMember( PBUser user)
		{
			if( user != null)
			{
				if( members == null)
				{
					members = new List<RG_User>();
				}
				
				// A user whose "username" attribute matches an existing member's userName is
				// ignored, so memberCount only grows for new names.
				if( !members.Exists(x=>x.userName == user.attribs["username"]))	
				{
					members.Add( RG_User.Create( user));
					memberCount 				= members.Count;
				}
			}
		}
		
		/// <summary>
		/// Returns null for a null PBClan; otherwise returns a new clan filled by CopyFrom, which
		/// may also start loading its picture.
		/// </summary>
		public static RG_Clan Create( Playblazer.Groups.PBClan c)
		{
			RG_Clan clan 					= null;
			
			if( c != null)
			{
				clan		 				= new RG_Clan();
				clan.CopyFrom( c);
			}
			
			return clan;
		}
		
		/// <summary>
		/// Returns null unless the arguments would pass IsValid; only name, id and privacy are set,
		/// and every other field keeps its constructor default.
		/// </summary>
		public static RG_Clan Create( string clanId, string name, ClanPrivacy privacy)
		{
			RG_Clan clan 					= null;
			
			if( !string.IsNullOrEmpty(  clanId)
				&& !string.IsNullOrEmpty( name)
				&& privacy != ClanPrivacy.None)
			{
				clan		 				= new RG_Clan();
				
				clan.name 						= string.Empty + name;
				clan.id 						= string.Empty + clanId;
				clan.privacy 					= privacy;
			}
			
			return clan;
		}
		
		
		/// <summary>
		/// The resulting PBClan carries only the id, and no other field is transferred.
		/// </summary>
		public static PBClan Create( RG_Clan c)
		{
			PBClan clan 					= null;
			
			if( c != null
				&& !string.IsNullOrEmpty( c.id))
			{
				clan		 				= new PBClan( c.id);
			}
			
			return clan;
		}
		
		/// <summary>
		/// Json.NET runs the parameterless constructor first, so properties missing from the JSON
		/// keep their constructor defaults; malformed JSON makes JsonConvert throw.
		/// </summary>
		public static RG_Clan Create( string json)
		{
			if( !string.IsNullOrEmpty( json))
			{
				return (RG_Clan)JsonConvert.DeserializeObject( json, typeof(RG_Clan));
			}
			
			return null;
		}
		
		
		
		
		//pics
		
		public void LoadPicture( bool bForced = false)
		{
			// The cache key is the clan id. Without force, a texture already in the cache is
			// adopted and no download starts; with force, the held texture is destroyed and the
			// cache entry deleted before downloading again.
			string key 								= id;
			
			if( !bForced)
			{
				Texture2D tex 									= RG_WWWRequest.GetTexture( key);
				if( tex != null)
				{
					// SetPic destroys the old texture first, so it is skipped when the cached
					// texture already is pic, which would otherwise destroy the very texture being
					// kept.
					if( tex != pic)
					{
						SetPic( tex);
					}
					return;
				}
			}
			
			//delete
			if( bForced)
			{
				if( pic != null)
				{
					UnityEngine.Object.Destroy( pic);
					pic 									= null;
				}
				
				RG_WWWRequest.DeleteTexture( key);
			}
			
			if( !string.IsNullOrEmpty( picUrl))
			{
				// Without force, a download starts only when there is no usable texture, meaning
				// none held or one with zero width or height.
				if( pic == null || pic.width == 0 || pic.height == 0 || bForced)
				{
					// OnPicSuccess fills both callback slots; it keeps only arguments whose
					// runtime type is exactly Texture2D, so any other value leaves pic unchanged.
					RG_WWWRequest www							= new RG_WWWRequest( picUrl, key, OnPicSuccess, OnPicSuccess);
					www.Start();
				}
			}
		}
		
		private void OnPicSuccess( object texture)
		{
			if( texture != null
				&& texture.GetType() == typeof( Texture2D))
			{
				// Assigns directly without destroying a previous texture, unlike SetPic.
				pic 									= (Texture2D)texture;
			}
		}
		
		private void OnPicFailure( string error)
		{
			
		}
		
		public void SetPic( Texture2D tex)
		{
			// A null texture is ignored. Callers must not pass the current pic, because it would
			// be destroyed and then stored.
			if( tex != null)
			{
				if( pic != null)
				{
					UnityEngine.Object.Destroy( pic);
					pic 									= null;
				}
				
				pic								= tex;
			}
		}
		
		public Texture2D GetPic()
		{
			return pic;
		}
		
		/// <summary>
		/// Because this goes through JSON, nested values such as owner or members come back as
		/// Json.NET JObject or JArray values, not RG_User instances.
		/// </summary>
		public Dictionary<string, object> ToDictionary()
		{
			string json 				= ToJson();
			if( !string.IsNullOrEmpty( json))
			{
			    return (Dictionary<string, object>)JsonConvert.DeserializeObject(json, typeof(Dictionary<string, object>));
			}
			
			return null;
		}
		
		public string ToJson()
		{
			// Writes public properties only, so pic is left out, while the get-only IsValid is
			// written as well.
			return JsonConvert.SerializeObject(this);
		}
	}
	
	/// <summary>
	/// Flat snapshot of a clan's identity, location and numeric scores, copied from
	/// PBClan.scores.scores; RG_Clan.CopyFrom creates it and it is serialized along with its
	/// parent.
	/// </summary>
	[System.Serializable]
	public class RG_ClanProfileScores
	{
		public RG_ClanProfileScores()
		{
			type 				= typeof( RG_ClanProfileScores).ToString();
			
			id 					= string.Empty;
			name 				= string.Empty;
			shortName 			= string.Empty;
			country 			= string.Empty;
			
			rank 				= 0;
			level 				= 0;
			wins 				= 0;
			losses 				= 0;
			played 				= 0;
			aWins 				= 0;
			aLosses				= 0;
			pWins 				= 0;
			pLosses 			= 0;
			
			latitude			= 0;
			longitude			= 0;
			xp					= 0;
			hp					= 0;
			rp					= 0;
			
			x1					= 0;
			x2					= 0;
			x3					= 0;
			x4					= 0;
			x5					= 0;
			x6					= 0;
			x7					= 0;
			x8					= 0;
			x9					= 0;
			x10					= 0;
		}

		public string type {get; set;}

		public string id {get; set;}
		public string name {get; set;}
		public string shortName {get; set;}
		
		public int rank {get; set;}
		public int level {get; set;}
		public int wins {get; set;}
		public int losses {get; set;}
		public int played {get; set;}
		public int aWins {get; set;}
		public int aLosses {get; set;}
		public int pWins {get; set;}
		public int pLosses {get; set;}
		
		public string country {get; set;}
		public double latitude {get; set;}
		public double longitude {get; set;}
		public double xp {get; set;}
		public double hp {get; set;}
		public double rp {get; set;}
		
		public double x1 {get; set;}
		public double x2 {get; set;}
		public double x3 {get; set;}
		public double x4 {get; set;}
		public double x5 {get; set;}
		public double x6 {get; set;}
		public double x7 {get; set;}
		public double x8 {get; set;}
		public double x9 {get; set;}
		public double x10 {get; set;}
		
		~RG_ClanProfileScores()
		{
		}
		
		/// <summary>
		/// Requires a non-null scores object. The id and name are always overwritten, while each
		/// score field changes only when its exact, case-sensitive key is present.
		/// </summary>
		public void CopyFrom( Playblazer.Groups.PBClan clan)
		{
			if( clan != null
				&& clan.scores != null)
			{
				id 									= string.Empty + clan.IdToString();
				// The name is taken as it is, without the quote stripping and trimming that
				// RG_Clan.CopyFrom applies.
				name								= clan.name;
				
				if( clan.attributes != null)
				{
					if( clan.attributes.ContainsKey( "shortName"))
					{
						shortName						= clan.attributes[ "shortName"].ToString();
					}
					
					if( clan.attributes.ContainsKey( "country"))
					{
						country							= clan.attributes[ "country"].ToString();
					}
					
					if( clan.attributes.ContainsKey( "latitude"))
					{
						latitude						= Convert.ToDouble( clan.attributes[ "latitude"]);
					}
					
					if( clan.attributes.ContainsKey( "longitude"))
					{
						longitude						= Convert.ToDouble( clan.attributes[ "longitude"]);
					}
				}
				
				Dictionary<string, double> scores 		= clan.scores.scores;
				if( scores != null
					&& scores.Count > 0)
				{
					// Keys not listed below are ignored. Integer stats are truncated by the int
					// cast, e.g. a level of 4.9 becomes 4.
					foreach( KeyValuePair<string, double> kvp in scores)
					{
						if( kvp.Key == "level")
						{
							level							= (int)kvp.Value;
						}
						
						if( kvp.Key == "rank")
						{
							rank							= (int)kvp.Value;
						}
						
						if( kvp.Key == "wins")
						{
							wins							= (int)kvp.Value;
						}
						
						if( kvp.Key == "losses")
						{
							losses							= (int)kvp.Value;
						}
						
						if( kvp.Key == "played")
						{
							played							= (int)kvp.Value;
						}
						
						if( kvp.Key == "xp")
						{
							xp								= kvp.Value;
						}
						if( kvp.Key == "hp")
						{
							hp								= kvp.Value;
						}
						if( kvp.Key == "rp")
						{
							rp								= kvp.Value;
						}
						
						
						if( kvp.Key == "active_wins")
						{
							aWins							= (int)kvp.Value;
						}
						
						if( kvp.Key == "active_losses")
						{
							aLosses							= (int)kvp.Value;
						}
						
						if( kvp.Key == "passive_wins")
						{
							pWins							= (int)kvp.Value;
						}
						
						if( kvp.Key == "passive_losses")
						{
							pLosses							= (int)kvp.Value;
						}

						// Score entries are applied after the attributes above, so these win when
						// latitude or longitude appears in both places.
						if( kvp.Key == "latitude")
						{
							latitude						= kvp.Value;
						}
						
						if( kvp.Key == "longitude")
						{
							longitude						= kvp.Value;
						}
						
						if( kvp.Key == "x1")
						{
							x1								= kvp.Value;
						}
						
						if( kvp.Key == "x2")
						{
							x2								= kvp.Value;
						}
						
						if( kvp.Key == "x3")
						{
							x3								= kvp.Value;
						}
						
						if( kvp.Key == "x4")
						{
							x4								= kvp.Value;
						}
						
						if( kvp.Key == "x5")
						{
							x5								= kvp.Value;
						}
						
						if( kvp.Key == "x6")
						{
							x6								= kvp.Value;
						}
						
						if( kvp.Key == "x7")
						{
							x7								= kvp.Value;
						}
						
						if( kvp.Key == "x8")
						{
							x8								= kvp.Value;
						}
						
						if( kvp.Key == "x9")
						{
							x9								= kvp.Value;
						}
						
						if( kvp.Key == "x10")
						{
							x10								= kvp.Value;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Returns null unless the inner score dictionary exists; an empty dictionary still gives
		/// an object whose id and name are filled and whose scores are zero.
		/// </summary>
		public static RG_ClanProfileScores Create( Playblazer.Groups.PBClan clan)
		{
			RG_ClanProfileScores scores = null;
			
			if( clan != null
				&& clan.scores != null
				&& clan.scores.scores != null)
			{
				scores		 			= new RG_ClanProfileScores();
				scores.CopyFrom( clan);
			}
			
			return scores;
		}
		
		public static RG_ClanProfileScores Create( string json)
		{
			if( !string.IsNullOrEmpty( json))
			{
				return (RG_ClanProfileScores)JsonConvert.DeserializeObject( json, typeof(RG_ClanProfileScores));
			}
			
			return null;
		}
		
		public Dictionary<string, object> ToDictionary()
		{
			string json 				= ToJson();
			if( !string.IsNullOrEmpty( json))
			{
				return (Dictionary<string, object>)JsonConvert.DeserializeObject(json, typeof(Dictionary<string, object>));
			}
			
			return null;
		}
		
		public string ToJson()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
	
	/// <summary>
	/// Holds one clan's join requests, with no two sharing an id, plus a tally of unreplied ones
	/// and the paging state for repeated fetches.
	/// </summary>
	[System.Serializable]
	public class RG_ClanJoinRequests
	{
		public RG_ClanJoinRequests()
		{
			type 				= typeof( RG_ClanJoinRequests).ToString();
			
			userName				= string.Empty;
			count				= 0;
			pendingReplies		= 0;
			requestList 		= new List<RG_ClanJoinRequest>();
			
			startIndex			= 0;
			bAutoPooling		= false;
		}

		public string type {get; set;}

		public string userName {get; set;}
		public int count {get; set;}
		
		/// <summary>
		/// Mirrors the request ids in requestList for duplicate checks. As a private field it is
		/// not serialized and is null after loading from JSON, so AddRequest rebuilds it.
		/// </summary>
		private List<string> Ids;
		
		protected int pendingReplies;
		public int PendingReplies
		{
			get{return pendingReplies;}
			// Clamps to zero, e.g. setting -2 stores 0; the value loaded from JSON also passes
			// through this setter.
			set{pendingReplies = value; if( pendingReplies < 0) pendingReplies = 0;}
		}
		
		public List<RG_ClanJoinRequest> requestList {get; set;}
		
		/// <summary>
		/// Private fields, so they are not serialized and return to their defaults after loading
		/// from JSON.
		/// </summary>
		int startIndex;
		bool bAutoPooling;
		public bool IsAutoPooling
		{
			get{return bAutoPooling;}
		}
		
		/// <summary>
		/// Page size for each fetch; a zero or negative value set through PoolLimit becomes 20.
		/// </summary>
		int poolLimit			= 20;
		public int PoolLimit
		{
			get{return poolLimit;}
			set{poolLimit = value; if( poolLimit <= 0) poolLimit = 20;}
		}
		
		/// <summary>
		/// Prefers the id; otherwise joins the names with an underscore, e.g. (null, "A", null)
		/// gives "A_". If all three are empty it returns null.
		/// </summary>
		private string GetKey( string id, string first_name, string last_name)
		{
			string key 						= null;
			
			if( !string.IsNullOrEmpty( id))
			{
				key 						= id;
			}
			else if( !string.IsNullOrEmpty( first_name) || !string.IsNullOrEmpty( last_name))
			{
				key 						= first_name + "_" + last_name;
			}
			
			return key;
		}
		
		/// <summary>
		/// Linear search by request id. It returns null when the id is empty, the request has no
		/// user or the list is empty; r itself must not be null.
		/// </summary>
		public RG_ClanJoinRequest GetClanJoinRequest( Playblazer.Groups.PBClanMembershipRequest r)
		{
			if( !string.IsNullOrEmpty( r.IdToString)
				&& r.user != null
				&& requestList != null
				&& requestList.Count > 0)
			{
				foreach( RG_ClanJoinRequest req in requestList)
				{
					if( req.id == r.IdToString)
					{
						return req;
					}
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Returns the request's index in requestList, or -1 when r has no id or user or when
		/// RG_ClanJoinRequest.Create gives null. For example, with two stored requests a new id is
		/// appended and returns 2, while a repeat of the first id updates it in place and returns
		/// 0.
		/// </summary>
		public int AddRequest( Playblazer.Groups.PBClanMembershipRequest r)
		{
			if( !string.IsNullOrEmpty( r.IdToString)
				&& r.user != null)
			{
				if( Ids == null)
				{
					Ids 					= new List<string>();
					
					// Rebuild the known keys from the stored requests, for example after loading from JSON.
					if( requestList != null)
					{
						foreach( RG_ClanJoinRequest stored in requestList)
						{
							if( stored != null && !string.IsNullOrEmpty( stored.id))
							{
								Ids.Add( stored.id);
							}
						}
					}
				}
				
				if( requestList == null)
				{
					requestList 			= new List<RG_ClanJoinRequest>();
				}
				
				// With only an id, GetKey returns it unchanged, since the id was checked non-empty
				// above.
				string id 					= GetKey( r.IdToString, null, null);
				
				RG_ClanJoinRequest req		= null;
				if( !Ids.Contains( id))
				{
					req 					= RG_ClanJoinRequest.Create( r);
					if( req != null)
					{
						requestList.Add( req);
						count 				= requestList.Count;
						Ids.Add( id);
						
						//pic
						req.LoadPicture( false);
						RG_ExternDeclarations.NativeLog( req.ToJson(), RG_ExternDeclarations.LogType.Error);
						
						// Only unreplied requests add to the pending tally.
						if( !req.bReplied)
						{
							pendingReplies++;
						}
						
						return count - 1;
					}
				}
				else
				{
					// An id present in Ids but absent from requestList falls through this loop and
					// returns -1.
					for( int i = 0; i < requestList.Count; i++)
					{
						req 					= requestList[ i];
						if( req.id == r.IdToString)
						{
							// The flag is captured before CopyFrom so the tally changes only on a
							// transition: unreplied to replied subtracts one, replied to unreplied
							// adds one.
							bool bWasReplied	= req.bReplied;
							
							req.CopyFrom( r);
							
							if( bWasReplied != req.bReplied)
							{
								if( req.bReplied)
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
		
		/// <summary>
		/// Stops paging and resets every count and index, but keeps userName and poolLimit.
		/// </summary>
		public void Clear()
		{
			if( requestList != null)
			{
				requestList.Clear();
				requestList = null;
			}
			
			if( Ids != null)
			{
				Ids.Clear();
				Ids = null;
			}
			
			count 						= 0;
			pendingReplies				= 0;
			
			startIndex 					= 0;
			bAutoPooling				= false;
		}
		
		/// <summary>
		/// Does nothing when gifting is disabled or paging is already running. Otherwise it fetches
		/// a page at the current startIndex, packing page size and user name as "limit|||userName",
		/// e.g. "20|||" plus the name.
		/// </summary>
		public void StartPoolingRequests()
		{
			if( RG_ServerLayer.IsGiftingEnabled)
			{
				if( bAutoPooling)
				{
					return;
				}
				
				bAutoPooling			= true;
				
				//add extra data
				string extraData 		= string.Format( "{0}|||{1}", poolLimit, userName);
				RG_AsyncMultiplayer.Instance.GetPendingGiftRequests( startIndex, poolLimit, extraData);
			}
		}
		
		/// <summary>
		/// Resetting the index makes the next StartPoolingRequests begin at 0.
		/// </summary>
		public void StopPoolingRequests()
		{
			bAutoPooling 				= false;
			startIndex					= 0;
		}
		
		/// <summary>
		/// Does nothing unless paging was started and not stopped. The index advances before each
		/// fetch, so with poolLimit 20 successive calls request from 20, 40, then 60.
		/// </summary>
		public void PoolNextRequests()
		{
			if( !bAutoPooling)
				return;
			
			
			startIndex 					= startIndex + poolLimit;
			
			//add extra data
			string extraData 		= string.Format( "{0}|||{1}", poolLimit, userName);
			RG_AsyncMultiplayer.Instance.GetPendingGiftRequests( startIndex, poolLimit, extraData);
		}

		/// <summary>
		/// Passes the elapsed time on to each stored request, in list order.
		/// </summary>
		public void Update( double delta)
		{
			if( requestList != null
				&& requestList.Count > 0)
			{
				foreach( RG_ClanJoinRequest r in requestList)
				{
					r.Update( delta);
				}
			}
		}

		~RG_ClanJoinRequests()
		{
			Clear();
		}

		public static RG_ClanJoinRequests Create( string json)
		{
			if( !string.IsNullOrEmpty( json))
			{
				return (RG_ClanJoinRequests)JsonConvert.DeserializeObject( json, typeof(RG_ClanJoinRequests));
			}
			
			return null;
		}
		
		public Dictionary<string, object> ToDictionary()
		{
			string json 				= ToJson();
			if( !string.IsNullOrEmpty( json))
			{
				return (Dictionary<string, object>)JsonConvert.DeserializeObject(json, typeof(Dictionary<string, object>));
			}
			
			return null;
		}
		
		public string ToJson()
		{
			// Resynced before writing, so the serialized count matches the length of requestList
			// whenever the list exists.
			if( requestList != null)
			{
				count = requestList.Count;
			}
			
			return JsonConvert.SerializeObject(this);
		}
	}
}
