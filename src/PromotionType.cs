/// <summary>
/// Two kinds of promotion: Common, which is 0 and the default, and Highly, which is 1.
/// </summary>
public enum PromotionType
{
    Common,
    Highly
}
