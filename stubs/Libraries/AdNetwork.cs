// Stand-in for the ad network that AdManager drives (rewarded, interstitial, banner): plain; every ad is ready and shows at once.
using System;
using StandIn;

namespace AdNetwork
{
    public enum AdResult { Watched, Skipped, Failed }

    public static class Ads
    {
        /// <summary>How the next ad ends (a test may set Skipped or Failed); it applies to one ad, then returns to Watched.</summary>
        public static AdResult NextResult = AdResult.Watched;

        public static bool IsRewardedReady { get { return true; } }

        public static bool IsInterstitialReady { get { return true; } }

        public static void ShowRewarded(string placement, Action<AdResult> onClosed)
        {
            Show("rewarded", placement, onClosed);
        }

        public static void ShowInterstitial(string placement, Action<AdResult> onClosed)
        {
            Show("interstitial", placement, onClosed);
        }

        public static void ShowBanner()
        {
            Report.Service("ads", "banner shown");
        }

        public static void HideBanner()
        {
            Report.Service("ads", "banner hidden");
        }

        static void Show(string kind, string placement, Action<AdResult> onClosed)
        {
            AdResult result = NextResult;
            NextResult = AdResult.Watched;
            Report.Service("ads", kind + " " + placement + ": " + result.ToString().ToLowerInvariant());
            if (onClosed != null)
            {
                onClosed(result);
            }
        }
    }
}
