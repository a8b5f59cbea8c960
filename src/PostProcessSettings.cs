/*
 * A ScriptableObject asset holding one set of post-processing settings: bloom, lens flares, lens
 * dirt, colour grading, depth of field with bokeh, god rays, and the shader to use. The texture
 * fields are not serialized, so only their path strings are saved with the asset.
 */
using UnityEngine;

public class PostProcessSettings : ScriptableObject 
{
	public bool m_bBloom =false;
	public float m_fBloomThreshold=1;
	public float m_fBloomIntensity=1;
	public int m_iBloomIterations =1;
	public float m_fBloomBlurSize =0.5f;
	

	public bool m_bLensFlares =false;
	public Color m_cLensFlareColor =Color.white;
	public float m_fLensFlareSize=1;
	public int m_iLensFlareInterations=1;


	public bool m_bLensDirt =false;
	[System.NonSerialized]
	public Texture2D m_LensDirtTexture;
	public string		m_LensDirtPath			=string.Empty;
	public float m_fLensDirtMultiplier	=1;
	public float m_fLensDirtExtent	=1;
	

	/// <summary>
	/// Like m_LensDirtTexture, this is not serialized; m_LUTPath is what persists in the asset.
	/// </summary>
	[System.NonSerialized]
	public Texture2D m_LUT;// should be named texture
	public float m_fBrightness=1;
	public float m_fContrast=1;
	public float m_fSaturation=1;
	public float m_fColorGradingMult;
	public string 		m_LUTPath				=string.Empty;

	public bool m_bDOF =false;
	public bool m_bBokeh =false;

	public float m_fBokehSize =1.2f;
	public float m_fFocusDistance =0.5f;
	public float m_fApature=1;
	public bool m_bSmartBlur=true;

	public bool m_bGodRays=false;
	public float m_fGodRaysExposure =0.5f;
	public float m_fDensity =0.29f;
	public float m_fWeight =1.2f;
	/// <summary>
	/// The numeric values 0 to 2 are explicit, so casting to int gives a fixed level for each
	/// quality.
	/// </summary>
	public enum EQuality
	{
		Low=0,
		Medium =1,
		High =2
	}
	public EQuality	m_GodRaysQuality;
	
	// the shader that we use to manupulate
	// Create a new one if u want to write a custom drawing routine.
	public Shader m_PPShader;
	
}
