/*
 * Fills one product card in the shelf product picker and handles choosing it. SetData copies a
 * ProductInfo's quantity, localized name, price, icon and header colour into the card and decides
 * whether to show a hand hint; only the id is kept. OnSelectProduct looks the product up again
 * through Inventory, so it acts on current stock. It then asks ShelfViewUI to switch the shelf and
 * refreshes the shelf's four slots before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShelfViewProductsUI : MonoBehaviour
{
    public Text ProductCount;


    public Text ProductName;

    public Image ProductIcon;
    public Text PricePerUnit;
    public Image Header;
    public GameObject Lock;
    public GameObject New;
    public Button button;

    public GameObject HandOBject;

    public Text perUnitText;
    public Text newText;
    int productID;
    public int ProductID
    {
        get
        {
            return productID;
        }
    }
    public void SetData(ProductInfo _product,bool showHand=false)
    {
        perUnitText.text = SupermallConstants.Per_unit;
        newText.text = SupermallConstants.New;
        perUnitText.font = Assets.SimpleLocalization.Localise.getFont();
        newText.font = Assets.SimpleLocalization.Localise.getFont();
        // During the day-2 tutorial, before the shelf-change help is marked shown, the hand
        // appears only on product id 0. Otherwise it appears when showHand is set and quantity is
        // at least 5.
        if (XP.CurrentDAY==2 && !Singleton<FtueManager>.Instance.ItemChangeShelfHelpShowm)
        {
            if (_product.Id == 0)
            {
                HandOBject.SetActive(true);
            }
            else
            {
                HandOBject.SetActive(false);
            }
        }
        else if(showHand && _product.Qty>4)
        {
            HandOBject.SetActive(true);
        }
        else
        {
            HandOBject.SetActive(false);
        }
        productID = _product.Id;
        ProductInfo e_Product = _product;

        ProductCount.text = "x" + e_Product.Qty.ToString();
        // Fewer than 4 units turns the count red at 80% alpha, the same limit below which
        // OnSelectProduct refuses.
        if (e_Product.Qty < 4)
        {
            ProductCount.color = new Color(1,0,0,.8f);

        }
        ProductName.text = Inventory.getProductNameLocalised(e_Product.Id);
        ProductName.font = Assets.SimpleLocalization.Localise.getFont();
        PricePerUnit.text = e_Product.SellingCost.ToString();
        PricePerUnit.font = Assets.SimpleLocalization.Localise.getFont();
        // Products with any organic units use the organic icon.
        if (e_Product.OrganicCount > 0)
        {
            ProductIcon.sprite = LoadAllAssets.GetProductIconO(e_Product.OrganincProductIconName);
        }
        else
        {
            ProductIcon.sprite = LoadAllAssets.GetProductIcon(e_Product.Name, true);
        }
        Header.color = e_Product.Colour;

        Lock.SetActive(false);
        New.SetActive(false);
    }

    public void OnSelectProduct()
    {
        ProductInfo productInfo = Inventory.GetProduct(productID);

        // For example, 3 units shows the LESS_THAN_FOUR message over this card and changes
        // nothing.
        if (productInfo.Qty<4)
        {
            Singleton<TextManager>.Instance.addText(transform.gameObject, TextManager.TEXTS.LESS_THAN_FOUR);
            return;
        }

        // A false result leaves the shelf, the picker and the tutorial flag as they were.
        if (!Singleton<ShelfViewUI>.Instance.ChangeShelfType(productID))
        {
            return;

        }

        if (transform != null)
        {
            // Refreshes slots 0 to 3 so the shelf shows the new product.
            for (int i = 0; i < 4; i++)
            {
                Singleton<ShelfViewUI>.Instance.SetShelfSlot(i);
            }
            SoundManager.Play(SOUND.ShelF_Product_Changed);
            Singleton<ShelfViewUI>.Instance.Close();
        }
        // Choosing any product during the day-2 tutorial marks the shelf-change help shown, which
        // stops SetData from pointing at product 0.
        if (XP.CurrentDAY == 2 && !Singleton<FtueManager>.Instance.ItemChangeShelfHelpShowm)
        {
            Singleton<FtueManager>.Instance.ItemChangeShelfHelpShowm = true;
        }
    }
}
