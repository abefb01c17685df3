/*
 * Holds one draggable answer's id, text and clip. Say passes the clip and saltText to
 * gameManager.Sayy.
 */
using UnityEngine;

public class CevapPrefab : MonoBehaviour
{
    public Game6Manager gameManager;
    public int id;
    public GameObject yazi;
    public string saltText;
    public AudioClip ses;

    public void Say()
    {
        gameManager.Sayy(ses, saltText);
    }

}
