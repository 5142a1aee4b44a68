/*
 * Covers lobby actions: the reward video and its coin counter, Escape opening settings, and the
 * rate button opening the store page. It also checks that GameUtility delays can be cancelled.
 */
using UnityEngine;
using Xunit;

public class LobbyTests : WindowTest
{
    [Fact]
    public void VideoGivesCoinsEscapeOpensSettingsAndRateTheStore()
    {
        Boot();

        Click("Top/Button_Video");
        Wait(0.3f);
        // The reward adds 1000 to the saved money at once, while the coin label counts up over
        // time.
        Assert.Equal(1000, ArchiveData.GetInstance().GetPlayerMoney());
        Assert.Equal("You Got 1000Coins", TextOf("Tips(Clone)/Text_Content"));
        // After 0.3 s the shown count is somewhere between the old and the new value; a second
        // later it reads the full 1000.
        Assert.InRange(int.Parse(TextOf("AssetCoin/Text_Num")), 1, 999);
        Wait(1f);
        Assert.Equal("1000", TextOf("AssetCoin/Text_Num"));

        EngineLoop.PressKey(KeyCode.Escape);
        Wait(Frame);
        Assert.Equal(UIType.Setting, Top);

        Click("Top/ButtonRate");
        Assert.Contains("OpenURL " + GameConfig.RateGameAndroidUrl, Log);
    }

    [Fact]
    public void StoppedDelaysNeverCallBack()
    {
        // Built by hand on a new object, with no boot, so only the delay timer is under test.
        GameUtility utility = new GameObject("GameUtility").AddComponent<GameUtility>();
        bool called = false;

        utility.DelayTime(0.1f, () => called = true);
        // Stopping right after scheduling means the callback never runs, even after the 0.1 s
        // delay has passed.
        utility.stopAllDelayTime();
        Wait(0.2f);

        Assert.False(called);
    }
}
