// Stand-in for the Google Mobile Ads interstitial (see Ad).
namespace GoogleMobileAds.Api
{
    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId)
        {
        }

        // Shows nothing unless an ad is loaded.
        public void Show()
        {
            if (Loaded)
                Shown = true;
        }
    }
}
