/// <summary>
/// Sound effects; each name is the name of a clip under Resources/Music.
/// </summary>
public enum SoundType
{
    Sound_Button,
    Sound_HeadShoot
}
