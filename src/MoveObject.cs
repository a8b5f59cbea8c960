/*
 * Moves Transforms along one local axis at a constant speed over a given duration, optionally
 * after a delay, and calls a callback when a leg ends. Loops ping-pong between the start and end
 * points. MoveObjectX/Y and LoopX/Y queue ObjectToMove records. Update advances each record every
 * frame, then removes finished ones in a second pass. Remove only flags a record, so it leaves on
 * the following Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveObject : MonoBehaviour
{
	
	List<ObjectToMove> m_ObjectToMove;
	
	void Awake()
	{
		m_ObjectToMove = new List<ObjectToMove>();
	}
	
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		// Each record is in one of four phases, checked in order: lost transform, waiting out the
		// delay, moving, or arrived.
		for (int i=0; i<m_ObjectToMove.Count; i++)
		{
			if (m_ObjectToMove[i].t == null)
			{
				m_ObjectToMove[i].bOpOver = true;
			}
			
			else if(m_ObjectToMove[i].m_delay > 0)
			{
				m_ObjectToMove[i].m_delay -= Time.deltaTime;
			}
			else if (m_ObjectToMove[i].m_ChangeRequired > 0)
			{
				// Y is checked before X, so a record with both set moves only on Y. The distance
				// left shrinks by the absolute step because speed is negative for negative moves.
				float fMovement;
				fMovement = m_ObjectToMove[i].m_fMoveSpeed * Time.deltaTime;
				if (m_ObjectToMove[i].m_fMoveVal.y != 0 )
				{
					MoveBy(m_ObjectToMove[i].t, new Vector3(0.0f,fMovement,0.0f));
				}
				else if (m_ObjectToMove[i].m_fMoveVal.x != 0)
				{
					MoveBy(m_ObjectToMove[i].t, new Vector3(fMovement,0.0f,0.0f));
				}
				m_ObjectToMove[i].m_ChangeRequired -= fMovement>0.0f ? fMovement: fMovement*-1.0f;
			}
			else
			{
				// The last step can overshoot by up to one frame's movement, so the axis is
				// snapped to the exact target.
				Vector3 vSnap = m_ObjectToMove[i].t.localPosition;
				if (m_ObjectToMove[i].m_fMoveVal.y != 0 )
				{
					vSnap.y = m_ObjectToMove[i].m_FinalValue.y;
				}
				else if (m_ObjectToMove[i].m_fMoveVal.x != 0)
				{
					vSnap.x = m_ObjectToMove[i].m_FinalValue.x;
				}
				m_ObjectToMove[i].t.localPosition = vSnap;
				
				if(m_ObjectToMove[i].m_bLoop)
				{
					// Swaps start and end and flips the speed so the next leg goes back; e.g.
					// LoopX by 10 from 0 runs 0→10, then 10→0, and so on until removed.
					Vector3 vTemp  = m_ObjectToMove[i].m_FinalValue;
					
					
					m_ObjectToMove[i].m_FinalValue = new Vector3(m_ObjectToMove[i].m_StartValue.x, m_ObjectToMove[i].m_StartValue.y, m_ObjectToMove[i].m_StartValue.z );
					m_ObjectToMove[i].m_StartValue = new Vector3( vTemp.x, vTemp.y, vTemp.z );
					
					if (m_ObjectToMove[i].m_fMoveVal.y != 0 )
					{
						m_ObjectToMove[i].m_ChangeRequired = m_ObjectToMove[i].m_StartValue.y - m_ObjectToMove[i].m_FinalValue.y;
					}
					else
					{
						m_ObjectToMove[i].m_ChangeRequired = m_ObjectToMove[i].m_StartValue.x - m_ObjectToMove[i].m_FinalValue.x;
					}
					
					m_ObjectToMove[i].m_ChangeRequired = m_ObjectToMove[i].m_ChangeRequired<0.0f?m_ObjectToMove[i].m_ChangeRequired*-1.0f:m_ObjectToMove[i].m_ChangeRequired;
					m_ObjectToMove[i].m_fMoveSpeed = m_ObjectToMove[i].m_fMoveSpeed*-1;
				}
				else
				{
					m_ObjectToMove[i].bOpOver = true;
				}
				
				// call function if specified and reset function delegate
				if(m_ObjectToMove[i].m_delegateActionAfterMv != null)
				{
					m_ObjectToMove[i].m_delegateActionAfterMv();
					// Because it is cleared here, a looping record calls back only after its first
					// leg.
					m_ObjectToMove[i].m_delegateActionAfterMv = null;
				}
			}
			
		}
		
		// Removal runs as a separate pass and steps i back after RemoveAt so the next entry is not
		// skipped.
		for (int i=0; i<m_ObjectToMove.Count; i++)
		{
			if(m_ObjectToMove[i].bOpOver)
			{
				// Restores m_OriginalStartValue, which LoopX and LoopY record when they queue.
				if(m_ObjectToMove[i].m_SetToOriginalpos)
				{
					m_ObjectToMove[i].t.localPosition = new Vector3(m_ObjectToMove[i].m_OriginalStartValue.x, m_ObjectToMove[i].m_OriginalStartValue.y, m_ObjectToMove[i].m_OriginalStartValue.z);
				}
				m_ObjectToMove.RemoveAt(i);
				i--;
			}
		}
	}
	
	void MoveBy(Transform t, Vector3 v)
	{
		Vector3 vPos = t.localPosition;
		t.localPosition = new Vector3( vPos.x + v.x, vPos.y + v.y, vPos.z + v.z);
	}
	/// <summary>
	/// A duration of 0 moves instantly and neither queues a record nor calls delegateF. Otherwise
	/// speed is x per duration: x = -10 over 2 seconds gives -5 units per second, 10 units still to
	/// cover, and m_FinalValue 10 to the left of the current position.
	/// </summary>
	public void MoveObjectX( Transform t, float x, float fduration_sec, float delay=0, ActionAfterMv delegateF = null)
	{
		if(fduration_sec == 0)
		{
			MoveBy(t, new Vector3(x,0,0));
		}
		else
		{
			ObjectToMove temp = new ObjectToMove(t, fduration_sec);
			temp.m_delay = delay;
			temp.m_FinalValue = new Vector3(t.localPosition.x + x, t.localPosition.y, t.localPosition.z );
			temp.m_StartValue = new Vector3(t.localPosition.x, t.localPosition.y, t.localPosition.z);
			temp.m_ChangeRequired = x< 0?x*-1.0f:x;
			temp.m_fMoveSpeed = x/fduration_sec;
			temp.m_fMoveVal.x = x;
			temp.m_fMoveVal.y = temp.m_fMoveVal.z = 0;
			temp.m_delegateActionAfterMv = delegateF;
			m_ObjectToMove.Add(temp);
		}
		
	}
	
	/// <summary>
	/// Same as MoveObjectX but on Y; m_StartValue is not recorded, since only loops read it.
	/// </summary>
	public void MoveObjectY( Transform t, float y, float fduration_sec, float delay=0, ActionAfterMv delegateF = null)
	{
		
		if(fduration_sec == 0)
		{
			MoveBy(t, new Vector3(0,y,0));
		}
		else
		{
			ObjectToMove temp = new ObjectToMove(t, fduration_sec);
			temp.m_delay = delay;
			temp.m_FinalValue = new Vector3(t.localPosition.x, t.localPosition.y + y, t.localPosition.z );
			temp.m_ChangeRequired = y< 0?y*-1.0f:y;
			temp.m_fMoveVal.y = y;
			temp.m_fMoveVal.x = temp.m_fMoveVal.z = 0;
			temp.m_fMoveSpeed = y/fduration_sec;
			temp.m_delegateActionAfterMv = delegateF;
			m_ObjectToMove.Add(temp);
		}
	}
	
	
	/// <summary>
	/// Queues a ping-pong on X between the current position and x away, running until Remove is
	/// called; there is no zero-duration shortcut here.
	/// </summary>
	public void LoopX( Transform t, float x, float fduration_sec, float delay=0, ActionAfterMv delegateF = null)
	{
		
		ObjectToMove temp = new ObjectToMove(t, fduration_sec);
		temp.m_delay = delay;
		temp.m_bLoop = true;
		temp.m_OriginalStartValue = new Vector3(t.localPosition.x, t.localPosition.y, t.localPosition.z);
		temp.m_FinalValue = new Vector3(t.localPosition.x + x, t.localPosition.y, t.localPosition.z );
		temp.m_StartValue = new Vector3(t.localPosition.x, t.localPosition.y, t.localPosition.z);
		temp.m_ChangeRequired = x< 0?x*-1.0f:x;
		temp.m_fMoveSpeed = x/fduration_sec;
		temp.m_fMoveVal.x = x;
		temp.m_fMoveVal.y = temp.m_fMoveVal.z = 0;
		temp.m_delegateActionAfterMv = delegateF;
		m_ObjectToMove.Add(temp);
		
	}
	
	/// <summary>
	/// Same as LoopX but on Y.
	/// </summary>
	public void LoopY( Transform t, float y, float fduration_sec, float delay=0, ActionAfterMv delegateF = null)
	{
		
		ObjectToMove temp = new ObjectToMove(t, fduration_sec);
		temp.m_delay = delay;
		temp.m_bLoop = true;
		temp.m_OriginalStartValue = new Vector3(t.localPosition.x, t.localPosition.y, t.localPosition.z);
		temp.m_FinalValue = new Vector3(t.localPosition.x, t.localPosition.y + y, t.localPosition.z );
		temp.m_StartValue = new Vector3(t.localPosition.x, t.localPosition.y, t.localPosition.z);
		temp.m_ChangeRequired = y< 0?y*-1.0f:y;
		temp.m_fMoveSpeed = y/fduration_sec;
		temp.m_fMoveVal.y = y;
		temp.m_fMoveVal.x = temp.m_fMoveVal.z = 0;
		temp.m_delegateActionAfterMv = delegateF;
		m_ObjectToMove.Add(temp);
		
	}
	/// <summary>
	/// Flags only the first record for t; another record for the same transform keeps running.
	/// </summary>
	public void Remove( Transform t, bool aSetToOriginalPos = false)
	{
		for ( int i = 0; i < m_ObjectToMove.Count; ++i)
		{
			if(t == m_ObjectToMove[i].t)
			{
				m_ObjectToMove[i].m_SetToOriginalpos = aSetToOriginalPos;	
				m_ObjectToMove[i].bOpOver = true;
				break;
			}
		}
	}
	
	/// <summary>
	/// One queued movement: m_ChangeRequired is the distance still to cover, and m_fMoveSpeed is
	/// the signed speed in units per second.
	/// </summary>
	private class ObjectToMove
	{
		public ObjectToMove( Transform t, float d)
		{
			this.t = t;
			this.m_duration = d;
			bOpOver = false;
		}
		
		public ObjectToMove( Transform t, float d, ActionAfterMv f)
		{
			this.t = t;
			this.m_duration = d;
			bOpOver = false;
			m_delegateActionAfterMv = f;
		}
		
		public Transform t;
		public Vector3 m_fMoveVal;
		public Vector3 m_OriginalStartValue;
		public bool m_SetToOriginalpos;
		public Vector3 m_FinalValue;
		public Vector3 m_StartValue;
		public float m_delay;
		public float m_duration;
		public float m_fMoveSpeed;
		public float m_ChangeRequired;
		public bool bOpOver;
		public bool m_bLoop;
		public ActionAfterMv m_delegateActionAfterMv;
	}
	public delegate void ActionAfterMv();
}
