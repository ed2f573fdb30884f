// Stands in for the Unity engine: Application, the player's settings and paths (persistentDataPath from GAME_DATA).
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        // The folder named by GAME_DATA, else PlayerData in the working folder; made when first asked for.
        public static string persistentDataPath
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Directory.GetCurrentDirectory(), "PlayerData");
                }
                folder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        // The game is an Android build.
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        // The build's settings: its version and its store identifier.
        public static string version
        {
            get { return "1.0"; }
        }

        public static string identifier
        {
            get { return "com.fenvotro.supermarket"; }
        }

        // The game runs in play mode, never in the editor.
        public static bool isPlaying
        {
            get { return true; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static int loadedLevel
        {
            get { return SceneManager.GetActiveScene().buildIndex; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            FrameDriver.Quit();
        }
    }
}
