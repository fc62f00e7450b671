/*
 * Drives a spawned marine with a running, sitting and standing state. On its first frame it takes
 * a destination from the PositionHandler on the "EnePos" object and runs there. A NextState
 * coroutine then swaps sitting and standing until death. Update plays the animation for the
 * current state, picked by the object's clone name, and spawns a bullet effect aimed at the Player
 * each time the standing fire clip starts. Everything but facing the player and the death branch
 * runs only when Time.timeScale is exactly 1. IsDeadTrue triggers the death sound and animation
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMovement : MonoBehaviour {

	PositionHandler posHandler;

	public AudioClip DeathSound;

	public  bool  running;

	public bool  standing ;

	public bool  canMove;

	
	public bool  sitting;

	public bool swapState;
	public	GameObject  plyr;
	public GameObject  enmy;


	public bool isDead;

	public GameObject be;

	private bool playDeadOnce;
    private bool moveOnce;
    
	public GameObject fireFlash;
	
	
	AudioSource EnemSounds;

	/// <summary>
	/// Static, so every instance shares one value: standing sets it true and sitting clears it,
	/// EnemyMovementStanding clears it too, and the last writer wins.
	/// </summary>
	public static  bool healthDecrease =false;

	public Vector3 riflPos;
	public Vector3 gunPos;
	public GameObject endPos;
	
	public GameObject bulletEffect;
	bool changePosMeth=false;


	public bool canFiree=false;
	public float speed = 3.5f;
	public float speed1 = 1f;
	public bool moving = true;
    // Use this for initialization
    void Start () {
	
		isDead = false;
		canMove=true;
		playDeadOnce = false;
		moveOnce =false;
		running =true;
		standing=false;
		sitting=false;
		healthDecrease =false;
		canFiree = true;
		EnemSounds = transform.GetComponent<AudioSource>(); 
		plyr =GameObject.FindGameObjectWithTag("Player");
		enmy=GameObject.FindGameObjectWithTag("Enemy");
		
		if (gameObject.name=="Marine_Troop_rifle(Clone)")
		{
		
		animation.GetClip("Fire_standing").wrapMode=WrapMode.PingPong;
		animation.GetClip("Fire_squat").wrapMode=WrapMode.PingPong;
		
		animation["Fire_standing"].speed = 1.5f;

		}
		 else if(gameObject.name=="Marine_Troop_gun(Clone)")
		{
		animation.GetClip("MG_TwoHands_shooting_squat").wrapMode=WrapMode.PingPong;
		animation.GetClip("MG_TwoHhands_shooting_staying").wrapMode=WrapMode.PingPong;
		
		animation["MG_TwoHhands_shooting_staying"].speed = 1.5f;
		}
		 
		posHandler =GameObject.FindGameObjectWithTag("EnePos").GetComponent<PositionHandler>();
		
    }


    /// <summary>
    /// A running state waits 3 seconds and then becomes sitting; sitting and standing then swap
    /// every x seconds. Each pass starts a fresh copy of itself, so the cycle lasts until isDead is
    /// set.
    /// </summary>
    IEnumerator NextState()
    {
		// The integer overload excludes the upper bound, so x is 3 or 4 seconds.
		int x=Random.Range(3, 5);
				if(isDead==false)
        {
        if ( running == true)
            {
                yield return new WaitForSeconds(3f);
				if(isDead==false)
				{
				sitting = true;
                running = false;
				}
				
				}
		if (sitting == true)
		{
                yield return new WaitForSeconds(x);
				if(isDead==false)
				{
                sitting = false;
                standing = true;
                running = false;
				}
		}
            if (standing == true)
			{
                yield return new WaitForSeconds(x);
				if(isDead==false)
				{
                standing = false;
                sitting = true;
                running = false;
				}
			}
			
            StartCoroutine(NextState());
			
		}

    }

	
    // Update is called once per frame
    void Update () {

		transform.LookAt(plyr.transform.position);

      if( Time.timeScale == 1)
		{
        if (bulletEffect)
        { 
        // canFiree is set back to true only when a standing fire clip is started, so this spawns
        // one effect per clip start; IsDeadTrue clears it.
        if (canFiree == true)
        {
            canFiree = false;
			
			GameObject bullet=(GameObject)Instantiate(bulletEffect,fireFlash.transform.position, 
			                                            fireFlash.transform.rotation);
			                                           
			bullet.SendMessage("MoveEffect",plyr,SendMessageOptions.DontRequireReceiver);
			
        }
     
	 }
		}
		// At a time scale of exactly 0.9 the state logic below is skipped and the sound stops.
		if (Time.timeScale == .9f)
        {
			
			EnemSounds.Stop();
		}

		else if( Time.timeScale == 1 && isDead==false)
		{
		
			if(running==true)
			{
				EnemSounds.Stop();
				if(transform.name=="Marine_Troop_rifle(Clone)" && !animation.IsPlaying("Run"))
				{
					animation.Play("Run");
					
					EnemSounds.Stop();

				}
				if(transform.name=="Marine_Troop_gun(Clone)" && !animation.IsPlaying("MG_run"))
				{
					animation.Play("MG_run");
				}

			}
			
			else if(standing==true)
			{
				
				if(transform.name=="Marine_Troop_rifle(Clone)")
				{
					// Standing enables the collider and sitting disables it, so the marine can
					// only be hit while standing.
					transform.collider.enabled=true;
					healthDecrease=true;
					
					if (!animation.IsPlaying("Fire_standing"))
					{
						animation.Play("Fire_standing");
						
						bulleteffectdelay();
						canFiree = true;
						
						if (PlayerPrefs.GetInt("GameSound") == 0)
						{
							EnemSounds.Stop();
						}
						else
						{
							EnemSounds.Play();
						}
					}
				}
				
				if(transform.name=="Marine_Troop_gun(Clone)")
				{
			
					transform.collider.enabled=true;
					healthDecrease=true;
					
					if (!animation.IsPlaying("MG_TwoHhands_shooting_staying"))
					{
						animation.Play("MG_TwoHhands_shooting_staying");
						
						bulleteffectdelay();
						
						canFiree = true;
						
						
						if (PlayerPrefs.GetInt("GameSound") == 0)
						{
							EnemSounds.Stop();
						}
						else
						{
							EnemSounds.Play();
						}
					}
				}
		
			}
			
			else if(sitting==true)
			{
				
				if(transform.name=="Marine_Troop_rifle(Clone)")
				{
					transform.collider.enabled=false;
					healthDecrease=false;
					EnemSounds.Stop();
					
					if (!animation.IsPlaying("Fire_squat"))
					{
						animation.Play("Fire_squat");
					}
				}
				
				if(transform.name=="Marine_Troop_gun(Clone)")
				{
					
					transform.collider.enabled=false;
					healthDecrease=false;
					
					if (!animation.IsPlaying("MG_TwoHands_shooting_squat"))
					{
						animation.Play("MG_TwoHands_shooting_squat");
					}
				}
		
			}
			
			float distance = Vector3.Distance(plyr.transform.position ,transform.position);

			float step =speed * Time.deltaTime;
			
		
		// On the first frame both prefab names request a destination. Setting changePosMeth also
		// skips the chase branch below.
		if (!moveOnce)
                {
                    moveOnce = true;
					if(gameObject.name=="Marine_Troop_rifle(Clone)")
					{
					endPos=posHandler.changePosition();
						
					changePosMeth =true;
					}
					else 
					{
					endPos=posHandler.changePosition();
						
					changePosMeth =true;
					}
		}
				
			// This moves straight at the player only while farther than 35 units, still in moving
			// mode and not headed to a handler position.
			if(distance > 35 && moving == true && changePosMeth ==false)
			{
				transform.LookAt(plyr.transform.position);
				transform.position = Vector3.MoveTowards(this.transform.position, plyr.transform.position, step);
			}else if(moving == true)
			{
			
				// Clearing moving makes this run once. The integer Range(1,3) returns 1 or 2, so
				// each case has an even chance.
				moving = !moving;
				transform.LookAt(plyr.transform.position);
				int x=Random.Range(1,3);
				if(x==1)
				{
				running = false;
				sitting = false;
				standing=true;
				}
				else
				{
				running = false;
				sitting = true;
				standing=false;
				}
               		 StartCoroutine(NextState());
			}
			
			
			if (changePosMeth == true)
			{
			
				// Running stays true until the marine is within 0.1 units of endPos; then the run
				// ends and state control passes to NextState.
				if(Vector3.Distance(transform.position,endPos.transform.position)>0.1)
				{
				transform.position = Vector3.MoveTowards(this.transform.position, endPos.transform.position, step);
				running=true;
			}
				else 
				{
					running=false;
					changePosMeth =false;
				}
			
			}
			
		}

      // playDeadOnce keeps the death sound and animation from restarting on later frames.
      if(isDead == true && playDeadOnce ==false)
		{
			playDeadOnce = true;
			audio.clip = DeathSound;
			if (PlayerPrefs.GetInt("GameSound") == 0)
			{
				EnemSounds.Stop();
			}else
			{
				EnemSounds.Play();
			}
			
			
			if(transform.name=="Marine_Troop_gun(Clone)" )
			{
			
				animation.Play("MG_Die_on_belt");

			}
			
			if(transform.name=="Marine_Troop_rifle(Clone)" )
			{
						animation.Play("Daying_on_back");
			}

		}
        
    }


IEnumerator bulleteffectdelay()
{
        yield return new WaitForSeconds(.45f);

}

	/// <summary>
	/// Setting isDead stops NextState from rescheduling and enables the death branch in Update.
	/// </summary>
	public void IsDeadTrue()
	{
		isDead = true;
		canFiree= false;
		
	}

}
