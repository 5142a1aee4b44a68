/// <summary>
/// Another name for a LeanTween event id; its callers use Event instead.
/// </summary>
public enum CustomEventType
{
    EVENT_POSTRELOADREWARD = Event.UI_REWARD_DOUBLE_CLICK
}
