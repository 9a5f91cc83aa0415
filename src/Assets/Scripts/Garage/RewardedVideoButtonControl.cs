/*
 * Pressing starts a GarageCash rewarded video unless clicks are stopped or none is ready;
 * AdController's reward handler then calls GiveCash, adding amount to saved Cash and through
 * GiveDollar.
 */
using UnityEngine;

public class RewardedVideoButtonControl : GarageButtonControl
{
    public int amount = 100;

    public void OnRewardedVideoButtonPressed()
    {
        if (stopClickActivity || !AdController.Instance.RewardedVideoAvailable)
            return;
        AdController.Instance.RewardType = "GarageCash";
        AdController.Instance.ShowRewardedVideo();
    }

    public void GiveCash()
    {
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + amount);
        GarageControl.Instance.GiveDollar(amount);
    }
}
