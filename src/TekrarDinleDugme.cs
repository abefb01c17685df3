/*
 * Replays audioSource's clip from the start after silencing the SoundManager speech source;
 * calling Stop before Play restarts a clip that is already playing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TekrarDinleDugme : MonoBehaviour {
    
    public AudioSource audioSource;

    public void TekrarDinle() {

        Singleton<SoundManager>.Instance.speakSoundSource.Stop();
        audioSource.Stop();
        audioSource.Play();
    }
}
