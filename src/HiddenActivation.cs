/*
 * Opens the activation panel when a press is held for more than three seconds. ButtonPress stamps
 * the time, PressEnd cancels, and Update checks the hold every frame.
 */
using UnityEngine;

public class HiddenActivation : MonoBehaviour
{

    private float t = 0;
    private bool ispressing = false;

    public void ButtonPress()
    {
        ispressing = true;
        t = Time.time;
    }

    public void PressEnd()
    {
        ispressing = false;
        t = 0;
    }

    private void Update()
    {
        if (!ispressing)
            return;
        if (Time.time - t > 3.0f)
        {
            // Clearing the state makes one long press open the panel only once.
            ispressing = false;
            t = 0;

            Singleton<ApplicationManager>.Instance.ShowActivationPanel(true);
        }
    }

}
