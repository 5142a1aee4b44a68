/// <summary>
/// An enum with no members, so 0 is its only ready-made value.
/// </summary>
public enum GameFinishType
{
}
