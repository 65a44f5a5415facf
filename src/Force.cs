/*
 * Every physics step sets the rigidbody's z velocity to -3, leaving x and y unchanged.
 */
using UnityEngine;

public class Force : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		Vector3 rigidvelocity = rigidbody.velocity;
		rigidvelocity.z = -3;
		rigidbody.velocity = rigidvelocity;
	}
}
