/*
 * Stateless helpers: PlayerPrefs wrappers that store bools as 1/0 ints, string-to-value
 * conversions, reachability checks, a transform search, deletion of cache folders under
 * persistentDataPath, and path helpers that strip URL prefixes and a timestamp query.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using System.Linq;

public static class ABUtility 
{
    public static bool HasKey(string a_key)
    {
        return PlayerPrefs.HasKey(a_key);
    }

    public static void SetStringPlayerPrefs(string a_key, string a_value)
    {
        PlayerPrefs.SetString(a_key, a_value);
    }

    public static string GetStringPlayerPrefs(string a_key)
    {
        return PlayerPrefs.GetString(a_key);
    }

    public static string GetStringPlayerPrefs(string a_key, string a_value)
    {
        return PlayerPrefs.GetString(a_key, a_value);
    }

    public static void SetBoolPlayerPrefs(string a_key, bool a_booleanValue)
    {
        PlayerPrefs.SetInt(a_key, (a_booleanValue == true) ? 1 : 0);
    }

    /// <summary>
    /// Only a stored 1 is true; a missing key reads as 0, and a stored 2 also gives false.
    /// </summary>
    public static bool GetBoolPlayerPrefs(string a_key)
    {
        return (PlayerPrefs.GetInt(a_key) == 1) ? true : false;
    }

    /// <summary>
    /// The default is used only when the key is absent, not when it holds some other number.
    /// </summary>
    public static bool GetBoolPlayerPrefs(string a_key, bool a_booleanValue)
    {
        return (PlayerPrefs.HasKey(a_key) == true) ? GetBoolPlayerPrefs(a_key) : a_booleanValue;
    }

	public static void SetFloatPlayerPrefs(string a_key, float a_value)
    {
        PlayerPrefs.SetFloat(a_key, a_value);
    }

    public static float GetFloatPlayerPrefs(string a_key)
    {
        return PlayerPrefs.GetFloat(a_key);
    }

    public static float GetFloatPlayerPrefs(string a_key, float a_value)
    {
        return PlayerPrefs.GetFloat(a_key, a_value);
    }

	public static void SetIntPlayerPrefs(string a_key, int a_value)
    {
        PlayerPrefs.SetInt(a_key, a_value);
    }

    public static int GetIntPlayerPrefs(string a_key)
    {
        return PlayerPrefs.GetInt(a_key);
    }

    public static int GetIntPlayerPrefs(string a_key, int a_value)
    {
        return PlayerPrefs.GetInt(a_key, a_value);
    }

    public static void DeleteKey(string a_value)
    {
        PlayerPrefs.DeleteKey(a_value);
    }

    public static void DeleteAllKeys()
    {
        PlayerPrefs.DeleteAll();
    }

    public static void SavePlayerPrefs()
    {
        PlayerPrefs.Save();
    }

    #region String
    public static string GetStringFromBool(bool a_value)
    {
        return (a_value == true) ? "YES" : "NO";
    }

    /// <summary>
    /// The comparison is exact and case-sensitive, so "yes" gives false.
    /// </summary>
    public static bool GetBoolFromString(string a_value)
    {
        if (a_value == "YES")
            return true;
        else
            return false;
    }

    /// <summary>
    /// Convert.ToInt32 returns 0 for null and throws on non-numeric text.
    /// </summary>
    public static int GetIntFromString(string a_value)
    {
        return Convert.ToInt32(a_value);
    }

    public static float GetFloatFromString(string a_value)
    {
        return float.Parse(a_value);
    }
    #endregion

    /// <summary>
    /// For example, 25 of 200 gives 12.5. A total of 0 yields infinity or NaN instead of throwing.
    /// </summary>
    public static float GetPercentage(int value, int total)
    {
        float a = (float)value / (float)total;
        return (float)(a * 100);
    }

    /// <summary>
    /// The parent's own name is checked first. After that, the first match in
    /// GetComponentsInChildren order wins, and inactive children are not searched.
    /// </summary>
    public static Transform FindTransform(Transform a_parent, string a_name)
    {
        if (a_parent.name == a_name)
        {
            return a_parent;
        }
        else
        {

            Transform[] a_list = a_parent.GetComponentsInChildren<Transform>();
            foreach (Transform child in a_list)
            {
                if (child.name == a_name)
                    return child;
            }
        }
        return null;
    }

    /// <summary>
    /// Matching ignores case. On failure it logs and parses "0", which Enum.Parse accepts as the
    /// numeric value 0 even when no member has it.
    /// </summary>
    public static T GetEnumFromString<T>(string a_value) 
    {
        try
        {
            return (T)Enum.Parse(typeof(T), a_value, true);
        }
        catch
        {
            Debug.LogError("Cannot find " + a_value + " in " + typeof(T) + " enum : Returning 0 index value");
        }
        return (T)Enum.Parse(typeof(T), "0", true);
    }

    /// <summary>
    /// Returns true only for a local-area connection; no connection or carrier data both give
    /// false.
    /// </summary>
    public static bool isNetworkAvailable()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Any reachability, including carrier data, counts as available.
    /// </summary>
    public static bool isInternetAvailable()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
            return true;
        else
            return false;
    }

    public static bool isWifiInternetAvailable()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            return false;
        else
            return true;
    }

    public static void ShowAllLoadedTextures()
    {
        UnityEngine.Object[] textures = Resources.FindObjectsOfTypeAll(typeof(Texture));
        foreach (UnityEngine.Object tex in textures)
        {
            Debug.Log("Texture Name : " + tex.name);
        }
    }

    /// <summary>
    /// Expects "r,g,b", optionally followed by ';' and more text that is ignored. Each part must
    /// fit a byte or Convert.ToByte throws. For example, "255,128,0;x" gives (255,128,0) with alpha
    /// fixed at 255.
    /// </summary>
    public static Color GetColorFromString(string rgbValue)
    {
        string[] colorParts = rgbValue.Split(';');
        string[] rgbParts = colorParts[0].Split(',');
        Color32 color = new Color();
        color.r = Convert.ToByte(rgbParts[0]);
        color.g = Convert.ToByte(rgbParts[1]);
        color.b = Convert.ToByte(rgbParts[2]);
        color.a = 255;
        return color;
    }

    public static void ApplyShadersToMaterials()
    {
    }

    #region Clear cache
    /// <summary>
    /// Level 0 is the root: its contents are removed but the folder itself is kept, while deeper
    /// levels delete themselves. An exception stops work at that level and is only logged.
    /// </summary>
    public static void RecursiveDelete(DirectoryInfo baseDir, int level)
    {
        try
        {
            if (!baseDir.Exists)
                return;

            foreach (var dir in baseDir.GetDirectories())
                RecursiveDelete(dir, level + 1);
            var files = baseDir.GetFiles();
            foreach (var file in files)
            {
                file.Delete();
            }
            if(level != 0)
                baseDir.Delete(true);
        }
        catch (Exception e)
        {
            Debug.Log("RecursiveDelete : " + e + " " + level);
        }
    }

    /// <summary>
    /// Takes a comma-separated scene list, such as "Menu,Level1". Each subfolder of
    /// UnityCache/files holding a file named "BuildPlayer-" plus one of those names, compared
    /// without case, is emptied; the subfolder itself stays because it is passed as level 0. Errors
    /// are silently ignored.
    /// </summary>
    public static void DeleteStreamedScenes(string sceneList)
    {
        string cachePath = string.Empty;
        cachePath = Application.persistentDataPath + "/UnityCache/files";
        string[] sceneNames = sceneList.Split(',');
        DirectoryInfo dirInfo = new DirectoryInfo(cachePath);
        try
        {
            if (!dirInfo.Exists)
                return;

            foreach (DirectoryInfo subDir in dirInfo.GetDirectories())
            {
                bool del = false;
                foreach (FileInfo file in subDir.GetFiles())
                {
                    for (int i = 0; i < sceneNames.Length; i++)
                    {
                        if (string.Compare(file.Name, "BuildPlayer-" + sceneNames[i], true) == 0)
                        {
                            del = true;
                            break;
                        }
                    }
                    if (del)
                        break;
                }
                if (del)
                {
                    RecursiveDelete(subDir, 0);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Empties UnityCache/Temp but keeps the folder; errors trigger one more attempt.
    /// </summary>
    public static void DeleteCorruptedData()
    {
        string cachePath = string.Empty;
        try
        {
            cachePath = Application.persistentDataPath + "/UnityCache/Temp";
            if (!string.IsNullOrEmpty(cachePath))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(cachePath);
                if (dirInfo != null)
                    RecursiveDelete(dirInfo, 0);
            }
        }
        catch (Exception e)
        {
            Debug.Log("DeleteCorruptedData : " + e);
            DirectoryInfo dirInfo = new DirectoryInfo(cachePath);
            if (dirInfo != null)
                RecursiveDelete(dirInfo, 0);
        }
    }
    #endregion

    #region Utility Functions

    public static string GetFilepathWithoutProtocol(string filename)
    {
        string local_filename = filename;
        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.OSXDashboardPlayer:
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                {
                    if (filename.StartsWith(@"file://"))
                        local_filename = filename.Replace(@"file://", string.Empty);
                    else if (filename.StartsWith(@"http://"))
                        local_filename = filename.Replace(@"http://", string.Empty);
                    break;
                }
                default:
                {
                    if (filename.StartsWith(@"file:///"))
                        local_filename = filename.Replace(@"file:///", string.Empty);
                    else if (filename.StartsWith(@"file://"))
                        local_filename = filename.Replace(@"file://", string.Empty);
                    else if (filename.StartsWith(@"http://"))
                        local_filename = filename.Replace(@"http://", string.Empty);
                    break;
                }
        }

        // Remove the time stamp in the name if we have it
        if (local_filename.Contains(@"?t="))
            local_filename = local_filename.Substring(0, local_filename.LastIndexOf(@"?t="));

        return local_filename;
    }

    /// <summary>
    /// Returns the text before the last '/'. It returns an empty string when the path ends with
    /// '/', and throws when the path has no '/' at all.
    /// </summary>
    public static string GetDirectoryPath(string filePath)
    {
        string localFileDirectory = string.Empty;
        
        if(!filePath.EndsWith("/"))
            localFileDirectory = filePath.Substring(0, filePath.LastIndexOf('/'));

        return localFileDirectory;
    }

    public static string GetLocalABDirPath()
    {
        return Application.persistentDataPath + "/AB";
    }

    #endregion
}
