/*
 * Drives the main menu's controller with the console host's command strings and checks panels,
 * texts, bars and saved PlayerPrefs. Its data comes from Scenes.MainMenu: Knight, Ranger and Titan
 * costing 0, 200 and 500, and five shuffled level buttons. Ads and scene loads finish within the
 * call, so only growing bars and a first frame need a wait.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : SceneTest
{
    /// <summary>
    /// Each helper looks its object up by name on every use, so it follows a rebuilt scene.
    /// </summary>
    static MainMenuController Menu => Get<MainMenuController>("MainMenu");
    static string Cash => Get<Text>("CashText").text;
    static (string, string, bool) ShownPlayer => (Get<Text>("PlayerName").text, Get<Text>("CostText").text, Shown("BuyButton"));

    [Fact]
    public void OpeningHidesLoadingAndShowsTheSavedPlayer()
    {
        Assert.False(Shown("LoadingPanel"));
        Assert.True(Shown("MainMenuPanel"));
        Assert.Equal("Knight", Menu.CurrentPlayerImage.sprite.name);
        // The first player is expected to be owned from the start, saved as Player0 = 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Player0"));
        PlayerPrefs.SetInt("SelectedPlayer", 2);
        SceneManager.LoadScene("MainMenu");
        Do("wait 0.1");
        // SelectedPlayer 2 is Titan, and the 0.1 s wait gives the rebuilt menu its first frame.
        Assert.Equal("Titan", Menu.CurrentPlayerImage.sprite.name);
    }

    [Fact]
    public void PlayUnlocksTheFirstLevelsInNumberOrder()
    {
        Do("send MainMenu PlayButton");
        Assert.False(Shown("MainMenuPanel"));
        Assert.True(Shown("LevelSelectionPanel"));
        Assert.Equal(new[] { "Level1", "Level2", "Level3", "Level4", "Level5" }, Menu.Levels.Select(l => l.name));
        // LevelUnlocked is unset, so GetInt gives 0 and only Level1 is expected open; setting it
        // to 3 opens three.
        Assert.Equal(new[] { true, false, false, false, false }, Menu.Levels.Select(Unlocked));
        PlayerPrefs.SetInt("LevelUnlocked", 3);
        Do("send MainMenu PlayButton");
        Assert.Equal(new[] { true, true, true, false, false }, Menu.Levels.Select(Unlocked));
    }

    static bool Unlocked(GameObject level) => level.GetComponent<Button>().enabled && !level.transform.GetChild(4).gameObject.activeSelf;

    [Fact]
    public void StoreButtonsOpenTheAndroidUrls()
    {
        Do("send MainMenu RateUs", "send MainMenu MoreGames");
        Assert.Equal(1, Printed("Open URL: " + Menu.Android_RateusUrl));
        Assert.Equal(1, Printed("Open URL: " + Menu.Android_MoreGamesURL));
    }

    [Fact]
    public void ChangePlayerOpensTheSavedPlayerAndGrowsItsBars()
    {
        Do("send MainMenu ChangePlayerButton");
        Assert.True(Shown("PlayerSelectionPanel"));
        Assert.True(Shown("Knight"));
        Assert.True(Shown("OkButton"));
        Assert.False(Shown("BuyButton"));
        Assert.Equal(("Cash : 0", "Knight"), (Cash, Get<Text>("PlayerName").text));
        Do("wait 1");
        // 50 frames give 0.05, so the bars grow by about 0.05 per second.
        Assert.Equal(0.05f, Menu.PlayerPower.fillAmount, 0.002f);
        Do("wait 20");
        // 21 s would carry them past 1, yet each is expected to stop at Knight's value (0.5, 0.8,
        // 0.6), at most 0.002 over.
        Assert.InRange(Menu.PlayerPower.fillAmount, Menu.Power[0], Menu.Power[0] + 0.002f);
        Assert.InRange(Menu.PlayerStamina.fillAmount, Menu.Stamina[0], Menu.Stamina[0] + 0.002f);
        Assert.InRange(Menu.PlayerSpeed.fillAmount, Menu.Speed[0], Menu.Speed[0] + 0.002f);
        PlayerPrefs.SetInt("SelectedPlayer", 2);
        Do("send MainMenu BackFromPlayersButton", "send MainMenu ChangePlayerButton");
        Assert.Equal(("Titan", true), (Get<Text>("PlayerName").text, Shown("BuyButton")));
        // Titan costs 500 and is not owned, so Buy shows, and reopening starts the bars again from
        // 0.
        Assert.Equal(0, Menu.PlayerSpeed.fillAmount);
    }

    [Fact]
    public void BrowsingWrapsAtBothEnds()
    {
        Do("send MainMenu ChangePlayerButton", "wait 1", "send MainMenu ShowNextPlayer");
        // Next from Knight (0) gives Ranger (1), and switching starts the bars again from 0.
        Assert.Equal(("Ranger", "Cost : 200", true), ShownPlayer);
        Assert.Equal(0, Menu.PlayerPower.fillAmount);
        Do("send MainMenu ShowPreviousPlayer", "send MainMenu ShowPreviousPlayer");
        // Previous twice goes 1 → 0 → 2 and wraps to Titan; next then wraps from 2 to Knight, who
        // is owned, so Buy hides.
        Assert.Equal(("Titan", "Cost : 500", true), ShownPlayer);
        Assert.True(Shown("Titan"));
        Assert.False(Shown("Knight"));
        Do("send MainMenu ShowNextPlayer");
        Assert.Equal(("Knight", "Cost : 0", false), ShownPlayer);
    }

    [Fact]
    public void BuyingNeedsEnoughCashAndOwnsThePlayer()
    {
        Do("send MainMenu ChangePlayerButton", "send MainMenu ShowNextPlayer", "send MainMenu BuyPlayer");
        Assert.True(Shown("NotEnoughCashPanel"));
        Assert.False(Shown("PurchasePanel"));
        Do("send MainMenu NotEnough_Ok");
        Assert.False(Shown("NotEnoughCashPanel"));
        // Two finished videos pay 100 each, giving 200, and Purchase_No closes the panel and keeps
        // the cash.
        Do("send MainMenu NotEnough_ShowVideo", "send MainMenu NotEnough_ShowVideo", "send MainMenu BuyPlayer", "send MainMenu Purchase_No");
        Assert.False(Shown("PurchasePanel"));
        Assert.Equal("Cash : 200", Cash);
        Do("send MainMenu BuyPlayer");
        Assert.True(Shown("PurchasePanel"));
        Do("send MainMenu Purchase_Yes");
        Assert.False(Shown("PurchasePanel"));
        // 200 − 200 leaves 0, and Player1 = 1 marks Ranger as owned, so Ok replaces Buy.
        Assert.Equal(("Cash : 0", 0, 1), (Cash, PlayerPrefs.GetInt("PlayerCash"), PlayerPrefs.GetInt("Player1")));
        Assert.True(Shown("OkButton"));
        Assert.False(Shown("BuyButton"));
    }

    [Fact]
    public void OnlyAFinishedVideoPaysAndEachResultHasItsPanel()
    {
        // With Advertisement.Result at its default Finished, the video pays at once: 0 + 100.
        Do("send MainMenu ChangePlayerButton", "send MainMenu ShowNextPlayer", "send MainMenu BuyPlayer", "send MainMenu NotEnough_ShowVideo");
        Assert.False(Shown("NotEnoughCashPanel"));
        Assert.True(Shown("AdSuccessfullyPanel"));
        Assert.Equal(("Cash : 100", 100), (Cash, PlayerPrefs.GetInt("PlayerCash")));
        Do("send MainMenu AdSuccessfully_Ok");
        Assert.False(Shown("AdSuccessfullyPanel"));
        foreach (var (result, panel) in new[] { (ShowResult.Skipped, "AdSkipped"), (ShowResult.Failed, "AdFailed") })
        {
            // Result is static, so setting it changes what every later Show answers.
            Advertisement.Result = result;
            Do("send MainMenu NotEnough_ShowVideo");
            Assert.True(Shown(panel + "Panel"));
            Do("send MainMenu " + panel + "_Ok");
            Assert.False(Shown(panel + "Panel"));
        }
        Assert.Equal(("Cash : 100", 100), (Cash, PlayerPrefs.GetInt("PlayerCash")));
    }

    [Fact]
    public void SelectPlayerSavesItAndOpensTheLevels()
    {
        Do("send MainMenu ChangePlayerButton", "send MainMenu ShowNextPlayer", "send MainMenu SelectPlayer");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedPlayer"));
        Assert.False(Shown("PlayerSelectionPanel"));
        Assert.True(Shown("LevelSelectionPanel"));
    }

    [Fact]
    public void LoadLevelSavesItShowsLoadingAndLoadsGameplay()
    {
        Do("send MainMenu PlayButton", "send MainMenu LoadLevel 3");
        // Level 3 is expected to be saved as 2, one less than the number sent.
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.True(Shown("LoadingPanel"));
        // Gameplay is built inside LoadLevel's call, so the menu is already gone with no wait.
        Assert.Equal(1, Printed("Scene: Gameplay"));
        Assert.Null(Find("MainMenu"));
        Do("wait 0.1");
        // Controller.Start hides the loading panel on the first frame of the wait.
        Assert.False(Shown("LoadingPanel"));
    }

    [Fact]
    public void BackGoesFromLevelsToPlayersAndFromPlayersToTheMenu()
    {
        Do("send MainMenu ChangePlayerButton", "send MainMenu ShowNextPlayer", "send MainMenu SelectPlayer", "send MainMenu BackFromLevelsButton");
        Assert.False(Shown("LevelSelectionPanel"));
        Assert.True(Shown("PlayerSelectionPanel"));
        Do("send MainMenu ShowNextPlayer", "send MainMenu BackFromPlayersButton");
        Assert.False(Shown("PlayerSelectionPanel"));
        Assert.True(Shown("MainMenuPanel"));
        // Browsing on to Titan without SelectPlayer leaves Ranger as the saved player, and the
        // menu shows Ranger's image.
        Assert.Equal("Ranger", Menu.CurrentPlayerImage.sprite.name);
    }
}
