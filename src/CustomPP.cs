/*
 * Applies bloom as a camera image effect. Each frame the source is shrunk to a sixteenth of its
 * size, blurred, optionally radially blurred, then composited over the source with lens dirt,
 * colour, saturation, gamma and chromatic aberration values. CheckResources builds the material
 * from the shader on first use. Start selects the global lens flare keyword from FlareMultiplier.
 * Distort starts a coroutine whose decaying random offsets in m_vAbbAmt reach the shader through
 * OnRenderImage.
 */
using UnityEngine;
using System.Collections;

public class CustomPP : MonoBehaviour {

	public Shader fastBloomShader;
	
	private Material fastBloomMaterial;
	
	
	[Range(0.0f, 1.5f)]
	public float threshhold = 0.25f;
	[Range(0f, 2.5f)]
	public float intensity = 0.75f;
	[Range(0.25f, 10f)]
	public float blurSize = 1.0f;
	[Range(1,4)]
	public int blurIterations = 1;
	
	public float fBlurWidth = 1.19f;
	public float fBlurStart = 1.00f;
	
	public Texture LensColor;
	public Texture DirtLensFlareTexture;
	public float DirtTextureAlpha =1;
	
	
	public Vector3 SceneColorize=Vector3.one;
		
	public bool bUseRadialBlur=true;
	
	
	public float fOutGamma=1;
	
	public float FlareMultiplier =2;
	
	public float SceneSaturation=1;
	
	
	private Vector4 tempVector;
	
	
	// V3 : Chromatic Abberation
	bool m_bIsSupported;
	bool m_bMatCreated;
	
	/// <summary>
	/// Only x and y are written, by ProcessDistortation; z and w stay zero.
	/// </summary>
	Vector4 m_vAbbAmt = Vector4.zero;

	
	float m_fDistortTime = 0;
	float m_fDistortAmt = 0;
	float m_fSubAmt = 0;
	bool m_bDistortInProgress = false;

	int m_iReserved;
		
	void CheckShaderAndCreateMaterial (ref Shader a_iBloomShader, ref Material a_iBloomMat)
	{
	
		if( a_iBloomShader!=null)
		{
			// Rebuilds when there is no material or the shader was swapped. m_bMatCreated is only
			// ever set true, so CheckResources stops calling this after the first success.
			if( a_iBloomMat==null || a_iBloomMat.shader!=a_iBloomShader)
			{
				a_iBloomMat =new Material(a_iBloomShader);
				
				if( a_iBloomMat!=null)
				{
					a_iBloomMat.hideFlags=HideFlags.DontSave;
					m_bMatCreated = true;
				}
				
			}
		}
	}
	
	/// <summary>
	/// Master check resources, will be called to initialize the effect resources to create materials etc
	/// </summary>
	/// <returns></returns>
	bool CheckResources ()
	{
		if( !m_bMatCreated)
		{
			CheckShaderAndCreateMaterial(ref fastBloomShader, ref fastBloomMaterial);
		}
	
		return m_bMatCreated;
	}
	
	// Use this for initialization
	void Start () 
	{
		tempVector = new Vector4(0,0,0,0);
		
		// These are global keywords, so they affect every shader that uses them, not only this
		// material. A zero or negative multiplier selects the no-flare variant.
		if(FlareMultiplier <=0 )
		{
			Shader.EnableKeyword ("WITHOUT_LENS_FLARE");
			Shader.DisableKeyword ("WITH_LENS_FLARE");
		}
		else
		{
			Shader.EnableKeyword ("WITH_LENS_FLARE");
			Shader.DisableKeyword ("WITHOUT_LENS_FLARE");
		}
		
	}
	
	void Distort(float a_fAmount, float a_fDuration)
	{
		// Example: Distort(50, 2) leaves m_fDistortTime at 2, m_fDistortAmt at 0.5 and m_fSubAmt
		// at 0.25, so the amplitude falls linearly to about zero as the time runs out.
		m_fDistortTime =		m_fDistortAmt =	a_fDuration;
		m_fDistortAmt =			a_fAmount  /100.0f;
		m_fSubAmt =				m_fDistortAmt/m_fDistortTime;
		
		Shader.EnableKeyword("USE_CHROMATIC_ABERRATION");

		StartCoroutine("ProcessDistortation");

		Shader.EnableKeyword ("WITH_LENS_FLARE");
	}
	
