/*
 * Leaving the state resets the animator's State parameter to 0.
 */
using UnityEngine;

public class DogPlayActualBehaviour : StateMachineBehaviour
{
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetInteger(SupermallConstants.State, 0);
	}
}
