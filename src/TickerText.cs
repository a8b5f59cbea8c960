/*
 * Scrolls a UIScrollList continuously like a ticker, moving a normalized position from 0 toward 1
 * and wrapping back to 0.
 */
using UnityEngine;

public class TickerText : MonoBehaviour {
    private UIScrollList slComp;
    private SpriteText sp;
    private float pos = 0.0f;
    public float speed = 1;
    private int length;
    private float max_length;

    void Start() {
        slComp = GetComponent<UIScrollList>();
        slComp.ScrollListTo(pos);
        sp = GetComponentInChildren<SpriteText>();
    }

    void Update() {
        if(gameObject.active && slComp.Count > 0) {

            // Speed is split across the items, so speed 1 with 4 items advances 0.25 per second
            // and loops every 4 seconds.
            pos += Time.deltaTime * (speed / slComp.Count);
            if (pos >= 1) {
                pos = 0f;
            }
        }
        slComp.ScrollListTo(pos);
    }

    public void SetToinitailPos() {
        pos = 0.0f;
    }
}
