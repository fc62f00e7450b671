/*
 * Sends a spawned effect toward a point just above a target object and destroys it on arrival.
 * MoveEffect, received through SendMessage, picks the target. Update then moves it at 50 units per
 * second, only while Time.timeScale is exactly 1.
 */
using UnityEngine;

public class EffectMove : MonoBehaviour {
	GameObject TargetObject;
	Vector3 target;
float speed =50f;

    // Use this for initialization
    void Start () {

      
    }
    
 

    // Update is called once per frame
    void Update () {
		
		if( Time.timeScale == 1)
		{
				if (TargetObject)
			{ 
					
		float step = speed * Time.deltaTime;

			if (Vector3.Distance(transform.position,  target) < 1f)
		{
			Destroy(gameObject);
		}

			transform.position =Vector3.MoveTowards(transform.position,target, step);
			
		}

		}
        
    }
	
	void MoveEffect(GameObject go){
		
		TargetObject=go;
		
		// The aim point is fixed when MoveEffect is called, 1.9 above the object's pivot with up
		// to 0.1 of jitter on each axis.
		target = new Vector3(go.transform.position.x + Random.Range(-0.1f,0.1f), go.transform.position.y + 1.9f +Random.Range(-0.1f,0.1f), go.transform.position.z + Random.Range(-0.1f,0.1f));
		
	}
   
}
