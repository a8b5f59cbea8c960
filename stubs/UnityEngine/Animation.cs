// Stand-in for the Unity engine's legacy animation: clips and states by name whose play time runs with game time (nothing moves), clip events sent to the object's scripts, curves that evaluate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// A state's time is worked out from the game time since its last rebase, times its speed, so
	/// nothing is stepped each frame. Animation.Update only fires the clip events that have passed,
	/// and starts the next queued clip once none is playing. Play stops the other states in the
	/// same layer, or all of them, and clears the queue. Stop sets a state's time back to zero.
	/// </summary>
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class Motion : Object { }
	public class TrackedReference { }

	public sealed class AnimationEvent
	{
		public string functionName { get; set; } = "";
		public float time { get; set; }
		public float floatParameter { get; set; }
		public string stringParameter { get; set; } = "";
		public AnimationState animationState { get; internal set; }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> m_keys;

		public AnimationCurve(params Keyframe[] keys) { m_keys = (keys ?? new Keyframe[0]).OrderBy(k => k.time).ToList(); }
		public AnimationCurve() : this(new Keyframe[0]) { }

		public Keyframe[] keys { get { return m_keys.ToArray(); } set { m_keys = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToList(); } }
		public int length { get { return m_keys.Count; } }
		public Keyframe this[int index] { get { return m_keys[index]; } }
		public WrapMode preWrapMode { get; set; }
		public WrapMode postWrapMode { get; set; }

		/// <summary>
		/// A key at a time the curve already holds is added beside the existing one, whereas Unity
		/// refuses it and returns -1.
		/// </summary>
		public int AddKey(Keyframe key) { m_keys.Add(key); m_keys = m_keys.OrderBy(k => k.time).ToList(); return m_keys.IndexOf(key); }
		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }

		// Hermite interpolation between keys, clamped at both ends.
		public float Evaluate(float time)
		{
			if (m_keys.Count == 0) return 0f;
			if (time <= m_keys[0].time) return m_keys[0].value;
			Keyframe last = m_keys[m_keys.Count - 1];
			if (time >= last.time) return last.value;
			int i = 1;
			while (m_keys[i].time < time) i++;
			Keyframe a = m_keys[i - 1], b = m_keys[i];
			float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float s = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, s), new Keyframe(timeEnd, valueEnd, s, 0f));
		}
	}

	public sealed class AnimationClip : Motion
	{
		internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
		internal float m_length;

		public float length { get { return m_length; } }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;
		public AnimationEvent[] events { get { return m_events.ToArray(); } set { m_events.Clear(); if (value != null) m_events.AddRange(value); } }

		public void AddEvent(AnimationEvent evt) { if (evt != null) m_events.Add(evt); }

		// No curves are applied; a curve only stretches the clip to its last key, as it would the real clip.
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			if (curve != null && curve.length > 0) m_length = Math.Max(m_length, curve[curve.length - 1].time);
		}

		/// <summary>
		/// The body is empty, so no pose is sampled onto the object, unlike Unity.
		/// </summary>
		public void SampleAnimation(GameObject go, float time) { }
	}

	public sealed class AnimationState : TrackedReference
	{
		readonly Animation m_animation;
		float m_base, m_start, m_speed = 1f, m_fired = -1f;
		bool m_enabled;
		WrapMode m_wrap;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			m_animation = owner;
			this.clip = clip;
			this.name = name;
		}

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float weight { get; set; } = 1f;
		public int layer { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		// The state's own mode, else the component's, else the clip's.
		public WrapMode wrapMode { get { return m_wrap != WrapMode.Default ? m_wrap : m_animation.wrapMode != WrapMode.Default ? m_animation.wrapMode : clip != null ? clip.wrapMode : WrapMode.Default; } set { m_wrap = value; } }
		bool Repeats { get { WrapMode w = wrapMode; return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever; } }

		public bool enabled
		{
			get { return m_enabled && (Repeats || Math.Abs(RawTime) < length || length <= 0f && RawTime == 0f && m_fired < 0f); }
			set { if (value && !m_enabled) Rebase(m_base); else if (!value) m_base = RawTime; m_enabled = value; }
		}

		float RawTime { get { return m_enabled ? m_base + (Time.time - m_start) * m_speed : m_base; } }

		public float time
		{
			get { float t = RawTime; return wrapMode == WrapMode.Loop && length > 0f ? t % length : Repeats || !m_enabled ? t : Math.Min(t, length); }
			set { Rebase(value); m_fired = value - 1E-06f; }
		}

		public float speed { get { return m_speed; } set { Rebase(RawTime); m_speed = value; } }

		void Rebase(float t)
		{
			m_base = t;
			m_start = Time.time;
		}

		internal void Play()
		{
			Rebase(0f);
			m_fired = -1f;
			m_enabled = true;
			weight = 1f;
		}

		internal void Stop()
		{
			m_enabled = false;
			m_base = 0f;
			m_fired = -1f;
		}

		// Sends the clip's events passed since the last call to the object's scripts, once per pass through the clip.
		internal void FireEvents()
		{
			if (!m_enabled || clip == null || clip.m_events.Count == 0) return;
			float now = RawTime, len = length;
			foreach (AnimationEvent e in clip.m_events.ToArray())
			{
				for (float t = e.time; t <= now && (len > 0f || t == e.time); t += len)
				{
					if (t > m_fired)
					{
						e.animationState = this;
						foreach (MonoBehaviour b in m_animation.gameObject.GetComponents<MonoBehaviour>())
						{
							if (b.isActiveAndEnabled) Engine.Send(b, e.functionName, e);
						}
					}
					if (len <= 0f || !Repeats) break;
				}
			}
			m_fired = now;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		readonly List<string> m_queue = new List<string>();
		AnimationClip m_clip;

		public AnimationClip clip { get { return m_clip; } set { m_clip = value; } }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return m_states.Any(s => s.enabled); } }

		AnimationState Find(string name) { return m_states.FirstOrDefault(s => s.name == name); }

		// A state the code asks for by name and the missing prefab would have held: a blank clip of that name, a second long;
		// a robot's victory pose (NAME_win) three, as the game shows the fight's result a second before that clip ends.
		AnimationState Need(string name)
		{
			AnimationState s = Find(name);
			if (s == null)
			{
				AddClip(new AnimationClip { name = name, m_length = name.EndsWith("_win") ? 3f : 1f }, name);
				s = Find(name);
			}
			return s;
		}

		public AnimationState this[string name] { get { return Need(name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			AnimationState s = Find(newName);
			if (s != null) s.clip = clip;
			else m_states.Add(new AnimationState(this, clip, newName));
		}

		/// <summary>
		/// The frame range is ignored and the whole clip is added, whereas Unity cuts a new clip
		/// from those frames.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
		public void RemoveClip(string clipName) { m_states.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { m_states.RemoveAll(s => s.clip == clip); }
		public AnimationClip GetClip(string name) { AnimationState s = gameObject.m_placeholder ? Need(name) : Find(name); return s != null ? s.clip : null; }
		public int GetClipCount() { return m_states.Count; }
		public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.enabled; }

		public bool Play() { return Play(PlayMode.StopSameLayer); }

		public bool Play(PlayMode mode)
		{
			if (m_clip == null) return false;
			if (Find(m_clip.name) == null) AddClip(m_clip, m_clip.name);
			return Play(m_clip.name, mode);
		}

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = Need(animation);
			foreach (AnimationState o in m_states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.Stop();
			m_queue.Clear();
			s.Play();
			// This always returns true, since Need makes any missing clip; Unity returns false
			// when no clip has that name.
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// The fade length is ignored and the clip starts at once with no blend, whereas Unity
		/// fades over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }
		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }

		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			AnimationState s = Need(animation);
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
			else m_queue.Add(animation);
			return s;
		}

		public void Stop() { foreach (AnimationState s in m_states) s.Stop(); m_queue.Clear(); }
		public void Stop(string name) { AnimationState s = Find(name); if (s != null) s.Stop(); }
		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }

		// As in the engine, the default clip plays each time the object is enabled (a popup shown again plays it again).
		void OnEnable()
		{
			if (playAutomatically && m_clip != null) Play();
		}

		void Update()
		{
			foreach (AnimationState s in m_states.ToArray()) s.FireEvents();
			if (m_queue.Count > 0 && !isPlaying)
			{
				string next = m_queue[0];
				m_queue.RemoveAt(0);
				Need(next).Play();
			}
		}
	}
}
