/*
 * A popup that shows a message with an animated expression and an Ok button, and on press either
 * reports the help step done on the map scene or hides itself and guides the player to the market.
 */
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

public class SamPopupHandler : Singleton<SamPopupHandler> {

    public Animator expression;
    public Text text, buttonText;

    public void setData(string messege, HELP_EMOTIONS emotion)
    {
        SoundManager.Play(SOUND.GAME_POP_OPEN_CLOSE);
        text.text = messege;
        text.font = Localise.getFont();
        // The emotion enum's integer value drives the animator parameter named by
        // SupermallConstants.EMOTION.
        expression.SetInteger(SupermallConstants.EMOTION,(int)emotion);
        buttonText.text = SupermallConstants.Ok;
        buttonText.font = Localise.getFont();
    }

    public void buttonPressed()
    {
        SoundManager.Play(SOUND.ITEM_CLICK);
        // On the map scene the press only signals the help action finished; the popup is not
        // hidden here.
        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            FtueManager.callHelpActionDone();
        }
        else {
            // Elsewhere it hides itself, sets the finger prompt, greys the start button and places
            // the pointing finger offset from the market counter's parent, then opens a highlight
            // hole over the buy-from-Sam spot.
            transform.gameObject.SetActive(false);
            Singleton<SupermallEngine>.Instance.setPostoion(0);
            Singleton<SupermallEngine>.Instance.fingerText.text = SupermallConstants.Buy_a_Deal_to_continue_play;
            Singleton<SupermallEngine>.Instance.fingerText.font = Localise.getFont();
            Singleton<UiTest>.Instance.greyStartButton(true);
            Singleton<SupermallEngine>.Instance.pointingFingure.SetActive(true);
            Singleton<SupermallEngine>.Instance.pointingFingure.transform.position = Singleton<UiTest>.Instance.marketCountUI.transform.parent.position + new Vector3(0.5f, 0, 0.5f);
            Singleton<HoleInImage>.Instance.setHoleAt(HOLE_AT.BUY_FROM_SAM);
        }
    }
}
