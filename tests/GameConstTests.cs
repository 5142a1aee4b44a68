using UnityEngine;
using Xunit;

public class GameConstTests : GameTest
{
    [Theory]
    [InlineData("ChooseMapBtn1", "cs4")]
    [InlineData("ChooseMapBtn2", "cs2")]
    [InlineData("ChooseMapBtn3", "cs3")]
    [InlineData("ChooseMapBtn4", "cs1")]
    [InlineData("ChooseMapBtn7", "cs7")]
    [InlineData("", "cs4")]
    public void MapButtonsLoadTheirScenes(string mapName, string sceneName)
    {
        GameConst.GetInstance().currentMapName = mapName;

        Assert.Equal(sceneName, GameConst.GetInstance().GetSceneName());
    }

    [Fact]
    public void LaterMapsOpenWhenEarlierLevelsSumToHalfTheirLevels()
    {
        GameObject plane = new GameObject("MapLevelChoose");
        plane.SetActive(false);
        MapLevelPlane.instance = plane.AddComponent<MapLevelPlane>();
        GameConst rules = GameConst.GetInstance();

        Assert.False(rules.CheckIsLocked(4));
        Assert.True(rules.CheckIsLocked(5));
        Assert.Equal(4, rules.DownMapIndexUnlockLevelNum(5));

        ArchiveData.GetInstance().SetMapLevel("ChooseMapBtn1", 40);
        ArchiveData.GetInstance().SetMapLevel("ChooseMapBtn2", 37);
        Assert.True(rules.CheckIsLocked(5));
        ArchiveData.GetInstance().SetMapLevel("ChooseMapBtn3", 2);
        Assert.False(rules.CheckIsLocked(5));
        Assert.True(rules.CheckIsLocked(7));

        ArchiveData.GetInstance().SetIsUnLockedNum("ChooseMapBtn7");
        Assert.False(rules.CheckIsLocked(7));
    }
}
