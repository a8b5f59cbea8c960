/*
 * Advances child particle systems by real time while Time.timeScale is below 1, so they keep
 * animating while the game is slowed. Each system has its own accumulated time and simulate flag.
 * Update adds the real elapsed time to every entry, then re-simulates each flagged system to its
 * time. Looping systems wrap at their duration and non-looping ones stop there. Simulate restarts
 * every system from zero, and Stop halts one by index.
 */
using UnityEngine;

public class ParticleAnimator : MonoBehaviour {
	
	ParticleSystem[] pSystem;
	double lastInterval;
	float deltaTime;
	float[] simTime;
	bool[] isSimulate;

	public void Awake()
	{
		lastInterval = Time.realtimeSinceStartup;
		pSystem = gameObject.GetComponentsInChildren<ParticleSystem>();
		isSimulate = new bool[pSystem.Length];
		simTime = new float[pSystem.Length];
		for(int i=0;i<isSimulate.Length;i++){
			// Only systems set to play on awake start out flagged for simulation.
			isSimulate[i] = pSystem[i].playOnAwake;
		}
	}
	
	public void Update()
	{
		bool anyOneSimulate = false;
		for(int i=0;i<isSimulate.Length;i++){
			anyOneSimulate = anyOneSimulate || isSimulate[i];
		}
		if(!anyOneSimulate){
			return;
		}
		// Real time is used because Time.deltaTime shrinks with timeScale and is zero when it is
		// 0.
		deltaTime = Time.realtimeSinceStartup - (float)lastInterval;
		lastInterval = Time.realtimeSinceStartup;
		for(int i=0;i<simTime.Length;i++){
			simTime[i] += deltaTime;
		}
		
		if(Time.timeScale < 1.0f)
		{
			for(int i=0;i<pSystem.Length;i++)
			{
				if(simTime[i] >= pSystem[i].duration && pSystem[i].loop)
				{
					// Looping systems wrap by one duration; for example, 2.3 s of a 2 s loop
					// becomes 0.3 s.
					simTime[i] -= pSystem[i].duration;
				}
				else if(simTime[i] >= pSystem[i].duration && !pSystem[i].loop)
				{
					Stop(i);
				}
				if(isSimulate[i]){
					pSystem[i].Simulate(simTime[i]);
					pSystem[i].Play();
				}
					            
			}
		}
	}
	public void Simulate()
	{
		deltaTime = 0;
		lastInterval = Time.realtimeSinceStartup;
		for(int i=0;i<isSimulate.Length;i++)
		{
			isSimulate[i] = true;
			simTime[i] = 0;
		}
	}

	public void Stop(int index)
	{
		simTime[index] = 0;
		pSystem[index].Stop();
		isSimulate[index] = false;
	}
}
