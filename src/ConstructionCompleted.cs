/*
 * When the construction-complete state is entered, finds the map item three parents above the
 * animator and shows its edit effect.
 */
using UnityEngine;

public class ConstructionCompleted : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Any other state that runs this behaviour returns here without doing anything.
		if (!stateInfo.IsName(SupermallConstants.FactryConstructionComplete))
		{
			return;
		}
		MapItemView mapItemView = animator.transform.parent.parent.parent.GetComponent<MapItemView>();
		// Unity's bool conversion is false when the component is absent, so a hierarchy with no
		// MapItemView is skipped.
		if ((bool)mapItemView)
		{
			mapItemView.showEditEffcect();
		}
	}
}
