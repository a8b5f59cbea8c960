/*
 * Static helpers used across the game: GUI texture drawing from pixel rectangles, point rotation
 * in the XZ plane, transform searches, screen-space bounds, time-string formatting, AES string
 * encryption, loading snapshots and icons, and small UI tween wrappers. Most methods stand alone,
 * but a few share static state. GetScreenBounds fills the static corners buffer through
 * GetBoundingBoxCorners. Encrypt_Aes and Decrypt_Aes create one Aes instance on first use and both
 * reuse it, along with static buffers. The animate methods set UIManager's input block and rely on
 * DelegateAfterAnimComplete to clear it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System;
using System.Text;
using System.IO;
using ZalreLia;

public static class Utility
{
	/// <summary>
	/// Scratch buffer of eight box corners that every GetScreenBounds call reuses; its contents
	/// only mean something right after that call fills it.
	/// </summary>
	private static Vector3[] corners = new Vector3[ 8 ];

	public static ParticleEmitter FindChildComponentPE(GameObject parentObj, string childName)
	{
		ParticleEmitter[] pes = parentObj.GetComponentsInChildren<ParticleEmitter>();
		ParticleEmitter ret = null;
		// The name match ignores case, the first match in GetComponentsInChildren order wins, and
		// null is returned when nothing matches.
		foreach(ParticleEmitter pe in pes)
			if (pe.name.ToLower() ==  childName.ToLower())
			{
				ret = pe;
				break;
			}
		return ret;
	}

	/***
	dst : Target coordinate of GUI
	tex : Texture you want to draw
	src : Coordinate of tex you want to draw
	***/
	public static void DrawTexture(Rect dst, Texture tex, Rect src)
	{
		DrawTexture(dst.x, dst.y, dst.width, dst.height, tex, src.x, src.y, src.width, src.height);
	}
	
	/***
	dstX : X position on the screen where you want to draw.
	dstY : Y position on the screen where you want to draw.
	dstW : Width(scale) on the screen where you want to draw.
	dstH : Height(scale) on the screen where you want to draw.

	texture : Texture you want to draw

	srcX : X position of texture you want to draw
	srcY : Y position of texture you want to draw
	srcW : Width(scale) of texture you want to draw
	srcH : Height(scale) of texture you want to draw
	***/
	static void DrawTexture(float dstX, float dstY, float dstW, float dstH, Texture texture, float srcX, float srcY, float srcW, float srcH)
	{
		// Converts the pixel source rect to 0..1 texture coordinates and flips Y, because texture
		// coordinates start at the bottom. For a 256-pixel-high texture with srcY 0 and srcH 64,
		// texY is 0 and texH is 0.25, so texY becomes 1 - 0 - 0.25 = 0.75, which selects the top
		// 64 rows.
		float invWidth = 1f / texture.width;
		float invHeight = 1f / texture.height;
		float texX = srcX * invWidth;
		float texY = srcY * invHeight;
		float texW = srcW * invWidth;
		float texH = srcH * invHeight;
		texY = 1 - texY - texH;
		// The four zero borders draw the whole source region stretched, with no nine-slice
		// margins.
		Graphics.DrawTexture(new Rect(dstX, dstY, dstW, dstH), texture, new Rect(texX, texY, texW, texH), 0, 0, 0, 0);		
	}	
	
	public static void DrawTexture(Rect dst, Texture tex, Rect src, Color color)
	{
		DrawTexture(dst.x, dst.y, dst.width, dst.height, tex, src.x, src.y, src.width, src.height, color);
	}
	
	static void DrawTexture(float dstX, float dstY, float dstW, float dstH, Texture texture, float srcX, float srcY, float srcW, float srcH, Color color)
	{
		// Same pixel-to-texture conversion and Y flip as the overload above; the color is passed
		// through to tint the drawn region.
		float invWidth = 1f / texture.width;
		float invHeight = 1f / texture.height;
		float texX = srcX * invWidth;
		float texY = srcY * invHeight;
		float texW = srcW * invWidth;
		float texH = srcH * invHeight;
		texY = 1 - texY - texH;
		Graphics.DrawTexture(new Rect(dstX, dstY, dstW, dstH), texture, new Rect(texX, texY, texW, texH), 0, 0, 0, 0, color);
    }

    /// <summary>
    /// Rotates pt about rotCtr in the XZ plane by angRad and keeps y; sinAng holds the cosine and
    /// cosAng the sine. With angRad = π/2 (cos 0, sin 1) and pt one unit along +x from rotCtr, x
    /// becomes rotCtr.x and z becomes rotCtr.z - 1.
    /// </summary>
    public static void RotateZ(Vector3 pt, Vector3 rotCtr, float angRad, ref Vector3 result)
    {
        float sinAng = Mathf.Cos(angRad);
        float cosAng = Mathf.Sin(angRad);
        Vector3 trPt = pt - rotCtr;

        result.x = (sinAng * trPt.x) + (cosAng * trPt.z) + rotCtr.x;
        result.z = -(cosAng * trPt.x) + (sinAng * trPt.z) + rotCtr.z;
        result.y = pt.y;
    }
    /// <summary>
    /// In-place form of the same rotation. y is untouched because only x and z are assigned, and
    /// both are computed from trPt, which is taken before pt changes.
    /// </summary>
    public static void RotateZ(ref Vector3 pt, Vector3 rotCtr, float angRad)
    {
        float sinAng = Mathf.Cos(angRad);
        float cosAng = Mathf.Sin(angRad);
        Vector3 trPt = pt - rotCtr;

        pt.x = (sinAng * trPt.x) + (cosAng * trPt.z) + rotCtr.x;
        pt.z = -(cosAng * trPt.x) + (sinAng * trPt.z) + rotCtr.z;
    }

    internal static float ChooseRandomValBetwRange(Vector2 range)
    {
        // Linear pick between range.x and range.y. Random.value lies in 0..1 inclusive, so either
        // end can be returned, and a range with x greater than y still yields a value between the
        // two.
        return range.x + (UnityEngine.Random.value * (range.y - range.x));
    }
    // This method for getting child transform from transform 'parent' parameter
    public static Transform FindTransform(this Transform parent, string name)
    {
        // A null parent returns null. Otherwise the depth-first name search runs first, and only
        // if it finds nothing is Transform.Find tried, which also accepts a slash-separated path
        // below parent.
        if (parent == null)
            return null;
        // A placeholder (missing prefab content) gets the named child on first look-up.
        Transform transform = FindTransformRec(parent, name) ?? parent.Find(name);
        return transform;
    }

    private static Transform FindTransformRec(Transform parent, string name)
    {
        // Pre-order search: the node itself is tested before its children, children are visited in
        // index order, and the first hit anywhere ends the loop; with no match, child stays null.
        if (parent.name == name)
            return parent;
        int i, numChild = parent.childCount;
        Transform child = null;
        for (i = 0; i < numChild; i++)
        {
            child = FindTransformRec(parent.GetChild(i), name);
            if (child != null) break;
        }
        return child;
    }

    public static void GetScreenBounds(Camera cam, GameObject go, ref Vector2 boundMin, ref Vector2 boundMax)
    {
        // Mesh bounds are in the object's local space, so each corner is moved to world space with
        // TransformPoint before it is projected to the screen.
        Bounds boundBox = go.GetComponent<MeshFilter>().mesh.bounds;

        GetBoundingBoxCorners(boundBox.min, boundBox.max, ref corners);
        // Sentinels far outside any screen coordinate, so the first projected corner always
        // replaces them.
        boundMin.x = boundMin.y = 1e+30f;
        boundMax.x = boundMax.y = -1e+30f;
        for (int i = 0; i < 8; i++)
        {
            Vector3 pt = go.transform.TransformPoint(corners[i]);
            Vector3 pts = cam.WorldToScreenPoint(pt);
            if (pts.x < boundMin.x) boundMin.x = pts.x;
            if (pts.y < boundMin.y) boundMin.y = pts.y;
            if (pts.x > boundMax.x) boundMax.x = pts.x;
            if (pts.y > boundMax.y) boundMax.y = pts.y;
        }
    }

    /// <summary>
    /// Corners 0 to 3 lie on the min.z face (min, +x, +y, +x+y) and corners 4 to 7 on the max.z
    /// face (max, -x, -y, -x-y). The array needs at least eight slots, and corners 3 and 7 are
    /// copied from 1 and 5, so those two must be set first.
    /// </summary>
    public static void GetBoundingBoxCorners(Vector3 min, Vector3 max, ref Vector3[] corners)
    {
        corners[0/*a*/] = min;                      
		corners[1/*b*/] = min; corners[1].x = max.x;
		corners[2/*c*/] = min; corners[2].y = max.y;
		corners[3/*d*/] = corners[1]; corners[3].y = max.y;
		corners[4/*e*/] = max;
		corners[5/*f*/] = max; corners[5].x = min.x;
		corners[6/*g*/] = max; corners[6].y = min.y;
		corners[7/*h*/] = corners[5] ; corners[7].y = min.y;
    }

    // Debug purpose only
    public static void DrawScreenLine(Camera cam, Vector2 pt1, Vector2 pt2)
    {
        // Both screen points are placed at the near clip plane depth so that ScreenToWorldPoint
        // gives world points the debug line can join; Debug.DrawLine draws in the Scene view.
        Vector3 start = pt1;
        start.z = cam.nearClipPlane;
        Vector3 end = pt2;
        end.z = cam.nearClipPlane;

        start = cam.ScreenToWorldPoint(start);
        end = cam.ScreenToWorldPoint(end);

        Debug.DrawLine(start, end);
    }

    public static void ClearPositionCurveRecursively(Transform node, string nodename, AnimationClip anim)
    {
        // Recurses only into children whose name contains "Robot" and extends the slash-separated
        // path as it goes. Starting from an empty nodename, a child RobotA gives "RobotA" and its
        // child RobotB gives "RobotA/RobotB". Children without "Robot" in the name are skipped
        // along with their whole subtrees.
        for(int i=0; i<node.childCount; ++i)
        {
            Transform child = node.GetChild(i);

            if(child.name.Contains("Robot"))
            {
                if (nodename.Length > 0)
                    ClearPositionCurveRecursively(child, nodename + "/" + child.name, anim);
                else
                    ClearPositionCurveRecursively(child, child.name, anim);
            }
        }

		// Runs after the children, so curves are cleared from the bottom up; SetCurve with a null
		// curve removes the local position curve at that path.
		if( nodename != "Robot" ) // Robot is the root node. Nothing to be done with it
        	anim.SetCurve(nodename, typeof(Transform), "m_LocalPosition", null);
    }

    public static string GetCompleteBoneNameInHierarchy(Transform AnimTrans, Transform ChildTrans)
    {
        // Walks up from ChildTrans, prepending each parent's name until AnimTrans is reached, so
        // the result starts with AnimTrans's own name. Root > Arm > Hand gives "Root/Arm/Hand",
        // and ChildTrans equal to AnimTrans gives just its name. ChildTrans must lie under
        // AnimTrans; otherwise parent becomes null at the scene root and the loop throws.
        Transform parent = ChildTrans;
        string strHierarchy = ChildTrans.name;
        while (parent != AnimTrans)
        {
            parent = parent.parent;
            strHierarchy = parent.name + "/" + strHierarchy;
        }
        return strHierarchy;
    }

    public static void SetRobotLightProbes(GameObject goObject, bool Value)
    {
        // GetComponentsInChildren includes goObject's own renderer, and this overload returns only
        // active ones.
        MeshRenderer[] aMr = goObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in aMr)
        {
            mr.useLightProbes = Value;
        }

    }

    public static void ChangeLayer(Transform Parent, string strLayerName)
    {
        // The Transform list includes Parent itself, so the whole subtree, root included, moves to
        // the layer.
        Transform[] Transforms = Parent.GetComponentsInChildren<Transform>();
        foreach (Transform quad in Transforms)
        {

            quad.gameObject.layer = LayerMask.NameToLayer(strLayerName);
        }
    }

    public static string GetAPKVersion()
    {
        string path = string.Empty;
        // Android-only JNI chain: the current activity gives its PackageManager and package name,
        // getPackageInfo is called for that package, and its versionName field is returned.
        AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject pInfo = new AndroidJavaObject("android.content.pm.PackageInfo");

        AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");

        string package_name = activity.Call<string>("getPackageName");

        pInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", new object[] { package_name, 64 });

        path = pInfo.Get<string>("versionName");

        return path;
    }

    public static string getTimeMinAndSec(float timeinseconds)
    {
        // TimeSpan.Minutes is the minutes part, not the total, so hours are dropped: 3725 seconds
        // is 1:02:05 and formats as "02:05". Each part is padded to two digits.
        TimeSpan time = TimeSpan.FromSeconds(timeinseconds);
        string str = (time.Minutes < 10 ? "0" + time.Minutes.ToString() : time.Minutes.ToString ()) + ":" +
                     (time.Seconds < 10 ? "0" + time.Seconds.ToString () : time.Seconds.ToString ());
        return str;
    }

    public static string getTimeMin(float timeinseconds)
    {
        TimeSpan time = TimeSpan.FromSeconds(timeinseconds);
        // Same minutes part as getTimeMinAndSec, padded to two digits; 65 seconds gives "01".
        string str = time.Minutes < 10 ? "0" + time.Minutes.ToString() : time.Minutes.ToString();
        return str;
    }

    public static string getTimeSec(float timeinseconds)
    {
        TimeSpan time = TimeSpan.FromSeconds(timeinseconds);
        // Seconds part only (0 to 59), padded to two digits; 65 seconds gives "05".
        string str = time.Seconds < 10 ? "0" + time.Seconds.ToString() : time.Seconds.ToString();
        return str;
    }

    public static string getTimeInSecFormat(float timeinseconds) {
        // The "#00" format rounds to a whole number and pads to at least two digits: 5.6 gives
        // "06" and 125 gives "125".
        string str = timeinseconds.ToString ("#00");
        return str;
    }

    public static string getTimeMil(float timeinseconds)
    {
        TimeSpan time = TimeSpan.FromSeconds(timeinseconds);
        string str = string.Empty;
        // Milliseconds part padded to three digits: 7 ms gives "007", 45 ms gives "045", and 1.5
        // seconds gives "500".
        if (time.Milliseconds < 10)
            str = "00" + time.Milliseconds.ToString();
        else if (time.Milliseconds < 100)
            str = "0" + time.Milliseconds.ToString();
        else
            str = time.Milliseconds.ToString();
        return str;
    }
    public static bool CheckInternetConnection()
    {
        // Only reflects whether a carrier or local-area route is reported; it does not check that
        // any host answers.
        if (Application.internetReachability != NetworkReachability.NotReachable)
            return true;

        return false;
    }

    /// <summary>
    /// Aes instance created by the first Encrypt_Aes or Decrypt_Aes call and reused by both after
    /// that.
    /// </summary>
    static Aes aesAlg1 = null;
    /// <summary>
    /// The result string and byte buffers are static fields, so they hold the last call's data
    /// until the next call overwrites them.
    /// </summary>
    static string base64EncodedEncryptedString1 = null;
    static byte[] src = null;
    static byte[] dest = null;
    public static string Encrypt_Aes(string plainText, byte[] Key, byte[] IV)
    {
        // The shared static instance keeps the mode and padding; each call's transform takes that
        // call's Key and IV.
        if (aesAlg1 == null)
        {
            aesAlg1 = Aes.Create();
            aesAlg1.Key = Key;
            aesAlg1.IV = IV;
            aesAlg1.Mode = CipherMode.CBC;
            aesAlg1.Padding = PaddingMode.PKCS7;
        }

        // Create an encryptor to perform the stream transform.
        src = null;
        dest = null;
        // Encoding.Default turns the text into bytes. Decrypt_Aes decodes with the same encoding,
        // so text only round-trips when both sides run with the same default encoding.
        src = System.Text.Encoding.Default.GetBytes(plainText);
        using (ICryptoTransform encryptor = aesAlg1.CreateEncryptor(Key, IV))
        {
            // TransformFinalBlock encrypts and adds PKCS7 padding in one step, so the ciphertext
            // is a multiple of 16 bytes: a 5-byte input gives 16 bytes, which Base64 turns into 24
            // characters.
            dest = encryptor.TransformFinalBlock(src, 0, src.Length);
            base64EncodedEncryptedString1 = System.Convert.ToBase64String(dest);
        }
        return base64EncodedEncryptedString1;
    }

    static byte[] src1 = null;
    static byte[] dest1 = null;
    static string plainText1 = null;
    static string replaceMe = "\0";
    static string replaceWith = string.Empty;

    public static string Decrypt_Aes(string base64EncodedCipherText, byte[] Key, byte[] IV)
    {
        // Decrypt_Aes shares the same cached instance as Encrypt_Aes; its transform takes this
        // call's Key and IV.
        if (aesAlg1 == null)
        {
            aesAlg1 = Aes.Create();
            aesAlg1.Key = Key;
            aesAlg1.IV = IV;
            aesAlg1.Mode = CipherMode.CBC;
            aesAlg1.Padding = PaddingMode.PKCS7;
        }

        // FromBase64String throws a FormatException on malformed text, and TransformFinalBlock
        // throws when the key, IV or padding do not match; neither exception is caught here.
        src1 = System.Convert.FromBase64String(base64EncodedCipherText);

        // Create a decryptor to perform the stream transform.
        using (ICryptoTransform decryptor = aesAlg1.CreateDecryptor(Key, IV))
        {
            dest1 = decryptor.TransformFinalBlock(src1, 0, src1.Length);

            plainText1 = System.Text.Encoding.Default.GetString(dest1);


            // When the instance uses PKCS7 padding, as the one created in these methods does,
            // every NUL character is stripped from the decoded text.
            if (aesAlg1.Padding == PaddingMode.PKCS7)
            {
                plainText1 = plainText1.Replace(replaceMe, replaceWith);
            }
        }

        return plainText1;
    }

    /// <summary>
    /// Copied from Globals.isDebugLogOn when the class is first initialized; later changes to
    /// Globals are not reflected here.
    /// </summary>
    public static bool isDebugLogOn = Globals.isDebugLogOn;

    public static bool IsRobotSnapshotExists(int slot_no,eSnapshotType eType=eSnapshotType.PORTRAIT)
    {
        // Builds the snapshot folder from persistentDataPath. It drops the last five characters,
        // then everything from the last slash onward, then appends
        // "/Documents/CustomRobot/SnapShots/". A path ending in "/App/Documents" becomes
        // ".../App/Docu", then ".../App".
        string path = Application.persistentDataPath.Substring (0, Application.persistentDataPath.Length - 5);
        path = path.Substring (0, path.LastIndexOf ("/"));
        path += "/Documents/CustomRobot/SnapShots/";

        // Creates the folder if it is missing, so even this existence check can write to the file
        // system.
        if (!System.IO.Directory.Exists(path))
            System.IO.Directory.CreateDirectory (path);

        // Portrait and icon snapshots differ only in the file-name prefix; both use the slot
        // number.
        string imageName = "CUSTOM_ROBOT_SNAP_" + slot_no + ".png";
        if(eType == eSnapshotType.ICON)
            imageName = "ROBOT_ICON_SNAP_" + slot_no + ".png";
        
        string pathToFile = Path.Combine (path, imageName);

        return File.Exists(pathToFile);
    }


    public static Texture2D GetRobotSnapshot(int slot_no,eSnapshotType eType=eSnapshotType.PORTRAIT)
    {
        
        Texture2D tex = null;
        // Same folder derivation and folder creation as IsRobotSnapshotExists.
        string path = Application.persistentDataPath.Substring (0, Application.persistentDataPath.Length - 5);
        path = path.Substring (0, path.LastIndexOf ("/"));
        path += "/Documents/CustomRobot/SnapShots/";
        
        if (!System.IO.Directory.Exists(path))
            System.IO.Directory.CreateDirectory (path);
        
        string imageName = "CUSTOM_ROBOT_SNAP_" + slot_no + ".png";
        if(eType == eSnapshotType.ICON)
            imageName = "ROBOT_ICON_SNAP_" + slot_no + ".png";

        string pathToFile = Path.Combine (path, imageName);

        if(File.Exists(pathToFile))
        {
            byte[] fileData = System.IO.File.ReadAllBytes(pathToFile);

            if (fileData != null)
            {
            	// The texture starts at 256 for portraits and 128 for icons; LoadImage then
            	// resizes it to the PNG's own dimensions.
            	int width = 256;
            	int height = 256;
            	if(eType == eSnapshotType.ICON)
            	{
            		width = 128;
            		height = 128;
            	}
                tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
                tex.LoadImage (fileData);
                fileData = null;
                return tex;
            }
        }
        else
        {   
        	if(Debug.isDebugBuild)
        		Debug.Log ("Image not found path>>" + pathToFile);

        	// A missing file falls back to a bundled placeholder texture for its snapshot type
        	// instead of returning null.
        	if(eType == eSnapshotType.PORTRAIT)
        	{
        		tex = (Texture2D)AssetBundles.LoadResource("byor/robotcards/ch_opponent_card",null,typeof(Texture2D));
        	}
        	else
        	{
        		tex = (Texture2D)AssetBundles.LoadResource("byor/robotcards/incomplete_custom_icon",null,typeof(Texture2D));
        	}
        }

        return tex;
    }

    /// <summary>
    /// Checks portraits only. Unlike IsRobotSnapshotExists, it does not create the folder, and it
    /// logs when the file is missing.
    /// </summary>
    public static bool IsRobotSnapShotExist(int slot_no)
    {
        string path = Application.persistentDataPath.Substring (0, Application.persistentDataPath.Length - 5);
        path = path.Substring (0, path.LastIndexOf ("/"));
        path += "/Documents/CustomRobot/SnapShots/";

        string imageName = "CUSTOM_ROBOT_SNAP_" + slot_no + ".png";
        string pathToFile = Path.Combine (path, imageName);

        if (File.Exists (pathToFile)) {
            return true;
        } else {
            Debug.Log ("File not found....! : path :" + pathToFile);
        }
        return false;
    }

    #region Get Mods/Potions Icons

    public static Texture2D GetPotionIcon(ePotion ePType)
    {
        Texture2D iconTex = null;
        
        // The resource name is the enum member name in lower case, appended to the potion folder.
        iconTex = (Texture2D)AssetBundles.LoadResource("byor/mod_potion_thumbnails/potion/"+ePType.ToString().ToLower(),null,typeof(Texture2D));
        return iconTex;
    }

    public static Texture2D GetModIcon(eMods eMType,ePotency ePotency)
    {
        Texture2D iconTex = null;
        
        // Mods other than NONE add the lowercased potency after an underscore, giving
        // "<mod>_<potency>". NONE loads "none" with no potency suffix.
        if(eMType != eMods.NONE)
            iconTex = (Texture2D)AssetBundles.LoadResource("byor/mod_potion_thumbnails/mods/"+eMType.ToString().ToLower()+"_"+ePotency.ToString().ToLower(),null,typeof(Texture2D));
        else
            iconTex = (Texture2D)AssetBundles.LoadResource("byor/mod_potion_thumbnails/mods/"+eMType.ToString().ToLower(),null,typeof(Texture2D));
        return iconTex;
    }

    #endregion

    /// <summary>
    /// Commas become dots before parsing with System.Version, so "1,2,3" against "1.2.10" compares
    /// 1.2.3 with 1.2.10 and returns a negative number. Any parse failure, such as null, a single
    /// number like "5" or a non-numeric part, returns -1, the same result as A being older.
    /// </summary>
    public static int CompareVersions(string strA,string strB)
    {
        try {
            Version versionA = new Version (strA.Replace (",", "."));
            Version versionB = new Version (strB.Replace (",", "."));

            int result = versionA.CompareTo (versionB);

            return result;
        } catch (System.Exception) {
        }
        return -1;
    }

    public static string GetFileData (string path)
    {
        string data = null;

        // The plugin's copy wins; only when it returns null is the bundled text asset tried.
        data = PluginsManager.GetFileData (path);
        if (data == null) {

            // The bundled asset is named by the part of path before the first dot; for example,
            // "rates.json" is looked up as ".../rates".
            string txtPath = ("SeldeTroData/game_variable_api_files/cdn_files_android/" + path.Split ('.') [0]);

            if (data == null) {
                txtPath = ("SeldeTroData/game_variable_api_files/cdn_files/" + path.Split ('.') [0]);
            }

            if (Debug.isDebugBuild) {
                Debug.Log ("******* localpath : " + txtPath);
            }

            if (txtPath != null) {
                TextAsset bundleTextAsset = (TextAsset)AssetBundles.LoadResource (txtPath, null, typeof(TextAsset));
                if (bundleTextAsset != null) {
                    data = bundleTextAsset.text;
                    return data;
                }
            }
        } else {
            return data;
        }
        // Returns null when neither the plugin nor the bundle supplies the data.
        return null;
    } 

    /// <summary>
    /// Hides by setting local z to zValue (default -50) while keeping x and y. UnhideTransform sets
    /// z to -1 by default, and only HideTransform is an extension method.
    /// </summary>
    public static void HideTransform(this Transform trans,float zValue = -50f)
    {
        trans.localPosition = new Vector3 (trans.localPosition.x, trans.localPosition.y, zValue);
    }

    public static void UnhideTransform(Transform trans,float zValue = -1f)
    {
        trans.localPosition = new Vector3 (trans.localPosition.x, trans.localPosition.y, zValue);
    }

	public static void AnimateButtonX (MainController c, Transform trans, float moveX, float tm, float tt)
	{
		// Blocks UI input, then sets the start state with the calls that pass 0. It then fades in
		// over tt and moves back by -moveX over tm. Both animations pass
		// DelegateAfterAnimComplete, so input is re-enabled as soon as either of them invokes it.
		UIManager.instance.blockInput = true; 
		
		c.obj_FadeSystem.BeTransparent (trans, 0, 0, null); 
		c.obj_MoveSystem.MoveObjectX(trans, moveX, 0, 0, null); 
		
		c.obj_FadeSystem.BeOpaque (trans, tt, 0, DelegateAfterAnimComplete); 
		c.obj_MoveSystem.MoveObjectX (trans, -moveX, tm, 0, DelegateAfterAnimComplete); 
	}
	
	/// <summary>
	/// Shared completion callback that clears the input block set by the animate methods.
	/// </summary>
	private static void DelegateAfterAnimComplete()
	{
		UIManager.instance.blockInput = false;
	}
	
	public static void AnimateButtonXWithoutOpacity (MainController c , Transform trans, float moveX, float tm, float tt)
	{
		// Same as AnimateButtonX without the fade; only the move's completion re-enables input.
		UIManager.instance.blockInput = true; 
		
		c.obj_MoveSystem.MoveObjectX(trans, moveX, 0, 0, null); 
		
		c.obj_MoveSystem.MoveObjectX (trans, -moveX, tm, 0, DelegateAfterAnimComplete); 
	}
	
	public static void AnimateButtonY (MainController c, Transform trans, float moveY, float tm, float tt, float td = 0)
	{
		UIManager.instance.blockInput = true; 
		
		c.obj_FadeSystem.BeTransparent (trans, 0, 0, null); 
		c.obj_MoveSystem.MoveObjectY(trans, moveY, 0, 0, null); 
		
		c.obj_FadeSystem.BeOpaque (trans, tt, 0, DelegateAfterAnimComplete); 
		// td is passed only to the return move; the fade does not receive it.
		c.obj_MoveSystem.MoveObjectY (trans, -moveY, tm, td, DelegateAfterAnimComplete); 
	}

    public static void PlayPEffect (GameObject go)
    {
        // Starts every active ParticleSystem under go, including one on go itself.
        ParticleSystem [] tParticleSystems = go.GetComponentsInChildren<ParticleSystem> ();
        foreach (ParticleSystem object2 in tParticleSystems) {
            object2.Play ();
        }
    }

    public static AnimationClip LoadAnimClipFromAssetBunddle(string path,string clipname)
        {
            // Returns null when the object cannot be loaded or has no clip with that name; a
            // loaded object without an Animation component throws.
            GameObject anim_game_object = (GameObject)AssetBundles.LoadResource(path, null, typeof(GameObject));
            AnimationClip anim_clip = null;

            if (anim_game_object != null)
            {
                anim_clip = anim_game_object.GetComponent<Animation>().GetClip(clipname);
            }
            return anim_clip;
        }

    public static AnimationClip LoadAnimClipFromAssetBunddle(string path,string clipname,string name)
        {
            GameObject anim_game_object = (GameObject)AssetBundles.LoadResource(path, null, typeof(GameObject));
            AnimationClip anim_clip = null;
            if (anim_game_object != null)
            {
                anim_clip = anim_game_object.GetComponent<Animation>().GetClip(clipname);
            }
            return anim_clip;
        }

    public static string ToTitleCase (string str)
    {
        // Uses a fixed en-US culture without user overrides, so the result does not depend on
        // device settings; words already in all capitals stay unchanged.
        System.Globalization.TextInfo textInfo = new System.Globalization.CultureInfo ("en-US",false).TextInfo;
        return textInfo.ToTitleCase(str);
    }

    public static void UnloadRobotMaterial(Transform aRobotRoot)
    {
        externDeclarations.NativeLog("UnloadRobotMaterial....");
        MeshRenderer[] meshRendereres = aRobotRoot.GetComponentsInChildren<MeshRenderer>();

        foreach (var meshRederer in meshRendereres)
        {
            // Clears only the main texture slot of each renderer's material.
            meshRederer.material.SetTexture("_MainTex", null);
        }
    }

    public static GameObject CopyGameobject(GameObject go_org)
    {

       // The clone goes under the original's parent with the same world position and rotation,
       // local scale and layer. It is activated even if the original was inactive.
       GameObject return_go = MonoBehaviour.Instantiate(go_org) as GameObject;
       if (return_go != null)
       {
           Transform r_transform = return_go.transform;
           r_transform.parent = go_org.transform.parent;

           r_transform.position = go_org.transform.position;
           r_transform.rotation = go_org.transform.rotation;
           r_transform.localScale = go_org.transform.localScale;
           return_go.layer = go_org.layer;
            return_go.SetActive(true);
       }
       return return_go;
    }

    public static Transform InstantiatePrefab(string path,Transform parent,Vector3 pos,Vector3 scale)
    {
        Transform prefabTrans        = MonoBehaviour.Instantiate((Transform)AssetBundles.LoadResource(path,null,typeof(Transform ))) as Transform;
        if (parent!=null)
        {
            // Parent is set before pos and scale, so both are applied relative to parent, or to
            // the world when parent is null.
            prefabTrans.parent           = parent;
        }

        prefabTrans.localPosition    = pos;
        prefabTrans.localScale       = scale;
        return prefabTrans;
    }
	
	public static Color GetHealthBarColor (float progress)
	{
		// Maps progress 0..1 across red, yellow and green. fVal = progress * 2, so 0.75 gives 1.5,
		// idx0 1 and frac 0.5, which is halfway from yellow to green. Negative progress stays red,
		// and 1 or more gives green.
		Color[] aColors = {Color.red, Color.yellow, Color.green};
		
		float fVal = progress;
		fVal *= aColors.Length - 1;
		int idx0 = Mathf.FloorToInt (fVal);
		Color ret = aColors[0];
		if (idx0 >= 0)
		{
			if (idx0 + 1 < aColors.Length)
			{
				float frac = fVal - idx0;
				ret = Color.Lerp (aColors[idx0], aColors[idx0 + 1], frac);
			}
			else
			{
				if (idx0 < aColors.Length)
					ret = aColors[idx0];
				else
					ret = aColors[aColors.Length - 1];
			}
		}
		return ret;
	}

	/// <summary>
	/// Returns 0 to count-1 in random order by drawing a random remaining entry and removing it at
	/// each step. Random.Range with ints excludes the upper bound, so rInd is always a valid index.
	/// A zero or negative count gives an empty list.
	/// </summary>
	public static List<int> GenerateRandomIntArray( int count )
	{
		List<int> o_orig = new List<int >();
		for (int i = 0; i < count; i++)
			o_orig.Add( i );

		List<int> o_data = new List<int >();
		for (int i = 0; i < count; i++)
		{
			int rInd = UnityEngine.Random.Range( 0, o_orig.Count );
			o_data.Add( o_orig[ rInd ] );
			o_orig.RemoveAt( rInd );
		}
		return o_data;
	}

}
