using UnityEngine;

public class InitInGameMenu : MonoBehaviour
{	
	void Awake()
	{
		// Spawns the in-fight menu at the origin before other scripts' Start methods look it up by
		// name.
		string assetName = "menuprefabs/ingame_menu_960x640";
		GameObject hud = (GameObject)Instantiate(AssetBundles.LoadResource(assetName, null) as GameObject, 
		                          Vector3.zero, Quaternion.identity);
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
