// Stand-in for the Google Mobile Ads interstitial: no ad is drawn; it only records whether it was
// loaded, shown and destroyed.
namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public bool Loaded { get; private set; }

        public bool Shown { get; private set; }

        public bool Destroyed { get; private set; }

        public void LoadAd(AdRequest request)
        {
            if (!Destroyed)
                Loaded = true;
        }

        public bool IsLoaded()
        {
            return Loaded;
        }

        // Shows nothing unless an ad is loaded.
        public void Show()
        {
            if (Loaded)
                Shown = true;
        }

        public void Destroy()
        {
            Destroyed = true;
            Loaded = false;
            Shown = false;
        }
    }
}
