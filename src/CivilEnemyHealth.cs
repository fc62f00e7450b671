/*
 * Tracks one enemy's health: every hit bumps a hit counter shared by all enemies, lowers health
 * while it is positive, and on reaching zero sends IsDeadTrue to the object and destroys it a
 * second later.
 */
using UnityEngine;

public class CivilEnemyHealth : MonoBehaviour
{
	
	
	/// <summary>
	/// This enemy's own health, set to 100 in its Awake.
	/// </summary>
	public float currentHealth;
	public float MaxHealth = 100f;
	public float Damage;
	public static int enemyHitted;
	
	void Awake ()
	
	{
		
		currentHealth = 100f;
	
	
	
	}

	
	void  Start ()
	{
		
		Damage = 100f;
		
		enemyHitted = 0;
	
	}
	
	
	
	void  Update ()
	{
	
	
	
	}
	
	public void  GetDamage ( float damage  )
	{
		
		enemyHitted ++;
		
		if(currentHealth > 0f)
		{
			
			currentHealth -= damage;
			
			
			// With 30 per hit from 100: 70, 40, 10, then -20 ends it on the fourth hit.
			if(currentHealth <= 0f)
			
			{
				
				// Refilled before the one-second delayed destroy.
				currentHealth = MaxHealth;
				gameObject.SendMessage ("IsDeadTrue", SendMessageOptions.DontRequireReceiver);
				
				
				Destroy (gameObject,1);
			
				
				
			}
				
		}
		
	}
	
	public void  ReceiveDamage ( TPSA_Damage dmg  )
	{
		
		GetDamage (dmg.Damage);
		
	}
	
	
	
}
