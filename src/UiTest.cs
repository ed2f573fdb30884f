using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The supermarket screen's buttons: start the day, edit the shelves' places, pause and resume,
/// the next day and back to the map; and the start button's and Sam's deal badge's state.
/// </summary>
public class UiTest : Singleton<UiTest>
{
    public Button startButton;
    public Button editButton;
    public Text marketCountUI;
    public Button mainMenuMapButton;

    /// <summary>
    /// Start button: the day begins. The shelves get their customer spots, then AssignedProductFinish
    /// lets the customers come.
    /// </summary>
    public void StartGame()
    {
        if (SupermallEngine.State != SupermallEngine.STATE.ASSIGN_SHELF)
        {
            return;
        }
        SoundManager.Play(SOUND.BTN_CLICK);
        XP.CurrentDAY++;
        SupermallEngine.NumberOfCustomerServed = 0;
        SupermallEngine.NumberOfCustomerGenerated = 0;
        SupermallEngine.itemsServed = 0;
        SupermallEngine.serverRequest = 0;
        SupermallEngine.Pause = false;
        SupermallEngine.CanPlay = true;
        SupermallEngine.State = SupermallEngine.STATE.STATE_PLAY;
        ObjectiveHandler.reset();
        startButton.gameObject.SetActive(false);
        editButton.gameObject.SetActive(false);
        Singleton<SupermallEngine>.Instance.pointingFingure.SetActive(false);
        Singleton<HeroController>.Instance.setStateToCleaning();
        SoundManager.Play(SOUND.SUPERMARKET_BG);
        Singleton<SupermallEngine>.Instance.AssignTargetNodeToAllShelf();
    }

    /// <summary>
    /// Every shelf has its spot: the boosters open and the customers come, after the day's
    /// challenge is shown when there is one (its popup's transition starts them).
    /// </summary>
    public void AssignedProductFinish()
    {
        PowerUpHandler.Instance.StartGameClicked();
        ObjectiveHandler objectiveHandler = ObjectiveHandler.getInstance();
        if (objectiveHandler.Objective == OBJECTIVE_TYPE.OBJECTIVE_NONE)
        {
            Singleton<SupermallEngine>.Instance.StartGenrateCustomer();
        }
        else
        {
            UIManager.ShowPage(UI_PAGES_ID.Objctive_PopUp);
            Singleton<ObjectiveContainer>.Instance.SetData(objectiveHandler.Objective, objectiveHandler.Target);
        }
    }

    /// <summary>
    /// Edit button: before the day starts, toggles moving the shelves; leaving drops an
    /// unconfirmed move.
    /// </summary>
    public void EditShelves()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (SupermallEngine.State == SupermallEngine.STATE.ASSIGN_SHELF)
        {
            SupermallEngine.State = SupermallEngine.STATE.EDIT_MODE;
            startButton.gameObject.SetActive(false);
        }
        else if (SupermallEngine.State == SupermallEngine.STATE.EDIT_MODE)
        {
            if (UIManager.Instance.editMode.activeSelf)
            {
                Singleton<SupermallEngine>.Instance.EditModeCancel();
            }
            SupermallEngine.State = SupermallEngine.STATE.ASSIGN_SHELF;
            startButton.gameObject.SetActive(true);
        }
    }

    public void Pause()
    {
        SupermallEngine.Pause = true;
        UIManager.ShowPage(UI_PAGES_ID.Pause);
    }

    public void Resume()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        UIManager.HidePage(UI_PAGES_ID.Pause);
        SupermallEngine.Pause = false;
    }

    /// <summary>
    /// The next day: the shelves (their products, upgrades and places) are saved, the shutter closes and the
    /// supermarket opens again.
    /// </summary>
    public void RestartGame()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        PowerUpHandler.Instance.RestartClicked();
        SupermallEngine.Pause = false;
        Singleton<GameEngine>.Instance.saveData();
        Util.WriteToBinaryFile<ShelvesInfo>(AdsManager.FilePath + Util.getCurrentSceneName(), Singleton<SupermallEngine>.Instance.Info, false);
        LoadinShutter.Instance.closeSupermall(true);
    }

    /// <summary>
    /// Back to the map: the shelves are saved, the shutter closes and the map loads.
    /// </summary>
    public void Factory()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        SupermallEngine.Pause = false;
        Singleton<GameEngine>.Instance.saveData();
        Util.WriteToBinaryFile<ShelvesInfo>(AdsManager.FilePath + Util.getCurrentSceneName(), Singleton<SupermallEngine>.Instance.Info, false);
        LoadinShutter.Instance.closeSupermall();
    }

    public void greyStartButton(bool grey)
    {
        startButton.interactable = !grey;
    }

    public bool isStartButtonInteractable()
    {
        return startButton.interactable;
    }

    /// <summary>
    /// Sam's badge: the new deals count plus tempCount, hidden at 0.
    /// </summary>
    public void setMarketDealCount(int tempCount)
    {
        int count = Market.getNewSellerUnlockedCount() + tempCount;
        if (count > 0)
        {
            marketCountUI.transform.parent.gameObject.SetActive(true);
            marketCountUI.text = count + "";
            marketCountUI.font = Localise.getFont();
        }
        else
        {
            marketCountUI.transform.parent.gameObject.SetActive(false);
        }
    }
}
