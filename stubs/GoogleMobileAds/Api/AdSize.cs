// Stand-in for the Google Mobile Ads banner size: only the smart banner size.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static AdSize SmartBanner { get; } = new AdSize();

        private AdSize()
        {
        }
    }
}
