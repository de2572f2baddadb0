/*
 * Ends a run on purpose through Die and checks the game-over dialog: the reward tally, the saved
 * coin balance, continuing for 500 saved coins, restarting, and leaving for the menu. Die saves a
 * known balance first, so every expected total follows from that balance plus the run's 100 coins
 * and 10 kills. Each test waits five seconds for the tally to finish before pressing a dialog
 * button.
 */
using UnityEngine;
using Xunit;

public class GameOverTests : GameTest
{
    static GameOverDialog Dialog { get { return Find<GameOverDialog>("GameOverDialog"); } }

    /// <summary>A run that ends with 100 collected coins and 10 kills before the plane reaches 100 units.</summary>
    static void Die(int savedCoins = 2000)
    {
        // Saving through the menu scene fixes the balance that rewards are added to.
        Save(coins: savedCoins);
        Load("Main");
        Calm();
        PlayerManager.AddCoins(100);
        PlayerManager.AddKills(10);
        // Damage far above the starting 100 health ends the run at once.
        PlayerManager.DecreaseHealth(1000f);
        Frames(2);
    }

    [Fact]
    public void RewardsCountUpToTheNewBalanceAndTheMenuSavesIt()
    {
        Die();
        Assert.Equal(0f, Time.timeScale);
        Seconds(5f);
        Assert.Equal("$ 0", Text("TextDistanceCoin"));
        Assert.Equal("$ 100", Text("TextCollectedCoins"));
        Assert.Equal("10", Text("TextEnemiesKilled"));
        // Ten kills are expected to pay $50. The total is 0 + 100 + 50 = 150, and the balance is
        // 2,000 + 150 = 2,150 with a thousands separator.
        Assert.Equal("$ 50", Text("TextEnemiesCoins"));
        Assert.Equal("$ 150", Text("TextTotalCoins"));
        Assert.Equal("$ 2,150", Text("TextPlayerCoins"));

        int ads = GoogleMobileAdsManager.admobCount;
        // Going to the menu disables restart immediately. About a second later MainMenu loads, the
        // new balance is saved, the ad count rises by one and the session coins are cleared.
        Dialog.gotoMenu();
        Assert.False(Dialog.buttonRestart.enabled);
        Seconds(1.2f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(2150, PlayerManager.LoadTotalCoins());
        Assert.Equal(ads + 1, GoogleMobileAdsManager.admobCount);
        Assert.Equal(0, PlayerManager.GetCoins());
    }

    [Fact]
    public void ContinueCostsFiveHundredSavedCoinsAndResumes()
    {
        Die();
        Seconds(5f);
        Dialog.continueGame();
        // The 500 coins leave the saved balance at once (2,000 - 500 = 1,500), while the shown
        // balance is still counting down.
        Assert.Equal(1500, PlayerManager.LoadTotalCoins());
        Seconds(0.4f);
        Assert.InRange(int.Parse(Text("TextPlayerCoins").Substring(2).Replace(",", "")), 1501, 2149);
        Seconds(0.5f);
        Assert.Null(GameObject.Find("GameOverDialog"));
        Assert.NotNull(GameObject.Find("TextCountdown"));
        Assert.True(PlayerManager.GetInvincibility());
        Assert.Equal(100f, PlayerManager.GetHealth());
        // The resumed run starts at quarter speed with full health and invincibility, behind a
        // countdown.
        Assert.Equal(0.25f, Time.timeScale);
        Seconds(3.1f);
        Assert.Equal("2", Text("TextCountdown"));
        Seconds(3f);
        Assert.Null(GameObject.Find("TextCountdown"));
        Assert.False(PlayerManager.GetInvincibility());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ContinueWithoutFiveHundredCoinsShowsTheShortfall()
    {
        Die(savedCoins: 320);
        Seconds(5f);
        Dialog.continueGame();
        // The shortfall is 500 - 320 = 180, and nothing is spent.
        Assert.Equal("$ 180", Text("TextContinueNotEnough"));
        Assert.Equal(320, PlayerManager.LoadTotalCoins());
        Dialog.dismissNotEnough();
        Assert.Null(GameObject.Find("PanelContinueNotEnough"));
    }

    [Fact]
    public void RestartSavesTheRewardsAndMenuWithoutSavingDropsThem()
    {
        Die();
        Seconds(5f);
        Dialog.restartGame("Main");
        Seconds(1.2f);
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(2150, PlayerManager.LoadTotalCoins());
        Assert.Equal(100f, PlayerManager.GetHealth());

        Calm();
        PlayerManager.AddCoins(100);
        PlayerManager.DecreaseHealth(1000f);
        Frames(2);
        // The second run's 100 coins are dropped, so the balance stays at 2,150.
        Dialog.continueMenuNoSave();
        Frames(1);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(2150, PlayerManager.LoadTotalCoins());
    }

    [Fact]
    public void LeavingARunMidwayStartsTheNextOneAfresh()
    {
        Die();
        Seconds(5f);
        Dialog.continueGame();
        Seconds(1f);
        Assert.True(PlayerManager.GetInvincibility());
        Find<UIManagerAlerts>("_UIManagerAlerts").gotoMenu();
        Frames(1);
        Load("Main");
        Calm();
        Assert.False(PlayerManager.GetInvincibility());
        Assert.Equal(new[] { 0, 0, 0 }, new[] { PlayerManager.GetScore(), PlayerManager.GetCoins(), PlayerManager.GetTotalKills() });

        Find<UpgradeManager>("PlayerRig").DoSlowMo(3f);
        // Slow motion scales fixedDeltaTime from 0.02 to 0.005, and loading a new run must restore
        // 0.02.
        Assert.Equal(0.005f, Time.fixedDeltaTime, 5);
        Find<UIManagerAlerts>("_UIManagerAlerts").gotoMenu();
        Frames(1);
        Load("Main");
        Assert.Equal(0.02f, Time.fixedDeltaTime, 5);
    }
}
