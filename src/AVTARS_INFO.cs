/// <summary>
/// Avatar enums and a struct pairing a Game_Avatar with a sprite. Game_Avatar starts with NONE at
/// 0, then FACEBOOK at 1.
/// </summary>
public enum AVTAR_ID
{
    GIRL,
    BOY
}
public enum Game_Avatar
{
    NONE,
    FACEBOOK,
    GRANDPA,
    GIRL,
    GIRL_1,
    GRANDMA,
    BOY,
    BOY_1,
    SMALL_GIRL,
    SMALL_BOY,
    KOKILA,
    APP_AVATAR,
    SELFIE
}
[System.Serializable]
public struct GAME_AVATAR_DATA
{
    public Game_Avatar type;
    public UnityEngine.Sprite sp;
}
