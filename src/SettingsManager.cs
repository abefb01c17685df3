/*
 * Holds the user's audio volumes and menu toggles, loading each from PlayerPrefs in Awake and
 * writing each back as soon as its setter is called. The serialized field values act as defaults
 * for keys not yet stored. It also opens the settings panel from settingsButton and sets the
 * lesson voice name from LanguageManager's entry for the current language. LessonManager and
 * LanguageManager are fetched in Awake, so SetVoicer works only after that.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class SettingsManager : Singleton<SettingsManager>
{
    [SerializeField] private Transform spawnHolder;
    [SerializeField] private GameObject settingsPanelPrefab;
    [SerializeField] private Button settingsButton;


    public float musicVolume;
    public float speakVolume;
    public float buttonVolume;
    public float gameVolume;

    public bool subTitle;
    public bool aISounds;
    public bool windowMenu;
    public bool downloadContent;
    public bool downloadContentByte;
    public bool showPercentage;

    private GameObject settingsPanel;

    private LessonManager lessonManager;
    private LanguageManager languageManager;

    protected override void Awake()
    {
        base.Awake();

        lessonManager = Singleton<LessonManager>.Instance;
        languageManager = Singleton<LanguageManager>.Instance;

        settingsButton.onClick.AddListener(() => ShowSettingsPanel());

        // Passing the current field as the default means a key that was never saved keeps the
        // Inspector value: a musicVolume of 0.8 with no saved key stays 0.8.
        musicVolume = PlayerPrefs.GetFloat(CaltarelConstants.SoundsPrefs.MusicSoundPrefs, musicVolume);
        speakVolume = PlayerPrefs.GetFloat(CaltarelConstants.SoundsPrefs.SpeakSoundPrefs, speakVolume);
        buttonVolume = PlayerPrefs.GetFloat(CaltarelConstants.SoundsPrefs.ButtonSoundPrefs, buttonVolume);
        gameVolume = PlayerPrefs.GetFloat(CaltarelConstants.SoundsPrefs.GameSoundsPrefs, gameVolume);

        // Bools are stored as ints; a stored 1 reads as true and any other stored value as false.
        subTitle = PlayerPrefs.GetInt(CaltarelConstants.MenuPrefs.SubTitleTogglePrefs, subTitle ? 1 : 0) == 1 ? true : false;
        windowMenu = PlayerPrefs.GetInt(CaltarelConstants.MenuPrefs.MenuTogglePrefs, windowMenu ? 1 : 0) == 1 ? true : false;
        downloadContent = PlayerPrefs.GetInt(CaltarelConstants.MenuPrefs.ContentTogglePrefs, downloadContent ? 1 : 0) == 1 ? true : false;
        downloadContentByte = PlayerPrefs.GetInt(CaltarelConstants.MenuPrefs.ContentByteTogglePrefs, downloadContentByte ? 1 : 0) == 1 ? true : false;
        aISounds = PlayerPrefs.GetInt(CaltarelConstants.MenuPrefs.AiSoundTogglePrefs, aISounds ? 1 : 0) == 1 ? true : false;

        showPercentage = PlayerPrefs.GetInt(CaltarelConstants.MenuPrefs.PercentagePrefs, showPercentage ? 1 : 0) == 1 ? true : false;
    }

    /// <summary>
    /// Each click instantiates a new panel and replaces the reference, so HideSettingsPanel
    /// destroys only the latest one.
    /// </summary>
    private void ShowSettingsPanel()
    {
        settingsPanel = Instantiate(settingsPanelPrefab, spawnHolder);
    }

    public void HideSettingsPanel()
    {
        Destroy(settingsPanel);
    }


    /// <summary>
    /// A negative v selects the language's menuVoicer without saving anything. A v of zero or more
    /// is saved under VoicerPrefs and then used to index availableVoices, so it must be below that
    /// list's length.
    /// </summary>
    public void SetVoicer(int v = -1)
    {
        if (v < 0) // Initial state
        {
            // Takes the first language entry matching caltarelLanguage. ToList()[0] throws when no
            // entry matches.
            lessonManager.Voice.voiceName = languageManager.languages.Where(l => l.language == languageManager.caltarelLanguage).ToList()[0].menuVoicer.voiceAsset.name;
        }
        else
        {
            // The index is saved before the lookup, so an out-of-range v stays stored even though
            // the lookup then throws.
            PlayerPrefs.SetInt(CaltarelConstants.MenuPrefs.VoicerPrefs, v);
            lessonManager.Voice.voiceName = languageManager.languages.Where(l => l.language == languageManager.caltarelLanguage).ToList()[0].availableVoices[v].voiceAsset.name;
        }
    }

    public void SetMusicVolume(float value)
    {
        musicVolume = value;
        // PlayerPrefs holds the value in memory and writes it to disk on quit or on an explicit
        // PlayerPrefs.Save.
        PlayerPrefs.SetFloat(CaltarelConstants.SoundsPrefs.MusicSoundPrefs, musicVolume);
    }

    /// <summary>
    /// The volume setters store the raw value with no range check, and Awake reads it back
    /// unchanged.
    /// </summary>
    public void SetSpeakVolume(float value)
    {
        speakVolume = value;
        PlayerPrefs.SetFloat(CaltarelConstants.SoundsPrefs.SpeakSoundPrefs, speakVolume);
    }

    public void SetButtonVolume(float value)
    {
        buttonVolume = value;
        PlayerPrefs.SetFloat(CaltarelConstants.SoundsPrefs.ButtonSoundPrefs, buttonVolume);
    }

    public void SetGameVolume(float value)
    {
        gameVolume = value;
        PlayerPrefs.SetFloat(CaltarelConstants.SoundsPrefs.GameSoundsPrefs, gameVolume);
    }
    
    /// <summary>
    /// The toggle setters store only 1 or 0, which Awake reads back as true or false.
    /// </summary>
    public void SubTitleSelect(bool value)
    {
        subTitle = value;

        if (value)
        {
            PlayerPrefs.SetInt(CaltarelConstants.MenuPrefs.SubTitleTogglePrefs, 1);
        }
        else
        {
            PlayerPrefs.SetInt(CaltarelConstants.MenuPrefs.SubTitleTogglePrefs, 0);
        }
    }

    public void MenuSelect(bool value)
    {
        windowMenu = value;

        if (value)
        {
            PlayerPrefs.SetInt(CaltarelConstants.MenuPrefs.MenuTogglePrefs, 1);
        }
        else
        {
            PlayerPrefs.SetInt(CaltarelConstants.MenuPrefs.MenuTogglePrefs, 0);
        }
    }

    public void PercentageSelect(bool value)
    {
        showPercentage = value;

        if (value)
        {
            PlayerPrefs.SetInt(CaltarelConstants.MenuPrefs.PercentagePrefs, 1);
        }
        else
        {
            PlayerPrefs.SetInt(CaltarelConstants.MenuPrefs.PercentagePrefs, 0);

        }
    }

    public void ContentSelect(bool value)
    {
        downloadContent = value;

        if (value)
        {
            PlayerPrefs.SetInt(CaltarelConstants.MenuPrefs.ContentTogglePrefs, 1);
        }
        else
        {
            PlayerPrefs.SetInt(CaltarelConstants.MenuPrefs.ContentTogglePrefs, 0);
        }
    }

    public void ContentSelectByte(bool value)
    {
        downloadContentByte = value;

        if (value)
        {
            PlayerPrefs.SetInt(CaltarelConstants.MenuPrefs.ContentByteTogglePrefs, 1);
        }
        else
        {
            PlayerPrefs.SetInt(CaltarelConstants.MenuPrefs.ContentByteTogglePrefs, 0);

        }
    }

    public void AiSoundSelect(bool value)
    {
        aISounds = value;

        if (value)
        {
            PlayerPrefs.SetInt(CaltarelConstants.MenuPrefs.AiSoundTogglePrefs, 1);
        }
        else
        {
            PlayerPrefs.SetInt(CaltarelConstants.MenuPrefs.AiSoundTogglePrefs, 0);

        }
    }
}
