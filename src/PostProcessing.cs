/*
 * Builds a full-screen post-processing chain for a Unity camera. OnRenderImage shrinks the
 * rendered frame into small temporary render textures and runs blur passes of one shader material
 * to make bloom, lens flare, dirt flare, depth of field, heat haze and god ray layers. It then
 * binds those layers as textures and draws one combine pass into the destination. Start loads the
 * shader and calls SetShaderKeywords, which turns global shader keywords on or off from the
 * component's toggles and the QualityLevel flags; CheckResources creates the material on first
 * use. A pause path swaps the chain for a blurred, tinted copy of the frame. CopyValuesFromCam and
 * CopyValuesFromGameCam let another camera take on a game camera's settings.
 */
using UnityEngine;

using System.Collections;
using System;


// This component is for simulating some important lens and sensor features for a pixel-perfect postFX.
// You can simulate fringing, lens dirt, lens flare, bloom highly efficient - all in one single fullscreen pixel shader (so you don't
// need any post processing stuff like bloom filter, color correction).
[ExecuteInEditMode]
public class PostProcessing : MonoBehaviour
{
    /// <summary>
    /// Pass indices into ppMat, passed as the last argument of Graphics.Blit. Some names share a
    /// value: VertBlur and VertBlur_Mask are both 15, and HorzBlur and HorzBlur_Mask are both 14,
    /// so they select the same pass.
    /// </summary>
    private const int m_iPostPass_Combine = 0;
    private const int m_iPostPass_Downsample = 1;
    private const int m_iPostPass_Downsample8 = 24;
    private const int m_iPostPass_Downsample8Mask = 25;
    private const int m_iPostPass_VertBlur = 15;
    private const int m_iPostPass_HorzBlur = 14;
    private const int m_iPostPass_VertBlur_Mask = 15;
    private const int m_iPostPass_HorzBlur_Mask = 14;
    private const int m_iPostPass_SGXVertBlur = 4;
    private const int m_iPostPass_SGXHorzBlur = 5;
    private const int m_iPostPass_RadialBlur = 6;
    private const int m_iPostPass_GodRay = 7;
    private const int m_iPostPass_AvgLuminance = 11;
    private const int m_iPostPass_DownScaleThreshold = 13;

    private const int m_iPostPass_PauseBlur = 16;

    private const int m_iPostPass_LeftDownBlur = 21;
    private const int m_iPostPass_FinalBokeh = 22;
    private const int m_iPostPass_UpBlur = 23;
    private const int m_iPostPass_DownsampleRobotMask = 26;
    
    public bool UseBloom;

    private float m_fCurrentBloomThreshold;

    public bool UseFlares;
	
    /// <summary>
    /// Loaded from Resources in Start. CheckResources only builds ppMat once this is non-null.
    /// </summary>
    private Shader ppShader;

    /// <summary>
    /// The one material whose passes every Blit in OnRenderImage uses. It is created with
    /// HideFlags.DontSave in CheckShaderAndCreateMaterial.
    /// </summary>
    [HideInInspector]
    private Material ppMat;

    public Texture DirtLensFlareTexture;
    public bool UseBokehDOF;
    public bool UseDOF;

    /// <summary>
    /// Blur size for the non-bokeh depth of field path, written into _Parameter.x for both of its
    /// blur passes.
    /// </summary>
    public float DofBlurSize;

    /// <summary>
    /// Set in Start from the object named "GodRaysSource". God rays are skipped while this is null.
    /// </summary>
    private Transform m_tSun;

    /// <summary>
    /// Used only as _SunTexture in the god ray passes.
    /// </summary>
    public Texture2D vignetteTexture;
    public bool UseEyeAdaptation;

    /// <summary>
    /// SetShaderKeywords does nothing unless this is true. Both copy methods set it.
    /// </summary>
    public bool IsGameCam;

    public Texture2D DistortMask;

    public bool UseHighQualityInEditor;

    const float m_fScreenDownscaleFactor = 0.8f;

    /// <summary>
    /// Created by CheckResources as 1x1 clamped ARGB32 textures, but only while UseEyeAdaptation is
    /// set.
    /// </summary>
    [HideInInspector]
    private RenderTexture currLuminance;
    [HideInInspector]
    private RenderTexture prevLuminance;
    [HideInInspector]
    private RenderTexture avgLuminance;

    /// <summary>
    /// Set once ppMat has been created. After that CheckResources skips material creation, so a
    /// later change to ppShader does not rebuild ppMat.
    /// </summary>
    bool m_bMatCreated;

    /// <summary>
    /// Seconds left in the current distortion. ProcessDistortation counts it down by
    /// Time.deltaTime.
    /// </summary>
    float m_fDistortTime;
    /// <summary>
    /// Current maximum random offset, in the range of a_fAmount / 100. It shrinks each frame by
    /// m_fSubAmt * deltaTime.
    /// </summary>
    float m_fDistortAmt;
    /// <summary>
    /// Amount removed per second, so m_fDistortAmt reaches about zero when m_fDistortTime does.
    /// </summary>
    float m_fSubAmt;
    bool m_bDistortInProgress;

    /// <summary>
    /// Set by OnPause and cleared by OnResume. OnRenderImage checks it every frame to choose the
    /// pause blur path.
    /// </summary>
    public bool m_bIsPaused;
    /// <summary>
    /// Sent as _PauseScreenTint to the pause blur pass.
    /// </summary>
    public Color PauseScreenTint = new Color(1, 1, 1, 1);
    public Texture2D testTexture;
    GameObject sunObj;

    /// <summary>
    /// Written into _Parameter.x for all four blur passes of the pause path.
    /// </summary>
    const float m_fPauseScreenBlurSize = 1.2f;
    const float PauseScreenBlurSize = 1.2f;

    /// <summary>
    /// Public, but SetShaderKeywords overwrites it each time it runs for a game camera, so a value
    /// set in the inspector does not last.
    /// </summary>
    public bool m_bUseCombinedBloomDOF;

    public bool IsMenuLevel;

    private int iUnfocusCount;

    public bool UseColorGrading;
    public Texture2D ColorGradingLUT;

    public Texture2D HeatHazeTexture;
    public bool UseHeatHaze;
    public Texture2D HeatHazeMaskTexture;
    /// <summary>
    /// Sent as _HeatHazeSizeInvMult to the heat haze pass.
    /// </summary>
    public float m_fHeatHazeInvMult;
    /// <summary>
    /// Its viewport position goes to the heat haze pass as _RobotProjSpacePos. Both heat haze steps
    /// in OnRenderImage need it to be non-null.
    /// </summary>
    public Transform m_HeatHazeTransform;

