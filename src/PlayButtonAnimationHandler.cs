/*
 * Each frame, plays the breathing animation state while any to-do task is available, and the idle
 * state otherwise.
 */
using UnityEngine;

public class PlayButtonAnimationHandler : MonoBehaviour {

	public Animator animator;

	void Update () {
		if(ToDoHandler.getInstance().IsAnyTaskAvailable()){
			animator.SetInteger(SupermallConstants.State,0);//breathing
		}
		else{
			animator.SetInteger(SupermallConstants.State,1);//idle
		}
	}
}
