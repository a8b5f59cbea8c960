using UnityEngine;

/// <summary>
/// Plain data for one attack animation with no logic of its own; numeric fields stay zero and the
/// name stays null until something fills them in.
/// </summary>
public class AnimationInfo {
				/// <summary>
				/// Current state of player when this animation is being played
				/// </summary>
    public CharacterState state;
				
				/// <summary>
				/// Next state of player when this animation has complete freedom
				/// </summary>
    public CharacterState nextState;
				
				/// <summary>
				/// Name of the animation
				/// </summary>
    public string animName;
				
				/// <summary>
				/// Basic hit range covered in this anim i.e. the area which this char covers by being in this animation
				/// </summary>
    public float hitRange;
				
				/// <summary>
				/// Frame after which hit becomes valid
				/// </summary>
    public float hitFrameTime;
				
				/// <summary>
				/// Hit distance i.e. the area covered by this players strike
				/// </summary>
    public float hitDist;
				
				/// <summary>
				/// Amount of damage this players strike does
				/// </summary>
    public float damageVal;
				
				/// <summary>
				/// Amount of damage when opponent blocks the strike
				/// </summary>
    public float blockDamageVal;

				/// <summary>
				/// Reaction over frame is the time when player can react to incoming attack
				/// </summary>
    public short reactOverFrame;
				
				/// <summary>
				/// Amount of stamina required to perform this action
				/// </summary>
    public float requiredStamina;
				
				/// <summary>
				/// Time in seconds after which animation is done
				/// </summary>
    public float animOverFrameTime;
				
				/// <summary>
				/// Animover frame of normal speed trigger
				/// </summary>
    public short animOverFrame_normal;
				
				/// <summary>
				/// Animover frame of fast speed trigger
				/// </summary>
    public short animOverFrame_fast;
				
				/// <summary>
				/// Time in seconds after which reaction can take players over
				/// </summary>
    public float reactOverFrameTime;
    
    /// <summary>
    /// Each instance gets its own six-slot array, all zero at start; only indices 0 to 5 are valid,
    /// and a longer set must be assigned as a new array.
    /// </summary>
    public float[] PartDamageContribution = new float[6];
    
				/// <summary>
				/// Back ground priority
				/// </summary>
    public float bgp;
    
				/// <summary>
				/// Relative to normal animation speed (1)
				/// </summary>
    public float animSpeed;
    
    public float dashBackDistance;
    
    public bool bCapsuleReduction = false; // Whether the Hit capsule should be reported same as its size or reduced to Hit dist
}
