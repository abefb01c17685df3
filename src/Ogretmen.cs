/*
 * Holds a teacher's head and arm animators and slides the teacher to a target local position over
 * sure seconds with SmoothStep easing, updating child PageMover panels each frame.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Ogretmen : MonoBehaviour
{
    public GameObject kafa;
    public Animator isaretKol;
    public Animator sagKol;

    public float sure = 0.2f;

    public void HedefeKaydir(Vector3 poz)
    {
        StartCoroutine(YumusakHareket(transform.localPosition, poz, sure));
    }

    IEnumerator YumusakHareket(Vector3 basPoz, Vector3 sonPoz, float sure)
    {
        float t = 0;

        // t can pass 1 on the last frame, but SmoothStep clamps it, so the move ends exactly on
        // the target.
        while (t <= 1f)
        {
            t += Time.deltaTime / sure;
            transform.localPosition = Vector3.Lerp(basPoz, sonPoz, Mathf.SmoothStep(0, 1, t));

            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.GetComponent<PageMover>())
                    transform.GetChild(i).gameObject.GetComponent<PageMover>().GetPanelFirstPosition();
            }

            yield return null;
        }
    }
}
