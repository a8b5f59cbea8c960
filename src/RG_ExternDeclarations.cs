/*
 * Sends log messages to a native function on iPhone and to Unity's Debug log on other platforms,
 * in debug builds only. It also reads the build version, on iPhone only.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public static class RG_ExternDeclarations
{
    public enum LogType
    {
        Normal = 0,
        Warning = 1,
        Error = 2, 
        Max
    }
    /// <summary>
    /// "__Internal" binds to native code linked into the iOS player. The log type is passed as its
    /// enum name, such as "Warning".
    /// </summary>
    [DllImport("__Internal", EntryPoint = "_NativeLog")]
    private static extern void _NativeLog(string msg, string logType);

    public static void NativeLog(string msg, LogType logType = LogType.Normal)
    {
        if (Debug.isDebugBuild)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _NativeLog(msg, logType.ToString());
            }
            else
            {
                switch (logType)
                {
                    case LogType.Normal:
                    // Max and any other unlisted value fall through here and are logged as normal
                    // messages.
                    default:
                        Debug.Log(msg);
                        break;
                    case LogType.Warning:
                        Debug.LogWarning(msg);
                        break;
                    case LogType.Error:
                        Debug.LogError(msg);
                        break;
                }
            }
        }
    }

    public static string GetBuildVersion()
    {
        // Other platforms get an empty string. string.Empty + ver turns a null version into an
        // empty string.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string ver = string.Empty;
            ver = Utility.GetAPKVersion();
            if (ver != null)
                Debug.Log("version "+ver);
            return string.Empty + ver;

        }
        return string.Empty;

    }

}
