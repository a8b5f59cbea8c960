// Stand-in for the native side of the billing and ad plugins: their answers reach the game one frame after the call, as a plugin's messages do.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class NextFrame : MonoBehaviour
{
	private static NextFrame s_Runner;
	private readonly List<KeyValuePair<int, Action>> m_Queue = new List<KeyValuePair<int, Action>>();

	public static void Post(Action action)
	{
		if (s_Runner == null)
		{
			GameObject go = new GameObject("NativePluginCallbacks");
			DontDestroyOnLoad(go);
			s_Runner = go.AddComponent<NextFrame>();
		}
		s_Runner.m_Queue.Add(new KeyValuePair<int, Action>(EngineHost.FrameCount, action));
	}

	private void Update()
	{
		List<KeyValuePair<int, Action>> due = m_Queue.FindAll(p => p.Key < EngineHost.FrameCount);
		m_Queue.RemoveAll(p => p.Key < EngineHost.FrameCount);
		foreach (KeyValuePair<int, Action> p in due)
		{
			p.Value();
		}
	}
}
