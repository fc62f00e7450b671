/*
 * Controls an enemy that stays at its spawn point facing the player, alternating between standing
 * and sitting every few seconds. While standing during player fire it shoots at most once per two
 * seconds; while sitting it ducks and usually turns its collider off. Most animation and shooting
 * is limited to objects named "Terror_L1 standing(Clone)", and IsDeadTrue triggers a one-time
 * death sound and animation.
 */
using UnityEngine;
using System.Collections;

public class CivilEnemyMoveStanding : MonoBehaviour
{
	
	public TPSA_PlayerController _TPSPlayerController;
	
	public float speed = 3.5f;
	public float speed1 = 1f;
	
	private float TimeofShootStart;
	public bool shoot;
	
	public bool ShootStart;
	
	public AudioClip DeathSound;
	
	public bool standing;
	
	public bool sitting;
	
	public bool hitted;
	
	public bool canMove = true;
	
	
	
	public GameObject plyr;
	public GameObject enmy;
	
	public bool isDead;
	bool playDeadOnce;
	
	
	
	public GameObject fireFlash;
	public GameObject bulletEffect;
	
	AudioSource audio;
	
	
	/// <summary>
	/// Static, so all instances share it and each Start overwrites it with that enemy's spawn
	/// point.
	/// </summary>
	public static Vector3 standPos;
	public Vector3 endPos;
	
	public bool canFiree;
	void  Start ()
	
	
	{
		plyr = GameObject.FindGameObjectWithTag ("Player");
		
		_TPSPlayerController = plyr.GetComponent<TPSA_PlayerController>();
				
		endPos = transform.position;
		
		standPos = transform.position;
		
		
		
		
		isDead = false;
		
		playDeadOnce = false;
		
		
		
		standing = true;
		
		sitting = false;
		
		
		hitted = false;
		
		canFiree = false;
		
		audio = transform.GetComponent<AudioSource> ();
		
		
		
		enmy = GameObject.FindGameObjectWithTag ("Enemy");
		
		
		
		
		StartCoroutine (NextState ());
		
		
		
		if(gameObject.name =="Terror_L1 standing(Clone)")
		{
			
			
		// Once-wrapped clips stop on their own, so IsPlaying turns false and Update can start them
		// again.
		animation.GetClip("Shot_Rifle").wrapMode = WrapMode.Once;
		
		animation ["Shot_Rifle"].speed = 1f;
		
		
		
		
		
		animation.GetClip("Down").wrapMode = WrapMode.Once;
			
		
		
		
		
		
		
		}
	
	
	}
	
	
	/// <summary>
	/// Waits a random 3 to 5 seconds, flips standing and sitting, then starts a new copy of itself,
	/// so the cycle repeats until death; isDead is rechecked after the wait because IsDeadTrue can
	/// arrive during it. Start sets standing, so the first flip is to sitting.
	/// </summary>
	IEnumerator NextState ()
	
	{
		
		
		float x = Random.Range (3f,5f);
		
		if(!isDead)
		{
			
			if(sitting)
			
			{
				
				yield return new WaitForSeconds (x);
				
				if(!isDead)
				{
					sitting = false;
					
					standing = true;
					
				}
				
				
				
				
			}
			
			else 
			
			{
				
				yield return new WaitForSeconds (x);
				
				if(!isDead)
				{
					standing = false;
					
					sitting = true;
				}
				
				
				
			
			}
			
			
			StartCoroutine (NextState ());
		
		
		
		
		}
		
		
		
		
		
		
		
		
	}
	

	void  Update ()
	
