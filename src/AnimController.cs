/*
 * Plays an intro animation on its own camera, then hands over to the main camera and start panel
 * either when the skip button is clicked or once 15 seconds have passed since the level loaded.
 */
using UnityEngine;

public class AnimController : MonoBehaviour
{
	
	
	public GameObject animCamera;	
	public GameObject mainCamera;	
	public GameObject startGamePanel;
	public GameObject loadingPanel;

	
	
	public static Animator anim;
	
	public GameObject skipAnimButton;
	public GameObject skipAnimPanel;
	
	
	void  Start ()
	{
		
		skipAnimPanel.SetActive (true);
		
		mainCamera.SetActive (false);
		
		animCamera.SetActive (true);
		
		startGamePanel.SetActive (false);
		loadingPanel.SetActive (false);
		
		anim = gameObject.GetComponent<Animator> ();
		
		UIEventListener.Get(skipAnimButton).onClick += this.skipAnim;
		
		
	}
	
	void  Update ()
	
	{
		
		// Runs every frame after the 15 second mark, reapplying the same switch that skipping
		// does.
		if(Time.timeSinceLevelLoad >= 15)
		{
			skipAnimPanel.SetActive (false);
			startGamePanel.SetActive (true);
		mainCamera.SetActive (true);
		
		animCamera.SetActive (false);
		
		anim.enabled = false;
			
		
		}
	
		
	}
	
	
	private void  skipAnim (GameObject go)
	
	{
		
		
		
		
		
		
		if(go.name == skipAnimButton.name)
		
		
		{
			
			
			mainCamera.SetActive (true);
			
			startGamePanel.SetActive (true);
			
			animCamera.SetActive (false);
			
			anim.enabled = false;
			
		}
		
		
		skipAnimPanel.SetActive (false);
	
	
	
	}
	
	
	public void animControl ()
	
	{
		
		Debug.Log ("Hello");
		
		anim.enabled = false;
		
		// Adds to the current scale, so from a normal 1 it becomes 15.
		Time.timeScale += 14;
	
	}
}
