/// <summary>
/// Steps of the tutorial (FtueManager.FTUE_INDEX) that other screens check.
/// </summary>
public static class FtueIndex
{
    /// <summary>
    /// The step that sends the player to the market for the first day of selling.
    /// </summary>
    public const int SKIP_FOR_1ST_SELL = 8;
}