	{
		
		
		if(!isDead)
		{
			transform.position = endPos;
		}
		transform.LookAt (plyr.transform.position);
		
		
		if(Time.timeScale == 1f)
			
		{
			
			if(bulletEffect && canFiree)
			{
				
				if(_TPSPlayerController.StartShoting)
				{
					
					
					canFiree = false;
					
				}
				
			}
			
		}
		
		
		 
		 // Time scale is compared exactly; 0.9 silences the enemy, and the standing and sitting
		 // logic runs only at exactly 1.
		 if(Time.timeScale == 0.9f)
		 {
		 	
			audio.Stop();
		 
		 
		 }
		 
		 else if(Time.timeScale == 1f)
		 {
			 
			 
			 
			 if(!isDead)
			 {
				 
				if(standing && _TPSPlayerController.StartShoting)
				{
					
					if(gameObject.name =="Terror_L1 standing(Clone)")
					{
						
						
						GetComponent<Collider>().enabled = true;	
				
						// shoot limits fire to once per two seconds: a shot at 10.0 s keeps shoot
						// set until the first frame after 12.0 s clears it, and the next frame may
						// fire again if Shot_Rifle has finished.
						if(!shoot)
						{
							shoot = true;
							
							
							TimeofShootStart = Time.realtimeSinceStartup;
							
							
							
							
							if(!animation.IsPlaying("Shot_Rifle") )
							{
								
								animation.Play("Shot_Rifle");
								
								GameObject bullet = (GameObject) Object.Instantiate(bulletEffect, fireFlash.transform.position,fireFlash.transform.rotation);
								
								bullet.SendMessage ("MoveEffect", plyr, SendMessageOptions.DontRequireReceiver);
								
								
								canFiree = true;
								
								
								
								// A GameSound value of 0, which is also what GetInt returns when
								// the key is unset, keeps the shot silent.
								if(PlayerPrefs.GetInt("GameSound") == 0)
								{
									
									
									audio.Stop();
								}
								
								else 
								
								
								{
									
									
									
									audio.Play();
								
								}
								
							}
							
						}
						
						else if(shoot && (Time.realtimeSinceStartup - TimeofShootStart > 2f))
						
						{
							
							shoot = false;
						
						
						}
						
						
					}
					
				}
			 
				
				 else if(sitting)
				 
				 {
					 
					  if(gameObject.name =="Terror_L1 standing(Clone)")
						{
							
					  
					 	
					  // Only for these three PlayerMovement.index values does the sitting enemy
					  // stay hittable; otherwise its collider is off and the shared
					  // EnemyMovement.healthDecrease flag is cleared.
					  if(PlayerMovement.index == 4 || PlayerMovement.index == 13 || PlayerMovement.index == 14)
					  
					  {
						  
						 GetComponent<Collider>().enabled = true;
						  
						  
						  
						  
						  
						  
						  if(!animation.IsPlaying("Down") )
							{
						  
						  
						  
						  
						 	animation.Play("Down");
						  
						  
						  
							}
					  
					  }
					  
					  else 
					  
					  {
						  
						  
						  
						  GetComponent<Collider>().enabled = false;
						 
						 EnemyMovement.healthDecrease = false;
						  
						  
						 
						  
						  
						 if(!animation.IsPlaying("Down") )
						{
						 
						 	animation.Play("Down");
							
							audio.Stop();
						}
						  
						
						  }
					
					
						}
				 }
				
				
				
				
				
			 }
			 
		 }
			 
			 
			 
			 
		 // playDeadOnce keeps the death sound and animation from restarting every frame after
		 // death.
		 if(isDead && !playDeadOnce)
		 {
			 
			 playDeadOnce = true;
			 
			 audio.clip = DeathSound;
			 
			 
			if(PlayerPrefs.GetInt("GameSound") == 0)
				{
			 		
					audio.Stop();
					
					
				}
			
				else 
			
				{
			 		
					audio.Play();
					
					
				}
	 
	 
			if(gameObject.name =="Terror_L1 standing(Clone)")
				{
			 
			 
			 			animation.Play("Death");
				}
	 
	 
		}
			 
		if(Time.timeScale == 0.75f)
		{
			 
			 
			 audio.Stop();
			 
			 
		}
			
			
			
	}
		
		IEnumerator bulleteffectdelay ()
	
	
		{
			
			yield return new WaitForSeconds  (1f);
		}
		
		
	
		
		
		/// <summary>
		/// Called by name through SendMessage, as CivilEnemyHealth does when health reaches zero;
		/// canFiree is cleared along with it.
		/// </summary>
		public void  IsDeadTrue ( )
		{
			
			isDead = true;
			
			canFiree = false;
		}
		
		
		
	}
