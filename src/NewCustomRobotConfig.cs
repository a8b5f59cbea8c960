/*
 * Builds and dresses a user-assembled robot at runtime: a CustomRobot instance makes the model,
 * and this class takes its root transform, adds Animation components to the root and its first
 * child, and sorts the child mesh renderers into head, hands, legs and torso groups by name. Those
 * four renderer groups are the state that every paint, texture-type, outline and buff method
 * afterwards walks, so the constructor fills them before it applies the equipped paint. The
 * constructor then loads a set of animation clips picked by the game animation mode, either
 * tier-victory or full combat, into the root's Animation component. It finishes by loading a cube
 * map and setting light probes. The override methods are the hooks the base RobotConfig exposes to
 * customization screens and gameplay.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
/*
 *@ Brief : This is used to Configure Visual of Custom Robot. This class help to load perticular visual of 3d model selected by user.
*/
public class NewCustomRobotConfig : RobotConfig
{
    /// <summary>
    /// Root transform of the built model; it becomes Torso and is the target of the light-probe
    /// setup.
    /// </summary>
    Transform m_transRobot = null;
    /// <summary>
    /// The built custom robot, created once in the constructor with the cube map name and the
    /// animated-parts, elemental-effect and particle flags passed through unchanged.
    /// </summary>
    CustomRobot m_objRobotData = null;
	/// <summary>
	/// Outline width written by the Show*Outline methods; SetOutlineTozero writes 0 to the same
	/// shader property to hide the outline.
	/// </summary>
	private float outlineWidth = 1.2f;

    /// <summary>
    /// The order of the steps matters: the parts and renderer groups must exist before painting,
    /// and the Animation components added in IdentifyRobotPartsTransforms must exist before any
    /// Load*Animation call uses GetComponent&lt;Animation&gt;().
    /// </summary>
    public NewCustomRobotConfig(RobotInfo RobInfo, string CubeMapName, eGameAnimationCategoryMode eGameAnimCategory, bool isAnimatedParts = false, bool addElementalEffect = true, bool enableParticle=true)
        : base(RobInfo)
    {
        // The model is built from the robot's custom data; the third argument is always true for
        // this class.
        m_objRobotData = new CustomRobot(RobInfo.CustomRobotData, CubeMapName, true, isAnimatedParts, addElementalEffect, enableParticle);
        m_transRobot = m_objRobotData.GetRobotTransform();
        // Adds the Animation components and finds the neck, clavicle and thigh bones that the
        // animation loaders and base class rely on.
        IdentifyRobotPartsTransforms(m_transRobot);
        // Fills the four renderer groups; ApplyRobotEquippedPaintColor on the next line only
        // reaches renderers already in those groups.
        GetUpgradePartTransform(m_transRobot);
        ApplyRobotEquippedPaintColor();

        // Only two modes load clips; any other mode leaves the Animation component empty but still
        // gets the cube map below.
        switch (eGameAnimCategory)
        {
            case eGameAnimationCategoryMode.TIER_VICTORY_SCENE:
                {
                    // Victory scenes load light-animation info and the single tier victory clip,
                    // which also becomes the default clip.
                    ReadRobotLightAnimInfo();
                    LoadTierVictoryAnimation();
                }
                break;
            // Combat needs UniqueAnimNames filled by LoadRobotUniqueAnimInfo before
            // LoadUniqueAnimations reads it, so that call comes first.
            case eGameAnimationCategoryMode.NORMAL_GAMEPLAY:
                {
                    // COMBAT ANIMATIONS
                    LoadRobotUniqueAnimInfo();
                    ReadRobotLightAnimInfo();
                    LoadBasicAnimations();
                    LoadActionAnimations();
                    LoadUniqueAnimations();
                    LoadTauntAnimation();
                    LoadKnockdownAnimation();
                }
                break;
            default:
                break;
        }
        // The cube map is attached in every mode, after the animations, as the last construction
        // step.
        AttachCubeMapToRobot(CubeMapName);
    }

