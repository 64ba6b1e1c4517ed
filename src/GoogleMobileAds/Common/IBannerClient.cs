/*
 * Defines the platform-neutral banner contract: create a view, load ads into it, show or hide it,
 * and destroy it, with progress reported through five events.
 */
using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// A view must first be created with one of the CreateBannerView overloads, which differ only
    /// in placement by AdPosition or by x and y; LoadAd, show, hide and destroy act on that current
    /// view.
    /// </summary>
    public interface IBannerClient
    {
        // Raised when an ad is loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when an ad opened an overlay that covers the screen.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when the ad is closed
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a new banner view with the given adSize and position.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a new banner view with the given adSize, x, and y.
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        // Loads a new ad for the current ad view.
        void LoadAd(AdRequest request);

        // Shows the BannerView on the screen.
        void ShowBannerView();

        // Hides the BannerView on the screen.
        void HideBannerView();

        // Destroys the banner view.
        void DestroyBannerView();
    }
}
