/*
 * Switches the materials on a robot's mesh renderers to one elemental shader variant through
 * shader keywords, then drives global shader floats and textures to show the effect. In tag mode
 * outside the menu scene, StartEffect applies the look at once. Otherwise it runs a coroutine
 * chain: Transform flips keywords one renderer per frame, a per-element Start...VFX coroutine
 * starts particles and binds textures, and a Dissolve coroutine ramps a global value to 1 before
 * calling the stored finish callback. The values are set through Shader.SetGlobal, so they reach
 * every shader that reads those properties, not only this robot.
 */
using UnityEngine;
using System.Collections;

public class TransformPart : MonoBehaviour{
	
	private const float fTransformToBlackRate = 2;
	private const float fTransformToFireRate = 2;
	
	public DynamicVFX dynamicVFX;

	public GameObject robotObject;
	/// <summary>
	/// StartEffect fills this array and StopEffect reuses it, so StopEffect does nothing until
	/// StartEffect has run with a robotObject.
	/// </summary>
	MeshRenderer[] robotMeshRenderers;
	
	private Material[] sharedMaterials;
		
	public delegate void OnEffectFinished();
	/// <summary>
	/// Called only at the end of a Dissolve coroutine on the animated path; the instant
	/// ConvertToElemental path never calls it.
	/// </summary>
	private OnEffectFinished onEffectFinished;
		
	public Texture2D FireTexture;
	public Texture2D IceTexture1;
	public Texture2D IceTexture2;
	public Texture2D IceTexture3;

	public Texture2D ElectricTexture;
	public Texture2D DarkMatterTexture;

	/// <summary>
	/// These progress values are written into the global shader floats; m_fBlackAlpha serves both
	/// the dissolve to black and the fire fade-in.
	/// </summary>
	float m_fIceAlpha;
	float m_fElectricAlpha;
	float m_fDarkMatterAlpha;
	float m_fBlackAlpha = 1;
	
	/// <summary>
	/// When true, the timed ramps use unscaled delta time instead of scaled delta time, so they
	/// keep advancing while Time.timeScale is 0.
	/// </summary>
	public bool isRealTime = true;
	
	public void StartEffect(OnEffectFinished del, eElement type,bool enableParticle){
		onEffectFinished = del;
		// Reset so that the fire path starts its dissolve to black from the full value.
		m_fBlackAlpha = 1.0f;
		dynamicVFX.SpawnEffects();
		
		// Without a robotObject, only the VFX are spawned; no keyword change or callback follows.
		if(robotObject!=null){
			robotMeshRenderers = robotObject.GetComponentsInChildren<MeshRenderer>();			
			if((Globals.isTagMode) && Application.loadedLevelName != "Menu3Dscene")
            {
                ConvertToElemental(type);
			}else
			{
				StartCoroutine(Transform(type, enableParticle));
			}
		}
	}
	
	public void StopEffect(){
		StartCoroutine(TransformBackToNormal());
	}
		
