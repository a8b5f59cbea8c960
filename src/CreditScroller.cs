/*
 * Auto-scrolls a UIScrollList on the same object while scrolling is enabled, wrapping back to just
 * above the top after reaching the end. SetStartScroll must run after Start, since Start fetches
 * the list component.
 */
using UnityEngine;

public class CreditScroller : MonoBehaviour
{
    public UIPanelManager PanelManager;
    private UIScrollList slComp;
    private float pos;
    private bool startScroll;

    private void Start()
    {
        this.slComp = base.GetComponent<UIScrollList>();
        this.slComp.ScrollListTo(this.pos);
    }

    private void Update()
    {
        if (!this.startScroll)
        {
            return;
        }
        // Any touch pauses the automatic scroll so the user can drag the list freely.
        if (Input.touchCount > 0)
        {
            return;
        }
        // Reading the current position back first keeps any manual drag instead of overwriting it.
        this.pos = this.slComp.ScrollPosition;
        // At 0.02 per second, a full pass from 0 to 1 takes about 50 seconds.
        this.pos += 0.02f * Time.deltaTime;
        if (this.pos >= 1f)
        {
            // Wrapping to -0.04 rather than 0 restarts the credits slightly before the top.
            this.pos = -0.04f;
        }
        this.slComp.ScrollPosition = this.pos;
    }

    public void SetStartScroll()
    {
        this.slComp.ScrollPosition = -0.04f;
        this.startScroll = true;
    }

    public void StopScroll()
    {
        this.startScroll = false;
    }
}
