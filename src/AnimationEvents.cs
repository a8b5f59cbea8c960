using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Puts the robot's sound events on its animation clips and plays them: footsteps on the walking
/// clips, the dash force, the fall impact, the hand movement at the start of each strike and the
/// rip-off shot at its hit frame. Robots of one model share clips, so a clip gets its events once per
/// setup (alreadyProcessedAnimationEvent; in a tag fight Tag_eventAdddedAnimList keeps them across
/// swaps). It also spawns the ability (mod) effects on a body part and, for testing, rips parts off.
/// </summary>
public class AnimationEvents : MonoBehaviour
{
	public static List<string> alreadyProcessedAnimationEvent = new List<string>();
	public static List<string> Tag_eventAdddedAnimList;

	private AnimationController m_objAnimController;
	private AnimationController m_objOppAnimController;

	// Bones of the body parts a SparkingPartReactant (from 1) and an eRipOff (from 0) name.
	private static readonly string[] m_aReactantBones = { null, "Head", "Neck", "MidSpine", "L_Calf", "R_Calf", "L_Hand", "R_Hand", "L_Foot", "R_Foot" };
	private static readonly string[] m_aRipOffBones = { "Head", "L_UpperArm", "R_UpperArm", "L_Thigh", "R_Thigh" };

	void Awake()
	{
		m_objAnimController = GetComponent<AnimationController>();
	}

	public void Tag_Setup(AnimationController objMine, AnimationController objOpponent)
	{
		Tag_Assign(objMine, objOpponent);
	}

	public void Tag_Assign(AnimationController objMine, AnimationController objOpponent)
	{
		m_objAnimController = objMine;
		m_objOppAnimController = objOpponent;
	}

	public void CreateAnimationEventCommonMoves()
	{
		foreach (CharacterState eWalk in new CharacterState[] { CharacterState.Forward, CharacterState.Backward, CharacterState.LeftForwardFar, CharacterState.RightForwardFar })
		{
			AddSoundEvent(eWalk, SoundEffect.Player_Walk_left_foot, 0f);
			AddSoundEvent(eWalk, SoundEffect.Player_Walk_right_foot, 0.5f);
		}
		AddSoundEvent(CharacterState.DashForward, SoundEffect.Dash_Fwd_Bwd_Force, 0f);
		AddSoundEvent(CharacterState.DashBackward, SoundEffect.Dash_Fwd_Bwd_Force, 0f);
		AddSoundEvent(CharacterState.FallDown, SoundEffect.Fall_Impact_Metal, 0.5f);
	}

	public void CreateAnimationEventsUniqueMoves()
	{
		for (CharacterState eStrike = CharacterState.LeftPunch; eStrike <= CharacterState.PowerfulTurbo; eStrike++)
		{
			bool bLeft = eStrike == CharacterState.LeftPunch || eStrike == CharacterState.LeftUppercut || eStrike == CharacterState.LowerLeftHook;
			AddSoundEvent(eStrike, bLeft ? SoundEffect.Player_Left_Hand_Movement : SoundEffect.Player_Right_Hand_Movement, 0f);
		}
		AnimationInfo objRipOff = m_objAnimController.animInfoList[(int)CharacterState.RipOff];
		if (objRipOff != null)
			AddSoundEvent(CharacterState.RipOff, SoundEffect.RipOff_One_shot, -objRipOff.hitFrameTime);
	}

	/// <summary>
	/// fAt is a share of the clip's length, or (negative) the time in seconds.
	/// </summary>
	private void AddSoundEvent(CharacterState eState, SoundEffect eSound, float fAt)
	{
		AnimationInfo objInfo = m_objAnimController.animInfoList[(int)eState];
		if (objInfo == null || string.IsNullOrEmpty(objInfo.animName))
			return;
		AnimationState objState = GetComponent<Animation>()[objInfo.animName];
		if (objState == null || objState.clip == null)
			return;

		string strKey = objInfo.animName + ":" + eSound + ":" + fAt;
		List<string> lstDone = Globals.isTagMode ? (Tag_eventAdddedAnimList ??= new List<string>()) : alreadyProcessedAnimationEvent;
		if (lstDone.Contains(strKey))
			return;
		lstDone.Add(strKey);

		AnimationEvent evt = new AnimationEvent();
		evt.functionName = "PlayAnimationSound";
		evt.floatParameter = (float)eSound;
		evt.time = fAt < 0f ? -fAt : objState.clip.length * fAt;
		objState.clip.AddEvent(evt);
	}

	/// <summary>
	/// The clip event's receiver. Events name the player's sound; the opponent's foot and hand sounds
	/// are the two after it.
	/// </summary>
	public void PlayAnimationSound(float fSound)
	{
		SoundEffect eSound = (SoundEffect)(int)fSound;
		if (m_objAnimController.PlayerType == ePlayerType.OPPONENT_ROBOT &&
			(eSound == SoundEffect.Player_Walk_left_foot || eSound == SoundEffect.Player_Walk_right_foot ||
			 eSound == SoundEffect.Player_Left_Hand_Movement || eSound == SoundEffect.Player_Right_Hand_Movement))
		{
			eSound += 2;
		}
		GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySound(eSound);
	}

	/// <summary>
	/// Puts the mod's effect on the part and plays the mod's sound; an effect with a positive
	/// duration goes after that many seconds, otherwise it stays.
	/// </summary>
	public void SpawnAbiltyVfx(SparkingPartReactant ePart, int iDuration, eMods eMod)
	{
		Transform transPart = FindBone(m_aReactantBones[(int)ePart]);
		GameObject goVfx = (GameObject)Instantiate(AssetBundles.LoadResource("vfx/abilities/" + eMod.ToString().ToLower(), null, typeof(GameObject)));
		goVfx.transform.parent = transPart;
		goVfx.transform.localPosition = Vector3.zero;
		if (iDuration > 0)
			Destroy(goVfx, iDuration);
		GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySound((SoundEffect)((int)eMod + (int)SoundEffect.INCREASE_LP_DMG));
	}

	/// <summary>
	/// For testing: the part is hidden as if ripped off.
	/// </summary>
	public void TestRipOff(eRipOff ePart)
	{
		FindBone(m_aRipOffBones[(int)ePart]).gameObject.SetActive(false);
		GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySound(SoundEffect.RipOff_Short_Circuit);
	}

	private Transform FindBone(string strBone)
	{
		Transform transBone = Utility.FindTransform(transform, strBone);
		return transBone != null ? transBone : transform;
	}
}
