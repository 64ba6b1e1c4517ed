// Stand-in for what the Google Mobile Ads banner and interstitial share: no ad is drawn; each
// only records whether it was loaded, shown and destroyed.
namespace GoogleMobileAds.Api
{
    public abstract class Ad
    {
        public bool Loaded { get; private set; }
        public bool Shown { get; protected set; }
        public bool Destroyed { get; private set; }

        public void LoadAd(AdRequest request)
        {
            if (!Destroyed)
                Loaded = true;
        }

        public void Destroy()
        {
            Destroyed = true;
            Loaded = false;
            Shown = false;
        }
    }
}
