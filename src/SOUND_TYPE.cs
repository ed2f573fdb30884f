/// <summary>
/// Separates sound effects (SFX, 0) from music (MUSIC, 1).
/// </summary>
public enum SOUND_TYPE
{
    SFX,
    MUSIC
}
