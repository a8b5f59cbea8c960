/*
 * Saves a custom robot snapshot from this object's camera. TakeSnap enables the camera and sets a
 * flag, and the next LateUpdate starts a coroutine that renders once into a temporary texture,
 * reads it back and writes CUSTOM_ROBOT_SNAP_<slot>.png. The image is 512 pixels square, or 256
 * when Globals.gIsLDBuild is set. The camera is disabled again after the end of that frame.
 */
using System.Collections;
using UnityEngine;

public class TakeSnapShot : MonoBehaviour
{
	private bool bIsScreenShot;
	
	int slot_no;
	void Awake()
	{
		GetComponent<Camera>().enabled = false;		
	}
	
	void LateUpdate ()
	{
		if(bIsScreenShot)
			StartCoroutine(TakeScreenShot ());
	}
	
	private IEnumerator TakeScreenShot ()
	{
		// Cleared first so each TakeSnap request yields one capture.
		bIsScreenShot = false;
		int snapshot_width = 512;
		int snapshot_height = 512;
		if(Globals.gIsLDBuild){
			snapshot_width = 256;
			snapshot_height = 256;
		}
		Texture2D screenShot = new Texture2D (snapshot_width, snapshot_height, TextureFormat.ARGB32, false);
		
		RenderTexture rt = RenderTexture.GetTemporary(snapshot_width, snapshot_height, 24);
		GetComponent<Camera>().targetTexture = rt;
		GetComponent<Camera>().hdr = false;
		GetComponent<Camera>().Render();
		
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0,0,snapshot_width, snapshot_height),0,0);
		GetComponent<Camera>().hdr = false;
		GetComponent<Camera>().targetTexture = null;
		RenderTexture.active = null;
		
		RenderTexture.ReleaseTemporary(rt);
		byte[] bytes = screenShot.EncodeToPNG ();
		
		SaveSnapShot(bytes);
		
		yield return new WaitForEndOfFrame ();
		
		Destroy (screenShot);
		
		GetComponent<Camera>().enabled = false;
		
	}
	
	bool Check (float val1, float val2)
	{
		if (Mathf.Pow (val2 - val1, 2.0f) < 0.0005f) {
			return true;
		} else {
			return false;
		}
	}
	
	void SaveSnapShot (byte[] bytes)
	{
		string path = Application.persistentDataPath;
		
		// Example: /root/app/files becomes /root/app before the snapshot folder is appended.
		path = path.Substring( 0 ,path.Length - 5);
		
		path = path.Substring( 0 , path.LastIndexOf("/"));
		
		path += "/Documents/CustomRobot/SnapShots/";
		
		if(!System.IO.Directory.Exists(path))
		{
			System.IO.Directory.CreateDirectory(path);
		}
		
		if(Debug.isDebugBuild)
			Debug.Log(path);
		
		string filename = "CUSTOM_ROBOT_SNAP_" + slot_no + ".png";
		string location = System.IO.Path.Combine(path, filename);
		
		// Create truncates any existing file before this write.
		System.IO.FileStream fs = new System.IO.FileStream(location, System.IO.FileMode.Create, System.IO.FileAccess.Write);
		fs.Write(bytes, 0, bytes.Length);
		
		if(Debug.isDebugBuild)
			Debug.Log(string.Format ("Took screenshot to: {0}", filename));
		
		fs.Close();
		
	}
	
	public void TakeSnap (int slot)
	{
		GetComponent<Camera>().enabled = true;
		slot_no = slot;
		bIsScreenShot = true;
	}
}
