/*
 * Gathers the image and sound files referenced by RemoteManager's table rows, then downloads them
 * one at a time in a coroutine. Bytes are kept on each FileClass entry and in CacheManager, keyed
 * by URL. Downloading starts from CreateDownloadList or when PermissionPanel.permissionDone fires,
 * and is skipped when SettingsManager.downloadContent is set. A loading panel stays up during the
 * run. The first failed request stops everything and raises downloadFail; a full run raises
 * downloadDone. Hiding the panel sets breaking, which ends the loop before the next file.
 */
using System;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class Base64Manager : Singleton<Base64Manager>
{
    [SerializeField] private Transform spawnHolder;
    [SerializeField] private GameObject loadingPanelPrefab;

    private MenuManager menuManager;
    private ApplicationManager applicationManager;

    /// <summary>
    /// Rebuilt from scratch on every CreateDownloadList call.
    /// </summary>
    public List<CaltarelConstants.FileClass> downloadList;

    public static UnityAction downloadDone;
    public static UnityAction downloadFail;

    /// <summary>
    /// Written by GetByteArray and read by DownloadAllFiles right after yielding on it.
    /// </summary>
    public static bool downloadSuccess;

    /// <summary>
    /// Reset by StartDownload and set by HideLodingPanel; checked before each file.
    /// </summary>
    private bool breaking;

    private void OnEnable()
    {
        PermissionPanel.permissionDone += StartDownload;
    }

    private void OnDisable()
    {
        PermissionPanel.permissionDone -= StartDownload;
    }

    private void Start()
    {
        menuManager = Singleton<MenuManager>.Instance;
        applicationManager = Singleton<ApplicationManager>.Instance;
    }

    /// <summary>
    /// A row adds its image only when resim is set and resim_metindir is 0. Sounds are added only
    /// when aISounds is off, covering ses, soruses, cevapses, kelimeses, metinses and s1 to s10.
    /// </summary>
    public void CreateDownloadList()
    {
        downloadList = new List<CaltarelConstants.FileClass>();

        foreach (var remote in Singleton<RemoteManager>.Instance.table)
        {
            if (!string.IsNullOrEmpty(remote.resim))
            {
                if (remote.resim_metindir == 0)
                {
                    AddFile(remote.resim, CaltarelConstants.FileType.Image);
                }
            }

            if (!Singleton<SettingsManager>.Instance.aISounds)
            {
                if (!string.IsNullOrEmpty(remote.ses))
                {
                    AddFile(remote.ses, CaltarelConstants.FileType.Sound);
                }
                if (!string.IsNullOrEmpty(remote.soruses))
                {
                    AddFile(remote.soruses, CaltarelConstants.FileType.Sound);
                }
                if (!string.IsNullOrEmpty(remote.cevapses))
                {
                    AddFile(remote.cevapses, CaltarelConstants.FileType.Sound);
                }
                if (!string.IsNullOrEmpty(remote.kelimeses))
                {
                    AddFile(remote.kelimeses, CaltarelConstants.FileType.Sound);
                }
                if (!string.IsNullOrEmpty(remote.metinses))
                {
                    AddFile(remote.metinses, CaltarelConstants.FileType.Sound);
                }
                if (!string.IsNullOrEmpty(remote.s1))
                {
                    AddFile(remote.s1, CaltarelConstants.FileType.Sound);
                }
                if (!string.IsNullOrEmpty(remote.s2))
                {
                    AddFile(remote.s2, CaltarelConstants.FileType.Sound);
                }
                if (!string.IsNullOrEmpty(remote.s3))
                {
                    AddFile(remote.s3, CaltarelConstants.FileType.Sound);
                }
                if (!string.IsNullOrEmpty(remote.s4))
                {
                    AddFile(remote.s4, CaltarelConstants.FileType.Sound);
                }
                if (!string.IsNullOrEmpty(remote.s5))
                {
                    AddFile(remote.s5, CaltarelConstants.FileType.Sound);
                }
                if (!string.IsNullOrEmpty(remote.s6))
                {
                    AddFile(remote.s6, CaltarelConstants.FileType.Sound);
                }
                if (!string.IsNullOrEmpty(remote.s7))
                {
                    AddFile(remote.s7, CaltarelConstants.FileType.Sound);
                }
                if (!string.IsNullOrEmpty(remote.s8))
                {
                    AddFile(remote.s8, CaltarelConstants.FileType.Sound);
                }
                if (!string.IsNullOrEmpty(remote.s9))
                {
                    AddFile(remote.s9, CaltarelConstants.FileType.Sound);
                }
                if (!string.IsNullOrEmpty(remote.s10))
                {
                    AddFile(remote.s10, CaltarelConstants.FileType.Sound);
                }
            }
        }

        // An empty list raises downloadDone at once without showing a loading panel.
        TryDownload();
    }

    private void AddFile
    (
        string dosyaadi,
        CaltarelConstants.FileType type
    )
    {
        // Helpers.devicePath and Helpers.urlPath are read after this call, which is given the
        // folder from menuManager.klasorAdi.
        Helpers.SetDirectoryPath(menuManager.klasorAdi);

        string name = dosyaadi;
        string fileName = string.Empty;
        string devicePath = string.Empty;
        string urlPath = string.Empty;

        if (type == CaltarelConstants.FileType.Image)
        {
            // Example: an image named "abc " becomes "abc.png" at devicePath/abc.png; isim keeps
            // the untrimmed name.
            fileName = dosyaadi.Trim() + ".png";
            devicePath = Helpers.devicePath + "/" + fileName;
            urlPath = Helpers.urlPath + "/" + fileName;
        }
        else if (type == CaltarelConstants.FileType.Sound)
        {
            fileName = dosyaadi.Trim() + ".ogg";

            // For Arabic, sound URLs point to the shared ALLSOUNDS folder under dataLink rather
            // than the per-folder urlPath; the device path stays the same.
            if (Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelConstants.CaltarelLanguage.Arabic)
            {
                devicePath = Helpers.devicePath + "/" + fileName;
                urlPath = CaltarelConstants.dataLink + "/ALLSOUNDS/" + fileName;
            }
            else
            {
                devicePath = Helpers.devicePath + "/" + fileName;
                urlPath = Helpers.urlPath + "/" + fileName;
            }
        }

        CaltarelConstants.FileClass newFile = new CaltarelConstants.FileClass()
        {
            isim = name,
            kaynak = urlPath,
            hedef = devicePath
        };

        if (!downloadList.Contains(newFile))
        {
            downloadList.Add(newFile);
        }
    }

    private void TryDownload()
    {
        if (downloadList.Count > 0)
        {
            StartDownload();
        }
        else
        {
            downloadDone?.Invoke();
        }
    }

    private void StartDownload()
    {
        // Returns without raising any event when downloadContent is set.
        if (Singleton<SettingsManager>.Instance.downloadContent)
            return;

        breaking = false;

        ShowLodingPanel();

        StartCoroutine(DownloadAllFiles());
    }

    private IEnumerator DownloadAllFiles()
    {
        bool downloadfinished = true;

        foreach (var d in downloadList)
        {
            if (breaking)
                break;

            var s = d.kaynak;
            byte[] bytes = null;
            // A cache hit, keyed by source URL, copies the bytes to the entry with no request.
            bytes = (byte[])Singleton<CacheManager>.Instance.GetFromCache(s);

            if (bytes == null)
            {
                yield return GetByteArray(s, d);

                bytes = d.bytes;

                if (!downloadSuccess)
                {
                    // Stops this loop's coroutine as well; hiding the panel sets breaking, and
                    // downloadfinished false keeps downloadDone from firing.
                    StopAllCoroutines();
                    downloadfinished = false;
                    HideLodingPanel();
                    downloadFail?.Invoke();
                    break;
                }

                Singleton<CacheManager>.Instance.AddToCache(s, bytes);

                Debug.Log("<color=yellow>" + d.isim + " bytes indirildi</color>");
            }
            else
            {
                d.bytes = bytes;
                Debug.Log("<color=yellow>" + d.isim + " buffer</color>");
            }
        }

        // Reached only if every file loaded and the panel was not hidden from outside during the
        // run.
        if (downloadfinished && !breaking)
        {
            HideLodingPanel();
            downloadDone?.Invoke();
        }
    }

    /// <summary>
    /// fs.bytes is set only on success; on failure the flag is cleared and the request is disposed
    /// either way.
    /// </summary>
    private IEnumerator GetByteArray
    (
        string url,
        CaltarelConstants.FileClass fs
    )
    {
        UnityWebRequest uwr = UnityWebRequest.Get(url);
        yield return uwr.SendWebRequest();
        if (uwr.result == UnityWebRequest.Result.Success)
        {
            downloadSuccess = true;
            fs.bytes = uwr.downloadHandler.data;
        }
        else
        {
            downloadSuccess = false;
        }

        uwr.Dispose();
    }

    public void ShowLodingPanel()
    {
        Debug.Log("<color=green>Downloading Panel Showed.</color>");
        // The panel is stored on ApplicationManager so HideLodingPanel can find it and other code
        // can reach it.
        applicationManager.loadingPanel = Instantiate(loadingPanelPrefab, spawnHolder);
    }

    public void HideLodingPanel()
    {
        // With no panel present it returns before setting breaking.
        if (applicationManager.loadingPanel == null)
            return;

        Debug.Log("<color=green>Downloading Panel Closed.</color>");
        breaking = true;
        Destroy(applicationManager.loadingPanel);
    }
}
