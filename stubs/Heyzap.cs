// Stand-in for the Heyzap ad SDK (namespace Heyzap). An ad service is not rebuilt: after start, Fetch makes one ad
// available; Show of an available ad tells the listener "show", then "hide" (it is closed at once), and uses it up.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        internal static bool started;

        public static void start(string publisherId, int options)
        {
            started = true;
            Debug.Log("Heyzap started for " + publisherId);
        }

        public static void ShowMediationTestSuite() => Debug.Log("Heyzap mediation test suite");
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static AdDisplayListener listener;
        static bool available;

        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;

        public static void Fetch()
        {
            if (!HeyzapAds.started)
                return;
            available = true;
            listener?.Invoke("available", null);
        }

        public static bool IsAvailable() => available;

        public static void Show()
        {
            if (!available)
                return;
            available = false;
            Debug.Log("Heyzap interstitial ad shown");
            listener?.Invoke("show", null);
            listener?.Invoke("hide", null);
        }
    }
}
