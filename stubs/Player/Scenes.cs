// Stands in for the Unity player's scenes: for each of the five scenes, the game's objects at its root as the scene
// holds them (each component on a GameObject named after it or after the name the code finds it by), the
// references between them, the popups and pages it holds inactive, the prefabs the code instantiates, and the
// animation clips whose events the game relies on. The game's types are reached by name, so a scene holds what the
// build holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        private const BindingFlags AllFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The scene being built: its root objects in waking order, whether the scene holds each one active, and
        // every game component placed in it (with those of the objects kept from earlier scenes).
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<bool> rootActive = new List<bool>();
        private static readonly List<Component> placed = new List<Component>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static void Build(string sceneName)
        {
            roots.Clear();
            rootActive.Clear();
            placed.Clear();
            pages.Clear();
            afterWake.Clear();
            Root("EventSystem", "EventSystem");
            Camera camera = Root("Main Camera", "Camera").GetComponent<Camera>();
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 0f, -10f);
            switch (sceneName)
            {
                case "StoryBoard":
                    StoryBoard();
                    break;
                case "Gameplay":
                    Mall(false);
                    break;
                case "GameplayGlass":
                    Mall(true);
                    break;
                case "Map":
                    Map();
                    break;
                case "FriendsMarket":
                    FriendsMarket();
                    break;
            }
            GivePages();
            LinkSingles();
            foreach (GameObject go in roots)
            {
                Held(go);
                PlayClips(go);
            }
            for (int i = 0; i < roots.Count; i++)
            {
                if (rootActive[i])
                {
                    roots[i].SetActive(true);
                }
            }
            foreach (Action data in afterWake)
            {
                data();
            }
        }

        // Scene data that is a game object built by the game's own constructors (they reach managers that are
        // only awake once the scene is): given once the scene's objects are awake, before the scene is loaded.
        private static readonly List<Action> afterWake = new List<Action>();

        // ---- StoryBoard: the logo, the story, the first requests, then the Map loads ----

        private static void StoryBoard()
        {
            Managers();
            GameObject loading = Root("LoadingGame", "LoadingGame");

            GameObject story = Root("StoryHandler", "StoryHandler", "Animator");
            Animator storyAnimator = story.GetComponent<Animator>();
            // The story's animator starts with CustomStart, which enables it.
            storyAnimator.enabled = false;
            Set("StoryHandler", "StoryAnimator", storyAnimator);
            Set("StoryHandler", "loadingObject", loading);
            // A tap anywhere on the story skips the typing.
            Collider(story, new Vector2(2f * 5f * Screen.width / Screen.height, 10f));
            Component first = Root("FirstDialogue", "AutoType").GetComponent(GameType("AutoType"));
            Component second = Root("SecondDialogue", "AutoType").GetComponent(GameType("AutoType"));
            Set(first, "state", EnumValue("STORY_STATE", "FIRST_DIALOGUE"));
            Set(second, "state", EnumValue("STORY_STATE", "SECOND_DIALOGUE"));
            Set("StoryHandler", "firstDialgue", first);
            Set("StoryHandler", "secondDialogue", second);

            Set("StoryHandler", "languageSelect", Hidden("LanguageSelect", "LanguageSelectionHandler"));
            Set("StoryHandler", "modApkUI", Hidden("ModApkUI", "AntiHackUI"));
            Hidden("ConnectionErrorPopup", "ConnectionErrorPopup");
            Hidden("ForceUpdatePopUp", "ForceUpdatePopUp");
            Hidden("BlockedUiPopup", "BlockedUiPopup");
            // The gifts the welcome's requests fetch are toasted here, while the map loads.
            Root("ToastManager", "ToastManager");
            Set("ToastManager", "toast", PrefabComponent("Toast", "ToastHandler"));

            Root("FenvotroLogoHandler", "FenvotroLogoHandler");
        }

        // ---- Map: the farm ----

        // The map is MapInfo.MAP_SIZE tiles square; the scene's fixed buildings stand around its middle (iso
        // row, column and size in tiles), Mike the supplier first.
        private static readonly object[] fixedBuildings =
        {
            "SUPPLIER", 28, 36, 3, "MARKET", 32, 36, 3, "SUPERMALL", 28, 28, 6, "GLASS_SUPERMALL", 36, 28, 6,
            "BARN", 24, 32, 3, "LUCKY_WHEEL", 24, 28, 2, "SALE_FACTORY", 36, 36, 3
        };

        // What a new map starts with: the apple tree and three fields.
        private static readonly object[] newMapItems =
        {
            "APPLE_TREE", 22, 26, "FARM", 26, 22, "FARM", 28, 22, "FARM", 30, 22
        };

        private static void Map()
        {
            Managers();
            GameInterface();
            Root("IsoWorld", "IsoWorld");
            Root("GridMap", "GridMap");
            Root("PathRequestManagerMap", "PathRequestManagerMap");
            GameObject videoUnit = Root("RewardedVideoAdsUnit", "RewardedVideoAdsUnit", "IsoObject");
            IsoAt(videoUnit, 28, 32);
            Collider(videoUnit, new Vector2(1f, 1f));
            GameObject loading = Root("LoadingGame", "LoadingGame");
            GameObject cameraObject = Find("Main Camera");
            AddComponents(cameraObject, new[] { "CameraController" });
            Set("CameraController", "loadingGame", loading);
            cameraObject.transform.position = MapPoint(30, 30, -10f);

            int mapSize = StaticInt("MapInfo", "MAP_SIZE", 60);
            GameObject tile = Prefab("MapTile", "IsoObject");
            tile.tag = "Tiles";
            // The map's tiles, made by CreateMap, are the children ShowTiles holds.
            Root("CreateMap", "CreateMap", "ShowTiles");
            Set("CreateMap", "Tile", tile.GetComponent(GameType("IsoTools.IsoObject")));
            Set("CreateMap", "size", mapSize);

            GameObject engine = Root("MapEngine", "MapEngine");
            Component mapEngine = engine.GetComponent(GameType("MapEngine"));
            List<Component> defaults = FixedBuildings();
            Set(mapEngine, "DefaultFactory", ArrayOf("MapItemView", defaults));
            Set(mapEngine, "Factories", ArrayOf("MapEngine+FactoryObj", MapItemPrefabs()));
            // The HUD's play button (UIManager.playButton): its call is the supermarket's view (MapItemView.OpenPage).
            Component supermallView = Find("SUPERMALL").GetComponent(GameType("MapItemView"));
            Button play = ((GameObject)Field(Get("UIManager"), "playButton")).AddComponent<Button>();
            play.onClick.AddListener(() => GameType("MapItemView").GetMethod("OpenPage").Invoke(supermallView, null));
            Type defaultItemType = GameType("DefaultItemOnMap");
            if (defaultItemType != null)
            {
                Array items = Array.CreateInstance(defaultItemType, newMapItems.Length / 3);
                for (int i = 0; i < newMapItems.Length; i += 3)
                {
                    object item = Activator.CreateInstance(defaultItemType);
                    item = SetBoxed(item, "FactoryType", EnumValue("FACTORY_TYPE", (string)newMapItems[i]));
                    item = SetBoxed(item, "row", newMapItems[i + 1]);
                    item = SetBoxed(item, "col", newMapItems[i + 2]);
                    items.SetValue(item, i / 3);
                }
                Set(mapEngine, "DefaultItemsOnMap", items);
            }
            Set(mapEngine, "effect", PrefabComponent("Effect", "EffectHandler"));
            Set(mapEngine, "puffEffect", PrefabComponent("PuffEffect", "EffectHandler"));
            Set(mapEngine, "uiEffect", UIEffect(engine));
            Set(mapEngine, "barn", Find("BARN"));
            Set(mapEngine, "luckyWheelObject", Find("LUCKY_WHEEL"));
            // The hand over the advertisements button shows only when the help asks for it.
            ((GameObject)Field(mapEngine, "AdvertisementsBtnHandObject")).SetActive(false);

            MapCharacters();
            // Sam the deal seller stands by his market; a tap on him opens his deal.
            GameObject dealSeller = Root("DealSeller", "DealSeller");
            dealSeller.transform.position = MapPoint(35, 38, 0f);
            Collider(dealSeller, new Vector2(0.6f, 1f));
            Root("PetManager", "PetManager");
            Set("PetManager", "petDog", PrefabComponent("Dog", "PetController"));
            Set("PetManager", "petCat", PrefabComponent("Cat", "PetController"));
            // A tap on a roaming pet makes it play (PetController.OnMouseUpAsButton).
            Collider(Prefab("Dog"), new Vector2(0.5f, 0.5f));
            Collider(Prefab("Cat"), new Vector2(0.5f, 0.5f));
            Root("BirdsGenerator", "BirdsGenerator");
            foreach (string kind in new[] { "bird1", "bird2" })
            {
                Set("BirdsGenerator", kind, Prefab("Bird", "Bird"));
            }
            foreach (string kind in new[] { "butterFly1", "butterFly2" })
            {
                Set("BirdsGenerator", kind, Prefab("ButterFly", "ButterFly"));
            }
            Root("WaterInputManager", "WaterInputManager");
            Set("WaterInputManager", "waterEffetObject", Prefab("WaterEffect"));
            // The trees that cover part of the map until the player clears them (3 by 3 tiles each).
            GameObject trees = Root("TreeSetVisibilityHandler", "TreeSetVisibilityHandler");
            int[] treeSets = { 10, 10, 10, 46, 46, 10, 46, 46, 16, 28, 42, 20 };
            for (int i = 0; i < treeSets.Length; i += 2)
            {
                GameObject set = Child(trees, "TreeSet" + i / 2, "TreeSetController", "IsoObject");
                set.tag = "TreeSet";
                Set(set.GetComponent(GameType("TreeSetController")), "isoObj", set.GetComponent(GameType("IsoTools.IsoObject")));
                Set(set.GetComponent(GameType("IsoTools.IsoObject")), "isoSize", new Vector3(3f, 3f, 1f));
                IsoAt(set, treeSets[i], treeSets[i + 1]);
                Collider(set, new Vector2(2.4f, 1.2f));
            }
            Root("FactoryGridMap", "FactoryGridMap");
            // The market's renovation gift box, in front of the supermarket.
            GameObject mallUpgrader = Root("MallUpgrader", "MallUpgrader");
            mallUpgrader.transform.position = MapPoint(25, 25, 0f);
            Collider(mallUpgrader, new Vector2(0.8f, 0.8f));
            InputAndTimeUI();
            Set("ShowInputUI", "Seeds", PrefabComponent("Seeds", "Seeds"));
            Set("ShowInputUI", "CutCrops", PrefabComponent("CutCrops", "CutCrops"));
            Set("ShowInputUI", "cuttingUIEffect", PrefabComponent("CuttingEffect", "CutCrops"));
            Root("ProductInputDetails", "RectTransform", "ProductInputDetails");
            Root("SaleUIManager", "SaleUIManager");
            foreach (string sale in new[] { "Discount", "Sale", "WeekendSale" })
            {
                Set("SaleUIManager", sale, Hidden(sale, "SaleUi"));
            }
            // The market's name field: its end of editing names the market (CharactorHelpUIHandler.OnEditNameCompleted).
            Component help = Root("CharactorHelpUIHandler", "CharactorHelpUIHandler").GetComponent(GameType("CharactorHelpUIHandler"));
            ((InputField)Field(help, "inputField")).onEndEdit.AddListener(value => GameType("CharactorHelpUIHandler").GetMethod("OnEditNameCompleted").Invoke(help, new object[] { value }));
            // A tap on the name board opens the prompt to rename the market (NameBoardHandler.OnMouseUpAsButton).
            Collider(Root("NameBoardHandler", "NameBoardHandler"), new Vector2(1.5f, 0.5f));
            // The street customer's popup: its object is awake, its panel shown on a tap.
            GameObject customerPopup = Root("CustomerPopup", "CustomerPopup");
            ((GameObject)Field(customerPopup.GetComponent(GameType("CustomerPopup")), "popup")).SetActive(false);

            Page("PLANT_FACTORY", "PlantFactoryUI", "PlantFactoryUI");
            ShopButtons();
            Page("ITEM_PRODUCTION", "FactoryProductionViewScreen", "FactoryProductionViewScreen");
            // The factory page: its product rows, its queue rows and the item being made.
            Set("FactoryProductionViewScreen", "ProductItem", PrefabComponent("FactoryProductRow", "FactoryProductViewUI"));
            Set("FactoryProductionViewScreen", "QueueItem", PrefabComponent("FactoryQueueRow", "FactoryProductQueueViewUI"));
            Child(Find("FactoryProductionViewScreen"), "CurrentProduction", "FactoryCurrentProductionItemUI");
            Page("BARN", "BarnUI", "BarnUI");
            Set("BarnUI", "trashUI", Hidden("TrashUI", "TrashUI"));
            Set("BarnUI", "BarnProduct", BarnRow());
            Page("SELLER_SHOP", "SellerShopUI", "SellerShopUI");
            SamPackages();
            Page("MARKETPLACE", "MarketUI", "MarketUI");
            Set("MarketUI", "MarketSeller", PrefabComponent("MarketSeller", "MarketSellerUI"));
            Page("SocialUi", "SocialManager", "SocialManager");
            SocialPage();
            Page("DemandPopup", "DemandPopUp", "DemandPopUp");
            MikesOrders();
            Page("SARA_POPUP", "SaraPopupHandler", "SaraPopupHandler");
            Page("MIKE_POPUP", "MikePopupHandler", "MikePopupHandler");
            Page("SupriseDeals", "SurpriseDealUI", "SurpriseDealUI");
            Page("SupriseDealsOneTime", "SurpriseDealOneTimeUI", "SurpriseDealUI");
            foreach (string dealPage in new[] { "SurpriseDealUI", "SurpriseDealOneTimeUI" })
            {
                // Each deal page lists up to four gifts.
                IList slots = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(GameType("SurpriseDealProduct")));
                for (int i = 0; i < 4; i++)
                {
                    slots.Add(Child(Find(dealPage), "Gift" + i, "SurpriseDealProduct").GetComponent(GameType("SurpriseDealProduct")));
                }
                Set(Find(dealPage).GetComponent(GameType("SurpriseDealUI")), "prodcutsUI", slots);
            }
            Page("SpecialDealsOneTime", "SpecialDealOneTimeUI", "SpecialDealOneTimeUI");
            Page("SellerHelp", "SellerHelpUI", "SellerHelpUI");
            Page("MallUpGradePopup", "MalllUpgradePopupHandler", "MalllUpgradePopupHandler");
            Page("LuckkyWheelUI", "SpinWheelUIHandler", "SpinWheelUIHandler");
            Set("SpinWheelUIHandler", "spinWheel", Child(Find("SpinWheelUIHandler"), "SpinWheelHandler", "SpinWheelHandler").GetComponent(GameType("SpinWheelHandler")));
            WheelSlots(Find("SpinWheelUIHandler").transform.Find("SpinWheelHandler").gameObject);
            Page("RoadsideShopUI", "RoadsideShopUi", "RoadsideShopUi");
            Page("StorageUI", "StroageUI", "StroageUI");
            RoadsidePages();
            Page("LanguageSelect", "LanguageSelectionHandler", "LanguageSelectionHandler");
            Page("settings", "SettingsHandler", "SettingsHandler");
            Page("Advertisements", "AdvertisementManager", "AdvertisementManager");
            Set("AdvertisementManager", "facebookPrefeb", PrefabComponent("FacebookLike", "FacebookLikeUI"));
            Set("AdvertisementManager", "dealsUI", PrefabComponent("DailyDeal", "DailyDealsUI"));
            Page("DAVID_POPUP", "DavidPopupHandler", "DavidPopupHandler");
            // The Facebook SDK's sample menus, each on its own object.
            foreach (string menu in new[] { "AccessTokenMenu", "AppLinks", "Pay" })
            {
                Root(menu, "Facebook.Unity.Example." + menu);
            }
            // The supermarkets open no page of their own (the way in is a scene load).
        }

        // The roadside shop's slot rows, its buy-a-slot row and edit panel, and the storage page's product cells.
        private static void RoadsidePages()
        {
            Set("RoadsideShopUi", "slotObj", Prefab("RoadsideSlot", "RoadsideShop_Item_UI"));
            Set("RoadsideShopUi", "buySlotObj", Prefab("BuySlot", "ShopItemBuy"));
            GameObject delete = Child(Find("RoadsideShopUi"), "RoadSideSlotDeleteUI", "RoadSideSlotDeleteUI");
            delete.SetActive(false);
            Set("RoadsideShopUi", "deleteUI", delete.GetComponent(GameType("RoadSideSlotDeleteUI")));
            if (Get("StroageUI") == null)
            {
                return;
            }
            GameObject loading = Child(Find("StroageUI"), "Loading", "LoadingRotator");
            loading.SetActive(false);
            Set(loading.GetComponent(GameType("LoadingRotator")), "childs", Blanks(loading, "Dot", 8, null));
            Set("StroageUI", "loadingRotater", loading.GetComponent(GameType("LoadingRotator")));
            Set("StroageUI", "ShopProdcutPrefeb", Prefab("ShopProduct", "ShopProductUi"));
            GameObject none = Prefab("ShopProductNone");
            if (none.transform.childCount == 0)
            {
                Child(none, "Text").AddComponent<Text>();
            }
            Set("StroageUI", "ShopProdcutNotAvaiable", none);
        }

        // A row of the barn page: its four product cells (icon, count, name, lock and header each).
        private static Component BarnRow()
        {
            Component row = PrefabComponent("BarnProduct", "BarnProductUI");
            Type cellType = GameType("BarnProductUI+product");
            if (row == null || cellType == null)
            {
                return row;
            }
            Array cells = Cells(row, cellType, 4, "Product", (product, cell) =>
            {
                Set(product, "Icon", Child(cell, "Icon").AddComponent<Image>());
                Set(product, "Qty", Child(cell, "Qty").AddComponent<Text>());
                Set(product, "Name", Child(cell, "Name").AddComponent<Text>());
                Set(product, "Lock", Child(cell, "Lock"));
                Set(product, "Header", Child(cell, "Header").AddComponent<Image>());
            });
            Set(row, "products", cells);
            return row;
        }

        // A row's cells (a serializable class each, its object a child of the row named prefix and index), filled by fill.
        private static Array Cells(Component row, Type cellType, int count, string prefix, Action<object, GameObject> fill)
        {
            Array cells = Array.CreateInstance(cellType, count);
            for (int i = 0; i < count; i++)
            {
                object cell = Activator.CreateInstance(cellType);
                GameObject cellObject = Child(row.gameObject, prefix + i);
                Set(cell, "gameobject", cellObject);
                fill(cell, cellObject);
                cells.SetValue(cell, i);
            }
            return cells;
        }

        // The social page's leaderboard and avatar choice (both shown on demand) and the rows its lists instantiate.
        private static void SocialPage()
        {
            GameObject social = Find("SocialManager");
            GameObject board = Child(social, "LeaderBoardHandler", "LeaderBoardHandler");
            board.SetActive(false);
            Component boardUI = board.GetComponent(GameType("LeaderBoardHandler"));
            foreach (string row in new[] { "globalItem", "RichestItem", "mostLikedItem" })
            {
                Set(boardUI, row, PrefabComponent("LeaderBoardItem", "LeaderBoardItemUI"));
            }
            Set(boardUI, "messegeui", PrefabComponent("LeaderBoardMessege", "LeaderBoardMessegeUi"));
            SizedArrays(boardUI, "tabImages", 3);
            GameObject avatars = Child(social, "GameAvatarSelectionManager", "GameAvatarSelectionManager");
            avatars.SetActive(false);
            IList items = (IList)Field(avatars.GetComponent(GameType("GameAvatarSelectionManager")), "avatarItems");
            foreach (string avatar in new[] { "FACEBOOK", "GRANDPA", "GIRL", "BOY", "GRANDMA" })
            {
                Component item = Child(avatars, avatar, "GameAvatarItem").GetComponent(GameType("GameAvatarItem"));
                Set(item, "avatar", EnumValue("Game_Avatar", avatar));
                items.Add(item);
            }
            Set(avatars.GetComponent(GameType("GameAvatarSelectionManager")), "finalAvatrSelected", Child(avatars, "Final", "GameAvatarItem").GetComponent(GameType("GameAvatarItem")));
            Component friendsRow = PrefabComponent("FriendsRow", "FriendsHorizontalHandler");
            Type friendType = GameType("FriendsHorizontalHandler+Friend");
            Array cells = Cells(friendsRow, friendType, 3, "Friend", (friend, cell) =>
            {
                Set(friend, "Icon", Child(cell, "Icon").AddComponent<Image>());
                Set(friend, "xp", Child(cell, "Xp").AddComponent<Text>());
                Set(friend, "Name", Child(cell, "Name").AddComponent<Text>());
                Set(friend, "loadingObject", Child(cell, "Loading"));
                GameObject gift = Child(cell, "GiftButton");
                Blanks(gift, "State", 3, null);
                Set(friend, "GiftButton", gift);
            });
            Set(friendsRow, "friends", cells);
            Set("SocialManager", "friends", friendsRow);
            Set("SocialManager", "freindsRequest", PrefabComponent("FriendRequest", "FriendRequestUI"));
            Set("SocialManager", "giftRecieved", PrefabComponent("GiftRecieved", "GiftRecieved"));
            Set("SocialManager", "socialExtraItem", PrefabComponent("SocialExtra", "SocialExtraHandler"));
            Set("SocialManager", "SocialUiMessege", Prefab("SocialUiMessege", "SocialUiMessege"));
            Set("SocialManager", "watchVideoItem", Prefab("WatchVideoSocial", "WatchVideoSocialUI"));
            // The achievements tab, shown by its tab, lists its rows.
            GameObject achivements = (GameObject)Field(Get("SocialManager"), "achivementsObject");
            AddComponents(achivements, new[] { "AchivementsHandler" });
            achivements.SetActive(false);
        }

        // Sam's two shipment packages on the seller shop page: each lists its five products in a grid, with their
        // icons, and a timer holding the skip button.
        private static void SamPackages()
        {
            List<Component> packages = new List<Component>();
            for (int p = 0; p < 2; p++)
            {
                GameObject package = Child(Find("SellerShopUI"), "Package" + p, "SellerShipmentPackagesUI");
                Component packageUI = package.GetComponent(GameType("SellerShipmentPackagesUI"));
                GameObject grid = Child(package, "Products");
                grid.AddComponent<GridLayoutGroup>();
                List<Component> products = new List<Component>();
                for (int i = 0; i < 5; i++)
                {
                    products.Add(Child(grid, "Product" + i, "SellerPakagesProductUI").GetComponent(GameType("SellerPakagesProductUI")));
                }
                Set(packageUI, "PakagesProduct", ArrayOf("SellerPakagesProductUI", products));
                Set(packageUI, "Icons", Blanks(package, "Icon", 5, null));
                Blank(((Component)Field(packageUI, "Timer")).gameObject, "Skip", false);
                packages.Add(packageUI);
            }
            Set("SellerShopUI", "Pakages", ArrayOf("SellerShipmentPackagesUI", packages));
        }

        // The lucky wheel: its body turns, its eight slots (the prize kinds round the wheel, the first under the stopper
        // at the wheel's rest turn of 23 degrees) touch the stopper over its top, and the prize shown when it stops.
        private static readonly string[] wheelSlots =
        {
            "SPIN_ITEM_COINS", "SPIN_ITEM_PRODCUT", "SPIN_ITEM_GEMS", "SPIN_ITEM_STAR", "SPIN_ITEM_COINS", "SPIN_ITEM_PRODCUT",
            "SPIN_ITEM_REPLAY", "SPIN_ITEM_NONE"
        };

        private static void WheelSlots(GameObject wheel)
        {
            Rigidbody2D body = wheel.AddComponent<Rigidbody2D>();
            body.angularDrag = 1f;
            Component handler = wheel.GetComponent(GameType("SpinWheelHandler"));
            // A spin turns the wheel three to four times round.
            Set(handler, "torqueSpeed", 6000f);
            const float radius = 2f;
            List<Component> slots = new List<Component>();
            for (int i = 0; i < wheelSlots.Length; i++)
            {
                Component slot = Child(wheel, "Slot" + i, "SpeenWheelItem", "CircleCollider2D").GetComponent(GameType("SpeenWheelItem"));
                Set(slot, "type", EnumValue("SPIN_ITEM_TYPE", wheelSlots[i]));
                CircleCollider2D round = slot.GetComponent<CircleCollider2D>();
                round.offset = Quaternion.Euler(0f, 0f, i * 45f - 23f) * Vector3.up * radius;
                round.radius = 0.8f;
                slots.Add(slot);
            }
            Transform stopper = ((Rigidbody2D)Field(handler, "stopperRigidBody")).transform;
            stopper.SetParent(wheel.transform.parent, false);
            stopper.localPosition = wheel.transform.localPosition + new Vector3(0f, radius, 0f);
            stopper.gameObject.AddComponent<CircleCollider2D>().radius = 0.05f;
            Set(handler, "items", ArrayOf("SpeenWheelItem", slots));
            GameObject gift = Child(wheel, "Gift", "GiftItemUI");
            gift.SetActive(false);
            Set(handler, "giftUi", gift.GetComponent(GameType("GiftItemUI")));
        }

        // Mike's orders page: a row per order (and the next order's timer) from their prefabs, and each of the
        // customers who order (by DEMAND_CUSTOMERS) with their figure (an animator) and location pin.
        private static void MikesOrders()
        {
            Component popup = Get("DemandPopUp");
            Type rowType = GameType("CUSTOMERS");
            if (popup == null || rowType == null)
            {
                return;
            }
            Set(popup, "demandObject", Prefab("DemandItem", "DemandItem"));
            Set(popup, "nextDemandItem", Prefab("NextOrderGanaItem", "NextOrderGanaItem"));
            IList rows = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(rowType));
            foreach (object id in System.Enum.GetValues(GameType("DEMAND_CUSTOMERS")))
            {
                if ((int)id < 0)
                {
                    continue;
                }
                object row = Activator.CreateInstance(rowType);
                row = SetBoxed(row, "customerID", id);
                row = SetBoxed(row, "customerObj", Blank(popup.gameObject, id.ToString(), false));
                ((GameObject)Field(row, "customerObj")).AddComponent<Animator>();
                row = SetBoxed(row, "locationPin", Blank(popup.gameObject, id + "Pin", false));
                rows.Add(row);
            }
            Set(popup, "allCustomerUI", rows);
            // The truck's price is on its buy button, in a holder the page hides once the truck is bought.
            GameObject truckBuy = Child(Child(popup.gameObject, "TruckBuyHolder"), "TruckBuyButton");
            ((Component)Field(popup, "truckBuyText")).transform.SetParent(truckBuy.transform, false);
        }

        // The map's roads: a graph per PATH_ID, each a two-way chain from where its walkers come in (111) by the
        // thinking spots (333, 444) and the stall (555), where the truck stops (888), to where they leave (666);
        // and the map's customers, cart and truck that walk them.
        private static void MapCharacters()
        {
            GameObject paths = Root("PathManager", "PathManager");
            Type dataType = GameType("PathManager+PATH_DATA");
            Type idType = GameType("PATH_ID");
            if (dataType == null || idType == null)
            {
                return;
            }
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(dataType));
            int[] ids = { 111, 333, 444, 555, 888, 666 };
            int road = 0;
            foreach (object id in System.Enum.GetValues(idType))
            {
                if ((int)id < 0)
                {
                    continue;
                }
                GameObject graphObject = Child(paths, id.ToString(), "Graphs");
                Component graph = graphObject.GetComponent(GameType("Graphs"));
                IList nodes = (IList)Field(graph, "nodes");
                Component previous = null;
                for (int i = 0; i < ids.Length; i++)
                {
                    GameObject nodeObject = Child(graphObject, "Node " + ids[i], "Node");
                    nodeObject.transform.position = MapPoint(20 + i * 3, 40 + road * 2, 0f);
                    Component node = nodeObject.GetComponent(GameType("Node"));
                    Set(node, "id", ids[i]);
                    if (previous != null)
                    {
                        ((IList)Field(node, "twoWayNodes")).Add(previous);
                    }
                    if (nodes != null)
                    {
                        nodes.Add(node);
                    }
                    previous = node;
                }
                object data = Activator.CreateInstance(dataType);
                data = SetBoxed(data, "id", id);
                data = SetBoxed(data, "graph", graph);
                list.Add(data);
                road++;
            }
            // The walkers' roads come first: the truck's road (the first PATH_ID) is the last a walker is given.
            list.Add(list[0]);
            list.RemoveAt(0);
            Set("PathManager", "path", list);

            Root("MapDemandGenerationUnit", "MapDemandGenerationUnit");
            // A prefab for each kind of walker, named after it (a player taps "Girl(Clone)").
            foreach (string kind in new[] { "GrandMa", "GrandPa", "Girl", "Boy", "Kid", "BoyNew", "GirlNew", "KidNew" })
            {
                GameObject customer = Prefab(kind, "MapCustomer");
                customer.tag = "MapCustomer";
                Collider(customer, new Vector2(0.5f, 1f));
                // Walkers and carts move a world unit a second.
                Set(customer.GetComponent(GameType("MapCustomer")), "CUSTOMER_WALK_SPEED", 1f);
                Set("MapDemandGenerationUnit", char.ToLowerInvariant(kind[0]) + kind.Substring(1) + "Prefeb", customer);
            }
            GameObject cart = Prefab("Cart", "MapTransport");
            GameObject truck = Prefab("Truck", "MapTransport");
            foreach (GameObject transport in new[] { cart, truck })
            {
                transport.tag = "Transport";
                Collider(transport, new Vector2(1f, 0.5f));
                Set(transport.GetComponent(GameType("MapTransport")), "CUSTOMER_WALK_SPEED", 1f);
            }
            Set("MapDemandGenerationUnit", "cartObj", cart);
            Set("MapDemandGenerationUnit", "truckObj", truck);
            GameObject start = Child(Find("MapDemandGenerationUnit"), "firstCustomerStartPotion");
            start.transform.position = MapPoint(20, 40, 0f);
            Set("MapDemandGenerationUnit", "firstCustomerStartPotion", start.transform);
        }

        // The build shop's two tabs: a button for each building and each decoration the shop sells (its lock, icon,
        // texts and badge), each tab scrolling its own buttons.
        private static void ShopButtons()
        {
            GameObject shop = Find("PlantFactoryUI");
            string[] buildings = { "APPLE_TREE", "FARM", "COWSHED", "BAKERY", "HENCOOP", "DAIRY", "TEXTILE", "TAILOR", "SNACK", "ICECREAM", "PASTRY", "DOG_HOUSE", "CAT_HOUSE" };
            List<string> decorations = new List<string>();
            foreach (object decorative in System.Enum.GetValues(GameType("Decorative_type")))
            {
                if ((int)decorative >= 0)
                {
                    decorations.Add(decorative.ToString());
                }
            }
            string[][] tabs = { buildings, decorations.ToArray() };
            string[] fields = { "factory", "decorative" };
            string[] controllers = { "factoriesController", "decorativesController" };
            for (int k = 0; k < 2; k++)
            {
                GameObject content = Child(shop, controllers[k], "ScrollRect", "ButtonSelectionController");
                Set("PlantFactoryUI", controllers[k], content);
                Type rowType = GameType("PlantFactoryUI+" + (k == 0 ? "FactoryObj" : "DecorativeObj"));
                Array rows = Array.CreateInstance(rowType, tabs[k].Length);
                Button[] buttons = new Button[tabs[k].Length];
                for (int i = 0; i < tabs[k].Length; i++)
                {
                    GameObject button = Child(content, tabs[k][i], "Button", "Image");
                    buttons[i] = button.GetComponent<Button>();
                    object row = Activator.CreateInstance(rowType);
                    row = SetBoxed(row, "type", EnumValue(k == 0 ? "FACTORY_TYPE" : "Decorative_type", tabs[k][i]));
                    row = SetBoxed(row, "btn", buttons[i]);
                    row = SetBoxed(row, "Lock", Child(button, "Lock"));
                    row = SetBoxed(row, "icon", Child(button, "icon", "Image"));
                    row = SetBoxed(row, "buyIcon", Child(button, "buyIcon", "Image"));
                    row = SetBoxed(row, "newParent", Child(button, "newParent", "Image"));
                    row = SetBoxed(row, "newText", Child(button, "newText", "Text"));
                    row = SetBoxed(row, "particles", Child(button, "particles", "UIParticleSystem"));
                    foreach (string text in new[] { "limitText", "unlockedAt", "nameText" })
                    {
                        row = SetBoxed(row, text, Child(button, text, "Text"));
                    }
                    row = SetBoxed(row, "coinsText", Child(Child(button, "coins"), "coinsText", "Text"));
                    rows.SetValue(row, i);
                }
                Set("PlantFactoryUI", fields[k], rows);
                Set(content.GetComponent(GameType("ButtonSelectionController")), "m_buttons", buttons);
            }
        }

        // The popups over a tapped map item: the inputs (a panel per number of choices, PanelN, choice i under the child
        // named i, after a background child), and the timer (its panel: the progress, then the skip button; the
        // production queue's slots after its first child).
        private static void InputAndTimeUI()
        {
            GameObject input = Root("ShowInputUI", "ShowInputUI");
            GameObject[] panels = new GameObject[10];
            for (int k = 0; k < panels.Length; k++)
            {
                panels[k] = Blank(input, "Panel" + k, false);
                Child(panels[k], "bg");
                for (int i = 1; i <= Math.Max(1, k); i++)
                {
                    Child(panels[k], i.ToString(), "RectTransform", "InputIconDetails");
                }
                // The tutorial's drag steps drag from the first icon (their srcActionTagForDrag).
                ((Image)Field(panels[k].transform.Find("1").GetComponent(GameType("InputIconDetails")), "Icon")).gameObject.tag = "FeedCow";
                // What a drag hides of the panel (ShowInputUI.DisableOther), each icon shows again as it is set.
                GameObject[] shown = new GameObject[panels[k].transform.childCount];
                for (int c = 0; c < shown.Length; c++)
                {
                    shown[c] = panels[k].transform.GetChild(c).gameObject;
                }
                for (int i = 1; i < shown.Length; i++)
                {
                    Set(shown[i].GetComponent(GameType("InputIconDetails")), "Disable", shown);
                }
            }
            Set("ShowInputUI", "Object", panels);
            GameObject time = Root("ShowTimeUI", "ShowTimeUI");
            GameObject panel = Blank(time, "Object", false);
            Child(panel, "Progress");
            Child(panel, "Skip");
            Set("ShowTimeUI", "Object", panel);
            foreach (string queue in new[] { "productionQueueObject", "productionQueueObjectlower" })
            {
                GameObject q = Blank(time, queue, false);
                Child(q, "first");
                Set("ShowTimeUI", queue, q);
            }
            // A production queue's slot, and the slot to buy after them.
            Set("ShowTimeUI", "queObject", Prefab("QueObject", "ProductionQueObjectUI"));
            Set("ShowTimeUI", "queBuyObject", Prefab("QueBuyObject", "BuyProductionQueItem"));
        }

        // A map item's view: its iso object of size by size tiles, its tag and page by its type, the parts its
        // type's code drives (the field's soil, the tree's animators, the animals, the factory's animators, the
        // counters of Mike, Sam and the roadside shop) and a collider for taps.
        private static void MapItem(GameObject go, string type, string decorative, int size)
        {
            Component view = go.GetComponent(GameType("MapItemView"));
            Component iso = go.GetComponent(GameType("IsoTools.IsoObject"));
            if (view == null || iso == null)
            {
                return;
            }
            Set(view, "isoObject", iso);
            Set(iso, "isoSize", new Vector3(size, size, 1f));
            Set(view, "FactoryType", EnumValue("FACTORY_TYPE", type));
            if (decorative != null)
            {
                Set(view, "decorative_type", EnumValue("Decorative_type", decorative));
            }
            string tag = "Factory";
            string page = "NONE";
            switch (type)
            {
                case "APPLE_TREE": tag = "AppleTree"; break;
                case "FARM": tag = "Farm"; break;
                case "COWSHED": tag = "CowShed"; break;
                case "HENCOOP": tag = "HenCoop"; break;
                case "MARKET": tag = "Market"; page = "MARKETPLACE"; break;
                case "SUPPLIER": tag = "Supplier"; page = "DemandPopup"; break;
                case "DECORATIVE": tag = "Decorative"; break;
                case "LUCKY_WHEEL": tag = "LuckyWheel"; page = "LuckkyWheelUI"; break;
                case "ROAD_SODE_SHOP":
                case "SALE_FACTORY": tag = "RoadSideShop"; page = "RoadsideShopUI"; break;
                case "SUPERMALL": tag = "SuperMarket"; page = "SUPER_MALL"; break;
                case "GLASS_SUPERMALL": tag = "GlassSupermall"; page = "GLASS_SUPER_MALL"; break;
                case "BARN": tag = "Barn"; page = "BARN"; break;
                case "DOG_HOUSE": tag = "Dog_HOuse"; break;
                case "CAT_HOUSE": tag = "Cat_HOuse"; break;
            }
            // A factory opens no page: its tap shows its products and production queue over it (ShowTimeUI).
            go.tag = tag;
            Set(view, "PageID", EnumValue("UI_PAGES_ID", page));
            Collider(go, new Vector2(size * 0.79f, size * 0.4f));
            GameObject layer = Child(go, "Layer", "FactoryLayer");
            Set(view, "Layer", layer.GetComponent(GameType("FactoryLayer")));
            Set(layer.GetComponent(GameType("FactoryLayer")), "sprites", new[] { Child(layer, "sprite", "SpriteRenderer").GetComponent<SpriteRenderer>() });
            if (type == "SUPERMALL")
            {
                // The supermarket's look (repaired or not) is its first child's animator.
                Child(go, "Look", "Animator").transform.SetSiblingIndex(0);
            }
            // Only the buildings the player builds go through a construction.
            switch (type)
            {
                case "COWSHED":
                case "HENCOOP":
                case "BAKERY":
                case "DAIRY":
                case "TEXTILE":
                case "TAILOR":
                case "SNACK":
                case "ICECREAM":
                case "PASTRY":
                case "FLOWER_FACTORY":
                case "PRODUCT_ORDERING_FACTORY":
                case "DOG_HOUSE":
                case "CAT_HOUSE":
                    break;
                default:
                    SetNull(view, "ConstructionAnimator");
                    break;
            }
            switch (type)
            {
                case "APPLE_TREE":
                    GameObject tree = Child(go, "AppleTree", "AppleTreeController");
                    Set(view, "AppleTreeAnimation", tree.GetComponent(GameType("AppleTreeController")));
                    break;
                case "FARM":
                    GameObject field = Child(go, "Field", "FarmController");
                    Component farm = field.GetComponent(GameType("FarmController"));
                    Set(view, "Farm", farm);
                    Set(farm, "parent", Child(field, "Plant").transform);
                    break;
                case "COWSHED":
                case "HENCOOP":
                    GameObject[] animals = new GameObject[type == "COWSHED" ? 2 : 3];
                    for (int i = 0; i < animals.Length; i++)
                    {
                        animals[i] = Child(go, "Animal" + i, "AnimalController");
                        Component animal = animals[i].GetComponent(GameType("AnimalController"));
                        Set(animal, "id", i);
                        Set(animal, "mapItemView", view);
                        Set(animal, "AnimPostions", new Vector3[3]);
                    }
                    Set(view, "animalControllers", animals);
                    // The hungry bubble shows the feed's icon.
                    GameObject hungry = Child(go, "HungryAnimObj");
                    Child(Child(hungry, "Bubble"), "Icon", "Image");
                    Set(view, "HungryAnimObj", hungry);
                    break;
                case "DOG_HOUSE":
                case "CAT_HOUSE":
                    // The pet houses have nothing to collect: no ready-to-collect bubble.
                    SetNull(view, "UI");
                    break;
                case "DECORATIVE":
                case "MARKET":
                case "SUPPLIER":
                case "BARN":
                case "SALE_FACTORY":
                    break;
                default:
                    GameObject animation = Child(go, "FactoryAnimation", "FactoryAnimationController");
                    Set(view, "FactoryAnimation", animation.GetComponent(GameType("FactoryAnimationController")));
                    break;
            }
        }

        // The scene's fixed buildings, in the order of DefaultFactory (Mike's first). The supermarket's object comes
        // first in the scene: the map's play button calls its view (MapItemView.OpenPage).
        private static List<Component> FixedBuildings()
        {
            Dictionary<string, Component> views = new Dictionary<string, Component>();
            int super = Array.IndexOf(fixedBuildings, "SUPERMALL");
            foreach (int i in new[] { super }.Concat(Enumerable.Range(0, fixedBuildings.Length / 4).Select(k => k * 4).Where(k => k != super)))
            {
                string type = (string)fixedBuildings[i];
                GameObject building = Root(type, "MapItemView", "IsoObject");
                MapItem(building, type, null, (int)fixedBuildings[i + 3]);
                IsoAt(building, (int)fixedBuildings[i + 1], (int)fixedBuildings[i + 2]);
                views[type] = building.GetComponent(GameType("MapItemView"));
            }
            List<Component> defaults = new List<Component>();
            for (int i = 0; i < fixedBuildings.Length; i += 4)
            {
                defaults.Add(views[(string)fixedBuildings[i]]);
            }
            FixedItems(defaults);
            return defaults;
        }

        // The scene's fixed buildings hold their map item (a building of their type that counts for nothing).
        private static void FixedItems(List<Component> views)
        {
            Type itemType = GameType("MapItem");
            if (itemType == null)
            {
                return;
            }
            afterWake.Add(delegate
            {
                foreach (Component view in views)
                {
                    object type = Field(view, "FactoryType");
                    object item = Activator.CreateInstance(itemType, Convert.ToInt32(type), -1, false);
                    Set(view, "item", item);
                }
            });
        }

        // The prefab of each item the map makes: every building type, and the decorations by their kind.
        private static List<Component> MapItemPrefabs()
        {
            List<Component> prefabs = new List<Component>();
            Type factoryObj = GameType("MapEngine+FactoryObj");
            if (factoryObj == null)
            {
                return prefabs;
            }
            string[] buildings = { "APPLE_TREE", "FARM", "COWSHED", "BAKERY", "HENCOOP", "DAIRY", "MARKET", "TEXTILE", "TAILOR", "SNACK", "ICECREAM", "PASTRY", "DOG_HOUSE", "CAT_HOUSE", "SALE_FACTORY", "FLOWER_FACTORY", "PRODUCT_ORDERING_FACTORY" };
            foreach (string type in buildings)
            {
                int size = type == "FARM" || type == "APPLE_TREE" || type == "DOG_HOUSE" || type == "CAT_HOUSE" ? 2 : 3;
                prefabs.Add(MapItemPrefab(type, null, size));
            }
            foreach (object decorative in System.Enum.GetValues(GameType("Decorative_type")))
            {
                if ((int)decorative >= 0)
                {
                    prefabs.Add(MapItemPrefab("DECORATIVE", decorative.ToString(), 1));
                }
            }
            return prefabs;
        }

        private static Component MapItemPrefab(string type, string decorative, int size)
        {
            GameObject prefab = Prefab(decorative ?? type, "MapItemView", "IsoObject", "MapEngine+FactoryObj");
            Component factoryObj = prefab.GetComponent(GameType("MapEngine+FactoryObj"));
            if (prefab.transform.Find("Layer") == null)
            {
                MapItem(prefab, type, decorative, size);
                Set(factoryObj, "type", EnumValue("FACTORY_TYPE", type));
                Set(factoryObj, "decorativeType", EnumValue("Decorative_type", decorative ?? "NONE"));
                Held(prefab);
            }
            return factoryObj;
        }

        private static Component UIEffect(GameObject parent)
        {
            // The effect is copied next to this one, on the screen's canvas.
            GameObject holder = Child(parent, "UIEffects");
            GameObject effect = Child(holder, "UIEffect", "UIEffectHandler");
            effect.SetActive(false);
            return effect.GetComponent(GameType("UIEffectHandler"));
        }

        // The point of an iso map tile in the world.
        private static Vector3 MapPoint(float x, float y, float z)
        {
            return new Vector3((x - y) * 1.58f / 2f, (x + y) * 0.79f / 2f, z);
        }

        // Puts an iso object on the map's tile (row, col), as its iso position places it in the world.
        private static void IsoAt(GameObject go, int row, int col)
        {
            Component iso = go.GetComponent(GameType("IsoTools.IsoObject"));
            Set(iso, "isoPosition", new Vector3(row, col, 0f));
            Vector3 point = MapPoint(row, col, 0f);
            go.transform.position = new Vector3(point.x, point.y, go.transform.position.z);
        }

        // ---- FriendsMarket: a friend's farm ----

        private static void FriendsMarket()
        {
            Managers();
            GameInterface();
            Root("IsoWorld", "IsoWorld");
            Root("GridMap", "GridMap");
            Root("PathRequestManagerMap", "PathRequestManagerMap");
            GameObject cameraObject = Find("Main Camera");
            AddComponents(cameraObject, new[] { "FriendsCameraController" });
            cameraObject.transform.position = MapPoint(30, 30, -10f);

            // The map's engine stands by (disabled): the map items' code reaches it for the item being placed and
            // the selected one, neither of which a friend's map has.
            ((Behaviour)Root("MapEngine", "MapEngine").GetComponent(GameType("MapEngine"))).enabled = false;
            GameObject engine = Root("FriendsMapEngine", "FriendsMapEngine");
            Component friendsEngine = engine.GetComponent(GameType("FriendsMapEngine"));
            List<Component> defaults = FixedBuildings();
            Set(friendsEngine, "DefaultFactory", ArrayOf("MapItemView", defaults));
            Set(friendsEngine, "Factories", ArrayOf("MapEngine+FactoryObj", MapItemPrefabs()));
            Set(friendsEngine, "uiEffect", UIEffect(engine));
            Set(friendsEngine, "supermallAnimator", Find("SUPERMALL").transform.Find("Look").GetComponent<Animator>());
            MapCharacters();
            foreach (string field in new[] { "grandMaPrefeb", "grandPaPrefeb", "girlPrefeb", "boyPrefeb", "kidPrefeb", "boyNewPrefeb", "girlNewPrefeb", "kidNewPrefeb", "cartObj", "truckObj" })
            {
                Set(friendsEngine, field, Field(Get("MapDemandGenerationUnit"), field));
            }
            // The friend's map has no demand unit of its own: FriendsMapEngine walks its customers.
            rootActive[roots.IndexOf(Find("MapDemandGenerationUnit"))] = false;
            Root("BirdsGenerator", "BirdsGenerator");
            foreach (string kind in new[] { "bird1", "bird2" })
            {
                Set("BirdsGenerator", kind, Prefab("Bird", "Bird"));
            }
            foreach (string kind in new[] { "butterFly1", "butterFly2" })
            {
                Set("BirdsGenerator", kind, Prefab("ButterFly", "ButterFly"));
            }
            InputAndTimeUI();
            foreach (string hud in new[] { "FriendsCoinHud", "FriendsGemHud", "FriendsHudXp" })
            {
                Root(hud, hud);
            }
            Root("FriendsUIhandler", "FriendsUIhandler");
            // The friend's market name board.
            Root("NameBoardHandler", "NameBoardHandler");
            Page("BARN", "BarnUI", "BarnUI");
            Set("BarnUI", "trashUI", Hidden("TrashUI", "TrashUI"));
            Set("BarnUI", "BarnProduct", PrefabComponent("BarnProduct", "BarnProductUI"));
            Page("RoadsideShopUI", "RoadsideShopUi", "RoadsideShopUi");
            RoadsidePages();
            Page("SELLER_SHOP", "SellerShopUI", "SellerShopUI");
        }

        // ---- the interface of the game's scenes (map, mall, friend's map) ----

        // UIManager with the pages every game scene opens, the HUD, and the managers behind them.
        private static void GameInterface()
        {
            Root("GameEngine", "GameEngine");
            GameObject ui = Root("UIManager", "UIManager");
            Set("UIManager", "LevelUpPopUp", Hidden("LevelUp", "LevelUp"));
            foreach (string item in new[] { "CusotomerUnlocked", "Shelfunlocked", "FactoryUnlockItem", "FenceUnlokced", "otherUnlockItem" })
            {
                Set("LevelUp", item, Prefab("LevelUpItem", "ItemUnlockedDetails"));
            }
            Set("UIManager", "adsPopUp", Hidden("AdsPopUp", "AdsPopUPHandler"));
            Root("FtueManager", "FtueManager");
            Tutorial();
            GameObject arrow = Prefab("HelpArrow", "HelpArrow");
            GameObject hint = ((GameObject)Field(arrow.GetComponent(GameType("HelpArrow")), "hint"));
            if (hint != null && hint.transform.childCount == 0)
            {
                Child(hint, "text", "Text");
            }
            Set("FtueManager", "IngameArrow", arrow);
            Set("FtueManager", "butterFliesObject", Prefab("ButterFlies", "ButterFlyAnimController"));
            // The tutorial's drag hint, an icon flying from the popup's icon to the item.
            GameObject drag = Blank(Find("FtueManager"), "dragObject", false);
            drag.AddComponent(GameType("DragEffect"));
            Set("FtueManager", "dragObject", drag);
            GameObject feed = Blank(Find("FtueManager"), "FarmFeedHelpUI", false);
            feed.AddComponent(GameType("FarmHelpUIHandler"));
            Set("FtueManager", "FarmFeedHelpUI", feed);
            Child(feed, "text", "Text");
            GameObject hintObject = Blank(Find("FtueManager"), "HintObject", false);
            Child(hintObject, "text", "Text");
            Set("FtueManager", "HintObject", hintObject);
            Root("GiftManager", "GiftManager");
            Gifts();
            Root("Purchaser", "Purchaser");
            Catalogue();
            Root("ToastManager", "ToastManager");
            Set("ToastManager", "toast", PrefabComponent("Toast", "ToastHandler"));
            Root("TextManager", "TextManager");
            Set("TextManager", "textObject", Prefab("FloatingText", "TextController"));
            Root("TickManager", "TickManager");
            Set("TickManager", "tick", Prefab("Tick", "Ticker"));
            Root("HudEffect", "HudEffect");
            GameObject hudEffect = Prefab("HudEffectItem");
            if (hudEffect.transform.childCount == 0)
            {
                Child(hudEffect, "icon", "Image");
                Child(hudEffect, "value", "Text");
            }
            Set("HudEffect", "HudEffectObj", hudEffect.transform);
            foreach (string hud in new[] { "UpdateCoins", "UpdateGems", "UpdateXP", "UpdateBarn" })
            {
                Root(hud, hud);
            }
            Root("DummyLoading", "DummyLoading");
            Root("LocalNotificationManager", "LocalNotificationManager");
            Root("FacebookManager", "FacebookManager");
            Root("GooglePlaySericesHandler", "GooglePlaySericesHandler");
            Page("POP_UP", "PopUp", "PopUp");
            Page("MISSING_RESOURCE", "NotEnoughResourceHandler", "NotEnoughResourceHandler");
            Set("NotEnoughResourceHandler", "notEnoughItem", Prefab("NotEnoughItem", "NotEnoughItem"));
            Page("SHOP_SCREEN", "ShopScreen", "ShopScreen");
            Page("SAVE_SHOP_SCREEN", "SaveShopScreen", "SaveShopScreen");
            Page("ConnectionErrorPopup", "ConnectionErrorPopup", "ConnectionErrorPopup");
            Page("RewardedAdPopUP", "RewardedVideoAdHandler", "RewardedVideoAdHandler");
            Page("DailyRewards", "DayRewardsUiHandler", "DayRewardsUiHandler");
            Page("SAM_POPUP", "SamPopupHandler", "SamPopupHandler");
        }

        // FtueManager's steps (its help list): the hero greets the player at the old market and has it renovated
        // (steps 0 to 2), Sam introduces himself and points at his market (3 to 6), the player buys the first deal
        // there (7), then the hero opens the market for its first day (8). Back on the map (9) the hero has a
        // cowshed built (10), the cows fed with wheat (11, 12), their milk job skipped and the milk collected
        // (13 to 16); then more fields (17, 18), wheat planted, skipped and harvested with the sickle (19 to 24),
        // the cows fed again and their milk,
        // skipped, collected (25 to 28; after the fields' skip a skip ends no step), the apples collected (29, 30), the market named (31, 32),
        // and the organic goods taken to the market (33, 34). Each step: who speaks (HERO, SAM, NONE), the
        // action that ends it, the tag of the object it points at, the tag of the icon a DRAG step drags from
        // (the first icon of the input popup), and the building a CREATE_FACTORY step builds.
        private static readonly string[] tutorial =
        {
            "HERO", "NONE", "SuperMarket", "", "NONE",
            "HERO", "CLICK_ON_OBJECT", "SuperMarket", "", "NONE",
            "HERO", "NONE", "SuperMarket", "", "NONE",
            "SAM", "NONE", "Market", "", "NONE",
            "SAM", "NONE", "Market", "", "NONE",
            "SAM", "NONE", "Market", "", "NONE",
            "SAM", "NONE", "Market", "", "NONE",
            "NONE", "CLICK_ON_OBJECT", "Market", "", "NONE",
            "HERO", "CLICK_ON_OBJECT", "SuperMarket", "", "NONE",
            "HERO", "NONE", "SuperMarket", "", "NONE",
            "HERO", "CREATE_FACTORY", "SuperMarket", "", "COWSHED",
            "HERO", "CLICK_ON_OBJECT", "CowShed", "", "NONE",
            "NONE", "DRAG", "CowShed", "FeedCow", "NONE",
            "HERO", "CLICK_ON_OBJECT", "CowShed", "", "NONE",
            "NONE", "NONE", "CowShed", "", "NONE",
            "HERO", "CLICK_ON_OBJECT", "CowShed", "", "NONE",
            "NONE", "DRAG", "CowShed", "FeedCow", "NONE",
            "HERO", "NONE", "Farm", "", "NONE",
            "NONE", "CREATE_FACTORY", "Farm", "", "FARM",
            "NONE", "CLICK_ON_OBJECT", "Farm", "", "NONE",
            "NONE", "DRAG", "Farm", "FeedCow", "NONE",
            "NONE", "CLICK_ON_OBJECT", "Farm", "", "NONE",
            "NONE", "NONE", "Farm", "", "NONE",
            "NONE", "CLICK_ON_OBJECT", "Farm", "", "NONE",
            "NONE", "DRAG", "Farm", "FeedCow", "NONE",
            "NONE", "CLICK_ON_OBJECT", "CowShed", "", "NONE",
            "NONE", "DRAG", "CowShed", "FeedCow", "NONE",
            "NONE", "CLICK_ON_OBJECT", "CowShed", "", "NONE",
            "NONE", "DRAG", "CowShed", "FeedCow", "NONE",
            "NONE", "CLICK_ON_OBJECT", "AppleTree", "", "NONE",
            "NONE", "DRAG", "AppleTree", "FeedCow", "NONE",
            "HERO", "NONE", "SuperMarket", "", "NONE",
            "HERO", "NONE", "SuperMarket", "", "NONE",
            "HERO", "NONE", "SuperMarket", "", "NONE",
            "HERO", "CLICK_ON_OBJECT", "SuperMarket", "", "NONE"
        };

        private static void Tutorial()
        {
            Type helpType = GameType("Help");
            if (helpType == null || Get("FtueManager") == null)
            {
                return;
            }
            Array steps = Array.CreateInstance(helpType, tutorial.Length / 5);
            for (int i = 0; i < tutorial.Length; i += 5)
            {
                object step = Activator.CreateInstance(helpType);
                Set(step, "type", EnumValue("CONVERSATION_TYPE", tutorial[i]));
                Set(step, "emotionType", EnumValue("HELP_EMOTIONS", "NORMAL"));
                Set(step, "action", EnumValue("ACTION_TO_DO", tutorial[i + 1]));
                Set(step, "actionObjectTag", tutorial[i + 2]);
                Set(step, "messege", string.Empty);
                Set(step, "srcActionTagForDrag", tutorial[i + 3]);
                Set(step, "factoryToBuild", EnumValue("FACTORY_TYPE", tutorial[i + 4]));
                steps.SetValue(step, i / 5);
            }
            Set("FtueManager", "help", steps);
        }

        // GiftManager's data: the level-up gift (XpLevel -1 is every level's) and the level each booster opens at.
        private static void Gifts()
        {
            Type giftType = GameType("GIFT");
            Type actualType = GameType("ACTUAL_GIFT");
            Type unlockType = GameType("BOOSTER_UNLOCKED");
            if (giftType == null || actualType == null || unlockType == null || Get("GiftManager") == null)
            {
                return;
            }
            IList gifts = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(actualType));
            object gems = Activator.CreateInstance(actualType);
            gems = SetBoxed(gems, "giftType", EnumValue("ITEM_UNLOCK_TYPE", "ITEM_TYPE_GIFT_GEMS"));
            gems = SetBoxed(gems, "giftAmount", 2);
            gifts.Add(gems);
            object coins = Activator.CreateInstance(actualType);
            coins = SetBoxed(coins, "giftType", EnumValue("ITEM_UNLOCK_TYPE", "ITEM_TYPE_GIFT_COINS"));
            coins = SetBoxed(coins, "giftAmount", 100);
            gifts.Add(coins);
            object gift = Activator.CreateInstance(giftType);
            gift = SetBoxed(gift, "XpLevel", -1);
            gift = SetBoxed(gift, "gifts", gifts);
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(giftType));
            list.Add(gift);
            Set("GiftManager", "listOfGift", list);
            IList unlocks = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(unlockType));
            int level = 3;
            foreach (object type in System.Enum.GetValues(GameType("POWERUP_TYPE")))
            {
                if ((int)type < 0)
                {
                    continue;
                }
                object unlock = Activator.CreateInstance(unlockType);
                unlock = SetBoxed(unlock, "XpLevel", level++);
                unlock = SetBoxed(unlock, "type", type);
                unlocks.Add(unlock);
            }
            Set("GiftManager", "boosterUnlock", unlocks);
        }

        // Purchaser's catalogue: a store product for every PURCHASE_ID.
        private static void Catalogue()
        {
            Type productType = GameType("PRODUCT");
            Type idType = GameType("PURCHASE_ID");
            if (productType == null || idType == null || Get("Purchaser") == null)
            {
                return;
            }
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(productType));
            foreach (object id in System.Enum.GetValues(idType))
            {
                if ((int)id < 0)
                {
                    continue;
                }
                object product = Activator.CreateInstance(productType);
                product = SetBoxed(product, "purchaseID", id);
                product = SetBoxed(product, "purchaseKey", "com.supermarket.farm." + id.ToString().ToLowerInvariant());
                list.Add(product);
            }
            Set("Purchaser", "prodcuts", list);
        }

        // A page of the scene (a UI_PAGES_ID): held inactive until UIManager shows it.
        private static GameObject Page(string pageId, string name, params string[] componentNames)
        {
            GameObject page = Hidden(name, componentNames);
            pages[pageId] = page;
            return page;
        }

        // UIManager's pages, at the index of their UI_PAGES_ID.
        private static void GivePages()
        {
            Type idType = GameType("UI_PAGES_ID");
            if (idType == null || Get("UIManager") == null)
            {
                return;
            }
            GameObject[] all = new GameObject[System.Enum.GetValues(idType).Length];
            foreach (KeyValuePair<string, GameObject> page in pages)
            {
                all[(int)System.Enum.Parse(idType, page.Key)] = page.Value;
            }
            Set("UIManager", "pages", all);
        }

        // ---- Gameplay and GameplayGlass: the supermarket ----

        // The mall's floor is a walkable grid of tiles, 17 by 16, holding every spot of SupermallConstants.NODE_IDS
        // and the lift's tiles. The glass mall adds its first floor at x 15 to 20, behind a wall at x 14: the
        // lift (LiftTiles, from the ground at (12,11) to the first floor at (15,14)) is the way between them.
        private const int MallHeight = 16;

        // The shelves' tiles, in the order of SupermallEngine.Shelves.
        private static readonly int[,] shelfTiles =
        {
            { 1, 7 }, { 4, 7 }, { 8, 7 }, { 11, 7 }, { 14, 7 }, { 2, 3 }, { 5, 3 }, { 12, 3 }, { 15, 3 }, { 2, 12 }
        };
        private static readonly int[,] glassShelfTiles =
        {
            { 1, 7 }, { 4, 7 }, { 8, 7 }, { 11, 7 }, { 2, 3 }, { 5, 3 }, { 17, 3 }, { 17, 8 }, { 19, 11 }, { 2, 12 }
        };

        private static Component grid;
        private static readonly Dictionary<string, GameObject> pages = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Component> tiles = new Dictionary<string, Component>();

        private static void Mall(bool glass)
        {
            Managers();
            GameInterface();
            Find("Main Camera").transform.position = new Vector3(0f, 4f, -10f);
            GameObject gridObject = Root("Grid", "Grid");
            grid = gridObject.GetComponent(GameType("Grid"));
            MallTiles(gridObject, glass);
            Root("PathRequestManager", "PathRequestManager");
            Root("LoadinShutter", "LoadinShutter");
            Root("CustomerGenerationDetails", "CustomerGenerationDetails");
            CustomerAttributes();

            GameObject engine = Root("SupermallEngine", "SupermallEngine");
            Component supermall = engine.GetComponent(GameType("SupermallEngine"));
            // The mall itself: its look (by renovation) is its first child's animator.
            GameObject building = Root("SuperMarket");
            building.tag = "SuperMarket";
            Set(supermall, "supermallAnimator", Child(building, "Look", "Animator").GetComponent<Animator>());
            int[,] shelvesAt = glass ? glassShelfTiles : shelfTiles;
            Array shelves = Array.CreateInstance(GameType("ShelfView") ?? typeof(Component), shelvesAt.GetLength(0));
            for (int i = 0; i < shelvesAt.GetLength(0); i++)
            {
                shelves.SetValue(Shelf(i, shelvesAt[i, 0], shelvesAt[i, 1]), i);
            }
            Set(supermall, "Shelves", shelves);
            Set(supermall, "enterInMall", Spots("EnterInMall", false, 3, 15, 4, 15, 5, 15, 6, 15));
            Set(supermall, "queueForBucket", Spots("QueueForBucket", true, 6, 11, 6, 10, 6, 9));
            Set(supermall, "queueForBilling", Spots("QueueForBilling", true, 8, 12, 9, 12, 10, 12));
            Set(supermall, "exitGate", Spots("ExitGate", false, 9, 13, 9, 14, 9, 15, 10, 15, 11, 15, 12, 15, 13, 15, 13, 16, 13, 17, 13, 18));
            Set(supermall, "directExit", Spots("DirectExit", false, 7, 13, 7, 14, 7, 15, 8, 15, 9, 15, 10, 15, 11, 15, 12, 15, 13, 15));
            Set(supermall, "queueForLiftGroundFloor", Spots("QueueForLiftGroundFloor", true, 10, 11, 11, 11));
            Set(supermall, "queueForLiftFirstFloor", Spots("QueueForLiftFirstFloor", true, 16, 12, 16, 13));
            Set(supermall, "thinkingNodes", TileList(glass ? new[] { 3, 10, 7, 5, 10, 5, 4, 13, 18, 5, 19, 8 } : new[] { 3, 10, 7, 5, 10, 5, 13, 9, 4, 13 }));
            // Plain stairs: the escalators are the renovated mall's.
            Set(supermall, "escalatorIn", Blank(engine, "escalatorIn", false));
            Set(supermall, "escalatorOut", Blank(engine, "escalatorOut", false));
            GameObject customer = Prefab("Customer", "CustomerController", "CustomerSpriteSorting");
            customer.tag = "Customer";
            // The shopper's outline; the mall switches it off as each shopper comes in.
            if (customer.GetComponent<PolygonCollider2D>() == null)
            {
                customer.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.25f, -0.5f), new Vector2(0.25f, -0.5f), new Vector2(0.25f, 0.5f), new Vector2(-0.25f, 0.5f) };
            }
            foreach (string kind in new[] { "girl", "grandma", "grandpa", "kid", "guy", "vip", "newGuy", "newGirl", "newKid" })
            {
                Set(supermall, kind, customer);
            }
            GameObject dirt = Prefab("DirtObject", "DirtInfo");
            if (dirt.transform.Find("Dirt") == null)
            {
                Collider(Child(dirt, "Dirt"), new Vector2(0.5f, 0.25f));
            }
            Set(supermall, "DirtObject", dirt);
            Set(supermall, "uieffect", Prefab("UIEffect", "UIEffectHandler"));

            Root("Hero", "HeroController", "HeroSpriteSorting");
            Set("HeroController", "StartNode", tiles["11,12"]);
            Set("HeroController", "CleaningNodes", TileList(new[] { 10, 9, 7, 9 }));

            GameObject counter = At(Root("biilingCounter", "BillingCounter"), 11, 13);
            counter.tag = "biilingCounter";
            Collider(counter, new Vector2(0.8f, 0.4f));
            Set(supermall, "billingDesk", counter.transform);
            GameObject cashier = At(Root("Casher Girl", "CashierHandler"), 12, 13);
            Collider(cashier, new Vector2(0.5f, 1f));
            Set("CashierHandler", "buyPostion", cashier.transform.position);
            Set("CashierHandler", "billingPostion", TilePoint(11, 13));
            Collider(At(Root("InBucketStand", "InBucketStandController"), 7, 9), new Vector2(0.8f, 0.4f));
            Collider(At(Root("OutBucketStand", "OutBucketStandController"), 10, 13), new Vector2(0.8f, 0.4f));
            foreach (string stand in new[] { "InBucketStandController", "OutBucketStandController" })
            {
                Component c = Get(stand);
                Set(c, "buckets", Blanks(c.gameObject, "bucket", 6, typeof(SpriteRenderer)));
            }
            GameObject inventory = At(Root("inventory", "InvetoryView"), 9, 1);
            inventory.tag = "inventory";
            Collider(inventory, new Vector2(1f, 0.5f));
            Set("InvetoryView", "sprites", ListOf("InventorySprites", 4));
            Collider(At(Root("Dustbin"), 5, 6), new Vector2(0.5f, 0.5f));
            Root("AutoFiller", "AutoFiller");
            // Its children are the fills under way (IsFilling): the blank the engine gave its prefab's field goes.
            SetNull(Get("AutoFiller"), "parabolicFill");
            GameObject parabolicFill = Prefab("ParabolicFill", "ParabolicFill");
            // The product it flies to the shelf is a sprite.
            ((Transform)Field(parabolicFill.GetComponent(GameType("ParabolicFill")), "product")).gameObject.AddComponent<SpriteRenderer>();
            Set("AutoFiller", "parabolicFill", parabolicFill);
            Root("ParabolicAnimation", "ParabolicAnimation");
            Root("ItemsAddeerCollectItem", "ItemsAddeerCollectItem");
            PowerUps();
            Root("InGameDecorationsHandler", "InGameDecorationsHandler");
            Root("StoreCapacityBarControl", "StoreCapacityBarControl");
            Set("StoreCapacityBarControl", "samPopup", pages["SAM_POPUP"]);
            Root("UpdatePopularity", "UpdatePopularity");
            Root("UpdateCustomers", "UpdateCustomers");
            if (glass)
            {
                At(Root("LiftSystem", "LiftSystem"), 13, 12);
            }
            // The tutorial's overlay: a texture the hole is cut into over the spot it shows (by HOLE_AT: the
            // cashier, the ten shelves, Sam's button, the way back to the map).
            GameObject hole = Root("HoleInImage", "HoleInImage");
            Component holeInImage = hole.GetComponent(GameType("HoleInImage"));
            if (holeInImage != null)
            {
                ((RawImage)Field(holeInImage, "image")).texture = new Texture2D(128, 128, TextureFormat.RGBA32, false);
                RectTransform rect = (RectTransform)Field(holeInImage, "rect");
                rect.sizeDelta = new Vector2(800f, 400f);
                List<Transform> spots = new List<Transform>();
                spots.Add(Find("Casher Girl").transform);
                foreach (Component shelf in shelves)
                {
                    spots.Add(shelf.transform);
                }
                spots.Add(Child(hole, "BuyFromSam").transform);
                spots.Add(Child(hole, "FinishMap").transform);
                Set(holeInImage, "postions", spots);
            }
            Root("IngGameCameraController", "IngGameCameraController");
            // The edit-mode panel shows only while a shelf is being moved.
            ((GameObject)Field(Get("UIManager"), "editMode")).SetActive(false);
            Root("UiTest", "UiTest");
            Page("SHELF", "ShelfViewUI", "ShelfViewUI");
            Set("ShelfViewUI", "ShelfProduct", PrefabComponent("ShelfProduct", "ShelfViewProductsUI"));
            // The hint blinks (its animator) when there is nothing to sell.
            ((Text)Field(Get("ShelfViewUI"), "HintText")).gameObject.AddComponent<Animator>();
            // The category tabs, each named after its CATEGORY (ChangeTab reads the name).
            List<Image> tabs = new List<Image>();
            foreach (string category in System.Enum.GetNames(GameType("CATEGORY")))
            {
                tabs.Add(Child(Find("ShelfViewUI"), category, "Image").GetComponent<Image>());
            }
            Set("ShelfViewUI", "tabs", tabs);
            // A product card is a button.
            Prefab("ShelfProduct", "Button");
            GameObject finish = Page("GAME_FINISH", "GameOverScreen", "GameOverScreen");
            GameObject stars = Child(finish, "starContainer");
            Set("GameOverScreen", "starContainer", stars);
            GameObject dayContainer = (GameObject)Field(Get("GameOverScreen"), "dayContainer");
            if (dayContainer != null && dayContainer.transform.childCount == 0)
            {
                Child(dayContainer, "dayText", "Text");
            }
            for (int i = 0; i < 3; i++)
            {
                Child(stars, "star" + i, "StarHandler");
            }
            Set("GameOverScreen", "productSoldPrefeb", Prefab("ProductSold", "ProductSold"));
            Set("GameOverScreen", "perfectionRewardPopup", Hidden("PerfectionRewardPopup", "PerfectionRewardPopup"));
            Set("GameOverScreen", "Organic_POpup", Hidden("OrganicPopup", "OrganicPopup"));
            Set("OrganicPopup", "productSoldPrefeb", Prefab("ProductSold", "ProductSold"));
            Set("GameOverScreen", "more", Hidden("Summary", "Summary"));
            Set("Summary", "productSoldPrefeb", Prefab("ProductSold", "ProductSold"));
            // The results page is awake from the scene's start (the day-end ads popup reads GameOverScreen.Instance),
            // then hidden; its OnEnable (the day's results and rewards) runs when UIManager shows it.
            Behaviour results = (Behaviour)Get("GameOverScreen");
            results.enabled = false;
            rootActive[roots.IndexOf(finish)] = true;
            afterWake.Add(delegate { finish.SetActive(false); results.enabled = true; });
            Page("Objctive_PopUp", "ObjectiveContainer", "ObjectiveContainer", "ObjectiveAnimationListner");
            Page("Pause", "PauseMenuHandler", "PauseMenuHandler");
            Page("HireMeCashierUI", "HIremePopupHandler", "HIremePopupHandler");
            Page("SELLER_SHOP", "SellerShopUI", "SellerShopUI");
        }

        // The tiles under the grid: every cell walkable but the shelves' (and, in the glass mall, the wall between
        // the floors); a shelf may be moved onto a free cell that is none of the fixed spots.
        private static void MallTiles(GameObject gridObject, bool glass)
        {
            tiles.Clear();
            Type tileType = GameType("Tile");
            Type nodeType = GameType("ANode");
            if (tileType == null || nodeType == null)
            {
                return;
            }
            int[,] shelvesAt = glass ? glassShelfTiles : shelfTiles;
            HashSet<string> fixedSpots = new HashSet<string>();
            foreach (int[] id in StaticList("SupermallConstants", "NODE_IDS"))
            {
                fixedSpots.Add(id[0] + "," + id[1]);
            }
            foreach (int[] id in StaticList("SupermallConstants", "LiftTiles"))
            {
                fixedSpots.Add(id[0] + "," + id[1]);
            }
            int width = glass ? 21 : 17;
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < MallHeight; y++)
                {
                    bool shelf = false;
                    for (int i = 0; i < shelvesAt.GetLength(0); i++)
                    {
                        shelf |= shelvesAt[i, 0] == x && shelvesAt[i, 1] == y;
                    }
                    bool wall = glass && x == 14;
                    GameObject tileObject = Child(gridObject, "[" + x + "," + y + "]", "Tile");
                    tileObject.tag = "Tiles";
                    Component tile = tileObject.GetComponent(tileType);
                    Set(tile, "x", x);
                    Set(tile, "y", y);
                    object node = Activator.CreateInstance(nodeType, !shelf && !wall, TilePoint(x, y), x, y);
                    bool firstFloor = glass && (x > 14 || (x == 15 && y == 14));
                    Set(node, "floor", EnumValue("ANode+Floor", firstFloor ? "FIRST_FLOOR" : "GROUND_FLOOR"));
                    Set(node, "placeShelf", EnumValue("ANode+PLACE_SHELF", wall || fixedSpots.Contains(x + "," + y) ? "NONE" : "ALLOWED"));
                    Set(tile, "node", node);
                    tiles[x + "," + y] = tile;
                }
            }
        }

        // A shelf on its tile, with its four queues (one per side: queue[0] +y, [1] -x, [2] +x, [3] -y), each two
        // waiting spots leading to the cell beside the shelf.
        private static Component Shelf(int index, int x, int y)
        {
            GameObject shelfObject = At(Root("Shelf" + index, "ShelfView"), x, y);
            Collider(shelfObject, new Vector2(1f, 0.5f));
            Component view = shelfObject.GetComponent(GameType("ShelfView"));
            if (view == null)
            {
                return null;
            }
            Set(view, "shelfID", index);
            Set(view, "tile", tiles[x + "," + y]);
            Set(view, "products", Blanks(shelfObject, "product", 4, typeof(SpriteRenderer)));
            int[,] sides = { { 0, 1 }, { -1, 0 }, { 1, 0 }, { 0, -1 } };
            Transform[] queue = new Transform[4];
            for (int side = 0; side < 4; side++)
            {
                GameObject q = Child(shelfObject, "queue" + side);
                for (int step = 2; step >= 1; step--)
                {
                    Spot(q, "spot" + step, true, x + sides[side, 0] * step, y + sides[side, 1] * step);
                }
                queue[side] = q.transform;
            }
            Set(view, "queue", queue);
            Text lowShelf = (Text)Field(view, "lowShelfHighlow");
            if (lowShelf != null && lowShelf.GetComponent<Animator>() == null)
            {
                lowShelf.gameObject.AddComponent<Animator>();
            }
            return view;
        }

        // A path of spots at those grid points (x, y pairs), each knowing its grid point; a queue's spots also
        // hold whether they are free.
        private static List<Transform> Spots(string name, bool queue, params int[] points)
        {
            GameObject path = Root(name);
            List<Transform> spots = new List<Transform>();
            for (int i = 0; i < points.Length; i += 2)
            {
                spots.Add(Spot(path, name + i / 2, queue, points[i], points[i + 1]).transform);
            }
            return spots;
        }

        private static GameObject Spot(GameObject parent, string name, bool queue, int x, int y)
        {
            GameObject spot = queue ? Child(parent, name, "FlexibleGrid", "CustomerWaitingQueue") : Child(parent, name, "FlexibleGrid");
            spot.transform.position = TilePoint(x, y);
            Component grid = spot.GetComponent(GameType("FlexibleGrid"));
            Set(grid, "x", x);
            Set(grid, "y", y);
            return spot;
        }

        private static object TileList(int[] points)
        {
            Type tileType = GameType("Tile");
            if (tileType == null)
            {
                return null;
            }
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(tileType));
            for (int i = 0; i < points.Length; i += 2)
            {
                list.Add(tiles[points[i] + "," + points[i + 1]]);
            }
            return list;
        }

        // The grid point (x, y) in the world, as Grid lays its tiles.
        private static Vector3 TilePoint(int x, int y)
        {
            float width = grid != null ? (float)Field(grid, "tileWidth") : 1f;
            float height = grid != null ? (float)Field(grid, "tileHeight") : 0.5f;
            return new Vector3((x - y) * width / 2f, (x + y) * height / 2f, 0f);
        }

        private static GameObject At(GameObject go, int x, int y)
        {
            go.transform.position = TilePoint(x, y);
            return go;
        }

        // The boosters: one powerUP for each POWERUP_TYPE under the booster bar, and the power-up box the mall drops
        // on its spawn tiles.
        private static void PowerUps()
        {
            GameObject handler = Root("PowerUpHandler", "PowerUpHandler");
            Type detailType = GameType("PowerUPDetail");
            Type typeType = GameType("POWERUP_TYPE");
            if (detailType == null || typeType == null || handler.GetComponent(GameType("PowerUpHandler")) == null)
            {
                return;
            }
            GameObject bar = Blank(handler, "boosterUI", false);
            Set("PowerUpHandler", "boosterUI", bar);
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(detailType));
            foreach (object type in System.Enum.GetValues(typeType))
            {
                if ((int)type < 0)
                {
                    continue;
                }
                GameObject button = Child(bar, type.ToString(), "powerUP");
                button.SetActive(false);
                Component power = button.GetComponent(GameType("powerUP"));
                Set(power, "type", type);
                // The instant ones (refill, gem, items, VIP customer) do their job at once, with no time to run.
                Set(power, "time", new[] { "TYPE_AUTOFILL", "TYPE_COLLECT_GEM", "TYPE_COLLECT_ITEM", "TYPE_VIP_CUSTOMER" }.Contains(type.ToString()) ? 0f : 30f);
                Set(power, "considerCoolDown", type.ToString() == "TYPE_SKATE");
                object detail = Activator.CreateInstance(detailType);
                detail = SetBoxed(detail, "type", type);
                detail = SetBoxed(detail, "powerup", power);
                list.Add(detail);
            }
            Set("PowerUpHandler", "powerUps", list);
            Set("PowerUpHandler", "spawnPoints", TileList(new[] { 3, 9, 12, 5 }));
            GameObject box = Prefab("InagamePowerUp", "InGamePowerUp", "InGamePOwerUpSpriteSorting");
            Collider(box, new Vector2(0.5f, 0.5f));
            Set("PowerUpHandler", "ingamePowerUp", box);
        }

        // CustomerGenerationDetails' table: the attributes of each kind of customer (their times in seconds).
        private static void CustomerAttributes()
        {
            Component details = Get("CustomerGenerationDetails");
            Type attributesType = GameType("CustomerDetails+CustomerAttributes");
            Type kindType = GameType("CUSTOMER_TYPE");
            if (details == null || attributesType == null || kindType == null)
            {
                return;
            }
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(attributesType));
            Array categories = System.Enum.GetValues(GameType("CUSTOMER_CATEGORY"));
            foreach (object kind in System.Enum.GetValues(kindType))
            {
                object attributes = Activator.CreateInstance(attributesType);
                attributes = SetBoxed(attributes, "id", kind);
                attributes = SetBoxed(attributes, "TimeGetOrder", 2f);
                attributes = SetBoxed(attributes, "Time_ShelfEmpty", 10f);
                attributes = SetBoxed(attributes, "PatienceLevel", 10f);
                attributes = SetBoxed(attributes, "Time_Thinking", 3f);
                attributes = SetBoxed(attributes, "Time_Billing", 15f);
                attributes = SetBoxed(attributes, "walkSpeed", 2f);
                attributes = SetBoxed(attributes, "Time_BucketWait", 15f);
                attributes = SetBoxed(attributes, "qty", 2);
                attributes = SetBoxed(attributes, "dirt", true);
                attributes = SetBoxed(attributes, "category", categories.GetValue(0));
                attributes = SetBoxed(attributes, "newQty", 2);
                list.Add(attributes);
            }
            object table = Field(details, "customerDetails");
            table = SetBoxed(table, "customers", list);
            Set(details, "customerDetails", table);
        }

        // The managers every scene holds: the ones kept across scenes are made once.
        private static void Managers()
        {
            // The ads manager sits on the request handler's object, which the game keeps across scenes:
            // the welcome answer's ad settings reach it once, at the story board.
            Once("HttpRequestHandler", "HttpRequestHandler", "AdsManager");
            Once("CustomAnalytics", "CustomAnalytics");
            Root("ProductColor", "ProductColor");
            Root("LoadAllAssets", "LoadAllAssets");
            GameObject localise = Root("Localise", "Localise");
            Set("Localise", "EnglishFont", Resources.Load<Font>("Fonts/EnglishFont"));
            Set("Localise", "hindiFont", Resources.Load<Font>("Fonts/HindiFont"));
            Sounds(Root("SoundManager", "SoundManager"));
            Root("SceneLoader", "SceneLoader");
            Pooling(Root("GameObjectPooling", "GameObjectPooling"));
        }

        // SoundManager's list: a Sound for every SOUND, each with its clip and its own AudioSource; the
        // backgrounds loop as music.
        private static void Sounds(GameObject soundObject)
        {
            Type soundType = GameType("Sound");
            Component manager = soundObject.GetComponent(GameType("SoundManager"));
            if (soundType == null || manager == null)
            {
                return;
            }
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(soundType));
            foreach (object name in System.Enum.GetValues(GameType("SOUND")))
            {
                if ((int)name < 0)
                {
                    continue;
                }
                string text = name.ToString();
                bool music = text == "MAP_BG" || text == "SUPERMARKET_BG" || text == "STORY_BAGROUND";
                object sound = Activator.CreateInstance(soundType, true);
                Set(sound, "name", name);
                Set(sound, "clips", new[] { Resources.Load<AudioClip>("Sounds/" + text) });
                Set(sound, "source", soundObject.AddComponent<AudioSource>());
                Set(sound, "type", EnumValue("SOUND_TYPE", music ? "MUSIC" : "SFX"));
                Set(sound, "Loop", music || text == "BIRD");
                Set(sound, "volume", 1f);
                Set(sound, "Pitch", 1f);
                list.Add(sound);
            }
            Set(manager, "Sounds", list);
        }

        // GameObjectPooling's prefabs.
        private static void Pooling(GameObject pooling)
        {
            Component pool = pooling.GetComponent(GameType("GameObjectPooling"));
            if (pool == null)
            {
                return;
            }
            Set(pool, "TodoTaskItemPrefeb", Prefab("TaskItem", "TaskItemUI"));
            // An achievement row is an image (its colour marks a claimed one).
            GameObject achivementRow = Prefab("AchivementItem", "AchivementUI");
            if (achivementRow.GetComponent<Image>() == null)
            {
                achivementRow.AddComponent<Image>();
            }
            Set(pool, "achivementItem", achivementRow);
            Set(pool, "ticker", PrefabComponent("Ticker", "Ticker"));
            Set(pool, "seed", PrefabComponent("Seeds", "Seeds"));
            Set(pool, "effect", PrefabComponent("XPEffect", "XPEffect"));
            Set(pool, "saleProfileUI", PrefabComponent("SaleProfileUI", "SaleProfileUI"));
        }

        // ---- building blocks ----

        // The game's (or the engine's) type of that name, null while the build does not hold it.
        internal static Type GameType(string name)
        {
            Type type;
            if (!types.TryGetValue(name, out type))
            {
                type = Host.FindType(name);
                types[name] = type;
            }
            return type;
        }

        private static object EnumValue(string typeName, string member)
        {
            Type type = GameType(typeName);
            return type == null ? null : System.Enum.Parse(type, member);
        }

        // A root object the scene holds active, with its components (those the build holds). It wakes once the
        // whole scene is in place, in the order of the calls.
        private static GameObject Root(string name, params string[] componentNames)
        {
            return Make(name, true, componentNames);
        }

        // A root object the scene holds inactive (a popup or a page the code shows).
        private static GameObject Hidden(string name, params string[] componentNames)
        {
            return Make(name, false, componentNames);
        }

        // An object kept across scenes (DontDestroyOnLoad): made only when none of its kind exists yet.
        private static GameObject Once(string name, params string[] componentNames)
        {
            Type type = GameType(componentNames[0]);
            if (type == null)
            {
                return null;
            }
            UnityEngine.Object existing = UnityEngine.Object.FindObjectOfType(type);
            if (existing != null)
            {
                placed.Add((Component)existing);
                return ((Component)existing).gameObject;
            }
            return Make(name, true, componentNames);
        }

        private static GameObject Make(string name, bool active, string[] componentNames)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            AddComponents(go, componentNames);
            roots.Add(go);
            rootActive.Add(active);
            return go;
        }

        // A child object under a scene object, active, with its components.
        private static GameObject Child(GameObject parent, string name, params string[] componentNames)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            AddComponents(go, componentNames);
            return go;
        }

        private static void AddComponents(GameObject go, string[] componentNames)
        {
            foreach (string componentName in componentNames)
            {
                Type type = GameType(componentName);
                if (type == null)
                {
                    continue;
                }
                Component c = go.GetComponent(type) ?? go.AddComponent(type);
                if (c != null && !placed.Exists(x => ReferenceEquals(x, c)))
                {
                    placed.Add(c);
                }
            }
        }

        // A prefab (an asset outside the scene, its scripts asleep until Instantiate copies it) with its components.
        private static GameObject Prefab(string name, params string[] componentNames)
        {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/" + name);
            foreach (string componentName in componentNames)
            {
                Type type = GameType(componentName);
                if (type != null && prefab.GetComponent(type) == null)
                {
                    prefab.AddComponent(type);
                }
            }
            LinkWithin(prefab);
            Held(prefab);
            PlayClips(prefab);
            return prefab;
        }

        // The component of a prefab, for a field that holds the prefab by its script.
        private static Component PrefabComponent(string name, string componentName)
        {
            Type type = GameType(componentName);
            return type == null ? null : Prefab(name, componentName).GetComponent(type);
        }

        // A blank child the scene holds (as the engine fills a reference), active or not.
        private static GameObject Blank(GameObject parent, string name, bool active)
        {
            GameObject go = Child(parent, name);
            go.SetActive(active);
            return go;
        }

        // Blank children with one engine component each, for an array field the code reads element by element.
        private static GameObject[] Blanks(GameObject parent, string name, int count, Type component)
        {
            GameObject[] blanks = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                blanks[i] = Child(parent, name + i);
                if (component != null)
                {
                    blanks[i].AddComponent(component);
                }
            }
            return blanks;
        }

        // Array fields of engine types the code indexes, given that many blank elements: (field, count) pairs.
        private static void SizedArrays(Component c, params object[] fieldsAndCounts)
        {
            if (c == null)
            {
                return;
            }
            for (int i = 0; i < fieldsAndCounts.Length; i += 2)
            {
                string field = (string)fieldsAndCounts[i];
                int count = (int)fieldsAndCounts[i + 1];
                FieldInfo f = FieldOf(c.GetType(), field);
                if (f == null || !f.FieldType.IsArray)
                {
                    continue;
                }
                Type element = f.FieldType.GetElementType();
                Array array = Array.CreateInstance(element, count);
                for (int j = 0; j < count; j++)
                {
                    GameObject blank = Child(c.gameObject, field + j);
                    if (element == typeof(GameObject))
                    {
                        array.SetValue(blank, j);
                    }
                    else if (element == typeof(Transform))
                    {
                        array.SetValue(blank.transform, j);
                    }
                    else
                    {
                        array.SetValue(blank.AddComponent(element), j);
                    }
                }
                f.SetValue(c, array);
            }
        }

        // A list of that many default entries of a serializable type of the game (scene data the code indexes).
        private static object ListOf(string typeName, int count)
        {
            Type type = GameType(typeName);
            if (type == null)
            {
                return null;
            }
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            for (int i = 0; i < count; i++)
            {
                list.Add(Activator.CreateInstance(type));
            }
            return list;
        }

        private static IEnumerable StaticList(string typeName, string field)
        {
            Type type = GameType(typeName);
            FieldInfo f = type == null ? null : type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return f == null ? new object[0] : (IEnumerable)f.GetValue(null);
        }

        private static FieldInfo FieldOf(Type type, string field)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, AllFields);
                if (f != null)
                {
                    return f;
                }
            }
            return null;
        }

        private static object Field(object target, string field)
        {
            FieldInfo f = target == null ? null : FieldOf(target.GetType(), field);
            return f == null ? null : f.GetValue(target);
        }

        // A reference the scene leaves empty (the engine gave it a blank): the blank goes.
        private static void SetNull(object target, string field)
        {
            FieldInfo f = target == null ? null : FieldOf(target.GetType(), field);
            UnityEngine.Object blank = f == null ? null : f.GetValue(target) as UnityEngine.Object;
            if (blank == null)
            {
                return;
            }
            GameObject blankObject = blank is Component ? ((Component)blank).gameObject : blank as GameObject;
            f.SetValue(target, null);
            if (blankObject != null)
            {
                UnityEngine.Object.DestroyImmediate(blankObject);
            }
        }

        // Sets a field of a boxed struct and gives the box back.
        private static object SetBoxed(object box, string field, object value)
        {
            Set(box, field, value);
            return box;
        }

        private static int StaticInt(string typeName, string field, int otherwise)
        {
            Type type = GameType(typeName);
            FieldInfo f = type == null ? null : type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return f == null ? otherwise : Convert.ToInt32(f.GetValue(null));
        }

        // An array of a game type from the components given.
        private static object ArrayOf(string typeName, List<Component> items)
        {
            Type type = GameType(typeName);
            if (type == null)
            {
                return null;
            }
            Array array = Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                array.SetValue(items[i], i);
            }
            return array;
        }

        // The references whose parent the code shows, hides or reads (a count's badge, a button's frame, the
        // animator of Mike's cowboy): each blank the engine gave such a field gets a parent of its own.
        private static readonly string[] heldFields =
        {
            "AchivementUI.gemReward", "CustomerController.msgBox", "DemandPopUp.cartButton+Animator", "DemandPopUp.messegeText",
            "DemandPopUp.truckButton+Animator", "GameOverScreen.mapCount+Image", "InputIconDetails.Count",
            "MapCustomer.productIcon", "MapEngine.factoryCountText", "MapItemView.countUi", "MapItemView.cowBoyObject+Animator",
            "RoadsideShop_Item_UI.price", "SamPopupHandler.marketCountUI", "SellerShipmentPackagesUI.profitText",
            "StoreCapacityBarControl.marketCountUI", "SurpriseDealUI.xpText", "UiTest.marketCountUI", "XPEffect.text",
            "HelpArrow.tapToContine"
        };

        // Array references the code reads element by element (by fixed indices): how many elements the scene
        // gives each, as blank objects with their engine component.
        private static readonly object[] sizedArrays =
        {
            "HeroController.ProductCount", 2, "HeroController.ProductCountCirlce", 2, "HeroController.HalfFill", 4,
            "HeroController.FullFill", 4, "HeroController.HeroAnimController", 4, "HeroController.ProgressBar", 2,
            "CustomerController.customerAnimators", 2, "MapCustomer.customerAnimators", 2, "MapTransport.customerAnimators", 2,
            "MapTransport.CartAnimators", 2, "PetController.animators", 2, "CrabHandler.backFrontAnimators", 2,
            "FishController.backFrontAnimators", 2, "BillingCounterTrolleyHandler.HalfFill", 2, "BillingCounterTrolleyHandler.FullFill", 2,
            "SocialManager.tabBgImages", 4, "SocialManager.tabArrowImages", 4, "SocialManager.tabTexts", 4,
            "FactoryAnimationController.Anim", 1, "AppleTreeController.Anim", 1, "TreeSetController.animators", 1, "LoadingRotator.childs", 8
        };

        private static void Held(GameObject go)
        {
            for (int i = 0; i < sizedArrays.Length; i += 2)
            {
                string[] parts = ((string)sizedArrays[i]).Split('.');
                Type type = GameType(parts[0]);
                Component c = type == null ? null : go.GetComponent(type);
                Array current = c == null ? null : Field(c, parts[1]) as Array;
                if (current != null && current.Length == 0)
                {
                    SizedArrays(c, parts[1], (int)sizedArrays[i + 1]);
                }
            }
            foreach (string entry in heldFields)
            {
                string[] parts = entry.Split('.', '+');
                Type type = GameType(parts[0]);
                Component c = type == null ? null : go.GetComponent(type);
                if (c == null)
                {
                    continue;
                }
                object value = Field(c, parts[1]);
                Transform blank = value is GameObject ? ((GameObject)value).transform : value is Component ? ((Component)value).transform : null;
                if (blank == null || blank.parent != go.transform)
                {
                    continue;
                }
                GameObject holder = Child(go, parts[1] + "Holder");
                if (parts.Length > 2)
                {
                    holder.AddComponent(GameType(parts[2]));
                }
                blank.SetParent(holder.transform, false);
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (!child.name.EndsWith("Holder"))
                {
                    Held(child);
                }
            }
        }

        // The scene's first component of that type.
        private static Component Get(string componentName)
        {
            Type type = GameType(componentName);
            if (type == null)
            {
                return null;
            }
            foreach (Component c in placed)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        private static GameObject Find(string rootName)
        {
            foreach (GameObject go in roots)
            {
                if (go.name == rootName)
                {
                    return go;
                }
            }
            return null;
        }

        // Sets a field (or property) of the scene's component of that type, as the scene's data holds it.
        private static void Set(string componentName, string field, object value)
        {
            Component c = Get(componentName);
            if (c != null)
            {
                Set(c, field, value);
            }
        }

        private static void Set(object target, string field, object value)
        {
            if (target == null || value == null)
            {
                return;
            }
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, AllFields);
                if (f != null)
                {
                    if (f.FieldType.IsInstanceOfType(value))
                    {
                        f.SetValue(target, value);
                    }
                    else if (f.FieldType == typeof(GameObject) && value is Component)
                    {
                        f.SetValue(target, ((Component)value).gameObject);
                    }
                    else if (typeof(Component).IsAssignableFrom(f.FieldType) && value is GameObject)
                    {
                        f.SetValue(target, ((GameObject)value).GetComponent(f.FieldType));
                    }
                    return;
                }
                PropertyInfo p = t.GetProperty(field, AllFields);
                if (p != null && p.CanWrite && p.PropertyType.IsInstanceOfType(value))
                {
                    p.SetValue(target, value);
                    return;
                }
            }
        }

        // A 2D collider the player taps, a box of that size at the object's position.
        private static BoxCollider2D Collider(GameObject go, Vector2 size)
        {
            BoxCollider2D box = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
            box.size = size;
            return box;
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        // Each serialized field of a game component type left empty gets the scene's one component of that type,
        // as the scene's reference would hold it (two of a type are wired by hand above).
        private static void LinkSingles()
        {
            Assembly game = GameType("StoryHandler") != null ? GameType("StoryHandler").Assembly : null;
            foreach (Component c in placed.ToArray())
            {
                // A map item's parts are its own (MapItem wires them); another item's are not.
                if (c == null || c.GetType().Assembly != game || c.GetType().Name == "MapItemView")
                {
                    continue;
                }
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(AllFields))
                    {
                        if (!IsSerialized(f) || !typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType.Assembly != game)
                        {
                            continue;
                        }
                        UnityEngine.Object current = f.GetValue(c) as UnityEngine.Object;
                        if (current != null)
                        {
                            continue;
                        }
                        Component single = null;
                        int count = 0;
                        foreach (Component other in placed)
                        {
                            if (other != null && f.FieldType.IsInstanceOfType(other))
                            {
                                single = other;
                                count++;
                            }
                        }
                        if (count == 1)
                        {
                            f.SetValue(c, single);
                        }
                    }
                }
            }
        }

        // A prefab's own references: each empty field of a game component type gets the prefab's one component of
        // that type.
        private static void LinkWithin(GameObject prefab)
        {
            MonoBehaviour[] all = prefab.GetComponentsInChildren<MonoBehaviour>(true);
            foreach (MonoBehaviour c in all)
            {
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(AllFields))
                    {
                        if (!IsSerialized(f) || !typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType.Assembly == typeof(Component).Assembly)
                        {
                            continue;
                        }
                        if (f.GetValue(c) as UnityEngine.Object != null)
                        {
                            continue;
                        }
                        Component single = null;
                        int count = 0;
                        foreach (MonoBehaviour other in all)
                        {
                            if (f.FieldType.IsInstanceOfType(other))
                            {
                                single = other;
                                count++;
                            }
                        }
                        if (count == 1)
                        {
                            f.SetValue(c, single);
                        }
                    }
                }
            }
        }

        // ---- animation events ----

        // The clips whose events the game relies on. Each row: the component whose object holds the animator (the
        // component's Animator field, when it names one, is that animator), the animator parameter and its value
        // that play the clip (null: the clip it plays once enabled), the time of the event in the clip, and the
        // method the event calls on the object (or the object, a GameObject field of the component, that the clip
        // shows).
        private static readonly ClipEvent[] clipEvents =
        {
            // The logo's clip; at its end the story starts.
            new ClipEvent("FenvotroLogoHandler", null, null, 0, 3f, "fenvotroLogoCompleted"),
            // The story: CustomStart enables its animator; the State parameter moves it from one part to the next.
            new ClipEvent("StoryHandler", "StoryAnimator", "State", 0, 2f, "startFirstDialgue"),
            new ClipEvent("StoryHandler", "StoryAnimator", "State", 1, 1.5f, "startSecondDialgue"),
            new ClipEvent("StoryHandler", "StoryAnimator", "State", 3, 0.5f, "+languageSelect"),
            // The mall's shutter: it opens (open 1), or closes (open 2) and then the next scene loads.
            new ClipEvent("LoadinShutter", "loadingAnimator", "open", 1, 1f, "shutterOPenCompleted"),
            new ClipEvent("LoadinShutter", "loadingAnimator", "open", 2, 0.2f, "closeTextEnable"),
            new ClipEvent("LoadinShutter", "loadingAnimator", "open", 2, 1f, "shutterClosed"),
            // The day's challenge popup: the customers come once its transition is over.
            new ClipEvent("ObjectiveAnimationListner", null, null, 0, 2f, "transitionCompleted"),
            // A star of the day's result, once received, adds its sub-XP.
            new ClipEvent("StarHandler", "starHandler", "Recieved", 1, 0.5f, "addSubXp"),
            // The lucky wheel's prize, shown, is awarded at the end of its clip.
            new ClipEvent("GiftItemUI", null, null, 0, 1.5f, "animOver"),
            // An XP label floats up, then hands its XP to the HUD and goes back to the pool.
            new ClipEvent("XPEffect", null, null, 0, 1f, "DestroyEffect"),
            // The tutorial's hint over a field takes taps once its clip is over.
            new ClipEvent("FarmHelpUIHandler", null, null, 0, 1f, "animationOver"),
            // One-shot effects remove themselves at their end.
            new ClipEvent("UIEffectHandler", "animator", null, 0, 1f, "effectComletedDestroyTheobject"),
        };

        // The clips of the table that belong to the object's components.
        internal static List<ClipEvent> ClipsFor(GameObject go)
        {
            List<ClipEvent> clips = new List<ClipEvent>();
            foreach (ClipEvent clip in clipEvents)
            {
                Type type = GameType(clip.component);
                if (type != null && go.GetComponent(type) != null)
                {
                    clips.Add(clip);
                }
            }
            return clips;
        }

        // Gives an object whose components have clips in the table its animator (the one the component's field
        // names) and the player of those clips; then the objects under it.
        private static void PlayClips(GameObject go)
        {
            foreach (ClipEvent clip in ClipsFor(go))
            {
                Animator animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
                if (clip.animatorField != null)
                {
                    Set(go.GetComponent(GameType(clip.component)), clip.animatorField, animator);
                }
                if (go.GetComponent<AnimationClips>() == null)
                {
                    go.AddComponent<AnimationClips>();
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                PlayClips(go.transform.GetChild(i).gameObject);
            }
        }
    }

    public sealed class ClipEvent
    {
        public readonly string component;
        public readonly string animatorField;
        public readonly string parameter;
        public readonly int value;
        public readonly float time;
        public readonly string method;

        public ClipEvent(string component, string animatorField, string parameter, int value, float time, string method)
        {
            this.component = component;
            this.animatorField = animatorField;
            this.parameter = parameter;
            this.value = value;
            this.time = time;
            this.method = method;
        }
    }

    // Plays an animator's clips as Unity would for their events: while the animator is enabled on an active object,
    // the clip of its current state runs from the moment the state is entered, and each event of the clip calls its
    // method on the animator's object at its time ("+field" shows the object the component's field holds).
    public class AnimationClips : MonoBehaviour
    {
        private Animator animator;
        private List<ClipEvent> clips;
        private readonly List<ClipEvent> fired = new List<ClipEvent>();
        private bool playing;
        private int[] values;
        private float entered;

        private void Awake()
        {
            animator = GetComponent<Animator>();
            clips = Scenes.ClipsFor(gameObject);
        }

        // Shown again, the object plays its clip from the start.
        private void OnDisable()
        {
            playing = false;
        }

        private void Update()
        {
            if (animator == null || !animator.enabled || !animator.gameObject.activeInHierarchy)
            {
                playing = false;
                return;
            }
            int[] current = new int[clips.Count];
            for (int i = 0; i < clips.Count; i++)
            {
                current[i] = clips[i].parameter == null ? 0 : animator.GetInteger(clips[i].parameter);
            }
            if (!playing || !Same(current, values))
            {
                playing = true;
                values = current;
                entered = Time.time;
                fired.Clear();
            }
            for (int i = 0; i < clips.Count; i++)
            {
                ClipEvent clip = clips[i];
                if (current[i] != clip.value || fired.Contains(clip) || Time.time - entered < clip.time)
                {
                    continue;
                }
                fired.Add(clip);
                if (clip.method.StartsWith("+"))
                {
                    Show(clip.method.Substring(1));
                }
                else
                {
                    animator.gameObject.SendMessage(clip.method, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        private static bool Same(int[] a, int[] b)
        {
            if (b == null || a.Length != b.Length)
            {
                return false;
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }

        private void Show(string field)
        {
            foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb.gameObject != gameObject)
                {
                    continue;
                }
                FieldInfo f = mb.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                GameObject shown = f != null ? f.GetValue(mb) as GameObject : null;
                if (shown != null)
                {
                    shown.SetActive(true);
                }
            }
        }
    }
}
