/// <summary>
/// A script that adds its EventManager listeners in RegisterEvent and removes them in
/// UnRegisterEvent.
/// </summary>
public interface EventListener
{
    void RegisterEvent();
    void UnRegisterEvent();
}
