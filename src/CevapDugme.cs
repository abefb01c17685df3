/*
 * Holds a per-button flag, false by default, marking a correct answer.
 */
using UnityEngine;

public class CevapDugme : MonoBehaviour
{
    public bool dogrucevap = false;
}
