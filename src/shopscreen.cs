/*
 * Runs the in-game shop for gems and coins. It fills every pack label, price and sale figure from
 * two static amount tables and from Purchaser's product prices, then shows either the normal
 * layout or the sale layout with the requested tab. purchaseGemsPack and purchaseCoinsPack only
 * start a store purchase. actualGemsPurchase and actualCoinsPurchase credit the player, using the
 * same tables and the same sale percentage that setData uses for display. resetGemsPacks rewrites
 * the tables in place and setData rereads them on every call, so a reset shows up the next time
 * the screen is filled.
 */
using UnityEngine;

using UnityEngine.UI;
public class ShopScreen : MonoBehaviour
{
    /// <summary>
    /// Holds the last screen selection passed to setData, cast from its int argument; only the
    /// switch in setData reads it.
    /// </summary>
    private SHOP_SCREEN_ENUM type;

    /// <summary>
    /// Gem amount per pack, indexed by pack ID. Entries 0 to 5 feed the six regular pack labels in
    /// setData, and entry 6 is the special pack that actualGemsPurchase credits when packID is 6.
    /// resetGemsPacks overwrites entries in place and keeps the array length at seven.
    /// </summary>
    public static int[] GEMS_PACKS = new int[] { 30, 65, 135, 210, 370, 2000, 5000 };
    /// <summary>
    /// Coin amount per pack, laid out like GEMS_PACKS: indexes 0 to 5 are the regular packs and
    /// index 6 is the special pack handled in actualCoinsPurchase.
    /// </summary>
    public static int[] COINS_PACKS = new int[] { 600, 1300, 2700, 4200, 7200, 40000, 200000 };
    /// <summary>
    /// Blocks added to the inventory when pack 6 is bought in either currency; setData also shows
    /// this count on all four special-pack panels.
    /// </summary>
    public static int blocksToGiveOn7Pack= 5;
    /// <summary>
    /// Blades added alongside the blocks on a pack 6 purchase, and shown as product 1 on the
    /// special-pack panels.
    /// </summary>
    public static int bladesToGiveOn7Pack= 5;

    /// <summary>
    /// Overwrites the pack tables position by position from two comma-separated lists. For example,
    /// "40,80" sets GEMS_PACKS[0] to 40 and GEMS_PACKS[1] to 80 and leaves entries 2 to 6 as they
    /// were. Each list may hold at most seven entries, because the loops index straight into the
    /// seven-slot arrays. A null argument fails at Split.
    /// </summary>
    public static void resetGemsPacks(string gemsData, string coinsData)
    {
        string[] gemsParse = gemsData.Split(',');
        string[] coinsParse = coinsData.Split(',');

        for (int i = 0; i < gemsParse.Length; i++)
        {
            // The TryParse result is not checked, and TryParse writes 0 on failure, so a
            // non-numeric token sets that pack's amount to 0 instead of keeping the old value.
            int.TryParse(gemsParse[i], out GEMS_PACKS[i]);
        }
        for (int i = 0; i < coinsParse.Length; i++)
        {
            int.TryParse(coinsParse[i], out COINS_PACKS[i]);
        }
    }

    public Text gemsText;
    public Text coinsText;
    /// <summary>
    /// Set by Awake and read through Instance. It is null until a ShopScreen has woken, and when
    /// several exist it points to the one that woke last.
    /// </summary>
    private static ShopScreen instance;
    public static ShopScreen Instance
    {
        get { return instance; }
    }
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Swapped onto CoinsImage and GemsImage in setData to mark the chosen tab. All four references
    /// are optional, because every assignment is null-checked.
    /// </summary>
    public Sprite SelectedSprite;
    public Sprite DeSelectedSprite;
    public Image CoinsImage;
    public Image GemsImage;

    /// <summary>
    /// After setData only one of these two roots stays active: the sale root while SellerManagement
    /// has a current sale, otherwise the normal root.
    /// </summary>
    public GameObject normalShopScreen;
    public GameObject SaleShopScreen;

    /// <summary>
    /// Tab panels of the normal layout; setData hides both and then shows at most one.
    /// </summary>
    public GameObject gemsScreen;
    public GameObject coinsScreen;

    public GameObject SalegemsScreen;
    public GameObject SalecoinsScreen;

    /// <summary>
    /// Highlight animators for the popular pack; setData sets their State parameter to 1 on every
    /// call, in both layouts.
    /// </summary>
    public Animator highlighPopularGemNormal;
    public Animator highlighPopularCoinsNormal;
     

