/*
 * Cross-fades paired day and night images without end: days start shown and nights hidden, then
 * every five seconds the pairs swap through FadeScript fades.
 */
using System.Collections.Generic;
using UnityEngine;

public class DayAndNight : MonoBehaviour {

    public List<FadeScript> Nights, Days;

    void Start () {

        // Nights is read at the same index, so it needs at least as many entries as Days.
        for (int i = 0; i < Days.Count; i++)
        {
            Days[i].Show();
            Nights[i].Hide();
        }

        StartCoroutine(GeceGunduzDegisimi());
    }
    private System.Collections.IEnumerator GeceGunduzDegisimi()
    {
        yield return new WaitForSeconds(5f);
        for (int i = 0; i < Days.Count; i++)
        {
            StartCoroutine(Nights[i].SlowlyShow());
            StartCoroutine(Days[i].SlowlyHide());
        }

        yield return new WaitForSeconds(5f);
        for (int i = 0; i < Days.Count; i++)
        {
            StartCoroutine(Days[i].SlowlyShow());
            StartCoroutine(Nights[i].SlowlyHide());
        }
        // Each cycle starts a fresh coroutine, which keeps the ten-second loop running.
        StartCoroutine(GeceGunduzDegisimi());
    }

}
