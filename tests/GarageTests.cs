/*
 * Drives the garage screen through the host's text commands and checks paging, unlocking and the
 * saved preferences behind them. Each test opens the garage with OpenGarage, then issues click,
 * drag and wait commands and reads either the printed screen or fields of the garage component.
 * PlayerPrefs carries state both ways: tests write cash, ownership flags or the chosen car to
 * stage a case, then read them back to check the effect. Program.Start can be called again
 * mid-test to restart at another screen size. The Garage property looks the object up on every
 * use, so it follows the new instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : GameTest
{
    GarageControl Garage => Get<GarageControl>("GarageControl");

    /// <summary>
    /// The 4.5-second wait lets the splash pass before the garage is switched on. One more second
    /// passes before the screen is printed, and that printed text is returned.
    /// </summary>
    string OpenGarage() => Run("wait 4.5", "click GarageControl SetActive true", "wait 1", "show");

    [Fact]
    public void GarageOpensOnTheChosenCarsPage_SwipesBetweenPages()
    {
        // On a fresh start with no car chosen, the garage opens on page 0, whose unlock label is
        // cash.
        Assert.Contains("UnlockTypeText: UNLOCK FOR CASH", OpenGarage());
        Assert.Equal(0, Garage.SelectedSubPanelNumber);
        // Pages run 0 to 3, so a drag to 0.66 settles on page 2 (two thirds) and stays within a
        // hundredth of it. Only the indicator at child index 2 takes the on colour.
        string page2 = Run("drag ScrollRect 0.66", "wait 1", "show");
        Assert.Equal(2, Garage.SelectedSubPanelNumber);
        Assert.InRange(Garage.SR.horizontalNormalizedPosition, 0.66f, 0.67f);
        Assert.Equal(Garage.scrollOnColor, Garage.ScrollIndicators.transform.GetChild(2).GetComponent<Image>().color);
        Assert.Equal(Garage.scrollOffColor, Garage.ScrollIndicators.transform.GetChild(0).GetComponent<Image>().color);
        Assert.Contains("UnlockTypeText: WATCH VIDEOS", page2);
        Assert.Equal(Garage.VideoUnlockColor.ToString(), Garage.UnlockTypePanel.color.ToString());
        // Drags to 0.9 and 0.1 settle on pages 3 and 0, and each page has its own unlock label.
        Assert.Contains("UnlockTypeText: ELITE CARS", Run("drag ScrollRect 0.9", "wait 1", "show"));
        Assert.Contains("UnlockTypeText: UNLOCK FOR CASH", Run("drag ScrollRect 0.1", "wait 1", "show"));

        // Restarting at 1125 by 2436 with the VIP flag set opens the garage on page 3 and consumes
        // the flag. At this size the scroll view is scaled to 0.83 and, after a reopen, the top
        // panel sits at y 750.
        Program.Start(1125, 2436);
        PlayerPrefs.SetInt("IndicatorForVIP", 1);
        OpenGarage();
        Assert.Equal(3, Garage.SelectedSubPanelNumber);
        Assert.Equal(0, PlayerPrefs.GetInt("IndicatorForVIP"));
        Assert.Equal(0.83f, Garage.SR.transform.localScale.x);
        Run("click GarageControl OnBackButtonPressed", "click GarageControl SetActive true", "wait 1");
        Assert.Equal(750f, Garage.TopPanel.anchoredPosition.y);
    }

    [Fact]
    public void RandomUnlockForCash()
    {
        OpenGarage();
        // With 999 cash the press changes nothing, while exactly 1000 is spent in full. The random
        // unlock therefore costs 1000.
        PlayerPrefs.SetInt("Cash", 999);
        Run("click RandomUnlockButtonControl OnRandomUnlockButtonPressed");
        Assert.Equal(999, PlayerPrefs.GetInt("Cash"));
        PlayerPrefs.SetInt("Cash", 1000);
        Run("click RandomUnlockButtonControl OnRandomUnlockButtonPressed");
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
        // While the unlock runs, scrolling and the back button are locked. A drag then leaves the
        // position at 0 and is not recorded as dragging.
        Assert.True(Garage.disableScrolling);
        Assert.False(Garage.BackButton.interactable);
        Run("drag ScrollRect 0.66");
        Assert.Equal(0f, Garage.SR.horizontalNormalizedPosition);
        Assert.False(Garage.dragging);
        // After a second the picked car is saved and selected: an id the test accepts in 2..8, its
        // NormalCar flag set to 1 and the type NormalCar. The locks are released.
        Run("wait 1");
        int id = PlayerPrefs.GetInt("CarId");
        Assert.InRange(id, 2, 8);
        Assert.Equal(1, PlayerPrefs.GetInt("NormalCar" + id));
        Assert.Equal("NormalCar", PlayerPrefs.GetString("CarType"));
        Assert.False(Garage.disableScrolling);
        Assert.True(Garage.BackButton.interactable);

        // Owning cars 2 to 7 while 8 stays locked leaves 8 as the pick. represetAllTheButtons is
        // called directly so the buttons reread these flags. Once 8 is taken, the random-unlock
        // and cash-reward buttons are both hidden.
        for (int i = 2; i < 8; i++)
            PlayerPrefs.SetInt("NormalCar" + i, 1);
        PlayerPrefs.SetInt("NormalCar8", 0);
        PlayerPrefs.SetInt("Cash", 1000);
        Garage.represetAllTheButtons();
        Run("click RandomUnlockButtonControl OnRandomUnlockButtonPressed", "wait 1.5");
        Assert.Equal(8, PlayerPrefs.GetInt("CarId"));
        Assert.False(Garage.RandomUnLockButton.gameObject.activeSelf);
        Assert.False(Garage.CashRewardedButton.gameObject.activeSelf);
    }

    [Fact]
    public void CashForAVideo()
    {
        OpenGarage();
        // One rewarded video on a fresh start adds 100 cash and shows a floating +$100, alongside
        // the ad and sound lines.
        string shown = Run("click RewardedVideoButtonControl OnRewardedVideoButtonPressed", "wait 0.5", "show");
        Assert.Contains("ad: RewardedVideo watched", shown);
        Assert.Contains("sound: RewardedButton", shown);
        Assert.Contains("/MoneyText(Clone): +$100", shown);
        Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void VideoCarUnlocksAfterItsVideos_VIPAndUnlockedCars()
    {
        OpenGarage();
        // Each press on VideoCar1 counts one video. The first leaves 2 to go and the second still
        // leaves the car locked. The third plays the unlock sound, sets the flag to 1 and makes
        // the car the chosen one, type VideoCar and id 1.
        string first = Run("click VideoCar1 OnCarButtonPressed", "show");
        Assert.Contains("haptic: ImpactLight", first);
        Assert.Contains("VideoCar1/VideoText: 2 VIDEOS", first);
        Run("click VideoCar1 OnCarButtonPressed");
        Assert.Equal(0, PlayerPrefs.GetInt("VideoCar1"));
        Assert.Contains("sound: Unlock", Run("click VideoCar1 OnCarButtonPressed"));
        Assert.Equal(1, PlayerPrefs.GetInt("VideoCar1"));
        Assert.Equal("VideoCar", PlayerPrefs.GetString("CarType"));
        Assert.Equal(1, PlayerPrefs.GetInt("CarId"));
        Assert.Equal(3, PlayerPrefs.GetInt("VideoRemained0"));

        // Pressing a VIP car opens the VIP panel instead of choosing it. Pressing NormalCar1 makes
        // it the shown car, and the button child at index 1 turns on for it and off for VideoCar1.
        Run("click VIPCar0 OnCarButtonPressed");
        Assert.True(Program.Find("VIPPanel").activeSelf);
        Assert.Contains("SelectedCarPanelControl/CarNameText: NormalCar 1", Run("click NormalCar1 OnCarButtonPressed", "show"));
        Assert.True(Program.Find("NormalCar1").transform.GetChild(1).gameObject.activeSelf);
        Assert.False(Program.Find("VideoCar1").transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void BackClosesTheGarageAndRefreshesTheHomeButtons()
    {
        OpenGarage();
        // Cash is set just before going back, so the home indicator that shows afterwards proves
        // the home buttons were rechecked on close.
        PlayerPrefs.SetInt("Cash", 1000);
        Run("click GarageControl OnBackButtonPressed");
        Assert.False(Garage.gameObject.activeSelf);
        Assert.True(Program.Find("IndicatorPanel").activeSelf);
    }

    [Fact]
    public void GetCurrentSubPanelNumber_SmallSwipesStepOnePage_LongSwipesTakeTheNearest()
    {
        OpenGarage();
        // With true as the first argument, the page steps one from the selected page in the
        // direction given and is held within 0 to 3. From 1 it steps to 2 or 0, while from 3
        // forward or from 0 back it stays put.
        Garage.SelectedSubPanelNumber = 1;
        Assert.Equal(2, Garage.GetCurrentSubPanelNumber(true, 1));
        Assert.Equal(0, Garage.GetCurrentSubPanelNumber(true, -1));
        Garage.SelectedSubPanelNumber = 3;
        Assert.Equal(3, Garage.GetCurrentSubPanelNumber(true, 1));
        Garage.SelectedSubPanelNumber = 0;
        Assert.Equal(0, Garage.GetCurrentSubPanelNumber(true, -1));
        // With false, the results fit the scroll position times 3 rounded to the nearest page and
        // clamped to 0..3. For example, 0.2 gives 0.6 and so page 1, 0.66 gives 1.98 and so page
        // 2, and 1.3 gives page 3.
        foreach (var (position, page) in new[] { (-0.2f, 0), (0.1f, 0), (0.2f, 1), (0.66f, 2), (0.9f, 3), (1.3f, 3) })
        {
            Garage.SR.horizontalNormalizedPosition = position;
            Assert.Equal(page, Garage.GetCurrentSubPanelNumber(false, 1));
        }
    }

    [Fact]
    public void GetSelectedCarPanelIndex_FindsThePageOfTheChosenCar()
    {
        OpenGarage();
        // Normal car 5 sits on page 0 and 12 on page 1, video car 2 on page 2, and VIP car 1 on
        // page 3. Normal 20, video 7 and an empty type all fall back to page 0.
        foreach (var (type, id, page) in new[] { ("NormalCar", 5, 0), ("NormalCar", 12, 1), ("NormalCar", 20, 0), ("VideoCar", 2, 2), ("VideoCar", 7, 0), ("VIPCar", 1, 3), ("", 0, 0) })
        {
            PlayerPrefs.SetString("CarType", type);
            PlayerPrefs.SetInt("CarId", id);
            Assert.Equal(page, Garage.GetSelectedCarPanelIndex());
        }
        // A set VIP flag takes precedence over the saved car and returns page 3. The call also
        // resets the flag to 0.
        PlayerPrefs.SetInt("IndicatorForVIP", 1);
        Assert.Equal(3, Garage.GetSelectedCarPanelIndex());
        Assert.Equal(0, PlayerPrefs.GetInt("IndicatorForVIP"));
    }
}
