// Stands in for the Unity engine: SceneManager. Scenes are names with build indices; loading one (at the start of
// the next frame) destroys the active scene's objects except those kept by DontDestroyOnLoad, makes the new scene
// active, asks the host to build its objects (HostSceneBuilder), then raises sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private sealed class SceneLoad : AsyncOperation
        {
            public int buildIndex;
        }

        private static readonly string[] sceneNames = { "StoryBoard", "Map", "Gameplay", "GameplayGlass", "FriendsMarket" };
        private static readonly List<SceneLoad> pending = new List<SceneLoad>();
        private static int activeHandle = 1;
        private static int activeBuildIndex;
        private static int nextHandle = 1;

        // The host's part: called with the scene's name once it is active, before sceneLoaded; it creates the scene's objects.
        public static Action<string> HostSceneBuilder;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static int ActiveHandle
        {
            get { return activeHandle; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(sceneNames[activeBuildIndex], activeBuildIndex);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Queue(sceneBuildIndex, false);
        }

        // Progress reaches 0.9 at the next frame; the scene becomes active once allowSceneActivation is true.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Queue(IndexOf(sceneName), true);
        }

        private static int IndexOf(string sceneName)
        {
            return Array.IndexOf(sceneNames, sceneName);
        }

        private static SceneLoad Queue(int buildIndex, bool async)
        {
            if (buildIndex < 0 || buildIndex >= sceneNames.Length)
            {
                Debug.LogError("Scene couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            SceneLoad load = new SceneLoad();
            load.buildIndex = buildIndex;
            load.allowSceneActivation = true;
            if (!async)
            {
                load.progress = 0.9f;
            }
            pending.Add(load);
            return load;
        }

        // At the start of a frame: loads in order, each waiting for its activation.
        internal static void ProcessLoads()
        {
            while (pending.Count > 0)
            {
                SceneLoad load = pending[0];
                if (load.progress < 0.9f)
                {
                    load.progress = 0.9f;
                }
                if (!load.allowSceneActivation)
                {
                    return;
                }
                pending.RemoveAt(0);
                Activate(load.buildIndex);
                load.SetDone();
            }
        }

        private static void Activate(int buildIndex)
        {
            foreach (GameObject go in FrameDriver.AllGameObjects())
            {
                if (!go.destroyed && go.transform.parent == null && go.sceneHandle != Scene.DontDestroyOnLoadHandle)
                {
                    FrameDriver.DestroyNow(go);
                }
            }
            nextHandle++;
            activeHandle = nextHandle;
            activeBuildIndex = buildIndex;
            string sceneName = sceneNames[buildIndex];
            if (HostSceneBuilder != null)
            {
                HostSceneBuilder(sceneName);
            }
            if (sceneLoaded != null)
            {
                // As in Unity, a handler's exception is logged and the frame goes on.
                try
                {
                    sceneLoaded(GetActiveScene(), LoadSceneMode.Single);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // Forgets the loads and the game's sceneLoaded handlers; the host's builder stays.
        internal static void ResetState()
        {
            pending.Clear();
            sceneLoaded = null;
            nextHandle = 1;
            activeHandle = 1;
            activeBuildIndex = 0;
        }
    }
}