	IEnumerator ProcessDistortation()
	{
		// Each frame picks new x and y offsets within plus or minus m_fDistortAmt, which gives the
		// jitter. The keyword is turned off once the duration has elapsed.
		while(m_fDistortTime >0 )
		{
			m_fDistortTime -= Time.deltaTime;
			
			m_vAbbAmt.x = Random.Range(-m_fDistortAmt,m_fDistortAmt) ;
			m_vAbbAmt.y = Random.Range(-m_fDistortAmt,m_fDistortAmt) ;
			
			m_fDistortAmt -= m_fSubAmt*Time.deltaTime;
			
			yield return 0;
		}
		
		Shader.DisableKeyword("USE_CHROMATIC_ABERRATION");
	}

	// Called by the camera to apply the image effect
	void OnRenderImage (RenderTexture a_Src, RenderTexture a_Dest)
	{
		// Below quality level 2, or without a material, the component disables itself and stays
		// off until something re-enables it.
		if(!CheckResources() || Globals.m_iQualityLevel<2)
		{
			enabled = false;
			return;
		}

		int divider =16;
		float iWidthOverHeight = 1.0f;
			
		tempVector.x =blurSize * iWidthOverHeight;
		tempVector.y =0;
		tempVector.z =threshhold;
		tempVector.w =intensity;
		
		fastBloomMaterial.SetVector("_Parameter",tempVector);
		
		a_Src.filterMode = FilterMode.Bilinear;
		
		// This is integer division: a 1920x1080 source gives a 120x67 bloom buffer.
		int rtW= a_Src.width/divider;
		int rtH= a_Src.height/divider;

		RenderTexture rtt = RenderTexture.GetTemporary (rtW, rtH, 0, a_Src.format);

		rtt.filterMode = FilterMode.Bilinear;
		
		// Pass 1 fills the small buffer. Each later step blits rtt into a fresh temporary and
		// releases the old one, so only one temporary is held between steps.
		Graphics.Blit(a_Src, rtt, fastBloomMaterial, 1);	
		
		
		int pass = 0;
		
		for (int it = 0; it < blurIterations; it ++)
		{
			// pass stays 0, so every iteration runs passes 2 and 3. The spread grows by one per
			// iteration: blurSize 1 with two iterations gives 1, then 2.
			tempVector.x =blurSize * iWidthOverHeight + (float)it *1.0f;
			tempVector.y =0;
			tempVector.z =threshhold;
			tempVector.w =intensity;
			
			fastBloomMaterial.SetVector("_Parameter",tempVector);
			
			RenderTexture rtt2 = RenderTexture.GetTemporary (rtW, rtH, 0, a_Src.format);
			rtt2.filterMode = FilterMode.Bilinear;
			
			Graphics.Blit(rtt, rtt2, fastBloomMaterial, 2 + pass);
			RenderTexture.ReleaseTemporary(rtt);
			rtt = rtt2;
			
			rtt2 = RenderTexture.GetTemporary (rtW, rtH, 0, a_Src.format);
			rtt2.filterMode = FilterMode.Bilinear;
			Graphics.Blit(rtt, rtt2, fastBloomMaterial, 3 + pass);
			RenderTexture.ReleaseTemporary(rtt);
			rtt = rtt2;
		}
		
		if(bUseRadialBlur)
		{
			fastBloomMaterial.SetFloat("BlurStart", fBlurStart);
			fastBloomMaterial.SetFloat("BlurWidth", fBlurWidth);
			
			RenderTexture rt = RenderTexture.GetTemporary (rtW, rtH, 0, a_Src.format);
			rt.filterMode = FilterMode.Bilinear;
			
			Graphics.Blit(rtt, rt, fastBloomMaterial, 6);
			RenderTexture.ReleaseTemporary(rtt);
			rtt = rt;
		}
		
		fastBloomMaterial.SetTexture ("_Bloom", rtt);
		fastBloomMaterial.SetTexture("_DirtLensFlare",DirtLensFlareTexture);
		fastBloomMaterial.SetFloat("_DirtLensTextureAlpha",DirtTextureAlpha);
		fastBloomMaterial.SetFloat("_FlareMultiplier",FlareMultiplier);
		
		fastBloomMaterial.SetVector("_ChromaticAberration",m_vAbbAmt);
		fastBloomMaterial.SetFloat("_SceneSaturation",SceneSaturation);
		fastBloomMaterial.SetVector("_SceneColorize",SceneColorize);
		fastBloomMaterial.SetFloat("_OutGamma",fOutGamma);
		// Pass 0 combines the source with the blurred buffer bound as _Bloom. rtt is released only
		// after this blit has read it.
		Graphics.Blit(a_Src, a_Dest, fastBloomMaterial, 0);
		
		RenderTexture.ReleaseTemporary(rtt);
	
	}
}
