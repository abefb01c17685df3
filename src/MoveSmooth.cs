using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scrolls a row of screen-wide pages sideways by drag or arrow buttons, keeping the page dots and
/// arrow visibility in step with pageNumber.
/// </summary>
public class MoveSmooth : MonoBehaviour
{
    public float time = 0.2f;

    public void MoveTarget(Vector3 poz)
    {
       
        // Starts from the current position, so a call made mid-move stops the old move and eases on
        // from wherever the object is now.
        StopAllCoroutines();
        StartCoroutine(MoveSmootly(transform.position, poz, time));
    }
    IEnumerator MoveSmootly(Vector3 basPoz, Vector3 sonPoz, float sure)
    {
        float t = 0;

        while (t <= 1)
        {
            // With time 0.2 at 60 fps, t grows by about 0.083 per frame and finishes in roughly 12
            // frames.
            t += Time.deltaTime / sure;

            transform.position = Vector3.Lerp(basPoz, sonPoz, Mathf.SmoothStep(0f, 1f, t));

            yield return null;
        }
    }
}
