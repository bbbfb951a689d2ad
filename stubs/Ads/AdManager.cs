// Stand-in for the game's ad service (AdManager): no ad network, a rewarded video is reported watched.
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public static class AdManager {
    public static bool isNoAds;
    public static bool isBannerShowing;

    public static void initialize() {
        isNoAds = ObscuredPrefs.GetBool("no_ads", false);
    }

    public static void showBanner(bool show) {
        isBannerShowing = show && !isNoAds;
    }

    public static bool showRewardedVideo(Action onWatched) {
        Console.WriteLine("[Ads] rewarded video watched");
        onWatched();
        return true;
    }
}
