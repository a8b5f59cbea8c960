/*
 * Animates a timer object shrinking toward the pause button and then destroys it. Start must first
 * find the pause button, the HUD screen and the child text before StartAnimation runs the
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class TimerAnimation : MonoBehaviour
{
	private 	float time;
	
	public float scaleBigFactor = 1.5f;
	public float scaleBigTime = 0.5f;
	public float scaleDownTime = 1f;
	public float translateTime = 1f;
	
	Transform pauseButton;
	HUDScreen hudScreen;
	SpriteText timerText;
	
	void Start()
	{
		Transform go = GameObject.Find("ingame_menu").transform;
		
		pauseButton = Utility.FindTransform(go,"Pause");
		hudScreen =  Utility.FindTransform(go,"HUD").gameObject.GetComponent<HUDScreen>();
		
		timerText = GetComponentInChildren<SpriteText>();
		

	}
	
	IEnumerator UpdateAnimation()
	{

		time = scaleDownTime;
		
		Vector3 posOld = transform.position;
		float scaleOld = transform.localScale.x;
		
		while(time >= 0)
		{
			// t runs from 0 to 1 as time falls, e.g. scaleDownTime 1 and time 0.25 give 0.75,
			// shrinking toward 0.66 and moving toward the pause button.
			float scale = Mathf.Lerp(scaleOld,0.66f,(scaleDownTime-time)/scaleDownTime);
			
			transform.localScale = new Vector3(scale,scale,scale);
			transform.position = Vector3.Lerp(posOld,pauseButton.position,(scaleDownTime-time)/scaleDownTime);
			
			time -= Time.deltaTime;
			timerText.Text = hudScreen.m_objTimer_text_right.Text;
			yield return null;
		}
		
		yield return null;
		Destroy(gameObject);
	}
	public void StartAnimation()
	{
		StartCoroutine(UpdateAnimation());
	}
}
