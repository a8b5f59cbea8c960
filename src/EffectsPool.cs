/*
 * Keeps a pool of effect objects for each resource name. SetupPool preloads two inactive instances
 * of each name not already pooled. SpawnObject reuses the first inactive instance, or adds a new
 * one when all are active, then places and activates it. DestroyThisTimed on each instance is set
 * to deactivate rather than destroy, which returns the object to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectsPool : MonoBehaviour {
	
	private List<GameObject> poolObjects;
	private Dictionary<string, List<GameObject>> poolMap = new Dictionary<string, List<GameObject>>();
	
	public void SetupPool(List<string> effectname)
	{
		foreach(string str in effectname)
		{
			if(!poolMap.ContainsKey(str))
			{
				List<GameObject>tempList = new List<GameObject>();
				// Only names not yet in the map get instances; names repeated in the list are
				// skipped.
				for( int i = 0 ; i < 2; i ++ )
				{
					GameObject go = Instantiate(AssetBundles.LoadResource(str)) as GameObject;
					// The prefab must carry DestroyThisTimed; otherwise the next line throws on
					// null.
					DestroyThisTimed destroyTimer = go.GetComponent<DestroyThisTimed>();
					destroyTimer.doDeactivate = true;
					go.SetActive(false);
					go.transform.parent = transform;
					tempList.Add(go);
				}
				
				poolMap[str] = tempList;
			}
		}
	}

	void OnDestroy()
	{
		List<string> tempKeys = new List<string>(poolMap.Keys);

		foreach (string key in tempKeys)
		{
			poolMap[key] = null;
		}

		poolMap = null;
	}
	
	public GameObject SpawnObject(string effectname, Vector3 position, Quaternion rotation)
	{
		GameObject requiredGO = null;
		
		// The name must have been passed to SetupPool first; an unknown name throws
		// KeyNotFoundException.
		for(int i = 0 ; i < poolMap[effectname].Count ; i ++)
		{
			if(!poolMap[effectname][i].activeSelf)
			{
				requiredGO = poolMap[effectname][i];
				break;
			}
		}
		// Every instance is busy, so the pool grows by one, and that instance is reused after it
		// deactivates.
		if(requiredGO == null)
		{			
			GameObject go = Instantiate(AssetBundles.LoadResource(effectname)) as GameObject;
			DestroyThisTimed destroyTimer = go.GetComponent<DestroyThisTimed>();
			destroyTimer.doDeactivate = true;
			go.SetActive(false);
			go.transform.parent = transform;
			poolMap[effectname].Add(go);
			requiredGO = go;
		}
		
		requiredGO.transform.position = position;
		requiredGO.transform.rotation = rotation;
		requiredGO.SetActive(true);
		return requiredGO;
	}	
}
