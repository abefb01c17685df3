/*
 * Builds the list of missing lesson images and sounds from RemoteManager's table and downloads
 * them one at a time into the device folder, behind a loading panel. AddFile sorts each missing
 * file into the normal or the virtual list according to MenuManager.virtualLesson, and
 * DownloadVirtualFiles later runs the virtual list through the same path. Completion and failure
 * are reported through the static downloadDone and downloadFail events, and a permission event can
 * also start the download. Hiding the panel stops running coroutines and deletes any half-written
 * file.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using static CaltarelConstants;
using UnityEngine.Events;

public class DownloadManager : Singleton<DownloadManager>
{

    [SerializeField] private Transform spawnHolder;
    [SerializeField] private GameObject loadingPanelPrefab;

    private MenuManager menuManager;
    private ApplicationManager applicationManager;

    public List<FileClass> downloadList;
    public List<FileClass> virtualDownloadList;

    /// <summary>
    /// These are static events, so subscribers must detach themselves. downloadDone also fires when
    /// nothing needs downloading.
    /// </summary>
    public static UnityAction downloadDone;
    public static UnityAction downloadFail;

    /// <summary>
    /// DownloadFile writes it and DownloadAllFiles reads it right after each file, so it describes
    /// only the most recent request.
    /// </summary>
    public static bool downloadSuccess;

    /// <summary>
    /// Set by HideLodingPanel so that a running loop neither continues nor reports success.
    /// </summary>
    private bool breaking;
    // The file request in flight and its target, so that a stop can release them.
    private UnityWebRequest uwr;
    private string uwrHedef;
    void OnEnable()
    {
        // Subscribed only while enabled, so a permission result that arrives while the object is
        // disabled starts nothing.
        PermissionPanel.permissionDone += StartDownload;
    }
    void OnDisable()
    {
        PermissionPanel.permissionDone -= StartDownload;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Cached in Start. AddFile and the panel methods use these references, so they must not
        // run before Start.
        menuManager = MenuManager.Instance;
        applicationManager = ApplicationManager.Instance;
    }

    public void CreateDownloadList()
    {
        // A new list is made on each call, while the virtual list is not reset here and keeps its
        // entries across calls.
        downloadList = new List<FileClass>();

        AddVirtualDownloadList();

        TryDownload();

    }

    public void AddVirtualDownloadList()
    {
        foreach (TableClass table in RemoteManager.Instance.table)
        {
            // An image is queued only when the row has a name and resim_metindir is 0. Sounds are
            // queued only when the aISounds setting is off, one for each non-empty sound field of
            // the row.
            if (!string.IsNullOrEmpty(table.resim))
            {
                if (table.resim_metindir == 0)
                    AddFile(table.resim, FileType.Image);
            }
            if (!SettingsManager.Instance.aISounds)
            {
                if (!string.IsNullOrEmpty(table.ses))
                {
                    AddFile(table.ses, FileType.Sound);
                }
                if (!string.IsNullOrEmpty(table.soruses))
                {
                    AddFile(table.soruses, FileType.Sound);
                }
                if (!string.IsNullOrEmpty(table.cevapses))
                {
                    AddFile(table.cevapses, FileType.Sound); ;
                }
                if (!string.IsNullOrEmpty(table.kelimeses))
                {
                    AddFile(table.kelimeses, FileType.Sound); ;
                }
                if (!string.IsNullOrEmpty(table.metinses))
                {
                    AddFile(table.metinses, FileType.Sound); ;
                }
                if (!string.IsNullOrEmpty(table.s1))
                {
                    AddFile(table.s1, FileType.Sound); ;
                }
                if (!string.IsNullOrEmpty(table.s2))
                {
                    AddFile(table.s2, FileType.Sound); ;
                }
                if (!string.IsNullOrEmpty(table.s3))
                {
                    AddFile(table.s3, FileType.Sound); ;
                }
                if (!string.IsNullOrEmpty(table.s4))
                {
                    AddFile(table.s4, FileType.Sound); ;
                }
                if (!string.IsNullOrEmpty(table.s5))
                {
                    AddFile(table.s5, FileType.Sound); ;
                }
                if (!string.IsNullOrEmpty(table.s6))
                {
                    AddFile(table.s6, FileType.Sound); ;
                }
                if (!string.IsNullOrEmpty(table.s7))
                {
                    AddFile(table.s7, FileType.Sound); ;
                }
                if (!string.IsNullOrEmpty(table.s8))
                {
                    AddFile(table.s8, FileType.Sound); ;
                }
                if (!string.IsNullOrEmpty(table.s9))
                {
                    AddFile(table.s9, FileType.Sound); ;
                }
                if (!string.IsNullOrEmpty(table.s10))
                {
                    AddFile(table.s10, FileType.Sound); ;
                }
            }
        }

    }

    public void DownloadVirtualFiles()
    {
        downloadList = new List<FileClass>();
        // downloadList now refers to the same list object as virtualDownloadList, so files added
        // to either one afterwards appear in both.
        downloadList = virtualDownloadList;
        TryDownload();
    }

    private void AddFile(string dosyaadi, FileType type)
    {
        // Sets the device and URL base paths from the current menu folder; the paths below are
        // built from them.
        Helpers.SetDirectoryPath(menuManager.klasorAdi);

        string isim = dosyaadi;

        string dosyaAdi = string.Empty;
        string hedef = string.Empty;
        string kaynak = string.Empty;

        if (type == FileType.Image)
        {
            // Names are trimmed and given an extension: " ab " as an image becomes "ab.png" under
            // both the device and URL paths.
            dosyaAdi = dosyaadi.Trim() + ".png";
            hedef = Helpers.devicePath + "/" + dosyaAdi;
            kaynak = Helpers.urlPath + "/" + dosyaAdi;
        }
        else if (type == FileType.Sound)
        {
            dosyaAdi = dosyaadi.Trim() + ".ogg";
            // For Arabic, sounds come from a shared ALLSOUNDS folder on the data link instead of
            // the menu folder, while the target stays in the device folder.
            if (LanguageManager.Instance.caltarelLanguage == CaltarelLanguage.Arabic)
            {
                hedef = Helpers.devicePath + "/" + dosyaAdi;
                kaynak = CaltarelConstants.dataLink + "/ALLSOUNDS/" + dosyaAdi;

                string hedefKlasor = Application.persistentDataPath + "/" + CaltarelConstants.dataLink + "/" + "ALLSOUNDS";
                if (!System.IO.Directory.Exists(hedefKlasor))
                {
                    System.IO.Directory.CreateDirectory(hedefKlasor);
                }
            }
            else
            {
                hedef = Helpers.devicePath + "/" + dosyaAdi;
                kaynak = Helpers.urlPath + "/" + dosyaAdi;
            }
        }


        // A target that resolves outside the device folder, for example a name containing "../",
        // is logged and skipped. The check applies only when a target was built.
        if (hedef.Length > 0 && !IsInsideFolder(Helpers.devicePath, hedef))
        {
            Debug.Log("<color=red>" + isim + " indirilemedi</color>");
            return;
        }

        FileClass downloadFile = new FileClass
        {
            isim = isim,
            kaynak = kaynak,
            hedef = hedef
        };

        // Files already on disk are not queued, which is what makes a deleted partial file
        // download again.
        if (!System.IO.File.Exists(downloadFile.hedef))
        {
            if (menuManager.virtualLesson == true)
            {
                if (virtualDownloadList.Contains(downloadFile) == false)
                {
                    virtualDownloadList.Add(downloadFile);
                }
            }
            else
            {
                if (downloadList.Contains(downloadFile) == false)
                {
                    downloadList.Add(downloadFile);
                }
            }
        }
    }

    private static bool IsInsideFolder(string folder, string path)
    {
        // The root gets exactly one trailing separator so that a sibling with a longer name does
        // not pass: with root "/data/ab", the path "/data/abc/x" fails the prefix test while
        // "/data/ab/x" passes. GetFullPath resolves ".." before comparing, an empty folder falls
        // back to the file system root, and the ordinal comparison is case-sensitive.
        string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(folder) ? "/" : folder).TrimEnd('/', '\\') + System.IO.Path.DirectorySeparatorChar;
        string full = System.IO.Path.GetFullPath(path);
        return full.StartsWith(root, System.StringComparison.Ordinal);
    }

    /// <summary>
    /// With nothing to fetch, success is reported at once and no panel is shown.
    /// </summary>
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
        // When content downloading is switched off in settings, it returns without showing a panel
        // and neither event fires.
        if (SettingsManager.Instance.downloadContent == false)
            return;

        breaking = false;
        ShowLodingPanel();
        StartCoroutine(DownloadAllFiles());
    }
    private IEnumerator DownloadAllFiles()
    {
        bool downloadfinished = true;
        int i = 0;
        // Files are fetched strictly one after another; each DownloadFile finishes before the next
        // one starts.
        while (i < downloadList.Count)
        {
            if (breaking == true)
            {
                break;
            }

            var kaynak = downloadList[i].kaynak;
            var hedef = downloadList[i].hedef;

            yield return StartCoroutine(DownloadFile(kaynak, hedef));

            // On the first failure the loop stops, the panel closes, downloadFail fires and the
            // partial target is deleted. Files already fetched stay on disk, so a rebuilt list
            // queues only the rest.
            if (downloadSuccess == false)
            {
                StopAllCoroutines();

                downloadfinished = false;

                HideLodingPanel();

                downloadFail?.Invoke();

                if (System.IO.File.Exists(hedef))
                {
                    System.IO.File.Delete(hedef);
                }
                break;
            }
            i++;
        }

        // Success is reported only when every file finished and the panel was not closed from
        // elsewhere. HideLodingPanel, which also sets breaking, runs only after this check.
        if (downloadfinished && !breaking)
        {
            HideLodingPanel();

            downloadDone?.Invoke();
        }
    }

    private IEnumerator DownloadFile(string dosyaUrlYolu, string dosyaHedefYol)
    {
        // The request and its target are kept in fields so that HideLodingPanel can dispose of
        // them if it stops this coroutine mid-transfer.
        uwr = new UnityWebRequest(dosyaUrlYolu, "GET");
        uwrHedef = dosyaHedefYol;
        // DownloadHandlerFile writes the body to the target path as it arrives, so a failed or
        // interrupted transfer can leave a partial file.
        uwr.downloadHandler = new DownloadHandlerFile(dosyaHedefYol);
        yield return uwr.SendWebRequest();
        if (uwr.result == UnityWebRequest.Result.Success)
        {
            Debug.Log("<color=yellow>" + dosyaUrlYolu + " indirildi</color>");
            downloadSuccess = true;
        }
        else
        {
            Debug.Log("<color=red>" + dosyaUrlYolu + " indirilemedi</color>");
            downloadSuccess = false;
        }
        // Cleared after disposal so that HideLodingPanel finds nothing in flight.
        uwr.Dispose();
        uwr = null;
    }

    public void ShowLodingPanel()
    {
        Debug.Log("<color=green>Downloading Panel Showed.</color>");
        // The panel is stored on ApplicationManager, and HideLodingPanel checks it there to tell
        // whether a download panel is showing.
        applicationManager.loadingPanel = Instantiate(loadingPanelPrefab, spawnHolder);
    }

    public void HideLodingPanel()
    {
        // Without a panel there is nothing to stop, and the call does nothing.
        if (applicationManager.loadingPanel == null)
            return;

        Debug.Log("<color=green>Downloading Panel Closed.</color>");
        breaking = true;
        // This stops every coroutine on this component, including DownloadAllFiles when called
        // from outside it.
        StopAllCoroutines();
        // A file download cut off by the stop is released, and its partial file deleted so that
        // the existence check queues it again next time.
        if (uwr != null)
        {
            uwr.Dispose();
            uwr = null;
            if (System.IO.File.Exists(uwrHedef))
            {
                System.IO.File.Delete(uwrHedef);
            }
        }
        Destroy(applicationManager.loadingPanel);
    }
}
