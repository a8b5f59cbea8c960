/*
 * Renders a chain of full-screen effects for the attached camera: motion blur from a
 * quarter-resolution velocity render, bloom, lens dirt, lens flares, depth of field, god rays,
 * eye-adaptive luminance, color grading and a blurred pause screen. All of these are drawn through
 * passes of one material built from the settings asset's shader. Start or RefreshAssets loads the
 * PostProcessSettings asset with its lens-dirt and LUT textures, and OnRenderImage creates the
 * material on first use, when SetShaderParams maps the settings to ON/OFF keyword pairs. Each
 * frame OnPreRender fills the velocity buffer, and OnRenderImage builds downsampled temporaries,
 * binds each effect's result to the material, ends with a composite blit and calls Remember to
 * keep the view-projection for the next frame. Luminance textures persist between frames, while
 * the other intermediate targets are temporaries returned in the same call.
 */
using UnityEngine;

[AddComponentMenu("PostProcessing")]
[RequireComponent(typeof(Camera))]
public class PostProcessingScriptable : MonoBehaviour
{
	//Motion blur private vars
	private bool m_bMotionBlur = false;
	/// <summary>
	/// Hidden camera that re-renders the scene with the velocity shader into m_velocityBuffer;
	/// created in OnEnable and destroyed in OnDisable.
	/// </summary>
	private GameObject m_velocityCamera;
	/// <summary>
	/// Quarter-screen half-float target, taken again every OnPreRender while motion blur is on,
	/// then blurred and sampled by the motion-blur pass.
	/// </summary>
	private RenderTexture m_velocityBuffer;
	private Shader m_velocityShader;
	/// <summary>
	/// Last frame's view-projection, published by LateUpdate as _KineblurVPMatrix one frame late.
	/// </summary>
	private Matrix4x4 m_previousVPMatrix;


	/// <summary>
	/// Pass indices into m_PPMat's shader, handed to Graphics.Blit; each must match the pass order
	/// of the shader in the settings asset. The bokeh and god-ray code also uses raw indices 5 to 8
	/// and m_iPass_GodRays + 1.
	/// </summary>
	const int m_iPass_Composite = 0;
	const int m_iPass_Downsample = 1;
	const int m_iPass_BrightPass = 2;
	const int m_iPass_Blur = 3;
	const int m_iPassBloomCombine = 5;
	const int m_iPass_UpBlur = 6;
	const int m_iPass_LeftDownBlur = 7;
	const int m_iPass_FinalBokeh = 8;

	const int m_iPass_DownsampleBrightPass = 9;

	const int m_iPass_GodRays = 10;
	const int m_iPass_GodRaysMask = 12;

	const int m_iPass_Luminance = 13;
	const int m_iPass_AdaptiveLum = 14;
	const int m_iPass_MotionBlur = 16;

	/// <summary>
	/// Not serialized: filled at runtime by RefreshAssets from m_PPSettingsPath, or assigned by
	/// other code before the first frame.
	/// </summary>
	[System.NonSerialized]
	public PostProcessSettings m_PPSettings;
	/// <summary>
	/// Resources path of the settings asset; when empty, RefreshAssets keeps whatever m_PPSettings
	/// already holds.
	/// </summary>
	public string m_PPSettingsPath = string.Empty;
	public Texture2D m_LensDirtTexture;
	public Texture2D m_LUT;
	public Transform m_tSun;

	Vector4 tempVector = Vector4.zero;

	/// <summary>
	/// True when the device can render ARGBHalf; combined with the camera's HDR flag to pick the
	/// format of the intermediate targets.
	/// </summary>
	bool m_bIsHDRTexturesSupported = false;
	/// <summary>
	/// Set once the material exists; from then on CheckResources stops trying to build it.
	/// </summary>
	bool m_bMatCreated = false;
	Material m_PPMat;

	Camera camComponent;

	bool bHQ;

	#region LUMINANCE_DATA
	/// <summary>
	/// 1x1 targets: this frame's average luminance, the previous adapted value, and the newly
	/// adapted value, which is copied into the previous one at the end of each frame.
	/// </summary>
	RenderTexture m_CurrLuminanceRT;
	RenderTexture m_PrevLuminanceRT;
	RenderTexture m_AdaptLuminanceRT;

	/// <summary>
	/// Square downsampling chain from the 1/16-screen image down to a few texels, sized by
	/// AllocateLuminanceTextures.
	/// </summary>
	RenderTexture[] m_tempLumRt;
	#endregion

	/// <summary>
	/// Keeps OnRenderImage from allocating the luminance textures a second time.
	/// </summary>
	bool m_bRTCreated = false;

	#region BLOOM_DATA
	//BLOOM SETTINGS
	string m_sCurrentLensDirtPath = string.Empty;

	//EYE-ADAPTIVE DATA
	int m_iLumChainLength = 1;
	/// <summary>
	/// Turns on the luminance chain and adaptive exposure; while false, no luminance texture is
	/// allocated or bound. m_iLumChainLength above starts at 1 and is grown by
	/// AllocateLuminanceTextures.
	/// </summary>
	bool m_bAutoEyeExposure = false;

	float dummy;

	#endregion

	#region PUBLIC_METHODS

	void Start()
	{
		camComponent = GetComponent<Camera>();
		m_bIsHDRTexturesSupported = SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf);

		// Quality levels below 2 get a 30 fps cap and the component disables itself before loading
		// any asset; higher levels get 40 fps and the full setup.
		if (Globals.m_iQualityLevel < 2)
		{
			Application.targetFrameRate = 30;
		}
		else
		{
			Application.targetFrameRate = 40;
		}

		if (Globals.m_iQualityLevel < 2)
		{
			this.enabled = false;
			return;
		}

		// Global keywords, so every shader compiled with both variants takes the OFF path for
		// per-object tone mapping once this component has started.
		Shader.DisableKeyword("PER_OBJECT_TONE_MAPPING_ON");
		Shader.EnableKeyword("PER_OBJECT_TONE_MAPPING_OFF");

		// Half-float targets when the camera renders HDR and the device supports them; otherwise
		// the platform's default HDR format.
		bool useHDR = camComponent.hdr && m_bIsHDRTexturesSupported;
		RenderTextureFormat rtFormat = useHDR ? RenderTextureFormat.ARGBHalf : RenderTextureFormat.DefaultHDR;

		if (m_bAutoEyeExposure)
		{
			AllocateLuminanceTextures(rtFormat);
		}

