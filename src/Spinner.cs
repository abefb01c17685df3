/*
 * Turns Progress around its z axis by RotationSpeed degrees per second each frame.
 */
using UnityEngine;

public class Spinner : MonoBehaviour
{
    public float RotationSpeed = 100.0f;

    public RectTransform Progress;

    private void Update()
    {
        Progress.Rotate(0.0f, 0.0f, RotationSpeed * Time.deltaTime);
    }
}
