/*
 * Decides whether the player survives each obstacle. Entering an obstacle trigger arms a jump; a
 * tap while armed records its time, and a tap while unarmed ends the game. On leaving the
 * obstacle, a tap within jumpQueueTime, or remaining immunity, plays the obstacle's avoid
 * animation or a platform change and adds a bonus through StageHandler; otherwise GAMEOVER runs.
 */
using UnityEngine;
using System.Collections;

public class PlayerHandler : MonoBehaviour {
	
	[HideInInspector]
	public float tapped;
	private StageHandler sHand;
	private Animator anim;
	private Animator bikorektAnim;
	private float immunity;
	public float jumpQueueTime = 1;
	private bool enableJump;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		sHand = GameObject.Find("stageHandler").GetComponent<StageHandler>();
		bikorektAnim = GameObject.Find("BIKOREKT").GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		if(immunity>0)
			immunity -= Time.deltaTime;
		if(StageHandler.GameSpeed!=0){
			// Animations follow GameSpeed, skipped at zero so the death animation set in GAMEOVER
			// keeps speed 1.
			anim.speed = StageHandler.GameSpeed;
			bikorektAnim.speed = StageHandler.GameSpeed;
		}
		if(Input.GetKeyDown("w")){
			tap();
		}
	}
	
	public void tap(){
		// Taps are ignored once the game is over (GameSpeed 0), so game over runs only once.
		if(gameObject.activeSelf && StageHandler.GameSpeed!=0)
		if(enableJump){
			tapped = Time.time;
		}
		else{
			StartCoroutine("GAMEOVER");
		}
	}
	
	void OnTriggerEnter(Collider col){
		if(col.tag == "Obstacle"){
			enableJump=true;
		}
	}
	
	void OnTriggerExit(Collider col){
		if(col.tag == "Obstacle"){
			if(col.name=="obstacleChangePlatformDown(Clone)")
				col.transform.Find("rakevel").animation.Play("rakevelFall");
			// Example: with jumpQueueTime 1, a tap at 10.4 s clears an obstacle exited before 11.4
			// s.
			if(Time.time<tapped+jumpQueueTime||immunity>0){
				ObstacleHandler oh = col.GetComponent<ObstacleHandler>();
				if(oh.avoidAnimation=="change"){
					
					string changeAnimation="";
					// StageHandler flips obHeight when it spawns the change obstacle, so 1 here
					// means the platform goes up.
					if(sHand.obHeight==1){
						changeAnimation="changePlatform_goUp";
					}
					else{
						changeAnimation="changePlatform_goDown";
					}
					transform.parent.animation.Play(changeAnimation);
				}
				else{
					
					anim.SetTrigger(oh.avoidAnimation);
					StartCoroutine("bikorektPlayAnimation",oh.avoidAnimation);
					sHand.AddScore(3*StageHandler.GameSpeed,true);
				}
				// Clearing tapped makes each tap count for one obstacle only.
				tapped =  0;
				
			}
			else{
				StartCoroutine("GAMEOVER");
			}
			enableJump=false;
		}
	}
	
	
	IEnumerator bikorektPlayAnimation(string ani){
		yield return new WaitForSeconds(0.2f/StageHandler.GameSpeed);
		bikorektAnim.SetTrigger(ani);
	}
	
	IEnumerator GAMEOVER(){
		Camera cam = Camera.main;
		cam.transform.Find("gameover").audio.Play();
		cam.transform.Find("scream").audio.Play();
		cam.audio.Stop();
		// Zeroing GameSpeed stops StageHandler adding score and makes later taps do nothing.
		StageHandler.GameSpeed = 0;
		anim.speed=1;
		anim.Play("death");
		GameObject.Find("Directional light").animation.Stop();
		Camera.main.animation.Stop();
		GameObject.Find("platform_lights").GetComponent<Animator>().speed=0;
		yield return new WaitForSeconds(0.3f);
		sHand.StartCoroutine("gameover");
		GameObject.Find("particle_fight").transform.position = transform.position;
		bikorektAnim.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}
}
