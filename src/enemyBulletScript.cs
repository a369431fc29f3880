using UnityEngine;

public class enemyBulletScript : MonoBehaviour {
	public GameObject explosion;
	private Rigidbody2D rb;
	private Collider2D collider;
	AudioManager audioManager;
	public float velX = 5;
	public float velY = 5;
	public float maxSpeed = 100;

	public bool isShooting = false;

    // Start is called before the first frame update
    void Start() {
		GameObject audioManagerObj = GameObject.Find("AudioManager");
		audioManager = audioManagerObj.GetComponent<AudioManager>();	
		rb = GetComponent<Rigidbody2D>();
		collider = GetComponent<Collider2D>();
	}

    // Update is called once per frame
    void Update() { 
	}

	/// <summary>
	/// Enemy bullet: ends the game on a player hit and vanishes on borders and enemies.
	/// </summary>
	void OnCollisionEnter2D(Collision2D other){
		if(other.gameObject.CompareTag ("Border")){
			Destroy(gameObject);
		}
		if(other.gameObject.CompareTag ("Player")){ //when it hits the player
			Instantiate(explosion, transform.position, transform.rotation = Quaternion.identity); //explosion
			if (audioManager != null) {
				audioManager.PlayExplosionSoundFX();
			}
			// Destroy is deferred to frame end, so the calls below still run this frame.
			Destroy(gameObject);
			
			FloatingPlayer2DController fmc = other.gameObject.GetComponent<FloatingPlayer2DController>();
			if (fmc != null){
				// The engine audio is stopped before the tank object is removed.
				fmc.OnDied(); //used to stop the tank moving audio
			}
			Destroy(other.gameObject); 
			// Requires the GameControl singleton to exist in the scene.
			GameControl.instance.TankDied(); //destroy the tank and gameover text
		}
		 
		if (other.gameObject.CompareTag ("Lake")){ //if bullet hits lake, it goes on
			Physics2D.IgnoreLayerCollision(1,2);
		}
		if(other.gameObject.CompareTag ("Enemy")){ //enemy bullet does not destroy enemies
			Physics2D.IgnoreLayerCollision(1,2);
			Destroy(gameObject);
		}
	}
}
