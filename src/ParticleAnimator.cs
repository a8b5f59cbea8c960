using UnityEngine;

/// <summary>
/// Runs child particle systems on real time so they still animate while Time.timeScale is below 1.
/// </summary>
public class ParticleAnimator : MonoBehaviour {
	
	ParticleSystem[] pSystem;
	double lastInterval;
	float deltaTime;
	bool[] isSimulate;

	public void Awake()
	{
		lastInterval = Time.realtimeSinceStartup;
		pSystem = gameObject.GetComponentsInChildren<ParticleSystem>();
		isSimulate = new bool[pSystem.Length];
		for(int i=0;i<isSimulate.Length;i++){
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
		// Real time is used because Time.deltaTime shrinks with the time scale.
		deltaTime += Time.realtimeSinceStartup - (float)lastInterval;
		lastInterval = Time.realtimeSinceStartup;
		
		if(Time.timeScale < 1.0f)
		{
			for(int i=0;i<pSystem.Length;i++)
			{
				// Looping systems wrap the accumulated time by their duration; non-looping ones
				// stop once it passes.
				if(deltaTime >= pSystem[i].duration && pSystem[i].loop)
				{
					deltaTime -= pSystem[i].duration;
				}
				else if(deltaTime >= pSystem[i].duration && !pSystem[i].loop)
				{
					Stop(i);
				}
				if(isSimulate[i]){
					pSystem[i].Simulate(deltaTime);
					pSystem[i].Play();
				}
					            
			}
		}
	}
	/// <summary>
	/// Restarts every child system from zero time.
	/// </summary>
	public void Simulate()
	{
		deltaTime = 0;
		lastInterval = Time.realtimeSinceStartup;
		for(int i=0;i<isSimulate.Length;i++)
		{
			isSimulate[i] = true;
		}
	}

	public void Stop(int index)
	{
		deltaTime = 0;
		pSystem[index].Stop();
		isSimulate[index] = false;
	}
}
