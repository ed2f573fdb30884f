/*
 * Runs a two-step speech popup. Each time the page is enabled, it fills the speech text and the
 * button label from mikeTextIndex. The button handler advances that index and hides and re-shows
 * the same page, so OnEnable runs again and shows the next step. After the second press it
 * activates handObject, clears MapDemandGenerationUnit.isMikeHelpActive and hides the page without
 * showing it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MikePopupHandler : MonoBehaviour
{
    public GameObject handObject;
    /// <summary>
    /// Step counter shared by both text setters. Step 0 is the introduction, and 1 or more shows
    /// the village demand message. Only buttonPressed changes it, and it is never reset, so the
    /// popup continues from the step it reached.
    /// </summary>
    private int mikeTextIndex = 0;
    public Text mikeText;
    public Text buttonText;

    private void OnEnable()
    {
        setMikeText();
        setButtonText();
    }

    public void setMikeText()
    {
        mikeText.font = Assets.SimpleLocalization.Localise.getFont();
        switch (mikeTextIndex)
        {
            case 0:
                {
                    mikeText.text = Util.AppendString(new string[]{
                        SupermallConstants.Hey_I_am_Mike,"\n",SupermallConstants.I_transport_things_around
                    });
                }
                break;
            case 1:
                {
                    mikeText.text = Util.AppendString(new string[]{
                        SupermallConstants.Nearby_village_GANA_has_quite_demand_of_your_products,"\n",SupermallConstants.Thats_good_sign_We_can_always_make_extra_buks_shiping_your_products_there
                    });
                }
                break;
            // Any index above 1 falls back to the same text as step 1.
            default:
                {
                    mikeText.text = Util.AppendString(new string[]{
                        SupermallConstants.Nearby_village_GANA_has_quite_demand_of_your_products,"\n",SupermallConstants.Thats_good_sign_We_can_always_make_extra_buks_shiping_your_products_there
                    });
                }
                break;
        }
    }

    public void setButtonText()
    {
        buttonText.font = Assets.SimpleLocalization.Localise.getFont();
        switch (mikeTextIndex)
        {
            case 0:
                {
                    buttonText.text = SupermallConstants.Ok;
                }
                break;
            case 1:
                {
                    buttonText.text = SupermallConstants.Sure;
                }
                break;
            // As with the speech text, indices above 1 reuse the step 1 label.
            default:
                {
                    buttonText.text = SupermallConstants.Sure;
                }
                break;
        }
    }

    public void buttonPressed()
    {
        SoundManager.Play(SOUND.ITEM_CLICK);
        mikeTextIndex++;
        // Example: the first press makes the index 1, so the page is refreshed to show step 1. The
        // second press makes it 2 and ends the sequence instead.
        if(mikeTextIndex > 1)
        {
            handObject.SetActive(true);
            MapDemandGenerationUnit.isMikeHelpActive = false;
            UIManager.HidePage(UI_PAGES_ID.MIKE_POPUP);
            return;
        }
        // Hiding and then showing the same page makes OnEnable run again, which is how the next
        // step's texts get applied.
        UIManager.HidePage(UI_PAGES_ID.MIKE_POPUP);
        UIManager.ShowPage(UI_PAGES_ID.MIKE_POPUP);
    }
}
