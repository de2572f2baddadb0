/*
 * Checks the main menu's saved progress, shop cart, item panels, ship preview and dialogs, mostly
 * by reading UI Text labels after calling the methods the buttons call. Saved state comes from a
 * fresh PlayerPrefs file per test, so defaults such as 2,000 coins apply unless Save writes other
 * values first. Expected armor prices fit 1,200 coins per level step: level 2 costs 1,200, level 3
 * costs 2,400 and level 10 costs 10,800.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    UIManager Ui { get { return Find<UIManager>("UIManager"); } }

    [Fact]
    public void SavedProgressIsSeededLoadedAndWiped()
    {
        Load("MainMenu");
        Assert.Equal(2000, PlayerManager.LoadTotalCoins());
        Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { PlayerManager.GetArmorLvl(), PlayerManager.GetWeaponALvl(), PlayerManager.GetWeaponBLvl(), PlayerManager.LoadSelectedSkin() });
        PlayerManager.SaveDistance(50f);
        PlayerManager.SaveDistance(20f);
        // SaveDistance keeps the best value, so saving 20 after 50 leaves 50.
        Assert.Equal(50f, PlayerManager.LoadDistance());

        Save(armor: 3, coins: 750);
        Load("MainMenu");
        Assert.Equal(3, PlayerManager.GetArmorLvl());
        // Armor level 3 gives 300 health, 100 per level.
        Assert.Equal(300f, PlayerManager.GetHealth());
        Assert.Equal("$ 750", Text("TextPlayerMoney"));

        // A scene built in code holds only a PlayerManager with Reset set. Loading it must restore
        // the seeded defaults and clear the best distance.
        Engine.RegisterScene("Wipe", () => { PlayerManager m = new GameObject("PlayerManager").AddComponent<PlayerManager>(); m.shipsSize = 1; m.Reset = true; });
        Load("Wipe");
        Assert.Equal(2000, PlayerManager.LoadTotalCoins());
        Assert.Equal(1, PlayerManager.GetArmorLvl());
        Assert.Equal(0f, PlayerManager.LoadDistance());
    }

    [Fact]
    public void CartBuysArmorLevelsAndRunsTheBalanceDown()
    {
        Save(armor: 8, coins: 25000);
        Load("MainMenu");
        PanelItem armor = Find<PanelItem>("ItemArmor");
        armor.addUpgradeLevel();
        armor.addUpgradeLevel();
        // From level 8, levels 9 and 10 cost 9,600 + 10,800 = 20,400. Removing one leaves 9,600.
        Assert.Equal("BUY ($20,400)", Text("TextTotalPrice"));
        armor.reduceUpgradeLevel();
        Assert.Equal("BUY ($9,600)", Text("TextTotalPrice"));
        armor.addUpgradeLevel();
        Ui.confirmBuy();
        Assert.NotNull(GameObject.Find("PanelConfirmBuy"));
        Assert.Equal("$ 20,400", Text("TextTotalPriceConfirm"));

        Ui.continuePurchase();
        Frames(30);
        // After 30 frames the shown balance is still counting between the two values. By 70 frames
        // it reaches 25,000 - 20,400 = 4,600.
        Assert.InRange(int.Parse(Text("TextPlayerMoney").Substring(2).Replace(",", "")), 4601, 24999);
        Frames(40);
        Assert.Equal("$ 4,600", Text("TextPlayerMoney"));
        Assert.Equal(4600, PlayerManager.LoadTotalCoins());
        Assert.Null(GameObject.Find("PanelConfirmBuy"));
        Assert.Equal("BUY ($0)", Text("TextTotalPrice"));
        Assert.Equal("Max level reached", Text("ItemArmorUpgradeText"));
        Assert.Equal("Lvl 10/10", Text("TextStatArmor"));
        Load("MainMenu");
        Assert.Equal(10, PlayerManager.GetArmorLvl());
    }

    [Fact]
    public void EmptyCartOpensNoDialogAndShortfallBuysNothing()
    {
        Load("MainMenu");
        Ui.confirmBuy();
        Assert.Null(GameObject.Find("PanelConfirmBuy"));

        Find<PanelItem>("ItemWeaponC").buyNewItem();
        Assert.Equal("Added to Cart", Text("ItemWeaponCUpgradeText"));
        Ui.confirmBuy();
        Ui.continuePurchase();
        // WeaponC costs 3,000 against 2,000 saved, so the player is $1,000 short and nothing is
        // bought.
        Assert.Equal("$ 1,000", Text("TextNotEnough"));
        Assert.Null(GameObject.Find("PanelConfirmBuy"));
        Assert.Equal(0, PlayerManager.GetWeaponCLvl());
        Assert.Equal(2000, PlayerManager.LoadTotalCoins());
        Ui.dismissPanelNotEnuf();
        Assert.Null(GameObject.Find("PanelNotEnough"));
    }

    [Fact]
    public void BoughtSkinsAreSavedAndTheirOffersHidden()
    {
        Save(coins: 9000);
        Load("MainMenu");
        Find<PanelItem>("ItemSkinA").buyNewItem();
        Find<PanelItem>("ItemSkinB").buyNewItem();
        Ui.confirmBuy();
        Ui.continuePurchase();
        // 9,000 - 3,000 - 5,000 = 1,000.
        Assert.Equal(1000, PlayerManager.LoadTotalCoins());
        Assert.Null(GameObject.Find("SkinBOffer"));
        Assert.Null(GameObject.Find("SkinCOffer"));
        Load("MainMenu");
        Assert.Equal(new[] { 1, 1 }, PlayerManager.GetSkin());
        Assert.Equal("BOUGHT", Text("ItemSkinAUpgradeText"));
    }

    [Fact]
    public void LevelUpStopsAtTheMaxLevel()
    {
        Save(weaponA: 2);
        Load("MainMenu");
        PanelItem weapon = Find<PanelItem>("ItemWeaponA");
        // Level 3 is this weapon's maximum, so a second add changes nothing and the cart stays at
        // 6,000.
        Assert.Equal("Level 3\n$ 6,000", Text("ItemWeaponAUpgradeText"));
        weapon.addUpgradeLevel();
        Assert.Equal("Max level reached", Text("ItemWeaponAUpgradeText"));
        weapon.addUpgradeLevel();
        Assert.Equal("BUY ($6,000)", Text("TextTotalPrice"));

        Save(weaponA: 3);
        Load("MainMenu");
        // At the maximum level, both level buttons are hidden.
        Assert.Null(GameObject.Find("ItemWeaponALevelUp"));
        Assert.Null(GameObject.Find("ItemWeaponALevelDown"));
    }

    [Fact]
    public void UnboughtItemsShowTheirInventoryPrice()
    {
        Save(weaponA: 0);
        Load("MainMenu");
        Assert.Equal("FREE", Text("ItemWeaponABuyText"));
        Assert.Equal("BUY\n$ 1,500", Text("ItemShieldBuyText"));
        Assert.Equal("BUY\n$ 2,000", Text("ItemWeaponBBuyText"));
        Assert.Equal("BUY\n$ 3,000", Text("ItemWeaponCBuyText"));
        Assert.Equal("BUY\n$ 3,000", Text("ItemSkinABuyText"));
        Assert.Equal("BUY\n$ 5,000", Text("ItemSkinBBuyText"));
    }

    [Fact]
    public void ClearCartEmptiesItAndResetsThePanels()
    {
        Load("MainMenu");
        Find<PanelItem>("ItemArmor").addUpgradeLevel();
        Assert.Equal("Level 3\n$ 2,400", Text("ItemArmorUpgradeText"));
        Ui.clearCart();
        Assert.NotNull(GameObject.Find("PanelClearCart"));
        Ui.confirmClearCart();
        Assert.Null(GameObject.Find("CanvasAlerts"));
        Assert.Equal("BUY ($0)", Text("TextTotalPrice"));
        Assert.Equal("Level 2\n$ 1,200", Text("ItemArmorUpgradeText"));
        Ui.confirmBuy();
        Assert.Null(GameObject.Find("PanelConfirmBuy"));
    }

    [Fact]
    public void TabShowsOnePanelAndHighlightsItsButton()
    {
        Load("MainMenu");
        Find<CategoryToggle>("CategoryToggle").togglePanel(Find<ButtonToggle>("ButtonArmor"));
        Assert.NotNull(GameObject.Find("PanelArmor"));
        foreach (string panel in new[] { "PanelJets", "PanelWeapons", "PanelShield", "PanelSkin" })
            Assert.Null(GameObject.Find(panel));
        // The selected button's text has red 1. The other button's text red is 220/255 =
        // 0.8627451, and its image alpha is 128/255 = 0.5019608.
        Assert.Equal(1f, GameObject.Find("ButtonArmor").transform.Find("Text").GetComponent<Text>().color.r);
        Assert.Equal(0.8627451f, GameObject.Find("ButtonJets").transform.Find("Text").GetComponent<Text>().color.r);
        Assert.Equal(0.5019608f, Find<Button>("ButtonJets").image.color.a);
    }

    [Fact]
    public void ShipShowsPartsByLevelAndTheSelectedSkin()
    {
        Load("MainMenu");
        Assert.False(Any("ArmorTier1_1").activeSelf);
        Assert.True(Any("WeaponAPart1").activeSelf);
        Assert.False(Any("WeaponBPart1").activeSelf);

        Save(armor: 5, shield: 4, weaponC: 1);
        PlayerManager.SaveSelectedSkin(2);
        Load("MainMenu");
        // Armor 5 shows tiers 1 and 2, and shield 4 shows only tier 2.
        Assert.Equal(new[] { true, true, false }, new[] { Any("ArmorTier1_1").activeSelf, Any("ArmorTier2_1").activeSelf, Any("ArmorTier3_1").activeSelf });
        Assert.Equal(new[] { false, true, false }, new[] { Any("ShieldTier1_1").activeSelf, Any("ShieldTier2_1").activeSelf, Any("ShieldTier3_1").activeSelf });
        Assert.True(Any("WeaponCPart1").activeSelf);
        PlaneCustomVisual look = Find<PlaneCustomVisual>("Ship");
        // Skin 2 selects index 2 of each texture list, both on the menu ship and on the run's
        // plane.
        Assert.Same(look.BodyTex[2], look.Body.mainTexture);
        Assert.Same(look.WeaponATex[2], look.WeaponAMat.mainTexture);
        Load("Main");
        PlaneCustomVisual run = Find<PlaneCustomVisual>("PlayerRig");
        Assert.Same(run.BodyTex[2], run.Body.mainTexture);
    }

    [Fact]
    public void MenuDialogsAndPlayLoadTheRun()
    {
        Load("MainMenu");
        Ui.exitGame();
        Assert.NotNull(GameObject.Find("PanelQuit"));
        Ui.dismissExitGame();
        Assert.Null(GameObject.Find("PanelQuit"));
        Ui.showIAP();
        Assert.NotNull(GameObject.Find("PanelIAP"));
        Ui.dismissIAP();
        Assert.Null(GameObject.Find("PanelIAP"));
        Ui.confirmQuitGame();
        // Quitting is observed through Engine.quit.
        Assert.True(Engine.quit);

        Ui.playGame("Main");
        Assert.NotNull(GameObject.Find("PanelLoading"));
        Frames(2);
        // The loading slider shows partial progress after two frames, and the scene has loaded
        // after six.
        Assert.InRange(Find<Slider>("SliderLoading").value, 0.2f, 0.9f);
        Frames(4);
        Assert.Equal("Main", Application.loadedLevelName);
    }
}
