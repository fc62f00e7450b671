/*
 * Plays this object's AudioSource once when the tagged player's controller reports death;
 * LevelFail latches after that, so later frames don't replay it, and if it starts true the sound
 * never plays.
 */
using UnityEngine;

public class playdeathsound : MonoBehaviour
{

    public AudioSource DeathSound;
    public TPSA_PlayerController _PlayerHealtScript;
    public bool LevelFail;

    void Awake()
    {
        _PlayerHealtScript = GameObject.FindGameObjectWithTag("Player").GetComponent<TPSA_PlayerController>();
    }
	// Use this for initialization
	void Start () {

        DeathSound = gameObject.GetComponent<AudioSource>();
	
	}
	
	// Update is called once per frame
	void Update () {

        if (_PlayerHealtScript.IsDead && !LevelFail)
        {
            DeathSound.Play();
            LevelFail = true;
        }

	}
}
