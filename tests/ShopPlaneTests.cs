/*
 * Opens the weapon shop from the coin button and checks browsing, buying with coins, the grenade
 * store purchase, tab switching and the localized description. Browsing wraps around at both ends
 * and skips the weapon at index 1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopPlaneTests : WindowTest
{
    static void OpenShop(int coins)
    {
        // The coins are set before Boot, so the shop opens with that balance.
        ArchiveData.GetInstance().SetPlayerMoney(coins);
        Boot();
        Click("AssetCoin/Button_Add");
    }

    static string Stars
    {
        // Builds one character per star image, * for enabled and - for disabled, so two of three
        // stars reads **-.
        get { return string.Concat(GameObject.Find("Stars").GetComponentsInChildren<Image>().Select(s => s.enabled ? "*" : "-")); }
    }

    [Fact]
    public void BuyingTakesCoinsAndKeepsTheWeapon()
    {
        OpenShop(2500);
        Assert.Equal(UIType.ShopPlane, Top);
        // From the first weapon, two steps that skip index 1 reach index 3, the AK47; buying it
        // for 2000 of 2500 leaves 500 and sets the fourth character of the saved string.
        Click("Button_Next");
        Click("Button_Next");

        Assert.Equal("AK47", TextOf("Text_GunName"));
        Assert.Equal("AK47", GameObject.Find("Image_WeaponIcon").GetComponent<Image>().sprite.name);
        Assert.Equal("2000", TextOf("Text_Price"));
        Assert.Equal("**-", Stars);
        Assert.Equal("Hard-hitting rifle with strong recoil.", TextOf("Text_WeaponDes"));
        Click("Button_Buy");
        Assert.Equal(500, ArchiveData.GetInstance().GetPlayerMoney());
        Assert.Equal("11010000", PlayerPrefs.GetString("weapon"));
        Assert.False(Shown("Button_Buy"));

        Click("Button_Up");
        int grenades = ArchiveData.GetInstance().GetGrenadeNum();
        Click("Button_Buy");
        Assert.Equal(grenades + 10, ArchiveData.GetInstance().GetGrenadeNum());
        // The grenades just took the last 500 coins, so a second coin purchase shows the tips
        // message and the paid store route leaves the count unchanged.
        Click("Button_Buy");
        Assert.Equal("Not enough money!!", TextOf("Tips(Clone)/Text_Content"));
        Click("Button_Buy_Cost");
        Wait(0.1f);
        Assert.Contains("Store: purchase of com.weapon.grenade asked", Log);
        Assert.Equal(grenades + 10, ArchiveData.GetInstance().GetGrenadeNum());

        Click("ShopToggle2");
        Assert.False(Shown("WeaponShopContent"));
        Click("ShopToggle1");
        Assert.True(Shown("WeaponShopContent"));
        Click("ShopPlane/Button_Back");
        Assert.Equal(UIType.UnKnown, Top);
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void StepsSkipTheSecondWeaponBothWays()
    {
        OpenShop(0);
        string names = "";
        foreach (string button in new[] { "Button_Up", "Button_Next", "Button_Next", "Button_Up" })
        {
            Click(button);
            names += TextOf("Text_GunName") + " ";
        }
        // Up from the first weapon wraps to the last, the M79; Next wraps back, then jumps over
        // index 1 to the Grenade, and Up does the same in reverse.
        Assert.Equal("M79 Avenger Grenade Avenger ", names);
    }

    [Fact]
    public void NextWithTwoWeaponsStaysOnTheFirst()
    {
        Boot();
        // With two weapons the only one after the first is index 1, which is skipped, so Next
        // stays on the first.
        WeaponManager.Instance.weapons.RemoveRange(2, WeaponManager.Instance.weapons.Count - 2);
        Click("AssetCoin/Button_Add");

        Click("Button_Next");

        Assert.Equal("Avenger", TextOf("Text_GunName"));
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void AnExactBalanceIsEnough()
    {
        OpenShop(500);
        Click("Button_Next");
        Click("Button_Buy");
        Assert.Equal(0, ArchiveData.GetInstance().GetPlayerMoney());
    }

    [Fact]
    public void DescriptionIsInTheGamesLanguage()
    {
        Boot();
        LoadingOnces.Instance.currentGameLanguage = GameLanguage.Japanese;
        Click("AssetCoin/Button_Add");
        Assert.Equal("新兵が最初に持つ安定したアサルトライフル。", TextOf("Text_WeaponDes"));
    }
}
