/*
 * A tappable word that eases from its spawn point to a target, then wanders in small random moves
 * out from that point and back. Once marked done, it flies to the opposite spawn point and
 * destroys itself. Taps go to Game2Manager.KelimeTiklandi only while the word is not done, and
 * Ayarla must run before any tap because it finds the manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RastgeleHareket : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Per-axis bounds of each random wander offset, in world units.
    /// </summary>
    float max = 1f, min = -1f;
    public GameObject yazi;
    public int id;

    private float sure;
    private Game2Manager oyunYonetim;

    [HideInInspector]
    public Vector3 baslangicpoz;

    [HideInInspector]
    public float yon;

    [HideInInspector]
    public bool bitti, esasYerineVardi;

    public void Ayarla()
    {
        oyunYonetim = FindObjectOfType<Game2Manager>();

        do
        {
            // Values near zero round to 0 and are drawn again, so yon ends as -1 or 1.
            yon = Mathf.Round(Random.Range(-1f, 1f));
        } while (yon == 0);

        gameObject.transform.localScale = new Vector3(yon * gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
        yazi.transform.localScale = new Vector3(yon * yazi.transform.localScale.x, yazi.transform.localScale.y, yazi.transform.localScale.z);
    }

    IEnumerator YumusakHareket(Vector3 basPoz, Vector3 sonPoz, float sure)
    {
        float t = 0;

        // SmoothStep clamps t, so the last step lands exactly on sonPoz.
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
            // Unity's Vector3 == allows a tiny tolerance; at home, a new offset leg starts,
            // otherwise the word heads back home, so legs alternate out and back.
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
            // A word that came in from the right leaves to the left, and the reverse.
            if (yon == 1)
            {
                HedefeGit(oyunYonetim.leftSpawnPoint.transform.position);
            }
            else
            {
                HedefeGit(oyunYonetim.rightSpawnPoint.transform.position);
            }
        }
    }

    IEnumerator Git(Vector3 basPoz, Vector3 sonPoz, float sure)
    {
        float t = 0;

        // Unlike YumusakHareket, this flight ignores bitti until it ends, then marks arrival and
        // either destroys the word or starts wandering.
        while (t <= 1.0f)
        {
            t += Time.deltaTime / sure;
            transform.position = Vector3.Lerp(basPoz, sonPoz, Mathf.SmoothStep(0.0f, 1.0f, t));
            yield return null;
        }
        esasYerineVardi = true;
        if (bitti)
        {
            Destroy(gameObject);
        }
        else
        {
            Rastgele();
        }
    }

    public void HedefeGit(Vector3 poz)
    {
        // The int overload excludes the upper bound, so the flight takes 2 or 3 seconds.
        StartCoroutine(Git(transform.position, poz, Random.Range(2, 4)));
    }

    void Rastgele()
    {
        sure = Random.Range(1, 3f);
        baslangicpoz = transform.position;
        Vector3 sonPoz = new Vector3(Random.Range(min, max), Random.Range(min, max), 0);
        Vector3 hedefPoz;
        // Words facing 1 subtract the offset, mirroring their drift.
        if (yon == 1)
        {
            hedefPoz = transform.position - sonPoz;
        }
        else
        {
            hedefPoz = transform.position + sonPoz;
        }

        StartCoroutine(YumusakHareket(transform.position, hedefPoz, sure));
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (bitti)
        {
            return;
        }

        oyunYonetim.KelimeTiklandi(gameObject, yazi.GetComponent<Text>().text);
    }
}
