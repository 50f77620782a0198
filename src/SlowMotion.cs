using UnityEngine;

public class SlowMotion : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetButtonDown("Fire1")){
			if (Time.timeScale == 1){
				// Toggles between 0.7 and 1; any other scale resets to 1.
				Time.timeScale = 0.7f;
			}
			
			else{
				Time.timeScale = 1;
			}
			
			// Keeps physics steps in proportion to time scale, 0.014 s at 0.7.
			Time.fixedDeltaTime = 0.02f * Time.timeScale;
		}
	}
}
