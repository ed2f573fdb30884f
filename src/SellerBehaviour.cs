/*
 * An animator state behaviour whose constructor and state-exit callback do nothing.
 */
using UnityEngine;

public class SellerBehaviour : StateMachineBehaviour
{
	public SellerBehaviour()
	{
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}
}
