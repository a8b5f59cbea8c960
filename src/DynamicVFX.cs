/*
 * Spawns one copy of a particle prefab on each listed mesh transform and switches their emission
 * on and off together. SpawnEffects instantiates, places and parents each copy, collects its
 * particle systems and starts it muted. StartEmitting and StopEmitting toggle every copy. The
 * static StartVFX and StopVFX do the same for all DynamicVFX components on a transform and its
 * children. DestroyEffects, also run from OnDestroy, destroys the spawned copies and drops the
 * references.
 */
using UnityEngine;

public class DynamicVFX : MonoBehaviour {

	[System.Serializable]
	public struct MeshStruct
	{
		public Transform meshTransform;
		public Vector3 localPosition;
	}

	private GameObject[] SpawnedVFX = null;
	public GameObject legacyVFXToSpawn;
	public MeshStruct[] spawnVFXOnMeshes;

	public struct ParticleVFX
	{
		public GameObject SpawnedVFX;
		public ParticleSystem[] particleSystems;
	}

    private ParticleVFX[] particleVFX;
	
	void Start () 
	{
		
	}

	private void InitMeshRendererd()
	{
				
	}
	
	public void SpawnEffects()
	{
		if(legacyVFXToSpawn != null && spawnVFXOnMeshes != null)
		{
            particleVFX = new ParticleVFX[spawnVFXOnMeshes.Length];

			for(int i = 0 ; i < spawnVFXOnMeshes.Length ; i ++)
			{
				particleVFX[i].SpawnedVFX = (GameObject)Instantiate(legacyVFXToSpawn);
				particleVFX[i].SpawnedVFX.transform.localPosition = Vector3.zero;
				// The offset is added in world axes, not rotated by the mesh. Example: a mesh at
				// (1,0,2) with offset (0,1,0) gives (1,1,2). Parenting afterwards keeps this world
				// position.
				particleVFX[i].SpawnedVFX.transform.position =  spawnVFXOnMeshes[i].meshTransform.position +  spawnVFXOnMeshes[i].localPosition;
				particleVFX[i].SpawnedVFX.transform.parent = spawnVFXOnMeshes[i].meshTransform;

                // Find all particle systems on this prefab.
                ParticleSystem parentProjectRenderer = particleVFX[i].SpawnedVFX.GetComponent<ParticleSystem>();
                // GetComponentsInChildren also returns a system on the root itself, so the root
                // can appear both in slot 0 and in this list.
                ParticleSystem[] childrenProjectRenderer = particleVFX[i].SpawnedVFX.GetComponentsInChildren<ParticleSystem>();



                // Assign to member variable.
                particleVFX[i].particleSystems = new ParticleSystem[childrenProjectRenderer.Length + 1];
				
				// Add Parent's Data.
				int iIndex = 0;
				particleVFX[i].particleSystems[iIndex] = parentProjectRenderer;

                // Add Children's Data.
                foreach (ParticleSystem child in childrenProjectRenderer)
                {
                    particleVFX[i].particleSystems[++iIndex] = child;
                }

                EnableParticleSystem(i, false);
			}
		}
	}

    /// <summary>
    /// a_iCount indexes the spawned copies. It does nothing before SpawnEffects has run or when it
    /// is at or past the number of copies.
    /// </summary>
    public void EnableParticleSystem(int a_iCount, bool a_bEnable = true)
    {
        if( particleVFX != null &&
            a_iCount < particleVFX.Length)
        {
            foreach (ParticleSystem child in particleVFX[a_iCount].particleSystems)
            {
                // Null entries, such as a missing root system, are skipped.
                if (child != null) child.enableEmission = a_bEnable;
            }
        }
    }

    /// <summary>
    /// Works on any object, independent of the copies this component spawned.
    /// </summary>
    public void EnableParticleSystemInGO(GameObject a_go, bool a_bEnable = true)
    {
        if (a_go != null)
        {
            ParticleSystem ps = a_go.GetComponent<ParticleSystem>();
            if (ps != null)
            {
                ps.enableEmission = a_bEnable;
            }

            ParticleSystem[] chPs = a_go.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem child in chPs)
            {
                if (child != null)
                {
                    child.enableEmission = a_bEnable;
                }
            }
        }
    }
	
	public void StartEmitting()
	{
		if(particleVFX != null)
		{
			for(int i = 0 ; i < particleVFX.Length ; i ++)
			{
                EnableParticleSystem(i, true);
			}
		}
	}
	
	public void StopEmitting()
	{
		if(particleVFX != null)
		{
			for(int i = 0 ; i < particleVFX.Length ; i ++)
			{
                EnableParticleSystem(i, false);
			}
		}
	}

	public void DestroyEffects()
	{
        if(legacyVFXToSpawn != null)
        {
            legacyVFXToSpawn = null;
        }

        if(spawnVFXOnMeshes != null)
        {
            spawnVFXOnMeshes = null;
        }

		if(particleVFX != null)
		{
			for(int i = 0 ; i < particleVFX.Length ; i ++)
			{
                particleVFX[i].particleSystems = null;
                // Destroy removes the object at the end of the frame, and the struct's references
                // are cleared here as well.
                Destroy(particleVFX[i].SpawnedVFX);
			}

            particleVFX = null;
		}

        if (SpawnedVFX != null)
        {
            for (int i = 0; i < SpawnedVFX.Length; i++)
            {
                Destroy(SpawnedVFX[i]);
                SpawnedVFX[i] = null;
            }
            SpawnedVFX = null;
        }
	}

	void OnDestroy()
	{
		DestroyEffects();
	}

	public static void StartVFX(Transform t)
	{
		if( t != null )
		{
			DynamicVFX script = t.GetComponent<DynamicVFX>();
			
			if( script != null )
				script.StartEmitting();

			// This search includes t's own component, so that one receives StartEmitting twice,
			// which only sets emission on again.
			DynamicVFX[] scripts = t.GetComponentsInChildren<DynamicVFX>();
			
			for( int i = 0 ; i < scripts.Length ; i ++)
			{
				scripts[i].StartEmitting();
			}
		}
	}
	
	public static void StopVFX(Transform t)
	{
		if( t != null )
		{
			DynamicVFX script = t.GetComponent<DynamicVFX>();
			
			if( script != null )
				script.StopEmitting();

			DynamicVFX[] scripts = t.GetComponentsInChildren<DynamicVFX>();
			
			for( int i = 0 ; i < scripts.Length ; i ++)
			{
				scripts[i].StopEmitting();
			}
		}
	}
}
