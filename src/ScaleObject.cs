/*
 * Animates the x and y scale of transforms over time using a list of pending entries that Update
 * advances every frame. The GetScaled methods work out a signed speed and an unsigned remaining
 * change, then queue an entry. Update first counts down any delay, then adds speed × deltaTime
 * until the remaining change is used up and snaps to the target. After that it either starts a
 * return leg over the same duration or finishes and runs the optional callback. Finished entries
 * are removed in a second pass, so no entry is removed while the loop walks the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScaleObject : MonoBehaviour {
	
	List<ObjectToScale> m_ObjectToScale;
	
	// Use this for initialization
	void Awake () {
		m_ObjectToScale = new List<ObjectToScale>();
	}
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		for(int i=0; i< m_ObjectToScale.Count; ++i){
			ObjectToScale o = m_ObjectToScale[i];
			// Unity treats a destroyed transform as equal to null, so that entry is dropped
			// without its callback.
			if(o.t == null){
				o.bOpOver = true;
				continue;
			}
			// The frame that uses up the delay does no scaling.
			if(o.m_delay>0.0f){
				o.m_delay -= Time.deltaTime;
				continue;
			}
			
			// Going from x = 1 to 2 over 0.5 s gives a speed of 2 per second and a remaining
			// change of 1. At 60 fps each frame adds about 0.033, and the last step may overshoot,
			// which the snap below corrects.
			if(o.m_ChangeRequired>0.0f){
				float change = o.m_fScaleSpeed * Time.deltaTime;
				GetScale(o.t,new Vector3(change,change,0.0f));
				o.m_ChangeRequired -= (change < 0) ? change* (float)-1: change;
			}else{
				o.t.localScale = new Vector3(o.m_FinalScale,o.m_FinalScale,o.t.localScale.z);
				
				// The return leg's speed is computed right after the snap, so it runs from the
				// previous target to m_OriginalScale over the stored duration.
				if(o.bBackToNormal){
					o.bBackToNormal 		= false;
					o.m_FinalScale 			= o.m_OriginalScale;					
					o.m_fScaleSpeed 		= (o.m_FinalScale - o.t.localScale.x) / o.m_duration;
					o.m_ChangeRequired 		= o.m_FinalScale-o.t.localScale.x;
					o.m_ChangeRequired      = (o.m_ChangeRequired<0.0F)? o.m_ChangeRequired*(float)-1: o.m_ChangeRequired;
				}else{
					o.bOpOver = true;
					// The callback runs inside the loop. Any entries it queues are appended to the
					// list, and because the loop rechecks Count they start in this same frame.
					if(o.m_delegateActionAfterS != null)
						o.m_delegateActionAfterS();
				}
			}
		}
		
		int j = 0;
		while(j < m_ObjectToScale.Count){
			if(m_ObjectToScale[j].bOpOver)
				m_ObjectToScale.RemoveAt(j);
			else
				++j;
		}
	}
	//Main Function use to scale object
	void GetScale(Transform t, Vector3 v){
		Vector3 v2 = t.localScale;
		t.localScale = new Vector3(v2.x+v.x,v2.y+v.y,v2.z+v.z);
	}
	public void GetScaledAbsolute(Transform t,float scale){
		t.localScale = new Vector3(scale,scale,scale);
	}
	public void GetScaled(Transform t, float scale,float fduration_sec,float delay = 0.0f,
	                      ActionAfterScale delegateF = null){
		// A zero duration is applied at once with no queued entry, so no callback runs.
		if(fduration_sec==0){
			GetScale(t,new Vector3(scale,scale,0.0f));
			return;
		}
		ObjectToScale o = new ObjectToScale(t,fduration_sec);
		o.m_delay = delay;
		o.m_FinalScale = scale;
		o.m_fScaleSpeed = (scale - t.localScale.x) / fduration_sec;
		o.m_ChangeRequired = scale-t.localScale.x;
		o.m_ChangeRequired = (o.m_ChangeRequired<0.0F)? o.m_ChangeRequired*(float)-1: o.m_ChangeRequired;
		o.m_delegateActionAfterS = delegateF;
		m_ObjectToScale.Add(o);
	}
	
	public void GetScalednBackToNormal(Transform t, float scale, float fduration_sec, float delay = 0.0f, 
	                                   ActionAfterScale delegateF = null){
		
		ObjectToScale o = new ObjectToScale(t,fduration_sec);
		o.bBackToNormal   				= true;
		o.m_OriginalScale 				= t.localScale.x;
		o.m_delay 						= delay;
		o.m_FinalScale 					= scale;
		o.m_fScaleSpeed 				= (scale - t.localScale.x) / fduration_sec;
		o.m_ChangeRequired 				= scale-t.localScale.x;
		o.m_ChangeRequired 				= (o.m_ChangeRequired<0.0F)? o.m_ChangeRequired*(float)-1: o.m_ChangeRequired;
		o.m_delegateActionAfterS 		= delegateF;
		m_ObjectToScale.Add(o);
	}
	
	/// <summary>
	/// Scales to scaleM, then returns to scaleE instead of the starting scale.
	/// </summary>
	public void GetScalednBackToVal(Transform t,float scaleM,float scaleE
		                              ,float fduration_sec,float delay = 0.0f
		                              ,ActionAfterScale delegateF = null){
		
		ObjectToScale o = new ObjectToScale(t,fduration_sec);
		o.bBackToNormal 				= 	true;
		o.m_OriginalScale 				= 	scaleE;
		o.m_delay 						= 	delay;
		o.m_FinalScale 					= 	scaleM;
		o.m_fScaleSpeed 				= 	(scaleM - t.localScale.x) / fduration_sec;
		o.m_ChangeRequired 				= 	scaleM-t.localScale.x;
		o.m_ChangeRequired 				= 	(o.m_ChangeRequired<0.0F)? o.m_ChangeRequired*(float)-1: o.m_ChangeRequired;
		o.m_delegateActionAfterS 		=	delegateF;
		m_ObjectToScale.Add(o);
	}
	
	
	//Removes object
	public void Remove(Transform t){
		// Only the first entry for this transform is marked. It is dropped at the end of the next
		// Update without its callback.
		for(int i = 0; i < m_ObjectToScale.Count;++i){
			if(t == m_ObjectToScale[i].t){
				m_ObjectToScale[i].bOpOver = true;
				return;	
			}
		}
	}
	
	//internal class
	class ObjectToScale{
		
		public Transform    t;
		public float        m_FinalScale;
		public float        m_OriginalScale;
		public float        m_ChangeRequired;
		public float        m_delay;
		public float        m_duration;
		public float 		m_fScaleSpeed;
		public bool 		bBackToNormal;
		public bool 		bOpOver;
		public ActionAfterScale   m_delegateActionAfterS;
		
		public ObjectToScale( Transform t,float d){
			this.t = t;
			m_duration = d;
			bOpOver = false;
			
		}
		public ObjectToScale( Transform t,float d,ActionAfterScale f){
			this.t = t;
			m_duration = d;
			bOpOver = false;
			m_delegateActionAfterS = f;
		}
	}
	public delegate void ActionAfterScale();
	
}
