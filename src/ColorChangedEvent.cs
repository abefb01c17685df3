/*
 * Unity event carrying a Color; serializable so listeners can be set in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class ColorChangedEvent : UnityEvent<Color>
{
}
