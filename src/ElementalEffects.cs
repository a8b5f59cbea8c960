/*
 * Dresses the game object in one of four elemental looks (fire, ice, electric, dark matter) and
 * runs two dissolve-style shader fades. Each Attach method reuses or adds a TransformPart and
 * loads the element's textures into it through AssetBundles.LoadResource. It then adds a
 * DynamicVFX holding the element's particle prefab and spawn points, and calls StartEffect with a
 * completion callback. The matching Stop methods find the TransformPart again and call StopEffect.
 * TransformEffect and LegendTransformEffect instead drive shader properties on every child
 * MeshRenderer's materials, frame by frame, from coroutines.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ElementalEffects : MonoBehaviour
{
    /// <summary>
    /// Reused across Attach calls once created. Each Attach method adds one if it is missing and
    /// points its robotObject at this object.
    /// </summary>
    TransformPart transformPart;
    /// <summary>
    /// Set by every Attach call and read by AttachDynamicVFXMeshes to choose one spawn point or
    /// two.
    /// </summary>
    bool IsItTwincitiesHead;

    string fireTexture = "effects/Elemental/Textures/Fire texture seamless";
    string fireEffect = "effects/Elemental/Prefabs/Elemental_Fire";

    string iceTexture1 = "effects/Elemental/Textures/seamlessContrast";
    string iceTexture2 = "effects/Elemental/Textures/Snow_depth_01";
    string iceTexture3 = "effects/Elemental/Textures/Snow_normal";
    string iceEffect = "effects/Elemental/Prefabs/IceParticle";

    string electricTexture = "effects/Elemental/Textures/Electric";
    string electricEffect = "effects/Elemental/Prefabs/Electric";

    string darkmatterTexture = "effects/Elemental/Textures/DarkMatter3";
    string darkmatterEffect = "effects/Elemental/Prefabs/DarkMatter";
    
    /// <summary>
    /// Replaces the spawn list with one point 0.2 below the object's origin, or, for the twincities
    /// head, two points where the second is shifted 0.5 along local x. Entries are filled in place
    /// after the array is created.
    /// </summary>
    void AttachDynamicVFXMeshes(DynamicVFX dynamicVFX)
    {
        if (IsItTwincitiesHead)
        {
            dynamicVFX.spawnVFXOnMeshes = new DynamicVFX.MeshStruct[2];
            dynamicVFX.spawnVFXOnMeshes[0].meshTransform = this.gameObject.transform;
            dynamicVFX.spawnVFXOnMeshes[0].localPosition = new Vector3(0, -0.2f, 0);
            dynamicVFX.spawnVFXOnMeshes[1].meshTransform = this.gameObject.transform;
            dynamicVFX.spawnVFXOnMeshes[1].localPosition = new Vector3(0.5f, -0.2f, 0);
        }
        else
        {
            dynamicVFX.spawnVFXOnMeshes = new DynamicVFX.MeshStruct[1];
            dynamicVFX.spawnVFXOnMeshes[0].meshTransform = this.gameObject.transform;
            dynamicVFX.spawnVFXOnMeshes[0].localPosition = new Vector3(0, -0.2f, 0);
        }        
    }

    /// <summary>
    /// This flow is shared by all four Attach methods: ensure a TransformPart, load the element's
    /// texture(s) into it, add a fresh DynamicVFX with the element's particle prefab and spawn
    /// points, then call StartEffect with this element's done callback. enableParticle is passed on
    /// to StartEffect.
    /// </summary>
    public void AttachFireEffect(bool isItTwincitiesHead, bool enableParticle = true)
    {
        IsItTwincitiesHead = isItTwincitiesHead;

        if (null == transformPart)
        {
            transformPart = this.gameObject.AddComponent<TransformPart>();
            transformPart.robotObject = this.gameObject;
        }

        // Loaded results are cast with as, so a missing or wrong-typed asset yields null rather
        // than an exception.
        transformPart.FireTexture = AssetBundles.LoadResource(fireTexture,
                                                                    null,
                                                                    typeof(Texture2D)) as Texture2D;
        DynamicVFX dynamicVFX = null;

        // A new DynamicVFX is added on every Attach call, even when one is already present;
        // transformPart keeps only the latest one.
        dynamicVFX = this.gameObject.AddComponent<DynamicVFX>();
        transformPart.dynamicVFX = dynamicVFX;

        dynamicVFX.legacyVFXToSpawn = AssetBundles.LoadResource(fireEffect,
                                                                                            null,
                                                                                            typeof(GameObject)) as GameObject;
        AttachDynamicVFXMeshes(dynamicVFX);

        transformPart.StartEffect(FireEffectDone, eElement.FIRE, enableParticle);
    }

    /// <summary>
    /// The Stop methods look up the TransformPart afresh instead of using the field, and do nothing
    /// if none is attached. All four run the same StopEffect, whichever element is active.
    /// </summary>
    public void StopFireEffect()
    {
        TransformPart transformPart = this.gameObject.GetComponent<TransformPart>();
        if (transformPart != null)
        {
            transformPart.StopEffect();
        }
    }

    private void FireEffectDone()
    {
        // Turns heat haze on for every PostProcessing found in the scene and sets each one's
        // m_HeatHazeTransform to null.
        PostProcessing[] postProcessArray = FindObjectsOfType<PostProcessing>();

        Transform tempTransform = null;

        foreach (PostProcessing tempPostProcess in postProcessArray)
        {
            tempPostProcess.UseHeatHaze = true;
            tempPostProcess.m_HeatHazeTransform = tempTransform;
        }
    }

    /// <summary>
    /// Same flow as AttachFireEffect, but loads three ice textures into IceTexture1 to IceTexture3.
    /// </summary>
    public void AttachIceEffect(bool isItTwincitiesHead, bool enableParticle = true)
    {
        IsItTwincitiesHead = isItTwincitiesHead;

        if (null == transformPart)
        {
            transformPart = this.gameObject.AddComponent<TransformPart>();
            transformPart.robotObject = this.gameObject;
        }

        transformPart.IceTexture1 = AssetBundles.LoadResource(iceTexture1,
                                                                    null,
                                                                    typeof(Texture2D)) as Texture2D;

        transformPart.IceTexture2 = AssetBundles.LoadResource(iceTexture2,
                                                                    null,
                                                                    typeof(Texture2D)) as Texture2D;

        transformPart.IceTexture3 = AssetBundles.LoadResource(iceTexture3,
                                                                    null,
                                                                    typeof(Texture2D)) as Texture2D;

        DynamicVFX dynamicVFX = null;

        dynamicVFX = this.gameObject.AddComponent<DynamicVFX>();
        transformPart.dynamicVFX = dynamicVFX;

        dynamicVFX.legacyVFXToSpawn = AssetBundles.LoadResource(iceEffect,
                                                                                            null,
                                                                                            typeof(GameObject)) as GameObject;
        AttachDynamicVFXMeshes(dynamicVFX);

        transformPart.StartEffect(IceEffectDone, eElement.ICE, enableParticle);
    }

    public void StopIceEffect()
    {
        TransformPart transformPart = this.gameObject.GetComponent<TransformPart>();
        if (transformPart != null)
        {
            transformPart.StopEffect();
        }
    }

    /// <summary>
    /// Nothing runs when the ice effect completes; the electric and dark matter done callbacks are
    /// empty as well.
    /// </summary>
    private void IceEffectDone()
    {
           
    }
    
    /// <summary>
    /// Same flow, with a single electric texture.
    /// </summary>
    public void AttachElectricEffect(bool isItTwincitiesHead, bool enableParticle = true)
    {
        IsItTwincitiesHead = isItTwincitiesHead;

        if (null == transformPart)
        {
            transformPart = this.gameObject.AddComponent<TransformPart>();
            transformPart.robotObject = this.gameObject;
        }

        transformPart.ElectricTexture = AssetBundles.LoadResource(electricTexture,
                                                                    null,
                                                                    typeof(Texture2D)) as Texture2D;
        DynamicVFX dynamicVFX = null;

        dynamicVFX = this.gameObject.AddComponent<DynamicVFX>();
        transformPart.dynamicVFX = dynamicVFX;

        dynamicVFX.legacyVFXToSpawn = AssetBundles.LoadResource(electricEffect,
                                                                                            null,
                                                                                            typeof(GameObject)) as GameObject;
        AttachDynamicVFXMeshes(dynamicVFX);

        transformPart.StartEffect(ElectricEffectDone, eElement.ELECTRIC, enableParticle);
    }

    public void StopElectricEffect()
    {
        TransformPart transformPart = this.gameObject.GetComponent<TransformPart>();
        if (transformPart != null)
        {
            transformPart.StopEffect();
        }
    }

    private void ElectricEffectDone()
    {

    }

   
    /// <summary>
    /// Same flow, with a single dark matter texture.
    /// </summary>
    public void AttachDarkMatterEffect(bool isItTwincitiesHead, bool enableParticle = true)
    {
        IsItTwincitiesHead = isItTwincitiesHead;

        if (null == transformPart)
        {
            transformPart = this.gameObject.AddComponent<TransformPart>();
            transformPart.robotObject = this.gameObject;
        }

        transformPart.DarkMatterTexture = AssetBundles.LoadResource(darkmatterTexture,
                                                                    null,
                                                                    typeof(Texture2D)) as Texture2D;
        DynamicVFX dynamicVFX = null;

        dynamicVFX = this.gameObject.AddComponent<DynamicVFX>();
        transformPart.dynamicVFX = dynamicVFX;

        dynamicVFX.legacyVFXToSpawn = AssetBundles.LoadResource(darkmatterEffect,
                                                                                            null,
                                                                                            typeof(GameObject)) as GameObject;
        AttachDynamicVFXMeshes(dynamicVFX);

        transformPart.StartEffect(DarkMatterEffectDone, eElement.DARKMATTER, enableParticle);
    }

    public void StopDarkMatterEffect()
    {
        TransformPart transformPart = this.gameObject.GetComponent<TransformPart>();
        if (transformPart != null)
        {
            transformPart.StopEffect();
        }
    }

    private void DarkMatterEffectDone()
    {

    }
    //-----------------------------------
    //For Transform Dissolve Effect
    //-----------------------------------
    bool m_bIsOver = false;
    /// <summary>
    /// Set to 1 by TransformEffect; the fade coroutine keeps its own local value.
    /// </summary>
    float m_fAlpha = 0.0f;

    /// <summary>
    /// Prepares every child MeshRenderer's materials for a transition dissolve and starts one fade
    /// coroutine per renderer.
    /// </summary>
    public void TransformEffect()
    {
        MeshRenderer[] mRendererArray = this.GetComponentsInChildren<MeshRenderer>();

        if (mRendererArray != null)
        {
            string textureName = "effects/Elemental/Textures/seamless";
            Texture tempTexture = AssetBundles.LoadResource(textureName, null, typeof(Texture)) as Texture;
            for (int i = 0; i < mRendererArray.Length; i++)
            {
                // Renderer.materials returns this renderer's own material instances, so the shader
                // changes below affect only this object.
                Material[] mats = mRendererArray[i].materials;
                foreach ( Material tempMat in mats )
                {
                    // If the transition texture fails to load, the keywords and amount are still
                    // set; only the texture is left as it was.
                    if (tempTexture != null)
                    {
                        tempMat.SetTexture("_TransitionTex", tempTexture);
                    }
                    // Switches the shader from outline overlay to transition overlay. These
                    // keywords stay set after the fade ends.
                    tempMat.DisableKeyword("OUTLINE_OVERLAY");
                    tempMat.EnableKeyword("TRANSITION_OVERLAY");
                    m_fAlpha = 1.0f;
                    // Starts at 1, the same value the coroutine fades down from.
                    tempMat.SetFloat("_TransitionAmt", 1.0f);
                }
                StartCoroutine(TransformCoroutine(mats));
            }
        }
    }

    /// <summary>
    /// Lowers _TransitionAmt by 1.5 per second, clamped at 0; it finishes in about 0.67 s.
    /// </summary>
    IEnumerator TransformCoroutine(Material[] tempMats)
    {
        float fAlpha = 1.0f;
        while (fAlpha > 0.0f) //Fade out
        {
            fAlpha -= Time.deltaTime * 1.5f;
            // Clamping makes the last pass write exactly 0 before the loop ends.
            if (fAlpha <= 0.0f)
            {
                fAlpha = 0.0f;
            }
            for (var i = 0; i < tempMats.Length; i++)
            {
                tempMats[i].SetFloat("_TransitionAmt", fAlpha);
            }
            // Resumes after the current frame has rendered, so each frame advances the fade one
            // step.
            yield return new WaitForEndOfFrame();
        }



    }



    //-----------------------------------
    //For Legend Dissolve Effect
    //-----------------------------------
    float fullVal = 0.2f;
    /// <summary>
    /// Peak rim value and rate per second. The fade in takes 0.2 / 0.3 ≈ 0.67 s and the fade out
    /// the same, about 1.33 s in all.
    /// </summary>
    float mulVal = 0.3f;

    /// <summary>
    /// Starts one fade-in then fade-out pulse per child MeshRenderer; it changes only _RimColor and
    /// no keywords.
    /// </summary>
    public void LegendTransformEffect()
    {
        MeshRenderer[] mRendererArray = this.GetComponentsInChildren<MeshRenderer>();

        if (mRendererArray != null)
        {
            for (int i = 0; i < mRendererArray.Length; i++)
            {
                Material[] mats = mRendererArray[i].materials;
                StartCoroutine(LegendTransformFadeIn(mats));
            }
        }
    }

    IEnumerator LegendTransformFadeIn(Material[] tempMats)
    {
        float m_fColor = 0.0f;

        while (m_fColor < fullVal)
        {
            m_fColor += Time.deltaTime * mulVal;

            // Clamping to fullVal makes the last pass write the exact peak and end the loop.
            if (m_fColor >= fullVal)
            {
                m_fColor = fullVal;
            }
            for (var i = 0; i < tempMats.Length; i++)
            {
                // The gray level is multiplied by 4 across all channels, alpha included, so the
                // peak writes (0.8, 0.8, 0.8, 4).
                tempMats[i].SetColor("_RimColor", new Color(m_fColor, m_fColor, m_fColor) * 4);
            }
            yield return new WaitForEndOfFrame();
        }

        // The fade out is chained from here, so it starts only after the peak has been written.
        StartCoroutine(LegendTransformFadeOut(tempMats));
    }

    IEnumerator LegendTransformFadeOut(Material[] tempMats)
    {
        // Starts from the peak so the pulse has no jump.
        float m_fColor = fullVal;

        while (m_fColor > 0.0f) //Fade out
        {
            m_fColor -= Time.deltaTime * mulVal;

            if (m_fColor <= 0.0f)
            {
                m_fColor = 0.0f;
            }
            for (var i = 0; i < tempMats.Length; i++)
            {
                tempMats[i].SetColor("_RimColor", new Color(m_fColor, m_fColor, m_fColor) * 4);
            }

            yield return new WaitForEndOfFrame();
        }
    }
}
