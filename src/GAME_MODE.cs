/// <summary>
/// Difficulty levels with explicit values 0 to 2. EASY is the default.
/// </summary>
public enum GAME_MODE
{
    EASY = 0,
    MEDIUM = 1, 
    HARD = 2
}
