/*
 * LoadScene starts one asynchronous scene load at a time, with activation held back. While the map
 * scene loads for the first time, each tick raises LoadingGame's percent by one. Once loading
 * reaches 0.9 the percent is set to 10, there is a half-second pause, and then activation is
 * allowed. The busy flag is cleared once the load is done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : Singleton<SceneLoader>
{
    private string sceneToLoad;
    private bool loadingSCene;

    public bool LoadingScene
    {
        get { return loadingSCene; }
    }

    public void LoadScene(string scene)
    {
        // A request made while a load is running is ignored, not queued.
        if (!loadingSCene)
        {
            loadingSCene = true;
            sceneToLoad = scene;
            StartCoroutine(LoadNewScene());
        }
    }

    /// <summary>
    /// This function loads a new scene async.  
    /// The player waits until the scene load is complete.
    /// </summary>
    /// <returns>The new scene.</returns>
    private IEnumerator LoadNewScene()
    {
        Application.backgroundLoadingPriority = ThreadPriority.High;
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneToLoad);
        async.priority = 0;
        // With activation held back, Unity stops progress at 0.9 and isDone stays false until
        // activation is allowed, so the 0.9 branch is how the loop ends.
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            if (async.progress >= 0.9f) //as suggested by unity docs
            {
                if (sceneToLoad.Equals(SupermallConstants.MAP_SCENE_NAME))
                {
                    if (FtueManager.isLoadingForTheFirstTime)
                    {
                        LoadingGame.Instance.Percent = 10;
                    }
                    yield return new WaitForSeconds(0.5f);
                }
                async.allowSceneActivation = true;
            }
            else
            {
                if (sceneToLoad.Equals(SupermallConstants.MAP_SCENE_NAME))
                {
                    if (FtueManager.isLoadingForTheFirstTime)
                    {
                        LoadingGame.Instance.Percent++;
                    }
                }
            }

            // Each tick lasts at least one frame, so the percent rises at most once per frame.
            yield return new WaitForSeconds(0.01f);
        }
        loadingSCene = false;
        yield return null;
    }
}
