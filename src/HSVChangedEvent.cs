/*
 * Unity event with three float arguments; unlike ColorChangedEvent it is not marked serializable.
 */
using UnityEngine.Events;
using UnityEngine;

public class HSVChangedEvent : UnityEvent<float, float, float>
{
}
