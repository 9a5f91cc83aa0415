/*
 * A car's button on a garage page. Represent hides the lock once unlocked and shows the frame when
 * chosen; on video cars it also shows the saved "VideoRemained"+CarId count, so a saved 3 reads "3
 * VIDEOS". A press is ignored while the garage blocks scrolling. An owned car, saved as 1 under
 * CarType+CarId, becomes the saved choice and every button redraws. A locked video car starts a
 * rewarded video tagged with its id. A locked VIP car opens the VIP panel if VIP isn't owned.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CarButtonControl : MonoBehaviour
{
    public int CarId;
    public int VideoRemained = 3; // videos to watch for a video car
    public SubGarageControl SGC;
    public GameObject LockImage;
    public GameObject SelectedFrame;
    public Text VideoText;

    public void Represent(bool unlocked, bool chosen)
    {
        LockImage.SetActive(!unlocked);
        SelectedFrame.SetActive(chosen);
        if (VideoText)
            VideoText.text = unlocked ? "" : PlayerPrefs.GetInt("VideoRemained" + CarId.ToString()).ToString() + " VIDEOS";
    }

    public void PlayUnlockAnimation()
    {
        AudioManager.Instance.playSFX("Unlock", 0.5f);
        transform.DOScale(1.2f, 0.2f).SetLoops(2, LoopType.Yoyo);
    }

    public void OnCarButtonPressed()
    {
        if (SGC.Garage.disableScrolling)
            return;
        AudioManager.Instance.playSFX("Button", 0.5f);
        if (PlayerPrefs.GetInt(SGC.CarType + CarId.ToString()) == 1)
        {
            PlayerPrefs.SetString("CarType", SGC.CarType);
            PlayerPrefs.SetInt("CarId", CarId);
            SGC.Garage.represetAllTheButtons();
        }
        else if (SGC.Video && AdController.Instance.RewardedVideoAvailable)
        {
            AdController.Instance.RewardType = "CarVideo";
            AdController.Instance.RewardCarId = CarId;
            AdController.Instance.ShowRewardedVideo();
        }
        else if (SGC.Legendary && PlayerPrefs.GetInt("VIP") == 0)
        {
            SGC.VIPPanel.SetActive(true);
        }
    }
}
