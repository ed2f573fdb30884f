/// <summary>
/// Emotion states. NORMAL is 0 and the default, followed by THINKING, CONFIDENT and SAD.
/// </summary>
[System.Serializable]
public enum HELP_EMOTIONS
{
    NORMAL,
     THINKING,
     CONFIDENT,
     SAD
} 
