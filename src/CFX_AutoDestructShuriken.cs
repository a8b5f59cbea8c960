using UnityEngine;
using System.Collections;

//AUTODESTRUCT SCRIPT (SHURIKEN PS)

[RequireComponent(typeof(ParticleSystem))]

public class CFX_AutoDestructShuriken : MonoBehaviour {

	public bool OnlyDeactivate;

	void Start() {
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive () {
		while(true) {
			yield return new WaitForSeconds(0.5f);

			if(!GetComponent<ParticleSystem>().IsAlive(true)) {
				if(OnlyDeactivate) {
					#if UNITY_3_5
					gameObject.SetActiveRecursively(false);
					#else
					gameObject.SetActive(false);
					#endif
				}
				else
					GameObject.Destroy(gameObject);
				break;
			}
		}
	}
}
