/*
 * Runs the app's startup sequence and decides what kind of user is present. Once IAP
 * initialization reports either done or failed, it checks for internet, loads the remote database
 * and builds the menu. It then sets the user type from three sources: an active subscription, a
 * stored licence key checked by ActivationManager, or no key at all. Each stage hooks the next
 * manager's event around triggering it, and the handler unhooks it, so every stage completes once.
 * Outcomes go out through applicationActivated and applicationChecked, and the buttons shown
 * depend on the platform. isExitApp decides whether ExitApplication really quits, and Active users
 * get their session posted on quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;
using System.IO;
using UnityEngine.Networking;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class ApplicationManager : Singleton<ApplicationManager>
{
    [SerializeField] private Button exitButton;
    /// <summary>
    /// Kept as a GameObject so it can be toggled; Start fetches its Button component to wire the
    /// click.
    /// </summary>
    [SerializeField] private GameObject activateButton;
    [SerializeField] private GameObject hiddenActivationButton;
    [SerializeField] private GameObject buyButton;
    [SerializeField] private GameObject restoreButton;

    private MessageManager messageManager;
    private ActivationManager activationManager;
    private MenuManager menuManager;
    private RemoteManager remoteManager;
    private DataManager dataManager;
    private IapManager iapManager;
    private ConfigRemoteManager configRemote;
    private LanguageManager languageManager;

    /// <summary>
    /// Starts as Passive in Start and becomes Subs or Active as checks succeed; only Active users
    /// get a session record on quit.
    /// </summary>
    internal CaltarelConstants.UserType userType;

    internal int schoolID;
    internal int gradeLevel;
    internal string licencekey;
    internal string deviceID;

    /// <summary>
    /// When true, ExitApplication quits. It is set true for blocking states (no internet, remote DB
    /// failure) and false once the user can carry on.
    /// </summary>
    internal bool isExitApp;

    internal GameObject youtubePanel;
    internal GameObject loadingPanel;

    /// <summary>
    /// applicationActivated fires after a new key activation or a store purchase;
    /// applicationChecked fires when an existing subscription or licence is confirmed at startup.
    /// </summary>
    public static UnityAction applicationActivated;
    public static UnityAction applicationChecked;

    /// <summary>
    /// sessionStartTime is set when activation completes or is confirmed; the end time and span are
    /// computed in OnApplicationQuit.
    /// </summary>
    internal TimeSpan sessionTimeSpan;
    internal DateTime sessionStartTime;
    internal DateTime sessionEndTime;

    /// <summary>
    /// Singletons are resolved before the event subscriptions below, because the handlers use these
    /// fields.
    /// </summary>
    private void OnEnable()
    {
        messageManager = Singleton<MessageManager>.Instance;
        activationManager = Singleton<ActivationManager>.Instance;
        menuManager = Singleton<MenuManager>.Instance;
        remoteManager = Singleton<RemoteManager>.Instance;
        dataManager = Singleton<DataManager>.Instance;
        iapManager = Singleton<IapManager>.Instance;
        configRemote = Singleton<ConfigRemoteManager>.Instance;
        languageManager = Singleton<LanguageManager>.Instance;

        // Sets the I2 language from the manager's ToString, not from caltarelLanguage, so that
        // string must match an I2 language name.
        I2.Loc.LocalizationManager.CurrentLanguage = $"{languageManager}";
        Debug.Log(string.Format("<color=green>App Language : {0}</color>", languageManager.caltarelLanguage));

        // Success and failure both start the same process, so startup goes on even if the store
        // fails to initialize; subscription state is read later from iapManager.isSubs.
        IapManager.iapInitializeDone += StartProcess;
        IapManager.iapInitializeFail += StartProcess;
        IapManager.iapDone += IapDone;

        ActivationPanel.applicationActivated += ApplicationActivated;
    }

    private void OnDisable()
    {
        IapManager.iapInitializeDone -= StartProcess;
        IapManager.iapInitializeFail -= StartProcess;
        IapManager.iapDone -= IapDone;

        ActivationPanel.applicationActivated -= ApplicationActivated;
    }

    private void Start()
    {
        // Keyboard and controller navigation of the UI is turned off, the screen is kept awake,
        // and input is limited to one touch.
        EventSystem.current.sendNavigationEvents = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Input.multiTouchEnabled = false;

        HideButtons();

        // With isExitApp true from the start, an exit request before startup finishes quits the
        // app.
        userType = CaltarelConstants.UserType.Passive;
        isExitApp = true;

        exitButton.onClick.AddListener(() => { ExitButtonClick(); });

        activateButton.GetComponent<Button>().onClick.AddListener(() => { ActivationButtonClick(); });

        Debug.Log(string.Format("<color=green>Device Platform : {0}</color>", DeviceIdHelper.DevicePlatform));

        deviceID = Helpers.GetDeviceId();
        // An empty key here is what ActivationProcess later treats as a first launch.
        licencekey = Helpers.GetLicenceKey();

        if (!string.IsNullOrEmpty(licencekey))
        {
            Debug.Log("<color=green>License Key Found</color>");
        }
        else
        {
            Debug.Log("<color=green>License Key Not Found</color>");
        }
    }

    private void StartProcess()
    {
        if (!Helpers.isInternetConnection())
        {
            // Leaves isExitApp true so that exiting from the no-internet message quits instead of
            // continuing.
            isExitApp = true;
            messageManager.ShowMessage(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_No_Internet")));
        }
        else
        {
            messageManager.ShowMessage(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Welcome")));
            GetRemoteDB();
        }
    }

    private void GetRemoteDB()
    {
        // Handlers are attached before the request starts, and each handler detaches both, so only
        // the first outcome is acted on.
        RemoteManager.remoteMenuBreak += RemoteDBBreak;
        RemoteManager.remoteMenuDone += RemoteDBDone;

        remoteManager.GetRemoteDB();
    }

    private void RemoteDBBreak()
    {
        RemoteManager.remoteMenuBreak -= RemoteDBBreak;
        RemoteManager.remoteMenuDone -= RemoteDBDone;

        Debug.Log("<color=red>Remote DB Break.</color>");
        isExitApp = true;
        messageManager.ShowMessage(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Remote_Menu_Error")));
    }

    private void RemoteDBDone()
    {
        RemoteManager.remoteMenuBreak -= RemoteDBBreak;
        RemoteManager.remoteMenuDone -= RemoteDBDone;

        // ActivationProcess runs once FillCategories reports the main menu is built.
        MenuManager.mainMenuCreated += ActivationProcess;

        menuManager.FillCategories();
    }

    private void ActivationProcess()
    {
        MenuManager.mainMenuCreated -= ActivationProcess;

        // A subscription takes priority: a subscribed user skips the licence check entirely, even
        // when a key is stored.
        if (iapManager.isSubs)
        {
            userType = CaltarelConstants.UserType.Subs;
            Debug.Log(string.Format("<color=yellow>User Type: {0}</color>", userType));

            applicationChecked?.Invoke();

            isExitApp = false;

            messageManager.HideMessagePanel();
            HideButtons();
            return;
        }

        // With no stored key the user stays Passive; SetupButtons' default status of true also
        // opens the activation panel on Android and on non-Apple platforms.
        if (string.IsNullOrEmpty(licencekey))
        {
            Debug.Log("<color=yellow>First Open</color>");
            Debug.Log(string.Format("<color=yellow>User Type: {0}</color>", userType));
            isExitApp = false;

            messageManager.HideMessagePanel();
            SetupButtons();
        }
        else
        {
            Debug.Log("<color=yellow>Previously Activate User</color>");

            // The result arrives through activationChecked (ActivationCheckedDone) or
            // activationBreak (NoActivation); each of these detaches both handlers.
            activationManager.CheckActivation();

            ActivationManager.activationChecked += ActivationCheckedDone;
            ActivationManager.activationBreak += NoActivation;
        }
    }

    /// <summary>
    /// Handles a key activation from ActivationPanel. School and grade are read back from
    /// PlayerPrefs, and the device id is stored under "DeviceIDPrefs". If deviceChanged is true,
    /// existing user data is fetched; otherwise fresh data is created, saved locally and synced.
    /// </summary>
    private void ApplicationActivated(bool deviceChanged)
    {
        userType = CaltarelConstants.UserType.Active;
        Debug.Log(string.Format("<color=yellow>User Type: {0}</color>", userType));

        schoolID = PlayerPrefs.GetInt(CaltarelConstants.UserSchoolPrefs);
        Debug.Log(string.Format("<color=yellow>School ID: {0}</color>", schoolID));

        gradeLevel = PlayerPrefs.GetInt(CaltarelConstants.UserLevelPrefs);
        Debug.Log(string.Format("<color=yellow>Grade Level: {0}</color>", gradeLevel));

        PlayerPrefs.SetString("DeviceIDPrefs", deviceID);
        Debug.Log("<color=yellow>Device ID: " + deviceID + "</color>");

        HideButtons();

        applicationActivated?.Invoke();
        Debug.Log("<color=yellow>Application Activated With KeyCode</color>");

        isExitApp = false;
        activationManager.HideActivationPanel();

        if (deviceChanged)
        {
            dataManager.GetUserData();
        }
        else
        {
            dataManager.CreateUserData();
            dataManager.SaveUserData();
            dataManager.SyncUserData();
        }

        // Session timing for a newly activated user starts here.
        sessionStartTime = DateTime.Now;
    }

    /// <summary>
    /// Detaches itself, so only the first purchase notification per enable cycle is handled;
    /// isExitApp and sessionStartTime are left untouched.
    /// </summary>
    private void IapDone()
    {
        IapManager.iapDone -= IapDone;

        userType = CaltarelConstants.UserType.Subs;
        Debug.Log(string.Format("<color=yellow>User Type: {0}</color>", userType));

        HideButtons();

        applicationActivated?.Invoke();

        Debug.Log("<color=yellow>Application Activated With Store</color>");
    }

    /// <summary>
    /// Like ApplicationActivated but for a returning user: it loads the saved user data instead of
    /// creating it, and it raises applicationChecked rather than applicationActivated.
    /// </summary>
    private void ActivationCheckedDone()
    {
        ActivationManager.activationChecked -= ActivationCheckedDone;
        ActivationManager.activationBreak -= NoActivation;

        userType = CaltarelConstants.UserType.Active;
        gradeLevel = PlayerPrefs.GetInt(CaltarelConstants.UserLevelPrefs);
        schoolID = PlayerPrefs.GetInt(CaltarelConstants.UserSchoolPrefs);
        Debug.Log(string.Format("<color=yellow>User Type: {0}</color>", userType));
        Debug.Log(string.Format("<color=yellow>User School: {0}</color>", schoolID));
        Debug.Log(string.Format("<color=yellow>User Level: {0}</color>", gradeLevel));

        applicationChecked?.Invoke();

        HideButtons();

        isExitApp = false;

        messageManager.HideMessagePanel();
        sessionStartTime = DateTime.Now;

        dataManager.LoadUserData();
    }

    /// <summary>
    /// Falls back to Passive. showActivationPanel goes to SetupButtons to decide whether the panel
    /// opens, and showMessage picks between showing the message and hiding the panel.
    /// </summary>
    public void NoActivation(string message, bool showMessage, bool showActivationPanel)
    {
        ActivationManager.activationChecked -= ActivationCheckedDone;
        ActivationManager.activationBreak -= NoActivation;

        userType = CaltarelConstants.UserType.Passive;
        Debug.Log(string.Format("<color=red>User Type: {0}</color>", userType));

        isExitApp = false;

        SetupButtons(showActivationPanel);

        if (showMessage)
        {
            messageManager.ShowMessage(message);
        }
        else
        {
            messageManager.HideMessagePanel();
        }
    }

    private void HideButtons()
    {
        buyButton.SetActive(false);
        restoreButton.SetActive(false);
        activateButton.SetActive(false);
        hiddenActivationButton.SetActive(false);
    }

    /// <summary>
    /// Example: on iOS or Mac, buy and restore are shown, activate is hidden, and status is
    /// ignored, so the activation panel never opens automatically. Android shows buy and activate;
    /// other platforms show only activate. The hidden activation button is enabled on every
    /// platform.
    /// </summary>
    private void SetupButtons(bool status = true)
    {
        if (DeviceIdHelper.DevicePlatform == DevicePlatforms.Android)
        {
            buyButton.SetActive(true);
            activateButton.SetActive(true);
            restoreButton.SetActive(false);

            ShowActivationPanel(status);
        }
        else if (DeviceIdHelper.DevicePlatform == DevicePlatforms.IOS || DeviceIdHelper.DevicePlatform == DevicePlatforms.Mac)
        {
            buyButton.SetActive(true);
            activateButton.SetActive(false);
            restoreButton.SetActive(true);
        }
        else
        {
            buyButton.SetActive(false);
            activateButton.SetActive(true);
            restoreButton.SetActive(false);

            ShowActivationPanel(status);
        }

        hiddenActivationButton.SetActive(true);
    }

    public void ExitApplication()
    {
        // Returns without quitting while the app is in a state the user can continue from.
        if (!isExitApp)
            return;

        Debug.Log("Exit Application");
        Application.Quit();
    }

    public void ExitButtonClick()
    {
        // Forcing the flag makes the exit button quit regardless of the current state.
        isExitApp = true;
        ExitApplication();
    }

    public void ActivationButtonClick()
    {
        isExitApp = false;
        activationManager.ShowActivationPanel();
    }

    public void ShowActivationPanel(bool state)
    {
        // False does nothing, leaving isExitApp as it was.
        if (!state)
            return;

        isExitApp = false;
        activationManager.ShowActivationPanel();
    }

    public void DeleteCache()
    {
        var cacheUrl = Application.persistentDataPath;

        // Deletes everything under persistentDataPath recursively, not just downloaded files.
        Directory.Delete(cacheUrl, true);

        // Cleared so that ExitApplication does not quit while the confirmation is showing.
        isExitApp = false;
        messageManager.ShowMessage(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Cache_Deleted")));
    }

    private void OnApplicationQuit()
    {
        // Only Active users have a sessionStartTime set by this class, so Subs and Passive users
        // are skipped.
        if (userType != CaltarelConstants.UserType.Active)
            return;

        sessionEndTime = DateTime.Now;
        // Example: a start at 10:00:00 and a quit at 10:05:30 give a span whose TotalSeconds
        // becomes sure = 330 below.
        sessionTimeSpan = sessionEndTime.Subtract(sessionStartTime);

        StartCoroutine(ADDSESSION());
    }

    IEnumerator ADDSESSION()
    {
        Debug.Log("<color=yellow>User Session SYNC Started.</color>");

        DataManager.SessionData newSession = new DataManager.SessionData()
        {
            baslangic = sessionStartTime.ToString(),
            bitis = sessionEndTime.ToString(),
            sure = (int)sessionTimeSpan.TotalSeconds
        };
        // The new entry is added to the persisted list and saved locally before the post, so it
        // stays recorded whatever the request returns.
        Singleton<DataManager>.Instance.userData.userSession.list.Add(newSession);
        Singleton<DataManager>.Instance.SaveUserData();

        // The whole session list is serialized, not only the new entry, and sent with the language
        // prefix and the licence key.
        string json_data = JsonUtility.ToJson(Singleton<DataManager>.Instance.userData.userSession);

        string url = CaltarelConstants.SetUserSessionContent;
        WWWForm web_form = new WWWForm();
        web_form.AddField(CaltarelConstants.languageField, CaltarelConstants.dbPrefix);
        web_form.AddField(CaltarelConstants.licenceKeyField, Singleton<ApplicationManager>.Instance.licencekey);
        web_form.AddField(CaltarelConstants.userSessionDataField, json_data);

        using (UnityWebRequest request = UnityWebRequest.Post(url, web_form))
        {
            yield return request.SendWebRequest();

            string JsonData = request.downloadHandler.text;

            if (request.result == UnityWebRequest.Result.Success)
            {
                Debug.Log("<color=yellow>User Session SYNC Done.</color>");
            }
            else
            {
                Debug.Log("<color=red>User Data Session Not Done.</color>");
            }
        }
    }
}
