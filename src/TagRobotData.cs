/*
 * Builds the runtime pieces of one fighter in a tag match, plus a camera that captures robot
 * icons. TagRobotInfo stamps the robot type onto a RobotInfo. RobotData loads the robot config,
 * prefixes its torso name by side and adds a capsule collider sized from a data file.
 * AddComponents must run after construction to add animation, health bars, special camera,
 * collision, root motion and AI or user input. TakeIconSnapShot writes one 128 by 128 PNG per
 * TakeSnap request.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class TagRobotInfo {
	public int index;
	public RobotType type;
	public RobotInfo robotInfo;

	/// <summary>
	/// Also writes type into the stored RobotInfo's Type.
	/// </summary>
	public TagRobotInfo (int index, RobotType type, RobotInfo tempInfo)
	{
		this.index = index;
		this.type = type;
		this.robotInfo = tempInfo;
		this.robotInfo.Type = type;
	}
}

public class RobotData
{
	public RobotType type = RobotType.NONE;

	public RobotInfo m_objRobotInfo;
	public string m_strRobotFBX;

	public RobotConfig m_objRobotConfig;
	
	public Transform  m_transRobot;
	public GameObject m_goRobot;
	
	public AnimationController m_acRobot;
	public AnimationEvents m_animevent;
	
	public GameObject m_goSPCam;
	public SpecialCamera m_objSPCam;
	
	public GameObject m_goBs;
	
	public CollisionController m_objCc;
	
	public GameObject m_goParent;
	
	public CapsuleCollider m_objCapsuleCollider;
	
	public TagData tagData;
	private bool bIsDead;

	public UserInputController inputContoller;
	public int robotIndex = -1;

	public RobotData(TagRobotInfo robotInfo){
	
		this.robotIndex = robotInfo.index;
		this.type = robotInfo.type;
		this.m_objRobotInfo = robotInfo.robotInfo;

		bIsDead = false;
		m_strRobotFBX = m_objRobotInfo.RobotName;
		
		if (m_objRobotInfo.IsCustomRobot) 
		{
			m_objRobotConfig = new NewCustomRobotConfig( m_objRobotInfo, Globals.NextLeveltoLoad, 
				                                            eGameAnimationCategoryMode.NORMAL_GAMEPLAY,false,true,true);

		}
		else
		{
			m_objRobotConfig = new NormalRobotConfig( m_objRobotInfo, Globals.NextLeveltoLoad,
				                                          eGameAnimationCategoryMode.NORMAL_GAMEPLAY, false, false,eElement.NONE,string.Empty);
		}

		m_transRobot = m_objRobotConfig.Torso;

		// The renaming has been done so as Unity Editor with opponent modifications doesnt workout coz of same name objects
		if(type == RobotType.PLAYER){
			// Example: a torso named Torso becomes Player_Torso; types other than PLAYER and
			// OPPONENT keep their name.
			m_transRobot.name = "Player_"+m_transRobot.name;
		}else if(type == RobotType.OPPONENT){
			m_transRobot.name = "Opponent_"+m_transRobot.name;
		}

		m_goRobot = m_transRobot.gameObject;
		
		if(m_transRobot == null){
			return;
		}
		
		SetCapsuleSize ();
		
	}
	
	~RobotData(){
	}

	public bool IsDead {
		get {
			return this.bIsDead;
		}
		set {
			bIsDead = value;
		}
	}

	/// <summary>
	/// Relies on m_transRobot and m_objRobotConfig from the constructor. The player's health UI
	/// comes from TagTeamController.leftBar, and every other type uses rightBar.
	/// </summary>
	public void AddComponents(){
		
		m_acRobot = m_transRobot.gameObject.AddComponent<AnimationController>();
		m_acRobot.RobotConfiguration = m_objRobotConfig;
		
		m_animevent = m_transRobot.gameObject.AddComponent<AnimationEvents>();
		m_acRobot.HealthSystemReference = m_acRobot.gameObject.AddComponent<RobotHealthSystem>();
		Transform currentTransform = this.type == RobotType.PLAYER ? TagTeamController.leftBar: TagTeamController.rightBar;
		m_acRobot.HealthSystemReference.Tag_Setup(m_acRobot, m_objRobotInfo);
		
		m_acRobot.HealthSystemReference.m_objRobot_Health_Bar     = Utility.FindTransform(currentTransform,"healthbar").GetComponent<UIProgressBar>();
		m_acRobot.HealthSystemReference.m_objGlowRobot_Health_Bar = Utility.FindTransform(currentTransform,"glowhealthbar").GetComponent<UIProgressBar>();
		m_acRobot.HealthSystemReference.m_objtmp_Health_Bar       = Utility.FindTransform(currentTransform,"tmphealthbar").GetComponent<UIProgressBar>();
		m_acRobot.HealthSystemReference.m_objHealth_value         = Utility.FindTransform(currentTransform,"healthvalue").GetComponent<SpriteText>();
		
		m_goSPCam = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("prefabs3D/specialcamera", null, typeof (UnityEngine.Object)));
		m_goSPCam.name = (this.type == RobotType.PLAYER ? "PlayerSPCam_" : "OpponentSPCam_") + m_objRobotInfo.RobotName;
		if(m_goSPCam != null)
		{
			PostProcessing m_objPostprocessing = m_goSPCam.GetComponentInChildren<PostProcessing>();
			if(m_objPostprocessing != null)
			{
				m_objPostprocessing.CopyValuesFromGameCam();
			}
			
		}
		
		//CollisionController
		m_objCc = m_transRobot.gameObject.AddComponent<CollisionController>();
		// Only opponents get an AI controller: slot 0 reads AIConfig/AINew.txt, slot 1 gets
		// default settings, and difficulty starts at 0.
		if(this.type == RobotType.OPPONENT)
		{
			string newAIConfigFile = "AINew";
			NewAIController m_objAIController;
			m_objAIController = m_transRobot.gameObject.AddComponent<NewAIController>();
			m_objAIController.settingsArray[0] = new NewAISettings();
			m_objAIController.settingsArray[0].aiDataFile = Utility.GetFileData("AIConfig/" + newAIConfigFile + ".txt");
			
			m_objAIController.settingsArray[1] = new NewAISettings();
			m_objAIController.RobotBehavior = m_objRobotInfo.RobotBehavior;
			m_objAIController.SetDiffculty(0);
			
			m_acRobot.AIHandler = m_objAIController;
		}
		else{
			m_acRobot.AIHandler = null;
		}
		RootMotionComputer root = m_transRobot.gameObject.AddComponent<RootMotionComputer>();
		if(this.type == RobotType.PLAYER){
			inputContoller = m_transRobot.gameObject.AddComponent<UserInputController>();
			inputContoller.Tag_InitController(m_acRobot);
		}
		
	}
	/// <summary>
	/// Example: 250 current health against 1000 armor gives 25.
	/// </summary>
	public float GetHealthPercentage(){
		return (m_acRobot.HealthSystemReference.CurrentHealth * 100)/(m_objRobotInfo.MyAPS.Armor);
	}
	
	private void SetLeftFootBlobShadows(GameObject BlobShadowGO, Transform RobotTransform)
	{
		GameObject BlobShadowLFootGO = BlobShadowGO.transform.Find("ShadowBlobLFoot").gameObject;
		Transform LFootTrans = Utility.FindTransform(RobotTransform, "Robot L Foot");
		
		BlobShadow m_objLFootBlobShadowScrpt = BlobShadowLFootGO.GetComponent<BlobShadow>();
		m_objLFootBlobShadowScrpt.footTransform = LFootTrans;
		m_objLFootBlobShadowScrpt.RobotTrans = RobotTransform;
	}
	
	private void SetRightFootBlobShadows(GameObject BlobShadowGO, Transform RobotTransform)
	{
		GameObject BlobShadowRFootGO = BlobShadowGO.transform.Find("ShadowBlobRFoot").gameObject;
		Transform RFootTrans = Utility.FindTransform(RobotTransform, "Robot R Foot");
		
		BlobShadow m_objRFootBlobShadowScrpt = BlobShadowRFootGO.GetComponent<BlobShadow>();
		m_objRFootBlobShadowScrpt.footTransform = RFootTrans;
		m_objRFootBlobShadowScrpt.RobotTrans = RobotTransform;
		
	}
	
	/// <summary>
	/// Runs only when Globals.gIsLDBuild is set, and the prefab loads once and is reused
	/// afterwards. Example: robot name Bolt loads
	/// robots_ab/bolt/robot_blobshadows/bolt_blobshadows. m_goParent must be set before this call.
	/// </summary>
	public void InitBlobShadows()
	{
		if (Globals.gIsLDBuild) {

			if(m_goBs == null)
			{
				m_goBs = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource("robots_ab/" + m_objRobotInfo.RobotName.ToLower() + "/robot_blobshadows/" + m_objRobotInfo.RobotName.ToLower() + "_blobshadows", null, typeof (UnityEngine.GameObject)));
			}
			
			SetLeftFootBlobShadows(m_goBs, m_transRobot);
			SetRightFootBlobShadows(m_goBs, m_transRobot);
			m_goBs.transform.parent = m_goParent.transform;
		}
	}
	
	/// <summary>
	/// Radius 0.6 and height 2.4 apply unless a line in Data/capsule_size has the robot name as its
	/// first comma field. Lines starting with # and blank lines are skipped, and the last matching
	/// line wins. Invariant culture makes 0.75 parse the same under any device locale.
	/// </summary>
	public void SetCapsuleSize()
	{
		float radius = 0.6f;
		float height = 2.4f;
		
		TextAsset txtAsset = (TextAsset)AssetBundles.LoadResource("Data/capsule_size", null, typeof (UnityEngine.TextAsset));
		string[] lines = txtAsset.text.Split('\n');
		foreach(string enumLine in lines)
		{
			if(!enumLine.StartsWith("#") && enumLine.Trim() != string.Empty)
			{
				string[] fields = enumLine.Split(',');

				if(fields[0] == m_objRobotInfo.RobotName)
				{
					radius = Convert.ToSingle(fields[1], System.Globalization.CultureInfo.InvariantCulture);
					height = Convert.ToSingle(fields[2], System.Globalization.CultureInfo.InvariantCulture);
				}
			}
		}
		
		m_objCapsuleCollider = m_transRobot.gameObject.AddComponent<CapsuleCollider>();
		m_objCapsuleCollider.height = height;
		// Half the height as center puts the capsule's bottom at the origin: a height of 2.4 gives
		// center y 1.2.
		m_objCapsuleCollider.center = new Vector3(0, m_objCapsuleCollider.height/2.0f, 0);
		m_objCapsuleCollider.radius=radius;
		m_transRobot.gameObject.layer = LayerMask.NameToLayer("CharacterCapsule");
		
	}
}

public class TakeIconSnapShot : MonoBehaviour
{
	private bool bIsScreenShot;
	
	int snapshot_width = 128;
	int snapshot_height = 128;
	
	int slot_no;
	
	void Awake()
	{
		GetComponent<Camera>().enabled = false;		
	}
	
	void LateUpdate ()
	{
		if(bIsScreenShot)
			StartCoroutine(TakeScreenShot ());
	}
	
	/// <summary>
	/// The flag is cleared first so one request gives one capture. The camera renders once into a
	/// temporary texture with a 24-bit depth buffer. Its pixels are read while that texture is
	/// active, and then both targets are reset before the texture is released.
	/// </summary>
	private IEnumerator TakeScreenShot ()
	{
		bIsScreenShot = false;

		Texture2D screenShot = new Texture2D (snapshot_width, snapshot_height, TextureFormat.ARGB32, false);
		
		RenderTexture rt = RenderTexture.GetTemporary(snapshot_width, snapshot_height, 24);
		GetComponent<Camera>().targetTexture = rt;
		// No HDR
        GetComponent<Camera>().hdr = false;
        GetComponent<Camera>().Render();
		
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0,0,snapshot_width, snapshot_height),0,0);
		// No HDR
        GetComponent<Camera>().hdr = false;
        GetComponent<Camera>().targetTexture = null;
		RenderTexture.active = null;

		RenderTexture.ReleaseTemporary(rt);
		byte[] bytes = screenShot.EncodeToPNG ();

		SaveSnapShot(bytes);
		
		yield return new WaitForEndOfFrame ();
		
		Destroy (screenShot);
		
		GetComponent<Camera>().enabled = false;

		if(MainController.m_objCustomRobot != null)
		{
			MainController.m_objCustomRobot.PlayDefaultAnimation();
		}

	}
	
	/// <summary>
	/// True when the squared difference is below 0.0005, meaning within about 0.022. Example: 1.00
	/// and 1.02 give 0.0004, so the result is true.
	/// </summary>
	bool Check (float val1, float val2)
	{
		if (Mathf.Pow (val2 - val1, 2.0f) < 0.0005f) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Drops five characters, then everything from the last slash on, and appends the snapshot
	/// folder. Example: /root/app/files becomes /root/app/, then /root/app, then
	/// /root/app/Documents/CustomRobot/SnapShots/. Substring throws when the path has fewer than
	/// five characters or no slash is left.
	/// </summary>
	void SaveSnapShot (byte[] bytes)
	{
		string path = Application.persistentDataPath;
		
		path = path.Substring( 0 ,path.Length - 5);
		
		path = path.Substring( 0 , path.LastIndexOf("/"));
		
		path += "/Documents/CustomRobot/SnapShots/";
			                    
		if(!System.IO.Directory.Exists(path))
		{
			System.IO.Directory.CreateDirectory(path);
		}

		if(Debug.isDebugBuild)
			Debug.Log(path);
		
		string filename = "ROBOT_ICON_SNAP_" + slot_no + ".png";
		string location = System.IO.Path.Combine(path, filename);
		
		// FileMode.Create overwrites an earlier icon for the same slot.
		System.IO.FileStream fs = new System.IO.FileStream(location, System.IO.FileMode.Create, System.IO.FileAccess.Write);
        fs.Write(bytes, 0, bytes.Length);
		
		if(Debug.isDebugBuild)
			Debug.Log(string.Format ("Took screenshot to: {0}", filename));

		fs.Close();

	}
	
	/// <summary>
	/// Only arms the capture; the render happens in the next LateUpdate.
	/// </summary>
	public void TakeSnap (int slot)
	{
		GetComponent<Camera>().enabled = true;
		slot_no = slot;
		bIsScreenShot = true;
	}
}
