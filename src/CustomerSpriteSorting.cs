using UnityEngine;

/// <summary>
/// Base of the customers' sprite sorting scripts.
/// </summary>
public class CustomerSpriteSorting : MonoBehaviour
{
    /// <summary>
    /// Puts the customer's sprites on the layer behind the lift, or back on the default layer.
    /// </summary>
    public virtual void behindLift(bool behind)
    {
        string sortingLayer = behind ? SupermallConstants.bgLayer : SupermallConstants.defaultLayer;
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingLayerName = sortingLayer;
        }
    }
}
