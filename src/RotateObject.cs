/*
 * Rotates queued transforms at a constant per-second speed each frame. GetLoop and GetLoopBetween
 * queue entries whose speed is angle divided by duration, and GetLoopBetween also swings z back
 * and forth within plus or minus its angle. Update counts down delays, rotates, then removes
 * finished entries and calls their callbacks. RemoveLoops and Remove end entries through the
 * shared flags on the next Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotateObject : MonoBehaviour
{
	public delegate void ActionAfterRotate();
	List<ObjectToRotate> 	m_ObjectToRotate;
	
	// Use this for initialization
	void Awake () 
	{
		m_ObjectToRotate 	= new List<ObjectToRotate>();
	}
	
	void Start () 
	{}
	
	// Update is called once per frame
	void Update () 
	{
		for(int i = 0; i < m_ObjectToRotate.Count; i++)
		{
			ObjectToRotate o	= m_ObjectToRotate[i];
			
			// A destroyed or null transform ends the entry without rotating it.
			if(o.t == null)
			{
				o.bOpOver = true;
				continue;
			}
			
			if(o.m_delay > 0f)
			{
				o.m_delay -= Time.deltaTime;
				continue;
			}
			
			Vector3	vSpeed	= new Vector3(	o.m_RotateSpeed.x * Time.deltaTime, 
											o.m_RotateSpeed.y * Time.deltaTime,
											o.m_RotateSpeed.z * Time.deltaTime);
	
			
			o.t.Rotate(vSpeed);

			// Only z is tracked against the limit; e.g. angle.z 90 over 2 s gives 45 per second,
			// reversing when m_current reaches 90, then again at -90.
			if(o.m_angleLimit	!= 0f)
			{
				if(o.m_increasing)
				{
					o.m_current += vSpeed.z;
					
					if(o.m_current >= o.m_angleLimit)
					{
						o.m_increasing = false;
						o.m_RotateSpeed.z *= -1f;
					}
					
				}
				else
				{
					o.m_current += vSpeed.z;
					
					if(o.m_current <= -1f * o.m_angleLimit)
					{
						o.m_increasing = true;
						o.m_RotateSpeed.z *= -1f;
					}
				}
			}
				
			
			
			
			if(o.m_bLoop == false)
				o.bOpOver = true;
		}
		
		// The index advances only when nothing is removed, and each callback runs after its
		// RemoveAt.
		for(int i = 0; i < m_ObjectToRotate.Count; )
		{
			if(m_ObjectToRotate[i].bOpOver)
			{
				ActionAfterRotate f = m_ObjectToRotate[i].m_delegateActionAfterS;
				m_ObjectToRotate.RemoveAt(i);
				if(f != null)
					f();
			}
			else 
				i++;
		}
	}
	
	
		
	
	
	public void GetLoop(Transform t, Vector3 angle, float fduration_sec, float delay = 0f, ActionAfterRotate delegateF = null)
	{
		ObjectToRotate o = new ObjectToRotate(t, fduration_sec);
		o.m_delay = delay;
		
		// Speed is in degrees per second; e.g. angle (0,0,360) over 4 gives 90 per second on z.
		o.m_RotateSpeed.x = angle.x / fduration_sec;
		o.m_RotateSpeed.y = angle.y / fduration_sec;
		o.m_RotateSpeed.z = angle.z / fduration_sec;
		
		o.m_bLoop = true;
		
		o.m_delegateActionAfterS = delegateF;
		
		m_ObjectToRotate.Add(o);
	}
	
	public void GetLoopBetween(Transform t, Vector3 angle, float fduration_sec, float delay = 0f, ActionAfterRotate delegateF = null)
	{
		ObjectToRotate o = new ObjectToRotate(t, fduration_sec);
		o.m_delay = delay;
		
		o.m_RotateSpeed.x = angle.x / fduration_sec;
		o.m_RotateSpeed.y = angle.y / fduration_sec;
		o.m_RotateSpeed.z = angle.z / fduration_sec;
		
		// The swing starts toward the sign of angle.z and is bounded symmetrically around the
		// start.
		o.m_angleLimit = Mathf.Abs(angle.z);
		o.m_increasing = angle.z >= 0f;
		
		o.m_bLoop = true;
		
		o.m_delegateActionAfterS = delegateF;
		
		m_ObjectToRotate.Add(o);
	}
	
	
	/// <summary>
	/// Entries stop after their next rotation step in Update, then their callbacks run.
	/// </summary>
	public 	void 	RemoveLoops()
	{
		for(int i = 0; i < m_ObjectToRotate.Count; i ++)
		{
			if(m_ObjectToRotate[i].m_bLoop)
			{
				m_ObjectToRotate[i].m_bLoop = false;
			}
		}
	}
	
	/// <summary>
	/// Marks every entry for aT finished; the next Update may still rotate it once before removing
	/// it and calling its callback.
	/// </summary>
	public 	void 	Remove(Transform aT)
	{

		for(int i = 0; i < m_ObjectToRotate.Count; i ++)
		{
			if(m_ObjectToRotate[i].t == aT)
			{
				m_ObjectToRotate[i].m_bLoop = false;
				m_ObjectToRotate[i].bOpOver = true;
			}
		}
	}
	
	
	class ObjectToRotate
	{
		public ObjectToRotate(Transform t, float d)
		{
			this.t = t;
			m_duration = d;
			bOpOver = false;
			
		}
		
		public ObjectToRotate( Transform t, float d, ActionAfterRotate f)
		{
			this.t = t;
			m_duration = d;
			bOpOver = false;
			m_delegateActionAfterS = f;
		}
		
		public Transform		t;
		public float			m_delay;
		public float			m_duration;
		
		public bool				m_bLoop;
		
		public float			m_angleLimit;
		public float			m_current;
		public bool				m_increasing				= true;
		
		public bool				bOpOver;
		
		public Vector3			m_RotateSpeed	= Vector3.zero;
		
		
		public ActionAfterRotate	m_delegateActionAfterS;

	}
}
