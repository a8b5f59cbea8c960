/*
 * Shows a speech bubble, made of a box, a pointer and a text child found by name, with a timed
 * fade. ShowMsg makes the children visible and starts the sequence, and Update then runs a small
 * state machine: fade in, hold, fade out, hide. Start must have run before ShowMsg, because it
 * looks up the three children. Only the alpha of the box and pointer changes; the text is drawn in
 * solid black throughout.
 */
using UnityEngine;

public class FadingBubbleMsg : MonoBehaviour
{
    /// <summary>
    /// STEP0 means idle, STEP1 fading in, STEP2 holding, and STEP3 fading out.
    /// </summary>
    private enum eSteps
    {
        STEP0,
        STEP1,
        STEP2,
        STEP3
    }

    private bool bShowMsg;

    private UIButton m_Boxbg;

    private UIButton m_BoxbgPtr;

    private SpriteText m_Boxtext;

    /// <summary>
    /// Shared tint for the box and pointer; only its alpha is changed, from fadeValue.
    /// </summary>
    private Color BoxColor = new Color(1f, 1f, 1f, 1f);

    /// <summary>
    /// Current alpha, from 0 to 1; it may briefly overshoot past either end for one frame before
    /// being clamped.
    /// </summary>
    private float fadeValue;

    /// <summary>
    /// Seconds spent in the hold step, reset on each ShowMsg and when the bubble hides.
    /// </summary>
    private float m_timeDelay;

    private FadingBubbleMsg.eSteps step;

    private void Start()
    {
        this.m_Boxbg = base.transform.Find("bubble_box").GetComponent<UIButton>();
        this.m_BoxbgPtr = base.transform.Find("bubble_ptr").GetComponent<UIButton>();
        this.m_Boxtext = base.transform.Find("bubble_msg").GetComponent<SpriteText>();
        this.m_Boxbg.gameObject.SetActive(false);
        this.m_BoxbgPtr.gameObject.SetActive(false);
        // Children start hidden until ShowMsg is called.
        this.m_Boxtext.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (!this.bShowMsg)
        {
            return;
        }
        if (this.step == FadingBubbleMsg.eSteps.STEP1)
        {
            if (this.fadeValue <= 1f)
            {
                // At 2 units per second the fade-in takes about 0.5 s, so a value like 0.98 can
                // step to about 1.01 before the next frame clamps it.
                this.fadeValue += Time.deltaTime * 2f;
            }
            else if (this.fadeValue >= 1f)
            {
                this.fadeValue = 1f;
                this.step = FadingBubbleMsg.eSteps.STEP2;
            }
        }
        else if (this.step == FadingBubbleMsg.eSteps.STEP2)
        {
            // The bubble holds at full opacity for 3 seconds before fading out.
            if (this.m_timeDelay >= 3f)
            {
                this.step = FadingBubbleMsg.eSteps.STEP3;
            }
            else
            {
                this.m_timeDelay += Time.deltaTime;
            }
        }
        else if (this.step == FadingBubbleMsg.eSteps.STEP3)
        {
            if (this.fadeValue >= 0f)
            {
                this.fadeValue -= Time.deltaTime * 2f;
            }
            else if (this.fadeValue <= 0f)
            {
                // Finishing the fade-out resets all state and hides the children, so the next
                // ShowMsg starts clean.
                this.fadeValue = 0f;
                this.step = FadingBubbleMsg.eSteps.STEP0;
                this.bShowMsg = false;
                this.m_timeDelay = 0f;
                this.m_Boxbg.gameObject.SetActive(false);
                this.m_BoxbgPtr.gameObject.SetActive(false);
                this.m_Boxtext.gameObject.SetActive(false);
            }
        }
        this.BoxColor.a = this.fadeValue;
        this.m_Boxbg.Color = this.BoxColor;
        this.m_BoxbgPtr.Color = this.BoxColor;
        // The text ignores fadeValue and stays opaque black even while the box is fading.
        this.m_Boxtext.Color = Color.black;
    }

    /// <summary>
    /// Calling this during an ongoing fade restarts the sequence from alpha 0 with the new text.
    /// </summary>
    public void ShowMsg(string msg)
    {
        this.bShowMsg = true;
        this.m_Boxbg.gameObject.SetActive(true);
        this.m_BoxbgPtr.gameObject.SetActive(true);
        this.m_Boxtext.gameObject.SetActive(true);
        this.step = FadingBubbleMsg.eSteps.STEP1;
        this.fadeValue = 0f;
        this.m_Boxtext.Text = msg;
        this.m_timeDelay = 0f;
    }
}
