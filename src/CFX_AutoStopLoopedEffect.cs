/*
 * Counts down effectDuration seconds from each enable, then stops the particle system and its
 * children emitting and disables any CFX_Demo_Translate on the object; re-enabling restarts the
 * countdown.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f;

    float t;

    void OnEnable() { t = effectDuration; }
    void Update() {
        if (t > 0) {
            t -= Time.deltaTime;
            if (t <= 0) {	// Call stop on particle system
                GetComponent<ParticleSystem>().Stop(true);
                CFX_Demo_Translate c = gameObject.GetComponent<CFX_Demo_Translate>();
                if (c != null) c.enabled = false;
            }
        }
    }

}
