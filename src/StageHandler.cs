/*
 * Runs the level: raises GameSpeed each frame, adds score, and on a timer spawns obstacles at x 11
 * on the current height. Every changeHeightRate ticks it spawns a height-change obstacle and flips
 * obHeight between 0 and 1; after every calmTime changes, the next stretch spawns no regular
 * obstacles until the following change. GameSpeed is static and read by the movers and spawners.
 */
using UnityEngine;
using System.Collections;

public class StageHandler : MonoBehaviour {
	[HideInInspector]
	public float obTimer = 2.5f;
	public float obTimePerSpawn = 2;
	public float obTimeDiminishRate =0.98f;
	public float[] obHeightDetails;
	public int obHeight;
	private int changeHeightCurrent;
	public int changeHeightRate = 10;
	
	public GameObject[] obstaclesLower;
	public GameObject[] obstaclesUpper;
	
	public GameObject obstacleChangeHeightDown;
	public GameObject obstacleChangeHeightUp;
	private static float score;
	public UnityEngine.UI.Text scoreText;
	public Animator scoreDisplay;
	public UnityEngine.UI.Text scoreDisplayText;
	private PlayerHandler player;
	
	private int calmTimeCount;
	private bool calmInAction;
	public int calmTime = 3;
	
	public static float GameSpeed=1;
	// Use this for initialization
	void Awake() {
		
	}
	void Start () {
		player = GameObject.Find("player").GetComponent<PlayerHandler>();
		GameSpeed = 1;
		score = 0;
		obTimer=2.5f+Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameSpeed!=0){
			// Example: at 0.01 per second, GameSpeed goes from 1 to 2 after 100 seconds.
			GameSpeed+=Time.deltaTime*0.01f;
			AddScore(Time.deltaTime*GameSpeed*10,false);
		}
		if(Time.time>obTimer){
			changeHeightCurrent++;
			// With changeHeightRate 10, ticks one to nine spawn regular obstacles and the tenth
			// spawns the height change.
			if(changeHeightCurrent>=changeHeightRate){
				if(obHeight==1){
					Instantiate(obstacleChangeHeightDown,new Vector3(11,obHeightDetails[obHeight],0),Quaternion.identity);
					obHeight = 0;
				}else{
					Instantiate(obstacleChangeHeightUp,new Vector3(11,obHeightDetails[obHeight],0),Quaternion.identity);
					obHeight=1;
				}
				changeHeightCurrent=0;
				if(calmInAction){
					calmInAction=false;
				}
				calmTimeCount++;
				if(calmTimeCount>=calmTime){
					calmTimeCount=0;
					calmInAction=true;
				}
			}else if(!calmInAction){
				if(obHeight==0){
					Instantiate(obstaclesLower[Random.Range(0,obstaclesLower.Length)],new Vector3(11,obHeightDetails[obHeight],0),Quaternion.identity);
				}
				if(obHeight==1){
					Instantiate(obstaclesUpper[Random.Range(0,obstaclesUpper.Length)],new Vector3(11,obHeightDetails[obHeight],0),Quaternion.identity);
				}
			}
			// Advancing from the old obTimer keeps spawns on schedule; each interval shrinks by
			// obTimeDiminishRate but not below 0.5/GameSpeed.
			obTimer+=obTimePerSpawn;
			obTimePerSpawn*=obTimeDiminishRate;
			if(obTimePerSpawn<0.5f/GameSpeed)
				obTimePerSpawn=0.5f/GameSpeed;
			
		}
		
		
	}
	
	public void AddScore (float amount,bool bonus){
		if(bonus){
			// Example: amount 6 at GameSpeed 2 becomes 6+6*2*2 = 30.
			amount+=amount*GameSpeed*GameSpeed;
		}
		score += amount;
		scoreText.text = "Score: "+(int)score;
		if(bonus){
			scoreGO.animation.Play("score");
		}
	}
	
	public GameObject gameoverMessage;
	public AudioSource sound_gameover;
	public GameObject scoreGO;
	
	public IEnumerator gameover(){
		yield return new WaitForSeconds(1.5f);
		Camera.main.GetComponent<BlurEffect>().enabled = true;
		gameoverMessage.SetActive(true);
	}
	public void restartLevel(){
		Application.LoadLevel(Application.loadedLevelName);	}
}
