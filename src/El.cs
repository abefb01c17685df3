using UnityEngine;
using System.Collections;

/// <summary>
/// Hint hand that slides repeatedly from baslangicpoz to a target until hidden.
/// </summary>
public class El : MonoBehaviour
{

    public float sure = 0.2f;
    public Vector3 baslangicpoz;

    void Start()
    {
    }

    public void HedefeKaydir(Vector3 poz)
    {

        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(YumusakHareket(gameObject.transform.position, poz, sure));

    }

    /// <summary>
    /// Each pass starts a new coroutine from baslangicpoz, so the hint loops while the object stays
    /// active; SetActive(false) or a new target stops it.
    /// </summary>
    IEnumerator YumusakHareket(Vector3 basPoz, Vector3 sonPoz, float sure)
    {
        float t = 0;
        while (t <= 1)
        {
            // t goes from 0 to 1 in sure seconds; SmoothStep eases both ends.
            t += Time.deltaTime / sure;
            transform.position = Vector3.Lerp(basPoz, sonPoz, Mathf.SmoothStep(0.0f, 1f, t));
            yield return null;
        }
        transform.position = baslangicpoz;
        StartCoroutine(YumusakHareket(transform.position, sonPoz, sure));
    }

    public void Kaybol()
    {
        gameObject.SetActive(false);
    }
    public void Gorun()
    {
        gameObject.SetActive(true);
    }
}
