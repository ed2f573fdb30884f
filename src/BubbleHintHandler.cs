/*
 * Fills the hint bubble with the play and help strings, joined by a comma, in the localised font.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleHintHandler : MonoBehaviour {

	public Text hintText;
	
	void OnEnable()
	{
		hintText.text = Util.AppendString (SupermallConstants.lets_play,", ",SupermallConstants.gameplayHelp);
		hintText.font = Assets.SimpleLocalization.Localise.getFont();
	}
}
