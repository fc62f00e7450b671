using UnityEngine;

public class Bullet : MonoBehaviour
{
	// Use this for initialization
	private float startTime;
	
	void Start ()
	{
		
		startTime = Time.realtimeSinceStartup;
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		// Moves 0.8 units per second along local forward for 2 real seconds, about 1.6 units at
		// time scale 1, then is destroyed.
		if ( Time.realtimeSinceStartup - startTime < 2.00f ) {
			transform.Translate ( Vector3.forward * 0.80f * Time.deltaTime);
		}
		else {
			Destroy (gameObject);
		}
	}
}
