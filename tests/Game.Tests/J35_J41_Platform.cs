/*
 * Exercises the platform-facing parts of the game: in-app purchases, rewarded and interstitial
 * ads, local notifications, analytics sessions, Facebook and Google Play sign-in, the debug save
 * panel and the Facebook SDK example menus. Tests set client state directly (XP, PlayerPrefs, and
 * private fields through reflection), drive the UI with Do and RunUntil, and check client values
 * together with what the host's server Api recorded, such as analytics events, sessions and
 * profiles. UnityPurchasing.PaidForTests is turned on only inside try/finally around one purchase
 * press, so every other press in a test gets the unpaid answer.
 */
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
        // ---- J35 Shop ----

        [Fact]
        public void J35_Shop_GemPackUnpaidThenPaidWithSale()
        {
            LaunchToMap();
            XP.Gems = 10;
            // The purchase count before the test; an unpaid answer must leave it unchanged, and a
            // paid one must raise it by one.
            int purchases = Game.GameData.PurchaseCount;
            // The HUD's gems button opens the shop on its gems tab.
            Do("press UIManager.openGemsPage");

            // The store answers unpaid: nothing granted, nothing counted.
            Do("press ShopScreen.purchaseGemsPack 0");
            Assert.Equal(10, (int)XP.Gems);
            Assert.Equal(purchases, Game.GameData.PurchaseCount);

            // A discount sale starting now and lasting 12 * 60 * 60 * 1000 = 43,200,000 ms, or 12
            // hours, with value 20; the gem check below adds 20 percent of the pack.
            SellerManagement.getInstance().currentSale = new Sale(Util.getCurrentMillis(), 12 * 60 * 60 * 1000, SALE_TYPE.SALE_DISCOUNT, 20);
            // The finally resets the flag even when Do throws, so a failed press cannot leave
            // later purchases paid.
            UnityPurchasing.PaidForTests = true;
            try
            {
                Do("press ShopScreen.purchaseGemsPack 1");
            }
            finally
            {
                UnityPurchasing.PaidForTests = false;
            }
            int pack = ShopScreen.GEMS_PACKS[1];
            // Integer arithmetic: a pack of 100 would give 10 + 100 + 20 = 130, and the bonus
            // rounds down for packs not divisible by 5.
            Assert.Equal(10 + pack + pack * 20 / 100, (int)XP.Gems);
            Assert.Equal(purchases + 1, Game.GameData.PurchaseCount);
            // A paid purchase is expected to close the shop page.
            Assert.False(UIManager.CurrentPage == UI_PAGES_ID.SHOP_SCREEN);
        }

        [Fact]
        public void J35_Shop_SeventhCoinPackGivesBlocksAndBlades()
        {
            LaunchToMap();
            XP.Coins = 100;
            int blocks = Inventory.GetProduct(PRODUCT_IDS.Blocks).Qty;
            int blades = Inventory.GetProduct(PRODUCT_IDS.Blade).Qty;
            // The coins tab; its special pack's button buys COINS_7 (pack 12 after the six coin packs).
            Do("press UIManager.openGemsPage", "press ShopScreen.setData 1");
            UnityPurchasing.PaidForTests = true;
            try
            {
                // The pack index passed is COINS_7's PURCHASE_ID value less 6; the coins expected
                // from it are COINS_PACKS[6], together with the pack's extra blocks and blades.
                Do("press ShopScreen.purchaseCoinsPack " + ((int)PURCHASE_ID.COINS_7 - 6));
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
            // The store controller sits in a private static field, read through reflection to
            // reach the store's product list.
            IStoreController store = (IStoreController)typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Product product = store.products.WithID(Purchaser.Instance.getProdcut(PURCHASE_ID.GEM_6).purchaseKey);
            // Replaces the product's receipt through reflection with JSON holding only a Store and
            // a ProductID field.
            typeof(Product).GetProperty("receipt").SetValue(product, "{\"Store\":\"GooglePlay\",\"ProductID\":\"" + product.definition.id + "\"}");
            // PurchaseEventArgs has a non-public constructor, so Activator builds it around the
            // product.
            PurchaseEventArgs args = (PurchaseEventArgs)Activator.CreateInstance(typeof(PurchaseEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { product }, null);

            // ProcessPurchase still returns Complete, but no gems are granted, no purchase is
            // counted, and an "Invalid_IAP" analytics event must reach the server within 10
            // seconds.
            Assert.Equal(PurchaseProcessingResult.Complete, Purchaser.Instance.ProcessPurchase(args));
            FrameDriver.RunSeconds(1f);
            Assert.Equal(10, (int)XP.Gems);
            Assert.Equal(purchases, Game.GameData.PurchaseCount);
            RunUntil(() => Host.Server.Api.AnalyticsEvents.Any(e => e.Name == "Invalid_IAP"), 10f);
        }

        // ---- J36 Ads ----

        // The rewarded-ad popup, opened by a tap on the map's video unit.
        private RewardedVideoAdHandler OpenAdPopup()
        {
            Do("tap RewardedVideoAdsUnit");
            // FindObjectOfType returns null when no popup is active, which the callers' NotNull
            // checks catch.
            return (RewardedVideoAdHandler)UnityEngine.Object.FindObjectOfType(typeof(RewardedVideoAdHandler));
        }

        [Fact]
        public void J36_Ads_RewardedVideosPayGemsAndCoins()
        {
            LaunchToMap();
            XP.Gems = 10;
            XP.Coins = 100;
            // Waits for a loaded ad before the video buttons are pressed.
            RunUntil(() => AdsManager.Instance.isAdLoaded(), 10f);

            // The social page's tasks tab offers a video too.
            Do("press UIManager.ShowPage SocialUi", "press SocialManager.SelectTab 0", "press WatchVideoSocialUI.watchVideo");
            Assert.Equal(UI_PAGES_ID.RewardedAdPopUP, UIManager.CurrentPage);
            Do("press RewardedVideoAdHandler.WathcVideoGems", "wait 1");
            Assert.Equal(10 + AdsManager.GEM_REWARD, (int)XP.Gems);
            // Gem videos are counted under "AdsShownCount" and coin videos under
            // "AdsCoinsShownCount", so each type has its own daily count.
            Assert.Equal(1, PlayerPrefs.GetInt("AdsShownCount", 0));
            Assert.False(UIManager.CurrentPage == UI_PAGES_ID.RewardedAdPopUP);

            RunUntil(() => AdsManager.Instance.isAdLoaded(), 10f);
            Assert.NotNull(OpenAdPopup());
            Do("press RewardedVideoAdHandler.WathcVideoCoins", "wait 1");
            Assert.Equal(100 + AdsManager.COINS_REWARD, (int)XP.Coins);
            Assert.Equal(1, PlayerPrefs.GetInt("AdsCoinsShownCount", 0));
            // One Video_Ad_Shown event is expected for each of the two videos watched.
            RunUntil(() => Host.Server.Api.AnalyticsEvents.Count(e => e.Name == "Video_Ad_Shown") == 2, 10f);
        }

        [Fact]
        public void J36_Ads_DailyLimitsRefuseFurtherVideos()
        {
            LaunchToMap();
            XP.Gems = 10;
            XP.Coins = 100;
            // Both counters are at their daily maximum and both last-shown times are now, so both
            // video types are at their limit.
            PlayerPrefs.SetInt("AdsShownCount", AdsManager.maxAdsWithinDay);
            PlayerPrefs.SetInt("AdsCoinsShownCount", AdsManager.maxAdsWithinDayCoins);
            PlayerPrefs.SetString("LastVideoAdsShownTime", Util.getCurrentMillis(true).ToString());
            PlayerPrefs.SetString("LastVideoAdsShownTimeCoins", Util.getCurrentMillis(true).ToString());
            RunUntil(() => AdsManager.Instance.isAdLoaded(), 10f);

            RewardedVideoAdHandler popup = OpenAdPopup();
            // The popup shows its watch button disabled, and presses on either reward change
            // nothing and leave the popup open.
            Assert.False(popup.WatchVideo.interactable);
            Do("press RewardedVideoAdHandler.WathcVideoGems", "press RewardedVideoAdHandler.WathcVideoCoins", "wait 1");
            Assert.Equal(10, (int)XP.Gems);
            Assert.Equal(100, (int)XP.Coins);
            Assert.Equal(UI_PAGES_ID.RewardedAdPopUP, UIManager.CurrentPage);

            // A day later the limits start again.
            PlayerPrefs.SetString("LastVideoAdsShownTime", (Util.getCurrentMillis(true) - 25L * 60 * 60 * 1000).ToString());
            Do("press RewardedVideoAdHandler.WathcVideoGems", "wait 1");
            Assert.Equal(10 + AdsManager.GEM_REWARD, (int)XP.Gems);
        }


        // Past the third day, a player who never paid is shown the ads popup at the day's last bill; its OK
        // shows an interstitial when the server's config enables them.
        private void AdsPopupAtDayEnd(bool interstitials)
        {
            // The setup callback sets the interstitial flag in the server config before the game
            // reaches the mall.
            ToMall("Gameplay", serverSetUp: api => api.State.Config["enableInterestialAd"] = interstitials);
            GameServer.Api server = Host.Server.Api;
            // Day 4 is the first day past the third.
            XP.CurrentDAY = 4;
            // (A player at that day has long been shown the first day's helps.)
            FtueManager ftue = Singleton<FtueManager>.Instance;
            // The chained assignment marks both helps as shown.
            ftue.Is_Show_StockAll = ftue.Is_firstCustomerHelpShown = true;
            Do("press UiTest.StartGame");
            PlayDay(900f);
            AdsPopUPHandler popup = UIManager.Instance.adsPopUp.GetComponent<AdsPopUPHandler>();
            // When the day ends, the ads popup must be active with an OK label, and the game-over
            // screen must show its earnings title.
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal(SupermallConstants.Ok, popup.okText.text);
            Assert.Equal(SupermallConstants.EARNINGS, GameOverScreen.Instance.EarningsText.text);
            Do("press AdsPopUPHandler.okPressed", "wait 3");
            // The interstitial event must appear exactly when the config flag was on; the two
            // tests below call with true and with false.
            Assert.Equal(interstitials, server.AnalyticsEvents.Any(e => e.Name == "Interstitial_Ad_Shown"));
        }

        [Fact]
        public void J36_Ads_InterstitialOnlyWhenConfigEnablesIt()
        {
            AdsPopupAtDayEnd(true);
        }

        [Fact]
        public void J36_Ads_NoInterstitialWhenConfigLeavesItOff()
        {
            AdsPopupAtDayEnd(false);
        }

        // ---- J37 Local notifications ----

        private static System.Collections.Generic.List<Zenlalio.AndroidLocalNotification.Notification> Scheduled()
        {
            // Reads the private static notification object through reflection and returns its
            // registered list, the notifications currently scheduled.
            object notification = typeof(UniLocalNotification).GetField("notification", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return ((Zenlalio.AndroidLocalNotification)notification).registered;
        }

        [Fact]
        public void J37_Notifications_RegisteredWithDelaysAndCancelled()
        {
            LaunchToMap();
            const int day = 86400;
            // Launch schedules three reminders, sorted by id here, at 1, 3 and 7 days in seconds.
            Assert.Equal(new[] { day, 3 * day, 7 * day }, Scheduled().OrderBy(n => n.id).Select(n => n.delayTime).ToArray());

            // A production shorter than half an hour gets no reminder; a longer one does.
            LocalNotificationManager manager = Singleton<LocalNotificationManager>.Instance;
            // 600 seconds gets no item reminder; 3600 seconds gets one with that delay.
            manager.addItemCompletedNotification("Bread", 600);
            Assert.DoesNotContain(Scheduled(), n => n.id == (int)LocalNotificationType.ITEM_CREATED);
            manager.addItemCompletedNotification("Bread", 3600);
            Assert.Equal(3600, Scheduled().Single(n => n.id == (int)LocalNotificationType.ITEM_CREATED).delayTime);

            MapItem item = MapEngine.Instance.Map.ItemsOnMap[0];
            // Construction reminders are cancelled by the map item's UniqueId, so an unknown id
            // leaves the reminder, and the item's own id removes it.
            manager.addConstructionCompleteNotification("Bakery", 7200, item);
            Assert.Equal(7200, Scheduled().Single(n => n.id == (int)LocalNotificationType.CONSTRUCTION_COMPLETED).delayTime);
            manager.cancelConstructionNotification("another");
            Assert.Contains(Scheduled(), n => n.id == (int)LocalNotificationType.CONSTRUCTION_COMPLETED);
            manager.cancelConstructionNotification(item.UniqueId);
            Assert.DoesNotContain(Scheduled(), n => n.id == (int)LocalNotificationType.CONSTRUCTION_COMPLETED);
            // A snack center's reminder stays when a shorter hen coop starts after it.
            Do("press UIManager.ShowPage PLANT_FACTORY", "press PlantFactoryUI.CreateFacory 9", "press MapEngine.EditOk", "wait 1",
                "press UIManager.ShowPage PLANT_FACTORY", "press PlantFactoryUI.CreateFacory 4", "press MapEngine.EditOk", "wait 1");
            Assert.Equal(21600, Scheduled().Single(n => n.id == (int)LocalNotificationType.CONSTRUCTION_COMPLETED).delayTime);

            // The settings toggle turns them off: everything is cancelled and the choice saved.
            Do("press UIManager.ShowPage settings", "press SettingsHandler.toggleNotification");
            // Turning notifications off in settings empties the list, stores 0 under
            // "Notification", and makes later schedule calls add nothing.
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
            // The profile request may be a create or an update, so either state is accepted.
            Assert.Contains(api.AnalyticsEvents, e => e.State == "CREATE_ANALYTICS_PROFILE" || e.State == "UPDATE_OR_GET_ANALYTICS_PROFILE");

            // A button of the game reports its event: the rewarded-video popup's click.
            Assert.NotNull(OpenAdPopup());
            Do("press RewardedVideoAdHandler.WathcVideoCoins");
            RunUntil(() => api.AnalyticsEvents.Any(e => e.Name == "Video_Ad_Clicked"), 10f);
            // The latest click event must carry the "Coins" reward, the analytics user id, and the
            // same session as the client's PHPSESSID cookie and the profile request.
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

        [Fact]
        public void J38_Analytics_ProfileHoldsTheSaveAtLaunch()
        {
            LaunchToMap();
            // Values changed in this run must reach the analytics profile sent at the next launch.
            XP.CurrentXP = 6;
            XP.Coins = 400;
            XP.Gems = 50;
            RelaunchToMap(DataFolder);
            RunUntil(() => CustomAnalytics.isStarted, 20f);
            System.Text.Json.Nodes.JsonObject saved = ServerState.AnalyticsProfiles[CustomAnalytics.gameAliveUserID].Parameters;
            Assert.Equal(new[] { 6, 400, 50 }, new[] { (int)saved["xpLevel"], (int)saved["coins"], (int)saved["gems"] });
        }

        // ---- J39 Facebook and Google Play ----

        private static string FacebookButtonText()
        {
            // Reads the settings page's Facebook button label, which tells whether the player is
            // connected.
            return ((SettingsHandler)UnityEngine.Object.FindObjectOfType(typeof(SettingsHandler))).facebookText.text;
        }

        [Fact]
        public void J39_SignInAndOutFromSettings()
        {
            LaunchToMap();
            PlayerProfile profile = PlayerProfile.getInstance();

            // The stand-in signs in a user of its own; the server gets the token.
            Do("press UIManager.ShowPage settings", "press SettingsHandler.facebookClicked", "wait 2");
            Assert.True(Facebook.Unity.FB.IsLoggedIn);
            Assert.Equal("Facebook", profile.Mode);
            GameServer.User me = ServerState.FindUser(profile.UserID);
            Assert.Equal(profile.Fbid, me.FbId);
            Assert.Equal(profile.AccessToken, me.AccessToken);

            Do("press SettingsHandler.googlePlayClicked", "wait 1");
            // The default -1 tells an unset key apart from the 1 that the Google Play press is
            // expected to store.
            Assert.Equal(1, PlayerPrefs.GetInt("isUserLoginCanceled", -1));

            // Signed in at the next launch: settings say so, and the social page of a player with the Facebook avatar fetches the friends.
            Do("press SettingsHandler.close");
            FacebookAvatar();
            // The friendship is written on both server records before the relaunch, so the social
            // page's fetch returns user A.
            me.Friends.Add(ServerState.AddUser("A").UserID);
            ServerState.FindUser("A").Friends.Add(me.UserID);
            RelaunchToMap(DataFolder);
            Do("press UIManager.ShowPage settings");
            Assert.Equal(SupermallConstants.Connected, FacebookButtonText());
            Do("press SettingsHandler.close", "press UIManager.ShowPage SocialUi", "wait 2", "press SocialManager.close");
            Assert.Contains(PlayerProfile.Friends, f => f.UserID == "A");

            // The same button signs out: the token is dropped and the player is a guest, at the next launch too.
            profile = PlayerProfile.getInstance();
            Do("press UIManager.ShowPage settings", "press SettingsHandler.facebookClicked");
            Assert.False(Facebook.Unity.FB.IsLoggedIn);
            // Signing out sets the token to "None" and the mode to "Guest", and after a relaunch
            // the button again offers to connect.
            Assert.Equal("None", profile.AccessToken);
            Assert.Equal("Guest", profile.Mode);
            RelaunchToMap(DataFolder);
            Assert.False(Facebook.Unity.FB.IsLoggedIn);
            Do("press UIManager.ShowPage settings");
            Assert.Equal(SupermallConstants.Facebook_Connect, FacebookButtonText());
            Do("press SettingsHandler.close");

            // Share from the social page's friends tab: the native share answers and the page closes.
            Do("press UIManager.ShowPage SocialUi", "wait 0.5", "press SocialManager.SelectTab 2", "wait 0.5", "press SocialExtraHandler.ShareText");
            Assert.NotEqual(UI_PAGES_ID.SocialUi, UIManager.CurrentPage);
            RunUntil(() => ServerState.AnalyticsEvents.Any(e => e.Name == "App_Shared"), 10f);
        }

        // ---- J40 Debug panel ----

        [Fact]
        public void J40_DebugPanel_RefusesWithDebugOff()
        {
            LaunchToMap();
            Assert.False(Game.GameData.isDebugOn);
            // The debug button's call.
            Do("press UIManager.ShowPage SAVE_SHOP_SCREEN");
            // With debug off, the add-time button must not change the ad time shift, and the clock
            // must not jump ahead by an hour or more.
            int shift = AdsManager.timeIncrementer;
            long now = Util.getCurrentMillis(false);

            Do("press SaveShopScreen.addTime");
            Assert.Equal(shift, AdsManager.timeIncrementer);
            Assert.InRange(Util.getCurrentMillis(false) - now, 0L, 60 * 60 * 1000L);

            // An empty tag sends nothing and the panel stays open.
            Assert.Equal("", SaveShopScreen.Instance.ifield.text);
            // The tag field is empty, so saving sends nothing to the server's debug storage and
            // the panel stays open.
            Do("press SaveShopScreen.setData 0", "wait 2");
            Assert.Empty(Host.Server.Api.State.DebugStorage);
            Assert.Equal(UI_PAGES_ID.SAVE_SHOP_SCREEN, UIManager.CurrentPage);
        }

        // ---- J41 Facebook SDK sample menus ----

        // The scene's sample menu of that name.
        private static Facebook.Unity.Example.MenuBase Menu(string name)
        {
            // Finds the example menu type by its full name through the player host, then returns
            // the scene's instance of it, or null if there is none.
            return (Facebook.Unity.Example.MenuBase)UnityEngine.Object.FindObjectOfType(Player.Host.FindType("Facebook.Unity.Example." + name));
        }

        [Fact]
        public void J41_FacebookSampleMenus_PassResultsToHandleResult()
        {
            LaunchToMap();
            // A label no button has does nothing.
            Do("press AccessTokenMenu.Press \"Log Out\"");
            Assert.Null(Menu("AccessTokenMenu").Status);

            // Results passed on to HandleResult set Status: "Error" for the token refresh and the
            // pay call, and any non-null value for the app link.
            Do("press AccessTokenMenu.Press \"Refresh Access Token\"");
            Assert.Equal("Error", Menu("AccessTokenMenu").Status);

            Do("press AppLinks.Press \"Get App Link\"");
            Assert.NotNull(Menu("AppLinks").Status);

            Do("press Pay.Press \"Call Pay\"");
            Assert.Equal("Error", Menu("Pay").Status);
        }
    }
}
