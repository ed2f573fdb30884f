/*
 * On entering its animator state, sets the State parameter to a random 0, 1 or 2.
 */
using UnityEngine;

public class AdvertisementGuyGameplayActionBehaviour : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetInteger(SupermallConstants.State, Random.Range(0, 3));
	}
}
