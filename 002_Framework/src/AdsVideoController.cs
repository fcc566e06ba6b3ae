using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The game's wrapper of the ad networks (AdMob first, Unity Ads when AdMob has no video). It lives
/// across scenes. A finished rewarded video calls the success handler of the screen that asked,
/// found under the root it passed: CollectX2Success, WatchVideoSuccessCollect or WatchVideoSuccess.
/// </summary>
public class AdsVideoController : MonoBehaviour
{
    public static AdsVideoController singleton;
    public static InterstitialAd interstitial;
    public static RewardBasedVideoAd rewardBasedVideo;

    const string idInterstitial = "interstitial";
    const string idRewardVideo = "rewardedVideo";
    const string idUnityAds = "unityAds";

    /// <summary>The screen root and its handler that the playing video rewards.</summary>
    static Transform rootReward;
    static string handlerReward;

    void Awake()
    {
        singleton = this;
        DontDestroyOnLoad(gameObject);
        Advertisement.Initialize(idUnityAds);
        RequestInterstitial();
        RequestRewardBasedVideo();
    }

    public static void RequestInterstitial()
    {
        interstitial = new InterstitialAd(idInterstitial);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public static void RequestRewardBasedVideo()
    {
        if (rewardBasedVideo == null)
        {
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        }
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), idRewardVideo);
    }

    /// <summary>Double the daily login reward (DailyRewards).</summary>
    public static void ShowAdsDoubleReward(Transform root)
    {
        ShowRewardVideo(root, "CollectX2Success");
    }

    /// <summary>One playtime gift of DailyCollectDialog.</summary>
    public static void ShowAdsDailyCollect(Transform root)
    {
        ShowRewardVideo(root, "WatchVideoSuccessCollect");
    }

    /// <summary>The ad gift of DailyCollectDialog.</summary>
    public static void ShowAdsDaily(Transform root)
    {
        ShowRewardVideo(root, "WatchVideoSuccess");
    }

    static void ShowRewardVideo(Transform root, string handler)
    {
        rootReward = root;
        handlerReward = handler;
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else if (Advertisement.IsReady(idRewardVideo))
        {
            Advertisement.Show(idRewardVideo, new ShowOptions { resultCallback = HandleShowResult });
        }
        else
        {
            RequestRewardBasedVideo();
        }
    }

    static void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        RewardSuccess();
        RequestRewardBasedVideo();
    }

    static void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            RewardSuccess();
        }
    }

    /// <summary>Calls the handler on every object under the root that has it (the screen that asked).</summary>
    static void RewardSuccess()
    {
        if (rootReward == null)
        {
            return;
        }
        Debug.Log("Ad finished: " + handlerReward);
        foreach (Transform t in rootReward.GetComponentsInChildren<Transform>())
        {
            t.SendMessage(handlerReward);
        }
        rootReward = null;
    }

    /// <summary>A short notice under the parent. The two numbers pick the notice's look and icon, which blank art does not show.</summary>
    public void ShowNotifice(string text, int type, int idIcon, Transform parent)
    {
        GameManager.ShowNotification(text, parent);
    }
}
