/*
 * Runs the end-of-run panel. When the panel is enabled it waits a short delay, then shows one of
 * three views: a level-complete view, a timed second-chance offer backed by a rewarded video, or a
 * restart button. Update keeps the double-earnings button in step with rewarded-video availability
 * and runs the second-chance countdown, which falls through to the restart view when it expires or
 * the player declines. Opening the final button counts the game in PlayerPrefs and may show an
 * interstitial; pressing it may open a review panel and then reloads the active scene. OnDisable
 * hides everything again so the next enable starts from a blank panel.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverPanelControl : MonoBehaviour
{
	private void Awake()
	{
		// The static reference is overwritten on every Awake, so it points at the most recently
		// awakened panel.
		Instance = this;
	}

	private void OnEnable()
	{
		isRewardedVideoAvailable = AdController.Instance.RewardedVideoAvailable;
		// The fill shows the fraction of countdown left: with a max of 5 and a counter of 2, the
		// fill is (5 - 2) / 5 = 0.6.
		FillCircle.fillAmount = (SecondChanceMaxTime - SeceondChanceCounter) / SecondChanceMaxTime;
		float delay = 1.25f;
		if (Car.LevelComplete)
		{
			delay = 1.6f;
		}
		// A zero-length fade serves as a delayed callback: the panel's image alpha jumps to 0.75
		// after 1.25 s, or after 1.6 s when the level was completed.
		GetComponent<Image>().DOFade(0.75f, 0f).SetDelay(delay).OnComplete(() =>
		{
			GDPRConsentManager.Instance.EnablefixConsentAlertWindow();
			// A second chance is offered only if men were dropped, no offer was made yet and a
			// rewarded video is ready; otherwise the restart view opens at once.
			if (Car.LevelComplete)
			{
				this.OpenLevelCompleteButton(true);
			}
			else if (Car.MenDropped > 0 && !this.secondChanceTaken && AdController.Instance.RewardedVideoAvailable)
			{
				if (GCC.CashCollectedInThisRun > 0)
				{
					this.RestartCollectedText.text = "$" + GCC.CashCollectedInThisRun.ToString();
					this.RestartCollectedText.DOFade(1f, 0.25f);
					this.RestratEarnedText.DOFade(1f, 0.25f);
				}
				this.SecondChancePanel.transform.DOScale(0.9f, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
				{
					this.activateTimer = true;
					// These tweens carry ids so that OpenLevelCompleteButton and ResetPanel can
					// cancel the delayed No Thanks reveal by id before it plays.
					this.NoThanksButton.transform.GetChild(0).GetComponent<Text>().DOFade(1f, 0.5f).SetDelay(0.5f).SetId("NoThanksButtonFade");
					this.NoThanksButton.transform.DOScale(1f, 0f).SetDelay(0.5f).SetId("NoThanksButtonBig");
				});
				// This flag is set when the offer is shown, and ResetPanel leaves it untouched, so
				// the offer appears at most once for this component's lifetime.
				this.secondChanceTaken = true;
			}
			else
			{
				this.OpenLevelCompleteButton(false);
			}
			this.CashTextPanel.SetActive(true);
		});
	}

	private void OnDisable()
	{
		this.ResetPanel();
	}

	private void Update()
	{
		// Availability is polled every frame because an ad can finish loading while the panel is
		// open.
		this.isRewardedVideoAvailable = AdController.Instance.RewardedVideoAvailable;
		// Once the doubled reward has been collected, the button stays dimmed at half alpha and
		// cannot be pressed, whatever the ad availability.
		if (this.isRewardedVideoAvailable && !this.Money2XCollected)
		{
			this.DoubleEarningButton.GetComponent<Button>().interactable = true;
			this.DoubleEarningButton.transform.GetChild(0).GetComponent<Text>().DOFade(1f, 0f);
			this.DoubleEarningButton.transform.GetChild(1).GetComponent<Image>().DOFade(1f, 0f);
		}
		else
		{
			this.DoubleEarningButton.GetComponent<Button>().interactable = false;
			this.DoubleEarningButton.transform.GetChild(0).GetComponent<Text>().DOFade(0.5f, 0f);
			this.DoubleEarningButton.transform.GetChild(1).GetComponent<Image>().DOFade(0.5f, 0f);
		}
		if (this.activateTimer)
		{
			if (SettingsPanelControl.Instance.AudioOn)
			{
				this.ASContinue.enabled = true;
			}
			// The counter adds frame time, so the countdown lasts SecondChanceMaxTime seconds of
			// play. When it reaches the limit, the panel and button shrink away and the restart
			// view opens.
			this.SeceondChanceCounter += Time.deltaTime;
			this.FillCircle.fillAmount = (this.SecondChanceMaxTime - this.SeceondChanceCounter) / this.SecondChanceMaxTime;
			if (this.SeceondChanceCounter >= this.SecondChanceMaxTime)
			{
				this.activateTimer = false;
				this.SecondChancePanel.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
				this.NoThanksButton.transform.GetChild(0).GetComponent<Text>().DOFade(0f, 0.25f).OnComplete(() =>
				{
					this.NoThanksButton.transform.localScale = Vector3.zero;
					this.OpenLevelCompleteButton(false);
				});
				return;
			}
		}
		else
		{
			this.ASContinue.enabled = false;
		}
	}

	private void OpenLevelCompleteButton(bool levelComplete)
	{
		// Cancelling the tagged tweens stops a pending No Thanks reveal from popping up over the
		// final button.
		DOTween.Kill("NoThanksButtonFade");
		DOTween.Kill("NoThanksButtonBig");
		this.LevelCompleteButton.transform.localScale = Vector3.one;
		this.LevelCompleteButton.transform.GetChild(0).GetComponent<Text>().DOFade(1f, 0.25f);
		if (levelComplete)
		{
			this.LevelCompleteButton.transform.GetChild(0).GetComponent<Text>().text = "TAP TO CONTINUE";
			this.TipsEarnedPanel.transform.DOScale(0.9f, 0.25f).SetEase(Ease.OutBack);
			this.CashEarnedText.GetComponent<CashAnimation>().endValue = GCC.CashCollectedInThisRun;
			AudioManager.Instance.playSFX("MoneyCollect", 0.5f);
			this.DoubleEarningButton.transform.DOScale(0.9f, 0.25f).SetEase(Ease.OutBack);
			if (this.isRewardedVideoAvailable)
			{
				this.DoubleEarningButton.GetComponent<Button>().interactable = true;
				this.DoubleEarningButton.transform.GetChild(0).GetComponent<Text>().DOFade(1f, 0f);
				this.DoubleEarningButton.transform.GetChild(1).GetComponent<Image>().DOFade(1f, 0f);
			}
			else
			{
				this.DoubleEarningButton.GetComponent<Button>().interactable = false;
				this.DoubleEarningButton.transform.GetChild(0).GetComponent<Text>().DOFade(0.5f, 0f);
				this.DoubleEarningButton.transform.GetChild(1).GetComponent<Image>().DOFade(0.5f, 0f);
			}
			this.CompleteLevelText.DOFade(1f, 0.25f);
			// The label shows the stored level minus one; a stored CurrentLevel of 4 gives "LEVEL
			// 3 COMPLETE".
			this.CompleteLevelText.text = "LEVEL " + (PlayerPrefs.GetInt("CurrentLevel") - 1).ToString() + " COMPLETE";
		}
		else
		{
			if (GCC.CashCollectedInThisRun > 0)
			{
				this.RestartCollectedText.text = "$" + GCC.CashCollectedInThisRun.ToString();
				this.RestartCollectedText.DOFade(1f, 0.25f);
				this.RestratEarnedText.DOFade(1f, 0.25f);
			}
			this.LevelCompleteButton.transform.GetChild(0).GetComponent<Text>().text = "TAP TO RESTART";
		}
		this.LevelCompleteButton.SetActive(true);
		// The game count is kept twice: persistently in PlayerPrefs and per session on
		// DeviceSupport.
		int gamesPlayed = PlayerPrefs.GetInt("GamesPlayed");
		PlayerPrefs.SetInt("GamesPlayed", gamesPlayed + 1);
		DeviceSupport.Instance.GamesPlayed++;
		// Under the default rule, an interstitial shows once AdTimer reaches 10 or two games have
		// been played this session. Under the other rule, only the controller's IntrestitialDelay
		// threshold counts.
		if (!AdController.Instance.DifferentRuleApplied)
		{
			if (TimerManager.Instance.AdTimer >= 10f || DeviceSupport.Instance.GamesPlayed >= 2)
			{
				AdController.Instance.ShowInterstitial();
				return;
			}
		}
		else if (TimerManager.Instance.AdTimer >= AdController.Instance.IntrestitialDelay)
		{
			AdController.Instance.ShowInterstitial();
		}
	}

	public void OnCollect2XbuttonPressed()
	{
		if (AdController.Instance.RewardedVideoAvailable)
		{
			// The reward type string tags the request so the rewarded-video handler can tell which
			// reward to grant.
			AdController.Instance.RewardType = "Give2XMoney";
			AdController.Instance.ShowRewardedVideo();
		}
	}

	public void Give2XMoney()
	{
		this.Money2XCollected = true;
		this.DoubleEarningButton.transform.localScale = 0.9f * Vector3.one;
		this.DoubleEarningButton.GetComponent<Button>().interactable = false;
		this.DoubleEarningButton.transform.GetChild(0).GetComponent<Text>().DOFade(0.5f, 0f);
		this.DoubleEarningButton.transform.GetChild(1).GetComponent<Image>().DOFade(0.5f, 0f);
		// The run's cash is added once more here; the floating text then shows half of the run
		// value, so a value of 30 displays "+$15".
		this.GCC.updateCashAmount(this.GCC.CashCollectedInThisRun);
		this.CashEarnedText.GetComponent<CashAnimation>().endValue = this.GCC.CashCollectedInThisRun;
		AudioManager.Instance.playSFX("RewardedButton", 0.5f);
		ParticleSystem particleSystem = Instantiate(this.MoneyParticle);
		particleSystem.transform.position = this.DoubleEarningButton.transform.position;
		// A sorting order of 21 makes the particles draw after renderers with lower orders.
		particleSystem.GetComponent<Renderer>().sortingOrder = 21;
		TextMeshPro newMoneyText = Instantiate(this.MoneyText);
		newMoneyText.transform.position = this.DoubleEarningButton.transform.position;
		newMoneyText.text = "+$" + (this.GCC.CashCollectedInThisRun / 2).ToString();
		newMoneyText.DOFade(1f, 0.5f).OnComplete(() =>
		{
			newMoneyText.DOFade(0f, 0.25f).SetDelay(1f);
		});
		newMoneyText.transform.DOMoveY(newMoneyText.transform.position.y + 1.25f, 0.5f).SetEase(Ease.OutBack);
		if (SettingsPanelControl.Instance.VibrationOn)
		{
			iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
		}
	}

	/// <summary>
	/// ResetPanel restores scales, fades, the active states and the timer flag. It does not reset
	/// the counter, secondChanceTaken or Money2XCollected.
	/// </summary>
	public void ResetPanel()
	{
		DOTween.Kill("NoThanksButtonFade");
		DOTween.Kill("NoThanksButtonBig");
		this.SecondChancePanel.transform.localScale = Vector3.zero;
		this.NoThanksButton.transform.GetChild(0).GetComponent<Text>().DOFade(0f, 0f);
		this.NoThanksButton.transform.localScale = Vector3.zero;
		this.LevelCompleteButton.transform.localScale = Vector3.zero;
		this.LevelCompleteButton.transform.GetChild(0).GetComponent<Text>().DOFade(0f, 0f);
		this.LevelCompleteButton.SetActive(false);
		GetComponent<Image>().DOFade(0f, 0f);
		this.RestartCollectedText.DOFade(0f, 0f);
		this.RestratEarnedText.DOFade(0f, 0f);
		this.CashTextPanel.SetActive(false);
		this.activateTimer = false;
	}

	public void OnNoThanksButtonPressed()
	{
		// Stopping the timer first keeps Update from firing a second close-and-open sequence while
		// this one animates.
		this.activateTimer = false;
		this.SecondChancePanel.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack);
		this.NoThanksButton.transform.GetChild(0).GetComponent<Text>().DOFade(0f, 0.25f).OnComplete(() =>
		{
			this.NoThanksButton.transform.localScale = Vector3.zero;
			this.OpenLevelCompleteButton(false);
		});
	}

	public void OnLevelCOmpleteButtonPressed()
	{
		int gamesPlayed = DeviceSupport.Instance.GamesPlayed;
		int totalGamesPlayed = PlayerPrefs.GetInt("GamesPlayed");
		// When the total count is a multiple of 10 and exactly four games were played this
		// session, the prompt is only deferred: for example, total 20 with session 4 just sets the
		// flag. Total 30 with session 2, or a flag already set, can open the review panel.
		if (totalGamesPlayed % 10 == 0 && gamesPlayed == 4)
		{
			DeviceSupport.Instance.showRateOnNextSession = true;
		}
		else if (totalGamesPlayed % 10 == 0 || DeviceSupport.Instance.showRateOnNextSession)
		{
			int reviewAppearNum = PlayerPrefs.GetInt("AndroidReviewAppearNum");
			bool reviewGiven = PlayerPrefs.GetInt("AndroidReviewGiven") == 1;
			bool online = Application.internetReachability != NetworkReachability.NotReachable;
			// The review panel opens only if no review was recorded, it has appeared fewer than
			// three times and the device has a network connection.
			if (!reviewGiven && reviewAppearNum < 3 && online)
			{
				PurchaseHandler.Instance.OpenAndroidReviewPanel();
				PlayerPrefs.SetInt("AndroidReviewAppearNum", PlayerPrefs.GetInt("AndroidReviewAppearNum") + 1);
			}
			DeviceSupport.Instance.showRateOnNextSession = false;
		}
		// Reloading the active scene starts the next run, whatever the rating branch did.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void OnSecondChanceButtonPressed()
	{
		if (AdController.Instance.RewardedVideoAvailable)
		{
			AdController.Instance.RewardType = "SecondChance";
			AdController.Instance.ShowRewardedVideo();
		}
	}

	public static GameOverPanelControl Instance;

	public GameCanvasControl GCC;

	public TargetWalker Car;

	public GameObject SecondChancePanel;

	public GameObject NoThanksButton;

	public GameObject LevelCompleteButton;

	public Image FillCircle;

	/// <summary>
	/// Length of the countdown in seconds; it is also the divisor for the fill fraction.
	/// </summary>
	private float SecondChanceMaxTime = 5f;

	/// <summary>
	/// Seconds elapsed in the countdown. It is only ever increased here, so the fill set in
	/// OnEnable reflects any time already used.
	/// </summary>
	public float SeceondChanceCounter;

	/// <summary>
	/// Set once the second-chance panel has finished scaling in; cleared on expiry, on decline and
	/// on reset.
	/// </summary>
	private bool activateTimer;

	private bool secondChanceTaken;

	public Text CompleteLevelText;

	public Text CashEarnedText;

	public Image TipsEarnedPanel;

	public Image DoubleEarningButton;

	private bool isRewardedVideoAvailable;

	public ParticleSystem MoneyParticle;

	public TextMeshPro MoneyText;

	public GameObject CashTextPanel;

	public Text RestartCollectedText;

	public Text RestratEarnedText;

	/// <summary>
	/// Set by Give2XMoney; it stops Update from re-enabling the double-earnings button.
	/// </summary>
	private bool Money2XCollected;

	public AudioSource ASContinue;
}
