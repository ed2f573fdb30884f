/*
 * Destroys its own GameObject 1.5 seconds after Start, so each spawned water effect lasts that
 * long.
 */
using UnityEngine;



public class WaterEffectController : MonoBehaviour
{
    void Start()
    {
        Invoke ("CustomDestroy",1.5f);
    }

    public void CustomDestroy()
    {
        Destroy(this.gameObject);
    }

}
