/*
 * Each time the hungry state is entered, sets the Animator integer Hungry_State to a random
 * variant, 0 or 1.
 */
using UnityEngine;

public class chickenHungryBehaviour : StateMachineBehaviour {

    /// <summary>
    /// Random.Range(int, int) excludes its upper bound, so 2 yields only 0 or 1.
    /// </summary>
    private int maxHungryState = 2;
    private string parameterName = "Hungry_State";

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Set the animation to be played when state machine enters to hungry state for the first time
        animator.SetInteger(parameterName, Random.Range(0, maxHungryState));
	}
}
