using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stationary enemy that turns its gun to the player and fires once per fireRate seconds after a
/// two-second grace period.
/// </summary>
public class enemyScript : MonoBehaviour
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
	    // isSpawning starts true, so the enemy cannot aim or fire during these two seconds.
	    StartCoroutine(SpawnEnemyDelay(2)); //gives some time to the player after entering the level
		myBody = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate() {
		//enemy gun
		if(PlayerPos != null && !isSpawning) { 
			var dir = (PlayerPos.position - gun.transform.position).normalized; // position based on the player position
			var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			// Subtracting 90 degrees aligns a sprite drawn pointing up with an angle measured from
			// the x axis.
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
		    audioManager.PlayBulletEnemySoundFX();
		}
		bulletPos=BulletStarPos.position;
		GameObject bulletTemp = Instantiate(bullet, bulletPos, Quaternion.Euler(new Vector3(0, 0, 1)));
		Rigidbody2D bulletRb = bulletTemp.GetComponent<Rigidbody2D>();
		
		Vector3 direction = (PlayerPos.position - gun.transform.position).normalized; // position based on the player position
		float angle1 = Mathf.Atan2(direction.y, direction.x)*Mathf.Rad2Deg;
		bulletTemp.transform.rotation = Quaternion.Euler(0f, 0f, angle1 -90f);


		// The direction is normalized, so every shot gets the same force of 300 regardless of
		// distance.
		bulletRb.AddForce(direction*300);	

		//enemy bullet does not hit the enemy it is shot from
		Physics2D.IgnoreCollision(bulletTemp.GetComponent<Collider2D>(), GetComponent<Collider2D>());
	}

	//delay function
	private IEnumerator SpawnEnemyDelay(int afterSeconds) {
		isSpawning=true;
		yield return new WaitForSeconds(afterSeconds);
		isSpawning=false;
	}

}
