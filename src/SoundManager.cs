/*
 * Plays interface sounds and background music through four audio sources whose starting volumes
 * come from SettingsManager. Start makes every source non-spatial and sets only the music source
 * to loop. The Set volume methods change a source directly, and PlayMusic and StopMusic fade the
 * music over one second in coroutines.
 */
using System.Collections;

using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    public GameObject effect1;
    public GameObject effect2;
    [Header("Sounds")]
    public AudioClip buttonOver;
    public AudioClip buttonClick;
    [Header("Sources")]
    public AudioSource speakSoundSource;
    public AudioSource buttonSoundSource;
    public AudioSource musicSoundSource;
    public AudioSource gameSoundSource;

    SettingsManager settingsManager;


    /// <summary>
    /// All four sources must be assigned in the inspector. A spatialBlend of 0 makes each play as
    /// 2D sound, unaffected by the listener's position.
    /// </summary>
    void Start()
    {
        settingsManager = Singleton<SettingsManager>.Instance;
        //Music
        musicSoundSource.loop = true;
        musicSoundSource.volume = settingsManager.musicVolume;
        musicSoundSource.spatialBlend = 0;
        //Speak
        speakSoundSource.loop = false;
        speakSoundSource.volume = settingsManager.speakVolume;
        speakSoundSource.spatialBlend = 0;
        //Button
        buttonSoundSource.loop = false;
        buttonSoundSource.volume = settingsManager.buttonVolume;
        buttonSoundSource.spatialBlend = 0;
        //Game
        gameSoundSource.loop = false;
        gameSoundSource.volume = settingsManager.gameVolume;
        gameSoundSource.spatialBlend = 0;
    }

    /// <summary>
    /// Changes only the live source. PlayMusic still fades toward settingsManager.musicVolume as
    /// read when it starts.
    /// </summary>
    public void SetMusicVolume(float value)
    {
        musicSoundSource.volume = value;
    }

    public void SetSpeakVolume(float value)
    {
        speakSoundSource.volume = value;
    }

    public void SetButtonVolume(float value)
    {
        buttonSoundSource.volume = value;
    }

    public void SetGameVolume(float value)
    {
        gameSoundSource.volume = value;
    }

    public void PlayButtonClickSound()
    {
        buttonSoundSource.PlayOneShot(buttonClick);
    }
    public void PlayButtonOverSound()
    {
        buttonSoundSource.PlayOneShot(buttonOver);
    }
    public void PlayMusic()
    {
        StartCoroutine(IPlayMusic());
    }

    /// <summary>
    /// Starts playback, then from the first frame ramps the volume linearly from 0 to the target.
    /// With a steady 0.25 s per frame the volume reaches 25%, 50%, 75% and 100% of the target; Lerp
    /// clamps its t, so a last step past 1 still lands on the target.
    /// </summary>
    IEnumerator IPlayMusic()
    {
        float sure = 1;
        float zaman = 0;

        float simdikiseviye = 0;
        float hedefseviye = settingsManager.musicVolume;

        musicSoundSource.Play();

        while (zaman < sure)
        {
            zaman += Time.deltaTime;

            musicSoundSource.volume = Mathf.Lerp(simdikiseviye, hedefseviye, zaman / sure);

            yield return null;
        }

    }

    public void StopMusic()
    {
        StartCoroutine(IStopMusic());
    }

    /// <summary>
    /// Fades from the current volume to 0 over one second and then stops playback, leaving the
    /// volume at 0.
    /// </summary>
    IEnumerator IStopMusic()
    {
        float sure = 1;
        float zaman = 0;

        float simdikiseviye = musicSoundSource.volume;

        while (zaman < sure)
        {
            zaman += Time.deltaTime;

            musicSoundSource.volume = Mathf.Lerp(simdikiseviye, 0, zaman / sure);

            yield return null;
        }
        musicSoundSource.Stop();
    }

}
