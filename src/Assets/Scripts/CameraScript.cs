/*
 * Keeps the camera at the offset it had from the target when SetupForRagdoll was called; before
 * that call, LateUpdate leaves the camera where it is.
 */
using UnityEngine;
using System.Collections;

public class CameraScript : MonoBehaviour {
	
	Transform target;
	Vector3 offset;
	
	public void SetupForRagdoll(Transform target) {
		this.target = target;
		offset = transform.position - target.position;
	}
	
	void LateUpdate() {
		
		if(target) {
			transform.position = target.position + offset;
		}
	}
}
