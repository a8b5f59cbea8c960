/*
 * Drives an orbiting menu camera from swipe and pinch input supplied by the SwipeController base
 * class. Each frame Update lets the base class read the input, turns the resulting swipe state
 * into horizontal and vertical angular speeds plus a camera state, then orbits the transform
 * around the swipe centre at those speeds. Swipes accelerate the orbit, other input lets drag
 * decay it toward a minimum speed, and ten seconds of free rotation without input switches to
 * SPECIAL_CAMERA and stops the orbit. InitCameraController must run before orbiting, because it
 * records the distance and inclination that SnapCameraController reuses later.
 */
using UnityEngine;

public class CameraRotationController : SwipeController
{
	[SerializeField] private float m_fInclinationAngleAtStart;

	[SerializeField] private float m_fCameraToLookAtZoomedOutDistance;
	[SerializeField] private float m_fCameraToLookAtZoomedInDistance;

	// After a force is applied, it decays with this
	// coefficient
	[SerializeField] private const float m_fAngularAccelerationFactor = 30f;
	/// <summary>
	/// Drag coefficients scale the current speed, so each frame removes that fraction of it times
	/// Time.deltaTime.
	/// </summary>
	[SerializeField] private const float m_fDragCoeff_Horz = 0.4f;
	[SerializeField] private const float m_fDragCoeff_Vert = 0.8f;

	[SerializeField] private float m_fAngularSpeedHorz;
	[SerializeField] private const float m_fMinAngularSpeedHorz = 5f;
	[SerializeField] private const float m_fMaxAngularSpeedHorz = 60f;
	[SerializeField] private float m_fAngularSpeedVert;
	[SerializeField] private const float m_fMinAngularSpeedVert = 5f;
	[SerializeField] private const float m_fMaxAngularSpeedVert = 30f;


	/// <summary>
	/// Tracked elevation in degrees. RotateCameraAboutBothAxis keeps it within [m_fThetaLimitAbove,
	/// m_fThetaLimitBelow], that is -20 to 5.
	/// </summary>
	[SerializeField] private float m_fTheta;
	[SerializeField] private const float m_fThetaLimitBelow = 5f;
	[SerializeField] private const float m_fThetaLimitAbove = -20f;

	private float m_fCameraSelfRotOffset;

	[SerializeField] private eMenu3DCameraState m_eMenu3DCamState;

	[SerializeField] private const float m_fFreeRotation_TimeOutInterval = 10f;
	[SerializeField] private float m_fFreeRotationTimer;


	[SerializeField] private Vector3 m_Vect3_CameraPositionAtStart = Vector3.zero;

	[SerializeField] private float m_fCameraZoomInFactor = 0.85f;
	[SerializeField] private float m_fCameraZoomSpeed = 1f;

	[SerializeField] private MainController m_objMainControllerHandle;
	[SerializeField] private MusicController m_objMusicControlHandle;

	public CameraRotationController ()
	{

	}

	void Awake ()
	{
		// The position held at Awake is the point InitCameraController returns the camera to. Its
		// height is also kept by SnapCameraController.
		m_Vect3_CameraPositionAtStart = transform.position;

		m_fAngularSpeedHorz = m_fMinAngularSpeedHorz;
		m_fAngularSpeedVert = 0f;

		GameObject gameObj = GameObject.Find ("MainUIController");
		if (gameObj != null) {
			m_objMainControllerHandle = gameObj.GetComponent<MainController> ();
		} 

		// Without the main controller, ChangeCameraStateBasedOnSwipe returns at once, so the
		// camera keeps orbiting at whatever speeds it already has and never changes state.
		if (m_objMainControllerHandle == null) {
			Debug.LogError ("Main Controller Not Found in Camera Rotation Controller");
		}

		// The music controller is looked up by name only when it was not assigned in the
		// inspector.
		if(m_objMusicControlHandle == null)
		{
			gameObj = GameObject.Find ("MusicController");
			if(gameObj != null)
			{
				m_objMusicControlHandle = gameObj.GetComponent<MusicController>();
			}
		}
	}

	eMenu3DCameraState Menu3DCamState {
		get {
			return this.m_eMenu3DCamState;
		}
		set {
			m_eMenu3DCamState = value;
		}
	}


