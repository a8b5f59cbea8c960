/*
 * Runs one location permission and service request at a time, keeping the caller's callback and
 * popup texts in static fields until the request ends. On Android the permission is asked first.
 * If the permission is on but the service is off, the service prompt is shown, and the result is
 * reported when the app resumes or when the native service callback arrives. On iOS the service is
 * asked first, and its native callback then asks for the permission or ends the flow. Each end
 * point goes through CallGameCallback, which reports the current service and permission state and
 * then drops the callback.
 */
using UnityEngine;
using ZalreLia.Utilities;

namespace ZalreLia.Location
{
    public  class RGLocationPermission
    {
        /// <summary>
        /// Set by AskForLocationPermissionAndService; a new request replaces any callback still
        /// pending.
        /// </summary>
        static System.Action<bool, bool> callbackToGame;
        static LocationPopupParams popupParams;
        /// <summary>
        /// Set only on Android when the service prompt is shown, so that a resume reports the
        /// result; cleared by the native service callback.
        /// </summary>
        static bool isLocationServiceAsked;

        internal static void OnApplicationPause(bool isPaused)
        {
            // A resume while this flag stays set calls CallGameCallback again, which only logs
            // once the callback has been cleared.
            if (!isPaused && Application.platform == RuntimePlatform.Android)
            {
                if (isLocationServiceAsked)
                {
                    CallGameCallback();
                }
            }
        }

        internal static void AskForLocationPermissionAndService(LocationPopupParams popupParams, System.Action<bool, bool> callback)
        {
            RGLocationPermission.popupParams = popupParams;
            callbackToGame = callback;
            // In the editor the game gets its answer at once, and RGLocationManager reports true
            // for both checks there.
            if (Application.isEditor)
            {
                CallGameCallback();
            }
            else
            {
                Plateform platform = DeviceInfoManager.GetPlatform();

                {
                    switch (platform)
                    {
                        case Plateform.Android:
                        case Plateform.Amazon:
                            {
                                AndroidLocation.RequestLocationPermissionForAndroid(popupParams.permissionDisabledMsg, popupParams.permissionDisabledMsg, (isPermissionGranted) =>
                                {
                                    // Both states are read again here rather than taken from
                                    // isPermissionGranted. The service prompt is shown only when
                                    // the permission is on and the service is off; otherwise the
                                    // flow ends.
                                    if (!RGLocationManager.IsLocationServiceEnabled() && RGLocationManager.IsLocationPermissionGranted())
                                    {
                                        isLocationServiceAsked = true;
                                        AndroidLocation.AskForLocationService();
                                    }
                                    else
                                    {
                                        CallGameCallback();
                                    }
                                });
                            }
                            break;
                        case Plateform.iOS:
                            {
                                // iOS starts with the service prompt; the permission prompt
                                // follows in OnLocationServiceNativeCallback.
                                IOSLocation.AskForLocationService(popupParams.serviceDisabledTitle, popupParams.serviceDisabledMsg, popupParams.okText);
                            }
                            break;
                    }
                }
            }
        }

        internal static void OnIOSLocationPermissionNativeCallback(string msg)
        {

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                CallGameCallback();
            }
            else
            {
                ZalreLiaLogs.Log("RGLocationManager.OnIOSLocationPermissionNativeCallback()->>Unknown Platform: " + Application.platform);
            }
        }

        internal static void OnLocationServiceNativeCallback(string msg)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                isLocationServiceAsked = false;
                CallGameCallback();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // With the service on, the permission prompt runs next and its native callback
                // ends the flow; with the service off, the flow ends here.
                if (RGLocationManager.IsLocationServiceEnabled())
                {
                    IOSLocation.AskForLocationPermission(popupParams.permissionDisabledTitle, popupParams.permissionDisabledMsg, popupParams.settingsText, popupParams.cancelText);
                }
                else
                {
                    CallGameCallback();
                }
            }
            else
            {
                ZalreLiaLogs.Log("RGLocationManager.OnLocationServiceNativeCallback()->>Unknown Platform");
            }
        }

        /************************************************Helper Mthods********************************************************/
        /// <summary>
        /// Helper methods
        /// </summary>
        static void CallGameCallback()
        {
            if (callbackToGame != null)
            {
                callbackToGame(RGLocationManager.IsLocationServiceEnabled(), RGLocationManager.IsLocationPermissionGranted());
            }
            else
            {
                ZalreLiaLogs.Log("RGLocationManager.CallGameCallback()->>Callback is null");
            }
            // Clearing after the call makes later end points of the same request only log.
            callbackToGame = null;
        }
    }
}
