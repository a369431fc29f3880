using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
	
    // Start is called before the first frame update
    void Start()
    {
        // Removes the object one second after it appears, used for short-lived effects.
        Destroy(gameObject,1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
