/// <summary>
/// The windows of UIResourceDefines; UnKnown is what an empty window stack reports.
/// </summary>
public enum UIType
{
    StartGame,
    GameMenu,
    Loading,
    MapChoosePlane,
    ShopPlane,
    Setting,
    MoreGame,
    LeaderBoard,
    SelfProfile,
    UnKnown
}
