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
			// Set at each timeout and cleared by the spawn, so one obstacle comes every spawnRate
			// seconds.
			objectSpawned = true;
			nextSpawn = Time.time+spawnRate;
		}
		
		if (objectSpawned == true && Time.time <= nextSpawn) 
		{	
			ObstacleSpawnLower();
			objectSpawned = false;
			
		}
	}
	
	
	
	void ObstacleSpawnLower()
	{
		Instantiate(Obstacle1, spawnLocationLower.transform.position, Quaternion.identity);		
	}
}
