using UnityEngine;

/// <summary>
/// Debug logging by tag; a message is printed only while the game's debug mode is on.
/// </summary>
public class LoggerController
{
    private static LoggerController instance;

    public static LoggerController getInstance()
    {
        if (instance == null)
        {
            instance = new LoggerController();
        }
        return instance;
    }

    public void logDebugMessage(string tag, string message)
    {
        if (Game.GameData.isDebugOn)
        {
            Debug.Log(tag + ": " + message);
        }
    }
}
