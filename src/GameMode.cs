/// <summary>
/// A single game mode, GameMode_Enemy_PerUnit, which is also the default value 0.
/// </summary>
public enum GameMode
{
    GameMode_Enemy_PerUnit
}
