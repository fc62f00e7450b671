using UnityEngine;

public class Detection : MonoBehaviour {
	
	CivilEnemyHealth enemyhealth;
	
	void  Start ()
	{
		// Caches the CivilEnemyHealth component on this object; it stays null if none is attached.
		enemyhealth  = GetComponent<CivilEnemyHealth>();
	}
	void  Update ()
	{
	}
}
