/*
 * Holds start, end and freeze frame numbers for intro animations, keyed by name. The single
 * instance is created by the static field and reads the "IntroFrameData" text resource in its
 * constructor; GetFrameData then looks names up with any "_intro" removed. If the resource is
 * missing, the table stays empty and every lookup falls back.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntroPartAnimationData
{
    private Dictionary<string, IntroPartAnimationData.FrameData> introFrames = new Dictionary<string, IntroPartAnimationData.FrameData>();

    private static readonly IntroPartAnimationData instance = new IntroPartAnimationData();

    private IntroPartAnimationData()
    {
        GetPartsData();
    }

    public static IntroPartAnimationData Instance
    {
        get
        {
            return instance;
        }
    }

    ~IntroPartAnimationData()     
    {
    }

    public IntroPartAnimationData.FrameData GetFrameData(string animationName)
    {
        // Replace removes every "_intro", so "Walk_intro" and "Walk" find the same entry.
        animationName = animationName.Replace("_intro",string.Empty);
        if (introFrames.ContainsKey(animationName))
        {
            return introFrames[animationName];
        }
        else
        {
            Debug.LogError("Cannot find frame data for intro animation effects for " + animationName);
            // Missing names get 0, 10 and 10 as start, end and freeze.
            return new FrameData(0,10,10);
        }
    }

    private void GetPartsData()
    {
        string fileName = "IntroFrameData";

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
            // Lines are "name,start,end,freeze"; int.Parse accepts the trailing '\r' of Windows
            // line endings, and a repeated name makes Add throw.
            if (string.IsNullOrEmpty(line.Trim()) || line[0] == '#')
                continue;
            string[] parts = line.Split(',');
            introFrames.Add(parts[0], new IntroPartAnimationData.FrameData(int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3])));
        }
    }

    public struct FrameData
    {
        public int startFrame;
        public int endFrame;
        public int freezeFrame;

        public FrameData(int start, int end, int freeze)
        {
            startFrame = start;
            endFrame = end;
            freezeFrame = freeze;
        }
    }
}