    [Range(0f, 1.5f)]
    public float BloomThreshold = 0.25f;
    [Range(0f, 5f)]
    public float BloomIntensity = 0.75f;
    private float m_fCurrentBloomIntensity = 10f;
    /// <summary>
    /// Each bloom iteration is one vertical blur and one horizontal blur, ping-ponged between temp
    /// and tempRT2.
    /// </summary>
    [Range(1f, 10f)]
    public int m_iBloomIterations = 1;
    [Range(0.1f, 1f)]
    public float BloomBlurSize = 0.623f;
    /// <summary>
    /// Takes the place of BloomBlurSize whenever QualityLevel.m_bVeryHighQuality is false.
    /// </summary>
    [Range(0.1f, 1f)]
    public float BlurSizeLowQuality = 0.17f;
    public float BloomSaturation = 1f;

    /// <summary>
    /// Each flare iteration runs two horizontal blurs with growing sizes. Iteration i uses
    /// LensFlareSize*(3i+1) and then LensFlareSize*2*(2i+1). With 0.623 and i = 1 that gives 2.492
    /// and 3.738.
    /// </summary>
    [Range(1f, 10f)]
    public int m_iFlareIterations = 1;
    public Color m_cFlareColor = Color.white;
    [Range(0f, 5f)]
    public float FlareIntensity = 1f;
    [Range(0.1f, 5f)]
    public float LensFlareSize = 0.623f;

    /// <summary>
    /// Releases rt back to the temporary pool only when it is non-null. The caller's reference is
    /// not cleared.
    /// </summary>
    private static void SafeReleaseRT(ref RenderTexture rt)
    {
        if (rt != null)
        {
            RenderTexture.ReleaseTemporary(rt);
        }
    }

    /// <summary>
    /// Runs SetShaderKeywords again so the global keywords match the current field values.
    /// </summary>
    public void OnEnableSPCam()
    {
        SetShaderKeywords();
    }

    /// <summary>
    /// Runs SetShaderKeywords again, just as OnEnableSPCam does.
    /// </summary>
    public void OnDisableSPCam()
    {
        SetShaderKeywords();
    }

    // we ask game camera to share all its settings to other cameras, that way . i havent permitted this for all level PP sliders , just for common ones
    public void CopyValuesFromCam(PostProcessing ppGameCam)
    {
        // A null source leaves every field unchanged. Texture and heat haze transform fields are
        // only overwritten when the source has one, so a locally assigned asset survives. None of
        // the copied values reach the shader keywords until SetShaderKeywords runs again.
        if (ppGameCam != null)
        {
            UseBloom = ppGameCam.UseBloom;
            BloomThreshold = ppGameCam.BloomThreshold;
            BloomIntensity = ppGameCam.BloomIntensity;
            m_iBloomIterations = ppGameCam.m_iBloomIterations;
            BloomBlurSize = ppGameCam.BloomBlurSize;
            UseFlares = ppGameCam.UseFlares;
            m_iFlareIterations = ppGameCam.m_iFlareIterations;
            m_cFlareColor = ppGameCam.m_cFlareColor;
            FlareIntensity = ppGameCam.FlareIntensity;
            LensFlareSize = ppGameCam.LensFlareSize;
            BlurSizeLowQuality = ppGameCam.BlurSizeLowQuality;
            BloomSaturation = ppGameCam.BloomSaturation;
            SceneColorize = ppGameCam.SceneColorize;
            SceneGamma = ppGameCam.SceneGamma;
            SceneBrightness = ppGameCam.SceneBrightness;
            SceneSaturation = ppGameCam.SceneSaturation;
            FlareMultiplier = ppGameCam.FlareMultiplier;
            UseGodRays = ppGameCam.UseGodRays;
            GodRaysLength = ppGameCam.GodRaysLength;
            GodRaysExposure = ppGameCam.GodRaysExposure;
            UseEyeAdaptation = ppGameCam.UseEyeAdaptation;
            EyeAdaptationMiddleGrey = ppGameCam.EyeAdaptationMiddleGrey;
            White = ppGameCam.White;
            if (ppGameCam.DirtLensFlareTexture != null)
            {
                DirtLensFlareTexture = ppGameCam.DirtLensFlareTexture;
            }
            // Makes later SetShaderKeywords calls act on this camera, whatever the source's own
            // flag is.
            IsGameCam = true;
            UseHighQualityInEditor = ppGameCam.UseHighQualityInEditor;
            UseColorGrading = ppGameCam.UseColorGrading;
            UseHeatHaze = ppGameCam.UseHeatHaze;
            if (ppGameCam.HeatHazeTexture != null)
            {
                HeatHazeTexture = ppGameCam.HeatHazeTexture;
            }
            if (ppGameCam.HeatHazeMaskTexture != null)
            {
                HeatHazeMaskTexture = ppGameCam.HeatHazeMaskTexture;
            }
            m_fHeatHazeInvMult = ppGameCam.m_fHeatHazeInvMult;
            if (ppGameCam.m_HeatHazeTransform != null)
            {
                m_HeatHazeTransform = ppGameCam.m_HeatHazeTransform;
            }
            // Depth of field is not copied. It is switched on exactly when the source has god rays
            // off. Focus distance and aperture get the same fixed values in both branches, and
            // only FocusSpeed comes from the source.
            if (!UseGodRays)
            {
                UseDOF = true;
                UseBokehDOF = true;
                DofFocusDistance = -0.08f;
                DofApature = 4.55f;
                FocusSpeed = ppGameCam.FocusSpeed;
            }
            else
            {
                UseDOF = false;
                UseBokehDOF = false;
                DofFocusDistance = -0.08f;
                DofApature = 4.55f;
                FocusSpeed = ppGameCam.FocusSpeed;
            }
            m_iDownscaleFactor = ppGameCam.m_iDownscaleFactor;
            DOFMaskColor = ppGameCam.DOFMaskColor;
        }
    }

