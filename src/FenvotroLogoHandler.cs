/*
 * Plays the logo sound shortly after the object starts. When fenvotroLogoCompleted is called, it
 * hides the logo object and then starts the story.
 */
using UnityEngine;

public class FenvotroLogoHandler : MonoBehaviour
{
	private void Start()
	{
		// The sound waits 0.4 seconds, and the string must match the method name exactly.
		Invoke("playSound", 0.4f);
	}

	private void playSound()
	{
		SoundManager.Play(SOUND.LOGO);
	}

	public void fenvotroLogoCompleted()
	{
		base.gameObject.SetActive(false);
		StoryHandler.Instance.CustomStart();
	}
}
