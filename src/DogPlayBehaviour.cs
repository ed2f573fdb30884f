/*
 * Entering the state picks one of four play variants by setting DogPlay to a random value from 0
 * to 3.
 */
using UnityEngine;

public class DogPlayBehaviour : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetInteger(SupermallConstants.DogPlay, Random.Range(0, 4));
	}
}
