/*
 * Drives the licence-entry panel: the user types or pastes a key, and the activate button posts it
 * with the device ID to the activation endpoint. While the request runs, the close and activate
 * buttons and the input field are locked. NoActivation and IActivated unlock them. The reply is
 * comma-separated with the status first. Failure statuses show a localized message in text. The
 * two success statuses save the key, school and grade both in PlayerPrefs and on
 * ApplicationManager before raising applicationActivated. Start must wire the buttons and cache
 * the singletons before any click.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ActivationPanel : MonoBehaviour
{

    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private Button activateButton;
    [SerializeField]
    private Button pasteButton;
    [SerializeField]
    private InputField keyInputField;
    [SerializeField]
    private Text text;


    /// <summary>
    /// Fields of the last reply. They are kept so IActivated can read the school and level after
    /// TryActivation has switched on the status.
    /// </summary>
    string[] txt;
    /// <summary>
    /// Trimmed key from the last accepted click. IActivated stores this value, and the activate
    /// button stays disabled during the request, so it cannot change while the request runs.
    /// </summary>
    string licensekeyInput;
    ApplicationManager applicationManager;
    ActivationManager activationManager;

    /// <summary>
    /// Receives true when the server reported a device change and false for a first registration.
    /// </summary>
    public static UnityAction<bool> applicationActivated;
    ConfigRemoteManager configRemote;
    LanguageManager languageManager;
    void Start()
    {
        applicationManager = Singleton<ApplicationManager>.Instance;
        activationManager = Singleton<ActivationManager>.Instance;
        configRemote = Singleton<ConfigRemoteManager>.Instance;
        languageManager = Singleton<LanguageManager>.Instance;
        closeButton.onClick.AddListener(() => CloseActivationPanelButton());
        activateButton.onClick.AddListener(() => ActivateApplicationButton());
        pasteButton.onClick.AddListener(() => PasteKey());
    }

    void CloseActivationPanelButton()
    {
        activationManager.HideActivationPanel();

    }

    void ActivateApplicationButton()
    {


        // Without a device ID no request is sent. The panel is hidden, which already calls
        // ExitApplication through HideActivationPanel, then isExitApp is set and an error message
        // is shown.
        if (string.IsNullOrEmpty(applicationManager.deviceID))
        {
            activationManager.HideActivationPanel();
            applicationManager.isExitApp = true;
            Singleton<MessageManager>.Instance.ShowMessage(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_DeviceId")));
            return;
        }
        licensekeyInput = keyInputField.text.Trim();
        // An empty or whitespace-only key is ignored, and the controls stay enabled.
        if (string.IsNullOrEmpty(licensekeyInput))
            return;
        ChangeInputStatus(false);
        StartCoroutine(TryActivation());


    }

    IEnumerator TryActivation()
    {

        string url = CaltarelConstants.ActivationLink;
        WWWForm form = new WWWForm();
        form.AddField(CaltarelConstants.languageField, CaltarelConstants.languageFolder);
        form.AddField(CaltarelConstants.licenceKeyField, licensekeyInput);
        form.AddField(CaltarelConstants.deviceIdField, applicationManager.deviceID);
        UnityWebRequest request = UnityWebRequest.Post(url, form);
        yield return request.SendWebRequest();
        var result = request.downloadHandler.text;
        txt = new string[2];
        // For a reply such as KAYDEDILDI,12,3, txt[0] is the status, and txt[1] and txt[2] are the
        // school and level.
        txt = result.Split(",");

        if (request.result != UnityWebRequest.Result.Success)
        {
            NoActivation(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Connection_Error")));
        }
        else
        {
            // Only the two statuses that start IActivated count as success. Every other listed
            // status goes through NoActivation, which shows the message and unlocks the input.
            switch (txt[0])
            {
                case "SUREDOLDU":
                    NoActivation(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Period_Expired")));
                    break;
                case "DURDURULDU":
                    NoActivation(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Application_Cancelled")));
                    break;
                case "LISANSYOK":
                    NoActivation(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Key_Not_Match")));
                    break;
                case "KAYDEDILDI":
                    StartCoroutine(IActivated(false));
                    break;
                case "KAYITHATASI":
                    NoActivation(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Connection_Error")));
                    break;
                case "CIHAZDEGISTI":
                    StartCoroutine(IActivated(true));
                    break;
                case "GUNCELLEMEHATASI":
                    NoActivation(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Connection_Error")));
                    break;
            }
        }
        request.Dispose();
    }

    /// <summary>
    /// Shows the message and unlocks the controls so the user can edit the key and retry.
    /// </summary>
    public void NoActivation(string message)
    {

        text.text = message;
        ChangeInputStatus(true);
    }

    /// <summary>
    /// Shows the first-time or re-activation message and persists the key, school and level. It
    /// then keeps the message on screen for one second before unlocking and raising
    /// applicationActivated with the same flag.
    /// </summary>
    IEnumerator IActivated(bool deviceChanged)
    {
        if (deviceChanged)
        {
            text.text = languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Again_Activation"));
        }
        else
        {
            text.text = languageManager.CheckRTL(configRemote.GetLocalizationText("Message_First_Activation"));
        }
        PlayerPrefs.SetString(CaltarelConstants.LicenceKeyPrefs, licensekeyInput);
        // int.Parse throws on missing or non-numeric fields. In that case the key is already
        // saved, but the event is never raised.
        PlayerPrefs.SetInt(CaltarelConstants.UserSchoolPrefs, int.Parse(txt[1]));
        PlayerPrefs.SetInt(CaltarelConstants.UserLevelPrefs, int.Parse(txt[2]));
        applicationManager.licencekey = licensekeyInput;
        applicationManager.schoolID = int.Parse(txt[1]);
        applicationManager.gradeLevel = int.Parse(txt[2]);
        yield return new WaitForSeconds(1.0f);
        ChangeInputStatus(true);
        applicationActivated?.Invoke(deviceChanged);


    }

    /// <summary>
    /// The paste button is not part of this lock and stays usable.
    /// </summary>
    void ChangeInputStatus(bool state)
    {
        closeButton.interactable = state;
        activateButton.interactable = state;
        keyInputField.interactable = state;

    }

    void PasteKey()
    {
        // Replaces the whole field with the system clipboard text. Trimming happens only when the
        // user activates.
        keyInputField.text = GUIUtility.systemCopyBuffer;
    }



}
