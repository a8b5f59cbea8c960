// Stand-in for the RootMotionComputer locomotion script: holds its settings; the engine stand-in plays no animation curves, so the root moves by nothing.
using System;
using UnityEngine;

public class RootMotionComputer : MonoBehaviour
{
	public Transform rootNode;
	public Animation anim;
	public Transform pelvis;
	// The game's RootMotionComputationMode (src/GameEnums.cs), held as an Enum so this stand-in builds without that file.
	public Enum computationMode;
	public bool applyMotion;
	public bool isDebugMode;
	public Vector3 deltaPosition;

	public void Tag_Setup()
	{
	}
}
