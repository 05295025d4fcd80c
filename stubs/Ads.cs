// Stand-ins for the ad SDKs, which reach no network: each is ready when its caller says so, and
// each ad shown is printed and kept in Ads.shown.
using System;
using System.Collections.Generic;

public static class Ads {
    public static List<string> shown = new List<string>();

    public static void Show(string ad) {
        Console.WriteLine("ad: " + ad);
        shown.Add(ad);
    }
}

public static class AppLovin {
    public static bool ready;
    public static bool IsIncentInterstitialReady() => ready;
    public static void ShowInterstitial() => Ads.Show("AppLovin interstitial");
    public static void PreloadInterstitial() { }
}

namespace UnityEngine.Advertisements {
    public static class Advertisement {
        public static bool ready;
        public static bool IsReady() => ready;
        public static void Show() => Ads.Show("UnityAds interstitial");
    }
}

namespace admob {
    public enum AdSize { MediumRectangle }

    public enum AdPosition { BOTTOM_LEFT, BOTTOM_RIGHT }

    public class Admob {
        static Admob instance = new Admob();
        public bool ready;
        public static Admob Instance() => instance;
        public bool isInterstitialReady() => ready;
        public void showInterstitial() => Ads.Show("AdMob interstitial");
        /// <summary>
        /// Loading leaves ready unchanged here; in the AdMob plugin a load fetches an ad, after
        /// which the interstitial reports ready.
        /// </summary>
        public void loadInterstitial() { }
        public void showBannerRelative(AdSize size, AdPosition position, int marginY, string name) => Ads.Show($"AdMob banner {size} {position}");
    }
}

namespace Heyzap {
    public static class HZInterstitialAd {
        public static bool ready;
        public static bool IsAvailable() => ready;
        public static void fetch() { }
        public static void show() => Ads.Show("Heyzap interstitial");
    }
}

namespace StartApp {
    public static class StartAppWrapper {
        public static void loadAd() { }
        public static void showAd() => Ads.Show("StartApp interstitial");
    }
}
