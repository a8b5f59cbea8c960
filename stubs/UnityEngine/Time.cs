// Stand-in for Unity's Time: frame time from the host loop (a fixed step per frame), scaled by timeScale.
namespace UnityEngine
{
	public class Time
	{
		static float s_time, s_unscaledTime, s_delta, s_unscaledDelta, s_fixedLeft;
		internal static bool s_inFixed;
		static int s_frames;

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_delta; } }
		public static float smoothDeltaTime { get { return s_delta; } }
		public static float unscaledDeltaTime { get { return s_unscaledDelta; } }
		public static float time { get { return s_time; } }
		public static float fixedTime { get { return s_time; } }
		public static float unscaledTime { get { return s_unscaledTime; } }
		public static float realtimeSinceStartup { get { return s_unscaledTime; } }
		public static float timeSinceLevelLoad { get { return s_time - Engine.SceneTime; } }
		public static int frameCount { get { return s_frames; } }

		internal static void Advance(float step)
		{
			s_frames++;
			s_unscaledDelta = step;
			s_unscaledTime += step;
			s_delta = step * timeScale;
			s_time += s_delta;
			s_fixedLeft += s_delta;
		}

		// True while a FixedUpdate step of fixedDeltaTime fits into the game time of this frame.
		internal static bool NextFixedStep()
		{
			s_inFixed = fixedDeltaTime > 0f && s_fixedLeft >= fixedDeltaTime;
			if (s_inFixed) s_fixedLeft -= fixedDeltaTime;
			return s_inFixed;
		}

		internal static void Reset()
		{
			s_time = s_unscaledTime = s_delta = s_unscaledDelta = s_fixedLeft = 0f;
			s_inFixed = false;
			s_frames = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
