/*
 * Plays the game end to end through the Fixture's command lines ("tap", "wait", "collide",
 * "event") and checks the outcome. The checks cover open windows, score, coins and record, the
 * time scale, saved PlayerPrefs, and the state left in the stubbed ad, purchase and leaderboard
 * services. Lines printed by stubs, such as "sound: ..." or "share: ...", are matched in Printed.
 * Many tests start a game with Play and end it with Lose before acting on the game-over screen.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class GameTests : Fixture
{
    [Fact]
    public void StartGameOpensGameWithPlayerAndBall()
    {
        // Play(0) taps start and waits a second without kicking, so the tutorial is still showing.
        Play(0);
        Assert.True(Open(Ui.GameWindow) && !Open(Ui.MenuWindow) && Ui.Tutorial.activeSelf);
        Assert.True(Player.Instance && Ball.Instance && Ball.Instance.MyAnim.enabled);
        Assert.Contains("sound: Start 0.8", Printed);
    }

    [Fact]
    public void KickRaisesScoreAndCoinsAndHidesTutorial()
    {
        Play();
        Assert.Equal(1, (int)MyGame.Scores);
        Assert.Equal(1, (int)MyGame.Money);
        Assert.False(Ui.Tutorial.activeSelf);
        Assert.True(MyGame.IsGameStarted && Ball.Instance.GetComponent<Rigidbody>().velocity.y > 0);
    }

    [Fact]
    public void FloorContactEndsGameSendsScoreAndThrowsDeadBall()
    {
        // With a record of 10, the score of 1 is no new record, yet the check below still expects
        // it to reach the leaderboard.
        MyGame.Record = 10;
        Play();
        Run("collide Floor Ball", "wait 0.5");
        Assert.True(MyGame.IsGameOver && Open(Ui.GameOverWindow) && !Open(Ui.GameWindow));
        // Single also requires that exactly one score was submitted.
        Assert.Equal(1, PlayGamesPlatform.Scores.Values.Single());
        Assert.True(DeadBall.Instance.GetComponent<Rigidbody>().velocity.z < 0);
    }

    [Fact]
    public void WatchingAdForChanceBringsNewBall()
    {
        Play();
        Ball Old = Ball.Instance;
        Run("collide Floor Ball", "wait 0.5");
        // The extra-chance offer stops time while it waits for an answer, and its label shows the
        // score of the ended run.
        Assert.True(Open(Ui.AdditionalChanceWindow) && Time.timeScale == 0);
        Assert.Equal("1", Ui.AdditionalScoresLabel.text);
        Run("tap Interface.WatchAddForChance", "wait 0.5");
        // A different Ball instance replaces the old one rather than reviving it.
        Assert.True(Ball.Instance && Ball.Instance != Old && Ball.Instance.MyAnim.enabled);
        Assert.True(Open(Ui.GameWindow) && !Open(Ui.AdditionalChanceWindow) && Time.timeScale == 1);
        Assert.False(MyGame.IsGameOver);
    }

    [Theory]
    [InlineData("event AdditionalBall End")]
    [InlineData("tap Interface.CancelAdditionalChance")]
    public void ChanceTimerOrCancelEndsGame(string Line)
    {
        Play();
        // The offer's timer event and the cancel tap both lead to the same game-over state after
        // the 0.8 second wait.
        Run("collide Floor Ball", "wait 0.5", Line, "wait 0.8");
        Assert.True(MyGame.IsGameOver && Open(Ui.GameOverWindow) && !Open(Ui.AdditionalChanceWindow));
    }

    [Fact]
    public void DeadBallHittingPlayerKnocksHimDown()
    {
        Play();
        Lose();
        Run("collide DeadBall Player");
        Assert.Equal("Fall", Player.Instance.GetComponent<Animator>().State);
        // The ball that knocked the player down is recorded as the game's DestroyerBall.
        Assert.Equal(DeadBall.Instance.gameObject, MyGame.DestroyerBall);
        Assert.Contains("sound: PlayerHit 1", Printed);
    }

    [Theory]
    [InlineData("tap Game.RestartGame", false)]
    [InlineData("tap Interface.GotToMenu", true)]
    public void RestartOrMenuKeepsRecordAndResetsScore(string Line, bool Menu)
    {
        Play(2);
        Lose();
        // The test waits a second before the tap and 1.5 seconds after it. The record of 2 from
        // two kicks survives, while the score goes back to 0.
        Run("wait 1", Line, "wait 1.5");
        Assert.Equal(0, (int)MyGame.Scores);
        Assert.False(MyGame.IsGameOver || Open(Ui.GameOverWindow));
        Assert.Equal(Menu, Open(Ui.MenuWindow));
        Assert.Equal(!Menu, Open(Ui.GameWindow));
        Assert.Equal(2, (int)MyGame.Record);
    }

    [Fact]
    public void NewRecordIsShownAndSaved()
    {
        Play(3);
        Lose();
        Run("wait 1");
        Assert.Equal(3, (int)MyGame.Record);
        Assert.Equal("3", Ui.CurrentRecordLabel.text);
        Assert.Equal("On", Ui.RecordContent.State);
        Assert.Contains("sound: NewRecord 1", Printed);
    }

    [Fact]
    public void BonusCupPaysBonusCoins()
    {
        // Only this test sets FirstBonusMoneyID to 0, and only here is the bonus cup with money
        // expected after losing.
        PlayerPrefs.SetInt("FirstBonusMoneyID", 0);
        Play();
        Lose();
        Assert.True(Ui.BonusCupWithMoney.activeSelf);
        Run("tap Interface.GetBonusMoney", "wait 1.5");
        Assert.True(Ui.CupWindow.activeSelf);
        Assert.Equal("250", Ui.MoneyForMeLabel.text);
        // 251 is the 1 coin from the kick plus the 250 shown on the cup.
        Assert.Equal(251, (int)MyGame.Money);
    }

    [Fact]
    public void AdForCoinsPaysHundred()
    {
        PlayerPrefs.SetInt("FirstBonusMoneyID", 4);
        // With CanShowAdForMoney at 2, the offer first shows its show button and swaps it for the
        // get button on OpenWatchAdsWindow.
        Ui.CanShowAdForMoney = 2;
        Play();
        Lose();
        Assert.True(Ui.WatchAdForMoney.activeSelf && Ui.ShowAdsMoneyButton.activeSelf);
        Run("tap Interface.OpenWatchAdsWindow");
        Assert.True(Ui.GetAdsMoneyButton.activeSelf && !Ui.ShowAdsMoneyButton.activeSelf);
        Run("tap Interface.WatchAdMoney", "wait 1.5");
        // 101 is the kick's coin plus 100 from the ad.
        Assert.Equal(101, (int)MyGame.Money);
    }

    [Fact]
    public void RandomSkinForThousandCoinsIsWornAfterwards()
    {
        PlayerPrefs.SetInt("FirstBonusMoneyID", 4);
        MyGame.Money = 1000;
        Play();
        Lose();
        Assert.True(Ui.CanBuySkin.activeSelf);
        Run("tap Interface.BuyNewSkin", "wait 1");
        int Skin = MyGame.CurrentPlayerSkin;
        Assert.Equal(Shop.BuyType.Random, MyShop.PlayerSkins[Skin].TypeOfBuy);
        Assert.True(MyShop.PlayerSkins[Skin].Opened());
        // 1000 coins plus 1 from the kick leaves 1, so the random skin cost 1000.
        Assert.Equal(1, (int)MyGame.Money);
        Run("tap Game.RestartGame", "wait 1");
        // The skin is worn from the next run: after the restart the body material is named "Skin"
        // followed by its index.
        Assert.Equal("Skin" + Skin, Player.Instance.Body.sharedMaterial.name);
    }

    [Fact]
    public void NoRandomSkinOfferedOnceAllAreOwned()
    {
        foreach (Shop.Skin Skin in MyShop.PlayerSkins.Where(Skin => Skin.TypeOfBuy == Shop.BuyType.Random))
            PlayerPrefs.SetInt("Skin" + Skin.SkinID, 1);
        // Build runs again after the prefs are written, so the new scene starts with every random
        // skin owned.
        Build();
        PlayerPrefs.SetInt("FirstBonusMoneyID", 4);
        MyGame.Money = 1000;
        Play();
        Lose();
        Assert.False(Ui.CanBuySkin.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt()
    {
        Play();
        Run("tap Interface.OpenPause", "wait 0.5");
        Assert.True(Open(Ui.PauseWindow) && !Open(Ui.GameWindow) && Time.timeScale == 0);
        Run("tap Interface.ClosePause", "wait 0.5");
        Assert.True(!Open(Ui.PauseWindow) && Open(Ui.GameWindow) && Time.timeScale == 1);
    }

    [Fact]
    public void SettingsSwitchSoundAndHapticsOff()
    {
        Run("tap Interface.OpenSettings", "wait 0.5");
        Assert.True(Open(Ui.SettingsWindow) && !Open(Ui.MenuWindow));
        // Each tap flips one setting; with both off, their saved values add up to 0.
        Run("tap Interface.ChangeSoundSet", "tap Interface.ChangeTapticSet");
        Assert.True(!Ui.SoundButtons[0].activeSelf && Ui.SoundButtons[1].activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn") + PlayerPrefs.GetInt("TapticOn"));
        // Output is cleared, so the checks below see only what closing the settings printed: no
        // sound or taptic line.
        Clear();
        Run("tap Interface.CloseSettings", "wait 0.5");
        Assert.True(Open(Ui.MenuWindow) && !Open(Ui.SettingsWindow));
        Assert.DoesNotContain("sound:", Printed);
        Assert.DoesNotContain("taptic:", Printed);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PolicyAnswerIsSavedAndPassedToAds(bool Agree)
    {
        Run("tap Interface.OpenSettings", "wait 0.5", "tap Interface.OpenPolicy", "wait 0.5");
        Assert.True(Open(Ui.PolicyWindow) && !Open(Ui.SettingsWindow));
        // The answer is passed as the tap's argument, written as True or False by bool's ToString.
        Run("tap Interface.ClosePolicy " + Agree, "wait 0.5");
        Assert.True(Open(Ui.SettingsWindow) && !Open(Ui.PolicyWindow));
        Assert.Equal(Agree, MyGame.AgreeGDPR);
        Assert.Equal(Agree, AdNetwork.Consent);
    }

    [Fact]
    public void LeaderboardShowsSentScore()
    {
        Play(2);
        Lose();
        Run("tap Interface.OpenUsersRating");
        // The leaderboard line names the leaderboard id and the best score sent, 2 from two kicks.
        Assert.Contains("leaderboard: YOUR_LEADERBOARD_ID best 2", Printed);
    }

    [Fact]
    public void RateOpensStorePage()
    {
        Run("tap Interface.OpenRating");
        Assert.Contains("open url: market://details?id=com.example.footballhop", Printed);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NoAdsPurchaseTakesEffectOnlyWhenPaid(bool Paid)
    {
        // Without the product in the stubbed purchase list, OpenNoAds changes nothing: the banner
        // and menu button 0 stay.
        if (Paid)
            UnityPurchasing.Bought.Add("com.example.footballhop.noads");
        Run("tap Interface.OpenNoAds");
        Assert.Equal(Paid, (bool)MyGame.IsNoAds);
        Assert.Equal(Paid, Ui.MenuButtons[1].activeSelf);
        Assert.Equal(!Paid, Ui.MenuButtons[0].activeSelf);
        Assert.Equal(!Paid, AdNetwork.BannerShown);
    }

    [Fact]
    public void RestoreBringsBackNoAds()
    {
        UnityPurchasing.Bought.Add("com.example.footballhop.noads");
        // Restoring finds the bought product and turns ads off without any tap on OpenNoAds.
        Run("tap Interface.RestorePurchases");
        Assert.True(MyGame.IsNoAds && !AdNetwork.BannerShown);
        Assert.Contains("Restore purchases: True", Printed);
    }

    [Fact]
    public void ShareWritesPngAndSharesIt()
    {
        Play(4);
        Run("tap Game.ShareScreenshot", "wait 0.1");
        // The screenshot lands in the persistent data path, which the Fixture set to its temporary
        // Folder.
        byte[] Png = System.IO.File.ReadAllBytes(Folder + "/FootBallHop.png");
        // These are the first four bytes of the PNG file signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, Png.Take(4));
        Assert.Contains("share: ", Printed);
        Assert.Contains("score 4 in #FootBallHop", Printed);
        Assert.False(TakeScreenshot.Instance.VirtualCamera.transform.parent.gameObject.activeSelf);
    }
}
