/*
 * Drives a horizontally scrolled garage screen split into sub-panels, each with a SubGarageControl
 * that is either a Normal, Video or Legendary category and holds car buttons. Awake gives every
 * sub-panel references back to this object, and OnEnable snaps the scroll to the panel holding the
 * saved car. After that, Update eases the ScrollRect toward SelectedSubPanelNumber whenever no
 * drag is in progress. ButtonAtivity runs on every such frame: it recolors the page indicators and
 * swaps the unlock banner only when the panel category differs from the one it last saw. A random
 * unlock freezes scrolling and input until EndOfCharacterUlock restores them, and video rewards
 * count down a per-car PlayerPrefs counter before unlocking.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class GarageControl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so a later garage instance would overwrite it.
    /// </summary>
    public static GarageControl Instance;

    public ScrollRect SR;
    public Image[] SubPanels;
    /// <summary>
    /// While true, Update stops easing so the user's drag alone moves the scroll position.
    /// </summary>
    public bool dragging;
    public int SelectedSubPanelNumber;
    /// <summary>
    /// The panel ButtonAtivity last ran for; comparing its category with the current one keeps the
    /// banner from re-animating on every frame.
    /// </summary>
    public int previousSubPanelNumber;

    public GameObject ScrollIndicators;
    public Color scrollOnColor;
    public Color scrollOffColor;

    public Image UnlockTypePanel;
    public Text UnlockTypeText;
    public Color NormalUnlockColor;
    public Color VideoUnlockColor;
    public Color legendarUnlockColor;

    public Button RandomUnLockButton;
    public Button CashRewardedButton;

    public SelectedCarPanelControl SCPC;
    /// <summary>
    /// Stays false until GotoDirectCurrentSeletedPanel runs, so Update does not ease toward panel 0
    /// before the first placement.
    /// </summary>
    public bool startComplete;
    public float savedHorizontalValue;
    /// <summary>
    /// Guards the long-device layout shifts so they are applied once; without it, each re-enable
    /// would move the panels another 50 units.
    /// </summary>
    bool longDeviceSet;
    public RectTransform TopPanel;
    public ParticleSystem MoneyParticle;
    public TextMeshPro MoneyText;

    public bool disableScrolling;
    public GameObject VIPPanel;
    public bool FirstMoveDone;
    public Button BackButton;

    private void Awake()
    {
        Instance = this;
        // Each sub-panel needs these references before RepresentButtonForFirstTime draws its
        // buttons.
        foreach(Image i in SubPanels)
        {
            i.GetComponent<SubGarageControl>().Garage = this;
            i.GetComponent<SubGarageControl>().SCPC = SCPC;
            i.GetComponent<SubGarageControl>().VIPPanel = VIPPanel;
            i.GetComponent<SubGarageControl>().RepresentButtonForFirstTime();
        }
    }

    private void OnEnable()
    {
        // OnDisable resets the scale to 1.25, so every opening tweens down from 1.25 to 1.1.
        transform.DOScale(1.1f, 0.25f);
        if (DeviceSupport.Instance.longDevice && !longDeviceSet)
        {
            longDeviceSet = true;
            
            SR.transform.localScale = 0.83f * Vector3.one;
            RectTransform rct = SCPC.GetComponent<RectTransform>();
            rct.anchoredPosition = new Vector2(rct.anchoredPosition.x, rct.anchoredPosition.y - 50f);

            rct = UnlockTypePanel.rectTransform;
            rct.anchoredPosition = new Vector2(rct.anchoredPosition.x, rct.anchoredPosition.y - 50f);

            TopPanel.anchoredPosition = new Vector2(TopPanel.anchoredPosition.x, TopPanel.anchoredPosition.y - 50f);

            RandomUnLockButton.GetComponent< RandomUnlockButtonControl>().InitialScale = 0.75f;
            rct = RandomUnLockButton.GetComponent<RectTransform>();
            rct.anchoredPosition = new Vector2(rct.anchoredPosition.x + 25f, rct.anchoredPosition.y);

            CashRewardedButton.GetComponent<RewardedVideoButtonControl>().InitialScale = 0.75f;
            rct = CashRewardedButton.GetComponent<RectTransform>();
            rct.anchoredPosition = new Vector2(rct.anchoredPosition.x - 25f, rct.anchoredPosition.y);

        }
        // Jumps to the saved car on the first opening or after the VIP flag is set; otherwise the
        // scroll position from the last visit is kept.
        if(PlayerPrefs.GetInt("IndicatorForVIP")==1 || !FirstMoveDone)
        {
            FirstMoveDone = true;
            GotoDirectCurrentSeletedPanel(GetSelectedCarPanelIndex());
        }
    }

    /// <summary>
    /// The VIP flag is one-shot: reading it here clears it, so the next call falls back to the
    /// saved car. IndexMin is inclusive and IndexMax exclusive. For example, with panel 0 covering
    /// 0–10, CarId 10 is tested against panel 1 instead.
    /// </summary>
    public int GetSelectedCarPanelIndex()
    {
        //check first if already moved to vip
        if (PlayerPrefs.GetInt("IndicatorForVIP") == 1)
        {
            PlayerPrefs.SetInt("IndicatorForVIP", 0);
            return SubPanels.Length - 1;
        }
        int Id = PlayerPrefs.GetInt("CarId");
        string CarType = PlayerPrefs.GetString("CarType");
        // Normal cars can sit on panel 0 or 1, video cars only on panel 2, and VIP cars always on
        // the last panel.
        if (CarType == "NormalCar")
        {
            var subGarage = SubPanels[0].GetComponent<SubGarageControl>();
            if (Id >= subGarage.IndexMin && Id < subGarage.IndexMax)
                return 0;

            subGarage = SubPanels[1].GetComponent<SubGarageControl>();
            if (Id >= subGarage.IndexMin && Id < subGarage.IndexMax)
                return 1;
        }
        else if (CarType == "VideoCar")
        {
            var subGarage = SubPanels[2].GetComponent<SubGarageControl>();
            if (Id >= subGarage.IndexMin && Id < subGarage.IndexMax)
                return 2;
        }
        else if (CarType == "VIPCar")
        {
            return SubPanels.Length - 1;
        }
        // Reached for an unknown type or an Id outside the checked ranges.
        return 0;
    }

    /// <summary>
    /// Acts only on a Normal panel. Scrolling, both unlock buttons and Back stay blocked until
    /// EndOfCharacterUlock is called.
    /// </summary>
    public void unlockRandomColor()
    {
        if (SubPanels[SelectedSubPanelNumber].GetComponent<SubGarageControl>().Normal)
        {
            SR.horizontal = false;
            disableScrolling = true;
            RandomUnLockButton.GetComponent<RandomUnlockButtonControl>().stopClickActivity = true;
            CashRewardedButton.GetComponent<RewardedVideoButtonControl>().stopClickActivity = true;
            BackButton.interactable = false;

            SubPanels[SelectedSubPanelNumber].GetComponent<SubGarageControl>().UnlockRandomCar();
        }
    }
    /// <summary>
    /// Reverses every lock that unlockRandomColor applied.
    /// </summary>
    public void EndOfCharacterUlock()
    {
        SR.horizontal = true;
        disableScrolling = false;
        RandomUnLockButton.GetComponent<RandomUnlockButtonControl>().stopClickActivity = false;
        CashRewardedButton.GetComponent<RewardedVideoButtonControl>().stopClickActivity = false;
        BackButton.interactable = true;
    }
    public void OnBackButtonPressed()
    {
        AudioManager.Instance.playSFX("Button", 0.5f);
        if (HomePanelControl.Instance)
            HomePanelControl.Instance.CheckForButtonState();
        // Deactivating the object triggers OnDisable, which resets the scale for the next opening.
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        transform.localScale = 1.25f * Vector3.one;
    }

    // Update is called once per frame
    void Update()
    {
        if (!dragging && startComplete)
        {
            LerpToButton();
        }
    }

    /// <summary>
    /// Maps the scroll position to a panel by splitting 0–1 into bands of half a step around each
    /// panel. With 5 panels the step is 0.25: panel 0 covers [0, 0.125), panel 2 covers [0.375,
    /// 0.625), and anything from 0.875 up falls through to panel 4.
    /// </summary>
    public int GetCurrentSubPanelNumber(bool smallSwipe, int direction)
    {
        float x = 1f / (SubPanels.Length - 1);
        float n = SR.horizontalNormalizedPosition;

        if (n <= 0)
            n = 0;
        if (n >= 1)
            n = 1;
        // A small swipe ignores the position and steps one panel in the given direction, clamped
        // to the first and last panel.
        if (smallSwipe)
        {
            int val = SelectedSubPanelNumber + direction;
            if (val >= SubPanels.Length - 1)
                return SubPanels.Length - 1;
            if(val<=0)
                return 0;
            return SelectedSubPanelNumber + direction;
        }
        for (int i = 0; i < SubPanels.Length - 1; i++)
        {
            float s1, s2;
            if(i==0)
            {
                s1 = 0f;
                s2 = x/2f;
            }
            else
            {
                s1 = i * x - x / 2;
                s2 = i * x + x / 2;
            }
            if (n >= s1 && n < s2)
                return i;
        }
        return SubPanels.Length - 1;
    }

    /// <summary>
    /// Sets the scroll position at once, with no easing. With 4 panels, panel 2 lands at 2/3. It
    /// also sets startComplete, which lets Update start easing.
    /// </summary>
    private void GotoDirectCurrentSeletedPanel(int selectedPanelNo)
    {
        SelectedSubPanelNumber = selectedPanelNo;
        float x = 1f / (SubPanels.Length - 1);

        float s = x * selectedPanelNo;
        if (s >= 1f)
            s = 1f;
        SR.horizontalNormalizedPosition = s;
        savedHorizontalValue = s;

        
        startComplete = true;

        // Only the last panel gets a full button refresh here.
        if(selectedPanelNo==SubPanels.Length-1)
            represetAllTheButtons();
        ButtonAtivity();
    }

    /// <summary>
    /// Indicator children are matched to panels by index, so their order must follow SubPanels.
    /// </summary>
    public void ButtonAtivity()
    {
        for (int j = 0; j < ScrollIndicators.transform.childCount; j++)
        {
            ScrollIndicators.transform.GetChild(j).GetComponent<Image>().color = scrollOffColor;
        }
        ScrollIndicators.transform.GetChild(SelectedSubPanelNumber).GetComponent<Image>().color = scrollOnColor;
        if (SubPanels[SelectedSubPanelNumber].GetComponent<SubGarageControl>().Normal)
        {
            // A Normal panel with no locked cars leaves nothing to unlock, so both buttons are
            // disabled.
            if (SubPanels[SelectedSubPanelNumber].GetComponent<SubGarageControl>().LockedCar.Count != 0)
            {
                RandomUnLockButton.gameObject.SetActive(true);
                CashRewardedButton.gameObject.SetActive(true);
            }
            else
            {

                RandomUnLockButton.GetComponent<RandomUnlockButtonControl>().DisableTheButton();
                CashRewardedButton.GetComponent<RewardedVideoButtonControl>().DisableTheButton();
            }
            // The banner fades out for 0.125 s and back in for 0.125 s while its color tweens over
            // the full 0.25 s. The text changes only once it is invisible.
            if (!SubPanels[previousSubPanelNumber].GetComponent<SubGarageControl>().Normal)
            {

                UnlockTypePanel.DOFade(0f, 0.125f).OnComplete(() => {
                    UnlockTypePanel.DOFade(1f, 0.125f);
                });
                UnlockTypePanel.DOColor(NormalUnlockColor, 0.25f);

                UnlockTypeText.DOFade(0f, 0.125f).OnComplete(() => {
                    UnlockTypeText.text = "UNLOCK FOR CASH";
                    UnlockTypeText.DOFade(1f, 0.125f);
                });
            }
        }
        else if (SubPanels[SelectedSubPanelNumber].GetComponent<SubGarageControl>().Video)
        {
            // Video and Legendary panels disable both buttons only on entering the category, since
            // the check is against the previous panel.
            if (!SubPanels[previousSubPanelNumber].GetComponent<SubGarageControl>().Video)
            {
                RandomUnLockButton.GetComponent<RandomUnlockButtonControl>().DisableTheButton();
                CashRewardedButton.GetComponent<RewardedVideoButtonControl>().DisableTheButton();

                UnlockTypePanel.DOFade(0f, 0.125f).OnComplete(() => {
                    UnlockTypePanel.DOFade(1f, 0.125f);
                });
                UnlockTypePanel.DOColor(VideoUnlockColor, 0.25f);

                UnlockTypeText.DOFade(0f, 0.125f).OnComplete(() => {
                    UnlockTypeText.text = "WATCH VIDEOS";
                    UnlockTypeText.DOFade(1f, 0.125f);
                });
            }
        }
        else if (SubPanels[SelectedSubPanelNumber].GetComponent<SubGarageControl>().Legendary )
        {
            if (!SubPanels[previousSubPanelNumber].GetComponent<SubGarageControl>().Legendary)
            {
                RandomUnLockButton.GetComponent<RandomUnlockButtonControl>().DisableTheButton();
                CashRewardedButton.GetComponent<RewardedVideoButtonControl>().DisableTheButton();

                UnlockTypePanel.DOFade(0f, 0.125f).OnComplete(() => {
                    UnlockTypePanel.DOFade(1f, 0.125f);
                });
                UnlockTypePanel.DOColor(legendarUnlockColor, 0.25f);

                UnlockTypeText.DOFade(0f, 0.125f).OnComplete(() => {
                    UnlockTypeText.text = "ELITE CARS";
                    UnlockTypeText.DOFade(1f, 0.125f);
                });
            }
        }

        // Must run last, so the next call compares against this panel.
        previousSubPanelNumber = SelectedSubPanelNumber;
    }

    /// <summary>
    /// Moves a 10 × deltaTime fraction of the remaining distance each frame. At 60 fps that is
    /// about a sixth, so the target is approached but only reached in the limit. ButtonAtivity then
    /// runs every frame without a drag.
    /// </summary>
    void LerpToButton()
    {
		float t = 1f / (SubPanels.Length - 1);
        float s = t * SelectedSubPanelNumber;
		if (s >= 1f)
			s = 1f;
        float toPos = Mathf.Lerp(SR.horizontalNormalizedPosition, s, 10f * Time.deltaTime);
        SR.horizontalNormalizedPosition = toPos;
        savedHorizontalValue = toPos;
        ButtonAtivity();
    }

    /// <summary>
    /// Each reward lowers the car's stored counter by one: 3 becomes 2 and only refreshes the
    /// buttons. Reaching exactly 0 marks the car unlocked, saves it as the current car and plays
    /// its unlock animation.
    /// </summary>
    public void OnReceivedCarReward(int CarId)
    {

        int videoremained = PlayerPrefs.GetInt("VideoRemained" + CarId.ToString());
        videoremained--;
        PlayerPrefs.SetInt("VideoRemained" + CarId.ToString(), videoremained);
        if (videoremained == 0)
        {
            PlayerPrefs.SetInt("VideoCar" + CarId.ToString(), 1);
            PlayerPrefs.SetString("CarType", "VideoCar");
            PlayerPrefs.SetInt("CarId", CarId);

            represetAllTheButtons();

            for (int i = 0; i < SubPanels.Length; i++)
            {
                if (SubPanels[i].GetComponent<SubGarageControl>().Video)
                {
                    for (int j = 0; j < SubPanels[i].GetComponent<SubGarageControl>().CarButtons.Length; j++)
                    {
                        if (SubPanels[i].GetComponent<SubGarageControl>().CarButtons[j].CarId == CarId)
                        {
                            SubPanels[i].GetComponent<SubGarageControl>().CarButtons[j].PlayUnlockAnimation();
                            // Stops at the first button with this CarId, so each reward animates
                            // at most one button.
                            return;
                        }
                    }
                }
            }
        }
        else
        {
            if (SettingsPanelControl.Instance.VibrationOn)
            {
                iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
            }
            represetAllTheButtons();
        }
    }

    /// <summary>
    /// Asks every sub-panel to redraw its buttons from the saved state.
    /// </summary>
    public void represetAllTheButtons()
    {
        foreach(var s in SubPanels)
            s.GetComponent<SubGarageControl>().RepresentAllButtons();
    }

    /// <summary>
    /// Plays only the reward sound, haptic and visuals at the cash button. The text fades in over
    /// 0.5 s, holds for 0.5 s, fades out over 0.25 s and is then destroyed, rising 1.25 units with
    /// an overshoot ease meanwhile.
    /// </summary>
    public void GiveDollar(int amount)
    {
        AudioManager.Instance.playSFX("RewardedButton", 0.5f);
        if (SettingsPanelControl.Instance.VibrationOn)
        {
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
        }
        ParticleSystem ps = Instantiate(MoneyParticle);
        ps.transform.position = CashRewardedButton.transform.position;
        ps.GetComponent<Renderer>().sortingOrder = 21;
        TextMeshPro newMoneyText = Instantiate(MoneyText);
        newMoneyText.transform.position = CashRewardedButton.transform.position;
        newMoneyText.text = "+$" + amount.ToString();
        newMoneyText.DOFade(1f, 0.5f).OnComplete(() => {
            newMoneyText.DOFade(0f, 0.25f).SetDelay(0.5f).OnComplete(() => {
                Destroy(newMoneyText.gameObject);
            });
        });
        newMoneyText.transform.DOMoveY(newMoneyText.transform.position.y + 1.25f, 0.5f).SetEase(Ease.OutBack);
    }
}
