using UnityEngine;

/// <summary>
/// Seconds since the game started, on the engine's real-time clock (it keeps running while the
/// game is paused).
/// </summary>
public class CustomTimer
{
    public static float Time_Since_Start
    {
        get
        {
            return Time.realtimeSinceStartup;
        }
    }
}
