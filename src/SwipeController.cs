/*
 * Turns Unity touch input into one gesture state per frame. Two or more fingers drive the pinch
 * states, one finger drives the swipe and tap states, and no finger closes whatever gesture was
 * running. Subclasses call InitSwipeController with a centre and the edges of a rectangle, then
 * read SwipeState and m_Vect2_SwipePositionDelta once Update has run for the frame.
 * StartSwipeController and StopSwipeController both reset the state and the delta.
 */
using UnityEngine;

public class SwipeController : MonoBehaviour
{
	public bool IsSwipeControllerEnabled;

	protected eSwipeState SwipeState = eSwipeState.NO_INPUT;

	protected Vector3 m_Vec3SwipeCenterPos;

	// Finger movement per second, in the units of the offsets' rectangle that the screen spans.
	protected Vector2 m_Vect2_SwipePositionDelta;

	protected float m_fleftOffset;
	protected float m_fbottomOffset;
	protected float m_frightOffset;
	protected float m_ftopOffset;

	private Vector2 m_Vect2_PrevTouchPos;
	private Vector2 m_Vect2_SwipeStartPos;
	private float m_fPrevPinchDistance;

	protected void Start()
	{
		SwipeState = eSwipeState.NO_INPUT;
		m_Vect2_SwipePositionDelta = Vector2.zero;
	}

	protected void InitSwipeController(Vector3 Vec3CenterPos, float fleftOffset, float fbottomOffset, float frightOffset, float ftopOffset)
	{
		m_Vec3SwipeCenterPos = Vec3CenterPos;
		m_fleftOffset = fleftOffset;
		m_fbottomOffset = fbottomOffset;
		m_frightOffset = frightOffset;
		m_ftopOffset = ftopOffset;
		StartSwipeController();
	}

	public void StartSwipeController()
	{
		IsSwipeControllerEnabled = true;
		SwipeState = eSwipeState.NO_INPUT;
		m_Vect2_SwipePositionDelta = Vector2.zero;
	}

	public void StopSwipeController()
	{
		IsSwipeControllerEnabled = false;
		SwipeState = eSwipeState.NO_INPUT;
		m_Vect2_SwipePositionDelta = Vector2.zero;
	}

	protected void Update()
	{
		// The delta is cleared every frame, so it is nonzero only on an IN_SWIPE frame with
		// movement and never carries over from an earlier frame.
		m_Vect2_SwipePositionDelta = Vector2.zero;
		if (Input.touchCount >= 2)
		{
			float fDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
			if (SwipeState == eSwipeState.PINCH_START || SwipeState == eSwipeState.PINCH_CONTINUE || SwipeState == eSwipeState.PINCH_ZOOM_IN || SwipeState == eSwipeState.PINCH_ZOOM_OUT)
			{
				// The finger distance is compared with the last frame's: a larger distance gives
				// ZOOM_IN, a smaller one ZOOM_OUT, and an equal one CONTINUE. The first two-finger
				// frame only records the distance, as PINCH_START.
				SwipeState = fDistance > m_fPrevPinchDistance ? eSwipeState.PINCH_ZOOM_IN : fDistance < m_fPrevPinchDistance ? eSwipeState.PINCH_ZOOM_OUT : eSwipeState.PINCH_CONTINUE;
			}
			else
			{
				SwipeState = eSwipeState.PINCH_START;
			}
			m_fPrevPinchDistance = fDistance;
			return;
		}
		if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
			// A new touch, or a single finger after an idle, ended, tapped or finished-pinch
			// state, restarts the swipe from this position.
			if (touch.phase == TouchPhase.Began || SwipeState == eSwipeState.NO_INPUT || SwipeState == eSwipeState.END_SWIPE || SwipeState == eSwipeState.TAP || SwipeState == eSwipeState.PINCH_END)
			{
				SwipeState = eSwipeState.START_SWIPE;
				m_Vect2_SwipeStartPos = touch.position;
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				// A release that travelled less than 2% of the screen height is a tap.
				SwipeState = Vector2.Distance(touch.position, m_Vect2_SwipeStartPos) < Screen.height * 0.02f ? eSwipeState.TAP : eSwipeState.END_SWIPE;
			}
			else
			{
				SwipeState = eSwipeState.IN_SWIPE;
				if (Time.deltaTime > 0f)
				{
					Vector2 Vect2Move = touch.position - m_Vect2_PrevTouchPos;
					// Example: the finger moves 50 px on a 1000 px wide screen whose left and
					// right offsets are -5 and 5, over 0.02 s. That gives 50 / 1000 * 10 = 0.5,
					// and 0.5 / 0.02 = 25 units per second. The deltaTime check avoids dividing by
					// zero.
					m_Vect2_SwipePositionDelta = new Vector2(Vect2Move.x / Screen.width * (m_frightOffset - m_fleftOffset), Vect2Move.y / Screen.height * (m_ftopOffset - m_fbottomOffset)) / Time.deltaTime;
				}
			}
			// The position is saved on every one-finger frame, so the next delta covers only one
			// frame of movement.
			m_Vect2_PrevTouchPos = touch.position;
			return;
		}
		// With no fingers down, an active swipe or pinch gets one END_SWIPE or PINCH_END frame
		// before the state falls back to NO_INPUT.
		if (SwipeState == eSwipeState.START_SWIPE || SwipeState == eSwipeState.IN_SWIPE)
		{
			SwipeState = eSwipeState.END_SWIPE;
		}
		else if (SwipeState == eSwipeState.PINCH_START || SwipeState == eSwipeState.PINCH_CONTINUE || SwipeState == eSwipeState.PINCH_ZOOM_IN || SwipeState == eSwipeState.PINCH_ZOOM_OUT)
		{
			SwipeState = eSwipeState.PINCH_END;
		}
		else
		{
			SwipeState = eSwipeState.NO_INPUT;
		}
	}
}
