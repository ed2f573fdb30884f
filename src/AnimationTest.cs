/*
 * Each frame, copies the inspector values intFace and state into the face animator's Walk
 * parameter and into the State parameter of the first two anim entries.
 */
using UnityEngine;

public class AnimationTest : MonoBehaviour {

    public Animator[] anim;
    public Animator face;
    public int intFace;
    public int state=2;

    private void Update()
    {
        face.SetInteger(SupermallConstants.Walk, intFace);
        anim[0].SetInteger(SupermallConstants.State, state);
        anim[1].SetInteger(SupermallConstants.State, state);
    }
}
