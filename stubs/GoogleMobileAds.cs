// Stand-in for the Google Mobile Ads plug-in (an ad service, not rebuilt): there is no network, so
// an ad loads at once, and showing it prints one line.
namespace GoogleMobileAds.Api {

    public class AdRequest {
        public class Builder {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show() => System.Console.WriteLine("interstitial ad shown (" + adUnitId + ")");
    }
}
