/// <summary>
/// Where a promotion icon came from: Local, the default, for a bundled or cached one.
/// </summary>
public enum PromotionTextureFrom
{
    Local,
    Playfab
}
