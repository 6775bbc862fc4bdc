/*
 * Spins its object about the local Z axis at speed degrees per second, starting from zero
 * rotation.
 */
using UnityEngine;

public class CircleRefresh : MonoBehaviour {
    public float speed = 200;
    void Start()
    {
        transform.localEulerAngles = Vector3.zero;
    }
	void Update () {
        transform.Rotate(speed* Vector3.forward * Time.deltaTime);
	}
}
