/*
 * Defines what a platform-specific ad loader provides: one call to load an ad, with results
 * reported only through its two events.
 */
using System;

using GoogleMobileAds.Api;

// These are abstractions of the Google Mobile Ads API
// They are written agnostic to the platform and mediation network
namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Subscribe before calling LoadAd, because a handler added later misses any event already
    /// raised.
    /// </summary>
    public interface IAdLoaderClient
    {
        // OnAdFailedToLoad is called when an ad request failed.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // OnCustomNativeTemplateAdLoaded is called when a CustomNativeTemplateAd is received.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads a new ad.
        void LoadAd(AdRequest request);
    }
}
