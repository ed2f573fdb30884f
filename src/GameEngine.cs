/*
 * Holds app-wide game state and lifecycle handling. On wake it records or enforces that the map
 * scene has loaded, subscribes to scene loads to track the active scene name, and sets a 60 fps
 * target with screen sleep off. Pausing, resuming and quitting all lead to saveData, which writes
 * each data store in a fixed order. pauseCalled makes quit skip saving when the last pause event
 * was a pause.
 */
using Game;
using SimpleJSON;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameEngine : Singleton<GameEngine>
{
    /// <summary>
    /// Overwritten by OnSceneLoaded after every scene load.
    /// </summary>
    public static string activeScenename = "StoryBoard";

    public static bool MapLoaded;
    private int pCurrentGamePlayLevel;
    public static XPSystemDetail xpDetails;
    private bool pauseCalled;
    public static DateTime pauseTime;
    public static long timeInPause = 0;

    public int CurrentGamePlayLevel
    {
        get
        {
            return pCurrentGamePlayLevel;
        }
        set
        {
            pCurrentGamePlayLevel = value;
        }
    }

    private void Awake()
    {
       
        // Build index 2 is only allowed once the map has loaded in this run; otherwise the map
        // scene is loaded instead. Every other index marks the map as loaded.
        if (Application.loadedLevel == 1)
        {
            MapLoaded = true;
        }
        if (Application.loadedLevel == 2)
        {
            if (!MapLoaded)
            {
                Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.MAP_SCENE_NAME);
            }
        }
        else
        {
            MapLoaded = true;
        }

        SceneManager.sceneLoaded += OnSceneLoaded;
        Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    private void OnApplicationQuit()
    {
		
        JSONObject j = new JSONObject();
        Singleton<CustomAnalytics>.Instance.addHttpRequest(ANALYTICS_STATE.CLOSE_SESSION, j);
        SoundManager.StopAllSound();

        if (!pauseCalled)
        {
            saveData();
        }
    }

    /// <summary>
    /// Lets other code run the same pause handling that Unity triggers.
    /// </summary>
    public void CustomOnApplicationPause(bool hasFocus)
    {
        OnApplicationPause(hasFocus);
    }

    /// <summary>
    /// Unity passes true when the app is paused and false when it resumes.
    /// </summary>
    private void OnApplicationPause(bool hasFocus)
    {
        if (hasFocus)
        {
            // Records the timer reading at the moment of pausing.
            timeInPause = (long)CustomTimer.Time_Since_Start;
        }
        this.pauseCalled = hasFocus;
        if (!Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && !Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME) && !Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME) )
        {
            if (hasFocus)
            {
                Singleton<UiTest>.Instance.Pause();
            }

        }
        // Until loading is complete, the pause flag is left alone and nothing is saved.
        if (!LoadingGame.loadingComplete)
        {
            return;
        }
        if (hasFocus)
        {
            UIManager.Pause = true;
            saveData();
        }
        else
        {
            // On resume, the timer is reset before the data is saved again.
            Util.resetTimeOnPause();
            UIManager.Pause = false;
            saveData();
        }
    }

    public void saveData()
    {
        Game.GameData.Instance.SaveData();
        DemandGenerationDetails.getInstance().saveData();
        SellerManagement.getInstance().saveData();
        PlayerProfile.getInstance().saveData();
        ProductsCountMaintainer.getInstance().saveData();
        TreeSetDataController.getInstacne().saveData();
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        GameEngine.activeScenename = scene.name;
    }
}
