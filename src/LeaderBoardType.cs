/// <summary>
/// Null, the default, is the board before any tab was chosen.
/// </summary>
public enum LeaderBoardType
{
    Null,
    HeadShot,
    Kill
}
