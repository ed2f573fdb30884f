/// <summary>
/// Lucky wheel slot kinds, with SPIN_ITEM_NONE at 0, and whether a star has been received.
/// </summary>
public enum SPIN_ITEM_TYPE
{
    SPIN_ITEM_NONE,
    SPIN_ITEM_PRODCUT,
    SPIN_ITEM_GEMS,
    SPIN_ITEM_COINS,
    SPIN_ITEM_STAR,
    SPIN_ITEM_REPLAY  /// spin again item in lucky wheel
}
public enum STAR_STATE
{
    star_not_recieved,
    star_recieved
}
