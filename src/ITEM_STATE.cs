/// <summary>
/// The state of a bought or planted item, as its State field holds it: 0 in use, 1 done, 2 free
/// (the numbering of ProductionItem and SellerPackages).
/// </summary>
public enum ITEM_STATE
{
    PLAYING = 0,
    UNLOCKED = 1,
    AVAILABLE = 2
}
