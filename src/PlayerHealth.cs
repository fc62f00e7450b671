/*
 * Looks up the ad manager and the player's TPSA_PlayerController by tag at start, resets the
 * timing values and hides the game-over panel; healthControl sets that controller's Health to 100.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour {

	public TPSA_PlayerController _PlayerHealthScript; 
	public UISlider slider;
	public static float health;
	public static float maxHealth;
	public float tempTime;
	public	float timeToDec;
	public	UILabel gameOver;
	public	GameObject gameOverPanel, gamePanel, pausePanel;
	public GameObject healthPackage;
	public GameObject AdsManager;
	// Use this for initialization
	void Start () {
		AdsManager = GameObject.FindGameObjectWithTag ("AdManager");
		// Throws if no object is tagged Player, because GetComponent then runs on the null result
		// of the lookup.
		_PlayerHealthScript = GameObject.FindGameObjectWithTag ("Player").GetComponent<TPSA_PlayerController>();


		tempTime = 0;
		timeToDec = 2;
		gameOverPanel.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {


	}

	/*
	 * CONTROLS PLAYER HEALTH
	 */ 
	void healthControl()
	{
		_PlayerHealthScript.Health = 100;
	}

}
