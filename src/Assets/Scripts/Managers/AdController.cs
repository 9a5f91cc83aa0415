/*
 * A caller sets RewardType, and RewardCarId for CarVideo, before ShowRewardedVideo; the reward
 * event subscribed in OnEnable then dispatches on that string to the game-over panel or the
 * garage. A type matching none of the four gives nothing, and RewardType keeps its value after the
 * reward.
 */
using UnityEngine;

// Kept across scene loads: shows the ad network's interstitials and rewarded videos and gives
// the reward that RewardType names when a video was watched.
public class AdController : PersistentSingleton<AdController>
{
    public static bool isGameLoaded;

    public bool isPremiumUser;
    public bool DifferentRuleApplied;
    public float IntrestitialDelay = 30f;
    public string RewardType;
    public int RewardCarId;
    public string RewardedVideoAdUnit;
    public string InterstitialAdUnit;

    public bool RewardedVideoAvailable => MoPub.HasRewardedVideo(RewardedVideoAdUnit);

    void OnEnable()
    {
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
    }

    void OnDisable()
    {
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
    }

    void Start()
    {
        MoPub.InitializeSdk(RewardedVideoAdUnit);
    }

    public void ShowInterstitial()
    {
        if (isPremiumUser)
            return;
        MoPub.ShowInterstitialAd(InterstitialAdUnit);
        // Resetting AdTimer restarts the count of seconds since the last interstitial; premium
        // users neither see the ad nor reset it.
        TimerManager.Instance.AdTimer = 0f;
    }

    public void ShowRewardedVideo()
    {
        MoPub.ShowRewardedVideo(RewardedVideoAdUnit);
    }

    void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        if (RewardType == "Give2XMoney")
        {
            GameOverPanelControl.Instance.Give2XMoney();
        }
        else if (RewardType == "SecondChance")
        {
            GameOverPanelControl.Instance.gameObject.SetActive(false);
            // SecondChance hides the game-over panel and sets the car's m_running flag true again.
            GameOverPanelControl.Instance.Car.m_running = true;
        }
        else if (RewardType == "CarVideo")
        {
            GarageControl.Instance.OnReceivedCarReward(RewardCarId);
        }
        else if (RewardType == "GarageCash")
        {
            GarageControl.Instance.CashRewardedButton.GetComponent<RewardedVideoButtonControl>().GiveCash();
        }
    }
}
