/*
 * Checks how GetSceneName turns the current map name into a scene: button 1 gives cs4, button 4
 * gives cs1, and an empty name also gives cs4.
 */
using Xunit;

public class GameConstTests : GameTest
{
    [Theory]
    [InlineData("ChooseMapBtn1", "cs4")]
    [InlineData("ChooseMapBtn4", "cs1")]
    [InlineData("", "cs4")]
    public void MapButtonsLoadTheirScenes(string mapName, string sceneName)
    {
        GameConst.GetInstance().currentMapName = mapName;

        Assert.Equal(sceneName, GameConst.GetInstance().GetSceneName());
    }
}
