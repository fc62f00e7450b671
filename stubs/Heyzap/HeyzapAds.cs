// Stand-in for Heyzap's HeyzapAds: records that the SDK was started and logs it.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static bool Started { get; private set; }

        public static void Start(string publisherId, int options)
        {
            Debug.Log("HeyzapAds: Start " + publisherId);
            Started = true;
        }
    }
}
