/*
 * Opens and closes the scene's UI pages. Each page is a GameObject in `pages`, at the index of its
 * UI_PAGES_ID; ShowPage activates it and makes it the current page, HidePage deactivates it and
 * the page opened before it (if still open) becomes current again. While any page is open the UI
 * is active, so taps do not reach the map or the market behind it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : Singleton<UIManager>
{
    // The scene's pages by (int)UI_PAGES_ID; an id the scene has no page for is left empty.
    public GameObject[] pages;
    public GameObject LevelUpPopUp;
    public GameObject adsPopUp;
    public GameObject editMode;
    public GameObject infoButton;
    // The play button that takes the player from the map into the market.
    public GameObject playButton;
    // The hands pointing the player at the supermarket and at the glass supermarket.
    public GameObject handObject;
    public GameObject handGlassSupermall;

    public static UI_PAGES_ID CurrentPage = UI_PAGES_ID.NONE;
    public static bool isUIActive;
    public static bool Pause;
    public static bool disableHud;

    // Open pages, the last opened at the end.
    private static List<UI_PAGES_ID> openPages = new List<UI_PAGES_ID>();

    private const string ADS_POPUP_SHOWN = "adsPopupShown";

    // A new scene's pages start closed: the pages of the scene before are gone with it.
    void Awake()
    {
        openPages.Clear();
        CurrentPage = UI_PAGES_ID.NONE;
        isUIActive = false;
    }

    public static void ShowPage(UI_PAGES_ID id)
    {
        // An id the scene has no page for (the supermarket: its way in is a scene load) opens nothing.
        if (Instance.pages[(int)id] == null)
        {
            return;
        }
        Instance.pages[(int)id].SetActive(true);
        openPages.Remove(id);
        openPages.Add(id);
        CurrentPage = id;
        isUIActive = true;
    }

    public static void HidePage(UI_PAGES_ID id)
    {
        Instance.pages[(int)id].SetActive(false);
        openPages.Remove(id);
        // Pages closed some other way (or gone with their scene) are no longer open.
        while (openPages.Count > 0)
        {
            GameObject page = Instance.pages[(int)openPages[openPages.Count - 1]];
            if (page != null && page.activeSelf)
            {
                break;
            }
            openPages.RemoveAt(openPages.Count - 1);
        }
        if (openPages.Count > 0)
        {
            CurrentPage = openPages[openPages.Count - 1];
            isUIActive = true;
        }
        else
        {
            CurrentPage = UI_PAGES_ID.NONE;
            isUIActive = false;
        }
    }

    public static void enablePlayButton(bool enable)
    {
        Instance.playButton.SetActive(enable);
    }

    public Vector3 getplayButtonpostion()
    {
        return playButton.transform.position;
    }

    // Opens the shop on its gems tab.
    public void openGemsPage()
    {
        ShowPage(UI_PAGES_ID.SHOP_SCREEN);
        ShopScreen.Instance.setData(0);
    }

    public void ShowLevelUpPoup()
    {
        LevelUpPopUp.SetActive(true);
    }

    // Shows the popup telling non-payers about ads, once ever; true when it was shown now.
    public bool shownAdsPopup()
    {
        if (PlayerPrefs.GetInt(ADS_POPUP_SHOWN, 0) == 1)
        {
            return false;
        }
        PlayerPrefs.SetInt(ADS_POPUP_SHOWN, 1);
        PlayerPrefs.Save();
        adsPopUp.SetActive(true);
        return true;
    }

    public void closeAdsPopUp()
    {
        adsPopUp.SetActive(false);
    }

    public void enableHandObject()
    {
        handGlassSupermall.SetActive(false);
        handObject.SetActive(true);
    }

    public void enableHandGlassSupermall()
    {
        handObject.SetActive(false);
        handGlassSupermall.SetActive(true);
    }

    // How many buildings and decoratives the player can newly place on the map.
    public int getFactoryManpCount()
    {
        return Factory.Instance.getNewUnlockedFacotryCount(true) + Decoratives.Instance.getNewUnlockedFacotryCount(true);
    }
}
