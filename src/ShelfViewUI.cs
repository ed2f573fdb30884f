/*
 * Drives the shelf panel, where the player picks which product a shelf sells and pays to raise its
 * capacity. SetData has to run first, since it is the only place that assigns shelf and
 * _shelfView. It fills the labels, picks the starting tab, builds the product cards through
 * addProductCards and sets the animators for the current and next upgrade. ChangeTab rebuilds the
 * cards for another category. ChangeShelfType swaps the shelf's item, keeps the engine's list of
 * products for sale in step and writes the engine Info to a binary file. UpgradeCapacity spends
 * gems and blocks or opens the page for the missing resource.
 */
using System;
using System.Collections.Generic;
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

public class ShelfViewUI : Singleton<ShelfViewUI>
{
    public enum SHELF_UI_TAB
    {
        ALL
    }

    public SpriteRenderer productSelected;

    public Animator shelfAnimator;

    public Animator nextUpgradeshelfAnimator;

    public Text HintText;

    public Text selectedItemname;

    public Transform ShelfProductParent;

    public ShelfViewProductsUI ShelfProduct;

    private ShelfView _shelfView;

    private Shelf shelf;

    /// <summary>
    /// Read-only access to the shelf record that SetData looks up by the view's shelfID.
    /// </summary>
    public Shelf Shlef { get { return shelf; } }

    public Image currentTab;

    /// <summary>
    /// Category whose cards are shown. ChangeTab, SetData and switchTabDependingOnProductCateogory
    /// set it.
    /// </summary>
    private CATEGORY tab;

    public List<Image> tabs;

    public Text gemsForUpgrade;

    public Text upgradeTextMsg;

    public Text upgradeText;

    public Text ALLTabText;

    public Text GROCERYTabText;

    public Text FIElDTabText;

    public Text TEXTILETabText;

    public GameObject purchseButton;

    public Text blocksForUpgrade;

    public Image ShelfUp;

    public Image ShelfBottom;

    /// <summary>
    /// Product now on the shelf. SetData and ChangeShelfType refresh it, and SetShelfInfo reads it
    /// for the shelf sprites.
    /// </summary>
    private ProductInfo product;

    /// <summary>
    /// Enables every card, then disables the one whose shown name equals the localised name of the
    /// given product, so the current item cannot be picked again. The match is on the displayed
    /// text, so two products with the same localised name would both be disabled.
    /// </summary>
    private void ChangeSelectedCard(ProductInfo product)
    {
        for (int a = 0; a < ShelfProductParent.childCount; a++)
        {
            ShelfProductParent.GetChild(a).GetComponent<Button>().interactable = true;
            if (ShelfProductParent.GetChild(a).GetComponent<ShelfViewProductsUI>().ProductName.text
                .Equals(Inventory.getProductNameLocalised(product.Id)))
            {
                ShelfProductParent.GetChild(a).GetComponent<Button>().interactable = false;
            }
        }

        selectedItemname.text = Inventory.getProductNameLocalised(product.Id);
        selectedItemname.font = Localise.getFont();
    }

