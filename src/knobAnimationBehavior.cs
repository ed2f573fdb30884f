/*
 * Clears the Animator bool spining whenever the state it is attached to is exited.
 */
using UnityEngine;

public class knobAnimationBehavior : StateMachineBehaviour {

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
	    animator.SetBool("spining", false);
	}
}
