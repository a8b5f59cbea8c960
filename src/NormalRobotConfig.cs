/*
 * Builds a display robot from its robot info and turns it into a model that can be re-skinned,
 * painted and animated. The constructor sorts every mesh renderer into head, hands, legs and torso
 * lists by its name. These four lists are the shared state that the stage, paint, texture-type and
 * outline methods all walk, so they must be filled first. The constructor then applies the
 * equipped paint and, only when asked, the animated-parts swap. It loads the animation set for the
 * requested mode, then attaches a cubemap and light probes. Every other setup step is skipped when
 * the robot has no transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class NormalRobotConfig : RobotConfig
{
	/// <summary>
	/// Outline width written by the Show*Outline methods; SetOutlineTozero writes 0 instead.
	/// </summary>
	private float outlineWidth = 1.2F;
	
	public NormalRobotConfig (RobotInfo RobInfo,string CubeMapName, eGameAnimationCategoryMode eGameAnimCategory,
	                          bool isAnimatedParts = false, bool addElementalEffect = false,
	                          eElement element = eElement.NONE, string elementalRobotName = "")
		: base(RobInfo)
	{
		CustomRobot robotScript = new CustomRobot(RobInfo.RobotName,CubeMapName,
		                                          addElementalEffect, element,
		                                          elementalRobotName);
		// Everything below hangs off this transform, so a null here leaves the robot with no
		// parts, paint, animations or cubemap.
		Transform RobotTransform = robotScript.GetRobotTransform();
		if(RobotTransform != null)
		{
			// The bone lookups test the root's current name for "metro", so they must run before
			// the rename below.
			IdentifyRobotPartsTransforms(RobotTransform);
			// Fills the four part lists that ApplyRobotEquippedPaintColor and the stage and
			// outline methods iterate; calling those earlier would find empty lists and change
			// nothing.
			GetUpgradePartTransform(RobotTransform);
			RobotTransform.name = Robot_Name;
			ApplyRobotEquippedDecal();
			ApplyRobotEquippedPaintColor();
			// Runs after painting, so the robot's own parts are already coloured when they are
			// paired with skeleton pieces and cloned.
			if(isAnimatedParts)
			{
				AddAnimateParts(RobotTransform.gameObject);
			}
			// GARAGE loads no animations at all. The light info is read in both gameplay and tier
			// victory, and any other mode loads nothing.
			switch(eGameAnimCategory)
			{
			case eGameAnimationCategoryMode.GARAGE:
				break;
			case eGameAnimationCategoryMode.NORMAL_GAMEPLAY:
				// Fills UniqueAnimNames before the animation loaders run.
				LoadRobotUniqueAnimInfo();
				ReadRobotLightAnimInfo();
				LoadBasicAnimations();
				LoadActionAnimations();
				LoadUniqueAnimations();
				LoadTauntAnimation();
				LoadKnockdownAnimation();
				break;
			case eGameAnimationCategoryMode.TIER_VICTORY_SCENE:
				ReadRobotLightAnimInfo();
				LoadTierVictoryAnimation();
				break;
			}
			Texture cubemap = null;
			// The build flag swaps in one fixed cubemap path and ignores CubeMapName. Otherwise,
			// for example, CubeMapName "x" loads "arena_cubemaps/x".
			if(Globals.gIsLDBuild)
			{
				cubemap = (Texture) AssetBundles.LoadResource("arena_cubemaps/wrb_garage_ld", null, typeof(Texture));
			}
			else
			{
				cubemap = (Texture) AssetBundles.LoadResource("arena_cubemaps/" + CubeMapName, null, typeof(Texture));
			}
			AttachCubMapto3DRobot(cubemap, false);
			SetRobotLightProbes(RobotTransform, true);
		}
	}
	
	//This function adds animateparts.cs script only to menu robots and animators.
	private void AddAnimateParts(GameObject myRobot)
	{
		List<GameObject> newParts = new List<GameObject>();
		List<GameObject> oldParts = new List<GameObject>();
		string skeleton_ab_path = "robots_ab/skeleton/prefab/skeleton";
		// A fresh skeleton instance is loaded and created each call; its pieces are moved onto the
		// robot below.
		GameObject skeleton = (GameObject) GameObject.Instantiate(AssetBundles.LoadResource(skeleton_ab_path, null, typeof(GameObject)));
		MeshRenderer[] newPart = skeleton.GetComponentsInChildren<MeshRenderer>();
		MeshRenderer[] oldPart = myRobot.GetComponentsInChildren<MeshRenderer>();
		// The AnimateParts lists filled below hold the pairs and the clones for that component.
		AnimateParts part = myRobot.AddComponent<AnimateParts>();
		// Empty holder object kept at index 0 of tempParts; every clone is parented under it, so
		// Count is never zero inside the loop.
		part.tempParts.Add(new GameObject());
		for(int i = 0; i < oldPart.Length; i++)
		{
			// Finds the first skeleton renderer whose name equals this robot renderer's name; the
			// break keeps it to one match per robot part. Robot parts with no match keep their
			// renderer enabled and get no clone. Skeleton parts that match nothing stay under the
			// skeleton instance.
			for(int j = 0; j < newPart.Length; j++)
			{
				if(oldPart[i].name == newPart[j].name)
				{
					// The skeleton piece takes the robot piece's parent and layer, so it moves
					// with the same bone and is drawn by the same cameras.
					newPart[j].transform.parent = oldPart[i].transform.parent;
					newPart[j].gameObject.layer = oldPart[i].gameObject.layer;
					// oldParts receives the skeleton piece and newParts the robot's own piece, in
					// matching order, so index k in both lists is one pair.
					part.oldParts.Add(newPart[j].gameObject);
					part.newParts.Add(oldPart[i].gameObject);
					// The clone sits 100 units straight above the original with the same rotation,
					// out of view of the robot's own position.
					GameObject tempPart = (GameObject)GameObject.Instantiate(oldPart[i].gameObject, oldPart[i].transform.position + 100 * Vector3.up, oldPart[i].transform.rotation);
					if(part.tempParts.Count != 0)
						tempPart.transform.parent = part.tempParts[0].transform;
					// Only the original renderer is disabled; its GameObject stays active, so the
					// skeleton piece that shares its parent is what shows.
					oldPart[i].enabled = false;
					part.tempParts.Add(tempPart.gameObject);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Keys are character states, values are the robot name plus a suffix; for Robot_Name "metro",
	/// Intro maps to "metro_intro". Each state is added once per call.
	/// </summary>
	void LoadRobotUniqueAnimInfo()
	{
		UniqueAnimNames.Add(CharacterState.Intro, Robot_Name + "_" + "intro");
		UniqueAnimNames.Add(CharacterState.Win,Robot_Name + "_" +"win");
		UniqueAnimNames.Add(CharacterState.SpecialMove1, Robot_Name + "_" +"specialmove1");
		UniqueAnimNames.Add(CharacterState.SpecialMove1Fail, Robot_Name + "_" +"specialmove1fail");	
		UniqueAnimNames.Add(CharacterState.SpecialMove2, Robot_Name + "_" +"specialmove2");
		UniqueAnimNames.Add(CharacterState.SpecialMove2Fail, Robot_Name + "_" +"specialmove2fail");	
		UniqueAnimNames.Add(CharacterState.SpecialMove3, Robot_Name + "_" +"specialmove3");
		UniqueAnimNames.Add(CharacterState.SpecialMove3Fail, Robot_Name + "_" +"specialmove3fail");	
		UniqueAnimNames.Add(CharacterState.RipOff, Robot_Name + "_" +"ripoff");
		UniqueAnimNames.Add(CharacterState.RipOffFail, Robot_Name + "_" +"ripofffail");
	}
	
	/// <summary>
	/// The root transform itself is treated as Torso, and its first child as Pelvis; GetChild(0)
	/// needs at least one child. Both get an Animation component to play clips on.
	/// </summary>
	private void IdentifyRobotPartsTransforms(Transform RobotTrans)
	{
		if(RobotTrans != null)
		{
			Torso = RobotTrans;
			Torso.gameObject.AddComponent<Animation>();
			Pelvis = Torso.GetChild(0);
			Pelvis.gameObject.AddComponent<Animation>();
			// Bone names use a "Metro" prefix when the root name contains "metro", and "Robot"
			// otherwise. For example, Neck is "Metro Neck" or "Robot Neck".
			Neck = (RobotTrans.name.Contains("metro"))?(Utility.FindTransform(RobotTrans,"Metro Neck")):(Utility.FindTransform(RobotTrans,"Robot Neck"));
			L_Arm = (RobotTrans.name.Contains("metro"))?(Utility.FindTransform(RobotTrans,"Metro L Clavicle")):(Utility.FindTransform(RobotTrans,"Robot L Clavicle"));
			R_Arm = (RobotTrans.name.Contains("metro"))?(Utility.FindTransform(RobotTrans,"Metro R Clavicle")):(Utility.FindTransform(RobotTrans,"Robot R Clavicle"));
			L_Leg = (RobotTrans.name.Contains("metro"))?(Utility.FindTransform(RobotTrans,"Metro L Thigh")):(Utility.FindTransform(RobotTrans,"Robot L Thigh"));
			R_Leg = (RobotTrans.name.Contains("metro"))?(Utility.FindTransform(RobotTrans,"Metro R Thigh")):(Utility.FindTransform(RobotTrans,"Robot R Thigh"));
		}
	}
	
	/// <summary>
	/// Each renderer goes into at most one list. The tests run head/neck, then arm words, then leg
	/// words, then pelvis/spine words, and the first match wins. For example, "Robot L Forearm_1"
	/// lowercases to "robot l forearm_1", which contains "forearm" and lands in the hands list. A
	/// name matching none of these is never touched by the stage, paint or outline methods.
	/// </summary>
	private void GetUpgradePartTransform(Transform RobotTrans)
	{
		MeshRenderer[] bodyParts = RobotTrans.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer bodyPart in bodyParts)
		{
			string PartName = bodyPart.name.ToLower();
			if(PartName.Contains("head") || PartName.Contains("neck"))
			{
				HeadPartUpgrade.Add(bodyPart);
			}
			else if(PartName.Contains("clavicle") || PartName.Contains("upperarm") || PartName.Contains("forearm") || PartName.Contains("hand"))
			{
				HandsPartUpgrade.Add(bodyPart);
			}
			else if(PartName.Contains("thigh") || PartName.Contains("calf") || PartName.Contains("foot") || PartName.Contains("toe"))
			{
				LegsPartUpgrade.Add(bodyPart);
			}
			else if(PartName.Contains("pelvis") || PartName.Contains("lowerspine") || PartName.Contains("midspine") || PartName.Contains("upperspine"))
			{
				TorsoPartUpgrade.Add(bodyPart);
			}
		}
	}
	
	/// <summary>
	/// Each region carries three versions of a part, marked "_0", "_1" or "_2" in its name. The two
	/// suffixes picked here are hidden and the remaining one is shown. For the head, stages 0–2
	/// show "_0", stages 3–6 show "_1" and stage 7 shows "_2". A head part with none of the
	/// suffixes is always left active.
	/// </summary>
	private void HeadTextures_Stage(eRobotStage stage)
	{
		string texture_name = string.Empty;
		string texture_name2 = string.Empty;
		switch(stage)
		{
		case eRobotStage.STAGE_0:
			texture_name = "_1";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_1:
			texture_name = "_1";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_2:
			texture_name = "_1";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_3:
			texture_name = "_0";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_4:
			texture_name = "_0";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_5:
			texture_name = "_0";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_6:
			texture_name = "_0";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_7:
			texture_name = "_0";
			texture_name2 = "_1";
			break;
		}
		foreach(MeshRenderer bodyPart in HeadPartUpgrade)
		{
			// SetActive is applied to the whole GameObject, so any child objects under a hidden
			// part are hidden with it.
			if(bodyPart.name.Contains(texture_name) || bodyPart.name.Contains(texture_name2))
			{
				bodyPart.gameObject.SetActive(false);
			}
			else
			{
				bodyPart.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Hands change earliest. Stage 0 shows "_0", stages 1–3 show "_1", and stages 4–7 show "_2".
	/// </summary>
	private void HandsTextures_Stage(eRobotStage stage)
	{
		string texture_name = string.Empty;
		string texture_name2 = string.Empty;
		switch(stage)
		{
		case eRobotStage.STAGE_0:
			texture_name = "_1";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_1:
			texture_name = "_0";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_2:
			texture_name = "_0";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_3:
			texture_name = "_0";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_4:
			texture_name = "_0";
			texture_name2 = "_1";
			break;
		case eRobotStage.STAGE_5:
			texture_name = "_0";
			texture_name2 = "_1";
			break;
		case eRobotStage.STAGE_6:
			texture_name = "_0";
			texture_name2 = "_1";
			break;
		case eRobotStage.STAGE_7:
			texture_name = "_0";
			texture_name2 = "_1";
			break;
		}
		foreach(MeshRenderer bodyPart in HandsPartUpgrade)
		{
			if(bodyPart.name.Contains(texture_name) || bodyPart.name.Contains(texture_name2))
			{
				bodyPart.gameObject.SetActive(false);
			}
			else
			{
				bodyPart.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Torso schedule: stages 0–1 show "_0", stages 2–4 show "_1", and stages 5–7 show "_2".
	/// </summary>
	private void TorsoTextures_Stage(eRobotStage stage)
	{
		string texture_name = string.Empty;
		string texture_name2 = string.Empty;
		switch(stage)
		{
		case eRobotStage.STAGE_0:
			texture_name = "_1";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_1:
			texture_name = "_1";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_2:
			texture_name = "_0";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_3:
			texture_name = "_0";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_4:
			texture_name = "_0";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_5:
			texture_name = "_0";
			texture_name2 = "_1";
			break;
		case eRobotStage.STAGE_6:
			texture_name = "_0";
			texture_name2 = "_1";
			break;
		case eRobotStage.STAGE_7:
			texture_name = "_0";
			texture_name2 = "_1";
			break;
		}
		foreach(MeshRenderer bodyPart in TorsoPartUpgrade)
		{
			if(bodyPart.name.Contains(texture_name) || bodyPart.name.Contains(texture_name2))
			{
				bodyPart.gameObject.SetActive(false);
			}
			else
			{
				bodyPart.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Legs schedule: stages 0–2 show "_0", stages 3–5 show "_1", and stages 6–7 show "_2".
	/// </summary>
	private void LegsTextures_Stage(eRobotStage stage)
	{
		string texture_name = string.Empty;
		string texture_name2 = string.Empty;
		switch(stage)
		{
		case eRobotStage.STAGE_0:
			texture_name = "_1";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_1:
			texture_name = "_1";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_2:
			texture_name = "_1";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_3:
			texture_name = "_0";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_4:
			texture_name = "_0";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_5:
			texture_name = "_0";
			texture_name2 = "_2";
			break;
		case eRobotStage.STAGE_6:
			texture_name = "_0";
			texture_name2 = "_1";
			break;
		case eRobotStage.STAGE_7:
			texture_name = "_0";
			texture_name2 = "_1";
			break;
		}
		foreach(MeshRenderer bodyPart in LegsPartUpgrade)
		{
			if(bodyPart.name.Contains(texture_name) || bodyPart.name.Contains(texture_name2))
			{
				bodyPart.gameObject.SetActive(false);
			}
			else
			{
				bodyPart.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Does nothing unless the festival flag is set. The hat is looked up under Neck, so
	/// IdentifyRobotPartsTransforms must have run first. The asset path is built from the robot
	/// name twice: for "metro" it is "robots_ab/metro/x-mas_hats/metro_hat".
	/// </summary>
	private void LoadChristmaxDecorationHat()
	{
		if(Globals.bIsChristmaxFestivalFlag)
		{
			Transform christmaxHat = (Transform)GameObject.Instantiate((Transform)AssetBundles.LoadResource("robots_ab/" + Robot_Name + "/x-mas_hats/" + Robot_Name + "_hat", null, typeof(Transform)));
			Transform christmaxHatParent = null;
			Transform christmaxHatParent2 = null;
			// "metro" uses its own head bone name. "twincities" gets a second hat on "Head 2".
			// Every other robot uses "Robot Head".
			if(Robot_Name == "metro")
			{
				christmaxHatParent = Utility.FindTransform(Neck, "Metro Head");
				christmaxHatParent2 = null;
			}
			else if(Robot_Name == "twincities")
			{
				christmaxHatParent = Utility.FindTransform(Neck, "Robot Head");
				christmaxHatParent2 = Utility.FindTransform(Neck, "Head 2");
				// The second hat is a copy of the first, made before the first is reparented. It
				// gets a fixed local offset and rotation because it is not placed at zero like the
				// main hat.
				Transform christmaxHat2 = (Transform)GameObject.Instantiate(christmaxHat);
				christmaxHat2.parent = christmaxHatParent2;
				christmaxHat2.localPosition = new Vector3(0.167F, 0.011F, 0.002F);
				christmaxHat2.localRotation = Quaternion.Euler(2.838F, 269.8F, 186.485F);
				SetRobotLightProbes(christmaxHat2, true);
			}
			else
			{
				christmaxHatParent = Utility.FindTransform(Neck, "Robot Head");
				christmaxHatParent2 = null;
			}
			christmaxHat.parent = christmaxHatParent;
			// The main hat sits exactly at its head bone's origin, with its rotation left as
			// instantiated.
			christmaxHat.localPosition = Vector3.zero;
			SetRobotLightProbes(christmaxHat, true);
		}
	}
	
	/// <summary>
	/// Applies the robot equipped decal.
	/// </summary>
	public override void ApplyRobotEquippedDecal()
	{
		//do nothing
	}

	/// <summary>
	/// Loads the robot damage texture.
	/// </summary>    
	public override void LoadRobotDamageTexture()
	{
		//do nothing
	}
	
	public override void ChangeRobotDecal(eCustomizationDecal eDecalToApply)
	{
		//do nothing
	}
	
	/// <summary>
	/// Each colour is given as 0–255 channels divided by 255, so DAMAGE_PLUS becomes (1, 0.53, 0)
	/// and DAMAGE_PLUSPLUS becomes (1, 0.098, 0). Damage buffs tint only the hands, defense buffs
	/// only the torso, and boost, repair and coin buffs the whole body. Both coin buffs pass black.
	/// Any other buff sets no colour.
	/// </summary>
	public override void ApplyBuffColor(eBuff eEquippedBuff)
	{
		if(Debug.isDebugBuild) Debug.Log("Applying Buff Specific Color to Robot Material");
		switch(eEquippedBuff)
		{
		case eBuff.DAMAGE_PLUS:
			SetBuffHandColor(new Color(255.0F / 255.0F, 135.0F / 255.0F, 0));
			break;
		case eBuff.DAMAGE_PLUSPLUS:
			SetBuffHandColor(new Color(255.0F / 255.0F, 25.0F / 255.0F, 0));
			break;
		case eBuff.DEFENSE_PLUS:
			SetBuffTorsoColor(new Color(255.0F / 255.0F, 1, 155.0F / 255.0F));
			break;
		case eBuff.DEFENSE_PLUSPLUS:
			SetBuffTorsoColor(new Color(255.0F / 255.0F, 230.0F / 255.0F, 0));
			break;
		case eBuff.BOOST_PLUS:
			SetBuffAllBodyColor(new Color(0, 210.0F / 255.0F, 255.0F / 255.0F));
			break;
		case eBuff.BOOST_PLUSPLUS:
			SetBuffAllBodyColor(new Color(0, 50.0F / 255.0F, 255.0F / 255.0F));
			break;
		case eBuff.REPAIR_PLUS:
			SetBuffAllBodyColor(new Color(0, 125.0F / 255.0F, 0));
			break;
		case eBuff.REPAIR_PLUSPLUS:
			SetBuffAllBodyColor(new Color(0, 200.0F / 255.0F, 0));
			break;
		case eBuff.COINS_PLUSPLUS:
		case eBuff.COINS_PLUS:
			SetBuffAllBodyColor(new Color(0, 0, 0));
			break;
		}
	}
	
	/// <summary>
	/// DOUBLE_DAMAGE reuses the DAMAGE_PLUSPLUS hand colour and FULL_DEFENSE reuses the
	/// REPAIR_PLUSPLUS body colour. Other tappable buffs set nothing.
	/// </summary>
	public override void ApplyTappableBuffColor(eTappableBuff eActivatedBuff)
	{
		switch(eActivatedBuff)
		{
		case eTappableBuff.DOUBLE_DAMAGE:
			SetBuffHandColor(new Color(255.0F / 255.0F, 25.0F / 255.0F, 0));
			break;
		case eTappableBuff.FULL_DEFENSE:
			SetBuffAllBodyColor(new Color(0, 200.0F / 255.0F, 0));
			break;
		}
	}
	
	/// <summary>
	/// Each region applies its own stage schedule, so the same stage can show different suffixes
	/// per region. Stage 2, for example, shows head "_0", hands "_1", legs "_0" and torso "_1".
	/// </summary>
	public override void ChangeRobotTexture(eRobotStage eRstage)
	{
		HeadTextures_Stage(eRstage);
		HandsTextures_Stage(eRstage);
		LegsTextures_Stage(eRstage);
		TorsoTextures_Stage(eRstage);
	}
	
	/// <summary>
	/// Writes through sharedMaterial, so every renderer using the same material asset gets the
	/// outline, not only this robot's hands.
	/// </summary>
	public override void ShowHandOutline()
	{
		foreach(MeshRenderer bodyPart in HandsPartUpgrade)
		{
			bodyPart.sharedMaterial.SetFloat("_OutlineWidth", outlineWidth);
		}
	}
	
	public override void ShowHeadOutline()
	{
		foreach(MeshRenderer bodyPart in HeadPartUpgrade)
		{
			bodyPart.sharedMaterial.SetFloat("_OutlineWidth", outlineWidth);
		}
	}
	
	public override void ShowLegsOutline()
	{
		foreach(MeshRenderer bodyPart in LegsPartUpgrade)
		{
			bodyPart.sharedMaterial.SetFloat("_OutlineWidth", outlineWidth);
		}
	}
	
	public override void ShowTorsoOutline()
	{
		foreach(MeshRenderer bodyPart in TorsoPartUpgrade)
		{
			bodyPart.sharedMaterial.SetFloat("_OutlineWidth", outlineWidth);
		}
	}
	
	/// <summary>
	/// Clears the outline on all four lists, undoing whichever Show*Outline calls were made.
	/// </summary>
	public override void SetOutlineTozero()
	{
		foreach(MeshRenderer bodyPart in HandsPartUpgrade)
		{
			bodyPart.sharedMaterial.SetFloat("_OutlineWidth", 0);
		}
		foreach(MeshRenderer bodyPart in TorsoPartUpgrade)
		{
			bodyPart.sharedMaterial.SetFloat("_OutlineWidth", 0);
		}
		foreach(MeshRenderer bodyPart in LegsPartUpgrade)
		{
			bodyPart.sharedMaterial.SetFloat("_OutlineWidth", 0);
		}
		foreach(MeshRenderer bodyPart in HeadPartUpgrade)
		{
			bodyPart.sharedMaterial.SetFloat("_OutlineWidth", 0);
		}
	}
	
	/// <summary>
	/// The order matters: the texture keyword is chosen first, then each of the three colour slots.
	/// Each slot is either reset, with its multiplier at 0, or painted, with its multiplier at 1
	/// and the colour set. With no robot info nothing is changed.
	/// </summary>
	public override void ApplyRobotEquippedPaintColor()
	{
		if(m_objRobotInfo == null)
		{
			return;
		}
		
		RobotColorPackInfo objRobotColorPackInfo = m_objRobotInfo.GetRobotColorPackInfo();
		
		SetTextureType(objRobotColorPackInfo.SelectedTexture);
		
		if(objRobotColorPackInfo.IsDefaultColorSet(eRobotBodyColorOptions.MAIN_COLOR))
		{
			ResetColortoDefault(eRobotBodyColorOptions.MAIN_COLOR);
		}
		else
		{
			SetPaintcolor(eRobotBodyColorOptions.MAIN_COLOR, objRobotColorPackInfo.MainColor);
		}
		
		if(objRobotColorPackInfo.IsDefaultColorSet(eRobotBodyColorOptions.SECOND_COLOR))
		{
			ResetColortoDefault(eRobotBodyColorOptions.SECOND_COLOR);
		}
		else
		{
			SetPaintcolor(eRobotBodyColorOptions.SECOND_COLOR, objRobotColorPackInfo.SecondColor);
		}
		
		if(objRobotColorPackInfo.IsDefaultColorSet(eRobotBodyColorOptions.THIRD_COLOR))
		{
			ResetColortoDefault(eRobotBodyColorOptions.THIRD_COLOR);
		}
		else
		{
			SetPaintcolor(eRobotBodyColorOptions.THIRD_COLOR, objRobotColorPackInfo.ThirdColor);
		}

	}
	
	/// <summary>
	/// Materials whose name contains "glow" are skipped for the main and second colours. For the
	/// third colour they take it as their "_Color". The non-glow materials get the slot's
	/// multiplier set to 1 so the colour takes effect.
	/// </summary>
	public override void SetPaintcolor(eRobotBodyColorOptions tmp, Color col)
	{
		switch(tmp)
		{
		case eRobotBodyColorOptions.MAIN_COLOR:
			foreach(MeshRenderer bodyPart in LegsPartUpgrade)
			{
				// renderer.materials yields this renderer's own material instances, so the colour
				// stays on this robot rather than on the shared asset.
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_FirstColorMultiplier", 1.0F);
						mats[i].SetColor("_Color", col);
					}
				}
			}

			foreach(MeshRenderer bodyPart in TorsoPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_FirstColorMultiplier", 1.0F);
						mats[i].SetColor("_Color", col);
					}
				}
			}

			foreach(MeshRenderer bodyPart in HandsPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_FirstColorMultiplier", 1.0F);
						mats[i].SetColor("_Color", col);
					}
				}
			}

			foreach(MeshRenderer bodyPart in HeadPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_FirstColorMultiplier", 1.0F);
						mats[i].SetColor("_Color", col);
					}
				}
			}
			break;
		case eRobotBodyColorOptions.SECOND_COLOR:
			foreach(MeshRenderer bodyPart in LegsPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_SecondColorMultiplier", 1.0F);
						mats[i].SetColor("_SecondColor", col);
					}
				}
			}
			
			foreach(MeshRenderer bodyPart in TorsoPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_SecondColorMultiplier", 1.0F);
						mats[i].SetColor("_SecondColor", col);
					}
				}
			}
			
			foreach(MeshRenderer bodyPart in HandsPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_SecondColorMultiplier", 1.0F);
						mats[i].SetColor("_SecondColor", col);
					}
				}
			}
			
			foreach(MeshRenderer bodyPart in HeadPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_SecondColorMultiplier", 1.0F);
						mats[i].SetColor("_SecondColor", col);
					}
				}
			}
			break;
		case eRobotBodyColorOptions.THIRD_COLOR:
			foreach(MeshRenderer bodyPart in LegsPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_ThirdColorMultiplier", 1.0F);
						mats[i].SetColor("_ThirdColor", col);
					}
					else
					{
						// Glow materials get no multiplier; the third colour replaces their base
						// colour directly.
						mats[i].SetColor("_Color", col);
					}
				}
			}
			
			foreach(MeshRenderer bodyPart in TorsoPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_ThirdColorMultiplier", 1.0F);
						mats[i].SetColor("_ThirdColor", col);
					}
					else
					{
						mats[i].SetColor("_Color", col);
					}
				}
			}
			
			foreach(MeshRenderer bodyPart in HandsPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_ThirdColorMultiplier", 1.0F);
						mats[i].SetColor("_ThirdColor", col);
					}
					else
					{
						mats[i].SetColor("_Color", col);
					}
				}
			}
			
			foreach(MeshRenderer bodyPart in HeadPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_ThirdColorMultiplier", 1.0F);
						mats[i].SetColor("_ThirdColor", col);
					}
					else
					{
						mats[i].SetColor("_Color", col);
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Unlike the enum overload, this one walks every renderer under the given transform, not the
	/// four part lists. It zeroes all three multipliers and restores gloss, shininess and
	/// reflection from the METALLIC values. The values entry is picked by the renderer name: "_1"
	/// is tested before "_2", and anything else uses U0.
	/// </summary>
	public void ResetColortoDefault(Transform RobotTrans)
	{
		MeshRenderer[] bodyParts = RobotTrans.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer bodyPart in bodyParts)
		{
			Material[] mats = bodyPart.materials;
			MaterialPropertyValues values = null;
			
			if(bodyPart.name.Contains("_1"))
			{
				values = ColorProperties.Instance.GetMaterialPropertyValues(Robot_Name, eMaterialIndex.U1, eTextureType.METALLIC);
			}
			else if(bodyPart.name.Contains("_2"))
			{
				values = ColorProperties.Instance.GetMaterialPropertyValues(Robot_Name, eMaterialIndex.U2, eTextureType.METALLIC);
			}
			else
			{
				values = ColorProperties.Instance.GetMaterialPropertyValues(Robot_Name, eMaterialIndex.U0, eTextureType.METALLIC);
			}
			
			for(int i = 0; i < mats.Length; ++i)
			{
				if(!mats[i].name.Contains("glow"))
				{
					mats[i].SetFloat("_FirstColorMultiplier", 0.0F);
					mats[i].SetFloat("_SecondColorMultiplier", 0.0F);
					mats[i].SetFloat("_ThirdColorMultiplier", 0.0F);
					mats[i].SetFloat("_Glosiness", values.glossiness);
					mats[i].SetFloat("_Shininess",values.shinness);
					mats[i].SetFloat("_Reflection",values.reflect_value);
				}
			}
		}
	}
	
	/// <summary>
	/// Only the chosen slot's multiplier drops to 0 on non-glow materials; the stored colour is
	/// left in place. Glow materials are not touched, so a third colour written into their "_Color"
	/// stays.
	/// </summary>
	public override void ResetColortoDefault(eRobotBodyColorOptions tmp)
	{
		switch(tmp)
		{
		case eRobotBodyColorOptions.MAIN_COLOR:
			foreach(MeshRenderer bodyPart in LegsPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_FirstColorMultiplier", 0.0F);
					}
				}				
			}
			
			foreach(MeshRenderer bodyPart in TorsoPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_FirstColorMultiplier", 0.0F);
					}
				}
			}
			
			foreach(MeshRenderer bodyPart in HandsPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_FirstColorMultiplier", 0.0F);
					}
				}
			}
			
			foreach(MeshRenderer bodyPart in HeadPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_FirstColorMultiplier", 0.0F);
					}
				}
			}
			break;
		case eRobotBodyColorOptions.SECOND_COLOR:
			foreach(MeshRenderer bodyPart in LegsPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_SecondColorMultiplier", 0.0F);
					}
				}
			}
			
			foreach(MeshRenderer bodyPart in TorsoPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_SecondColorMultiplier", 0.0F);
					}
				}
			}
			
			foreach(MeshRenderer bodyPart in HandsPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_SecondColorMultiplier", 0.0F);
					}
				}
			}
			
			foreach(MeshRenderer bodyPart in HeadPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_SecondColorMultiplier", 0.0F);
					}
				}
			}
			break;
		case eRobotBodyColorOptions.THIRD_COLOR:
			foreach(MeshRenderer bodyPart in LegsPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_ThirdColorMultiplier", 0.0F);
					}
				}
			}
			
			foreach(MeshRenderer bodyPart in TorsoPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_ThirdColorMultiplier", 0.0F);
					}
				}
			}
			
			foreach(MeshRenderer bodyPart in HandsPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_ThirdColorMultiplier", 0.0F);
					}
				}
			}
			
			foreach(MeshRenderer bodyPart in HeadPartUpgrade)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].SetFloat("_ThirdColorMultiplier", 0.0F);
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// The enum name is uppercased into a shader keyword; METALLIC, for example, becomes
	/// "METALLIC". The four known keywords are disabled before it is enabled, so only the chosen
	/// one stays on. A region is changed only when ColorProperties returns values for
	/// "custom_robot"; the values themselves are not read here.
	/// </summary>
	public override void SetTextureType(eTextureType tmpTextureType)
	{
		string textureName = tmpTextureType.ToString().ToUpper();
		
		foreach(MeshRenderer bodyPart in LegsPartUpgrade)
		{
			MaterialPropertyValues propertyValues  = null;
			propertyValues = ColorProperties.Instance.GetMaterialPropertyValues("custom_robot", eMaterialIndex.U0, tmpTextureType);
			if(propertyValues != null)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						// Glow materials are skipped, so they keep whatever keywords they had.
						mats[i].DisableKeyword("MATTE");
						mats[i].DisableKeyword("GLOSSY");
						mats[i].DisableKeyword("METALLIC");
						mats[i].DisableKeyword("NO_PAINT");
						mats[i].EnableKeyword(textureName);
					}
				}
			}
		}
		
		foreach(MeshRenderer bodyPart in TorsoPartUpgrade)
		{
			MaterialPropertyValues propertyValues  = null;
			propertyValues = ColorProperties.Instance.GetMaterialPropertyValues("custom_robot", eMaterialIndex.U0, tmpTextureType);
			if(propertyValues != null)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].DisableKeyword("MATTE");
						mats[i].DisableKeyword("GLOSSY");
						mats[i].DisableKeyword("METALLIC");
						mats[i].DisableKeyword("NO_PAINT");
						mats[i].EnableKeyword(textureName);
					}
				}
			}
		}
		
		foreach(MeshRenderer bodyPart in HandsPartUpgrade)
		{
			MaterialPropertyValues propertyValues  = null;
			propertyValues = ColorProperties.Instance.GetMaterialPropertyValues("custom_robot", eMaterialIndex.U0, tmpTextureType);
			if(propertyValues != null)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].DisableKeyword("MATTE");
						mats[i].DisableKeyword("GLOSSY");
						mats[i].DisableKeyword("METALLIC");
						mats[i].DisableKeyword("NO_PAINT");
						mats[i].EnableKeyword(textureName);
					}
				}
			}
		}
		
		foreach(MeshRenderer bodyPart in HeadPartUpgrade)
		{
			MaterialPropertyValues propertyValues  = null;
			propertyValues = ColorProperties.Instance.GetMaterialPropertyValues("custom_robot", eMaterialIndex.U0, tmpTextureType);
			if(propertyValues != null)
			{
				Material[] mats = bodyPart.materials;
				for(int i = 0; i < mats.Length; ++i)
				{
					if(!mats[i].name.Contains("glow"))
					{
						mats[i].DisableKeyword("MATTE");
						mats[i].DisableKeyword("GLOSSY");
						mats[i].DisableKeyword("METALLIC");
						mats[i].DisableKeyword("NO_PAINT");
						mats[i].EnableKeyword(textureName);
					}
				}
			}
		}
	}
}
