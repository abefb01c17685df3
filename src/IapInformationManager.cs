/*
 * Subscription information panel: it shows the store notice that fits the device platform along
 * with the current price, and passes agree or decline choices on to IapManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class IapInformationManager : MonoBehaviour
{
    public Text price;

    public GameObject gooleInfo;
    public GameObject appleInfo;

    void Start()
    {
        // Android shows the Google Play notice, iOS and Mac show the Apple one, and any other
        // platform shows neither.
        switch (DeviceIdHelper.DevicePlatform)
        {
            case DevicePlatforms.Android:
                gooleInfo.SetActive(true);
                appleInfo.SetActive(false);
                break;
            case DevicePlatforms.IOS:
            case DevicePlatforms.Mac:
                gooleInfo.SetActive(false);
                appleInfo.SetActive(true);
                break;
            default:
                gooleInfo.SetActive(false);
                appleInfo.SetActive(false);
                break;
        }

        price.text = IapManager.Instance.GetTextPrice();
    }

    public void SubsCancelButtonClick()
    {
        // Opens the Google Play subscription management page whatever the platform.
        Application.OpenURL("https://play.google.com/store/account/subscriptions");
    }

    public void AgreeButtonClick()
    {
        // The panel is removed before the purchase starts.
        IapManager.Instance.DestroyInfoPanel();
        IapManager.Instance.BuyPackage();
    }

    public void DontAgreeButtonClick()
    {
        IapManager.Instance.DestroyInfoPanel();
    }

    public void PrivacyPolicy()
    {
        string link = "https://www.language-course.example/tr/contract/contract_security";

        Application.OpenURL(link);
    }
}
