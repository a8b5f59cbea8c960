/*
 * Assembles a robot character from separately loaded part models, then paints and poses it.
 * LoadRobotPartsInRig instantiates each part from Resources, and AttachPartsToRig uses meshBoneMap
 * to move each part root under its bone in the "Robot" child rig, replacing any same-named piece
 * already there. Colors come from packs read by ReadColorPackData: per slot, a pack choice and a
 * 0–2 color index resolve to a Color. The color, variant and pose setters act only when the value
 * changes, then push it to the materials through RefreshShaders or to the Animation component
 * through RefreshAnimation. ReadColorPackData must run before any nonzero color choice or
 * SetColorValues, since those read colorKeys.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterCustomization : MonoBehaviour {
    public BodyPartsInfo bodyPartInfo;
    /// <summary>
    /// Maps rig bone names to the root names of part models; filled by InitBodyParts only when
    /// bodyPartInfo is null, and read by AttachPartsToRig.
    /// </summary>
    public Dictionary<string, string> meshBoneMap = new Dictionary<string, string>();
    /// <summary>
    /// Must be set before LoadRobotPartsInRig, which refuses to run without it and samples its
    /// final frame to put the skeleton in its rest pose before parts are attached.
    /// </summary>
    [HideInInspector]
    public AnimationClip defaultPose;

    [HideInInspector]
    private Color primaryColor = Color.white;
    [HideInInspector]
    private Color secondaryColor = Color.white;
    [HideInInspector]
    private Color tertiaryColor = Color.white;
    [HideInInspector]
    private int matVariantIndex;
    [HideInInspector]
    private int matTypeIndex;
    /// <summary>
    /// Index into colorKeys; 0 is the "Custom" entry, which leaves the matching color as set
    /// directly rather than taken from a pack.
    /// </summary>
    [HideInInspector]
    private int primaryColorChoice;
    /// <summary>
    /// Which of the chosen pack's three colors to use, 0 to 2 in GetColorIDFor; any other value
    /// yields white.
    /// </summary>
    [HideInInspector]
    private int primaryColorIndex;
    [HideInInspector]
    private int secondaryColorChoice;
    [HideInInspector]
    private int secondaryColorIndex;
    [HideInInspector]
    private int tertiaryColorChoice;
    [HideInInspector]
    private int tertiaryColorIndex;
    private AnimationClip poseAnim;
    /// <summary>
    /// Pack name to its three colors, rebuilt by ReadColorPackData.
    /// </summary>
    private Dictionary<string, ColorPack> colorPackList = new Dictionary<string, ColorPack>();
    [HideInInspector]
    public List<string> colorKeys;
    [HideInInspector]
    public string[] selStrings = { "METALLIC", "GLOSSY", "MATTE", "NO_PAINT" };  //by default
    [HideInInspector]
    public string[] selMat = { "LEGENDARY", "MASK" };   //by default

    /// <summary>
    /// Color setters act only on a real change, then repaint all materials through RefreshShaders.
    /// </summary>
    [HideInInspector]
    public Color PrimaryColor
    {
        get { return this.primaryColor; }
        set { if (value != primaryColor) { primaryColor = value; RefreshShaders(); } }
    }
    [HideInInspector]
    public Color SecondaryColor
    {
        get { return this.secondaryColor; }
        set { if (value != secondaryColor) { secondaryColor = value; RefreshShaders(); } }
    }
    [HideInInspector]
    public Color TertiaryColor
    {
        get { return this.tertiaryColor; }
        set { if (value != tertiaryColor) { tertiaryColor = value; RefreshShaders(); } }
    }
    /// <summary>
    /// Selects the selStrings keyword; a value outside the array makes RefreshShaders throw.
    /// </summary>
    [HideInInspector]
    public int MatVariantIndex
    {
        get { return this.matVariantIndex; }
        set { if (value != matVariantIndex) { matVariantIndex = value; RefreshShaders(); } }
    }
    [HideInInspector]
    public int MatTypeIndex
    {
        get { return this.matTypeIndex; }
        set { if (value != matTypeIndex) { matTypeIndex = value; RefreshShaders(); } }
    }
    /// <summary>
    /// Reposes through RefreshAnimation on change; null is stored without reposing, since
    /// RefreshAnimation returns early.
    /// </summary>
    [HideInInspector]
    public AnimationClip PoseAnim
    {
        get { return this.poseAnim; }
        set { if (poseAnim != value) { poseAnim = value; RefreshAnimation(); } }
    }
    /// <summary>
    /// The index and choice setters both recompute the color from the pack, so when both change,
    /// either order ends with the same color; with choice 0 only the index is stored. Example:
    /// choice 3 with the index changed from 0 to 2 gives colorKeys[3]'s Color3.
    /// </summary>
    [HideInInspector]
    public int PrimaryColorIndex
    {
        get { return this.primaryColorIndex; }
        set
        {
            if (value != primaryColorIndex)
            {
                primaryColorIndex = value;
                if (PrimaryColorChoice != 0)
                    PrimaryColor = GetColorIDFor(colorKeys[PrimaryColorChoice], PrimaryColorIndex);
            }
        }
    }
    [HideInInspector]
    public int PrimaryColorChoice
    {
        get { return this.primaryColorChoice; }
        set
        {
            if (value != primaryColorChoice)
            {
                primaryColorChoice = value;
                if (PrimaryColorChoice != 0)
                    PrimaryColor = GetColorIDFor(colorKeys[PrimaryColorChoice], PrimaryColorIndex);
            }
        }
    }
    [HideInInspector]
    public int SecondaryColorIndex
    {
        get { return this.secondaryColorIndex; }
        set
        {
            if (value != secondaryColorIndex)
            {
                secondaryColorIndex = value;
                if (SecondaryColorChoice != 0)
                    SecondaryColor = GetColorIDFor(colorKeys[SecondaryColorChoice], SecondaryColorIndex);
            }
        }
    }
    [HideInInspector]
    public int SecondaryColorChoice
    {
        get { return this.secondaryColorChoice; }
        set
        {
            if (value != secondaryColorChoice)
            {
                secondaryColorChoice = value;
                if (SecondaryColorChoice != 0)
                    SecondaryColor = GetColorIDFor(colorKeys[SecondaryColorChoice], SecondaryColorIndex);
            }
        }
    }
    [HideInInspector]
    public int TertiaryColorIndex
    {
        get { return this.tertiaryColorIndex; }
        set
        {
            if (value != TertiaryColorIndex)
            {
                tertiaryColorIndex = value;
                if (TertiaryColorChoice != 0)
                    TertiaryColor = GetColorIDFor(colorKeys[TertiaryColorChoice], TertiaryColorIndex);
            }
        }
    }
    [HideInInspector]
    public int TertiaryColorChoice
    {
        get { return this.tertiaryColorChoice; }
        set
        {
            if (value != tertiaryColorChoice)
            {
                tertiaryColorChoice = value;
                if (TertiaryColorChoice != 0)
                    TertiaryColor = GetColorIDFor(colorKeys[TertiaryColorChoice], TertiaryColorIndex);
            }
        }
    }

    void Awake()
    {
    }

    /// <summary>
    /// Loads a random part set for the first entry of bodyPartInfo.robotKeys with no color list, so
    /// the current colors stay; the outer save and restore of the root transform wraps the same
    /// step done inside LoadRobotPartsInRig.
    /// </summary>
    public void RandomizeThis()
    {
        InitBodyParts();
        var scale = transform.localScale;
        var pos = transform.position;
        var rot = transform.localRotation;
        transform.localScale = Vector3.one;
        transform.position = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        var partInfo = bodyPartInfo.GetRandomParts(bodyPartInfo.robotKeys[0]);
        LoadRobotPartsInRig(partInfo);
        transform.localScale = scale;
        transform.position = pos;
        transform.localRotation = rot;
    }

    /// <summary>
    /// Fills the bone map and creates an empty BodyPartsInfo only when none is assigned; if
    /// bodyPartInfo is already set, meshBoneMap is left as it is, and a second call does nothing.
    /// </summary>
    public void InitBodyParts()
    {
        if (bodyPartInfo == null)
        {
            //Put Bone Mapping at start
            meshBoneMap["Robot Spine2"] = "UpperSpine";
            meshBoneMap["Robot Spine1"] = "MidSpine";
            meshBoneMap["Robot Spine"] = "LowerSpine";
            meshBoneMap["Robot Pelvis"] = "Pelvis";

            meshBoneMap["Robot R Toe0"] = "R_Toe";
            meshBoneMap["Robot R Foot"] = "R_Foot";
            meshBoneMap["Robot R Calf"] = "R_Calf";
            meshBoneMap["Robot R Thigh"] = "R_Thigh";

            meshBoneMap["Robot L Toe0"] = "L_Toe";
            meshBoneMap["Robot L Foot"] = "L_Foot";
            meshBoneMap["Robot L Calf"] = "L_Calf";
            meshBoneMap["Robot L Thigh"] = "L_Thigh";

            meshBoneMap["Robot L Hand"] = "L_Hand";
            meshBoneMap["Robot L Forearm"] = "L_Forearm";
            meshBoneMap["Robot L UpperArm"] = "L_UpperArm";
            meshBoneMap["Robot L Clavicle"] = "L_Clavicle";

            meshBoneMap["Robot R Hand"] = "R_Hand";
            meshBoneMap["Robot R Forearm"] = "R_Forearm";
            meshBoneMap["Robot R UpperArm"] = "R_UpperArm";
            meshBoneMap["Robot R Clavicle"] = "R_Clavicle";

            meshBoneMap["Robot Head"] = "Head";
            meshBoneMap["Robot Neck"] = "Neck";

            bodyPartInfo = new BodyPartsInfo();
        }
    }

    /// <summary>
    /// Order: check defaultPose, zero the root transform, sample defaultPose, instantiate every
    /// part under a temporary holder, move their roots onto rig bones, destroy the holder with any
    /// leftovers, restore the transform, then apply colors, shaders and pose. colorPaths, when
    /// given, needs at least four entries in the layout SetColorValues expects.
    /// </summary>
    public void LoadRobotPartsInRig(List<BodyPartsInfo.PartInfo> partsInfos, List<string> colorPaths = null)
    {
        if (defaultPose == null)
        {
            Debug.LogError("Please give Default animation Clip (Skeleton/Take001)");
            return;
        }
        Vector3 scale = transform.localScale;
        Vector3 pos = transform.position;
        Quaternion rot = transform.localRotation;
        // Reparenting keeps each part's world pose, so with the root at identity the parts' model
        // space lines up with the rig's local space whatever the character's placement, scale or
        // rotation.
        transform.localScale = Vector3.one;
        transform.position = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        Animation animationComponent = gameObject.GetComponent<Animation>();
        if (animationComponent != null)
        {
            animationComponent.AddClip(defaultPose, defaultPose.name);
            animationComponent.Stop();
            AnimationController.ClearPositionCurves(transform);
            animationComponent.clip = defaultPose;
            // Sampling at the clip's length puts the bones at its final frame before parts are
            // attached to them.
            defaultPose.SampleAnimation(gameObject, defaultPose.length);
        }
        // Needs a direct child named "Robot"; Find returns null otherwise and .gameObject throws.
        var base_RobotChassis = transform.Find("Robot").gameObject;
        // The holder keeps new parts apart from the rig so AttachPartsToRig can search each side
        // separately.
        GameObject tempPart = new GameObject();
        foreach (var partInfo in partsInfos)
        {
            if (Debug.isDebugBuild)
                Debug.Log(partInfo.fbxPath);
            GameObject part = (GameObject)Instantiate(Resources.Load(partInfo.fbxPath));
            part.transform.parent = tempPart.transform;
        }
        AttachPartsToRig(base_RobotChassis.transform, tempPart.transform);
        // Destroy takes effect at the end of the frame and also removes any part object no bone
        // mapping claimed.
        Destroy(tempPart);

        transform.localScale = scale;
        transform.position = pos;
        transform.localRotation = rot;
        // Without colorPaths the current colors and variant are kept, but shaders are still
        // refreshed so the new parts receive them.
        if (colorPaths != null)
            SetColorValues(colorPaths);
        RefreshShaders();
        RefreshAnimation();
    }

    public void GenerateRandomRobot(string robotKey)
    {
        var partInfo = bodyPartInfo.GetRandomParts(robotKey);
        var colors = bodyPartInfo.GetCustomColors(robotKey);

        LoadRobotPartsInRig(partInfo, colors);
    }

    /// <summary>
    /// colorPaths[0] is a variant keyword looked up in selStrings (0 when unknown), and entries 1
    /// to 3 are "pack-index" strings for the primary, secondary and tertiary slots. Example:
    /// "PackB-2" splits into key "PackB" and index 2, giving that pack's Color3; "PackB" alone
    /// gives index 0; "PackB-5" logs an error and uses 0. A non-numeric index makes int.Parse
    /// throw.
    /// </summary>
    public void SetColorValues(List<string> colorPaths)
    {
        for (int k = 1; k < 4; k++)
        {
            int colorIndex = 0;
            string[] split = colorPaths[k].Split('-');
            if (split.Length > 1)
                colorIndex = int.Parse(split[1]);
            if (colorIndex > 2 || colorIndex < 0)               //default to the first color
            {
                colorIndex = 0;
                Debug.LogError("Cannot Find index of color in " + colorPaths[k]);
            }
            switch (k)
            {
                default:
                case 1:
                    // Index is set before choice so the choice setter recomputes with the new
                    // index; an unknown key gives choice 0, "Custom", which keeps the current
                    // color.
                    PrimaryColorIndex = colorIndex;
                    PrimaryColorChoice = GetColorIndexForkey(split[0]);
                    break;
                case 2:
                    SecondaryColorIndex = colorIndex;
                    SecondaryColorChoice = GetColorIndexForkey(split[0]);
                    break;
                case 3:
                    TertiaryColorIndex = colorIndex;
                    TertiaryColorChoice = GetColorIndexForkey(split[0]);
                    break;
            }
        }
        MatVariantIndex = GetMatTypeIndexForkey(colorPaths[0]);
    }

    /// <summary>
    /// For each bone-map pair, the rig bone is found by key, the part root by value under the
    /// holder, and any same-named piece already in the rig is found before the move, so that search
    /// can't hit the part just attached. A missing bone or part logs and skips that pair.
    /// </summary>
    private void AttachPartsToRig(Transform rig, Transform parts)
    {
        foreach (var bone in meshBoneMap)
        {
            var boneObj = SearchHierarchyForTrans(rig, bone.Key);       //rig bone location
            var oldPart = SearchHierarchyForTrans(parts, bone.Value);   //name is old because the root name in FBX
            var newPart = SearchHierarchyForTrans(rig, bone.Value);     //name is new because the robot chassis already added this bone

            if (boneObj == null)
            {
                Debug.LogError("Cannot Find Bone " + bone.Key);
                continue;
            }
            if (oldPart == null)
            {
                Debug.LogError("Cannot Find Part " + bone.Value);
                continue;
            }
            // The parent setter keeps world position, rotation and scale.
            oldPart.parent = boneObj;

            //Delete the originals
            if (newPart != null)
                Destroy(newPart.gameObject);
        }
    }

    /// <summary>
    /// Depth-first, checking the node itself before its children in order; returns the first match
    /// or null. Example: with "Robot" holding children "Pelvis" then "Head", searching for "Head"
    /// visits Robot, Pelvis and its subtree, then Head.
    /// </summary>
    public Transform SearchHierarchyForTrans(Transform current, string name)
    {
        if (current.name == name)
            return current;
        for (int i = 0; i < current.childCount; i++)
        {
            var ret = SearchHierarchyForTrans(current.GetChild(i), name);
            if (ret != null)
                return ret;
        }
        return null;
    }

    /// <summary>
    /// Writes to sharedMaterials, so every renderer using the same material asset changes too, and
    /// in the editor the edit lands in the asset; no per-renderer copies are made. Only
    /// MeshRenderers on active objects are found.
    /// </summary>
    private void RefreshShaders()
    {
        MeshRenderer[] meshRenderers = this.transform.GetComponentsInChildren<MeshRenderer>();
        string sel = selStrings[MatVariantIndex];
        foreach (MeshRenderer mr in meshRenderers)
        {
            Material[] materialArray = (Material[])mr.sharedMaterials;    //use this not “materials”
            for (int k = 0; k < materialArray.Length; k++)
            {
                // The name match is case-sensitive.
                if (materialArray[k].name.Contains("glow"))    //not to alter anything with glow
                    continue;

                materialArray[k].SetColor("_Color", this.PrimaryColor);
                materialArray[k].SetFloat("_FirstColorMultiplier", 1);
                materialArray[k].SetColor("_SecondColor", this.SecondaryColor);
                materialArray[k].SetFloat("_SecondColorMultiplier", 1);
                materialArray[k].SetColor("_ThirdColor", this.TertiaryColor);
                materialArray[k].SetFloat("_ThirdColorMultiplier", 1);

                // Clearing all four variant keywords first leaves only the selected one on among
                // them.
                materialArray[k].DisableKeyword("MATTE");
                materialArray[k].DisableKeyword("GLOSSY");
                materialArray[k].DisableKeyword("METALLIC");
                materialArray[k].DisableKeyword("NO_PAINT");
                materialArray[k].EnableKeyword(sel);
                if (MatTypeIndex == 0)  //dont include
                {
                    continue;
                }
            }
        }
    }
    /// <summary>
    /// Adds an Animation component when missing and the clip once by name, makes it the looping
    /// default clip, then samples its last frame so the pose shows without playing.
    /// </summary>
    private void RefreshAnimation()
    {
        if (PoseAnim == null)
            return;

        Animation animationComponent = gameObject.GetComponent<Animation>();
        if (animationComponent == null)
        {
            animationComponent = gameObject.AddComponent<Animation>();
        }
        AnimationController.ClearPositionCurves(transform);
        if (!animationComponent.GetClip(PoseAnim.name))
        {
            animationComponent.AddClip(PoseAnim, PoseAnim.name);
        }
        animationComponent.wrapMode = WrapMode.Loop;
        animationComponent.clip = PoseAnim;

        AnimationController.ClearPositionCurves(transform);
        PoseAnim.SampleAnimation(gameObject, PoseAnim.length);
    }

    /// <summary>
    /// After four skipped header rows, each line is a name followed by nine 0–255 integers, three
    /// RGB triples for Color1 to Color3. Example: "PackA,255,0,0,0,128,255,..." makes Color1
    /// (1,0,0) and Color2 (0,0.502,1). Reading stops at "#EOF"; blank lines and a lone "#" are
    /// skipped. A repeated name makes Add throw, and a row with fewer than ten fields throws on
    /// indexing.
    /// </summary>
    public void ReadColorPackData()
    {
        colorPackList.Clear();
        var file = Utility.GetFileData("paint_shop/color_packs.txt");
        // Trim on each field removes a trailing '\r' left by Windows line endings before parsing.
        string[] lines = file.ToString().Split('\n');   //file
        for (int i = 4; i < lines.Length; i++)      //first 4 rows are dummy data
        {
            if (lines[i].Trim() == "#EOF")
                break;
            if (lines[i].Trim() == string.Empty)
                continue;
            if (lines[i].Trim() == "#")
                continue;
            string[] parts = lines[i].Split(',');   //color row
            ColorPack pack = new ColorPack();
            //Main Variant
            float r = (int.Parse(parts[1].Trim()) / 255f);
            float g = (int.Parse(parts[2].Trim()) / 255f);
            float b = (int.Parse(parts[3].Trim()) / 255f);
            pack.Color1 = new Color(r, g, b);

            //Second Variant
            r = (int.Parse(parts[4].Trim()) / 255f);
            g = (int.Parse(parts[5].Trim()) / 255f);
            b = (int.Parse(parts[6].Trim()) / 255f);
            pack.Color2 = new Color(r, g, b);

            //Third Variant
            r = (int.Parse(parts[7].Trim()) / 255f);
            g = (int.Parse(parts[8].Trim()) / 255f);
            b = (int.Parse(parts[9].Trim()) / 255f);
            pack.Color3 = new Color(r, g, b);
            pack.RobotName = string.Empty;

            colorPackList.Add(parts[0].Trim(), pack);
        }

        // "Custom" goes first so choice 0 never names a pack and each pack's choice number is one
        // more than its position among the keys.
        colorKeys = new List<string>(colorPackList.Keys);
        colorKeys.Insert(0, "Custom");
    }

    /// <summary>
    /// An unknown key logs and returns white; a known key with an index outside 0 to 2 returns
    /// white without logging.
    /// </summary>
    public Color GetColorIDFor(string key, int index)
    {
        if (colorPackList.ContainsKey(key))
        {
            switch (index)
            {
                case 0:
                    return colorPackList[key].Color1;
                case 1:
                    return colorPackList[key].Color2;
                case 2:
                    return colorPackList[key].Color3;
            }
        }
        else
        {
            Debug.LogError("Cannot Find pack " + key + " in color packs");
        }
        return Color.white;
    }

    /// <summary>
    /// Linear search returning 0, "Custom", on no match; needs colorKeys filled by
    /// ReadColorPackData.
    /// </summary>
    public int GetColorIndexForkey(string key)
    {
        for (int i = 0; i < colorKeys.Count; i++)
        {
            if (key == colorKeys[i])
                return i;
        }
        return 0;
    }

    /// <summary>
    /// Returns 0 on no match, so an unknown variant falls back to the first keyword, METALLIC by
    /// default.
    /// </summary>
    public int GetMatTypeIndexForkey(string key)
    {
        for (int i = 0; i < selStrings.Length; i++)
        {
            if (key == selStrings[i])
                return i;
        }
        return 0;
    }
}
