/*
 * Keeps a single banner ad across scene loads: the first instance persists and requests a top
 * banner, later copies destroy themselves, and the banner shows only in scene 0.
 */
using UnityEngine;
using GoogleMobileAds.Api;



public class AdmobBanner : MonoBehaviour
{
	
	
	private BannerView bannerView;
	public string bannerViewID;
	
	static bool created = false;
	
	
	void Awake()
	{		
		if(!created)
		{
			
			DontDestroyOnLoad(this.gameObject);
			RequestBanner();
			created = true;
		}
		else
		{
			DestroyImmediate(this.gameObject);
		}
		
		
		Debug.Log ("Awake");
		// A destroyed copy still reaches this check, but its bannerView is null, so Show and Hide
		// do nothing for it.
		if(Application.loadedLevel ==0)
		{
			ShowAdmobBanner();
			
		}
		else
		{
			HideAdmobBanner();
			
		}
		
		
		
	}
	
	void OnEnable () {
		
		
	}
	
	private void  RequestBanner()
	{
		
		bannerView = new BannerView (bannerViewID, AdSize.Banner, AdPosition.Top);
		AdRequest adrequest = new AdRequest.Builder ().Build ();
		
		bannerView.LoadAd(adrequest);
		
	}
	
	public void HideAdmobBanner()
	{
		
		if(bannerView != null)
		{
			bannerView.Hide();
		}
		
	}
	public void ShowAdmobBanner()
	{
		
		if(bannerView != null)
		{
			bannerView.Show();
		}
		
	}
	
	void Start () {
		Debug.Log("Start");
	}
	
	void Update () {
		
	}
}
