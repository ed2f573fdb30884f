/*
 * When the idle state is left, writes a random 0 or 1 to the Idle_State integer, ready for the
 * next entry.
 */
using UnityEngine;

public class chickenIdleBehaviour : StateMachineBehaviour {

    /// <summary>
    /// The bound is exclusive, so raising it to 3 would allow 0, 1 or 2.
    /// </summary>
    private int maxHungryState = 2;
    private string parameterName = "Idle_State";

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Pick the idle animation to be played the next time the idle state is entered
        animator.SetInteger(parameterName,  Random.Range(0, maxHungryState));
    }
}
