// Stand-in for the Google Mobile Ads banner view (see Ad).
namespace GoogleMobileAds.Api
{
    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void Show()
        {
            if (!Destroyed)
                Shown = true;
        }
    }
}
