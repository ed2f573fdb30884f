/*
 * Resets the Giving_Egg integer to 0 once 1.3 s of scaled game time have passed since this state
 * was entered. OnStateEnter stores the start time and the limit that OnStateUpdate compares
 * against.
 */
using UnityEngine;

public class chickenGivingEgg3Behaviour : StateMachineBehaviour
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
        // Time.time follows Time.timeScale, so a timeScale of 0 halts the countdown.
        startTime = Time.time;
        // animation end time for 2nd phase
        maxTime = 1.3f;
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Time difference should be greater than the animation play time
        if ((Time.time - startTime) > maxTime)
        {
            // The comparison is strict and runs every frame, so 0 is written again on each frame
            // after the limit until the state exits.
            animator.SetInteger(Parameter_Name, 0);
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
