/*
 * Calls AssetBundles.UnloadAssetBundles from Unity's OnApplicationQuit message.
 */
using UnityEngine;

public class AssetBundleUnload : MonoBehaviour {

    void OnApplicationQuit()
    {
        AssetBundles.UnloadAssetBundles();
    }
}