    public Animator highlighPopularGemSale;
    public Animator highlighPopularCoinsSale;

    public Text PopularGemNormal;
    public Text PopularCoinsNormal;

    public Text PopularGemSale;
    public Text PopularCoinsSale;

    [Header("Gems")]
    public Text pack1GemsText;
    public Text pack2GemsText;
    public Text pack3GemsText;
    public Text pack4GemsText;
    public Text pack5GemsText;
    public Text pack6GemsText;

    [Header("Coins")]
    public Text pack1CoinsText;
    public Text pack2CoinsText;
    public Text pack3CoinsText;
    public Text pack4CoinsText;
    public Text pack5CoinsText;
    public Text pack6CoinsText;

    [Header("GemsPrice")]
    public Text pack1PriceGemsText;
    public Text pack2PriceGemsText;
    public Text pack3PriceGemsText;
    public Text pack4PriceGemsText;
    public Text pack5PriceGemsText;
    public Text pack6PriceGemsText;

    [Header("CoinsPrice")]
    public Text pack1PriceCoinsText;
    public Text pack2PriceCoinsText;
    public Text pack3PriceCoinsText;
    public Text pack4PriceCoinsText;
    public Text pack5PriceCoinsText;
    public Text pack6PriceCoinsText;

    [Header("SALE")]

    [Header("GemsSale")]
    public Text pack1GemsTextSale;
    public Text pack2GemsTextSale;
    public Text pack3GemsTextSale;
    public Text pack4GemsTextSale;
    public Text pack5GemsTextSale;
    public Text pack6GemsTextSale;

    [Header("CoinsSale")]
    public Text pack1CoinsTextSale;
    public Text pack2CoinsTextSale;
    public Text pack3CoinsTextSale;
    public Text pack4CoinsTextSale;
    public Text pack5CoinsTextSale;
    public Text pack6CoinsTextSale;

    [Header("OriginalGemsSale")]
    public Text Originalpack1GemsTextSale;
    public Text Originalpack2GemsTextSale;
    public Text Originalpack3GemsTextSale;
    public Text Originalpack4GemsTextSale;
    public Text Originalpack5GemsTextSale;
    public Text Originalpack6GemsTextSale;

    [Header("OriginalCoinsSale")]
    public Text Originalpack1CoinsTextSale;
    public Text Originalpack2CoinsTextSale;
    public Text Originalpack3CoinsTextSale;
    public Text Originalpack4CoinsTextSale;
    public Text Originalpack5CoinsTextSale;
    public Text Originalpack6CoinsTextSale;

    [Header("GemsPriceSale")]
    public Text pack1PriceGemsTextSale;
    public Text pack2PriceGemsTextSale;
    public Text pack3PriceGemsTextSale;
    public Text pack4PriceGemsTextSale;
    public Text pack5PriceGemsTextSale;
    public Text pack6PriceGemsTextSale;

    [Header("CoinsPriceSale")]
    public Text pack1PriceCoinsTextSale;
    public Text pack2PriceCoinsTextSale;
    public Text pack3PriceCoinsTextSale;
    public Text pack4PriceCoinsTextSale;
    public Text pack5PriceCoinsTextSale;
    public Text pack6PriceCoinsTextSale;

    [Header("localised titles normal Coins")]
    public Text Title1CoinsText;
    public Text Title2CoinsText;
    public Text Title3CoinsText;
    public Text Title4CoinsText;
    public Text Title5CoinsText;
    public Text Title6CoinsText;

    [Header("localised titles normal gems")]
    public Text Title1GemsText;
    public Text Title2GemsText;
    public Text Title3GemsText;
    public Text Title4GemsText;
    public Text Title5GemsText;
    public Text Title6GemsText;


    [Header("localised titles sale Coins")]
    public Text Title1CoinsTextSale;
    public Text Title2CoinsTextSale;
    public Text Title3CoinsTextSale;
    public Text Title4CoinsTextSale;
    public Text Title5CoinsTextSale;
    public Text Title6CoinsTextSale;

    [Header("localised titles sale gems")]
    public Text Title1GemsTextSale;
    public Text Title2GemsTextSale;
    public Text Title3GemsTextSale;
    public Text Title4GemsTextSale;
    public Text Title5GemsTextSale;
    public Text Title6GemsTextSale;

