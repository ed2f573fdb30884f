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

        // A player past the tutorial (while it runs, taps reach only the object its step points at).
        private void LaunchPastTutorial()
        {
            LaunchToMap();
            Singleton<FtueManager>.Instance.FTUE_INDEX = Singleton<FtueManager>.Instance.help.Length;
        }

        private static TreeSetController TreeSet(int index)
        {
            return GameObject.Find("TreeSet" + index).GetComponent<TreeSetController>();
        }

        // A tap on the tree set opens its input popup; the blade is pressed there and dragged over the tree set.
        private void DragBladeOver(TreeSetController tree)
        {
            Do("tap " + tree.name);
            Assert.Equal(tree.uniqueId, ShowInputUI.Instance.SelectedUniqueId);
            Do("press InputIconDetails.SelectIcon on Panel0/1", "tap " + tree.name);
        }

        // The name the player taps the object by ("Girl(Clone)#2" for the second of that name).
        private static string NameOf(Component target)
        {
            for (int n = 1; ; n++)
            {
                if (Player.Host.FindObject(target.name + "#" + n, false) == target.gameObject)
                {
                    return "\"" + target.name + "#" + n + "\"";
                }
            }
        }

        // A level-2 player (one XP short of level 3 when asked) builds a dairy or a cowshed and opens it: a new building's XP.
        private void BuildAndOpen(FACTORY_TYPE type, bool nearLevel3 = false)
        {
            XP.CurrentXP = 2;
            GameEngine.xpDetails = XP.Instance.GetXPDetails(2);
            XP.CurrentSubXP = nearLevel3 ? GameEngine.xpDetails.SubXp - 1 : 0;
            XP.Coins = 5000;
            Do("press UIManager.ShowPage PLANT_FACTORY", "press PlantFactoryUI.CreateFacory " + (int)type, "press MapEngine.EditOk", "wait 5", "tap " + type, "wait 3");
        }

        [Fact]
        public void J12_ClearTrees()
        {
            LaunchPastTutorial();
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
            LaunchPastTutorial();
            Do("tap BARN", "wait 2");
            Assert.True(BarnUI.Instance.gameObject.activeInHierarchy);
            Assert.Equal(Inventory.Instance.totalItems().ToString(), BarnUI.Instance.currentCount.text);
            Assert.Equal(XP.getCurrentBarnCapacity().ToString(), BarnUI.Instance.limit.text);
            Assert.True(BarnUI.Instance.BarnProductParent.childCount > 0);

            // Trash from the first product shown: five (or all) of it go.
            BarnProductUI row = BarnUI.Instance.BarnProductParent.GetChild(0).GetComponent<BarnProductUI>();
            ProductInfo info = row.products[0].info;
            int before = row.products[0].organic ? info.OrganicCount : info.NonOrganic;
            Do("press BarnProductUI.Trash 0 on " + row.name);
            Assert.True(BarnUI.Instance.trashUI.gameObject.activeSelf);
            Do("press TrashUI.Trash");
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
            Do("press BarnUI.barnUpgrade");
            Assert.Equal(3, (int)XP.Gems);
            Assert.Equal(blocks - blocksNeeded, Inventory.GetProduct(PRODUCT_IDS.Blocks).Qty);
            Assert.True(XP.getCurrentBarnCapacity() > capacity);
            Assert.Equal(XP.getCurrentBarnCapacity().ToString(), BarnUI.Instance.limit.text);
        }

        [Fact]
        public void J14_BuyMissingWithGems()
        {
            LaunchPastTutorial();
            TreeSetController tree = TreeSet(1);
            ProductInfo blade = Inventory.GetProduct(PRODUCT_IDS.Blade);
            blade.RemoveCount(blade.Qty);
            XP.Gems = 100;
            DragBladeOver(tree);
            // No blade: the missing-resources page asks the blade's gem price for exactly one blade.
            Assert.True(NotEnoughResourceHandler.Instance.gameObject.activeInHierarchy);
            Assert.Null(TreeSetDataController.getInstacne().ListOfTreeSet[tree.uniqueId].job);
            Assert.Equal((1 * Inventory.BladeCost).ToString(), NotEnoughResourceHandler.Instance.gemText.text);
            Do("press NotEnoughResourceHandler.doitNow");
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
            LaunchPastTutorial();
            // The first dairy's cream: its help shows the drag, the cream dropped on the dairy ends it and the
            // first customer comes for it; Sara tells of her order, the player sells her the one given.
            Inventory.AddProductUnitQtyOrganic(PRODUCT_IDS.MILK, 10);
            BuildAndOpen(FACTORY_TYPE.DAIRY);
            Assert.True(MapEngine.isCreateCreamFtueShow);
            Do("tap DAIRY", "wait 1", "press InputIconDetails.SelectIcon on Panel1/1", "tap DAIRY");
            Assert.False(MapEngine.isCreateCreamFtueShow);
            MapCustomer first = WaitingCustomer(true);
            Assert.True(MapDemandGenerationUnit.isMapDemandHelpActive);
            RunUntil(() => UIManager.CurrentPage == UI_PAGES_ID.SARA_POPUP, 10f);
            Do("press SaraPopupHandler.SureButton", "press SaraPopupHandler.SureButton", "tap " + NameOf(first));
            Assert.True(CustomerPopup.Instance.isActive());
            Do("press CustomerPopup.YesSure");
            Assert.True(first.MapCustomerDetails.Served);
            Assert.False(MapDemandGenerationUnit.isMapDemandHelpActive);

            // The receipts make the next demand; a customer comes for it.
            MapCustomer customer = WaitingCustomer(false);
            Order order = customer.MapCustomerDetails.Order;
            ProductInfo product = Inventory.GetProduct(order.ProductID);
            Inventory.AddProductUnitQtyOrganic((PRODUCT_IDS)order.ProductID, order.Qty);
            int have = product.OrganicCount;
            float coins = XP.Coins;
            float xp = XP.CurrentSubXP;
            int level = XP.CurrentXP;
            Do("tap " + NameOf(customer));
            Assert.True(CustomerPopup.Instance.isActive());
            Assert.Equal(order.Qty.ToString(), CustomerPopup.Instance.countText.text);
            Do("press CustomerPopup.YesSure");
            Assert.False(CustomerPopup.Instance.isActive());
            Assert.Equal(coins + order.Qty * product.SellingCost, XP.Coins);
            Assert.Equal(have - order.Qty, product.OrganicCount);
            Assert.True(customer.MapCustomerDetails.Served);
            FrameDriver.RunSeconds(5f);
            Assert.True(XP.CurrentSubXP > xp || XP.CurrentXP > level);
        }

        [Fact]
        public void J16_MikesOrders()
        {
            LaunchPastTutorial();
            // Level 3 by a new cowshed's XP: the level-up popup closed, Mike comes with his introduction.
            BuildAndOpen(FACTORY_TYPE.COWSHED, true);
            RunUntil(() => UIManager.Instance.LevelUpPopUp.activeSelf, 60f);
            Do("press LevelUp.closeLevelUpPopup", "wait 2");
            Assert.True(MapDemandGenerationUnit.isMikeHelpActive);
            Do("press MikePopupHandler.buttonPressed", "press MikePopupHandler.buttonPressed");
            Assert.False(MapDemandGenerationUnit.isMikeHelpActive);
            RunUntil(() => DemandGenerationDetails.getInstance().multipleDemand.Count > 0 && MapDemandGenerationUnit.Instance.cart != null, 600f);
            // The barn holds the first order; a tap on Mike opens his orders when no transport has a reward waiting.
            ActualDemand demand = DemandGenerationDetails.getInstance().multipleDemand[0];
            foreach (Order o in demand.order)
            {
                Inventory.AddProductUnitQtyOrganic((PRODUCT_IDS)o.ProductID, o.Qty);
            }
            Do("tap SUPPLIER", "wait 2");
            Assert.True(((DemandPopUp)UnityEngine.Object.FindObjectOfType(typeof(DemandPopUp))).gameObject.activeInHierarchy);
            float coins = XP.Coins;
            int orders = DemandGenerationDetails.getInstance().multipleDemand.Count;
            Do("press DemandPopUp.supplyByCart");
            // The order shown (one the barn holds everything for) is gone.
            Assert.Equal(orders - 1, DemandGenerationDetails.getInstance().multipleDemand.Count);
            MapTransport cart = MapDemandGenerationUnit.Instance.cart;
            Assert.NotNull(cart.MapTransoportDetails.Reward);
            FrameDriver.RunSeconds(1.5f);
            Assert.NotEqual(TRANSPOPRT_STATE.WAITING_FOR_ORDER, cart.MapTransoportDetails.State);
            // The cart drives off and comes back with the reward, collected by a tap on Mike.
            RunUntil(() => cart.MapTransoportDetails.State == TRANSPOPRT_STATE.WAITING_FOR_ORDER, 600f);
            Assert.Equal(coins, XP.Coins);
            Do("press DemandPopUp.close", "tap SUPPLIER", "wait 3");
            Assert.True(XP.Coins > coins);
            Assert.Null(cart.MapTransoportDetails.Reward);

            // The truck bought with gems: its buy button goes, the page stays; the next order goes by truck.
            foreach (Order o in DemandGenerationDetails.getInstance().multipleDemand.SelectMany(d => d.order))
            {
                Inventory.AddProductUnitQtyOrganic((PRODUCT_IDS)o.ProductID, o.Qty);
            }
            XP.Gems = DemandPopUp.TRUCK_BUY_COST;
            Do("tap SUPPLIER", "wait 2", "press DemandPopUp.BuyTruck");
            DemandPopUp popup = (DemandPopUp)UnityEngine.Object.FindObjectOfType(typeof(DemandPopUp));
            Assert.Equal(0, XP.Gems);
            Assert.False(popup.truckBuyText.gameObject.activeInHierarchy);
            Assert.True(popup.gameObject.activeInHierarchy);
            orders = DemandGenerationDetails.getInstance().multipleDemand.Count;
            Do("press DemandPopUp.supplyByTruck", "wait 2");
            Assert.Equal(orders - 1, DemandGenerationDetails.getInstance().multipleDemand.Count);
            Assert.NotEqual(TRANSPOPRT_STATE.WAITING_FOR_ORDER, MapDemandGenerationUnit.Instance.truck.MapTransoportDetails.State);
        }

        [Fact]
        public void J16_Level3PlayerWithoutOrdersGetsThem()
        {
            // A level-3 player whose orders never started (the level-up popup was left open): they start as the
            // demands load, and Mike's page opens.
            LaunchPastTutorial();
            XP.CurrentXP = 3;
            DemandGenerationDetails.setNull();
            Assert.NotNull(DemandGenerationDetails.getInstance().getDemandRecieptHandlerForType(DemandRecieptType.MULTIPLE_DEMAND));
            Do("tap SUPPLIER", "wait 2");
            Assert.Equal(UI_PAGES_ID.DemandPopup, UIManager.CurrentPage);
            Assert.DoesNotContain("NullReferenceException", log.ToString());
        }
    }
}
