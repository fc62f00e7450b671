/*
 * Controls a marine that stays at its spawn point and alternates between standing fire and
 * squatting. Start records the spawn position and launches a NextState coroutine that flips the
 * two states until death. Update pins the marine to that position, faces the player and plays the
 * clip for the current state. It fires a bullet effect each time the standing clip starts, but
 * only while Time.timeScale is exactly 1. IsDeadTrue triggers a one-time death sound and
 * animation.
 */
using UnityEngine;
using System.Collections;

public class EnemyMovementStanding : MonoBehaviour {

public  TPSA_PlayerController _TPSPlayerController;
	public AudioClip DeathSound;

	public  bool  standing ;

	public bool  sitting;
	public bool  hitted ;

	public	GameObject  plyr;
	public GameObject  enmy;


	public bool isDead;

	private bool playDeadOnce;
    
	public GameObject fireFlash;
	
	AudioSource audio;
	
	public GameObject bulletEffect;
	
	/// <summary>
	/// Static, so each instance's Start overwrites it and the last one started wins.
	/// </summary>
	public static Vector3 standPos;
	public Vector3 endPos;
	public GameObject be;
	
	
	public bool canFiree=false;
	public float speed = 3.5f;
	public float speed1 = 1f;
	public bool canMove = true;
    // Use this for initialization
    void Start () {
	
		plyr =GameObject.FindGameObjectWithTag("Player");
		_TPSPlayerController = plyr.GetComponent<TPSA_PlayerController>();
		
        endPos = transform.position;
        standPos = transform.position;

		isDead = false;
		
		playDeadOnce = false;
		standing=true;
		sitting=false;
		hitted = false;
		
		canFiree = true;
		audio = transform.GetComponent<AudioSource>(); 
		enmy=GameObject.FindGameObjectWithTag("Enemy");
		StartCoroutine(NextState());
		
		if(gameObject.name=="Marine_Troop_rifle standing(Clone)")
		{
		animation.GetClip("Fire_standing").wrapMode=WrapMode.PingPong;
		animation["Fire_standing"].speed = 1.5f;
		animation.GetClip("Fire_squat").wrapMode=WrapMode.PingPong;


		}
        
    }


    IEnumerator NextState()
    {
		
		// A squat lasts 1 to 2.5 seconds and a stand 3 to 5 seconds; the float overload can return
		// any value in the range.
		float x=Random.Range(3f, 5f);
		
		if(sitting==true)
		{
			x=Random.Range(1f, 2.5f);
		}
		else
		{
			 x=Random.Range(3f, 5f);
		}
		
				if(isDead==false)
        {
        
		if (sitting == true)
		{
                yield return new WaitForSeconds(x);
				if(isDead==false)
				{
                sitting = false;
                standing = true;
				}
				}
		else
		{
                // Any state other than sitting is treated as standing here, and after the wait it
                // becomes sitting.
                yield return new WaitForSeconds(x);
				if(isDead==false)
				{
                standing = false;
                sitting = true;
				}
		}
			
            StartCoroutine(NextState());
			
		}

    }
	
	
    // Update is called once per frame
    void Update () {

		// Rewriting the position every frame keeps the marine at its spawn point until it dies.
		if(isDead==false)
		{
		transform.position = endPos;
		}

		transform.LookAt(plyr.transform.position);

      if( Time.timeScale == 1)
		{
        if (bulletEffect)
        { 
        if (canFiree == true)
        {
            canFiree = false;
			
			GameObject bullet=(GameObject)Instantiate(bulletEffect,fireFlash.transform.position, 
			                                            fireFlash.transform.rotation);
			                                           
			bullet.SendMessage("MoveEffect",plyr,SendMessageOptions.DontRequireReceiver);
			
        }
		}
		}
		if (Time.timeScale == .9f)
        {
			
			audio.Stop();
		}
		
		else if( Time.timeScale == 1 && isDead == false)
		{
		
			if(standing==true)
			{
				
				if(transform.name=="Marine_Troop_rifle standing(Clone)")
				{
					transform.collider.enabled=true;
					
					if (!animation.IsPlaying("Fire_standing"))
					{
						
						animation.Play("Fire_standing");
						
						bulleteffectdelay();
						canFiree = true;
						
						
						if (PlayerPrefs.GetInt("GameSound") == 0)
						{
							audio.Stop();
						}
						else
						{
							audio.Play();
						}
					}
				}
		
			}
			
			else if(sitting==true)
			{
			
				if(transform.name=="Marine_Troop_rifle standing(Clone)")
				{
					
					// For these three PlayerMovement.index values the collider stays on while
					// squatting, so the marine can still be hit. Otherwise it is turned off and
					// the shared health flag is cleared.
					if(PlayerMovement.index == 4 || PlayerMovement.index == 13 || PlayerMovement.index == 14)
					{
						transform.collider.enabled=true;
					
					if (!animation.IsPlaying("Fire_squat"))
					{
						animation.Play("Fire_squat");
					}
					
					}
					else
					{
					transform.collider.enabled=false;
					EnemyMovement.healthDecrease=false;
					
					if (!animation.IsPlaying("Fire_squat"))
					{
						animation.Play("Fire_squat");
						audio.Stop();
					}
					}
				}
			
			}
			
		}

      if(isDead == true && playDeadOnce ==false)
		{
			playDeadOnce = true;
			audio.clip = DeathSound;
			if (PlayerPrefs.GetInt("GameSound") == 0)
			{
				audio.Stop();
			}else
			{
				audio.Play();
			}
			
			if(transform.name=="Marine_Troop_rifle standing(Clone)" )
			{
						animation.Play("Daying_on_back");
			}

		}
		
		// At a time scale of exactly 0.75 the audio is also stopped, after the death branch has
		// run.
		if (Time.timeScale == 0.75f)
        {
			
			audio.Stop();
		}
	
	}
	
	
IEnumerator bulleteffectdelay()
{
        yield return new WaitForSeconds(.45f);

}
	
	/// <summary>
	/// Clearing canFiree stops new bullet effects, and isDead halts the state cycle and the
	/// position pinning.
	/// </summary>
	public void IsDeadTrue()
	{
		
		isDead=true;
		canFiree= false;
	}
	
}
