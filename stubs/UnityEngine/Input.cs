// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode: keys and touches come from the host (EngineHost.PressKey / EngineHost.Touch).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadPeriod, KeypadDivide,
		KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public class Input
	{
		static readonly List<KeyCode> s_queuedKeys = new List<KeyCode>();
		static readonly List<Vector2> s_queuedTouches = new List<Vector2>();
		static HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		static Touch[] s_touches = new Touch[0];
		static Vector3 s_mouse;

		public static bool multiTouchEnabled { get; set; } = true;
		public static bool imeIsSelected { get { return false; } }
		/// <summary>
		/// This is always zero, whereas Unity reads the device's accelerometer.
		/// </summary>
		public static Vector3 acceleration { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 mousePosition { get { return s_mouse; } }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static bool anyKey { get { return s_down.Count > 0 || s_touches.Any(t => t.phase == TouchPhase.Began); } }
		public static bool anyKeyDown { get { return anyKey; } }

		public static Touch GetTouch(int index) { return s_touches[index]; }
		public static bool GetKey(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		/// <summary>
		/// Only button 0 is handled, and only in the frame a touch begins, whereas Unity's
		/// GetMouseButton stays true for as long as the button is held.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_touches.Any(t => t.phase == TouchPhase.Began); }
		public static bool GetMouseButtonDown(int button) { return GetMouseButton(button); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_touches.Any(t => t.phase == TouchPhase.Ended); }
		/// <summary>
		/// This is always 0, whereas Unity returns the axis value and throws for an axis name that
		/// is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }
		public static void ResetInputAxes() { s_down.Clear(); s_up.Clear(); }

		internal static void Queue(KeyCode key) { s_queuedKeys.Add(key); }
		internal static void Queue(Vector2 position) { s_queuedTouches.Add(position); }

		// A key is down (and held) for one frame and up the next; a touch begins in one frame and ends in the next.
		internal static void NextFrame()
		{
			s_up = s_down;
			s_down = new HashSet<KeyCode>(s_queuedKeys);
			s_queuedKeys.Clear();
			List<Touch> list = s_touches.Where(t => t.phase == TouchPhase.Began)
				.Select(t => new Touch { fingerId = t.fingerId, position = t.position, rawPosition = t.position, tapCount = 1, phase = TouchPhase.Ended }).ToList();
			foreach (Vector2 p in s_queuedTouches)
			{
				list.Add(new Touch { fingerId = list.Count, position = p, rawPosition = p, tapCount = 1, deltaTime = Time.deltaTime, phase = TouchPhase.Began });
				s_mouse = new Vector3(p.x, p.y, 0f);
			}
			s_queuedTouches.Clear();
			s_touches = list.ToArray();
		}

		internal static void Reset()
		{
			s_queuedKeys.Clear();
			s_queuedTouches.Clear();
			s_down.Clear();
			s_up.Clear();
			s_touches = new Touch[0];
		}
	}
}
