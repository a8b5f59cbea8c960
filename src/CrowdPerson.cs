/*
 * CrowdPerson is a base class whose SetState does nothing. The 2D subclass plays a sprite
 * animation chosen by state, and the 3D subclass cross-fades to a named clip. Both pick one of two
 * variants at random so crowd members do not move in lockstep. Each applies its inspector state
 * intstate in Start.
 */
using UnityEngine;

public class CrowdPerson: MonoBehaviour
{
    public virtual void SetState(CrowdState state)
    {
    }
}

public class CrowdPerson2D: CrowdPerson
{
    PackedSprite ps;
    public CrowdState intstate;
    public float StartFrameVariationPercent = 10;

    void Start()
    {
        ps = GetComponent<PackedSprite>();
        SetState(intstate);
    }
    public override void SetState(CrowdState state)
    {
        // ps is assigned in Start, so SetState calls made before Start are ignored.
        if (ps == null)
        {
            return;
        }
        // This assumes two sprite animations per state, ordered by enum value. Rounding a random
        // value gives 0 or 1, so a state with value 1 plays animation 2 or 3.
        int animid = (int)(Random.value+0.5f) + 2*((int)state);
        // The start frame is a random point within the first StartFrameVariationPercent of the
        // clip. For 21 frames, a random value of 0.5 and 10 percent, (20 * 0.5) * 0.1 gives frame
        // 1.
        int startframe = (int)(((ps.animations[animid].GetFrameCount() - 1) * Random.value) * StartFrameVariationPercent *0.01f);
        switch (state)
        {
            case CrowdState.cs_Idle: ps.PlayAnim(animid, startframe); break;
            case CrowdState.cs_Cheering: ps.PlayAnim(animid, startframe); break;
            case CrowdState.cs_HyperCheering: ps.PlayAnim(animid, startframe); break;
            case CrowdState.cs_Disappointed: ps.PlayAnim(animid, startframe); break;
            default: Debug.LogError("Invalid CrowdPerson State: " + state); break;
        }
    }
}

public class CrowdPerson3D: CrowdPerson
{
    public CrowdState intstate;

    void Start()
    {
        SetState(intstate);
    }
    
    public override void SetState(CrowdState state)
    {
        if (this.GetComponent<Animation>() == null)
        {
            return;
        }
        string animation = string.Empty;
        switch (state)
        {
            // The integer form of Random.Range excludes its upper bound, so this yields "idle1" or
            // "idle2". The other states follow the same pattern.
            case CrowdState.cs_Idle: animation = "idle" + Random.Range(1, 3); break;
            case CrowdState.cs_Cheering: animation = "cheering" + Random.Range(1, 3); break;
            case CrowdState.cs_HyperCheering: animation = "hypercheering" + Random.Range(1, 3); break;
            case CrowdState.cs_Disappointed: animation = "disappointed" + Random.Range(1, 3); break;
            default: Debug.LogError("Invalid CrowdPerson State: " + state); break;
        }
        
        if (animation != string.Empty)
        {
            // A random fade of 0 to 0.2 seconds staggers the transitions across the crowd.
            this.GetComponent<Animation>().CrossFade(animation, Random.Range(0.0f, 0.2f));
        }
    }
}
