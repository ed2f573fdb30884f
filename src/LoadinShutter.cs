/*
 * Runs the loading shutter through the integer animator parameter (closed 0, open 1, closing 2)
 * and cycles dots after a loading caption. Start shows the caption and opens the shutter after 2
 * seconds via loadingComplete. closeSupermall sets closing. shutterClosed then loads the map
 * scene, or reloads the current scene when the close was for the win screen.
 */
using Assets.SimpleLocalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadinShutter : Singleton<LoadinShutter>
{
    /// <summary>
    /// Values written to the animator's open parameter.
    /// </summary>
    public static int open = 1;
    public static int closing = 2;
    public static int closed = 0;
    public Animator loadingAnimator;
    public Text loadingText;
    public bool isLoadingActive = true;
    private bool isShutterCloseOnWinSCreen;
    /// <summary>
    /// Dot counter; it wraps at maxCount.
    /// </summary>
    private int count;
    private int maxCount = 100;

    public int getLoadingState()
    {
        return loadingAnimator.GetInteger(SupermallConstants.open);
    }
	void Start () {
        isLoadingActive = true;
        loadingText.gameObject.SetActive(true);
        // Started by name so the StopCoroutine("TextChanger") calls can stop it.
        StartCoroutine("TextChanger", SupermallConstants.Opening_Market);
        Invoke("loadingComplete", 2.0f);
        loadingAnimator.SetInteger(SupermallConstants.open, closed);
    }
    public void shutterOPenCompleted()
    {
        isLoadingActive = false;
    }
    public void closeTextEnable()
    {
        isLoadingActive = true;
        loadingText.gameObject.SetActive(true);
        // The win-screen flag picks the caption: Loading_Map normally, Opening_Market for a
        // win-screen close.
        if (!isShutterCloseOnWinSCreen)
        {
            StartCoroutine("TextChanger", SupermallConstants.Loading_Map);
        }
        else
        {
            StartCoroutine("TextChanger", SupermallConstants.Opening_Market);
        }
    }
    public void closeSupermall(bool _isShutterCloseOnWinSCreen = false)
    {
        isShutterCloseOnWinSCreen = _isShutterCloseOnWinSCreen;
        loadingAnimator.SetInteger(SupermallConstants.open, closing);
    }
    public void shutterClosed()
    {
        isLoadingActive = true;
        // The normal close resets the animator to closed, stops the caption and the supermarket
        // music, and loads the map scene.
        if (!isShutterCloseOnWinSCreen)
        {
            loadingAnimator.SetInteger(SupermallConstants.open, closed);
            StopCoroutine("TextChanger");
            SoundManager.Stop(SOUND.SUPERMARKET_BG);
            Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.MAP_SCENE_NAME);
        }
        else
        {
            // A win-screen close reloads the current scene.
            Singleton<SceneLoader>.Instance.LoadScene(Util.getCurrentSceneName());
        }
    }
    public void loadingComplete()
    {
        loadingAnimator.SetInteger(SupermallConstants.open, open);
        loadingText.gameObject.SetActive(false);
        StopCoroutine("TextChanger");
    }
    /// <summary>
    /// Shows one, two or three dots in turn every 0.3 seconds until the caption is hidden.
    /// </summary>
    IEnumerator TextChanger(string messege)
    {
        loadingText.font = Localise.getFont();
        while (loadingText.gameObject.activeSelf)
        {
            count++;
            // 100 is not a multiple of 3, so the count 99 (mod 0) is followed by 0 (mod 0) and "."
            // shows twice in a row.
            if (count >= maxCount) count = 0;
            int mod = count % 3;
            switch (mod)
            {
                case 0:
                    loadingText.text = Util.AppendString(messege, LocalizationManager.getKritidevString("."));
                    break;
                case 1:
                    loadingText.text = Util.AppendString(messege , LocalizationManager.getKritidevString(".."));
                    break;
                case 2:
                    loadingText.text = Util.AppendString(messege , LocalizationManager.getKritidevString("..."));
                    break;
                default:
                    break;
            }
            yield return new WaitForSeconds(0.3f);
        }
        yield return null;
    }
}
