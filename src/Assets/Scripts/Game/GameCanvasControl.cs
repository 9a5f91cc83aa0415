/*
 * Keeps the run's cash and switches from the home screen to play. Awake publishes the component as
 * Instance, which TargetWalker.GiveMoney uses to call updateCashAmount. That call adds to both
 * this run's tally and the saved "Cash" preference, then redraws CashText. ActivateGameCanvas
 * shows the home panel and starts the progress bar. The first tap-to-play hides the panel, starts
 * the bar and sets the car running; later taps do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCanvasControl : MonoBehaviour
{
    public static GameCanvasControl Instance;

    public enum CityName { New_York, Sydney, London, Paris, Egypt, Italy, Moscow, India, SanFrancisco, Brazil }
    public CityName City;
    public int cityInfoIndex;

    public string[] lastLocation = new string[11];
    public string[] InspirationTexts;
    public int[] inspireEmoji;
    public Sprite[] PickUpManSprite;

    public int CashCollectedInThisRun;
    public Text CashText;

    public HomePanelControl HomePanel;
    public ProgresBarControl ProgressBar;
    public TargetWalker Car;
    bool tapped;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CashText.text = "$" + PlayerPrefs.GetInt("Cash").ToString();
    }

    public void updateCashAmount(int amount)
    {
        CashCollectedInThisRun += amount;
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + amount);
        CashText.text = "$" + PlayerPrefs.GetInt("Cash").ToString();
    }

    public void ActivateGameCanvas()
    {
        HomePanel.EnableHomePanel();
        ProgressBar.StartProgressBarActivity();
    }

    public void OnTapToPlayButtonPressed()
    {
        if (tapped)
            return;
        tapped = true;
        HomePanel.DiableHomePanel();
        ProgressBar.startEndControl(true);
        Car.m_running = true;
    }
}
