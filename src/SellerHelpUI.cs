/*
 * Shows a localized help message with one button for the seller feature, then closes it. OnEnable
 * fills both labels. buttonPressed advances an index and hides the page. OnDisable clears
 * SellerManagement.isShowingSellerHelp and turns the seller's arrow hint on DealSeller back on, so
 * both are restored however the page goes away.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellerHelpUI : Singleton<SellerHelpUI> {
    /// <summary>
    /// Counts button presses and is never reset, so it keeps its value when the page is enabled
    /// again later.
    /// </summary>
    private int sellerTextIndex = 0;
    [SerializeField]
    public UnityEngine.UI.Text messege;
    public UnityEngine.UI.Text buttonText;
    private void OnEnable()
    {
        setSellerText();
        setButtonText();
    }
    public void setSellerText()
    {
        // The font is set along with the text so the lines render in the active language's font.
        messege.font = Assets.SimpleLocalization.Localise.getFont();
        switch (sellerTextIndex)
        {
            case 0:                
                messege.text = SupermallConstants.Hey_I_am_Samuel + "\n" + SupermallConstants.I_bring_exciting_deals_from_far_away + "\n" + SupermallConstants.I_have_something_special_for_you;
                break;
            case 1:
                messege.text = SupermallConstants.Hey_I_am_Samuel + "\n" + SupermallConstants.I_bring_exciting_deals_from_far_away + "\n" + SupermallConstants.I_have_something_special_for_you;
                break;
            default:
                messege.text = SupermallConstants.Hey_I_am_Samuel + "\n" + SupermallConstants.I_bring_exciting_deals_from_far_away + "\n" + SupermallConstants.I_have_something_special_for_you;
                break;
        }
    }
    public void setButtonText()
    {
        buttonText.font = Assets.SimpleLocalization.Localise.getFont();
        switch (sellerTextIndex)
        {
            case 0:
                buttonText.text = SupermallConstants.Ok;
                break;
            case 1:
                buttonText.text = SupermallConstants.Ok ;
                break;
            default:
                buttonText.text = SupermallConstants.Ok ;
                break;
        }
    }
    private void OnDisable()
    {
        SellerManagement.isShowingSellerHelp = false;
        DealSeller.Instance.SelelrArrowHelp.SetActive(true);
    }
   

    public void buttonPressed()
    {
        SoundManager.Play(SOUND.ITEM_CLICK);
        // Starting from 0, one press gives 1, which meets the check below, so the first press
        // closes the page.
        sellerTextIndex++;
        if (sellerTextIndex >= 1)
        {
            DealSeller.Instance.SelelrArrowHelp.SetActive(true);
            SellerManagement.isShowingSellerHelp = false;
            UIManager.HidePage(UI_PAGES_ID.SellerHelp);
        }
        else
        {
            // Hiding and then showing the same page runs OnEnable again, which rebuilds both
            // labels for the new index.
            UIManager.HidePage(UI_PAGES_ID.SellerHelp);
            UIManager.ShowPage(UI_PAGES_ID.SellerHelp);
        }
    }
}
