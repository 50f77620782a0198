/*
 * Each Wall-tagged object leaving the trigger spawns a random wall at x 10.2, same y, z jittered.
 */
using UnityEngine;

public class WallCreator : MonoBehaviour {
	public GameObject[] walls;
	
	void OnTriggerExit (Collider col){
		if(col.tag=="Wall"){
			Instantiate(walls[Random.Range(0,walls.Length)],new Vector3(10.2f,col.transform.position.y,col.transform.position.z+Random.Range(-0.1f,0.1f)),Quaternion.identity);
		}
	}
}
