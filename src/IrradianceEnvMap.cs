/*
 * Each frame, turns 27 spherical harmonic lighting coefficients into packed shader vectors on this
 * object's material. The coefficients are stored three per term, in red, green, blue order.
 * SHBasis holds the scaling constants, filled once in Start; Update scales and regroups the
 * coefficients and uploads six of the vectors. Update does nothing while the scene has no light
 * probes.
 */
using UnityEngine;

public struct SHBasis{

	public float s_fSqrtPI;
	
	public float fC0;
	public float fC1;
	public float fC2;
	public float fC3;
	public float fC4;
	
	/// <summary>
	/// Until this runs, every field is 0. Approximate values afterwards are fC0 0.2821, fC1 0.3257,
	/// fC2 0.2731, fC3 0.0788 and fC4 0.1366.
	/// </summary>
	public void Initialize() {
		s_fSqrtPI	= Mathf.Sqrt(Mathf.PI);
		
		fC0			= 1.0f/(2.0f*s_fSqrtPI);
		fC1 		= Mathf.Sqrt(3.0f) / (3.0f*s_fSqrtPI);
		fC2 		= Mathf.Sqrt(15.0f)/(8.0f*s_fSqrtPI);
		fC3 		= Mathf.Sqrt(5.0f) /(16.0f*s_fSqrtPI);
		fC4 		= 0.5f*fC2;
}
};

public class IrradianceEnvMap : MonoBehaviour {
	
	#region Private Variables
	
	private SHBasis m_basis;
	private Vector4[] m_shCoefficient = new Vector4[7];
	/// <summary>
	/// Indices 0 to 2 are the constant term, 3 to 11 the three linear terms, and 12 to 26 the five
	/// quadratic terms, each as r, g, b.
	/// </summary>
	float[] coeff = new float[27];
	Vector3 m_position = new Vector3(0f, 0f, 0f);
	
	#endregion
	
	#region Unity Methods
	// Use this for initialization
	void Start () {
		
		GetComponent<Renderer>().useLightProbes	= true;
		m_basis.Initialize();
	}
	
	public void SetTexture(Texture a_texture)
	{
		GetComponent<Renderer>().material.SetTexture("_MainTex",a_texture);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(LightmapSettings.lightProbes == null)
		{
			return;
		}
		
		// ambient cube
		m_shCoefficient[0].x = -m_basis.fC1*(coeff[9]);
		m_shCoefficient[0].y = -m_basis.fC1*(coeff[3]);
		m_shCoefficient[0].z = m_basis.fC1*(coeff[6]);
		// The w component adds the constant term and removes the fC3-scaled part of coeff[18 to
		// 20], which the z components of rows 3 to 5 add back tripled.
		m_shCoefficient[0].w = m_basis.fC0*(coeff[0]) - m_basis.fC3*(coeff[18]);
		
		m_shCoefficient[1].x = -m_basis.fC1*(coeff[10]);
		m_shCoefficient[1].y = -m_basis.fC1*(coeff[4]);
		m_shCoefficient[1].z = m_basis.fC1*(coeff[7]);
		m_shCoefficient[1].w = m_basis.fC0*(coeff[1]) - m_basis.fC3*(coeff[19]);
		
		m_shCoefficient[2].x = -m_basis.fC1*(coeff[11]);
		m_shCoefficient[2].y = -m_basis.fC1*(coeff[5]);
		m_shCoefficient[2].z = m_basis.fC1*(coeff[8]);
		m_shCoefficient[2].w = m_basis.fC0*(coeff[2]) - m_basis.fC3*(coeff[20]);
		
		m_shCoefficient[3].x = m_basis.fC2*(coeff[12]);
		m_shCoefficient[3].y = -m_basis.fC2*(coeff[15]);
		m_shCoefficient[3].z = 3.0f*m_basis.fC3*(coeff[18]);
		m_shCoefficient[3].w = -m_basis.fC2*(coeff[21]);
		
		m_shCoefficient[4].x = m_basis.fC2*(coeff[13]);
		m_shCoefficient[4].y = -m_basis.fC2*(coeff[16]);
		m_shCoefficient[4].z = 3.0f*m_basis.fC3*(coeff[19]);
		m_shCoefficient[4].w = -m_basis.fC2*(coeff[22]);
		
		m_shCoefficient[5].x = m_basis.fC2*(coeff[14]);
		m_shCoefficient[5].y = -m_basis.fC2*(coeff[17]);
		m_shCoefficient[5].z = 3.0f*m_basis.fC3*(coeff[20]);
		m_shCoefficient[5].w = -m_basis.fC2*(coeff[23]);
		
		m_shCoefficient[6].x = m_basis.fC4*(coeff[24]);
		m_shCoefficient[6].y = m_basis.fC4*(coeff[25]);
		m_shCoefficient[6].z = m_basis.fC4*(coeff[26]);
		m_shCoefficient[6].w = 1.0f;
		
		// Reading Renderer.material gives this renderer its own material instance, so these
		// vectors affect only this object.
		GetComponent<Renderer>().material.SetVector("cAr",m_shCoefficient[0]);
		GetComponent<Renderer>().material.SetVector("cAg",m_shCoefficient[1]);
		GetComponent<Renderer>().material.SetVector("cAb",m_shCoefficient[2]);
		GetComponent<Renderer>().material.SetVector("cBr",m_shCoefficient[3]);
		GetComponent<Renderer>().material.SetVector("cBg",m_shCoefficient[4]);
		GetComponent<Renderer>().material.SetVector("cBb",m_shCoefficient[5]);
	}
	
	#endregion
	
	#region Destructor
	void OnDestroy()
	{
	}
	
	#endregion
	
}
