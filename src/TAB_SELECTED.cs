/// <summary>
/// Selected tab: FACTORIES is 0 and the default, DECORATIVES is 1.
/// </summary>
public enum TAB_SELECTED
{
    FACTORIES,
    DECORATIVES
}
