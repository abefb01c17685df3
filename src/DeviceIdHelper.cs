/*
 * Maps the running Unity platform to a DevicePlatforms value and picks a device identifier from
 * it. Android and iPhone players read their own properties, and every other platform falls back to
 * SystemInfo.deviceUniqueIdentifier.
 */
using UnityEngine;
using UnityEngine.Networking;

public static class DeviceIdHelper
{
    /// <summary>
    /// True only for Android and iPhone players, so an editor run with a mobile build target still
    /// counts as not mobile here.
    /// </summary>
    public static bool IsMobilePlatform => (Application.platform == RuntimePlatform.Android ||
                                           Application.platform == RuntimePlatform.IPhonePlayer);

    public static DevicePlatforms DevicePlatform
    {
        get
        {
            // Checks run in order and stop at the first match. Store players on ARM, x64 and x86
            // all map to WindosServer, and the macOS, Windows and Linux editors all map to Editor.
            if
            (Application.platform == RuntimePlatform.Android) return DevicePlatforms.Android;
            else if
            (Application.platform == RuntimePlatform.IPhonePlayer) return DevicePlatforms.IOS;
            else if
            (Application.platform == RuntimePlatform.OSXPlayer) return DevicePlatforms.Mac;
            else if
            (Application.platform == RuntimePlatform.WindowsPlayer) return DevicePlatforms.Windows;
            else if
            (Application.platform == RuntimePlatform.WSAPlayerARM ||
            Application.platform == RuntimePlatform.WSAPlayerX64 ||
            Application.platform == RuntimePlatform.WSAPlayerX86) return DevicePlatforms.WindosServer;
            else if
            (Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.LinuxEditor) return DevicePlatforms.Editor;
            // Reached by any platform not listed above, such as a Linux player or WebGL.
            return DevicePlatforms.UnexpectedPlatform;
        }
    }

    public static string Android_ID { get { return string.Empty; } }
    public static string IOS_ID { get { return string.Empty; } }
    public static string Custom_ID { get { return SystemInfo.deviceUniqueIdentifier; } }

    public static string GetDeviceID()
    {
        // Only Android and iOS get their own branch; Mac, Windows, store players, editors and
        // unexpected platforms all take Custom_ID.
        switch (DevicePlatform)
        {
            case DevicePlatforms.Android: return Android_ID;
            case DevicePlatforms.IOS: return IOS_ID;
            default: return Custom_ID;
        }
    }
}
