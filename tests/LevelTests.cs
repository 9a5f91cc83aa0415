/*
 * Plays whole levels through the host and checks them from the splash to the end: pickups, drop
 * tips, the progress bar, the level-complete and game-over panels, the review prompt and the
 * second chance. Play taps to start after the splash. Until then advances frames until the car
 * reaches a state such as a stop, a number of men dropped or level complete, so checks read the
 * game at that moment. Cash and level are read from PlayerPrefs, and several tests call
 * Program.Start to try another case. The properties look their objects up on each use, so they
 * follow the restarted instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    TargetWalker Car => Get<TargetWalker>("Car");
    ProgresBarControl Bar => Get<ProgresBarControl>("ProgresBarControl");
    GameOverPanelControl Over => Get<GameOverPanelControl>("GameOverPanelControl");
    GameObject Obstacle => Program.Find("Obstacle");

    [Fact]
    public void SplashShowsByScreenThenHomePanel_SkippedOnReload()
    {
        // At start the splash shows iPhoneSplash and SecondSplash, and after 4.5 seconds it is
        // gone and home shows. Reloading scene 0 skips the splash, and a 1536 by 2048 screen shows
        // iPadSplash instead.
        string first = Run("show");
        Assert.Contains("/CanvasSplash/iPhoneSplash", first);
        Assert.Contains("/CanvasSplash/SecondSplash", first);
        Assert.DoesNotContain("iPadSplash", first);
        string home = Run("wait 4.5", "show");
        Assert.DoesNotContain("/CanvasSplash", home);
        Assert.Contains("/GameCanvasControl/HomePanelControl/TapText/Text: TAP TO PLAY", home);

        SceneManager.LoadScene(0);
        Assert.DoesNotContain("/CanvasSplash", Run("wait 0.1", "show"));

        Program.Start(1536, 2048);
        string pad = Run("show");
        Assert.Contains("/CanvasSplash/iPadSplash", pad);
        Assert.DoesNotContain("iPhoneSplash", pad);
    }

    [Fact]
    public void LevelIsSetUp()
    {
        string screen = Run("wait 4.5", "show");
        // Each pickup line's IC sits at the position of the matching man in the car's list, in
        // order. Three location labels use names from the four listed, and the last destination
        // lies above every drop line. Three of the bar's five children are active, all in the idle
        // colour.
        var pickUps = All("PickUpLineControl").Select(g => g.GetComponent<PickUpLineControl>()).ToList();
        Assert.Equal(pickUps.Select(p => p.IC.transform.position), Car.MenToPickUpList.Select(m => m.transform.position));
        string[] names = { "Times Square", "Central Park", "Wall Street", "Broadway" };
        Assert.Equal(3, screen.Split('\n').Count(l => l.Contains("LocationControl/locationText: ") && names.Any(l.EndsWith)));
        var last = Get<LastDestinationControl>("LastDestinationControl");
        Assert.True(last.transform.position.y > All("DropLineControl").Max(d => d.transform.position.y));
        Assert.Contains("/LastDestinationControl/LocationName/locationText: Statue of Liberty", screen);
        Assert.Equal(3, Enumerable.Range(0, 5).Count(i => Bar.transform.GetChild(i).gameObject.activeSelf));
        Assert.All(Enumerable.Range(0, 3), i => Assert.Equal(Bar.idleColor, Bar.transform.GetChild(i).GetComponent<Image>().color));
        Assert.Equal(160f, Program.Find("GarageButton").GetComponent<Image>().rectTransform.anchoredPosition.x);
        Assert.Contains("VIPAccessText: VIP ACCESS", screen);
    }

    [Fact]
    public void TapStartsTheRunOnce()
    {
        // The tap hides home, turns the start indicator the drop colour and moves the car up. A
        // second tap during a pickup does not set the car running again.
        Play();
        Run("wait 1");
        Assert.False(Program.Find("HomePanelControl").activeSelf);
        Assert.Equal(Bar.DropColor, Bar.startLevelIndicator.color);
        Assert.True(Car.transform.position.y > 0);
        Until(() => Car.pickUpAction);
        Run("click GameCanvasControl OnTapToPlayButtonPressed", "wait 0.1");
        Assert.False(Car.m_running);
    }

    [Fact]
    public void CarPicksUpEachMan()
    {
        Play();
        ManController first = Car.MenToPickUpList[0];
        // The car stops level with the first man. Within a second the doors open and close, the
        // man is marked picked and faded to alpha 0, his bar slot turns the pickup colour, and the
        // car runs on. After three pickups the last popup names the final stop.
        Until(() => Car.stopAction);
        Assert.Equal(first.transform.position.y, Car.transform.position.y);
        string heard = Run("wait 1");
        Assert.Contains("sound: DoorOpen", heard);
        Assert.Contains("sound: DoorClose", heard);
        Assert.True(first.PickedByCar);
        Assert.Equal(Bar.PickUpColor, Bar.transform.GetChild(0).GetComponent<Image>().color);
        Assert.Equal(0f, first.GetComponent<SpriteRenderer>().color.a);
        Assert.True(Car.m_running);
        Until(() => Car.menPicked == 3);
        Assert.Equal("Statue of Liberty", Car.lastLocationPopUp.transform.GetChild(0).GetComponent<TMPro.TextMeshPro>().text);
    }

    [Fact]
    public void CarDropsAManForTips_InspireTextWraps()
    {
        var canvas = Get<GameCanvasControl>("GameCanvasControl");
        // The inspiration index is set to the last entry, so this drop shows the last line and the
        // index wraps to 0. The tip of 20..44 is counted both in saved cash and in the run total,
        // and the man walks to within 0.5 of his drop point.
        PlayerPrefs.SetInt("inspireTextIndex", canvas.InspirationTexts.Length - 1);
        string lastLine = canvas.InspirationTexts[^1];
        Play();
        ManController man = Car.MenToPickUpList[0];
        Until(() => Car.MenDropped == 1);
        int cash = PlayerPrefs.GetInt("Cash");
        Assert.InRange(cash, 20, 44);
        Assert.Equal(cash, canvas.CashCollectedInThisRun);
        Assert.Contains("/MoneyText(Clone): +$" + cash, Run("wait 0.5", "show"));
        Assert.Equal(lastLine + " <sprite=0>", man.transform.GetChild(0).GetChild(0).GetComponent<TMPro.TextMeshPro>().text);
        Assert.Equal(Bar.DropColor, Bar.transform.GetChild(0).GetComponent<Image>().color);
        Assert.Equal(0, PlayerPrefs.GetInt("inspireTextIndex"));
        Run("wait 1");
        Assert.False(man.walking);
        Assert.True((man.transform.position - man.ManDropPoint.transform.position).magnitude < 0.5f);
    }

    [Fact]
    public void LevelCompletes_ContinueLoadsTheNextLevel()
    {
        Play();
        // Three seconds after completion, the panel shows level 1, this run's cash and an
        // interstitial, and one game is counted. Continuing sets CurrentLevel to 2, keeps the cash
        // and returns the car to y 0.
        Until(() => Car.LevelComplete);
        string screen = Run("wait 3", "show");
        int cash = PlayerPrefs.GetInt("Cash");
        Assert.Contains("CompleteLevelText: LEVEL 1 COMPLETE", screen);
        Assert.Contains("CashEarnedText: $" + cash, screen);
        Assert.Contains("LevelCompleteButton/Text: TAP TO CONTINUE", screen);
        Assert.Contains("ad: Interstitial shown", screen);
        Assert.Equal(1, DeviceSupport.Instance.GamesPlayed);
        Run("click GameOverPanelControl OnLevelCOmpleteButtonPressed", "wait 0.1");
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(cash, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(0f, Car.transform.position.y);
        Assert.False(Car.LevelComplete);
    }

    [Fact]
    public void DropRule_FinalLevelTriplesTheLastTipWithFireworks()
    {
        // In this level the third drop pays a multiple of 3 from 60 to 132, three times the 20..44
        // range, and fireworks are active half a second later. After a restart with FinalorNormal
        // set to 2, the same drop pays an ordinary 20..44 tip and the last popup carries another
        // request.
        Play();
        Until(() => Car.MenDropped == 2);
        int before = PlayerPrefs.GetInt("Cash");
        Until(() => Car.MenDropped == 3);
        int tip = PlayerPrefs.GetInt("Cash") - before;
        Assert.True(tip % 3 == 0 && tip >= 60 && tip <= 132);
        Run("wait 0.5");
        Assert.Contains(Engine.Objects, g => g.name.StartsWith("FireWork") && g.activeInHierarchy);

        Program.Start(1080, 1920);
        Get<LastDestinationControl>("LastDestinationControl").FinalorNormal = 2;
        Play();
        Until(() => Car.MenDropped == 2);
        before = PlayerPrefs.GetInt("Cash");
        Until(() => Car.MenDropped == 3);
        Assert.InRange(PlayerPrefs.GetInt("Cash") - before, 20, 44);
        Assert.Equal("Take me to the post office", Car.lastLocationPopUp.transform.GetChild(0).GetComponent<TMPro.TextMeshPro>().text);
    }

    [Fact]
    public void ReviewRule_EveryTenthGameWhileNotGivenUnderThreeTimesOnline()
    {
        GameObject review = Program.Find("AndroidReviewPanel");
        // Hides the review panel, presses continue, and reports whether the panel came back.
        bool Opens()
        {
            review.SetActive(false);
            Over.OnLevelCOmpleteButtonPressed();
            return review.activeSelf;
        }
        // A saved count of 10 opens the prompt and records one showing. A count of 11 does not,
        // unless the next-session flag is set.
        PlayerPrefs.SetInt("GamesPlayed", 10);
        Assert.True(Opens());
        Assert.Equal(1, PlayerPrefs.GetInt("AndroidReviewAppearNum"));
        PlayerPrefs.SetInt("GamesPlayed", 11);
        Assert.False(Opens());
        DeviceSupport.Instance.showRateOnNextSession = true;
        Assert.True(Opens());
        // At 20, a session count of 4 holds the prompt back and leaves the flag set. With a
        // session count of 5 it is still blocked by having no network, by three showings already,
        // or by a review already given.
        PlayerPrefs.SetInt("GamesPlayed", 20);
        DeviceSupport.Instance.GamesPlayed = 4;
        Assert.False(Opens());
        Assert.True(DeviceSupport.Instance.showRateOnNextSession);
        DeviceSupport.Instance.GamesPlayed = 5;
        Run("net off");
        Assert.False(Opens());
        Run("net on");
        PlayerPrefs.SetInt("AndroidReviewAppearNum", 3);
        Assert.False(Opens());
        PlayerPrefs.SetInt("AndroidReviewAppearNum", 0);
        PlayerPrefs.SetInt("AndroidReviewGiven", 1);
        Assert.False(Opens());
    }

    [Fact]
    public void DoubleTipsForAVideo()
    {
        Play();
        Until(() => Car.LevelComplete);
        Run("wait 3");
        // Collecting double pays the run total once more, so a run of 60 leaves 120 saved. The
        // floating text shows 60, and two seconds later the earned figure reads 120. The button is
        // then disabled and its label faded to alpha 0.5.
        int run = Get<GameCanvasControl>("GameCanvasControl").CashCollectedInThisRun;
        string shown = Run("click GameOverPanelControl OnCollect2XbuttonPressed", "wait 0.5", "show");
        Assert.Contains("ad: RewardedVideo watched", shown);
        Assert.Equal(2 * run, PlayerPrefs.GetInt("Cash"));
        Assert.Contains("/MoneyText(Clone): +$" + run, shown);
        Assert.Contains("CashEarnedText: $" + 2 * run, Run("wait 2", "show"));
        Assert.False(Over.DoubleEarningButton.GetComponent<Button>().interactable);
        Assert.Equal(0.5f, Over.DoubleEarningButton.transform.GetChild(0).GetComponent<Text>().color.a);
    }

    [Fact]
    public void CrashOffersASecondChance_NoThanksRestartsTheLevel()
    {
        // With the obstacle on, the car crashes after the first drop and the second-chance panel
        // grows in. Its fill reads 0.5 to 0.9 a second later.
        Run("click Obstacle SetActive true");
        Play();
        Until(() => Over.SecondChancePanel.transform.localScale.x > 0.8f);
        Assert.False(Car.m_running);
        Assert.Equal(1, Car.MenDropped);
        Run("wait 1");
        Assert.InRange(Over.FillCircle.fillAmount, 0.5f, 0.9f);
        int cash = PlayerPrefs.GetInt("Cash");
        // Declining turns the button to restart and shows the cash so far. Restarting keeps level
        // 1 and clears the drops.
        string screen = Run("click GameOverPanelControl OnNoThanksButtonPressed", "wait 0.5", "show");
        Assert.Contains("LevelCompleteButton/Text: TAP TO RESTART", screen);
        Assert.Contains("RestartCollectedText: $" + cash, screen);
        Run("click GameOverPanelControl OnLevelCOmpleteButtonPressed", "wait 0.1");
        Assert.Equal(0, Car.MenDropped);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel", 1));
    }

    [Fact]
    public void SecondChanceRule_OnlyAfterADropWithAVideoReadyOnceALevel()
    {
        Run("click Obstacle SetActive true");
        Play();
        Until(() => Over.SecondChancePanel.transform.localScale.x > 0.8f);
        // Taking the second chance hides the panel and resumes the run. Moving the obstacle 2
        // units ahead forces a second crash, which goes straight to the button with the panel left
        // at scale 0.
        Run("wait 0.5", "click GameOverPanelControl OnSecondChanceButtonPressed", "wait 0.5");
        Assert.False(Over.gameObject.activeSelf);
        Assert.True(Car.m_running);
        Obstacle.transform.position = Car.transform.position + new Vector3(0, 2);
        Until(() => Over.LevelCompleteButton.activeSelf);
        Assert.Equal(0f, Over.SecondChancePanel.transform.localScale.x);

        // An obstacle at y 3 is hit before any drop, so no offer appears. Turning the network off
        // after a drop also suppresses it.
        Program.Start(1080, 1920);
        Run("click Obstacle SetActive true");
        Obstacle.transform.position = new Vector3(0, 3);
        Play();
        Until(() => Over.LevelCompleteButton.activeSelf);
        Assert.Equal(0f, Over.SecondChancePanel.transform.localScale.x);

        Program.Start(1080, 1920);
        Run("click Obstacle SetActive true");
        Play();
        Until(() => Car.MenDropped == 1);
        Run("net off");
        Until(() => Over.LevelCompleteButton.activeSelf);
        Assert.Equal(0f, Over.SecondChancePanel.transform.localScale.x);

        // Left unanswered, the offer runs out within 5.5 seconds and the restart screen shows.
        Program.Start(1080, 1920);
        Run("click Obstacle SetActive true");
        Play();
        Until(() => Over.SecondChancePanel.transform.localScale.x > 0.8f);
        Run("wait 5.5");
        Assert.Contains("TAP TO RESTART", Run("show"));
    }
}
