using UnityEngine;

/// <summary>
/// Per-animation data; previous values sit beside current ones so per-frame changes can be taken as
/// differences.
/// </summary>
public class AnimInfo {
	//using normalized time for comparing across animations
	public float currentNormalizedTime;
	public float previousNormalizedTime;
	public float currentWeight;
	//weight set by animator * blend in
	public float contributingWeight;
	//for comparing translation values
	public Vector3 currentPosition;
	public Vector3 previousPosition;
	public Vector3 startPosition;
	public Vector3 endPosition;

	public Vector3 currentAxis;
	public Vector3 previousAxis;
	public Vector3 startAxis;
	public Vector3 endAxis;

	public Quaternion totalRotation;
}
