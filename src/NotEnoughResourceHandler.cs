/*
 * Shows a dialog listing the products a player is missing, prices them in gems, and on payment
 * adds them to the inventory and finishes the action that was blocked. setData stores the context
 * for one dialog: the action type and whichever of item view, customer, demand, tree controller,
 * transport or shelf applies. It then rebuilds the rows and writes the gem total into gemText.
 * doitNow reads that total back from gemText, so setData must run before it. Both the grant and
 * the follow-up action use the fields left by the last setData call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughResourceHandler : Singleton<NotEnoughResourceHandler>
{
  public Text title;
  public Text messege;
  public Text startActionText;
  public GameObject notEnoughItem;
  public Transform contenetParent;
  MapItemView mapItemView;
  List<ProductInfo> productsRequired;
  public Text gemText;
  ProductInfo productToCreate;
  /// <summary>
  /// Chooses which branch of doitNow runs after payment; only the context field for that branch is
  /// read there.
  /// </summary>
  NOT_ENOUGH_RESOURCE_TYPE type;
  MapCustomer mapCustomer;
  ActualDemand demand;
  TreeSetController treesetController;
  MapTransport mapTransoport;
  ShelfView shelf;
  /// <summary>
  /// Reward passed to the transport in the map-demand branch of doitNow.
  /// </summary>
  public int currentXp, currentPrice;
  /// <summary>
  /// All arguments are stored as given, nulls included; a branch in doitNow fails if its own
  /// context argument was left null.
  /// </summary>
  public void setData(List<ProductInfo> required, NOT_ENOUGH_RESOURCE_TYPE _type, MapItemView itemview = null, ProductInfo toCreate = null, MapCustomer customer = null, ActualDemand demand = null, TreeSetController controller = null,MapTransport mapTransoport = null,ShelfView _shelf=null)
  {
    title.text = SupermallConstants.Not_enough_resources;
    messege.text = SupermallConstants.Get_the_missing_resources_and_do_the_action_using_gems;
    startActionText.text = SupermallConstants.TO_START_THE_ACTION;
    title.font = Assets.SimpleLocalization.Localise.getFont();
      messege.font = Assets.SimpleLocalization.Localise.getFont();
      startActionText.font = Assets.SimpleLocalization.Localise.getFont();
      shelf = _shelf;
    mapCustomer = customer;
    this.demand = demand;
    type = _type;
    productToCreate = toCreate;
    mapItemView = itemview;
    productsRequired = required;
    treesetController = controller;
    this.mapTransoport =mapTransoport;
    // Unity defers Destroy until the end of the frame, so childCount does not shrink during this
    // loop and every old row is removed.
    for (int i = 0; i < contenetParent.childCount; i++)
    {
      Destroy(contenetParent.GetChild(i).gameObject);
    }
    int totalGem = 0;
    for (int i = 0; i < productsRequired.Count; i++)
    {
      GameObject temp = Instantiate(notEnoughItem);
      Sprite sprite = null;
      // Ids 49 and 50 take their icon by Name; all other products take it by their organic icon
      // name.
      if (productsRequired[i].Id == 49 || productsRequired[i].Id == 50)
      {
        sprite = LoadAllAssets.GetProductIcon(productsRequired[i].Name, true);
      }
      else
      {
        sprite = LoadAllAssets.GetProductIconO(productsRequired[i].OrganincProductIconName);
      }

      // The inventory entry supplies the ProductionUnit and Time used for pricing and the
      // localised name for the row.
      ProductInfo c = Inventory.GetProduct(productsRequired[i].Id);
      temp.GetComponent<NotEnoughItem>().setData(sprite, productsRequired[i].Qty, Inventory.getProductNameLocalised(c.Id));
      // Integer division counts whole batches with a minimum of one: Qty 5 with unit 2 gives 2,
      // and Qty 1 with unit 3 gives 0, raised to 1.
      int x = productsRequired[i].Qty / c.ProductionUnit;
      if (x == 0) x = 1;
      // Ids 49 and 50 are priced per unit, so Qty 3 of id 49 adds 3 * BladeCost gems.
      if (c.Id == 49)
      {
        totalGem += productsRequired[i].Qty * Inventory.BladeCost;
      }
      else if (c.Id == 50)
      {
        totalGem += productsRequired[i].Qty * Inventory.BlocksCost;
      }
      else
      {
        // Other products are priced by the production time of their batches, for example 2 batches
        // of Time 30 give CalculateGems(60).
        totalGem += Util.CalculateGems(x * c.Time);
      }

      // Setting transform.parent keeps the world transform, which can change local scale, so the
      // scale is reset afterwards.
      temp.transform.parent = contenetParent;
      temp.transform.localScale = Vector3.one;
    }
    // The label doubles as storage for the price that doitNow charges.
    gemText.text = totalGem.ToString();
    gemText.font = Assets.SimpleLocalization.Localise.getFont();
  }

  /// <summary>
  /// Closes the dialog without spending gems or granting anything; stopping the click before
  /// playing it restarts the sound.
  /// </summary>
  public void close()
  {
    SoundManager.Stop(SOUND.BTN_CLICK);
    SoundManager.Play(SOUND.BTN_CLICK);
    UIManager.HidePage(UI_PAGES_ID.MISSING_RESOURCE);
  }
  public void doitNow()
  {
    SoundManager.Stop(SOUND.BTN_CLICK);
    SoundManager.Play(SOUND.BTN_CLICK);
    UIManager.HidePage(UI_PAGES_ID.MISSING_RESOURCE);
    // The price comes back from the label text written by setData.
    int gemCost = int.Parse(gemText.text);
    // If the player cannot pay, nothing is granted and the shop opens instead.
    if (XP.Gems >= gemCost)
    {
      XP.Gems -= gemCost;
      CustomAnalytics.Instance.logSinkEvent(CustomAnalytics.Gems_Key, gemCost, "Not Enough Resources");
      bool axeOrBlocksPurchased = false;
      for (int i = 0; i < productsRequired.Count; i++)
      {
        // Every required product is added to the inventory whatever the type, before the
        // type-specific step runs.
        Inventory.AddProductUnitQtyOrganic((PRODUCT_IDS)productsRequired[i].Id, productsRequired[i].Qty);
        if (productsRequired[i].Id == 49)
        {
          CustomAnalytics.Instance.AxePurchased(productsRequired[i].Qty);
          axeOrBlocksPurchased = true;
        }
        else if (productsRequired[i].Id == 50)
        {
          CustomAnalytics.Instance.WoodenBlockPurchased(productsRequired[i].Qty);
          axeOrBlocksPurchased = true;
        }
      }
      // A general item purchase is logged only when neither id 49 nor id 50 was bought and a
      // product to create was given.
      if (!axeOrBlocksPurchased && productToCreate != null)
      {
        CustomAnalytics.Instance.ItemsPurchased(gemCost);
      }
      // Reselects the stored map item and replays its mouse-over with dragging briefly enabled,
      // then turns dragging off again.
      if (type == NOT_ENOUGH_RESOURCE_TYPE.TYPE_MAP_ITEM_VIEW)
      {
        ShowInputUI.enableDrag = true;
        ShowInputUI.selectedItemEnabled = true;
        ShowInputUI.Instance.SelectedUniqueId = mapItemView.Item.UniqueId;
        ShowInputUI.Instance.product = productToCreate;
        ShowInputUI.Instance.GMapItem = mapItemView.Item;
        mapItemView.CustomMouseOver();
        ShowInputUI.enableDrag = false;
      }
      else if (type == NOT_ENOUGH_RESOURCE_TYPE.TYPE_MAP_CUSTOMER)
      {
        // Each required entry is sold to the customer at productToCreate's SellingCost, which
        // gives coins of Qty * SellingCost along with XP.
        for (int i = 0; i < productsRequired.Count; i++)
        {
          XP.Coins += productsRequired[i].Qty * productToCreate.SellingCost;
          Game.GameData.CoinsMadeCount += Mathf.RoundToInt(productsRequired[i].Qty * productToCreate.SellingCost);
          CustomAnalytics.Instance.logSourceEvent(CustomAnalytics.Coins_Key, productsRequired[i].Qty * productToCreate.SellingCost, "Map Customer");
          HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.COINS, (productsRequired[i].Qty * productToCreate.SellingCost).ToString());
          int xpGain = 0;
          int xp = Util.CalculateXp(productToCreate.Time);
          if (productToCreate.Category == 3)
          {
            xp = 1;
          }
          // XP scales with the fraction of a batch, is at least 1 and is halved for seller
          // products: Qty 3, unit 2, xp 4 gives 6, or 3 when halved; Qty 1, unit 4 gives 0, which
          // is raised to 1.
          float x = (float)productsRequired[i].Qty / ((float)productToCreate.ProductionUnit);
          int count = (int)(x * xp);
          if (count < 1)
          {
            count = 1;
          }
          if (productToCreate.BFromSeller)
          {
            count /= 2;
          }
          if (count < 1)
          {
            count = 1;
          }
          xpGain = count;
          CustomAnalytics.Instance.MapDemandSupplied(null, xpGain, (int)(productsRequired[i].Qty * productToCreate.SellingCost));
          HudEffect.Insatnce.addXpEffect(mapCustomer.transform.position, xpGain);
          // Takes the sold quantity out of productToCreate's stock and adds it to the
          // sold-products tally.
          productToCreate.RemoveCount(productsRequired[i].Qty);
          ProductsCountMaintainer.getInstance().addSoldProductsCount(productsRequired[i].Qty, (PRODUCT_IDS)productsRequired[i].Id);
        }
        // After all entries are paid, the customer is marked served, leaves, and its demand is
        // removed by customer id.
        mapCustomer.MapCustomerDetails.Served = true;
        mapCustomer.exit(true);
        DemandGenerationDetails.getInstance().removeSingleActualDemand(mapCustomer.MapCustomerDetails.CustomerId);
      }
      else if (type == NOT_ENOUGH_RESOURCE_TYPE.TYPE_MAP_DEMAND)
      {
        // Deducts every ordered product and drops this demand from the multiple-demand list; the
        // transport is rewarded and exits even when demand is null.
        if (demand != null)
        {
          for (int i = 0; i < demand.order.Count; i++)
          {
            ProductInfo pInfo = Inventory.GetProduct(demand.order[i].ProductID);
            pInfo.RemoveCount(demand.order[i].Qty);
            ProductsCountMaintainer.getInstance().addSoldProductsCount(demand.order[i].Qty, (PRODUCT_IDS)pInfo.Id);
          }
          DemandGenerationDetails.getInstance().servedMultipleDemnads = true;
          DemandGenerationDetails.getInstance().multipleDemand.Remove(demand);
        }
        mapTransoport.MapTransoportDetails.setReward(currentXp, currentPrice);
        mapTransoport.exit();
        MapEngine.Instance.DefaultFactory[0].setMikePrevCount(-1);
      }
      else if (type == NOT_ENOUGH_RESOURCE_TYPE.TYPE_TREECUT)
      {
        // Input is unlocked again before the tree controller's mouse-over runs, if a controller
        // was given.
        UIManager.isUIActive = false;
        ShowInputUI.enableDrag = true;
        ShowInputUI.selectedItemEnabled = true;
        if (treesetController != null)
        {
          treesetController.CustomerMouseOVer();
        }
      }
      else if (type == NOT_ENOUGH_RESOURCE_TYPE.TYPE_MALL_UPGRADE)
      {
        UIManager.isUIActive = false;
        ShowInputUI.enableDrag = true;
        ShowInputUI.selectedItemEnabled = true;
        // The mall upgrade charges gemsBlocksRequired in addition to gemCost and logs it
        // separately before upgrading.
        XP.Gems -= MallUpgrader.Instance.gemsBlocksRequired;
        CustomAnalytics.Instance.logSinkEvent(CustomAnalytics.Gems_Key, MallUpgrader.Instance.gemsBlocksRequired, "Not Enough Blocks");
        MallUpgrader.Instance.updgrade();
      }
      else if (type == NOT_ENOUGH_RESOURCE_TYPE.TYPE_SHELF_UPGRADE)
      {
          // Shelf and barn upgrades run directly once the missing resources have been added.
          shelf.Upgrade();
      }
      else if (type == NOT_ENOUGH_RESOURCE_TYPE.TYPE_BARN_UPGRADE)
      {
          XP.upgradeBarn();
      }
    }
    else
    {
      UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
      ShopScreen.Instance.setData(0);
    }
  }
}
