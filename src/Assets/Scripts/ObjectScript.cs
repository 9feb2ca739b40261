/*
 * Pushes its object's rigidbody away from a point with force 1000, reaching out to radius 20.
 */
using UnityEngine;
using System.Collections;

public class ObjectScript : MonoBehaviour {
	
	public void AddExplosionForce(Vector3 position) {
		rigidbody.AddExplosionForce(1000, position, 20);
	}
}
