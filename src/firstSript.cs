/*
 * Moves the object 0.1 units per frame with the arrow keys and turns cabin toward the last key
 * handled. It logs every 2D collision.
 */
using UnityEngine;

public class firstSript : MonoBehaviour
{
	public float distance;
	public int count;
	public GameObject cabin; //game object means we can assign whatever object we want to the script
	public string message;
	void Start(){}

	void Update(){
		// The keys are checked independently, so held keys add their moves together. A later
		// branch overrides the cabin angle set by an earlier one.
		if(Input.GetKey("right")) {
			transform.Translate(0.1f,0,0);
			cabin.transform.rotation = Quaternion.Euler(0,0,90);
		}
		if(Input.GetKey("left")) {
			transform.Translate(-0.1f,0,0);
			cabin.transform.rotation = Quaternion.Euler(0,0,-90);
		}
		if(Input.GetKey("up")) {
			transform.Translate(0,0.1f,0);
			cabin.transform.rotation = Quaternion.Euler(0,0,0);
		}
		if(Input.GetKey("down")) {
			transform.Translate(0,-0.1f,0);
			cabin.transform.rotation = Quaternion.Euler(0,0,180);
		}
	}

	private bool finished = false;
    void OnCollisionEnter2D(Collision2D what_the_tank_hit) {
        Debug.Log("OnCollisionEnter2D was called");
    }
}
