using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The supermarket: a day, shelves, boosters and the cashier (J26 to J29).</summary>
    public class J26_Supermarket : GameTest
    {
        [Fact]
        public void J26_SupermarketDay()
        {
            UnityEngine.Random.InitState(26);
            ToMall("Gameplay");
            Assert.True(ActiveShelves().All(s => s.Shelf.CurrentItemId >= 0));
            float coins = XP.Coins;
            float xp = XP.CurrentSubXP;
            int day = XP.CurrentDAY;
            int barn = Inventory.Instance.totalItems();
            Do("press UiTest.StartGame");
            Assert.Equal(SupermallEngine.STATE.STATE_PLAY, SupermallEngine.State);
            PlayDay(900f);
            Assert.Equal(UI_PAGES_ID.GAME_FINISH, UIManager.CurrentPage);
            Assert.Equal(SupermallEngine.STATE.STATE_FINISH, SupermallEngine.State);
            Assert.Equal(day + 1, XP.CurrentDAY);
            Assert.True(CustomerGenerationLogic.maxCustomers > 0);
            Assert.Equal(CustomerGenerationLogic.maxCustomers, SupermallEngine.NumberOfCustomerServed);
            Assert.True(SupermallEngine.itemsServed > 0);
            Assert.True(XP.Coins > coins);
            Assert.True(XP.CurrentSubXP > xp || XP.CurrentXP > 1);
            // Each bill (and each wait at a shelf) rates the customer's patience into the popularity.
            Assert.True(CustomerGenerationDetails.PopularityIndex > SupermallEngine.NumberOfCustomerServed);
            // What stayed on the shelves went back to the barn: the barn lost exactly what was sold.
            Assert.Equal(barn - SupermallEngine.itemsServed, Inventory.Instance.totalItems());
        }

        [Fact]
        public void J26_EachTrolleyUpgradeHoldsMore()
        {
            for (int upgrade = 0; upgrade < SupermallDesigner.TROLLEY_LIMIT_PER_UPGRADE.Length + 2; upgrade++)
            {
                Assert.Equal(SupermallDesigner.getTrolleyLimit(upgrade + 1), SupermallDesigner.getTrolleyLimitNext(upgrade));
                Assert.True(SupermallDesigner.getTrolleyLimitNext(upgrade) > SupermallDesigner.getTrolleyLimit(upgrade));
            }
        }

        [Fact]
        public void J26_GlassMallLiftToFirstFloor()
        {
            UnityEngine.Random.InitState(26);
            ToMall("GameplayGlass");
            ShelfView upstairs = ActiveShelves().First(s => s.tile.node.floor == ANode.Floor.FIRST_FLOOR);
            Do("press UiTest.StartGame");
            Do("tap inventory", "wait 8");
            // The hero rides the lift up to stock a first-floor shelf.
            Do("tap " + upstairs.name);
            RunUntil(() => upstairs.Shelf.CurrentItemsCount > 0, 120f);
            Assert.Equal(ANode.Floor.FIRST_FLOOR, Grid.Instance.NodeFromWorldPointToIsoPoint(Singleton<HeroController>.Instance.transform.position).floor);
            PlayDay(900f);
            Assert.Equal(UI_PAGES_ID.GAME_FINISH, UIManager.CurrentPage);
            Assert.Equal(CustomerGenerationLogic.maxCustomers, SupermallEngine.NumberOfCustomerServed);
        }

        [Fact]
        public void J26_EmptyBarnShowsShortagePopup()
        {
            UnityEngine.Random.InitState(26);
            ToMall("Gameplay", 0);
            Assert.Equal(UI_PAGES_ID.POP_UP, UIManager.CurrentPage);
            Assert.False(SupermallEngine.CanPlay);
        }

        [Fact]
        public void J27_ShelfUpgradeCapacity()
        {
            ToMall("Gameplay");
            // Past the first day, a tap on a shelf opens its page.
            XP.CurrentDAY = 2;
            ShelfView view = ActiveShelves()[0];
            XP.Gems = 0;
            Do("tap " + view.name, "press ShelfViewUI.UpgradeCapacity");
            Assert.Equal(0, view.Shelf.CurrentUpgradeId);
            Assert.Equal(UI_PAGES_ID.SHOP_SCREEN, UIManager.CurrentPage);

            // Gems enough but blocks short: the missing blocks are offered instead.
            int gems = ShelvesInfo.getGemsRequiredForThisUpgrade(0);
            int blocks = ShelvesInfo.getBlcksRequiredForThisUpgrade(0);
            XP.Gems = gems + 5;
            Inventory.RemoveProductQty(PRODUCT_IDS.Blocks, Inventory.getProduct(PRODUCT_IDS.Blocks).Qty);
            Do("press ShopScreen.close", "press ShelfViewUI.UpgradeCapacity");
            Assert.Equal(0, view.Shelf.CurrentUpgradeId);
            Assert.Equal(UI_PAGES_ID.MISSING_RESOURCE, UIManager.CurrentPage);
            Assert.Equal(gems + 5, XP.Gems);

            Inventory.AddProductUnitQty(PRODUCT_IDS.Blocks, blocks);
            int blocksHeld = Inventory.getProduct(PRODUCT_IDS.Blocks).Qty;
            Do("press NotEnoughResourceHandler.close", "press ShelfViewUI.UpgradeCapacity");
            Assert.Equal(1, view.Shelf.CurrentUpgradeId);
            Assert.Equal(5, XP.Gems);
            Assert.Equal(blocksHeld - blocks, Inventory.getProduct(PRODUCT_IDS.Blocks).Qty);
        }

        [Fact]
        public void J27_ShelfProductChange()
        {
            ToMall("Gameplay");
            XP.CurrentDAY = 2;
            ShelfView view = ActiveShelves()[0];
            int before = view.Shelf.CurrentItemId;
            Do("tap " + view.name);
            Assert.Equal(UI_PAGES_ID.SHELF, UIManager.CurrentPage);
            ShelfViewProductsUI[] cards = Singleton<ShelfViewUI>.Instance.ShelfProductParent.GetComponentsInChildren<ShelfViewProductsUI>();
            // A product with fewer than four in the barn is refused.
            ShelfViewProductsUI scarce = cards.First(c => !ActiveShelves().Any(s => s.Shelf.CurrentItemId == c.ProductID));
            Inventory.RemoveProductQty((PRODUCT_IDS)scarce.ProductID, Inventory.GetProduct(scarce.ProductID).Qty - 3);
            Do("press ShelfViewProductsUI.OnSelectProduct on " + scarce.name);
            Assert.Equal(before, view.Shelf.CurrentItemId);

            ShelfViewProductsUI card = cards.First(c => c.ProductID != scarce.ProductID && !ActiveShelves().Any(s => s.Shelf.CurrentItemId == c.ProductID)
                && ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)c.ProductID) != ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)before));
            Do("press ShelfViewProductsUI.OnSelectProduct on " + card.name);
            Assert.Equal(card.ProductID, view.Shelf.CurrentItemId);
            Assert.Equal(ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)card.ProductID), view.shelfAnimator.GetInteger(SupermallConstants.Type));
            Assert.NotEqual(UI_PAGES_ID.SHELF, UIManager.CurrentPage);
            Assert.Contains(card.ProductID, Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall);
            Assert.DoesNotContain(before, Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall);
        }

        [Fact]
        public void J27_EditModeMovesShelf()
        {
            ToMall("Gameplay");
            ShelfView view = ActiveShelves()[0];
            // In and out of edit mode with no shelf taken: the day can still start.
            Do("press UiTest.EditShelves", "press UiTest.EditShelves");
            Assert.Equal(SupermallEngine.STATE.ASSIGN_SHELF, SupermallEngine.State);
            Do("press UiTest.EditShelves");
            Assert.Equal(SupermallEngine.STATE.EDIT_MODE, SupermallEngine.State);
            Do("tap " + view.name);
            Assert.True(UIManager.Instance.editMode.activeSelf);
            // The shelf is carried to the tile under the next press, then the move is confirmed once every shelf stays reachable.
            Do("tap Dustbin");
            Assert.Equal("5,6", view.tile.x + "," + view.tile.y);
            Do("press SupermallEngine.EditModeOk", "wait 2");
            Assert.False(UIManager.Instance.editMode.activeSelf);
            Assert.False(view.tile.node.Walkable);
        }

        [Fact]
        public void J27_UpgradeAndMoveKeptOnTheNextVisit()
        {
            ToMall("Gameplay");
            XP.CurrentDAY = 2;
            XP.Gems = ShelvesInfo.getGemsRequiredForThisUpgrade(0);
            Inventory.AddProductUnitQty(PRODUCT_IDS.Blocks, ShelvesInfo.getBlcksRequiredForThisUpgrade(0));
            int[] products = ActiveShelves().Select(s => s.Shelf.CurrentItemId).ToArray();
            Do("tap Shelf0", "press ShelfViewUI.UpgradeCapacity");
            Do("press UiTest.EditShelves", "tap Shelf0", "tap Dustbin", "press SupermallEngine.EditModeOk", "wait 2", "press UiTest.EditShelves");
            // Back to the map, and in again: the shelves are as they were left.
            Do("press UiTest.Factory");
            RunUntil(MapRunning, 60f);
            // The map's first start past the tutorial brings the day's reward.
            Do("wait 3", "press DayRewardsUiHandler.Collect", "press MapItemView.OpenPage on SUPERMALL");
            RunUntil(() => SceneManager.GetActiveScene().name == "Gameplay" && SupermallEngine.State == SupermallEngine.STATE.ASSIGN_SHELF, 60f);
            Do("wait 3");
            ShelfView view = Singleton<SupermallEngine>.Instance.Shelves[0];
            Assert.Equal(1, view.Shelf.CurrentUpgradeId);
            Assert.Equal("5,6", view.tile.x + "," + view.tile.y);
            Assert.False(view.tile.node.Walkable);
            Assert.True(Grid.GetNode(1, 7).Walkable);
            Assert.Equal(products, ActiveShelves().Select(s => s.Shelf.CurrentItemId).ToArray());
        }

        [Fact]
        public void J27_EditModeRefusesAMoveThatBlocksAShelf()
        {
            ToMall("Gameplay");
            ShelfView[] shelves = ActiveShelves();
            Do("press UiTest.EditShelves");
            // Into the corner, then beside it: the corner shelf is still reached from its other side.
            Do("drag " + shelves[0].name + " [0,0]", "press SupermallEngine.EditModeOk");
            Do("drag " + shelves[1].name + " [0,1]", "press SupermallEngine.EditModeOk", "wait 2");
            Assert.Equal("0,1", shelves[1].tile.x + "," + shelves[1].tile.y);
            Assert.False(UIManager.Instance.editMode.activeSelf);
            // Closing its last side would leave the corner shelf out of reach: the move is not confirmed.
            Do("drag " + shelves[2].name + " [1,0]", "press SupermallEngine.EditModeOk", "wait 2");
            Assert.True(UIManager.Instance.editMode.activeSelf);
            Do("press SupermallEngine.EditModeCancel");
            Assert.Equal("8,7", shelves[2].tile.x + "," + shelves[2].tile.y);
            Assert.True(Grid.GetNode(1, 0).Walkable);
        }

        // A player past the tutorial, at the level that opens the happy hour (and the boosters before it), starts a day.
        private void StartDayWithBoosters(string scene = "Gameplay")
        {
            ToMall(scene);
            Singleton<FtueManager>.Instance.HelpShownForSpeedShoe = true;
            XP.CurrentXP = Singleton<GiftManager>.Instance.boosterUnlock.First(b => b.type == POWERUP_TYPE.TYPE_HAPPYHOUR).XpLevel;
            Do("press UiTest.StartGame");
            Do("wait 3");
        }

        [Fact]
        public void J28_BoosterCostsGems()
        {
            StartDayWithBoosters();
            // Auto-fill stocks the empty shelves from the storage room at once.
            XP.Gems = 3;
            Do("press PowerUpHandler.EnablePowerUP " + (int)POWERUP_TYPE.TYPE_AUTOFILL, "wait 5");
            Assert.True(ActiveShelves().All(s => s.Shelf.CurrentItemsCount > 0));
            Assert.Equal(2, XP.Gems);
            // The booster bar shows the happy-hour button once boosters are unlocked.
            Assert.True(PowerUpHandler.Instance.getPowerup(POWERUP_TYPE.TYPE_HAPPYHOUR).gameObject.activeInHierarchy);
            XP.Gems = 0;
            Do("press PowerUpHandler.EnablePowerUP " + (int)POWERUP_TYPE.TYPE_HAPPYHOUR);
            Assert.False(PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_HAPPYHOUR));

            XP.Gems = PowerUpHandler.BoosterCost + 2;
            Do("press PowerUpHandler.EnablePowerUP " + (int)POWERUP_TYPE.TYPE_HAPPYHOUR);
            Assert.True(PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_HAPPYHOUR));
            Assert.Equal(2, XP.Gems);
            // It lasts its time of play: the day goes on around it, the tutorial's taps answered.
            PlayDay(40f);
            Assert.False(PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_HAPPYHOUR));
            // The box the day dropped (the first one ever: auto-collect), fetched by the hero, runs its booster.
            Do("tap \"InagamePowerUp(Clone)\"");
            RunUntil(() => PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_AUTOCOLLECT), 60f);
            Assert.True(PowerUpHandler.Instance.getPowerup(POWERUP_TYPE.TYPE_AUTOCOLLECT).gameObject.activeInHierarchy);
        }

        [Fact]
        public void J28_AutoFillStocksEveryGlassMallShelf()
        {
            StartDayWithBoosters("GameplayGlass");
            XP.Gems = PowerUpHandler.BoosterCost;
            Do("press PowerUpHandler.EnablePowerUP " + (int)POWERUP_TYPE.TYPE_AUTOFILL, "wait 5");
            Assert.True(ActiveShelves().All(s => s.Shelf.CurrentItemsCount > 0));
            Assert.False(Singleton<AutoFiller>.Instance.IsFilling());
        }

        [Fact]
        public void J28_SpeedShoeCoolsDown()
        {
            StartDayWithBoosters();
            int skate = (int)POWERUP_TYPE.TYPE_SKATE;
            Assert.True(PowerUpHandler.Instance.getPowerup(POWERUP_TYPE.TYPE_SKATE).gameObject.activeInHierarchy);
            XP.Gems = 5;
            Do("press PowerUpHandler.EnablePowerUP " + skate);
            Assert.True(PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_SKATE));
            Assert.Equal(5, XP.Gems);
            PlayDay(40f);
            Assert.False(PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_SKATE));

            // Cooling down: a press pays to end the cool-down, all the gems it costs, the next one puts the shoes on again.
            XP.Gems = PowerUpHandler.BoosterCost;
            Do("press PowerUpHandler.EnablePowerUP " + skate);
            Assert.False(PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_SKATE));
            Assert.Equal(0, XP.Gems);
            Do("press PowerUpHandler.EnablePowerUP " + skate);
            Assert.True(PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_SKATE));

            // A gem box (the day's drop made one: the game's drop never picks that kind) pays its gem once fetched.
            PowerUpHandler.Instance.PowerUPGenerated.setData(0, true, POWERUP_TYPE.TYPE_COLLECT_GEM);
            int gems = XP.Gems;
            Do("tap \"InagamePowerUp(Clone)\"");
            RunUntil(() => PowerUpHandler.Instance.PowerUPGenerated == null, 60f);
            Assert.Equal(gems + 1, XP.Gems);
        }

        [Fact]
        public void J29_HireCashierFor7Days()
        {
            UnityEngine.Random.InitState(29);
            ToMall("Gameplay");
            // From the level that unlocks her, a tap on the cashier offers to hire her.
            XP.CurrentXP = CashierHandler.CashierUnlockLevel;
            Do("tap \"Casher Girl\"");
            Assert.Equal(UI_PAGES_ID.HireMeCashierUI, UIManager.CurrentPage);
            // The store answers unpaid: no cashier for ever.
            Do("press HIremePopupHandler.hireForUnlimitedDays", "wait 2");
            Assert.False(Singleton<CashierHandler>.Instance.isCashierBaught());

            XP.Gems = 0;
            Do("press HIremePopupHandler.hireFor7Days");
            Assert.False(Singleton<CashierHandler>.Instance.isCashierBaught());
            Assert.Equal(UI_PAGES_ID.SHOP_SCREEN, UIManager.CurrentPage);

            XP.Gems = CashierHandler.COST_FOR_7_DAYS + 1;
            Do("press ShopScreen.close", "press HIremePopupHandler.hireFor7Days");
            Assert.True(Singleton<CashierHandler>.Instance.isCashierBaught());
            Assert.Equal(1, XP.Gems);
            // The hired cashier bills the day's customers: the counter is never tapped. (A player who may hire one,
            // from level CashierUnlockLevel, has long been shown the counter's first-bill help and the speed shoes'.)
            FtueManager.Instance.Is_Show_BillingHelp = true;
            FtueManager.Instance.HelpShownForSpeedShoe = true;
            float coins = XP.Coins;
            Do("press UiTest.StartGame");
            PlayDay(900f, false);
            Assert.Equal(UI_PAGES_ID.GAME_FINISH, UIManager.CurrentPage);
            Assert.Equal(CustomerGenerationLogic.maxCustomers, SupermallEngine.NumberOfCustomerServed);
            Assert.True(XP.Coins > coins);
        }
    }
}
