using UnityEngine;

public class ObstacleHandler : MonoBehaviour {
	public string avoidAnimation;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Same scroll rate as ObjectMover, so obstacles stay in step with the scenery and freeze
		// at game over.
		transform.position += Vector3.left*StageHandler.GameSpeed*8*Time.deltaTime;
	}
}
