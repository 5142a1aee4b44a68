/*
 * Plays a match to its end and checks the result screen: the win and lose titles, the counted-up
 * reward, level unlocking, the saved coins and progress, the reward videos, trial weapons and the
 * rate prompt. The coins are not in the archive while the screen is showing; pressing Next, or
 * quitting, credits them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ResultScreenTests : MatchTest
{
    [Fact]
    public void WinningCountsTheRewardUnlocksTheNextLevelAndNextGoesThere()
    {
        StartMatch(3);
        Win();

        Assert.True(Shown("UIFinish/Title_Win"));
        Assert.False(Shown("UIFinish/Title_Lose"));
        Assert.Equal("5", TextOf("UIFinish/Text_Kills"));
        Assert.Equal("0", TextOf("UIFinish/Text_HeadShots"));
        Assert.Equal("Next", TextOf("UIFinish/Button_Next"));
        Assert.False(Shown("UIFinish/Button_Replay"));
        // Just after the win the reward is still counting up, so any value from 1 to 1499 passes;
        // one second later it shows the full 1500.
        Assert.InRange(int.Parse(TextOf("UIFinish/Text_Reward")), 1, 1499);
        Wait(1f);
        Assert.Equal("1500", TextOf("UIFinish/Text_Reward"));
        Assert.Equal(4, ArchiveData.GetInstance().GetMapLevel("ChooseMapBtn1"));
        Assert.Equal(5, (int)Self(Title)["Statistics"]["GlobalKillLeaderboard_MaxNum"]);
        // The archive still holds 0 coins here, and it reads 1500 only after Next is pressed
        // below.
        Assert.Equal(0, ArchiveData.GetInstance().GetPlayerMoney());

        Click("UIFinish/Button_Next");
        Wait(0.5f);
        Assert.Equal(1500, ArchiveData.GetInstance().GetPlayerMoney());
        // The saved record holds the new coin total, with the first map at level 4 and the six
        // other maps still at 1.
        Assert.Contains("\"PlayerMoney\":1500, \"PlayerMapLevel\":\"4,1,1,1,1,1,1\"", (string)Self(Title)["PublisherData"]["CSPlayerData"]["Value"]);
        Toggle[] levels = GameObject.Find("MapLevelGrid").GetComponentsInChildren<Toggle>();
        Assert.True(levels[3].isOn);
        Assert.Equal(4, GameConst.GetInstance().currentMapLevel);
    }

    [Fact]
    public void QuittingOnTheResultScreenKeepsTheReward()
    {
        StartMatch();
        Win();

        Application.Quit();
        EngineLoop.Step(Frame);
        Restart();

        // The default match pays 600, and quitting from the result screen still credits it, so the
        // restarted game reads 600.
        Assert.Equal(600, ArchiveData.GetInstance().GetPlayerMoney());
    }

    [Fact]
    public void TimeRunningOutWarnsThenLosesAndReplayKeepsTheLevel()
    {
        StartMatch(3);
        Color normal = GameObject.Find("HUD/Text_Clock").GetComponent<Text>().color;
        // The clock changes colour by 77 seconds; 15 more seconds, 92 in all, ends the match as a
        // loss.
        Wait(77f);
        Assert.NotEqual(normal, GameObject.Find("HUD/Text_Clock").GetComponent<Text>().color);

        Wait(15f);
        Assert.True(Shown("UIFinish/Title_Lose"));
        Assert.Equal("Replay", TextOf("UIFinish/Button_Replay"));
        Assert.False(Shown("UIFinish/Button_Next"));
        // A loss leaves the map at level 3, and Replay reselects it as toggle index 2.
        Assert.Equal(3, ArchiveData.GetInstance().GetMapLevel("ChooseMapBtn1"));

        Click("UIFinish/Button_Replay");
        Wait(0.5f);
        Toggle[] levels = GameObject.Find("MapLevelGrid").GetComponentsInChildren<Toggle>();
        Assert.True(levels[2].isOn);
    }

    [Fact]
    public void DoubleRewardVideoDoublesTheCoins()
    {
        StartMatch();
        Win();

        Click("UIFinish/Button_DoubleReward");
        Wait(1.5f);

        // The video doubles the default 600 to 1200, and Next credits that doubled sum.
        Assert.Equal("1200", TextOf("UIFinish/Text_Reward"));
        Click("UIFinish/Button_Next");
        Wait(0.1f);
        Assert.Equal(1200, ArchiveData.GetInstance().GetPlayerMoney());
    }

    [Fact]
    public void ARewardSetALittleLowerIsShown()
    {
        StartMatch();
        Win();
        Wait(1f);

        GameObject.Find("UIFinish").GetComponent<UIFinish>().SetReward(580);
        Wait(0.1f);

        Assert.Equal("580", TextOf("UIFinish/Text_Reward"));
    }

    [Fact]
    public void TryWeaponVideoGivesTheTrialAndAGrenadeAddsFive()
    {
        // With 11011111 only the third weapon is unowned, so the trial panel offers the Grenade.
        PlayerPrefs.SetString("weapon", "11011111");
        StartMatch();
        Win();
        Assert.Equal("Grenade", TextOf("TryWeaponPlane/Text_WeaponName"));
        int grenades = ArchiveData.GetInstance().GetGrenadeNum();

        Click("TryWeaponPlane/Button_WatchAds");
        Wait(0.5f);

        Assert.Equal("Grenade", ArchiveData.GetInstance().GetPlayerTryWeaponName());
        Assert.Equal(grenades + 5, ArchiveData.GetInstance().GetGrenadeNum());
    }

    [Fact]
    public void AGunTriedAfterALossIsCarriedInTheReplay()
    {
        // Only the last weapon is unowned, so the trial after the 92-second loss is the M79,
        // listed in the replay without a price and equipped on tap as index 8.
        PlayerPrefs.SetString("weapon", "11111110");
        StartMatch();
        Wait(92f);
        Assert.Equal("M79", TextOf("TryWeaponPlane/Text_WeaponName"));
        Click("TryWeaponPlane/Button_WatchAds");
        Wait(0.5f);

        Click("UIFinish/Button_Replay");
        Click("Bottom/Button_Play");
        Wait(0.5f);
        Click("HUD/Button_Weapon");
        Transform row = GameObject.Find("GridLayOutGroup_Unowned").transform.GetChild(0);
        Assert.Equal("M79", row.GetComponentInChildren<Text>().text);
        Assert.False(row.Find("Image_CostMoney").gameObject.activeSelf);
        PointerInput.Tap(row.Find("Button_Buy").gameObject);
        Assert.Equal(8, GameObject.Find("Player").GetComponent<vp_PlayerEventHandler>().CurrentWeaponIndex.Get());
        Assert.False(Shown("WeaponChooseInGame"));
    }

    [Fact]
    public void EveryFourthMatchAsksForARatingUntilFiveStars()
    {
        StartMatch();
        // Setting playTimes to 3 before the win makes the rate window appear two seconds after it,
        // and five stars stop it at playTimes 7.
        LoadingOnces.Instance.playTimes = 3;
        Win();
        Wait(2f);
        Assert.True(Shown("RateUsWindow(Clone)"));

        ArchiveData.GetInstance().SetIsRateUsFiveStars(1);
        Click("UIFinish/Button_Next");
        Click("Bottom/Button_Play");
        Wait(0.5f);
        LoadingOnces.Instance.playTimes = 7;
        Win();
        Wait(2f);
        Assert.False(Shown("RateUsWindow(Clone)"));
    }
}
