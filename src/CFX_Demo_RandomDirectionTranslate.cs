/*
 * Picks one direction at start from random angles, scaled by axis and offset by baseDir, then
 * moves along it in local space at speed units per second, adding Physics.gravity per second when
 * gravity is set.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{

  public float speed = 30;
  public Vector3 baseDir = Vector3.zero;
  public Vector3 axis = Vector3.forward;
  public bool gravity = false;

    Vector3 dir;
    void Start() {
        dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)).normalized;
        dir.Scale(axis);
        dir += baseDir;
    }
    void Update() {
        transform.Translate(dir * speed * Time.deltaTime);
        if (gravity) transform.Translate(Physics.gravity * Time.deltaTime);
    }

}
