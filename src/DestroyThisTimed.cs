/*
 * Removes its GameObject after destroyTime seconds of game or real time, or only deactivates it
 * when doDeactivate is set.
 */
using UnityEngine;

public class DestroyThisTimed : MonoBehaviour
{
	public float destroyTime = 5f; // seconds from OnEnable
	public bool doDeactivate;
	public bool isRealTime;
	private float lifeTime;
	
	
	void OnEnable ()
	{
		// Resetting here lets a deactivated object that is enabled again run its full time once
		// more.
		lifeTime = 0;
	}
	void Update ()
	{
		if (isRealTime) {
			lifeTime += Time.unscaledDeltaTime;
		} else {
			lifeTime += Time.deltaTime;
		}
		if (lifeTime >= destroyTime) {
			if (doDeactivate) {
				gameObject.SetActive (false);
			} else {
				Destroy (gameObject);
			}
		}
	}
}
