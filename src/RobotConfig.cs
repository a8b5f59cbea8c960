/*
 * Abstract base that settles which robot name to use, then builds asset paths from that name to
 * load animation clips into the robot's Animation components and to push textures, cube maps and
 * rim colors into its materials. Body, action, reaction, victory and dream-fight clips go to
 * Torso's Animation, while light clips go to Pelvis's. Config text files list clip names one per
 * line, and lines starting with "#" are skipped. Some calls must run in order:
 * ReadRobotLightAnimInfo before LoadLightAnimations, and LoadUniqueReactionInfo before
 * LoadUniqueReactions. Decal, buff, outline and paint behavior is left abstract for each robot
 * subclass.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public abstract class RobotConfig
{
    #region Variables Declaration

		/// <summary>
		/// Kept as passed to the constructor and returned by RobotInformation; its RobotName can
		/// differ from Robot_Name after the constructor's overrides.
		/// </summary>
		protected RobotInfo m_objRobotInfo = null;
		
		/// <summary>
		/// Drives every asset path, the heavy-move lookup and the material name filters below; the
		/// material filters compare against its lowercased form, while most paths use it as stored.
		/// </summary>
		public string Robot_Name = string.Empty;

		/// <summary>
		/// Pelvis carries the Animation that receives light clips; Torso carries the Animation for
		/// all other clips and is also the root searched for renderers by the cube map, torso
		/// texture and buff color methods.
		/// </summary>
		[SerializeField]
		public Transform Pelvis = null;

		[SerializeField]
		public Transform Torso = null;

		[SerializeField]
		public Transform Neck = null;

		/// <summary>
		/// Arm transforms are searched by the arm texture methods and SetBuffHandColor, and leg
		/// transforms by the leg texture methods; Neck is searched by ApplyTextureToHead.
		/// </summary>
		[SerializeField]
		public Transform L_Arm = null;

		[SerializeField]
		public Transform R_Arm = null;

		[SerializeField]
		public Transform L_Leg = null;

		[SerializeField]
		public Transform R_Leg = null;
				
        /// <summary>
        /// Only m_strTierVictoryAnimation and m_strFTUEAnimName are written in this class, by the
        /// victory and dream-fight loaders, which also register their clips under those names.
        /// </summary>
        public string m_strGarageDefaultAnimName;
        public string m_strUpgradeDefaultAnimName;
        public string m_strDealerDefaultAnimName;
        public string m_strDealerUniqueAnimName;
        public string m_strTierVictoryAnimation;
		public string m_strFTUEAnimName;
		
		/// <summary>
		/// Maps states to unique clip names; an empty string means no unique clip, and
		/// LoadUniqueAnimations and LoadUniqueReactionInfo skip such entries.
		/// </summary>
		[SerializeField]
		public Dictionary<CharacterState, string> UniqueAnimNames = new Dictionary<CharacterState, string> ();
		
		/// <summary>
		/// Filled from the opponent's unique moves by LoadUniqueReactionInfo and consumed by
		/// LoadUniqueReactions; each value is expected to start with the owning robot's name
		/// followed by an underscore.
		/// </summary>
		[SerializeField]
		public Dictionary<CharacterState, string> UniqueReactionNames = new Dictionary<CharacterState, string> ();

		/// <summary>
		/// Filled by ReadRobotLightAnimInfo with three fixed keys; the values are clip file names
		/// read by LoadLightAnimations.
		/// </summary>
		[SerializeField]
		public Dictionary<string, string> LightAnimNames = new Dictionary<string, string> ();

		/// <summary>
		/// Lowercased robot name to heavy-move source folder; the value "common" selects the shared
		/// generic clips.
		/// </summary>
		public Dictionary<string, string> UniqueHeavyMovesMapping = new Dictionary<string, string> ();
		
		#region Robot Upgrade MeshRenderes

		public List<MeshRenderer> HeadPartUpgrade = new List<MeshRenderer> ();
		public List<MeshRenderer> HandsPartUpgrade = new List<MeshRenderer> ();
		public List<MeshRenderer> LegsPartUpgrade = new List<MeshRenderer> ();
		public List<MeshRenderer> TorsoPartUpgrade = new List<MeshRenderer> ();
	
		#endregion

	#endregion
		/// <summary>
		/// Picks Robot_Name before anything else loads, since every path and material filter
		/// derives from it.
		/// </summary>
		public RobotConfig (RobotInfo RobInfo) 
		{
			if (Debug.isDebugBuild) {
				Debug.Log ("RobotConfig ");
			}
			// The tournament check reads global fight and player state rather than RobInfo, so
			// while it holds, every config built gets the name "beast", whatever robot it
			// describes.
			if (FightAnalysisData.Instance.FightModePlayed == eGameModes.TOURNAMENT &&
				!Globals.playerRobot.IsCustomRobot && Globals.IsExclusiveRobot (Globals.playerRobot.RobotName) && 
				Tournament.Instance.IsItAsuraFight ()) {
				Robot_Name = "beast";
			} else if (RobInfo.RobotName == "ftue_atom") {
				Robot_Name = "atom";
			} else {
				Robot_Name = RobInfo.RobotName;
			}
			m_objRobotInfo = RobInfo;
		}

    #region Properties
    public RobotInfo RobotInformation
        {
            get { return m_objRobotInfo; }
        }
    #endregion

    #region Robot Animation Related
		
		/// <summary>
		/// Builds light clip names by suffixing Robot_Name, e.g. "atom" gives "atom_glow",
		/// "atom_on" and "atom_off". It uses Add, so a second call on the same instance throws
		/// ArgumentException for the duplicate keys.
		/// </summary>
		protected void ReadRobotLightAnimInfo()
		{
			string _strLightGlowAnimation_fileName = Robot_Name + "_glow";
			string _strLightOnAnimation_fileName = Robot_Name + "_on";
			string _strLightOffAnimation_fileName = Robot_Name + "_off";
			
			LightAnimNames.Add ("Light_Glow",  _strLightGlowAnimation_fileName);
			LightAnimNames.Add ("Light_On", _strLightOnAnimation_fileName);
			LightAnimNames.Add ("Light_Off", _strLightOffAnimation_fileName);
		}

		//Load Animations
		protected void LoadBasicAnimations()
		{
			// Each non-# line of basic.txt names a clip; empty lines are not skipped here and
			// still produce a load attempt. Example: line "stance" becomes
			// "robots/animation/basic/" + GetAnimName(Robot_Name) + "@stance".
			string _strfileData = Utility.GetFileData ("config/animation/basic.txt");
			string[] _arrAnimationData = Globals.Split (_strfileData, '\n', false);
			
			foreach (string line in _arrAnimationData) {
				if (!line.StartsWith ("#")) { //Check weather To consider line as comment or not
					string path = "robots/animation/basic/";
					path = path + Globals.GetAnimName (Robot_Name) + "@" + line;
					// Trim applies only to the built path; the untrimmed line is still passed as
					// the clip name and compared with "stance".
					path = path.Trim ();
					
					AnimationClip _objBasicAnimClip = Utility.LoadAnimClipFromAssetBunddle (path, line);
					if (_objBasicAnimClip != null) {
						// Clips go into Torso's Animation under the clip's own name; if Torso has
						// no Animation component, GetComponent returns null and this call throws.
						Torso.gameObject.GetComponent<Animation> ().AddClip (_objBasicAnimClip, _objBasicAnimClip.name);
	
						// The stance clip becomes the default clip and plays automatically, giving
						// the robot its idle pose.
						if (line == "stance") {
							Torso.gameObject.GetComponent<Animation> ().clip = _objBasicAnimClip;
							Torso.gameObject.GetComponent<Animation> ().playAutomatically = true;
						}
					}
				}
			}
		}

		 /// <summary>
		 /// Parses "robot,folder" lines, trimming and lowercasing both parts; e.g. " Zeus , Common"
		 /// maps "zeus" to "common". Blank and # lines are skipped. A line without a comma throws
		 /// IndexOutOfRangeException, and a repeated robot name, or a second call, throws
		 /// ArgumentException from Add.
		 /// </summary>
		 void LoadUniqueHeavyMovesData()
		{
			string _strfileData = Utility.GetFileData ("config/animation/unique_heavy_moves.txt");
			string[] _arrRobotUniqueHeavyMovesData = Globals.Split (_strfileData, '\n', false);
			int iLineCount = 0;
			
			foreach (string line in _arrRobotUniqueHeavyMovesData) {
				if (!line.StartsWith ("#") && line.Trim () != string.Empty) { //Check weather To consider line as comment or not
					string[] _arrData = line.Split (',');
					
					UniqueHeavyMovesMapping.Add (_arrData [0].Trim ().ToLower (), _arrData [1].Trim ().ToLower ());
					// iLineCount counts only accepted lines and is used just for this debug log.
					if (Debug.isDebugBuild) {
						Debug.Log (iLineCount + ": Robot Name : " + _arrData [0] + " Animation : " + _arrData [1]);
					}
					iLineCount += 1;
				}
			}
		}

		/// <summary>
		/// Exact, case-sensitive match against the four heavy moves that have per-robot variants;
		/// any other name, including differently cased ones, returns false.
		/// </summary>
		public bool IsUniqueHeavyMove(string move_name)
		{
			if (move_name.Equals ("aggressiverightpunch") || move_name.Equals ("doubleuppercut") ||
			   move_name.Equals ("powerfulrighthook") || move_name.Equals ("powerfulturbo")) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Maps the same four clip names to HEAVY_MOVE_2 through HEAVY_MOVE_5; every other name,
		/// including null, falls to HEAVY_MOVE_1.
		/// </summary>
		public eCustomRobotAnimTypes  GetHPmove(string clip_name)
		{
			switch(clip_name)
			{
			case "aggressiverightpunch":
				return eCustomRobotAnimTypes.HEAVY_MOVE_2;
			case "powerfulrighthook":
				return eCustomRobotAnimTypes.HEAVY_MOVE_3;
			case "powerfulturbo":
				return eCustomRobotAnimTypes.HEAVY_MOVE_4;
			case "doubleuppercut":
				return eCustomRobotAnimTypes.HEAVY_MOVE_5;
			default:
				return eCustomRobotAnimTypes.HEAVY_MOVE_1;
			
			}
		}

		/// <summary>
		/// Loads the mapping first because the lookup just below needs it. The indexer throws
		/// KeyNotFoundException when Robot_Name has no line in unique_heavy_moves.txt, so every
		/// robot must be listed there, and since the mapping is filled with Add, this method runs
		/// once per instance.
		/// </summary>
		protected void LoadActionAnimations()
		{
			LoadUniqueHeavyMovesData ();
			if (Debug.isDebugBuild) {
				Debug.Log ("missing kya:" + Robot_Name);
			}
			string _strUniqueHeavyMoveRobotName = UniqueHeavyMovesMapping [Robot_Name];
			string _strfileData = Utility.GetFileData ("config/animation/actions.txt");
			string[] _arrAnimationData = Globals.Split (_strfileData, '\n', false);
			
			foreach (string line in _arrAnimationData) {
				if (!line.StartsWith ("#")) { //Check weather To consider line as comment or not
					string path = "robots/animation/action/";

					// Heavy-move paths work like this: robots with different bones use their own
					// folder; otherwise a mapped folder other than "common" is borrowed; otherwise
					// the generic clip is used. Example for "doubleuppercut": mapping "zeus" gives
					// "robots/animation/action/unique_heavy_moves/zeus/zeus@doubleuppercut", and
					// mapping "common" gives "robots/animation/action/robot@doubleuppercut".
					if (IsUniqueHeavyMove (line)) {
						if(Globals.IsDifferentBones(Robot_Name))
						{
							path = path + "unique_heavy_moves/" + Globals.GetAnimName (Robot_Name) + "/" + Globals.GetAnimName (Robot_Name) + "@" + line;
						} else if (!_strUniqueHeavyMoveRobotName.Equals ("common")) {
							path = path + "unique_heavy_moves/" + _strUniqueHeavyMoveRobotName + "/" + _strUniqueHeavyMoveRobotName + "@" + line;
						} else {
							path = path + "robot@" + line;
						}
					} else {
						path = path + Globals.GetAnimName (Robot_Name) + "@" + line;
					}
					
					AnimationClip _objActionAnimClip = Utility.LoadAnimClipFromAssetBunddle (path, line);
					
					if (_objActionAnimClip != null) {
						Torso.gameObject.GetComponent<Animation> ().AddClip (_objActionAnimClip, _objActionAnimClip.name);
					}
					
					// For every action line a matching "<line>reaction" clip is also tried. Its
					// path uses the anim name of Torso's object name, not Robot_Name, and a
					// missing clip is skipped silently.
					path = "robots/animation/reaction/";
					
					path = path + Globals.GetAnimName (Torso.name) + "@" + line + "reaction";
					
					_objActionAnimClip = Utility.LoadAnimClipFromAssetBunddle (path, line + "reaction");
					
					if (_objActionAnimClip != null) {
						Torso.gameObject.GetComponent<Animation> ().AddClip (_objActionAnimClip, _objActionAnimClip.name);
					}
				}
			}
		}

		/// <summary>
		/// Loads each non-empty entry from the robot's own bundle folder, e.g.
		/// "robots_ab/&lt;Robot_Name&gt;/animation/unique/&lt;anim name&gt;@&lt;entry&gt;", passing
		/// Robot_Name as the loader's third argument. Clips are registered under clip.name, so
		/// callers must play them by that name.
		/// </summary>
		protected void LoadUniqueAnimations ()
		{
			foreach (CharacterState strKey in UniqueAnimNames.Keys) {
				string _strFullName = UniqueAnimNames [strKey];
				
				string path = UniqueAnimNames [strKey];
				if (path != string.Empty) {
					path = "robots_ab/" + Robot_Name + "/animation/unique/" + Globals.GetAnimName(Robot_Name) + "@" + path;
					
					AnimationClip _uniqueAnimClip = Utility.LoadAnimClipFromAssetBunddle (path, _strFullName, Robot_Name);
					
					if (_uniqueAnimClip != null) {
						Torso.gameObject.GetComponent<Animation> ().AddClip (_uniqueAnimClip, _uniqueAnimClip.name);
					}
				}
			}
		}

		/// <summary>
		/// The taunt clip uses the generic "robot@" prefix inside the robot's bundle folder:
		/// "robots_ab/&lt;Robot_Name&gt;/animation/taunt/robot@infighttaunt".
		/// </summary>
		protected void LoadTauntAnimation ()
		{
			string _strAnimationName = "infighttaunt";
			string path = "infighttaunt";

			if (path != string.Empty) {
				path = "robots_ab/" + Robot_Name + "/animation/taunt/robot@" + _strAnimationName;

				AnimationClip _tauntAnimClip = Utility.LoadAnimClipFromAssetBunddle (path, _strAnimationName, Robot_Name);

				if (_tauntAnimClip != null) {
					Torso.gameObject.GetComponent<Animation> ().AddClip (_tauntAnimClip, _tauntAnimClip.name);
				}
			}
		}

		protected void LoadKnockdownAnimation ()
		{
			string _strAnimationName = "knockdown";
			string path = "robots/animation/reaction/";
			
			if (path != string.Empty) {
				path = "robots/animation/reaction/" + Globals.GetAnimName (Robot_Name) + "@" + _strAnimationName;
				
				AnimationClip _knockdownAnimClip = Utility.LoadAnimClipFromAssetBunddle (path, _strAnimationName);
				
				if (_knockdownAnimClip != null) {
					Torso.gameObject.GetComponent<Animation> ().AddClip (_knockdownAnimClip, _knockdownAnimClip.name);
				}
			}
		}
		
		/// <summary>
		/// Metro has its own victory folder; other robots use the folder of the tournament's
		/// selected tier. Example: if SelectedTier prints as 2 and Robot_Name is "Atom", the path
		/// tried is "robots/animation/victory_animations/tier2/atom@victory".
		/// </summary>
		void LoadVictoryUniqueAnimation()
		{
            m_strTierVictoryAnimation = "victory";
            string path = "";
            if (Robot_Name.ToLower() == "metro")
            {
                path = "robots/animation/victory_animations/metro/" + Robot_Name.ToLower() + "@" + m_strTierVictoryAnimation;
            }
            else
            {
                path = "robots/animation/victory_animations/tier" + Tournament.Instance.SelectedTier.ToString() + "/" +
                    Robot_Name.ToLower() + "@" + m_strTierVictoryAnimation;
            }

            AnimationClip _victoryUniqueAnimClip = Utility.LoadAnimClipFromAssetBunddle (path, m_strTierVictoryAnimation);
			
			// Falls back to the generic clip "tier<N>/robot@victory" in the selected tier folder;
			// metro falls back to this tier folder too.
			if (_victoryUniqueAnimClip == null) {
                path = "robots/animation/victory_animations/tier" + Tournament.Instance.SelectedTier.ToString() + "/" +
                    "robot@" + m_strTierVictoryAnimation;
				_victoryUniqueAnimClip = Utility.LoadAnimClipFromAssetBunddle (path, m_strTierVictoryAnimation);
			}
			if (_victoryUniqueAnimClip != null) {
				// Registered under "victory" rather than clip.name and set as the default clip, so
				// it overrides any default set earlier, such as the stance clip from
				// LoadBasicAnimations.
				Torso.gameObject.GetComponent<Animation> ().AddClip (_victoryUniqueAnimClip, m_strTierVictoryAnimation);
				Torso.gameObject.GetComponent<Animation> ().clip = _victoryUniqueAnimClip;
			}
		}

		/// <summary>
		/// Depends on Tournament.Instance.SelectedTier being set before it runs, since the victory
		/// paths are built from it.
		/// </summary>
		protected void LoadTierVictoryAnimation()
		{
            LoadVictoryUniqueAnimation();	
		}

		//Light  Animation
		
		protected void LoadLightAnimations()
		{
			// Iterates the entries from ReadRobotLightAnimInfo, so it loads nothing if that has
			// not run. Each file name serves both as the clip name and as the last path part, e.g.
			// "robots/fBX/atom/light_animation/atom_glow"; clips go to Pelvis's Animation, not
			// Torso's.
			foreach (string strKey in LightAnimNames.Keys) {
				string _strFileName = LightAnimNames [strKey];
				
				if(_strFileName != string.Empty)
				{
					string _strAnimationName = _strFileName;
					
					_strFileName = "robots/fBX/" + Robot_Name + "/light_animation/" + _strFileName;
					
					AnimationClip _lightAnimClip = Utility.LoadAnimClipFromAssetBunddle (_strFileName, _strAnimationName);
					
					if (_lightAnimClip != null) {
						Pelvis.gameObject.GetComponent<Animation> ().AddClip (_lightAnimClip, _lightAnimClip.name);
					}
				}
			}
		}

    #endregion
	#region Robot Texture Related

		/// <summary>
		/// Sets "_Cube" on materials under Torso whose names contain the lowercased robot name and
		/// a part tag (_head, _hands, _torso or _legs), skipping glow materials. With
		/// bIsSharedMaterialEnable the shared materials change, affecting every renderer that uses
		/// them; otherwise Unity's materials property gives each renderer its own copies.
		/// </summary>
		protected void AttachCubMapto3DRobot(Texture txtCubeMap, bool bIsSharedMaterialEnable = false)
		{
			MeshRenderer[] _arrRenderes = Torso.GetComponentsInChildren<MeshRenderer> ();

			foreach (MeshRenderer _mySet in _arrRenderes) {
				Material[] _arrMaterials;
				if (bIsSharedMaterialEnable) {
					_arrMaterials = _mySet.sharedMaterials;
				} else {
					_arrMaterials = _mySet.materials;
				}
				foreach (Material _setMat in _arrMaterials) {
					if (_setMat.name.Contains (Robot_Name.ToLower ()) && !_setMat.name.Contains ("_glow_mat")) {
						if (_setMat.name.Contains ("_head") || _setMat.name.Contains ("_hands") || 
							_setMat.name.Contains ("_torso") || _setMat.name.Contains ("_legs")) {
							_setMat.SetTexture ("_Cube", txtCubeMap);
						}
					}
				}
			}
		}
		//Robot part Texture
		
		protected void ApplyTextureToTorso (Texture txtTobeLoad, Color col, eRobotMaterialType eMat, bool bIsSharedMaterialEnable = false)
		{
			// A material gets the texture only when both its name and the texture's name contain
			// "_torso". SKIN sets _MainTex, DAMAGE sets _DecalTex, and any other type changes
			// nothing. When that match fails, materials whose name contains "_glow_mat" receive
			// col as _Color instead.
			MeshRenderer[] _arrRenderes = Torso.GetComponentsInChildren<MeshRenderer> ();
			
			foreach (MeshRenderer _mySet in _arrRenderes) {
				Material[] _arrMaterials;	
				if (bIsSharedMaterialEnable) {
					_arrMaterials = _mySet.sharedMaterials;
				} else {
					_arrMaterials = _mySet.materials;
				}
				foreach (Material _setMat in _arrMaterials) {
					if (_setMat.name.Contains (Robot_Name.ToLower ())) {
						if (_setMat.name.Contains ("_torso") && txtTobeLoad.name.Contains ("_torso")) {
							if (eMat == eRobotMaterialType.SKIN) {
								_setMat.SetTexture ("_MainTex", txtTobeLoad);
							} else if (eMat == eRobotMaterialType.DAMAGE) {
								_setMat.SetTexture ("_DecalTex", txtTobeLoad);
							}
						}  else if (_setMat.name.Contains ("_glow_mat")) {
							_setMat.SetColor ("_Color", col);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Follows the torso rules with the "_head" tag, searching the renderers under Neck.
		/// </summary>
		protected void ApplyTextureToHead (Texture txtTobeLoad, Color col, eRobotMaterialType eMat, bool bIsSharedMaterialEnable = false)
		{
			MeshRenderer[] _arrRenderes = Neck.GetComponentsInChildren<MeshRenderer> ();
			
			foreach (MeshRenderer _mySet in _arrRenderes) {
				Material[] _arrMaterials;	
				if (bIsSharedMaterialEnable) {
					_arrMaterials = _mySet.sharedMaterials;
				} else {
					_arrMaterials = _mySet.materials;
				}
				foreach (Material _setMat in _arrMaterials) {
					if (_setMat.name.Contains (Robot_Name.ToLower ())) {
						if (_setMat.name.Contains ("_head") && txtTobeLoad.name.Contains ("_head")) {
							if (eMat == eRobotMaterialType.SKIN) {
								_setMat.SetTexture ("_MainTex", txtTobeLoad);
							} else if (eMat == eRobotMaterialType.DAMAGE) {
								_setMat.SetTexture ("_DecalTex", txtTobeLoad);
							}
						}  else if (_setMat.name.Contains ("_glow_mat")) {
							_setMat.SetColor ("_Color", col);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Follows the torso rules with the "_hands" tag, searching the renderers under L_Arm.
		/// </summary>
		protected void ApplyTextureToLeftArm (Texture txtTobeLoad, Color col, eRobotMaterialType eMat, bool bIsSharedMaterialEnable = false)
		{
			MeshRenderer[] _arrRenderes =L_Arm.GetComponentsInChildren<MeshRenderer> ();
			
			foreach (MeshRenderer _mySet in _arrRenderes) {
				Material[] _arrMaterials;	
				if (bIsSharedMaterialEnable) {
					_arrMaterials = _mySet.sharedMaterials;
				} else {
					_arrMaterials = _mySet.materials;
				}
				foreach (Material _setMat in _arrMaterials) {
					if (_setMat.name.Contains (Robot_Name.ToLower ())) {
						if (_setMat.name.Contains ("_hands") && txtTobeLoad.name.Contains ("_hands")) {
							if (eMat == eRobotMaterialType.SKIN) {
								_setMat.SetTexture ("_MainTex", txtTobeLoad);
							} else if (eMat == eRobotMaterialType.DAMAGE) {
								_setMat.SetTexture ("_DecalTex", txtTobeLoad);
							}
						}  else if (_setMat.name.Contains ("_glow_mat")) {
							_setMat.SetColor ("_Color", col);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Same as the left-arm version, but searches under R_Arm.
		/// </summary>
		protected void ApplyTextureToRightArm (Texture txtTobeLoad, Color col, eRobotMaterialType eMat, bool bIsSharedMaterialEnable = false)
		{
			MeshRenderer[] _arrRenderes = R_Arm.GetComponentsInChildren<MeshRenderer> ();
			
			foreach (MeshRenderer _mySet in _arrRenderes) {
				Material[] _arrMaterials;	
				if (bIsSharedMaterialEnable) {
					_arrMaterials = _mySet.sharedMaterials;
				} else {
					_arrMaterials = _mySet.materials;
				}
				foreach (Material _setMat in _arrMaterials) {
					if (_setMat.name.Contains (Robot_Name.ToLower ())) {
						if (_setMat.name.Contains ("_hands") && txtTobeLoad.name.Contains ("_hands")) {
							if (eMat == eRobotMaterialType.SKIN) {
								_setMat.SetTexture ("_MainTex", txtTobeLoad);
							} else if (eMat == eRobotMaterialType.DAMAGE) {
								_setMat.SetTexture ("_DecalTex", txtTobeLoad);
							}
						}  else if (_setMat.name.Contains ("_glow_mat")) {
							_setMat.SetColor ("_Color", col);
						}
					}
				}
			}
		}
		/// <summary>
		/// Follows the torso rules with the "_legs" tag, searching the renderers under L_Leg.
		/// </summary>
		protected void ApplyTextureToLeftLeg (Texture txtTobeLoad, Color col, eRobotMaterialType eMat, bool bIsSharedMaterialEnable = false)
		{
			MeshRenderer[] _arrRenderes = L_Leg.GetComponentsInChildren<MeshRenderer> ();
			
			foreach (MeshRenderer _mySet in _arrRenderes) {
				Material[] _arrMaterials;	
				if (bIsSharedMaterialEnable) {
					_arrMaterials = _mySet.sharedMaterials;
				} else {
					_arrMaterials = _mySet.materials;
				}
				foreach (Material _setMat in _arrMaterials) {
					if (_setMat.name.Contains (Robot_Name.ToLower ())) {
						if (_setMat.name.Contains ("_legs") && txtTobeLoad.name.Contains ("_legs")) {
							if (eMat == eRobotMaterialType.SKIN) {
								_setMat.SetTexture ("_MainTex", txtTobeLoad);
							} else if (eMat == eRobotMaterialType.DAMAGE) {
								_setMat.SetTexture ("_DecalTex", txtTobeLoad);
							}
						}  else if (_setMat.name.Contains ("_glow_mat")) {
							_setMat.SetColor ("_Color", col);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Same as the left-leg version, but searches under R_Leg.
		/// </summary>
		protected void ApplyTextureToRightLeg (Texture txtTobeLoad, Color col, eRobotMaterialType eMat, bool bIsSharedMaterialEnable = false)
		{
			MeshRenderer[] _arrRenderes = R_Leg.GetComponentsInChildren<MeshRenderer> ();
			
			foreach (MeshRenderer _mySet in _arrRenderes) {
				Material[] _arrMaterials;	
				if (bIsSharedMaterialEnable) {
					_arrMaterials = _mySet.sharedMaterials;
				} else {
					_arrMaterials = _mySet.materials;
				}
				foreach (Material _setMat in _arrMaterials) {
					if (_setMat.name.Contains (Robot_Name.ToLower ())) {
						if (_setMat.name.Contains ("_legs") && txtTobeLoad.name.Contains ("_legs")) {
							if (eMat == eRobotMaterialType.SKIN) {
								_setMat.SetTexture ("_MainTex", txtTobeLoad);
							} else if (eMat == eRobotMaterialType.DAMAGE) {
								_setMat.SetTexture ("_DecalTex", txtTobeLoad);
							}
						}  else if (_setMat.name.Contains ("_glow_mat")) {
							_setMat.SetColor ("_Color", col);
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears all rim colors under Torso first so only the hands show the buff, then sets
		/// _RimColor on every "_hands" material under both arms. The buff methods always use
		/// per-renderer materials and do not filter by robot name.
		/// </summary>
		protected void SetBuffHandColor(Color col)
		{
			ResetBuffAllBodyDefaultColor();
			MeshRenderer[] _arrRenderes = L_Arm.GetComponentsInChildren<MeshRenderer> ();
			
			foreach (MeshRenderer _mySet in _arrRenderes) {
				
				Material[] _arrMaterials = _mySet.materials;

				foreach (Material _setMat in _arrMaterials) {
					if (_setMat.name.Contains ("_hands")) {
						_setMat.SetColor ("_RimColor", col);
					}
				}
			}
			
			_arrRenderes = R_Arm.GetComponentsInChildren<MeshRenderer> ();
			
			foreach (MeshRenderer _mySet in _arrRenderes) {
				Material[] _arrMaterials = _mySet.materials;

				foreach (Material _setMat in _arrMaterials) {
					if (_setMat.name.Contains ("_hands")) {
						_setMat.SetColor ("_RimColor", col);
					}
				}
			}


		}
		
		/// <summary>
		/// Resets the rim colors, then tints only the "_torso" materials under Torso.
		/// </summary>
		protected void SetBuffTorsoColor(Color col)
		{
			ResetBuffAllBodyDefaultColor();
			MeshRenderer[] _arrRenderes = Torso.GetComponentsInChildren<MeshRenderer> ();
			
			foreach (MeshRenderer _mySet in _arrRenderes) {
				
				Material[] _arrMaterials = _mySet.materials;
				
				foreach (Material _setMat in _arrMaterials) {
					if (_setMat.name.Contains ("_torso")) {
						_setMat.SetColor ("_RimColor", col);
					}
				}
			}
		}
		
		/// <summary>
		/// After the reset, sets _RimColor on every material under Torso regardless of name.
		/// </summary>
		protected void SetBuffAllBodyColor(Color col)
		{
			ResetBuffAllBodyDefaultColor();
			MeshRenderer[] _arrRenderes = Torso.GetComponentsInChildren<MeshRenderer> ();
			
			foreach (MeshRenderer _mySet in _arrRenderes) {
				
				Material[] _arrMaterials = _mySet.materials;
				
				foreach (Material _setMat in _arrMaterials) {
					_setMat.SetColor ("_RimColor", col);
				}
			}
		}
		
		/// <summary>
		/// Black rim color is the no-buff state. Only renderers under Torso are reset, so arm
		/// renderers outside Torso's hierarchy would keep an earlier hand buff.
		/// </summary>
		public void ResetBuffAllBodyDefaultColor()
		{
			MeshRenderer[] _arrRenderes = Torso.GetComponentsInChildren<MeshRenderer> ();
			
			foreach (MeshRenderer _mySet in _arrRenderes) {
				
				Material[] _arrMaterials = _mySet.materials;
				
				foreach (Material _setMat in _arrMaterials) {
					_setMat.SetColor ("_RimColor", new Color (0,0,0));
				}
			}
		}

		/// <summary>
		/// Registers the clip under "atom_ftui" and stores that name in m_strFTUEAnimName so it can
		/// be played by name; a failed load only logs in debug builds.
		/// </summary>
		public void LoadAtomDreamFightAnimations()
		{
			m_strFTUEAnimName = "atom_ftui";

			string path = "robots/animation/ftue_specific/robot@" + m_strFTUEAnimName;
			if (Debug.isDebugBuild) {
				Debug.Log (path);
			}
			AnimationClip _victoryUniqueAnimClip = Utility.LoadAnimClipFromAssetBunddle (path, m_strFTUEAnimName);
			
			if (_victoryUniqueAnimClip != null) {
				Torso.gameObject.GetComponent<Animation> ().AddClip (_victoryUniqueAnimClip, m_strFTUEAnimName);
			} else if (Debug.isDebugBuild) {
				Debug.Log (path + " not loaded");
			}
		}

		/// <summary>
		/// Same as the atom version but uses "zeus_ftui"; whichever of the two runs last decides
		/// m_strFTUEAnimName.
		/// </summary>
		public void LoadZeusDreamFightAnimations()
		{
			m_strFTUEAnimName = "zeus_ftui";
			
			string path = "robots/animation/ftue_specific/robot@" + m_strFTUEAnimName;
			if (Debug.isDebugBuild) {
				Debug.Log (path);
			}
			AnimationClip _victoryUniqueAnimClip = Utility.LoadAnimClipFromAssetBunddle (path, m_strFTUEAnimName);
			
			if (_victoryUniqueAnimClip != null) {
				Torso.gameObject.GetComponent<Animation> ().AddClip (_victoryUniqueAnimClip, m_strFTUEAnimName);
			} else if (Debug.isDebugBuild) {
				Debug.Log (path + " not loaded");
			}
		}
		/// <summary>
		/// Toggles light probe use on every MeshRenderer under the given transform, which need not
		/// belong to this robot.
		/// </summary>
		public void SetRobotLightProbes(Transform RobTrans, bool LPState)
		{
			MeshRenderer[] _arrRenderes = RobTrans.GetComponentsInChildren<MeshRenderer> ();
			
			foreach (MeshRenderer _mySet in _arrRenderes) {
				_mySet.useLightProbes = LPState;
			}
		}

		/// <summary>
		/// Derives this robot's reaction clip names from the opponent's unique moves: a "reaction"
		/// and a "blockreaction" name for each special move, and only a "reaction" name for RipOff.
		/// Example: opponent SpecialMove1 "zeus_special1" yields "zeus_special1reaction" and
		/// "zeus_special1blockreaction". The opponent's dictionary must hold all four keys or the
		/// indexer throws, and existing entries are overwritten.
		/// </summary>
		public void LoadUniqueReactionInfo(RobotConfig OppRobotConfig)
		{
			string _strUniqueAnim = string.Empty;

			_strUniqueAnim = OppRobotConfig.UniqueAnimNames [CharacterState.SpecialMove1];
			if (_strUniqueAnim != string.Empty) {
				string _strAnimation_fileName = _strUniqueAnim + "reaction";

				if (UniqueReactionNames.ContainsKey (CharacterState.SpecialMove1Reaction)) {
					UniqueReactionNames [CharacterState.SpecialMove1Reaction] = _strAnimation_fileName;
				} else {
					UniqueReactionNames.Add (CharacterState.SpecialMove1Reaction, _strAnimation_fileName);
				}

				_strAnimation_fileName = string.Empty;
				
				_strAnimation_fileName = _strUniqueAnim + "blockreaction";

				if(UniqueReactionNames.ContainsKey(CharacterState.SpecialMove1BlockReaction))
				{
					UniqueReactionNames[CharacterState.SpecialMove1BlockReaction] = _strAnimation_fileName;
				}
				else
				{
					UniqueReactionNames.Add(CharacterState.SpecialMove1BlockReaction,  _strAnimation_fileName);
				}
				_strAnimation_fileName = string.Empty;
			}
			
			_strUniqueAnim = OppRobotConfig.UniqueAnimNames [CharacterState.SpecialMove2];
			if (_strUniqueAnim != string.Empty) {
				string _strAnimation_fileName = _strUniqueAnim + "reaction";
				
				if (UniqueReactionNames.ContainsKey (CharacterState.SpecialMove2Reaction)) {
					UniqueReactionNames [CharacterState.SpecialMove2Reaction] = _strAnimation_fileName;
				} else {
					UniqueReactionNames.Add (CharacterState.SpecialMove2Reaction, _strAnimation_fileName);
				}
				
				_strAnimation_fileName = string.Empty;
				
				_strAnimation_fileName = _strUniqueAnim + "blockreaction";
				
				if(UniqueReactionNames.ContainsKey(CharacterState.SpecialMove2BlockReaction))
				{
					UniqueReactionNames[CharacterState.SpecialMove2BlockReaction] = _strAnimation_fileName;
				}
				else
				{
					UniqueReactionNames.Add(CharacterState.SpecialMove2BlockReaction,  _strAnimation_fileName);
				}
				_strAnimation_fileName = string.Empty;
			}
			
			_strUniqueAnim = OppRobotConfig.UniqueAnimNames [CharacterState.SpecialMove3];
			if (_strUniqueAnim != string.Empty) {
				string _strAnimation_fileName = _strUniqueAnim + "reaction";
				
				if (UniqueReactionNames.ContainsKey (CharacterState.SpecialMove3Reaction)) {
					UniqueReactionNames [CharacterState.SpecialMove3Reaction] = _strAnimation_fileName;
				} else {
					UniqueReactionNames.Add (CharacterState.SpecialMove3Reaction, _strAnimation_fileName);
				}
				
				_strAnimation_fileName = string.Empty;
				
				_strAnimation_fileName = _strUniqueAnim + "blockreaction";
				
				if(UniqueReactionNames.ContainsKey(CharacterState.SpecialMove3BlockReaction))
				{
					UniqueReactionNames[CharacterState.SpecialMove3BlockReaction] = _strAnimation_fileName;
				}
				else
				{
					UniqueReactionNames.Add(CharacterState.SpecialMove3BlockReaction,  _strAnimation_fileName);
				}
				_strAnimation_fileName = string.Empty;
			}
			
			_strUniqueAnim = OppRobotConfig.UniqueAnimNames [CharacterState.RipOff];
			if (_strUniqueAnim != string.Empty) {
				string _strAnimation_fileName = string.Empty;
				_strAnimation_fileName = _strUniqueAnim + "reaction";
				
				if (UniqueReactionNames.ContainsKey (CharacterState.RipOffReaction)) {
					UniqueReactionNames [CharacterState.RipOffReaction] = _strAnimation_fileName;
				} else {
					UniqueReactionNames.Add (CharacterState.RipOffReaction, _strAnimation_fileName);
				}
				
				_strAnimation_fileName = string.Empty;
			}
		}

		public void LoadUniqueReactions()
		{
			if (Debug.isDebugBuild) {
				Debug.Log ("LoadUniqueReactions()");
			}
			foreach (CharacterState strKey in UniqueReactionNames.Keys) {
				string _strFullName = UniqueReactionNames[strKey];
				
				int _intIndex = _strFullName.IndexOf('_');
				string _strRobotName = _strFullName.Substring(0,_intIndex);
				if(_strFullName != string.Empty)
				{
					string _strAnimationName = _strFullName;

					if(strKey == CharacterState.SpecialMove1BlockReaction ||
					   strKey == CharacterState.SpecialMove2BlockReaction ||
					   strKey == CharacterState.SpecialMove3BlockReaction)
					{
						if (Robot_Name.Contains ("metro")) {
							_strFullName = "robots_ab/" + _strRobotName + "/animation/uniqueblockreaction/metro@" + _strFullName;
						} else {
							_strFullName = "robots_ab/" + _strRobotName + "/animation/uniqueblockreaction/robot@" + _strFullName;
						}
					}
					else
					{
						_strFullName = "robots_ab/" + _strRobotName + "/animation/uniquereaction/" + Globals.GetAnimName(Robot_Name) + "@" + _strFullName;
					}

					AnimationClip _lightAnimClip = Utility.LoadAnimClipFromAssetBunddle (_strFullName, _strAnimationName, _strRobotName);
					
					if (_lightAnimClip != null) {
						Torso.gameObject.GetComponent<Animation> ().AddClip (_lightAnimClip, _lightAnimClip.name);
					}
				}
			}
		}
		/// <summary>
		/// Decal, damage texture, buff color, stage texture and outline behavior are supplied by
		/// each subclass, which can use the protected texture and color helpers above.
		/// </summary>
		public abstract void ApplyRobotEquippedDecal();
		public abstract void LoadRobotDamageTexture();
        public abstract void ChangeRobotDecal(eCustomizationDecal eDecalToApply);
        public abstract void ApplyBuffColor(eBuff eEquippedBuff);
        public abstract void ApplyTappableBuffColor(eTappableBuff eActivatedBuff);
        public abstract void ChangeRobotTexture(eRobotStage eRstage);

		public abstract void ShowHandOutline();
		public abstract void ShowHeadOutline();
		public abstract void ShowLegsOutline();
		public abstract void ShowTorsoOutline();
		public abstract void SetOutlineTozero();

	#endregion

	#region Robot Paintjob Related

	    /// <summary>
	    /// Applying, setting and resetting paint colors and texture type are also supplied by each
	    /// subclass.
	    /// </summary>
	    public abstract void ApplyRobotEquippedPaintColor();
		public abstract void SetPaintcolor(eRobotBodyColorOptions tmp, Color col);
		public abstract void SetTextureType(eTextureType tmpTextureType);
	    public abstract void ResetColortoDefault(eRobotBodyColorOptions tmp);

	#endregion

}