	// Use this for initialization
	void Start ()
	{
		base.Start ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!IsSwipeControllerEnabled)
			return;
		// A disabled camera is still updated in SPECIAL_CAMERA state, so the idle timeout cannot
		// stop that case from being processed.
		if (Menu3DCamState != eMenu3DCameraState.SPECIAL_CAMERA && !GetComponent<Camera> ().enabled)
			return;
		
		// Carries out all the processing of the swipe input of the user
		base.Update ();

		// Needs the details from the swipe input of the user
		ChangeCameraStateBasedOnSwipe ();

		// Based on camera state the camera gets rotated about x and y axis
		RotateCameraAboutBothAxis ();

		// Final changes in camera based on Swipe State and Camera State
		ChangeScreenBasedOnCameraAndSwipeState ();
	}

	void ChangeCameraStateBasedOnSwipe ()
	{
		if (m_objMainControllerHandle == null)
			return;
		switch (this.SwipeState) {
		case eSwipeState.START_SWIPE:
		case eSwipeState.IN_SWIPE:
			// Speed gains the swipe delta times 30 and loses drag. For example, speed 5, delta.x
			// 10 and deltaTime 0.02 give 5 + 6 - 0.04 = 10.96.
			m_fAngularSpeedHorz = m_fAngularSpeedHorz + m_fAngularAccelerationFactor * m_Vect2_SwipePositionDelta.x * Time.deltaTime - m_fDragCoeff_Horz * m_fAngularSpeedHorz * Time.deltaTime;
			m_fAngularSpeedVert = m_fAngularSpeedVert + m_fAngularAccelerationFactor * m_Vect2_SwipePositionDelta.y * Time.deltaTime - m_fDragCoeff_Vert * m_fAngularSpeedVert * Time.deltaTime;

			// Clamps the speed to the maximum magnitude while keeping its sign, so a fast leftward
			// swipe caps at -60 rather than 60.
			if (Mathf.Abs (m_fAngularSpeedHorz) > m_fMaxAngularSpeedHorz) {
				m_fAngularSpeedHorz = Mathf.Sign (m_fAngularSpeedHorz) * m_fMaxAngularSpeedHorz;
			}
			if (Mathf.Abs (m_fAngularSpeedVert) > m_fMaxAngularSpeedVert) {
				m_fAngularSpeedVert = Mathf.Sign (m_fAngularSpeedVert) * m_fMaxAngularSpeedVert;
			} 
			Menu3DCamState = eMenu3DCameraState.SWIPE_CONTROLLED;
			m_fFreeRotationTimer = 0f;

			break;

		case eSwipeState.END_SWIPE:
		case eSwipeState.TAP:
		case eSwipeState.PINCH_END:

			// Drag applies only above the minimum magnitude, so a release slows the orbit toward
			// about 5 degrees per second instead of stopping it.
			if (Mathf.Abs (m_fAngularSpeedHorz) > m_fMinAngularSpeedHorz) {
				m_fAngularSpeedHorz = m_fAngularSpeedHorz - m_fDragCoeff_Horz * m_fAngularSpeedHorz * Time.deltaTime;
			}
			if (Mathf.Abs (m_fAngularSpeedVert) > m_fMinAngularSpeedVert) {
				m_fAngularSpeedVert = m_fAngularSpeedVert - m_fDragCoeff_Vert * m_fAngularSpeedVert * Time.deltaTime;
			}
			Menu3DCamState = eMenu3DCameraState.FREE_ROTATION;
			m_fFreeRotationTimer = 0f;
			break;

		case eSwipeState.NO_INPUT:

			// If a certain time elapses after a swipe input and new input is not being given
			// Move to a free rotation

			if (Menu3DCamState == eMenu3DCameraState.SPECIAL_CAMERA) {
				// SPECIAL_CAMERA ignores idle input entirely, and no drag runs in that state. Only
				// a new swipe, tap, pinch or a public call leaves it.
				return;
			}
			if (Menu3DCamState == eMenu3DCameraState.NULL || 
				Menu3DCamState == eMenu3DCameraState.SWIPE_CONTROLLED || 
				Menu3DCamState == eMenu3DCameraState.PINCH_CONTROLLED) {
				m_fFreeRotationTimer = 0f;
				Menu3DCamState = eMenu3DCameraState.FREE_ROTATION;
			} else if (Menu3DCamState == eMenu3DCameraState.FREE_ROTATION) {
				// The timer only counts while in FREE_ROTATION. After more than 10 seconds the
				// camera switches to SPECIAL_CAMERA and both speeds are zeroed.
				if (m_fFreeRotationTimer <= m_fFreeRotation_TimeOutInterval)
				{
					m_fFreeRotationTimer += Time.deltaTime;
				}
				else
				{
					Menu3DCamState = eMenu3DCameraState.SPECIAL_CAMERA;
					m_fAngularSpeedVert = 0f;
					m_fAngularSpeedHorz = 0f;
				}
			}

			if (Mathf.Abs (m_fAngularSpeedHorz) > m_fMinAngularSpeedHorz) {
				m_fAngularSpeedHorz = m_fAngularSpeedHorz - m_fDragCoeff_Horz * m_fAngularSpeedHorz * Time.deltaTime;
			}
			if (Mathf.Abs (m_fAngularSpeedVert) > m_fMinAngularSpeedVert) {
				m_fAngularSpeedVert = m_fAngularSpeedVert - m_fDragCoeff_Vert * m_fAngularSpeedVert * Time.deltaTime;
			} 
			break;

		case eSwipeState.PINCH_START:
		case eSwipeState.PINCH_CONTINUE:
		case eSwipeState.PINCH_ZOOM_OUT:
		case eSwipeState.PINCH_ZOOM_IN:
			Menu3DCamState = eMenu3DCameraState.PINCH_CONTROLLED;

			if (Mathf.Abs (m_fAngularSpeedHorz) > m_fMinAngularSpeedHorz) {
				m_fAngularSpeedHorz = m_fAngularSpeedHorz - m_fDragCoeff_Horz * m_fAngularSpeedHorz * Time.deltaTime;
			}
			if (Mathf.Abs (m_fAngularSpeedVert) > m_fMinAngularSpeedVert) {
				m_fAngularSpeedVert = m_fAngularSpeedVert - m_fDragCoeff_Vert * m_fAngularSpeedVert * Time.deltaTime;
			} 
			break;
		}
	}

	void RotateCameraAboutBothAxis ()
	{
		// Elevation is integrated from the vertical speed before clamping. The clamp therefore
		// decides whether this frame's vertical rotation happens.
		m_fTheta = m_fTheta + m_fAngularSpeedVert * Time.deltaTime;

		// At a limit the speed is zeroed only if it pushes further past that limit. A speed
		// heading back into range survives, which lets a swipe move the camera off the bound.
		if (m_fTheta < m_fThetaLimitAbove) {
			if (m_fAngularSpeedVert < 0f) {
				m_fAngularSpeedVert = 0f;
			}
			m_fTheta = m_fThetaLimitAbove;
		}

		if (m_fTheta > m_fThetaLimitBelow) {
			if (m_fAngularSpeedVert > 0f) {
				m_fAngularSpeedVert = 0f;
			}
			m_fTheta = m_fThetaLimitBelow;
		}

		transform.RotateAround (m_Vec3SwipeCenterPos, Vector3.up, m_fAngularSpeedHorz * Time.deltaTime);
		// The tilt axis is the camera's horizontal right-left axis at this moment, so the tilt
		// always follows the current heading.
		transform.RotateAround (m_Vec3SwipeCenterPos, Vector3.Cross (transform.forward, Vector3.up), m_fAngularSpeedVert * Time.deltaTime);
		// LookAt resets the orientation every frame, so the self-rotation offset applied next is a
		// fixed yaw relative to the centre and does not accumulate.
		transform.LookAt (m_Vec3SwipeCenterPos);
		transform.Rotate (Vector3.up, m_fCameraSelfRotOffset, Space.Self);
	}

	void ChangeScreenBasedOnCameraAndSwipeState ()
	{
		// None of these cases performs work yet; the switch only marks where each state's screen
		// changes would go.
		switch (Menu3DCamState) {
		case eMenu3DCameraState.NULL:
			break;
		
		case eMenu3DCameraState.FREE_ROTATION:
			break;

		case eMenu3DCameraState.SPECIAL_CAMERA:
			break;

		case eMenu3DCameraState.SWIPE_CONTROLLED:
			break;
		
		}
	}

	public void InitCameraController (Vector3 RotateAboutPoint, float fleftOffset, float fbottomOffset, float frightOffset, float ftopOffset, float fCameraSelfRotOffset = 0f)
	{
		// Init the Swipe Controller Elements
		InitSwipeController (RotateAboutPoint, fleftOffset, fbottomOffset, frightOffset, ftopOffset);

		// Init the parameters of the Camera controller
		transform.position = m_Vect3_CameraPositionAtStart;
		
		// Zoomed-in distance is 0.85 of the zoomed-out one; for example, 10 gives 8.5.
		m_fCameraToLookAtZoomedOutDistance = Vector3.Distance (transform.position, RotateAboutPoint);
		m_fCameraToLookAtZoomedInDistance = m_fCameraToLookAtZoomedOutDistance * m_fCameraZoomInFactor;
		m_fCameraZoomSpeed = 1f;
		// Converts the atan2 of height-above-centre over distance from radians to degrees. For
		// example, height 5 and distance 10 give about 26.57°. Any result above 5 is clamped on
		// the next rotation step.
		m_fInclinationAngleAtStart = (360f) / (2f * Mathf.PI) * Mathf.Atan2 (m_Vect3_CameraPositionAtStart.y - m_Vec3SwipeCenterPos.y, m_fCameraToLookAtZoomedOutDistance);
		m_fTheta = m_fInclinationAngleAtStart;

		// Free rotation starts at the minimum speed with a negative sign. Awake used a positive
		// sign, so orbit direction depends on whether this method has run.
		m_fAngularSpeedHorz = -m_fMinAngularSpeedHorz;
		m_fAngularSpeedVert = 0f;
	
		m_fFreeRotationTimer = 0f;

		m_fCameraSelfRotOffset = fCameraSelfRotOffset;
		// Start the Camera Motion at Free Rotation
		Menu3DCamState = eMenu3DCameraState.FREE_ROTATION;
	}

	public void SnapCameraController (Vector3 Vec3SnapPos)
	{
		// Only the horizontal direction from the centre to the snap point is used. A snap point
		// directly above the centre gives a zero vector, and the camera lands over the centre.
		Vector3 Vect3SnapPosVec = new Vector3 (Vec3SnapPos.x - m_Vec3SwipeCenterPos.x, 0f, Vec3SnapPos.z - m_Vec3SwipeCenterPos.z);
		
		// The horizontal radius is the stored distance times the cosine of the start inclination,
		// and the height is kept from Awake, which restores the start elevation in a new heading.
		Vector3 Vect3CameraPositionAtStart = m_fCameraToLookAtZoomedOutDistance * Mathf.Cos (0.017453292f * m_fInclinationAngleAtStart) * (Vect3SnapPosVec.normalized);
		Vect3CameraPositionAtStart = m_Vec3SwipeCenterPos + Vect3CameraPositionAtStart;
		transform.position = new Vector3 (Vect3CameraPositionAtStart.x, m_Vect3_CameraPositionAtStart.y, Vect3CameraPositionAtStart.z);

		m_fTheta = (360f) / (2f * Mathf.PI) * Mathf.Atan2 (transform.position.y - m_Vec3SwipeCenterPos.y, m_fCameraToLookAtZoomedOutDistance);

		// Init the Swipe Controller Elements
		InitSwipeController (m_Vec3SwipeCenterPos, m_fleftOffset, m_fbottomOffset, m_frightOffset, m_ftopOffset);

		// Init the Camera parameters after the camera has been snapped
		m_fAngularSpeedHorz = -m_fMinAngularSpeedHorz;
		m_fAngularSpeedVert = 0f;

		m_fFreeRotationTimer = 0f;

		Menu3DCamState = eMenu3DCameraState.FREE_ROTATION;

	}

	/// <summary>
	/// Zeroes speed without changing state. Under NO_INPUT the drag cannot restart motion, but the
	/// free-rotation timer still runs toward SPECIAL_CAMERA.
	/// </summary>
	public void StopCameraRotation ()
	{
		m_fAngularSpeedHorz = 0f;
		m_fAngularSpeedVert = 0f;
	}

	public void ContinueCameraRotation ()
	{
		// Restores the same idle orbit that InitCameraController sets up, without moving the
		// camera.
		m_fAngularSpeedHorz = -m_fMinAngularSpeedHorz;
		m_fAngularSpeedVert = 0f;
		m_fFreeRotationTimer = 0f;
		Menu3DCamState = eMenu3DCameraState.FREE_ROTATION;
	}

	/// <summary>
	/// Resetting this delays the switch to SPECIAL_CAMERA by up to another 10 seconds of idle free
	/// rotation.
	/// </summary>
	public void ResetFreeRotationTimer ()
	{
		m_fFreeRotationTimer = 0f;
	}

	public eMenu3DCameraState Get3DCameraRotationState ()
	{
		return this.Menu3DCamState;
	}
}
