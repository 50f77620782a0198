/*
 * On Start, spawns one random prefab from the list chosen by objectHeight at its own position,
 * parents it to its own parent, then destroys itself whether or not anything spawned.
 */
using UnityEngine;

public class WallHandler : MonoBehaviour {
	private float creationChance=0.3f;

	public enum ObjectHeight{
		Down,Middle, Up, Wheel
	}
	
	public ObjectHeight objectHeight;
	
	GameObject tar;
	public GameObject[] downObjects;
	public GameObject[] middleObjects;
	public GameObject[] upObjects;
	public GameObject[] wheelObjects;
	
	// Use this for initialization
	void Start () {
		
		// Random.value above 0.3 gives about a 70% chance of spawning; otherwise the spot stays
		// empty.
		if(Random.value>creationChance){
			if(objectHeight == ObjectHeight.Down){
				tar = (GameObject)Instantiate(downObjects[Random.Range(0,downObjects.Length)],transform.position,Quaternion.identity);
			}else if(objectHeight == ObjectHeight.Middle){
				tar = (GameObject)Instantiate(middleObjects[Random.Range(0,middleObjects.Length)],transform.position,Quaternion.identity);
			}else if(objectHeight == ObjectHeight.Up){
				tar = (GameObject)Instantiate(upObjects[Random.Range(0,upObjects.Length)],transform.position,Quaternion.identity);
			}else if(objectHeight == ObjectHeight.Wheel){
				tar = (GameObject)Instantiate(wheelObjects[Random.Range(0,wheelObjects.Length)],transform.position,Quaternion.identity);
			}
			// Reparenting keeps the spawned object under the same parent after this object is
			// destroyed.
			tar.transform.parent = transform.parent;
		}
		Destroy(gameObject);
	}
}
