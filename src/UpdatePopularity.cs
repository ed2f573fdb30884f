using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD's popularity: the day's value and which way the last customer moved it.
/// </summary>
public class UpdatePopularity : MonoBehaviour
{
    static UpdatePopularity instance;

    public Text popularityText;
    public GameObject increaseObject;
    public GameObject decreaseObject;

    void Awake()
    {
        instance = this;
    }

    public static void SetPopularity(bool increase, bool decrease)
    {
        instance.popularityText.text = CustomerGenerationDetails.CurrentPopularityForLevel.ToString();
        instance.increaseObject.SetActive(increase);
        instance.decreaseObject.SetActive(decrease);
    }
}
