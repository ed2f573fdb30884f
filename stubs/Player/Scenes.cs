// Stands in for the Unity player's scenes: for each of the five scenes, the game's objects at its root as the scene
// holds them (each component on a GameObject named after it or after the name the code finds it by), the
// references between them, the popups and pages it holds inactive, the prefabs the code instantiates, and the
// animation clips whose events the game relies on. The game's types are reached by name, so a scene holds what the
// build holds.
using System;
using System.Collections;
using System.Collections.Generic;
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
            }
            LinkSingles();
            foreach (GameObject go in roots)
            {
                PlayClips(go);
            }
            for (int i = 0; i < roots.Count; i++)
            {
                if (rootActive[i])
                {
                    roots[i].SetActive(true);
                }
            }
        }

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

            Root("FenvotroLogoHandler", "FenvotroLogoHandler");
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
        private static readonly Dictionary<string, Component> tiles = new Dictionary<string, Component>();

        private static void Mall(bool glass)
        {
            Managers();
            Root("GameEngine", "GameEngine");
            GameObject gridObject = Root("Grid", "Grid");
            grid = gridObject.GetComponent(GameType("Grid"));
            MallTiles(gridObject, glass);
            Root("PathRequestManager", "PathRequestManager");
            Root("LoadinShutter", "LoadinShutter");
            Root("TextManager", "TextManager");
            Root("TickManager", "TickManager");
            Root("CustomerGenerationDetails", "CustomerGenerationDetails");
            CustomerAttributes();

            GameObject engine = Root("SupermallEngine", "SupermallEngine");
            Component supermall = engine.GetComponent(GameType("SupermallEngine"));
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
            Collider(customer, new Vector2(0.5f, 1f));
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

            GameObject hero = Root("Hero", "HeroController", "HeroSpriteSorting");
            Set("HeroController", "StartNode", tiles["11,12"]);
            Set("HeroController", "CleaningNodes", TileList(new[] { 10, 9, 7, 9 }));
            SizedArrays(hero.GetComponent(GameType("HeroController")), "ProductCount", 2, "ProductCountCirlce", 2, "HalfFill", 4, "FullFill", 4, "HeroAnimController", 4, "ProgressBar", 2);

            GameObject counter = At(Root("biilingCounter", "BillingCounter"), 11, 13);
            counter.tag = "biilingCounter";
            Collider(counter, new Vector2(1f, 0.5f));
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
            Set("AutoFiller", "parabolicFill", Prefab("ParabolicFill", "ParabolicFill"));
            Root("ParabolicAnimation", "ParabolicAnimation");
            Root("ItemsAddeerCollectItem", "ItemsAddeerCollectItem");
            PowerUps();
            Root("InGameDecorationsHandler", "InGameDecorationsHandler");
            Root("StoreCapacityBarControl", "StoreCapacityBarControl");
            Root("UpdatePopularity", "UpdatePopularity");
            Root("UpdateCustomers", "UpdateCustomers");
            if (glass)
            {
                At(Root("LiftSystem", "LiftSystem"), 13, 12);
            }
            Root("UiTest", "UiTest");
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
            GameObject shelfObject = At(Root("Shelf " + index, "ShelfView"), x, y);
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
                Set(power, "time", 30f);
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
            Once("HttpRequestHandler", "HttpRequestHandler");
            Once("CustomAnalytics", "CustomAnalytics");
            GameObject localise = Root("Localise", "Localise");
            Set("Localise", "EnglishFont", Resources.Load<Font>("Fonts/EnglishFont"));
            Set("Localise", "hindiFont", Resources.Load<Font>("Fonts/HindiFont"));
            Sounds(Root("SoundManager", "SoundManager"));
            Root("SceneLoader", "SceneLoader");
            Root("AdsManager", "AdsManager");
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
            Set(pool, "achivementItem", Prefab("AchivementItem", "AchivementUI"));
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
        private static GameObject Once(string name, string componentName)
        {
            Type type = GameType(componentName);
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
            return Make(name, true, new[] { componentName });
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
                if (c != null && !placed.Contains(c))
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

        // Sets a field of a boxed struct and gives the box back.
        private static object SetBoxed(object box, string field, object value)
        {
            Set(box, field, value);
            return box;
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
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0)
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
                if (c == null || c.GetType().Assembly != game)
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
