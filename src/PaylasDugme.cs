using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NativeSharing = NativeShare;
using Paroxe.PdfRenderer;

public class PaylasDugme : MonoBehaviour
{
    public PDFViewer pdf;

    string dosyaKonumu;

    public void Tiklandi()
    {
        StartCoroutine (ScreenshotAlVePaylas());
    }

    /// <summary>
    /// Waiting for end of frame lets rendering finish first. Only the PDF's URL is shared as text,
    /// not a file.
    /// </summary>
    IEnumerator ScreenshotAlVePaylas() {
        // last rendering has finished
        yield return new WaitForEndOfFrame();

        dosyaKonumu = pdf.FileURL;
        
        
        NativeSharing nativeShare = new NativeSharing();

        nativeShare.SetSubject("CaltarelKids English").SetText(dosyaKonumu).SetCallback((result, shareTarget) => Debug.Log("Paylaşma durumu: " + result + ", seçilen uygulama: " + shareTarget)).Share();
    }

    /// <summary>
    /// Copies the named file from StreamingAssets into persistentDataPath on first use and keeps
    /// the existing copy afterwards.
    /// </summary>
    private void Yol(string DatabaseName)
    {
        // Identify the Path through the persistent DataPath
        // This is the recommended Path for handling with databases
        var DBPath = string.Format("{0}/{1}", Application.persistentDataPath, DatabaseName);

        // Check if it exists in the persistent DataPath
        if (!System.IO.File.Exists(DBPath))
        {
            Debug.Log("Database not in Persistent path");

            // Copying Database to Persistent DataPath
            System.IO.File.Copy(Application.dataPath + "/StreamingAssets/" + DatabaseName, DBPath);
            Debug.Log("Database written");
        }
        var Outdata = DBPath;


        dosyaKonumu = Outdata;
    }
}
