/*
 * Keeps the global shader fog range and colour, and the probe colour and multiplier, in line with
 * this component. Start pushes the serialized values, also in the editor, and each property pushes
 * later changes immediately.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FogController : MonoBehaviour 
{
	/// <summary>
	/// Setting this field directly does not update the shader global; setting the FogStart property
	/// does.
	/// </summary>
	public float m_fFogStart;

	public float m_fFogEnd;
	public Color m_cFogColor;
	
	public Color lightprobeColorMult	= Color.white;
	public float lightprobeMult			= 0.4f;
	// Property Set
	public float FogStart
	{
		get{return m_fFogStart;}
		set{
			m_fFogStart = value;
	
			Shader.SetGlobalFloat("FogStart", m_fFogStart);
		}
	}
	
	public float FogEnd
	{
		get{return m_fFogEnd;}
		set{
			m_fFogEnd = value;
			
			Shader.SetGlobalFloat("FogEnd", m_fFogEnd);
		}
	}

	public Color FogColor
	{
		get{return m_cFogColor;}
		
		set
		{
			m_cFogColor = value;
			
			Shader.SetGlobalColor("FogColor", m_cFogColor);
		}
	}

	// Use this for initialization
	void Start () 
	{
		Shader.SetGlobalFloat ("FogStart", m_fFogStart);
		Shader.SetGlobalFloat ("FogEnd", m_fFogEnd);
		Shader.SetGlobalColor ("FogColor", m_cFogColor);
		
		Shader.SetGlobalColor ("_ProbeColor", lightprobeColorMult);
		Shader.SetGlobalFloat ("_ProbeMult", lightprobeMult);
	}
}
