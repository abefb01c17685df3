/*
 * Drives a YouTube video panel. Setup styles it from the menu UI sprites and stores the video URL
 * on the player. PlayVideo swaps the button panel for the video panel and starts playback, and
 * VideoStarted shows the title and hides the logo after a delay. VideoIzlendi pays a coin reward
 * that shrinks each time the same menu entry is watched, then closes the panel through
 * HideYoutube. Start caches the sound and menu singletons that PlayVideo, VideoIzlendi and
 * HideYoutube rely on.
 */
using System.Collections;
using LightShaft.Scripts;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class YoutubeYonetim : MonoBehaviour
{
    public GameObject dugmelerPanel = null;
    public GameObject videoPanel = null;
    public Text youtubeLinkYazi = null;
    public Outline youtubeTitleOutline = null;
    public Text youtubeTitle = null;
    public YoutubePlayer youtubePlayer = null;
    public GameObject geriDugme = null;
    public GameObject videoGeriDugme = null;
    public GameObject youtubeLogo = null;
    public Image youtubeBar = null;
    public GameObject playPause = null;
    public GameObject yuklemeBar = null;
    public GameObject youtubeYaziBar = null;
    public GameObject youtubeBaslikYazi = null;

    SoundManager soundManager;
    MenuManager menuManager;

    void Start()
    {
        soundManager = SoundManager.Instance;
        menuManager = MenuManager.Instance;
    }

    public void Setup(MenuManager.MenuUI Ui, int id, string url, string message)
    {
        youtubeYaziBar.GetComponent<Image>().sprite = Ui.altYaziSprite;

        youtubeBaslikYazi.GetComponent<Text>().text = LanguageManager.Instance.CheckRTL(ConfigRemoteManager.Instance.GetLocalizationText(message));

        geriDugme.GetComponent<Image>().sprite = videoGeriDugme.GetComponent<Image>().sprite = Ui.geriDugmeSprite;

        yuklemeBar.GetComponent<Image>().color = youtubeBar.GetComponent<Image>().color = Ui.altYaziBar;

        playPause.GetComponent<PauseIcon>().playImage.sprite = Ui.playSprite;
        playPause.GetComponent<PauseIcon>().pauseImage.sprite = Ui.pauseSprite;

        // The title outline object is shown, but its Outline effect stays off until PlayVideo
        // turns it on.
        youtubeTitleOutline.gameObject.SetActive(true);
        youtubeTitleOutline.enabled = false;

        // The URL is both shown as text and stored on the player, where PlayVideo and YoutubeURL
        // read it.
        youtubeLinkYazi.text = youtubePlayer.youtubeUrl = url;
        dugmelerPanel.SetActive(true);
        youtubeLogo.SetActive(true);
    }

    public void ChangeMessage(string message)
    {
        youtubeBaslikYazi.GetComponent<Text>().text = LanguageManager.Instance.CheckRTL(
            ConfigRemoteManager.Instance.GetLocalizationText(message));
    }

    public void PlayVideo()
    {
        youtubeTitleOutline.enabled = true;
        
        soundManager.PlayButtonClickSound();

        dugmelerPanel.SetActive(false);
        videoPanel.SetActive(true);

        // Releasing the render texture frees its current contents; Unity recreates it the next
        // time the player draws to it.
        youtubePlayer.GetComponent<VideoPlayer>().targetTexture.Release();

        youtubePlayer.Play(youtubePlayer.youtubeUrl);
    }

    /// <summary>
    /// Ten seconds after the video starts, hides the title object and the YouTube logo.
    /// </summary>
    IEnumerator HideLogo()
    {
        yield return new WaitForSeconds(10f);

        youtubeTitleOutline.gameObject.SetActive(false);

        youtubeLogo.SetActive(false);
    }

    public void YoutubeURL()
    {
        Application.OpenURL(youtubePlayer.youtubeUrl);
    }

    public void VideoStarted()
    {
        youtubeTitle.text = youtubePlayer.videoTitle;

        StartCoroutine(HideLogo());
    }

    public void VideoIzlendi()
    {
        // The reward count is kept per menu path; the ids are joined with "_".
        string key = CaltarelConstants.LicenceKeyPrefs + "Video:" + menuManager.kategoriid.ToString() + "_" + menuManager.menuid.ToString() + "_" + menuManager.altmenuid.ToString() + "_" + menuManager.enaltmenuid.ToString();

        // Stored count of past rewards for this menu path, 0 if there are none. Counts 0 to 5 pay
        // 100, 80, 60, 50, 40 and 10 and go up by one; from 6 on, each watch pays 10 and the count
        // stays at 6. Example: the third watch reads 2, pays 60 and stores 3.
        int solvedCount = PlayerPrefs.GetInt(key, 0);

        switch (solvedCount)
        {
            case 0:
                CoinManager.Instance.SaveCoin(100);
                PlayerPrefs.SetInt(key, 1);
                break;

            case 1:
                CoinManager.Instance.SaveCoin(80);
                PlayerPrefs.SetInt(key, 2);
                break;

            case 2:
                CoinManager.Instance.SaveCoin(60);
                PlayerPrefs.SetInt(key, 3);
                break;

            case 3:
                CoinManager.Instance.SaveCoin(50);
                PlayerPrefs.SetInt(key, 4);
                break;

            case 4:
                CoinManager.Instance.SaveCoin(40);
                PlayerPrefs.SetInt(key, 5);
                break;

            case 5:
                CoinManager.Instance.SaveCoin(10);
                PlayerPrefs.SetInt(key, 6);
                break;

            default:
                CoinManager.Instance.SaveCoin(10);
                PlayerPrefs.SetInt(key, 6);
                break;
        }

        HideYoutube();
    }

    public void HideYoutube()
    {
        soundManager.speakSoundSource.Stop();

        soundManager.PlayButtonClickSound();

        // Destroys the panel held by ApplicationManager. If the object in
        // LessonManager.Instance.sceneName has a PlusManager component, the lesson is unloaded
        // too.
        Destroy(ApplicationManager.Instance.youtubePanel);

        if (LessonManager.Instance.sceneName.TryGetComponent(out PlusManager plusManager))
        {
            LessonManager.Instance.UnloadLesson();
        }
    }

    /// <summary>
    /// Only plays the click sound; the play and pause state is not changed here.
    /// </summary>
    public void PlayPause()
    {
        soundManager.PlayButtonClickSound();
    }
}
