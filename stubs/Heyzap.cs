// Stand-in for the Heyzap ad service: no ads are fetched or shown. A fetched rewarded ad is there at
// once, and showing it plays as a viewer who watches to the end; an interstitial is only printed.
using UnityEngine;

namespace Heyzap
{
    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static AdDisplayListener listener;
        static bool available;

        public static void SetDisplayListener(AdDisplayListener adListener) { listener = adListener; }
        public static void Fetch() { available = true; }
        public static bool IsAvailable() { return available; }

        public static void Show()
        {
            available = false;
            listener?.Invoke("show", "");
            Debug.Log("Rewarded ad played (time scale " + Time.timeScale + ", volume " + AudioListener.volume + ")");
            listener?.Invoke("hide", "");
        }
    }

    public static class HZInterstitialAd
    {
        public static void Show() { Debug.Log("Interstitial ad shown"); }
    }
}
