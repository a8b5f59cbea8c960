// Stand-in for the Unity engine's particle systems: inert holders of their settings whose play state runs with game time (no particles are made).
using System;

namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

	public sealed class ParticleSystem : Component
	{
		float m_start = -1f, m_simulated;
		bool m_playing, m_paused;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float startRotation { get; set; }
		public Color startColor { get; set; } = Color.white;
		public float gravityModifier { get; set; }
		public float playbackSpeed { get; set; } = 1f;
		public int maxParticles { get; set; } = 1000;
		public uint randomSeed { get; set; }
		public ParticleSystemSimulationSpace simulationSpace { get; set; }
		/// <summary>
		/// Always 0 in this stub, since no particles are made; Unity gives the count of live
		/// particles.
		/// </summary>
		public int particleCount { get { return 0; } }

		float Elapsed { get { return m_start < 0f ? m_simulated : m_simulated + (Time.time - m_start) * playbackSpeed; } }
		public float time { get { return loop && duration > 0f ? Elapsed % duration : Math.Min(Elapsed, duration); } set { m_simulated = value; if (m_start >= 0f) m_start = Time.time; } }
		public bool isPlaying { get { return m_playing && !m_paused && (loop || Elapsed < duration); } }
		public bool isPaused { get { return m_paused; } }
		public bool isStopped { get { return !isPlaying && !m_paused; } }
		public bool isEmitting { get { return isPlaying && enableEmission; } }

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			if (!m_playing || m_paused) m_start = Time.time;
			if (!m_playing) m_simulated = 0f;
			m_playing = true;
			m_paused = false;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false);
		}

		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			m_playing = m_paused = false;
			m_start = -1f;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false);
		}

		public void Pause() { Pause(true); }

		public void Pause(bool withChildren)
		{
			if (m_playing && !m_paused) { m_simulated = Elapsed; m_start = -1f; m_paused = true; }
			if (withChildren) foreach (ParticleSystem p in Children()) p.Pause(false);
		}

		/// <summary>
		/// Clear and Emit do nothing in this stub; in Unity they remove or spawn particles.
		/// </summary>
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Emit(int count) { }
		public bool IsAlive() { return IsAlive(true); }

		// Alive while playing and for one particle lifetime after the last emission.
		public bool IsAlive(bool withChildren)
		{
			bool alive = m_playing && (loop || Elapsed < duration + startLifetime);
			if (!alive && withChildren) foreach (ParticleSystem p in Children()) alive |= p.IsAlive(false);
			return alive;
		}

		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }

		public void Simulate(float t, bool withChildren, bool restart)
		{
			m_simulated = restart ? t : Elapsed + t;
			m_start = -1f;
			m_playing = true;
			m_paused = true;
		}

		ParticleSystem[] Children()
		{
			return Array.FindAll(gameObject.GetComponentsInChildren<ParticleSystem>(true), p => p != this);
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Emit and ClearParticles do nothing and particleCount stays 0 in this stub; Unity's
		/// legacy emitter spawns and counts real particles.
		/// </summary>
		public int particleCount { get { return 0; } }
		public void Emit() { }
		public void Emit(int count) { }
		public void ClearParticles() { }
	}
}
