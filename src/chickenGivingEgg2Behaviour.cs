/*
 * Times a stay in the egg-giving state. Entering records Time.time and sets a 1.3 s limit, and
 * every update after that limit writes 0 to the Giving_Egg integer.
 */
using UnityEngine;

public class chickenGivingEgg2Behaviour : StateMachineBehaviour
{
    private float startTime;

    private int maxStates = 4;
    private int stateToSetAfterAnimationOver = -1;

    /// <summary>
    /// The 1.0 default never reaches OnStateUpdate, because OnStateEnter sets 1.3 before any update
    /// runs.
    /// </summary>
    private float maxTime = 1.0f;

    private string Chickeniving_Animation_name = "Chickeniving Egg";
    private string Parameter_Name = "Giving_Egg";

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        startTime = Time.time;
        // animation end time for 2nd phase
        maxTime = 1.3f;
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Time difference should be greater than the animation play time
        if ((Time.time - startTime) > maxTime)
        {
            // Entering at 10.0 s, the writes begin on the first frame after 11.3 s and repeat
            // every frame until the state is left.
            animator.SetInteger(Parameter_Name, 0);
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
