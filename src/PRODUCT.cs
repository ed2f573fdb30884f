/// <summary>
/// One entry of Purchaser's catalogue: the game's id for the pack, the store's product key, the
/// price recorded in debug mode and the store's localized price string (written back by Purchaser
/// once the store is initialised).
/// </summary>
[System.Serializable]
public class PRODUCT
{
    public PURCHASE_ID purchaseID = PURCHASE_ID.NONE;
    public string purchaseKey;
    public float debugPrice;
    public string Price = "";
}
