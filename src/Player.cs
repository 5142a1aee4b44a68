/// <summary>
/// The local player's progress as the menu windows read it.
/// </summary>
public class Player
{
    public static readonly Player CurrentUser = new Player();

    /// <summary>
    /// The saved level of map mapId, the same one MapLevelPlane shows.
    /// </summary>
    public int GetSceneCurrentLevel(int mapId)
    {
        return ArchiveData.GetInstance().GetMapLevel("ChooseMapBtn" + mapId);
    }
}