    /// <summary>
    /// Sort then Reverse puts the products in descending order of ProductInfo's own comparison.
    /// </summary>
    private void addProductCards(CATEGORY category)
    {
        var products = Inventory.GetProductsForCategory(category);
        products.Sort();
        products.Reverse();

        // The shelf's current item is added first as a locked card with suffix 0, and only when
        // the chosen category is its own or All.
        ProductInfo EmptyProduct = Inventory.getProduct((PRODUCT_IDS)shelf.CurrentItemId);

        if ((int)category == EmptyProduct.Category || (int)category == 0)// category 0 shows all products
        {
            ShelfViewProductsUI EmptyShelfProduct = Instantiate(ShelfProduct);
            EmptyShelfProduct.transform.parent = ShelfProductParent;
            EmptyShelfProduct.transform.localScale = Vector3.one;
            EmptyShelfProduct.SetData(EmptyProduct, false);
            EmptyShelfProduct.transform.name = EmptyShelfProduct.transform.name + SupermallConstants.UNDERSCORE + 0;
            EmptyShelfProduct.GetComponent<Button>().interactable = false;
        }

        HintText.font = Localise.getFont();

        // An empty list turns the hint red and animates it; otherwise the hint gets its normal
        // colour and the animation stops.
        if (products.Count == 0)
        {
            HintText.text = SupermallConstants.No_items_available_to_sell;
            HintText.color = new Color(1, 0, 0, 1);
            HintText.gameObject.GetComponent<Animator>().enabled = true;
        }
        else
        {
            HintText.text = SupermallConstants.Select_the_product_you_want_to_sell;
            
            HintText.color = new Color(0.25f, 0.19f, 0.019f, 1);
            HintText.gameObject.GetComponent<Animator>().enabled = false;
        }

        for (int a = 0; a < products.Count; a++)
        {
            ProductInfo product = products[a];
            ShelfViewProductsUI item = Instantiate(ShelfProduct);
            item.transform.parent = ShelfProductParent;
            item.transform.localScale = Vector3.one;
            // Only the first card in sorted order is marked, and only if that product is in stock.
            if (a == 0 && product.Qty > 0)
            {
                item.SetData(product, true);
            }
            else
                item.SetData(product, false);
            // Suffixes start at 1 because 0 is kept for the current-item card; for example the
            // third product is named with suffix 3.
            item.transform.name = item.transform.name + SupermallConstants.UNDERSCORE + (a + 1);
        }
    }

    /// <summary>
    /// Called by a tab button with its own Image. The old tab goes back to the normal sprite and
    /// height 70, and the new one gets the selected sprite and height 80.
    /// </summary>
    public void ChangeTab(Image gameObject)
    {
        SoundManager.Play(SOUND.BTN_CLICK);

        currentTab.rectTransform.sizeDelta = new Vector2(currentTab.rectTransform.sizeDelta.x, 70);
        currentTab.sprite = LoadAllAssets.NormalTab;

        // The tab object's name must exactly match a CATEGORY member, or Enum.Parse throws.
        tab = (CATEGORY)Enum.Parse(typeof(CATEGORY), gameObject.name);
        currentTab = gameObject;
        currentTab.sprite = LoadAllAssets.SelectedTab;
        currentTab.rectTransform.sizeDelta = new Vector2(currentTab.rectTransform.sizeDelta.x, 80);
        // Unity's Destroy takes effect at the end of the frame, so childCount and the indices stay
        // stable while this loop runs.
        for (int a = 0; a < ShelfProductParent.childCount; a++)
        {
            Destroy(ShelfProductParent.GetChild(a).gameObject);
        }

        addProductCards(tab);
    }

