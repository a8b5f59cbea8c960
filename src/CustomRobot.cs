/*
 * Builds and drives a robot model assembled from asset bundles. The constructors load either a
 * whole named robot prefab or a bare skeleton. For skeleton builds, CreateCustomRobotFromParts
 * swaps the bones of six body regions for those of per-part prefabs chosen from CustomRobotData.
 * After each build or part swap, the arena cubemap is pushed into the body materials, light probes
 * are switched on, and paint is applied from the colour pack looked up by the root object's name.
 * Animation clips are loaded on demand, stripped of position curves and played, and Update falls
 * back to the idle clip once a played clip ends; selection outlines and elemental effects work
 * through material keywords and ElementalEffects components on the bones.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Animation slots requested through SetAnimation; DEFAULT (-1) and the count sentinel
/// NUMBER_OF_ANIM_TYPES (11, since INTRO starts at 0) both reach the default branch there and play
/// the idle clip.
/// </summary>
public enum eCustomRobotAnimTypes
{
	DEFAULT = -1,
	INTRO = 0,
	SPECIAL_MOVE_1,
	SPECIAL_MOVE_2,
	SPECIAL_MOVE_3,
	RIPOFF,
	HEAVY_MOVE_1,
	HEAVY_MOVE_2,
	HEAVY_MOVE_3,
	HEAVY_MOVE_4,
	HEAVY_MOVE_5,
	WIN,
	NUMBER_OF_ANIM_TYPES
}

/// <summary>
/// A plain class rather than a component, so Unity never calls its Update; whoever holds an
/// instance must call Update each frame and DestroyRobot when finished with the scene object.
/// </summary>
public class CustomRobot
{
	// drone parts as output from the lab 
	private GameObject objRobot;

	/// <summary>
	/// Bone names looked up under the robot root for each body region; Replace, ChangeSelection and
	/// StartTransformEffect pick one of these six arrays per eBodyPartType, and ReplaceParts looks
	/// for the same names inside the incoming part prefab.
	/// </summary>
	private string[] m_aHeadSubparts = { "Head", "Neck" };
	private string[] m_aChestSubparts = { "UpperSpine", "MidSpine", "LowerSpine", "Pelvis" };
	private string[] m_aRightHandSubparts = { "R_Clavicle", "R_UpperArm", "R_Forearm", "R_Hand" };
	private string[] m_aLeftHandSubparts = { "L_Clavicle", "L_UpperArm", "L_Forearm", "L_Hand" };
	private string[] m_aRightLegSubparts = { "R_Thigh", "R_Calf", "R_Foot", "R_Toe" };
	private string[] m_aLeftLegSubparts = { "L_Thigh", "L_Calf", "L_Foot", "L_Toe" };

	private string m_sPrevAnimName; /// To hold the previous animation name

	private Animation robotAminComp; /// Reference to animation component
	
	/// <summary>
	/// Cubemap asset name under arena_cubemaps, reapplied after every part swap because new parts
	/// arrive with their own materials.
	/// </summary>
	private string m_sCubeMapName = "byor_arena";
	/// <summary>
	/// Flag for the fallback in Update: set false on each frame the last SetAnimation clip is seen
	/// playing, and set back to true when the idle clip is restarted, so idle restarts once per
	/// finished clip.
	/// </summary>
	private bool isAnimationPlayed = true;

	/// <summary>
	/// When false, CreateCustomRobotFromParts and ChangeRobotPart repaint after swapping parts;
	/// only the slot constructor and the doNotPaint argument of the data constructor change it from
	/// true.
	/// </summary>
	private bool bDoNotPaint = true;

	/// <summary>
	/// Part names, leagues and elements indexed by body part number; left null by the first two
	/// constructors.
	/// </summary>
	private CustomRobotData m_objRobotData;
	/// <summary>
	/// Cached by AttachRootMotionWithStanceAnim so ResetAnimation can disable it later.
	/// </summary>
	private RootMotionComputer m_objRootMotionComp;
	
	/// <summary>
	/// Renderers sorted into regions by UpdateMeshRenderers from their lowercase names; the paint
	/// and finish methods iterate these lists, and ResetColortoDefault reads them without
	/// refreshing.
	/// </summary>
	private List<MeshRenderer> HeadPartUpgrade = new List<MeshRenderer>();
	private List<MeshRenderer> HandsPartUpgrade = new List<MeshRenderer>();
	private List<MeshRenderer> LegsPartUpgrade = new List<MeshRenderer>();
	private List<MeshRenderer> TorsoPartUpgrade = new List<MeshRenderer>();
	
	//byor parts
	private bool isPartsAnimated;
	/// <summary>
	/// Created only when isPartsAnimated is set; in that mode replaced bones are queued here
	/// instead of being destroyed, and tempParts index 0 is an empty holder for the clones made at
	/// the end of CreateCustomRobotFromParts.
	/// </summary>
	private AnimateParts animateParts;

	/// <summary>
	/// onElementalEffect gates element attachment in ReplaceParts; enableParticle is passed to
	/// every Attach effect call, and only the data constructor sets it from its argument.
	/// </summary>
	private bool onElementalEffect = true;
	private bool enableParticle = true;
	
	// Constructor
	public CustomRobot(string cubeMapName)
	{
		// Bare skeleton: no parts, robot data or paint, only the cubemap and light probes.
		string strBundlePathFull = "robots_ab/skeleton/prefab/skeleton";
		
		objRobot = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource(strBundlePathFull, null, typeof(GameObject)));
		objRobot.name = "skeleton";
		robotAminComp = objRobot.GetComponent<Animation>();

		m_sCubeMapName = cubeMapName;
		AttachCubeMapToRobot(m_sCubeMapName);
		SetRobotLightProbes(objRobot.transform, true);
	}
	
	/// <summary>
	/// Loads a whole robot prefab rather than a skeleton; with addElementalEffect the variant named
	/// by elementalRobotName is loaded instead of robotName and every mesh gets the element's
	/// effect. The lowercase name given to the root becomes the key for the ownership check and the
	/// colour pack lookup.
	/// </summary>
	public CustomRobot(string robotName, string cubeMapName, bool addElementalEffect, eElement element = eElement.NONE, string elementalRobotName="")
	{
		string strBundlePathFull = string.Empty;
		if(addElementalEffect)
		{
			strBundlePathFull = "robots_ab/" + elementalRobotName.ToLower() + "/fbx/" + elementalRobotName.ToLower();
			objRobot = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource(strBundlePathFull, null, typeof(GameObject)));
			objRobot.name = elementalRobotName.ToLower();
		}
		else
		{
			strBundlePathFull = "robots_ab/" + robotName.ToLower() + "/fbx/" + robotName.ToLower();
		    objRobot = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource(strBundlePathFull, null, typeof(GameObject)));
			objRobot.name = robotName.ToLower();
		}

		if(addElementalEffect)
		{
		    // Runs after the root is named, because AddElementalEffects checks ownership by
		    // objRobot.name.
		    AddElementalEffects(objRobot, element);
		}
		
		robotAminComp = objRobot.GetComponent<Animation>();
		
		m_sCubeMapName = cubeMapName;
		AttachCubeMapToRobot(m_sCubeMapName);
		SetRobotLightProbes(objRobot.transform, true);
		
		// Paints right away, unlike the skeleton builds, which paint only when bDoNotPaint is
		// false.
		ApplyEquippedColor();
	}
	
	// Constructor1-We build Custom drones from slot information(robot name and their parts)
	// This constructor is used in the lab
	public CustomRobot(int slot_no,string cubeMapName)
	{
		// Slot build: the robot data comes from CustomRobotHandler for that slot, and the root
		// takes the custom robot's name.
		string strBundlePathFull = "robots_ab/skeleton/prefab/skeleton";
		
		m_objRobotData = CustomRobotHandler.Instance.GetCustomRobotInfo(slot_no);
		objRobot = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource(strBundlePathFull, null, typeof(GameObject)));
		objRobot.name = m_objRobotData.CustomRobotName;
		robotAminComp = objRobot.GetComponent<Animation>();
		
		m_sCubeMapName = cubeMapName;
		// apply paint
		bDoNotPaint = false;
		// Runs after the root is named, because the paint step inside looks up the colour pack by
		// that name.
		CreateCustomRobotFromParts();
		AttachCubeMapToRobot(m_sCubeMapName);
		SetRobotLightProbes(objRobot.transform, true);
	}
	
	// Constructor2-We build Custom drone from robot parts
	public CustomRobot(CustomRobotData customRobotData, string cubeMapName, bool doNotPaint = true, bool isAnimatedParts = false, bool addElementalEffect = true, bool enableParticle = true)
	{
		// Data build: same skeleton as the slot build, but the caller supplies the data and
		// chooses painting, animated parts, elemental effects and particles; every field is set
		// before CreateCustomRobotFromParts, which reads them all.
		string strBundlePathFull = "robots_ab/skeleton/prefab/skeleton";
		isPartsAnimated = isAnimatedParts;
		m_objRobotData = customRobotData;
		onElementalEffect = addElementalEffect;
		this.enableParticle = enableParticle;
		

		objRobot = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource(strBundlePathFull, null, typeof(GameObject)));
		objRobot.name = m_objRobotData.CustomRobotName;
		robotAminComp = objRobot.GetComponent<Animation>();

		m_sCubeMapName = cubeMapName;
		bDoNotPaint = doNotPaint;
		CreateCustomRobotFromParts();
		AttachCubeMapToRobot(m_sCubeMapName);
		SetRobotLightProbes(objRobot.transform, true);
	}

	/// <summary>
	/// Gives every MeshRenderer's object an ElementalEffects component, reusing one if present, and
	/// attaches the effect for elementType; an element outside the four cases, such as NONE, leaves
	/// the component added but attaches nothing. Here ishead is always false, unlike ReplaceParts.
	/// </summary>
	private void AddElementalEffects(GameObject objRobot, eElement elementType)
	{
		eLeague league = eLeague.BRONZE;
		if (COwnedRobotsInfo.Instance.IsRobotOwned(objRobot.name))
		{
			league = COwnedRobotsInfo.Instance.GetOwnedRobotInfo(objRobot.name).m_eCurrLeague;
		}

		MeshRenderer[] aRendererList = objRobot.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < aRendererList.Length; ++i)
		{
			ElementalEffects effects = aRendererList[i].gameObject.GetComponent<ElementalEffects>();
			if (null == effects)
			{
				effects = aRendererList[i].gameObject.AddComponent<ElementalEffects>();
			}
			
			bool ishead = false;

			switch (elementType)
			{
				case eElement.FIRE:
					effects.AttachFireEffect(ishead, enableParticle);
					break;
					
				case eElement.ICE:
			          effects.AttachIceEffect(ishead, enableParticle);
					break;
					
				case eElement.ELECTRIC:
					effects.AttachElectricEffect(ishead, enableParticle);
					break;
		        case eElement.DARKMATTER:
					effects.AttachDarkMatterEffect(ishead, enableParticle);
					break;
			}
		}
	}
	
	/// <summary>
	/// Swaps the six body regions in turn: index 0 to 5 is cast to eBodyPartType, the part name
	/// comes from GetCustomizedPartName, and the prefab is
	/// robots_ab/&lt;name&gt;/byor_parts/prefabs/&lt;name&gt;_&lt;region&gt;. For example, part abc
	/// with a stored league of 2 (neither BRONZE nor ELEMENTAL), in a region whose enum name is
	/// HEAD, loads robots_ab/abc2/byor_parts/prefabs/abc2_head. A region with an empty name keeps
	/// the skeleton's bones.
	/// </summary>
	public void CreateCustomRobotFromParts()
	{
		// The AnimateParts component is created before any swap so ReplaceParts can queue bones
		// into it; the empty object added first later becomes the parent of the clones.
		if (isPartsAnimated == true)
		{
			animateParts = objRobot.AddComponent<AnimateParts>();
			animateParts.tempParts.Add(new GameObject());
		}
		for (int ePartName = 0; ePartName < 6; ePartName++)
		{
			string type = ((eBodyPartType)ePartName).ToString().ToLower();
			string robotName = GetCustomizedPartName((eBodyPartType)ePartName);
			if (!string.IsNullOrEmpty(robotName))
			{
				string strBundlePathSkull = "robots_ab/" + robotName + "/byor_parts/prefabs/" + robotName + "_" + type;
			
				GameObject replaceWithGO = GameObject.Instantiate(AssetBundles.LoadResource(strBundlePathSkull, null, typeof(GameObject))) as GameObject;
				if (replaceWithGO != null)
				{
					// League and element come from the stored arrays at the same index;
					// bReleaseMem is false, so old materials are not unloaded on this path.
					Replace(robotName, objRobot, replaceWithGO, (eBodyPartType)ePartName, (eLeague)m_objRobotData.CustomRobotPartLeague[ePartName], (eElement)m_objRobotData.CustomRobotPartElement[ePartName], false);
				}
				else
				{
					if (Debug.isDebugBuild)
						Debug.Log("Error while loading " + type);
				}
			}
		}		
		// Applied after all swaps so the materials and renderers of the new parts are covered.
		AttachCubeMapToRobot(m_sCubeMapName);
		SetRobotLightProbes(objRobot.transform, true);
		
		if(bDoNotPaint == false)
		{
			ChangeRobotColor(objRobot.transform);
		}

		// Each queued new bone, from index 1 past the holder, is cloned 100 units above its
		// position and parented under the holder, and its list entry is replaced by the clone;
		// tempParts then holds the clones, not the bones now on the robot.
		if (isPartsAnimated == true && animateParts != null)
		{
			for (int i = 1; i < animateParts.tempParts.Count; ++i)
			{
				GameObject clonedObject = GameObject.Instantiate(animateParts.tempParts[i], animateParts.tempParts[i].transform.position + Vector3.up * 100f, animateParts.tempParts[i].transform.rotation) as GameObject;
				clonedObject.transform.parent = animateParts.tempParts[0].transform;
				animateParts.tempParts[i] = clonedObject;
			}
		}
	}
	
	/// <summary>
	/// Single-part swap at runtime, using the same suffix rule as GetCustomizedPartName: ELEMENTAL
	/// appends the digit 3, and any other non-BRONZE league appends its integer value, so abc at a
	/// league valued 2 becomes abc2. bReleaseMem makes ReplaceParts unload the old bones' materials
	/// before destroying them.
	/// </summary>
	public void ChangeRobotPart(eBodyPartType	ePartName,
		                        string 			robotName,
	                            eLeague 		eLeague = eLeague.BRONZE,
	                            eElement 		elementType = eElement.FIRE,
	                            bool 			bReleaseMem = false)
	{
        if(eLeague == eLeague.ELEMENTAL)
		{
		    robotName += 3;
		}
		else if(eLeague != eLeague.BRONZE)
		    robotName += (int)eLeague;

		string type = ePartName.ToString().ToLower();
		
		string strBundlePathSkull = "robots_ab/" + robotName + "/byor_parts/prefabs/" + robotName + "_" + type;

		GameObject replaceWithGO = GameObject.Instantiate(AssetBundles.LoadResource(strBundlePathSkull, null, typeof(GameObject))) as GameObject;
		if (replaceWithGO != null)
		{
			// The name passed on already carries the league suffix, so the twincities head check
			// in ReplaceParts sees the suffixed form.
			Replace(robotName, objRobot, replaceWithGO, ePartName, eLeague, elementType, bReleaseMem);
		}
        else
        {
			if (Debug.isDebugBuild)
				Debug.Log("Error while loading " + type);
        }
		
		// Cubemap, light probes and paint are redone because the swapped-in part brings fresh
		// materials.
		AttachCubeMapToRobot(m_sCubeMapName);
		SetRobotLightProbes(objRobot.transform, true);

		if(bDoNotPaint == false)
			ChangeRobotColor(objRobot.transform);
	}

	/// <summary>
	/// Adds a RootMotionComputer only when none is cached, then configures it to compute XZ
	/// translation with the child named Robot as pelvis, without applying motion to the root; it
	/// stays enabled until ResetAnimation.
	/// </summary>
	public void AttachRootMotionWithStanceAnim()
	{
		if(objRobot != null)
		{
			if(m_objRootMotionComp == null)
				objRobot.AddComponent<RootMotionComputer>();
			
			m_objRootMotionComp = objRobot.GetComponent<RootMotionComputer>();
			m_objRootMotionComp.enabled = true;
			m_objRootMotionComp.rootNode = objRobot.transform;
			m_objRootMotionComp.anim = robotAminComp;
			m_objRootMotionComp.pelvis = objRobot.transform.Find("Robot");
			m_objRootMotionComp.computationMode = RootMotionComputationMode.XZTranslation;
			m_objRootMotionComp.applyMotion = false;
			m_objRootMotionComp.isDebugMode = false;
		}
	}

	/// <summary>
	/// The idle clip is made the default and added under the name byorinstance, which is the name
	/// Update checks to decide whether idle is running.
	/// </summary>
	public void PlayDefaultAnimation()
	{
		string strClipName = "byorinstance";
		AnimationClip animClipByorInstance = Utility.LoadAnimClipFromAssetBunddle("byor/animation/robot@" + strClipName, strClipName);

		robotAminComp.clip = animClipByorInstance;
		robotAminComp.AddClip(animClipByorInstance, strClipName);

		// remove position curves
		ClearPositionCurves(objRobot.transform);

		robotAminComp.Play(strClipName);
	}
	
	/// <summary>
	/// Stops any current clip before making stance the default; stance is not recorded in
	/// m_sPrevAnimName, so Update replaces it only if an earlier SetAnimation clip left
	/// isAnimationPlayed false.
	/// </summary>
	public void PlayMenuStanceAnimation()
	{
		string strClipName = "stance";
		AnimationClip animClipMenuStanceInstance = Utility.LoadAnimClipFromAssetBunddle("robots/animation/snapshot/robot@stance", strClipName);
		
		robotAminComp.Stop();
		robotAminComp.clip = animClipMenuStanceInstance;
		
		robotAminComp.AddClip(animClipMenuStanceInstance, strClipName);
		
		// remove position curves
		ClearPositionCurves(objRobot.transform);
		
		robotAminComp.Play(strClipName);
	}
	
	/// <summary>
	/// Loads one clip for the requested slot from asset bundles. It first removes the previously
	/// added clip by name so clips do not pile up, and it records the new name for the next call
	/// and for Update. SPECIAL_MOVE_1 to 3 all load the same specialmove1 clip.
	/// </summary>
	public void SetAnimation(eCustomRobotAnimTypes eAnimType, string robotName)
	{
		string strClipName = string.Empty;
		
		if(m_sPrevAnimName != null)
			robotAminComp.RemoveClip(m_sPrevAnimName);
		
		AnimationClip animClip = null;
		
		switch(eAnimType)
		{
		case	eCustomRobotAnimTypes.INTRO:
			strClipName = robotName + "_intro";
			animClip = Utility.LoadAnimClipFromAssetBunddle("robots_ab/" + robotName + "/animation/unique/robot@" + strClipName, strClipName);
			break;
			
		case	eCustomRobotAnimTypes.SPECIAL_MOVE_1:
		case	eCustomRobotAnimTypes.SPECIAL_MOVE_2:	
		case	eCustomRobotAnimTypes.SPECIAL_MOVE_3:
			strClipName = robotName + "_specialmove1";
			animClip = Utility.LoadAnimClipFromAssetBunddle("robots_ab/" + robotName + "/animation/unique/robot@" + strClipName, strClipName);
			break;
				
		case	eCustomRobotAnimTypes.RIPOFF:
			strClipName = robotName + "_ripoff";
			animClip = Utility.LoadAnimClipFromAssetBunddle("robots_ab/" + robotName + "/animation/unique/robot@" + strClipName, strClipName);
			break;
			
		case	eCustomRobotAnimTypes.HEAVY_MOVE_1:
		case	eCustomRobotAnimTypes.HEAVY_MOVE_2:
		case	eCustomRobotAnimTypes.HEAVY_MOVE_3:
		case	eCustomRobotAnimTypes.HEAVY_MOVE_4:
		case	eCustomRobotAnimTypes.HEAVY_MOVE_5:
			strClipName = GetHPClipName(eAnimType);
			// A robot whose name contains bluebot uses the shared action clips for every heavy
			// move; other robots use them only for HEAVY_MOVE_1 and load the rest from their own
			// unique_heavy_moves folder. For example, robot abc with HEAVY_MOVE_3 loads
			// robots/animation/action/unique_heavy_moves/abc/abc@powerfulrighthook.
			if(robotName.ToLower().Contains("bluebot"))
			{
				animClip = Utility.LoadAnimClipFromAssetBunddle("robots/animation/action/robot@" + strClipName, strClipName);
			}
			else
			{
				if(eAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_1)
				{
					animClip = Utility.LoadAnimClipFromAssetBunddle("robots/animation/action/robot@" + strClipName, strClipName);
				}
				else
				{
					animClip = Utility.LoadAnimClipFromAssetBunddle("robots/animation/action/unique_heavy_moves/" + robotName + "/" + robotName + "@" + strClipName, strClipName);	
				}
			}
			break;
			
		case 	eCustomRobotAnimTypes.WIN:
			strClipName = robotName + "_win";
			animClip = Utility.LoadAnimClipFromAssetBunddle("robots_ab/" + robotName + "/animation/unique/robot@" + strClipName, strClipName);
			break;

		// DEFAULT, NUMBER_OF_ANIM_TYPES and any other value play the idle clip.
		default:
			strClipName = "byorinstance";
			animClip = Utility.LoadAnimClipFromAssetBunddle("byor/animation/robot@" + strClipName, strClipName);
			break;
		}
		
		// The clip is added before stripping so it is among the states ClearPositionCurves visits.
		robotAminComp.AddClip(animClip, strClipName);
		m_sPrevAnimName = strClipName;
		
		// remove position curves
		ClearPositionCurves(objRobot.transform);
		
		robotAminComp.Play(strClipName);
	}
	
	/// <summary>
	/// Stops playback, disables root motion and strips position curves from every clip still
	/// attached; the clips themselves stay on the component.
	/// </summary>
	public void ResetAnimation()
	{
		if (robotAminComp.isPlaying)
		{
			robotAminComp.Stop();
		}

		if(m_objRootMotionComp != null)
			m_objRootMotionComp.enabled = false;

		ClearPositionCurves(objRobot.transform);
	}

	public Transform GetRobotTransform()
	{
		return objRobot.transform;
	}
	
	/// <summary>
	/// DestroyImmediate removes the object at once; afterwards objRobot compares equal to null
	/// under Unity's rules, so the null-guarded methods return early.
	/// </summary>
	public void DestroyRobot()
	{
		GameObject.DestroyImmediate(objRobot);
	}
	
	public bool IsAnimating()
	{
	    return robotAminComp.isPlaying;
	}

	/// <summary>
	/// Renaming changes the key ApplyEquippedColor uses to find the colour pack.
	/// </summary>
	public void SetName(string name)
	{
		objRobot.name = name;
	}
	
	/// <summary>
	/// Falls back to idle while the idle clip is not playing. Seeing the last SetAnimation clip
	/// still running marks it unfinished, and the first frame after it stops restarts idle once.
	/// For example, after SetAnimation(WIN) on abc, every frame of abc_win sets isAnimationPlayed
	/// false, and the frame it ends runs PlayDefaultAnimation and sets the flag true.
	/// </summary>
	public void Update() 
	{
		if(robotAminComp != null)
		{
			if(robotAminComp.IsPlaying("byorinstance") == false)
			{
				if(robotAminComp.IsPlaying(m_sPrevAnimName) == true)
				{
					isAnimationPlayed = false;
				}
				else if(isAnimationPlayed == false)
				{
					PlayDefaultAnimation();
					isAnimationPlayed = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Public repaint from the equipped colour pack; it ignores bDoNotPaint.
	/// </summary>
	public void ChangeRobotColor()
	{
		if(objRobot != null)
		{
			ApplyEquippedColor();
		}
	}
	
	//for remove position curve from all animations of uploaded drone
	private void ClearPositionCurves(Transform transRob)
	{
		// Walks every AnimationState on the root's Animation, so every clip added so far is
		// stripped, not only the one about to play.
		Animation animComp = transRob.gameObject.GetComponent<Animation>();
		foreach(AnimationState state in animComp)
		{
			Utility.ClearPositionCurveRecursively(transRob, string.Empty, state.clip);
		}
	}

	/// <summary>
	/// Maps heavy-move slots to shared clip names; HEAVY_MOVE_1 and any other value map to
	/// leftuppercut.
	/// </summary>
	private string GetHPClipName(eCustomRobotAnimTypes eAnimType)
	{
		string strClip = string.Empty;
		
		if( eAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_2 )
		{
			strClip = "aggressiverightpunch";
		}
		else if( eAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_3 )
		{
			strClip = "powerfulrighthook";
		}
		else if( eAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_4 )
		{
			strClip = "powerfulturbo";
		}
		else if( eAnimType == eCustomRobotAnimTypes.HEAVY_MOVE_5 )
		{
			strClip = "doubleuppercut";
		}
		else
		{
			strClip = "leftuppercut";
		}
		
		return strClip;
	}

	/// <summary>
	/// Only MeshRenderer components under the root are changed; other renderer types are not
	/// touched.
	/// </summary>
	private void SetRobotLightProbes(Transform RobTrans, bool LPState)
	{
		MeshRenderer[] aRendererList = RobTrans.GetComponentsInChildren<MeshRenderer>();
		
		foreach(Renderer curRend in aRendererList)
		{
			curRend.useLightProbes = LPState;
		}
	}
	
	/// <summary>
	/// In an LD build the garage cubemap is used whatever name is passed. The texture goes into the
	/// _Cube slot of materials whose names contain _head, _hands, _torso or _legs, skipping any
	/// containing _glow_mat. Renderer.materials returns per-renderer instances, so the change stays
	/// on this robot.
	/// </summary>
	private void AttachCubeMapToRobot(string strCubeMap)
	{
		Texture targetTexture = null;
		if (Globals.gIsLDBuild)
		{
			targetTexture = (Texture)AssetBundles.LoadResource("arena_cubemaps/wrb_garage_ld", null, typeof(Texture));
		}
		else
		{
			targetTexture = (Texture)AssetBundles.LoadResource("arena_cubemaps/" + strCubeMap, null, typeof(Texture));
		}
		
		MeshRenderer[] aRendererList = objRobot.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer rendererObject in aRendererList)
		{
			Material[] aMaterials = rendererObject.materials;
			
			foreach(Material currMaterial in aMaterials)
			{
				if(!currMaterial.name.Contains("_glow_mat"))
				{
					if( currMaterial.name.Contains("_head") == true || 
					    currMaterial.name.Contains("_hands") == true || 
					    currMaterial.name.Contains("_torso") == true || 
					    currMaterial.name.Contains("_legs") == true)
					{
						currMaterial.SetTexture("_Cube", targetTexture);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the part prefab name from the stored base name and league: ELEMENTAL appends 3,
	/// BRONZE appends nothing, and any other league appends its stored integer. Only with BRONZE
	/// does an empty stored name stay empty, which CreateCustomRobotFromParts treats as no part.
	/// </summary>
	private string GetCustomizedPartName(eBodyPartType partName)
	{
		string customizedPartName = m_objRobotData.CustomRobotPartInfo[(int)partName];
			
			if(m_objRobotData.CustomRobotPartLeague[(int)partName] == (int)eLeague.ELEMENTAL)
			{
				customizedPartName += 3;
			}
			else if (m_objRobotData.CustomRobotPartLeague[(int)partName] != (int)eLeague.BRONZE)
			{
				customizedPartName += m_objRobotData.CustomRobotPartLeague[(int)partName];
			}
		return customizedPartName;
	}

	/// <summary>
	/// Collects the skeleton's current bones for the region by name, in the order of the subpart
	/// array, and hands them to ReplaceParts together with the loaded prefab.
	/// </summary>
	private void Replace(string robotName, GameObject objRobot, GameObject replaceWith, eBodyPartType eBodyPart, eLeague eLeague, eElement elementType, bool bReleaseMem)
	{
		if (null == replaceWith || null == objRobot)
			return;

		string[] subparts = null;
		switch (eBodyPart)
		{
			case eBodyPartType.HEAD:
				subparts = m_aHeadSubparts;
				break;
			case eBodyPartType.TORSO:
				subparts = m_aChestSubparts;
				break;
			case eBodyPartType.R_HANDS:
				subparts = m_aRightHandSubparts;
				break;
			case eBodyPartType.L_HANDS:
				subparts = m_aLeftHandSubparts;
				break;
			case eBodyPartType.R_LEGS:
				subparts = m_aRightLegSubparts;
				break;
			case eBodyPartType.L_LEGS:
				subparts = m_aLeftLegSubparts;
				break;
		}

		GameObject[] partsToDelete = null;
		{
			int i = 0;
			int count = subparts.Length;
			partsToDelete = new GameObject[count];
			for (i = 0; i < count; ++i)
			{
				GameObject objSubPart = Utility.FindTransform(objRobot.transform, subparts[i]).gameObject;
				if (objSubPart != null)
				{
					partsToDelete[i] = objSubPart;
				}
			}
		}
		ReplaceParts(robotName, partsToDelete, replaceWith, eLeague, elementType, bReleaseMem);
		partsToDelete = null;
			
	}
	
	/// <summary>
	/// Moves the outline to the new selection. Pass 0 clears TRANSITION_OVERLAY and OUTLINE_OVERLAY
	/// on every material of the previous region. Pass 1 clears TRANSITION_OVERLAY and turns
	/// OUTLINE_OVERLAY on for the new region unless disableEffect is set. If both arguments name
	/// the same region, the second pass wins and the outline ends up on.
	/// </summary>
	public void ChangeSelection(eBodyPartType prevSelectedPart, eBodyPartType newSelectedPart, bool disableEffect = false)
	{
		if (null == objRobot)
			return;

		for (int i = 0; i < 2; ++i)
		{
			eBodyPartType part = (i == 0 ? prevSelectedPart : newSelectedPart);
			string[] subparts = null;
			switch (part)
			{
				case eBodyPartType.HEAD:
					subparts = m_aHeadSubparts;
					break;
				case eBodyPartType.TORSO:
					subparts = m_aChestSubparts;
					break;
				case eBodyPartType.R_HANDS:
					subparts = m_aRightHandSubparts;
					break;
				case eBodyPartType.L_HANDS:
					subparts = m_aLeftHandSubparts;
					break;
				case eBodyPartType.R_LEGS:
					subparts = m_aRightLegSubparts;
					break;
				case eBodyPartType.L_LEGS:
					subparts = m_aLeftLegSubparts;
					break;
			}
			
			for (int j = 0; j < subparts.Length; ++j)
			{
				GameObject objSubPart = Utility.FindTransform(objRobot.transform, subparts[j]).gameObject;
				if (objSubPart != null)
				{
					MeshRenderer[] aRendererList = objSubPart.GetComponentsInChildren<MeshRenderer>();
					if (aRendererList != null)
					{
						for (int k = 0; k < aRendererList.Length; ++k)
						{
							Material[] materials = aRendererList[k].materials;
							foreach (Material mat in materials)
							{
								mat.DisableKeyword("TRANSITION_OVERLAY");
								if (0 == i || disableEffect)
									mat.DisableKeyword("OUTLINE_OVERLAY");
								else
									mat.EnableKeyword("OUTLINE_OVERLAY");
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs the transform effect on every bone of the region, adding an ElementalEffects component
	/// where one is missing.
	/// </summary>
	public void StartTransformEffect(eBodyPartType selectedPart)
	{
		if (null == objRobot)
			return;

		string[] subparts = null;
		switch (selectedPart)
		{
			case eBodyPartType.HEAD:
				subparts = m_aHeadSubparts;
				break;
			case eBodyPartType.TORSO:
				subparts = m_aChestSubparts;
				break;
			case eBodyPartType.R_HANDS:
				subparts = m_aRightHandSubparts;
				break;
			case eBodyPartType.L_HANDS:
				subparts = m_aLeftHandSubparts;
				break;
			case eBodyPartType.R_LEGS:
				subparts = m_aRightLegSubparts;
				break;
			case eBodyPartType.L_LEGS:
				subparts = m_aLeftLegSubparts;
				break;
		}
		
		for (int j = 0; j < subparts.Length; ++j)
		{
			GameObject objSubPart = Utility.FindTransform(objRobot.transform, subparts[j]).gameObject;
			if (objSubPart != null)
			{
				ElementalEffects effects = objSubPart.GetComponent<ElementalEffects>();
				if (null == effects)
				{
					effects = objSubPart.AddComponent<ElementalEffects>();
				}

				effects.TransformEffect();
			}
		}
	}

    /// <summary>
    /// Same pattern on the root object, using the legend variant of the effect.
    /// </summary>
    public void LegendTransformEffect()
    {
		if (null == objRobot)
			return;

		ElementalEffects effects = objRobot.GetComponent<ElementalEffects>();
		if (null == effects)
		{
			effects = objRobot.AddComponent<ElementalEffects>();
		}
		
		effects.LegendTransformEffect();
    }
	
	/// <summary>
	/// For each old bone, finds the bone of the same name inside the incoming prefab and moves it
	/// under the old bone's parent. With no match, an empty placeholder copies the old bone's name,
	/// pose, scale, parent and layer so the skeleton keeps that bone. The old bone is disabled and
	/// destroyed at once, or kept and queued into AnimateParts in animated mode.
	/// </summary>
	private void ReplaceParts(string robotName, GameObject[] oldParts, GameObject replaceWith, eLeague eLeague, eElement elementType, bool bReleaseMem)
	{
		if ( oldParts != null && oldParts.Length > 0 )
		{
			int i = 0;
			int count = oldParts.Length;
			for ( i = 0; i < count; ++i )
			{
				string partName = oldParts[i].gameObject.name;

				Transform t = Utility.FindTransform(replaceWith.transform, partName);

				if ( t != null)
				{
					t.name = oldParts[i].gameObject.name;
					t.parent = oldParts[i].gameObject.transform.parent;

					if (isPartsAnimated == true && animateParts != null)
					{
						animateParts.oldParts.Add(oldParts[i]);
						animateParts.newParts.Add(t.gameObject);
						animateParts.tempParts.Add(t.gameObject);
					}
					else
					{
						oldParts[i].SetActive(false);
						if (bReleaseMem)
						{
							Utility.UnloadRobotMaterial (oldParts[i].transform);
						}
						GameObject.DestroyImmediate( oldParts[i].gameObject );
					}
					// From here oldParts[i] refers to the replacement, so the effect code below
					// works on the new bone.
					oldParts[i] = t.gameObject;
				}
				else
				{
					GameObject piece = new GameObject();
					piece.transform.name = oldParts[i].gameObject.transform.name;
					piece.transform.position = oldParts[i].gameObject.transform.position;
					piece.transform.rotation = oldParts[i].gameObject.transform.rotation;
					piece.transform.localScale = oldParts[i].gameObject.transform.localScale;
					piece.transform.parent = oldParts[i].gameObject.transform.parent;
					piece.layer = oldParts[i].gameObject.layer;


					if (isPartsAnimated == true && animateParts != null)
					{
						animateParts.oldParts.Add(oldParts[i]);
						animateParts.newParts.Add(piece.gameObject);
						animateParts.tempParts.Add(piece.gameObject);
					}
					else
					{
						oldParts[i].SetActive(false);
						if (bReleaseMem)
						{
							Utility.UnloadRobotMaterial (oldParts[i].transform);
						}
						GameObject.DestroyImmediate( oldParts[i].gameObject );
					}
					oldParts[i] = piece;
				}
				
				// Every new bone gets an ElementalEffects component even when effects are off; an
				// element is attached only for ELEMENTAL parts with onElementalEffect set.
				ElementalEffects effect = oldParts[i].gameObject.GetComponent<ElementalEffects>();
				if (null == effect)
				{
					effect = oldParts[i].gameObject.AddComponent<ElementalEffects>();
				}
				if(onElementalEffect)
				{
					bool ishead = false;
					if(m_objRobotData != null)
					{
						// ishead is set only when robot data exists, the bone name equals Head and
						// the robot name contains twincities, as reported by Globals.
						if(Globals.Equals(oldParts[i].gameObject.name, "Head") && Globals.Contains(robotName, "twincities"))
						{
							ishead = true;
						}
					}
					if(eLeague == eLeague.ELEMENTAL)
					{
						switch (elementType)
						{
						case eElement.FIRE:
							effect.AttachFireEffect(ishead, enableParticle);
							break;
						
						case eElement.ICE:
							effect.AttachIceEffect(ishead, enableParticle);
							break;
						
						case eElement.ELECTRIC:
							effect.AttachElectricEffect(ishead, enableParticle);
							break;
						case eElement.DARKMATTER:
							effect.AttachDarkMatterEffect(ishead, enableParticle);
							break;
						}
					}
				}
			}
			// The emptied prefab root is removed with Destroy, which Unity defers to the end of
			// the frame; its matched bones have already been moved onto the robot.
			GameObject.Destroy(replaceWith);
		}
	}
	
	private void ChangeRobotColor(Transform RobotTrans)
	{
		ApplyEquippedColor();
	}
	
	/// <summary>
	/// Rebuilds the four region lists from the renderers under the root. The first matching test
	/// wins, in the order head, arms, legs, torso, and a renderer matching none is left out and
	/// never painted. For example, L_Forearm lowercases to l_forearm and lands in the hands list.
	/// With no root it only logs and leaves the lists as they were.
	/// </summary>
	private void UpdateMeshRenderers()
	{
		if (null != objRobot)
		{
			HeadPartUpgrade.Clear();
			HandsPartUpgrade.Clear();
			LegsPartUpgrade.Clear();
			TorsoPartUpgrade.Clear();
			
			MeshRenderer[] aRendererList = objRobot.transform.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer curRend in aRendererList)
			{
				string rendererName = curRend.name.ToLower();
				if (rendererName.Contains("head") || rendererName.Contains("neck"))
				{
					HeadPartUpgrade.Add(curRend);
				}
				else if (rendererName.Contains("clavicle") || rendererName.Contains("upperarm") || rendererName.Contains("forearm") || rendererName.Contains("hand"))
				{
					HandsPartUpgrade.Add(curRend);
				}
				else if (rendererName.Contains("thigh") || rendererName.Contains("calf") || rendererName.Contains("foot") || rendererName.Contains("toe"))
				{
					LegsPartUpgrade.Add(curRend);
				}
				else if (rendererName.Contains("pelvis") || rendererName.Contains("lowerspine") || rendererName.Contains("midspine") || rendererName.Contains("upperspine"))
				{
					TorsoPartUpgrade.Add(curRend);
				}
			}
		}
		else
		{
			if (Debug.isDebugBuild)
				Debug.Log("MeshRenderers not found !!");
		}
	}

	/// <summary>
	/// Same sorting from a given root, without the null check.
	/// </summary>
	private void UpdateMeshRenderers(Transform RobotTrans)
	{
	    HeadPartUpgrade.Clear();
		HandsPartUpgrade.Clear();
		LegsPartUpgrade.Clear();
		TorsoPartUpgrade.Clear();
		
		MeshRenderer[] aRendererList = RobotTrans.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer curRend in aRendererList)
		{
			string rendererName = curRend.name.ToLower();
			if(rendererName.Contains("head") || rendererName.Contains("neck"))
			{
				HeadPartUpgrade.Add(curRend);
			}
			else if(rendererName.Contains("clavicle") || rendererName.Contains("upperarm") || rendererName.Contains("forearm") || rendererName.Contains("hand"))
			{
				HandsPartUpgrade.Add(curRend);
			}
			else if(rendererName.Contains("thigh") || rendererName.Contains("calf") || rendererName.Contains("foot") || rendererName.Contains("toe"))
			{
				LegsPartUpgrade.Add(curRend);
			}
			else if(rendererName.Contains("pelvis") || rendererName.Contains("lowerspine") || rendererName.Contains("midspine") || rendererName.Contains("upperspine"))
			{
				TorsoPartUpgrade.Add(curRend);
			}
		}
	}

	/// <summary>
	/// Reads the colour pack stored under the root's name and sets the finish first, which also
	/// refreshes the region lists that ResetColortoDefault then uses. Each of the three colour
	/// slots is then either reset, when still at its default, or painted with the saved colour.
	/// </summary>
	private void ApplyEquippedColor()
	{
		if(objRobot != null)
		{
			PlayerRobotInfo robotInfo = new PlayerRobotInfo(objRobot.name);
			
			RobotColorPackInfo robotColorInfo = robotInfo.GetRobotColorPackInfo();
			
			SetTextureType(robotColorInfo.SelectedTexture);
			
			if(robotColorInfo.IsDefaultColorSet(eRobotBodyColorOptions.MAIN_COLOR))
			{
				ResetColortoDefault(eRobotBodyColorOptions.MAIN_COLOR);
			}
			else
			{
				SetPaintcolor(eRobotBodyColorOptions.MAIN_COLOR, robotColorInfo.MainColor);
			}
			
			if(robotColorInfo.IsDefaultColorSet(eRobotBodyColorOptions.SECOND_COLOR))
			{
				ResetColortoDefault(eRobotBodyColorOptions.SECOND_COLOR);
			}
			else
			{
				SetPaintcolor(eRobotBodyColorOptions.SECOND_COLOR, robotColorInfo.SecondColor);
			}
			
			if(robotColorInfo.IsDefaultColorSet(eRobotBodyColorOptions.THIRD_COLOR))
			{
				ResetColortoDefault(eRobotBodyColorOptions.THIRD_COLOR);
			}
			else
			{
				SetPaintcolor(eRobotBodyColorOptions.THIRD_COLOR, robotColorInfo.ThirdColor);
			}
		}
	}

	public void SetPaintcolor(eRobotBodyColorOptions tmp, Color col)
	{
		if(Debug.isDebugBuild)
			Debug.Log("Old Color: " + col);
		
		// Darkens the colour: hack is 0.22r + 0.707g + 0.071b and maxCutoff is 0.75 of it, so
		// every channel is scaled by exactly 0.75 whenever hack is positive, and alpha is
		// untouched. For example, (1, 0.5, 0) gives hack 0.5735 and becomes (0.75, 0.375, 0);
		// black leaves hack at 0 and is unchanged.
		float hack = Vector3.Dot (new Vector3(col.r, col.g, col.b), new Vector3 (0.22f,0.707f,0.071f));
		float maxCutoff = hack * 0.75f;
		if (hack > 0f)
		{
			col.r *= maxCutoff/hack; col.g *= maxCutoff/hack; col.b *= maxCutoff/hack;
		}
		
		if(Debug.isDebugBuild)
			Debug.Log("New Color: " + col);
		
		// The lists are refreshed before the null check; with no root, UpdateMeshRenderers only
		// logs and this method returns.
		UpdateMeshRenderers();
		
		if (null == objRobot)
			return;
		
		// Main and second colours skip materials whose names contain glow; the third colour also
		// writes _Color on glow materials, so glow parts take the third colour. Each non-glow
		// write sets the slot's multiplier to 1, the reverse of ResetColortoDefault.
		switch(tmp)
		{
		case eRobotBodyColorOptions.MAIN_COLOR:
			foreach(MeshRenderer rend in LegsPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_FirstColorMultiplier", 1f);
						materials[i].SetColor("_Color", col);							
					}
				}
			}
			foreach(MeshRenderer rend in TorsoPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_FirstColorMultiplier", 1f);
						materials[i].SetColor("_Color", col);							
					}
				}
			}
			foreach(MeshRenderer rend in HandsPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_FirstColorMultiplier", 1f);
						materials[i].SetColor("_Color", col);					
					}
				}
			}
			foreach(MeshRenderer rend in HeadPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_FirstColorMultiplier", 1f);
						materials[i].SetColor("_Color", col);							
					}
				}
			}
			break;
		case eRobotBodyColorOptions.SECOND_COLOR:
			foreach(MeshRenderer rend in LegsPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_SecondColorMultiplier", 1f);
						materials[i].SetColor("_SecondColor", col);					
					}
				}
			}
			foreach(MeshRenderer rend in TorsoPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_SecondColorMultiplier", 1f);
						materials[i].SetColor("_SecondColor", col);						
					}
				}
			}
			foreach(MeshRenderer rend in HandsPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_SecondColorMultiplier", 1f);
						materials[i].SetColor("_SecondColor", col);						
					}
				}
			}
			foreach(MeshRenderer rend in HeadPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_SecondColorMultiplier", 1f);
						materials[i].SetColor("_SecondColor", col);						
					}
				}
			}
			break;			
		case eRobotBodyColorOptions.THIRD_COLOR:	
			foreach(MeshRenderer rend in LegsPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_ThirdColorMultiplier", 1f);
						materials[i].SetColor("_ThirdColor", col);				
					}
					else
					{
						materials[i].SetColor("_Color", col);				
					}
				}
			}
			foreach(MeshRenderer rend in TorsoPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_ThirdColorMultiplier", 1f);
						materials[i].SetColor("_ThirdColor", col);			
					}
					else
					{
						materials[i].SetColor("_Color", col);				
					}
				}
			}
			foreach(MeshRenderer rend in HandsPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_ThirdColorMultiplier", 1f);
						materials[i].SetColor("_ThirdColor", col);							
					}
					else
					{
						materials[i].SetColor("_Color", col);				
					}
				}
			}
			foreach(MeshRenderer rend in HeadPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_ThirdColorMultiplier", 1f);
						materials[i].SetColor("_ThirdColor", col);						
					}
					else
					{
						materials[i].SetColor("_Color", col);				
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Compares the lowercased name against a fixed list of seven names.
	/// </summary>
	private bool IsLegendRobot(string robotName)
	{
		string[] legendRobots = {"ambush","atom", "midas", "metro", "noisyboy", "twincities", "zeus"};
		for(int i = 0; i < legendRobots.Length; ++i)
		{
			if(legendRobots[i] == robotName.ToLower())
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Turns off the MATTE, GLOSSY, METALLIC and NO_PAINT keywords on every non-glow material, then
	/// turns on the keyword spelled by the enum value in upper case, so a finish set by an earlier
	/// call does not stay on.
	/// </summary>
	public void SetTextureType(eTextureType tmpTextureType)
	{
		UpdateMeshRenderers();
		string type = tmpTextureType.ToString().ToUpper();
		bool legendRobot = IsLegendRobot(objRobot.name);
		foreach(MeshRenderer rend in LegsPartUpgrade)
		{
			Material[] materials = rend.materials;
			for (int i = 0; i < materials.Length; ++i)
			{
				if(!materials[i].name.Contains("glow"))
				{
						materials[i].DisableKeyword("MATTE");
						materials[i].DisableKeyword("GLOSSY");
						materials[i].DisableKeyword("METALLIC");
						materials[i].DisableKeyword("NO_PAINT");

						materials[i].EnableKeyword(type);
				}
			}
		}
		foreach(MeshRenderer rend in TorsoPartUpgrade)
		{
			Material[] materials = rend.materials;
			for (int i = 0; i < materials.Length; ++i)
			{
				if(!materials[i].name.Contains("glow"))
				{
						materials[i].DisableKeyword("MATTE");
						materials[i].DisableKeyword("GLOSSY");
						materials[i].DisableKeyword("METALLIC");
						materials[i].DisableKeyword("NO_PAINT");

						materials[i].EnableKeyword(type);
				}
			}
		}
		foreach(MeshRenderer rend in HandsPartUpgrade)
		{
			Material[] materials = rend.materials;
			for (int i = 0; i < materials.Length; ++i)
			{
				if(!materials[i].name.Contains("glow"))
				{
						materials[i].DisableKeyword("MATTE");
						materials[i].DisableKeyword("GLOSSY");
						materials[i].DisableKeyword("METALLIC");
						materials[i].DisableKeyword("NO_PAINT");

						materials[i].EnableKeyword(type);
				}
			}
		}
		foreach(MeshRenderer rend in HeadPartUpgrade)
		{
			Material[] materials = rend.materials;
			for (int i = 0; i < materials.Length; ++i)
			{
				if(!materials[i].name.Contains("glow"))
				{
						materials[i].DisableKeyword("MATTE");
						materials[i].DisableKeyword("GLOSSY");
						materials[i].DisableKeyword("METALLIC");
						materials[i].DisableKeyword("NO_PAINT");
		
						materials[i].EnableKeyword(type);
				}
			}
		}
	}

	/// <summary>
	/// Sets the chosen slot's multiplier to 0 on non-glow materials and leaves the stored colour as
	/// it is. It uses the region lists as last built, so call it after SetTextureType or
	/// SetPaintcolor has refreshed them, as ApplyEquippedColor does.
	/// </summary>
	public void ResetColortoDefault(eRobotBodyColorOptions tmp)
	{
		switch(tmp)
		{
		case eRobotBodyColorOptions.MAIN_COLOR:	
			foreach(MeshRenderer rend in LegsPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_FirstColorMultiplier", 0f);
					}
				}
			}
			foreach(MeshRenderer rend in TorsoPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_FirstColorMultiplier", 0f);
					}
				}
			}
			foreach(MeshRenderer rend in HandsPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_FirstColorMultiplier", 0f);
					}
				}
			}
			foreach(MeshRenderer rend in HeadPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_FirstColorMultiplier", 0f);
					}
				}
			}
			break;
		case eRobotBodyColorOptions.SECOND_COLOR:
			foreach(MeshRenderer rend in LegsPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_SecondColorMultiplier", 0f);
					}
				}
			}
			foreach(MeshRenderer rend in TorsoPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_SecondColorMultiplier", 0f);
					}
				}
			}
			foreach(MeshRenderer rend in HandsPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_SecondColorMultiplier", 0f);
					}
				}
			}
			foreach(MeshRenderer rend in HeadPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_SecondColorMultiplier", 0f);
					}
				}
			}
			break;			
		case eRobotBodyColorOptions.THIRD_COLOR:	
			foreach(MeshRenderer rend in LegsPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_ThirdColorMultiplier", 0f);
					}
				}
			}
			foreach(MeshRenderer rend in TorsoPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_ThirdColorMultiplier", 0f);
					}
				}
			}
			foreach(MeshRenderer rend in HandsPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_ThirdColorMultiplier", 0f);
					}
				}
			}
			foreach(MeshRenderer rend in HeadPartUpgrade)
			{
				Material[] materials = rend.materials;
				for (int i = 0; i < materials.Length; ++i)
				{
					if(!materials[i].name.Contains("glow"))
					{
						materials[i].SetFloat("_ThirdColorMultiplier", 0f);
					}
				}
			}
			break;
		}
	}
}
