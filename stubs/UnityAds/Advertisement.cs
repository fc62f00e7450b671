// Stand-in for Unity Ads' Advertisement: ready once initialized, and logs and counts shows instead of playing ads.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        public static int ShowCount { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("Advertisement: Initialize " + gameId + (testMode ? " (test mode)" : ""));
        }

        // The ad loads at once, so it is ready as soon as the service is initialized.
        public static bool IsReady()
        {
            return isInitialized;
        }

        public static void Show()
        {
            if (!IsReady()) return;
            Debug.Log("Advertisement: Show");
            ShowCount++;
        }
    }
}
