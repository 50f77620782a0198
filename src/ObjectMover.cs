using UnityEngine;

public class ObjectMover : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves left at 8 units per second times GameSpeed, so it stops when GameSpeed is 0.
		transform.position += Vector3.left*StageHandler.GameSpeed*8*Time.deltaTime;
	}
}
