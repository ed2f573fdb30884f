using System;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
    /// <summary>
    /// The save game: one JSON file holding the player's XP, coins, gems and barn, the inventory
    /// (products, pets, in-game decoratives), the farm map, the sellers' packages, tasks and
    /// achievements, the tutorial's progress and the game's counters. It is read from the file
    /// when a scene first needs it and written by SaveData.
    /// </summary>
    public class GameData
    {
        public static string CurrentfilePath = "gameData.txt";

        /// <summary>
        /// Debug mode (the debug panel's tools, debug purchases and logs); off in the game.
        /// </summary>
        public static readonly bool isDebugOn = false;

        private static AVTAR_ID avtarID;

        /// <summary>
        /// The chosen avatar; set at every launch, which also makes sure the save game is restored
        /// when the next scene loads.
        /// </summary>
        public static AVTAR_ID AvtarID
        {
            get
            {
                return avtarID;
            }
            set
            {
                avtarID = value;
                listenForScenes();
            }
        }

        public static int CoinsMadeCount;
        public static int GemsMadeCount;
        public static int OuterDemandFullfilledCount;
        public static int BoosterUsedCount;
        public static int PurchaseCount;
        public static int FirstPurchasedXpLevel;
        public static float TotalGemsBaughtFor;
        public static float TotalCoinsBaughtFor;
        public static int TotalShipenetsPurchased;
        public static int AchivementsUnlockedPerXpLevel;

        private static GameData instance;

        // The FtueManager the saved tutorial state was last put into.
        private static FtueManager ftueRestored;

        // The tutorial's state as last read or written, for when no FtueManager is in the scene.
        private JSONNode ftueJson;

        static GameData()
        {
            listenForScenes();
        }

        private static void listenForScenes()
        {
            SceneManager.sceneLoaded -= onSceneLoaded;
            SceneManager.sceneLoaded += onSceneLoaded;
        }

        // The save game is restored before the scene's scripts start using it.
        private static void onSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // The game starts over at the story board: the save is read again (it may have come
            // from the server meanwhile) when the next scene loads.
            if (scene.name.Equals(SupermallConstants.StoryBoard_SCENE_NAME))
            {
                instance = null;
                ftueRestored = null;
            }
            else if (instance == null)
            {
                GameData loaded = Instance;
            }
            else if (instance.ftueJson != null && Singleton<FtueManager>.Instance != null && Singleton<FtueManager>.Instance != ftueRestored)
            {
                readFtue(instance.ftueJson);
            }
        }

        public static GameData Instance
        {
            get
            {
                if (instance == null)
                {
                    CreateNewinstance();
                    string path = AdsManager.FilePath + CurrentfilePath;
                    if (File.Exists(path))
                    {
                        instance.ReadJsonFile(JSON.Parse(File.ReadAllText(path)));
                    }
                    GameEngine.xpDetails = XP.Instance.GetXPDetails(XP.CurrentXP);
                }
                return instance;
            }
        }

        public static void setInstance(GameData data)
        {
            instance = data;
        }

        public static void CreateNewinstance()
        {
            instance = new GameData();
        }

        /// <summary>
        /// The day of the daily rewards the welcome answer counted (-1 when none is due).
        /// </summary>
        public static int PysicalDay
        {
            get
            {
                return DayRewardsUiHandler.PhyscialDay;
            }
        }

        public void SaveData()
        {
            WriteJsonFile();
        }

        public void WriteJsonFile()
        {
            Util.WriteJsonFile(getJson(), AdsManager.FilePath + CurrentfilePath);
        }

        private JSONObject getJson()
        {
            JSONObject json = new JSONObject();

            JSONObject xp = new JSONObject();
            xp.Add("xp", XP.CurrentXP);
            xp.Add("subXp", XP.CurrentSubXP);
            xp.Add("coins", XP.Coins);
            xp.Add("gems", XP.Gems);
            xp.Add("barn", XP.BarnUpgradeIndex);
            xp.Add("day", XP.CurrentDAY);
            xp.Add("name", XP.Name);
            json.Add("xp", xp);

            json.Add("inv", Inventory.Instance.getJsonData());
            json.Add("map", MapInfo.Instance.getJson());
            json.Add("market", Market.getJson());
            json.Add("todo", ToDoHandler.getInstance().getJson());
            if (Singleton<FtueManager>.Instance != null)
            {
                ftueJson = Singleton<FtueManager>.Instance.getJosn();
            }
            if (ftueJson != null)
            {
                json.Add("ftue", ftueJson);
            }

            JSONObject counts = new JSONObject();
            counts.Add("avtar", (int)AvtarID);
            counts.Add("coinsMade", CoinsMadeCount);
            counts.Add("gemsMade", GemsMadeCount);
            counts.Add("outerDemand", OuterDemandFullfilledCount);
            counts.Add("boosters", BoosterUsedCount);
            counts.Add("purchases", PurchaseCount);
            counts.Add("firstPurchaseXp", FirstPurchasedXpLevel);
            counts.Add("gemsBaughtFor", TotalGemsBaughtFor);
            counts.Add("coinsBaughtFor", TotalCoinsBaughtFor);
            counts.Add("shipments", TotalShipenetsPurchased);
            counts.Add("achivementsPerXp", AchivementsUnlockedPerXpLevel);
            json.Add("counts", counts);
            return json;
        }

        /// <summary>
        /// Restores the game from a save game written by WriteJsonFile.
        /// </summary>
        public void ReadJsonFile(JSONNode json)
        {
            if (json == null)
            {
                return;
            }
            JSONNode xp = json["xp"];
            if (xp != null)
            {
                XP.CurrentXP = xp["xp"].AsInt;
                XP.CurrentSubXP = xp["subXp"].AsFloat;
                XP.Coins = xp["coins"].AsFloat;
                XP.Gems = xp["gems"].AsInt;
                XP.BarnUpgradeIndex = xp["barn"].AsInt;
                XP.CurrentDAY = xp["day"].AsInt;
                XP.Name = (string)xp["name"];
            }

            JSONNode inv = json["inv"];
            if (inv != null)
            {
                readInventory(inv);
            }
            if (json["map"] != null)
            {
                MapInfo.Instance.setJson(json["map"]);
            }
            if (json["market"] != null)
            {
                Market.setJson(json["market"]["sellers"].AsArray);
            }
            if (json["todo"] != null)
            {
                ToDoHandler.getInstance().setJson(json["todo"]);
            }
            ftueJson = json["ftue"];
            if (ftueJson != null && Singleton<FtueManager>.Instance != null)
            {
                readFtue(ftueJson);
            }
            GameEngine.xpDetails = XP.Instance.GetXPDetails(XP.CurrentXP);

            JSONNode counts = json["counts"];
            if (counts != null)
            {
                avtarID = (AVTAR_ID)counts["avtar"].AsInt;
                CoinsMadeCount = counts["coinsMade"].AsInt;
                GemsMadeCount = counts["gemsMade"].AsInt;
                OuterDemandFullfilledCount = counts["outerDemand"].AsInt;
                BoosterUsedCount = counts["boosters"].AsInt;
                PurchaseCount = counts["purchases"].AsInt;
                FirstPurchasedXpLevel = counts["firstPurchaseXp"].AsInt;
                TotalGemsBaughtFor = counts["gemsBaughtFor"].AsFloat;
                TotalCoinsBaughtFor = counts["coinsBaughtFor"].AsFloat;
                TotalShipenetsPurchased = counts["shipments"].AsInt;
                AchivementsUnlockedPerXpLevel = counts["achivementsPerXp"].AsInt;
            }
        }

        // The inventory as Inventory.getJsonData writes it: products in the catalogue's order,
        // the farm XP, the in-game decoratives and the pets.
        private static void readInventory(JSONNode inv)
        {
            JSONArray products = inv["pdts"].AsArray;
            ProductInfo[] infos = Inventory.Instance.ProductInfo;
            for (int i = 0; products != null && i < products.Count && i < infos.Length; i++)
            {
                JSONNode p = products[i];
                infos[i].SetValue(p["cnt"].AsInt, p["Lkd"].AsInt == 1);
                infos[i].OrganicCount = p["pcnt"].AsInt;
                infos[i].pOrganicCreated = p["OCreated"].AsInt == 1;
                infos[i].bFromSeller = p["bFS"].AsInt == 1;
            }
            Inventory.totalFarmXp = inv["t_fXp"].AsFloat;
            JSONNode dec = inv["iGDec"];
            if (dec != null)
            {
                InGameDecoratives.Instance.setJosn(dec["iDeco"].AsArray, dec["ABkt"].AsInt, dec["iEDeco"].AsArray);
            }
            Inventory.Instance.pets.Clear();
            JSONArray pets = inv["pets"].AsArray;
            for (int i = 0; pets != null && i < pets.Count; i++)
            {
                PetData pet = new PetData();
                pet.setJosn(pets[i]);
                Inventory.Instance.pets.Add(pet);
            }
        }

        private static void readFtue(JSONNode json)
        {
            ftueRestored = Singleton<FtueManager>.Instance;
            ftueRestored.setJosn(json.AsObject);
        }
    }
}
