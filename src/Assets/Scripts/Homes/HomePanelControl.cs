/*
 * Animates the home menu in and out with DOTween and refreshes its buttons from PlayerPrefs.
 * EnableHomePanel slides the side buttons in with staggered delays and starts a looping pulse on
 * the tap text. Both are tagged with ids that DiableHomePanel kills before it slides and fades
 * everything out and deactivates the object 0.5 s later. The button handlers play a click sound
 * and open the VIP panel, the leaderboard or the purchase loading panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HomePanelControl : MonoBehaviour
{
    public static HomePanelControl Instance;

    public Image[] LeftSideButtons;
    public Image[] RightSideButtons;

    public GameObject IndicatorPanel;

    public Image taptext;

    public GameObject VIPPanel;
    public Text VIPAccessText;
    public Button NoAdsButton;

    void Awake()
    {
        Instance = this;
    }

    public void EnableHomePanel()
    {
        Sequence sq = DOTween.Sequence();
        // Fades the text up over 1 s and down to half over 1 s, then yoyos forever; the id lets
        // DiableHomePanel stop it.
        sq.Append(taptext.DOFade(1, 1)).Append(taptext.DOFade(0.5f, 1)).SetLoops(-1, LoopType.Yoyo).SetId("TaptextAnimation");

        float delay = 0;
        // RightSideButtons is indexed with the left array's length, so it needs at least as many
        // entries. Each button adds 0.05 s, so with 3 pairs the delays run 0, 0.05 … 0.25.
        for (int i = 0; i < LeftSideButtons.Length; i++)
        {
            LeftSideButtons[i].rectTransform.DOAnchorPosX(160, 0.25f).SetDelay(delay).SetEase(Ease.OutBack).SetId("ButtonAppearAnimation");
            delay += 0.05f;

            RightSideButtons[i].rectTransform.DOAnchorPosX(-160, 0.25f).SetDelay(delay).SetEase(Ease.OutBack).SetId("ButtonAppearAnimation");
            delay += 0.05f;
        }

        CheckForButtonState();
    }

    public void DiableHomePanel()
    {
        // The appear tweens are killed first so they don't keep driving the same anchored X as the
        // exit tweens.
        DOTween.Kill("ButtonAppearAnimation");
        DOTween.Kill("TaptextAnimation");

        float delay = 0;
        for (int i = 0; i < LeftSideButtons.Length; i++)
        {
            LeftSideButtons[i].rectTransform.DOAnchorPosX(-160, 0.25f).SetDelay(delay).SetEase(Ease.InBack);
            LeftSideButtons[i].DOFade(0, 0.5f).SetDelay(delay);

            // A left button's first child is a container whose children each carry an Image that
            // fades with the button.
            if (LeftSideButtons[i].transform.childCount != 0)
            {
                foreach (Transform childButton in LeftSideButtons[i].transform.GetChild(0))
                {
                    childButton.GetComponent<Image>().DOFade(0, 0.5f).SetDelay(delay);
                }
            }
            delay += 0.05f;

            RightSideButtons[i].rectTransform.DOAnchorPosX(160, 0.25f).SetDelay(delay).SetEase(Ease.InBack);
            RightSideButtons[i].DOFade(0, 0.5f).SetDelay(delay);

            // On right buttons child 0 holds a Text label and child 1 the container of Image
            // children.
            if (RightSideButtons[i].transform.childCount != 0)
            {
                RightSideButtons[i].transform.GetChild(0).GetComponent<Text>().DOFade(0, 0.5f).SetDelay(delay);

                foreach (Transform childButton in RightSideButtons[i].transform.GetChild(1))
                {
                    childButton.GetComponent<Image>().DOFade(0, 0.5f).SetDelay(delay);
                }
            }
            delay += 0.05f;
        }

        taptext.DOFade(0, 0.25f);

        Invoke("DisableHomeScreen", 0.5f);
    }
    void DisableHomeScreen()
    {
        this.gameObject.SetActive(false);
    }
    public void OnVIPButtonPressed()
    {
        // GetInt returns 0 when the key is unset, so non-VIP players open the panel. For VIP
        // players the press does nothing, not even the sound.
        if (PlayerPrefs.GetInt("VIP") == 0)
        {
            AudioManager.Instance.playSFX("Button", 0.5f);
            VIPPanel.SetActive(true);
        }
    }
    public void OnLeaderBoardButtonPressed()
    {
        // The leaderboard opens only when the manager exists, but the click sound plays either
        // way.
        if (LeaderBoardManager.Instance)
        {
            LeaderBoardManager.Instance.showLeaderBoard();
        }

        AudioManager.Instance.playSFX("Button", 0.5f);
    }

    public void onNoAdsButtonPressed()
    {
        AudioManager.Instance.playSFX("Button", 0.5f);
        PurchaseHandler.Instance.EnableIAPLoadingPanel();
    }

    public void CheckForButtonState()
    {
        bool VIPState = PlayerPrefs.GetInt("IndicatorForVIP") == 1 ? true : false;
        int currentCash = PlayerPrefs.GetInt("Cash");

        // && binds tighter than ||, so the indicator shows when the VIP flag is 1, or when cash is
        // at least 1000 while some normal car is still locked. For example, 1200 cash with 10 cars
        // unlocked shows it.
        if (currentCash >= 1000 && !allNormalCarsUnlocked() || VIPState == true)
        {
            IndicatorPanel.SetActive(true);
        }
        else
        {
            IndicatorPanel.SetActive(false);
        }

        if (PlayerPrefs.GetInt("VIP") == 0)
        {
            VIPAccessText.text = "VIP ACCESS";
            VIPAccessText.fontSize = 52;
        }
        else
        {
            VIPAccessText.text = "VIP ACTIVATED";
            VIPAccessText.fontSize = 40;
        }

        if (AdController.Instance.isPremiumUser)
        {
            NoAdsButton.interactable = false;
        }
        else
        {
            NoAdsButton.interactable = true;
        }
    }
    bool allNormalCarsUnlocked()
    {
        int availableCar = 0;
        // Counts NormalCar keys 2 to 17 that are set to 1, skipping 0 and 1. Only when all 16 are
        // set is the result true.
        for (int i = 0; i < 18; i++)
        {
            if (PlayerPrefs.GetInt("NormalCar" + i.ToString()) == 1 && i != 0 && i != 1)
            {
                availableCar++;
            }
        }

        return availableCar == 16 ? true : false;
    }
}
