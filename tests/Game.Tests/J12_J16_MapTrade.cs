using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>Trees, barn, buying what is missing, street customers and Mike's orders on the farm map.</summary>
    public class MapTrade : GameTest
    {
        private readonly ITestOutputHelper output;

        private readonly System.IO.StringWriter log = new System.IO.StringWriter();

        public MapTrade(ITestOutputHelper output)
        {
            this.output = output;
            Console.SetOut(log);
        }

        public override void Dispose()
        {
            base.Dispose();
            // The game's static state outlives the scene: a new launch starts from its files.
            TreeSetDataController.setNull();
            DemandGenerationDetails.setNull();
            MapDemandGenerationUnit.isMapDemandHelpActive = false;
            MapDemandGenerationUnit.isMikeHelpActive = false;
            MapDemandGenerationUnit.firstCustomerPopupShown = false;
            UIManager.isUIActive = false;
            foreach (string line in log.ToString().Split('\n').Where(l => l.StartsWith("Exception") || l.StartsWith("Error") || l.StartsWith("   at")).Take(60))
            {
                output.WriteLine(line);
            }
        }

        // The player scrolls the map to the object, then taps it.
        private void TapOnScreen(string name)
        {
            ScrollAndTap(GameObject.Find(name).transform.position);
            FrameDriver.Run(2);
        }

        private static TreeSetController TreeSet(int index)
        {
            return GameObject.Find("TreeSet" + index).GetComponent<TreeSetController>();
        }

        // The blade is chosen on the tree set's input popup and dragged over the tree set (by a player past the
        // tutorial: while it runs, the tree sets take no taps).
        private void DragBladeOver(TreeSetController tree)
        {
            Singleton<FtueManager>.Instance.FTUE_INDEX = Singleton<FtueManager>.Instance.help.Length;
            TapOnScreen(tree.name);
            Assert.Equal(tree.uniqueId, ShowInputUI.Instance.SelectedUniqueId);
            ShowInputUI.Instance.Object[0].transform.Find("1").GetComponent<InputIconDetails>().SelectIcon();
            Assert.True(Host.Tap(tree.name));
        }

        [Fact]
        public void J12_ClearTrees()
        {
            LaunchToMap();
            TreeSetController tree = TreeSet(0);
            string id = tree.uniqueId;
            int blades = Inventory.GetProduct(PRODUCT_IDS.Blade).Qty;
            Assert.True(blades > 0);
            DragBladeOver(tree);
            Assert.Equal(blades - 1, Inventory.GetProduct(PRODUCT_IDS.Blade).Qty);
            Assert.NotNull(TreeSetDataController.getInstacne().ListOfTreeSet[id].job);
            // The blade's job takes its product's time (a minute).
            FrameDriver.RunSeconds(30f);
            Assert.False(tree == null);
            FrameDriver.RunSeconds(35f);
            Assert.True(tree == null);
            Assert.Contains(id, TreeSetDataController.getInstacne().ListOfTreeSetCleared);
            Assert.False(TreeSetDataController.getInstacne().ListOfTreeSet.ContainsKey(id));
            // Saved: a fresh read of the file holds the cleared tree set.
            TreeSetDataController.setNull();
            Assert.Contains(id, TreeSetDataController.getInstacne().ListOfTreeSetCleared);
        }

        [Fact]
        public void J13_Barn()
        {
            LaunchToMap();
            // What the barn's OpenPage does.
            UIManager.ShowPage(UI_PAGES_ID.BARN);
            Singleton<BarnUI>.Instance.SetData(true);
            Assert.True(BarnUI.Instance.gameObject.activeInHierarchy);
            Assert.Equal(Inventory.Instance.totalItems().ToString(), BarnUI.Instance.currentCount.text);
            Assert.Equal(XP.getCurrentBarnCapacity().ToString(), BarnUI.Instance.limit.text);
            Assert.True(BarnUI.Instance.BarnProductParent.childCount > 0);

            // Trash from the first product shown: five (or all) of it go.
            BarnProductUI row = BarnUI.Instance.BarnProductParent.GetChild(0).GetComponent<BarnProductUI>();
            ProductInfo info = row.products[0].info;
            int before = row.products[0].organic ? info.OrganicCount : info.NonOrganic;
            row.Trash(0);
            Assert.True(BarnUI.Instance.trashUI.gameObject.activeSelf);
            BarnUI.Instance.trashUI.Trash();
            int after = row.products[0].organic ? info.OrganicCount : info.NonOrganic;
            Assert.Equal(Math.Max(0, before - TrashUI.defaultTrashCount), after);
            Assert.False(BarnUI.Instance.trashUI.gameObject.activeSelf);

            // Upgrade: gems and blocks of the current tier are spent, the capacity grows.
            int capacity = XP.getCurrentBarnCapacity();
            int gemsNeeded = XP.getGemsRequiredForUpgrade();
            int blocksNeeded = XP.getBlocksRequiredForUpgrade();
            XP.Gems = gemsNeeded + 3;
            Inventory.AddProductUnitQtyOrganic(PRODUCT_IDS.Blocks, blocksNeeded);
            int blocks = Inventory.GetProduct(PRODUCT_IDS.Blocks).Qty;
            BarnUI.Instance.barnUpgrade();
            Assert.Equal(3, (int)XP.Gems);
            Assert.Equal(blocks - blocksNeeded, Inventory.GetProduct(PRODUCT_IDS.Blocks).Qty);
            Assert.True(XP.getCurrentBarnCapacity() > capacity);
            Assert.Equal(XP.getCurrentBarnCapacity().ToString(), BarnUI.Instance.limit.text);
        }

        [Fact]
        public void J14_BuyMissingWithGems()
        {
            LaunchToMap();
            TreeSetController tree = TreeSet(1);
            ProductInfo blade = Inventory.GetProduct(PRODUCT_IDS.Blade);
            blade.RemoveCount(blade.Qty);
            XP.Gems = 100;
            DragBladeOver(tree);
            // No blade: the missing-resources page asks the blade's gem price for exactly one blade.
            Assert.True(NotEnoughResourceHandler.Instance.gameObject.activeInHierarchy);
            Assert.Null(TreeSetDataController.getInstacne().ListOfTreeSet[tree.uniqueId].job);
            Assert.Equal((1 * Inventory.BladeCost).ToString(), NotEnoughResourceHandler.Instance.gemText.text);
            NotEnoughResourceHandler.Instance.doitNow();
            // Bought and used at once: the cutting goes on.
            Assert.Equal(100 - Inventory.BladeCost, (int)XP.Gems);
            Assert.Equal(0, blade.Qty);
            Assert.NotNull(TreeSetDataController.getInstacne().ListOfTreeSet[tree.uniqueId].job);
        }

        // The street customer waiting with an order (other than the first), once the receipts have made one.
        private static MapCustomer WaitingCustomer(bool first)
        {
            MapCustomer found = null;
            RunUntil(() =>
            {
                found = MapDemandGenerationUnit.Instance.listofMapCustomers.FirstOrDefault(c => c != null && c.MapCustomerDetails.Order != null
                    && c.MapCustomerDetails.CustomerState == MAP_CUSTOMER_STATE.WAITING_FOR_ORDER && c.MapCustomerDetails.IsFirstCustomer == first);
                return found != null;
            }, 180f);
            return found;
        }

        [Fact]
        public void J15_StreetCustomers()
        {
            LaunchToMap();
            // What the tutorial does once the first cream is made (MapItemView.startSingleDemandUnit).
            DemandGenerationDetails.getInstance().StartedSingleDemand = true;
            DemandGenerationDetails.getInstance().startSingleDemand();
            // The first customer comes for the cream, Sara tells of her order; the player sells her the one given.
            MapCustomer first = WaitingCustomer(true);
            RunUntil(() => UIManager.CurrentPage == UI_PAGES_ID.SARA_POPUP, 10f);
            Host.Command("press SaraPopupHandler.SureButton");
            Host.Command("press SaraPopupHandler.SureButton");
            FrameDriver.RunSeconds(1f);
            first.customMouseUp();
            Assert.True(CustomerPopup.Instance.isActive());
            CustomerPopup.Instance.YesSure();
            Assert.True(first.MapCustomerDetails.Served);

            // The receipts make the next demand; a customer comes for it.
            MapCustomer customer = WaitingCustomer(false);
            Order order = customer.MapCustomerDetails.Order;
            ProductInfo product = Inventory.GetProduct(order.ProductID);
            Inventory.AddProductUnitQtyOrganic((PRODUCT_IDS)order.ProductID, order.Qty);
            int have = product.OrganicCount;
            float coins = XP.Coins;
            float xp = XP.CurrentSubXP;
            customer.customMouseUp();
            Assert.True(CustomerPopup.Instance.isActive());
            Assert.Equal(order.Qty.ToString(), CustomerPopup.Instance.countText.text);
            CustomerPopup.Instance.YesSure();
            Assert.False(CustomerPopup.Instance.isActive());
            Assert.Equal(coins + order.Qty * product.SellingCost, XP.Coins);
            Assert.Equal(have - order.Qty, product.OrganicCount);
            Assert.True(customer.MapCustomerDetails.Served);
            FrameDriver.RunSeconds(5f);
            Assert.True(XP.CurrentSubXP > xp || XP.CurrentXP > 1);
        }

        [Fact]
        public void J16_MikesOrders()
        {
            LaunchToMap();
            // Mike's orders start at their level.
            DemandGenerationDetails.getInstance().startMultipleDemand(false);
            RunUntil(() => DemandGenerationDetails.getInstance().multipleDemand.Count > 0 && MapDemandGenerationUnit.Instance.cart != null, 600f);
            // The barn holds the first order; what Mike's OpenPage does when no transport has a reward waiting.
            ActualDemand demand = DemandGenerationDetails.getInstance().multipleDemand[0];
            foreach (Order o in demand.order)
            {
                Inventory.AddProductUnitQtyOrganic((PRODUCT_IDS)o.ProductID, o.Qty);
            }
            UIManager.ShowPage(UI_PAGES_ID.DemandPopup);
            FrameDriver.RunSeconds(1f);
            Assert.True(((DemandPopUp)UnityEngine.Object.FindObjectOfType(typeof(DemandPopUp))).gameObject.activeInHierarchy);
            float coins = XP.Coins;
            int orders = DemandGenerationDetails.getInstance().multipleDemand.Count;
            ((DemandPopUp)UnityEngine.Object.FindObjectOfType(typeof(DemandPopUp))).supplyByCart();
            // The order shown (one the barn holds everything for) is gone.
            Assert.Equal(orders - 1, DemandGenerationDetails.getInstance().multipleDemand.Count);
            MapTransport cart = MapDemandGenerationUnit.Instance.cart;
            Assert.NotNull(cart.MapTransoportDetails.Reward);
            FrameDriver.RunSeconds(1.5f);
            Assert.NotEqual(TRANSPOPRT_STATE.WAITING_FOR_ORDER, cart.MapTransoportDetails.State);
            // The cart drives off and comes back with the reward, collected from Mike's building (as a tap opens it).
            RunUntil(() => cart.MapTransoportDetails.State == TRANSPOPRT_STATE.WAITING_FOR_ORDER, 600f);
            Assert.Equal(coins, XP.Coins);
            ((MapItemView)GameObject.Find("SUPPLIER").GetComponent(typeof(MapItemView))).OpenPage();
            FrameDriver.RunSeconds(3f);
            Assert.True(XP.Coins > coins);
            Assert.Null(cart.MapTransoportDetails.Reward);
        }
    }
}
