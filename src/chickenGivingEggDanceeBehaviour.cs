/*
 * Waits 2.6 s of game time after the state is entered, measured from the Time.time stored in
 * OnStateEnter. It then writes 0 to the Giving_Egg integer on every following update until the
 * state is left.
 */
using UnityEngine;

public class chickenGivingEggDanceeBehaviour : StateMachineBehaviour
{
    private float startTime;

    private int maxStates = 4;
    private int stateToSetAfterAnimationOver = -1;

    private float maxTime = 1.0f;

    private string Chickeniving_Animation_name = "Chickeniving Egg";
    private string Parameter_Name = "Giving_Egg";

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        startTime = Time.time;
        // Replaces the 1.0 field default before any update can read it, so the wait is always 2.6
        // s; entering at 4.0 s means the first write comes after 6.6 s.
        maxTime = 2.6f;
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Time difference should be greater than the animation play time
        if ((Time.time - startTime) > maxTime)
        {
            animator.SetInteger(Parameter_Name, 0);
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
