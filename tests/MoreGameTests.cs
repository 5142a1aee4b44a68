/*
 * Checks the more-games window: its rows come from the promotion list, Install opens a store page,
 * and Close returns to settings. A second test opens the window's prefab straight from Resources
 * with no boot, so closing it must not depend on other managers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MoreGameTests : WindowTest
{
    [Fact]
    public void ListsTheOtherGamesAndInstallOpensTheirPage()
    {
        Boot();
        Click("Button_Setting");
        Click("Button_MoreGame");

        Transform rows = GameObject.Find("AdsGridLayOut").transform;
        // Rows are checked in child order against the expected game names.
        Assert.Equal(new[] { "Sky Rally", "Block Farm" }, rows.Cast<Transform>().Select(r => r.Find("Text_GameName").GetComponent<Text>().text));
        Click("AdsGridLayOut/MoreGameItem(Clone)/Button_Install");
        Assert.Contains("OpenURL market://details?id=com.example.skyrally", Log);
        Click("MoreGame/Button_Close");
        Assert.False(Shown("MoreGame"));
        // Closing the window leaves the settings window on top again.
        Assert.Equal(UIType.Setting, Top);
    }

    [Fact]
    public void StandaloneListOpensAndClosesWithoutTheGamesManagers()
    {
        // Instantiated directly, so the clone is named "MoreGame(Clone)", which the click path
        // below depends on.
        GameObject plane = Object.Instantiate(Resources.Load<GameObject>("UIInterface/MoreGame"));
        Debug.Log("MoreGame opened");

        Click("MoreGame(Clone)/Button_Close");

        Assert.False(plane.activeSelf);
        Assert.DoesNotContain("Exception", Log);
    }
}