    /// <summary>
    /// Finds the source by GameCamName with GameObject.Find and does nothing if either the object
    /// or its PostProcessing component is missing. Unlike CopyValuesFromCam, it does not copy color
    /// grading or any heat haze settings.
    /// </summary>
    public void CopyValuesFromGameCam()
    {
        GameObject GameObj = GameObject.Find(GameCamName);
        if (GameObj != null)
        {
            PostProcessing ppGameCam = GameObj.GetComponent<PostProcessing>();
            if (ppGameCam != null)
            {
                UseBloom = ppGameCam.UseBloom;
                BloomThreshold = ppGameCam.BloomThreshold;
                BloomIntensity = ppGameCam.BloomIntensity;
                m_iBloomIterations = ppGameCam.m_iBloomIterations;
                BloomBlurSize = ppGameCam.BloomBlurSize;
                UseFlares = ppGameCam.UseFlares;
                m_iFlareIterations = ppGameCam.m_iFlareIterations;
                m_cFlareColor = ppGameCam.m_cFlareColor;
                FlareIntensity = ppGameCam.FlareIntensity;
                LensFlareSize = ppGameCam.LensFlareSize;
                BlurSizeLowQuality = ppGameCam.BlurSizeLowQuality;
                BloomSaturation = ppGameCam.BloomSaturation;
                SceneColorize = ppGameCam.SceneColorize;
                SceneGamma = ppGameCam.SceneGamma;
                SceneBrightness = ppGameCam.SceneBrightness;
                SceneSaturation = ppGameCam.SceneSaturation;
                FlareMultiplier = ppGameCam.FlareMultiplier;
                UseGodRays = ppGameCam.UseGodRays;
                GodRaysLength = ppGameCam.GodRaysLength;
                GodRaysExposure = ppGameCam.GodRaysExposure;
                UseEyeAdaptation = ppGameCam.UseEyeAdaptation;
                EyeAdaptationMiddleGrey = ppGameCam.EyeAdaptationMiddleGrey;
                White = ppGameCam.White;
                if (ppGameCam.DirtLensFlareTexture != null)
                {
                    DirtLensFlareTexture = ppGameCam.DirtLensFlareTexture;
                }
                IsGameCam = true;
                UseHighQualityInEditor = ppGameCam.UseHighQualityInEditor;
                m_iDownscaleFactor = ppGameCam.m_iDownscaleFactor;
                DOFMaskColor = ppGameCam.DOFMaskColor;
                if (!UseGodRays)
                {
                    UseDOF = true;
                    UseBokehDOF = true;
                    DofFocusDistance = -0.08f;
                    DofApature = 4.55f;
                    FocusSpeed = ppGameCam.FocusSpeed;
                }
                else
                {
                    UseDOF = false;
                    UseBokehDOF = false;
                    DofFocusDistance = -0.08f;
                    DofApature = 4.55f;
                    FocusSpeed = ppGameCam.FocusSpeed;
                }
            }
        }
    }

    /// <summary>
    /// Replaces the material when it is missing or was built from a different shader, and sets
    /// m_bMatCreated. A null shader leaves both references as they are.
    /// </summary>
    private void CheckShaderAndCreateMaterial(ref Shader a_iDOFShader, ref Material a_iDOFMat)
    {
        if (a_iDOFShader != null)
        {
            if (a_iDOFMat == null || a_iDOFMat.shader != a_iDOFShader)
            {
                a_iDOFMat = new Material(a_iDOFShader);
                if (a_iDOFMat != null)
                {
                    a_iDOFMat.hideFlags = HideFlags.DontSave;
                    m_bMatCreated = true;
                }                   
            }
        }
    }

    /// <summary>
    /// Returns whether the material exists. OnRenderImage calls it every frame and disables the
    /// component when it returns false.
    /// </summary>
    bool CheckResources()
    {
        if (!m_bMatCreated)
        {
            CheckShaderAndCreateMaterial(ref ppShader, ref ppMat);
            // Runs only on calls made before the material exists. It clears eye adaptation first,
            // so the enable step below decides the final state in the same call.
            Shader.DisableKeyword("WITH_EYE_ADAPTATION");
        }

        int luminanceSize = (int)(Screen.width / 8.0f);
        int luminanceSizeY = (int)(Screen.height / 8.0f);
        if (UseEyeAdaptation)
        {
            if (currLuminance == null)
            {
                // 1x1 target with a 32-bit depth buffer. Each of the three luminance textures is
                // created once and kept, not taken from the temporary pool.
                currLuminance = new RenderTexture(1, 1, 32, RenderTextureFormat.ARGB32);
                currLuminance.wrapMode = TextureWrapMode.Clamp;
                currLuminance.useMipMap = false;
                currLuminance.Create();
            }

            if (prevLuminance == null)
            {
                prevLuminance = new RenderTexture(1, 1, 32, RenderTextureFormat.ARGB32);
                prevLuminance.wrapMode = TextureWrapMode.Clamp;
                prevLuminance.useMipMap = false;
                prevLuminance.Create();
            }

            if (avgLuminance == null)
            {
                avgLuminance = new RenderTexture(1, 1, 32, RenderTextureFormat.ARGB32);
                avgLuminance.wrapMode = TextureWrapMode.Clamp;
                avgLuminance.useMipMap = false;
                avgLuminance.Create();
            }
            // Enabled again on every frame while UseEyeAdaptation is true.
            Shader.EnableKeyword("WITH_EYE_ADAPTATION");
        }
        return m_bMatCreated;
    }
    /// <summary>
    /// Brightness, gamma and saturation go to the combine pass as _SceneParams (x, y, z, with w set
    /// to 0). The color goes as _SceneColorize.
    /// </summary>
    public Color SceneColorize = Color.white;           // scene color mod
    public float SceneGamma = 1.0f;
    public float SceneBrightness = 1.0f;
    public float SceneSaturation = 1.0f;

    /// <summary>
    /// Above zero, it enables the dirt flare blur and binds _DirtFlare and _FlareMultiplier. At
    /// zero or below it can switch on the WITHOUT_LENS_FLARE keyword.
    /// </summary>
    public float FlareMultiplier = 2;

    /// <summary>
    /// Turned into a UV step for the bokeh passes. At 0.3 on a 16:9 screen, x = 0.3/512 ≈ 0.00059
    /// and y = 0.3/(512/1.778) ≈ 0.00104.
    /// </summary>
    public float BokehSize = 0.3f;
    [Range(1f, 4f)]
    public int m_BokehDownscaleFactor = 1;
    /// <summary>
    /// Blur iterations for both the combined bloom/DOF path and the non-bokeh DOF path.
    /// </summary>
    public int BokehIterations = 1;
    [Range(-1f, 1f)]
    public float DofFocusDistance = 0.5f;
    /// <summary>
    /// Sent as _BloomDOFParams.y. It is reduced by 1 when the bokeh path is not active.
    /// </summary>
    public float DofApature = 1f;
    public float FocusSpeed = 5f;
    private float CurrentFocusDistance = 1f;
    public Color DOFMaskColor = Color.black;

    public bool UseGodRays = true;
    public float GodRaysExposure = 2.2f;
    public float GodRaysLength = 0.35f;

    public float EyeAdaptationMiddleGrey = 0.35f;
    public float White = 1.0f;

    /// <summary>
    /// Name looked up by CopyValuesFromGameCam.
    /// </summary>
    public string GameCamName = "Game Camera";
    public int m_iDownscaleFactor = 2;

