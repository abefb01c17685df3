/*
 * Holds a word tile's id and label text, and on Start gives the tile a random sprite when any are
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class KellimePrefab : MonoBehaviour
{
    public int id;
    public Sprite[] sprites;
    public Text yazi;

    void Start()
    {
        if (sprites.Length != 0)
        {
            int index = Random.Range(0, sprites.Length);
            GetComponent<Image>().sprite = sprites[index];
        }
    }
}
