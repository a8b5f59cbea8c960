/*
 * Moves this transform from its current pose to one of two target transforms over
 * animationDuration seconds as a coroutine. While it runs, the camera swipe controller held by the
 * MainController found in Start is kept stopped, and it can be restarted at the end. isAnimating
 * is true while the interpolation loop runs.
 */
using UnityEngine;
using System.Collections;

public class AnimateCamera : MonoBehaviour 
{
    public  Transform   startTrans;
    public  Transform   endTrans;
    public  float       animationDuration = 0.5f;

    [HideInInspector]
    public  bool        isAnimating;

    private MainController m_objMainControllerHandle;

    void Start()
    {
        if (m_objMainControllerHandle == null)
        {
            m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
        }
    }
    
    public IEnumerator StartAnim(bool forwardDir, bool enableSwipeAfter) 
    {
        m_objMainControllerHandle.m_objCamController.StopSwipeController();
        
        Quaternion  startRotation = transform.rotation;
        Vector3     startPosition = transform.position;
        // True heads to endTrans and false back to startTrans; either way the motion starts from
        // the pose at call time.
        Transform   thisEndTrans =  ((forwardDir) ? endTrans : startTrans);
        isAnimating = true;
        float time = 0.0f;

        while (time <= animationDuration) 
        {
            time += Time.deltaTime;
            // On the last frame time / animationDuration can pass 1; Lerp clamps it, so the camera
            // lands exactly on the target.
            transform.position = Vector3.Lerp(startPosition, thisEndTrans.position, time / animationDuration);
            transform.rotation = Quaternion.Lerp(startRotation, thisEndTrans.rotation, time / animationDuration);
            // Stopped again on every frame, so a restart from elsewhere mid-animation is cancelled
            // until the loop ends.
            m_objMainControllerHandle.m_objCamController.StopSwipeController();
            yield return null;
        }

        yield return null;
        isAnimating = false;

        // Swipe resumes only when the caller asked for it and the controller still reports itself
        // enabled.
        if (enableSwipeAfter && m_objMainControllerHandle.m_objCamController.IsSwipeControllerEnabled)
        {
            m_objMainControllerHandle.m_objCamController.StartSwipeController();
        }
    }
    
    float QuadOut(float t, float b, float c, float d) 
    {
        t /= d;
        return -c * t * (t - 2) + b;
    }
}
