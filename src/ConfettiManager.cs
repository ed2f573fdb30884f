/*
 * Exposes the most recently awakened instance through the static Instance property, which Awake
 * assigns.
 */
using UnityEngine;

public class ConfettiManager : MonoBehaviour
{
	private static ConfettiManager instance;

	public static ConfettiManager Instance => instance;

	private void Awake()
	{
		instance = this;
	}

	public void playConfetti(bool play)
	{
	}
}
