/*
 * Provides a single public action that closes the running application.
 */
using UnityEngine;

public class AntiHackUI : MonoBehaviour
{
    public void quit()
    {
        Application.Quit();
    }
}
