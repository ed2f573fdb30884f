/*
 * Holds an Animator and destroys its own GameObject when effectComletedDestroyTheobject runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEffectHandler : MonoBehaviour
{

   
    public Animator animator;


    public void effectComletedDestroyTheobject()
    {
        Destroy(gameObject);
    }
}
