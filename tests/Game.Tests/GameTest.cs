using System;
using System.IO;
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

        protected Host Launch()
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            Host = Host.Start(DataFolder, null, 0);
            return Host;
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
