using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Each test: its own data folder and its own server stand-in on a free loopback port, and the
    /// scenes the Player builds.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        protected Host Host;

        /// <summary>Hosts of earlier launches in this test: the first one's server serves the later ones.</summary>
        protected readonly List<Host> earlier = new List<Host>();

        protected GameServer.State ServerState
        {
            get { return (earlier.Count > 0 ? earlier[0] : Host).Server.Api.State; }
        }

        /// <summary>The game's static fields as a fresh process holds them, taken before any test runs.</summary>
        private static readonly List<KeyValuePair<FieldInfo, object>> freshStatics = typeof(Game.GameData).Assembly.GetTypes()
            .Where(type => !type.ContainsGenericParameters)
            .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(field => !field.IsLiteral && !field.IsInitOnly)
            .Select(field => new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))))
            .ToList();

        /// <summary>The game's tables kept in readonly lists (Sam's and Bob's packages), as first made.</summary>
        private static readonly List<KeyValuePair<IList, IList>> freshTables = typeof(Game.GameData).Assembly.GetTypes()
            .Where(type => !type.ContainsGenericParameters)
            .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(field => field.IsInitOnly && field.GetValue(null) is IList && !(field.GetValue(null) is Array))
            .Select(field => new KeyValuePair<IList, IList>((IList)field.GetValue(null), (IList)DeepCopy(field.GetValue(null), new Dictionary<object, object>(ReferenceEqualityComparer.Instance))))
            .ToList();

        /// <summary>Each test starts as a new process would: the game's statics back to their first values.</summary>
        protected GameTest()
        {
            FreshStatics();
        }

        /// <summary>The game's statics back to their first values, as a new process holds them.</summary>
        protected static void FreshStatics()
        {
            foreach (KeyValuePair<FieldInfo, object> entry in freshStatics)
            {
                entry.Key.SetValue(null, Copy(entry.Value));
            }
            foreach (KeyValuePair<IList, IList> table in freshTables)
            {
                table.Key.Clear();
                foreach (object row in (IList)DeepCopy(table.Value, new Dictionary<object, object>(ReferenceEqualityComparer.Instance)))
                {
                    table.Key.Add(row);
                }
            }
        }

        private static object DeepCopy(object value, Dictionary<object, object> copies)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || value is Type || value is UnityEngine.Object)
            {
                return value;
            }
            if (copies.TryGetValue(value, out object done))
            {
                return done;
            }
            object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            copies[value] = copy;
            if (copy is Array array)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(DeepCopy(array.GetValue(i), copies), i);
                }
                return copy;
            }
            for (Type type = value.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, DeepCopy(field.GetValue(value), copies));
                }
            }
            return copy;
        }

        private static object Copy(object value)
        {
            if (value is Array array)
            {
                return array.Clone();
            }
            if (value is ICollection && value.GetType().IsGenericType)
            {
                return Activator.CreateInstance(value.GetType(), value);
            }
            return value;
        }

        protected Host Launch()
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            Host = Host.Start(DataFolder, null, 0);
            return Host;
        }

        /// <summary>The Map scene is up and its loading done.</summary>
        protected static bool MapRunning()
        {
            return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Map" && MapEngine.Instance != null && MapEngine.Instance.Map != null && LoadingGame.loadingComplete;
        }

        /// <summary>A data folder whose player has launched before: the story is skipped.</summary>
        protected static void LaunchedBefore(string folder)
        {
            Environment.SetEnvironmentVariable("GAME_DATA", folder);
            Directory.CreateDirectory(folder);
            PlayerPrefs.SetInt("launchCount", 1);
            PlayerPrefs.Save();
        }

        /// <summary>A second launch on this test's data folder, up to the running Map scene; <paramref name="serverSetUp"/> first readies the server stand-in.</summary>
        protected void LaunchToMap(Action<GameServer.Api> serverSetUp = null)
        {
            LaunchedBefore(DataFolder);
            Launch();
            if (serverSetUp != null)
            {
                serverSetUp(Host.Server.Api);
            }
            RunUntil(MapRunning, 120f);
            FrameDriver.RunSeconds(3f);
        }

        /// <summary>The game quits; the player of that data folder starts it again on this test's server, as a new process, up to the running map.</summary>
        protected void RelaunchToMap(string folder)
        {
            FrameDriver.Quit();
            earlier.Add(Host);
            FreshStatics();
            LaunchedBefore(folder);
            Host = Host.Start(folder, earlier[0].ServerUrl, 0);
            RunUntil(MapRunning, 120f);
            FrameDriver.RunSeconds(3f);
        }

        // The social page's Facebook avatar: picked, it signs the player in; at later launches the page fetches the friends.
        protected void FacebookAvatar()
        {
            Do("press UIManager.ShowPage SocialUi", "wait 0.5", "press SocialManager.profileImageClicked",
                "press GameAvatarSelectionManager.selectAvatarItem " + (int)Game_Avatar.FACEBOOK, "press GameAvatarSelectionManager.Use", "wait 3", "press SocialManager.close");
        }

        /// <summary>The player scrolls the map to the point, then taps it.</summary>
        protected static void ScrollAndTap(Vector3 at)
        {
            Camera.main.transform.position = new Vector3(at.x, at.y, Camera.main.transform.position.z);
            Vector3 point = Camera.main.WorldToScreenPoint(at);
            Input.HostTap(new Vector2(point.x, point.y));
        }

        // A second launch to the map by a player past the tutorial, with products in the barn (or none), then the
        // way in: a tap on the supermarket points at the play button, which opens it (the glass one has its own).
        protected void ToMall(string scene, int stock = 10, Action<GameServer.Api> serverSetUp = null)
        {
            LaunchToMap(serverSetUp);
            FtueManager ftue = Singleton<FtueManager>.Instance;
            ftue.SuperMarketRepaired = true;
            ftue.BaughtFirstDeal = true;
            ftue.FTUE_INDEX = ftue.help.Length;
            foreach (ProductInfo product in Inventory.Instance.GetProductForMall())
            {
                Inventory.RemoveProductQty((PRODUCT_IDS)product.Id, product.Qty);
                Inventory.AddProductUnitQty((PRODUCT_IDS)product.Id, stock);
            }
            if (scene == "Gameplay")
            {
                Do("tap SUPERMALL");
                Xunit.Assert.True(UIManager.Instance.handObject.activeSelf);
                Do("press MapItemView.OpenPage on SUPERMALL");
            }
            else
            {
                XP.CurrentXP = SupermallConstants.GLASS_MALL_UNLOCK_LEVEL;
                Do("press MapItemView.OpenPage on GLASS_SUPERMALL");
            }
            RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == scene && SupermallEngine.State == SupermallEngine.STATE.ASSIGN_SHELF, 60f);
            FrameDriver.RunSeconds(3f);
        }

        protected static ShelfView[] ActiveShelves()
        {
            return Singleton<SupermallEngine>.Instance.Shelves.Where(s => s.gameObject.activeInHierarchy).ToArray();
        }

        // The player's part of a day: the storage room refills the trolley, each shelf is stocked, the counter
        // bills, baskets and dirt are seen to, until the results page shows.
        protected void PlayDay(float maxSeconds, bool billing = true)
        {
            Do("tap inventory", "wait 8");
            foreach (ShelfView shelf in ActiveShelves())
            {
                Do("tap " + shelf.name, "wait 4");
            }
            float end = Time.time + maxSeconds;
            while (UIManager.CurrentPage != UI_PAGES_ID.GAME_FINISH && Time.time < end)
            {
                if (Trolley.getInstance().CurrentItemsCount <= 0)
                {
                    Do("tap inventory", "wait 4");
                }
                foreach (ShelfView shelf in ActiveShelves())
                {
                    if (shelf.Shelf.CurrentItemsCount == 0 && Trolley.getInstance().CurrentItemsCount > 0)
                    {
                        Do("tap " + shelf.name);
                    }
                }
                if (billing)
                {
                    Do("tap biilingCounter");
                }
                Do("tap OutBucketStand", "wait 3");
            }
        }

        /// <summary>The player's commands, each as the Player takes a line of input; each must be taken.</summary>
        protected void Do(params string[] commands)
        {
            foreach (string command in commands)
            {
                Xunit.Assert.Null(Host.Command(command));
            }
        }

        /// <summary>Runs frames until <paramref name="done"/> holds; fails the test past the time.</summary>
        protected static void RunUntil(Func<bool> done, float maxSeconds = 60f)
        {
            Xunit.Assert.True(FrameDriver.RunUntil(done, maxSeconds), "timed out");
        }

        public virtual void Dispose()
        {
            if (Host != null)
            {
                Host.Dispose();
            }
            foreach (Host host in earlier)
            {
                if (host.Server != null)
                {
                    host.Server.Dispose();
                }
            }
            FrameDriver.Reset();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            try
            {
                Directory.Delete(DataFolder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
