/*
 * Exercises the farm map's jobs (building from the shop, planting and harvesting fields, factory
 * queues, feeding animals, the apple tree and the dog), each test starting from a player past the
 * tutorial. Small helpers turn each gesture into Do commands: Build places a building from the
 * shop, Open taps a map item so its popups show, Pick puts a finger on an input icon and DropOn
 * drags it over the item. WaitFor waits out long jobs by running one-second frames, then returns
 * to the usual 0.1. Tests assert on Inventory counts, XP, coins, gems and each map item's state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The farm map's jobs: building, fields, factories, animals, the apple tree and pets.</summary>
    public class J06_J11_Farm : GameTest
    {
        // A second launch to the map, by a player past the tutorial.
        private void LaunchPastTutorial()
        {
            LaunchToMap();
            // A player past the tutorial: while it runs, taps reach only the object its step points at.
            Singleton<FtueManager>.Instance.FTUE_INDEX = Singleton<FtueManager>.Instance.help.Length;
        }

        // Waits out a job of minutes in frames of a second each.
        private static void WaitFor(Func<bool> done, float maxSeconds)
        {
            // One-second frames finish long jobs in fewer frames; 0.1 is put back for later
            // commands such as "wait 3".
            FrameDriver.DeltaTime = 1f;
            RunUntil(done, maxSeconds);
            FrameDriver.DeltaTime = 0.1f;
        }

        private static int CountOnMap(FACTORY_TYPE type)
        {
            Dictionary<string, MapItemView> items = MapEngine.Instance.getItemsOfType((int)type);
            // When getItemsOfType gives null the count is 0, as before the first cowshed is built.
            return items == null ? 0 : items.Count;
        }

        // The map item the player names (FARM#2 for the second field).
        private static MapItemView View(string name)
        {
            // Looks up the named object and its MapItemView; "FARM#2" is the second field.
            return Player.Host.FindObject(name, false).GetComponent<MapItemView>();
        }

        // Fills the barn up to its capacity with corn.
        private static void FillBarn()
        {
            // Adds the gap to capacity, e.g. a capacity of 50 with 12 items adds 38 corn, so the
            // barn ends exactly full.
            Inventory.AddProductUnitQty(PRODUCT_IDS.CORN, GameEngine.xpDetails.BARN_CAPACITY - Inventory.Instance.totalItems());
        }

        // The build shop's button for the building, then the map's OK: it stands where the shop put it.
        private void Build(FACTORY_TYPE type)
        {
            // The shop button's number is the type's value: COWSHED sends "press
            // PlantFactoryUI.CreateFacory 2".
            Do("press UIManager.ShowPage PLANT_FACTORY", "press PlantFactoryUI.CreateFacory " + (int)type, "press MapEngine.EditOk");
        }

        // A tap on the map item: the camera glides to it and hands it the tap, which shows its popups.
        private void Open(string item)
        {
            Do("tap " + item, "wait 3");
        }

        // The finger goes down on the input popup's icon: the choice-th of the panel of that many choices.
        private void Pick(int panel, int choice)
        {
            // Pick(1, 1) sends SelectIcon on "Panel1/1", the only icon of a one-choice panel.
            Do("press InputIconDetails.SelectIcon on \"Panel" + panel + "/" + choice + "\"");
        }

        // The picked icon is dragged over the map item and let go there.
        private void DropOn(string item)
        {
            // The item's name serves as both ends of the drag: DropOn("FARM#2") sends "drag FARM#2
            // FARM#2" and waits a second.
            Do("drag " + item + " " + item, "wait 1");
        }

        [Fact]
        public void J06_BuildFromBuildShop()
        {
            LaunchPastTutorial();
            XP.Coins = 1000;
            float coins = XP.Coins;
            int cowsheds = CountOnMap(FACTORY_TYPE.COWSHED);
            Do("press UIManager.ShowPage PLANT_FACTORY", "press PlantFactoryUI.CreateFacory 2");
            // While the building is being placed, MapEngine holds it as menuItem until OK.
            Assert.NotNull(MapEngine.Instance.menuItem);
            Do("press MapEngine.EditOk");
            Assert.Equal(cowsheds + 1, CountOnMap(FACTORY_TYPE.COWSHED));
            // The first cowshed costs 50 coins.
            Assert.Equal(coins - 50, XP.Coins);
            MapItemView view = View("COWSHED");
            Assert.Equal(MapItem.STATE_IS_IN_CONSTRUCTION, view.Item.State);
            float xp = XP.CurrentSubXP;
            // Three seconds end the construction.
            Do("wait 3");
            Assert.Equal(FactoryDetails.STATE_FACTORYBUILDING_CONSTRUCTION_OVER, view.Item.State);
            Do("tap COWSHED", "wait 3");
            // Tapping the finished building pays its XP.
            Assert.True(XP.CurrentSubXP > xp);
        }

        [Fact]
        public void J06_ShopPricesAndLimitsByLevel()
        {
            LaunchPastTutorial();
            // Not enough coins: the shop screen opens instead and nothing is placed.
            XP.Coins = 10;
            Do("press UIManager.ShowPage PLANT_FACTORY", "press PlantFactoryUI.CreateFacory 2");
            // Nothing is being placed, no cowshed stands and the shop screen shows.
            Assert.Null(MapEngine.Instance.menuItem);
            Assert.Equal(0, CountOnMap(FACTORY_TYPE.COWSHED));
            Assert.True(ShopScreen.Instance.gameObject.activeInHierarchy);

            // The first cowshed is for level 1; the second costs more and waits for level 4; the bakery for level 3.
            XP.Coins = 1000;
            Build(FACTORY_TYPE.COWSHED);
            // 1000 - 50 = 950 for the first cowshed; the next one is priced 100.
            Assert.Equal(950f, XP.Coins);
            Assert.Equal(100, Factory.GetFactory(FACTORY_TYPE.COWSHED).getFactoryPrice());
            Do("press UIManager.ShowPage PLANT_FACTORY");
            PlantFactoryUI.FactoryObj cowshed = Array.Find(PlantFactoryUI.Instance.factory, f => f.type == FACTORY_TYPE.COWSHED);
            PlantFactoryUI.FactoryObj bakery = Array.Find(PlantFactoryUI.Instance.factory, f => f.type == FACTORY_TYPE.BAKERY);
            // Both buttons are disabled: the second cowshed waits for level 4 and the bakery for
            // level 3.
            Assert.False(cowshed.btn.interactable);
            Assert.False(bakery.btn.interactable);
            Assert.Equal(4, Factory.GetFactory(FACTORY_TYPE.COWSHED).getNextUnlockXpLevel());
        }

        [Fact]
        public void J07_FieldsPlantGrowHarvest()
        {
            LaunchPastTutorial();
            MapItemView farm = View("FARM#2");
            // An empty field reads as STATE_FACTORYBUILDING_WORKING before planting.
            Assert.Equal(FactoryDetails.STATE_FACTORYBUILDING_WORKING, farm.Item.State);
            int wheat = Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty;
            Open("FARM#2");
            Pick(1, 1);
            // Panel1/1 of an empty field is the wheat seed.
            Assert.Equal((int)PRODUCT_IDS.WHEAT, ShowInputUI.Instance.product.Id);
            DropOn("FARM#2");
            Assert.Equal(FactoryDetails.STATE_WORKING_ON, farm.Item.State);
            Assert.Equal(PRODUCT_IDS.WHEAT, farm.Farm.plantId);
            // Up to 600 seconds in one-second frames for the wheat to ripen.
            WaitFor(() => farm.Item.State == FactoryDetails.STATE_ITEM_READY, 600f);

            float xp = XP.CurrentSubXP;
            Open("FARM#2");
            Pick(0, 1);
            // Panel0/1 of a ripe field is the cutting tool.
            Assert.Equal(COLLECT_ITEM.CUTTING_TOOL, ShowInputUI.Instance.CollectItemType);
            DropOn("FARM#2");
            Assert.Equal(FactoryDetails.STATE_FACTORYBUILDING_WORKING, farm.Item.State);
            // The harvest adds one ProductionUnit of wheat and clears the field's plant.
            Assert.Equal(wheat + Inventory.GetProduct(PRODUCT_IDS.WHEAT).ProductionUnit, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            Assert.Equal(PRODUCT_IDS.NONE, farm.Farm.plantId);
            // XP is checked only after three more seconds.
            Do("wait 3");
            Assert.True(XP.CurrentSubXP > xp);
        }

        [Fact]
        public void J07_FullBarnRefusesTheHarvest()
        {
            LaunchPastTutorial();
            MapItemView farm = View("FARM#1");
            Open("FARM#1");
            Pick(1, 1);
            DropOn("FARM#1");
            WaitFor(() => farm.Item.State == FactoryDetails.STATE_ITEM_READY, 600f);
            // The barn is filled after the wheat ripens, so the cut is the step refused.
            FillBarn();
            int wheat = Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty;
            Open("FARM#1");
            Pick(0, 1);
            DropOn("FARM#1");
            // The field stays ripe, the wheat count is unchanged and a popup explains.
            Assert.Equal(FactoryDetails.STATE_ITEM_READY, farm.Item.State);
            Assert.Equal(wheat, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            Assert.True(PopUp.Instance.gameObject.activeInHierarchy);
        }

        // Builds a factory from the build shop, lets its construction end and opens it with a tap.
        private MapItemView BuildAndOpen(FACTORY_TYPE type, float constructionSeconds)
        {
            Build(type);
            // One second over the construction time, e.g. 10 gives "wait 11"; the map item is
            // named by the type, such as "BAKERY".
            Do("wait " + (constructionSeconds + 1f));
            Open(type.ToString());
            return View(type.ToString());
        }

        // Opens the bakery and drops its first product on the production queue.
        private void DropBread()
        {
            Open("BAKERY");
            Pick(1, 1);
            // Entering the timer page with the picked bread adds it to the production queue.
            Do("press ShowTimeUI.pointerEntered");
        }

        [Fact]
        public void J08_FactoryProduction()
        {
            LaunchPastTutorial();
            // CurrentXP is raised to 3, the bakery's unlock level, and 5000 coins pay for it.
            XP.CurrentXP = 3;
            XP.Coins = 5000;
            MapItemView bakery = BuildAndOpen(FACTORY_TYPE.BAKERY, 10f);
            Assert.Equal(MapItem.STATE_IS_FREE, bakery.Item.State);
            // Wheat is set to exactly 10, whatever the map started with.
            Inventory.AddProductUnitQty(PRODUCT_IDS.WHEAT, 10 - Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            int bread = Inventory.GetProduct(PRODUCT_IDS.BREAD).Qty;

            DropBread();
            Assert.Single(bakery.Item.QueueForProduction);
            // One bread takes 2 wheat: 10 - 2 = 8.
            Assert.Equal(8, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            // Up to 3600 seconds for the bread to be ready.
            WaitFor(() => bakery.Item.ProductToCollect.Count == 1, 3600f);
            float xp = XP.CurrentSubXP;
            Open("BAKERY");
            // Opening the bakery collects the bread and pays XP.
            Assert.Equal(bread + 1, Inventory.GetProduct(PRODUCT_IDS.BREAD).Qty);
            Assert.Empty(bakery.Item.ProductToCollect);
            Assert.True(XP.CurrentSubXP > xp);
        }

        [Fact]
        public void J08_QueueLimitSlotPurchaseAndSkip()
        {
            LaunchPastTutorial();
            XP.CurrentXP = 3;
            XP.Coins = 5000;
            XP.Gems = 100;
            MapItemView bakery = BuildAndOpen(FACTORY_TYPE.BAKERY, 10f);
            Inventory.AddProductUnitQty(PRODUCT_IDS.WHEAT, 20 - Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            // Fills every default slot of the queue.
            for (int i = 0; i < Factory.DEFAULT_QUE_COUNT; i++)
            {
                DropBread();
            }
            Assert.Equal(Factory.DEFAULT_QUE_COUNT, bakery.Item.QueueForProduction.Count);
            // The queue is full: no ingredients are taken, the slots popup shows.
            int wheat = Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty;
            DropBread();
            Assert.Equal(Factory.DEFAULT_QUE_COUNT, bakery.Item.QueueForProduction.Count);
            Assert.Equal(wheat, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            Assert.True(PopUp.Instance.gameObject.activeInHierarchy);
            Do("press PopUp.Cancel");

            // A slot bought with gems takes one more.
            Open("BAKERY");
            Assert.NotNull(ShowTimeUI.Instance.GetComponentInChildren<BuyProductionQueItem>());
            // The price is read before buying, at the current count, as
            // QUE_PRICE[CurrentQueCount].
            int price = Factory.QUE_PRICE[bakery.Item.CurrentQueCount];
            Do("press BuyProductionQueItem.Buy");
            Assert.Equal(Factory.DEFAULT_QUE_COUNT + 1, bakery.Item.CurrentQueCount);
            // Gems fall from 100 by that price.
            Assert.Equal(100 - price, XP.Gems);
            DropBread();
            Assert.Equal(Factory.DEFAULT_QUE_COUNT + 1, bakery.Item.QueueForProduction.Count);

            // Skipping the running item costs gems by its remaining time and ends it at once.
            Open("BAKERY");
            int gems = XP.Gems;
            Do("press ShowTimeUI.Skip", "wait 1");
            // Skipping costs gems and leaves one product ready, so the queue drops from
            // DEFAULT_QUE_COUNT + 1 back to DEFAULT_QUE_COUNT.
            Assert.True(XP.Gems < gems);
            Assert.Single(bakery.Item.ProductToCollect);
            Assert.Equal(Factory.DEFAULT_QUE_COUNT, bakery.Item.QueueForProduction.Count);
        }

        [Fact]
        public void J09_AnimalsFedThenCollected()
        {
            LaunchPastTutorial();
            XP.Coins = 1000;
            // A one-second construction means "wait 2" before the cowshed opens.
            MapItemView cowshed = BuildAndOpen(FACTORY_TYPE.COWSHED, 1f);
            Inventory.AddProductUnitQty(PRODUCT_IDS.WHEAT, 10 - Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            int milk = Inventory.GetProduct(PRODUCT_IDS.MILK).Qty;
            Open("COWSHED");
            // Panel2/2 of the cowshed is the feed; Panel2/1, used below, collects.
            Pick(2, 2);
            DropOn("COWSHED");
            // Feeding takes 2 wheat: 10 - 2 = 8.
            Assert.Equal(8, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            // The first production item completing means the milk is ready.
            WaitFor(() => cowshed.Item.ProductionItems[0].State == ProductionItem.STATE_IS_COMPLETE, 3600f);
            Open("COWSHED");
            Pick(2, 1);
            DropOn("COWSHED");
            Assert.Equal(milk + Inventory.GetProduct(PRODUCT_IDS.MILK).ProductionUnit, Inventory.GetProduct(PRODUCT_IDS.MILK).Qty);
        }

        [Fact]
        public void J09_FeedingNeedsTheFeed()
        {
            LaunchPastTutorial();
            XP.Coins = 1000;
            MapItemView cowshed = BuildAndOpen(FACTORY_TYPE.COWSHED, 1f);
            // All wheat is removed, so the feed is missing.
            Inventory.RemoveProductQty(PRODUCT_IDS.WHEAT, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            Open("COWSHED");
            Pick(2, 2);
            DropOn("COWSHED");
            // No job starts and the not-enough-resources panel shows.
            Assert.Null(cowshed.Item.ProductionItems[0].Job);
            Assert.True(NotEnoughResourceHandler.Instance.gameObject.activeInHierarchy);
        }

        [Fact]
        public void J10_AppleTreeHarvestAndRegrow()
        {
            LaunchPastTutorial();
            MapItemView tree = View("APPLE_TREE");
            WaitFor(() => tree.Item.State == FactoryDetails.STATE_ITEM_READY, 3600f);
            int apples = Inventory.GetProduct(PRODUCT_IDS.APPLE).Qty;
            Open("APPLE_TREE");
            Pick(0, 1);
            DropOn("APPLE_TREE");
            Assert.Equal(apples + Inventory.GetProduct(PRODUCT_IDS.APPLE).ProductionUnit, Inventory.GetProduct(PRODUCT_IDS.APPLE).Qty);
            // After the harvest the tree is no longer ready, then ripens again within 3600
            // seconds.
            Assert.NotEqual(FactoryDetails.STATE_ITEM_READY, tree.Item.State);
            WaitFor(() => tree.Item.State == FactoryDetails.STATE_ITEM_READY, 3600f);
        }

        [Fact]
        public void J10_FullBarnLeavesTheApples()
        {
            LaunchPastTutorial();
            MapItemView tree = View("APPLE_TREE");
            WaitFor(() => tree.Item.State == FactoryDetails.STATE_ITEM_READY, 3600f);
            // The barn is filled after the apples ripen, so the collection is the step refused.
            FillBarn();
            int apples = Inventory.GetProduct(PRODUCT_IDS.APPLE).Qty;
            Open("APPLE_TREE");
            Pick(0, 1);
            DropOn("APPLE_TREE");
            Assert.Equal(apples, Inventory.GetProduct(PRODUCT_IDS.APPLE).Qty);
            // The tree stays ready with its apples still on it.
            Assert.Equal(FactoryDetails.STATE_ITEM_READY, tree.Item.State);
            Assert.True(PopUp.Instance.gameObject.activeInHierarchy);
        }

        [Fact]
        public void J11_PetUnlockedAndFedWithMilk()
        {
            LaunchPastTutorial();
            // Level 4 for the dog house; a construction time of 0 gives "wait 1".
            XP.CurrentXP = 4;
            XP.Coins = 1000;
            BuildAndOpen(FACTORY_TYPE.DOG_HOUSE, 0f);
            // The pet exists once the dog house stands.
            PetController pet = (PetController)UnityEngine.Object.FindObjectOfType(typeof(PetController));
            Assert.NotNull(pet);
            // Three more milk so the feed is there.
            Inventory.AddProductUnitQty(PRODUCT_IDS.MILK, 3);
            // Waits for the dog to get hungry.
            WaitFor(() => pet.PetdataActual.State == PetState.HUNGRY, 3600f);
            int milk = Inventory.GetProduct(PRODUCT_IDS.MILK).Qty;
            Open("DOG_HOUSE");
            Pick(1, 1);
            DropOn("DOG_HOUSE");
            // Feeding takes MILK_QTY_FOR_DOG milk and ends the hunger.
            Assert.Equal(milk - PetManager.MILK_QTY_FOR_DOG, Inventory.GetProduct(PRODUCT_IDS.MILK).Qty);
            Assert.NotEqual(PetState.HUNGRY, pet.PetdataActual.State);
        }
    }
}
