/*
 * Holds the egg-giving state for 2.6 s and then sends the Animator to a random follow-up.
 * OnStateEnter records the start time and picks the value. OnStateUpdate writes that value to
 * Giving_Egg once the time has passed.
 */
using UnityEngine;

public class chickenGivingEggBehaviour : StateMachineBehaviour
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
        maxTime = 2.6f;
        // Random.Range(1, 4) excludes 4, so the choice is 1, 2 or 3; it stays fixed for the whole
        // stay and is drawn again on the next entry.
        stateToSetAfterAnimationOver = Random.Range(1, maxStates);
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Time difference should be greater than the animation play time
        if ((Time.time - startTime) > maxTime)
        {
            animator.SetInteger(Parameter_Name, stateToSetAfterAnimationOver);
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