	/// <summary>
	/// Turns the fire variant off on every material, handling one renderer per frame.
	/// </summary>
	private IEnumerator TransformBackToNormal(){
		if(robotMeshRenderers != null){
			
			int iCount = 0;
			while(iCount < robotMeshRenderers.Length){
				// Renderer.materials returns this renderer's own material instances, so keyword
				// changes affect only this renderer and not the shared material assets.
				Material[] tempMats = robotMeshRenderers[iCount].materials;
				
				foreach(Material mat in tempMats){
					mat.DisableKeyword("FIRE_ON");
					mat.EnableKeyword("FIRE_OFF");
				}
				
				// Waits one frame per renderer, so the work spreads over as many frames as there
				// are renderers.
				yield return 0;
				iCount++;
			}
		}
	}
	
	
	/// <summary>
	/// Applies the final look at once, with no coroutines. SIMPLE and the other listed element
	/// keywords are disabled before the chosen one is enabled, so only that element keyword stays
	/// on, and the globals go straight to their end values.
	/// </summary>
	public void ConvertToElemental(eElement type)
    {
        switch (type)
        {
            case eElement.FIRE:				
				if(robotMeshRenderers != null){
					
					for(int iCount = 0; iCount < robotMeshRenderers.Length; iCount++){
						Material[] tempMats = robotMeshRenderers[iCount].materials;
						
						foreach(Material mat in tempMats){
							mat.DisableKeyword("SIMPLE");
							mat.DisableKeyword("ICE_ON");
							mat.DisableKeyword("ELECTRIC_ON");
							mat.DisableKeyword("DARKMATTER_ON");
							mat.EnableKeyword("FIRE_ON");									
						}	
					}
						
					// This case sets _DissolveValue and _FireAlpha to 1, the values the animated
					// fire path ends on.
					Shader.SetGlobalFloat("_DissolveValue", 1);
					
					if(FireTexture != null)
						Shader.SetGlobalTexture("_FireTexture", FireTexture);
					
					Shader.SetGlobalFloat("_FireAlpha", 1);
					
				}                
                break;
            case eElement.ICE:
				if(robotMeshRenderers != null){
					for(int iCount = 0; iCount < robotMeshRenderers.Length; iCount++){
						Material[] tempMats = robotMeshRenderers[iCount].materials;
						
						foreach(Material mat in tempMats){
							mat.DisableKeyword("SIMPLE");
							mat.DisableKeyword("FIRE_ON");
							mat.DisableKeyword("ELECTRIC_ON");
							mat.DisableKeyword("DARKMATTER_ON");
							mat.EnableKeyword("ICE_ON");			
						}
					}
					
					// Only IceTexture1 is checked; the other two ice textures are bound whenever
					// it is present.
					if(IceTexture1 != null){
						Shader.SetGlobalTexture("_SnowMask", IceTexture1);
						Shader.SetGlobalTexture("_SnowBaseTex", IceTexture2);
						Shader.SetGlobalTexture("_FrostNormalMap", IceTexture3);
					}
						
					Shader.SetGlobalFloat("_IceDissolveValue", 1);					
				}
			
				break;
			case eElement.ELECTRIC:
				if(robotMeshRenderers != null){
					
					for(int iCount = 0; iCount < robotMeshRenderers.Length; iCount++){
						Material[] tempMats = robotMeshRenderers[iCount].materials;
						
						foreach(Material mat in tempMats){
							mat.DisableKeyword("SIMPLE");
							mat.DisableKeyword("ICE_ON");
							mat.DisableKeyword("FIRE_ON");
							mat.DisableKeyword("DARKMATTER_ON");
							mat.EnableKeyword("ELECTRIC_ON");									
						}	
					}
						
					Shader.SetGlobalFloat("_DissolveValue", 1);
					
					if(ElectricTexture != null)
						Shader.SetGlobalTexture("_ElectricTex", ElectricTexture);
					
					Shader.SetGlobalFloat("_FireAlpha", 1);					
				}
					
				break;
			
			case eElement.DARKMATTER:
				if(robotMeshRenderers != null){
					
					for(int iCount = 0; iCount < robotMeshRenderers.Length; iCount++){
						Material[] tempMats = robotMeshRenderers[iCount].materials;
						
						foreach(Material mat in tempMats){
							mat.DisableKeyword("SIMPLE");
							mat.DisableKeyword("ICE_ON");
							mat.DisableKeyword("FIRE_ON");
							mat.DisableKeyword("ELECTRIC_ON");
							mat.EnableKeyword("DARKMATTER_ON");									
						}	
					}
						
					Shader.SetGlobalFloat("_DissolveValue", 1);
					
					if(DarkMatterTexture != null)
						Shader.SetGlobalTexture("_DarkMatterTex", DarkMatterTexture);
					
					Shader.SetGlobalFloat("_FireAlpha", 1);					
				}
					
				break;					
        }
    }

