using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD's customer count: customers come so far out of the day's customers.
/// </summary>
public class UpdateCustomers : MonoBehaviour
{
    static UpdateCustomers instance;

    public Text customersText;

    void Awake()
    {
        instance = this;
    }

    public static void SetCustomers()
    {
        instance.customersText.text = SupermallEngine.NumberOfCustomerGenerated + "/" + CustomerGenerationLogic.maxCustomers;
    }
}
