/// <summary>
/// Speaker kinds. NONE is last at 2, so an unset value reads as HERO.
/// </summary>
[System.Serializable]
public enum CONVERSATION_TYPE
{
    HERO,
    SAM,
    NONE
}
