/*
 * Checks with the server whether the stored licence key is still valid for this device, and
 * reports the result through two static events. Start caches the manager singletons, so
 * CheckActivation must not run before it. The coroutine posts the key and device ID, splits the
 * comma-separated reply, and chooses a localized, RTL-checked message by the reply's first field.
 * An active licence stores the school and level from the reply and fires activationChecked. The
 * panel methods place the activation UI under spawnHolder and, on close, destroy it and exit the
 * application.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;

public class ActivationManager : Singleton<ActivationManager>
{

    [SerializeField]
    private Transform spawnHolder;

    [SerializeField]
    private GameObject activationPanelPrefab;
    /// <summary>
    /// Holds the instance from the last ShowActivationPanel call. A second show overwrites it, and
    /// HideActivationPanel destroys only the stored one.
    /// </summary>
    private GameObject activationPanel;

    private ApplicationManager applicationManager;
    private MessageManager messageManager;
    private ConfigRemoteManager configRemote;
    private LanguageManager languageManager;

    /// <summary>
    /// Raised with no arguments, and only for the active status.
    /// </summary>
    public static UnityAction activationChecked;
    /// <summary>
    /// Receives the localized message and two flags. Every failure passes true,false, except the
    /// device-mismatch status, which passes false,true.
    /// </summary>
    public static UnityAction<string, bool, bool> activationBreak;

    void Start()
    {
        applicationManager = Singleton<ApplicationManager>.Instance;
        messageManager = Singleton<MessageManager>.Instance;
        configRemote = Singleton<ConfigRemoteManager>.Instance;
        languageManager = Singleton<LanguageManager>.Instance;
    }

    public void ShowActivationPanel()
    {
        Debug.Log($"<color=green>Activation Panel Showed.</color>");
        activationPanel = Instantiate(activationPanelPrefab, spawnHolder);
    }

    public void HideActivationPanel()
    {
        Debug.Log($"<color=green>Activation Panel Closed.</color>");
        Destroy(activationPanel);
        // Closing the panel also quits, so dismissing activation ends the session.
        applicationManager.ExitApplication();
    }

    public void CheckActivation()
    {
        Debug.Log($"<color=yellow>Checking Activation</color>");
        StartCoroutine(ICheckActivation());
    }

    string[] txt;
    IEnumerator ICheckActivation()
    {
        string url = CaltarelConstants.CheckActivationLink;
        WWWForm form = new WWWForm();
        form.AddField(CaltarelConstants.languageField, CaltarelConstants.languageFolder);
        form.AddField(CaltarelConstants.licenceKeyField, applicationManager.licencekey);
        form.AddField(CaltarelConstants.deviceIdField, applicationManager.deviceID);
        UnityWebRequest request = UnityWebRequest.Post(url, form);
        // The coroutine resumes here once the request has finished, whether it succeeded or
        // failed.
        yield return request.SendWebRequest();
        // The reply is read and split before the result is checked, but only the success branch
        // uses the fields.
        var result = request.downloadHandler.text;
        txt = new string[2];
        txt = result.Split(",");
        // A connection error raises activationBreak, clears isExitApp and also shows the same
        // message through MessageManager.
        if (request.result != UnityWebRequest.Result.Success)
        {
            activationBreak?.Invoke(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Connection_Error")), true, false);
            applicationManager.isExitApp = false;
            messageManager.ShowMessage(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Connection_Error")));
        }
        else
        {
            Debug.Log($"<color=yellow>Activation Checking Done.</color>");
            // The reply is expected as status,school,level. A status that matches no case raises
            // neither event.
            switch (txt[0])
            {
                case "SUREDOLDU":
                    activationBreak?.Invoke(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Period_Expired")), true, false);
                    break;
                case "DURDURULDU":
                    activationBreak?.Invoke(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Application_Cancelled")), true, false);
                    break;
                case "LISANSYOK":
                    activationBreak?.Invoke(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Invalid_Activation")), true, false);
                    break;
                case "GECERSIZAKTIVASYON":
                    activationBreak?.Invoke(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_One_Device")), false, true);
                    break;
                case "AKTIF":
                    // For a reply of AKTIF,12,3, school 12 and level 3 are saved. int.Parse throws
                    // if these fields are missing or not numeric, and activationChecked is then
                    // not raised.
                    PlayerPrefs.SetInt(CaltarelConstants.UserSchoolPrefs, int.Parse(txt[1]));
                    PlayerPrefs.SetInt(CaltarelConstants.UserLevelPrefs, int.Parse(txt[2]));
                    activationChecked?.Invoke();
                    break;
            }
        }
        // Runs after both branches and frees the request.
        request.Dispose();
    }

}
