using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Shop, ads, local notifications, analytics, Facebook and Google Play, debug panel, Facebook sample menus.</summary>
    public class J35_J41_Platform : GameTest
    {
        // The shop as NotEnoughResourceHandler opens it.
        private static void OpenShop(int screen)
        {
            UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
            ShopScreen.Instance.setData(screen);
            FrameDriver.Step();
        }

        // ---- J35 Shop ----

        [Fact]
        public void J35_Shop_GemPackUnpaidThenPaidWithSale()
        {
            LaunchToMap();
            XP.Gems = 10;
            int purchases = Game.GameData.PurchaseCount;
            OpenShop(0);

            // The store answers unpaid: nothing granted, nothing counted.
            ShopScreen.Instance.purchaseGemsPack(0);
            FrameDriver.Step();
            Assert.Equal(10, (int)XP.Gems);
            Assert.Equal(purchases, Game.GameData.PurchaseCount);

            SellerManagement.getInstance().currentSale = new Sale(Util.getCurrentMillis(), 12 * 60 * 60 * 1000, SALE_TYPE.SALE_DISCOUNT, 20);
            UnityPurchasing.PaidForTests = true;
            try
            {
                ShopScreen.Instance.purchaseGemsPack(1);
                FrameDriver.Step();
            }
            finally
            {
                UnityPurchasing.PaidForTests = false;
            }
            int pack = ShopScreen.GEMS_PACKS[1];
            Assert.Equal(10 + pack + pack * 20 / 100, (int)XP.Gems);
            Assert.Equal(purchases + 1, Game.GameData.PurchaseCount);
            Assert.False(UIManager.CurrentPage == UI_PAGES_ID.SHOP_SCREEN);
        }

        [Fact]
        public void J35_Shop_SeventhCoinPackGivesBlocksAndBlades()
        {
            LaunchToMap();
            XP.Coins = 100;
            int blocks = Inventory.GetProduct(PRODUCT_IDS.Blocks).Qty;
            int blades = Inventory.GetProduct(PRODUCT_IDS.Blade).Qty;
            OpenShop(1);
            UnityPurchasing.PaidForTests = true;
            try
            {
                Purchaser.Instance.purchase(PURCHASE_ID.COINS_7);
                FrameDriver.Step();
            }
            finally
            {
                UnityPurchasing.PaidForTests = false;
            }
            Assert.Equal(100 + ShopScreen.COINS_PACKS[6], (int)XP.Coins);
            Assert.Equal(blocks + ShopScreen.blocksToGiveOn7Pack, Inventory.GetProduct(PRODUCT_IDS.Blocks).Qty);
            Assert.Equal(blades + ShopScreen.bladesToGiveOn7Pack, Inventory.GetProduct(PRODUCT_IDS.Blade).Qty);
        }

        [Fact]
        public void J35_Shop_ReceiptNotIssuedByStoreIsRefused()
        {
            LaunchToMap();
            XP.Gems = 10;
            int purchases = Game.GameData.PurchaseCount;
            IStoreController store = (IStoreController)typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Product product = store.products.WithID(Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_6).purchaseKey);
            typeof(Product).GetProperty("receipt").SetValue(product, "{\"Store\":\"GooglePlay\",\"ProductID\":\"" + product.definition.id + "\"}");
            PurchaseEventArgs args = (PurchaseEventArgs)Activator.CreateInstance(typeof(PurchaseEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { product }, null);

            Assert.Equal(PurchaseProcessingResult.Complete, Purchaser.Instance.ProcessPurchase(args));
            FrameDriver.RunSeconds(1f);
            Assert.Equal(10, (int)XP.Gems);
            Assert.Equal(purchases, Game.GameData.PurchaseCount);
            RunUntil(() => Host.Server.Api.AnalyticsEvents.Any(e => e.Name == "Invalid_IAP"), 10f);
        }

        // ---- J36 Ads ----

        // The rewarded-ad popup as the map's video unit or the social page's panel opens it.
        private static RewardedVideoAdHandler OpenAdPopup()
        {
            UIManager.ShowPage(UI_PAGES_ID.RewardedAdPopUP);
            FrameDriver.Step();
            return (RewardedVideoAdHandler)UnityEngine.Object.FindObjectOfType(typeof(RewardedVideoAdHandler));
        }

        [Fact]
        public void J36_Ads_RewardedVideosPayGemsAndCoins()
        {
            LaunchToMap();
            XP.Gems = 10;
            XP.Coins = 100;
            RunUntil(() => AdsManager.Instance.isAdLoaded(), 10f);

            OpenAdPopup().WathcVideoGems();
            FrameDriver.RunSeconds(1f);
            Assert.Equal(10 + AdsManager.GEM_REWARD, (int)XP.Gems);
            Assert.Equal(1, PlayerPrefs.GetInt("AdsShownCount", 0));
            Assert.False(UIManager.CurrentPage == UI_PAGES_ID.RewardedAdPopUP);

            RunUntil(() => AdsManager.Instance.isAdLoaded(), 10f);
            OpenAdPopup().WathcVideoCoins();
            FrameDriver.RunSeconds(1f);
            Assert.Equal(100 + AdsManager.COINS_REWARD, (int)XP.Coins);
            Assert.Equal(1, PlayerPrefs.GetInt("AdsCoinsShownCount", 0));
            RunUntil(() => Host.Server.Api.AnalyticsEvents.Count(e => e.Name == "Video_Ad_Shown") == 2, 10f);
        }

        [Fact]
        public void J36_Ads_DailyLimitsRefuseFurtherVideos()
        {
            LaunchToMap();
            XP.Gems = 10;
            XP.Coins = 100;
            PlayerPrefs.SetInt("AdsShownCount", AdsManager.maxAdsWithinDay);
            PlayerPrefs.SetInt("AdsCoinsShownCount", AdsManager.maxAdsWithinDayCoins);
            PlayerPrefs.SetString("LastVideoAdsShownTime", Util.getCurrentMillis(true).ToString());
            PlayerPrefs.SetString("LastVideoAdsShownTimeCoins", Util.getCurrentMillis(true).ToString());
            RunUntil(() => AdsManager.Instance.isAdLoaded(), 10f);

            RewardedVideoAdHandler popup = OpenAdPopup();
            Assert.False(popup.WatchVideo.interactable);
            popup.WathcVideoGems();
            popup.WathcVideoCoins();
            FrameDriver.RunSeconds(1f);
            Assert.Equal(10, (int)XP.Gems);
            Assert.Equal(100, (int)XP.Coins);
            Assert.Equal(UI_PAGES_ID.RewardedAdPopUP, UIManager.CurrentPage);

            // A day later the limits start again.
            PlayerPrefs.SetString("LastVideoAdsShownTime", (Util.getCurrentMillis(true) - 25L * 60 * 60 * 1000).ToString());
            popup.WathcVideoGems();
            FrameDriver.RunSeconds(1f);
            Assert.Equal(10 + AdsManager.GEM_REWARD, (int)XP.Gems);
        }


        [Fact]
        public void J36_Ads_InterstitialOnlyWhenConfigEnablesIt()
        {
            LaunchToMap(api => api.State.Config["enableInterestialAd"] = true);
            GameServer.Api server = Host.Server.Api;
            RunUntil(() => CustomAnalytics.isStarted && server.AnalyticsEvents.Count > 0, 20f);
            UIManager.Instance.shownAdsPopup();
            ((AdsPopUPHandler)UnityEngine.Object.FindObjectOfType(typeof(AdsPopUPHandler))).okPressed();
            FrameDriver.RunSeconds(2f);
            Assert.Contains(server.AnalyticsEvents, e => e.Name == "Interstitial_Ad_Shown");
        }

        [Fact]
        public void J36_Ads_NoInterstitialWhenConfigLeavesItOff()
        {
            LaunchToMap();
            GameServer.Api server = Host.Server.Api;
            RunUntil(() => CustomAnalytics.isStarted && server.AnalyticsEvents.Count > 0, 20f);
            UIManager.Instance.shownAdsPopup();
            ((AdsPopUPHandler)UnityEngine.Object.FindObjectOfType(typeof(AdsPopUPHandler))).okPressed();
            FrameDriver.RunSeconds(3f);
            Assert.DoesNotContain(server.AnalyticsEvents, e => e.Name == "Interstitial_Ad_Shown");
        }

        // ---- J37 Local notifications ----

        private static System.Collections.Generic.List<Zenlalio.AndroidLocalNotification.Notification> Scheduled()
        {
            object notification = typeof(UniLocalNotification).GetField("notification", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return ((Zenlalio.AndroidLocalNotification)notification).registered;
        }

        [Fact]
        public void J37_Notifications_RegisteredWithDelaysAndCancelled()
        {
            LaunchToMap();
            const int day = 86400;
            Assert.Equal(new[] { day, 3 * day, 7 * day }, Scheduled().OrderBy(n => n.id).Select(n => n.delayTime).ToArray());

            // A production shorter than half an hour gets no reminder; a longer one does.
            LocalNotificationManager manager = Singleton<LocalNotificationManager>.Instance;
            manager.addItemCompletedNotification("Bread", 600);
            Assert.DoesNotContain(Scheduled(), n => n.id == (int)LocalNotificationType.ITEM_CREATED);
            manager.addItemCompletedNotification("Bread", 3600);
            Assert.Equal(3600, Scheduled().Single(n => n.id == (int)LocalNotificationType.ITEM_CREATED).delayTime);

            MapItem item = MapEngine.Instance.Map.ItemsOnMap[0];
            manager.addConstructionCompleteNotification("Bakery", 7200, item);
            Assert.Equal(7200, Scheduled().Single(n => n.id == (int)LocalNotificationType.CONSTRUCTION_COMPLETED).delayTime);
            manager.cancelConstructionNotification("another");
            Assert.Contains(Scheduled(), n => n.id == (int)LocalNotificationType.CONSTRUCTION_COMPLETED);
            manager.cancelConstructionNotification(item.UniqueId);
            Assert.DoesNotContain(Scheduled(), n => n.id == (int)LocalNotificationType.CONSTRUCTION_COMPLETED);

            // The settings toggle turns them off: everything is cancelled and the choice saved.
            UIManager.ShowPage(UI_PAGES_ID.settings);
            FrameDriver.Step();
            ((SettingsHandler)UnityEngine.Object.FindObjectOfType(typeof(SettingsHandler))).toggleNotification();
            Assert.Empty(Scheduled());
            Assert.Equal(0, PlayerPrefs.GetInt("Notification", 1));
            manager.addItemCompletedNotification("Bread", 7200);
            Assert.Empty(Scheduled());
        }

        // ---- J38 Analytics ----

        [Fact]
        public void J38_Analytics_EventsReachServerWithSession()
        {
            LaunchToMap();
            GameServer.Api api = Host.Server.Api;
            RunUntil(() => CustomAnalytics.isStarted, 20f);
            Assert.Contains(api.AnalyticsEvents, e => e.State == "CREATE_ANALYTICS_PROFILE" || e.State == "UPDATE_OR_GET_ANALYTICS_PROFILE");

            // A button of the game reports its event: the rewarded-video popup's click.
            OpenAdPopup().WathcVideoCoins();
            RunUntil(() => api.AnalyticsEvents.Any(e => e.Name == "Video_Ad_Clicked"), 10f);
            GameServer.AnalyticsEvent shared = api.AnalyticsEvents.Last(e => e.Name == "Video_Ad_Clicked");
            Assert.Equal("Coins", (string)shared.Body["params"]["reward"]);
            Assert.Equal(CustomAnalytics.gameAliveUserID, shared.UserId);
            Assert.NotNull(AnalyticsRequest.sessionID);
            Assert.Equal(AnalyticsRequest.sessionID, "PHPSESSID=" + shared.Session);
            Assert.Equal(shared.Session, api.AnalyticsEvents.Last(e => e.State == "CREATE_ANALYTICS_PROFILE" || e.State == "UPDATE_OR_GET_ANALYTICS_PROFILE").Session);

            // Quitting closes the session and the client drops its cookie.
            FrameDriver.Quit();
            RunUntil(() => AnalyticsRequest.sessionID == null, 10f);
            Assert.DoesNotContain(shared.Session, api.State.Sessions);
        }

        // ---- J39 Facebook and Google Play ----

        [Fact]
        public void J39_SignIn_AnsweredNotSignedInStaysGuest()
        {
            LaunchToMap();
            UIManager.ShowPage(UI_PAGES_ID.settings);
            FrameDriver.Step();
            SettingsHandler settings = (SettingsHandler)UnityEngine.Object.FindObjectOfType(typeof(SettingsHandler));
            PlayerProfile profile = PlayerProfile.getInstance();
            string fbid = profile.Fbid;

            settings.facebookClicked();
            FrameDriver.RunSeconds(2f);
            Assert.False(Facebook.Unity.FB.IsLoggedIn);
            Assert.Equal(fbid, profile.Fbid);
            Assert.NotEqual("Facebook", profile.Mode);

            settings.googlePlayClicked();
            FrameDriver.RunSeconds(1f);
            Assert.Equal(1, PlayerPrefs.GetInt("isUserLoginCanceled", -1));

            // The logged-out path: the token is dropped and the player is a guest.
            FacebookManager.Instance.CallFBLogout();
            Assert.Equal("None", profile.AccessToken);
            Assert.Equal("Guest", profile.Mode);
        }

        // ---- J40 Debug panel ----

        [Fact]
        public void J40_DebugPanel_RefusesWithDebugOff()
        {
            LaunchToMap();
            Assert.False(Game.GameData.isDebugOn);
            UIManager.ShowPage(UI_PAGES_ID.SAVE_SHOP_SCREEN);
            FrameDriver.Step();
            SaveShopScreen panel = SaveShopScreen.Instance;
            int shift = AdsManager.timeIncrementer;
            long now = Util.getCurrentMillis(false);

            panel.addTime();
            Assert.Equal(shift, AdsManager.timeIncrementer);
            Assert.InRange(Util.getCurrentMillis(false) - now, 0L, 60 * 60 * 1000L);

            // An empty tag sends nothing and the panel stays open.
            panel.ifield.text = "";
            panel.setData(0);
            FrameDriver.RunSeconds(2f);
            Assert.Empty(Host.Server.Api.State.DebugStorage);
            Assert.Equal(UI_PAGES_ID.SAVE_SHOP_SCREEN, UIManager.CurrentPage);
        }

        // ---- J41 Facebook SDK sample menus ----

        private static Facebook.Unity.Example.MenuBase Menu(string name)
        {
            GameObject go = new GameObject(name);
            return (Facebook.Unity.Example.MenuBase)go.AddComponent(Player.Host.FindType("Facebook.Unity.Example." + name));
        }

        [Fact]
        public void J41_FacebookSampleMenus_PassResultsToHandleResult()
        {
            LaunchToMap();
            Facebook.Unity.Example.MenuBase token = Menu("AccessTokenMenu");
            token.Press("Refresh Access Token");
            Assert.Equal("Error", token.Status);

            Facebook.Unity.Example.MenuBase links = Menu("AppLinks");
            links.Press("Get App Link");
            Assert.NotNull(links.Status);

            Facebook.Unity.Example.MenuBase pay = Menu("Pay");
            pay.EnterText("Product: ", "https://example.com/gems.html");
            pay.Press("Call Pay");
            Assert.Equal("Error", pay.Status);

            // A label no button has does nothing.
            Facebook.Unity.Example.MenuBase none = Menu("AccessTokenMenu");
            none.Press("Log Out");
            Assert.Null(none.Status);
        }
    }
}
