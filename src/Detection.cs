using UnityEngine;

public class Detection : MonoBehaviour {
	
	enemyHealth enemyhealth;
	
	void  Start ()
	{
		// Caches the enemyHealth component on this object; it stays null if none is attached.
		enemyhealth  = GetComponent<enemyHealth>();
	}
	void  Update ()
	{
	}
}
