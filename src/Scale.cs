/*
 * Pulses the object's scale back and forth between its starting scale and 1.25 on each axis, timed
 * in real seconds. Each leg is a Lerp whose fraction is elapsed time multiplied by speed, divided
 * by the distance between the two scales. When the scale lands exactly on either end, the
 * direction swaps and the timer restarts.
 */
using UnityEngine;

public class Scale : MonoBehaviour {
	private Vector3 m_vStartScale;
	private Vector3 m_vEndScale;
	private float m_fSpeed = 1.00f;
	
	private Vector3 from;
	private Vector3 to;
	
	private float m_fStartTime;
	private float m_fJourneyLength;
	
	Rigidbody rb;
	void Start () {
		rb = GetComponent<Rigidbody> ();
		if (rb == null) {
			rb = gameObject.AddComponent<Rigidbody>();
		}
		rb.isKinematic = true;
		if (transform != null){
			m_vStartScale = transform.localScale;
			m_vEndScale = new Vector3(1.25f,1.25f,1.25f);

			m_fStartTime = Time.realtimeSinceStartup;
			// From a scale of 1, the distance is sqrt(3 × 0.25²) ≈ 0.433, so at speed 1 each leg
			// takes about 0.43 s.
			m_fJourneyLength = Vector3.Distance(m_vStartScale,m_vEndScale);
			
			from = m_vStartScale;
			to = m_vEndScale;
		}

	}
	void Update () {
		if (transform != null){
			float distCovered = (Time.realtimeSinceStartup - m_fStartTime) * m_fSpeed;
			
			float fractionOfJourney = distCovered/m_fJourneyLength;
			
			// Lerp clamps the fraction to 1, so the scale settles exactly on the end value and the
			// equality checks below can match it.
			transform.localScale = Vector3.Lerp(from, to, fractionOfJourney);
			
			if(transform.localScale == m_vStartScale){
				from = m_vStartScale;
				to = m_vEndScale;

				distCovered = 0;
				fractionOfJourney = 0;
				m_fStartTime = Time.realtimeSinceStartup;
			}
			else if (transform.localScale == m_vEndScale)
			{				
				from = m_vEndScale;
				to = m_vStartScale;

				distCovered = 0;
				fractionOfJourney = 0;
				m_fStartTime = Time.realtimeSinceStartup;
			}
		}
	}
}
