/*
 * Holds one answer slot's clip and text and forwards them to Game7Manager.Sayy.
 */
using UnityEngine;

public class Game7SoundData : MonoBehaviour
{
    public Game7Manager game7Manager;
    public string text;
    public AudioClip sound;
    public void Sayy()
    {
        game7Manager.Sayy(sound, text);
    }
}
