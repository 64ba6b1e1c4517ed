/*
 * Defines the platform-neutral interstitial contract: create the ad, load it, check it, show it
 * and destroy it, with progress reported through events.
 */
using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// IsLoaded lets a caller confirm a loaded ad before calling ShowInterstitial.
    /// </summary>
    public interface IInterstitialClient
    {
        // Raised when an ad is loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when an ad is shown.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when an ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates an interstitial ad.
        void CreateInterstitialAd(string adUnitId);

        // Loads a new ad for the current ad view.
        void LoadAd(AdRequest request);

        // Returns true if the ad has been loaded.
        bool IsLoaded();

        // Shows the interstitial.
        void ShowInterstitial();

        // Destroys the interstitial.
        void DestroyInterstitial();
    }
}