    /// <summary>
    /// Torso is the model root and Pelvis is its first child, so the model is expected to have at
    /// least one child under the root; with a null root none of the part references are set.
    /// </summary>
    void IdentifyRobotPartsTransforms(Transform RobotTrans)
    {
        if (RobotTrans != null)
        {
            Torso = RobotTrans;
            // Torso and Pelvis each get an Animation component here; the clip loaders later add
            // every clip to the Torso one.
            Torso.gameObject.AddComponent<Animation>();
            Pelvis = Torso.GetChild(0);
            Pelvis.gameObject.AddComponent<Animation>();

            #region Rubber Pipe fix for Metro customization
            // The root name decides the bone naming: a root whose name contains lowercase "metro"
            // (a case-sensitive test) uses "Metro …" bone names, any other root uses "Robot …"
            // names; the same test is repeated for each of the five bones.
            Neck = RobotTrans.name.Contains("metro") ? Utility.FindTransform(RobotTrans, "Metro Neck") : Utility.FindTransform(RobotTrans, "Robot Neck");
            L_Arm = RobotTrans.name.Contains("metro") ? Utility.FindTransform(RobotTrans, "Metro L Clavicle") : Utility.FindTransform(RobotTrans, "Robot L Clavicle");
            R_Arm = RobotTrans.name.Contains("metro") ? Utility.FindTransform(RobotTrans, "Metro R Clavicle") : Utility.FindTransform(RobotTrans, "Robot R Clavicle");
            L_Leg = RobotTrans.name.Contains("metro") ? Utility.FindTransform(RobotTrans, "Metro L Thigh") : Utility.FindTransform(RobotTrans, "Robot L Thigh");
            R_Leg = RobotTrans.name.Contains("metro") ? Utility.FindTransform(RobotTrans, "Metro R Thigh") : Utility.FindTransform(RobotTrans, "Robot R Thigh");
            #endregion
        }

    }

