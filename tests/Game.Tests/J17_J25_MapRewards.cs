using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>Sam's shipments, seller deals, renovation, lucky wheel, daily rewards, level up, tasks, daily deal and ads page on the farm map.</summary>
    public class J17_J25_MapRewards : GameTest
    {
        private readonly ITestOutputHelper output;

        public J17_J25_MapRewards(ITestOutputHelper output)
        {
            this.output = output;
        }

        // A second launch to the map, by a player past the tutorial (while it runs, taps reach only its step's object).
        private void LaunchPastTutorial()
        {
            LaunchToMap();
            Singleton<FtueManager>.Instance.FTUE_INDEX = Singleton<FtueManager>.Instance.help.Length;
        }

        private static void Fill(int free)
        {
            int room = GameEngine.xpDetails.BARN_CAPACITY - Inventory.Instance.totalItems() - free;
            Inventory.AddProductUnitQty(PRODUCT_IDS.WHEAT, room);
        }

        // ---- J17 Sam's shipments ----

        [Fact]
        public void J17_SamShipment_BuyTimerSkip()
        {
            LaunchPastTutorial();
            Singleton<FtueManager>.Instance.BaughtFirstDeal = true;
            XP.CurrentXP = 5;
            XP.Coins = 5000;
            XP.Gems = 100;
            Do("tap MARKET", "wait 3");
            Assert.Equal(UI_PAGES_ID.SELLER_SHOP, UIManager.CurrentPage);
            SellerShipmentPackagesUI package = SellerShopUI.Instance.Pakages[0];
            SellerPackages sam = Market.getSamSeller().Packages[0];
            int price = 0;
            foreach (SellerProduct p in sam.SellerPackageProudctsInfo)
            {
                price += (int)(Inventory.GetProduct(p.ProductId).SellingCost * p.getQty(0));
            }
            price -= 20;
            Assert.Equal(price.ToString(), package.PackagePrice.text);
            int milk = Inventory.GetProduct(PRODUCT_IDS.MILK).Qty;

            Do("press SellerShipmentPackagesUI.BuyPackages on Package0", "wait 2");

            Assert.Equal(5000 - price, (int)XP.Coins);
            Assert.Equal(milk + SellerProduct.FIRST_SELLER_PACK_QTY, Inventory.GetProduct(PRODUCT_IDS.MILK).Qty);
            Assert.Equal(SellerPackages.STATE_IS_WORKING, sam.State);
            Assert.InRange(sam.Job.RemainingTime, 29 * 60 * 1000L, 30 * 60 * 1000L);

            // The shop closes with the purchase, back to the market; the second package by its own button, with its
            // longer timer.
            Assert.Equal(UI_PAGES_ID.MARKETPLACE, UIManager.CurrentPage);
            Do("press MarketUI.Close", "tap MARKET", "wait 3", "press SellerShipmentPackagesUI.BuyPackages on Package1", "wait 2");
            Assert.Equal(SellerPackages.STATE_IS_WORKING, Market.getSamSeller().Packages[1].State);
            Assert.InRange(Market.getSamSeller().Packages[1].Job.RemainingTime, 119 * 60 * 1000L, 120 * 60 * 1000L);

            // Skip the wait with the gems its timer's skip button asks for.
            Do("press MarketUI.Close", "tap MARKET", "wait 3");
            Assert.True(package.Timer.transform.GetChild(0).gameObject.activeInHierarchy);
            int gems = int.Parse(package.GemPrice.text);
            Assert.True(gems > 0);
            Do("press SellerShipmentPackagesUI.Skip on Package0", "wait 1");
            Assert.Equal(100 - gems, XP.Gems);
            Assert.Equal(SellerPackages.STATE_IS_COMPLETE, sam.State);
        }

        [Fact]
        public void J17_SamShipment_NoBarnRoomOrCoins()
        {
            LaunchPastTutorial();
            Singleton<FtueManager>.Instance.BaughtFirstDeal = true;
            XP.CurrentXP = 5;
            XP.Coins = 5000;
            Fill(10);
            Do("tap MARKET", "wait 3", "press SellerShipmentPackagesUI.BuyPackages on Package0");
            Assert.Equal(UI_PAGES_ID.POP_UP, UIManager.CurrentPage);
            Assert.Equal(5000, (int)XP.Coins);

            Do("press PopUp.Cancel", "press SellerShopUI.Close", "press MarketUI.Close");
            Inventory.GetProduct(PRODUCT_IDS.WHEAT).RemoveCount(Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            XP.Coins = 10;
            Do("tap MARKET", "wait 3", "press SellerShipmentPackagesUI.BuyPackages on Package0");
            Assert.Equal(UI_PAGES_ID.SHOP_SCREEN, UIManager.CurrentPage);
            Assert.Equal(10, (int)XP.Coins);
            Assert.Equal(SellerPackages.STATE_IS_FREE, Market.getSamSeller().Packages[0].State);
        }

        // ---- J19 Market renovation ----

        // The player gains the XP the level asks for (a harvest's XP flying to the bar) and closes the level-up popup.
        private void LevelUpTo(int level, float secondsOpen = 5f)
        {
            XP.CurrentXP = level - 1;
            if (level > DemandGenerationDetails.GANA_UNLOCK_XP_LEVEL)
            {
                // Mike's orders, which begin at their level, run already.
                DemandGenerationDetails.getInstance().startMultipleDemand(false);
            }
            HudEffect.Insatnce.addXpEffect(Vector3.zero, GameEngine.xpDetails.SubXp - (int)XP.CurrentSubXP);
            RunUntil(() => XP.CurrentXP == level, 30f);
            RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(LevelUp)) != null, 10f);
            FrameDriver.RunSeconds(secondsOpen);
            Do("press LevelUp.closeLevelUpPopup");
        }

        [Fact]
        public void J19_MallRenovation_Buy()
        {
            LaunchPastTutorial();
            // A player who has met David and Sam: at the renovation's level the camera shows the hidden gift box.
            Singleton<FtueManager>.Instance.IsDavidHelpShown = true;
            typeof(SellerManagement).GetField("sellerHelpShown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(SellerManagement.getInstance(), true);
            LevelUpTo(MallUpgrader.XP_LEVEL_TO_ULCOK);
            RunUntil(() => !CameraController.moveCamera, 10f);
            Assert.True(MallUpgrader.isShowingHelp);
            Assert.False(Singleton<MallUpgrader>.Instance.giftBox.activeSelf);
            // The next tap on the map unwraps it.
            Do("tap SUPERMALL");
            Assert.False(MallUpgrader.isShowingHelp);
            Assert.True(Singleton<MallUpgrader>.Instance.giftBox.activeSelf);

            XP.Gems = 20;
            Inventory.AddProductUnitQty(PRODUCT_IDS.Blocks, 3);
            int blocks = Inventory.GetProduct(PRODUCT_IDS.Blocks).Qty;
            Assert.Equal(0, MallUpgrader.getProfitPercentage(Singleton<FtueManager>.Instance.SupermMallIndex));
            Do("tap MallUpgrader", "wait 1.5");
            Assert.Equal(UI_PAGES_ID.MallUpGradePopup, UIManager.CurrentPage);
            Do("press MalllUpgradePopupHandler.Buy");
            Assert.Equal(1, Singleton<FtueManager>.Instance.SupermMallIndex);
            Assert.Equal(10, MallUpgrader.getProfitPercentage(Singleton<FtueManager>.Instance.SupermMallIndex));
            Assert.Equal(17, XP.Gems);
            Assert.Equal(blocks - 3, Inventory.GetProduct(PRODUCT_IDS.Blocks).Qty);
            Assert.False(Singleton<MallUpgrader>.Instance.giftBox.activeSelf);
        }

        [Fact]
        public void J19_MallRenovation_MissingBlocksOrGems()
        {
            LaunchPastTutorial();
            Singleton<FtueManager>.Instance.IsDavidHelpShown = true;
            LevelUpTo(MallUpgrader.XP_LEVEL_TO_ULCOK);
            XP.Gems = 20;
            Inventory.GetProduct(PRODUCT_IDS.Blocks).RemoveCount(Inventory.GetProduct(PRODUCT_IDS.Blocks).Qty);
            Do("tap MallUpgrader", "wait 1.5", "press MalllUpgradePopupHandler.Buy");
            Assert.Equal(UI_PAGES_ID.MISSING_RESOURCE, UIManager.CurrentPage);
            Assert.Equal(0, Singleton<FtueManager>.Instance.SupermMallIndex);
            Assert.Equal(20, XP.Gems);

            Do("press NotEnoughResourceHandler.close");
            XP.Gems = 2;
            Inventory.AddProductUnitQty(PRODUCT_IDS.Blocks, 3);
            Do("tap MallUpgrader", "wait 1.5", "press MalllUpgradePopupHandler.Buy");
            Assert.Equal(UI_PAGES_ID.SHOP_SCREEN, UIManager.CurrentPage);
            Assert.Equal(0, Singleton<FtueManager>.Instance.SupermMallIndex);
        }

        // ---- J20 Lucky wheel ----

        private static SpeenWheelItem Slot(SPIN_ITEM_TYPE type)
        {
            return SpinWheelHandler.Instance.items.First(i => i.type == type);
        }

        [Fact]
        public void J20_LuckyWheel_FreeSpinPaysCoins()
        {
            LaunchPastTutorial();
            Do("tap LUCKY_WHEEL", "wait 3");
            Assert.Equal(UI_PAGES_ID.LuckkyWheelUI, UIManager.CurrentPage);
            Assert.Equal(30 * 60 * 1000L, SpinWheelHandler.SPINNER_HOLD_TIME);
            int coins = (int)XP.Coins;
            // The spin's strength (seeded) brings the stopper to rest on a coins slot.
            UnityEngine.Random.InitState(0);
            Do("press SpinWheelUIHandler.spinWheelClicked", "wait 1");
            Assert.True(SpinWheelHandler.Instance.Spinning);
            Assert.False(SpinWheelUIHandler.isSpinWheelAvaible());
            RunUntil(() => !SpinWheelHandler.Instance.Spinning, 60f);
            Assert.Equal(SPIN_ITEM_TYPE.SPIN_ITEM_COINS, SpinWheelHandler.Instance.currentItemSelected.type);
            RunUntil(() => !SpinWheelHandler.Instance.giftUi.gameObject.activeSelf, 10f);
            Assert.Equal(coins + 50, (int)XP.Coins);

            // No second free spin within the hold time.
            Do("press SpinWheelUIHandler.spinWheelClicked", "wait 1");
            Assert.False(SpinWheelHandler.Instance.Spinning);
        }

        [Fact]
        public void J20_LuckyWheel_PrizeKinds()
        {
            LaunchPastTutorial();
            Do("tap LUCKY_WHEEL", "wait 3");
            GiftItemUI gift = SpinWheelHandler.Instance.giftUi;
            Singleton<FtueManager>.Instance.LastSpinnTime = Util.getCurrentMillis(true) - 1000;

            int gems = XP.Gems;
            SpinWheelHandler.Instance.currentItemSelected = Slot(SPIN_ITEM_TYPE.SPIN_ITEM_GEMS);
            gift.animOver();
            Assert.Equal(gems + 1, XP.Gems);

            SpeenWheelItem product = Slot(SPIN_ITEM_TYPE.SPIN_ITEM_PRODCUT);
            int qty = Inventory.GetProduct(product.ProdcutID).Qty;
            SpinWheelHandler.Instance.currentItemSelected = product;
            gift.animOver();
            Assert.Equal(qty + 1, Inventory.GetProduct(product.ProdcutID).Qty);

            // Replay gives the free spin back.
            Assert.False(SpinWheelUIHandler.isSpinWheelAvaible());
            SpinWheelHandler.Instance.currentItemSelected = Slot(SPIN_ITEM_TYPE.SPIN_ITEM_REPLAY);
            gift.animOver();
            Assert.True(SpinWheelUIHandler.isSpinWheelAvaible());

            // Each star raises the jackpot and pays it; the third pays the top jackpot.
            int coins = (int)XP.Coins;
            SpinWheelHandler.Instance.currentItemSelected = Slot(SPIN_ITEM_TYPE.SPIN_ITEM_STAR);
            gift.animOver();
            Assert.Equal(0, SpinWheelHandler.Instance.JackPotIndex);
            Assert.Equal(coins + SpinWheelHandler.JACKPOT_1, (int)XP.Coins);
            gift.animOver();
            gift.animOver();
            Assert.Equal(coins + SpinWheelHandler.JACKPOT_1 + SpinWheelHandler.JACKPOT_2 + SpinWheelHandler.JACKPOT_3, (int)XP.Coins);

            // Nothing: the jackpot starts again.
            SpinWheelHandler.Instance.currentItemSelected = Slot(SPIN_ITEM_TYPE.SPIN_ITEM_NONE);
            gift.animOver();
            Assert.Equal(-1, SpinWheelHandler.Instance.JackPotIndex);

            // A product with a full barn: the barn popup, nothing added.
            Fill(0);
            qty = Inventory.GetProduct(product.ProdcutID).Qty;
            SpinWheelHandler.Instance.currentItemSelected = product;
            gift.animOver();
            Assert.Equal(qty, Inventory.GetProduct(product.ProdcutID).Qty);
            Assert.Equal(UI_PAGES_ID.POP_UP, UIManager.CurrentPage);
        }

        // ---- J21 Daily rewards ----

        // The game quits and the player comes back the given hours after its last start (the day counted from it), on
        // this data folder and server, in a new process: nothing of the farm in memory.
        private void ComeBack(int hours)
        {
            FrameDriver.Quit();
            PlayerPrefs.SetString("app_StartTime", (long.Parse(PlayerPrefs.GetString("app_StartTime", "-1")) - hours * 3600000L).ToString());
            PlayerPrefs.Save();
            XP.Coins = 0f;
            Game.GameData.setInstance(null);
            MapInfo.setInstanceToNull();
            Inventory.SetInstanceToNull();
            typeof(PlayerProfile).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            DayRewardsUiHandler.alreadyShownDailyRewards = false;
            earlier.Add(Host);
            Host = Player.Host.Start(DataFolder, earlier[0].ServerUrl, 0);
            RunUntil(MapRunning, 120f);
            FrameDriver.RunSeconds(3f);
        }

        [Fact]
        public void J21_DailyRewards_ByDay()
        {
            // The first day of play: its reward (day 0 pays 100 coins) comes with level 2.
            LaunchPastTutorial();
            Assert.Equal(0, DayRewardsUiHandler.PhyscialDay);
            LevelUpTo(2);
            Assert.Equal(UI_PAGES_ID.DailyRewards, UIManager.CurrentPage);
            DayRewardsUiHandler page = (DayRewardsUiHandler)UnityEngine.Object.FindObjectOfType(typeof(DayRewardsUiHandler));
            Assert.Equal("100", page.rewardText.text);
            int coins = (int)XP.Coins;
            Do("press DayRewardsUiHandler.Collect");
            Assert.Equal(coins + 100, (int)XP.Coins);

            // The next day the map opens on that day's reward (the server's welcome counts the days).
            ComeBack(25);
            Assert.Equal(1, DayRewardsUiHandler.PhyscialDay);
            Assert.Equal(UI_PAGES_ID.DailyRewards, UIManager.CurrentPage);
            page = (DayRewardsUiHandler)UnityEngine.Object.FindObjectOfType(typeof(DayRewardsUiHandler));
            Assert.Equal("150", page.rewardText.text);
            coins = (int)XP.Coins;
            Do("press DayRewardsUiHandler.Collect");
            Assert.Equal(coins + 150, (int)XP.Coins);

            // Back later the same day: no reward.
            ComeBack(2);
            Assert.Equal(-1, DayRewardsUiHandler.PhyscialDay);
            Assert.NotEqual(UI_PAGES_ID.DailyRewards, UIManager.CurrentPage);
        }

        // ---- J22 Level up ----

        [Fact]
        public void J22_LevelUp_PaysGifts()
        {
            LaunchPastTutorial();
            Assert.Equal(1, XP.CurrentXP);
            int giftCoins = Gift(2, ITEM_UNLOCK_TYPE.ITEM_TYPE_GIFT_COINS);
            int giftGems = Gift(2, ITEM_UNLOCK_TYPE.ITEM_TYPE_GIFT_GEMS);
            output.WriteLine("gift " + giftCoins + " coins " + giftGems + " gems");
            int coins = (int)XP.Coins;
            int gems = XP.Gems;
            LevelUpTo(2);
            Assert.Equal(coins + giftCoins, (int)XP.Coins);
            Assert.Equal(gems + giftGems, XP.Gems);
            Assert.True(giftCoins + giftGems > 0);
            Assert.False(UnityEngine.Object.FindObjectOfType(typeof(LevelUp)) != null);

            // The popup closed at once still pays the next level's gifts.
            coins = (int)XP.Coins + Gift(3, ITEM_UNLOCK_TYPE.ITEM_TYPE_GIFT_COINS);
            gems = XP.Gems + Gift(3, ITEM_UNLOCK_TYPE.ITEM_TYPE_GIFT_GEMS);
            LevelUpTo(3, 0f);
            FrameDriver.RunSeconds(3f);
            Assert.Equal(coins, (int)XP.Coins);
            Assert.Equal(gems, XP.Gems);

            // What a level's gifts pay of one kind.
            static int Gift(int level, ITEM_UNLOCK_TYPE kind)
            {
                return Singleton<GiftManager>.Instance.getGiftForXpLevel(level).gifts.Where(g => g.giftType == kind).Sum(g => g.giftAmount);
            }
        }

        // ---- J23 Tasks and achievements ----

        // The press that claims the achievement on its row of the social page's achievements tab: the row found by its
        // title, named by its object's name and its place among the objects of that name.
        private static string Claim(ACHIVEMENT_ID id)
        {
            Transform rows = ((AchivementsHandler)SocialManager.Instance.achivementsObject.GetComponent(typeof(AchivementsHandler))).contentParent;
            Transform row = rows.GetComponentsInChildren<AchivementUI>().First(r => r.title.text == ToDoHandler.getAchivementsTitle(id)).transform;
            int place = Array.IndexOf(UnityEngine.Object.FindObjectsOfType<Transform>(true).Where(t => t.name == row.name).ToArray(), row) + 1;
            return "press AchivementUI.Claim on \"" + row.name + "#" + place + "\"";
        }

        [Fact]
        public void J23_TaskDone_AchievementClaimed()
        {
            LaunchPastTutorial();
            XP.CurrentXP = 5;
            // A task to grow corn (as a new product brings it): its "Do it" points at a field and the task is done.
            ToDoHandler.getInstance().addTaskToClollectProduct((int)PRODUCT_IDS.CORN, TaskType.Create_Product);
            Do("press UIManager.ShowPage SocialUi", "wait 0.5", "press TaskItemUI.Doit");
            Assert.False(ToDoHandler.getInstance().Contains((int)PRODUCT_IDS.CORN, TaskType.Create_Product));
            Assert.NotEqual(UI_PAGES_ID.SocialUi, UIManager.CurrentPage);

            // A hundred products sold: the page opens on the achievements, the bronze medal pays its XP.
            ProductsCountMaintainer.getInstance().addSoldProductsCount(100, PRODUCT_IDS.WHEAT);
            float xp = XP.CurrentSubXP;
            int gems = XP.Gems;
            Do("press UIManager.ShowPage SocialUi", "wait 0.5");
            Assert.True(SocialManager.Instance.achivementsObject.activeSelf);
            Do(Claim(ACHIVEMENT_ID.Smart_Seller), "wait 1");
            Assert.Equal(xp + 5, XP.CurrentSubXP);
            Assert.Equal(gems, XP.Gems);
            Assert.False(ToDoHandler.getInstance().IsOnlyAchivementAvailableToCollect());

            // Not yet at the silver target: no claim. At it: XP and a gem.
            Do("press SocialManager.close");
            ProductsCountMaintainer.getInstance().addSoldProductsCount(399, PRODUCT_IDS.WHEAT);
            Do("press UIManager.ShowPage SocialUi", "wait 0.5", "press SocialManager.SelectTab 1", "wait 0.5");
            Do(Claim(ACHIVEMENT_ID.Smart_Seller), "wait 1");
            Assert.Equal(xp + 5, XP.CurrentSubXP);
            Do("press SocialManager.close");
            ProductsCountMaintainer.getInstance().addSoldProductsCount(1, PRODUCT_IDS.WHEAT);
            Do("press UIManager.ShowPage SocialUi", "wait 0.5");
            Do(Claim(ACHIVEMENT_ID.Smart_Seller), "wait 1");
            Assert.Equal(xp + 15, XP.CurrentSubXP);
            Assert.Equal(gems + 1, XP.Gems);
        }

        [Fact]
        public void J23_LongTaskListShowsMoreAtItsEnd()
        {
            LaunchPastTutorial();
            // Twelve tasks: the tasks tab shows the first four, and one more each time the list is scrolled to its end.
            for (int id = 0; id < 12; id++)
            {
                ToDoHandler.getInstance().addTaskToClollectProduct(id, TaskType.Collect_Product);
            }
            Do("press UIManager.ShowPage SocialUi", "wait 0.5");
            Assert.Equal(4, SocialManager.Instance.taskItemsFromPool.Count);
            Do("press SocialManager.scrollChanged 0,0");
            Assert.Equal(5, SocialManager.Instance.taskItemsFromPool.Count);
        }

        // ---- J18 Seller deals and sales ----

        // A player at the level who has met David: the seller comes with a deal.
        private void DealAt(int xp)
        {
            LaunchPastTutorial();
            XP.CurrentXP = xp;
            Singleton<FtueManager>.Instance.IsDavidHelpShown = true;
            RunUntil(() => SellerManagement.getInstance().currentDeal != null, 10f);
            // The first deal: the camera takes the player to Sam, who introduces himself; then the map takes taps again.
            RunUntil(() => !CameraController.moveCamera, 10f);
            Assert.Equal(UI_PAGES_ID.SellerHelp, UIManager.CurrentPage);
            Do("press SellerHelpUI.buttonPressed");
            Assert.False(SellerManagement.isShowingSellerHelp);
            Assert.False(UIManager.isUIActive);
        }

        [Fact]
        public void J18_SellerDeal_ByXpBoughtWithCoins()
        {
            DealAt(6);
            Deal deal = SellerManagement.getInstance().currentDeal;
            Assert.Equal(Deal_Type.DEAL_SURPRISE, deal.dealID);
            Assert.All(deal.actualDeal.dealItemsToGift, d => Assert.Equal(SellerManagement.getShortDealItemCount(), d.countToReward));
            // A deal in this session: no sale with it.
            Assert.Null(SellerManagement.getInstance().currentSale);

            XP.Coins = 5000;
            int first = deal.actualDeal.dealItemsToGift[0].prodcutID;
            int qty = Inventory.GetProduct(first).Qty;
            Do("tap DealSeller");
            Assert.Equal(UI_PAGES_ID.SupriseDeals, UIManager.CurrentPage);
            Do("press SurpriseDealUI.Buy", "wait 3");
            Assert.True(XP.Coins < 5000);
            Assert.Equal(qty + SellerManagement.getShortDealItemCount(), Inventory.GetProduct(first).Qty);
            Assert.True(SellerManagement.getInstance().currentDeal.isBaught);
        }

        [Fact]
        public void J18_Sales_ByXp()
        {
            LaunchToMap();
            XP.CurrentXP = 4;
            RunUntil(() => SellerManagement.getInstance().currentSale != null, 10f);
            Sale sale = SellerManagement.getInstance().currentSale;
            Assert.Equal(SALE_TYPE.SALE_DISCOUNT, sale.type);
            Assert.InRange(sale.getRemainingTime(), 11 * 3600 * 1000L, 12 * 3600 * 1000L);

            // Level 9 (no purchase yet): the strip sale once the first has run out.
            XP.CurrentXP = 9;
            SellerManagement.getInstance().currentSale = null;
            RunUntil(() => SellerManagement.getInstance().currentSale != null, 10f);
            Assert.Equal(SALE_TYPE.SALE_STRIP, SellerManagement.getInstance().currentSale.type);
        }

        [Fact]
        public void J18_StoreDeal_UnpaidThenPaid()
        {
            DealAt(13);
            Assert.Equal(Deal_Type.DEAL_SURPRISE_ONE_TIME, SellerManagement.getInstance().currentDeal.dealID);
            int gems = XP.Gems;
            int coins = (int)XP.Coins;
            Do("tap DealSeller");
            Assert.Equal(UI_PAGES_ID.SupriseDealsOneTime, UIManager.CurrentPage);
            Do("press SurpriseDealUI.Buy", "wait 3");
            Assert.Equal(gems, XP.Gems);
            Assert.False(SellerManagement.getInstance().currentDeal.isBaught);

            UnityEngine.Purchasing.UnityPurchasing.PaidForTests = true;
            try
            {
                Do("press SurpriseDealUI.Buy", "wait 3");
            }
            finally
            {
                UnityEngine.Purchasing.UnityPurchasing.PaidForTests = false;
            }
            Assert.Equal(gems + 25, XP.Gems);
            Assert.Equal(coins + 100, (int)XP.Coins);
        }

        // ---- J25 Advertisements page, J24 daily deal card ----

        [Fact]
        public void J25_Advertisements_FilledFromServer()
        {
            // At the roadside shop's level David introduces his shop; closed, the hand points at the advertisements.
            LaunchPastTutorial();
            LevelUpTo(FtueManager.ROADS_SIDE_SHOP_UNLOCK);
            Assert.Equal(UI_PAGES_ID.DAVID_POPUP, UIManager.CurrentPage);
            Do("press DavidPopupHandler.SureButton", "press DavidPopupHandler.SureButton");
            Assert.Equal(UI_PAGES_ID.RoadsideShopUI, UIManager.CurrentPage);
            Do("press RoadsideShopUi.close");
            Assert.False(DavidPopupHandler.isActive);
            Assert.True(MapEngine.Instance.AdvertisementsBtnHandObject.activeSelf);
            Do("press MapEngine.OpenAdvertisements");
            Assert.Equal(UI_PAGES_ID.Advertisements, UIManager.CurrentPage);
            Assert.False(MapEngine.Instance.AdvertisementsBtnHandObject.activeSelf);
            AdvertisementManager page = AdvertisementManager.Instance;
            RunUntil(() => !page.loadingObject.activeSelf, 20f);
            output.WriteLine("advertised friends " + PlayerProfile.AdvertisedFriends.Count + ", cards " + page.contentParent.childCount);
            Assert.True(page.contentParent.childCount > 0);
        }

        [Fact]
        public void J24_DailyDeal_Buy()
        {
            LaunchPastTutorial();
            XP.CurrentXP = 4;
            XP.Gems = 100;
            // What the level up does: Mike's orders start, the most demanded product is the day's deal.
            DemandGenerationDetails.getInstance().xpLevelUP();
            RunUntil(() => DemandGenerationDetails.getInstance().getMaxDemandedProduct() != null, 30f);
            ProductInfo demanded = DemandGenerationDetails.getInstance().getMaxDemandedProduct();
            Do("press MapEngine.OpenAdvertisements");
            DailyDealsUI card = AdvertisementManager.Instance.contentParent.GetComponentsInChildren<DailyDealsUI>(true).First();
            // A deal worth 5 gems (a batch of milk) costs 3: its 30 percent off is rounded, not cut.
            card.setData(new ProductInfo((int)PRODUCT_IDS.MILK, 2, 0));
            Assert.Equal("5", card.productGemCostPrev.text);
            Assert.Equal("3", card.productGemCost.text);
            card.setData(demanded);
            int cost = int.Parse(card.productGemCost.text);
            int qty = Inventory.GetProduct(demanded.Id).Qty;
            Do("press DailyDealsUI.dailyDealsBuy");
            Assert.Equal(100 - cost, XP.Gems);
            Assert.Equal(qty + demanded.Qty, Inventory.GetProduct(demanded.Id).Qty);
        }
    }
}