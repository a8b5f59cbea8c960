/*
 * Holds one two-player asynchronous match as a "from" side and a "to" side, and maps those sides
 * onto the local player (userName) and the opponent. The data comes either from a live session's
 * round scores or from a history record. Side-specific getters pick the to or from value by
 * comparing from_user or to_user with userName. PopulateSessionUserInfo copies the picked values
 * into the two RG_SessionUserInfo objects exposed as UserInfo and OppnInfo, and both CopyFrom
 * overloads end by calling it. Later assignments to session fields are not copied into those
 * objects until it runs again, apart from pictures pushed by SetUserPic and SetOppnPic. Opponent
 * pictures load lazily through RG_WWWRequest, and the session round-trips to JSON through
 * Newtonsoft.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RG_Async{
	public class RG_Session{
		/// <summary>
		/// Name parts and email for each side, read from the user attributes during CopyFrom; they
		/// feed GetName and the info objects, and being protected they are not written by ToJson
		/// under Newtonsoft's default settings.
		/// </summary>
		protected string from_firstName = string.Empty;
		protected string from_lastName = string.Empty;
		protected string from_email = string.Empty;
		protected string to_firstName = string.Empty;
		protected string to_lastName = string.Empty;
		protected string to_email = string.Empty;
		/// <summary>
		/// Most strings start empty rather than null, but fromCustomData and toCustomData start
		/// null, as do all object references.
		/// </summary>
		public RG_Session(){type = typeof(RG_Session).ToString(); id = string.Empty; userName = string.Empty; updatedOn = 0; leagueName = string.Empty; leagueId = string.Empty; group = string.Empty;
			fromPicUrl = string.Empty; fromPic=null; toPicUrl = string.Empty; toPic=null; result = RG_AsyncMultiplayer.RG_Result_Type.None; winner = string.Empty; winnerName = string.Empty;
			customData = string.Empty; from_state = RG_AsyncMultiplayer.RG_Session_State.None; to_state = RG_AsyncMultiplayer.RG_Session_State.None; from_user = string.Empty; to_user = string.Empty;
			from_name=string.Empty; to_name=string.Empty; revengeSessionId=string.Empty; creator = string.Empty; creator_name = string.Empty;
			from_firstName = string.Empty;from_lastName = string.Empty;from_email = string.Empty;
			to_firstName = string.Empty;to_lastName = string.Empty ;to_email = string.Empty;
			from_score = 0f; to_score = 0f; fromProfileScores = null; toProfileScores=null; fromGameData = null; toGameData = null; fromCustomData=null; toCustomData=null;
			userInfo = null; oppnInfo = null;
		}
		/// <summary>
		/// Set by the constructor to the class's full name, so every serialized session carries the
		/// marker that Create(string) looks for before deserializing.
		/// </summary>
		public string type {get;set;}
		public string id {get;set;}
		public string userName {get;set;}
		/// <summary>
		/// Taken from the session's start timestamp and truncated to long by the casts in CopyFrom.
		/// </summary>
		public long updatedOn {get;set;}
		public string leagueName {get;set;}
		public string leagueId {get;set;}
		public string group {get;set;}
		/// <summary>
		/// Result from the local player's point of view, parsed case-insensitively from the
		/// server's result text.
		/// </summary>
		public RG_AsyncMultiplayer.RG_Result_Type result {get;set;}
		/// <summary>
		/// Username of the winning side; empty means no winner was recorded, which OppnResult and
		/// UserResult both read as a tie.
		/// </summary>
		public string winner {get;set;}
		public string winnerName {get;set;}
		public string customData {get;set;}
		/// <summary>
		/// Per-side states, set only through populate's from_state and to_state keys; the state
		/// property picks one of them for the local player.
		/// </summary>
		public RG_AsyncMultiplayer.RG_Session_State from_state {get;set;}
		public RG_AsyncMultiplayer.RG_Session_State to_state {get;set;}
		/// <summary>
		/// The from side is the initiator or creator of the match; the to side is the other player.
		/// </summary>
		public string from_user {get;set;}
		public string to_user	 {get;set;}
		public string from_name {get;set;}
		public string to_name {get;set;}
		public double from_score {get;set;}
		public double to_score {get;set;}
		public string fromPicUrl {get;set;}
		/// <summary>
		/// Pictures are protected, so JSON serialization leaves them out and a deserialized session
		/// has none until one is set or loaded.
		/// </summary>
		protected Texture2D fromPic {get;set;}
		public string toPicUrl {get;set;}
		protected Texture2D toPic {get;set;}
		public RG_ProfileScores fromProfileScores {get;set;}
		public RG_ProfileScores toProfileScores {get;set;}
		public RG_GameData fromGameData {get;set;}
		public RG_GameData toGameData {get;set;}
		public string fromCustomData {get;set;}
		public string toCustomData {get;set;}
		public string revengeSessionId {get;set;}
		public string creator {get;set;}
		public string creator_name {get;set;}
		protected RG_SessionUserInfo userInfo {get;set;}
		protected RG_SessionUserInfo oppnInfo {get;set;}
		/// <summary>
		/// Read-only access to the info objects built by PopulateSessionUserInfo; they are null
		/// until that method runs and again after Clear.
		/// </summary>
		public RG_SessionUserInfo UserInfo {get{ return userInfo;}}
		public RG_SessionUserInfo OppnInfo {get{ return oppnInfo;}}
		protected string OppnPicUrl
		{
			get {
				// When the local player is the from side the opponent is the to side, otherwise
				// the from side; the Oppn accessors below use the same test.
				return ((this.from_user == this.userName)?this.toPicUrl:this.fromPicUrl);
			}
			set{
				// Null or empty values are ignored, so an existing URL is never blanked through
				// this setter.
				if(!string.IsNullOrEmpty(value)){
					if(this.from_user == this.userName){
						this.toPicUrl = value;
					} else {
						this.fromPicUrl = value;
					}
				}
			}
		}

		protected Texture2D OppnPic
		{
			get {
				return ((this.from_user == this.userName)?this.toPic:this.fromPic);
			}
			set{
				// A null value is ignored, so a failed or empty load cannot wipe a picture already
				// stored.
				if(value!=null){
					if(this.from_user == this.userName){
						this.toPic = value;
					} else {
						this.fromPic = value;
					}
				}
			}
		}

		/// <summary>
		/// A null texture leaves the stored picture alone, but oppnInfo still receives whatever
		/// picture is stored, so calling this with null only re-syncs the info object.
		/// </summary>
		public void SetOppnPic(Texture2D tex)
		{
			if(tex!=null)
				this.OppnPic = tex;
			if(oppnInfo!=null)
				oppnInfo.SetPic(this.OppnPic);
		}
		public Texture2D GetOppnPic(){
			return this.OppnPic;
		}		
		protected string OppnName { get {
				return ((this.from_user == this.userName)?this.to_user:this.from_user);
			}
		}
		protected string OppnDisplayName {
			get {
				return ((this.from_user == this.userName)?this.to_name:this.from_name);
			}
		}
		protected string OppnCustomData {
			get {
				return ((this.from_user == this.userName)?this.toCustomData:this.fromCustomData);
			}
		}
		protected RG_GameData OppnGameData {
			get {
				return ((this.from_user == this.userName)?this.toGameData:this.fromGameData);
			}
		}
		protected RG_ProfileScores OppnProfileScores {
			get {
				return ((this.from_user == this.userName)?this.toProfileScores:this.fromProfileScores);
			}
		}
		protected double OppnScore {
			get {
				return ((this.from_user == this.userName)?this.to_score:this.from_score);
			}
		}
		protected RG_AsyncMultiplayer.RG_Result_Type OppnResult {
			get {
				// Derived from winner, not from result: empty winner gives Tie, a winner equal to
				// OppnName gives Win, anything else Loss. With from_user a, to_user b, userName a
				// and winner b, this yields Win and UserResult yields Loss.
				return ((string.IsNullOrEmpty(this.winner))?
					RG_AsyncMultiplayer.RG_Result_Type.Tie:
					(this.winner == this.OppnName)?RG_AsyncMultiplayer.RG_Result_Type.Win:RG_AsyncMultiplayer.RG_Result_Type.Loss);
			}
		}
		protected string OppnFirstName {
			get {
				return ((this.from_user == this.userName)?this.to_firstName:this.from_firstName);
			}
		}
		protected string OppnLastName {
			get {
				return ((this.from_user == this.userName)?this.to_lastName:this.from_lastName);
			}
		}
		protected string OppnEamil {
			get {
				return ((this.from_user == this.userName)?this.to_email:this.from_email);
			}
		}
		//User
		protected string UserPicUrl
		{
			get {
				// The user side is chosen by testing to_user rather than from_user, so if userName
				// matches neither player, both the user and the opponent accessors resolve to the
				// from side.
				return ((this.to_user == this.userName)?this.toPicUrl:this.fromPicUrl);
			}
			set{
				if(!string.IsNullOrEmpty(value)){
					if(this.to_user == this.userName){
						this.toPicUrl = value;
					} else {
						this.fromPicUrl = value;
					}
				}
			}
		}

		protected Texture2D UserPic
		{
			get {
				return ((this.to_user == this.userName)?this.toPic:this.fromPic);
			}
			set{
				if(value!=null){
					if(this.to_user == this.userName){
						this.toPic = value;
					} else {
						this.fromPic = value;
					}
				}
			}
		}

		/// <summary>
		/// Same rules as SetOppnPic, applied to the local player's side and userInfo.
		/// </summary>
		public void SetUserPic(Texture2D tex)
		{
			if(tex!=null)
				this.UserPic = tex;
			if(userInfo!=null)
				userInfo.SetPic(this.UserPic);
		}
		public Texture2D GetUserPic(){
			return this.UserPic;
		}
		protected string UserName { get {
				// Returns the chosen side's username, which equals userName only when userName
				// matches one of the two players.
				return ((this.to_user == this.userName)?this.to_user:this.from_user);
			}
		}
		protected string UserDisplayName {
			get {
				return ((this.to_user == this.userName)?this.to_name:this.from_name);
			}
		}
		protected string UserCustomData {
			get {
				return ((this.to_user == this.userName)?this.toCustomData:this.fromCustomData);
			}
		}
		protected RG_GameData UserGameData {
			get {
				return ((this.to_user == this.userName)?this.toGameData:this.fromGameData);
			}
		}
		protected RG_ProfileScores UserProfileScores {
			get {
				return ((this.to_user == this.userName)?this.toProfileScores:this.fromProfileScores);
			}
		}
		protected double UserScore {
			get {
				return ((this.to_user == this.userName)?this.to_score:this.from_score);
			}
		}
		protected RG_AsyncMultiplayer.RG_Result_Type UserResult {
			get {
				return ((string.IsNullOrEmpty(this.winner))?
					RG_AsyncMultiplayer.RG_Result_Type.Tie:
					(this.winner == this.UserName)?RG_AsyncMultiplayer.RG_Result_Type.Win:RG_AsyncMultiplayer.RG_Result_Type.Loss);
			}
		}
		protected string UserFirstName {
			get {
				return ((this.to_user == this.userName)?this.to_firstName:this.from_firstName);
			}
		}
		protected string UserLastName {
			get {
				return ((this.to_user == this.userName)?this.to_lastName:this.from_lastName);
			}
		}
		protected string UserEamil {
			get {
				return ((this.to_user == this.userName)?this.to_email:this.from_email);
			}
		}

		//A shortcut to get the state of the userName
		public RG_AsyncMultiplayer.RG_Session_State state{
			// Uses the from_user test, so it agrees with the Oppn accessors about which side is
			// local.
			get{ return (this.from_user == this.userName)?this.from_state:this.to_state; }
		}

		public bool CanTakeRevenge{
			get{ return (this.state == RG_AsyncMultiplayer.RG_Session_State.CanTakeRevenge)? true : false; }
		}

		public bool IsRevengeTaken{
			// Needs both a non-empty revenge session id and either side in RevengeTaken; either
			// condition alone gives false.
			get{ return (!string.IsNullOrEmpty(this.revengeSessionId) && (this.from_state == RG_AsyncMultiplayer.RG_Session_State.RevengeTaken || this.to_state == RG_AsyncMultiplayer.RG_Session_State.RevengeTaken))? true : false;}
		}

		/// <summary>
		/// Checks RG_WWWRequest.GetTexture for a texture stored under the opponent's username
		/// first. A download starts only when that returns null, a URL is known, and the stored
		/// picture is missing or has zero width or height. The request is keyed by the same
		/// username and its result arrives through OnPicSuccess.
		/// </summary>
		public void LoadOppnPicture(){
			string url = this.OppnPicUrl;
			Texture2D pic = this.OppnPic;
			string name = this.OppnName;
			Texture2D texture = RG_WWWRequest.GetTexture(name);
			if(texture!=null){
				this.SetOppnPic(texture);
			} else {
				RG_ExternDeclarations.NativeLog(RG_AsyncMultiplayer.log_prefix + "LoadOppnPicture "+url, RG_ExternDeclarations.LogType.Normal);
 				if(!string.IsNullOrEmpty(url)){
					if(pic == null || pic.width==0 || pic.height==0){
						RG_WWWRequest request = new RG_WWWRequest(url, name, OnPicSuccess, OnPicSuccess);
						request.Start();
					}
				}
			}
		}

		void OnPicSuccess(object texture){
			RG_ExternDeclarations.NativeLog(RG_AsyncMultiplayer.log_prefix + "OnPicSuccess "+texture, RG_ExternDeclarations.LogType.Normal);
			// The texture is applied only when its runtime type is exactly Texture2D; any other
			// value, including null, is logged and dropped.
			if(texture!=null && texture.GetType()==typeof(UnityEngine.Texture2D)){
				this.SetOppnPic((Texture2D)texture);
			}
		}
		void OnPicFailure(string error){
			RG_ExternDeclarations.NativeLog(RG_AsyncMultiplayer.log_prefix + "OnPicFailure "+error, RG_ExternDeclarations.LogType.Normal);
		}


		/// <summary>
		/// Sets the side's picture directly without touching either info object; null is ignored.
		/// </summary>
		public void SetFromPic(Texture2D tex)
		{
			if(tex!=null)
				this.fromPic = tex;
		}
		public Texture2D GetFromPic(){
			return this.fromPic;
		}

		/// <summary>
		/// Same as SetFromPic for the to side; the info objects are not updated.
		/// </summary>
		public void SetToPic(Texture2D tex)
		{
			if(tex!=null)
				this.toPic = tex;
		}
		public Texture2D GetToPic(){
			return this.toPic;
		}


		/// <summary>
		/// Drops names, per-side data and pictures, then clears and releases both info objects. The
		/// id, scores, states, winner, URLs and league fields are kept, so the session still
		/// serializes but has no info objects until PopulateSessionUserInfo runs again.
		/// </summary>
		public void Clear(){
			if(this.from_user!=null)
				this.from_user = null;
			if(this.to_user!=null)
				this.to_user = null;
			if(this.from_name!=null)
				this.from_name = null;
			if(this.to_name!=null)
				this.to_name = null;
			if(this.from_firstName!=null)
				this.from_firstName = null;
			if(this.from_lastName!=null)
				this.from_lastName = null;
			if(this.from_email!=null)
				this.from_email = null;
			if(this.to_firstName!=null)
				this.to_firstName = null;
			if(this.to_lastName!=null)
				this.to_lastName = null;
			if(this.to_email!=null)
				this.to_email = null;
			if(this.fromProfileScores!=null)
				this.fromProfileScores = null;
			if(this.toProfileScores!=null)
				this.toProfileScores = null;
			if(this.fromGameData!=null)
				this.fromGameData = null;
			if(this.toGameData!=null)
				this.toGameData = null;
			if(this.customData!=null)
				this.customData = null;
			if(this.fromCustomData!=null)
				this.fromCustomData = null;
			if(this.toCustomData!=null)
				this.toCustomData = null;
			if(this.fromPic!=null)
				this.fromPic = null;
			if(this.toPic!=null)
				this.toPic = null;
			if(this.userInfo!=null)
				this.userInfo.Clear();
			if(this.oppnInfo!=null)
				this.oppnInfo.Clear();
			this.userInfo = null;
			this.oppnInfo = null;
		}
		~RG_Session(){
			// The info objects may still be held elsewhere, so they are dropped without being
			// cleared.
			this.userInfo = null;
			this.oppnInfo = null;
			// By this point the info objects are already released, so Clear only nulls the
			// remaining per-side fields.
			this.Clear();
		}

		/// <summary>
		/// Fills the session from a live session. The current initiator becomes the from side and
		/// the creator, and up to two round-score entries supply scores, extras, pictures and the
		/// to side's identity. Only the local player's entry sets result, and a Win entry on either
		/// side sets winner.
		/// </summary>
		public void CopyFrom(Playblazer.PBSession sess){
			if(sess!=null){
				this.id = sess.sess_id;
				this.updatedOn = (long)sess.start_time_timestamp;
				if(sess.attribs.ContainsKey("gameType")){
					this.leagueName = sess.attribs["gameType"].ToString();
				}
				// When both gameType and leagueName attributes exist, leagueName is kept because
				// it is assigned second.
				if(sess.attribs.ContainsKey("leagueName")){
					this.leagueName = sess.attribs["leagueName"].ToString();
				}
				if(!string.IsNullOrEmpty(sess.league_id)){
					this.leagueId = string.Empty + sess.league_id;
				}
		
				//Copy from initiator
				this.from_user = sess.current_initiator.attribs["username"].ToString();
				this.from_name = this.from_user;
				this.creator = sess.current_initiator.attribs["username"].ToString();
				this.creator_name = this.creator;
				this.from_firstName = (sess.current_initiator.attribs.ContainsKey("first_name"))?sess.current_initiator.attribs["first_name"]:string.Empty;
				this.from_lastName = (sess.current_initiator.attribs.ContainsKey("last_name"))?sess.current_initiator.attribs["last_name"]:string.Empty;
				this.from_email = (sess.current_initiator.attribs.ContainsKey("email"))?sess.current_initiator.attribs["email"]:string.Empty;
				// from_name first holds the raw username and is then replaced by the name GetName
				// builds from the name parts and email.
				this.from_name = RG_AsyncMultiplayer.GetName(this.from_user, this.from_firstName, this.from_lastName, this.from_email);
				this.creator_name = this.from_name;
				//others
				this.userName = string.Empty + RG_AsyncMultiplayer.UserName;
				// An entry whose username equals from_user fills the from side, and any other
				// entry fills the to side. For example, with initiator a and local player b, a's
				// entry sets from_score and b's entry sets to_user b, to_score and result.
				if(sess.round_scores!=null && sess.round_scores.Count>0 && sess.round_scores.Count <=2){
					foreach(Playblazer.PBUser user in sess.round_scores.Keys){
						Playblazer.RoundScore score = sess.round_scores[user];
						// userName is taken from the local player before the scores are
						// scanned and set again when the local player's entry is found.
						if(score.user.attribs["username"] == RG_AsyncMultiplayer.UserName){
							this.userName = string.Empty + score.user.attribs["username"];
						}
						if(score.user.attribs["username"] == this.from_user){
							//fromUser
							if(score.user.attribs["username"] == this.userName){
								// Enum.Parse with ignoreCase throws if the result text names no
								// RG_Result_Type member.
								this.result = (RG_AsyncMultiplayer.RG_Result_Type)System.Enum.Parse(typeof(RG_AsyncMultiplayer.RG_Result_Type), score.result.ToString(), true);
							}
							// The result text is compared case-insensitively to Win; a winning
							// entry sets winner and a display name built from its own attributes.
							if(score.result.ToString().ToLower() == RG_AsyncMultiplayer.RG_Result_Type.Win.ToString().ToLower()){
								this.winner = score.user.attribs["username"];
								string fName = (score.user.attribs.ContainsKey("first_name"))?score.user.attribs["first_name"]:string.Empty;
								string lName = (score.user.attribs.ContainsKey("last_name"))?score.user.attribs["last_name"]:string.Empty;
								string email = (score.user.attribs.ContainsKey("email"))?score.user.attribs["email"]:string.Empty;
								this.winnerName = RG_AsyncMultiplayer.GetName(this.winner, fName, lName, email);
							}
							this.from_score = score.score;
							// Only the from side's extra data is applied; because populate routes
							// user_ keys to the from side and oppn_ keys to the to side, these
							// extras can fill both sides.
							if(score.extra!=null && score.extra.Count>0){
								this.populateFrom(score.extra);
							}
							// The picture_url attribute is a fallback; the user's own picture_url
							// property replaces it when non-empty.
							if(score.user.attribs.ContainsKey("picture_url"))
							{
								this.fromPicUrl = string.Empty + score.user.attribs["picture_url"];
							}
							if(!string.IsNullOrEmpty(score.user.picture_url))
							{
								this.fromPicUrl = score.user.picture_url;
							}	
							if(score.user.picture != null)
							{
								this.fromPic = score.user.picture;
							}	
						} else {
							//toUser
							if(score.user.attribs["username"] == this.userName){
								this.result = (RG_AsyncMultiplayer.RG_Result_Type)System.Enum.Parse(typeof(RG_AsyncMultiplayer.RG_Result_Type), score.result.ToString(), true);
							}

							if(score.user.attribs.ContainsKey("picture_url"))
							{
								this.toPicUrl = string.Empty + score.user.attribs["picture_url"];
							}
							if(!string.IsNullOrEmpty(score.user.picture_url))
							{
								this.toPicUrl = score.user.picture_url;
							}
							if(score.user.picture != null)
							{
								this.toPic = score.user.picture;
							}								
							if(score.result.ToString().ToLower() == RG_AsyncMultiplayer.RG_Result_Type.Win.ToString().ToLower()){
								this.winner = score.user.attribs["username"];
								string fName = (score.user.attribs.ContainsKey("first_name"))?score.user.attribs["first_name"]:string.Empty;
								string lName = (score.user.attribs.ContainsKey("last_name"))?score.user.attribs["last_name"]:string.Empty;
								string email = (score.user.attribs.ContainsKey("email"))?score.user.attribs["email"]:string.Empty;
								this.winnerName = RG_AsyncMultiplayer.GetName(this.winner, fName, lName, email);
							}
							// The to side's username is assigned only after the winner check,
							// which reads it from the entry itself rather than from to_user.
							this.to_user = string.Empty + score.user.attribs["username"]; 
							this.to_name = this.to_user;
							this.to_score = score.score;
							this.to_firstName = (score.user.attribs.ContainsKey("first_name"))?score.user.attribs["first_name"]:string.Empty;
							this.to_lastName = (score.user.attribs.ContainsKey("last_name"))?score.user.attribs["last_name"]:string.Empty;
							this.to_email = (score.user.attribs.ContainsKey("email"))?score.user.attribs["email"]:string.Empty;
							this.to_name = RG_AsyncMultiplayer.GetName(this.to_user, this.to_firstName, this.to_lastName, this.to_email);
						}
					}
				}
				// Builds the info objects only after every entry has been processed, so they see
				// the final side assignment.
				PopulateSessionUserInfo();
			}
		}
		/// <summary>
		/// Returns null for a null session instead of an empty RG_Session.
		/// </summary>
		public static RG_Session Create(Playblazer.PBSession sess){
			RG_Session ret = null;
			if(sess!=null){
				ret = new RG_Session();
				ret.CopyFrom(sess);
			}
			return ret;	
		}

		/// <summary>
		/// Fills the session from a history record seen by its owner. The owner becomes the local
		/// player and the creator becomes the from side, and my_score and oppn_score are placed on
		/// the two sides according to whether the owner created the match. Only one custom-data
		/// dictionary is applied: the owner's when the owner is the creator, the opponent's
		/// otherwise.
		/// </summary>
		public void CopyFrom(Playblazer.PBHistoryRecord record){
			if(record!=null){
				this.id = record.sess_id;
				this.updatedOn = (long)record.start_time_timestamp;
				if(!string.IsNullOrEmpty(record.league_id)){
					this.leagueId = string.Empty + record.league_id;
				}
				//Copy from creator
				this.from_user = record.creator.attribs["username"];
				this.from_name = this.from_user;
				this.creator = record.creator.attribs["username"];
				this.creator_name = this.creator;

				// The result is read from the owner's point of view and decides the winner below;
				// Enum.Parse throws if the text names no member.
				this.result = (RG_AsyncMultiplayer.RG_Result_Type)System.Enum.Parse(typeof(RG_AsyncMultiplayer.RG_Result_Type), record.result, true);
				this.userName = record.owner.attribs["username"];
				this.from_firstName = (record.creator.attribs.ContainsKey("first_name"))?record.creator.attribs["first_name"]:string.Empty;
				this.from_lastName = (record.creator.attribs.ContainsKey("last_name"))?record.creator.attribs["last_name"]:string.Empty;
				this.from_email = (record.creator.attribs.ContainsKey("email"))?record.creator.attribs["email"]:string.Empty;
				this.from_name = RG_AsyncMultiplayer.GetName(this.from_user, this.from_firstName, this.from_lastName, this.from_email);
				this.creator_name = this.from_name;
				// Owner is the creator: the from side is the owner and the to side is the
				// opponent.
				if(this.from_user == this.userName){
					this.from_score = record.my_score;
					this.to_score = record.oppn_score;
					this.to_user = record.oppn.attribs["username"];
					this.to_name = this.to_user;
					this.to_firstName = (record.oppn.attribs.ContainsKey("first_name"))?record.oppn.attribs["first_name"]:string.Empty;
					this.to_lastName = (record.oppn.attribs.ContainsKey("last_name"))?record.oppn.attribs["last_name"]:string.Empty;
					this.to_email = (record.oppn.attribs.ContainsKey("email"))?record.oppn.attribs["email"]:string.Empty;
					this.to_name = RG_AsyncMultiplayer.GetName(this.to_user, this.to_firstName, this.to_lastName, this.to_email);
					//custom data
					if(record.my_custom_data!=null && record.my_custom_data.Count>0){
						this.populateFrom(record.my_custom_data);
					}

					if(record.creator.attribs.ContainsKey("picture_url"))
					{
						this.fromPicUrl = string.Empty + record.creator.attribs["picture_url"];
					}
					if(!string.IsNullOrEmpty(record.creator.picture_url))
					{
						this.fromPicUrl = record.creator.picture_url;
					}	
					if(record.creator.picture != null)
					{
						this.fromPic = record.creator.picture;
					}	


					if(record.oppn.attribs.ContainsKey("picture_url"))
					{
						this.toPicUrl = string.Empty + record.oppn.attribs["picture_url"];
					}
					if(!string.IsNullOrEmpty(record.oppn.picture_url))
					{
						this.toPicUrl = record.oppn.picture_url;
					}	
					if(record.oppn.picture != null)
					{
						this.toPic = record.oppn.picture;
					}							


				} else {
					// Owner is not the creator: the owner becomes the to side and the opponent's
					// score goes to the from side.
					this.from_score = record.oppn_score;
					this.to_score = record.my_score;
					this.to_user = record.owner.attribs["username"];
					this.to_name = this.to_user;
					this.to_firstName = (record.owner.attribs.ContainsKey("first_name"))?record.owner.attribs["first_name"]:string.Empty;
					this.to_lastName = (record.owner.attribs.ContainsKey("last_name"))?record.owner.attribs["last_name"]:string.Empty;
					this.to_email = (record.owner.attribs.ContainsKey("email"))?record.owner.attribs["email"]:string.Empty;
					this.to_name = RG_AsyncMultiplayer.GetName(this.to_user, this.to_firstName, this.to_lastName, this.to_email);
					//custom data
					if(record.oppn_custom_data!=null && record.oppn_custom_data.Count>0){
						this.populateFrom(record.oppn_custom_data);
					}

					if(record.oppn.attribs.ContainsKey("picture_url"))
					{
						this.fromPicUrl = string.Empty + record.oppn.attribs["picture_url"];
					}
					if(!string.IsNullOrEmpty(record.oppn.picture_url))
					{
						this.fromPicUrl = record.oppn.picture_url;
					}	
					if(record.oppn.picture != null)
					{
						this.fromPic = record.oppn.picture;
					}	

					if(record.creator.attribs.ContainsKey("picture_url"))
					{
						this.toPicUrl = string.Empty + record.creator.attribs["picture_url"];
					}
					if(!string.IsNullOrEmpty(record.creator.picture_url))
					{
						this.toPicUrl = record.creator.picture_url;
					}	
					if(record.creator.picture != null)
					{
						this.toPic = record.creator.picture;
					}	
					
				}
				//winner 
				if(this.result == RG_AsyncMultiplayer.RG_Result_Type.Win){
					// Win credits the owner and Loss the opponent. For Tie or None, winner keeps
					// whatever populate set or its empty default, and an empty winner is read as a
					// tie by the result accessors.
					this.winner = record.owner.attribs["username"];
					string fName = (record.owner.attribs.ContainsKey("first_name"))?record.owner.attribs["first_name"]:string.Empty;
					string lName = (record.owner.attribs.ContainsKey("last_name"))?record.owner.attribs["last_name"]:string.Empty;
					string email = (record.owner.attribs.ContainsKey("email"))?record.owner.attribs["email"]:string.Empty;
					this.winnerName = RG_AsyncMultiplayer.GetName(this.winner, fName, lName, email);
				} else if(this.result == RG_AsyncMultiplayer.RG_Result_Type.Loss){
					this.winner = record.oppn.attribs["username"];
					string fName = (record.oppn.attribs.ContainsKey("first_name"))?record.oppn.attribs["first_name"]:string.Empty;
					string lName = (record.oppn.attribs.ContainsKey("last_name"))?record.oppn.attribs["last_name"]:string.Empty;
					string email = (record.oppn.attribs.ContainsKey("email"))?record.oppn.attribs["email"]:string.Empty;
					this.winnerName = RG_AsyncMultiplayer.GetName(this.winner, fName, lName, email);
				}
				PopulateSessionUserInfo();
			}
			// Runs after every call, including one with a null record, and logs the serialized
			// session as it stands.
			string str = ToJson();
			RG_ExternDeclarations.NativeLog(str, RG_ExternDeclarations.LogType.Error);
		}

		/// <summary>
		/// Creates the two info objects on first use and overwrites their fields on each later
		/// call, so references handed out earlier stay current. The profile scores object is shared
		/// with the session, so renaming it here also renames the session's copy.
		/// </summary>
		public void PopulateSessionUserInfo(){
			if(userInfo == null)
				userInfo = new RG_SessionUserInfo();
			if(oppnInfo == null)
				oppnInfo = new RG_SessionUserInfo();
			userInfo.userName = this.UserName;
			userInfo.firstName = this.UserFirstName;
			userInfo.lastName = this.UserLastName;
			userInfo.email = this.UserEamil;
			userInfo.name = this.UserDisplayName;
			userInfo.leagueId = this.leagueId;
			userInfo.id = this.id;
			userInfo.result = this.UserResult;
			userInfo.score = this.UserScore;
			userInfo.profileScores = this.UserProfileScores;
			if(userInfo.profileScores!=null)
				userInfo.profileScores.name = this.UserDisplayName;
			userInfo.customData = this.UserCustomData;
			userInfo.gameData = this.UserGameData;
			userInfo.picUrl = this.UserPicUrl;
			userInfo.SetPic(this.UserPic);
			// Marks the info whose username equals creator; on a session that has no creator set,
			// neither side is marked.
			userInfo.bIsCreator = (this.creator == userInfo.userName)?true:false;
			// An empty display name falls back to GetName over the username, name parts and email,
			// and the shared profile scores take the same name.
			if(string.IsNullOrEmpty(userInfo.name)){
				userInfo.name = RG_AsyncMultiplayer.GetName(userInfo.userName, userInfo.firstName, userInfo.lastName, userInfo.email);
				if(userInfo.profileScores!=null)
					userInfo.profileScores.name = userInfo.name;
			}
			oppnInfo.userName = this.OppnName;
			oppnInfo.name = this.OppnDisplayName;
			oppnInfo.firstName = this.OppnFirstName;
			oppnInfo.lastName = this.OppnLastName;
			oppnInfo.email = this.OppnEamil;
			oppnInfo.leagueId = this.leagueId;
			oppnInfo.id = this.id;
			oppnInfo.result = this.OppnResult;
			oppnInfo.score = this.OppnScore;
			oppnInfo.profileScores = this.OppnProfileScores;
			if(oppnInfo.profileScores!=null)
				oppnInfo.profileScores.name = this.OppnDisplayName;
			oppnInfo.customData = this.OppnCustomData;
			oppnInfo.gameData = this.OppnGameData;
			oppnInfo.picUrl = this.OppnPicUrl;
			oppnInfo.SetPic(this.OppnPic);
			// Same creator test for the opponent side.
			oppnInfo.bIsCreator = (this.creator == oppnInfo.userName)?true:false;
			// Same fallback as for the user side, so both info objects end with a non-empty name
			// whenever GetName returns one.
			if(string.IsNullOrEmpty(oppnInfo.name)){
				oppnInfo.name = RG_AsyncMultiplayer.GetName(oppnInfo.userName, oppnInfo.firstName, oppnInfo.lastName, oppnInfo.email);
				if(oppnInfo.profileScores!=null)
					oppnInfo.profileScores.name = oppnInfo.name;
			}
		}

		/// <summary>
		/// Returns null for a null record instead of an empty RG_Session.
		/// </summary>
		public static RG_Session Create(Playblazer.PBHistoryRecord record){
			RG_Session ret = null;
			if(record!=null){
				ret = new RG_Session();
				ret.CopyFrom(record);
			}
			return ret;	
		}

		/// <summary>
		/// Accepts only an object whose runtime type is exactly Dictionary&lt;string,string&gt; or
		/// Dictionary&lt;string,object&gt;, and ignores anything else. Null values are skipped, and
		/// object values are passed on as their ToString text.
		/// </summary>
		void populateFrom(object attribs){
			if(attribs!=null){
				Dictionary<string, string>sAttribs = null;
				Dictionary<string, object>oAttribs = null;
				if(attribs.GetType()==typeof(Dictionary<string, string>)){
					sAttribs = (Dictionary<string, string>)attribs;
				}
				if(attribs.GetType()==typeof(Dictionary<string, object>)){
					oAttribs = (Dictionary<string, object>)attribs;
				}
				if(sAttribs!=null && sAttribs.Count>0){
					foreach(KeyValuePair<string, string> attrib in sAttribs){
						if(attrib.Value != null){
							populate(attrib.Key, attrib.Value);
						}			
					}
				}
				else if(oAttribs!=null && oAttribs.Count>0){
					foreach(KeyValuePair<string, object> attrib in oAttribs){
						if(attrib.Value != null){
							populate(attrib.Key, attrib.Value.ToString());
						}			
					}
				}
			}
		}
		/// <summary>
		/// Routes one extra-data key into the session: user_ keys fill the from side and oppn_ keys
		/// the to side, whichever side is local. Empty values and unknown keys change nothing
		/// beyond the log line.
		/// </summary>
		void populate(string key, string value){
			RG_ExternDeclarations.NativeLog("populate "+key+" "+value, RG_ExternDeclarations.LogType.Normal);
			if(!string.IsNullOrEmpty(value)){
				if(key == "user_gameData"){
					this.fromGameData = RG_GameData.Create(value);
				} else if(key == "user_profileScores"){
					this.fromProfileScores = RG_ProfileScores.Create(value);
				} else if(key == "user_customData"){
					this.fromCustomData = value;
				} else if(key == "oppn_gameData"){
					this.toGameData = RG_GameData.Create(value);
				} else if(key == "oppn_profileScores"){
					this.toProfileScores = RG_ProfileScores.Create(value);
				} else if(key == "oppn_customData"){
					this.toCustomData = value;
				} else if(key == "group"){
					this.group = value;
				} else if(key == "customData"){
					this.customData = value;
				} else if(key == "from_state"){
					// Enum.Parse with ignoreCase throws on a state name that matches no
					// RG_Session_State member, which aborts the surrounding CopyFrom.
					this.from_state = (RG_AsyncMultiplayer.RG_Session_State)System.Enum.Parse(typeof(RG_AsyncMultiplayer.RG_Session_State), value, true);
				} else if(key == "to_state"){
					this.to_state = (RG_AsyncMultiplayer.RG_Session_State)System.Enum.Parse(typeof(RG_AsyncMultiplayer.RG_Session_State), value, true);
				} else if(key == "winner"){
					// winnerName takes the raw username only when no display name is present yet,
					// so a name built earlier from attributes is kept.
					this.winner = value;
					if(string.IsNullOrEmpty(this.winnerName)){
						this.winnerName = this.winner;
					}
				} else if(key == "leagueName" || key == "gameType"){
					// Both keys set the same field, so whichever appears later in the dictionary
					// wins.
					this.leagueName = string.Empty + value;
				} else if(key == "leagueId"){
					this.leagueId = string.Empty + value;
				} else if(key == "revengeSessionId"){
					this.revengeSessionId = string.Empty + value;
				}
				else if(key == "fromPicUrl"){
					this.fromPicUrl = value;
				}
				else if(key == "toPicUrl"){
					this.toPicUrl = value;
				}
			}
		}

		/// <summary>
		/// Returns null unless the text contains the class's full name, which the type property
		/// writes into every serialized session. Only public settable members are restored;
		/// protected members such as pictures, name parts, emails and the info objects keep their
		/// constructor values.
		/// </summary>
		public static RG_Session Create(string json){
			if(!string.IsNullOrEmpty(json) && json.Contains(typeof(RG_Session).ToString())){
				return (RG_Session)JsonConvert.DeserializeObject(json, typeof(RG_Session));
			}
			return null;
		}

		/// <summary>
		/// Round-trips through ToJson, so nested objects come back as Newtonsoft JSON tokens rather
		/// than as their own types.
		/// </summary>
		public Dictionary<string, object> ToDictionary(){
			string json = this.ToJson();
			if(!string.IsNullOrEmpty(json)){
				return (Dictionary<string, object>)JsonConvert.DeserializeObject(json, typeof(Dictionary<string, object>));
			}
			return null;
		}
		/// <summary>
		/// Newtonsoft's default settings write the public properties, including the read-only
		/// UserInfo and OppnInfo, but no protected member.
		/// </summary>
		public string ToJson(){
			return JsonConvert.SerializeObject(this);
		}
	}
}
