/*
 * Toggles microphone recording on each pointer press. The first press starts a looping 999-second
 * recording from the default device at 44100 Hz, swaps the normal visual for the active one, stops
 * speech and playback, and shows a recording panel. The next press ends the recording, copies only
 * the elapsed part into a new clip, plays it through audioSource, removes the panel and shows the
 * replay button. If Microphone.Start returns null, a microphone permission panel is shown instead
 * and no state changes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class SesKaydediciDugme : MonoBehaviour, IPointerDownHandler
{
    public GameObject normal, calisan;
    public AudioSource audioSource;

    public GameObject kayitPaneli;
    private GameObject kp;
    [SerializeField] private Transform spawnHolder;
    [SerializeField] private Transform permissionSpawnHolder;

    public GameObject mikrofonIzinPaneli;

    public GameObject tekrarDinleDugmesi;
    [HideInInspector]  public AudioClip recording;
    private float startRecordingTime ;
    private AudioClip recordingNew;
    [HideInInspector] public bool aktif;

    private SoundManager sesYonetimi;

    void Awake()
    {
        normal.SetActive(true);
        calisan.SetActive(false);


        sesYonetimi = Singleton<SoundManager>.Instance;

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Calis();
    }

    IEnumerator IOSIzinIste()
    {
        if (Application.HasUserAuthorization(UserAuthorization.Microphone)){
            Calis();
        }
        else {

            yield return Application.RequestUserAuthorization(UserAuthorization.Microphone);
        }
    }

    void Calis() {
        
        if (aktif)
        {
            normal.SetActive(true);
            calisan.SetActive(false);
            aktif = false;
            // Ending the default device stops capture; the samples already in recording remain
            // readable.
            Microphone.End(null);
            // The sample count is elapsed seconds times frequency, so 3.5 s at 44100 Hz gives
            // 154350.
            recordingNew = AudioClip.Create(recording.name, (int)((Time.time - startRecordingTime) * recording.frequency), recording.channels, recording.frequency, false);
            float[] data = new float[(int)((Time.time - startRecordingTime) * recording.frequency)];
            recording.GetData(data, 0);
            recordingNew.SetData(data, 0);
            recording = recordingNew;

            audioSource.clip = recording;
            audioSource.Play();
            Destroy(kp);
            tekrarDinleDugmesi.SetActive(true);
        }
        else
        {
            int minFreq;
            int maxFreq;

            int hz = 44100;
            Microphone.GetDeviceCaps(null, out minFreq, out maxFreq);
            recording = Microphone.Start(null, true, 999, hz);
            if (recording == null)
            {
                Instantiate(mikrofonIzinPaneli, permissionSpawnHolder);
                return;
            }
            else
            {
                sesYonetimi.speakSoundSource.Stop();
                normal.SetActive(false);
                calisan.SetActive(true);
                aktif = true;
                audioSource.Stop();
                // The stop branch measures elapsed time against this, so it is set only once
                // recording has really started.
                startRecordingTime = Time.time;
                tekrarDinleDugmesi.SetActive(false);
                kp = Instantiate(kayitPaneli, spawnHolder);
            }
            
        }
    }
}
