using UnityEngine;

/// <summary>
/// Sample that rotates its object and draws texture t at the latest touch.
/// </summary>
public class Spin : MonoBehaviour {

	Vector2 pos; 
	public Texture t;

	// Use this for initialization
	void Start () {
	
		 pos = new Vector2(100, 100);
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.touchCount > 0)
		{
		
			pos = Input.GetTouch(0).position;
			pos.y = Screen.height - pos.y;

		
		}
		
		// 60 × deltaTime gives 60 degrees per second per axis, e.g. 2 degrees per frame at 30 fps.
		GetComponent<Transform>().Rotate(Time.deltaTime * 60f, Time.deltaTime * 60f, Time.deltaTime * 60f);	
	}
	
	// According to the documentation, the camera OnGUI function
	// is called for every OnGUI function...so adding the OnGUI 
	// function here.
	void OnGUI()
	{
		if (t != null)
		{
			//plot Texture on the last detected touch location
			GUI.DrawTexture(new Rect(pos.x, pos.y, 100, 100), t);
		}
	}
}
