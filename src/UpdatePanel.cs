/*
 * Runs a prompt that offers an app update. The close and decline buttons both raise the static
 * updatePanelClosed event. The download button opens a platform-specific address and then quits
 * the application. URL picks that address from the platform DeviceIdHelper reports, reading the
 * app id and the Windows download addresses from ConfigRemoteManager.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UpdatePanel : MonoBehaviour
{
    [SerializeField] private Button closeButton;
    [SerializeField] private Button downloadButton;
    [SerializeField] private Button noDownloadButton;

    private bool isWin64;
    public static UnityAction updatePanelClosed;

    private void Start()
    {
        Debug.Log(string.Format("<color=green>Device Platform : {0}</color>", DeviceIdHelper.DevicePlatform));

        closeButton.onClick.AddListener(() => ClosePanel());
        noDownloadButton.onClick.AddListener(() => ClosePanel());

        downloadButton.onClick.AddListener(() => DownloadNow());
    }

    private void DownloadNow()
    {
        Application.OpenURL(URL());

        // Quit follows the open request immediately, so the app does not come back to this panel.
        Application.Quit();
    }

    private void ClosePanel()
    {
        Debug.Log("Update Panel Closes");
        updatePanelClosed?.Invoke();
    }

    /// <summary>
    /// Android gets a store listing built from the application identifier, and iOS and Mac get one
    /// built from IosAppId. Every other platform gets Win64Url or Win32Url.
    /// </summary>
    private string URL()
    {
        string url = string.Empty;
        if (DeviceIdHelper.DevicePlatform == DevicePlatforms.Android)
        {
            url = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        }
        else if (DeviceIdHelper.DevicePlatform == DevicePlatforms.IOS || DeviceIdHelper.DevicePlatform == DevicePlatforms.Mac)
        {
            url = "itms-apps://itunes.apple.com/app/id" + Singleton<ConfigRemoteManager>.Instance.IosAppId;
        }
        else
        {
            // In either branch isWin64 follows Is64BitProcess, which is the bitness of the running
            // process, not of the operating system.
            if (CultureInfo.InvariantCulture.CompareInfo.IndexOf(SystemInfo.processorType, "ARM", CompareOptions.IgnoreCase) >= 0)
            {
                if (System.Environment.Is64BitProcess)
                {
                    isWin64 = true;
                }
                else
                {
                    isWin64 = false;
                }
            }
            else
            {
                if (System.Environment.Is64BitProcess)
                {
                    isWin64 = true;
                }
                else
                {
                    isWin64 = false;
                }
            }

            if (isWin64)
            {
                url = Singleton<ConfigRemoteManager>.Instance.Win64Url;
            }
            else
            {
                url = Singleton<ConfigRemoteManager>.Instance.Win32Url;
            }
        }

        Debug.Log(url);

        return url;
    }
}
