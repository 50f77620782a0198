using UnityEngine;

public class ObstacleMover : MonoBehaviour {
	public int speed;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Speed is in units per second along local left.
		transform.Translate(Vector3.left * Time.deltaTime * speed);
	}
}
