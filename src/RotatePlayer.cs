/*
 * Spins the object about its vertical axis at 20 degrees per second of game time.
 */
using UnityEngine;

public class RotatePlayer : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
	}

	void Update ()
    {
        transform.rotation = Quaternion.Euler(new Vector3(0, Time.time * 20, 0));
    }
}