    /// <summary>
    /// Sorts every MeshRenderer under the root into one group by a lowercase substring of its name,
    /// so "Robot_L_UpperArm" lands in the hands group.
    /// </summary>
    void GetUpgradePartTransform(Transform RobotTrans)
    {
        MeshRenderer[] meshrenderer_array = RobotTrans.GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer TempMeshRender in meshrenderer_array)
        {
            string temptrans = TempMeshRender.name.ToLower();

            // The branches are checked in order and the first match wins, so a name containing
            // both "neck" and "hand" goes to the head group; renderers matching none of the listed
            // words join no group and are never painted, retextured or outlined.
            if (temptrans.Contains("head") || temptrans.Contains("neck"))
            {
                //Rubber Pipe fix for Metro customization
                HeadPartUpgrade.Add(TempMeshRender);
            }
            else if (temptrans.Contains("clavicle") || temptrans.Contains("upperarm") || temptrans.Contains("forearm") || temptrans.Contains("hand"))
            {
                HandsPartUpgrade.Add(TempMeshRender);
            }
            else if (temptrans.Contains("thigh") || temptrans.Contains("calf") || temptrans.Contains("foot") || temptrans.Contains("toe"))
            {
                LegsPartUpgrade.Add(TempMeshRender);
            }
            else if (temptrans.Contains("pelvis") || temptrans.Contains("lowerspine") || temptrans.Contains("midspine") || temptrans.Contains("upperspine"))
            {
                TorsoPartUpgrade.Add(TempMeshRender);
            }
        }
    }

    /// <summary>
    /// Restores default metallic shading on every renderer under a root: all three color
    /// multipliers go to 0 and gloss, shininess and reflection come from the metallic property
    /// values for Robot_Name.
    /// </summary>
    void ResetColortoDefault(Transform RobotTrans)
    {
        MeshRenderer[] meshrenderer_array = RobotTrans.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer TempMeshRender in meshrenderer_array)
        {
            Material[] matarr = TempMeshRender.materials;
            MaterialPropertyValues matproprtyvalue = null;

            //to get the main defalut metallic material value to reset
            if (TempMeshRender.name.Contains("_1"))
            {
                // The material slot is chosen from the renderer name: a name containing "_1" uses
                // U1, "_2" uses U2, and any other uses U0; "_1" is tested first, so a name
                // containing both uses U1.
                matproprtyvalue = ColorProperties.Instance.GetMaterialPropertyValues(Robot_Name, eMaterialIndex.U1, eTextureType.METALLIC);
            }
            else if (TempMeshRender.name.Contains("_2"))
            {
                matproprtyvalue = ColorProperties.Instance.GetMaterialPropertyValues(Robot_Name, eMaterialIndex.U2, eTextureType.METALLIC);
            }
            else
            {
                matproprtyvalue = ColorProperties.Instance.GetMaterialPropertyValues(Robot_Name, eMaterialIndex.U0, eTextureType.METALLIC);
            }

            for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
            {
                // Materials whose name contains "glow" keep their values; all others, skeleton
                // materials included, are reset.
                if (!matarr[temp_count].name.Contains("glow"))
                {
                    matarr[temp_count].SetFloat("_FirstColorMultiplier", 0);
                    matarr[temp_count].SetFloat("_SecondColorMultiplier", 0);
                    matarr[temp_count].SetFloat("_ThirdColorMultiplier", 0);
                    matarr[temp_count].SetFloat("_Glosiness", matproprtyvalue.glossiness);
                    matarr[temp_count].SetFloat("_Shininess", matproprtyvalue.shinness);
                    matarr[temp_count].SetFloat("_Reflection", matproprtyvalue.reflect_value);
                }
            }
        }
    }

    /// <summary>
    /// Maps each special character state to a clip name made of the robot chosen for that move in
    /// the custom anim info, an underscore and a fixed suffix, e.g. an INTRO entry of "alpha" gives
    /// "alpha_intro".
    /// </summary>
    void LoadRobotUniqueAnimInfo()
    {
        // CustomRobotAnimInfo is indexed by the integer value of eCustomRobotAnimTypes, so it
        // needs an entry for each type read here.
        string robotname = m_objRobotInfo.CustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.INTRO];
        UniqueAnimNames.Add(CharacterState.Intro, robotname + "_" + "intro");

        robotname = m_objRobotInfo.CustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.WIN];
        UniqueAnimNames.Add(CharacterState.Win, robotname + "_" + "win");

        robotname = m_objRobotInfo.CustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.SPECIAL_MOVE_1];
        UniqueAnimNames.Add(CharacterState.SpecialMove1, robotname + "_" + "specialmove1");
        // Each special move registers both a success and a fail clip name built from the same
        // robot prefix.
        UniqueAnimNames.Add(CharacterState.SpecialMove1Fail, robotname + "_" + "specialmove1fail");


        robotname = m_objRobotInfo.CustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.SPECIAL_MOVE_2];
        // The second and third special moves use the "specialmove1" and "specialmove1fail"
        // suffixes as written, so their clip names differ from the first move's only through the
        // robot prefix taken from the anim info.
        UniqueAnimNames.Add(CharacterState.SpecialMove2, robotname + "_" + "specialmove1");
        UniqueAnimNames.Add(CharacterState.SpecialMove2Fail, robotname + "_" + "specialmove1fail");


        robotname = m_objRobotInfo.CustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.SPECIAL_MOVE_3];
        UniqueAnimNames.Add(CharacterState.SpecialMove3, robotname + "_" + "specialmove1");
        UniqueAnimNames.Add(CharacterState.SpecialMove3Fail, robotname + "_" + "specialmove1fail");

        robotname = m_objRobotInfo.CustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.RIPOFF];
        // RipOff and RipOffFail share the RIPOFF robot prefix.
        UniqueAnimNames.Add(CharacterState.RipOff, robotname + "_" + "ripoff");
        UniqueAnimNames.Add(CharacterState.RipOffFail, robotname + "_" + "ripofffail");
    }

    /// <summary>
    /// Loads the cube map texture and hands it to the base class, then turns on light probes for
    /// the model root.
    /// </summary>
    void AttachCubeMapToRobot(string strCubeMap)
    {

        Texture tempcubemap = null;
        // In an LD build the fixed garage cube map is loaded and the strCubeMap argument is not
        // used.
        if (Globals.gIsLDBuild)
        {
            tempcubemap = AssetBundles.LoadResource("arena_cubemaps/wrb_garage_ld", null, typeof(Texture)) as Texture;
        }
        else
        {
            // In other builds the texture comes from "arena_cubemaps/" plus the given name, e.g.
            // "arena_cubemaps/night".
            tempcubemap = AssetBundles.LoadResource("arena_cubemaps/" + strCubeMap, null, typeof(Texture)) as Texture;
        }

        // The texture is passed on even when the load returned null; the false flag is passed as
        // is to the base method.
        AttachCubMapto3DRobot(tempcubemap, false);

        SetRobotLightProbes(m_transRobot, true);
    }

    /*
       * Brief : This is function to load animations.
       */
    void LoadActionAnimations()
    {
        // Reads the action list, one action key per line, and for each key loads an action clip
        // and a matching reaction clip into the Torso Animation component.
        string text = Utility.GetFileData("config/animation/actions.txt");
        string[] Keys = Globals.Split(text, '\n', false);
        foreach (string key in Keys)
        {
            // Lines starting with "#" are skipped, so the file can hold comment lines.
            if (!key.StartsWith("#"))
            {
                string assetbundlename = "robots/animation/action/";
                // Heavy moves that a custom robot can own take their bundle from the robot chosen
                // for that move; every other action comes from the generic per-robot bundle named
                // by Globals.GetAnimName(Robot_Name).
                if (IsUniqueHeavyMove(key))
                {
                    eCustomRobotAnimTypes move_type = GetHPmove(key);
                    string robot_name = m_objRobotInfo.CustomRobotData.CustomRobotAnimInfo[(int)move_type];
                    if (UnityEngine.Debug.isDebugBuild)
                    {
                        Debug.Log("Heavy robot_name :" + robot_name);
                    }
                    // A "bluebot" choice is folded into "common", so it loads from the shared
                    // bundle instead of a unique folder.
                    if (robot_name == "bluebot")
                    {
                        robot_name = "common";
                    }
                    if (!robot_name.Equals("common"))
                    {
                        // For a chosen robot "alpha" and key "slam" this gives
                        // "robots/animation/action/unique_heavy_moves/alpha/alpha@slam".
                        assetbundlename = assetbundlename + "unique_heavy_moves/" + robot_name + "/" + robot_name + "@" + key;
                    }
                    else
                    {
                        // The shared bundle for "slam" is "robots/animation/action/robot@slam".
                        assetbundlename = assetbundlename + "robot" + "@" + key;
                    }
                }
                else
                {
                    assetbundlename = assetbundlename + Globals.GetAnimName(Robot_Name) + "@" + key;
                }

                // A clip that fails to load comes back null and is simply not added; clips are
                // registered under their own clip name.
                AnimationClip actionanim = Utility.LoadAnimClipFromAssetBunddle(assetbundlename, key);
                if (actionanim != null)
                {
                    Torso.gameObject.GetComponent<Animation>().AddClip(actionanim, actionanim.name);
                }
                // The reaction clip is looked up by the animation name for Torso.name, not
                // Robot_Name, with "reaction" appended to both the bundle path and the clip name,
                // e.g. key "slam" loads clip "slamreaction".
                assetbundlename = "robots/animation/reaction/";
                assetbundlename = assetbundlename + Globals.GetAnimName(Torso.name) + "@" + key + "reaction";
                actionanim = Utility.LoadAnimClipFromAssetBunddle(assetbundlename, key + "reaction");
                if (actionanim != null)
                {
                    Torso.gameObject.GetComponent<Animation>().AddClip(actionanim, actionanim.name);
                }
            }
        }
    }

    /// <summary>
    /// Loads one clip for each entry in UniqueAnimNames, so LoadRobotUniqueAnimInfo must have run
    /// first.
    /// </summary>
    void LoadUniqueAnimations()
    {
        foreach (CharacterState key in UniqueAnimNames.Keys)
        {
            #region Vars
            // The stored name serves both as the clip name to load and as the tail of the bundle
            // path.
            string animationname_withoutprefix = UniqueAnimNames[key];
            string animclipname = UniqueAnimNames[key];

            // to get bundle name
            string robotname = "atom";

            #endregion

            // Entries with an empty name load nothing.
            if (animclipname != string.Empty)
            {
                // The switch picks the robot folder for each state, and fail states share the
                // folder of their move; a state not listed keeps the "atom" folder set above.
                switch (key)
                {
                    case CharacterState.Intro:
                        robotname = m_objRobotInfo.CustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.INTRO];
                        break;
                    case CharacterState.Win:
                        robotname = m_objRobotInfo.CustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.WIN];
                        break;
                    case CharacterState.RipOff:
                    case CharacterState.RipOffFail:
                        robotname = m_objRobotInfo.CustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.RIPOFF];
                        break;
                    case CharacterState.SpecialMove1:
                    case CharacterState.SpecialMove1Fail:
                        robotname = m_objRobotInfo.CustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.SPECIAL_MOVE_1];
                        break;
                    case CharacterState.SpecialMove2:
                    case CharacterState.SpecialMove2Fail:
                        robotname = m_objRobotInfo.CustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.SPECIAL_MOVE_2];
                        break;
                    case CharacterState.SpecialMove3:
                    case CharacterState.SpecialMove3Fail:
                        robotname = m_objRobotInfo.CustomRobotData.CustomRobotAnimInfo[(int)eCustomRobotAnimTypes.SPECIAL_MOVE_3];
                        break;
                    default:
                        break;
                }

                #region define asset bundle
                // For Intro with robot "alpha" and name "alpha_intro" the path is
                // "robots_ab/alpha/animation/unique/robot@alpha_intro".
                animationname_withoutprefix = "robots_ab/" + robotname + "/animation/unique/" + "robot" + "@" + animationname_withoutprefix;
                #endregion

                #region Load animations
                // Unlike the action loader, the robot name is passed as a third argument to the
                // load call.
                AnimationClip animClip = Utility.LoadAnimClipFromAssetBunddle(animationname_withoutprefix, animclipname, robotname);
                if (animClip != null)
                {
                    Torso.gameObject.GetComponent<Animation>().AddClip(animClip, animClip.name);
                }
                #endregion
            }
        }
    }

    /// <summary>
    /// Loads the single in-fight taunt clip from a fixed path and adds it to Torso under its own
    /// name.
    /// </summary>
    void LoadTauntAnimation()
    {
        string animationname_withoutprefix = "infighttaunt";
        string animclipname = "infighttaunt";

        if (animclipname != string.Empty)
        {
            string robotname = "atom";
            #region define asset bundle
            // The folder is always "atom", so the bundle path is
            // "robots_ab/atom/animation/taunt/robot@infighttaunt" for every custom robot, while
            // Robot_Name is what goes into the load call.
            animationname_withoutprefix = "robots_ab/" + robotname + "/animation/taunt/" + "robot" + "@" + animationname_withoutprefix;
            #endregion

            #region Load animations
            AnimationClip animClip = Utility.LoadAnimClipFromAssetBunddle(animationname_withoutprefix, animclipname, Robot_Name);
            if (animClip != null)
            {
                Torso.gameObject.GetComponent<Animation>().AddClip(animClip, animClip.name);
            }
            #endregion
        }
    }

    /// <summary>
    /// Loads the victory clip for the tournament tier currently selected and makes it the default
    /// clip of the Torso Animation component.
    /// </summary>
    void LoadTierVictoryAnimation()
    {
        string animationname_withoutprefix = null;
        string animclipname = null;

        // The shared field is set here so other code can play the clip by this name.
        m_strTierVictoryAnimation = "victory";

        // For SelectedTier 2 the path is
        // "robots/animation/victory_animations/tier2/robot@victory".
        animationname_withoutprefix = "robots/animation/" + "victory_animations" + "/" + "tier" + Tournament.Instance.SelectedTier + "/" + "robot" + "@" + m_strTierVictoryAnimation;
        animclipname = m_strTierVictoryAnimation;

        #region Load animations

        AnimationClip animClip = Utility.LoadAnimClipFromAssetBunddle(animationname_withoutprefix, animclipname);

        if (animClip != null)
        {
            // The clip is stored under "victory" rather than its asset name and also set as
            // Animation.clip, so a play call without a name starts it; if loading fails, neither
            // step happens.
            Torso.gameObject.GetComponent<Animation>().AddClip(animClip, m_strTierVictoryAnimation);
            Torso.gameObject.GetComponent<Animation>().clip = animClip;
        }
        #endregion
    }

    /*
     * Brief :Enable inflate effect of outline for indicated robot part
     */
    public override void ShowHandOutline()
    {
        // Writes to sharedMaterial, the material asset itself, so the width change reaches every
        // renderer that shares it, not only this robot's hands; the other Show methods do not
        // clear outlines already shown.
        foreach (MeshRenderer mesh in HandsPartUpgrade)
        {
            mesh.sharedMaterial.SetFloat("_OutlineWidth", outlineWidth);
        }
    }

    public override void ShowHeadOutline()
    {
        // Same as the hands outline, applied to the head group's shared materials.
        foreach (MeshRenderer mesh in HeadPartUpgrade)
        {
            mesh.sharedMaterial.SetFloat("_OutlineWidth", outlineWidth);
        }
    }

    public override void ShowLegsOutline()
    {
        // Same as the hands outline, applied to the legs group's shared materials.
        foreach (MeshRenderer mesh in LegsPartUpgrade)
        {
            mesh.sharedMaterial.SetFloat("_OutlineWidth", outlineWidth);
        }
    }

    public override void ShowTorsoOutline()
    {
        // Same as the hands outline, applied to the torso group's shared materials.
        foreach (MeshRenderer mesh in TorsoPartUpgrade)
        {
            mesh.sharedMaterial.SetFloat("_OutlineWidth", outlineWidth);
        }
    }

    /*
     * Brief :This make outline width to 0 so no effect of outline on robot after selecting perticular part.
     */
    public override void SetOutlineTozero()
    {
        // Clears all four groups, so calling this before a Show method leaves only that one group
        // outlined.
        foreach (MeshRenderer mesh in HandsPartUpgrade)
        {
            mesh.sharedMaterial.SetFloat("_OutlineWidth", 0);
        }

        foreach (MeshRenderer mesh in TorsoPartUpgrade)
        {
            mesh.sharedMaterial.SetFloat("_OutlineWidth", 0);
        }

        foreach (MeshRenderer mesh in LegsPartUpgrade)
        {
            mesh.sharedMaterial.SetFloat("_OutlineWidth", 0);
        }

        foreach (MeshRenderer mesh in HeadPartUpgrade)
        {
            mesh.sharedMaterial.SetFloat("_OutlineWidth", 0);
        }
    }

    /*
     * Brief :This function is used for applying pant color from equipted pant set by user
     */
    public override void ApplyRobotEquippedPaintColor()
    {
        // Without robot info there is no color pack to read, so nothing is painted.
        if (m_objRobotInfo == null)
        {
            return;
        }

        RobotColorPackInfo curRobotColorPackInfo = m_objRobotInfo.GetRobotColorPackInfo();

        // The texture type goes first so that the shader keyword is chosen before the color slots
        // are written.
        SetTextureType(curRobotColorPackInfo.SelectedTexture);

        // Each of the three color slots is handled on its own: a default slot has its multiplier
        // set to 0, any other slot is painted with the stored color.
        if (curRobotColorPackInfo.IsDefaultColorSet(eRobotBodyColorOptions.MAIN_COLOR))
        {
            ResetColortoDefault(eRobotBodyColorOptions.MAIN_COLOR);
        }
        else
        {
            SetPaintcolor(eRobotBodyColorOptions.MAIN_COLOR, curRobotColorPackInfo.MainColor);
        }

        if (curRobotColorPackInfo.IsDefaultColorSet(eRobotBodyColorOptions.SECOND_COLOR))
        {
            ResetColortoDefault(eRobotBodyColorOptions.SECOND_COLOR);
        }
        else
        {
            SetPaintcolor(eRobotBodyColorOptions.SECOND_COLOR, curRobotColorPackInfo.SecondColor);
        }
        if (curRobotColorPackInfo.IsDefaultColorSet(eRobotBodyColorOptions.THIRD_COLOR))
        {
            ResetColortoDefault(eRobotBodyColorOptions.THIRD_COLOR);
        }
        else
        {
            SetPaintcolor(eRobotBodyColorOptions.THIRD_COLOR, curRobotColorPackInfo.ThirdColor);
        }
    }

    /// <summary>
    /// Darkens the chosen color, then writes it into one of three color slots on the materials of
    /// all four part groups.
    /// </summary>
    public override void SetPaintcolor(eRobotBodyColorOptions tmp, Color col)
    {

        if (UnityEngine.Debug.isDebugBuild)
        {
            Debug.Log("Old Color: " + col);
        }

        // Sets the robot colors to approx HSV Value of 75%
        var luminance = Vector3.Dot(new Vector3(col.r, col.g, col.b), new Vector3(0.2200f, 0.7070f, 0.0710f));
        var finalLuminance = luminance * 0.75f;
        // Pure black has luminance 0, and this guard skips the division so black stays black;
        // alpha is never changed.
        if (luminance > 0f)
        {
            col.r = col.r * finalLuminance / luminance;
            col.g = col.g * finalLuminance / luminance;
            col.b = col.b * finalLuminance / luminance;
        }

        if (UnityEngine.Debug.isDebugBuild)
        {
            Debug.Log("New Color: " + col);
        }

        // Unity's materials property gives this renderer's own material instances, so these writes
        // do not alter the shared assets that the outline code touches.
        switch (tmp)
        {
            // The main color enables _FirstColorMultiplier and writes _Color on every material
            // whose name has neither "glow" nor "skeleton".
            case eRobotBodyColorOptions.MAIN_COLOR:
                foreach (MeshRenderer mesh in LegsPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetFloat("_FirstColorMultiplier", 1f);
                            matarr[temp_count].SetColor("_Color", col);
                        }
                    }
                }
                foreach (MeshRenderer mesh in TorsoPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetFloat("_FirstColorMultiplier", 1f);
                            matarr[temp_count].SetColor("_Color", col);
                        }
                    }
                }
                foreach (MeshRenderer mesh in HandsPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetFloat("_FirstColorMultiplier", 1f);
                            matarr[temp_count].SetColor("_Color", col);
                        }
                    }
                }
                foreach (MeshRenderer mesh in HeadPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetFloat("_FirstColorMultiplier", 1f);
                            matarr[temp_count].SetColor("_Color", col);
                        }
                    }
                }
                break;

            // The second color enables _SecondColorMultiplier and writes _SecondColor under the
            // same glow and skeleton exclusion.
            case eRobotBodyColorOptions.SECOND_COLOR:
                foreach (MeshRenderer mesh in LegsPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetFloat("_SecondColorMultiplier", 1f);
                            matarr[temp_count].SetColor("_SecondColor", col);
                        }

                    }
                }
                foreach (MeshRenderer mesh in TorsoPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetFloat("_SecondColorMultiplier", 1f);
                            matarr[temp_count].SetColor("_SecondColor", col);
                        }
                    }
                }
                foreach (MeshRenderer mesh in HandsPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetFloat("_SecondColorMultiplier", 1f);
                            matarr[temp_count].SetColor("_SecondColor", col);
                        }

                    }
                }
                foreach (MeshRenderer mesh in HeadPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetFloat("_SecondColorMultiplier", 1f);
                            matarr[temp_count].SetColor("_SecondColor", col);
                        }

                    }
                }
                break;

            // The third color enables _ThirdColorMultiplier and writes _ThirdColor on ordinary
            // materials and also writes _Color on glow materials, so glowing parts take on the
            // third color; skeleton materials are left out in both branches.
            case eRobotBodyColorOptions.THIRD_COLOR:
                foreach (MeshRenderer mesh in LegsPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetFloat("_ThirdColorMultiplier", 1f);
                            matarr[temp_count].SetColor("_ThirdColor", col);
                        }
                        else if (!matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetColor("_Color", col);
                        }
                    }
                }
                foreach (MeshRenderer mesh in TorsoPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetFloat("_ThirdColorMultiplier", 1f);
                            matarr[temp_count].SetColor("_ThirdColor", col);
                        }
                        else if (!matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetColor("_Color", col);
                        }
                    }
                }
                foreach (MeshRenderer mesh in HandsPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetFloat("_ThirdColorMultiplier", 1f);
                            matarr[temp_count].SetColor("_ThirdColor", col);
                        }
                        else if (!matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetColor("_Color", col);
                        }
                    }
                }
                foreach (MeshRenderer mesh in HeadPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetFloat("_ThirdColorMultiplier", 1f);
                            matarr[temp_count].SetColor("_ThirdColor", col);
                        }
                        else if (!matarr[temp_count].name.Contains("skeleton"))
                        {
                            matarr[temp_count].SetColor("_Color", col);
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Turns one color slot back to default by setting its multiplier to 0 on every non-glow
    /// material in the four groups; the stored colors stay in the materials and skeleton materials
    /// are included.
    /// </summary>
    public override void ResetColortoDefault(eRobotBodyColorOptions tmp)
    {
        switch (tmp)
        {
            // Only _FirstColorMultiplier is cleared; _Color on glow materials, which the third
            // color writes, is not touched by any case here.
            case eRobotBodyColorOptions.MAIN_COLOR:
                foreach (MeshRenderer mesh in LegsPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow"))
                        {
                            matarr[temp_count].SetFloat("_FirstColorMultiplier", 0);
                        }
                    }
                }
                foreach (MeshRenderer mesh in TorsoPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow"))
                        {
                            matarr[temp_count].SetFloat("_FirstColorMultiplier", 0);
                        }
                    }
                }
                foreach (MeshRenderer mesh in HandsPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow"))
                        {
                            matarr[temp_count].SetFloat("_FirstColorMultiplier", 0);
                        }
                    }
                }
                foreach (MeshRenderer mesh in HeadPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow"))
                        {
                            matarr[temp_count].SetFloat("_FirstColorMultiplier", 0);
                        }
                    }
                }
                break;
            case eRobotBodyColorOptions.SECOND_COLOR:
                foreach (MeshRenderer mesh in LegsPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow"))
                        {
                            matarr[temp_count].SetFloat("_SecondColorMultiplier", 0);
                        }
                    }
                }
                foreach (MeshRenderer mesh in TorsoPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow"))
                        {
                            matarr[temp_count].SetFloat("_SecondColorMultiplier", 0);
                        }
                    }
                }
                foreach (MeshRenderer mesh in HandsPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow"))
                        {
                            matarr[temp_count].SetFloat("_SecondColorMultiplier", 0);
                        }
                    }
                }
                foreach (MeshRenderer mesh in HeadPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow"))
                        {
                            matarr[temp_count].SetFloat("_SecondColorMultiplier", 0);
                        }
                    }
                }
                break;
            case eRobotBodyColorOptions.THIRD_COLOR:
                foreach (MeshRenderer mesh in LegsPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow"))
                        {
                            matarr[temp_count].SetFloat("_ThirdColorMultiplier", 0);
                        }
                    }
                }
                foreach (MeshRenderer mesh in TorsoPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow"))
                        {
                            matarr[temp_count].SetFloat("_ThirdColorMultiplier", 0);
                        }
                    }
                }
                foreach (MeshRenderer mesh in HandsPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow"))
                        {
                            matarr[temp_count].SetFloat("_ThirdColorMultiplier", 0);
                        }
                    }
                }
                foreach (MeshRenderer mesh in HeadPartUpgrade)
                {
                    Material[] matarr = mesh.materials;
                    for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                    {
                        if (!matarr[temp_count].name.Contains("glow"))
                        {
                            matarr[temp_count].SetFloat("_ThirdColorMultiplier", 0);
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Switches the paint finish by shader keyword: the enum name in upper case becomes the
    /// keyword, e.g. METALLIC.
    /// </summary>
    public override void SetTextureType(eTextureType tmpTextureType)
    {
        string strTemp = tmpTextureType.ToString().ToUpper();

        foreach (MeshRenderer mesh in LegsPartUpgrade)
        {
            MaterialPropertyValues matproprtyvalue = null;

            // The property lookup uses fixed arguments apart from the texture type and serves only
            // as a gate, so for a given type either every renderer is updated or none is.
            matproprtyvalue = ColorProperties.Instance.GetMaterialPropertyValues("custom_robot", eMaterialIndex.U0, tmpTextureType);
            if (matproprtyvalue != null)
            {
                Material[] matarr = mesh.materials;
                for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                {
                    if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                    {
                        // All four finish keywords are turned off before the chosen one is turned
                        // on, which leaves a single finish active when the enum name matches one
                        // of them.
                        matarr[temp_count].DisableKeyword("MATTE");
                        matarr[temp_count].DisableKeyword("GLOSSY");
                        matarr[temp_count].DisableKeyword("METALLIC");
                        matarr[temp_count].DisableKeyword("NO_PAINT");
                        matarr[temp_count].EnableKeyword(strTemp); //0 :Matte 1:Gossy 2: Metallic
                    }
                }
            }
        }
        foreach (MeshRenderer mesh in TorsoPartUpgrade)
        {
            MaterialPropertyValues matproprtyvalue = null;

            matproprtyvalue = ColorProperties.Instance.GetMaterialPropertyValues("custom_robot", eMaterialIndex.U0, tmpTextureType);
            if (matproprtyvalue != null)
            {
                Material[] matarr = mesh.materials;
                for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                {
                    if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                    {
                        matarr[temp_count].DisableKeyword("MATTE");
                        matarr[temp_count].DisableKeyword("GLOSSY");
                        matarr[temp_count].DisableKeyword("METALLIC");
                        matarr[temp_count].DisableKeyword("NO_PAINT");
                        matarr[temp_count].EnableKeyword(strTemp); //0 :Matte 1:Gossy 2: Metallic
                    }
                }
            }
        }
        foreach (MeshRenderer mesh in HandsPartUpgrade)
        {
            MaterialPropertyValues matproprtyvalue = null;

            matproprtyvalue = ColorProperties.Instance.GetMaterialPropertyValues("custom_robot", eMaterialIndex.U0, tmpTextureType);
            if (matproprtyvalue != null)
            {
                Material[] matarr = mesh.materials;
                for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                {
                    if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                    {
                        matarr[temp_count].DisableKeyword("MATTE");
                        matarr[temp_count].DisableKeyword("GLOSSY");
                        matarr[temp_count].DisableKeyword("METALLIC");
                        matarr[temp_count].DisableKeyword("NO_PAINT");
                        matarr[temp_count].EnableKeyword(strTemp); //0 :Matte 1:Gossy 2: Metallic
                    }
                }
            }
        }
        foreach (MeshRenderer mesh in HeadPartUpgrade)
        {
            MaterialPropertyValues matproprtyvalue = null;

            matproprtyvalue = ColorProperties.Instance.GetMaterialPropertyValues("custom_robot", eMaterialIndex.U0, tmpTextureType);
            if (matproprtyvalue != null)
            {
                Material[] matarr = mesh.materials;
                for (int temp_count = 0; temp_count < matarr.Length; temp_count++)
                {
                    if (!matarr[temp_count].name.Contains("glow") && !matarr[temp_count].name.Contains("skeleton"))
                    {
                        matarr[temp_count].DisableKeyword("MATTE");
                        matarr[temp_count].DisableKeyword("GLOSSY");
                        matarr[temp_count].DisableKeyword("METALLIC");
                        matarr[temp_count].DisableKeyword("NO_PAINT");
                        matarr[temp_count].EnableKeyword(strTemp); //0 :Matte 1:Gossy 2: Metallic
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tints the robot for a tapped buff: double damage colors the hands red-orange (1, about
    /// 0.098, 0) and full defense colors the whole body green (0, about 0.784, 0); other buffs
    /// change nothing.
    /// </summary>
    public override void ApplyTappableBuffColor(eTappableBuff eActivatedBuff)
    {
        Color tempColor;
        switch (eActivatedBuff)
        {
            case
            eTappableBuff.DOUBLE_DAMAGE:

                tempColor = new Color(255f / 255f, 25f / 255f, 0f / 255f);
                // Hand and whole-body tinting are done by base-class helpers with the color built
                // above.
                SetBuffHandColor(tempColor);
                break;
            case
            eTappableBuff.FULL_DEFENSE:

                tempColor = new Color(0f / 255f, 200f / 255f, 0f / 255f);
                SetBuffAllBodyColor(tempColor);
                break;
        }
    }
    /// <summary>
    /// This and the remaining overrides below have empty bodies, so decal, damage-texture,
    /// equipped-buff-color and stage-texture calls made through RobotConfig have no effect on this
    /// robot.
    /// </summary>
    public override void ApplyRobotEquippedDecal()
    {

    }

    public override void LoadRobotDamageTexture()
    {
    }

    public override void ChangeRobotDecal(eCustomizationDecal eDecalToApply)
    {

    }

    public override void ApplyBuffColor(eBuff eEquippedBuff)
    {
    }

    public override void ChangeRobotTexture(eRobotStage eRstage)
    {
    }
}
