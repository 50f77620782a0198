using UnityEngine;

public class ObstacleScript : MonoBehaviour {
	public float spawnRate = 5.5f;
	private float nextSpawn = 1.0f;
	public GameObject spawnLocationLower;
	public GameObject Obstacle1;
	private bool objectSpawned = false;
	// Use this for initialization
	void Start () {
		objectSpawned = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time > nextSpawn)
		{
			// Once set the flag never clears, so after the first timeout an obstacle spawns every
			// frame.
			objectSpawned = true;
			nextSpawn = Time.time+spawnRate;
		}
		
		if (objectSpawned == true && Time.time <= nextSpawn) 
		{	
			ObstacleSpawnLower();
			
		}
	}
	
	
	
	void ObstacleSpawnLower()
	{
		Instantiate(Obstacle1, spawnLocationLower.transform.position, Quaternion.identity);		
	}
}
