/*
 * Holds the app's remote settings. It starts from a bundled localization JSON and the built-in
 * version, then posts a language field to a config endpoint and, on success, copies keyed values
 * into its fields. A newer remote update number sets an update flag and spawns an update panel,
 * which is removed when its static close event fires. Other code reads localized strings by id and
 * calls the four lock checks, which match the ApplicationManager school ID or grade level against
 * comma-separated lists fetched remotely. If the request fails, the bundled texts and the
 * serialized lock arrays stay in use.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class ConfigRemoteManager : Singleton<ConfigRemoteManager>
{

    /// <summary>
    /// Filled from the config response; SetRemoteDataToLocalData looks up each value by its
    /// remote_key.
    /// </summary>
    [SerializeField] private CaltarelConstants.RemoteConfigs remoteConfigs;
    [SerializeField] private LocalizationTextsList localizationTextsList;

    [SerializeField] private string UpdateNumber;
    [SerializeField] private string VersionNumber;
    /// <summary>
    /// Only ever set to true here, when the remote update number is newer than the app version; a
    /// later response with a smaller number does not clear it.
    /// </summary>
    [SerializeField] internal bool isUpdateRequired;
    [SerializeField] internal string IosAppId;
    [SerializeField] internal string Win32Url;
    [SerializeField] internal string Win64Url;

    [SerializeField] private string[] LockButtons_School_IDs;
    [SerializeField] private string[] LockButtons_GradeLevels;
    [SerializeField] private string[] LockButtons_AfterLesson_School_IDs;
    [SerializeField] private string[] LockButtons_AfterLesson_GradeLevels;

    /// <summary>
    /// Set to true only when the remote WaitSounds value is exactly "1"; any other value leaves it
    /// as it was.
    /// </summary>
    [SerializeField] internal bool isWaitSound;

    [SerializeField] private Transform spawnHolder;
    [SerializeField] private GameObject updatePanelPrefab;
    private GameObject updatePanel;

    private string LocalizationTexts;

    private void Start()
    {
        // Local default, replaced by the remote value before any version comparison runs.
        UpdateNumber = "1.0.0";
        VersionNumber = Application.version;

        Debug.Log("<color=yellow>VersionNumber : " + VersionNumber + "</color>");

        IosAppId = "";
        Win32Url = "";
        Win64Url = "";
        TextAsset targetFile = Resources.Load<TextAsset>("LocalizationTexts");
        LocalizationTexts = targetFile.text;
        // JsonUtility cannot read a top-level JSON array, so the array from the text asset is
        // wrapped as the list field of LocalizationTextsList. The asset must exist under a
        // Resources folder, or reading its text throws.
        localizationTextsList = JsonUtility.FromJson<LocalizationTextsList>("{\"list\":" + LocalizationTexts + "}");

        StartCoroutine(GetRemoteConfig());
    }

    private IEnumerator GetRemoteConfig()
    {
        Debug.Log("<color=green>Getting Remote Configs...</color>");

        string url = CaltarelConstants.ConfigLink;
        WWWForm form = new WWWForm();
        form.AddField(CaltarelConstants.languageField, CaltarelConstants.dbPrefix);

        UnityWebRequest request = UnityWebRequest.Post(url, form);
        // Control returns here on a later frame, once the POST has completed or failed.
        yield return request.SendWebRequest();

        string result = request.downloadHandler.text;
        // On failure the fields keep the values Start gave them.
        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.Log("<color=red>Remote Configs remote not done.</color>");
            Debug.Log("<color=red>" + request.error + "</color>");
        }
        else
        {
            Debug.Log("<color=green>Remote Configs remote done.</color>");
            // Same wrapping as in Start, because the response body is a bare array of key/value
            // entries.
            remoteConfigs = JsonUtility.FromJson<CaltarelConstants.RemoteConfigs>("{\"list\":" + result + "}");
            SetRemoteDataToLocalData();
            // The panel is shown only after all values are copied, since the flag is set inside
            // SetRemoteDataToLocalData.
            if (isUpdateRequired) ShowUpdatePanel();
        }
        // The request is disposed on both paths, after its body has been read.
        request.Dispose();
    }

    private void ShowUpdatePanel()
    {
        updatePanel = Instantiate(updatePanelPrefab, spawnHolder);
        // The handler is attached to a static event, so CloseUpdatePanel detaches it again;
        // otherwise the handler would stay subscribed after the panel is gone.
        UpdatePanel.updatePanelClosed += CloseUpdatePanel;
    }

    private void CloseUpdatePanel()
    {
        UpdatePanel.updatePanelClosed -= CloseUpdatePanel;
        Destroy(updatePanel);
    }

    private void SetRemoteDataToLocalData()
    {
        // Each value comes from the first entry whose remote_key matches. A key absent from the
        // response leaves an empty list, and indexing it throws, so the copy stops at that key and
        // later fields keep their previous values.
        Debug.Log("<color=green>Set Remote Data To Local Data Started!</color>");

        // UpdateNumber
        UpdateNumber = remoteConfigs.list.Where(l => l.remote_key == "UpdateNumber").ToList()[0].remote_value;
        Debug.Log("<color=green>UpdateNumber : " + UpdateNumber + "</color>");

        // Versions are compared part by part, so "1.10.0" ranks above "1.9.9" and "1.1" above
        // "1.0.0". A version needs two to four numeric parts, else this throws.
        Version updateVersion = new Version(UpdateNumber);
        // Application.version goes through the same parsing, so a build version such as "1.0b"
        // would also throw.
        Version appVersion = new Version(VersionNumber);

        // Example: remote "1.2.0" against app "1.1.5" compares the minor parts 2 > 1, so an update
        // is flagged; equal versions flag nothing.
        if (updateVersion > appVersion)
        {
            isUpdateRequired = true;
        }

        // IosAppId
        IosAppId = remoteConfigs.list.Where(l => l.remote_key == "IosAppId").ToList()[0].remote_value;
        Debug.Log("<color=green>IOS App Id : " + IosAppId + "</color>");

        // Win32Url
        Win32Url = remoteConfigs.list.Where(l => l.remote_key == "Win32Url").ToList()[0].remote_value;
        Debug.Log("<color=green>Win 32 Url : " + Win32Url + "</color>");

        // Win64Url
        Win64Url = remoteConfigs.list.Where(l => l.remote_key == "Win64Url").ToList()[0].remote_value;
        Debug.Log("<color=green>Win 64 Url : " + Win64Url + "</color>");

        // Texts
        LocalizationTexts = remoteConfigs.list.Where(l => l.remote_key == "LocalizationTexts").ToList()[0].remote_value;
        // Remote texts replace the bundled list as a whole, so afterwards an id that is missing
        // remotely makes GetLocalizationText return null.
        localizationTextsList = JsonUtility.FromJson<LocalizationTextsList>("{\"list\":" + LocalizationTexts + "}");
        Debug.Log("<color=green>Localization Texts : " + LocalizationTexts + "</color>");


        // Lock Buttons School IDs
        string result = remoteConfigs.list.Where(l => l.remote_key == "LockButtons_School_IDs").ToList()[0].remote_value;
        // Split keeps spaces and empty parts. "12, 7" gives "12" and " 7", and the second never
        // equals a school ID string. An empty value gives one empty entry.
        LockButtons_School_IDs = result.Split(",");

        Debug.Log("<color=green>Lock Buttons School IDs : " + result + "</color>");

        // Lock Buttons GradeLevel
        string resultGradeLevels = remoteConfigs.list.Where(l => l.remote_key == "LockButtons_GradeLevels").ToList()[0].remote_value;
        LockButtons_GradeLevels = resultGradeLevels.Split(",");

        Debug.Log("<color=green>Lock Buttons Grade Levels : " + resultGradeLevels + "</color>");


        // Lock Buttons AfterLesson School IDs
        result = remoteConfigs.list.Where(l => l.remote_key == "LockButtons_AfterLesson_School_IDs").ToList()[0].remote_value;
        LockButtons_AfterLesson_School_IDs = result.Split(",");

        Debug.Log("<color=green>Lock Buttons After Lesson School IDs : " + result + "</color>");

        // Lock Buttons AfterLesson GradeLevel
        resultGradeLevels = remoteConfigs.list.Where(l => l.remote_key == "LockButtons_AfterLesson_GradeLevels").ToList()[0].remote_value;
        LockButtons_AfterLesson_GradeLevels = resultGradeLevels.Split(",");

        Debug.Log("<color=green>Lock Buttons After Lesson Grade Levels : " + resultGradeLevels + "</color>");

        // Wait Sounds
        string waitSound = remoteConfigs.list.Where(l => l.remote_key == "WaitSounds").ToList()[0].remote_value;

        // Only the exact string "1" enables wait sounds.
        if (waitSound == "1")
        {
            isWaitSound = true;
        }

        Debug.Log($"<color=green>Wait Sounds : {isWaitSound}</color>");

        Debug.Log("<color=green>Set Remote Data To Local Data Done!</color>");

    }

    public string GetLocalizationText(string key)
    {
        // Returns the text of the first entry whose id equals key, or null when none matches.
        string value = null;

        if (localizationTextsList.list.Where(l => l.id == key).ToList().Count > 0)
        {
            value = localizationTextsList.list.Where(l => l.id == key)?.ToList()[0].text;
        }

        return value;
    }

    public bool IsLockButtonSchool()
    {
        // Returns true as soon as an entry equals the current school ID as a string, or is "0",
        // which matches every school. An empty list returns false. Example: entries "3","0" lock
        // every school.
        foreach (var item in LockButtons_School_IDs)
        {
            if (item == Singleton<ApplicationManager>.Instance.schoolID.ToString())
            {
                return true;
            }
            else if (item == "0")
            {
                return true;
            }
        }

        return false;
    }

    public bool IsLockButtonGradeLevel()
    {
        // Same rule as the school check, but against the grade level: entries "5","6" lock only
        // those two grades, while a "0" entry locks all.
        foreach (var item in LockButtons_GradeLevels)
        {
            if (item == Singleton<ApplicationManager>.Instance.gradeLevel.ToString())
            {
                return true;
            }
            else if (item == "0")
            {
                return true;
            }
        }

        return false;
    }

    public bool IsLockButtonAfterLessonSchool()
    {
        // Reads the after-lesson school list; otherwise identical to IsLockButtonSchool.
        foreach (var item in LockButtons_AfterLesson_School_IDs)
        {
            if (item == Singleton<ApplicationManager>.Instance.schoolID.ToString())
            {
                return true;
            }
            else if (item == "0")
            {
                return true;
            }
        }

        return false;
    }
    public bool IsLockButtonAfterLessonGradeLevel()
    {
        // Reads the after-lesson grade list; otherwise identical to IsLockButtonGradeLevel.
        foreach (var item in LockButtons_AfterLesson_GradeLevels)
        {
            if (item == Singleton<ApplicationManager>.Instance.gradeLevel.ToString())
            {
                return true;
            }
            else if (item == "0")
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Entry shape of the localization JSON: id is the lookup key and text is the string shown.
    /// </summary>
    [Serializable]
    private class LocalizationClass
    {
        public string id;
        public string text;

    }

    /// <summary>
    /// Wrapper that JsonUtility needs because it reads only objects; the list field receives the
    /// array.
    /// </summary>
    [Serializable]
    private class LocalizationTextsList
    {
        public LocalizationClass[] list;
    }
}
