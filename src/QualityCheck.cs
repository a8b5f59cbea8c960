/*
 * Runs device quality detection on Awake, applies the resulting shader LOD cap globally, and
 * enables texture projection only at LOD 300 or above.
 */
using UnityEngine;

public class QualityCheck: MonoBehaviour 
{ 
	void Awake()
	{
		QualityLevel.Initialize();
	
		Shader.globalMaximumLOD = QualityLevel.m_iShaderLODLevel;
		
		if(Shader.globalMaximumLOD >= 300)
		{
			Shader.EnableKeyword ("TEXTURE_PROJECTION");
			Shader.DisableKeyword ("TEXTURE_PROJECTION_OFF");
		}
		else
		{
			Shader.DisableKeyword ("TEXTURE_PROJECTION");
			Shader.EnableKeyword ("TEXTURE_PROJECTION_OFF");
		}
		
		if(Debug.isDebugBuild)
		{
			Debug.Log("LOD: " + Shader.globalMaximumLOD);
		}	
	}
}