    private IEnumerator Transform(eElement type,bool enableParticle)
    {
		switch (type)
        {
            case eElement.FIRE:
				// Sets _DissolveValue to m_fBlackAlpha, which StartEffect set to 1, and _FireAlpha
				// to 0 before any keyword is switched.
				Shader.SetGlobalFloat("_DissolveValue", m_fBlackAlpha);
				Shader.SetGlobalFloat("_FireAlpha", 0);
				
				if(robotMeshRenderers != null){
					
					int iCount = 0;
					while(iCount < robotMeshRenderers.Length){
						Material[] tempMats = robotMeshRenderers[iCount].materials;
						
						foreach(Material mat in tempMats){
							mat.DisableKeyword("SIMPLE");
							mat.DisableKeyword("ICE_ON");
							mat.DisableKeyword("ELECTRIC_ON");
							mat.DisableKeyword("DARKMATTER_ON");
							mat.EnableKeyword("FIRE_ON");
						}
						
						yield return 0;
						iCount++;
					}
					
					// Starts only after the last renderer has been switched, so the dissolve
					// begins once every material carries FIRE_ON.
					StartCoroutine(DissolveToBlack(enableParticle));
				}
                
                break;
            case eElement.ICE:
				if(robotMeshRenderers != null){
					
					int iCount = 0;
					while(iCount < robotMeshRenderers.Length){
						Material[] tempMats = robotMeshRenderers[iCount].materials;
						
						foreach(Material mat in tempMats){
							mat.DisableKeyword("SIMPLE");
							mat.DisableKeyword("FIRE_ON");
							mat.DisableKeyword("ELECTRIC_ON");
							mat.DisableKeyword("DARKMATTER_ON");
							mat.EnableKeyword("ICE_ON");
						}
						
						yield return 0;
						iCount++;
					}
					
					StartCoroutine(StartIceVFX(enableParticle));
				}
			
				break;
			case eElement.ELECTRIC:
				if(robotMeshRenderers != null){
					
					int iCount = 0;
					while(iCount < robotMeshRenderers.Length){
						Material[] tempMats = robotMeshRenderers[iCount].materials;
						
						foreach(Material mat in tempMats){
							mat.DisableKeyword("SIMPLE");
							mat.DisableKeyword("FIRE_ON");
							mat.DisableKeyword("ICE_ON");
							mat.DisableKeyword("DARKMATTER_ON");
							mat.EnableKeyword("ELECTRIC_ON");
						}
						
						yield return 0;
						iCount++;
					}
					
					StartCoroutine(StartElectricVFX(enableParticle));
				}
					
				break;
				
			case eElement.DARKMATTER:
				if(robotMeshRenderers != null){
					
					int iCount = 0;
					while(iCount < robotMeshRenderers.Length){
						Material[] tempMats = robotMeshRenderers[iCount].materials;
						
						foreach(Material mat in tempMats){
							mat.DisableKeyword("SIMPLE");
							mat.DisableKeyword("FIRE_ON");
							mat.DisableKeyword("ICE_ON");
							mat.DisableKeyword("ELECTRIC_ON");
							mat.EnableKeyword("DARKMATTER_ON");
						}
						
						yield return 0;
						iCount++;
					}
					
					StartCoroutine(StartDarkMatterVFX(enableParticle));
				}
					
				break;
        }		
    }
	
	/// <summary>
	/// Lowers the value by 0.5 per frame on either branch, clamped at 0: from 1 it goes to 0.5 and
	/// then 0, so the black dissolve lasts two frames before StartFireVFX runs.
	/// </summary>
	IEnumerator DissolveToBlack(bool enableParticle){
		
		while(m_fBlackAlpha > 0){
			if(isRealTime)
				m_fBlackAlpha -= (0.5f);
			else
				m_fBlackAlpha -= (0.5f);
			
			if(m_fBlackAlpha <= 0.0f){
				m_fBlackAlpha = 0.0f;
			}
			
			Shader.SetGlobalFloat("_DissolveValue", m_fBlackAlpha);
									
			yield return new WaitForEndOfFrame();			
		}		
		
		StartCoroutine(StartFireVFX(enableParticle));		
	}
	
	IEnumerator StartFireVFX(bool enableParticle){
		
		float waitTime = (0.0f);
		// waitTime starts at 0, so this delay loop exits at once and the rest runs in the same
		// frame.
		while(waitTime > 0){
			if(!isRealTime)
				waitTime -= Time.deltaTime;
			else
				waitTime -= Time.unscaledDeltaTime;
			
			yield return new WaitForEndOfFrame();
		}
		
		// Without dynamicVFX the chain stops here and onEffectFinished is not called.
		if(dynamicVFX!=null){	
			if(enableParticle)
				dynamicVFX.StartEmitting();
					
			// m_fBlackAlpha is reused as the fire fade-in value, so it restarts at 0.
			m_fBlackAlpha = 0;
			if(FireTexture != null)
				Shader.SetGlobalTexture("_FireTexture", FireTexture);			
			
			StartCoroutine(DissolveToFire());
		}		
	}

    IEnumerator DissolveToFire()
    {

        // Rises by 0.5 per frame up to 1 and is written to _FireAlpha: 0.5, then 1, over two
        // frames, followed by the finish callback.
        while (m_fBlackAlpha < 1.0)
        {
            if (isRealTime)
                m_fBlackAlpha += (0.5f);
            else
                m_fBlackAlpha += (0.5f);

            if (m_fBlackAlpha >= 1.0f)
            {
                m_fBlackAlpha = 1.0f;
            }

            Shader.SetGlobalFloat("_FireAlpha", m_fBlackAlpha);

            yield return new WaitForEndOfFrame();
        }

        if (onEffectFinished != null)
            onEffectFinished();
    }

