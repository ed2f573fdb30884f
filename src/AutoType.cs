/*
 * Reveals a stored message one character at a time in a UI Text, then waits and reports the
 * finished dialogue state to StoryHandler. setText must run before startPlayText so the coroutine
 * has a message to walk.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;
using System.Collections;

public class AutoType : MonoBehaviour {

    public STORY_STATE state;
    public Text txt;
    private string story;
    public bool completeStory;

    public void setText( string messege )
    {
        story = messege;
        txt.text = string.Empty;
        txt.font = Assets.SimpleLocalization.Localise.getFont();
    }

    public void startPlayText()
    {
        // The coroutine is started by its name, so this string must match the PlayText method
        // name.
        StartCoroutine("PlayText");
    }

    IEnumerator PlayText()
    {
        foreach (char c in story)
        {
            txt.text += c;
            // With completeStory set, every character is appended in the same frame with no delay.
            // Otherwise each waits 0.05 s, so a 40-character message takes about 2 s.
            if(!completeStory)
                yield return new WaitForSeconds(0.05f);
        }

        if(state == STORY_STATE.WELCOME_MALL)
            yield return new WaitForSeconds(2f);
        else
            yield return new WaitForSeconds(2f);

        
        StoryHandler.Instance.dialogueCompleted(state);
    }
}
