using UnityEngine;

/// <summary>
/// The sprites of a building drawn in its tile's order: on the default layer when it stands on the
/// map, on the front layer while it is being placed. The offset given (its y) is the tile's layer
/// value; each sprite keeps its own order on top of it.
/// </summary>
public class FactoryLayer : MonoBehaviour
{
    public SpriteRenderer[] sprites;

    private int[] arraybackup;

    public void SetLayerForNormal(Vector3 layer)
    {
        setLayer(layer, SupermallConstants.defaultLayer);
    }

    public void SetLayerForEdit(Vector3 layer)
    {
        setLayer(layer, SupermallConstants.FrontUI);
    }

    private void setLayer(Vector3 layer, string layerName)
    {
        if (arraybackup == null)
        {
            arraybackup = new int[sprites.Length];
            for (int i = 0; i < sprites.Length; i++)
            {
                arraybackup[i] = sprites[i].sortingOrder;
            }
        }
        int order = (int)(layer.y * 4f);
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].sortingOrder = arraybackup[i] + order;
            sprites[i].sortingLayerName = layerName;
        }
    }
}