    /// <summary>
    /// Scratch vector shared by every _Parameter upload. Each pass resets all four components
    /// before SetVector, because values left by an earlier pass would otherwise carry over.
    /// </summary>
    Vector4 tempVector = Vector4.zero;

    /// <summary>
    /// Blur target size. OnRenderImage recomputes it every frame before any temporary is taken.
    /// </summary>
    int iScreenWidth = 128;
    int iScreenHeight = 128;

    void Awake()
    {
        // This setting covers the whole application, not only this camera.
        Application.targetFrameRate = 500;
    }

    /// <summary>
    /// Acts only on game cameras. It sets global keyword pairs, so every material using these
    /// keywords is affected, not just ppMat. It also changes fields: UseDOF and UseFlares are
    /// cleared outside menu levels, and UseBloom is forced on while depth of field is active.
    /// </summary>
    void SetShaderKeywords()
    {
        if (IsGameCam)
        {
            // WITHOUT_LENS_FLARE is chosen only when FlareMultiplier is at or below zero and dirt
            // flares are allowed. In every other case WITH_LENS_FLARE is enabled.
            if (FlareMultiplier <= 0 && QualityLevel.m_bUseDirtFlares)
            {
                Shader.EnableKeyword("WITHOUT_LENS_FLARE");
                Shader.DisableKeyword("WITH_LENS_FLARE");
            }
            else
            {
                Shader.EnableKeyword("WITH_LENS_FLARE");
                Shader.DisableKeyword("WITHOUT_LENS_FLARE");
            }

            // killing pp in all other levels since these all hooked to game cam
            if (QualityLevel.m_bUseDOFOnlyInMenu)
            {
                // This runs before the DOF test below, so the DOF and flare keywords see the
                // cleared flags in the same call.
                if (!IsMenuLevel)
                {
                    UseDOF = false;
                    UseFlares = false;
                }
            }
            if (UseDOF && QualityLevel.m_bUseDof)
            {
                // Forcing bloom on here comes before the bloom keyword test, so WITH_BLOOM also
                // follows DOF.
                UseBloom = true;
                Shader.EnableKeyword("WITH_DOF");
                Shader.DisableKeyword("NO_DOF");
            }
            else
            {
                Shader.DisableKeyword("WITH_DOF");
                Shader.EnableKeyword("NO_DOF");
            }

            if (UseBloom && QualityLevel.m_bUseBloom)
            {
                Shader.EnableKeyword("WITH_BLOOM");
            }
            else
            {
                Shader.DisableKeyword("WITH_BLOOM");
            }

            if (UseGodRays && GodRaysExposure > 0 && QualityLevel.m_bUseGodRays)
            {
                Shader.EnableKeyword("WITH_GOD_RAYS");
            }
            else
            {
                Shader.DisableKeyword("WITH_GOD_RAYS");
            }

            if (UseFlares && QualityLevel.m_bUseLensFlares)
            {
                Shader.EnableKeyword("WITH_FLARES");
                Shader.DisableKeyword("NO_FLARES");
            }
            else
            {
                Shader.EnableKeyword("NO_FLARES");
                Shader.DisableKeyword("WITH_FLARES");
            }
            // Uses the non-short-circuit & on bools. The combined path is chosen only when all
            // three flags are true.
            m_bUseCombinedBloomDOF = QualityLevel.m_bUseCombinedBloomDOF & UseDOF & QualityLevel.m_bUseDof;
            if (m_bUseCombinedBloomDOF)
            {
                Shader.EnableKeyword("DOF_WITH_BLOOM");
                Shader.DisableKeyword("DOF_WITHOUT_BLOOM");
            }
            else
            {
                Shader.DisableKeyword("DOF_WITH_BLOOM");
                Shader.EnableKeyword("DOF_WITHOUT_BLOOM");
            }
            // This keyword is enabled on every call, with no matching disable.
            Shader.EnableKeyword("WITH_OTHER");

            if (UseHeatHaze && QualityLevel.m_bUseHeatHaze)
            {
                Shader.EnableKeyword("HEAT_HAZE_ON");
                Shader.DisableKeyword("HEAT_HAZE_OFF");
            }
            else
            {
                Shader.EnableKeyword("HEAT_HAZE_OFF");
                Shader.DisableKeyword("HEAT_HAZE_ON");
            }
        }
    }

    void Start()
    {
        // The inspector value is always overridden. Flares come back only if a copy method later
        // takes UseFlares from a game camera.
        UseFlares = false;
        // Below quality level 2, or outside a menu level when post-processing is limited to menus,
        // the component disables itself and never loads the shader.
        if (Globals.m_iQualityLevel < 2 || (QualityLevel.m_bUsePPOnlyInMenu && !IsMenuLevel))
        {
            enabled = false;
            return;
        }

        ppShader = Resources.Load("Shaders/Custom/New_Shaders/MobileBloomDOF", typeof(Shader)) as Shader;
        if (ppShader == null)
        {
            enabled = false;
            return;
        }

        // Optional. Without it m_tSun stays null and the god ray step in OnRenderImage is skipped.
        sunObj = GameObject.Find("GodRaysSource");

        CurrentFocusDistance = 1f;
        iUnfocusCount = 0;
        if (sunObj != null)
        {
            m_tSun = sunObj.transform;
        }

       
        // Sets the eye adaptation keyword before SetShaderKeywords, which never touches it.
        if (UseEyeAdaptation)
        {
            Shader.EnableKeyword("WITH_EYE_ADAPTATION");
        }
        else
        {
            Shader.DisableKeyword("WITH_EYE_ADAPTATION");
        }
        SetShaderKeywords();
    }

    /// <summary>
    /// a_fAmount is given in hundredths. Amount 5 over 0.5 s gives a peak offset of 0.05, reduced
    /// by 0.1 per second. With a duration of zero, the coroutine's loop never runs and the
    /// aberration keyword is turned off at once.
    /// </summary>
    void Distort(float a_fAmount, float a_fDuration)
    {
        m_fDistortTime = a_fDuration;
        m_fDistortAmt = a_fAmount / 100.0f;
        m_fSubAmt = m_fDistortAmt / m_fDistortTime;
        Shader.EnableKeyword("USE_CHROMATIC_ABERRATION");
        StartCoroutine("ProcessDistortation");
        Shader.EnableKeyword("WITH_LENS_FLARE");
    }

