/*
 * Controls an enemy that runs to a spot chosen by the shared PositionHandler, then cycles between
 * sitting and standing while facing the player. Standing during player fire makes it shoot and
 * become hittable, sitting ducks it with its collider off, and the static healthDecrease flag
 * follows those states. Behaviour is split by object name between "Terror_L1(Clone)" and
 * "Marine_Troop_gun(Clone)", and IsDeadTrue stops all of it and triggers a one-time death sound
 * and animation.
 */
using UnityEngine;
using System.Collections;

public class CivilEnemymovement : MonoBehaviour
{
	
	
	public float speed = 3.5f;
	public float speed1 = 1f;
	
	private float timeshootStart;
	public bool shoot;
	
	private PositionHandler posHandler;
	
	public AudioClip DeathSound;
	
	public bool running;
	
	public bool standing;
	
	public bool canMove ;
	
	public bool sitting;
	
	public bool swapState;
	
	public GameObject plyr;
	public GameObject enmy;
	public GameObject be;
	
	public bool isDead;
	bool playDeadOnce;
	
	bool moveOnce;
	
	public GameObject fireFlash;
	
	private AudioSource EnemSounds;
	
	/// <summary>
	/// Static, so all instances share one value; each enemy's Start resets it and whichever enemy
	/// last stands or sits sets it.
	/// </summary>
	public static bool healthDecrease;
	
	public Vector3 riflPos;
	public Vector3 gunPos;
	
	public GameObject endPos;
	
	public GameObject bulletEffect;
	
	public TPSA_PlayerController _PlayerController;
	
		
	
	
	
	
	bool changePosMeth;
	
	
	public bool moving = true;
	
	public bool canFiree;
	
	
	
	void  Start () 
	{
		
		
		_PlayerController = GameObject.FindGameObjectWithTag ("Player").GetComponent<TPSA_PlayerController>();
		
		isDead = false;
		canMove = true;
		playDeadOnce = false;
		
		moveOnce = false;
		
		
		
		running = true;
		
		standing = false;
		
		sitting = false;
		
		healthDecrease = false;
		
		canFiree = true;
		
		
	EnemSounds = transform.GetComponent<AudioSource> ();
		
		
		plyr = GameObject.FindGameObjectWithTag ("Player");
		
		enmy = GameObject.FindGameObjectWithTag ("Enemy");
		
		
		if(gameObject.name =="Terror_L1(Clone)")
		{
			
			
		animation.GetClip("Shot_Rifle").wrapMode = WrapMode.Once;
		
		animation.GetClip("Down").wrapMode = WrapMode.Once;
		
		
		
		animation ["Shot_Rifle"].speed = 1f;
		}
    	
		
		if(gameObject.name =="Marine_Troop_gun(Clone)")
		{
			
			
		animation.GetClip("MG_TwoHands_shooting_squat").wrapMode = WrapMode.Once;
		
			animation.GetClip("MG_TwoHhands_shooting_staying").wrapMode = WrapMode.Once;
		
		
		
		animation["MG_TwoHhands_shooting_staying"].speed = 1.5f;
		
		
		}
		
		
		
		// Requires an object tagged EnePos carrying a PositionHandler; Update asks it for this
		// enemy's destination on the first frame.
		posHandler = GameObject.FindGameObjectWithTag("EnePos").GetComponent<PositionHandler>();
		
		
	}
	
	
	
	/// <summary>
	/// Each pass picks x from 3 to 6 (the int maximum is exclusive) and checks running, sitting and
	/// standing in sequence rather than as alternatives, so one pass can go running, sitting,
	/// standing and back to sitting: 3 s, then x, then x again. It restarts itself, so the cycle
	/// ends only at death, with isDead rechecked after every wait.
	/// </summary>
	IEnumerator NextState ()
	
