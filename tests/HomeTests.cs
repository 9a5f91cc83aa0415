/*
 * Checks the home screen once the splash has passed: the indicator panel, the VIP and no-ads
 * buttons, the leaderboard, and the loading panel shown for a purchase. Tests stage cash, owned
 * cars or the VIP flag in PlayerPrefs, then click CheckForButtonState so the home panel rereads
 * them before the indicator is checked. The same click command also calls helper methods on other
 * objects, and their return values come back as printed lines.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests : GameTest
{
    GameObject Indicator => Program.Find("IndicatorPanel");

    [Fact]
    public void ButtonStateShowsTheIndicatorVIPTextAndNoAds()
    {
        // A fresh start has too little cash, so the indicator stays hidden. Setting 1000 cash and
        // rechecking turns it on.
        string screen = Run("wait 4.5", "show");
        Assert.False(Indicator.activeSelf);
        Assert.Contains("VIPAccessText: VIP ACCESS", screen);
        Assert.Equal(52, Get<Text>("VIPAccessText").fontSize);
        Assert.True(Get<Button>("NoAdsButton").interactable);
        PlayerPrefs.SetInt("Cash", 1000);
        Run("click HomePanelControl CheckForButtonState");
        Assert.True(Indicator.activeSelf);
    }

    [Fact]
    public void IndicatorRule_EnoughCashForALockedCarOrVIPWaiting()
    {
        Run("wait 4.5");
        // 999 is one short, so nothing shows. With 1000 cash but normal cars 2 to 17 owned, no
        // locked car is left to afford and it still stays off. The VIP flag alone is then enough
        // to turn it on.
        PlayerPrefs.SetInt("Cash", 999);
        Run("click HomePanelControl CheckForButtonState");
        Assert.False(Indicator.activeSelf);
        PlayerPrefs.SetInt("Cash", 1000);
        for (int i = 2; i < 18; i++)
            PlayerPrefs.SetInt("NormalCar" + i, 1);
        Run("click HomePanelControl CheckForButtonState");
        Assert.False(Indicator.activeSelf);
        PlayerPrefs.SetInt("IndicatorForVIP", 1);
        Run("click HomePanelControl CheckForButtonState");
        Assert.True(Indicator.activeSelf);
    }

    [Fact]
    public void VIPButtonOpensTheVIPPanel()
    {
        string heard = Run("wait 4.5", "click HomePanelControl OnVIPButtonPressed", "show");
        Assert.Contains("sound: Button", heard);
        Assert.Contains("/GameCanvasControl/VIPPanel: VIP ACCESS", heard);
    }

    [Fact]
    public void LeaderboardSignsInThenReportsTheBestLevel()
    {
        // The reported best is one below CurrentLevel, so 3 gives 2. It does not drop when
        // CurrentLevel later reads 2, and sign-in is printed only on the first press.
        PlayerPrefs.SetInt("CurrentLevel", 3);
        string first = Run("wait 4.5", "click HomePanelControl OnLeaderBoardButtonPressed");
        Assert.Contains("Google Play Games: local player signed in", first);
        Assert.Contains("leaderboard: YOUR_ANDROID_LEADERBOARD_ID best 2", first);
        PlayerPrefs.SetInt("CurrentLevel", 2);
        string later = Run("click HomePanelControl OnLeaderBoardButtonPressed");
        Assert.DoesNotContain("signed in", later);
        Assert.Contains("leaderboard: YOUR_ANDROID_LEADERBOARD_ID best 2", later);
    }

    [Fact]
    public void NoAdsShowsTheLoadingPanelUntilItTimesOut()
    {
        GameObject loading = Program.Find("IAPLoadingPanel");
        // The loading panel is still up 7.9 seconds after the press (1 + 6.9) and gone by 8.1,
        // with the circle turning meanwhile. With the network off it closes within 3.1 seconds and
        // the player is not made premium.
        Run("wait 4.5", "click HomePanelControl onNoAdsButtonPressed", "wait 1");
        Assert.True(loading.activeSelf);
        Assert.NotEqual(0f, Program.Find("LoadingCircle").transform.eulerAngles.z);
        Run("wait 6.9");
        Assert.True(loading.activeSelf);
        Run("wait 0.2");
        Assert.False(loading.activeSelf);
        Run("net off", "click HomePanelControl onNoAdsButtonPressed", "wait 3.1");
        Assert.False(loading.activeSelf);
        Assert.False(AdController.Instance.isPremiumUser);
    }

    [Fact]
    public void PublicCalls()
    {
        // The first argument picks x, −1.5 for true and 1.5 for false. The second picks y, 1 for
        // true and 0 for false.
        string pointers = Run("wait 4.5", "click PathPoints ReturnPointerPositioin true false", "click PathPoints ReturnPointerPositioin true true",
            "click PathPoints ReturnPointerPositioin false false", "click PathPoints ReturnPointerPositioin false true");
        Assert.Equal("(-1.5, 0, 0)\n(-1.5, 1, 0)\n(1.5, 0, 0)\n(1.5, 1, 0)\n", pointers);
        // One 0.1-second frame after the path is destroyed, the controller reference tests false.
        Run("click PathPoints DestroyTheFollowPath", "wait 0.1");
        Assert.False(Program.Find("PathPoints").GetComponent<PathPoints>().m_pathController);
        Run("click PickUpLineControl setIndex");
        Assert.Equal(1, Get<PickUpLineControl>("PickUpLineControl").IC.IndexNumber);
        // With NormalLocationCount at 3, returnPlacementType gives 1 for (1, 1) and (2, 0) but 0
        // for (1, 2).
        PlayerPrefs.SetInt("NormalLocationCount", 3);
        Assert.Equal("1\n1\n", Run("click LastDestinationControl returnPlacementType 1 1", "click LastDestinationControl returnPlacementType 2 0"));
        Assert.Equal("0\n", Run("click LastDestinationControl returnPlacementType 1 2"));
    }
}
