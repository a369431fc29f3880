using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Same as enemyScript but with its own firing sound and half the shot force.
/// </summary>
public class enemyScript2 : MonoBehaviour
{
	//movement
	public float moveForce = 5f;
    public float boostMultiplier = 2f;
    public GameObject cabin;
	private Rigidbody2D myBody;
	
	//gun
	public GameObject gun;

	//bullet
	public GameObject bullet;
	public Transform BulletStarPos;
	private Vector2 bulletPos;
	public float fireRate = 1f;
	private float nextFire = 0;
	
	//audio
	AudioManager audioManager;

	public Transform PlayerPos;
	private bool isSpawning = true; //flag

	// Start is called before the first frame update
	void Start()
	{
		GameObject audioManagerObj = GameObject.Find("AudioManager");
		audioManager = audioManagerObj.GetComponent<AudioManager>();
		if (audioManager != null) {
			audioManager.PlaySpawningSoundFX();
		}	
	    // Aiming and firing stay blocked until this coroutine clears isSpawning.
	    StartCoroutine(SpawnEnemyDelay(2)); //gives some time to the player after entering the level
		myBody = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate() {	
		//enemy2 gun, bullet
		if(PlayerPos != null && !isSpawning) { 
			var dir = (PlayerPos.position - gun.transform.position).normalized; //position based on player position
			var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			// The 90 degree offset turns the gun's sprite, drawn facing up, toward the player.
			gun.transform.rotation = Quaternion.Euler(0f, 0f, angle -90f);
			if (Time.time > nextFire) {
            	nextFire = Time.time + fireRate;
            	fire();
			}	
		}
	}


	//bullet function
	void fire()
	{
		if (audioManager != null) {
		    audioManager.PlayBulletEnemy2SoundFX();
		}		
		bulletPos=BulletStarPos.position;
		GameObject bulletTemp = Instantiate(bullet, bulletPos, Quaternion.Euler(new Vector3(0, 0, 1)));
		Rigidbody2D bulletRb = bulletTemp.GetComponent<Rigidbody2D>();

		Vector3 direction = (PlayerPos.position - gun.transform.position).normalized; // position based on the player position
		float angle1 = Mathf.Atan2(direction.y, direction.x)*Mathf.Rad2Deg;
		bulletTemp.transform.rotation = Quaternion.Euler(0f, 0f, angle1 -90f); //aim


		// Force 150 with a unit direction makes these shots slower than enemyScript's 300.
		bulletRb.AddForce(direction*150); //shoot forward
		
		// Ignores only the pair of this bullet and its shooter, so other enemies can still be
		// struck.
		Physics2D.IgnoreCollision(bulletTemp.GetComponent<Collider2D>(), GetComponent<Collider2D>());
		//enemy bullet does not hit the enemy it is shot from
	}

	//delay function
	private IEnumerator SpawnEnemyDelay(int afterSeconds) {
		isSpawning=true;
		yield return new WaitForSeconds(afterSeconds);
		isSpawning=false;
	}

}
