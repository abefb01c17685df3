/*
 * Drives the settings panel. On Start it hides controls that do not apply, wires the buttons, and
 * copies SettingsManager values into the sliders, toggles and voice dropdown. The public handlers
 * are meant for UI events: each one saves its change through SettingsManager, and the volume
 * handlers also apply it to SoundManager. Start must run before any handler, since it fills the
 * manager fields those handlers use.
 */
using System.Linq;
using NativeShareNamespace;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SettingsPanel : MonoBehaviour
{
    #region OBJECTS

    [SerializeField] private Button    signOutButton;
    [SerializeField] private Button    closeButton;
    [SerializeField] private GameObject    ppButton;
    [SerializeField] private Slider          musicSlider;
    [SerializeField] private Slider          speakSlider;
    [SerializeField] private Slider          buttonSlider;
    [SerializeField] private Slider          gameSlider;
    [SerializeField] private Toggle          subTitleToggle;
    [SerializeField] private Toggle          menuToggle;
    [SerializeField] private GameObject    downloadToggleText;
    [SerializeField] private Toggle          downloadToggle;
    [SerializeField] private Toggle          downloadToggleByte;
    [SerializeField] private Toggle          aISoundsToggle;
    [SerializeField] private Toggle          percentageToggle;
    [SerializeField] private GameObject      percentageButton;
    [SerializeField] private GameObject      deleteCacheButton;
    [SerializeField] private Button          downloadAllButton;
    [SerializeField] private Dropdown        voicerBox;

    private SoundManager       soundManager;
    private SettingsManager    settingsManager;
    private LanguageManager languageManager;

    #endregion


    /// <summary>
    /// Static event raised after the subtitle setting changes, so other code can refresh; it is
    /// shared by every panel.
    /// </summary>
    public static UnityAction subtitleSettingChanged;
    private void Start()
    {
        ppButton.SetActive(false);
        // Only Active users see the percentage button.
        if (ApplicationManager.Instance.userType!=CaltarelConstants.UserType.Active)
        {
            percentageButton.SetActive(false);
        }

        languageManager = LanguageManager.Instance;
        soundManager    = SoundManager.Instance;
        settingsManager    = SettingsManager.Instance;
        // When content is included in the build, the download choice and cache deletion do not
        // apply, so those controls are hidden.
        if (languageManager.isDataFoldersIncluded)
        {
            downloadToggleText.SetActive(false);
            downloadToggle.gameObject.SetActive(false);
            downloadToggleByte.gameObject.SetActive(false);
            deleteCacheButton.SetActive(false);
        }
        

        closeButton         .onClick.AddListener(delegate { CloseSettingsPanel(); });
        ppButton.GetComponent<Button>().onClick.AddListener(delegate { PrivacyPolicy(); });
        deleteCacheButton.GetComponent<Button>().onClick.AddListener(delegate { DeleteCache(); });
        signOutButton.GetComponent<Button>().onClick.AddListener(delegate { SignOut(); });
        downloadAllButton   .onClick.AddListener(delegate { DownloadAll(); });

        // If the handlers below are hooked to these controls' change events, setting value or isOn
        // here runs them and writes the same values back.
        musicSlider     .value      = settingsManager.musicVolume;
        speakSlider     .value      = settingsManager.speakVolume;
        buttonSlider     .value      = settingsManager.buttonVolume;
        gameSlider     .value      = settingsManager.gameVolume;
        subTitleToggle  .isOn       = settingsManager.subTitle;
        menuToggle  .isOn       = settingsManager.windowMenu;
        downloadToggle  .isOn       = settingsManager.downloadContent;
        aISoundsToggle  .isOn       = settingsManager.aISounds;
        downloadToggleByte.isOn     = settingsManager.downloadContentByte;
        percentageToggle.isOn       = settingsManager.showPercentage;
        // The content toggle that is off is locked, so the user changes source by turning the
        // active toggle off, which turns the other one on.
        if (downloadToggle.isOn)
        {
            downloadToggleByte.interactable = false;
        }
        if (downloadToggleByte.isOn)
        {
            downloadToggle.interactable = false;
        }
        
        voicerBox.ClearOptions();
        // Voices come from the first language entry matching caltarelLanguage. If there is no
        // match, ToList()[0] throws and the rest of Start is skipped.
        foreach (var v in languageManager.languages.Where(l=>l.language == languageManager.caltarelLanguage).ToList()[0].availableVoices)
        {
            voicerBox.options.Add(new Dropdown.OptionData()
            {
                text = v.voiceName
            });

        }
        // Reads the saved voice index, defaulting to 0; the Dropdown clamps an index that is past
        // the last option.
        voicerBox.value = PlayerPrefs.GetInt(CaltarelConstants.MenuPrefs.VoicerPrefs,0);
        // Options added to the list directly, and an unchanged value, leave the caption as
        // ClearOptions left it, empty, so it is refreshed here.
        voicerBox.RefreshShownValue();
    }
    /// <summary>
    /// Saves the chosen index, whose order matches availableVoices as added in Start.
    /// </summary>
    public void DropdownChanged(Dropdown dropdown)
    {
        settingsManager.SetVoicer(dropdown.value);
    }
    /// <summary>
    /// Each volume handler applies the slider value to playback at once and also stores it in
    /// settings.
    /// </summary>
    public void SetMusicVolume()
    {
        soundManager.   SetMusicVolume(musicSlider.value);
        settingsManager.SetMusicVolume(musicSlider.value);
    }
    public void SetSpeakVolume()
    {
        soundManager.   SetSpeakVolume(speakSlider.value);
        settingsManager.SetSpeakVolume(speakSlider.value);
    }
    public void SetButtonVolume()
    {
        soundManager.   SetButtonVolume(buttonSlider.value);
        settingsManager.SetButtonVolume(buttonSlider.value);
    }
    public void SetGameVolume()
    {
        soundManager.   SetGameVolume(gameSlider.value);
        settingsManager.SetGameVolume(gameSlider.value);
    }

    /// <summary>
    /// The setting is saved before the event fires, so listeners read the new value.
    /// </summary>
    public void SubTitleSelect()
    {
        settingsManager.SubTitleSelect(subTitleToggle.isOn);
        subtitleSettingChanged?.Invoke();
    }
    public void MenuSelect()
    {
        settingsManager.MenuSelect(menuToggle.isOn);
    }
    public void PercentageSelect()
    {
        settingsManager.PercentageSelect(percentageToggle.isOn);
    }
    /// <summary>
    /// Turning downloadToggle on saves downloadContent true and downloadContentByte false, then
    /// unticks and locks the other toggle; turning it off does the reverse. Setting
    /// downloadToggleByte.isOn fires its change event, so ContentSelectByte can run as well and
    /// save the same pair again.
    /// </summary>
    public void ContentSelect()
    {
        settingsManager.ContentSelect(downloadToggle.isOn);
        downloadToggle.interactable = downloadToggle.isOn;
        settingsManager.ContentSelectByte(!downloadToggle.isOn);
        downloadToggleByte.interactable = !downloadToggle.isOn;
        downloadToggleByte.isOn = !downloadToggle.isOn;
    }
    public void ContentSelectByte()
    {
        settingsManager.ContentSelectByte(downloadToggleByte.isOn);
        downloadToggleByte.interactable = downloadToggleByte.isOn;
        settingsManager.ContentSelect(!downloadToggleByte.isOn);
        downloadToggle.interactable = !downloadToggleByte.isOn;
        downloadToggle.isOn = !downloadToggleByte.isOn;
    }
    public void AiSoundSelect()
    {
        settingsManager.AiSoundSelect(aISoundsToggle.isOn);
    }
    private void PrivacyPolicy()
    {
        Application.OpenURL("https://learning-app.example/tr/contract/contract_security");
    }
    private void CloseSettingsPanel()
    {
        settingsManager.HideSettingsPanel();
    }
    private void DeleteCache()
    {
        ApplicationManager.Instance.DeleteCache();
    }
    /// <summary>
    /// Clears every PlayerPrefs key, including the stored device id, licence key and settings, then
    /// quits. Application.Quit is ignored in the editor.
    /// </summary>
    private void SignOut()
    {
        PlayerPrefs.DeleteAll();
        Application.Quit();
    }
    /// <summary>
    /// Closes the panel first, then asks MenuManager to build its virtual menu.
    /// </summary>
    private void DownloadAll()
    {
        CloseSettingsPanel();
        MenuManager.Instance.CreateVirtualMenu();
    }
}