    [Header("Gem Special Pack")]
    public Text GemTrolleyCurrentText;
    public Text GemTrolleyUpgradeText;
    public Text GemGiftCurrentText;
    public Text GemGiftUpgradeText;
    public Text GemProduct1Text;
    public Text GemProduct2Text;
    public Text GemSpecialPackPrice;

    [Header("Coin Special Pack")]
    public Text CoinTrolleyCurrentText;
    public Text CoinTrolleyUpgradeText;
    public Text CoinGiftCurrentText;
    public Text CoinGiftUpgradeText;
    public Text CoinProduct1Text;
    public Text CoinProduct2Text;
    public Text CoinSpecialPackPrice;

    [Header("Gem Special Pack sale")]
    public Text GemTrolleyCurrentTextsale;
    public Text GemTrolleyUpgradeTextsale;
    public Text GemGiftCurrentTextsale;
    public Text GemGiftUpgradeTextsale;
    public Text GemProduct1Textsale;
    public Text GemProduct2Textsale;
    public Text GemSpecialPackPricesale;

    [Header("Coin Special Pack sale")]
    public Text CoinTrolleyCurrentTextsale;
    public Text CoinTrolleyUpgradeTextsale;
    public Text CoinGiftCurrentTextsale;
    public Text CoinGiftUpgradeTextsale;
    public Text CoinProduct1Textsale;
    public Text CoinProduct2Textsale;
    public Text CoinSpecialPackPricesale;

    /// <summary>
    /// Writes the localised strings into every title and label, pulling them from
    /// SupermallConstants. setData calls it first on each open, so the text follows the current
    /// LocalizationManager language.
    /// </summary>
    void localise()
    {
        PopularGemNormal.text = SupermallConstants.Popular;
        PopularCoinsNormal.text = SupermallConstants.Popular;
        PopularGemSale.text = SupermallConstants.Popular;
        PopularCoinsSale.text = SupermallConstants.Popular;
        coinsText.text = SupermallConstants.Coins_NonL;
        gemsText.text = SupermallConstants.Gems_NonL;
        // French gets a smaller tab label font, 32 instead of 40. Both sizes are reassigned on
        // every call, so switching languages back also restores the size.
        if (Assets.SimpleLocalization.LocalizationManager.Language.Equals("French"))
        {
            coinsText.fontSize = 32;
            gemsText.fontSize = 32;
        }
        else
        {
            coinsText.fontSize = 40;
            gemsText.fontSize = 40;
        }
        // Titles 1, 2, 4 and 5 join a localised prefix to the currency word with a single space,
        // while titles 3 and 6 use one localised name without the currency word. The same
        // six-title pattern repeats for coins and gems, in both the normal and the sale layout.
        Title1CoinsText.text = Util.AppendString(SupermallConstants.Handfull_of, " ", SupermallConstants.Coins_NonL);
        Title2CoinsText.text = Util.AppendString(SupermallConstants.Purse_of, " ", SupermallConstants.Coins_NonL);
        Title3CoinsText.text = SupermallConstants.Piggy_Bank;
        Title4CoinsText.text = Util.AppendString(SupermallConstants.Basket_of, " ", SupermallConstants.Coins_NonL);
        Title5CoinsText.text = Util.AppendString(SupermallConstants.Sack_of, " ", SupermallConstants.Coins_NonL);
        Title6CoinsText.text = SupermallConstants.Tresure_Chest;

        Title1GemsText.text = Util.AppendString(SupermallConstants.Handfull_of, " ", SupermallConstants.Gems_NonL);
        Title2GemsText.text = Util.AppendString(SupermallConstants.Purse_of, " ", SupermallConstants.Gems_NonL);
        Title3GemsText.text = SupermallConstants.Piggy_Bank;
        Title4GemsText.text = Util.AppendString(SupermallConstants.Basket_of, " ", SupermallConstants.Gems_NonL);
        Title5GemsText.text = Util.AppendString(SupermallConstants.Sack_of, " ", SupermallConstants.Gems_NonL);
        Title6GemsText.text = SupermallConstants.Tresure_Chest;

        Title1CoinsTextSale.text = Util.AppendString(SupermallConstants.Handfull_of, " ", SupermallConstants.Coins_NonL);
        Title2CoinsTextSale.text = Util.AppendString(SupermallConstants.Purse_of, " ", SupermallConstants.Coins_NonL);
        Title3CoinsTextSale.text = SupermallConstants.Piggy_Bank;
        Title4CoinsTextSale.text = Util.AppendString(SupermallConstants.Basket_of, " ", SupermallConstants.Coins_NonL);
        Title5CoinsTextSale.text = Util.AppendString(SupermallConstants.Sack_of, " ", SupermallConstants.Coins_NonL);
        Title6CoinsTextSale.text = SupermallConstants.Tresure_Chest;

        Title1GemsTextSale.text = Util.AppendString(SupermallConstants.Handfull_of, " ", SupermallConstants.Gems_NonL);
        Title2GemsTextSale.text = Util.AppendString(SupermallConstants.Purse_of, " ", SupermallConstants.Gems_NonL);
        Title3GemsTextSale.text = SupermallConstants.Piggy_Bank;
        Title4GemsTextSale.text = Util.AppendString(SupermallConstants.Basket_of, " ", SupermallConstants.Gems_NonL);
        Title5GemsTextSale.text = Util.AppendString(SupermallConstants.Sack_of, " ", SupermallConstants.Gems_NonL);
        Title6GemsTextSale.text = SupermallConstants.Tresure_Chest;
    }

