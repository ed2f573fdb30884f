/*
 * The HUD's barn: SetBarnCount shows how many items the barn holds out of its capacity.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateBarn : MonoBehaviour
{
    public Text barnText;

    private static UpdateBarn instance;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        SetBarnCount();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static void SetBarnCount()
    {
        if (instance != null)
        {
            instance.barnText.text = Inventory.Instance.totalItems() + "/" + XP.getCurrentBarnCapacity();
        }
    }
}
