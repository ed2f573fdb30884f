/*
 * Drives the game through scripted UI presses against the test host's server state. It checks
 * friend requests and gifts, visits to a friend's market, the player's own roadside shop,
 * leaderboards and profile edits. Each test launches to the map through the GameTest base, issues
 * press, tap, type and wait commands with Do, and uses RunUntil to advance frames until a
 * condition holds. Assertions read both client singletons (PlayerProfile, XP, Inventory) and the
 * server-side User records in ServerState. Two-player tests switch players by relaunching on a
 * second data folder suffixed "-b", which Dispose deletes afterwards.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>Friends, visiting a friend, the roadside shop, leaderboards and the profile, against the server stand-in.</summary>
    public class J30_J34_Friends : GameTest
    {
        /// <summary>
        /// Receives the leaderboard's names in J33 so a failing order can be read from the test
        /// log.
        /// </summary>
        private readonly ITestOutputHelper output;

        public J30_J34_Friends(ITestOutputHelper output)
        {
            this.output = output;
        }

        /// <summary>
        /// Looked up again on every read by the client profile's current UserID, so after a
        /// relaunch into the other data folder it returns the other player's server record.
        /// </summary>
        private User Me
        {
            get { return ServerState.FindUser(PlayerProfile.getInstance().UserID); }
        }

        /// <summary>
        /// Registers the user on the server state and sets the name and level that leaderboards
        /// show; in J33 Alice at level 20 is expected above Bob at 10.
        /// </summary>
        private User AddUser(string id, string name, int level)
        {
            User user = ServerState.AddUser(id);
            user.UserName = name;
            user.XpLevel = level;
            return user;
        }

        // The HUD's social button, then the page's tab.
        private void OpenSocial(int tab)
        {
            // The half-second waits let the page open before its tab is pressed, and let the tab
            // build its content before callers read it; the tests use tab 0 for tasks, 2 for
            // friends and 3 for the leaderboard.
            Do("press UIManager.ShowPage SocialUi", "wait 0.5", "press SocialManager.SelectTab " + tab, "wait 0.5");
        }

        // ---- J30 Friends ----

        public override void Dispose()
        {
            // The base teardown runs first; the second player's folder is then removed, and an
            // IOException, which includes the DirectoryNotFoundException thrown when a test never
            // made that folder, is ignored so teardown does not fail.
            base.Dispose();
            try
            {
                System.IO.Directory.Delete(DataFolder + "-b", true);
            }
            catch (System.IO.IOException)
            {
            }
        }

        // Alice's market, visited from her row on the social page's leaderboard.
        private void VisitAlice()
        {
            OpenSocial(3);
            LeaderBoardHandler board = SocialManager.Instance.leaderBoardHandler;
            // Waits for at least two rows before Alice's row is searched for.
            RunUntil(() => board.contentParent.GetComponentsInChildren<LeaderBoardItemUI>().Length > 1, 20f);
            // FindIndex is zero-based and the "#n" clone suffix that Do resolves is one-based, so
            // Alice as the second row gives index 1 and presses "#2"; if no row shows Alice,
            // FindIndex gives -1 and the row becomes 0.
            int row = Array.FindIndex(board.contentParent.GetComponentsInChildren<LeaderBoardItemUI>(), r => r.NameText.text == "Alice") + 1;
            Do("press LeaderBoardItemUI.Visit on \"LeaderBoardItem(Clone)#" + row + "\"");
            // The scene name alone is not enough, since the market's handler must also exist
            // before later presses can reach it.
            RunUntil(() => SceneManager.GetActiveScene().name == "FriendsMarket" && FriendsUIhandler.Instance != null, 60f);
        }

        [Fact]
        public void J30_Friends_TwoPlayersRequestApproveAndGift()
        {
            // A signs in and builds a cowshed (her market is saved to the server).
            LaunchToMap();
            FacebookAvatar();
            // Opens the factory page, creates factory 2 and confirms its placement; the
            // three-second wait lets the save reach the server so A's Storage is set.
            Do("press UIManager.ShowPage PLANT_FACTORY", "press PlantFactoryUI.CreateFacory 2", "press MapEngine.EditOk", "wait 3");
            User a = Me;
            string aFacebook = PlayerProfile.getInstance().Fbid;
            Assert.Equal(aFacebook, a.FbId);
            Assert.NotNull(a.Storage);
            // Renamed on the server so that B's leaderboard shows "Alice" and VisitAlice can find
            // her row by name.
            a.UserName = "Alice";

            // B, not signed in yet, sees only the default friend; he signs in, visits A from the leaderboard and adds her.
            RelaunchToMap(DataFolder + "-b");
            Assert.Equal(new[] { PlayerProfile.defaultFriendId }, PlayerProfile.Friends.Select(f => f.UserID).ToArray());
            FacebookAvatar();
            User b = Me;
            // Different Facebook ids show that the two sign-ins made two accounts.
            Assert.NotEqual(aFacebook, b.FbId);
            VisitAlice();
            Do("wait 3", "press FriendsUIhandler.addFriend", "wait 2");
            Assert.Contains(b.UserID, a.FriendRequests);

            // A, still signed in, approves B's request on the tasks tab and sends B a gift from the friends tab.
            RelaunchToMap(DataFolder);
            Assert.Equal(aFacebook, PlayerProfile.getInstance().Fbid);
            OpenSocial(0);
            Do("press FriendRequestUI.approveFriend", "wait 2");
            Assert.Contains(b.UserID, a.Friends);
            Assert.Contains(a.UserID, b.Friends);
            OpenSocial(2);
            FriendsHorizontalHandler friends = SocialManager.Instance.contentParent.GetComponentInChildren<FriendsHorizontalHandler>();
            // Slots with no friend are skipped by the null check; the resulting index is what
            // SendFriendGift takes.
            int index = Array.FindIndex(friends.friends, f => f.friend != null && f.friend.UserID == b.UserID);
            Do("press FriendsHorizontalHandler.SendFriendGift " + index, "wait 2");
            // Assert.Single fails on zero or several gifts and returns the one gift for the
            // recipient check.
            Gift gift = Assert.Single(ServerState.Gifts);
            Assert.Equal(b.UserID, gift.To);
            // A second gift to the same friend is not sent.
            Do("press FriendsHorizontalHandler.SendFriendGift " + index, "wait 2");
            Assert.Single(ServerState.Gifts);

            // B, still signed in, accepts A's gift on the tasks tab and finds A on the friends tab.
            RelaunchToMap(DataFolder + "-b");
            // Accepting the gift is expected to add exactly one organic item and remove the gift
            // from the server.
            int organic = Inventory.Instance.totalItemsOrganic();
            OpenSocial(0);
            Do("press GiftRecieved.approveFriend", "wait 2");
            Assert.Equal(organic + 1, Inventory.Instance.totalItemsOrganic());
            Assert.Empty(ServerState.Gifts);
            OpenSocial(2);
            Assert.Contains(PlayerProfile.Friends, f => f.UserID == a.UserID);
        }

        // ---- J31 Visit a friend ----

        // Alice: a market holding the player's own saved farm, with wheat on sale in slot 0.
        private User FriendWithMarket()
        {
            FrameDriver.Pause(true);
            FrameDriver.Pause(false);
            // Queues a storage save, and the wait holds until the server has the player's storage
            // to copy.
            HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA);
            RunUntil(() => Me.Storage != null, 20f);
            User alice = AddUser("A", "Alice", 20);
            // DeepClone gives Alice her own copy, so later edits to her market do not touch the
            // player's stored data.
            alice.Storage = (JsonObject)Me.Storage.DeepClone();
            JsonArray slots = new JsonArray();
            // Slot 0 sells 4 wheat for 40 coins and slot 1 is empty, with item -1; each SaleSlot's
            // JSON is serialised and reparsed into a System.Text.Json node for the wallet.
            for (int i = 0; i < 2; i++)
            {
                slots.Add(JsonNode.Parse(new SaleSlot(i, i == 0 ? (int)PRODUCT_IDS.WHEAT : -1, i == 0 ? 4 : 0, i == 0 ? 40 : 0).getJson().ToString()));
            }
            // The wallet carries the sale slots and avatar values that the visited market reads
            // from the server.
            alice.Wallet = new JsonObject { ["all_items_sold"] = false, ["sale_slots"] = slots, ["AvtarId"] = 0, ["GameAvatar"] = 2 };
            return alice;
        }

        [Fact]
        public void J31_VisitFriend_LikeAddFriendBuyGoHome()
        {
            LaunchToMap();
            User alice = FriendWithMarket();
            VisitAlice();
            // After the visit settles, Alice is the selected friend and appears in the player's
            // Following list.
            FrameDriver.RunSeconds(3f);
            Assert.Equal("A", PlayerProfile.SelectedFriend.UserID);
            Assert.Contains("A", Me.Following);

            Do("press FriendsUIhandler.Like", "press FriendsUIhandler.addFriend", "wait 2");
            // Exactly one like is recorded, the visitor's.
            Assert.Equal(new[] { Me.UserID }, alice.LikedBy.ToArray());
            Assert.Contains(Me.UserID, alice.FriendRequests);

            // Unfriend withdraws the request.
            Do("press FriendsUIhandler.unfirend", "wait 2");
            Assert.DoesNotContain(Me.UserID, alice.FriendRequests);

            // Too few coins: the coin shop opens and nothing is bought.
            XP.Coins = 10;
            Do("press FriendsUIhandler.clickedShop", "press RoadsideShop_Item_UI.onClicked on \"RoadsideSlot(Clone)#1\"", "wait 2");
            Assert.True(FriendsUIhandler.Instance.shopScreen.gameObject.activeSelf);
            // The server slot stays unbought after the refused purchase.
            Assert.False((bool)ServerSlot(alice, 0)["isBaught"]);
            Do("press ShopScreen.close");

            // Buy Alice's wheat: coins go, wheat comes, her slot shows sold.
            XP.Coins = 100;
            int wheat = Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty;
            Do("press FriendsUIhandler.clickedShop", "press RoadsideShop_Item_UI.onClicked on \"RoadsideSlot(Clone)#1\"", "wait 3");
            // 100 coins less the 40-coin price leaves 60, and the 4 wheat of the slot are added to
            // the stock.
            Assert.Equal(60, (int)XP.Coins);
            Assert.Equal(wheat + 4, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            Assert.True((bool)ServerSlot(alice, 0)["isBaught"]);
            Assert.Equal(Me.UserID, (string)ServerSlot(alice, 0)["baughtBy"]);

            // Leaving the market returns to the Map scene, and the wait also requires a MapEngine
            // instance.
            Do("press FriendsUIhandler.homeClicked");
            RunUntil(() => SceneManager.GetActiveScene().name == "Map" && MapEngine.Instance != null, 60f);
        }

        // ---- J32 Own roadside shop ----

        private static RoadsideShop_Item_UI[] ShopRows()
        {
            // Rows in hierarchy order; ShopRows()[0] matches the press target
            // "RoadsideSlot(Clone)#1".
            return RoadsideShopUi.Instance.contentParent.GetComponentsInChildren<RoadsideShop_Item_UI>();
        }

        private static JsonObject ServerSlot(User user, int saleId)
        {
            // Finds the slot by its SaleID field rather than by array position; First throws if no
            // slot has that id.
            return user.Wallet["sale_slots"].AsArray().Select(n => n.AsObject()).First(n => (int)n["SaleID"] == saleId);
        }

        // A second launch to the map, by a player past the tutorial (while it runs, taps reach only its step's object)
        // at the level that opens the roadside shop.
        private void LaunchPastTutorial()
        {
            LaunchToMap();
            // Setting the index to the number of help steps puts the tutorial past its last step,
            // and the XP is set to the roadside shop's unlock value.
            Singleton<FtueManager>.Instance.FTUE_INDEX = Singleton<FtueManager>.Instance.help.Length;
            XP.CurrentXP = FtueManager.ROADS_SIDE_SHOP_UNLOCK;
        }

        [Fact]
        public void J32_RoadsideShop_CreateClaimDelete()
        {
            LaunchPastTutorial();
            AddUser("A", "Alice", 20);
            Inventory.AddProductUnitQtyOrganic(PRODUCT_IDS.WHEAT, 10);
            int wheat = Inventory.GetProduct(PRODUCT_IDS.WHEAT).OrganicCount;
            // Tapping the sale building opens the roadside shop page after the wait.
            Do("tap SALE_FACTORY", "wait 5");
            Assert.Equal(UI_PAGES_ID.RoadsideShopUI, UIManager.CurrentPage);
            RoadsideShop_Item_UI row = ShopRows()[0];
            SaleSlot slot = row.slot;
            // -1 marks an empty slot.
            Assert.Equal(-1, slot.ItemToBeSold);

            // An empty slot opens the storage page; put wheat on sale.
            Do("press RoadsideShop_Item_UI.onClicked on \"RoadsideSlot(Clone)#1\"");
            Assert.Equal(UI_PAGES_ID.StorageUI, UIManager.CurrentPage);
            // The storage page lists the organic products last first.
            System.Collections.Generic.List<ProductInfo> offered = Inventory.GetAllAvailableOrganinProduct();
            offered.Reverse();
            int cell = offered.FindIndex(p => p.Id == (int)PRODUCT_IDS.WHEAT) + 1;
            Do("press ShopProductUi.selectProduct on \"ShopProduct(Clone)#" + cell + "\"", "press StroageUI.PutOnSale");
            RunUntil(() => UIManager.CurrentPage == UI_PAGES_ID.RoadsideShopUI, 20f);
            Assert.Equal((int)PRODUCT_IDS.WHEAT, slot.ItemToBeSold);
            Assert.True(slot.Qty > 0);
            // Putting the wheat on sale takes the slot's quantity out of organic stock.
            Assert.Equal(wheat - slot.Qty, Inventory.GetProduct(PRODUCT_IDS.WHEAT).OrganicCount);
            // The server copy of the same slot, found by SaleID, names wheat as well.
            Assert.Equal((int)PRODUCT_IDS.WHEAT, (int)ServerSlot(Me, slot.SaleID)["ItemToBeSold"]);
        }

        [Fact]
        public void J32_RoadsideShop_ClaimDeleteBuySlot()
        {
            LaunchPastTutorial();
            AddUser("A", "Alice", 20);
            // Slot 1 sold (as the server's wallet tells after a friend bought it), slot 2 still on sale.
            SaleSlot sold = PlayerProfile.getInstance().SaleSlots[1];
            sold.ItemToBeSold = (int)PRODUCT_IDS.WHEAT;
            sold.Qty = 2;
            sold.Price = 30;
            sold.isBaught = true;
            SaleSlot onSale = PlayerProfile.getInstance().SaleSlots[2];
            onSale.ItemToBeSold = (int)PRODUCT_IDS.WHEAT;
            onSale.Qty = 3;
            onSale.Price = 9;
            XP.Coins = 100;
            XP.Gems = 0;
            int wheat = Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty;
            Do("tap SALE_FACTORY", "wait 5");

            // Claim the sold slot's coins.
            Do("press RoadsideShop_Item_UI.onClicked on \"RoadsideSlot(Clone)#2\"", "wait 2");
            // Claiming adds the sold slot's 30-coin price, 100 + 30 = 130, and empties the slot
            // both locally and on the server.
            Assert.Equal(130, (int)XP.Coins);
            Assert.Equal(-1, sold.ItemToBeSold);
            Assert.Equal(-1, (int)ServerSlot(Me, 1)["ItemToBeSold"]);

            // Deleting a sale costs a gem: without one the gem shop opens.
            Do("press RoadsideShop_Item_UI.onClicked on \"RoadsideSlot(Clone)#3\"");
            // A slot still on sale opens the delete dialog instead of claiming.
            Assert.True(RoadsideShopUi.Instance.deleteUI.gameObject.activeSelf);
            Do("press RoadSideSlotDeleteUI.deleteSlot");
            // With 0 gems, the delete leads to the shop screen and the sale stays in place.
            Assert.Equal(UI_PAGES_ID.SHOP_SCREEN, UIManager.CurrentPage);
            Assert.Equal((int)PRODUCT_IDS.WHEAT, onSale.ItemToBeSold);
            Do("press ShopScreen.close");
            XP.Gems = 25;
            Do("press RoadSideSlotDeleteUI.deleteSlot", "wait 2");
            // With 25 gems, the delete spends one gem (leaving 24), clears the slot and returns
            // its 3 unsold wheat to stock.
            Assert.Equal(24, XP.Gems);
            Assert.Equal(-1, onSale.ItemToBeSold);
            Assert.Equal(wheat + 3, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            Assert.Equal(-1, (int)ServerSlot(Me, 2)["ItemToBeSold"]);

            // A sixth slot for 20 gems.
            ShopItemBuy buy = RoadsideShopUi.Instance.contentParent.GetComponentInChildren<ShopItemBuy>();
            // The buy button shows a 20-gem price; buying takes 24 down to 4.
            Assert.Equal("20", buy.price.text);
            Do("press ShopItemBuy.buySlot", "wait 2");
            Assert.Equal(4, XP.Gems);
            // The new slot must appear in the profile, in the server wallet and as a sixth row on
            // the page.
            Assert.Equal(6, PlayerProfile.getInstance().SaleSlots.Count);
            Assert.Equal(6, Me.Wallet["sale_slots"].AsArray().Count);
            Assert.Equal(6, ShopRows().Length);
        }

        // ---- J33 Leaderboards ----

        [Fact]
        public void J33_Leaderboards_GlobalOrder()
        {
            LaunchToMap();
            AddUser("A", "Alice", 20);
            AddUser("B", "Bob", 10);
            OpenSocial(3);
            LeaderBoardHandler board = SocialManager.Instance.leaderBoardHandler;
            // Waits for more than one child under the board's content before the names are read.
            RunUntil(() => board.contentParent.childCount > 1, 20f);
            string[] names = board.contentParent.GetComponentsInChildren<LeaderBoardItemUI>().Select(i => i.NameText.text).ToArray();
            output.WriteLine(string.Join(",", names));
            // Global order follows level, so Alice at 20 is expected before Bob at 10, with rank
            // text "1" on the first row.
            Assert.Equal("Alice", names[0]);
            Assert.Equal("Bob", names[1]);
            Assert.Equal("1", board.contentParent.GetComponentsInChildren<LeaderBoardItemUI>()[0].rankText.text);
        }

        [Fact]
        public void J33_Leaderboards_RichestMostLikedAndNoConnection()
        {
            LaunchToMap();
            // Alice has 50 coins and no likes; Bob has 90000 coins and one like, from Alice, so he
            // leads tabs 1 and 2 though he is behind on level.
            AddUser("A", "Alice", 20).Coins = 50;
            User bob = AddUser("B", "Bob", 10);
            bob.Coins = 90000;
            bob.LikedBy.Add("A");
            OpenSocial(3);
            LeaderBoardHandler board = SocialManager.Instance.leaderBoardHandler;
            RunUntil(() => board.contentParent.childCount > 1, 20f);
            // Tab 1 shows coins in extraText and the level in xpText; tab 2 shows the like count
            // in extraText.
            Do("press LeaderBoardHandler.selectTab 1");
            RunUntil(() => !board.loadingObject.activeSelf, 20f);
            LeaderBoardItemUI[] rows = board.contentParent.GetComponentsInChildren<LeaderBoardItemUI>();
            Assert.Equal("Bob", rows[0].NameText.text);
            Assert.Equal("90000", rows[0].extraText.text);
            Assert.Equal("10", rows[0].xpText.text);
            Do("press LeaderBoardHandler.selectTab 2");
            RunUntil(() => !board.loadingObject.activeSelf, 20f);
            rows = board.contentParent.GetComponentsInChildren<LeaderBoardItemUI>();
            Assert.Equal("Bob", rows[0].NameText.text);
            Assert.Equal("1", rows[0].extraText.text);

            // No answer from the server: the loading mark goes and the list stays as it was.
            Do("press LeaderBoardHandler.selectTab 0");
            RunUntil(() => !board.loadingObject.activeSelf, 20f);
            // The server is stopped and the handler's private fetch time is set to -1 through
            // reflection; switching to tab 1 and back to 0 is then expected to clear the loading
            // mark within 30 seconds and leave no rows.
            Host.Server.Dispose();
            typeof(LeaderBoardHandler).GetField("globalLeaderBoardListFetchTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(board, -1L);
            Do("press LeaderBoardHandler.selectTab 1", "press LeaderBoardHandler.selectTab 0");
            RunUntil(() => !board.loadingObject.activeSelf, 30f);
            Assert.Empty(board.contentParent.GetComponentsInChildren<LeaderBoardItemUI>());
        }

        // ---- J34 Profile ----

        [Fact]
        public void J34_Profile_AvatarSavedToServer()
        {
            LaunchToMap();
            AddUser("A", "Alice", 20);
            // Chooses the grandma avatar from the profile picture and confirms it with Use; the
            // wait lets the change reach the server.
            Do("press UIManager.ShowPage SocialUi", "wait 0.5", "press SocialManager.profileImageClicked",
                "press GameAvatarSelectionManager.selectAvatarItem " + (int)Game_Avatar.GRANDMA, "press GameAvatarSelectionManager.Use", "wait 2");
            Assert.Equal(Game_Avatar.GRANDMA, PlayerProfile.getInstance().GameAvatar);
            Assert.Equal((int)Game_Avatar.GRANDMA, Me.GameAvatar);

            // Closed without Use: the choice is not taken.
            Do("press SocialManager.profileImageClicked", "press GameAvatarSelectionManager.selectAvatarItem " + (int)Game_Avatar.BOY,
                "press SocialManager.close", "wait 2");
            Assert.Equal(Game_Avatar.GRANDMA, PlayerProfile.getInstance().GameAvatar);
            Assert.Equal((int)Game_Avatar.GRANDMA, Me.GameAvatar);
        }

        [Fact]
        public void J34_Profile_MarketNameSavedToServer()
        {
            LaunchPastTutorial();
            AddUser("A", "Alice", 20);
            // Tapping the market's name board is expected to open the helper dialog with the
            // change-name message and an active input field.
            Do("tap NameBoardHandler");
            CharactorHelpUIHandler help = Singleton<CharactorHelpUIHandler>.Instance;
            Assert.Equal(SupermallConstants.CHANGE_MARKET_NAME, help.messegeText.text);
            Assert.True(help.inputField.gameObject.activeInHierarchy);
            // The name typed into the field, its edit ended.
            Do("type CharactorHelpUIHandler/inputField \"Green Acres\"", "wait 2");
            Assert.Equal("Green Acres", XP.Name);
            Assert.Equal("Green Acres", Me.UserName);
            // Only the current player's server record is renamed; Alice's stays as set.
            Assert.Equal("Alice", ServerState.FindUser("A").UserName);
        }
    }
}
