using UnityEngine;

using GoogleMobileAds.Api;

/// <summary>
/// Keeps the ad clients alive across scene loads and routes a finished rewarded video to
/// UnityAdsManager using the pattern chosen at show time.
/// </summary>
public class AdmobManager : MonoBehaviour
{
    public string android_banner_id;

    public string ios_banner_id;

    public string android_interstitial_id;

    public string ios_interstitial_id;

    //////////////////////////리워드 광고/////////////////////////////
    private RewardBasedVideoAd rewardBasedVideo;//보상형 광고 설정

    //////////////////////// banner ad
    private BannerView bannerView;

    //////////////////////// insterstitial ad

    private InterstitialAd interstitialAd;
    
    /// <summary>
    /// Pattern waiting for the reward callback; -1 means no rewarded show is pending, and it is
    /// reset to -1 after each reward is passed on.
    /// </summary>
    private int RewardPattern= -1;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    public void Start()
    {
        RequestInterstitialAd();

        RequestInitRewarded();
    }

    /// <summary>
    /// Called once, from Start: each call adds another set of handlers to the shared
    /// RewardBasedVideoAd instance, so a close only requests the next video.
    /// </summary>
    public void RequestInitRewarded()
    {
        // RewardBasedVideoAd.Instance is a shared singleton, so the handlers attach to the same
        // object each time.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        this.RequestRewardedVideo();
    }

    private void RequestRewardedVideo()
    {
        // The ad unit id here is a literal, not the inspector fields above.
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        AdRequest request = new AdRequest.Builder().AddTestDevice("SIMULATOR")        // My test device.
                                                    .AddTestDevice("TEST_DEVICE_ID_1")  // My test device.
                                                    .AddTestDevice("TEST_DEVICE_ID_2")  // My test device.
                                                    .AddTestDevice("TEST_DEVICE_ID_3")  // My test device.  
                                                    .AddTestDevice("TEST_DEVICE_ID_4")  // My test device.
                                                    .Build();

        this.rewardBasedVideo.LoadAd(request, adUnitId);

    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleRewardBasedVideoFailedToLoad event received with message: "
                            + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    /// <summary>
    /// The video has to be loaded again before it can be shown a second time.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        RequestRewardedVideo();//한번 쓰고난 인스턴스는 다시 load해야해서 닫히면 Load 다시 해줌..
        print("HandleRewardBasedVideoClosed event received");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);

        // Rewards are dropped if no UnityAdsManager object exists in the current scene.
        if (GameObject.Find("UnityAdsManager"))
        {
            GameObject.Find("UnityAdsManager").GetComponent<UnityAdsManager>().rewardedPattern(RewardPattern);
        }
        // Cleared so a later reward without a new ShowADReward does not repeat the old pattern.
        RewardPattern = -1;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    /////////////////리워드 광고를 보여주는 함수 --> 광고 보여줌.
    public void ShowADReward(int pattern)
    {
        // If nothing is loaded the call does nothing and the pattern is not stored, so no reward
        // follows.
        if (this.rewardBasedVideo.IsLoaded())
        {
            RewardPattern = pattern;
            this.rewardBasedVideo.Show();
        }
    }

    //////insterstitial 광고
    private void RequestInterstitialAd()
    {
        // The iOS id on iOS, else the Android id.
        string adUnitId = string.Empty;
        adUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? this.ios_interstitial_id : this.android_interstitial_id;

        this.interstitialAd = new InterstitialAd(adUnitId);

        AdRequest request = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_1")  // My test device.
                                                    .AddTestDevice("TEST_DEVICE_ID_2")  // My test device.
                                                    .AddTestDevice("TEST_DEVICE_ID_4")  // My test device.
                                                    .Build();

        this.interstitialAd.LoadAd(request);
        // The handler is attached to the freshly created ad, so each replacement ad gets exactly
        // one close handler.
        this.interstitialAd.OnAdClosed += HandleOnInterstitialAdClosed;
    }

    public void HandleOnInterstitialAdClosed(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleOnInterstitialAdClosed event received.");
        // The closed ad is destroyed before a new one is requested, since an interstitial cannot
        // be shown twice.
        this.interstitialAd.Destroy();
        RequestInterstitialAd();
    }
    /////////insterstitial 광고를 보여주는 함수 -- > 광고 보여줌.
    public void ShowInterstitialAd()
    {
        // When not ready, this call only swaps in a fresh load and shows nothing; the caller must
        // try again later.
        if (!this.interstitialAd.IsLoaded())
        {
            this.interstitialAd.Destroy();
            RequestInterstitialAd();
            Debug.Log("LoadAdmob!! _ In ShowInterstitialAd");
            return;
        }
        this.interstitialAd.Show();
    }

    ////-------------------먼저 interstitial구해서 쌓아두기
    //////----> 필요할 때 광고 보여줄 수 있도록

    public void InitialAdsBeforeShow()
    {
        if (!this.interstitialAd.IsLoaded())
        {
            this.interstitialAd.Destroy();
            RequestInterstitialAd();
            Debug.Log("LoadAdmob!! _ Before ShowAds");
            return;
        }
    }

}
