/*
 * Starts or stops this object's AudioSource each frame from the "GameSound" and "Sound"
 * preferences. With GameSound 1, music starts only when Sound is 1 and time runs at normal speed,
 * so a pause blocks a restart without stopping it. With GameSound 0, Sound 1 plays whatever the
 * time scale. Sound 0 stops it, and missing keys read as 0.
 */
using UnityEngine;

public class bgMusic : MonoBehaviour {

    AudioSource bgSound;

	// Use this for initialization
	void Start () {

        bgSound = gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {

        if (PlayerPrefs.GetInt("GameSound") == 1)
        {
            if (PlayerPrefs.GetInt("Sound") == 1 && Time.timeScale == 1)
            {
                if (!bgSound.isPlaying)
                {
                    bgSound.Play();
                }
            }
            else if (PlayerPrefs.GetInt("Sound") == 0)
            {
                if (bgSound.isPlaying)
                {
                    bgSound.Stop();
                }
            }
        }else if (PlayerPrefs.GetInt("GameSound") == 0)
        {
            if (PlayerPrefs.GetInt("Sound") == 1)
            {
                if (!bgSound.isPlaying)
                {
                    bgSound.Play();
                }
            }
            else if (PlayerPrefs.GetInt("Sound") == 0)
            {
                
                    bgSound.Stop();
                
            }
        }
	}
}
