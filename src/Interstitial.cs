/*
 * Keeps one AdMob interstitial across scene loads: the first instance persists and requests an ad,
 * later copies destroy themselves, and in scenes 1 and 2 the ad is shown as soon as it has loaded.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

public class Interstitial : MonoBehaviour
{
	
	
	private InterstitialAd interstitial;
	public string interstitialID;
	
	
	static bool created = false;
	
	
	void  Awake()
	
	{
	
		if(!created)
		{
			
			DontDestroyOnLoad(this.gameObject);
			RequestInterstitial();
			created = true;
		}
		else
		{
			DestroyImmediate(this.gameObject);
		}
		
		
		Debug.Log ("Awake");
		
		
		
		
	}
	
	
	void  OnEnable ()
	
	{
		
		
		
		
		
		
	}
	
	/// <summary>
	/// Replaces the current ad object with a new one and starts loading it; ShowAdmobInter shows
	/// nothing until IsLoaded is true.
	/// </summary>
	public void RequestInterstitial() 
	{
		
		
		interstitial = new InterstitialAd (interstitialID);
		AdRequest adrequest = new AdRequest.Builder ().Build ();
		interstitial.LoadAd(adrequest);
		
		
		
		
		
	}
	
	public void ShowAdmobInter()
	
	{
		
		Debug.Log ("Showing Admob Interstitial");
		if(interstitial.IsLoaded())
		{
			interstitial.Show();
			
		}
		else
		{
			Debug.Log ("Not Loaded AdmobInter");
		}
	
	
	}
	
	
	
	
	IEnumerator  Start ()
	
	{
		
		Debug.Log("Start");
		
		// The ad requested in Awake may still be loading this early, so it is shown once loaded.
		if(Application.loadedLevel == 1 || Application.loadedLevel == 2)
		{
			
			while(!interstitial.IsLoaded()) yield return null;
			ShowAdmobInter();
			
			
		}
		
		
	}
	
	void  Update ()
	
	{
	
	
	
	}
	
	
	
	
}
