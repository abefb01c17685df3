/*
 * Holds UI references for one question entry and hides its confirmation box and input field on
 * start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HataliSoru : MonoBehaviour
{
    internal int id;


    public Text soruYazi;

    public GameObject onayKutusu, p, m, c;
    public InputField girisKutusu;

    private void Start()
    {
        onayKutusu.SetActive(false);
        girisKutusu.gameObject.SetActive(false);
    }
}
