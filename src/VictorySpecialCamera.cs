/*
 * Plays a four-clip victory camera sequence on this object's Animation component. Awake finds the
 * tropydesk scene marker and loads the clips from asset bundles. PlaySpCamVictoryAnimation starts
 * the first clip, and Update moves to the next whenever the current one stops. The trophy desk is
 * spawned once before the last clip, and bSPCamActive is cleared after that clip ends.
 */
using UnityEngine;

public class VictorySpecialCamera : MonoBehaviour
{
    private string strVictorySpCamAnimName;
    private string[] strVictorySpCamAnimName1 = new string[] { "victory1_1", "victory1_2", "victory1_3", "victory1_4" };
    public int SpCamAnimIndex = 0;
    public bool bSPCamActive = false;
    private Transform m_objTrophyDesk = null;

    private Transform m_transTrophyDesk = null;
    // Use this for initialization
    void Awake()
    {
        m_transTrophyDesk = GameObject.Find("tropydesk").transform;
        LoadTierWiseVictorySpCamAnimation();
    }

    void Start()
    {
    }


    void Update()
    {   
        if (bSPCamActive)
        {
            // While active, SpCamAnimIndex stays below the clip count, because the flag is cleared
            // as soon as the index reaches it.
            if (!GetComponent<Animation>().IsPlaying(strVictorySpCamAnimName1[SpCamAnimIndex]))
            {
                SpCamAnimIndex++;
                // Index 3 is the last clip. The desk is spawned at the marker's pose, and the null
                // check stops replays from spawning a second one.
                if (SpCamAnimIndex == (strVictorySpCamAnimName1.Length - 1) && m_objTrophyDesk ==null)
                {
                    string path = "prefabs3D/victory_animation_prefabs/tropydesk";
                    m_objTrophyDesk = MonoBehaviour.Instantiate((Transform)AssetBundles.LoadResource(path, null, typeof(Transform))) as Transform;
                    m_objTrophyDesk.position = m_transTrophyDesk.position;
                    m_objTrophyDesk.rotation = m_transTrophyDesk.rotation;
                }
                if (SpCamAnimIndex < strVictorySpCamAnimName1.Length)
                {
                    GetComponent<Animation>().Play(strVictorySpCamAnimName1[SpCamAnimIndex]);
                }
                else
                    bSPCamActive = false;
            }
        }
    }

    void LoadVictorySpCamAnimation()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(Tournament.Instance.SelectedTier + " ,and " + Tournament.Instance.CurrentProgressedTier);
        }

        string victoryCamBundle;
        // Non-custom robots named metro use their own clips; all others use the folder for the
        // selected tier, so tier 2 gives "tier2/spcam@".
        if(!SecureData.UserData.Instance.SelectedRobot.IsCustomRobot
            && SecureData.UserData.Instance.SelectedRobot.RobotName == "metro")
            victoryCamBundle = "robots/animation/victory_animations/metro/spcam@";
        else
            victoryCamBundle = "robots/animation/victory_animations/tier" + Tournament.Instance.SelectedTier.ToString() + "/spcam@";

        for (int i = 0; i < strVictorySpCamAnimName1.Length; i++)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Pathfinding=" + victoryCamBundle);
            }
            // Each asset path is the folder plus the clip name, and the clip is registered under
            // that same name so that Play can find it.
            AnimationClip anim_clip = Utility.LoadAnimClipFromAssetBunddle(victoryCamBundle + strVictorySpCamAnimName1[i], strVictorySpCamAnimName1[i]);
            anim_clip.name = strVictorySpCamAnimName1[i];
            GetComponent<Animation>().AddClip(anim_clip, strVictorySpCamAnimName1[i]);

        }
    }

    void LoadTierWiseVictorySpCamAnimation()
    {
        LoadVictorySpCamAnimation();
    }

    public void PlaySpCamVictoryAnimation()
    {
        bSPCamActive = true;
        SpCamAnimIndex = 0;
        GetComponent<Animation>().Play(strVictorySpCamAnimName1[SpCamAnimIndex]);
    }
}
