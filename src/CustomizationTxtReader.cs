/*
 * Builds the catalogue of robot part sets from the "customrobot" text resource. Each nonblank line
 * is split on commas, and column 0 is the key under which GetPartsData stores a six-part list and
 * a four-entry color list in bodyPartInfo. LoadPath turns columns 4 to 9 into part model paths and
 * copies columns 21 to 24 as color entries, so every line needs at least 25 columns.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CustomizationTxtReader
{
    /// <summary>
    /// Model-name suffix for each part type, appended to the lowercased column value.
    /// </summary>
    private Dictionary<eBodyPartType, string> partStrings = new Dictionary<eBodyPartType, string>();

    public CustomizationTxtReader()
    {
        partStrings[eBodyPartType.HEAD] = "_head";
        partStrings[eBodyPartType.L_HANDS] = "_l_hands";
        partStrings[eBodyPartType.L_LEGS] = "_l_legs";
        partStrings[eBodyPartType.R_HANDS] = "_r_hands";
        partStrings[eBodyPartType.R_LEGS] = "_r_legs";
        partStrings[eBodyPartType.TORSO] = "_torso";
    }

    ~CustomizationTxtReader()
    {

    }

    /// <summary>
    /// Adds to the existing dictionaries, so a key already present, from an earlier call or a
    /// repeated line, makes Add throw.
    /// </summary>
    public void GetPartsData(BodyPartsInfo bodyPartInfo)
    {
        string fileName = "customrobot";

        string path = "SeldeTroData/game_variable_api_files/cdn_files/game_modes/";
        TextAsset gameFile = Resources.Load(path + fileName) as TextAsset;
        if (gameFile == null)
        {
            Debug.LogError("Couldn't load file at " + path + fileName);
            return;
        }
        var fileText = gameFile.text;
        string[] data_lines = fileText.Split('\n');

        foreach (var line in data_lines)
        {
            if(Debug.isDebugBuild)
                Debug.Log(line);
            if (string.IsNullOrEmpty(line.Trim()))
                continue;
            string[] parts = line.Split(',');
            List<BodyPartsInfo.PartInfo> partsList = new List<BodyPartsInfo.PartInfo>();
            List<string> colorInfo = new List<string>();
            LoadPath(parts, partsList, colorInfo);
            bodyPartInfo.partsInfos.Add(parts[0], partsList);
            bodyPartInfo.colorInfos.Add(parts[0], colorInfo);
        }
    }

    private void LoadPath(string[] parts, List<BodyPartsInfo.PartInfo> partsList, List<string> colorInfo)
    {
        //load parts
        string fbxPath;
        foreach (var part in partStrings)   //in hands head etc
        {
            // Part columns: head 4, torso 5, left legs 6, right legs 7, left hands 8, right hands
            // 9; unlisted types fall to the head column.
            int index = 4;
            switch (part.Key)
            {
                default:
                case eBodyPartType.HEAD:
                    break;
                case eBodyPartType.TORSO:
                    index += 1;
                    break;
                case eBodyPartType.L_LEGS:
                    index += 2;
                    break;
                case eBodyPartType.R_LEGS:
                    index += 3;
                    break;
                case eBodyPartType.L_HANDS:
                    index += 4;
                    break;
                case eBodyPartType.R_HANDS:
                    index += 5;
                    break;
            }
            fbxPath = "robots_ab/";
            // Example: "Alpha" in column 5 gives "robots_ab/alpha/byor_parts/fbx/alpha_torso".
            fbxPath += parts[index].ToLower() + "/byor_parts/fbx/" + parts[index].ToLower() + part.Value;
            var pi = new BodyPartsInfo.PartInfo(fbxPath, part.Key);
            partsList.Add(pi);
        }

        //Load Colors
        for (int colorIndex = 0; colorIndex < 4; colorIndex++)
        {
            // Columns 21 to 24 are copied as raw text in order; parsing happens wherever the list
            // is used.
            int robotIndex = 21 + colorIndex;
            colorInfo.Add(parts[robotIndex]);
        }
    }
}
