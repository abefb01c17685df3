/*
 * Sends a click on its question box to Game5Manager.CheckGameEnd with the box's text and id.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game5Question : MonoBehaviour
{
    public Game5Manager game5Manager;

    public int id;
    public GameObject resim;
    public GameObject yazi;
    public void ButtonClicked()
    {
        game5Manager.CheckGameEnd(yazi.GetComponent<Text>().text, id);
    }
}
