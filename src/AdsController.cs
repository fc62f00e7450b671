/*
 * Drives the ads for each scene on start: it finds the persistent banner and interstitial objects
 * by name, then by build index shows or hides the banner, shows a Heyzap interstitial or a Unity
 * ad, and exposes wrappers other code can call.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class AdsController : MonoBehaviour
{
	
	private Interstitial inter;
	
	private AdmobBanner banner;
	
	
	void Start()
	{
		
		Heyzap.HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
		
		Heyzap.HZInterstitialAd.Fetch ();
		
		
		
		
		
		inter = GameObject.Find("Interstitial").GetComponent<Interstitial>();
		banner = GameObject.Find("AdmobBanner").GetComponent<AdmobBanner>();
		switch (Application.loadedLevel)
		{
		case 0:
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
			ShowAdmobBanner();
			ShowHeyZap();
			break;
			
		case 1:
			HideAdmobBanner();
			break;
			
		case 2:
			break;
			
		case 3:
			
			HideAdmobBanner();
			ShowUnityAd();
			break;
			
			
		case 4:
			break;
			
		}
		
	
	}
	
	
	
	void ShowHeyZap()
	{
		
		// If nothing is ready, a fetch is queued and no ad shows this time.
		if (Heyzap.HZInterstitialAd.IsAvailable())
		{
			// Show it
			Heyzap.HZInterstitialAd.Show();
		}
		else
		{
			// Fetch the ad so it is ready in the future
			Heyzap.HZInterstitialAd.Fetch();
		}
		
	}
	
	
	
	
	public void HideAdmobBanner()
	{
		
		if(banner!=null)
		{
			
			
			
			banner.HideAdmobBanner();
			
		}
		
		
	}
	
	public void showAdmobInter()
	{
		
		
		// Shows the loaded ad if there is one, then replaces it with a fresh request so a later
		// call has one loading.
		inter.ShowAdmobInter();	
		inter.RequestInterstitial();
		
	}
	
	
	public void ShowAdmobBanner()
	{
		
		if(banner!=null)
		{
			
			
			
			banner.ShowAdmobBanner();
			
		}
	}
	
	
	public void ShowUnityAd() {
		
		
		if (Advertisement.IsReady()) {
			Advertisement.Show();
		}
		
		Debug.Log ("ShowUnityAd");
	}
	
	
	
	
}
