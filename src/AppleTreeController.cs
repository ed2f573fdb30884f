/*
 * Feeds a job's progression state into a set of child Animators while the tree is on screen,
 * pushing only when the value changes. The tree's own Animator is turned off whenever it is off
 * screen or has no job.
 */
using UnityEngine;

public class AppleTreeController : MonoBehaviour
{
 	public Animator[] Anim;
	private Job job;
    public Animator treeAnimator;
    private int prevState = -1;
	void Start ()
    {
        treeAnimator.speed = UnityEngine.Random.Range(0.9f, 1.1f);
	}

	public void SetAnim(Job job)
	{
		this.job = job;
	}

    public void CustomLateUpdate(bool onScreen) {
        if (job == null || !onScreen)
        {
            if (treeAnimator.enabled)
            {
                treeAnimator.enabled = false;
            }
            return;
        }
        if (!treeAnimator.enabled)
        {
            treeAnimator.enabled = true;
        }
        // prevState starts at -1, so the first on-screen frame with a job always pushes the state;
        // Animators under inactive parents are skipped.
        if (prevState != job.ProgressionState)
        {
            for (int i = 0; i < Anim.Length; i++)
            {
                if (Anim[i].transform.parent.gameObject.activeSelf)
                {
                    Anim[i].SetInteger(SupermallConstants.State, job.ProgressionState);
                }
            }
            prevState = job.ProgressionState;
        }
    }
}
