/*
 * On entering its animator state, sets the animator's State parameter to 0 or 1 at random.
 */
using UnityEngine;

public class AdvertisementGuyUiActionBehaviour : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetInteger(SupermallConstants.State, Random.Range(0, 2));
	}
}
