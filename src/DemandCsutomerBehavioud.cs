/*
 * Callbacks that set the Animator's STATE integer when a clip ends: red appearance to 4, green to
 * 5, before-animation to -1.
 */
using UnityEngine;

public class DemandCsutomerBehavioud : MonoBehaviour {

	public Animator animator;

	public void redAppearAnimComplete()
	{
		animator.SetInteger (SupermallConstants.STATE, 4);
	}

	public void greenAppearAnimComplete()
	{
		animator.SetInteger (SupermallConstants.STATE, 5);
	}
	public void BeforeAnimComplete()
	{
		animator.SetInteger (SupermallConstants.STATE, -1);
	}

}
