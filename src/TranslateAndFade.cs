/*
 * Slides an object toward a target offset from its home position, then fades its child sprites and
 * texts out, returns it home and deactivates it. SetTranslateEffect starts a run: it sets the
 * starting alpha, moves the object home, sets the target and applies that alpha. Update moves 1.2
 * units per frame until arrival, then calls FadeOut each frame. When alpha reaches zero, the
 * object removes itself from the holder list, if one is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class TranslateAndFade : MonoBehaviour {
	
	private Vector3 originalPos;
	private Vector3 targetPoint;

	private float fadeFactor = 1.0f;
	
	SpriteRoot[] sr;
	SpriteText[] st;
    public List<TranslateAndFade> holder;

	Rigidbody rb;
	void Awake() {
		rb = GetComponent<Rigidbody> ();
		if (rb == null) {
			rb = gameObject.AddComponent<Rigidbody>();
		}
		rb.isKinematic = true;

		originalPos = transform.position;
		targetPoint = transform.position;
	}

	// Use this for initialization
	void Start ()
	{
		// If SetTranslateEffect ran between Awake and Start, the offset it set is kept and
		// re-based on the position at Start.
		Vector3 pendingOffset = targetPoint - originalPos;
		originalPos = transform.position;
		targetPoint = transform.position + pendingOffset;
		
		sr = transform.GetComponentsInChildren<SpriteRoot>();
		st = transform.GetComponentsInChildren<SpriteText>();
	}
	
	void Update () 
	{
		if(!gameObject.activeSelf){ return;}
		transform.position = Vector3.MoveTowards( transform.position, targetPoint, 1.2f);
		if(Vector3.Distance(transform.position,targetPoint) == 0){
			FadeOut();
		}
	}

	void FadeOut(){
		// Alpha falls by 2 per second, so a fade starting from 1 lasts 0.5 s.
		fadeFactor -= Time.deltaTime * 2;
		if(fadeFactor <= 0.0f){
			transform.position = originalPos;
			gameObject.SetActive(false);
            if (holder != null)
            {
                holder.Remove(this);
            }
		}
		// sr and st stay null until Start runs, which is why both loops are guarded.
		if(sr != null){
			for(int i=0;i<sr.Length;i++){
				Color tempCol = sr[i].Color;
				tempCol.a = fadeFactor;
				sr[i].SetColor(tempCol);
			}
		}
		if(st != null){
			for(int i=0;i<st.Length;i++){
				Color tempCol = st[i].Color;
				tempCol.a = fadeFactor;
				st[i].SetColor(tempCol);
			}
		}
	}

	public void SetFadeFactor(float fade_factor){
		fadeFactor = fade_factor;
	}
	
	public void SetTranslateEffect( Vector3 target_pos, float fade_factor)
	{
		SetFadeFactor (fade_factor);
		
		transform.position = originalPos;
		
		//keep each button custumized differently
		targetPoint = transform.position + target_pos;
		
		// Applying alpha here lets a run start at any opacity instead of keeping the level left by
		// the last fade.
		if(sr != null){
			for(int i=0;i<sr.Length;i++){
				Color tempCol = sr[i].Color;
				tempCol.a = fadeFactor;
				sr[i].SetColor(tempCol);
			}
		}
		if(st != null){
			for(int i=0;i<st.Length;i++){
				Color tempCol = st[i].Color;
				tempCol.a = fadeFactor;
				st[i].SetColor(tempCol);
			}
		}
	}
}