    /// <summary>
    /// Refreshes the whole shop and opens the tab given by screen, an int cast to SHOP_SCREEN_ENUM.
    /// Both layouts receive all their values no matter which one ends up visible. It needs
    /// Purchaser.Instance, SellerManagement, FtueManager.Instance and the pack tables to be ready,
    /// because it reads each of them without a null check.
    /// </summary>
    public void setData(int screen)
    {
        localise();

        // Both roots are switched on first so that the branch below only has to turn one off. This
        // also clears whatever visibility an earlier call left behind.
        SaleShopScreen.SetActive(true);
        normalShopScreen.SetActive(true);

        // With no sale running the percentage stays 0, so the sale amounts computed below equal
        // the base amounts.
        int salePercentage = 0;
        if (SellerManagement.getInstance().currentSale != null)
        {
            salePercentage = SellerManagement.getInstance().currentSale.SalePercentage;
            // The current sale decides the layout here; the tab switch below reads this choice
            // back through SaleShopScreen.activeSelf.
            normalShopScreen.SetActive(false);
        }
        else
        {
            SaleShopScreen.SetActive(false);
        }

        // Only indexes 0 to 5 get regular pack labels; index 6 is presented through the
        // special-pack panels below.
        pack1GemsText.text = GEMS_PACKS[0].ToString();
        pack2GemsText.text = GEMS_PACKS[1].ToString();
        pack3GemsText.text = GEMS_PACKS[2].ToString();
        pack4GemsText.text = GEMS_PACKS[3].ToString();
        pack5GemsText.text = GEMS_PACKS[4].ToString();
        pack6GemsText.text = GEMS_PACKS[5].ToString();

        pack1CoinsText.text = COINS_PACKS[0].ToString();
        pack2CoinsText.text = COINS_PACKS[1].ToString();
        pack3CoinsText.text = COINS_PACKS[2].ToString();
        pack4CoinsText.text = COINS_PACKS[3].ToString();
        pack5CoinsText.text = COINS_PACKS[4].ToString();
        pack6CoinsText.text = COINS_PACKS[5].ToString();

        // Special-pack prices come from the COINS_7 and GEM_7 products as Purchaser returns them,
        // with no sale adjustment, and are the same in both layouts.
        CoinSpecialPackPrice.text = Purchaser.Instance.getProdcut(PURCHASE_ID.COINS_7).Price;
        GemSpecialPackPrice.text = Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_7).Price;