    /// <summary>
    /// Three cases: a stocked item shows the All tab (category 0), an item with no stock clears the
    /// cards and forces the All tab, and a negative item id (empty shelf) shows All using whatever
    /// tab is current.
    /// </summary>
    public void SetData(ShelfView shelfView, bool istab = false)
    {
        upgradeText.text =
            Util.AppendString(new string[] { SupermallConstants.Upgrade, LocalizationManager.getKritidevString("!") });

        ALLTabText.text = SupermallConstants.ALL;
        GROCERYTabText.text = SupermallConstants.GROCERY;
        FIElDTabText.text = SupermallConstants.FIELD;
        TEXTILETabText.text = SupermallConstants.TEXTILE;

        upgradeText.font = Localise.getFont();
        ALLTabText.font = Localise.getFont();
        GROCERYTabText.font = Localise.getFont();
        FIElDTabText.font = Localise.getFont();
        TEXTILETabText.font = Localise.getFont();

        _shelfView = shelfView;
        shelf = Singleton<SupermallEngine>.Instance.Info.Shelves[_shelfView.shelfID];
        product = Inventory.GetProduct(shelf.CurrentItemId);
        
        selectedItemname.text = Inventory.getProductNameLocalised(product.Id);
        selectedItemname.font = Localise.getFont();

        // A negative CurrentItemId means the shelf holds nothing.
        if (shelf.CurrentItemId >= 0 && product.Qty > 0)
        {
            int category = 0;

            // When istab is set, the old cards are removed and the tab goes back to tabs[0] before
            // the rebuild.
            if (istab)
            {
                for (int a = 0; a < ShelfProductParent.childCount; a++)
                {
                    Destroy(ShelfProductParent.GetChild(a).gameObject);
                }

                switchTabDependingOnProductCateogory(category);
            }

            currentTab.sprite = LoadAllAssets.SelectedTab;
            currentTab.rectTransform.sizeDelta = new Vector2(currentTab.rectTransform.sizeDelta.x, 80);
            SetShelfInfo();
            addProductCards((CATEGORY)category);
        }
        else if(shelf.CurrentItemId >= 0)
        {
            for (int a = 0; a < ShelfProductParent.childCount; a++)
            {
                Destroy(ShelfProductParent.GetChild(a).gameObject);
            }
            tab = CATEGORY.All;
            currentTab = tabs[0];
            currentTab.sprite = LoadAllAssets.SelectedTab;
            currentTab.rectTransform.sizeDelta = new Vector2(currentTab.rectTransform.sizeDelta.x, 80);
            
            SetShelfInfo();
            addProductCards(CATEGORY.All);

        }
        else
        {
            tab = CATEGORY.All;
            currentTab.sprite = LoadAllAssets.SelectedTab;
            currentTab.rectTransform.sizeDelta = new Vector2(currentTab.rectTransform.sizeDelta.x, 80);
            SetShelfInfo();
            addProductCards(CATEGORY.All);
        }

        // The UpgradeD parameter is capped at 2, and the next-upgrade preview is one higher but
        // also capped. For example, upgrade 1 previews 2, and upgrade 2 or 3 previews 2.
        int shelfType = ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)shelf.CurrentItemId);
        int upgrade = shelf.CurrentUpgradeId;
        if (upgrade > 2)
        {
            upgrade = 2;
        }
        shelfAnimator.SetInteger(SupermallConstants.Type, shelfType);
        shelfAnimator.SetInteger(SupermallConstants.UpgradeD, upgrade);
        SetShelfSlot(0);
        int newUpgrade = upgrade + 1 > 2 ? 2 : upgrade + 1;
        nextUpgradeshelfAnimator.SetInteger(SupermallConstants.Type, shelfType);
        nextUpgradeshelfAnimator.SetInteger(SupermallConstants.UpgradeD, newUpgrade);
        // The costs are looked up with the capped upgrade value, so upgrade 3 shows the costs for
        // 2.
        gemsForUpgrade.text = ShelvesInfo.getGemsRequiredForThisUpgrade(upgrade).ToString();
        blocksForUpgrade.text = ShelvesInfo.getBlcksRequiredForThisUpgrade(upgrade).ToString();
        gemsForUpgrade.font = Localise.getFont();
        blocksForUpgrade.font = Localise.getFont();
        upgradeTextMsg.font = Localise.getFont();
        // Upgrades below 3 can still buy capacity; at 3 the max text shows and the purchase button
        // is hidden.
        if (shelf.CurrentUpgradeId < 3)
        {
            upgradeTextMsg.text = Util.AppendString(new String[]{ SupermallConstants.Upgrade_capacity_to, " " , nexUPgradeCapacity().ToString() });
            purchseButton.gameObject.SetActive(true);
        }
        else
        {
            upgradeTextMsg.text = SupermallConstants.Max_Reached;
            purchseButton.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Returns true in every path.
    /// </summary>
    public bool ChangeShelfType(int itemId)
    {
        int productIndex = 0;

        // The old item is taken out of the mall list and its position remembered. The new item is
        // then inserted at that position if it is not already there, so the list keeps its order.
        // If the old item was not in the list, the new one goes to index 0.
        if (Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Contains(shelf.CurrentItemId))
        {
            productIndex = Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.IndexOf(shelf.CurrentItemId);
            Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Remove(shelf.CurrentItemId);
        }
        shelf.CurrentItemId = itemId;
        _shelfView.SetShelfView(false);
        Singleton<SupermallEngine>.Instance.showUIEffect(_shelfView.ShlefIcon.transform.position+new Vector3(0,-0.5f,0),1);
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.ITEM_READY);
        if (!Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Contains(shelf.CurrentItemId))
        {
            Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Insert(productIndex, shelf.CurrentItemId);
        }
        product = Inventory.GetProduct(shelf.CurrentItemId);
        SetShelfInfo();
        int shelfType = ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)shelf.CurrentItemId);
        int upgrade = shelf.CurrentUpgradeId;
        if (upgrade > 2)
        {
            upgrade = 2;
        }
        shelfAnimator.SetInteger(SupermallConstants.Type, shelfType);
        shelfAnimator.SetInteger(SupermallConstants.UpgradeD, upgrade);
        ChangeSelectedCard(product);
        // Saves the whole engine Info under a path made of AdsManager.FilePath plus the current
        // scene name, so the new item persists.
        Util.WriteToBinaryFile<ShelvesInfo>(AdsManager.FilePath + Util.getCurrentSceneName(), Singleton<SupermallEngine>.Instance.Info,false);

        upgradeTextMsg.font = Localise.getFont();
        if (shelf.CurrentUpgradeId < 3)
        {
            upgradeTextMsg.text = Util.AppendString(new String[] { SupermallConstants.Upgrade_capacity_to, " ", nexUPgradeCapacity().ToString() });
            purchseButton.gameObject.SetActive(true);
        }
        else
        {
            upgradeTextMsg.text = SupermallConstants.Max_Reached;
            purchseButton.gameObject.SetActive(false);

        }

        return true;
    }

    /// <summary>
    /// category is also used as an index into tabs, so it must be below tabs.Count.
    /// </summary>
    private void switchTabDependingOnProductCateogory(int category)
    {
        tab = (CATEGORY)category;
        currentTab = tabs[category];
    }

    /// <summary>
    /// An empty shelf only resets the world view. Otherwise the shelf type's sprite pair supplies
    /// the top (index 0) and bottom (index 1), and then the view, the animator and the product icon
    /// are refreshed.
    /// </summary>
    private void SetShelfInfo()
    {
        int shelfCapacity = ShelfCapacity();

        if (shelf.CurrentItemId < 0)
        {
            _shelfView.ResetShelfView();
            return;
        }
        else
        {
            ShelfUp.sprite = LoadAllAssets.GetShelfByType(product.ShelfType)[0];
            ShelfBottom.sprite = LoadAllAssets.GetShelfByType(product.ShelfType)[1];
        }
        int prodCount = product.Qty;
        int stackPerLine = 0;
        _shelfView.SetShelfView(false);
        int shelfType = ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)shelf.CurrentItemId);
        int upgrade = shelf.CurrentUpgradeId;
        if (upgrade > 2)
        {
            upgrade = 2;
        }
        shelfAnimator.SetInteger(SupermallConstants.Type, shelfType);
        shelfAnimator.SetInteger(SupermallConstants.UpgradeD, upgrade);
        SetShelfSlot(0);
    }

    /// <summary>
    /// Shows the organic icon when the product has any organic count, and the regular icon
    /// otherwise.
    /// </summary>
    public void SetShelfSlot(int slotNumber)
    {
        int shelfType = ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)shelf.CurrentItemId);
        int currentUpgrade = shelf.CurrentUpgradeId;
        ProductInfo itemInfo = Inventory.GetProduct( shelf.CurrentItemId);

        if (itemInfo.OrganicCount > 0)
        {
            productSelected.sprite = LoadAllAssets.GetProductIconO(itemInfo.OrganincProductIconName);
        }
        else
        {
            productSelected.sprite = LoadAllAssets.GetProductIcon(itemInfo.Name, true);
        }
    }

    /// <summary>
    /// Resets the highlighted tab to its normal look before hiding the page, then recalculates
    /// store capacity and clears the parabolic animation objects.
    /// </summary>
    public void Close()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        currentTab.rectTransform.sizeDelta = new Vector2(currentTab.rectTransform.sizeDelta.x, 70);
        currentTab.sprite = LoadAllAssets.NormalTab;
        UIManager.HidePage(UI_PAGES_ID.SHELF);
        StoreCapacityBarControl.notiffyCapacityCalculater();
        ParabolicAnimation.Instance.DestroyGameObjects();
    }

    /// <summary>
    /// Gems are checked before blocks. Costs are read at the current upgrade before it is
    /// incremented, so the amounts deducted and logged match the prices shown.
    /// </summary>
    public void UpgradeCapacity()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (shelf.CurrentUpgradeId < 3)
        {
            if (XP.Gems >= ShelvesInfo.getGemsRequiredForThisUpgrade(shelf.CurrentUpgradeId))
            {
                ProductInfo blocksQtyInStore = Inventory.getProduct(PRODUCT_IDS.Blocks);
                if (blocksQtyInStore.Qty >= ShelvesInfo.getBlcksRequiredForThisUpgrade(shelf.CurrentUpgradeId))
                {
                    blocksQtyInStore.RemoveCount(ShelvesInfo.getBlcksRequiredForThisUpgrade(shelf.CurrentUpgradeId));
                    XP.Gems -= ShelvesInfo.getGemsRequiredForThisUpgrade(shelf.CurrentUpgradeId);
                    CustomAnalytics.Instance.logSinkEvent(CustomAnalytics.Gems_Key,ShelvesInfo.getGemsRequiredForThisUpgrade(shelf.CurrentUpgradeId), "Ingame Shelf Upgrade");
                    shelf.CurrentUpgradeId++;

                    // Refreshes the panel for the new upgrade before hiding it and asking for a
                    // storage save.
                    SetData(_shelfView);
                    UIManager.HidePage(UI_PAGES_ID.SHELF);
                    Singleton<SupermallEngine>.Instance.showUIEffect(_shelfView.transform.position,0);
                    SoundManager.Stop(SOUND.BTN_CLICK);
                    SoundManager.Play(SOUND.ITEM_READY);
                    StoreCapacityBarControl.notiffyCapacityCalculater();
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);
                }
                else
                {
                    // The shortfall is passed as a one-item list. For example, needing 10 blocks
                    // with 4 in store gives 6.
                    List<ProductInfo> list = new List<ProductInfo>();
                    list.Add(
                        new ProductInfo(
                            blocksQtyInStore.Id,
                            Mathf.Abs(ShelvesInfo.getBlcksRequiredForThisUpgrade(shelf.CurrentUpgradeId) - blocksQtyInStore.Qty),
                            blocksQtyInStore.Name));

                    UIManager.ShowPage(UI_PAGES_ID.MISSING_RESOURCE);
                    Singleton<NotEnoughResourceHandler>.Instance.setData(list,
                        NOT_ENOUGH_RESOURCE_TYPE.TYPE_SHELF_UPGRADE, null, null, null, null, null, null, _shelfView);

                }
            }
            else
            {
                UIManager.Instance.openGemsPage();
            }
        }
    }

    /// <summary>
    /// Upgrade indices are 0-based but the capacity table is read one higher, so upgrade 0 reads
    /// entry 1.
    /// </summary>
    private int ShelfCapacity()
    {
        int shelfType = ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)shelf.CurrentItemId);
        int upgrade = shelf.CurrentUpgradeId;
        return SupermallDesigner.getShelfCapacityPerUpgrade(upgrade + 1);

    }

    /// <summary>
    /// Same lookup one upgrade ahead: upgrade 0 reads entry 2.
    /// </summary>
    private int nexUPgradeCapacity()
    {
        int shelfType = ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)shelf.CurrentItemId);
        int upgrade = shelf.CurrentUpgradeId;
        upgrade++;
        return SupermallDesigner.getShelfCapacityPerUpgrade(upgrade + 1);
    }

    /// <summary>
    /// Each frame after Update, sets the next-upgrade preview to the same capped values that
    /// SetData uses.
    /// </summary>
    void LateUpdate()
    {
        int currentUpgrade = shelf.CurrentUpgradeId;
        int newUpgrade = currentUpgrade + 1 > 2 ? 2 : currentUpgrade + 1;
        int shelfType = ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)shelf.CurrentItemId);
        nextUpgradeshelfAnimator.SetInteger(SupermallConstants.Type, shelfType);
        nextUpgradeshelfAnimator.SetInteger(SupermallConstants.UpgradeD,newUpgrade);
    }
}
