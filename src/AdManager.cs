/*
 * Keeps one ad controller alive across scene loads and sets up an interstitial when it starts. On
 * each later scene load, except the result and title scenes or when the player has removed ads, it
 * shrinks the main camera viewport and rescales the tagged canvas to leave a top strip for a
 * banner, creating the banner if none exists. Entering the game scene replaces the interstitial
 * with a newly loaded one for ShowInterstitial to display. Rewarded video goes through the
 * Advertisement API, and Update forces fullscreen every frame.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdManager : MonoBehaviour
{
    protected static AdManager sInstance = null;
    BannerView bannerView;
    InterstitialAd interstitial;

    int sh { get { return Screen.height; } }

    private string bannerId = "ca-app-pub-0000000000000000/0000000000";
    private string interstitialId = "ca-app-pub-0000000000000000/1111111111";

    void Awake()
    {
        // Marks the object persistent before the duplicate check, so only the copy that Instance
        // resolves to survives a reload; any other copy destroys itself.
        DontDestroyOnLoad(this.gameObject);
        if (this != Instance)
            Destroy(this.gameObject);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public static AdManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                // Caches the first AdManager found in the scene and returns null when none exists.
                sInstance = FindObjectOfType(typeof(AdManager)) as AdManager;
                if (sInstance == null)
                {
                    Debug.Log("Nothing");
                    return null;
                }
            }
            return sInstance;
        }
    }

    private void Start()
    {
        interstitial = new InterstitialAd(interstitialId);
        // Load an ad
        AdRequest req = new AdRequest.Builder().Build();
        interstitial.LoadAd(req);

        // This handler is registered once here and then runs on every scene load while this object
        // lives.
        SceneManager.sceneLoaded += delegate (UnityEngine.SceneManagement.Scene arg0, LoadSceneMode arg1)
        {
            if (
                arg0.buildIndex != (int)SceneType.RESULT &&
                arg0.buildIndex != (int)SceneType.TITLE &&
                !GameManager.Instance.Me.RemoveAds
            )
            {
                SetScreen();

                if (bannerView == null)
                    RequestBanner();
            }
            // The old interstitial is destroyed before being replaced, so each game scene shows a
            // freshly loaded ad.
            if (arg0.buildIndex == (int)SceneType.GAME)
            {
                // Load an ad
                interstitial.Destroy();
                interstitial = new InterstitialAd(interstitialId);
                interstitial.LoadAd(new AdRequest.Builder().Build());
            }
        };
    }

    public void RequestBanner()
    {
        bannerView = new BannerView(bannerId, AdSize.SmartBanner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        bannerView.Show();
    }

    public void RemoveBanner()
    {
        if (bannerView != null)
            bannerView.Destroy();
        Camera.main.rect = new Rect(new Vector2(0, 0), new Vector2(1, 1));
    }

    // Update is called once per frame
    void Update()
    {
        if (!Screen.fullScreen)
        {
            Screen.fullScreen = true;
        }
    }

    /// <summary>
    /// Picks a 32, 50 or 90 dp banner from the screen height in dp and converts it to pixels. For
    /// example, at 320 dpi and 1920 px, 720 dp is 1440 px, so the height is 90 × 2 = 180 px. If
    /// Screen.dpi is 0, every threshold is 0 and the result is 0.
    /// </summary>
    int CalculateBannerHeight()
    {
        int bannerHeight;

        // If the screen height is 400 device independent pixels or less
        if (sh <= 400 * Screen.dpi / 160f)
        {
            // Return 32 density independent pixels scaled to actual device pixels
            bannerHeight = Mathf.RoundToInt(32 * Screen.dpi / 160f);
        }
        // Otherwise if the screen height is 720 device independent pixels or less
        else if (sh <= 720 * Screen.dpi / 160f)
        {
            // Return 50 density independent pixels scaled to actual device pixels
            bannerHeight = Mathf.RoundToInt(50 * Screen.dpi / 160f);
        }
        else
        {
            // Return 90 density independent pixels scaled to actual device pixels
            bannerHeight = Mathf.RoundToInt(90 * Screen.dpi / 160f);
        }
        return bannerHeight;
    }

    public void SetScreen()
    {
        // Despite its name, this holds the height left below the banner. It is a float, so the
        // division on the next line is not truncated.
        float bannerHeight = sh - CalculateBannerHeight();
        // Leaves the camera anchored at the bottom. With 1920 px and a 180 px banner, 1740/1920 ≈
        // 0.906 of the screen is drawn, which frees the top strip.
        Camera.main.rect = new Rect(new Vector2(0, 0), new Vector2(1, bannerHeight / sh));
        // Scales the reference resolution up by the same ratio so the UI fits the shorter view:
        // 1920/1740 turns 720×1280 into about 794×1412. The object needs the "GameController" tag
        // and a CanvasScaler.
        GameObject.FindWithTag("GameController").GetComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1280) * sh / bannerHeight;
    }

    public void OnRewardAds(System.Action<ShowResult> result)
    {
        // When no video is ready, nothing is shown and the callback is never invoked.
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions { resultCallback = result };
            Advertisement.Show(options);
        }
    }

    public bool IsVideoReady
    {
        get { return Advertisement.IsReady(); }
    }

    public void ShowInterstitial()
    {
        // Start must have run first, since it creates the interstitial.
        interstitial.Show();
    }
}
