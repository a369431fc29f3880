using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Player tank: left stick moves and turns the hull, right stick aims and fires, Boost multiplies
/// the force.
/// </summary>
public class FloatingPlayer2DController : MonoBehaviour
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
	public float fireRate = 0.5f;
	private float nextFire = 0;


	//audio
	AudioManager audioManager;
	
	// Start is called before the first frame update
	void Start()
	{
		GameObject audioManagerObj = GameObject.Find("AudioManager");
		audioManager = audioManagerObj.GetComponent<AudioManager>();
		myBody = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate() {

		//Mobile input or keypad left hand for movment
        Vector3 moveVector = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal") , CrossPlatformInputManager.GetAxis("Vertical"), 4096f) * moveForce;
        //Mobile input right hand for gun direction
		Vector3 gunVector = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal_2") , CrossPlatformInputManager.GetAxis("Vertical_2"), 4096f);

		// Both axes must be nonzero, so pure horizontal or vertical input neither turns the hull
		// nor plays the engine sound.
		if (moveVector.x != 0f && moveVector.y != 0f)
        {
            transform.rotation = Quaternion.LookRotation(moveVector, Vector3.back);
			if (audioManager != null) {
		    	audioManager.PlayTankMoveSoundFX();
			}
        }
        else {
			if (audioManager != null) {
				audioManager.StopMovingSoundFX();
			}
		}

		//Player gun
		if (gunVector.x != 0f && gunVector.y != 0f){ 
			gun.transform.rotation = Quaternion.LookRotation(gunVector, Vector3.back);
			if (Time.time > nextFire) {
                nextFire = Time.time + fireRate;
                fire();
            }
		}

        //Player body movment
        bool boost = CrossPlatformInputManager.GetButton("Boost");
        // Force scales with stick tilt, times boostMultiplier (2) while Boost is held.
        myBody.AddForce(moveVector * (boost ? boostMultiplier : 1));
	}

	//stops the tank moving audio if the tank is shot
	public void OnDied() {
        if (audioManager != null && audioManager.IsPlaying()){
			audioManager.StopMovingSoundFX();
		}
    }

	//bullet function
	void fire()
	{
		if (audioManager != null) {
		    audioManager.PlayBulletTankSoundFX();
		}
		bulletPos=BulletStarPos.position;
		//instantiate bullet
		GameObject bulletTemp = Instantiate(bullet, bulletPos, Quaternion.Euler(new Vector3(0, 0, 1)));
		Rigidbody2D bulletRb = bulletTemp.GetComponent<Rigidbody2D>();
		Vector3 direction = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal_2") , CrossPlatformInputManager.GetAxis("Vertical_2"), 4096f); //important for the aim

		// The stick vector is not normalized, so a smaller tilt gives a slower shot.
		bulletRb.AddForce(direction*1000);

		// Keeps the new bullet from striking the tank that fired it.
		Physics2D.IgnoreCollision(bulletTemp.GetComponent<Collider2D>(), GetComponent<Collider2D>()); //tank bullet does not collide with the tank which shot it
	}
}
