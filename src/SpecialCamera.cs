/*
 * Runs a scripted cinematic camera that takes over from the game camera while a robot plays an
 * intro, win, special move or rip-off sequence. One of the two load methods reads a
 * comma-separated text asset into SpCamAnimTable, which maps each camera state to a list of clip
 * names, then adds those clips to the Animation component. Setting SPCamState stops any running
 * sequence, parks the rig on the robot torso and plays the state's clips in order. Update moves to
 * the next clip as each one ends and hands control back to the game camera after the last. A load
 * method must run before any state is set, because playback reads MyRobotConfiguration and the
 * table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ZalreLia;
public class SpecialCamera : MonoBehaviour {
	RobotConfig 							MyRobotConfiguration;
	Camera									MySpCam;
	Camera 									GameCam;
	
	GameCamera 								hGameCamera;
	eSpCameraState 							spcam_state = eSpCameraState.None;
	public bool 							bSPCamActive = false;
	
	public Dictionary<eSpCameraState, List<string>> SpCamAnimTable	= new Dictionary<eSpCameraState, List<string>>();
		
	public List<string> 					SpCamAnimList;
	public int								SpCamAnimIndex 	 = 0;
	
	FadeInOut								m_objCameraFade = null;
	
	PostProcessing							SpCamPP = null;
	PostProcessing							GameCamPP = null;

   	float									m_fIntroFadeDuration = 0.5f;

	void Start () {
		// The special camera is taken from the first child of this object.
		GameObject SpCamGo = transform.GetChild(0).gameObject;
		if(SpCamGo != null) {
			MySpCam = SpCamGo.GetComponent<Camera>();
			
			//Need PostProcess For SP Cam
			SpCamPP = SpCamGo.GetComponent<PostProcessing>();
		}
		
		// Three units is the resting near clip distance, which Update shortens when the torso gets
		// close.
		MySpCam.nearClipPlane = 3f;

		GameObject GameCamGo = GameObject.Find("Game Camera");
		if(GameCamGo != null) {
			GameCam 		= GameCamGo.GetComponent<Camera>();
			hGameCamera 	= GameCam.GetComponent<GameCamera>();
			
			GameCamPP = GameCamGo.GetComponent<PostProcessing>();
		}
		
		// Start leaves the game camera in charge and the special camera switched off.
		DisableSPCam();
	}
	
	void Update () {
		if (bSPCamActive) {
			// Clips play one at a time in list order; SpCamAnimIndex points at the current clip.
			if (!gameObject.GetComponent<Animation>().IsPlaying(SpCamAnimList[SpCamAnimIndex])) {		//Animation Ended
				SpCamAnimIndex++;
				
				if (SpCamAnimIndex < SpCamAnimList.Count) {
					GetComponent<Animation>().Play(SpCamAnimList[SpCamAnimIndex]);
				} else {
					DisableSPCam();
				}
			} else {
				//Poke to face
				float dist = Vector3.Distance(MyRobotConfiguration.Torso.position, transform.position);
				// Example: with the torso 4.5 units away the near plane becomes 1.5; at 3.05 units
				// it would be 0.05 and is raised to the 0.1 floor; at 6 or more it returns to 3.
				if (dist < 6) {
					dist	-= 3f;
					if (dist < 0.1f) {
						dist = 0.1f;
					}
					
					MySpCam.nearClipPlane = dist;
				} else if (MySpCam.nearClipPlane != 3) {
					MySpCam.nearClipPlane = 3f;
				}
			}
		}
	}
	
	private void PlaySPCam() {
		// The setter has already run DisableSPCam, so None simply leaves the game camera active.
		if(spcam_state == eSpCameraState.None) { return; }
		
		GameCam.enabled 		= false;
		
		MySpCam.enabled 		= true;
		
		//Need Ppost Process for SP Camera
		if(SpCamPP != null)
		{
			SpCamPP.OnEnableSPCam();
		}
		
		bSPCamActive 			= true;
		
		hGameCamera.enabled 	= false;
		
		SpCamAnimList 			= new List<string>();
		// The list is read straight from the table; indexing throws KeyNotFoundException if the
		// data file had no row for this state.
		SpCamAnimList			= SpCamAnimTable[spcam_state];
		SpCamAnimIndex			= 0;

		if(Debug.isDebugBuild) Debug.Log(MyRobotConfiguration.Torso.rotation.eulerAngles);
		
		// The clips animate this object under its parent, so moving the parent onto the torso
		// makes the shots relative to the robot.
		transform.parent.position	= MyRobotConfiguration.Torso.position;
		transform.parent.rotation 	= MyRobotConfiguration.Torso.rotation;
		
		GetComponent<Animation>().Play(SpCamAnimList[SpCamAnimIndex]);
		
		if(spcam_state == eSpCameraState.Intro)
		{
			StartCoroutine("FireIntroEvents");
		}
		
		// Invoke with zero delay applies the same torso pose again after this method returns.
		Invoke("ResetPositionAndRotation", 0);
	}
	
	void ResetPositionAndRotation()
	{
		transform.parent.position	= MyRobotConfiguration.Torso.position;
		transform.parent.rotation 	= MyRobotConfiguration.Torso.rotation;
	}
	
	/// <summary>
	/// Called from Start, at the end of a sequence in Update and on every state change; it stops
	/// all clips and re-enables the game camera and its GameCamera script, and Snap is called on
	/// that script.
	/// </summary>
	private void DisableSPCam() {
		gameObject.GetComponent<Animation>().Stop();
		SpCamAnimIndex = 0;
		
		GameCam.enabled = true;
		MySpCam.enabled = false;
		
		//Back to Game Camera post process
		if(GameCamPP != null)
		{
			// The same OnEnableSPCam method is called here, but on the game camera's
			// PostProcessing component.
			GameCamPP.OnEnableSPCam();
		}
		
		bSPCamActive 		= false;	

		hGameCamera.enabled = true;
		hGameCamera.Snap();

		// Clearing the list is harmless because Update reads it only while bSPCamActive is true.
		SpCamAnimList		= null;
		
		if (Debug.isDebugBuild) Debug.Log("Sp Cam Disabled " + spcam_state);
	}
	
	/// <summary>
	/// Each data line is a key followed by clip names; the key is the lowercased robot name, an
	/// underscore and the lowercased state name, for example name_intro, compared after trimming.
	/// </summary>
	public void LoadCameraAnimations(RobotConfig MyConfig) {
		MyRobotConfiguration = MyConfig;
		
		if(Debug.isDebugBuild) Debug.Log(MyRobotConfiguration.Torso.name);
		
		bool isOpponent = false;
		if(MyRobotConfiguration.Torso.name.Contains("Opponent")) {
			isOpponent = true;
		}
		
		TextAsset textAsset = (TextAsset) AssetBundles.LoadResource("data/special_camera_data/spcam_animfile",null, typeof(TextAsset));
		string[] lines = Globals.Split(textAsset.text, '\n', false);
        
		foreach (string eachline in lines) {
			string[] sArray = eachline.Split(',');
		
			// The loop walks the enum by integer value, so it covers only the states declared
			// between Intro and RipOff.
			for (int i = (int)eSpCameraState.Intro; i <= (int)eSpCameraState.RipOff; i++) {
				
				string	camname = ((eSpCameraState)i).ToString();
				
				if(MyConfig.Robot_Name.Contains("custom_robot")) {
					string[] animfilename = MyConfig.Robot_Name.Split('_');
				}
				
				if (sArray[0].Trim() == (MyConfig.Robot_Name.ToLower() + "_" + camname.ToLower())) {	
					List<string> camclips = new List<string>();
					for (int a = 1; a < sArray.Length; a++) {
						if (sArray[a].Trim() != string.Empty) {
							camclips.Add(sArray[a].Trim());
						}
					}
					
					// Dictionary.Add throws if two lines match the same state or if animations are
					// loaded twice into this component.
					SpCamAnimTable.Add((eSpCameraState)i, camclips);
				}
			}
		}
		
		// Every state in the range needs a table entry here, otherwise indexing throws
		// KeyNotFoundException.
		for (int i = (int)eSpCameraState.Intro; i <= (int)eSpCameraState.RipOff; i++) {
			foreach (string animation in SpCamAnimTable[(eSpCameraState)i]) {
				string AnimClipName = string.Empty;
				AnimationClip clip = null;
				// Clip names containing a special move or ripoff are loaded from spcam_opp@
				// assets; all others come from spcam@ assets.
				if(animation.Contains("specialmove1") || animation.Contains("specialmove2") || animation.Contains("specialmove3") || animation.Contains("ripoff")) {
					AnimClipName 			= "spcam_opp@" + animation;
					
					clip = Utility.LoadAnimClipFromAssetBunddle("robots_ab/" + MyRobotConfiguration.Robot_Name + "/animation/specialcamera/" + AnimClipName, animation, MyRobotConfiguration.Robot_Name);
				} else {
					AnimClipName 			= "spcam@" + animation;
					
					clip = Utility.LoadAnimClipFromAssetBunddle("robots_ab/" + MyRobotConfiguration.Robot_Name + "/animation/specialcamera/" + AnimClipName, animation, MyRobotConfiguration.Robot_Name);
				}
				// The clip is renamed to its table entry so that Play with that name finds it.
				clip.name = animation;

				GetComponent<Animation>().AddClip(clip , animation);
			}
		}
	}
	
	/// <summary>
	/// Variant for custom robots: the key uses the anim file that the robot's custom data assigns
	/// to each state, and all clips come from spcam@ assets under that file's path.
	/// </summary>
	public void LoadCameraAnimationsForBYOR(RobotConfig MyConfig) {
		Debug.Log("1");
		MyRobotConfiguration = MyConfig;
		
		if(Debug.isDebugBuild) Debug.Log(MyRobotConfiguration.Torso.name);
		
		CustomRobotData data = MyConfig.RobotInformation.CustomRobotData;
		
		//Load Dictonary
		TextAsset textAsset = (TextAsset) AssetBundles.LoadResource("data/special_camera_data/spcam_animfile",null, typeof(TextAsset));
		string[] lines = Globals.Split(textAsset.text, '\n', false);
		foreach (string eachline in lines) {
			string[] sArray = eachline.Split(',');
			
			for (int i = (int)eSpCameraState.Intro; i <= (int)eSpCameraState.RipOff; i++) {
				string	camname = ((eSpCameraState)i).ToString();
				
				//Custom Robots
				eCustomRobotAnimTypes type = GetAnimType((eSpCameraState)i);
				string robotAnimfile = data.CustomRobotAnimInfo[(int)type];

				string finalName = "";
				//Specialmovi1 exists in all robots
				if(camname == "SpecialMove1" || camname == "SpecialMove2" || camname == "SpecialMove3") {
					finalName = robotAnimfile.ToLower() + "_specialmove1";
				} else {
					finalName = robotAnimfile.ToLower() + "_" + camname.ToLower();
				}

				if(sArray[0].Trim() == finalName) {	
					List<string> camclips = new List<string>();
					for (int a = 1; a < sArray.Length; a++) {
						if (sArray[a].Trim() != string.Empty) {
							camclips.Add(sArray[a].Trim());
						}
					}
					
					SpCamAnimTable.Add((eSpCameraState)i, camclips);
				}
			}
		}
		
		//Load Camera anims
		Debug.Log("2");
		for (int i = (int)eSpCameraState.Intro; i <= (int)eSpCameraState.RipOff; i++) {
			eCustomRobotAnimTypes type = GetAnimType((eSpCameraState)i);
			Debug.Log("3" + (eSpCameraState)i);
			string robotAnimfile = data.CustomRobotAnimInfo[(int)type];
			
			Debug.Log("4," + (eSpCameraState)i);
			foreach (string animation in SpCamAnimTable[(eSpCameraState)i]) {
				string AnimClipName = string.Empty;
				AnimationClip clip = null;
				
				AnimClipName 			= "spcam@" + animation;
				clip = Utility.LoadAnimClipFromAssetBunddle("robots_ab/" + robotAnimfile + "/animation/specialcamera/" + AnimClipName, animation, robotAnimfile);
				
				clip.name = animation;

				GetComponent<Animation>().AddClip(clip , animation);
			}
		}
	}
	
	/// <summary>
	/// Maps each playable camera state to its custom robot anim type; any other value, None
	/// included, falls back to INTRO.
	/// </summary>
	eCustomRobotAnimTypes GetAnimType(eSpCameraState state) {
		switch(state) {
			case eSpCameraState.Intro:
				return eCustomRobotAnimTypes.INTRO;
			case eSpCameraState.Win:
				return eCustomRobotAnimTypes.WIN;
			case eSpCameraState.SpecialMove1:
				return eCustomRobotAnimTypes.SPECIAL_MOVE_1;
			case eSpCameraState.SpecialMove2:
				return eCustomRobotAnimTypes.SPECIAL_MOVE_2;
			case eSpCameraState.SpecialMove3:
				return eCustomRobotAnimTypes.SPECIAL_MOVE_3;
			case eSpCameraState.RipOff:
				return eCustomRobotAnimTypes.RIPOFF;
		}
		
		return eCustomRobotAnimTypes.INTRO;
	}
	
	/// <summary>
	/// The setter always disables first, so assigning the current state again restarts its sequence
	/// from the first clip.
	/// </summary>
	public eSpCameraState SPCamState {
		get {
			return spcam_state;
		} set {
			DisableSPCam();
			
			spcam_state 		= value;

			if (value != eSpCameraState.None) {
				PlaySPCam();	
			}
		}
	}
	
	public FadeInOut FadeHandle {
		get {
			return m_objCameraFade;
		}
		
		set {
			m_objCameraFade = value;
		}
	}
	
	public void AddFadeEventsToIntro() {
	}

	/// <summary>
	/// Needs FadeHandle to have been set, since m_objCameraFade starts out null.
	/// </summary>
	public void FadeInIntroStart(float fduration) {
		if(Debug.isDebugBuild) Debug.LogError("Fade In Intro animation " + transform.parent.name);
		
		string name = transform.parent.name;
		m_objCameraFade.FadeIn(fduration);
	}

	public void FadeOutIntroEnd(float fduration) {
		if(Debug.isDebugBuild) Debug.LogError("Fade Out Intro animation " + transform.parent.name);

		string name = transform.parent.name;
		m_objCameraFade.FadeOut(fduration);
	}

	/// <summary>
	/// Fades in at the start of the intro, then waits until the fade-out point of the last intro
	/// clip.
	/// </summary>
	IEnumerator FireIntroEvents() {
		FadeInIntroStart(m_fIntroFadeDuration);

		float animLength = 0;
		float fadeDuration = 0;

		// The fade-out is timed against the last intro clip, after the earlier clips. Example: a 2.0 s clip fades out
		// from 1.5 s for 0.5 s; a 0.3 s clip fades at once over 0.3 s.
		string strIntroLastAnimName = SpCamAnimTable[eSpCameraState.Intro][SpCamAnimTable[eSpCameraState.Intro].Count - 1];
		if(GetComponent<Animation>()[strIntroLastAnimName].clip.length > m_fIntroFadeDuration) {
			animLength = GetComponent<Animation>()[strIntroLastAnimName].clip.length - m_fIntroFadeDuration;
			fadeDuration = m_fIntroFadeDuration;
		}
		else {
			animLength = 0;
			fadeDuration = GetComponent<Animation>()[strIntroLastAnimName].clip.length;
		}

		// Example: intro clips of 1.0 s and 2.0 s give a wait of 1.0 + 1.5 = 2.5 s, then a
		// fade-out over 0.5 s.
		for (int i = 0; i < SpCamAnimTable[eSpCameraState.Intro].Count - 1; i++) {
			animLength += GetComponent<Animation>()[SpCamAnimTable[eSpCameraState.Intro][i]].clip.length;
		}

		// WaitForSeconds runs on scaled time, so a changed Time.timeScale shifts when the fade-out
		// starts.
		yield return new WaitForSeconds(animLength);
		
		FadeOutIntroEnd(fadeDuration);
	}

	public void SetTransparent() {
		// Stopping by name works because the coroutine was started with its string name; this
		// cancels a pending fade-out before the fade is forced transparent.
		StopCoroutine("FireIntroEvents");

		m_objCameraFade.SetTransparent();
	}
}
