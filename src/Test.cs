using UnityEngine;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Splits "custom_robot_1_3" at its last '_': x becomes "custom_robot_1" and z becomes "3".
		string temp = "custom_robot_1_3";
		
		int id = temp.LastIndexOf('_');
		
		string z = temp.Substring(id,temp.Length-id);
		
		string x =temp.Replace(z,string.Empty);
		z = z.Replace("_",string.Empty);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
