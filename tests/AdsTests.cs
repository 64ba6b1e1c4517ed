/*
 * Checks three things: AdManager loads, replaces and shows its interstitial; the banner appears on
 * every screen after sign-in; and the banner shrinks the camera and rescales the canvas to make
 * room. The ad objects are read from AdManager's private fields by reflection.
 */
using System.Reflection;
using Firebase.Auth;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// GetField returns null for a missing name, so renaming either field makes this throw a
    /// NullReferenceException instead of failing an assertion.
    /// </summary>
    static T Ad<T>(string field) =>
        (T)typeof(AdManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AdManager.Instance);

    /// <summary>
    /// Read from the CanvasScaler on the object tagged GameController.
    /// </summary>
    static Vector2 Resolution => GameObject.FindWithTag("GameController").GetComponent<CanvasScaler>().referenceResolution;

    [Fact]
    public void AnInterstitialIsLoadedAtStartReloadedForMultiPlayAndShown()
    {
        Play.SignedIn();
        var first = Ad<InterstitialAd>("interstitial");
        Assert.True(first.Loaded);
        Play.Do("call GameManager.GoToMultiPlay");
        var second = Ad<InterstitialAd>("interstitial");
        // Going to MultiPlay destroys the first interstitial and loads a new one in its place.
        Assert.True(first.Destroyed);
        Assert.True(second.Loaded);
        Play.Do("call AdManager.ShowInterstitial");
        Assert.True(second.Shown);
    }

    [Fact]
    public void EveryScreenButSignInHasABannerAndIsResizedForIt()
    {
        Host.Start();
        Assert.Null(Ad<BannerView>("bannerView"));
        // Before sign-in there is no banner, and the camera uses the full height.
        Assert.Equal(1f, Camera.main.rect.height);
        Play.SignUp("Bob", "bob@mail.com");
        Play.Do("set email_Input.text bob@mail.com", "set password_Input.text secret1", "call AuthGui.OnLogin");
        var banner = Ad<BannerView>("bannerView");
        Assert.True(banner.Loaded && banner.Shown);
        foreach (string scene in new[] { "Main", "Shop", "MultiPlay" })
        {
            if (scene != "Main")
                Play.Do("call GameManager.GoTo" + scene);
            Assert.Equal(scene, Play.Scene);
            // 1280 pixels less a 100-pixel banner.
            Assert.Equal(1180 / 1280f, Camera.main.rect.height, 4);
            // The reference resolution grows by 1280 / 1180, about 1.0847, giving about 781.0 by
            // 1388.5.
            Assert.Equal(new Vector2(720, 1280) * 1280 / 1180f, Resolution);
            // The same banner is kept across scene loads rather than created again.
            Assert.Same(banner, Ad<BannerView>("bannerView"));
        }
    }

    [Fact]
    public void AUserWithoutAdsGetsNoBanner()
    {
        Host.Start();
        Play.SignUp("Bob", "bob@mail.com");
        // The flag is written after sign-up, once the account exists, and before sign-in reads it.
        Play.Write("users/" + FirebaseAuth.DefaultInstance.CurrentUser.UserId + "/RemoveAds", "true");
        Play.Do("set email_Input.text bob@mail.com", "set password_Input.text secret1", "call AuthGui.OnLogin");
        Assert.Equal("Main", Play.Scene);
        Assert.Null(Ad<BannerView>("bannerView"));
        // Neither the camera nor the canvas is changed, so both keep their unscaled values.
        Assert.Equal((1f, new Vector2(720, 1280)), (Camera.main.rect.height, Resolution));
    }
}