        CoinSpecialPackPricesale.text = Purchaser.Instance.getProdcut(PURCHASE_ID.COINS_7).Price;
        GemSpecialPackPricesale.text = Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_7).Price;

        // Current and next trolley limits are read from FtueManager's TrolyUpgradeIndex, the same
        // index a pack 6 purchase increments. After such a purchase, the next call shows values
        // one step further along.
        CoinTrolleyCurrentText.text = SupermallDesigner.getTrolleyLimit(FtueManager.Instance.TrolyUpgradeIndex).ToString();
        CoinTrolleyUpgradeText.text = SupermallDesigner.getTrolleyLimitNext(FtueManager.Instance.TrolyUpgradeIndex).ToString();
        CoinGiftCurrentText.text = PlayerProfile.getMaxGiftCount().ToString();
        CoinGiftUpgradeText.text = PlayerProfile.getMaxGiftCountNext().ToString();
        // Product 1 shows the blade count and product 2 the block count, on all four special-pack
        // panels.
        CoinProduct1Text.text = bladesToGiveOn7Pack.ToString();
        CoinProduct2Text.text = blocksToGiveOn7Pack.ToString();

        CoinTrolleyCurrentTextsale.text = SupermallDesigner.getTrolleyLimit(FtueManager.Instance.TrolyUpgradeIndex).ToString();
        CoinTrolleyUpgradeTextsale.text = SupermallDesigner.getTrolleyLimitNext(FtueManager.Instance.TrolyUpgradeIndex).ToString();
        CoinGiftCurrentTextsale.text = PlayerProfile.getMaxGiftCount().ToString();
        CoinGiftUpgradeTextsale.text = PlayerProfile.getMaxGiftCountNext().ToString();
        CoinProduct1Textsale.text = bladesToGiveOn7Pack.ToString();
        CoinProduct2Textsale.text = blocksToGiveOn7Pack.ToString();

        GemTrolleyCurrentText.text = SupermallDesigner.getTrolleyLimit(FtueManager.Instance.TrolyUpgradeIndex).ToString();
        GemTrolleyUpgradeText.text = SupermallDesigner.getTrolleyLimitNext(FtueManager.Instance.TrolyUpgradeIndex).ToString();
        GemGiftCurrentText.text = PlayerProfile.getMaxGiftCount().ToString();
        GemGiftUpgradeText.text = PlayerProfile.getMaxGiftCountNext().ToString();
        GemProduct1Text.text = bladesToGiveOn7Pack.ToString();
        GemProduct2Text.text = blocksToGiveOn7Pack.ToString();

        GemTrolleyCurrentTextsale.text = SupermallDesigner.getTrolleyLimit(FtueManager.Instance.TrolyUpgradeIndex).ToString();
        GemTrolleyUpgradeTextsale.text = SupermallDesigner.getTrolleyLimitNext(FtueManager.Instance.TrolyUpgradeIndex).ToString();
        GemGiftCurrentTextsale.text = PlayerProfile.getMaxGiftCount().ToString();
        GemGiftUpgradeTextsale.text = PlayerProfile.getMaxGiftCountNext().ToString();
        GemProduct1Textsale.text = bladesToGiveOn7Pack.ToString();
        GemProduct2Textsale.text = blocksToGiveOn7Pack.ToString();

        // Regular pack prices map pack N to GEM_N or COIN_N. They appear as Purchaser supplies
        // them and do not change during a sale.
        pack1PriceGemsText.text = Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_1).Price;
        pack2PriceGemsText.text = Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_2).Price;
        pack3PriceGemsText.text = Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_3).Price;
        pack4PriceGemsText.text = Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_4).Price;
        pack5PriceGemsText.text = Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_5).Price;
        pack6PriceGemsText.text = Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_6).Price;

        pack1PriceCoinsText.text = Purchaser.Instance.getProdcut(PURCHASE_ID.COIN_1).Price;
        pack2PriceCoinsText.text = Purchaser.Instance.getProdcut(PURCHASE_ID.COIN_2).Price;
        pack3PriceCoinsText.text = Purchaser.Instance.getProdcut(PURCHASE_ID.COIN_3).Price;
        pack4PriceCoinsText.text = Purchaser.Instance.getProdcut(PURCHASE_ID.COIN_4).Price;
        pack5PriceCoinsText.text = Purchaser.Instance.getProdcut(PURCHASE_ID.COIN_5).Price;
        pack6PriceCoinsText.text = Purchaser.Instance.getProdcut(PURCHASE_ID.COIN_6).Price;

        // The sale layout shows the base amount next to the boosted amount, so both come from the
        // same table entry.
        Originalpack1GemsTextSale.text = GEMS_PACKS[0].ToString();
        Originalpack2GemsTextSale.text = GEMS_PACKS[1].ToString();
        Originalpack3GemsTextSale.text = GEMS_PACKS[2].ToString();
        Originalpack4GemsTextSale.text = GEMS_PACKS[3].ToString();
        Originalpack5GemsTextSale.text = GEMS_PACKS[4].ToString();
        Originalpack6GemsTextSale.text = GEMS_PACKS[5].ToString();

        Originalpack1CoinsTextSale.text = COINS_PACKS[0].ToString();
        Originalpack2CoinsTextSale.text = COINS_PACKS[1].ToString();
        Originalpack3CoinsTextSale.text = COINS_PACKS[2].ToString();
        Originalpack4CoinsTextSale.text = COINS_PACKS[3].ToString();
        Originalpack5CoinsTextSale.text = COINS_PACKS[4].ToString();
        Originalpack6CoinsTextSale.text = COINS_PACKS[5].ToString();

        // A sale adds a bonus on top of the base amount and rounds down through integer division.
        // With a 15 percent sale, pack 2 gives 65 + 65*15/100 = 65 + 975/100 = 65 + 9 = 74.
        // actualGemsPurchase credits packs 0 to 5 with the same formula, so the label matches what
        // the player receives.
        pack1GemsTextSale.text = (GEMS_PACKS[0] + (GEMS_PACKS[0] * salePercentage / 100)).ToString();
        pack2GemsTextSale.text = (GEMS_PACKS[1] + (GEMS_PACKS[1] * salePercentage / 100)).ToString();
        pack3GemsTextSale.text = (GEMS_PACKS[2] + (GEMS_PACKS[2] * salePercentage / 100)).ToString();
        pack4GemsTextSale.text = (GEMS_PACKS[3] + (GEMS_PACKS[3] * salePercentage / 100)).ToString();
        pack5GemsTextSale.text = (GEMS_PACKS[4] + (GEMS_PACKS[4] * salePercentage / 100)).ToString();
        pack6GemsTextSale.text = (GEMS_PACKS[5] + (GEMS_PACKS[5] * salePercentage / 100)).ToString();

        // Coins use the same bonus formula; for example, 600 coins at 15 percent give 600 +
        // 9000/100 = 690.
        pack1CoinsTextSale.text = (COINS_PACKS[0] + (COINS_PACKS[0] * salePercentage / 100)).ToString();
        pack2CoinsTextSale.text = (COINS_PACKS[1] + (COINS_PACKS[1] * salePercentage / 100)).ToString();
        pack3CoinsTextSale.text = (COINS_PACKS[2] + (COINS_PACKS[2] * salePercentage / 100)).ToString();
        pack4CoinsTextSale.text = (COINS_PACKS[3] + (COINS_PACKS[3] * salePercentage / 100)).ToString();
        pack5CoinsTextSale.text = (COINS_PACKS[4] + (COINS_PACKS[4] * salePercentage / 100)).ToString();
        pack6CoinsTextSale.text = (COINS_PACKS[5] + (COINS_PACKS[5] * salePercentage / 100)).ToString();

        pack1PriceGemsTextSale.text = Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_1).Price;
        pack2PriceGemsTextSale.text = Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_2).Price;
        pack3PriceGemsTextSale.text = Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_3).Price;
        pack4PriceGemsTextSale.text = Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_4).Price;
        pack5PriceGemsTextSale.text = Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_5).Price;
        pack6PriceGemsTextSale.text = Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_6).Price;

        pack1PriceCoinsTextSale.text = Purchaser.Instance.getProdcut(PURCHASE_ID.COIN_1).Price;
        pack2PriceCoinsTextSale.text = Purchaser.Instance.getProdcut(PURCHASE_ID.COIN_2).Price;
        pack3PriceCoinsTextSale.text = Purchaser.Instance.getProdcut(PURCHASE_ID.COIN_3).Price;
        pack4PriceCoinsTextSale.text = Purchaser.Instance.getProdcut(PURCHASE_ID.COIN_4).Price;
        pack5PriceCoinsTextSale.text = Purchaser.Instance.getProdcut(PURCHASE_ID.COIN_5).Price;
        pack6PriceCoinsTextSale.text = Purchaser.Instance.getProdcut(PURCHASE_ID.COIN_6).Price;

        // All four tab panels are hidden before the switch turns on at most one. A screen value
        // that matches neither case leaves every panel hidden and the tab sprites unchanged.
        gemsScreen.SetActive(false);
        coinsScreen.SetActive(false);
        SalecoinsScreen.SetActive(false);
        SalegemsScreen.SetActive(false);

        type = (SHOP_SCREEN_ENUM)screen;

        switch (type)
        {
            case SHOP_SCREEN_ENUM.SCREEN_COINS:
                if (GemsImage != null && DeSelectedSprite != null)
                {
                    GemsImage.sprite = DeSelectedSprite;
                }
                if (CoinsImage != null && SelectedSprite != null)
                {
                    CoinsImage.sprite = SelectedSprite;
                }
                // This check depends on the sale branch above having already switched one root
                // off, so it must stay after that branch.
                if (SaleShopScreen.activeSelf)
                {
                    SalecoinsScreen.SetActive(true);
                }
                else
                {
                    coinsScreen.SetActive(true);
                }
                break;

            case SHOP_SCREEN_ENUM.SCREEN_GEMS:
                if (CoinsImage != null && DeSelectedSprite != null)
                {
                    CoinsImage.sprite = DeSelectedSprite;
                }
                if (GemsImage != null && SelectedSprite != null)
                {
                    GemsImage.sprite = SelectedSprite;
                }
                if (SaleShopScreen.activeSelf)
                {
                    SalegemsScreen.SetActive(true);
                }
                else
                {
                    gemsScreen.SetActive(true);
                }
                break;
        }
        // Run after the tab is chosen, so the highlight state is set even on panels that are
        // hidden.
        highlighPopularGemNormal.SetInteger(SupermallConstants.State, 1);
        highlighPopularCoinsNormal.SetInteger(SupermallConstants.State, 1);

        highlighPopularGemSale.SetInteger(SupermallConstants.State, 1);
        highlighPopularCoinsSale.SetInteger(SupermallConstants.State, 1);

    }

    /// <summary>
    /// Hides the shop in the way the current scene expects. The friends scene turns off the shop
    /// object that FriendsUIhandler holds, and other scenes go through UIManager.
    /// </summary>
    public void close()
    {
        if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
        {
            FriendsUIhandler.Instance.shopScreen.gameObject.SetActive(false);
        }
        else
        {
            UIManager.HidePage(UI_PAGES_ID.SHOP_SCREEN);
        }
        // The store capacity bar is recalculated only in the two gameplay scenes, after the page
        // has been hidden.
        if (Util.getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME)|| Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
        {
            StoreCapacityBarControl.notiffyCapacityCalculater();
        }
       }
    /// <summary>
    /// Credits a completed gem purchase for pack index packID, plays the HUD effects, notifies
    /// SellerManagement and analytics, then closes the shop. packID must be a valid index into
    /// GEMS_PACKS, from 0 to 6.
    /// </summary>
    public void actualGemsPurchase(int packID)
    {
        {
            int gemsToAdd = 0;
            // Pack 6 also adds blocks and blades to the inventory, shows one effect per item, and
            // grants the full table amount without any sale bonus.
            if (packID==6)
            {
               Inventory.AddProductUnitQtyOrganic(PRODUCT_IDS.Blocks, blocksToGiveOn7Pack);
               Inventory.AddProductUnitQtyOrganic(PRODUCT_IDS.Blade, bladesToGiveOn7Pack);
                Sprite temp = LoadAllAssets.GetProductIcon(Inventory.getProduct(PRODUCT_IDS.Blocks).Name, true);
                HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.BARN, blocksToGiveOn7Pack.ToString(), temp);
                temp = LoadAllAssets.GetProductIcon(Inventory.getProduct(PRODUCT_IDS.Blade).Name, true);
                HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.BARN, bladesToGiveOn7Pack.ToString(), temp);

                gemsToAdd = GEMS_PACKS[packID];
                // Raising the trolley upgrade index and then calling resetLimit applies the next
                // trolley limit; setData displays that limit as the upgrade value.
                FtueManager.Instance.TrolyUpgradeIndex++;
                Trolley.getInstance().resetLimit();

            }
            else
            {
                // Regular packs get the same sale bonus setData displays, for example 30 gems at a
                // 20 percent sale give 30 + 600/100 = 36.
                int discountPercentage = 0;
                if (SellerManagement.getInstance().currentSale != null)
                {
                    discountPercentage = SellerManagement.getInstance().currentSale.SalePercentage;
                }
                gemsToAdd =  GEMS_PACKS[packID] + (GEMS_PACKS[packID] * discountPercentage / 100); ;
            }

            // The gems are added before IapDone and the analytics event, so both happen after the
            // balance changes.
            XP.Gems += gemsToAdd;
            SellerManagement.getInstance().IapDone();
            CustomAnalytics.Instance.logSourceEvent(CustomAnalytics.Gems_Key, gemsToAdd, "Gems Purchase");
            // In the map and friends scenes the component's position is passed to the effect
            // directly. Elsewhere it is treated as a screen point and converted through
            // Camera.main.
            if(Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME)|| Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
            {
                HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.GEMS, gemsToAdd.ToString());
            }
            else
            {
                HudEffect.Insatnce.Effect(Camera.main.ScreenToWorldPoint(transform.position), EFFECT_TYPE.GEMS, gemsToAdd.ToString());
            }
            // In the friends scene the shop is closed through its own close method, which hides
            // that scene's shop object.
            if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
            {
                FriendsUIhandler.Instance.shopScreen.close();
            }
            else
            {
                UIManager.HidePage(UI_PAGES_ID.SHOP_SCREEN);
            }
            // As in close, only the gameplay scenes recalculate the capacity bar.
            if (Util.getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME) || Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
            {
                StoreCapacityBarControl.notiffyCapacityCalculater();
            }
        }
    }

    /// <summary>
    /// Starts a store purchase by casting the pack index straight to PURCHASE_ID, so gem pack
    /// indexes and the enum's underlying values have to line up.
    /// </summary>
    public void purchaseGemsPack(int packID)
    {
        Purchaser.Instance.purchase((PURCHASE_ID)packID);
    }

    /// <summary>
    /// Credits a completed coin purchase for pack index packID in the same way as
    /// actualGemsPurchase, with the differences noted below. packID must index COINS_PACKS, from 0
    /// to 6.
    /// </summary>
    public void actualCoinsPurchase(int packID)
    {
        {
            // Here IapDone runs before the sale percentage is read below, whereas the gem path
            // calls it after crediting.
            SellerManagement.getInstance().IapDone();
            int coinsToAdd = 0;
            // Pack 6 follows the same rules as in the gem path: it grants items, gives the full
            // table amount with no sale bonus, and advances the trolley upgrade.
            if (packID == 6)
            {
                Inventory.AddProductUnitQtyOrganic(PRODUCT_IDS.Blocks, blocksToGiveOn7Pack);
                Inventory.AddProductUnitQtyOrganic(PRODUCT_IDS.Blade, bladesToGiveOn7Pack);
                Sprite temp = LoadAllAssets.GetProductIcon(Inventory.getProduct(PRODUCT_IDS.Blocks).Name,true);
                HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.BARN, blocksToGiveOn7Pack.ToString(), temp);

                temp = LoadAllAssets.GetProductIcon(Inventory.getProduct(PRODUCT_IDS.Blade).Name, true);
                HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.BARN, bladesToGiveOn7Pack.ToString(), temp);

                coinsToAdd = COINS_PACKS[packID];
                FtueManager.Instance.TrolyUpgradeIndex++;
                Trolley.getInstance().resetLimit();
            }
            else
            {
                int discountPercentage = 0;
                if (SellerManagement.getInstance().currentSale != null)
                {
                    discountPercentage = SellerManagement.getInstance().currentSale.SalePercentage;
                }
              
                // Same bonus rule as the labels, for example 1300 coins at 10 percent give 1300 +
                // 13000/100 = 1430.
                coinsToAdd =  COINS_PACKS[packID] + (COINS_PACKS[packID] * discountPercentage / 100);
            }

            // Unlike the gem path, no IapDone call follows here, because it already ran at the
            // start.
            XP.Coins += coinsToAdd;
            CustomAnalytics.Instance.logSourceEvent(CustomAnalytics.Coins_Key, coinsToAdd, "Coins Purchased");
            if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) || Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
            {
                HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.COINS, coinsToAdd.ToString());
            }
            else
            {
                HudEffect.Insatnce.Effect(Camera.main.ScreenToWorldPoint(transform.position), EFFECT_TYPE.COINS, coinsToAdd.ToString());
            }
            // The friends scene deactivates its shop object directly instead of calling close.
            if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
            {
                FriendsUIhandler.Instance.shopScreen.gameObject.SetActive(false);
            }
            else
            {
                UIManager.HidePage(UI_PAGES_ID.SHOP_SCREEN);
            }
            if (Util.getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME) || Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
            {
                StoreCapacityBarControl.notiffyCapacityCalculater();
            }
        }
    }

    public void purchaseCoinsPack(int packID)
    {
        // Coin pack indexes are shifted by 6 before the cast, so coin pack 0 requests the
        // PURCHASE_ID whose underlying value is 6.
        packID += 6;
        Purchaser.Instance.purchase((PURCHASE_ID)packID);
    }
}
