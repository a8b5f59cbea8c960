/*
 * Shows the player's selected robot playing its victory clip, then hands off to the victory menu
 * or to the reward flow. Awake finds the menu, spawn point and music objects. It builds the
 * robot's config, sets its buff colours and places it at the spawn pose, then reads decoration
 * offsets for that robot. The decoration step runs second because it needs the robot name from the
 * config. Start plays theme music and starts the robot and camera animations; Update polls until
 * the clip stops, then pauses the game and opens the victory screen. Pressing Escape leaves
 * through the loading scene at any point.
 */
using UnityEngine;

public class InitVictoryScene : MonoBehaviour
{
	private VictoryMenuController m_objVictoryMenuHandler;
	/// <summary>
	/// Public static, so other classes can read it; rebuilt each time this scene wakes. It holds
	/// the torso transform and the victory clip name that the rest of this class relies on.
	/// </summary>
	public static RobotConfig m_objVictoryPlayerRobotConfig;
	public static RobotInfo m_objVictoryPlayerRobotInfo;
	
	private Transform m_transPlayerSpwanObj;
		
	#pragma warning disable 0414
	private Animation m_objVictoryPlayerAnimComp;	
	private RootMotionComputer m_objPlayerRMC;
	
	private Transform m_transVictorySpCam;
	private VictorySpecialCamera m_objVictorySpCam;

	/// <summary>
	/// True from ShowVictoryAnimation until Update sees the clip has stopped.
	/// </summary>
	private bool m_bVictoryAnimBeingPlayed;
	
	/// <summary>
	/// Filled from a line containing "Rrot" in the position file; keeps its default value if no
	/// such line matches the robot.
	/// </summary>
	private Quaternion m_Vect3_Robot_Deco_RelRot;

	private Vector3 m_Vect3_Robot_Deco_RelPos = Vector3.zero;
	
	private Transform m_transVictoryDeco;
	
	private Transform m_transRobotPalm;
	
	MusicController MusicControllerHandle;
	void Awake ()
	{		
		// These lookups need objects with exactly these names in the scene; Find returns null
		// otherwise, and the chained call then throws.
		m_objVictoryMenuHandler = GameObject.Find("victory_menu").GetComponent<VictoryMenuController>();		
		m_transPlayerSpwanObj = GameObject.Find("PlayerSpawnObj").transform;
		
		MusicControllerHandle	=  GameObject.Find("MusicController").GetComponent<MusicController >();

		// Must stay before InitDecorationRelativePositions, which reads the robot name from the
		// config built here.
		InstantiateVictoryRobotAndAnimations();
		InitDecorationRelativePositions();
		
	}

	void Start ()
	{
		// Start runs after every Awake, so the robot and the special camera already exist here.
		MusicControllerHandle.Play(eMusicType.THEME_MUSIC);
		ShowVictoryAnimation();
	}
	
	
	void Update ()
	{
		// Uses key release, so one press triggers one transition, even in the middle of the
		// animation.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			GotoRewardScreenFromVictoryScene();
		}
				
