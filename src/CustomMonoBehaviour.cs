/*
 * Gives subclasses a per-frame deltaTime that keeps advancing while Time.timeScale is 0, by
 * falling back to the real time measured between frames. Subclasses that override Start or Update
 * must call the base method.
 */
using UnityEngine;

public class CustomMonoBehaviour : MonoBehaviour {

    protected float deltaTime = 0; 
    private float lastFrameRenderRealTimeTime = 0;

	protected virtual void Start ()
    {
        lastFrameRenderRealTimeTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	protected virtual void Update () 
    {
        if (Time.timeScale != 0)
        {
            deltaTime = Time.deltaTime;
        }
        else
        {
            // While paused, this is the real time since the last Update, or since Start on the
            // first frame.
            deltaTime = Time.realtimeSinceStartup - lastFrameRenderRealTimeTime;
        }

        lastFrameRenderRealTimeTime = Time.realtimeSinceStartup;
	}
}
