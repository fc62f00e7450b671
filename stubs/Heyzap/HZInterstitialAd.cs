// Stand-in for Heyzap's HZInterstitialAd: fetches at once and logs and counts shows instead of showing ads.
using UnityEngine;

namespace Heyzap
{
    public static class HZInterstitialAd
    {
        static bool available;

        public static int ShowCount { get; private set; }

        public static void Fetch()
        {
            available = true;
        }

        public static bool IsAvailable()
        {
            return available;
        }

        // Showing uses up the fetched ad; nothing is available until the next Fetch.
        public static void Show()
        {
            if (!available) return;
            Debug.Log("HZInterstitialAd: Show");
            ShowCount++;
            available = false;
        }
    }
}
