/*
 * On entering its animator state, sets the State parameter to 0 or 1 at random, because the
 * integer Random.Range never returns its upper bound.
 */
using UnityEngine;

public class AdvertisementGuyIdleBehaviour : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetInteger(SupermallConstants.State, Random.Range(0, 2));
	}
}
