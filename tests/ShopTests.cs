/*
 * Drives the shop screen. OpenShopAt opens the shop and swipes to a skin index. The tests then tap
 * the action button and read skin state, description text, button sprite, coins and the printed
 * log. Skins unlock by coins, ads, a visit or a score goal.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : Fixture
{
    /// <summary>
    /// Each swipe plus wait moves one skin on from index 0, so Skin swipes reach index Skin.
    /// </summary>
    void OpenShopAt(int Skin)
    {
        Run("tap Interface.OpenShop", "wait 1");
        for (int i = 0; i < Skin; i++)
            Run("swipe 900 100 0.1", "wait 1");
    }

    [Fact]
    public void ShopOpensAndCloses()
    {
        OpenShopAt(0);
        Assert.True(Ui.ShopWindow.activeSelf && !Open(Ui.MenuWindow));
        Assert.Equal("Play", MyShop.DoButton.sprite.name);
        Run("tap Interface.CloseShop", "wait 1");
        Assert.True(!Ui.ShopWindow.activeSelf && Open(Ui.MenuWindow));
    }

    [Theory]
    [InlineData(1, "swipe 900 100 0.1")]
    [InlineData(40, "drag -1")]
    public void SwipeOrDragShowsNextSkin(int Count, string Line)
    {
        OpenShopAt(0);
        // One swipe or forty drags of -1 both land on skin 1. It shows its 500 gold price, with
        // the preview turned to yaw 180.
        Run(Enumerable.Repeat(Line, Count).Append("wait 1").ToArray());
        Assert.Equal("Skin1", MyShop.PlayerBody.sharedMaterial.name);
        Assert.Equal("500 GOLD", MyShop.Description.text);
        Assert.Equal(Quaternion.Euler(new Vector3(0, 180, 0)), MyShop.PlayerPreview.rotation);
    }

    [Fact]
    public void PlayWithOwnedSkinWearsIt()
    {
        // For an owned skin the button plays: skin 1 becomes current, and the game window replaces
        // the shop.
        PlayerPrefs.SetInt("Skin1", 1);
        OpenShopAt(1);
        Run("tap Shop.ClickToDo", "wait 1");
        Assert.Equal(1, (int)MyGame.CurrentPlayerSkin);
        Assert.True(Open(Ui.GameWindow) && !Ui.ShopWindow.activeSelf);
        Assert.Equal("Skin1", Player.Instance.Body.sharedMaterial.name);
    }

    [Theory]
    [InlineData(500, 0, true)]
    [InlineData(499, 499, false)]
    public void BuyWithCoinsOnlyWhenEnough(int Money, int Left, bool Bought)
    {
        // At a price of 500, 500 coins buys the skin and leaves 0. With 499 coins nothing is spent
        // and the sprite stays "Gold".
        MyGame.Money = Money;
        OpenShopAt(1);
        Run("tap Shop.ClickToDo", "wait 0.5");
        Assert.Equal(Bought, MyShop.PlayerSkins[1].Opened());
        Assert.Equal(Left, (int)MyGame.Money);
        Assert.Equal(Bought ? "Play" : "Gold", MyShop.DoButton.sprite.name);
    }

    [Fact]
    public void AdsCountDownToUnlock()
    {
        // Skin 3 starts at 5 ads, and each tap counts one down, so five taps open it.
        OpenShopAt(3);
        Assert.Equal("5 ADS", MyShop.Description.text);
        Run("tap Shop.ClickToDo", "wait 0.5");
        Assert.Equal("4 ADS", MyShop.Description.text);
        Run(Enumerable.Repeat("tap Shop.ClickToDo", 4).Append("wait 0.5").ToArray());
        Assert.True(MyShop.PlayerSkins[3].Opened());
        Assert.Equal("Play", MyShop.DoButton.sprite.name);
    }

    [Theory]
    [InlineData(5, "open url: https://www.facebook.com/")]
    [InlineData(7, "open url: https://www.instagram.com/")]
    public void VisitUnlocksSkin(int Skin, string Url)
    {
        // Tapping prints the skin's link and opens the skin at once.
        OpenShopAt(Skin);
        Run("tap Shop.ClickToDo", "wait 0.5");
        Assert.True(MyShop.PlayerSkins[Skin].Opened());
        Assert.Contains(Url, Printed);
    }

    [Fact]
    public void ScoreGoalSkinOpensAfterGame()
    {
        // Tapping the button on a score skin does not open it. It opens only after a round with 50
        // points ends.
        OpenShopAt(17);
        Assert.Equal("50 SCORE", MyShop.Description.text);
        Run("tap Shop.ClickToDo", "tap Interface.CloseShop", "wait 1");
        Assert.False(MyShop.PlayerSkins[17].Opened());
        Play(50);
        Lose();
        Assert.True(MyShop.PlayerSkins[17].Opened());
    }
}
