/*
 * Offers a public method that destroys the GameObject this component is attached to.
 */
using UnityEngine;

public class ButterFlyAnimController : MonoBehaviour {
    public void destroyButterFlies()
    {
        Destroy(transform.gameObject);
    }
}
