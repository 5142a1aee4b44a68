/// <summary>
/// LeanTween event ids under another name: EVENT_POSTRELOADREWARD is the id GameController listens
/// for as Event.UI_REWARD_DOUBLE_CLICK.
/// </summary>
public enum CustomEventType
{
    EVENT_POSTRELOADREWARD = Event.UI_REWARD_DOUBLE_CLICK
}
