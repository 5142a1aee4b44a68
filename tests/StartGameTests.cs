/*
 * Opens the start screen and checks that it plays the in-game music and that its rate, play and
 * more buttons reach the store and the right windows.
 */
using Xunit;

public class StartGameTests : WindowTest
{
    [Fact]
    public void ButtonsPlayRateAndShowMoreGames()
    {
        Boot();
        Open(UIType.StartGame);
        Assert.Contains("plays Music_InGame", Log);

        Click("ButtonRate");
        Assert.Contains("OpenURL " + GameConfig.RateGameAndroidUrl, Log);
        Click("ButtonPlay");
        Assert.Equal(UIType.MapChoosePlane, Top);
        Click("ButtonMore");
        Assert.Equal(UIType.MoreGame, Top);
    }
}
