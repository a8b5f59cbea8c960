using UnityEngine;

/// <summary>
/// Creates a shock wave effect by shrinking the object
/// from StartScale to EndScale over Duration
/// </summary>
public class ImpactEffect : MonoBehaviour
{
	/// <summary>
	/// Scales the object from StartScale to EndScale at a constant rate over Duration, then snaps
	/// to EndScale.
	/// </summary>
	float ElapsedTime = 0f;

	public float Duration = 0.25f;

	public Vector3 StartScale = new Vector3(3f,3f,1f);
	public Vector3 EndScale = new Vector3(1f,1f,1f);

	float ScaleIncrementFactorInX;
	float ScaleIncrementFactorInY;

	bool isEnable = true;

	void Awake()
	{
		// Rates are fixed here, so later edits to Duration or the scales do not change them.
		// Duration must be nonzero. Example: (3 - 1) / 0.25 = 8 units per second.
		ScaleIncrementFactorInX = (StartScale.x - EndScale.x)/Duration;
		ScaleIncrementFactorInY = (StartScale.y - EndScale.y)/Duration;
	}
	void Start()
	{
		SetEnable(true);
	}
	public void SetEnable(bool flag)
	{
		if(flag)
		{
			// Restarts from StartScale so the effect can be replayed.
			transform.localScale = StartScale;
			isEnable = true;
			ElapsedTime = 0f;
        }
		else
		{
			isEnable = false;
		}
	}
	void Update()
	{
		// check whether it is enable or not
		if(isEnable)
		{
			if(ElapsedTime <= Duration)
			{
				// Start decreases the size of object with respect to time
				float target_x = transform.localScale.x - ScaleIncrementFactorInX*Time.deltaTime;
				float target_y = transform.localScale.y - ScaleIncrementFactorInY*Time.deltaTime;
				// Z is always forced to 1; only x and y are animated.
				transform.localScale = new Vector3(target_x,target_y,1f);

				// Increment the elapsed time
				ElapsedTime  = ElapsedTime + Time.deltaTime;
			}
			else
			{
				// Disable it self after end
				transform.localScale = EndScale;
				isEnable = false;
			}
		}
	}
}
