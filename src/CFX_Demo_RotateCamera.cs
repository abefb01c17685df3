/*
 * Orbits rotationCenter around world up at speed degrees per second; the static rotating flag
 * pauses every instance at once.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour {

	public static bool rotating = true;

	public float speed = 30;
	public Transform rotationCenter;

	private void Update () {
		if (rotating) transform.RotateAround(rotationCenter.position, Vector3.up, speed * Time.deltaTime);
	}
}
