/// <summary>
/// Kinds of player action. NONE is 2, so an unset field defaults to GO_TO_DEST.
/// </summary>
[System.Serializable]
public enum ACTION_TO_DO
{
    GO_TO_DEST,
    CLICK_ON_OBJECT,
    NONE,
    DRAG,
    CREATE_FACTORY,
} 
