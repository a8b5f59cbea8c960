/*
 * A circular touch button on a PackedSprite. It hit-tests every touch against a radius around the
 * sprite's screen position, tracks how long it is held, and shows the normal or active sprite
 * state for its button type. Callers poll GetPress, GetDown and the timing getters after Update.
 */
using UnityEngine;

public class MultiActionButton : MonoBehaviour
{
    public float TouchRadiusScale;
    public KeyCode HotKey;

    private bool bPressed, bPressedPrev ;
    private float DownDelay;
    private float DownTime, PrevDownTime;

    private string[] MultiActionBtnStateNames = { "SP_Move_1_Normal", "SP_Move_1_Active", "Rip_Off_1_Normal", "Rip_Off_1_Active"};
    private float pixWidth;
    private float pixHeight;
    private float pixRadius;

    public MultiActionButtonType ButtonType;
    private MultiActionButtonState ButtonState;

    private PackedSprite ps;

    private Vector2 ButtonLocation;
    private float TouchRadius;

    private bool bResPrecessorReposDone = false;

    void Start()
    {
        ps = this.gameObject.GetComponent<PackedSprite>();

        ButtonLocation = ps.renderCamera.WorldToScreenPoint(this.transform.position);

        // Converts sprite size from world units to pixels for an orthographic camera, where
        // Screen.height spans 2×orthographicSize units; width 2, scale 1, height 720 and size 5
        // give 144 px. Both use localScale.x. The radius averages half-width and half-height, so
        // 144 and 144 give 72.
        pixHeight = ps.height * this.transform.localScale.x * Screen.height / (2.0f * ps.renderCamera.orthographicSize);
        pixWidth = ps.width * this.transform.localScale.x * Screen.height / (2.0f * ps.renderCamera.orthographicSize);
        pixRadius = (pixWidth + pixHeight) / 4.0f;

        TouchRadius = pixRadius * TouchRadiusScale;

        DownTime = PrevDownTime = 0.0f;
    }
	void Update () 
    {
        // The screen position is refreshed every frame until bResPrecessorReposDone is set, so the
        // hit area follows any movement of the sprite.
        if (!bResPrecessorReposDone)
        {
            ButtonLocation = ps.renderCamera.WorldToScreenPoint(this.transform.position);
        }

        // While paused, the pressed state and the timers are frozen.
        if (Time.timeScale <= 0.0f)
            return;

        // The previous frame's state is kept for edge detection in GetPress.
        bPressedPrev = bPressed;

        bPressed = false;

        if (Input.touchCount > 0)           //--  Check If Touch Input
        {

            foreach (Touch touch in Input.touches)
            {
                DecideButtonPress(touch.position);
                if (bPressed)
                    break;
            }
        }
        else
        {
            bPressed = false;
        }

        // PrevDownTime keeps the last frame's held time. On the release frame, GetButtonPressTime
        // still returns how long the button was held while DownTime is already 0.
        PrevDownTime = DownTime;

        DownTime = bPressed ? DownTime + Time.deltaTime : 0.0f;

        switch (ButtonType)
        {
            case MultiActionButtonType.SP_MOVE_1:

                ButtonState = bPressed ? MultiActionButtonState.SP_MOVE_1_ACTIVE : MultiActionButtonState.SP_MOVE_1_NORMAL;
                break;

            case MultiActionButtonType.RIP_OFF_1:

                ButtonState = bPressed ? MultiActionButtonState.RIP_OFF_1_ACTIVE : MultiActionButtonState.RIP_OFF_1_NORMAL;

                break;
        }

        // The enum value is used directly as the sprite state index.
        ps.SetState((int)ButtonState);

    }



    private void DecideButtonPress(Vector2 TchPos)
    {

        TchPos -= ButtonLocation;

        if (TchPos.magnitude < TouchRadius)
        {
            bPressed = true;
        }
        else
        {
            bPressed = false;
        }
    }
    public void SetButtonActionType( MultiActionButtonType BtnType)
    {

        ButtonType = BtnType;
    }

    public bool GetPress()
    {
        // True only on the first frame a touch lands inside the radius.
        return !bPressedPrev && bPressed;
    }

    public bool GetDown()
    {
        if (bPressed && DownTime >= DownDelay)
            return true;
        else return false;
    }

    public float GetButtonDownTime()
    {
        return DownTime;
    }
    
    public float GetButtonPressTime()
    {
        return PrevDownTime;
    }
    

    public MultiActionButtonState GetButtonState()
    {
        return ButtonState;
    }
}
