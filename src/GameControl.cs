/*
 * Runs one round of the game. Awake makes the first instance the shared singleton and starts the
 * clock. Each frame before game over, it spawns enemies on timers and switches the night overlay.
 * TankDied ends the round, and after that a mouse click reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameControl : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake; any later copy destroys its own object. Bullet scripts reach
	/// TankDied through this field.
	/// </summary>
	public static GameControl instance;
	public GameObject gameOverText;
	public GameObject gameSticks;
	public GameObject enemyPrefab;
	public GameObject enemyPrefab2;
	private GameObject enemyPrefabClone;
	private GameObject enemyPrefabClone2;
	public GameObject nightLayer;
    public bool gameOver = false;
	public Clock clock;
	public Transform playerTransform;
	public Transform[] spawnPosArray;
	public Transform[] spawnPosArray2;
	private float randX;
	private float randY;
	private float spawnRate=5;
	private float spawnRate2=27;
	private float nightRate=40;
	private float nightLasting=10;
	private int numberToSpawn;
	private Transform whereToSpawn;
	private float nextSpawn=0;
	private float newGameTime;
	private int numberToSpawn2;
	private Transform whereToSpawn2;
	private float nextSpawn2=0;
	private float enemy2RandomTime;

	private bool night=false;
	private float nextNight=0;
	private float nightRandomTime;

	AudioManager audioManager;

    void Awake() {
		if (instance == null){
			instance = this;
			gameSticks.SetActive(true);
			clock.Running=true;
			clock.Reset();
			newGameTime=Time.time;
			nightRandomTime=Random.Range(30f,45f);
			enemy2RandomTime=Random.Range(17f,25f);
		} else if (instance != this){
			Destroy(gameObject);
		}
	}

	void Start(){
		GameObject audioManagerObj = GameObject.Find("AudioManager");
		audioManager = audioManagerObj.GetComponent<AudioManager>();
		// These values redraw the ones set in Awake, so the Start values are the ones the timers
		// use.
		nightRandomTime=Random.Range(30f,45f);
	    enemy2RandomTime=Random.Range(17f,25f);
	}

    // Update is called once per frame
    void Update() {
		if (gameOver==false){
			SpawnEnemy();
			SpawnEnemy2();
			CheckNight();
		}
		// Reloading the active scene by build index brings back every object with its initial
		// field values.
		if (gameOver ==true && Input.GetMouseButtonDown(0)){
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		}
		
    }

	public void SpawnEnemy() {
		if (Time.time > nextSpawn) {
            // The next spawn time is advanced before the empty-array check, so an empty array is
            // only checked again every spawnRate seconds.
            nextSpawn = Time.time + spawnRate;

			if (spawnPosArray == null || spawnPosArray.Length == 0){
				return;
			}

			// The integer Random.Range excludes its maximum, so the index runs from 0 to Length-1.
			numberToSpawn=Random.Range(0,spawnPosArray.Length);
			whereToSpawn=spawnPosArray[numberToSpawn];

			enemyPrefabClone = Instantiate(enemyPrefab, whereToSpawn.position, Quaternion.identity);

			enemyScript enemyObj = enemyPrefabClone.GetComponent<enemyScript>();
			if (enemyObj != null){
				enemyObj.PlayerPos=playerTransform;
			}		
		}
	}

	public void SpawnEnemy2() {
		// Example: with newGameTime 0 and enemy2RandomTime 20, the first type-2 enemy appears
		// after 20 s, and then one every 27 s.
		if (Time.time > newGameTime+enemy2RandomTime && Time.time > nextSpawn2 ) {
            nextSpawn2 = Time.time + spawnRate2;

			if (spawnPosArray2 == null || spawnPosArray2.Length == 0){
				return;
			}

			numberToSpawn2=Random.Range(0,spawnPosArray2.Length);
			whereToSpawn2=spawnPosArray2[numberToSpawn2];

			enemyPrefabClone2 = Instantiate(enemyPrefab2, whereToSpawn2.position, Quaternion.identity);

			enemyScript2 enemyObj2 = enemyPrefabClone2.GetComponent<enemyScript2>();
			if (enemyObj2 != null){
				enemyObj2.PlayerPos=playerTransform;
			}
		}
	}

	public void CheckNight(){
		// Trace with nightRandomTime 35: at t=35.02 night turns on and nextNight becomes 75.02. At
		// t=45.02 (75.02-40+10) night turns off, and at t=75.02 it starts again. The result is 10
		// s of night in every 40 s.
		if (Time.time > newGameTime+nightRandomTime){
			if (Time.time>nextNight){
				nightLayer.SetActive(true);
			   nextNight=Time.time+nightRate;	
			}
			if (Time.time > nextNight-nightRate+nightLasting ) {
			   nightLayer.SetActive(false);
			}		
		}
	}

	public void TankDied(){
		if (clock !=null){
			clock.Running=false;} //stops clock on player death
		gameOverText.SetActive(true);
		gameSticks.SetActive(false);
		gameOver=true;
		if (audioManager !=null){
				audioManager.PlayGameOverSoundFX();
		}
	}
	//delay function
	private IEnumerator SpawnEnemyDelay(int afterSeconds) {
		yield return new WaitForSeconds(afterSeconds);
	}

}
