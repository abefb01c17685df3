/*
 * Static helpers for connectivity, device id, licence key, content folders, random picks, and
 * loading sprites and audio clips. SetDirectoryPath must run before LoadFile, because the disk and
 * temporary-sound paths are built from devicePath, which it sets. LoadFile reads from Resources
 * when data folders are included, from files under devicePath when downloadContent is set, and
 * otherwise from bytes held in Base64Manager's downloadList. Sounds come back later through a
 * coroutine on the passed MonoBehaviour, while sprites are passed to the callback at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

public class Helpers : MonoBehaviour
{
    /// <summary>
    /// Local content folder, persistentDataPath plus the folder name; stays null until
    /// SetDirectoryPath runs.
    /// </summary>
    public static string devicePath;
    public static string urlPath;
    
    /// <summary>
    /// Only reports whether a network is reachable, through Application.internetReachability; it
    /// does not check that any server answers.
    /// </summary>
    public static bool isInternetConnection()
    {
        if (Application.internetReachability!=NetworkReachability.NotReachable)
        {
            return true;
        }
        
        return false;
    }
    /// <summary>
    /// A stored DeviceIDPrefs value takes precedence over the platform id; this method reads that
    /// key but never writes it.
    /// </summary>
    public static string GetDeviceId()
    {
        var deviceID = string.Empty;
        if (PlayerPrefs.HasKey("DeviceIDPrefs"))
        {
            deviceID = PlayerPrefs.GetString("DeviceIDPrefs");
        }
        else
        {
            deviceID = DeviceIdHelper.GetDeviceID();
        }

        return deviceID;
    }
    public static string GetLicenceKey()
    {
        return PlayerPrefs.GetString(CaltarelConstants.LicenceKeyPrefs);
    }
    /// <summary>
    /// Example: with folder "tr", devicePath becomes persistentDataPath/tr and urlPath becomes
    /// dataLink/tr, and the local folder is then created if it is missing.
    /// </summary>
    public static void SetDirectoryPath(string klasoradi)
    {
        urlPath    = CaltarelConstants.dataLink + "/" + klasoradi;
        devicePath = Application.persistentDataPath + "/" + klasoradi;
        CreateDirectory();
    }
    private static void CreateDirectory()
    {
        if (!Directory.Exists(devicePath)) Directory.CreateDirectory(devicePath);
    }
    /// <summary>
    /// Picks adet2 distinct numbers from 0 to adet1-1 by removing each pick from the pool. For
    /// example, adet1 5 and adet2 3 give three different values from 0–4 in random order. If adet2
    /// is larger than adet1, indexing the empty pool throws.
    /// </summary>
    public static List<int> RastgeleBenzersizSayilar(int adet1, int adet2)
    {
        var tumSayilar   = new List<int>();
        var secilenSayi1 = new List<int>();

        for (var i = 0; i < adet1; i++)
        {
            tumSayilar.Add(i);
        }

        for (var i = 0; i < adet2; i++)
        {
            var rnd = tumSayilar[UnityEngine.Random.Range(0, tumSayilar.Count)];
            secilenSayi1.Add(rnd);
            tumSayilar.Remove(rnd);
        }

        return secilenSayi1;
    }
    public static void LoadFile<T>(string klasor, string dosyaadi, MonoBehaviour m, UnityAction<T> callback) where T : UnityEngine.Object
    {
        // The Resources path is klasor/dosyaadi without an extension; a missing asset is only
        // logged, and the callback is never called.
        if (LanguageManager.Instance.isDataFoldersIncluded)
        {
            string anaklasor = klasor + "/" + dosyaadi;
            if (Resources.Load<T>(anaklasor) == null) Debug.LogError("<color=red>" + anaklasor + " Not found in Resources)" + "</color>");
            else
            {
                callback?.Invoke(Resources.Load<T>(anaklasor));
                Resources.UnloadUnusedAssets();
            }
        }
        else 
        {
            if (SettingsManager.Instance.downloadContent)
            {
                // For files on disk, any T other than AudioClip is built as a Sprite, so the cast
                // throws unless T is Sprite or one of its base types.
                if (typeof(T) == typeof(AudioClip))
                {
                    LoadSound(dosyaadi, m, delegate(UnityEngine.Object v) { callback?.Invoke((T)v); });
                }
                else
                {
                    callback?.Invoke((T)(UnityEngine.Object)CreateSprite(dosyaadi));
                }
            }
            else
            {
                // In-memory data is the first downloadList entry of that file type whose isim
                // matches dosyaadi. If there is no entry, this throws.
                if (typeof(T) == typeof(AudioClip))
                {
                    LoadSoundByte(Base64Manager.Instance.downloadList.Where(e =>e.isim == dosyaadi && e.hedef.EndsWith(".ogg")).ToList()[0].bytes, m, delegate(UnityEngine.Object v) { callback?.Invoke((T)v); });
                }
                else
                {
                    var bytes = Base64Manager.Instance.downloadList.Where(e =>e.isim == dosyaadi && e.hedef.EndsWith(".png")).ToList()[0].bytes;
                    callback?.Invoke((T)(UnityEngine.Object)CreateSpriteByte(bytes));
                }
            }
        }
    }
    private static void LoadSound(string dosyaadi, MonoBehaviour m, UnityAction<UnityEngine.Object> callback)
    {
        var       file = string.Empty;
        file =  "file://" + devicePath + "/" + dosyaadi + ".ogg";;

        IEnumerator Coroutine(UnityAction<UnityEngine.Object> callBack)
        {
            using (var uwr = UnityWebRequestMultimedia.GetAudioClip(file, AudioType.UNKNOWN))
            {
                ((DownloadHandlerAudioClip)uwr.downloadHandler).streamAudio = true;
                yield return uwr.SendWebRequest();
                if (uwr.result == UnityWebRequest.Result.ConnectionError) 
                {
                    callBack?.Invoke(null);
                }
                else
                {
                    var clip = DownloadHandlerAudioClip.GetContent(uwr);
                    callBack?.Invoke(clip);
                }
                uwr.Dispose();
            }
        }
        // Runs on m, so if m's GameObject is destroyed or deactivated before loading ends, the
        // callback never happens.
        m.StartCoroutine(Coroutine(callback));
    }
    

    private static Sprite CreateSprite(string dosyaadi)
    {
        // ReadAllBytes throws if the PNG is missing. LoadImage resizes the 8x8 texture to the
        // image's own size, so the sprite covers the whole image with a centred pivot.
        var TextureAsBytes = File.ReadAllBytes(devicePath + "/" + dosyaadi + ".png");
        var tex            = new Texture2D(8,8);
        tex.LoadImage(TextureAsBytes);
        var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(.5f, .5f));
        Resources.UnloadUnusedAssets();
        return sprite;
    }
    /// <summary>
    /// The bytes go straight to LoadImage, so they must be the bytes of a PNG or JPG file.
    /// </summary>
    private static Sprite CreateSpriteByte(byte[] b64)
    {
        var texture   = new Texture2D(8,8);
        texture.LoadImage(b64);
        
        Sprite sprite = Sprite.Create(texture, new Rect(0,0,texture.width,texture.height), new Vector2(.5f,.5f));
        Resources.UnloadUnusedAssets();
        return sprite;
    }
    
    private static void LoadSoundByte(byte[] b64, MonoBehaviour m, UnityAction<UnityEngine.Object> callback)
    {
        // Every call writes its own TempSound file in devicePath, reads it back and then deletes
        // it, so overlapping calls never overwrite each other's sound.
        string fileName = "TempSound" + Guid.NewGuid().ToString("N"),
                location = devicePath;

        if (!Directory.Exists(location))
            Directory.CreateDirectory(location);

        File.WriteAllBytes(location + "/" + fileName + ".ogg", b64);
        // The temporary file is deleted only after the callback has returned, and this also
        // happens when the clip is null.
        LoadSound(fileName, m, delegate(UnityEngine.Object v) { callback?.Invoke(v); File.Delete(location + "/" + fileName + ".ogg"); });
    }
}
