// Stand-in for Google Mobile Ads' InterstitialAd: loads at once and logs instead of showing an ad.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        string adUnitId;
        bool loaded;

        public bool IsShown { get; private set; }

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // Showing uses up the loaded ad; nothing shows until the next LoadAd.
        public void Show()
        {
            if (!loaded) return;
            Debug.Log("InterstitialAd: Show " + adUnitId);
            IsShown = true;
            loaded = false;
        }
    }
}
