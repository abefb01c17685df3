/*
 * Question-side data: an id compared with answer ids, and the image and text objects that
 * Game1Manager fills.
 */
using UnityEngine;

public class SoruPrefab : MonoBehaviour
{
    public int id;
    public GameObject resim, yazi;
}
