/*
 * Ayarla hides this GameObject whatever value durum has.
 */
using UnityEngine;
using UnityEngine.UI;

public class SesiPaylas : MonoBehaviour
{
    public void Ayarla ( bool durum)
    {
        gameObject.SetActive(false);
    }
}
