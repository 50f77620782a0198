using UnityEngine;

public class DestroyTrash : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerExit(Collider other) {
		// Destroys only the exiting object, not its parent.
		Destroy(other.gameObject);
	}
}
