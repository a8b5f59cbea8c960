/*
 * Repeatedly grows the object's scale from zero to one, snapping back to zero after each pass,
 * timed in real seconds. The distance from zero to one is sqrt(3) ≈ 1.73, so at speed 2 each pass
 * takes about 0.87 s.
 */
using UnityEngine;

public class ScaleUp : MonoBehaviour {
	private Vector3 m_vStartScale;
	private Vector3 m_vEndScale;
	private float m_fSpeed = 2.0f;
	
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
			m_vStartScale = Vector3.zero;
			m_vEndScale = Vector3.one;
			
			m_fStartTime = Time.realtimeSinceStartup;
			m_fJourneyLength = Vector3.Distance(m_vStartScale,m_vEndScale);
			
			from = m_vStartScale;
			to = m_vEndScale;
		}
	}
	void Update () {
		if (transform != null){
			float distCovered = (Time.realtimeSinceStartup - m_fStartTime) * m_fSpeed;
			
			float fractionOfJourney = distCovered/m_fJourneyLength;
			
			transform.localScale = Vector3.Lerp(from, to, fractionOfJourney);
			
			// Both ends restart the same zero-to-one pass, so the scale never shrinks gradually;
			// it jumps from one back to zero.
			if(transform.localScale == m_vStartScale || transform.localScale == m_vEndScale){
				from = m_vStartScale;
				to = m_vEndScale;
				
				distCovered = 0;
				fractionOfJourney = 0;
				m_fStartTime = Time.realtimeSinceStartup;
			}
		}
	}
}
