/*
 * Each LateUpdate while applyMotion is set, the pelvis's horizontal offset from the root node is
 * measured, the pelvis is pulled back over the root, and this object moves by how much that offset
 * changed since the previous frame.
 */
using UnityEngine;

public class RootMotion : MonoBehaviour {

    public Transform rootNode;
    public Transform pelvis;
    public bool applyMotion = true;
    public Vector3 deltaDiff = Vector3.zero;

    private Vector3 prevDiff = Vector3.zero;

    // Update is called once per frame
    void LateUpdate() {

        if (applyMotion)
        {
            CalculateDelta();
        }
    }

    public void CalculateDelta()
    {

        Vector3 currDiff = pelvis.position - rootNode.position;
        currDiff.y = 0f;
        

        deltaDiff = currDiff - prevDiff;   

        // A frame-to-frame change over 0.5 is dropped and the baseline is reset to zero, the same
        // as StateChanged does.
        if(deltaDiff.magnitude > 0.5f)
        {
            deltaDiff = Vector3.zero;
            prevDiff = Vector3.zero;
            
        }
        else
        {
            prevDiff = currDiff;
        }

        pelvis.position -= currDiff;

        if (applyMotion)
        {
            transform.position += deltaDiff;
        }
    }

    public Vector3 GetDeltaPosition()
    {
        return deltaDiff;
    }

    public void StateChanged()
    {
        prevDiff = Vector3.zero;
    }
}
