/*
This script controls the clock on the corner of the screen.
*/

using UnityEngine;
using UnityEngine.UI;

[SerializeField]
public class Clock : MonoBehaviour {
    public Text ClockText;

    public bool Running;

    public float seconds;
    public float minutes;

    private float startTime;

    // Use this for initialization
    void Start() {
        Running = true;
        ClockText = this.GetComponent<Text>();
        Reset();
    }

    // Update is called once per frame
    void Update() {
        // Time is measured from startTime, so Reset restarts the count and Running=false freezes
        // the text.
        if (Running) {    
            float deltaTime = Time.time - startTime;
			minutes=((int)(deltaTime/60));
            seconds=((int)(deltaTime%60));

            // Seconds are padded to two digits; 125 seconds reads "2:05".
            ClockText.text = minutes.ToString()+ ":" + seconds.ToString("00");

        }
    }

    public void Reset(){
        seconds=0;
        minutes=0;
        startTime=Time.time;
    }

}
