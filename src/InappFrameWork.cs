/*
 * Keeps a persistent host object across scene loads and instantiates the purchase plugin prefab
 * under it.
 */
using System;
using System.Security.Cryptography;
using SecureData;
using UnityEngine;

public class InappFrameWork : MonoBehaviour
{
    private void Awake()
    {
        UnityEngine.Object.DontDestroyOnLoad(this);
    }

    private void Start()
    {
        GameObject gameObject = null;
        gameObject = (UnityEngine.Object.Instantiate(AssetBundles.LoadResource("menuprefabs/inapp/plugin/unibill_inapp", null, typeof(GameObject))) as GameObject);
        if (gameObject != null)
        {
            // Parenting the plugin under this persistent object lets it survive scene changes too.
            gameObject.transform.parent = base.gameObject.transform;
        }
    }

    private void Update()
    {
    }
}
