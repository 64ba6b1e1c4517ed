// Stand-in for the Google Mobile Ads banner view: no ad is drawn; it only records whether it was
// loaded, shown and destroyed.
namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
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

        public void Show()
        {
            if (!Destroyed)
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
