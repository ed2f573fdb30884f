/*
 * Runs the trash panel for one barn product. setUI fills in the product's look and a starting
 * amount, and the increment and decrement buttons move that amount within the product's stock.
 * Trash hands the amount to the product's info, refreshes the row that opened the panel and asks
 * BarnUI to close the panel. The organic flag decides whether OrganicCount or NonOrganic is the
 * stock used throughout.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrashUI : MonoBehaviour {
    /// <summary>
    /// This is only the starting amount; the buttons can raise count past it, up to the full stock.
    /// </summary>
    public static int defaultTrashCount = 5;
    private BarnProductUI.product itemSelected;
    public Image Icon, titleBg;
    public Text trashText, titleText, countText;
    int count;

    BarnProductUI uiToUpdate;
    public Button incrementButton, decrementButton;

    public void setUI(BarnProductUI.product item,BarnProductUI _uiToUpdate)
    {
        gameObject.SetActive(true);
        uiToUpdate = _uiToUpdate;
        itemSelected = item;

        trashText.text = SupermallConstants.Trash;
        trashText.font = Assets.SimpleLocalization.Localise.getFont();

        titleText.text = itemSelected.Name.text;
        titleText.font = Assets.SimpleLocalization.Localise.getFont();
        titleBg.color = itemSelected.Header.color;
        Icon.sprite = itemSelected.Icon.sprite;

        // Starts at the smaller of the stock and defaultTrashCount: a stock of 3 gives 3, and a
        // stock of 12 gives 5.
        if (itemSelected.organic)
        {
            if (itemSelected.info.OrganicCount > defaultTrashCount)
                count = defaultTrashCount;
            else
                count = itemSelected.info.OrganicCount;
        }
        else
        {
            if (itemSelected.info.NonOrganic > defaultTrashCount)
                count = defaultTrashCount;
            else
                count = itemSelected.info.NonOrganic;
        }

        countText.text = Util.AppendString("-", count.ToString());
        updateButtons();
    }

    /// <summary>
    /// Decrement is disabled at 1 and increment once count equals the stock, so with a stock of 12
    /// the range is 1 to 12; the count label is refreshed here as well.
    /// </summary>
    void updateButtons()
    {
        if (itemSelected.organic) {
            if (count == 1)
            {
                decrementButton.interactable = false;
                if (count == itemSelected.info.OrganicCount)
                    incrementButton.interactable = false;
                else
                    incrementButton.interactable = true;
            }
            else
            {
                decrementButton.interactable = true;

                if (count == itemSelected.info.OrganicCount)
                    incrementButton.interactable = false;
                else
                    incrementButton.interactable = true;
            }
        }
        else
        {
            if (count == 1)
            {
                decrementButton.interactable = false;
                if (count == itemSelected.info.NonOrganic)
                    incrementButton.interactable = false;
                else
                    incrementButton.interactable = true;
            }
            else
            {
                decrementButton.interactable = true;
                if (count == itemSelected.info.NonOrganic)
                    incrementButton.interactable = false;
                else
                    incrementButton.interactable = true;
            }
              
        }


        countText.text = Util.AppendString("-", count.ToString());
    }

    /// <summary>
    /// There is no bounds check here; the limits rely on updateButtons having disabled the button
    /// at each edge.
    /// </summary>
    public void IncrementValue()
    {
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BTN_CLICK);
        count++;
        updateButtons();
    }

    public void DecrementValue()
    {
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BTN_CLICK);
        count--;
        updateButtons();
    }

    public void Trash(){
        SoundManager.Stop(SOUND.RECYCLE);
        SoundManager.Play(SOUND.RECYCLE);
        // Passes the chosen count and the organic flag; the row given to setUI is then refreshed
        // before the panel closes.
        itemSelected.info.trash5(count, itemSelected.organic);
        uiToUpdate.SetData(itemSelected);
        Singleton<BarnUI>.Instance.closeTrashUI();
    }
}
