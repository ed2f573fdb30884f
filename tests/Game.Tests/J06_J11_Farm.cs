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
            FrameDriver.DeltaTime = 1f;
            RunUntil(done, maxSeconds);
            FrameDriver.DeltaTime = 0.1f;
        }

        private static int CountOnMap(FACTORY_TYPE type)
        {
            Dictionary<string, MapItemView> items = MapEngine.Instance.getItemsOfType((int)type);
            return items == null ? 0 : items.Count;
        }

        private static MapItemView FirstOfType(FACTORY_TYPE type, Func<MapItemView, bool> which = null)
        {
            foreach (MapItemView v in MapEngine.Instance.getItemsOfType((int)type).Values)
            {
                if (which == null || which(v))
                {
                    return v;
                }
            }
            return null;
        }

        // A tap on the map item, as the player's finger gives it once the map is scrolled to it.
        private static void TapOn(MapItemView view)
        {
            ScrollAndTap(view.transform.position);
            FrameDriver.Run(2);
            // The camera comes to the item, then hands it the tap.
            FrameDriver.RunUntil(() => Array.Exists(ShowInputUI.Instance.Object, p => p.activeSelf) || UIManager.isUIActive, 10f);
            FrameDriver.RunSeconds(0.5f);
        }

        // The input popup's choice (1 is the first), picked as the finger presses on it.
        private static InputIconDetails Pick(int choice)
        {
            GameObject panel = Array.Find(ShowInputUI.Instance.Object, p => p.activeSelf);
            Assert.NotNull(panel);
            InputIconDetails icon = panel.transform.Find(choice.ToString()).GetComponent<InputIconDetails>();
            icon.SelectIcon();
            return icon;
        }

        // Fills the barn up to its capacity with corn.
        private static void FillBarn()
        {
            Inventory.AddProductUnitQty(PRODUCT_IDS.CORN, GameEngine.xpDetails.BARN_CAPACITY - Inventory.Instance.totalItems());
        }

        [Fact]
        public void J06_BuildFromBuildShop()
        {
            LaunchPastTutorial();
            XP.Coins = 1000;
            float coins = XP.Coins;
            int cowsheds = CountOnMap(FACTORY_TYPE.COWSHED);
            UIManager.ShowPage(UI_PAGES_ID.PLANT_FACTORY);
            FrameDriver.Step();
            PlantFactoryUI.Instance.CreateFacory((int)FACTORY_TYPE.COWSHED);
            FrameDriver.Step();
            Assert.NotNull(MapEngine.Instance.menuItem);
            MapEngine.Instance.EditOk();
            FrameDriver.Step();
            Assert.Equal(cowsheds + 1, CountOnMap(FACTORY_TYPE.COWSHED));
            Assert.Equal(coins - 50, XP.Coins);
            MapItemView view = null;
            foreach (MapItemView v in MapEngine.Instance.getItemsOfType((int)FACTORY_TYPE.COWSHED).Values)
            {
                view = v;
            }
            Assert.Equal(MapItem.STATE_IS_IN_CONSTRUCTION, view.Item.State);
            float xp = XP.CurrentSubXP;
            FrameDriver.RunSeconds(3f);
            Assert.Equal(FactoryDetails.STATE_FACTORYBUILDING_CONSTRUCTION_OVER, view.Item.State);
            Host.Tap(view.name);
            FrameDriver.RunSeconds(3f);
            Assert.True(XP.CurrentSubXP > xp);
        }

        [Fact]
        public void J06_ShopPricesAndLimitsByLevel()
        {
            LaunchPastTutorial();
            // Not enough coins: the shop screen opens instead and nothing is placed.
            XP.Coins = 10;
            UIManager.ShowPage(UI_PAGES_ID.PLANT_FACTORY);
            FrameDriver.Step();
            PlantFactoryUI.Instance.CreateFacory((int)FACTORY_TYPE.COWSHED);
            FrameDriver.Step();
            Assert.Null(MapEngine.Instance.menuItem);
            Assert.Equal(0, CountOnMap(FACTORY_TYPE.COWSHED));
            Assert.True(ShopScreen.Instance.gameObject.activeInHierarchy);

            // The first cowshed is for level 1; the second costs more and waits for level 4; the bakery for level 3.
            XP.Coins = 1000;
            UIManager.ShowPage(UI_PAGES_ID.PLANT_FACTORY);
            FrameDriver.Step();
            PlantFactoryUI.Instance.CreateFacory((int)FACTORY_TYPE.COWSHED);
            MapEngine.Instance.EditOk();
            FrameDriver.Step();
            Assert.Equal(950f, XP.Coins);
            Assert.Equal(100, Factory.GetFactory(FACTORY_TYPE.COWSHED).getFactoryPrice());
            PlantFactoryUI.Instance.CheckAvailableFactory();
            PlantFactoryUI.FactoryObj cowshed = Array.Find(PlantFactoryUI.Instance.factory, f => f.type == FACTORY_TYPE.COWSHED);
            PlantFactoryUI.FactoryObj bakery = Array.Find(PlantFactoryUI.Instance.factory, f => f.type == FACTORY_TYPE.BAKERY);
            Assert.False(cowshed.btn.interactable);
            Assert.False(bakery.btn.interactable);
            Assert.Equal(4, Factory.GetFactory(FACTORY_TYPE.COWSHED).getNextUnlockXpLevel());
        }

        [Fact]
        public void J07_FieldsPlantGrowHarvest()
        {
            LaunchPastTutorial();
            MapItemView farm = FirstOfType(FACTORY_TYPE.FARM, v => v.Item.State == FactoryDetails.STATE_FACTORYBUILDING_WORKING);
            Assert.NotNull(farm);
            int wheat = Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty;
            TapOn(farm);
            Pick(1);
            Assert.Equal((int)PRODUCT_IDS.WHEAT, ShowInputUI.Instance.product.Id);
            farm.CustomMouseOver();
            Assert.Equal(FactoryDetails.STATE_WORKING_ON, farm.Item.State);
            Assert.Equal(PRODUCT_IDS.WHEAT, farm.Farm.plantId);
            WaitFor(() => farm.Item.State == FactoryDetails.STATE_ITEM_READY, 600f);

            float xp = XP.CurrentSubXP;
            TapOn(farm);
            Pick(1);
            Assert.Equal(COLLECT_ITEM.CUTTING_TOOL, ShowInputUI.Instance.CollectItemType);
            farm.CustomMouseOver();
            Assert.Equal(FactoryDetails.STATE_FACTORYBUILDING_WORKING, farm.Item.State);
            Assert.Equal(wheat + Inventory.GetProduct(PRODUCT_IDS.WHEAT).ProductionUnit, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            Assert.Equal(PRODUCT_IDS.NONE, farm.Farm.plantId);
            FrameDriver.RunSeconds(3f);
            Assert.True(XP.CurrentSubXP > xp);
        }

        [Fact]
        public void J07_FullBarnRefusesTheHarvest()
        {
            LaunchPastTutorial();
            MapItemView farm = FirstOfType(FACTORY_TYPE.FARM, v => v.Item.State == FactoryDetails.STATE_FACTORYBUILDING_WORKING);
            TapOn(farm);
            Pick(1);
            farm.CustomMouseOver();
            WaitFor(() => farm.Item.State == FactoryDetails.STATE_ITEM_READY, 600f);
            FillBarn();
            int wheat = Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty;
            TapOn(farm);
            Pick(1);
            farm.CustomMouseOver();
            Assert.Equal(FactoryDetails.STATE_ITEM_READY, farm.Item.State);
            Assert.Equal(wheat, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            Assert.True(PopUp.Instance.gameObject.activeInHierarchy);
        }

        // Builds a factory from the build shop, lets its construction end and opens it with a tap.
        private MapItemView BuildAndOpen(FACTORY_TYPE type, float constructionSeconds)
        {
            UIManager.ShowPage(UI_PAGES_ID.PLANT_FACTORY);
            FrameDriver.Step();
            PlantFactoryUI.Instance.CreateFacory((int)type);
            MapEngine.Instance.EditOk();
            FrameDriver.RunSeconds(constructionSeconds + 1f);
            MapItemView view = FirstOfType(type);
            TapOn(view);
            FrameDriver.RunSeconds(2f);
            return view;
        }

        // Picks the factory's first product on its timer popup and drops it on the production queue.
        private static void DropFirstProduct(MapItemView factory)
        {
            // The camera, once it has come to the tapped factory, hands it the tap.
            factory.CustomMouseUp();
            RunUntil(() => ShowTimeUI.Instance.isActive(), 5f);
            Pick(1);
            ShowTimeUI.Instance.pointerEntered();
            FrameDriver.RunSeconds(2f);
            UIManager.HidePage(UI_PAGES_ID.ITEM_PRODUCTION);
            FrameDriver.Step();
        }

        [Fact]
        public void J08_FactoryProduction()
        {
            LaunchPastTutorial();
            XP.CurrentXP = 3;
            XP.Coins = 5000;
            MapItemView bakery = BuildAndOpen(FACTORY_TYPE.BAKERY, 10f);
            Assert.Equal(MapItem.STATE_IS_FREE, bakery.Item.State);
            Inventory.AddProductUnitQty(PRODUCT_IDS.WHEAT, 10 - Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            int bread = Inventory.GetProduct(PRODUCT_IDS.BREAD).Qty;

            DropFirstProduct(bakery);
            Assert.Single(bakery.Item.QueueForProduction);
            Assert.Equal(8, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            WaitFor(() => bakery.Item.ProductToCollect.Count == 1, 3600f);
            float xp = XP.CurrentSubXP;
            TapOn(bakery);
            Assert.Equal(bread + 1, Inventory.GetProduct(PRODUCT_IDS.BREAD).Qty);
            Assert.Empty(bakery.Item.ProductToCollect);
            FrameDriver.RunSeconds(3f);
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
            for (int i = 0; i < Factory.DEFAULT_QUE_COUNT; i++)
            {
                DropFirstProduct(bakery);
            }
            Assert.Equal(Factory.DEFAULT_QUE_COUNT, bakery.Item.QueueForProduction.Count);
            // The queue is full: no ingredients are taken, the slots popup shows.
            int wheat = Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty;
            DropFirstProduct(bakery);
            Assert.Equal(Factory.DEFAULT_QUE_COUNT, bakery.Item.QueueForProduction.Count);
            Assert.Equal(wheat, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            Assert.True(PopUp.Instance.gameObject.activeInHierarchy);
            UIManager.HidePage(UI_PAGES_ID.POP_UP);
            FrameDriver.Step();

            // A slot bought with gems takes one more.
            TapOn(bakery);
            BuyProductionQueItem slot = ShowTimeUI.Instance.GetComponentInChildren<BuyProductionQueItem>();
            Assert.NotNull(slot);
            int price = Factory.QUE_PRICE[bakery.Item.CurrentQueCount];
            slot.Buy();
            Assert.Equal(Factory.DEFAULT_QUE_COUNT + 1, bakery.Item.CurrentQueCount);
            Assert.Equal(100 - price, XP.Gems);
            DropFirstProduct(bakery);
            Assert.Equal(Factory.DEFAULT_QUE_COUNT + 1, bakery.Item.QueueForProduction.Count);

            // Skipping the running item costs gems by its remaining time and ends it at once.
            TapOn(bakery);
            int gems = XP.Gems;
            ShowTimeUI.Instance.Skip();
            FrameDriver.RunSeconds(1f);
            Assert.True(XP.Gems < gems);
            Assert.Single(bakery.Item.ProductToCollect);
            Assert.Equal(Factory.DEFAULT_QUE_COUNT, bakery.Item.QueueForProduction.Count);
        }

        [Fact]
        public void J09_AnimalsFedThenCollected()
        {
            LaunchPastTutorial();
            XP.Coins = 1000;
            MapItemView cowshed = BuildAndOpen(FACTORY_TYPE.COWSHED, 1f);
            Inventory.AddProductUnitQty(PRODUCT_IDS.WHEAT, 10 - Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            int milk = Inventory.GetProduct(PRODUCT_IDS.MILK).Qty;
            TapOn(cowshed);
            Pick(2);
            cowshed.CustomMouseOver();
            Assert.Equal(8, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            WaitFor(() => cowshed.Item.ProductionItems[0].State == ProductionItem.STATE_IS_COMPLETE, 3600f);
            TapOn(cowshed);
            Pick(1);
            cowshed.CustomMouseOver();
            Assert.Equal(milk + Inventory.GetProduct(PRODUCT_IDS.MILK).ProductionUnit, Inventory.GetProduct(PRODUCT_IDS.MILK).Qty);
        }

        [Fact]
        public void J09_FeedingNeedsTheFeed()
        {
            LaunchPastTutorial();
            XP.Coins = 1000;
            MapItemView cowshed = BuildAndOpen(FACTORY_TYPE.COWSHED, 1f);
            Inventory.RemoveProductQty(PRODUCT_IDS.WHEAT, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            TapOn(cowshed);
            Pick(2);
            cowshed.CustomMouseOver();
            Assert.Null(cowshed.Item.ProductionItems[0].Job);
            Assert.True(NotEnoughResourceHandler.Instance.gameObject.activeInHierarchy);
        }

        [Fact]
        public void J10_AppleTreeHarvestAndRegrow()
        {
            LaunchPastTutorial();
            MapItemView tree = FirstOfType(FACTORY_TYPE.APPLE_TREE);
            WaitFor(() => tree.Item.State == FactoryDetails.STATE_ITEM_READY, 3600f);
            int apples = Inventory.GetProduct(PRODUCT_IDS.APPLE).Qty;
            TapOn(tree);
            Pick(1);
            tree.CustomMouseOver();
            Assert.Equal(apples + Inventory.GetProduct(PRODUCT_IDS.APPLE).ProductionUnit, Inventory.GetProduct(PRODUCT_IDS.APPLE).Qty);
            Assert.NotEqual(FactoryDetails.STATE_ITEM_READY, tree.Item.State);
            WaitFor(() => tree.Item.State == FactoryDetails.STATE_ITEM_READY, 3600f);
        }

        [Fact]
        public void J10_FullBarnLeavesTheApples()
        {
            LaunchPastTutorial();
            MapItemView tree = FirstOfType(FACTORY_TYPE.APPLE_TREE);
            WaitFor(() => tree.Item.State == FactoryDetails.STATE_ITEM_READY, 3600f);
            FillBarn();
            int apples = Inventory.GetProduct(PRODUCT_IDS.APPLE).Qty;
            TapOn(tree);
            Pick(1);
            tree.CustomMouseOver();
            Assert.Equal(apples, Inventory.GetProduct(PRODUCT_IDS.APPLE).Qty);
            Assert.Equal(FactoryDetails.STATE_ITEM_READY, tree.Item.State);
            Assert.True(PopUp.Instance.gameObject.activeInHierarchy);
        }

        [Fact]
        public void J11_PetUnlockedAndFedWithMilk()
        {
            LaunchPastTutorial();
            XP.CurrentXP = 4;
            XP.Coins = 1000;
            MapItemView house = BuildAndOpen(FACTORY_TYPE.DOG_HOUSE, 0f);
            PetController pet = (PetController)UnityEngine.Object.FindObjectOfType(typeof(PetController));
            Assert.NotNull(pet);
            Inventory.AddProductUnitQty(PRODUCT_IDS.MILK, 3);
            WaitFor(() => pet.PetdataActual.State == PetState.HUNGRY, 3600f);
            int milk = Inventory.GetProduct(PRODUCT_IDS.MILK).Qty;
            TapOn(house);
            Pick(1);
            house.CustomMouseOver();
            Assert.Equal(milk - PetManager.MILK_QTY_FOR_DOG, Inventory.GetProduct(PRODUCT_IDS.MILK).Qty);
            Assert.NotEqual(PetState.HUNGRY, pet.PetdataActual.State);
        }
    }
}
