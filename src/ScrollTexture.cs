/*
 * Moves the renderer's main texture offset, either smoothly by scrollDir per second or in jumps of
 * scrollDir × offset every snapTime seconds, with the first jump one snapTime after Start. It does
 * nothing while time scale is zero.
 */
using UnityEngine;

public class ScrollTexture : MonoBehaviour {

	public bool smoothTrans = false;
	
	public Vector2 scrollDir;
	public float snapTime = 1f;
	public float offset = 0.5f;  
	private float tempTime = 1f;
	// Use this for initialization
	void Start () {
		tempTime = Time.time;
		if(!smoothTrans){
			tempTime += snapTime;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale == 0)
			return;
        if (smoothTrans)
        {
			GetComponent<Renderer>().material.mainTextureOffset += scrollDir * Time.deltaTime; 
		}else{
			if(Time.time >= tempTime){
				GetComponent<Renderer>().material.mainTextureOffset += scrollDir * offset; 
				tempTime += snapTime;
			}
		}
	}
}