		// Loads settings and textures, and may disable the component if the settings path does not
		// resolve.
		RefreshAssets();
	}

	void OnEnable() 
	{
		// The velocity camera stays disabled so it draws only when OnPreRender calls
		// RenderWithShader. Enabling again after OnDisable builds a new one.
		if (m_velocityCamera == null) 
		{		
			m_velocityCamera = new GameObject("Velocity Camera",  new System.Type[] {typeof(Camera)} );
			m_velocityCamera.GetComponent<Camera>().enabled = false;
		}
		m_velocityShader = Shader.Find("Hidden/Velocity");
		Shader.SetGlobalMatrix("_KineblurBackMatrix", Matrix4x4.identity);

	}

	/// <summary>
	/// Destroys the velocity camera; m_velocityBuffer is left for OnPreRender or OnDestroy to
	/// release.
	/// </summary>
	void OnDisable()
	{
		if (m_velocityCamera != null) 
		{
			DestroyImmediate( m_velocityCamera );
		}
		
	}

	void OnPreRender()
	{
		if(m_bMotionBlur)
		{
			var camA = GetComponent<Camera>();
			var camB = m_velocityCamera.GetComponent<Camera>();
			
			// Velocity is rendered at quarter resolution, e.g. 480x270 for 1920x1080; the previous
			// buffer goes back to the pool first, so only one is held.
			int h = Screen.height / 4;
			int w = Screen.width / 4;
			
			if (m_velocityBuffer != null) 
			{
				RenderTexture.ReleaseTemporary( m_velocityBuffer );
			}	
			m_velocityBuffer = RenderTexture.GetTemporary(w, h, m_iPass_MotionBlur, RenderTextureFormat.ARGBHalf );
			m_velocityBuffer.filterMode = FilterMode.Point;
			
			// Copies the main camera's transform and projection, then overrides what the velocity
			// pass needs: no depth texture, black clear, only the Default layer, output into the
			// buffer.
			camB.CopyFrom(camA);
			camB.depthTextureMode = DepthTextureMode.None;
			camB.clearFlags = CameraClearFlags.SolidColor;
			camB.cullingMask = 1 << LayerMask.NameToLayer("Default");
			camB.backgroundColor = Color.black;
			camB.targetTexture = m_velocityBuffer;
			camB.RenderWithShader(m_velocityShader, null);
		}	
	}


	void LateUpdate()
	{
		// Publishes last frame's matrix before computing this frame's, so shaders see the previous
		// view-projection while rendering.
		Shader.SetGlobalMatrix("_KineblurVPMatrix", m_previousVPMatrix );
		m_previousVPMatrix = CalculateVPMatrix();
	}
	
	
	/// <summary>
	/// Combines the GPU-adjusted projection (set up for rendering into a texture) with the
	/// world-to-camera matrix; CalculateViewProjection repeats the same math for OnRenderImage.
	/// </summary>
	Matrix4x4 CalculateVPMatrix()
	{
		var cam = camComponent;
		Matrix4x4 view = cam.worldToCameraMatrix;
		Matrix4x4 proj = GL.GetGPUProjectionMatrix(cam.projectionMatrix, true);
		return proj * view;
	}


	/// <summary>
	/// Adds one level per factor of 4 until 16·4^k reaches the smaller of width/16 and height/16,
	/// then allocates square levels from one step below that size, each a quarter of the last, plus
	/// three 1x1 targets. For 1920x1080: iMapSize = min(120, 67) = 67; 16 → 64 → 256 gives length 3
	/// and sizes 64, 16, 4. If iMapSize is 16 or less, the chain is a single 4x4 texture.
	/// </summary>
	void AllocateLuminanceTextures(RenderTextureFormat a_rtFormat)
	{
		int iMapSize = Mathf.Min(Screen.width / 16, Screen.height / 16);
		
		int iTexSize = 16;
		while(iTexSize < iMapSize)
		{
			++m_iLumChainLength;
			iTexSize *= 4;
		}
		
		m_tempLumRt = new RenderTexture[m_iLumChainLength];
		
		iTexSize /= 4;
		for(int i = 0; i < m_iLumChainLength; ++i)
		{
			m_tempLumRt[i] = new RenderTexture(iTexSize, iTexSize, 0, a_rtFormat);
			iTexSize /= 4;
		}
		
		m_CurrLuminanceRT = new RenderTexture(1, 1, 0, a_rtFormat);
		m_PrevLuminanceRT = new RenderTexture(1, 1, 0, a_rtFormat);
		m_AdaptLuminanceRT = new RenderTexture(1, 1, 0, a_rtFormat);
		
		m_bRTCreated = true;
	}

	/// <summary>
	/// Releases the persistent luminance targets and the velocity buffer; the chain is walked only
	/// when eye exposure is on, matching when it is allocated.
	/// </summary>
	public void OnDestroy()
	{
		if(m_CurrLuminanceRT != null)
		{
			m_CurrLuminanceRT.Release();
			m_CurrLuminanceRT = null;
		}
		
		if(m_PrevLuminanceRT != null)
		{
			m_PrevLuminanceRT.Release();
			m_PrevLuminanceRT = null;
		}
		
		if(m_AdaptLuminanceRT != null)
		{
			m_AdaptLuminanceRT.Release();
			m_AdaptLuminanceRT = null;
		}
		
		if(m_tempLumRt != null && m_bAutoEyeExposure)
		{
			for(int i = 0; i < m_iLumChainLength; ++i)
			{
				if(m_tempLumRt[i] != null)
				{
					m_tempLumRt[i].Release();
					m_tempLumRt[i] = null;
				}
			}
			m_tempLumRt = null;
		}	

		if( m_velocityBuffer != null )
		{
			RenderTexture.ReleaseTemporary( m_velocityBuffer );
			m_velocityBuffer = null;
		}
	}


	/// <summary>
	/// Re-reads the sun and textures from the current m_PPSettings without reloading the asset, so
	/// m_PPSettings must already be set.
	/// </summary>
	public void Refresh()
	{
		// The god-ray direction comes from a scene object with this exact name; if none exists,
		// m_tSun keeps its previous value.
		GameObject goSun = GameObject.Find("GodRaysDirection");
		if(goSun != null)
		{
			m_tSun = goSun.transform;
		}

		// An empty lens-dirt path clears the texture. Otherwise it is loaded from Resources only
		// while lens dirt is enabled, and reloaded when the settings asset's own texture field is
		// null or the path differs from the last loaded one.
		if(string.IsNullOrEmpty(m_PPSettings.m_LensDirtPath))
		{
			m_LensDirtTexture = null;
			m_sCurrentLensDirtPath = string.Empty;
		}
		else if(m_PPSettings.m_bLensDirt)
		{
			if(m_PPSettings.m_LensDirtTexture == null || m_PPSettings.m_LensDirtPath != m_sCurrentLensDirtPath)
			{
				m_LensDirtTexture = Resources.Load(m_PPSettings.m_LensDirtPath) as Texture2D;
				m_sCurrentLensDirtPath = m_PPSettings.m_LensDirtPath;
			}
		}

		// Same rule for the LUT, gated on a positive color-grading multiplier instead; a non-null
		// m_LUT is what turns on COLOR_GRADING_ON in SetShaderParams.
		if(string.IsNullOrEmpty(m_PPSettings.m_LUTPath))
		{
			m_LUT = null;
			m_sLUTPath = string.Empty;
		}
		else if(m_PPSettings.m_fColorGradingMult > 0.0f)
		{
			if(m_PPSettings.m_LUT == null || m_PPSettings.m_LUTPath != m_sLUTPath)
			{
				m_LUT = Resources.Load(m_PPSettings.m_LUTPath) as Texture2D;
				m_sLUTPath = m_PPSettings.m_LUTPath;
			}
		}
	}

	public void RefreshAssets()
	{
		// A set path replaces m_PPSettings with the loaded asset; a path that loads nothing
		// disables the component, which also stops OnRenderImage from running.
		if(m_PPSettingsPath != string.Empty)
		{
			m_PPSettings = Resources.Load(m_PPSettingsPath) as PostProcessSettings;
			if(m_PPSettings == null)
			{
				this.enabled = false;
				return;
			}
		}

		// The rest mirrors Refresh, but is skipped when no settings exist.
		if(m_PPSettings != null)
		{
			GameObject goSun = GameObject.Find("GodRaysDirection");
			if(goSun != null)
			{
				m_tSun = goSun.transform;
			}

			if(string.IsNullOrEmpty(m_PPSettings.m_LensDirtPath))
			{
				m_LensDirtTexture = null;
				m_sCurrentLensDirtPath = string.Empty;
			}
			else if(m_PPSettings.m_bLensDirt)
			{
				if(m_PPSettings.m_LensDirtTexture == null || m_PPSettings.m_LensDirtPath != m_sCurrentLensDirtPath)
				{
					m_LensDirtTexture = Resources.Load(m_PPSettings.m_LensDirtPath) as Texture2D;
					m_sCurrentLensDirtPath = m_PPSettings.m_LensDirtPath;
				}
			}

			if(string.IsNullOrEmpty(m_PPSettings.m_LUTPath))
			{
				m_LUT = null;
				m_sLUTPath = string.Empty;
			}
			else if(m_PPSettings.m_fColorGradingMult > 0.0f)
			{
				if(m_PPSettings.m_LUT == null || m_PPSettings.m_LUTPath != m_sLUTPath)
				{
					m_LUT = Resources.Load(m_PPSettings.m_LUTPath) as Texture2D;
					m_sLUTPath = m_PPSettings.m_LUTPath;
				}
			}
		}
	}
	#endregion

	#region PRIVATE_METHODS
	/// <summary>
	/// Builds a material only when the shader exists and the material is missing or uses another
	/// shader; DontSave keeps it out of saved scenes. Creation also pushes the keyword state once,
	/// so later settings changes need SetShaderParams to be called again.
	/// </summary>
	void CheckShaderAndCreateMaterial (ref Shader a_iPPShader, ref Material a_iPPMat)
	{
		if(a_iPPShader != null)
		{
			if (!a_iPPMat || a_iPPMat.shader != a_iPPShader)
			{	
				a_iPPMat = new Material(a_iPPShader);
				if(a_iPPMat != null)
				{
					a_iPPMat.hideFlags = HideFlags.DontSave;
					m_bMatCreated = true;
					SetShaderParams();
				}
			}
		}
	}
	
	void Update() 
	{
	}
	
	/// <summary>
	/// Tries to build the material until it succeeds; a false result makes OnRenderImage copy the
	/// source unchanged and disable the component.
	/// </summary>
	bool CheckResources ()
	{
		if(m_bMatCreated == false)
		{
			if(m_PPSettings != null)
			{
				CheckShaderAndCreateMaterial (ref m_PPSettings.m_PPShader, ref m_PPMat);
			}
		}

		return m_bMatCreated;
	}

	/// <summary>
	/// Each feature enables one keyword of an ON/OFF pair and clears the other, so the shader picks
	/// exactly one variant. Bloom and flares also need a positive iteration count, lens dirt a
	/// positive multiplier, color grading a loaded LUT, and god rays a sun transform.
	/// </summary>
	public void SetShaderParams()
	{		
		if(m_PPSettings != null && m_PPMat != null)
		{
			if(m_PPSettings.m_bBloom && m_PPSettings.m_iBloomIterations > 0)
			{
				m_PPMat.EnableKeyword("BLOOM_ON");
				m_PPMat.DisableKeyword("BLOOM_OFF");
			}
			else
			{
				m_PPMat.EnableKeyword("BLOOM_OFF");
				m_PPMat.DisableKeyword("BLOOM_ON");
			}
			
			if(m_PPSettings.m_bLensFlares && m_PPSettings.m_iLensFlareInterations > 0)
			{
				m_PPMat.EnableKeyword("LENS_FLARES_ON");
				m_PPMat.DisableKeyword("LENS_FLARES_OFF");
			}
			else
			{
				m_PPMat.EnableKeyword("LENS_FLARES_OFF");
				m_PPMat.DisableKeyword("LENS_FLARES_ON");
			}

			if(m_PPSettings.m_bLensDirt && m_PPSettings.m_fLensDirtMultiplier > 0.0f)
			{
				m_PPMat.EnableKeyword("LENS_DIRT_ON");
				m_PPMat.DisableKeyword("LENS_DIRT_OFF");
			}
			else
			{
				m_PPMat.EnableKeyword("LENS_DIRT_OFF");
				m_PPMat.DisableKeyword("LENS_DIRT_ON");
			}

			if(m_LUT != null)
			{
				m_PPMat.EnableKeyword("COLOR_GRADING_ON");
				m_PPMat.DisableKeyword("COLOR_GRADING_OFF");
			}
			else
			{
				m_PPMat.EnableKeyword("COLOR_GRADING_OFF");
				m_PPMat.DisableKeyword("COLOR_GRADING_ON");
			}

			// DOF and god rays also toggle global keywords, which reach every shader and not just
			// m_PPMat.
			if(m_PPSettings.m_bDOF)
			{
				Shader.EnableKeyword("WITH_DOF");
				Shader.DisableKeyword("NO_DOF");

				m_PPMat.DisableKeyword("DOF_OFF");
				m_PPMat.EnableKeyword("DOF_ON");
			}
			else
			{
				Shader.EnableKeyword("NO_DOF");
				Shader.DisableKeyword("WITH_DOF");

				m_PPMat.DisableKeyword("DOF_ON");
				m_PPMat.EnableKeyword("DOF_OFF");
			}

			if(m_PPSettings.m_bGodRays && m_tSun != null)
			{
				Shader.DisableKeyword("NO_GODRAYS");
				Shader.EnableKeyword("WITH_GODRAYS");

				m_PPMat.DisableKeyword("GODRAYS_OFF");
				m_PPMat.EnableKeyword("GODRAYS_ON");
			}
			else
			{
				Shader.DisableKeyword("WITH_GODRAYS");
				Shader.EnableKeyword("NO_GODRAYS");

				m_PPMat.DisableKeyword("GODRAYS_ON");
				m_PPMat.EnableKeyword("GODRAYS_OFF");
			}

			if(m_PPSettings.m_bSmartBlur)
			{
				m_PPMat.DisableKeyword("SIMPLE_BLUR");
				m_PPMat.EnableKeyword("SMART_BLUR");
			}
			else
			{
				m_PPMat.DisableKeyword("SMART_BLUR");
				m_PPMat.EnableKeyword("SIMPLE_BLUR");
			}
		}
	}
	#endregion

	#region BLOOM
	/// <summary>
	/// Gaussian-shaped weight for a tap n texels from the center, with the bloom blur size as
	/// spread; n = 0 gives 1/sqrt(2π·size). The scale factor cancels once CalculateGaussianWeights
	/// divides by the sum.
	/// </summary>
	float ComputeGaussian(float n)
	{
		float fTheta = m_PPSettings.m_fBloomBlurSize;
		float fTemp = (float)(1.0 / Mathf.Sqrt (2.0f * Mathf.PI * fTheta) * Mathf.Exp (-(n * n) / (2.0f * fTheta * fTheta)));
		return fTemp;
	}
	
	/// <summary>
	/// Weights are stored center first, then in pairs for plus and minus a distance: 15 samples
	/// give the center plus 7 pairs at distances 1 to 7. fWidth keeps the screen aspect at a
	/// 512-pixel height, e.g. about 910.2 for 1920x1080.
	/// </summary>
	void CalculateGaussianWeights()
	{
		int iSamples = 15;
		float fHeight = 512.0f;
		float fWidth = (float)Screen.width / (float)Screen.height * fHeight;

		float[] fGaussWeights = new float[iSamples];
		Vector2[] vGaussOffsets = new Vector2[iSamples];

		fGaussWeights[0] = ComputeGaussian (0);
		vGaussOffsets [0] = new Vector2 (0.0f, 0.0f);

		float fWeightSum = fGaussWeights[0];

		for(int i = 0;i < iSamples / 2; ++i)
		{
			float fTemp = ComputeGaussian(i + 1);
			fGaussWeights[i * 2 + 1] = fTemp;
			fGaussWeights[i * 2 + 2] = fTemp;
			fWeightSum += fTemp * 2.0f;
			float fOffset = i * 2 + 1.5f;
			Vector2 vOffset = new Vector2(1.0f / fWidth, 1.0f / fHeight);
			vGaussOffsets[i * 2 + 1] = vOffset;
			vGaussOffsets[i * 2 + 2] = -vOffset;
		}

		// Dividing by the sum of all 15 weights makes them add up to 1, so blurring keeps
		// brightness.
		for(int i = 0; i < fGaussWeights.Length; ++i)
		{
			fGaussWeights[i] /= fWeightSum;
		}

		for(int i = 0; i < iSamples; ++i)
		{
			
		}
	}


	/// <summary>
	/// Converts the 1/16-screen image to luminance in the largest chain level, downsamples level by
	/// level, then reduces the last level into the 1x1 m_CurrLuminanceRT. DiscardContents before
	/// each write tells the GPU the old contents need not be kept. AllocateLuminanceTextures must
	/// have run first.
	/// </summary>
	void CalculateAvgLuminance(RenderTexture a_DownRT)
	{
		for(int i = 0; i < m_iLumChainLength; ++i)
		{
			m_tempLumRt[i].DiscardContents();
		}

		Graphics.Blit(a_DownRT, m_tempLumRt[0], m_PPMat, m_iPass_Luminance);

		for(int i = 1; i < m_iLumChainLength; ++i)
		{
			Graphics.Blit(m_tempLumRt[i - 1], m_tempLumRt[i], m_PPMat, m_iPass_Downsample);
		}

		m_CurrLuminanceRT.DiscardContents();
		Graphics.Blit(m_tempLumRt[m_iLumChainLength - 1], m_CurrLuminanceRT, m_PPMat, m_iPass_Downsample);
	}
	#endregion

	const float m_fMinPixelCount = 20.0f;
	const float m_fMaxPixelCount = 2000.0f;
	const float m_fPixelIncreaseSpeed = 3000.0f;
	
	float m_fTimeSpent = 0.0f;

	bool m_bIsPaused = false;

	float m_fPixelCount = 2000.0f;

	/// <summary>
	/// The default argument pauses; while paused, OnRenderImage outputs a blurred frame instead of
	/// the composite.
	/// </summary>
	public void OnPause(bool a_bPauseStatus = true)
	{
		m_bIsPaused = a_bPauseStatus;
	}
	
	/// <summary>
	/// The attribute tells Unity the output is LDR, so effects after this one receive tone-mapped
	/// input. Effects run in a fixed order and share downsampled targets, and each temporary taken
	/// here is returned before exit.
	/// </summary>
	[ImageEffectTransformsToLDR]
	void OnRenderImage(RenderTexture a_Src, RenderTexture a_Dest)
	{
		// Start of the CPU timing stored in m_fTimeSpent.
		float timeStart = Time.realtimeSinceStartup;

		if(CheckResources () == false)
		{
			Graphics.Blit(a_Src, a_Dest);
			this.enabled = false;
			return;
		}

		FilterMode fmInterpol = FilterMode.Bilinear;

		// Offsets are scaled to a virtual target 512 pixels high with the screen's aspect; for
		// 1920x1080, _BloomParams gets about (0.00110, 0.00195, intensity, threshold).
		float fHeight = 512.0f;
		float fWidth = (float)Screen.width / (float)Screen.height * fHeight;

		bool useHDR = camComponent.hdr && m_bIsHDRTexturesSupported;
		RenderTextureFormat rtFormat = useHDR ? RenderTextureFormat.ARGBHalf : RenderTextureFormat.DefaultHDR;

		// Covers eye exposure being switched on after Start.
		if(!m_bRTCreated && m_bAutoEyeExposure)
		{
			AllocateLuminanceTextures(rtFormat);
		}

		//MOTION BLUR
		CalculateViewProjection ();

		// CalculateViewProjection above fills currentViewProjMat for this frame, while
		// prevViewProjMat holds last frame's value until Remember runs at the end. This full-size
		// target receives the motion-blurred image when motion blur is on.
		RenderTexture pMotionBlurRT = RenderTexture.GetTemporary(Screen.width, Screen.height, 0, rtFormat);
		pMotionBlurRT.filterMode = FilterMode.Point;

		// Working sizes at 1/2, 1/4, 1/8 and 1/16 of the screen with integer division, so
		// 1920x1080 gives 960x540, 480x270, 240x135 and 120x67.
		int h = Screen.height / 2;
		int w = Screen.width / 2;
		
		int h2 = Screen.height / 4;
		int w2 = Screen.width / 4;

		int h4 = Screen.height / 8;
		int w4 = Screen.width / 8;


		int h16 = Screen.height / 16; 
		int w16 = Screen.width / 16;
		RenderTexture pBlurredVelocityBufferRT = null;

		if(m_bMotionBlur)
		{
			// prev · inverse(current) maps this frame's clip space back to last frame's, letting
			// the pass work out per-pixel motion.
			Matrix4x4 currentInverse = Matrix4x4.Inverse(currentViewProjMat);
			
			m_PPMat.SetMatrix("_ToPrevViewProjCombined", prevViewProjMat * currentInverse);
			
			// The scale is the inverse of the smoothed frame time: at 60 fps, 0.0167·15 ≈ 0.25
			// gives 4; at 30 fps it gives about 2.
			float fTemp = Time.smoothDeltaTime * 15;
			
			m_PPMat.SetFloat("_VelocityScale", 1.0f / fTemp);
			
			RenderTexture pAccumulatedRT = RenderTexture.GetTemporary(w2, h2, 0, rtFormat);
			pBlurredVelocityBufferRT = RenderTexture.GetTemporary(w2, h2, 0, rtFormat);
			
			m_PPMat.SetVector("_BloomParams", new Vector4(1.0f / fWidth, 1.0f / fHeight, m_PPSettings.m_fBloomIntensity, m_PPSettings.m_fBloomThreshold));

			// Two rounds of separable blur with a fixed offset of 10, vertical into
			// pAccumulatedRT, then horizontal into pBlurredVelocityBufferRT. The first round reads
			// the raw buffer from OnPreRender, the second the previous result.
			for(int i = 0; i < 2; ++i)
			{
				float fOffset = 10.0f;
				m_PPMat.SetVector("_Offsets", new Vector4(0.0f, fOffset, 0.0f, 0.0f));
				
				if(i == 0)
				{
					Graphics.Blit(m_velocityBuffer, pAccumulatedRT, m_PPMat, m_iPass_Blur);
				}
				else
				{
					pAccumulatedRT.DiscardContents();
					Graphics.Blit(pBlurredVelocityBufferRT, pAccumulatedRT, m_PPMat, m_iPass_Blur);
					pBlurredVelocityBufferRT.DiscardContents();
				}
				
				m_PPMat.SetVector("_Offsets", new Vector4(fOffset, 0.0f, 0.0f, 0.0f));
				Graphics.Blit(pAccumulatedRT, pBlurredVelocityBufferRT, m_PPMat, m_iPass_Blur);
			}


			RenderTexture.ReleaseTemporary(pAccumulatedRT);

			// pBlurredVelocityBufferRT stays bound to the material, so it is released only at the
			// end of the frame.
			m_PPMat.SetTexture("_VelocityBuffer", pBlurredVelocityBufferRT);

			Graphics.Blit(a_Src, pMotionBlurRT, m_PPMat, m_iPass_MotionBlur);
		}

		RenderTexture pDownsampleRT = RenderTexture.GetTemporary(w, h, 0, rtFormat);
		pDownsampleRT.filterMode = fmInterpol;
		
		RenderTexture pDownsampleRT2 = RenderTexture.GetTemporary(w2, h2, 0, rtFormat);
		pDownsampleRT2.filterMode = fmInterpol;
		
		// Half- and quarter-resolution copies of the frame, motion-blurred when enabled, feed
		// luminance, bloom, DOF and god rays.
		Graphics.Blit(m_bMotionBlur ? pMotionBlurRT : a_Src, pDownsampleRT, m_PPMat, m_iPass_Downsample);
		Graphics.Blit(pDownsampleRT, pDownsampleRT2, m_PPMat, m_iPass_Downsample);
		
		#region CalcAvgLuminance
		if(m_bAutoEyeExposure)
		{
			// A third downsample to 1/16 screen feeds the luminance chain and is released right
			// after, since only the 1x1 result is kept.
			RenderTexture pDownsampleRT16 = RenderTexture.GetTemporary(w16, h16, 0, rtFormat);
			pDownsampleRT16.filterMode = fmInterpol;
			
			Graphics.Blit(pDownsampleRT2, pDownsampleRT16, m_PPMat, m_iPass_Downsample);
			
			CalculateAvgLuminance(pDownsampleRT16);
			
			RenderTexture.ReleaseTemporary(pDownsampleRT16);
		}
		#endregion


		RenderTexture pDownsampleRT4 = null;
		RenderTexture pSmallBloomRT = null;
		RenderTexture pBlursForLensDirt = null;

		// The bright pass runs whether or not bloom is on, producing the 1/8-screen source shared
		// by bloom and lens flares.
		pDownsampleRT4 = RenderTexture.GetTemporary(w4, h4, 0, rtFormat);
			pDownsampleRT4.filterMode = fmInterpol;

		m_PPMat.SetVector("_BloomParams", new Vector4(1.0f / fWidth, 1.0f / fHeight, m_PPSettings.m_fBloomIntensity, m_PPSettings.m_fBloomThreshold));

		Graphics.Blit(pDownsampleRT2, pDownsampleRT4, m_PPMat, m_iPass_DownsampleBrightPass);
	
		int iSmallWidth = w4;
		int iSmallHeight = h4;
	
		// Allocated even without bloom, because the lens-flare loop uses it as scratch.
		RenderTexture pBlurredBloomRT = RenderTexture.GetTemporary(iSmallWidth, iSmallHeight, 0, rtFormat);
		pBlurredBloomRT.filterMode = fmInterpol;
	
		if(m_PPSettings.m_bBloom && m_PPSettings.m_iBloomIterations > 0)
		{
			pSmallBloomRT = RenderTexture.GetTemporary(iSmallWidth, iSmallHeight, 0, rtFormat);
			pSmallBloomRT.filterMode = fmInterpol;
				
			// Each iteration blurs vertically into pBlurredBloomRT and horizontally into
			// pSmallBloomRT; from the second on it reads the last pSmallBloomRT, so more
			// iterations widen the blur at a fixed offset.
			for(int j = 0; j < m_PPSettings.m_iBloomIterations; ++j)
			{
				float fTempBloomBlurSize = m_PPSettings.m_fBloomBlurSize;
				m_PPMat.SetVector("_Offsets", new Vector4(0.0f, fTempBloomBlurSize, 0.0f, 0.0f));
				
				if(j == 0)
				{
					Graphics.Blit(pDownsampleRT4, pBlurredBloomRT, m_PPMat, m_iPass_Blur);
				}
				else
				{
					pBlurredBloomRT.DiscardContents();
					Graphics.Blit(pSmallBloomRT, pBlurredBloomRT, m_PPMat, m_iPass_Blur);
					pSmallBloomRT.DiscardContents();
				}
				
				m_PPMat.SetVector("_Offsets", new Vector4(fTempBloomBlurSize, 0.0f, 0.0f, 0.0f));
				Graphics.Blit(pBlurredBloomRT, pSmallBloomRT, m_PPMat, m_iPass_Blur);
			}

			// Lens dirt blurs pBlurredBloomRT, which holds the last vertical bloom pass, once,
			// using the last offset set (horizontal). This must run before the flare loop reuses
			// pBlurredBloomRT.
			if(m_PPSettings.m_fLensDirtMultiplier > 0.0f)
			{
				pBlursForLensDirt = RenderTexture.GetTemporary(iSmallWidth, iSmallHeight, 0, rtFormat);
				pBlursForLensDirt.filterMode = fmInterpol;
				
				float fTempLensDirtBlurSize = m_PPSettings.m_fLensDirtExtent;

				m_PPMat.SetVector("_Offsets", new Vector4(0.0f, fTempLensDirtBlurSize, 0.0f, 0.0f));
				m_PPMat.SetVector("_Offsets", new Vector4(fTempLensDirtBlurSize, 0.0f, 0.0f, 0.0f));
				Graphics.Blit(pBlurredBloomRT, pBlursForLensDirt, m_PPMat, m_iPass_Blur);
				
				m_PPMat.SetTexture("_LensBlur", pBlursForLensDirt);
				m_PPMat.SetTexture("_LensDirt", m_LensDirtTexture);
				m_PPMat.SetFloat("_LensDirtIntensity", m_PPSettings.m_fLensDirtMultiplier);
			}
			
			// pSmallBloomRT holds the final bloom result and stays bound until it is released at
			// the end.
			m_PPMat.SetTexture("_Bloom", pSmallBloomRT);
		}
		
		
		RenderTexture pLensFlareRT = null;
		
		m_PPMat.SetVector("_BloomParams", new Vector4(1.0f / fWidth, 1.0f / fHeight, m_PPSettings.m_fBloomIntensity, m_PPSettings.m_fBloomThreshold));
		
		if(m_PPSettings.m_bLensFlares && m_PPSettings.m_iLensFlareInterations > 0)
		{		
			int iFlareWidth = w4;
			int iFlareHeight = h4;
			
			pLensFlareRT = RenderTexture.GetTemporary(iFlareWidth, iFlareHeight, 0, rtFormat);
			pLensFlareRT.filterMode = fmInterpol;
			
			for(int j = 0; j < m_PPSettings.m_iLensFlareInterations; ++j)
			{
				// The offset grows each iteration as size·5·(1 + 0.5·j), so size 1 gives 5, 7.5
				// and 10 over three iterations; both blurs of a round use this horizontal offset.
				float fTempLensFlareBlurSize = m_PPSettings.m_fLensFlareSize * 5.0f * (1.0f + j * 0.5f);
				m_PPMat.SetVector("_Offsets", new Vector4(fTempLensFlareBlurSize, 0.0f, 0.0f, 0.0f));
				
				if(j == 0)
				{
					Graphics.Blit(pDownsampleRT4, pBlurredBloomRT, m_PPMat, m_iPass_Blur);
				}
				else
				{
					pBlurredBloomRT.DiscardContents();
					Graphics.Blit(pLensFlareRT, pBlurredBloomRT, m_PPMat, m_iPass_Blur);
					pLensFlareRT.DiscardContents();
				}
				
				m_PPMat.SetVector("_Offsets", new Vector4(fTempLensFlareBlurSize, 0.0f, 0.0f, 0.0f));
				Graphics.Blit(pBlurredBloomRT, pLensFlareRT, m_PPMat, m_iPass_Blur);
			}
			
			m_PPMat.SetTexture("_LensFlare", pLensFlareRT);
			m_PPMat.SetColor("_LensFlareColor", m_PPSettings.m_cLensFlareColor);
		}
		
		RenderTexture pFinalDOFTexture = null;

		if(m_PPSettings.m_bDOF)
		{
			// Bokeh works at half screen and the plain blur at quarter, e.g. 960x540 or 480x270
			// for 1920x1080.
			int iDivisor = m_PPSettings.m_bBokeh ? 2 : 4;

			int iDofWidth = Screen.width / iDivisor;
			int iDofHeight = Screen.height / iDivisor;

			m_PPMat.SetVector("_DOFParameter", new Vector4(m_PPSettings.m_fFocusDistance, m_PPSettings.m_fApature));
			pFinalDOFTexture = RenderTexture.GetTemporary(iDofWidth, iDofHeight, 0, rtFormat);

			if(m_PPSettings.m_bBokeh)
			{
				// Pass indices 5 to 8 here equal the values of m_iPassBloomCombine,
				// m_iPass_UpBlur, m_iPass_LeftDownBlur and m_iPass_FinalBokeh.
				Graphics.Blit(pDownsampleRT, pFinalDOFTexture, m_PPMat, 5);

				RenderTexture pCOC2 = RenderTexture.GetTemporary(iDofWidth, iDofHeight, 0, rtFormat);
				float fAspect = (float)Screen.width / (float)Screen.height;

				// Bokeh size in the same 512-high units, with y multiplied by the aspect: size 2
				// at 1920x1080 gives x ≈ 0.0039 and y ≈ 0.0069.
				tempVector.x = m_PPSettings.m_fBokehSize / 512.0f;
				tempVector.y = m_PPSettings.m_fBokehSize / (512.0f / fAspect);
				tempVector.z = 0.0f;
				tempVector.w = 1.0f;
				m_PPMat.SetVector("_DOFParameter", tempVector);

				// Pass 6 writes pCOC2; pass 7 reads it through _VertBlurRT to write pCOC3; pass 8
				// combines into pFinalDOFTexture, which is discarded first since its pass-5
				// contents are no longer needed.
				Graphics.Blit(pFinalDOFTexture, pCOC2, m_PPMat, 6);

				RenderTexture pCOC3 = RenderTexture.GetTemporary(iDofWidth, iDofHeight, 0, rtFormat);

				m_PPMat.SetTexture("_VertBlurRT", pCOC2);
				m_PPMat.SetVector("_DOFParameter", tempVector);

				Graphics.Blit(pFinalDOFTexture, pCOC3, m_PPMat, 7);

				m_PPMat.SetTexture("_VertBlurRT", pCOC2);
				m_PPMat.SetVector("_DOFParameter", tempVector);

				pFinalDOFTexture.DiscardContents();
				Graphics.Blit(pCOC3, pFinalDOFTexture, m_PPMat, 8);
				
				RenderTexture.ReleaseTemporary(pCOC2);
				RenderTexture.ReleaseTemporary(pCOC3);
			}
			else
			{
				//DOF blur size
				m_PPMat.SetVector("_BloomParams", new Vector4(1.0f / fWidth, 1.0f / fHeight, m_PPSettings.m_fBloomIntensity, m_PPSettings.m_fBloomThreshold));

				// Without bokeh: two rounds of separable blur of the quarter-resolution frame,
				// with the bokeh size as offset, ping-ponging with pDofTempBlurRT.
				RenderTexture pDofTempBlurRT = RenderTexture.GetTemporary(iDofWidth, iDofHeight, 0, rtFormat);

				for(int i = 0; i < 2; ++i)
				{
					float fDofBlurSize = m_PPSettings.m_fBokehSize;
					
					m_PPMat.SetVector("_Offsets", new Vector4(0.0f, fDofBlurSize, 0.0f, 0.0f));
					
					if(i == 0)
					{
						Graphics.Blit(pDownsampleRT2, pDofTempBlurRT, m_PPMat, m_iPass_Blur);
					}
					else
					{
						pDofTempBlurRT.DiscardContents();
						Graphics.Blit(pFinalDOFTexture, pDofTempBlurRT, m_PPMat, m_iPass_Blur);
						pFinalDOFTexture.DiscardContents();
					}
					
					m_PPMat.SetVector("_Offsets", new Vector4(fDofBlurSize, 0.0f, 0.0f, 0.0f));
					Graphics.Blit(pDofTempBlurRT, pFinalDOFTexture, m_PPMat, m_iPass_Blur);
				}

				RenderTexture.ReleaseTemporary(pDofTempBlurRT);
			}
			
			m_PPMat.SetTexture("_DOFTexture", pFinalDOFTexture);
			// Restores focus distance and aperture, which the bokeh passes overwrote, for the
			// composite.
			m_PPMat.SetVector("_DOFParameter", new Vector4(m_PPSettings.m_fFocusDistance, m_PPSettings.m_fApature));
		}

		//GodRays
		RenderTexture pGodRaysMaskTempRT = null;
		RenderTexture pGodRaysMaskTemp2RT = null;
		
		if(m_PPSettings.m_bGodRays && m_tSun != null)
		{
			// Low quality (the default divisor) works at quarter screen, Medium at half and High
			// at full, and the mask source is picked at the matching resolution.
			int iDivisor = 4;

			if(m_PPSettings.m_GodRaysQuality == PostProcessSettings.EQuality.Medium)
			{
				iDivisor = 2;
			}
			else if(m_PPSettings.m_GodRaysQuality == PostProcessSettings.EQuality.High)
			{
				iDivisor = 1;
			}

			int iGodRaysMaskWidth = Screen.width / iDivisor;
			int iGodRaysMaskHeight = Screen.height / iDivisor;

			pGodRaysMaskTempRT = RenderTexture.GetTemporary(iGodRaysMaskWidth, iGodRaysMaskHeight, 0, rtFormat);
			pGodRaysMaskTemp2RT = RenderTexture.GetTemporary(iGodRaysMaskWidth, iGodRaysMaskHeight, 0, rtFormat);
			
			// Screen-space light position: a point 500 units from the camera against the sun's
			// forward direction, mapped to viewport coordinates.
			Vector3 v = Camera.current.WorldToViewportPoint(Camera.current.transform.position - m_tSun.transform.forward * 500.0f);
			m_PPMat.SetVector ("_ScreenLightPos", v);

			if((int)m_PPSettings.m_GodRaysQuality == (int)PostProcessSettings.EQuality.Low)
			{
				Graphics.Blit(pDownsampleRT2, pGodRaysMaskTempRT, m_PPMat, m_iPass_GodRaysMask);
			}
			else if(m_PPSettings.m_GodRaysQuality == PostProcessSettings.EQuality.Medium)
			{
				Graphics.Blit(pDownsampleRT, pGodRaysMaskTempRT, m_PPMat, m_iPass_GodRaysMask);
			}
			else
			{
				Graphics.Blit(m_bMotionBlur ? pMotionBlurRT : a_Src, pGodRaysMaskTempRT, m_PPMat, m_iPass_GodRaysMask);
			}
			// Exposure is written to the shared settings object on every frame with god rays on,
			// so any value set there is replaced by 0.6 before use.
			m_PPSettings.m_fGodRaysExposure = 0.6f;
			
			m_PPMat.SetVector("_GodRaysParams", new Vector4(m_PPSettings.m_fGodRaysExposure, 0.0f, m_PPSettings.m_fWeight, m_PPSettings.m_fDensity));
			
			// One radial pass, then two runs of the next shader pass with density raised by 1.5,
			// ping-ponging between the two masks; the result ends in pGodRaysMaskTemp2RT.
			Graphics.Blit(pGodRaysMaskTempRT, pGodRaysMaskTemp2RT, m_PPMat, m_iPass_GodRays);
			pGodRaysMaskTempRT.DiscardContents();

			m_PPMat.SetVector("_GodRaysParams", new Vector4(m_PPSettings.m_fGodRaysExposure, 0.0f, m_PPSettings.m_fWeight, m_PPSettings.m_fDensity * 1.5f));
			
			Graphics.Blit(pGodRaysMaskTemp2RT, pGodRaysMaskTempRT, m_PPMat, m_iPass_GodRays + 1);
			pGodRaysMaskTemp2RT.DiscardContents();
			
			Graphics.Blit(pGodRaysMaskTempRT, pGodRaysMaskTemp2RT, m_PPMat, m_iPass_GodRays + 1);

			m_PPMat.SetTexture("_GodRaysOutput", pGodRaysMaskTemp2RT);
		}

		if(m_LUT != null)
		{
			m_PPMat.SetTexture("_LUTexture", m_LUT);
		}

		m_PPMat.SetFloat("_Brightness", m_PPSettings.m_fBrightness);
		m_PPMat.SetFloat("_Contrast", m_PPSettings.m_fContrast);
		m_PPMat.SetFloat("_Saturation", m_PPSettings.m_fSaturation);
		m_PPMat.SetFloat("_ColorGradingMult", m_PPSettings.m_fColorGradingMult);

		m_PPMat.SetTexture("_DofBlurTexture", pFinalDOFTexture);
		
		if(m_bAutoEyeExposure)
		{
			// Blends the current average with last frame's adapted value over deltaTime into
			// m_AdaptLuminanceRT, which the composite reads.
			m_PPMat.SetTexture("_AvgLuminance", m_CurrLuminanceRT);
			m_PPMat.SetTexture("_LastLuminance", m_PrevLuminanceRT);
			m_PPMat.SetFloat("_fDT", Time.deltaTime);
			m_AdaptLuminanceRT.DiscardContents();
			Graphics.Blit(m_CurrLuminanceRT, m_AdaptLuminanceRT, m_PPMat, m_iPass_AdaptiveLum);

			m_PPMat.SetTexture("_AdaptLuminance", m_AdaptLuminanceRT);
		}


		if(m_bIsPaused)
		{
			// Pause screen: the composite goes into square textures of side width/8, gets two
			// rounds of separable blur at offset 6, and is copied to the output without another
			// composite.
			RenderTexture pBlurTempRT = RenderTexture.GetTemporary(w4, w4, 0, rtFormat);
			RenderTexture pBlurTemp2RT = RenderTexture.GetTemporary(w4, w4, 0, rtFormat);
			
			Graphics.Blit(m_bMotionBlur ? pMotionBlurRT : a_Src, pBlurTempRT, m_PPMat, m_iPass_Composite);
			
			m_PPMat.SetVector("_BloomParams", new Vector4(1.0f / fWidth, 1.0f / fHeight, 1.0f, 0.0f));
			
			for(int i = 0; i < 2; ++i)
			{
				float fPauseBlurSize = 6.0f;
				m_PPMat.SetVector("_Offsets", new Vector4(0.0f, fPauseBlurSize, 0.0f, 0.0f));				
				pBlurTemp2RT.DiscardContents(); 
				Graphics.Blit(pBlurTempRT, pBlurTemp2RT, m_PPMat, m_iPass_Blur);

				m_PPMat.SetVector("_Offsets", new Vector4(fPauseBlurSize, 0.0f, 0.0f, 0.0f));
				pBlurTempRT.DiscardContents();
				Graphics.Blit(pBlurTemp2RT, pBlurTempRT, m_PPMat, m_iPass_Blur);
			}
			
			Graphics.Blit(pBlurTempRT, a_Dest);
			
			RenderTexture.ReleaseTemporary(pBlurTempRT);
			RenderTexture.ReleaseTemporary(pBlurTemp2RT);
		}
		else
		{
			// Normal path: one composite pass combining the source with each texture bound above.
			Graphics.Blit(m_bMotionBlur ? pMotionBlurRT : a_Src, a_Dest, m_PPMat, m_iPass_Composite);
		}

		// Releases come after the composite, since the material samples these textures until then.
		if(pGodRaysMaskTempRT != null)
		{
			RenderTexture.ReleaseTemporary(pGodRaysMaskTempRT);
		}
		
		if(pGodRaysMaskTemp2RT != null)
		{
			RenderTexture.ReleaseTemporary(pGodRaysMaskTemp2RT);
		}

		if(pBlurredBloomRT != null)
		{
			RenderTexture.ReleaseTemporary(pBlurredBloomRT);
		}

		if(pFinalDOFTexture != null)
		{
			RenderTexture.ReleaseTemporary(pFinalDOFTexture);
		}

		if(pBlursForLensDirt != null)
		{
			RenderTexture.ReleaseTemporary(pBlursForLensDirt);
		}
		
		if(pLensFlareRT != null)
		{
			RenderTexture.ReleaseTemporary(pLensFlareRT);
		}
		
		if(pDownsampleRT4 != null)
		{
			RenderTexture.ReleaseTemporary(pDownsampleRT4);
		}
		
		if(pSmallBloomRT != null)
		{
			RenderTexture.ReleaseTemporary(pSmallBloomRT);
		}
		
		RenderTexture.ReleaseTemporary(pDownsampleRT2);
		RenderTexture.ReleaseTemporary(pDownsampleRT);
		
		// Measures time spent so far in this method, not counting the luminance copy and the final
		// releases.
		m_fTimeSpent = Time.realtimeSinceStartup - timeStart;
		
		#region DISCARD_LUM
		// Copied after the composite so this frame's adapted value becomes next frame's previous
		// value.
		if(m_bAutoEyeExposure)
		{
			Graphics.Blit(m_AdaptLuminanceRT, m_PrevLuminanceRT);
		}
		#endregion

		if(pMotionBlurRT != null)
			RenderTexture.ReleaseTemporary(pMotionBlurRT);
		if(pBlurredVelocityBufferRT != null)
			RenderTexture.ReleaseTemporary(pBlurredVelocityBufferRT);

		// Clears the active render target so no released temporary stays bound.
		RenderTexture.active = null;

		// Must run last so next frame's motion blur sees this frame's matrix as the previous one.
		Remember ();
	}

	void CalculateViewProjection () {
		var cam = camComponent;
		Matrix4x4 view = cam.worldToCameraMatrix;
		Matrix4x4 proj = GL.GetGPUProjectionMatrix(cam.projectionMatrix, true);
		currentViewProjMat = proj * view;
	}

	
	void Remember() {
		prevViewProjMat = currentViewProjMat;
	}

	/// <summary>
	/// Filled by CalculateViewProjection and Remember in OnRenderImage; kept apart from
	/// m_previousVPMatrix, which LateUpdate maintains.
	/// </summary>
	Matrix4x4 currentViewProjMat;
	Matrix4x4 prevViewProjMat;

	/// <summary>
	/// Last LUT path loaded by Refresh or RefreshAssets, so an unchanged LUT is not loaded again.
	/// </summary>
	private string m_sLUTPath = string.Empty;
}
