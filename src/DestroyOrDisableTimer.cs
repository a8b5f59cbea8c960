using UnityEngine;

/// <summary>
/// After disableTime seconds, hides its object (disable) and removes itself, or destroys the object.
/// </summary>
public class DestroyOrDisableTimer : MonoBehaviour
{
	public bool disable;
	public float disableTime;

	void Update()
	{
		disableTime -= Time.deltaTime;
		if (disableTime > 0f)
			return;

		if (disable)
		{
			Destroy(this);
			gameObject.SetActive(false);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
