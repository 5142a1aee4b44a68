/// <summary>
/// Choices carried between the menu windows; -1 means not chosen yet.
/// </summary>
public static class GameValue
{
    public static string s_CurrentSceneName = "Game";
    public static int mapId = -1;
    public static int level = -1;
}
