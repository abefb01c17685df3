/*
 * Keeps the user's lesson history in memory, mirrors it to PlayerPrefs as JSON and pushes it to a
 * server. CreateUserData must run, or a serialized userData must exist, before LoadUserData or
 * SaveLesson, since both write into the existing userData. GetUserContent replaces the local
 * content with the server's copy. SaveLesson appends one entry, saves locally and posts the whole
 * content list. Both requests send the language and licence key form fields.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class DataManager : Singleton<DataManager>
{
    /// <summary>
    /// Invoked with false after each saved lesson, so listeners can refresh menu state.
    /// </summary>
    public static UnityAction<bool> checkMenues;

    public DataClass userData;

    public void CreateUserData()
    {
        // Starts with empty content and session lists so that later Add calls work; the licence
        // key becomes the id.
        userData = new DataClass();
        userData.userId = Singleton<ApplicationManager>.Instance.licencekey;
        userData.userContent = new ContentClass();
        userData.userContent.list = new List<MenuData>();
        userData.userSession = new SessionClass();
        userData.userSession.list = new List<SessionData>();

        Debug.Log("<color=yellow>User Local Data Created.</color>");
    }

    public void SaveUserData()
    {
        string jsonString = JsonUtility.ToJson(userData);
        // The whole record, content and sessions together, is stored under one PlayerPrefs key,
        // replacing the previous value.
        PlayerPrefs.SetString(CaltarelConstants.UserDataPrefs, jsonString);

        Debug.Log("<color=yellow>User Local Data Saved.</color>");
    }

    public void LoadUserData()
    {
        string dataJsonString = PlayerPrefs.GetString(CaltarelConstants.UserDataPrefs);

        // Fields are copied into the current userData object instead of replacing it, so userData
        // must already be set.
        DataClass _dataClass = JsonUtility.FromJson<DataClass>(dataJsonString);

        //Replace User Local Datas
        userData.userId = _dataClass.userId;
        userData.userContent = _dataClass.userContent;
        userData.userContent.list = _dataClass.userContent.list;
        userData.userSession = _dataClass.userSession;
        userData.userSession.list = _dataClass.userSession.list;

        Debug.Log("<color=yellow>User Local Data Loaded.</color>");
    }

    public void SyncUserData()
    {
        StartCoroutine(SYNC());
    }

    public void GetUserData()
    {
        StartCoroutine(GetUserContent());
    }

    public IEnumerator GetUserContent()
    {
        string url = CaltarelConstants.GetUserContentLink;
        WWWForm form = new WWWForm();
        form.AddField(CaltarelConstants.languageField, CaltarelConstants.dbPrefix);
        form.AddField(CaltarelConstants.licenceKeyField, Singleton<ApplicationManager>.Instance.licencekey);
        UnityWebRequest request = UnityWebRequest.Post(url, form);
        yield return request.SendWebRequest();

        var result = request.downloadHandler.text;

        if (request.result == UnityWebRequest.Result.Success)
        {
            // On success the record is reset first, so the session list is emptied and only the
            // server content remains. The response is read as a JSON object with a list field.
            CreateUserData();

            ContentClass _contentClass = JsonUtility.FromJson<ContentClass>(result);

            //Replace User Local Datas
            userData.userContent = _contentClass;

            // Saved at once, so a later LoadUserData sees the server copy.
            SaveUserData();
        }
        request.Dispose();
    }

    /// <summary>
    /// The defaults give DateTime.MinValue, so an omitted start or end is still stored as its
    /// formatted string.
    /// </summary>
    public void SaveLesson(DateTime startTime = default, DateTime endTime = default, int seconds = 0)
    {
        // Users whose type is not Active record nothing and trigger no sync.
        if (Singleton<ApplicationManager>.Instance.userType != CaltarelConstants.UserType.Active)
            return;

        MenuManager menuManager = Singleton<MenuManager>.Instance;

        // The ids are read from MenuManager at call time, so it must still hold the lesson being
        // finished. Times are stored with DateTime.ToString, whose format follows the current
        // culture.
        MenuData data = new MenuData
        {
            kategori_id = menuManager.kategoriid,
            menu_id = menuManager.menuid,
            alt_menu_id = menuManager.altmenuid,
            en_alt_menu_id = menuManager.enaltmenuid,
            baslangic = startTime.ToString(),
            bitis = endTime.ToString(),
            sure = seconds
        };

        userData.userContent.list.Add(data);

        SaveUserData();

        checkMenues?.Invoke(false);

        // The local save happens before the upload, so a failed upload still leaves the entry in
        // PlayerPrefs.
        StartCoroutine(SYNC());

    }

    private IEnumerator SYNC()
    {
        Debug.Log("<color=yellow>User Data SYNC Started.</color>");

        // Only userContent is sent, not sessions, and the whole list goes each time rather than
        // just the new entry.
        string jsonContent = JsonUtility.ToJson(userData.userContent);
        string url = CaltarelConstants.SetUserContent;
        WWWForm form = new WWWForm();
        form.AddField(CaltarelConstants.languageField, CaltarelConstants.dbPrefix);
        form.AddField(CaltarelConstants.licenceKeyField, Singleton<ApplicationManager>.Instance.licencekey);
        form.AddField(CaltarelConstants.userDataField, jsonContent);
        UnityWebRequest request = UnityWebRequest.Post(url, form);
        yield return request.SendWebRequest();

        var result = request.downloadHandler.text;

        // The outcome only decides which line is logged; local data is the same either way.
        if (request.result == UnityWebRequest.Result.Success)
        {
            Debug.Log("<color=yellow>User Data SYNC Done.</color>");
        }
        else
        {
            Debug.Log("<color=red>User Data SYNC Not Done.</color>");
        }
        request.Dispose();

    }


    [Serializable]
    public class DataClass
    {
        public string userId;
        public ContentClass userContent;
        public SessionClass userSession;
    }

    [Serializable]
    public class ContentClass
    {
        public List<MenuData> list;
    }

    [Serializable]
    public class SessionClass
    {
        public List<SessionData> list;
    }

    [Serializable]
    public class MenuData
    {
        public int kategori_id;
        public int menu_id;
        public int alt_menu_id;
        public int en_alt_menu_id;
        public string baslangic;
        public string bitis;
        public int sure;

        /// <summary>
        /// Two entries count as equal when their four ids match. Start, end and duration are
        /// ignored, so two sessions of the same lesson compare equal.
        /// </summary>
        public static bool operator ==(MenuData m1, MenuData m2)
        {
            bool r = false;

            if ((m1.kategori_id == m2.kategori_id) &&
                (m1.menu_id == m2.menu_id) &&
                (m1.alt_menu_id == m2.alt_menu_id) &&
                (m1.en_alt_menu_id == m2.en_alt_menu_id))
            {
                r = true;
            }
            return r;
        }

        public static bool operator !=(MenuData m1, MenuData m2)
        {
            return !(m1 == m2);
        }
    }

    [Serializable]
    public class SessionData
    {
        public string baslangic;
        public string bitis;
        public int sure;
    }
}
