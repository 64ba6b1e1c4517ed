/*
 * Defines the platform-neutral native express ad contract, which mirrors the banner one: create a
 * view, load into it, show, hide and destroy it, with events for loading, failure, opening,
 * closing and leaving the app.
 */
using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Create the view with one of the two CreateNativeExpressAdView overloads before LoadAd, show,
    /// hide or destroy, which act on that current view.
    /// </summary>
    public interface INativeExpressAdClient
    {
        // Raised when an ad is loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when an ad opened an overlay that covers the screen.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when the ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a new native express ad view with the given adSize and position.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a new native express ad view with the given adSize, x, and y.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        // Loads a new ad for the current ad view.
        void LoadAd(AdRequest request);

        // Shows the NativeExpressAdView on the screen.
        void ShowNativeExpressAdView();

        // Hides the NativeExpressAdView on the screen.
        void HideNativeExpressAdView();

        // Destroys the native express ad view.
        void DestroyNativeExpressAdView();
    }
}