    /// <summary>
    /// Per-frame random offset, with x and y each drawn from ±m_fDistortAmt.
    /// </summary>
    Vector4 m_vAbbAmt = Vector4.zero;
    /// <summary>
    /// Each frame it subtracts deltaTime from the remaining time, picks a new random offset and
    /// shrinks the amount. The yield waits one frame. When the time runs out, chromatic aberration
    /// is turned off.
    /// </summary>
    IEnumerator ProcessDistortation()
    {
        while (m_fDistortTime > 0.0f)
        {
            m_fDistortTime -= Time.deltaTime;
            m_vAbbAmt.x = UnityEngine.Random.Range(-m_fDistortAmt, m_fDistortAmt);
            m_vAbbAmt.y = UnityEngine.Random.Range(-m_fDistortAmt, m_fDistortAmt);
            m_fDistortAmt -= m_fSubAmt * Time.deltaTime;
            yield return 0;
        }
        Shader.DisableKeyword("USE_CHROMATIC_ABERRATION");
    }

    /// <summary>
    /// Makes the next OnRenderImage take the pause blur path.
    /// </summary>
    void OnPause()
    {
        m_bIsPaused = true;
    }

    /// <summary>
    /// Makes the next OnRenderImage take the full effect chain again.
    /// </summary>
    void OnResume()
    {
        m_bIsPaused = false;
    }

