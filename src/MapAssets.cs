/*
 * The map's art: collect-item icons, the icon shown over a building when a product is ready, and
 * the seed prefab planted on a field, loaded from Resources by name.
 */
using UnityEngine;
using UnityEngine.UI;

public static class MapAssets
{
    // The "product ready" icon prefab that MapItemView copies over a building.
    public static Image IconForProductComlete
    {
        get
        {
            GameObject prefab = Resources.Load<GameObject>("Map/IconForProductComlete");
            Image icon = prefab.GetComponent<Image>();
            if (icon == null)
            {
                icon = prefab.AddComponent<Image>();
            }
            return icon;
        }
    }

    // A collect item's icon (COLLECT_ITEM name).
    public static Sprite GetIcon(string iconName)
    {
        return Resources.Load<Sprite>("Map/Icons/" + iconName);
    }

    // The crop prefab a field grows for a product.
    public static GameObject GetSeed(PRODUCT_IDS id)
    {
        return Resources.Load<GameObject>("Map/Seeds/" + id.ToString());
    }
}
