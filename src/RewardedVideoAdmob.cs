/*
 * Loads and shows a rewarded video through the Google Mobile Ads RewardBasedVideoAd singleton, and
 * reveals ReceivePanel once the user earns the reward. Start initializes the SDK, subscribes three
 * handlers and requests the first ad. Every load failure, every close and every show request asks
 * for another load. The reward handler only sets adSeen, and Update turns that flag into one panel
 * activation per reward. Load failure and close both clear CountdownTimer.timerPaused.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class RewardedVideoAdmob : MonoBehaviour
{
    
    public string AppID = "YOUR_ADMOB_APP_ID";
    public string AdUnitID = "YOUR_ADMOB_AD_UNIT_ID";
    private RewardBasedVideoAd rewardBasedVideo;
    public GameObject ReceivePanel;

    bool adSeen;
    void Start()
    {
        MobileAds.Initialize(AppID);
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;



        this.RequestRewardBasedVideo();

    }

    /// <summary>
    /// The singleton outlives this component, so the handlers are removed here so that it does not
    /// call back into a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        RewardBasedVideoAd.Instance.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        RewardBasedVideoAd.Instance.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        RewardBasedVideoAd.Instance.OnAdClosed -= HandleRewardBasedVideoClosed;
    }

    private void Update()
    {
        if (adSeen)
        {
            ReceivePanel.gameObject.SetActive(true);
            adSeen = false;
        }
    }

    private void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, AdUnitID);

    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        RequestRewardBasedVideo();
        Debug.Log("Rewarded Video Failed To Load");
        CountdownTimer.timerPaused = false;

    }


    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        RequestRewardBasedVideo();
        
        Debug.Log("Rewarded Video Closed");
        CountdownTimer.timerPaused = false;
    }
    

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {

        adSeen = true;
    }


    // This function is called when the user presses the watch ad button to watch the ad.
    public void UserOptToWatchAd()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }

        // A new load is requested both right after Show and when no ad was ready.
        RequestRewardBasedVideo();

    }

}
