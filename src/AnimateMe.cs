/*
 * Slides this object's local position in a straight line between two points at 50 units per
 * real-time second, then raises the static AnimationOver event with the object's name. Start adds
 * a kinematic Rigidbody if none exists so physics does not move it, and InitAnimation sets the
 * path and starts the clock.
 */
using UnityEngine;
using System;

public class AnimateMe : MonoBehaviour {

	Vector3 m_vStartPos;
	Vector3 m_vEndPos;
	float m_fStartTime;
	float m_fJourneyLength;
	float m_fSpeed = 50;
	
	bool bIsStarAnimate;
	Rigidbody rb;

	public static event Action<string> AnimationOver;

	void Start () 
	{
		rb = GetComponent<Rigidbody>();
		if(rb == null)
			rb = gameObject.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		m_vStartPos = Vector3.zero;
		m_vEndPos = Vector3.zero;

		bIsStarAnimate = false;
	}

	public void InitAnimation(Vector3 startPos, Vector3 endPos, bool start = true)
	{
		m_vStartPos = startPos;
		m_vEndPos = endPos;
		
		m_fStartTime = Time.realtimeSinceStartup;
		m_fJourneyLength = Vector3.Distance(m_vStartPos, m_vEndPos);
		bIsStarAnimate = start;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( transform != null && bIsStarAnimate)
		{
			// Uses realtimeSinceStartup, so Time.timeScale does not affect the motion. Example:
			// 0.2 s elapsed × 50 = 10 units, which on a 20-unit path gives fracJourney 0.5.
			float distCovered = (Time.realtimeSinceStartup - m_fStartTime) * m_fSpeed;
			float fracJourney = distCovered / m_fJourneyLength;
			transform.localPosition = Vector3.Lerp(m_vStartPos, m_vEndPos, fracJourney);

			// Lerp clamps the fraction at 1, so the end point is eventually reached and the event
			// fires once before the flag stops further updates.
			if(transform.localPosition == m_vEndPos)
			{
				bIsStarAnimate = false;
				if (AnimationOver != null)
				{
					AnimationOver(transform.name);
				}
			}
		}
	}
}
