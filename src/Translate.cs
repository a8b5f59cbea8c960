/*
 * Loops a slide animation. The object hides itself, and after a delay jumps back to its starting
 * position, reappears and moves toward a target offset from there. On arrival it hides again and
 * schedules the next pass. The delay depends on the object's own name, and the offset depends on
 * its own or its parent's name.
 */
using UnityEngine;

public class Translate : MonoBehaviour {
	
	private Vector3 originalPoint;
	private Vector3 targetPoint;
	private bool animate;

	Rigidbody rb;
	// Use this for initialization
	void Start ()
	{
		rb = GetComponent<Rigidbody> ();
		if (rb == null) {
			rb = gameObject.AddComponent<Rigidbody>();
		}
		rb.isKinematic = true;

		originalPoint = transform.position;
		targetPoint = transform.position;

		// 0.75 s delay for the two swipe objects, 2 s for all others.
		gameObject.SetActive(false);
		if(transform.name == "qte_swipe_right_anim" || transform.name == "qte_swipe_up_anim") {
			Invoke ("SetTranslate", 0.75f);
		}else {
			Invoke ("SetTranslate", 2);
		}
		
	}
	
	void Update () 
	{
		if(!gameObject.activeSelf){ return;}
		// The step is 0.075 units per frame, not per second, so the duration depends on frame
		// rate; the default 5.3-unit slide takes about 71 frames.
		transform.position = Vector3.MoveTowards( transform.position, targetPoint, 0.075f);
		// MoveTowards lands exactly on the target, so a distance of zero is reached.
		if(Vector3.Distance(transform.position,targetPoint) == 0) {
			gameObject.SetActive(false);
			if(transform.name == "qte_swipe_right_anim" || transform.name == "qte_swipe_up_anim") {
				Invoke("SetTranslate", 0.75f);
			}else {
				Invoke("SetTranslate", 2);
			}
		}

	}
	
	void SetTranslate()
	{
		transform.position = originalPoint;
		//keep each button custumized differently
		if(transform.parent.name == "fullupgradebutton") {
			targetPoint = transform.position + new Vector3(7.6f,0,0);
		}else if(transform.parent.name == "vip_access_button") {
			targetPoint = transform.position + new Vector3(6,0,0);
		}
		else if(transform.name == "qte_swipe_right_anim") {
			targetPoint = transform.position + new Vector3(5,0,0);
		}
		else if(transform.name == "qte_swipe_up_anim") {
			targetPoint = transform.position + new Vector3(0,5,0);
		}else {
			targetPoint = transform.position + new Vector3(5.3f,0,0);
		}
		
		gameObject.SetActive(true);
	}
}
