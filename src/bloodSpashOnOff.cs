/*
 * Shows the blood splash object only while the time scale is exactly 1, setting it at start and
 * again on any frame the scale changes.
 */
using UnityEngine;

public class bloodSpashOnOff : MonoBehaviour {
    public GameObject bloodSplash;
    public float presentTime;
    public float oldTime;

	// Use this for initialization
	void Start () {
        presentTime = Time.timeScale;
        oldTime = Time.timeScale;
        if (presentTime == 1)   bloodSplash.SetActive(true);
        else bloodSplash.SetActive(false);


	}
	
	// Update is called once per frame
	void Update () {

        presentTime = Time.timeScale;

        if ( presentTime != oldTime)
        {
            if (presentTime == 1) bloodSplash.SetActive(true);
            else bloodSplash.SetActive(false);
        }

        oldTime = presentTime;
	}
}
