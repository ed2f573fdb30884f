/*
 * Drives the game end to end through the start of play: first and later launches, server failures,
 * saving and restoring progress, language, sound and notification settings, and the tutorial
 * steps. Each test launches the Player host and advances frames with RunUntil or FrameDriver until
 * a condition holds. It sends text commands through Do ("press", "tap", "drag", "wait", "type")
 * and asserts on game singletons, PlayerPrefs, the server's user records and the files in the data
 * folder. Relaunch and NewLaunch end the running host and start another, and NewProcess clears
 * static state in between so the next start loads only from files and the server. Dispose then
 * stops any extra server and deletes the second device's folder.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start: launch and intro, save and restore, language, settings, tutorial.</summary>
    public class J01_J05_Start : GameTest
    {
        /// <summary>
        /// Server started by the unreachable-server test on the port the game was first pointed at;
        /// held here so Dispose stops it even if the test fails after starting it.
        /// </summary>
        private GameServer.Server restarted;

        /// <summary>
        /// Exact match on the active scene's name, e.g. "StoryBoard" while the game is held at the
        /// start or "Gameplay" once the supermarket opens.
        /// </summary>
        private static bool InScene(string name)
        {
            return SceneManager.GetActiveScene().name == name;
        }

        // The game quits, and starts again on that data folder against the same server.
        private void Relaunch(string folder, Action beforeStart = null)
        {
            // The running game quits first, so beforeStart sees what the quit wrote to disk and
            // can reset statics before the new host reads them.
            FrameDriver.Quit();
            if (beforeStart != null)
            {
                beforeStart();
            }
            // The old host stays in earlier, and earlier[0] is the first host ever started, so
            // after any number of relaunches the new game still talks to that first host's server.
            earlier.Add(Host);
            Host = Player.Host.Start(folder, earlier[0].ServerUrl, 0);
        }

        public override void Dispose()
        {
            // Base cleanup runs first; the extra server and the second device's folder come after
            // it.
            base.Dispose();
            if (restarted != null)
            {
                restarted.Dispose();
            }
            // Directory.Delete throws DirectoryNotFoundException, a kind of IOException, when no
            // test made the folder, so that case ends quietly here.
            try
            {
                System.IO.Directory.Delete(OtherDevice, true);
            }
            catch (System.IO.IOException)
            {
            }
        }

        private string OtherDevice
        {
            // A sibling of the data folder, e.g. ".../data" gives ".../data-other", used as the
            // second device's storage in J02.
            get { return DataFolder + "-other"; }
        }

        private string Saved(string folder, string file)
        {
            // Reads the whole saved file as text; throws if the game has not written it yet.
            return System.IO.File.ReadAllText(System.IO.Path.Combine(folder, file));
        }

        // ---- J01 launch and intro ----

        [Fact]
        public void J01_LaunchPlaysTheStoryAndLoadsTheMap()
        {
            Launch();
            // Waits at most 60 seconds for the story to reach the avatar choice.
            RunUntil(() => StoryHandler.Instance != null && StoryHandler.Instance.state == STORY_STATE.SELECT_AVTAR, 60f);
            Assert.Null(GameObject.Find("FenvotroLogoHandler"));
            // The first launch counts 1; the second-launch test expects 2.
            Assert.Equal(1, PlayerPrefs.GetInt("launchCount", 0));
            Assert.Contains(SupermallConstants.story_2_3, StoryHandler.Instance.secondDialogue.txt.text);
            // Before an avatar is chosen the server holds no user other than ID "1", so the new
            // player is not registered yet.
            Assert.DoesNotContain(ServerState.Users.Values, u => u.UserID != "1");

            Do("press StoryHandler.SelectAvtar 1");
            RunUntil(() => StoryHandler.Instance.languageSelect.activeSelf, 10f);
            // Avatar 1 is stored as 1 and read back below as AVTAR_ID.BOY, both in game data and
            // on the server.
            Assert.Equal(1, PlayerPrefs.GetInt("avtarID", 0));
            Do("press LanguageSelectionHandler.Use");
            RunUntil(MapRunning, 120f);
            // Five more seconds on the map before the server is searched for the new profile.
            FrameDriver.RunSeconds(5f);

            string id = PlayerProfile.getInstance().UserID;
            Assert.NotNull(ServerState.FindUser(id));
            Assert.Equal(AVTAR_ID.BOY, Game.GameData.AvtarID);
            Assert.Equal((int)AVTAR_ID.BOY, ServerState.FindUser(id).AvtarId);
        }

        [Fact]
        public void J01_SecondLaunchSkipsTheStory()
        {
            Launch();
            // The first launch only gets as far as the story's first text before the quit.
            RunUntil(() => StoryHandler.Instance.firstDialgue.txt.text.Length > 0, 60f);
            Relaunch(DataFolder);
            bool typed = false;
            RunUntil(() =>
            {
                // The |= keeps the flag set once any frame shows story text, so a dialogue that
                // appears and vanishes before the map still fails the test.
                typed |= StoryHandler.Instance != null && StoryHandler.Instance.firstDialgue.txt.text.Length > 0;
                return MapRunning();
            }, 60f);
            Assert.False(typed);
            Assert.Equal(2, PlayerPrefs.GetInt("launchCount", 0));
        }

        [Fact]
        public void J01_ServerUnreachableShowsConnectionErrorAndRetryGoesOn()
        {
            LaunchedBefore(DataFolder);
            // Binding to port 0 lets the OS choose a free port; stopping the listener leaves that
            // port closed, so the game's requests to it fail to connect.
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Host = Player.Host.Start(DataFolder, "http://127.0.0.1:" + port + "/", 0);
            RunUntil(() => StoryHandler.Instance.connectionerrorPopup.gameObject.activeSelf, 60f);
            // InternetLost is true for a failed connection; the maintenance test expects false on
            // the same popup.
            Assert.True(StoryHandler.Instance.connectionerrorPopup.InternetLost);
            Assert.True(InScene("StoryBoard"));

            // A server now listens on the very port the game was given, so the retry on OK reaches
            // it and the start goes on to the map.
            restarted = GameServer.Server.Start(port);
            Do("press ConnectionErrorPopup.OkClicked");
            // The popup hides at once on OK, before any frame runs.
            Assert.False(StoryHandler.Instance.connectionerrorPopup.gameObject.activeSelf);
            RunUntil(MapRunning, 60f);
        }

        [Fact]
        public void J01_HigherServerVersionShowsForceUpdate()
        {
            LaunchedBefore(DataFolder);
            Launch();
            Host.Server.Api.State.Version = "2.0";
            RunUntil(() => StoryHandler.Instance.forceUpdatePopup.gameObject.activeSelf, 60f);
            // Ten extra seconds after the popup show that the force update keeps the game on
            // StoryBoard rather than only delaying it.
            FrameDriver.RunSeconds(10f);
            Assert.True(InScene("StoryBoard"));
        }

        [Fact]
        public void J01_ServerMaintenanceHoldsTheStartAndOddConfigValuesDoNot()
        {
            LaunchedBefore(DataFolder);
            Launch();
            Host.Server.Api.State.Config["serverMaintainance"] = true;
            RunUntil(() => StoryHandler.Instance.connectionerrorPopup.gameObject.activeSelf, 60f);
            // False here marks maintenance rather than a lost connection, on the same popup the
            // unreachable-server test uses.
            Assert.False(StoryHandler.Instance.connectionerrorPopup.InternetLost);
            // Five more seconds show that maintenance holds the start in StoryBoard.
            FrameDriver.RunSeconds(5f);
            Assert.True(InScene("StoryBoard"));

            // Over: a version the game can't read as a number and empty numbers don't hold the start or zero the defaults.
            Host.Server.Api.State.Config["serverMaintainance"] = false;
            Host.Server.Api.State.Version = "1.0.1";
            Host.Server.Api.State.Config["bladeCost"] = "";
            Host.Server.Api.State.Config["FIRST_SELLER_PACK_QTY"] = "";
            Do("press ConnectionErrorPopup.OkClicked");
            RunUntil(MapRunning, 60f);
            // BladeCost 5 and FIRST_SELLER_PACK_QTY 13 are expected to survive the empty strings
            // sent for them above.
            Assert.Equal(5, Inventory.BladeCost);
            Assert.Equal(13, SellerProduct.FIRST_SELLER_PACK_QTY);
        }

        [Fact]
        public void J01_BlockedProfileShowsBlockedPopup()
        {
            LaunchToMap();
            GameServer.User me = ServerState.FindUser(PlayerProfile.getInstance().UserID);
            // The flag and message are set on the server's user record, which the relaunch reads.
            me.Blocked = true;
            me.BlockedMessage = "Blocked for a test";
            Relaunch(DataFolder);
            RunUntil(() => StoryHandler.Instance != null && StoryHandler.Instance.blockedPopup.gameObject.activeSelf, 60f);
            // The server's message is shown word for word.
            Assert.Equal("Blocked for a test", StoryHandler.Instance.blockedPopup.messege.text);
            // Ten more seconds prove the block keeps the game on StoryBoard.
            FrameDriver.RunSeconds(10f);
            Assert.True(InScene("StoryBoard"));
        }

        // ---- J02 save and restore progress ----

        // What a new process starts with: nothing of the farm or the profile in memory.
        private static void NewProcess()
        {
            // Coins start at 0 as in a fresh process, so any coin value seen after the next start
            // came from a save.
            XP.Coins = 0f;
            Game.GameData.setInstance(null);
            MapInfo.setInstanceToNull();
            Inventory.SetInstanceToNull();
            // PlayerProfile's instance is a private static, so reflection clears it; otherwise the
            // old profile object would carry over into the next run.
            typeof(PlayerProfile).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // Util's private startMillis goes back to -1 along with the other statics.
            typeof(Util).GetField("startMillis", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, -1L);
        }

        // The Player quits (if running) and starts again as a new process, its server stand-in kept in the state file.
        private void NewLaunch(string serverState)
        {
            // The null check lets NewLaunch start the first game as well as restart a running one.
            if (Host != null)
            {
                Host.Dispose();
            }
            NewProcess();
            // The null URL and the cleared GAME_SERVER_URL leave the server to the host, whose
            // state goes to the serverState file and so survives each NewLaunch.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            Host = Player.Host.Start(DataFolder, null, 0, serverState);
            RunUntil(MapRunning, 120f);
        }

        [Fact]
        public void J02_SaveOnQuitNewerThanTheServerStaysLocal()
        {
            LaunchToMap();
            // 4321 coins are uploaded to the server; afterwards the local value drops to 99, so
            // the two copies differ.
            XP.Coins = 4321f;
            HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA);
            GameServer.User me = ServerState.FindUser(PlayerProfile.getInstance().UserID);
            // Waits up to 30 seconds for the server to store the upload.
            RunUntil(() => me.Storage != null, 30f);
            XP.Coins = 99f;
            // One second for the game to run with 99 coins before it quits.
            FrameDriver.RunSeconds(1f);
            Relaunch(DataFolder, NewProcess);
            // The quit wrote 99 coins to gameData.txt before the new process starts.
            Assert.Contains("\"coins\":99,", Saved(DataFolder, "gameData.txt"));
            RunUntil(MapRunning, 120f);
            // The newer local save wins: 99, not the server's 4321, since the server's save time
            // is older than the profile's, as the next line checks.
            Assert.Equal(99f, XP.Coins);
            Assert.True(me.LastSavedTime < PlayerProfile.getInstance().LastSavedTime);
        }

        [Fact]
        public void J02_ProgressAfterALaunchWithALongWaitStays()
        {
            // The server state file sits in the data folder, so every NewLaunch here reuses the
            // same server records.
            string serverState = DataFolder + "/server.json";
            LaunchedBefore(DataFolder);
            NewLaunch(serverState);
            // Setting the index past the last help step ends the tutorial, so taps are no longer
            // limited to the object a step points at.
            FtueManager.Instance.FTUE_INDEX = FtueManager.Instance.help.Length;
            // A long wait (game time runs far ahead of the wall clock), then a field built: the save is uploaded.
            Do("wait 300", "press UIManager.ShowPage PLANT_FACTORY", "press PlantFactoryUI.CreateFacory 1", "press MapEngine.EditOk", "wait 3");
            // The field built after the long wait made the game upload its storage.
            Assert.NotNull(ServerState.FindUser(PlayerProfile.getInstance().UserID).Storage);

            // The next launch buys Sam's shipment, uploads nothing; the one after still has it.
            NewLaunch(serverState);
            Do("tap MARKET", "wait 3", "press SellerShipmentPackagesUI.BuyPackages on Package0", "wait 5");
            // One shipment bought in this launch.
            Assert.Equal(1, Game.GameData.TotalShipenetsPurchased);
            NewLaunch(serverState);
            // After another new process the purchase still counts once, though the server's stored
            // copy dates from before it.
            Assert.Equal(1, Game.GameData.TotalShipenetsPurchased);
        }

        [Fact]
        public void J02_SaveOnPauseAndRestoreOnAnotherDevice()
        {
            LaunchToMap();
            XP.Coins = 4321f;
            // Pausing makes the game write gameData.txt at once, checked while still paused.
            FrameDriver.Pause(true);
            Assert.Contains("\"coins\":4321", Saved(DataFolder, "gameData.txt"));
            FrameDriver.Pause(false);

            HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA);
            GameServer.User me = ServerState.FindUser(PlayerProfile.getInstance().UserID);
            RunUntil(() => me.Storage != null, 30f);
            // The server keeps the save as Base64 under gameData/data; decoding gives compressed
            // bytes, which UnzipData turns back into the JSON text.
            byte[] blob = Convert.FromBase64String((string)me.Storage["gameData"]["data"]);
            Assert.Contains("\"coins\":4321", HttpRequestHandler.UnzipData(blob));

            // The other device knows the player (the profile as it was uploaded) and nothing of the farm.
            System.IO.Directory.CreateDirectory(OtherDevice);
            // Only the profile file is copied, so the other device knows the player but has no
            // farm save of its own.
            System.IO.File.Copy(System.IO.Path.Combine(DataFolder, "PlayerProfile.txt"), System.IO.Path.Combine(OtherDevice, "PlayerProfile.txt"));
            Relaunch(OtherDevice, () =>
            {
                LaunchedBefore(OtherDevice);
                // A new process: nothing of the farm in memory, the profile read from its file.
                NewProcess();
            });
            RunUntil(MapRunning, 120f);
            // Same user ID as on the first device.
            Assert.Equal(me.UserID, PlayerProfile.getInstance().UserID);
            // The 4321 coins came from the server's storage, since the other folder had no farm
            // save.
            Assert.Equal(4321f, XP.Coins);
            // Once loaded, the restored farm is written to the other device's own gameData.txt.
            Assert.Contains("\"coins\":4321", Saved(OtherDevice, "gameData.txt"));
        }

        // ---- J03 language ----

        // The settings page (a HUD button), then its language button.
        private void OpenLanguagePage()
        {
            Do("press UIManager.ShowPage settings", "press SettingsHandler.chooselanguageClicked");
            // The language page must be showing before a test presses on it.
            Assert.True(LanguageSelectionHandler.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void J03_HindiIsSavedAndTakesTheHindiFont()
        {
            LaunchToMap();
            OpenLanguagePage();
            Do("press LanguageSelectionHandler.selectLanguage Hindi");
            // Selecting only moves the tick; nothing is saved until Use.
            Assert.True(LanguageSelectionHandler.Instance.HindiTick.gameObject.activeSelf);
            Assert.False(LanguageSelectionHandler.Instance.EnglishTick.gameObject.activeSelf);
            Do("press LanguageSelectionHandler.Use");

            Assert.False(LanguageSelectionHandler.Instance.gameObject.activeSelf);
            // Use saves "Hindi" under the "lang" key and makes it LocalizationManager's language.
            Assert.Equal("Hindi", PlayerPrefs.GetString("lang"));
            Assert.Equal("Hindi", Assets.SimpleLocalization.LocalizationManager.Language);
            Assert.NotNull(Assets.SimpleLocalization.Localise.Instance.hindiFont);
            // getFont now returns the Hindi font, and it differs from the English one.
            Assert.Same(Assets.SimpleLocalization.Localise.Instance.hindiFont, Assets.SimpleLocalization.Localise.getFont());
            Assert.NotSame(Assets.SimpleLocalization.Localise.getEnglishFont(), Assets.SimpleLocalization.Localise.getFont());
        }

        [Fact]
        public void J03_UnknownLanguageFallsBackToEnglish()
        {
            LaunchToMap();
            OpenLanguagePage();
            // "Klingon" is not one of the game's languages, so the English tick stays set and
            // English is saved.
            Do("press LanguageSelectionHandler.selectLanguage Klingon");
            Assert.True(LanguageSelectionHandler.Instance.EnglishTick.gameObject.activeSelf);
            Do("press LanguageSelectionHandler.Use");
            Assert.Equal("English", PlayerPrefs.GetString("lang"));
            Assert.Equal("English", Assets.SimpleLocalization.LocalizationManager.Language);
            Assert.Same(Assets.SimpleLocalization.Localise.getEnglishFont(), Assets.SimpleLocalization.Localise.getFont());
        }

        // ---- J04 settings ----

        private static void AssertMuted(SOUND_TYPE type, bool muted)
        {
            int count = 0;
            foreach (Sound sound in SoundManager.Instance.Sounds)
            {
                if (sound.type == type)
                {
                    // Every sound of the type must match, not only the first.
                    Assert.Equal(muted, sound.source.mute);
                    count++;
                }
            }
            // At least one sound of the type must exist; otherwise a loop with no match would pass
            // without checking anything.
            Assert.True(count > 0);
        }

        // The map, then the settings page by its HUD button.
        private SettingsHandler LaunchToSettings()
        {
            LaunchToMap();
            Do("press UIManager.ShowPage settings");
            Assert.Equal(UI_PAGES_ID.settings, UIManager.CurrentPage);
            // FindObjectOfType returns the first active SettingsHandler, the page just shown.
            return (SettingsHandler)UnityEngine.Object.FindObjectOfType(typeof(SettingsHandler));
        }

        [Fact]
        public void J04_MusicAndSoundTogglesMuteByType()
        {
            SettingsHandler settings = LaunchToSettings();

            Do("press SettingsHandler.musicToggle");
            // The fallback is the opposite of the expected value (1 here, 0 at the later check),
            // so a key that was never written fails.
            Assert.Equal(0, PlayerPrefs.GetInt("musicOn", 1));
            AssertMuted(SOUND_TYPE.MUSIC, true);
            AssertMuted(SOUND_TYPE.SFX, false);
            // The music button shows its off sprite.
            Assert.Same(settings.musicOff, settings.music.sprite);

            Do("press SettingsHandler.soundToggle");
            Assert.Equal(0, PlayerPrefs.GetInt("soundOn", 1));
            // The sound toggle mutes the effects while music stays muted from before.
            AssertMuted(SOUND_TYPE.SFX, true);

            Do("press SettingsHandler.musicToggle");
            Assert.Equal(1, PlayerPrefs.GetInt("musicOn", 0));
            // Turning music back on unmutes only music; effects stay muted from the sound toggle.
            AssertMuted(SOUND_TYPE.MUSIC, false);
            AssertMuted(SOUND_TYPE.SFX, true);
            Assert.Same(settings.musicOn, settings.music.sprite);
        }

        [Fact]
        public void J04_NotificationsOffAndLoginsRefused()
        {
            SettingsHandler settings = LaunchToSettings();
            // Notifications start on.
            Assert.True(LocalNotificationManager.Instance.Notification);

            Do("press SettingsHandler.toggleNotification");
            Assert.False(LocalNotificationManager.Instance.Notification);
            // The fallback of 1 makes a never-written key fail the check for 0.
            Assert.Equal(0, PlayerPrefs.GetInt("Notification", 1));
            Assert.Same(settings.notificationOff, settings.notificationImage.sprite);

            // Google Play answers "not signed in": its button still offers to connect (Facebook's sign-in: J39).
            Do("press SettingsHandler.googlePlayClicked", "wait 2");
            // isUserLoginCanceled goes to 1 after the refused sign-in; the -1 fallback fails if it
            // was never written.
            Assert.Equal(1, PlayerPrefs.GetInt("isUserLoginCanceled", -1));
            // The button keeps the Google Play label, since no account connected.
            Assert.Equal(SupermallConstants.Google_Play, settings.googleText.text);
            Do("press SettingsHandler.rateUsClicked", "press SettingsHandler.close");
            // Close hides the settings page.
            Assert.False(settings.gameObject.activeSelf);
        }

        // ---- J05 tutorial ----

        // The hero's next button, at the step it ends.
        private void Next(int step)
        {
            // Checks the step before pressing, so a test fails at the step that went wrong rather
            // than later.
            Assert.Equal(step, FtueManager.Instance.FTUE_INDEX);
            Do("press CharactorHelpUIHandler.onNextClicked", "wait 1");
        }

        [Fact]
        public void J05_TutorialStepsToTheFirstDayAndSurvivesARestart()
        {
            LaunchToMap();
            FtueManager ftue = FtueManager.Instance;
            // The hero's help is showing as soon as a new player reaches the map.
            Assert.True(CharactorHelpUIHandler.Instance.isActive());

            // The hero has the old market renovated.
            Next(0);
            Assert.Equal(1, ftue.FTUE_INDEX);
            // Tapping the old market renovates it and moves the tutorial from 1 to 2.
            Do("tap SUPERMALL", "wait 3");
            Assert.Equal(2, ftue.FTUE_INDEX);
            Assert.True(ftue.SuperMarketRepaired);
            Next(2);

            // Sam speaks, then points at his market.
            for (int step = 3; step < 7; step++)
            {
                // Four presses of Sam's button take steps 3 to 6, with the popup showing at each.
                Assert.Equal(step, ftue.FTUE_INDEX);
                Assert.True(SamPopupHandler.Instance.gameObject.activeSelf);
                Do("press SamPopupHandler.buttonPressed", "wait 1");
            }
            Assert.Equal(7, ftue.FTUE_INDEX);
            Assert.False(SamPopupHandler.Instance.gameObject.activeSelf);
            // At 7 the popup is gone and the hand points at the market.
            Assert.True(ftue.Hand.activeSelf);

            // The step and the renovation come back after a restart.
            Relaunch(DataFolder, NewProcess);
            RunUntil(MapRunning, 120f);
            FrameDriver.RunSeconds(2f);
            // Taken afresh after the restart, so the checks read the state the new game loaded.
            ftue = FtueManager.Instance;
            Assert.Equal(7, ftue.FTUE_INDEX);
            Assert.True(ftue.SuperMarketRepaired);
            // The first deal is still to come at step 7.
            Assert.False(ftue.BaughtFirstDeal);
            Assert.True(ftue.Hand.activeSelf);

            // The first deal at Sam's market.
            Do("tap MARKET", "wait 1");
            Assert.Equal(UI_PAGES_ID.SELLER_SHOP, UIManager.CurrentPage);
            int before = Inventory.Instance.totalItems();
            Do("press SellerShipmentPackagesUI.BuyPackages on Package0", "wait 1");
            // Buying Sam's first package moves the tutorial to 8 and adds goods to the inventory.
            Assert.Equal(8, ftue.FTUE_INDEX);
            Assert.True(ftue.BaughtFirstDeal);
            Assert.True(Inventory.Instance.totalItems() > before);
            Assert.True(CharactorHelpUIHandler.Instance.isActive());

            // The shop closes by itself; out of the market, the play button opens the supermarket for its first day.
            Assert.Equal(UI_PAGES_ID.MARKETPLACE, UIManager.CurrentPage);
            Do("press MarketUI.Close", "press MapItemView.OpenPage on SUPERMALL");
            // The supermarket page loads the Gameplay scene.
            RunUntil(() => InScene("Gameplay"), 60f);
            Assert.Equal(9, FtueManager.Instance.FTUE_INDEX);
            Assert.False(FtueManager.Instance.isHelpComplete());
            // The step is saved as "ftI":9 in gameData.txt.
            Assert.Contains("\"ftI\":9", Saved(DataFolder, "gameData.txt"));
        }

        // The input popup's icon (its panel and place, "Panel2/2") pressed, dragged onto the map item and let go.
        private void DragIcon(string icon, string item)
        {
            // Select, drag and deselect in one Do, then two seconds for the result; "Panel2/1"
            // picks the first of a panel of two icons.
            Do("press InputIconDetails.SelectIcon on " + icon, "drag " + icon + " " + item, "press InputIconDetails.DeselectIcon on " + icon, "wait 2");
        }

        [Fact]
        public void J05_TutorialFarmStepsToTheEnd()
        {
            LaunchToMap();
            FtueManager ftue = FtueManager.Instance;
            // The new map holds the wheat of the first level, what the cows are fed with at step 12.
            Assert.Equal(3, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            // A save at step 9: the market renovated, Sam's first deal bought, the first day over.
            ftue.SuperMarketRepaired = true;
            ftue.BaughtFirstDeal = true;
            ftue.FTUE_INDEX = 9;
            ftue.showCurrentHelp();
            FrameDriver.RunSeconds(1f);
            // Next(9) moves the tutorial on to 10.
            Next(9);

            // 10-16: a cowshed built (the tutorial's build button) and dragged to a free spot, opened, the cows fed,
            // the milk job skipped, the milk collected.
            Do("press PlantFactoryUI.CreateFacory 2", "drag COWSHED [33,22]", "press MapEngine.EditOk", "wait 3");
            // The drag moved the building, not the map.
            MapItem cowshed = MapEngine.Instance.getItemsOfType((int)FACTORY_TYPE.COWSHED).Values.Single().Item;
            // Row and column are compared as arrays, so a mismatch shows both numbers.
            Assert.Equal(new[] { 33, 22 }, new[] { cowshed.MapItemPositionRow, cowshed.MapItemPositionCol });
            Do("tap COWSHED", "wait 1.5");
            Assert.Equal(11, ftue.FTUE_INDEX);
            Do("tap COWSHED", "wait 1.5");
            DragIcon("Panel2/2", "COWSHED");
            // Feeding took 2 of the 3 wheat: 3 - 2 = 1.
            Assert.Equal(1, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);
            int milk = Inventory.GetProduct(PRODUCT_IDS.MILK).Qty;
            Do("tap COWSHED", "wait 1.5");
            // Opening the fed cowshed reaches step 14.
            Assert.Equal(14, ftue.FTUE_INDEX);
            // Skip ends the milk job at once, then another tap opens the cowshed for collection.
            Do("press ShowTimeUI.Skip", "wait 1", "tap COWSHED", "wait 1.5");
            DragIcon("Panel2/1", "COWSHED");
            Assert.True(Inventory.GetProduct(PRODUCT_IDS.MILK).Qty > milk);
            Next(17);

            // 18-24: a field built, wheat planted over the free fields, skipped field by field, cut with the sickle.
            Do("press PlantFactoryUI.CreateFacory 1", "drag FARM#4 [26,19]", "press MapEngine.EditOk", "wait 3");
            // The built field is the fourth, so the map held three before.
            Assert.Equal(4, MapEngine.Instance.getItemsOfType((int)FACTORY_TYPE.FARM).Count);
            // One pick of the seed icon, then a drag over each field in turn, plants all four.
            Do("tap FARM#1", "wait 1.5", "press InputIconDetails.SelectIcon on Panel1/1");
            for (int field = 1; field <= 4; field++)
            {
                Do("drag Panel1/1 FARM#" + field, "wait 1");
            }
            Do("press InputIconDetails.DeselectIcon on Panel1/1");
            Do("tap FARM#1", "wait 1.5");
            Assert.Equal(22, ftue.FTUE_INDEX);
            // Skips until the step moves on or the timer page closes, one field per press, however
            // many fields are still growing.
            while (ftue.FTUE_INDEX == 22 && ShowTimeUI.Instance.isActive())
            {
                Do("press ShowTimeUI.Skip", "wait 1");
            }
            int wheat = Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty;
            // Panel0/1 is the sickle; dragging it over the four fields harvests each.
            Do("tap FARM#1", "wait 1.5", "press InputIconDetails.SelectIcon on Panel0/1");
            for (int field = 1; field <= 4; field++)
            {
                Do("drag Panel0/1 FARM#" + field, "wait 1");
            }
            Do("press InputIconDetails.DeselectIcon on Panel0/1");
            // The four fields add 4 wheat to the count taken before.
            Assert.Equal(wheat + 4, Inventory.GetProduct(PRODUCT_IDS.WHEAT).Qty);

            // 25-28: the cows fed again; their job skipped (the skip is no step now), the milk collected.
            Do("tap COWSHED", "wait 1.5");
            DragIcon("Panel2/2", "COWSHED");
            Do("tap COWSHED", "wait 1.5", "press ShowTimeUI.Skip", "wait 1");
            // After the skip the step is 28, ready for the milk collection.
            Assert.Equal(28, ftue.FTUE_INDEX);
            milk = Inventory.GetProduct(PRODUCT_IDS.MILK).Qty;
            Do("tap COWSHED", "wait 1.5");
            DragIcon("Panel2/1", "COWSHED");
            Assert.True(Inventory.GetProduct(PRODUCT_IDS.MILK).Qty > milk);

            // 29, 30: the apples, once ripe, collected with the basket.
            MapItemView tree = MapEngine.Instance.getItemsOfType((int)FACTORY_TYPE.APPLE_TREE).Values.First();
            // One-second frames let the apple tree ripen within the 3600-second limit; 0.1 is
            // restored after.
            FrameDriver.DeltaTime = 1f;
            RunUntil(() => tree.Item.State == FactoryDetails.STATE_ITEM_READY, 3600f);
            FrameDriver.DeltaTime = 0.1f;
            int apples = Inventory.GetProduct(PRODUCT_IDS.APPLE).Qty;
            // Panel0/1 here is the basket for the ripe apples.
            Do("tap APPLE_TREE", "wait 1.5");
            DragIcon("Panel0/1", "APPLE_TREE");
            Assert.True(Inventory.GetProduct(PRODUCT_IDS.APPLE).Qty > apples);

            // 31-33: the hero names the market (typed in its name field) and shows the organic goods; 34: the play
            // button, the tutorial's end.
            Next(31);
            // Types the market's name into the help panel's input field.
            Do("type CharactorHelpUIHandler/inputField \"Green Corner\"");
            Next(32);
            // The typed name becomes XP.Name after the next button.
            Assert.Equal("Green Corner", XP.Name);
            Next(33);
            Assert.Equal(34, ftue.FTUE_INDEX);
            // From 34 the play button ends the tutorial and loads Gameplay.
            Do("press MapItemView.OpenPage on SUPERMALL");
            Assert.True(ftue.isHelpComplete());
            RunUntil(() => InScene("Gameplay"), 60f);
        }
    }
}
