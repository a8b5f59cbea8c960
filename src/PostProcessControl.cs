/*
 * An on-screen debug panel for switching the scene's PostProcessing components at runtime.
 * Initialize gathers every PostProcessing component and copies the first one's settings into local
 * flags. Each toggle button then flips a flag, and SetPPSettings writes all flags to every
 * component and sets the matching global shader keywords. The toggles appear only after Initialize
 * has found a component, and OnDisable drops the cache so Initialize must be pressed again.
 */
using UnityEngine;

public class PostProcessControl : MonoBehaviour 
{
	PostProcessing[] pp;

	bool	bUseBloom;
	bool	bUseDOF;
	bool	bUseGodRays;
	bool	bUseLensFlare;

	bool	bUseCombined;
	bool	bUseBokeh;

	float	LensFlareMultiplier;
	float	origLensFlareMultiplier;

	bool	bUseOrigGodRays;

	bool	bInitialized;

	// Use this for initialization
	void Start () 
	{
		// The panel survives scene loads; press Intialize after a load to pick up that scene's
		// components.
		DontDestroyOnLoad( gameObject );	
	}
	

	void OnGUI()
	{
		if( GUI.Button(new Rect(10, 10, 100, 60), "Enable PP") )
		{
			SetPostProcess( true );
		}

		if( GUI.Button(new Rect(200, 10, 100, 60), "Disable PP") )
		{
			SetPostProcess( false );
		}

		if( GUI.Button(new Rect(400, 10, 100, 60), "Intialize") )
		{
			Initialize();
		}


		if( bInitialized )
		{
			if( GUI.Button(new Rect(10, 100, 150, 50), "Bloom: "+bUseBloom) )
			{
				bUseBloom = !bUseBloom;

				// Turning bloom off also clears DOF, lens flare and the dirt multiplier; turning
				// it back on does not restore them.
				if( !bUseBloom )
				{
					bUseDOF = false;
					bUseLensFlare =false;
					LensFlareMultiplier = 0;
				}

				SetPPSettings();
			}

			// This button is shown only if the first component had god rays on when Initialize
			// ran.
			if( bUseOrigGodRays && GUI.Button(new Rect(10, 160, 150, 50), "GodRays: "+bUseGodRays) )
			{
				bUseGodRays = !bUseGodRays;
				SetPPSettings();
			}

			if( GUI.Button(new Rect(10, 220, 150, 50), "DOF: "+bUseDOF) )
			{
				bUseDOF = !bUseDOF;
				SetPPSettings();
			}

			if( GUI.Button(new Rect(10, 280, 150, 50), "LensFlare: "+bUseLensFlare) )
			{
				bUseLensFlare = !bUseLensFlare;
				SetPPSettings();
			}

			if( GUI.Button(new Rect(10, 340, 150, 50), "DirtLensFlare: "+LensFlareMultiplier) )
			{
				// This toggles between 0 and the value read at Initialize; if that value was 0,
				// the button has no effect.
				LensFlareMultiplier = (LensFlareMultiplier == 0) ? origLensFlareMultiplier :0;
				SetPPSettings();
			}

			if( GUI.Button(new Rect(10, 400, 150, 50), "Bokeh: "+bUseBokeh) )
			{
				bUseBokeh = !bUseBokeh;
				SetPPSettings();
			}

			if( GUI.Button(new Rect(10, 460, 150, 50), "Combined: "+bUseCombined) )
			{
				bUseCombined = !bUseCombined;
				SetPPSettings();
			}
		}
	}

	void SetPPSettings()
	{
		// Does nothing before Initialize. If Initialize found no components, pp is an empty array
		// and only the keywords change.
		if( pp == null)
			return ;

		for(int i=0; i<pp.Length; i++)
		{
			pp[i].UseBloom = bUseBloom;
			pp[i].UseDOF = bUseDOF;
			pp[i].UseGodRays= bUseGodRays;

			pp[i].FlareMultiplier = LensFlareMultiplier;
			pp[i].UseFlares = bUseLensFlare;

			pp[i].m_bUseCombinedBloomDOF = bUseCombined;
			pp[i].UseBokehDOF = bUseBokeh;
		}

		// Most features use a pair of keywords, with one enabled and the other disabled.
		if(LensFlareMultiplier <=0 )
		{
			Shader.EnableKeyword ("WITHOUT_LENS_FLARE");
			Shader.DisableKeyword ("WITH_LENS_FLARE");
		}
		else
		{
			Shader.EnableKeyword ("WITH_LENS_FLARE");
			Shader.DisableKeyword ("WITHOUT_LENS_FLARE");
		}

		if( bUseDOF)
		{
			Shader.EnableKeyword ("WITH_DOF");
			Shader.DisableKeyword ("NO_DOF");
		}
		else
		{
			Shader.DisableKeyword ("WITH_DOF");
			Shader.EnableKeyword ("NO_DOF");
		}
		
		if( bUseBloom )
		{
			Shader.EnableKeyword ("WITH_BLOOM");
		}
		else
		{
			Shader.DisableKeyword ("WITH_BLOOM");
		}
			
		if( bUseGodRays)
		{
			Shader.EnableKeyword ("WITH_GOD_RAYS");
		}
		else
		{
			Shader.DisableKeyword ("WITH_GOD_RAYS");
		}

		if( bUseLensFlare)
		{
			Shader.EnableKeyword ("WITH_FLARES");
			Shader.DisableKeyword ("NO_FLARES");
		}
		else
		{
			Shader.EnableKeyword ("NO_FLARES");
			Shader.DisableKeyword ("WITH_FLARES");
		}

		if(bUseCombined)
		{
			Shader.EnableKeyword("DOF_WITH_BLOOM");
			Shader.DisableKeyword("DOF_WITHOUT_BLOOM");
		}
		else
		{
			Shader.DisableKeyword("DOF_WITH_BLOOM");
			Shader.EnableKeyword("DOF_WITHOUT_BLOOM");
		}

		// WITH_OTHER is enabled whatever the flags are.
		Shader.EnableKeyword ("WITH_OTHER");

	}
	
	void Initialize()
	{
		pp = FindObjectsOfType<PostProcessing>();

		// With no components found, bInitialized stays false and the toggles stay hidden.
		if( pp.Length >0 )
		{
			bInitialized =true;

			bUseBloom = pp[0].UseBloom;
			bUseDOF =pp[0].UseDOF;
			bUseGodRays = pp[0].UseGodRays;

			LensFlareMultiplier = pp[0].FlareMultiplier;
			bUseLensFlare = pp[0].UseFlares;

			origLensFlareMultiplier = pp[0].FlareMultiplier;

			bUseCombined = pp[0].m_bUseCombinedBloomDOF;
			bUseBokeh = pp[0].UseBokehDOF;

			bUseOrigGodRays = pp[0].UseGodRays;
		}
	}

	void OnDisable() 
	{
		pp = null;
		bInitialized = false;
	}
	
	void SetPostProcess(bool bStatus)
	{
		if( pp == null)
			return ;
			
		for(int i=0; i<pp.Length; i++)
		{
			pp[i].enabled = bStatus;
		}

	}
}
