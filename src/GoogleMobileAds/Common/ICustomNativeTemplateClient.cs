/*
 * Gives access to a loaded custom-template native ad, whose assets are looked up by string key.
 */
using System.Collections.Generic;

// This is an abstraction of a native custom ad with Google's native templates.
namespace GoogleMobileAds.Common
{
    /// <summary>
    /// GetAvailableAssetNames lists the keys that GetText, GetImageByteArray and PerformClick
    /// accept.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Gets the native custom template ID for the CustomNativeTemplateAd.
        string GetTemplateId();

        // Returns the image as bytes for the given key.
        byte[] GetImageByteArray(string key);

        // Returns the available assets.
        List<string> GetAvailableAssetNames();

        // Returns the UTF8-encoded string for the given key.
        string GetText(string key);

        // Performs a click for the asset.
        void PerformClick(string assetName);

        // Records an impression for the native custom template ad.
        void RecordImpression();
    }
}
