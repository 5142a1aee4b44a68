/// <summary>
/// Background music; each name is the name of a clip under Resources/Music.
/// </summary>
public enum MusicType
{
    Music_MainInterface,
    Music_InGame
}
