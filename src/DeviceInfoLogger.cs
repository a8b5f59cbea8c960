/*
 * Prints a one-time report of device, graphics, screen and asset-cache details to the Unity log.
 * Because of the static flag, only the first instance to wake in the process produces output.
 * Later instances, including those in newly loaded scenes, do nothing.
 */
using UnityEngine;

using ZalreLia.Utilities;

public class DeviceInfoLogger : MonoBehaviour
{
#region Variables

    /// <summary>
    /// Static, so it is shared by all instances and keeps its value across scene loads.
    /// </summary>
    private static bool bInfoLogged = false;
    
#endregion

#region Unity Methods

    void Awake()
    {
        if (!bInfoLogged) {
            bInfoLogged = true;

            // Cache sizes are converted from bytes to megabytes by dividing by 1024 * 1024, so
            // 52428800 bytes prints as 50 MB. The unique identifier comes from DeviceInfoManager
            // rather than straight from SystemInfo.
            string strDevInfo = "deviceModel: " + SystemInfo.deviceModel + "\ndeviceName: " + SystemInfo.deviceName + "\ndeviceUniqueIdentifier: " + DeviceInfoManager.GetDeviceUniqueIdentifier() + "\ngraphicsDeviceID: " + SystemInfo.graphicsDeviceID + "\ngraphicsDeviceName: " + SystemInfo.graphicsDeviceName + "\ngraphicsDeviceVendor: " + SystemInfo.graphicsDeviceVendor + "\ngraphicsDeviceVendorID: " + SystemInfo.graphicsDeviceVendorID + "\ngraphicsDeviceVersion: " + SystemInfo.graphicsDeviceVersion + "\ngraphicsMemorySize: " + SystemInfo.graphicsMemorySize + "\ngraphicsPixelFillrate: " + SystemInfo.graphicsPixelFillrate + "\ngraphicsShaderLevel: " + SystemInfo.graphicsShaderLevel + "\noperatingSystem: " + SystemInfo.operatingSystem + "\nprocessorCount: " + SystemInfo.processorCount + "\nprocessorType: " + SystemInfo.processorType + "\nsupportsImageEffects: " + SystemInfo.supportsImageEffects + "\nsupportsRenderTextures: " + SystemInfo.supportsRenderTextures + "\nsupportsShadows: " + SystemInfo.supportsShadows + "\nsupportsVertexPrograms: " + SystemInfo.supportsVertexPrograms + "\nsystemMemorySize: " + SystemInfo.systemMemorySize + "\nscreen resolution: " + Screen.width + "x" + Screen.height + "\nCacheTotalSize: " + Caching.maximumAvailableDiskSpace / (1024.0f * 1024.0f) + " MB\nCacheFreeSpace: " + Caching.spaceFree / (1024.0f * 1024.0f) + " MB\nCacheSpaceOccupied: " + Caching.spaceOccupied / (1024.0f * 1024.0f) + " MB\n";

            print(strDevInfo);
        }
    }

#endregion
}
