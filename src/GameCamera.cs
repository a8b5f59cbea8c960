using UnityEngine;

/// <summary>
/// The fight camera. It circles the point midway between Robot1 and Robot2, yOffset above it, at
/// azimuth Theta_Deg (measured from the line Robot1 to Robot2) and inclination Phi_Deg. Its distance
/// is the robots' distance clamped to rMin..rMax, or m_fSpecificRadius when bIsSpecificRadius is set.
/// </summary>
public class GameCamera : MonoBehaviour
{
	public Transform Robot1;
	public Transform Robot2;
	public float Theta_Deg = 270f;
	public float Phi_Deg = 10f;
	public float rMin = 3f;
	public float rMax = 6f;
	public float yOffset = 1.2f;
	public float m_fSpecificRadius = 4f;
	public bool bIsSpecificRadius = false;
	public float m_fFollowSpeed = 5f;

	private Vector3 m_vTarget;
	private Vector3 m_vPosition;

	/// <summary>
	/// Works out where the camera should be and what it looks at; false while a robot is missing.
	/// </summary>
	public bool Init()
	{
		if (Robot1 == null || Robot2 == null)
			return false;

		Vector3 vAxis = Robot2.position - Robot1.position;
		float fRadius = bIsSpecificRadius ? m_fSpecificRadius : Mathf.Clamp(vAxis.magnitude, rMin, rMax);
		vAxis.y = 0f;
		float fTheta = Theta_Deg * Mathf.PI / 180f + (vAxis == Vector3.zero ? 0f : Mathf.Atan2(vAxis.z, vAxis.x));
		float fPhi = Phi_Deg * Mathf.PI / 180f;

		m_vTarget = (Robot1.position + Robot2.position) * 0.5f;
		m_vTarget.y += yOffset;
		m_vPosition = m_vTarget + new Vector3(Mathf.Cos(fPhi) * Mathf.Cos(fTheta), Mathf.Sin(fPhi), Mathf.Cos(fPhi) * Mathf.Sin(fTheta)) * fRadius;
		return true;
	}

	/// <summary>
	/// Puts the camera where it should be at once.
	/// </summary>
	public void Snap()
	{
		if (Init())
		{
			transform.position = m_vPosition;
			transform.LookAt(m_vTarget);
		}
	}

	void LateUpdate()
	{
		if (Init())
		{
			transform.position = Vector3.Lerp(transform.position, m_vPosition, Mathf.Clamp01(Time.deltaTime * m_fFollowSpeed));
			transform.LookAt(m_vTarget);
		}
	}
}
