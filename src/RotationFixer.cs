/*
 * Applies setRotation as local rotation once in LateUpdate, then removes itself.
 */
using UnityEngine;

public class RotationFixer : MonoBehaviour {
	public Vector3 setRotation;
	// Use this for initialization
	void Start () {
	
	}
	
	void LateUpdate () {
		transform.localEulerAngles = setRotation;
		Destroy(this);
	}
}