	{
		
		
		
		
		int x = Random.Range (3,7);
		
		if(!isDead)
		{
			
			
			if(running)
		    {
		
			
			yield return new WaitForSeconds(3f);
			
			if(!isDead)
			{
				sitting = true;
				
				running = false;
			}
		
		}
		
		
		if(sitting)
		
		{
			
			yield return new WaitForSeconds (x);
			
			if(!isDead)
			{
				sitting = false;
				
				standing = true;
				
				running = false;
			}
			
		}
		
		if(standing)
		
		{
			
			yield return new WaitForSeconds (x);
			
			if(!isDead)
			{
				standing = false;
				
				sitting = true;
				
				running = false;
			}
			
			
			
		
		}
		
		StartCoroutine (NextState ());
		
		
		}
		
		
		
		
		
		
		
		
		
	}
	
	// Update is called once per frame
	void  Update ()
	{
		
		
		transform.LookAt (plyr.transform.position);
		
		
		
		if(Time.timeScale == 1f)
			
		{
			
			if(bulletEffect && canFiree)
			{
				
				if(_PlayerController.StartShoting)
				{
					
					
					canFiree = false;
					
				}
				
			}
		
		}
		
		
		
		 // At a time scale of exactly 0.9 the whole alive branch, movement included, is skipped
		 // and only the sound is stopped.
		 if(Time.timeScale == 0.9f)
		 {
		 	
			EnemSounds.Stop();
		 
		 
		 }
		 
		 else if(!isDead)
		 {
			 
			 
			 
			 // running is checked first, and the travel code below sets it again each frame until
			 // the destination is reached, so the run animation wins over any sitting or standing
			 // NextState has set meanwhile.
			 if(running)
			 {
				 
				EnemSounds.Stop();
					
				 
				if(transform.name == "Terror_L1(Clone)")
				 {
				 
				 
				 if (!animation.IsPlaying ("Run")) 
				 {
				 		animation.Play ("Run");
					 	EnemSounds.Stop();
				 }
				 
				 }
			
				 else if(transform.name == "Marine_Troop_gun(Clone)")
				 {
				 
				 
				 
					 
				 if (!animation.IsPlaying ("MG_run")) 
				 {
				 		animation.Play ("MG_run");
				 }
				 
				 }
			
		   }
	

		 else if(standing && _PlayerController.StartShoting &&( Time.timeScale == 1f))
		 {
			 
	  			if(transform.name == "Terror_L1(Clone)")
				{
			 		
					GetComponent<Collider>().enabled = true;
					
					healthDecrease = true;
			 
			 
			 	
				  // shoot limits rifle fire: a shot at 20.0 s blocks further shots until the first
				  // frame after 22.0 s clears it.
				  if(!shoot)
				  {
					
					timeshootStart = Time.realtimeSinceStartup;
					shoot = true;
					
					
						
					 	if (!animation.IsPlaying ("Shot_Rifle")) 
					 	{
				 		animation.Play ("Shot_Rifle");
					
					
					
					
					
					GameObject bullet = (GameObject) Object.Instantiate(bulletEffect, fireFlash.transform.position,fireFlash.transform.rotation);
					
					bullet.SendMessage ("MoveEffect", plyr, SendMessageOptions.DontRequireReceiver);
					
					canFiree = true;
					
					
					
					if(PlayerPrefs.GetInt("GameSound") == 0)
					{
						
						
						EnemSounds.Stop();
					}
				
					else 
				
					{
						
						
						
						EnemSounds.Play();
				
					}
					
					
				}
				
				
				}
				
				else if(shoot && (Time.realtimeSinceStartup - timeshootStart > 2f))
				
				{
					
					shoot = false;
				
				
				}
			
				
			}
			
		
		
		
		
		
		
		 // Unlike the rifle branch this has no two-second gate and spawns no bullet; it replays
		 // the standing fire clip, sped to 1.5 in Start, as soon as the last play ends.
		 if(transform.name == "Marine_Troop_gun(Clone)")
			{
			
						GetComponent<Collider>().enabled = true;
						
						healthDecrease = true;
			
			 
			 
			 if (!animation.IsPlaying ("MG_TwoHhands_shooting_staying")) 
			 {
				 animation.Play ("MG_TwoHhands_shooting_staying");
				 
				 
				    
					
					  	
					    bulleteffectdelay ();
						
						canFiree = true;
						
						
						
						
						if(PlayerPrefs.GetInt("GameSound") == 0)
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
		
		
		 
		 else if(sitting)
		 {
	
				if(transform.name == "Terror_L1(Clone)")
				{
				 healthDecrease = false;
				 
				  	EnemSounds.Stop();
				 
					if(!animation.IsPlaying("Down"))
					{
						animation.Play ("Down");
					 	
						
						
						
					}
					GetComponent<Collider>().enabled = false;
				 
				 
				}
			 
			  if(transform.name == "Marine_Troop_gun(Clone)")
				{
				
				GetComponent<Collider>().enabled = false;
				healthDecrease = false;
				
				if(!animation.IsPlaying("MG_TwoHands_shooting_squat"))
				{
				 animation.Play ("MG_TwoHands_shooting_squat");
				
				}
				
				
			}
		}
		 
		
		
		float dist = Vector3.Distance(plyr.transform.position,transform.position);
		
		float step = speed * Time.deltaTime;
		
		
			// First frame only: fetches the destination and enables travel, which also keeps the
			// chase branch below from running that frame.
			if(!moveOnce)
			{
		
				moveOnce = true;
			
			
			
				endPos = posHandler.changePosition ();
				
				changePosMeth = true;
			
			}
		
		
		
		
		
		
		// Chases the player straight on while farther than 35 units, but only while changePosMeth
		// is false and moving is still true.
		if( dist > 35f && moving == true && !changePosMeth)
		
		{
			
		        // Rotate the transform to face target
		        transform.LookAt (plyr.transform.position);
		
		        // Move the transform forward
		        transform.position     = Vector3.MoveTowards(transform.position, plyr.transform.position, step);
		        
			
		}
		
		else if(moving==true)
		
		{
			
				// Reached on the first frame, since changePosMeth was just set; flipping moving
				// keeps this branch from starting NextState again.
				moving = !moving;
				
				
				
				
				
		
				transform.LookAt (plyr.transform.position);
					
						StartCoroutine (NextState ());
			
		
			
			
			
			
			
		}
		
		if(changePosMeth)
		
		{
			
			
			
			
			
			
			
			
				// Arrival tolerance is 0.1 units; step is speed times frame time, so at 3.5 and 60
				// fps the enemy covers about 0.058 units a frame.
				if(Vector3.Distance(transform.position,endPos.transform.position) > 0.1)
				{
					
				
				
					transform.position     = Vector3.MoveTowards(transform.position, endPos.transform.position, step);
			        
					running = true;
					
					
					
				}
				
				else 
				
				{
					
					
					
					running = false;
					
					changePosMeth = false;
					
				}
				
				
		}
		
		 }		
		
		
	
		
	
		
		
		
		 
		
		// This block sits outside the alive branch, so it runs at any time scale; playDeadOnce
		// limits it to one pass.
		if(isDead && !playDeadOnce)
		 {
			 
			 playDeadOnce = true;
			 
			 
			 audio.clip = DeathSound;
			 
			 
			if(PlayerPrefs.GetInt("GameSound") == 0)
					{
				 		
						
						EnemSounds.Stop();
					}
				
					else 
				
					{
				 		
						EnemSounds.Play();
					}
		 
		 
			if(gameObject.name =="Marine_Troop_gun(Clone)")
				{
				  
				  
				  
				  
				 
				 
				 
				  	animation.Play ("MG_Die_on_belt");
				
				}
			
			
			if(gameObject.name =="Terror_L1(Clone)")
				{
				
				 
				 
				 
				
				
				
				  	animation.Play ("Death");
				
				}
			
			
			}
		
			
		 
		 
		
	}
	
	
	IEnumerator bulleteffectdelay ()
	{
		yield return new WaitForSeconds  (0.45f);
	}
	
	
	/// <summary>
	/// Called by name through SendMessage, as CivilEnemyHealth does when health reaches zero.
	/// </summary>
	public void  IsDeadTrue ( )
	{
		
		isDead = true;
		
		canFiree = false;
	}
}
