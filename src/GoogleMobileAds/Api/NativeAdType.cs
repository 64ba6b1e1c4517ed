/*
 * Declares the kinds of native ad; only a custom template kind exists.
 */
namespace GoogleMobileAds.Api
{
    // The type of the native ad.
    public enum NativeAdType
    {
        CustomTemplate,
    }
}
