/// <summary>
/// LeanTween event ids, dispatched and listened for as ints.
/// </summary>
public enum Event
{
    NONE,
    PAUSE_GAME,
    UI_REWARD_DOUBLE_CLICK
}