    // ICE only
    IEnumerator StartIceVFX(bool enableParticle)
	{
		float waitTime = (0.0f);
		while(waitTime > 0){
			if(!isRealTime)
				waitTime -= Time.deltaTime;
			else
				waitTime -= Time.unscaledDeltaTime;
			
			yield return new WaitForEndOfFrame();
		}
		
		if(dynamicVFX!=null){
			if (enableParticle)
				dynamicVFX.StartEmitting();
				
			m_fBlackAlpha = 0;
			if(IceTexture1 != null){
				Shader.SetGlobalTexture("_SnowMask", IceTexture1);
				Shader.SetGlobalTexture("_SnowBaseTex", IceTexture2);
				Shader.SetGlobalTexture("_FrostNormalMap", IceTexture3);
			}
			
			StartCoroutine(DissolveToIce());
		}		
	}

    // Ice only
    IEnumerator DissolveToIce()
    {

        // Rises at fTransformToFireRate, 2 per second, so from 0 it reaches 1 in about half a
        // second, around 30 frames at 60 fps, before the callback runs.
        while (m_fIceAlpha < 1.0)
        {
            if (isRealTime)
                m_fIceAlpha += Time.unscaledDeltaTime * fTransformToFireRate;
            else
                m_fIceAlpha += Time.deltaTime * fTransformToFireRate;

            if (m_fIceAlpha >= 1.0f)
            {
                m_fIceAlpha = 1.0f;
            }

            Shader.SetGlobalFloat("_IceDissolveValue", m_fIceAlpha);

            yield return new WaitForEndOfFrame();
        }

        if (onEffectFinished != null)
            onEffectFinished();
    }

    IEnumerator StartElectricVFX(bool enableParticle)
	{		
		float waitTime = (0.0f);
		while(waitTime > 0){
			if(!isRealTime)
				waitTime -= Time.deltaTime;
			else
				waitTime -= Time.unscaledDeltaTime;
			
			yield return new WaitForEndOfFrame();
		}
		
		if(dynamicVFX!=null){
			if (enableParticle)
				dynamicVFX.StartEmitting();
				
			m_fBlackAlpha = 0;
			if(ElectricTexture != null){
				Shader.SetGlobalTexture("_ElectricTex", ElectricTexture);
			}
			
			StartCoroutine(DissolveToElectric());
		}		
	}

    IEnumerator DissolveToElectric()
    {

        // Uses the same half-second ramp as the ice effect, with its own progress field, feeding
        // _IceDissolveValue.
        while (m_fElectricAlpha < 1.0)
        {
            if (isRealTime)
                m_fElectricAlpha += Time.unscaledDeltaTime * fTransformToFireRate;
            else
                m_fElectricAlpha += Time.deltaTime * fTransformToFireRate;

            if (m_fElectricAlpha >= 1.0f)
            {
                m_fElectricAlpha = 1.0f;
            }

            Shader.SetGlobalFloat("_IceDissolveValue", m_fElectricAlpha);

            yield return new WaitForEndOfFrame();
        }

        if (onEffectFinished != null)
            onEffectFinished();
    }
	
	
	IEnumerator StartDarkMatterVFX(bool enableParticle)
	{		
		float waitTime = (0.0f);
		while(waitTime > 0){
			if(!isRealTime)
				waitTime -= Time.deltaTime;
			else
				waitTime -= Time.unscaledDeltaTime;
			
			yield return new WaitForEndOfFrame();
		}
		
		if(dynamicVFX!=null){
			if (enableParticle)
				dynamicVFX.StartEmitting();
				
			m_fBlackAlpha = 0;
			if(DarkMatterTexture != null){
				Shader.SetGlobalTexture("_DarkMatterTex", DarkMatterTexture);
			}
			
			StartCoroutine(DissolveToDarkMatter());
		}		
	}

    IEnumerator DissolveToDarkMatter()
    {

        // Uses the same ramp again, with its own progress field and the same global float.
        while (m_fDarkMatterAlpha < 1.0)
        {
            if (isRealTime)
                m_fDarkMatterAlpha += Time.unscaledDeltaTime * fTransformToFireRate;
            else
                m_fDarkMatterAlpha += Time.deltaTime * fTransformToFireRate;

            if (m_fDarkMatterAlpha >= 1.0f)
            {
                m_fDarkMatterAlpha = 1.0f;
            }

            Shader.SetGlobalFloat("_IceDissolveValue", m_fDarkMatterAlpha);

            yield return new WaitForEndOfFrame();
        }

        if (onEffectFinished != null)
            onEffectFinished();
    }

}
