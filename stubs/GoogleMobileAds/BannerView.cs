// Stand-in for Google Mobile Ads' BannerView: loads at once and logs instead of showing a banner.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        string adUnitId;

        public bool IsLoaded { get; private set; }
        public bool IsShowing { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            IsLoaded = true;
        }

        public void Show()
        {
            Debug.Log("BannerView: Show " + adUnitId);
            IsShowing = true;
        }

        public void Hide()
        {
            Debug.Log("BannerView: Hide " + adUnitId);
            IsShowing = false;
        }
    }
}
