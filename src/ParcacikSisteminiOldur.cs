/*
 * Destroys its GameObject once the attached ParticleSystem has stopped playing, checked every
 * frame, or as soon as no camera renders it.
 */
using UnityEngine;

public class ParcacikSisteminiOldur : MonoBehaviour
{
    ParticleSystem _particalSystem;
    void Start()
    {
        _particalSystem = this.GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_particalSystem.isPlaying)
            return;
        Destroy(this.gameObject);
    }

    void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }
}
