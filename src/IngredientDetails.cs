using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ingredient row of a product's details: what it needs, how many the barn holds, and what it
/// gives.
/// </summary>
public class IngredientDetails : MonoBehaviour
{
    public Image requredIcon;
    public Text requredCount;
    public Text currentItemsInInventory;
    public Image productionIcon;
    public Text productionUnit;
    public Image ArraowImage;
}
