// Stand-in for the RootMotionComputer locomotion script: holds its settings; the engine stand-in plays no animation curves, so the root moves by nothing.
using UnityEngine;

public class RootMotionComputer : MonoBehaviour
{
	public Transform rootNode;
	public Animation anim;
	public Transform pelvis;
	public RootMotionComputationMode computationMode;
	public bool applyMotion;
	public bool isDebugMode;
	public Vector3 deltaPosition;

	public void Tag_Setup()
	{
	}
}
