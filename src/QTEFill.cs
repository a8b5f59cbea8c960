/*
 * Copies the QTE handler's progress slider every frame, either as uniform X/Y scale for tap QTEs
 * or as this object's progress bar value.
 */
using UnityEngine;

public class QTEFill : MonoBehaviour {
	
	public bool isTapQte;
	public SpecialMoveQTEHandler qteHandler;	
	UIProgressBar bar;
	
	void Start () {
		if(!isTapQte){
			bar = GetComponent<UIProgressBar>();
		}
	}

	void Update () {
		if(isTapQte){
			this.transform.localScale = new Vector3(qteHandler.m_objProgressSlider.Value,qteHandler.m_objProgressSlider.Value,1.0f);
		}else{
			bar.Value = qteHandler.m_objProgressSlider.Value;
		}
	}
}
