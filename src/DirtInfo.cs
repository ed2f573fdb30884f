using UnityEngine;

/// <summary>
/// Dirt a customer left at a shelf; the hero picks it up and puts it back.
/// </summary>
public class DirtInfo : MonoBehaviour
{
    public ShelfView shelfview;
    public bool collected;

    /// <summary>
    /// Sorts the dirt's sprites by its height on screen, as the mall's other sprites are.
    /// </summary>
    public void SetLayer()
    {
        int sortingOrder = Mathf.RoundToInt(transform.position.y * -1000);
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingOrder = sortingOrder;
        }
    }
}
