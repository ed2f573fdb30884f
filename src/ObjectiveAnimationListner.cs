/*
 * Exposes a public callback that tells SupermallEngine to start generating customers.
 */
using UnityEngine;

public class ObjectiveAnimationListner : MonoBehaviour {

    public void transitionCompleted()
    {
        SupermallEngine.Instance.startGeneratingCustomers();
    }
}
