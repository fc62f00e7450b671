using UnityEngine;

public class findNumberplayer : MonoBehaviour {

    public int PlayerNumber;
    public string PlayerName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
      
        // Recounted every frame. A Player-tagged object must exist for the name lookup.
        PlayerNumber = GameObject.FindGameObjectsWithTag("Player").Length;

        PlayerName = GameObject.FindGameObjectWithTag("Player").name;

        
	}
}
