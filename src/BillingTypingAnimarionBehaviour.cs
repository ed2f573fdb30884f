/*
 * Entering the state always sets the animator's State parameter to 1.
 */
using UnityEngine;

public class BillingTypingAnimarionBehaviour : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetInteger(SupermallConstants.State, 1);
	}
}
