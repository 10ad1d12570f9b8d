/*
 * Checks game rules through the shared fixture. Each test seeds MyGame, MyShop or PlayerPrefs,
 * drives the scene with text commands given to Run, then reads state, UI windows or the Printed
 * log. Play and Lose start and end a round, so tests that need a game over call them in that order
 * before asserting.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RulesTests : Fixture
{
    [Theory]
    [InlineData(10, 20, false, true)]
    [InlineData(8, 10, false, true)]
    [InlineData(7, 10, false, false)]
    [InlineData(10, 0, true, false)]
    public void ChanceOfferedForGoodScoreOncePerGame(int Score, int Record, bool Used, bool Offered)
    {
        // Record is set before Play so the round starts with it. With a record of 10, a score of 8
        // earns the offer and 7 does not. With a record of 0 and the chance already used, the
        // round ends.
        MyGame.Record = Record;
        Play();
        MyGame.Scores = Score;
        MyGame.AdditionalChanceUsed = Used;
        // The ball hitting the floor is what ends the round; the half-second wait gives time
        // before the checks.
        Run("collide Floor Ball", "wait 0.5");
        Assert.Equal(Offered, Open(Ui.AdditionalChanceWindow));
        // The offer and the game over exclude each other, so exactly one holds after the fall.
        Assert.Equal(!Offered, (bool)MyGame.IsGameOver);
    }

    [Theory]
    [InlineData(14, 250)]
    [InlineData(15, 225)]
    [InlineData(150, 100)]
    public void BonusCoinsShrinkEveryFifteenGames(int Count, int Bonus)
    {
        // Below 15 games the bonus is 250 and at 15 it is 225, so each block of 15 takes 25 off.
        // At 150 games it is 100 rather than 250 - 10 × 25 = 0, so a lower limit applies.
        MyGame.AllGameOversCount = Count;
        Assert.Equal(Bonus, MyGame.GetBonusMoneyValue());
    }

    [Theory]
    [InlineData("0.26", 1, "PlainKickEffect", -1)]
    [InlineData("0.11", 3, "PreciseKickEffect", 1)]
    public void KickPaysOneOrThreeForPrecise(string BallX, int Coins, string Effect, int Spin)
    {
        // Play(0) starts with no coins, so Money equals the kick's pay alone. Ball x 0.26 gives a
        // plain kick worth 1 coin with negative spin, and 0.11 gives a precise kick worth 3 with
        // positive spin.
        Play(0);
        Run($"move Ball(Clone) {BallX} 0.5 2.2", "tap Game.KickBall");
        Assert.Equal(Coins, (int)MyGame.Money);
        Assert.NotNull(GameObject.Find(Effect + "(Clone)"));
        Assert.Equal(Spin, System.Math.Sign(Ball.Instance.GetComponent<Rigidbody>().angularVelocity.z));
        // The coin display is left in its "Add" state after any payout.
        Assert.Equal("Add", Ui.Coin.State);
    }

    [Theory]
    [InlineData(0, 0, true)]
    [InlineData(4, 14, true)]
    [InlineData(4, 15, false)]
    public void BonusCupOnFirstDrawnAndEveryFifteenthGameOver(int First, int Count, bool Shown)
    {
        // With FirstBonusMoneyID at 0 the cup shows whatever the count. With it at 4, a count of
        // 14 shows the cup, since this game over is the fifteenth, and 15 does not.
        PlayerPrefs.SetInt("FirstBonusMoneyID", First);
        MyGame.AllGameOversCount = Count;
        Play();
        Lose();
        Assert.Equal(Shown, Ui.BonusCupWithMoney.activeSelf);
    }

    [Fact]
    public void EveryFifthGameShowsInterstitial()
    {
        // Each pass plays, loses and returns to the menu. Nothing is printed during the first four
        // passes, and exactly one interstitial appears after the fifth.
        for (int i = 0; i < 5; i++)
        {
            Assert.DoesNotContain("interstitial", Printed);
            Play();
            Lose();
            Run("tap Interface.GotToMenu", "wait 1");
        }
        Assert.Single(Regex.Matches(Printed, "interstitial"));
    }

    [Theory]
    [InlineData(49)]
    [InlineData(50, 17)]
    [InlineData(120, 17, 18)]
    [InlineData(150, 17, 18, 19)]
    public void ScoreOpensEveryGoalSkinReached(int Score, params int[] Opened)
    {
        // CheckConditions is called directly. Scores 50, 120 and 150 open skins 17, 18 and 19
        // cumulatively, and 49 opens none.
        MyGame.Scores = Score;
        MyShop.CheckConditions();
        Assert.Equal(Opened, new[] { 17, 18, 19 }.Where(i => MyShop.PlayerSkins[i].Opened()));
    }

    [Fact]
    public void ClosedAdsCountDownAndUnlockAtZero()
    {
        // A "show" event leaves the count at 5; only "hide" counts down. Setting the stored count
        // to 1 makes the next hide unlock the skin.
        Shop.Skin Skin = MyShop.PlayerSkins[3];
        Skin.OnWatchAdware("show");
        Assert.Equal(5, Skin.GetNeedAdwareCount());
        Skin.OnWatchAdware("hide");
        Assert.Equal(4, Skin.GetNeedAdwareCount());
        Assert.False(Skin.Opened());
        PlayerPrefs.SetInt("Skin3AdwareCount", 1);
        Skin.OnWatchAdware("hide");
        Assert.True(Skin.Opened());
    }

    [Fact]
    public void DefaultSkinIsAlwaysOpened()
    {
        // Skin0 is absent at start, yet Opened reports true and writes 1 under that key.
        Assert.False(PlayerPrefs.HasKey("Skin0"));
        Assert.True(MyShop.PlayerSkins[0].Opened());
        Assert.Equal(1, PlayerPrefs.GetInt("Skin0"));
        Assert.False(MyShop.PlayerSkins[1].Opened());
    }
}
