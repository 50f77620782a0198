/*
 * Destroys objects leaving its trigger, or their parent when one exists.
 */
using UnityEngine;

public class ObstacleRemover : MonoBehaviour {

	void OnTriggerExit(Collider col){
		if(col.transform.parent!=null)
		Destroy(col.transform.parent.gameObject);
		else
			Destroy(col.gameObject);
	}
}
