/*
 * Moves a crab that eases from its current position to hedefNokta, then wanders around by random
 * offsets, going out and back, until bitti is set, then eases back to where it started. Basla
 * records the return point each time it runs; Game2Manager calls it on replay and sets bitti at
 * the end of the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Yengec : MonoBehaviour
{
    public GameObject hedefNokta;
    public GameObject foto;
    public GameObject yazi;

    private float sure;

    private Vector3 ilkpoz;
    private Vector3 baslangicpoz;

    float max = 1f, min = -1f;

    [HideInInspector]
    public bool bitti;

    private void Start()
    {
        Basla();
    }

    public void Basla()
    {
        bitti = false;
        ilkpoz = transform.position;

        baslangicpoz = hedefNokta.transform.position;
        // Int overload with an exclusive upper bound, so the entrance always takes 2 seconds.
        StartCoroutine(YumusakHareket(transform.position, hedefNokta.transform.position, Random.Range(2, 3)));
    }

    IEnumerator YumusakHareket(Vector3 basPoz, Vector3 sonPoz, float sure)
    {
        float t = 0;

        while (t <= 1.0f)
        {
            if (bitti)
            {
                break;
            }

            t += Time.deltaTime / sure;
            transform.position = Vector3.Lerp(basPoz, sonPoz, Mathf.SmoothStep(0.0f, 1.0f, t));
            yield return null;
        }

        if (!bitti)
        {
            // Vector3 == is approximate; at home, a new random leg starts, otherwise the crab
            // returns home first.
            if (transform.position == baslangicpoz)
            {
                Rastgele();
            }
            else
            {
                StartCoroutine(YumusakHareket(transform.position, baslangicpoz, sure));
            }
        }
        else
        {
            // With bitti set, the crab heads back to the position recorded by Basla, also over 2
            // seconds.
            StartCoroutine(Git(transform.position, ilkpoz, Random.Range(2,3)));
        }
    }
    IEnumerator Git(Vector3 basPoz, Vector3 sonPoz, float sure)
    {
        float t = 0;

        // Runs to the end regardless of bitti and starts nothing afterwards.
        while (t <= 1.0f)
        {
            t += Time.deltaTime / sure;
            transform.position = Vector3.Lerp(basPoz, sonPoz, Mathf.SmoothStep(0.0f, 1.0f, t));
            yield return null;
        }
    }
    void Rastgele()
    {
        // The float overload gives a leg length between 1 and 2 seconds.
        sure = Random.Range(1, 2f);
        // The current position becomes the home point that the next leg returns to.
        baslangicpoz = transform.position;
        Vector3 sonPoz = new Vector3(Random.Range(min, max), Random.Range(min, max), 0);
        Vector3 hedefPoz = transform.position + sonPoz;

        StartCoroutine(YumusakHareket(transform.position, hedefPoz, sure));
    }
}
