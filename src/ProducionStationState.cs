/// <summary>
/// The states of a factory (MapItem.State): running idle, ready with all its products made, and
/// making one.
/// </summary>
public static class ProducionStationState
{
    public const int IN_PROCESS = MapItem.STATE_IS_WORKING;
    public const int RUNNING = MapItem.STATE_IS_FREE;
    public const int READY = MapItem.STATE_IS_ALL_PRODUCT_FINISH;
}
