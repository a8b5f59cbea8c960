/*
 * Builds a robot in the scene from a torso model and five other parts. The part names come from
 * the row in a part data file that matches Robot_Name. The constructor reads that row,
 * instantiates the torso, swaps each part into the torso's bone hierarchy, and applies a cubemap.
 * It then applies decals and a damage texture. Outside the garage it also reads unique animation
 * names and loads the basic, action and unique animations. The part row has to be read before the
 * torso is instantiated, because the asset paths are built from the names it sets.
 */
using UnityEngine;
using System;
using ZalreLia.PricingTool;

public abstract class CustomRobotConfig : RobotConfig
{
	//data members to make a custom Robot
	public string Torso_RobotName;
	public string Neck_RobotName;
	public string L_Arm_RobotName;
	public string R_Arm_RobotName;
	public string L_Leg_RobotName;
	public string R_Leg_RobotName;

	public CustomRobotConfig(
		TextAsset RobotPartDataFile,
		TextAsset RobotUniqueMovesDataFile,
		RobotInfo RobInfo,
		string CubeMapName
	) : base(RobInfo)
	{
		Transform myRobot = null;

		//data files are opened once in gameController
		//read robot part info
		if (ReadRobotPartInfo(ref RobotPartDataFile, Robot_Name))
		{


			// This returns null if the row gave no torso name. In that case no parts, cubemap or
			// animations are set up.
			myRobot = InstantiateTorsoTemplate();
			if (myRobot != null)
			{
				//make robot as per part info
				MakeRobotFromParts(myRobot);
				myRobot.name = Robot_Name;

				// The cubemap is loaded from the arena_cubemaps folder by the given name and
				// attached to the built robot.
				Texture cubeMapTexture = (Texture)AssetBundles.LoadResource("arena_cubemaps/" + CubeMapName, null, typeof(Texture));
				AttachCubMapto3DRobot(cubeMapTexture, false);

        // The garage branch applies only the decal and damage texture. Every other cubemap name
        // also reads the unique animation row and loads the three animation sets.
        if (CubeMapName == "wrb_garage")
        {
          this.ApplyRobotEquippedDecal();
          this.LoadRobotDamageTexture();
        }
        else
        {
          this.ApplyRobotEquippedDecal();
          this.LoadRobotDamageTexture();
          if (ReadRobotUniqueAnimInfo(ref RobotUniqueMovesDataFile))
          {
            if (Debug.isDebugBuild)
              Debug.Log("Read Unique Animation Info for robot " + Robot_Name);
          }
          ReadRobotLightAnimInfo();
          LoadBasicAnimations();
          LoadActionAnimations();
          LoadUniqueAnimations();
        }
      }
		}
	}

	//=================================================================================
	//read robot's part info, every robot is made with one torso and six body parts
	private bool ReadRobotPartInfo(ref TextAsset RobotPartDataFile, string RobotName)
	{
		// Each row is the robot name followed by six part robot names, for the torso, neck, left
		// arm, right arm, left leg and right leg.
		string[] contents = RobotPartDataFile.text.Split('\n');		//assuming '\n' is a newLine character
		string[] commaSplit;
		bool robotInfoFound = false;

		foreach (string line in contents)
		{
			if (line.StartsWith("#"))
				continue;

			commaSplit = line.Split(',');

			// Names are compared after trimming, so a trailing '\r' or spaces do not stop a match.
			// Every matching row is applied, so the last matching row in the file wins.
			if (commaSplit[0].Trim() == RobotName.Trim())
			{
				robotInfoFound = true;
				Robot_Name = RobotName.Trim();
				Torso_RobotName = commaSplit[1].Trim();
				Neck_RobotName = commaSplit[2].Trim();
				L_Arm_RobotName = commaSplit[3].Trim();
				R_Arm_RobotName = commaSplit[4].Trim();
				L_Leg_RobotName = commaSplit[5].Trim();
				R_Leg_RobotName = commaSplit[6].Trim();
			}
		}
		return robotInfoFound;
	}
	//=================================================================================

	//=================================================================================
	//read robot's unique anims
	private bool ReadRobotUniqueAnimInfo(ref TextAsset RobotUniqueMovesDataFile)
	{
		string[] contents = RobotUniqueMovesDataFile.text.Split('\n');		//assuming '\n' is a newLine character
		string[] commaSplit;
		bool robotInfoFound = false;

		foreach (string line in contents)
		{
			if (line.StartsWith("#"))
				continue;

			commaSplit = line.Split(',');

			// This matches against Robot_Name as set by ReadRobotPartInfo, so it depends on that
			// method having run first.
			if (commaSplit[0].Trim() == Robot_Name)
			{
				robotInfoFound = true;
				// Fields 1 to 4 and 7 to 8 are read, and fields 5 and 6 are not. A matching row
				// therefore needs at least nine fields.
				UniqueAnimNames.Add(CharacterState.Intro, commaSplit[1].Trim());
				UniqueAnimNames.Add(CharacterState.Win, commaSplit[2].Trim());
				UniqueAnimNames.Add(CharacterState.SpecialMove1, commaSplit[3].Trim());
				UniqueAnimNames.Add(CharacterState.SpecialMove1Fail, commaSplit[4].Trim());
				UniqueAnimNames.Add(CharacterState.RipOff, commaSplit[7].Trim());
				UniqueAnimNames.Add(CharacterState.RipOffFail, commaSplit[8].Trim());
			}
		}
		return robotInfoFound;
	}
	//=================================================================================

