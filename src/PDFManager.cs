/*
 * Shows a lesson's PDF in portrait mode, loaded from dataLink joined with menuManager.klasorAdi.
 * Pressing Home restores the previous orientation and unloads the lesson.
 */
using System;
using DG.Tweening;
using Paroxe.PdfRenderer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PDFManager : BaseLesson
{
    public GameObject homeButton;
    private ScreenOrientation ort;

    private void Start()
    {
        ort = Screen.orientation;
        Screen.orientation = ScreenOrientation.Portrait;

        // siraid is one-based here, so siraid 1 picks menuUi[0].
        homeButton.GetComponent<Image>().sprite = menuManager.menuUi[menuManager.siraid - 1].geriDugmeSprite;

        string fileLink = CaltarelConstants.dataLink + "/" + menuManager.klasorAdi;
        
        GetComponent<PDFViewer>().FileURL = fileLink;
        
        var prefName = CaltarelConstants.LicenceKeyPrefs + fileLink;
        // Awards 10 coins only on the first open of each URL, because the PlayerPrefs key blocks
        // repeats.
        if (!PlayerPrefs.HasKey(prefName))
        {
            PlayerPrefs.SetString(prefName, "Done");
            CoinManager.Instance.SaveCoin(10);
        }
        
        DataManager.Instance.SaveLesson(new DateTime(),new DateTime(),0);
    }
    
    public void Home_Button_Click()
    {
        Screen.orientation = ort;
        LessonManager.Instance.UnloadLesson();
    }
}
