/*
 * Spawns a random building prefab at a fixed point, with a small random z offset; the next spawn
 * comes creationTime plus up to creationTime/GameSpeed seconds later, so gaps shrink as GameSpeed
 * rises.
 */
using UnityEngine;

public class BackgroundScript : MonoBehaviour {
	public GameObject[] building=new GameObject[10];	
	private Vector3 spawnLocation = new Vector3(27,0,10);
	public float creationTime = 3;
	private float createTime;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time>createTime+creationTime){
			createTime = Time.time+Random.Range(0,creationTime/StageHandler.GameSpeed);
			GameObject tempObj=(GameObject)Instantiate(building[Random.Range(0,building.Length)],spawnLocation, Quaternion.identity);
			tempObj.transform.position+=new Vector3(0,0,Random.Range(0,0.2f));
		}
	}
}
