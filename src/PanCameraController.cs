/*
 * Pans a map transform sideways with swipe-driven inertia. Each frame, if the swipe controller and
 * the camera are enabled, Update runs the base swipe update, turns the swipe delta into a damped
 * speed, and moves the map by that speed within a clamped range. SetMap must be called before
 * movement, since the move methods use the stored transform. Vertical speed is computed, but only
 * horizontal speed moves the map.
 */
using UnityEngine;

public class PanCameraController : SwipeController
{
	private float refScreenWidth = 30f;

	[SerializeField]
	private const float m_fAccelerationFactor = 10f;

	[SerializeField]
	private const float m_fDragCoeff_Horz = 2.4f;

	[SerializeField]
	private const float m_fDragCoeff_Vert = 2.8f;

	[SerializeField]
	private float m_fSpeedHorz;

	[SerializeField]
	private const float m_fMinSpeedHorz = 2f;

	[SerializeField]
	private const float m_fMaxSpeedHorz = 30f;

	[SerializeField]
	private float m_fSpeedVert;

	[SerializeField]
	private const float m_fMinSpeedVert = 2f;

	[SerializeField]
	private const float m_fMaxSpeedVert = 15f;

	private float camMinX;

	private float camMaxX = 57f;

	private float scrollVelocity;

	private float timeTouchPhaseEnded;

	private float timeTouchPhaseBagan;

	private Vector2 prevTouchPos;

	private Vector2 currTouchPos;

	private Vector2 deltaDist;

	private Transform mapTansform;

	private float speed = 1f;

	private float inertiaDuration = 0.4f;

	private float speedFactor = 0.002f;

	private void Start()
	{
	}

	public void InitPanCamera(Vector3 LookAtPos, float fleftOffset, float fbottomOffset, float frightOffset, float ftopOffset)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("InitPanCamera>>" + fleftOffset + "," + fbottomOffset + "," + frightOffset + "," + ftopOffset);
		}

		this.InitSwipeController(Vector3.zero, fleftOffset, fbottomOffset, frightOffset, ftopOffset);
	}

	public void showHideArrow()
	{
	}

	public void moveScreen(float fDisp)
	{
		this.mapTansform.Translate(fDisp, 0f, 0f);
		Vector3 localPosition = this.mapTansform.localPosition;
		// The map moves opposite to the camera, so the negated x is the camera offset, clamped to
		// [camMinX, camMaxX]. For example, x = -60 gives -clamp(60, 0, 57) = -57.
		localPosition.x = -Mathf.Clamp(-this.mapTansform.localPosition.x, this.camMinX, this.camMaxX);
		this.mapTansform.localPosition = localPosition;
	}

	public void MoveCamTo(float pos)
	{
		Vector3 localPosition = this.mapTansform.localPosition;
		// Takes a camera-space position. For example, pos 20 puts the map at x = -20, within the
		// same clamp.
		localPosition.x = -Mathf.Clamp(-pos, this.camMinX, this.camMaxX);
		this.mapTansform.localPosition = localPosition;

	}

	private void Update()
	{
        
		// These early returns also skip base.Update, so the swipe state is not refreshed while
		// disabled.
		if (!base.IsSwipeControllerEnabled)
		{
			return;
		}

		if (!this.GetComponent<Camera>().enabled)
		{
			return;
		}

		base.Update();
		this.SetParametersBasedOnSwipe();
		this.MoveCameraAboutBothAxis();
	}

	private void SetParametersBasedOnSwipe()
	{
		switch (this.SwipeState)
		{
			case eSwipeState.START_SWIPE:
			case eSwipeState.IN_SWIPE:
				// Speed gains 10 × delta per second and loses 2.4 × speed per second as drag. For
				// example, delta.x = 1 at deltaTime 0.02 takes a speed of 0 to 0.2.
				this.m_fSpeedHorz += 10f * this.m_Vect2_SwipePositionDelta.x * Time.deltaTime - 2.4f * this.m_fSpeedHorz * Time.deltaTime;
				this.m_fSpeedVert += 10f * this.m_Vect2_SwipePositionDelta.y * Time.deltaTime - 2.8f * this.m_fSpeedVert * Time.deltaTime;
				if (Mathf.Abs(this.m_fSpeedHorz) > 30f)
				{
					this.m_fSpeedHorz = Mathf.Sign(this.m_fSpeedHorz) * 30f;
				}
				if (Mathf.Abs(this.m_fSpeedVert) > 15f)
				{
					this.m_fSpeedVert = Mathf.Sign(this.m_fSpeedVert) * 15f;
				}
				break;
			case eSwipeState.END_SWIPE:
			case eSwipeState.TAP:
			case eSwipeState.NO_INPUT:
				// After release, only drag acts. For example, a speed of 10 at deltaTime 0.02
				// becomes 9.52, and any speed below 2 snaps to zero.
				this.m_fSpeedHorz -= 2.4f * this.m_fSpeedHorz * Time.deltaTime;
				this.m_fSpeedVert -= 2.8f * this.m_fSpeedVert * Time.deltaTime;
				if (Mathf.Abs(this.m_fSpeedHorz) < 2f)
				{
					this.m_fSpeedHorz = 0f;
				}
				if (Mathf.Abs(this.m_fSpeedVert) < 2f)
				{
					this.m_fSpeedVert = 0f;
				}
				break;
		}
	}

	private void MoveCameraAboutBothAxis()
	{
		this.moveScreen(this.m_fSpeedHorz * Time.deltaTime);
	}

	public float getCamMaxX()
	{
		return this.camMaxX;
	}

	public float getCamMinX()
	{
		return this.camMinX;
	}

    /// <summary>
    /// Returns the fixed width of 30, not a measured one.
    /// </summary>
    public float getScreenWidthInUnits()
    {
        return refScreenWidth;
    }

	public void setCamMaxX(float val)
	{
        camMaxX = val;
	}

	public void SetMap(Transform tansform) {
        this.mapTansform = tansform;
    }
}