    /// <summary>
    /// The tolerance is inclusive. 1.0 and 1.005 count as equal with the default of 0.01, while 1.0
    /// and 1.02 do not.
    /// </summary>
    bool IsNearlyEqual(float a, float b, float tolerance=0.01f)
    {
        if (Mathf.Abs(a - b) <= tolerance)
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// Unity calls this after the camera renders, with the frame in a_Src. Every temporary taken
    /// from the pool here is released before returning, and the final pass is always a Blit into
    /// a_Dest.
    /// </summary>
    void OnRenderImage(RenderTexture a_Src, RenderTexture a_Dest)
    {
        // if we are not creating everything etc or if performance level doesnt permit any PP
        if (!CheckResources() || Globals.m_iQualityLevel < 2 || (QualityLevel.m_bUsePPOnlyInMenu && !IsMenuLevel))
        {
            // Copies the frame through unchanged. Once the component is disabled, Unity stops
            // calling this, and nothing here turns it back on.
            Graphics.Blit(a_Src, a_Dest);
            enabled = false; //killing post processing completely for now
            return;
        }

        // set performnace for very high qaulity on all devices
	    bool bVeryHighQuality = QualityLevel.m_bVeryHighQuality;

        // Local copy, so the low quality blur size never overwrites the inspector value.
        float tempBloomBlurSize = BloomBlurSize;

        if (bVeryHighQuality)
        {
            // Quarter resolution. For example, 1920x1080 gives 480x270.
            iScreenWidth = Screen.width / 4;
            iScreenHeight = Screen.height / 4;
        }
        else
        {
            // Fixed height of 128, with width set by the aspect ratio, capped at 256. At 1920x1080
            // the ratio is 1.778, so the width is 227.
            float fRatio = (float)Screen.width / (float)Screen.height;
            iScreenHeight = 128;
            iScreenWidth = (int)(iScreenHeight * Mathf.Abs(Mathf.Min(256, fRatio)));
            tempBloomBlurSize = BlurSizeLowQuality;
        }

        // The frame is shrunk, then blurred vertically and horizontally twice, ping-ponging
        // between tempRT and tempRT2. The final pause pass reads the full frame together with the
        // blurred copy bound as _BlurTexture.
        if (m_bIsPaused)
        {
            RenderTexture tempScreenRT = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
            
            Graphics.Blit(a_Src, tempScreenRT, ppMat, m_iPostPass_Downsample);   // first the original big rt is downsampled

            RenderTexture tempRT = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);

            RenderTexture tempRT2 = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);

            tempVector.x = m_fPauseScreenBlurSize;
            tempVector.y = 0f;
            tempVector.z = BloomThreshold;
            tempVector.w = BloomIntensity;
            ppMat.SetVector("_Parameter", tempVector);
            Graphics.Blit(tempScreenRT, tempRT, ppMat, m_iPostPass_VertBlur);
            
            Graphics.Blit(tempRT, tempRT2, ppMat, m_iPostPass_HorzBlur);

            Graphics.Blit(tempRT2, tempRT, ppMat, m_iPostPass_VertBlur);

            // Tells Unity the old contents are not needed before the texture is overwritten.
            tempRT2.DiscardContents();

            Graphics.Blit(tempRT, tempRT2, ppMat, m_iPostPass_HorzBlur);

            ppMat.SetTexture("_BlurTexture", tempRT2);

            ppMat.SetColor("_PauseScreenTint", PauseScreenTint);

            Graphics.Blit(a_Src, a_Dest, ppMat, m_iPostPass_PauseBlur);

            RenderTexture.ReleaseTemporary(tempRT2);
            RenderTexture.ReleaseTemporary(tempScreenRT);
            RenderTexture.ReleaseTemporary(tempRT);

        }
        else
        {
            // God rays need a positive exposure in addition to the toggle.
            bool bUseGodRays = UseGodRays && GodRaysExposure > 0.0f;
            tempVector.x = tempBloomBlurSize;
            tempVector.y = 0f;
            tempVector.z = BloomThreshold;
            tempVector.w = BloomIntensity;

            // Despite the name, this is one sixteenth of the screen: 1920x1080 gives 120x67. Only
            // the dirt flare target tempRT4 uses it.
            int iQuarterWidth = (int)(Screen.width / 16.0f);
            int iQuarterHeight = (int)(Screen.height / 16.0f);

            // The shrunken frame that most branches below use as their input.
            RenderTexture screenQuarter = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
            
            Graphics.Blit(a_Src, screenQuarter, ppMat, m_iPostPass_Downsample);
            
            // Result slots, as the code uses them: tempRT1 is the bright mask, tempRT2 bloom,
            // tempRT3 flare, tempRT4 dirt flare, tempRT5 DOF, tempRT6 heat haze. Each stays null
            // unless a branch takes a texture for it, and the releases at the end check for null.
            RenderTexture tempRT1 = null;
            RenderTexture tempRT2 = null;
            RenderTexture tempRT3 = null;
            RenderTexture tempRT4 = null;
            RenderTexture tempRT5 = null;
            RenderTexture tempRT6 = null;
            // The combined path skips the separate bloom blur. It blurs screenQuarter with a fixed
            // size of 0.75 into tempRT5, which later serves as _BokehRT.
            if (m_bUseCombinedBloomDOF)
            {
                tempRT5 = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                RenderTexture temp = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                temp.filterMode = FilterMode.Bilinear;

                for (int i = 0; i < BokehIterations; ++i)
                {
                    tempVector.x = 0.75f;
                    tempVector.y = 0f;
                    tempVector.z = 0f;
                    tempVector.w = 0f;
                    ppMat.SetVector("_Parameter", tempVector);

                    // The first iteration reads screenQuarter. Later ones read the previous
                    // tempRT5 result, which is discarded after being copied so it can be
                    // overwritten.
                    if (i == 0)
                    {
                        Graphics.Blit(screenQuarter, temp, ppMat, m_iPostPass_VertBlur);
                    }
                    else
                    {
                        temp.DiscardContents();
                        Graphics.Blit(tempRT5, temp, ppMat, m_iPostPass_VertBlur);
                        tempRT5.DiscardContents();
                    }

                    tempVector.x = 0.75f;
                    tempVector.y = 0f;
                    tempVector.z = 0f;
                    tempVector.w = 0f;
                    ppMat.SetVector("_Parameter", tempVector);
                    Graphics.Blit(temp, tempRT5, ppMat, m_iPostPass_HorzBlur);
                }

                RenderTexture.ReleaseTemporary(temp);

                // In this path, flares also need dirt flares enabled, unlike the separate path
                // below.
                if (UseFlares && QualityLevel.m_bUseLensFlares && QualityLevel.m_bUseDirtFlares)
                {
                    tempVector.x = tempBloomBlurSize;
                    tempVector.y = 0f;
                    tempVector.z = BloomThreshold;
                    tempVector.w = BloomIntensity;
                    tempRT1 = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                    ppMat.SetVector("_Parameter", tempVector);
                    // The mask pass uses the threshold and intensity in _Parameter.z and w to fill
                    // tempRT1, which is where the flare blur starts.
                    Graphics.Blit(screenQuarter, tempRT1, ppMat, m_iPostPass_Downsample8Mask);

                    tempRT3 = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                    tempRT3.filterMode = FilterMode.Bilinear;
                   
                    temp = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                    temp.filterMode = FilterMode.Bilinear;

                    for (int i = 0; i < m_iFlareIterations; ++i)
                    {

                        tempVector.x = LensFlareSize * (i * 3 + 1);
                        tempVector.y = FlareIntensity;
                        tempVector.z = BloomThreshold;
                        tempVector.w = BloomIntensity;

                        ppMat.SetVector("_Parameter", tempVector);

                        if (i == 0)
                        {
                            Graphics.Blit(tempRT1, temp, ppMat, m_iPostPass_HorzBlur);
                        }
                        else
                        {
                            temp.DiscardContents();
                            Graphics.Blit(tempRT3, temp, ppMat, m_iPostPass_HorzBlur);
                            tempRT3.DiscardContents();
                        }

                        tempVector.x = LensFlareSize * 2.0f * (i * 2 + 1);
                        tempVector.y = FlareIntensity;
                        tempVector.z = BloomThreshold;
                        tempVector.w = BloomIntensity;
                        ppMat.SetVector("_Parameter", tempVector);
                        Graphics.Blit(temp, tempRT3, ppMat, m_iPostPass_HorzBlur);
                    }

                    RenderTexture.ReleaseTemporary(temp);

                    // One vertical blur of size 18 shrinks the flare result into the
                    // sixteenth-size dirt flare target.
                    if (FlareMultiplier > 0)
                    {
                        tempRT4 = RenderTexture.GetTemporary(iQuarterWidth, iQuarterHeight);
                        tempVector.x = 18f;
                        tempVector.y = FlareIntensity;
                        tempVector.z = BloomThreshold;
                        tempVector.w = BloomIntensity;
                        ppMat.SetVector("_Parameter", tempVector);
                        Graphics.Blit(tempRT3, tempRT4, ppMat, m_iPostPass_VertBlur);
                    }
                }
            }
            else
            {
                // The separate path. It builds the bright mask, then heat haze, bloom, flares and
                // DOF, each on its own.
                tempVector.x = tempBloomBlurSize;
                tempVector.y = 0f;
                tempVector.z = BloomThreshold;
                tempVector.w = BloomIntensity;
                tempRT1 = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                ppMat.SetVector("_Parameter", tempVector);
                Graphics.Blit(screenQuarter, tempRT1, ppMat, m_iPostPass_Downsample8Mask);

                // Pass 27 renders screenQuarter into tempRT6, using the mask texture and the haze
                // transform's viewport position.
                if (m_HeatHazeTransform != null && UseHeatHaze && QualityLevel.m_bUseHeatHaze )
                {
                    tempRT6 = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                    // WorldToViewportPoint gives x and y across the view from 0 to 1, and z as the
                    // distance from the camera in world units.
                    Vector3 vProj = GetComponent<Camera>().WorldToViewportPoint(m_HeatHazeTransform.position); ;
                    ppMat.SetVector("_RobotProjSpacePos", vProj);
                    ppMat.SetFloat("_HeatHazeSizeInvMult", m_fHeatHazeInvMult);
                    ppMat.SetTexture("_HeatHazeMaskTexture", HeatHazeMaskTexture);
                    Graphics.Blit(screenQuarter, tempRT6, ppMat, 27);
                }

                if (UseBloom)
                {
                    tempRT2 = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                    tempRT2.filterMode = FilterMode.Bilinear;
                    RenderTexture temp = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                    temp.filterMode = FilterMode.Bilinear;

                    // The ping-pong matches the DOF loop: the first read is from tempRT1, later
                    // reads are from tempRT2.
                    for (var i = 0; i < m_iBloomIterations; i++)
                    {
                        tempVector.x = tempBloomBlurSize;
                        tempVector.y = FlareIntensity;
                        tempVector.z = BloomThreshold;
                        tempVector.w = BloomIntensity;
                        ppMat.SetVector("_Parameter", tempVector);

                        if (i == 0)
                        {
                            Graphics.Blit(tempRT1, temp, ppMat, m_iPostPass_VertBlur);
                        }
                        else
                        {
                            temp.DiscardContents();
                            Graphics.Blit(tempRT2, temp, ppMat, m_iPostPass_VertBlur);
                            tempRT2.DiscardContents();
                        }

                        tempVector.x = tempBloomBlurSize;
                        tempVector.y = FlareIntensity;
                        tempVector.z = BloomThreshold;
                        tempVector.w = BloomIntensity;
                        ppMat.SetVector("_Parameter", tempVector);

                        Graphics.Blit(temp, tempRT2, ppMat, m_iPostPass_HorzBlur);
                    }

                    RenderTexture.ReleaseTemporary(temp);

                    // Flares blur the bright mask in tempRT1, not the bloom result.
                    if (UseFlares && QualityLevel.m_bUseLensFlares)
                    {
                        tempRT3 = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                        tempRT3.filterMode = FilterMode.Bilinear;
                        temp = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                        temp.filterMode = FilterMode.Bilinear;

                        for (int i = 0; i < m_iFlareIterations; ++i)
                        {

                            tempVector.x = LensFlareSize * (i * 3 + 1);
                            tempVector.y = FlareIntensity;
                            tempVector.z = BloomThreshold;
                            tempVector.w = BloomIntensity;

                            ppMat.SetVector("_Parameter", tempVector);

                            if (i == 0)
                            {
                                Graphics.Blit(tempRT1, temp, ppMat, m_iPostPass_HorzBlur);
                            }
                            else
                            {
                                temp.DiscardContents();
                                Graphics.Blit(tempRT3, temp, ppMat, m_iPostPass_HorzBlur);
                                tempRT3.DiscardContents();
                            }

                            tempVector.x = LensFlareSize * 2.0f * (i * 2 + 1);
                            tempVector.y = FlareIntensity;
                            tempVector.z = BloomThreshold;
                            tempVector.w = BloomIntensity;
                            ppMat.SetVector("_Parameter", tempVector);
                            Graphics.Blit(temp, tempRT3, ppMat, m_iPostPass_HorzBlur);
                        }

                        RenderTexture.ReleaseTemporary(temp);

                        // The dirt flare is built from the flare result here.
                        if (FlareMultiplier > 0 && QualityLevel.m_bUseDirtFlares)
                        {
                            tempRT4 = RenderTexture.GetTemporary(iQuarterWidth, iQuarterHeight);
                            tempVector.x = 18f;
                            tempVector.y = FlareIntensity;
                            tempVector.z = BloomThreshold;
                            tempVector.w = BloomIntensity;
                            ppMat.SetVector("_Parameter", tempVector);
                            Graphics.Blit(tempRT3, tempRT4, ppMat, m_iPostPass_VertBlur);
                        }
                    }
                    else if (FlareMultiplier > 0 && QualityLevel.m_bUseDirtFlares)
                    {
                        tempRT4 = RenderTexture.GetTemporary(iQuarterWidth, iQuarterHeight);
                        temp = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                        temp.filterMode = FilterMode.Bilinear;

                        tempVector.x = 12f;
                        tempVector.y = FlareIntensity;
                        tempVector.z = BloomThreshold;
                        tempVector.w = BloomIntensity;

                        ppMat.SetVector("_Parameter", tempVector);

                        Graphics.Blit(tempRT2, temp, ppMat, m_iPostPass_VertBlur);

                        tempVector.x = 12f;
                        tempVector.y = FlareIntensity;
                        tempVector.z = BloomThreshold;
                        tempVector.w = BloomIntensity;
                        ppMat.SetVector("_Parameter", tempVector);
                        Graphics.Blit(temp, tempRT4, ppMat, m_iPostPass_HorzBlur);
                        RenderTexture.ReleaseTemporary(temp);
                    }
                }

                // Runs only in the separate path. The combined path has already filled tempRT5.
                if (UseDOF && QualityLevel.m_bUseDof)
                {
                    // we can check whether fast blur should be enabled
                    if (UseBokehDOF && QualityLevel.m_bUseBokehDOF)
                    {
                        // Bokeh works at full or half screen resolution rather than at
                        // iScreenWidth.
                        m_BokehDownscaleFactor = QualityLevel.m_bUseHQBokeh ? 1 : 2;
                        int iScreenXScaled = Screen.width / m_BokehDownscaleFactor;
                        int iScreenYScaled = Screen.height / m_BokehDownscaleFactor;
                       
                        RenderTexture bigMask = null;
                        ppMat.SetColor("_DOFMaskColor", DOFMaskColor);
                        bigMask = RenderTexture.GetTemporary(iScreenXScaled, iScreenYScaled);
                        // Writes the mask of the full frame, using _DOFMaskColor, into bigMask.
                        // Every bokeh pass starts from this mask.
                        Graphics.Blit(a_Src, bigMask, ppMat, m_iPostPass_DownsampleRobotMask);

                        tempRT5 = RenderTexture.GetTemporary(iScreenXScaled, iScreenYScaled);
                        RenderTexture temp = RenderTexture.GetTemporary(iScreenXScaled, iScreenYScaled);

                        float fRatio = (float)Screen.width / (float)Screen.height;

                        tempVector.x = BokehSize / 512f;
                        tempVector.y = BokehSize / (512.0f / fRatio);
                        tempVector.z = 0f;
                        tempVector.w = 1f;
                        ppMat.SetVector("_Parameter", tempVector);
                        // Three passes follow: UpBlur into temp, LeftDownBlur from bigMask with
                        // temp bound as _VertBlurRT, and FinalBokeh into tempRT5. All three use
                        // the same _Parameter.
                        Graphics.Blit(bigMask, temp, ppMat, m_iPostPass_UpBlur);
                        
                        RenderTexture quaterTemp2 = RenderTexture.GetTemporary(iScreenXScaled, iScreenYScaled);
                        
                        ppMat.SetTexture("_VertBlurRT", temp);
                        ppMat.SetVector("_Parameter", tempVector);
                        Graphics.Blit(bigMask, quaterTemp2, ppMat, m_iPostPass_LeftDownBlur);
                        
                        ppMat.SetTexture("_VertBlurRT", temp);
                        ppMat.SetVector("_Parameter", tempVector);
                        Graphics.Blit(quaterTemp2, tempRT5, ppMat, m_iPostPass_FinalBokeh);

                        RenderTexture.ReleaseTemporary(temp);
                        RenderTexture.ReleaseTemporary(quaterTemp2);
                        RenderTexture.ReleaseTemporary(bigMask);
                    }
                    else
                    {
                        RenderTexture screen1_4th = null;
                        // When not in very high quality, screenQuarter is only 128 pixels high, so
                        // a true quarter-screen copy is made as the source for the DOF blur.
                        if (!bVeryHighQuality)
                        {
                             screen1_4th = RenderTexture.GetTemporary(Screen.width / 4, Screen.height / 4);
                             Graphics.Blit(a_Src, screen1_4th, ppMat, m_iPostPass_Downsample);
                        }
                        // step 3 perform dof
                        tempRT5 = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                        RenderTexture temp = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                        temp.filterMode = FilterMode.Bilinear;

                        for (int i = 0; i < BokehIterations; ++i)
                        {
                            tempVector.x = DofBlurSize;
                            tempVector.y = 0f;
                            tempVector.z = 0f;
                            tempVector.w = 0f;
                            ppMat.SetVector("_Parameter", tempVector);

                            if (i == 0)
                            {
                                // Only the first iteration reads the chosen source. Later ones
                                // ping-pong through tempRT5.
                                Graphics.Blit(bVeryHighQuality ? screenQuarter : screen1_4th, temp, ppMat, m_iPostPass_VertBlur);
                            }
                            else
                            {
                                temp.DiscardContents();
                                Graphics.Blit(tempRT5, temp, ppMat, m_iPostPass_VertBlur);
                                tempRT5.DiscardContents();
                            }

                            tempVector.x = DofBlurSize;
                            tempVector.y = 0f;
                            tempVector.z = 0f;
                            tempVector.w = 0f;
                            ppMat.SetVector("_Parameter", tempVector);
                            Graphics.Blit(temp, tempRT5, ppMat, m_iPostPass_HorzBlur);

                            // The quarter copy is no longer needed after the first iteration, so
                            // it is released and nulled. SafeReleaseRT after the loop then
                            // releases it only when BokehIterations is zero.
                            if (screen1_4th != null)
                            {
                                RenderTexture.ReleaseTemporary(screen1_4th);
                                screen1_4th = null;
                            }
                        }

                        SafeReleaseRT(ref screen1_4th);
                        RenderTexture.ReleaseTemporary(temp);
                    }
                }
            }
            RenderTexture tempRT5g = null;
            // Sun position goes in as viewport and world coordinates. The passes are: 10 from
            // screenQuarter, then the ray march, then two runs of pass 8 ping-ponged through
            // tempRT4g. The result stays in tempRT5g.
            if (bUseGodRays && m_tSun != null && QualityLevel.m_bUseGodRays)
            {
                // step 3 perform ray marching for god rays
                RenderTexture tempRT4g = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                tempRT5g = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                RenderTexture temp4 = RenderTexture.GetTemporary(iScreenWidth, iScreenHeight);
                Vector3 vGod = GetComponent<Camera>().WorldToViewportPoint(m_tSun.position); ;
                ppMat.SetVector("vScreenLightPos", vGod);
                ppMat.SetVector("vLightWorldPos", new Vector4(m_tSun.position.x, m_tSun.position.y, m_tSun.position.z, 1));

                ppMat.SetFloat("fDensity", GodRaysLength);
                ppMat.SetFloat("fWeight", 0.5f);

                Vector3 vP1 = m_tSun.transform.position - transform.position;
                Vector3 vP2 = transform.forward;
                vP2.y *= 1f;
                vP1.y *= 1;
                float fAngleBetween = Vector3.Angle(vP2, vP1);
                float fCamFOV = GetComponent<Camera>().fieldOfView / 2;
                // With a 60° field of view the half angle is 30, so exposure drops to zero once
                // the sun is 120° or more from the camera's forward direction.
                if ((150f <= fAngleBetween + fCamFOV))
                {
                    ppMat.SetFloat("fExposure", 0.0f);
                }
                else
                {
                    ppMat.SetFloat("fExposure", GodRaysExposure);
                }

                // The ray passes also receive the full-resolution frame.
                ppMat.SetTexture("_OrigTex", a_Src);
                ppMat.SetFloat("_SunSizeInvMult", 1.50f);
                ppMat.SetTexture("_SunTexture", vignetteTexture);

                Graphics.Blit(screenQuarter, temp4, ppMat, 10);
                Graphics.Blit(temp4, tempRT5g, ppMat, m_iPostPass_GodRay);
                Graphics.Blit(tempRT5g, tempRT4g, ppMat, 8);
                tempRT5g.DiscardContents();
                Graphics.Blit(tempRT4g, tempRT5g, ppMat, 8);

                RenderTexture.ReleaseTemporary(temp4);
                RenderTexture.ReleaseTemporary(tempRT4g);
            }

            // Every block below binds a finished layer for the combine pass. Each uses the same
            // conditions as the branches that built the layer.
            if (UseBloom)
            {
                ppMat.SetTexture("_Bloom", tempRT2);
            }

            if (UseFlares && QualityLevel.m_bUseLensFlares)
            {
                ppMat.SetTexture("_Flare", tempRT3);
                ppMat.SetColor("_FlareColor", m_cFlareColor);
            }

            if (FlareMultiplier > 0 && QualityLevel.m_bUseDirtFlares)
            {
                ppMat.SetTexture("_DirtFlare", tempRT4);
                ppMat.SetFloat("_FlareMultiplier", FlareMultiplier);
                ppMat.SetTexture("_DirtLensFlare", DirtLensFlareTexture);
            }

            if (UseDOF && QualityLevel.m_bUseDof)
            {
                ppMat.SetTexture("_BokehRT", tempRT5);
            }
            // also doing color grading in post process
            if (UseColorGrading)
            {
                // The LUT is treated as 16 entries per channel, with 15, the last index, as the
                // clamp.
                ppMat.SetTexture("_LUTexture", ColorGradingLUT);
                ppMat.SetVector("_ColorTableClamp", new Vector3(15f, 15f, 15f));

                ppMat.SetFloat("_ColorTableElements", 16f); // 16
                ppMat.SetFloat("_ColorTableScale", 16f); // 16
            }
            if (m_HeatHazeTransform != null && UseHeatHaze && QualityLevel.m_bUseHeatHaze)
            {
                ppMat.SetTexture("_HeatHazeMaskedBuffer", tempRT6);
                ppMat.SetTexture("_HeatHazeTexture", HeatHazeTexture);
            }
            // Packs focus distance, aperture, bloom intensity and flare intensity into x, y, z and
            // w.
            ppMat.SetVector("_BloomDOFParams", new Vector4(DofFocusDistance,
                        ((UseBokehDOF && QualityLevel.m_bUseBokehDOF) ? DofApature : DofApature - 1), BloomIntensity, FlareIntensity));
            if (UseGodRays && QualityLevel.m_bUseGodRays)
            {
                // tempRT5g is still null when the sun is missing or the exposure is zero.
                ppMat.SetTexture("_GodRaysOutput", tempRT5g);
            }
            Vector4 vSceneParams = new Vector4(SceneBrightness, SceneGamma, SceneSaturation, 0);
            ppMat.SetVector("_SceneParams", vSceneParams);
            ppMat.SetColor("_SceneColorize", SceneColorize);
            // The combine pass reads the original frame plus every texture bound above and writes
            // the final image.
            Graphics.Blit(a_Src, a_Dest, ppMat, m_iPostPass_Combine);

            // Only the slots a branch actually filled are released.
            if (tempRT2 != null)
            {
                RenderTexture.ReleaseTemporary(tempRT2);
            }
            if (tempRT3 != null)
            {
                RenderTexture.ReleaseTemporary(tempRT3);
            }
            if (tempRT4 != null)
            {
                RenderTexture.ReleaseTemporary(tempRT4);
            }
            if (tempRT5 != null)
            {
                RenderTexture.ReleaseTemporary(tempRT5);
            }
            if (tempRT5g != null)
            {
                RenderTexture.ReleaseTemporary(tempRT5g);
            }
            if (tempRT6 != null)
            {
                RenderTexture.ReleaseTemporary(tempRT6);
            }
            RenderTexture.ReleaseTemporary(tempRT1);
            RenderTexture.ReleaseTemporary(screenQuarter);
        }
    }
}
