using UnityEngine;
using UnityEngine.UI;

public class BGmover : MonoBehaviour {

    public float speed = 5f;

	// Use this for initialization
	void Start (){
		
	}
	
	// Update is called once per frame
	void Update () {

        // Removes only this component; the background stays where it stopped.
        if (StageHandler.GameSpeed == 0)
            Destroy(this);
        transform.Translate(Vector3.left * Time.deltaTime * speed * StageHandler.GameSpeed);
    }
}
