/*
 * Fades the Image on the same GameObject between fully transparent and fully opaque, either at
 * once with Show and Hide or over time with SlowlyShow and SlowlyHide. The two slow fades are
 * coroutines the caller must start with StartCoroutine. Only the alpha changes, and the colour
 * channels keep their current values.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeScript : MonoBehaviour
{
    private float       minAlpha = 0.0f;
    private float       maxAlpha = 1f;
    private float       speed    = 1f;
    private Image       image;

    /// <summary>
    /// Starts transparent, so the image stays hidden until shown; the object needs an Image
    /// component, or the color reads fail.
    /// </summary>
    private void Awake()
    {
        image                                               = GetComponent<Image>();
        Color color                                    = image.color;
        color.a                                        = minAlpha;
        image.color                                    = color;
    }

    public void Show()
    {
        Color color = image.color;
        color.a     = maxAlpha;
        image.color = color;
    }

    public void Hide()
    {
        Color color = image.color;
        color.a     = minAlpha;
        image.color = color;
    }

    public IEnumerator SlowlyShow()
    {
        var color = image.color;
        // Alpha rises by speed per second, so a fade from 0 takes about one second. The loop stops
        // once alpha goes past 1, and the lines below set it back to exactly 1.
        while (color.a <= maxAlpha)
        {
            yield return null;
            color.a     += speed * Time.deltaTime;
            image.color =  color;
        }

        color.a     = maxAlpha;
        image.color = color;
    }

    public IEnumerator SlowlyHide()
    {
        var color = image.color;
        // Each step waits one frame first, and any undershoot below 0 is clamped back to 0 after
        // the loop.
        while (color.a > minAlpha)
        {
            yield return null;
            color.a     -= speed * Time.deltaTime;
            image.color =  color;
        }

        color.a     = minAlpha;
        image.color = color;
    }
}
