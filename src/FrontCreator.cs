/*
 * Every 0.5/GameSpeed seconds, rolls creationChance to spawn a random front prefab near
 * creationLocation and gives its BGmover a random speed between creationSpeed.x and
 * creationSpeed.y.
 */
using UnityEngine;

public class FrontCreator : MonoBehaviour {
	public GameObject[] fronts;
	public float creationTimer=1;
	public float creationChance = 0.5f;
	public Vector2 creationSpeed = new Vector2(20,40);
	public Vector3 creationLocation = new Vector3(15,-2.12f,-2.64f);
	
	// Update is called once per frame
	void Update () {
		creationTimer -= Time.deltaTime;
		if(creationTimer<=0){
		// The inspector value of creationTimer delays only the first roll.
		creationTimer = 0.5f/StageHandler.GameSpeed;
		if(Random.value<creationChance){
			GameObject tempObj = (GameObject) Instantiate(fronts[Random.Range(0,fronts.Length)], creationLocation+new Vector3(0,0,Random.Range(0,-0.2f)), Quaternion.identity);
			tempObj.GetComponent<BGmover>().speed = Random.Range(creationSpeed.x,creationSpeed.y);
		}
		}
	}
}
