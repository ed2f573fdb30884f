/// <summary>
/// Power-up states in order: floating, opening, opened, valued 0 to 2.
/// </summary>
public enum INGAME_POWER_STATE
{
    FLOATING,
    OPENING,
    OPENED
    
}
