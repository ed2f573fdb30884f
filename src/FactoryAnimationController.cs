using UnityEngine;

/// <summary>
/// A factory's working animation: its animators show the building's state (MapItem.State) and run
/// only while the building is on screen.
/// </summary>
public class FactoryAnimationController : MonoBehaviour
{
    public Animator[] Anim;
    private int state = -1;

    public void SetAnimation(int state)
    {
        this.state = state;
        for (int i = 0; i < Anim.Length; i++)
        {
            Anim[i].SetInteger(SupermallConstants.State, state);
        }
    }

    public void CustomLateUpdate(bool onScreen)
    {
        for (int i = 0; i < Anim.Length; i++)
        {
            if (Anim[i].enabled != onScreen)
            {
                Anim[i].enabled = onScreen;
                if (onScreen && state != -1)
                {
                    Anim[i].SetInteger(SupermallConstants.State, state);
                }
            }
        }
    }
}