	//=================================================================================
	//instantiate torso and place in the hierarchy
	private Transform InstantiateTorsoTemplate()
	{
		Transform createdRobotTrans = null;
		if (Torso_RobotName != null)
		{
			// The torso is loaded from robots_ab/<name>/fbx/<name>_Torso. An Animation component
			// is added to it and to its first child, which is taken as the pelvis, so both can
			// play clips later.
			createdRobotTrans = UnityEngine.Object.Instantiate((Transform)AssetBundles.LoadResource("robots_ab/" + Torso_RobotName + "/fbx/" + Torso_RobotName+ "_Torso",
				null,typeof(Transform))) as Transform;
			//Set torso
			Torso = createdRobotTrans;
			Torso.gameObject.AddComponent<Animation>();

			//Set pelvis
			Pelvis = Torso.GetChild(0);
			Pelvis.gameObject.AddComponent<Animation>();
		}
		return createdRobotTrans;
	}
	//=================================================================================

	//=================================================================================
	//if there are a total of seven robot items replace torso's exiting robot parts
	private void MakeRobotFromParts(Transform TorsoTrans)
	{
		//if any of the parts is missing return back do nothing
		if (TorsoTrans == null ||
			Neck_RobotName == null ||
			L_Arm_RobotName == null ||
			R_Arm_RobotName == null ||
			L_Leg_RobotName == null ||
			R_Leg_RobotName == null)
			return;


		// Each part is loaded from its own robot's folder with a fixed suffix: _Head, _L_Arm,
		// _R_Arm, _L_Leg or _R_Leg.
		Transform neck = UnityEngine.Object.Instantiate((Transform)AssetBundles.LoadResource("robots_ab/" + Neck_RobotName + "/fbx/" + Neck_RobotName+ "_Head",
			null,typeof(Transform))) as Transform;
		Transform l_arm = UnityEngine.Object.Instantiate((Transform)AssetBundles.LoadResource("robots_ab/" + L_Arm_RobotName + "/fbx/" + L_Arm_RobotName + "_L_Arm",
			null, typeof(Transform))) as Transform;
		Transform r_arm = UnityEngine.Object.Instantiate((Transform)AssetBundles.LoadResource("robots_ab/" + R_Arm_RobotName + "/fbx/" + R_Arm_RobotName + "_R_Arm",
			null, typeof(Transform))) as Transform;
		Transform l_leg = UnityEngine.Object.Instantiate((Transform)AssetBundles.LoadResource("robots_ab/" + L_Leg_RobotName + "/fbx/" + L_Leg_RobotName + "_L_Leg",
			null, typeof(Transform))) as Transform;
		Transform r_leg = UnityEngine.Object.Instantiate((Transform)AssetBundles.LoadResource("robots_ab/" + R_Leg_RobotName + "/fbx/" + R_Leg_RobotName + "_R_Leg",
			null, typeof(Transform))) as Transform;

		if (TorsoTrans!=null)
		{
			//head
			Transform oldNeck = Utility.FindTransform(TorsoTrans, "Robot Neck");
			// Each new part replaces the bone found by its fixed name in the torso. The arm and
			// leg fields are set only when the replacement succeeds.
			if (ReplacePart(neck, ref oldNeck))
			{
				oldNeck=neck;
			}

			//left arm
			Transform oldLArm = Utility.FindTransform(TorsoTrans, "Robot L Clavicle");
			if (ReplacePart(l_arm, ref oldLArm))
			{
				L_Arm = l_arm;
			}

			//right arm
			Transform oldRArm = Utility.FindTransform(TorsoTrans, "Robot R Clavicle");
			if (ReplacePart(r_arm, ref oldRArm))
			{
				R_Arm = r_arm;
			}

			//left leg
			Transform oldLLeg = Utility.FindTransform(TorsoTrans, "Robot L Thigh");
			if (ReplacePart(l_leg, ref oldLLeg))
			{
				L_Leg = l_leg;
			}

			//right leg
			Transform oldRLeg = Utility.FindTransform(TorsoTrans, "Robot R Thigh");
			if (ReplacePart(r_leg, ref oldRLeg))
			{
				R_Leg = r_leg;
			}
		}
	}
	//=================================================================================

	//=================================================================================

	private bool ReplacePart(Transform NewTrans, ref Transform OldTrans)
	{
		bool partReplaced = false;

		//new robot parts in the bundle have no heirarchy attached so can be destroyed and directly
		//parent assigned from the existing torso
		if (OldTrans.parent != null)
		{
			// The new part takes the old bone's parent, name and local position, rotation and
			// scale. Because it keeps the name, later lookups by that bone name find the new part.
			NewTrans.parent = OldTrans.parent;
			NewTrans.name = OldTrans.name;

			//assign the same transform of the old torso's part
			NewTrans.transform.localPosition = OldTrans.transform.localPosition;
			NewTrans.transform.localRotation = OldTrans.transform.localRotation;
			NewTrans.transform.localScale = OldTrans.transform.localScale;

			//detroy old transform
			UnityEngine.Object.Destroy(OldTrans.gameObject);

			// Unity's Destroy takes effect at the end of the frame. If the old bone has no parent,
			// nothing is replaced and the new instance stays unparented at the scene root.
			partReplaced = true;
		}
		else
		{
			partReplaced = false;
		}
		return partReplaced;
	}
	//=================================================================================
}