		if(m_bVictoryAnimBeingPlayed == true)
		{
			// Checked every frame while the flag is set; the flag is cleared once the clip stops,
			// so the destroy step and the Invoke are queued only once.
			if(m_objVictoryPlayerAnimComp.IsPlaying(m_objVictoryPlayerRobotConfig.m_strTierVictoryAnimation) == false)
			{
				m_bVictoryAnimBeingPlayed = false;
				DestroyInstantiatedObjects();				
				// Waits 0.05 s (50/1000) after the clip ends before pausing the game and showing
				// the menu.
				Invoke("PauseVictoryAnimationAtEnd", 50.0f/1000.0f);
			}
		}
	}
	
	private void InstantiateVictoryRobotAndAnimations()
	{
		string strNextLevelToLoad = Globals.NextLeveltoLoad;
		
		// Removes every "_victory" from the level name; for example "arena_victory" becomes
		// "arena".
		string strOnlyVictoryLevelName = strNextLevelToLoad.Replace("_victory", string.Empty);
		
		m_objVictoryPlayerRobotInfo = SecureData.UserData.Instance.SelectedRobot;
		
		if(SecureData.UserData.Instance.SelectedRobot.IsCustomRobot == false)
		{
			m_objVictoryPlayerRobotConfig =  new NormalRobotConfig( m_objVictoryPlayerRobotInfo,strOnlyVictoryLevelName, eGameAnimationCategoryMode.TIER_VICTORY_SCENE,false,false,eElement.NONE,string.Empty);
		}
		else //only player can be customized
		{
			m_objVictoryPlayerRobotConfig =  new NewCustomRobotConfig(m_objVictoryPlayerRobotInfo, strOnlyVictoryLevelName, eGameAnimationCategoryMode.TIER_VICTORY_SCENE,false,true,true);
			
			
		}
		
		// Buff colours show only while the current tinker buff life is below the maximum; for
		// example 2 of 3 applies the buff colour, and 3 of 3 restores the default body colours.
		if(SecureData.UserData.Instance.GetCurrentTinkerBuffLife() < SecureData.UserData.Instance.GetMaxTinkerBuffLife())
		{
			m_objVictoryPlayerRobotConfig.ApplyBuffColor(SecureData.UserData.Instance.CurrentTinkerBuff);						
		}else
		{
			m_objVictoryPlayerRobotConfig.ResetBuffAllBodyDefaultColor();			
		}
		
			
		m_objVictoryPlayerRobotConfig.Torso.position = m_transPlayerSpwanObj.position;
		m_objVictoryPlayerRobotConfig.Torso.rotation = m_transPlayerSpwanObj.rotation;
		
		m_objVictoryPlayerAnimComp = m_objVictoryPlayerRobotConfig.Torso.GetComponent<Animation>();
		
		// The animated camera is the first child; moving its parent pivot onto the robot's pose
		// makes the camera animation play relative to the robot.
		m_transVictorySpCam = GameObject.Find ("victory_spcamera").transform.GetChild(0);
		m_objVictorySpCam = m_transVictorySpCam.GetComponent<VictorySpecialCamera>();
		
		m_transVictorySpCam.parent.position = m_objVictoryPlayerRobotConfig.Torso.position;
		m_transVictorySpCam.parent.rotation = m_objVictoryPlayerRobotConfig.Torso.rotation;
		
		// Exact, case-sensitive name match; only a non-custom robot with that name has the
		// position curves cleared on its torso.
		if(SecureData.UserData.Instance.SelectedRobot.IsCustomRobot == false && SecureData.UserData.Instance.SelectedRobot.RobotName == "twincities")
		{
			AnimationController.ClearPositionCurves(m_objVictoryPlayerRobotConfig.Torso);		
		}
		
	}
	
	/// <summary>
	/// Resets the first-time flags on both result screens and puts the state machine in Init. It
	/// then picks the screen to return to, and loads the "Loading" scene, which reads
	/// NextLeveltoLoad to reach the menu scene.
	/// </summary>
	public void GotoRewardScreenFromVictoryScene()
	{
		NewRewardscreen.bIsFirstTime = true;
		TagResultScreen.bIsFirstTime = true;	

		GameStateMachine.SetState(GameState.Init);
		if(FightAnalysisData.Instance.FightModePlayed == eGameModes.CHALLENGE)
		{
			Globals.LastScreenInfo.CurrentScreen = "challenge_fights_screen";
		}
		
		else
		{						
			// For non-challenge fights, the reward total is rounded to a whole number and stored
			// as the coin doubler value.
			RewardStats.Instance.CoinDoublerBouns = Mathf.RoundToInt((float) RewardStats.Instance.Total);
			Globals.LastScreenInfo.CurrentScreen = "rewardscreen_update";
		}
		Globals.eCurrLoadingType = eLoadingType.LOADING3;
		Globals.NextLeveltoLoad = "Menu3Dscene";
		Application.LoadLevel("Loading");
	}
	
	/// <summary>
	/// Reached through Invoke from Update, shortly after the victory clip stops.
	/// </summary>
	private void PauseVictoryAnimationAtEnd()
	{
		GameStateMachine.SetState (GameState.GamePaused);
		
		m_objVictoryMenuHandler.ShowSpecificVictoryScreen("victory_gui_screen");
	}
	
	
	
	/// <summary>
	/// For each mesh renderer under transHead, light probes are turned on. A texture is then set on
	/// each material whose name contains the lowercased robot name and "_head" and lacks
	/// "_glow_mat", provided the texture's own name contains "_head". SKIN sets the main texture
	/// and DAMAGE sets the decal; other types change nothing. With the flag off, renderer.materials
	/// gives per-renderer copies. With it on, the edits go to shared materials and reach every
	/// object using them.
	/// </summary>
	private void ApplyTextureToHeadAndLightProbesOn(Transform transHead, string OppRobotName, Texture txtTobeLoad, Color col,eRobotMaterialType eMat,bool bIsSharedMaterialEnable = false)
	{
		MeshRenderer[] RenderArray = transHead.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer tempRender in RenderArray)
		{
			tempRender.useLightProbes = true;
			Material[] mats ;
			if(bIsSharedMaterialEnable == false)
			{
				mats = tempRender.materials;			
			}else
			{
				mats = tempRender.sharedMaterials;			
			}
			
			
			
			foreach(Material mat in mats)
			{
				if(mat.name.Contains(OppRobotName.ToLower()) && (mat.name.Contains("_glow_mat") == false) && (mat.name.Contains("_head") == true) && (txtTobeLoad.name.Contains("_head") == true))
				{		
					if(eMat == eRobotMaterialType.SKIN)
					{						
						mat.SetTexture("_MainTex", txtTobeLoad );
					}
					else if(eMat == eRobotMaterialType.DAMAGE)
					{
						mat.SetTexture("_DecalTex",txtTobeLoad);	
					}
				}
						
			}
		}
	}
		
	/// <summary>
	/// Wires the left-foot shadow blob to the left foot bone. Robots whose transform name contains
	/// "metro" (any case) use the Metro bone name; the rest use the Robot bone. A missing
	/// "ShadowBlobLFoot" child makes the chained gameObject access throw.
	/// </summary>
	private void SetLeftFootBlobShadows(GameObject BlobShadowGO, Transform RobotTransform)
	{
		GameObject lShadowBlobGO = BlobShadowGO.transform.Find("ShadowBlobLFoot").gameObject;
		Transform lFootBone;
		if(RobotTransform.name.ToLower().Contains("metro"))
		{
			lFootBone = Utility.FindTransform(RobotTransform, "Metro L Foot");
		}
		else
		{
			lFootBone = Utility.FindTransform(RobotTransform, "Robot L Foot");
		}
		BlobShadow lScript = lShadowBlobGO.GetComponent<BlobShadow>();
		lScript.footTransform = lFootBone;
		lScript.RobotTrans = RobotTransform;
	}
	
	/// <summary>
	/// Mirror of SetLeftFootBlobShadows for the right foot.
	/// </summary>
	private void SetRightFootBlobShadows(GameObject BlobShadowGO, Transform RobotTransform)
	{
		GameObject rShadowBlobGO =BlobShadowGO.transform.Find ("ShadowBlobRFoot").gameObject;
		Transform rFootBone;
		if(RobotTransform.name.ToLower().Contains("metro"))
		{
			rFootBone = Utility.FindTransform(RobotTransform, "Metro R Foot");
		}
		else
		{
			rFootBone = Utility.FindTransform(RobotTransform, "Robot R Foot");
		}
		
		BlobShadow rScript = rShadowBlobGO.GetComponent<BlobShadow>();
		rScript.footTransform = rFootBone;
		rScript.RobotTrans = RobotTransform;
	}
	
	private void InitBlobShadows()
	{
		// The asset path is built from the lowercased name in Globals.playerRobot, not from the
		// victory config, while the bones come from the victory torso.
		GameObject instOpp  = (GameObject) Instantiate((GameObject) AssetBundles.LoadResource("robots_ab/"+Globals.playerRobot.RobotName.ToLower()+"robot_blobshadows/"+Globals.playerRobot.RobotName.ToLower()+"_blobshadows",null,typeof(GameObject)));
		
		SetLeftFootBlobShadows(instOpp, m_objVictoryPlayerRobotConfig.Torso);
		SetRightFootBlobShadows(instOpp, m_objVictoryPlayerRobotConfig.Torso);
	}
	
	/// <summary>
	/// Scans RobotsPosRot.txt for non-empty lines that do not start with '#' and contain the robot
	/// name. Fields 1 to 3 of the comma-split line are parsed as floats: a line with "Rpos" gives
	/// the position offset, and a line with "Rrot" gives Euler angles. For example, the fields
	/// [label, "1", " 2", "3"] give (1, 2, 3). A later matching line overwrites an earlier one, and
	/// a field that is not a number makes float.Parse throw.
	/// </summary>
	private void InitDecorationRelativePositions()
	{
		
		
		string strPlayerRobotName											= m_objVictoryPlayerRobotConfig.Robot_Name.ToLower();
		
		string strRobotsPosRotInfoData = Utility.GetFileData("robot_info/RobotsPosRot.txt");
		string[] strRobotsPosRotInfoDataArr =  Globals.Split(strRobotsPosRotInfoData,'\n',false);
		foreach(string strRobotPositionInfo in strRobotsPosRotInfoDataArr)
		{
			if(!string.IsNullOrEmpty(strRobotPositionInfo) && !strRobotPositionInfo.StartsWith("#") && Globals.Contains(strRobotPositionInfo,strPlayerRobotName)) 
			{
				string[] strRobotRelativePosRotArr = strRobotPositionInfo.Split(',');
				
				if(Globals.Contains (strRobotPositionInfo,"Rpos"))
				{					
					m_Vect3_Robot_Deco_RelPos  	= new Vector3 ((float.Parse(strRobotRelativePosRotArr[1].Trim())),(float.Parse(strRobotRelativePosRotArr[2].Trim())),(float.Parse(strRobotRelativePosRotArr[3].Trim())));
					
				}else if(Globals.Contains (strRobotPositionInfo,"Rrot"))
				{
					m_Vect3_Robot_Deco_RelRot 	= Quaternion.Euler (float.Parse(strRobotRelativePosRotArr[1].Trim()),float.Parse(strRobotRelativePosRotArr[2].Trim()),float.Parse(strRobotRelativePosRotArr[3].Trim()));
				}
			}
		}
		
	}
	
	private void ShowVictoryAnimation()
	{
		// Set before Play so that Update starts checking IsPlaying from the next frame.
		m_bVictoryAnimBeingPlayed = true;
		m_objVictoryPlayerAnimComp.Play(m_objVictoryPlayerRobotConfig.m_strTierVictoryAnimation);
		
		m_objVictorySpCam.PlaySpCamVictoryAnimation();
	}
	
	private void DestroyInstantiatedObjects()
	{

	}

}
