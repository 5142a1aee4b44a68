/// <summary>
/// The game's languages; the Chinese, Japanese and Portuguese names match SystemLanguage's, which
/// LoadingOnces compares by name.
/// </summary>
public enum GameLanguage
{
    English,
    ChineseSimplified,
    ChineseTraditional,
    Japanese,
    Portuguese
}
