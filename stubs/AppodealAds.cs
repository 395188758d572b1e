// Stand-in for the Appodeal ad SDK: only what AdManager calls and writes. Nothing is fetched:
// initialize marks the ad types it is given as loaded, and a shown ad plays through at once,
// calling the registered listener.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded(bool isPrecache);
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoClosed(bool finished);
        void onRewardedVideoFinished(int amount, string name);
    }
}

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int INTERSTITIAL = 1, BANNER = 2, REWARDED_VIDEO = 4, BANNER_BOTTOM = 8;
        // The ad types that are loaded, and so ready to show.
        public static int loaded;
        public static bool testing, bannerShown;
        static IInterstitialAdListener interstitialListener;
        static IRewardedVideoAdListener rewardedVideoListener;

        public static void setTesting(bool test) => testing = test;
        public static void initialize(string appKey, int adTypes) => loaded |= adTypes;
        public static bool isLoaded(int adType) => (loaded & adType) != 0;
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) => interstitialListener = listener;
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) => rewardedVideoListener = listener;

        public static void show(int adType)
        {
            if (adType == BANNER_BOTTOM)
            {
                bannerShown = true;
            }
            else if (adType == INTERSTITIAL)
            {
                interstitialListener?.onInterstitialShown();
                interstitialListener?.onInterstitialClosed();
            }
            else if (adType == REWARDED_VIDEO)
            {
                rewardedVideoListener?.onRewardedVideoShown();
                rewardedVideoListener?.onRewardedVideoFinished(1, "revive");
                rewardedVideoListener?.onRewardedVideoClosed(true);
            }
        }

        public static void hide(int adType)
        {
            if (adType == BANNER) bannerShown = false;
        }
    }
}
