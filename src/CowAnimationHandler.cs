/*
 * Each time the animator leaves the state named "Cow ideal Animation", it sets idleState to a
 * random integer from 0 to 3.
 */
using UnityEngine;

public class CowAnimationHandler : StateMachineBehaviour
{
    string parametrerName = "idleState";
    string animationName = "Cow ideal Animation";

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsName(animationName))
            animator.SetInteger(parametrerName, Random.Range(0, 4));
    }
}
