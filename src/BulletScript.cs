using UnityEngine;

public class BulletScript : MonoBehaviour {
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
	/// Tag checks are independent, so one contact can match more than one branch.
	/// </summary>
	void OnCollisionEnter2D(Collision2D other){
            //the bullet dies when it hits a border
			if(other.gameObject.CompareTag ("Border")){
				Destroy(gameObject);
			}
			//the bullet dies when it hits enemy, explosion is made
			if(other.gameObject.CompareTag ("Enemy")){
				// Sets the bullet's own rotation to identity and spawns the explosion with it; the
				// bullet is destroyed right after.
				Instantiate(explosion, transform.position, transform.rotation = Quaternion.identity);
				if (audioManager != null) {
					audioManager.PlayExplosionSoundFX();
				}
				Destroy(other.gameObject);
				Destroy(gameObject);
			}
			//the bullet goes on when it hits the lake
			if (other.gameObject.CompareTag ("Lake")){
				// Turns off collisions between layers 1 and 2 for the whole physics world, not
				// only this bullet.
				Physics2D.IgnoreLayerCollision(1,2);
			}

	}

}
