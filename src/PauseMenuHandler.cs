/*
 * Fills the pause menu's three labels with localized text and font each time the menu is shown. It
 * then enables the main-menu button unless the player is early in the game or the game-over map
 * hand is visible.
 */
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuHandler : MonoBehaviour
{
    public Text pausedText;
    public Text resumeText;
    public Text mainMenuText;
    public Button mainMenuBtn;

    private void OnEnable()
    {
        pausedText.text = SupermallConstants.Paused;
        resumeText.text = SupermallConstants.Resume;
        mainMenuText.text = SupermallConstants.Main_Menu;

        pausedText.font = Assets.SimpleLocalization.Localise.getFont();
        resumeText.font = Assets.SimpleLocalization.Localise.getFont();
        mainMenuText.font = Assets.SimpleLocalization.Localise.getFont();

        // Because && binds tighter than ||, the button is disabled in two cases: on day 2 or
        // earlier while not on the game-finish page, or whenever the game-over screen exists with
        // its map hand active.
        if (XP.CurrentDAY <= 2 && !UIManager.CurrentPage.Equals(UI_PAGES_ID.GAME_FINISH) ||
            GameOverScreen.Instance != null && GameOverScreen.Instance.mapHandObject.activeSelf)
        {
            mainMenuBtn.interactable = false;
        } else
        {
            mainMenuBtn.interactable = true;
        }
    }
}
