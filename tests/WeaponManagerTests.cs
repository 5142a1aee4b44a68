/*
 * Builds WeaponManager objects by hand and checks how InitWeapon merges the saved weapon string
 * with the first two weapons being owned, and that saving stays correct with two managers alive.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WeaponManagerTests : GameTest
{
    static WeaponManager Manager(int count)
    {
        GameObject go = new GameObject("WeaponManager");
        // The object stays inactive while its fields are set, so Unity does not run the
        // component's Awake or OnEnable until a test activates it.
        go.SetActive(false);
        WeaponManager manager = go.AddComponent<WeaponManager>();
        manager.isClearWeapon = false;
        manager.weapons = new List<WeaponItem>();
        for (int i = 0; i < count; i++)
        {
            manager.weapons.Add(ScriptableObject.CreateInstance<WeaponItem>());
        }
        return manager;
    }

    [Fact]
    public void FreshInstallKeepsOnlyTheFirstTwoOwned()
    {
        WeaponManager manager = Manager(5);
        manager.weapons[0].owned = true;
        manager.weapons[1].owned = true;
        manager.weapons[3].owned = true;

        manager.InitWeapon();

        // With no saved string, the owned flag set on weapon 3 is dropped and only the first two
        // stay owned.
        Assert.Equal("11000", manager.WeaponString());
        Assert.Equal("11000", PlayerPrefs.GetString("weapon"));
    }

    [Fact]
    public void SavedStringSetsOwnership()
    {
        PlayerPrefs.SetString("weapon", "0001");
        WeaponManager manager = Manager(6);

        manager.InitWeapon();

        // The save 0001 has four characters for six weapons: positions 0 and 1 become owned
        // anyway, position 3 comes from the save, and positions past the string stay unowned.
        Assert.Equal("110100", manager.WeaponString());
    }

    [Fact]
    public void ClearingOverwritesTheSave()
    {
        PlayerPrefs.SetString("weapon", "11111");
        WeaponManager manager = Manager(5);
        manager.isClearWeapon = true;

        manager.InitWeapon();

        Assert.Equal("11000", manager.WeaponString());
        Assert.Equal("110000", PlayerPrefs.GetString("weapon"));
    }

    [Fact]
    public void ASecondManagerDoesNotOverwriteTheFirstsLaterSave()
    {
        PlayerPrefs.SetString("weapon", "1100");
        WeaponManager first = Manager(4);
        first.gameObject.SetActive(true);
        EngineLoop.Step(Frame);
        Manager(4).gameObject.SetActive(true);
        EngineLoop.Step(Frame);

        first.weapons[3].owned = true;
        first.Save2File();
        Application.Quit();
        EngineLoop.Step(Frame);

        // The second manager was activated after the first, yet the quit keeps the first's later
        // 1101 rather than 1100.
        Assert.Equal("1101", PlayerPrefs.GetString("weapon"));
    }
}
