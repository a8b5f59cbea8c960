/*
 * Widens an orthographic camera's view on screens narrower than 3:2, so horizontal content still
 * fits.
 */
using UnityEngine;

public class GUICamera : MonoBehaviour
{
    private float m_fBaseScreenFactor = 1.5f;

    private void Start()
    {
        float num = (float)Screen.width / (float)Screen.height;
        if (num < this.m_fBaseScreenFactor)
        {
            // For example, at 4:3 the aspect is about 1.333, and the size is scaled by 1.5/1.333 =
            // 1.125, so 5 becomes 5.625.
            base.GetComponent<Camera>().orthographicSize = this.m_fBaseScreenFactor / num * base.GetComponent<Camera>().orthographicSize;
            Debug.Log(base.GetComponent<Camera>().orthographicSize);
        }
    }
}
