/*
 * Collects the linked experience effect when its collider is clicked, unless already called.
 */
using UnityEngine;

public class XpTouchHandler : MonoBehaviour
{

    public XPEffect effect;
    private void OnMouseUpAsButton()
    {
        if (!effect.called)
        {
            effect.DestroyObject();
        }
    }
    public XpTouchHandler()
    {
    }
}
