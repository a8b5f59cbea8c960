/*
 * Loads robot body-part and color tables from the customization text reader and serves them by
 * robot key. The constructor and ResetTextFile clear both dictionaries, let CustomizationTxtReader
 * fill them through this instance, then snapshot the part keys into robotKeys.
 */
using System.Collections.Generic;
using UnityEngine;

public class BodyPartsInfo
{
    public class PartInfo
    {
        public string fbxPath;
        public eBodyPartType partType;

        public PartInfo(string path, eBodyPartType type)
        {
            fbxPath = path;
            partType = type;
        }
    }

    public Dictionary<string, List<PartInfo>> partsInfos = new Dictionary<string, List<PartInfo>>();
    /// <summary>
    /// A copy of partsInfos' keys taken after loading, so it only changes when ResetTextFile runs
    /// again.
    /// </summary>
    public List<string> robotKeys;
    public Dictionary<string, List<string>> colorInfos = new Dictionary<string, List<string>>();

    public BodyPartsInfo()
    {
        ResetTextFile();
    }

    ~BodyPartsInfo()
    {
    }

    public void ResetTextFile()
    {
        partsInfos.Clear();
        colorInfos.Clear();
        CustomizationTxtReader reader = new CustomizationTxtReader();
        reader.GetPartsData(this);
        robotKeys = new List<string>(partsInfos.Keys);
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so caller edits change the table; an unknown key
    /// logs an error and returns null.
    /// </summary>
    public List<PartInfo> GetRandomParts(string key)
    {
        if(!partsInfos.ContainsKey(key))
        {
            Debug.LogError("Cannot find robot fbx path values in BodyInfo struct for " + key);
            return null;
        }

        return partsInfos[key];
    }

    public List<string> GetCustomColors(string key)
    {
        if(!colorInfos.ContainsKey(key))
        {
            Debug.LogError("Cannot find robot color calues for " + key);
            return null;
        }

        return colorInfos[key];
    }
}
