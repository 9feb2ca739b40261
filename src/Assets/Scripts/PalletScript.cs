/*
 * Raises the pallet by 0.1 in each Update between an Elevate call and a StopElevate call; x and z
 * stay unchanged.
 */
using UnityEngine;
using System.Collections;

public class PalletScript : MonoBehaviour {
	
	bool isElevating = false;
	
	public void Elevate() {
		isElevating = true;
	}
	
	public void StopElevate() {
		isElevating = false;
	}
	
	void Update() {
		
		// Rises as the goat on it does
		if(isElevating) {
			transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
		}
	}
}
