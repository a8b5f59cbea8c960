// Stand-in for Unity's coroutine types (YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine, AsyncOperation) and the scheduler running coroutines and Invokes each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// Unity resumes a coroutine after the next FixedUpdate. This stub has no case of its own for
	/// it in Ready, so it resumes at the next Scheduler.Run, just like a null yield.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_root;
		internal string m_method;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_until;
		internal int m_stamp;
		internal bool m_done;
		internal Coroutine() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;
		public float progress { get { return isDone ? 1f : 0f; } }
		public int priority { get; set; }
		/// <summary>
		/// In Unity, allowSceneActivation set to false holds a scene load at progress 0.9. Here
		/// progress is only 0 or 1, following isDone.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
	}

	internal static class Scheduler
	{
		sealed class Call
		{
			public MonoBehaviour m_owner;
			public string m_method;
			public float m_time, m_repeat;
		}

		static readonly List<Coroutine> s_routines = new List<Coroutine>();
		static readonly List<Call> s_calls = new List<Call>();
		static readonly Dictionary<Type, PropertyInfo> s_doneProps = new Dictionary<Type, PropertyInfo>();
		static bool s_endOfFrame;

		static int Stamp { get { return Time.frameCount * 2 + (s_endOfFrame ? 1 : 0); } }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!Object.Alive(owner) || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_owner = owner, m_root = routine, m_method = method };
			c.m_stack.Push(routine);
			s_routines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.m_done)
			{
				IEnumerator e = c.m_stack.Peek();
				bool more;
				Engine.s_depth++;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); c.m_done = true; return; }
				finally { Engine.s_depth--; }
				if (c.m_done) return;
				if (!more)
				{
					c.m_stack.Pop();
					if (c.m_stack.Count == 0) c.m_done = true;
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator nested) { c.m_stack.Push(nested); continue; }
				c.m_wait = y;
				c.m_stamp = Stamp;
				if (y is WaitForSeconds w) c.m_until = Time.time + w.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			if (Stamp <= c.m_stamp) return false;
			object w = c.m_wait;
			if (w is WaitForEndOfFrame) return s_endOfFrame;
			if (s_endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= c.m_until;
			if (w is Coroutine other) return other.m_done;
			if (w == null) return true;
			Type t = w.GetType();
			if (!s_doneProps.TryGetValue(t, out PropertyInfo p))
				s_doneProps[t] = p = t.GetProperty("keepWaiting", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					?? t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (p == null || p.PropertyType != typeof(bool)) return true;
			try { return (bool)p.GetValue(w) != (p.Name == "keepWaiting"); }
			catch (Exception ex) { Debug.LogException(ex); return true; }
		}

		internal static void Run(bool endOfFrame)
		{
			s_endOfFrame = endOfFrame;
			try
			{
				foreach (Coroutine c in s_routines.ToArray())
				{
					if (c.m_done) continue;
					if (!Object.Alive(c.m_owner)) c.m_done = true;
					else if (Ready(c)) Step(c);
				}
				s_routines.RemoveAll(c => c.m_done);
				if (endOfFrame) return;
				foreach (Call k in s_calls.ToArray())
				{
					if (!s_calls.Contains(k)) continue;
					if (!Object.Alive(k.m_owner)) { s_calls.Remove(k); continue; }
					if (Time.time < k.m_time) continue;
					if (k.m_repeat < 0f) s_calls.Remove(k); else k.m_time += Math.Max(k.m_repeat, 0.0001f);
					Engine.Call(k.m_owner, k.m_method, new object[0]);
				}
			}
			finally { s_endOfFrame = false; }
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_routines) if (c.m_owner == (object)owner && match(c)) c.m_done = true;
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_calls.Add(new Call { m_owner = owner, m_method = method, m_time = Time.time + time, m_repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_calls.RemoveAll(k => k.m_owner == (object)owner && (method == null || k.m_method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_calls.Exists(k => k.m_owner == (object)owner && (method == null || k.m_method == method));
		}

		internal static void Clear()
		{
			s_routines.Clear();
			s_calls.Clear();
		}
	}
}
