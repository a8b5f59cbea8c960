/*
 * Switches the screen between its native resolution and a scaled-down one. The native size is
 * captured on the first Init call of either overload and kept afterwards, and every Init
 * recomputes the low size from it. SetLowResolution and SetHighResolution call the parameterless
 * Init before applying a fullscreen resolution.
 */
using UnityEngine;

public class ResolutionManager 
{
	static float xScaleFactor = 0.8f;
	static float yScaleFactor = 0.8f;
	
	static float xScaleFactorIpad3 = 0.7f;
	static float yScaleFactorIpad3 = 0.7f;
	
	static float xScaleFactorIphone4 = 0.6f;
	static float yScaleFactorIphone4 = 0.6f;
	
	static float xScaleFactorAndroid = 0.7f;
	static float yScaleFactorAndroid = 0.7f;
	
	static int LowResolutionWidth;
	static int LowResolutionHeight;
	
	static int HighResolutionWidth;
	static int HighResolutionHeight;
	
	static bool bInit = false;
	
	public static void Init()
	{
		if(!bInit)
		{
			HighResolutionWidth = Screen.width;
	   	 	HighResolutionHeight = Screen.height;
	
			bInit = true;
		}
		
		// Uses the Android pair: 1920x1080 at 0.7 gives 1344x756 after truncation.
		LowResolutionWidth = (int) (HighResolutionWidth * xScaleFactorAndroid);
		LowResolutionHeight = (int) (HighResolutionHeight * yScaleFactorAndroid);	
	}
	
	public static void Init(float xScale, float yScale)
	{
		if(!bInit)
		{
			HighResolutionWidth = Screen.width;
	   	 	HighResolutionHeight = Screen.height;
	
			bInit = true;
		}
		
		// Factors must lie strictly between 0 and 1; a rejected pair keeps the previous factors,
		// and y is checked only once x passes.
		if(xScale <= 0 || xScale >= 1)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("#### Resolution X scale factor must be between 0 and 1");
			}
		}
		else if(yScale <= 0 || yScale >= 1)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("#### Resolution Y scale factor must be between 0 and 1");
			}
		}
		else
		{		
			xScaleFactor = xScale;
			yScaleFactor = yScale;
		}
		
		LowResolutionWidth = (int) (HighResolutionWidth * xScaleFactor);
		LowResolutionHeight = (int) (HighResolutionHeight * yScaleFactor);	
	}
	
	public static void SetScaleFactor(float xScale, float yScale)
	{
		if(xScale <= 0 || xScale >= 1)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("#### Resolution X scale factor must be between 0 and 1");
			}
		}
		else if(yScale <= 0 || yScale >= 1)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("#### Resolution Y scale factor must be between 0 and 1");
			}
		}
		else
		{
			xScaleFactor = xScale;
			yScaleFactor = yScale;
			
			xScaleFactorAndroid = xScale;
			yScaleFactorAndroid = yScale;
			// Recomputes the low size from the Android pair just updated.
			Init();
		}
	}
	
	public static void SetLowResolution()
	{		
		// Init() uses the Android pair, so factors passed only to Init(x, y) are replaced here.
		Init();
	
		Screen.SetResolution(LowResolutionWidth, LowResolutionHeight, true);
	}
	
	public static void SetHighResolution()
	{
		Init();
	
		Screen.SetResolution(HighResolutionWidth, HighResolutionHeight, true);
	}
	
	public static void UpdateUI()
	{
	}
	
	public static void UpdateUI(GameObject go)
	{
	}
}
